/*
 * Holds the level, HP and weapon shared by heroes and enemies. Attack, power value and 3D prefab
 * are derived from the master data in OriginBase plus the equipped weapon. Subclasses fill
 * OriginBase, Id, Label and the skills, and the derived properties read OriginBase, so it must be
 * set first.
 */
using System;
using Id;
using UnityEngine;

/// <summary>
/// キャラクターのデータ基盤クラス.
/// </summary>
public class CharaData
{
	[SerializeField] private SecurityInt lv_ = new SecurityInt(0);				//!< レベル.
	public int Lv { get { return lv_.Value; } set { lv_.Value = value; } }

	[SerializeField] private SecurityInt hp_ = new SecurityInt(0);				//!< HP.
	public int Hp { get { return hp_.Value; } set { hp_.Value = value; } }

	[SerializeField] private SecurityInt max_hp_ = new SecurityInt(0);			//!< 最大HP.
	public int HpMax { get { return max_hp_.Value; } set { max_hp_.Value = value; } }

	public float AttackRate = 1.0f;												//!< パワーアップによる攻撃力の係数.

	public OriginChara				OriginBase { get; protected set; }			//!< 大本の原データ.
	public int						Id { get; protected set; }					//!< ID.
	public string					Label { get; protected set; }				//!< ラベル.
	/// <summary>
	/// Without a weapon, attack is calculated as if wielding one with power 0 at level 1.
	/// </summary>
	public int						Attack { get { return Weapon != null ? GameCalc.AttackCalc(OriginBase.AtkBase, Weapon.Power, Weapon.Lv, AttackRate) : GameCalc.AttackCalc(OriginBase.AtkBase, 0, 1, AttackRate); } } //!< 攻撃力.
	public int						Power { get { return GameCalc.PowerCalc(Attack, HpMax); } }		//!< 戦力値.
	public WeaponData				Weapon { get; set; }						//!< 武器(ない場合は素手).
	public Color					Color { get { return OriginBase.Color; } }	//!< ラベルカラー指定.
	public Color					Color2 { get { return OriginBase.Color2; } }//!< ロゴカラー指定.
	public bool						IsDead { get { return Hp <= 0; } }			//!< 死んでいるか.
	public OriginSkill				Skill { get; protected set; }				//!< スキル.
	public OriginSkillEffect		SkillEffect { get; protected set; }			//!< スキルエフェクト.
	public Id.Prefab Prefab
	{
		// Index 0 is the unarmed model; otherwise the weapon type value selects the entry, so
		// Prefabs needs an entry at each weapon type value used.
		get { return OriginBase.Prefabs[Weapon == null ? 0 : (int)Weapon.Origin.Type]; }//!< 装備している武器により3Dの見た目が変わる.
	}

	/// <summary>
	/// HPを減らす.
	/// </summary>
	public virtual void SubHp(int damage)
	{
		// HP is clamped at 0: Hp 5 hit for 8 gives -3, which becomes 0.
		Hp -= damage;
		if (Hp < 0) Hp = 0;
	}

	/// <summary>
	/// HPを加算.
	/// </summary>
	public virtual void AddHp(int heal)
	{
		// HP is clamped at HpMax: Hp 90 of 100 healed by 30 gives 120, which becomes 100.
		Hp += heal;
		if (Hp > HpMax) Hp = HpMax;
	}

	public int GetEquipPower(OriginWeapon weapon)
	{
		return GameCalc.PowerCalc(
			GetEquipAttack(weapon),
			HpMax);
	}

	/// <summary>
	/// Computes the attack for a given weapon at level 1, using this character's base attack and
	/// rate, whatever is currently equipped.
	/// </summary>
	public int GetEquipAttack(OriginWeapon weapon)
	{
		return GameCalc.AttackCalc(
			OriginBase.AtkBase,
			weapon.Power,
			1,
			AttackRate);
	}
}
