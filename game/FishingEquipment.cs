/// <summary>
/// Carries one player's fishing gear as fourteen wrapped values: string item IDs for the last rod,
/// lure, line and reel, and 64-bit UIDs for the rod, lure, line, reel and six booster slots. Each
/// value lives in a BCrypt wrapper built in the constructor and is reached through a matching m_
/// property via .val. Set copies another instance field by field and, when IsCrypt is on, runs
/// SetCrypt over every wrapper afterwards. The binary Write and Read move the fields through the
/// protocol stream under fixed tags, and the JSONObject pair mirrors them with keys formed as "m"
/// plus the tag. The binary pair returns false at the first field the stream rejects.
/// </summary>
public class FishingEquipment : BProtocolBase
{

	/// <summary>
	/// Holds the equipped rod, lure, line, reel and six booster slots by UID, plus the last-used
	/// item IDs as strings.
	/// </summary>
	private BCryptString		__strLastRodID;
	private BCryptString		__strLastLureID;
	private BCryptString		__strLastLineID;
	private BCryptInt64		__nRodUID;
	private BCryptInt64		__nLureUID;
	private BCryptInt64		__nLineUID;
	private BCryptInt64		__nBoosterUID_1;
	private BCryptInt64		__nBoosterUID_2;
	private BCryptInt64		__nBoosterUID_3;
	private BCryptString		__strLastReelID;
	private BCryptInt64		__nReelUID;
	private BCryptInt64		__nBoosterUID_4;
	private BCryptInt64		__nBoosterUID_5;
	private BCryptInt64		__nBoosterUID_6;

	/// <summary>
	/// Every wrapper is created here, so the properties and the stream calls always have an object
	/// to work on. A new field needs its own line here and in Set, SetCrypt and all four
	/// serializers.
	/// </summary>
	public FishingEquipment()
	{
		__strLastRodID = new BCryptString();
		__strLastLureID = new BCryptString();
		__strLastLineID = new BCryptString();
		__nRodUID = new BCryptInt64();
		__nLureUID = new BCryptInt64();
		__nLineUID = new BCryptInt64();
		__nBoosterUID_1 = new BCryptInt64();
		__nBoosterUID_2 = new BCryptInt64();
		__nBoosterUID_3 = new BCryptInt64();
		__strLastReelID = new BCryptString();
		__nReelUID = new BCryptInt64();
		__nBoosterUID_4 = new BCryptInt64();
		__nBoosterUID_5 = new BCryptInt64();
		__nBoosterUID_6 = new BCryptInt64();
	}
	public string m_strLastRodID { get { return __strLastRodID.val; } set { __strLastRodID.val = value; } }
	public string m_strLastLureID { get { return __strLastLureID.val; } set { __strLastLureID.val = value; } }
	public string m_strLastLineID { get { return __strLastLineID.val; } set { __strLastLineID.val = value; } }
	public long m_nRodUID { get { return __nRodUID.val; } set { __nRodUID.val = value; } }
	public long m_nLureUID { get { return __nLureUID.val; } set { __nLureUID.val = value; } }
	public long m_nLineUID { get { return __nLineUID.val; } set { __nLineUID.val = value; } }
	public long m_nBoosterUID_1 { get { return __nBoosterUID_1.val; } set { __nBoosterUID_1.val = value; } }
	public long m_nBoosterUID_2 { get { return __nBoosterUID_2.val; } set { __nBoosterUID_2.val = value; } }
	public long m_nBoosterUID_3 { get { return __nBoosterUID_3.val; } set { __nBoosterUID_3.val = value; } }
	public string m_strLastReelID { get { return __strLastReelID.val; } set { __strLastReelID.val = value; } }
	public long m_nReelUID { get { return __nReelUID.val; } set { __nReelUID.val = value; } }
	public long m_nBoosterUID_4 { get { return __nBoosterUID_4.val; } set { __nBoosterUID_4.val = value; } }
	public long m_nBoosterUID_5 { get { return __nBoosterUID_5.val; } set { __nBoosterUID_5.val = value; } }
	public long m_nBoosterUID_6 { get { return __nBoosterUID_6.val; } set { __nBoosterUID_6.val = value; } }

	/// <summary>
	/// Returns the same 0 as the FishingAchievement and FishingItem records.
	/// </summary>
	public override ushort PacketID() { return 0; }

	/// <summary>
	/// Assigns through each wrapper's .val rather than replacing the wrapper objects, so this
	/// instance keeps its own fourteen wrappers and v is only read.
	/// </summary>
	public void Set(FishingEquipment v)
	{
		__strLastRodID.val = v.m_strLastRodID;
		__strLastLureID.val = v.m_strLastLureID;
		__strLastLineID.val = v.m_strLastLineID;
		__nRodUID.val = v.m_nRodUID;
		__nLureUID.val = v.m_nLureUID;
		__nLineUID.val = v.m_nLineUID;
		__nBoosterUID_1.val = v.m_nBoosterUID_1;
		__nBoosterUID_2.val = v.m_nBoosterUID_2;
		__nBoosterUID_3.val = v.m_nBoosterUID_3;
		__strLastReelID.val = v.m_strLastReelID;
		__nReelUID.val = v.m_nReelUID;
		__nBoosterUID_4.val = v.m_nBoosterUID_4;
		__nBoosterUID_5.val = v.m_nBoosterUID_5;
		__nBoosterUID_6.val = v.m_nBoosterUID_6;
		// SetCrypt runs only after all fourteen assignments, so it sees the copied values. When
		// IsCrypt is false, the values stay exactly as assigned.
		if (IsCrypt)
		{
			SetCrypt();
		}
	}

	/// <summary>
	/// Calls the base first and then each wrapper in declaration order. A field left off this list
	/// would not have SetCrypt run on it.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		__strLastRodID.SetCrypt();
		__strLastLureID.SetCrypt();
		__strLastLineID.SetCrypt();
		__nRodUID.SetCrypt();
		__nLureUID.SetCrypt();
		__nLineUID.SetCrypt();
		__nBoosterUID_1.SetCrypt();
		__nBoosterUID_2.SetCrypt();
		__nBoosterUID_3.SetCrypt();
		__strLastReelID.SetCrypt();
		__nReelUID.SetCrypt();
		__nBoosterUID_4.SetCrypt();
		__nBoosterUID_5.SetCrypt();
		__nBoosterUID_6.SetCrypt();
	}

	/// <summary>
	/// Tag 2 is never written; the tags run 1, 3, 4 up to 15, and Read must use the same numbers
	/// for each field.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		// Returns at the first field the stream rejects, so later tags are never written. The
		// caller then gets false with a partly filled stream.
		if (!s.Write(__strLastRodID, 1)) return false;
		if (!s.Write(__strLastLureID, 3)) return false;
		if (!s.Write(__strLastLineID, 4)) return false;
		if (!s.Write(__nRodUID, 5)) return false;
		if (!s.Write(__nLureUID, 6)) return false;
		if (!s.Write(__nLineUID, 7)) return false;
		if (!s.Write(__nBoosterUID_1, 8)) return false;
		if (!s.Write(__nBoosterUID_2, 9)) return false;
		if (!s.Write(__nBoosterUID_3, 10)) return false;
		// The reel and boosters 4 to 6 take tags 11 to 15, after the earlier fields, so their
		// position in the stream is fixed by these numbers and not by declaration order.
		if (!s.Write(__strLastReelID, 11)) return false;
		if (!s.Write(__nReelUID, 12)) return false;
		if (!s.Write(__nBoosterUID_4, 13)) return false;
		if (!s.Write(__nBoosterUID_5, 14)) return false;
		if (!s.Write(__nBoosterUID_6, 15)) return false;

		return true;
	}

	/// <summary>
	/// Uses the same tag for each field as the binary Write. On a false return, fields before the
	/// failing tag already hold the new values while later fields keep their old ones.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__strLastRodID, 1)) return false;
		if (!s.Read(__strLastLureID, 3)) return false;
		if (!s.Read(__strLastLineID, 4)) return false;
		if (!s.Read(__nRodUID, 5)) return false;
		if (!s.Read(__nLureUID, 6)) return false;
		if (!s.Read(__nLineUID, 7)) return false;
		if (!s.Read(__nBoosterUID_1, 8)) return false;
		if (!s.Read(__nBoosterUID_2, 9)) return false;
		if (!s.Read(__nBoosterUID_3, 10)) return false;
		if (!s.Read(__strLastReelID, 11)) return false;
		if (!s.Read(__nReelUID, 12)) return false;
		if (!s.Read(__nBoosterUID_4, 13)) return false;
		if (!s.Read(__nBoosterUID_5, 14)) return false;
		if (!s.Read(__nBoosterUID_6, 15)) return false;

		return true;
	}

	/// <summary>
	/// JSON keys reuse the binary tag numbers, so m2 is absent here as well.
	/// </summary>
	public override void Write(JSONObject json)
	{
		// The lure goes under m3 because its binary tag is 3, not because it is the second field.
		json.SetField("m1", m_strLastRodID);
		json.SetField("m3", m_strLastLureID);
		json.SetField("m4", m_strLastLineID);
		json.SetField("m5", m_nRodUID);
		json.SetField("m6", m_nLureUID);
		json.SetField("m7", m_nLineUID);
		json.SetField("m8", m_nBoosterUID_1);
		json.SetField("m9", m_nBoosterUID_2);
		json.SetField("m10", m_nBoosterUID_3);
		json.SetField("m11", m_strLastReelID);
		json.SetField("m12", m_nReelUID);
		json.SetField("m13", m_nBoosterUID_4);
		json.SetField("m14", m_nBoosterUID_5);
		json.SetField("m15", m_nBoosterUID_6);
	}

	/// <summary>
	/// Every key is read without a type check; the keys must stay in step with Write, including the
	/// skipped m2.
	/// </summary>
	public override void Read(JSONObject json)
	{
		// Each accessor is taken as it stands, with no check that the key exists or has the
		// expected type.
		m_strLastRodID = json["m1"].str;
		m_strLastLureID = json["m3"].str;
		m_strLastLineID = json["m4"].str;
		// UIDs are read through .l and kept as 64-bit values; going through the int accessor would
		// truncate them.
		m_nRodUID = json["m5"].l;
		m_nLureUID = json["m6"].l;
		m_nLineUID = json["m7"].l;
		m_nBoosterUID_1 = json["m8"].l;
		m_nBoosterUID_2 = json["m9"].l;
		m_nBoosterUID_3 = json["m10"].l;
		// The reel ID sits among the UID reads but is a string, so it is read with .str to match
		// the string written under m11.
		m_strLastReelID = json["m11"].str;
		m_nReelUID = json["m12"].l;
		m_nBoosterUID_4 = json["m13"].l;
		m_nBoosterUID_5 = json["m14"].l;
		m_nBoosterUID_6 = json["m15"].l;
	}
}
