using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class PatchInfo
{
	public string name = string.Empty;
	public string hash = string.Empty;
	public int    size = 0;
	
	static public string strPatchVersion = string.Empty;	// 패치 버전

	static public Dictionary<string, PatchInfo> Decode(string text)
	{
		Dictionary<string, PatchInfo> lst = new Dictionary<string, PatchInfo>();

		string[] lines = text.Split('\n');
		foreach (string l in lines)
		{
			string[] tks = l.Split(' ');
			// Lines with fewer than three space-separated tokens, such as blank lines, are
			// skipped. int.Parse throws on a size that is not numeric, and that abandons the whole
			// decode.
			if (tks.Length < 3) continue;

			PatchInfo info = new PatchInfo();
			info.name = tks[0];
			info.hash = tks[1];
			info.size = int.Parse(tks[2]);

			// The indexer is used here instead of Add, so if a name appears again, the later line
			// replaces the earlier one.
			lst[info.name] = info;
		}
		return lst;
	}
	
	public static string Encode(Dictionary<string, PatchInfo> dic)
	{
		string ret = string.Empty;
		foreach (KeyValuePair<string, PatchInfo> patch in dic)
		{
			PatchInfo patchInfo = patch.Value;
			// Writes the same three-token line that Decode reads. A name or hash that contains a
			// space would not decode back to the same entry.
			ret += string.Format("{0} {1} {2}\n", patchInfo.name, patchInfo.hash, patchInfo.size);
		}
		return ret;
	}
	
	static public bool IsPatchFishExists(string patch_name)
	{
		string fpath = Application.persistentDataPath + "/patch50/" + patch_name + ".unity3d";
		return System.IO.File.Exists(fpath);
	}
	
	static public string WWWFilePatchFont
	{
		get
		{			
			return "file:///" + Application.persistentDataPath + "/patch50/font.unity3d";
		}
	}
	
	
	static public string WWWFilePatchFont_Seperate(LANGUAGE_OPTION lan)
	{
		// Korean, Japanese, simplified and traditional Chinese, US English and Spanish each have
		// their own bundle. Any other value gets font_bm_en.
		if(lan == LANGUAGE_OPTION.EN_KO)	return "file:///" + Application.persistentDataPath + "/patch50/font_bm_ko.unity3d";
		else if(lan == LANGUAGE_OPTION.EN_JP)	return "file:///" + Application.persistentDataPath + "/patch50/font_bm_jp.unity3d";
		else if(lan == LANGUAGE_OPTION.EN_ZH_Hans)	return "file:///" + Application.persistentDataPath + "/patch50/font_bm_ch_hans.unity3d";
		else if(lan == LANGUAGE_OPTION.EN_ZH_Hant)	return "file:///" + Application.persistentDataPath + "/patch50/font_bm_ch_hant.unity3d";
		else if(lan == LANGUAGE_OPTION.EN_US)	return "file:///" + Application.persistentDataPath + "/patch50/font_bm_en.unity3d";
		else if(lan == LANGUAGE_OPTION.EN_ES)	return "file:///" + Application.persistentDataPath + "/patch50/font_bm_es.unity3d";
		
		return "file:///" + Application.persistentDataPath + "/patch50/font_bm_en.unity3d";
	}
	
	
	static public string WWWFileDefaultPath
	{
		get
		{			
        	string strPath = " ";
        	// Unity's dataPath points at the application package here, and "!/assets" selects the
        	// assets folder inside it.
        	strPath = "jar:file://" + Application.dataPath + "!/assets";
        	return strPath;
		}
	}
	
	
	static public string WWWFilePatchPath
	{
		get
		{
			return "file:///" + Application.persistentDataPath + "/patch50";
		}
	}
	
	
	static public string WWWFileDefaultFont
	{
		get
		{			
        	string strPath = " ";
        	strPath = "jar:file://" + Application.dataPath + "!/assets";
        	if(D.L) { Debug.LogError("strPath = "+strPath+"/Font/font.unity3d"); } else { };
        	return strPath + "/Font/font.unity3d";
		}
	}

	/// <summary>
	/// The bitmap font bundle of a language shipped in the APK (Font/font_bm_xx.unity3d), with the
	/// same language choice and English fallback as WWWFilePatchFont_Seperate.
	/// </summary>
	static public string WWWFileDefaultFont_Seperate(LANGUAGE_OPTION lan)
	{
		string strPatch = WWWFilePatchFont_Seperate(lan);
		// This keeps only the file name from the patch URL. For EN_JP,
		// ".../patch50/font_bm_jp.unity3d" becomes "font_bm_jp.unity3d", which is then appended to
		// the package's "/assets/Font/" path.
		return WWWFileDefaultPath + "/Font/" + strPatch.Substring(strPatch.LastIndexOf('/') + 1);
	}

	static public string WWWFilePatchData
	{
		get
		{
			return "file:///" + Application.persistentDataPath + "/patch50/data.unity3d";
		}
	}

	static public string WWWFilePatchWater1
	{
		get
		{
			return "file:///" + Application.persistentDataPath + "/patch50/tex_wave001.unity3d";
		}
	}

	static public string WWWFilePatchWater2
	{
		get
		{
			return "file:///" + Application.persistentDataPath + "/patch50/tex_wave002.unity3d";
		}
	}

	static public string WWWFilePatchWater3
	{
		get
		{
			return "file:///" + Application.persistentDataPath + "/patch50/tex_wave003.unity3d";
		}
	}
	
	static public string WWWFilePatchWater4
	{
		get
		{
			return "file:///" + Application.persistentDataPath + "/patch50/tex_wave004.unity3d";
		}
	}

	static public string WWWFilePatchByName(string patchName)
	{
		// Names under "Resources/" get no patch URL; the method returns null for them.
		if (patchName.StartsWith("Resources/"))
		{
			return null;
		}

		return "file:///" + Application.persistentDataPath + "/patch50/" + patchName + ".unity3d";
	}
}
