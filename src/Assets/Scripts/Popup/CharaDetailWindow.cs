/*
 * Shows one hero's details and lets the player raise the hero's level by one of three amounts or
 * ask for evolution. Update runs a state machine. Once the dialog data is ready and touch 0 is not
 * held, it fills the display, plays the intro to its end frame, then builds and places the Spine
 * icon before taking input in MAIN. A level-up tap opens a LevelUpWindow and moves to WINDOW,
 * where that child is updated every frame until it is done; its cost is then taken from
 * CommonData.Money and the display is refreshed. MaxLvSegment sets the three button amounts read
 * by DispUpDate, IsEnoughMoney and the LevelUpWindow constructor. The caller reads Result, IsEvo
 * and TotalUp after Done is set.
 */
using UnityEngine;
using UnityEngine.UI;
using Garrimex;


namespace Popup
{
	/// <summary>
	/// キャラ詳細画面
	/// </summary>
	public class CharaDetailWindow : OutGameWindow
	{
		/// <summary>
		/// ウィンドウの状態
		/// </summary>
		enum State
		{
			/// <summary>初期化宣言</summary>
			START,
			/// <summary>初期化</summary>
			CREATE,
			/// <summary>待機</summary>
			WAIT,
			/// <summary>アイコン読み込み</summary>
			LOAD_ICON,
			/// <summary>メイン</summary>
			MAIN,
			/// <summary>レベルアップ</summary>
			WINDOW,
			/// <summary>終了</summary>
			END,
			/// <summary>なし</summary>
			NONE = -1,
		}

		/// <summary>
		/// ボタンステータス
		/// </summary>
		public enum BUTTON
		{
			CANCEL,	// 左
			LV1,	// 右
			LV10,		// 右
			LV100,		// 右
			EVO,		// 中央
		}

		/// <summary>
		/// 属性アルバムアイコン
		/// </summary>
		static int[] icon_no = { 69, 70, 71, 72, 73, 74 };


		// -----------------------------------------------


		HeroData		data_;			//	キャラクターデータ
		/// <summary>
		/// Null until WAIT creates it; MAIN, WINDOW and END dereference it, so they rely on
		/// LOAD_ICON having run first.
		/// </summary>
		SpineController	icon_;			//	アイコン素材
		long			buy_cost_ = 0;		//	スキルレベルを上げる費用
		LevelUpWindow	win_ = null;		//	レベルアップウィンドウ
		State			state_ = State.NONE;	//	ウィンドウの状態
		/// <summary>
		/// Sums the levels gained over every level-up finished while this window is open, since
		/// WINDOW adds each child's TotalUp to it.
		/// </summary>
		SecurityInt		total_up_ = new SecurityInt(0);	// レベルアップで上がった値の合計
		/// <summary>
		/// Written only by MaxLvSegment; btn_100_ equals it, btn_10_ is a tenth of it and btn_1_ a
		/// hundredth, so 1000 gives buttons of 10, 100 and 1000.
		/// </summary>
		int				limit_lv_ = 0;		// 最大レベル上げ
		int				btn_1_ = 0;			// 1の桁
		int				btn_10_ = 0;		// 10の桁
		int				btn_100_ = 0;		// 100の桁
		int				select_btn_ = 0;	// 押されたボタンの情報

		/// <summary> 終了時の結果 </summary>
		public BUTTON Result { get; private set; }

		/// <summary> レベルアップによって上がった値の合計 </summary>
		public int TotalUp { get { return total_up_.Value; } private set { total_up_.Value = value; } }

		/// <summary> 進化が必要だったか </summary>
		public bool IsEvo { get; private set; }

		// -----------------------------------------------
		//	コンストラクタ
		// -----------------------------------------------
		public CharaDetailWindow( HeroData unit ) : base( Id.Atlas.UNIT, Id.Ae.DETAIL_DIALOG )
		{
			data_ = unit;
			// Starting at CREATE skips START, so the first Update goes straight to waiting for
			// readiness.
			state_ = State.CREATE;
			Result = BUTTON.CANCEL;
			TotalUp = 0;
			limit_lv_ = 0;
			IsEvo = false;

			ae_[105].Visible = false;
			ae_[104].Visible = false;
			ae_[106].Visible = false;

			// Wraps the three level-up cost number layers that DispUpDate fills as cost1, cost2
			// and cost3.
			ae_[77] = new AeLayerNumberAbbr( ae_[77] );
			ae_[75] = new AeLayerNumberAbbr( ae_[75] );
			ae_[73] = new AeLayerNumberAbbr( ae_[73] );
		}

		// -----------------------------------------------
		//	更新
		// -----------------------------------------------
		public override void Update()
		{
			//とりあえずステータス設定はmainループで呼んでおく
			if( ae_ != null )
			{
				// The dialog and the HP gauge are drawn every frame on the FRONT layer before the
				// state switch runs, and the layer is then set to BACK.
				Garrimex.Graphic.SetLayer( Garrimex.Layer.FRONT );
				ae_.Disp();

				// The gauge is offset from layer 103, the same anchor that LOAD_ICON uses for the
				// hero icon at +70, +20.
				float x = ae_[103].X + 85;//ここをいじれば座標の調節はできる
				float y = ae_[103].Y + 5;
				HpGauge.Disp( x, y, data_.Hp, data_.HpMax );

				Garrimex.Graphic.SetLayer( Garrimex.Layer.BACK );
			}

			
			switch ( state_ )
			{
			case State.START:
				state_ = State.CREATE;
				break;

			
			case State.CREATE:
				
				// Setup waits until the dialog data is ready and touch 0 is not held.
				if ( ae_.Ready )
				{
					if ( !Garrimex.Touch.Push(0) )
					{
						//ウィンドウ表示初期設定
						DispUpDate();

						ae_[17].String	= UserText.BACK;

						//終了フレームで止めておく
						ae_.Loop = false;
						// With Loop off, the animation stops on its last frame, which WAIT detects
						// through EndFrame before it creates the icon.
						ae_.Play();
						state_ = State.WAIT;
					}
				}
				break;

			case State.WAIT:
				if ( ae_.EndFrame )
				{
					icon_ = SpineController.Create( data_, Garrimex.Layer.DIALOG, ID.MOTION.IDLE );
					state_ = State.LOAD_ICON;
				}
				break;

			case State.LOAD_ICON:
				if ( icon_.Ready )
				{
					icon_.Visible = true;
					Vector3 pos = new Vector3(ae_[103].X + 70, ae_[103].Y + 20 );

					// Places the icon with the shared Spine icon size from OutFrame.BaseFrame.
					icon_.SetInit( pos, OutFrame.BaseFrame.SPINE_ICON_SIZE );

					// 武器も表示できるようにしておく
					if ( data_.Weapon != null )
					{
						// The weapon's image name is passed as both arguments, so the weapon shows
						// on the icon only when one is equipped.
						icon_.SetAttachment( data_.Weapon.Origin.Image, data_.Weapon.Origin.Image );
					}
					state_ = State.MAIN;
				}
				break;

			// The if chain handles at most one tap per frame, and Back is checked first. The three
			// level buttons also re-check money and that the hero is alive, matching the overlays
			// set in DispUpDate.
			case State.MAIN:
				icon_.Visible = true;

				// 戻る
				if ( ae_[16].Tap )
				{
					state_ = State.END;
				}
				// 最大レベルから1上げる(1の桁)
				else if ( ae_[35].Tap && IsEnoughMoney( BUTTON.LV1 ) && !data_.IsDead )
				{
					// The current btn_1_ is passed by value, so the MaxLvSegment call that follows
					// does not change the amount the child window levels.
					win_ = new LevelUpWindow( data_, btn_1_ );

					// 次に表示するレベルのリミット設定
					MaxLvSegment();

					state_ = State.WINDOW;
				}
				// 最大レベルから10上げる(10の桁)
				else if ( ae_[34].Tap && IsEnoughMoney( BUTTON.LV10 ) && !data_.IsDead )
				{
					win_ = new LevelUpWindow( data_, btn_10_ );

					// 次に表示するレベルのリミット設定
					MaxLvSegment();

					state_ = State.WINDOW;
				}
				// 最大レベルから100上げる(100の桁)
				else if ( ae_[33].Tap && IsEnoughMoney( BUTTON.LV100 ) && !data_.IsDead )
				{
					win_ = new LevelUpWindow( data_, btn_100_ );

					// 次に表示するレベルのリミット設定
					MaxLvSegment();

					state_ = State.WINDOW;
				}
				// 進化
				else if ( ae_[32].Tap && IsEnoughEvo() )
				{
					// Only records the choice and closes; the evolution itself is not performed in
					// this class.
					IsEvo = true;
					Result = BUTTON.EVO;
					state_ = State.END;
				}
				break;

			case State.WINDOW:
				// The icon is hidden while the child window runs and is shown again on the next
				// MAIN frame.
				icon_.Visible = false;
				win_.Update();
				if ( win_.Done )
				{
					// Money is deducted here rather than in LevelUpWindow. If the child was
					// cancelled, its BuyCost and TotalUp are still 0, so nothing changes.
					CommonData.Money -=	 win_.BuyCost;
					TotalUp += win_.TotalUp;
					// Redrawing after a level-up re-runs MaxLvSegment, so the button amounts and
					// their enabled state follow the reduced money.
					DispUpDate();
					win_.Delete();
					win_ = null;
					state_ = State.MAIN;
				}
				break;

			case State.END:
				// Result is still CANCEL from the constructor unless the evolution branch set EVO.
				ae_.Stop();
				icon_.Visible = false;
				icon_.Destroy();
				icon_ = null;
				Done = true;
				break;
			}
		}

		/// <summary>
		/// Fills every text, number and overlay layer from data_, CommonData and the system texts.
		/// It runs once in CREATE and again after each finished level-up.
		/// </summary>
		private void DispUpDate()
		{
			//ウィンドウ表示初期設定
			ae_[119].String = OriginSysText.GetData( "DIALOG_HERO_DETAIL" ).Text;
			ae_[123].String = data_.Rare.ToString();
			ae_[122].String = data_.Lv.ToString();
			ae_[115].String = data_.Name;
			ae_[114].Number = data_.Hp;
			ae_[112].String = OriginSysText.GetData( "OG_HERO_JOB" ).Text;
			ae_[113].String = data_.JobStr;
			ae_[116].Number = data_.Origin.Element;
			ae_[118].Number = ( long )data_.Origin.Equip1;
			ae_[117].Number = ( long )data_.Origin.Equip2;

			// With no weapon the two layers are hidden, the type falls back to ID.ARM_TYPE.SW, and
			// the rarity and name are empty.
			ae_[110].Visible = data_.Weapon != null;		//何か装備してる場合のみ表示
			ae_[93].Visible = data_.Weapon != null;		//何か装備してる場合のみ表示
			ae_[110].Number = ( long )( data_.Weapon != null ? data_.Weapon.Origin.Type : ID.ARM_TYPE.SW );
			ae_[111].String = data_.Weapon != null ? data_.Weapon.Origin.Rare.ToString() : string.Empty;
			ae_[109].String = data_.Weapon != null ? data_.Weapon.Name : string.Empty;

			int power = GameCalc.PowerRank( data_.Power );
			ae_[102].String = OriginSysText.GetData( "OG_COM_ATK_POWER" ).Text;
			ae_[101].Number = power;
			int find = GameCalc.FindRank( data_.Find );
			ae_[100].String = OriginSysText.GetData( "OG_COM_FIND_POWER" ).Text;
			ae_[99].Number = find;

			OriginSkill skill = data_.Origin.OriginSkill;

			ae_[87].String = OriginSysText.GetData( "OG_COM_SKILL" ).Text;
			ae_[86].String = skill.Name;
			ae_[85].String = OriginSysText.GetData( "OG_HERO_ELEMENT" ).Text;
			ae_[84].String = skill.OriginElement.Name;
			ae_[83].String = OriginSysText.GetData( "DIALOG_HERO_POWER" ).Text;
			ae_[82].Number = skill.Power;
			ae_[81].String = OriginSysText.GetData( "DIALOG_DESCRIPTION" ).Text;
			ae_[80].String = skill.Text;
			int range = data_.SkillEffect.RangeType;
			// RangeType indexes the six-entry icon_no table to pick the atlas texture, so it must
			// be between 0 and 5.
			ae_[88].Texture = atlas_[ icon_no[ range ] ];

			// レベルアップ
			bool able = false;

			// The button amounts must be recomputed before the three costs below are calculated
			// from them.
			MaxLvSegment();

			ae_[79].String = OriginSysText.GetData( "DIALOG_LEVEL_UP" ).Text;
			// Each button block prices its amount, labels it with the level text plus the amount,
			// and shows its three overlay layers when money is short or the hero is dead.
			long cost1 = GameCalc.HeroLvUpCost( data_, btn_1_ );
			ae_[78].String = OriginSysText.GetData( "OG_COM_LEVEL" ).Text + btn_1_.ToString();
			ae_[77].Number = cost1;
			able = CommonData.Money >= cost1 && !data_.IsDead;
			ae_[51].Visible = !able;
			ae_[50].Visible =  !able;
			ae_[49].Visible =  !able;

			long cost2 = GameCalc.HeroLvUpCost( data_, btn_10_ );
			ae_[76].String = OriginSysText.GetData( "OG_COM_LEVEL" ).Text + btn_10_.ToString();
			ae_[75].Number = cost2;
			able = CommonData.Money >= cost2 && !data_.IsDead;
			ae_[48].Visible =  !able;
			ae_[47].Visible =  !able;
			ae_[46].Visible =  !able;

			long cost3 = GameCalc.HeroLvUpCost( data_, btn_100_ );
			ae_[74].String = OriginSysText.GetData( "OG_COM_LEVEL" ).Text + btn_100_.ToString();
			ae_[73].Number = cost3;
			able = CommonData.Money >= cost3 && !data_.IsDead;
			ae_[45].Visible =  !able;
			ae_[44].Visible =  !able;
			ae_[43].Visible =  !able;

			// The money display is capped at CommonData.DETAIL_VALUE_DISP_MAX.
			ae_[72].Number = CommonData.Money > CommonData.DETAIL_VALUE_DISP_MAX ? CommonData.DETAIL_VALUE_DISP_MAX : CommonData.Money;

			// 進化
			ae_[71].String = OriginSysText.GetData( "DIALOG_DETAIL_EVOLUTION" ).Text;
			ae_[70].Number = data_.Rare;
			// The evolution overlays are shown whenever IsEnoughEvo fails.
			ae_[42].Visible = !IsEnoughEvo();
			ae_[41].Visible = !IsEnoughEvo();
			ae_[40].Visible = !IsEnoughEvo();
			// Three cases apply. If Rank + 1 is below 6 and an item is set, the next rank is shown
			// as Rank + 2 with its requirements, so Rank 2 shows 4. If the item is "NONE", Rank +
			// 1 is shown. Otherwise 6 is shown.
			if ( ( 6 > ( data_.Origin.Rank + 1 ) ) && ( data_.Origin.RevItem != "NONE" ) )
			{
				ae_[69].Number = data_.Origin.Rank + 2;//開花+1のため+2;
				ae_[68].Number = data_.Origin.RevPoint;
				ae_[67].String = OriginItem.GetData( data_.Origin.RevItem ).Name;
				ae_[66].Number = ItemData.GetData( data_.Origin.RevItem ).Num;
				ae_[65].Number = data_.Origin.RevItemNum;
			}
			else if ( ( data_.Origin.RevItem == "NONE" ) )
			{
				// 特筆 特殊進化ストーン脳トレで進化しないキャラ対応
				ae_[69].Number = data_.Origin.Rank + 1;
			}
			else
			{
				ae_[69].Number = 6L;
			}

			// 強化
			ae_[26].Visible = false;
			ae_[24].Visible = false;

			// 進化・強化
			ae_[61].String = OriginSysText.GetData( "DIALOG_DETAIL_EVOLUTION" ).Text;
			ae_[60].String = OriginSysText.GetData( "DIALOG_DETAIL_EXE" ).Text;
		}

		// 表示するレベルの設定
		private int MaxLvSegment()
		{
			// Starts at 1000 and multiplies by 10 while that many levels are affordable. At the
			// first unaffordable amount it divides by 10 and stops, so the minimum is 100. If 1000
			// is unaffordable the buttons are 1, 10 and 100. If 10000 is affordable but 100000 is
			// not, they are 100, 1000 and 10000.
			limit_lv_ = 1000;
			while (true)
			{
				long cost = GameCalc.HeroLvUpCost(data_, limit_lv_);
				if (cost > CommonData.Money){ limit_lv_ /= 10; break; }
				limit_lv_ *= 10;
			}
			btn_1_ = limit_lv_/ 100;
			btn_10_ = limit_lv_ / 10;
			btn_100_ = limit_lv_;

			return limit_lv_;
		}


		// レベルを上げるのに十分なお金があるか
		private bool IsEnoughMoney( CharaDetailWindow.BUTTON btn )
		{
			// Prices the amount currently on the pressed button; CANCEL and EVO always return
			// false.
			if ( btn == CharaDetailWindow.BUTTON.LV1 )
			{
				return CommonData.Money >= GameCalc.HeroLvUpCost( data_, btn_1_ );
			}
			else if ( btn == CharaDetailWindow.BUTTON.LV10 )
			{
				return CommonData.Money >= GameCalc.HeroLvUpCost( data_, btn_10_ );
			}
			else if ( btn == CharaDetailWindow.BUTTON.LV100 )
			{
				return CommonData.Money >= GameCalc.HeroLvUpCost( data_, btn_100_ );
			}
			else
			{
				return false;
			}
		}


		// 進化するのに必要なマテリアルが足りるか 
		private bool IsEnoughEvo()
		{
			// Requires Rank below 5, a living hero, enough CommonData.Popular for RevPoint, and an
			// ItemData record for RevItem holding at least RevItemNum.
			return ( 6 > ( data_.Origin.Rank + 1 ) )
				&& ( !data_.IsDead )
				&& ( CommonData.Popular >= data_.Origin.RevPoint )
				&& ItemData.GetData( data_.Origin.RevItem ) != null
				&& ItemData.GetData( data_.Origin.RevItem ).Num >= data_.Origin.RevItemNum;
		}
	}
}
