/*
 * Hub session request with no payload. Serialization writes and reads nothing and reports success,
 * and Set only runs the base SetCrypt when IsCrypt is set. Its reply is FishingResHubSession,
 * packet 82.
 */
using UnityEngine;

public class FishingReqHubSession : BProtocolBase
{
    public delegate void ResFunc(FishingResHubSession res);

	public FishingReqHubSession ()
    {
    }

	static public ushort PACKET_ID { get { return 81; } }

	public FishingResHubSession NewRes { get { return new FishingResHubSession(); } }

	public override ushort PacketID ()
	{
		return PACKET_ID;
	}

	public void Set (FishingReqHubSession v)
	{

		if (IsCrypt) {
			SetCrypt ();
		}
	}

	public override void SetCrypt ()
	{
		base.SetCrypt ();
	}

	public override bool Write (BProtocolStreamWrite s)
	{
		return true;
	}

	public override bool Read (BProtocolStreamRead s)
	{
		return true;
	}

	public override void Write (JSONObject json)
	{
		
	}

	public override void Read (JSONObject json)
	{
		
	}
}
