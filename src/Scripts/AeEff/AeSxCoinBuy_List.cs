/// <summary>
/// Names the integers 0 through 8 with no gaps. The three LISTCELL entries come first at 0 to 2,
/// and BUYBUTTON at 6 is two places away from BUYBUTTON_TEXT at 8.
/// </summary>
public class AeSxCoinBuy_List{
	// 0: listcell_1L
	public const int LISTCELL_1L = 0;
	// 1: listcell_1R
	public const int LISTCELL_1R = 1;
	// 2: listcell_2
	public const int LISTCELL_2 = 2;
	// 3: listcell_2
	public const int ICON_POS = 3;
	// 4: sxCoinBuyList_icon
	public const int DESCRIPT_TEXT = 4;
	// 5: sxCoinBuyList_icon
	public const int LISTNAME_TEXT = 5;
	// 6: sxCoinBuyList_icon
	public const int BUYBUTTON = 6;
	// 7: sxCoinBuyList_icon
	public const int MONEYNUM_TEXT = 7;
	// 8: Button_01
	public const int BUYBUTTON_TEXT = 8;
}
