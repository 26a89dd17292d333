/// <summary>
/// Names the integers 0 through 9. Names such as GAUGEBASE, WHITE_2 and LV_TEXT also appear in
/// AeUnit_List with other values; GAUGEBASE is 0 here and 20 there.
/// </summary>
public class AeUnit_List_icon{
	// 0: gaugeBase
	public const int GAUGEBASE = 0;
	// 1: gaugeBar
	public const int GAUGEBAR = 1;
	// 2: gaugeFrame
	public const int GAUGEFRAME = 2;
	// 3: braveHPBar_text
	public const int BRAVEHPBAR_TEXT = 3;
	// 4: siro_2
	public const int WHITE_2 = 4;
	// 5: Siro_1
	public const int WHITE_1 = 5;
	// 6: star_1&2
	public const int STAR_1 = 6;
	// 7: button_07_text_Lv
	public const int LV_TEXT = 7;
	// 8: button_07_texwindow1_1
	public const int LEVELNUM_TEXT = 8;
	// 9: button_07_realitnum
	public const int REALITYNUM_TEXT = 9;
}
