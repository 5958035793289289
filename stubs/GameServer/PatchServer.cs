// Stand-in for the game's patch server: serves the patch lists and the game data packs from the
// plain files shipped under game/data/.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
	public class PatchServer
	{
		private readonly string m_root;

		public PatchServer(string root)
		{
			m_root = Path.GetFullPath(root);
		}

		/// <summary>
		/// Answers a path under /patch/. A list (hash.txt) is made from the files of its folder; a
		/// data pack (data.txt, data1.txt, ...) is packed from the plain table file of the same
		/// name with ".json" (data.json, data1.json, ...); anything else is sent as it is. Null when
		/// there is no such file.
		/// </summary>
		public byte[] Get(string path)
		{
			string name = Path.GetFileName(path);
			string dir = Path.GetDirectoryName(path) ?? string.Empty;
			string full_dir = Path.GetFullPath(Path.Combine(m_root, dir));
			if (!full_dir.StartsWith(m_root)) return null;
			if (name == "hash.txt") return Encoding.UTF8.GetBytes(HashList(full_dir));
			string file = Path.Combine(full_dir, name);
			if (File.Exists(file)) return File.ReadAllBytes(file);
			string table = Path.ChangeExtension(file, ".json");
			if (IsDataPack(name) && File.Exists(table)) return Pack(File.ReadAllBytes(table));
			return null;
		}

		private static bool IsDataPack(string name)
		{
			return name.StartsWith("data") && name.EndsWith(".txt");
		}

		/// <summary>
		/// One "name md5 size zip_size" line per file, which both PatchInfo.Decode (name hash size)
		/// and NuPatchInfo.Parse read.
		/// </summary>
		private string HashList(string dir)
		{
			StringBuilder sb = new StringBuilder();
			if (!Directory.Exists(dir)) return string.Empty;
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
			{
				string name = Path.GetFileName(file);
				if (name.EndsWith(".json"))
				{
					name = Path.ChangeExtension(name, ".txt");
					if (!IsDataPack(name)) continue;
				}
				byte[] bin = Get(Path.GetRelativePath(m_root, Path.Combine(dir, name)));
				sb.Append(name).Append(' ').Append(Envelope.Md5Hex(bin)).Append(' ').Append(bin.Length).Append(' ').Append(bin.Length).Append('\n');
			}
			return sb.ToString();
		}

		/// <summary>
		/// The pack layout GameData reads: md5 of the text, its length, then what PhpManager.DecBin
		/// opens (md5 of the LZF stream, then the stream XOR'd with the client's zeroed table).
		/// </summary>
		public static byte[] Pack(byte[] text)
		{
			byte[] lzf = LzfLiteral(text);
			MemoryStream ms = new MemoryStream();
			ms.Write(MD5.HashData(text));
			ms.Write(BitConverter.GetBytes(text.Length));
			ms.Write(MD5.HashData(lzf));
			byte[] table = new byte[256];
			int j = 0;
			for (int i = 0; i < lzf.Length; i++)
			{
				j = (j + i + 37) % 256;
				ms.WriteByte((byte)(lzf[i] ^ table[j]));
			}
			return ms.ToArray();
		}

		/// <summary>
		/// An LZF stream of literal runs only (a control byte below 32 starts a run of that many
		/// plus one bytes), which any LZF decompressor reads back.
		/// </summary>
		private static byte[] LzfLiteral(byte[] text)
		{
			MemoryStream ms = new MemoryStream();
			for (int i = 0; i < text.Length; i += 32)
			{
				int run = Math.Min(32, text.Length - i);
				ms.WriteByte((byte)(run - 1));
				ms.Write(text, i, run);
			}
			return ms.ToArray();
		}
	}
}
