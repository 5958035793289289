///////////////////////////////////////////////////////
// Response
public class FishingResFishReward2 : BProtocolBase
{
	/// <summary>
	/// Response ID 145, one above the request's 144; PacketID below returns it.
	/// </summary>
	public static ushort PACKET_ID { get { return 145; } }
	/// <summary>
	/// Failure codes are negative, and ReturnCode exposes m_iReturnCode, so callers compare the
	/// result against these constants. Only these three failure values are named in this class.
	/// </summary>
	public const int ReturnCode_Fail_NotLogin	= -1;		// Not Login State
	public const int ReturnCode_Fail_FishID	= -2;		// 유효하지 않는 고기ID
	public const int ReturnCode_Fail_DB	= -3;		// DB Error

	/// <summary>
	/// As in the request, each scalar is a wrapper reached through val. Two of them, the UIDs, hold
	/// 64-bit values.
	/// </summary>
	private BCryptInt __iReturnCode ;
	private BCryptInt __iCash ;
	private BCryptString __strItemID ;
	private BCryptInt __iAddExp ;
	private BCryptInt __iGold ;
	private BCryptInt __iExp ;
	private BCryptInt __iItemCount ;
	private BCryptInt64 __nAquaFishUID ;
	private BCryptInt64 __nItemUID ;
	private BCryptBool __bContestTimeover ;
	private BCryptBool __bNewMail ;
	private BCryptInt __iItemUpgrade ;
	private BCryptString __strItemAttr ;
	/// <summary>
	/// The four collections are socket info, drop items, live bait and contest rank data; drop
	/// items and live bait share the FishingItem element type.
	/// </summary>
	private BCryptList<EquipSocketItemInfo> __listSocketItemInfo ;
	private BCryptInt __iRewardAction ;
	private BCryptList<FishingItem> __listDropItems ;
	private BCryptList<FishingItem> __listLiveBait ;
	private BCryptBool __bChangeLevel ;
	private BCryptList<FishingContestV2RankData> __listContestRankData ;
	/// <summary>
	/// Unlike the other fields, this is a plain FishingContestV2RankData rather than a wrapper or
	/// list. It is serialized as a single nested object at tag 20 and copied through its own Set.
	/// </summary>
	private FishingContestV2RankData __myContestRankData ;
	private BCryptBool __bNewMailPearl ;

	/// <summary>
	/// Every member, including the nested rank data object, is allocated here, so
	/// m_myContestRankData is never null on a fresh instance.
	/// </summary>
	public FishingResFishReward2()
	{
		__iReturnCode  = new BCryptInt();
		__iCash  = new BCryptInt();
		__strItemID  = new BCryptString();
		__iAddExp  = new BCryptInt();
		__iGold  = new BCryptInt();
		__iExp  = new BCryptInt();
		__iItemCount  = new BCryptInt();
		__nAquaFishUID  = new BCryptInt64();
		__nItemUID  = new BCryptInt64();
		__bContestTimeover  = new BCryptBool();
		__bNewMail  = new BCryptBool();
		__iItemUpgrade  = new BCryptInt();
		__strItemAttr  = new BCryptString();
		__listSocketItemInfo  = new BCryptList<EquipSocketItemInfo>();
		__iRewardAction  = new BCryptInt();
		__listDropItems  = new BCryptList<FishingItem>();
		__listLiveBait  = new BCryptList<FishingItem>();
		__bChangeLevel  = new BCryptBool();
		__listContestRankData  = new BCryptList<FishingContestV2RankData>();
		__myContestRankData  = new FishingContestV2RankData();
		__bNewMailPearl  = new BCryptBool();

	}
	public int m_iReturnCode { set{ __iReturnCode.val = value; } get{ return __iReturnCode.val; } }
	public int m_iCash { set{ __iCash.val = value; } get{ return __iCash.val; } }
	public string m_strItemID { set{ __strItemID.val = value; } get{ return __strItemID.val; } }
	public int m_iAddExp { set{ __iAddExp.val = value; } get{ return __iAddExp.val; } }
	public int m_iGold { set{ __iGold.val = value; } get{ return __iGold.val; } }
	public int m_iExp { set{ __iExp.val = value; } get{ return __iExp.val; } }
	public int m_iItemCount { set{ __iItemCount.val = value; } get{ return __iItemCount.val; } }
	public long m_nAquaFishUID { set{ __nAquaFishUID.val = value; } get{ return __nAquaFishUID.val; } }
	public long m_nItemUID { set{ __nItemUID.val = value; } get{ return __nItemUID.val; } }
	public bool m_bContestTimeover { set{ __bContestTimeover.val = value; } get{ return __bContestTimeover.val; } }
	public bool m_bNewMail { set{ __bNewMail.val = value; } get{ return __bNewMail.val; } }
	public int m_iItemUpgrade { set{ __iItemUpgrade.val = value; } get{ return __iItemUpgrade.val; } }
	public string m_strItemAttr { set{ __strItemAttr.val = value; } get{ return __strItemAttr.val; } }
	/// <summary>
	/// Each collection property is getter only; the list instances stay fixed and only their
	/// contents change.
	/// </summary>
	public BCryptList<EquipSocketItemInfo> m_listSocketItemInfo { get{ return __listSocketItemInfo; } }
	public int m_iRewardAction { set{ __iRewardAction.val = value; } get{ return __iRewardAction.val; } }
	public BCryptList<FishingItem> m_listDropItems { get{ return __listDropItems; } }
	public BCryptList<FishingItem> m_listLiveBait { get{ return __listLiveBait; } }
	public bool m_bChangeLevel { set{ __bChangeLevel.val = value; } get{ return __bChangeLevel.val; } }
	public BCryptList<FishingContestV2RankData> m_listContestRankData { get{ return __listContestRankData; } }
	/// <summary>
	/// Getter only. To overwrite its contents, use m_myContestRankData_Set, which copies into this
	/// same instance.
	/// </summary>
	public FishingContestV2RankData m_myContestRankData { get{ return __myContestRankData; } }
	public bool m_bNewMailPearl { set{ __bNewMailPearl.val = value; } get{ return __bNewMailPearl.val; } }

	/// <summary>
	/// Lets code working with the base class read the result code without knowing this concrete
	/// type.
	/// </summary>
	public override int ReturnCode() { return m_iReturnCode; }
	public override ushort PacketID() { return PACKET_ID; }


	/// <summary>
	/// Copies scalars by value. The four lists and the nested rank object are copied through their
	/// own Set methods, so this object keeps its existing instances.
	/// </summary>
	public void Set(FishingResFishReward2 v)
	{
		__iReturnCode.val = v.m_iReturnCode  ;
		__iCash.val = v.m_iCash  ;
		__strItemID.val = v.m_strItemID  ;
		__iAddExp.val = v.m_iAddExp  ;
		__iGold.val = v.m_iGold  ;
		__iExp.val = v.m_iExp  ;
		__iItemCount.val = v.m_iItemCount  ;
		__nAquaFishUID.val = v.m_nAquaFishUID  ;
		__nItemUID.val = v.m_nItemUID  ;
		__bContestTimeover.val = v.m_bContestTimeover  ;
		__bNewMail.val = v.m_bNewMail  ;
		__iItemUpgrade.val = v.m_iItemUpgrade  ;
		__strItemAttr.val = v.m_strItemAttr  ;
		__listSocketItemInfo.Set(v.m_listSocketItemInfo);
		__iRewardAction.val = v.m_iRewardAction  ;
		__listDropItems.Set(v.m_listDropItems);
		__listLiveBait.Set(v.m_listLiveBait);
		__bChangeLevel.val = v.m_bChangeLevel  ;
		__listContestRankData.Set(v.m_listContestRankData);
		__myContestRankData.Set(v.m_myContestRankData);
		__bNewMailPearl.val = v.m_bNewMailPearl  ;
		// Runs after every copy, so all members, including the nested object, are processed with
		// the new values.
		if (IsCrypt)
		{
			SetCrypt();
		}

	}
	/// <summary>
	/// Copies v into the existing nested instance. Unlike Set, it does not check IsCrypt
	/// afterwards.
	/// </summary>
	public void m_myContestRankData_Set(FishingContestV2RankData v) { __myContestRankData.Set(v); }

	/// <summary>
	/// Calls the base first and then each of the 21 members, including the four lists and the
	/// nested object's own SetCrypt.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__iCash.SetCrypt();
		__strItemID.SetCrypt();
		__iAddExp.SetCrypt();
		__iGold.SetCrypt();
		__iExp.SetCrypt();
		__iItemCount.SetCrypt();
		__nAquaFishUID.SetCrypt();
		__nItemUID.SetCrypt();
		__bContestTimeover.SetCrypt();
		__bNewMail.SetCrypt();
		__iItemUpgrade.SetCrypt();
		__strItemAttr.SetCrypt();
		__listSocketItemInfo.SetCrypt();
		__iRewardAction.SetCrypt();
		__listDropItems.SetCrypt();
		__listLiveBait.SetCrypt();
		__bChangeLevel.SetCrypt();
		__listContestRankData.SetCrypt();
		__myContestRankData.SetCrypt();
		__bNewMailPearl.SetCrypt();
	}


	/// <summary>
	/// Writes tags 1 to 21 in order and mixes three calls: Write for scalars, WriteArray for lists
	/// and WriteClass for the nested object. It returns false at the first failure without writing
	/// the later tags.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__iReturnCode					, 1))
		{
			return false;
		}
		if(!s.Write(__iCash					, 2))
		{
			return false;
		}
		if(!s.Write(__strItemID					, 3))
		{
			return false;
		}
		if(!s.Write(__iAddExp					, 4))
		{
			return false;
		}
		if(!s.Write(__iGold					, 5))
		{
			return false;
		}
		if(!s.Write(__iExp					, 6))
		{
			return false;
		}
		if(!s.Write(__iItemCount					, 7))
		{
			return false;
		}
		if(!s.Write(__nAquaFishUID					, 8))
		{
			return false;
		}
		if(!s.Write(__nItemUID					, 9))
		{
			return false;
		}
		if(!s.Write(__bContestTimeover					, 10))
		{
			return false;
		}
		if(!s.Write(__bNewMail					, 11))
		{
			return false;
		}
		if(!s.Write(__iItemUpgrade					, 12))
		{
			return false;
		}
		if(!s.Write(__strItemAttr					, 13))
		{
			return false;
		}
		if(!s.WriteArray<EquipSocketItemInfo>(m_listSocketItemInfo, 14))
		{
			return false;
		}
		if(!s.Write(__iRewardAction					, 15))
		{
			return false;
		}
		if(!s.WriteArray<FishingItem>(m_listDropItems, 16))
		{
			return false;
		}
		if(!s.WriteArray<FishingItem>(m_listLiveBait, 17))
		{
			return false;
		}
		if(!s.Write(__bChangeLevel					, 18))
		{
			return false;
		}
		if(!s.WriteArray<FishingContestV2RankData>(m_listContestRankData, 19))
		{
			return false;
		}
		// A single nested object uses WriteClass rather than WriteArray; tag 20 must match
		// ReadClass in Read.
		if(!s.WriteClass<FishingContestV2RankData>(m_myContestRankData, 20))
		{
			return false;
		}
		if(!s.Write(__bNewMailPearl					, 21))
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Mirrors Write tag for tag. On a false return, members after the failing tag keep their
	/// earlier contents.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if(!s.Read(__iReturnCode					, 1))
		{
			return false;
		}
		if(!s.Read(__iCash					, 2))
		{
			return false;
		}
		if(!s.Read(__strItemID					, 3))
		{
			return false;
		}
		if(!s.Read(__iAddExp					, 4))
		{
			return false;
		}
		if(!s.Read(__iGold					, 5))
		{
			return false;
		}
		if(!s.Read(__iExp					, 6))
		{
			return false;
		}
		if(!s.Read(__iItemCount					, 7))
		{
			return false;
		}
		if(!s.Read(__nAquaFishUID					, 8))
		{
			return false;
		}
		if(!s.Read(__nItemUID					, 9))
		{
			return false;
		}
		if(!s.Read(__bContestTimeover					, 10))
		{
			return false;
		}
		if(!s.Read(__bNewMail					, 11))
		{
			return false;
		}
		if(!s.Read(__iItemUpgrade					, 12))
		{
			return false;
		}
		if(!s.Read(__strItemAttr					, 13))
		{
			return false;
		}
		if(!s.ReadArray<EquipSocketItemInfo>(m_listSocketItemInfo, 14))
		{
			return false;
		}
		if(!s.Read(__iRewardAction					, 15))
		{
			return false;
		}
		if(!s.ReadArray<FishingItem>(m_listDropItems, 16))
		{
			return false;
		}
		if(!s.ReadArray<FishingItem>(m_listLiveBait, 17))
		{
			return false;
		}
		if(!s.Read(__bChangeLevel					, 18))
		{
			return false;
		}
		if(!s.ReadArray<FishingContestV2RankData>(m_listContestRankData, 19))
		{
			return false;
		}
		// Fills the existing nested instance in place, since its property has no setter.
		if(!s.ReadClass<FishingContestV2RankData>(m_myContestRankData, 20))
		{
			return false;
		}
		if(!s.Read(__bNewMailPearl					, 21))
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// The JSON keys are m plus the binary tag, so m1 through m21 line up with tags 1 through 21.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_iCash);
		json.SetField("m3", m_strItemID);
		json.SetField("m4", m_iAddExp);
		json.SetField("m5", m_iGold);
		json.SetField("m6", m_iExp);
		json.SetField("m7", m_iItemCount);
		// Both UIDs are 64-bit values and are read back with .l rather than .i.
		json.SetField("m8", m_nAquaFishUID);
		json.SetField("m9", m_nItemUID);
		json.SetField("m10", m_bContestTimeover);
		json.SetField("m11", m_bNewMail);
		json.SetField("m12", m_iItemUpgrade);
		json.SetField("m13", m_strItemAttr);
		{
			// Each list gets its own braced block, so the jarr name can be reused; every entry
			// becomes one JSON object in the array.
			var jarr = JSONObject.arr;
			foreach(var iter in m_listSocketItemInfo)
			{
				var jobj = JSONObject.obj;
				iter.Write(jobj);
				jarr.Add(jobj);
			}
			json.SetField("m14", jarr);
		}
		json.SetField("m15", m_iRewardAction);
		{
			var jarr = JSONObject.arr;
			foreach(var iter in m_listDropItems)
			{
				var jobj = JSONObject.obj;
				iter.Write(jobj);
				jarr.Add(jobj);
			}
			json.SetField("m16", jarr);
		}
		{
			var jarr = JSONObject.arr;
			foreach(var iter in m_listLiveBait)
			{
				var jobj = JSONObject.obj;
				iter.Write(jobj);
				jarr.Add(jobj);
			}
			json.SetField("m17", jarr);
		}
		json.SetField("m18", m_bChangeLevel);
		{
			var jarr = JSONObject.arr;
			foreach(var iter in m_listContestRankData)
			{
				var jobj = JSONObject.obj;
				iter.Write(jobj);
				jarr.Add(jobj);
			}
			json.SetField("m19", jarr);
		}
		{
			// The nested rank data is written as a single JSON object, not wrapped in an array.
			var jobj = JSONObject.obj;
			m_myContestRankData.Write(jobj);
			json.SetField("m20", jobj);
		}
		json.SetField("m21", m_bNewMailPearl);
	}
	
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		m_iCash = json["m2"].i;
		m_strItemID = json["m3"].str;
		m_iAddExp = json["m4"].i;
		m_iGold = json["m5"].i;
		m_iExp = json["m6"].i;
		m_iItemCount = json["m7"].i;
		m_nAquaFishUID = json["m8"].l;
		m_nItemUID = json["m9"].l;
		m_bContestTimeover = json["m10"].b;
		m_bNewMail = json["m11"].b;
		m_iItemUpgrade = json["m12"].i;
		m_strItemAttr = json["m13"].str;
		// If m14 is not an array, the list is untouched. Otherwise, object elements are appended
		// to the existing contents without clearing them first, and non-object elements are
		// skipped with an optional log.
		if (json["m14"].type==JSONObject.Type.ARRAY)
		{
			var jarr = json["m14"];
			foreach( var iter in jarr.list)
			{
				if (iter.type != JSONObject.Type.OBJECT)
				{
					if (D.L) { UnityEngine.Debug.LogError("json is not object," + iter.type); }
					continue;
				}
				var n = new EquipSocketItemInfo();
				n.Read(iter);
				m_listSocketItemInfo.Add(n);
			}
		}
		m_iRewardAction = json["m15"].i;
		// Same pattern as m14, for drop items: a missing or non-array value leaves the list as it
		// was.
		if (json["m16"].type==JSONObject.Type.ARRAY)
		{
			var jarr = json["m16"];
			foreach( var iter in jarr.list)
			{
				if (iter.type != JSONObject.Type.OBJECT)
				{
					if (D.L) { UnityEngine.Debug.LogError("json is not object," + iter.type); }
					continue;
				}
				var n = new FishingItem();
				n.Read(iter);
				m_listDropItems.Add(n);
			}
		}
		// Live bait uses the same FishingItem type as drop items but fills its own separate list
		// from key m17.
		if (json["m17"].type==JSONObject.Type.ARRAY)
		{
			var jarr = json["m17"];
			foreach( var iter in jarr.list)
			{
				if (iter.type != JSONObject.Type.OBJECT)
				{
					if (D.L) { UnityEngine.Debug.LogError("json is not object," + iter.type); }
					continue;
				}
				var n = new FishingItem();
				n.Read(iter);
				m_listLiveBait.Add(n);
			}
		}
		m_bChangeLevel = json["m18"].b;
		// Rank entries are appended in array order; a non-object element is skipped rather than
		// stopping the loop.
		if (json["m19"].type==JSONObject.Type.ARRAY)
		{
			var jarr = json["m19"];
			foreach( var iter in jarr.list)
			{
				if (iter.type != JSONObject.Type.OBJECT)
				{
					if (D.L) { UnityEngine.Debug.LogError("json is not object," + iter.type); }
					continue;
				}
				var n = new FishingContestV2RankData();
				n.Read(iter);
				m_listContestRankData.Add(n);
			}
		}
		// Passes json["m20"] straight to the nested object's Read, without the array or object
		// type check used for the lists.
		m_myContestRankData.Read(json["m20"]);
		m_bNewMailPearl = json["m21"].b;
	}
}
