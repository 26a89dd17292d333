/*
 * Wraps a rewarded-movie utility in a per-frame state machine that the static AdsManager calls
 * drive. Awake builds the utility child and enters INIT, and Update then moves to SLEEP. From
 * there startAds wakes the object into IDOL, polling promotes it to READY, playAds requests START,
 * and the next Update plays the movie and enters PLAY. Utility callbacks reaching RewardCallback
 * return PLAY to SLEEP and forward the result to the handlers stored on the base class.
 */
using System.Collections;
using UnityEngine;

public class AdfurikunManager : AdsManager
{
	private const string IPHONE_APP_ID = "YOUR_IPHONE_APP_ID";
	private const string ANDROID_APP_ID = "YOUR_ANDROID_APP_ID";

	public enum PLAY_STATE
	{
		NONE,
		INIT,
		SLEEP,
		IDOL,
		READY,
		START,
		PLAY,
	}

	/// <summary>
	/// This static is separate from the one in AdsManager. Only the first instance to wake builds a
	/// utility; later ones stay in NONE with rewardUtility null.
	/// </summary>
	static AdfurikunManager instance_ = null;

	private AdfurikunMovieRewardUtility rewardUtility;

	public PLAY_STATE PlayState { get; private set; }

	protected override bool startAds()
	{
		if (PlayState == PLAY_STATE.SLEEP)
		{
			// The SLEEP branch of Update leaves the object inactive, and an inactive object gets
			// no Update calls, so it must be reactivated here before IDOL can poll.
			gameObject.SetActive(true);
			PlayState = PLAY_STATE.IDOL;
		}
		// Returns true whenever the utility exists, even if the state was not SLEEP, so a caller
		// still in INIT simply waits on isReady.
		return rewardUtility != null;
	}

	protected override bool isReady()
	{
		return PlayState == PLAY_STATE.READY;
	}

	protected override bool playAds()
	{
		if (PlayState == PLAY_STATE.READY)
		{
			PlayState = PLAY_STATE.START;
			return true;
		}
		return false;
	}

	protected override void endAds()
	{
		PlayState = PLAY_STATE.SLEEP;
	}

	void Awake()
	{
		PlayState = PLAY_STATE.NONE;

		if (instance_ == null)
		{
			instance_ = this;

			GameObject go = new GameObject("AdfurikunMovieRewardUtility");
			Garrimex.UnityEx.SetParent(go, gameObject);

			rewardUtility = go.AddComponent<AdfurikunMovieRewardUtility>();
			rewardUtility.config.iPhoneAppID = IPHONE_APP_ID;
			rewardUtility.config.androidAppID = ANDROID_APP_ID;
			rewardUtility.RewardCallback = RewardCallback;

			PlayState = PLAY_STATE.INIT;
		}
	}

	void Start()
	{
	}

	void Update()
	{
		switch (PlayState)
		{
			case PLAY_STATE.INIT:
				if (rewardUtility != null && rewardUtility.isActiveAndEnabled)
				{
					PlayState = PLAY_STATE.SLEEP;
				}
				break;
			case PLAY_STATE.SLEEP:
				if (gameObject.activeSelf)
				{
					gameObject.SetActive(false);
				}
				break;
			case PLAY_STATE.IDOL:
				if (rewardUtility.isPreparedMovieReward())
				{
					PlayState = PLAY_STATE.READY;
				}
				break;
			case PLAY_STATE.START:
				// Playback starts here rather than in playAds, so the movie begins on the frame
				// after START is set.
				rewardUtility.playMovieReward();
				PlayState = PLAY_STATE.PLAY;
				break;
		}
	}

	public void RewardCallback(AdfurikunMovieRewardUtility.ADF_MovieStatus status, string appId, string adnetworkKey)
	{
		switch (status)
		{
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.NotPrepared:
				break;
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.PrepareSuccess:
				if (PlayState == PLAY_STATE.INIT)
				{
					PlayState = PLAY_STATE.SLEEP;
				}
				if (onPrepared != null)
				{
					onPrepared();
				}
				break;
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.StartPlaying:
				if (onStart != null)
				{
					onStart();
				}
				break;
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.FinishedPlaying:
				// Only the first end-type status received in PLAY is acted on. For example,
				// FinishedPlaying followed by AdClose fires onFinished, and the AdClose then finds
				// SLEEP and does nothing.
				if (PlayState == PLAY_STATE.PLAY)
				{
					PlayState = PLAY_STATE.SLEEP;
					if (onFinished != null)
					{
						onFinished();
					}
				}
				break;
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.FailedPlaying:
				if (PlayState == PLAY_STATE.PLAY)
				{
					PlayState = PLAY_STATE.SLEEP;
					if (onFailed != null)
					{
						onFailed();
					}
				}
				break;
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.AdClose:
				if (PlayState == PLAY_STATE.PLAY)
				{
					PlayState = PLAY_STATE.SLEEP;
					if (onClose != null)
					{
						onClose();
					}
				}
				break;
		}
	}

	public void MovieRewardCallback(ArrayList vars)
	{
		// Expects at least three elements: a boxed int and two strings. A shorter list or other
		// types throw before RewardCallback runs.
		int status = (int)vars[0];
		string appId = (string)vars[1];
		string adnetworkKey = (string)vars[2];

		RewardCallback((AdfurikunMovieRewardUtility.ADF_MovieStatus)status, appId, adnetworkKey);
	}
}
