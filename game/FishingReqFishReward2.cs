///////////////////////////////////////////////////////
// Request
public class FishingReqFishReward2 : BProtocolBase
{
	/// <summary>
	/// Request ID 144; the matching response class uses 145. PacketID returns this value, so the
	/// base class can identify the packet without knowing the concrete type.
	/// </summary>
	public static ushort PACKET_ID { get { return 144; } }
	/// <summary>
	/// Each read of this property builds a new, empty response object rather than returning a
	/// shared one, so a caller that needs the result later must keep its own reference.
	/// </summary>
	public FishingResFishReward2 NewRes { get { return new FishingResFishReward2(); } }
	/// <summary>
	/// Callback signature for code that handles the reply to this request; it receives the response
	/// as an object of the paired response class.
	/// </summary>
	public delegate void ResFunc(FishingResFishReward2 res);
	
	/// <summary>
	/// Each scalar lives in a wrapper object and is reached only through that wrapper's val member.
	/// Adding a field means touching the constructor, the property list, Set, SetCrypt, both binary
	/// methods and both JSON methods, keeping the same tag number in all of them.
	/// </summary>
	private BCryptInt __iLevel ;
	private BCryptFloat __fFightingTime ;
	private BCryptString __strFishID ;
	private BCryptFloat __fFishLength ;
	private BCryptInt __iAddGold ;
	private BCryptString __strAddItemID ;
	private BCryptInt __iAddExp ;
	private BCryptInt __iAddCash ;
	private BCryptFloat __fFishPoint ;
	private BCryptString __strMapID ;
	private BCryptString __strContestID ;
	private BCryptString __strAquariumID ;
	private BCryptInt __iAquariumMaxSize ;
	private BCryptBool __bStampBoss ;
	private BCryptBool __bStampSpecial ;
	private BCryptBool __bStampBigFish ;
	private BCryptBool __bStampNewRecord ;
	private BCryptBool __bStampNewFish ;
	private BCryptBool __bBoosterGold ;
	private BCryptInt __iFishGrade ;
	private BCryptBool __bMissionFish ;
	/// <summary>
	/// The consumable entries are the only collection in this request and travel as a list of
	/// ConsumableInfo objects under tag 22.
	/// </summary>
	private BCryptList<ConsumableInfo> __listConsumableItem ;
	private BCryptInt __iItemLeftSlot ;
	/// <summary>
	/// A field of the same name also exists in the response, at tag 15 there rather than 24 here;
	/// tag numbers are assigned per class, not shared between request and response.
	/// </summary>
	private BCryptInt __iRewardAction ;
	private BCryptBool __bFacebookShare ;

	/// <summary>
	/// Every wrapper, including the list, is created here. Properties, Set, SetCrypt and Write can
	/// therefore run on a fresh instance without null checks.
	/// </summary>
	public FishingReqFishReward2()
	{
		__iLevel  = new BCryptInt();
		__fFightingTime  = new BCryptFloat();
		__strFishID  = new BCryptString();
		__fFishLength  = new BCryptFloat();
		__iAddGold  = new BCryptInt();
		__strAddItemID  = new BCryptString();
		__iAddExp  = new BCryptInt();
		__iAddCash  = new BCryptInt();
		__fFishPoint  = new BCryptFloat();
		__strMapID  = new BCryptString();
		__strContestID  = new BCryptString();
		__strAquariumID  = new BCryptString();
		__iAquariumMaxSize  = new BCryptInt();
		__bStampBoss  = new BCryptBool();
		__bStampSpecial  = new BCryptBool();
		__bStampBigFish  = new BCryptBool();
		__bStampNewRecord  = new BCryptBool();
		__bStampNewFish  = new BCryptBool();
		__bBoosterGold  = new BCryptBool();
		__iFishGrade  = new BCryptInt();
		__bMissionFish  = new BCryptBool();
		__listConsumableItem  = new BCryptList<ConsumableInfo>();
		__iItemLeftSlot  = new BCryptInt();
		__iRewardAction  = new BCryptInt();
		__bFacebookShare  = new BCryptBool();

	}
	/// <summary>
	/// Each property forwards straight to its wrapper's val, so assigning through the property and
	/// assigning the wrapper inside Set reach the same storage.
	/// </summary>
	public int m_iLevel { set{ __iLevel.val = value; } get{ return __iLevel.val; } }
	public float m_fFightingTime { set{ __fFightingTime.val = value; } get{ return __fFightingTime.val; } }
	public string m_strFishID { set{ __strFishID.val = value; } get{ return __strFishID.val; } }
	public float m_fFishLength { set{ __fFishLength.val = value; } get{ return __fFishLength.val; } }
	public int m_iAddGold { set{ __iAddGold.val = value; } get{ return __iAddGold.val; } }
	public string m_strAddItemID { set{ __strAddItemID.val = value; } get{ return __strAddItemID.val; } }
	public int m_iAddExp { set{ __iAddExp.val = value; } get{ return __iAddExp.val; } }
	public int m_iAddCash { set{ __iAddCash.val = value; } get{ return __iAddCash.val; } }
	public float m_fFishPoint { set{ __fFishPoint.val = value; } get{ return __fFishPoint.val; } }
	public string m_strMapID { set{ __strMapID.val = value; } get{ return __strMapID.val; } }
	public string m_strContestID { set{ __strContestID.val = value; } get{ return __strContestID.val; } }
	public string m_strAquariumID { set{ __strAquariumID.val = value; } get{ return __strAquariumID.val; } }
	public int m_iAquariumMaxSize { set{ __iAquariumMaxSize.val = value; } get{ return __iAquariumMaxSize.val; } }
	public bool m_bStampBoss { set{ __bStampBoss.val = value; } get{ return __bStampBoss.val; } }
	public bool m_bStampSpecial { set{ __bStampSpecial.val = value; } get{ return __bStampSpecial.val; } }
	public bool m_bStampBigFish { set{ __bStampBigFish.val = value; } get{ return __bStampBigFish.val; } }
	public bool m_bStampNewRecord { set{ __bStampNewRecord.val = value; } get{ return __bStampNewRecord.val; } }
	public bool m_bStampNewFish { set{ __bStampNewFish.val = value; } get{ return __bStampNewFish.val; } }
	public bool m_bBoosterGold { set{ __bBoosterGold.val = value; } get{ return __bBoosterGold.val; } }
	public int m_iFishGrade { set{ __iFishGrade.val = value; } get{ return __iFishGrade.val; } }
	public bool m_bMissionFish { set{ __bMissionFish.val = value; } get{ return __bMissionFish.val; } }
	/// <summary>
	/// Getter only: the list instance is fixed for the object's lifetime, so callers change its
	/// contents rather than replace it.
	/// </summary>
	public BCryptList<ConsumableInfo> m_listConsumableItem { get{ return __listConsumableItem; } }
	public int m_iItemLeftSlot { set{ __iItemLeftSlot.val = value; } get{ return __iItemLeftSlot.val; } }
	public int m_iRewardAction { set{ __iRewardAction.val = value; } get{ return __iRewardAction.val; } }
	public bool m_bFacebookShare { set{ __bFacebookShare.val = value; } get{ return __bFacebookShare.val; } }

	public override ushort PacketID() { return PACKET_ID; }


	/// <summary>
	/// Copies each value from v into this object's existing wrappers instead of swapping wrapper
	/// references; the list is copied through its own Set rather than by assignment.
	/// </summary>
	public void Set(FishingReqFishReward2 v)
	{
		__iLevel.val = v.m_iLevel  ;
		__fFightingTime.val = v.m_fFightingTime  ;
		__strFishID.val = v.m_strFishID  ;
		__fFishLength.val = v.m_fFishLength  ;
		__iAddGold.val = v.m_iAddGold  ;
		__strAddItemID.val = v.m_strAddItemID  ;
		__iAddExp.val = v.m_iAddExp  ;
		__iAddCash.val = v.m_iAddCash  ;
		__fFishPoint.val = v.m_fFishPoint  ;
		__strMapID.val = v.m_strMapID  ;
		__strContestID.val = v.m_strContestID  ;
		__strAquariumID.val = v.m_strAquariumID  ;
		__iAquariumMaxSize.val = v.m_iAquariumMaxSize  ;
		__bStampBoss.val = v.m_bStampBoss  ;
		__bStampSpecial.val = v.m_bStampSpecial  ;
		__bStampBigFish.val = v.m_bStampBigFish  ;
		__bStampNewRecord.val = v.m_bStampNewRecord  ;
		__bStampNewFish.val = v.m_bStampNewFish  ;
		__bBoosterGold.val = v.m_bBoosterGold  ;
		__iFishGrade.val = v.m_iFishGrade  ;
		__bMissionFish.val = v.m_bMissionFish  ;
		__listConsumableItem.Set(v.m_listConsumableItem);
		__iItemLeftSlot.val = v.m_iItemLeftSlot  ;
		__iRewardAction.val = v.m_iRewardAction  ;
		__bFacebookShare.val = v.m_bFacebookShare  ;
		// Runs only after every value is in place, so each wrapper is processed with its new
		// value. When IsCrypt is false, the wrappers keep exactly what was just assigned.
		if (IsCrypt)
		{
			SetCrypt();
		}

	}

	/// <summary>
	/// Calls the base first and then each of the 25 wrappers, the list included. A field left out
	/// here would be skipped whenever Set or another caller invokes SetCrypt.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iLevel.SetCrypt();
		__fFightingTime.SetCrypt();
		__strFishID.SetCrypt();
		__fFishLength.SetCrypt();
		__iAddGold.SetCrypt();
		__strAddItemID.SetCrypt();
		__iAddExp.SetCrypt();
		__iAddCash.SetCrypt();
		__fFishPoint.SetCrypt();
		__strMapID.SetCrypt();
		__strContestID.SetCrypt();
		__strAquariumID.SetCrypt();
		__iAquariumMaxSize.SetCrypt();
		__bStampBoss.SetCrypt();
		__bStampSpecial.SetCrypt();
		__bStampBigFish.SetCrypt();
		__bStampNewRecord.SetCrypt();
		__bStampNewFish.SetCrypt();
		__bBoosterGold.SetCrypt();
		__iFishGrade.SetCrypt();
		__bMissionFish.SetCrypt();
		__listConsumableItem.SetCrypt();
		__iItemLeftSlot.SetCrypt();
		__iRewardAction.SetCrypt();
		__bFacebookShare.SetCrypt();
	}


	/// <summary>
	/// Writes the fields in tag order 1 to 25 and stops at the first write that reports failure,
	/// returning false without attempting any later field. The tags must match Read exactly; for
	/// example, the consumable list is tag 22, between the mission flag at 21 and the slot count at
	/// 23.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__iLevel					, 1))
		{
			return false;
		}
		if(!s.Write(__fFightingTime					, 2))
		{
			return false;
		}
		if(!s.Write(__strFishID					, 3))
		{
			return false;
		}
		if(!s.Write(__fFishLength					, 4))
		{
			return false;
		}
		if(!s.Write(__iAddGold					, 5))
		{
			return false;
		}
		if(!s.Write(__strAddItemID					, 6))
		{
			return false;
		}
		if(!s.Write(__iAddExp					, 7))
		{
			return false;
		}
		if(!s.Write(__iAddCash					, 8))
		{
			return false;
		}
		if(!s.Write(__fFishPoint					, 9))
		{
			return false;
		}
		if(!s.Write(__strMapID					, 10))
		{
			return false;
		}
		if(!s.Write(__strContestID					, 11))
		{
			return false;
		}
		if(!s.Write(__strAquariumID					, 12))
		{
			return false;
		}
		if(!s.Write(__iAquariumMaxSize					, 13))
		{
			return false;
		}
		if(!s.Write(__bStampBoss					, 14))
		{
			return false;
		}
		if(!s.Write(__bStampSpecial					, 15))
		{
			return false;
		}
		if(!s.Write(__bStampBigFish					, 16))
		{
			return false;
		}
		if(!s.Write(__bStampNewRecord					, 17))
		{
			return false;
		}
		if(!s.Write(__bStampNewFish					, 18))
		{
			return false;
		}
		if(!s.Write(__bBoosterGold					, 19))
		{
			return false;
		}
		if(!s.Write(__iFishGrade					, 20))
		{
			return false;
		}
		if(!s.Write(__bMissionFish					, 21))
		{
			return false;
		}
		// The list goes through WriteArray and is passed via its property, while each scalar
		// passes its wrapper directly to Write.
		if(!s.WriteArray<ConsumableInfo>(m_listConsumableItem, 22))
		{
			return false;
		}
		if(!s.Write(__iItemLeftSlot					, 23))
		{
			return false;
		}
		if(!s.Write(__iRewardAction					, 24))
		{
			return false;
		}
		if(!s.Write(__bFacebookShare					, 25))
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Mirrors Write with the same tags in the same order. A false return means the fields after
	/// the failing tag were not read and keep whatever values they held before.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if(!s.Read(__iLevel					, 1))
		{
			return false;
		}
		if(!s.Read(__fFightingTime					, 2))
		{
			return false;
		}
		if(!s.Read(__strFishID					, 3))
		{
			return false;
		}
		if(!s.Read(__fFishLength					, 4))
		{
			return false;
		}
		if(!s.Read(__iAddGold					, 5))
		{
			return false;
		}
		if(!s.Read(__strAddItemID					, 6))
		{
			return false;
		}
		if(!s.Read(__iAddExp					, 7))
		{
			return false;
		}
		if(!s.Read(__iAddCash					, 8))
		{
			return false;
		}
		if(!s.Read(__fFishPoint					, 9))
		{
			return false;
		}
		if(!s.Read(__strMapID					, 10))
		{
			return false;
		}
		if(!s.Read(__strContestID					, 11))
		{
			return false;
		}
		if(!s.Read(__strAquariumID					, 12))
		{
			return false;
		}
		if(!s.Read(__iAquariumMaxSize					, 13))
		{
			return false;
		}
		if(!s.Read(__bStampBoss					, 14))
		{
			return false;
		}
		if(!s.Read(__bStampSpecial					, 15))
		{
			return false;
		}
		if(!s.Read(__bStampBigFish					, 16))
		{
			return false;
		}
		if(!s.Read(__bStampNewRecord					, 17))
		{
			return false;
		}
		if(!s.Read(__bStampNewFish					, 18))
		{
			return false;
		}
		if(!s.Read(__bBoosterGold					, 19))
		{
			return false;
		}
		if(!s.Read(__iFishGrade					, 20))
		{
			return false;
		}
		if(!s.Read(__bMissionFish					, 21))
		{
			return false;
		}
		// Reads into the existing list instance, since the property has no setter to replace it.
		if(!s.ReadArray<ConsumableInfo>(m_listConsumableItem, 22))
		{
			return false;
		}
		if(!s.Read(__iItemLeftSlot					, 23))
		{
			return false;
		}
		if(!s.Read(__iRewardAction					, 24))
		{
			return false;
		}
		if(!s.Read(__bFacebookShare					, 25))
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Each JSON key is the letter m followed by the binary tag number, so m22 here matches tag 22
	/// in Write and Read. The list becomes a JSON array holding one object per entry, each filled
	/// by that entry's own Write.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iLevel);
		json.SetField("m2", m_fFightingTime);
		json.SetField("m3", m_strFishID);
		json.SetField("m4", m_fFishLength);
		json.SetField("m5", m_iAddGold);
		json.SetField("m6", m_strAddItemID);
		json.SetField("m7", m_iAddExp);
		json.SetField("m8", m_iAddCash);
		json.SetField("m9", m_fFishPoint);
		json.SetField("m10", m_strMapID);
		json.SetField("m11", m_strContestID);
		json.SetField("m12", m_strAquariumID);
		json.SetField("m13", m_iAquariumMaxSize);
		json.SetField("m14", m_bStampBoss);
		json.SetField("m15", m_bStampSpecial);
		json.SetField("m16", m_bStampBigFish);
		json.SetField("m17", m_bStampNewRecord);
		json.SetField("m18", m_bStampNewFish);
		json.SetField("m19", m_bBoosterGold);
		json.SetField("m20", m_iFishGrade);
		json.SetField("m21", m_bMissionFish);
		{
			var jarr = JSONObject.arr;
			foreach(var iter in m_listConsumableItem)
			{
				var jobj = JSONObject.obj;
				iter.Write(jobj);
				jarr.Add(jobj);
			}
			json.SetField("m22", jarr);
		}
		json.SetField("m23", m_iItemLeftSlot);
		json.SetField("m24", m_iRewardAction);
		json.SetField("m25", m_bFacebookShare);
	}
	
	/// <summary>
	/// Assigns through the public properties, so values land in the wrappers just as a caller's
	/// assignments would. The keys must use the same numbering as the JSON Write above.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_iLevel = json["m1"].i;
		m_fFightingTime = json["m2"].f;
		m_strFishID = json["m3"].str;
		m_fFishLength = json["m4"].f;
		m_iAddGold = json["m5"].i;
		m_strAddItemID = json["m6"].str;
		m_iAddExp = json["m7"].i;
		m_iAddCash = json["m8"].i;
		m_fFishPoint = json["m9"].f;
		m_strMapID = json["m10"].str;
		m_strContestID = json["m11"].str;
		m_strAquariumID = json["m12"].str;
		m_iAquariumMaxSize = json["m13"].i;
		m_bStampBoss = json["m14"].b;
		m_bStampSpecial = json["m15"].b;
		m_bStampBigFish = json["m16"].b;
		m_bStampNewRecord = json["m17"].b;
		m_bStampNewFish = json["m18"].b;
		m_bBoosterGold = json["m19"].b;
		m_iFishGrade = json["m20"].i;
		m_bMissionFish = json["m21"].b;
		// If m22 is not an array, the list is left as it was. If it is an array, entries are
		// appended to whatever the list already holds, because nothing here clears it first.
		if (json["m22"].type==JSONObject.Type.ARRAY)
		{
			var jarr = json["m22"];
			foreach( var iter in jarr.list)
			{
				// Elements that are not JSON objects are skipped. For an array holding two objects
				// and one number, two entries are added. The error is logged only when D.L is
				// true.
				if (iter.type != JSONObject.Type.OBJECT)
				{
					if (D.L) { UnityEngine.Debug.LogError("json is not object," + iter.type); }
					continue;
				}
				// Each element gets a new ConsumableInfo that fills itself from the JSON object
				// before being appended.
				var n = new ConsumableInfo();
				n.Read(iter);
				m_listConsumableItem.Add(n);
			}
		}
		// These fields are read whether or not m22 was present or well formed.
		m_iItemLeftSlot = json["m23"].i;
		m_iRewardAction = json["m24"].i;
		m_bFacebookShare = json["m25"].b;
	}
}
