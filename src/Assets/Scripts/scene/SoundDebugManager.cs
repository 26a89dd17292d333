/*
 * Debug scene for sound. UpdateMain steps through NONE (set up the players and fade in), INIT
 * (wait for the fade), MAIN (wait for the back button), BACK (start the fade out) and END (wait,
 * then load _Start_). The scene then resets to NONE.
 */
using UnityEngine;

public class SoundDebugManager : Garrimex.BaseScene
{
	enum STATE
	{
		NONE,
		INIT,
		MAIN,
		BACK,
		END
	};
	[SerializeField] SoundDebug.BgmDebug	BgmPlayer;
	[SerializeField] SoundDebug.SeDebug		SePlayer;
	[SerializeField] SoundDebug.HeroDebug	HeroPlayer;
	[SerializeField] SoundDebug.EffectDebug	EffectPlayer;
	STATE state_;
	// Use this for initialization
	void Init()
	{
		BgmPlayer.Init();
		SePlayer.Init();
		HeroPlayer.Init();
		EffectPlayer.Init();
		state_ = STATE.INIT;
		
		Garrimex.Fade.In(0.5f);
	}

	public override void OnDestroy()
	{
		EffectPlayer.Destroy();
		HeroPlayer.Destroy();
		SePlayer.Destroy();
		BgmPlayer.Destroy();
	}
	
	public override void UpdateMain()
	{
		switch (state_)
		{
		// The first update runs Init instead of Start, so the serialized players are set up here.
		case STATE.NONE:
			Init();
			break;
		case STATE.INIT:
			if (!Garrimex.Fade.Check())
			{
				state_ = STATE.MAIN;
			}
			break;
		case STATE.BACK:
			Garrimex.Fade.Out(0.5f);
			state_ = STATE.END;
			break;
		case STATE.END:
			if (!Garrimex.Fade.Check())
			{
				GameManager.LoadScene("_Start_");
				// Resetting to NONE would run Init again on the next update if the scene were
				// still alive.
				state_ = STATE.NONE;
			}
			break;
		}
	}
	
	public void OnClickBack()
	{
		// Back is ignored until the fade in has finished and during the exit.
		if (state_ == STATE.MAIN)
		{
			state_ = STATE.BACK;
		}
	}
}
