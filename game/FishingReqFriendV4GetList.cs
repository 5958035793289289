/*
 * Defines the request and response pair for packet IDs 148 and 149. The request carries only a
 * list of FishingLong hub UIDs. The response returns a return code, a NeedSync flag and a list of
 * FishingFriendV4Server entries. Both lists are exposed without setters and are filled in place by
 * Set, ReadArray or the JSON reader. Each element serializes itself through its own Write and
 * Read.
 */
using UnityEngine;
using System;

public class FishingReqFriendV4GetList : BProtocolBase
{
	private BCryptList<FishingLong> __listHubUID;
	
	public FishingReqFriendV4GetList()
	{
		__listHubUID = new BCryptList<FishingLong>();
	}
	public static ushort PACKET_ID
	{
		get
		{
			return 148;
		}
	}
	public FishingResFriendV4GetList NewRes
	{
		get { return new FishingResFriendV4GetList(); }
	}
	/// <summary>
	/// No setter: the list made in the constructor is the one that Set, the serializers and callers
	/// all work on.
	/// </summary>
	public BCryptList<FishingLong> m_listHubUID
	{
		get { return __listHubUID; }
	}
	
	public override ushort PacketID()
	{
		return PACKET_ID;
	}
	public void Set(FishingReqFriendV4GetList v)
	{
		__listHubUID.Set(v.m_listHubUID);
		if (IsCrypt) { SetCrypt(); }
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__listHubUID.SetCrypt();
	}
	
	/// <summary>
	/// The whole list goes under tag 1. The type argument tells the stream which element type to
	/// handle.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
			
		if (!s.WriteArray<FishingLong>(m_listHubUID, 1)) return false;
			
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
			
		if (!s.ReadArray<FishingLong>(m_listHubUID, 1)) return false;
			
		return true;
	}

	/// <summary>
	/// Each UID is written into its own JSON object by FishingLong.Write, not as a bare number. The
	/// reader below skips any element that is not an object for this reason.
	/// </summary>
	public override void Write(JSONObject json)
	{
		JSONObject m_listHubUID_jsonArr = JSONObject.arr;
		foreach (var v in m_listHubUID)
		{
			var json_v = JSONObject.obj;
			v.Write(json_v);
			m_listHubUID_jsonArr.Add(json_v);
		}
		json.SetField("m1", m_listHubUID_jsonArr);
	}

	/// <summary>
	/// Only an array under "m1" is read; anything else leaves the list unchanged. Items are
	/// appended after any entries already present.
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
				m_listHubUID.Add(t);
			}
		}
	}
	
	public delegate void ResFunc(FishingResFriendV4GetList res);
}

public class FishingResFriendV4GetList : BProtocolBase
{
	public const int ReturnCode_Fail_DB = -1;
	private BCryptInt __iReturnCode;
	private BCryptBool __bNeedSync;
	private BCryptList<FishingFriendV4Server> __listFriend;
	
	public FishingResFriendV4GetList()
	{
		__iReturnCode = new BCryptInt();
		__bNeedSync = new BCryptBool();
		__listFriend = new BCryptList<FishingFriendV4Server>();
	}
	public static ushort PACKET_ID
	{
		get
		{
			return 149;
		}
	}
	public int m_iReturnCode
	{
		get { return __iReturnCode.val; }
		set { __iReturnCode.val = value; }
	}
	public bool m_bNeedSync
	{
		get { return __bNeedSync.val; }
		set { __bNeedSync.val = value; }
	}
	public BCryptList<FishingFriendV4Server> m_listFriend
	{
		get { return __listFriend; }
	}
	
	public override ushort PacketID()
	{
		return PACKET_ID;
	}
	
	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	
	public void Set(FishingResFriendV4GetList v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		__bNeedSync.val = v.m_bNeedSync;
		__listFriend.Set(v.m_listFriend);
		if (IsCrypt) { SetCrypt(); }
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__bNeedSync.SetCrypt();
		__listFriend.SetCrypt();
	}
	
	/// <summary>
	/// Tag 3 holds the friend list. A failure on tag 1 or 2 returns false before the list is
	/// written.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
			
		if (!s.Write(__iReturnCode, 1)) return false;
			
		if (!s.Write(__bNeedSync, 2)) return false;
			
		if (!s.WriteArray<FishingFriendV4Server>(m_listFriend, 3)) return false;
			
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
			
		if (!s.Read(__iReturnCode, 1)) return false;
			
		if (!s.Read(__bNeedSync, 2)) return false;
			
		if (!s.ReadArray<FishingFriendV4Server>(m_listFriend, 3)) return false;
			
		return true;
	}
	
	public override void Write(JSONObject json)
	{
		
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_bNeedSync);
		
		JSONObject m_listFriend_jsonArr = JSONObject.arr;
		foreach (var v in m_listFriend)
		{
			var json_v = JSONObject.obj;
			v.Write(json_v);
			m_listFriend_jsonArr.Add(json_v);
		}
		json.SetField("m3", m_listFriend_jsonArr);
	}

	/// <summary>
	/// Reads the scalars first. The list is filled only when "m3" is an array, and non-object
	/// entries are skipped, with a log when D.L is true.
	/// </summary>
	public override void Read(JSONObject json)
	{
		
		m_iReturnCode = json["m1"].i;
		m_bNeedSync = json["m2"].b;
		
		if (json["m3"].type == JSONObject.Type.ARRAY)
		{
			var m3_jsonArr = json["m3"];
			foreach (var v in m3_jsonArr.list)
			{
				if (v.type != JSONObject.Type.OBJECT)
				{
					if (D.L) UnityEngine.Debug.LogError("json is not object," + v.type);
					continue;
				}
				var t = new FishingFriendV4Server();
				t.Read(v);
				m_listFriend.Add(t);
			}
		}
	}
	
}
