using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Binary packet stream that BProtocolBase.Write fills. Each field goes out as its field number
/// (BVarInt), then its value: int and float as 4 bytes, long as 8, bool as 1, a string as a BVarInt
/// byte count and its UTF-8 bytes, a nested packet as a BVarInt byte count and its own fields, a
/// list as a BVarInt item count and each item as a nested packet. Multi-byte values are
/// little-endian, as BVarInt assumes.
/// </summary>
public class BProtocolStreamWrite
{
	List<byte> m_buf = new List<byte>();

	public byte[] ToArray()
	{
		return m_buf.ToArray();
	}

	bool WriteVarInt(int v)
	{
		if (BVarInt.IsOverflow(v))
			return false;
		m_buf.AddRange(BVarInt.Set(v));
		return true;
	}

	bool WriteBytes(byte[] b, int field)
	{
		if (!WriteVarInt(field))
			return false;
		m_buf.AddRange(b);
		return true;
	}

	bool Write(int v, int field)		{ return WriteBytes(BitConverter.GetBytes(v), field); }
	bool Write(long v, int field)	{ return WriteBytes(BitConverter.GetBytes(v), field); }
	bool Write(float v, int field)	{ return WriteBytes(BitConverter.GetBytes(v), field); }
	bool Write(bool v, int field)	{ return WriteBytes(BitConverter.GetBytes(v), field); }

	bool Write(string v, int field)
	{
		byte[] b = Encoding.UTF8.GetBytes(v == null ? string.Empty : v);
		if (!WriteVarInt(field))
			return false;
		if (!WriteVarInt(b.Length))
			return false;
		m_buf.AddRange(b);
		return true;
	}

	public bool Write(BCryptInt v, int field)		{ return Write(v.val, field); }
	public bool Write(BCryptInt64 v, int field)		{ return Write(v.val, field); }
	public bool Write(BCryptFloat v, int field)		{ return Write(v.val, field); }
	public bool Write(BCryptBool v, int field)		{ return Write(v.val, field); }
	public bool Write(BCryptString v, int field)	{ return Write(v.val, field); }

	bool WriteBody(BProtocolBase v)
	{
		if (v == null)
			return false;
		BProtocolStreamWrite sub = new BProtocolStreamWrite();
		if (!v.Write(sub))
			return false;
		if (!WriteVarInt(sub.m_buf.Count))
			return false;
		m_buf.AddRange(sub.m_buf);
		return true;
	}

	public bool WriteClass<T>(T v, int field) where T : BProtocolBase
	{
		if (!WriteVarInt(field))
			return false;
		return WriteBody(v);
	}

	public bool WriteArray<T>(BCryptList<T> list, int field) where T : BProtocolBase
	{
		if (!WriteVarInt(field))
			return false;
		if (!WriteVarInt(list.Count))
			return false;
		foreach (T item in list)
		{
			if (!WriteBody(item))
				return false;
		}
		return true;
	}
}

/// <summary>
/// Reads back what BProtocolStreamWrite wrote. Fields are read in the order written; a field
/// number other than the one asked for, or a value running past the end, makes the read fail
/// with the reason in m_error.
/// </summary>
public class BProtocolStreamRead
{
	public string m_error = string.Empty;
	public string m_pkname = string.Empty;

	byte[] m_buf = null;
	int m_pos = 0;
	int m_len = 0;

	public void Init(byte[] buf, int len)
	{
		m_buf = buf;
		m_pos = 0;
		m_len = (buf == null) ? 0 : Math.Min(len, buf.Length);
		m_error = string.Empty;
	}

	bool Fail(string msg, int field)
	{
		m_error = m_pkname + ": field " + field + ": " + msg + " (pos=" + m_pos + ", len=" + m_len + ")";
		return false;
	}

	bool ReadVarInt(out int v)
	{
		int varlen;
		v = 0;
		if (m_pos >= m_len)
			return false;
		if (!BVarInt.Get(m_buf, m_pos, out v, out varlen))
			return false;
		if (m_pos + varlen > m_len)
			return false;
		m_pos += varlen;
		return true;
	}

	bool ReadField(int field)
	{
		int pos = m_pos;
		int found;
		if (!ReadVarInt(out found))
			return Fail("missing, past the end", field);
		if (found != field)
		{
			m_pos = pos;
			return Fail("missing, found field " + found, field);
		}
		return true;
	}

	bool ReadBytes(int field, int size, out int pos)
	{
		pos = 0;
		if (!ReadField(field))
			return false;
		if (m_pos + size > m_len)
			return Fail("value past the end", field);
		pos = m_pos;
		m_pos += size;
		return true;
	}

	bool Read(out int v, int field)
	{
		int pos;
		v = 0;
		if (!ReadBytes(field, 4, out pos)) return false;
		v = BitConverter.ToInt32(m_buf, pos);
		return true;
	}

	bool Read(out long v, int field)
	{
		int pos;
		v = 0;
		if (!ReadBytes(field, 8, out pos)) return false;
		v = BitConverter.ToInt64(m_buf, pos);
		return true;
	}

	bool Read(out float v, int field)
	{
		int pos;
		v = 0f;
		if (!ReadBytes(field, 4, out pos)) return false;
		v = BitConverter.ToSingle(m_buf, pos);
		return true;
	}

	bool Read(out bool v, int field)
	{
		int pos;
		v = false;
		if (!ReadBytes(field, 1, out pos)) return false;
		v = BitConverter.ToBoolean(m_buf, pos);
		return true;
	}

	bool Read(out string v, int field)
	{
		int size;
		v = string.Empty;
		if (!ReadField(field))
			return false;
		if (!ReadVarInt(out size))
			return Fail("string length past the end", field);
		if (m_pos + size > m_len)
			return Fail("string past the end", field);
		v = Encoding.UTF8.GetString(m_buf, m_pos, size);
		m_pos += size;
		return true;
	}

	public bool Read(BCryptInt v, int field)
	{
		int r;
		if (!Read(out r, field)) return false;
		v.val = r;
		return true;
	}

	public bool Read(BCryptInt64 v, int field)
	{
		long r;
		if (!Read(out r, field)) return false;
		v.val = r;
		return true;
	}

	public bool Read(BCryptFloat v, int field)
	{
		float r;
		if (!Read(out r, field)) return false;
		v.val = r;
		return true;
	}

	public bool Read(BCryptBool v, int field)
	{
		bool r;
		if (!Read(out r, field)) return false;
		v.val = r;
		return true;
	}

	public bool Read(BCryptString v, int field)
	{
		string r;
		if (!Read(out r, field)) return false;
		v.val = r;
		return true;
	}

	bool ReadBody(BProtocolBase v, int field)
	{
		int size;
		if (!ReadVarInt(out size))
			return Fail("size past the end", field);
		if (m_pos + size > m_len)
			return Fail("nested packet past the end", field);
		if (v == null)
			return Fail("no packet to read into", field);
		BProtocolStreamRead sub = new BProtocolStreamRead();
		sub.m_buf = m_buf;
		sub.m_pos = m_pos;
		sub.m_len = m_pos + size;
		sub.m_pkname = v.GetType().ToString();
		m_pos += size;
		if (!v.Read(sub))
			return Fail("nested read fail, " + sub.m_error, field);
		return true;
	}

	public bool ReadClass<T>(T v, int field) where T : BProtocolBase
	{
		if (!ReadField(field))
			return false;
		return ReadBody(v, field);
	}

	/// <summary>
	/// The items read are added after those the list already holds.
	/// </summary>
	public bool ReadArray<T>(BCryptList<T> list, int field) where T : BProtocolBase, new()
	{
		int count;
		if (!ReadField(field))
			return false;
		if (!ReadVarInt(out count))
			return Fail("count past the end", field);
		for (int i = 0; i < count; ++i)
		{
			T item = new T();
			if (!ReadBody(item, field))
				return false;
			list.Add(item);
		}
		return true;
	}
}
