/*
 * Defines guild request and response messages for the fishing protocol. Each message is a
 * BProtocolBase subclass whose fields sit in BCryptInt, BCryptInt64, BCryptBool, BCryptString or
 * BCryptList wrappers behind plain get/set properties. Each message has two encodings: Write/Read
 * on a binary stream, where every field carries a numbered tag, and Write/Read on a JSONObject,
 * where the same field is stored under the key "m" plus that number. Request classes name their
 * response type through a ResFunc delegate and a NewRes property that builds an empty response.
 * Set copies another instance's values and re-runs SetCrypt when IsCrypt is on.
 */
using UnityEngine;
using System;

public class FishingResGuildJoinReqCancel : BProtocolBase
{
	/// <summary>
	/// The return code lives only inside this wrapper; m_iReturnCode reads and writes its val, so
	/// every access goes through BCryptInt.
	/// </summary>
	private BCryptInt __iReturnCode;
	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value;} }
	public FishingResGuildJoinReqCancel()
	{
		__iReturnCode = new BCryptInt();
	}
	/// <summary>
	/// Static id for this message; PacketID returns the same value, so callers can get the id
	/// without an instance.
	/// </summary>
	public static ushort PACKET_ID { get { return 223; } }
	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	/// <summary>
	/// Exposes the decoded return code through the base-class hook, so generic handling can read
	/// the result without knowing this concrete type.
	/// </summary>
	public override int ReturnCode()	{		return m_iReturnCode;	}
	/// <summary>
	/// Copies the return code from v, then re-runs SetCrypt if this instance is in crypt mode, so
	/// the copied value goes through the same step as the rest.
	/// </summary>
	public void Set(FishingResGuildJoinReqCancel v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		if (IsCrypt)
			SetCrypt();
	}

	/// <summary>
	/// Calls the base first, then each wrapper field; a field added to the class must also be added
	/// here or it is left out of this step.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
	}

	/// <summary>
	/// Binary encoding: the field goes out under tag 1, and Read must use the same tag for the
	/// value to round-trip.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__iReturnCode, 1))			return false;
		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iReturnCode, 1))			return false;
		return true;
	}
	/// <summary>
	/// The JSON form uses key "m1", matching the binary tag number.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
	}
	/// <summary>
	/// Reads m1 with the int accessor .i; the key must match what Write produced.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
	}
}

/// <summary>
/// Request carrying a 64-bit id and an allow flag; its answer type is FishingResGuildJoinProcess,
/// as named by ResFunc and NewRes.
/// </summary>
public class FishingReqGuildJoinProcess : BProtocolBase
{
	private BCryptInt64 __nHubUID;
	public long m_nHubUID { get { return __nHubUID.val; } set { __nHubUID.val = value;} }
	private BCryptBool __bAllow;
	public bool m_bAllow { get { return __bAllow.val; } set { __bAllow.val = value;} }
	/// <summary>
	/// Callback shape for code that handles the matching response.
	/// </summary>
	public delegate void ResFunc(FishingResGuildJoinProcess res);
	public FishingReqGuildJoinProcess()
	{
		__nHubUID = new BCryptInt64();
		__bAllow = new BCryptBool();
	}
	/// <summary>
	/// Builds a fresh, empty response object on every read of the property, ready for Read to fill
	/// in.
	/// </summary>
	public FishingResGuildJoinProcess NewRes	{		get { return new FishingResGuildJoinProcess();}	}
	public static ushort PACKET_ID { get { return 224; } }
	public override ushort PacketID()
	{
		return PACKET_ID;
	}
	public void Set(FishingReqGuildJoinProcess v)
	{
		__nHubUID.val = v.m_nHubUID;
		__bAllow.val = v.m_bAllow;
		if (IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__nHubUID.SetCrypt();
		__bAllow.SetCrypt();
	}

	/// <summary>
	/// Writes m_nHubUID under tag 1 and m_bAllow under tag 2, stopping at the first failure; a
	/// false return can mean the later field was never written.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__nHubUID, 1))			return false;
		if (!s.Write(__bAllow, 2))			return false;
		return true;
	}
	/// <summary>
	/// Reads in the same tag order as Write; if tag 1 fails, m_bAllow keeps whatever value it had.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__nHubUID, 1))			return false;
		if (!s.Read(__bAllow, 2))			return false;
		return true;
	}
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nHubUID);
		json.SetField("m2", m_bAllow);
	}
	public override void Read(JSONObject json)
	{
		// m1 is read as a long (.l) to match the 64-bit wrapper, and m2 as a bool (.b).
		m_nHubUID = json["m1"].l;
		m_bAllow = json["m2"].b;
	}
}

/// <summary>
/// Response to FishingReqGuildJoinProcess that holds only a return code.
/// </summary>
public class FishingResGuildJoinProcess : BProtocolBase
{
	private BCryptInt __iReturnCode;
	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value;} }
	public FishingResGuildJoinProcess()
	{
		__iReturnCode = new BCryptInt();
	}
	public override ushort PacketID()
	{
		return 0;
	}

	public override int ReturnCode()	{		return m_iReturnCode;	}
	public void Set(FishingResGuildJoinProcess v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		if (IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__iReturnCode, 1))			return false;
		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iReturnCode, 1))			return false;
		return true;
	}
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
	}
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
	}
}

/// <summary>
/// Request with two flags, m_bNoRecommend under tag 1 and m_bReqResult under tag 2; the reply type
/// is the much larger FishingResGuildUpdate.
/// </summary>
public class FishingReqGuildUpdate : BProtocolBase
{
	private BCryptBool __bNoRecommend;
	public bool m_bNoRecommend { get { return __bNoRecommend.val; } set { __bNoRecommend.val = value;} }
	private BCryptBool __bReqResult;
	public bool m_bReqResult { get { return __bReqResult.val; } set { __bReqResult.val = value;} }
	public delegate void ResFunc(FishingResGuildUpdate res);
	public FishingReqGuildUpdate()
	{
		__bNoRecommend = new BCryptBool();
		__bReqResult = new BCryptBool();
	}
	public FishingResGuildUpdate NewRes	{		get { return new FishingResGuildUpdate();}	}
	public static ushort PACKET_ID { get { return 225; } }
	public override ushort PacketID()
	{
		return PACKET_ID;
	}
	public void Set(FishingReqGuildUpdate v)
	{
		__bNoRecommend.val = v.m_bNoRecommend;
		__bReqResult.val = v.m_bReqResult;
		if (IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__bNoRecommend.SetCrypt();
		__bReqResult.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__bNoRecommend, 1))			return false;
		if (!s.Write(__bReqResult, 2))			return false;
		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__bNoRecommend, 1))			return false;
		if (!s.Read(__bReqResult, 2))			return false;
		return true;
	}
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_bNoRecommend);
		json.SetField("m2", m_bReqResult);
	}
	public override void Read(JSONObject json)
	{
		m_bNoRecommend = json["m1"].b;
		m_bReqResult = json["m2"].b;
	}
}

/// <summary>
/// Response carrying a return code, one nested FishingGuild, three lists and a flag. The nested
/// object and the lists are created once in the constructor and then filled in place. No member of
/// this class assigns a new instance to them.
/// </summary>
public class FishingResGuildUpdate : BProtocolBase
{
	private BCryptInt __iReturnCode;
	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value;} }
	/// <summary>
	/// Exposed read-only; callers change its contents through m_guild_Set or Read, not by assigning
	/// a new instance.
	/// </summary>
	private FishingGuild __guild;
	public FishingGuild m_guild { get{ return __guild; } }
	private BCryptList<FishingGuild> __listRecommendGuild;
	public BCryptList<FishingGuild> m_listRecommendGuild { get{ return __listRecommendGuild; } }
	private BCryptList<FishingGuildLogInfo> __listGuildLogInfo;
	public BCryptList<FishingGuildLogInfo> m_listGuildLogInfo { get{ return __listGuildLogInfo; } }
	private BCryptList<FishingGuildBoardData> __listGuildBoard;
	public BCryptList<FishingGuildBoardData> m_listGuildBoard { get{ return __listGuildBoard; } }
	private BCryptBool __bShowResult;
	public bool m_bShowResult { get { return __bShowResult.val; } set { __bShowResult.val = value;} }
	public FishingResGuildUpdate()
	{
		__iReturnCode = new BCryptInt();
		__guild = new FishingGuild();
		__listRecommendGuild = new BCryptList<FishingGuild>();
		__listGuildLogInfo = new BCryptList<FishingGuildLogInfo>();
		__listGuildBoard = new BCryptList<FishingGuildBoardData>();
		__bShowResult = new BCryptBool();
	}
	public static ushort PACKET_ID { get { return 226; } }
	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public override int ReturnCode()	{		return m_iReturnCode;	}
	/// <summary>
	/// Copies scalars by value and calls Set on the existing guild and list holders rather than
	/// taking v's references; SetCrypt runs last, only when IsCrypt is set.
	/// </summary>
	public void Set(FishingResGuildUpdate v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		__guild.Set(v.m_guild);
		__listRecommendGuild.Set(v.m_listRecommendGuild);
		__listGuildLogInfo.Set(v.m_listGuildLogInfo);
		__listGuildBoard.Set(v.m_listGuildBoard);
		__bShowResult.val = v.m_bShowResult;
		if (IsCrypt)
			SetCrypt();
	}

	/// <summary>
	/// Copies v into the existing guild object instead of swapping the reference, so the object
	/// that Read and Write use stays the same.
	/// </summary>
	public void m_guild_Set(FishingGuild v) { __guild.Set(v); }

	/// <summary>
	/// Covers the nested guild and all three lists as well, through their own SetCrypt.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__guild.SetCrypt();
		__listRecommendGuild.SetCrypt();
		__listGuildLogInfo.SetCrypt();
		__listGuildBoard.SetCrypt();
		__bShowResult.SetCrypt();
	}

	/// <summary>
	/// Tag order: 1 return code, 2 guild via WriteClass, 3 to 5 the lists via WriteArray, 6 the
	/// flag. Read mirrors this exactly, and any failed step skips the rest.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__iReturnCode, 1))			return false;
		if (!s.WriteClass<FishingGuild>(m_guild, 2))			return false;
		if (!s.WriteArray<FishingGuild>(m_listRecommendGuild, 3))			return false;
		if (!s.WriteArray<FishingGuildLogInfo>(m_listGuildLogInfo, 4))			return false;
		if (!s.WriteArray<FishingGuildBoardData>(m_listGuildBoard, 5))			return false;
		if (!s.Write(__bShowResult, 6))			return false;
		return true;
	}
	/// <summary>
	/// ReadClass and ReadArray receive the objects already held by m_guild and the lists, so
	/// decoded data lands in those same instances.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iReturnCode, 1))			return false;
		if (!s.ReadClass<FishingGuild>(m_guild, 2))			return false;
		if (!s.ReadArray<FishingGuild>(m_listRecommendGuild, 3))			return false;
		if (!s.ReadArray<FishingGuildLogInfo>(m_listGuildLogInfo, 4))			return false;
		if (!s.ReadArray<FishingGuildBoardData>(m_listGuildBoard, 5))			return false;
		if (!s.Read(__bShowResult, 6))			return false;
		return true;
	}
	/// <summary>
	/// The nested guild becomes a JSON object under m2. Each list becomes a JSON array with one
	/// object per element, filled by that element's own Write.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
		{ JSONObject sub= JSONObject.obj; m_guild.Write(sub); json.SetField("m2", sub); }
		{ JSONObject sub= JSONObject.arr; foreach(FishingGuild o in m_listRecommendGuild){ JSONObject osub= JSONObject.obj; o.Write(osub); sub.Add(osub); } json.SetField("m3", sub); }
		{ JSONObject sub= JSONObject.arr; foreach(FishingGuildLogInfo o in m_listGuildLogInfo){ JSONObject osub= JSONObject.obj; o.Write(osub); sub.Add(osub); } json.SetField("m4", sub); }
		{ JSONObject sub= JSONObject.arr; foreach(FishingGuildBoardData o in m_listGuildBoard){ JSONObject osub= JSONObject.obj; o.Write(osub); sub.Add(osub); } json.SetField("m5", sub); }
		json.SetField("m6", m_bShowResult);
	}
	/// <summary>
	/// Reading appends to the lists without clearing them first, so a reused instance keeps its
	/// earlier entries alongside the new ones.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		m_guild.Read(json["m2"]);
		// If m3 is not an array, the recommend list is left untouched and nothing is logged.
		if(json["m3"].type == JSONObject.Type.ARRAY) {
			JSONObject sub = json["m3"];
			foreach(JSONObject j in sub.list) {
				// Non-object entries are skipped and logged only when D.L is true; for example, an
				// array of [object, 5, object] adds two guilds.
				if(j.type != JSONObject.Type.OBJECT)	{
					if (D.L)
						Debug.LogError("json is not object," + j.type);
					continue;
				}
				// Each entry gets a new object, filled by its own Read before it is added.
				FishingGuild data = new FishingGuild();
				data.Read(j);
				m_listRecommendGuild.Add(data);
		} }
		if(json["m4"].type == JSONObject.Type.ARRAY) {
			JSONObject sub = json["m4"];
			foreach(JSONObject j in sub.list) {
				if(j.type != JSONObject.Type.OBJECT)	{
					if (D.L)
						Debug.LogError("json is not object," + j.type);
					continue;
				}
				FishingGuildLogInfo data = new FishingGuildLogInfo();
				data.Read(j);
				m_listGuildLogInfo.Add(data);
		} }
		if(json["m5"].type == JSONObject.Type.ARRAY) {
			JSONObject sub = json["m5"];
			foreach(JSONObject j in sub.list) {
				if(j.type != JSONObject.Type.OBJECT)	{
					if (D.L)
						Debug.LogError("json is not object," + j.type);
					continue;
				}
				FishingGuildBoardData data = new FishingGuildBoardData();
				data.Read(j);
				m_listGuildBoard.Add(data);
		} }
		// The flag is read last, by its JSON key, so the field order in the JSON does not matter.
		m_bShowResult = json["m6"].b;
	}
}

/// <summary>
/// Request with no fields of its own: both encodings write and read nothing and report success at
/// once.
/// </summary>
public class FishingReqGuildDestroy : BProtocolBase
{
	public delegate void ResFunc(FishingResGuildDestroy res);
	public FishingReqGuildDestroy()
	{
	}
	public FishingResGuildDestroy NewRes	{		get { return new FishingResGuildDestroy();}	}
	public static ushort PACKET_ID { get { return 227; } }
	public override ushort PacketID()
	{
		return PACKET_ID;
	}
	/// <summary>
	/// With nothing to copy, only the crypt step runs, and only when IsCrypt is set.
	/// </summary>
	public void Set(FishingReqGuildDestroy v)
	{
		if (IsCrypt)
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
/// Reply to FishingReqGuildDestroy that holds only a return code.
/// </summary>
public class FishingResGuildDestroy : BProtocolBase
{
	private BCryptInt __iReturnCode;
	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value;} }
	public FishingResGuildDestroy()
	{
		__iReturnCode = new BCryptInt();
	}
	public static ushort PACKET_ID { get { return 228; } }
	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public override int ReturnCode()	{		return m_iReturnCode;	}
	public void Set(FishingResGuildDestroy v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		if (IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__iReturnCode, 1))			return false;
		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iReturnCode, 1))			return false;
		return true;
	}
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
	}
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
	}
}

/// <summary>
/// Request carrying a member id (64-bit, tag 1) and a grade (int, tag 2).
/// </summary>
public class FishingReqGuildMemberGradeChange : BProtocolBase
{
	private BCryptInt64 __nMemberHubUID;
	public long m_nMemberHubUID { get { return __nMemberHubUID.val; } set { __nMemberHubUID.val = value;} }
	private BCryptInt __iGrade;
	public int m_iGrade { get { return __iGrade.val; } set { __iGrade.val = value;} }
	public delegate void ResFunc(FishingResGuildMemberGradeChange res);
	public FishingReqGuildMemberGradeChange()
	{
		__nMemberHubUID = new BCryptInt64();
		__iGrade = new BCryptInt();
	}
	public FishingResGuildMemberGradeChange NewRes	{		get { return new FishingResGuildMemberGradeChange();}	}
	public static ushort PACKET_ID { get { return 229; } }
	public override ushort PacketID()
	{
		return PACKET_ID;
	}
	/// <summary>
	/// Copies both values before the crypt step, so SetCrypt sees the new ones.
	/// </summary>
	public void Set(FishingReqGuildMemberGradeChange v)
	{
		__nMemberHubUID.val = v.m_nMemberHubUID;
		__iGrade.val = v.m_iGrade;
		if (IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__nMemberHubUID.SetCrypt();
		__iGrade.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__nMemberHubUID, 1))			return false;
		if (!s.Write(__iGrade, 2))			return false;
		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__nMemberHubUID, 1))			return false;
		if (!s.Read(__iGrade, 2))			return false;
		return true;
	}
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nMemberHubUID);
		json.SetField("m2", m_iGrade);
	}
	public override void Read(JSONObject json)
	{
		// The long accessor .l is needed for the 64-bit member id; the int accessor would not
		// match its wrapper type.
		m_nMemberHubUID = json["m1"].l;
		m_iGrade = json["m2"].i;
	}
}

/// <summary>
/// Reply to FishingReqGuildMemberGradeChange that holds only a return code.
/// </summary>
public class FishingResGuildMemberGradeChange : BProtocolBase
{
	private BCryptInt __iReturnCode;
	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value;} }
	public FishingResGuildMemberGradeChange()
	{
		__iReturnCode = new BCryptInt();
	}
	public static ushort PACKET_ID { get { return 230; } }
	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public override int ReturnCode()	{		return m_iReturnCode;	}
	public void Set(FishingResGuildMemberGradeChange v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		if (IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__iReturnCode, 1))			return false;
		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iReturnCode, 1))			return false;
		return true;
	}
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
	}
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
	}
}

/// <summary>
/// Request naming one fish by a 64-bit uid, an aqua id string and a flag; tags 1 to 3 and JSON keys
/// m1 to m3.
/// </summary>
public class FishingReqGuildSellAquaFish : BProtocolBase
{
	private BCryptInt64 __nAquaFishUID;
	public long m_nAquaFishUID { get { return __nAquaFishUID.val; } set { __nAquaFishUID.val = value;} }
	private BCryptString __strAquaID;
	public string m_strAquaID { get { return __strAquaID.val; } set { __strAquaID.val = value;} }
	private BCryptBool __bSellMaxFishOnly;
	public bool m_bSellMaxFishOnly { get { return __bSellMaxFishOnly.val; } set { __bSellMaxFishOnly.val = value;} }
	public delegate void ResFunc(FishingResGuildSellAquaFish res);
	public FishingReqGuildSellAquaFish()
	{
		__nAquaFishUID = new BCryptInt64();
		__strAquaID = new BCryptString();
		__bSellMaxFishOnly = new BCryptBool();
	}
	public FishingResGuildSellAquaFish NewRes	{		get { return new FishingResGuildSellAquaFish();}	}
	public static ushort PACKET_ID { get { return 231; } }
	public override ushort PacketID()
	{
		return PACKET_ID;
	}
	public void Set(FishingReqGuildSellAquaFish v)
	{
		__nAquaFishUID.val = v.m_nAquaFishUID;
		__strAquaID.val = v.m_strAquaID;
		__bSellMaxFishOnly.val = v.m_bSellMaxFishOnly;
		if (IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__nAquaFishUID.SetCrypt();
		__strAquaID.SetCrypt();
		__bSellMaxFishOnly.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__nAquaFishUID, 1))			return false;
		if (!s.Write(__strAquaID, 2))			return false;
		if (!s.Write(__bSellMaxFishOnly, 3))			return false;
		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__nAquaFishUID, 1))			return false;
		if (!s.Read(__strAquaID, 2))			return false;
		if (!s.Read(__bSellMaxFishOnly, 3))			return false;
		return true;
	}
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nAquaFishUID);
		json.SetField("m2", m_strAquaID);
		json.SetField("m3", m_bSellMaxFishOnly);
	}
	public override void Read(JSONObject json)
	{
		m_nAquaFishUID = json["m1"].l;
		// The string field is read through .str.
		m_strAquaID = json["m2"].str;
		m_bSellMaxFishOnly = json["m3"].b;
	}
}

/// <summary>
/// Reply with the list of sold fish plus guild totals and the amounts added. m_nGuildGold is
/// 64-bit, while the point total and both added amounts are 32-bit ints.
/// </summary>
public class FishingResGuildSellAquaFish : BProtocolBase
{
	private BCryptInt __iReturnCode;
	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value;} }
	private BCryptList<FishingAquaFish> __listSellAquaFish;
	public BCryptList<FishingAquaFish> m_listSellAquaFish { get{ return __listSellAquaFish; } }
	private BCryptInt64 __nGuildGold;
	public long m_nGuildGold { get { return __nGuildGold.val; } set { __nGuildGold.val = value;} }
	private BCryptInt __iGuildPoint;
	public int m_iGuildPoint { get { return __iGuildPoint.val; } set { __iGuildPoint.val = value;} }
	private BCryptInt __iAddGuildGold;
	public int m_iAddGuildGold { get { return __iAddGuildGold.val; } set { __iAddGuildGold.val = value;} }
	private BCryptInt __iAddGuildPoint;
	public int m_iAddGuildPoint { get { return __iAddGuildPoint.val; } set { __iAddGuildPoint.val = value;} }
	public FishingResGuildSellAquaFish()
	{
		__iReturnCode = new BCryptInt();
		__listSellAquaFish = new BCryptList<FishingAquaFish>();
		__nGuildGold = new BCryptInt64();
		__iGuildPoint = new BCryptInt();
		__iAddGuildGold = new BCryptInt();
		__iAddGuildPoint = new BCryptInt();
	}
	public static ushort PACKET_ID { get { return 232; } }
	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public override int ReturnCode()	{		return m_iReturnCode;	}
	/// <summary>
	/// The sold-fish list is copied through its own Set into the existing list; the four numbers
	/// are copied by value.
	/// </summary>
	public void Set(FishingResGuildSellAquaFish v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		__listSellAquaFish.Set(v.m_listSellAquaFish);
		__nGuildGold.val = v.m_nGuildGold;
		__iGuildPoint.val = v.m_iGuildPoint;
		__iAddGuildGold.val = v.m_iAddGuildGold;
		__iAddGuildPoint.val = v.m_iAddGuildPoint;
		if (IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__listSellAquaFish.SetCrypt();
		__nGuildGold.SetCrypt();
		__iGuildPoint.SetCrypt();
		__iAddGuildGold.SetCrypt();
		__iAddGuildPoint.SetCrypt();
	}

	/// <summary>
	/// Tag 2 is the list, written element by element with WriteArray; the four numbers follow under
	/// tags 3 to 6.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__iReturnCode, 1))			return false;
		if (!s.WriteArray<FishingAquaFish>(m_listSellAquaFish, 2))			return false;
		if (!s.Write(__nGuildGold, 3))			return false;
		if (!s.Write(__iGuildPoint, 4))			return false;
		if (!s.Write(__iAddGuildGold, 5))			return false;
		if (!s.Write(__iAddGuildPoint, 6))			return false;
		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iReturnCode, 1))			return false;
		if (!s.ReadArray<FishingAquaFish>(m_listSellAquaFish, 2))			return false;
		if (!s.Read(__nGuildGold, 3))			return false;
		if (!s.Read(__iGuildPoint, 4))			return false;
		if (!s.Read(__iAddGuildGold, 5))			return false;
		if (!s.Read(__iAddGuildPoint, 6))			return false;
		return true;
	}
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
		{ JSONObject sub= JSONObject.arr; foreach(FishingAquaFish o in m_listSellAquaFish){ JSONObject osub= JSONObject.obj; o.Write(osub); sub.Add(osub); } json.SetField("m2", sub); }
		json.SetField("m3", m_nGuildGold);
		json.SetField("m4", m_iGuildPoint);
		json.SetField("m5", m_iAddGuildGold);
		json.SetField("m6", m_iAddGuildPoint);
	}
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		// Same array handling as FishingResGuildUpdate: if m2 is not an array the list is
		// unchanged, non-object entries are skipped, and entries are appended to what the list
		// already holds.
		if(json["m2"].type == JSONObject.Type.ARRAY) {
			JSONObject sub = json["m2"];
			foreach(JSONObject j in sub.list) {
				if(j.type != JSONObject.Type.OBJECT)	{
					if (D.L)
						Debug.LogError("json is not object," + j.type);
					continue;
				}
				FishingAquaFish data = new FishingAquaFish();
				data.Read(j);
				m_listSellAquaFish.Add(data);
		} }
		// m3 is read as a long to match the 64-bit gold wrapper; m4 to m6 are read as ints.
		m_nGuildGold = json["m3"].l;
		m_iGuildPoint = json["m4"].i;
		m_iAddGuildGold = json["m5"].i;
		m_iAddGuildPoint = json["m6"].i;
	}
}

/// <summary>
/// Request holding guild text, an icon string, a language code, a rule, a zone, a private flag and
/// a join setting stored as an int.
/// </summary>
public class FishingReqGuildChangeInfo : BProtocolBase
{
	private BCryptString __strInfo;
	public string m_strInfo { get { return __strInfo.val; } set { __strInfo.val = value;} }
	private BCryptString __strIcon;
	public string m_strIcon { get { return __strIcon.val; } set { __strIcon.val = value;} }
	private BCryptInt __iLanguageCode;
	public int m_iLanguageCode { get { return __iLanguageCode.val; } set { __iLanguageCode.val = value;} }
	private BCryptInt __iRule;
	public int m_iRule { get { return __iRule.val; } set { __iRule.val = value;} }
	private BCryptInt __iZone;
	public int m_iZone { get { return __iZone.val; } set { __iZone.val = value;} }
	private BCryptBool __bPrivate;
	public bool m_bPrivate { get { return __bPrivate.val; } set { __bPrivate.val = value;} }
	private BCryptInt __iJoinFree;
	public int m_iJoinFree { get { return __iJoinFree.val; } set { __iJoinFree.val = value;} }
	public delegate void ResFunc(FishingResGuildChangeInfo res);
	public FishingReqGuildChangeInfo()
	{
		__strInfo = new BCryptString();
		__strIcon = new BCryptString();
		__iLanguageCode = new BCryptInt();
		__iRule = new BCryptInt();
		__iZone = new BCryptInt();
		__bPrivate = new BCryptBool();
		__iJoinFree = new BCryptInt();
	}
	public FishingResGuildChangeInfo NewRes	{		get { return new FishingResGuildChangeInfo();}	}
	public static ushort PACKET_ID { get { return 233; } }
	public override ushort PacketID()
	{
		return PACKET_ID;
	}
	/// <summary>
	/// Copies all seven values, then runs SetCrypt once at the end, only when IsCrypt is set.
	/// </summary>
	public void Set(FishingReqGuildChangeInfo v)
	{
		__strInfo.val = v.m_strInfo;
		__strIcon.val = v.m_strIcon;
		__iLanguageCode.val = v.m_iLanguageCode;
		__iRule.val = v.m_iRule;
		__iZone.val = v.m_iZone;
		__bPrivate.val = v.m_bPrivate;
		__iJoinFree.val = v.m_iJoinFree;
		if (IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__strInfo.SetCrypt();
		__strIcon.SetCrypt();
		__iLanguageCode.SetCrypt();
		__iRule.SetCrypt();
		__iZone.SetCrypt();
		__bPrivate.SetCrypt();
		__iJoinFree.SetCrypt();
	}

	/// <summary>
	/// Tags run 1, then 3 to 8, with no field on 2. Read and both JSON methods use the same
	/// numbers, so a changed tag must be changed in all four places.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__strInfo, 1))			return false;
		if (!s.Write(__strIcon, 3))			return false;
		if (!s.Write(__iLanguageCode, 4))			return false;
		if (!s.Write(__iRule, 5))			return false;
		if (!s.Write(__iZone, 6))			return false;
		if (!s.Write(__bPrivate, 7))			return false;
		if (!s.Write(__iJoinFree, 8))			return false;
		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__strInfo, 1))			return false;
		if (!s.Read(__strIcon, 3))			return false;
		if (!s.Read(__iLanguageCode, 4))			return false;
		if (!s.Read(__iRule, 5))			return false;
		if (!s.Read(__iZone, 6))			return false;
		if (!s.Read(__bPrivate, 7))			return false;
		if (!s.Read(__iJoinFree, 8))			return false;
		return true;
	}
	public override void Write(JSONObject json)
	{
		// The JSON keys skip m2 in step with the binary tags.
		json.SetField("m1", m_strInfo);
		json.SetField("m3", m_strIcon);
		json.SetField("m4", m_iLanguageCode);
		json.SetField("m5", m_iRule);
		json.SetField("m6", m_iZone);
		json.SetField("m7", m_bPrivate);
		json.SetField("m8", m_iJoinFree);
	}
	public override void Read(JSONObject json)
	{
		m_strInfo = json["m1"].str;
		m_strIcon = json["m3"].str;
		m_iLanguageCode = json["m4"].i;
		m_iRule = json["m5"].i;
		m_iZone = json["m6"].i;
		m_bPrivate = json["m7"].b;
		m_iJoinFree = json["m8"].i;
	}
}
