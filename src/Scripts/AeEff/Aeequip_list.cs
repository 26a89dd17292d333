/// <summary>
/// Values 0 to 31 are the base status run. AeUnit_Summon_List keeps 0 to 21 unchanged,
/// AeUnit_UnSummon_List adds one and AeUnit_List adds five. The black parts at 34 to 36 run left,
/// centre, right, the reverse of the right-first order in the summon list. The values run 0 to 36.
/// </summary>
public class Aeequip_list{
	// 0: listcell_1L
	public const int LISTCELL_1L = 0;
	// 1: listcell_1R
	public const int LISTCELL_1R = 1;
	// 2: listcell_2
	public const int LISTCELL_2 = 2;
	// 3: status_list
	public const int STAR_2 = 3;
	// 4: status_list
	public const int COLON36_BLACK_1 = 4;
	// 5: status_list
	public const int BRAVEHP_TEXT = 5;
	// 6: status_list
	public const int ICON_BUTTON = 6;
	// 7: status_list
	public const int COLON40_GREEN = 7;
	// 8: status_list
	public const int COLON40_RED = 8;
	// 9: status_list
	public const int SEARCHPOWERICON = 9;
	// 10: status_list
	public const int SEARCHPOWER_TEXT = 10;
	// 11: status_list
	public const int COMBATPOWERICON = 11;
	// 12: status_list
	public const int COMBATPOWER_TEXT = 12;
	// 13: status_list
	public const int CHARA_POS = 13;
	// 14: string
	public const int ICONMARK = 14;
	// 15: string
	public const int GAUGEBASE = 15;
	// 16: string
	public const int GAUGEBAR = 16;
	// 17: string
	public const int GAUGEFRAME = 17;
	// 18: string
	public const int WHITE_2 = 18;
	// 19: string
	public const int WHITE_1 = 19;
	// 20: string
	public const int STAR_1 = 20;
	// 21: string
	public const int LV_TEXT = 21;
	// 22: string
	public const int WEAPONNAME_TEXT = 22;
	// 23: string
	public const int EQUIPICON = 23;
	// 24: string
	public const int WEAPONREALITYNUM_TEXT = 24;
	// 25: string
	public const int CLASS_TITLE_TEXT = 25;
	// 26: string
	public const int CLASS_TEXT = 26;
	// 27: string
	public const int LEVELNUM_TEXT = 27;
	// 28: string
	public const int REALITYNUM_TEXT = 28;
	// 29: string
	public const int BRAVEHPNUM_TEXT = 29;
	// 30: string
	public const int BRAVENAME_TEXT = 30;
	// 31: string
	public const int TYPEICON = 31;
	// 32: BrownButton_01
	public const int EQUIPBUTTONBUTTON = 32;
	// 33: BrownButton_01
	public const int EQUIPBUTTON_TEXT = 33;
	// 34: Button_01_blackL
	public const int BUTTON_BLACKL = 34;
	// 35: Button_01_black
	public const int BUTTON_BLACK = 35;
	// 36: Button_01_blackR
	public const int BUTTON_BLACKR = 36;
}
