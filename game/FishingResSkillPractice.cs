/*
 * Reply packet 171 answers the empty FishingReqSkillPractice request. It carries a return code and
 * two lists: SkillPracticeRecordData entries and SkillPracticeDesignTableData entries. Both lists
 * are created in the constructor and exposed only through getters, so Set, the stream Read and
 * JSON Read all fill those same instances. The binary tags are 1 to 3 and the JSON keys are "m1"
 * to "m3", written and read in that order.
 */
using UnityEngine;

public class FishingResSkillPractice : BProtocolBase {
	BCryptInt								__iReturnCode;
	BCryptList<SkillPracticeRecordData>		__listSkillPractice;
	BCryptList<SkillPracticeDesignTableData> __listSkillDesignTable;

	public const int ReturnCode_Fail_DB		= -1;
	public const int ReturnCode_Fail_NotYet	= -2;

	public FishingResSkillPractice() : base () {
		__iReturnCode = new BCryptInt();
		__listSkillPractice = new BCryptList<SkillPracticeRecordData>();
		__listSkillDesignTable = new BCryptList<SkillPracticeDesignTableData>();
	}

	public static ushort PACKET_ID
	{
		get
		{
			return 171;
		}
	}

	public int m_iReturnCode
	{
		get { return __iReturnCode.val; }
		set { __iReturnCode.val = value; }
	}

	/// <summary>
	/// Getter only: this list is the one the stream and JSON readers append to, and Set fills it in
	/// place.
	/// </summary>
	public BCryptList<SkillPracticeRecordData> m_listSkillPractice
	{
		get { return __listSkillPractice; }
	}

	public BCryptList<SkillPracticeDesignTableData> m_listSkillDesignTable
	{
		get { return __listSkillDesignTable; }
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
	/// Each list is filled through its own Set, not by assignment, and SetCrypt follows only when
	/// IsCrypt is set.
	/// </summary>
	public void Set(FishingResSkillPractice v) {
		__iReturnCode.val = v.m_iReturnCode;
		__listSkillPractice.Set(v.m_listSkillPractice);
		__listSkillDesignTable.Set(v.m_listSkillDesignTable);
		if(IsCrypt) {
			SetCrypt();
		}
	}

	/// <summary>
	/// SetCrypt also covers both lists, so every element type they hold goes through the list's own
	/// SetCrypt.
	/// </summary>
	public override void SetCrypt() {
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__listSkillPractice.SetCrypt();
		__listSkillDesignTable.SetCrypt();
	}

	/// <summary>
	/// The record list goes before the design table list; Read relies on that order and on tags 2
	/// and 3.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s) {
		if(!s.Write(__iReturnCode, 1)) return false;
		if(!s.WriteArray<SkillPracticeRecordData>(m_listSkillPractice, 2)) return false;
		if(!s.WriteArray<SkillPracticeDesignTableData>(m_listSkillDesignTable, 3)) return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s) {
		if(!s.Read(__iReturnCode, 1)) return false;
		if(!s.ReadArray<SkillPracticeRecordData>(m_listSkillPractice, 2)) return false;
		if(!s.ReadArray<SkillPracticeDesignTableData>(m_listSkillDesignTable, 3)) return false;
		return true;
	}

	/// <summary>
	/// Each element is written into a separate OBJECT node. Empty lists still emit empty arrays
	/// under "m2" and "m3".
	/// </summary>
	public override void Write(JSONObject json) {
		json.SetField("m1", m_iReturnCode);
		JSONObject jsonlistSkillPractice = new JSONObject(JSONObject.Type.ARRAY);
		{
			foreach(SkillPracticeRecordData n in m_listSkillPractice)
			{
				JSONObject jsonn = new JSONObject(JSONObject.Type.OBJECT);
				n.Write(jsonn);
				jsonlistSkillPractice.Add(jsonn);
			}
		}
		json.SetField("m2", jsonlistSkillPractice);
		JSONObject jsonlistSkillDesignTable = new JSONObject(JSONObject.Type.ARRAY);
		{
			foreach(SkillPracticeDesignTableData n in m_listSkillDesignTable)
			{
				JSONObject jsonn = new JSONObject(JSONObject.Type.OBJECT);
				n.Write(jsonn);
				jsonlistSkillDesignTable.Add(jsonn);
			}
		}
		json.SetField("m3", jsonlistSkillDesignTable);

	}

	public override void Read(JSONObject json) {
		m_iReturnCode = json["m1"].i;
		// A key whose value is not an array leaves its list unchanged. Parsed items are appended,
		// so a reused packet keeps its earlier entries.
		if(json["m2"].type == JSONObject.Type.ARRAY)
		{
			JSONObject jsonlistSkillPractice = json["m2"];
			foreach(JSONObject n in jsonlistSkillPractice.list)
			{
				// A non-object entry is skipped, and it is logged only when D.L is true; the rest
				// of the array is still read.
				if(n.type != JSONObject.Type.OBJECT) {
					if(D.L) { Debug.LogError("json is not object," + n.type); }
					continue;
				}
				SkillPracticeRecordData nn = new SkillPracticeRecordData();
				nn.Read(n);
				m_listSkillPractice.Add(nn);
			}
		}
		// The design table array goes through the same checks as "m2", independently: a bad "m2"
		// does not stop "m3" from being read.
		if(json["m3"].type == JSONObject.Type.ARRAY)
		{
			JSONObject jsonlistSkillDesignTable = json["m3"];
			foreach(JSONObject n in jsonlistSkillDesignTable.list)
			{
				if(n.type != JSONObject.Type.OBJECT) {
					if(D.L) { Debug.LogError("json is not object," + n.type); }
					continue;
				}
				SkillPracticeDesignTableData nn = new SkillPracticeDesignTableData();
				nn.Read(n);
				m_listSkillDesignTable.Add(nn);
			}
		}
	}
}
