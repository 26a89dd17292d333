/*
 * Keeps every owned hero in a dictionary by id for lookup and in a list for display order, which
 * Sort arranges by descending SortId. Changes to HP, escape floor or sort order are queued with
 * UnsentData.UpdateHero. EscapeFloor counts the floors a hero stays out. It is set on death or
 * escape and counted down by FloorChange, which restores HP when it reaches zero. Each hero owns
 * an icon model that UpdateIcon rebuilds when its prefab or weapon changes. CreateDummy builds
 * unregistered copies with their own model.
 */
using System.Collections.Generic;
using Garrimex;
using ID;
using UnityEngine;

/// <summary>
/// 勇者データ.
/// </summary>
public class HeroData : CharaData
{
	private static Dictionary<int, HeroData> dic_;							//!< 勇者の辞書.
	private static List<HeroData> list_;									//!< 勇者リスト.
	private static HeroData dummy_;											//!< ダミー勇者.

	public OriginHero			Origin { get; protected set; }				//!< マスターデータ.
	public int					Find { get { return GameCalc.FindCalc(this); } }	//!< 発見率.
	public int					SortId { get; private set; }				//!< ソート順.
	public int					Popular { get { return GameCalc.GetHeroPopular(this); } }	//!< 人気度.

	/// <summary>
	/// This is -1 while the hero is not in the party. Party.In and Party.Out set and reset it.
	/// </summary>
	public int PartyIndex = -1;															//!< パーティーのどの位置にいるか（ない場合→-1）.
	/// <summary>
	/// Holds the weapon last attached to the icon model; UpdateIcon compares it with Weapon.
	/// </summary>
	private WeaponData icon_equip_ = null;												//!< 最新の装備武器情報.
	/// <summary>
	/// -1 means no icon model has been created yet, so UpdateIcon skips Destroy.
	/// </summary>
	private int icon_prefab_ = -1;														//!< 最新の勇者のアイコン3Dモデル情報.

	[SerializeField]private SecurityInt escape_floor_ = new SecurityInt(0);				//!< 逃げたフロア.
	public int					EscapeFloor { get { return escape_floor_.Value; } set { escape_floor_.Value = value; } } //!< 逃げたフロア.

	public SpineController		IconSpine { get; private set; }				//!< 3Dモデル情報.
	/// <summary>
	/// Rank 0 shows as rarity 1.
	/// </summary>
	public int					Rare { get { return Origin.Rank+1; } }		//!< レアリティ.
	public int					Cost { get { return Origin.Cost; } }		//!< コスト.
	public int					Charge { get { return Origin.Charge; } }	//!< スキルチャージ.
	public string				Name { get { return Origin.Name; } }		//!< 勇者の名前.
	public string				JobStr { get { return Origin.OriginClass.Name; } }		//!< 職業.
	public string				ElementStr { get { return Origin.OriginElement.Name; } }//!< 属性.

	/// <summary>
	/// パラメータ設定.
	/// </summary>
	public void SetParam(Web.Api.ResultUnitData result_unit_data)
	{
		Id = result_unit_data.id;
		Label = result_unit_data.label;

		OriginBase = Origin = OriginHero.GetData(Label);
		Lv = result_unit_data.lv;

		// HP is taken straight from the server data rather than from GameCalc.
		HpMax = result_unit_data.max_hp;
		Hp = result_unit_data.hp;
		SortId = result_unit_data.sort_id;
		EscapeFloor = result_unit_data.escape_floor;
		Skill = Origin.OriginSkill;
		SkillEffect = Skill.Effect;
		// AttackRate is reset from the job on each SetParam, so UpdateData refreshes it too.
		AttackRate = CommonData.GetPowUpRate(Origin.Job);
	}

	/// <summary>
	/// HPを減らす.
	/// </summary>
	public override void SubHp(int damage)
	{
		int prev = Hp;
		base.SubHp(damage);
		// Nothing is queued when HP did not change, for example when it was already 0. Reaching 0
		// sets EscapeFloor from the death calculation.
		if (prev != Hp) {
			if (Hp == 0) {
				EscapeFloor = GameCalc.DeadFloorCalc(this);
			}
			UnsentData.UpdateHero(this);
		}
	}

	public override void AddHp(int heal)
	{
		int prev = Hp;
		base.AddHp(heal);
		if (prev != Hp) {
			UnsentData.UpdateHero(this);
		}
	}

	public void InitDeadProcess()
	{
		EscapeFloor = GameCalc.DeadFloorCalc(this);
		UnsentData.UpdateHero(this);
    }

	/// <summary>
	/// パラメータ設定.
	/// </summary>
	public static void AddData (Web.Api.ResultUnitData result_unit_data)
	{
		var d = new HeroData();
		d.SetParam (result_unit_data);
        d.UpdateIcon();

		// Dictionary.Add throws if the id is already present. The new hero is appended to the end
		// of the list without sorting.
		dic_.Add(result_unit_data.id, d);
		list_.Add (d);
	}

	/// <summary>
	/// データ更新.
	/// </summary>
	public static void UpdateData (Web.Api.ResultUnitData result_unit_data)
	{
		HeroData d;
		dic_.TryGetValue (result_unit_data.id, out d);
		d.SetParam (result_unit_data);
	}

	/// <summary>
	/// データ消去.
	/// </summary>
	public static bool RemoveData (int id)
	{
		HeroData d;
		dic_.TryGetValue (id, out d);
        d.IconSpine.Destroy();
		dic_.Remove (id);
		list_.Remove (d);
		Sort ();

		//ソート順をつける
		int num = list_.Count - 1;
		// After a removal, the remaining heroes are renumbered from Count-1 down to 0 in list
		// order: SortIds 7, 4 and 2 become 2, 1 and 0. Only heroes whose value changed are queued.
		foreach (var v in list_) {
			if (v.SortId != num) {
				v.SortId = num;
				UnsentData.UpdateHero (v);
			}
			num--;
		}
		return true;
	}

	/// <summary>
	/// ソート順IDを入れ替える.
	/// </summary>
	public static void SwapSortId (int id_a, int id_b)
	{
		HeroData da;
		dic_.TryGetValue (id_a, out da);
		HeroData db;
		dic_.TryGetValue (id_b, out db);

		// After the swap, Sort moves the two heroes into each other's list positions.
		int da_sort_id = da.SortId;
		da.SortId = db.SortId;
		db.SortId = da_sort_id;

		UnsentData.UpdateHero (da);
		UnsentData.UpdateHero (db);
		Sort ();
    }

	/// <summary>
	/// 取得.
	/// </summary>
	public static List<HeroData> GetList ()
	{
		return list_;
	}

	/// <summary>
	/// 並び順.
	/// </summary>
	public static void Sort()
	{
		// This is an insertion sort. Each hero shifts earlier past neighbours with a smaller
		// SortId, so the list ends in descending SortId order, and equal SortIds keep their
		// relative order.
		for (int i = 1; i < list_.Count; i++) {
			HeroData Work = list_ [i];
			int p = i - 1;

			while (true) {
			    if (p < 0) {
                    list_ [0] = Work;
					break;
				}
				HeroData Hero = list_ [p];
				if (Hero.SortId < Work.SortId) {
					list_ [p + 1] = Hero;
					p--;
    			} else {
					list_ [p + 1] = Work;
					break;
				}
			}
		}
	}

	/// <summary>
	/// idから対象を取得.
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="id">Identifier.</param>
	public static HeroData GetData(int id)
	{
		HeroData data;
		dic_.TryGetValue (id, out data);
		return data;
	}

	/// <summary>
	/// 装備できるユニットのリストを取得.
	/// </summary>
	/// <returns>The equip list.</returns>
	/// <param name="weapon">Weapon.</param>
	public static List<HeroData> GetEquipList(WeaponData weapon, bool is_shop = false)
	{
		var list = new List<HeroData>();
		var armType = weapon.Origin.Type;

		// Skips the weapon's current holder and keeps heroes whose Equip1 or Equip2 matches the
		// weapon type. In shop mode, an armed hero qualifies only if the new weapon's Rare is
		// higher than that of its current weapon.
		foreach(var v in GetList()){
			if (weapon.Hero == v) continue;
			if (armType == v.Origin.Equip1 || armType == v.Origin.Equip2) {
				if(is_shop)
				{
					if(v.Weapon != null)
					{
						if(weapon.Origin.Rare > v.Weapon.Origin.Rare)
						{
							list.Add (v);
						}
					}
					else
					{
						list.Add (v);
					}
				}
				else
				{
					list.Add (v);
				}
			}
		}
		return list;
	}

	public static void EscapeCalc(int id)
	{
		dic_ [id].EscapeFloor = GameCalc.EscapeFloorCalc (dic_ [id]);
		UnsentData.UpdateHero (dic_ [id]);
	}

	public static void FloorChange()
	{
		foreach(var v in list_)
		{
			if (v.EscapeFloor > 0)
			{
				// Example: EscapeFloor 2 becomes 1 on the next floor and 0 on the floor after,
				// when HP is refilled to HpMax.
				v.EscapeFloor--;
				if (v.EscapeFloor == 0) {
					v.Hp = v.HpMax;
				}
                UnsentData.UpdateHero(v);
			}
		}
	}

    public void UpdateIcon()
    {
        // 見た目の更新.
        if (icon_prefab_ != (int)Prefab) {
			if (icon_prefab_ >= 0) {
				IconSpine.Destroy ();
			}
            icon_prefab_ = (int)Prefab;
			// Party members walk; everyone else idles.
			MOTION motion_id = (PartyIndex >= 0 ? MOTION.WALK : MOTION.IDLE);
			IconSpine = SpineController.Create (this, Layer.ICON, motion_id);
        }

        if (icon_equip_ != Weapon) {
            // The old weapon attachment is removed before the new weapon image is attached.
            if (icon_equip_ != null) { IconSpine.SubWeaponAttachment(); }
            icon_equip_ = Weapon;
            if (icon_equip_ != null) {
                IconSpine.SetAttachment(Weapon.Origin.Image, Weapon.Origin.Image);
            }
        }
    }

	/// <summary>
	/// Builds a hero copy that is not added to dic_ or list_. Its HP is full, computed from the
	/// copied level, and it shares the source's Weapon object. Only the latest dummy is kept in
	/// dummy_ for OnDestroy.
	/// </summary>
	public static HeroData CreateDummy(HeroData source, int layer)
	{
		var d = new HeroData();
		d.Label = source.Label;
		d.OriginBase = d.Origin = source.Origin;
		d.Lv = source.Lv;
		d.HpMax = GameCalc.HpCalc (d);
		d.Hp = d.HpMax;
		d.Weapon = source.Weapon;
		d.Skill = d.Origin.OriginSkill;
		d.SkillEffect = d.Skill.Effect;
		d.AttackRate = CommonData.GetPowUpRate(d.Origin.Job);
		d.IconSpine = SpineController.Create(source, (Layer)layer, MOTION.IDLE);
		dummy_ = d;
		return d;
	}

	/// <summary>
	/// Does the same for a bare master record, at level 1 with no weapon.
	/// </summary>
	public static HeroData CreateDummy(OriginHero origin, int layer)
	{
		var d = new HeroData();
		d.Label = origin.Label;
		d.OriginBase = d.Origin = origin;
		d.Lv = 1;
		d.HpMax = GameCalc.HpCalc (d);
		d.Hp = d.HpMax;
		d.Skill = d.Origin.OriginSkill;
		d.SkillEffect = d.Skill.Effect;
		d.AttackRate = CommonData.GetPowUpRate(d.Origin.Job);
		d.IconSpine = SpineController.Create(origin, (Layer)layer, MOTION.IDLE);
		dummy_ = d;
		return d;
	}

	public void DeleteDummy()
	{
		IconSpine.Destroy();
		IconSpine = null;
		dummy_ = null;
	}

	public void LevelUp(int count)
	{
		// HP rises by the gain in HpMax: HpMax 100 rising to 120 takes Hp from 40 to 60. Nothing
		// is queued to UnsentData here.
		int prev_hp_max = HpMax;
		Lv += count;
		HpMax = GameCalc.HpCalc(this);
		Hp += HpMax - prev_hp_max;
	}

	/// <summary>
	/// 初期化処理.
	/// </summary>
	public static void Init()
	{
		dic_ = new Dictionary<int, HeroData>();
		list_ = new List<HeroData>();
	}

	/// <summary>
	/// 終了処理.
	/// </summary>
	public static void OnDestroy()
	{
		// The dummy is deleted first, because its icon model is not reachable through the
		// dictionary or the list.
		if (dummy_ != null) {
			dummy_.DeleteDummy();
		}
		if (dic_ != null) {
			dic_.Clear();
			dic_ = null;
		}
		if (list_ != null) {
			list_.Clear();
			list_ = null;
		}
	}
}
