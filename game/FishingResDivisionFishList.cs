/*
 * Reply to FishingReqDivisionFishList: a return code plus a list of FishingDivisionFishData. On
 * the stream the code is index 1 and the list goes through WriteArray/ReadArray at index 2; in
 * JSON the list becomes an array at m2, each element written by its own Write. ReturnCode hands
 * the code to code that works through BProtocolBase.
 */
using UnityEngine;

//피싱 협약 카드 상세정보 
public class FishingResDivisionFishList : BProtocolBase
{
	private BCryptInt  	__iReturnCode;	//Categoty=RES
	private BCryptList<FishingDivisionFishData>  	__listFish;	//물고기 정보

	public FishingResDivisionFishList() : base()
	{
		__iReturnCode = new BCryptInt();		__listFish = new BCryptList<FishingDivisionFishData>();	}
	public int m_iReturnCode
	{
		set {__iReturnCode.val = value;}
		get {return __iReturnCode.val;}
	}
	/// <summary>
	/// Get-only: callers add to or read this one list instead of replacing it, and Set copies into
	/// it through the list's own Set.
	/// </summary>
	public BCryptList<FishingDivisionFishData> m_listFish
	{
		get {return __listFish;}
	}
	public override ushort PacketID()
	{
		return 0;
	}
	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	public void Set(FishingResDivisionFishList v)
	{
		__iReturnCode.val 	=  v.m_iReturnCode;		__listFish.Set(v.m_listFish);		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();		__listFish.SetCrypt();	}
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
		return true;
	}
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode); //1'st Param
		{ //2'nd Param
			// Each element gets its own JSON object, filled by FishingDivisionFishData.Write with
			// keys m1 to m5, and the objects are added in list order.
			JSONObject arr = JSONObject.arr;
			foreach(FishingDivisionFishData elem in m_listFish)
			{
				JSONObject jo = JSONObject.obj;
				elem.Write(jo);
				arr.Add(jo);
			} 
			json.SetField("m2", arr);
		} //2'nd Param
	}
	/// <summary>
	/// Entries from m2 are appended to m_listFish without clearing it first, so reading into a used
	/// instance keeps its earlier entries.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i; //1'st Param
		// If m2 is not an array, the list is left unchanged and nothing is logged.
		if(json["m2"].type == JSONObject.Type.ARRAY)
		{
			for(int i = 0;i < json["m2"].Count; ++i)
			{
				// Non-object elements are skipped; the error is logged only when D.L is true, and
				// the loop carries on with the next index.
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

	}
}
