/*
 * Request packet 192, carrying one gacha ID string as binary tag 1 or JSON key m1. NewRes gives a
 * fresh FishingResGachaProbabilityUrl (packet 193) to receive the reply, and ResFunc is the
 * callback shape that takes that reply.
 */
using UnityEngine;

public class FishingReqGachaProbabilityUrl : BProtocolBase
{
	public static ushort PACKET_ID { get { return 192; } }
	BCryptString __strGachaID;
	public string m_strGachaID { get { return __strGachaID.val; } set { __strGachaID.val = value; } }
	/// <summary>
	/// Builds a new response object on every access, so two reads of NewRes return two separate
	/// objects.
	/// </summary>
	public FishingResGachaProbabilityUrl NewRes { get { return new FishingResGachaProbabilityUrl(); } }
	public FishingReqGachaProbabilityUrl()
	{
		__strGachaID = new BCryptString();
	}
	public override ushort PacketID() { return PACKET_ID; }
	public void Set(FishingReqGachaProbabilityUrl v)
	{
		__strGachaID.val = v.m_strGachaID;
		if (IsCrypt)
			SetCrypt();
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__strGachaID.SetCrypt();
	}
	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__strGachaID, 1)) return false;
		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__strGachaID, 1)) return false;
		return true;
	}
	public delegate void ResFunc(FishingResGachaProbabilityUrl res);
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_strGachaID);
	}
	public override void Read(JSONObject json)
	{
		m_strGachaID = json["m1"].str;
	}
}
