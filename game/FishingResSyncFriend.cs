/*
 * Response message for packet 115, the reply to FishingReqSyncFriend, carrying a return code and a
 * list of FishingSyncFriend entries. The list wrapper is created once in the constructor and
 * exposed without a setter, so Read and Set both work on that same instance. The binary stream
 * sends the list as an array under tag 2. JSON stores it as an array of objects under key m2, and
 * each entry is written and read by FishingSyncFriend itself.
 */
using UnityEngine;
using System;

// AUTO GENERATE
public class FishingResSyncFriend : BProtocolBase {
	public const int ReturnCode_Fail_DB = -1;

	BCryptInt __iReturnCode;
	BCryptList<FishingSyncFriend> __listFriend;

	public FishingResSyncFriend() {
		__iReturnCode = new BCryptInt();
		__listFriend = new BCryptList<FishingSyncFriend>();
	}

	public static ushort PACKET_ID	{ get { return  115; } }
	
	public int	m_iReturnCode	{ 
		get {
			return __iReturnCode.val;
		}
		set {
			__iReturnCode.val = value;
		}
	}


	public  BCryptList<FishingSyncFriend>	m_listFriend	{ 
		get {
			return __listFriend;
		}
	}


	public override ushort PacketID() {
		return PACKET_ID;
	}

	public override int ReturnCode() {
		return m_iReturnCode;
	}

	public void Set( FishingResSyncFriend v ) {
		__iReturnCode.val = v.m_iReturnCode;
		__listFriend.Set( v.m_listFriend );

		if (IsCrypt)
			SetCrypt();
	}
	
	
	public override void SetCrypt() {
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__listFriend.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s) {
		if (!s.Write(__iReturnCode, 		1))		return false;
		if (!s.WriteArray<FishingSyncFriend>(m_listFriend, 		2))		return false;
	
		return true;
	}

	public override bool Read(BProtocolStreamRead s) {
		if (!s.Read(__iReturnCode, 		1))		return false;
		if (!s.ReadArray<FishingSyncFriend>(m_listFriend, 		2))		return false;
	
		return true;
	}
	
	

	public override void Write(JSONObject json) {
		json.SetField("m1", m_iReturnCode);
		
		JSONObject jsonArrayFriend = JSONObject.arr;
		foreach (var v in m_listFriend) {
			JSONObject jsonData = JSONObject.obj;
			v.Write(jsonData);
			jsonArrayFriend.Add(jsonData);
		}
		json.SetField("m2", jsonArrayFriend);
	}

	/// <summary>
	/// Only an ARRAY under m2 is read. Entries that are not objects are skipped, with an error
	/// logged when D.L is true. Parsed entries are appended with Add, and this method does not
	/// clear the list first.
	/// </summary>
	public override void Read(JSONObject json) {
		m_iReturnCode = json["m1"].i;
		if (json["m2"].type == JSONObject.Type.ARRAY) {
			var jsonList = json["m2"];
			foreach (var jsonData in jsonList.list) {
				if (jsonData.type != JSONObject.Type.OBJECT) {
					if (D.L) Debug.LogError("json is not object,"+jsonData.type);
					continue;
				}
				FishingSyncFriend v = new FishingSyncFriend();
				v.Read(jsonData);
				m_listFriend.Add(v);
			}
		}
	}

}
