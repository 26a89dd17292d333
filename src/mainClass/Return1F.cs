/*
 * Asks through Return1FWindow whether to go back to the first floor. A yes calls InGame.Return1f
 * and leaves Main.Pause set, a no clears the pause, and Return records the answer.
 */
using UnityEngine;

//1Fへの移動
public struct Return1F {
	public bool Done { get; private set; }
	public bool Return { get; private set; }
	private enum Step {
		INIT, WINDOW, END
	}
	private Step step_;
	private Popup.Return1FWindow ret_window_;

	//開始
	public void Start() {
		Done = false;
		Return = false;
		step_ = Step.INIT;
		Main.Pause = true;
	}

	//探索拠点画面で進める
	public void Update() {
		switch(step_) {
			//初期化、メインウインドウの表示
			case Step.INIT:
				//メインウインドウ
				if(ret_window_ == null) {
					ret_window_ = new Popup.Return1FWindow();
					step_ = Step.WINDOW;
				}
				break;

				//メインウインドウ解放まで
			case Step.WINDOW:
				// Done is raised one Update after the window closes, since this step only moves to
				// END.
				if(ret_window_.Done) {
					Return = ret_window_.Result;
					//中断する場合
					if (ret_window_.Result) {
						InGame.Return1f();
						step_ = Step.END;
					}
					//復帰する場合
					else {
						Main.Pause = false;
						step_ = Step.END;
					}
					ret_window_ = null;
				}
				break;

				//終了
			case Step.END:
				Done = true;
				break;
		}
	}
}
