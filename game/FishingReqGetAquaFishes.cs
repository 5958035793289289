/// <summary>
/// Request packet 27 asks by hub UID. NewRes builds its response type, packet 28, which is handed
/// to ResFunc callbacks. The single field uses tag 2 in the stream and key "m2" in JSON.
/// </summary>
public class FishingReqGetAquaFishes : BProtocolBase
{
	BCryptInt64 __nHubUID;
	public FishingReqGetAquaFishes()
	{
		__nHubUID = new BCryptInt64();
	}

	public static ushort PACKET_ID { get { return 27; } }

	public FishingResGetAquaFishes NewRes { get { return new FishingResGetAquaFishes(); } }

	public long m_nHubUID { get { return __nHubUID.val; } set { __nHubUID.val = value; } }
	
	
	public override ushort PacketID() { return PACKET_ID; }

	public delegate void ResFunc (FishingResGetAquaFishes res);
	
	public void Set(FishingReqGetAquaFishes v)
	{
		__nHubUID.val = v.m_nHubUID;
		
		if (IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__nHubUID.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__nHubUID, 2)) { return false; }
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__nHubUID, 2)) { return false; }
		return true;
	}

	public override void Write(JSONObject json) {
		json.SetField("m2", m_nHubUID);
	}
	
	public override void Read(JSONObject json)
	{
		// Read back under the same "m2" key that Write uses.
		m_nHubUID = json["m2"].l;
	}
}
