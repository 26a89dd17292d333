/*
 * Owns an AePlayer loaded with its atlas and a Task at the given priority. The task's Disp
 * switches to the EVENT layer, draws the animation and returns to MAIN. Delete clears the task
 * before freeing the player, so nothing stays set to draw it.
 */
using Garrimex;

namespace Event {
	//イベントで重ねて描くアニメ（EVENT レイヤー、毎フレーム Task で描く）
	internal class Overlay {
		public Garrimex.AePlayer Ae { get; private set; }
		private Task task_;

		public Overlay(Id.Atlas atlas, Id.Ae ae, Priority pri, bool loop) {
			Ae = Loader.AePlayer.Load(ae, Loader.Atlas.Load(atlas), true);
			Ae.Loop = loop;
			task_ = new Task(Disp, pri);
		}

		//解放
		public void Delete() {
			task_.Clear();
			task_ = null;
			Ae.Delete();
			Ae = null;
		}

		//描画
		private void Disp() {
			Graphic.SetLayer(Layer.EVENT);
			Ae.Disp();
			Graphic.SetLayer(Layer.MAIN);
		}
	}
}
