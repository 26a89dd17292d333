/*
 * Restart scene. It tears down the post-install systems and runs the startup sequence again. When
 * that sequence finishes, it restores screen sleep and loads the _Start_ scene.
 */
using UnityEngine;




public class Restart : Garrimex.BaseScene
{
	StartUp.Implement impl_;

	void Start()
	{
		//アプリ更新などで初期化データが必要になる場合
		UserEntry.OnDestroyAfterInstall();
		impl_ = new StartUp.Implement();

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}	

	public override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	public override void UpdateMain()
	{
		if(impl_!=null)
		{
			impl_.Update();
			// Once the startup sequence goes inactive, it is destroyed and dropped, so the scene
			// load below is requested only once.
			if(!impl_.Active)
			{
				impl_.OnDestroy();
				impl_=null;

				Screen.sleepTimeout = SleepTimeout.SystemSetting;
				GameManager.LoadScene("_Start_");
			}
		}
	}
}
