/*
 * Keeps the client's guild state in static fields and turns server JSON into guild, member, buff,
 * board and invite objects, overwriting only the keys present in each payload. Most decisions hang
 * on the local user's grade, which GetMyGuildJoinState and GetMyMemberGrade read from
 * Data.m_listMember; the permission checks, the new-mark filter and the popup flow all branch on
 * it. New-mark flags are kept in s_GuildNewEvent. CheckNewGuildData compares the loaded guild with
 * the snapshot in UserInfo.NewGuildData and adds flags through AddGuildNewEvent, and each add,
 * remove or clear is broadcast through the private GuildNewEvent. ShowGuildInfoPopup and
 * ShowGuildPopup lock input, send a server request and choose a popup inside the response
 * callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildInfo
{
	/// <summary>
	/// Callback types for the popup helpers: bOpen reports whether a guild popup was opened, bYes
	/// carries the info popup's command answer, and iErrorCode receives the response's
	/// ReturnCode().
	/// </summary>
	public delegate void DelegatePopupShow(bool bOpen);

	public delegate void DelegatePopupShowConfirm(bool bYes);

	public delegate void DelegatePopupShowError(int iErrorCode);

	/// <summary>
	/// The numeric values match RULE_SOCIAL and RULE_BUFF below, so either form can be compared
	/// with a stored rule.
	/// </summary>
	public enum RuleType
	{
		Social_ = 1,
		Buff = 2,
		Max = 3
	}

	/// <summary>
	/// Kinds of guild new-mark flag kept in s_GuildNewEvent. GUILD_DELETE, GUILD_WITHDRAW,
	/// GUILD_CREATE_COMPLETE, USER_JOIN_COMPLETE and INIT are also passed to SetGuildNewEventData,
	/// where they empty the list before it is rebuilt.
	/// </summary>
	public enum eGUILD_NEW_TYPE
	{
		NONE,
		GUILD_AQUA,
		GUILD_ACCEPT,
		GUILD_INVITE,
		GUILD_MEMBER_OUT,
		GUILD_BUFF,
		GUILD_LEVEL_UP,
		GUILD_STORE_UNLOCK,
		USER_REQ,
		USER_ACCEPT,
		USER_JOIN_COMPLETE,
		GUILD_CREATE_COMPLETE,
		GUILD_WITHDRAW,
		GUILD_DELETE,
		USER_REQ_JOIN,
		INIT,
		GUILD_BATTLE_RESULT,
		GUILD_BATTLE_EXIT,
		GUILD_TITLE_NOTI,
		GUILD_SEARCH,
		Max
	}

	/// <summary>
	/// Chooses which branch of ShowGuildPopup may open a popup. NONE allows either the manager or
	/// the create popup, MGR allows only the manager and CREATE allows only the create popup.
	/// </summary>
	public enum eGUILD_SHOW_POPUP
	{
		NONE,
		CREATE,
		MGR,
		Max
	}

	/// <summary>
	/// A static field rather than a const, so its value can be replaced at run time.
	/// </summary>
	public static int CREATE_GOLD_PRICE = 5000000;

	public const int RULE_SOCIAL = 1;

	public const int RULE_BUFF = 2;

	/// <summary>
	/// ShowGuildPopup compares this with UserInfo.Data.m_iLevel before a user who has no guild can
	/// reach the create popup.
	/// </summary>
	public const int LIMIT_LEVEL = 17;

	public const int MIN_NAME_LEN = 2;

	public const int MAX_NAME_LEN = 12;

	public const int MAX_INFO_LEN = 80;

	public const int MAX_NOTICE_LEN = 80;

	public const int RULE_1 = 1;

	public const int RULE_2 = 2;

	public const int RULE_3 = 3;

	public const int RULE_4 = 4;

	public const int RULE_5 = 5;

	public const int RULE_6 = 6;

	/// <summary>
	/// Each zone is its own bit, so several zones can be combined into one mask with OR.
	/// GetZonMaskFlag(index) returns the bit for a zero-based index.
	/// </summary>
	public const int ZONE_1 = 1;

	public const int ZONE_2 = 2;

	public const int ZONE_3 = 4;

	public const int ZONE_4 = 8;

	public const int ZONE_5 = 16;

	public const int ZONE_6 = 32;

	/// <summary>
	/// Grades are ordered numerically and the code compares them as literals. A value above 100
	/// counts as joined, 300 or more as staff or master, 400 as master only, 100 as a pending
	/// request and 0 as no relation to the guild.
	/// </summary>
	public const int GRADE_MASTER = 400;

	public const int GRADE_STAFF = 300;

	public const int GRADE_NORMAL_HIGH = 220;

	public const int GRADE_NORMAL_MID = 210;

	public const int GRADE_NORMAL = 200;

	public const int GRADE_REQ = 100;

	public const int GRADE_NONE = 0;

	public const string HAD_SEEN_GUILD_TITLE = "HadSeenGuildTitle";

	public const string EV_FIRST_TEAMWORK = "EV_TUT_TW";

	private static BCryptInt __EmblemUpdateGroup = new BCryptInt(true, 1);

	public static Color GUILD_COLOR_UITEXT_DARK = new Color(0.305f, 0.431f, 0.5f, 1f);

	public static Color GUILD_COLOR_UITEXT_RED = new Color(0.472f, 0.171f, 0.171f, 1f);

	/// <summary>
	/// Static state is shared by every caller. Clear() resets most of it when SetData receives a
	/// guild uid of 0.
	/// </summary>
	public static long GuildUID = 0L;

	/// <summary>
	/// Null while no guild is loaded. SetData creates it once and then merges each later payload
	/// into the same instance.
	/// </summary>
	public static FishingGuild Data = null;

	public static bool IsNewJoinReq = false;

	public static long LastUpdateTick = 0L;

	public static long ServerUpdateTick = 0L;

	public static List<long> ListOnlineMember = new List<long>();

	public static List<FishingGuildInvite> ListInvite = new List<FishingGuildInvite>();

	/// <summary>
	/// Buff ID mapped to the last computed remaining time. JSONtoGuild seeds new IDs with
	/// TimeSpan.Zero, UpdateBuffRemainTime overwrites the entries, and GetBuffRemainTime reads
	/// them.
	/// </summary>
	public static Dictionary<int, TimeSpan> DicBuffRemainTime = new Dictionary<int, TimeSpan>();

	public static Dictionary<long, DateTime> DicOutMember = new Dictionary<long, DateTime>();

	/// <summary>
	/// Per-user post limit used by IsEditBoard. While it stays 0, IsEditBoard returns false because
	/// any count is at least 0.
	/// </summary>
	public static int MaxBoardWriteCount = 0;

	public static List<FishingGuildBoardData> ListGuildBoard = new List<FishingGuildBoardData>();

	public static string ChestName = "Gc_0001_01";

	public static GuildMemberRankingInfo Ranking = new GuildMemberRankingInfo();

	public static bool m_bNew = false;

	private static GuildBattleInfo s_battle = null;

	private static GuildTeamworkInfo s_teamwork = null;

	public static GuildAchievementInfo Achievement = new GuildAchievementInfo();

	public static List<FishingHubUser> ListInvitedUser = new List<FishingHubUser>();

	/// <summary>
	/// Pending new-mark flags. AddGuildNewEvent and RefreshBuffNew check for an existing entry
	/// before adding, so each type appears at most once.
	/// </summary>
	public static List<eGUILD_NEW_TYPE> s_GuildNewEvent = new List<eGUILD_NEW_TYPE>();

	/// <summary>
	/// Hub UID mapped to the raw title string. JSONtoGuildMember fills it for every member it
	/// parses, whichever guild that member belongs to.
	/// </summary>
	private static Dictionary<long, string> DicTitleMember = new Dictionary<long, string>();

	public static int EmblemUpdateGroup
	{
		get
		{
			return __EmblemUpdateGroup.val;
		}
		set
		{
			__EmblemUpdateGroup.val = value;
		}
	}

	/// <summary>
	/// Lazily created. Assigning null makes the next read build a fresh GuildBattleInfo, which
	/// Clear() relies on when it calls Battle.CheckIntro() right after the reset.
	/// </summary>
	public static GuildBattleInfo Battle
	{
		get
		{
			if (s_battle == null)
			{
				s_battle = new GuildBattleInfo();
			}
			return s_battle;
		}
		set
		{
			s_battle = value;
		}
	}

	/// <summary>
	/// Same lazy pattern as Battle: setting null makes the next read return a fresh instance.
	/// </summary>
	public static GuildTeamworkInfo Teamwork
	{
		get
		{
			if (s_teamwork == null)
			{
				s_teamwork = new GuildTeamworkInfo();
			}
			return s_teamwork;
		}
		set
		{
			s_teamwork = value;
		}
	}

	/// <summary>
	/// Private events, so subscribers have to go through the Add/Remove handler methods below. The
	/// sender passed on each new-mark raise is the s_GuildNewEvent list itself.
	/// </summary>
	private static event EventHandler<GuildNewEventArgs> GuildNewEvent;

	private static event EventHandler<GuildBuffTimeOutEventArgs> GuildBuffTimeOutEvent;

	/// <summary>
	/// Counts the board posts whose m_nHubUID is the local user's HubUID. Editing is allowed only
	/// while that count is below MaxBoardWriteCount; for example, 3 own posts with a limit of 3
	/// returns false.
	/// </summary>
	public static bool IsEditBoard()
	{
		int count = 0;
		foreach (FishingGuildBoardData board in ListGuildBoard)
		{
			if (board.m_nHubUID == UserInfo.HubUID)
			{
				count++;
			}
		}
		if (count >= MaxBoardWriteCount)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Finds the highest m_iIndex on the board and compares it with the index stored under
	/// "BoardIndex" by SaveLastBoardIndex. An empty board gives 0 and never reports new, and a
	/// missing saved value counts as 0.
	/// </summary>
	public static bool IsNewBoard()
	{
		int lastIndex = 0;
		int savedIndex = 0;
		foreach (FishingGuildBoardData board in ListGuildBoard)
		{
			if (lastIndex < board.m_iIndex)
			{
				lastIndex = board.m_iIndex;
			}
		}
		// A null or empty result means nothing has been saved yet, so savedIndex stays 0 and any
		// post with a positive index counts as new.
		string firstEnter = UserInfo.GetFirstEnter("BoardIndex");
		if (firstEnter != null && firstEnter != string.Empty)
		{
			savedIndex = int.Parse(firstEnter);
		}
		if (savedIndex < lastIndex)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Stores the current highest board index so that IsNewBoard returns false until a post with a
	/// higher m_iIndex arrives.
	/// </summary>
	public static void SaveLastBoardIndex()
	{
		int lastIndex = 0;
		foreach (FishingGuildBoardData board in ListGuildBoard)
		{
			if (lastIndex < board.m_iIndex)
			{
				lastIndex = board.m_iIndex;
			}
		}
		UserInfo.Instance.AppendEvent("BoardIndex", lastIndex.ToString());
		UserInfo.Save();
	}

	/// <summary>
	/// Compares the snapshot in UserInfo.NewGuildData with the loaded guild and raises flags
	/// through AddGuildNewEvent, which applies its grade filter. Only one branch runs: an accepted
	/// request (stored grade 100, live grade above 100), a joined member (200 or more, which also
	/// means Data is non-null), or a user with no guild (state 0) who has more invites than
	/// m_iInviteGrade records.
	/// </summary>
	public static void CheckNewGuildData()
	{
		int myGuildJoinState = GetMyGuildJoinState();
		if (UserInfo.NewGuildData.m_iGrade == 100 && myGuildJoinState > 100)
		{
			AddGuildNewEvent(eGUILD_NEW_TYPE.GUILD_ACCEPT, 0L, null);
		}
		else if (myGuildJoinState >= 200)
		{
			// Counts members at grade 100, the pending join requests. For example, a stored
			// m_iReqCount of 2 and 3 live requests raises USER_REQ when the stored grade is 300 or
			// more.
			int gradeMemberCount = GetGradeMemberCount(Data, 100);
			if (UserInfo.NewGuildData.m_iReqCount < gradeMemberCount && UserInfo.NewGuildData.m_iGrade >= 300)
			{
				AddGuildNewEvent(eGUILD_NEW_TYPE.USER_REQ, 0L, null);
			}
			// Runs whenever the counts differ, including when requests have dropped, and whether
			// or not USER_REQ was raised above.
			if (UserInfo.NewGuildData.m_iReqCount != gradeMemberCount)
			{
				UserInfo.Instance.SetNewGuildData(eGUILD_NEW_TYPE.USER_REQ);
			}
			// Raises GUILD_MEMBER_OUT when the live count of members above grade 100 is greater
			// than the stored m_iMemberCount.
			if (UserInfo.NewGuildData.m_iMemberCount < GetMemberCount(Data))
			{
				AddGuildNewEvent(eGUILD_NEW_TYPE.GUILD_MEMBER_OUT, 0L, null);
			}
			if (UserInfo.NewGuildData.m_iGuildLevel != Data.m_iLevel)
			{
				AddGuildNewEvent(eGUILD_NEW_TYPE.GUILD_LEVEL_UP, 0L, null);
			}
			if (UserInfo.NewGuildData.m_iUnLockLevel != Data.m_iUnlockLevel)
			{
				AddGuildNewEvent(eGUILD_NEW_TYPE.GUILD_STORE_UNLOCK, 0L, null);
			}
			// A null first-enter value for this key means the title notice has not been recorded,
			// so the flag is raised.
			if (UserInfo.GetFirstEnter(HAD_SEEN_GUILD_TITLE) == null)
			{
				AddGuildNewEvent(eGUILD_NEW_TYPE.GUILD_TITLE_NOTI, 0L, null);
			}
			if (GuildTutInfo.IsGuildSearchNew())
			{
				AddGuildNewEvent(eGUILD_NEW_TYPE.GUILD_SEARCH, 0L, null);
			}
		}
		else if (myGuildJoinState == 0 && UserInfo.NewGuildData.m_iInviteGrade < ListInvite.Count)
		{
			AddGuildNewEvent(eGUILD_NEW_TYPE.GUILD_INVITE, 0L, null);
		}
	}

	/// <summary>
	/// Adds a flag and notifies subscribers, returning true only when the flag was actually added.
	/// A notice whose nHubID equals the local HubUID is ignored. Local calls pass 0, which only
	/// matches when HubUID is also 0.
	/// </summary>
	public static bool AddGuildNewEvent(eGUILD_NEW_TYPE etype, long nHubID, JSONObject jnotice)
	{
		if (UserInfo.HubUID == nHubID)
		{
			return false;
		}
		// GetMemberGrade returns 0 when Data is null or the user is not in the member list, so
		// such a user takes the grade-0 branch below.
		int memberGrade = GetMemberGrade(UserInfo.HubUID);
		// The buff carried by a GUILD_BUFF notice is written into Data before the grade filter and
		// the duplicate check run, so it is stored even when the flag is rejected.
		if (etype == eGUILD_NEW_TYPE.GUILD_BUFF && jnotice != null)
		{
			int buffId = jnotice["buff_id"].safeInt;
			string endDate = UnityUtil.GetLeftTimeDateStr(jnotice["left_time_end"].safeInt);
			string resumeDate = UnityUtil.GetLeftTimeDateStr(jnotice["left_time_resume"].safeInt);
			SetBuff(buffId, endDate, resumeDate);
		}
		// Grades 400 and 300 accept every type. Grade 100 accepts only GUILD_ACCEPT and grade 0
		// only GUILD_INVITE. Any other grade, such as 200, 210 or 220, accepts everything except
		// USER_REQ and GUILD_INVITE.
		if (memberGrade != 400 && memberGrade != 300)
		{
			if (memberGrade == 100)
			{
				if (etype != eGUILD_NEW_TYPE.GUILD_ACCEPT)
				{
					return false;
				}
			}
			else if (memberGrade == 0)
			{
				if (etype != eGUILD_NEW_TYPE.GUILD_INVITE)
				{
					return false;
				}
			}
			else
			{
				if (etype == eGUILD_NEW_TYPE.USER_REQ)
				{
					return false;
				}
				if (etype == eGUILD_NEW_TYPE.GUILD_INVITE)
				{
					return false;
				}
			}
		}
		for (int i = 0; i < s_GuildNewEvent.Count; i++)
		{
			eGUILD_NEW_TYPE eventType = s_GuildNewEvent[i];
			if (eventType == etype)
			{
				return false;
			}
		}
		s_GuildNewEvent.Add(etype);
		if (GuildInfo.GuildNewEvent != null)
		{
			GuildInfo.GuildNewEvent(s_GuildNewEvent, new GuildNewEventArgs(GuildNewEventArgs.CMD.Add, etype));
		}
		return true;
	}

	/// <summary>
	/// Calls SetNewGuildData for the type first, even when the flag is not present. It then removes
	/// the first matching entry and notifies subscribers, returning false if the type was absent.
	/// </summary>
	public static bool RemoveGuildNewEvent(eGUILD_NEW_TYPE etype)
	{
		UserInfo.Instance.SetNewGuildData(etype);
		for (int i = 0; i < s_GuildNewEvent.Count; i++)
		{
			eGUILD_NEW_TYPE eventType = s_GuildNewEvent[i];
			if (eventType == etype)
			{
				// Returning straight after the removal means the loop never reads an index shifted
				// by the removal.
				s_GuildNewEvent.Remove(eventType);
				if (GuildInfo.GuildNewEvent != null)
				{
					GuildInfo.GuildNewEvent(s_GuildNewEvent, new GuildNewEventArgs(GuildNewEventArgs.CMD.Remove, etype));
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Types that change membership (delete, withdraw, create or join complete, init) empty the
	/// flag list first. SetNewGuildData then records the type and CheckNewGuildData raises flags
	/// again from the new snapshot.
	/// </summary>
	public static void SetGuildNewEventData(eGUILD_NEW_TYPE etype)
	{
		if (etype == eGUILD_NEW_TYPE.GUILD_DELETE || etype == eGUILD_NEW_TYPE.GUILD_WITHDRAW || etype == eGUILD_NEW_TYPE.GUILD_CREATE_COMPLETE || etype == eGUILD_NEW_TYPE.USER_JOIN_COMPLETE || etype == eGUILD_NEW_TYPE.INIT)
		{
			ClearGuildNewEvent();
		}
		UserInfo.Instance.SetNewGuildData(etype);
		CheckNewGuildData();
	}

	/// <summary>
	/// Copies the flags before clearing so that subscribers receive the list of removed types in
	/// the Clear args, while the sender list is already empty. GuildBuffChecker.SetOldBuffAll runs
	/// afterwards.
	/// </summary>
	public static void ClearGuildNewEvent()
	{
		eGUILD_NEW_TYPE[] data = s_GuildNewEvent.ToArray();
		s_GuildNewEvent.Clear();
		if (GuildInfo.GuildNewEvent != null)
		{
			GuildInfo.GuildNewEvent(s_GuildNewEvent, new GuildNewEventArgs(GuildNewEventArgs.CMD.Clear, data));
		}
		GuildBuffChecker.SetOldBuffAll();
	}

	public static bool IsGuildNewEvent(eGUILD_NEW_TYPE etype)
	{
		for (int i = 0; i < s_GuildNewEvent.Count; i++)
		{
			eGUILD_NEW_TYPE eventType = s_GuildNewEvent[i];
			if (eventType == etype)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Reports whether any guild mark should show on the main title. GUILD_MEMBER_OUT and
	/// GUILD_SEARCH flags are not checked directly, though the search state is tested through
	/// GuildTutInfo further down.
	/// </summary>
	public static bool CheckMainTitleGuildNewMark()
	{
		if (s_GuildNewEvent.Contains(eGUILD_NEW_TYPE.GUILD_ACCEPT))
		{
			return true;
		}
		if (s_GuildNewEvent.Contains(eGUILD_NEW_TYPE.GUILD_INVITE))
		{
			return true;
		}
		if (s_GuildNewEvent.Contains(eGUILD_NEW_TYPE.GUILD_LEVEL_UP))
		{
			return true;
		}
		if (s_GuildNewEvent.Contains(eGUILD_NEW_TYPE.USER_REQ))
		{
			return true;
		}
		if (s_GuildNewEvent.Contains(eGUILD_NEW_TYPE.GUILD_BUFF))
		{
			return true;
		}
		if (s_GuildNewEvent.Contains(eGUILD_NEW_TYPE.GUILD_STORE_UNLOCK))
		{
			return true;
		}
		if (s_GuildNewEvent.Contains(eGUILD_NEW_TYPE.GUILD_BATTLE_EXIT))
		{
			return true;
		}
		if (s_GuildNewEvent.Contains(eGUILD_NEW_TYPE.GUILD_TITLE_NOTI))
		{
			return true;
		}
		// A state of 300 or more requires Data to be loaded, so Data.m_iLevel is safe to read
		// here. For example, a level whose maximum exp is 1000 and a guild exp of 1000 shows the
		// mark; a maximum of 0 never does.
		int myGuildJoinState = GetMyGuildJoinState();
		if (myGuildJoinState >= 300)
		{
			int maxGuildExp = GameData.GetMaxGuildExp(Data.m_iLevel);
			if (maxGuildExp > 0 && Data.m_nExp >= maxGuildExp)
			{
				return true;
			}
			if (UserInfo.IsNewEmblemUpdate())
			{
				return true;
			}
		}
		if (IsJoined())
		{
			if (GuildTutInfo.IsGuildSearchNew())
			{
				return true;
			}
			// Joined members also see the mark until an event named by EV_FIRST_TEAMWORK exists in
			// EventInfo.
			if (!EventInfo.IsExistEvent(EV_FIRST_TEAMWORK))
			{
				return true;
			}
		}
		return false;
	}

	public static void AddNewEventHandler(EventHandler<GuildNewEventArgs> handler)
	{
		GuildInfo.GuildNewEvent += handler;
	}

	public static void RemoveNewEventHandler(EventHandler<GuildNewEventArgs> handler)
	{
		if (GuildInfo.GuildNewEvent != null)
		{
			GuildInfo.GuildNewEvent -= handler;
		}
	}

	public static void AddGuildBuffTimeOutEventHandler(EventHandler<GuildBuffTimeOutEventArgs> handler)
	{
		GuildInfo.GuildBuffTimeOutEvent += handler;
	}

	public static void RemoveGuildBuffTimeOutEventHandler(EventHandler<GuildBuffTimeOutEventArgs> handler)
	{
		if (GuildInfo.GuildBuffTimeOutEvent != null)
		{
			GuildInfo.GuildBuffTimeOutEvent -= handler;
		}
	}

	/// <summary>
	/// Drops every new-mark subscriber at once. Buff-timeout subscribers are left untouched.
	/// </summary>
	public static void ClearNewEventHandler()
	{
		GuildInfo.GuildNewEvent = null;
	}

	/// <summary>
	/// Resets the static guild state when the user has no guild. ClearGuildNewEvent also notifies
	/// subscribers and calls GuildBuffChecker.SetOldBuffAll. DicBuffRemainTime, the board list and
	/// Achievement are not reset here.
	/// </summary>
	public static void Clear()
	{
		GuildUID = 0L;
		Data = null;
		Battle = null;
		Teamwork = null;
		// Battle was just set to null, so this read builds a fresh instance and calls CheckIntro
		// on it.
		Battle.CheckIntro();
		ListInvite.Clear();
		DicOutMember.Clear();
		ClearGuildNewEvent();
		ListInvitedUser.Clear();
		ClearTitleMemberInfo();
		GuildTeamworkInfo.IsEnterGolden = false;
	}

	public static void JSONtoSimpleGuildBattle(JSONObject jbattle)
	{
		Battle.JsonToSimpleData(jbattle);
	}

	/// <summary>
	/// Merges a guild payload into guild, overwriting only the keys present. Each list is cleared
	/// and rebuilt only when its key appears, so a payload without "member_list" keeps the members
	/// already loaded.
	/// </summary>
	public static void JSONtoGuild(FishingGuild guild, JSONObject jguild)
	{
		if (jguild.IsExists("uid"))
		{
			guild.m_nGuildUID = jguild["uid"].safeLong;
		}
		if (jguild.IsExists("name"))
		{
			guild.m_strName = jguild["name"].safeStr;
		}
		if (jguild.IsExists("info"))
		{
			guild.m_strInfo = jguild["info"].safeStr;
		}
		if (jguild.IsExists("icon"))
		{
			guild.m_strIcon = jguild["icon"].safeStr;
		}
		if (jguild.IsExists("lang"))
		{
			guild.m_iLanguageCode = jguild["lang"].safeInt;
		}
		if (jguild.IsExists("rule"))
		{
			guild.m_iRule = jguild["rule"].safeInt;
		}
		if (jguild.IsExists("zone"))
		{
			guild.m_iZone = jguild["zone"].safeInt;
		}
		if (jguild.IsExists("is_private"))
		{
			guild.m_bPrivate = jguild["is_private"].safeBool;
		}
		if (jguild.IsExists("left_create"))
		{
			// The server sends a relative time value, which UnityUtil converts to a date string
			// before it is stored.
			guild.m_strCreateDate = UnityUtil.GetLeftTimeDateStrNoHour(jguild["left_create"].safeInt);
		}
		if (jguild.IsExists("level"))
		{
			guild.m_iLevel = jguild["level"].safeInt;
		}
		if (jguild.IsExists("exp"))
		{
			guild.m_nExp = jguild["exp"].safeInt;
		}
		if (jguild.IsExists("gold"))
		{
			guild.m_nGold = jguild["gold"].safeLong;
		}
		if (jguild.IsExists("member_count"))
		{
			guild.m_iMemberCount = jguild["member_count"].safeInt;
		}
		if (jguild.IsExists("unlock_level"))
		{
			guild.m_iUnlockLevel = jguild["unlock_level"].safeInt;
		}
		// Each member goes through JSONtoGuildMember, which also updates the shared title table;
		// parsing an invite guild therefore writes its members' titles too.
		if (jguild.IsExists("member_list"))
		{
			guild.m_listMember.Clear();
			foreach (JSONObject jmember in jguild["member_list"].list)
			{
				FishingGuildMember fishingGuildMember = new FishingGuildMember();
				GuildInfo.JSONtoGuildMember(fishingGuildMember, jmember);
				guild.m_listMember.Add(fishingGuildMember);
			}
		}
		if (jguild.IsExists("buff_list"))
		{
			guild.m_listBuff.Clear();
			foreach (JSONObject jbuff in jguild["buff_list"].list)
			{
				FishingGuildBuff fishingGuildBuff = new FishingGuildBuff();
				GuildInfo.JSONtoGuildBuff(fishingGuildBuff, jbuff);
				guild.m_listBuff.Add(fishingGuildBuff);
				// Gives a new buff ID a TimeSpan.Zero entry and keeps the value of any ID already
				// tracked, so UpdateBuffRemainTime's previous result survives a reload.
				if (DicBuffRemainTime.ContainsKey(fishingGuildBuff.m_iBuffID))
				{
					continue;
				}
				DicBuffRemainTime.Add(fishingGuildBuff.m_iBuffID, TimeSpan.Zero);
			}
		}
		if (jguild.IsExists("guild_log"))
		{
			guild.m_listGuildLogInfoAll.Clear();
			guild.m_listGuildLogInfoNormal.Clear();
			guild.m_listGuildLogInfoStorage.Clear();
			foreach (JSONObject jlog in jguild["guild_log"].list)
			{
				FishingGuildLogInfo fishingGuildLogInfo = new FishingGuildLogInfo();
				fishingGuildLogInfo.m_nUserUID = jlog["user_uid"].safeLong;
				fishingGuildLogInfo.m_nGuildUID = jlog["guild_uid"].safeLong;
				fishingGuildLogInfo.m_nHubUID = jlog["hub_uid"].safeLong;
				fishingGuildLogInfo.m_iActionID = jlog["action_id"].safeInt;
				fishingGuildLogInfo.m_iOption1 = jlog["opt1"].safeInt;
				fishingGuildLogInfo.m_iOption2 = jlog["opt2"].safeInt;
				fishingGuildLogInfo.m_strOption3 = jlog["opt3"].safeStr;
				fishingGuildLogInfo.m_iLeftTime = jlog["left_time"].safeInt;
				guild.m_listGuildLogInfoAll.Add(fishingGuildLogInfo);
			}
			// Splits the full log by action ID: entries with m_iActionID 4 go to the storage list
			// and all others to the normal list, so the two lists together always match the full
			// list.
			foreach (FishingGuildLogInfo logInfo in guild.m_listGuildLogInfoAll)
			{
				if (logInfo.m_iActionID == 4)
				{
					guild.m_listGuildLogInfoStorage.Add(logInfo);
				}
				else
				{
					guild.m_listGuildLogInfoNormal.Add(logInfo);
				}
			}
		}
		if (jguild.IsExists("icon_bought"))
		{
			guild.m_listIconBought.Clear();
			foreach (JSONObject jicon in jguild["icon_bought"].list)
			{
				FishingString fishingString = new FishingString();
				fishingString.m_str = jicon.safeStr;
				guild.m_listIconBought.Add(fishingString);
			}
		}
		if (jguild.IsExists("league"))
		{
			guild.m_iLeague = jguild["league"].safeInt;
		}
		if (jguild.IsExists("rank"))
		{
			guild.m_iRank = jguild["rank"].safeInt;
		}
		if (jguild.IsExists("win"))
		{
			guild.m_iWin = jguild["win"].safeInt;
		}
		if (jguild.IsExists("lose"))
		{
			guild.m_iLose = jguild["lose"].safeInt;
		}
		if (jguild.IsExists("draw"))
		{
			guild.m_iDraw = jguild["draw"].safeInt;
		}
		// Writes into the static Achievement rather than the guild argument, so any guild payload
		// that carries this key replaces the shared achievement data.
		if (jguild.IsExists("achieve_2"))
		{
			Achievement.JsonToData(jguild["achieve_2"]);
		}
		if (jguild.IsExists("group"))
		{
			guild.m_iGroup = jguild["group"].safeInt;
		}
		if (jguild.IsExists("join_free"))
		{
			guild.m_iJoinFree = jguild["join_free"].safeInt;
		}
	}

	/// <summary>
	/// Merges one board post, reading only the keys present. The "rid" key becomes m_iIndex, which
	/// IsNewBoard, FindBoardData and AddBoardData all key on.
	/// </summary>
	public static void JSONtoGuildBoardData(FishingGuildBoardData guildboarddata, JSONObject jguild)
	{
		if (jguild.IsExists("hub_uid"))
		{
			guildboarddata.m_nHubUID = jguild["hub_uid"].safeLong;
		}
		if (jguild.IsExists("hub_id"))
		{
			guildboarddata.m_strHubID = jguild["hub_id"].safeStr;
		}
		if (jguild.IsExists("contents"))
		{
			guildboarddata.m_strContents = jguild["contents"].safeStr;
		}
		if (jguild.IsExists("grade"))
		{
			guildboarddata.m_iGrade = jguild["grade"].safeInt;
		}
		if (jguild.IsExists("user_level"))
		{
			guildboarddata.m_iLevel = jguild["user_level"].safeInt;
		}
		if (jguild.IsExists("rid"))
		{
			guildboarddata.m_iIndex = jguild["rid"].safeInt;
		}
		if (jguild.IsExists("reg_date"))
		{
			guildboarddata.m_iDate = jguild["reg_date"].safeInt;
			// The display string is formatted from the date that UnityUtil derives from the raw
			// reg_date value.
			guildboarddata.m_strDate = UnityUtil.GetLeftTimeDate(guildboarddata.m_iDate).ToString("MM-dd HH:mm");
			guildboarddata.m_iDate = DateTime.Now.AddSeconds(-guildboarddata.m_iDate).Second;
		}
	}

	/// <summary>
	/// Ranks members by grade first and recent login second, highest first. For example, grade 300
	/// with a login 1 day and 3 hours ago scores 15000 + (480 - 27) = 15453. Logins of 20 days or
	/// more score 0 for the login part.
	/// </summary>
	public static void SortMember(FishingGuild guild)
	{
		foreach (FishingGuildMember item in guild.m_listMember)
		{
			DateTime lastLogin = UnityUtil.SafeDateParse(item.m_strLastLogin);
			TimeSpan timeSpan = DateTime.Now - lastLogin;
			// Grades that differ by 10, such as 210 and 200, are 500 points apart, which is more
			// than the 0 to 480 login range, so the higher grade wins whatever the login times.
			int gradePriority = item.m_iGrade * 50;
			int loginPriority = 480;
			if (timeSpan.Days >= 20)
			{
				loginPriority = 0;
			}
			else
			{
				loginPriority -= timeSpan.Days * 24 + timeSpan.Hours;
			}
			item.m_iPriority = gradePriority + loginPriority;
		}
		// Sorts in descending priority. List.Sort is not stable, so members with equal priority
		// may end up in any order.
		guild.m_listMember.Sort(delegate(FishingGuildMember x, FishingGuildMember y)
		{
			if (x.m_iPriority > y.m_iPriority)
			{
				return -1;
			}
			if (x.m_iPriority < y.m_iPriority)
			{
				return 1;
			}
			return 0;
		});
	}

	/// <summary>
	/// Merges one member entry, reading only the keys present. The title table is updated whether
	/// or not "title" is present, using whatever m_strBattleTitle the member already holds.
	/// </summary>
	public static void JSONtoGuildMember(FishingGuildMember member, JSONObject jdata)
	{
		if (jdata.IsExists("hub_uid"))
		{
			member.m_nHubUID = jdata["hub_uid"].safeLong;
		}
		if (jdata.IsExists("hub_id"))
		{
			member.m_strHubID = jdata["hub_id"].safeStr;
		}
		if (jdata.IsExists("grade"))
		{
			member.m_iGrade = jdata["grade"].safeInt;
		}
		if (jdata.IsExists("gold_earn"))
		{
			member.m_nGoldEarn = jdata["gold_earn"].safeLong;
		}
		if (jdata.IsExists("point"))
		{
			member.m_iRankingPoint = jdata["point"].safeInt;
		}
		if (jdata.IsExists("level"))
		{
			member.m_iLevel = jdata["level"].safeInt;
		}
		if (jdata.IsExists("left_login"))
		{
			member.m_strLastLogin = UnityUtil.GetLeftTimeDateStr(jdata["left_login"].safeInt);
		}
		if (jdata.IsExists("title"))
		{
			member.m_strBattleTitle = jdata["title"].safeStr;
		}
		UpdateTitleMember(member.m_nHubUID, member.m_strBattleTitle);
		if (jdata.IsExists("tier"))
		{
			member.m_iTier = jdata["tier"].safeInt;
		}
	}

	public static void ClearTitleMemberInfo()
	{
		DicTitleMember.Clear();
	}

	/// <summary>
	/// Insert or overwrite, so a hub UID always maps to the most recent title parsed for it.
	/// </summary>
	public static void UpdateTitleMember(long nHubUID, string title)
	{
		if (DicTitleMember.ContainsKey(nHubUID))
		{
			DicTitleMember[nHubUID] = title;
		}
		else
		{
			DicTitleMember.Add(nHubUID, title);
		}
	}

	public static string GetMemeberTitle(long nHubUID)
	{
		if (!DicTitleMember.ContainsKey(nHubUID))
		{
			return null;
		}
		return DicTitleMember[nHubUID];
	}

	public static void JSONtoGuildBuff(FishingGuildBuff buff, JSONObject jdata)
	{
		if (jdata.IsExists("buff_id"))
		{
			buff.m_iBuffID = jdata["buff_id"].safeInt;
		}
		if (jdata.IsExists("left_time_start"))
		{
			buff.m_strStartDate = UnityUtil.GetLeftTimeDateStr(jdata["left_time_start"].safeInt);
		}
		if (jdata.IsExists("left_time_end"))
		{
			buff.m_strEndDate = UnityUtil.GetLeftTimeDateStr(jdata["left_time_end"].safeInt);
		}
		if (jdata.IsExists("left_time_resume"))
		{
			buff.m_strNextBuyDate = UnityUtil.GetLeftTimeDateStr(jdata["left_time_resume"].safeInt);
		}
	}

	/// <summary>
	/// Requires Data to be loaded. The grade is applied to every member entry with a matching hub
	/// UID, and if none matches nothing changes.
	/// </summary>
	public static void JSONtoGuildMemberGrade(JSONObject jdata)
	{
		long nHubUID = jdata["hub_uid"].safeLong;
		foreach (FishingGuildMember item in Data.m_listMember)
		{
			if (item.m_nHubUID != nHubUID)
			{
				continue;
			}
			item.m_iGrade = jdata["grade"].safeInt;
		}
	}

	/// <summary>
	/// A uid of 0 means the user has no guild: the state is cleared and nothing is parsed.
	/// Otherwise the payload is merged into Data and the GUILD_BUFF flag is brought in line with
	/// GuildBuffChecker.
	/// </summary>
	public static void SetData(JSONObject jguild)
	{
		if (jguild["uid"].safeLong == 0)
		{
			Clear();
			return;
		}
		if (Data == null)
		{
			Data = new FishingGuild();
		}
		JSONtoGuild(Data, jguild);
		RefreshBuffNew();
	}

	/// <summary>
	/// Replaces the whole invite list. The guild of each entry is filled through JSONtoGuild, so
	/// invites carry the same side effects on titles, buff timers and Achievement.
	/// </summary>
	public static void SetIniviteDate(JSONObject jinvite_list)
	{
		ListInvite.Clear();
		foreach (JSONObject item in jinvite_list.list)
		{
			FishingGuildInvite fishingGuildInvite = new FishingGuildInvite();
			fishingGuildInvite.m_nGuildInviteUID = item["uid"].safeLong;
			fishingGuildInvite.m_strDate = UnityUtil.GetLeftTimeDateStr(item["left_time"].safeInt);
			JSONtoGuild(fishingGuildInvite.m_guild, item["guild_data"]);
			ListInvite.Add(fishingGuildInvite);
		}
	}

	public static string MakeTitleID(string strServerData)
	{
		return $"Gt_{strServerData}";
	}

	/// <summary>
	/// True only for a stored title of two or more characters; a missing, empty or one-character
	/// title returns false.
	/// </summary>
	public static bool IsExistTitle(long nHubUID)
	{
		string memeberTitle = GetMemeberTitle(nHubUID);
		if (memeberTitle == null)
		{
			return false;
		}
		if (memeberTitle.Length > 1)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Splits the title on '/', turns each part into a title ID with MakeTitleID and looks it up,
	/// dropping unknown IDs. The icons come back in ascending m_iPriority order. For example, "a/b"
	/// looks up "Gt_a" and "Gt_b". Returns null when the member has no stored title or no part
	/// resolves.
	/// </summary>
	public static List<string> GetCurrentTitleIcon(long nHubUID)
	{
		string memeberTitle = GetMemeberTitle(nHubUID);
		if (memeberTitle == null)
		{
			return null;
		}
		string[] titles = memeberTitle.Split('/');
		List<string> iconList = null;
		if (titles.Length > 0)
		{
			List<GuildTitleData> titleList = new List<GuildTitleData>();
			for (int i = 0; i < titles.Length; i++)
			{
				string strServerData = MakeTitleID(titles[i]);
				GuildTitleData guildTitleData = GameData.GetGuildTitleData(strServerData);
				if (guildTitleData != null)
				{
					titleList.Add(guildTitleData);
				}
			}
			titleList.Sort((GuildTitleData d1, GuildTitleData d2) => d1.m_iPriority.CompareTo(d2.m_iPriority));
			if (titleList.Count > 0)
			{
				iconList = new List<string>();
				for (int j = 0; j < titleList.Count; j++)
				{
					iconList.Add(titleList[j].m_strIconID);
				}
			}
		}
		return iconList;
	}

	/// <summary>
	/// Returns 100 when Data is null or the local user is not listed, so IsJoined and the Can*
	/// checks treat both cases as not joined.
	/// </summary>
	public static int GetMyMemberGrade()
	{
		if (Data != null)
		{
			foreach (FishingGuildMember item in Data.m_listMember)
			{
				if (item.m_nHubUID != UserInfo.HubUID)
				{
					continue;
				}
				return item.m_iGrade;
			}
		}
		return 100;
	}

	public static string GetGuildMemberGradeLocalKey(int iGrade)
	{
		string key = $"#GUILD_MEMBER_GRADE_{iGrade}";
		return Localization.Get(key);
	}

	/// <summary>
	/// Returns 0, rather than 100, when the guild is null or the hub UID is not listed.
	/// </summary>
	public static int GetMemberGrade(FishingGuild data, long nHubUID)
	{
		if (data != null)
		{
			foreach (FishingGuildMember item in data.m_listMember)
			{
				if (item.m_nHubUID != nHubUID)
				{
					continue;
				}
				return item.m_iGrade;
			}
		}
		return 0;
	}

	public static int GetMemberGrade(long nHubUID)
	{
		if (Data != null)
		{
			foreach (FishingGuildMember item in Data.m_listMember)
			{
				if (item.m_nHubUID != nHubUID)
				{
					continue;
				}
				return item.m_iGrade;
			}
		}
		return 0;
	}

	/// <summary>
	/// Unlike GetMyMemberGrade, this tells no guild (0) apart from a loaded guild that does not
	/// list the user (100). Callers such as CheckNewGuildData depend on that 0.
	/// </summary>
	public static int GetMyGuildJoinState()
	{
		if (Data != null)
		{
			foreach (FishingGuildMember item in Data.m_listMember)
			{
				if (item.m_nHubUID != UserInfo.HubUID)
				{
					continue;
				}
				return item.m_iGrade;
			}
			return 100;
		}
		return 0;
	}

	public static long GetMemberDonateGold(long nHubUID)
	{
		if (Data != null)
		{
			foreach (FishingGuildMember item in Data.m_listMember)
			{
				if (item.m_nHubUID != nHubUID)
				{
					continue;
				}
				return item.m_nGoldEarn;
			}
		}
		return 0L;
	}

	public static string SafeGetMyGuildName()
	{
		if (Data == null)
		{
			return string.Empty;
		}
		return Data.m_strName;
	}

	/// <summary>
	/// Maps a zero-based zone index to its bit: 0 gives 1 (ZONE_1) and 5 gives 32 (ZONE_6).
	/// </summary>
	public static int GetZonMaskFlag(int index)
	{
		return 1 << index;
	}

	public static bool IsJoined()
	{
		if (GetMyMemberGrade() > 100)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds GUILD_BUFF directly, bypassing AddGuildNewEvent's self and grade filters, when
	/// GuildBuffChecker reports a new buff; otherwise the flag is removed, which also calls
	/// SetNewGuildData for GUILD_BUFF.
	/// </summary>
	public static void RefreshBuffNew()
	{
		if (GuildBuffChecker.CheckNewBuff())
		{
			bool exists = false;
			for (int i = 0; i < s_GuildNewEvent.Count; i++)
			{
				eGUILD_NEW_TYPE eventType = s_GuildNewEvent[i];
				if (eventType == eGUILD_NEW_TYPE.GUILD_BUFF)
				{
					exists = true;
					break;
				}
			}
			if (!exists)
			{
				s_GuildNewEvent.Add(eGUILD_NEW_TYPE.GUILD_BUFF);
				if (GuildInfo.GuildNewEvent != null)
				{
					GuildInfo.GuildNewEvent(s_GuildNewEvent, new GuildNewEventArgs(GuildNewEventArgs.CMD.Add, eGUILD_NEW_TYPE.GUILD_BUFF));
				}
			}
		}
		else
		{
			RemoveGuildNewEvent(eGUILD_NEW_TYPE.GUILD_BUFF);
		}
	}

	/// <summary>
	/// Updates every buff entry with this ID, since the loop does not stop at the first match. An
	/// ID not yet present is appended with the current time as its start date. Does nothing while
	/// Data is null.
	/// </summary>
	public static void SetBuff(int id, string strEndDate, string strResumeDate)
	{
		if (Data != null)
		{
			if (D.L)
			{
				Debug.LogError("SetBuff() - " + id + ", end:" + strEndDate + ", resume:" + strResumeDate);
			}
			bool found = false;
			foreach (FishingGuildBuff item in Data.m_listBuff)
			{
				if (item.m_iBuffID == id)
				{
					item.m_strEndDate = strEndDate;
					item.m_strNextBuyDate = strResumeDate;
					found = true;
				}
			}
			if (!found)
			{
				FishingGuildBuff fishingGuildBuff = new FishingGuildBuff();
				fishingGuildBuff.m_iBuffID = id;
				fishingGuildBuff.m_strStartDate = UnityUtil.SafeDateStr(DateTime.Now);
				fishingGuildBuff.m_strEndDate = strEndDate;
				fishingGuildBuff.m_strNextBuyDate = strResumeDate;
				Data.m_listBuff.Add(fishingGuildBuff);
			}
		}
	}

	/// <summary>
	/// Active only strictly between the parsed start and end dates, so a buff is inactive exactly
	/// at either boundary.
	/// </summary>
	public static bool IsInUseBuff(FishingGuildBuff data)
	{
		if (data == null)
		{
			return false;
		}
		DateTime startDate = UnityUtil.SafeDateParse(data.m_strStartDate);
		DateTime endDate = UnityUtil.SafeDateParse(data.m_strEndDate);
		if (DateTime.Now > startDate && DateTime.Now < endDate)
		{
			return true;
		}
		return false;
	}

	public static int GetUseBuffCount()
	{
		if (Data != null)
		{
			int count = 0;
			foreach (FishingGuildBuff item in Data.m_listBuff)
			{
				if (IsInUseBuff(item))
				{
					count++;
				}
			}
			return count;
		}
		return 0;
	}

	public static List<FishingGuildBuff> GetUseBuffList()
	{
		List<FishingGuildBuff> list = new List<FishingGuildBuff>();
		if (Data != null)
		{
			foreach (FishingGuildBuff item in Data.m_listBuff)
			{
				if (IsInUseBuff(item))
				{
					list.Add(item);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Remaining time counts down to the next-buy date while that lies in the future, and to the
	/// end date after it has passed. For example, a next-buy date 2 hours ahead gives 2 hours
	/// whatever the end date is.
	/// </summary>
	public static void UpdateBuffRemainTime()
	{
		if (Data == null)
		{
			return;
		}
		foreach (FishingGuildBuff item in Data.m_listBuff)
		{
			DateTime endDate = UnityUtil.SafeDateParse(item.m_strEndDate);
			DateTime nextBuyDate = UnityUtil.SafeDateParse(item.m_strNextBuyDate);
			TimeSpan remain = nextBuyDate - DateTime.Now;
			if (remain <= TimeSpan.Zero)
			{
				remain = endDate - DateTime.Now;
			}
			if (DicBuffRemainTime.ContainsKey(item.m_iBuffID))
			{
				// The timeout event fires only for an ID already tracked, when the new remaining
				// time is zero or less and differs from the stored value. An ID seen here for the
				// first time is only recorded.
				if (remain <= TimeSpan.Zero && DicBuffRemainTime[item.m_iBuffID] != remain && GuildInfo.GuildBuffTimeOutEvent != null)
				{
					GuildInfo.GuildBuffTimeOutEvent(GuildInfo.GuildBuffTimeOutEvent, new GuildBuffTimeOutEventArgs(item.m_iBuffID));
				}
				DicBuffRemainTime[item.m_iBuffID] = remain;
			}
			else
			{
				DicBuffRemainTime.Add(item.m_iBuffID, remain);
			}
		}
	}

	/// <summary>
	/// Returns TimeSpan.Zero for an untracked ID, which is the same value a freshly seeded or
	/// expired-at-zero entry holds.
	/// </summary>
	public static TimeSpan GetBuffRemainTime(int iBuffId)
	{
		if (DicBuffRemainTime == null)
		{
			return TimeSpan.Zero;
		}
		if (DicBuffRemainTime.ContainsKey(iBuffId))
		{
			return DicBuffRemainTime[iBuffId];
		}
		return TimeSpan.Zero;
	}

	/// <summary>
	/// Requires Data to be loaded; returns the first buff with the ID or null.
	/// </summary>
	public static FishingGuildBuff GetBuff(int iBuffId)
	{
		foreach (FishingGuildBuff item in Data.m_listBuff)
		{
			if (item.m_iBuffID == iBuffId)
			{
				return item;
			}
		}
		return null;
	}

	public static bool CanReceiveAchieveReward()
	{
		if (GetMyMemberGrade() == 400)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Master (400) or staff (300) may apply for battle, while only the master may cancel
	/// (CanCancelBattle) or buy emblems (CanBuyEmblem).
	/// </summary>
	public static bool CanApplyBattle()
	{
		if (GetMyMemberGrade() == 400 || GetMyMemberGrade() == 300)
		{
			return true;
		}
		return false;
	}

	public static bool CanCancelBattle()
	{
		if (GetMyMemberGrade() == 400)
		{
			return true;
		}
		return false;
	}

	public static bool CanUpgradeShop()
	{
		int myMemberGrade = GetMyMemberGrade();
		if (myMemberGrade >= 300)
		{
			return true;
		}
		return false;
	}

	public static bool CanBuyBuff()
	{
		int myMemberGrade = GetMyMemberGrade();
		if (myMemberGrade >= 300)
		{
			return true;
		}
		return false;
	}

	public static bool CanSelectEmblem()
	{
		if (GetMyMemberGrade() >= 300)
		{
			return true;
		}
		return false;
	}

	public static bool CanBuyEmblem()
	{
		if (GetMyMemberGrade() == 400)
		{
			return true;
		}
		return false;
	}

	public static bool IsMember(long nHubUID)
	{
		if (Data != null)
		{
			foreach (FishingGuildMember item in Data.m_listMember)
			{
				if (item.m_nHubUID != nHubUID)
				{
					continue;
				}
				return true;
			}
		}
		return false;
	}

	public static FishingGuildMember GetGuildMasterInfo(FishingGuild guildinfo)
	{
		if (guildinfo != null)
		{
			foreach (FishingGuildMember item in guildinfo.m_listMember)
			{
				if (item.m_iGrade == 400)
				{
					return item;
				}
			}
		}
		return null;
	}

	public static int GetGradeMemberCount(FishingGuild guild, int iGrade)
	{
		int count = 0;
		if (guild != null)
		{
			for (int i = 0; i < guild.m_listMember.Count; i++)
			{
				FishingGuildMember fishingGuildMember = guild.m_listMember[i];
				if (fishingGuildMember.m_iGrade == iGrade)
				{
					count++;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// With a loaded member list, counts only members above grade 100, leaving out pending
	/// requests. With an empty list it falls back to the server's m_iMemberCount, as for guilds
	/// loaded without members.
	/// </summary>
	public static int GetMemberCount(FishingGuild guild)
	{
		int count = 0;
		if (guild != null)
		{
			if (guild.m_listMember.Count > 0)
			{
				for (int i = 0; i < guild.m_listMember.Count; i++)
				{
					FishingGuildMember fishingGuildMember = guild.m_listMember[i];
					if (fishingGuildMember.m_iGrade > 100)
					{
						count++;
					}
				}
			}
			else
			{
				count = guild.m_iMemberCount;
			}
		}
		return count;
	}

	public static bool RemoveMember(FishingGuild guild, long nHubUID)
	{
		if (guild != null)
		{
			for (int i = 0; i < guild.m_listMember.Count; i++)
			{
				FishingGuildMember fishingGuildMember = guild.m_listMember[i];
				if (fishingGuildMember.m_nHubUID == nHubUID)
				{
					// Returning immediately after the removal keeps the loop from reading a
					// shifted index.
					guild.m_listMember.Remove(fishingGuildMember);
					return true;
				}
			}
		}
		return false;
	}

	public static FishingGuildMember GetMember(FishingGuild guild, long nHubUID)
	{
		if (guild != null)
		{
			for (int i = 0; i < guild.m_listMember.Count; i++)
			{
				FishingGuildMember fishingGuildMember = guild.m_listMember[i];
				if (fishingGuildMember.m_nHubUID == nHubUID)
				{
					return fishingGuildMember;
				}
			}
		}
		return null;
	}

	public static void SetMyGoldEarn(long gold_earn)
	{
		if (Data == null)
		{
			return;
		}
		for (int i = 0; i < Data.m_listMember.Count; i++)
		{
			FishingGuildMember fishingGuildMember = Data.m_listMember[i];
			if (fishingGuildMember.m_nHubUID == UserInfo.HubUID)
			{
				fishingGuildMember.m_nGoldEarn = gold_earn;
				break;
			}
		}
	}

	/// <summary>
	/// Returns this member's share of the summed m_nGoldEarn as a rounded whole-number percent
	/// string. For example, 250 of 1000 gives "25". When nobody has earned anything it splits
	/// evenly with integer division, so 3 members give "33" each. A null guild or an empty list
	/// returns "100".
	/// </summary>
	public static string GetMemberContributePercent(FishingGuild guild, long nHubUID)
	{
		if (guild == null)
		{
			if (D.L)
			{
				Debug.LogError("GetMemberContributePercent fail, guild is null");
			}
			return "100";
		}
		long myGold = 0L;
		long totalGold = 0L;
		for (int i = 0; i < guild.m_listMember.Count; i++)
		{
			FishingGuildMember fishingGuildMember = guild.m_listMember[i];
			totalGold += fishingGuildMember.m_nGoldEarn;
			if (fishingGuildMember.m_nHubUID == nHubUID)
			{
				myGold = fishingGuildMember.m_nGoldEarn;
			}
		}
		if (totalGold <= 0)
		{
			if (guild.m_listMember.Count <= 0)
			{
				return "100";
			}
			myGold = 100 / guild.m_listMember.Count;
			return myGold.ToString();
		}
		float percent = myGold / (float)totalGold * 100f;
		return string.Format("{0:0}", percent);
	}

	/// <summary>
	/// Merges the payload into the matching member of Data and updates the title table. An unknown
	/// hub UID or a null Data leaves everything unchanged.
	/// </summary>
	public static void UpdateMember(long nHubUID, JSONObject jmember)
	{
		if (Data == null)
		{
			return;
		}
		for (int i = 0; i < Data.m_listMember.Count; i++)
		{
			FishingGuildMember fishingGuildMember = Data.m_listMember[i];
			if (fishingGuildMember.m_nHubUID == nHubUID)
			{
				JSONtoGuildMember(fishingGuildMember, jmember);
				break;
			}
		}
	}

	public static bool IsInviteGuild(long guildUID)
	{
		for (int i = 0; i < ListInvite.Count; i++)
		{
			FishingGuildInvite fishingGuildInvite = ListInvite[i];
			if (fishingGuildInvite != null && fishingGuildInvite.m_guild.m_nGuildUID == guildUID)
			{
				return true;
			}
		}
		return false;
	}

	public static bool RemoveInviteGuild(long guildUID)
	{
		for (int i = 0; i < ListInvite.Count; i++)
		{
			FishingGuildInvite fishingGuildInvite = ListInvite[i];
			if (fishingGuildInvite != null && fishingGuildInvite.m_guild.m_nGuildUID == guildUID)
			{
				ListInvite.Remove(fishingGuildInvite);
				return true;
			}
		}
		return false;
	}

	public static void SetInvitedUsers(JSONObject json)
	{
		if (json == null)
		{
			return;
		}
		ListInvitedUser.Clear();
		foreach (JSONObject item in json.list)
		{
			FishingHubUser fishingHubUser = new FishingHubUser();
			fishingHubUser.m_nUserUID = item["user_uid"].safeLong;
			fishingHubUser.m_nHubUID = item["hub_uid"].safeLong;
			fishingHubUser.m_strHubID = item["hub_id"].safeStr;
			fishingHubUser.m_iLevel = item["level"].safeInt;
			fishingHubUser.m_strLastLogin = UnityUtil.GetLeftTimeDateStr(item["left_time"].safeInt);
			fishingHubUser.m_iTier = item["tier"].safeInt;
			ListInvitedUser.Add(fishingHubUser);
		}
	}

	/// <summary>
	/// A guild can be searched for only if it is neither the loaded guild nor one the user has an
	/// invite from.
	/// </summary>
	public static bool IsSearchGuild(long guildUID)
	{
		if (Data != null && Data.m_nGuildUID == guildUID)
		{
			return false;
		}
		if (IsInviteGuild(guildUID))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns 0 unless the user is listed above grade 100 in a loaded guild.
	/// </summary>
	public static long GetGuild_UID()
	{
		int myGuildJoinState = GetMyGuildJoinState();
		if (myGuildJoinState <= 100)
		{
			return 0L;
		}
		if (Data == null)
		{
			return 0L;
		}
		return Data.m_nGuildUID;
	}

	/// <summary>
	/// Locks input and shows the loading indicator until the info response arrives, and the
	/// callback undoes both before it branches so that neither failure nor success leaves input
	/// locked. On success the members are sorted before the popup is shown, and a command from the
	/// popup hides it before confirmfunc is called.
	/// </summary>
	public static void ShowGuildInfoPopup(PopupGuildInfoCamera.POPUP_TYPE eType, long nGuildUID, long nHubUID, DelegatePopupShowConfirm confirmfunc = null, DelegatePopupShowError errorfunc = null, PopupCashV2Camera.DelegateClose closefunc = null)
	{
		if (D.L)
		{
			Debug.Log("ShowGuildInfoPopup: type=" + eType + ", guild=" + nGuildUID + ", hub=" + nHubUID);
		}
		UIManager.instance.LockInput();
		PluginManager.Instance.ShowLoading();
		FishingReqGuildGetInfo reqSend = new FishingReqGuildGetInfo
		{
			m_nTargetHubUID = nHubUID,
			m_nTargetGuildUID = nGuildUID
		};
		PhpManager.Instance.SendRequest(reqSend, delegate(FishingResGuildGetInfo res)
		{
			UIManager.instance.UnlockInput();
			PluginManager.Instance.HideLoading();
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				if (errorfunc != null)
				{
					errorfunc(res.ReturnCode());
				}
			}
			else
			{
				SortMember(res.m_guild);
				PopupGuildInfoCamera popupGuildInfoCamera = PopupGuildInfoCamera.Instantiate();
				if (popupGuildInfoCamera != null)
				{
					popupGuildInfoCamera.m_delegateClose = delegate
					{
						if (closefunc != null)
						{
							closefunc();
						}
					};
					popupGuildInfoCamera.m_delegateCommand = delegate(PopupGuildInfoCamera guildpopup, bool bYes)
					{
						guildpopup.Hide();
						if (confirmfunc != null)
						{
							confirmfunc(bYes);
						}
					};
					popupGuildInfoCamera.Show(eType, res.m_guild);
					if (errorfunc != null)
					{
						errorfunc(res.ReturnCode());
					}
				}
			}
		});
	}

	/// <summary>
	/// Same flow as the overload above, but it opens PopupGuildInfoV2Camera and takes its
	/// POPUP_TYPE.
	/// </summary>
	public static void ShowGuildInfoPopup(PopupGuildInfoV2Camera.POPUP_TYPE eType, long nGuildUID, long nHubUID, DelegatePopupShowConfirm confirmfunc = null, DelegatePopupShowError errorfunc = null, PopupCashV2Camera.DelegateClose closefunc = null)
	{
		if (D.L)
		{
			Debug.Log("ShowGuildInfoPopup: type=" + eType + ", guild=" + nGuildUID + ", hub=" + nHubUID);
		}
		UIManager.instance.LockInput();
		PluginManager.Instance.ShowLoading();
		FishingReqGuildGetInfo reqSend = new FishingReqGuildGetInfo
		{
			m_nTargetHubUID = nHubUID,
			m_nTargetGuildUID = nGuildUID
		};
		PhpManager.Instance.SendRequest(reqSend, delegate(FishingResGuildGetInfo res)
		{
			UIManager.instance.UnlockInput();
			PluginManager.Instance.HideLoading();
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				if (errorfunc != null)
				{
					errorfunc(res.ReturnCode());
				}
			}
			else
			{
				SortMember(res.m_guild);
				PopupGuildInfoV2Camera popupGuildInfoV2Camera = PopupGuildInfoV2Camera.Instantiate();
				if (popupGuildInfoV2Camera != null)
				{
					popupGuildInfoV2Camera.m_delegateClose = delegate
					{
						if (closefunc != null)
						{
							closefunc();
						}
					};
					popupGuildInfoV2Camera.m_delegateCommand = delegate(PopupGuildInfoV2Camera guildpopup, bool bYes)
					{
						guildpopup.Hide();
						if (confirmfunc != null)
						{
							confirmfunc(bYes);
						}
					};
					popupGuildInfoV2Camera.Show(eType, res.m_guild);
					if (errorfunc != null)
					{
						errorfunc(res.ReturnCode());
					}
				}
			}
		});
	}

	/// <summary>
	/// Refreshes guild data from the server, then opens a popup chosen by the join state and eType.
	/// A joined user with CREATE, or an unjoined user with MGR, gets no popup, and func still
	/// receives false. On failure the error message is shown and func(false) is called.
	/// </summary>
	public static void ShowGuildPopup(DelegatePopupShow func = null, PopupCashV2Camera.DelegateClose closefunc = null, eGUILD_SHOW_POPUP eType = eGUILD_SHOW_POPUP.NONE)
	{
		UIManager.instance.LockInput();
		PluginManager.Instance.ShowLoading();
		// An existing create popup is hidden before the request, so the create flow starts again
		// from the refreshed response.
		if (eType == eGUILD_SHOW_POPUP.CREATE && PopupGuildCreateV2Camera.IsExist)
		{
			PopupGuildCreateV2Camera popupGuildCreateV2Camera = PopupGuildCreateV2Camera.Instantiate();
			popupGuildCreateV2Camera.Hide();
		}
		FishingReqGuildUpdate reqSend = new FishingReqGuildUpdate
		{
			m_bReqResult = true
		};
		PhpManager.Instance.SendRequest(reqSend, delegate(FishingResGuildUpdate res)
		{
			PluginManager.Instance.HideLoading();
			UIManager.instance.UnlockInput();
			bool bOpen = false;
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				if (D.L)
				{
					Debug.LogError("FishingReqGuildUpdate fail");
				}
				if (func != null)
				{
					func(bOpen);
				}
			}
			else
			{
				int myGuildJoinState = GetMyGuildJoinState();
				if (myGuildJoinState > 100)
				{
					if (eType == eGUILD_SHOW_POPUP.NONE || eType == eGUILD_SHOW_POPUP.MGR)
					{
						// A stored grade of 100 or less while now joined means the user has just
						// joined or created the guild. A notice is shown first, and the manager
						// popup opens when that notice hides.
						if (UserInfo.NewGuildData.m_iGrade <= 100)
						{
							PopupGuildCreateNoticeCamera popupGuildCreateNoticeCamera = PopupGuildCreateNoticeCamera.Instantiate();
							if (popupGuildCreateNoticeCamera != null)
							{
								popupGuildCreateNoticeCamera.m_delHide = delegate
								{
									PopupGuildMgrV2Camera popupGuildMgrV2Camera = PopupGuildMgrV2Camera.Instantiate();
									if (popupGuildMgrV2Camera != null)
									{
										if (closefunc != null)
										{
											popupGuildMgrV2Camera.m_delegateClose = closefunc;
										}
										popupGuildMgrV2Camera.Show();
										bOpen = true;
									}
								};
								PopupGuildCreateNoticeCamera.POPUP_TYPE popupType;
								// A current master whose stored grade is below 100 had no request
								// on record, so this is reported as a guild creation. Any other
								// case is reported as a join.
								if (myGuildJoinState == 400 && UserInfo.NewGuildData.m_iGrade < 100)
								{
									SetGuildNewEventData(eGUILD_NEW_TYPE.GUILD_CREATE_COMPLETE);
									popupType = PopupGuildCreateNoticeCamera.POPUP_TYPE.GUILD_CREATE;
								}
								else
								{
									SetGuildNewEventData(eGUILD_NEW_TYPE.USER_JOIN_COMPLETE);
									popupType = PopupGuildCreateNoticeCamera.POPUP_TYPE.GUILD_JOIN;
								}
								popupGuildCreateNoticeCamera.Show(popupType, Data.m_strName, Data.m_strIcon, Data.m_iLevel, Data.m_iLeague);
							}
						}
						else
						{
							PopupGuildMgrV2Camera popup = PopupGuildMgrV2Camera.Instantiate();
							if (popup != null)
							{
								Action delMgrPreProcess = delegate
								{
									if (closefunc != null)
									{
										popup.m_delegateClose = closefunc;
									}
									popup.Show();
									bOpen = true;
									Battle.ShowResultPopup();
								};
								// A pending battle result with a positive battle UID first
								// requests its reward list, with input locked again. The manager
								// popup and the battle result popup open only after that response
								// arrives.
								if (GuildBattleData.LastResultData != null && GuildBattleData.LastResultData.m_nBattleUID > 0)
								{
									FishingReqGuildBattleRewardList2 reqReward = new FishingReqGuildBattleRewardList2
									{
										m_nBattleUID = GuildBattleData.LastResultData.m_nBattleUID,
										m_iLeague = GuildBattleData.LastResultData.m_iOldLeague
									};
									UIManager.instance.LockInput();
									PluginManager.Instance.ShowLoading();
									PhpManager.Instance.SendRequest(reqReward, delegate
									{
										PluginManager.Instance.HideLoading();
										UIManager.instance.UnlockInput();
										delMgrPreProcess();
									});
								}
								else
								{
									delMgrPreProcess();
								}
							}
						}
					}
				}
				else if (eType == eGUILD_SHOW_POPUP.NONE || eType == eGUILD_SHOW_POPUP.CREATE)
				{
					// The level gate is checked first, so a user below LIMIT_LEVEL sees the limit
					// message even if they have just left a guild.
					if (UserInfo.Data.m_iLevel < LIMIT_LEVEL)
					{
						GuildTutInfo.ShowLimitLevel();
					}
					else if (UserInfo.NewGuildData.m_iGrade > 100)
					{
						SetGuildNewEventData(eGUILD_NEW_TYPE.GUILD_WITHDRAW);
						PopupCamera noticePopup = PopupCamera.Instantiate();
						noticePopup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
						noticePopup.m_textContents.LocalizedText = "#ErrorGuild_Out";
						noticePopup.m_buttonYes.LocalizedText = "#Error_Done";
						noticePopup.m_delegateHide = delegate
						{
						};
						noticePopup.m_delegateCommand = delegate
						{
							noticePopup.Hide();
							PopupGuildCreateV2Camera createPopup = PopupGuildCreateV2Camera.Instantiate();
							if (createPopup != null)
							{
								if (closefunc != null)
								{
									createPopup.m_delegateClose = closefunc;
								}
								createPopup.Show(res);
								bOpen = true;
							}
						};
						// Shows only the head part and hides the No button, so the notice can only
						// be dismissed through its Yes command.
						UnityUtil.SetLayerRecursively(noticePopup.m_tmHead, UnityLayer.Show_Input);
						UnityUtil.SetLayerRecursively(noticePopup.m_buttonNo, UnityLayer.Hide);
						noticePopup.Show();
					}
					else
					{
						PopupGuildCreateV2Camera popupGuildCreateV2Camera = PopupGuildCreateV2Camera.Instantiate();
						if (popupGuildCreateV2Camera != null)
						{
							if (closefunc != null)
							{
								popupGuildCreateV2Camera.m_delegateClose = closefunc;
							}
							popupGuildCreateV2Camera.Show(res);
							bOpen = true;
						}
					}
				}
				if (func != null)
				{
					func(bOpen);
				}
			}
		});
	}

	/// <summary>
	/// Removes the first post with this index. Returning straight after Remove keeps the foreach
	/// from advancing over the changed list, which would throw.
	/// </summary>
	public static bool RemoveBoardData(int index)
	{
		foreach (FishingGuildBoardData board in ListGuildBoard)
		{
			if (board.m_iIndex == index)
			{
				ListGuildBoard.Remove(board);
				return true;
			}
		}
		return false;
	}

	public static FishingGuildBoardData FindBoardData(int index)
	{
		foreach (FishingGuildBoardData board in ListGuildBoard)
		{
			if (board.m_iIndex == index)
			{
				return board;
			}
		}
		return null;
	}

	/// <summary>
	/// Rejects a post whose index is already on the board, so each m_iIndex appears at most once.
	/// </summary>
	public static bool AddBoardData(FishingGuildBoardData data)
	{
		if (FindBoardData(data.m_iIndex) != null)
		{
			return false;
		}
		ListGuildBoard.Add(data);
		return true;
	}
}
