/*
 * Parses a patch list in which each line gives a file's name, md5, size, zipped size, width,
 * height and zip md5, separated by spaces. Parse builds a map keyed by name, and ParseList returns
 * that map's values.
 */
using UnityEngine;
using System.Collections.Generic;

public class NuPatchInfo
{
	public string name = string.Empty;
	public string md5 = string.Empty;
	public int size = 0;
	public int zip_size = 0;
	public int width = 0;
	public int height = 0;
	public string zip_md5 = string.Empty;
	/// <summary>
	/// Data patch entry (FirstScene's data patch): its key, version and file path.
	/// </summary>
	public string key = string.Empty;
	public string var = string.Empty;
	public string path = string.Empty;

	/// <summary>
	/// Fields are read by position, so a double space shifts every later field along. Trailing
	/// fields that are missing keep their defaults, and numbers that fail to parse become 0.
	/// ParseLine never sets key, var or path.
	/// </summary>
	private static NuPatchInfo ParseLine(string line)
	{
		NuPatchInfo info = new NuPatchInfo();

		string[] elements = line.Trim().Split(' ');
		if (elements.Length > 0) info.name = elements[0];
		if (elements.Length > 1) info.md5 = elements[1];
		if (elements.Length > 2) { int.TryParse(elements[2], out info.size); }
		if (elements.Length > 3) { int.TryParse(elements[3], out info.zip_size); }
		if (elements.Length > 4) { int.TryParse(elements[4], out info.width); }
		if (elements.Length > 5) { int.TryParse(elements[5], out info.height); }
		if (elements.Length > 6) info.zip_md5 = elements[6];

		return info;
	}

	public static Dictionary<string, NuPatchInfo> Parse(string text)
	{
		Dictionary<string, NuPatchInfo> dic = new Dictionary<string, NuPatchInfo>();

		string[] lines = text.Split('\n');
		foreach (string line in lines)
		{
			// Only lines that are completely empty are skipped. A lone carriage return becomes an
			// entry whose name is "".
			if (line.Length <= 0) continue;
			NuPatchInfo info = ParseLine(line);
			// Add throws when two lines share a name, and that exception also passes through
			// ParseList.
			dic.Add(info.name, info);
		}

		return dic;
	}

	public static List<NuPatchInfo> ParseList(string text)
	{
		List<NuPatchInfo> lst = new List<NuPatchInfo>();

		Dictionary<string, NuPatchInfo> dic = Parse(text);
		foreach (KeyValuePair<string, NuPatchInfo> pair in dic)
		{
			lst.Add(pair.Value);
		}

		return lst;
	}
}
