/*
 * Loads the shop catalogue from a binary table into a static array indexed by row, plus a
 * dictionary from label to row index. Each row holds Japanese and English name and text, a tab, a
 * cost, an icon, two item modes with A and B option strings, a limit, a display value and an
 * enable flag. A ShopEffect handler is chosen from the first mode. Init must run before any
 * lookup, and after OriginIcon is loaded, because icons are resolved while rows are read.
 * OnDestroy drops both tables, so lookups throw until Init runs again.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class OriginShop
{
	static OriginShop[] list_ = null;
	static Dictionary<string, int> dic_ = null;

	string name_ja = null;
	string name_en = null;
	string text_ja = null;
	string text_en = null;

	public OriginShop()
	{
	}
	public bool Enable
	{
		get; private set;
	}
	public string Label
	{
		get; private set;
	}
	public string Name
	{
		get
		{
			// The language is checked on every read, so a language switch takes effect without
			// reloading, and any language other than Japanese gets the English string.
			if (CommonData.Language == SystemLanguage.Japanese)
				return (name_ja);
			return (name_en);
		}
		private set
		{
		}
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
	public ID.COST_TYPE CostType 
	{ 
		get; private set; 
	}
	public int Cost 
	{ 
		get; private set; 
	}
	public Id.Atlas Icon 
	{ 
		get; private set; 
	}
	public ID.SHOP_MODE ItemMode1 
	{ 
		get; private set; 
	}
	public int Opt1AInt 
	{ 
		get; private set; 
	}
	public string Opt1AStr
	{
		get; private set;
	}
	public int Opt1BInt 
	{ 
		get; private set; 
	}
	public string Opt1BStr
	{
		get; private set;
	}
	public ID.SHOP_MODE ItemMode2 
	{ 
		get; private set; 
	}
	public int Opt2AInt 
	{ 
		get; private set; 
	}
	public string Opt2AStr
	{
		get; private set;
	}
	public int Opt2BInt 
	{ 
		get; private set; 
	}
	public string Opt2BStr
	{
		get; private set;
	}
	public int Limit 
	{ 
		get; private set; 
	}
	public int IsDisplay 
	{ 
		get; private set; 
	}
	public int Tab 
	{ 
		get; private set; 
	}
	public ShopEffect.Base BuyTask 
	{ 
		get; private set; 
	}
	public static OriginShop GetData(int id)
	{
		// There is no bounds check: an id outside 0..Count-1 throws IndexOutOfRangeException.
		return (list_[id]);
	}
	public static OriginShop GetData(string label)
	{
		// An unknown label gives null here, while GetId gives -1 for the same case.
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
		Garrimex.BinaryReader reader = Loader.Bytes.Load((Id.Bytes)Id.Bytes.DATSHOPLIST);
		// Skips an 8-byte header; the row count comes right after it.
		reader.Pos = 4 * 2;
		int count = reader.GetInt();
		list_ = new OriginShop[count];
		dic_ = new Dictionary<string, int>();
		for (int i = 0; i < count; ++i) {
			OriginShop work = new OriginShop();
			work.Label = reader.GetString();
			work.name_ja = reader.GetString();
			work.name_en = reader.GetString();
			work.text_ja = reader.GetString();
			work.text_en = reader.GetString();
			work.Tab = reader.GetInt();
			work.CostType = (ID.COST_TYPE)reader.GetInt();
			work.Cost = reader.GetInt();
			int wk = reader.GetInt();
			// The icon column is a row index into OriginIcon; only its Atlas value is kept.
			work.Icon = OriginIcon.GetData(wk).Atlas;
			work.ItemMode1 = (ID.SHOP_MODE)reader.GetInt();
			// The handler comes from ItemMode1 alone; ItemMode2 gets no handler of its own.
			work.BuyTask = ShopEffect.System.GetObject(work.ItemMode1);
			work.Opt1AStr = reader.GetString();
			// For these four modes the A option stays text only and Opt1AInt keeps 0. For every
			// other mode the string must be an integer, or Int32.Parse throws a FormatException
			// and Init stops.
			if (work.ItemMode1 != ID.SHOP_MODE.SPM_HERO_B
				&& work.ItemMode1 != ID.SHOP_MODE.SPM_WEAPON_B
				&& work.ItemMode1 != ID.SHOP_MODE.SPM_COIN_B
				&& work.ItemMode1 != ID.SHOP_MODE.SPM_COIN_A)
				work.Opt1AInt = Int32.Parse(work.Opt1AStr);
			work.Opt1BStr = reader.GetString();
			// The B option is parsed for every mode, so it must be numeric in every row.
			work.Opt1BInt = Int32.Parse(work.Opt1BStr);
			work.ItemMode2 = (ID.SHOP_MODE)reader.GetInt();
			work.Opt2AStr = reader.GetString();
			if (work.ItemMode2 != ID.SHOP_MODE.SPM_HERO_B
				&& work.ItemMode2 != ID.SHOP_MODE.SPM_WEAPON_B
				&& work.ItemMode2 != ID.SHOP_MODE.SPM_COIN_B
				&& work.ItemMode2 != ID.SHOP_MODE.SPM_COIN_A)
				work.Opt2AInt = Int32.Parse(work.Opt2AStr);
			work.Opt2BStr = reader.GetString();
			work.Opt2BInt = Int32.Parse(work.Opt2BStr);
			work.Limit = reader.GetInt();
			work.IsDisplay = reader.GetInt();
			// Any nonzero value enables the row, not only 1.
			if (reader.GetInt() == 0)
				work.Enable = false;
			else
				work.Enable = true;
			list_[i] = work;
			// With a duplicate label, the first row keeps the dictionary entry and later rows can
			// only be reached by index.
			if (!dic_.ContainsKey(work.Label))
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
