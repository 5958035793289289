/*
 * Obscures byte arrays by XOR with a 256-byte table of cryptographically random bytes, filled when
 * the class is first initialized. An integer key picks the starting offset into that table. Encode
 * and Decode apply the same XOR, so decoding with the key used for encoding restores the input.
 * The Compare overloads remove the mask byte by byte while comparing.
 */
using System.Security.Cryptography;
using System.Text;

/// 바이트 단위로 암호화,복호화를 한다
public class BCryption
{
	public const int MAX_BYTE_LENGTH = 256;
	/// <summary>
	/// Filled by Init during type initialization; s_random has no initializer, so the generator
	/// Init assigns stays in place for NewKey.
	/// </summary>
	static byte[] s_cryptByte = Init();
	
	static RandomNumberGenerator s_random;
	public BCryption()
	{
	}

	// 암호화 테이블을 초기화 한다
	public static byte[] Init()
	{
		// Calling Init again replaces the table, after which data encoded earlier no longer
		// decodes to its input.
		s_cryptByte = new byte[MAX_BYTE_LENGTH];
		s_random = RandomNumberGenerator.Create();
		s_random.GetBytes(s_cryptByte);
		return s_cryptByte;
	}
	// 일반적인 암호화 키를 생성하기 위해 이 함수를 호출한다
	public static int NewKey()
	{
		byte[] keyByte = new byte[1];
		s_random.GetBytes(keyByte);
		// A byte is already 0 to 255, so the modulo leaves it unchanged.
		return keyByte[0] % MAX_BYTE_LENGTH;
	}
	
	public static byte[] Encode(int key, byte[] s)
	{
		byte[] buf = new byte[s.Length];
		
		int cryptIndex = key;
		for(int i=0;i<s.Length;++i)
		{
			// Keys must be non-negative. With key 250 and 10 bytes, indices run 250 to 255, then
			// wrap to 0 to 3.
			buf[i] = (byte)(s[i] ^ s_cryptByte[cryptIndex%MAX_BYTE_LENGTH]);
			++cryptIndex;
		}
		return buf;
	}
	public static byte[] Decode(int key, byte[] s, ref byte[] buf)
	{
		int cryptIndex = key;
		// buf must hold at least s.Length bytes; it is filled in place and also returned.
		for(int i=0;i<s.Length;++i)
		{
			buf[i] = (byte)(s[i] ^ s_cryptByte[cryptIndex%MAX_BYTE_LENGTH]);
			++cryptIndex;
		}
		return buf;
	}
	
	/// <summary>
	/// cb0 is plain and cb1 is encoded with k; two empty arrays compare equal.
	/// </summary>
	public static bool Compare(byte[] cb0, int k, byte[] cb1)
	{
		if(cb0.Length != cb1.Length) return false;
		int cryptIndex = k;
		for(int i=0;i<cb1.Length;++i)
		{
			byte v1 = (byte)(cb1[i] ^ s_cryptByte[cryptIndex%MAX_BYTE_LENGTH]);
			if(cb0[i] != v1) return false;
			++cryptIndex;
		}
		return true;
	}
	/// <summary>
	/// Each array is decoded with its own key, so equal data under different keys compares equal.
	/// </summary>
	public static bool Compare(int key, byte[] b, int key1, byte[] b1)
	{
		if(b.Length != b1.Length) return false;
		int cryptIndex = key;
		int cryptIndex1 = key1;
		for(int i=0;i<b.Length;++i)
		{
			byte v = (byte)(b[i] ^ s_cryptByte[cryptIndex%MAX_BYTE_LENGTH]);
			byte v1 = (byte)(b1[i] ^ s_cryptByte[cryptIndex1%MAX_BYTE_LENGTH]);
			if(v1 != v) return false;
			++cryptIndex;
			++cryptIndex1;
		}
		return true;
	}
}
