/// <summary>
/// Window pieces go right, then left, then centre, each counting down. For example, WIN_L2 = 5 + (4
/// − 2) = 7. The title bar goes right, centre, left. The values run 0 to 20.
/// </summary>
public class AeTutorial{
	// 0: black
	public const int BLACK = 0;
	// 1: win_r4
	public const int WIN_R4 = 1;
	// 2: win_r3
	public const int WIN_R3 = 2;
	// 3: win_r2
	public const int WIN_R2 = 3;
	// 4: win_r1
	public const int WIN_R1 = 4;
	// 5: win_l4
	public const int WIN_L4 = 5;
	// 6: win_l3
	public const int WIN_L3 = 6;
	// 7: win_l2
	public const int WIN_L2 = 7;
	// 8: win_l1
	public const int WIN_L1 = 8;
	// 9: win_c3
	public const int WIN_C3 = 9;
	// 10: win_c2
	public const int WIN_C2 = 10;
	// 11: win_c1
	public const int WIN_C1 = 11;
	// 12: titleWin_r
	public const int TITLEWIN_R = 12;
	// 13: titleWin_c
	public const int TITLEWIN_C = 13;
	// 14: titleWin_l
	public const int TITLEWIN_L = 14;
	// 15: title
	public const int TITLE = 15;
	// 16: description_text
	public const int DESCRIPTION_TEXT = 16;
	// 17: description_subtitle
	public const int DESCRIPTION_SUBTITLE = 17;
	// 18: image
	public const int IMAGE = 18;
	// 19: buttonWindowOk
	public const int BUTTONOK = 19;
	// 20: textWindowOk
	public const int TEXTOK = 20;
}
