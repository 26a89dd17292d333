/*
 * Reads a byte array front to back in little-endian order. Each Get call starts at Pos and moves
 * it past the bytes it consumed, and SetData, which the constructors use, resets Pos to 0. Reading
 * past Size throws from the array index.
 */
using UnityEngine;

namespace Garrimex
{
    // BinaryBuilder で作ったデータの読み込み (リトルエンディアン)
    public class BinaryReader
    {
        private byte[] data_;

        public BinaryReader()
        {
        }
        public BinaryReader(byte[] data)
        {
            SetData(data);
        }
        public BinaryReader(string resource_path)
        {
            SetData(Resources.Load<TextAsset>(resource_path).bytes);
        }
        public void SetData(byte[] data)
        {
            data_ = data;
            Pos = 0;
        }

        public byte[] Data { get { return data_; } }
        public int Pos { get; set; }
        public int Size { get { return data_.Length; } }

        public byte GetByte()
        {
            return data_[Pos++];
        }
        public short GetShort()
        {
            // Bytes 0x34 0x12 give 0x1234, and 0xFF 0xFF gives -1 after the short cast.
            short v = (short)(data_[Pos] | (data_[Pos + 1] << 8));
            Pos += 2;
            return v;
        }
        public int GetInt()
        {
            int v = data_[Pos] | (data_[Pos + 1] << 8) | (data_[Pos + 2] << 16) | (data_[Pos + 3] << 24);
            Pos += 4;
            return v;
        }
        public long GetLong()
        {
            // The uint casts stop sign extension: without them, a low word of 0xFFFFFFFF would
            // widen to -1 and overwrite every bit of hi.
            long lo = (uint)GetInt();
            long hi = (uint)GetInt();
            return lo | (hi << 32);
        }
        public float GetFloat()
        {
            // The bytes go into the float's memory in file order, so this decodes correctly only
            // on a little-endian host.
            var d = new CastingFloat();
            d.d0 = data_[Pos];
            d.d1 = data_[Pos + 1];
            d.d2 = data_[Pos + 2];
            d.d3 = data_[Pos + 3];
            Pos += 4;
            return d.f;
        }
        // UTF-16 の 0 終端文字列
        public string GetString()
        {
            var sb = new System.Text.StringBuilder();
            // Each character takes two bytes. The zero terminator is consumed too, and a leading
            // zero gives an empty string.
            for (char c = (char)GetShort(); c != 0; c = (char)GetShort())
            {
                sb.Append(c);
            }
            return sb.ToString();
        }
        // 8bit の 0 終端文字列
        public string GetStringAscii()
        {
            var sb = new System.Text.StringBuilder();
            for (byte c = GetByte(); c != 0; c = GetByte())
            {
                // Each byte becomes the char of the same code (0–255); no UTF-8 decoding is done.
                sb.Append((char)c);
            }
            return sb.ToString();
        }
    }
}
