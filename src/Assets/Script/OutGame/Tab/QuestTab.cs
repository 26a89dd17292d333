/*
 * Shows the quest list with a pool of six QuestFrame objects. Update runs a Mode state machine.
 * FREE turns a level-up tap into starting a quest, a coin time skip or ending a quest. START, SKIP
 * and END wait for their API call and apply its result. SKIP and a finished END lead to DIALOG,
 * which unlocks the quests listed in open_, clears the fetched quest and refreshes the item count.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Garrimex;
using Id;

using OutFrame;
using Web;

public class QuestTab : BaseTab
{
	private enum Mode {
		NONE = -1,
		FREE = 0,
		START,
		END,
		COIN_DIALOG,
		SKIP,
		DIALOG
	}

	private QuestTab.Mode		mode_;
	private const int			QUEST_FRAME_MAX = 6;
	private QuestFrame[]		frames_ = new QuestFrame[ QUEST_FRAME_MAX ];
	private QuestData			fetch_data_;
	private Popup.QuestCompeteWindow complete_win_;
	private ApiQuestEnd			api_end_;
	private ApiQuestStart		api_start_;
	private ApiQuestSkip		api_skip_;
	
	private string[]			open_;
	
	private List<QuestData>		ref_possible_quests_;
	private Popup.SxCoinWindow	sx_buy_win_;
	
	
	public QuestTab( Garrimex.Atlas atlas ) {
		for( int n = 0; n < frames_.Length; ++n ) {
			frames_[ n ] = new QuestFrame( atlas );
		}

		mode_ = Mode.FREE;
		frame_height_ = 0.0f;
		// Disp and the item count read this list reference taken at construction.
		ref_possible_quests_ = QuestData.GetList();
		fetch_data_ = null;
	}
	public override void Destroy() {
		foreach( QuestFrame frame in frames_ ) { frame.Destroy(); }
		base.Destroy();
	}

	/************************************************************/
	/** 初期化 */
	public override void Init( AeLayer range_layer ) {
		SwipeInit( range_layer, 0.2f );

		// Init sizes the view with QUEST_FRAME_MAX, while Start and DIALOG use VIEW_COUNT.
		SetItemCount( ref_possible_quests_.Count, QUEST_FRAME_MAX );

		for( int n = 0; n < QuestData.GetList().Count; ++n ) {
			Loader.Atlas.LoadAsync( OriginQuest.GetData( QuestData.GetList()[ n ].Label ).Icon );
		}

		is_ready_ = true;
	}

	public override void Start() {
		SetItemCount( ref_possible_quests_.Count, VIEW_COUNT );
	}
	
	public override void End() {
	}
	
	public override void Update() {
		if( !is_ready_ ) {
			return;
		}
		swipe_.Update();



		switch( mode_ ) {
		case Mode.FREE:
			for( int n = 0; n < frames_.Length; ++n ) {
				if( frames_[ n ].TapLevelUpBtn ) {
					if( !SwipeAreaTouchCheck() ) { return; }
					switch( frames_[ n ].DispData.Origin.Type ) {
					case ID.QUEST_TYPE.QTYP_0200:    //毎日イベント
					case ID.QUEST_TYPE.QTYP_0300:    //チャレンジイベント
						fetch_data_ = frames_[ n ].DispData;

						// Daily and challenge quests can only be ended: they must be waiting, not
						// cleared, and have Param at or above the target.
						if( fetch_data_.IsWaiting
						 && !fetch_data_.IsCleared
						 && fetch_data_.Param >= OriginQuest.GetData( fetch_data_.Label ).Param ) {
							api_end_ = new ApiQuestEnd( fetch_data_.Label );
							mode_ = Mode.END;
						}
						break;
					default:
						fetch_data_ = frames_[ n ].DispData;
						// Checked in order: not waiting, not cleared and enough Money starts the
						// quest. Waiting with time left and enough coins offers a skip. Waiting
						// with LeftTime 0 or less ends it. Waiting with 30 left but too few coins
						// does nothing.
						if( fetch_data_.IsWaiting == false
						 && fetch_data_.IsCleared == false
						 && EnoughMoney( fetch_data_, false ) == true ) {
							//契約を始める
							api_start_ = new ApiQuestStart( fetch_data_.Label );
							mode_ = Mode.START;
						}
						else if( fetch_data_.IsWaiting
						      && EnoughMoney( fetch_data_, true ) == true
						      && fetch_data_.LeftTime > 0) {
							//契約を短くする
							sx_buy_win_ = new Popup.SxCoinWindow( Popup.SxCoinWindow.Mode.USE, ShopData.GetData( "OTHER_SHP001" ) );	//!<今はタイムスキップのみ
							mode_ = Mode.COIN_DIALOG;
						}
						else if( fetch_data_.IsWaiting
						      && fetch_data_.LeftTime <= 0 ) {
							//契約を終わらせる
							api_end_ = new ApiQuestEnd( fetch_data_.Label );
							mode_ = Mode.END;
						}
						break;
					}
					// Stops scanning after the first tapped frame.
					break;
				}
			}
			break;
		
		case Mode.START:
			if( api_start_.Done == true ) {
				// Money is deducted locally only after the server confirms the start, and the
				// quest timer begins from the returned time.
				CommonData.Money -= fetch_data_.Cost;
				fetch_data_.BeginQuest( api_start_.Result.time );
				api_start_ = null;
				mode_ = Mode.FREE;
			}
			break;

		case Mode.COIN_DIALOG:
			if( sx_buy_win_.Done == true ) {
				if( sx_buy_win_.Result == true ) {
					api_skip_ = new ApiQuestSkip( fetch_data_.Label );	//!< TimeSkip
					mode_ = Mode.SKIP;
				}
				else {
					mode_ = Mode.FREE;
				}
				sx_buy_win_ = null;
			}
			break;

		case Mode.SKIP:
			if( api_skip_.Done == true ) {

				// A skip completes the quest, so coins, level and the hero, item and weapon limits
				// are all taken from the response.
				CommonData.UpdateSmileCoin( api_skip_.Result.sx_coin );
				CommonData.Lv = api_skip_.Result.lv;
				CommonData.HeroMax = api_skip_.Result.hero_max;
				CommonData.ItemMax = api_skip_.Result.item_max;
				CommonData.WeaponMax = api_skip_.Result.weapon_max;

				complete_win_ = new Popup.QuestCompeteWindow( fetch_data_ );
				open_ = api_skip_.Result.open;
				api_skip_ = null;
				mode_ = Mode.DIALOG;
			}

			break;
		case Mode.END:
			if( api_end_.Done == true ) {
				// end 1 means finished and moves on to the completion dialog; end 0 means still
				// running, so the quest timer is refreshed and the tab returns to FREE.
				if( api_end_.Result.end == 1) {
					//契約終了!
					CommonData.Lv = api_end_.Result.lv;
					CommonData.HeroMax = api_end_.Result.hero_max;
					CommonData.ItemMax = api_end_.Result.item_max;
					CommonData.WeaponMax = api_end_.Result.weapon_max;

					complete_win_ = new Popup.QuestCompeteWindow( fetch_data_ );
					open_ = api_end_.Result.open;
					mode_ = Mode.DIALOG;

				}
				else if(api_end_.Result.end == 0){
					//契約継続!
					fetch_data_.UpdateTime( api_end_.Result.time );
					mode_ = Mode.FREE;
				}
				api_end_ = null;
			}
			break;

		case Mode.DIALOG:
			if( complete_win_.Done == true ) {
				foreach (String label in open_) {
					QuestData.EnableQuest(label);
					if ((OriginQuest.GetData(label).Type == ID.QUEST_TYPE.QTYP_0200) 
						|| (OriginQuest.GetData(label).Type == ID.QUEST_TYPE.QTYP_0300)){
						//開放したクエがチャレンジorデイリーだったら、受注しとく(APIから返って来ないので・・・)
						QuestData.WaitingQuest( label );
					}
				}
				//受注ストップ
				fetch_data_.ClearQuest();
				// Only QTYP_0100 quests add their effect value to Popular.
				if( fetch_data_.Origin.Type == ID.QUEST_TYPE.QTYP_0100 ) {
					CommonData.Popular += ( uint )fetch_data_.Effect.Value;
				}
				// The item count is recomputed because unlocking quests can change the list
				// length.
				SetItemCount( ref_possible_quests_.Count, VIEW_COUNT );
				complete_win_ = null;

				mode_ = Mode.FREE;
			}
			break;
		}
	}

	public override void Disp() {
		if( !is_ready_ ) {
			return;
		}
		int n = 0;
		float y = SwipeY;

		foreach( QuestData data in ref_possible_quests_ ) {
			if( IsDispRange( y ) ) {
				frames_[ n ].SetData( data );
				frames_[ n ].Disp( y );
				if( ++n >= QUEST_FRAME_MAX ) {
					break;
				}
			}
			y -= frame_height_;
		}

		swipe_.DispScrollBar();
	}
	
	/// <summary>
	/// Mirrors QuestFrame.EnoughMoney but takes the quest as a parameter, since the tab holds no
	/// current row.
	/// </summary>
	public bool EnoughMoney( QuestData data, bool sxcoin ) {
		if (sxcoin) {
			return CommonData.SmileCoin >= OriginInitial.GetData("QuestFinish").InitValueInt;
		}
		return CommonData.Money >= data.Cost;
	}
}
