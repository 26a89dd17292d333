/*
 * Reversibly scrambles bytes with a chained keystream while hashing the plain bytes in the 64-bit
 * FNV-1 manner (multiply, then XOR). Each byte is XORed with the previous output byte, starting
 * from SEED1, and then a counter is added that grows by SEED0 per byte with byte wraparound.
 * Revert and GetHash undo this and hash the recovered bytes, so all three return the same hash for
 * the same plain data. The string pair stores two bytes per char plus an eight-byte hash trailer
 * that RevertString checks.
 */
using System.Text;

internal class SecretCode {
	private static StringBuilder builder_ = new StringBuilder();

	private static byte SEED0 = 178;
	private static byte SEED1 = 57;

	private static ulong HASH_OFFSET_BASIS = 14695981039346656037;
	private static ulong HASH_PRIME = 1099511628211;

	//バイナリ変換
	public static long Convert(byte[] data) {
		byte seed0 = 0;
		byte seed1 = SEED1;

		ulong hash_value = HASH_OFFSET_BASIS;
		for (int i=0; i<data.Length; i++) {
			byte b1 = data[i];

			// At index 0: 0x10 ^ 57 is 0x29, and adding counter 0 leaves 0x29; the counter then
			// becomes 178.
			byte b2 = (byte)((b1 ^ seed1) + seed0);
			// Encodes the caller's array in place.
			data[i] = b2;

			hash_value *= HASH_PRIME;
			hash_value ^= b1;

			seed1 = b2;
			seed0 += SEED0;
		}

		return (long)hash_value;
	}

	//バイナリ復帰
	public static long Revert(byte[] srcbin, byte[] dstbin) {
		byte seed0 = 0;
		byte seed1 = SEED1;

		ulong hash_value = HASH_OFFSET_BASIS;
		for (int i=0; i<srcbin.Length; i++) {
			byte b1 = srcbin[i];

			// Inverse step: subtract the counter, then XOR with the previous encoded byte.
			byte b2 = (byte)(seed1 ^ (b1 - seed0));
			// dstbin needs at least srcbin's length and may be the same array, since each byte is
			// read before its slot is written.
			dstbin[i] = b2;

			hash_value *= HASH_PRIME;
			hash_value ^= b2;

			seed1 = b1;
			seed0 += SEED0;
		}

		return (long)hash_value;
	}

	//ハッシュ値取得
	public static long GetHash(byte[] data) {
		byte seed0 = 0;
		byte seed1 = SEED1;

		ulong hash_value = HASH_OFFSET_BASIS;
		for (int i=0; i<data.Length; i++) {
			byte b1 = data[i];

			byte b2 = (byte)(seed1 ^ (b1 - seed0));
			hash_value *= HASH_PRIME;
			hash_value ^= b2;

			seed1 = b1;
			seed0 += SEED0;
		}

		return (long)hash_value;
	}

	//文字列変換
	public static byte[] ConvertString(string str) {
		// Two bytes per char plus eight for the hash, e.g. "ab" gives 12.
		byte[] data = new byte[(str.Length << 1) + 8];
		int ptr = 0;

		byte seed0 = 0;
		byte seed1 = SEED1;

		ulong hash_value = HASH_OFFSET_BASIS;
		foreach (char chr in str) {
			byte b1 = (byte)chr;
			byte b2 = (byte)((b1 ^ seed1) + seed0);
			data[ptr++] = b2;
			hash_value *= HASH_PRIME;
			hash_value ^= b1;

			seed1 = b2;
			seed0 += SEED0;

			b1 = (byte)(chr >> 8);
			b2 = (byte)((b1 ^ seed1) + seed0);
			data[ptr++] = b2;
			hash_value *= HASH_PRIME;
			hash_value ^= b1;

			seed1 = b2;
			seed0 += SEED0;
		}

		data[ptr++] = (byte)hash_value;
		hash_value >>= 8;
		data[ptr++] = (byte)hash_value;
		hash_value >>= 8;
		data[ptr++] = (byte)hash_value;
		hash_value >>= 8;
		data[ptr++] = (byte)hash_value;
		hash_value >>= 8;
		data[ptr++] = (byte)hash_value;
		hash_value >>= 8;
		data[ptr++] = (byte)hash_value;
		hash_value >>= 8;
		data[ptr++] = (byte)hash_value;
		hash_value >>= 8;
		data[ptr++] = (byte)hash_value;
		hash_value >>= 8;

		return data;
	}

	//文字列復帰
	public static string RevertString(byte[] bytes) {
		byte seed0 = 0;
		byte seed1 = SEED1;

		ulong hash_value = HASH_OFFSET_BASIS;
		int ptr = 0;
		// Expects ConvertString's layout: an even count of data bytes, then eight hash bytes,
		// lowest byte first.
		int end = bytes.Length - 8;
		while (ptr < end) {
			byte b1 = bytes[ptr++];
			byte b2 = (byte)(seed1 ^ (b1 - seed0));
			char low = (char)b2;
			hash_value *= HASH_PRIME;
			hash_value ^= b2;

			seed1 = b1;
			seed0 += SEED0;
			
			b1 = bytes[ptr++];
			b2 = (byte)(seed1 ^ (b1 - seed0));
			char high = (char)b2;
			high <<= 8;
			hash_value *= HASH_PRIME;
			hash_value ^= b2;

			seed1 = b1;
			seed0 += SEED0;

			builder_.Append((char)(high + low));
		}

		ulong hash = bytes[ptr++];
		hash |= (ulong)bytes[ptr++] << 8;
		hash |= (ulong)bytes[ptr++] << 16;
		hash |= (ulong)bytes[ptr++] << 24;
		hash |= (ulong)bytes[ptr++] << 32;
		hash |= (ulong)bytes[ptr++] << 40;
		hash |= (ulong)bytes[ptr++] << 48;
		hash |= (ulong)bytes[ptr++] << 56;

		// On a hash mismatch the decoded text is discarded and null returned.
		if (hash != hash_value) {
			builder_.Length = 0;
			return null;
		}

		string str = builder_.ToString();
		builder_.Length = 0;
		return str;
	}
}
