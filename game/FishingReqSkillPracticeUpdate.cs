/*
 * Packs a skill type and a float record into protected holders for packet 174, whose reply NewRes
 * creates. Set copies another request and re-protects it in protected mode. The binary Write and
 * Read use tags 1 and 2 in the same order, and the JSON pair uses keys m1 and m2.
 */
using UnityEngine;

/// <summary>
/// Submits one practice result, a float record for a skill type.
/// </summary>
public class FishingReqSkillPracticeUpdate : BProtocolBase {
	BCryptInt					__iSkillType;
	BCryptFloat					__fRecord;

	public FishingReqSkillPracticeUpdate() : base () {
		__iSkillType = new BCryptInt();
		__fRecord = new BCryptFloat();
	}

	public static ushort PACKET_ID
	{
		get
		{
			return 174;
		}
	}

	public FishingResSkillPracticeUpdate NewRes
	{
		get
		{
			return new FishingResSkillPracticeUpdate();
		}
	}

	public delegate void ResFunc(FishingResSkillPracticeUpdate res);

	public int m_iSkillType
	{
		get { return __iSkillType.val; }
		set { __iSkillType.val = value; }
	}

	public float m_fRecord
	{
		get { return __fRecord.val; }
		set { __fRecord.val = value; }
	}

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	/// <summary>
	/// Values are assigned before SetCrypt runs, so the copied values are the ones protected.
	/// </summary>
	public void Set(FishingReqSkillPracticeUpdate v) {
		__iSkillType.val = v.m_iSkillType;
		__fRecord.val = v.m_fRecord;
		if(IsCrypt) {
			SetCrypt();
		}
	}

	/// <summary>
	/// A holder added later must also be protected here, or it stays plain while the others are
	/// protected.
	/// </summary>
	public override void SetCrypt() {
		base.SetCrypt();
		__iSkillType.SetCrypt();
		__fRecord.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s) {
		if(!s.Write(__iSkillType, 1)) return false;
		// The float record is field 2. Its JSON key m2 is read back through .f and cast to float.
		if(!s.Write(__fRecord, 2)) return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s) {
		// Read stops at the first failed field, so a failure on tag 1 leaves the record unread.
		if(!s.Read(__iSkillType, 1)) return false;
		if(!s.Read(__fRecord, 2)) return false;
		return true;
	}

	public override void Write(JSONObject json) {
		json.SetField("m1", m_iSkillType);
		json.SetField("m2", m_fRecord);
	}

	public override void Read(JSONObject json) {
		m_iSkillType = json["m1"].i;
		m_fRecord = (float)json["m2"].f;
	}
}
