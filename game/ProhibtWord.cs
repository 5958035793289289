using System;
using System.Collections.Generic;


/// <summary>
/// 금지단어를 검색하기 위한 문자들
/// </summary>
public class ProhibitChar
{
	/// <summary>
	/// Node of a character trie over banned words; each node holds one char and the nodes reachable
	/// from it.
	/// </summary>
	private char _ch;
	Dictionary<char, ProhibitChar> dicNextChar;
	private string m_strProhibitWord;
	private bool bEndChar;

	public ProhibitChar(char ch)
	{
		_ch = ch;
		Init();
	}

	/// <summary>
	/// Builds a first-level node from a whole word; an empty word leaves _ch at its default and
	/// adds nothing.
	/// </summary>
	public ProhibitChar(string word)
	{
		Init();
		if (word.Length > 0)
		{
			_ch = word[0];
			if (word.Length > 1)
			{
				this.AddNextChar(word, 1);
				bEndChar = false;
			}
			else
			{
				m_strProhibitWord = word;
				bEndChar = true;
			}
		}
	}

	private void Init()
	{
		dicNextChar = new Dictionary<char, ProhibitChar>();
	}

	public char Char
	{
		get { return _ch; }
		set { _ch = value; }
	}

	/// <summary>
	/// 다음에 나오는 문자를 추가한다
	/// </summary>
	/// <param name="word"></param>
	/// <param name="start"></param>
	public void AddNextChar(string word, int start)
	{
		// Returns once start passes the last index, which ends the recursion below.
		if (word == null || word == string.Empty || word.Length == 0 || word.Length <= start)
			return;

		char nextword = word[start];
		bool bEnd = (word.Length - 1) == start;

		ProhibitChar prohibitChar = null;
		if (dicNextChar.ContainsKey(nextword))
		{
			prohibitChar = dicNextChar[nextword];
		}
		else
		{
			prohibitChar = new ProhibitChar(nextword);
			dicNextChar.Add(nextword, prohibitChar);
		}
		// Recurse first, then mark the end; the end flag is only ever set, so a longer word added
		// later never clears a shorter one sharing its prefix.
		prohibitChar.AddNextChar(word, start + 1);

		if (bEnd)
		{
			prohibitChar.bEndChar = bEnd;
			prohibitChar.m_strProhibitWord = word;
		}
	} // end AddNextChar()

	/// <summary>
	/// 채팅에서 금지되는 단어(단어와 일치해야 한다!)또는 "word"에
	/// 금지단어가 포함되어 있다면 금지단어의 길이(Length)를 반환한다.
	/// 그렇지 않으면 0을 반환한다.
	/// </summary>
	/// <param name="word"></param>
	/// <param name="start"></param>
	/// <returns></returns>
	public int CheckFilteredLength(string word, int start, out string strProhibitWord)
	{
		// Returns the matched length and the matched text; the longest match down the trie wins
		// over a shorter word ending at this node.
		strProhibitWord = string.Empty;

		if (word == null || word == string.Empty || word.Length == 0)
			return 0;

		if (word.Length <= start)
			return 0;

		// 대소문자 구분을 무시한다
		char ch = char.ToLower(word[start]);
		// Node chars are stored lower-cased by LoadV2, so the input char is lowered to compare.
		if (_ch != ch)
			return 0;

		// 다음자(word의 마지막이 아니라면)를 검색한다
		int nextpos = start + 1;
		int len = 0; // 검출된 문자 길이
		if (word.Length > nextpos)
		{
			char nextword = char.ToLower(word[nextpos]);
			if (dicNextChar.ContainsKey(nextword))
			{
				len = dicNextChar[nextword].CheckFilteredLength(word, nextpos, out strProhibitWord);
				if (len > 0)
				{
					// Builds the matched text back up from the original (not lowered) input, one
					// char per level.
					strProhibitWord = word[start] + strProhibitWord;
					return len;
				}
			}
		} // end if

		// 다음자에서 검출 실패했거나 마지막 문자라면 현재 문자의 정보로 알아온다
		if (len == 0 && bEndChar && !string.IsNullOrEmpty(m_strProhibitWord))
		{
			strProhibitWord = word[start].ToString();
			// The stored word's length equals the depth of this node, so it is the count of chars
			// to mask from the match start.
			return m_strProhibitWord.Length;
		}

		return len;
	} // end CheckFilteredLength()

	/// <summary>
	///  prohibited word가 한 문자일 경우 처리해 주기 위한 함수
	/// </summary>
	/// <param name="word"></param>
	public void SetOneCharacterWord(string word)
	{
		if (word == null || word == string.Empty || word.Length != 1)
			return;

		// D.L only gates the debug log here; the char is overwritten either way.
		if (_ch != word[0] && D.L)
		{
			UnityEngine.Debug.Log("ProhibitChar.SetOneCharacterWord(): _ch=" + _ch + ", word=" + word);
		}

		_ch = word[0];
		m_strProhibitWord = word;
		bEndChar = true;
	}
} // end ProhibitChar


/// <summary>
/// 채팅시 금지되는 단어로 대치하기 위한 클래스
/// </summary>
public static class ProhibitWord
{
	/// <summary>
	/// Index bound for both delegate tables; version picks the loader and filter, so version 1 uses
	/// LoadV2 and FilterV2.
	/// </summary>
	private const int VERSION_MAX = 2;
	private static int version = 1;

	/// <summary>
	/// 로딩시 사용하는 delegate
	/// </summary>
	/// <param name="arrWords"></param>
	private delegate void DelLoader(string[] arrWords);
	private static readonly DelLoader[] delLoader = 
	{
		new DelLoader(LoadV1),
		new DelLoader(LoadV2),
	};

	/// <summary>
	/// Filter 사용시 사용하는 delegate
	/// </summary>
	/// <param name="message"></param>
	/// <returns></returns>
	private delegate string DelFilter(string message);
	private static readonly DelFilter[] delFilter = 
	{
		new DelFilter(FilterV1),
		new DelFilter(FilterV2),
	};
	


	/// <summary>
	/// 채팅시 금지되는 단어들
	/// </summary>
	private static List<string> ListChatProhibitedWord = new List<string>();

	/// <summary>
	/// 채팅시 금지되는 단어 대치용 문자들( key : 대치 문자 길이, value : 대치할 문자 ) 
	/// </summary>
	private static Dictionary<int, string> DicFilteredWord = new Dictionary<int, string>();

	
	/// <summary>
	/// 채팅시 금지되는 단어를 알고리즘을 통해 판단하기 위한 문자들( key : 검색 문자(채팅단어의 첫 문자), value : 문자의 정보(다른 문자와 연결) )
	/// </summary>
	private static Dictionary<char, ProhibitChar> DicProhibitChar = new Dictionary<char, ProhibitChar>();

	
	/// <summary>
	/// 채팅시 금지되는 단어를 클라이언트 패치로 읽어들인다
	/// </summary>
	/// <param name="text"></param>
	public static void LoadChatProhibitedWordFromPatch(string text)
	{
		if( version < 0 || version >= VERSION_MAX )
		{
			if (D.L)
			{
				UnityEngine.Debug.LogError("Invalid ProhibitWord Version");
			}
			return;
		}
		
		// The BOM is a split char too, so it cannot end up as the first char of a word; blank
		// pieces from "\r\n" are skipped by the loaders.
		char[] arch = { '\r', '\n', '\uFEFF' };
		string[] arrWords = text.Split(arch);

		delLoader[version](arrWords);
	} // end LoadChatProhibitedWordFromPatch()
	
	
	private static void LoadV1(string[] arrWords)
	{
		// Unlike LoadV2, the mask table is cleared here; LoadV2 keeps and extends it.
		ListChatProhibitedWord.Clear();
		DicFilteredWord.Clear();
		
		foreach (string word in arrWords)
		{
			if (word == string.Empty)
				continue;
			
			ListChatProhibitedWord.Add(word);
			
			// Masks are shared by length, e.g. every 3-char word maps to "***".
			if (!DicFilteredWord.ContainsKey(word.Length))
			{
				string strFilter = string.Empty;
				for (int i = 0; i < word.Length; i++)
					strFilter += "*";
				
				DicFilteredWord.Add(word.Length, strFilter);
			}
		} // end foreach
	} // end LoadV1()
	
	
	private static void LoadV2(string[] arrWords)
	{
		DicProhibitChar.Clear();
		
		foreach (string word in arrWords)
		{
			if (word == string.Empty)
				continue;
			
			// Words are stored lower-cased so the case-insensitive lookup in FilterV2 can find
			// them.
			string strWord = word.ToLower();
			if (!DicFilteredWord.ContainsKey(strWord.Length))
			{
				// 대치 문자만들기
				string strFilter = string.Empty;
				for (int i = 0; i < strWord.Length; i++)
					strFilter += "*";
				
				DicFilteredWord.Add(strWord.Length, strFilter);
			}
			
			char ch = strWord[0];
			if (!DicProhibitChar.ContainsKey(ch))
			{
				// A new first char builds its whole chain at once; later words with the same first
				// char extend it.
				DicProhibitChar.Add(ch, new ProhibitChar(strWord));
			}
			else if ( strWord.Length > 1 )
			{
				DicProhibitChar[ch].AddNextChar(strWord, 1);
			}
			else // prohibited word가 한 문자일 경우
			{
				// A one-char word whose first char already has a node only marks that node as a
				// word end.
				DicProhibitChar[ch].SetOneCharacterWord(strWord);	
			}
		} // end foreach
	} // end LoadV2()
	
	
	
	/// <summary>
	///  채팅 메시지 중에서 금지단어를 걸러내어 대치 문자로 변경해준다
	/// </summary>
	/// <param name="message"></param>
	/// <returns></returns>
	public static string FilteringProhibitedWord(string message)
	{
		if( version < 0 || version >= VERSION_MAX )
		{
			if (D.L)
			{
				UnityEngine.Debug.LogError("Invalid ProhibitWord Version " + version);
			}
			return message;
		}
		
		return delFilter[version](message);
	} // end FilteringProhibitedWord()
	
	
	private static string FilterV1(string message)
	{
		string str = message;
		
		if (D.L)
		{
			TimeLapUtil.StartLap("old..." + message);
		}
		
		// 이 방식은 검색을 위해서 메시지 길이*단어개수 만큼 검색해서 속도가 느림.. 효율적이지 못함
		foreach (string word in ListChatProhibitedWord)
		{
			// Plain Replace is case-sensitive, unlike FilterV2.
			string filterWord = DicFilteredWord[word.Length];
			str = str.Replace(word, filterWord);
		}
		
		
		if (D.L)
		{
			TimeLapUtil.StopLap("old..." + message);
		}
		
		return str;
	} // end FilterV1()
	
	private static string FilterV2(string message)
	{
		string str = message;
		
		if (D.L)
		{
			TimeLapUtil.StartLap("new..." + message);
		}
		
		for (int i = 0; i < str.Length; i++)
		{
			char ch = char.ToLower(str[i]);
			// Spaces and already written masks are never the start of a match.
			if (ch == ' ' || ch == '*') 
				continue;
			
			if (DicProhibitChar.ContainsKey(ch))
			{
				string word = string.Empty;
				int len = DicProhibitChar[ch].CheckFilteredLength(str, i, out word);
				
				if (len > 0)
				{
					string prefix = ( i == 0 ? string.Empty : str.Substring(0, i) );
					// Every length a match can return had a mask added during loading, so this
					// lookup has a key.
					string filterword = DicFilteredWord[len];
					string postfix = str.Substring(i + len);
					str = prefix + filterword + postfix;

					// Skips past the mask; the loop's own ++ adds the last step, e.g. len 3 at i 2
					// resumes at 5.
					i += len - 1;
				}
			}
		}
		
		if (D.L)
		{
			TimeLapUtil.StopLap("new..." + message);
		}
		
		
		return str;
	} // end FilterV2()
	
	
} // end ProhibitWord
