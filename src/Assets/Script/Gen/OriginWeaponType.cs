/*
 * Loads weapon type names from a binary table into a static array and a label dictionary, with
 * Name picking Japanese or English on each read. OriginWeapon fetches rows here by ARM_TYPE value.
 */
using System.Collections.Generic;

using UnityEngine;

public class OriginWeaponType
{
	static OriginWeaponType[] list_ = null;
	static Dictionary<string, int> dic_ = null;

	string name_ja_ = null;
	string name_en_ = null;

	public OriginWeaponType()
	{
	}

	public string Label { get; private set; }
	public string Name
	{
		get
		{
			if (CommonData.Language == SystemLanguage.Japanese)
				return (name_ja_);
			return (name_en_);
		}
	}
	public static OriginWeaponType GetData(int id)
	{
		// Rows are fetched by position, so the row order in the data file is what maps an ARM_TYPE
		// value to its name.
		return (list_[id]);
	}
	public static OriginWeaponType GetData(string label)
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
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.DATARMTIPELIST);
		reader.Pos = OriginData.BYTES_HEADER;
		int count = reader.GetInt();
		list_ = new OriginWeaponType[count];
		dic_ = new Dictionary<string, int>();
		for (int i = 0; i < count; ++i) {
			OriginWeaponType work = new OriginWeaponType();
			work.Label = reader.GetString();
			work.name_ja_ = reader.GetString();
			work.name_en_ = reader.GetString();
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
