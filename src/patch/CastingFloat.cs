/*
 * Overlays a float with its four bytes, so BinaryReader can assemble a float from raw bytes. d0 is
 * the lowest-addressed byte, which is the least significant byte on little-endian hosts.
 */
using System.Runtime.InteropServices;

namespace Garrimex
{
    // float とバイト列の共用体
    [StructLayout(LayoutKind.Explicit)]
    public struct CastingFloat
    {
        [FieldOffset(0)] public float f;
        [FieldOffset(0)] public byte d0;
        [FieldOffset(1)] public byte d1;
        [FieldOffset(2)] public byte d2;
        [FieldOffset(3)] public byte d3;
    }
}
