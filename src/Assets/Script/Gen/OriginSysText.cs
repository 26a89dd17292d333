/*
 * Loads UI strings keyed by label from a binary table into a static array and a dictionary, with
 * Text picking Japanese or English on each read. InAppPurchase fetches its dialog text from this
 * table by label.
 */
using System.Collections.Generic;

using UnityEngine;

public class OriginSysText
{
	static OriginSysText[] list_ = null;
	static Dictionary<string, int> dic_ = null;

	string text_ja = null;
	string text_en = null;

	public OriginSysText()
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
	public static OriginSysText GetData(int id)
	{
		return (list_[id]);
	}
	public static OriginSysText GetData(string label)
	{
		// A missing label gives null, so callers that read .Text straight from the result rely on
		// the label being present.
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
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.TXTSYSTEM);
		reader.Pos = OriginData.BYTES_HEADER;
		int count = reader.GetInt();
		list_ = new OriginSysText[count];
		dic_ = new Dictionary<string, int>();
		for (int i = 0; i < count; ++i) {
			OriginSysText work = new OriginSysText();
			work.Label = reader.GetString();
			work.text_ja = reader.GetString();
			work.text_en = reader.GetString();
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
