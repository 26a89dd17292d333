/*
 * Loads enemy classes into a static array and label dictionary, each class with a label, a name
 * and a UniqueAtk value. OriginEnemy.Init sizes its prefab grid from Count and resolves each
 * enemy's type here by index, so this Init must run before it.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class OriginEnemyType
{
	private static OriginEnemyType[] list_;
	private static Dictionary<string, int> dic_;
	private SecurityInt unique_atk_ = new SecurityInt(0);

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
	public int UniqueAtk
	{
		get { return unique_atk_.Value; }
		private set { unique_atk_.Value = value; }
	}

	/// <summary>
	/// OriginEnemy passes its enemy type value here as the id, so row order in the asset decides
	/// which class each type value selects.
	/// </summary>
	public static OriginEnemyType GetData( int id )
	{
		return list_[id];
	}
	public static OriginEnemyType GetData( string label )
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
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.CHRENEMYCLASSLIST);
		reader.Pos = OriginData.BYTES_HEADER;
		int count = reader.GetInt();

		list_ = new OriginEnemyType[count];
		dic_ = new Dictionary<string, int>();
		for( int i = 0; i < count; i++ )
		{
			OriginEnemyType component			= new OriginEnemyType();
				//	データ格納
				component.Label = reader.GetString();
				component.Name = reader.GetString();
				component.UniqueAtk = reader.GetInt();
			
			list_[i] = component;
			// A repeated label keeps the index of its first row.
			if( !dic_.ContainsKey(component.Label) ) dic_.Add( component.Label, i );
		}
		
		return;
	}

	//	それぞれの開放
	public static void	OnDestroy()
	{
		// After this, Count and every lookup throw NullReferenceException until Init is called
		// again.
		list_ = null;
		if( dic_ != null ) 
		{
			dic_.Clear();
			dic_ = null;
		}
		
		return;
	}
}
