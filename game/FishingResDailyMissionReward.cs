
/// <summary>
/// Holds thirty values: a return code, an item uid, id, count, attribute string and upgrade value,
/// five Add amounts, a new-mail flag, a reward item id and count, a success count, an event day,
/// and two runs of seven, Progress1–7 as ints and Reward1–7 as bools. Each value lives in a wrapper
/// reached through a property's .val. The constructor, Set, SetCrypt, both Write overloads and both
/// Read overloads list the fields in one fixed order, and stream tags 1 to 30 match JSON keys m1 to
/// m30. A new field therefore has to be added to all of them in the same position.
/// </summary>
public class FishingResDailyMissionReward : BProtocolBase
{
	/// <summary>
	/// Exposed to base-level callers through the ReturnCode override as well as through
	/// m_iReturnCode; stream tag 1 and JSON key m1.
	/// </summary>
	private BCryptInt    __iReturnCode;
	/// <summary>
	/// Tags 2 to 6 and keys m2 to m6 hold these five fields in declaration order.
	/// </summary>
	private BCryptInt64  __nItemUID;
	private BCryptString __strItemID;
	private BCryptInt    __iItemCount;
	private BCryptString __strItemAttr;
	private BCryptInt    __iItemUpgrade;
	/// <summary>
	/// Tags 7 to 11; all five are plain ints, read back from JSON with the .i accessor.
	/// </summary>
	private BCryptInt    __iAddGold;
	private BCryptInt    __iAddCash;
	private BCryptInt    __iAddGachaTicket;
	private BCryptInt    __iAddGachaGoldTicket;
	private BCryptInt    __iAddGachaCashTicket;
	/// <summary>
	/// The only bool before the Reward run; tag 12 and key m12, read from JSON with .b.
	/// </summary>
	private BCryptBool   __bNewMail;
	/// <summary>
	/// Tags 13 and 14, apart from the item fields at tags 2 to 6.
	/// </summary>
	private BCryptString __strRewardItemID;
	private BCryptInt    __iRewardItemCount;
	/// <summary>
	/// Tags 15 and 16.
	/// </summary>
	private BCryptInt    __iSuccessCnt;
	private BCryptInt    __iEventDay;
	/// <summary>
	/// Progress N sits at stream tag and JSON key 16 + N, so Progress1 is tag 17 and m17, and
	/// Progress7 is tag 23 and m23.
	/// </summary>
	private BCryptInt    __iProgress1;
	private BCryptInt    __iProgress2;
	private BCryptInt    __iProgress3;
	private BCryptInt    __iProgress4;
	private BCryptInt    __iProgress5;
	private BCryptInt    __iProgress6;
	private BCryptInt    __iProgress7;
	/// <summary>
	/// Reward N sits at stream tag and JSON key 23 + N, so Reward1 is tag 24 and m24, and Reward7
	/// is tag 30 and m30; a Reward entry is always seven tags after the Progress entry with the
	/// same N.
	/// </summary>
	private BCryptBool   __bReward1;
	private BCryptBool   __bReward2;
	private BCryptBool   __bReward3;
	private BCryptBool   __bReward4;
	private BCryptBool   __bReward5;
	private BCryptBool   __bReward6;
	private BCryptBool   __bReward7;
	/// <summary>
	/// Every wrapper is created here, before any property can touch its .val; a field left out of
	/// this list would make its property throw a NullReferenceException on first use.
	/// </summary>
	public FishingResDailyMissionReward() : base()
	{
		__iReturnCode = new BCryptInt();
		__nItemUID = new BCryptInt64();
		__strItemID = new BCryptString();
		__iItemCount = new BCryptInt();
		__strItemAttr = new BCryptString();
		__iItemUpgrade = new BCryptInt();
		__iAddGold = new BCryptInt();
		__iAddCash = new BCryptInt();
		__iAddGachaTicket = new BCryptInt();
		__iAddGachaGoldTicket = new BCryptInt();
		__iAddGachaCashTicket = new BCryptInt();
		__bNewMail = new BCryptBool();
		__strRewardItemID = new BCryptString();
		__iRewardItemCount = new BCryptInt();
		__iSuccessCnt = new BCryptInt();
		__iEventDay = new BCryptInt();
		__iProgress1 = new BCryptInt();
		__iProgress2 = new BCryptInt();
		__iProgress3 = new BCryptInt();
		__iProgress4 = new BCryptInt();
		__iProgress5 = new BCryptInt();
		__iProgress6 = new BCryptInt();
		__iProgress7 = new BCryptInt();
		__bReward1 = new BCryptBool();
		__bReward2 = new BCryptBool();
		__bReward3 = new BCryptBool();
		__bReward4 = new BCryptBool();
		__bReward5 = new BCryptBool();
		__bReward6 = new BCryptBool();
		__bReward7 = new BCryptBool();
	}
	/// <summary>
	/// Static, so the id can be read without an instance; PacketID below returns it.
	/// </summary>
	public static ushort PACKET_ID { get { return 135; } }
	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	public long m_nItemUID { get { return __nItemUID.val; } set { __nItemUID.val = value; } }
	public string m_strItemID { get { return __strItemID.val; } set { __strItemID.val = value; } }
	public int m_iItemCount { get { return __iItemCount.val; } set { __iItemCount.val = value; } }
	public string m_strItemAttr { get { return __strItemAttr.val; } set { __strItemAttr.val = value; } }
	public int m_iItemUpgrade { get { return __iItemUpgrade.val; } set { __iItemUpgrade.val = value; } }
	public int m_iAddGold { get { return __iAddGold.val; } set { __iAddGold.val = value; } }
	public int m_iAddCash { get { return __iAddCash.val; } set { __iAddCash.val = value; } }
	public int m_iAddGachaTicket { get { return __iAddGachaTicket.val; } set { __iAddGachaTicket.val = value; } }
	public int m_iAddGachaGoldTicket { get { return __iAddGachaGoldTicket.val; } set { __iAddGachaGoldTicket.val = value; } }
	public int m_iAddGachaCashTicket { get { return __iAddGachaCashTicket.val; } set { __iAddGachaCashTicket.val = value; } }
	public bool m_bNewMail { get { return __bNewMail.val; } set { __bNewMail.val = value; } }
	public string m_strRewardItemID { get { return __strRewardItemID.val; } set { __strRewardItemID.val = value; } }
	public int m_iRewardItemCount { get { return __iRewardItemCount.val; } set { __iRewardItemCount.val = value; } }
	public int m_iSuccessCnt { get { return __iSuccessCnt.val; } set { __iSuccessCnt.val = value; } }
	public int m_iEventDay { get { return __iEventDay.val; } set { __iEventDay.val = value; } }
	public int m_iProgress1 { get { return __iProgress1.val; } set { __iProgress1.val = value; } }
	public int m_iProgress2 { get { return __iProgress2.val; } set { __iProgress2.val = value; } }
	public int m_iProgress3 { get { return __iProgress3.val; } set { __iProgress3.val = value; } }
	public int m_iProgress4 { get { return __iProgress4.val; } set { __iProgress4.val = value; } }
	public int m_iProgress5 { get { return __iProgress5.val; } set { __iProgress5.val = value; } }
	public int m_iProgress6 { get { return __iProgress6.val; } set { __iProgress6.val = value; } }
	public int m_iProgress7 { get { return __iProgress7.val; } set { __iProgress7.val = value; } }
	public bool m_bReward1 { get { return __bReward1.val; } set { __bReward1.val = value; } }
	public bool m_bReward2 { get { return __bReward2.val; } set { __bReward2.val = value; } }
	public bool m_bReward3 { get { return __bReward3.val; } set { __bReward3.val = value; } }
	public bool m_bReward4 { get { return __bReward4.val; } set { __bReward4.val = value; } }
	public bool m_bReward5 { get { return __bReward5.val; } set { __bReward5.val = value; } }
	public bool m_bReward6 { get { return __bReward6.val; } set { __bReward6.val = value; } }
	public bool m_bReward7 { get { return __bReward7.val; } set { __bReward7.val = value; } }

	public override ushort PacketID() { return PACKET_ID; }
	/// <summary>
	/// Lets code that only holds a BProtocolBase read the return code through the virtual method.
	/// </summary>
	public override int ReturnCode() { return m_iReturnCode; }
	/// <summary>
	/// Copies all thirty values from v field by field, each assignment going straight to the
	/// wrapper's .val rather than through this object's property.
	/// </summary>
	public void Set(FishingResDailyMissionReward v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		__nItemUID.val = v.m_nItemUID;
		__strItemID.val = v.m_strItemID;
		__iItemCount.val = v.m_iItemCount;
		__strItemAttr.val = v.m_strItemAttr;
		__iItemUpgrade.val = v.m_iItemUpgrade;
		__iAddGold.val = v.m_iAddGold;
		__iAddCash.val = v.m_iAddCash;
		__iAddGachaTicket.val = v.m_iAddGachaTicket;
		__iAddGachaGoldTicket.val = v.m_iAddGachaGoldTicket;
		__iAddGachaCashTicket.val = v.m_iAddGachaCashTicket;
		__bNewMail.val = v.m_bNewMail;
		__strRewardItemID.val = v.m_strRewardItemID;
		__iRewardItemCount.val = v.m_iRewardItemCount;
		__iSuccessCnt.val = v.m_iSuccessCnt;
		__iEventDay.val = v.m_iEventDay;
		__iProgress1.val = v.m_iProgress1;
		__iProgress2.val = v.m_iProgress2;
		__iProgress3.val = v.m_iProgress3;
		__iProgress4.val = v.m_iProgress4;
		__iProgress5.val = v.m_iProgress5;
		__iProgress6.val = v.m_iProgress6;
		__iProgress7.val = v.m_iProgress7;
		__bReward1.val = v.m_bReward1;
		__bReward2.val = v.m_bReward2;
		__bReward3.val = v.m_bReward3;
		__bReward4.val = v.m_bReward4;
		__bReward5.val = v.m_bReward5;
		__bReward6.val = v.m_bReward6;
		__bReward7.val = v.m_bReward7;
		// Runs only after every value is copied, so SetCrypt sees the new values; when IsCrypt is
		// false no SetCrypt call is made.
		if (IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		// The base class step comes first, then every wrapper in declaration order; a wrapper
		// missing from this list would skip its own SetCrypt.
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__nItemUID.SetCrypt();
		__strItemID.SetCrypt();
		__iItemCount.SetCrypt();
		__strItemAttr.SetCrypt();
		__iItemUpgrade.SetCrypt();
		__iAddGold.SetCrypt();
		__iAddCash.SetCrypt();
		__iAddGachaTicket.SetCrypt();
		__iAddGachaGoldTicket.SetCrypt();
		__iAddGachaCashTicket.SetCrypt();
		__bNewMail.SetCrypt();
		__strRewardItemID.SetCrypt();
		__iRewardItemCount.SetCrypt();
		__iSuccessCnt.SetCrypt();
		__iEventDay.SetCrypt();
		__iProgress1.SetCrypt();
		__iProgress2.SetCrypt();
		__iProgress3.SetCrypt();
		__iProgress4.SetCrypt();
		__iProgress5.SetCrypt();
		__iProgress6.SetCrypt();
		__iProgress7.SetCrypt();
		__bReward1.SetCrypt();
		__bReward2.SetCrypt();
		__bReward3.SetCrypt();
		__bReward4.SetCrypt();
		__bReward5.SetCrypt();
		__bReward6.SetCrypt();
		__bReward7.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		// Returns false at the first field that fails to write, so later tags are not attempted;
		// true comes back only after all thirty succeed.
		if (!s.Write(__iReturnCode, 1)) { return false; }
		if (!s.Write(__nItemUID, 2)) { return false; }
		if (!s.Write(__strItemID, 3)) { return false; }
		if (!s.Write(__iItemCount, 4)) { return false; }
		if (!s.Write(__strItemAttr, 5)) { return false; }
		if (!s.Write(__iItemUpgrade, 6)) { return false; }
		if (!s.Write(__iAddGold, 7)) { return false; }
		if (!s.Write(__iAddCash, 8)) { return false; }
		if (!s.Write(__iAddGachaTicket, 9)) { return false; }
		if (!s.Write(__iAddGachaGoldTicket, 10)) { return false; }
		if (!s.Write(__iAddGachaCashTicket, 11)) { return false; }
		if (!s.Write(__bNewMail, 12)) { return false; }
		if (!s.Write(__strRewardItemID, 13)) { return false; }
		if (!s.Write(__iRewardItemCount, 14)) { return false; }
		if (!s.Write(__iSuccessCnt, 15)) { return false; }
		if (!s.Write(__iEventDay, 16)) { return false; }
		// Tags 17 to 23 carry Progress1 to Progress7.
		if (!s.Write(__iProgress1, 17)) { return false; }
		if (!s.Write(__iProgress2, 18)) { return false; }
		if (!s.Write(__iProgress3, 19)) { return false; }
		if (!s.Write(__iProgress4, 20)) { return false; }
		if (!s.Write(__iProgress5, 21)) { return false; }
		if (!s.Write(__iProgress6, 22)) { return false; }
		if (!s.Write(__iProgress7, 23)) { return false; }
		// Tags 24 to 30 carry Reward1 to Reward7.
		if (!s.Write(__bReward1, 24)) { return false; }
		if (!s.Write(__bReward2, 25)) { return false; }
		if (!s.Write(__bReward3, 26)) { return false; }
		if (!s.Write(__bReward4, 27)) { return false; }
		if (!s.Write(__bReward5, 28)) { return false; }
		if (!s.Write(__bReward6, 29)) { return false; }
		if (!s.Write(__bReward7, 30)) { return false; }
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		// Reads tags in the same order Write emits them; a false from any read ends the method,
		// leaving fields with later tags as they were before the call.
		if (!s.Read(__iReturnCode, 1)) { return false; }
		if (!s.Read(__nItemUID, 2)) { return false; }
		if (!s.Read(__strItemID, 3)) { return false; }
		if (!s.Read(__iItemCount, 4)) { return false; }
		if (!s.Read(__strItemAttr, 5)) { return false; }
		if (!s.Read(__iItemUpgrade, 6)) { return false; }
		if (!s.Read(__iAddGold, 7)) { return false; }
		if (!s.Read(__iAddCash, 8)) { return false; }
		if (!s.Read(__iAddGachaTicket, 9)) { return false; }
		if (!s.Read(__iAddGachaGoldTicket, 10)) { return false; }
		if (!s.Read(__iAddGachaCashTicket, 11)) { return false; }
		if (!s.Read(__bNewMail, 12)) { return false; }
		if (!s.Read(__strRewardItemID, 13)) { return false; }
		if (!s.Read(__iRewardItemCount, 14)) { return false; }
		if (!s.Read(__iSuccessCnt, 15)) { return false; }
		if (!s.Read(__iEventDay, 16)) { return false; }
		// Progress run: tag = 16 + N, so tag 19 fills Progress3.
		if (!s.Read(__iProgress1, 17)) { return false; }
		if (!s.Read(__iProgress2, 18)) { return false; }
		if (!s.Read(__iProgress3, 19)) { return false; }
		if (!s.Read(__iProgress4, 20)) { return false; }
		if (!s.Read(__iProgress5, 21)) { return false; }
		if (!s.Read(__iProgress6, 22)) { return false; }
		if (!s.Read(__iProgress7, 23)) { return false; }
		// Reward run: tag = 23 + N, so tag 26 fills Reward3.
		if (!s.Read(__bReward1, 24)) { return false; }
		if (!s.Read(__bReward2, 25)) { return false; }
		if (!s.Read(__bReward3, 26)) { return false; }
		if (!s.Read(__bReward4, 27)) { return false; }
		if (!s.Read(__bReward5, 28)) { return false; }
		if (!s.Read(__bReward6, 29)) { return false; }
		if (!s.Read(__bReward7, 30)) { return false; }
		return true;
	}

	/// <summary>
	/// Keys m1 to m30 repeat the stream tags; SetField gets the plain values through the property
	/// getters.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_nItemUID);
		json.SetField("m3", m_strItemID);
		json.SetField("m4", m_iItemCount);
		json.SetField("m5", m_strItemAttr);
		json.SetField("m6", m_iItemUpgrade);
		json.SetField("m7", m_iAddGold);
		json.SetField("m8", m_iAddCash);
		json.SetField("m9", m_iAddGachaTicket);
		json.SetField("m10", m_iAddGachaGoldTicket);
		json.SetField("m11", m_iAddGachaCashTicket);
		// m12 and m24 to m30 are written as bools; every other key gets the int, long or string
		// type of its property.
		json.SetField("m12", m_bNewMail);
		json.SetField("m13", m_strRewardItemID);
		json.SetField("m14", m_iRewardItemCount);
		json.SetField("m15", m_iSuccessCnt);
		json.SetField("m16", m_iEventDay);
		json.SetField("m17", m_iProgress1);
		json.SetField("m18", m_iProgress2);
		json.SetField("m19", m_iProgress3);
		json.SetField("m20", m_iProgress4);
		json.SetField("m21", m_iProgress5);
		json.SetField("m22", m_iProgress6);
		json.SetField("m23", m_iProgress7);
		json.SetField("m24", m_bReward1);
		json.SetField("m25", m_bReward2);
		json.SetField("m26", m_bReward3);
		json.SetField("m27", m_bReward4);
		json.SetField("m28", m_bReward5);
		json.SetField("m29", m_bReward6);
		json.SetField("m30", m_bReward7);
	}
	
	/// <summary>
	/// Each key is read with the accessor matching its property type: .l for the long at m2, .str
	/// for the strings at m3, m5 and m13, .b for the bools at m12 and m24 to m30, and .i for every
	/// other key.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		m_nItemUID = json["m2"].l;
		m_strItemID = json["m3"].str;
		m_iItemCount = json["m4"].i;
		m_strItemAttr = json["m5"].str;
		m_iItemUpgrade = json["m6"].i;
		m_iAddGold = json["m7"].i;
		m_iAddCash = json["m8"].i;
		m_iAddGachaTicket = json["m9"].i;
		m_iAddGachaGoldTicket = json["m10"].i;
		m_iAddGachaCashTicket = json["m11"].i;
		m_bNewMail = json["m12"].b;
		m_strRewardItemID = json["m13"].str;
		m_iRewardItemCount = json["m14"].i;
		m_iSuccessCnt = json["m15"].i;
		m_iEventDay = json["m16"].i;
		// m17 to m23 fill Progress1 to Progress7, by the same 16 + N rule as the stream tags.
		m_iProgress1 = json["m17"].i;
		m_iProgress2 = json["m18"].i;
		m_iProgress3 = json["m19"].i;
		m_iProgress4 = json["m20"].i;
		m_iProgress5 = json["m21"].i;
		m_iProgress6 = json["m22"].i;
		m_iProgress7 = json["m23"].i;
		// m24 to m30 fill Reward1 to Reward7 by 23 + N.
		m_bReward1 = json["m24"].b;
		m_bReward2 = json["m25"].b;
		m_bReward3 = json["m26"].b;
		m_bReward4 = json["m27"].b;
		m_bReward5 = json["m28"].b;
		m_bReward6 = json["m29"].b;
		m_bReward7 = json["m30"].b;
	}
}
