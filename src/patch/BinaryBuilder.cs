/*
 * Collects bytes in a growing list and returns a copy of them as an array from GetArray. Every
 * multi-byte value is written least significant byte first, so Add(int 0x01020304) appends 04 03
 * 02 01.
 */
using System.Collections.Generic;

namespace Garrimex
{
    public class BinaryBuilder
    {
        private List<byte> data_;
        public BinaryBuilder()
        {
            data_ = new List<byte>();
        }
        public void Clear()
        {
            data_.Clear();
        }
        
        /// <summary>
        /// A bool takes one byte: 1 for true, 0 for false.
        /// </summary>
        public void Add(bool v)
        {
            byte d = v ? (byte)1 : (byte)0;
            data_.Add(d);
        }
        public void Add(byte v)
        {
            data_.Add(v);
        }
        public void Add(short v)
        {
            data_.Add((byte)v);
            v >>= 8;
            data_.Add((byte)v);
        }
        public void Add(ushort v)
        {
            data_.Add((byte)v);
            v >>= 8;
            data_.Add((byte)v);
        }
        /// <summary>
        /// Each step keeps only the low eight bits, so the sign of a negative value is carried
        /// correctly: -2 becomes FE FF FF FF.
        /// </summary>
        public void Add(int v)
        {
            data_.Add((byte)v);
            v >>= 8;
            data_.Add((byte)v);
            v >>= 8;
            data_.Add((byte)v);
            v >>= 8;
            data_.Add((byte)v);
        }
        public void Add(uint v)
        {
            data_.Add((byte)v);
            v >>= 8;
            data_.Add((byte)v);
            v >>= 8;
            data_.Add((byte)v);
            v >>= 8;
            data_.Add((byte)v);
        }
        /// <summary>
        /// A long is written as eight bytes, low byte first.
        /// </summary>
        public void Add(long v)
        {
            data_.Add((byte)v);
            v >>= 8;
            data_.Add((byte)v);
            v >>= 8;
            data_.Add((byte)v);
            v >>= 8;
            data_.Add((byte)v);
            v >>= 8;
            data_.Add((byte)v);
            v >>= 8;
            data_.Add((byte)v);
            v >>= 8;
            data_.Add((byte)v);
            v >>= 8;
            data_.Add((byte)v);
        }
        /// <summary>
        /// Appends the four bytes d0 to d3 of a CastingFloat holding v, in that order.
        /// </summary>
        public void Add(float v)
        {
            var d = new CastingFloat();
            d.f = v;
            data_.Add(d.d0);
            data_.Add(d.d1);
            data_.Add(d.d2);
            data_.Add(d.d3);
        }
        /// <summary>
        /// A char is written as its two-byte UTF-16 code unit, low byte first.
        /// </summary>
        public void Add(char v)
        {
            data_.Add((byte)v);
            v >>= 8;
            data_.Add((byte)v);
        }
        /// <summary>
        /// Each char is written as two bytes, low byte first, and two zero bytes end the string, so
        /// "AB" becomes 41 00 42 00 00 00.
        /// </summary>
        public void Add(string str)
        {
            char t;
            for (int i = 0; i < str.Length; i++)
            {
                t = str[i];
                data_.Add((byte)t);
                data_.Add((byte)(t >> 8));
            }
            data_.Add(0);
            data_.Add(0);
        }
        public byte[] GetArray()
        {
            return data_.ToArray();
        }
    }
}
