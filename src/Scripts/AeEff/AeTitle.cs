/// <summary>
/// LOOP and IN (0, 1) form their own set and overlap STAGEBGL and STAGEBGR. The curtain values do
/// not follow the segment numbers. L_10 to L_18 are 6 to 14, R_10 to R_18 are 15 to 23, and BAR
/// takes 24. Then L_09 down to L_01 are 25 to 33, and R_09 down to R_01 are 34 to 42. For example,
/// CURTAIN_L_05 = 25 + (9 − 5) = 29 and CURTAIN_L_12 = 6 + 2 = 8. The values run to 56.
/// </summary>
public class AeTitle{
	// 0: loop
	public const int LOOP = 0;
	// 1: in
	public const int IN = 1;
	// 0: stageBG_L
	public const int STAGEBGL = 0;
	// 1: stageBG_R
	public const int STAGEBGR = 1;
	// 2: spotlightL
	public const int SPOTLIGHTL = 2;
	// 3: spotlightR
	public const int SPOTLIGHTR = 3;
	// 4: titleLogo
	public const int TITLELOGO = 4;
	// 5: FadeOutBlack
	public const int FADE = 5;
	// 6: Curtain_L_10
	public const int CURTAIN_L_10 = 6;
	// 7: Curtain_L_11
	public const int CURTAIN_L_11 = 7;
	// 8: Curtain_L_12
	public const int CURTAIN_L_12 = 8;
	// 9: Curtain_L_13
	public const int CURTAIN_L_13 = 9;
	// 10: Curtain_L_14
	public const int CURTAIN_L_14 = 10;
	// 11: Curtain_L_15
	public const int CURTAIN_L_15 = 11;
	// 12: Curtain_L_16
	public const int CURTAIN_L_16 = 12;
	// 13: Curtain_L_17
	public const int CURTAIN_L_17 = 13;
	// 14: Curtain_L_18
	public const int CURTAIN_L_18 = 14;
	// 15: Curtain_R_10
	public const int CURTAIN_R_10 = 15;
	// 16: Curtain_R_11
	public const int CURTAIN_R_11 = 16;
	// 17: Curtain_R_12
	public const int CURTAIN_R_12 = 17;
	// 18: Curtain_R_13
	public const int CURTAIN_R_13 = 18;
	// 19: Curtain_R_14
	public const int CURTAIN_R_14 = 19;
	// 20: Curtain_R_15
	public const int CURTAIN_R_15 = 20;
	// 21: Curtain_R_16
	public const int CURTAIN_R_16 = 21;
	// 22: Curtain_R_17
	public const int CURTAIN_R_17 = 22;
	// 23: Curtain_R_18
	public const int CURTAIN_R_18 = 23;
	// 24: WhiteFlush
	public const int BAR = 24;
	// 25: Curtain_L_09
	public const int CURTAIN_L_09 = 25;
	// 26: Curtain_L_08
	public const int CURTAIN_L_08 = 26;
	// 27: Curtain_L_07
	public const int CURTAIN_L_07 = 27;
	// 28: Curtain_L_06
	public const int CURTAIN_L_06 = 28;
	// 29: Curtain_L_05
	public const int CURTAIN_L_05 = 29;
	// 30: Curtain_L_04
	public const int CURTAIN_L_04 = 30;
	// 31: Curtain_L_03
	public const int CURTAIN_L_03 = 31;
	// 32: Curtain_L_02
	public const int CURTAIN_L_02 = 32;
	// 33: Curtain_L_01
	public const int CURTAIN_L_01 = 33;
	// 34: Curtain_R_09
	public const int CURTAIN_R_09 = 34;
	// 35: Curtain_R_08
	public const int CURTAIN_R_08 = 35;
	// 36: Curtain_R_07
	public const int CURTAIN_R_07 = 36;
	// 37: Curtain_R_06
	public const int CURTAIN_R_06 = 37;
	// 38: Curtain_R_05
	public const int CURTAIN_R_05 = 38;
	// 39: Curtain_R_04
	public const int CURTAIN_R_04 = 39;
	// 40: Curtain_R_03
	public const int CURTAIN_R_03 = 40;
	// 41: Curtain_R_02
	public const int CURTAIN_R_02 = 41;
	// 42: Curtain_R_01
	public const int CURTAIN_R_01 = 42;
	// 43: UpCurtain
	public const int CURTAIN_TOP = 43;
	// 44: CopyRight
	public const int COPYRIGHT = 44;
	// 45: btn_start
	public const int BTN_START = 45;
	// 46: startR
	public const int STARTR = 46;
	// 47: startL
	public const int STARTL = 47;
	// 48: start
	public const int START = 48;
	// 49: smileID
	public const int SMILEID = 49;
	// 50: ver
	public const int VER = 50;
	// 51: IDNum
	public const int IDNUM = 51;
	// 52: VerNum
	public const int VERNUM = 52;
	// 53: btn_takeover
	public const int BTN_TAKEOVER = 53;
	// 54: btn_inquiry
	public const int BTN_INQUIRY = 54;
	// 55: takeover
	public const int TAKEOVER = 55;
	// 56: inquiry
	public const int INQUIRY = 56;
}
