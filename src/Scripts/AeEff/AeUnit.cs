/// <summary>
/// Names the integers 0 through 22, one each with no gaps. Each of the three button groups holds a
/// base entry, then its _SELECT at the next index and its _TEXT after that: LISTBUTTON 1, 2, 3;
/// SUMMONBUTTON 4, 5, 6; RETURNBUTTON 16, 17, 18. SECOND at 9 comes before MINUTE at 10, and
/// LISTLINE_R at 21 comes before LISTLINE_L at 22.
/// </summary>
public class AeUnit{
	// 0: bgBrown_1
	public const int BGBROWN_1 = 0;
	// 1: ListButton_01
	public const int LISTBUTTON = 1;
	// 2: ListButton_01
	public const int LISTBUTTON_SELECT = 2;
	// 3: ListButton_01
	public const int LISTBUTTON_TEXT = 3;
	// 4: Summon_Button_01
	public const int SUMMONBUTTON = 4;
	// 5: Summon_Button_01
	public const int SUMMONBUTTON_SELECT = 5;
	// 6: Summon_Button_01
	public const int SUMMONBUTTON_TEXT = 6;
	// 7: listUpdate_02
	public const int LISTUPDATE_FRAME = 7;
	// 8: listUpdate_02
	public const int COLON = 8;
	// 9: listUpdate_02
	public const int SECOND = 9;
	// 10: listUpdate_02
	public const int MINUTE = 10;
	// 11: listUpdate_02
	public const int LISTUPDATE_TEXT = 11;
	// 12: quickSort_1
	public const int QUICKBUTTON = 12;
	// 13: quickSort_1
	public const int QUICKBUTTON_TEXT = 13;
	// 14: string
	public const int SXCOIN_TEXT = 14;
	// 15: string
	public const int SXICON = 15;
	// 16: ListButton_02
	public const int RETURNBUTTON = 16;
	// 17: ListButton_02
	public const int RETURNBUTTON_SELECT = 17;
	// 18: ListButton_02
	public const int RETURNBUTTON_TEXT = 18;
	// 19: Sort
	public const int SORTBUTTON = 19;
	// 20: Sort
	public const int SORT_TEXT = 20;
	// 21: listline
	public const int LISTLINE_R = 21;
	// 22: listlineL
	public const int LISTLINE_L = 22;
}
