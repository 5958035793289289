using System.IO;
using System.Collections.Generic;

/// <summary>
/// Local patch files kept as raw bytes: a Pair is a file path and its content; Write stores each
/// pair to its file, making the folder when needed.
/// </summary>
public static class BinaryPatchInfo
{
	public class Pair
	{
		public string path;
		public byte[] data;

		public Pair(string path, byte[] data)
		{
			this.path = path;
			this.data = data;
		}
	}

	/// <summary>
	/// The pair of a file as it is on disk now (empty content when it does not exist).
	/// </summary>
	public static Pair CreatePair(string path)
	{
		byte[] data = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
		return new Pair(path, data);
	}

	public static void Write(List<Pair> list)
	{
		foreach (Pair pair in list)
		{
			string dir = Path.GetDirectoryName(pair.path);
			if (string.IsNullOrEmpty(dir) == false && Directory.Exists(dir) == false)
				Directory.CreateDirectory(dir);
			File.WriteAllBytes(pair.path, pair.data);
		}
	}
}
