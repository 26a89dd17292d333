/*
 * Names 0 to 20 for one premium pack list cell: cell pieces, icon and texts, a buy button, a coin
 * display, and a cooldown block with minute and second.
 */
using UnityEngine;

public class AePremium_List
{

    public const int LISTCELL_1L = 0;		//プレミアムパックリストCell
	public const int LISTCELL_1R = 1;			
	public const int LISTCELL_2 = 2;		
	public const int ICON_POS = 3;			//プレゼント
	public const int DESCRIPT_TEXT = 4;		
	public const int LISTNAME_TEXT = 5;		
	public const int BUYBUTTON_POS = 6;				//買いボタン
	public const int SXCOIN_TEXT = 7;					//定額コイン数
	public const int SXCOIN_X = 8;					
	public const int SXICON = 9;					//定額コインアイコン
	public const int BUYBUTTON_TEXT = 10;			//購買ボタン		
	public const int ADVIEWBUTTON_TEXT2 = 11;		//広告見るとプレミアムが貰える
	public const int ADVIEWBUTTON_TEXT1 = 12;			
	/// <summary>
	/// The block pieces run L, MONEYLACK_BLACK, R at 13 to 15, the reverse of AeQuest_List's 24 to
	/// 26; COLON is 19, after MINUTE at 17 and SECOND at 18.
	/// </summary>
	public const int MONEYLACK_BLACKL = 13;			//クールタイム表示のブロック
	public const int MONEYLACK_BLACK = 14;			
	public const int MONEYLACK_BLACKR = 15;			
	public const int BLACK = 16;
	public const int MINUTE = 17;					//クールタイム" : "文字	
	public const int SECOND = 18;	
	public const int COLON = 19;	
	public const int ITEMOVER_TEXT = 20;					//available	
}
