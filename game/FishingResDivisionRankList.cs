/*
 * Reply carrying a return code, a division id, a list of FishingDivisionRankData, one more rank
 * entry for the player, and an end-time int. Stream indexes 1 to 5 follow that order, with the
 * list written through WriteArray and the single entry through WriteClass, and JSON keys m1 to m5
 * match. The list and the single entry are allocated in the constructor and never replaced, so
 * Set, m_myRank_Set and both Read methods fill them in place.
 */
using UnityEngine;

//피싱 협약 - 리그 리스트 가져오기
public class FishingResDivisionRankList : BProtocolBase
{
	private BCryptInt  	__iReturnCode;	//Categoty=RES
	private BCryptInt64  	__nDivisionUID;
	private BCryptList<FishingDivisionRankData>  	__listRank;	//랭커
	private FishingDivisionRankData  	__myRank;	//내 랭크 (랭크 5보다 낮을시 현재 랭크가 -1 됨, 랭크 5 이상시 11랭크부터 송신)
	private BCryptInt  	__iEndTime;	//협약 종료 시간 (yyyymmddhhmm)

	public FishingResDivisionRankList() : base()
	{
		__iReturnCode = new BCryptInt();		__nDivisionUID = new BCryptInt64();		__listRank = new BCryptList<FishingDivisionRankData>();		__myRank = new FishingDivisionRankData();		__iEndTime = new BCryptInt();	}
	public int m_iReturnCode
	{
		set {__iReturnCode.val = value;}
		get {return __iReturnCode.val;}
	}
	public long m_nDivisionUID
	{
		set {__nDivisionUID.val = value;}
		get {return __nDivisionUID.val;}
	}
	public BCryptList<FishingDivisionRankData> m_listRank
	{
		get {return __listRank;}
	}
	/// <summary>
	/// Get-only; to replace the values, use m_myRank_Set, which copies into this same instance.
	/// </summary>
	public FishingDivisionRankData m_myRank
	{
		get {return __myRank;}
	}
	public int m_iEndTime
	{
		set {__iEndTime.val = value;}
		get {return __iEndTime.val;}
	}
	public override ushort PacketID()
	{
		return 0;
	}
	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	public void Set(FishingResDivisionRankList v)
	{
		__iReturnCode.val 	=  v.m_iReturnCode;		__nDivisionUID.val 	=  v.m_nDivisionUID;		__listRank.Set(v.m_listRank);		__myRank.Set(v.m_myRank);		__iEndTime.val 	=  v.m_iEndTime;		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	/// <summary>
	/// Copies v into the existing entry without calling SetCrypt, unlike Set.
	/// </summary>
	public void m_myRank_Set(FishingDivisionRankData v)
	{
		__myRank.Set(v);
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();		__nDivisionUID.SetCrypt();		__listRank.SetCrypt();		__myRank.SetCrypt();		__iEndTime.SetCrypt();	}
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__iReturnCode, 1)) //1'st Param
		{
			return false;
		}
		if(!s.Write(__nDivisionUID, 2)) //2'nd Param
		{
			return false;
		}
		// The list goes before the single entry; swapping indexes 3 and 4 would no longer match
		// Read.
		if(!s.WriteArray<FishingDivisionRankData>(m_listRank, 3)) //3'nd Param
		{
			return false;
		}
		if(!s.WriteClass<FishingDivisionRankData>(m_myRank, 4)) //4'nd Param
		{
			return false;
		}
		if(!s.Write(__iEndTime, 5)) //5'nd Param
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
		if(!s.Read(__nDivisionUID, 2)) //2'nd Param
		{
			return false;
		}
		if(!s.ReadArray<FishingDivisionRankData>(m_listRank, 3)) //3'nd Param
		{
			return false;
		}
		if(!s.ReadClass<FishingDivisionRankData>(m_myRank, 4)) //4'nd Param
		{
			return false;
		}
		if(!s.Read(__iEndTime, 5)) //5'nd Param
		{
			return false;
		}
		return true;
	}
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode); //1'st Param
		json.SetField("m2", m_nDivisionUID); //2'nd Param
		{ //3'nd Param
			JSONObject arr = JSONObject.arr;
			foreach(FishingDivisionRankData elem in m_listRank)
			{
				JSONObject jo = JSONObject.obj;
				elem.Write(jo);
				arr.Add(jo);
			} 
			json.SetField("m3", arr);
		} //3'nd Param
		{ //4'nd Param
			JSONObject jo = JSONObject.obj;
			m_myRank.Write(jo);
			json.SetField("m4", jo);
		} //4'nd Param
		json.SetField("m5", m_iEndTime); //5'nd Param
	}
	/// <summary>
	/// Rank entries from m3 are appended to m_listRank without clearing it, so a second Read on the
	/// same object keeps the earlier entries as well.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i; //1'st Param
		m_nDivisionUID = json["m2"].l; //2'nd Param
		if(json["m3"].type == JSONObject.Type.ARRAY)
		{
			for(int i = 0;i < json["m3"].Count; ++i)
			{
				// Skips non-object entries; the error is logged only when D.L is true.
				if(json["m3"][i].type == JSONObject.Type.OBJECT)
				{
					FishingDivisionRankData newData = new FishingDivisionRankData();
					newData.Read(json["m3"][i]);
					m_listRank.Add(newData);
				}
				else
				{
					if(D.L) { Debug.LogError("json is not object," + json["m3"][i].type); }

				}
			}
		}

		// m4 is read into the existing m_myRank with no type check, unlike m3.
		m_myRank.Read(json["m4"]); //4'nd Param
		m_iEndTime = json["m5"].i; //5'nd Param
	}
}
