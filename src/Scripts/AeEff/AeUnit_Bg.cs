/// <summary>
/// Names indices 0 to 3, using the same names and values as Aebg.
/// </summary>
public class AeUnit_Bg{
	// 0: BgBrown1
	public const int BGBROWN_1 = 0;
	// 1: List_FrameL
	public const int LIST_FRAMEL = 1;
	// 2: List_FrameR
	public const int LIST_FRAMER = 2;
	// 3: ListPos
	public const int LISTPOS = 3;
}
