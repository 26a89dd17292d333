/*
 * Names 0 to 17 for a point dialog that shares AeGive's values 0 to 11.
 */
using UnityEngine;

public class AePoint
{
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
	/// <summary>
	/// With no back button, ARROW, NUMAFTER and NUMBEFORE take 12 to 14, the same order as AeGive's
	/// 14 to 16.
	/// </summary>
	public const int ARROW = 12;					//アタック矢印
	public const int NUMAFTER = 13;					//プラス値
	public const int NUMBEFORE = 14;				//現状ブレイバーのアタック値
	public const int POINT = 15;					
	public const int NUMGET = 16;					
	public const int TITLE = 17;					//タイトル	
}
