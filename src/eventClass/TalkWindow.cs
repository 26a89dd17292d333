/*
 * Keeps one balloon overlay, created on the first Start and reused after that. Each Start clears
 * the text and plays the section chosen by the window type, SetText replaces the line, and End
 * frees the overlay. Start must run before SetText.
 */
using Garrimex;

namespace Event {
	//会話の吹き出し（Id.Ae.BALLOON、マーカー番号 = ScriptWindowType）
	public static class TalkWindow {
		private static Overlay overlay_;

		//吹き出しの種類を決めて表示
		public static void Start(ScriptWindowType type) {
			if (overlay_ == null) {
				//出てきたら最後のフレームで止める
				overlay_ = new Overlay(Id.Atlas.BALLOON, Id.Ae.BALLOON, Priority.USER_EVENT_TALK, false);
			}
			// The text is cleared first, so the previous line doesn't show in the new balloon.
			overlay_.Ae[AeBalloon.TEXT].String = string.Empty;
			overlay_.Ae.Play((int)type);
		}

		//台詞
		public static void SetText(string text) {
			overlay_.Ae[AeBalloon.TEXT].String = text;
		}

		//終了
		public static void End() {
			if (overlay_ == null) return;
			overlay_.Delete();
			overlay_ = null;
		}
	}
}
