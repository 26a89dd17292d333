/*
 * Loads item rows into a static array and label dictionary; each row holds a label, names and
 * descriptions in Japanese and English, a rank, an icon atlas and a sell price. Name and Text
 * return the Japanese strings only when CommonData.Language is Japanese. Init resolves each row's
 * icon label through OriginIcon, so that table must be loaded first. GetList exposes the array
 * itself.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class OriginItem
{
	private static OriginItem[] list_;
	private static Dictionary<string, int> dic_;
	private string name_ja;
	private string name_en;
	private string text_ja;
	private string text_en;
	private SecurityInt sell_price_ = new SecurityInt(0);

	public string Label
	{
		get;
		private set;
	}
	public string Name
	{
		get
		{
			if( CommonData.Language == SystemLanguage.Japanese )
				return name_ja;
			else
				return name_en;
		}
	}

	public string Text
	{
		get
		{
			if( CommonData.Language == SystemLanguage.Japanese )
				return text_ja;
			else
				return text_en;
		}

		// The setter discards its value; descriptions come only from text_ja and text_en.
		private set { }
	}
	public int Rank
	{
		get;
		private set;
	}
	public Id.Atlas Icon
	{
		get;
		private set;
	}
	public int SellPrice
	{
		get { return sell_price_.Value;}
		private set { sell_price_.Value = value;}
	}

	public static OriginItem GetData( int id )
	{
		return list_[id];
	}
	public static OriginItem GetData( string label )
	{
		if( !dic_.ContainsKey(label) ) return null;
		return list_[dic_[label]];
	}
	public static int Count
	{
		get
		{
			return list_.Length;
		}
	}
	public static int GetId( string label )
	{
		if( !dic_.ContainsKey(label) ) return( -1 );
		return dic_[label];
	}
	/// <summary>
	/// Returns the live array, so it reflects the current load and is null after OnDestroy.
	/// </summary>
	public static OriginItem[] GetList()
	{
		return list_;
	}
	
	//	それぞれの初期化
	public static void	Init()
	{
		//	インスタンス作成
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.DATITEMLIST);
		reader.Pos = OriginData.BYTES_HEADER;
		int count = reader.GetInt();
		
		list_ = new OriginItem[count];
		dic_ = new Dictionary<string, int>();
		for( int i = 0; i < count; i++ )
		{
			OriginItem		component			= new OriginItem();
				//	データ格納
				component.Label = reader.GetString();
				component.name_ja = reader.GetString();
				component.name_en = reader.GetString();
				component.text_ja = reader.GetString();
				component.text_en = reader.GetString();
				component.Rank = reader.GetInt();
				// The icon label must exist in OriginIcon. For an unknown label GetData returns
				// null, reading Atlas then throws NullReferenceException, and Init stops with
				// list_ only partly filled.
				component.Icon = OriginIcon.GetData( reader.GetString() ).Atlas;
				component.SellPrice = reader.GetInt();
			
			list_[i] = component;
			if( !dic_.ContainsKey(component.Label) ) dic_.Add( component.Label, i );
		}
		
		return;
	}

	//	それぞれの開放
	public static void	OnDestroy()
	{
		list_ = null;
		if( dic_ != null ) 
		{
			dic_.Clear();
			dic_ = null;
		}
		
		return;
	}

}
