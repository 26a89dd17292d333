/*
 * Sets up and tears down the game's global systems in two phases. Init runs the first phase and
 * ends with StartUp.Start. The startup sequence calls InitAfterInstall once assets are installed
 * and waits for Ready. OnDestroy tears down both phases and reuses OnDestroyAfterInstall, which
 * Restart also calls on its own to rebuild only the second phase.
 */
using UnityEngine;

public class UserEntry
{
	public static bool Ready = false;
	
	//================================================
	//ゲーム開始時に呼ぶ　１回だけ
	//================================================
	public static void Init()
	{
		// Startup waits on Ready, so it must stay false until the second phase completes.
		Ready = false;

		UserUpdate.Create ();

		UserText.Init();

		GameManager.Init ();
		Popup.System.Init();
		ErrorMessage.Init ();
		Web.System.Init();
		AdsManager.Init ();
		CommonData.Init();
		ShopEffect.System.Init ();
		SaveData.Init();
		StartUp.Start();
	}

	public static void InitAfterInstall()
	{
		Ready = false;

		DataManager.Init ();
		Loader.System.Init();
		OriginData.Init();
		MainData.Init(); 		//SaveData読み込みの次
		
		SoundSystem.Init ();
		UnsentData.Init ();
		QuestUnsentData.Init ();
		LanguageManager.Init ();
		// Set last, after every post-install system is initialised.
		Ready = true;
	}

	public static void OnDestroyAfterInstall()
	{
		LanguageManager.OnDestroy ();
		SoundSystem.OnDestroy ();
		
		MainData.OnDestroy();
		QuestUnsentData.OnDestroy ();
		OriginData.OnDestroy();
		
		Loader.System.OnDestroy();
		DataManager.OnDestroy ();
	}

	public static void OnDestroy()
	{
		SaveData.OnDestroy();
		UnsentData.OnDestroy ();
		// Second-phase systems are torn down here, between SaveData/UnsentData and the first-phase
		// systems.
		OnDestroyAfterInstall ();
		
		ShopEffect.System.OnDestroy ();
		CommonData.OnDestroy();
		AdsManager.Destroy ();
		Web.System.OnDestroy();
		ErrorMessage.OnDestroy ();
		Popup.System.OnDestroy();
		GameManager.OnDestroy ();

		UserText.Init();
		
		UserUpdate.Destroy ();
	}
}
