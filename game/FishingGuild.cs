/*
 * Holds one guild's data as a protocol object and moves it between the binary protocol stream,
 * JSON, another FishingGuild instance and the per-field SetCrypt step. Every field sits in a
 * BCrypt wrapper or BCryptList created in the constructor, and the public m_ properties read and
 * write the wrapper's val. Each field has a numeric tag, noted beside it, used both as the stream
 * tag and, with an "m" prefix, as the JSON key, so all four serialization methods must agree on
 * it. Scalars are handled directly, while the five lists are handled element by element through
 * each element type's own Read and Write.
 */
using UnityEngine;
public class FishingGuild : BProtocolBase
{
	/// <summary>
	/// Tags 4, 10, 15 and 23 have no field in this class and are skipped by every serialization
	/// method, so a tag number has to match across Write, Read and both JSON methods.
	/// </summary>
	private BCryptInt64 __nGuildUID; // m1
	private BCryptString __strName; // m2
	private BCryptString __strInfo; // m3
	private BCryptString __strIcon; // m5
	private BCryptInt __iLanguageCode; // m6
	private BCryptInt __iRule; // m7
	private BCryptInt __iZone; // m8
	private BCryptBool __bPrivate; // m9
	private BCryptString __strCreateDate; // m11
	private BCryptInt __iLevel; // m12
	private BCryptInt64 __nExp; // m13
	private BCryptInt64 __nGold; // m14
	private BCryptInt __iMemberCount; // m16
	/// <summary>
	/// List fields get getter-only properties, so callers can change their contents but cannot swap
	/// in another list; Set and both Read methods fill these same instances.
	/// </summary>
	private BCryptList<FishingGuildMember> __listMember; // m17
	private BCryptInt __iUnlockLevel; // m18
	private BCryptList<FishingGuildBuff> __listBuff; // m19
	/// <summary>
	/// These three lists share the FishingGuildLogInfo element type and are told apart only by
	/// their tags, 20, 21 and 22.
	/// </summary>
	private BCryptList<FishingGuildLogInfo> __listGuildLogInfoAll; // m20
	private BCryptList<FishingGuildLogInfo> __listGuildLogInfoStorage; // m21
	private BCryptList<FishingGuildLogInfo> __listGuildLogInfoNormal; // m22
	private BCryptInt __iWin; // m24
	private BCryptInt __iDraw; // m25
	private BCryptInt __iLose; // m26
	private BCryptInt __iRank; // m27
	private BCryptInt __iLeague; // m28
	private BCryptInt __iGroup; // m29
	private BCryptList<FishingString> __listIconBought; // m30
	private BCryptInt __iJoinFree; // m31
	
	/// <summary>
	/// Every wrapper and list is created here, so no field is null after construction and the
	/// properties, Set, SetCrypt and Write can use them without null checks.
	/// </summary>
	public FishingGuild()
	{
		__nGuildUID = new BCryptInt64();
		__strName = new BCryptString();
		__strInfo = new BCryptString();
		__strIcon = new BCryptString();
		__iLanguageCode = new BCryptInt();
		__iRule = new BCryptInt();
		__iZone = new BCryptInt();
		__bPrivate = new BCryptBool();
		__strCreateDate = new BCryptString();
		__iLevel = new BCryptInt();
		__nExp = new BCryptInt64();
		__nGold = new BCryptInt64();
		__iMemberCount = new BCryptInt();
		__listMember = new BCryptList<FishingGuildMember>();
		__iUnlockLevel = new BCryptInt();
		__listBuff = new BCryptList<FishingGuildBuff>();
		__listGuildLogInfoAll = new BCryptList<FishingGuildLogInfo>();
		__listGuildLogInfoStorage = new BCryptList<FishingGuildLogInfo>();
		__listGuildLogInfoNormal = new BCryptList<FishingGuildLogInfo>();
		__iWin = new BCryptInt();
		__iDraw = new BCryptInt();
		__iLose = new BCryptInt();
		__iRank = new BCryptInt();
		__iLeague = new BCryptInt();
		__iGroup = new BCryptInt();
		__listIconBought = new BCryptList<FishingString>();
		__iJoinFree = new BCryptInt();
	}

	/// <summary>
	/// Scalar properties do no checking or conversion of their own; get and set both go straight
	/// through the wrapper's val.
	/// </summary>
	public long m_nGuildUID
	{
		get{ return __nGuildUID.val; }
		set{ __nGuildUID.val = value; }
	}
	
	public string m_strName
	{
		get{ return __strName.val; }
		set{ __strName.val = value; }
	}
	
	public string m_strInfo
	{
		get{ return __strInfo.val; }
		set{ __strInfo.val = value; }
	}
	
	public string m_strIcon
	{
		get{ return __strIcon.val; }
		set{ __strIcon.val = value; }
	}
	
	public int m_iLanguageCode
	{
		get{ return __iLanguageCode.val; }
		set{ __iLanguageCode.val = value; }
	}
	
	public int m_iRule
	{
		get{ return __iRule.val; }
		set{ __iRule.val = value; }
	}
	
	public int m_iZone
	{
		get{ return __iZone.val; }
		set{ __iZone.val = value; }
	}
	
	public bool m_bPrivate
	{
		get{ return __bPrivate.val; }
		set{ __bPrivate.val = value; }
	}
	
	public string m_strCreateDate
	{
		get{ return __strCreateDate.val; }
		set{ __strCreateDate.val = value; }
	}
	
	public int m_iLevel
	{
		get{ return __iLevel.val; }
		set{ __iLevel.val = value; }
	}
	
	public long m_nExp
	{
		get{ return __nExp.val; }
		set{ __nExp.val = value; }
	}
	
	public long m_nGold
	{
		get{ return __nGold.val; }
		set{ __nGold.val = value; }
	}
	
	public int m_iMemberCount
	{
		get{ return __iMemberCount.val; }
		set{ __iMemberCount.val = value; }
	}
	
	public BCryptList<FishingGuildMember> m_listMember
	{
		get
		{
			return __listMember;
		}
	}
	
	public int m_iUnlockLevel
	{
		get{ return __iUnlockLevel.val; }
		set{ __iUnlockLevel.val = value; }
	}
	
	public BCryptList<FishingGuildBuff> m_listBuff
	{
		get
		{
			return __listBuff;
		}
	}
	
	public BCryptList<FishingGuildLogInfo> m_listGuildLogInfoAll
	{
		get
		{
			return __listGuildLogInfoAll;
		}
	}
	
	public BCryptList<FishingGuildLogInfo> m_listGuildLogInfoStorage
	{
		get
		{
			return __listGuildLogInfoStorage;
		}
	}
	
	public BCryptList<FishingGuildLogInfo> m_listGuildLogInfoNormal
	{
		get
		{
			return __listGuildLogInfoNormal;
		}
	}
	
	public int m_iWin
	{
		get{ return __iWin.val; }
		set{ __iWin.val = value; }
	}
	
	public int m_iDraw
	{
		get{ return __iDraw.val; }
		set{ __iDraw.val = value; }
	}
	
	public int m_iLose
	{
		get{ return __iLose.val; }
		set{ __iLose.val = value; }
	}
	
	public int m_iRank
	{
		get{ return __iRank.val; }
		set{ __iRank.val = value; }
	}
	
	public int m_iLeague
	{
		get{ return __iLeague.val; }
		set{ __iLeague.val = value; }
	}
	
	public int m_iGroup
	{
		get{ return __iGroup.val; }
		set{ __iGroup.val = value; }
	}
	
	public BCryptList<FishingString> m_listIconBought
	{
		get
		{
			return __listIconBought;
		}
	}
	
	public int m_iJoinFree
	{
		get{ return __iJoinFree.val; }
		set{ __iJoinFree.val = value; }
	}
	

	/// <summary>
	/// Returns 0, the same value FishingGuildInvite and FishingGuildMember return;
	/// FishingGuildInvite carries this class as a nested field through WriteClass and ReadClass.
	/// </summary>
	public override ushort PacketID()
	{
		return 0;
	}
	
	/// <summary>
	/// Copies every field from v, scalars through val and lists through BCryptList.Set; v must not
	/// be null, since its properties are read without a check.
	/// </summary>
	public void Set(FishingGuild v)
	{
		__nGuildUID.val = v.m_nGuildUID;
		__strName.val = v.m_strName;
		__strInfo.val = v.m_strInfo;
		__strIcon.val = v.m_strIcon;
		__iLanguageCode.val = v.m_iLanguageCode;
		__iRule.val = v.m_iRule;
		__iZone.val = v.m_iZone;
		__bPrivate.val = v.m_bPrivate;
		__strCreateDate.val = v.m_strCreateDate;
		__iLevel.val = v.m_iLevel;
		__nExp.val = v.m_nExp;
		__nGold.val = v.m_nGold;
		__iMemberCount.val = v.m_iMemberCount;
		__listMember.Set(v.m_listMember);
		__iUnlockLevel.val = v.m_iUnlockLevel;
		__listBuff.Set(v.m_listBuff);
		__listGuildLogInfoAll.Set(v.m_listGuildLogInfoAll);
		__listGuildLogInfoStorage.Set(v.m_listGuildLogInfoStorage);
		__listGuildLogInfoNormal.Set(v.m_listGuildLogInfoNormal);
		__iWin.val = v.m_iWin;
		__iDraw.val = v.m_iDraw;
		__iLose.val = v.m_iLose;
		__iRank.val = v.m_iRank;
		__iLeague.val = v.m_iLeague;
		__iGroup.val = v.m_iGroup;
		__listIconBought.Set(v.m_listIconBought);
		__iJoinFree.val = v.m_iJoinFree;
		
		// SetCrypt runs only when the inherited IsCrypt flag is set, and only after every field
		// has been assigned, so it sees the fully copied state rather than a partly copied one.
		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	
	/// <summary>
	/// Calls the base SetCrypt first, then SetCrypt on each wrapper and list in declaration order;
	/// a field added to the class without a line here is left out of this step.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		__nGuildUID.SetCrypt();
		__strName.SetCrypt();
		__strInfo.SetCrypt();
		__strIcon.SetCrypt();
		__iLanguageCode.SetCrypt();
		__iRule.SetCrypt();
		__iZone.SetCrypt();
		__bPrivate.SetCrypt();
		__strCreateDate.SetCrypt();
		__iLevel.SetCrypt();
		__nExp.SetCrypt();
		__nGold.SetCrypt();
		__iMemberCount.SetCrypt();
		__listMember.SetCrypt();
		__iUnlockLevel.SetCrypt();
		__listBuff.SetCrypt();
		__listGuildLogInfoAll.SetCrypt();
		__listGuildLogInfoStorage.SetCrypt();
		__listGuildLogInfoNormal.SetCrypt();
		__iWin.SetCrypt();
		__iDraw.SetCrypt();
		__iLose.SetCrypt();
		__iRank.SetCrypt();
		__iLeague.SetCrypt();
		__iGroup.SetCrypt();
		__listIconBought.SetCrypt();
		__iJoinFree.SetCrypt();
	}

	/// <summary>
	/// Writes the fields in ascending tag order, scalars with Write and lists with WriteArray, and
	/// returns false at the first call that fails, so no later field is written; true means all 27
	/// fields were written.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__nGuildUID, 1))
		{
			return false;
		}
		if(!s.Write(__strName, 2))
		{
			return false;
		}
		if(!s.Write(__strInfo, 3))
		{
			return false;
		}
		if(!s.Write(__strIcon, 5))
		{
			return false;
		}
		if(!s.Write(__iLanguageCode, 6))
		{
			return false;
		}
		if(!s.Write(__iRule, 7))
		{
			return false;
		}
		if(!s.Write(__iZone, 8))
		{
			return false;
		}
		if(!s.Write(__bPrivate, 9))
		{
			return false;
		}
		if(!s.Write(__strCreateDate, 11))
		{
			return false;
		}
		if(!s.Write(__iLevel, 12))
		{
			return false;
		}
		if(!s.Write(__nExp, 13))
		{
			return false;
		}
		if(!s.Write(__nGold, 14))
		{
			return false;
		}
		if(!s.Write(__iMemberCount, 16))
		{
			return false;
		}
		// Lists are passed through their public properties, which return the same instances as the
		// private fields.
		if(!s.WriteArray(m_listMember, 17))
		{
			return false;
		}
		if(!s.Write(__iUnlockLevel, 18))
		{
			return false;
		}
		if(!s.WriteArray(m_listBuff, 19))
		{
			return false;
		}
		if(!s.WriteArray(m_listGuildLogInfoAll, 20))
		{
			return false;
		}
		if(!s.WriteArray(m_listGuildLogInfoStorage, 21))
		{
			return false;
		}
		if(!s.WriteArray(m_listGuildLogInfoNormal, 22))
		{
			return false;
		}
		if(!s.Write(__iWin, 24))
		{
			return false;
		}
		if(!s.Write(__iDraw, 25))
		{
			return false;
		}
		if(!s.Write(__iLose, 26))
		{
			return false;
		}
		if(!s.Write(__iRank, 27))
		{
			return false;
		}
		if(!s.Write(__iLeague, 28))
		{
			return false;
		}
		if(!s.Write(__iGroup, 29))
		{
			return false;
		}
		if(!s.WriteArray(m_listIconBought, 30))
		{
			return false;
		}
		if(!s.Write(__iJoinFree, 31))
		{
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// Reads the same tags in the same order as the stream Write, so the two must change together;
	/// on a false return, fields after the failing one are not touched by this call.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if(!s.Read(__nGuildUID,	1))
		{
			return false;
		}
		if(!s.Read(__strName,	2))
		{
			return false;
		}
		if(!s.Read(__strInfo,	3))
		{
			return false;
		}
		if(!s.Read(__strIcon,	5))
		{
			return false;
		}
		if(!s.Read(__iLanguageCode,	6))
		{
			return false;
		}
		if(!s.Read(__iRule,	7))
		{
			return false;
		}
		if(!s.Read(__iZone,	8))
		{
			return false;
		}
		if(!s.Read(__bPrivate,	9))
		{
			return false;
		}
		if(!s.Read(__strCreateDate,	11))
		{
			return false;
		}
		if(!s.Read(__iLevel,	12))
		{
			return false;
		}
		if(!s.Read(__nExp,	13))
		{
			return false;
		}
		if(!s.Read(__nGold,	14))
		{
			return false;
		}
		if(!s.Read(__iMemberCount,	16))
		{
			return false;
		}
		// ReadArray is given the element type explicitly, and it has to match the list's own
		// element type.
		if(!s.ReadArray<FishingGuildMember>(m_listMember,	17))
		{
			return false;
		}
		if(!s.Read(__iUnlockLevel,	18))
		{
			return false;
		}
		if(!s.ReadArray<FishingGuildBuff>(m_listBuff,	19))
		{
			return false;
		}
		if(!s.ReadArray<FishingGuildLogInfo>(m_listGuildLogInfoAll,	20))
		{
			return false;
		}
		if(!s.ReadArray<FishingGuildLogInfo>(m_listGuildLogInfoStorage,	21))
		{
			return false;
		}
		if(!s.ReadArray<FishingGuildLogInfo>(m_listGuildLogInfoNormal,	22))
		{
			return false;
		}
		if(!s.Read(__iWin,	24))
		{
			return false;
		}
		if(!s.Read(__iDraw,	25))
		{
			return false;
		}
		if(!s.Read(__iLose,	26))
		{
			return false;
		}
		if(!s.Read(__iRank,	27))
		{
			return false;
		}
		if(!s.Read(__iLeague,	28))
		{
			return false;
		}
		if(!s.Read(__iGroup,	29))
		{
			return false;
		}
		if(!s.ReadArray<FishingString>(m_listIconBought,	30))
		{
			return false;
		}
		if(!s.Read(__iJoinFree,	31))
		{
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// Builds the JSON with the key "m" plus each field's tag, so tag 13 gives "m13" for m_nExp.
	/// Each list becomes a JSON array holding one object per element, filled by that element's own
	/// Write, so an empty list still produces its key with an empty array.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nGuildUID);
		json.SetField("m2", m_strName);
		json.SetField("m3", m_strInfo);
		json.SetField("m5", m_strIcon);
		json.SetField("m6", m_iLanguageCode);
		json.SetField("m7", m_iRule);
		json.SetField("m8", m_iZone);
		json.SetField("m9", m_bPrivate);
		json.SetField("m11", m_strCreateDate);
		json.SetField("m12", m_iLevel);
		json.SetField("m13", m_nExp);
		json.SetField("m14", m_nGold);
		json.SetField("m16", m_iMemberCount);
		
		// The same array-building pattern repeats for m19, m20, m21, m22 and m30, with only the
		// element type and source list changing.
		JSONObject m17 = JSONObject.arr;
		foreach (FishingGuildMember obj17 in m_listMember)
		{
			JSONObject jsonobj17 = JSONObject.obj;
			obj17.Write(jsonobj17);
			m17.Add(jsonobj17);
		}
		json.SetField("m17", m17);
		
		json.SetField("m18", m_iUnlockLevel);
		
		JSONObject m19 = JSONObject.arr;
		foreach (FishingGuildBuff obj19 in m_listBuff)
		{
			JSONObject jsonobj19 = JSONObject.obj;
			obj19.Write(jsonobj19);
			m19.Add(jsonobj19);
		}
		json.SetField("m19", m19);
		
		JSONObject m20 = JSONObject.arr;
		foreach (FishingGuildLogInfo obj20 in m_listGuildLogInfoAll)
		{
			JSONObject jsonobj20 = JSONObject.obj;
			obj20.Write(jsonobj20);
			m20.Add(jsonobj20);
		}
		json.SetField("m20", m20);
		
		JSONObject m21 = JSONObject.arr;
		foreach (FishingGuildLogInfo obj21 in m_listGuildLogInfoStorage)
		{
			JSONObject jsonobj21 = JSONObject.obj;
			obj21.Write(jsonobj21);
			m21.Add(jsonobj21);
		}
		json.SetField("m21", m21);
		
		JSONObject m22 = JSONObject.arr;
		foreach (FishingGuildLogInfo obj22 in m_listGuildLogInfoNormal)
		{
			JSONObject jsonobj22 = JSONObject.obj;
			obj22.Write(jsonobj22);
			m22.Add(jsonobj22);
		}
		json.SetField("m22", m22);
		
		json.SetField("m24", m_iWin);
		json.SetField("m25", m_iDraw);
		json.SetField("m26", m_iLose);
		json.SetField("m27", m_iRank);
		json.SetField("m28", m_iLeague);
		json.SetField("m29", m_iGroup);
		
		JSONObject m30 = JSONObject.arr;
		foreach (FishingString obj30 in m_listIconBought)
		{
			JSONObject jsonobj30 = JSONObject.obj;
			obj30.Write(jsonobj30);
			m30.Add(jsonobj30);
		}
		json.SetField("m30", m30);
		
		json.SetField("m31", m_iJoinFree);
	}
	
	/// <summary>
	/// Scalars are assigned through the properties using the accessor that matches each field's
	/// type: l for long, i for int, str for string and b for bool.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_nGuildUID = json["m1"].l;
		m_strName = json["m2"].str;
		m_strInfo = json["m3"].str;
		m_strIcon = json["m5"].str;
		m_iLanguageCode = json["m6"].i;
		m_iRule = json["m7"].i;
		m_iZone = json["m8"].i;
		m_bPrivate = json["m9"].b;
		m_strCreateDate = json["m11"].str;
		m_iLevel = json["m12"].i;
		m_nExp = json["m13"].l;
		m_nGold = json["m14"].l;
		m_iMemberCount = json["m16"].i;

		// A list key is read only when it holds a JSON array, and any other type leaves the list
		// as it was. Entries are appended with Add and the list is not cleared first, so reading
		// into an instance that already holds members keeps the old entries ahead of the new ones.
		if(json["m17"].type == JSONObject.Type.ARRAY)
		{
			JSONObject jsonobj17 = json["m17"];
			foreach (JSONObject t in jsonobj17.list)
			{
				// Array items that are not JSON objects are skipped, with an error logged only
				// when D.L is true, so a bad item drops just that entry; an array of object,
				// number, object yields two members.
				if(t.type != JSONObject.Type.OBJECT)
				{
					if(D.L)
					{
						Debug.LogError("json is not object," + t.type);
					}
					continue;
				}
				
				FishingGuildMember obj17 = new FishingGuildMember();
				obj17.Read(t);
				m_listMember.Add(obj17);
			}
		}
		// m18 is read between the lists because fields are handled in tag order throughout.
		m_iUnlockLevel = json["m18"].i;

		if(json["m19"].type == JSONObject.Type.ARRAY)
		{
			JSONObject jsonobj19 = json["m19"];
			foreach (JSONObject t in jsonobj19.list)
			{
				if(t.type != JSONObject.Type.OBJECT)
				{
					if(D.L)
					{
						Debug.LogError("json is not object," + t.type);
					}
					continue;
				}
				
				FishingGuildBuff obj19 = new FishingGuildBuff();
				obj19.Read(t);
				m_listBuff.Add(obj19);
			}
		}

		if(json["m20"].type == JSONObject.Type.ARRAY)
		{
			JSONObject jsonobj20 = json["m20"];
			foreach (JSONObject t in jsonobj20.list)
			{
				if(t.type != JSONObject.Type.OBJECT)
				{
					if(D.L)
					{
						Debug.LogError("json is not object," + t.type);
					}
					continue;
				}
				
				FishingGuildLogInfo obj20 = new FishingGuildLogInfo();
				obj20.Read(t);
				m_listGuildLogInfoAll.Add(obj20);
			}
		}

		if(json["m21"].type == JSONObject.Type.ARRAY)
		{
			JSONObject jsonobj21 = json["m21"];
			foreach (JSONObject t in jsonobj21.list)
			{
				if(t.type != JSONObject.Type.OBJECT)
				{
					if(D.L)
					{
						Debug.LogError("json is not object," + t.type);
					}
					continue;
				}
				
				FishingGuildLogInfo obj21 = new FishingGuildLogInfo();
				obj21.Read(t);
				m_listGuildLogInfoStorage.Add(obj21);
			}
		}

		if(json["m22"].type == JSONObject.Type.ARRAY)
		{
			JSONObject jsonobj22 = json["m22"];
			foreach (JSONObject t in jsonobj22.list)
			{
				if(t.type != JSONObject.Type.OBJECT)
				{
					if(D.L)
					{
						Debug.LogError("json is not object," + t.type);
					}
					continue;
				}
				
				FishingGuildLogInfo obj22 = new FishingGuildLogInfo();
				obj22.Read(t);
				m_listGuildLogInfoNormal.Add(obj22);
			}
		}
		m_iWin = json["m24"].i;
		m_iDraw = json["m25"].i;
		m_iLose = json["m26"].i;
		m_iRank = json["m27"].i;
		m_iLeague = json["m28"].i;
		m_iGroup = json["m29"].i;

		// m30 elements are FishingString objects, so each item must be a JSON object; a bare JSON
		// string here fails the type check and is skipped.
		if(json["m30"].type == JSONObject.Type.ARRAY)
		{
			JSONObject jsonobj30 = json["m30"];
			foreach (JSONObject t in jsonobj30.list)
			{
				if(t.type != JSONObject.Type.OBJECT)
				{
					if(D.L)
					{
						Debug.LogError("json is not object," + t.type);
					}
					continue;
				}
				
				FishingString obj30 = new FishingString();
				obj30.Read(t);
				m_listIconBought.Add(obj30);
			}
		}
		m_iJoinFree = json["m31"].i;
	}
}
