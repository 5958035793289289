/*
 * Response message for packet 111, the reply to FishingReqMissionFishReward, describing a reward.
 * It holds a return code, an item (UID, ID, count, attribute string and upgrade number), a
 * new-mail flag, and gold, cash and energy amounts. All ten values live in BCrypt wrappers behind
 * forwarding properties. They move in a fixed order through the binary stream with tags 1 to 10
 * and through JSON with keys m1 to m10, while Set and SetCrypt copy and re-process them.
 */
using UnityEngine;

// AUTO GENERATE
public class FishingResMissionFishReward : BProtocolBase {
	/// <summary>
	/// Named failure codes for m_iReturnCode, -1 and -2. ReturnCode() hands the field to
	/// BProtocolBase callers.
	/// </summary>
	public const int ReturnCode_Fail_DB = -1;
	public const int ReturnCode_Fail_AlreadyReward = -2;

	BCryptInt __iReturnCode;
	/// <summary>
	/// The item UID is the only 64-bit value in this message. It is held in a BCryptInt64 here and
	/// read with .l in JSON.
	/// </summary>
	BCryptInt64 __nItemUID;
	BCryptString __strItemID;
	BCryptInt __iItemCount;
	BCryptString __strItemAttr;
	BCryptInt __iItemUpgrade;
	BCryptBool __bNewMail;
	BCryptInt __iAddGold;
	BCryptInt __iAddCash;
	BCryptInt __iAddEnergy;

	public FishingResMissionFishReward() {
		__iReturnCode = new BCryptInt();
		__nItemUID = new BCryptInt64();
		__strItemID = new BCryptString();
		__iItemCount = new BCryptInt();
		__strItemAttr = new BCryptString();
		__iItemUpgrade = new BCryptInt();
		__bNewMail = new BCryptBool();
		__iAddGold = new BCryptInt();
		__iAddCash = new BCryptInt();
		__iAddEnergy = new BCryptInt();
	}

	public static ushort PACKET_ID	{ get { return  111; } }
	
	public int	m_iReturnCode	{ 
		get {
			return __iReturnCode.val;
		}
		set {
			__iReturnCode.val = value;
		}
	}


	public long	m_nItemUID	{ 
		get {
			return __nItemUID.val;
		}
		set {
			__nItemUID.val = value;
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


	public string	m_strItemAttr	{ 
		get {
			return __strItemAttr.val;
		}
		set {
			__strItemAttr.val = value;
		}
	}


	public int	m_iItemUpgrade	{ 
		get {
			return __iItemUpgrade.val;
		}
		set {
			__iItemUpgrade.val = value;
		}
	}


	public bool	m_bNewMail	{ 
		get {
			return __bNewMail.val;
		}
		set {
			__bNewMail.val = value;
		}
	}


	public int	m_iAddGold	{ 
		get {
			return __iAddGold.val;
		}
		set {
			__iAddGold.val = value;
		}
	}


	public int	m_iAddCash	{ 
		get {
			return __iAddCash.val;
		}
		set {
			__iAddCash.val = value;
		}
	}


	public int	m_iAddEnergy	{ 
		get {
			return __iAddEnergy.val;
		}
		set {
			__iAddEnergy.val = value;
		}
	}


	public override ushort PacketID() {
		return PACKET_ID;
	}

	public override int ReturnCode() {
		return m_iReturnCode;
	}

	/// <summary>
	/// Copies all ten values from v, and a null v throws at the first property read. If IsCrypt is
	/// set, SetCrypt runs after the copy so the new values get the message's treatment.
	/// </summary>
	public void Set( FishingResMissionFishReward v ) {
		__iReturnCode.val = v.m_iReturnCode;
		__nItemUID.val = v.m_nItemUID;
		__strItemID.val = v.m_strItemID;
		__iItemCount.val = v.m_iItemCount;
		__strItemAttr.val = v.m_strItemAttr;
		__iItemUpgrade.val = v.m_iItemUpgrade;
		__bNewMail.val = v.m_bNewMail;
		__iAddGold.val = v.m_iAddGold;
		__iAddCash.val = v.m_iAddCash;
		__iAddEnergy.val = v.m_iAddEnergy;

		if (IsCrypt)
			SetCrypt();
	}
	
	
	public override void SetCrypt() {
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__nItemUID.SetCrypt();
		__strItemID.SetCrypt();
		__iItemCount.SetCrypt();
		__strItemAttr.SetCrypt();
		__iItemUpgrade.SetCrypt();
		__bNewMail.SetCrypt();
		__iAddGold.SetCrypt();
		__iAddCash.SetCrypt();
		__iAddEnergy.SetCrypt();
	}

	/// <summary>
	/// Writes tags 1 to 10 in order and returns false at the first failure, leaving later fields
	/// unwritten. Read must keep the same tag for each field.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s) {
		if (!s.Write(__iReturnCode, 		1))		return false;
		if (!s.Write(__nItemUID, 		2))		return false;
		if (!s.Write(__strItemID, 		3))		return false;
		if (!s.Write(__iItemCount, 		4))		return false;
		if (!s.Write(__strItemAttr, 		5))		return false;
		if (!s.Write(__iItemUpgrade, 		6))		return false;
		if (!s.Write(__bNewMail, 		7))		return false;
		if (!s.Write(__iAddGold, 		8))		return false;
		if (!s.Write(__iAddCash, 		9))		return false;
		if (!s.Write(__iAddEnergy, 		10))		return false;
	
		return true;
	}

	/// <summary>
	/// A failed read stops here, so later fields keep whatever they held before the call.
	/// </summary>
	public override bool Read(BProtocolStreamRead s) {
		if (!s.Read(__iReturnCode, 		1))		return false;
		if (!s.Read(__nItemUID, 		2))		return false;
		if (!s.Read(__strItemID, 		3))		return false;
		if (!s.Read(__iItemCount, 		4))		return false;
		if (!s.Read(__strItemAttr, 		5))		return false;
		if (!s.Read(__iItemUpgrade, 		6))		return false;
		if (!s.Read(__bNewMail, 		7))		return false;
		if (!s.Read(__iAddGold, 		8))		return false;
		if (!s.Read(__iAddCash, 		9))		return false;
		if (!s.Read(__iAddEnergy, 		10))		return false;
	
		return true;
	}
	
	

	/// <summary>
	/// Keys are m plus the binary tag, so m2 carries the 64-bit item UID and m8 to m10 carry the
	/// gold, cash and energy amounts.
	/// </summary>
	public override void Write(JSONObject json) {
		json.SetField("m1", m_iReturnCode);
		
		json.SetField("m2", m_nItemUID);
		
		json.SetField("m3", m_strItemID);
		
		json.SetField("m4", m_iItemCount);
		
		json.SetField("m5", m_strItemAttr);
		
		json.SetField("m6", m_iItemUpgrade);
		
		json.SetField("m7", m_bNewMail);
		
		json.SetField("m8", m_iAddGold);
		
		json.SetField("m9", m_iAddCash);
		
		json.SetField("m10", m_iAddEnergy);
	}

	/// <summary>
	/// Mirrors Write(JSONObject) key for key, reading the UID with .l and the other numbers with
	/// .i.
	/// </summary>
	public override void Read(JSONObject json) {
		m_iReturnCode = json["m1"].i;
		m_nItemUID = json["m2"].l;
		m_strItemID = json["m3"].str;
		m_iItemCount = json["m4"].i;
		m_strItemAttr = json["m5"].str;
		m_iItemUpgrade = json["m6"].i;
		m_bNewMail = json["m7"].b;
		m_iAddGold = json["m8"].i;
		m_iAddCash = json["m9"].i;
		m_iAddEnergy = json["m10"].i;
	
	}

}
