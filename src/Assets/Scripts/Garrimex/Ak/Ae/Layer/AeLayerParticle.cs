/*
 * Emits and draws particles. Each Disp runs DrawParticle.Update once per Sys.UnscaledDeltaFrame,
 * then stores the emitter position and attribute, then calls Disp. Particles sit in a ring buffer
 * list_ running from start_ (oldest) to end_ (next free), with indices wrapped by and_. Frame data
 * fields act as particle parameters: XX sets spawn spacing, XY life decrease, XZ/XW emitter
 * position, YX/YY spawn spread, YZ speed, YW gravity, WX/WY/WZ size, and Color/Color2 the start
 * and end colours. AeParticleData.Init loads the textures that tex_no selects, so it must run
 * before a layer is constructed.
 */
using UnityEngine;
using System;

namespace Garrimex {
/// <summary>
/// パーティクル表示のレイヤー
/// </summary>
internal class AeLayerParticle : AeLayer {
	/// <summary>
	/// パーティクル二クラス
	/// </summary>
	protected DrawParticle draw_;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AeLayerParticle(int buf_size, int tex_no, int fade) {
		// tex_no indexes AeParticleData.Tex, which holds entries 0–4.
		draw_ = new DrawParticle(buf_size, AeParticleData.Tex[tex_no], fade);
	}

	/// <summary>
	/// 表示
	/// </summary>
	public override void Disp(AePlayer ae, ref AePlayer.FrameData dat) {
		// Simulation steps once per elapsed frame count; when that count is 0 the particles are
		// drawn without moving.
		for (int i = Sys.UnscaledDeltaFrame; i > 0; --i) {
			draw_.Update(ae, ref dat);
		}
		// Particle coordinates stay relative to the emitter; the ae.X/ae.Y offset is added only at
		// draw time.
		draw_.Set(ae.X, ae.Y, dat.Attr);
		draw_.Disp();
	}    
	
	/// <summary>
	/// 状態をリセット
	/// </summary>
	public override void Reset() {
		draw_.Reset();
	}
    
	/// <summary>
	/// 不定方向にたくさん飛ぶパーティクル表示クラス
	/// </summary>
	protected class DrawParticle : DrawParticleBase {
		/// <summary>
		/// パーティクルのパラメータ
		/// </summary>
		private Particle[] list_;
		/// <summary>
		/// 前回の座標
		/// </summary>
		private float bfo_x_, bfo_y_;
		/// <summary>
		/// フェードアウトの関数
		/// </summary>
		private FadeFunc fade_func_;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public DrawParticle(int buf_size, Texture tex, int fade) : base(buf_size, tex) {
			// fade picks how alpha changes as rate goes from 0 at spawn to 1 at end of life. For
			// example, case 1 gives 0.75 at rate 0.5. Cases 0 and 5 are identical.
			list_ = new Particle[buf_size];
			switch (fade) {
			case 0:
				// ずっと1
				fade_func_ = rate => 1.0f;
				break;
			case 1:
				// 消えていく
				fade_func_ = rate => 1.0f - (rate * rate);
				break;
			case 2:
				// 消えていく
				fade_func_ = rate => 1.0f - rate;
				break;
			case 3:
				// だんだん明るくなっていく
				fade_func_ = rate => rate;
				break;
			case 4:
				// 最初暗くて、段々明るくなり、少しずつ消えていく
				fade_func_ = rate => {
					// Ramps up over the first quarter, holds, then falls: rate 0.1 gives 0.4, 0.5
					// gives 1 and 0.9 gives 0.4.
					if (rate < 0.25f) {
						rate *= 4;
					} else if (rate < 0.75f) {
						rate = 1;
					} else {
						rate = (1-rate) * 4;
					}
					return rate;
				};
				break;
			case 5:
				// ずっと1
				fade_func_ = rate => 1.0f;
				break;
			}
		}
		
		/// <summary>
		/// 一つずつフレームの動作
		/// </summary>
		public void Update(AePlayer ae, ref AePlayer.FrameData dat) {
			// Frame alpha is normalised to 0–1 and scaled by the player's Alpha, so 255 with Alpha
			// 1 gives 1.
			float alpha = dat.Color.a * (1.0f/255) * ae.Alpha;
			
			// フレームの動作
			if (start_ != end_) {
				// 既存パーティクルの移動
				int n = end_;
				// Walks from the newest particle back to start_ inclusive; the do-while is safe
				// because the buffer is not empty here.
				do {
					n = (n-1) & and_;
					// rate = 1 - life. With liferate 0.1, after 5 steps life is 0.5 and rate is
					// 0.5.
					list_[n].life -= list_[n].liferate;
					float rate = 1 - list_[n].life;
					
					// 座標移動
					list_[n].x += list_[n].ax;
					list_[n].y += list_[n].ay;
					// Gravity is taken off the vertical speed after each move, so the path bends a
					// little more every step.
					list_[n].ay -= list_[n].gravity;
					
					// 色（サイズ）
					list_[n].size = list_[n].size_add + list_[n].size_mul * rate;
					list_[n].color.r = list_[n].color_r_add + list_[n].color_r_mul * rate;
					list_[n].color.g = list_[n].color_g_add + list_[n].color_g_mul * rate;
					list_[n].color.b = list_[n].color_b_add + list_[n].color_b_mul * rate;
					list_[n].color.a = alpha * fade_func_(rate);
				} while (n != start_);
				
				// 範囲外パーティクルの削除
				while (list_[start_].life < 0) {
					start_ = (start_+1) & and_;
					if (start_ == end_) break;
				}
			}
			
			// 表示の反転に合わせる
			float x = (ae.Flip & Flip.H) == 0 ? dat.XZ : -dat.XZ;
			float y = (ae.Flip & Flip.V) == 0 ? dat.XW : -dat.XW;
			
			// 新規パーティクルの追加
			if (dat.XX > 0) {
				while (rate_ < 1) {
					// 移動方向
					short dir = (short)UnityEngine.Random.Range(0, 65536);
					// 移動距離
					float dist = UnityEngine.Random.value;
					// 1 - v² keeps dist in 0–1 but pushes it toward 1, so spawn points gather near
					// the edge of the YX/YY spread.
					dist = 1-dist*dist;
					
					// 座標
					list_[end_].x = (x-bfo_x_) * rate_ + bfo_x_ + Garrimex.Math.Cos(dir) * dist * dat.YX;
					list_[end_].y = (y-bfo_y_) * rate_ + bfo_y_ + Garrimex.Math.Sin(dir) * dist * dat.YY;
					
					// サイズ
					float size = UnityEngine.Random.Range(1-dat.WZ, 1+dat.WZ);
					list_[end_].size = list_[end_].size_add = size * dat.WX;
					list_[end_].size_mul = size * dat.WY;
					
					// 移動方向
					dir = (short)UnityEngine.Random.Range(0, 65536);
					// 移動距離
					dist = Garrimex.Math.Sin((short)UnityEngine.Random.Range(0, 65536));
					// Velocity has a random direction and a magnitude of YZ scaled by a random Sin
					// value.
					list_[end_].ax = Garrimex.Math.Cos(dir) * dist * dat.YZ;
					list_[end_].ay = Garrimex.Math.Sin(dir) * dist * dat.YZ;
					list_[end_].gravity = dat.YW;
					
					// ライフ
					list_[end_].life = 1;
					// Life starts at 1 and drops by XY each step, so a particle lasts about 1/XY
					// steps.
					list_[end_].liferate = dat.XY;
					
					// 色
					list_[end_].color.r = dat.Color.r * (1.0f / 255);
					list_[end_].color.g = dat.Color.g * (1.0f / 255);
					list_[end_].color.b = dat.Color.b * (1.0f / 255);
					list_[end_].color.a = alpha * fade_func_(0);
					
					list_[end_].color_r_add = list_[end_].color.r;
					list_[end_].color_g_add = list_[end_].color.g;
					list_[end_].color_b_add = list_[end_].color.b;
					// The colour moves from Color at spawn to Color2 at end of life.
					list_[end_].color_r_mul = dat.Color2.r * (1.0f / 255) - list_[end_].color.r;
					list_[end_].color_g_mul = dat.Color2.g * (1.0f / 255) - list_[end_].color.g;
					list_[end_].color_b_mul = dat.Color2.b * (1.0f / 255) - list_[end_].color.b;

					rate_ += dat.XX;
					end_ = (end_+1) & and_;
				}
				rate_--;
			}
			
			// 前回座標保存
			bfo_x_ = x;
			bfo_y_ = y;
		}

		public override void Draw() {
			// Draws from newest to oldest; pass_ was set in Set.
			SetMaterial(Graphic.MatTable[(int)attr_], tex_, pass_);
			
			int n = end_;
			// next wraps with and_, so the walk passes index 0 correctly on its way back to
			// start_.
			for (int next; n != start_; n = next) {
				next = (n-1) & and_;
				
				// 座標などを指定してポリゴン表示
				list_[next].Draw(aex_, aey_);
			}
		}

		/// <summary>
		/// パーティクル一つ分の情報
		/// </summary>
		private struct Particle {
			/// <summary>
			/// 座標
			/// </summary>
			public float x;
			public float y;
			/// <summary>
			/// サイズ
			/// </summary>
			public float size;
			/// <summary>
			/// 色
			/// </summary>
			public Color color;
			/// <summary>
			/// サイズの変化量と初期値
			/// </summary>
			public float size_mul;
			public float size_add;
			/// <summary>
			/// 移動量
			/// </summary>
			public float ax;
			public float ay;
			/// <summary>
			/// 重力
			/// </summary>
			public float gravity;
			/// <summary>
			/// ライフと減少量
			/// </summary>
			public float life;
			public float liferate;
			/// <summary>
			/// 色の初期値と変化量
			/// </summary>
			public float color_r_add;
			public float color_r_mul;
			public float color_g_add;
			public float color_g_mul;
			public float color_b_add;
			public float color_b_mul;

			/// <summary>
			/// ポリゴン表示
			/// </summary>
			public void Draw(float aex, float aey) {
				// Each live particle becomes a square of side 2*size centred on its position plus
				// the emitter offset, with UVs covering the whole texture.
				if (life >= 0) {
					GL.Color(color);
					float px = x + aex;
					float py = y + aey;
					GL.TexCoord2(0, 0);
					GL.Vertex3(px - size, py - size, 0);
					GL.TexCoord2(1, 0);
					GL.Vertex3(px + size, py - size, 0);
					GL.TexCoord2(1, 1);
					GL.Vertex3(px + size, py + size, 0);
					GL.TexCoord2(0, 1);
					GL.Vertex3(px - size, py + size, 0);
				}
			}
		}
	}
}

/// <summary>
/// パーティクル表示の基底クラス
/// </summary>
public class DrawParticleBase : DrawObject {
	/// <summary>
	/// テクスチャ
	/// </summary>
	protected Texture tex_;
	/// <summary>
	/// バッファサイズ
	/// </summary>
	protected int buf_size_;
	/// <summary>
	/// バッファサイズのビットチェック
	/// </summary>
	protected int and_;
	/// <summary>
	/// tale
	/// </summary>
	protected int start_;
	/// <summary>
	/// head
	/// </summary>
	protected int end_;
	/// <summary>
	/// 追加数の初期化用
	/// </summary>
	protected float rate_;
	/// <summary>
	/// 描画属性(加算とか)
	/// </summary>
	protected Attribute attr_;
	/// <summary>
	/// 座標オフセット値
	/// </summary>
	protected float aex_, aey_;

	/// <summary>
	/// フェードアウトの関数
	/// </summary>
	protected delegate float FadeFunc(float r);

	/// <summary>
	/// マテリアルのパス
	/// </summary>
	protected int pass_;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public DrawParticleBase(int buf_size, Texture tex) {
		buf_size_ = buf_size;
		tex_ = tex;
		
		// The mask works as a modulo only when buf_size is a power of two: 256 gives 255, and
		// index 256 & 255 = 0.
		and_ = buf_size_-1;
		Reset();
	}
	
	/// <summary>
	/// 状態をリセット
	/// </summary>
	public void Reset() {
		// Empties the ring. rate_ = 1 means the first step spawns nothing and drops the
		// accumulator to 0.
		rate_ = 1;
		start_ = end_ = 0;
	}

	/// <summary>
	/// フレーム分の処理
	/// </summary>
	public void Set(float x, float y, Attribute attr) {
		aex_ = x;
		aey_ = y;
		attr_ = attr;
		// The pass is reset to Graphic.AddPass every frame, whatever attribute is passed.
		pass_ = Graphic.AddPass;
	}
}

/// <summary>
/// パーティクル情報
/// </summary>
public static class AeParticleData {
	public static Texture[] Tex;

	/// <summary>
	/// 初期化
	/// </summary>
	public static void Init() {
		// The order of these five entries defines the tex_no values 0–4.
		Tex = new Texture[5];
		Tex[0] = Resources.Load<Texture>("Garrimex/Star");
		Tex[1] = Resources.Load<Texture>("Garrimex/ShadedSpher");
		Tex[2] = Resources.Load<Texture>("Garrimex/FadedSphere");
		Tex[3] = Resources.Load<Texture>("Garrimex/ShadedFaded");
		Tex[4] = Resources.Load<Texture>("Garrimex/Bubble");
	}
}

}
