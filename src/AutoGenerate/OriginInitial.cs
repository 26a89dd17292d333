/*
 * Loads initial-value settings into a static array and label dictionary. Each row holds either a
 * string or an integer, depending on its label. Init must run before lookups, and OnDestroy clears
 * both tables.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class OriginInitial
{
	/// <summary>
	/// Filled only for labels that start with Init; it stays null for every other row.
	/// </summary>
	public string InitValueStr;
	private static OriginInitial[] list_;
	private static Dictionary<string, int> dic_;
	private SecurityInt init_value_int_ = new SecurityInt(0);

	public string Label
	{
		get;
		private set;
	}
	public int InitValueInt
	{
		get { return init_value_int_.Value;}
		private set { init_value_int_.Value = value;}
	}

	public static OriginInitial GetData( int id )
	{
		return list_[id];
	}
	public static OriginInitial GetData( string label )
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
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.DATINITIALDATALIST);
		reader.Pos = OriginData.BYTES_HEADER;
		int count = reader.GetInt();
		
		list_ = new OriginInitial[count];
		dic_ = new Dictionary<string, int>();
		for( int i = 0; i < count; i++ )
		{
			OriginInitial component			= new OriginInitial();
				//	データ格納
				component.Label = reader.GetString();
				// The label decides the type of the row's second field. A label beginning with
				// "Init" reads a string into InitValueStr and leaves InitValueInt at 0, and any
				// other label reads an int and leaves InitValueStr null. The reader advances
				// according to this choice, so a row classified the wrong way shifts every row
				// after it.
				if (component.Label.StartsWith("Init"))
					component.InitValueStr = reader.GetString();
				else
					component.InitValueInt = reader.GetInt();
			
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
