/*
 * Names the values 0 to 25 for a mail dialog: frame and buttons at 0 to 19, identical to
 * AeDialog's, then a present box, item count, sentence and title.
 */
using UnityEngine;

public class AeMail_Dialog
{
    public const int BG = 0;              //背景
	public const int WINCORNER_1BL = 1;		//茶色縁左下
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
	public const int BROWN_3B = 13;//ウインドウ背景
	public const int BROWN_2 = 14;		
	public const int BROWN_3T = 15;		
	public const int DECIDEBUTTON = 16;	
	public const int DECIDEBUTTON_TEXT = 17;	
	public const int BACKBUTTON = 18;	
	public const int BACKBUTTON_TEXT = 19;
	/// <summary>
	/// PRESENT_TEXT at 20 starts the box, followed by its line and item slot at 21 and 22.
	/// </summary>
	public const int PRESENT_TEXT = 20;		//プレゼント枠
	public const int LINE_1 = 21;		
	public const int ITEMPOS = 22;	
	public const int ITEMNUM_TEXT = 23;		//アイテム個数
	public const int SENTENCE_TEXT = 24;	//文
	public const int TITLE_TEXT = 25;		//タイトル
	
}
