using Garrimex;

namespace Event {
	//イベント背景（Id.Ae.EVENTBG）
	public static class Bg {
		private static Garrimex.AePlayer ae_;
		private static Task task_;

		//表示開始、BG_STAGE はイベント背景を出さずにステージを見せる
		public static void Start(ScriptBg bg) {
			End();
			if (bg == ScriptBg.BG_STAGE) return;

			Garrimex.Atlas atlas = Loader.Atlas.Load(Id.Atlas.EVENTBG);
			ae_ = Loader.AePlayer.Load(Id.Ae.EVENTBG, atlas, true);
			ae_.Play();
			//キャラや吹き出しより先に描く
			task_ = new Task(Disp, Priority.USER_SPINE_UPDATE);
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
