/// <summary>
/// Holds one rank record of five values (a long, two strings, a float and a string) in BCrypt
/// wrappers behind read/write properties. Set copies another record and calls SetCrypt when IsCrypt
/// is true. The stream and JSON pairs both use the numbers 2, 5, 6, 7 and 9, so the value under
/// stream tag 7 appears as JSON key "m7".
/// </summary>
public class FishingRankData : BProtocolBase {
	private BCryptInt64 __nHubUID;
	private BCryptString __strDate;
	private BCryptString __strFishID;
	private BCryptFloat __fFishLength;
	private BCryptString __strMapID;

	public FishingRankData() {
		__nHubUID = new BCryptInt64();
		__strDate = new BCryptString();
		__strFishID = new BCryptString();
		__fFishLength = new BCryptFloat();
		__strMapID = new BCryptString();
	}

	public long m_nHubUID { get { return __nHubUID.val; } set { __nHubUID.val = value; } }
	public string m_strDate { get { return __strDate.val; } set { __strDate.val = value; } }
	public string m_strFishID { get { return __strFishID.val; } set { __strFishID.val = value; } }
	public float m_fFishLength { get { return __fFishLength.val; } set { __fFishLength.val = value; } }
	public string m_strMapID { get { return __strMapID.val; } set { __strMapID.val = value; } }
	public override ushort PacketID() {
		return 0;
	}
	/// <summary>
	/// Copies all five values into this record's existing wrappers. SetCrypt follows only when
	/// IsCrypt is true, after every value has been assigned.
	/// </summary>
	public void Set(FishingRankData v) {
		__nHubUID.val = v.m_nHubUID;
		__strDate.val = v.m_strDate;
		__strFishID.val = v.m_strFishID;
		__fFishLength.val = v.m_fFishLength;
		__strMapID.val = v.m_strMapID;
		if (IsCrypt) {
			SetCrypt();
		}
	}
	public override void SetCrypt() {
		base.SetCrypt();
		__nHubUID.SetCrypt();
		__strDate.SetCrypt();
		__strFishID.SetCrypt();
		__fFishLength.SetCrypt();
		__strMapID.SetCrypt();
	}
	/// <summary>
	/// Writes in tag order 2, 5, 6, 7, 9 and returns false at the first failed write, leaving later
	/// fields unwritten. Read must keep the same tags and order.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s) {
		if (!s.Write(__nHubUID, 2)) { return false; }
		if (!s.Write(__strDate, 5)) { return false; }
		if (!s.Write(__strFishID, 6)) { return false; }
		if (!s.Write(__fFishLength, 7)) { return false; }
		if (!s.Write(__strMapID, 9)) { return false; }
		return true;
	}
	public override bool Read(BProtocolStreamRead s) {
		if (!s.Read(__nHubUID, 2)) { return false; }
		if (!s.Read(__strDate, 5)) { return false; }
		if (!s.Read(__strFishID, 6)) { return false; }
		if (!s.Read(__fFishLength, 7)) { return false; }
		if (!s.Read(__strMapID, 9)) { return false; }
		return true;
	}

	public override void Write(JSONObject json) {
		json.SetField("m2", m_nHubUID);
		json.SetField("m5", m_strDate);
		json.SetField("m6", m_strFishID);
		json.SetField("m7", m_fFishLength);
		json.SetField("m9", m_strMapID);
	}

	/// <summary>
	/// Reads the keys Write(JSONObject) produced, using l, str and f to match the long, string and
	/// float property types.
	/// </summary>
	public override void Read(JSONObject json) {
		m_nHubUID = json["m2"].l;
		m_strDate = json["m5"].str;
		m_strFishID = json["m6"].str;
		m_fFishLength = json["m7"].f;
		m_strMapID = json["m9"].str;
	}


}
