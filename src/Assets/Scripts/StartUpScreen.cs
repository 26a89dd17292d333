using UnityEngine;

class StartUp
{
	//============================================================================
	//スタート画面Impl
	//============================================================================

	//■AEレイヤー
	// 2:C_BG_Title
	// 8:C_UI_titleロゴ
	//13:Bar
	//16:C_UI_タイトル進捗ゲージ_01
	//18:C_UI_テキスト_ダウンロード中
	//19:C_UI_tittle_01

	const float TOS_DISP_TIME = 2.0f;

	static Implement impl_;

	public static void Start()
	{
		impl_ = new Implement();
		new Garrimex.Task(Update,Garrimex.Priority.SYSTEM_SCENE_MAIN);
		Garrimex.SceneManager.SetActive(false);
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	static void Update()
	{
		if(impl_!=null)
		{
			impl_.Update();
			if(!impl_.Active)
			{
				impl_.OnDestroy();
				impl_ = null;
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
				Garrimex.SceneManager.SetActive(true);
				Garrimex.Task.ClearSelf();
			}
		}
	}

	public class Implement
	{
		Installer installer_;
		Garrimex.Atlas		atlas_;
		
		//タップで始めるエフェクト
		Garrimex.AePlayer		ae_;

		float	time_;
		
		//■State
		enum State
		{
			CHECK_VERSION,
			CHECK_VERSION_WAIT,
			PACKAGE,
			MAINTENANCE,

			INSTALLER_START,			//インストーラー初期化開始
			FADE_IN,					//フェードイン
			DISP,						//最初の画面表示

			UPDATE_CHECK,				//アップデート確認

			FULL_INSTALL_START,			//フルインストール開始
			FULL_INSTALL,				//フルインストール
			AFTER_INSTALL_START,		//アフターインストール開始
			AFTER_INSTALL,				//アフターインストール
			FADE_OUT,					//フェードアウト
			END,
			NONE,
		};

		State state_;

		AssetManager.FullInstall full_install_;



		public Implement()
		{
			atlas_ = Loader.PkgAtlas.Load(Id.PkgAtlas.DOWNLOAD);
			ae_ = Loader.PkgAePlayer.Load(Id.PkgAe.DOWNLOAD,atlas_);
			ae_.Play();

			bar_ = new Util.AeLayerGauge(ae_[13]);
			ae_[13] = bar_;  

			ServerReader.Init();

			Active = true;
			Garrimex.Fade.Out(0.0f);
			Garrimex.Fade.In(0.5f);
		}
		
		public void OnDestroy()
		{
			if(ae_!=null)
			{
				ae_.Delete();
				ae_ = null;
			}
			if(atlas_!=null)
			{
				atlas_.Delete();
				atlas_ = null;
			}
			installer_ = null;
		}

		Util.AeLayerGauge			bar_;
		int							full_install_num_;
		Web.ApiCheckVersion			api_;

		Popup.OneWindow				win_;
		Popup.TwoWindow				twowin_;
		
		public void Update()
		{
			switch(state_)
			{
			case State.CHECK_VERSION:

				if(Web.System.Ready)
				{
					Screen.fullScreen = true;
					string userid = PlayerPrefs.GetString("UserId");
					api_ = new Web.ApiCheckVersion(userid);
					state_ = State.CHECK_VERSION_WAIT;
				}

				break;
			case State.CHECK_VERSION_WAIT:
				if(api_.Done)
				{
					CommonData.ResVer = api_.Result.resver;
					if(api_.Result.pkgver!= "1.0")
					{
						win_ = new Popup.OkWindow(UserText.START_UP_PACKAGE);
						state_ = State.PACKAGE;
					}
					else if(api_.Result.check != 0)
					{
						win_ = new Popup.OkWindow(UserText.START_UP_MAINTENANCE);
						state_ = State.MAINTENANCE;
					}
					else
					{
						state_ = State.INSTALLER_START;
					}
					
					api_ = null;
				}
				break;
			case State.PACKAGE:
				if(win_.Done)
				{
					win_ = null;
					Application.OpenURL(UserText.SHARE_URL);
					state_ = State.NONE;
				}
				break;
			case State.MAINTENANCE:
				if(win_.Done)
				{
					Application.Quit();
					state_ = State.NONE;
				}
				break;
			case State.INSTALLER_START:
			{
				string platform = "/Android/";
#if UNITY_IOS && !UNITY_EDITOR
				platform = "/iOS/";
#endif
				string baseurl = "https://s3-ap-northeast-1.amazonaws.com/example-bucket/" + CommonData.ResVer + platform;
				string path = Garrimex.File.DataPath;
				installer_ = new Installer(baseurl, path);

				installer_.Start();
				state_ = State.FADE_IN;
			}
				break;
			case State.FADE_IN:
				if(!Garrimex.Fade.Check())
				{
					state_ = State.DISP;
					time_ = TOS_DISP_TIME;
				}
				break;
			case State.DISP:
				installer_.Update();
				if(!installer_.Active)
				{
					installer_ = null;
					
					if(!AssetManager.Installed)
					{
						state_ = State.UPDATE_CHECK;
					}
					else
					{
						state_ = State.AFTER_INSTALL_START;
						bar_.Rate = 1.0f;
					}
				}
				break;

			case State.UPDATE_CHECK:
				if(twowin_==null)
				{
					twowin_ = new Popup.TwoWindow(
										UserText.START_UP_UPDATE_CHECK,
	                                    UserText.QUIT_NO,
										UserText.START_UP_UPDATE_YES);
				}

				if(twowin_.Done)
				{
					if(twowin_.Result)
					{
						state_ = State.FULL_INSTALL_START;
					}
					else
					{
						Application.Quit();
						state_ = State.NONE;
					}
					twowin_.Delete();
					twowin_ = null;
				}

				break;

			case State.FULL_INSTALL_START:
				full_install_ = new AssetManager.FullInstall();
				full_install_.Start();
				full_install_num_ = -1;
				ae_[19].String = UserText.FULLINSTALL_LOADING;
				state_ = State.FULL_INSTALL;
				break;
			case State.FULL_INSTALL:
				full_install_.Update();
				if(full_install_num_!=full_install_.Now)
				{
					full_install_num_ = full_install_.Now;
					ae_[18].String = full_install_num_.ToString()+" / "+full_install_.Max;
					bar_.Rate = full_install_.Progress;
				}
				if(!full_install_.Active)
				{
					full_install_.OnDestroy();
					full_install_ = null;
					ae_[18].String = string.Empty;
					state_ = State.AFTER_INSTALL_START;
				}
				break;
			case State.AFTER_INSTALL_START:
				UserEntry.InitAfterInstall();
				state_ = State.AFTER_INSTALL;
				break;
			case State.AFTER_INSTALL:
				if(UserEntry.Ready && time_ <= 0.0f)
				{
					Garrimex.Fade.Out(0.5f);
					state_ = State.FADE_OUT;
				}
				break;
			case State.FADE_OUT:
				if(!Garrimex.Fade.Check())
				{
					state_ = State.END;
				}
				break;
			case State.END:
				Active = false;
				state_ = State.NONE;
				break;
			}
			
			ae_.Disp();
			time_ -= Time.unscaledDeltaTime;
		}

		public bool Active{get;private set;}
	}
}
