// ae定数一覧  Curtan.cs
// 編集しないで下さい
public class AeCurtan {

	/// <summary>
	/// Five indices, 0 to 4, listed in value order from END to START.
	/// </summary>
	public const int END = 0;
	public const int CLOSE = 1;
	public const int OPEN = 2;
	public const int LOOP = 3;
	public const int START = 4;

	/// <summary>
	/// A second group restarting at 0. Each side's nine pieces run from 09 down to 01 as the value
	/// rises: left side 0 to 8, right side 9 to 17, then CURTAIN_TOP at 18.
	/// </summary>
	public const int CURTAIN_L_09 = 0;
	public const int CURTAIN_L_08 = 1;
	public const int CURTAIN_L_07 = 2;
	public const int CURTAIN_L_06 = 3;
	public const int CURTAIN_L_05 = 4;
	public const int CURTAIN_L_04 = 5;
	public const int CURTAIN_L_03 = 6;
	public const int CURTAIN_L_02 = 7;
	public const int CURTAIN_L_01 = 8;
	public const int CURTAIN_R_09 = 9;
	public const int CURTAIN_R_08 = 10;
	public const int CURTAIN_R_07 = 11;
	public const int CURTAIN_R_06 = 12;
	public const int CURTAIN_R_05 = 13;
	public const int CURTAIN_R_04 = 14;
	public const int CURTAIN_R_03 = 15;
	public const int CURTAIN_R_02 = 16;
	public const int CURTAIN_R_01 = 17;
	public const int CURTAIN_TOP = 18;

}
