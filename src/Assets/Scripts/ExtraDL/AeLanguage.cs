/*
 * Names the values 0 to 29 for a language options screen: frame, back button, scrolling language
 * list, and the box showing the current and selected language.
 */
using UnityEngine;

public class AeLanguage
{
    /// <summary>
    /// Frame values 0 to 15 match AeDialog's; there is no decide button, so BACKBUTTON takes 16,
    /// where AeDialog has DECIDEBUTTON.
    /// </summary>
    public const int BG = 0;				//各サイズ背景
    public const int WINCORNER_1BL = 1;		//茶色縁左下
    public const int WINCORNER_1TL = 2;
    public const int WINLINE_1TL = 3;
    public const int WINLINE_2L = 4;
    public const int WINLINE_1BL = 5;
    public const int WINCORNER_1BR = 6;
    public const int WINCORNER_1TR = 7;
    public const int WINLINE_1TR = 8;
    public const int WINLINE_2R = 9;
    public const int WINLINE_1T = 10;
    public const int WINLINE_1BR = 11;
    public const int WINLINE_1B = 12;
    public const int BROWN_3B = 13;			//ウインドウ背景
    public const int BROWN_2 = 14;
    public const int BROWN_3T = 15;
    public const int BACKBUTTON = 16;				//戻るボタン
    public const int BACKBUTTON_TEXT = 17;
    public const int LANGUAGELISTPOS = 18;			//言語リスト
    public const int SCROLLBASE = 19;				//スクロール
    public const int SCROLLBAR = 20;
    public const int SCROLLARROWB = 21;
    public const int SCROLLARROWT = 22;
    /// <summary>
    /// The box lines go 3B, 4R, 4L, 3T at 23 to 26.
    /// </summary>
    public const int BOXLINE_3B = 23;				//選択後、新規言語文、言語枠
    public const int BOXLINE_4R = 24;
    public const int BOXLINE_4L = 25;
    public const int BOXLINE_3T = 26;
    public const int NOWLANGUAGE_TEXT = 27;
    public const int SELECTLANGUAGE_TEXT = 28;
    public const int OPTIONTITLE = 29;		//選択言語
}
