/*
 * Loads element rows, each holding a label plus a Japanese and an English name, indexed both by
 * position and by label. Name returns the Japanese text only when CommonData.Language is Japanese,
 * and the English text for every other language. OriginEnemy and OriginHero look elements up by
 * integer index during their own Init, so this table must be loaded before theirs.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class OriginElement
{
	private static OriginElement[] list_;
	private static Dictionary<string, int> dic_;
	private string name_ja;
	private string name_en;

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

		// The setter discards the value; the names are written only through name_ja and name_en in
		// Init.
		private set { }
	}

	/// <summary>
	/// Enemies and heroes pass their stored Element integer here, so each such value must fall
	/// within 0 to Count-1 or this throws IndexOutOfRangeException.
	/// </summary>
	public static OriginElement GetData( int id )
	{
		return list_[id];
	}
	public static OriginElement GetData( string label )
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
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.DATELEMENTLIST);
		reader.Pos = OriginData.BYTES_HEADER;
		int count = reader.GetInt();
		
		
		list_ = new OriginElement[count];
		dic_ = new Dictionary<string, int>();
		for( int i = 0; i < count; i++ )
		{
			OriginElement component = new OriginElement();
				component.Label = reader.GetString();
				component.name_ja = reader.GetString();
				component.name_en = reader.GetString();
			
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
