/*
 * Draws a screen mask through the mask material, using pooled draw objects queued on the current
 * layer. Between Start and End, Clear queues a quad covering the near plane with pass 4 and Disp
 * queues textured sprite quads. End queues a depth-only clear and resets Graphic.AddPass. Static
 * Init sets the geometry constants the Draw methods read, choosing 2D or 3D values. Each pool
 * rewinds in Start, so the same objects are reused from one Start to the next.
 */
using UnityEngine;

namespace Garrimex
{
	public class Mask
	{
		/// <summary>
		/// Set by Init: in 2D sprites keep unit scale at depth 1, in 3D their positions are
		/// multiplied by 4.
		/// </summary>
		static float near_;
		static float far_;
		static float rate_;
		static float near_w_;
		static float near_h_;

		public static void Init(bool three_d)
		{
			if (!three_d) {
				far_ = 1;
				rate_ = 1;
				near_ = -1;
				near_w_ = 540f;
				near_h_ = 960f;

			} else {
				far_ = 4499.723f;
				rate_ = 4f;
				near_ = -1498.8977f;
				near_w_ = 0.36429575f;
				near_h_ = 0.64711314f;
			}
		}

		DrawClear draw_clear_ = new DrawClear();
		DrawSet.Pool pool_set_;
		DrawSprite.Pool pool_spr_;

		//--- constructor ------------------//
		public Mask()
		{
			// The pools are structs, so Init gives each one its first node before any GetObject
			// call.
			pool_set_.Init();
			pool_spr_.Init();
		}

		//--- public function ----------------------//
		public void Start()
		{
			Graphic.AddPass = 1;
			pool_set_.Clear();
			pool_spr_.Clear();
		}

		public void End()
		{
			draw_clear_.Disp();
			Graphic.AddPass = 0;
		}

		public void Clear(float Z = 1)
		{
			var set = pool_set_.GetObject();
			set.Disp();
		}

		public void Disp(Texture tex,
			 float x    = 0,
			 float y    = 0,
			 float w    = 1080f,
			 float h    = 1920f,
			 bool disp = false)
		{
			var spr = pool_spr_.GetObject();
			// Turns the centre point into the lower-left corner; with the defaults the quad spans
			// -540 to 540 by -960 to 960.
			x -= w * 0.5f;
			y -= h * 0.5f;

			Position4 pos = new Position4(x, y, x + w, y, x + w, y + h, x, y + h);
			spr.Set(tex, ref pos, disp);
			spr.Disp();
		}

		public void Disp(Texture tex, ref Position4 pos, bool disp = false)
		{
			var spr = pool_spr_.GetObject();
			spr.Set(tex, ref pos, disp);
			spr.Disp();
		}

		public void Disp(Atlas.Texture tex, 
			float x = 0, float y = 0, float w = 1080f, float h = 1920f,
			bool disp = false)
		{
			var spr = pool_spr_.GetObject();
			x -= w * 0.5f;
			y -= h * 0.5f;

			// Atlas fractions place the sub-rectangle inside the given rectangle; for example X0 =
			// 0.25 with w = 1080 and x = -540 gives -270.
			float _x0 = w * tex.X0 + x;
			float _x1 = w * tex.X1 + x;
			float _y0 = h * tex.Y0 + y;
			float _y1 = h * tex.Y1 + y;

			Position4 pos = new Position4(_x0, _y0, _x1, _y0, _x1, _y1, _x0, _y1);
			spr.Set(tex, ref pos, disp);
			spr.Disp();
		}

		public void Disp(Atlas.Texture tex, ref Position4 pos, bool disp = false)
		{
			var spr = pool_spr_.GetObject();
			spr.Set(tex, ref pos, disp);
			spr.Disp();
		}

		//------ DrawSet ----------------------//
		class DrawSet : DrawObject
		{
			public DrawSet Link;
			public override void Draw()
			{
				SetMaterial(Graphic.MatMask, 4);
				// Corners at the near-plane half extents, so the quad fills the view.
				GL.Vertex3(-near_w_, -near_h_, near_);
				GL.Vertex3( near_w_, -near_h_, near_);
				GL.Vertex3( near_w_,  near_h_, near_);
				GL.Vertex3(-near_w_,  near_h_, near_);
			}

			public struct Pool {
				DrawSet top_;
				DrawSet use_;
				public void Init()
				{
					top_ = use_ = new DrawSet();
				}

				/// <summary>
				/// Returns the current node and advances, growing the chain by one node when it
				/// reaches the end; after Clear the same nodes are handed out again in order.
				/// </summary>
				public DrawSet GetObject()
				{
					var res = use_;
					if (use_.Link == null) { use_.Link = new DrawSet(); }
					use_ = use_.Link;
					return res;
				}

				public void Clear() { use_ = top_; }
			}
		}

		//------ DrawClear ----------------------//
		class DrawClear : DrawObject
		{
			public override void Draw()
			{
				SetMaterialNull();
				// Clears only depth, leaving colour intact.
				GL.Clear(true, false, Color.black);
			}
		}

		//------ DrawSprite ----------------------//
		class DrawSprite : DrawObject
		{	
			public DrawSprite Link;
			Position4 pos_;
			Position4 uv_;
			int pass_;
			Texture tex_a_;

			public void Set(Texture tex, ref Position4 pos, bool disp)
			{
				Tex    = tex;
				tex_a_ = null;
				pos_   = pos;
				uv_    = Position4.INIT;
				// Pass 1 when disp is set, else 0; an atlas entry with an alpha texture adds 2,
				// giving a pass from 0 to 3.
				pass_  = disp ? 1 : 0;
			}

			public void Set(Atlas.Texture tex, ref Position4 pos, bool disp)
			{
				Tex    = tex.Tex;
				tex_a_ = tex.TexA;
				pos_   = pos;
				uv_    = tex.Uv;
				pass_  = disp ? 1 : 0;

				if (tex_a_ != null) { pass_ += 2; }
			}

			public override void Draw()
			{
				SetMaterial(Graphic.MatMask, Tex, tex_a_, pass_);
				GL.Color(Color.white);
				GL.TexCoord2(uv_.X0, uv_.Y0);
				// Positions are multiplied by rate_ and placed at depth far_, both chosen by Init.
				GL.Vertex3(pos_.X0 * rate_, pos_.Y0 * rate_, far_);
				GL.TexCoord2(uv_.X1, uv_.Y1);
				GL.Vertex3(pos_.X1 * rate_, pos_.Y1 * rate_, far_);
				GL.TexCoord2(uv_.X2, uv_.Y2);
				GL.Vertex3(pos_.X2 * rate_, pos_.Y2 * rate_, far_);
				GL.TexCoord2(uv_.X3, uv_.Y3);
				GL.Vertex3(pos_.X3 * rate_, pos_.Y3 * rate_, far_);
			}

			public struct Pool
			{
				DrawSprite top_;
				DrawSprite use_;

				public void Init()
				{
					top_ = use_ = new DrawSprite();
				}

				public DrawSprite GetObject()
				{
					var res = use_;
					if (use_.Link == null) { use_.Link = new DrawSprite(); }
					use_ = use_.Link;
					return res;
				}

				public void Clear() { use_ = top_; }
			}
		}
	}
}
