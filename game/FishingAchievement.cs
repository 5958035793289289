/// <summary>
/// Holds one achievement's integer ID, date string and float progress, each kept in a BCrypt
/// wrapper and reached through a property's val. Set copies another entry's values and then calls
/// SetCrypt only when IsCrypt is set. The binary stream methods use field tags 1 to 3, and the JSON
/// methods use keys "m1" to "m3". Each Write must match its Read.
/// </summary>
public class FishingAchievement : BProtocolBase
{

	private BCryptInt		__iAchievementID;
	private BCryptString		__strDate;
	private BCryptFloat		__fPrgress;

	public FishingAchievement()
	{
		__iAchievementID = new BCryptInt();
		__strDate = new BCryptString();
		__fPrgress = new BCryptFloat();
	}
	public int m_iAchievementID { get { return __iAchievementID.val; } set { __iAchievementID.val = value; } }
	public string m_strDate { get { return __strDate.val; } set { __strDate.val = value; } }
	public float m_fPrgress { get { return __fPrgress.val; } set { __fPrgress.val = value; } }

	public override ushort PacketID() { return 0; }
	/// <summary>
	/// Key identifies the entry by achievement ID alone, so date and progress do not affect it.
	/// </summary>
	public int Key { get { return m_iAchievementID; } }

	public void Set(FishingAchievement v)
	{
		__iAchievementID.val = v.m_iAchievementID;
		__strDate.val = v.m_strDate;
		__fPrgress.val = v.m_fPrgress;
		if (IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__iAchievementID.SetCrypt();
		__strDate.SetCrypt();
		__fPrgress.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__iAchievementID, 1)) return false;
		if (!s.Write(__strDate, 2)) return false;
		if (!s.Write(__fPrgress, 3)) return false;

		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		// A false from any field returns at once, leaving the fields after it with their earlier
		// values.
		if (!s.Read(__iAchievementID, 1)) return false;
		if (!s.Read(__strDate, 2)) return false;
		if (!s.Read(__fPrgress, 3)) return false;

		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iAchievementID);
		json.SetField("m2", m_strDate);
		json.SetField("m3", m_fPrgress);
	}

	public override void Read(JSONObject json)
	{
		m_iAchievementID = json["m1"].i;
		m_strDate = json["m2"].str;
		m_fPrgress = json["m3"].f;
	}
}
