/*
 * Loads shop tab captions from a binary table into a static array and a label-to-index dictionary,
 * with Text picking Japanese or English from the current language on each read. Init must run
 * before any lookup, and OnDestroy clears both tables.
 */
using System.Collections.Generic;

using UnityEngine;

public class OriginShopTab
{
	static OriginShopTab[] list_ = null;
	static Dictionary<string, int> dic_ = null;

	string text_ja = null;
	string text_en = null;

	public OriginShopTab()
	{
	}
	public string Label
	{
		get; private set;
	}
	public string Text
	{
		get
		{
			if (CommonData.Language == SystemLanguage.Japanese)
				return (text_ja);
			return (text_en);
		}
		private set
		{
		}
	}
	public static OriginShopTab GetData(int id)
	{
		return (list_[id]);
	}
	public static OriginShopTab GetData(string label)
	{
		if (!dic_.ContainsKey(label))
			return null;
		return (list_[dic_[label]]);
	}
	public static int Count
	{
		get
		{
			return (list_.Length);
		}
	}
	public static int GetId(string label)
	{
		if (!dic_.ContainsKey(label))
			return -1;
		return (dic_[label]);
	}
	public static void Init()
	{
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.DATSHOPTABLIST);
		reader.Pos = OriginData.BYTES_HEADER;
		int count = reader.GetInt();
		list_ = new OriginShopTab[count];
		dic_ = new Dictionary<string, int>();
		for (int i = 0; i < count; ++i) {
			OriginShopTab work = new OriginShopTab();
			work.Label = reader.GetString();
			// This integer column is read and discarded only to keep the reader aligned with the
			// row layout.
			reader.GetInt();
			work.text_ja = reader.GetString();
			work.text_en = reader.GetString();
			// The trailing integer column is skipped the same way.
			reader.GetInt();
			list_[i] = work;
			// This table adds labels with no duplicate check, so a repeated label throws
			// ArgumentException and stops Init partway.
			dic_.Add(work.Label, i);
		}
	}
	public static void OnDestroy()
	{
		list_ = null;
		if (dic_ != null) {
			dic_.Clear();
			dic_ = null;
		}
	}
}
