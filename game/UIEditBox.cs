/*
 * Pairs a UITextField with a CustomTextMesh so that the box displays a filtered version of what
 * was typed. On commit, the raw text loses one trailing newline, is limited by CharRangeLimiter,
 * has its rich-text markup stripped and goes through the prohibited-word filter. The result is
 * stored in m_filteredText, drawn with the current size, width and line mode, and aligned by
 * caretAnchor. The input field is then optionally cleared and the caller's commit delegate runs.
 * SetText skips the filtering and also overwrites the stored size, width, line and length
 * settings.
 */
using UnityEngine;

public class UIEditBox : MonoBehaviour
{
    public delegate void DelegateCommitText();

    /// <summary>
    /// When true, the input field is emptied after each commit, while the text mesh keeps showing
    /// the filtered result.
    /// </summary>
    public bool clearTextAfterCommit;

    [HideInInspector]
    public bool multiLine = false;

    [HideInInspector]
    public int maxWidth = 0;

    [HideInInspector]
    public int maxCharacter = 0;

    [HideInInspector]
    public float characterSize = 2.0f;


    public ANCHOR_METHOD caretAnchor;

    public bool m_bMoveText = true;
    public UITextField textChatField;

    public CustomTextMesh textMesh;

    /// <summary>
    /// Stays null until the first commit or SetText call.
    /// </summary>
    private string m_filteredText = null;
    public string FilteredText
    {
        get
        {
            return m_filteredText;
        }
    }

    private Vector3 m_vec3FirstTextLocalPos = new Vector3();
    private DelegateCommitText m_delCommit = null;


    [HideInInspector]
    public UITextField m_textChatField
    {
        get
        {
            if (textChatField == null)
            {
                if (D.L) Debug.LogError("UITextField member null");
                return null;
            }
            return textChatField;
        }
    }

    [HideInInspector]
    public CustomTextMesh m_textMesh
    {
        get
        {
            if (textMesh == null)
            {
                if (D.L) Debug.LogError("CustomTextMesh member null");
                return null;
            }
            return textMesh;
        }
    }

    #region MonoBehaviour

    void Start()
    {
        m_textChatField.type = TouchScreenKeyboardType.Default;
        // maxCharacter is copied only here, so a length later passed to SetText does not reach the
        // input field's maxLength.
        m_textChatField.maxLength = maxCharacter;

        m_textChatField.SetFocusDelegate(this.OnFocus);
        m_textChatField.SetCommitDelegate(this.OnMsgCommit);
        m_textChatField.SetLostFocusDelegate(this.OnLostFocus);

        m_textMesh.SyncFontSever();
        m_textMesh.SetCharacSize(characterSize);
    }
    #endregion

    #region UITextField delegate method

    void OnFocus(UITextField field)
    {
        
    }

    void OnMsgCommit(IKeyFocusable control)
    {
        // 금지 단어 필터링

        string sPrev = (control as UITextField).RoughText;
        // 붙여넣기 등으로 맨 마지막에 줄바꿈이 들어오면 마지막 줄바꿈을 지워준다. 그리고 텍스트 필드에 다시 세팅
        int iLastReturn = sPrev.LastIndexOf("\n");
        // Only a single trailing newline is removed: "abc\n\n" becomes "abc\n".
        if (iLastReturn != -1 && iLastReturn == (sPrev.Length - 1))
        {
            sPrev = sPrev.Remove(sPrev.Length - 1, 1);
        }

        // An empty commit is replaced by one space, so the filters never receive an empty string.
        if (sPrev.Length == 0)
        {
            sPrev = " ";
        }
        string strLimitCharRange = CharRangeLimiter.LimitCharRange(sPrev);

        RichText rtFilter = new RichText(strLimitCharRange);

        // Markup is dropped here; only the plain text goes on to the word filter and the display.
        string sPlainText = rtFilter.GetPlainText();
        string sRichText = rtFilter.GetRichText();

        m_filteredText = FishingChat.FilteringProhibitedWord(sPlainText);

        SetDynamicText(m_filteredText, multiLine, maxWidth);

        int iCaretPos = 0;
        // Clearing happens after the filtered text is drawn, so the result stays visible while the
        // input field empties.
        if (clearTextAfterCommit) control.SetInputText(string.Empty, ref iCaretPos);
        // The delegate runs last, when FilteredText already holds the new value.
        if (m_delCommit != null) m_delCommit();
    }

    void SetCaretAnchor(ANCHOR_METHOD textAlignment)
    {
        // 캐럿 잡기
        Vector3 localPos = m_textMesh.transform.localPosition;

        switch (textAlignment)
        {
            case ANCHOR_METHOD.NONE:
                {
                    break;
                }
            case ANCHOR_METHOD.MIDDLE_LEFT:
                {
                    m_textMesh.textMesh.anchor = TextAnchor.MiddleLeft;
                    m_textMesh.textMesh.alignment = TextAlignment.Left;
                    float fNewY = 0;
                    // Centers the text vertically inside the field; for example, a field height of
                    // 40 and a text height of 10 give y = 20 - 5 = 15. When m_bMoveText is false,
                    // y is set to 0.
                    if(m_bMoveText) fNewY = (this.m_textChatField.height* 0.5f) - (this.textMesh.GetHeight() * 0.5f);
                    m_textMesh.transform.localPosition = new Vector3(localPos.x, fNewY, localPos.z);

                    break;
                }
            case ANCHOR_METHOD.MIDDLE_CENTER:
                {
                    m_textMesh.textMesh.anchor = TextAnchor.MiddleCenter;
                    m_textMesh.textMesh.alignment = TextAlignment.Center;
                    // Center and right anchoring keep the current position and change only the
                    // anchor and alignment.
                    m_textMesh.transform.localPosition = new Vector3(localPos.x, localPos.y, localPos.z);

                    break;
                }
            case ANCHOR_METHOD.MIDDLE_RIGHT:
                {
                    m_textMesh.textMesh.anchor = TextAnchor.MiddleRight;
                    m_textMesh.textMesh.alignment = TextAlignment.Right;
                    m_textMesh.transform.localPosition = new Vector3(localPos.x, localPos.y, localPos.z);
                    break;
                }

        }
    }

    void OnLostFocus(UITextField field)
    {
        
    }

    #endregion

    #region Text

    /// <summary>
    /// The size is set before the text so layout uses it, and anchoring comes last because left
    /// anchoring reads the resulting text height.
    /// </summary>
    void SetDynamicText(string str, bool multiline, int maxWidthText)
    {
        m_textMesh.SetCharacSize(characterSize);
        m_textMesh.SetDynamicText(str, maxWidthText, multiline);
        SetCaretAnchor(caretAnchor);
    }

    public void SetCommitDelegate(DelegateCommitText func)
    {
        m_delCommit = func;
    }

    /// <summary>
    /// Shows the text without the commit filters. The given settings are stored, so later commits
    /// and Trim reuse them.
    /// </summary>
    public void SetText(string text, bool _multiLine = false, int _maxWidth = 100, int _maxLength = 400, float _size = 2)
    {
        m_filteredText = text;
        maxCharacter = _maxLength;
        maxWidth = _maxWidth;
        multiLine = _multiLine;
        characterSize = _size;
        SetDynamicText(text, _multiLine, _maxWidth);
    }

    public void SetTextColor(Color color)
    {
        m_textMesh.SetTextColor(color);
    }

    public string GetFilteredText()
    {
        return m_filteredText;
    }

    /// <summary>
    /// Reads the text mesh directly instead of returning m_filteredText.
    /// </summary>
    public string GetText()
    {
        return m_textMesh.textMesh.text;
    }

    /// <summary>
    /// Strips leading and trailing whitespace from the filtered text and redraws it with the stored
    /// settings.
    /// </summary>
    public void Trim()
    {
        // 공백들 다 없앰
        m_filteredText = m_filteredText.Trim();
        SetDynamicText(m_filteredText, multiLine, maxWidth);
    }
    #endregion
}
