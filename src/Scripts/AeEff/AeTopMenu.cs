/// <summary>
/// Values 0 to 15 match the dialog classes. There is no decide button, so BACKBUTTON is 16 here
/// rather than 18. The scroll parts are 19 to 22 and OPTIONTITLE is last at 23.
/// </summary>
public class AeTopMenu{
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
	// 16: Button_01
	public const int BACKBUTTON = 16;
	// 17: Button_01
	public const int BACKBUTTON_TEXT = 17;
	// 18: common
	public const int MENULISTPOS = 18;
	// 19: votingBox
	public const int SCROLLBASE = 19;
	// 20: votingBox
	public const int SCROLLBAR = 20;
	// 21: votingBox
	public const int SCROLLARROWB = 21;
	// 22: votingBox
	public const int SCROLLARROWT = 22;
	// 23: string
	public const int OPTIONTITLE = 23;
}
