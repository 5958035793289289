using System.Collections.Generic;

/// <summary>
/// Text form of the data patch versions: one "key var" line per entry. EncodeVarOnly writes it
/// from the patch map, DecodeFromText reads it back (only key and var are kept).
/// </summary>
public static class NuPatchInfoHelper
{
	public static string EncodeVarOnly(Dictionary<string, NuPatchInfo> map)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		foreach (KeyValuePair<string, NuPatchInfo> kv in map)
		{
			sb.Append(kv.Key).Append(' ').Append(kv.Value.var).Append('\n');
		}
		return sb.ToString();
	}

	/// <summary>
	/// Empty lines and lines without a version are skipped.
	/// </summary>
	public static List<NuPatchInfo> DecodeFromText(string text)
	{
		List<NuPatchInfo> list = new List<NuPatchInfo>();
		foreach (string line in text.Split('\n'))
		{
			string[] tks = line.Trim().Split(' ');
			if (tks.Length < 2 || tks[0].Length == 0)
				continue;
			NuPatchInfo info = new NuPatchInfo();
			info.key = tks[0];
			info.var = tks[1];
			list.Add(info);
		}
		return list;
	}
}
