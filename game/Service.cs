/*
 * Defines request and response message pairs that derive from BProtocolBase, plus one nested
 * reward record. Each request exposes NewRes, which builds its matching response, and a ResFunc
 * delegate that takes that response. Every class keeps its values in BCrypt wrapper objects and
 * exposes them as plain typed properties through .val. Each message can be serialized two ways: a
 * binary stream with numbered fields, and JSON with keys "m1", "m2" and so on that follow the same
 * numbering. Set copies another instance and re-runs SetCrypt when IsCrypt is true.
 * FishingResWeeklyMission nests a list of FishingWeeklyMissionRewardData, each serialized through
 * that record's own Write and Read.
 */
using UnityEngine;
using System;

#pragma warning disable 0219

/// <summary>
/// Request carrying a 64-bit division UID and a 32-bit reward type, field numbers 1 and 2 in both
/// encodings; it is paired with FishingResDivisionRewardTake.
/// </summary>
public class FishingReqDivisionRewardTake : BProtocolBase
{
	/// <summary>
	/// Wrapped backing values; outside code reaches them only through the m_ properties, which read
	/// and write .val.
	/// </summary>
	private BCryptInt64		__nDivisionUID;
	private BCryptInt		__iRewardType;


	/// <summary>
	/// The property accessors and SetCrypt dereference these wrappers directly, so all of them must
	/// be allocated here before any other member is used.
	/// </summary>
	public FishingReqDivisionRewardTake()
	{		
		__nDivisionUID = new BCryptInt64();
		__iRewardType = new BCryptInt();
	}
	/// <summary>
	/// Builds a fresh response object on every access and never caches it, so two reads give two
	/// distinct instances.
	/// </summary>
	public FishingResDivisionRewardTake	NewRes
	{
		get
		{
			return new FishingResDivisionRewardTake();
		}
	}
	
	public Int64 m_nDivisionUID
	{
		get
		{
			return __nDivisionUID.val;
		}
		set
		{
			__nDivisionUID.val = value;
		}		
	}	
	
	public Int32 m_iRewardType
	{
		get
		{
			return __iRewardType.val;
		}
		set
		{
			__iRewardType.val = value;
		}		
	}

	public override ushort PacketID()
	{
		return 0;
	}

	/// <summary>
	/// Copies both values by reading v's public properties into this instance's wrappers. The
	/// wrappers themselves are not shared, so later changes to v do not reach this object.
	/// </summary>
	public void Set(FishingReqDivisionRewardTake v)
	{		
		__nDivisionUID.val = v.m_nDivisionUID;
		__iRewardType.val = v.m_iRewardType;

		// IsCrypt comes from the base class; SetCrypt runs only after every field has been
		// assigned, so each wrapper it touches already holds its new value.
		if (IsCrypt)
			SetCrypt();
	}

	/// <summary>
	/// Calls base.SetCrypt first, then every wrapper the class owns; a newly added field must also
	/// be added here, or it is left out of this step.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		
		__nDivisionUID.SetCrypt();		
		__iRewardType.SetCrypt();		
	}


	/// <summary>
	/// Writes fields in ascending field-number order and stops at the first failed write, so a
	/// false result can leave only part of the message in the stream. The numbers must match those
	/// used in Read and on the other side of the protocol.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__nDivisionUID, 1))
			return false;
		if (!s.Write(__iRewardType, 2))
			return false;
		return true;
	}

	/// <summary>
	/// Reads the same numbered fields in the same order as Write; on failure the fields read so far
	/// keep their new values and the rest keep their old ones.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__nDivisionUID, 1))
			return false;
		if (!s.Read(__iRewardType, 2))
			return false;
		return true;
	}

	/// <summary>
	/// Example: with m_nDivisionUID 5 and m_iRewardType 2, the object receives "m1": 5 and "m2": 2;
	/// JSON keys follow the binary field numbers.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nDivisionUID);
		json.SetField("m2", m_iRewardType);
	}
	
	/// <summary>
	/// The 64-bit UID is taken through .l and the reward type through .i, matching each property's
	/// width.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_nDivisionUID = json["m1"].l;
		m_iRewardType = json["m2"].i;
	}	

	/// <summary>
	/// Callback type that receives the matching response once it arrives.
	/// </summary>
	public delegate void ResFunc(FishingResDivisionRewardTake res);
}
/// <summary>
/// Response to FishingReqDivisionRewardTake: a return code in field 1 and a mail flag in field 2.
/// </summary>
public class FishingResDivisionRewardTake : BProtocolBase
{
	/// <summary>
	/// The return code is the first field in both encodings, the layout every response class in
	/// this file shares.
	/// </summary>
	private BCryptInt		__iReturnCode;
	private BCryptBool		__bNewMail;


	public FishingResDivisionRewardTake()
	{		
		__iReturnCode = new BCryptInt();
		__bNewMail = new BCryptBool();
	}
	
	public Int32 m_iReturnCode
	{
		get
		{
			return __iReturnCode.val;
		}
		set
		{
			__iReturnCode.val = value;
		}		
	}	
	
	public Boolean m_bNewMail
	{
		get
		{
			return __bNewMail.val;
		}
		set
		{
			__bNewMail.val = value;
		}		
	}

	public override ushort PacketID()
	{
		return 0;
	}

	/// <summary>
	/// Hands the wrapped return code to base-class code, which can check the result without knowing
	/// the concrete response type.
	/// </summary>
	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	
	/// <summary>
	/// Copies both values from v through its properties, then repeats SetCrypt when IsCrypt is set,
	/// as the request classes do.
	/// </summary>
	public void Set(FishingResDivisionRewardTake v)
	{		
		__iReturnCode.val = v.m_iReturnCode;
		__bNewMail.val = v.m_bNewMail;

		if (IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		
		__iReturnCode.SetCrypt();		
		__bNewMail.SetCrypt();		
	}


	/// <summary>
	/// The boolean flag is written as field 2 right after the return code; failure on either stops
	/// the write.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__iReturnCode, 1))
			return false;
		if (!s.Write(__bNewMail, 2))
			return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iReturnCode, 1))
			return false;
		if (!s.Read(__bNewMail, 2))
			return false;
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_bNewMail);
	}
	
	/// <summary>
	/// The flag is read through .b, so the "m2" entry is expected to hold a JSON boolean.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		m_bNewMail = json["m2"].b;
	}	
}
/// <summary>
/// Request with two 32-bit integers, a language code and a social type, in fields 1 and 2; paired
/// with FishingResGetSNSUrl.
/// </summary>
public class FishingReqGetSNSUrl : BProtocolBase
{
	private BCryptInt		__iLangCode;
	private BCryptInt		__iSocialType;


	public FishingReqGetSNSUrl()
	{		
		__iLangCode = new BCryptInt();
		__iSocialType = new BCryptInt();
	}
	public FishingResGetSNSUrl	NewRes
	{
		get
		{
			return new FishingResGetSNSUrl();
		}
	}
	
	public Int32 m_iLangCode
	{
		get
		{
			return __iLangCode.val;
		}
		set
		{
			__iLangCode.val = value;
		}		
	}	
	
	public Int32 m_iSocialType
	{
		get
		{
			return __iSocialType.val;
		}
		set
		{
			__iSocialType.val = value;
		}		
	}

	public override ushort PacketID()
	{
		return 0;
	}

	public void Set(FishingReqGetSNSUrl v)
	{		
		__iLangCode.val = v.m_iLangCode;
		__iSocialType.val = v.m_iSocialType;

		if (IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		
		__iLangCode.SetCrypt();		
		__iSocialType.SetCrypt();		
	}


	/// <summary>
	/// Writes both integers in field order; keep the numbering in step with Read and with the JSON
	/// keys.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__iLangCode, 1))
			return false;
		if (!s.Write(__iSocialType, 2))
			return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iLangCode, 1))
			return false;
		if (!s.Read(__iSocialType, 2))
			return false;
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iLangCode);
		json.SetField("m2", m_iSocialType);
	}
	
	/// <summary>
	/// Both values come back through .i because both are Int32.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_iLangCode = json["m1"].i;
		m_iSocialType = json["m2"].i;
	}	

	public delegate void ResFunc(FishingResGetSNSUrl res);
}
/// <summary>
/// Response carrying a return code and a single string in fields 1 and 2.
/// </summary>
public class FishingResGetSNSUrl : BProtocolBase
{
	private BCryptInt		__iReturnCode;
	/// <summary>
	/// String values also go through a wrapper, so the m_strURL property reads and writes .val just
	/// as the numeric fields do.
	/// </summary>
	private BCryptString		__strURL;


	public FishingResGetSNSUrl()
	{		
		__iReturnCode = new BCryptInt();
		__strURL = new BCryptString();
	}
	
	public Int32 m_iReturnCode
	{
		get
		{
			return __iReturnCode.val;
		}
		set
		{
			__iReturnCode.val = value;
		}		
	}	
	
	public String m_strURL
	{
		get
		{
			return __strURL.val;
		}
		set
		{
			__strURL.val = value;
		}		
	}

	public override ushort PacketID()
	{
		return 0;
	}

	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	
	public void Set(FishingResGetSNSUrl v)
	{		
		__iReturnCode.val = v.m_iReturnCode;
		__strURL.val = v.m_strURL;

		if (IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		
		__iReturnCode.SetCrypt();		
		__strURL.SetCrypt();		
	}


	/// <summary>
	/// The string wrapper is written through the same Write overload family as the integers, tagged
	/// as field 2.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__iReturnCode, 1))
			return false;
		if (!s.Write(__strURL, 2))
			return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iReturnCode, 1))
			return false;
		if (!s.Read(__strURL, 2))
			return false;
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_strURL);
	}
	
	/// <summary>
	/// The URL is read through .str, so the "m2" entry is expected to be a JSON string.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		m_strURL = json["m2"].str;
	}	
}
/// <summary>
/// Request with no fields: only the message type itself is sent, and it is paired with
/// FishingResChangeLanguage.
/// </summary>
public class FishingReqChangeLanguage : BProtocolBase
{

	public FishingReqChangeLanguage()
	{		
	}
	public FishingResChangeLanguage	NewRes
	{
		get
		{
			return new FishingResChangeLanguage();
		}
	}
	

	public override ushort PacketID()
	{
		return 0;
	}

	/// <summary>
	/// No values to copy; the only effect is the base-level SetCrypt when IsCrypt is set.
	/// </summary>
	public void Set(FishingReqChangeLanguage v)
	{		

		if (IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		
	}


	/// <summary>
	/// Returns true without touching the stream, so the encoded body is empty; the matching Read
	/// likewise consumes nothing.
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

	public delegate void ResFunc(FishingResChangeLanguage res);
}
/// <summary>
/// Response holding only a return code in field 1.
/// </summary>
public class FishingResChangeLanguage : BProtocolBase
{
	private BCryptInt		__iReturnCode;


	public FishingResChangeLanguage()
	{		
		__iReturnCode = new BCryptInt();
	}
	
	public Int32 m_iReturnCode
	{
		get
		{
			return __iReturnCode.val;
		}
		set
		{
			__iReturnCode.val = value;
		}		
	}

	public override ushort PacketID()
	{
		return 0;
	}

	/// <summary>
	/// Gives base-class code the return code without a cast to this type.
	/// </summary>
	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	
	public void Set(FishingResChangeLanguage v)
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
		if (!s.Write(__iReturnCode, 1))
			return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iReturnCode, 1))
			return false;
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
/// Request with a 64-bit socket UID in field 1 and a boolean favorite flag in field 2; paired with
/// FishingResPearlFavorite.
/// </summary>
public class FishingReqPearlFavorite : BProtocolBase
{
	private BCryptInt64		__nSocketUID;
	private BCryptBool		__bFavorite;


	public FishingReqPearlFavorite()
	{		
		__nSocketUID = new BCryptInt64();
		__bFavorite = new BCryptBool();
	}
	public FishingResPearlFavorite	NewRes
	{
		get
		{
			return new FishingResPearlFavorite();
		}
	}
	
	public Int64 m_nSocketUID
	{
		get
		{
			return __nSocketUID.val;
		}
		set
		{
			__nSocketUID.val = value;
		}		
	}	
	
	public Boolean m_bFavorite
	{
		get
		{
			return __bFavorite.val;
		}
		set
		{
			__bFavorite.val = value;
		}		
	}

	public override ushort PacketID()
	{
		return 0;
	}

	public void Set(FishingReqPearlFavorite v)
	{		
		__nSocketUID.val = v.m_nSocketUID;
		__bFavorite.val = v.m_bFavorite;

		if (IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		
		__nSocketUID.SetCrypt();		
		__bFavorite.SetCrypt();		
	}


	/// <summary>
	/// UID first, then flag; writing stops at the first failure.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__nSocketUID, 1))
			return false;
		if (!s.Write(__bFavorite, 2))
			return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__nSocketUID, 1))
			return false;
		if (!s.Read(__bFavorite, 2))
			return false;
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nSocketUID);
		json.SetField("m2", m_bFavorite);
	}
	
	/// <summary>
	/// The UID is read with .l because it is Int64; reading it with .i would not match the
	/// property's width.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_nSocketUID = json["m1"].l;
		m_bFavorite = json["m2"].b;
	}	

	public delegate void ResFunc(FishingResPearlFavorite res);
}
/// <summary>
/// Response with a return code and its own boolean favorite flag, in fields 1 and 2.
/// </summary>
public class FishingResPearlFavorite : BProtocolBase
{
	private BCryptInt		__iReturnCode;
	private BCryptBool		__bFavorite;


	public FishingResPearlFavorite()
	{		
		__iReturnCode = new BCryptInt();
		__bFavorite = new BCryptBool();
	}
	
	public Int32 m_iReturnCode
	{
		get
		{
			return __iReturnCode.val;
		}
		set
		{
			__iReturnCode.val = value;
		}		
	}	
	
	public Boolean m_bFavorite
	{
		get
		{
			return __bFavorite.val;
		}
		set
		{
			__bFavorite.val = value;
		}		
	}

	public override ushort PacketID()
	{
		return 0;
	}

	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	
	/// <summary>
	/// Copies the return code and flag from v, then re-runs SetCrypt if the instance is in crypt
	/// mode.
	/// </summary>
	public void Set(FishingResPearlFavorite v)
	{		
		__iReturnCode.val = v.m_iReturnCode;
		__bFavorite.val = v.m_bFavorite;

		if (IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		
		__iReturnCode.SetCrypt();		
		__bFavorite.SetCrypt();		
	}


	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__iReturnCode, 1))
			return false;
		if (!s.Write(__bFavorite, 2))
			return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iReturnCode, 1))
			return false;
		if (!s.Read(__bFavorite, 2))
			return false;
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_bFavorite);
	}
	
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		m_bFavorite = json["m2"].b;
	}	
}


/// <summary>
/// Request with a single 32-bit target-day value in field 1; paired with FishingResComeBackEvent.
/// </summary>
public class FishingReqComeBackEvent : BProtocolBase
{
	private BCryptInt		__iTargetDay;


	public FishingReqComeBackEvent()
	{		
		__iTargetDay = new BCryptInt();
	}
	public FishingResComeBackEvent	NewRes
	{
		get
		{
			return new FishingResComeBackEvent();
		}
	}
	
	public Int32 m_iTargetDay
	{
		get
		{
			return __iTargetDay.val;
		}
		set
		{
			__iTargetDay.val = value;
		}		
	}

	public override ushort PacketID()
	{
		return 0;
	}

	public void Set(FishingReqComeBackEvent v)
	{		
		__iTargetDay.val = v.m_iTargetDay;

		if (IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		
		__iTargetDay.SetCrypt();		
	}


	/// <summary>
	/// Only field 1 is written, so the binary body holds exactly one value.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__iTargetDay, 1))
			return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iTargetDay, 1))
			return false;
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iTargetDay);
	}
	
	public override void Read(JSONObject json)
	{
		m_iTargetDay = json["m1"].i;
	}	

	public delegate void ResFunc(FishingResComeBackEvent res);
}
/// <summary>
/// Response holding only a return code in field 1, with the same shape as the other single-code
/// responses.
/// </summary>
public class FishingResComeBackEvent : BProtocolBase
{
	private BCryptInt		__iReturnCode;


	public FishingResComeBackEvent()
	{		
		__iReturnCode = new BCryptInt();
	}
	
	public Int32 m_iReturnCode
	{
		get
		{
			return __iReturnCode.val;
		}
		set
		{
			__iReturnCode.val = value;
		}		
	}

	public override ushort PacketID()
	{
		return 0;
	}

	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	
	public void Set(FishingResComeBackEvent v)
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
		if (!s.Write(__iReturnCode, 1))
			return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iReturnCode, 1))
			return false;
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
/// Nested record, not a request or response: it has no NewRes, ResFunc or ReturnCode, and is used
/// as the element type of FishingResWeeklyMission's reward list. It holds five integers and two
/// strings in fields 1 to 7.
/// </summary>
public class FishingWeeklyMissionRewardData : BProtocolBase
{
	private BCryptInt		__iType;
	private BCryptInt		__iValue;
	private BCryptInt		__iMax;
	private BCryptInt		__iReward;
	private BCryptString		__strItemID;
	private BCryptInt		__iItemCount;
	private BCryptString		__strToolTip;


	/// <summary>
	/// All seven wrappers are created up front because Set, SetCrypt and both serializers touch
	/// every one of them.
	/// </summary>
	public FishingWeeklyMissionRewardData()
	{		
		__iType = new BCryptInt();
		__iValue = new BCryptInt();
		__iMax = new BCryptInt();
		__iReward = new BCryptInt();
		__strItemID = new BCryptString();
		__iItemCount = new BCryptInt();
		__strToolTip = new BCryptString();
	}
	
	public Int32 m_iType
	{
		get
		{
			return __iType.val;
		}
		set
		{
			__iType.val = value;
		}		
	}	
	
	public Int32 m_iValue
	{
		get
		{
			return __iValue.val;
		}
		set
		{
			__iValue.val = value;
		}		
	}	
	
	public Int32 m_iMax
	{
		get
		{
			return __iMax.val;
		}
		set
		{
			__iMax.val = value;
		}		
	}	
	
	public Int32 m_iReward
	{
		get
		{
			return __iReward.val;
		}
		set
		{
			__iReward.val = value;
		}		
	}	
	
	public String m_strItemID
	{
		get
		{
			return __strItemID.val;
		}
		set
		{
			__strItemID.val = value;
		}		
	}	
	
	public Int32 m_iItemCount
	{
		get
		{
			return __iItemCount.val;
		}
		set
		{
			__iItemCount.val = value;
		}		
	}	
	
	public String m_strToolTip
	{
		get
		{
			return __strToolTip.val;
		}
		set
		{
			__strToolTip.val = value;
		}		
	}

	public override ushort PacketID()
	{
		return 0;
	}

	/// <summary>
	/// Copies all seven values in field order; a new field needs a line here as well as in the
	/// constructor, SetCrypt, both Writes and both Reads.
	/// </summary>
	public void Set(FishingWeeklyMissionRewardData v)
	{		
		__iType.val = v.m_iType;
		__iValue.val = v.m_iValue;
		__iMax.val = v.m_iMax;
		__iReward.val = v.m_iReward;
		__strItemID.val = v.m_strItemID;
		__iItemCount.val = v.m_iItemCount;
		__strToolTip.val = v.m_strToolTip;

		if (IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		
		__iType.SetCrypt();		
		__iValue.SetCrypt();		
		__iMax.SetCrypt();		
		__iReward.SetCrypt();		
		__strItemID.SetCrypt();		
		__iItemCount.SetCrypt();		
		__strToolTip.SetCrypt();		
	}


	/// <summary>
	/// Writes fields 1 through 7 in order; strings take numbers 5 and 7 between the integers, so
	/// the numbering follows declaration order, not type.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__iType, 1))
			return false;
		if (!s.Write(__iValue, 2))
			return false;
		if (!s.Write(__iMax, 3))
			return false;
		if (!s.Write(__iReward, 4))
			return false;
		if (!s.Write(__strItemID, 5))
			return false;
		if (!s.Write(__iItemCount, 6))
			return false;
		if (!s.Write(__strToolTip, 7))
			return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iType, 1))
			return false;
		if (!s.Read(__iValue, 2))
			return false;
		if (!s.Read(__iMax, 3))
			return false;
		if (!s.Read(__iReward, 4))
			return false;
		if (!s.Read(__strItemID, 5))
			return false;
		if (!s.Read(__iItemCount, 6))
			return false;
		if (!s.Read(__strToolTip, 7))
			return false;
		return true;
	}

	/// <summary>
	/// Keys "m1" to "m7" match binary field numbers 1 to 7 one for one.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iType);
		json.SetField("m2", m_iValue);
		json.SetField("m3", m_iMax);
		json.SetField("m4", m_iReward);
		json.SetField("m5", m_strItemID);
		json.SetField("m6", m_iItemCount);
		json.SetField("m7", m_strToolTip);
	}
	
	/// <summary>
	/// Integers come through .i and the item ID and tooltip through .str; the object is filled in
	/// place, so this method is called on a freshly built instance.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_iType = json["m1"].i;
		m_iValue = json["m2"].i;
		m_iMax = json["m3"].i;
		m_iReward = json["m4"].i;
		m_strItemID = json["m5"].str;
		m_iItemCount = json["m6"].i;
		m_strToolTip = json["m7"].str;
	}	
}


/// <summary>
/// Request with no fields; an empty body is enough to ask for FishingResWeeklyMission.
/// </summary>
public class FishingReqWeeklyMission : BProtocolBase
{

	public FishingReqWeeklyMission()
	{		
	}
	public FishingResWeeklyMission	NewRes
	{
		get
		{
			return new FishingResWeeklyMission();
		}
	}
	

	public override ushort PacketID()
	{
		return 0;
	}

	public void Set(FishingReqWeeklyMission v)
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

	public delegate void ResFunc(FishingResWeeklyMission res);
}
/// <summary>
/// Response with a return code, three more integers and a list of FishingWeeklyMissionRewardData
/// records in fields 1 to 5.
/// </summary>
public class FishingResWeeklyMission : BProtocolBase
{
	private BCryptInt		__iReturnCode;
	private BCryptInt		__iStartLeft;
	private BCryptInt		__iStartLevel;
	private BCryptInt		__iRemainLeft;
	/// <summary>
	/// Created once in the constructor and never replaced, because the property below has no
	/// setter.
	/// </summary>
	private BCryptList<FishingWeeklyMissionRewardData>		__listWeeklyMissionReward;


	public FishingResWeeklyMission()
	{		
		__iReturnCode = new BCryptInt();
		__iStartLeft = new BCryptInt();
		__iStartLevel = new BCryptInt();
		__iRemainLeft = new BCryptInt();
		__listWeeklyMissionReward = new BCryptList<FishingWeeklyMissionRewardData>();
	}
	
	public Int32 m_iReturnCode
	{
		get
		{
			return __iReturnCode.val;
		}
		set
		{
			__iReturnCode.val = value;
		}		
	}	
	
	public Int32 m_iStartLeft
	{
		get
		{
			return __iStartLeft.val;
		}
		set
		{
			__iStartLeft.val = value;
		}		
	}	
	
	public Int32 m_iStartLevel
	{
		get
		{
			return __iStartLevel.val;
		}
		set
		{
			__iStartLevel.val = value;
		}		
	}	
	
	public Int32 m_iRemainLeft
	{
		get
		{
			return __iRemainLeft.val;
		}
		set
		{
			__iRemainLeft.val = value;
		}		
	}	
	
	/// <summary>
	/// Get-only: callers change the list's contents but cannot swap in another list object.
	/// </summary>
	public BCryptList<FishingWeeklyMissionRewardData> m_listWeeklyMissionReward
	{
		get
		{
			return __listWeeklyMissionReward;
		}
	}

	public override ushort PacketID()
	{
		return 0;
	}

	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	
	/// <summary>
	/// The four integers are copied by value; the list is handed to BCryptList.Set instead of being
	/// reassigned, so this object keeps its own list instance.
	/// </summary>
	public void Set(FishingResWeeklyMission v)
	{		
		__iReturnCode.val = v.m_iReturnCode;
		__iStartLeft.val = v.m_iStartLeft;
		__iStartLevel.val = v.m_iStartLevel;
		__iRemainLeft.val = v.m_iRemainLeft;
				__listWeeklyMissionReward.Set(v.m_listWeeklyMissionReward);

		if (IsCrypt)
			SetCrypt();
	}

	/// <summary>
	/// The list's SetCrypt runs with the scalar wrappers, after base.SetCrypt.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		
		__iReturnCode.SetCrypt();		
		__iStartLeft.SetCrypt();		
		__iStartLevel.SetCrypt();		
		__iRemainLeft.SetCrypt();		
		__listWeeklyMissionReward.SetCrypt();		
	}


	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__iReturnCode, 1))
			return false;
		if (!s.Write(__iStartLeft, 2))
			return false;
		if (!s.Write(__iStartLevel, 3))
			return false;
		if (!s.Write(__iRemainLeft, 4))
			return false;
		// The list is written as one array field numbered 5, after the four scalar fields.
		if (!s.WriteArray(m_listWeeklyMissionReward, 5))
			return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iReturnCode, 1))
			return false;
		if (!s.Read(__iStartLeft, 2))
			return false;
		if (!s.Read(__iStartLevel, 3))
			return false;
		if (!s.Read(__iRemainLeft, 4))
			return false;
		// The array is read into the existing list object, since the property cannot be
		// reassigned.
		if (!s.ReadArray(m_listWeeklyMissionReward, 5))
			return false;
		return true;
	}

	/// <summary>
	/// Example: with two records in the list, "m5" becomes a JSON array of two objects, each
	/// holding its own "m1" to "m7".
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_iStartLeft);
		json.SetField("m3", m_iStartLevel);
		json.SetField("m4", m_iRemainLeft);
		// Each record writes into its own empty JSON object, and the objects are added in list
		// order, so element positions are preserved.
		JSONObject jsonArr_listWeeklyMissionReward = JSONObject.arr;
		foreach (FishingWeeklyMissionRewardData iter in m_listWeeklyMissionReward)
		{
			JSONObject json_temp = JSONObject.obj;
			iter.Write(json_temp);
			jsonArr_listWeeklyMissionReward.Add(json_temp);
		}
		json.SetField("m5", jsonArr_listWeeklyMissionReward);
	}
	
	/// <summary>
	/// The four scalars are always assigned; the list is touched only when "m5" is a JSON array.
	/// Records are appended to whatever the list already holds, and nothing here clears it first.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		m_iStartLeft = json["m2"].i;
		m_iStartLevel = json["m3"].i;
		m_iRemainLeft = json["m4"].i;
			// When "m5" is not an array, this branch is skipped and the list keeps its earlier
			// contents.
			if (json["m5"].type == JSONObject.Type.ARRAY)
			{
				JSONObject array = json["m5"];
				foreach (JSONObject json_temp in array.list)
				{
					// Entries that are not objects are skipped instead of stopping the read, so
					// the remaining entries are still loaded; the error is logged only when D.L is
					// true.
					if (json_temp.type != JSONObject.Type.OBJECT)
					{
						if (D.L) {UnityEngine.Debug.LogError("json is not object," + json_temp.type);}
						continue;
					}

					// Each entry gets a new record object, so list elements never share state with
					// one another.
					FishingWeeklyMissionRewardData v_FishingWeeklyMissionRewardData = new FishingWeeklyMissionRewardData();
					v_FishingWeeklyMissionRewardData.Read(json_temp);
					m_listWeeklyMissionReward.Add(v_FishingWeeklyMissionRewardData);
				}
			}
	}	
}
/// <summary>
/// Request with one 32-bit mission index in field 1; paired with FishingResWeeklyMissionReward.
/// </summary>
public class FishingReqWeeklyMissionReward : BProtocolBase
{
	private BCryptInt		__iMissionIndex;


	public FishingReqWeeklyMissionReward()
	{		
		__iMissionIndex = new BCryptInt();
	}
	public FishingResWeeklyMissionReward	NewRes
	{
		get
		{
			return new FishingResWeeklyMissionReward();
		}
	}
	
	public Int32 m_iMissionIndex
	{
		get
		{
			return __iMissionIndex.val;
		}
		set
		{
			__iMissionIndex.val = value;
		}		
	}

	public override ushort PacketID()
	{
		return 0;
	}

	public void Set(FishingReqWeeklyMissionReward v)
	{		
		__iMissionIndex.val = v.m_iMissionIndex;

		if (IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		
		__iMissionIndex.SetCrypt();		
	}


	public override bool Write(BProtocolStreamWrite s)
	{
		// Only the index is written, as field 1.
		if (!s.Write(__iMissionIndex, 1))
			return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iMissionIndex, 1))
			return false;
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iMissionIndex);
	}
	
	public override void Read(JSONObject json)
	{
		m_iMissionIndex = json["m1"].i;
	}	

	public delegate void ResFunc(FishingResWeeklyMissionReward res);
}
/// <summary>
/// Response holding only a return code in field 1.
/// </summary>
public class FishingResWeeklyMissionReward : BProtocolBase
{
	private BCryptInt		__iReturnCode;


	public FishingResWeeklyMissionReward()
	{		
		__iReturnCode = new BCryptInt();
	}
	
	public Int32 m_iReturnCode
	{
		get
		{
			return __iReturnCode.val;
		}
		set
		{
			__iReturnCode.val = value;
		}		
	}

	public override ushort PacketID()
	{
		return 0;
	}

	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	
	public void Set(FishingResWeeklyMissionReward v)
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
		if (!s.Write(__iReturnCode, 1))
			return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iReturnCode, 1))
			return false;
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
/// Request with no fields, paired with FishingResGuildTeamworkUpdate; the message type alone makes
/// up the request.
/// </summary>
public class FishingReqGuildTeamworkUpdate : BProtocolBase
{

	public FishingReqGuildTeamworkUpdate()
	{		
	}
	public FishingResGuildTeamworkUpdate	NewRes
	{
		get
		{
			return new FishingResGuildTeamworkUpdate();
		}
	}
	

	public override ushort PacketID()
	{
		return 0;
	}

	public void Set(FishingReqGuildTeamworkUpdate v)
	{		

		if (IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		
	}


	/// <summary>
	/// Returns true without writing, so the body is empty; Read likewise returns true without
	/// consuming anything.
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

	public delegate void ResFunc(FishingResGuildTeamworkUpdate res);
}
/// <summary>
/// Response holding only a return code in field 1, exposed to base-class code through ReturnCode.
/// </summary>
public class FishingResGuildTeamworkUpdate : BProtocolBase
{
	private BCryptInt		__iReturnCode;


	public FishingResGuildTeamworkUpdate()
	{		
		__iReturnCode = new BCryptInt();
	}
	
	public Int32 m_iReturnCode
	{
		get
		{
			return __iReturnCode.val;
		}
		set
		{
			__iReturnCode.val = value;
		}		
	}

	public override ushort PacketID()
	{
		return 0;
	}

	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	
	public void Set(FishingResGuildTeamworkUpdate v)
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
		if (!s.Write(__iReturnCode, 1))
			return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iReturnCode, 1))
			return false;
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
	}
	
	public override void Read(JSONObject json)
	{
		// Takes the code from "m1" through .i, matching the binary field number 1.
		m_iReturnCode = json["m1"].i;
	}	
}
