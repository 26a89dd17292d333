/*
 * Localised UI strings loaded from the binary asset PkgBytes/UserText. Each record holds a
 * Japanese and an English string. Each property returns one record by its Label index, picking the
 * language from CommonData.Language when read, so a language change needs no reload.
 */
using UnityEngine;

public static class UserText
{
	/// <summary>
	/// Each label's position is the record index in the data file, so the order must match the
	/// file.
	/// </summary>
	enum Label
	{
		YES,
		NO,
		BACK,
		START_UP_PACKAGE,
		START_UP_MAINTENANCE,
		START_UP_UPDATE_CHECK,
		START_UP_UPDATE_YES,
		FULLINSTALL_LOADING,
		WEB_NORMAL_ERROR_TEXT,
		WEB_NORMAL_ERROR_BTN,
		WEB_API_ERROR_TEXT,
		WEB_API_ERROR_BTN1,
		WEB_API_ERROR_BTN2,
		WEB_RESTART_TEXT,
		WEB_USER_ERROR_TEXT,
		WEB_USER_CREATE_ERROR_TEXT,
		WEB_RETRY_ERROR_TEXT,
		SHARE_URL,
		QUIT_TEXT,
		QUIT_YES,
		QUIT_NO,
		QUIT_CLOSE,
		/// <summary>
		/// Only marks the label count; no property reads it.
		/// </summary>
		LENGTH,
	}

	public static string YES {get{ return item_[(int)Label.YES].Text;}}
	public static string NO {get{ return item_[(int)Label.NO].Text;}}
	public static string BACK {get{ return item_[(int)Label.BACK].Text;}}
	public static string START_UP_PACKAGE {get{ return item_[(int)Label.START_UP_PACKAGE].Text;}}
	public static string START_UP_MAINTENANCE {get{ return item_[(int)Label.START_UP_MAINTENANCE].Text;}}
	public static string START_UP_UPDATE_CHECK {get{ return item_[(int)Label.START_UP_UPDATE_CHECK].Text;}}
	public static string START_UP_UPDATE_YES {get{ return item_[(int)Label.START_UP_UPDATE_YES].Text;}}

	public static string FULLINSTALL_LOADING {get{ return item_[(int)Label.FULLINSTALL_LOADING].Text;}}
	public static string WEB_NORMAL_ERROR_TEXT {get{ return item_[(int)Label.WEB_NORMAL_ERROR_TEXT].Text;}}
	public static string WEB_NORMAL_ERROR_BTN {get{ return item_[(int)Label.WEB_NORMAL_ERROR_BTN].Text;}}
	public static string WEB_API_ERROR_TEXT {get{ return item_[(int)Label.WEB_API_ERROR_TEXT].Text;}}
	public static string WEB_API_ERROR_BTN1 {get{ return item_[(int)Label.WEB_API_ERROR_BTN1].Text;}}
	public static string WEB_API_ERROR_BTN2 {get{ return item_[(int)Label.WEB_API_ERROR_BTN2].Text;}}
	public static string WEB_RESTART_TEXT {get{ return item_[(int)Label.WEB_RESTART_TEXT].Text;}}
	public static string WEB_USER_ERROR_TEXT {get{ return item_[(int)Label.WEB_USER_ERROR_TEXT].Text;}}
	public static string WEB_USER_CREATE_ERROR_TEXT {get{ return item_[(int)Label.WEB_USER_CREATE_ERROR_TEXT].Text;}}
	public static string WEB_RETRY_ERROR_TEXT {get{ return item_[(int)Label.WEB_RETRY_ERROR_TEXT].Text;}}
	public static string SHARE_URL {get{ return item_[(int)Label.SHARE_URL].Text;}}
	public static string QUIT_TEXT {get{ return item_[(int)Label.QUIT_TEXT].Text;}}
	public static string QUIT_YES {get{ return item_[(int)Label.QUIT_YES].Text;}}
	public static string QUIT_NO {get{ return item_[(int)Label.QUIT_NO].Text;}}
	public static string QUIT_CLOSE {get{ return item_[(int)Label.QUIT_CLOSE].Text;}}

	struct Item
	{
		public string text_ja;
		public string text_en;

		public string Text
		{
			get
			{
				// Any language other than Japanese falls back to English.
				if(CommonData.Language == SystemLanguage.Japanese)
				{
					return text_ja;
				}
				return text_en;
			}
		}
	}
	
	static Item[]	item_;
	
	//====================================================================
	//Init//
	//====================================================================
	public static void Init()
	{
		Garrimex.BinaryReader reader = new Garrimex.BinaryReader("PkgBytes/UserText");
		// Reading starts at byte 8, past leading bytes this method does not read.
		reader.Pos = 8;
		
		// The array is sized from the file's count, not LENGTH, so every property needs at least
		// that many records.
		int length = reader.GetInt();
		item_ = new Item[length];
		
		for(int i=0;i<length;++i)
		{
			// Each record is read as the Japanese string and then the English one.
			item_[i].text_ja = reader.GetString();
			item_[i].text_en = reader.GetString();
		}
	}

	public static void OnDestroy()
	{
	}
}
