/// <summary>
/// Names the integers 0 through 7. On each side the button comes just before its text: BROWNBUTTONL
/// is 4 and BLACKTEXTL is 5, then the R pair takes 6 and 7.
/// </summary>
public class AeSxCoinBuy_List_Button{
	// 0: brown
	public const int BROWN = 0;
	// 1: listLine
	public const int LISTLINE = 1;
	// 2: singleList_frameL
	public const int LIST_FRAMEL = 2;
	// 3: singleList_frameR
	public const int LIST_FRAMER = 3;
	// 4: brownButtonL
	public const int BROWNBUTTONL = 4;
	// 5: blackTextL
	public const int BLACKTEXTL = 5;
	// 6: brownButtonR
	public const int BROWNBUTTONR = 6;
	// 7: blackTextR
	public const int BLACKTEXTR = 7;
}
