/*
 * Holds one fish entry (an id string, a length float and three ints), each kept in a BCrypt
 * wrapper behind a plain property, and moves it through a numbered binary stream or a JSON object
 * keyed m1 to m5. Response classes carry lists of these entries and call Write or Read on each
 * element, so the indexes and key names here must match what the other end uses. Set copies
 * another instance's values and then calls SetCrypt when IsCrypt is on.
 */
using UnityEngine;

public class FishingDivisionFishData : BProtocolBase
{
	private BCryptString  	__strFishID;	//typeOrder=CFishes정렬순서
	private BCryptFloat  	__fFishLen;
	private BCryptInt  	__nPoint;
	private BCryptInt  	__nRare;
	private BCryptInt  	__iFishType;

	/// <summary>
	/// Every wrapper is allocated here, so the properties, Set and the Read methods can touch .val
	/// right after construction without null checks.
	/// </summary>
	public FishingDivisionFishData() : base()
	{
		__strFishID = new BCryptString();		__fFishLen = new BCryptFloat();		__nPoint = new BCryptInt();		__nRare = new BCryptInt();		__iFishType = new BCryptInt();	}
	public string m_strFishID
	{
		set {__strFishID.val = value;}
		get {return __strFishID.val;}
	}
	public float m_fFishLen
	{
		set {__fFishLen.val = value;}
		get {return __fFishLen.val;}
	}
	public int m_nPoint
	{
		set {__nPoint.val = value;}
		get {return __nPoint.val;}
	}
	public int m_nRare
	{
		set {__nRare.val = value;}
		get {return __nRare.val;}
	}
	public int m_iFishType
	{
		set {__iFishType.val = value;}
		get {return __iFishType.val;}
	}
	public override ushort PacketID()
	{
		return 0;
	}
	/// <summary>
	/// Copies through v's getters, and SetCrypt runs only after all five fields are assigned, so it
	/// sees the copied values in place.
	/// </summary>
	public void Set(FishingDivisionFishData v)
	{
		__strFishID.val 	=  v.m_strFishID;		__fFishLen.val 	=  v.m_fFishLen;		__nPoint.val 	=  v.m_nPoint;		__nRare.val 	=  v.m_nRare;		__iFishType.val 	=  v.m_iFishType;		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__strFishID.SetCrypt();		__fFishLen.SetCrypt();		__nPoint.SetCrypt();		__nRare.SetCrypt();		__iFishType.SetCrypt();	}
	/// <summary>
	/// Writes indexes 1 to 5 in order and returns false at the first failed write; fields written
	/// before the failure are not undone here.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__strFishID, 1)) //1'st Param
		{
			return false;
		}
		if(!s.Write(__fFishLen, 2)) //2'nd Param
		{
			return false;
		}
		if(!s.Write(__nPoint, 3)) //3'nd Param
		{
			return false;
		}
		if(!s.Write(__nRare, 4)) //4'nd Param
		{
			return false;
		}
		if(!s.Write(__iFishType, 5)) //5'nd Param
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// Uses the same indexes as Write; a failure at index n returns at once, so fields after n keep
	/// whatever values they held before.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if(!s.Read(__strFishID, 1)) //1'st Param
		{
			return false;
		}
		if(!s.Read(__fFishLen, 2)) //2'nd Param
		{
			return false;
		}
		if(!s.Read(__nPoint, 3)) //3'nd Param
		{
			return false;
		}
		if(!s.Read(__nRare, 4)) //4'nd Param
		{
			return false;
		}
		if(!s.Read(__iFishType, 5)) //5'nd Param
		{
			return false;
		}
		return true;
	}
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_strFishID); //1'st Param
		json.SetField("m2", m_fFishLen); //2'nd Param
		json.SetField("m3", m_nPoint); //3'nd Param
		json.SetField("m4", m_nRare); //4'nd Param
		json.SetField("m5", m_iFishType); //5'nd Param
	}
	/// <summary>
	/// Key m2 is read as a float and the others as string or int, mirroring the keys Write sets.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_strFishID = json["m1"].str; //1'st Param
		m_fFishLen = json["m2"].f; //2'nd Param
		m_nPoint = json["m3"].i; //3'nd Param
		m_nRare = json["m4"].i; //4'nd Param
		m_iFishType = json["m5"].i; //5'nd Param
	}
}
