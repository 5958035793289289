/*
 * Builds request packet 172, whose reply is built by NewRes as FishingResSkillPracticeReward
 * (packet 173). It carries a skill type, a reward type string, a list of ConsumableInfo, and two
 * left-slot counts, each in a BCrypt wrapper reached through a plain property. Write and Read move
 * the fields in declaration order under tags 1 to 5, and JSON uses the matching keys "m1" to "m5".
 * The list is owned by the packet: callers fill the instance returned by m_listConsumableItem, and
 * Set, Read and SetCrypt all act on that same instance.
 */
using UnityEngine;

public class FishingReqSkillPracticeReward : BProtocolBase {
	BCryptInt					__iSkillType;
	BCryptString				__strRewardType;
	/// <summary>
	/// The list has only a getter and the field is never reassigned, so anything that adds items
	/// works on the list created in the constructor.
	/// </summary>
	BCryptList<ConsumableInfo>	__listConsumableItem;
	BCryptInt					__iItemLeftSlot;
	BCryptInt					__iSocketItemLeftSlot;

	public FishingReqSkillPracticeReward() : base () {
		__iSkillType = new BCryptInt();
		__strRewardType = new BCryptString();
		__listConsumableItem = new BCryptList<ConsumableInfo>();
		__iItemLeftSlot = new BCryptInt();
		__iSocketItemLeftSlot = new BCryptInt();
	}

	public static ushort PACKET_ID
	{
		get
		{
			return 172;
		}
	}

	public FishingResSkillPracticeReward NewRes
	{
		get
		{
			return new FishingResSkillPracticeReward();
		}
	}

	public delegate void ResFunc(FishingResSkillPracticeReward res);

	public int m_iSkillType
	{
		get { return __iSkillType.val; }
		set { __iSkillType.val = value; }
	}

	public string m_strRewardType
	{
		get { return __strRewardType.val; }
		set { __strRewardType.val = value; }
	}

	public BCryptList<ConsumableInfo> m_listConsumableItem
	{
		get { return __listConsumableItem; }
	}

	public int m_iItemLeftSlot
	{
		get { return __iItemLeftSlot.val; }
		set { __iItemLeftSlot.val = value; }
	}

	public int m_iSocketItemLeftSlot
	{
		get { return __iSocketItemLeftSlot.val; }
		set { __iSocketItemLeftSlot.val = value; }
	}

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public void Set(FishingReqSkillPracticeReward v) {
		__iSkillType.val = v.m_iSkillType;
		__strRewardType.val = v.m_strRewardType;
		// The list is filled through its own Set, not by assignment, so the packet keeps its own
		// list object rather than sharing v's.
		__listConsumableItem.Set(v.m_listConsumableItem);
		__iItemLeftSlot.val = v.m_iItemLeftSlot;
		__iSocketItemLeftSlot.val = v.m_iSocketItemLeftSlot;
		if(IsCrypt) {
			SetCrypt();
		}
	}

	/// <summary>
	/// SetCrypt covers all five fields, including the list; a new field added to this packet needs
	/// its own call here and in Set.
	/// </summary>
	public override void SetCrypt() {
		base.SetCrypt();
		__iSkillType.SetCrypt();
		__strRewardType.SetCrypt();
		__listConsumableItem.SetCrypt();
		__iItemLeftSlot.SetCrypt();
		__iSocketItemLeftSlot.SetCrypt();
	}

	/// <summary>
	/// The tags are positional keys that Read must match exactly: if any write fails, the method
	/// returns false at once and the later fields are not written.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s) {
		if(!s.Write(__iSkillType, 1)) return false;
		if(!s.Write(__strRewardType, 2)) return false;
		if(!s.WriteArray<ConsumableInfo>(m_listConsumableItem, 3)) return false;
		if(!s.Write(__iItemLeftSlot, 4)) return false;
		if(!s.Write(__iSocketItemLeftSlot, 5)) return false;
		return true;
	}

	/// <summary>
	/// A failed read returns false at the first bad field, and every field after it keeps whatever
	/// value it held before.
	/// </summary>
	public override bool Read(BProtocolStreamRead s) {
		if(!s.Read(__iSkillType, 1)) return false;
		if(!s.Read(__strRewardType, 2)) return false;
		if(!s.ReadArray<ConsumableInfo>(m_listConsumableItem, 3)) return false;
		if(!s.Read(__iItemLeftSlot, 4)) return false;
		if(!s.Read(__iSocketItemLeftSlot, 5)) return false;
		return true;
	}

	public override void Write(JSONObject json) {
		json.SetField("m1", m_iSkillType);
		json.SetField("m2", m_strRewardType);
		// Each ConsumableInfo is written into its own OBJECT node. An empty list still produces an
		// empty array under "m3", so the key is present either way.
		JSONObject jsonlistConsumableItem = new JSONObject(JSONObject.Type.ARRAY);
		{
			foreach(ConsumableInfo n in m_listConsumableItem)
			{
				JSONObject jsonn = new JSONObject(JSONObject.Type.OBJECT);
				n.Write(jsonn);
				jsonlistConsumableItem.Add(jsonn);
			}
		}
		json.SetField("m3", jsonlistConsumableItem);
		json.SetField("m4", m_iItemLeftSlot);
		json.SetField("m5", m_iSocketItemLeftSlot);
	}

	public override void Read(JSONObject json) {
		m_iSkillType = json["m1"].i;
		m_strRewardType = json["m2"].str;
		// When "m3" is not an array, the list is left untouched. Parsed entries are added to
		// whatever the list already holds, so reading into a reused packet keeps its earlier
		// items.
		if(json["m3"].type == JSONObject.Type.ARRAY)
		{
			JSONObject jsonlistConsumableItem = json["m3"];
			foreach(JSONObject n in jsonlistConsumableItem.list)
			{
				// A non-object entry is skipped, and the error is logged only when D.L is true;
				// for example, an array holding an object, the number 5 and another object yields
				// two items.
				if(n.type != JSONObject.Type.OBJECT) {
					if(D.L) { Debug.LogError("json is not object," + n.type); }
					continue;
				}
				ConsumableInfo nn = new ConsumableInfo();
				nn.Read(n);
				m_listConsumableItem.Add(nn);
			}
		}
		m_iItemLeftSlot = json["m4"].i;
		m_iSocketItemLeftSlot = json["m5"].i;
	}
}
