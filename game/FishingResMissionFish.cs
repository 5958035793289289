/*
 * Response message for packet 109 that reports a fish mission. It carries a return code, three
 * fish ID and catch flag pairs, a finish date kept as a string, a reward item and count,
 * completion and new-mission flags, a mission ID and two event integers. Each value sits in a
 * BCrypt wrapper reached through a forwarding property. Set copies another instance and SetCrypt
 * walks every wrapper. The binary Read and Write and their JSON counterparts move the fields in
 * one fixed order, keyed by tag numbers that skip 8.
 */
using UnityEngine;

// AUTO GENERATE
public class FishingResMissionFish : BProtocolBase {
	/// <summary>
	/// Named failure codes for m_iReturnCode, both negative. ReturnCode() passes the field on to
	/// BProtocolBase callers.
	/// </summary>
	public const int ReturnCode_Fail_DB = -1;
	public const int ReturnCode_Fail_NotEnoughCash = -2;

	BCryptInt __iReturnCode;
	/// <summary>
	/// Slots 1 to 3 each pair a fish ID with its own catch flag. The pairs are separate fields with
	/// no array between them, so adding a slot means new wrappers, properties and tags in every
	/// method below.
	/// </summary>
	BCryptString __strFishID_1;
	BCryptBool __bCatch_1;
	BCryptString __strFishID_2;
	BCryptBool __bCatch_2;
	BCryptString __strFishID_3;
	BCryptBool __bCatch_3;
	/// <summary>
	/// The finish date is carried as a plain string, and this class never parses it.
	/// </summary>
	BCryptString __dateFinish;
	BCryptString __strItemID;
	BCryptInt __iItemCount;
	BCryptBool __bRewardComplete;
	BCryptString __strMissionID;
	BCryptBool __bNewMission;
	BCryptInt __iEventID;
	BCryptInt __iEventOption;

	/// <summary>
	/// Every wrapper is created here, so no property or serializer meets a null wrapper.
	/// </summary>
	public FishingResMissionFish() {
		__iReturnCode = new BCryptInt();
		__strFishID_1 = new BCryptString();
		__bCatch_1 = new BCryptBool();
		__strFishID_2 = new BCryptString();
		__bCatch_2 = new BCryptBool();
		__strFishID_3 = new BCryptString();
		__bCatch_3 = new BCryptBool();
		__dateFinish = new BCryptString();
		__strItemID = new BCryptString();
		__iItemCount = new BCryptInt();
		__bRewardComplete = new BCryptBool();
		__strMissionID = new BCryptString();
		__bNewMission = new BCryptBool();
		__iEventID = new BCryptInt();
		__iEventOption = new BCryptInt();
	}

	/// <summary>
	/// Packet number 109 is returned both by this static property and by the PacketID override.
	/// </summary>
	public static ushort PACKET_ID	{ get { return  109; } }
	
	public int	m_iReturnCode	{ 
		get {
			return __iReturnCode.val;
		}
		set {
			__iReturnCode.val = value;
		}
	}


	public string	m_strFishID_1	{ 
		get {
			return __strFishID_1.val;
		}
		set {
			__strFishID_1.val = value;
		}
	}


	public bool	m_bCatch_1	{ 
		get {
			return __bCatch_1.val;
		}
		set {
			__bCatch_1.val = value;
		}
	}


	public string	m_strFishID_2	{ 
		get {
			return __strFishID_2.val;
		}
		set {
			__strFishID_2.val = value;
		}
	}


	public bool	m_bCatch_2	{ 
		get {
			return __bCatch_2.val;
		}
		set {
			__bCatch_2.val = value;
		}
	}


	public string	m_strFishID_3	{ 
		get {
			return __strFishID_3.val;
		}
		set {
			__strFishID_3.val = value;
		}
	}


	public bool	m_bCatch_3	{ 
		get {
			return __bCatch_3.val;
		}
		set {
			__bCatch_3.val = value;
		}
	}


	public string	m_dateFinish	{ 
		get {
			return __dateFinish.val;
		}
		set {
			__dateFinish.val = value;
		}
	}


	public string	m_strItemID	{ 
		get {
			return __strItemID.val;
		}
		set {
			__strItemID.val = value;
		}
	}


	public int	m_iItemCount	{ 
		get {
			return __iItemCount.val;
		}
		set {
			__iItemCount.val = value;
		}
	}


	public bool	m_bRewardComplete	{ 
		get {
			return __bRewardComplete.val;
		}
		set {
			__bRewardComplete.val = value;
		}
	}


	public string	m_strMissionID	{ 
		get {
			return __strMissionID.val;
		}
		set {
			__strMissionID.val = value;
		}
	}


	public bool	m_bNewMission	{ 
		get {
			return __bNewMission.val;
		}
		set {
			__bNewMission.val = value;
		}
	}


	public int	m_iEventID	{ 
		get {
			return __iEventID.val;
		}
		set {
			__iEventID.val = value;
		}
	}


	public int	m_iEventOption	{ 
		get {
			return __iEventOption.val;
		}
		set {
			__iEventOption.val = value;
		}
	}


	public override ushort PacketID() {
		return PACKET_ID;
	}

	public override int ReturnCode() {
		return m_iReturnCode;
	}

	/// <summary>
	/// Copies all fifteen values field by field from v, and a null v throws on the first read.
	/// SetCrypt runs afterwards only when IsCrypt is set.
	/// </summary>
	public void Set( FishingResMissionFish v ) {
		__iReturnCode.val = v.m_iReturnCode;
		__strFishID_1.val = v.m_strFishID_1;
		__bCatch_1.val = v.m_bCatch_1;
		__strFishID_2.val = v.m_strFishID_2;
		__bCatch_2.val = v.m_bCatch_2;
		__strFishID_3.val = v.m_strFishID_3;
		__bCatch_3.val = v.m_bCatch_3;
		__dateFinish.val = v.m_dateFinish;
		__strItemID.val = v.m_strItemID;
		__iItemCount.val = v.m_iItemCount;
		__bRewardComplete.val = v.m_bRewardComplete;
		__strMissionID.val = v.m_strMissionID;
		__bNewMission.val = v.m_bNewMission;
		__iEventID.val = v.m_iEventID;
		__iEventOption.val = v.m_iEventOption;

		if (IsCrypt)
			SetCrypt();
	}
	
	
	/// <summary>
	/// Runs the base step first, then each of the fifteen wrappers in declaration order.
	/// </summary>
	public override void SetCrypt() {
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__strFishID_1.SetCrypt();
		__bCatch_1.SetCrypt();
		__strFishID_2.SetCrypt();
		__bCatch_2.SetCrypt();
		__strFishID_3.SetCrypt();
		__bCatch_3.SetCrypt();
		__dateFinish.SetCrypt();
		__strItemID.SetCrypt();
		__iItemCount.SetCrypt();
		__bRewardComplete.SetCrypt();
		__strMissionID.SetCrypt();
		__bNewMission.SetCrypt();
		__iEventID.SetCrypt();
		__iEventOption.SetCrypt();
	}

	/// <summary>
	/// Tags run 1 to 7 and then 9 to 16, so tag 8 is not used, and Read must use the same numbers.
	/// The first failed write returns false and leaves the remaining fields unwritten.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s) {
		if (!s.Write(__iReturnCode, 		1))		return false;
		if (!s.Write(__strFishID_1, 		2))		return false;
		if (!s.Write(__bCatch_1, 		3))		return false;
		if (!s.Write(__strFishID_2, 		4))		return false;
		if (!s.Write(__bCatch_2, 		5))		return false;
		if (!s.Write(__strFishID_3, 		6))		return false;
		if (!s.Write(__bCatch_3, 		7))		return false;
		if (!s.Write(__dateFinish, 		9))		return false;
		if (!s.Write(__strItemID, 		10))		return false;
		if (!s.Write(__iItemCount, 		11))		return false;
		if (!s.Write(__bRewardComplete, 		12))		return false;
		if (!s.Write(__strMissionID, 		13))		return false;
		if (!s.Write(__bNewMission, 		14))		return false;
		if (!s.Write(__iEventID, 		15))		return false;
		if (!s.Write(__iEventOption, 		16))		return false;
	
		return true;
	}

	/// <summary>
	/// Stops at the first failed read, so a short or broken stream can leave later fields holding
	/// their earlier values.
	/// </summary>
	public override bool Read(BProtocolStreamRead s) {
		if (!s.Read(__iReturnCode, 		1))		return false;
		if (!s.Read(__strFishID_1, 		2))		return false;
		if (!s.Read(__bCatch_1, 		3))		return false;
		if (!s.Read(__strFishID_2, 		4))		return false;
		if (!s.Read(__bCatch_2, 		5))		return false;
		if (!s.Read(__strFishID_3, 		6))		return false;
		if (!s.Read(__bCatch_3, 		7))		return false;
		if (!s.Read(__dateFinish, 		9))		return false;
		if (!s.Read(__strItemID, 		10))		return false;
		if (!s.Read(__iItemCount, 		11))		return false;
		if (!s.Read(__bRewardComplete, 		12))		return false;
		if (!s.Read(__strMissionID, 		13))		return false;
		if (!s.Read(__bNewMission, 		14))		return false;
		if (!s.Read(__iEventID, 		15))		return false;
		if (!s.Read(__iEventOption, 		16))		return false;
	
		return true;
	}
	
	

	/// <summary>
	/// JSON keys are m plus the binary tag, so there is no m8 key here either.
	/// </summary>
	public override void Write(JSONObject json) {
		json.SetField("m1", m_iReturnCode);
		
		json.SetField("m2", m_strFishID_1);
		
		json.SetField("m3", m_bCatch_1);
		
		json.SetField("m4", m_strFishID_2);
		
		json.SetField("m5", m_bCatch_2);
		
		json.SetField("m6", m_strFishID_3);
		
		json.SetField("m7", m_bCatch_3);
		
		json.SetField("m9", m_dateFinish);
		
		json.SetField("m10", m_strItemID);
		
		json.SetField("m11", m_iItemCount);
		
		json.SetField("m12", m_bRewardComplete);
		
		json.SetField("m13", m_strMissionID);
		
		json.SetField("m14", m_bNewMission);
		
		json.SetField("m15", m_iEventID);
		
		json.SetField("m16", m_iEventOption);
	}

	/// <summary>
	/// Mirrors Write(JSONObject) key for key, reading ints with .i, flags with .b and strings with
	/// .str.
	/// </summary>
	public override void Read(JSONObject json) {
		m_iReturnCode = json["m1"].i;
		m_strFishID_1 = json["m2"].str;
		m_bCatch_1 = json["m3"].b;
		m_strFishID_2 = json["m4"].str;
		m_bCatch_2 = json["m5"].b;
		m_strFishID_3 = json["m6"].str;
		m_bCatch_3 = json["m7"].b;
		m_dateFinish = json["m9"].str;
		m_strItemID = json["m10"].str;
		m_iItemCount = json["m11"].i;
		m_bRewardComplete = json["m12"].b;
		m_strMissionID = json["m13"].str;
		m_bNewMission = json["m14"].b;
		m_iEventID = json["m15"].i;
		m_iEventOption = json["m16"].i;
	
	}

}
