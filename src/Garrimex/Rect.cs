/*
 * A plain rectangle from its corner plus width and height, with an explicit copy from
 * UnityEngine.Rect.
 */
namespace Garrimex
{
	//--------------------------------------//
	// 矩形 (左下 X, Y と幅、高さ)
	//--------------------------------------//
	public struct Rect
	{
		public float X;
		public float Y;
		public float W;
		public float H;

		public Rect(float x, float y, float w, float h)
		{
			X = x; Y = y; W = w; H = h;
		}

		public static explicit operator Rect(UnityEngine.Rect r)
		{
			return new Rect(r.x, r.y, r.width, r.height);
		}
	}
}
