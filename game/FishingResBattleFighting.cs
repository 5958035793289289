/*
 * Response message for packet 117, the reply to FishingReqBattleFighting, returning a return code
 * together with a fish ID and a fish length. The fields live in BCrypt wrappers behind forwarding
 * properties and are read from the binary stream as tags 1 to 3 or from JSON keys m1 to m3.
 */
using UnityEngine;

// AUTO GENERATE
public class FishingResBattleFighting : BProtocolBase {
	/// <summary>
	/// Named failure value for m_iReturnCode. ReturnCode() exposes that field to BProtocolBase
	/// callers.
	/// </summary>
	public const int ReturnCode_Fail_DB = -1;

	BCryptInt __iReturnCode;
	BCryptString __strFishID;
	BCryptFloat __fFishLen;

	public FishingResBattleFighting() {
		__iReturnCode = new BCryptInt();
		__strFishID = new BCryptString();
		__fFishLen = new BCryptFloat();
	}

	public static ushort PACKET_ID	{ get { return  117; } }
	
	public int	m_iReturnCode	{ 
		get {
			return __iReturnCode.val;
		}
		set {
			__iReturnCode.val = value;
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


	public override ushort PacketID() {
		return PACKET_ID;
	}

	/// <summary>
	/// Reports the code received in tag 1 or key m1, so callers can test the outcome without
	/// knowing this concrete type.
	/// </summary>
	public override int ReturnCode() {
		return m_iReturnCode;
	}

	public void Set( FishingResBattleFighting v ) {
		__iReturnCode.val = v.m_iReturnCode;
		__strFishID.val = v.m_strFishID;
		__fFishLen.val = v.m_fFishLen;

		if (IsCrypt)
			SetCrypt();
	}
	
	
	public override void SetCrypt() {
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__strFishID.SetCrypt();
		__fFishLen.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s) {
		if (!s.Write(__iReturnCode, 		1))		return false;
		if (!s.Write(__strFishID, 		2))		return false;
		if (!s.Write(__fFishLen, 		3))		return false;
	
		return true;
	}

	/// <summary>
	/// Reads in tag order and returns false at the first failure, which leaves the later fields at
	/// their prior values.
	/// </summary>
	public override bool Read(BProtocolStreamRead s) {
		if (!s.Read(__iReturnCode, 		1))		return false;
		if (!s.Read(__strFishID, 		2))		return false;
		if (!s.Read(__fFishLen, 		3))		return false;
	
		return true;
	}
	
	

	public override void Write(JSONObject json) {
		json.SetField("m1", m_iReturnCode);
		
		json.SetField("m2", m_strFishID);
		
		json.SetField("m3", (float)m_fFishLen);
	}

	public override void Read(JSONObject json) {
		m_iReturnCode = json["m1"].i;
		m_strFishID = json["m2"].str;
		m_fFishLen = (float)json["m3"].f;
	}

}
