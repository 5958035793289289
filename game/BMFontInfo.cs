/*
 * Reads a bitmap font description as text and pulls out the texture file name and size. Parse
 * takes each line in turn and uses GetBMFCRead or GetBMFCReadInt to look for the "file" value on
 * "page" lines and the "scaleW" and "scaleH" values on "common" lines.
 */
using System;
using UnityEngine;

// font manual
class BMFontInfo
{
	public string tex_name = string.Empty;
	public int tex_width = 0;
	public int tex_height = 0;

	/// <summary>
	/// A path with no slash or backslash yields the bare name. With ext false,
	/// "a/b.png" gives "b".
	/// </summary>
	private static string GetFileNameOnly(string path, bool ext)
	{
		path       = path.Trim();
		path       = path.Replace("\"", string.Empty);
		path       = path.Replace("'",  string.Empty);
		
		char[] separ  = { '\\', '/' };
		int        pos   = path.LastIndexOfAny(separ);
		
		string      name  = path.Substring(pos + 1);		

		if (!ext)
		{
			pos = name.LastIndexOf(".");
			if (pos > 0)
			{
				name = name.Substring(0, pos);
			}
		}
		
		return name;
	}

	/// <summary>
	/// The line must begin with cat, checked by IndexOf returning 0. The value is the text after
	/// "name=" up to the next space, or up to the end of the line, and it is trimmed. Trimming also
	/// drops a trailing carriage return when the value is the last token on the line. Returns false
	/// when the line has the wrong prefix or no key.
	/// </summary>
	private static bool GetBMFCRead(string line, string cat, string name, out string val)
	{
		val = string.Empty;

		int pos      = line.IndexOf(cat);
		if (pos != 0) return false;
		
		string    keyEq   = name + "=";
		pos      = line.IndexOf(keyEq);
		if (pos < 0)
		{
			return false;
		}

		int    nextWhite = line.IndexOf(' ', pos + keyEq.Length);
		if (nextWhite < 0)
	    {
			val = line.Substring(pos + keyEq.Length).Trim();
	    }
	    else
	    {
			val = line.Substring(pos + keyEq.Length, nextWhite - (pos + keyEq.Length)).Trim();
		}

		return true;
	}
	
	private static bool GetBMFCReadInt(string line, string cat, string name, out int val)
	{
		val = 0;

		string conv;
		if (!GetBMFCRead(line, cat, name, out conv))
		{
			return false;
		}

		if (!int.TryParse(conv, out val))
		{
			if(D.L) { Debug.LogError("GetBMFCReadInt: [" + conv + "] is not number, "+cat+"/"+name+", line="+line); } else { };
			return false;
		}
		
		return true;
	}

	public static BMFontInfo Parse(string text)
	{
		BMFontInfo	info		= new BMFontInfo();
		string[]	lines		= text.Split('\n');

		foreach (string l in lines)
		{
			string  valString = string.Empty;
			int		valInt = 0;

			if (GetBMFCRead(l, "page", "file", out valString))
			{
				// For file="font_0.png", the quotes and extension are removed, giving "font_0",
				// and the stored name becomes "font_0.alpha".
				info.tex_name = GetFileNameOnly(valString, false) + ".alpha";
			}

			if (GetBMFCReadInt(l, "common", "scaleW", out valInt))
			{
				info.tex_width = valInt;
			}
			
			if (GetBMFCReadInt(l, "common", "scaleH", out valInt))
			{
				info.tex_height = valInt;
			}

			// Once all three values are set, the rest of the lines are not read. Values that never
			// turn up keep their empty or 0 defaults.
			if (info.tex_name.Length > 0 && 
				info.tex_width > 0 &&
				info.tex_height > 0)
			{
				break;
			}
		}

		return info;
	}
}	// class BMFontInfo
