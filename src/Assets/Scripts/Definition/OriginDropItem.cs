/*
 * Loads the drop-item table from a binary asset into a static array and a label-to-index
 * dictionary, and answers lookups by index, by label or by drop class. Init must run before any
 * lookup, because every accessor reads list_ or dic_. OnDestroy drops both, and lookups then throw
 * NullReferenceException until Init runs again. Each row is read field by field in a fixed order,
 * so the reader calls must match the asset's column layout.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class OriginDropItem
{
	private static OriginDropItem[] list_;
	private static Dictionary<string, int> dic_;

	public string Label
	{
		get;
		private set;
	}
	public string DropClass
	{
		get;
		private set;
	}
	public int Type
	{
		get;
		private set;
	}
	public string Item
	{
		get;
		private set;
	}
	public int Weight
	{
		get;
		private set;
	}
	public int MinFloor
	{
		get;
		private set;
	}

	/// <summary>
	/// There is no bounds check, so an id outside 0 to Count-1 throws IndexOutOfRangeException.
	/// </summary>
	public static OriginDropItem GetData( int id )
	{
		return list_[id];
	}
	public static OriginDropItem GetData( string label )
	{
		if( !dic_.ContainsKey(label) ) return null;
		return list_[dic_[label]];
	}
	/// <summary>
	/// Scans the whole array and returns the first row whose DropClass matches, or null. When
	/// several rows share a class, only the earliest in file order is ever returned.
	/// </summary>
	public static OriginDropItem GetDropData(string drop_class )
	{
	    for ( int i = 0; i < list_.Length; ++i )
	    {
	        if ( list_[i].DropClass == drop_class )
	        {
	            return list_[i];
            }
        }
        return null;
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
		Garrimex.BinaryReader		reader = Loader.Bytes.Load( Id.Bytes.DATDROPITEMLIST );
		reader.Pos = OriginData.BYTES_HEADER;
		int			count = reader.GetInt();
		
		list_ = new OriginDropItem[count];
		dic_ = new Dictionary<string, int>();
		for( int i = 0; i < count; i++ )
		{
			OriginDropItem		component			= new OriginDropItem();
				//	データ格納
				component.Label		= reader.GetString();
				component.DropClass	= reader.GetString();
				component.Type = reader.GetInt();
				component.Item = reader.GetString();
				component.Weight = reader.GetInt(); 
				component.MinFloor = reader.GetInt();
			
			list_[i] = component;
			// With duplicate labels the first index is kept, so GetData(label) and GetId see the
			// earliest row, while later duplicates stay reachable only by index.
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
