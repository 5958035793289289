// Stand-in for EZ GUI (the text part): SpriteText, SpriteTextProperty, SpriteFont, FontMesh, TextureFont.
// Nothing is drawn; the text, colours, anchor, alignment, size and visibility are kept and can be read back,
// and the line layout (wrapping at maxWidth, line count, width, height) is worked out from the font's
// character advances (BMFont text) or, without a font, from the character size.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public enum Anchor_Pos
	{
		Upper_Left,
		Upper_Center,
		Upper_Right,
		Middle_Left,
		Middle_Center,
		Middle_Right,
		Lower_Left,
		Lower_Center,
		Lower_Right
	}

	public enum Alignment_Type
	{
		Left,
		Center,
		Right
	}

	public string text = "";
	public float characterSize = 1f;
	public float lineSpacing = 1.1f;
	public float maxWidth;
	public bool multiline = true;
	public bool parseColorTags = true;
	public bool removeUnsupportedCharacters = true;
	public Anchor_Pos anchor = Anchor_Pos.Upper_Left;
	public Alignment_Type alignment = Alignment_Type.Left;
	public Color color = Color.white;
	public Camera renderCamera;

	protected bool m_hidden;
	bool m_clippedY;
	bool m_useReplaceInfo = true;
	Color m_colorOut = Color.black;
	SpriteFont m_font;
	Material m_material;

	static readonly Regex s_colorTag = new Regex(@"\[#[0-9A-Fa-f]{6,8}\]");

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}

	// A "#Key" (or any string) set here goes through the program's localization when it is loaded
	// (LocalizationInEditorMode.SetSpriteText, found by name as the toolkit cannot reference the program);
	// without it the value is shown as given.
	public string LocalizedText
	{
		get { return text; }
		set
		{
			Text = value;
			EZLocalizer.Apply(this, value);
		}
	}

	// The special-font variants: the font itself is not drawn, so they keep the text like Text.
	public string TextSP { get { return text; } set { Text = value; } }
	public string TextSPO { get { return text; } set { Text = value; } }

	public Color Color { get { return color; } set { color = value; } }
	public void SetColor(Color c) { color = c; }
	public Color ColorOut { get { return m_colorOut; } }
	public void SetColorOut(Color c) { m_colorOut = c; }
	public Color OutlineTextColor { get { return color; } set { color = value; } }
	public Color OutlineLineColor { get { return m_colorOut; } set { m_colorOut = value; } }

	public Anchor_Pos Anchor { get { return anchor; } set { anchor = value; } }
	public void SetAnchor(Anchor_Pos a) { anchor = a; }
	public void SetAlignment(Alignment_Type a) { alignment = a; }

	public void SetCharacterSize(float size) { characterSize = size; }
	public void SetMaxWidth(float w) { maxWidth = w; }

	public void Hide(bool bHide) { m_hidden = bHide; }
	public bool IsHidden() { return m_hidden; }

	public Camera RenderCamera { get { return renderCamera; } set { renderCamera = value; } }
	public void UpdateCamera() { }

	public void SetFont(SpriteFont font, Material mat) { m_font = font; m_material = mat; }
	public void SetFont(TextAsset fontDef, Material mat) { SetFont(fontDef == null ? null : new SpriteFont(fontDef.text), mat); }
	public void SetFontWithText(SpriteFont font, Material mat, string str) { SetFont(font, mat); Text = str; }

	public bool GetUseReplaceInfo() { return m_useReplaceInfo; }

	public SpriteTextProperty GetProperty()
	{
		SpriteTextProperty p = new SpriteTextProperty();
		p.color = color;
		p.fCharacterSize = characterSize;
		p.fMaxwidth = maxWidth;
		p.bMultiline = multiline;
		return p;
	}

	public void UpdateProperty(SpriteTextProperty p)
	{
		color = p.color;
		characterSize = p.fCharacterSize;
		maxWidth = p.fMaxwidth;
		multiline = p.bMultiline;
	}

	// ---- layout ----

	string Plain(string s) { return parseColorTags ? s_colorTag.Replace(s, "") : s; }

	float CharWidth(char c)
	{
		if (m_font != null) return m_font.Advance(c) * characterSize;
		return (c > 0x2E80 ? 1f : 0.5f) * characterSize;
	}

	public float GetWidth(string s)
	{
		float w = 0f;
		foreach (char c in Plain(s ?? "")) w += CharWidth(c);
		return w;
	}

	// The text as laid out: lines broken at '\n' and, when multiline with a maxWidth, wrapped at word
	// boundaries (or within a word too long for a line).
	public string GetDisplayString()
	{
		string src = text ?? "";
		if (!multiline) src = src.Replace("\n", " ");
		if (!multiline || maxWidth <= 0f) return src;
		StringBuilder sb = new StringBuilder();
		string[] paragraphs = src.Split('\n');
		for (int p = 0; p < paragraphs.Length; p++)
		{
			if (p > 0) sb.Append('\n');
			string line = "";
			foreach (string word in paragraphs[p].Split(' '))
			{
				string candidate = line.Length == 0 ? word : line + " " + word;
				if (line.Length > 0 && GetWidth(candidate) > maxWidth)
				{
					sb.Append(line).Append('\n');
					line = word;
				}
				else line = candidate;
				while (line.Length > 1 && GetWidth(line) > maxWidth)
				{
					int cut = line.Length - 1;
					while (cut > 1 && GetWidth(line.Substring(0, cut)) > maxWidth) cut--;
					sb.Append(line.Substring(0, cut)).Append('\n');
					line = line.Substring(cut);
				}
			}
			sb.Append(line);
		}
		return sb.ToString();
	}

	public int GetDisplayLineCount() { return GetDisplayString().Split('\n').Length; }

	public float TotalWidth
	{
		get
		{
			float w = 0f;
			foreach (string line in GetDisplayString().Split('\n')) w = Mathf.Max(w, GetWidth(line));
			return w;
		}
	}

	public float BaseHeight { get { return characterSize; } }
	public float TotalHeight { get { return characterSize + (GetDisplayLineCount() - 1) * characterSize * lineSpacing; } }
	public Vector2 Size { get { return new Vector2(TotalWidth, TotalHeight); } }

	// Shrinks the character size until the text fits in the given number of lines.
	public void ResizeByLineCount(int lines)
	{
		float size = characterSize;
		for (float ratio = 1f; ratio > 0.1f && GetDisplayLineCount() > lines; ratio -= 0.05f)
		{
			SetCharacterSize(size * ratio);
		}
	}

	// Set by the scroll list holding this text: true while the text lies outside the list's viewable area.
	public bool IsClippedY() { return m_clippedY; }
	internal void SetClippedY(bool tf) { m_clippedY = tf; }
}

public class SpriteTextProperty
{
	public Color color = Color.white;
	public float fCharacterSize = 1f;
	public float fMaxwidth;
	public bool bMultiline;
}

// A bitmap font from BMFont text ("common lineHeight=.." and "char id=.. xadvance=.." lines); advances are
// kept relative to the line height so they scale with a text's character size.
public class SpriteFont
{
	readonly Dictionary<int, float> m_advance = new Dictionary<int, float>();
	float m_default = 0.5f;

	public SpriteFont(string def)
	{
		float lineHeight = 0f;
		foreach (string raw in (def ?? "").Split('\n'))
		{
			string line = raw.Trim();
			if (line.StartsWith("common ")) lineHeight = Field(line, "lineHeight");
			else if (line.StartsWith("char ") && lineHeight > 0f)
			{
				m_advance[(int)Field(line, "id")] = Field(line, "xadvance") / lineHeight;
			}
		}
		if (m_advance.ContainsKey(' ')) m_default = m_advance[' '] * 2f;
	}

	static float Field(string line, string key)
	{
		Match m = Regex.Match(line, @"\b" + key + @"=(-?\d+)");
		return m.Success ? float.Parse(m.Groups[1].Value) : 0f;
	}

	internal float Advance(char c)
	{
		float a;
		return m_advance.TryGetValue(c, out a) ? a : m_default;
	}
}

// A text mesh component carrying a header's text; TextureFont switches it to the popup-header look.
public class FontMesh : MonoBehaviour
{
	internal bool m_popupHeader;
}

public static class TextureFont
{
	public static void SetPopupHeader(FontMesh mesh)
	{
		if (mesh != null) mesh.m_popupHeader = true;
	}
}

// Finds the program's localization by name once (the toolkit cannot reference the program) and lets it
// fill a text's localized string when its tables are loaded.
static class EZLocalizer
{
	static bool s_looked;
	static System.Reflection.MethodInfo s_set;
	static System.Reflection.PropertyInfo s_empty;

	public static void Apply(SpriteText spr, string key)
	{
		if (!s_looked)
		{
			s_looked = true;
			foreach (System.Reflection.Assembly a in System.AppDomain.CurrentDomain.GetAssemblies())
			{
				System.Type t = a.GetType("LocalizationInEditorMode");
				if (t == null) continue;
				s_set = t.GetMethod("SetSpriteText", new System.Type[] { typeof(SpriteText), typeof(string), typeof(object[]) });
				s_empty = t.GetProperty("IsEmpty");
				break;
			}
		}
		if (s_set == null || s_empty == null || (bool)s_empty.GetValue(null)) return;
		s_set.Invoke(null, new object[] { spr, key, new object[0] });
	}
}
