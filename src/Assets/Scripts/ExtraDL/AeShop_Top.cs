/*
 * Names 0 to 12 for the shop top tabs; each tab runs button, select, text.
 */
using UnityEngine;

public class AeShop_Top
{
    public const int BGBROWN_1 = 0;		//背景
    public const int PREMIUMBUTTON = 1;			//ボタン
    public const int PREMIUMBUTTON_SELECT = 2;			
    public const int PREMIUMBUTTON_TEXT = 3;			
    public const int BARGAINBUTTON = 4;			
    public const int BARGAINBUTTON_SELECT = 5;			
    public const int BARGAINBUTTON_TEXT = 6;			
    /// <summary>
    /// The coin buy button breaks that run: SXICON at 8 sits between the button at 7 and its select
    /// at 9.
    /// </summary>
    public const int SXCOINBUYBUTTON = 7;			//定額コイン購買ボタン
    public const int SXICON = 8;			//定額コイン
    public const int SXCOINBUYBUTTON_SELECT = 9;			
    public const int BUYBUTTON_TEXT = 10;			
    public const int LISTLINE_R = 11;			
    public const int LISTLINE_L = 12;			
	
	

}
