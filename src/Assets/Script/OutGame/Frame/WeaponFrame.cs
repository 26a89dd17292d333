/*
 * Draws one row of the weapon list from a WeaponData: level, name, rarity, type, power, sale price
 * and equip state. The tab sets the data and position each frame. Disp draws the row and, when a
 * hero holds the weapon, then places that hero's spine icon relative to layer 15. The Tap
 * properties report equip, sell and detail taps only while data is set.
 */
namespace OutFrame
{
	public class WeaponFrame : BaseFrame
	{
		Garrimex.Atlas icon_atlas_ = null;
		WeaponData data_ = null;

		public WeaponFrame(Garrimex.Atlas atlas) : base(atlas, Id.Ae.WEAPON)
		{
			data_ = null;
			ae_.Play();
		}

		public WeaponData DispData { get { return data_; } }

		public override void Destroy()
		{
			data_ = null;
			Clear();
		}

		public override void Update() { }

		public void SetData(WeaponData data)
		{
			data_ = data;

			if (data != null)
			{
				icon_atlas_ = Loader.Atlas.LoadAsync(data.Icon);
			}
		}

		public override void Disp(float pos)
		{
			if (ae_ == null || data_ == null) return;

			ae_.Y = pos;

			OriginWeapon origin = OriginWeapon.GetData(data_.Label);

			ae_[25].Number = data_.Lv;
			// An equipped weapon swaps which of layers 18 and 17 gets text and shows layers 16 and
			// 28 to 30; layer 15 is cleared either way.
			if (data_.Hero != null)
			{
				ae_[18].String = string.Empty;
				ae_[17].String = OriginSysText.GetData("OG_ITEM_EQUIP").Text;
				ae_[16].Visible = true;
				ae_[30].Visible = true;
				ae_[29].Visible = true;
				ae_[28].Visible = true;
				ae_[15].Texture = null;
			}
			else
			{
				ae_[18].String = OriginSysText.GetData("OG_HERO_EQUIP").Text;
				ae_[17].String = string.Empty;
				ae_[16].Visible = false;
				ae_[30].Visible = false;
				ae_[29].Visible = false;
				ae_[28].Visible = false;
				ae_[15].Texture = null;
			}
			ae_[27].String = origin.Name;
			ae_[26].Number = origin.Rare;
			ae_[23].String = OriginSysText.GetData("OG_ITEM_TYPE").Text;
			ae_[24].String = origin.TypeStr;
			ae_[21].String = OriginSysText.GetData("DIALOG_HERO_POWER").Text;
			ae_[22].Number = data_.Power;
			ae_[20].String = OriginSysText.GetData("OG_COM_SALE").Text;
			ae_[19].Number = origin.SellPrice;

			if (icon_atlas_.Ready) { ae_[6].Texture = icon_atlas_[0]; }

			ae_.Disp();

			if (data_.Hero != null)
			{
				SpineController spine = data_.Hero.IconSpine;

				if (spine.Ready)
				{
					// Offset (70, 20) from layer 15, e.g. layer 15 at (100, 300) puts the icon at
					// (170, 320).
					UnityEngine.Vector3 pos1 = new UnityEngine.Vector3(ae_[15].X + 70.0f, ae_[15].Y + 20);

					spine.SetInit(pos1, SPINE_ICON_SIZE);
				}
			}
		}

		public bool TapEquip
		{
			get
			{
				if (ae_ == null || data_ == null) return false;
				if (ae_[14].Tap) return true;
				return false;
			}
		}
		public bool TapSell
		{
			get
			{
				// An equipped weapon cannot be sold from its row.
				if (ae_ == null || data_ == null || isEquip) return false;
				if (ae_[12].Tap) return true;
				return false;
			}
		}
		public bool TapDetail
		{
			get
			{
				if (ae_ == null || data_ == null) return false;
				if (ae_[5].Tap) return true;
				return false;
			}
		}

		public bool isEquip { get { return data_.Hero != null; } }

	} // end of class WeaponFrame
} // end of namespace OutFrame
