/*
 * Defines a request and response message pair with packet IDs 146 and 147. The request carries a
 * fish cache ID, three float HP values and two flags. The response carries a return code, currency
 * and experience amounts, an item UID, mail and level flags, and a list of socket item entries.
 * Every value lives in a BCrypt wrapper field, and the public properties read and write it through
 * that wrapper's val member. Both classes serialize either to a tagged binary stream or to a JSON
 * object whose keys are "m" plus the same tag number, so a tag and its JSON key must change
 * together.
 */
using UnityEngine;
using System;

/// <summary>
/// Request half of the pair. A caller fills the properties and sends the request, NewRes supplies
/// an empty response to read the reply into, and ResFunc gives the shape of the callback that
/// receives that reply.
/// </summary>
public class FishingReqFishRewardNamed2 : BProtocolBase
{
	private BCryptString __strFishCacheID;
	private BCryptFloat __fMaxHp;
	private BCryptFloat __fCurHp;
	private BCryptFloat __fDecHp;
	private BCryptBool __bCatch;
	private BCryptBool __bFacebookShare;
	
	/// <summary>
	/// Every wrapper is created here, so no property, Set call or serializer ever meets a null
	/// field.
	/// </summary>
	public FishingReqFishRewardNamed2()
	{
		__strFishCacheID = new BCryptString();
		__fMaxHp = new BCryptFloat();
		__fCurHp = new BCryptFloat();
		__fDecHp = new BCryptFloat();
		__bCatch = new BCryptBool();
		__bFacebookShare = new BCryptBool();
	}
	public static ushort PACKET_ID
	{
		get
		{
			return 146;
		}
	}
	public FishingResFishRewardNamed2 NewRes
	{
		get { return new FishingResFishRewardNamed2(); }
	}
	public string m_strFishCacheID
	{
		get { return __strFishCacheID.val; }
		set { __strFishCacheID.val = value; }
	}
	public float m_fMaxHp
	{
		get { return __fMaxHp.val; }
		set { __fMaxHp.val = value; }
	}
	public float m_fCurHp
	{
		get { return __fCurHp.val; }
		set { __fCurHp.val = value; }
	}
	public float m_fDecHp
	{
		get { return __fDecHp.val; }
		set { __fDecHp.val = value; }
	}
	public bool m_bCatch
	{
		get { return __bCatch.val; }
		set { __bCatch.val = value; }
	}
	public bool m_bFacebookShare
	{
		get { return __bFacebookShare.val; }
		set { __bFacebookShare.val = value; }
	}
	
	/// <summary>
	/// Returns the same value as the static PACKET_ID, so code holding only a BProtocolBase can
	/// still learn which message it has.
	/// </summary>
	public override ushort PacketID()
	{
		return PACKET_ID;
	}
	/// <summary>
	/// Copies each value from v through its properties rather than sharing v's wrappers. Afterwards
	/// SetCrypt runs again over all fields, but only when IsCrypt is set.
	/// </summary>
	public void Set(FishingReqFishRewardNamed2 v)
	{
		__strFishCacheID.val = v.m_strFishCacheID;
		__fMaxHp.val = v.m_fMaxHp;
		__fCurHp.val = v.m_fCurHp;
		__fDecHp.val = v.m_fDecHp;
		__bCatch.val = v.m_bCatch;
		__bFacebookShare.val = v.m_bFacebookShare;
		if (IsCrypt) { SetCrypt(); }
	}
	/// <summary>
	/// Calls the base first, then every field wrapper in declaration order. A field added to this
	/// class must also be added here, to Set and to both serializer pairs.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		__strFishCacheID.SetCrypt();
		__fMaxHp.SetCrypt();
		__fCurHp.SetCrypt();
		__fDecHp.SetCrypt();
		__bCatch.SetCrypt();
		__bFacebookShare.SetCrypt();
	}
	
	/// <summary>
	/// Writes the fields in order with tags 1 to 6 and returns false at the first failed write, so
	/// later fields are not written. Read uses the same tags and order.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
			
		if (!s.Write(__strFishCacheID, 1)) return false;
			
		if (!s.Write(__fMaxHp, 2)) return false;
			
		if (!s.Write(__fCurHp, 3)) return false;
			
		if (!s.Write(__fDecHp, 4)) return false;
			
		if (!s.Write(__bCatch, 5)) return false;
			
		if (!s.Write(__bFacebookShare, 6)) return false;
			
		return true;
	}

	/// <summary>
	/// Mirrors Write. On a false return, fields before the failure already hold the new values and
	/// later ones keep their old values.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
			
		if (!s.Read(__strFishCacheID, 1)) return false;
			
		if (!s.Read(__fMaxHp, 2)) return false;
			
		if (!s.Read(__fCurHp, 3)) return false;
			
		if (!s.Read(__fDecHp, 4)) return false;
			
		if (!s.Read(__bCatch, 5)) return false;
			
		if (!s.Read(__bFacebookShare, 6)) return false;
			
		return true;
	}

	/// <summary>
	/// JSON keys repeat the stream tags. For example, m_fCurHp is tag 3 in the stream and "m3"
	/// here.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_strFishCacheID);
		json.SetField("m2", m_fMaxHp);
		json.SetField("m3", m_fCurHp);
		json.SetField("m4", m_fDecHp);
		json.SetField("m5", m_bCatch);
		json.SetField("m6", m_bFacebookShare);
	}

	/// <summary>
	/// Reads each key with the accessor that matches its property type: str for the string, f for
	/// the floats and b for the flags.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_strFishCacheID = json["m1"].str;
		m_fMaxHp = json["m2"].f;
		m_fCurHp = json["m3"].f;
		m_fDecHp = json["m4"].f;
		m_bCatch = json["m5"].b;
		m_bFacebookShare = json["m6"].b;
	}
	
	public delegate void ResFunc(FishingResFishRewardNamed2 res);
}

/// <summary>
/// Response half of the pair. ReturnCode_Fail_DB defines -1 as a named return code value.
/// </summary>
public class FishingResFishRewardNamed2 : BProtocolBase
{
	public const int ReturnCode_Fail_DB = -1;
	private BCryptInt __iReturnCode;
	private BCryptInt __iCash;
	private BCryptInt __iAddExp;
	private BCryptInt __iGold;
	private BCryptInt __iExp;
	private BCryptInt64 __nItemUID;
	private BCryptBool __bNewMail;
	private BCryptList<EquipSocketItemInfo> __listSocketItemInfo;
	private BCryptBool __bChangeLevel;
	private BCryptBool __bNewMailPearl;
	
	public FishingResFishRewardNamed2()
	{
		__iReturnCode = new BCryptInt();
		__iCash = new BCryptInt();
		__iAddExp = new BCryptInt();
		__iGold = new BCryptInt();
		__iExp = new BCryptInt();
		__nItemUID = new BCryptInt64();
		__bNewMail = new BCryptBool();
		__listSocketItemInfo = new BCryptList<EquipSocketItemInfo>();
		__bChangeLevel = new BCryptBool();
		__bNewMailPearl = new BCryptBool();
	}
	public static ushort PACKET_ID
	{
		get
		{
			return 147;
		}
	}
	public int m_iReturnCode
	{
		get { return __iReturnCode.val; }
		set { __iReturnCode.val = value; }
	}
	public int m_iCash
	{
		get { return __iCash.val; }
		set { __iCash.val = value; }
	}
	public int m_iAddExp
	{
		get { return __iAddExp.val; }
		set { __iAddExp.val = value; }
	}
	public int m_iGold
	{
		get { return __iGold.val; }
		set { __iGold.val = value; }
	}
	public int m_iExp
	{
		get { return __iExp.val; }
		set { __iExp.val = value; }
	}
	public long m_nItemUID
	{
		get { return __nItemUID.val; }
		set { __nItemUID.val = value; }
	}
	public bool m_bNewMail
	{
		get { return __bNewMail.val; }
		set { __bNewMail.val = value; }
	}
	/// <summary>
	/// Getter only, so callers change the list's contents but never replace it. Set and both
	/// readers fill the instance created in the constructor.
	/// </summary>
	public BCryptList<EquipSocketItemInfo> m_listSocketItemInfo
	{
		get { return __listSocketItemInfo; }
	}
	public bool m_bChangeLevel
	{
		get { return __bChangeLevel.val; }
		set { __bChangeLevel.val = value; }
	}
	public bool m_bNewMailPearl
	{
		get { return __bNewMailPearl.val; }
		set { __bNewMailPearl.val = value; }
	}
	
	public override ushort PacketID()
	{
		return PACKET_ID;
	}
	
	/// <summary>
	/// Exposes m_iReturnCode through the base class, so generic code can check the result without
	/// knowing this type.
	/// </summary>
	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	
	public void Set(FishingResFishRewardNamed2 v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		__iCash.val = v.m_iCash;
		__iAddExp.val = v.m_iAddExp;
		__iGold.val = v.m_iGold;
		__iExp.val = v.m_iExp;
		__nItemUID.val = v.m_nItemUID;
		__bNewMail.val = v.m_bNewMail;
		__listSocketItemInfo.Set(v.m_listSocketItemInfo);
		__bChangeLevel.val = v.m_bChangeLevel;
		__bNewMailPearl.val = v.m_bNewMailPearl;
		if (IsCrypt) { SetCrypt(); }
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__iCash.SetCrypt();
		__iAddExp.SetCrypt();
		__iGold.SetCrypt();
		__iExp.SetCrypt();
		__nItemUID.SetCrypt();
		__bNewMail.SetCrypt();
		__listSocketItemInfo.SetCrypt();
		__bChangeLevel.SetCrypt();
		__bNewMailPearl.SetCrypt();
	}
	
	/// <summary>
	/// Tags skip numbers: 1, 2, 4, 5, 6, 9, 11, 14, 18, 19. Read uses the same tags in the same
	/// order, so changing a tag on one side alone breaks the pairing.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
			
		if (!s.Write(__iReturnCode, 1)) return false;
			
		if (!s.Write(__iCash, 2)) return false;
			
		if (!s.Write(__iAddExp, 4)) return false;
			
		if (!s.Write(__iGold, 5)) return false;
			
		if (!s.Write(__iExp, 6)) return false;
			
		if (!s.Write(__nItemUID, 9)) return false;
			
		if (!s.Write(__bNewMail, 11)) return false;
			
		if (!s.WriteArray<EquipSocketItemInfo>(m_listSocketItemInfo, 14)) return false;
			
		if (!s.Write(__bChangeLevel, 18)) return false;
			
		if (!s.Write(__bNewMailPearl, 19)) return false;
			
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
			
		if (!s.Read(__iReturnCode, 1)) return false;
			
		if (!s.Read(__iCash, 2)) return false;
			
		if (!s.Read(__iAddExp, 4)) return false;
			
		if (!s.Read(__iGold, 5)) return false;
			
		if (!s.Read(__iExp, 6)) return false;
			
		if (!s.Read(__nItemUID, 9)) return false;
			
		if (!s.Read(__bNewMail, 11)) return false;
			
		if (!s.ReadArray<EquipSocketItemInfo>(m_listSocketItemInfo, 14)) return false;
			
		if (!s.Read(__bChangeLevel, 18)) return false;
			
		if (!s.Read(__bNewMailPearl, 19)) return false;
			
		return true;
	}
	
	public override void Write(JSONObject json)
	{
		
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_iCash);
		json.SetField("m4", m_iAddExp);
		json.SetField("m5", m_iGold);
		json.SetField("m6", m_iExp);
		json.SetField("m9", m_nItemUID);
		json.SetField("m11", m_bNewMail);
		
		// Each socket entry writes itself into its own JSON object, and those objects are
		// collected in an array stored under "m14". An empty list yields an empty array.
		JSONObject m_listSocketItemInfo_jsonArr = JSONObject.arr;
		foreach (var v in m_listSocketItemInfo)
		{
			var json_v = JSONObject.obj;
			v.Write(json_v);
			m_listSocketItemInfo_jsonArr.Add(json_v);
		}
		json.SetField("m14", m_listSocketItemInfo_jsonArr);
		json.SetField("m18", m_bChangeLevel);
		json.SetField("m19", m_bNewMailPearl);
	}

	public override void Read(JSONObject json)
	{
		
		m_iReturnCode = json["m1"].i;
		m_iCash = json["m2"].i;
		m_iAddExp = json["m4"].i;
		m_iGold = json["m5"].i;
		m_iExp = json["m6"].i;
		m_nItemUID = json["m9"].l;
		m_bNewMail = json["m11"].b;
		
		// The list is filled only when "m14" is an array; otherwise it is left as it was. Elements
		// that are not objects are skipped, with a log only when D.L is true, and the rest are
		// still read. Items are appended, so an instance read twice keeps its earlier entries.
		if (json["m14"].type == JSONObject.Type.ARRAY)
		{
			var m14_jsonArr = json["m14"];
			foreach (var v in m14_jsonArr.list)
			{
				if (v.type != JSONObject.Type.OBJECT)
				{
					if (D.L) UnityEngine.Debug.LogError("json is not object," + v.type);
					continue;
				}
				var t = new EquipSocketItemInfo();
				t.Read(v);
				m_listSocketItemInfo.Add(t);
			}
		}
		m_bChangeLevel = json["m18"].b;
		m_bNewMailPearl = json["m19"].b;
	}
	
}
