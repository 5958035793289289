/*
 * Extended fish-list request: it adds a second user id and a bool, and pairs with
 * FishingResDivisionFishList2, whose reply also carries a rank and opponent rank data. Fields go
 * out as stream indexes 1 to 4 or JSON keys m1 to m4 in declaration order, and Set copies all four
 * and then calls SetCrypt when IsCrypt is on.
 */
using UnityEngine;

//피싱 협약 카드 상세정보 (랭커 2.0 대응)
public class FishingReqDivisionFishList2 : BProtocolBase
{
	private BCryptInt64  	__nDivisionUID;
	private BCryptInt64  	__nMyUserUID;
	private BCryptInt64  	__nOpponentUserUID;
	/// <summary>
	/// Sent as index 4 and key m4 alongside the opponent id; nothing in this class branches on it.
	/// </summary>
	private BCryptBool  	__bIgnoreOpponent;	//상대 무시 유무

	public FishingReqDivisionFishList2() : base()
	{
		__nDivisionUID = new BCryptInt64();		__nMyUserUID = new BCryptInt64();		__nOpponentUserUID = new BCryptInt64();		__bIgnoreOpponent = new BCryptBool();	}

	public delegate void ResFunc(FishingResDivisionFishList2 res);

	/// <summary>
	/// Each get returns a new, empty response, which the caller fills by calling its Read.
	/// </summary>
	public FishingResDivisionFishList2 NewRes
	{
		get
		{
			return new FishingResDivisionFishList2();
		}
	}

	public long m_nDivisionUID
	{
		set {__nDivisionUID.val = value;}
		get {return __nDivisionUID.val;}
	}
	public long m_nMyUserUID
	{
		set {__nMyUserUID.val = value;}
		get {return __nMyUserUID.val;}
	}
	public long m_nOpponentUserUID
	{
		set {__nOpponentUserUID.val = value;}
		get {return __nOpponentUserUID.val;}
	}
	public bool m_bIgnoreOpponent
	{
		set {__bIgnoreOpponent.val = value;}
		get {return __bIgnoreOpponent.val;}
	}
	public override ushort PacketID()
	{
		return 0;
	}
	public void Set(FishingReqDivisionFishList2 v)
	{
		__nDivisionUID.val 	=  v.m_nDivisionUID;		__nMyUserUID.val 	=  v.m_nMyUserUID;		__nOpponentUserUID.val 	=  v.m_nOpponentUserUID;		__bIgnoreOpponent.val 	=  v.m_bIgnoreOpponent;		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__nDivisionUID.SetCrypt();		__nMyUserUID.SetCrypt();		__nOpponentUserUID.SetCrypt();		__bIgnoreOpponent.SetCrypt();	}
	/// <summary>
	/// Returns false at the first failed write, so a false result can mean the early indexes went
	/// out but not the later ones.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__nDivisionUID, 1)) //1'st Param
		{
			return false;
		}
		if(!s.Write(__nMyUserUID, 2)) //2'nd Param
		{
			return false;
		}
		if(!s.Write(__nOpponentUserUID, 3)) //3'nd Param
		{
			return false;
		}
		if(!s.Write(__bIgnoreOpponent, 4)) //4'nd Param
		{
			return false;
		}
		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		if(!s.Read(__nDivisionUID, 1)) //1'st Param
		{
			return false;
		}
		if(!s.Read(__nMyUserUID, 2)) //2'nd Param
		{
			return false;
		}
		if(!s.Read(__nOpponentUserUID, 3)) //3'nd Param
		{
			return false;
		}
		if(!s.Read(__bIgnoreOpponent, 4)) //4'nd Param
		{
			return false;
		}
		return true;
	}
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nDivisionUID); //1'st Param
		json.SetField("m2", m_nMyUserUID); //2'nd Param
		json.SetField("m3", m_nOpponentUserUID); //3'nd Param
		json.SetField("m4", m_bIgnoreOpponent); //4'nd Param
	}
	/// <summary>
	/// The three ids are read as longs and the flag as a bool, under the same m1 to m4 keys Write
	/// uses.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_nDivisionUID = json["m1"].l; //1'st Param
		m_nMyUserUID = json["m2"].l; //2'nd Param
		m_nOpponentUserUID = json["m3"].l; //3'nd Param
		m_bIgnoreOpponent = json["m4"].b; //4'nd Param
	}
}
