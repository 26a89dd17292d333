/*
 * Runs one rewarded-ad session as a static state machine that the caller advances by calling
 * Update every frame after Play or PlayOwl. INIT pauses the game, mutes the BGM and starts the ad
 * manager. PLAY_CHECK waits for a ready ad and for the play report, and START plays the ad. The
 * manager callbacks then jump to END_AD_MOVIE, where the end report grants rewards, and END
 * restores volume and pause before setting Finish. A failed start shows an OK window and goes to
 * END without any report.
 */
using System;
using UnityEngine;

using Garrimex;
using Popup;

public static class Ads
{
	public static bool Finish; //< 終了したときtrueになる
	public static bool Playing; //< 再生中はtrue
	public enum AdsState
	{
		PLAY = 0,
		COMPLETE,
		SKIP,
		FAILED
	};

	private static bool owl_mode_;

	public enum AdsType
	{
		UNITY_ADS = 0,
		ADFURIKUN,
	};
    
	private static AdsType ads_type_ = AdsType.ADFURIKUN;

	private enum State
	{
		INIT,
		PLAY_CHECK,
		OK_WINDOW,
		TYPE_CHECK,
		START,
		SHOW,
		API_CONNECTION,
		END_AD_MOVIE,
		END,
		NONE,
	}

	static State state_ = State.NONE;
	static string item_;
	static OkWindow ok_window_;
	static Web.ApiPlayAdMovie api_play_ad_movie_;
	static Web.ApiEndAdMovie api_end_ad_movie_;

	static float bgm_volume_;

	public static void Play(string item)
	{
		Finish = false;
		Playing = true;
		state_ = State.INIT;
		Web.Icon.Active = true;
		owl_mode_ = false;
		item_ = item;
	}

	public static void PlayOwl()
	{
		Finish = false;
		Playing = true;
		state_ = State.INIT;
		owl_mode_ = true;
		Web.Icon.Active = true;
	}

	public static void Update()
	{
		switch (state_)
		{
			case State.INIT:
				Main.Pause = true;

				// The volume saved here is written back only in END, so every path out of INIT has
				// to pass through END.
				bgm_volume_ = Garrimex.Bgm.Volume;
				Garrimex.Bgm.Volume = 0f;

				if (AdsManager.StartAds() == true) {
					AdsManager.OnStart = OnStart;
					AdsManager.OnFinished = OnFinished;
					AdsManager.OnFailed = OnFailed;
					// Closing the ad is handled exactly like finishing it, so a close also reports
					// COMPLETE.
					AdsManager.OnClose = OnFinished;
					state_ = State.PLAY_CHECK;
				}
				else {
					ok_window_ = new OkWindow(OriginSysText.GetData("ADS_INIT_ERROR").Text);
					Web.Icon.Active = false;
					state_ = State.OK_WINDOW;
				}
				
				break;
			case State.PLAY_CHECK:
				// The state stays here until the manager reports ready. It then sends the play
				// report once and waits for it to be Done before moving to START.
				if (AdsManager.IsReady() == true) {
					if (api_play_ad_movie_ == null)
					{
						api_play_ad_movie_ = new Web.ApiPlayAdMovie(item_ , owl_mode_);
					}
					else if (api_play_ad_movie_.Done == false)
					{

					}
					else
					{
						api_play_ad_movie_ = null;
						state_ = State.START;
					}
				}
			break;
			case State.OK_WINDOW:
				if (ok_window_.Done)
				{
					ok_window_ = null;
					state_ = State.END;
				}
			break;
			case State.START:
				if (AdsManager.PlayAds() == true) {
					// SHOW has no case in this switch; it is left only when OnFinished or OnFailed
					// sets END_AD_MOVIE.
					state_ = State.SHOW;
				}
				else {
					ok_window_ = new OkWindow(OriginSysText.GetData("ADS_INIT_ERROR").Text);
					Web.Icon.Active = false;
					state_ = State.OK_WINDOW;
				}
				break;
			case State.END_AD_MOVIE:
				if (api_end_ad_movie_.Done)
				{
					// Rewards are applied only when the end report returns state 1. Any other
					// value goes to END with nothing granted.
					if (api_end_ad_movie_.Result.state == 1)
					{
						if(owl_mode_)
						{
							CommonData.UpdateSmileCoin(api_end_ad_movie_.Result.sx_coin);
						}
						else
						{
							foreach (Web.ApiEndAdMovie.ResultAdsItemData data in api_end_ad_movie_.Result.items)
							{
								if(data.hero != null && data.hero.label != null)
								{
									HeroData.AddData(data.hero);
								}

								if (data.weapon != null && data.weapon.label != null)
								{
									WeaponData.AddWeapon(data.weapon);
								}

								if(data.sx_coin != null && (data.sx_coin.ads != 0 || data.sx_coin.pay != 0 || data.sx_coin.free != 0))
								{
									CommonData.UpdateSmileCoin(data.sx_coin);
								}

								if(data.money != null)
								{
									// Int64.Parse throws on a money string that is not a plain
									// integer.
									CommonData.Money += Int64.Parse(data.money);
								}

								if(data.item != null && data.item.mode != 0)
								{
									ShopEffect.System.SetActive(data.item);
								}
							}
						}
						api_end_ad_movie_ = null;
						state_ = State.END;
					}
					else
					{
						api_end_ad_movie_ = null;
						state_ = State.END;
					}
				}
				break;
			case State.END:
				AdsManager.EndAds();
				Garrimex.Bgm.Volume = bgm_volume_;
				Main.Pause = false;
				Finish = true;
				Playing = false;
				state_ = State.NONE;
			break;
		}
	}
	

	static void OnStart()
	{
		Web.Icon.Active = false;
	}

	static void OnFinished()
	{
		// Sends ads_type_ as its int value, 1 for ADFURIKUN, and clears item_ once it has been
		// reported.
		api_end_ad_movie_ = new Web.ApiEndAdMovie((int)ads_type_, (int)AdsState.COMPLETE, item_, owl_mode_);

		state_ = State.END_AD_MOVIE;
		item_ = null;
	}

	static void OnSkipped()
	{
		api_end_ad_movie_ = new Web.ApiEndAdMovie((int)ads_type_, (int)AdsState.SKIP, item_, owl_mode_);

		state_ = State.END_AD_MOVIE;
		item_ = null;
	}

	static void OnFailed()
	{
		api_end_ad_movie_ = new Web.ApiEndAdMovie((int)ads_type_, (int)AdsState.FAILED, item_, owl_mode_);

		state_ = State.END_AD_MOVIE;
		item_ = null;
	}
}
