/**
* Written in the form of the PacketGenerator's packets.
*/


/// <summary>
/// Request to make an aquarium the main one.
/// </summary>
public class FishingReqSetMainAqua : BProtocolBase
{
	public	static ushort	PACKET_ID { get { return 21; } }
	/// <summary>
	/// Each access gives a new FishingResSetMainAqua to receive this request's reply.
	/// </summary>
	public FishingResSetMainAqua NewRes { get { return new FishingResSetMainAqua(); } }

	/// <summary>
	/// The aquarium is named by its string ID, the only field of the request.
	/// </summary>
	public	string	m_strMainAquaID { get { return __strMainAquaID.val; } set { __strMainAquaID.val = value; } }
	BCryptString	__strMainAquaID	= new BCryptString();

	/// <summary>
	/// Callback shape for handling the reply, typed to FishingResSetMainAqua.
	/// </summary>
	public delegate void ResFunc(FishingResSetMainAqua res);

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	override public void SetCrypt() {
		base.SetCrypt();

		__strMainAquaID.SetCrypt();
	}

	/// <summary>
	/// A single field under tag 1; Read below expects exactly that tag.
	/// </summary>
	override public bool Write(BProtocolStreamWrite s) {
		if (false == s.Write( __strMainAquaID , 1 )) return false;

		return true;
	}

	override public bool Read(BProtocolStreamRead s) {
		if (false == s.Read(__strMainAquaID, 1 )) return false;

		return true;
	}


	override public void Write(JSONObject json) {
		json.SetField("m1", m_strMainAquaID);
	}

	override public void Read(JSONObject json) {
		m_strMainAquaID = json["m1"].str;
	}
}

public class FishingResSetMainAqua : BProtocolBase
{
	/// <summary>
	/// Reply ID 22, one above the request's 21.
	/// </summary>
	public	static ushort	PACKET_ID { get { return 22; } }

	public	int	m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	BCryptInt	__iReturnCode	= new BCryptInt();

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	/// <summary>
	/// Exposes m_iReturnCode through the BProtocolBase override so shared reply handling can read
	/// it.
	/// </summary>
	override public int ReturnCode()
	{
		return m_iReturnCode;
	}

	override public void SetCrypt() {
		base.SetCrypt();

		__iReturnCode.SetCrypt();
	}

	override public bool Write(BProtocolStreamWrite s) {
		if (false == s.Write( __iReturnCode , 1 )) return false;

		return true;
	}

	/// <summary>
	/// Returns false when tag 1 can't be read.
	/// </summary>
	override public bool Read(BProtocolStreamRead s) {
		if (false == s.Read(__iReturnCode, 1 )) return false;

		return true;
	}


	/// <summary>
	/// The JSON form puts the return code under m1, the same number as the stream tag.
	/// </summary>
	override public void Write(JSONObject json) {
		json.SetField("m1", m_iReturnCode);
	}

	override public void Read(JSONObject json) {
		m_iReturnCode = json["m1"].i;
	}
}
