/// <summary>
/// Names indices 0 to 3; AeUnit_Bg uses the same four names with the same values.
/// </summary>
public class Aebg{
	// 0: bgBrown_1
	public const int BGBROWN_1 = 0;
	// 1: equip_listFrameL
	public const int LIST_FRAMEL = 1;
	// 2: equip_listFrameR
	public const int LIST_FRAMER = 2;
	// 3: equip_listPos
	public const int LISTPOS = 3;
}
