// ae定数一覧  Common_Bar.cs
// 編集しないで下さい
public class AeCommon_Bar {

	/// <summary>
	/// Eleven indices, 0 to 10, with no value repeated.
	/// </summary>
	public const int BGBROWN = 0;
	public const int POPULAR_ICON = 1;
	public const int LISTLINE_4 = 2;
	public const int LISTLINE_3 = 3;
	public const int LISTLINE_2 = 4;
	public const int LISTLINE_1 = 5;
	public const int POPULARCOUNT = 6;
	public const int CHARGE_ICON = 7;
	public const int CHARGECOUNT = 8;
	public const int MONEY_ICON = 9;
	public const int MONEYCOUNT = 10;

}
