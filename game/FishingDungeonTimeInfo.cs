/*
 * Carries three strings, a begin date, an end date and an event name, through the same wrapper,
 * Set/SetCrypt and binary/JSON paths as the other types here. Its binary tags are 4, 5 and 6 and
 * its JSON keys are m4, m5 and m6, so each tag still matches the key with the same number. Any
 * change has to keep Write and Read in step in both formats.
 */
using UnityEngine;

public class FishingDungeonTimeInfo : BProtocolBase
{
	BCryptString __strDateBegin;
	public string m_strDateBegin { get { return __strDateBegin.val; } set { __strDateBegin.val = value; } }
	BCryptString __strDateEnd;
	public string m_strDateEnd { get { return __strDateEnd.val; } set { __strDateEnd.val = value; } }
	BCryptString __strEventName;
	public string m_strEventName { get { return __strEventName.val; } set { __strEventName.val = value; } }
	public FishingDungeonTimeInfo()
	{
		__strDateBegin = new BCryptString();
		__strDateEnd = new BCryptString();
		__strEventName = new BCryptString();
	}
	public override ushort PacketID() { return 0; }
	public void Set(FishingDungeonTimeInfo v)
	{
		__strDateBegin.val = v.m_strDateBegin;
		__strDateEnd.val = v.m_strDateEnd;
		__strEventName.val = v.m_strEventName;
		if (IsCrypt)
			SetCrypt();
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__strDateBegin.SetCrypt();
		__strDateEnd.SetCrypt();
		__strEventName.SetCrypt();
	}
	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__strDateBegin, 4)) return false;
		if (!s.Write(__strDateEnd, 5)) return false;
		if (!s.Write(__strEventName, 6)) return false;
		return true;
	}
	/// <summary>
	/// Returns false at the first string that fails, leaving any earlier strings already replaced.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__strDateBegin, 4)) return false;
		if (!s.Read(__strDateEnd, 5)) return false;
		if (!s.Read(__strEventName, 6)) return false;
		return true;
	}
	public override void Write(JSONObject json)
	{
		json.SetField("m4", m_strDateBegin);
		json.SetField("m5", m_strDateEnd);
		json.SetField("m6", m_strEventName);
	}
	public override void Read(JSONObject json)
	{
		m_strDateBegin = json["m4"].str;
		m_strDateEnd = json["m5"].str;
		m_strEventName = json["m6"].str;
	}
}
