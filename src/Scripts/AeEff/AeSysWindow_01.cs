/// <summary>
/// Names the integers 0 through 21, one each with no gaps. The outer frame takes 1 to 9 as C, B, R,
/// L, T and four corners. The inner frame takes 10 to 16 and has no R or L entry, so it has seven
/// parts, not nine. Both buttons come before both texts: BUTTONNO 17, BUTTONYES 18, TEXTNO 19 and
/// TEXTYES 20.
/// </summary>
public class AeSysWindow_01{
	// 0: syswinBk
	public const int SYSWIN_BK = 0;
	// 1: syswinOuterC
	public const int SYSWIN_O_C = 1;
	// 2: syswinOuterB
	public const int SYSWIN_O_B = 2;
	// 3: syswinOuterR
	public const int SYSWIN_O_R = 3;
	// 4: syswinOuterL
	public const int SYSWIN_O_L = 4;
	// 5: syswinOuterT
	public const int SYSWIN_O_T = 5;
	// 6: syswinOuterRB
	public const int SYSWIN_O_RB = 6;
	// 7: syswinOuterLB
	public const int SYSWIN_O_LB = 7;
	// 8: syswinOuterRT
	public const int SYSWIN_O_RT = 8;
	// 9: syswinOuterLT
	public const int SYSWIN_O_LT = 9;
	// 10: syswinInnerC
	public const int SYSWIN_I_C = 10;
	// 11: syswinInnerB
	public const int SYSWIN_I_B = 11;
	// 12: syswinInnerT
	public const int SYSWIN_I_T = 12;
	// 13: syswinInnerRB
	public const int SYSWIN_I_RB = 13;
	// 14: syswinInnerLB
	public const int SYSWIN_I_LB = 14;
	// 15: syswinInnerRT
	public const int SYSWIN_I_RT = 15;
	// 16: syswinInnerLT
	public const int SYSWIN_I_LT = 16;
	// 17: BttonwindowNo
	public const int BUTTONNO = 17;
	// 18: BttonwindowYes
	public const int BUTTONYES = 18;
	// 19: textWindowNo
	public const int TEXTNO = 19;
	// 20: textWindowYes
	public const int TEXTYES = 20;
	// 21: textWindows
	public const int MAINTEXT = 21;
}
