/**
* PacketGenerator Generated. DO NOT EDIT!!
*/


public class FishingReqGuildCreate : BProtocolBase
{
	public	static ushort	PACKET_ID { get { return 218; } }
	public FishingResGuildCreate NewRes { get { return new FishingResGuildCreate(); } }

	public	int	m_iGoldPrice { get { return __iGoldPrice.val; } set { __iGoldPrice.val = value; } }
	public	string	m_strName { get { return __strName.val; } set { __strName.val = value; } }
	public	string	m_strInfo { get { return __strInfo.val; } set { __strInfo.val = value; } }
	public	string	m_strIcon { get { return __strIcon.val; } set { __strIcon.val = value; } }
	public	int	m_iLanguageCode { get { return __iLanguageCode.val; } set { __iLanguageCode.val = value; } }
	public	int	m_iRule { get { return __iRule.val; } set { __iRule.val = value; } }
	public	int	m_iZone { get { return __iZone.val; } set { __iZone.val = value; } }
	public	bool	m_bPrivate { get { return __bPrivate.val; } set { __bPrivate.val = value; } }
	public	int	m_iJoinFree { get { return __iJoinFree.val; } set { __iJoinFree.val = value; } }
	BCryptInt	__iGoldPrice	= new BCryptInt();
	BCryptString	__strName	= new BCryptString();
	BCryptString	__strInfo	= new BCryptString();
	BCryptString	__strIcon	= new BCryptString();
	BCryptInt	__iLanguageCode	= new BCryptInt();
	BCryptInt	__iRule	= new BCryptInt();
	BCryptInt	__iZone	= new BCryptInt();
	BCryptBool	__bPrivate	= new BCryptBool();
	BCryptInt	__iJoinFree	= new BCryptInt();

	public delegate void ResFunc(FishingResGuildCreate res);

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public	void	Set(FishingReqGuildCreate v)
	{
		__iGoldPrice.val = v.m_iGoldPrice;
		__strName.val = v.m_strName;
		__strInfo.val = v.m_strInfo;
		__strIcon.val = v.m_strIcon;
		__iLanguageCode.val = v.m_iLanguageCode;
		__iRule.val = v.m_iRule;
		__iZone.val = v.m_iZone;
		__bPrivate.val = v.m_bPrivate;
		__iJoinFree.val = v.m_iJoinFree;

		if (IsCrypt) {
			SetCrypt();
		} 

	}

	override public void SetCrypt() {
		base.SetCrypt();

		__iGoldPrice.SetCrypt();
		__strName.SetCrypt();
		__strInfo.SetCrypt();
		__strIcon.SetCrypt();
		__iLanguageCode.SetCrypt();
		__iRule.SetCrypt();
		__iZone.SetCrypt();
		__bPrivate.SetCrypt();
		__iJoinFree.SetCrypt();


	}

	override public bool Write(BProtocolStreamWrite s) {
		if (false == s.Write( __iGoldPrice , 1 )) return false;
		if (false == s.Write( __strName , 2 )) return false;
		if (false == s.Write( __strInfo , 3 )) return false;
		if (false == s.Write( __strIcon , 5 )) return false;
		if (false == s.Write( __iLanguageCode , 6 )) return false;
		if (false == s.Write( __iRule , 7 )) return false;
		if (false == s.Write( __iZone , 8 )) return false;
		if (false == s.Write( __bPrivate , 9 )) return false;
		if (false == s.Write( __iJoinFree , 10 )) return false;

		return true;
	}

	override public bool Read(BProtocolStreamRead s) {
		if (false == s.Read(__iGoldPrice, 1 )) return false;
		if (false == s.Read(__strName, 2 )) return false;
		if (false == s.Read(__strInfo, 3 )) return false;
		if (false == s.Read(__strIcon, 5 )) return false;
		if (false == s.Read(__iLanguageCode, 6 )) return false;
		if (false == s.Read(__iRule, 7 )) return false;
		if (false == s.Read(__iZone, 8 )) return false;
		if (false == s.Read(__bPrivate, 9 )) return false;
		if (false == s.Read(__iJoinFree, 10 )) return false;

		return true;
	}


	override public void Write(JSONObject json) {
		json.SetField("m1", m_iGoldPrice);
		json.SetField("m2", m_strName);
		json.SetField("m3", m_strInfo);
		json.SetField("m5", m_strIcon);
		json.SetField("m6", m_iLanguageCode);
		json.SetField("m7", m_iRule);
		json.SetField("m8", m_iZone);
		json.SetField("m9", m_bPrivate);
		json.SetField("m10", m_iJoinFree);
	}

	override public void Read(JSONObject json) {
		m_iGoldPrice = json["m1"].i;
		m_strName = json["m2"].str;
		m_strInfo = json["m3"].str;
		m_strIcon = json["m5"].str;
		m_iLanguageCode = json["m6"].i;
		m_iRule = json["m7"].i;
		m_iZone = json["m8"].i;
		m_bPrivate = json["m9"].b;
		m_iJoinFree = json["m10"].i;
	}
}
public class FishingResGuildCreate : BProtocolBase
{
	public	static ushort	PACKET_ID { get { return 219; } }

	public	int	m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	public	long	m_nGuildUID { get { return __nGuildUID.val; } set { __nGuildUID.val = value; } }
	BCryptInt	__iReturnCode	= new BCryptInt();
	BCryptInt64	__nGuildUID	= new BCryptInt64();


	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	override public int ReturnCode()
	{
		return m_iReturnCode;
	}

	public	void	Set(FishingResGuildCreate v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		__nGuildUID.val = v.m_nGuildUID;

		if (IsCrypt) {
			SetCrypt();
		} 

	}

	override public void SetCrypt() {
		base.SetCrypt();

		__iReturnCode.SetCrypt();
		__nGuildUID.SetCrypt();


	}

	override public bool Write(BProtocolStreamWrite s) {
		if (false == s.Write( __iReturnCode , 1 )) return false;
		if (false == s.Write( __nGuildUID , 2 )) return false;

		return true;
	}

	override public bool Read(BProtocolStreamRead s) {
		if (false == s.Read(__iReturnCode, 1 )) return false;
		if (false == s.Read(__nGuildUID, 2 )) return false;

		return true;
	}


	override public void Write(JSONObject json) {
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_nGuildUID);
	}

	override public void Read(JSONObject json) {
		m_iReturnCode = json["m1"].i;
		m_nGuildUID = json["m2"].l;
	}
}
