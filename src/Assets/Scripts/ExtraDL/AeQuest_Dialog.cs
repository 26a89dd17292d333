/*
 * Names 0 to 24 for a quest complete dialog using AeID_Move's frame order, then a point change
 * row, a check button and the quest texts.
 */
using UnityEngine;

public class AeQuest_Dialog
{

    public const int BG = 0;              //背景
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
	public const int BROWN_3B = 13;		//ウインドウ背景
	public const int BROWN_2 = 14;		
	public const int BROWN_3T = 15;		
	/// <summary>
	/// POPULARPOINTNUM_AFTER is 16 here but 23 in AeDialog, so same-named constants differ between
	/// classes; here the order is after 16, arrow 17, before 18.
	/// </summary>
	public const int POPULARPOINTNUM_AFTER = 16; //ポイント	
	public const int ARROW = 17;			//矢印
	public const int POPULARPOINTNUM_BEFORE = 18;			
	public const int POPULARICON = 19;		//アイコン
	public const int CHECKBUTTON = 20;		//確認ボタン
	public const int CHECKBUTTON_TEXT = 21;	
	public const int QUESTDES_TEXT = 22;	//クエスト説明文
	public const int QUESTNAME_TEXT = 23;	//クエスト名
	public const int QUESTFINISHTITLE = 24;	//クエスト完了おめでとうございます
	
}
