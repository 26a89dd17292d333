/*
 * Names 0 to 15 for a pause popup with one yes button and a text.
 */
using UnityEngine;

public class AePause
{
    public const int BG = 0;				//背景
    public const int WINCORNER_1BL = 1;		//左下枠
    /// <summary>
    /// Its frame has fewer pieces than AeDialog's, so BROWN_3B is 11 here, not 13.
    /// </summary>
    public const int WINLINE_1BL = 2;
    public const int WINLINE_2L = 3;
    public const int WINCORNER_1TL = 4;
    public const int WINCORNER_1BR = 5;
    public const int WINLINE_1BR = 6;
    public const int WINLINE_2R = 7;
    public const int WINCORNER_1TR = 8;
    public const int WINLINE_1T = 9;
    public const int WINLINE_1B = 10;
    public const int BROWN_3B = 11;
    public const int BROWN_2 = 12;
    public const int BUTTONYES = 13;				//はいボタン
    public const int TEXTYES = 14;					//はい文字
    public const int PAUSETEXT = 15;				//ポップアップテキスト
}
