/*
 * Shows at most one looping event background. Start deletes any previous overlay and, unless the
 * value is BG_STAGE, creates a new looping overlay and plays it; End deletes it.
 */
using Garrimex;

namespace Event {
	//イベント背景（Id.Ae.EVENTBG）
	public static class Bg {
		private static Overlay overlay_;

		//表示開始、BG_STAGE はイベント背景を出さずにステージを見せる
		public static void Start(ScriptBg bg) {
			// Ending first means a repeated Start never leaves two backgrounds drawing.
			End();
			if (bg == ScriptBg.BG_STAGE) return;

			//キャラや吹き出しより先に描く
			overlay_ = new Overlay(Id.Atlas.EVENTBG, Id.Ae.EVENTBG, Priority.USER_SPINE_UPDATE, true);
			overlay_.Ae.Play();
		}

		//終了
		public static void End() {
			if (overlay_ == null) return;
			overlay_.Delete();
			overlay_ = null;
		}
	}
}
