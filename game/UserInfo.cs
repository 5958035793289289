/*
 * Holds the signed-in player's client state in one place. A single instance owns the saved
 * FishingUserInfo and FishingPlayData plus the guild and division snapshots, while session values
 * such as friends, pearls, events, tutorial steps and server time sit in static fields. Load
 * converts older binary files to encrypted JSON and reads per-account files from a folder named by
 * HubUID. When the main files are missing or belong to another user, it falls back to new-player
 * defaults, then repairs equipment and removes duplicates. Save only raises IsSave; SaveNow or
 * SaveNowIfNeed later call _Save to write the files, and Clear resets everything on logout or
 * reset.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class UserInfo {
	//-------------------------------------------------------------------
	//----------------------------------정보 새로고침관련하여 유저 데이터 아이디 보관--------
	public const string NEWMARK_PEARLBOX = "NEWMARK_PEARLBOX";

	//------------------------------------------------
	private UserInfo() {
		// Clear runs while the static initializers are still in progress, because Instance is
		// built before the fields declared after it. At this point Division and PearlSortOption
		// are still null, which is why ClearFriend checks Division and the SelectedFriendMainPearl
		// setter checks PearlSortOption before using them. Static collections declared later are
		// then assigned again by their own initializers.
		Clear();
	}
	/// <summary>
	/// The constructor is private, so this is the only object. The static accessors such as Data
	/// and PlayData read its fields on every call, so when Load or Clear replaces
	/// m_FishingUserInfo, every caller sees the new object at once.
	/// </summary>
	public static UserInfo Instance = new UserInfo();

	/// <summary>
	/// Load sets this to true before reading and sets it back to false only when save2.txt and
	/// play2.txt were both read for the current UserUID. Clear also sets it to true.
	/// </summary>
	public static bool FirstLogin = false;
    public static long HubUID = 0;
    public static long UserUID = 0;
    /// <summary>
    /// Backing store for HubID; the setter keeps it trimmed.
    /// </summary>
    static string s_hubid;
	public static int	    Tier = 0;		// 현재 HUB 랭크
	public static int GachaPearlType = 0;

    public static bool IsMailExists = false;
    public static bool IsBattleExist = false;

    public static bool IsShowHelpUpgrade = false;
    public static bool LowPerformanceDevice = false;
    public static bool NotSupportMetalAPI = false;
    public static bool NotSupportShaderCubeMap = false;

    public static bool IsNeedSyncFriend = false;
    public static bool IsUseFreePearlTicket = false;
    public static bool IsNewPearlBox = false;
    public static bool IsSendFightingLogWhenLanding = false;
    public static bool IsRecvChatFilter = false;

    public static int NoticeVersion = 0;

    public static bool IsEvolutionEvent = false;
    public static bool IsGoogleOneDallorEvent = false;

    public static bool IsMovingToFirstScene = false;

	public static bool IsSendGuildLoginMessage = false;
    public static long LastRecvGuildChatHistory = 0;

	public static int ServerTime_LastReceivedTimestamp = 0;
	public static float ServerTime_LastReceivedTimeSinceStartup = 0.0f;
	/// <summary>
	/// Estimates the current server time in whole seconds: the last received timestamp plus the
	/// real time elapsed since it arrived, truncated to int. Example: timestamp 1000 received at
	/// realtimeSinceStartup 50.0 and read at 62.7 gives 1000 + 12 = 1012. Both ServerTime_ fields
	/// must be updated together when a new server time arrives.
	/// </summary>
	public static int ServerTime_ServerTimestamp {
		get {
			float elapse = Time.realtimeSinceStartup - ServerTime_LastReceivedTimeSinceStartup;
			return ServerTime_LastReceivedTimestamp + (int)elapse;
		}
	}

	public static LANGUAGE_OPTION ExtraProhibitChatwordLanguage = LANGUAGE_OPTION.null_language;

	public static	string            HubCountry { get { return Hub2Manager.Instance.country; } }
	public static	string            HubPicture { get { return Hub2Manager.Instance.picture; } }

	public static string HubID {
		get {
			return s_hubid;
		}
		// Surrounding whitespace is trimmed. Null is kept as null, and _Save's IsNullOrEmpty check
		// then refuses to write anything.
		set {
			if (value == null) {
				s_hubid = null;
			} else {
				s_hubid = value.Trim();
			}
		}
	}

	/// <summary>
	/// Used as a set of pending category keys; the stored value is always 1. It is null until the
	/// first AddMercuryEvent call, and Clear sets it back to null.
	/// </summary>
	static Dictionary<string,int> LastMercuryEventUpdate = null;
	public	static bool IsMercuryEventExists {
		get {
			if (LastMercuryEventUpdate == null) return false;
			// An emptied dictionary, left behind after CheckedMercuryEvent removes the last key,
			// is treated the same as null.
			if (LastMercuryEventUpdate.Count <= 0) return false;
			return true;
		}
	}
	public static bool ExistsMercuryEvent(string category) {
		if (LastMercuryEventUpdate == null) return false;
		return LastMercuryEventUpdate.ContainsKey(category);
	}
	public static void CheckedMercuryEvent(string category) {
		if (LastMercuryEventUpdate == null) return;
		LastMercuryEventUpdate.Remove(category);
	}
	public static void AddMercuryEvent(string category) {
		if (LastMercuryEventUpdate == null) {
			LastMercuryEventUpdate = new Dictionary<string, int>();
		}
		// Assigning through the indexer means adding an existing category again overwrites the
		// entry instead of throwing.
		LastMercuryEventUpdate[category] = 1;
	}

    public static bool CompleteLevelUpReward = false;
	public static string DataVersion = string.Empty;
	/// <summary>
	/// 3600 * 24 = 86400 seconds, one day.
	/// </summary>
	public static int SyncFriendInterval = 3600 * 24;

	static bool _IsTestServer = false;
	public static bool IsTestServer {
		get {
			return _IsTestServer;
		}
	}
	/// <summary>
	/// Only switches the flag on; nothing in this class switches it off again.
	/// </summary>
	public static void SetTestServer() {
		_IsTestServer = true;
	}


	
	private static	BCryptInt64		__nMainSocketItemUID	= new BCryptInt64(true);
	/// <summary>
	/// Setting the main pearl UID also rewrites m_bMain on every pearl in ListSocketItems. Only
	/// pearls whose socket UID equals the new value end up true, so assigning 0 or an unknown UID
	/// leaves no pearl marked as main.
	/// </summary>
	public static	long	m_nMainSocketItemUID {
		get {
			return	__nMainSocketItemUID.val;
		}
		set {
			__nMainSocketItemUID.val = value;
			foreach (EquipSocketItemInfo it in ListSocketItems) {
				if (it.m_nSocketItemUID == value)	it.m_bMain = true;
				else								it.m_bMain = false;
			}
		}
	}
	/// <summary>
	/// The pearl point values are kept in BCryptInt wrappers, and the int properties read and write
	/// them through .val.
	/// </summary>
	private	static	BCryptInt __iPearlPointMax = new BCryptInt(true);
	public	static	int	m_iPearlPointMax {
		get {
			return	__iPearlPointMax.val;
		}
		set {
			__iPearlPointMax.val = value;
		}
	}
	private	static	BCryptInt __iPrePearlPoint = new BCryptInt(true);
	public	static	int	m_iPrePearlPoint {
		get {
			return	__iPrePearlPoint.val;
		}
		set {
			__iPrePearlPoint.val = value;
		}
	}

	/// <summary>
	/// Unlike the neighbouring pearl values, this one is a plain int.
	/// </summary>
	public static int	    m_iTotalRecvPearlPoint = 0;

	public	static	Texture	m_texAquaDeco	= null;

	public	static SocialNetworkShortcutData SocialNetworkShortcutData = new SocialNetworkShortcutData();

	

	/// <summary>
	/// These DateTime.Now initial values are taken in local time when the class is first
	/// initialized.
	/// </summary>
	public static DateTime LastDailyQuestDate = DateTime.Now;
	public static string LastDailyQuestServerDate = string.Empty;
	public static DateTime LastLoadData = DateTime.Now;
    public static DateTime LastLoginDate = DateTime.Now;

	public static FishingResFish LastFishRes = null;
	public static FishingResDungeonTry LastDungeonFishRes = null;
	public static FishingResGuildGoldenTry LastTeamworkFishRes = null;
	public static FishingResFishLandingSuccess LastLandingSuccess = null;
	public static DateTime LastSyncLiveDate = DateTime.Now;
	public static bool ContestFish = false;
	public static DateTime ContestEndDate = DateTime.Now;
	public static UserDivisionInfo Division = new UserDivisionInfo();
	public static List<FishingContest> ListContest = new List<FishingContest>();
	public static List<FishingBattleInfo> ListFishingBattle = new List<FishingBattleInfo>();
	public static List<FishingBattleLog> ListFishingBattleLog = new List<FishingBattleLog>();
	public static List<EquipSocketItemInfo> ListSocketItems = new List<EquipSocketItemInfo>();
    
    ////// ---- END
    public void ClearFriend() {
		// Resets friend, mail, achievement, invitation, battle, level-up reward, notice and
		// friend-pearl state, and asks BattleInfo, GuildInfo, PopupLevelUpEventInfo and
		// ComebackEventInfo to clear their own state. Apart from the three instance lists cleared
		// first, collections are replaced with new instances (or null for ListFriendGameHub and
		// MapRecommendUser). Any code still holding a reference to an old collection keeps its old
		// contents.
		m_listMailItem.Clear();
		m_listMailEnergy.Clear();
        m_listLastAchievement.Clear();

		ListFriendNoGameHub = new List<Hub2Friend>();
		ListFriendGameHub = null;

		MapRecommendUser = null;
		MapInvitation3HubUID = new Dictionary<long, int>();
		CurInvitation3CompleteCount = 0;
		MaxInvitation3CompleteCount = 0;
		ListFishingBattle = new List<FishingBattleInfo>();
		ListFishingBattleLog = new List<FishingBattleLog>();

		MapLevelReward = new Dictionary<int, LevelUpRewardData>();
		ListLevelUpEventInfo = new List<LevelUpEventData>();
		
		CompleteLevelUpReward = false;
		ListServiceNotice = new List<ServiceNotice>();

		MapFriendV4 = new Dictionary<long, FriendV4Info>();
		MapFriendV4Req = new Dictionary<long, FriendV4Info>();
		MapFriendV4Res = new Dictionary<long, FriendV4Info>();
		NpcFriendV4PearlRent = null;

		ListFriendMainPearl = new List<FriendMainPearlData>();
		SelectedFriendMainPearl = null;

		BattleInfo.Clear();
		GuildInfo.Clear();
        PopupLevelUpEventInfo.Clear();

        ComebackEventInfo.Clear();

		if (Division!=null) Division.Clear();

        LastRecvGuildChatHistory = 0;
	}


	/// <summary>
	/// Load sets this flag to true only when newguild.txt was read and its user_uid matched.
	/// Otherwise the snapshot holds only the zeroed defaults from InitNewGuildData.
	/// </summary>
	private static bool m_bLoadNewGuildData = false;
	private static bool m_bLoadNewDivisionData = false;

	/// <summary>
	/// Lets callers tell a restored guild or division snapshot from the defaults left after a
	/// failed or missing read.
	/// </summary>
	public static bool IsLoadNewGuildData { get { return m_bLoadNewGuildData; } }
	public static bool IsLoadNewDivisionData { get { return m_bLoadNewDivisionData; } }

    // 전역 변수.
    // 친구 정보.
    public static List<Hub2Friend> ListFriendNoGameHub = new List<Hub2Friend>();

    // Hub에 접속할 때마다 도감 번호 검색하면 느려져서
    // 도감이 변경이 일어나면 null로 다시 리프레시 하도록 하였음.
    public static List<Hub2Friend> ListFriendGameHub = null;
	/// <summary>
	/// Set to null by ClearFriend, so readers must handle null until it is filled again.
	/// </summary>
	public static Dictionary<long,FriendV4Info> MapRecommendUser = null;

	public static Dictionary<long, int> MapInvitation3HubUID = new Dictionary<long, int>();
	public static DateTime DateInvitationReset = UnityUtil.DefaultDate;

    /// <summary>
    /// True when MapFriendV4Res holds any entry. ClearFriend replaces that dictionary rather than
    /// nulling it, so this property does not meet a null map after a reset.
    /// </summary>
    public static bool IsExistNeedFriendResponse {
		get {
			return MapFriendV4Res.Count > 0;
		}
	}
	public static int CurInvitation3CompleteCount = 0;
	public static int MaxInvitation3CompleteCount = 0;

	/// <summary>
	/// Keyed by hub UID, as FindFriendInGame looks entries up with ContainsKey(hub_uid).
	/// </summary>
	public static Dictionary<long, FriendV4Info> MapFriendV4 = new Dictionary<long, FriendV4Info>();

	public static Dictionary<long, FriendV4Info> MapFriendV4Req = new Dictionary<long, FriendV4Info>();

	public static Dictionary<long, FriendV4Info> MapFriendV4Res = new Dictionary<long, FriendV4Info>();

	/// <summary>
	/// A single extra friend entry kept outside MapFriendV4. FindFriendInGame and
	/// FindFriendInGameByUserUID check it after the map, while SafeGetFriendGuildNameByHubUID does
	/// not.
	/// </summary>
	public static FriendV4Info NpcFriendV4PearlRent = null;

	public static Season2StatusUserLevel AccessoryLevel = new Season2StatusUserLevel();

	public static Dictionary<string, string> MapReplaceInfo = null;
	public static Dictionary<string, int> MapChatwordFromServer = null;

	public static List<FriendMainPearlData> ListFriendMainPearl = new List<FriendMainPearlData>();
	static FriendMainPearlData m_selectedFriendMainPearl = null;
	public static FriendMainPearlData SelectedFriendMainPearl {
		get {
			// Outside default, dungeon and teamwork modes the getter returns null without clearing
			// the stored selection, so the same selection reappears when one of those modes is
			// active again.
			if (InGameInfo.IsDefaultMode || InGameInfo.IsDungeonMode || InGameInfo.IsTeamworkMode) {
				return m_selectedFriendMainPearl;
			}
			if (D.L) Debug.LogWarning("SelectedFriendMainPearl return null. because not default(or dungeon) mode.");
			return null;
		}

		set {
			m_selectedFriendMainPearl = value;
			// Mirrors the selection's user UID into PearlSortOption, using 0 for no selection. The
			// null check matters during static initialization, before PearlSortOption has been
			// created.
			if (PearlSortOption != null) {
				if (value == null)		PearlSortOption.SelectedFriendMainPearl_UserUID = 0;
				else					PearlSortOption.SelectedFriendMainPearl_UserUID = value.m_nUserUID;
			}
		}
	}

	public static PearlSortOptionData PearlSortOption = new PearlSortOptionData();


        
	public static List<ServiceNotice> ListServiceNotice = new List<ServiceNotice>();
	


	public static Dictionary<int, LevelUpRewardData> MapLevelReward = new Dictionary<int, LevelUpRewardData>();
	public static List<LevelUpEventData> ListLevelUpEventInfo = new List<LevelUpEventData>();

	/// <summary>
	/// Seconds accumulated toward the next energy point. After RefreshEnergy it stays below
	/// EnergyToSecond, and LeftEnergySecond is derived from it.
	/// </summary>
	public int m_iEnergySecond;
	private bool _bNewWeeklyMission;

    public List<CompleteAchieveInfo> m_listLastAchievement = new List<CompleteAchieveInfo>();

	private FishingUserInfo		m_FishingUserInfo	= new FishingUserInfo();
	
	private FishingPlayData		m_FishingPlayData	= new FishingPlayData();

	private FishingNewGuildData		m_FishingNewGuildData	= new FishingNewGuildData();

	private FishingNewDivisionData	m_FishingNewDivisionData = new FishingNewDivisionData();

	private List<FishingMail>   m_listMailItem      = new List<FishingMail>();
	private List<FishingMail>   m_listMailEnergy    = new List<FishingMail>();

	/// <summary>
	/// The moment up to which RefreshEnergy has counted elapsed time. _Save also writes it into
	/// m_dateLastTime, and Load reads it back into LastLoadData.
	/// </summary>
	private DateTime m_dateLast = DateTime.Now;

	/// <summary>
	/// Energy cap used by RefreshEnergy and given to a new player as starting energy.
	/// </summary>
	public static int		FullEnergy			= 15;		//기본은 15
	public static int	    MaxHubReceivedFriend = 30;
	public static int		BattleFightingLiveInterval = 60;

	////////app://block settings
	public static List<string> ListBlockAppID = new List<string>();
	public static Dictionary<string, int> MapInstalledBlockApp = new Dictionary<string, int>();

	// super peal 변경시 테스트
	public static bool UseTestMercury = false;

	public	static	int	    MaxFriendV4			= 100;
	public	static	int	    MaxRecordFriendV4	= 30;
	public	static	int		DayEnergySendCount		= 0;
	public	static	DateTime DateResetDayEnergySendCount			= DateTime.Now;
	public const	int	MaxDayEnergySend		= 30;

	public	static	int	    MaxFacebookReceivedInvitation			= 30;

	// 정보 저장 여부.
	// 사용자가 처리한 경우에만 저장한다.
	public static bool IsSave = false;

    /// <summary>
    /// 60 * 10 = 600 seconds of waiting per energy point. Example: an empty accumulator needs 600
    /// s, so with 150 s already counted, LeftEnergySecond is 600 - 150 = 450.
    /// </summary>
    public const int EnergyToSecond = 60 * 10;
    /// <summary>
    /// Load raises m_iSlotRod to at least 25, and new players start at exactly 25.
    /// </summary>
    public const int SlotSizeMin = 25;
    public const int SlotSizeMax = 50;

    public enum EnergyState
    {
        None,
        Full,
        Change,
        NotChange,
    }

	private	static	int	iSocketOrder = 0;

    public enum BeginnerGuide
    {
        InGameTutorial,
        MailGuide,

        InAppAndHUB,
        WorldMapGuide,
        GuideEnd,

        Max,
    }

    public static BeginnerGuide eBeginnerGuide = BeginnerGuide.GuideEnd;

    /// <summary>
    /// The initializer starts at InGameTutorialEnd, while ClearStaticCrypt resets it to
    /// InGameCasting. Equip only updates quests and achievements while this equals
    /// InGameTutorialEnd.
    /// </summary>
    private	static BCryptInt __eCurrInGameTutorial = new BCryptInt(true, (int)InGameTutorialV2.InGameTutorialEnd);
	public static InGameTutorialV2 eCurrInGameTutorial {
		get { return (InGameTutorialV2)__eCurrInGameTutorial.val; }
		set { __eCurrInGameTutorial.val = (int)value; }
	}

	private	static BCryptInt __ePrevInGameTutorial = new BCryptInt(true, (int)InGameTutorialV2.InGameCasting);
	public	static InGameTutorialV2 ePrevInGameTutorial {
		get { return (InGameTutorialV2)__ePrevInGameTutorial.val; }
		set { __ePrevInGameTutorial.val = (int)value; }
	}

    /// <summary>
    /// Member order matters. GetInGameTutorial walks the values from 0 up to InGame_Max and keeps
    /// the last one found, and the member names are stored as first-enter keys through ToString.
    /// Renaming or reordering members therefore changes how saved progress is read.
    /// </summary>
    public enum InGameTutorialV2
    {
        InGameCasting,
        InGameReeling,
        InGameEquip,
        InGameJerking,
        InGamePowerZone,
        InGameStun,
        InGameTutorialEnd,

        InGame_Max,
    }

    public enum InGameCastingTutorial
    {
        Summary,
        HitGage,
        Casting,
        Complete,
        Max,
    }

    public enum InGameReelingTutorial
    {
        Summary,
        ReelPress,
        ReelRelease,
        Start,
        Fighting,
        HighTension,
        LowTension,
        Complete,
        Max,
    }

    public enum InGameEquipTutorial
    {
        EnterShop,
        ShowArrow,
        Introduce,
        Select,
        Detail,
        Buy,
        Equip,
        Desc,
        Back,
        Complete,
        Max,
    }

    public enum InGameJerkingTutorial
    {
        Start,
        FreeFighting,
        PauseFighting,
        PreSummary,
        PostSummary,
        Summary,

        HighTension,
        LowTension,

		Fighting,
		Jerking,
		JerkingOK,

		Reeling,
		ReelingOK,

		Complete,

		Max,
	}

	public enum InGamePowerZoneTutorial
	{
		Start,
		Appear,
		PostAppear,
		Fail,
		FirstSuccess,
		Success,
		PreIntroduce,
		Introduce,
		Summary,
		PostSummary,
        PreExPowerZone1,
        PreExPowerZone2,
		ExPowerZone,

		Max,
	}

	public enum InGameStunTutorial
	{
		Introduce,

		ComboSummary,
		PreSummary,
		Summary,
		Relax,
		PostRelax,

		PreExConsecutiveSpins,
		InduceConsecutiveSpins,
		FirstExConsecutiveSpins,
		ExConsecutiveSpins,
		PostExConsecutiveSpins,

		PreRealFighting,
		RealFighting,
		Use,

		Reeling,
		ReelingOK,
		Complete,
		Reward,

		Max,
	}

	public enum InGameEndTutorial
	{
		Complete,
		Reward,

		Max,
	}

	/// <summary>
	/// Each sub-tutorial step is stored as an int in a BCryptInt and starts at the first member of
	/// its enum; the properties cast in both directions.
	/// </summary>
	private static BCryptInt __eCurrInGameCastingTut = new BCryptInt(true, (int)InGameCastingTutorial.Summary);
	public static InGameCastingTutorial eCurrInGameCastingTut {
        get { return (InGameCastingTutorial)__eCurrInGameCastingTut.val; }
        set { __eCurrInGameCastingTut.val = (int)value; }
    }

    private static BCryptInt __eCurrInGameReelingTut = new BCryptInt(true, (int)InGameReelingTutorial.Summary);
	public static InGameReelingTutorial eCurrInGameReelingTut {
        get { return (InGameReelingTutorial)__eCurrInGameReelingTut.val; }
        set { __eCurrInGameReelingTut.val = (int)value; }
    }

    private static BCryptInt __eCurrInGameEquipTut = new BCryptInt(true, (int)InGameEquipTutorial.EnterShop);
	public static InGameEquipTutorial eCurrInGameEquipTut {
        get { return (InGameEquipTutorial)__eCurrInGameEquipTut.val; }
        set { __eCurrInGameEquipTut.val = (int)value; }
    }

    private static BCryptInt __eCurrInGameJerkingTut = new BCryptInt(true, (int)InGameJerkingTutorial.Start);
	public static InGameJerkingTutorial eCurrInGameJerkingTut {
        get { return (InGameJerkingTutorial)__eCurrInGameJerkingTut.val; }
        set { __eCurrInGameJerkingTut.val = (int)value; }
    }

    private static BCryptInt __eCurrInGamePowerZoneTut = new BCryptInt(true, (int)InGamePowerZoneTutorial.Start);
	public static InGamePowerZoneTutorial eCurrInGamePowerZoneTut {
        get { return (InGamePowerZoneTutorial)__eCurrInGamePowerZoneTut.val; }
        set { __eCurrInGamePowerZoneTut.val = (int)value; }
    }

    private static BCryptInt __eCurrInGameStunTut = new BCryptInt(true, (int)InGameStunTutorial.Introduce);
	public static InGameStunTutorial eCurrInGameStunTut {
        get { return (InGameStunTutorial)__eCurrInGameStunTut.val; }
        set { __eCurrInGameStunTut.val = (int)value; }
    }

	/// <summary>
	/// Puts every tutorial step back to its first value. The main tutorial goes to InGameCasting
	/// rather than the InGameTutorialEnd its initializer uses.
	/// </summary>
	public static void ClearStaticCrypt() {
		eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameCasting;
		eCurrInGameCastingTut = UserInfo.InGameCastingTutorial.Summary;
		eCurrInGameReelingTut = UserInfo.InGameReelingTutorial.Summary;
		eCurrInGameEquipTut = UserInfo.InGameEquipTutorial.EnterShop;
		eCurrInGameJerkingTut = UserInfo.InGameJerkingTutorial.Start;
		eCurrInGamePowerZoneTut = UserInfo.InGamePowerZoneTutorial.Start;
		eCurrInGameStunTut = UserInfo.InGameStunTutorial.Introduce;
	}

	//------------------------------------------------ pearl (socket item)
	public static bool isUserPearlItem(long nSocketItemUID) {
		// Linear scan of ListSocketItems by socket UID; GetUserPearlItem below does the same but
		// returns the match.
		foreach (EquipSocketItemInfo it in ListSocketItems) {
			if (it.m_nSocketItemUID == nSocketItemUID) return true;
		}
		return false;
	}

	public static EquipSocketItemInfo GetUserPearlItem(long nSocketItemUID) {
		foreach (EquipSocketItemInfo it in ListSocketItems) {
			if (it.m_nSocketItemUID == nSocketItemUID) return it;
		}
		return null;
	}

	public static void ClearEquipUserPearlItem(long nTargetItemID) {
		// Detaches every pearl socketed into the given target item by zeroing its target UID. The
		// pearls stay in ListSocketItems.
		foreach (EquipSocketItemInfo it in ListSocketItems) {
			if (it.m_nTargetItemUID == nTargetItemID) it.m_nTargetItemUID = 0;
		}
	}

	public static List<EquipSocketItemInfo> GetUserPearlItems(string strSocketUIDs) {
		List<EquipSocketItemInfo> list = new List<EquipSocketItemInfo>();
		// Empty parts are dropped by RemoveEmptyEntries, and the order of the string is kept.
		// Example: "12,,34" looks up 12 and then 34. A part that fails to parse leaves uid at 0
		// for the lookup, and any UID with no pearl is logged and skipped.
		string[] arrUID = strSocketUIDs.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
		foreach (string strUID in arrUID) {
			long uid = 0;
			long.TryParse(strUID, out uid);
			EquipSocketItemInfo info = GetUserPearlItem(uid);
			if (info != null) {
				list.Add(info);
			} else {
				if (D.L) Debug.LogError("UserInfo.GetUserPearlItems(): Invalid Pearl UID. uid=" + uid + ", strUIDs=" + strSocketUIDs);
			}
		}
		return list;
	}

	/// <summary>
	/// Copies the target, attributes, count, grade and exp from the given info onto the stored
	/// pearl with the same socket UID. The stored item ID, order, main flag and new flag are left
	/// untouched. Returns false when no pearl matches.
	/// </summary>
	public static bool ChangeUserPearlItem(EquipSocketItemInfo socketiteminfo) {
		foreach (EquipSocketItemInfo it in ListSocketItems) {
			if (it.m_nSocketItemUID != socketiteminfo.m_nSocketItemUID) continue;
			it.m_nTargetItemUID = socketiteminfo.m_nTargetItemUID;
			it.m_strAttr = socketiteminfo.m_strAttr;
			it.m_iCount = socketiteminfo.m_iCount;
			it.m_iGrade = socketiteminfo.m_iGrade;
			it.m_iExp = socketiteminfo.m_iExp;
			return true;
		}
		return false;
	}

	public static bool RemoveUserPearlItem(long nSocketItemUID) {
		foreach (EquipSocketItemInfo it in ListSocketItems) {
			if (it.m_nSocketItemUID != nSocketItemUID) continue;
			// The method returns right after the removal, so the foreach does not go on over the
			// changed list.
			ListSocketItems.Remove(it);
			return true;
		}
		return false;
	}

	//------------------------------------------------ friend
	public static bool IsFriendInGame(long hub_uid) {
		return FindFriendInGame(hub_uid) != null;
	}

	public static FriendV4Info FindFriendInGame(long hub_uid) {
		// Real friends in MapFriendV4 win. The NPC rental friend is only returned when its hub UID
		// matches and the map has no entry for it.
		if (MapFriendV4.ContainsKey(hub_uid)) return MapFriendV4[hub_uid];
		if (NpcFriendV4PearlRent != null && NpcFriendV4PearlRent.hub_uid == hub_uid) return NpcFriendV4PearlRent;
		return null;
	}

	public static FriendV4Info FindFriendInGameByUserUID(long user_uid) {
		// Linear search over the map's values by user UID, then the NPC entry is checked. The
		// first match is returned.
		foreach (FriendV4Info info in MapFriendV4.Values) {
			if (info.user_uid == user_uid) return info;
		}
		if (NpcFriendV4PearlRent != null && NpcFriendV4PearlRent.user_uid == user_uid) return NpcFriendV4PearlRent;
		return null;
	}

	public static string SafeGetFriendGuildNameByHubUID(long hub_uid) {
		// Returns an empty string rather than null when no friend in MapFriendV4 has this hub UID.
		foreach (FriendV4Info info in MapFriendV4.Values) {
			if (info.hub_uid == hub_uid) return info.guild_name;
		}
		return string.Empty;
	}

	public static void SetPearlFlour(int iPearlFlour) {
		Data.m_iPearlFlour = iPearlFlour;
		// After the flour amount changes, StatusInfo.UpdateEvolutionMark is called so the
		// evolution marker reflects the new value.
		StatusInfo.UpdateEvolutionMark();
	}

	//------------------------------------------------ accessors
	public static FishingUserInfo Data { get { return Instance.m_FishingUserInfo; } }
	/// <summary>
	/// These accessors read Instance on every call, so they follow Load and Clear when those
	/// replace the underlying objects.
	/// </summary>
	public static FishingPlayData PlayData { get { return Instance.m_FishingPlayData; } }
	public static FishingNewGuildData NewGuildData { get { return Instance.m_FishingNewGuildData; } }
	public static FishingNewDivisionData NewDivisionData { get { return Instance.m_FishingNewDivisionData; } }
	public static int EnergySceond { get { return Instance.m_iEnergySecond; } }
	public static List<FishingMail> MailItem { get { return Instance.m_listMailItem; } }
	public static List<FishingMail> MailEnergy { get { return Instance.m_listMailEnergy; } }
	public static List<CompleteAchieveInfo> LastAchievement { get { return Instance.m_listLastAchievement; } }
	/// <summary>
	/// Example: with m_iEnergySecond = 150, the value is 600 - 150 = 450 seconds.
	/// </summary>
	public static int LeftEnergySecond { get { return EnergyToSecond - EnergySceond; } }
	public static BCryptList<FishingQuestParam> ListQuestParam { get { return Data.m_listQuestParam; } }

	public static void Save() {
		// Only marks that a write is wanted. Nothing reaches disk until SaveNow or SaveNowIfNeed
		// runs _Save.
		IsSave = true;
	}

	public static void SaveNow() {
		Instance._Save();
		IsSave = false;
	}

	public static void SaveNowIfNeed() {
		// Writes at most once per batch of Save calls and then clears the flag. If _Save skips
		// (for example with no HubID), the flag is still cleared.
		if (IsSave) {
			Instance._Save();
			IsSave = false;
		}
	}

	/// <summary>
	/// Removes used-up consumables from Data.m_listItem and clears any equipment slot that pointed
	/// at a removed item.
	/// </summary>
	public static void DestroyItemZeroCount() {
		int i = 0;
		while (i < Data.m_listItem.Count) {
			FishingItem item = Data.m_listItem[i];
			// i only advances when an item is kept, because RemoveAt shifts the next item into
			// position i.
			if (item.m_iCount > 0) {
				i++;
			} else if (GameData.IsRod(item.m_strItemID)) {
				i++;
			} else if (GameData.IsReel(item.m_strItemID)) {
				i++;
			} else if (GameData.IsLure(item.m_strItemID)) {
				// A lure or line is only removed at zero count when GameData marks it consumable.
				// Removing the equipped one leaves its equipment UID at 0.
				if (!GameData.IsConsumable(item.m_strItemID)) {
					i++;
				} else {
					Data.m_listItem.RemoveAt(i);
					if (item.m_nItemUID == Data.m_equipment.m_nLureUID) Data.m_equipment.m_nLureUID = 0;
					if (D.L) Debug.LogWarning("DestroyItem: lure uid=" + item.m_nItemUID + ", id=" + item.m_strItemID);
				}
			} else if (GameData.IsLine(item.m_strItemID)) {
				if (!GameData.IsConsumable(item.m_strItemID)) {
					i++;
				} else {
					Data.m_listItem.RemoveAt(i);
					if (item.m_nItemUID == Data.m_equipment.m_nLineUID) Data.m_equipment.m_nLineUID = 0;
					if (D.L) Debug.LogWarning("DestroyItem: line uid=" + item.m_nItemUID + ", id=" + item.m_strItemID);
				}
			} else if (GameData.IsBooster(item.m_strItemID)) {
				// Zero-count boosters are removed whatever their consumable flag. The else-if
				// chain clears at most one booster slot that held this UID.
				Data.m_listItem.RemoveAt(i);
				if (item.m_nItemUID == Data.m_equipment.m_nBoosterUID_1)		Data.m_equipment.m_nBoosterUID_1 = 0;
				else if (item.m_nItemUID == Data.m_equipment.m_nBoosterUID_2)	Data.m_equipment.m_nBoosterUID_2 = 0;
				else if (item.m_nItemUID == Data.m_equipment.m_nBoosterUID_3)	Data.m_equipment.m_nBoosterUID_3 = 0;
				else if (item.m_nItemUID == Data.m_equipment.m_nBoosterUID_4)	Data.m_equipment.m_nBoosterUID_4 = 0;
				else if (item.m_nItemUID == Data.m_equipment.m_nBoosterUID_5)	Data.m_equipment.m_nBoosterUID_5 = 0;
				else if (item.m_nItemUID == Data.m_equipment.m_nBoosterUID_6)	Data.m_equipment.m_nBoosterUID_6 = 0;
			} else {
				// Unknown item types are kept and only logged.
				if (D.L) Debug.LogError("DestroyItemZeroCount: unknown item: " + item.m_strItemID);
				i++;
			}
		}
	}

	//------------------------------------------------ save / load
	public static string MakeSaveDir() {
		return MakeSaveDirByHubUID(HubUID);
	}

	public static string MakeSaveDirByHubUID(long hub_uid) {
		// Example: hub UID 42 gives persistentDataPath + "/42". Each hub account therefore gets
		// its own folder for all save files.
		return Application.persistentDataPath + "/" + hub_uid;
	}

	public void _Save() {
		// No file is written while moving to the first scene, or before HubID and UserUID are
		// known.
		if (IsMovingToFirstScene) {
			if (D.L) Debug.LogError("Save skip, IsMovingToFirstScene,");
			return;
		}
		if (string.IsNullOrEmpty(HubID) || UserUID == 0) {
			if (D.L) Debug.LogError("UserInfo._Save: HubID is empty");
			return;
		}

		float fStart = Time.realtimeSinceStartup;
		// Duplicates are removed before writing so they are never saved.
		RemoveDuplicateData();
		// This timestamp is what Load later parses back into LastLoadData.
		m_FishingUserInfo.m_dateLastTime = m_dateLast.ToString("yyyy/MM/dd HH:mm:ss");

		string strLog = string.Empty;
		try {
			string strDir = MakeSaveDir();
			// The folder is only created here. If this block throws before CreateDirectory, the
			// later writes can fail too, and each is caught and logged on its own.
			Directory.CreateDirectory(strDir);
			JSONObject json = JSONObject.obj;
			m_FishingUserInfo.Write(json);
			// user_uid is stamped into every file so LoadSaveJson can reject a file that belongs
			// to another account.
			json.SetField("user_uid", UserUID);
			string strData = PhpManagerUtil.EncryptJsonStr(json, 99);
			string strPath = strDir + "/save2.txt";
			File.WriteAllText(strPath, strData);
			strLog += "Save user: user_uid=" + UserUID + ", size=" + strData.Length + ", path=" + strPath + "\n";
		} catch (Exception e) {
			if (D.L) Debug.LogError("Save user: exception: " + e.Message);
		}

		// Each file is written in its own try, so a failure on one file does not stop the others.
		try {
			JSONObject json = JSONObject.obj;
			m_FishingPlayData.Write(json);
			json.SetField("user_uid", UserUID);
			string strData = PhpManagerUtil.EncryptJsonStr(json, 99);
			string strPath = MakeSaveDir() + "/play2.txt";
			File.WriteAllText(strPath, strData);
			strLog += "Save play: user_uid=" + UserUID + ", size=" + strData.Length + ", path=" + strPath + "\n";
		} catch (Exception e) {
			if (D.L) Debug.LogError("Save play: exception: " + e.Message);
		}

		// The guild and division writers catch their own exceptions, so _Save always reaches the
		// timing log.
		Save_NewGuildData();
		Save_NewDivisionData();

		float elapse = Time.realtimeSinceStartup - fStart;
		strLog += "Save UserInfo: elapse=" + elapse + "\n";
		if (D.L) Debug.Log(strLog);
	}

	/// <summary>
	/// Zeroes the division snapshot before a read, so a missing or rejected newdivision.txt leaves
	/// defaults rather than stale values.
	/// </summary>
	private void InitNewDivisionData() {
		m_FishingNewDivisionData.m_nDivisionUID = 0;
		m_FishingNewDivisionData.m_iMyRank = 0;
		m_FishingNewDivisionData.m_strMyRecord = string.Empty;
	}

	/// <summary>
	/// Writes the division snapshot to newdivision.txt right away, independent of the IsSave flag.
	/// Errors are logged and swallowed.
	/// </summary>
	public void Save_NewDivisionData() {
		try {
			JSONObject json = JSONObject.obj;
			m_FishingNewDivisionData.Write(json);
			json.SetField("user_uid", UserUID);
			string strData = PhpManagerUtil.EncryptJsonStr(json, 99);
			File.WriteAllText(MakeSaveDir() + "/newdivision.txt", strData);
		} catch (Exception e) {
			if (D.L) Debug.LogError("Save newdivision: exception: " + e.Message);
		}
	}

	/// <summary>
	/// Also empties m_listBuff in place, so a read after this starts from an empty buff list.
	/// </summary>
	private void InitNewGuildData() {
		m_FishingNewGuildData.m_iGuildLevel = 0;
		m_FishingNewGuildData.m_iMemberCount = 0;
		m_FishingNewGuildData.m_iUnLockLevel = 0;
		m_FishingNewGuildData.m_iReqCount = 0;
		m_FishingNewGuildData.m_iInviteGrade = 0;
		m_FishingNewGuildData.m_iGrade = 0;
		m_FishingNewGuildData.m_listBuff.Clear();
	}

	/// <summary>
	/// Updates the saved guild snapshot for one kind of guild event and then writes newguild.txt.
	/// Only the fields that event can change are refreshed.
	/// </summary>
	public void SetNewGuildData(GuildInfo.eGUILD_NEW_TYPE eType) {
		if (eType == GuildInfo.eGUILD_NEW_TYPE.INIT) {
			// INIT rebuilds the whole snapshot. Without a guild, only the invite count and join
			// state are filled in.
			InitNewGuildData();
			m_FishingNewGuildData.m_iInviteGrade = GuildInfo.ListInvite.Count;
			m_FishingNewGuildData.m_iGrade = GuildInfo.GetMyGuildJoinState();
			if (GuildInfo.Data != null) {
				m_FishingNewGuildData.m_iGuildLevel = GuildInfo.Data.m_iLevel;
				m_FishingNewGuildData.m_iUnLockLevel = GuildInfo.Data.m_iUnlockLevel;
				m_FishingNewGuildData.m_iMemberCount = GuildInfo.GetMemberCount(GuildInfo.Data);
				m_FishingNewGuildData.m_iReqCount = GuildInfo.GetGradeMemberCount(GuildInfo.Data, 100);
				foreach (FishingGuildBuff buff in GuildInfo.Data.m_listBuff) {
					m_FishingNewGuildData.m_listBuff.Add(buff);
				}
			}
		} else if (eType == GuildInfo.eGUILD_NEW_TYPE.USER_JOIN_COMPLETE || eType == GuildInfo.eGUILD_NEW_TYPE.GUILD_CREATE_COMPLETE) {
			if (GuildInfo.Data != null) {
				m_FishingNewGuildData.m_iGrade = GuildInfo.GetMyGuildJoinState();
				m_FishingNewGuildData.m_iGuildLevel = GuildInfo.Data.m_iLevel;
				m_FishingNewGuildData.m_iUnLockLevel = GuildInfo.Data.m_iUnlockLevel;
				m_FishingNewGuildData.m_iMemberCount = GuildInfo.GetMemberCount(GuildInfo.Data);
				m_FishingNewGuildData.m_iReqCount = GuildInfo.GetGradeMemberCount(GuildInfo.Data, 100);
				m_FishingNewGuildData.m_listBuff.Clear();
				foreach (FishingGuildBuff buff in GuildInfo.Data.m_listBuff) {
					m_FishingNewGuildData.m_listBuff.Add(buff);
				}
			}
		} else if (eType == GuildInfo.eGUILD_NEW_TYPE.GUILD_WITHDRAW || eType == GuildInfo.eGUILD_NEW_TYPE.GUILD_DELETE || eType == GuildInfo.eGUILD_NEW_TYPE.USER_REQ_JOIN) {
			// Leaving, deletion and a join request wipe the snapshot. A join request then records
			// the new join state.
			InitNewGuildData();
			if (eType == GuildInfo.eGUILD_NEW_TYPE.USER_REQ_JOIN) {
				m_FishingNewGuildData.m_iGrade = GuildInfo.GetMyGuildJoinState();
			}
		} else if (eType == GuildInfo.eGUILD_NEW_TYPE.GUILD_INVITE) {
			// The join state is always refreshed. When it is 100 or lower, the guild fields are
			// zeroed and the pending invite count is recorded.
			m_FishingNewGuildData.m_iGrade = GuildInfo.GetMyGuildJoinState();
			if (m_FishingNewGuildData.m_iGrade <= 100) {
				m_FishingNewGuildData.m_iGuildLevel = 0;
				m_FishingNewGuildData.m_iMemberCount = 0;
				m_FishingNewGuildData.m_iUnLockLevel = 0;
				m_FishingNewGuildData.m_iReqCount = 0;
				m_FishingNewGuildData.m_listBuff.Clear();
				m_FishingNewGuildData.m_iInviteGrade = GuildInfo.ListInvite.Count;
			}
		} else if (eType == GuildInfo.eGUILD_NEW_TYPE.GUILD_LEVEL_UP) {
			if (GuildInfo.Data != null) m_FishingNewGuildData.m_iGuildLevel = GuildInfo.Data.m_iLevel;
		} else if (eType == GuildInfo.eGUILD_NEW_TYPE.GUILD_MEMBER_OUT || eType == GuildInfo.eGUILD_NEW_TYPE.USER_ACCEPT || eType == GuildInfo.eGUILD_NEW_TYPE.GUILD_ACCEPT) {
			if (GuildInfo.Data != null) m_FishingNewGuildData.m_iMemberCount = GuildInfo.GetMemberCount(GuildInfo.Data);
		} else if (eType == GuildInfo.eGUILD_NEW_TYPE.GUILD_STORE_UNLOCK) {
			if (GuildInfo.Data != null) m_FishingNewGuildData.m_iUnLockLevel = GuildInfo.Data.m_iUnlockLevel;
		} else if (eType == GuildInfo.eGUILD_NEW_TYPE.GUILD_BUFF) {
			// Returns before Save_NewGuildData, so a GUILD_BUFF event changes nothing on disk.
			return;
		} else if (eType == GuildInfo.eGUILD_NEW_TYPE.USER_REQ) {
			m_FishingNewGuildData.m_iMemberCount = GuildInfo.GetMemberCount(GuildInfo.Data);
			if (GuildInfo.Data != null) m_FishingNewGuildData.m_iReqCount = GuildInfo.GetGradeMemberCount(GuildInfo.Data, 100);
		}
		// Every other event type ends by writing newguild.txt immediately.
		Save_NewGuildData();
	}

	/// <summary>
	/// Merges the current guild's buffs into the snapshot when a guild exists and the stored grade
	/// is at least 200. Buffs already in the snapshot are updated through Set, and missing ones are
	/// appended. Returns true only when at least one buff was newly added.
	/// </summary>
	private bool SetNewGuildBuffData() {
		bool bAdded = false;
		if (GuildInfo.Data != null && m_FishingNewGuildData.m_iGrade >= 200) {
			foreach (FishingGuildBuff buff in GuildInfo.Data.m_listBuff) {
				// The buff is copied into a local so the Find lambda captures a single value per
				// iteration.
				FishingGuildBuff current = buff;
				FishingGuildBuff found = m_FishingNewGuildData.m_listBuff.Find(obj => obj.m_iBuffID == current.m_iBuffID);
				if (found == null) {
					bAdded = true;
					m_FishingNewGuildData.m_listBuff.Add(current);
				} else {
					found.Set(current);
				}
			}
		}
		return bAdded;
	}

	public void Save_NewGuildData() {
		// Writes the guild snapshot to newguild.txt immediately. Errors are logged and swallowed.
		try {
			JSONObject json = JSONObject.obj;
			m_FishingNewGuildData.Write(json);
			json.SetField("user_uid", UserUID);
			string strData = PhpManagerUtil.EncryptJsonStr(json, 99);
			File.WriteAllText(MakeSaveDir() + "/newguild.txt", strData);
		} catch (Exception e) {
			if (D.L) Debug.LogError("Save newguild: exception: " + e.Message);
		}
	}

	// 저장 파일을 읽어 user_uid 가 일치하는지 확인한다. 실패하면 예외를 던진다.
	JSONObject LoadSaveJson(string strPath, string strName, string strNullLogPrefix, string strMismatchLogPrefix) {
		// A missing file throws without logging. Read and mismatch failures log with the caller's
		// prefixes before throwing. Callers rely on the exception to pick their fallback.
		if (!File.Exists(strPath)) throw new Exception(string.Empty);
		JSONObject json = PhpManagerUtil.DecryptJsonStr(File.ReadAllText(strPath), 99);
		if (json == null) {
			string msg = strName + " read fail";
			if (D.L) Debug.LogError(strNullLogPrefix + msg);
			throw new Exception(msg);
		}
		long file_user_uid = json["user_uid"].safeLong;
		if (file_user_uid != UserUID) {
			string msg = strName + " read fail, file=" + file_user_uid + ", user=" + UserUID;
			if (D.L) Debug.LogError(strMismatchLogPrefix + msg);
			throw new Exception(msg);
		}
		return json;
	}

	/// <summary>
	/// Runs in four stages: migrate old binary files, read the main JSON saves, read the optional
	/// guild and division snapshots, then normalize level, slots, equipment and duplicates. HubUID
	/// and UserUID must be set first, because they choose the folder and validate each file.
	/// </summary>
	public void Load() {
		// 예전 바이너리 저장 파일을 새 형식으로 변환
		try {
			// Migration only runs when save.txt exists. The old file is deleted after save2.txt is
			// written, so a failed read keeps save.txt and the next Load retries it.
			string strDir = MakeSaveDir();
			string strPath = strDir + "/save.txt";
			if (File.Exists(strPath)) {
				byte[] bytes = File.ReadAllBytes(strPath);
				BProtocolStreamRead stream = new BProtocolStreamRead();
				stream.Init(bytes, bytes.Length);
				FishingUserInfo data = new FishingUserInfo();
				data.SetCrypt();
				if (!data.Read(stream)) {
					if (D.L) Debug.LogError("UserInfo.Load: data.Read fail");
					throw new Exception("UserInfo.Load: data.Read fail");
				}
				JSONObject json = JSONObject.obj;
				data.Write(json);
				json.SetField("user_uid", UserUID);
				File.WriteAllText(strDir + "/save2.txt", PhpManagerUtil.EncryptJsonStr(json, 99));
				File.Delete(strPath);
			}
		} catch (Exception e) {
			if (D.L) Debug.LogError("UserInfo.Load: MigrationFile: save exception, " + e.Message);
		}

		try {
			// Same migration for play.txt into play2.txt, in a separate try so one failure does
			// not block the other.
			string strDir = MakeSaveDir();
			string strPath = strDir + "/play.txt";
			if (File.Exists(strPath)) {
				byte[] bytes = File.ReadAllBytes(strPath);
				BProtocolStreamRead stream = new BProtocolStreamRead();
				stream.Init(bytes, bytes.Length);
				FishingPlayData play = new FishingPlayData();
				play.SetCrypt();
				if (!play.Read(stream)) {
					if (D.L) Debug.LogError("UserInfo.Load: play.Read fail");
					throw new Exception("UserInfo.Load: play.Read fail");
				}
				JSONObject json = JSONObject.obj;
				play.Write(json);
				json.SetField("user_uid", UserUID);
				File.WriteAllText(strDir + "/play2.txt", PhpManagerUtil.EncryptJsonStr(json, 99));
				File.Delete(strPath);
			}
		} catch (Exception e) {
			if (D.L) Debug.LogError("UserInfo.Load: MigrationFile: play exception, " + e.Message);
		}

		// FirstLogin stays true unless the main files load below. The guild flag is reset so it
		// reflects only this attempt.
		FirstLogin = true;
		m_bLoadNewGuildData = false;
		try {
			string strDir = MakeSaveDir();

			// save2.txt and play2.txt are both required. Any exception from either jumps to the
			// new-player defaults, and both objects are then replaced.
			JSONObject json = LoadSaveJson(strDir + "/save2.txt", "user2", "UserInfo.Load: ", "UserInfo.Load: ");
			m_FishingUserInfo = new FishingUserInfo();
			m_FishingUserInfo.SetCrypt();
			m_FishingUserInfo.Read(json);

			json = LoadSaveJson(strDir + "/play2.txt", "play2", "UserInfo.Load: ", "UserInfo.Load: ");
			m_FishingPlayData = new FishingPlayData();
			m_FishingPlayData.SetCrypt();
			m_FishingPlayData.Read(json);

			LoadSaveJson(strDir + "/play2.txt", "play2", "UserInfo.Load: ", "UserInfo.Load: ");

			// The guild and division reads have their own try blocks, so a failure there only
			// clears their flag and keeps the loaded player data.
			try {
				// Zeroing first means a missing or rejected newguild.txt leaves an empty snapshot
				// rather than values from a previous account.
				InitNewGuildData();
				json = LoadSaveJson(strDir + "/newguild.txt", "newguild", "NewGuildData.Load: ", "newguild.Load: ");
				m_FishingNewGuildData.m_listBuff.Clear();
				m_FishingNewGuildData.SetCrypt();
				m_FishingNewGuildData.Read(json);
				m_bLoadNewGuildData = true;
				// The restored buff list is handed to GuildBuffChecker as the previously seen
				// buffs.
				GuildBuffChecker.SetOldBuffList(m_FishingNewGuildData.m_listBuff);
			} catch (Exception) {
				m_bLoadNewGuildData = false;
			}

			try {
				InitNewDivisionData();
				json = LoadSaveJson(strDir + "/newdivision.txt", "newdivision", "NewDivisionData.Load: ", "newdivision.Load: ");
				m_FishingNewDivisionData.SetCrypt();
				m_FishingNewDivisionData.Read(json);
				m_bLoadNewDivisionData = true;
			} catch (Exception) {
				m_bLoadNewDivisionData = false;
			}

			FirstLogin = false;
		} catch (Exception) {
			// New-player defaults: level 1, 0 exp, full energy (15 unless FullEnergy was changed),
			// 200 gold, rod slots at SlotSizeMin (25) and the social popup enabled.
			m_FishingUserInfo = new FishingUserInfo();
			m_FishingUserInfo.SetCrypt();
			m_FishingUserInfo.m_iLevel = 1;
			m_FishingUserInfo.m_iExp = 0;
			m_FishingUserInfo.m_iEnergy = FullEnergy;
			m_FishingUserInfo.m_iGold = 200;
			m_FishingUserInfo.m_iCommonFishCombo = 0;
			m_FishingUserInfo.m_iOverLineCombo = 0;
			m_FishingUserInfo.m_iAskBuyRodCnt = 1;
			m_FishingUserInfo.m_iAskBuyLineCnt = 1;
			m_FishingUserInfo.m_iAskBuyLureCnt = 2;
			m_FishingUserInfo.m_iSlotRod = SlotSizeMin;
			m_FishingUserInfo.m_bSocialPopup = true;
			m_FishingPlayData = new FishingPlayData();
			m_FishingPlayData.SetCrypt();
		}

		// The level is always recomputed from exp, so a stored level that disagrees with the exp
		// is overwritten.
		m_FishingUserInfo.m_iLevel = GameData.GetLevelByExp(m_FishingUserInfo.m_iExp);
		if (m_FishingUserInfo.m_iSlotRod < SlotSizeMin) m_FishingUserInfo.m_iSlotRod = SlotSizeMin;
		// Equipment is repaired after either path, so a new player also gets the starter items and
		// valid equipment UIDs.
		SafeEquipSetting();
		FishBookInfo.Instance.Init();
		RemoveDuplicateData();
		// The saved m_dateLastTime text is parsed with UnityUtil.SafeDateParse into LastLoadData.
		LastLoadData = UnityUtil.SafeDateParse(m_FishingUserInfo.m_dateLastTime);
	}

	//------------------------------------------------ equipment
	void AttachSocketItems(FishingItem item) {
		// Rebuilds the item's socket list from the pearls in ListSocketItems that target it. Their
		// UIDs are written into the existing slots in order, while pearls beyond the slot count
		// are still added to m_listSocketItemInfo but get no slot.
		if (item == null) return;
		item.m_listSocketItemInfo.Clear();
		int slot = 0;
		foreach (EquipSocketItemInfo socket in ListSocketItems) {
			if (item.m_nItemUID != socket.m_nTargetItemUID) continue;
			if (slot < item.m_listSocketSlotInfo.Count) {
				item.m_listSocketSlotInfo[slot].m_nUID = socket.m_nSocketItemUID;
				slot++;
			}
			item.m_listSocketItemInfo.Add(socket);
		}
	}

	/// <summary>
	/// Guarantees a usable loadout. Starter rod, line, bait and reel are created with the fixed
	/// UIDs -1, -2, -3 and -4 when missing. Then each equipped UID is checked, and when it points
	/// at no item or at the wrong type, the slot falls back to the matching starter item.
	/// </summary>
	public void SafeEquipSetting() {
		if (D.L) Debug.Log("UserInfo.SafeEquipSetting");

		if (!IsExists(-1)) {
			// ignore_add is true with a count of 1. The rod and reel also get their socketed
			// pearls attached, because they carry slots.
			AppendItem(-1, "Ro_0001_01", true, 1);
			AttachSocketItems(GetItem(-1));
		}
		if (!IsExists(-2)) AppendItem(-2, "Li_0001_01", true, 1);
		if (!IsExists(-3)) AppendItem(-3, "Ba_0001_01", true, 1);
		if (!IsExists(-4)) {
			AppendItem(-4, "Re_0001_01", true, 1);
			AttachSocketItems(GetItem(-4));
		}

		FishingItem item = GetItem(Data.m_equipment.m_nRodUID);
		if (item != null && GameData.IsRod(item.m_strItemID)) {
			// m_strLastRodID follows the equipped rod, so it stays in step with m_nRodUID.
			Data.m_equipment.m_strLastRodID = item.m_strItemID;
		} else {
			if (D.L) Debug.LogError("SafeEquipSetting: Rod Fail");
			Data.m_equipment.m_nRodUID = -1;
			Data.m_equipment.m_strLastRodID = "Ro_0001_01";
		}

		item = GetItem(Data.m_equipment.m_nReelUID);
		if (item != null && GameData.IsReel(item.m_strItemID)) {
			Data.m_equipment.m_strLastReelID = item.m_strItemID;
		} else {
			if (D.L) Debug.LogError("SafeEquipSetting: Reel Fail");
			Data.m_equipment.m_nReelUID = -4;
			Data.m_equipment.m_strLastReelID = "Re_0001_01";
		}

		item = GetItem(Data.m_equipment.m_nLureUID);
		if (item != null && GameData.IsLure(item.m_strItemID)) {
			Data.m_equipment.m_strLastLureID = item.m_strItemID;
		} else {
			if (D.L) Debug.LogError("SafeEquipSetting: Lure Fail");
			Data.m_equipment.m_nLureUID = -3;
			Data.m_equipment.m_strLastLureID = "Ba_0001_01";
		}

		item = GetItem(Data.m_equipment.m_nLineUID);
		if (item != null && GameData.IsLine(item.m_strItemID)) {
			Data.m_equipment.m_strLastLineID = item.m_strItemID;
		} else {
			if (D.L) Debug.LogError("SafeEquipSetting: Line Fail");
			Data.m_equipment.m_nLineUID = -2;
			Data.m_equipment.m_strLastLineID = "Li_0001_01";
		}

		SafeEquipBoosterSetting();
	}

	private void SafeEquipBoosterSetting() {
		// The six slots are copied into a list so one loop can check them. Slot positions are kept
		// and not compacted: for example [A, X, C, 0, 0, 0] with X missing becomes [A, 0, C, 0, 0,
		// 0].
		List<long> listUID = new List<long>();
		listUID.Add(Data.m_equipment.m_nBoosterUID_1);
		listUID.Add(Data.m_equipment.m_nBoosterUID_2);
		listUID.Add(Data.m_equipment.m_nBoosterUID_3);
		listUID.Add(Data.m_equipment.m_nBoosterUID_4);
		listUID.Add(Data.m_equipment.m_nBoosterUID_5);
		listUID.Add(Data.m_equipment.m_nBoosterUID_6);
		for (int i = 0; i < listUID.Count; i++) {
			long nUID = listUID[i];
			// 0 marks an empty slot and needs no check.
			if (nUID == 0) continue;
			FishingItem item = Instance.GetItem(nUID);
			if (item != null && GameData.IsBooster(item.m_strItemID)) continue;
			listUID[i] = 0;
			if (D.L) Debug.LogWarning("SafeEquipSetting: Booster_" + (i + 1) + " Fail");
		}
		Data.m_equipment.m_nBoosterUID_1 = listUID[0];
		Data.m_equipment.m_nBoosterUID_2 = listUID[1];
		Data.m_equipment.m_nBoosterUID_3 = listUID[2];
		Data.m_equipment.m_nBoosterUID_4 = listUID[3];
		Data.m_equipment.m_nBoosterUID_5 = listUID[4];
		Data.m_equipment.m_nBoosterUID_6 = listUID[5];
	}

	private long GetEquipBoosterUID(BoosterSlotTag eTag) {
		// Maps a slot tag to its stored UID. Any other tag logs and yields 0, which callers treat
		// as empty.
		long nUID = 0;
		if (eTag == BoosterSlotTag.Slot1)		nUID = Data.m_equipment.m_nBoosterUID_1;
		else if (eTag == BoosterSlotTag.Slot2)	nUID = Data.m_equipment.m_nBoosterUID_2;
		else if (eTag == BoosterSlotTag.Slot3)	nUID = Data.m_equipment.m_nBoosterUID_3;
		else if (eTag == BoosterSlotTag.Slot4)	nUID = Data.m_equipment.m_nBoosterUID_4;
		else if (eTag == BoosterSlotTag.Slot5)	nUID = Data.m_equipment.m_nBoosterUID_5;
		else if (eTag == BoosterSlotTag.Slot6)	nUID = Data.m_equipment.m_nBoosterUID_6;
		else {
			if (D.L) Debug.LogWarning("GetEquipBoosterUID param error. eTag=" + eTag.ToString());
		}
		return nUID;
	}

	public int GetEquipBoosterCount(BoosterSlotTag eTag) {
		// Returns 0 both for an empty slot and for a UID that no longer matches an item.
		long nUID = GetEquipBoosterUID(eTag);
		if (nUID == 0) return 0;
		FishingItem item = GetItem(nUID);
		if (item == null) return 0;
		return item.m_iCount;
	}

	private void SetEmptyBoosterUID(BoosterSlotTag eTag) {
		if (eTag == BoosterSlotTag.Slot1)		Data.m_equipment.m_nBoosterUID_1 = 0;
		else if (eTag == BoosterSlotTag.Slot2)	Data.m_equipment.m_nBoosterUID_2 = 0;
		else if (eTag == BoosterSlotTag.Slot3)	Data.m_equipment.m_nBoosterUID_3 = 0;
		else if (eTag == BoosterSlotTag.Slot4)	Data.m_equipment.m_nBoosterUID_4 = 0;
		else if (eTag == BoosterSlotTag.Slot5)	Data.m_equipment.m_nBoosterUID_5 = 0;
		else if (eTag == BoosterSlotTag.Slot6)	Data.m_equipment.m_nBoosterUID_6 = 0;
		else {
			if (D.L) Debug.LogWarning("GetEquipBoosterUID param error. eTag=" + eTag.ToString());
		}
	}

	public string GetEquipBoosterID(BoosterSlotTag eTag) {
		// "bs_0000_01" is what an empty slot reports. When the slot's UID no longer matches an
		// item, the slot is also cleared as a side effect.
		long nUID = GetEquipBoosterUID(eTag);
		if (nUID == 0) return "bs_0000_01";
		FishingItem item = GetItem(nUID);
		if (item == null) {
			SetEmptyBoosterUID(eTag);
			return "bs_0000_01";
		}
		return item.m_strItemID;
	}

	//------------------------------------------------ aquarium
	public FishingAquarium GetAquaForLandingFish(out int iAquaMaxSize) {
		// Prefers the main aquarium while it has room. Otherwise it returns the first aquarium in
		// list order with room, which can be none. iAquaMaxSize ends up holding the size of the
		// last aquarium checked, including when null is returned.
		iAquaMaxSize = 0;
		foreach (FishingAquarium aqua in Data.m_listAquarium) {
			if (aqua.m_strAquariumID != Data.m_strMainAquaID) continue;
			iAquaMaxSize = GameData.GetAquaMaxSize(aqua);
			if (iAquaMaxSize > aqua.m_listAquaFish.Count) return aqua;
			// Only one aquarium can carry the main ID, so the first pass stops after it whether or
			// not it had room.
			break;
		}
		// The second pass checks all aquariums again, including the main one already found full.
		foreach (FishingAquarium aqua in Data.m_listAquarium) {
			iAquaMaxSize = GameData.GetAquaMaxSize(aqua);
			if (iAquaMaxSize - aqua.m_listAquaFish.Count > 0) return aqua;
		}
		return null;
	}

	public FishingAquarium GetAquaGuildForLandingFish(out int iAquaMaxSize) {
		// Guild aquariums have no main preference; the first in list order with room wins.
		iAquaMaxSize = 0;
		foreach (FishingAquarium aqua in Data.m_listAquariumGuild) {
			iAquaMaxSize = GameData.GetAquaMaxSize(aqua);
			if (iAquaMaxSize > aqua.m_listAquaFish.Count) return aqua;
		}
		return null;
	}

	public bool IsFullAqua(out FullAquaCode full_aqua_code) {
		// Battle, dungeon and teamwork catches never report a full aquarium. Otherwise the
		// aquarium counts as full only when GetAquaForLandingFish finds no room, reported as
		// Private.
		if (InGameInfo.IsBattleMode || InGameInfo.IsDungeonMode || InGameInfo.IsTeamworkMode) {
			full_aqua_code = FullAquaCode.NotFull;
			return false;
		}
		int iAquaMaxSize = 0;
		if (GetAquaForLandingFish(out iAquaMaxSize) == null) {
			full_aqua_code = FullAquaCode.Private;
			return true;
		}
		full_aqua_code = FullAquaCode.NotFull;
		return false;
	}

	//------------------------------------------------ item
	public static void AddSocketItem(EquipSocketItemInfo socketitem, bool bNew) {
		// The sort order is 1, 2 or 3 when the item ID contains one of the three prefixes below,
		// and 0 otherwise. The pearl is appended without a duplicate check, so callers look it up
		// first, as AddItem does.
		if (socketitem == null) return;
		socketitem.m_iOrder = 0;
		if (socketitem.m_strItemID.Contains("Je_1001"))			socketitem.m_iOrder = 1;
		else if (socketitem.m_strItemID.Contains("Je_2001"))	socketitem.m_iOrder = 2;
		else if (socketitem.m_strItemID.Contains("Je_3001"))	socketitem.m_iOrder = 3;
		socketitem.m_bNew = bNew;
		ListSocketItems.Add(socketitem);
	}

	static void MakeSocketSlots(FishingItem item, int iSocketCount) {
		// Appends iSocketCount slots, filling them in order with the UIDs of already attached
		// pearls and using 0 for the rest. Example: 3 sockets and 1 attached pearl give [pearl, 0,
		// 0]. Nothing is cleared here, so callers clear m_listSocketSlotInfo first or start from a
		// new item.
		for (int i = 0; i < iSocketCount; i++) {
			FishingUID slot = new FishingUID();
			if (i < item.m_listSocketItemInfo.Count)	slot.m_nUID = item.m_listSocketItemInfo[i].m_nSocketItemUID;
			else										slot.m_nUID = 0;
			item.m_listSocketSlotInfo.Add(slot);
		}
	}

	public void AddItem(FishingItem item) {
		// Items are routed three ways. Pearls become or update entries in ListSocketItems,
		// materials and buff tickets go to m_listMaterialItem, and everything else goes to
		// m_listItem with fresh socket slots. UIDs already present in either item list are
		// rejected.
		if (GameData.IsPearl(item.m_strItemID)) {
			// An existing pearl only has its ID, grade, attributes and count updated. Its target
			// item and exp are kept.
			EquipSocketItemInfo pearl = GetUserPearlItem(item.m_nItemUID);
			if (pearl != null) {
				pearl.m_strItemID = item.m_strItemID;
				pearl.m_iGrade = item.m_iUpgrade;
				pearl.m_strAttr = item.m_strAttr;
				pearl.m_iCount = item.m_iCount;
			} else {
				pearl = new EquipSocketItemInfo();
				pearl.m_nTargetItemUID = 0;
				pearl.m_iExp = 0;
				pearl.m_strItemID = item.m_strItemID;
				pearl.m_nSocketItemUID = item.m_nItemUID;
				pearl.m_iGrade = item.m_iUpgrade;
				pearl.m_strAttr = item.m_strAttr;
				pearl.m_iCount = item.m_iCount;
				pearl.m_bNew = true;
				if (D.L) Debug.LogError("Add = " + item.m_strItemID);
				AddSocketItem(pearl, true);
			}
		} else if (GameData.IsMaterial(item.m_strItemID) || GameData.IsUserBuffTicket(item.m_strItemID)) {
			if (IsExists(item.m_nItemUID)) {
				if (D.L) Debug.LogError("duplicate item_uid=" + item.m_nItemUID + ", id=" + item.m_strItemID);
				return;
			}
			if (D.L) Debug.LogError("material itemID = " + item.m_strItemID);
			Data.m_listMaterialItem.Add(item);
		} else {
			if (IsExists(item.m_nItemUID)) {
				if (D.L) Debug.LogError("duplicate item_uid=" + item.m_nItemUID + ", id=" + item.m_strItemID);
				return;
			}
			// Slots are rebuilt from the rod or reel data's socket count. Other item types end up
			// with an empty slot list.
			item.m_listSocketSlotInfo.Clear();
			if (D.L) Debug.LogError("itemID = " + item.m_strItemID);
			if (GameData.IsRod(item.m_strItemID)) {
				ItemRodData rod = GameData.GetItemRod(item.m_strItemID);
				if (D.L) Debug.LogError("2 itemData = " + rod.m_iSocket);
				MakeSocketSlots(item, rod.m_iSocket);
			} else if (GameData.IsReel(item.m_strItemID)) {
				ItemReelData reel = GameData.GetItemReel(item.m_strItemID);
				MakeSocketSlots(item, reel.m_iSocket);
			}
			Data.m_listItem.Add(item);
			// Marks the item as new through a first-enter key. SetNewItem ignores UIDs of 0 or
			// below.
			SetNewItem(item.m_nItemUID);
		}
	}

	public bool AppendItem(long nItemUID, string strItemID, bool ignore_add) {
		// The short overloads pass add_count -1 and an empty attribute string.
		return AppendItem(nItemUID, strItemID, ignore_add, -1, string.Empty);
	}

	public bool AppendItem(long nItemUID, string strItemID, bool ignore_add, int add_count) {
		return AppendItem(nItemUID, strItemID, ignore_add, add_count, string.Empty);
	}

	public bool AppendItem(long nItemUID, string strItemID, bool ignore_add, int add_count, string strItemAttr) {
		// Aquarium IDs are always rejected here.
		if (GameData.IsAqua(strItemID)) {
			if (D.L) Debug.LogError("UserInfo  AppendItem fail: itemuid=" + nItemUID + ", itemid=" + strItemID);
			return false;
		}

		// Rods and reels are unique by UID. An existing UID returns false, and a new one gets its
		// socket slots straight away.
		if (GameData.IsRod(strItemID)) {
			if (IsExists(nItemUID)) {
				if (D.L) Debug.LogWarning("AppendItem fail: is exists, ItemUID=" + nItemUID + ", ItemID=" + strItemID);
				return false;
			}
			FishingItem rod = new FishingItem();
			rod.m_nItemUID = nItemUID;
			rod.m_strItemID = strItemID;
			rod.m_iCount = add_count;
			rod.m_strAttr = strItemAttr;
			MakeSocketSlots(rod, GameData.GetItemRod(rod.m_strItemID).m_iSocket);
			m_FishingUserInfo.m_listItem.Add(rod);
			SetNewItem(nItemUID);
			if (D.L) Debug.Log("AppendItem : NEW ROD, uid=" + nItemUID + ", ItemID=" + strItemID + ", ItemAttr=" + strItemAttr);
			return true;
		}

		if (GameData.IsReel(strItemID)) {
			if (IsExists(nItemUID)) {
				if (D.L) Debug.LogWarning("AppendItem fail: is exists, ItemUID=" + nItemUID + ", ItemID=" + strItemID);
				return false;
			}
			FishingItem reel = new FishingItem();
			reel.m_nItemUID = nItemUID;
			reel.m_strItemID = strItemID;
			reel.m_iCount = add_count;
			reel.m_strAttr = strItemAttr;
			m_FishingUserInfo.m_listItem.Add(reel);
			MakeSocketSlots(reel, GameData.GetItemReel(reel.m_strItemID).m_iSocket);
			SetNewItem(nItemUID);
			if (D.L) Debug.Log("AppendItem : NEW REEL, uid=" + nItemUID + ", ItemID=" + strItemID + ", ItemAttr=" + strItemAttr);
			return true;
		}

		int count = 0;
		bool bConsumable = false;
		// Lure, line, etc and box items take their consumable flag from GameData, boosters always
		// count as consumable, and any other type is refused.
		if (GameData.IsLure(strItemID) || GameData.IsLine(strItemID) || GameData.IsEtc(strItemID) || GameData.IsBox(strItemID)) {
			bConsumable = GameData.IsConsumable(strItemID);
		} else if (GameData.IsBooster(strItemID)) {
			bConsumable = true;
		} else {
			if (D.L) Debug.LogError("AppendItem: fail, unknown item type:" + strItemID);
			return false;
		}
		// A non-positive add_count becomes 0, so a new stack may start empty.
		if (add_count > 0) count = add_count;

		FishingItem item = GetItem(nItemUID);
		if (item == null) {
			item = new FishingItem();
			item.m_nItemUID = nItemUID;
			item.m_strItemID = strItemID;
			item.m_iCount = count;
			m_FishingUserInfo.m_listItem.Add(item);
			SetNewItem(nItemUID);
			if (D.L) Debug.Log("AppendItem : NEW ITEM, uid=" + nItemUID + ", id=" + strItemID + ", Count=" + item.m_iCount);
			return true;
		}

		// Existing non-consumable items are left unchanged but still report success.
		if (!bConsumable) return true;

		// Example: an existing consumable with count 3 and add_count 5 becomes 8 unless ignore_add
		// is true, in which case it stays 3.
		if (!ignore_add) {
			item.m_iCount += count;
			if (D.L) Debug.Log("AppendItem : ADD COUNT, ItemID=" + strItemID + ", Count=" + item.m_iCount);
		}
		return true;
	}

	public void UpdateItem(FishingItem item) {
		// Refreshes a pearl's entry from the item, or rebuilds a rod's or reel's socket slots
		// after its ID or socket count changed. Material items and unknown pearls are left alone.
		if (GameData.IsPearl(item.m_strItemID)) {
			EquipSocketItemInfo pearl = GetUserPearlItem(item.m_nItemUID);
			if (pearl != null) {
				pearl.m_strItemID = item.m_strItemID;
				pearl.m_iGrade = item.m_iUpgrade;
				pearl.m_strAttr = item.m_strAttr;
				pearl.m_iCount = item.m_iCount;
			}
		} else if (!GameData.IsMaterial(item.m_strItemID)) {
			item.m_listSocketSlotInfo.Clear();
			if (GameData.IsRod(item.m_strItemID)) {
				MakeSocketSlots(item, GameData.GetItemRod(item.m_strItemID).m_iSocket);
			} else if (GameData.IsReel(item.m_strItemID)) {
				MakeSocketSlots(item, GameData.GetItemReel(item.m_strItemID).m_iSocket);
			}
		}
	}

	//------------------------------------------------ fish record
	public bool IsNewFish(string strFishID) {
		// A fish counts as new when no record in m_listRecord has its ID.
		foreach (FishingRecord record in Data.m_listRecord) {
			if (record.m_strFishID == strFishID) return false;
		}
		return true;
	}

	public float GetMyBestFish(string strFishID) {
		foreach (FishingRecord record in Data.m_listRecord) {
			if (record.m_strFishID == strFishID) return record.m_fFishLength;
		}
		return 0.0f;
	}

	public void AppendFish(FishingRecord frecord) {
		// Keeps only the longest catch per fish. Example: stored 30.5 and new 28.0 leaves the
		// record alone, while a new 30.5 replaces the date because only a strictly longer stored
		// length stops the update. Unknown fish are appended.
		foreach (FishingRecord record in Data.m_listRecord) {
			if (record.m_strFishID != frecord.m_strFishID) continue;
			if (record.m_fFishLength > frecord.m_fFishLength) return;
			record.m_fFishLength = frecord.m_fFishLength;
			record.m_strDate = frecord.m_strDate;
			return;
		}
		Data.m_listRecord.Add(frecord);
	}

	public bool IsFishbookComplete(string strFishbookID) {
		foreach (FishingKeyValue kv in Data.m_listFishbook) {
			if (kv.m_strID == strFishbookID) return true;
		}
		return false;
	}

	public bool IsFishbookComplete(string strFishbookID, int grade) {
		int iValue = 0;
		// The stored value is read as an integer grade; text that fails to parse counts as 0.
		// Example: a value of "3" satisfies grades 1 to 3.
		foreach (FishingKeyValue kv in Data.m_listFishbook) {
			if (kv.m_strID != strFishbookID) continue;
			int.TryParse(kv.m_strValue, out iValue);
			if (grade <= iValue) return true;
		}
		return false;
	}

	public bool IsExists(long nItemUID) {
		// Checks both the equipment list and the material list, which is how AddItem and
		// AppendItem detect duplicate UIDs.
		foreach (FishingItem item in m_FishingUserInfo.m_listItem) {
			if (item.m_nItemUID == nItemUID) return true;
		}
		foreach (FishingItem item in m_FishingUserInfo.m_listMaterialItem) {
			if (item.m_nItemUID == nItemUID) return true;
		}
		return false;
	}

	public bool IsExists(string strItemID) {
		// Rod IDs longer than 8 characters are matched by their first 8 characters. For example,
		// owning "Ro_0001_02" makes IsExists("Ro_0001_01") true, and vice versa. Other IDs need an
		// exact match in either list.
		if (strItemID.Length > 8 && strItemID.Substring(0, 3) == "Ro_") {
			string strPrefix = strItemID.Substring(0, 8);
			foreach (FishingItem item in m_FishingUserInfo.m_listItem) {
				if (item.m_strItemID.Contains(strPrefix)) return true;
			}
		} else {
			foreach (FishingItem item in m_FishingUserInfo.m_listItem) {
				if (item.m_strItemID == strItemID) return true;
			}
			foreach (FishingItem item in m_FishingUserInfo.m_listMaterialItem) {
				if (item.m_strItemID == strItemID) return true;
			}
		}
		return false;
	}

	public bool IsEquip(long nItemUID) {
		// 0 marks an empty slot, so it never counts as equipped.
		if (nItemUID == 0) return false;
		if (Data.m_equipment.m_nRodUID == nItemUID) return true;
		if (Data.m_equipment.m_nReelUID == nItemUID) return true;
		if (Data.m_equipment.m_nLureUID == nItemUID) return true;
		if (Data.m_equipment.m_nLineUID == nItemUID) return true;
		if (Data.m_equipment.m_nBoosterUID_1 == nItemUID) return true;
		if (Data.m_equipment.m_nBoosterUID_2 == nItemUID) return true;
		if (Data.m_equipment.m_nBoosterUID_3 == nItemUID) return true;
		if (Data.m_equipment.m_nBoosterUID_4 == nItemUID) return true;
		if (Data.m_equipment.m_nBoosterUID_5 == nItemUID) return true;
		if (Data.m_equipment.m_nBoosterUID_6 == nItemUID) return true;
		return false;
	}

	public bool HaveRodIncludeUpgrade(string strItemID) {
		// Requires rod data for the ID, then matches owned items on the first 8 characters, the
		// same way IsExists does for rods.
		if (GameData.GetItemRod(strItemID) == null) return false;
		string strPrefix = strItemID.Substring(0, 8);
		foreach (FishingItem item in m_FishingUserInfo.m_listItem) {
			if (item.m_strItemID.Contains(strPrefix)) return true;
		}
		return false;
	}

	public FishingItem GetItem(long nItemUID) {
		foreach (FishingItem item in m_FishingUserInfo.m_listItem) {
			if (item.m_nItemUID == nItemUID) return item;
		}
		foreach (FishingItem item in m_FishingUserInfo.m_listMaterialItem) {
			if (item.m_nItemUID == nItemUID) return item;
		}
		return null;
	}

	public List<FishingItem> FindItemList(string strItemID) {
		// Rods and reels can be owned several times, so every copy with the ID is returned. Other
		// types are stacked, so at most the first match is returned.
		List<FishingItem> list = new List<FishingItem>();
		if (GameData.IsRod(strItemID) || GameData.IsReel(strItemID)) {
			foreach (FishingItem item in m_FishingUserInfo.m_listItem) {
				if (item.m_strItemID == strItemID) list.Add(item);
			}
		} else {
			FishingItem item = FindItem(strItemID);
			if (item != null) list.Add(item);
		}
		return list;
	}

	public int GetItemCount(long nItemUID) {
		// Returns -1 for a missing UID, which is distinct from an owned stack at 0.
		foreach (FishingItem item in m_FishingUserInfo.m_listItem) {
			if (item.m_nItemUID == nItemUID) return item.m_iCount;
		}
		foreach (FishingItem item in m_FishingUserInfo.m_listMaterialItem) {
			if (item.m_nItemUID == nItemUID) return item.m_iCount;
		}
		return -1;
	}

	public FishingItem FindItem(string strItemID) {
		// Materials and buff tickets are searched only in the material list; all other IDs only in
		// the item list.
		if (GameData.IsMaterial(strItemID) || GameData.IsUserBuffTicket(strItemID)) {
			foreach (FishingItem item in m_FishingUserInfo.m_listMaterialItem) {
				if (item.m_strItemID == strItemID) return item;
			}
			return null;
		}
		foreach (FishingItem item in m_FishingUserInfo.m_listItem) {
			if (item.m_strItemID == strItemID) return item;
		}
		return null;
	}

	//------------------------------------------------ event / first enter
	public void AppendEvent(string strID, string strValue) {
		// Upserts an event-complete entry by ID. Unlike AppendFirstEnter, it does not call Save.
		foreach (FishingKeyValue kv in Data.m_listEventComplete) {
			if (kv.m_strID != strID) continue;
			kv.m_strValue = strValue;
			return;
		}
		FishingKeyValue newKv = new FishingKeyValue();
		newKv.m_strID = strID;
		newKv.m_strValue = strValue;
		Data.m_listEventComplete.Add(newKv);
	}

	public void AppendFirstEnter(string strName) {
		AppendFirstEnter(strName, string.Empty);
	}

	public void AppendFirstEnter(string strName, string strValue) {
		// An unchanged value is a no-op. A changed value or a new key marks the data for saving.
		foreach (FishingKeyValue kv in Data.m_listFirstEnter) {
			if (kv.m_strID != strName) continue;
			if (kv.m_strValue == strValue) return;
			kv.m_strValue = strValue;
			Save();
			return;
		}
		Save();
		FishingKeyValue newKv = new FishingKeyValue();
		newKv.m_strID = strName;
		newKv.m_strValue = strValue;
		Data.m_listFirstEnter.Add(newKv);
	}

	public bool RemoveFirstEnter(string strName) {
		// Removes the first entry with this key and returns whether one existed. It does not call
		// Save; RemoveNewItem does that.
		foreach (FishingKeyValue kv in Data.m_listFirstEnter) {
			if (kv.m_strID != strName) continue;
			Data.m_listFirstEnter.Remove(kv);
			return true;
		}
		return false;
	}

	/// <summary>
	/// First-enter entries take precedence over event entries with the same key. Null means neither
	/// list has the key.
	/// </summary>
	/// <summary>
	/// A downloaded main data patch, kept while it is checked: it counts as present when its text
	/// is a JSON object.
	/// </summary>
	static JSONObject s_jsonMainPatch = null;

	/// <summary>
	/// The stored patch is dropped first, so null, empty or non-object data leaves HasMainPatch
	/// false.
	/// </summary>
	public static void ParseMainPatch(byte[] data)
	{
		s_jsonMainPatch = null;
		if (data == null || data.Length == 0)
			return;
		JSONObject json = new JSONObject(System.Text.Encoding.UTF8.GetString(data));
		if (json.type == JSONObject.Type.OBJECT)
			s_jsonMainPatch = json;
	}

	public static bool HasMainPatch()
	{
		return s_jsonMainPatch != null;
	}

	public static void ClearMainPatch()
	{
		s_jsonMainPatch = null;
	}

	/// <summary>
	/// Markers added through AppendFirstEnter(name) carry no value text but still return non-null
	/// here, so callers test against null.
	/// </summary>
	public static string GetFirstEnter(string strKey) {
		foreach (FishingKeyValue kv in Data.m_listFirstEnter) {
			if (kv.m_strID == strKey) return kv.m_strValue;
		}
		foreach (FishingKeyValue kv in Data.m_listEventComplete) {
			if (kv.m_strID == strKey) return kv.m_strValue;
		}
		return null;
	}

	/// <summary>
	/// Returns the value of the first event-complete entry whose ID contains "EV_TUT_ENG_", other
	/// than exactly "EV_TUT_ENG_10". Contains also matches longer IDs that start with that exact
	/// text. Null means there is no such entry.
	/// </summary>
	public static string GetEventAlarmKey() {
		foreach (FishingKeyValue kv in Data.m_listEventComplete) {
			if (kv.m_strID != "EV_TUT_ENG_10" && kv.m_strID.Contains("EV_TUT_ENG_")) return kv.m_strValue;
		}
		return null;
	}

	public void RemoveItem(long nItemUID) {
		// Removes the first match, trying the item list before the material list. A missing UID is
		// only logged.
		for (int i = 0; i < m_FishingUserInfo.m_listItem.Count; i++) {
			if (m_FishingUserInfo.m_listItem[i].m_nItemUID != nItemUID) continue;
			m_FishingUserInfo.m_listItem.RemoveAt(i);
			return;
		}
		for (int i = 0; i < m_FishingUserInfo.m_listMaterialItem.Count; i++) {
			if (m_FishingUserInfo.m_listMaterialItem[i].m_nItemUID != nItemUID) continue;
			m_FishingUserInfo.m_listMaterialItem.RemoveAt(i);
			return;
		}
		if (D.L) Debug.LogError("RemoveItem fail: item_uid is not exists, item_uid=" + nItemUID);
	}

	public static FishingRecord GetMyBestRecord(string fish_id) {
		foreach (FishingRecord record in Data.m_listRecord) {
			if (record.m_strFishID == fish_id) return record;
		}
		return null;
	}

	//------------------------------------------------ equip
	public long[] Equip(long nItemUID) {
		// Equipping clears the item's new marker first. Returns the UIDs whose display changed:
		// [old, new] for rod, reel, lure or line, the slot UIDs from the booster helpers for
		// boosters, and an empty array when the item is missing or unknown.
		RemoveFirstEnter(nItemUID.ToString());
		List<long> listChanged = new List<long>();
		FishingItem item = GetItem(nItemUID);
		if (item == null) {
			if (D.L) Debug.LogError("Equip fail: not exists, nItemUID=" + nItemUID);
			return listChanged.ToArray();
		}

		// Quest and achievement updates only run once the in-game tutorial has ended.
		if (eCurrInGameTutorial == InGameTutorialV2.InGameTutorialEnd) {
			QuestInfo.UpdateQuestEquipItem(item.m_strItemID);
			QuestInfo.CheckQuestCompleteAndShow(0.4f);
			AchievementInfo.UpdateAchievementItem(item.m_strItemID);
		}

		if (GameData.IsRod(item.m_strItemID)) {
			listChanged.Add(Data.m_equipment.m_nRodUID);
			Data.m_equipment.m_nRodUID = nItemUID;
			Data.m_equipment.m_strLastRodID = item.m_strItemID;
			listChanged.Add(nItemUID);
			return listChanged.ToArray();
		}
		if (GameData.IsReel(item.m_strItemID)) {
			listChanged.Add(Data.m_equipment.m_nReelUID);
			Data.m_equipment.m_nReelUID = nItemUID;
			Data.m_equipment.m_strLastReelID = item.m_strItemID;
			listChanged.Add(nItemUID);
			return listChanged.ToArray();
		}
		if (GameData.IsLure(item.m_strItemID)) {
			listChanged.Add(Data.m_equipment.m_nLureUID);
			Data.m_equipment.m_nLureUID = nItemUID;
			Data.m_equipment.m_strLastLureID = item.m_strItemID;
			listChanged.Add(nItemUID);
			return listChanged.ToArray();
		}
		if (GameData.IsLine(item.m_strItemID)) {
			listChanged.Add(Data.m_equipment.m_nLineUID);
			Data.m_equipment.m_nLineUID = nItemUID;
			Data.m_equipment.m_strLastLineID = item.m_strItemID;
			listChanged.Add(nItemUID);
			return listChanged.ToArray();
		}
		if (GameData.IsBooster(item.m_strItemID)) {
			if (D.L) Debug.LogError("item.m_nItemUID=" + item.m_nItemUID + ", Data.m_equipment.m_nBoosterUID_1=" + Data.m_equipment.m_nBoosterUID_1);
			// The six booster slots are snapshotted before any change. If the item already sits in
			// a slot it is unequipped; otherwise it is equipped.
			long[] arrOldBoosterUID = new long[] {
				Data.m_equipment.m_nBoosterUID_1, Data.m_equipment.m_nBoosterUID_2, Data.m_equipment.m_nBoosterUID_3,
				Data.m_equipment.m_nBoosterUID_4, Data.m_equipment.m_nBoosterUID_5, Data.m_equipment.m_nBoosterUID_6
			};
			for (int i = 0; i < arrOldBoosterUID.Length; i++) {
				if (ProcUnequipBooster(i, item, arrOldBoosterUID, ref listChanged)) return listChanged.ToArray();
			}
			ProcEquipBooster(0, item, arrOldBoosterUID, ref listChanged);
			return listChanged.ToArray();
		}

		if (D.L) Debug.LogError("Equip fail: unknown item, item_id=" + item.m_strItemID);
		return listChanged.ToArray();
	}

	private long SafeGetValue(int idx, List<long> list) {
		// Pads with 0 when idx is past the end, so the slots after the removed one become empty.
		if (idx >= list.Count) return 0;
		return list[idx];
	}

	private bool ProcUnequipBooster(int idx, FishingItem item, long[] arrOldBoosterUID, ref List<long> listChanged) {
		// Removes the item's slot and shifts the later boosters left. Example: [A, B, C, 0, 0, 0]
		// with C unequipped becomes [A, B, 0, 0, 0, 0].
		if (item.m_nItemUID != arrOldBoosterUID[idx]) return false;

		listChanged.Add(arrOldBoosterUID[idx]);
		for (int i = idx; i < arrOldBoosterUID.Length; i++) {
			listChanged.Add(arrOldBoosterUID[i]);
		}

		List<long> listRemain = new List<long>();
		for (int i = 0; i < arrOldBoosterUID.Length; i++) {
			if (i == idx) continue;
			listRemain.Add(arrOldBoosterUID[i]);
		}
		for (int i = 0; i < 6; i++) {
			SetBoosterUID(i, SafeGetValue(i, listRemain));
		}
		return true;
	}

	private void SetBoosterUID(int idx, long nUID) {
		// Maps a slot index 0..5 to its equipment field. Other indexes are only logged.
		if (idx == 0)		Data.m_equipment.m_nBoosterUID_1 = nUID;
		else if (idx == 1)	Data.m_equipment.m_nBoosterUID_2 = nUID;
		else if (idx == 2)	Data.m_equipment.m_nBoosterUID_3 = nUID;
		else if (idx == 3)	Data.m_equipment.m_nBoosterUID_4 = nUID;
		else if (idx == 4)	Data.m_equipment.m_nBoosterUID_5 = nUID;
		else if (idx == 5)	Data.m_equipment.m_nBoosterUID_6 = nUID;
		else {
			if (D.L) Debug.LogError("Index error = " + idx);
		}
	}

	private bool ProcEquipBooster(int idx, FishingItem item, long[] arrOldBoosterUID, ref List<long> listChanged) {
		// idx is only used in the log line. The booster goes into the first empty slot. When all
		// six are full, it takes slot 0 and the rest shift right, dropping the last: [A, B, C, D,
		// E, F] + G becomes [G, A, B, C, D, E].
		if (D.L) Debug.LogError("Equip idx : " + idx + ", uid : " + item.m_nItemUID);
		for (int i = 0; i < arrOldBoosterUID.Length; i++) {
			if (arrOldBoosterUID[i] == 0) {
				SetBoosterUID(i, item.m_nItemUID);
				listChanged.Add(item.m_nItemUID);
				return true;
			}
		}
		SetBoosterUID(0, item.m_nItemUID);
		listChanged.Add(item.m_nItemUID);
		for (int i = 1; i < arrOldBoosterUID.Length; i++) {
			SetBoosterUID(i, arrOldBoosterUID[i - 1]);
			listChanged.Add(arrOldBoosterUID[i]);
		}
		return true;
	}

	public bool IsNewItem(long nItemUID) {
		// An item counts as new while its UID text is found as a key by GetFirstEnter.
		return GetFirstEnter(nItemUID.ToString()) != null;
	}

	public void SetNewItem(long nItemUID) {
		// UIDs of 0 or below, such as the starter items' -1 to -4, are never marked new.
		if (nItemUID <= 0) return;
		if (IsNewItem(nItemUID)) return;
		if (D.L) Debug.LogError("SetNewItem: nItemUID = " + nItemUID);
		AppendFirstEnter(nItemUID.ToString());
		Save();
	}

	public void RemoveNewItem(long nItemUID) {
		RemoveFirstEnter(nItemUID.ToString());
		Save();
	}

	//------------------------------------------------ tutorial
	public bool IsInGameTutorialFirst(InGameTutorialV2 eVal) {
		// A step counts as first-time until its enum name is stored as a first-enter key.
		string strKey = eVal.ToString();
		foreach (FishingKeyValue kv in Data.m_listFirstEnter) {
			if (kv.m_strID == strKey) return false;
		}
		return true;
	}

	public InGameTutorialV2 GetInGameTutorial() {
		// Returns the highest step whose name is stored, in enum order. Example: keys
		// InGameCasting and InGameEquip give InGameEquip. With none stored, the result is
		// InGameCasting.
		InGameTutorialV2 eResult = InGameTutorialV2.InGameCasting;
		for (int i = 0; i < (int)InGameTutorialV2.InGame_Max; i++) {
			string strKey = ((InGameTutorialV2)i).ToString();
			foreach (FishingKeyValue kv in Data.m_listFirstEnter) {
				if (kv.m_strID == strKey) eResult = (InGameTutorialV2)i;
			}
		}
		return eResult;
	}

	public void SaveInGameTutorial(InGameTutorialV2 eVal) {
		if (!IsInGameTutorialFirst(eVal)) {
			if (D.L) Debug.LogWarning("Already eVal : " + eVal);
			return;
		}
		string strKey = eVal.ToString();
		AppendFirstEnter(strKey);
		// Tutorial progress is written immediately through SaveNow instead of waiting for the
		// IsSave flag.
		SaveNow();
		if (D.L) Debug.Log("SaveInGameTutorial: " + strKey);
	}

	public List<LineItemAndData> GetLineItems() {
		// An owned item is included when GameData has line data for its ID, so matching depends on
		// GetItemLine and not on the ID prefix.
		List<LineItemAndData> list = new List<LineItemAndData>();
		foreach (FishingItem item in m_FishingUserInfo.m_listItem) {
			ItemLineData data = GameData.GetItemLine(item.m_strItemID);
			if (data == null) continue;
			LineItemAndData entry = new LineItemAndData();
			entry.data = data;
			entry.item = item;
			list.Add(entry);
		}
		return list;
	}

	public List<LureItemAndData> GetLureItems() {
		List<LureItemAndData> list = new List<LureItemAndData>();
		foreach (FishingItem item in m_FishingUserInfo.m_listItem) {
			ItemBaitData data = GameData.GetItemBait(item.m_strItemID);
			if (data == null) continue;
			LureItemAndData entry = new LureItemAndData();
			entry.data = data;
			entry.item = item;
			list.Add(entry);
		}
		return list;
	}

	bool IsCastingEquipFail(long nItemUID, string strFail) {
		// An equipped UID fails when no item has it, or when the item is consumable and its count
		// is 0 or less.
		bool bFail = false;
		if (!IsExists(nItemUID)) {
			bFail = true;
		} else {
			FishingItem item = GetItem(nItemUID);
			if (GameData.IsConsumable(item.m_strItemID) && item.m_iCount <= 0) bFail = true;
		}
		if (bFail && D.L) Debug.LogError(strFail);
		return bFail;
	}

	public void CheckCastingEquip(out bool rod_fail, out bool line_fail, out bool lure_fail, out bool reel_fail) {
		// All four slots are checked, each logging its own failure, so callers see every missing
		// part at once.
		line_fail = IsCastingEquipFail(Data.m_equipment.m_nLineUID, "line_fail");
		lure_fail = IsCastingEquipFail(Data.m_equipment.m_nLureUID, "lure_fail");
		rod_fail = IsCastingEquipFail(Data.m_equipment.m_nRodUID, "rod_fail");
		reel_fail = IsCastingEquipFail(Data.m_equipment.m_nReelUID, "reel_fail");
	}

	public void SetItemCount(long nItemUID, int iItemCount) {
		// Overwrites the count directly. An unknown UID is only logged, and no item is created.
		FishingItem item = Instance.GetItem(nItemUID);
		if (item == null) {
			if (D.L) Debug.LogError("ProcPacket FishingResFish fail: item is not exists: nItemUID=" + nItemUID + ", iItemCount=" + iItemCount);
			return;
		}
		int iPrevCount = item.m_iCount;
		item.m_iCount = iItemCount;
		if (D.L) Debug.Log("UserInfo SetItemCount: " + nItemUID + ", " + iPrevCount + " -> " + iItemCount);
	}

	//------------------------------------------------ energy
	public void SetEnergyData(int iEnergySecond) {
		// Backdates the last counted moment by the given seconds and empties the accumulator, so
		// the next RefreshEnergy counts those seconds. Example: 300 means five minutes are already
		// counted toward the next point.
		m_dateLast = DateTime.Now.AddSeconds(-iEnergySecond);
		m_iEnergySecond = 0;
	}

	public EnergyState RefreshEnergy() {
		// At or above the cap, no time accumulates. The clock restarts from now, so regeneration
		// begins fresh once energy drops.
		if (Data.m_iEnergy >= FullEnergy) {
			m_iEnergySecond = 0;
			m_dateLast = DateTime.Now;
			return EnergyState.Full;
		}
		DateTime now = DateTime.Now;
		int iElapse = (int)now.Subtract(m_dateLast).TotalSeconds;
		// Zero or negative elapsed time, for example after the device clock moved back, changes
		// nothing and keeps m_dateLast.
		if (iElapse <= 0) return EnergyState.NotChange;

		m_iEnergySecond += iElapse;
		m_dateLast = now;
		// Example: 500 s stored plus 1300 s elapsed gives 1800 s, which is 3 points with 0 s left.
		// At 13 energy with a cap of 15, the total is clamped to 15.
		int iAddEnergy = m_iEnergySecond / EnergyToSecond;
		Data.m_iEnergy += iAddEnergy;
		if (Data.m_iEnergy > FullEnergy) Data.m_iEnergy = FullEnergy;
		m_iEnergySecond -= iAddEnergy * EnergyToSecond;
		// The saved timestamp is only updated, and the data marked for saving, when at least one
		// point was added.
		if (iAddEnergy > 0) {
			Data.m_dateLastTime = m_dateLast.ToString("MM/dd/yyyy HH:mm:ss");
			Save();
		}
		return EnergyState.Change;
	}

	public static string GetQuestParam(string questid) {
		// The three active quest slots are checked first; any other quest ID is answered by
		// QuestInfo.
		FishingQuestParam[] arrQuest = new FishingQuestParam[] { Data.m_quests.m_quest1, Data.m_quests.m_quest2, Data.m_quests.m_quest3 };
		foreach (FishingQuestParam quest in arrQuest) {
			if (quest.m_strQuestID == questid) return quest.m_strParam;
		}
		return QuestInfo.GetQuestParam(questid);
	}

	private void RemoveDuplicateData() {
		// For each of five lists, keeps the first element for each Key and removes later ones.
		// This runs before each save and after each load.
		BCryptList<FishingAchievement> listAchievement = m_FishingUserInfo.m_listAchievement;
		for (int i = 0; i < listAchievement.Count; i++) {
			int j = i + 1;
			while (j < listAchievement.Count) {
				// j is not advanced after a removal, because the next element has shifted into
				// position j.
				if (listAchievement.At(i).Key != listAchievement.At(j).Key) { j++; continue; }
				if (D.L) Debug.LogWarning("DuplicateData exists: type=FishingAchievement, key=" + listAchievement.At(i).Key);
				listAchievement.RemoveAt(j);
			}
		}

		BCryptList<FishingItem> listItem = m_FishingUserInfo.m_listItem;
		for (int i = 0; i < listItem.Count; i++) {
			int j = i + 1;
			while (j < listItem.Count) {
				if (listItem.At(i).Key != listItem.At(j).Key) { j++; continue; }
				if (D.L) Debug.LogWarning("DuplicateData exists: type=FishingItem, key=" + listItem.At(i).Key);
				listItem.RemoveAt(j);
			}
		}

		BCryptList<FishingRecord> listRecord = Instance.m_FishingUserInfo.m_listRecord;
		for (int i = 0; i < listRecord.Count; i++) {
			int j = i + 1;
			while (j < listRecord.Count) {
				if (listRecord.At(i).Key != listRecord.At(j).Key) { j++; continue; }
				if (D.L) Debug.LogWarning("DuplicateData exists: type=FishingRecord, key=" + listRecord.At(i).Key);
				listRecord.RemoveAt(j);
			}
		}

		BCryptList<FishingKeyValue> listTicket = Instance.m_FishingUserInfo.m_listTicket;
		for (int i = 0; i < listTicket.Count; i++) {
			int j = i + 1;
			while (j < listTicket.Count) {
				if (listTicket.At(i).Key != listTicket.At(j).Key) { j++; continue; }
				if (D.L) Debug.LogWarning("DuplicateData exists: type=TICKET, key=" + listTicket.At(i).Key);
				listTicket.RemoveAt(j);
			}
		}

		BCryptList<FishingKeyValue> listNewItem = m_FishingPlayData.m_listNewItem;
		for (int i = 0; i < listNewItem.Count; i++) {
			int j = i + 1;
			while (j < listNewItem.Count) {
				if (listNewItem.At(i).Key != listNewItem.At(j).Key) { j++; continue; }
				if (D.L) Debug.LogWarning("DuplicateData exists: type=NEWITEM, key=" + listNewItem.At(i).Key);
				listNewItem.RemoveAt(j);
			}
		}
	}

	public void AccessViolation() {
		// Wipes the in-memory state and sends the game back to its first scene through
		// UnityScene.GoFirst.
		Clear();
		UnityScene.GoFirst();
	}

	public void Clear() {
		// Resets identity, replaces both main data objects, clears friend state and restores a
		// fresh sort option, empty chat dictionaries and no mercury events. Files on disk are not
		// touched; GameReset does that.
		HubUID = 0;
		HubID = null;
		UserUID = 0;
		Tier = 0;
		IsMailExists = false;
		IsShowHelpUpgrade = false;
		m_FishingUserInfo = new FishingUserInfo();
		m_FishingUserInfo.SetCrypt();
		m_FishingPlayData = new FishingPlayData();
		m_FishingPlayData.SetCrypt();
		ClearFriend();
		FirstLogin = true;
		PearlSortOption = new PearlSortOptionData();
		LastMercuryEventUpdate = null;
		MapReplaceInfo = new Dictionary<string, string>();
		MapChatwordFromServer = new Dictionary<string, int>();
	}

	public void GameReset() {
		// Deletes the whole account folder and recreates it empty, then resets NamedHelper.
		try {
			string strDir = MakeSaveDir();
			Directory.Delete(strDir, true);
			Directory.CreateDirectory(strDir);
			NamedHelper.Reset();
		} catch (Exception e) {
			if (D.L) Debug.LogError("DelegateResGTP: copy fail, e = " + e.Message);
		}
		try {
			// A separate attempt, so the file is still removed when the folder step above threw
			// before deleting it.
			File.Delete(MakeSaveDir() + "/achieve_etc.txt");
		} catch (Exception e) {
			if (D.L) Debug.LogWarning(e.Message);
		}
		Clear();
	}

	public bool IsLock(string id) {
		// A map is locked while its required level is above the player's level and no first-enter
		// or event entry exists under its ID.
		if (GameData.IsMap(id)) {
			MapData map = GameData.GetMap(id);
			if (map.m_iRequiresLevel > Data.m_iLevel && GetFirstEnter(id) == null) return true;
		} else if (GameData.IsRod(id)) {
			ItemRodData rod = GameData.GetItemRod(id);
			if (rod.m_iLevel > Data.m_iLevel && GetFirstEnter(id) != null) return true;
		} else if (GameData.IsReel(id)) {
			ItemReelData reel = GameData.GetItemReel(id);
			if (reel.m_iLevel > Data.m_iLevel && GetFirstEnter(id) != null) return true;
		} else if (GameData.IsLure(id)) {
			ItemBaitData lure = GameData.GetItemLure(id);
			if (lure.m_iLevel > Data.m_iLevel && GetFirstEnter(id) != null) return true;
		} else if (GameData.IsLine(id)) {
			ItemLineData line = GameData.GetItemLine(id);
			if (line.m_iLevel > Data.m_iLevel && GetFirstEnter(id) != null) return true;
		} else if (GameData.IsEtc(id)) {
			ItemEtcData etc = GameData.GetItemEtc(id);
			if (etc.m_iLevel > Data.m_iLevel && GetFirstEnter(id) != null) return true;
		}
		return false;
	}

	public bool IsNewMap(string strMapID) {
		// A map is new once it is open, through the required level or an event-complete entry with
		// its ID, and it has no first-enter entry yet. Unknown map IDs are never new.
		MapData map = GameData.GetMap(strMapID);
		if (map == null) return false;

		bool bOpen = false;
		if (map.m_iRequiresLevel <= Data.m_iLevel) {
			bOpen = true;
		} else {
			foreach (FishingKeyValue kv in Data.m_listEventComplete) {
				if (kv.m_strID == strMapID) {
					bOpen = true;
					break;
				}
			}
		}
		if (!bOpen) return false;

		foreach (FishingKeyValue kv in Data.m_listFirstEnter) {
			if (kv.m_strID == strMapID) return false;
		}
		return true;
	}

	public bool IsNewWeeklyMission {
		get { return _bNewWeeklyMission; }
		set { _bNewWeeklyMission = value; }
	}

	public static bool IsNewEmblemUpdate() {
		// The stored group number is read from the "EMBLEM_UPDATE" key, with 0 when it is missing
		// or fails to parse. Example: stored "2" and EmblemUpdateGroup 3 means new, as long as
		// GuildInfo.CanSelectEmblem allows it.
		string strValue = GetFirstEnter("EMBLEM_UPDATE");
		int iGroup = 0;
		if (!string.IsNullOrEmpty(strValue)) int.TryParse(strValue, out iGroup);
		return GuildInfo.EmblemUpdateGroup > iGroup && GuildInfo.CanSelectEmblem();
	}

	public static void SaveEmblemUpdate() {
		// Records the current group only while the update still counts as new, and
		// AppendFirstEnter marks the data for saving.
		if (IsNewEmblemUpdate()) {
			Instance.AppendFirstEnter("EMBLEM_UPDATE", GuildInfo.EmblemUpdateGroup.ToString());
		}
	}

	public static bool IsGotFish(string strFishId) {
		foreach (FishingRecord record in Data.m_listRecord) {
			if (record.m_strFishID.CompareTo(strFishId) == 0) return true;
		}
		return false;
	}

	//------------------------------------------------ next item
	public ItemRodData GetNextRod() {
		// Uses the equipped rod's ID; a missing item returns null after logging.
		FishingItem item = GetItem(Data.m_equipment.m_nRodUID);
		if (item == null) {
			if (D.L) Debug.LogError("GetNextRod fail: item is not exists, item_id=" + Data.m_equipment.m_nRodUID);
			return null;
		}
		return GetNextRod(item.m_strItemID);
	}

	public static ItemRodData GetNextRod(string rod_id) {
		try {
			// Reads the four-digit number after "Ro_" and tries each following number with suffix
			// _01. Rods with a negative shop order are skipped, and the search stops at the first
			// ID that is not a rod. Example: "Ro_0005_01" tries Ro_0006_01, then Ro_0007_01, and
			// so on. A malformed ID throws, which is logged, and null is returned.
			int iNo = int.Parse(rod_id.Substring(3, 4));
			while (true) {
				iNo++;
				string id = string.Format("Ro_{0:0000}_01", iNo);
				if (!GameData.IsRod(id)) break;
				ItemRodData data = GameData.GetItemRod(id);
				if (data.m_iShopOrder < 0) continue;
				return data;
			}
		} catch (Exception e) {
			if (D.L) Debug.LogError("GetNextRod fail: rod_id=" + rod_id + ", e=" + e.Message);
		}
		return null;
	}

	public ItemBaitData[] GetNextLure() {
		// Uses the equipped lure's ID; a missing item gives an empty array.
		FishingItem item = GetItem(Data.m_equipment.m_nLureUID);
		if (item == null) {
			if (D.L) Debug.LogError("GetNextLure fail: item is not exists, item_id=" + Data.m_equipment.m_nLureUID);
			return new ItemBaitData[0];
		}
		return GetNextLure(item.m_strItemID);
	}

	public static ItemBaitData[] GetNextLure(string lure_id) {
		// Searches once for a grade 1 lure and once for a grade 3 lure, so the result holds zero,
		// one or two entries. iLoop is shared, so both searches together stay within 500 steps.
		int iLoop = 0;
		List<ItemBaitData> list = new List<ItemBaitData>();
		try {
			FindNextLure(lure_id, 1, ref iLoop, list);
		} catch (Exception e) {
			if (D.L) Debug.LogError("GetNextLure #1(normal) fail: #1 lure_id=" + lure_id + ", e=" + e.Message);
		}
		try {
			FindNextLure(lure_id, 3, ref iLoop, list);
		} catch (Exception e) {
			if (D.L) Debug.LogError("GetNextLure #2(named) fail: lure_id=" + lure_id + ", e=" + e.Message);
		}
		return list.ToArray();
	}

	static void FindNextLure(string lure_id, int iGrade, ref int iLoop, List<ItemBaitData> list) {
		// Starts at the given number and variant and walks variants until one with a non-negative
		// shop order and the wanted grade is found, then moves to the next number at variant 01.
		// Because the walk starts at the given variant, the given ID itself can be returned.
		// Example: "Ba_0003_02" checks Ba_0003_02, Ba_0003_03, and so on, then Ba_0004_01.
		int iNo = int.Parse(lure_id.Substring(3, 4));
		int iSub = int.Parse(lure_id.Substring(8, 2));
		bool bFound = false;
		while (!bFound) {
			if (++iLoop > 500) {
				if (D.L) Debug.LogError("limit");
				break;
			}
			string id = string.Format("Ba_{0:0000}_01", iNo);
			// The walk stops when a number has no _01 variant.
			if (!GameData.IsLure(id)) break;
			for (int k = iSub; ; k++) {
				if (++iLoop > 500) {
					if (D.L) Debug.LogError("limit");
					break;
				}
				id = string.Format("Ba_{0:0000}_{1:00}", iNo, k);
				if (!GameData.IsLure(id)) break;
				ItemBaitData data = GameData.GetItemLure(id);
				if (data.m_iShopOrder < 0) continue;
				if (data.m_iGrade != iGrade) continue;
				list.Add(data);
				bFound = true;
				break;
			}
			iSub = 1;
			iNo++;
		}
	}

	public ItemLineData[] GetNextLine() {
		// Uses the equipped line's ID; a missing item gives an empty array.
		FishingItem item = GetItem(Data.m_equipment.m_nLineUID);
		if (item == null) {
			if (D.L) Debug.LogError("GetNextLine fail: item is not exists, item_id=" + Data.m_equipment.m_nLineUID);
			return new ItemLineData[0];
		}
		return GetNextLine(item.m_strItemID);
	}

	public static ItemLineData[] GetNextLine(string line_id) {
		// Same two-grade search as GetNextLure, over line IDs, with one shared step limit.
		int iLoop = 0;
		List<ItemLineData> list = new List<ItemLineData>();
		try {
			FindNextLine(line_id, 1, ref iLoop, list);
		} catch (Exception e) {
			if (D.L) Debug.LogError("GetNextLine #1(normal) fail: #1 line_id=" + line_id + ", e=" + e.Message);
		}
		try {
			FindNextLine(line_id, 3, ref iLoop, list);
		} catch (Exception e) {
			if (D.L) Debug.LogError("GetNextLine #2(named) fail: line_id=" + line_id + ", e=" + e.Message);
		}
		return list.ToArray();
	}

	static void FindNextLine(string line_id, int iGrade, ref int iLoop, List<ItemLineData> list) {
		// Mirrors FindNextLure for "Li_" IDs, with the same number and variant walk and the same
		// 500-step limit through iLoop.
		int iNo = int.Parse(line_id.Substring(3, 4));
		int iSub = int.Parse(line_id.Substring(8, 2));
		bool bFound = false;
		while (!bFound) {
			if (++iLoop > 500) {
				if (D.L) Debug.LogError("limit");
				break;
			}
			string id = string.Format("Li_{0:0000}_01", iNo);
			if (!GameData.IsLine(id)) break;
			for (int k = iSub; ; k++) {
				if (++iLoop > 500) {
					if (D.L) Debug.LogError("limit");
					break;
				}
				id = string.Format("Li_{0:0000}_{1:00}", iNo, k);
				if (!GameData.IsLine(id)) break;
				ItemLineData data = GameData.GetItemLine(id);
				if (data.m_iShopOrder < 0) continue;
				if (data.m_iGrade != iGrade) continue;
				list.Add(data);
				bFound = true;
				break;
			}
			iSub = 1;
			iNo++;
		}
	}

	//------------------------------------------------ user buff
	public static FishingUserBuff GetAnyActiveBuff() {
		// Returns the first buff in list order that IsInUseBuff reports as active, or null.
		foreach (FishingUserBuff buff in Data.m_listBuff) {
			if (IsInUseBuff(buff.m_iBuffID)) return buff;
		}
		return null;
	}

	public static FishingUserBuff GetUserBuff(int iBuffId) {
		foreach (FishingUserBuff buff in Data.m_listBuff) {
			if (buff.m_iBuffID == iBuffId) return buff;
		}
		return null;
	}

	public static bool IsInUseBuff(int iBuffId) {
		// A stop date still in the future means the buff is not in use. Otherwise the end time,
		// which UnityUtil.GetLeftTimeDate derives from m_iLeftEndDate and the stop date, must
		// still be ahead of now.
		FishingUserBuff buff = GetUserBuff(iBuffId);
		if (buff == null) return false;
		DateTime dateStop = UnityUtil.SafeDateParse(buff.m_strStopDate);
		DateTime now = DateTime.Now;
		if (dateStop - now > TimeSpan.Zero) return false;
		DateTime dateEnd = UnityUtil.GetLeftTimeDate(buff.m_iLeftEndDate, dateStop);
		return dateEnd - now > TimeSpan.Zero;
	}

	public static TimeSpan GetRemainUserBuff(int iBuffId) {
		// The time until the next purchase, clamped at zero, minus the remaining time of a guild
		// buff with the same ID, also clamped at zero. Example: 30 minutes to the next purchase
		// with 10 minutes of guild buff left gives 20 minutes. The result can be negative when the
		// guild buff outlasts the wait.
		FishingUserBuff buff = GetUserBuff(iBuffId);
		if (buff == null) return TimeSpan.Zero;
		FishingGuildBuff guildBuff = GuildInfo.GetBuff(iBuffId);
		DateTime now = DateTime.Now;
		TimeSpan remain = UnityUtil.SafeDateParse(buff.m_strNextBuyDate) - now;
		if (remain < TimeSpan.Zero) remain = TimeSpan.Zero;
		if (guildBuff == null) return remain;
		TimeSpan guildRemain = UnityUtil.SafeDateParse(guildBuff.m_strEndDate) - now;
		if (guildRemain < TimeSpan.Zero) guildRemain = TimeSpan.Zero;
		return remain - guildRemain;
	}

	public static void SetUserBuffList(JSONObject jlistBuff) {
		// Null input leaves the list as it is. Otherwise the list is emptied and rebuilt in the
		// order of the JSON array.
		if (jlistBuff == null) return;
		Data.m_listBuff.Clear();
		foreach (JSONObject jbuff in jlistBuff.list) {
			FishingUserBuff buff = new FishingUserBuff();
			JSONtoUserBuff(buff, jbuff);
			Data.m_listBuff.Add(buff);
		}
	}

	public static void JSONtoUserBuff(FishingUserBuff buff, JSONObject jdata) {
		// Only keys present in the JSON overwrite fields. The start, next and stop values are
		// turned into date strings by UnityUtil.GetLeftTimeDateStr, while left_time_end is kept as
		// a raw int.
		if (jdata.IsExists("buff_id"))			buff.m_iBuffID = jdata["buff_id"].safeInt;
		if (jdata.IsExists("left_time_start"))	buff.m_strStartDate = UnityUtil.GetLeftTimeDateStr(jdata["left_time_start"].safeInt);
		if (jdata.IsExists("left_time_end"))	buff.m_iLeftEndDate = jdata["left_time_end"].safeInt;
		if (jdata.IsExists("left_time_next"))	buff.m_strNextBuyDate = UnityUtil.GetLeftTimeDateStr(jdata["left_time_next"].safeInt);
		if (jdata.IsExists("left_time_stop"))	buff.m_strStopDate = UnityUtil.GetLeftTimeDateStr(jdata["left_time_stop"].safeInt);
	}
}
