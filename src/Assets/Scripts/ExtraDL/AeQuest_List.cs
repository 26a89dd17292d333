/*
 * Names 0 to 26 for one quest list row: cell pieces, icon, star level, a level-up button with coin
 * and gold costs, quest texts and a cooldown block.
 */
using UnityEngine;

public class AeQuest_List
{

    public const int LISTCELL_1L = 0;          //リスト枠
    public const int LISTCELL_1R = 1;
    public const int LISTCELL_2 = 2;
    public const int QUESTICON_POS = 3;		//クエストアイコン
    public const int QUESTNEEDNUM = 4;		//クエストポイント
    public const int WHITE = 5;				//星地
    public const int STAR = 6;				//星
    public const int LV_TEXT = 7;			//Lv
    public const int BLACK = 8;				//黒背景
    public const int LEVELUPBUTTON_POS = 9;	//レベルアップ
    public const int SXICON = 10;			//定額コインアイコン
    public const int MONEYICON = 11;		//ゴールドアイコン
    public const int SXCOIN_TEXT = 12;
    public const int QUICKBUTTON_TEXT = 13;
    public const int DAILYBUTTON_TEXT = 14;		
    public const int LEVELUPMONEY_TEXT = 15;		
    public const int LEVELUPBUTTON_TEXT = 16;		
    public const int LEVELNUM_TEXT = 17;		//レベル
    public const int QUESTDES_TEXT = 18;	//クエスト説明文
    public const int QUESTNAME_TEXT = 19;	//クエスト名
    /// <summary>
    /// MINUTE, SECOND and COLON are 20 to 22, the same order as AePremium_List's 17 to 19, but
    /// three higher.
    /// </summary>
    public const int MINUTE = 20;					//クールタイム" : "文字	
    public const int SECOND = 21;	
    public const int COLON = 22;
    public const int QUESTWORKING_TEXT = 23;	
    /// <summary>
    /// The block pieces here run R, MONEYLACK_BLACK, L.
    /// </summary>
    public const int MONEYLACK_BLACKR = 24;			//クールタイム表示のブロック	
    public const int MONEYLACK_BLACK = 25;			
    public const int MONEYLACK_BLACKL = 26;			
	
}
