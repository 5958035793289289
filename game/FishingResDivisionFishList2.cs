/*
 * Reply to FishingReqDivisionFishList2: a return code, a fish list, a user id, a rank int and a
 * nested FishingDivisionRankData. Stream order is code, list through WriteArray, id, rank, then
 * the nested object through WriteClass/ReadClass at index 5; JSON uses m1 to m5, with the list as
 * an array of objects and the nested data as one object. The list and the nested object are
 * created once in the constructor and only exposed by getters, so Set, m_opponentRankData_Set and
 * both Read methods fill those same instances.
 */
using UnityEngine;

//피싱 협약 카드 상세정보 (랭커 2.0 대응)
public class FishingResDivisionFishList2 : BProtocolBase
{
	private BCryptInt  	__iReturnCode;	//Categoty=RES
	private BCryptList<FishingDivisionFishData>  	__listFish;	//물고기 정보
	private BCryptInt64  	__nUserUID;
	private BCryptInt  	__nMyRank;
	private FishingDivisionRankData  	__opponentRankData;	//상대 랭커 정보

	public FishingResDivisionFishList2() : base()
	{
		__iReturnCode = new BCryptInt();		__listFish = new BCryptList<FishingDivisionFishData>();		__nUserUID = new BCryptInt64();		__nMyRank = new BCryptInt();		__opponentRankData = new FishingDivisionRankData();	}
	public int m_iReturnCode
	{
		set {__iReturnCode.val = value;}
		get {return __iReturnCode.val;}
	}
	public BCryptList<FishingDivisionFishData> m_listFish
	{
		get {return __listFish;}
	}
	public long m_nUserUID
	{
		set {__nUserUID.val = value;}
		get {return __nUserUID.val;}
	}
	public int m_nMyRank
	{
		set {__nMyRank.val = value;}
		get {return __nMyRank.val;}
	}
	/// <summary>
	/// No setter: change its contents through m_opponentRankData_Set, which copies v's values into
	/// this same object, so references already handed out see the new values.
	/// </summary>
	public FishingDivisionRankData m_opponentRankData
	{
		get {return __opponentRankData;}
	}
	public override ushort PacketID()
	{
		return 0;
	}
	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	public void Set(FishingResDivisionFishList2 v)
	{
		__iReturnCode.val 	=  v.m_iReturnCode;		__listFish.Set(v.m_listFish);		__nUserUID.val 	=  v.m_nUserUID;		__nMyRank.val 	=  v.m_nMyRank;		__opponentRankData.Set(v.m_opponentRankData);		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	/// <summary>
	/// Copies into the existing object rather than swapping the reference, and unlike Set it does
	/// not call SetCrypt afterwards.
	/// </summary>
	public void m_opponentRankData_Set(FishingDivisionRankData v)
	{
		__opponentRankData.Set(v);
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();		__listFish.SetCrypt();		__nUserUID.SetCrypt();		__nMyRank.SetCrypt();		__opponentRankData.SetCrypt();	}
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__iReturnCode, 1)) //1'st Param
		{
			return false;
		}
		if(!s.WriteArray<FishingDivisionFishData>(m_listFish, 2)) //2'nd Param
		{
			return false;
		}
		if(!s.Write(__nUserUID, 3)) //3'nd Param
		{
			return false;
		}
		if(!s.Write(__nMyRank, 4)) //4'nd Param
		{
			return false;
		}
		// The nested object goes out as a whole at index 5, after the scalar fields, and Read
		// expects it at the same index.
		if(!s.WriteClass<FishingDivisionRankData>(m_opponentRankData, 5)) //5'nd Param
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
		if(!s.ReadArray<FishingDivisionFishData>(m_listFish, 2)) //2'nd Param
		{
			return false;
		}
		if(!s.Read(__nUserUID, 3)) //3'nd Param
		{
			return false;
		}
		if(!s.Read(__nMyRank, 4)) //4'nd Param
		{
			return false;
		}
		if(!s.ReadClass<FishingDivisionRankData>(m_opponentRankData, 5)) //5'nd Param
		{
			return false;
		}
		return true;
	}
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode); //1'st Param
		{ //2'nd Param
			JSONObject arr = JSONObject.arr;
			foreach(FishingDivisionFishData elem in m_listFish)
			{
				JSONObject jo = JSONObject.obj;
				elem.Write(jo);
				arr.Add(jo);
			} 
			json.SetField("m2", arr);
		} //2'nd Param
		json.SetField("m3", m_nUserUID); //3'nd Param
		json.SetField("m4", m_nMyRank); //4'nd Param
		{ //5'nd Param
			JSONObject jo = JSONObject.obj;
			m_opponentRankData.Write(jo);
			json.SetField("m5", jo);
		} //5'nd Param
	}
	/// <summary>
	/// As in the first fish-list reply, m2 entries are appended to the existing list, non-object
	/// entries are skipped and logged only when D.L is set, and a non-array m2 leaves the list
	/// unchanged.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i; //1'st Param
		if(json["m2"].type == JSONObject.Type.ARRAY)
		{
			for(int i = 0;i < json["m2"].Count; ++i)
			{
				if(json["m2"][i].type == JSONObject.Type.OBJECT)
				{
					FishingDivisionFishData newData = new FishingDivisionFishData();
					newData.Read(json["m2"][i]);
					m_listFish.Add(newData);
				}
				else
				{
					if(D.L) { Debug.LogError("json is not object," + json["m2"][i].type); }

				}
			}
		}

		m_nUserUID = json["m3"].l; //3'nd Param
		m_nMyRank = json["m4"].i; //4'nd Param
		// Reads m5 into the existing opponent object rather than creating a new one; unlike m2,
		// there is no type check on m5 before the call.
		m_opponentRankData.Read(json["m5"]); //5'nd Param
	}
}
