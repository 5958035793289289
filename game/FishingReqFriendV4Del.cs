/*
 * Defines the request and response pair for packet IDs 154 and 155. The request holds a long hub
 * UID and a cancel flag; the response holds a return code, an already-friend flag and an int
 * left-time value. Values sit in BCrypt wrapper fields behind val-backed properties. Each class
 * serializes to a tagged stream or to JSON keys "m1" to "m3" that mirror the tags.
 */
using UnityEngine;

public class FishingReqFriendV4Del : BProtocolBase
{
	private BCryptInt64 __nFriendHubUID;
	private BCryptBool __bCancelRequest;
	
	public FishingReqFriendV4Del()
	{
		__nFriendHubUID = new BCryptInt64();
		__bCancelRequest = new BCryptBool();
	}
	public static ushort PACKET_ID
	{
		get
		{
			return 154;
		}
	}
	/// <summary>
	/// Gives a new, empty FishingResFriendV4Del on every read, for the reply to this request.
	/// </summary>
	public FishingResFriendV4Del NewRes
	{
		get { return new FishingResFriendV4Del(); }
	}
	public long m_nFriendHubUID
	{
		get { return __nFriendHubUID.val; }
		set { __nFriendHubUID.val = value; }
	}
	public bool m_bCancelRequest
	{
		get { return __bCancelRequest.val; }
		set { __bCancelRequest.val = value; }
	}
	
	public override ushort PacketID()
	{
		return PACKET_ID;
	}
	/// <summary>
	/// Copies both values, then reruns SetCrypt only when IsCrypt is set.
	/// </summary>
	public void Set(FishingReqFriendV4Del v)
	{
		__nFriendHubUID.val = v.m_nFriendHubUID;
		__bCancelRequest.val = v.m_bCancelRequest;
		if (IsCrypt) { SetCrypt(); }
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__nFriendHubUID.SetCrypt();
		__bCancelRequest.SetCrypt();
	}
	
	/// <summary>
	/// Tag 1 carries the hub UID and tag 2 the flag. A failed first write returns false before the
	/// flag is written.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
			
		if (!s.Write(__nFriendHubUID, 1)) return false;
			
		if (!s.Write(__bCancelRequest, 2)) return false;
			
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
			
		if (!s.Read(__nFriendHubUID, 1)) return false;
			
		if (!s.Read(__bCancelRequest, 2)) return false;
			
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nFriendHubUID);
		json.SetField("m2", m_bCancelRequest);
	}

	/// <summary>
	/// Uses the l accessor so the value matches the long property written under "m1".
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_nFriendHubUID = json["m1"].l;
		m_bCancelRequest = json["m2"].b;
	}
	
	public delegate void ResFunc(FishingResFriendV4Del res);
}

public class FishingResFriendV4Del : BProtocolBase
{
	public const int ReturnCode_Fail_DB = -1;
	private BCryptInt __iReturnCode;
	private BCryptBool __bAlreadyFriend;
	private BCryptInt __iLeftTimeSend;
	
	public FishingResFriendV4Del()
	{
		__iReturnCode = new BCryptInt();
		__bAlreadyFriend = new BCryptBool();
		__iLeftTimeSend = new BCryptInt();
	}
	public static ushort PACKET_ID
	{
		get
		{
			return 155;
		}
	}
	public int m_iReturnCode
	{
		get { return __iReturnCode.val; }
		set { __iReturnCode.val = value; }
	}
	public bool m_bAlreadyFriend
	{
		get { return __bAlreadyFriend.val; }
		set { __bAlreadyFriend.val = value; }
	}
	public int m_iLeftTimeSend
	{
		get { return __iLeftTimeSend.val; }
		set { __iLeftTimeSend.val = value; }
	}
	
	public override ushort PacketID()
	{
		return PACKET_ID;
	}
	
	/// <summary>
	/// Returns the response's return code so base code can test it. -1 is declared as
	/// ReturnCode_Fail_DB.
	/// </summary>
	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	
	public void Set(FishingResFriendV4Del v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		__bAlreadyFriend.val = v.m_bAlreadyFriend;
		__iLeftTimeSend.val = v.m_iLeftTimeSend;
		if (IsCrypt) { SetCrypt(); }
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__bAlreadyFriend.SetCrypt();
		__iLeftTimeSend.SetCrypt();
	}
	
	public override bool Write(BProtocolStreamWrite s)
	{
			
		if (!s.Write(__iReturnCode, 1)) return false;
			
		if (!s.Write(__bAlreadyFriend, 2)) return false;
			
		if (!s.Write(__iLeftTimeSend, 3)) return false;
			
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
			
		if (!s.Read(__iReturnCode, 1)) return false;
			
		if (!s.Read(__bAlreadyFriend, 2)) return false;
			
		if (!s.Read(__iLeftTimeSend, 3)) return false;
			
		return true;
	}
	
	public override void Write(JSONObject json)
	{
		
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_bAlreadyFriend);
		json.SetField("m3", m_iLeftTimeSend);
	}

	/// <summary>
	/// Keys "m1" to "m3" match those written by Write and the stream tags 1 to 3.
	/// </summary>
	public override void Read(JSONObject json)
	{
		
		m_iReturnCode = json["m1"].i;
		m_bAlreadyFriend = json["m2"].b;
		m_iLeftTimeSend = json["m3"].i;
	}
	
}
