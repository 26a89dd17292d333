/*
 * Draws one atlas image as a transformed quad. Disp and UpdatePos both compute the four corners
 * into the inherited pos_ through SetPosAtlas. When Tex is null they fall back to SetPosNormal,
 * and Disp then draws nothing. Disp draws with the frame colour, whose alpha is multiplied by the
 * player's Alpha. The nested Anime class changes Tex on every Disp to an entry from a run of
 * consecutive atlas entries, and it advances with a frame countdown that stops while the player is
 * paused.
 */
using UnityEngine;

namespace Garrimex {
/// <summary>
/// テクスチャを貼るレイヤー
/// </summary>
public class AeLayerAtlas : AeLayer {
	/// <summary>
	/// 表示画像
	/// </summary>
	public Atlas.Texture Tex;

	/// <summary>
	/// アニメを初期化
	/// </summary>
	public AeLayerAtlas(Atlas.Texture tex = null) {
		Tex = tex;
	}

	/// <summary>
	/// テクスチャを取得
	/// </summary>
	public override Atlas.Texture Texture { get { return Tex; } set { Tex = value; } }

	/// <summary>
	/// 表示
	/// </summary>
	public override void Disp(AePlayer ae, ref AePlayer.FrameData dat) {
		if (Tex == null) {
			SetPosNormal(ae, ref dat);
			return;
		}
		
		SetPosAtlas(ae, ref dat);
		
		// The product is truncated by the byte cast, so colour alpha 200 with ae.Alpha 0.5 gives
		// 100.
		var col = new ColorEx(dat.Color.r, dat.Color.g, dat.Color.b, (byte)(dat.Color.a * ae.Alpha));

		Sprite.Disp(Tex, ref pos_, col, dat.Attr);
	}

	public override void UpdatePos(AePlayer ae, ref AePlayer.FrameData dat) {
		if (Tex == null) {
			SetPosNormal(ae, ref dat);
			return;
		}
		
		SetPosAtlas(ae, ref dat);
	}	

	protected void SetPosAtlas(AePlayer ae, ref AePlayer.FrameData dat) {
		// Each corner's local x and y are passed through the frame's 2x2 matrix: screen x = X*XX +
		// Y*YX and screen y = X*XY + Y*YY. Corners run (X0,Y0), (X1,Y0), (X1,Y1), (X0,Y1). For
		// example, with X0=-8, Y0=-4, XX=YY=1, XY=YX=0, WX=10 and ae.X=100, corner 0 lands at x =
		// -8 + 0 + 110 = 102.
		float tx0 = Tex.X0 * dat.XX;
		float tx1 = Tex.X0 * dat.XY;
		float tx2 = Tex.X1 * dat.XX;
		float tx3 = Tex.X1 * dat.XY;
		float ty0 = Tex.Y0 * dat.YX;
		float ty1 = Tex.Y0 * dat.YY;
		float ty2 = Tex.Y1 * dat.YX;
		float ty3 = Tex.Y1 * dat.YY;
		// A Flip value outside these four cases leaves pos_ as it was from the previous call.
		switch (ae.Flip) {
		case Flip.NORMAL:
			float px = dat.WX + ae.X;
			float py = dat.WY + ae.Y;
			pos_ = new Position4(tx0 + ty0 + px, tx1 + ty1 + py,
								 tx2 + ty0 + px, tx3 + ty1 + py,
								 tx2 + ty2 + px, tx3 + ty3 + py,
								 tx0 + ty2 + px, tx1 + ty3 + py);
			break;
		case Flip.H:
			// Horizontal flip negates the transformed offsets and WX, but not ae.X, so the quad
			// mirrors around the player's position. The example corner above becomes -(-8) - 10 +
			// 100 = 98.
			float px_ = -dat.WX + ae.X;
			float py_ =  dat.WY + ae.Y;
			pos_ = new Position4(-tx0 - ty0 + px_, tx1 + ty1 + py_,
								 -tx2 - ty0 + px_, tx3 + ty1 + py_,
								 -tx2 - ty2 + px_, tx3 + ty3 + py_,
								 -tx0 - ty2 + px_, tx1 + ty3 + py_);
			break;
		case Flip.V:
			float px__ =  dat.WX + ae.X;
			float py__ = -dat.WY + ae.Y;
			pos_ = new Position4(tx0 + ty0 + px__, -tx1 - ty1 + py__,
								 tx2 + ty0 + px__, -tx3 - ty1 + py__,
								 tx2 + ty2 + px__, -tx3 - ty3 + py__,
								 tx0 + ty2 + px__, -tx1 - ty3 + py__);
			break;
		case Flip.HV:
			float px___ = -dat.WX + ae.X;
			float py___ = -dat.WY + ae.Y;
			pos_ = new Position4(-tx0 - ty0 + px___, -tx1 - ty1 + py___,
								 -tx2 - ty0 + px___, -tx3 - ty1 + py___,
								 -tx2 - ty2 + px___, -tx3 - ty3 + py___,
								 -tx0 - ty2 + px___, -tx1 - ty3 + py___);
			break;
		}
	}

	///=====================================================================

	/// <summary>
	/// アニメテクスチャを貼るレイヤー
	/// </summary>
	public class Anime : AeLayerAtlas {
		/// <summary>
		/// アトラスのポインタ
		/// </summary>
		protected Atlas atlas_;
		/// <summary>
		/// 表示画像番号
		/// </summary>
		protected int no_;
		/// <summary>
		/// アニメ数
		/// </summary>
		protected int size_;
		/// <summary>
		/// 切り替えフレーム
		/// </summary>
		protected int frame_;
		/// <summary>
		/// アニメ画像番号
		/// </summary>
		protected int now_;
		/// <summary>
		/// 切り替えフレームカウンタ
		/// </summary>
		protected int now_frame_;

		/// <summary>
		/// アニメを初期化
		/// </summary>
		public Anime(Atlas atlas, int no, int size, int frame) : base() {
			// no_ is the first atlas index, size_ is the number of images and frame_ is how many
			// Disp calls each image stays on screen.
			atlas_ = atlas;
			no_ = no;
			size_ = size;
			frame_ = frame;
			now_ = 0;
			now_frame_ = frame;
		}
		
		/// <summary>
		/// アニメレイヤをコピーしてアニメを初期化
		/// </summary>
		public Anime(Anime obj) : base() {
			atlas_ = obj.atlas_;
			no_ = obj.no_;
			size_ = obj.size_;
			frame_ = obj.frame_;
			// Only the settings are copied; playback restarts at the first image.
			now_ = 0;
			now_frame_ = frame_;
		}
		
		/// <summary>
		/// 表示
		/// </summary>
		public override void Disp(AePlayer ae, ref AePlayer.FrameData dat) {
			// The image is taken before the counter advances, so each image shows for frame_
			// calls. With frame_=3 and size_=2 the sequence is no_, no_, no_, no_+1, no_+1, no_+1,
			// no_, and so on. If frame_ is 0 or less, the image advances on every call.
			Tex = atlas_[no_ + now_];
			if (!ae.Pause) {
				now_frame_--;
				if (now_frame_ <= 0) {
					now_frame_ = frame_;
					now_++;
					if (now_ >= size_) now_ = 0;
				}
			}
			base.Disp(ae, ref dat);
		}
		
		/// <summary>
		/// 状態をリセット
		/// </summary>
		public override void Reset() {
			// Restarts playback from the first image with a full countdown.
			now_frame_ = frame_;
			now_ = 0;
		}
	}
}

}
