/*
 * Trig helpers on 16-bit angles where 65536 is a full turn and 32768 is pi: Sin and Cos read the
 * shared SinTbl, Atan scales radians back to these units, and Limit clamps.
 */
using UnityEngine;

namespace Garrimex {
	public partial class Math {
		public const double PI = System.Math.PI;
		/// <summary>
		/// Indexed by a ushort, so it must hold 65536 entries before Sin or Cos is called.
		/// </summary>
		public static float[] SinTbl;

		public static float Sqrt(float a) {
			return (float)System.Math.Sqrt(a);
		}
		public static int Atan(float a) {
			return (int)(System.Math.Atan(a) * (32768 / System.Math.PI));
		}
		public static int Atan(float x,float y) {
			return (int)(System.Math.Atan2(x,y) * (32768 / System.Math.PI));
		}
		public static float Sin(int r) {
			// The ushort cast wraps any angle, so -1 becomes 65535.
			return SinTbl[(ushort)r];
		}
		public static float Sin(float r) {
			return SinTbl[(ushort)(int)r];
		}
		public static float Cos(int r) {
			// Adding 0x4000, a quarter turn, turns sine into cosine, so Cos(0) reads
			// SinTbl[16384].
			return SinTbl[(ushort)(r+0x4000)];
		}
		public static float Cos(float r) {
			return SinTbl[(ushort)((int)r + 0x4000)];
		}
		public static float Tan(short r) {
			return (float)System.Math.Tan((ushort)r * (System.Math.PI / 32768));
		}
		public static float Limit(float v,float min,float max) {
			// If min exceeds max, the result is min because it is checked last.
			if (v > max) v=max;
			if (v < min) v=min;
			return v;
		}
		public static int Limit(int v,int min,int max) {
			if (v > max) v=max;
			if (v < min) v=min;
			return v;
		}
	}
}
