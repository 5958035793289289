/**
* PacketGenerator Generated. DO NOT EDIT!!
*/


public class FishingReqGuildJoinReq : BProtocolBase
{
	public	static ushort	PACKET_ID { get { return 220; } }
	public FishingResGuildJoinReq NewRes { get { return new FishingResGuildJoinReq(); } }

	public	long	m_nGuildUID { get { return __nGuildUID.val; } set { __nGuildUID.val = value; } }
	public	bool	m_bIsInvite { get { return __bIsInvite.val; } set { __bIsInvite.val = value; } }
	BCryptInt64	__nGuildUID	= new BCryptInt64();
	BCryptBool	__bIsInvite	= new BCryptBool();

	public delegate void ResFunc(FishingResGuildJoinReq res);

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public	void	Set(FishingReqGuildJoinReq v)
	{
		__nGuildUID.val = v.m_nGuildUID;
		__bIsInvite.val = v.m_bIsInvite;

		if (IsCrypt) {
			SetCrypt();
		} 

	}

	override public void SetCrypt() {
		base.SetCrypt();

		__nGuildUID.SetCrypt();
		__bIsInvite.SetCrypt();


	}

	override public bool Write(BProtocolStreamWrite s) {
		if (false == s.Write( __nGuildUID , 1 )) return false;
		if (false == s.Write( __bIsInvite , 2 )) return false;

		return true;
	}

	override public bool Read(BProtocolStreamRead s) {
		if (false == s.Read(__nGuildUID, 1 )) return false;
		if (false == s.Read(__bIsInvite, 2 )) return false;

		return true;
	}


	override public void Write(JSONObject json) {
		json.SetField("m1", m_nGuildUID);
		json.SetField("m2", m_bIsInvite);
	}

	override public void Read(JSONObject json) {
		m_nGuildUID = json["m1"].l;
		m_bIsInvite = json["m2"].b;
	}
}
public class FishingResGuildJoinReq : BProtocolBase
{
	public	static ushort	PACKET_ID { get { return 221; } }
	public	const	int	ReturnCode_Fail_NotExistsGuild =	-4;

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

	public	void	Set(FishingResGuildJoinReq v)
	{
		__iReturnCode.val = v.m_iReturnCode;

		if (IsCrypt) {
			SetCrypt();
		} 

	}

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
