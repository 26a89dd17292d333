/// <summary>
/// Names the integers 0 through 44, one per constant with no gaps or repeats, so there are 45
/// entries and 44 is the highest value. The window parts take 0 to 15 and the two Button_03 pairs
/// take 16 to 19. Each Button_02_brown20 button is followed by its text entries, with TEXT2 always
/// one below TEXT1; for example, SORTBUTTON_HP is 32, SORTBUTTON_HP_TEXT2 is 33 and
/// SORTBUTTON_HP_TEXT1 is 34. Shared names do not share values across classes: WINLINE_1TL is 3
/// here but 4 in AeSound.
/// </summary>
public class AeSort_Dialog{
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
	// 16: Button_03
	public const int DECIDEBUTTON = 16;
	// 17: Button_03
	public const int DECIDEBUTTON_TEXT = 17;
	// 18: Button_03
	public const int BACKBUTTON = 18;
	// 19: Button_03
	public const int BACKBUTTON_TEXT = 19;
	// 20: Button_02_brown20
	public const int SORTBUTTON_SORTIE = 20;
	// 21: Button_02_brown20
	public const int SORTBUTTON_SORTIE_ALLTEXT2 = 21;
	// 22: Button_02_brown20
	public const int SORTBUTTON_SORTIE_ALLTEXT1 = 22;
	// 23: Button_02_brown20
	public const int SORTBUTTON_SORTIE_TEXT2 = 23;
	// 24: Button_02_brown20
	public const int SORTBUTTON_SORTIE_TEXT1 = 24;
	// 25: Button_02_brown20
	public const int SORTBUTTON_SWITCH = 25;
	// 26: Button_02_brown20
	public const int SORTBUTTON_SWITCH_DOWNTEXT2 = 26;
	// 27: Button_02_brown20
	public const int SORTBUTTON_SWITCH_DOWNTEXT1 = 27;
	// 28: Button_02_brown20
	public const int SORTBUTTON_SWITCH_UPTEXT2 = 28;
	// 29: Button_02_brown20
	public const int SORTBUTTON_SWITCH_UPTEXT1 = 29;
	// 30: windowWin_01
	public const int WINLINE_3_2 = 30;
	// 31: windowWin_01
	public const int WINLINE_3_1 = 31;
	// 32: Button_02_brown20
	public const int SORTBUTTON_HP = 32;
	// 33: Button_02_brown20
	public const int SORTBUTTON_HP_TEXT2 = 33;
	// 34: Button_02_brown20
	public const int SORTBUTTON_HP_TEXT1 = 34;
	// 35: Button_02_brown20
	public const int SORTBUTTON_ATTACK = 35;
	// 36: Button_02_brown20
	public const int SORTBUTTON_ATTACK_TEXT2 = 36;
	// 37: Button_02_brown20
	public const int SORTBUTTON_ATTACK_TEXT1 = 37;
	// 38: Button_02_brown20
	public const int SORTBUTTON_RARITY = 38;
	// 39: Button_02_brown20
	public const int SORTBUTTON_RARITY_TEXT2 = 39;
	// 40: Button_02_brown20
	public const int SORTBUTTON_RARITY_TEXT1 = 40;
	// 41: Button_02_brown20
	public const int SORTBUTTON_LV = 41;
	// 42: Button_02_brown20
	public const int SORTBUTTON_LV_TEXT2 = 42;
	// 43: Button_02_brown20
	public const int SORTBUTTON_LV_TEXT1 = 43;
	// 44: string
	public const int RETURNTITLE = 44;
}
