/*
 * Defines the request and response pair for packet IDs 150 and 151. The request sends a list of
 * FishingLong hub UIDs, and the response returns only a return code. The request list is filled in
 * place by Set, the stream reader or the JSON reader. Both classes repeat their stream tags as "m"
 * keys in JSON.
 */
using UnityEngine;
using System;

public class FishingReqFriendV4Sync : BProtocolBase
{
	private BCryptList<FishingLong> __listFriendHubUID;
	
	public FishingReqFriendV4Sync()
	{
		__listFriendHubUID = new BCryptList<FishingLong>();
	}
	public static ushort PACKET_ID
	{
		get
		{
			return 150;
		}
	}
	public FishingResFriendV4Sync NewRes
	{
		get { return new FishingResFriendV4Sync(); }
	}
	/// <summary>
	/// No setter, so callers add UIDs to this list instead of assigning a new one.
	/// </summary>
	public BCryptList<FishingLong> m_listFriendHubUID
	{
		get { return __listFriendHubUID; }
	}
	
	public override ushort PacketID()
	{
		return PACKET_ID;
	}
	public void Set(FishingReqFriendV4Sync v)
	{
		__listFriendHubUID.Set(v.m_listFriendHubUID);
		if (IsCrypt) { SetCrypt(); }
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__listFriendHubUID.SetCrypt();
	}
	
	/// <summary>
	/// Tag 1 is the only field, so WriteArray's result is the method's result.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
			
		if (!s.WriteArray<FishingLong>(m_listFriendHubUID, 1)) return false;
			
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
			
		if (!s.ReadArray<FishingLong>(m_listFriendHubUID, 1)) return false;
			
		return true;
	}

	public override void Write(JSONObject json)
	{
		JSONObject m_listFriendHubUID_jsonArr = JSONObject.arr;
		foreach (var v in m_listFriendHubUID)
		{
			var json_v = JSONObject.obj;
			v.Write(json_v);
			m_listFriendHubUID_jsonArr.Add(json_v);
		}
		json.SetField("m1", m_listFriendHubUID_jsonArr);
	}

	/// <summary>
	/// Fills the list only when "m1" is an array. Non-object entries are skipped, with a log when
	/// D.L is true, and the rest are appended to the existing list.
	/// </summary>
	public override void Read(JSONObject json)
	{
		if (json["m1"].type == JSONObject.Type.ARRAY)
		{
			var m1_jsonArr = json["m1"];
			foreach (var v in m1_jsonArr.list)
			{
				if (v.type != JSONObject.Type.OBJECT)
				{
					if (D.L) UnityEngine.Debug.LogError("json is not object," + v.type);
					continue;
				}
				var t = new FishingLong();
				t.Read(v);
				m_listFriendHubUID.Add(t);
			}
		}
	}
	
	public delegate void ResFunc(FishingResFriendV4Sync res);
}

public class FishingResFriendV4Sync : BProtocolBase
{
	public const int ReturnCode_Fail_DB = -1;
	private BCryptInt __iReturnCode;
	
	public FishingResFriendV4Sync()
	{
		__iReturnCode = new BCryptInt();
	}
	public static ushort PACKET_ID
	{
		get
		{
			return 151;
		}
	}
	public int m_iReturnCode
	{
		get { return __iReturnCode.val; }
		set { __iReturnCode.val = value; }
	}
	
	public override ushort PacketID()
	{
		return PACKET_ID;
	}
	
	/// <summary>
	/// The return code is the response's only content. -1 is declared as ReturnCode_Fail_DB.
	/// </summary>
	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	
	public void Set(FishingResFriendV4Sync v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		if (IsCrypt) { SetCrypt(); }
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
	}
	
	public override bool Write(BProtocolStreamWrite s)
	{
			
		if (!s.Write(__iReturnCode, 1)) return false;
			
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
			
		if (!s.Read(__iReturnCode, 1)) return false;
			
		return true;
	}
	
	public override void Write(JSONObject json)
	{
		
		json.SetField("m1", m_iReturnCode);
	}

	/// <summary>
	/// Reads the single int field from "m1", the same key that Write uses.
	/// </summary>
	public override void Read(JSONObject json)
	{
		
		m_iReturnCode = json["m1"].i;
	}
	
}
