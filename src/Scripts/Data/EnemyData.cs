/*
 * Builds enemy objects from the enemy list API result and keeps them in a static dictionary keyed
 * by floor. Each floor holds an array indexed by enemy id. FloorData.AddDataList feeds it one
 * floor at a time. Init must create the dictionary first; Clear empties it but keeps it, and
 * OnDestroy drops it.
 */
using System.Collections.Generic;
using ID;
using UnityEngine;

/// <summary>
/// 敵データ.
/// </summary>
public class EnemyData : CharaData
{
	private static Dictionary<int, EnemyData[]> dic_;			//!< 敵の辞書.


	public OriginEnemy		Origin { get; private set; }				//!< オリジナルデータ.
	public int				Floor { get; private set; }					//!< 出現フロア.
	public OriginDropItem	OriginDropItem { get; private set; }		//!< ドロップアイテム.
	public bool				FloorBoss { get; private set; }				//!< フロアボスかどうか.

	/// <summary>
	/// パラメータ設定.
	/// </summary>
	public void SetParam(Web.ApiGetEnemyList.ResultEnemyData enemy, int id, int floor)
	{
		Id = id;
		Label = enemy.label;

		// OriginBase and Origin point at the same master record, found by label.
		OriginBase = Origin = OriginEnemy.GetData(Label);
		Lv = enemy.lv;
		Floor = floor;

		OriginWeapon w = OriginWeapon.GetData(enemy.weapon);
		// A weapon label with no master entry leaves Weapon null, so the enemy fights unarmed.
		if (w != null) {
			Weapon = WeaponData.CreateEnemyWeapon(w, enemy.weapon_lv);
		}
		// HP is computed from this object after Origin, Lv and Weapon are assigned, and the enemy
		// starts at full HP.
		HpMax = Hp = GameCalc.HpCalc(this);
		OriginDropItem = global::OriginDropItem.GetData(enemy.drop);
		Skill = Origin.OriginSkill;
		SkillEffect = Skill.Effect;
    }

	/// <summary>
	/// フロア毎の敵データを追加.
	/// </summary>
	public static void AddDataList(Web.ApiGetEnemyList.ResultEnemyFloorData floor_enemys)
	{
		int floor = floor_enemys.floor;
		Web.ApiGetEnemyList.ResultEnemyData[] enemys = floor_enemys.enemys;

		EnemyData[] list = new EnemyData[enemys.Length];
		// Replaces any array already stored for this floor.
		dic_[floor] = list;

		for (int i = 0; i < enemys.Length; ++i)
		{
			var e = new EnemyData();
			e.SetParam (enemys [i], i, floor);
			// The last enemy of the floor is its boss: with 5 enemies, the ids are 0 to 4 and id 4
			// is the boss.
			e.FloorBoss = enemys.Length - 1 == i;
			list[i] = e;
		}
	}

	/// <summary>
	/// 指定のフロアの敵一覧を取得.
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="floor">Floor.</param>
	public static EnemyData[] GetList(int floor)
	{
		return dic_ [floor];
	}

	/// <summary>
	/// 指定のフロアにいる指定の敵のIDから対象データを取得.
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="floor">Floor.</param>
	/// <param name="id">Identifier.</param>
	public static EnemyData GetData(int floor, int id)
	{
		EnemyData[] base_data;
		dic_.TryGetValue (floor, out base_data);
		// id is the array position assigned in AddDataList.
		return base_data [id];
	}

	/// <summary>
	/// クリア.
	/// </summary>
	public static void Clear()
	{
		dic_.Clear ();
	}


	/// <summary>
	/// 初期化処理.
	/// </summary>
	public static void Init()
	{
		dic_ = new Dictionary<int, EnemyData[]>();
	}

	/// <summary>
	/// 終了処理.
	/// </summary>
	public static void OnDestroy()
	{
		if (dic_ != null) {
			dic_.Clear();
			dic_ = null;
		}
	}
}
