/// <summary>
/// Names the integers 0 through 61, one each, with no gaps or repeats, for 62 entries in all. The
/// window parts take 0 to 9 and the decide button takes 10 and 11. The COLON40_WHITE entries run in
/// falling suffix order, with COLON40_WHITE4 at 12 and COLON40_WHITE1 at 15. In the text range 16
/// to 23, each value entry comes just before its title, as DESCRIPT_TEXT 16 then DESCRIPTTITLE_TEXT
/// 17. Each DOWN_ entry sits one below its UP_ partner, as DOWN_HP 55 and UP_HP 56. Names shared
/// with AeUnit_List differ in value: STAR_2 is 28 here and 8 there.
/// </summary>
public class AeStatus{
	// 0: bg
	public const int BG = 0;
	// 1: windowWin_01
	public const int WINCORNER_BL = 1;
	// 2: windowWin_01
	public const int WINCORNER_BR = 2;
	// 3: windowWin_01
	public const int WINCORNER_TR = 3;
	// 4: windowWin_01
	public const int WINCORNER_TL = 4;
	// 5: windowWin_01
	public const int WINLINE_B = 5;
	// 6: windowWin_01
	public const int WINLINE_T = 6;
	// 7: windowWin_01
	public const int WINLINE_R = 7;
	// 8: windowWin_01
	public const int WINLINE_L = 8;
	// 9: windowWin_01
	public const int BROWN_C = 9;
	// 10: Button_03
	public const int DECIDEBUTTON = 10;
	// 11: Button_03
	public const int DECIDEBUTTON_TEXT = 11;
	// 12: Button_092siro1
	public const int COLON40_WHITE4 = 12;
	// 13: Button_092siro1
	public const int COLON40_WHITE3 = 13;
	// 14: Button_092siro1
	public const int COLON40_WHITE2 = 14;
	// 15: Button_092siro1
	public const int COLON40_WHITE1 = 15;
	// 16: string
	public const int DESCRIPT_TEXT = 16;
	// 17: string
	public const int DESCRIPTTITLE_TEXT = 17;
	// 18: string
	public const int POWERNUM_TEXT = 18;
	// 19: string
	public const int POWERTITLE_TEXT = 19;
	// 20: string
	public const int SKILLTYPE_TEXT = 20;
	// 21: string
	public const int SKILLTYPETITLE_TEXT = 21;
	// 22: string
	public const int SKILLNAME_TEXT = 22;
	// 23: string
	public const int SKILLTITLE_TEXT = 23;
	// 24: SkillPlate
	public const int SKILLPLATE_01 = 24;
	// 25: status_list
	public const int LISTCELL_1L = 25;
	// 26: status_list
	public const int LISTCELL_1R = 26;
	// 27: status_list
	public const int LISTCELL_2 = 27;
	// 28: status_list
	public const int STAR_2 = 28;
	// 29: status_list
	public const int COLON36_BLACK_1 = 29;
	// 30: status_list
	public const int BRAVEHP_TEXT = 30;
	// 31: status_list
	public const int ICON_BUTTON = 31;
	// 32: status_list
	public const int COLON40_GREEN = 32;
	// 33: status_list
	public const int COLON40_RED = 33;
	// 34: status_list
	public const int DOWN_SEARCHPOWER = 34;
	// 35: status_list
	public const int UP_SEARCHPOWER = 35;
	// 36: status_list
	public const int SEARCHPOWERICON = 36;
	// 37: status_list
	public const int SEARCHPOWER_TEXT = 37;
	// 38: status_list
	public const int DOWN_COMBATPOWER = 38;
	// 39: status_list
	public const int UP_COMBATPOWER = 39;
	// 40: status_list
	public const int COMBATPOWERICON = 40;
	// 41: status_list
	public const int COMBATPOWER_TEXT = 41;
	// 42: status_list
	public const int CHARA_POS = 42;
	// 43: status_list
	public const int WHITE_2 = 43;
	// 44: status_list
	public const int EQUIPFRAME2 = 44;
	// 45: status_list
	public const int EQUIPFRAME1 = 45;
	// 46: status_list
	public const int STAR_1 = 46;
	// 47: status_list
	public const int LV_TEXT = 47;
	// 48: status_list
	public const int WEAPONNAME_TEXT = 48;
	// 49: status_list
	public const int EQUIPICON = 49;
	// 50: status_list
	public const int WEAPONREALITYNUM_TEXT = 50;
	// 51: status_list
	public const int CLASS_TITLE_TEXT = 51;
	// 52: status_list
	public const int CLASS_TEXT = 52;
	// 53: status_list
	public const int LEVELNUM_TEXT = 53;
	// 54: status_list
	public const int REALITYNUM_TEXT = 54;
	// 55: status_list
	public const int DOWN_HP = 55;
	// 56: status_list
	public const int UP_HP = 56;
	// 57: status_list
	public const int BRAVEHPNUM_TEXT = 57;
	// 58: status_list
	public const int BRAVENAME_TEXT = 58;
	// 59: status_list
	public const int TYPEICON = 59;
	// 60: status_list
	public const int WEAPON2 = 60;
	// 61: status_list
	public const int WEAPON1 = 61;
}
