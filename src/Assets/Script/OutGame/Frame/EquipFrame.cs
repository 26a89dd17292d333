/*
 * Shows one list row for a hero who can take a weapon. SetData picks the hero, and Disp, called
 * with a scroll position, fills the name, stats, job, element and weapon labels and draws the row.
 * After the row is drawn, Disp places the hero's icon and HP gauge relative to layer 13. While no
 * hero is set, Disp draws nothing and TapEquip is false, so cleared rows are both hidden and
 * inert.
 */
using UnityEngine;

namespace OutFrame
{
	public class EquipFrame : BaseFrame
	{
		private HeroData	data_;

		/**
		 * @brief コンストラクタ
		 * @param atlas Atlas */
		public EquipFrame(Garrimex.Atlas atlas) : base(atlas, Id.Ae.EQUIP_LIST)
		{
			ae_.Play();
			data_= null;

			// 不要レイヤーの非表示
			ae_[16].Visible= false;
			ae_[15].Visible= false;
			ae_[17].Visible= false;
		}

		public HeroData DispData
		{
			get { return data_; }
		}

		/**
		 * @brief 破棄処理
		 */
		public override void Destroy()
		{
			data_= null;
			Clear();
		}
		
		/**
		 * @brief 更新処理
		 */
		public override void Update()
		{
			
		}

		/**
		 * @brief 表示処理
		 */
		public override void Disp(float pos)
		{
			if((ae_ == null) || (data_ == null))
			{
				return;
			}

			//描画座標
			ae_.Y   = pos;

			//「装備」
			ae_[33].String = OriginSysText.GetData("OG_HERO_EQUIP").Text;

			// 炎、氷、水の非表示
			ae_[36].Visible = false;
			ae_[35].Visible = false;
			ae_[34].Visible = false;

			// 装備武器 
			if(null != data_.Weapon)
			{
				ae_[22].String = data_.Weapon.Name;
				ae_[23].Visible= true;
				// The weapon's type enum is passed as the layer's number; with no weapon the name
				// is blanked and this layer hidden.
				ae_[23].Number = (int)data_.Weapon.Origin.Type;
				ae_[24].Number = data_.Weapon.Origin.Rare;
			}
			else
			{   // 未装備なら表示しない
				ae_[22].String = string.Empty;
				ae_[23].Visible= false;
				ae_[24].String = string.Empty;
			}
			
			ae_[30].String = data_.Name;
			ae_[29].Number = data_.Hp;
			ae_[28].Number = data_.Rare;
			ae_[27].Number = data_.Lv;
			
			// 「職業」
			ae_[25].String = OriginSysText.GetData("OG_HERO_JOB").Text;
			
			// 職業
			ae_[26].String = data_.JobStr;
			
			ae_[31].Number = data_.Origin.Element;
			
			// 「攻撃力」
			ae_[12].String = OriginSysText.GetData("OG_COM_ATK_POWER").Text;
			// GameCalc turns the raw power and find values into ranks, so these labels show ranks,
			// not the stats.
			ae_[11].Number = GameCalc.PowerRank(data_.Power);
			
			// 「幸運値」
			ae_[10].String = OriginSysText.GetData("OG_COM_FIND_POWER").Text;
			ae_[ 9].Number = GameCalc.FindRank(data_.Find);
			
			ae_.Disp();
			
			// Positions come from layer 13 after ae_.Y was set, so the icon (offset 70, 20) and
			// the gauge (offset 100, 5) follow the row as it scrolls.
			Vector3 icon_pos = new Vector3(ae_[13].X + 70.0f, ae_[13].Y + 20.0f);
			// Until the spine reports Ready, the icon is skipped for this draw rather than waited
			// on.
			if(data_.IconSpine.Ready)
			{	//アイコンスパインの描画位置指定
				data_.IconSpine.SetInit(icon_pos, SPINE_ICON_SIZE);
				data_.UpdateIcon();
			}

			float x = ae_[13].X + 100.0f;
			float y = ae_[13].Y +   5.0f;
			// 体力ゲージ
			HpGauge.Disp(x, y, data_.Hp, data_.HpMax);
		}

		/**
		 * @brief キャラデータを指定
		 */
		public void SetData(HeroData data)
		{
			data_= data;
		}

		/**
		 * @brief 装備ボタンタップ
		 */
		public bool TapEquip
		{
			get
			{
				if((ae_ != null) && (data_ != null))
				{
					if(ae_[32].Tap)		return true;
					return false;
				}
				return false;
			}
		}
	}
}
