/*
 * Tracks counts for every master item. Init creates one entry per OriginItem in dic_, keyed by
 * label, and records its master position in sort_. list_ holds only the items marked owned, kept
 * in master order. The update methods change a count and move the item into or out of list_ when
 * the count crosses zero. Lookups assume the label matches a master item.
 */
using System.Collections.Generic;
using Garrimex;
using UnityEngine;

/// <summary>
/// アイテムデータ.
/// </summary>
public class ItemData
{
	private static Dictionary<string, ItemData> dic_;						//!< アイテムの辞書.
	private static List<ItemData> list_;									//!< アイテムの並び順.

	[SerializeField] private SecurityInt num_ = new SecurityInt(0);				//!< アイテムの所持数.
	/// <summary>
	/// This is true while the item is in list_, so adding never duplicates an entry.
	/// </summary>
	private bool enable_ = false;											//!< 所持してるか.
	/// <summary>
	/// Holds the item's position in the master list, used as the sort key for list_.
	/// </summary>
	private int sort_ = 0;

	public OriginItem Origin { get; private set; }							//!< 無論ユーザーの所持とは関係なく参照出来る.
	public int Id { get; private set; }										//!< ID.
	public string Label { get; private set; }								//!< ラベル.
	public int Num { get { return num_.Value; } set { num_.Value = value; } } //!< 数.
	public string Name { get { return Origin.Name; } }						//!< 名前.
	public Id.Atlas Icon { get { return Origin.Icon; } }					//!< アイコン.

	/// <summary>
	/// 新しく手に入れた時に使う.
	/// </summary>
	public static void AddData(string label, int num)
	{
		ItemData data;
		dic_.TryGetValue (label, out data);
		// The count is added, and the item joins list_ when the count becomes positive. A count
		// that drops to 0 here leaves the item listed.
		data.Num += num;
		if (!data.enable_ && data.Num > 0) {
			data.enable_ = true;
			list_.Add (data);
			Sort ();
		}
	}

	/// <summary>
	/// データ変更.
	/// </summary>
	public static void UpdateData(Web.Api.ResultItemData result_item_data)
	{
		// Server values overwrite both id and count. A positive count lists the item; zero or less
		// unlists it.
		int id = result_item_data.id;
		string label = result_item_data.label;
		int num = result_item_data.count;

		ItemData data;
		dic_.TryGetValue (label, out data);
		data.Id = id;
		data.Num = num;
		if (!data.enable_) {
			if (data.Num > 0) {
				data.enable_ = true;
				list_.Add (data);
				Sort ();
			}
		} else {
			if (data.Num <= 0) {
				data.enable_ = false;
				list_.Remove (data);
			}
		}
	}

	/// <summary>
	/// 売却アイテムデータ更新.
	/// </summary>
	public static void UpdateSell(ItemData sell_data)
	{
		int id = sell_data.Id;
		string label = sell_data.Label;
		int num = sell_data.Num;

		ItemData data;
		dic_.TryGetValue (label, out data);
		data.Id = id;
		data.Num = num;
		// Only removal is handled: a sold-out item leaves list_, and a positive count changes
		// nothing in the list.
		if (data.Num <= 0) {
			data.enable_ = false;
			list_.Remove (data);
		}
	}

	/// <summary>
	/// データ変更（フェッチ用）.
	/// </summary>
	public static void UpdateData(ItemData fetch_data)
	{
		// Works like the server update, but the stored Id is kept.
		string label = fetch_data.Label;
		int num = fetch_data.Num;
		ItemData data = GetData(label);

		data.Num = num;
		if (!data.enable_) {
			if (data.Num > 0) {
				data.enable_ = true;
				list_.Add (data);
				Sort ();
			}
		} else {
			if (data.Num <= 0) {
				data.enable_ = false;
				list_.Remove (data);
			}
		}
	}

	/// <summary>
	/// ラベルから対象を取得.
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="label">Label.</param>
	public static ItemData GetData(string label)
	{
		ItemData data;
		dic_.TryGetValue (label, out data);
		return data;
	}
	/// <summary>
	/// 取得.
	/// </summary>
	public static List<ItemData> GetList ()
	{
		return list_;
	}

	/// <summary>
	/// 初期化処理.
	/// </summary>
	public static void Init()
	{
		dic_ = new Dictionary<string, ItemData>();
		list_ = new List<ItemData>();

		//アイテム辞書初期化.
		var origins = OriginItem.GetList();
		// Entries start with count 0 and unlisted, and Id stays 0 until server data arrives.
		for (int i = 0; i < origins.Length; i++)
		{
			var origin = origins[i];
			var data = new ItemData();
			data.Id = 0;
			data.Label = origin.Label;
			data.Num = 0;
			data.Origin = origin;
			data.sort_ = i;
			dic_.Add(data.Label, data);
		}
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
		if (list_ != null) {
			list_.Clear();
			list_ = null;
		}
	}


	/// <summary>
	/// 並び順.
	/// </summary>
	protected static void Sort()
	{
		// This is an insertion sort, ascending by sort_. With master positions A 0, B 1 and C 2,
		// the list A, C with B appended becomes A, C, B and sorts to A, B, C. Removals need no
		// sort, because the remaining order still holds.
		for (int i = 1; i < list_.Count; i++) {
			ItemData Work = list_ [i];
			int p = i - 1;

			while (true) {
				if (p < 0) {
					list_ [0] = Work;
					break;
				}
				ItemData nextData = list_ [p];
				if (nextData.sort_ < Work.sort_) {
					list_ [p + 1] = Work;
					break;
				} else {
					list_ [p + 1] = nextData;
					p--;
				}
			}
		}
	}
}
