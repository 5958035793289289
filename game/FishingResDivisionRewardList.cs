/*
 * Reply to FishingReqDivisionRewardList holding only a return code, carried as stream index 1 or
 * JSON key m1. ReturnCode overrides the base to hand that value to code working through
 * BProtocolBase, and Set copies it and then calls SetCrypt when IsCrypt is on.
 */
using UnityEngine;

//피싱 협약 - 리그 보상 받기
public class FishingResDivisionRewardList : BProtocolBase
{
	private BCryptInt  	__iReturnCode;	//Categoty=RES

	public FishingResDivisionRewardList() : base()
	{
		__iReturnCode = new BCryptInt();	}
	public int m_iReturnCode
	{
		set {__iReturnCode.val = value;}
		get {return __iReturnCode.val;}
	}
	public override ushort PacketID()
	{
		return 0;
	}
	/// <summary>
	/// Returns the value read through the wrapper's val, the same value the m_iReturnCode getter
	/// gives.
	/// </summary>
	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	public void Set(FishingResDivisionRewardList v)
	{
		__iReturnCode.val 	=  v.m_iReturnCode;		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();	}
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__iReturnCode, 1)) //1'st Param
		{
			return false;
		}
		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		if(!s.Read(__iReturnCode, 1)) //1'st Param
		{
			return false;
		}
		return true;
	}
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode); //1'st Param
	}
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i; //1'st Param
	}
}
