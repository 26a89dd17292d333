/*
 * Builds the weapon table from a binary file. Each row resolves its level-up item by label through
 * OriginItem, its icon through OriginIcon using "IC_" plus Image, and its type row through
 * OriginWeaponType using the ARM_TYPE value. Those three tables must therefore be loaded before
 * this Init runs. Power and Wait are kept in security wrappers. Rare and TypeStr are derived each
 * time they are read.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class OriginWeapon
{
	static OriginWeapon[] list_ = null;
	static Dictionary<string, int> dic_ = null;

	string name_ja = null;
	string name_en = null;

	public OriginWeapon()
	{
	}

	public string Label { get; private set; }
	public string Name
	{
		get
		{
			if (CommonData.Language == SystemLanguage.Japanese)
				return (name_ja);
			return (name_en);
		}
	}
	/// <summary>
	/// Power, and Wait below, are stored in wrappers and accessed only through Value.
	/// </summary>
	SecurityInt power_ = new SecurityInt(0);
	public int Power
	{
		get { return (power_.Value); }
		private set { power_.Value = value; }
	}
	public int Rank { get; private set; }
	public OriginItem LvUpItem { get; private set; }
	public int Motion { get; private set; }
	public string Image { get; private set; }
	public ID.ARM_TYPE Type { get; private set; }
	public int SellPrice { get; private set; }
	public int RangeType { get; private set; }
	public float Front { get; private set; }
	public int Fig { get; private set; }
	public float Height { get; private set; }
	public float Width { get; private set; }

	SecurityFloat wait_ = new SecurityFloat(0f);
	public float Wait
	{
		get { return (wait_.Value); }
		private set { wait_.Value = value; }
	}

	public Id.Atlas Icon { get; private set; }
	public OriginWeaponType OriginType { get; private set; }
	public int Rare
	{
		get
		{
			// Rank counts from 0 and Rare from 1: Rank 0 gives Rare 1, and Rank 4 gives 5.
			return (Rank + 1);
		}
	}
	public string TypeStr
	{
		get
		{
			// The type name follows the current language through OriginWeaponType.Name.
			return (OriginType.Name);
		}
	}
	public static OriginWeapon GetData(int id)
	{
		return (list_[id]);
	}
	public static OriginWeapon GetData(string label)
	{
		int id;
		// A single TryGetValue lookup gives the same result as the ContainsKey form used
		// elsewhere: null for an unknown label.
		if (dic_.TryGetValue(label, out id))
			return (list_[id]);
		return (null);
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
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.DATWEAPONLIST);
		reader.Pos = OriginData.BYTES_HEADER;
		int count = reader.GetInt();
		list_ = new OriginWeapon[count];
		dic_ = new Dictionary<string, int>();
		for (int i = 0; i < count; ++i) {
			OriginWeapon work = new OriginWeapon();
			work.Label = reader.GetString();
			work.name_ja = reader.GetString();
			work.name_en = reader.GetString();
			work.Power = reader.GetInt();
			work.Rank = reader.GetInt();
			// Unlike the effect and element links elsewhere, this column is a label string rather
			// than a row index.
			work.LvUpItem = OriginItem.GetData(reader.GetString());
			work.Motion = reader.GetInt();
			work.Image = reader.GetString();
			work.Type = (ID.ARM_TYPE)reader.GetInt();
			work.SellPrice = reader.GetInt();
			work.RangeType = reader.GetInt();
			work.Front = reader.GetFloat();
			work.Fig = reader.GetInt();
			work.Width = reader.GetFloat();
			work.Height = reader.GetFloat();
			work.Wait = reader.GetFloat();
			// The icon label is built by prefixing "IC_": Image "A" looks up "IC_A", so each
			// weapon's Image needs a matching icon entry.
			work.Icon = OriginIcon.GetData("IC_" + work.Image).Atlas;
			// The ARM_TYPE value is used directly as the row index, so the weapon type table's row
			// order must match the enum values.
			work.OriginType = OriginWeaponType.GetData((int)work.Type);
			list_[i] = work;
			// With a duplicate label, the first row keeps the dictionary entry.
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
