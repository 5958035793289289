/// <summary>
/// One fish kept in an aquarium (personal or guild), as the server sends it in the aquarium lists
/// and sale results. Fields 1 to 17 in the order below, the same in the stream and in JSON ("m1"...).
/// </summary>
public class FishingAquaFish : BProtocolBase
{
	/// <summary>
	/// Every public property in this class reads and writes only through the val member of its
	/// private wrapper field, so the property holds no state of its own. The constructor creates
	/// all the wrapper objects, so the getters do not dereference null on a fresh instance.
	/// </summary>
	private BCryptInt64 __nAquaFishUID;
	/// <summary>UID of the fish in the aquarium</summary>
	public long m_nAquaFishUID { get { return __nAquaFishUID.val; } set { __nAquaFishUID.val = value; } }
	private BCryptString __strAquariumID;
	public string m_strAquariumID { get { return __strAquariumID.val; } set { __strAquariumID.val = value; } }
	private BCryptString __strFishID;
	public string m_strFishID { get { return __strFishID.val; } set { __strFishID.val = value; } }
	private BCryptString __strMapID;
	/// <summary>map the fish was caught on</summary>
	public string m_strMapID { get { return __strMapID.val; } set { __strMapID.val = value; } }
	private BCryptFloat __fFishLength;
	public float m_fFishLength { get { return __fFishLength.val; } set { __fFishLength.val = value; } }
	private BCryptInt __iFishGrade;
	public int m_iFishGrade { get { return __iFishGrade.val; } set { __iFishGrade.val = value; } }
	private BCryptInt __iFishGold;
	/// <summary>sale price</summary>
	public int m_iFishGold { get { return __iFishGold.val; } set { __iFishGold.val = value; } }
	private BCryptString __strDate;
	/// <summary>catch date</summary>
	public string m_strDate { get { return __strDate.val; } set { __strDate.val = value; } }
	private BCryptString __strFishMoveDate;
	/// <summary>date the fish was put in the aquarium; growth counts from here</summary>
	public string m_strFishMoveDate { get { return __strFishMoveDate.val; } set { __strFishMoveDate.val = value; } }
	private BCryptInt __iTotalGrowTime;
	/// <summary>grown seconds up to strFishMoveDate</summary>
	public int m_iTotalGrowTime { get { return __iTotalGrowTime.val; } set { __iTotalGrowTime.val = value; } }
	private BCryptInt __iTotalGrowGold;
	/// <summary>gold added by growth</summary>
	public int m_iTotalGrowGold { get { return __iTotalGrowGold.val; } set { __iTotalGrowGold.val = value; } }
	/// <summary>
	/// Fields 12 to 17 are plain bools on both paths. They use stream tags 12 to 17 and JSON keys
	/// "m12" to "m17", and the JSON read takes them with the .b accessor.
	/// </summary>
	private BCryptBool __bBoosterGold;
	public bool m_bBoosterGold { get { return __bBoosterGold.val; } set { __bBoosterGold.val = value; } }
	private BCryptBool __bStampNewFish;
	public bool m_bStampNewFish { get { return __bStampNewFish.val; } set { __bStampNewFish.val = value; } }
	private BCryptBool __bStampNewRecord;
	public bool m_bStampNewRecord { get { return __bStampNewRecord.val; } set { __bStampNewRecord.val = value; } }
	private BCryptBool __bStampBigFish;
	public bool m_bStampBigFish { get { return __bStampBigFish.val; } set { __bStampBigFish.val = value; } }
	private BCryptBool __bStampBoss;
	public bool m_bStampBoss { get { return __bStampBoss.val; } set { __bStampBoss.val = value; } }
	private BCryptBool __bStampSpecial;
	public bool m_bStampSpecial { get { return __bStampSpecial.val; } set { __bStampSpecial.val = value; } }

	/// <summary>
	/// Creates one wrapper per field, 17 in all. To add a field, create its wrapper here and add it
	/// to SetCrypt. Also add it to both stream methods with the next free tag (18) and to both JSON
	/// methods with key "m18", or one of those paths will leave it out.
	/// </summary>
	public FishingAquaFish()
	{
		__nAquaFishUID = new BCryptInt64();
		__strAquariumID = new BCryptString();
		__strFishID = new BCryptString();
		__strMapID = new BCryptString();
		__fFishLength = new BCryptFloat();
		__iFishGrade = new BCryptInt();
		__iFishGold = new BCryptInt();
		__strDate = new BCryptString();
		__strFishMoveDate = new BCryptString();
		__iTotalGrowTime = new BCryptInt();
		__iTotalGrowGold = new BCryptInt();
		__bBoosterGold = new BCryptBool();
		__bStampNewFish = new BCryptBool();
		__bStampNewRecord = new BCryptBool();
		__bStampBigFish = new BCryptBool();
		__bStampBoss = new BCryptBool();
		__bStampSpecial = new BCryptBool();
	}

	/// <summary>
	/// Returns the fixed value 0 for this class, whatever its fields hold.
	/// </summary>
	public override ushort PacketID() { return 0; }

	/// <summary>
	/// Calls the base version first, then SetCrypt on each of the 17 wrappers, in the same order
	/// the fields are declared and serialized.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		__nAquaFishUID.SetCrypt();
		__strAquariumID.SetCrypt();
		__strFishID.SetCrypt();
		__strMapID.SetCrypt();
		__fFishLength.SetCrypt();
		__iFishGrade.SetCrypt();
		__iFishGold.SetCrypt();
		__strDate.SetCrypt();
		__strFishMoveDate.SetCrypt();
		__iTotalGrowTime.SetCrypt();
		__iTotalGrowGold.SetCrypt();
		__bBoosterGold.SetCrypt();
		__bStampNewFish.SetCrypt();
		__bStampNewRecord.SetCrypt();
		__bStampBigFish.SetCrypt();
		__bStampBoss.SetCrypt();
		__bStampSpecial.SetCrypt();
	}

	/// <summary>
	/// Writes the fields with tags 1 to 17 in declaration order and returns false as soon as one
	/// write fails. The fields after the failed one are not written, and the caller gets only
	/// false, not the tag that failed.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__nAquaFishUID, 1))			return false;
		if (!s.Write(__strAquariumID, 2))			return false;
		if (!s.Write(__strFishID, 3))			return false;
		if (!s.Write(__strMapID, 4))			return false;
		if (!s.Write(__fFishLength, 5))			return false;
		if (!s.Write(__iFishGrade, 6))			return false;
		if (!s.Write(__iFishGold, 7))			return false;
		if (!s.Write(__strDate, 8))			return false;
		if (!s.Write(__strFishMoveDate, 9))			return false;
		if (!s.Write(__iTotalGrowTime, 10))			return false;
		if (!s.Write(__iTotalGrowGold, 11))			return false;
		if (!s.Write(__bBoosterGold, 12))			return false;
		if (!s.Write(__bStampNewFish, 13))			return false;
		if (!s.Write(__bStampNewRecord, 14))			return false;
		if (!s.Write(__bStampBigFish, 15))			return false;
		if (!s.Write(__bStampBoss, 16))			return false;
		if (!s.Write(__bStampSpecial, 17))			return false;
		return true;
	}
	/// <summary>
	/// Reads tags 1 to 17 in the same order as Write, and each field's tag must match the one Write
	/// uses for it. On the first failed read it returns false at once. The fields before it hold
	/// newly read values, while it and the fields after it keep whatever they held before, so an
	/// object reused after a failed Read can mix old and new data.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__nAquaFishUID, 1))			return false;
		if (!s.Read(__strAquariumID, 2))			return false;
		if (!s.Read(__strFishID, 3))			return false;
		if (!s.Read(__strMapID, 4))			return false;
		if (!s.Read(__fFishLength, 5))			return false;
		if (!s.Read(__iFishGrade, 6))			return false;
		if (!s.Read(__iFishGold, 7))			return false;
		if (!s.Read(__strDate, 8))			return false;
		if (!s.Read(__strFishMoveDate, 9))			return false;
		if (!s.Read(__iTotalGrowTime, 10))			return false;
		if (!s.Read(__iTotalGrowGold, 11))			return false;
		if (!s.Read(__bBoosterGold, 12))			return false;
		if (!s.Read(__bStampNewFish, 13))			return false;
		if (!s.Read(__bStampNewRecord, 14))			return false;
		if (!s.Read(__bStampBigFish, 15))			return false;
		if (!s.Read(__bStampBoss, 16))			return false;
		if (!s.Read(__bStampSpecial, 17))			return false;
		return true;
	}
	/// <summary>
	/// Each key is "m" plus the field's stream tag; for example, m_iFishGold is tag 7 and key "m7".
	/// The values come from the public properties, so they are the current wrapper values.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nAquaFishUID);
		json.SetField("m2", m_strAquariumID);
		json.SetField("m3", m_strFishID);
		json.SetField("m4", m_strMapID);
		json.SetField("m5", m_fFishLength);
		json.SetField("m6", m_iFishGrade);
		json.SetField("m7", m_iFishGold);
		json.SetField("m8", m_strDate);
		json.SetField("m9", m_strFishMoveDate);
		json.SetField("m10", m_iTotalGrowTime);
		json.SetField("m11", m_iTotalGrowGold);
		json.SetField("m12", m_bBoosterGold);
		json.SetField("m13", m_bStampNewFish);
		json.SetField("m14", m_bStampNewRecord);
		json.SetField("m15", m_bStampBigFish);
		json.SetField("m16", m_bStampBoss);
		json.SetField("m17", m_bStampSpecial);
	}
	/// <summary>
	/// Assigns back through the setters, so each value lands in its wrapper. The UID under "m1" is
	/// taken with the .l accessor, and "m5" is cast to float. The accessor used for each key here
	/// must match the type that Write(JSONObject) stores under it.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_nAquaFishUID = json["m1"].l;
		m_strAquariumID = json["m2"].str;
		m_strFishID = json["m3"].str;
		m_strMapID = json["m4"].str;
		m_fFishLength = (float)json["m5"].f;
		m_iFishGrade = json["m6"].i;
		m_iFishGold = json["m7"].i;
		m_strDate = json["m8"].str;
		m_strFishMoveDate = json["m9"].str;
		m_iTotalGrowTime = json["m10"].i;
		m_iTotalGrowGold = json["m11"].i;
		m_bBoosterGold = json["m12"].b;
		m_bStampNewFish = json["m13"].b;
		m_bStampNewRecord = json["m14"].b;
		m_bStampBigFish = json["m15"].b;
		m_bStampBoss = json["m16"].b;
		m_bStampSpecial = json["m17"].b;
	}
}
