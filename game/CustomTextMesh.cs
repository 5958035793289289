/*
 * Lays text out in a TextMesh so it fits a width, then hides lines that fall outside a scroll
 * list's or combo box's viewable area. SetDynamicText (rich text with tags) or SetPlainText
 * measures each character with one shared hidden TextMesh, breaks or truncates lines, and stores
 * the resulting lines, line height and half height. UpdateClipping or UpdateClippingComboBox then
 * compares those values against the area set by SetClippingArea. Measured widths go into static
 * caches shared by all instances and keyed first by characterSize. Clipping reads what the
 * Set...Text methods store, so one of them must run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomTextMesh : MonoBehaviour 
{
	public TextMesh textMesh;

	/// <summary>
	/// World-space rectangle set by SetClippingArea; only yMin and yMax are read when clipping.
	/// </summary>
	private Rect clippingArea = new Rect();			// 클리핑 영역
	/// <summary>
	/// Rendered height divided by the stored line count; for example, a height of 12 over 3 lines
	/// gives 4.
	/// </summary>
	private float fSingleLineHeight;				// 단일 줄의 높이를 구하는 변수
	/// <summary>
	/// Half the rendered height; edges are computed as if the text is centred vertically on its
	/// transform.
	/// </summary>
	private float fTotalHalfHeight;					// 총 높이의 반지름을 구하는 변수
	/// <summary>
	/// Widths of rich-text units, cached per characterSize and shared by every instance, so a given
	/// string at a given size is measured once.
	/// </summary>
	static Dictionary<float, Dictionary<string, float>> dicTextWidth = new Dictionary<float, Dictionary<string, float>>();
	static Dictionary<float, Dictionary<char, float>> dicCharWidth = new Dictionary<float, Dictionary<char, float>>();
	/// <summary>
	/// Lines of the last laid-out text, split on newlines; clipping picks which of these to show.
	/// </summary>
	private List<string> listText = new List<string>();
	private char[] arrNewLineChar;
	/// <summary>
	/// Chooses whether line info is rebuilt from richText or plainText; SetDynamicText sets it true
	/// and SetPlainText sets it false.
	/// </summary>
	private bool m_bRichText = true;
	private string plainText;
	private RichText richText;

	private static TextMesh s_textMesh = null;
	/// <summary>
	/// Lazily creates one TextMesh on the hidden layer, kept across scene loads and placed at 30000
	/// on each axis, used only to measure widths by rendering text into it.
	/// </summary>
	private static TextMesh StaticTextMesh
	{
		get
		{
			if(s_textMesh == null)
			{
				GameObject originAsset = new GameObject("@StaticTextMesh");
				DontDestroyOnLoad(originAsset);
				originAsset.transform.localPosition = new Vector3(30000, 30000, 30000);
				originAsset.layer = UnityLayer.Hide;
				s_textMesh = originAsset.AddComponent<TextMesh>();
				DynamicFontLoader.LinkWithoutPosition(s_textMesh);
			}

			return s_textMesh;
		}
	}

	// Use this for initialization
	void Start () 
	{
		
	}

	public void OnEnable()
	{
		// Clearing and then restoring the text makes each assignment a real change. The newline
		// separator that plain-text splitting reads is also created here.
		string text = textMesh.text;
		textMesh.text = string.Empty;
		textMesh.text = text;

		if(arrNewLineChar == null) arrNewLineChar = "\n".ToCharArray();
	}

	// 정확한 폰트의 로드
	public void SyncFontSever()
	{
		DynamicFontLoader.LinkWithoutPosition(textMesh);
	}

	/// <summary>
	/// 폰트의 크기를 다시 조정하는 함수 Full 폰트 상태에서는 정상작동하지 않음
	/// </summary>
	public void SetCharacSize(float size)
	{
		DynamicFontLoader.SetCharacterSize(textMesh, size);
	}

	// 동적 폰트의 스케일을 가져옴
	public float GetDynamicLoaderFontScale()
	{
		return DynamicFontLoader.GetFontScale();
	}

	// Y축의 위치를 조정하는 함수
	public void SetPositionY(float posY)
	{
		DynamicFontLoader.SetPosition(textMesh, posY);
	}

	public float GetHeight()
	{
		// World-space height of the rendered text, or 0 without a Renderer; the UpdateClippingInfo
		// methods divide it by the line count.
		Renderer render = textMesh.GetComponent<Renderer>();
		if (render == null)
			return 0f;
		return render.bounds.size.y;
	}

	/// <summary>
	/// 자른 글의 최종 줄냇수를 구하는 함수
	/// </summary>
	public int GetLineCount()
	{
		// Reports 1 when no text has been laid out yet.
		if(listText.Count > 0)
			return listText.Count;
		else 
			return 1;
	}

	// 폰트의 텍스쳐 width를 구하는 함수
	public float GetCharacWidth(string str)
	{
		// Null or empty input falls back to a space, which GetRichTextWidth measures as "w".
		char c = ' ';

		if ((str != null) && (str.Length > 0))
			c = str[0];

		return GetRichTextWidth(str ?? string.Empty, c);
	}

	/// <summary>
	/// 업데이트 클리핑 작업 - 일반 클리핑
	/// </summary>
	public void UpdateClipping()
	{
		// Reuses listText and the heights from the last layout without rebuilding them, so
		// repeated calls still work from the full lines even though textMesh.text is replaced.
		if (listText.Count <= 0)
			return;

		float edgeTop = textMesh.transform.position.y + fTotalHalfHeight;
		float edgeBottom = textMesh.transform.position.y - fTotalHalfHeight;

		int overLineCntTop = GetOverLineCountTop(edgeTop);
		int overLineCntBottom = GetOverLineCountBottom(edgeBottom);

		string showText = string.Empty;

		int totalLineCnt = listText.Count - 1;
		int limitLineCntBottom = totalLineCnt - overLineCntBottom;

		// Hidden lines become empty but keep their newline separators, so visible lines stay in
		// place. For example, 5 lines with 1 over the top and 2 over the bottom give a limit of
		// 4-2=2 and show "\nL1\nL2\n\n".
		for (int i = 0; i < listText.Count; i++) 
		{
			if (!((i < overLineCntTop) || (i > (limitLineCntBottom)))) 
				showText = showText + listText[i];

			if (i < totalLineCnt)
				showText = showText + "\n";
		}

		textMesh.text = showText;
	}

	/// <summary>
	/// 업데이트 클리핑 작업 - 콤보박스 클리핑
	/// </summary>
	public void UpdateClippingComboBox()
	{
		// Unlike UpdateClipping, this rebuilds line info first and joins the visible lines with no
		// separator.
		UpdateClippingInfo();

		float edgeTop = textMesh.transform.position.y + fTotalHalfHeight;
		float edgeBottom = textMesh.transform.position.y - fTotalHalfHeight;

		int overLineCntTop = GetOverLineCountTop(edgeTop);
		int overLineCntBottom = GetOverLineCountBottom(edgeBottom);

		string showText = string.Empty;

		int totalLineCnt = listText.Count - 1;
		int limitLineCntBottom = totalLineCnt - overLineCntBottom;

		for (int i = 0; i < listText.Count; i++) 
		{
			if ((i < overLineCntTop) || (i > (limitLineCntBottom))) 
				continue;

			showText = showText + listText[i];
		}

		textMesh.text = showText;
	}

	/// <summary>
	/// Lines sticking out above the area: the overflow divided by the line height, plus 1 if there
	/// is a remainder, truncated to an int. With a line height of 2, an overflow of 3 gives 2.5, so
	/// 2; an overflow of 0.5 gives 1. With a zero line height the result is 1.
	/// </summary>
	private int GetOverLineCountTop(float fEdgeTop)
	{
		bool isCutDataTop = (fEdgeTop > clippingArea.yMax) ? true : false;
		
		if (!isCutDataTop) 
			return 0;
		
		float fOverEdgeTop = fEdgeTop - clippingArea.yMax;
		
		float fDivData1 = 0f;
		float fDivData2 = 0f;
		
		// # 단일 줄 높이로 나눈다
		if (fSingleLineHeight != 0f)
			fDivData1 = fOverEdgeTop / fSingleLineHeight; 
		
		// # 나머지를 구한다
		fDivData2 = ((fOverEdgeTop % fSingleLineHeight) == 0f) ? 0 : 1; 
		
		return (int)(fDivData1 + fDivData2); 
	}

	/// <summary>
	/// Same rounding as GetOverLineCountTop, measured below clippingArea.yMin.
	/// </summary>
	private int GetOverLineCountBottom(float fEdgeBottom)
	{
		bool isCutDataBottom = (fEdgeBottom < clippingArea.yMin) ? true : false;
		
		if (!isCutDataBottom) 
			return 0;
		
		// Distance by which the bottom edge lies below the clipping bottom.
		float fOverEdgeBottom = clippingArea.yMin - fEdgeBottom;
		
		float fDivData1 = 0f;
		float fDivData2 = 0f;
		
		// # 단일 줄 높이로 나눈다
		if (fSingleLineHeight != 0f)
			fDivData1 = fOverEdgeBottom / fSingleLineHeight;
		
		// # 나머지를 구한다
		fDivData2 = ((fOverEdgeBottom % fSingleLineHeight) == 0f) ? 0 : 1;
		
		return (int)(fDivData1 + fDivData2);
	}

	/// <summary>
	/// 클리핑 영역을 지정한다 - 콤보박스 사용시
	/// </summary>
	/// <param name="comboxArea"></param>
	public void SetClippingArea(UIComboBox comboxArea)
	{
		// The area is the control's world position plus or minus half its viewableArea. Setting
		// the center first does not change the result, because all four edges are assigned after
		// it.
		Vector3 vecPos = comboxArea.transform.position;
		float fViewAbleAreaX = comboxArea.viewableArea.x * 0.5f;
		float fViewAbleAreaY = comboxArea.viewableArea.y * 0.5f;
		
		clippingArea.center = Vector2.zero;
		
		clippingArea.xMin = vecPos.x - fViewAbleAreaX;
		clippingArea.xMax = vecPos.x + fViewAbleAreaX;
		clippingArea.yMin = vecPos.y - fViewAbleAreaY;
		clippingArea.yMax = vecPos.y + fViewAbleAreaY;
	}

	/// <summary>
	/// 클리핑 영역을 지정한다 - 스크롤 리스트 사용시
	/// </summary>
	/// <param name="sclArea"></param>
	public void SetClippingArea(UIScrollList sclArea)
	{
		Vector3 vecPos = sclArea.transform.position;
		float fViewAbleAreaX = sclArea.viewableArea.x * 0.5f;
		float fViewAbleAreaY = sclArea.viewableArea.y * 0.5f;
		
		clippingArea.center = Vector2.zero;
		
		clippingArea.xMin = vecPos.x - fViewAbleAreaX;
		clippingArea.xMax = vecPos.x + fViewAbleAreaX;
		clippingArea.yMin = vecPos.y - fViewAbleAreaY;
		clippingArea.yMax = vecPos.y + fViewAbleAreaY;
	}
	
	/// <summary>
	/// Text Mesh의 색을 바꾸는 함수
	/// ex) SetTextColor(Color.black)와 같이 호출
	/// </summary>
	/// <param name="color"></param>
	public void SetTextColor(Color color)
	{
		// Rich text is rebuilt from its string, recoloured and shown; in plain mode only the line
		// info is refreshed.
		if (m_bRichText)
		{
			if (richText == null)
				return;
			richText = new RichText(richText.ToString());
			richText.SetColorRecursively(color);

			textMesh.text = richText.ToString();
		}
		
		UpdateClippingInfo();
	}

	/// <summary>
	/// 글을 동적으로 분석해 한 줄 내 가능 픽셀을 계산 제어하는 함수
	/// </summary>
	/// <param name="text"></param>
	/// <param name="maxWidth"></param>
	/// <param name="multiLine"></param>
	public void SetDynamicText(string text, int maxWidth, bool multiLine, float alpha = 1f)
	{
		// Zero width, null text and empty text all leave the current text and line info unchanged.
		if (maxWidth == 0)
		{
			if (D.L) Debug.LogError("SetDynamicText fail, maxWidth == 0");
			return;
		}

		if (text == null)
		{
			if (D.L) Debug.LogError("SetDynamicText fail, text == null");
			return;
		}

		if (text.Length <= 0)
		{
			if (D.L) Debug.Log("SetDynamicText skip, text.Length <= 0");
			return;
		}

		m_bRichText = true;

		float fTotalWidth = 0f;		// 폰트 총길이
		float fCharWidth = 0f;		// 폰트 글자 하나가 차지할 수 있는 width(가로길이)
		bool bIsExceed = false;		// 최대 가능 픽셀을 초과했는지 확인하는 변수
		
		string strChecker = CharRangeLimiter.LimitCharRange(text);
		
		richText = new RichText(strChecker);
		richText.SetAlphaRecursively(alpha);
		
		int doubleCheckCutForChina = 0;
		int oldCutIndexForChina = 1;
		
		// Each rich unit may carry tags; its string is measured, but its plain character is what
		// is tested for newlines and spaces.
		for (int i = 0; i < richText.Length; ++i)
		{
			string sChar = richText[i];
			char plainChar = richText.GetPlainChar(i);
			
			fCharWidth = GetRichTextWidth(sChar, plainChar);
			
			fTotalWidth += fCharWidth;
			
			// A newline starts a new line, so the running width resets to 0.
			if (plainChar == '\n')
			{
				// 줄넘김으로 인한 재정렬 필요없이 다시 시작
				doubleCheckCutForChina = i;
				fTotalWidth = 0f;
			}
			else if (fTotalWidth > maxWidth)
			{
				// multi line이 false인 경우 줄넘김을 하지 않고 Text를 잘라내고 종료
				if (!multiLine)
				{
					// Keeps the current line up to two units before the overflowing one and
					// appends "..."; richText is rebuilt from the shown text so the line info
					// matches it.
					textMesh.text = richText.Substring(doubleCheckCutForChina, i - 1 - doubleCheckCutForChina, "...");
					richText = new RichText(textMesh.text);
					bIsExceed = true;
					break;
				}

				// Inserts a break at index i-1 and restarts the running width at the overflowing
				// unit's width.
				richText.InsertAt((i - 1), "\n");
				doubleCheckCutForChina = i;
				fTotalWidth = fCharWidth;
			}
		}
		
		// A truncated result is already shown, so only an untruncated one is assigned here.
		if ((multiLine) || (!multiLine && !bIsExceed))
			textMesh.text = richText.ToString();
		
		// # Exceed시에는 업데이트 클리핑 정보를 직접 설정한다
		if (bIsExceed)
			UpdateClippingInfoSingleLine(textMesh.text);
		else
			UpdateClippingInfo();
	}

	/// <summary>
	/// Same layout as SetDynamicText for a plain string, measuring single characters with
	/// GetCharWidth.
	/// </summary>
	public void SetPlainText(string text, int maxWidth, bool multiLine, float alpha = 1f)
	{
		if (maxWidth == 0)
		{
			if (D.L) Debug.LogError("SetDynamicText fail, maxWidth == 0");
			return;
		}
		
		if (text == null)
		{
			if (D.L) Debug.LogError("SetDynamicText fail, text == null");
			return;
		}
		
		if (text.Length <= 0)
		{
			if (D.L) Debug.Log("SetDynamicText skip, text.Length <= 0");
			return;
		}

		m_bRichText = false;

		float fTotalWidth = 0f;		// 폰트 총길이
		float fCharWidth = 0f;		// 폰트 글자 하나가 차지할 수 있는 width(가로길이)
		bool bIsExceed = false;		// 최대 가능 픽셀을 초과했는지 확인하는 변수
		
		plainText = CharRangeLimiter.LimitCharRange(text);
		
		int doubleCheckCutForChina = 0;
		int oldCutIndexForChina = 1;
		
		for (int i = 0; i < plainText.Length; ++i)
		{
			char plainChar = plainText[i];
			
			fCharWidth = GetCharWidth(plainChar);
			
			fTotalWidth += fCharWidth;
			
			if (plainChar == '\n')
			{
				// 줄넘김으로 인한 재정렬 필요없이 다시 시작
				doubleCheckCutForChina = i;
				fTotalWidth = 0f;
			}
			else if (fTotalWidth > maxWidth)
			{
				// multi line이 false인 경우 줄넘김을 하지 않고 Text를 잘라내고 종료
				if (!multiLine)
				{
					// Example: "abcdef" with every character 4 wide and maxWidth 10 gives widths
					// 4, 8, 12; at i=2 this keeps Substring(0,1) and shows "a...".
					plainText = plainText.Substring(doubleCheckCutForChina, i - 1 - doubleCheckCutForChina) + "...";
					textMesh.text = plainText;
					bIsExceed = true;
					break;
				}
				
				// With multiLine in the same example this yields "a\nbcdef" and a running width of
				// 4; the next index reads the shifted string.
				plainText = plainText.Insert(i - 1, "\n");
				doubleCheckCutForChina = i;
				fTotalWidth = fCharWidth;
			}
		}
		
		if ((multiLine) || (!multiLine && !bIsExceed))
			textMesh.text = plainText;
		
		// # Exceed시에는 업데이트 클리핑 정보를 직접 설정한다
		if (bIsExceed)
			UpdateClippingInfoSingleLine(textMesh.text);
		else
			UpdateClippingInfo();
	}

	/// <summary>
	/// 한줄에 표시되는 텍스트에 대한 클리핑 정보를 갱신한다
	/// </summary>
	private void UpdateClippingInfoSingleLine(string text)
	{
		// Rebuilds line info from the text actually shown after truncation.
		if (m_bRichText)
		{
			RichText myRichText = new RichText(text);
			string[] myTexts = myRichText.SplitByNewLine();
			listText.Clear();

			for (int i = 0; i < myTexts.Length; i++)
				listText.Add(myTexts[i]);
			
			fSingleLineHeight = GetHeight() / listText.Count;
			fTotalHalfHeight = GetHeight() * 0.5f;
		}
		else
		{
			string[] strArray = text.Split(arrNewLineChar);
			listText.Clear();
			
			for (int i = 0; i < strArray.Length; i++) 
				listText.Add(strArray[i]);
			
			fSingleLineHeight = GetHeight() / listText.Count;
			fTotalHalfHeight = GetHeight() * 0.5f;
		}
	}

	/// <summary>
	/// 클리핑에 사용되는 정보를 갱신한다
	/// </summary>
	private void UpdateClippingInfo()
	{
		if (m_bRichText)
		{
			// Splits the stored richText or plainText, so one of the Set...Text methods must have
			// run first.
			string[] lines = richText.SplitByNewLine();
			listText.Clear();

			for (int i = 0; i < lines.Length; i++)
				listText.Add(lines[i]);
			
			fSingleLineHeight = GetHeight() / listText.Count;
			fTotalHalfHeight = GetHeight() * 0.5f;
		}
		else
		{
			string[] strArray = plainText.Split(arrNewLineChar);
			listText.Clear();

			for (int i = 0; i < strArray.Length; i++) 
				listText.Add(strArray[i]);
			
			fSingleLineHeight = GetHeight() / listText.Count;
			fTotalHalfHeight = GetHeight() * 0.5f;
		}
	}

	/// <summary>
	/// If the top stacked entry contains "=", closes the colour before the newline and reopens it
	/// by popping that entry.
	/// </summary>
	private string GetMultiLineText(string text, Stack<string> stackColorTag)
	{
		// 캐싱된 컬러값이 남아 있는 경우
		if ((stackColorTag.Count > 0) && stackColorTag.Peek().Contains("="))
			text = text + "</color>\n" + stackColorTag.Pop();
		else
			text = text + "\n";
		
		return text;
	}
	
	// # 싱글 라인으로 표현하는 경우
	private string GetSingleLineText(string text, int stackCnt)
	{
		// An odd stack count means a colour tag is still open, so it is closed after the ellipsis.
		if ((stackCnt % 2) != 0)
			text = text + "...</color>";
		else
			text = text + "...";
		
		return text;
	}

	private float GetCharWidth(char c)
	{
		float result = 0f;
		// The cache key is only this mesh's characterSize.
		Dictionary<char, float> refExistData = GetDicCharWidth(textMesh.characterSize);

		if (refExistData.ContainsKey(c))
			result = refExistData[c];
		else if(c == ' ')
		{
			// A space takes the width of 'w' and is not measured.
			result = GetCharWidth('w');
		}
		else
		{
			// Renders the character in the shared mesh at this characterSize, reads its bounds
			// width, then restores that mesh's text and size. Only positive widths are cached, so
			// a zero result is measured again next time.
			string temp = StaticTextMesh.text;
			float f = StaticTextMesh.characterSize;
			StaticTextMesh.characterSize = textMesh.characterSize;
			StaticTextMesh.text = c.ToString();
			Renderer render = StaticTextMesh.GetComponent<Renderer>();
			if (render != null)
				result = render.bounds.size.x;
			if(result > 0)
				refExistData.Add(c, result);
			StaticTextMesh.text = temp;
			StaticTextMesh.characterSize = f;
		}

		return result;
	}

	private float GetRichTextWidth(string text, char plainChar)
	{
		float result = 0f;
		Dictionary<string, float> refExistData = GetDicTextWidth(textMesh.characterSize);
		
		// Keyed by the whole rich unit string, so the same character with different tags is cached
		// separately.
		if(refExistData.ContainsKey(text))
			result = refExistData[text];
		else if(plainChar == ' ')
		{
			result = GetRichTextWidth("w", 'w');
		}
		else
		{
			string temp = StaticTextMesh.text;
			float f = StaticTextMesh.characterSize;
			StaticTextMesh.characterSize = textMesh.characterSize;
			StaticTextMesh.text = text;
			Renderer render = StaticTextMesh.GetComponent<Renderer>();
			if(render != null)
				result = render.bounds.size.x;
			if(result > 0)
				refExistData.Add(text, result);
			StaticTextMesh.text = temp;
			StaticTextMesh.characterSize = f;
		}

		return result;
	}

	private static Dictionary<string, float> GetDicTextWidth(float fCharSize)
	{
		// Creates the inner cache the first time a character size is seen.
		if (!dicTextWidth.ContainsKey(fCharSize)) 
			dicTextWidth.Add(fCharSize, new Dictionary<string, float>());

		return dicTextWidth[fCharSize];
	}

	private static Dictionary<char, float> GetDicCharWidth(float fCharSize)
	{
		if (!dicCharWidth.ContainsKey(fCharSize)) 
			dicCharWidth.Add(fCharSize, new Dictionary<char, float>());

		return dicCharWidth[fCharSize];
	}
}
