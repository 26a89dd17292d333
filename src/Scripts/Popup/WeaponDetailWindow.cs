/*
 * Shows a weapon's details and lets the player raise its level by 1, 10 or 100, through a state
 * machine stepped once per Update call. The constructor starts the icon loads and sets the state
 * to CREATE. Update fills the texts once the animation is ready, waits in WAIT until both icons
 * load, then handles the back and level buttons in MAIN. A level button opens a LevelUpWindow in
 * WINDOW; when it finishes, its cost is deducted, its levels are added to TotalUp and the display
 * is refreshed. END stops playback and sets Done.
 */
using System;
using Garrimex;
using ID;
using UnityEngine;

namespace Popup
{
	/// <summary>
	/// 武器詳細ウィンドウ.
	/// </summary>
	public class WeaponDetailWindow : OutGameWindow
	{
        /// <summary>
        /// This is non-null only while the state is WINDOW.
        /// </summary>
        private LevelUpWindow		win_ = null;							//!< レベルアップウィンドウ.
        private WeaponData 			data_ = null;							//!< 武器データ.
		private Atlas				icon_ = null;							//!< 武器アイコン.
		private Atlas				item_icon_ = null;						//!< アイテムアイコン.
		private long				buy_cost_ = 0;							//!< 購入コスト.
		/// <summary>
		/// Holds the item consumed by levelling, found through the weapon master's LvUpItem.
		/// </summary>
		private ItemData			item_;									//!< レベルアップ使用アイテム.

		/// <summary>
		/// Sums the levels gained across every level-up finished while this window was open.
		/// </summary>
		[SerializeField] private SecurityInt total_up_ = new SecurityInt(0);		//!< 合計レベルアップ値.
		public int TotalUp {
			get { return total_up_.Value; }
			private set { total_up_.Value = value; }
		}

		/// <summary>
		/// START only moves to CREATE; the constructor already sets CREATE, and NONE is the field's
		/// default.
		/// </summary>
		private enum State {
			START,
			CREATE,
			WAIT,
			MAIN,
			WINDOW,
			END,
			NONE = -1,
		}
		private State	state_ = State.NONE; ///< 内部ステータス.

		/// <summary>
		/// レイヤー番号.
		/// </summary>
		private enum AeIndex {
			/// <summary>
			/// These are layer indices in the WEAPON_DIALOG animation. Each level button has
			/// BUTTON_OFF, LEVEL_UP and ITEM_LVUP overlays that UpdateAe shows while that button
			/// cannot be used.
			/// </summary>
			BUTTON_BACK = 16,
			TEXT_BUTTON = 17,
			BUTTON_100 = 26,
			BUTTON_10 = 27,
			BUTTON_1 = 28,
			ITEM_LVUP_100 = 36,
			LEVEL_UP_100 = 37,
			BUTTON_OFF_100 = 38,
			ITEM_LVUP_10 = 39,
			LEVEL_UP_10 = 40,
			BUTTON_OFF_10 = 41,
			ITEM_LVUP_1 = 42,
			LEVEL_UP_1 = 43,
			BUTTON_OFF_1 = 44,
			LV_UP_ITEM = 45,
			LV_UP_100 = 47,
			OBJ_ICON = 53,
			NUM_OWN_COST = 60,
			NUM_BUY_100 = 61,
			TXT_BUY_100 = 62,
			NUM_BUY_10 = 63,
			TXT_BUY_10 = 64,
			NUM_BUY_1 = 65,
			TXT_BUY_1 = 66,
			LV_UP_10 = 67,
			LV_UP_1 = 68,
			USE_ITEM = 69,
			NUM_USE_ITEM = 71,
			NUM_ITEM = 72,
			TEXT_ITEM_NAME = 73,
			OBJ_ITEM_ICON = 74,
			TEXT_LVUP = 75,
			NUM_LV_DATA = 76,
			NUM_POWER_NUMBER = 77,
			TEXT_POWER = 78,
			NUM_POWER_DATA = 79,
			TEXT_TYPE = 80,
			TEXT_TYPE_DATA = 81,
			TEXT_NAME = 82,
			TEXT_TITLE = 83,
		}

		/// <summary>
		/// 武器詳細ウィンドウ.
		/// </summary>
		/// <param name="data">Data.</param>
		public WeaponDetailWindow(WeaponData data) : base(Id.Atlas.ITEM_LIST, Id.Ae.WEAPON_DIALOG)
		{
			//金額の特殊処理.
			ae_[(int)AeIndex.NUM_OWN_COST] = new AeLayerNumberAbbr(ae_[(int)AeIndex.NUM_OWN_COST]);
			// The money layers are replaced with abbreviated-number wrappers before any value is
			// written, so later writes go through the wrappers.
			ae_[(int)AeIndex.NUM_BUY_1] = new AeLayerNumberAbbr(ae_[(int)AeIndex.NUM_BUY_1]);
			ae_[(int)AeIndex.NUM_BUY_10] = new AeLayerNumberAbbr(ae_[(int)AeIndex.NUM_BUY_10]);
			ae_[(int)AeIndex.NUM_BUY_100] = new AeLayerNumberAbbr(ae_[(int)AeIndex.NUM_BUY_100]);
			data_ = data;
			state_ = State.CREATE;
			TotalUp = 0;
			// A master item with the weapon's LvUpItem label must exist. Both icons load
			// asynchronously and are applied in WAIT.
			item_ = ItemData.GetData(data_.Origin.LvUpItem.Label);
			icon_ = Loader.Atlas.LoadAsync(data.Icon);
			item_icon_ = Loader.Atlas.LoadAsync(item_.Icon);
		}

		/// <summary>
		/// ゲーム内処理.
		/// </summary>
		public override void Update()
		{
			if (ae_ != null) {
				// The dialog is drawn on the front layer, then the layer is set back to MAIN.
				Graphic.SetLayer(Layer.FRONT);
				ae_.Disp();
				Graphic.SetLayer(Layer.MAIN);
			}

			switch (state_)
			{
			case State.START:
				state_ = State.CREATE;
				break;
			case State.CREATE:
				// Waits until the animation is ready and touch 0 is not pressed before filling in
				// the dialog.
				if (ae_.Ready && !Garrimex.Touch.Push(0)) {
					OriginWeapon origin = OriginWeapon.GetData(data_.Label);
					ae_[(int)AeIndex.TEXT_TITLE].String = OriginSysText.GetData("DIALOG_WEAPON_DETAIL").Text;		//!< タイトル.
					ae_[(int)AeIndex.TEXT_NAME].String = data_.Name;											//!< 武器名.
					ae_[(int)AeIndex.TEXT_TYPE].String = OriginSysText.GetData("OG_ITEM_TYPE").Text;			//!< 種別.
					ae_[(int)AeIndex.TEXT_TYPE_DATA].String = origin.TypeStr;
					ae_[(int)AeIndex.TEXT_POWER].String = OriginSysText.GetData("DIALOG_HERO_POWER").Text;		//!< 戦力値.
					// The power number layer shows the weapon master's Rare value.
					ae_[(int)AeIndex.NUM_POWER_NUMBER].Number = origin.Rare;
					ae_[(int)AeIndex.TEXT_LVUP].String = OriginSysText.GetData("DIALOG_WEAPON_LEVEL_UP").Text;	//!< レベルアップ.
					ae_[(int)AeIndex.TEXT_ITEM_NAME].String = item_.Name;										//!< アイテム名.
					ae_[(int)AeIndex.NUM_ITEM].Number = item_.Num;												//!< アイテム所持数.
					ae_[(int)AeIndex.NUM_USE_ITEM].Number = 1;											//!< 利用アイテム数.
					// The usage count and explanation layers start hidden.
					ae_[(int)AeIndex.USE_ITEM].Visible = false;													//!< 利用アイテム数.
					ae_[(int)AeIndex.LV_UP_1].Visible = false;													//!< 説明表示.
					ae_[(int)AeIndex.LV_UP_10].Visible = false;													//!< 説明表示.
					ae_[(int)AeIndex.LV_UP_100].Visible = false;												//!< 説明表示.
					ae_[(int)AeIndex.LV_UP_ITEM].Visible = false;												//!< アイテム数.
					ae_[(int)AeIndex.TXT_BUY_1].String = OriginSysText.GetData("DIALOG_DETAIL_LEVEL1").Text;	//!< 1個.
					ae_[(int)AeIndex.TXT_BUY_10].String = OriginSysText.GetData("DIALOG_DETAIL_LEVEL10").Text;	//!< 10個.
					ae_[(int)AeIndex.TXT_BUY_100].String = OriginSysText.GetData("DIALOG_DETAIL_LEVEL100").Text;//!< 100個.
					ae_[(int)AeIndex.NUM_LV_DATA].Number = data_.Lv;
					ae_[(int)AeIndex.TEXT_BUTTON].String = UserText.BACK; //戻る.

					//ボタン制御.
					UpdateAe();
					state_ = State.WAIT;
				}
				break;
			case State.WAIT:
				// Each texture is applied as its atlas finishes, and the animation is replayed
				// every frame until both atlases are ready.
				if (icon_.Ready) { ae_[(int)AeIndex.OBJ_ICON].Texture = icon_[0]; }
				if (item_icon_.Ready) { ae_[(int)AeIndex.OBJ_ITEM_ICON].Texture = item_icon_[0]; }
				ae_.Loop = false;
				ae_.Play();
				state_ = (icon_.Ready && item_icon_.Ready) ? State.MAIN : State.WAIT;
				break;
			case State.MAIN:
				// Only one action is taken per frame, checked in the order back, 1, 10, 100. A
				// level button tapped without enough money or items does nothing.
				if (ae_[(int)AeIndex.BUTTON_BACK].Tap) {
					ae_.Stop();
					state_ = State.END; // 戻るボタン
				}
				else if (ae_[(int)AeIndex.BUTTON_1].Tap && IsCostEnough(1) && IsCostMaterial(1)) {
					win_ = new LevelUpWindow(data_, item_, 1);
					state_ = State.WINDOW;
				}
				else if (ae_[(int)AeIndex.BUTTON_10].Tap && IsCostEnough(10) && IsCostMaterial(10)) {
					win_ = new LevelUpWindow(data_, item_, 10);
					state_ = State.WINDOW;
				}
				else if (ae_[(int)AeIndex.BUTTON_100].Tap && IsCostEnough(100) && IsCostMaterial(100)) {
					win_ = new LevelUpWindow(data_, item_, 100);
					state_ = State.WINDOW;
				}
				break;
			case State.WINDOW:
				win_.Update();
				if (win_.Done) {
					// Money is deducted here, using the child window's BuyCost, and only after
					// that window reports Done.
					CommonData.Money -= win_.BuyCost;
					TotalUp += win_.TotalUp;
					// The level is read again after the child window finishes, so the display
					// shows the level the weapon reached.
					ae_[(int)AeIndex.NUM_LV_DATA].Number = data_.Lv;
					UpdateAe();
					// The child window is deleted and cleared before returning to MAIN, so the
					// next button opens a fresh one.
					win_.Delete();
					win_ = null;
					state_ = State.MAIN;
				}
				break;
			case State.END:
				ae_.Stop();
				icon_ = null;
				// Done tells the owner that this window has finished.
				Done = true;
				break;
			}
		}

		/// <summary>
		/// 指定のレベルまで強化できる費用を所有しているか.
		/// </summary>
		/// <returns><c>true</c>, if cost enough was ised, <c>false</c> otherwise.</returns>
		/// <param name="lv">Lv.</param>
		bool IsCostEnough(int lv) { return CommonData.Money >= GameCalc.WeaponLvUpCost(data_, lv); }

		/// <summary>
		/// Aeを更新.
		/// </summary>
		void UpdateAe()
		{
			//各レベルに必要なコスト.
			ae_ [(int)AeIndex.NUM_LV_DATA].Number = data_.Lv;						//!< レベル
			ae_ [(int)AeIndex.NUM_POWER_DATA].Number = data_.Power;					//!< 戦力数値

			ae_ [(int)AeIndex.NUM_ITEM].Number = item_.Num;

			// Costs come from GameCalc for the weapon's current level, so they change after each
			// level-up.
			long byLv100 = GameCalc.WeaponLvUpCost(data_, 100);
			long byLv10 = GameCalc.WeaponLvUpCost(data_, 10);
			long byLv1 = GameCalc.WeaponLvUpCost(data_, 1);
			ae_[(int)AeIndex.NUM_BUY_1].Number = byLv1;
			ae_[(int)AeIndex.NUM_BUY_10].Number = byLv10;
			ae_[(int)AeIndex.NUM_BUY_100].Number = byLv100;

			// Money above DETAIL_VALUE_DISP_MAX is shown as that maximum.
			ae_[(int)AeIndex.NUM_OWN_COST].String = (CommonData.Money > CommonData.DETAIL_VALUE_DISP_MAX) ? CommonData.DETAIL_VALUE_DISP_MAX.ToString() : CommonData.Money.ToString();

			// Each button's three disabled overlays are hidden when that level-up is affordable
			// and shown when it is not. For example, money for 10 levels but only 5 items leaves
			// the 10 and 100 overlays visible.
			if (IsCostEnough(100) && IsCostMaterial(100)) {
				ae_[(int)AeIndex.BUTTON_OFF_100].Visible = false;
				ae_[(int)AeIndex.LEVEL_UP_100].Visible = false;
				ae_[(int)AeIndex.ITEM_LVUP_100].Visible = false;
			} else {
				ae_[(int)AeIndex.BUTTON_OFF_100].Visible = true;
				ae_[(int)AeIndex.LEVEL_UP_100].Visible = true;
				ae_[(int)AeIndex.ITEM_LVUP_100].Visible = true;
			}

			if (IsCostEnough(10) && IsCostMaterial(10)) {
				ae_[(int)AeIndex.BUTTON_OFF_10].Visible = false;
				ae_[(int)AeIndex.LEVEL_UP_10].Visible = false;
				ae_[(int)AeIndex.ITEM_LVUP_10].Visible = false;
			} else {
				ae_[(int)AeIndex.BUTTON_OFF_10].Visible = true;
				ae_[(int)AeIndex.LEVEL_UP_10].Visible = true;
				ae_[(int)AeIndex.ITEM_LVUP_10].Visible = true;
			}

			if (IsCostEnough(1) && IsCostMaterial(1)) {
				ae_[(int)AeIndex.BUTTON_OFF_1].Visible = false;
				ae_[(int)AeIndex.LEVEL_UP_1].Visible = false;
				ae_[(int)AeIndex.ITEM_LVUP_1].Visible = false;
			} else {
				ae_[(int)AeIndex.BUTTON_OFF_1].Visible = true;
				ae_[(int)AeIndex.LEVEL_UP_1].Visible = true;
				ae_[(int)AeIndex.ITEM_LVUP_1].Visible = true;
			}
		}

		/// <summary>
		/// レベルアップに必要な指定数分、アイテムを所有しているか.
		/// </summary>
		/// <returns><c>true</c>, if cost material was ised, <c>false</c> otherwise.</returns>
		bool IsCostMaterial(int lv)
		{
			// One item is needed per level, so 100 levels need at least 100 items.
			if (item_.Num >= lv) {
				return true;
			}
			return false;
		}
	}
}
