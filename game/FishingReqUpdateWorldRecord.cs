/**
* Written in the form of the PacketGenerator's packets.
*/


/// <summary>
/// Request to update the world records; the reply is FishingResUpdateWorldRecord (34).
/// </summary>
public class FishingReqUpdateWorldRecord : BProtocolBase
{
	/// <summary>
	/// Has no fields and no NewRes or ResFunc members, unlike the requests with bodies; its ID
	/// alone is the packet.
	/// </summary>
	public	static ushort	PACKET_ID { get { return 33; } }


	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	/// <summary>
	/// Writes nothing and reports success, so sending it cannot fail at the body.
	/// </summary>
	override public bool Write(BProtocolStreamWrite s) {

		return true;
	}

	override public bool Read(BProtocolStreamRead s) {

		return true;
	}


	/// <summary>
	/// Both JSON methods leave the object as given.
	/// </summary>
	override public void Write(JSONObject json) {
	}

	override public void Read(JSONObject json) {
	}
}

public class FishingResUpdateWorldRecord : BProtocolBase
{
	public	static ushort	PACKET_ID { get { return 34; } }

	/// <summary>
	/// The only field of the reply, held in a BCryptInt and reached through val.
	/// </summary>
	public	int	m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	BCryptInt	__iReturnCode	= new BCryptInt();

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	override public int ReturnCode()
	{
		return m_iReturnCode;
	}

	/// <summary>
	/// Calls the base first, then the return-code wrapper, the one field this reply owns.
	/// </summary>
	override public void SetCrypt() {
		base.SetCrypt();

		__iReturnCode.SetCrypt();
	}

	override public bool Write(BProtocolStreamWrite s) {
		if (false == s.Write( __iReturnCode , 1 )) return false;

		return true;
	}

	override public bool Read(BProtocolStreamRead s) {
		if (false == s.Read(__iReturnCode, 1 )) return false;

		return true;
	}


	override public void Write(JSONObject json) {
		json.SetField("m1", m_iReturnCode);
	}

	override public void Read(JSONObject json) {
		m_iReturnCode = json["m1"].i;
	}
}
