/*
 * Loads information notices into a static array and label dictionary; each notice holds a label, a
 * Japanese and an English text, Use and Time. Unlike the other tables here, it also exposes the
 * whole array through List. Text returns the Japanese string only when CommonData.Language is
 * Japanese. Init must run before any accessor, and OnDestroy releases both tables.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class OriginInformation
{
	private static OriginInformation[] list_;
	private static Dictionary<string, int> dic_;
	private string text_ja;
	private string text_en;

	public string Label
	{
		get;
		private set;
	}
	public int Use
	{
		get;
		private set;
	}
	public int Time
	{
		get;
		private set;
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

		// Assignments are dropped; the text is set only through text_ja and text_en.
		private set { }
	}

	public static OriginInformation GetData( int id )
	{
		return list_[id];
	}
	public static OriginInformation GetData( string label )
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

	/// <summary>
	/// Returns the table's own array rather than a copy, so callers see the rows in file order, and
	/// null after OnDestroy.
	/// </summary>
	public static OriginInformation[] List
	{
		get
		{
			return list_;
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
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.TXTINFOMATION);
		reader.Pos = OriginData.BYTES_HEADER;
		int count = reader.GetInt();
		
		OriginInformation.list_ = new OriginInformation[count];
		OriginInformation.dic_ = new Dictionary<string, int>();
		for( int i = 0; i < count; i++ )
		{
			OriginInformation		component			= new OriginInformation();
				//	データ格納
				component.Label = reader.GetString();
				component.text_ja = reader.GetString();
				component.text_en = reader.GetString();
				component.Use = reader.GetInt();
				component.Time = reader.GetInt();
			
			OriginInformation.list_[i] = component;
			// A duplicate label keeps the index of its first occurrence.
			if( !OriginInformation.dic_.ContainsKey(component.Label) ) OriginInformation.dic_.Add( component.Label, i );

		}
		
		return;
	}

	//	それぞれの開放
	public static void	OnDestroy()
	{
		OriginInformation.list_ = null;
		// The null check lets OnDestroy run twice, or before Init, without throwing.
		if( dic_ != null ) 
		{
			OriginInformation.dic_.Clear();
			OriginInformation.dic_ = null;
		}
		
		return;
	}

}
