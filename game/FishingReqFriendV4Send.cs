/*
 * Defines the request and response pair for packet IDs 152 and 153. The request carries an item ID
 * string, an item count and a list of FishingLong hub UIDs. The response carries a return code and
 * its own FishingLong UID list under the same property name. Both classes use BCrypt wrapper
 * fields; Set copies values and then reapplies SetCrypt when IsCrypt is on. Both serialize to a
 * tagged stream or to JSON keys built from the same tag numbers.
 */
using UnityEngine;
using System;

public class FishingReqFriendV4Send : BProtocolBase
{
	private BCryptString __strItemID;
	private BCryptInt __iItemCount;
	private BCryptList<FishingLong> __listSendFriendHubUID;
	
	public FishingReqFriendV4Send()
	{
		__strItemID = new BCryptString();
		__iItemCount = new BCryptInt();
		__listSendFriendHubUID = new BCryptList<FishingLong>();
	}
	public static ushort PACKET_ID
	{
		get
		{
			return 152;
		}
	}
	/// <summary>
	/// Returns a new, empty response on every read, ready for reading the reply to this request.
	/// </summary>
	public FishingResFriendV4Send NewRes
	{
		get { return new FishingResFriendV4Send(); }
	}
	public string m_strItemID
	{
		get { return __strItemID.val; }
		set { __strItemID.val = value; }
	}
	public int m_iItemCount
	{
		get { return __iItemCount.val; }
		set { __iItemCount.val = value; }
	}
	public BCryptList<FishingLong> m_listSendFriendHubUID
	{
		get { return __listSendFriendHubUID; }
	}
	
	public override ushort PacketID()
	{
		return PACKET_ID;
	}
	/// <summary>
	/// Copies the scalars by value through the properties. The list goes through BCryptList.Set on
	/// this instance's own list. SetCrypt then runs again only if IsCrypt is set.
	/// </summary>
	public void Set(FishingReqFriendV4Send v)
	{
		__strItemID.val = v.m_strItemID;
		__iItemCount.val = v.m_iItemCount;
		__listSendFriendHubUID.Set(v.m_listSendFriendHubUID);
		if (IsCrypt) { SetCrypt(); }
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__strItemID.SetCrypt();
		__iItemCount.SetCrypt();
		__listSendFriendHubUID.SetCrypt();
	}
	
	/// <summary>
	/// Writes the item ID as tag 1, the count as tag 2 and the UID list as tag 3. Read must match
	/// both tags and order, and the first false return stops the write.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
			
		if (!s.Write(__strItemID, 1)) return false;
			
		if (!s.Write(__iItemCount, 2)) return false;
			
		if (!s.WriteArray<FishingLong>(m_listSendFriendHubUID, 3)) return false;
			
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
			
		if (!s.Read(__strItemID, 1)) return false;
			
		if (!s.Read(__iItemCount, 2)) return false;
			
		if (!s.ReadArray<FishingLong>(m_listSendFriendHubUID, 3)) return false;
			
		return true;
	}

	/// <summary>
	/// Builds "m3" as an array holding one JSON object per UID, each filled by FishingLong.Write.
	/// An empty list still writes an empty array.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_strItemID);
		json.SetField("m2", m_iItemCount);
		JSONObject m_listSendFriendHubUID_jsonArr = JSONObject.arr;
		foreach (var v in m_listSendFriendHubUID)
		{
			var json_v = JSONObject.obj;
			v.Write(json_v);
			m_listSendFriendHubUID_jsonArr.Add(json_v);
		}
		json.SetField("m3", m_listSendFriendHubUID_jsonArr);
	}

	/// <summary>
	/// List elements that are not objects are skipped and, when D.L is true, logged. Valid elements
	/// are appended after any entries already present.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_strItemID = json["m1"].str;
		m_iItemCount = json["m2"].i;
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
				var t = new FishingLong();
				t.Read(v);
				m_listSendFriendHubUID.Add(t);
			}
		}
	}
	
	public delegate void ResFunc(FishingResFriendV4Send res);
}

/// <summary>
/// Response class. Its list is a separate instance from the request's and is filled only from the
/// reply data.
/// </summary>
public class FishingResFriendV4Send : BProtocolBase
{
	public const int ReturnCode_Fail_DB = -1;
	private BCryptInt __iReturnCode;
	private BCryptList<FishingLong> __listSendFriendHubUID;
	
	public FishingResFriendV4Send()
	{
		__iReturnCode = new BCryptInt();
		__listSendFriendHubUID = new BCryptList<FishingLong>();
	}
	public static ushort PACKET_ID
	{
		get
		{
			return 153;
		}
	}
	public int m_iReturnCode
	{
		get { return __iReturnCode.val; }
		set { __iReturnCode.val = value; }
	}
	public BCryptList<FishingLong> m_listSendFriendHubUID
	{
		get { return __listSendFriendHubUID; }
	}
	
	public override ushort PacketID()
	{
		return PACKET_ID;
	}
	
	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	
	public void Set(FishingResFriendV4Send v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		__listSendFriendHubUID.Set(v.m_listSendFriendHubUID);
		if (IsCrypt) { SetCrypt(); }
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__listSendFriendHubUID.SetCrypt();
	}
	
	/// <summary>
	/// Here the list uses tag 2, not 3 as in the request, because the response has no item fields.
	/// Each class's Write pairs only with its own Read.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
			
		if (!s.Write(__iReturnCode, 1)) return false;
			
		if (!s.WriteArray<FishingLong>(m_listSendFriendHubUID, 2)) return false;
			
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
			
		if (!s.Read(__iReturnCode, 1)) return false;
			
		if (!s.ReadArray<FishingLong>(m_listSendFriendHubUID, 2)) return false;
			
		return true;
	}
	
	public override void Write(JSONObject json)
	{
		
		json.SetField("m1", m_iReturnCode);
		
		JSONObject m_listSendFriendHubUID_jsonArr = JSONObject.arr;
		foreach (var v in m_listSendFriendHubUID)
		{
			var json_v = JSONObject.obj;
			v.Write(json_v);
			m_listSendFriendHubUID_jsonArr.Add(json_v);
		}
		json.SetField("m2", m_listSendFriendHubUID_jsonArr);
	}

	/// <summary>
	/// Reads the return code from "m1" and the list from "m2", matching Write. The list is read
	/// only when "m2" is an array.
	/// </summary>
	public override void Read(JSONObject json)
	{
		
		m_iReturnCode = json["m1"].i;
		if (json["m2"].type == JSONObject.Type.ARRAY)
		{
			var m2_jsonArr = json["m2"];
			foreach (var v in m2_jsonArr.list)
			{
				if (v.type != JSONObject.Type.OBJECT)
				{
					if (D.L) UnityEngine.Debug.LogError("json is not object," + v.type);
					continue;
				}
				var t = new FishingLong();
				t.Read(v);
				m_listSendFriendHubUID.Add(t);
			}
		}
	}
	
}
