/*
 * Carries the reward result, packet 8. It holds a return code, cash, gold and exp, an item with
 * its UID, count, upgrade and attribute string, an aqua fish UID, two flags and a list of socket
 * item entries. Stream tags skip numbers (1, 8, 10, 12 to 16, 26 to 30), and the JSON keys reuse
 * them as "m" plus the tag, so Write, Read and both JSON methods must change together. UnityEngine
 * supplies the error log used while reading JSON.
 */
using UnityEngine;

public class FishingResFishReward : BProtocolBase
{
	/// <summary>
	/// The three negative constants below are the failure values that ReturnCode() can report.
	/// </summary>
	public const int ReturnCode_Fail_NotLogin = -1;

	public const int ReturnCode_Fail_FishID = -2;

	public const int ReturnCode_Fail_DB = -3;

	BCryptInt __iReturnCode;
	BCryptInt __iCash;
	BCryptString __strItemID;
	BCryptInt __iGold;
	BCryptInt __iExp;
	BCryptInt __iItemCount;
	BCryptInt64 __nAquaFishUID;
	BCryptInt64 __nItemUID;
	BCryptBool __bContestTimeover;
	BCryptBool __bNewMail;
	BCryptInt __iItemUpgrade;
	BCryptString __strItemAttr;
	BCryptList<EquipSocketItemInfo> __listSocketItemInfo;
	
	public FishingResFishReward()
	{
		__iReturnCode = new BCryptInt();
		__iCash = new BCryptInt();
		__strItemID = new BCryptString();
		__iGold = new BCryptInt();
		__iExp = new BCryptInt();
		__iItemCount = new BCryptInt();
		__nAquaFishUID = new BCryptInt64();
		__nItemUID = new BCryptInt64();
		__bContestTimeover = new BCryptBool();
		__bNewMail = new BCryptBool();
		__iItemUpgrade = new BCryptInt();
		__strItemAttr = new BCryptString();
		__listSocketItemInfo = new BCryptList<EquipSocketItemInfo>();
	}

	public static ushort PACKET_ID { get { return 8; } }

	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	public int m_iCash { get { return __iCash.val; } set { __iCash.val = value; } }
	public string m_strItemID { get { return __strItemID.val; } set { __strItemID.val = value; } }
	public int m_iGold { get { return __iGold.val; } set { __iGold.val = value; } }
	public int m_iExp { get { return __iExp.val; } set { __iExp.val = value; } }
	public int m_iItemCount { get { return __iItemCount.val; } set { __iItemCount.val = value; } }
	public long m_nAquaFishUID { get { return __nAquaFishUID.val; } set { __nAquaFishUID.val = value; } }
	public long m_nItemUID { get { return __nItemUID.val; } set { __nItemUID.val = value; } }
	public bool m_bContestTimeover { get { return __bContestTimeover.val; } set { __bContestTimeover.val = value; } }
	public bool m_bNewMail { get { return __bNewMail.val; } set { __bNewMail.val = value; } }
	public int m_iItemUpgrade { get { return __iItemUpgrade.val; } set { __iItemUpgrade.val = value; } }
	public string m_strItemAttr { get { return __strItemAttr.val; } set { __strItemAttr.val = value; } }
	/// <summary>
	/// This property has only a getter. Callers get the list object itself and fill or read it in
	/// place, and Set, SetCrypt and the readers all work on this same instance.
	/// </summary>
	public BCryptList<EquipSocketItemInfo> m_listSocketItemInfo { get { return __listSocketItemInfo; } }
	
	
	public override ushort PacketID() { return PACKET_ID; }

	public override int ReturnCode() { return m_iReturnCode; }
	
	public void Set(FishingResFishReward v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		__iCash.val = v.m_iCash;
		__strItemID.val = v.m_strItemID;
		__iGold.val = v.m_iGold;
		__iExp.val = v.m_iExp;
		__iItemCount.val = v.m_iItemCount;
		__nAquaFishUID.val = v.m_nAquaFishUID;
		__nItemUID.val = v.m_nItemUID;
		__bContestTimeover.val = v.m_bContestTimeover;
		__bNewMail.val = v.m_bNewMail;
		__iItemUpgrade.val = v.m_iItemUpgrade;
		__strItemAttr.val = v.m_strItemAttr;
		// The list contents are copied through the list's own Set, so this object keeps its own
		// list instance.
		__listSocketItemInfo.Set(v.m_listSocketItemInfo);
		
		if (IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		// The base state is set first, then every wrapper, the list included. Any new field needs
		// a line here too, or SetCrypt is never called on it.
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__iCash.SetCrypt();
		__strItemID.SetCrypt();
		__iGold.SetCrypt();
		__iExp.SetCrypt();
		__iItemCount.SetCrypt();
		__nAquaFishUID.SetCrypt();
		__nItemUID.SetCrypt();
		__bContestTimeover.SetCrypt();
		__bNewMail.SetCrypt();
		__iItemUpgrade.SetCrypt();
		__strItemAttr.SetCrypt();
		__listSocketItemInfo.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__iReturnCode, 1)) { return false; }
		if (!s.Write(__iCash, 8)) { return false; }
		if (!s.Write(__strItemID, 10)) { return false; }
		if (!s.Write(__iGold, 12)) { return false; }
		if (!s.Write(__iExp, 13)) { return false; }
		if (!s.Write(__iItemCount, 14)) { return false; }
		if (!s.Write(__nAquaFishUID, 15)) { return false; }
		if (!s.Write(__nItemUID, 16)) { return false; }
		if (!s.Write(__bContestTimeover, 26)) { return false; }
		if (!s.Write(__bNewMail, 27)) { return false; }
		if (!s.Write(__iItemUpgrade, 28)) { return false; }
		if (!s.Write(__strItemAttr, 29)) { return false; }
		// The list goes through WriteArray under tag 30, after all the scalar tags, and Read
		// mirrors this with ReadArray.
		if (!s.WriteArray(m_listSocketItemInfo, 30)) { return false; }
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		// Reading stops at the first failure. Fields read earlier keep their new values, and the
		// rest keep what they had.
		if (!s.Read(__iReturnCode, 1)) { return false; }
		if (!s.Read(__iCash, 8)) { return false; }
		if (!s.Read(__strItemID, 10)) { return false; }
		if (!s.Read(__iGold, 12)) { return false; }
		if (!s.Read(__iExp, 13)) { return false; }
		if (!s.Read(__iItemCount, 14)) { return false; }
		if (!s.Read(__nAquaFishUID, 15)) { return false; }
		if (!s.Read(__nItemUID, 16)) { return false; }
		if (!s.Read(__bContestTimeover, 26)) { return false; }
		if (!s.Read(__bNewMail, 27)) { return false; }
		if (!s.Read(__iItemUpgrade, 28)) { return false; }
		if (!s.Read(__strItemAttr, 29)) { return false; }
		// ReadArray receives the same list instance that the getter returns.
		if (!s.ReadArray(m_listSocketItemInfo, 30)) { return false; }
		return true;
	}

	public override void Write(JSONObject json) {
		json.SetField("m1", m_iReturnCode);
		json.SetField("m8", m_iCash);
		json.SetField("m10", m_strItemID);
		json.SetField("m12", m_iGold);
		json.SetField("m13", m_iExp);
		json.SetField("m14", m_iItemCount);
		json.SetField("m15", m_nAquaFishUID);
		json.SetField("m16", m_nItemUID);
		json.SetField("m26", m_bContestTimeover);
		json.SetField("m27", m_bNewMail);
		json.SetField("m28", m_iItemUpgrade);
		json.SetField("m29", m_strItemAttr);
		// Each socket entry is written into its own JSON object and appended, so "m30" is an array
		// of objects. An empty list still yields an empty array.
		JSONObject arrm30 = JSONObject.arr;
		foreach(EquipSocketItemInfo val in m_listSocketItemInfo)
		{
			JSONObject jsonf = JSONObject.obj;
			val.Write(jsonf);
			arrm30.Add(jsonf);
		}	
		json.SetField("m30", arrm30);
	}
	
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		m_iCash = json["m8"].i;
		m_strItemID = json["m10"].str;
		m_iGold = json["m12"].i;
		m_iExp = json["m13"].i;
		m_iItemCount = json["m14"].i;
		m_nAquaFishUID = json["m15"].l;
		m_nItemUID = json["m16"].l;
		m_bContestTimeover = json["m26"].b;
		m_bNewMail = json["m27"].b;
		m_iItemUpgrade = json["m28"].i;
		m_strItemAttr = json["m29"].str;
		// When "m30" is not an array, the list is left as it was.
		if(json["m30"].type == JSONObject.Type.ARRAY)
		{
			JSONObject arrm30 = json["m30"];
			foreach(JSONObject jsonf in arrm30.list)
			{
				// Entries that are not objects are skipped, and the error is logged only when D.L
				// is true. The remaining entries still load.
				if(jsonf.type != JSONObject.Type.OBJECT)
				{
					if(D.L) { Debug.LogError("json is not object," + jsonf.type); }
					continue;
				}
				
				EquipSocketItemInfo val = new EquipSocketItemInfo();
				val.Read(jsonf);
				// Entries are appended. Nothing here clears the list first, so reading into a used
				// object adds to what it already held.
				m_listSocketItemInfo.Add(val);
			}
		}
	}
}
