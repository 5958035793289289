/*
 * Reply packet 175 carries a return code, one nested SkillPracticeRecordData and a
 * record-overwrite flag. The return code and flag sit in BCrypt wrappers. The record is created
 * once and filled in place by Set, m_updatedRecordData_Set, ReadClass and its own JSON Read.
 * Binary tags 1 to 3 and JSON keys "m1" to "m3" follow declaration order, with the record in the
 * middle.
 */
using UnityEngine;

public class FishingResSkillPracticeUpdate : BProtocolBase {
	BCryptInt						__iReturnCode;
	SkillPracticeRecordData			__updatedRecordData;
	BCryptBool						__bIsRecordOverwrite;

	public const int ReturnCode_Fail_DB		= -1;
	public const int ReturnCode_Fail_NotYet	= -2;

	public FishingResSkillPracticeUpdate() : base () {
		__iReturnCode = new BCryptInt();
		__updatedRecordData = new SkillPracticeRecordData();
		__bIsRecordOverwrite = new BCryptBool();
	}

	public static ushort PACKET_ID
	{
		get
		{
			return 175;
		}
	}

	public int m_iReturnCode
	{
		get { return __iReturnCode.val; }
		set { __iReturnCode.val = value; }
	}

	/// <summary>
	/// Getter only: callers change the record through m_updatedRecordData_Set so that the instance
	/// made in the constructor stays the one exposed.
	/// </summary>
	public SkillPracticeRecordData m_updatedRecordData
	{
		get { return __updatedRecordData; }
	}

	public bool m_bIsRecordOverwrite
	{
		get { return __bIsRecordOverwrite.val; }
		set { __bIsRecordOverwrite.val = value; }
	}

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public override int ReturnCode()
	{
		return m_iReturnCode;
	}

	public void Set(FishingResSkillPracticeUpdate v) {
		__iReturnCode.val = v.m_iReturnCode;
		__updatedRecordData.Set(v.m_updatedRecordData);
		__bIsRecordOverwrite.val = v.m_bIsRecordOverwrite;
		if(IsCrypt) {
			SetCrypt();
		}
	}
	/// <summary>
	/// Delegates to the held record's Set, keeping the field pointing at the same object.
	/// </summary>
	public void m_updatedRecordData_Set(SkillPracticeRecordData v) { __updatedRecordData.Set(v);}

	public override void SetCrypt() {
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__updatedRecordData.SetCrypt();
		__bIsRecordOverwrite.SetCrypt();
	}

	/// <summary>
	/// The record sits between the return code and the flag. Read depends on that order, and if the
	/// record fails to read, the flag at tag 3 is not read.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s) {
		if(!s.Write(__iReturnCode, 1)) return false;
		if(!s.WriteClass<SkillPracticeRecordData>(m_updatedRecordData, 2)) return false;
		if(!s.Write(__bIsRecordOverwrite, 3)) return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s) {
		if(!s.Read(__iReturnCode, 1)) return false;
		if(!s.ReadClass<SkillPracticeRecordData>(m_updatedRecordData, 2)) return false;
		if(!s.Read(__bIsRecordOverwrite, 3)) return false;
		return true;
	}

	public override void Write(JSONObject json) {
		json.SetField("m1", m_iReturnCode);
		// The record is written as a nested JSON object under "m2", between the scalar keys "m1"
		// and "m3".
		JSONObject jsonupdatedRecordData = new JSONObject(JSONObject.Type.OBJECT);
		m_updatedRecordData.Write(jsonupdatedRecordData);
		json.SetField("m2", jsonupdatedRecordData);
		json.SetField("m3", m_bIsRecordOverwrite);

	}

	public override void Read(JSONObject json) {
		m_iReturnCode = json["m1"].i;
		// The "m2" node goes straight to the record's Read with no type check. The flag is then
		// read with .b.
		m_updatedRecordData.Read(json["m2"]);
		m_bIsRecordOverwrite = json["m3"].b;
	}
}
