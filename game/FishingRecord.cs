/// <summary>
/// Records one caught fish as a fish ID, a float length and a date string, with the fish ID as Key.
/// Values are copied with Set, passed through SetCrypt when IsCrypt is set, and serialized field by
/// field to a binary stream or JSON.
/// </summary>
public class FishingRecord : BProtocolBase
{

	private BCryptString		__strFishID;
	private BCryptFloat		__fFishLength;
	private BCryptString		__strDate;

	public FishingRecord()
	{
		__strFishID = new BCryptString();
		__fFishLength = new BCryptFloat();
		__strDate = new BCryptString();
	}
	public string m_strFishID { get { return __strFishID.val; } set { __strFishID.val = value; } }
	public float m_fFishLength { get { return __fFishLength.val; } set { __fFishLength.val = value; } }
	public string m_strDate { get { return __strDate.val; } set { __strDate.val = value; } }

	public override ushort PacketID() { return 0; }
	public string Key { get { return m_strFishID; } }

	public void Set(FishingRecord v)
	{
		__strFishID.val = v.m_strFishID;
		__fFishLength.val = v.m_fFishLength;
		__strDate.val = v.m_strDate;
		if (IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__strFishID.SetCrypt();
		__fFishLength.SetCrypt();
		__strDate.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__strFishID, 1)) return false;
		if (!s.Write(__fFishLength, 2)) return false;
		// The date uses tag 4 here and in Read, and key "m4" in JSON. Both sides of each pair must
		// keep that number for a written record to read back.
		if (!s.Write(__strDate, 4)) return false;

		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		// Read stops at the first false, leaving the fields after it with their earlier values.
		if (!s.Read(__strFishID, 1)) return false;
		if (!s.Read(__fFishLength, 2)) return false;
		if (!s.Read(__strDate, 4)) return false;

		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_strFishID);
		json.SetField("m2", m_fFishLength);
		json.SetField("m4", m_strDate);
	}

	public override void Read(JSONObject json)
	{
		m_strFishID = json["m1"].str;
		m_fFishLength = json["m2"].f;
		m_strDate = json["m4"].str;
	}
}
