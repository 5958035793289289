/**
* PacketGenerator Generated. DO NOT EDIT!!
*/


public class FishingReqGuildSearch2 : BProtocolBase
{
	public	static ushort	PACKET_ID { get { return 216; } }
	public FishingResGuildSearch2 NewRes { get { return new FishingResGuildSearch2(); } }

	public	string	m_strName { get { return __strName.val; } set { __strName.val = value; } }
	public	int	m_iLanguageCode { get { return __iLanguageCode.val; } set { __iLanguageCode.val = value; } }
	public	int	m_iPage { get { return __iPage.val; } set { __iPage.val = value; } }
	public	int	m_iRecommend { get { return __iRecommend.val; } set { __iRecommend.val = value; } }
	public	int	m_iLeague { get { return __iLeague.val; } set { __iLeague.val = value; } }
	public	string	m_strMemberCount { get { return __strMemberCount.val; } set { __strMemberCount.val = value; } }
	public	int	m_iWinRate { get { return __iWinRate.val; } set { __iWinRate.val = value; } }
	public	string	m_strLevel { get { return __strLevel.val; } set { __strLevel.val = value; } }
	public	int	m_iJoinFree { get { return __iJoinFree.val; } set { __iJoinFree.val = value; } }
	BCryptString	__strName	= new BCryptString();
	BCryptInt	__iLanguageCode	= new BCryptInt();
	BCryptInt	__iPage	= new BCryptInt();
	BCryptInt	__iRecommend	= new BCryptInt();
	BCryptInt	__iLeague	= new BCryptInt();
	BCryptString	__strMemberCount	= new BCryptString();
	BCryptInt	__iWinRate	= new BCryptInt();
	BCryptString	__strLevel	= new BCryptString();
	BCryptInt	__iJoinFree	= new BCryptInt();

	public delegate void ResFunc(FishingResGuildSearch2 res);

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public	void	Set(FishingReqGuildSearch2 v)
	{
		__strName.val = v.m_strName;
		__iLanguageCode.val = v.m_iLanguageCode;
		__iPage.val = v.m_iPage;
		__iRecommend.val = v.m_iRecommend;
		__iLeague.val = v.m_iLeague;
		__strMemberCount.val = v.m_strMemberCount;
		__iWinRate.val = v.m_iWinRate;
		__strLevel.val = v.m_strLevel;
		__iJoinFree.val = v.m_iJoinFree;

		if (IsCrypt) {
			SetCrypt();
		} 

	}

	override public void SetCrypt() {
		base.SetCrypt();

		__strName.SetCrypt();
		__iLanguageCode.SetCrypt();
		__iPage.SetCrypt();
		__iRecommend.SetCrypt();
		__iLeague.SetCrypt();
		__strMemberCount.SetCrypt();
		__iWinRate.SetCrypt();
		__strLevel.SetCrypt();
		__iJoinFree.SetCrypt();


	}

	override public bool Write(BProtocolStreamWrite s) {
		if (false == s.Write( __strName , 1 )) return false;
		if (false == s.Write( __iLanguageCode , 2 )) return false;
		if (false == s.Write( __iPage , 3 )) return false;
		if (false == s.Write( __iRecommend , 4 )) return false;
		if (false == s.Write( __iLeague , 5 )) return false;
		if (false == s.Write( __strMemberCount , 6 )) return false;
		if (false == s.Write( __iWinRate , 7 )) return false;
		if (false == s.Write( __strLevel , 8 )) return false;
		if (false == s.Write( __iJoinFree , 9 )) return false;

		return true;
	}

	override public bool Read(BProtocolStreamRead s) {
		if (false == s.Read(__strName, 1 )) return false;
		if (false == s.Read(__iLanguageCode, 2 )) return false;
		if (false == s.Read(__iPage, 3 )) return false;
		if (false == s.Read(__iRecommend, 4 )) return false;
		if (false == s.Read(__iLeague, 5 )) return false;
		if (false == s.Read(__strMemberCount, 6 )) return false;
		if (false == s.Read(__iWinRate, 7 )) return false;
		if (false == s.Read(__strLevel, 8 )) return false;
		if (false == s.Read(__iJoinFree, 9 )) return false;

		return true;
	}


	override public void Write(JSONObject json) {
		json.SetField("m1", m_strName);
		json.SetField("m2", m_iLanguageCode);
		json.SetField("m3", m_iPage);
		json.SetField("m4", m_iRecommend);
		json.SetField("m5", m_iLeague);
		json.SetField("m6", m_strMemberCount);
		json.SetField("m7", m_iWinRate);
		json.SetField("m8", m_strLevel);
		json.SetField("m9", m_iJoinFree);
	}

	override public void Read(JSONObject json) {
		m_strName = json["m1"].str;
		m_iLanguageCode = json["m2"].i;
		m_iPage = json["m3"].i;
		m_iRecommend = json["m4"].i;
		m_iLeague = json["m5"].i;
		m_strMemberCount = json["m6"].str;
		m_iWinRate = json["m7"].i;
		m_strLevel = json["m8"].str;
		m_iJoinFree = json["m9"].i;
	}
}
public class FishingResGuildSearch2 : BProtocolBase
{
	public	static ushort	PACKET_ID { get { return 217; } }

	public	int	m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	public	int	m_iEndPage { get { return __iEndPage.val; } set { __iEndPage.val = value; } }
	public	BCryptList<FishingGuild>	m_listGuild { get { return __listGuild; } }
	BCryptInt	__iReturnCode	= new BCryptInt();
	BCryptInt	__iEndPage	= new BCryptInt();
	BCryptList<FishingGuild>	__listGuild	= new BCryptList<FishingGuild>();


	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	override public int ReturnCode()
	{
		return m_iReturnCode;
	}

	public	void	Set(FishingResGuildSearch2 v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		__iEndPage.val = v.m_iEndPage;
		__listGuild.Set(v.m_listGuild);

		if (IsCrypt) {
			SetCrypt();
		} 

	}

	override public void SetCrypt() {
		base.SetCrypt();

		__iReturnCode.SetCrypt();
		__iEndPage.SetCrypt();
		__listGuild.SetCrypt();


	}

	override public bool Write(BProtocolStreamWrite s) {
		if (false == s.Write( __iReturnCode , 1 )) return false;
		if (false == s.Write( __iEndPage , 2 )) return false;

		if (false == s.WriteArray<FishingGuild>( m_listGuild, 3 )) return false;

		return true;
	}

	override public bool Read(BProtocolStreamRead s) {
		if (false == s.Read(__iReturnCode, 1 )) return false;
		if (false == s.Read(__iEndPage, 2 )) return false;

		if (false == s.ReadArray<FishingGuild>( m_listGuild, 3 )) return false;

		return true;
	}


	override public void Write(JSONObject json) {
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_iEndPage);
		JSONObject	obj_m3	= JSONObject.arr;
		foreach(FishingGuild __val in m_listGuild)
		{
			JSONObject	obj_m3_element	= JSONObject.obj;
			__val.Write(obj_m3_element);
			obj_m3.Add(obj_m3_element);
		}
		json.SetField("m3", obj_m3);
	}

	override public void Read(JSONObject json) {
		m_iReturnCode = json["m1"].i;
		m_iEndPage = json["m2"].i;
		if(json["m3"].type == JSONObject.Type.ARRAY)
		{	
			JSONObject obj_m3 = json["m3"];
			foreach(JSONObject obj_m3_element in obj_m3.list)
			{
				if (obj_m3_element.type != JSONObject.Type.OBJECT) {
					if (D.L) UnityEngine.Debug.LogError("json is not object,"+ obj_m3_element.type);
					continue;
				}
			
				FishingGuild __val = new FishingGuild();
				__val.Read(obj_m3_element);
				m_listGuild.Add(__val);
			}
		}
	}
}
