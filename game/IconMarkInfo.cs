/*
 * Decides which badge (new, event, max or none) each menu icon shows. A lazily created singleton
 * fills, in Init, a delegate table indexed by EIconType; the static CheckMark and its wrappers go
 * through Instance to CheckFunc, which calls the table entry. Each check reads global game state
 * such as UserInfo, GameData and the various info classes. The Aqua check also refills a list of
 * aquarium ids, which IsMaxAqua and IsMaxAquaOnlyGuild read, so those answers reflect the most
 * recent Aqua check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IconMarkInfo
{
    /// <summary>
    /// Max is the table size (20); a new type placed before Max also needs a delegate assigned in
    /// Init.
    /// </summary>
    public enum EIconType
    {
        Achievement = 0,
        GuildAchievement,
        Aqua,
		Battle,
        DailyMissionEvent,
        Events,
        FishBook,
        Friend,
        Gacha,
        MailBox,
        GachaPearl,
		MercuryEvent,
        GachaBox,
        GachaCashPearl,
        GachaGoldPearl,
		SkillPractice,
		TimeAttackMission,
		GuildShop,
		Notice,
        Division,
        Max
    }

    public delegate IconMarkType DelegateCheckNewMark();

    private static IconMarkInfo s_instance = null;
    /// <summary>
    /// Init runs right after construction, so the table is filled before the first caller gets the
    /// instance.
    /// </summary>
    public static IconMarkInfo Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new IconMarkInfo();
                s_instance.Init();
            }

            return s_instance;
        }
    }

    /// <summary>
    /// These static fields hold enum values that Init uses as table indexes; DailyMission refers to
    /// DailyMissionEvent.
    /// </summary>
    static public EIconType Achievement = EIconType.Achievement;
    static public EIconType GuildAchievement = EIconType.GuildAchievement;
    static public EIconType Aqua = EIconType.Aqua;
	static public EIconType Battle = EIconType.Battle;
	static public EIconType DailyMission = EIconType.DailyMissionEvent;
	static public EIconType Events = EIconType.Events;
    static public EIconType FishBook = EIconType.FishBook;
    static public EIconType Friend = EIconType.Friend;
    static public EIconType Gacha = EIconType.Gacha;
    static public EIconType MailBox = EIconType.MailBox;
    static public EIconType GachaPearl = EIconType.GachaPearl;
	static public EIconType MercuryEvent = EIconType.MercuryEvent;
    static public EIconType GachaBox = EIconType.GachaBox;
    static public EIconType GachaCashPearl = EIconType.GachaCashPearl;
    static public EIconType GachaGoldPearl = EIconType.GachaGoldPearl;
	static public EIconType SkillPractice = EIconType.SkillPractice;
	static public EIconType TimeAttackMission = EIconType.TimeAttackMission;
    static public EIconType GuildShop = EIconType.GuildShop;
	static public EIconType Notice = EIconType.Notice;

    static public EIconType Division = EIconType.Division;

    /// <summary>
    /// One delegate per EIconType below Max, indexed by the enum's integer value.
    /// </summary>
    public DelegateCheckNewMark[] m_delCheckFunctions;

	/// <summary>
	/// Ids of aquariums holding at least one fully grown fish, rebuilt by CheckAquaMaxFish.
	/// </summary>
	List<string> m_listShowTagAuqaId = new List<string>();

    public IconMarkInfo()
    {
    }

    void Init()
    {
        m_delCheckFunctions = new DelegateCheckNewMark[(int)EIconType.Max];

        m_delCheckFunctions[(int)Achievement] = CheckNewAchievement;
        m_delCheckFunctions[(int)GuildAchievement] = CheckNewGuildAchievement;
        m_delCheckFunctions[(int)Aqua] = CheckAquaMaxFish;
        m_delCheckFunctions[(int)Battle] = CheckNewBattle;
        m_delCheckFunctions[(int)DailyMission] = CheckNewDailyMissionEvent;
        m_delCheckFunctions[(int)Events] = CheckEvents;
        m_delCheckFunctions[(int)FishBook] = CheckNewCompleteFishBook;
        m_delCheckFunctions[(int)Friend] = CheckNewReqFriend;
        m_delCheckFunctions[(int)Gacha] = CheckEventGacha;
        m_delCheckFunctions[(int)MailBox] = CheckMailBox;
        m_delCheckFunctions[(int)GachaPearl] = CheckEventGachaPearl;
	    m_delCheckFunctions[(int)MercuryEvent] = CheckMercuryEvents;
        m_delCheckFunctions[(int)GachaBox] = CheckCashlBox;
        m_delCheckFunctions[(int)GachaCashPearl] = CheckCashPearlBox;
        m_delCheckFunctions[(int)GachaGoldPearl] = CheckGoldPearlBox;
	    m_delCheckFunctions[(int)SkillPractice] = CheckSkillPractice;
	    m_delCheckFunctions[(int)TimeAttackMission] = CheckTimeAttackMission;
	    m_delCheckFunctions[(int)GuildShop] = CheckGuildShop;
	    m_delCheckFunctions[(int)Notice] = CheckNotice;

        m_delCheckFunctions[(int)Division] = CheckDivision;
    }

    /// <summary>
    /// Returns true at the first type whose check yields New, so later checks are not run; an empty
    /// argument list gives false.
    /// </summary>
    public static bool CheckNewMark(params EIconType[] types)
    {
        bool bFind = false;
        bool exist = false;

        for (int i = 0; i < types.Length; i++)
        {
            exist = CheckMark(types[i]) == IconMarkType.New ? true : false;
            bFind = bFind || exist;

            if (bFind)
            {
                return true;
            }
        }

        return false;
    }
    public static bool CheckNewMark(EIconType eType)
    {
        return CheckMark(eType) == IconMarkType.New ? true : false;
    }

    public static bool CheckEventMark(EIconType eType)
    {
        return CheckMark(eType) == IconMarkType.Events ? true : false;
    }

    public static bool CheckMaxMark(EIconType eType)
    {
        return CheckMark(eType) == IconMarkType.Max ? true : false;
    }

    public static IconMarkType CheckMark(EIconType eType)
    {
        return Instance.CheckFunc(eType);
    }


    /// <summary>
    /// Only the upper bound is checked: an index past the last slot, e.g. Max (20) against last
    /// index 19, logs when D.L is set and returns None.
    /// </summary>
    IconMarkType CheckFunc( EIconType eType )
    {
        int iIdx = (int)eType;

        if (iIdx > m_delCheckFunctions.Length - 1)
        {
            if (D.L)
            {
                UnityEngine.Debug.LogError("index error. index=" + iIdx + ", delegate lastIdx="
                                           + (m_delCheckFunctions.Length - 1));
            }

            return IconMarkType.None;
        }

        return m_delCheckFunctions[iIdx]();
    }

    IconMarkType CheckNewAchievement()
    {
        if (AchievementInfo.IsNewUserAchieve())
        {
            return IconMarkType.New;
        }

        return IconMarkType.None;
    }

    IconMarkType CheckNewGuildAchievement()
    {
        if (AchievementInfo.IsNewGuildAchieve())
        {
            return IconMarkType.New;
        }

        return IconMarkType.None;
    }

	/// <summary>
	/// Looks up an id in the list filled by the last Aqua check, matching when CompareTo returns 0.
	/// </summary>
	public bool IsMaxAqua( string strId )
	{
		foreach( string strAquaId in m_listShowTagAuqaId )
		{
			if( strAquaId.CompareTo(strId) == 0 )
			{
                return true;
			}
		}

        return false;
	}
	
	/// <summary>
	/// True only when the list is not empty and no id in it starts with "Aq".
	/// </summary>
	public bool IsMaxAquaOnlyGuild()
	{
		foreach (string strAquaId in m_listShowTagAuqaId)
		{
			if (strAquaId.StartsWith("Aq"))
			{
				return false;
			}
		}
		
		if (m_listShowTagAuqaId.Count == 0)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Personal aquariums are scanned first, and guild aquariums only while the user has joined a
	/// guild; Max is returned if any aquarium was added.
	/// </summary>
	IconMarkType CheckAquaMaxFish()
    {
        m_listShowTagAuqaId.Clear();

		foreach (FishingAquarium aqua in UserInfo.Data.m_listAquarium)
        {
            FindMaxFishInAqua( aqua );
        }

		if( GuildInfo.IsJoined() )
		{
			foreach (FishingAquarium aqua in UserInfo.Data.m_listAquariumGuild )
			{
				FindMaxFishInAqua( aqua );
			}
		}

        if (m_listShowTagAuqaId.Count > 0)
        {
            return IconMarkType.Max;
        }

        return IconMarkType.None;
    }

    /// <summary>
    /// Adds the aquarium id once, at the first fish that is or would now be fully grown. Target
    /// seconds are m_iGrowthMax * m_iGrowthMinute * 60, e.g. 10*30*60 = 18000. Time since the move
    /// date is scaled by the aquarium's m_fGrowthOption: 3600 s at 1.5 gives 5400, and a stored
    /// 13000 plus 5400 reaches 18400, so the id is added.
    /// </summary>
    void FindMaxFishInAqua(FishingAquarium aqua)
    {
        DateTime now = DateTime.Now;
        DateTime fishDate;
        TimeSpan timeSpan;

        int iDiffSec;
        int iNowGrowthSec;
        int iNewTotalGrowSec;
        int iFishGrowthTime;

        FishData fishData = null;

        AquariumData aquaData = GameData.GetAquarium(aqua.m_strAquariumID);
        if (aquaData == null)
        {
            return;
        }

        foreach( FishingAquaFish aquaFish in aqua.m_listAquaFish )
        {
            // Ids that GameData does not know as fish are skipped.
            if (GameData.IsFish(aquaFish.m_strFishID) == false)
            {
                continue;
            }

            fishData = GameData.GetFish( aquaFish.m_strFishID );
            iFishGrowthTime = fishData.m_iGrowthMax * fishData.m_iGrowthMinute * 60;

            if (aquaFish.m_iTotalGrowTime >= iFishGrowthTime)
            {
                m_listShowTagAuqaId.Add(aqua.m_strAquariumID);
                break;
            }

            fishDate = GetAquaFishDate( aquaFish.m_strFishMoveDate );
            timeSpan = TimeSpan.FromTicks( now.Ticks - fishDate.Ticks );

            // A move date in the future yields 0 seconds instead of a negative value.
            iDiffSec = Mathf.Max( 0, (int)timeSpan.TotalSeconds );
            iDiffSec = Mathf.FloorToInt( iDiffSec * aquaData.m_fGrowthOption );

            iNowGrowthSec = aquaFish.m_iTotalGrowTime;
            iNewTotalGrowSec = iNowGrowthSec + iDiffSec;

            if ( iNewTotalGrowSec >= iFishGrowthTime )
            {
                m_listShowTagAuqaId.Add(aqua.m_strAquariumID); 
                break;
            }
        }
    }
    
    /// <summary>
    /// Reads the first 14 characters as yyyyMMddHHmmss, e.g. "20240102030405"; any further
    /// characters are ignored, and a shorter string logs and returns UnityUtil.DefaultDate.
    /// </summary>
    DateTime GetAquaFishDate(string strDate)
    {
        DateTime date = UnityUtil.DefaultDate;

        if (strDate.Length < 14)
        {
            if (D.L)
            {
                UnityEngine.Debug.LogError("Unknown date format. " + strDate);
            }

            return date;
        }

        string strYear = strDate.Substring(0, 4);
        string strMonth = strDate.Substring(4, 2);
        string strDay = strDate.Substring(6, 2);
        string strHour = strDate.Substring(8, 2);
        string strMin = strDate.Substring(10, 2);
        string strSec = strDate.Substring(12, 2);

        int iYear;
        int iMonth;
        int iDay;
        int iHour;
        int iMin;
        int iSec;

        int.TryParse(strYear, out iYear);
        int.TryParse(strMonth, out iMonth);
        int.TryParse(strDay, out iDay);
        int.TryParse(strHour, out iHour);
        int.TryParse(strMin, out iMin);
        int.TryParse(strSec, out iSec);

        date = new DateTime(iYear, iMonth, iDay, iHour, iMin, iSec);

        return date;
    }

    IconMarkType CheckNewBattle()
    {
        bool bNewMark = BattleInfo.m_bNewMark;
        return bNewMark ? IconMarkType.New : IconMarkType.None;
    }

    IconMarkType CheckNewDailyMissionEvent()
    {
        bool bExist = DailyMissionEventInfo.Instance.IsMissionExist;

        return bExist ? IconMarkType.New : IconMarkType.None;
    }

    /// <summary>
    /// The Events icon always shows no mark.
    /// </summary>
    IconMarkType CheckEvents()
    {
        return IconMarkType.None;
    }

	/// <summary>
	/// New unless both the free pearl ticket is used and IsNewPearlBox is set.
	/// </summary>
	IconMarkType CheckCashlBox()
	{
        return UserInfo.IsUseFreePearlTicket && UserInfo.IsNewPearlBox ? IconMarkType.None : IconMarkType.New;
	}

    IconMarkType CheckCashPearlBox()
    {
        return UserInfo.IsUseFreePearlTicket ? IconMarkType.None : IconMarkType.New;
    }

	IconMarkType CheckGoldPearlBox()
	{
		return UserInfo.IsNewPearlBox ? IconMarkType.None : IconMarkType.New;
	}

	IconMarkType CheckSkillPractice()
	{
        return SkillInfo.IsNew() ? IconMarkType.New : IconMarkType.None;
	}
	
	/// <summary>
	/// This type uses the Events mark rather than New.
	/// </summary>
	IconMarkType CheckTimeAttackMission()
	{
        return MissionInfo.m_bExistEvent ? IconMarkType.Events : IconMarkType.None;
	}

    IconMarkType CheckGuildShop()
    {
        return GuildInfo.IsGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_STORE_UNLOCK) ? IconMarkType.New : IconMarkType.None;
    }
	
	/// <summary>
	/// Compares the current notice version with the one stored under "Notice_Version"; with nothing
	/// stored the stored value counts as 0, and with "3" stored, version 4 gives New.
	/// </summary>
	IconMarkType CheckNotice()
	{
		int iNoticeVersion = 0;

		string strVersion = UserInfo.GetFirstEnter("Notice_Version");
		if (strVersion != null)
		{
			iNoticeVersion = int.Parse(strVersion);
		}

		return ( UserInfo.NoticeVersion > iNoticeVersion ) ? IconMarkType.New : IconMarkType.None;
	}

    IconMarkType CheckDivision()
    {
        IconMarkType type = IconMarkType.None;

        if (UserInfo.Division.CheckAllNew())
        {
            type = IconMarkType.New;
        }

        return type;
    }

    /// <summary>
    /// Only fish books whose m_iIdx is 0 are checked, stopping at the first with a new completion.
    /// </summary>
    IconMarkType CheckNewCompleteFishBook()
    {
        bool bExist = false;
        foreach (FishBookData data in GameData.ListFishBook)
        {
            if (data.m_iIdx == 0)
            {
                bExist = FishBookInfo.Instance.IsExistNewComplete(data.m_strFishBookID);

                if (bExist)
                {
                    break;
                }
            }
        }
        return bExist ? IconMarkType.New : IconMarkType.None;
    }

    IconMarkType CheckNewReqFriend()
    {
        return UserInfo.IsExistNeedFriendResponse ? IconMarkType.New : IconMarkType.None;
    }

    /// <summary>
    /// Events when grade assurance is on, an equip gacha event runs, or the cash gacha for the
    /// user's level has a positive cash10_price; missing gacha data for the level logs and returns
    /// None.
    /// </summary>
    IconMarkType CheckEventGacha()
    {
        bool bEvent = false;

        if (GachaInfo.m_bAssuerOfGrade)
        {
            bEvent = true;
        }
        else if (GameData.IsGachaEvent_Equip)
        {
            bEvent = true;
        }
        else
        {
            GachaData gachaData = GameData.GetCashGacha(UserInfo.Data.m_iLevel);

            if (gachaData == null)
            {
                if (D.L)
                {
                    UnityEngine.Debug.LogError("CheckEventGacha: data is null, lv=" + UserInfo.Data.m_iLevel);
                }

                return IconMarkType.None;
            }

            string strGachaId = gachaData.m_strID;

            if (GachaPriceInfo.InstanceMap.ContainsKey(strGachaId))
            {
                GachaPriceInfo priceInfo = GachaPriceInfo.InstanceMap[strGachaId];

                if (priceInfo.cash10_price > 0)
                {
                    bEvent = true;
                }
            }
        }

        return bEvent ? IconMarkType.Events : IconMarkType.None;
    }

    /// <summary>
    /// Same rule as CheckEventGacha for the pearl gacha, without the grade assurance flag or the
    /// level lookup.
    /// </summary>
    IconMarkType CheckEventGachaPearl()
    {
        bool bEvent = false;

        if (GameData.IsGachaEvent_Pearl)
        {
            bEvent = true;
        }
        else
        {
            GachaJewelleryData gachaData = GameData.GetCashPearlGacha();

            string strGachaId = gachaData.m_strID;

            if (GachaPriceInfo.InstanceMap.ContainsKey(strGachaId))
            {
                GachaPriceInfo priceInfo = GachaPriceInfo.InstanceMap[strGachaId];

                if (priceInfo.cash10_price > 0)
                {
                    bEvent = true;
                }
            }
        }

        return bEvent ? IconMarkType.Events : IconMarkType.None;
    }

    IconMarkType CheckMailBox()
    {
        bool bExist = UserInfo.IsMailExists;

        return bExist ? IconMarkType.New : IconMarkType.None;
    }
	
	IconMarkType CheckMercuryEvents()
	{
		// New until LiveMercuryEventInfo reports that the event was entered.
		return LiveMercuryEventInfo.CheckFirstEnter() ? IconMarkType.None : IconMarkType.New;
	}
}
