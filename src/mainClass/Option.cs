/*
 * Shows the option screen as an embedded web view. Start pauses the game; Update then opens the
 * page with the user id and language and waits for the page's JSON callback. It saves sound,
 * language and name settings from that callback, then closes the view and unpauses. Being a
 * struct, it must be updated in place through the variable that holds it, since a copy would not
 * carry the state forward.
 */
using UnityEngine;

//オプション
public struct Option {
	//自由に触れる状態か
	public bool Done { get; private set; }
	//開いているか
	public bool Open { get; private set; }
	//private
	private enum State {
		INIT, OPEN, WAIT, END
	}
	private Popup.OneWindow win1_;
	private State state_;
	//開く
	public void Start() {
		Done = false;
		Open = true;
		state_ = State.OPEN;
		Main.Pause = true;
	}
	public void Update() {
		switch(state_) {
			//WEBビュー初期化。
			case State.OPEN:
				//ハッシュは現在ユーザーのID
				WebViewManager.Init();
				WebViewManager.OpenWebView("Option/index?hash=" + Web.System.UserId + "&lang=" + CommonData.Language);
				WebViewManager.SetRect(new Vector2(0f, 0f), new Vector2(1080f, 1920f));
				state_ = State.WAIT;
				break;
			//コールバックを待つ。
			//設定した値やthrow、お問い合わせページの起動なども。
			case State.WAIT:
				if (WebViewManager.call_back_ != null) {
					CallBackJson json = JsonUtility.FromJson<CallBackJson>(WebViewManager.call_back_);
					SaveData.SaveOption(json.bgm, json.se, json.lang, true);
					CommonData.Name = json.name;
					if(json.tutorial == 1) {
						//ゲームシステム説明
						Application.OpenURL("https://wp-game.example/?page_id=559");
					}

					state_ = State.END;
				}
				break;
			//終わる、WEBビューを閉じる。
			case State.END:
				WebViewManager.CloseWebView();
				Done = true;
				Open = false;
				Main.Pause = false;
				break;

		}
	}
	//コールバック用JSONクラス
	private class CallBackJson {
		public int bgm;
		public int se;
		public string lang;
		public string name;
		public int tutorial;
	}
}
