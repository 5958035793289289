/*
 * Request message for packet 116, carrying four 64-bit identifiers, a fish ID, a fish length and
 * an action string. Each value lives in a BCrypt wrapper and is reached through a property that
 * forwards to its val. The data travels either over the binary protocol stream, with fields tagged
 * 1 to 7, or as JSON under keys m1 to m7. NewRes supplies a FishingResBattleFighting (packet 117)
 * to read the reply into.
 */
using UnityEngine;

// AUTO GENERATE
public class FishingReqBattleFighting : BProtocolBase {
	/// <summary>
	/// Backing wrappers. The constructor allocates every one, so the properties below never meet a
	/// null wrapper.
	/// </summary>
	BCryptInt64 __nFriendHubUID;
	BCryptInt64 __nRodUID;
	BCryptInt64 __nReelUID;
	BCryptInt64 __nLineUID;
	BCryptString __strFishID;
	BCryptFloat __fFishLen;
	BCryptString __strAction;

	public FishingReqBattleFighting() {
		__nFriendHubUID = new BCryptInt64();
		__nRodUID = new BCryptInt64();
		__nReelUID = new BCryptInt64();
		__nLineUID = new BCryptInt64();
		__strFishID = new BCryptString();
		__fFishLen = new BCryptFloat();
		__strAction = new BCryptString();
	}

	public static ushort PACKET_ID	{ get { return  116; } }
	/// <summary>
	/// Creates a new response object on every access, so callers should keep the instance they read
	/// the reply into.
	/// </summary>
	public FishingResBattleFighting NewRes { get { return new FishingResBattleFighting(); } }
	
	public long	m_nFriendHubUID	{ 
		get {
			return __nFriendHubUID.val;
		}
		set {
			__nFriendHubUID.val = value;
		}
	}


	public long	m_nRodUID	{ 
		get {
			return __nRodUID.val;
		}
		set {
			__nRodUID.val = value;
		}
	}


	public long	m_nReelUID	{ 
		get {
			return __nReelUID.val;
		}
		set {
			__nReelUID.val = value;
		}
	}


	public long	m_nLineUID	{ 
		get {
			return __nLineUID.val;
		}
		set {
			__nLineUID.val = value;
		}
	}


	/// <summary>
	/// 물었을때 생기는 fishID
	/// </summary>
	public string	m_strFishID	{ 
		get {
			return __strFishID.val;
		}
		set {
			__strFishID.val = value;
		}
	}


	/// <summary>
	/// 물었을때 생기는 길이
	/// </summary>
	public float	m_fFishLen	{ 
		get {
			return __fFishLen.val;
		}
		set {
			__fFishLen.val = value;
		}
	}


	/// <summary>
	/// 요청 액션 (없음, 낚싯대닻김, 챔질, 줄감김)
	/// </summary>
	public string	m_strAction	{ 
		get {
			return __strAction.val;
		}
		set {
			__strAction.val = value;
		}
	}


	public override ushort PacketID() {
		return PACKET_ID;
	}


	/// <summary>
	/// Copies all seven values from v through its properties, and a null v throws at the first
	/// access. If IsCrypt is set on this message, SetCrypt runs afterwards so the copied values go
	/// through the same step as the rest of the message.
	/// </summary>
	public void Set( FishingReqBattleFighting v ) {
		__nFriendHubUID.val = v.m_nFriendHubUID;
		__nRodUID.val = v.m_nRodUID;
		__nReelUID.val = v.m_nReelUID;
		__nLineUID.val = v.m_nLineUID;
		__strFishID.val = v.m_strFishID;
		__fFishLen.val = v.m_fFishLen;
		__strAction.val = v.m_strAction;

		if (IsCrypt)
			SetCrypt();
	}
	
	
	public override void SetCrypt() {
		base.SetCrypt();
		__nFriendHubUID.SetCrypt();
		__nRodUID.SetCrypt();
		__nReelUID.SetCrypt();
		__nLineUID.SetCrypt();
		__strFishID.SetCrypt();
		__fFishLen.SetCrypt();
		__strAction.SetCrypt();
	}

	/// <summary>
	/// Writes the fields in tag order and stops at the first failed write, returning false, so the
	/// fields after it are not written. The tag numbers here must match those in Read.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s) {
		if (!s.Write(__nFriendHubUID, 		1))		return false;
		if (!s.Write(__nRodUID, 		2))		return false;
		if (!s.Write(__nReelUID, 		3))		return false;
		if (!s.Write(__nLineUID, 		4))		return false;
		if (!s.Write(__strFishID, 		5))		return false;
		if (!s.Write(__fFishLen, 		6))		return false;
		if (!s.Write(__strAction, 		7))		return false;
	
		return true;
	}

	public override bool Read(BProtocolStreamRead s) {
		if (!s.Read(__nFriendHubUID, 		1))		return false;
		if (!s.Read(__nRodUID, 		2))		return false;
		if (!s.Read(__nReelUID, 		3))		return false;
		if (!s.Read(__nLineUID, 		4))		return false;
		if (!s.Read(__strFishID, 		5))		return false;
		if (!s.Read(__fFishLen, 		6))		return false;
		if (!s.Read(__strAction, 		7))		return false;
	
		return true;
	}
	
	

	/// <summary>
	/// JSON keys are m plus the binary tag number, so m6 holds the fish length cast to float.
	/// </summary>
	public override void Write(JSONObject json) {
		json.SetField("m1", m_nFriendHubUID);
		
		json.SetField("m2", m_nRodUID);
		
		json.SetField("m3", m_nReelUID);
		
		json.SetField("m4", m_nLineUID);
		
		json.SetField("m5", m_strFishID);
		
		json.SetField("m6", (float)m_fFishLen);
		
		json.SetField("m7", m_strAction);
	}

	public override void Read(JSONObject json) {
		m_nFriendHubUID = json["m1"].l;
		m_nRodUID = json["m2"].l;
		m_nReelUID = json["m3"].l;
		m_nLineUID = json["m4"].l;
		m_strFishID = json["m5"].str;
		m_fFishLen = (float)json["m6"].f;
		m_strAction = json["m7"].str;
	}

	public delegate void ResFunc( FishingResBattleFighting res );
}
