// ae定数一覧  Bargain_List.cs
// 編集しないで下さい
public class AeBargain_List {

	/// <summary>
	/// Indices run from 0 to 19 in one unbroken sequence, one value per named element, and no two
	/// constants share a value.
	/// </summary>
	public const int LISTCELL_1L = 0;
	public const int LISTCELL_1R = 1;
	public const int LISTCELL_2 = 2;
	public const int ICON_POS = 3;
	public const int DESCRIPT_TEXT = 4;
	public const int LISTNAME_TEXT = 5;
	public const int BUYBUTTON_POS = 6;
	public const int SXCOIN_TEXT = 7;
	public const int SXCOIN_X = 8;
	public const int SXICON = 9;
	public const int BUYBUTTON_TEXT = 10;
	public const int ADVIEWBUTTON_TEXT2 = 11;
	public const int ADVIEWBUTTON_TEXT1 = 12;
	public const int MONEYLACK_BLACKL = 13;
	public const int MONEYLACK_BLACK = 14;
	public const int MONEYLACK_BLACKR = 15;
	public const int BLACK = 16;
	public const int MINUTE = 17;
	public const int SECOND = 18;
	public const int COLON = 19;

}
