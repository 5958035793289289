/*
 * Defines the network messages for a fishing feature: a fish-book reward response, a fish-book
 * sync request and response, a daily mission request and response, and a daily mission reward
 * request. Every class derives from BProtocolBase and keeps each field in a BCrypt wrapper, with a
 * public property that reads and writes the wrapper's val. Each class offers the same set of
 * operations: Set copies another instance and then calls SetCrypt when IsCrypt is on; Write and
 * Read move fields through a binary stream in a fixed order with numbered tags; and the JSON pair
 * uses keys "m1" onward that match those tag numbers. Request classes also expose NewRes, which
 * builds their matching response type, and a ResFunc delegate that takes that response.
 */
using UnityEngine;

/// <summary>
/// Response that carries one reward result: a return code, an item (UID, ID, count, attribute,
/// upgrade level), gold and cash amounts, a new-mail flag and a reward item ID with its count.
/// </summary>
public class FishingResFishBookReward : BProtocolBase
{
	/// <summary>
	/// Return code value 301 is defined for this response; m_iReturnCode and ReturnCode() report
	/// whatever code was read, and nothing in this class compares against this constant.
	/// </summary>
	public const int ReturnCode_Fail_Data		= 301;

	/// <summary>
	/// Each value lives only inside its wrapper; the m_ properties below have no storage of their
	/// own, so reads and writes always go through .val.
	/// </summary>
	private BCryptInt		__iReturnCode				= new BCryptInt();
	private BCryptInt64		__nItemUID					= new BCryptInt64();	//아이템 UID
	private BCryptString	__strItemID					= new BCryptString();	//아이템 ID
	private BCryptInt		__iItemCount				= new BCryptInt();		//아이템 수량
	private BCryptString 	__strItemAttr				= new BCryptString();	//아이템 속성
	private BCryptInt		__iItemUpgrade				= new BCryptInt();		//아이템 강화수치
	private BCryptInt		__iAddGold					= new BCryptInt();		//획득한 재화 갯수
	private BCryptInt		__iAddCash					= new BCryptInt();		//획득한 유료재화 갯수
	private BCryptBool		__bNewMail					= new BCryptBool();		//새 우편물 도착?
	private BCryptString	__strRewardItemID			= new BCryptString();	//보상지급될 아이템 ID
	private BCryptInt		__iRewardItemCount			= new BCryptInt();		//보상지급될 아이템 갯수

	/// <summary>
	/// The enum member is cast to ushort, so its underlying value must fit 0–65535 to keep the
	/// packet ID unchanged.
	/// </summary>
	public static ushort PACKET_ID		{ get { return (ushort)BPACKET_ID.FishingResFishBookReward; } }

	public int				m_iReturnCode				{ get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	public long				m_nItemUID					{ get { return __nItemUID.val; } set { __nItemUID.val = value; } }
	public string			m_strItemID					{ get { return __strItemID.val; } set { __strItemID.val = value; } }
	public int				m_iItemCount				{ get { return __iItemCount.val; } set { __iItemCount.val = value; } }
	public string			m_strItemAttr				{ get { return __strItemAttr.val; } set { __strItemAttr.val = value; } }
	public int				m_iItemUpgrade				{ get { return __iItemUpgrade.val; } set { __iItemUpgrade.val = value; } }
	public int				m_iAddGold					{ get { return __iAddGold.val; } set { __iAddGold.val = value; } }
	public int				m_iAddCash					{ get { return __iAddCash.val; } set { __iAddCash.val = value; } }
	public bool				m_bNewMail					{ get { return __bNewMail.val; } set { __bNewMail.val = value; } }
	public string			m_strRewardItemID			{ get { return __strRewardItemID.val; } set { __strRewardItemID.val = value; } }
	public int				m_iRewardItemCount			{ get { return __iRewardItemCount.val; } set { __iRewardItemCount.val = value; } }

	public override ushort	PacketID()					{ return PACKET_ID; }
	/// <summary>
	/// Exposes the received return code through the base class, so code that only holds a
	/// BProtocolBase can still check the result.
	/// </summary>
	public override int		ReturnCode()				{ return m_iReturnCode; }

	/// <summary>
	/// Copies every field value from v through v's public properties, so v's wrappers are read
	/// through .val and are not shared with this instance.
	/// </summary>
	public void Set(FishingResFishBookReward v)
	{
		__iReturnCode.val				= v.m_iReturnCode;
		__nItemUID.val					= v.m_nItemUID;
		__strItemID.val					= v.m_strItemID;
		__iItemCount.val				= v.m_iItemCount;
		__strItemAttr.val				= v.m_strItemAttr;
		__iItemUpgrade.val				= v.m_iItemUpgrade;
		__iAddGold.val					= v.m_iAddGold;
		__iAddCash.val					= v.m_iAddCash;
		__bNewMail.val					= v.m_bNewMail;
		__strRewardItemID.val			= v.m_strRewardItemID;
		__iRewardItemCount.val			= v.m_iRewardItemCount;

		// SetCrypt runs only after all eleven assignments, so it acts on the newly copied values;
		// calling it before the copy would leave the later assignments outside it.
		if(IsCrypt)
			SetCrypt();
	}

	/// <summary>
	/// The base SetCrypt runs first, and then SetCrypt is called on every wrapper field; a field
	/// added to the class also needs a line here.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();

		__iReturnCode.SetCrypt();
		__nItemUID.SetCrypt();
		__strItemID.SetCrypt();
		__iItemCount.SetCrypt();
		__strItemAttr.SetCrypt();
		__iItemUpgrade.SetCrypt();
		__iAddGold.SetCrypt();
		__iAddCash.SetCrypt();
		__bNewMail.SetCrypt();
		__strRewardItemID.SetCrypt();
		__iRewardItemCount.SetCrypt();
	}

	/// <summary>
	/// Writes the fields in order with tags 1–11 and stops at the first failed write, so a false
	/// result can leave the stream holding only the earlier fields.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if( !s.Write(__iReturnCode, 1) )				return false;
		if( !s.Write(__nItemUID, 2) )					return false;
		if( !s.Write(__strItemID, 3) )					return false;
		if( !s.Write(__iItemCount, 4) )					return false;
		if( !s.Write(__strItemAttr, 5) )				return false;
		if( !s.Write(__iItemUpgrade, 6) )				return false;
		if( !s.Write(__iAddGold, 7) )					return false;
		if( !s.Write(__iAddCash, 8) )					return false;
		if( !s.Write(__bNewMail, 9) )					return false;
		if( !s.Write(__strRewardItemID, 10) )			return false;
		if( !s.Write(__iRewardItemCount, 11) )			return false;

		return true;
	}

	/// <summary>
	/// Reads in the same order and with the same tags as Write; on the first failure it returns
	/// false, so fields read before that point hold new values and the rest keep their old ones.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read(__iReturnCode, 1) )				return false;
		if( !s.Read(__nItemUID, 2) )					return false;
		if( !s.Read(__strItemID, 3) )					return false;
		if( !s.Read(__iItemCount, 4) )				return false;
		if( !s.Read(__strItemAttr, 5) )				return false;
		if( !s.Read(__iItemUpgrade, 6) )				return false;
		if( !s.Read(__iAddGold, 7) )					return false;
		if( !s.Read(__iAddCash, 8) )					return false;
		if( !s.Read(__bNewMail, 9) )					return false;
		if( !s.Read(__strRewardItemID, 10) )			return false;
		if( !s.Read(__iRewardItemCount, 11) )			return false;

		return true;
	}

	/// <summary>
	/// JSON key "mN" matches stream tag N, for example m_strRewardItemID is tag 10 in Write and key
	/// "m10" here.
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
		json.SetField("m9", m_bNewMail);
		json.SetField("m10", m_strRewardItemID);
		json.SetField("m11", m_iRewardItemCount);
	}

	/// <summary>
	/// Assigns through the properties, so each value goes into its wrapper; the accessor for each
	/// key (.i, .l, .str, .b) must match the property's type.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_iReturnCode			= json["m1"].i;
		m_nItemUID				= json["m2"].l;
		m_strItemID				= json["m3"].str;
		m_iItemCount			= json["m4"].i;
		m_strItemAttr			= json["m5"].str;
		m_iItemUpgrade			= json["m6"].i;
		m_iAddGold				= json["m7"].i;
		m_iAddCash				= json["m8"].i;
		m_bNewMail				= json["m9"].b;
		m_strRewardItemID		= json["m10"].str;
		m_iRewardItemCount		= json["m11"].i;
	}
}



/// <summary>
/// Request with no payload: both the stream and JSON forms are empty, so only the packet ID is
/// sent.
/// </summary>
public class FishingReqFishBookSync : BProtocolBase
{
	public static ushort PACKET_ID			{ get { return (ushort)BPACKET_ID.FishingReqFishBookSync; } }

	/// <summary>
	/// Each access creates a new FishingResFishBookSync, so the caller should keep the returned
	/// instance instead of reading the property again.
	/// </summary>
	public FishingResFishBookSync NewRes	{ get { return new FishingResFishBookSync();				} }
	/// <summary>
	/// Callback shape for handling the matching FishingResFishBookSync.
	/// </summary>
	public delegate void ResFunc(FishingResFishBookSync res);

	public override ushort	PacketID()			{ return PACKET_ID; }

	/// <summary>
	/// There are no fields to copy from v, so Set only applies SetCrypt when IsCrypt is on.
	/// </summary>
	public void Set(FishingReqFishBookSync v)
	{
		if(IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
	}

	/// <summary>
	/// Returns true without writing anything, because the request has no body fields.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		return true;
	}

	public override bool Read(BProtocolStreamRead s) 
	{
		return true;
	}

	public override void Write(JSONObject json)
	{
	}

	public override void Read(JSONObject json)
	{
	}
}

/// <summary>
/// Response that carries a return code and a list of FishingKeyValue entries for the fish book.
/// </summary>
public class FishingResFishBookSync : BProtocolBase
{
	private BCryptInt					__iReturnCode			= new BCryptInt();
	/// <summary>
	/// The list object is created once here and never reassigned; Set and both Read methods fill
	/// this same instance.
	/// </summary>
	private BCryptList<FishingKeyValue>	__listFishbook			= new BCryptList<FishingKeyValue>();

	public static ushort				PACKET_ID				{ get { return (ushort)BPACKET_ID.FishingResFishBookSync; } }
	public int							m_iReturnCode			{ get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	/// <summary>
	/// Getter only, so callers get the live list and change it in place rather than replacing it.
	/// </summary>
	public BCryptList<FishingKeyValue>	m_listFishbook			{ get { return __listFishbook; } }

	public override ushort	PacketID()						{ return PACKET_ID; }
	public override int		ReturnCode()					{ return m_iReturnCode; }

	public void Set(FishingResFishBookSync v)
	{
		__iReturnCode.val			= v.m_iReturnCode;
		// Calls Set on this instance's own list instead of taking v's list reference, so the two
		// responses keep separate list objects.
		__listFishbook.Set(v.m_listFishbook);

		if(IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();

		__iReturnCode.SetCrypt();
		// The list has its own SetCrypt call next to the return code's.
		__listFishbook.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if( !s.Write(__iReturnCode, 1) )						return false;
		// The list is written as one array under tag 2 with WriteArray<FishingKeyValue>, which
		// sits after the tag-1 return code.
		if( !s.WriteArray<FishingKeyValue>(m_listFishbook, 2) )	return false;

		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read(__iReturnCode, 1) )							return false;
		// ReadArray fills the existing m_listFishbook under tag 2, so reading must follow the same
		// tag order as Write.
		if( !s.ReadArray<FishingKeyValue>(m_listFishbook, 2) )	return false;

		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);

		// Builds a JSON array with one object per entry, and each FishingKeyValue writes its own
		// fields; an empty list still produces an empty array under "m2".
		JSONObject jsonWinnerList = JSONObject.arr;
		foreach(var inst in m_listFishbook)
		{
			var jsonTmp = JSONObject.obj;
			inst.Write(jsonTmp);
			jsonWinnerList.Add(jsonTmp);
		}
		json.SetField("m2", jsonWinnerList);
	}

	public override void Read(JSONObject json)
	{
		m_iReturnCode		= json["m1"].i;
		// If "m2" is not an array, the list is left exactly as it was.
		if( json["m2"].type == JSONObject.Type.ARRAY)
		{
			JSONObject jsonWinnerList = json["m2"];
			// Entries are appended with Add, so any entries already in m_listFishbook stay in
			// front of the ones read here.
			foreach(var inst in jsonWinnerList.list)
			{
				// An element that is not a JSON object is skipped, and it is logged as an error
				// only when D.L is true, so one bad element does not stop the rest from loading.
				if( inst.type != JSONObject.Type.OBJECT)
				{
					if(D.L) Debug.LogError("json is not object,"+inst.type );
					continue;
				}

				// A new FishingKeyValue is made for each element so that every list entry is a
				// separate object.
				FishingKeyValue		tmp = new FishingKeyValue();
				tmp.Read(inst);
				m_listFishbook.Add(tmp);
			}
		}
	}
}
	
/// <summary>
/// Request with no payload for the daily mission state; its answer is FishingResDailyMission.
/// </summary>
public class FishingReqDailyMission : BProtocolBase
{
	public static ushort PACKET_ID			{ get { return (ushort)BPACKET_ID.FishingReqDailyMission; } }

	/// <summary>
	/// Returns a new FishingResDailyMission on every access.
	/// </summary>
	public FishingResDailyMission NewRes	{ get { return new FishingResDailyMission();				} }
	public delegate void ResFunc(FishingResDailyMission res);

	public override ushort	PacketID()			{ return PACKET_ID; }

	public void Set(FishingReqDailyMission v)
	{
		if(IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		return true;
	}

	public override bool Read(BProtocolStreamRead s) 
	{
		return true;
	}

	public override void Write(JSONObject json)
	{
	}

	public override void Read(JSONObject json)
	{
	}
}

/// <summary>
/// Response with the daily mission state: return code, success count, event day, seven progress
/// values, seven reward flags, two remaining-time counters, a data version string and an enter
/// level, 21 fields in all.
/// </summary>
public class FishingResDailyMission : BProtocolBase
{
	private BCryptInt		__iReturnCode				= new BCryptInt();
	private BCryptInt		__iSuccessCnt				= new BCryptInt();
	private BCryptInt		__iEventDay					= new BCryptInt();
	/// <summary>
	/// The progress fields 1–7 use stream tags and JSON keys 4–10 in order, so Progress n maps to
	/// tag n+3.
	/// </summary>
	private BCryptInt		__iProgress1				= new BCryptInt();
	private BCryptInt		__iProgress2				= new BCryptInt();
	private BCryptInt		__iProgress3				= new BCryptInt();
	private BCryptInt		__iProgress4				= new BCryptInt();
	private BCryptInt		__iProgress5				= new BCryptInt();
	private BCryptInt		__iProgress6				= new BCryptInt();
	private BCryptInt		__iProgress7				= new BCryptInt();
	/// <summary>
	/// The reward flags 1–7 use tags 11–17, so Reward n maps to tag n+10; for example Reward7 is
	/// tag 17 and key "m17".
	/// </summary>
	private BCryptBool		__bReward1					= new BCryptBool();
	private BCryptBool		__bReward2					= new BCryptBool();
	private BCryptBool		__bReward3					= new BCryptBool();
	private BCryptBool		__bReward4					= new BCryptBool();
	private BCryptBool		__bReward5					= new BCryptBool();
	private BCryptBool		__bReward6					= new BCryptBool();
	private BCryptBool		__bReward7					= new BCryptBool();
	/// <summary>
	/// These fields come after the reward flags, on tags 18–21, with m_strDataVersion as the only
	/// string in the message.
	/// </summary>
	private BCryptInt		__iLeftResetTime			= new BCryptInt();
	private BCryptInt		__iLeftEndEventDay			= new BCryptInt();
	private BCryptString	__strDataVersion			= new BCryptString();
	private BCryptInt		__iEnterLevel				= new BCryptInt();

	public static ushort	PACKET_ID					{ get { return (ushort)BPACKET_ID.FishingResDailyMission; } }
	public int				m_iReturnCode				{ get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	public int				m_iSuccessCnt				{ get { return __iSuccessCnt.val; } set { __iSuccessCnt.val = value; } }
	public int				m_iEventDay					{ get { return __iEventDay.val; } set { __iEventDay.val = value; } }
	public int				m_iProgress1				{ get { return __iProgress1.val; } set { __iProgress1.val = value; } }
	public int				m_iProgress2				{ get { return __iProgress2.val; } set { __iProgress2.val = value; } }
	public int				m_iProgress3				{ get { return __iProgress3.val; } set { __iProgress3.val = value; } }
	public int				m_iProgress4				{ get { return __iProgress4.val; } set { __iProgress4.val = value; } }
	public int				m_iProgress5				{ get { return __iProgress5.val; } set { __iProgress5.val = value; } }
	public int				m_iProgress6				{ get { return __iProgress6.val; } set { __iProgress6.val = value; } }
	public int				m_iProgress7				{ get { return __iProgress7.val; } set { __iProgress7.val = value; } }
	public bool				m_bReward1					{ get { return __bReward1.val; } set { __bReward1.val = value; } }
	public bool				m_bReward2					{ get { return __bReward2.val; } set { __bReward2.val = value; } }
	public bool				m_bReward3					{ get { return __bReward3.val; } set { __bReward3.val = value; } }
	public bool				m_bReward4					{ get { return __bReward4.val; } set { __bReward4.val = value; } }
	public bool				m_bReward5					{ get { return __bReward5.val; } set { __bReward5.val = value; } }
	public bool				m_bReward6					{ get { return __bReward6.val; } set { __bReward6.val = value; } }
	public bool				m_bReward7					{ get { return __bReward7.val; } set { __bReward7.val = value; } }
	public int				m_iLeftResetTime			{ get { return __iLeftResetTime.val; } set { __iLeftResetTime.val = value; } }
	public int				m_iLeftEndEventDay			{ get { return __iLeftEndEventDay.val; } set { __iLeftEndEventDay.val = value; } }
	public string			m_strDataVersion			{ get { return __strDataVersion.val; } set { __strDataVersion.val = value; } }
	public int				m_iEnterLevel				{ get { return __iEnterLevel.val; } set { __iEnterLevel.val = value; } }

	public override ushort	PacketID()					{ return PACKET_ID; }
	public override int		ReturnCode()				{ return m_iReturnCode; }

	/// <summary>
	/// Copies all 21 values from v first and only then applies SetCrypt when IsCrypt is on, so the
	/// copied values are the ones it acts on.
	/// </summary>
	public void Set(FishingResDailyMission v)
	{
		__iReturnCode.val = v.m_iReturnCode;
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
		__iLeftResetTime.val = v.m_iLeftResetTime;
		__iLeftEndEventDay.val = v.m_iLeftEndEventDay;
		__strDataVersion.val = v.m_strDataVersion;
		__iEnterLevel.val = v.m_iEnterLevel;

		if(IsCrypt)
			SetCrypt();
	}

	/// <summary>
	/// A field added to this class needs a SetCrypt line here as well as lines in Set, Write, Read
	/// and both JSON methods.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();

		__iReturnCode.SetCrypt();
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
		__iLeftResetTime.SetCrypt();
		__iLeftEndEventDay.SetCrypt();
		__strDataVersion.SetCrypt();
		__iEnterLevel.SetCrypt();
	}

	/// <summary>
	/// Writes all 21 fields with tags 1–21 in declaration order; the first failed write returns
	/// false and the fields after it are not written.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if( !s.Write(__iReturnCode, 1) )				return false;
		if( !s.Write(__iSuccessCnt, 2) )				return false;
		if( !s.Write(__iEventDay, 3) )				return false;
		if( !s.Write(__iProgress1, 4) )				return false;
		if( !s.Write(__iProgress2, 5) )				return false;
		if( !s.Write(__iProgress3, 6) )				return false;
		if( !s.Write(__iProgress4, 7) )				return false;
		if( !s.Write(__iProgress5, 8) )				return false;
		if( !s.Write(__iProgress6, 9) )				return false;
		if( !s.Write(__iProgress7, 10) )				return false;
		if( !s.Write(__bReward1, 11) )				return false;
		if( !s.Write(__bReward2, 12) )				return false;
		if( !s.Write(__bReward3, 13) )				return false;
		if( !s.Write(__bReward4, 14) )				return false;
		if( !s.Write(__bReward5, 15) )				return false;
		if( !s.Write(__bReward6, 16) )				return false;
		if( !s.Write(__bReward7, 17) )				return false;
		if( !s.Write(__iLeftResetTime, 18) )			return false;
		if( !s.Write(__iLeftEndEventDay, 19) )		return false;
		if( !s.Write(__strDataVersion, 20) )			return false;
		if( !s.Write(__iEnterLevel, 21) )			return false;

		return true;
	}

	/// <summary>
	/// Mirrors Write field by field; a failure partway leaves the fields before it updated and the
	/// fields after it unchanged.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read(__iReturnCode, 1) )				return false;
		if( !s.Read(__iSuccessCnt, 2) )				return false;
		if( !s.Read(__iEventDay, 3) )					return false;
		if( !s.Read(__iProgress1, 4) )				return false;
		if( !s.Read(__iProgress2, 5) )				return false;
		if( !s.Read(__iProgress3, 6) )				return false;
		if( !s.Read(__iProgress4, 7) )				return false;
		if( !s.Read(__iProgress5, 8) )				return false;
		if( !s.Read(__iProgress6, 9) )				return false;
		if( !s.Read(__iProgress7, 10) )				return false;
		if( !s.Read(__bReward1, 11) )					return false;
		if( !s.Read(__bReward2, 12) )					return false;
		if( !s.Read(__bReward3, 13) )					return false;
		if( !s.Read(__bReward4, 14) )					return false;
		if( !s.Read(__bReward5, 15) )					return false;
		if( !s.Read(__bReward6, 16) )					return false;
		if( !s.Read(__bReward7, 17) )					return false;
		if( !s.Read(__iLeftResetTime, 18) )			return false;
		if( !s.Read(__iLeftEndEventDay, 19) )			return false;
		if( !s.Read(__strDataVersion, 20) )			return false;
		if( !s.Read(__iEnterLevel, 21) )				return false;

		return true;
	}

	/// <summary>
	/// Key numbers repeat the stream tags, so "m1" to "m21" follow the same order as Write.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_iSuccessCnt);
		json.SetField("m3", m_iEventDay);
		json.SetField("m4", m_iProgress1);
		json.SetField("m5", m_iProgress2);
		json.SetField("m6", m_iProgress3);
		json.SetField("m7", m_iProgress4);
		json.SetField("m8", m_iProgress5);
		json.SetField("m9", m_iProgress6);
		json.SetField("m10", m_iProgress7);
		json.SetField("m11", m_bReward1);
		json.SetField("m12", m_bReward2);
		json.SetField("m13", m_bReward3);
		json.SetField("m14", m_bReward4);
		json.SetField("m15", m_bReward5);
		json.SetField("m16", m_bReward6);
		json.SetField("m17", m_bReward7);
		json.SetField("m18", m_iLeftResetTime);
		json.SetField("m19", m_iLeftEndEventDay);
		json.SetField("m20", m_strDataVersion);
		json.SetField("m21", m_iEnterLevel);
	}

	/// <summary>
	/// Progress values and counters are read with .i, the reward flags with .b and the data version
	/// with .str, matching each property's type.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_iReturnCode				= json["m1"].i;
		m_iSuccessCnt				= json["m2"].i;
		m_iEventDay				= json["m3"].i;
		m_iProgress1				= json["m4"].i;
		m_iProgress2				= json["m5"].i;
		m_iProgress3				= json["m6"].i;
		m_iProgress4				= json["m7"].i;
		m_iProgress5				= json["m8"].i;
		m_iProgress6				= json["m9"].i;
		m_iProgress7				= json["m10"].i;
		m_bReward1					= json["m11"].b;
		m_bReward2					= json["m12"].b;
		m_bReward3					= json["m13"].b;
		m_bReward4					= json["m14"].b;
		m_bReward5					= json["m15"].b;
		m_bReward6					= json["m16"].b;
		m_bReward7					= json["m17"].b;
		m_iLeftResetTime			= json["m18"].i;
		m_iLeftEndEventDay			= json["m19"].i;
		m_strDataVersion			= json["m20"].str;
		m_iEnterLevel				= json["m21"].i;
	}
}

/// <summary>
/// Request that sends an event day and a success count, in that order, with tag 1 for the event day
/// and tag 2 for the success count; its answer is FishingResDailyMissionReward.
/// </summary>
public class FishingReqDailyMissionReward : BProtocolBase
{
	private BCryptInt		__iEventDay	= new BCryptInt();
	private BCryptInt		__iSuccessCnt	= new BCryptInt();

	public static ushort PACKET_ID			{ get { return (ushort)BPACKET_ID.FishingReqDailyMissionReward; } }
	/// <summary>
	/// Each access builds a new FishingResDailyMissionReward.
	/// </summary>
	public FishingResDailyMissionReward NewRes	{ get { return new FishingResDailyMissionReward();				} }
	public delegate void ResFunc(FishingResDailyMissionReward res);
	public int				m_iEventDay					{ get { return __iEventDay.val; } set { __iEventDay.val = value; } }
	public int				m_iSuccessCnt				{ get { return __iSuccessCnt.val; } set { __iSuccessCnt.val = value; } }

	public override ushort	PacketID()					{ return PACKET_ID; }

	/// <summary>
	/// Copies both values and then applies SetCrypt when IsCrypt is on, the same order the response
	/// classes use.
	/// </summary>
	public void Set(FishingReqDailyMissionReward v)
	{
		__iEventDay.val = v.m_iEventDay;
		__iSuccessCnt.val = v.m_iSuccessCnt;

		if(IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();

		__iEventDay.SetCrypt();
		__iSuccessCnt.SetCrypt();
	}

	/// <summary>
	/// Event day goes first and success count second; a failed first write returns false before the
	/// success count is written.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if( !s.Write(__iEventDay, 1) )				return false;
		if( !s.Write(__iSuccessCnt, 2) )				return false;

		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read(__iEventDay, 1) )					return false;
		if( !s.Read(__iSuccessCnt, 2) )				return false;

		return true;
	}

	/// <summary>
	/// JSON keys follow the stream tags, with "m1" for the event day and "m2" for the success
	/// count.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iEventDay);
		json.SetField("m2", m_iSuccessCnt);
	}

	public override void Read(JSONObject json)
	{
		m_iEventDay				= json["m1"].i;
		m_iSuccessCnt				= json["m2"].i;
	}
}
