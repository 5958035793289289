/**
* Written in the form of the PacketGenerator's packets.
*/


/// <summary>
/// Request to sell an item for its gold price; the reply is FishingResSellItem (68).
/// </summary>
public class FishingReqSellItem : BProtocolBase
{
	public	static ushort	PACKET_ID { get { return 67; } }
	/// <summary>
	/// Builds the matching FishingResSellItem fresh on each access.
	/// </summary>
	public FishingResSellItem NewRes { get { return new FishingResSellItem(); } }

	public	long	m_nItemUID { get { return __nItemUID.val; } set { __nItemUID.val = value; } }
	/// <summary>
	/// The gold price goes out as a 32-bit int under tag 2, beside the 64-bit UID under tag 1.
	/// </summary>
	public	int	m_iSellGoldPrice { get { return __iSellGoldPrice.val; } set { __iSellGoldPrice.val = value; } }
	BCryptInt64	__nItemUID	= new BCryptInt64();
	BCryptInt	__iSellGoldPrice	= new BCryptInt();

	public delegate void ResFunc(FishingResSellItem res);

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	/// <summary>
	/// Calls the base first, then each wrapped field. A field added to the packet must be added
	/// here as well as to both Write and Read.
	/// </summary>
	override public void SetCrypt() {
		base.SetCrypt();

		__nItemUID.SetCrypt();
		__iSellGoldPrice.SetCrypt();
	}

	override public bool Write(BProtocolStreamWrite s) {
		if (false == s.Write( __nItemUID , 1 )) return false;
		if (false == s.Write( __iSellGoldPrice , 2 )) return false;

		return true;
	}

	override public bool Read(BProtocolStreamRead s) {
		if (false == s.Read(__nItemUID, 1 )) return false;
		if (false == s.Read(__iSellGoldPrice, 2 )) return false;

		return true;
	}


	override public void Write(JSONObject json) {
		json.SetField("m1", m_nItemUID);
		json.SetField("m2", m_iSellGoldPrice);
	}

	/// <summary>
	/// The UID is read with .l and the price with .i, matching long and int. Only the key names m1
	/// and m2 matter, not their order in the JSON.
	/// </summary>
	override public void Read(JSONObject json) {
		m_nItemUID = json["m1"].l;
		m_iSellGoldPrice = json["m2"].i;
	}
}
