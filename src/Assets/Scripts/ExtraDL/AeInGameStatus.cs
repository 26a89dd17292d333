/*
 * Holds two sets of in-game status values whose numbers overlap: LIFE6 to LIFE0 run 0 to 6, while
 * DEAD_6 to FLOORTEXT run 0 to 19.
 */
using UnityEngine;

public class AeInGameStatus
{

    /// <summary>
    /// These count down by name: LIFE6 is 0 and LIFE0 is 6.
    /// </summary>
    public const int LIFE6 = 0;			//ブレイバーライフ
	public const int LIFE5 = 1;			
	public const int LIFE4 = 2;			
	public const int LIFE3 = 3;			
	public const int LIFE2 = 4;			
	public const int LIFE1 = 5;			
	public const int LIFE0 = 6;			
	public const int DEAD_6 = 0;		//倒したライフ
	public const int DEAD_5 = 1;		
	public const int DEAD_4 = 2;		
	public const int DEAD_3 = 3;		
	public const int DEAD_2 = 4;		
	public const int DEAD_1 = 5;		
	/// <summary>
	/// LIFE_6 is 6, the same as LIFE0, so values from the two sets can't be told apart by number.
	/// </summary>
	public const int LIFE_6 = 6;		//ブレイバーのライフ
	public const int LIFE_5 = 7;		
	public const int LIFE_4 = 8;		
	public const int LIFE_3 = 9;		
	public const int LIFE_2 = 10;		
	public const int LIFE_1 = 11;		
	public const int STAGEFRAME = 12;	//ステージ
	public const int FLOORBACKBUTTON = 13;//戻るボタン
	public const int FLOORBACK_TEXT = 14;	
	public const int NAMEFRAME = 15;	//ブレイバー名、Lv、現在の階
	public const int NAMETEXT = 16;		//ブレイバー名
	public const int LEVELTEXT = 17;	//Lv
	public const int STAGETEXT = 18;	//現在の階
	public const int FLOORTEXT = 19;	//現在の階					
}
