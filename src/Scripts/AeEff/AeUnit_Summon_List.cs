/// <summary>
/// Names the integers 0 through 44, one each with no gaps, for 45 entries in all. Entries 0 to 21
/// match Aeequip_list in name and value. From 22 on, the summon button, SX and MONEYLACK entries
/// come in, so later shared names shift: WEAPONNAME_TEXT is 31 here and 22 in Aeequip_list. The
/// three MONEYLACK parts run R, unsuffixed, then L at 26, 27 and 28. Numbered pairs put the higher
/// suffix first: EQUIPFRAME2 41 before EQUIPFRAME1 42, and WEAPON2 43 before WEAPON1 44.
/// </summary>
public class AeUnit_Summon_List{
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
	// 22: Summon_Button
	public const int SUMMONBUTTON = 22;
	// 23: Summon_Sxbutton
	public const int SX_SUMMONBUTTON = 23;
	// 24: string
	public const int SXCOIN_TEXT = 24;
	// 25: string
	public const int SXICON = 25;
	// 26: brownButton_black
	public const int MONEYLACK_BLACKR = 26;
	// 27: brownButton_black
	public const int MONEYLACK_BLACK = 27;
	// 28: brownButton_black
	public const int MONEYLACK_BLACKL = 28;
	// 29: summonButton_text
	public const int SUMMONMONEY_TEXT = 29;
	// 30: Summon_Button_text
	public const int SUMMONBUTTON_TEXT = 30;
	// 31: string
	public const int WEAPONNAME_TEXT = 31;
	// 32: string
	public const int EQUIPICON = 32;
	// 33: string
	public const int WEAPONREALITYNUM_TEXT = 33;
	// 34: string
	public const int CLASS_TITLE_TEXT = 34;
	// 35: string
	public const int CLASS_TEXT = 35;
	// 36: string
	public const int LEVELNUM_TEXT = 36;
	// 37: string
	public const int REALITYNUM_TEXT = 37;
	// 38: string
	public const int BRAVEHPNUM_TEXT = 38;
	// 39: string
	public const int BRAVENAME_TEXT = 39;
	// 40: string
	public const int TYPEICON = 40;
	// 41: equip_frame
	public const int EQUIPFRAME2 = 41;
	// 42: equip_frame
	public const int EQUIPFRAME1 = 42;
	// 43: equip_icon
	public const int WEAPON2 = 43;
	// 44: equip_icon
	public const int WEAPON1 = 44;
}
