// Stand-in for the JSONObject JSON library: a JSON tree with its parser and writer, holding only the
// members the game calls. A missing key or a text that does not parse reads as a NULL node, and the
// safe* / as* readers turn a NULL or unfitting node into 0, false or an empty string.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	// Array items, or object values in the order of keys.
	public List<JSONObject> list = new List<JSONObject>();
	List<string> keys = new List<string>();
	// The text of a STRING node; null for every other kind.
	public string str;

	double m_num;		// NUMBER value
	long m_long;		// NUMBER value when it is a whole number
	bool m_whole;		// the number is whole and m_long holds it exactly
	bool m_bool;		// BOOL value

	public JSONObject()
	{
	}

	public JSONObject(Type t)
	{
		type = t;
	}

	/// <summary>Parses a JSON text; a null, empty or malformed text gives a NULL node.</summary>
	public JSONObject(string text)
	{
		if (string.IsNullOrEmpty(text))
			return;
		Parser p = new Parser(text);
		JSONObject root = p.ParseDocument();
		if (root == null)
			return;
		CopyScalar(root);
		list = root.list;
		keys = root.keys;
	}

	public static JSONObject obj { get { return new JSONObject(Type.OBJECT); } }
	public static JSONObject arr { get { return new JSONObject(Type.ARRAY); } }

	public static JSONObject MakeValue(string v)
	{
		JSONObject j = new JSONObject();
		j.SetString(v);
		return j;
	}

	public static JSONObject MakeValue(long v)
	{
		JSONObject j = new JSONObject();
		j.l = v;
		return j;
	}

	static JSONObject MakeValue(double v)
	{
		JSONObject j = new JSONObject();
		j.SetDouble(v);
		return j;
	}

	static JSONObject MakeValue(bool v)
	{
		JSONObject j = new JSONObject(Type.BOOL);
		j.m_bool = v;
		return j;
	}

	// ---- reading ----

	/// <summary>The value under key, or a NULL node when this is not an object or lacks the key.</summary>
	public JSONObject this[string key]
	{
		get
		{
			JSONObject v = GetField(key);
			return v != null ? v : new JSONObject();
		}
	}

	/// <summary>The item at index, or a NULL node when the index is outside the list.</summary>
	public JSONObject this[int index]
	{
		get { return index >= 0 && index < list.Count ? list[index] : new JSONObject(); }
	}

	public int Count { get { return list.Count; } }

	public bool IsExists(string key)
	{
		return type == Type.OBJECT && keys.IndexOf(key) >= 0;
	}

	/// <summary>The value under key, or null when this is not an object or lacks the key.</summary>
	public JSONObject GetField(string key)
	{
		if (type != Type.OBJECT)
			return null;
		int idx = keys.IndexOf(key);
		return idx >= 0 ? list[idx] : null;
	}

	/// <summary>The items of the array under key; empty when the key is missing or not an array.</summary>
	public List<JSONObject> GetList(string key)
	{
		JSONObject v = GetField(key);
		if (v == null || v.type != Type.ARRAY)
			return new List<JSONObject>();
		return v.list;
	}

	public string safeStr
	{
		get
		{
			switch (type)
			{
				case Type.STRING: return str;
				case Type.NUMBER: return NumberText();
				case Type.BOOL: return m_bool ? "true" : "false";
				default: return string.Empty;
			}
		}
	}

	public double safeDouble
	{
		get
		{
			switch (type)
			{
				case Type.NUMBER: return m_num;
				case Type.BOOL: return m_bool ? 1 : 0;
				case Type.STRING:
					double d;
					return double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
				default: return 0;
			}
		}
	}

	public long safeLong
	{
		get
		{
			if (type == Type.NUMBER && m_whole)
				return m_long;
			long v;
			if (type == Type.STRING && long.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
				return v;
			return (long)safeDouble;
		}
	}

	public int safeInt { get { return (int)safeLong; } }
	public float safeFloat { get { return (float)safeDouble; } }

	public bool safeBool
	{
		get
		{
			switch (type)
			{
				case Type.BOOL: return m_bool;
				case Type.NUMBER: return m_num != 0;
				case Type.STRING: return str == "1" || string.Equals(str, "true", StringComparison.OrdinalIgnoreCase);
				default: return false;
			}
		}
	}

	/// <summary>A date written by SetField, or default(DateTime) when the node holds none.</summary>
	public DateTime safeDate
	{
		get
		{
			DateTime d;
			return (type == Type.STRING && DateTime.TryParse(str, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) ? d : default(DateTime);
		}
	}

	public int asInt() { return safeInt; }
	public long asLong() { return safeLong; }
	public float asFloat() { return safeFloat; }
	public bool asBool() { return safeBool; }
	public string asString() { return safeStr; }

	public int i { get { return (int)l; } }
	public int n { get { return (int)l; } }
	public float f { get { return type == Type.NUMBER ? (float)m_num : 0; } }
	public bool b { get { return type == Type.BOOL && m_bool; } }

	/// <summary>The whole-number value; setting it makes this node that number.</summary>
	public long l
	{
		get { return type == Type.NUMBER ? (m_whole ? m_long : (long)m_num) : 0; }
		set { Clear(Type.NUMBER); m_long = value; m_num = value; m_whole = true; }
	}

	// ---- writing ----

	/// <summary>Sets key to value, replacing an existing one; a NULL node becomes an object.</summary>
	public void SetField(string key, JSONObject value)
	{
		if (type == Type.NULL)
			type = Type.OBJECT;
		if (value == null)
			value = new JSONObject();
		int idx = keys.IndexOf(key);
		if (idx >= 0)
			list[idx] = value;
		else
		{
			keys.Add(key);
			list.Add(value);
		}
	}

	public void SetField(string key, string value) { SetField(key, MakeValue(value)); }
	public void SetField(string key, long value) { SetField(key, MakeValue(value)); }
	public void SetField(string key, double value) { SetField(key, MakeValue(value)); }
	public void SetField(string key, bool value) { SetField(key, MakeValue(value)); }
	public void SetField(string key, DateTime value) { SetField(key, MakeValue(value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture))); }

	/// <summary>A float is kept at its own shortest text, so 0.1f is written as 0.1.</summary>
	public void SetField(string key, float value)
	{
		SetField(key, MakeValue(double.Parse(value.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture)));
	}

	/// <summary>Appends an item; a NULL node becomes an array.</summary>
	public void Add(JSONObject value)
	{
		if (type == Type.NULL)
			type = Type.ARRAY;
		list.Add(value != null ? value : new JSONObject());
	}

	/// <summary>Makes this node a deep copy of src.</summary>
	public void CopyValue(JSONObject src)
	{
		Clear(src.type);
		CopyScalar(src);
		keys.AddRange(src.keys);
		foreach (JSONObject item in src.list)
		{
			JSONObject copy = new JSONObject();
			copy.CopyValue(item);
			list.Add(copy);
		}
	}

	void CopyScalar(JSONObject src)
	{
		type = src.type;
		str = src.str;
		m_num = src.m_num;
		m_long = src.m_long;
		m_whole = src.m_whole;
		m_bool = src.m_bool;
	}

	void Clear(Type t)
	{
		type = t;
		str = null;
		keys.Clear();
		list.Clear();
	}

	void SetString(string v)
	{
		if (v == null)
		{
			Clear(Type.NULL);
			return;
		}
		Clear(Type.STRING);
		str = v;
	}

	void SetDouble(double v)
	{
		Clear(Type.NUMBER);
		m_num = v;
		m_whole = Math.Floor(v) == v && v >= long.MinValue && v <= long.MaxValue && !double.IsInfinity(v);
		m_long = m_whole ? (long)v : 0;
	}

	string NumberText()
	{
		if (m_whole)
			return m_long.ToString(CultureInfo.InvariantCulture);
		if (double.IsNaN(m_num) || double.IsInfinity(m_num))
			return "0";
		return m_num.ToString("R", CultureInfo.InvariantCulture);
	}

	/// <summary>The node as compact JSON text.</summary>
	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		Write(sb);
		return sb.ToString();
	}

	void Write(StringBuilder sb)
	{
		switch (type)
		{
			case Type.STRING:
				WriteString(sb, str);
				break;
			case Type.NUMBER:
				sb.Append(NumberText());
				break;
			case Type.BOOL:
				sb.Append(m_bool ? "true" : "false");
				break;
			case Type.OBJECT:
				sb.Append('{');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0) sb.Append(',');
					WriteString(sb, keys[i]);
					sb.Append(':');
					list[i].Write(sb);
				}
				sb.Append('}');
				break;
			case Type.ARRAY:
				sb.Append('[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0) sb.Append(',');
					list[i].Write(sb);
				}
				sb.Append(']');
				break;
			default:
				sb.Append("null");
				break;
		}
	}

	/// <summary>The text with JSON escapes, without the surrounding quotes.</summary>
	public static string EncodeJsonEscape(string s)
	{
		StringBuilder sb = new StringBuilder();
		AppendEscaped(sb, s);
		return sb.ToString();
	}

	static void WriteString(StringBuilder sb, string s)
	{
		sb.Append('"');
		AppendEscaped(sb, s);
		sb.Append('"');
	}

	static void AppendEscaped(StringBuilder sb, string s)
	{
		if (s == null)
			return;
		foreach (char c in s)
		{
			switch (c)
			{
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				default:
					if (c < 0x20)
						sb.Append("\\u").Append(((int)c).ToString("x4"));
					else
						sb.Append(c);
					break;
			}
		}
	}

	// ---- parsing ----

	class Parser
	{
		readonly string s;
		int pos;

		public Parser(string text)
		{
			s = text;
		}

		/// <summary>One value with only white space around it, or null when the text is not JSON.</summary>
		public JSONObject ParseDocument()
		{
			JSONObject v = ParseValue();
			SkipSpace();
			return (v != null && pos == s.Length) ? v : null;
		}

		void SkipSpace()
		{
			// A leading byte-order mark counts as white space.
			while (pos < s.Length && (char.IsWhiteSpace(s[pos]) || s[pos] == '\uFEFF'))
				pos++;
		}

		bool Take(string word)
		{
			if (string.CompareOrdinal(s, pos, word, 0, word.Length) != 0)
				return false;
			pos += word.Length;
			return true;
		}

		JSONObject ParseValue()
		{
			SkipSpace();
			if (pos >= s.Length)
				return null;
			char c = s[pos];
			if (c == '{') return ParseObject();
			if (c == '[') return ParseArray();
			if (c == '"')
			{
				string text = ParseString();
				return text != null ? MakeValue(text) : null;
			}
			if (Take("true")) return MakeValue(true);
			if (Take("false")) return MakeValue(false);
			if (Take("null")) return new JSONObject();
			return ParseNumber();
		}

		JSONObject ParseObject()
		{
			JSONObject o = new JSONObject(Type.OBJECT);
			pos++;
			SkipSpace();
			if (pos < s.Length && s[pos] == '}')
			{
				pos++;
				return o;
			}
			while (true)
			{
				SkipSpace();
				if (pos >= s.Length || s[pos] != '"')
					return null;
				string key = ParseString();
				if (key == null)
					return null;
				SkipSpace();
				if (pos >= s.Length || s[pos] != ':')
					return null;
				pos++;
				JSONObject v = ParseValue();
				if (v == null)
					return null;
				o.SetField(key, v);
				SkipSpace();
				if (pos >= s.Length)
					return null;
				if (s[pos] == ',') { pos++; continue; }
				if (s[pos] == '}') { pos++; return o; }
				return null;
			}
		}

		JSONObject ParseArray()
		{
			JSONObject a = new JSONObject(Type.ARRAY);
			pos++;
			SkipSpace();
			if (pos < s.Length && s[pos] == ']')
			{
				pos++;
				return a;
			}
			while (true)
			{
				JSONObject v = ParseValue();
				if (v == null)
					return null;
				a.list.Add(v);
				SkipSpace();
				if (pos >= s.Length)
					return null;
				if (s[pos] == ',') { pos++; continue; }
				if (s[pos] == ']') { pos++; return a; }
				return null;
			}
		}

		string ParseString()
		{
			StringBuilder sb = new StringBuilder();
			pos++;
			while (pos < s.Length)
			{
				char c = s[pos++];
				if (c == '"')
					return sb.ToString();
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				if (pos >= s.Length)
					return null;
				char e = s[pos++];
				switch (e)
				{
					case '"': sb.Append('"'); break;
					case '\\': sb.Append('\\'); break;
					case '/': sb.Append('/'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u':
						int code;
						if (pos + 4 > s.Length || !int.TryParse(s.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
							return null;
						sb.Append((char)code);
						pos += 4;
						break;
					default:
						return null;
				}
			}
			return null;
		}

		JSONObject ParseNumber()
		{
			int start = pos;
			if (pos < s.Length && s[pos] == '-') pos++;
			while (pos < s.Length && (char.IsDigit(s[pos]) || s[pos] == '.' || s[pos] == 'e' || s[pos] == 'E' || s[pos] == '+' || s[pos] == '-'))
				pos++;
			string text = s.Substring(start, pos - start);
			long whole;
			if (long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole))
				return MakeValue(whole);
			double d;
			if (text.Length > 0 && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				return MakeValue(d);
			return null;
		}
	}
}

/// <summary>A read-only view of a JSON node: the same key reads as JSONObject.</summary>
public class JSONReadOnly
{
	readonly JSONObject m_json;

	public JSONReadOnly(JSONObject json)
	{
		m_json = json;
	}

	public JSONObject this[string key] { get { return m_json[key]; } }
}
