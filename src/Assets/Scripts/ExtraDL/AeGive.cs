/*
 * Names the values 0 to 24 for a give dialog: frame, decide and back buttons, attack and HP rows,
 * and name labels.
 */
using UnityEngine;

public class AeGive
{

    /// <summary>
    /// Values 0 to 11 match AePoint name for name; AePoint has no back button, so its 12 is ARROW.
    /// </summary>
    public const int BG = 0;				//全て背景
	public const int WINCORNER_BL = 1;		//桃色縁左下
	public const int WINCORNER_BR = 2;		//桃色縁右下
	public const int WINCORNER_TR = 3;		//桃色縁右上
	public const int WINCORNER_TL = 4;		//全て枠
	public const int WINLINE_B = 5;			
	public const int WINLINE_T = 6;			
	public const int WINLINE_R = 7;			
	public const int WINLINE_L = 8;			
	public const int BROWN_C = 9;			
	public const int DECIDEBUTTON = 10;				//決定押入ボタン
	public const int DECIDEBUTTON_TEXT = 11;	
	public const int BACKBUTTON = 12;				//戻るボタン
	public const int BACKBUTTON_TEXT = 13;	
	/// <summary>
	/// Each row runs arrow, after value, before value: attack at 14 to 16 and HP at 17 to 19.
	/// </summary>
	public const int ARROWATTACK = 14;				//アタック矢印
	public const int NUMAFTERATTACK = 15;			//プラス値
	public const int NUMBEFOREATTACK = 16;			//現状ブレイバーのアタック値
	public const int ARROWHP = 17;					//HP矢印
	public const int NUMAFTERHP = 18;				
	public const int NUMBEFOREHP = 19;				
	public const int ATTACK = 20;					//上記文字
	public const int HP = 21;						
	public const int GIVE = 22;						
	public const int ITEMNAME = 23;					//アイテム名
	public const int BRAVENAME = 24;				//ブレイバー名

}
