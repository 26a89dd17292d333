/*
 * Draws one row of the quest list. Disp first makes all 27 layers visible, then hides or fills
 * them by quest type. QTYP_0200 and QTYP_0300 get a progress counter and an achieved label; every
 * other type gets a countdown and a layout chosen by whether the quest is waiting (accepted) and
 * whether it is cleared. QuestTab reads TapLevelUpBtn to act on button taps, and EnoughMoney
 * decides when the shortage markers 24 to 26 appear.
 */
using System;
using Garrimex;
using Id;
using Web;

namespace OutFrame
{
	/************************************************************/
	/** 依頼タブのフレーム */
	public class QuestFrame : BaseFrame {
		/// <summary>
		/// Written as a Number into layers 0 to 2 to pick the cell style; the default branch writes
		/// 0, which is NORMAL.
		/// </summary>
		private enum CellType {
			NORMAL = 0,
			DAILY,
			CHALLENGE
		}
		private const int TIME = 60;

		private QuestData data_;
		private Garrimex.Atlas icon_atlas_;
		private Id.Atlas icon_id_;

		public QuestFrame( Garrimex.Atlas atlas ) : base( atlas, Ae.QUEST_LIST ) {
			data_ = null;
			// Layer 15 is wrapped by AeLayerNumberAbbr; it holds the cost number in the
			// not-waiting, not-cleared layout.
			ae_[15] = new AeLayerNumberAbbr( ae_[15] );
			ae_.Play();
		}
		public QuestData DispData { get { return data_; } }
		public bool TapLevelUpBtn { get { if( ae_ != null && data_ != null ) { return ae_[9].Tap; } return false; } }

		/************************************************************/
		/** リリース処理 */
		public override void Destroy() {
			data_ = null;
			Clear();
		}

		/************************************************************/
		/** 更新処理 */
		public override void Update() {
		}

		/************************************************************/
		/** データ情報登録 */
		public void SetData( QuestData data ) {
			data_ = data;
			if( data != null ) { 
				icon_id_ = OriginQuest.GetData( data.Label ).Icon;
				icon_atlas_ = Loader.Atlas.LoadAsync( icon_id_ );
			}
		}


		public override void Disp( float pos) {
			if( ae_ != null && data_ != null ) {
				ae_.Y = pos;

				// Frames are reused across rows, so every layer is made visible again before the
				// branches below hide what they do not use.
				for( int n = 0; n < 27; n++ ) { ae_[ n ].Visible = true; }

				ae_[19].String = data_.Name;
				ae_[18].String = data_.Text;
				ae_[17].String = string.Empty;

				ae_[ 5].Visible = false;
				ae_[ 7].Visible = false;
				switch( data_.Origin.Type ) {
				case ID.QUEST_TYPE.QTYP_0200:
				case ID.QUEST_TYPE.QTYP_0300:
				{

					// QTYP_0200 picks the DAILY cell and QTYP_0300 the CHALLENGE cell.
					int cell = data_.Origin.Type == ID.QUEST_TYPE.QTYP_0200
					         ? (int)CellType.DAILY
					         : (int)CellType.CHALLENGE;
					ae_[0].Number = cell;
					ae_[1].Number = cell;
					ae_[2].Number = cell;
					int[] not_show = { 23, 13, 20, 21, 22, 10, 11 , 8, 16, 15, 12};
					for( int n = 0; n < not_show.Length; n++ ) { ae_[ not_show[n] ].Visible = false; }
					// Shows progress against the target, e.g. Param 3 of 10 shows "3/10". Once
					// Param reaches the target it is clamped, so 12 of 10 shows "10/10" with the
					// achieved text.
					ae_[4].String = data_.Param.ToString() + "/" + data_.Origin.Param.ToString();
					ae_[9].Texture = atlas_[14];
					if( data_.Param >= OriginQuest.GetData(data_.Label).Param ) {
						ae_[14].String = OriginSysText.GetData("DIALOG_QUEST_ACHIEVED_OK").Text;
						ae_[4].String = data_.Origin.Param.ToString() + "/" + data_.Origin.Param.ToString();
						ae_[26].Visible = false;
						ae_[24].Visible = false;
						ae_[25].Visible = false;
					}
					else {
						ae_[14].String = OriginSysText.GetData("DIALOG_QUEST_ACHIEVED_NG").Text;
						ae_[26].Visible = true;
						ae_[24].Visible = true;
						ae_[25].Visible = true;
					}

				}
				break;
				default:
					ae_[0].Number = 0;	//QUEST_TYPE.QTYP_0100 = 0 なのでまぁまぁ
					ae_[1].Number = 0;
					ae_[2].Number = 0;
					// Layers 4 and 14 hold the progress counter and achieved label, which only the
					// event branch uses.
					int[] reset_list = { 4, 14 };
				for( int n = 0; n < reset_list.Length; n++ ) { ae_[reset_list[n]].Visible = false; }
				ae_[4].String = String.Empty;

					int minute = data_.LeftTime / TIME;
					int seconds = data_.LeftTime % TIME;
					ae_[23].Visible= true;

					// Waiting branch: shows the countdown and finish text. Markers 24 to 26 are
					// hidden when the player has enough coins for QuestFinish or the quest is
					// already cleared.
					if( data_.IsWaiting ) {
						//受注中

						ae_[23].String = OriginSysText.GetData("DIALOG_QUEST_WAIT").Text;
						if(data_.IsCleared){
							ae_[13].String = OriginSysText.GetData("DIALOG_QUEST_COMPLETE").Text;
						}else{
							ae_[13].String = OriginSysText.GetData("DIALOG_QUEST_COMP_NOW").Text;
						}
					
						ae_[20].Visible = true;
						ae_[20].Number = minute;
						ae_[21].Visible = true;
						ae_[21].Number = seconds;
						ae_[22].Visible = true;
						ae_[10].Visible = true;
						ae_[11].Visible = false;

						ae_[8].Visible = true;
						ae_[16].String = String.Empty;
						ae_[15].String = String.Empty;

						ae_[9].Texture = atlas_[14];
						ae_[12].Number = OriginInitial.GetData("QuestFinish").InitValueInt;
						if( EnoughMoney( true ) || data_.IsCleared ) {
							ae_[26].Visible = false;
							ae_[25].Visible = false;
							ae_[24].Visible = false;
						}
						else {
							ae_[26].Visible = true;
							ae_[25].Visible = true;
							ae_[24].Visible = true;
						}
						// When the countdown has reached 0:00, the row switches to the completion
						// layout and hides the cost and shortage layers.
						if( minute == 0 && seconds == 0 ) {
							//終了ボタン

							ae_[8].Visible = true;
							ae_[26].Visible = false;
							ae_[25].Visible = false;
							ae_[24].Visible = false;
							ae_[10].Visible = false;
							ae_[11].Visible = false;
							ae_[12].String = String.Empty;

							ae_[13].String = OriginSysText.GetData("DIALOG_QUEST_COMPLETE").Text;
							ae_[23].String = OriginSysText.GetData("DIALOG_QUEST_COMP").Text;
						}


						if( EnoughMoney( true ) ) {
							ae_[9].Texture = atlas_[14];
						}

					}
					else {

						//未受注
						ae_[23].String = String.Empty;
						ae_[13].String = String.Empty;
						ae_[20].Visible = false;
						ae_[21].Visible = false;
						ae_[22].Visible = false;
						ae_[10].Visible = false;


						// Not waiting: a cleared quest shows the completed text and texture 29. An
						// uncleared one shows the level-up label and the Money cost, and the
						// shortage markers appear when Money is below that cost.
						if( data_.IsCleared ) {
							//受注済み　クリア済み
							ae_[23].String = OriginSysText.GetData("DIALOG_QUEST_COMP").Text;
							ae_[11].Visible = false;
							ae_[8].Visible = true;
							ae_[9].Texture = atlas_[29];
							ae_[16].String = String.Empty;
							ae_[15].String = String.Empty;
							ae_[12].String = String.Empty;
						}
						else {
							//受注済み　未クリア
							ae_[11].Visible = true;
							ae_[8].Visible = false;
							ae_[9].Texture = atlas_[14];
							ae_[16].String = OriginSysText.GetData("OG_HERO_LV_UP").Text;
							ae_[15].Number = data_.Cost;
							ae_[12].String = String.Empty;
							if( EnoughMoney( false ) ) {
								ae_[26].Visible = false;
								ae_[25].Visible = false;
								ae_[24].Visible = false;
							}
							else {
								ae_[26].Visible = true;
								ae_[25].Visible = true;
								ae_[24].Visible = true;
							}
						}
					}
					break;
				}

				// icon_atlas_ is assigned whenever SetData gets non-null data, which is also what
				// Disp needs before it runs.
				if( icon_atlas_.Ready ) {
					ae_[ 3].Texture = icon_atlas_[ 0 ];
				}

				ae_.Disp();
			}
		}

		/// <summary>
		/// With sxcoin true, compares SmileCoin against the QuestFinish initial value; otherwise
		/// compares Money against the quest's Cost, e.g. Money 500 and Cost 300 gives true.
		/// </summary>
		public bool EnoughMoney( bool sxcoin ) {
			if (sxcoin) {
				return CommonData.SmileCoin >= OriginInitial.GetData("QuestFinish").InitValueInt;
			}
			return CommonData.Money >= data_.Cost;
		}
	}
}
