/*
 * Request message for packet 114 carrying an action string and a list of friend hub UIDs packed
 * into one string, with NewRes providing the FishingResSyncFriend (packet 115) reply. Both strings
 * sit in BCrypt wrappers and go out as tags 1 and 2 on the binary stream or as keys m1 and m2 in
 * JSON.
 */
using UnityEngine;
using System;

// AUTO GENERATE
public class FishingReqSyncFriend : BProtocolBase {
	BCryptString __strAction;
	BCryptString __strFriendHubUIDS;

	public FishingReqSyncFriend() {
		__strAction = new BCryptString();
		__strFriendHubUIDS = new BCryptString();
	}

	public static ushort PACKET_ID	{ get { return  114; } }
	public FishingResSyncFriend NewRes { get { return new FishingResSyncFriend(); } }
	
	public string	m_strAction	{ 
		get {
			return __strAction.val;
		}
		set {
			__strAction.val = value;
		}
	}


	/// <summary>
	/// 줄바꿈 문자로 구분된 String
	/// </summary>
	public string	m_strFriendHubUIDS	{ 
		get {
			return __strFriendHubUIDS.val;
		}
		set {
			__strFriendHubUIDS.val = value;
		}
	}


	public override ushort PacketID() {
		return PACKET_ID;
	}


	public void Set( FishingReqSyncFriend v ) {
		__strAction.val = v.m_strAction;
		__strFriendHubUIDS.val = v.m_strFriendHubUIDS;

		if (IsCrypt)
			SetCrypt();
	}
	
	
	public override void SetCrypt() {
		base.SetCrypt();
		__strAction.SetCrypt();
		__strFriendHubUIDS.SetCrypt();
	}

	/// <summary>
	/// The UID list is sent as a single string field, not an array, and this class never splits it.
	/// A failed write of tag 1 skips tag 2 and returns false.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s) {
		if (!s.Write(__strAction, 		1))		return false;
		if (!s.Write(__strFriendHubUIDS, 		2))		return false;
	
		return true;
	}

	public override bool Read(BProtocolStreamRead s) {
		if (!s.Read(__strAction, 		1))		return false;
		if (!s.Read(__strFriendHubUIDS, 		2))		return false;
	
		return true;
	}
	
	

	public override void Write(JSONObject json) {
		json.SetField("m1", m_strAction);
		
		json.SetField("m2", m_strFriendHubUIDS);
	}

	public override void Read(JSONObject json) {
		m_strAction = json["m1"].str;
		m_strFriendHubUIDS = json["m2"].str;
	}

	public delegate void ResFunc( FishingResSyncFriend res );
}
