/// <summary>
/// Names two indices: BGBROWN_1 is 0 and SXLISTPOS is 1.
/// </summary>
public class AeSxCoinBuy_List_Bg{
	// 0: bgBrown_1
	public const int BGBROWN_1 = 0;
	// 1: sxListPos
	public const int SXLISTPOS = 1;
}
