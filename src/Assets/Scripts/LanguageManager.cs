/*
 * Starts and stops MainText. Language changes go to MainText, InGame and OutGame only between Init
 * and OnDestroy.
 */
using UnityEngine;

public static class LanguageManager {

	static bool ready_ = false;
	public static void Init()
	{
		MainText.Init ();
		ready_ = true;
	}
	
	public static void OnDestroy()
	{
		ready_ = false;
		MainText.OnDestroy ();
	}
	
	public static void ChangeLanguage()
	{
		if(ready_)
		{
			MainText.ChangeLanguage ();
			InGame.ChangeLanguage();
			OutGame.ChangeLanguage();
		}
	}
}
