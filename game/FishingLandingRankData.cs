/// <summary>
/// Holds one landing-rank record of five values, each kept in a BCrypt wrapper and reached through
/// a property that reads or writes the wrapper's val. Set copies another record and then calls
/// SetCrypt when IsCrypt is true. The stream and JSON method pairs move the same fields under
/// matching numbers: stream tag 5 pairs with JSON key "m5". Each field's number must therefore
/// agree across all four methods.
/// </summary>
public class FishingLandingRankData : BProtocolBase {
	private BCryptInt64 __nHubUID;
	private BCryptString __strDate;
	private BCryptFloat __fFishLength;
	private BCryptString __strGuildName;
	private BCryptInt __iTier;

	public FishingLandingRankData() {
		__nHubUID = new BCryptInt64();
		__strDate = new BCryptString();
		__fFishLength = new BCryptFloat();
		__strGuildName = new BCryptString();
		__iTier = new BCryptInt();
	}

	public long m_nHubUID { get { return __nHubUID.val; } set { __nHubUID.val = value; } }
	public string m_strDate { get { return __strDate.val; } set { __strDate.val = value; } }
	public float m_fFishLength { get { return __fFishLength.val; } set { __fFishLength.val = value; } }
	public string m_strGuildName { get { return __strGuildName.val; } set { __strGuildName.val = value; } }
	public int m_iTier { get { return __iTier.val; } set { __iTier.val = value; } }
	public override ushort PacketID() {
		return 0;
	}
	/// <summary>
	/// Copies the five values into this record's own wrappers. SetCrypt runs only after every value
	/// is in place, and only when IsCrypt is true.
	/// </summary>
	public void Set(FishingLandingRankData v) {
		__nHubUID.val = v.m_nHubUID;
		__strDate.val = v.m_strDate;
		__fFishLength.val = v.m_fFishLength;
		__strGuildName.val = v.m_strGuildName;
		__iTier.val = v.m_iTier;
		if (IsCrypt) {
			SetCrypt();
		}
	}
	public override void SetCrypt() {
		base.SetCrypt();
		__nHubUID.SetCrypt();
		__strDate.SetCrypt();
		__fFishLength.SetCrypt();
		__strGuildName.SetCrypt();
		__iTier.SetCrypt();
	}
	/// <summary>
	/// Writes the fields in tag order 1, 2, 3, 5, 6 and returns false at the first failed write,
	/// leaving the later fields unwritten. Read must use the same tags in the same order.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s) {
		if (!s.Write(__nHubUID, 1)) { return false; }
		if (!s.Write(__strDate, 2)) { return false; }
		if (!s.Write(__fFishLength, 3)) { return false; }
		if (!s.Write(__strGuildName, 5)) { return false; }
		if (!s.Write(__iTier, 6)) { return false; }
		return true;
	}
	public override bool Read(BProtocolStreamRead s) {
		if (!s.Read(__nHubUID, 1)) { return false; }
		if (!s.Read(__strDate, 2)) { return false; }
		if (!s.Read(__fFishLength, 3)) { return false; }
		if (!s.Read(__strGuildName, 5)) { return false; }
		if (!s.Read(__iTier, 6)) { return false; }
		return true;
	}

	public override void Write(JSONObject json) {
		json.SetField("m1", m_nHubUID);
		json.SetField("m2", m_strDate);
		json.SetField("m3", m_fFishLength);
		json.SetField("m5", m_strGuildName);
		json.SetField("m6", m_iTier);
	}

	/// <summary>
	/// Reads the keys that Write(JSONObject) produces, using the accessors l, str, f and i to match
	/// the long, string, float and int property types.
	/// </summary>
	public override void Read(JSONObject json) {
		m_nHubUID = json["m1"].l;
		m_strDate = json["m2"].str;
		m_fFishLength = json["m3"].f;
		m_strGuildName = json["m5"].str;
		m_iTier = json["m6"].i;
	}


}
