/**
* PacketGenerator Generated. DO NOT EDIT!!
*/


public class FishingReqLastFightingLog : BProtocolBase
{
	public const int TypeCode_Normal = 1;
	public const int TypeCode_Dungeon = 2;
	public const int TypeCode_Battle = 3;

	public	static ushort	PACKET_ID { get { return 214; } }
	public FishingResLastFightingLog NewRes { get { return new FishingResLastFightingLog(); } }

	public	int	m_iTypeCode { get { return __iTypeCode.val; } set { __iTypeCode.val = value; } }
	public	string	m_strMapID { get { return __strMapID.val; } set { __strMapID.val = value; } }
	public	string	m_strFishID { get { return __strFishID.val; } set { __strFishID.val = value; } }
	public	int	m_iFishLen { get { return __iFishLen.val; } set { __iFishLen.val = value; } }
	public	int	m_iFishGold { get { return __iFishGold.val; } set { __iFishGold.val = value; } }
	public	int	m_iFishExp { get { return __iFishExp.val; } set { __iFishExp.val = value; } }
	public	string	m_strServerDate { get { return __strServerDate.val; } set { __strServerDate.val = value; } }
	public	float	m_fFightingTime { get { return __fFightingTime.val; } set { __fFightingTime.val = value; } }
	public	string	m_strPlayScript { get { return __strPlayScript.val; } set { __strPlayScript.val = value; } }
	public	bool	m_bManualQuit { get { return __bManualQuit.val; } set { __bManualQuit.val = value; } }
	public	bool	m_bLanding { get { return __bLanding.val; } set { __bLanding.val = value; } }
	public	float	m_fDeltaTimeMin { get { return __fDeltaTimeMin.val; } set { __fDeltaTimeMin.val = value; } }
	public	float	m_fDeltaTimeMax { get { return __fDeltaTimeMax.val; } set { __fDeltaTimeMax.val = value; } }
	public	bool	m_bDynFontTexRebuilt { get { return __bDynFontTexRebuilt.val; } set { __bDynFontTexRebuilt.val = value; } }
	BCryptInt	__iTypeCode	= new BCryptInt();
	BCryptString	__strMapID	= new BCryptString();
	BCryptString	__strFishID	= new BCryptString();
	BCryptInt	__iFishLen	= new BCryptInt();
	BCryptInt	__iFishGold	= new BCryptInt();
	BCryptInt	__iFishExp	= new BCryptInt();
	BCryptString	__strServerDate	= new BCryptString();
	BCryptFloat	__fFightingTime	= new BCryptFloat();
	BCryptString	__strPlayScript	= new BCryptString();
	BCryptBool	__bManualQuit	= new BCryptBool();
	BCryptBool	__bLanding	= new BCryptBool();
	BCryptFloat	__fDeltaTimeMin	= new BCryptFloat();
	BCryptFloat	__fDeltaTimeMax	= new BCryptFloat();
	BCryptBool	__bDynFontTexRebuilt	= new BCryptBool();

	public delegate void ResFunc(FishingResLastFightingLog res);

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public	void	Set(FishingReqLastFightingLog v)
	{
		__iTypeCode.val = v.m_iTypeCode;
		__strMapID.val = v.m_strMapID;
		__strFishID.val = v.m_strFishID;
		__iFishLen.val = v.m_iFishLen;
		__iFishGold.val = v.m_iFishGold;
		__iFishExp.val = v.m_iFishExp;
		__strServerDate.val = v.m_strServerDate;
		__fFightingTime.val = v.m_fFightingTime;
		__strPlayScript.val = v.m_strPlayScript;
		__bManualQuit.val = v.m_bManualQuit;
		__bLanding.val = v.m_bLanding;
		__fDeltaTimeMin.val = v.m_fDeltaTimeMin;
		__fDeltaTimeMax.val = v.m_fDeltaTimeMax;
		__bDynFontTexRebuilt.val = v.m_bDynFontTexRebuilt;

		if (IsCrypt) {
			SetCrypt();
		} 

	}

	override public void SetCrypt() {
		base.SetCrypt();

		__iTypeCode.SetCrypt();
		__strMapID.SetCrypt();
		__strFishID.SetCrypt();
		__iFishLen.SetCrypt();
		__iFishGold.SetCrypt();
		__iFishExp.SetCrypt();
		__strServerDate.SetCrypt();
		__fFightingTime.SetCrypt();
		__strPlayScript.SetCrypt();
		__bManualQuit.SetCrypt();
		__bLanding.SetCrypt();
		__fDeltaTimeMin.SetCrypt();
		__fDeltaTimeMax.SetCrypt();
		__bDynFontTexRebuilt.SetCrypt();


	}

	override public bool Write(BProtocolStreamWrite s) {
		if (false == s.Write( __iTypeCode , 1 )) return false;
		if (false == s.Write( __strMapID , 2 )) return false;
		if (false == s.Write( __strFishID , 3 )) return false;
		if (false == s.Write( __iFishLen , 4 )) return false;
		if (false == s.Write( __iFishGold , 5 )) return false;
		if (false == s.Write( __iFishExp , 6 )) return false;
		if (false == s.Write( __strServerDate , 8 )) return false;
		if (false == s.Write( __fFightingTime , 9 )) return false;
		if (false == s.Write( __strPlayScript , 10 )) return false;
		if (false == s.Write( __bManualQuit , 11 )) return false;
		if (false == s.Write( __bLanding , 12 )) return false;
		if (false == s.Write( __fDeltaTimeMin , 13 )) return false;
		if (false == s.Write( __fDeltaTimeMax , 14 )) return false;
		if (false == s.Write( __bDynFontTexRebuilt , 15 )) return false;

		return true;
	}

	override public bool Read(BProtocolStreamRead s) {
		if (false == s.Read(__iTypeCode, 1 )) return false;
		if (false == s.Read(__strMapID, 2 )) return false;
		if (false == s.Read(__strFishID, 3 )) return false;
		if (false == s.Read(__iFishLen, 4 )) return false;
		if (false == s.Read(__iFishGold, 5 )) return false;
		if (false == s.Read(__iFishExp, 6 )) return false;
		if (false == s.Read(__strServerDate, 8 )) return false;
		if (false == s.Read(__fFightingTime, 9 )) return false;
		if (false == s.Read(__strPlayScript, 10 )) return false;
		if (false == s.Read(__bManualQuit, 11 )) return false;
		if (false == s.Read(__bLanding, 12 )) return false;
		if (false == s.Read(__fDeltaTimeMin, 13 )) return false;
		if (false == s.Read(__fDeltaTimeMax, 14 )) return false;
		if (false == s.Read(__bDynFontTexRebuilt, 15 )) return false;

		return true;
	}


	override public void Write(JSONObject json) {
		json.SetField("m1", m_iTypeCode);
		json.SetField("m2", m_strMapID);
		json.SetField("m3", m_strFishID);
		json.SetField("m4", m_iFishLen);
		json.SetField("m5", m_iFishGold);
		json.SetField("m6", m_iFishExp);
		json.SetField("m8", m_strServerDate);
		json.SetField("m9", m_fFightingTime);
		json.SetField("m10", m_strPlayScript);
		json.SetField("m11", m_bManualQuit);
		json.SetField("m12", m_bLanding);
		json.SetField("m13", m_fDeltaTimeMin);
		json.SetField("m14", m_fDeltaTimeMax);
		json.SetField("m15", m_bDynFontTexRebuilt);
	}

	override public void Read(JSONObject json) {
		m_iTypeCode = json["m1"].i;
		m_strMapID = json["m2"].str;
		m_strFishID = json["m3"].str;
		m_iFishLen = json["m4"].i;
		m_iFishGold = json["m5"].i;
		m_iFishExp = json["m6"].i;
		m_strServerDate = json["m8"].str;
		m_fFightingTime = json["m9"].f;
		m_strPlayScript = json["m10"].str;
		m_bManualQuit = json["m11"].b;
		m_bLanding = json["m12"].b;
		m_fDeltaTimeMin = json["m13"].f;
		m_fDeltaTimeMax = json["m14"].f;
		m_bDynFontTexRebuilt = json["m15"].b;
	}
}
public class FishingResLastFightingLog : BProtocolBase
{
	public	static ushort	PACKET_ID { get { return 215; } }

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

	public	void	Set(FishingResLastFightingLog v)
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
