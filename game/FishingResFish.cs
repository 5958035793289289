/*
 * Holds one response packet, id 6, that reports the outcome of a fishing attempt: a return code,
 * the caught fish's data, rewards with their earlier values, world and friend ranking lists, item
 * lists and guild or contest flags. Each value sits in a BCrypt wrapper field, and a public
 * property reads or writes that wrapper's val, so the constructor must create every wrapper before
 * any property is touched. Set copies another instance, and SetCrypt passes the call to the base
 * and then to each wrapper. The packet moves through a tagged binary stream and through JSON whose
 * keys are "m" plus the same tag numbers, so both formats and the peer must agree on the
 * numbering.
 */
using UnityEngine;

/// <summary>
/// Derives from BProtocolBase and overrides PacketID, ReturnCode, SetCrypt and both pairs of Read
/// and Write, so protocol code can handle it through the base type.
/// </summary>
public class FishingResFish : BProtocolBase
{
    /// <summary>
    /// A static getter, so code can compare ids without an instance; PacketID() below returns the
    /// same value for instance callers.
    /// </summary>
    public static ushort PACKET_ID { get { return 6; } }

	/// <summary>
	/// The three failure codes are negative, and ReturnCode() hands m_iReturnCode to callers that
	/// check the result through the base type.
	/// </summary>
	public const int ReturnCode_Fail_NotLogin = -1;//fail reason: player not login
	public const int ReturnCode_Fail_NoData = -2;//fail reason: data not update
	public const int ReturnCode_Fail_DB = -3;//fail reason:DB controller is null

	/// <summary>
	/// Every scalar member below has the same pattern: a private wrapper plus a property that goes
	/// through its val. The property throws if the wrapper is null, which is why the constructor
	/// creates all of them.
	/// </summary>
	private BCryptInt		__iReturnCode;
	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }

	private BCryptString		__strFishID;
	public string m_strFishID { get { return __strFishID.val; } set { __strFishID.val = value; } }

	private BCryptFloat		__fFishLength;
	public float m_fFishLength { get { return __fFishLength.val; } set { __fFishLength.val = value; } }

	private BCryptInt		__iRewardGold;
	public int m_iRewardGold { get { return __iRewardGold.val; } set { __iRewardGold.val = value; } }

	private BCryptInt		__iRewardCash;
	public int m_iRewardCash { get { return __iRewardCash.val; } set { __iRewardCash.val = value; } }

	private BCryptString		__strRewardItemID;
	public string m_strRewardItemID { get { return __strRewardItemID.val; } set { __strRewardItemID.val = value; } }

	private BCryptInt		__iRewardExp;
	public int m_iRewardExp { get { return __iRewardExp.val; } set { __iRewardExp.val = value; } }

	/// <summary>
	/// List members expose only a getter, so callers change the list in place and never swap the
	/// wrapper object; Set, SetCrypt and both Read methods work on that same instance.
	/// </summary>
	private BCryptList<FishingLandingRankData>		__listWorldBest;
	public BCryptList<FishingLandingRankData> m_listWorldBest { get { return __listWorldBest; } }

	private BCryptList<FishingLandingRankData>		__listFriendBest;
	public BCryptList<FishingLandingRankData> m_listFriendBest { get { return __listFriendBest; } }

	private BCryptInt		__iRewardPoint;
	public int m_iRewardPoint { get { return __iRewardPoint.val; } set { __iRewardPoint.val = value; } }

	private BCryptBool		__bNight;
	public bool m_bNight { get { return __bNight.val; } set { __bNight.val = value; } }

	private BCryptList<FishingItem>		__listEquipItem;
	public BCryptList<FishingItem> m_listEquipItem { get { return __listEquipItem; } }
	
	//물고기 등급
	private BCryptInt		__iFishGrade;
	public int m_iFishGrade { get { return __iFishGrade.val; } set { __iFishGrade.val = value; } }
	
	//물고기 기본 길이
	private BCryptFloat		__fFishLengthForHP;
	public float m_fFishLengthForHP { get { return __fFishLengthForHP.val; } set { __fFishLengthForHP.val = value; } }

	private BCryptBool		__bRankChange;
	public bool m_bRankChange { get { return __bRankChange.val; } set { __bRankChange.val = value; } }

	private BCryptFloat		__fMyOldFishLength;
	public float m_fMyOldFishLength { get { return __fMyOldFishLength.val; } set { __fMyOldFishLength.val = value; } }

	private BCryptBool		__bRankChangeFriend;
	public bool m_bRankChangeFriend { get { return __bRankChangeFriend.val; } set { __bRankChangeFriend.val = value; } }

	private BCryptBool		__bRankChangeWorld;
	public bool m_bRankChangeWorld { get { return __bRankChangeWorld.val; } set { __bRankChangeWorld.val = value; } }

	private BCryptInt		__iRewardExpBefore;
	public int m_iRewardExpBefore { get { return __iRewardExpBefore.val; } set { __iRewardExpBefore.val = value; } }

	private BCryptInt		__iRewardGoldBefore;
	public int m_iRewardGoldBefore { get { return __iRewardGoldBefore.val; } set { __iRewardGoldBefore.val = value; } }
	
	private BCryptInt		__iRewardItemCount;
	public int m_iRewardItemCount { get { return __iRewardItemCount.val; } set { __iRewardItemCount.val = value; } }
	
	private BCryptInt		__iRewardItemUpgrade;
	public int m_iRewardItemUpgrade { get { return __iRewardItemUpgrade.val; } set { __iRewardItemUpgrade.val = value; } }
	
	/// <summary>
	/// Despite its i prefix this member is a BCryptString, and the JSON reader fills it with .str
	/// to match.
	/// </summary>
	private BCryptString		__iRewardItemAttr;
	public string m_iRewardItemAttr { get { return __iRewardItemAttr.val; } set { __iRewardItemAttr.val = value; } }

	private BCryptInt		__iFightingPlay;
	public int m_iFightingPlay { get { return __iFightingPlay.val; } set { __iFightingPlay.val = value; } }

	private BCryptFloat		__fFishMaxHp;
	public float m_fFishMaxHp { get { return __fFishMaxHp.val; } set { __fFishMaxHp.val = value; } }
	
	private BCryptFloat		__fFishCurHp;
	public float m_fFishCurHp { get { return __fFishCurHp.val; } set { __fFishCurHp.val = value; } }

	private BCryptList<FishingItem>		__listRewardItem;
	public BCryptList<FishingItem> m_listRewardItem { get { return __listRewardItem; } }

	private BCryptFloat		__fFishFleeDist;
	public float m_fFishFleeDist { get { return __fFishFleeDist.val; } set { __fFishFleeDist.val = value; } }

	private BCryptInt		__iPlayCount;
	public int m_iPlayCount { get { return __iPlayCount.val; } set { __iPlayCount.val = value; } }

	private BCryptString		__strFishCreateDate;
	public string m_strFishCreateDate { get { return __strFishCreateDate.val; } set { __strFishCreateDate.val = value; } }

	private BCryptString		__strContestMyRankText;
	public string m_strContestMyRankText { get { return __strContestMyRankText.val; } set { __strContestMyRankText.val = value; } }

	private BCryptInt		__iRewardPxp;
	public int m_iRewardPxp { get { return __iRewardPxp.val; } set { __iRewardPxp.val = value; } }
	
	private BCryptInt		__iRewardPxpBefore;
	public int m_iRewardPxpBefore { get { return __iRewardPxpBefore.val; } set { __iRewardPxpBefore.val = value; } }

	private BCryptList<FishingItem>		__listDropItems;
	public BCryptList<FishingItem> m_listDropItems { get { return __listDropItems; } }

	private BCryptBool		__bIsLiveBait;
	public bool m_bIsLiveBait { get { return __bIsLiveBait.val; } set { __bIsLiveBait.val = value; } }

	private BCryptBool		__bContestTimeover;
	public bool m_bContestTimeover { get { return __bContestTimeover.val; } set { __bContestTimeover.val = value; } }

	private BCryptInt		__iRewardGuildPt;
	public int m_iRewardGuildPt { get { return __iRewardGuildPt.val; } set { __iRewardGuildPt.val = value; } }
	
	private BCryptInt		__iRewardGuildPtBefore;
	public int m_iRewardGuildPtBefore { get { return __iRewardGuildPtBefore.val; } set { __iRewardGuildPtBefore.val = value; } }

	private BCryptBool		__bGuildBattle;
	public bool m_bGuildBattle { get { return __bGuildBattle.val; } set { __bGuildBattle.val = value; } }

	private BCryptBool		__bGuildBattleFish;
	public bool m_bGuildBattleFish { get { return __bGuildBattleFish.val; } set { __bGuildBattleFish.val = value; } }

	private BCryptInt		__iDivisionState;
	public int m_iDivisionState { get { return __iDivisionState.val; } set { __iDivisionState.val = value; } }

	/// <summary>
	/// Creates every wrapper up front, so each property is usable right after construction. A new
	/// member must be added here, in Set, SetCrypt, both stream methods and both JSON methods, with
	/// one unused tag number.
	/// </summary>
	public FishingResFish() : base()
    {
		__iReturnCode = new BCryptInt();
		__strFishID = new BCryptString();
		__fFishLength = new BCryptFloat();
		__iRewardGold = new BCryptInt();
		__iRewardCash = new BCryptInt();
		__strRewardItemID = new BCryptString();
		__iRewardExp = new BCryptInt();
		__listWorldBest = new BCryptList<FishingLandingRankData>();
		__listFriendBest = new BCryptList<FishingLandingRankData>();
		__iRewardPoint = new BCryptInt();
		__bNight = new BCryptBool();
		__listEquipItem = new BCryptList<FishingItem>();
		__iFishGrade = new BCryptInt();
		__fFishLengthForHP = new BCryptFloat();
		__bRankChange	= new BCryptBool();
		__fMyOldFishLength = new BCryptFloat();
		__bRankChangeFriend = new BCryptBool();
		__bRankChangeWorld = new BCryptBool();
		__iRewardExpBefore = new BCryptInt();
		__iRewardGoldBefore = new BCryptInt();
		__iRewardItemCount = new BCryptInt();
		__iRewardItemUpgrade = new BCryptInt();
		__iRewardItemAttr = new BCryptString();
		__iFightingPlay = new BCryptInt();
		__fFishMaxHp = new BCryptFloat();
		__fFishCurHp = new BCryptFloat();
		__listRewardItem = new BCryptList<FishingItem>();
		__fFishFleeDist = new BCryptFloat();
		__iPlayCount = new BCryptInt();
		__strFishCreateDate = new BCryptString();
		__strContestMyRankText = new BCryptString();
		__iRewardPxp = new BCryptInt();
		__iRewardPxpBefore = new BCryptInt();
		__listDropItems = new BCryptList<FishingItem>();
		__bIsLiveBait = new BCryptBool();
		__bContestTimeover = new BCryptBool();
		__iRewardGuildPt = new BCryptInt();
		__iRewardGuildPtBefore = new BCryptInt();
		__bGuildBattle = new BCryptBool();
		__bGuildBattleFish = new BCryptBool();
		__iDivisionState = new BCryptInt();
	}
    
    /// <summary>
    /// Returns the static PACKET_ID, so the static and instance ids can never differ.
    /// </summary>
    public override ushort PacketID()
    {
        return PACKET_ID;
    }

    /// <summary>
    /// Reads through the m_iReturnCode property, so the value comes from the wrapper's val.
    /// </summary>
    public override int ReturnCode()
    {
        return m_iReturnCode;
    }
    
    /// <summary>
    /// Copies every member of v into this instance's own wrappers value by value, and copies lists
    /// through their wrapper's Set, so no wrapper object is shared with v. v must not be null,
    /// since its properties are read without a check.
    /// </summary>
    public void Set(FishingResFish v)
    {
		__iReturnCode.val = v.m_iReturnCode;
		__strFishID.val = v.m_strFishID;
		__fFishLength.val = v.m_fFishLength;
		__iRewardGold.val = v.m_iRewardGold;
		__iRewardCash.val = v.m_iRewardCash;
		__strRewardItemID.val = v.m_strRewardItemID;
		__iRewardExp.val = v.m_iRewardExp;
		// The two ranking lists and the three item lists are copied with the list wrapper's Set,
		// not by assignment, because the list fields are never replaced after construction.
		__listWorldBest.Set(v.m_listWorldBest);
		__listFriendBest.Set(v.m_listFriendBest);
		__iRewardPoint.val = v.m_iRewardPoint;
		__bNight.val = v.m_bNight;
		__listEquipItem.Set(v.m_listEquipItem);
		__iFishGrade.val = v.m_iFishGrade;
		__fFishLengthForHP.val = v.m_fFishLengthForHP;
		__bRankChange.val = v.m_bRankChange;
		__fMyOldFishLength.val = v.m_fMyOldFishLength;
		__bRankChangeFriend.val = v.m_bRankChangeFriend;
		__bRankChangeWorld.val = v.m_bRankChangeWorld;
		__iRewardExpBefore.val = v.m_iRewardExpBefore;
		__iRewardGoldBefore.val = v.m_iRewardGoldBefore;
		__iRewardItemCount.val = v.m_iRewardItemCount;
		__iRewardItemUpgrade.val = v.m_iRewardItemUpgrade;
		__iRewardItemAttr.val = v.m_iRewardItemAttr;
		__iFightingPlay.val = v.m_iFightingPlay;
		__fFishMaxHp.val = v.m_fFishMaxHp;
		__fFishCurHp.val = v.m_fFishCurHp;
		__listRewardItem.Set(v.m_listRewardItem);
		__fFishFleeDist.val = v.m_fFishFleeDist;
		__iPlayCount.val = v.m_iPlayCount;
		__strFishCreateDate.val = v.m_strFishCreateDate;
		__strContestMyRankText.val = v.m_strContestMyRankText;
		__iRewardPxp.val = v.m_iRewardPxp;
		__iRewardPxpBefore.val = v.m_iRewardPxpBefore;
		__listDropItems.Set(v.m_listDropItems);
		__bIsLiveBait.val = v.m_bIsLiveBait;
		__bContestTimeover.val = v.m_bContestTimeover;
		__iRewardGuildPt.val = v.m_iRewardGuildPt;
		__iRewardGuildPtBefore.val = v.m_iRewardGuildPtBefore;
		__bGuildBattle.val = v.m_bGuildBattle;
		__bGuildBattleFish.val = v.m_bGuildBattleFish;
		__iDivisionState.val = v.m_iDivisionState;

		// Runs SetCrypt only after all members hold their new values, and only when IsCrypt is
		// set, so each wrapper receives the call after its copied value is in place.
		if (IsCrypt)
			SetCrypt();
	}
    
    /// <summary>
    /// Calls the base first and then every wrapper, list wrappers included. A member left out here
    /// would be skipped when SetCrypt runs, both directly and from Set.
    /// </summary>
    public override void SetCrypt()
    {
        base.SetCrypt();
        
		__iReturnCode.SetCrypt();
		__strFishID.SetCrypt();
		__fFishLength.SetCrypt();
		__iRewardGold.SetCrypt();
		__iRewardCash.SetCrypt();
		__strRewardItemID.SetCrypt();
		__iRewardExp.SetCrypt();
		__listWorldBest.SetCrypt();
		__listFriendBest.SetCrypt();
		__iRewardPoint.SetCrypt();
		__bNight.SetCrypt();
		__listEquipItem.SetCrypt();
		__iFishGrade.SetCrypt();
		__fFishLengthForHP.SetCrypt();
		__bRankChange.SetCrypt();
		__fMyOldFishLength.SetCrypt();
		__bRankChangeFriend.SetCrypt();
		__bRankChangeWorld.SetCrypt();
		__iRewardExpBefore.SetCrypt();
		__iRewardGoldBefore.SetCrypt();
		__iRewardItemCount.SetCrypt();
		__iRewardItemUpgrade.SetCrypt();
		__iRewardItemAttr.SetCrypt();
		__iFightingPlay.SetCrypt();
		__fFishMaxHp.SetCrypt();
		__fFishCurHp.SetCrypt();
		__listRewardItem.SetCrypt();
		__fFishFleeDist.SetCrypt();
		__iPlayCount.SetCrypt();
		__strFishCreateDate.SetCrypt();
		__strContestMyRankText.SetCrypt();
		__iRewardPxp.SetCrypt();
		__iRewardPxpBefore.SetCrypt();
		__listDropItems.SetCrypt();
		__bIsLiveBait.SetCrypt();
		__bContestTimeover.SetCrypt();
		__iRewardGuildPt.SetCrypt();
		__iRewardGuildPtBefore.SetCrypt();
		__bGuildBattle.SetCrypt();
		__bGuildBattleFish.SetCrypt();
		__iDivisionState.SetCrypt();
		
	}

	#region Stream Read Write

	/// <summary>
	/// Writes the members in a fixed order, each with a numeric tag. The first write that fails
	/// returns false at once, so the stream may already hold the earlier members. The tags have
	/// gaps, for example 1 then 3 then 4 then 7, and 36 then 39. Read must use the same numbers for
	/// each member.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__iReturnCode, 1))		return false;
		if(!s.Write(__strFishID, 3))		return false;
		if(!s.Write(__fFishLength, 4))		return false;
		if(!s.Write(__iRewardGold, 7))		return false;
		if(!s.Write(__iRewardCash, 8))		return false;
		if(!s.Write(__strRewardItemID, 9))		return false;
		if(!s.Write(__iRewardExp, 10))		return false;
		// Lists go through WriteArray and are passed by their public property, which returns the
		// same wrapper object as the private field.
		if(!s.WriteArray(m_listWorldBest, 18))		return false;
		if(!s.WriteArray(m_listFriendBest, 19))		return false;
		if(!s.Write(__iRewardPoint, 20))		return false;
		if(!s.Write(__bNight, 21))		return false;
		if(!s.WriteArray(m_listEquipItem, 25))		return false;
		if(!s.Write(__iFishGrade, 26))		return false;
		if(!s.Write(__fFishLengthForHP, 27))		return false;
		if(!s.Write(__bRankChange, 28))		return false;
		if(!s.Write(__fMyOldFishLength, 29))		return false;
		if(!s.Write(__bRankChangeFriend, 30))		return false;
		if(!s.Write(__bRankChangeWorld, 31))		return false;
		if(!s.Write(__iRewardExpBefore, 32))		return false;
		if(!s.Write(__iRewardGoldBefore, 33))		return false;
		if(!s.Write(__iRewardItemCount, 34))		return false;
		if(!s.Write(__iRewardItemUpgrade, 35))		return false;
		if(!s.Write(__iRewardItemAttr, 36))		return false;
		// The tag jumps from 36 to 39 here and from 51 to 55 further down. Tags are matched by
		// number, so the gaps must be kept as they are.
		if(!s.Write(__iFightingPlay, 39))		return false;
		if(!s.Write(__fFishMaxHp, 40))		return false;
		if(!s.Write(__fFishCurHp, 41))		return false;
		if(!s.WriteArray(m_listRewardItem, 42))		return false;
		if(!s.Write(__fFishFleeDist, 43))		return false;
		if(!s.Write(__iPlayCount, 44))		return false;
		if(!s.Write(__strFishCreateDate, 45))		return false;
		if(!s.Write(__strContestMyRankText, 46))		return false;
		if(!s.Write(__iRewardPxp, 47))		return false;
		if(!s.Write(__iRewardPxpBefore, 48))		return false;
		if(!s.WriteArray(m_listDropItems, 49))		return false;
		if(!s.Write(__bIsLiveBait, 50))		return false;
		if(!s.Write(__bContestTimeover, 51))		return false;
		if(!s.Write(__iRewardGuildPt, 55))		return false;
		if(!s.Write(__iRewardGuildPtBefore, 56))		return false;
		if(!s.Write(__bGuildBattle, 57))		return false;
		if(!s.Write(__bGuildBattleFish, 58))		return false;
		if(!s.Write(__iDivisionState, 59))		return false;
		return true;
	}
    
    /// <summary>
    /// Reads in the same order and with the same tags as Write. On the first false it returns
    /// immediately, and any member after that point keeps whatever value it held before the call,
    /// such as the constructor's default.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
	{
		if(!s.Read(__iReturnCode, 1))		return false;
		if(!s.Read(__strFishID, 3))		return false;
		if(!s.Read(__fFishLength, 4))		return false;
		if(!s.Read(__iRewardGold, 7))		return false;
		if(!s.Read(__iRewardCash, 8))		return false;
		if(!s.Read(__strRewardItemID, 9))		return false;
		if(!s.Read(__iRewardExp, 10))		return false;
		// Lists are filled through ReadArray into the existing wrapper objects under tags 18, 19,
		// 25, 42 and 49, the same tags Write uses.
		if(!s.ReadArray(m_listWorldBest, 18))		return false;
		if(!s.ReadArray(m_listFriendBest, 19))		return false;
		if(!s.Read(__iRewardPoint, 20))		return false;
		if(!s.Read(__bNight, 21))		return false;
		if(!s.ReadArray(m_listEquipItem, 25))		return false;
		if(!s.Read(__iFishGrade, 26))		return false;
		if(!s.Read(__fFishLengthForHP, 27))		return false;
		if(!s.Read(__bRankChange, 28))		return false;
		if(!s.Read(__fMyOldFishLength, 29))		return false;
		if(!s.Read(__bRankChangeFriend, 30))		return false;
		if(!s.Read(__bRankChangeWorld, 31))		return false;
		if(!s.Read(__iRewardExpBefore, 32))		return false;
		if(!s.Read(__iRewardGoldBefore, 33))		return false;
		if(!s.Read(__iRewardItemCount, 34))		return false;
		if(!s.Read(__iRewardItemUpgrade, 35))		return false;
		if(!s.Read(__iRewardItemAttr, 36))		return false;
		if(!s.Read(__iFightingPlay, 39))		return false;
		if(!s.Read(__fFishMaxHp, 40))		return false;
		if(!s.Read(__fFishCurHp, 41))		return false;
		if(!s.ReadArray(m_listRewardItem, 42))		return false;
		if(!s.Read(__fFishFleeDist, 43))		return false;
		if(!s.Read(__iPlayCount, 44))		return false;
		if(!s.Read(__strFishCreateDate, 45))		return false;
		if(!s.Read(__strContestMyRankText, 46))		return false;
		if(!s.Read(__iRewardPxp, 47))		return false;
		if(!s.Read(__iRewardPxpBefore, 48))		return false;
		if(!s.ReadArray(m_listDropItems, 49))		return false;
		if(!s.Read(__bIsLiveBait, 50))		return false;
		if(!s.Read(__bContestTimeover, 51))		return false;
		if(!s.Read(__iRewardGuildPt, 55))		return false;
		if(!s.Read(__iRewardGuildPtBefore, 56))		return false;
		if(!s.Read(__bGuildBattle, 57))		return false;
		if(!s.Read(__bGuildBattleFish, 58))		return false;
		if(!s.Read(__iDivisionState, 59))		return false;
		return true;
	}

	#endregion

	#region JSON Read Write

	/// <summary>
	/// Writes each member under the key "m" plus its stream tag; for example m_iRewardGold, tag 7,
	/// becomes "m7", and m_iDivisionState, tag 59, becomes "m59". Read(JSONObject) expects exactly
	/// these keys.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
		json.SetField("m3", m_strFishID);
		json.SetField("m4", m_fFishLength);
		json.SetField("m7", m_iRewardGold);
		json.SetField("m8", m_iRewardCash);
		json.SetField("m9", m_strRewardItemID);
		json.SetField("m10", m_iRewardExp);
		{
			// Each list becomes a JSON array. Every element writes itself into a fresh OBJECT node
			// that is then appended, so an empty list produces an empty array and the key is still
			// set.
			JSONObject jso_m18 = new JSONObject(JSONObject.Type.ARRAY);
			foreach(FishingLandingRankData val in m_listWorldBest)
			{
				JSONObject jso__m18 = new JSONObject(JSONObject.Type.OBJECT);
				val.Write(jso__m18);
				jso_m18.Add(jso__m18);
			}
			json.SetField("m18", jso_m18);
		}
		{
			JSONObject jso_m19 = new JSONObject(JSONObject.Type.ARRAY);
			foreach(FishingLandingRankData val in m_listFriendBest)
			{
				JSONObject jso__m19 = new JSONObject(JSONObject.Type.OBJECT);
				val.Write(jso__m19);
				jso_m19.Add(jso__m19);
			}
			json.SetField("m19", jso_m19);
		}
		json.SetField("m20", m_iRewardPoint);
		json.SetField("m21", m_bNight);
		{
			JSONObject jso_m25 = new JSONObject(JSONObject.Type.ARRAY);
			// Equipped items use the same array-of-objects layout, with each FishingItem writing
			// its own fields.
			foreach(FishingItem val in m_listEquipItem)
			{
				JSONObject jso__m25 = new JSONObject(JSONObject.Type.OBJECT);
				val.Write(jso__m25);
				jso_m25.Add(jso__m25);
			}
			json.SetField("m25", jso_m25);
		}
		json.SetField("m26", m_iFishGrade);
		json.SetField("m27", m_fFishLengthForHP);
		json.SetField("m28", m_bRankChange);
		json.SetField("m29", m_fMyOldFishLength);
		json.SetField("m30", m_bRankChangeFriend);
		json.SetField("m31", m_bRankChangeWorld);
		json.SetField("m32", m_iRewardExpBefore);
		json.SetField("m33", m_iRewardGoldBefore);
		json.SetField("m34", m_iRewardItemCount);
		json.SetField("m35", m_iRewardItemUpgrade);
		// m_iRewardItemAttr is a string, so "m36" holds a string even though the i prefix suggests
		// an integer.
		json.SetField("m36", m_iRewardItemAttr);
		json.SetField("m39", m_iFightingPlay);
		json.SetField("m40", m_fFishMaxHp);
		json.SetField("m41", m_fFishCurHp);
		{
			JSONObject jso_m42 = new JSONObject(JSONObject.Type.ARRAY);
			foreach(FishingItem val in m_listRewardItem)
			{
				JSONObject jso__m42 = new JSONObject(JSONObject.Type.OBJECT);
				val.Write(jso__m42);
				jso_m42.Add(jso__m42);
			}
			json.SetField("m42", jso_m42);
		}
		json.SetField("m43", m_fFishFleeDist);
		json.SetField("m44", m_iPlayCount);
		json.SetField("m45", m_strFishCreateDate);
		json.SetField("m46", m_strContestMyRankText);
		json.SetField("m47", m_iRewardPxp);
		json.SetField("m48", m_iRewardPxpBefore);
		{
			JSONObject jso_m49 = new JSONObject(JSONObject.Type.ARRAY);
			foreach(FishingItem val in m_listDropItems)
			{
				JSONObject jso__m49 = new JSONObject(JSONObject.Type.OBJECT);
				val.Write(jso__m49);
				jso_m49.Add(jso__m49);
			}
			json.SetField("m49", jso_m49);
		}
		json.SetField("m50", m_bIsLiveBait);
		json.SetField("m51", m_bContestTimeover);
		json.SetField("m55", m_iRewardGuildPt);
		json.SetField("m56", m_iRewardGuildPtBefore);
		json.SetField("m57", m_bGuildBattle);
		json.SetField("m58", m_bGuildBattleFish);
		json.SetField("m59", m_iDivisionState);
	}
    
    /// <summary>
    /// Scalars are assigned straight from json[key] with the accessor that matches each type: .i,
    /// .f, .str or .b. A list key is used only when its node is an ARRAY, and otherwise that list
    /// is left untouched. Elements are added with Add and the list is not cleared first, so reading
    /// into an instance that already holds entries appends to them.
    /// </summary>
    public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		m_strFishID = json["m3"].str;
		m_fFishLength = json["m4"].f;
		m_iRewardGold = json["m7"].i;
		m_iRewardCash = json["m8"].i;
		m_strRewardItemID = json["m9"].str;
		m_iRewardExp = json["m10"].i;
		// Element handling, traced: if "m18" is [ {..}, 5, {..} ], the middle element is not an
		// OBJECT, so it logs an error and is skipped, and two FishingLandingRankData entries are
		// added to m_listWorldBest.
		if(json["m18"].type == JSONObject.Type.ARRAY)
		{
			for(int i=0; i<json["m18"].Count; ++i)
			{
				JSONObject jso_m18 = json["m18"][i];
				if(jso_m18.type != JSONObject.Type.OBJECT)
				{
					// The error log depends on D.L, but the element is skipped with continue
					// either way, so one bad element never stops the rest of the array from
					// loading.
					if(D.L) Debug.LogError("json is not object," + jso_m18.type);
					continue;
				}
				// A new instance is built for each element, so every entry added to the list is a
				// separate object filled by its own Read.
				var val_m18 = new FishingLandingRankData();
				val_m18.Read(jso_m18);
				m_listWorldBest.Add(val_m18);
			}
		}
		if(json["m19"].type == JSONObject.Type.ARRAY)
		{
			for(int i=0; i<json["m19"].Count; ++i)
			{
				JSONObject jso_m19 = json["m19"][i];
				if(jso_m19.type != JSONObject.Type.OBJECT)
				{
					if(D.L) Debug.LogError("json is not object," + jso_m19.type);
					continue;
				}
				var val_m19 = new FishingLandingRankData();
				val_m19.Read(jso_m19);
				m_listFriendBest.Add(val_m19);
			}
		}
		m_iRewardPoint = json["m20"].i;
		m_bNight = json["m21"].b;
		// Equipped items follow the same rule: the node must be an ARRAY and each element must be
		// an OBJECT, and each valid element is read into a new FishingItem.
		if(json["m25"].type == JSONObject.Type.ARRAY)
		{
			for(int i=0; i<json["m25"].Count; ++i)
			{
				JSONObject jso_m25 = json["m25"][i];
				if(jso_m25.type != JSONObject.Type.OBJECT)
				{
					if(D.L) Debug.LogError("json is not object," + jso_m25.type);
					continue;
				}
				var val_m25 = new FishingItem();
				val_m25.Read(jso_m25);
				m_listEquipItem.Add(val_m25);
			}
		}
		m_iFishGrade = json["m26"].i;
		m_fFishLengthForHP = json["m27"].f;
		m_bRankChange = json["m28"].b;
		m_fMyOldFishLength = json["m29"].f;
		m_bRankChangeFriend = json["m30"].b;
		m_bRankChangeWorld = json["m31"].b;
		m_iRewardExpBefore = json["m32"].i;
		m_iRewardGoldBefore = json["m33"].i;
		m_iRewardItemCount = json["m34"].i;
		m_iRewardItemUpgrade = json["m35"].i;
		// The .str accessor matches the string type of this member.
		m_iRewardItemAttr = json["m36"].str;
		m_iFightingPlay = json["m39"].i;
		m_fFishMaxHp = json["m40"].f;
		m_fFishCurHp = json["m41"].f;
		// Reward items, and the drop items below, use the same array check, the same skipping of
		// non-objects and the same appending Add as the ranking lists.
		if(json["m42"].type == JSONObject.Type.ARRAY)
		{
			for(int i=0; i<json["m42"].Count; ++i)
			{
				JSONObject jso_m42 = json["m42"][i];
				if(jso_m42.type != JSONObject.Type.OBJECT)
				{
					if(D.L) Debug.LogError("json is not object," + jso_m42.type);
					continue;
				}
				var val_m42 = new FishingItem();
				val_m42.Read(jso_m42);
				m_listRewardItem.Add(val_m42);
			}
		}
		// The scalar members after the lists are read with the same direct assignments, so their
		// order here does not affect the result. They are kept in tag order to mirror Write.
		m_fFishFleeDist = json["m43"].f;
		m_iPlayCount = json["m44"].i;
		m_strFishCreateDate = json["m45"].str;
		m_strContestMyRankText = json["m46"].str;
		m_iRewardPxp = json["m47"].i;
		m_iRewardPxpBefore = json["m48"].i;
		if(json["m49"].type == JSONObject.Type.ARRAY)
		{
			for(int i=0; i<json["m49"].Count; ++i)
			{
				JSONObject jso_m49 = json["m49"][i];
				if(jso_m49.type != JSONObject.Type.OBJECT)
				{
					if(D.L) Debug.LogError("json is not object," + jso_m49.type);
					continue;
				}
				var val_m49 = new FishingItem();
				val_m49.Read(jso_m49);
				m_listDropItems.Add(val_m49);
			}
		}
		// The last guild and contest members use keys "m50" to "m59" with the same gaps as the
		// stream tags, and these must match the keys written by Write(JSONObject).
		m_bIsLiveBait = json["m50"].b;
		m_bContestTimeover = json["m51"].b;
		m_iRewardGuildPt = json["m55"].i;
		m_iRewardGuildPtBefore = json["m56"].i;
		m_bGuildBattle = json["m57"].b;
		m_bGuildBattleFish = json["m58"].b;
		m_iDivisionState = json["m59"].i;
	}

	#endregion
}
