/// <summary>
/// SORTIE at 3 shifts the shared run one above Aeequip_list and AeUnit_Summon_List: STAR_2 is 4 and
/// TYPEICON is 32, against 3 and 31. The equipment entries 33 to 36 keep the summon list's order
/// but sit eight lower. BLACK and BLUE are 37 and 38 here and 41 and 42 in AeUnit_List. The values
/// run 0 to 44.
/// </summary>
public class AeUnit_UnSummon_List{
	// 0: listcell_1L
	public const int LISTCELL_1L = 0;
	// 1: listcell_1R
	public const int LISTCELL_1R = 1;
	// 2: listcell_2
	public const int LISTCELL_2 = 2;
	// 3: sortie
	public const int SORTIE = 3;
	// 4: status_list
	public const int STAR_2 = 4;
	// 5: status_list
	public const int COLON36_BLACK_1 = 5;
	// 6: status_list
	public const int BRAVEHP_TEXT = 6;
	// 7: status_list
	public const int ICON_BUTTON = 7;
	// 8: status_list
	public const int COLON40_GREEN = 8;
	// 9: status_list
	public const int COLON40_RED = 9;
	// 10: status_list
	public const int SEARCHPOWERICON = 10;
	// 11: status_list
	public const int SEARCHPOWER_TEXT = 11;
	// 12: status_list
	public const int COMBATPOWERICON = 12;
	// 13: status_list
	public const int COMBATPOWER_TEXT = 13;
	// 14: status_list
	public const int CHARA_POS = 14;
	// 15: string
	public const int ICONMARK = 15;
	// 16: string
	public const int GAUGEBASE = 16;
	// 17: string
	public const int GAUGEBAR = 17;
	// 18: string
	public const int GAUGEFRAME = 18;
	// 19: string
	public const int WHITE_2 = 19;
	// 20: string
	public const int WHITE_1 = 20;
	// 21: string
	public const int STAR_1 = 21;
	// 22: string
	public const int LV_TEXT = 22;
	// 23: string
	public const int WEAPONNAME_TEXT = 23;
	// 24: string
	public const int EQUIPICON = 24;
	// 25: string
	public const int WEAPONREALITYNUM_TEXT = 25;
	// 26: string
	public const int CLASS_TITLE_TEXT = 26;
	// 27: string
	public const int CLASS_TEXT = 27;
	// 28: string
	public const int LEVELNUM_TEXT = 28;
	// 29: string
	public const int REALITYNUM_TEXT = 29;
	// 30: string
	public const int BRAVEHPNUM_TEXT = 30;
	// 31: string
	public const int BRAVENAME_TEXT = 31;
	// 32: string
	public const int TYPEICON = 32;
	// 33: equip_frame
	public const int EQUIPFRAME2 = 33;
	// 34: equip_frame
	public const int EQUIPFRAME1 = 34;
	// 35: equip_icon
	public const int WEAPON2 = 35;
	// 36: equip_icon
	public const int WEAPON1 = 36;
	// 37: blackBar
	public const int BLACK = 37;
	// 38: blueBar
	public const int BLUE = 38;
	// 39: return_buttonButton
	public const int RETURNBUTTONBUTTON = 39;
	// 40: string
	public const int PLUS = 40;
	// 41: string
	public const int POPULAR_ICON = 41;
	// 42: string
	public const int RESURRECTEXT = 42;
	// 43: string
	public const int RETURNBONUSNUM_TEXT = 43;
	// 44: string
	public const int RETURNBUTTON_TEXT = 44;
}
