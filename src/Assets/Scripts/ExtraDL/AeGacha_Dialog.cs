/*
 * Names the values 0 to 30 for a gacha confirm dialog: frame and buttons at 0 to 19, then coin
 * counts, a list entry and a rate button.
 */
using UnityEngine;

public class AeGacha_Dialog
{

    /// <summary>
    /// Frame and button values 0 to 19 equal AeDialog's, so either class gives the same number for
    /// these names.
    /// </summary>
    public const int BG = 0;      //背景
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
	public const int LINE_1 = 20;			//見つめるガチャの文	
	public const int POPULARICON = 21;		//所有定額コイン数
	/// <summary>
	/// The after count is 22 and the before count is 25, with ARROW at 24 between them.
	/// </summary>
	public const int SXCOINNUM_AFTER = 22;	//消費定額コイン	
	public const int CONFIRM_TEXT = 23;			
	public const int ARROW = 24;			//矢印
	public const int SXCOINNUM_BEFORE = 25;		//定額コイン			
	public const int LISTNAME_TEXT = 26;	//ガチャ名
	public const int ICON_POS = 27;	//リスト写真
	public const int RATEBUTTON = 28;	//ボタン
	public const int RATEBUTTON_TEXT = 29;
	public const int TITLE = 30;	//タイトル

}
