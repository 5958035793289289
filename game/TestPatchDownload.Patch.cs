using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class TestPatchDownload : MonoBehaviour
{
	/// <summary>
	/// Downloads the patch list (hash.txt) of slot idx and then each file in it, counting files in
	/// curCount/maxCount and bytes in curSize/maxSize. A failed download or a file whose md5 is not
	/// the listed one counts in errorCode and is added to TestPatchInfo.errorMessage.
	/// </summary>
	IEnumerator PatchAfter(int idx)
	{
		TestPatchInfo info = infoArr[idx];
		info.curCount = 0;
		info.maxCount = 0;
		info.curSize = 0;
		info.maxSize = 0;
		info.percent = 0;
		info.errorCode = 0;

		WWW web_hash = new WWW(info.uri + "hash.txt");
		yield return web_hash;
		if (web_hash.error != null)
		{
			info.errorCode++;
			TestPatchInfo.errorMessage += info.marketName + ": hash.txt, " + web_hash.error + "\n";
			yield break;
		}

		Dictionary<string, PatchInfo> dic = PatchInfo.Decode(web_hash.text);
		info.maxCount = dic.Count;
		foreach (PatchInfo patch in dic.Values)
		{
			info.maxSize += patch.size;
		}

		foreach (PatchInfo patch in dic.Values)
		{
			WWW web = new WWW(info.uri + patch.name);
			yield return web;
			if (web.error != null)
			{
				info.errorCode++;
				TestPatchInfo.errorMessage += info.marketName + ": " + patch.name + ", " + web.error + "\n";
			}
			else if (PhpManagerUtil.MakeMD5(web.bytes) != patch.hash)
			{
				info.errorCode++;
				TestPatchInfo.errorMessage += info.marketName + ": " + patch.name + ", md5 differs\n";
			}
			info.curCount++;
			info.curSize += patch.size;
			info.percent = info.curCount / info.maxCount;
		}
	}
}
