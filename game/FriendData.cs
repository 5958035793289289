/*
 * Holds five data records built on BProtocolBase, each keeping every field in a BCrypt wrapper and
 * exposing it through a property that reads and writes only the wrapper's val. Every class follows
 * the same cycle. The constructor creates all wrappers. Set copies another instance field by
 * field. SetCrypt calls the base and then each wrapper. Paired Write and Read methods move the
 * fields through a binary stream by numeric tag, or through a JSONObject under the key "m" plus
 * that same tag. Nested EquipSocketItemInfo members belong to their parent and are filled in
 * place, never replaced. In each class, Write and Read list identical tags and types, so a change
 * to one must be mirrored in the other.
 */
using UnityEngine;

/// <summary>
/// A friend entry combining two ids, level, three remaining-time counters, a state code, points,
/// tier, guild name, hub id and a nested main pearl; PacketID returns 0 here, as in every record of
/// this file.
/// </summary>
public class FishingFriendV4Server : BProtocolBase
{
	/// <summary>
	/// Named state codes: 1 to 3 form a run, while State_PearlRent stands apart at 100.
	/// </summary>
	public const int State_Friend		= 1;
	public const int State_Req			= 2;
	public const int State_Res			= 3;
	public const int State_PearlRent	= 100;
	
	/// <summary>
	/// Each private wrapper backs the public property on the next line; the property touches only
	/// wrapper.val, so outside code never holds the wrapper itself.
	/// </summary>
	private BCryptInt64 __nHubUID;
	public long m_nHubUID { get { return __nHubUID.val; } set { __nHubUID.val = value; } }
	
	private BCryptInt64 __nUserUID;
	public long m_nUserUID { get { return __nUserUID.val; } set { __nUserUID.val = value; } }
	
	private BCryptInt __iLevel;
	public int m_iLevel { get { return __iLevel.val; } set { __iLevel.val = value; } }
	
	private BCryptInt __iLeftTimeLastLogin;
	public int m_iLeftTimeLastLogin { get { return __iLeftTimeLastLogin.val; } set { __iLeftTimeLastLogin.val = value; } }
	
	private BCryptInt __iLeftTimeLastEnergySend;
	public int m_iLeftTimeLastEnergySend { get { return __iLeftTimeLastEnergySend.val; } set { __iLeftTimeLastEnergySend.val = value; } }
	
	private BCryptInt __iState;
	public int m_iState { get { return __iState.val; } set { __iState.val = value; } }
	
	private BCryptInt __iLeftTimeLastRentalPearl;
	public int m_iLeftTimeLastRentalPearl { get { return __iLeftTimeLastRentalPearl.val; } set { __iLeftTimeLastRentalPearl.val = value; } }
	
	private BCryptInt __iPoint;
	public int m_iPoint { get { return __iPoint.val; } set { __iPoint.val = value; } }
	
	/// <summary>
	/// Unlike the scalar fields, the pearl has a getter only, so its contents change through
	/// m_mainPearl_Set, Set or the Read methods, never by swapping the instance; references
	/// obtained earlier stay attached to this friend.
	/// </summary>
	private EquipSocketItemInfo __mainPearl;
	public EquipSocketItemInfo m_mainPearl { get { return __mainPearl; } }
	
	private BCryptString __strGuildName;
	public string m_strGuildName { get { return __strGuildName.val; } set { __strGuildName.val = value; } }
	
	private BCryptString __strHubID;
	public string m_strHubID { get { return __strHubID.val; } set { __strHubID.val = value; } }
	
	private BCryptInt __iTier;
	public int m_iTier { get { return __iTier.val; } set { __iTier.val = value; } }
	
	/// <summary>
	/// Every wrapper and the nested pearl are created here because the properties dereference them
	/// without null checks; a field left out of this list would throw on its first access.
	/// </summary>
	public FishingFriendV4Server()
	{
		__nHubUID = new BCryptInt64();
		__nUserUID = new BCryptInt64();
		__iLevel = new BCryptInt();
		__iLeftTimeLastLogin = new BCryptInt();
		__iLeftTimeLastEnergySend = new BCryptInt();
		__iState = new BCryptInt();
		__iLeftTimeLastRentalPearl = new BCryptInt();
		__iPoint = new BCryptInt();
		__mainPearl = new EquipSocketItemInfo();
		__strGuildName = new BCryptString();
		__strHubID = new BCryptString();
		__iTier = new BCryptInt();
	}
	
	public override ushort PacketID() { return 0; }
	
	/// <summary>
	/// Copies another friend through the source's public getters, so values pass as plain longs,
	/// ints and strings, and the pearl is copied by its own Set into the existing instance rather
	/// than by sharing v's pearl.
	/// </summary>
	public void Set(FishingFriendV4Server v)
	{
		__nHubUID.val =  v.m_nHubUID;
		__nUserUID.val =  v.m_nUserUID;
		__iLevel.val =  v.m_iLevel;
		__iLeftTimeLastLogin.val =  v.m_iLeftTimeLastLogin;
		__iLeftTimeLastEnergySend.val =  v.m_iLeftTimeLastEnergySend;
		__iState.val =  v.m_iState;
		__iLeftTimeLastRentalPearl.val =  v.m_iLeftTimeLastRentalPearl;
		__iPoint.val =  v.m_iPoint;
		__mainPearl.Set(v.m_mainPearl);
		__strGuildName.val =  v.m_strGuildName;
		__strHubID.val =  v.m_strHubID;
		__iTier.val =  v.m_iTier;
		
		// SetCrypt runs only after all fields hold their new values, so it covers the copied data;
		// when IsCrypt is false the copy ends without it.
		if (IsCrypt)
			SetCrypt();
	}
	
	/// <summary>
	/// Replaces the pearl's contents, not the pearl object; unlike Set, this path does not call
	/// SetCrypt afterwards.
	/// </summary>
	public void m_mainPearl_Set(EquipSocketItemInfo v) { __mainPearl.Set(v); }
	
	/// <summary>
	/// Calls the base first, then each wrapper and the pearl in declaration order; a newly added
	/// field must also be listed here or this step skips it.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		
		__nHubUID.SetCrypt();
		__nUserUID.SetCrypt();
		__iLevel.SetCrypt();
		__iLeftTimeLastLogin.SetCrypt();
		__iLeftTimeLastEnergySend.SetCrypt();
		__iState.SetCrypt();
		__iLeftTimeLastRentalPearl.SetCrypt();
		__iPoint.SetCrypt();
		__mainPearl.SetCrypt();
		__strGuildName.SetCrypt();
		__strHubID.SetCrypt();
		__iTier.SetCrypt();
	}
	
	/// <summary>
	/// Writes tags 1 to 9 and then 11 to 13, so tag 10 is not used by this record; the pearl goes
	/// out as a nested record at tag 9. The first write that returns false ends the method at once,
	/// and the fields after it are not written.
	/// </summary>
	public override bool	Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__nHubUID, 1)) return false;
		if (!s.Write(__nUserUID, 2)) return false;
		if (!s.Write(__iLevel, 3)) return false;
		if (!s.Write(__iLeftTimeLastLogin, 4)) return false;
		if (!s.Write(__iLeftTimeLastEnergySend, 5)) return false;
		if (!s.Write(__iState, 6)) return false;
		if (!s.Write(__iLeftTimeLastRentalPearl, 7)) return false;
		if (!s.Write(__iPoint, 8)) return false;
		if (!s.WriteClass<EquipSocketItemInfo>(m_mainPearl, 9)) return false;
		if (!s.Write(__strGuildName, 11)) return false;
		if (!s.Write(__strHubID, 12)) return false;
		if (!s.Write(__iTier, 13)) return false;
		return true;
	}
	
	/// <summary>
	/// Mirrors Write tag for tag, reading straight into the existing wrappers and the existing
	/// pearl; on the first false it returns, leaving earlier fields updated and later ones holding
	/// their previous values.
	/// </summary>
	public override bool	Read(BProtocolStreamRead s)
	{
		if (!s.Read(__nHubUID, 1)) return false;
		if (!s.Read(__nUserUID, 2)) return false;
		if (!s.Read(__iLevel, 3)) return false;
		if (!s.Read(__iLeftTimeLastLogin, 4)) return false;
		if (!s.Read(__iLeftTimeLastEnergySend, 5)) return false;
		if (!s.Read(__iState, 6)) return false;
		if (!s.Read(__iLeftTimeLastRentalPearl, 7)) return false;
		if (!s.Read(__iPoint, 8)) return false;
		if (!s.ReadClass<EquipSocketItemInfo>(m_mainPearl, 9)) return false;
		if (!s.Read(__strGuildName, 11)) return false;
		if (!s.Read(__strHubID, 12)) return false;
		if (!s.Read(__iTier, 13)) return false;
		return true;
	}
	
	/// <summary>
	/// Keys are "m" plus the binary tag, so "m10" is absent here too; the pearl is written into a
	/// fresh JSONObject.obj and attached as the value of "m9", giving a nested object rather than
	/// flattened keys.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nHubUID);
		json.SetField("m2", m_nUserUID);
		json.SetField("m3", m_iLevel);
		json.SetField("m4", m_iLeftTimeLastLogin);
		json.SetField("m5", m_iLeftTimeLastEnergySend);
		json.SetField("m6", m_iState);
		json.SetField("m7", m_iLeftTimeLastRentalPearl);
		json.SetField("m8", m_iPoint);
		JSONObject jsonTmp9 = JSONObject.obj;
		m_mainPearl.Write(jsonTmp9);
		json.SetField("m9", jsonTmp9);
		json.SetField("m11", m_strGuildName);
		json.SetField("m12", m_strHubID);
		json.SetField("m13", m_iTier);
	}
	
	/// <summary>
	/// Assigns through the properties, so values land in each wrapper's val; .l, .i and .str match
	/// the long, int and string types written above, and the pearl parses its own nested object
	/// from "m9".
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_nHubUID = json["m1"].l;
		m_nUserUID = json["m2"].l;
		m_iLevel = json["m3"].i;
		m_iLeftTimeLastLogin = json["m4"].i;
		m_iLeftTimeLastEnergySend = json["m5"].i;
		m_iState = json["m6"].i;
		m_iLeftTimeLastRentalPearl = json["m7"].i;
		m_iPoint = json["m8"].i;
		m_mainPearl.Read(json["m9"]);
		m_strGuildName = json["m11"].str;
		m_strHubID = json["m12"].str;
		m_iTier = json["m13"].i;
	}
}

/// <summary>
/// Ties a user id and a socket item id to a used flag, that item's EquipSocketItemInfo details and
/// a hub id, using the same construct, copy, SetCrypt and serialize cycle as the friend record.
/// </summary>
public class FriendMainPearlData : BProtocolBase
{
	private BCryptInt64 __nUserUID;
	public long m_nUserUID { get { return __nUserUID.val; } set { __nUserUID.val = value; } }
	
	private BCryptInt64 __nSocketItemUID;
	public long m_nSocketItemUID { get { return __nSocketItemUID.val; } set { __nSocketItemUID.val = value; } }
	
	private BCryptBool __bUsed;
	public bool m_bUsed { get { return __bUsed.val; } set { __bUsed.val = value; } }
	
	/// <summary>
	/// Getter-only like the friend's pearl: the socket data is owned by this record and is only
	/// ever overwritten in place.
	/// </summary>
	private EquipSocketItemInfo __socketData;
	public EquipSocketItemInfo m_socketData { get { return __socketData; } }
	
	private BCryptInt64 __nHubUID;
	public long m_nHubUID { get { return __nHubUID.val; } set { __nHubUID.val = value; } }
	
	public FriendMainPearlData()
	{
		__nUserUID = new BCryptInt64();
		__nSocketItemUID = new BCryptInt64();
		__bUsed = new BCryptBool();
		__socketData = new EquipSocketItemInfo();
		__nHubUID = new BCryptInt64();
	}
	
	public override ushort PacketID() { return 0; }
	
	/// <summary>
	/// Scalars are copied through v's getters and the socket data into the existing instance;
	/// SetCrypt then runs only if IsCrypt is set.
	/// </summary>
	public void Set(FriendMainPearlData v)
	{
		__nUserUID.val =  v.m_nUserUID;
		__nSocketItemUID.val =  v.m_nSocketItemUID;
		__bUsed.val =  v.m_bUsed;
		__socketData.Set(v.m_socketData);
		__nHubUID.val =  v.m_nHubUID;
		
		if (IsCrypt)
			SetCrypt();
	}
	
	/// <summary>
	/// Overwrites the socket data's contents without the IsCrypt check that Set performs.
	/// </summary>
	public void m_socketData_Set(EquipSocketItemInfo v) { __socketData.Set(v); }
	
	public override void SetCrypt()
	{
		base.SetCrypt();
		
		__nUserUID.SetCrypt();
		__nSocketItemUID.SetCrypt();
		__bUsed.SetCrypt();
		__socketData.SetCrypt();
		__nHubUID.SetCrypt();
	}
	
	/// <summary>
	/// Uses tags 1 to 5 with no gap; the socket data is the nested record at tag 4, between the
	/// used flag and the hub id, and Read keeps that exact order.
	/// </summary>
	public override bool	Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__nUserUID, 1)) return false;
		if (!s.Write(__nSocketItemUID, 2)) return false;
		if (!s.Write(__bUsed, 3)) return false;
		if (!s.WriteClass<EquipSocketItemInfo>(m_socketData, 4)) return false;
		if (!s.Write(__nHubUID, 5)) return false;
		return true;
	}
	
	/// <summary>
	/// Stops at the first failed read, so a failure at tag 4 leaves the user id, item id and flag
	/// already replaced while the hub id keeps its old value.
	/// </summary>
	public override bool	Read(BProtocolStreamRead s)
	{
		if (!s.Read(__nUserUID, 1)) return false;
		if (!s.Read(__nSocketItemUID, 2)) return false;
		if (!s.Read(__bUsed, 3)) return false;
		if (!s.ReadClass<EquipSocketItemInfo>(m_socketData, 4)) return false;
		if (!s.Read(__nHubUID, 5)) return false;
		return true;
	}
	
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nUserUID);
		json.SetField("m2", m_nSocketItemUID);
		// The flag is written as a JSON boolean and read back through .b.
		json.SetField("m3", m_bUsed);
		JSONObject jsonTmp4 = JSONObject.obj;
		m_socketData.Write(jsonTmp4);
		json.SetField("m4", jsonTmp4);
		json.SetField("m5", m_nHubUID);
	}
	
	public override void Read(JSONObject json)
	{
		m_nUserUID = json["m1"].l;
		m_nSocketItemUID = json["m2"].l;
		m_bUsed = json["m3"].b;
		m_socketData.Read(json["m4"]);
		m_nHubUID = json["m5"].l;
	}
}

/// <summary>
/// One user's result for one skill type: a float record and three reward amounts named gold, silver
/// and bronze.
/// </summary>
public class SkillPracticeRecordData : BProtocolBase
{
	/// <summary>
	/// The first three constants and the last four form two separate sets; Received and Yanking are
	/// both 1, so a bare value of 1 does not show which set it belongs to.
	/// </summary>
	public const int NotAvailable		= -1;
	public const int Available			= 0;
	public const int Received			= 1;
	public const int Yanking			= 1;
	public const int Tension			= 2;
	public const int PowerSkill		= 3;
	public const int FreeStyle			= 4;

	private BCryptInt64 __nUserUID;
	public long m_nUserUID { get { return __nUserUID.val; } set { __nUserUID.val = value; } }
	
	private BCryptInt __iSkillType;
	public int m_iSkillType { get { return __iSkillType.val; } set { __iSkillType.val = value; } }
	
	/// <summary>
	/// The record is the only float field here; it travels as BCryptFloat in binary and through .f
	/// in JSON.
	/// </summary>
	private BCryptFloat __fRecord;
	public float m_fRecord { get { return __fRecord.val; } set { __fRecord.val = value; } }
	
	private BCryptInt __iRewardGold;
	public int m_iRewardGold { get { return __iRewardGold.val; } set { __iRewardGold.val = value; } }
	
	private BCryptInt __iRewardSilver;
	public int m_iRewardSilver { get { return __iRewardSilver.val; } set { __iRewardSilver.val = value; } }
	
	private BCryptInt __iRewardBronze;
	public int m_iRewardBronze { get { return __iRewardBronze.val; } set { __iRewardBronze.val = value; } }
	
	public SkillPracticeRecordData()
	{
		__nUserUID = new BCryptInt64();
		__iSkillType = new BCryptInt();
		__fRecord = new BCryptFloat();
		__iRewardGold = new BCryptInt();
		__iRewardSilver = new BCryptInt();
		__iRewardBronze = new BCryptInt();
	}
	
	public override ushort PacketID() { return 0; }
	
	/// <summary>
	/// All six fields are plain value copies through v's getters, since this record has no nested
	/// member; SetCrypt follows only when IsCrypt is set.
	/// </summary>
	public void Set(SkillPracticeRecordData v)
	{
		__nUserUID.val =  v.m_nUserUID;
		__iSkillType.val =  v.m_iSkillType;
		__fRecord.val =  v.m_fRecord;
		__iRewardGold.val =  v.m_iRewardGold;
		__iRewardSilver.val =  v.m_iRewardSilver;
		__iRewardBronze.val =  v.m_iRewardBronze;
		
		if (IsCrypt)
			SetCrypt();
	}
	
	public override void SetCrypt()
	{
		base.SetCrypt();
		
		__nUserUID.SetCrypt();
		__iSkillType.SetCrypt();
		__fRecord.SetCrypt();
		__iRewardGold.SetCrypt();
		__iRewardSilver.SetCrypt();
		__iRewardBronze.SetCrypt();
	}
	
	/// <summary>
	/// Tags 1 to 6 follow declaration order, so the rewards run gold 4, silver 5, bronze 6, which
	/// is the reverse of the design table below, where bronze comes first.
	/// </summary>
	public override bool	Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__nUserUID, 1)) return false;
		if (!s.Write(__iSkillType, 2)) return false;
		if (!s.Write(__fRecord, 3)) return false;
		if (!s.Write(__iRewardGold, 4)) return false;
		if (!s.Write(__iRewardSilver, 5)) return false;
		if (!s.Write(__iRewardBronze, 6)) return false;
		return true;
	}
	
	/// <summary>
	/// Same tags in the same order as Write; a false result partway through leaves the fields
	/// already read updated.
	/// </summary>
	public override bool	Read(BProtocolStreamRead s)
	{
		if (!s.Read(__nUserUID, 1)) return false;
		if (!s.Read(__iSkillType, 2)) return false;
		if (!s.Read(__fRecord, 3)) return false;
		if (!s.Read(__iRewardGold, 4)) return false;
		if (!s.Read(__iRewardSilver, 5)) return false;
		if (!s.Read(__iRewardBronze, 6)) return false;
		return true;
	}
	
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nUserUID);
		json.SetField("m2", m_iSkillType);
		json.SetField("m3", m_fRecord);
		json.SetField("m4", m_iRewardGold);
		json.SetField("m5", m_iRewardSilver);
		json.SetField("m6", m_iRewardBronze);
	}
	
	/// <summary>
	/// Reads m1 to m6 with accessors matching the written types: .l for the user id, .f for the
	/// record and .i for the rest.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_nUserUID = json["m1"].l;
		m_iSkillType = json["m2"].i;
		m_fRecord = json["m3"].f;
		m_iRewardGold = json["m4"].i;
		m_iRewardSilver = json["m5"].i;
		m_iRewardBronze = json["m6"].i;
	}
}

/// <summary>
/// One table row holding three tiers (bronze, silver and gold), each with an NPC name, a reward
/// count, a reward item id and a float value, followed by a skill type and a value type; the skill
/// constants repeat SkillPracticeRecordData's with the same numbers, so the two can be compared
/// directly.
/// </summary>
public class SkillPracticeDesignTableData : BProtocolBase
{
	public const int Yanking			= 1;
	public const int Tension			= 2;
	public const int PowerSkill		= 3;
	public const int FreeStyle			= 4;

	private BCryptString __strBronzeNPC;
	public string m_strBronzeNPC { get { return __strBronzeNPC.val; } set { __strBronzeNPC.val = value; } }
	
	private BCryptInt __iBronzeRewardCount;
	public int m_iBronzeRewardCount { get { return __iBronzeRewardCount.val; } set { __iBronzeRewardCount.val = value; } }
	
	private BCryptString __strBronzeRewardItemID;
	public string m_strBronzeRewardItemID { get { return __strBronzeRewardItemID.val; } set { __strBronzeRewardItemID.val = value; } }
	
	private BCryptFloat __fBronzeValue;
	public float m_fBronzeValue { get { return __fBronzeValue.val; } set { __fBronzeValue.val = value; } }
	
	private BCryptString __strSilverNPC;
	public string m_strSilverNPC { get { return __strSilverNPC.val; } set { __strSilverNPC.val = value; } }
	
	private BCryptInt __iSilverRewardCount;
	public int m_iSilverRewardCount { get { return __iSilverRewardCount.val; } set { __iSilverRewardCount.val = value; } }
	
	private BCryptString __strSilverRewardItemID;
	public string m_strSilverRewardItemID { get { return __strSilverRewardItemID.val; } set { __strSilverRewardItemID.val = value; } }
	
	private BCryptFloat __fSilverValue;
	public float m_fSilverValue { get { return __fSilverValue.val; } set { __fSilverValue.val = value; } }
	
	private BCryptString __strGoldNPC;
	public string m_strGoldNPC { get { return __strGoldNPC.val; } set { __strGoldNPC.val = value; } }
	
	private BCryptInt __iGoldRewardCount;
	public int m_iGoldRewardCount { get { return __iGoldRewardCount.val; } set { __iGoldRewardCount.val = value; } }
	
	private BCryptString __strGoldRewardItemID;
	public string m_strGoldRewardItemID { get { return __strGoldRewardItemID.val; } set { __strGoldRewardItemID.val = value; } }
	
	private BCryptFloat __fGoldValue;
	public float m_fGoldValue { get { return __fGoldValue.val; } set { __fGoldValue.val = value; } }
	
	private BCryptInt __iSkillType;
	public int m_iSkillType { get { return __iSkillType.val; } set { __iSkillType.val = value; } }
	
	private BCryptInt __iValueType;
	public int m_iValueType { get { return __iValueType.val; } set { __iValueType.val = value; } }
	
	/// <summary>
	/// Creates all fourteen wrappers; as in the other records, the properties rely on none of them
	/// being null.
	/// </summary>
	public SkillPracticeDesignTableData()
	{
		__strBronzeNPC = new BCryptString();
		__iBronzeRewardCount = new BCryptInt();
		__strBronzeRewardItemID = new BCryptString();
		__fBronzeValue = new BCryptFloat();
		__strSilverNPC = new BCryptString();
		__iSilverRewardCount = new BCryptInt();
		__strSilverRewardItemID = new BCryptString();
		__fSilverValue = new BCryptFloat();
		__strGoldNPC = new BCryptString();
		__iGoldRewardCount = new BCryptInt();
		__strGoldRewardItemID = new BCryptString();
		__fGoldValue = new BCryptFloat();
		__iSkillType = new BCryptInt();
		__iValueType = new BCryptInt();
	}
	
	public override ushort PacketID() { return 0; }
	
	/// <summary>
	/// Copies all fourteen fields through v's getters, tier by tier and then the two type fields;
	/// with no nested member, nothing is shared with v afterwards except string references.
	/// </summary>
	public void Set(SkillPracticeDesignTableData v)
	{
		__strBronzeNPC.val =  v.m_strBronzeNPC;
		__iBronzeRewardCount.val =  v.m_iBronzeRewardCount;
		__strBronzeRewardItemID.val =  v.m_strBronzeRewardItemID;
		__fBronzeValue.val =  v.m_fBronzeValue;
		__strSilverNPC.val =  v.m_strSilverNPC;
		__iSilverRewardCount.val =  v.m_iSilverRewardCount;
		__strSilverRewardItemID.val =  v.m_strSilverRewardItemID;
		__fSilverValue.val =  v.m_fSilverValue;
		__strGoldNPC.val =  v.m_strGoldNPC;
		__iGoldRewardCount.val =  v.m_iGoldRewardCount;
		__strGoldRewardItemID.val =  v.m_strGoldRewardItemID;
		__fGoldValue.val =  v.m_fGoldValue;
		__iSkillType.val =  v.m_iSkillType;
		__iValueType.val =  v.m_iValueType;
		
		if (IsCrypt)
			SetCrypt();
	}
	
	/// <summary>
	/// The wrapper order here matches the constructor; a field added to the class also needs a line
	/// here.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		
		__strBronzeNPC.SetCrypt();
		__iBronzeRewardCount.SetCrypt();
		__strBronzeRewardItemID.SetCrypt();
		__fBronzeValue.SetCrypt();
		__strSilverNPC.SetCrypt();
		__iSilverRewardCount.SetCrypt();
		__strSilverRewardItemID.SetCrypt();
		__fSilverValue.SetCrypt();
		__strGoldNPC.SetCrypt();
		__iGoldRewardCount.SetCrypt();
		__strGoldRewardItemID.SetCrypt();
		__fGoldValue.SetCrypt();
		__iSkillType.SetCrypt();
		__iValueType.SetCrypt();
	}
	
	/// <summary>
	/// Tags follow a stride of four per tier: bronze uses 1 to 4, silver 5 to 8 and gold 9 to 12,
	/// each in the order NPC, count, item id, value. So gold's item id is 9 + 2 = 11, and the skill
	/// and value types close the record at 13 and 14.
	/// </summary>
	public override bool	Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__strBronzeNPC, 1)) return false;
		if (!s.Write(__iBronzeRewardCount, 2)) return false;
		if (!s.Write(__strBronzeRewardItemID, 3)) return false;
		if (!s.Write(__fBronzeValue, 4)) return false;
		if (!s.Write(__strSilverNPC, 5)) return false;
		if (!s.Write(__iSilverRewardCount, 6)) return false;
		if (!s.Write(__strSilverRewardItemID, 7)) return false;
		if (!s.Write(__fSilverValue, 8)) return false;
		if (!s.Write(__strGoldNPC, 9)) return false;
		if (!s.Write(__iGoldRewardCount, 10)) return false;
		if (!s.Write(__strGoldRewardItemID, 11)) return false;
		if (!s.Write(__fGoldValue, 12)) return false;
		if (!s.Write(__iSkillType, 13)) return false;
		if (!s.Write(__iValueType, 14)) return false;
		return true;
	}
	
	/// <summary>
	/// Reads the same fourteen tags in the same order; on the first false, later tiers keep their
	/// previous values.
	/// </summary>
	public override bool	Read(BProtocolStreamRead s)
	{
		if (!s.Read(__strBronzeNPC, 1)) return false;
		if (!s.Read(__iBronzeRewardCount, 2)) return false;
		if (!s.Read(__strBronzeRewardItemID, 3)) return false;
		if (!s.Read(__fBronzeValue, 4)) return false;
		if (!s.Read(__strSilverNPC, 5)) return false;
		if (!s.Read(__iSilverRewardCount, 6)) return false;
		if (!s.Read(__strSilverRewardItemID, 7)) return false;
		if (!s.Read(__fSilverValue, 8)) return false;
		if (!s.Read(__strGoldNPC, 9)) return false;
		if (!s.Read(__iGoldRewardCount, 10)) return false;
		if (!s.Read(__strGoldRewardItemID, 11)) return false;
		if (!s.Read(__fGoldValue, 12)) return false;
		if (!s.Read(__iSkillType, 13)) return false;
		if (!s.Read(__iValueType, 14)) return false;
		return true;
	}
	
	/// <summary>
	/// Same numbering in JSON, so "m10" here is the gold reward count, whereas the friend record
	/// never writes "m10" at all.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_strBronzeNPC);
		json.SetField("m2", m_iBronzeRewardCount);
		json.SetField("m3", m_strBronzeRewardItemID);
		json.SetField("m4", m_fBronzeValue);
		json.SetField("m5", m_strSilverNPC);
		json.SetField("m6", m_iSilverRewardCount);
		json.SetField("m7", m_strSilverRewardItemID);
		json.SetField("m8", m_fSilverValue);
		json.SetField("m9", m_strGoldNPC);
		json.SetField("m10", m_iGoldRewardCount);
		json.SetField("m11", m_strGoldRewardItemID);
		json.SetField("m12", m_fGoldValue);
		json.SetField("m13", m_iSkillType);
		json.SetField("m14", m_iValueType);
	}
	
	/// <summary>
	/// String fields use .str, counts and types use .i, and the three tier values use .f, matching
	/// what Write stored under each key.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_strBronzeNPC = json["m1"].str;
		m_iBronzeRewardCount = json["m2"].i;
		m_strBronzeRewardItemID = json["m3"].str;
		m_fBronzeValue = json["m4"].f;
		m_strSilverNPC = json["m5"].str;
		m_iSilverRewardCount = json["m6"].i;
		m_strSilverRewardItemID = json["m7"].str;
		m_fSilverValue = json["m8"].f;
		m_strGoldNPC = json["m9"].str;
		m_iGoldRewardCount = json["m10"].i;
		m_strGoldRewardItemID = json["m11"].str;
		m_fGoldValue = json["m12"].f;
		m_iSkillType = json["m13"].i;
		m_iValueType = json["m14"].i;
	}
}

/// <summary>
/// One received invite as three strings: an app-scoped id, a screen name and a date kept as text,
/// which this class never parses or converts.
/// </summary>
public class FriendFacebookReceivedInvite : BProtocolBase
{
	private BCryptString __strAppScopedID;
	public string m_strAppScopedID { get { return __strAppScopedID.val; } set { __strAppScopedID.val = value; } }
	
	private BCryptString __strScreenName;
	public string m_strScreenName { get { return __strScreenName.val; } set { __strScreenName.val = value; } }
	
	private BCryptString __strDateGMT;
	public string m_strDateGMT { get { return __strDateGMT.val; } set { __strDateGMT.val = value; } }
	
	public FriendFacebookReceivedInvite()
	{
		__strAppScopedID = new BCryptString();
		__strScreenName = new BCryptString();
		__strDateGMT = new BCryptString();
	}
	
	public override ushort PacketID() { return 0; }
	
	/// <summary>
	/// Plain copy of the three strings, then SetCrypt only when IsCrypt is set.
	/// </summary>
	public void Set(FriendFacebookReceivedInvite v)
	{
		__strAppScopedID.val =  v.m_strAppScopedID;
		__strScreenName.val =  v.m_strScreenName;
		__strDateGMT.val =  v.m_strDateGMT;
		
		if (IsCrypt)
			SetCrypt();
	}
	
	public override void SetCrypt()
	{
		base.SetCrypt();
		
		__strAppScopedID.SetCrypt();
		__strScreenName.SetCrypt();
		__strDateGMT.SetCrypt();
	}
	
	/// <summary>
	/// Three string fields at tags 1 to 3; a failed write stops before the later strings are
	/// written.
	/// </summary>
	public override bool	Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__strAppScopedID, 1)) return false;
		if (!s.Write(__strScreenName, 2)) return false;
		if (!s.Write(__strDateGMT, 3)) return false;
		return true;
	}
	
	public override bool	Read(BProtocolStreamRead s)
	{
		if (!s.Read(__strAppScopedID, 1)) return false;
		if (!s.Read(__strScreenName, 2)) return false;
		if (!s.Read(__strDateGMT, 3)) return false;
		return true;
	}
	
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_strAppScopedID);
		json.SetField("m2", m_strScreenName);
		json.SetField("m3", m_strDateGMT);
	}
	
	/// <summary>
	/// Reads the three strings back by key; the date stays a string, so any conversion to a time
	/// value is left to the code that uses it.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_strAppScopedID = json["m1"].str;
		m_strScreenName = json["m2"].str;
		m_strDateGMT = json["m3"].str;
	}
}
