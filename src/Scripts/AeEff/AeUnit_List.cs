/// <summary>
/// Indices 0 to 49. FRAMESELECT at 3 to 6 and SORTIE at 7 push the shared status run to 8 to 36.
/// That run is five above Aeequip_list 3 to 31, for example CHARA_POS 13 + 5 = 18. It is four above
/// AeUnit_UnSummon_List. Entries 37 to 49 belong only to this class. The withdraw blacks list R
/// before L.
/// </summary>
public class AeUnit_List{
	// 0: listcell_1L
	public const int LISTCELL_1L = 0;
	// 1: listcell_1R
	public const int LISTCELL_1R = 1;
	// 2: listcell_2
	public const int LISTCELL_2 = 2;
	// 3: frameSelectBL
	public const int FRAMESELECTBL = 3;
	// 4: frameSelectTL
	public const int FRAMESELECTTL = 4;
	// 5: frameSelectBR
	public const int FRAMESELECTBR = 5;
	// 6: frameSelectTR
	public const int FRAMESELECTTR = 6;
	// 7: sortie
	public const int SORTIE = 7;
	// 8: status_list
	public const int STAR_2 = 8;
	// 9: status_list
	public const int COLON36_BLACK_1 = 9;
	// 10: status_list
	public const int BRAVEHP_TEXT = 10;
	// 11: status_list
	public const int ICON_BUTTON = 11;
	// 12: status_list
	public const int COLON40_GREEN = 12;
	// 13: status_list
	public const int COLON40_RED = 13;
	// 14: status_list
	public const int SEARCHPOWERICON = 14;
	// 15: status_list
	public const int SEARCHPOWER_TEXT = 15;
	// 16: status_list
	public const int COMBATPOWERICON = 16;
	// 17: status_list
	public const int COMBATPOWER_TEXT = 17;
	// 18: status_list
	public const int CHARA_POS = 18;
	// 19: string
	public const int ICONMARK = 19;
	// 20: string
	public const int GAUGEBASE = 20;
	// 21: string
	public const int GAUGEBAR = 21;
	// 22: string
	public const int GAUGEFRAME = 22;
	// 23: string
	public const int WHITE_2 = 23;
	// 24: string
	public const int WHITE_1 = 24;
	// 25: string
	public const int STAR_1 = 25;
	// 26: string
	public const int LV_TEXT = 26;
	// 27: string
	public const int WEAPONNAME_TEXT = 27;
	// 28: string
	public const int EQUIPICON = 28;
	// 29: string
	public const int WEAPONREALITYNUM_TEXT = 29;
	// 30: string
	public const int CLASS_TITLE_TEXT = 30;
	// 31: string
	public const int CLASS_TEXT = 31;
	// 32: string
	public const int LEVELNUM_TEXT = 32;
	// 33: string
	public const int REALITYNUM_TEXT = 33;
	// 34: string
	public const int BRAVEHPNUM_TEXT = 34;
	// 35: string
	public const int BRAVENAME_TEXT = 35;
	// 36: string
	public const int TYPEICON = 36;
	// 37: Button_06
	public const int SKILLBUTTON = 37;
	// 38: SkillPlate
	public const int SKILLPLATE_01 = 38;
	// 39: Skill_On
	public const int SKILL_ON = 39;
	// 40: skillBlack
	public const int SKILLBLACK = 40;
	// 41: blackBar
	public const int BLACK = 41;
	// 42: blueBar
	public const int BLUE = 42;
	// 43: withdrawButton
	public const int WITHDRAWBUTTON = 43;
	// 44: brownButton_blackR
	public const int BROWNBUTTON_BLACKR = 44;
	// 45: brownButton_blackL
	public const int BROWNBUTTON_BLACKL = 45;
	// 46: withdrawButton_text
	public const int WITHDRAWBUTTON_TEXT = 46;
	// 47: string
	public const int RESURRECTEXT = 47;
	// 48: Button_01
	public const int WEAPONBUTTON = 48;
	// 49: Button_01
	public const int WEAPONBUTTON_TEXT = 49;
}
