/*
 * Names 0 to 7 for one menu list button, matching AeLanguage_List value for value; the pressed
 * pieces run R, C, L.
 */
using UnityEngine;

public class AeMenu_List
{
    public const int BUTTON_L = 0;         //ボタン
    public const int BUTTON_C = 1;
    public const int BUTTON_R = 2;
    public const int LISTBUTTON_TEXT = 3;
    public const int BUTTONBLACKR = 4;     //押し状態
    public const int BUTTONBLACKC = 5;
    public const int BUTTONBLACKL = 6;
    public const int BUTTONTAPAREA = 7;
}
