// ae定数一覧  Connection.cs
// 編集しないで下さい
public class AeConnection {

	/// <summary>
	/// Seven indices, 0 to 6; the R dots come before the L dots.
	/// </summary>
	public const int MOJ_DOT_R1 = 0;
	public const int MOJ_DOT_R2 = 1;
	public const int MOJ_DOT_R3 = 2;
	public const int MOJ_DOT_L1 = 3;
	public const int MOJ_DOT_L2 = 4;
	public const int MOJ_DOT_L3 = 5;
	public const int MOJ_CONNECT = 6;

}
