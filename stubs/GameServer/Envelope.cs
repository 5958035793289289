// Stand-in for the game's gateway server (gateway4.php): the envelopes PhpManager writes and reads.
// The client's tables are zeroed placeholders for hidden keys; this server keeps them so (it issues a
// zeroed dynamic table too) and works with them as they are.
using System;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
	/// <summary>
	/// One request as read from the post body, with what the answer must be sealed with.
	/// </summary>
	public class Envelope
	{
		public enum Kind { PacketSimple, PacketGame, TextSeq }

		// The zeroed tables, the same as the client's placeholders.
		public static readonly byte[] SimpleTable = new byte[] { 0x00 };
		public static readonly byte[] DynamicTable = new byte[256];
		public static readonly byte[] EncryptTable = new byte[256];

		public Kind kind;
		public int rand_val;
		public string[] header = new string[0];
		public string json;

		public static string Md5Hex(byte[] bin)
		{
			byte[] hash = MD5.HashData(bin);
			StringBuilder sb = new StringBuilder();
			foreach (byte b in hash) sb.Append(b.ToString("x2"));
			return sb.ToString();
		}

		/// <summary>
		/// Reads PacketV4_Encrypt's form (base64 of "rand\nheader,md5\n" + chained XOR of the json)
		/// or EncryptTextStr's form (md5 + two-digit key index + base64 of the XOR'd json). Returns
		/// null when the body is neither or its md5 does not match.
		/// </summary>
		public static Envelope Read(string body)
		{
			body = body.Trim();
			if (body.Length > 34 && IsHex(body.Substring(0, 32)) && char.IsDigit(body[32]) && char.IsDigit(body[33]))
			{
				return ReadText(body);
			}
			byte[] bin;
			try { bin = Convert.FromBase64String(body); } catch (FormatException) { return null; }
			int lf1 = Array.IndexOf(bin, (byte)10);
			if (lf1 <= 0) return null;
			int lf2 = Array.IndexOf(bin, (byte)10, lf1 + 1);
			if (lf2 < 0) return null;
			Envelope env = new Envelope();
			if (!int.TryParse(Encoding.UTF8.GetString(bin, 0, lf1), out env.rand_val))
			{
				// MakePostData's plain base64 of a JSON text that carries the seq form.
				return ReadText(Encoding.UTF8.GetString(bin).Trim());
			}
			env.header = Encoding.UTF8.GetString(bin, lf1 + 1, lf2 - lf1 - 1).Split(',');
			env.kind = (env.header[0] == "A" || env.header[0] == "B") ? Kind.PacketSimple : Kind.PacketGame;
			byte[] table = env.kind == Kind.PacketSimple ? SimpleTable : DynamicTable;
			byte[] data = new byte[bin.Length - lf2 - 1];
			Array.Copy(bin, lf2 + 1, data, 0, data.Length);
			int prev = 0;
			for (int i = 0; i < data.Length; i++)
			{
				int cipher = data[i];
				data[i] = (byte)(cipher ^ table[(i + prev + env.rand_val) % table.Length]);
				prev = cipher;
			}
			if (Md5Hex(data) != env.header[env.header.Length - 1]) return null;
			env.json = Encoding.UTF8.GetString(data);
			return env;
		}

		private static Envelope ReadText(string text)
		{
			if (text.Length < 34 || !IsHex(text.Substring(0, 32))) return null;
			int key;
			if (!int.TryParse(text.Substring(32, 2), out key)) return null;
			byte[] bin;
			try { bin = Convert.FromBase64String(text.Substring(34)); } catch (FormatException) { return null; }
			int index = 0;
			for (int i = 0; i < bin.Length; i++)
			{
				index = (index + i + key) % 256;
				bin[i] = (byte)(bin[i] ^ EncryptTable[index]);
			}
			if (Md5Hex(bin) != text.Substring(0, 32)) return null;
			Envelope env = new Envelope();
			env.kind = Kind.TextSeq;
			env.json = Encoding.UTF8.GetString(bin);
			return env;
		}

		private static bool IsHex(string s)
		{
			foreach (char c in s)
			{
				if (!((c >= '0' && c <= '9') || (c >= 'a' && c <= 'f'))) return false;
			}
			return true;
		}

		/// <summary>
		/// Seals an answer in the form the client reads back: PacketV4_Decrypt's
		/// ("code,md5\n" + chained XOR of the json, base64) for a packet request, OutputTextAfter's
		/// (md5 + base64 of the XOR'd json, which carries "key_dec") for a seq text request.
		/// </summary>
		public string Write(int code, string answer, int key_dec)
		{
			byte[] data = Encoding.UTF8.GetBytes(answer);
			if (kind == Kind.TextSeq)
			{
				string md5 = Md5Hex(data);
				int j = 0;
				for (int i = 0; i < data.Length; i++)
				{
					j = (j + i + key_dec) % 256;
					data[i] = (byte)(data[i] ^ EncryptTable[j]);
				}
				return md5 + Convert.ToBase64String(data);
			}
			byte[] table = kind == Kind.PacketSimple ? SimpleTable : DynamicTable;
			byte[] head = Encoding.UTF8.GetBytes(code + "," + Md5Hex(data) + "\n");
			int prev = 0;
			for (int i = 0; i < data.Length; i++)
			{
				prev = data[i] ^ table[(i + prev + rand_val) % table.Length];
				data[i] = (byte)prev;
			}
			byte[] all = new byte[head.Length + data.Length];
			Array.Copy(head, all, head.Length);
			Array.Copy(data, 0, all, head.Length, data.Length);
			return Convert.ToBase64String(all);
		}
	}
}
