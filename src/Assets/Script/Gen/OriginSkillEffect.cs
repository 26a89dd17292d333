/*
 * Holds skill effect rows: range type, front offset, width and height, info value, a sound with
 * its timing and two prefab ids. Init reads them from a binary table into a static array and a
 * label dictionary. OriginSkill.Init fetches rows here by index, so this table has to be loaded
 * first. Unlike the other tables, Name is a single string, and GetList exposes the whole array.
 */
using System.Collections.Generic;

using UnityEngine;

public class OriginSkillEffect
{
	static OriginSkillEffect[] list_ = null;
	static Dictionary<string, int> dic_ = null;

	public OriginSkillEffect()
	{
	}
	public string Label
	{
		get; private set;
	}
	public string Name
	{
		get; private set;
	}
	public int RangeType
	{
		get; private set;
	}
	public float Front
	{
		get; private set;
	}
	public int Fig
	{
		get; private set;
	}
	public float Width
	{
		get; private set;
	}
	public float Height
	{
		get; private set;
	}
	public int Info
	{
		get; private set;
	}
	public ID.SE Se
	{
		get; private set;
	}
	public float SeTime
	{
		get; private set;
	}
	public Id.Prefab Prefab1
	{
		get; private set;
	}
	public Id.Prefab Prefab2
	{
		get; private set;
	}

	public static OriginSkillEffect GetData(int id)
	{
		return (list_[id]);
	}
	public static OriginSkillEffect GetData(string label)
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
	public static OriginSkillEffect[] GetList()
	{
		// Returns the static array itself, so writing a slot changes what GetData returns for
		// every caller.
		return (list_);
	}
	public static void Init()
	{
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.EFFSKILLLIST);
		reader.Pos = OriginData.BYTES_HEADER;
		int count = reader.GetInt();
		list_ = new OriginSkillEffect[count];
		dic_ = new Dictionary<string, int>();
		for (int i = 0; i < count; ++i) {
			OriginSkillEffect work = new OriginSkillEffect();
			work.Label = reader.GetString();
			work.Name = reader.GetString();
			work.RangeType = reader.GetInt();
			work.Front = reader.GetFloat();
			work.Fig = reader.GetInt();
			work.Width = reader.GetFloat();
			work.Height = reader.GetFloat();
			work.Info = reader.GetInt();
			work.Se = (ID.SE)reader.GetInt();
			work.SeTime = reader.GetFloat();
			// The prefab ids are cast from raw integers without a range check.
			work.Prefab1 = (Id.Prefab)reader.GetInt();
			work.Prefab2 = (Id.Prefab)reader.GetInt();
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
