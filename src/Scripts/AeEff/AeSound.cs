/// <summary>
/// Names the integers 0 through 34, one each, with no gaps or repeats. The window parts fill 0 to
/// 15 in a different order from AeSort_Dialog, so WINLINE_1BL is 2 here but 5 there. Each sound
/// button is followed by its _BLACK entry at the next index, so SEONBUTTON is 20 and
/// SEONBUTTON_BLACK is 21. The text entries put OFF before ON: SEOFFBUTTON_TEXT is 30 and
/// SEONBUTTON_TEXT is 31, the reverse of the button order.
/// </summary>
public class AeSound{
	// 0: bg
	public const int BG = 0;
	// 1: windowWin_01
	public const int WINCORNER_1BL = 1;
	// 2: windowWin_01
	public const int WINLINE_1BL = 2;
	// 3: windowWin_01
	public const int WINLINE_2L = 3;
	// 4: windowWin_01
	public const int WINLINE_1TL = 4;
	// 5: windowWin_01
	public const int WINCORNER_1TL = 5;
	// 6: windowWin_01
	public const int WINCORNER_1BR = 6;
	// 7: windowWin_01
	public const int WINLINE_1BR = 7;
	// 8: windowWin_01
	public const int WINLINE_2R = 8;
	// 9: windowWin_01
	public const int WINLINE_1TR = 9;
	// 10: windowWin_01
	public const int WINCORNER_1TR = 10;
	// 11: windowWin_01
	public const int WINLINE_1T = 11;
	// 12: windowWin_01
	public const int WINLINE_1B = 12;
	// 13: windowWin_01
	public const int BROWN_3B = 13;
	// 14: windowWin_01
	public const int BROWN_2 = 14;
	// 15: windowWin_01
	public const int BROWN_3T = 15;
	// 16: button_1
	public const int DECIDEBUTTON = 16;
	// 17: button_1
	public const int DECIDEBUTTON_TEXT = 17;
	// 18: button_1
	public const int BACKBUTTON = 18;
	// 19: button_1
	public const int BACKBUTTON_TEXT = 19;
	// 20: SoundButton
	public const int SEONBUTTON = 20;
	// 21: SoundButton
	public const int SEONBUTTON_BLACK = 21;
	// 22: SoundButton
	public const int SEOFFBUTTON = 22;
	// 23: SoundButton
	public const int SEOFFBUTTON_BLACK = 23;
	// 24: SoundButton
	public const int BGMONBUTTON = 24;
	// 25: SoundButton
	public const int BGMONBUTTON_BLACK = 25;
	// 26: SoundButton
	public const int BGMOFFBUTTON = 26;
	// 27: SoundButton
	public const int BGMOFFBUTTON_BLACK = 27;
	// 28: SoundButton
	public const int SE_TEXT = 28;
	// 29: SoundButton
	public const int BGM_TEXT = 29;
	// 30: SoundButton
	public const int SEOFFBUTTON_TEXT = 30;
	// 31: SoundButton
	public const int SEONBUTTON_TEXT = 31;
	// 32: SoundButton
	public const int BGMOFFBUTTON_TEXT = 32;
	// 33: SoundButton
	public const int BGMONBUTTON_TEXT = 33;
	// 34: string
	public const int SOUNDTITLE = 34;
}
