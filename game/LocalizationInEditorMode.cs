/*
 * Holds static localization state for edit mode and turns keys into display text. SetDictionary
 * must be called before lookups give translated text. Get first redirects the key through the
 * replace map. A key starting with '|' is split into per-language lists and formatted for the
 * current language. Any other key is looked up in the dictionary and expanded by Format. The
 * SetSpriteText methods apply the stored or special fonts to a SpriteText.
 */
using UnityEngine;
using System.Collections.Generic;

//@ 에디터 모드에서 Localization 처리를 위해 따로 만든 클래스. Read From CSV 아님
[ExecuteInEditMode]
public class LocalizationInEditorMode : MonoBehaviour
{
	/// <summary>
	/// Maps keys to localized strings; it stays null until SetDictionary, which is what IsEmpty
	/// reports.
	/// </summary>
	private static Dictionary<string, string> s_dic;
	/// <summary>
	/// Redirects one key to another before lookup, and only when Get is called with bUseReplaceInfo
	/// true.
	/// </summary>
	private static Dictionary<string, string> s_dicReplace;

	private static SpriteFont s_textFont;
	private static Material s_textMaterial;

	private static TextAsset s_textAssetSP;
	private static Material s_textMaterialSP;
	private static TextAsset s_textAssetSPO;
	private static Material s_textMaterialSPO;

	/// <summary>
	/// Picks the language tag used for '|' keys in Get; IsSupportSP is true only for EN_KO.
	/// </summary>
	private static LANGUAGE_OPTION s_language = LANGUAGE_OPTION.EN_KO;

	public static bool IsEmpty { get { return (s_dic == null) ? true : false; } }

	public static bool IsSupportSP {
		get {
			if (s_language == LANGUAGE_OPTION.EN_KO)
				return true;
			return false;
		}
	}

	public static void SetReplaceInfo( Dictionary<string, string> dic )
	{
		s_dicReplace = dic;
	}

	public static void SetDictionary(Dictionary<string, string> dic, SpriteFont font, Material mat, LANGUAGE_OPTION language)
	{
		// The special fonts load only while s_textAssetSP is null, so a failed load is tried again
		// on the next call.
		if (s_textAssetSP == null)
		{
			s_textAssetSP = (TextAsset)Resources.Load("Font/TextureNoPatch/bm_special");
			s_textMaterialSP = (Material)Resources.Load("Font/Material/bm_special_Material");

			s_textAssetSPO = (TextAsset)Resources.Load("Font/TextureNoPatch/bm_special_out");
			s_textMaterialSPO = (Material)Resources.Load("Font/Material/bm_special_out2_Material");

			if (s_textAssetSP == null) { Debug.LogError("s_textAssetSP is null"); }
			if (s_textAssetSPO == null) { Debug.LogError("s_textAssetSPO is null"); }
		}

		s_dic = dic;
		s_textFont = font;
		s_textMaterial = mat;
		s_language = language;
	}

	public static void SetSpriteText( SpriteText spr )
	{
		if(s_textFont != null && s_textMaterial != null)
		{
			spr.SetFont( s_textFont, s_textMaterial );
		}
	}

	/// <summary>
	/// If the font or material is unset, the text is left unchanged and the key is logged as an
	/// error.
	/// </summary>
	public static void SetSpriteText(SpriteText spr, string key, params object[] args)
	{
        if (s_textFont != null && s_textMaterial != null)
        {
	        string working_str = Get(key, spr.GetUseReplaceInfo(), args);
	        working_str = RemoveDuplicateColorTag(working_str);
	        spr.SetFontWithText(s_textFont, s_textMaterial, working_str);
        }
        else
        {
		    Debug.LogError(">>>>>>>>>>>>>>>>>>>>>>> " + key);
        }
	}

	/// <summary>
	/// Unlike SetSpriteText, this uses the special font and does not collapse repeated color tags.
	/// </summary>
	public static void SetSpriteTextSP(SpriteText spr, string key, params object[] args)
	{
		spr.SetFont(s_textAssetSP, s_textMaterialSP);
		spr.Text = Get(key, spr.GetUseReplaceInfo(), args);
	}

	public static void SetSpriteTextSPO(SpriteText spr)
	{
		spr.SetFont(s_textAssetSPO, s_textMaterialSPO);
	}

	public static string Get(string key, params object[] args)
	{
		return Get( key, true, args );
	}

	public static string Get(string key, bool bUseReplaceInfo, params object[] args)
	{
		if (bUseReplaceInfo && s_dicReplace != null && s_dicReplace.ContainsKey(key))
		{
			string replace_key = s_dicReplace[ key ];

			Debug.Log( "Change key by patch. original key = " + key + ", replace key = " + replace_key );

			key = replace_key;
		}



		string working_str = string.Empty;

		// The language-list path runs only with no args; a '|' key passed with args goes through
		// the dictionary path.
		if (key.Length > 0 && key[0] == '|' && args.Length == 0)
		{
			LocalizationFormatList format_list = new LocalizationFormatList();
			format_list.Parsing( key );

			string stage_type = string.Empty;

			// A language not in this chain leaves the tag empty, so format_list.Get falls back to
			// the untagged list.
			if (s_language == LANGUAGE_OPTION.EN_KO) { stage_type = "KOR"; }
			else if (s_language == LANGUAGE_OPTION.EN_JP) { stage_type = "JPY"; }
			else if (s_language == LANGUAGE_OPTION.EN_FR) { stage_type = "FRA"; }
			else if (s_language == LANGUAGE_OPTION.EN_US) { stage_type = "ENG"; }
			else if (s_language == LANGUAGE_OPTION.EN_ZH_Hans) { stage_type = "ZHS"; }
			else if (s_language == LANGUAGE_OPTION.EN_ZH_Hant) { stage_type = "ZHT"; }
			else if (s_language == LANGUAGE_OPTION.EN_DE) { stage_type = "GER"; }
			else if (s_language == LANGUAGE_OPTION.EN_RU) { stage_type = "RUS"; }
			else if (s_language == LANGUAGE_OPTION.EN_ES) { stage_type = "ESP"; }
			else if (s_language == LANGUAGE_OPTION.EN_PR) { stage_type = "PRT"; }
			else if (s_language == LANGUAGE_OPTION.EN_TH) { stage_type = "THA"; }
			else if (s_language == LANGUAGE_OPTION.EN_VN) { stage_type = "VNM"; }
			else if (s_language == LANGUAGE_OPTION.EN_ID) { stage_type = "IDN"; }
			else if (s_language == LANGUAGE_OPTION.EN_MY) { stage_type = "MYS"; }

			List<string> lang_list = format_list.Get(stage_type);
			if( lang_list == null || lang_list.Count < 1 )
			{
				return string.Empty;
			}

			try
			{
				// 첫번째 스트링이 포맷 문자열이다.
				string org_str = lang_list[0];
				// The first string becomes the format and the rest become its arguments. Each is
				// swapped for its dictionary entry when one exists. If s_dic is null this throws,
				// and the catch below handles it.
				string format_str = s_dic.ContainsKey(org_str) ? s_dic[org_str] : org_str;

				List<string> format_arg = new List<string>();
				for (int i = 1; i < lang_list.Count; i++)
				{
					org_str = lang_list[i];
					format_arg.Add(s_dic.ContainsKey(org_str) ? s_dic[org_str] : org_str);
				}

				working_str = string.Format(format_str, format_arg.ToArray());
			}
			catch (System.Exception)
			{
				working_str = string.Empty;

				// On failure the list is joined with '|' without its tag, e.g. [a,b] becomes
				// "a|b".
				for (int i = 0; i < lang_list.Count; i++)
				{
					if (i > 0)
						working_str += "|";
					working_str += lang_list[i];
				}
				// 언어리스트 파싱을 실패했어. 원래 스트링을 리턴한다.
			}
		}
		else
		{
			string format = null;
	        try
	        {
				if (s_dic != null && s_dic.ContainsKey(key))
				{
					format = s_dic[key];
				}
				else
				{
					format = key;
				}
	        }
	        catch (System.Exception)
	        {
	            format = key;
	        }

			try
			{
				// Without a dictionary the raw key is returned and the args are ignored.
				if (s_dic != null)
				{
					working_str = Format(s_dic, format, args);
				}
				else
				{
					working_str = key;
				}
			}
			catch (System.Exception)
			{
                //String.Format은 링크 패치를 할 때 에셋번들 링크교체 솔루션의 뜻밖의 바이너리 변경으로 예외발생할 수 있다.

                Debug.LogWarning("Localization Fail key=" + key + ", format=" + format);
				// Exceptions from Format, such as a name in braces missing from the dictionary,
				// also fall back to the raw key.
				working_str = key;
			}
		}
			
		return working_str;
	}

	/// <summary>
	/// Copies text outside braces as it is. A brace group whose second character is a digit goes
	/// through string.Format with args, so "{0:D2}" works. Any other group is looked up in dic by
	/// its inner name. For example, "Lv {0} {item}" with args [5] gives "Lv 5 " followed by
	/// dic["item"].
	/// </summary>
	private static string Format(Dictionary<string, string> dic, string format, params object[] args)
	{
		string result_str = string.Empty;

		// {00_lang:002} 이런 식으로 localize_key를 '{', '}'로 감쌈
		int f_srt_ix = 0;
		while (f_srt_ix < format.Length)
		{
			int bracket_ix = format.IndexOf("{", f_srt_ix);
			if (bracket_ix < 0)
			{
				// '{' 없으니 바로 붙여주고 끝냄
				string str = format.Substring(f_srt_ix);
				result_str += str;
				break;
			}

			// '{' 이전에 포맷없는 스트링
			string none_format_str = format.Substring(f_srt_ix, bracket_ix - f_srt_ix);
			result_str += none_format_str;

			int end_bracket_ix = format.IndexOf("}", bracket_ix);
			// An unclosed '{' ends the scan, so the text from that brace onward is dropped.
			if (end_bracket_ix < 0)
			{
				// 없으면 '}'가 없으면?
				// fail
				Debug.LogError("LocalizationInEditorMode.Format: fail, not found \'}\', format=" + format);
				break;
			}
			end_bracket_ix++;	// include end_bracket

			string format_str = format.Substring(bracket_ix, end_bracket_ix - bracket_ix);	// '{' ~ '}', '{'와 '}'포함해서 잘라
			if(format_str[1] >= '0' && format_str[1] <= '9')
			{
				format_str = string.Format( format_str, args );
				result_str += format_str;
			}
			else
			{
				format_str = format_str.Substring(1, format_str.Length - 2);	// '{' ~ '}' 제거
				result_str += dic[format_str];
			}

			f_srt_ix = end_bracket_ix;
		}

		return result_str;
	}



	/// <summary>
	/// Empty keys and a missing dictionary both give false.
	/// </summary>
	public static bool IsExists(string key)
	{
		if (key == string.Empty)
			return false;
		
		if (s_dic == null)
			return false;
		return s_dic.ContainsKey(key);
	}

	/// <summary>
	/// Where two 9-character tags "[#RRGGBB]" sit side by side, the first is removed and the second
	/// kept. For example, "[#FF0000][#00FF00]hi[-][-]" becomes "[#00FF00]hi[-][-]". The closing
	/// "[-]" tags are left as they are.
	/// </summary>
	public static string RemoveDuplicateColorTag( string s )
	{
		int ix = 0;
		while (ix < s.Length)
		{
			// 18 is the length of two adjacent tags; fewer remaining characters cannot hold a
			// pair.
			if (s.Length - ix < 18)
				break;

			// [#RRGGBB] [#RRGGBB] txt [-] [-]
			// 0123456789
			char a = s[ix];
			if (a != '[')
			{
				ix++;
				continue;
			}

			char b = s[ix + 1];
			if (b != '#')
			{
				ix++;
				continue;
			}

			string mid = s.Substring(ix + 8, 3);
			if (mid != "][#")
			{
				ix++;
				continue;
			}

			char c = s[ix + 17];
			if (c != ']')
			{
				ix++;
				continue;
			}

			// remove
			s = s.Remove(ix, 9);
		}

		return s;
	}
}
