/*
 * A four-corner quad, built corner by corner or from x, y, width and height, with a point-inside
 * test.
 */
namespace Garrimex
{
	//--------------------------------------//
	// 4頂点の四角形 (画面座標または UV)
	//--------------------------------------//
	public struct Position4
	{
		public static Position4 INIT = new Position4(0, 0, 1, 0, 1, 1, 0, 1);

		public float X0;
		public float Y0;
		public float X1;
		public float Y1;
		public float X2;
		public float Y2;
		public float X3;
		public float Y3;

		public Position4(float x0, float y0, float x1, float y1, float x2, float y2, float x3, float y3)
		{
			X0 = x0; Y0 = y0;
			X1 = x1; Y1 = y1;
			X2 = x2; Y2 = y2;
			X3 = x3; Y3 = y3;
		}

		/// <summary>
		/// The corners go round from (x, y): (0, 0, 2, 1) gives (0,0), (2,0), (2,1), (0,1).
		/// </summary>
		public Position4(float x, float y, float w, float h)
			: this(x, y, x + w, y, x + w, y + h, x, y + h)
		{
		}

		// 点が四角形の内側か (頂点の回り方向は問わない)
		public bool CheckHit(float x, float y)
		{
			// A point is inside when the cross products for all four edges share one sign; zeros
			// are allowed, so points on an edge count. This test holds for convex quads. For the
			// quad above, (1, 0.5) gives all positive values, a hit, while (3, 0.5) gives c1 = -1
			// beside positive ones, a miss.
			float c0 = Cross(X0, Y0, X1, Y1, x, y);
			float c1 = Cross(X1, Y1, X2, Y2, x, y);
			float c2 = Cross(X2, Y2, X3, Y3, x, y);
			float c3 = Cross(X3, Y3, X0, Y0, x, y);
			bool neg = c0 < 0 || c1 < 0 || c2 < 0 || c3 < 0;
			bool pos = c0 > 0 || c1 > 0 || c2 > 0 || c3 > 0;
			return neg != pos;
		}

		static float Cross(float ax, float ay, float bx, float by, float x, float y)
		{
			return (bx - ax) * (y - ay) - (by - ay) * (x - ax);
		}
	}
}
