/*
 * Encodes and decodes text for server traffic and provides conversion helpers. EncryptTextStr XORs
 * the UTF-8 bytes with entries of EncryptTable at a running index and builds MD5 hex, a two-digit
 * key index and Base64 into one string. DecryptJsonStr reverses those steps, checks the MD5 and
 * the key_dec field, and returns the JSON. The other helpers convert between strings, bytes,
 * Base64 and hex, hash with MD5 or SHA1, and decompress LZF data.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;

public class PhpManagerUtil{
	//	256-byte key table; fill in the real values
	static public byte[] EncryptTable = new byte[256];
	
	/// <summary>
	/// Lazily built lookup from a character code to its hex digit value, shared by every HexToBytes
	/// call.
	/// </summary>
	static int[] hex_table = null;
	
	//	문자열 암호화
	public static string EncryptTextStr(string text){
		// The key index is written into the output as decimal text, and DecryptJsonStr reads
		// exactly two characters for it, so it has to stay within 10 to 99.
		int iKeyIndex = 98;
		
		byte[] text_bin = StringToBytes(text);
		
		// The MD5 is taken over the plain bytes before the XOR, which lets the receiver verify the
		// result after decoding.
		string md5 = MakeMD5(text_bin);
		
		int index = 0;
		
		for(int i=0;i<text_bin.Length;i++){
			// The table index accumulates; with key 98 the first three bytes use indexes 98, 197
			// and (197 + 2 + 98) % 256 = 41.
			index = (index + i + iKeyIndex) % 256;
			
			int enc_key = PhpManagerUtil.EncryptTable[index];
			int row_key = text_bin[i];
			int dat     = row_key ^ enc_key;
			
			text_bin[i] = (byte)dat;
		}
		
		string enc_data = PhpManagerUtil.BytesToBase64(text_bin);
		
		string ret = md5 + iKeyIndex + enc_data;
		
		return ret;
	}
	
	public static string EncryptJsonStr(JSONObject json,int key_dec){
		// The key is embedded as key_dec so the other side can echo it back for DecryptJsonStr to
		// verify.
		json.SetField("key_dec",key_dec);
		
		string text = json.ToString();
		
		return EncryptTextStr(text);
	}
	
	public static JSONObject DecryptJsonStr(string text,int key_enc){
		// The first 32 characters must be the MD5 hex and the next 2 the decimal key index, so
		// shorter text cannot be decoded.
		if(text.Length < 32 + 2){
			if(D.L)Debug.LogError("DecryptJsonStr fail: too short, text.Length=" + text.Length);
			
			return null;
		}
		
		string sent_md5 = text.Substring(0,32);
		string sent_dec = text.Substring(32,2);
		
		int int_dec = 0;
		if(!int.TryParse(sent_dec,out int_dec)){
			if(D.L)Debug.LogError("DecryptJsonStr fail: dec fail");
			
			return null;
		}
		
		string base64 = text.Substring(32 + 2);
		
		byte[] bin = Base64ToByte(base64);
		
		int ek_idx = 0;
		for(int i=0;i<bin.Length;i++){
			ek_idx = (ek_idx + i + int_dec) % 256;

			int enc_key = PhpManagerUtil.EncryptTable[ek_idx];
			int row_key = bin[i];
			int dat     = row_key ^ enc_key;
			
			bin[i] = (byte)dat;		
		}
		
		string md5 = MakeMD5(bin);
		
		if(md5 != sent_md5){
			if(D.L)Debug.LogError("DecryptText fail: md5 fail:\n recv=" + sent_md5 + "\n make=" + md5);
			
			return null;
		}
		
		string text_dec = BytesToString(bin);
		
		// The decoded text must literally contain "key_dec":<key_enc>, with no space after the
		// colon, or the reply is rejected.
		string find_key = string.Format("\"key_dec\":{0}",key_enc);
		
		int search = text_dec.IndexOf(find_key);
		
		if(search < 0){
			if(D.L)Debug.LogError("DecryptText fail: not found key=" + find_key + ", text=" + text_dec);
			
			return null;
		}
		
		return new JSONObject(text_dec);
	}
	
	public static string StringToBase64(string str){
		byte[] bin = StringToBytes(str);
		
		return BytesToBase64(bin);
	}
	
	public static string Base64ToString(string str){
		byte[] bin = Convert.FromBase64String(str);
		
		return BytesToString(bin);
	}
	
	public static byte[] Base64ToByte(string str){
		byte[] bin = null;

		try{
			bin = Convert.FromBase64String(str);
		}catch(Exception){
			bin = new byte[0];
			
			if(D.L)Debug.LogError("Base64ToByte fail, str=[" + str + "]");
		}

		return bin;
	}
	
	public static string BytesToBase64(byte[] bin){
		return Convert.ToBase64String(bin);
	}
	
	public static string StringToHex(string txt){
		byte[] str_bin = System.Text.Encoding.UTF8.GetBytes(txt);
		
		return BytesToHex(str_bin);
	}
	
	public static string BytesToHex(byte[] bin){
		if(bin == null)return string.Empty;
		
		string tmp = string.Empty;
		
		foreach(byte b in bin){
			tmp += String.Format("{0:x2}",b);
		}
		
		return tmp;
	}
	
	public static byte[] HexToBytes(string hex){
		if(hex_table == null){
			hex_table = new int[256];
			
			//	0 ~ 9
			for(byte k=0;k<10;k++){
				hex_table[0x30 + k] = k;
			}
			
			//	a ~ f
			for(byte k=0;k<6;k++){
				hex_table[0x61 + k] = k + 10;
			}
			
			//	A ~ F
			for(byte k=0;k<6;k++){
				hex_table[0x41 + k] = k + 10;
			}
		}
		
		// An odd length drops the last character; e.g. "abc" gives j = 2 and one byte, 0xab.
		int i = 0, j = hex.Length / 2 * 2;
		
		byte[] bin = new byte[j / 2];
		
		for(;i<j;i+=2){
			char a = hex[i	  ];
			char b = hex[i + 1];
			
			// The first character of each pair supplies the high four bits and the second the low
			// four.
			bin[i / 2] = (byte) ((hex_table[a] << 4) + hex_table[b]);
		}
		
		return bin;
	}
	
	public static byte[] StringToSha1(string txt){
		byte[] txt_bin = StringToBytes(txt);
		
		return BytesToSha1(txt_bin);
	}
	
	public static byte[] BytesToSha1(byte[] data){
		SHA1 sha = new SHA1CryptoServiceProvider();
		
		return sha.ComputeHash(data);
	}
	
	public static string BytesToString(byte[] bin){
		return System.Text.Encoding.UTF8.GetString(bin);
	}
	
	public static string BytesToStringSafe(byte[] bin){
		try{
			return System.Text.Encoding.UTF8.GetString(bin);
		}catch(Exception e){
			if(D.L)Debug.LogError("BytesToStringSafe Exception, " + e.Message);
		}

		return string.Empty;
	}
	
	public static byte[] StringToBytes(string str){
		return System.Text.Encoding.UTF8.GetBytes(str);
	}
	
	/// <summary>
	/// The SHA1 hash is returned as 40 lowercase hex characters.
	/// </summary>
	public static string MakeKey(string val){
		byte[] val_bin = PhpManagerUtil.StringToBytes(val);
		val_bin = PhpManagerUtil.BytesToSha1(val_bin);
		return PhpManagerUtil.BytesToHex(val_bin);
	}
	
	public static string MakeVal(string val){
		byte[] val_bin = PhpManagerUtil.StringToBytes(val);
		return PhpManagerUtil.BytesToBase64(val_bin);
	}
	
	public static string MakeMD5(byte[] bin){
		MD5 md5 = new MD5CryptoServiceProvider();
		
		// BytesToHex gives two lowercase hex characters per byte, so an MD5 yields the
		// 32-character prefix DecryptJsonStr expects.
		byte[] hash = md5.ComputeHash(bin);
		
		return PhpManagerUtil.BytesToHex(hash);
	}
	
	public static byte[] MakeMD5Bin(byte[] bin){
		MD5 md5 = new MD5CryptoServiceProvider();
		
		return md5.ComputeHash(bin);
	}
	
	public static string MakeMD5(string str){
		byte[] bin = StringToBytes(str);
		
		return MakeMD5(bin);
	}
	
	public static bool CompareBin(byte[] a,byte[] b){
		if(a.Length != b.Length)return false;
		
		for(int i=0;i<a.Length;i++){
			if(a[i] != b[i])return false;
		}
		
		return true;
	}

	public static byte[] LZFDecompress(byte[] b, int output_size){
		byte[] output = new byte[output_size];
		Lzf.LZF lzf = new Lzf.LZF();
		// The output buffer is sized to the caller's expected length; when fewer bytes come out,
		// only the first o_size bytes are copied into a shorter array.
		int o_size = lzf.Decompress(b, b.Length, output, output.Length);
		if(output_size == o_size){
			return output;
		}else{
			byte[] output2 = new byte[o_size];
			for(int i = 0; i < o_size;i++){
				output2[i] = output[i];
			}
			return output2;
		}
	}
}
