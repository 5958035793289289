/// <summary>
/// Keeps three daily date strings in BCrypt wrappers and moves them between instances, a binary
/// protocol stream and JSON. The stream methods use tags 1 to 3 and the JSON methods use keys "m1"
/// to "m3". Each slot keeps the same number in both formats.
/// </summary>
public class FishingQuestCompleteV2 : BProtocolBase
{

	private BCryptString		__strDailyDate1;
	private BCryptString		__strDailyDate2;
	private BCryptString		__strDailyDate3;

	public FishingQuestCompleteV2()
	{
		__strDailyDate1 = new BCryptString();
		__strDailyDate2 = new BCryptString();
		__strDailyDate3 = new BCryptString();
	}
	public string m_strDailyDate1 { get { return __strDailyDate1.val; } set { __strDailyDate1.val = value; } }
	public string m_strDailyDate2 { get { return __strDailyDate2.val; } set { __strDailyDate2.val = value; } }
	public string m_strDailyDate3 { get { return __strDailyDate3.val; } set { __strDailyDate3.val = value; } }

	public override ushort PacketID() { return 0; }

	public void Set(FishingQuestCompleteV2 v)
	{
		__strDailyDate1.val = v.m_strDailyDate1;
		__strDailyDate2.val = v.m_strDailyDate2;
		__strDailyDate3.val = v.m_strDailyDate3;
		// SetCrypt runs after the copy, so it covers the newly copied values. With IsCrypt unset,
		// the values are only copied.
		if (IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__strDailyDate1.SetCrypt();
		__strDailyDate2.SetCrypt();
		__strDailyDate3.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__strDailyDate1, 1)) return false;
		if (!s.Write(__strDailyDate2, 2)) return false;
		if (!s.Write(__strDailyDate3, 3)) return false;

		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		// Read returns false at the first field the stream rejects, so the dates after it keep
		// their earlier values.
		if (!s.Read(__strDailyDate1, 1)) return false;
		if (!s.Read(__strDailyDate2, 2)) return false;
		if (!s.Read(__strDailyDate3, 3)) return false;

		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_strDailyDate1);
		json.SetField("m2", m_strDailyDate2);
		json.SetField("m3", m_strDailyDate3);
	}

	public override void Read(JSONObject json)
	{
		m_strDailyDate1 = json["m1"].str;
		m_strDailyDate2 = json["m2"].str;
		m_strDailyDate3 = json["m3"].str;
	}
}
