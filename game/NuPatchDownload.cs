using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The nu patch lists (FirstScene's patch): the list (hash.txt, one "name md5 size zip_size" line
/// a file) of a patch folder on the server is read, every listed file whose local copy differs in
/// size or md5 is downloaded into the local folder, and the list is kept there beside them (the
/// game data loader reads patch_data/hash.txt; the font patch reads patch_font/).
/// </summary>
public static class NuPatchDownload
{
	public static IEnumerator Download(string url, string dir, Dictionary<string, NuPatchInfo> map_web, PopupDelegateReturnBool func)
	{
		WWW web_hash = new WWW(url + "hash.txt");
		while (!web_hash.isDone)
		{
			yield return null;
		}
		if (web_hash.error != null)
		{
			if (D.L) { Debug.LogError("nu patch: hash.txt download fail, " + url + ", " + web_hash.error); }
			func(false);
			yield break;
		}

		Directory.CreateDirectory(dir);
		Dictionary<string, NuPatchInfo> dic_web = NuPatchInfo.Parse(web_hash.text);
		foreach (NuPatchInfo info in dic_web.Values)
		{
			map_web[info.name] = info;
			byte[] bin = UnityUtil.SafeReadAllBytes(dir + info.name);
			if (bin != null && bin.Length == info.size && PhpManagerUtil.MakeMD5(bin).ToLower() == info.md5.ToLower())
			{
				continue;
			}

			WWW web = new WWW(url + info.name);
			while (!web.isDone)
			{
				yield return null;
			}
			if (web.error != null || web.bytes.Length != info.size || PhpManagerUtil.MakeMD5(web.bytes).ToLower() != info.md5.ToLower())
			{
				if (D.L) { Debug.LogError("nu patch: download fail, " + url + info.name + ", " + web.error); }
				func(false);
				yield break;
			}
			File.WriteAllBytes(dir + info.name, web.bytes);
		}
		File.WriteAllText(dir + "hash.txt", web_hash.text);
		func(true);
	}
}
