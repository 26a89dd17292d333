/*
 * Drives the out-game screen each frame. A small state machine brings up the footer menu and then
 * keeps updating it; the footer is drawn on every call. Party auto-hero logic runs while in game,
 * and touch input and a pause overlay are managed here. Pause state lives in static properties so
 * other screens can read or set it.
 */
using UnityEngine;

public class OutGame
{
	static private bool pause_ = false;
	static public bool Pause
	{
		get { return pause_ || Event.Manager.Active || Command; }
		set { pause_ = value; }
	}
	/// <summary>
	/// Both setters write the same flag, so clearing PauseTab also clears Pause's own part.
	/// </summary>
	static public bool PauseTab
	{
		get { return Pause || Web.System.Active; }
		set { pause_ = value; }
	}
	static public bool Command { get; set; }


	public enum Page
	{
		NONE = -1,
		QUEST = 0,
		UNIT,
		SHOP,
		ITEM,
		MAIL,
		OPTION,
		MAX
	}

	private enum State
	{
		NONE = 0,
		LOAD,
		READY,
		INIT,
		UPDATE,
	}
	private State state_;

	static private FooterMenu footer_ = null;

	public OutGame()
	{
		Init();
	}

	/// <summary>
	/// 言語を変更
	/// </summary>
	static public void ChangeLanguage()
	{
		if (footer_ != null) footer_.ChangeLanguage();
	}

	private void Init()
	{
		footer_ = new FooterMenu();

		state_ = State.LOAD;

		Pause = PauseTab = Command = false;

		Party.LoadHero();
		foreach (HeroData hero in HeroData.GetList())
		{
			hero.UpdateIcon();
		}
	}

	public void OnDestroy()
	{
		if (footer_ != null)
		{
			footer_.Destroy();
			footer_ = null;
		}
	}



	public void Update()
	{
		if (Pause) Garrimex.Touch.Enable = false;

		// LOAD and READY each take one call, so footer_.Init runs on the third Update.
		switch (state_)
		{
			case State.LOAD:
				state_ = State.READY;
				break;

			case State.READY:
				state_ = State.INIT;
				break;

			case State.INIT:
				footer_.Init();
				state_ = State.UPDATE;
				break;

			case State.UPDATE:
				footer_.Update();
				break;
		}

		if (InGame.Playing)
		{
			Party.ChangeAutoHero();
			Party.EntryAutoHero();
			Party.AutoHeroIcon();
		}
		footer_.Disp();

		if (Pause) Garrimex.Fig.Square.Disp((Garrimex.Rect)Config.OUTGAME_RECT, (Garrimex.ColorEx) 0x00000040);

		Garrimex.Touch.Enable = !Popup.System.Active;
	}


	private void DebugDisp()
	{
	}
}
