/**
* PacketGenerator Generated. DO NOT EDIT!!
*/


public class FishingReqGuildJoinReqCancel : BProtocolBase
{
	public	static ushort	PACKET_ID { get { return 222; } }
	public FishingResGuildJoinReqCancel NewRes { get { return new FishingResGuildJoinReqCancel(); } }

	public	bool	m_bAgressGuildBattle { get { return __bAgressGuildBattle.val; } set { __bAgressGuildBattle.val = value; } }
	BCryptBool	__bAgressGuildBattle	= new BCryptBool();

	public delegate void ResFunc(FishingResGuildJoinReqCancel res);

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public	void	Set(FishingReqGuildJoinReqCancel v)
	{
		__bAgressGuildBattle.val = v.m_bAgressGuildBattle;

		if (IsCrypt) {
			SetCrypt();
		} 

	}

	override public void SetCrypt() {
		base.SetCrypt();

		__bAgressGuildBattle.SetCrypt();


	}

	override public bool Write(BProtocolStreamWrite s) {
		if (false == s.Write( __bAgressGuildBattle , 2 )) return false;

		return true;
	}

	override public bool Read(BProtocolStreamRead s) {
		if (false == s.Read(__bAgressGuildBattle, 2 )) return false;

		return true;
	}


	override public void Write(JSONObject json) {
		json.SetField("m2", m_bAgressGuildBattle);
	}

	override public void Read(JSONObject json) {
		m_bAgressGuildBattle = json["m2"].b;
	}
}
