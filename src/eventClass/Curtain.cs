/*
 * Holds one non-looping curtain overlay, which Init loads once and Destroy frees. The Play methods
 * jump to marker sections, and Done reports whether the current section has reached its end. Init
 * must run before Done or any Play call, because those read overlay_ directly.
 */
using Garrimex;

namespace Event {
	//幕（Id.Ae.CURTAN、マーカーは AeCurtan）
	public static class Curtain {
		private static Overlay overlay_;

		//再生中の区間が終わったか
		public static bool Done { get { return overlay_.Ae.EndFrame; } }

		//読み込み、読み込み済みならそのまま
		public static void Init() {
			if (overlay_ != null) return;
			//区間の最後で止める。イベントの一番手前、フェードと同じ順に描く
			overlay_ = new Overlay(Id.Atlas.CURTAIN, Id.Ae.CURTAN, Priority.USER_INGAME_FADE, false);
		}

		//解放
		public static void Destroy() {
			if (overlay_ == null) return;
			overlay_.Delete();
			overlay_ = null;
		}

		public static void PlayStart() { overlay_.Ae.Play(AeCurtan.START); }
		public static void PlayLoop() { overlay_.Ae.Play(AeCurtan.LOOP); }
		public static void PlayOpen() { overlay_.Ae.Play(AeCurtan.OPEN); }
		public static void PlayClose() { overlay_.Ae.Play(AeCurtan.CLOSE); }
		public static void PlayEnd() { overlay_.Ae.Play(AeCurtan.END); }
	}
}
