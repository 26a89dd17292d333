/*
 * Shows one of two legal-notice pages in a web view using static state. OpenShikin or OpenTokusho
 * picks the page and arms INIT. Update, called each frame, then sets Open, opens the page and
 * waits for a callback whose state equals OK. On that callback it closes the view, sets Finish and
 * clears the page.
 */
using UnityEngine;

//=============================================================================
/**
 * 利用規約表示
 */
//=============================================================================
public class Terms
{
	public static bool Finish { get; private set; } = false;
	public static bool Open   { get; private set; } = false;
	
	private enum State
	{
		NONE,
		INIT,
		OPEN,
		WAIT,
		END,
	}

	private static Popup.OneWindow win1_;
	private static State state_;

	private class CallBackJson
	{
		public int state;
	}

	private enum CallBackState
	{
		FAILED,
		OK
	};

	private static string page_ = null;

	public Terms()
    {
    }

	/// <summary>
	/// 資金決済法表記画面を開く
	/// </summary>
	public static void OpenShikin()
	{
		// Ignored while a page is shown. Open is only set on the next Update, so two calls in the
		// same frame let the second page win.
		if (Open) return;
		page_ = "Term/shikin";
		state_ = State.INIT;
	}
	/// <summary>
	/// 特定商取引法表記画面を開く
	/// </summary>
	public static void OpenTokusho()
	{
		if (Open) return;
		page_ = "Term/tokusho";
		state_ = State.INIT;
	}
	/// <summary>
	/// 更新
	/// </summary>
	public static void Update()
	{
		switch (state_)
		{
			case State.INIT:
				Open = true;
				Finish = false;
				state_ = State.OPEN;
				break;
			case State.OPEN:
				if (page_ == null) break;
				WebViewManager.Init();
				WebViewManager.OpenWebView(page_);
				WebViewManager.SetRect(new Vector2(0, 0), new Vector2(1080, 1920));
				state_ = State.WAIT;
				break;
			case State.WAIT:
				if(WebViewManager.call_back_ != null)
				{
					var callbackJson = JsonUtility.FromJson<CallBackJson>(WebViewManager.call_back_);
					// Any other state, including FAILED, leaves the page open and keeps waiting.
					if(callbackJson.state == (int)CallBackState.OK)
					{
						state_ = State.END;
					}
				}
				break;
			// Resetting to NONE makes later Update calls do nothing until a page is opened again.
			case State.END:
				WebViewManager.CloseWebView();
				Finish = true;
				Open = false;
				page_ = null;
				state_ = State.NONE;
				break;
		}
	}
}
