/*
 * Names the values 0 to 12 for one mail list row; its cell pieces run R, L, C at 0 to 2, unlike
 * the L, C, R of the list buttons.
 */
using UnityEngine;

public class AeMailList
{

    public const int MAILCELL_R = 0;		//メールリスト枠
	public const int MAILCELL_L = 1;		
	public const int MAILCELL_C = 2;		
	public const int ITEMCELL = 3;			//アイテム枠
	public const int ITEMPOS = 4;
	public const int LIMIT_TEXT = 5;	
	
	public const int BLACK = 6;				//縞々背景	
	public const int LINE = 7;			
	
	public const int TIME_TEXT = 8;			//受信時
	public const int DATE_TEXT = 9;		
	public const int TITLE_TEXT = 10;		//タイトル
	public const int NEW = 11;				//アイコン
	public const int TAPAREA = 12;
}
