/*
 * Draws the connection indicator on the loader layer while Active is set and for a short time
 * afterwards. Init must run before the first Update, because Update draws through ae_.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using Garrimex;

namespace Web
{
	public static class Icon
	{
		public static bool Active = false;

		private static Atlas atlas_;
		private static AePlayer ae_;

		private static bool disp_;
		private static float time_;


		public static void Init () {
			atlas_ = Loader.PkgAtlas.Load(Id.PkgAtlas.CONNECTION);
			ae_ = Loader.PkgAePlayer.Load (Id.PkgAe.CONNECTION, atlas_);
			ae_.Play();
		}

		public static void OnDestroy() {
			if (ae_ != null) {
				ae_.Delete ();
				ae_ = null;
			}
			if (atlas_ != null) {
				atlas_.Delete ();
				atlas_ = null;
			}
		}

		public static void Update() {
			if (Active) {
				disp_ = true;
				// Every active frame resets the countdown, so the icon stays up for 0.2 s after
				// Active turns off. At 60 frames per second, deltaTime is about 0.0167, which
				// gives roughly 12 more frames.
				time_ = 0.2f;
			}

			if (disp_) {
				Garrimex.Graphic.SetLayer(Garrimex.Layer.LOADER);
				ae_.Disp ();
				Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);

				//指定時間隠す
				time_ -= UnityEngine.Time.deltaTime;
				if (time_ < 0f) {
					disp_ = false;
				}
			}
		}
	}
}
