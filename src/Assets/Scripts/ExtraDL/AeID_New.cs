/*
 * Names the values 0 to 35 for a new ID screen. It uses the same frame numbering as AeID_Move, a
 * decide button in place of OK, three field boxes and their title texts.
 */
using UnityEngine;

public class AeID_New
{
    public const int BG = 0;				//全て背景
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
	public const int DECIDEBUTTON = 16;				//決定ボタン
	public const int DECIDEBUTTON_TEXT = 17;	
	public const int BACKBUTTON = 18;				//戻るボタン
	public const int BACKBUTTON_TEXT = 19;	
	/// <summary>
	/// The boxes count down from _3 at 20 to _1 at 26, each as out, in, line; AeID_Move puts
	/// BROWNOUT_3 at 31 instead.
	/// </summary>
	public const int BROWNOUT_3 = 20;				//IDの引き継ぎ
	public const int BROWNIN_3 = 21;	
	public const int LINE_3 = 22;		
	public const int BROWNOUT_2 = 23;				//USERNAME
	public const int BROWNIN_2 = 24;	
	public const int LINE_2 = 25;		
	public const int BROWNOUT_1 = 26;				//PASSWORD
	public const int BROWNIN_1 = 27;	
	public const int LINE_1 = 28;		
	public const int INFO_TEXT = 29;		
	/// <summary>
	/// TEXT2 is 30 and TEXT1 is 31, the reverse of their suffixes.
	/// </summary>
	public const int PASSWORDTITLE_TEXT2 = 30;
	public const int PASSWORDTITLE_TEXT1 = 31;
	public const int USERNAMETITLE_TEXT = 32;
	public const int SMILEIDNUM_TEXT = 33;			//ID番号
	public const int SMILEIDTITLE_TEXT = 34;		
	public const int SMILEIDNEWTITLE = 35;			//新規IDの発行中

}
