/*
 * Client-side state for guild battles: it parses server JSON into phase, apply flags, battle uid,
 * deadlines, rewards and ranks, and it opens the battle popups in a fixed order. JsonToData takes
 * a full snapshot, while JsonToSimpleData, JsonToApplyData and JsonToTotalPointData patch parts of
 * it; each of them can raise ApplyChangeEvent. Show fetches fresh data through UpdateData and then
 * calls ShowJust, which shows the result popup, then either the intro or the battle popup. Much of
 * the state lives in static members of the GuildBattleData base (my guild, rival guild,
 * LastResultData), which the result, league and reward popups read and clear. Persisted keys
 * (intro uid, rule flag, last shown result uid) keep one-time popups from showing again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inherits from GuildBattleData so the static members m_myGuild, m_rivalGuild, LastResultData,
/// LastResult and WorldMapDetailRecord can be used unqualified; the instance reached through
/// GuildInfo.Battle is the one that the static helpers and the apply callback read.
/// </summary>
public class GuildBattleInfo : GuildBattleData {
	public static bool m_bMainToWorldmap = false;

	/// <summary>
	/// Phase codes as sent in the server "state" field; they are also the keys of m_dicRemainTime,
	/// and ForceChangeState handles the forward steps 3→0, 0→1, 1→2 and 2→3.
	/// </summary>
	public const int STATE_APPLY_NOW = 0;
	public const int STATE_MATCHING = 1;
	public const int STATE_RUNNING = 2;
	public const int STATE_WAITING = 3;
	public const int NEXT_MATCHING = 4;

    public const string DEFAULT_BATTLE_POINT = "400";

    /// <summary>
    /// Stores, as a string, the uid of the last battle whose intro was shown; CheckIntro compares
    /// it with m_nBattleUID.
    /// </summary>
    private const string INTRO_KEY = "guildbattle_intro";
    /// <summary>
    /// A null value under this key means the rule popup has never been shown; ShowRule writes
    /// "true" the first time, so ShowBattle opens the rule popup on its own only once.
    /// </summary>
    private const string AUTO_POPUP_RULE_KEY = "guildbattlerule_auto_popup";

    public const string LIMIT_LV_KEYWORD = "#GuildBattleLevelLimit";

    /// <summary>
    /// True only while the phase is running and the stored intro uid differs from the current
    /// battle uid; ShowIntro clears it.
    /// </summary>
    private bool m_bIntro = false;
	/// <summary>
	/// Phase as shown by the UI; JsonToData sets it equal to m_iState, but ForceChangeState can
	/// move it ahead on its own before the next server sync.
	/// </summary>
	public int m_iStateForUI = 0;

	/// <summary>
	/// Starts at -1 in the constructor, which matches no phase constant, so the first server state
	/// always counts as a change and raises ApplyChangeEvent.
	/// </summary>
	public int m_iState = 0;
	public bool m_bApply = false;
	public bool m_bAutoApply = false;
    public bool m_bShowDisabledAutoApply = false;	//자동 참가 기능 무료 유저가 사용시 Popup 메시지 출력 필요.
    public bool m_bMatching = false;

	/// <summary>
	/// Current battle uid; it is sent with the apply, map record, reward and rank requests and is
	/// saved as the seen-intro marker.
	/// </summary>
	public long m_nBattleUID = 0L;
	public int m_iBattleType = 0;	//GuildBattleData.BATTLE_TYPE_XX.
	/// <summary>
	/// Begin and end instants come from the match-left and end-left second counts; IsPlay and
	/// IsFinish compare them with DateTime.Now.
	/// </summary>
	private System.DateTime m_dateBattleBegin;
	/// <summary>
	/// Defaults to midnight today, which is never later than Now, so IsFinish returns true until
	/// JsonToData sets a real end time.
	/// </summary>
	private System.DateTime m_dateBattleEnd = System.DateTime.Today;

	/// <summary>
	/// Deadline per phase code, refreshed by AddRemainTimeOfState and dropped by ForceChangeState
	/// when that phase ends.
	/// </summary>
	private Dictionary<int, System.DateTime> m_dicRemainTime = new Dictionary<int, System.DateTime>();
	private JSONObject m_serverData = null;

    /// <summary>
    /// Re-entry guard: it is set while a reward popup is pending or open and cleared when the popup
    /// closes or the request fails, so a second ShowReward call does nothing.
    /// </summary>
    private bool m_bShowRewardPopup = false;
    /// <summary>
    /// Item lists keyed by league number, filled by SetRewardList and read through GetWinReward,
    /// GetDrawReward and GetLoseReward.
    /// </summary>
    private Dictionary<int, List<FishingItem>> m_dicWinReward = new Dictionary<int, List<FishingItem>>();
    private Dictionary<int, List<FishingItem>> m_dicDrawReward = new Dictionary<int, List<FishingItem>>();
    private Dictionary<int, List<FishingItem>> m_dicLoseReward = new Dictionary<int, List<FishingItem>>();
    /// <summary>
    /// Holds only the last entry of "member_reward_list.list"; it is null when the key is missing
    /// or the list is empty.
    /// </summary>
    private GuildBattleRewardData m_memberReward = null;
    /// <summary>
    /// Past rewards kept by SetRewardList only when they have at least two member rewards and five
    /// win/lose rewards.
    /// </summary>
    private List<GuildBattleReservedRewardItemData> m_listReservedReward = new List<GuildBattleReservedRewardItemData>();

    /// <summary>
    /// Same re-entry guard as m_bShowRewardPopup, here for the rank popup.
    /// </summary>
    private bool m_bShowRankPopup = false;
    /// <summary>
    /// League and group shown with the rank list; they stay at 100 and 1 until SetRankList receives
    /// "league" or "group".
    /// </summary>
    private int m_iRankLeague = 100;
    private int m_iGroupLeague = 1;
    private List<GuildBattleLeagueRankData> m_listLeagueRank = new List<GuildBattleLeagueRankData>();
    /// <summary>
    /// Never left null after SetRankList: when the server sends no "my_rank",
    /// SetDefaultMyLeagueRank builds an entry from GuildInfo.Data.
    /// </summary>
    private GuildBattleLeagueRankData m_myLeagueRank;
    private List<GuildBattleMemberRankData> m_listMemberRank = new List<GuildBattleMemberRankData>();
    private List<GuildBattleLeagueRankData> m_listLeagueTopRank = new List<GuildBattleLeagueRankData>();
	/// <summary>
	/// League of the first raw entry in the last top-rank response, or 0 when the response was
	/// null, had no list or had an empty list.
	/// </summary>
	private int m_iLastSearchLeague = 0;

	/// <summary>
	/// References to open popups; ShowDetail refreshes m_popup when the record popup closes, and
	/// ForceHideBattle and ForceChangeState also act on it.
	/// </summary>
	private PopupGuildBattleCamera m_popup = null;
	private PopupGuildBattleIntroCamera m_popupIntro = null;
	private PopupGuildBattleRecordCamera m_popupRecord = null;
	private PopupGuildBattleHistoryCamera m_popupHistory = null;
	private PopupGuildBattleRuleCamera m_popupRule = null;

	public GuildBattleInfo() {
		m_iState = -1;	//Client 에서 최초 롯지롤 할때 서버 데이터 받아서부터 시작.
		// Raises ApplyChangeEvent once so listeners pick up the initial -1 state; the event starts
		// with an empty handler, so the call needs no null check.
		ApplyChangeEvent(this, null);
	}

	public bool IsIntro { get { return m_bIntro; } }

	/// <summary>
	/// Shorthands for the static guilds in GuildBattleData, used to write the score fields during
	/// parsing.
	/// </summary>
	public static Guild MyGuild { get { return GuildBattleData.m_myGuild; } }
	public static Guild RivalGuild { get { return GuildBattleData.m_rivalGuild; } }

    /// <summary>
    /// ApplyChangeEvent starts with an empty delegate and is invoked directly, while NewRewardEvent
    /// has no default handler, so every call site checks it for null first.
    /// </summary>
    public static event EventHandler ApplyChangeEvent = delegate (object a, EventArgs b) { };
    public static event EventHandler NewRewardEvent;
    /// <summary>
    /// Unity colors take 0–1 floats, so byte values go through Convert; for example 5 → 5/255 ≈
    /// 0.0196 and 211 → ≈ 0.827.
    /// </summary>
    public static Color ColorStarMyGuild = new Color(Convert(5), Convert(107), Convert(211), 1);        //#056BD3
    public static Color ColorStarRivalGuild = new Color(Convert(196), Convert(13), Convert(21), 1);		//#C40D15
    /// <summary>
    /// Each point color array pairs an opaque color with a fully transparent one.
    /// </summary>
    public static Color[] ColorMyPoint = { new Color(Convert(0), Convert(160), Convert(255), 1), new Color(0, 0, 0, 0) };          //#00A0FF
    public static Color[] ColorRivalPoint = { new Color(Convert(255), Convert(36), Convert(36), 1), new Color(0, 0, 0, 0) };       //#FF2424
    /// <summary>
    /// Text colors for league types 1 to 4, chosen by GetLeagueTextColorByType; no alpha is given,
    /// so Unity's three-argument constructor makes them opaque.
    /// </summary>
    public static Color ColorLeagueTextBronze = new Color(Convert(255), Convert(180), Convert(117));
    public static Color ColorLeagueTextSilver = new Color(Convert(210), Convert(238), Convert(250));
    public static Color ColorLeagueTextGold = new Color(Convert(252), Convert(232), Convert(117));
    public static Color ColorLeagueTextPlatinum = new Color(Convert(65), Convert(249), Convert(255));

    /// <summary>
    /// Static badge flag, set directly from "reward_exist" by JsonToData and recomputed by
    /// RefreshReservedReward from the reserved reward list.
    /// </summary>
    public static bool NewRewardExists = false;
    /// <summary>
    /// Default unit strings, overwritten by SetRankList whenever the server sends "point_unit".
    /// </summary>
    public static string UNIT_LEAGUE_RANK = "pt";
    public static string UNIT_MEMBER_RANK = "%";

    /// <summary>
    /// Maps a 0–255 channel value to Unity's 0–1 range by float division, e.g. 255 → 1.0 and 128 →
    /// ≈ 0.502.
    /// </summary>
    static float Convert(int i) { return i / 255f; }
	#region Data
	/// <summary>
	/// Partial update: only keys that are present are applied, and the event fires only when
	/// "is_apply" or "state" differs from the stored value.
	/// </summary>
	public void JsonToSimpleData(JSONObject jres) {
		bool bStateUpdate = false;
        if (jres.IsExists("guildbattle_uid"))
		{
			m_nBattleUID = jres["guildbattle_uid"].safeLong;
        }

		if (jres.IsExists("is_apply")) {
			bool bApply = jres["is_apply"].safeBool;
			if (m_bApply != bApply) bStateUpdate = true;
			m_bApply = bApply;
		}
        if (jres.IsExists("disabled_auto_apply")) {
            m_bShowDisabledAutoApply = jres["disabled_auto_apply"].safeBool;
        }
        if (jres.IsExists("guildbattle_match_left")) {
            // Phase 1 is STATE_MATCHING, so this refreshes only the matching deadline.
            AddRemainTimeOfState(1, jres["guildbattle_match_left"].safeInt);
        }
		if (jres.IsExists("state")) {
			int iState = jres["state"].safeInt;
			if (m_iState != iState) {
				bStateUpdate = true;
			}
			m_iState = iState;
        }
        if (jres.IsExists("guildbattle_uid")) {
			// The battle uid may have changed, so the intro flag is re-evaluated against the
			// stored uid, after the state in this packet has been applied.
			CheckIntro();
        }
        // Scores go into the shared static guild objects, so every popup showing totals sees them.
        if (jres.IsExists("our_score"))
            MyGuild.m_iTotalMapPoint = jres["our_score"].safeInt;
        if (jres.IsExists("target_score"))
            RivalGuild.m_iTotalMapPoint = jres["target_score"].safeInt;
        
        // Print is called after the event whether or not anything changed.
        if (bStateUpdate) ApplyChangeEvent(this, null);
		Print();
	}

	/// <summary>
	/// Updates the two apply flags without raising ApplyChangeEvent; SendRequestApply raises it
	/// after its own response.
	/// </summary>
	public void JsonToApplyData(JSONObject jres) {
        if (jres.IsExists("is_apply"))
			m_bApply = jres["is_apply"].safeBool;
        if (jres.IsExists("is_auto_apply"))
			m_bAutoApply = jres["is_auto_apply"].safeBool;
    }

    /// <summary>
    /// Unlike the other parsers it reads "our" and "target" without checking that they exist.
    /// </summary>
    public void JsonToTotalPointData(JSONObject jres) {
		MyGuild.m_iTotalMapPoint = jres["our"].safeInt;
        RivalGuild.m_iTotalMapPoint = jres["target"].safeInt;
        if (D.L) Debug.LogError("JsonToTotalPointData our = " + MyGuild.m_iTotalMapPoint + ", rival = " + RivalGuild.m_iTotalMapPoint);
    }

    /// <summary>
    /// Full snapshot; every field is overwritten, and state, apply and auto-apply changes are
    /// gathered into one ApplyChangeEvent.
    /// </summary>
    public void JsonToData(JSONObject jres) {
		bool bStateUpdate = false;
		m_serverData = jres;

		//마지막결과 먼저 파싱. (팝업출력 타이밍이 결과 처리보다 우선이여서 파싱 하나만 체크함.)
		if (jres.IsExists("result_info")) {
			GuildBattleData.LastResult.JsonToData(jres);
		}
		else {
			GuildBattleData.LastResultData = null;
		}

		// m_iState and m_iStateForUI are reset together here, which undoes any phase that
		// ForceChangeState set locally.
		int iState = jres["state"].safeInt;
        if (m_iState != iState) {
			bStateUpdate = true;
		}
		m_iState = iState;
		m_iStateForUI = m_iState;
		m_bMatching = (m_iState == STATE_MATCHING) ? true : false;

		bool bApply = jres["is_apply"].safeBool;
		if (m_bApply != bApply) bStateUpdate = true;
		m_bApply = bApply;

        // The battle type comes from the "league_change" field.
        m_iBattleType = jres["league_change"].safeInt;
		m_nBattleUID = jres["guildbattle_uid"].safeLong;

		// Example: match_left 120 and end_left 3720 give a begin two minutes ahead of the device
		// clock and an end about an hour and two minutes ahead, as produced by
		// UnityUtil.GetLeftTimeDate.
		m_dateBattleBegin = UnityUtil.GetLeftTimeDate(jres["guildbattle_match_left"].safeInt);
		m_dateBattleEnd = UnityUtil.GetLeftTimeDate(jres["guildbattle_end_left"].safeInt);

		// Each phase key holds the deadline at which that phase ends: apply ends at battle begin,
		// matching ends at match, running ends at end, waiting ends at result, and NEXT_MATCHING
		// covers the next match.
		AddRemainTimeOfState(GuildBattleInfo.STATE_APPLY_NOW, jres["guildbattle_begin_left"].safeInt);
		AddRemainTimeOfState(GuildBattleInfo.STATE_MATCHING, jres["guildbattle_match_left"].safeInt);
		AddRemainTimeOfState(GuildBattleInfo.STATE_RUNNING, jres["guildbattle_end_left"].safeInt);
		AddRemainTimeOfState(GuildBattleInfo.STATE_WAITING, jres["guildbattle_result_left"].safeInt);
		AddRemainTimeOfState(GuildBattleInfo.NEXT_MATCHING, jres["guildbattle_next_match_left"].safeInt);

		bool bAutoApply = jres["is_auto_apply"].safeBool;
		if (m_bAutoApply != bAutoApply) bStateUpdate = true;
		m_bAutoApply = bAutoApply;
        m_bShowDisabledAutoApply = jres["disabled_auto_apply"].safeBool;	//최초 Lobby 입장 때 노티 팝업용 값.

		// My guild is copied from the local GuildInfo.Data rather than from the response; the
		// rival, member and map record data come from the JSON.
		GuildBattleData.SetMyGuild(GuildInfo.Data);
		GuildBattleData.SetRivalGuild(jres["target_guild_info"]);
		GuildBattleData.SetTitleMemberInfo(jres);
		GuildBattleData.WorldMapDetailRecord.JsonToData(jres);

        // NewRewardEvent fires on every full sync, even when the flag did not change.
        NewRewardExists = jres["reward_exist"].safeBool;
		if (bStateUpdate) ApplyChangeEvent(this, null);
        if (NewRewardEvent != null) NewRewardEvent(this, null);

        // Runs last so the intro decision uses the state and uid just parsed.
        CheckIntro();
	}

	/// <summary>
	/// Same result handling as the start of JsonToData, for responses that carry only the last
	/// result; a null argument leaves LastResultData as it is.
	/// </summary>
	public void JsonToLastResult(JSONObject jres) {
		if (jres == null) return;
		if (jres.IsExists("result_info")) {
			GuildBattleData.LastResult.JsonToData(jres);
		} else {
			GuildBattleData.LastResultData = null;
		}
	}

	/// <summary>
	/// Moves only the UI phase; m_iState keeps the server value until the next sync.
	/// </summary>
	public void ForceChangeState(int iChangeState) {
		int iPrevState = m_iStateForUI;
		m_iStateForUI = iChangeState;

		// m_iStateForUI has already been assigned, so an unchanged phase skips all side effects.
		if (m_iStateForUI == iPrevState) return;

		// Each handled step drops the deadline of the phase being left, so GetStateRemainTime for
		// it then returns Now; waiting→apply also raises the result badge, and matching→running
		// raises the exit badge.
		if (iPrevState == STATE_WAITING && iChangeState == STATE_APPLY_NOW) {
			RemoveRemainTimeOfState(iPrevState);

			GuildBattleUtil.AddNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_BATTLE_RESULT);
		}
		else if (iPrevState == STATE_APPLY_NOW && iChangeState == STATE_MATCHING) {
			RemoveRemainTimeOfState(iPrevState);
		}
		else if (iPrevState == STATE_MATCHING && iChangeState == STATE_RUNNING) {
			RemoveRemainTimeOfState(iPrevState);

			GuildBattleUtil.AddNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_BATTLE_EXIT);
		}
		else if (iPrevState == STATE_RUNNING && iChangeState == STATE_WAITING) {
			// A running→waiting step switches an open battle popup to the waiting layout at once.
			if (m_popup != null) {
				m_popup.ForceUpdateUI(PopupGuildBattleCamera.UIType.Waiting);		//인트로 닫힌 후 Loby 입장한 경우 UI 체크.
			}
			RemoveRemainTimeOfState(iPrevState);
		}
		if (D.L) Debug.LogError("ForceChangeState prev = " + iPrevState + ", curr = " + m_iStateForUI + ", m_iState = " + m_iState);
	}

	/// <summary>
	/// A missing phase returns Now, so a countdown to it reads as zero rather than failing.
	/// </summary>
	public System.DateTime GetStateRemainTime(int iState) {
		if (m_dicRemainTime.ContainsKey(iState)) {
			return m_dicRemainTime[iState];
		}
		return System.DateTime.Now;
	}

	private void AddRemainTimeOfState(int iState, int iLeftTime) {
		if (m_dicRemainTime.ContainsKey(iState)) {
			m_dicRemainTime[iState] = UnityUtil.GetLeftTimeDate(iLeftTime);
		} else {
			m_dicRemainTime.Add(iState, UnityUtil.GetLeftTimeDate(iLeftTime));
		}
	}

	private void RemoveRemainTimeOfState(int iState) {
		if (m_dicRemainTime.ContainsKey(iState)) {
			m_dicRemainTime.Remove(iState);
		}
	}

	/// <summary>
	/// Outside the running phase the intro is always off. Example: stored "1234" and current uid
	/// 1235 turn the intro on; no stored value fails TryParse, leaves 0, and any positive uid also
	/// turns it on.
	/// </summary>
	public void CheckIntro() {
		if (m_iState != STATE_RUNNING) {
			m_bIntro = false;
			return;
		}

		string strBeforeBattleUID = UserInfo.GetFirstEnter(INTRO_KEY);
		long iBeforeBattleUID = 0L;
		long.TryParse(strBeforeBattleUID, out iBeforeBattleUID);

		m_bIntro = (iBeforeBattleUID != m_nBattleUID) ? true : false;
		// The exit badge follows the intro flag, so it stays raised until the intro is shown.
		if (m_bIntro) {
			GuildBattleUtil.AddNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_BATTLE_EXIT);
		} else {
			GuildBattleUtil.RemoveNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_BATTLE_EXIT);
		}
	}
	#endregion

    #region State
    /// <summary>
    /// True when Now is past the begin time and IsFinish is false; before JsonToData runs, the
    /// default begin value is far in the past and the default end is today's midnight, so this
    /// returns false.
    /// </summary>
    public bool IsPlay() {
		bool bPlay = (System.DateTime.Now - m_dateBattleBegin).TotalSeconds > 0 ? true : false;
		bool bFinish = IsFinish();
		return (bPlay && !bFinish) ? true : false;
	}

    /// <summary>
    /// The exact end instant counts as finished, since only a positive remaining time returns
    /// false.
    /// </summary>
    public bool IsFinish() {
		double fDiff = (m_dateBattleEnd - System.DateTime.Now).TotalSeconds;
		return (fDiff > 0) ? false : true;
	}

	/// <summary>
	/// No notice inside the game scene; matching and running always give one, and the apply phase
	/// gives one only if the guild has applied.
	/// </summary>
	public bool IsShowSimpleNotice() {
		if (UnityScene.IsInGame) return false;

		if (m_iState == STATE_MATCHING || m_iState == STATE_RUNNING)
			return true;
		if (m_iState == STATE_APPLY_NOW) {
			return m_bApply;	// STATE_APPLY_NOW && APPLY 신청중 == 노티 필요, 미신청 == 노티 필요없음.
		}
		return false;
	}

	/// <summary>
	/// A null callback becomes a no-op. A refresh is requested only when the catch is flagged as a
	/// guild battle fish while the stored phase is not running; otherwise the callback gets false
	/// at once.
	/// </summary>
	public void SyncData(FishingResFish res, System.Action<bool> delUpdateAfter) {
		if (res == null) return;
		if (delUpdateAfter == null) delUpdateAfter = (b) => { };

		if (res.m_bGuildBattleFish && m_iState != GuildBattleInfo.STATE_RUNNING) {
			UpdateData(delUpdateAfter);
		} else {
			delUpdateAfter(false);
		}
	}

    public bool IsLimitLevel()
    {
        // 17 is the minimum level, and the same number is passed into the localized message in
        // ShowLimitLevel.
        if (UserInfo.Data.m_iLevel < 17)
            return true;
        return false;
    }

    public void ShowLimitLevel()
    {
        string msg = Localization.Get(LIMIT_LV_KEYWORD, 17);
        PopupCamera.InstantiateSimple(msg);
    }
    
    #endregion

    #region Popup Utility
    /// <summary>
    /// Checks run in order: no guild opens the guild create popup, low level shows the limit
    /// message, and only then is data fetched; a failed fetch opens nothing.
    /// </summary>
    public void Show(PopupDelegateClose delClose = null) {
		if (!GuildInfo.IsJoined()) {
			GuildInfo.ShowGuildPopup((b) => { }, () => { }, GuildInfo.eGUILD_SHOW_POPUP.CREATE);
        }else if (IsLimitLevel()) {
            ShowLimitLevel();
        } else {
            // Passing true asks the server to include the last result, which ShowJust's result
            // popup relies on.
            UpdateData(true, (bSuccess) => {
                if (bSuccess) {
                    ShowJust(delClose);
                }
            });
		}
	}

	/// <summary>
	/// The result popup is requested first, then exactly one of intro or battle opens, chosen by
	/// IsIntro.
	/// </summary>
	public void ShowJust(PopupDelegateClose delClose = null, System.Action delIntro = null) {
		ShowResultPopup();

		if (delIntro == null) delIntro = () => { };
		if (IsIntro) {
			ShowIntro(false, delIntro);
		} else {
			ShowBattle(delClose);
		}
	}

	public void ShowIntro(bool bShowResult, System.Action delClose) {
		if (bShowResult) {
            ShowResultPopup();
		}

		// The uid is stored and the badge cleared before the intro opens, so the intro is not
		// offered again even if the popup is closed early.
		m_bIntro = false;
		UserInfo.Instance.AppendFirstEnter(INTRO_KEY, m_nBattleUID.ToString());
		GuildBattleUtil.RemoveNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_BATTLE_EXIT);

		m_popupIntro = PopupGuildBattleIntroCamera.Instantiate();
		m_popupIntro.Show();
		// Closing the intro opens the battle popup and forwards that popup's close to delClose.
		m_popupIntro.m_delClose = () => {
			m_popup = ShowBattle(() => { delClose(); });
		};
	}

    public void ShowDisabledAutoApply() {
        // One-shot: the flag is cleared before the popup so a second call does nothing until the
        // server sets it again.
        if (!m_bShowDisabledAutoApply) return;
        m_bShowDisabledAutoApply = false;

        PopupCamera pop = PopupCamera.InstantiateSimpleTitle(
            "#PopupTitle_Notice",
            "#GuildBattleAutoApplyDisable", null);
        // When the notice is hidden the server is told it was seen; only a failure is reported,
        // and the local flag is not restored.
        pop.m_delegateHide = (_pop) => {
            FishingReqJsonAction reqJson = new FishingReqJsonAction();
            reqJson.m_jsend.SetField("name", "confirm_disabled_auto_apply");
            PhpManager.Instance.SendRequest(reqJson, (res) => {
                if (res.IsReturnFail) {
                    PopupCamera.ShowProtocolErrorMsg(res);
                }
            });
        };
    }

	/// <summary>
	/// Builds the battle popup for the server phase in m_iState, not m_iStateForUI; any other phase
	/// logs and falls back to the Apply layout.
	/// </summary>
	private PopupGuildBattleCamera ShowBattle(PopupDelegateClose delClose = null) {
		GuildBattleUtil.RemoveNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_BATTLE_EXIT);

		m_popup = PopupGuildBattleCamera.Instantiate();
		PopupGuildBattleCamera.UIType eType = PopupGuildBattleCamera.UIType.Apply;
		if (m_iState == GuildBattleInfo.STATE_APPLY_NOW || m_iState == GuildBattleInfo.STATE_MATCHING) {
			eType = PopupGuildBattleCamera.UIType.Apply;
		} else if (m_iState == GuildBattleInfo.STATE_RUNNING) {
			eType = PopupGuildBattleCamera.UIType.Running;
		} else if (m_iState == GuildBattleInfo.STATE_WAITING) {
			eType = PopupGuildBattleCamera.UIType.Waiting;
		} else {
			if (D.L) Debug.LogError("State error = " + m_iState);
		}

		// Updates the guild's league from the last result before the popup reads it.
		UpdateMyLeague();

		// The first battle popup also opens the rules once; ShowRule(false) stores the flag that
		// stops it later.
		if (UserInfo.GetFirstEnter(AUTO_POPUP_RULE_KEY) == null) {
			ShowRule(false);
		}

		m_popup.Init(eType);
		m_popup.Show();
		// Closing the battle popup discards LastResultData, so the result and reward popups will
		// not show again for it.
		m_popup.m_delClose = () => {
			GuildBattleData.LastResultData = null;
			if (delClose != null) delClose();
		};
		return m_popup;
	}

	public void ForceHideBattle() {
		if (m_popup != null) {
			m_popup.Hide();
		}
	}

	/// <summary>
	/// Copies the new league from the last result into the local guild; with no result it leaves
	/// the league unchanged.
	/// </summary>
	private void UpdateMyLeague() {
		if (GuildBattleData.LastResultData != null) {
			GuildInfo.Data.m_iLeague = GuildBattleData.LastResultData.m_iNowLeague;
		}
	}

	/// <summary>
	/// The result badge is cleared first in every case. The popup is skipped when there is no
	/// result, the uid is not positive, or the uid equals the one saved in
	/// "last_show_guildbattle_uid".
	/// </summary>
	public void ShowResultPopup() {
		GuildBattleUtil.RemoveNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_BATTLE_RESULT);

		if (GuildBattleData.LastResultData == null) {
			return;
		}

		if (GuildBattleData.LastResultData.m_nBattleUID <= 0) {
			return;
		}

		// The saved uid is written only by SaveLastBattleUID after the server confirms, not here,
		// so the popup keeps showing until that confirm succeeds.
		System.Int64 iLastBattleUID = UnityUtil.GetLongFromFile("last_show_guildbattle_uid");
		if (iLastBattleUID == GuildBattleData.LastResultData.m_nBattleUID) {
			return;
		}

		// Win opens the win popup and Lose or None opens the lose popup; any other result opens
		// neither but still goes on to the league check.
		GuildBattleData.GBResult eResult = GuildBattleData.GBResult.Unknown;
		if (GuildBattleData.LastResultData.m_eResult == GuildBattleData.GBResult.Win) {
			eResult = GuildBattleData.GBResult.Win;

			PopupGuildBattleWinCamera pop = PopupGuildBattleWinCamera.Instantiate();
			pop.Init(eResult);
			pop.Show();
			pop.m_delegateClose = () => {
			};
		}
		else if (GuildBattleData.LastResultData.m_eResult == GuildBattleData.GBResult.Lose || GuildBattleData.LastResultData.m_eResult == GuildBattleData.GBResult.None) {
			PopupGuildBattleLoseCamera pop = PopupGuildBattleLoseCamera.Instantiate();
			pop.Init();
			pop.Show();
			pop.m_delegateClose = () => {
			};
		}

		CheckLeagueChange();
	}

	/// <summary>
	/// Without a result it goes straight to the reward check, which then finds nothing to show.
	/// </summary>
	private void CheckLeagueChange() {
        if (GuildBattleData.LastResultData == null) {
            ShowReward(false);
            return;
        }

        // Example: old league 2 and new league 3 open the promotion popup; equal or lower leagues
        // skip it, and the reward check follows in every case.
        if (GuildBattleData.LastResultData.m_iNowLeague > GuildBattleData.LastResultData.m_iOldLeague) {		//지역 승급.
			PopupGuildBattleWinCamera pop = PopupGuildBattleWinCamera.Instantiate();
			pop.Init(GuildBattleData.GBResult.Promotion);
			pop.Show();
			pop.m_delegateClose = () => {
			};
		}

        ShowReward(false);
	}

	/// <summary>
	/// Asks the server to confirm the shown result and saves its uid to file only on success, which
	/// is what ShowResultPopup checks later.
	/// </summary>
	public void SaveLastBattleUID() {
		if (GuildBattleData.LastResultData == null) return;
		if (GuildBattleData.LastResultData.m_nBattleUID <= 0) {
			return;
		}

		long nBattleUID = GuildBattleData.LastResultData.m_nBattleUID;
		FishingReqEventKeyExchange req = new FishingReqEventKeyExchange();
		req.m_strOldEventID = nBattleUID.ToString();
		req.m_strAction = "guildbattle_confirm_result";

		PhpManager.Instance.SendRequest(req, (res) => {
			if (!res.IsReturnFail) {
				UnityUtil.SetLongFromFile("last_show_guildbattle_uid", nBattleUID);
			}
		});
	}

	public void UpdateData(System.Action<bool> delRes) {
        UpdateData(false, delRes);
    }

    /// <summary>
    /// Members whose grade is at or below GuildInfo.GRADE_REQ skip the request and get success at
    /// once.
    /// </summary>
    public void UpdateData(bool bReqResult, System.Action<bool> delRes) {
        if (GuildInfo.GetMyMemberGrade() <= GuildInfo.GRADE_REQ) {
            delRes(true);
            return;
        }

        FishingReqGuildBattleUpdate req = new FishingReqGuildBattleUpdate();
        req.m_bReqResult = bReqResult;

        // Wrapper through which every result of this update reaches the caller.
        System.Action<bool> delResReward = (bSuccess) => {
            delRes(bSuccess);
        };

        // The loading overlay shows only outside the game scene, while input is locked in both
        // cases; the response undoes both in the same way.
        bool is_show_loading = !UnityScene.IsInGame;
        if (is_show_loading)
        {
            PluginManager.Instance.ShowLoading();
        }
        
        UIManager.SafeLockInput();
        PhpManager.Instance.SendRequest(req, (res) => {
            if (is_show_loading)
            {
                PluginManager.Instance.HideLoading();
            }
            UIManager.SafeUnlockInput();

            if (res.IsReturnFail) {
                PopupCamera.ShowProtocolErrorMsg(res);
                delResReward(false);
                return;
            }
            // When a last result exists a reward list request follows, and the caller gets true
            // after it whether or not that second request failed.
            if (GuildBattleData.LastResultData != null) {
                FishingReqGuildBattleRewardList2 req2 = new FishingReqGuildBattleRewardList2();
                req2.m_nBattleUID = m_nBattleUID;
                req2.m_iLeague = GuildBattleData.m_myGuild.m_iLeague;

                PluginManager.Instance.ShowLoading();
                UIManager.SafeLockInput();
                PhpManager.Instance.SendRequest(req2, (res2) => {
                    PluginManager.Instance.HideLoading();
                    UIManager.SafeUnlockInput();

                    delResReward(true);
                });
            } else {
                delResReward(true);
            }

			// Print runs after the callbacks have been invoked.
			Print();
		});
	}

	/// <summary>
	/// The apply flags are not set from this response here; the messages below read
	/// GuildInfo.Battle as it stands when the response arrives.
	/// </summary>
	public void SendRequestApply(bool bApply, bool bAutoApplyAction, System.Action delUpdateUI) {
		FishingReqGuildBattleApply req = new FishingReqGuildBattleApply();
		req.m_nBattleUID = m_nBattleUID;
		req.m_bApply = bApply;
		req.m_bAutoApplyAction = bAutoApplyAction;

		PluginManager.Instance.ShowLoading();
		UIManager.SafeLockInput();
		PhpManager.Instance.SendRequest(req, (res) => {
			PluginManager.Instance.HideLoading();
			UIManager.SafeUnlockInput();
			// After the loading overlay closes, input stays blocked for half a second more.
			PluginManager.LockInputTimer(0.5f);

			if (res.IsReturnFail) {
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}

			string strMsg = string.Empty;
			// An auto-apply action always shows a notice, on or off; a plain action shows one only
			// when the guild is now applied.
			if (bAutoApplyAction) {
				if (GuildInfo.Battle.m_bAutoApply) strMsg = "#GuildBattleAutoApplyOK";
				else strMsg = "#GuildBattleAutoApplyCancel";
				PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", strMsg, null);
			}
			else if (GuildInfo.Battle.m_bApply) {
				strMsg = "#GuildBattleApplyComplete";
				PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", strMsg, null);
			}

			// The UI callback runs before ApplyChangeEvent, and neither runs after a failed
			// request.
			delUpdateUI();
			ApplyChangeEvent(this, null);
		});
	}

	/// <summary>
	/// With bReqUpdate false it opens the record popup from cached data; otherwise it first fetches
	/// records for the map ids derived from the world map id.
	/// </summary>
	public void ShowDetail(string strWorldMapId, bool bReqUpdate = true) {
		if (!bReqUpdate) {
			m_popupRecord = PopupGuildBattleRecordCamera.Instantiate();
			m_popupRecord.Init(strWorldMapId);
			m_popupRecord.Show(() => {
				m_popup.Refresh();
			});
		} else {

			// Joins the ids with commas and no trailing comma, e.g. ["a","b","c"] gives "a,b,c".
			List<string> listLeagueStageMapIds = MakeMapIdByWorldMapId(strWorldMapId);
			string strMapIds = string.Empty;
			for (int ii = 0; ii < listLeagueStageMapIds.Count; ii++) {
				strMapIds += listLeagueStageMapIds[ii];
				if (ii < listLeagueStageMapIds.Count - 1) {
					strMapIds += ",";
				}
			}
			// The record popup opens even when the request failed, using whatever record data is
			// already held.
			UpdateMapRecord(strMapIds, (bSuccess) => {
				m_popupRecord = PopupGuildBattleRecordCamera.Instantiate();
				m_popupRecord.Init(strWorldMapId);
				m_popupRecord.Show(() => {
					m_popup.Refresh();
				});
			});
		}
	}

	/// <summary>
	/// On success the callback runs before the debug print.
	/// </summary>
	public void UpdateMapRecord(string strMapIDS, System.Action<bool> delRes) {
		FishingReqGuildBattleMapRecord req = new FishingReqGuildBattleMapRecord();
		req.m_nBattleUID = m_nBattleUID;
		req.m_strMapIDS = strMapIDS;

		PluginManager.Instance.ShowLoading();
		UIManager.SafeLockInput();
		PhpManager.Instance.SendRequest(req, (res) => {
			PluginManager.Instance.HideLoading();
			UIManager.SafeUnlockInput();

			if (res.IsReturnFail) {
				PopupCamera.ShowProtocolErrorMsg(res);
				delRes(false);
				return;
			}
			delRes(true);
			PrintWorldMapDetailInfo();
		});
	}

	public void ShowHistory() {
		// Returns at once while a history popup reference is still held.
		if (m_popupHistory != null) return;

		FishingReqGuildBattleHistory req = new FishingReqGuildBattleHistory();
		PluginManager.Instance.ShowLoading();
		UIManager.SafeLockInput();
		PhpManager.Instance.SendRequest(req, (res) => {
			PluginManager.Instance.HideLoading();
			UIManager.SafeUnlockInput();

			if (res.IsReturnFail) {
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}

			PrintHistoryInfo();

			m_popupHistory = PopupGuildBattleHistoryCamera.Instantiate();
			m_popupHistory.Init();
			m_popupHistory.Show();
		});
	}

	/// <summary>
	/// The popup instance is created once and reused. bForceShow picks ShowNow; otherwise Show is
	/// used.
	/// </summary>
	public void ShowRule(bool bForceShow = true) {
		if (m_popupRule == null) {
			m_popupRule = PopupGuildBattleRuleCamera.Instantiate();
		}

		if (UserInfo.GetFirstEnter(AUTO_POPUP_RULE_KEY) == null) {
			UserInfo.Instance.AppendFirstEnter(AUTO_POPUP_RULE_KEY, "true");
		}

		m_popupRule.Init();
		if (bForceShow) {
			m_popupRule.ShowNow();
		} else {
			m_popupRule.Show();
		}
	}

    /// <summary>
    /// With bSend the reward list is fetched first. Without it a popup opens only when member
    /// reward data exists and the last result has a reward; otherwise the guard is released at
    /// once.
    /// </summary>
    public void ShowReward(bool bSend = true) {
        if (m_bShowRewardPopup) return;
        m_bShowRewardPopup = true;

        if (bSend) {
            PluginManager.Instance.ShowLoading();
            UIManager.SafeLockInput();

            FishingReqGuildBattleRewardList2 req = new FishingReqGuildBattleRewardList2();
            req.m_nBattleUID = m_nBattleUID;
            req.m_iLeague = GuildBattleData.m_myGuild.m_iLeague;

            PhpManager.Instance.SendRequest(req, (res) => {
                PluginManager.Instance.HideLoading();
                UIManager.SafeUnlockInput();

                if (res.IsReturnFail) {
                    PopupCamera.ShowProtocolErrorMsg(res);
                    m_bShowRewardPopup = false;
                    return;
                }

                PopupGuildBattleRewardCamera pop = PopupGuildBattleRewardCamera.Instantiate();
                // Closing the reward popup frees the guard and drops LastResultData.
                pop.m_delegateClose = () => {
                    m_bShowRewardPopup = false;
                    GuildBattleData.LastResultData = null;
                };
                
                pop.ShowNow();
            });
        } else if (m_memberReward != null && GuildBattleData.LastResultData != null && GuildBattleData.LastResultData.m_bHasReward) {
            PopupGuildBattleRewardCamera pop = PopupGuildBattleRewardCamera.Instantiate();
            pop.m_delegateClose = () => {
                m_bShowRewardPopup = false;
                GuildBattleData.LastResultData = null;
            };
            pop.Show();
        } else {
            m_bShowRewardPopup = false;
        }
    }

    /// <summary>
    /// Everything is cleared before parsing, so a null argument leaves all reward data empty.
    /// </summary>
    public void SetRewardList(JSONObject jresReward) {
        m_memberReward = null;
        foreach (KeyValuePair<int, List<FishingItem>> pair in m_dicWinReward) {
            pair.Value.Clear();
        }
        m_dicWinReward.Clear();
        foreach (KeyValuePair<int, List<FishingItem>> pair in m_dicDrawReward) {
            pair.Value.Clear();
        }
        m_dicDrawReward.Clear();
        foreach (KeyValuePair<int, List<FishingItem>> pair in m_dicLoseReward) {
            pair.Value.Clear();
        }
        m_dicLoseReward.Clear();
        m_listReservedReward.Clear();

        if (jresReward == null) return;

        const string KEY_MEMBER_REWARD = "member_reward_list";
        if (jresReward.IsExists(KEY_MEMBER_REWARD)) {
            JSONObject jsonMemberReward = jresReward[KEY_MEMBER_REWARD];
            // Member count defaults to 1 when the field is missing and is passed into each member
            // reward entry.
            int memberCount = 1;
            if (jsonMemberReward.IsExists("member_count")) {
                memberCount = jsonMemberReward["member_count"].safeInt;
            }

            if (jsonMemberReward.IsExists("list")) {
                // Each entry replaces the one before, so only the last entry in the list is kept.
                foreach (JSONObject jsonReward in jsonMemberReward["list"].list) {
                    GuildBattleRewardData data = new GuildBattleRewardData(jsonReward, memberCount);
                    m_memberReward = data;
                }
            }
        }

        const string KEY_WIN_LOSE_REWARD = "win_lose_reward_list";
        if (jresReward.IsExists(KEY_WIN_LOSE_REWARD)) {
            foreach (JSONObject jsonRewardByLeague in jresReward[KEY_WIN_LOSE_REWARD].list) {
                List<FishingItem> winRewardList = new List<FishingItem>();
                List<FishingItem> drawRewardList = new List<FishingItem>();
                List<FishingItem> loseRewardList = new List<FishingItem>();

                int league = jsonRewardByLeague["league"].safeInt;

                // Each league entry must carry all three item lists; each item keeps only its id
                // and count.
                foreach (JSONObject jsonReward in jsonRewardByLeague["win_item_list"].list) {
                    FishingItem item = new FishingItem();
                    item.m_strItemID = jsonReward["id"].safeStr;
                    item.m_iCount = jsonReward["count"].safeInt;
                    winRewardList.Add(item);
                }
                foreach (JSONObject jsonReward in jsonRewardByLeague["draw_item_list"].list) {
                    FishingItem item = new FishingItem();
                    item.m_strItemID = jsonReward["id"].safeStr;
                    item.m_iCount = jsonReward["count"].safeInt;
                    drawRewardList.Add(item);
                }
                foreach (JSONObject jsonReward in jsonRewardByLeague["lose_item_list"].list) {
                    FishingItem item = new FishingItem();
                    item.m_strItemID = jsonReward["id"].safeStr;
                    item.m_iCount = jsonReward["count"].safeInt;
                    loseRewardList.Add(item);
                }

                // Each league may appear once per response, since Dictionary.Add throws on a
                // repeated key.
                m_dicWinReward.Add(league, winRewardList);
                m_dicDrawReward.Add(league, drawRewardList);
                m_dicLoseReward.Add(league, loseRewardList);
            }
        }

        const string KEY_PAST_REWARD = "my_reward_list";
        if (jresReward.IsExists(KEY_PAST_REWARD)) {
            foreach (JSONObject jsonReward in jresReward[KEY_PAST_REWARD].list) {
                GuildBattleReservedRewardItemData itemData = new GuildBattleReservedRewardItemData(jsonReward);
                // Entries below the thresholds are dropped before the badge is recomputed.
                if (itemData.m_listMemberReward.Count >= 2 && itemData.m_listWinLoseReward.Count >= 5) {
                    m_listReservedReward.Add(itemData);
                }
            }
            RefreshReservedReward();
        }
    }

    /// <summary>
    /// A reward counts as new if either its member part or its win/lose part is not taken; the
    /// event fires only when the static flag actually changes.
    /// </summary>
    public void RefreshReservedReward() {
        bool newRewardExists = false;
        foreach (GuildBattleReservedRewardItemData rewardData in m_listReservedReward) {
            if (!rewardData.m_bTakenMemberReward || !rewardData.m_bTakenWinLoseReward) {
                newRewardExists = true;
                break;
            }
        }

        if (D.L) Debug.LogError("NewRewardExists: " + NewRewardExists + ", isNew: " + newRewardExists);
        if (NewRewardExists != newRewardExists) {
            NewRewardExists = newRewardExists;
            if (NewRewardEvent != null) NewRewardEvent(this, null);
        }
    }

    public GuildBattleRewardData GetMemberReward() {
        return m_memberReward;
    }

    /// <summary>
    /// All three getters return null for a league that has no entry.
    /// </summary>
    public List<FishingItem> GetWinReward(int league) {
        if (m_dicWinReward.ContainsKey(league)) {
            return m_dicWinReward[league];
        }
        return null;
    }
    public List<FishingItem> GetDrawReward(int league) {
        if (m_dicDrawReward.ContainsKey(league)) {
            return m_dicDrawReward[league];
        }
        return null;
    }
    public List<FishingItem> GetLoseReward(int league) {
        if (m_dicLoseReward.ContainsKey(league)) {
            return m_dicLoseReward[league];
        }
        return null;
    }
    public List<GuildBattleReservedRewardItemData> GetReservedReward() {
        return m_listReservedReward;
    }

    /// <summary>
    /// Opens the rank popup only after the rank request succeeds; a failure releases the guard so
    /// the user can retry.
    /// </summary>
    public void ShowRank() {
        if (m_bShowRankPopup) return;
        m_bShowRankPopup = true;

        PluginManager.Instance.ShowLoading();
        UIManager.SafeLockInput();

        FishingReqGuildBattleRankList req = new FishingReqGuildBattleRankList();
        req.m_nBattleUID = m_nBattleUID;
        req.m_iLeague = GuildBattleData.m_myGuild.m_iLeague;

        PhpManager.Instance.SendRequest(req, (res) => {
            PluginManager.Instance.HideLoading();
            UIManager.SafeUnlockInput();

            if (res.IsReturnFail) {
                PopupCamera.ShowProtocolErrorMsg(res);
                m_bShowRankPopup = false;
                return;
            }

            PopupGuildBattleRankCamera pop = PopupGuildBattleRankCamera.Instantiate();
            pop.m_delegateClose = () => {
                m_bShowRankPopup = false;
            };
            pop.Show();
        });
    }

    /// <summary>
    /// Rebuilds the league and member ranking lists; with a null argument both lists stay empty and
    /// m_myLeagueRank keeps its previous value.
    /// </summary>
    public void SetRankList(JSONObject jresRank) {
        m_listLeagueRank.Clear();
        m_listMemberRank.Clear();
        if (jresRank == null) return;

        string key;
        key = "league_rank_list";
        if (jresRank.IsExists(key)) {
            JSONObject jsonLeagueRank = jresRank[key];

            if (jsonLeagueRank.IsExists("rank_list")) {
                foreach (JSONObject jsonRank in jsonLeagueRank["rank_list"].list) {
                    GuildBattleLeagueRankData rank = new GuildBattleLeagueRankData(jsonRank);
                    m_listLeagueRank.Add(rank);
                }
                // Sorted in ascending rank order, so rank 1 comes first.
                m_listLeagueRank.Sort((x, y) => { return x.m_iRank.CompareTo(y.m_iRank); });
            }

            key = "my_rank";
            if (jsonLeagueRank.IsExists(key)) {
                m_myLeagueRank = new GuildBattleLeagueRankData(jsonLeagueRank[key]);
            } else {
                // Without "my_rank", or without a league section at all, a local placeholder entry
                // is built instead.
                SetDefaultMyLeagueRank();
            }

            if (jsonLeagueRank.IsExists("point_unit")) {
                UNIT_LEAGUE_RANK = jsonLeagueRank["point_unit"].safeStr;
            }
            if (jsonLeagueRank.IsExists("league")) {
                m_iRankLeague = jsonLeagueRank["league"].safeInt;
            }
            if (jsonLeagueRank.IsExists("group")) {
                m_iGroupLeague = jsonLeagueRank["group"].safeInt;
            }
        } else {
            SetDefaultMyLeagueRank();
        }

        key = "member_rank_list";
        if (jresRank.IsExists(key)) {
            JSONObject jsonMemberRank = jresRank[key];

            if (jsonMemberRank.IsExists("rank_list")) {
                foreach (JSONObject jsonRank in jsonMemberRank["rank_list"].list) {
                    GuildBattleMemberRankData rank = new GuildBattleMemberRankData(jsonRank);
                    m_listMemberRank.Add(rank);
                }
                m_listMemberRank.Sort((x, y) => { return x.m_iRank.CompareTo(y.m_iRank); });
            }
            // Guild members missing from the server list are appended after the sorted entries, so
            // they appear at the end.
            if (GuildInfo.Data != null) {
                foreach (FishingGuildMember member in GuildInfo.Data.m_listMember) {
                    // Skipped: grades below GRADE_NORMAL, members with no hub id or a zero hub
                    // uid, and members already in the list.
                    if (member.m_iGrade < GuildInfo.GRADE_NORMAL) continue;
                    if (string.IsNullOrEmpty(member.m_strHubID)) continue;
                    if (member.m_nHubUID == 0) continue;

                    GuildBattleMemberRankData memberRank = m_listMemberRank.Find((obj) => { return obj.m_nHubUID == member.m_nHubUID; });
                    if (memberRank != null) continue;

                    GuildBattleMemberRankData newRank = new GuildBattleMemberRankData(member);
                    // For the local user the level comes from UserInfo, not from the guild member
                    // entry.
                    if (member.m_nHubUID == UserInfo.HubUID) {
                        newRank.m_iLevel = UserInfo.Data.m_iLevel;
                    }
                    m_listMemberRank.Add(newRank);
                }
            }
            if (jsonMemberRank.IsExists("point_unit")) {
                UNIT_MEMBER_RANK = jsonMemberRank["point_unit"].safeStr;
            }
        } else if (GuildInfo.Data != null) {
            foreach (FishingGuildMember member in GuildInfo.Data.m_listMember) {
                if (member.m_iGrade < GuildInfo.GRADE_NORMAL) continue;
                if (string.IsNullOrEmpty(member.m_strHubID)) continue;
                if (member.m_nHubUID == 0) continue;

                GuildBattleMemberRankData memberRank = m_listMemberRank.Find((obj) => {
                    return obj.m_nHubUID == member.m_nHubUID;
                });
                if (memberRank != null) continue;

                GuildBattleMemberRankData newRank = new GuildBattleMemberRankData(member);
                if (member.m_nHubUID == UserInfo.HubUID) {
                    newRank.m_iLevel = UserInfo.Data.m_iLevel;
                }
                m_listMemberRank.Add(newRank);
            }
        }
    }

    /// <summary>
    /// Built from a null JSON entry and filled from the local guild when it is known; the battle
    /// point is set to "400".
    /// </summary>
    private void SetDefaultMyLeagueRank() {
        m_myLeagueRank = new GuildBattleLeagueRankData(null);
        if (GuildInfo.Data != null) {
            m_myLeagueRank.m_nGuildUID = GuildInfo.Data.m_nGuildUID;
            m_myLeagueRank.m_strGuildName = GuildInfo.Data.m_strName;
            m_myLeagueRank.m_strEmblem = GuildInfo.Data.m_strIcon;
            m_myLeagueRank.m_iGuildLevel = GuildInfo.Data.m_iLevel;
        }
        m_myLeagueRank.m_strBattlePoint = "400";
    }

    public int GetRankingLeague() {
        return m_iRankLeague;
    }
    public int GetLeagueGroup() {
        return m_iGroupLeague;
    }
    public List<GuildBattleLeagueRankData> GetLeagueRankList() {
        return m_listLeagueRank;
    }
    public GuildBattleLeagueRankData GetMyGuildLeagueRank() {
        return m_myLeagueRank;
    }
    public List<GuildBattleMemberRankData> GetMemberRankList() {
        return m_listMemberRank;
    }

    /// <summary>
    /// Resets both the list and the last searched league before parsing.
    /// </summary>
    public void SetLeagueTopRankList(JSONObject jresRank) {
        m_listLeagueTopRank.Clear();
        m_iLastSearchLeague = 0;
        if (jresRank == null) return;

        string key;
        key = "guildbattle_league_rank_list";
        if (jresRank.IsExists(key)) {
            foreach (JSONObject jsonRank in jresRank[key].list) {
                GuildBattleLeagueRankData rank = new GuildBattleLeagueRankData(jsonRank);
                m_listLeagueTopRank.Add(rank);
            }
            m_listLeagueTopRank.Sort((x, y) => { return x.m_iRank.CompareTo(y.m_iRank); });
			// The league comes from the first raw JSON entry, not from the first entry after
			// sorting.
			if (jresRank[key].list.Count > 0) {
				m_iLastSearchLeague = jresRank[key].list[0]["league"].safeInt;
			}
        }
    }
	public int GetLastSearchLeague() {
		return m_iLastSearchLeague;
	}

    public List<GuildBattleLeagueRankData> GetLeagueTopRankList() {
        return m_listLeagueTopRank;
    }

    /// <summary>
    /// Unknown ids fall back to the default league data; if that is also null the type stays 0,
    /// which gives white.
    /// </summary>
    public static Color GetLeagueTextColorByID(int id) {
        LeagueData leagueData = GameData.GetLeagueData(id);
        if (leagueData == null) {
            leagueData = GameData.GetLeagueDataDefault();
        }
        int iType = 0;
        if (leagueData != null) {
            iType = leagueData.m_iType;
        }
        return GetLeagueTextColorByType(iType);
    }
    /// <summary>
    /// Types 1 to 4 map to bronze, silver, gold and platinum text colors; any other type gives
    /// white.
    /// </summary>
    public static Color GetLeagueTextColorByType(int type) {
        Color colorResult = Color.white;
        switch (type) {
            case 1:
                colorResult = ColorLeagueTextBronze;
                break;
            case 2:
                colorResult = ColorLeagueTextSilver;
                break;
            case 3:
                colorResult = ColorLeagueTextGold;
                break;
            case 4:
                colorResult = ColorLeagueTextPlatinum;
                break;
        }
        return colorResult;
    }
    #endregion

    //Util
    public static string GetNoticeMessage() {
		// Returns a message only while running and only when the remaining time matches exactly to
		// the second. Example: 0:30:00 gives the alarm, 0:30:01 gives null, and 1:00:00 gives the
		// alarm while any other time of an hour or more gives null.
		if (GuildInfo.Battle.m_iState != GuildBattleInfo.STATE_RUNNING) return null;
		TimeSpan span = GuildInfo.Battle.m_dateBattleEnd - System.DateTime.Now;

		// 1시간.
		if (span.Hours == 1 && span.Minutes == 0 && span.Seconds == 0) {
			return Localization.Get("#GuildBattleNotice_Alarm", span.Hours, span.Minutes, span.Seconds);
		}
		// 1시간 이상이면 pass.
		if (span.Hours >= 1) return null;

		// 30분, 10분, 5분, 1분, 30초, 10초
		if ((span.Minutes == 30 && span.Seconds == 0) || (span.Minutes == 10 && span.Seconds == 0) || (span.Minutes == 5 && span.Seconds == 0) ||
			(span.Minutes == 1 && span.Seconds == 0) || (span.Minutes == 0 && span.Seconds == 30) || (span.Minutes == 0 && span.Seconds == 10)) {
			return Localization.Get("#GuildBattleNotice_Alarm", span.Hours, span.Minutes, span.Seconds);
		}

		// 0시간 0분 0초.
		if (span.Minutes == 0 && span.Seconds == 0) {
            // At zero the message depends on the fishing state: at Hooking or later one finish
            // text is used, and before it the other.
            InGameProc proc = InGameProc.Instance;
            if (proc.m_eFishingState >= FISHING_STATE.Hooking) {
                return Localization.Get("#GuildBattleNotice_Finish1");
            } else {
                return Localization.Get("#GuildBattleNotice_Finish2");
            }
		}
		return null;
	}
    #region Debug Print
    /// <summary>
    /// Print and the two other Print methods have empty bodies, so calls to them have no effect.
    /// </summary>
    private void Print() {
	}

	private void PrintWorldMapDetailInfo() {
	}

	private void PrintHistoryInfo() {
	}
    #endregion
}
