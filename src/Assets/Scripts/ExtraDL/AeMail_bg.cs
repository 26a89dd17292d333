using UnityEngine;

/// <summary>
/// Values run from 0 to 6 with no gaps. The frame corners take 3 to 6 here and 1 to 4 in
/// AeQuest_Bg, in the same corner order.
/// </summary>
public class AeMail_bg
{
	public const int BGBROWN_1 = 0;			//縞々テクスチャ		
	public const int LISTPOS = 1;			//リスト			
	public const int NOT_TEXT = 2;			//メールがない文		
	public const int LIST_FRAMEBL = 3;		//ブラウン枠			
	public const int LIST_FRAMETL = 4;		//ブラウン枠			
	public const int LIST_FRAMEBR = 5;		//ブラウン枠			
	public const int LIST_FRAMETR = 6;		//ブラウン枠	
	
	

}
