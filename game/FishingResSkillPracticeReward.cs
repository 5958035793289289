/*
 * Reply packet 173 answers FishingReqSkillPracticeReward. It carries a return code, cash, an item
 * ID string, added experience, gold, experience, a new-mail flag, a list of reward FishingItem
 * entries, and one nested SkillPracticeRecordData. Scalars sit in BCrypt wrappers behind plain
 * properties. The list and the nested record are created once in the constructor and then only
 * filled in place, by Set, the stream Read and JSON Read. Fields go out under binary tags 1 to 9
 * and JSON keys "m1" to "m9", in declaration order.
 */
using UnityEngine;

public class FishingResSkillPracticeReward : BProtocolBase {
	BCryptInt						__iReturnCode;
	BCryptInt						__iCash;
	BCryptString					__strItemID;
	BCryptInt						__iAddExp;
	BCryptInt						__iGold;
	BCryptInt						__iExp;
	BCryptBool						__bNewMail;
	BCryptList<FishingItem>			__listRewardItem;
	/// <summary>
	/// The nested record is a plain class, not a BCrypt wrapper. It gets its own Set and SetCrypt
	/// calls instead of going through .val.
	/// </summary>
	SkillPracticeRecordData		__updatedRecordData;

	public const int ReturnCode_Fail_DB		= -1;
	public const int ReturnCode_Fail_NotYet	= -2;

	public FishingResSkillPracticeReward() : base () {
		__iReturnCode = new BCryptInt();
		__iCash = new BCryptInt();
		__strItemID = new BCryptString();
		__iAddExp = new BCryptInt();
		__iGold = new BCryptInt();
		__iExp = new BCryptInt();
		__bNewMail = new BCryptBool();
		__listRewardItem = new BCryptList<FishingItem>();
		__updatedRecordData = new SkillPracticeRecordData();
	}

	public static ushort PACKET_ID
	{
		get
		{
			return 173;
		}
	}

	public int m_iReturnCode
	{
		get { return __iReturnCode.val; }
		set { __iReturnCode.val = value; }
	}

	public int m_iCash
	{
		get { return __iCash.val; }
		set { __iCash.val = value; }
	}

	public string m_strItemID
	{
		get { return __strItemID.val; }
		set { __strItemID.val = value; }
	}

	public int m_iAddExp
	{
		get { return __iAddExp.val; }
		set { __iAddExp.val = value; }
	}

	public int m_iGold
	{
		get { return __iGold.val; }
		set { __iGold.val = value; }
	}

	public int m_iExp
	{
		get { return __iExp.val; }
		set { __iExp.val = value; }
	}

	public bool m_bNewMail
	{
		get { return __bNewMail.val; }
		set { __bNewMail.val = value; }
	}

	public BCryptList<FishingItem> m_listRewardItem
	{
		get { return __listRewardItem; }
	}

	/// <summary>
	/// Getter only: use m_updatedRecordData_Set to change the record, and the exposed instance
	/// stays the same object.
	/// </summary>
	public SkillPracticeRecordData m_updatedRecordData
	{
		get { return __updatedRecordData; }
	}

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public override int ReturnCode()
	{
		return m_iReturnCode;
	}

	/// <summary>
	/// Scalars are copied through .val, while the list and nested record use their own Set.
	/// SetCrypt then reruns across all nine fields when IsCrypt is set.
	/// </summary>
	public void Set(FishingResSkillPracticeReward v) {
		__iReturnCode.val = v.m_iReturnCode;
		__iCash.val = v.m_iCash;
		__strItemID.val = v.m_strItemID;
		__iAddExp.val = v.m_iAddExp;
		__iGold.val = v.m_iGold;
		__iExp.val = v.m_iExp;
		__bNewMail.val = v.m_bNewMail;
		__listRewardItem.Set(v.m_listRewardItem);
		__updatedRecordData.Set(v.m_updatedRecordData);
		if(IsCrypt) {
			SetCrypt();
		}
	}
	/// <summary>
	/// Passes v to the held record's Set instead of replacing the field, so any reference already
	/// taken from m_updatedRecordData still points at the packet's record.
	/// </summary>
	public void m_updatedRecordData_Set(SkillPracticeRecordData v) { __updatedRecordData.Set(v);}

	public override void SetCrypt() {
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__iCash.SetCrypt();
		__strItemID.SetCrypt();
		__iAddExp.SetCrypt();
		__iGold.SetCrypt();
		__iExp.SetCrypt();
		__bNewMail.SetCrypt();
		__listRewardItem.SetCrypt();
		__updatedRecordData.SetCrypt();
	}

	/// <summary>
	/// Nine tags in a fixed order. The list uses WriteArray and the record uses WriteClass, and a
	/// false from any step stops the write at that point.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s) {
		if(!s.Write(__iReturnCode, 1)) return false;
		if(!s.Write(__iCash, 2)) return false;
		if(!s.Write(__strItemID, 3)) return false;
		if(!s.Write(__iAddExp, 4)) return false;
		if(!s.Write(__iGold, 5)) return false;
		if(!s.Write(__iExp, 6)) return false;
		if(!s.Write(__bNewMail, 7)) return false;
		if(!s.WriteArray<FishingItem>(m_listRewardItem, 8)) return false;
		if(!s.WriteClass<SkillPracticeRecordData>(m_updatedRecordData, 9)) return false;
		return true;
	}

	/// <summary>
	/// Read mirrors Write's order and tags exactly. If a step fails, for example the list at tag 8,
	/// the nested record is not read and keeps its prior contents.
	/// </summary>
	public override bool Read(BProtocolStreamRead s) {
		if(!s.Read(__iReturnCode, 1)) return false;
		if(!s.Read(__iCash, 2)) return false;
		if(!s.Read(__strItemID, 3)) return false;
		if(!s.Read(__iAddExp, 4)) return false;
		if(!s.Read(__iGold, 5)) return false;
		if(!s.Read(__iExp, 6)) return false;
		if(!s.Read(__bNewMail, 7)) return false;
		if(!s.ReadArray<FishingItem>(m_listRewardItem, 8)) return false;
		if(!s.ReadClass<SkillPracticeRecordData>(m_updatedRecordData, 9)) return false;
		return true;
	}

	public override void Write(JSONObject json) {
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_iCash);
		json.SetField("m3", m_strItemID);
		json.SetField("m4", m_iAddExp);
		json.SetField("m5", m_iGold);
		json.SetField("m6", m_iExp);
		json.SetField("m7", m_bNewMail);
		// Each reward item gets its own OBJECT node, and an empty list still yields an empty array
		// under "m8".
		JSONObject jsonlistRewardItem = new JSONObject(JSONObject.Type.ARRAY);
		{
			foreach(FishingItem n in m_listRewardItem)
			{
				JSONObject jsonn = new JSONObject(JSONObject.Type.OBJECT);
				n.Write(jsonn);
				jsonlistRewardItem.Add(jsonn);
			}
		}
		json.SetField("m8", jsonlistRewardItem);
		// The record is serialised into a nested object under "m9" rather than flattened into this
		// packet's keys.
		JSONObject jsonupdatedRecordData = new JSONObject(JSONObject.Type.OBJECT);
		m_updatedRecordData.Write(jsonupdatedRecordData);
		json.SetField("m9", jsonupdatedRecordData);

	}

	public override void Read(JSONObject json) {
		m_iReturnCode = json["m1"].i;
		m_iCash = json["m2"].i;
		m_strItemID = json["m3"].str;
		m_iAddExp = json["m4"].i;
		m_iGold = json["m5"].i;
		m_iExp = json["m6"].i;
		m_bNewMail = json["m7"].b;
		// If "m8" is not an array, the reward list stays as it was. Items are appended to the
		// list's existing contents, and non-object entries are skipped with a log only when D.L is
		// true.
		if(json["m8"].type == JSONObject.Type.ARRAY)
		{
			JSONObject jsonlistRewardItem = json["m8"];
			foreach(JSONObject n in jsonlistRewardItem.list)
			{
				if(n.type != JSONObject.Type.OBJECT) {
					if(D.L) { Debug.LogError("json is not object," + n.type); }
					continue;
				}
				FishingItem nn = new FishingItem();
				nn.Read(n);
				m_listRewardItem.Add(nn);
			}
		}
		// Unlike "m8", the "m9" node is passed to the record's Read without any type check.
		m_updatedRecordData.Read(json["m9"]);
	}
}
