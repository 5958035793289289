using System.IO;
using System.IO.Compression;

/// <summary>
/// Opens a downloaded patch file (a zip holding the one file it stands for).
/// </summary>
public class FishingUnpack
{
	/// <summary>
	/// Writes the first file of the zip at src_path to dest_path, replacing it. When src_path is no
	/// zip, dest_path is left as it was, so the caller's read-back finds no file and reports the
	/// unpack as failed.
	/// </summary>
	public static void Unpack(string src_path, string dest_path)
	{
		try
		{
			using (ZipArchive zip = ZipFile.OpenRead(src_path))
			{
				foreach (ZipArchiveEntry entry in zip.Entries)
				{
					if (entry.FullName.EndsWith("/"))
						continue;
					entry.ExtractToFile(dest_path, true);
					return;
				}
			}
		}
		catch (System.Exception e)
		{
			if (D.L) UnityEngine.Debug.LogError("FishingUnpack fail: path=" + src_path + ", e=" + e.Message);
		}
	}
}
