/*
 * Declares int constants that give each value from 0 to 44 one name, covering window frame pieces,
 * buttons and several stat rows. Every constant is implicitly static and is compiled into the code
 * that uses it. Callers read AeDialog.BG without an instance, and a changed value only reaches
 * callers once they are rebuilt.
 */
using UnityEngine;

public class AeDialog
{
    /// <summary>
    /// Values 0 to 19 match AeGacha_Dialog, AeLevelUp_Dialog and AeMail_Dialog name for name, so
    /// all four classes give the same number for these names; from 20 on each class numbers its own
    /// content.
    /// </summary>
    public const int BG = 0;
    public const int WINCORNER_1BL = 1;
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
    public const int BROWN_3B = 13;
    public const int BROWN_2 = 14;
    public const int BROWN_3T = 15;
    public const int DECIDEBUTTON = 16;
    public const int DECIDEBUTTON_TEXT = 17;
    public const int BACKBUTTON = 18;
    public const int BACKBUTTON_TEXT = 19;

    public const int CONFIRM_TEXT = 20;
    /// <summary>
    /// Each stat row runs percent, number, title, then line, for example 28 to 31 here.
    /// </summary>
    public const int LINE_5 = 21;

    public const int ARROW = 22;
    public const int POPULARPOINTNUM_AFTER = 23;
    public const int POPULARPOINTNUM_TEXT = 24;
    public const int PLUS = 25;
    public const int POPULARICON = 26;
    public const int LINE_4 = 27;

    public const int SKILLUSEPERCENT_TEXT = 28;
    public const int SKILLUSENUM_TEXT = 29;
    public const int SKILLUSETITLE_TEXT = 30;
    public const int LINE_3 = 31;

    public const int PEOPLEPERCENT_TEXT = 32;
    public const int PEOPLENUM_TEXT = 33;
    public const int STRATEGYTITLE_TEXT = 34;
    public const int LINE_2 = 35;

    public const int TIMEPERCENT_TEXT = 36;
    public const int TIMENUM_TEXT = 37;
    public const int TIMETITLE_TEXT = 38;
    public const int LINE_1 = 39;

    public const int MUSOUPERCENT_TEXT = 40;
    public const int MUSOUNUM_TEXT = 41;
    public const int MUSOUTITLE_TEXT = 42;
    public const int AGAINBONUS = 43;
    public const int FLOORBACKTITLE = 44;
	

}
