/*
 * Defines named integer constants, one group per class, and each group numbers its names from 0
 * upward with no gaps. Each class therefore maps its names onto positions 0 to count minus 1 of an
 * ordered collection of its own. There are no methods and no state; callers read values as
 * ClassName.NAME and depend on the numbering matching whatever they index. Classes starting with
 * Atlas list names in ordinal alphabetical order, while the Ae-prefixed classes follow fixed
 * orders of their own. The same name often has different values in different classes, so a value
 * means nothing without its class.
 */
using UnityEngine;

/// <summary>
/// Eighteen constants, 0 to 17, so an array indexed by them needs length 18. C# const values are
/// copied into the code that uses them at compile time, so a changed number only reaches other
/// assemblies after they are rebuilt. Inserting a name mid-list shifts every later value by one.
/// </summary>
public class Aeitem
{
  public const int LISTCELL_1L = 0;
  public const int LISTCELL_1R = 1;
  public const int LISTCELL_2 = 2;
  public const int ICON_BUTTON = 3;
  public const int ITEMICON_POS = 4;
  public const int WHITE_1 = 5;
  public const int STAR = 6;
  public const int SELLBUTTON = 7;
  public const int SELLBUTTON_TEXT = 8;
  /// <summary>
  /// The three black parts run R, plain, L at 15, 16, 17. Aeweapon stores the same trio in the
  /// opposite order (L at 28, R at 30), so offsets worked out for one class cannot be reused for
  /// the other.
  /// </summary>
  public const int REALITYNUM_TEXT = 9;
  public const int WHITE_2 = 10;
  public const int ITEMNUM_TEXT = 11;
  public const int ITEMNUM_X = 12;
  public const int ITEMDETAILS_TEXT = 13;
  public const int ITEMNAME_TEXT = 14;
  public const int SELLBUTTON_BLACKR = 15;
  public const int SELLBUTTON_BLACK = 16;
  public const int SELLBUTTON_BLACKL = 17;
}

/// <summary>
/// Sixteen constants, 0 to 15. BACKBUTTON is 10 here but 16 in Aesell_dialog and Aeweapon_dialog,
/// and ITEMNUM_TEXT is 9 here but 11 in Aeitem, so always qualify these names with their class.
/// </summary>
public class Aelist
{
  public const int BGBROWN_1 = 0;
  public const int WEAPONBUTTON = 1;
  public const int WEAPONBUTTON_SELECT = 2;
  public const int WEAPONBUTTON_TEXT = 3;
  public const int ITEMBUTTON = 4;
  public const int ITEMBUTTON_SELECT = 5;
  public const int ITEMBUTTON_TEXT = 6;
  public const int ITEMMAXNUM_TEXT = 7;
  public const int SLA = 8;
  public const int ITEMNUM_TEXT = 9;
  public const int BACKBUTTON = 10;
  public const int BACKBUTTON_TEXT = 11;
  public const int SORTBUTTON = 12;
  public const int SORT_TEXT = 13;
  /// <summary>
  /// LISTLINE_R comes before LISTLINE_L (14, 15), the reverse of the L-then-R order that
  /// LISTCELL_1L and LISTCELL_1R use in Aeitem.
  /// </summary>
  public const int LISTLINE_R = 14;
  public const int LISTLINE_L = 15;
}

/// <summary>
/// Sixty-four constants, 0 to 63. The first thirteen, BG through WINLINE_1T at 0 to 12, have the
/// same names and values as in Aeweapon_dialog; from 13 on the two classes diverge.
/// </summary>
public class Aesell_dialog
{
  public const int BG = 0;
  public const int WINLINE_1B = 1;
  public const int WINCORNER_1BR = 2;
  public const int WINCORNER_1BL = 3;
  public const int WINLINE_1BR = 4;
  public const int WINLINE_1BL = 5;
  public const int WINLINE_2R = 6;
  public const int WINLINE_2L = 7;
  public const int WINLINE_1TR = 8;
  public const int WINLINE_1TL = 9;
  public const int WINCORNER_1TR = 10;
  public const int WINCORNER_1TL = 11;
  public const int WINLINE_1T = 12;
  /// <summary>
  /// BROWN_2 and BROWN_3B swap places compared with Aeweapon_dialog (13 and 14 here, 14 and 13
  /// there). BROWN_3T, BACKBUTTON and the box lines up to BOXLINEL share values with it again.
  /// </summary>
  public const int BROWN_2 = 13;
  public const int BROWN_3B = 14;
  public const int BROWN_3T = 15;
  public const int BACKBUTTON = 16;
  public const int BACKBUTTON_TEXT = 17;
  public const int BOXLINEB = 18;
  public const int BOXLINEBR = 19;
  public const int BOXLINEBL = 20;
  public const int BOXLINER = 21;
  public const int BOXLINEL = 22;
  /// <summary>
  /// BOXLINET is 23 here. Aeweapon_dialog puts BOXLINETR and BOXLINETL first and BOXLINET at 25, so
  /// from this point the two classes' numbering no longer lines up.
  /// </summary>
  public const int BOXLINET = 23;
  public const int ALLMONEYNUM_TEXT = 24;
  public const int MONEY_POSSESS = 25;
  /// <summary>
  /// Each of the three sell groups holds five names in the same order: button, label, count text,
  /// money text, money. The groups therefore start 5 apart: SELL1BUTTON 26, SELL10BUTTON 31,
  /// SELLALLBUTTON 36. For example, SELLBUTTON10_TEXT = SELL1BUTTON + 5 + 1 = 32.
  /// </summary>
  public const int SELL1BUTTON = 26;
  public const int SELLBUTTON1_TEXT = 27;
  public const int SELLBUTTONNUM1_TEXT = 28;
  public const int SELLMONEY1_TEXT = 29;
  public const int MONEY_1 = 30;
  public const int SELL10BUTTON = 31;
  public const int SELLBUTTON10_TEXT = 32;
  public const int SELLBUTTONNUM10_TEXT = 33;
  public const int SELLMONEY10_TEXT = 34;
  public const int MONEY_10 = 35;
  public const int SELLALLBUTTON = 36;
  public const int SELLBUTTONALL_TEXT = 37;
  public const int SELLBUTTONNUMALL_TEXT = 38;
  public const int SELLMONEYALL_TEXT = 39;
  public const int MONEY_ALL = 40;
  /// <summary>
  /// The money-lack trios run in reverse group order (ALL, 10, then 1) and start at 41, 44 and 47,
  /// three apart, each as R, plain, L. Offsets from the sell groups above don't carry over: the 1
  /// group comes first among the buttons but last here.
  /// </summary>
  public const int SELLALLMONEYLACK_BLACKR = 41;
  public const int SELLALLMONEYLACK_BLACK = 42;
  public const int SELLALLMONEYLACK_BLACKL = 43;
  public const int SELL10MONEYLACK_BLACKR = 44;
  public const int SELL10MONEYLACK_BLACK = 45;
  public const int SELL10MONEYLACK_BLACKL = 46;
  public const int SELL1MONEYLACK_BLACKR = 47;
  public const int SELL1MONEYLACK_BLACK = 48;
  public const int SELL1MONEYLACK_BLACKL = 49;
  /// <summary>
  /// From 50 to 62 this class repeats most of Aeitem's list-cell names, but not in Aeitem's order.
  /// Aeitem.X + 50 matches only for the first five names. After that WHITE_2 comes before WHITE_1
  /// (55, 56) and ITEMNUM_TEXT is 60, not 11 + 50.
  /// </summary>
  public const int LISTCELL_1L = 50;
  public const int LISTCELL_1R = 51;
  public const int LISTCELL_2 = 52;
  public const int ICON_BUTTON = 53;
  public const int ITEMICON_POS = 54;
  public const int WHITE_2 = 55;
  public const int WHITE_1 = 56;
  public const int ITEMNUM_X = 57;
  public const int STAR_1 = 58;
  public const int REALITYNUM_TEXT = 59;
  public const int ITEMNUM_TEXT = 60;
  public const int ITEMDETAILS_TEXT = 61;
  public const int ITEMNAME_TEXT = 62;
  /// <summary>
  /// WEAPONDIALOGTITLE closes the list at 63 here and at 83 in Aeweapon_dialog.
  /// </summary>
  public const int WEAPONDIALOGTITLE = 63;
}

/// <summary>
/// Thirty-one constants, 0 to 30. Aeweapon_dialog repeats several of these names from 49 on, but at
/// different offsets. WEAPONICON_POS is 6 here and 53 there, a gap of 47, while LV_TEXT is 10 here
/// and 56 there, a gap of 46. No single offset maps one class onto the other.
/// </summary>
public class Aeweapon
{
  public const int LISTCELL_1L = 0;
  public const int LISTCELL_1R = 1;
  public const int LISTCELL_2 = 2;
  /// <summary>
  /// COLON2 is numbered before COLON1 (3, 4), the same descending-suffix order Aeweapon_dialog uses
  /// at 58 and 59.
  /// </summary>
  public const int COLON2 = 3;
  public const int COLON1 = 4;
  public const int ICON_BUTTON = 5;
  public const int WEAPONICON_POS = 6;
  public const int ICONDATA = 7;
  public const int WHITE_2 = 8;
  public const int WHITE_1 = 9;
  public const int LV_TEXT = 10;
  public const int STAR = 11;
  public const int SELLBUTTON = 12;
  public const int MONEY_1 = 13;
  public const int EQUIPBUTTON = 14;
  public const int EQUIPICON_POS = 15;
  public const int WHITEBASE = 16;
  public const int EQUIPBUTTON_TEXT2 = 17;
  public const int EQUIPBUTTON_TEXT1 = 18;
  public const int SELLMONEY_TEXT = 19;
  public const int SELLBUTTON_TEXT = 20;
  public const int ATTACKPOWERTITLE_TEXT = 21;
  public const int ATTACKPOWERNUM_TEXT = 22;
  public const int TYPETITLE_TEXT = 23;
  public const int WEAPONTYPE_TEXT = 24;
  public const int LEVELNUM_TEXT = 25;
  public const int REALITYNUM_TEXT = 26;
  public const int WEAPONNAME_TEXT = 27;
  /// <summary>
  /// Here the black trio runs L, plain, R (28, 29, 30), the opposite of Aeitem's R, plain, L.
  /// </summary>
  public const int SELLBUTTON_BLACKL = 28;
  public const int SELLBUTTON_BLACK = 29;
  public const int SELLBUTTON_BLACKR = 30;
}

/// <summary>
/// Eighty-four constants, 0 to 83, the largest class here. In several runs the suffix number falls
/// as the value rises, so suffix arithmetic must subtract rather than add.
/// </summary>
public class Aeweapon_dialog
{
  public const int BG = 0;
  public const int WINLINE_1B = 1;
  public const int WINCORNER_1BR = 2;
  public const int WINCORNER_1BL = 3;
  public const int WINLINE_1BR = 4;
  public const int WINLINE_1BL = 5;
  public const int WINLINE_2R = 6;
  public const int WINLINE_2L = 7;
  public const int WINLINE_1TR = 8;
  public const int WINLINE_1TL = 9;
  public const int WINCORNER_1TR = 10;
  public const int WINCORNER_1TL = 11;
  public const int WINLINE_1T = 12;
  public const int BROWN_3B = 13;
  public const int BROWN_2 = 14;
  public const int BROWN_3T = 15;
  public const int BACKBUTTON = 16;
  public const int BACKBUTTON_TEXT = 17;
  public const int BOXLINEB = 18;
  public const int BOXLINEBR = 19;
  public const int BOXLINEBL = 20;
  public const int BOXLINER = 21;
  public const int BOXLINEL = 22;
  public const int BOXLINETR = 23;
  public const int BOXLINETL = 24;
  public const int BOXLINET = 25;
  /// <summary>
  /// The level buttons go 100, 10, 1 at 26, 27, 28. The money-lack trios below keep that order,
  /// starting at 36, 39 and 42, three apart. The label pairs from LV100MONEY_TEXT keep it too, at
  /// 61, 63 and 65, two apart, each pair being money text then button text.
  /// </summary>
  public const int LV100BUTTON = 26;
  public const int LV10BUTTON = 27;
  public const int LV1BUTTON = 28;
  /// <summary>
  /// MONEY_4 down to MONEY_1 take 29 to 32, so MONEY_1 - k gives MONEY_(k+1) for k from 0 to 3. For
  /// example, MONEY_1 - 2 = 30 = MONEY_3. UPARROW_3 to UPARROW_1 follow the same pattern at 33 to
  /// 35.
  /// </summary>
  public const int MONEY_4 = 29;
  public const int MONEY_3 = 30;
  public const int MONEY_2 = 31;
  public const int MONEY_1 = 32;
  public const int UPARROW_3 = 33;
  public const int UPARROW_2 = 34;
  public const int UPARROW_1 = 35;
  public const int LV100MONEYLACK_BLACKR = 36;
  public const int LV100MONEYLACK_BLACK = 37;
  public const int LV100MONEYLACK_BLACKL = 38;
  public const int LV10MONEYLACK_BLACKR = 39;
  public const int LV10MONEYLACK_BLACK = 40;
  public const int LV10MONEYLACK_BLACKL = 41;
  public const int LV1MONEYLACK_BLACKR = 42;
  public const int LV1MONEYLACK_BLACK = 43;
  public const int LV1MONEYLACK_BLACKL = 44;
  /// <summary>
  /// SLA2, SLA1, MUL2 and MUL1 again put suffix 2 before suffix 1, one apart within each pair.
  /// </summary>
  public const int SLA2 = 45;
  public const int SLA1 = 46;
  public const int MUL2 = 47;
  public const int MUL1 = 48;
  public const int LISTCELL_1L = 49;
  public const int LISTCELL_1R = 50;
  public const int LISTCELL_2 = 51;
  public const int ICON_BUTTON = 52;
  public const int WEAPONICON_POS = 53;
  public const int WHITE_2 = 54;
  public const int WHITE_1 = 55;
  public const int LV_TEXT = 56;
  public const int STAR_1 = 57;
  public const int COLON2 = 58;
  public const int COLON1 = 59;
  public const int ALLMONEYNUM_TEXT = 60;
  public const int LV100MONEY_TEXT = 61;
  public const int LV100BUTTON_TEXT = 62;
  public const int LV10MONEY_TEXT = 63;
  public const int LV10BUTTON_TEXT = 64;
  public const int LV1MONEY_TEXT = 65;
  public const int LV1BUTTON_TEXT = 66;
  /// <summary>
  /// The two item sets hold four names each in the same order, with set 2 first: OWNNUM_TEXT2 is 67
  /// and OWNNUM_TEXT1 is 71. Any set-1 name therefore equals its set-2 twin plus 4.
  /// </summary>
  public const int OWNNUM_TEXT2 = 67;
  public const int ITEMNUM_TEXT2 = 68;
  public const int ITEMNAME_TEXT2 = 69;
  public const int ITEMICON_POS2 = 70;
  public const int OWNNUM_TEXT1 = 71;
  public const int ITEMNUM_TEXT1 = 72;
  public const int ITEMNAME_TEXT1 = 73;
  public const int ITEMICON_POS1 = 74;
  public const int LEVELUPTITLE_TEXT = 75;
  public const int LEVELNUM_TEXT = 76;
  public const int REALITYNUM_TEXT = 77;
  public const int ATTACKPOWERTITLE_TEXT = 78;
  public const int ATTACKPOWERNUM_TEXT = 79;
  public const int TYPETITLE_TEXT = 80;
  public const int WEAPONTYPE_TEXT = 81;
  public const int WEAPONNAME_TEXT = 82;
  public const int WEAPONDIALOGTITLE = 83;
}

/// <summary>
/// Three constants. BBG_ names come before BG_CASTLE because the ordering compares character codes
/// and the letter B sorts before the underscore. The same rule holds in every Atlas class here.
/// </summary>
public class AtlasBG
{
  public const int BBG_CAVE001 = 0;
  public const int BBG_FOREST001 = 1;
  public const int BG_CASTLE = 2;
}

/// <summary>
/// Ten constants, 0 to 9. The ordinal order puts BAL_NORMAL2 (1) before BAL_NORMAL_S1 (2), since a
/// digit sorts before an underscore.
/// </summary>
public class AtlasBalloon
{
  public const int BAL_NORMAL1 = 0;
  public const int BAL_NORMAL2 = 1;
  public const int BAL_NORMAL_S1 = 2;
  public const int BAL_NORMAL_S2 = 3;
  public const int BAL_POWER = 4;
  public const int BAL_POWER_S = 5;
  public const int BAL_THINK1 = 6;
  public const int BAL_THINK2 = 7;
  public const int BAL_THINK_S1 = 8;
  public const int BAL_THINK_S2 = 9;
}

/// <summary>
/// Twenty-six constants, 0 to 25, in ordinal order, so adding a name means renumbering every name
/// that sorts after it.
/// </summary>
public class AtlasCommon
{
  public const int BAR = 0;
  public const int BLAVEBUTTON = 1;
  public const int BOTTOMMENU_1 = 2;
  public const int BOTTOMMENU_2 = 3;
  public const int BROWN_1 = 4;
  /// <summary>
  /// IC_SXCOIN and IC_SXCOINPAY are 5 and 6 here but 54 and 55 in AtlasIcon, so values from one
  /// class cannot be used with the other.
  /// </summary>
  public const int IC_SXCOIN = 5;
  public const int IC_SXCOINPAY = 6;
  public const int ITEMBUTTON = 7;
  public const int LISTLINE_1 = 8;
  public const int MAILBUTTON = 9;
  /// <summary>
  /// N0 to N9 are contiguous, so N0 + k equals Nk for k from 0 to 9; for example, 10 + 7 = 17 = N7.
  /// k = 10 lands on NCOLON (20) and k = 11 on NOTICE, so k must be kept within 0 to 9.
  /// </summary>
  public const int N0 = 10;
  public const int N1 = 11;
  public const int N2 = 12;
  public const int N3 = 13;
  public const int N4 = 14;
  public const int N5 = 15;
  public const int N6 = 16;
  public const int N7 = 17;
  public const int N8 = 18;
  public const int N9 = 19;
  public const int NCOLON = 20;
  public const int NOTICE = 21;
  public const int OPTIONBUTTON = 22;
  public const int POPULAR_TEXT = 23;
  public const int QUESTBUTTON = 24;
  public const int SHOPBUTTON = 25;
}

public class AtlasConnection
{
  public const int CONNECTFRAME = 0;
  public const int CONNECTSQUARE = 1;
  public const int MOJ_CONNECT = 2;
  public const int MOJ_DOT = 3;
}

/// <summary>
/// Four constants, 0 to 3. AtlasTitle holds the same four names at 2 to 5, two higher.
/// </summary>
public class AtlasCurtain
{
  public const int CURTAIN_01 = 0;
  public const int CURTAIN_02 = 1;
  public const int CURTAIN_03 = 2;
  public const int CURTAIN_04 = 3;
}

/// <summary>
/// Sixty-two constants, 0 to 61, the second largest Atlas class here after AtlasIcon.
/// </summary>
public class AtlasDialog
{
  public const int A0 = 0;
  public const int A1 = 1;
  public const int A2 = 2;
  public const int A3 = 3;
  public const int A4 = 4;
  public const int A5 = 5;
  public const int A6 = 6;
  public const int A7 = 7;
  public const int A8 = 8;
  public const int ARROW = 9;
  public const int BLACK = 10;
  public const int BROWN_3 = 11;
  public const int BUTTONNEGATIVE = 12;
  public const int BUTTONPOSITIVE = 13;
  public const int COLON36_BLACK = 14;
  public const int COLON36_BLUE = 15;
  public const int COLON36_ORANGE = 16;
  public const int COLON40_GREEN = 17;
  public const int COLON40_RED = 18;
  public const int COLON40_WHITE = 19;
  public const int DOWNMARK = 20;
  public const int GAUGEBAR = 21;
  public const int GAUGEBASE = 22;
  public const int GAUGEFRAME = 23;
  public const int HP_TEXT = 24;
  public const int ICON_BUTTON = 25;
  public const int LISTCELL_1 = 26;
  public const int LISTCELL_2 = 27;
  public const int LV_TEXT = 28;
  /// <summary>
  /// This run starts at 29, so N0 + k gives Nk for k from 0 to 9; for example, 29 + 4 = 33 = N4. k
  /// = 10 gives NCOLON at 39. These values differ from AtlasCommon's N0 at 10 and AtlasGaugeBar's
  /// N0 at 23.
  /// </summary>
  public const int N0 = 29;
  public const int N1 = 30;
  public const int N2 = 31;
  public const int N3 = 32;
  public const int N4 = 33;
  public const int N5 = 34;
  public const int N6 = 35;
  public const int N7 = 36;
  public const int N8 = 37;
  public const int N9 = 38;
  public const int NCOLON = 39;
  public const int R0 = 40;
  public const int R1 = 41;
  public const int R2 = 42;
  public const int R3 = 43;
  public const int SKILLPLATE_01 = 44;
  public const int SKILLPLATE_02 = 45;
  public const int SKILLPLATE_03 = 46;
  public const int SKILLPLATE_04 = 47;
  public const int SKILLPLATE_05 = 48;
  public const int SKILLPLATE_06 = 49;
  public const int STAR = 50;
  public const int UPMARK = 51;
  public const int W0 = 52;
  public const int W1 = 53;
  public const int W2 = 54;
  public const int W3 = 55;
  public const int W4 = 56;
  public const int W5 = 57;
  public const int WFRAME = 58;
  public const int WHITE = 59;
  public const int WINCORNER_1 = 60;
  public const int WINLINE_1 = 61;
}

/// <summary>
/// Eleven constants, 0 to 10. BAR_BASE and the two BAR_COVER names follow BAR because they start
/// with it and are longer, so they sort after it.
/// </summary>
public class AtlasDownload
{
  public const int BAR = 0;
  public const int BAR_BASE = 1;
  public const int BAR_COVER_C = 2;
  public const int BAR_COVER_M = 3;
  public const int BG = 4;
  public const int DOT = 5;
  public const int GRAY = 6;
  public const int TITLE = 7;
  public const int YOU_0 = 8;
  public const int YOU_1 = 9;
  public const int YOU_2 = 10;
}

/// <summary>
/// A single constant, so 0 is the only value here. AtlasTitle holds EVENTBG at 6.
/// </summary>
public class AtlasEventBg
{
  public const int EVENTBG = 0;
}

public class AtlasEvolution
{
  public const int CIRCLIGHT = 0;
  public const int RADILIGHT = 1;
  public const int RINGLIGHT = 2;
}

/// <summary>
/// A single constant, BLACK at 0. Several other classes define BLACK with values from 0 to 10, e.g.
/// 1 in AtlasFloorBack and 10 in AtlasDialog.
/// </summary>
public class AtlasFade
{
  public const int BLACK = 0;
}

public class AtlasFloorBack
{
  public const int ARROW = 0;
  public const int BLACK = 1;
  public const int BROWN_2 = 2;
  public const int BROWN_3 = 3;
  public const int BUTTONNEGATIVE = 4;
  public const int BUTTONPOSITIVE = 5;
  public const int LINE_3 = 6;
  public const int PLUS = 7;
  public const int POPULAR = 8;
  public const int WINCORNER_1 = 9;
  public const int WINLINE_1 = 10;
  public const int WINLINE_2 = 11;
}

/// <summary>
/// Thirty-three constants in three runs of ten: ENEMY0 starts at 0, HEAL0 at 13 and N0 at 23, with
/// the three GAUGE names between the first two runs. Within a run, its start plus k gives suffix k
/// for k from 0 to 9; for example, HEAL0 + 5 = 18 = HEAL5. Past 9 the sum runs into the next group:
/// ENEMY0 + 10 = GAUGEBAR.
/// </summary>
public class AtlasGaugeBar
{
  public const int ENEMY0 = 0;
  public const int ENEMY1 = 1;
  public const int ENEMY2 = 2;
  public const int ENEMY3 = 3;
  public const int ENEMY4 = 4;
  public const int ENEMY5 = 5;
  public const int ENEMY6 = 6;
  public const int ENEMY7 = 7;
  public const int ENEMY8 = 8;
  public const int ENEMY9 = 9;
  public const int GAUGEBAR = 10;
  public const int GAUGEBASE = 11;
  public const int GAUGETONE = 12;
  public const int HEAL0 = 13;
  public const int HEAL1 = 14;
  public const int HEAL2 = 15;
  public const int HEAL3 = 16;
  public const int HEAL4 = 17;
  public const int HEAL5 = 18;
  public const int HEAL6 = 19;
  public const int HEAL7 = 20;
  public const int HEAL8 = 21;
  public const int HEAL9 = 22;
  public const int N0 = 23;
  public const int N1 = 24;
  public const int N2 = 25;
  public const int N3 = 26;
  public const int N4 = 27;
  public const int N5 = 28;
  public const int N6 = 29;
  public const int N7 = 30;
  public const int N8 = 31;
  public const int N9 = 32;
}

/// <summary>
/// Seventy-four constants, 0 to 73, the largest Atlas class here. The ordinal order groups them by
/// prefix: IC_ITEMMAT at 0 to 8, IC_ITEMREV at 9 to 24, IC_QUEST at 25 to 47 and IC_SHOP at 48 to
/// 53. Then come IC_SXCOIN and IC_SXCOINPAY at 54 and 55, and IC_WPI at 56 to 73.
/// </summary>
public class AtlasIcon
{
  public const int IC_ITEMMAT001 = 0;
  public const int IC_ITEMMAT002 = 1;
  public const int IC_ITEMMAT003 = 2;
  public const int IC_ITEMMAT004 = 3;
  public const int IC_ITEMMAT005 = 4;
  public const int IC_ITEMMAT006 = 5;
  public const int IC_ITEMMAT007 = 6;
  public const int IC_ITEMMAT008 = 7;
  public const int IC_ITEMMAT009 = 8;
  /// <summary>
  /// The IC_ITEMREV names come in _01/_02 pairs, two apart per letter: A starts at 9 and B at 11.
  /// Letters are skipped (the next after B is E at 13), so a pair's start cannot be computed from
  /// its letter's place in the alphabet.
  /// </summary>
  public const int IC_ITEMREVA_01 = 9;
  public const int IC_ITEMREVA_02 = 10;
  public const int IC_ITEMREVB_01 = 11;
  public const int IC_ITEMREVB_02 = 12;
  public const int IC_ITEMREVE_01 = 13;
  public const int IC_ITEMREVE_02 = 14;
  public const int IC_ITEMREVF_01 = 15;
  public const int IC_ITEMREVF_02 = 16;
  public const int IC_ITEMREVG_01 = 17;
  public const int IC_ITEMREVG_02 = 18;
  public const int IC_ITEMREVH_01 = 19;
  public const int IC_ITEMREVH_02 = 20;
  public const int IC_ITEMREVI_01 = 21;
  public const int IC_ITEMREVI_02 = 22;
  public const int IC_ITEMREVW_01 = 23;
  public const int IC_ITEMREVW_02 = 24;
  public const int IC_QUEST_BOX01 = 25;
  public const int IC_QUEST_BOX02 = 26;
  public const int IC_QUEST_BOX03 = 27;
  public const int IC_QUEST_CHALLENGE01 = 28;
  public const int IC_QUEST_CHANCEUP01 = 29;
  public const int IC_QUEST_CHANCEUP02 = 30;
  public const int IC_QUEST_DAILY01 = 31;
  public const int IC_QUEST_GOLDDOWN01 = 32;
  public const int IC_QUEST_GOLDUP01 = 33;
  public const int IC_QUEST_PUP01 = 34;
  public const int IC_QUEST_PUP02 = 35;
  public const int IC_QUEST_PUP03 = 36;
  public const int IC_QUEST_PUP04 = 37;
  public const int IC_QUEST_PUP05 = 38;
  public const int IC_QUEST_PUP06 = 39;
  public const int IC_QUEST_RELEASE01 = 40;
  public const int IC_QUEST_RELEASE02 = 41;
  public const int IC_QUEST_RELEASE03 = 42;
  public const int IC_QUEST_RELEASE04 = 43;
  public const int IC_QUEST_RELEASE05 = 44;
  public const int IC_QUEST_TIME01 = 45;
  public const int IC_QUEST_TIME02 = 46;
  public const int IC_QUEST_TIME03 = 47;
  public const int IC_SHOP_COIN = 48;
  public const int IC_SHOP_GENERAL = 49;
  public const int IC_SHOP_HERO = 50;
  public const int IC_SHOP_SALE = 51;
  public const int IC_SHOP_SPEEDUP = 52;
  public const int IC_SHOP_WEAPON = 53;
  public const int IC_SXCOIN = 54;
  public const int IC_SXCOINPAY = 55;
  /// <summary>
  /// There are six IC_WPI prefixes, each with _A, _B and _C, three apart. The prefix at position p
  /// (from 0, in listed order) starts at 56 + 3p; for example, IC_WPI_HM_A is 56 + 3 × 2 = 62.
  /// Adding 0, 1 or 2 to the start picks _A, _B or _C.
  /// </summary>
  public const int IC_WPI_AX_A = 56;
  public const int IC_WPI_AX_B = 57;
  public const int IC_WPI_AX_C = 58;
  public const int IC_WPI_BW_A = 59;
  public const int IC_WPI_BW_B = 60;
  public const int IC_WPI_BW_C = 61;
  public const int IC_WPI_HM_A = 62;
  public const int IC_WPI_HM_B = 63;
  public const int IC_WPI_HM_C = 64;
  public const int IC_WPI_RD_A = 65;
  public const int IC_WPI_RD_B = 66;
  public const int IC_WPI_RD_C = 67;
  public const int IC_WPI_SP_A = 68;
  public const int IC_WPI_SP_B = 69;
  public const int IC_WPI_SP_C = 70;
  public const int IC_WPI_SW_A = 71;
  public const int IC_WPI_SW_B = 72;
  public const int IC_WPI_SW_C = 73;
}

/// <summary>
/// Fourteen constants, 0 to 13, in ordinal order. Single-letter names fall between longer ones; for
/// example, D (5) follows BROWN_6 (4).
/// </summary>
public class AtlasLoadScreen
{
  public const int A = 0;
  public const int BLACK = 1;
  public const int BLACKLINE = 2;
  public const int BROWN_1 = 3;
  public const int BROWN_6 = 4;
  public const int D = 5;
  public const int G = 6;
  public const int I = 7;
  public const int L = 8;
  public const int N = 9;
  public const int O = 10;
  public const int WARRIOR_0 = 11;
  public const int WARRIOR_1 = 12;
  public const int WARRIOR_2 = 13;
}

/// <summary>
/// Sixteen constants, 0 to 15. MAIL_ITEMCELL (11) follows MAILCELL_2 (10) because a letter sorts
/// before the underscore.
/// </summary>
public class AtlasMail
{
  public const int BLACK = 0;
  public const int BROWN_1 = 1;
  public const int BROWN_2 = 2;
  public const int BROWN_3 = 3;
  public const int BUTTONNEGATIVE = 4;
  public const int BUTTONPOSITIVE = 5;
  public const int CELLLINE_1 = 6;
  public const int LINE_3 = 7;
  public const int LIST_FRAME = 8;
  public const int MAILCELL_1 = 9;
  public const int MAILCELL_2 = 10;
  public const int MAIL_ITEMCELL = 11;
  public const int NEW = 12;
  public const int WINCORNER_1 = 13;
  public const int WINLINE_1 = 14;
  public const int WINLINE_2 = 15;
}

/// <summary>
/// Twenty-four constants, 0 to 23. BROWNBUTTON_1 and BROWNBUTTON_BLACK (2, 3) come before BROWN_1
/// (4) by the same letter-before-underscore rule.
/// </summary>
public class AtlasOption
{
  public const int BGM_TEXT = 0;
  public const int BLACK = 1;
  public const int BROWNBUTTON_1 = 2;
  public const int BROWNBUTTON_BLACK = 3;
  public const int BROWN_1 = 4;
  public const int BROWN_2 = 5;
  public const int BROWN_3 = 6;
  public const int BROWN_4 = 7;
  public const int BROWN_5 = 8;
  public const int BUTTONBLACK = 9;
  public const int BUTTONNEGATIVE = 10;
  public const int BUTTONPOSITIVE = 11;
  public const int DEFBUTTON_1 = 12;
  public const int DEFBUTTON_2 = 13;
  public const int LINE_2 = 14;
  public const int LINE_3 = 15;
  public const int LINE_4 = 16;
  public const int SCROLLARROW = 17;
  public const int SE_TEXT = 18;
  public const int WHITE = 19;
  public const int WINCORNER_1 = 20;
  public const int WINCORNER_2 = 21;
  public const int WINLINE_1 = 22;
  public const int WINLINE_2 = 23;
}

public class AtlasPause
{
  public const int BLACK = 0;
  public const int BROWN_2 = 1;
  public const int BROWN_3 = 2;
  public const int BUTTONPOSITIVE = 3;
  public const int WINCORNER_1 = 4;
  public const int WINCORNER_2 = 5;
  public const int WINLINE_1 = 6;
  public const int WINLINE_2 = 7;
}

/// <summary>
/// Thirty-eight constants, 0 to 37. N0 to N9 sit at 18 to 27 with NCLOCN at 28 right after.
/// AtlasShop has these names at the same values, so N0 + k gives Nk for k from 0 to 9 in either
/// class.
/// </summary>
public class AtlasQuest
{
  public const int ARROW = 0;
  public const int BLACK = 1;
  public const int BROWN_1 = 2;
  public const int BROWN_2 = 3;
  public const int BROWN_3 = 4;
  public const int BUTTONBLACK = 5;
  public const int BUTTONNEGATIVE = 6;
  public const int BUTTONPOSITIVE = 7;
  /// <summary>
  /// The list-cell names form two trios, 8 to 10 and 11 to 13, so LISTCELL_1_1 + 3 = LISTCELL_2_1.
  /// </summary>
  public const int LISTCELL_1_1 = 8;
  public const int LISTCELL_1_2 = 9;
  public const int LISTCELL_1_3 = 10;
  public const int LISTCELL_2_1 = 11;
  public const int LISTCELL_2_2 = 12;
  public const int LISTCELL_2_3 = 13;
  public const int LISTUPDATE_BUTTON = 14;
  public const int LIST_FRAME = 15;
  public const int LV_TEXT = 16;
  public const int MONEY = 17;
  public const int N0 = 18;
  public const int N1 = 19;
  public const int N2 = 20;
  public const int N3 = 21;
  public const int N4 = 22;
  public const int N5 = 23;
  public const int N6 = 24;
  public const int N7 = 25;
  public const int N8 = 26;
  public const int N9 = 27;
  public const int NCLOCN = 28;
  public const int ORANGEBUTTON = 29;
  public const int POPULAR = 30;
  public const int SLA = 31;
  public const int STAR = 32;
  public const int SXICON = 33;
  public const int WHITE = 34;
  public const int WINCORNER_1 = 35;
  public const int WINLINE_1 = 36;
  public const int WINLINE_2 = 37;
}

/// <summary>
/// Thirty-six constants, 0 to 35. LISTCELL_1, LISTCELL_2, LISTLINE_1 and LISTUPDATE_BUTTON come
/// before LIST_FRAME (13 to 17), since each letter after LIST sorts before the underscore.
/// </summary>
public class AtlasShop
{
  public const int ARROW = 0;
  public const int BLACK = 1;
  public const int BLUE = 2;
  public const int BROWNBUTTON_1 = 3;
  public const int BROWNBUTTON_3 = 4;
  public const int BROWN_1 = 5;
  public const int BROWN_2 = 6;
  public const int BROWN_3 = 7;
  public const int BUTTONBLACK = 8;
  public const int BUTTONNEGATIVE = 9;
  public const int BUTTONPOSITIVE = 10;
  public const int BUTTONSELECT = 11;
  public const int LINE_3 = 12;
  public const int LISTCELL_1 = 13;
  public const int LISTCELL_2 = 14;
  public const int LISTLINE_1 = 15;
  public const int LISTUPDATE_BUTTON = 16;
  public const int LIST_FRAME = 17;
  public const int N0 = 18;
  public const int N1 = 19;
  public const int N2 = 20;
  public const int N3 = 21;
  public const int N4 = 22;
  public const int N5 = 23;
  public const int N6 = 24;
  public const int N7 = 25;
  public const int N8 = 26;
  public const int N9 = 27;
  public const int NCLOCN = 28;
  public const int ORANGEBUTTON = 29;
  public const int RATEBUTTON = 30;
  public const int SXICON = 31;
  public const int WINCORNER_1 = 32;
  public const int WINLINE_1 = 33;
  public const int WINLINE_2 = 34;
  public const int X_TEXT = 35;
}

/// <summary>
/// Seven constants, 0 to 6, in ordinal order.
/// </summary>
public class AtlasStatus
{
  public const int DEAD = 0;
  public const int FLOORBACKBUTTON = 1;
  public const int LIFE = 2;
  public const int NAME = 3;
  public const int SKILLFRAME = 4;
  public const int SKILLSTONE = 5;
  public const int STAGE = 6;
}

/// <summary>
/// Eight constants, 0 to 7. SYSWIN1 to SYSWIN6 are 2 to 7, so SYSWINk equals k + 1.
/// </summary>
public class AtlasSysWindow
{
  public const int BTN_NEGATIVE = 0;
  public const int BTN_POSITIVE = 1;
  public const int SYSWIN1 = 2;
  public const int SYSWIN2 = 3;
  public const int SYSWIN3 = 4;
  public const int SYSWIN4 = 5;
  public const int SYSWIN5 = 6;
  public const int SYSWIN6 = 7;
}

/// <summary>
/// Five constants, 0 to 4.
/// </summary>
public class AtlasTerms
{
  public const int BGCOLOR = 0;
  public const int SHADOW = 1;
  public const int WAVE_G = 2;
  public const int WAVE_W = 3;
  public const int WAVE_Y = 4;
}

/// <summary>
/// Twelve constants, 0 to 11. CURTAIN_01 to CURTAIN_04 are 2 to 5, two above AtlasCurtain's values.
/// EVENTBG is 6 here but 0 in AtlasEventBg.
/// </summary>
public class AtlasTitle
{
  public const int BAR = 0;
  public const int BLACK = 1;
  public const int CURTAIN_01 = 2;
  public const int CURTAIN_02 = 3;
  public const int CURTAIN_03 = 4;
  public const int CURTAIN_04 = 5;
  public const int EVENTBG = 6;
  public const int LISTCELL_1 = 7;
  public const int LISTCELL_2 = 8;
  public const int ORANGEBUTTON = 9;
  public const int SPOTLIGHT = 10;
  public const int TITLELOGO = 11;
}

/// <summary>
/// Thirteen constants, 0 to 12. DESCRIPTION1 to DESCRIPTION5 are 2 to 6 (DESCRIPTIONk = k + 1), and
/// TUTORIALWIN1 to TUTORIALWIN6 are 7 to 12 (TUTORIALWINk = k + 6). The runs have five and six
/// names, so a loop bound for one does not fit the other.
/// </summary>
public class AtlasTutorial
{
  public const int BLACK = 0;
  public const int BTN_POSITIVE = 1;
  public const int DESCRIPTION1 = 2;
  public const int DESCRIPTION2 = 3;
  public const int DESCRIPTION3 = 4;
  public const int DESCRIPTION4 = 5;
  public const int DESCRIPTION5 = 6;
  public const int TUTORIALWIN1 = 7;
  public const int TUTORIALWIN2 = 8;
  public const int TUTORIALWIN3 = 9;
  public const int TUTORIALWIN4 = 10;
  public const int TUTORIALWIN5 = 11;
  public const int TUTORIALWIN6 = 12;
}
