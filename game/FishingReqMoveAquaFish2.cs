/**
* Written in the form of the PacketGenerator's packets.
*/


/// <summary>
/// Request to move an aquarium fish into another aquarium.
/// </summary>
public class FishingReqMoveAquaFish2 : BProtocolBase
{
	public	static ushort	PACKET_ID { get { return 23; } }
	/// <summary>
	/// Each access builds a fresh FishingResMoveAquaFish2, the reply type this request pairs with;
	/// nothing is cached.
	/// </summary>
	public FishingResMoveAquaFish2 NewRes { get { return new FishingResMoveAquaFish2(); } }

	public	long	m_nAquaFishUID { get { return __nAquaFishUID.val; } set { __nAquaFishUID.val = value; } }
	public	string	m_strAquaID { get { return __strAquaID.val; } set { __strAquaID.val = value; } }
	/// <summary>
	/// The public properties above only forward to these wrappers' val, so the values live here,
	/// and the wrappers are what Write, Read and SetCrypt work on.
	/// </summary>
	BCryptInt64	__nAquaFishUID	= new BCryptInt64();
	BCryptString	__strAquaID	= new BCryptString();

	public delegate void ResFunc(FishingResMoveAquaFish2 res);

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	override public void SetCrypt() {
		base.SetCrypt();

		__nAquaFishUID.SetCrypt();
		__strAquaID.SetCrypt();
	}

	/// <summary>
	/// Fields go out in tag order, 1 then 2. The first failed write returns false and skips the
	/// rest, so Read must take the same tags in the same order.
	/// </summary>
	override public bool Write(BProtocolStreamWrite s) {
		if (false == s.Write( __nAquaFishUID , 1 )) return false;
		if (false == s.Write( __strAquaID , 2 )) return false;

		return true;
	}

	override public bool Read(BProtocolStreamRead s) {
		if (false == s.Read(__nAquaFishUID, 1 )) return false;
		if (false == s.Read(__strAquaID, 2 )) return false;

		return true;
	}


	/// <summary>
	/// The JSON keys m1 and m2 follow the same numbering as the stream tags.
	/// </summary>
	override public void Write(JSONObject json) {
		json.SetField("m1", m_nAquaFishUID);
		json.SetField("m2", m_strAquaID);
	}

	override public void Read(JSONObject json) {
		m_nAquaFishUID = json["m1"].l;
		m_strAquaID = json["m2"].str;
	}
}

public class FishingResMoveAquaFish2 : BProtocolBase
{
	public	static ushort	PACKET_ID { get { return 24; } }

	/// <summary>
	/// ReturnCode below hands this value to code that sees only BProtocolBase.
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


	override public void Write(JSONObject json) {
		json.SetField("m1", m_iReturnCode);
	}

	override public void Read(JSONObject json) {
		m_iReturnCode = json["m1"].i;
	}
}
