/*
 * Names 0 to 3 for a shop list background and its two frame pieces.
 */
using UnityEngine;

public class AeShop_Bg
{

    public const int BGBROWN_1 = 0;		//背景
    public const int LIST_FRAMEL = 1;			//ブラウン枠
    public const int LIST_FRAMER = 2;			//ブラウン枠
    public const int LISTPOS = 3;			//縞々テクスチャ	
	
	

}
