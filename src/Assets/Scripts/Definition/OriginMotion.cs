/*
 * Loads the motion table into a static array and label index, and serves lookups by index or
 * label. Init has to run before any lookup, and OnDestroy clears both tables.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class OriginMotion
{
	private static OriginMotion[] list_;
	private static Dictionary<string, int> dic_;

	public string Label
	{
		get;
		private set;
	}
	public float HitTime
	{
		get;
		private set;
	}

	public static OriginMotion GetData( int id )
	{
		return list_[id];
	}
	public static OriginMotion GetData( string label )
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
		Garrimex.BinaryReader		reader			= Loader.Bytes.Load(Id.Bytes.CHRMOTIONLIST);		
		// The row count sits right after the skipped header bytes, and the rows follow it
		// directly.
		reader.Pos = OriginData.BYTES_HEADER; int	count			= reader.GetInt();
		
		list_ = new OriginMotion[count];
		dic_ = new Dictionary<string, int>();
		for( int i = 0; i < count; i++ )
		{
			OriginMotion		component	= new OriginMotion();
				component.Label		= reader.GetString();
				// The stored integer is scaled by 0.033333335f, so a stored 30 gives a HitTime of
				// about 1.0f and a stored 3 gives about 0.1f.
				component.HitTime	= reader.GetInt() * 0.033333335f;
			
			list_[i] = component;
			if( !dic_.ContainsKey(component.Label) ) dic_.Add( component.Label, i );
		}
		
		return;
	}

	//	それぞれの開放
	public static void	OnDestroy()
	{
		// After this, Count and every lookup throw NullReferenceException until Init runs again.
		list_ = null;
		if( dic_ != null ) 
		{
			dic_.Clear();
			dic_ = null;
		}
		
		return;
	}

}
