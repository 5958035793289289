/*
 * Request and response message classes for guild actions, level-up rewards, user lookups and a
 * free-form JSON action, each derived from BProtocolBase. Every value sits in a BCrypt wrapper
 * field and is reached through an m_ property that reads or writes the wrapper's val. Set copies
 * another instance's values through those properties and then calls SetCrypt, but only when this
 * instance's IsCrypt is true. The binary Write and Read handle fields in one fixed order with
 * numbered tags and stop at the first failing call. The JSON forms use keys m1, m2 and so on in
 * that same order, and request classes expose a ResFunc delegate and a NewRes property for their
 * matching response type.
 */
using System;


/// <summary>
/// Request holding a buff id and two prices; its ResFunc and NewRes tie it to
/// FishingResGuildBuffBuy, whose packet id is one higher.
/// </summary>
public class FishingReqGuildBuffBuy : BProtocolBase
{
	/// <summary>
	/// Each value is kept in a BCryptInt wrapper, and the public m_ properties below get and set
	/// its val, so callers work with plain ints and never with the wrapper.
	/// </summary>
	private BCryptInt __iBuffID = new BCryptInt();
	private BCryptInt __iPriceGuildGold = new BCryptInt();
	private BCryptInt __iPriceCash = new BCryptInt();

	/// <summary>
	/// Static, so the id can be read without an instance; PacketID returns the same value for code
	/// that holds only a BProtocolBase.
	/// </summary>
	public static ushort PACKET_ID { get{ return 246; } }

	public delegate void ResFunc(FishingResGuildBuffBuy res);

	/// <summary>
	/// A new response object is built on every get and nothing is cached, so two reads of NewRes
	/// give two separate objects.
	/// </summary>
	public FishingResGuildBuffBuy NewRes{ get{ return new FishingResGuildBuffBuy(); } }
	
	public int m_iBuffID
	{ 
		set{ __iBuffID.val = value; }
		get{ return __iBuffID.val; }
	}
	public int m_iPriceGuildGold
	{ 
		set{ __iPriceGuildGold.val = value; }
		get{ return __iPriceGuildGold.val; }
	}
	public int m_iPriceCash
	{ 
		set{ __iPriceCash.val = value; }
		get{ return __iPriceCash.val; }
	}

	public override ushort PacketID() { return PACKET_ID; }
	
	/// <summary>
	/// The values are read from v through its properties and written into this instance's wrappers,
	/// and v is left unchanged. SetCrypt runs again only when this instance's IsCrypt is true.
	/// </summary>
	public void Set(FishingReqGuildBuffBuy v)
	{
		__iBuffID.val = v.m_iBuffID;
		__iPriceGuildGold.val = v.m_iPriceGuildGold;
		__iPriceCash.val = v.m_iPriceCash;

		if( IsCrypt ){ SetCrypt(); }
	}

	/// <summary>
	/// The base part runs first, then each wrapper. A field added to the class has to be added here
	/// as well, or it is left out when SetCrypt runs.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iBuffID.SetCrypt();
		__iPriceGuildGold.SetCrypt();
		__iPriceCash.SetCrypt();

	}
	
	/// <summary>
	/// Tags 1 to 3 must match the tags in Read. The first failed write returns false at once, so
	/// the stream may already hold the earlier fields of the message.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if( !s.Write(__iBuffID, 1) ){ return false; }
		if( !s.Write(__iPriceGuildGold, 2) ){ return false; }
		if( !s.Write(__iPriceCash, 3) ){ return false; }

		return true;
	}
	
	/// <summary>
	/// Reads in the same tag order as Write. On a false return, any fields read before the failure
	/// have already been overwritten in this instance.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read(__iBuffID, 1) ){ return false; }
		if( !s.Read(__iPriceGuildGold, 2) ){ return false; }
		if( !s.Read(__iPriceCash, 3) ){ return false; }

		return true;
	}
	
	/// <summary>
	/// Keys m1 to m3 follow the binary tag order. The keys show only position, not meaning, so Read
	/// must use the same key for each field.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iBuffID); 
		json.SetField("m2", m_iPriceGuildGold); 
		json.SetField("m3", m_iPriceCash); 
	}

	/// <summary>
	/// Each key is indexed directly, and .i takes the int form to match the int properties.
	/// </summary>
	public override void Read(JSONObject json) 
	{
		m_iBuffID = json["m1"].i;
		m_iPriceGuildGold = json["m2"].i;
		m_iPriceCash = json["m3"].i;
	}
}

public class FishingResGuildBuffBuy : BProtocolBase
{
	/// <summary>
	/// Named return code for one failure case. The same constant, with the same value of -4, is
	/// also declared on FishingResGuildGetInfo and FishingResUsersInfo.
	/// </summary>
	public const int ReturnCode_Fail_NotExistsGuild = -4;

	private BCryptInt __iReturnCode = new BCryptInt();

	public static ushort PACKET_ID { get{ return 247; } }
	
	public int m_iReturnCode
	{ 
		set{ __iReturnCode.val = value; }
		get{ return __iReturnCode.val; }
	}

	public override ushort PacketID() { return PACKET_ID; }
	/// <summary>
	/// Exposes the decoded return code to code that sees only the BProtocolBase type.
	/// </summary>
	public override int ReturnCode() { return m_iReturnCode; }
	
	public void Set(FishingResGuildBuffBuy v)
	{
		__iReturnCode.val = v.m_iReturnCode;

		if( IsCrypt ){ SetCrypt(); }
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();

	}
	
	public override bool Write(BProtocolStreamWrite s)
	{
		if( !s.Write(__iReturnCode, 1) ){ return false; }

		return true;
	}
	
	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read(__iReturnCode, 1) ){ return false; }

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
/// Request with a single 64-bit member id, answered by FishingResGuildMemberOut.
/// </summary>
public class FishingReqGuildMemberOut : BProtocolBase
{
	/// <summary>
	/// A BCryptInt64 wrapper, because the id is a long and not an int.
	/// </summary>
	private BCryptInt64 __nMemberHubUID = new BCryptInt64();

	public static ushort PACKET_ID { get{ return 248; } }

	public delegate void ResFunc(FishingResGuildMemberOut res);

	public FishingResGuildMemberOut NewRes{ get{ return new FishingResGuildMemberOut(); } }
	
	public long m_nMemberHubUID
	{ 
		set{ __nMemberHubUID.val = value; }
		get{ return __nMemberHubUID.val; }
	}

	public override ushort PacketID() { return PACKET_ID; }
	
	public void Set(FishingReqGuildMemberOut v)
	{
		__nMemberHubUID.val = v.m_nMemberHubUID;

		if( IsCrypt ){ SetCrypt(); }
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__nMemberHubUID.SetCrypt();

	}
	
	public override bool Write(BProtocolStreamWrite s)
	{
		if( !s.Write(__nMemberHubUID, 1) ){ return false; }

		return true;
	}
	
	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read(__nMemberHubUID, 1) ){ return false; }

		return true;
	}
	
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nMemberHubUID); 
	}

	public override void Read(JSONObject json) 
	{
		// .l is used because the property is a long. Reading it with .i, as the int fields do,
		// would not match the property's type.
		m_nMemberHubUID = json["m1"].l;
	}
}

/// <summary>
/// Response carrying only a return code, with packet id 249, one above the request's 248.
/// </summary>
public class FishingResGuildMemberOut : BProtocolBase
{

	private BCryptInt __iReturnCode = new BCryptInt();

	public static ushort PACKET_ID { get{ return 249; } }
	
	public int m_iReturnCode
	{ 
		set{ __iReturnCode.val = value; }
		get{ return __iReturnCode.val; }
	}

	public override ushort PacketID() { return PACKET_ID; }
	public override int ReturnCode() { return m_iReturnCode; }
	
	public void Set(FishingResGuildMemberOut v)
	{
		__iReturnCode.val = v.m_iReturnCode;

		if( IsCrypt ){ SetCrypt(); }
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();

	}
	
	public override bool Write(BProtocolStreamWrite s)
	{
		if( !s.Write(__iReturnCode, 1) ){ return false; }

		return true;
	}
	
	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read(__iReturnCode, 1) ){ return false; }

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
/// Request that mixes two long values with one int; the wrapper type of each field follows its
/// property type.
/// </summary>
public class FishingReqGuildLevelUp : BProtocolBase
{
	private BCryptInt64 __nUserUID = new BCryptInt64();
	private BCryptInt __guildLevel = new BCryptInt();
	private BCryptInt64 __LevelUpExp = new BCryptInt64();

	public static ushort PACKET_ID { get{ return 250; } }

	public delegate void ResFunc(FishingResGuildLevelUp res);

	public FishingResGuildLevelUp NewRes{ get{ return new FishingResGuildLevelUp(); } }
	
	public long m_nUserUID
	{ 
		set{ __nUserUID.val = value; }
		get{ return __nUserUID.val; }
	}
	public int m_guildLevel
	{ 
		set{ __guildLevel.val = value; }
		get{ return __guildLevel.val; }
	}
	public long m_LevelUpExp
	{ 
		set{ __LevelUpExp.val = value; }
		get{ return __LevelUpExp.val; }
	}

	public override ushort PacketID() { return PACKET_ID; }
	
	public void Set(FishingReqGuildLevelUp v)
	{
		__nUserUID.val = v.m_nUserUID;
		__guildLevel.val = v.m_guildLevel;
		__LevelUpExp.val = v.m_LevelUpExp;

		if( IsCrypt ){ SetCrypt(); }
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__nUserUID.SetCrypt();
		__guildLevel.SetCrypt();
		__LevelUpExp.SetCrypt();

	}
	
	public override bool Write(BProtocolStreamWrite s)
	{
		if( !s.Write(__nUserUID, 1) ){ return false; }
		if( !s.Write(__guildLevel, 2) ){ return false; }
		if( !s.Write(__LevelUpExp, 3) ){ return false; }

		return true;
	}
	
	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read(__nUserUID, 1) ){ return false; }
		if( !s.Read(__guildLevel, 2) ){ return false; }
		if( !s.Read(__LevelUpExp, 3) ){ return false; }

		return true;
	}
	
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nUserUID); 
		json.SetField("m2", m_guildLevel); 
		json.SetField("m3", m_LevelUpExp); 
	}

	public override void Read(JSONObject json) 
	{
		// Keys m1 and m3 are read with .l and key m2 with .i, matching the long, int, long types
		// of the three properties.
		m_nUserUID = json["m1"].l;
		m_guildLevel = json["m2"].i;
		m_LevelUpExp = json["m3"].l;
	}
}

/// <summary>
/// Response with a return code, two long experience values and a nested FishingGuild object.
/// </summary>
public class FishingResGuildLevelUp : BProtocolBase
{

	private BCryptInt __iReturnCode = new BCryptInt();
	private BCryptInt64 __preGuildExp = new BCryptInt64();
	private BCryptInt64 __addGuildExp = new BCryptInt64();
	/// <summary>
	/// Created once and never replaced. m_guild hands out this same instance, so a reference a
	/// caller keeps stays current after Set, Read or m_guild_Set.
	/// </summary>
	private FishingGuild __guild = new FishingGuild();

	public static ushort PACKET_ID { get{ return 251; } }
	
	public int m_iReturnCode
	{ 
		set{ __iReturnCode.val = value; }
		get{ return __iReturnCode.val; }
	}
	public long m_preGuildExp
	{ 
		set{ __preGuildExp.val = value; }
		get{ return __preGuildExp.val; }
	}
	public long m_addGuildExp
	{ 
		set{ __addGuildExp.val = value; }
		get{ return __addGuildExp.val; }
	}
	public FishingGuild m_guild{ get{ return __guild; } }

	/// <summary>
	/// Copies v into the existing guild object through FishingGuild.Set instead of replacing the
	/// reference.
	/// </summary>
	public void m_guild_Set( FishingGuild v ){ __guild.Set(v); }

	public override ushort PacketID() { return PACKET_ID; }
	public override int ReturnCode() { return m_iReturnCode; }
	
	public void Set(FishingResGuildLevelUp v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		__preGuildExp.val = v.m_preGuildExp;
		__addGuildExp.val = v.m_addGuildExp;
		// The nested guild is copied field by field through its own Set, not shared with v.
		__guild.Set(v.m_guild);

		if( IsCrypt ){ SetCrypt(); }
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__preGuildExp.SetCrypt();
		__addGuildExp.SetCrypt();
		// SetCrypt reaches into the nested guild as well, so its wrappers are handled together
		// with this object's own fields.
		__guild.SetCrypt();

	}
	
	public override bool Write(BProtocolStreamWrite s)
	{
		if( !s.Write(__iReturnCode, 1) ){ return false; }
		if( !s.Write(__preGuildExp, 2) ){ return false; }
		if( !s.Write(__addGuildExp, 3) ){ return false; }
		// The nested object is written as a whole under tag 4 through WriteClass, after the three
		// scalar fields.
		if( !s.WriteClass<FishingGuild>(m_guild, 4) ){ return false; }

		return true;
	}
	
	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read(__iReturnCode, 1) ){ return false; }
		if( !s.Read(__preGuildExp, 2) ){ return false; }
		if( !s.Read(__addGuildExp, 3) ){ return false; }
		// ReadClass fills the existing m_guild instance and does not create a new one.
		if( !s.ReadClass<FishingGuild>(m_guild, 4) ){ return false; }

		return true;
	}
	
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode); 
		json.SetField("m2", m_preGuildExp); 
		json.SetField("m3", m_addGuildExp); 
		// A fresh JSON object is filled by the guild's own Write and then stored under m4, so the
		// guild's fields nest one level down.
		JSONObject js_m_guild = JSONObject.obj; m_guild.Write(js_m_guild);
		json.SetField("m4", js_m_guild); 
	}

	public override void Read(JSONObject json) 
	{
		m_iReturnCode = json["m1"].i;
		m_preGuildExp = json["m2"].l;
		m_addGuildExp = json["m3"].l;
		// Reads the nested m4 object into the existing guild instance.
		m_guild.Read(json["m4"]);
	}
}

/// <summary>
/// Unlike the classes above, it has no static PACKET_ID, and PacketID returns 0; every class from
/// here to the end of the file does the same.
/// </summary>
public class FishingReqGuildGetInfo : BProtocolBase
{
	private BCryptInt64 __nTargetHubUID = new BCryptInt64();
	private BCryptInt64 __nTargetGuildUID = new BCryptInt64();

	public delegate void ResFunc(FishingResGuildGetInfo res);

	public FishingResGuildGetInfo NewRes{ get{ return new FishingResGuildGetInfo(); } }
	
	public long m_nTargetHubUID
	{ 
		set{ __nTargetHubUID.val = value; }
		get{ return __nTargetHubUID.val; }
	}
	public long m_nTargetGuildUID
	{ 
		set{ __nTargetGuildUID.val = value; }
		get{ return __nTargetGuildUID.val; }
	}

	public override ushort PacketID() { return 0; }
	
	public void Set(FishingReqGuildGetInfo v)
	{
		__nTargetHubUID.val = v.m_nTargetHubUID;
		__nTargetGuildUID.val = v.m_nTargetGuildUID;

		if( IsCrypt ){ SetCrypt(); }
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__nTargetHubUID.SetCrypt();
		__nTargetGuildUID.SetCrypt();

	}
	
	public override bool Write(BProtocolStreamWrite s)
	{
		if( !s.Write(__nTargetHubUID, 1) ){ return false; }
		if( !s.Write(__nTargetGuildUID, 2) ){ return false; }

		return true;
	}
	
	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read(__nTargetHubUID, 1) ){ return false; }
		if( !s.Read(__nTargetGuildUID, 2) ){ return false; }

		return true;
	}
	
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nTargetHubUID); 
		json.SetField("m2", m_nTargetGuildUID); 
	}

	public override void Read(JSONObject json) 
	{
		m_nTargetHubUID = json["m1"].l;
		m_nTargetGuildUID = json["m2"].l;
	}
}

public class FishingResGuildGetInfo : BProtocolBase
{
	public const int ReturnCode_Fail_NotExistsGuild = -4;

	private BCryptInt __iReturnCode = new BCryptInt();
	/// <summary>
	/// Nested guild built once at construction; m_guild_Set and Set copy into it and never replace
	/// it.
	/// </summary>
	private FishingGuild __guild = new FishingGuild();

	public int m_iReturnCode
	{ 
		set{ __iReturnCode.val = value; }
		get{ return __iReturnCode.val; }
	}
	public FishingGuild m_guild{ get{ return __guild; } }

	public void m_guild_Set( FishingGuild v ){ __guild.Set(v); }

	public override ushort PacketID() { return 0; }
	public override int ReturnCode() { return m_iReturnCode; }
	
	public void Set(FishingResGuildGetInfo v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		__guild.Set(v.m_guild);

		if( IsCrypt ){ SetCrypt(); }
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__guild.SetCrypt();

	}
	
	public override bool Write(BProtocolStreamWrite s)
	{
		if( !s.Write(__iReturnCode, 1) ){ return false; }
		// Return code first under tag 1, then the whole guild under tag 2 through WriteClass.
		if( !s.WriteClass<FishingGuild>(m_guild, 2) ){ return false; }

		return true;
	}
	
	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read(__iReturnCode, 1) ){ return false; }
		if( !s.ReadClass<FishingGuild>(m_guild, 2) ){ return false; }

		return true;
	}
	
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode); 
		JSONObject js_m_guild = JSONObject.obj; m_guild.Write(js_m_guild);
		json.SetField("m2", js_m_guild); 
	}

	public override void Read(JSONObject json) 
	{
		m_iReturnCode = json["m1"].i;
		m_guild.Read(json["m2"]);
	}
}

/// <summary>
/// Request holding one id kept as a string in a BCryptString, not as a number like the other UID
/// fields in this file.
/// </summary>
public class FishingReqUsersInfo : BProtocolBase
{
	private BCryptString __strHubUID = new BCryptString();

	public delegate void ResFunc(FishingResUsersInfo res);

	public FishingResUsersInfo NewRes{ get{ return new FishingResUsersInfo(); } }
	
	public string m_strHubUID
	{ 
		set{ __strHubUID.val = value; }
		get{ return __strHubUID.val; }
	}

	public override ushort PacketID() { return 0; }
	
	public void Set(FishingReqUsersInfo v)
	{
		__strHubUID.val = v.m_strHubUID;

		if( IsCrypt ){ SetCrypt(); }
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__strHubUID.SetCrypt();

	}
	
	public override bool Write(BProtocolStreamWrite s)
	{
		if( !s.Write(__strHubUID, 1) ){ return false; }

		return true;
	}
	
	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read(__strHubUID, 1) ){ return false; }

		return true;
	}
	
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_strHubUID); 
	}

	public override void Read(JSONObject json) 
	{
		// .str is used because the property is a string.
		m_strHubUID = json["m1"].str;
	}
}

public class FishingResUsersInfo : BProtocolBase
{
	public const int ReturnCode_Fail_NotExistsGuild = -4;

	private BCryptInt __iReturnCode = new BCryptInt();
	/// <summary>
	/// The list object is created once, and m_users returns that same object, so callers add to or
	/// read from it directly.
	/// </summary>
	private BCryptList<FishingHubUser> __users = new BCryptList<FishingHubUser>();

	public int m_iReturnCode
	{ 
		set{ __iReturnCode.val = value; }
		get{ return __iReturnCode.val; }
	}
	public BCryptList<FishingHubUser> m_users{ get{ return __users; } }

	public override ushort PacketID() { return 0; }
	public override int ReturnCode() { return m_iReturnCode; }
	
	public void Set(FishingResUsersInfo v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		// Copies the contents of v's list into this list through BCryptList.Set; the list object
		// itself is not replaced.
		__users.Set(v.m_users);

		if( IsCrypt ){ SetCrypt(); }
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		// SetCrypt is passed on to the list as well as to the return code.
		__users.SetCrypt();

	}
	
	public override bool Write(BProtocolStreamWrite s)
	{
		if( !s.Write(__iReturnCode, 1) ){ return false; }
		// The list goes out as an array under tag 2, and ReadArray reads it back into the same
		// list.
		if( !s.WriteArray<FishingHubUser>(__users, 2) ){ return false; }

		return true;
	}
	
	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read(__iReturnCode, 1) ){ return false; }
		if( !s.ReadArray<FishingHubUser>(__users, 2) ){ return false; }

		return true;
	}
	
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode); 
		// Each user is written into its own new JSON object, and the objects are collected in
		// order into one JSON array stored under m2.
		JSONObject js_m_users = JSONObject.arr; foreach (FishingHubUser item in m_users) { JSONObject child = JSONObject.obj; item.Write(child); js_m_users.Add(child); }
		json.SetField("m2", js_m_users); 
	}

	public override void Read(JSONObject json) 
	{
		m_iReturnCode = json["m1"].i;
			
		// The list is filled only when m2 is an array; any other type leaves m_users as it was.
		// Parsed users are added to the entries already present, because the list is not cleared
		// first. For example, a list that already holds 2 users plus an array of 3 objects and 1
		// string ends with 5 users, and one error is logged when D.L is set.
		if (json["m2"].type == JSONObject.Type.ARRAY)
		{
			var arrayList = json["m2"];
			foreach(var node in arrayList.list)
			{
				// A non-object element is skipped instead of being read as a user; it is logged
				// only when D.L is true.
				if(node.type != JSONObject.Type.OBJECT)
				{
					if( D.L ) UnityEngine.Debug.LogError("json is not object,"+node.type);
					continue;
				}

				FishingHubUser v = new FishingHubUser();
				v.Read(node);
				m_users.Add(v);
			}
		}
	}
}

/// <summary>
/// Data block with six int fields and a list of buffs, tagged 1 to 7. It has no ResFunc, NewRes or
/// ReturnCode, because it is neither a request nor a response.
/// </summary>
public class FishingNewGuildData : BProtocolBase
{
	private BCryptInt __iGrade = new BCryptInt();
	private BCryptInt __iInviteGrade = new BCryptInt();
	private BCryptInt __iGuildLevel = new BCryptInt();
	private BCryptInt __iUnLockLevel = new BCryptInt();
	private BCryptInt __iMemberCount = new BCryptInt();
	private BCryptInt __iReqCount = new BCryptInt();
	private BCryptList<FishingGuildBuff> __listBuff = new BCryptList<FishingGuildBuff>();

	
	public int m_iGrade
	{ 
		set{ __iGrade.val = value; }
		get{ return __iGrade.val; }
	}
	public int m_iInviteGrade
	{ 
		set{ __iInviteGrade.val = value; }
		get{ return __iInviteGrade.val; }
	}
	public int m_iGuildLevel
	{ 
		set{ __iGuildLevel.val = value; }
		get{ return __iGuildLevel.val; }
	}
	public int m_iUnLockLevel
	{ 
		set{ __iUnLockLevel.val = value; }
		get{ return __iUnLockLevel.val; }
	}
	public int m_iMemberCount
	{ 
		set{ __iMemberCount.val = value; }
		get{ return __iMemberCount.val; }
	}
	public int m_iReqCount
	{ 
		set{ __iReqCount.val = value; }
		get{ return __iReqCount.val; }
	}
	public BCryptList<FishingGuildBuff> m_listBuff{ get{ return __listBuff; } }

	public override ushort PacketID() { return 0; }
	
	public void Set(FishingNewGuildData v)
	{
		__iGrade.val = v.m_iGrade;
		__iInviteGrade.val = v.m_iInviteGrade;
		__iGuildLevel.val = v.m_iGuildLevel;
		__iUnLockLevel.val = v.m_iUnLockLevel;
		__iMemberCount.val = v.m_iMemberCount;
		__iReqCount.val = v.m_iReqCount;
		// The buff list is copied through BCryptList.Set, like the list in FishingResUsersInfo.
		__listBuff.Set(v.m_listBuff);

		if( IsCrypt ){ SetCrypt(); }
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__iGrade.SetCrypt();
		__iInviteGrade.SetCrypt();
		__iGuildLevel.SetCrypt();
		__iUnLockLevel.SetCrypt();
		__iMemberCount.SetCrypt();
		__iReqCount.SetCrypt();
		__listBuff.SetCrypt();

	}
	
	public override bool Write(BProtocolStreamWrite s)
	{
		if( !s.Write(__iGrade, 1) ){ return false; }
		if( !s.Write(__iInviteGrade, 2) ){ return false; }
		if( !s.Write(__iGuildLevel, 3) ){ return false; }
		if( !s.Write(__iUnLockLevel, 4) ){ return false; }
		if( !s.Write(__iMemberCount, 5) ){ return false; }
		if( !s.Write(__iReqCount, 6) ){ return false; }
		// The buff list is the last field, under tag 7, so a failed scalar write returns false
		// before the list is written.
		if( !s.WriteArray<FishingGuildBuff>(__listBuff, 7) ){ return false; }

		return true;
	}
	
	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read(__iGrade, 1) ){ return false; }
		if( !s.Read(__iInviteGrade, 2) ){ return false; }
		if( !s.Read(__iGuildLevel, 3) ){ return false; }
		if( !s.Read(__iUnLockLevel, 4) ){ return false; }
		if( !s.Read(__iMemberCount, 5) ){ return false; }
		if( !s.Read(__iReqCount, 6) ){ return false; }
		if( !s.ReadArray<FishingGuildBuff>(__listBuff, 7) ){ return false; }

		return true;
	}
	
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iGrade); 
		json.SetField("m2", m_iInviteGrade); 
		json.SetField("m3", m_iGuildLevel); 
		json.SetField("m4", m_iUnLockLevel); 
		json.SetField("m5", m_iMemberCount); 
		json.SetField("m6", m_iReqCount); 
		JSONObject js_m_listBuff = JSONObject.arr; foreach (FishingGuildBuff item in m_listBuff) { JSONObject child = JSONObject.obj; item.Write(child); js_m_listBuff.Add(child); }
		json.SetField("m7", js_m_listBuff); 
	}

	public override void Read(JSONObject json) 
	{
		m_iGrade = json["m1"].i;
		m_iInviteGrade = json["m2"].i;
		m_iGuildLevel = json["m3"].i;
		m_iUnLockLevel = json["m4"].i;
		m_iMemberCount = json["m5"].i;
		m_iReqCount = json["m6"].i;
			
		// Same handling as in FishingResUsersInfo: only an array is read, non-object elements are
		// skipped, and buffs are added after any already in m_listBuff.
		if (json["m7"].type == JSONObject.Type.ARRAY)
		{
			var arrayList = json["m7"];
			foreach(var node in arrayList.list)
			{
				if(node.type != JSONObject.Type.OBJECT)
				{
					if( D.L ) UnityEngine.Debug.LogError("json is not object,"+node.type);
					continue;
				}

				FishingGuildBuff v = new FishingGuildBuff();
				v.Read(node);
				m_listBuff.Add(v);
			}
		}
	}
}

/// <summary>
/// Request with no fields. Set only applies SetCrypt again, the binary Write and Read return true
/// without using the stream, and the JSON methods do nothing.
/// </summary>
public class FishingReqLevelUpRewardData : BProtocolBase
{

	public delegate void ResFunc(FishingResLevelUpRewardData res);

	public FishingResLevelUpRewardData NewRes{ get{ return new FishingResLevelUpRewardData(); } }
	

	public override ushort PacketID() { return 0; }
	
	public void Set(FishingReqLevelUpRewardData v)
	{

		if( IsCrypt ){ SetCrypt(); }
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
/// Response carrying only a return code.
/// </summary>
public class FishingResLevelUpRewardData : BProtocolBase
{

	private BCryptInt __iReturnCode = new BCryptInt();

	public int m_iReturnCode
	{ 
		set{ __iReturnCode.val = value; }
		get{ return __iReturnCode.val; }
	}

	public override ushort PacketID() { return 0; }
	public override int ReturnCode() { return m_iReturnCode; }
	
	public void Set(FishingResLevelUpRewardData v)
	{
		__iReturnCode.val = v.m_iReturnCode;

		if( IsCrypt ){ SetCrypt(); }
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();

	}
	
	public override bool Write(BProtocolStreamWrite s)
	{
		if( !s.Write(__iReturnCode, 1) ){ return false; }

		return true;
	}
	
	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read(__iReturnCode, 1) ){ return false; }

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
/// Request with a single int reward level, under tag 1 and key m1.
/// </summary>
public class FishingReqLevelUpRewardComplete : BProtocolBase
{
	private BCryptInt __iRewardLevel = new BCryptInt();

	public delegate void ResFunc(FishingResLevelUpRewardComplete res);

	public FishingResLevelUpRewardComplete NewRes{ get{ return new FishingResLevelUpRewardComplete(); } }
	
	public int m_iRewardLevel
	{ 
		set{ __iRewardLevel.val = value; }
		get{ return __iRewardLevel.val; }
	}

	public override ushort PacketID() { return 0; }
	
	public void Set(FishingReqLevelUpRewardComplete v)
	{
		__iRewardLevel.val = v.m_iRewardLevel;

		if( IsCrypt ){ SetCrypt(); }
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__iRewardLevel.SetCrypt();

	}
	
	public override bool Write(BProtocolStreamWrite s)
	{
		if( !s.Write(__iRewardLevel, 1) ){ return false; }

		return true;
	}
	
	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read(__iRewardLevel, 1) ){ return false; }

		return true;
	}
	
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iRewardLevel); 
	}

	public override void Read(JSONObject json) 
	{
		m_iRewardLevel = json["m1"].i;
	}
}

public class FishingResLevelUpRewardComplete : BProtocolBase
{

	private BCryptInt __iReturnCode = new BCryptInt();
	/// <summary>
	/// A bool is kept in its own BCryptBool wrapper and read from JSON with .b.
	/// </summary>
	private BCryptBool __bNewMail = new BCryptBool();

	public int m_iReturnCode
	{ 
		set{ __iReturnCode.val = value; }
		get{ return __iReturnCode.val; }
	}
	public bool m_bNewMail
	{ 
		set{ __bNewMail.val = value; }
		get{ return __bNewMail.val; }
	}

	public override ushort PacketID() { return 0; }
	public override int ReturnCode() { return m_iReturnCode; }
	
	public void Set(FishingResLevelUpRewardComplete v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		__bNewMail.val = v.m_bNewMail;

		if( IsCrypt ){ SetCrypt(); }
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__bNewMail.SetCrypt();

	}
	
	public override bool Write(BProtocolStreamWrite s)
	{
		if( !s.Write(__iReturnCode, 1) ){ return false; }
		// Tag 2 follows the return code; Read has to take the two fields in the same order.
		if( !s.Write(__bNewMail, 2) ){ return false; }

		return true;
	}
	
	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read(__iReturnCode, 1) ){ return false; }
		if( !s.Read(__bNewMail, 2) ){ return false; }

		return true;
	}
	
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode); 
		json.SetField("m2", m_bNewMail); 
	}

	public override void Read(JSONObject json) 
	{
		m_iReturnCode = json["m1"].i;
		m_bNewMail = json["m2"].b;
	}
}

/// <summary>
/// Request whose payload is a whole JSONObject. The binary Write and Read never touch the stream,
/// so the payload moves only through the JSON form.
/// </summary>
public class FishingReqJsonAction : BProtocolBase
{
	/// <summary>
	/// Public field with no wrapper, so SetCrypt has nothing to do for it beyond the base call.
	/// </summary>
	public JSONObject m_jsend = JSONObject.obj; 
	private JSONObject __jsend = new JSONObject();

	public delegate void ResFunc(FishingResJsonAction res);

	public FishingResJsonAction NewRes{ get{ return new FishingResJsonAction(); } }
	

	public override ushort PacketID() { return 0; }
	
	public void Set(FishingReqJsonAction v)
	{
		// Takes v's payload as it is and also places it in __jsend, so after Set both fields point
		// at v's JSON object.
		m_jsend = v.m_jsend;
		__jsend = m_jsend;

		if( IsCrypt ){ SetCrypt(); }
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
		// The whole payload object is stored under m1, not broken into separate keys.
		json.SetField("m1", m_jsend); 
	}

	public override void Read(JSONObject json) 
	{
		// Takes whatever m1 holds without checking its type, unlike the array readers above.
		m_jsend = json["m1"];
	}
}
