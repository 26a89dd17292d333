/*
 * Value holders that keep each number XORed with a random key, so the stored field does not equal
 * the value itself. Reading XORs it back, and every write draws a new key from SecurityKey. The
 * float version does the same with the float's 32-bit pattern, and SecurityKey joins two 32-bit
 * keys into one 64-bit key for the long.
 */
using System;

/// <summary>
/// メモリ上で値を隠して保持する int
/// (鍵との排他的論理和で持ち、値を入れるたびに鍵を替える)
/// </summary>
public struct SecurityInt
{
    private int key_;
    private int value_;

    public SecurityInt(int v)
    {
        key_ = SecurityKey.NextInt();
        value_ = v ^ key_;
    }

    public int Value
    {
        // Example: with key 0x0F and value 5, the field holds 5 ^ 0x0F = 0x0A, and 0x0A ^ 0x0F
        // gives back 5.
        get { return value_ ^ key_; }
        set
        {
            key_ = SecurityKey.NextInt();
            value_ = value ^ key_;
        }
    }
}

/// <summary>
/// メモリ上で値を隠して保持する uint
/// </summary>
public struct SecurityUint
{
    private uint key_;
    private uint value_;

    public SecurityUint(uint v)
    {
        key_ = (uint)SecurityKey.NextInt();
        value_ = v ^ key_;
    }

    public uint Value
    {
        get { return value_ ^ key_; }
        set
        {
            key_ = (uint)SecurityKey.NextInt();
            value_ = value ^ key_;
        }
    }
}

/// <summary>
/// メモリ上で値を隠して保持する long
/// </summary>
public struct SecurityLong
{
    private long key_;
    private long value_;

    public SecurityLong(long v)
    {
        key_ = SecurityKey.NextLong();
        value_ = v ^ key_;
    }

    public long Value
    {
        get { return value_ ^ key_; }
        set
        {
            key_ = SecurityKey.NextLong();
            value_ = value ^ key_;
        }
    }
}

/// <summary>
/// メモリ上で値を隠して保持する float
/// (ビット列を鍵との排他的論理和で持つ)
/// </summary>
public struct SecurityFloat
{
    private int key_;
    private int value_;

    public SecurityFloat(float v)
    {
        key_ = SecurityKey.NextInt();
        // Works on the raw bits, so NaN and negative zero come back bit for bit.
        value_ = BitConverter.SingleToInt32Bits(v) ^ key_;
    }

    public float Value
    {
        get { return BitConverter.Int32BitsToSingle(value_ ^ key_); }
        set
        {
            key_ = SecurityKey.NextInt();
            value_ = BitConverter.SingleToInt32Bits(value) ^ key_;
        }
    }
}

/// <summary>
/// 値を隠す鍵を作る
/// </summary>
static class SecurityKey
{
    private static Random random_ = new Random();

    public static int NextInt()
    {
        return random_.Next(int.MinValue, int.MaxValue);
    }

    public static long NextLong()
    {
        // The second int is cast to uint before the OR so that its sign is not extended into the
        // upper 32 bits.
        return ((long)NextInt() << 32) | (uint)NextInt();
    }
}
