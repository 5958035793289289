using UnityEngine;

//피싱 협약 첫 진입시 데이터
public class FishingNewDivisionData : BProtocolBase
{
	/// <summary>
	/// Data for the first entry into a division. Several of its flags drive effects that are meant
	/// to play only once.
	/// </summary>
	private BCryptInt64  	__nDivisionUID;
	private BCryptInt  	__iMyRank;	//첫 진입 랭크
	private BCryptInt  	__iMyPoint;	//첫 진입 포인트
	/// <summary>
	/// The record of the last match at first entry, held as a tamper-protected string.
	/// </summary>
	private BCryptString  	__strMyRecord;	//첫 진입 마지막 대결 기록
	/// <summary>
	/// Per the field comments, this starting package effect is shown only on the first entry, and
	/// only once.
	/// </summary>
	private BCryptBool  	__bStartAni;	//스타팅 패키지 (첫 입장시만) 효과(1회만)
	private BCryptBool  	__bRankingAni;	//리그 랭킹 변경 에니메이션 (1회만)
	/// <summary>
	/// The division reward gold, paid out once per the field comment.
	/// </summary>
	private BCryptInt  	__iEarnGold;	//협약 보상 (1회만)
	private BCryptBool  	__bFishListAni;	//피시 리스트 변경 에니메이션 (1회만)

	public FishingNewDivisionData() : base()
	{
		// All eight holders are created here and never replaced afterwards.
		__nDivisionUID = new BCryptInt64();		__iMyRank = new BCryptInt();		__iMyPoint = new BCryptInt();		__strMyRecord = new BCryptString();		__bStartAni = new BCryptBool();		__bRankingAni = new BCryptBool();		__iEarnGold = new BCryptInt();		__bFishListAni = new BCryptBool();	}
	public long m_nDivisionUID
	{
		set {__nDivisionUID.val = value;}
		get {return __nDivisionUID.val;}
	}
	public int m_iMyRank
	{
		set {__iMyRank.val = value;}
		get {return __iMyRank.val;}
	}
	public int m_iMyPoint
	{
		set {__iMyPoint.val = value;}
		get {return __iMyPoint.val;}
	}
	public string m_strMyRecord
	{
		set {__strMyRecord.val = value;}
		get {return __strMyRecord.val;}
	}
	public bool m_bStartAni
	{
		set {__bStartAni.val = value;}
		get {return __bStartAni.val;}
	}
	public bool m_bRankingAni
	{
		set {__bRankingAni.val = value;}
		get {return __bRankingAni.val;}
	}
	public int m_iEarnGold
	{
		set {__iEarnGold.val = value;}
		get {return __iEarnGold.val;}
	}
	public bool m_bFishListAni
	{
		set {__bFishListAni.val = value;}
		get {return __bFishListAni.val;}
	}
	public override ushort PacketID()
	{
		return 0;
	}
	public void Set(FishingNewDivisionData v)
	{
		// Copies all eight values. Encryption is reapplied only when IsCrypt is set.
		__nDivisionUID.val 	=  v.m_nDivisionUID;		__iMyRank.val 	=  v.m_iMyRank;		__iMyPoint.val 	=  v.m_iMyPoint;		__strMyRecord.val 	=  v.m_strMyRecord;		__bStartAni.val 	=  v.m_bStartAni;		__bRankingAni.val 	=  v.m_bRankingAni;		__iEarnGold.val 	=  v.m_iEarnGold;		__bFishListAni.val 	=  v.m_bFishListAni;		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		// Each of the eight fields must be listed here. A field left out would keep its stored
		// form unprotected after Set.
		__nDivisionUID.SetCrypt();		__iMyRank.SetCrypt();		__iMyPoint.SetCrypt();		__strMyRecord.SetCrypt();		__bStartAni.SetCrypt();		__bRankingAni.SetCrypt();		__iEarnGold.SetCrypt();		__bFishListAni.SetCrypt();	}
	/// <summary>
	/// Parameters 1 to 8 follow the field order. Adding a field means appending a new index in both
	/// Write and Read.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__nDivisionUID, 1)) //1'st Param
		{
			return false;
		}
		if(!s.Write(__iMyRank, 2)) //2'nd Param
		{
			return false;
		}
		if(!s.Write(__iMyPoint, 3)) //3'nd Param
		{
			return false;
		}
		if(!s.Write(__strMyRecord, 4)) //4'nd Param
		{
			return false;
		}
		if(!s.Write(__bStartAni, 5)) //5'nd Param
		{
			return false;
		}
		if(!s.Write(__bRankingAni, 6)) //6'nd Param
		{
			return false;
		}
		if(!s.Write(__iEarnGold, 7)) //7'nd Param
		{
			return false;
		}
		if(!s.Write(__bFishListAni, 8)) //8'nd Param
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// Reading stops at the first parameter that fails. The fields already read keep their new
	/// values.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if(!s.Read(__nDivisionUID, 1)) //1'st Param
		{
			return false;
		}
		if(!s.Read(__iMyRank, 2)) //2'nd Param
		{
			return false;
		}
		if(!s.Read(__iMyPoint, 3)) //3'nd Param
		{
			return false;
		}
		if(!s.Read(__strMyRecord, 4)) //4'nd Param
		{
			return false;
		}
		if(!s.Read(__bStartAni, 5)) //5'nd Param
		{
			return false;
		}
		if(!s.Read(__bRankingAni, 6)) //6'nd Param
		{
			return false;
		}
		if(!s.Read(__iEarnGold, 7)) //7'nd Param
		{
			return false;
		}
		if(!s.Read(__bFishListAni, 8)) //8'nd Param
		{
			return false;
		}
		return true;
	}
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nDivisionUID); //1'st Param
		json.SetField("m2", m_iMyRank); //2'nd Param
		json.SetField("m3", m_iMyPoint); //3'nd Param
		json.SetField("m4", m_strMyRecord); //4'nd Param
		json.SetField("m5", m_bStartAni); //5'nd Param
		json.SetField("m6", m_bRankingAni); //6'nd Param
		json.SetField("m7", m_iEarnGold); //7'nd Param
		json.SetField("m8", m_bFishListAni); //8'nd Param
	}
	/// <summary>
	/// JSON keys m1 to m8 line up with the binary indices. The bools are read with .b and the UID
	/// with .l.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_nDivisionUID = json["m1"].l; //1'st Param
		m_iMyRank = json["m2"].i; //2'nd Param
		m_iMyPoint = json["m3"].i; //3'nd Param
		m_strMyRecord = json["m4"].str; //4'nd Param
		m_bStartAni = json["m5"].b; //5'nd Param
		m_bRankingAni = json["m6"].b; //6'nd Param
		m_iEarnGold = json["m7"].i; //7'nd Param
		m_bFishListAni = json["m8"].b; //8'nd Param
	}
}
