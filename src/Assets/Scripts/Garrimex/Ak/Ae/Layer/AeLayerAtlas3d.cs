/*
 * Draws an atlas image as a Unity mesh that carries depth. SetPosAtlas3d takes x and y from
 * SetPosAtlas, adds z from the XZ/YZ matrix terms and WZ, and copies the texture's UVs. Disp fills
 * one colour into all four vertices and stores the attribute. It then creates or refreshes mesh_
 * from the shared arrays and hands off to draw_. DrawObject3d.Draw reads the owner's Tex, attr_
 * and mesh_ to choose material and pass and submits the mesh. Anime3d repeats Anime's frame
 * stepping on top of this class.
 */
using UnityEngine;
using System;

namespace Garrimex {
/// <summary>
/// 3次元のテクスチャ貼るレイヤー
/// </summary>
public class AeLayerAtlas3d : AeLayerAtlas {
	/// <summary>
	/// Created in the constructor with a back-reference to this layer, so Draw always reads this
	/// layer's current state.
	/// </summary>
	private DrawObject3d draw_;
	/// <summary>
	/// ポリゴンの4頂点の座標
	/// </summary>
	private Vector3[] vert_;
	/// <summary>
	/// ポリゴンの4頂点のUV座標
	/// </summary>
	private Vector2[] uv_;
	/// <summary>
	/// ポリゴンの4頂点の色
	/// </summary>
	private Color32[] col_;
	/// <summary>
	/// 描画属性(加算とか)
	/// </summary>
	private Attribute attr_;
	/// <summary>
	/// UnityのMeshクラス
	/// </summary>
	private Mesh mesh_;

	/// <summary>
	/// アニメを初期化
	/// </summary>
	public AeLayerAtlas3d(Atlas.Texture tex = null) : base(tex) {
		// The same four-element arrays are refilled every frame and reassigned to the mesh.
		vert_  = new Vector3[4];
		uv_	= new Vector2[4];
		col_   = new Color32[4];
		draw_ = new DrawObject3d(this);
	}

	/// <summary>
	/// Zバッファを使用するか取得・設定する
	/// </summary>
	public override bool ZTest { get { return draw_.ZTest; } set { draw_.ZTest = value; } }

	/// <summary>
	/// 表示
	/// </summary>
	public override void Disp(AePlayer ae, ref AePlayer.FrameData dat) {
		if (Tex == null) {
			SetPosNormal(ae, ref dat);
			return;
		}
		
		SetPosAtlas3d(ae, ref dat);

		// The quad has a single flat colour; alpha is scaled by the player's Alpha just as in the
		// 2D layer.
		col_[0] = col_[1] = col_[2] = col_[3] = new Color32(dat.Color.r, dat.Color.g, dat.Color.b, (byte)(dat.Color.a * ae.Alpha));
		attr_ = dat.Attr;

		// The mesh is built on the first Disp, and the triangle indices are set only then.
		// Vertices are assigned before triangles so that indices 0–3 refer to existing vertices.
		// Later frames replace only vertices, UVs and colours.
		if (mesh_ == null) {
			mesh_ = new Mesh();
			mesh_.vertices = vert_;
			mesh_.uv = uv_;
			mesh_.colors32 = col_;
			mesh_.triangles = index_;
		} else {
			mesh_.vertices = vert_;
			mesh_.uv = uv_;
			mesh_.colors32 = col_;
		}

		// Drawing goes through draw_, whose Draw uses mesh_ and attr_ as they were just set.
		draw_.Disp();
	}

	public override void UpdatePos(AePlayer ae, ref AePlayer.FrameData dat) {
		if (Tex == null) {
			SetPosNormal(ae, ref dat);
			return;
		}
		
		SetPosAtlas3d(ae, ref dat);
	}	

	protected void SetPosAtlas3d(AePlayer ae, ref AePlayer.FrameData dat) {
		SetPosAtlas(ae, ref dat);
		// x and y come from the 2D path, so flip and the ae.X/ae.Y offset apply to them.
		vert_[0].x = pos_.X0;
		vert_[0].y = pos_.Y0;
		vert_[1].x = pos_.X1;
		vert_[1].y = pos_.Y1;
		vert_[2].x = pos_.X2;
		vert_[2].y = pos_.Y2;
		vert_[3].x = pos_.X3;
		vert_[3].y = pos_.Y3;
		
		// Depth is z = X*XZ + Y*YZ + WZ. It is neither flipped nor offset by the player. For
		// example, X0=-8, Y0=-4, XZ=0, YZ=1 and WZ=5 gives 1 for vertex 0.
		float tx0 = Tex.X0 * dat.XZ;
		float tx2 = Tex.X1 * dat.XZ;
		float ty0 = Tex.Y0 * dat.YZ;
		float ty2 = Tex.Y1 * dat.YZ;
		vert_[0].z = tx0 + ty0 + dat.WZ;
		vert_[1].z = tx2 + ty0 + dat.WZ;
		vert_[2].z = tx2 + ty2 + dat.WZ;
		vert_[3].z = tx0 + ty2 + dat.WZ;

		// UVs are copied corner for corner, so their order must match the vertex order above.
		uv_[0].x = Tex.Uv.X0;
		uv_[0].y = Tex.Uv.Y0;
		uv_[1].x = Tex.Uv.X1;
		uv_[1].y = Tex.Uv.Y1;
		uv_[2].x = Tex.Uv.X2;
		uv_[2].y = Tex.Uv.Y2;
		uv_[3].x = Tex.Uv.X3;
		uv_[3].y = Tex.Uv.Y3;
	}

	/// <summary>
	/// 4点のインデックス
	/// </summary>
	static int[] index_ = new int[]{0, 2, 1, 0, 3, 2};

	///=====================================================================

	/// <summary>
	/// レイヤーのメッシュを描画する
	/// </summary>
	private class DrawObject3d : DrawObject {
		/// <summary>
		/// Zバッファを使用するか取得・設定する
		/// </summary>
		public bool ZTest;
		/// <summary>
		/// The owning layer, which supplies the texture, attribute and mesh at draw time.
		/// </summary>
		private AeLayerAtlas3d obj_;

		public DrawObject3d(AeLayerAtlas3d obj) {
			obj_ = obj;
			ZTest = true;
		}

		public override void Draw() {
			// The pass is built from bits: 3 when depth testing is on, with 4 added when an alpha
			// texture exists. Depth test plus alpha texture gives 7.
			int pass = ZTest ? 3 : 0;
			if (obj_.Tex.TexA != null) {
				// アルファ値テクスチャを使用
				pass |= 4;
			}
			// The material is chosen by the draw attribute's integer value.
			SetMaterialMesh(Graphic.MatTable[(int)obj_.attr_], obj_.Tex.Tex, obj_.Tex.TexA, pass);
			// The identity matrix means vertex positions are used as they are. The mesh is drawn
			// with the material set up by the call above.
			Graphics.DrawMeshNow(obj_.mesh_, Matrix4x4.identity);
		}
	}

	///=====================================================================

	/// <summary>
	/// アニメテクスチャを貼るレイヤー
	/// </summary>
	public class Anime3d : AeLayerAtlas3d {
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
		public Anime3d(Atlas atlas, int no, int size, int frame) : base() {
			// Same role as Anime's constructor: no_ is the first atlas index, size_ the image
			// count and frame_ the calls per image.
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
		public Anime3d(Anime3d obj) : base() {
			// Copies only the settings; playback restarts at the first image.
			atlas_ = obj.atlas_;
			no_ = obj.no_;
			size_ = obj.size_;
			frame_ = obj.frame_;
			now_ = 0;
			now_frame_ = frame_;
		}
		
		/// <summary>
		/// 表示
		/// </summary>
		public override void Disp(AePlayer ae, ref AePlayer.FrameData dat) {
			// Same stepping as Anime.Disp, so each image is shown for frame_ calls before the
			// next.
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
			// Restarts playback from the first image.
			now_frame_ = frame_;
			now_ = 0;
		}
	}
}

}
