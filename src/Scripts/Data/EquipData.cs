/// <summary>
/// 武器装備まわり.
/// </summary>
public class EquipData
{
	/// <summary>
	/// 装備更新.
	/// </summary>
	public static void UpdateEquip(Web.ApiWeaponEquip.ResultData result_equip)
	{
		UpdateEquip (result_equip.hero, result_equip.weapon);
	}

	/// <summary>
	/// 装備更新.
	/// </summary>
	public static void UpdateEquip(int hero_id, int weapon_id)
	{
		// Both old links are cleared before pairing. If weapon W is on hero A and hero B holds V,
		// A loses W and V loses B, then B and W point at each other. This keeps one weapon per
		// hero and one hero per weapon.
		WeaponData weapon = WeaponData.GetData (weapon_id);

		HeroData hero_a = weapon.Hero;
		if (hero_a != null) {
			hero_a.Weapon = null;
		}
		HeroData hero_b = HeroData.GetData (hero_id);
		WeaponData weapon_a = hero_b.Weapon;
		if (weapon_a != null) {
			weapon_a.Hero = null;
		}
		hero_b.Weapon = weapon;
		weapon.Hero = hero_b;
	}

	/// <summary>
	/// 装備した武器を外す.
	/// </summary>
	public static void Remove(HeroData hero)
	{
		WeaponData weapon = hero.Weapon;
		if (weapon != null) {
			weapon.Hero = null;
		}
		hero.Weapon = null;
	}
}
