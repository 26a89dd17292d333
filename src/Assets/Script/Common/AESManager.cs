/*
 * Encrypts and decrypts text with BouncyCastle's Rijndael at a 256-bit block size, in CBC mode
 * with zero-byte padding. The key is KEY's ASCII bytes, and the IV comes from the caller as a
 * string. EncryptRJ256 turns UTF-8 text into Base64 and DecryptRJ256 reverses this. Each call
 * builds a fresh cipher through CreateCipher, so calls share no cipher state. RandomString draws
 * letters and digits from one shared Random.
 */
using System;
using System.Text;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

/// <summary>
/// 通信データの暗号化 (Rijndael 256bit ブロック, CBC, ゼロ詰め, Base64)
/// </summary>
public static class AESManager
{
	// サーバーと共通の鍵 (32文字)
	public const string KEY = "bravetobe-client-server-key-2017";

	private const string CHARS = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
	private static Random random_ = new Random();

	// 英数字のランダムな文字列 (iv 用)
	public static string RandomString( int length )
	{
		var sb = new StringBuilder( length );
		for( int i = 0; i < length; i++ ) {
			// Next(62) returns 0 to 61, so every index falls inside CHARS.
			sb.Append( CHARS[random_.Next( CHARS.Length )] );
		}
		return sb.ToString();
	}

	// 暗号化: UTF-8 の文字列 → Base64
	public static string EncryptRJ256( string iv, string text )
	{
		var cipher = CreateCipher( true, iv );
		byte[] result = cipher.DoFinal( Encoding.UTF8.GetBytes( text ) );
		return Convert.ToBase64String( result );
	}

	// 復号: Base64 → UTF-8 の文字列 (末尾のゼロ詰めは取り除く)
	public static string DecryptRJ256( string iv, string text )
	{
		var cipher = CreateCipher( false, iv );
		byte[] result = cipher.DoFinal( Convert.FromBase64String( text ) );
		return Encoding.UTF8.GetString( result );
	}

	private static PaddedBufferedBlockCipher CreateCipher( bool encrypt, string iv )
	{
		// With a 256-bit block, CBC needs a 32-byte IV, so iv must be 32 ASCII characters or Init
		// throws.
		var cipher = new PaddedBufferedBlockCipher( new CbcBlockCipher( new RijndaelEngine( 256 ) ), new ZeroBytePadding() );
		cipher.Init( encrypt, new ParametersWithIV( new KeyParameter( Encoding.ASCII.GetBytes( KEY ) ), Encoding.ASCII.GetBytes( iv ) ) );
		return cipher;
	}
}
