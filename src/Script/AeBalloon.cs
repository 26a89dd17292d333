// ae定数一覧  Balloon.cs
// 編集しないで下さい
public class AeBalloon {

	/// <summary>
	/// Two separate groups: this one is numbered 0 to 4 and the next restarts at 0, so a value
	/// identifies an entry only within its own group.
	/// </summary>
	public const int POWER = 0;
	public const int THINK_L = 1;
	public const int THINK_R = 2;
	public const int NORMAL_L = 3;
	public const int NORMAL_R = 4;

	/// <summary>
	/// Second group, numbered 0 to 16 with no gaps.
	/// </summary>
	public const int BAL_NORMAL_S1L = 0;
	public const int BAL_NORMAL_S1R = 1;
	public const int BAL_NORMAL_S2 = 2;
	public const int BAL_NORMAL1L = 3;
	public const int BAL_NORMAL1R = 4;
	public const int BAL_NORMAL2 = 5;
	public const int BAL_THINK_S1L = 6;
	public const int BAL_THINK_S1R = 7;
	public const int BAL_THINK_S2 = 8;
	public const int BAL_THINK1L = 9;
	public const int BAL_THINK1R = 10;
	public const int BAL_THINK2 = 11;
	public const int BAL_POWER_SL = 12;
	public const int BAL_POWER_SR = 13;
	public const int BAL_POWERL = 14;
	public const int BAL_POWERR = 15;
	public const int TEXT = 16;

}
