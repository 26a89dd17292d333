/*
 * Loads event text rows into a static array that is also keyed by label; each row holds a label, a
 * Japanese and an English text, and event content and personality codes. Text returns the Japanese
 * string only when CommonData.Language is Japanese, and the English one otherwise. Init must run
 * before lookups, and OnDestroy releases both tables.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class OriginEvent
{
	private static OriginEvent[] list_;
	private static Dictionary<string, int> dic_;
	private string text_ja;
	private string text_en;

	public string Label
	{
		get;
		private set;
	}
	/// <summary>
	/// This property is read-only with no setter; Init fills text_ja and text_en directly.
	/// </summary>
	public string Text
	{
		get
		{
			if( CommonData.Language == SystemLanguage.Japanese )
				return text_ja;
			else
				return text_en;
		}
	}
	public int EventContent
	{
		get;
		private set;
	}
	public int Personality
	{
		get;
		private set;
	}

	public static OriginEvent GetData( int id )
	{
		return list_[id];
	}
	/// <summary>
	/// An unknown label returns null, but a null label makes ContainsKey throw
	/// ArgumentNullException.
	/// </summary>
	public static OriginEvent GetData( string label )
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
	
	//	それぞれの初期化
	public static void	Init()
	{
		//	インスタンス作成
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.EVTEVENTTXTLIST);
		reader.Pos = OriginData.BYTES_HEADER;
		int count = reader.GetInt();
		
		list_ = new OriginEvent[count];
		dic_ = new Dictionary<string, int>();
		for( int i = 0; i < count; i++ )
		{
			OriginEvent component			= new OriginEvent();
				//	データ格納
				component.Label = reader.GetString();
				component.text_ja = reader.GetString();
				component.text_en = reader.GetString();
				component.EventContent = reader.GetInt();
				component.Personality = reader.GetInt();
			
			list_[i] = component;
			// A duplicate label leaves the dictionary pointing at the first row that had it.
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
