/*
 * Names the values 0 to 35 for an ID transfer screen: frame, OK and back buttons, a scrolling
 * caution text, and boxed USERNAME, PASSWORD and SMILEID fields.
 */
using UnityEngine;

public class AeID_Move
{

    public const int BG = 0;				//全て背景
	/// <summary>
	/// The frame pieces use a different order from AeDialog's; for example, WINLINE_1BL is 2 here
	/// but 5 there, so frame constants can't be swapped between the two classes.
	/// </summary>
	public const int WINCORNER_1BL = 1;		//茶色縁左下
	public const int WINLINE_1BL = 2;	
	public const int WINLINE_2L = 3;	
	public const int WINLINE_1TL = 4;	
	public const int WINCORNER_1TL = 5;	
	public const int WINCORNER_1BR = 6;	
	public const int WINLINE_1BR = 7;	
	public const int WINLINE_2R = 8;	
	public const int WINLINE_1TR = 9;		
	public const int WINCORNER_1TR = 10;	
	public const int WINLINE_1T = 11;	
	public const int WINLINE_1B = 12;	
	public const int BROWN_3B = 13;			
	public const int BROWN_2 = 14;			
	public const int BROWN_3T = 15;			
	public const int OKBUTTON = 16;					//OKボタン
	public const int OKBUTTON_TEXT = 17;	
	public const int BACKBUTTON = 18;				//戻るボタン
	public const int BACKBUTTON_TEXT = 19;	
	public const int CAUTIONTITLE_TEXT = 20;		//注意事項タイトル
	public const int CAUTION_TEXT = 21;				//注意事項文
	public const int CAUTIONTEXTAREAPOS = 22;		
	public const int SCROLLBASE = 23;				//スクロール
	public const int SCROLLBAR = 24;		
	public const int SCROLLARROWB = 25;		
	public const int SCROLLARROWT = 26;		
	/// <summary>
	/// Each field box runs out, in, line; PASSWORDTITLE_TEXT at 30 sits between the _2 and _3
	/// boxes.
	/// </summary>
	public const int BROWNOUT_2 = 27;				//USERNAME
	public const int BROWNIN_2 = 28;	
	public const int LINE_2 = 29;		
	public const int PASSWORDTITLE_TEXT = 30;		//PASSWORD
	public const int BROWNOUT_3 = 31;				//SMILEID
	public const int BROWNIN_3 = 32;	
	public const int LINE_3 = 33;		
	public const int SMILEIDTITLE_TEXT = 34;		
	public const int SMILEIDMOVETITLE = 35;			//IDの引き継ぎ中

}
