/*
 * Holds one process-wide random byte table and uses it to encode, decode and check byte arrays.
 * Encode writes two header bytes, a table offset v1 and an additive key v2, then each byte XORed
 * with table[(v1+i) % length] + i and raised by v2 modulo 256; Decode and CompareEncAndReverse
 * undo those steps. Clear drops the instance, so the next Instance builds a new table while values
 * holding the old one keep checking against it.
 */
using System;

/** MEMO
 * byte = unsigned char
 * 
 */
public class BCryption2
{

	const bool USE_FIXED_VALUE = false;
	const bool USE_CONSOLE_WRITE = false;

	byte[] m_table;
	System.Random m_rand;

	private static BCryption2 s_instance = null;
	public static void Clear()
	{
		s_instance = null;
	}
	public static BCryption2 Instance{
		get{
			if (s_instance != null) return s_instance;

			s_instance = new BCryption2 ();
		    s_instance.m_rand = new System.Random((int)System.DateTime.Now.Ticks);
		    // Next() is never negative, so the table has 50 to 149 bytes.
		    int max = s_instance.m_rand.Next() % 100+50;
		    s_instance.m_table = new byte[max];
		    s_instance.m_rand.NextBytes(s_instance.m_table);
			return s_instance;
		}
	}

	// ----------------------------------------------------------
	// Encode 한 src 과 이를 반대로 만든src_inv 를 바꾸지 않고 얼마나 비교하는지
	// ----------------------------------------------------------
	public bool CompareEncAndReverse(byte[] enc, byte[] raw_rev)
	{
		// Encoded arrays carry the two header bytes ahead of the data.
		if (enc.Length != raw_rev.Length+2)
			return false; 

		int v1 = enc[0];
		int v2 = enc[1];
		int v2_reverse = 256 - v2;

		int rev_ind = raw_rev.Length - 1;
		for (int i = 0; i < raw_rev.Length; ++i) 
		{
			int r = (v1 + i) % m_table.Length;
			byte table = m_table[(r)];
			byte a = (byte)(table + i);

			byte s1 = enc[i + 2];
			// Adding 256 - v2 in byte arithmetic subtracts v2: with v2 = 10, an encoded 4 becomes
			// 250, the XORed byte before the key was added.
			byte s2 = (byte)(s1 + v2_reverse);
			byte s = (byte)(s2 ^ a);

			if ( raw_rev[rev_ind-i] != s ) {
				return false;
			}
		}
		return true;
	}

	public byte[] Encode (byte[] source){
		// Both header values fall in 1 to length-3, so v2 fits a byte.
		int v1 = 1 + m_rand.Next () % (m_table.Length-3);
		byte v2 = (byte)( 1 + m_rand.Next () % (m_table.Length-3));

		byte[] target = new byte[source.Length + 2];

		target [0] = (byte)(v1);
		target [1] = v2;
		for( int i=0; i<source.Length; ++i ){

			int r = (v1 + i) % m_table.Length;
			byte table = m_table[(r)];

			byte a = (byte)(table + i);
			byte s = source[i];
			int x = s ^ a;
			byte t = (byte)(x + v2);
			target[i+2] = t;
		}

		return target;
	}

	public byte[] Decode (byte[] target){
		int v1 = target [0];
		int v2 = target [1];
		int v2_reverse = 256 - v2;

		byte[] source = new byte[target.Length - 2];
		for (int i = 0; i < source.Length; ++i) {
			int r = (v1+ i) % m_table.Length;
			byte table = m_table[r];

			byte a = (byte)(table + i);
			byte t1 = target [i + 2];
			byte t2 = (byte)(t1 + v2_reverse);
			byte t = (byte)(t2 ^ a);

			source [i] = t;
		}

		return source;
	}
}
