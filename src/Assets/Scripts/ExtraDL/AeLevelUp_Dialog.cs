/*
 * Names the values 0 to 29 for a level-up dialog: frame and buttons at 0 to 19, as in AeDialog,
 * then two money rows and the title.
 */
using UnityEngine;

public class AeLevelUp_Dialog
{
    public const int BG = 0;              //背景
	public const int WINCORNER_1BL = 1;				
	public const int WINCORNER_1TL = 2;	
	public const int WINLINE_1TL = 3;	
	public const int WINLINE_2L = 4;	
	public const int WINLINE_1BL = 5;	
	public const int WINCORNER_1BR = 6;	
	public const int WINCORNER_1TR = 7;	
	public const int WINLINE_1TR = 8;	
	public const int WINLINE_2R = 9;	
	public const int WINLINE_1T = 10;	
	public const int WINLINE_1BR = 11;	
	public const int WINLINE_1B = 12;	
	public const int BROWN_3B = 13;		//ウインドウ背景
	public const int BROWN_2 = 14;		
	public const int BROWN_3T = 15;		
	public const int DECIDEBUTTON = 16;					//ボタン
	public const int DECIDEBUTTON_TEXT = 17;	
	public const int BACKBUTTON = 18;	
	public const int BACKBUTTON_TEXT = 19;
	/// <summary>
	/// Both money rows run line, icon, number, label; the _2 row at 20 to 23 comes before the _1
	/// row at 24 to 27.
	/// </summary>
	public const int LINE_2 = 20;			//所持金		
	public const int MONEYICON_2 = 21;		//ゴールドアイコン	
	public const int MONEYNUM_TEXT = 22;		
	public const int MONEY_TEXT = 23;		
	public const int LINE_1 = 24;			//必要金額
	public const int MONEYICON_1 = 25;		//ゴールドアイコン	
	public const int MONEYNEEDNUM_TEXT = 26;		
	public const int MONEYNEED_TEXT = 27;		
	public const int SENTENCE_TEXT = 28;			//必要文	
	public const int LEVELUPTITLE = 29;				//レべる上昇ダイアログタイトル
	
}
