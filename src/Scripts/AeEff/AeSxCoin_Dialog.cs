/// <summary>
/// Names the integers 0 through 29, one each with no gaps. Entries 0 to 19 match AeSort_Dialog in
/// both name and value. Entries 0 to 23 follow AeUnSummon_Dialog, except that SXCOINNUM_AFTER takes
/// 22 where that class has POPULARPOINTNUM_AFTER. From 24 on the two differ: ARROW is 24 here but
/// 25 there, because that class places CAUTION_TEXT at 24. SXCOINNUM_AFTER at 22 precedes
/// SXCOINNUM_BEFORE at 25.
/// </summary>
public class AeSxCoin_Dialog{
	// 0: bg
	public const int BG = 0;
	// 1: windowWin_01
	public const int WINCORNER_1BL = 1;
	// 2: windowWin_01
	public const int WINCORNER_1TL = 2;
	// 3: windowWin_01
	public const int WINLINE_1TL = 3;
	// 4: windowWin_01
	public const int WINLINE_2L = 4;
	// 5: windowWin_01
	public const int WINLINE_1BL = 5;
	// 6: windowWin_01
	public const int WINCORNER_1BR = 6;
	// 7: windowWin_01
	public const int WINCORNER_1TR = 7;
	// 8: windowWin_01
	public const int WINLINE_1TR = 8;
	// 9: windowWin_01
	public const int WINLINE_2R = 9;
	// 10: windowWin_01
	public const int WINLINE_1T = 10;
	// 11: windowWin_01
	public const int WINLINE_1BR = 11;
	// 12: windowWin_01
	public const int WINLINE_1B = 12;
	// 13: windowWin_01
	public const int BROWN_3B = 13;
	// 14: windowWin_01
	public const int BROWN_2 = 14;
	// 15: windowWin_01
	public const int BROWN_3T = 15;
	// 16: Button_03
	public const int DECIDEBUTTON = 16;
	// 17: Button_03
	public const int DECIDEBUTTON_TEXT = 17;
	// 18: Button_03
	public const int BACKBUTTON = 18;
	// 19: Button_03
	public const int BACKBUTTON_TEXT = 19;
	// 20: windowLine_01
	public const int LINE_1 = 20;
	// 21: accessoryItem_buy
	public const int POPULARICON = 21;
	// 22: accessoryItem_buy
	public const int SXCOINNUM_AFTER = 22;
	// 23: accessoryItem_buy
	public const int CONFIRM_TEXT = 23;
	// 24: accessoryItem_buy
	public const int ARROW = 24;
	// 25: accessoryItem_buy
	public const int SXCOINNUM_BEFORE = 25;
	// 26: accessoryItem_buy
	public const int SXCOINDETAIL_TEXT = 26;
	// 27: accessoryItem_buy
	public const int LISTNAME_TEXT = 27;
	// 28: accessoryItem_buy
	public const int ICON_POS = 28;
	// 29: string
	public const int SXCOINBUYTITLE = 29;
}
