/*
 * Stores each floor's escape bonus in a static dictionary and maps floors to ten-floor areas.
 * AddDataList also hands each floor's enemies to EnemyData, and Clear empties both, so the two
 * stay loaded together.
 */
using System.Collections.Generic;

/// <summary>
/// フロアのデータクラス.
/// </summary>
public class FloorData
{
	private static Dictionary<int, FloorData> dic_;			//!< フロアの辞書.


	public int Floor { get; private set; }				//!< フロア.
	public int ReturnBonus { get; private set; }		//!< 逃げ戻りボーナス.
	/// <summary>
	/// フロア毎のデータを追加.
	/// </summary>
	public static void AddDataList(Web.ApiGetEnemyList.ResultEnemyFloorData[] floor_datas)
	{
		foreach (var data in floor_datas)
		{
			var d = new FloorData();
			d.Floor = data.floor;
			d.ReturnBonus = data.return_bonus;
			// A repeated floor number overwrites the earlier entry.
			dic_[d.Floor] = d;
			EnemyData.AddDataList (data);
		}
	}

	/// <summary>
	/// データを取得
	/// 無いとnullを返す
	/// </summary>
	/// <param name="floor"></param>
	/// <returns></returns>
	public static FloorData GetData(int floor)
	{
		FloorData data;
		dic_.TryGetValue (floor, out data);
		return data;
	}

	public static bool ExistData(int floor)
	{
		return dic_.ContainsKey (floor);
	}

	public static void Clear()
	{
		dic_.Clear ();
		EnemyData.Clear ();
	}

	public static int GetArea(int floor)
	{
		// Floors 1 to 10 give area 0 and floors 11 to 20 give area 1; floor 25 gives 2.
		return ((floor-1)/10);
	}

	public static int GetStartFloor(int area)
	{
		// This is the inverse of GetArea's grouping: area 2 starts at floor 21.
		return (area * 10+1);
	}

	 /// <summary>
	 /// 初期化処理.
	 /// </summary>
	public static void Init()
	{
		dic_ = new Dictionary<int, FloorData>();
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
