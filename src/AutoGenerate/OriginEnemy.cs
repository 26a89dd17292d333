/*
 * Builds the enemy table in two passes. The first pass fills a grid from the spine asset that maps
 * enemy type and weapon type to a prefab. The second creates one OriginEnemy per row of the enemy
 * list and links it to its type, skill, element and grid row. Init reads OriginEnemyType,
 * OriginWeaponType, OriginSkill and OriginElement, so those tables must be loaded first; OnDestroy
 * clears the array and dictionary.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class OriginEnemy : OriginChara
{
	private static Dictionary<string, int> dic_;
	private static OriginEnemy[] list_;
	public ID.ENEMY_TYPE EnemyType;
	private SecurityInt exp_rating_ = new SecurityInt(0);
	private SecurityFloat guard_rating_ = new SecurityFloat(0.0f);
	private SecurityFloat skill_rating_ = new SecurityFloat(0.0f);

	public bool IsBoss
	{
		get;
		private set;
	}
	public string Drop
	{
		get;
		private set;
	}
	public string DropBoss
	{
		get;
		private set;
	}
	public float GuardRating
	{
		get { return guard_rating_.Value;}
		private set { guard_rating_.Value = value;}
	}
	public float SkillRating
	{
		get { return skill_rating_.Value;}
		private set { skill_rating_.Value = value;}
	}
	public int ExpRating
	{
		get { return exp_rating_.Value; }
		private set { exp_rating_.Value = value; }
	}
	public OriginEnemyType OriginType
	{
		get;
		private set;
	}

	public static OriginEnemy GetData( int id )
	{
		return list_[id];
	}
	public static OriginEnemy GetData( string label )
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
		// The grid is indexed [enemy type][weapon type]. Cells that no spine row names keep
		// default(Id.Prefab), the enum's zero value.
		Id.Prefab[][]	spine_;
		{
			Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.DATMONSTERSPINE);
			reader.Pos = OriginData.BYTES_HEADER;
			int count = reader.GetInt();
			
			spine_ = new Id.Prefab[OriginEnemyType.Count][];
			for (int i = 0; i < OriginEnemyType.Count; i++ )
			{
				spine_[i] = new Id.Prefab[ OriginWeaponType.Count ];
			}
			
			for( int i = 0; i < count; i++ )
			{
				var prefab = (Id.Prefab)reader.GetInt();
				var class_type	= reader.GetInt();
				var weapon_type	= reader.GetInt();
				// class_type and weapon_type come straight from the asset, so each must be below
				// OriginEnemyType.Count and OriginWeaponType.Count, or the assignment throws. A
				// later row for the same cell overwrites an earlier one.
				spine_[class_type][weapon_type] = prefab;
			}
		}
		
		//	インスタンス作成
		Garrimex.BinaryReader reader2 = Loader.Bytes.Load(Id.Bytes.CHRENEMYLIST);
		reader2.Pos = OriginData.BYTES_HEADER;
		int count2 = reader2.GetInt();
		
		list_ = new OriginEnemy[count2];
		dic_ = new Dictionary<string, int>();
		for( int i = 0; i < count2; i++ )
		{
			OriginEnemy component			= new OriginEnemy();
				//	データ格納
				component.Label = reader2.GetString();
				component.name_ja_ = reader2.GetString();
				component.name_en_ = reader2.GetString();
				component.Text = reader2.GetString();
				component.Rank = reader2.GetInt();
				// Only a stored 1 marks a boss; 0, 2 or any other value reads as not a boss.
				component.IsBoss = reader2.GetInt() == 1;
				// Integers are scaled to fractions: a stored 25 gives 0.25, and a stored 150 gives
				// 1.5.
				component.GuardRating = reader2.GetInt() * 0.01f;
				component.SkillRating = reader2.GetInt() * 0.01f;
				// The enemy list has no job column, so Job is fixed to WARRIOR for every row.
				component.Job = ID.JOB_TYPE.WARRIOR;
				component.EnemyType = (ID.ENEMY_TYPE)reader2.GetInt();
				// The enemy type value serves as the index both into OriginEnemyType and into the
				// prefab grid, so it must be in range for both.
				component.OriginType = OriginEnemyType.GetData((int)component.EnemyType);
				component.Skill = reader2.GetString();
				component.OriginSkill = global::OriginSkill.GetData(component.Skill);
				component.Element = reader2.GetInt();
				component.OriginElement = global::OriginElement.GetData(component.Element);
				component.Weak = reader2.GetInt();
				component.Drop = reader2.GetString();
				component.DropBoss = reader2.GetString();
				component.ExpRating = reader2.GetInt();
				component.HpBase = reader2.GetInt();
				component.AtkBase = reader2.GetInt();
				component.Color = OriginChara.RGBStrToColor( reader2.GetString() );
				component.Color2 = OriginChara.RGBStrToColor( reader2.GetString() );
				// Every enemy of the same type gets that type's grid row, which holds one prefab
				// per weapon type.
				component.Prefabs = spine_[(int)component.EnemyType];
			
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
