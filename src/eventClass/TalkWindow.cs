using Garrimex;

namespace Event {
	//会話の吹き出し（Id.Ae.BALLOON、マーカー番号 = ScriptWindowType）
	public static class TalkWindow {
		private static Garrimex.AePlayer ae_;
		private static Task task_;

		//吹き出しの種類を決めて表示
		public static void Start(ScriptWindowType type) {
			if (ae_ == null) {
				Garrimex.Atlas atlas = Loader.Atlas.Load(Id.Atlas.BALLOON);
				ae_ = Loader.AePlayer.Load(Id.Ae.BALLOON, atlas, true);
				//出てきたら最後のフレームで止める
				ae_.Loop = false;
				task_ = new Task(Disp, Priority.USER_EVENT_TALK);
			}
			ae_[AeBalloon.TEXT].String = string.Empty;
			ae_.Play((int)type);
		}

		//台詞
		public static void SetText(string text) {
			ae_[AeBalloon.TEXT].String = text;
		}

		//終了
		public static void End() {
			if (ae_ == null) return;
			task_.Clear();
			task_ = null;
			ae_.Delete();
			ae_ = null;
		}

		//描画
		private static void Disp() {
			Graphic.SetLayer(Layer.EVENT);
			ae_.Disp();
			Graphic.SetLayer(Layer.MAIN);
		}
	}
}
