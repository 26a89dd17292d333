/*
 * Names the values 0 to 20 for a language change confirm dialog with a frame, decide and back
 * buttons, and two texts.
 */
using UnityEngine;

public class AeLanguage_Dialog
{
    public const int BG = 0;				//言語板の各サイズ背景
    /// <summary>
    /// The frame order matches AeID_Move, but with no BROWN_3T the decide button is 15 rather than
    /// 16.
    /// </summary>
    public const int WINCORNER_1BL = 1;		//茶色縁左下
    public const int WINLINE_1BL = 2;
    public const int WINLINE_2L = 3;
    public const int WINLINE_1TL = 4;
    public const int WINCORNER_1TL = 5;
    public const int WINCORNER_1BR = 6;
    public const int WINLINE_1BR = 7;
    public const int WINLINE_2R = 8;
    public const int WINLINE_1TR = 9;
    public const int WINCORNER_1TR = 10;
    public const int WINLINE_1T = 11;
    public const int WINLINE_1B = 12;
    public const int BROWN_3B = 13;			//ウインドウ背景
    public const int BROWN_2 = 14;
    public const int DECIDEBUTTON = 15;				//決定ボタン
    public const int DECIDEBUTTON_TEXT = 16;
    public const int BACKBUTTON = 17;				//戻るボタン
    public const int BACKBUTTON_TEXT = 18;
    public const int CONFIRM_INFO_TEXT = 19;		//賢認メール送ったかどうかお知らせする文
    public const int CONFIRM_TEXT = 20;				//言語切り替え時の賢認文
}
