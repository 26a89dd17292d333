/*
 * Builds the skill table from a binary file into a static array and a label-to-index dictionary.
 * While each row is read, its element is resolved through OriginElement and its effect through
 * OriginSkillEffect, so both of those tables must be loaded before this Init runs. Power, Start
 * and Duration are stored in SecurityInt and SecurityFloat wrappers and are read and written only
 * through their Value. Name and Text choose Japanese or English on every read.
 */
using System.Collections.Generic;

using UnityEngine;

public class OriginSkill
{
	static OriginSkill[] list_ = null;
	static Dictionary<string, int> dic_ = null;

	string name_ja_ = null;
	string name_en_ = null;
	string text_ja_ = null;
	string text_en_ = null;

	public OriginSkill()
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
		private set
		{
		}
	}
	public string Text
	{
		get
		{
			if (CommonData.Language == SystemLanguage.Japanese)
				return (text_ja_);
			return (text_en_);
		}
		private set
		{
		}
	}
	public int Rank { get; private set; }
	public int Job { get; private set; }
	public int Element { get; private set; }
	public OriginElement OriginElement { get; private set; }
	public OriginSkillEffect Effect { get; private set; }
	public ID.SKILL_TYPE SkillType { get; private set; }

	/// <summary>
	/// Power lives in this wrapper rather than in a plain field; the property passes every get and
	/// set through Value.
	/// </summary>
	SecurityInt power_ = new SecurityInt(0);
	public int Power
	{
		get { return (power_.Value); }
		private set { power_.Value = value; }
	}

	/// <summary>
	/// Start and Duration follow the same pattern with SecurityFloat.
	/// </summary>
	SecurityFloat start_ = new SecurityFloat(0f);
	public float Start
	{
		get { return (start_.Value); }
		private set { start_.Value = value; }
	}

	SecurityFloat duration_ = new SecurityFloat(0f);
	public float Duration
	{
		get { return (duration_.Value); }
		private set { duration_.Value = value; }
	}

	public static OriginSkill GetData(int id)
	{
		return (list_[id]);
	}
	public static OriginSkill GetData(string label)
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
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.CHRSKILLLIST);
		reader.Pos = OriginData.BYTES_HEADER;
		int count = reader.GetInt();
		list_ = new OriginSkill[count];
		dic_ = new Dictionary<string, int>();
		for (int i = 0; i < count; ++i) {
			OriginSkill work = new OriginSkill();
			work.Label = reader.GetString();
			work.name_ja_ = reader.GetString();
			work.name_en_ = reader.GetString();
			work.text_ja_ = reader.GetString();
			work.text_en_ = reader.GetString();
			work.Rank = reader.GetInt();
			work.Job = reader.GetInt();
			work.Element = reader.GetInt();
			// The raw element index is kept alongside the resolved row; global:: names the class
			// rather than this type's OriginElement property.
			work.OriginElement = global::OriginElement.GetData(work.Element);
			// The effect column is a row index into OriginSkillEffect, and only the resolved
			// object is stored.
			work.Effect = OriginSkillEffect.GetData(reader.GetInt());
			work.SkillType = (ID.SKILL_TYPE)reader.GetInt();
			work.Power = reader.GetInt();
			work.Start = reader.GetFloat();
			work.Duration = reader.GetFloat();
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
