/*
 * Request message for packet 110 with a single map ID string, answered by
 * FishingResMissionFishReward (packet 111) through NewRes. The string is held in a BCrypt wrapper
 * and travels as tag 1 on the binary stream or as key m1 in JSON.
 */
using UnityEngine;

// AUTO GENERATE
public class FishingReqMissionFishReward : BProtocolBase {
	BCryptString __strMapID;

	public FishingReqMissionFishReward() {
		__strMapID = new BCryptString();
	}

	public static ushort PACKET_ID	{ get { return  110; } }
	public FishingResMissionFishReward NewRes { get { return new FishingResMissionFishReward(); } }
	
	public string	m_strMapID	{ 
		get {
			return __strMapID.val;
		}
		set {
			__strMapID.val = value;
		}
	}


	public override ushort PacketID() {
		return PACKET_ID;
	}


	/// <summary>
	/// A null v throws, and SetCrypt reruns only when IsCrypt is on.
	/// </summary>
	public void Set( FishingReqMissionFishReward v ) {
		__strMapID.val = v.m_strMapID;

		if (IsCrypt)
			SetCrypt();
	}
	
	
	public override void SetCrypt() {
		base.SetCrypt();
		__strMapID.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s) {
		if (!s.Write(__strMapID, 		1))		return false;
	
		return true;
	}

	public override bool Read(BProtocolStreamRead s) {
		if (!s.Read(__strMapID, 		1))		return false;
	
		return true;
	}
	
	

	public override void Write(JSONObject json) {
		json.SetField("m1", m_strMapID);
	}

	public override void Read(JSONObject json) {
		m_strMapID = json["m1"].str;
	}

	public delegate void ResFunc( FishingResMissionFishReward res );
}
