/*
 * Request carrying a division id and a user id, both 64-bit, sent as stream indexes 1 and 2 or
 * JSON keys m1 and m2. It pairs with FishingResDivisionFishList: ResFunc takes that type, and
 * NewRes builds an empty one for the reply to be read into.
 */
using UnityEngine;

//피싱 협약 카드 상세정보
public class FishingReqDivisionFishList : BProtocolBase
{
	private BCryptInt64  	__nDivisionUID;
	private BCryptInt64  	__nUserUID;

	public FishingReqDivisionFishList() : base()
	{
		__nDivisionUID = new BCryptInt64();		__nUserUID = new BCryptInt64();	}

	public delegate void ResFunc(FishingResDivisionFishList res);

	/// <summary>
	/// Builds a fresh, empty response on every access, so keep the returned reference instead of
	/// reading the property twice.
	/// </summary>
	public FishingResDivisionFishList NewRes
	{
		get
		{
			return new FishingResDivisionFishList();
		}
	}

	public long m_nDivisionUID
	{
		set {__nDivisionUID.val = value;}
		get {return __nDivisionUID.val;}
	}
	public long m_nUserUID
	{
		set {__nUserUID.val = value;}
		get {return __nUserUID.val;}
	}
	public override ushort PacketID()
	{
		return 0;
	}
	public void Set(FishingReqDivisionFishList v)
	{
		__nDivisionUID.val 	=  v.m_nDivisionUID;		__nUserUID.val 	=  v.m_nUserUID;		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__nDivisionUID.SetCrypt();		__nUserUID.SetCrypt();	}
	/// <summary>
	/// Index order 1 then 2 must match Read here and the layout expected by the receiver.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__nDivisionUID, 1)) //1'st Param
		{
			return false;
		}
		if(!s.Write(__nUserUID, 2)) //2'nd Param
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
		if(!s.Read(__nUserUID, 2)) //2'nd Param
		{
			return false;
		}
		return true;
	}
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nDivisionUID); //1'st Param
		json.SetField("m2", m_nUserUID); //2'nd Param
	}
	public override void Read(JSONObject json)
	{
		m_nDivisionUID = json["m1"].l; //1'st Param
		m_nUserUID = json["m2"].l; //2'nd Param
	}
}
