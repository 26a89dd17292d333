/// <summary>
/// Names the integers 0 through 36, one each with no gaps. Entries 0 to 15 match AeSxCoin_Dialog in
/// name and value, but BROWN_1 takes 16 here, which moves BACKBUTTON to 17 where the dialog class
/// has it at 18. The six BOXLINE entries fill 19 to 24. The LINE entries run in falling suffix
/// order, from LINE_4 at 25 down to LINE_1 at 28. Each number-text entry comes directly before its
/// partner, as SXCOINFREENUM_TEXT 29 then SXCOINFREE 30, and SXCOINTOLLNUM_TEXT 31 then SXCOINTOLL
/// 32.
/// </summary>
public class AeSxCoin_info{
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
	// 16: windowWin_01
	public const int BROWN_1 = 16;
	// 17: Button_03
	public const int BACKBUTTON = 17;
	// 18: Button_03
	public const int BACKBUTTON_TEXT = 18;
	// 19: OperationGauge
	public const int BOXLINE_3B = 19;
	// 20: OperationGauge
	public const int BOXLINE_4BR = 20;
	// 21: OperationGauge
	public const int BOXLINE_4BL = 21;
	// 22: OperationGauge
	public const int BOXLINE_4TR = 22;
	// 23: OperationGauge
	public const int BOXLINE_4TL = 23;
	// 24: OperationGauge
	public const int BOXLINE_3T = 24;
	// 25: windowLine_01
	public const int LINE_4 = 25;
	// 26: windowLine_01
	public const int LINE_3 = 26;
	// 27: windowLine_01
	public const int LINE_2 = 27;
	// 28: windowLine_01
	public const int LINE_1 = 28;
	// 29: accessoryItem_help
	public const int SXCOINFREENUM_TEXT = 29;
	// 30: accessoryItem_help
	public const int SXCOINFREE = 30;
	// 31: accessoryItem_help
	public const int SXCOINTOLLNUM_TEXT = 31;
	// 32: accessoryItem_help
	public const int SXCOINTOLL = 32;
	// 33: accessoryItem_help
	public const int SXCOINALLNUM_TEXT = 33;
	// 34: accessoryItem_help
	public const int SXCOINDATA = 34;
	// 35: accessoryItem_help
	public const int SXCOIN = 35;
	// 36: string
	public const int SXCOIN_INFOTITLE = 36;
}
