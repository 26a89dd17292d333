/*
 * Names 0 to 5; the frame corners go BL, TL, BR, TR, and the list slot comes last.
 */
using UnityEngine;

public class AeQuest_Bg
{
    public const int BGBROWN_1 = 0;			//縞々テクスチャ
    public const int LIST_FRAMEBL = 1;			//ブラウン枠
    public const int LIST_FRAMETL = 2;			//ブラウン枠
    public const int LIST_FRAMEBR = 3;			//ブラウン枠
    public const int LIST_FRAMETR = 4;			//ブラウン枠
    public const int LISTPOS = 5;			//縞々テクスチャ	
	
	

}
