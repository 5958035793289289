/*
 * Holds one guild member's data and moves it between the binary protocol stream, JSON, another
 * instance and the SetCrypt step. Each of the fourteen fields sits in a BCrypt wrapper made in the
 * constructor, and the m_ properties pass through to the wrapper's val. Tags run from 1 to 14 with
 * no gaps; the stream methods use the number and JSON uses "m" plus the number, so tag 9 is "m9".
 * FishingGuild keeps a list of these under tag 17 and builds each entry with this class's JSON
 * Read and Write.
 */
using UnityEngine;
public class FishingGuildMember : BProtocolBase
{
	/// <summary>
	/// Tags follow declaration order, and Set, SetCrypt, Write and both Read methods list the
	/// fields in that same order.
	/// </summary>
	private BCryptInt64 __nHubUID; // m1
	private BCryptInt __iGrade; // m2
	private BCryptInt64 __nGoldEarn; // m3
	private BCryptString __strHubID; // m4
	private BCryptString __strPicture; // m5
	private BCryptString __strCountry; // m6
	private BCryptInt __iLevel; // m7
	private BCryptString __strLastLogin; // m8
	private BCryptInt __iRankingPoint; // m9
	/// <summary>
	/// m_bOnline and m_bOldOnline are separate fields with their own tags, 10 and 11, and nothing
	/// in this class derives one from the other.
	/// </summary>
	private BCryptBool __bOnline; // m10
	private BCryptBool __bOldOnline; // m11
	private BCryptInt __iPriority; // m12
	private BCryptString __strBattleTitle; // m13
	private BCryptInt __iTier; // m14
	
	/// <summary>
	/// Every wrapper is created here, so no field is null and the properties and serializers use
	/// them without checks.
	/// </summary>
	public FishingGuildMember()
	{
		__nHubUID = new BCryptInt64();
		__iGrade = new BCryptInt();
		__nGoldEarn = new BCryptInt64();
		__strHubID = new BCryptString();
		__strPicture = new BCryptString();
		__strCountry = new BCryptString();
		__iLevel = new BCryptInt();
		__strLastLogin = new BCryptString();
		__iRankingPoint = new BCryptInt();
		__bOnline = new BCryptBool();
		__bOldOnline = new BCryptBool();
		__iPriority = new BCryptInt();
		__strBattleTitle = new BCryptString();
		__iTier = new BCryptInt();
	}

	public long m_nHubUID
	{
		get{ return __nHubUID.val; }
		set{ __nHubUID.val = value; }
	}
	
	public int m_iGrade
	{
		get{ return __iGrade.val; }
		set{ __iGrade.val = value; }
	}
	
	public long m_nGoldEarn
	{
		get{ return __nGoldEarn.val; }
		set{ __nGoldEarn.val = value; }
	}
	
	public string m_strHubID
	{
		get{ return __strHubID.val; }
		set{ __strHubID.val = value; }
	}
	
	public string m_strPicture
	{
		get{ return __strPicture.val; }
		set{ __strPicture.val = value; }
	}
	
	public string m_strCountry
	{
		get{ return __strCountry.val; }
		set{ __strCountry.val = value; }
	}
	
	public int m_iLevel
	{
		get{ return __iLevel.val; }
		set{ __iLevel.val = value; }
	}
	
	public string m_strLastLogin
	{
		get{ return __strLastLogin.val; }
		set{ __strLastLogin.val = value; }
	}
	
	public int m_iRankingPoint
	{
		get{ return __iRankingPoint.val; }
		set{ __iRankingPoint.val = value; }
	}
	
	public bool m_bOnline
	{
		get{ return __bOnline.val; }
		set{ __bOnline.val = value; }
	}
	
	public bool m_bOldOnline
	{
		get{ return __bOldOnline.val; }
		set{ __bOldOnline.val = value; }
	}
	
	public int m_iPriority
	{
		get{ return __iPriority.val; }
		set{ __iPriority.val = value; }
	}
	
	public string m_strBattleTitle
	{
		get{ return __strBattleTitle.val; }
		set{ __strBattleTitle.val = value; }
	}
	
	public int m_iTier
	{
		get{ return __iTier.val; }
		set{ __iTier.val = value; }
	}
	

	/// <summary>
	/// Returns 0, as the other two classes here do; instances travel inside FishingGuild's member
	/// list.
	/// </summary>
	public override ushort PacketID()
	{
		return 0;
	}
	
	/// <summary>
	/// Copies all fourteen values through val; v must not be null, since its properties are read
	/// unchecked, and SetCrypt runs only after the full copy, and only when IsCrypt is set.
	/// </summary>
	public void Set(FishingGuildMember v)
	{
		__nHubUID.val = v.m_nHubUID;
		__iGrade.val = v.m_iGrade;
		__nGoldEarn.val = v.m_nGoldEarn;
		__strHubID.val = v.m_strHubID;
		__strPicture.val = v.m_strPicture;
		__strCountry.val = v.m_strCountry;
		__iLevel.val = v.m_iLevel;
		__strLastLogin.val = v.m_strLastLogin;
		__iRankingPoint.val = v.m_iRankingPoint;
		__bOnline.val = v.m_bOnline;
		__bOldOnline.val = v.m_bOldOnline;
		__iPriority.val = v.m_iPriority;
		__strBattleTitle.val = v.m_strBattleTitle;
		__iTier.val = v.m_iTier;
		
		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	
	/// <summary>
	/// Calls the base step first, then each wrapper in declaration order; a new field needs its own
	/// line here to be included.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		__nHubUID.SetCrypt();
		__iGrade.SetCrypt();
		__nGoldEarn.SetCrypt();
		__strHubID.SetCrypt();
		__strPicture.SetCrypt();
		__strCountry.SetCrypt();
		__iLevel.SetCrypt();
		__strLastLogin.SetCrypt();
		__iRankingPoint.SetCrypt();
		__bOnline.SetCrypt();
		__bOldOnline.SetCrypt();
		__iPriority.SetCrypt();
		__strBattleTitle.SetCrypt();
		__iTier.SetCrypt();
	}

	/// <summary>
	/// Writes tags 1 to 14 in order and returns false at the first failing call, leaving later
	/// fields unwritten; true means all fourteen were written.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__nHubUID, 1))
		{
			return false;
		}
		if(!s.Write(__iGrade, 2))
		{
			return false;
		}
		if(!s.Write(__nGoldEarn, 3))
		{
			return false;
		}
		if(!s.Write(__strHubID, 4))
		{
			return false;
		}
		if(!s.Write(__strPicture, 5))
		{
			return false;
		}
		if(!s.Write(__strCountry, 6))
		{
			return false;
		}
		if(!s.Write(__iLevel, 7))
		{
			return false;
		}
		if(!s.Write(__strLastLogin, 8))
		{
			return false;
		}
		if(!s.Write(__iRankingPoint, 9))
		{
			return false;
		}
		if(!s.Write(__bOnline, 10))
		{
			return false;
		}
		if(!s.Write(__bOldOnline, 11))
		{
			return false;
		}
		if(!s.Write(__iPriority, 12))
		{
			return false;
		}
		if(!s.Write(__strBattleTitle, 13))
		{
			return false;
		}
		if(!s.Write(__iTier, 14))
		{
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// Mirrors the stream Write tag for tag, so the two must change together; on failure, later
	/// fields are left as they were before the call.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if(!s.Read(__nHubUID,	1))
		{
			return false;
		}
		if(!s.Read(__iGrade,	2))
		{
			return false;
		}
		if(!s.Read(__nGoldEarn,	3))
		{
			return false;
		}
		if(!s.Read(__strHubID,	4))
		{
			return false;
		}
		if(!s.Read(__strPicture,	5))
		{
			return false;
		}
		if(!s.Read(__strCountry,	6))
		{
			return false;
		}
		if(!s.Read(__iLevel,	7))
		{
			return false;
		}
		if(!s.Read(__strLastLogin,	8))
		{
			return false;
		}
		if(!s.Read(__iRankingPoint,	9))
		{
			return false;
		}
		if(!s.Read(__bOnline,	10))
		{
			return false;
		}
		if(!s.Read(__bOldOnline,	11))
		{
			return false;
		}
		if(!s.Read(__iPriority,	12))
		{
			return false;
		}
		if(!s.Read(__strBattleTitle,	13))
		{
			return false;
		}
		if(!s.Read(__iTier,	14))
		{
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// Each field becomes one scalar key named "m" plus its tag, and there are no arrays or nested
	/// objects.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nHubUID);
		json.SetField("m2", m_iGrade);
		json.SetField("m3", m_nGoldEarn);
		json.SetField("m4", m_strHubID);
		json.SetField("m5", m_strPicture);
		json.SetField("m6", m_strCountry);
		json.SetField("m7", m_iLevel);
		json.SetField("m8", m_strLastLogin);
		json.SetField("m9", m_iRankingPoint);
		json.SetField("m10", m_bOnline);
		json.SetField("m11", m_bOldOnline);
		json.SetField("m12", m_iPriority);
		json.SetField("m13", m_strBattleTitle);
		json.SetField("m14", m_iTier);
	}
	
	/// <summary>
	/// Reads each key with the accessor for the field's type, l for long, i for int, str for string
	/// and b for bool, without checking the key's JSON type.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_nHubUID = json["m1"].l;
		m_iGrade = json["m2"].i;
		m_nGoldEarn = json["m3"].l;
		m_strHubID = json["m4"].str;
		m_strPicture = json["m5"].str;
		m_strCountry = json["m6"].str;
		m_iLevel = json["m7"].i;
		m_strLastLogin = json["m8"].str;
		m_iRankingPoint = json["m9"].i;
		m_bOnline = json["m10"].b;
		m_bOldOnline = json["m11"].b;
		m_iPriority = json["m12"].i;
		m_strBattleTitle = json["m13"].str;
		m_iTier = json["m14"].i;
	}
}
