/*
 * Packs an RGBA8 colour into one uint whose four bytes overlap the r, g, b and a fields. A colour
 * can be built from a packed value or from channels, multiplied channel by channel, and widened to
 * a Unity Color of 0–1 floats.
 */
using System.Runtime.InteropServices;

namespace Garrimex
{
	//--------------------------------------//
	// RGBA8 の色 (v = 0xRRGGBBAA)
	//--------------------------------------//
	[StructLayout(LayoutKind.Explicit)]
	public struct ColorEx
	{
		public static readonly ColorEx White = new ColorEx(0xffffffff);
		public static readonly ColorEx Black = new ColorEx(0x000000ff);

		[FieldOffset(0)] public uint v;
		/// <summary>
		/// The overlapping bytes give v = 0xRRGGBBAA only on a little-endian host, where a is the
		/// lowest byte.
		/// </summary>
		[FieldOffset(0)] public byte a;
		[FieldOffset(1)] public byte b;
		[FieldOffset(2)] public byte g;
		[FieldOffset(3)] public byte r;

		public ColorEx(byte r, byte g, byte b, byte a)
		{
			v = 0;
			this.r = r; this.g = g; this.b = b; this.a = a;
		}

		public ColorEx(uint v)
		{
			// The bytes must be zeroed before v is set. Setting v last makes it overwrite all
			// four, so the packed value is kept.
			a = b = g = r = 0;
			this.v = v;
		}

		public static explicit operator ColorEx(uint v)
		{
			return new ColorEx(v);
		}

		// 乗算 (各成分を 0～255 で掛け合わせる)
		public static ColorEx operator *(ColorEx x, ColorEx y)
		{
			// Integer division truncates: 255×128/255 = 128, but 128×128/255 = 64.
			return new ColorEx((byte)(x.r * y.r / 255), (byte)(x.g * y.g / 255), (byte)(x.b * y.b / 255), (byte)(x.a * y.a / 255));
		}

		public static implicit operator UnityEngine.Color(ColorEx c)
		{
			return new UnityEngine.Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}
}
