/*
 * Splits a '|'-separated script into string lists keyed by the language tag that follows '@', and
 * returns the list for a language, falling back to the untagged list.
 */
using UnityEngine;
using System.Collections.Generic;

//! 언어타입으로 구분된 스트링리스트를 자료구조로 제공
//! ex : |@KOR|hello hello |@JPY|쿠션 속성 추가
public class LocalizationFormatList
{
	public Dictionary<string, List<string>> langs = new Dictionary<string, List<string>>();

	public LocalizationFormatList()
	{

	}

	public List<string> Get( string lang_type )
	{
		if (langs.ContainsKey(lang_type))
			return langs[ lang_type ];
		if (langs.ContainsKey(string.Empty))
			return langs[string.Empty];
		
		return null;
	}

	public void Parsing( string script )
	{
		langs.Clear();

		int cnt = 0;
		string cur_type = string.Empty;

		List<string> type_list = new List<string>();
		string[] token = script.Split( new char[]{'|'} );
		// Starting at 1 skips the text before the first '|'. For example, "|@KOR|a|b|@JPY|c" gives
		// ""→[], KOR→[a,b], JPY→[c].
		for (int i = 1; i < token.Length; i++)
		{
			string txt = token[i];

			if (txt.Length > 0 && txt[0] == '@')
			{
				Debug.LogError( "add lang=" + cur_type + ", cur=" + type_list.Count );

				// Stores the list gathered so far under the previous tag, so the first '@' puts a
				// list under the empty key even when that list is empty.
				langs[cur_type] = type_list;
				type_list = new List<string>();
				cur_type = txt.Substring(1);
				cnt = 0;
			}
			else
			{
				cnt++;
				type_list.Add(txt);
			}
		}


		// The last language is stored only when it has at least one string.
		if (type_list.Count > 0)
			langs[cur_type] = type_list;
	}
}
