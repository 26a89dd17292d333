/*
 * Shows one reusable row of the hero list. SetData binds a HeroData or null. Disp writes that
 * hero's stats, weapon, revival floor, party buttons and skill state into the row and icon
 * animations at a given y. The Tap properties report button taps only while a hero is bound.
 * Update does nothing, so the owning tab drives the row entirely, and Move keeps both animations
 * on the row's X during swap animations.
 */
using UnityEngine;

namespace OutFrame
{
	public class ListFrame : InOutFrame
	{
		private Garrimex.AePlayer icon_ae_;

		private HeroData data_;

		public ListFrame(Garrimex.Atlas atlas, int index) : base(atlas, Id.Ae.UNIT_LIST)
		{
			icon_ae_ = Loader.AePlayer.Load(Id.Ae.UNIT_LIST_ICON, atlas_, false);

			// These labels are set once here, but Disp refills or blanks them every frame
			// depending on whether the buttons apply.
			ae_[46].String = OriginSysText.GetData("OG_HERO_ESCAPE").Text;
			ae_[49].String = OriginSysText.GetData("OG_HERO_EQUIP").Text;

			// These layers start hidden, and Disp turns on only those that apply to the bound
			// hero.
			ae_[42].Visible = false;
			ae_[41].Visible = false;

			ae_[26].Visible = false;
			ae_[25].Visible = false;
			ae_[24].Visible = false;
			ae_[23].Visible = false;
			ae_[21].Visible = false;
			ae_[20].Visible = false;
			ae_[22].Visible = false;
			icon_ae_[1].Visible = false;
			icon_ae_[0].Visible = false;
			icon_ae_[2].Visible = false;
			ae_.Play();
			icon_ae_.Play();

			AE_X = ae_.X;

			// No hero is bound until SetData, so Disp and every Tap property do nothing until
			// then.
			data_ = null;
		}

		//------------------------------------------------
		// 選択時のデータ取得
		//------------------------------------------------
		public HeroData DispData
		{
			get
			{
				return data_;
			}
		}

		//------------------------------------------------
		// 解放
		//------------------------------------------------
		public override void Destroy()
		{
			data_ = null;

			if (icon_ae_ != null)
			{
				icon_ae_.Delete();
				icon_ae_ = null;
			}

			Clear();
		}

		//------------------------------------------------
		// 動作
		//------------------------------------------------
		public override void Update()
		{
			// なっしんぐ
		}

		//------------------------------------------------
		// 表示
		//------------------------------------------------
		public override void Disp(float pos)
		{
			// A row with no bound hero draws nothing; ListTab unbinds surplus rows with
			// SetData(null).
			if (ae_ != null && data_ != null)
			{
				ae_.Y = pos;
				icon_ae_.Y = pos;

				ae_[35].String = data_.Name;	// 名前
				ae_[34].Number = data_.Hp;	// 生命力

				icon_ae_[9].Number = data_.Rare;	// レアリティ
				icon_ae_[8].Number = data_.Lv;	// レベル

				ae_[30].String = OriginSysText.GetData("OG_HERO_JOB").Text;	// 職業
				ae_[31].String = data_.JobStr;							// 職業

				ae_[36].Number = data_.Origin.Element;	// 属性

				// 武器
				if (data_.Weapon != null)
				{
					var weapon = data_.Weapon;
					ae_[29].Number = weapon.Origin.Rare;	// 武器レア
					ae_[28].Visible = true;
					ae_[28].Number = (int)weapon.Origin.Type;	// 武器タイプ

					if (weapon.Name != null)
					{
						ae_[27].String = weapon.Name; // 装備
					}
				}
				else
				{
					// Rows are reused across heroes, so without a weapon the rarity, type and name
					// are cleared to keep the previous hero's values from showing.
					ae_[29].String = string.Empty;	// 武器
					ae_[28].Visible = false;
					ae_[27].String = string.Empty;	// 装備
				}

				// 攻撃力
				int power_rank = GameCalc.PowerRank(data_.Power);
				// Power and find are shown as ranks computed by GameCalc, not as raw numbers.
				int find_rank = GameCalc.FindRank(data_.Find);
				ae_[17].String = OriginSysText.GetData("OG_COM_ATK_POWER").Text; 	// 攻撃力
				ae_[16].Number = power_rank;	// 攻撃力
				ae_[15].String = OriginSysText.GetData("OG_COM_FIND_POWER").Text; 	// 発見力
				ae_[14].Number = find_rank;	// 発見力

				// 復帰データ
				if (data_.EscapeFloor > 0)
				{
					// A positive EscapeFloor shows the revival layers and floor text; otherwise
					// they are hidden and the text is blanked.
					ae_[42].Visible = true;
					ae_[41].Visible = true;
					ae_[7].Visible = false;
					ae_[47].String = MainText.GetRevivalFloor(data_.EscapeFloor);
				}
				// Partyの内データ
				else
				{
					ae_[42].Visible = false;
					ae_[41].Visible = false;
					ae_[7].Visible = false;
					ae_[47].String = string.Empty;
				}

				// パーティ選択
				ae_[45].Visible = !(data_.PartyIndex >= 0);
				// Party members (PartyIndex >= 0) show ae_[7], which overrides the hiding done
				// just above, and non-members show ae_[44] and ae_[45] instead.
				ae_[44].Visible = !(data_.PartyIndex >= 0);
				ae_[7].Visible = (data_.PartyIndex >= 0);

				// ボタン配置
				if (data_.PartyIndex >= 0 && Party.Count > 1 && !Party.IsWithdrawal(data_) && !ListTab.NotEscape)
				{
					// Escape and equip appear only for a party member in a party of more than one,
					// who is not withdrawing and while ListTab.NotEscape is clear; hiding ae_[48]
					// also makes TapEquip return false.
					ae_[43].Visible = true;
					ae_[46].String = OriginSysText.GetData("OG_HERO_ESCAPE").Text;
					ae_[48].Visible = true;
					ae_[49].String = OriginSysText.GetData("OG_HERO_EQUIP").Text;
				}
				else
				{
					ae_[43].Visible = false;
					ae_[46].String = string.Empty;
					ae_[48].Visible = false;
					ae_[49].String = string.Empty;
				}

				// The skill button is on only in play, for a living party member who is not
				// withdrawing and while NotEscape is clear. If that in-game hero is not mid skill
				// attack, its TapEnable decides; e.g. TapEnable false shows the off button.
				bool skillEnable = false;
				if (InGame.Playing && data_.PartyIndex >=0 &&
					!data_.IsDead && !Party.IsWithdrawal(data_) && !ListTab.NotEscape)
				{
					skillEnable = true;
					if (!InGame.HeroList[data_.PartyIndex].IsSkillAttack)
					{
						skillEnable = InGame.HeroList[data_.PartyIndex].TapEnable;
					}
				}
				ae_[38].Number = data_.SkillEffect.RangeType; // スキル範囲
				ae_[39].Visible = skillEnable;	// 技ボタンオン
				ae_[40].Visible = !skillEnable;	// 技ボタンオフ

				ae_.Disp();

				// スパインアイコン
				Vector3 offset		= new Vector3(ae_[18].X + 70.0f, ae_[18].Y + 20.0f);
				// The spine icon sits at (ae_[18].X + 70, ae_[18].Y + 20) and the HP gauge at
				// (+100, +5), so both follow the row layout.
				if (data_.IconSpine.Ready)
				{
					data_.IconSpine.SetInit(offset, SPINE_ICON_SIZE);
				}

				// The icon animation and HP gauge draw on MAIN, and the layer is reset to BACK
				// afterwards so later drawing is unaffected.
				Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
				icon_ae_.Disp();
				float hp_x = ae_[18].X + 100.0f;
				float hp_y = ae_[18].Y + 5.0f;

				HpGauge.Disp(hp_x,  hp_y, data_.Hp, data_.HpMax);
				Garrimex.Graphic.SetLayer(Garrimex.Layer.BACK);
			} 
		}

		//------------------------------------------------
		// 表示データを設定する
		//------------------------------------------------
		public void SetData(HeroData data)
		{
			data_ = data;
			// Disp sets only Y, so the icon's X is aligned with the row each time data is bound.
			icon_ae_.X = ae_.X;
		}

		//------------------------------------------------
		// 装備リストの表示
		//------------------------------------------------
		public bool TapEquip
		{
			get
			{
				if (ae_ != null && data_ != null)
				{
					// Unlike the other taps, equip also requires the button to be visible.
					if (ae_[48].Visible && ae_[48].Tap)
					{
						return true;
					}
					return false;
				}
				return false;
			}
		}

		//------------------------------------------------
		// 冒険に復帰ボタン
		//------------------------------------------------
		public bool TapEscape
		{
			get
			{
				if (ae_ != null && data_ != null)
				{
					return ae_[43].Tap;
				}
				return false;
			}
		}

		//------------------------------------------------
		// 詳細ボタン
		//------------------------------------------------
		public bool TapDetail
		{
			get
			{
				if (ae_ != null && data_ != null)
				{
					return ae_[11].Tap;
				}
				return false;
			}
		}

		//------------------------------------------------
		// スキルボタン
		//------------------------------------------------
		public bool TapSkill
		{
			get
			{
				if (ae_ != null && data_ != null)
				{
					return ae_[37].Tap;
				}
				return false;
			}
		}

		//---------------------------------------------------
		// 位置を移動させる　ここのフレームのみ
		//---------------------------------------------------
		public void Move()
		{
			// UpdatePos advances the frame's X, and both animations are moved to it; ListTab calls
			// this during swap animations.
			UpdatePos();
			ae_.X = X;
			icon_ae_.X = X;
		}
	}
}
