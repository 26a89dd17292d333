/*
 * Loads quest definitions and builds a QuestEffect task for each row from the quest type and two
 * parsed parameters. The type column decides how the first parameter column is read: as a JOB_TYPE
 * name or a BOX_TYPE name for three types, and as a plain integer for the rest. Icon labels are
 * resolved through OriginIcon, so that table must be loaded before Init. Columns are read strictly
 * in file order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class OriginQuest
{
	private static OriginQuest[] list_;
	private static Dictionary<string, int> dic_;
	private string name_ja;
	private string text_ja;
	private string name_en;
	private string text_en;
	private SecurityInt cost_ = new SecurityInt(0);

	public string Label
	{
		get;
		private set;
	}
	public Id.Atlas Icon
	{
		get;
		private set;
	}
	public ID.QUEST_TYPE Type
	{
		get;
		private set;
	}
	public string PreQuest1
	{
		get;
		private set;
	}
	public string PreQuest2
	{
		get;
		private set;
	}
	public int Cost
	{
		get { return cost_.Value;}
		private set { cost_.Value = value;}
	}
	public int Time
	{
		get;
		private set;
	}
	public int Param
	{
		get;
		private set;
	}
	public string CountType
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

		private set { }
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

		private set { }
	}
	public QuestEffect.Base QuestTask
	{
		get;
		private set;
	}

	public static OriginQuest GetData( int id )
	{
		return list_[id];
	}
	public static OriginQuest GetData( string label )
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
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.DATQUESTLIST);
		reader.Pos = OriginData.BYTES_HEADER;
		int count = reader.GetInt();
		
		list_ = new OriginQuest[count];
		dic_ = new Dictionary<string, int>();
		for( int i = 0; i < count; i++ )
		{
			OriginQuest component			= new OriginQuest();
				//	データ格納
				component.Label = reader.GetString();
				component.name_ja = reader.GetString();
				component.name_en = reader.GetString();
				component.text_ja = reader.GetString();
				component.text_en = reader.GetString();
				component.Icon = OriginIcon.GetData(reader.GetString()).Atlas;
				// Enum.Parse throws ArgumentException for a name that is not a QUEST_TYPE member,
				// so an unknown type aborts the whole load.
				component.Type = (ID.QUEST_TYPE)Enum.Parse(typeof(ID.QUEST_TYPE), reader.GetString());
				int param, param2;
				string job_label = reader.GetString();
				// Both parameter columns and CountType are read before the branching, so the
				// reader stays aligned whatever the type is.
				string param_str = reader.GetString();
				component.CountType = reader.GetString();
				// For QTYP_0002 and QTYP_0003 the first column is a JOB_TYPE name converted to its
				// numeric value; a name whose enum value is 3 gives param 3.
				if (component.Type == ID.QUEST_TYPE.QTYP_0002)
				{
				    param = (int)Enum.Parse(typeof(ID.JOB_TYPE), job_label);
				    int.TryParse(param_str, out param2);
				}
				else if (component.Type == ID.QUEST_TYPE.QTYP_0003)
				{
				    param = (int)Enum.Parse(typeof(ID.JOB_TYPE), job_label);
				    int.TryParse(param_str, out param2);				    
				}
				else if (component.Type == ID.QUEST_TYPE.QTYP_0004)
				{
				    // QTYP_0004 reads the first column as a BOX_TYPE name instead.
				    param = (int)Enum.Parse(typeof(ID.BOX_TYPE), job_label);
				    int.TryParse(param_str, out param2);
				}
				else
				{
				    // int.TryParse leaves 0 when the text is not a number, so an empty column
				    // gives 0. Only this branch stores the value in Param; the enum branches leave
				    // Param at 0.
				    int.TryParse(job_label, out param);
				    int.TryParse(param_str, out param2);
				    component.Param = param;
				}
				// The task is built after the parameters are parsed but before the remaining
				// columns are read, and those columns are read after it.
				component.QuestTask = QuestEffect.System.Create(component.Type, param, param2);

                component.PreQuest1 = reader.GetString();
				component.PreQuest2 = reader.GetString();
				component.Cost = reader.GetInt();
				// The stored value is multiplied by 60, so a stored 5 becomes 300.
				component.Time = reader.GetInt() * 60;
			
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
