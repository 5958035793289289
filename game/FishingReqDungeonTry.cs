/// <summary>
/// Request message carrying a map ID, a FishingEquipment block, an energy cost and a night flag,
/// each held in a BCrypt wrapper and exposed through m_ properties. The fields travel through the
/// binary stream with tags 1 to 4, or through JSON under keys m1 to m4. Each Read fills them in the
/// same order that its Write counterpart emits them. NewRes creates the matching
/// FishingResDungeonTry reply.
/// </summary>
public class FishingReqDungeonTry : BProtocolBase {
	public delegate void ResFunc(FishingResDungeonTry res);
	public static ushort PACKET_ID { get { return 200; } }
	private BCryptString __strMapID;
	private FishingEquipment __equipment;
	private BCryptInt __iConsumeEnergy;
	private BCryptBool __bNight;
	public FishingReqDungeonTry() {
		__strMapID = new BCryptString();
		__equipment = new FishingEquipment();
		__iConsumeEnergy = new BCryptInt();
		__bNight = new BCryptBool();
	}
	public string m_strMapID { get { return __strMapID.val; } set { __strMapID.val = value; } }
	/// <summary>
	/// Equipment has only a getter, so callers either edit the returned instance in place or copy
	/// another into it through m_equipment_Set, and the wrapper object itself is never replaced.
	/// </summary>
	public FishingEquipment m_equipment { get { return __equipment; } }
	public int m_iConsumeEnergy { get { return __iConsumeEnergy.val; } set { __iConsumeEnergy.val = value; } }
	public bool m_bNight { get { return __bNight.val; } set { __bNight.val = value; } }
	public FishingResDungeonTry NewRes { get { return new FishingResDungeonTry(); } }
	public override ushort PacketID() { return PACKET_ID; }
	/// <summary>
	/// Copies all four values into this instance's existing wrappers. When IsCrypt is true it then
	/// re-runs SetCrypt, so the copied values go through the same per-field crypt calls.
	/// </summary>
	public void Set(FishingReqDungeonTry v) {
		__strMapID.val = v.m_strMapID;
		__equipment.Set(v.m_equipment);
		__iConsumeEnergy.val = v.m_iConsumeEnergy;
		__bNight.val = v.m_bNight;
		if (IsCrypt) { SetCrypt(); }
	}
	public void m_equipment_Set(FishingEquipment v) { __equipment.Set(v); }
	public override void SetCrypt() {
		base.SetCrypt();
		__strMapID.SetCrypt();
		__equipment.SetCrypt();
		__iConsumeEnergy.SetCrypt();
		__bNight.SetCrypt();
	}
	public override bool Write(BProtocolStreamWrite s) {
		if (!s.Write(__strMapID, 1)) return false;
		if (!s.WriteClass<FishingEquipment>(m_equipment, 2)) return false;
		if (!s.Write(__iConsumeEnergy, 3)) return false;
		if (!s.Write(__bNight, 4)) return false;
		return true;
	}
	public override bool Read(BProtocolStreamRead s) {
		if (!s.Read(__strMapID, 1)) return false;
		if (!s.ReadClass<FishingEquipment>(m_equipment, 2)) return false;
		if (!s.Read(__iConsumeEnergy, 3)) return false;
		if (!s.Read(__bNight, 4)) return false;
		return true;
	}
	public override void Write(JSONObject json) {
		json.SetField("m1", m_strMapID);
		JSONObject jsonm_equipment = JSONObject.obj;
		m_equipment.Write(jsonm_equipment);
		json.SetField("m2", jsonm_equipment);
		json.SetField("m3", m_iConsumeEnergy);
		json.SetField("m4", m_bNight);
	}
	public override void Read(JSONObject json) {
		m_strMapID = json["m1"].str;
		m_equipment.Read(json["m2"]);
		m_iConsumeEnergy = json["m3"].i;
		m_bNight = json["m4"].b;
	}
}
