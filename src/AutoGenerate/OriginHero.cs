/*
 * Builds the hero table in two passes. The first pass fills a grid from the hero spine asset that
 * maps hero class and weapon type to a prefab. The second creates one OriginHero per row of the
 * hero list. Each hero's Job selects its OriginHeroClass and its grid row, and Equip1 and Equip2
 * then pick prefabs from that row through Prefab1 and Prefab2. Init reads OriginHeroClass,
 * OriginWeaponType, OriginSkill and OriginElement, so those must be loaded first.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class OriginHero : OriginChara
{
	private static OriginHero[] list_;
	private static Dictionary<string, int> dic_;
	private SecurityInt find_ = new SecurityInt(0);
	private SecurityInt rev_point_ = new SecurityInt(0);
	private SecurityInt gacha_type_ = new SecurityInt(0);

	public int Cost
	{
		get;
		private set;
	}
	public int Charge
	{
		get;
		private set;
	}
	public ID.ARM_TYPE Equip1
	{
		get;
		private set;
	}
	public ID.ARM_TYPE Equip2
	{
		get;
		private set;
	}
	public string RevHero
	{
		get;
		private set;
	}
	public string RevItem
	{
		get;
		private set;
	}
	public int RevItemNum
	{
		get;
		private set;
	}
	public int RevPoint
	{
		get { return rev_point_.Value;}
		private set { rev_point_.Value = value;}
	}
	public int GachaType
	{
		get { return gacha_type_.Value; }
		private set { gacha_type_.Value = value; }
	}
	public int Find
	{
		get { return find_.Value;}
		private set { find_.Value = value;}
	}
	public int Personality
	{
		get;
		private set;
	}
	/// <summary>
	/// Equip1 is used as a column index into the hero's grid row, so it must be below
	/// OriginWeaponType.Count as it was when the grid was built. A cell that no spine row filled
	/// yields the enum's zero value.
	/// </summary>
	public Id.Prefab Prefab1
	{
		get { return Prefabs[( int )Equip1]; }
	}
	public Id.Prefab Prefab2
	{
		get { return Prefabs[( int )Equip2]; }
	}
	public OriginHeroClass OriginClass
	{
		get;
		private set;
	}

	public static OriginHero GetData( int id )
	{
		return list_[id];
	}
	public static OriginHero GetData( string label )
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
		Id.Prefab[][]	spine_;
		{
			Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.DATHEROSPINE);
			reader.Pos = OriginData.BYTES_HEADER;
			int count = reader.GetInt();
			
			// Rows are sized by hero class count and columns by weapon type count, so those two
			// tables fix the grid's shape.
			spine_ = new Id.Prefab[OriginHeroClass.Count][];
			for (int i = 0; i < OriginHeroClass.Count; i++ )
			{
				spine_[i] = new Id.Prefab[ OriginWeaponType.Count ];
			}
			
			for( int i = 0; i < count; i++ )
			{
				var prefab = (Id.Prefab)reader.GetInt();
				var class_type	= reader.GetInt();
				var weapon_type	= reader.GetInt();
				// A later spine row for the same class and weapon overwrites an earlier one, and
				// indices out of range throw.
				spine_[class_type][weapon_type] = prefab;
			}
		}

		//	インスタンス作成
		Garrimex.BinaryReader reader2 = Loader.Bytes.Load(Id.Bytes.DATHEROLIST);
		reader2.Pos = OriginData.BYTES_HEADER;
		int count2 = reader2.GetInt();
		
		list_ = new OriginHero[count2];
		dic_ = new Dictionary<string, int>();
		for( int i = 0; i < count2; i++ )
		{
			OriginHero component			= new OriginHero();
				//	データ格納
				component.Label = reader2.GetString();
				component.name_ja_ = reader2.GetString();
				component.name_en_ = reader2.GetString();
				component.Text = reader2.GetString();
				component.Rank = reader2.GetInt();
				// Job indexes both OriginHeroClass and the grid: a stored 2 selects the third
				// class and the third grid row.
				component.Job = (ID.JOB_TYPE)reader2.GetInt();
				component.OriginClass = OriginHeroClass.GetData( (int)component.Job );
				component.GachaType = reader2.GetInt();
				component.Skill = reader2.GetString();
				// Skill is resolved by label, while Element is resolved by integer index into the
				// already loaded OriginElement table.
				component.OriginSkill = global::OriginSkill.GetData( component.Skill );
				component.Element = reader2.GetInt();
				component.OriginElement = global::OriginElement.GetData( component.Element );
				component.Weak = reader2.GetInt();
				component.Cost = reader2.GetInt();
				component.Charge = reader2.GetInt();
				// Equipment types are stored as integers and cast without a range check; Prefab1
				// and Prefab2 later use them as column indices.
				component.Equip1 = (ID.ARM_TYPE)reader2.GetInt();
				component.Equip2 = (ID.ARM_TYPE)reader2.GetInt();
				component.RevHero = reader2.GetString();
				component.RevItem = reader2.GetString();
				component.RevItemNum = reader2.GetInt();
				component.RevPoint = reader2.GetInt();
				component.HpBase = reader2.GetInt();
				component.AtkBase = reader2.GetInt();
				component.Find = reader2.GetInt();
				component.Color = OriginChara.RGBStrToColor( reader2.GetString() );
				component.Color2 = OriginChara.RGBStrToColor( reader2.GetString() );
				component.Personality = reader2.GetInt();
				// Heroes with the same Job are all given that class's grid row.
				component.Prefabs = spine_[(int)component.Job];
			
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
