/// <summary>
/// Request packet 25 names an aqua fish UID, an aqua ID string and a sell-max-fish-only flag, and
/// NewRes yields the packet-26 response. The fields go out in order under tags 3, 4 and 5 and are
/// read back under the same tags. The JSON keys "m3" to "m5" match those tags.
/// </summary>
public class FishingReqSellAquaFish2 : BProtocolBase
{
	BCryptInt64 __nAquaFishUID;
	BCryptString __strAquaID;
	BCryptBool __bSellMaxFishOnly;
	public FishingReqSellAquaFish2()
	{
		__nAquaFishUID = new BCryptInt64();
		__strAquaID = new BCryptString();
		__bSellMaxFishOnly = new BCryptBool();
	}

	public static ushort PACKET_ID { get { return 25; } }

	public FishingResSellAquaFish2 NewRes { get { return new FishingResSellAquaFish2(); } }

	public long m_nAquaFishUID { get { return __nAquaFishUID.val; } set { __nAquaFishUID.val = value; } }
	public string m_strAquaID { get { return __strAquaID.val; } set { __strAquaID.val = value; } }
	public bool m_bSellMaxFishOnly { get { return __bSellMaxFishOnly.val; } set { __bSellMaxFishOnly.val = value; } }
	
	
	public override ushort PacketID() { return PACKET_ID; }

	public delegate void ResFunc (FishingResSellAquaFish2 res);
	
	public void Set(FishingReqSellAquaFish2 v)
	{
		__nAquaFishUID.val = v.m_nAquaFishUID;
		__strAquaID.val = v.m_strAquaID;
		__bSellMaxFishOnly.val = v.m_bSellMaxFishOnly;
		
		// The copy writes plain values into the wrappers, so SetCrypt is reapplied when crypt mode
		// is on.
		if (IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__nAquaFishUID.SetCrypt();
		__strAquaID.SetCrypt();
		__bSellMaxFishOnly.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		// Each write stops at the first failure and returns false, so a false result can leave the
		// later fields unwritten.
		if (!s.Write(__nAquaFishUID, 3)) { return false; }
		if (!s.Write(__strAquaID, 4)) { return false; }
		if (!s.Write(__bSellMaxFishOnly, 5)) { return false; }
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		// Reading exits early the same way. For example, if tag 4 fails, the UID from tag 3 is
		// already stored but the flag keeps its previous value.
		if (!s.Read(__nAquaFishUID, 3)) { return false; }
		if (!s.Read(__strAquaID, 4)) { return false; }
		if (!s.Read(__bSellMaxFishOnly, 5)) { return false; }
		return true;
	}

	public override void Write(JSONObject json) {
		json.SetField("m3", m_nAquaFishUID);
		json.SetField("m4", m_strAquaID);
		json.SetField("m5", m_bSellMaxFishOnly);
	}
	
	public override void Read(JSONObject json)
	{
		m_nAquaFishUID = json["m3"].l;
		m_strAquaID = json["m4"].str;
		m_bSellMaxFishOnly = json["m5"].b;
	}
}
