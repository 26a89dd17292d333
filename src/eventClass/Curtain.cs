using Garrimex;

namespace Event {
	//幕（Id.Ae.CURTAN、マーカーは AeCurtan）
	public static class Curtain {
		private static Garrimex.AePlayer ae_;
		private static Task task_;

		//再生中の区間が終わったか
		public static bool Done { get { return ae_.EndFrame; } }

		//読み込み、読み込み済みならそのまま
		public static void Init() {
			if (ae_ != null) return;
			Garrimex.Atlas atlas = Loader.Atlas.Load(Id.Atlas.CURTAIN);
			ae_ = Loader.AePlayer.Load(Id.Ae.CURTAN, atlas, true);
			//区間の最後で止める
			ae_.Loop = false;
			//イベントの一番手前、フェードと同じ順に描く
			task_ = new Task(Disp, Priority.USER_INGAME_FADE);
		}

		//解放
		public static void Destroy() {
			if (ae_ == null) return;
			task_.Clear();
			task_ = null;
			ae_.Delete();
			ae_ = null;
		}

		public static void PlayStart() { ae_.Play(AeCurtan.START); }
		public static void PlayLoop() { ae_.Play(AeCurtan.LOOP); }
		public static void PlayOpen() { ae_.Play(AeCurtan.OPEN); }
		public static void PlayClose() { ae_.Play(AeCurtan.CLOSE); }
		public static void PlayEnd() { ae_.Play(AeCurtan.END); }

		//描画
		private static void Disp() {
			Graphic.SetLayer(Layer.EVENT);
			ae_.Disp();
			Graphic.SetLayer(Layer.MAIN);
		}
	}
}
