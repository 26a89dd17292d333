/*
 * Names the values 0 to 18 for a footer menu's info bar, menu base, six grey buttons and their
 * labels.
 */
using UnityEngine;

public class AeFooter_Menu
{
	public const int INFOBAR = 0;
	public const int INFO_TEXT = 1;

	public const int BOTTOMMENU_1L = 2;
	public const int BOTTOMMENU_1R = 3;
	public const int BOTTOMMENU_2 = 4;

	/// <summary>
	/// The grey button suffixes don't follow their values: GRAYBUTTON_1 is 9 and GRAYBUTTON_6 is
	/// 10.
	/// </summary>
	public const int GRAYBUTTON_5 = 5;

	public const int GRAYBUTTON_4 = 6;

	public const int GRAYBUTTON_3 = 7;

	public const int GRAYBUTTON_2 = 8;

	public const int GRAYBUTTON_1 = 9;

	public const int GRAYBUTTON_6 = 10;

	public const int OPTION_TEXT = 11;
	public const int SHOP_TEXT = 12;
	public const int ITEM_TEXT = 13;
	public const int BRAVE_TEXT = 14;
	public const int QUEST_TEXT = 15;
	public const int MAIL_TEXT = 16;

	public const int NOTICE = 17;
	public const int NOTICETEXT = 18;
}
