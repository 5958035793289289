/*
 * Carries an event reward request made of an event ID, a cash price and a flag. Each value sits in
 * a BCrypt wrapper that the public m_ properties read and write through its val. The three values
 * are sent either over a tagged stream (tags 1 to 3) or as JSON keys m1 to m3, and each Read
 * mirrors its Write. NewRes supplies the FishingResEventReward that a ResFunc callback receives.
 */
using UnityEngine;

public class FishingReqEventReward : BProtocolBase
{
	public delegate void ResFunc(FishingResEventReward res);
	
	private BCryptString __strEventID;
	private BCryptInt __iCashPrice;
	private BCryptBool __bDoNotSessionClear;

	public FishingReqEventReward ()
    {
		__strEventID = new BCryptString();
		__iCashPrice = new BCryptInt();
		__bDoNotSessionClear = new BCryptBool();
    }
	
	static public ushort PACKET_ID { get { return 83; } }

	public FishingResEventReward NewRes { get { return new FishingResEventReward(); } }

	public string m_strEventID { get { return __strEventID.val; } set { __strEventID.val = value; } }
	public int m_iCashPrice { get { return __iCashPrice.val; } set { __iCashPrice.val = value; } }
	public bool m_bDoNotSessionClear { get { return __bDoNotSessionClear.val; } set { __bDoNotSessionClear.val = value; } }

	public override ushort PacketID ()
	{
		return PACKET_ID;
	}

	/// <summary>
	/// Copies all three values from v, then runs SetCrypt again when IsCrypt is set, so the
	/// wrappers are handled after their values change.
	/// </summary>
	public void Set (FishingReqEventReward v)
	{
		__strEventID.val = v.m_strEventID;
		__iCashPrice.val = v.m_iCashPrice;
		__bDoNotSessionClear.val = v.m_bDoNotSessionClear;

		if (IsCrypt) {
			SetCrypt ();
		}
	}

	public override void SetCrypt ()
	{
		base.SetCrypt ();
		__strEventID.SetCrypt();
		__iCashPrice.SetCrypt();
		__bDoNotSessionClear.SetCrypt();
	}

	public override bool Write (BProtocolStreamWrite s)
	{
		if (false == s.Write(__strEventID, 1)) return false;
		if (false == s.Write(__iCashPrice, 2)) return false;
		if (false == s.Write(__bDoNotSessionClear, 3)) return false;
		return true;
	}

	public override bool Read (BProtocolStreamRead s)
	{
		if (false == s.Read(__strEventID, 1)) return false;
		if (false == s.Read(__iCashPrice, 2)) return false;
		if (false == s.Read(__bDoNotSessionClear, 3)) return false;
		return true;
	}

	public override void Write (JSONObject json)
	{
		json.SetField("m1", m_strEventID);
		json.SetField("m2", m_iCashPrice);
		json.SetField("m3", m_bDoNotSessionClear);
	}

	public override void Read (JSONObject json)
	{
		m_strEventID = json["m1"].str;
		m_iCashPrice = json["m2"].i;
		m_bDoNotSessionClear = json["m3"].b;
	}
}
