/*
 * Loads sound effect entries, each a label and a repeat flag, into a static array and label
 * dictionary for lookup by index or label. Init must run before lookups, and OnDestroy clears
 * both.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class OriginSe
{
	private static OriginSe[] list_;
	private static Dictionary<string, int> dic_;

	public string Label
	{
		get;
		private set;
	}
	public bool Repeat
	{
		get;
		private set;
	}

	public static OriginSe GetData( int id )
	{
		return list_[id];
	}
	public static OriginSe GetData( string label )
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
	/// Returns -1 for a label that is not in the table, while GetData(label) returns null for the
	/// same case.
	/// </summary>
	public static int GetId( string label )
	{
		if( !dic_.ContainsKey(label) ) return( -1 );
		return dic_[label];
	}
	
	//	それぞれの初期化
	public static void	Init()
	{
		//	インスタンス作成
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.SNDSELIST);
		reader.Pos = OriginData.BYTES_HEADER;
		int count = reader.GetInt();
		
		list_ = new OriginSe[count];
		dic_ = new Dictionary<string, int>();
		for( int i = 0; i < count; i++ )
		{
			OriginSe component			= new OriginSe();
				//	データ格納
				component.Label = reader.GetString();
				// Only a stored 1 sets Repeat; any other value, including 2, leaves it false.
				component.Repeat = reader.GetInt() == 1;
			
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
