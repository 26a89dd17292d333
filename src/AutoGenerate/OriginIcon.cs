/*
 * Loads icon entries into a static array and label dictionary; each entry holds a label, a name,
 * an atlas, a width and a height. OriginItem.Init and OriginQuest.Init look icons up by label and
 * take their Atlas, so this table must be loaded before those.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class OriginIcon
{
	private static OriginIcon[] list_;
	private static Dictionary<string, int> dic_;

	public string Label
	{
		get;
		private set;
	}
	public string Name
	{
		get;
		private set;
	}
	public Id.Atlas Atlas
	{
		get;
		private set;
	}
	public int Width
	{
		get;
		private set;
	}
	public int Height
	{
		get;
		private set;
	}

	public static OriginIcon GetData( int id )
	{
		return list_[id];
	}
	/// <summary>
	/// An unknown label returns null, and callers that read .Atlas on that result throw
	/// NullReferenceException.
	/// </summary>
	public static OriginIcon GetData( string label )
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
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.RESICONLIST);
		reader.Pos = OriginData.BYTES_HEADER;
		int count = reader.GetInt();
		
		list_ = new OriginIcon[count];
		dic_ = new Dictionary<string, int>();
		for( int i = 0; i < count; i++ )
		{
			OriginIcon component			= new OriginIcon();
				//	データ格納
				component.Label = reader.GetString();
				component.Name = reader.GetString();
				// The atlas is stored as an integer and cast to Id.Atlas without a range check.
				component.Atlas =( Id.Atlas )reader.GetInt();
				component.Width = reader.GetInt();
				component.Height = reader.GetInt();
			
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
