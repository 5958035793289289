/*
 * Parses a rich text string that uses Unity-style tags into a tree of RichText nodes, so callers
 * can index, slice, insert into and recolor it by visible character position while the markup
 * stays balanced. The nested RichTextParser uses its Lexer to split the input into tag and text
 * tokens. A stack of open tags hangs each token under the innermost open tag, so an open tag node
 * owns its content followed by its close tag node. CalcLength must then run on the root: it
 * caches, per node, the visible length, plain text and rebuilt markup that the query methods read.
 * The color methods rewrite color tag nodes in place using the static hex helpers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Rich text class.
/// </summary>
public class RichText
{
    /// <summary>
    /// Markup rebuilt by CalcLength for this subtree: own tag or text followed by every child's
    /// markup. Material tags contribute nothing here, but their content does.
    /// </summary>
    protected string m_strOriginalText;
    /// <summary>
    /// Visible characters of this subtree with all tags removed; empty for tag nodes that have no
    /// text below them.
    /// </summary>
    protected string m_strPlainText;
    /// <summary>
    /// Child nodes in document order. For a well-formed open tag, the last entry is its matching
    /// close tag node, because the parser adds the close token to the open node before popping it.
    /// </summary>
    protected List<RichText> m_listSentence;
    /// <summary>
    /// Count of visible characters in this subtree. A close tag node and an empty root have 0.
    /// </summary>
    protected int m_iLength;
    /// <summary>
    /// Set only by RichTextParser.ParseText on the node it fills. The root has an empty tag type
    /// and empty text, but it must still be treated as a container rather than a text leaf.
    /// </summary>
    protected bool m_bIsRoot;

    /// <summary>
    /// "b", "i", "size", "color" or "material" for tag nodes, both open and close; empty for text
    /// leaves and the root.
    /// </summary>
    protected string m_strTagType;
    /// <summary>
    /// For a text leaf, the literal characters; for a tag node, the whole tag token such as
    /// "&lt;size=20&gt;" or "&lt;/size&gt;".
    /// </summary>
    public string m_strText;
    public bool m_bEmpty;

    /// <summary>
    /// Parameter of this node's color tag as "#rrggbb" style text; filled when a color tag is
    /// parsed or a color is applied.
    /// </summary>
    private string m_strColorCode;
    /// <summary>
    /// Color decoded from the tag, or the last color or alpha applied to this node; starts as
    /// opaque white.
    /// </summary>
    private Color m_color;

    /// <summary>
    /// Initializes a new instance of the <see cref="RichText"/> class.
    /// </summary>
    public RichText()
    {
        m_strOriginalText = string.Empty;
        m_strPlainText = string.Empty;
        m_listSentence = new List<RichText>();
        m_iLength = 0;
        m_bIsRoot = false;

        m_strTagType = string.Empty;
        m_strText = string.Empty;
        m_bEmpty = true;

        m_strColorCode = string.Empty;
        m_color = Color.white;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RichText"/> class.
    /// </summary>
    /// <param name="text">Text.</param>
    public RichText(string text)
        : this()
    {
        // Fills this instance as the root of a fresh tree. ParseText also runs CalcLength, so
        // Length and the text getters are valid as soon as construction returns.
        RichTextParser.ParseText(text, this);
    }

    /// <summary>
    /// The child list is a new list, but its entries are the same node objects as in the source. A
    /// later change to a child through either tree, such as InsertAt, is therefore visible in both.
    /// </summary>
    public RichText(RichText rich)
    {
        this.m_strOriginalText = rich.m_strOriginalText;
        this.m_strPlainText = rich.m_strPlainText;
        m_listSentence = new List<RichText>();
        foreach (RichText r in rich.m_listSentence)
        {
            m_listSentence.Add(r);
        }
        this.m_iLength = rich.m_iLength;
        this.m_bIsRoot = rich.m_bIsRoot;

        this.m_strTagType = rich.m_strTagType;
        this.m_strText = rich.m_strText;
        this.m_bEmpty = rich.m_bEmpty;

        this.m_strColorCode = rich.m_strColorCode;
        this.m_color = rich.m_color;
    }

    #region StringUtil_temp
    /// <summary>
    /// Scratch buffers shared by every instance: '#' plus eight hex digits, eight hex digits, and
    /// four channel bytes. Each method copies the result out with new string(...) before returning.
    /// </summary>
    private static char[] s_tempParamCode = new char[9];
    private static StringBuilder s_sbColorCode = new StringBuilder();
    private static char[] s_tempCode = new char[8];
    private static byte[] s_tempByte = new byte[4];
    #endregion

    public string TagType
    {
        get
        {
            return m_strTagType;
        }
        set
        {
            // Skipping an unchanged type avoids a needless recursive recalculation.
            if (value == m_strTagType)
            {
                return;
            }
            m_strTagType = value;
            // Only this node and its descendants are recomputed. An ancestor's cached length and
            // text keep their old values until its own CalcLength runs.
            CalcLength();
        }
    }

    /// <summary>
    /// Gets the length.
    /// </summary>
    /// <value>The length.</value>
    public int Length
    {
        get
        {
            return m_iLength;
        }
    }

    /// <summary>
    /// Same value as Length; it counts visible characters, not child nodes.
    /// </summary>
    public int Count
    {
        get
        {
            return m_iLength;
        }
    }

    /// <summary>
    /// Recomputes the caches bottom-up through the whole subtree. The first part seeds the markup
    /// with the node's own token: material tags are dropped, so
    /// "&lt;material=1&gt;ab&lt;/material&gt;" yields "ab". Leaves stop early. Any other node sums
    /// the lengths and joins the plain text and markup of its children, so a close tag node ends
    /// with length 0 and markup "&lt;/b&gt;".
    /// </summary>
    private void CalcLength()
    {
        m_iLength = 0;
        m_strPlainText = string.Empty;
        if (m_strText != null)
        {
            if (m_strTagType == "material")
            {
                m_strOriginalText = string.Empty;
            }
            else
            {
                m_strOriginalText = m_strText;
            }
        }
        else
        {
            m_strOriginalText = string.Empty;
        }

        // The root is excluded even though its tag type is empty, because its text lives in its
        // children.
        if (m_strTagType == string.Empty && !m_bIsRoot)
        {
            m_iLength = m_strText.Length;
            m_strPlainText = m_strText;
            return;
        }

        foreach (RichText r in m_listSentence)
        {
            r.CalcLength();
            m_iLength += r.Length;
            m_strOriginalText += r.m_strOriginalText;
            m_strPlainText += r.m_strPlainText;
        }
    }

    /// <summary>
    /// Returns one visible character still wrapped in every tag that encloses it, via GetRichChar.
    /// </summary>
    public string this[int index]
    {
        get
        {
            return GetRichChar(index);
        }
    }

    /// <summary>
    /// Chars at the specified index.
    /// </summary>
    /// <returns>The index.</returns>
    /// <param name="index">Index.</param>
    public string GetRichChar(int index)
    {
        if (index < 0 || index >= m_iLength)
        {
            return string.Empty;
        }

        // A text leaf returns the bare character at the index.
        if (TagType == string.Empty && !m_bIsRoot)
        {
            return m_strText[index].ToString();
        }

        // Starts with the own open tag token (empty at the root). It then walks children by
        // cumulative length to the one holding the index. With "<b>ab</b>", index 1 reaches the b
        // node, which yields "<b>" + "b" + "</b>".
        string result = m_strText;
        int i_key = 0;
        foreach (RichText r in m_listSentence)
        {
            if (index < i_key + r.Length)
            {
                result += r[index - i_key];
                break;
            }
            i_key += r.Length;
        }
        // Appends the last child's token, which is the close tag when the tag is well-formed; the
        // root has none to add.
        if (!m_bIsRoot && m_listSentence.Count > 0)
        {
            // Add closeTag optionaly. It is not excepted that it has not closeTag.
            result += m_listSentence[m_listSentence.Count - 1].m_strText;
        }

        return result;
    }

    /// <summary>
    /// Cached markup from the last CalcLength or HandleParseError, not re-rendered from the tree.
    /// </summary>
    public string GetRichText()
    {
        return m_strOriginalText;
    }

    public override string ToString()
    {
        return m_strOriginalText;
    }

    /// <summary>
    /// Grabed char data at the index regardless of rich text.
    /// </summary>
    /// <returns>The plain char.</returns>
    /// <param name="index">Index.</param>
    public char GetPlainChar(int index)
    {
        // Out-of-range indexes give '\0' rather than throwing.
        if (index < 0 || index >= m_iLength)
        {
            return '\0';
        }

        if (TagType == string.Empty && !m_bIsRoot)
        {
            return m_strText[index];
        }

        char c = '\0';
        int i_key = 0;
        // Same cumulative-length descent as GetRichChar, but it returns only the character with no
        // tags. '\0' results if no child covers the index.
        foreach (RichText r in m_listSentence)
        {
            if (index < i_key + r.Length)
            {
                c = r.GetPlainChar(index - i_key);
                break;
            }
            i_key += r.Length;
        }

        return c;
    }

    /// <summary>
    /// Grabed text regardless of rich text.
    /// </summary>
    /// <returns>The plain text.</returns>
    public string GetPlainText()
    {
        return m_strPlainText;
    }

    /// <summary>
    /// Slices by visible positions while keeping the enclosing tags balanced, via Substring.
    /// </summary>
    public string this[int start, int length]
    {
        get
        {
            return Substring(start, length);
        }
    }

    /// <summary>
    /// Takes length visible characters from start and reopens and closes every tag around each
    /// piece. For "&lt;b&gt;hello&lt;/b&gt; world", the call (0, 3, "…") gives
    /// "&lt;b&gt;hel…&lt;/b&gt;". The ellipsis is appended inside each text leaf that is cut before
    /// its own end. A start past the end or a non-positive length gives an empty string. A negative
    /// start becomes 0, and an overlong length is clipped.
    /// </summary>
    public string Substring(int start, int length, string ellipsis = "")
    {
        string result = string.Empty;
        if (start >= m_iLength)
        {
            return result;
        }
        if (length <= 0)
        {
            return result;
        }

        if (start < 0)
        {
            start = 0;
        }
        if (length > m_iLength - start)
        {
            length = m_iLength - start;
        }

        // Text leaves slice their own characters directly. The root has an empty tag type too, so
        // it falls through to the child loop with no prefix. A tag node starts the result with its
        // open tag token.
        if (TagType == string.Empty)
        {
            if (m_strText != null && !(m_bIsRoot))
            {
                result += m_strText.Substring(start, length);
                if (start + length < m_iLength && m_iLength > 0)
                {
                    result += ellipsis;
                }
                return result;
            }
        }
        else
        {
            result = m_strText;
        }

        // Root.
        int i_counter = 0;
        int count = length;
        foreach (RichText r in m_listSentence)
        {
            // Zero-length children, such as close tags, are skipped here; their tokens are added
            // once after the loop.
            if (r.Length <= 0)
            {
                continue;
            }

            int startParse = start - i_counter;
            if (startParse < 0)
            {
                startParse = 0;
            }

            i_counter += r.Length;

            int parseLength = r.Length - startParse;
            // Once count reaches 0, later children get length 0 and return empty, so tags that
            // enclose only text after the range are not emitted.
            if (parseLength > count)
            {
                parseLength = count;
                count = 0;
            }
            else if (parseLength > 0)
            {
                count -= parseLength;
            }
            else
            {
                // The range starts past the end of this child, so nothing of it is taken.
                continue;
            }
            result += r.Substring(startParse, parseLength, ellipsis);
        }
        if (!m_bIsRoot && m_listSentence.Count > 0)
        {
            result += m_listSentence[m_listSentence.Count - 1].m_strText;
        }
        return result;
    }

    /// <summary>
    /// Inserts text as literal characters into the leaf covering the index, without parsing it; any
    /// tags in the inserted text are stored as plain characters. The range test is inclusive, so an
    /// index on a boundary goes to the earlier leaf. For "&lt;b&gt;ab&lt;/b&gt;cd", index 2 extends
    /// "ab" inside the bold tag.
    /// </summary>
    public void InsertAt(int index, string text)
    {
        // An index past the end is clamped, which appends to the last leaf reached.
        if (index > m_iLength)
        {
            index = m_iLength;
        }

        int i_counter = 0;

        if (TagType == string.Empty && !m_bIsRoot)
        {
            m_strText = m_strText.Insert(index, text);
            return;
        }

        foreach (RichText r in m_listSentence)
        {
            if (index <= r.Length + i_counter)
            {
                r.InsertAt(index - i_counter, text);
                break;
            }
            i_counter += r.Length;
        }
        // Only the root recomputes, and its CalcLength recurses into every node. A call made on an
        // inner node leaves the cached lengths and text stale.
        if (m_bIsRoot)
        {
            CalcLength();
        }
    }

    /// <summary>
    /// 改行で分割する。
    /// </summary>
    public string[] SplitByNewLine()
    {
        // An empty text still yields one empty line.
        if (m_iLength <= 0)
        {
            return new string[] { string.Empty };
        }
        List<string> list = new List<string>();
        int startIndex = 0;
        int length = 0;
        // Scans visible characters only, so a newline inside a tag parameter is never a split
        // point. For "a\nb", the newline at index 1 emits Substring(0, 1) and the tail emits
        // Substring(2, 1). Each line keeps its enclosing tags. A trailing newline adds no empty
        // last line.
        for (int index = 0; index < m_iLength; ++index)
        {
            length++;
            // Check new-line.
            if (GetPlainChar(index) == '\n')
            {
                string text = Substring(startIndex, length - 1);
                list.Add(text);
                startIndex = index + 1;
                length = 0;
            }
        }
        if (startIndex < m_iLength)
        {
            list.Add(Substring(startIndex, length));
        }

        return list.ToArray();
    }

    /// <summary>
    /// Repair pass after unbalanced input. Every open tag whose last child is not a close tag gets
    /// a generated one, and the markup is rebuilt recursively. Open tags with no children are left
    /// unclosed. Lengths and plain text are not updated, and unlike CalcLength the material tags
    /// are kept in the markup.
    /// </summary>
    private void HandleParseError()
    {
        // HandleParseError() - closetag is handled pair from the last tag in recurrency.
        // root depth=1 child tag is depth >= 2.

        // Not wrapped open-tag by closetag.
        if (IsOpenTag() && m_listSentence.Count > 0 && !m_listSentence[m_listSentence.Count - 1].IsCloseTag())
        {
            AddCloseTag();
        }

        m_strOriginalText = m_strText;
        foreach (RichText r in m_listSentence)
        {
            r.HandleParseError();
            m_strOriginalText += r.m_strOriginalText;
        }
    }

    public void PrintTree()
    {
        string t = ToTreeString(0);
        if (D.L){Debug.LogError(t);}
    }

    /// <summary>
    /// Indents two spaces per depth and prefixes tag nodes with their type in brackets.
    /// </summary>
    private string ToTreeString(int depth)
    {
        string t = StringDepth(depth);
        if (m_strTagType != string.Empty)
        {
            t += "[" + m_strTagType + "] " + m_strText + "\n";
        }
        else
        {
            t += m_strText + "\n";
        }

        foreach (RichText r in m_listSentence)
        {
            t += r.ToTreeString(depth + 1);
            if (D.L){Debug.LogError(t);}
        }
        return t;
    }

    private static string StringDepth(int depth)
    {
        string n = string.Empty;
        for (int i = 0; i < depth; ++i)
        {
            n += "  ";
        }
        return n;
    }

    /// <summary>
    /// Determines whether this instance is tag.
    /// </summary>
    /// <returns><c>true</c> if this instance is tag; otherwise, <c>false</c>.</returns>
    public bool IsOpenTag()
    {
        // Tag nodes are distinguished only by whether their token starts with "</"; text leaves
        // and the root are neither open nor close tags.
        if (m_strTagType == string.Empty)
        {
            return false;
        }

        return (m_strText.IndexOf("</") != 0);
    }

    /// <summary>
    /// Determines whether this instance is tag.
    /// </summary>
    /// <returns><c>true</c> if this instance is tag; otherwise, <c>false</c>.</returns>
    public bool IsCloseTag()
    {
        if (m_strTagType == string.Empty)
        {
            return false;
        }

        return (m_strText.IndexOf("</") == 0);
    }

    /// <summary>
    /// Creates a close tag node like "&lt;/b&gt;" with length 0, so visible positions are
    /// unchanged.
    /// </summary>
    private void AddCloseTag()
    {
        RichText newTag = new RichText();
        newTag.MakeTagName(m_strTagType, false); // IsOpen = false
        m_listSentence.Add(newTag);
    }

    // Return rich text on which this color full-recursive.
    public string StringColorRecursively(Color c)
    {
        RichText sameNodes = new RichText(GetRichText());
        sameNodes.SetColorRecursively(c);
        return sameNodes.GetRichText();
    }

    // Call this on root.
    public void SetColorRecursively(Color c)
    {
        // Wrap by <color> if not wrapped.
        if (m_bIsRoot && !IsWrappedColorTag())
        {
            WrapTag("color");
        }

        // Set Color.
        m_color = c;
        m_strColorCode = StringParamFromColor(c);
        if (m_strTagType == "color" && IsOpenTag())
        {
            MakeTagName("color", true, m_strColorCode);
        }

        // Recurrent call.
        foreach (RichText r in m_listSentence)
        {
            r.SetColorRecursively(c);
        }
        CalcLength();
        if (D.L)
        {
            Debug.Log(m_strOriginalText);
        }
    }

    public string StringAlphaRecursively(float f)
    {
        RichText sameNodes = new RichText(GetRichText());
        return sameNodes.GetRichText();
    }
    /// <summary>
    /// Converts a 0x00..0xff alpha to 0..1 before delegating; 0x80 becomes 128/255, about 0.502.
    /// </summary>
    public string StringAlphaRecursively(byte hex)
    {
        return StringAlphaRecursively(ToFloat(hex));
    }
    /// <summary>
    /// Changes only the alpha of each node's stored color, so each color tag keeps its own parsed
    /// RGB. With "&lt;color=#ff0000&gt;x&lt;/color&gt;" and 0.5, the tag becomes
    /// "&lt;color=#ff00007f&gt;", since 0.5*255 truncates to 127. A wrapper added by WrapTag starts
    /// from white, so it ends up white with the new alpha.
    /// </summary>
    public void SetAlphaRecursively(float f)
    {
        // Wrap by <color> if not wrapped.
        if (m_bIsRoot && !IsWrappedColorTag())
        {
            WrapTag("color");
        }

        // Set Color.
        m_color.a = f;
        m_strColorCode = StringParamFromColor(m_color);
        if (m_strTagType == "color" && IsOpenTag())
        {
            MakeTagName("color", true, m_strColorCode);
        }

        // Recurrent call.
        foreach (RichText r in m_listSentence)
        {
            r.SetAlphaRecursively(f);
        }
        CalcLength();
    }
    public void SetAlphaRecursively(byte hex)
    {
        SetAlphaRecursively(ToFloat(hex));
    }

    // Call this on root.
    // returns true if the tag exists in color-tag.
    // returns false if inconsistency.
    private bool IsWrappedColorTag()
    {
        if (!m_bIsRoot)
        {
            if (D.L){Debug.LogError("Not Root.");}

        }

        if (m_listSentence.Count != 1)
        {
            // root has two or more child text is not wrapped by color tag.
            if (D.L){Debug.LogError("Not Only One Child. text=" + m_strOriginalText);}
            return false;
        }

        // child element must be set color-tag.
        RichText child = m_listSentence[0];
        if (child.m_strTagType != "color" || child.IsCloseTag())
        {
            return false;
        }

        // child element must have one or more grandson.
        if (child.m_listSentence.Count <= 0)
        {
            // root has none-child text is not wrapped by color tag.
            if (D.L){Debug.LogError("None of color-close-tag. text=" + child.m_strOriginalText);}
            return false;
        }

        // child element must have close-tag as grandson.
        RichText childLast = child.m_listSentence[child.m_listSentence.Count - 1];
        if (childLast.m_strTagType != "color" || childLast.IsOpenTag())
        {
            // the child tag is open tag.
            if (D.L){Debug.LogError("Invalid color-close-tag. text=" + childLast.m_strOriginalText);}
            return false;
        }
        return true;
    }

    // Call this on root.
    private void WrapTag(string tagName)
    {
        if (!m_bIsRoot)
        {
            if (D.L){Debug.LogError("Not Root.");}
        }

        RichText topTag = new RichText();
        topTag.MakeTagName(tagName, true);
        RichText bottomTag = new RichText();
        bottomTag.MakeTagName(tagName, false);

        topTag.m_listSentence.AddRange(m_listSentence);
        topTag.m_listSentence.Add(bottomTag);
        m_listSentence.Clear();
        m_listSentence.Add(topTag);
    }

    /// <summary>
    /// Builds the tag token "&lt;t&gt;", "&lt;t=param&gt;" or "&lt;/t&gt;" and sets the tag type.
    /// Lengths are not recomputed here.
    /// </summary>
    private void MakeTagName(string tagType, bool isOpen, string param = null)
    {
        m_strTagType = tagType;
        if (isOpen)
        {
            if (param != null)
            {
                m_strText = string.Format("<{0}={1}>", tagType, param);
            }
            else
            {
                m_strText = string.Format("<{0}>", tagType);
            }
        }
        else
        {
            m_strText = string.Format("</{0}>", tagType);
        }
    }

    /// <summary>
    /// Strings the param from color.
    /// </summary>
    /// <returns>The param from color.</returns>
    /// <param name="c">C.</param>
    public static string StringParamFromColor(Color c)
    {
        byte r = ToByte(c.r);
        byte g = ToByte(c.g);
        byte b = ToByte(c.b);
        byte a = ToByte(c.a);

        s_tempParamCode[0] = '#';
        s_tempParamCode[1] = ToHexChar(r, false);
        s_tempParamCode[2] = ToHexChar(r, true);
        s_tempParamCode[3] = ToHexChar(g, false);
        s_tempParamCode[4] = ToHexChar(g, true);
        s_tempParamCode[5] = ToHexChar(b, false);
        s_tempParamCode[6] = ToHexChar(b, true);
        s_tempParamCode[7] = ToHexChar(a, false);
        s_tempParamCode[8] = ToHexChar(a, true);
        return new string(s_tempParamCode);
    }

    /// <summary>
    /// 0x00〜0xffをLE表記の16進数文字列に変換。
    /// isLow=trueなら下位, falseなら上位。
    /// </summary>
    /// <param name="b"></param>
    /// <param name="isLow"></param>
    /// <returns></returns>
    public static char ToHexChar(byte b, bool isLow = true)
    {
        // isLow selects the low nibble (b & 0x0f); otherwise the high nibble is shifted down. For
        // 0x7f, false gives '7' and true gives 'f'.
        byte tempByte = b;
        if (isLow)
        {
            tempByte = (byte)(b & 0x0f);
        }
        else
        {
            tempByte = (byte)((b & 0xf0) >> 4);
        }

        char c = '0';
        switch (tempByte)
        {
            case 0x1: c = '1'; break;
            case 0x2: c = '2'; break;
            case 0x3: c = '3'; break;
            case 0x4: c = '4'; break;
            case 0x5: c = '5'; break;
            case 0x6: c = '6'; break;
            case 0x7: c = '7'; break;
            case 0x8: c = '8'; break;
            case 0x9: c = '9'; break;
            case 0xa: c = 'a'; break;
            case 0xb: c = 'b'; break;
            case 0xc: c = 'c'; break;
            case 0xd: c = 'd'; break;
            case 0xe: c = 'e'; break;
            case 0xf: c = 'f'; break;
            default: break;
        }
        return c;
    }

    /// <summary>
    /// Parses the color from this node's tag token. A tag with a missing or empty parameter falls
    /// back to white.
    /// </summary>
    private void ProccessColorTag()
    {
        m_strColorCode = GetColorCodeFromTagString(m_strText);
        if (m_strColorCode == null)
        {
            m_strColorCode = "#ffffff";
            m_color = Color.white;
            return;
        }

        m_color = ColorFromColorCode(m_strColorCode);
    }

    /// <summary>
    /// Extracts the parameter after "&lt;color=", either up to the closing quote when it starts
    /// with a quote or up to '&gt;'. "&lt;color=#ff0000&gt;" yields "#ff0000".
    /// "&lt;color=\"red\"&gt;" yields "red", which is then mapped by name. Tokens without '=' right
    /// after "color", and parameters with no terminator, return null.
    /// </summary>
    private static string GetColorCodeFromTagString(string strTag)
    {
        if (strTag.IndexOf("<color=") != 0)
        {
            if (D.L){Debug.Log("ColorFromTagString invalid tag. tag=" + strTag);}
            return null;
        }

        bool IsSurrondedInDoubleQuote = false;
        int startIndex = 7; // "<color=".Length
        string colorCode = null; // store new color code text.
        for (int i = 7; i < strTag.Length; ++i)
        {
            if (i == 7 && strTag[i] == '"') // "#ffffff"
            {
                IsSurrondedInDoubleQuote = true;
                startIndex = 8;
            }
            else if ((IsSurrondedInDoubleQuote && strTag[i] == '"') || (!IsSurrondedInDoubleQuote && strTag[i] == '>')) // "#ffffff" or White.
            {
                colorCode = strTag.Substring(startIndex, i - startIndex).TrimEnd();
                break;
            }
        }
        if (colorCode == null)
        {
            if (D.L){Debug.Log("ColorFromTagString invalid tag parameter. tag=" + strTag);}
            return null;
        }

        // Check string-type. "#ffffff" or "Red"
        // Color Code.
        if (colorCode.IndexOf("#") == 0) // "#ffffff"
        {
            colorCode = ProccessColorCodeString(colorCode);
        }
        // Color Name. 
        else // Red or acceptable-color.
        {
            colorCode = ProccessColorNameString(colorCode);
        }

        return colorCode;
    }

    /// <summary>
    /// Normalizes a hex code in the shared builder. Every character that is not a hex digit or '#'
    /// becomes 'f', so "#12zz56" turns into "#12ff56". The result must be 4, 5, 7 or 9 characters
    /// long including the '#'; any other length becomes opaque white "#ffffff".
    /// </summary>
    private static string ProccessColorCodeString(string colorCode)
    {
        s_sbColorCode.Remove(0, s_sbColorCode.Length);
        s_sbColorCode.Append(colorCode);

        for (int i = 0; i < s_sbColorCode.Length; ++i)
        {
            char c = s_sbColorCode[i];
            switch (c)
            {
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                case 'A':
                case 'B':
                case 'C':
                case 'D':
                case 'E':
                case 'F':
                case 'a':
                case 'b':
                case 'c':
                case 'd':
                case 'e':
                case 'f':
                case '#':
                    // thru.
                    break;
                default:
                    // out of bounds. to white-color.
                    s_sbColorCode[i] = 'f';
                    break;
            }
        }

        string temp = s_sbColorCode.ToString();

        switch (temp.Length)
        {
            case 4: // #rgb.
            case 5: // #rgba.
            case 7: // #rrggbb.
            case 9: // #rrggbbaa.
                break;
            default: // error. to white color.
                temp = "#ffffff";
                break;
        }

        return temp;
    }

    /// <summary>
    /// Name lookup is case-sensitive and covers only the names below. "Red" or any unknown name
    /// gives "#ffffff".
    /// </summary>
    private static string ProccessColorNameString(string colorName)
    {
        // Color names are defined on http://dev.w3.org/csswg/css-color/.
        switch (colorName)
        {
            case "aqua":
            case "cyan":
                return "#00ffff";
            case "black":
                return "#000000";
            case "blue":
                return "#0000ff";
            case "brown":
                return "#a52a2a";
            case "darkblue":
                return "#0000a0";
            case "fuchsia":
            case "magenta":
                return "#ff00ff";
            case "green":
                return "#008000";
            case "grey":
                return "#808080";
            case "lightblue":
                return "#add8e6";
            case "lime":
                return "#00ff00";
            case "maroon":
                return "#800000";
            case "navy":
                return "#000080";
            case "olive":
                return "#808000";
            case "orange":
                return "#ffa500";
            case "purple":
                return "#800080";
            case "red":
                return "#ff0000";
            case "silver":
                return "#c0c0c0";
            case "teal":
                return "#008080";
            case "white":
                return "#ffffff";
            case "yellow":
                return "#ffff00";
            default:
                // unknown. to white color.
                return "#ffffff";
        }
    }

    /// <summary>
    /// Gets the color A.
    /// </summary>
    /// <returns>The color A.</returns>
    public static Color ColorFromColorCode(string colorCode)
    {
        Color color = Color.white;
        if (colorCode == null || colorCode == string.Empty || colorCode.Length == 0)
        {
            if (D.L){Debug.LogError("ColoFromColorCode() - invalid colorCode.");}
            return color;
        }

        int colorCodeLength = colorCode.Length;
        int startIndex = 0;
        if (colorCode[0] == '#')
        {
            --colorCodeLength;
            startIndex = 1;
        }

        string newStr;
        switch (colorCodeLength)
        {
            case 3: // str = + alpha
                s_tempCode[0] = colorCode[startIndex + 0];
                s_tempCode[1] = colorCode[startIndex + 0];
                s_tempCode[2] = colorCode[startIndex + 1];
                s_tempCode[3] = colorCode[startIndex + 1];
                s_tempCode[4] = colorCode[startIndex + 2];
                s_tempCode[5] = colorCode[startIndex + 2];
                s_tempCode[6] = 'f';
                s_tempCode[7] = 'f';
                newStr = new string(s_tempCode);
                break;
            case 4: // str
                s_tempCode[0] = colorCode[startIndex + 0];
                s_tempCode[1] = colorCode[startIndex + 0];
                s_tempCode[2] = colorCode[startIndex + 1];
                s_tempCode[3] = colorCode[startIndex + 1];
                s_tempCode[4] = colorCode[startIndex + 2];
                s_tempCode[5] = colorCode[startIndex + 2];
                s_tempCode[6] = colorCode[startIndex + 3];
                s_tempCode[7] = colorCode[startIndex + 3];
                newStr = new string(s_tempCode);
                break;
            case 6: // + alpha
                s_tempCode[0] = colorCode[startIndex + 0];
                s_tempCode[1] = colorCode[startIndex + 1];
                s_tempCode[2] = colorCode[startIndex + 2];
                s_tempCode[3] = colorCode[startIndex + 3];
                s_tempCode[4] = colorCode[startIndex + 4];
                s_tempCode[5] = colorCode[startIndex + 5];
                s_tempCode[6] = 'f';
                s_tempCode[7] = 'f';
                newStr = new string(s_tempCode);
                break;
            case 8: // str
                s_tempCode[0] = colorCode[startIndex + 0];
                s_tempCode[1] = colorCode[startIndex + 1];
                s_tempCode[2] = colorCode[startIndex + 2];
                s_tempCode[3] = colorCode[startIndex + 3];
                s_tempCode[4] = colorCode[startIndex + 4];
                s_tempCode[5] = colorCode[startIndex + 5];
                s_tempCode[6] = colorCode[startIndex + 6];
                s_tempCode[7] = colorCode[startIndex + 7];
                newStr = new string(s_tempCode);
                break;
            default:
                newStr = "ffffffff";
                break;
        }

        for (int i = 0; i < 4; ++i)
        {
            char ch0 = newStr[i * 2];
            char ch1 = newStr[i * 2 + 1];
            s_tempByte[i] = ToByte(ch0, ch1);
        }

        color.r = ToFloat(s_tempByte[0]);
        color.g = ToFloat(s_tempByte[1]);
        color.b = ToFloat(s_tempByte[2]);
        color.a = ToFloat(s_tempByte[3]);
        return color;
    }

    /// <summary>
    /// Combines two hex digits high then low: 'a' and '5' give 0xa5.
    /// </summary>
    private static byte ToByte(char ch0, char ch1)
    {
        byte b = HexToByte(ch0);
        b <<= 4;
        b |= HexToByte(ch1);

        return b;
    }

    /// <summary>
    /// Characters that are not hex digits map to 0.
    /// </summary>
    private static byte HexToByte(char ch)
    {
        byte result = 0;
        switch (ch)
        {
            case '0': result = 0x0; break;
            case '1': result = 0x1; break;
            case '2': result = 0x2; break;
            case '3': result = 0x3; break;
            case '4': result = 0x4; break;
            case '5': result = 0x5; break;
            case '6': result = 0x6; break;
            case '7': result = 0x7; break;
            case '8': result = 0x8; break;
            case '9': result = 0x9; break;
            case 'a':
            case 'A':
                result = 0xa; break;
            case 'b':
            case 'B':
                result = 0xb; break;
            case 'c':
            case 'C':
                result = 0xc; break;
            case 'd':
            case 'D':
                result = 0xd; break;
            case 'e':
            case 'E':
                result = 0xe; break;
            case 'f':
            case 'F':
                result = 0xf; break;
        }
        return result;
    }

    private static float ToFloat(byte b)
    {
        float f = b / 255f;
        return f;
    }

    private static byte ToByte(float f)
    {
        // Truncates toward zero and clamps to 0..255, so 0.5 gives 127 and values above 1 give
        // 255.
        int i = (int)(f * 255f);
        if (i > 255)
        {
            i = 255;
        }
        else if (i < 0)
        {
            i = 0;
        }
        return (byte)i;
    }

    /// <summary>
    /// Lexerクラス。
    /// 
    /// テキストを解析して、形態素単位（トークンと言います）に分解するパーサ。
    /// 
    /// Richテキストの場合は、2種類のトークンを処理する必要がある。
    /// 区切り文字は<> (open, close) または 1文字ずつ (String) とし、文字列リテラルとタグの2種類のトークンを処理する。
    /// </summary>
    class RichTextParser
    {
        #region Lexer
        /// <summary>
        /// Splits the text into tokens of two kinds: a complete tag from '&lt;' through '&gt;', or
        /// a run of other characters. Each FindNextToken call consumes at least one character, so
        /// the parse loop always ends.
        /// </summary>
        class Lexer
        {
            protected enum TokenType
            {
                String = 0,
                Tag = 1,
            }

            protected int m_index;
            protected string m_text;
            protected string m_currToken;
            protected TokenType m_currType;
            public Lexer(string text)
            {
                m_index = 0;
                m_text = text;

                m_currToken = string.Empty;
                m_currType = TokenType.String;
            }

            public string Current()
            {
                return m_currToken;
            }

            /// <summary>
            /// Returns true if current m_index + lookahedad is end of text.
            /// use with EOF().
            /// </summary>
            /// <returns>true if current m_index +lookahedad is end of text..</returns>
            public bool EOF(int lookahead = 0)
            {
                if (m_index + lookahead < m_text.Length)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Builds the next token starting at m_index, then advances m_index past it.
            /// </summary>
            public void FindNextToken()
            {
                int i;
                m_currToken = string.Empty;
                m_currType = TokenType.String;
                for (i = 0; !EOF(i); ++i)
                {
                    // search '<' and '>' appears as warpped.
                    // So must not find '<' before '<' is closed.
                    // And if appears just only alone, is as string-literal.

                    char ch = m_text[m_index + i];
                    // The first character alone decides whether a tag is attempted.
                    if (i == 0)
                    {
                        if (ch == '<')
                        {
                            this.m_currType = TokenType.Tag;
                        }
                    }
                    else if (m_currType == TokenType.String && ch == '<')
                    {
                        // A text run stops before a '<' that could start a tag. A '<' followed by
                        // another '<' stays in the run, so "x<<b>" gives "x<" and then "<b>".
                        if (EOF(i + 1) || m_text[m_index + i + 1] != '<')
                        {
                            break;
                        }
                    }
                    else if (m_currType == TokenType.Tag)
                    {
                        // A second '<' before '>' turns the partial tag into plain text and stops
                        // before that '<'. "<a<b>" therefore gives "<a" and then "<b>". Input that
                        // ends without '>' also leaves the partial tag as the token.
                        if (ch == '<')
                        {
                            // invalid state.
                            m_currType = TokenType.String;
                            break;
                        }
                        else if (ch == '>') // SUCCEEDED!
                        {
                            // The '>' belongs to the tag, so the index moves past it before
                            // leaving the loop.
                            m_currToken += ch;
                            ++i;
                            break;
                        }
                    }
                    m_currToken += ch;
                }
                m_index += i;
            }

        }
        #endregion

        private const string TAG_B_OPEN = "<b>";
        private const string TAG_B_CLOSE = "</b>";
        private const string TAG_I_OPEN = "<i>";
        private const string TAG_I_CLOSE = "</i>";
        /// <summary>
        /// These three open tags take a parameter, such as "&lt;size=20&gt;", so only the prefix
        /// without '&gt;' is matched.
        /// </summary>
        private const string TAG_SIZE_OPEN = "<size";
        private const string TAG_SIZE_CLOSE = "</size>";
        private const string TAG_COLOR_OPEN = "<color";
        private const string TAG_COLOR_CLOSE = "</color>";
		private const string TAG_MATERIAL_OPEN = "<material";
		private const string TAG_MATERIAL_CLOSE = "</material>";

        private static bool s_bErrorParsingTag = false;

        /// <summary>
        /// Returns a new root filled from text.
        /// </summary>
        public static RichText ParseText(string text)
        {
            RichText richText = new RichText();
            ParseText(text, richText);
            return richText;
        }

        /// <summary>
        /// <p> Parses the text. </p>
        /// 
        /// <p> Lexerを使うことで木構造で記憶されるようになるので、親子タグ内の演算などが容易。 </p> 
        /// 
        /// <p> このヘルパークラスを使わず、配列intを確保して文字数ごとの変更で対応ことも不可能ではないが、
        /// 文字数ごとの変更だと、タグ<size=0><size=40><size=20></size></size></size>入れ子の場合、<size=0>と</size>を同じ深さの入れ子っぽく
        /// 処理するのに工夫がいるはず。</p>
        /// 
        /// <p> そのため、Lexerを使うアルゴリズムのほうが親子検索での計算がスッキリするので採用した。</p>
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="richText">Rich text.</param>
        public static void ParseText(string text, RichText richText)
        {
            // Fills richText as the root, appending to whatever children it already has. The stack
            // holds the root and then each currently open tag. Its top is always the node that
            // receives the next token.
            Lexer lexer = new Lexer(text);

            // まずルートを作る
            RichText root = richText;
            richText.m_bIsRoot = true;

            RichText parent = richText;
            Stack<RichText> stack = new Stack<RichText>();
            stack.Push(richText);

            while (!lexer.EOF()) // searching next token but EOF is denied. and then parsing exists at least one token.
            {
                lexer.FindNextToken();
                string token = lexer.Current();
                RichText rich = TokenToRichText(token, ref parent, stack);
            }

            // Caches are built once the tree is complete. A stack deeper than the root at this
            // point means open tags were never closed, and the repair pass adds their close tags.
            root.CalcLength();

            if (stack.Count > 1) // Root is 1, if root has children is 2 or more.
            {
                // Clear inconsistent element by depth.
                root.HandleParseError();
            }
            // its bad but its good performance.
            else
            {
                root.CalcLength();
            }
        }

        /// <summary>
        /// Classifies the token by prefix and attaches it to the current parent before anything
        /// else. Because of that order, a close tag becomes the last child of the open tag it
        /// closes. Open tags are pushed and become the parent, close tags pop, and anything
        /// unmatched is a text leaf.
        /// </summary>
        private static RichText TokenToRichText(string token, ref RichText parent, Stack<RichText> stack)
        {
            RichText child = new RichText();
            child.m_strOriginalText = token;

            // Searching opened tag.
            parent.m_listSentence.Add(child);

            if (token.IndexOf(TAG_B_OPEN) == 0)
            {
                child.m_strTagType = "b";
                child.m_strText = token;
                stack.Push(child);
                parent = child;
            }
            else if (token.IndexOf(TAG_B_CLOSE) == 0)
            {
                child.m_strTagType = "b";
                child.m_strText = token;
                // Only the tag type of the top open tag is compared, so "</size>" closes
                // "<size=20>", and a close tag can only match the innermost open tag.
                if (IsSameTag(stack.Peek(), child))
                {
                    // IsOpenTag is not found ever. must delete its child. and do unlink it from parent.
                    stack.Pop();
                    parent = stack.Peek();
                }
                else // invalidate all child items, it dont make sense.
                {
                    // A close tag that does not match, including one with nothing open, unwinds to
                    // the root and repairs the whole tree. Later tokens then attach directly to
                    // the root. The stray close tag stays in the tree as a node of length 0.
                    s_bErrorParsingTag = true;
                    while (stack.Count > 1)
                    {
                        stack.Pop();
                    }
                    parent = stack.Peek();
                    parent.HandleParseError();
                }
            }
            else if (token.IndexOf(TAG_I_OPEN) == 0)
            {
                child.m_strTagType = "i";
                child.m_strText = token;
                stack.Push(child);
                parent = child;
            }
            else if (token.IndexOf(TAG_I_CLOSE) == 0)
            {
                child.m_strTagType = "i";
                child.m_strText = token;
                if (IsSameTag(stack.Peek(), child))
                {
                    // IsOpenTag is not found ever. must delete its child. and do unlink it from parent.
                    stack.Pop();
                    parent = stack.Peek();
                }
                else // invalidate all child items, it dont make sense.
                {
                    s_bErrorParsingTag = true;
                    while (stack.Count > 1)
                    {
                        stack.Pop();
                    }
                    parent = stack.Peek();
                    parent.HandleParseError();
                }
            }
            else if (token.IndexOf(TAG_SIZE_OPEN) == 0)
            {
                child.m_strTagType = "size";
                child.m_strText = token;
                stack.Push(child);
                parent = child;
            }
            else if (token.IndexOf(TAG_SIZE_CLOSE) == 0)
            {
                child.m_strTagType = "size";
                child.m_strText = token;
                if (IsSameTag(stack.Peek(), child))
                {
                    // IsOpenTag is not found ever. must delete its child. and do unlink it from parent.
                    stack.Pop();
                    parent = stack.Peek();
                }
                else // invalidate all child items, it dont make sense.
                {
                    s_bErrorParsingTag = true;
                    while (stack.Count > 1)
                    {
                        stack.Pop();
                    }
                    parent = stack.Peek();
                    parent.HandleParseError();
                }
            }
			else if (token.IndexOf(TAG_COLOR_OPEN) == 0)
            {
                child.m_strTagType = "color";
                child.m_strText = token;
                stack.Push(child);
                parent = child;

                // Decodes the tag's color so later alpha changes can keep its RGB.
                child.ProccessColorTag();
            }
            else if (token.IndexOf(TAG_COLOR_CLOSE) == 0)
            {
                child.m_strTagType = "color";
                child.m_strText = token;
                if (IsSameTag(stack.Peek(), child))
                {
                    // IsOpenTag is not found ever. must delete its child. and do unlink it from parent.
                    stack.Pop();
                    parent = stack.Peek();
                }
                else // invalidate all child items, it dont make sense.
                {
                    s_bErrorParsingTag = true;
                    while (stack.Count > 1)
                    {
                        stack.Pop();
                    }
                    parent = stack.Peek();
                    parent.HandleParseError();
                }
			}
			else if (token.IndexOf(TAG_MATERIAL_OPEN) == 0)
			{
				child.m_strTagType = "material";
				child.m_strText = token;
				stack.Push(child);
				parent = child;
			}
			else if (token.IndexOf(TAG_MATERIAL_CLOSE) == 0)
			{
				child.m_strTagType = "material";
				child.m_strText = token;
				if (IsSameTag(stack.Peek(), child))
				{
					// IsOpenTag is not found ever. must delete its child. and do unlink it from parent.
					stack.Pop();
					parent = stack.Peek();
				}
				else // invalidate all child items, it dont make sense.
				{
					s_bErrorParsingTag = true;
					while (stack.Count > 1)
					{
						stack.Pop();
					}
					parent = stack.Peek();
					parent.HandleParseError();
				}
			}
            else // Character Strings.
            {
                // Any token without a known tag prefix, including malformed or unknown tags,
                // becomes visible text.
                child.m_strTagType = string.Empty;
                child.m_strText = token;
            }
            return child;
        }

        /// <summary>
        /// Compares tag types only; open or close state and parameters are ignored.
        /// </summary>
        private static bool IsSameTag(RichText text1, RichText text2)
        {
            if (text1.m_strTagType == text2.m_strTagType)
            {
                return true;
            }
            return false;
        }
    }
}
