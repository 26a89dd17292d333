/*
 * Draws solid-colour quads. Square.Disp turns a Rect into corners, fills a new DrawSquare with
 * them, the colour and the current Graphic.AddPass, and calls its Disp. The square's Draw binds
 * the shared material and sends the four corners through GL in Position4 order.
 */
using UnityEngine;

namespace Garrimex
{
	//--------------------------------------//
	// 図形描画
	//--------------------------------------//
	public static class Fig
	{
		static Material mat_;

		public static class Square
		{
			public static void Disp(Rect rect, ColorEx col)
			{
				var pos = new Position4(rect.X, rect.Y, rect.W, rect.H);
				Disp(ref pos, col);
			}

			public static void Disp(ref Position4 pos, ColorEx col)
			{
				// The material is made on the first draw and shared by every square.
				if (mat_ == null) { mat_ = new Material(Shader.Find("Garrimex/Color")); }
				var p = new DrawSquare();
				p.Set(ref pos, col);
				p.Disp();
			}
		}

		class DrawSquare : DrawObject
		{
			Position4 pos_;
			ColorEx col_;
			int pass_;

			public void Set(ref Position4 pos, ColorEx col)
			{
				pos_ = pos;
				col_ = col;
				// The pass is read when the square is set up, so later changes to Graphic.AddPass
				// don't affect it.
				pass_ = Graphic.AddPass;
			}

			public override void Draw()
			{
				SetMaterial(mat_, pass_);
				GL.Color(col_);
				GL.Vertex3(pos_.X0, pos_.Y0, 0);
				GL.Vertex3(pos_.X1, pos_.Y1, 0);
				GL.Vertex3(pos_.X2, pos_.Y2, 0);
				GL.Vertex3(pos_.X3, pos_.Y3, 0);
			}
		}
	}
}
