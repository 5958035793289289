/// <summary>
/// Groups three quest entries as nested FishingQuestParam objects that are created once in the
/// constructor and exposed without setters. Set and the m_questN_Set methods copy into those
/// existing objects, and the stream and JSON readers also fill them in place. The binary form uses
/// WriteClass/ReadClass with tags 1 to 3. The JSON form nests each quest's own object under keys
/// "m1" to "m3".
/// </summary>
public class FishingQuestList : BProtocolBase
{

	private FishingQuestParam		__quest1;
	private FishingQuestParam		__quest2;
	private FishingQuestParam		__quest3;

	public FishingQuestList()
	{
		__quest1 = new FishingQuestParam();
		__quest2 = new FishingQuestParam();
		__quest3 = new FishingQuestParam();
	}
	public FishingQuestParam m_quest1 { get { return __quest1; } }
	public FishingQuestParam m_quest2 { get { return __quest2; } }
	public FishingQuestParam m_quest3 { get { return __quest3; } }

	public override ushort PacketID() { return 0; }

	public void Set(FishingQuestList v)
	{
		__quest1.Set(v.m_quest1);
		__quest2.Set(v.m_quest2);
		__quest3.Set(v.m_quest3);
		// Each nested quest's Set has already checked that quest's own IsCrypt. This check uses
		// the list's flag, and SetCrypt here reaches all three quests again.
		if (IsCrypt)
		{
			SetCrypt();
		}
	}

	/// <summary>
	/// These copy into the held quest instead of swapping the object, so a reference taken earlier
	/// from m_quest1 still sees the new values.
	/// </summary>
	public void m_quest1_Set(FishingQuestParam v) { __quest1.Set(v); }
	public void m_quest2_Set(FishingQuestParam v) { __quest2.Set(v); }
	public void m_quest3_Set(FishingQuestParam v) { __quest3.Set(v); }

	public override void SetCrypt()
	{
		base.SetCrypt();
		__quest1.SetCrypt();
		__quest2.SetCrypt();
		__quest3.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.WriteClass<FishingQuestParam>(m_quest1, 1)) return false;
		if (!s.WriteClass<FishingQuestParam>(m_quest2, 2)) return false;
		if (!s.WriteClass<FishingQuestParam>(m_quest3, 3)) return false;

		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		// ReadClass fills the existing quest objects. A false stops at once, leaving later quests
		// unread.
		if (!s.ReadClass<FishingQuestParam>(m_quest1, 1)) return false;
		if (!s.ReadClass<FishingQuestParam>(m_quest2, 2)) return false;
		if (!s.ReadClass<FishingQuestParam>(m_quest3, 3)) return false;

		return true;
	}

	public override void Write(JSONObject json)
	{
		{
			JSONObject tjson = JSONObject.obj;
			m_quest1.Write(tjson);
			json.SetField("m1", tjson);
		}
		{
			JSONObject tjson = JSONObject.obj;
			m_quest2.Write(tjson);
			json.SetField("m2", tjson);
		}
		{
			JSONObject tjson = JSONObject.obj;
			m_quest3.Write(tjson);
			json.SetField("m3", tjson);
		}
	}

	public override void Read(JSONObject json)
	{
		m_quest1.Read(json["m1"]);
		m_quest2.Read(json["m2"]);
		m_quest3.Read(json["m3"]);
	}
}
