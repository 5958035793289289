/*
 * Static state shared across the program for the fish being fought and for the last fight's saved
 * log. FishData is looked up from the ID given to m_strFishID, and currentFish falls back to a
 * fixed ID when none is stored; map or dungeon data then fill the flee constant. Derived checks
 * (size ratio, new record, new fish, fish versus item) compare that fish with the current map and
 * the user's records. The last-fight log is built lazily on first access, saved under
 * "LAST_FIGHTING" by SaveLastFightingLog, restored by LoadLastFightingLog and removed by
 * ClearLastFightingLog.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetFishInfo
{
	/// <summary>
	/// Empty when there is no last fishing result; IsFish treats any non-empty value as an item
	/// reward rather than a fish.
	/// </summary>
	public static string m_strFishItemID
	{
		get
		{
			if (UserInfo.LastFishRes == null)
			{
				return string.Empty;
			}

			return UserInfo.LastFishRes.m_strRewardItemID;
		}
	}

	/// <summary>
	/// Falls back to the "Fi_0002_01" entry whenever no fish is stored, including after m_strFishID
	/// was set to an ID whose lookup returned null.
	/// </summary>
	public static FishData currentFish
	{
		get 
		{
			if (m_dataFish == null)
				m_dataFish = GameData.GetFish("Fi_0002_01");
			return m_dataFish;
		}
	}

	/// <summary>
	/// Write-only: the ID itself is not kept, only the FishData it resolves to, so reading it back
	/// goes through currentFish.m_strID.
	/// </summary>
	public static string m_strFishID
	{
		set
		{
			m_dataFish = GameData.GetFish(value);
		}
	}

	private static BCryptBool __bNight = new BCryptBool(true, false);
	public static bool m_bNight
	{
		get
		{
			return __bNight.val;
		}
		set
		{
			__bNight.val = value;
		}
	}
	private static BCryptFloat __fFleeDistConst = new BCryptFloat(true);
	public static float m_fFleeDistConst
	{
		get
		{
			return __fFleeDistConst.val;
		}
		set
		{
			__fFleeDistConst.val = value;
		}
	}

	/// <summary>
	/// Picks the day or night flee constant from the map entry by bNnight alone; it neither reads
	/// nor sets m_bNight.
	/// </summary>
	public static void SetMapFishData(MapFishData mapfish, bool bNnight)
	{
		if (false == bNnight)
		{
			m_fFleeDistConst	= mapfish.m_fFleeDistConst;
		}
		else
		{
			m_fFleeDistConst	= mapfish.m_fFleeDistConstNight;
		}
	}

	/// <summary>
	/// Dungeon data has a single flee constant, taken whatever the time of day.
	/// </summary>
	public static void SetDungeonFishData(DungeonFishData data)
	{
		m_fFleeDistConst = data.m_fFleeDistConst;
	}

	/// <summary>
	/// Finds the first map entry for the current fish and returns where m_fFishLength sits between
	/// its min and max sizes: min 20, max 60, length 50 gives (50 - 20) / (60 - 20) = 0.75. The
	/// result is not clamped, so lengths outside the range give values below 0 or above 1, and
	/// equal min and max make a float division by zero, giving infinity or NaN rather than an
	/// exception.
	/// </summary>
	public static float m_fSizeRatio
	{
		get
		{
			string fish_id = currentFish.m_strID;

			foreach (MapFishData mf in MapInfo.currentMap.m_fishes)
			{
				if (mf.m_strFishID != fish_id)
					continue;

				float s = m_fFishLength - mf.m_fFishMinSize;
				float d = mf.m_fFishMaxSize - mf.m_fFishMinSize;

				float r = s / d;
				return r;
			}

			// No entry for this fish on the current map: warn (only when D.L is on) and report 0,
			// the same value as a fish exactly at minimum size.
			if(D.L) Debug.LogWarning("not found fish, map=" + MapInfo.currentMap.m_strID + ", fish=" + fish_id);
			return 0;
		}
	}

	/// <summary>
	/// True when any stored record for this fish is no longer than the current length, so ties
	/// count: record 30 and current 30 gives true, record 31 gives false. With no record for the
	/// fish it returns false; that case is the one IsNewFish reports as true.
	/// </summary>
	public static bool IsNewRecord
	{
		get
		{
			FishData data = TargetFishInfo.currentFish;

			foreach (FishingRecord fr in UserInfo.Data.m_listRecord)
			{
				if (fr.m_strFishID != data.m_strID)
					continue;
				
				if (fr.m_fFishLength > TargetFishInfo.m_fFishLength)
					continue;

				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// True only when no record in m_listRecord carries the current fish's ID, which includes an
	/// empty list.
	/// </summary>
	public static bool IsNewFish
	{
		get
		{
			FishData data = TargetFishInfo.currentFish;
			foreach (FishingRecord fr in UserInfo.Data.m_listRecord)
			{
				if (fr.m_strFishID == data.m_strID)
					return false;
			}
			
			return true;
		}
	}
	
	/// <summary>
	/// An item reward returns false before the landing type is looked at; otherwise worm
	/// (IsVerticalType) or bait landing types count as a fish and every other landing type gives
	/// false.
	/// </summary>
	public static bool IsFish
	{
		get
		{
			bool bItem = (TargetFishInfo.m_strFishItemID.Length > 0) ? true: false;

			if (bItem)
			{
				return false;
			}

			bool bBaitType =  (TargetFishInfo.currentFish.m_iLandingType == (int)FishingReqTryFishing.LandingType.BaitFishingType) ? true : false;
			if (TargetFishInfo.IsVerticalType || bBaitType )
			{
				return true;
			}
			return false;
		}
	}
	
	public static bool IsVerticalType
	{
		get
		{
			if (TargetFishInfo.currentFish.m_iLandingType == (int)FishingReqTryFishing.LandingType.WormFishingType) // 지렁이일 경우
			{
				return true;
			}
			return false;
		}
	}
	
	private static BCryptFloat __fFishLength = new BCryptFloat(true, 1f);
	public static float m_fFishLength
	{
		get
		{
			return __fFishLength.val;
		}
		set
		{
			__fFishLength.val = value;
		}
	}
	private static BCryptFloat __fFishLengthForHP = new BCryptFloat(true, 1f);
	public static float m_fFishLengthForHP
	{
		get
		{
			return __fFishLengthForHP.val;
		}
		set
		{
			__fFishLengthForHP.val = value;
		}
	}
	
	private static BCryptFloat __fJumpHeightScale = new BCryptFloat(true, 1f);
	public static float m_fJumpHeightScale
	{
		get
		{
			return __fJumpHeightScale.val;
		}
		set
		{
			__fJumpHeightScale.val = value;
		}
	}
	
	private static BCryptInt __iFishExp = new BCryptInt(true);
	public static int m_iFishExp
	{
		get
		{
			return __iFishExp.val;
		}
		set
		{
			__iFishExp.val = value;
		}
	}

	private static BCryptInt __iFishExpBefore = new BCryptInt(true);
	public static int m_iFishExpBefore
	{
		get
		{
			return __iFishExpBefore.val;
		}
		set
		{
			__iFishExpBefore.val = value;
		}
	}

	private static BCryptInt __iFishPxp = new BCryptInt(true);
	public static int m_iFishPxp
	{
		get
		{
			return __iFishPxp.val;
		}
		set
		{
			__iFishPxp.val = value;
		}
	}

	private static BCryptInt __iFishPxpBefore = new BCryptInt(true);
	public static int m_iFishPxpBefore
	{
		get
		{
			return __iFishPxpBefore.val;
		}
		set
		{
			__iFishPxpBefore.val = value;
		}
	}


	private static BCryptInt __iFishGold = new BCryptInt(true);
	public static int m_iFishGold
	{
		get
		{
			return __iFishGold.val;
		}
		set
		{
			__iFishGold.val = value;
		}
	}

	private static BCryptInt __iFishGoldBefore = new BCryptInt(true);
	public static int m_iFishGoldBefore
	{
		get
		{
			return __iFishGoldBefore.val;
		}
		set
		{
			__iFishGoldBefore.val = value;
		}
	}
	
	private static BCryptInt __iFishPoint = new BCryptInt(true);
	public static int m_iFishPoint
	{
		get
		{
			return __iFishPoint.val;
		}
		set
		{
			__iFishPoint.val = value;
		}
	}

	private static BCryptInt __iFishGrade = new BCryptInt(true);
	public static int m_iFishGrade
	{
		get
		{
			return __iFishGrade.val;
		}
		set
		{
			__iFishGrade.val = value;
		}
	}

	private static BCryptFloat __fMaxDamagePerSec = new BCryptFloat(true, 0f);
	public static float m_fMaxDamagePerSec
	{
		get
		{
			return __fMaxDamagePerSec.val;
		}
		set
		{
			__fMaxDamagePerSec.val = value;
		}
	}
	
	private static BCryptFloat __fMaxDistance = new BCryptFloat(true, 0f);
	public static float m_fMaxDistance
	{
		get
		{
			return __fMaxDistance.val;
		}
		set
		{
			__fMaxDistance.val = value;
		}
	}

	private static BCryptFloat __fMaxFeverPercent = new BCryptFloat(true, 0f);
	public static float m_fMaxFeverPercent
	{
		get
		{
			return __fMaxFeverPercent.val;
		}
		set
		{
			__fMaxFeverPercent.val = value;
		}
	}

	/// <summary>
	/// These four read through to whatever instance m_statusFish holds at call time, so after
	/// ClearSeason2Status they report the new instance's values.
	/// </summary>
	public static float m_fFishCriticalAvoid
	{
		get
		{
			return m_statusFish.m_fCriticalDodge;
		}
	}

	public static float m_fFishNormalAttackAvoid
	{
		get
		{
			return m_statusFish.m_fDodge;
		}
	}

	public static float m_fFishNormalAttackPower
	{
		get
		{
			return m_statusFish.m_fAttack;
		}
	}

	public static float m_fFishNormalDefense
	{
		get
		{
			return m_statusFish.m_fDefense;
		}
	}	

	private static BCryptFloat __fHP = new BCryptFloat(true);
	public static float m_fHP
	{
		get
		{
			return __fHP.val;
		}
		set
		{
			__fHP.val = value;
		}
	}
	
	private static BCryptFloat __fCurrHP = new BCryptFloat(true);
	public static float m_fCurrHP
	{
		get
		{
			return __fCurrHP.val;
		}
		set
		{
			__fCurrHP.val = value;
		}
	}
	
	private static BCryptFloat __fPower = new BCryptFloat(true);
	public static float m_fPower
	{
		get
		{
			return __fPower.val;
		}
		set
		{
			__fPower.val = value;
		}
	}

	private static BCryptFloat __fToEquipPower = new BCryptFloat(true);
	public static float m_fToEquipPower
	{
		get
		{
			return __fToEquipPower.val;
		}
		set
		{
			__fToEquipPower.val = value;
		}
	}

	private static BCryptFloat __fEquipEfficiencyPower = new BCryptFloat(true);  
	public static float m_fEquipEfficiencyPower
	{
		get
		{
			return __fEquipEfficiencyPower.val;
		}
		set
		{
			__fEquipEfficiencyPower.val = value;
		}
	}

	private static BCryptFloat __fStamina = new BCryptFloat(true);
	public static float m_fStamina
	{
		get
		{
			return __fStamina.val;
		}
		set
		{
			__fStamina.val = value;
		}
	}
	
	private static BCryptFloat __fFightingTime = new BCryptFloat(true);
	public static float m_fFightingTime
	{
		get
		{
			return __fFightingTime.val;
		}
		set
		{
			__fFightingTime.val = value;
		}
	}
	
	// 달아나는 거리
	private static BCryptFloat __fRunAwayDist = new BCryptFloat(true);
	public static float m_fRunAwayDist
	{
		get
		{
			return __fRunAwayDist.val;
		}
		set
		{
			__fRunAwayDist.val = value;
		}
	}
	
	// 달아나는 거리
	private static BCryptFloat __fInvRunAwayDist = new BCryptFloat(true);
	public static float m_fInvRunAwayDist
	{
		get
		{
			return __fInvRunAwayDist.val;
		}
		set
		{
			__fInvRunAwayDist.val = value;
		}
	}
	
	// 현재 달아나는 거리	
	private static BCryptFloat __fRunAwayCurrDist = new BCryptFloat(true);
	public static float m_fRunAwayCurrDist
	{
		get
		{
			return __fRunAwayCurrDist.val;
		}
		set
		{
			__fRunAwayCurrDist.val = value;
		}
	}
	
	// 달아난 시간
	private static BCryptFloat __fRunAwayTime = new BCryptFloat(true);
	public static float m_fRunAwayTime
	{
		get
		{
			return __fRunAwayTime.val;
		}
		set
		{
			__fRunAwayTime.val = value;
		}
	}
	
	// 달아나는 속력
	private static BCryptFloat __fRunAwaySpeed = new BCryptFloat(true);
	public static float m_fRunAwaySpeed
	{
		get
		{
			return __fRunAwaySpeed.val;
		}
		set
		{
			__fRunAwaySpeed.val = value;
		}
	}

	private static BCryptFloat __fSpeed = new BCryptFloat(true);
	public static float m_fSpeed
	{
		get
		{
			return __fSpeed.val;
		}
		set
		{
			__fSpeed.val = value;
		}
	}

	// 끌림 엑션인지 튕기는 엑션 인지... 끌림가이드
	private static BCryptBool __bFightingTime = new BCryptBool(true);
	public static bool m_bFightingTime
	{
		get
		{
			return __bFightingTime.val;
		}
		set
		{
			__bFightingTime.val = value;
		}
	}
	
	// 가상 거리
	private static BCryptFloat __fVirtualDist = new BCryptFloat(true);
	public static float m_fVirtualDist
	{
		get
		{
			return __fVirtualDist.val;
		}
		set
		{
			__fVirtualDist.val = value;
		}
	}
	
	// 최대 가상 거리
	private static BCryptFloat __fMaxVirtualDist = new BCryptFloat(true);
	public static float m_fMaxVirtualDist
	{
		get
		{
			return __fMaxVirtualDist.val;
		}
		set
		{
			__fMaxVirtualDist.val = value;
		}
	}
	
	private static BCryptInt64 __nFishCreateTime = new BCryptInt64(true);
	public static long m_nFishCreateTime
	{
		get
		{
			return __nFishCreateTime.val;
		}
		set
		{
			__nFishCreateTime.val = value;
		}
	}

	// 피로도 관련 장비 체크 할 수 있게. 
	// 피로도 시작과 동시에 장비의 효율이 100보다 크면 true 들어 오고, 100보다 아래 이면 false 들어옴.
	private static BCryptBool __bOverEuiqPower = new BCryptBool(true);
	public static bool m_bOverEuiqPower
	{
		get
		{
			return __bOverEuiqPower.val;
		}
		set
		{
			__bOverEuiqPower.val = value;
		}
	}

	private static BCryptBool __bOverEuiqSetPower = new BCryptBool(true);
	public static bool m_bOverEuiqSetPower
	{
		get
		{
			return __bOverEuiqSetPower.val;
		}
		set
		{
			__bOverEuiqSetPower.val = value;
		}
	}

	private static BCryptBool __bMoveRight = new BCryptBool(true);
	public static bool m_bMoveRight
	{
		get
		{
			return __bMoveRight.val;
		}
		set
		{
			__bMoveRight.val = value;
		}
	}

	private static BCryptBool __bEnableZoomInJump = new BCryptBool(true);
	public static bool m_bEnableZoomInJump
	{
		get
		{
			return __bEnableZoomInJump.val;
		}
		set
		{
			__bEnableZoomInJump.val = value;
		}
	}

	private static BCryptBool __bJump = new BCryptBool(true);
	public static bool m_bJump
	{
		get
		{
			return __bJump.val;
		}
		set
		{
			__bJump.val = value;
		}
	}

	private static BCryptFloat __fJumpChance = new BCryptFloat(true);
	public static float m_fJumpChance
	{
		get
		{
			return __fJumpChance.val;
		}
		set
		{
			__fJumpChance.val = value;
		}
	}

	private static BCryptFloat __fTutJumpChance = new BCryptFloat(true);
	public static float m_fTutJumpChance
	{
		get
		{
			return __fTutJumpChance.val;
		}
		set
		{
			__fTutJumpChance.val = value;
		}
	}

	private static BCryptFloat __fJumpTimeMin = new BCryptFloat(true);
	public static float m_fJumpTimeMin
	{
		get
		{
			return __fJumpTimeMin.val;
		}
		set
		{
			__fJumpTimeMin.val = value;
		}
	}

	private static BCryptFloat __fJumpTimeMax = new BCryptFloat(true);
	public static float m_fJumpTimeMax
	{
		get
		{
			return __fJumpTimeMax.val;
		}
		set
		{
			__fJumpTimeMax.val = value;
		}
	}

	private static BCryptBool __bCountLineBreak = new BCryptBool(true);
	public static bool m_bCountLineBreak
	{
		get
		{
			return __bCountLineBreak.val;
		}
		set
		{
			__bCountLineBreak.val = value;
		}
	}

	public enum LineBreakReason
	{
		None,
		TensionLow,
		TensionHigh,
		MaxLineLength,
		StaminaLow
	}
	private static BCryptInt __iZoomInJumpChance = new BCryptInt(true);
	public static int m_iZoomInJumpChance
	{
		get
		{
			return __iZoomInJumpChance.val;
		}
		set
		{
			__iZoomInJumpChance.val = value;
		}
	}

	private static BCryptFloat __fRunTime = new BCryptFloat(true);
	public static float m_fRunTime
	{
		get
		{
			return __fRunTime.val;
		}
		set
		{
			__fRunTime.val = value;
		}
	}

	private static BCryptFloat __fHookingTime = new BCryptFloat(true);
	public static float m_fHookingTime
	{
		get
		{
			return __fHookingTime.val;
		}
		set
		{
			__fHookingTime.val = value;
		}
	}

	/// <summary>
	/// Kept as an int and cast both ways; a C# enum cast does not validate, so any stored int comes
	/// back as a FIGHTING_CYCLE_STATE even if no member has that value.
	/// </summary>
	private static BCryptInt __eCycleState = new BCryptInt(true);
	public static FIGHTING_CYCLE_STATE m_eCycleState
	{ 
		get
		{
			return (FIGHTING_CYCLE_STATE)__eCycleState.val;
		}
		set
		{
			__eCycleState.val = (int)value;
		}
	}
	
	/// <summary>
	/// These and the hit flags below are plain statics without BCrypt wrappers; neither
	/// ClearSeason2Status nor ClearLastFightingLog resets them, so they keep their values until
	/// assigned again.
	/// </summary>
	public static string m_strQuestDistFishID = string.Empty;
	public static float m_fQuestDistAddBonus = 0f;
	public static bool m_bUseGoldBooster = false;

	public static bool m_bRetry = false;
	public static bool m_bServerCanRetry = false;

	private static FishData m_dataFish;
    public static LineBreakReason LastLineBreakReason = LineBreakReason.None;

    // 진행정도 몇 퍼센트에서 어떤액션 나왔는지 체크용
    public static bool m_bBossHit = false;
    public static bool m_bBigHit = false;
    public static bool m_bNewHit = false;
    public static bool m_bNewRecordHit = false;
    public static bool m_bSpecialHit = false;
    public static bool m_bHiddenHit = false; // 뽀글뽀글 히든피쉬
    public static bool m_bGuildBattleHit = false; // 길드대전 콧노래액션 추가

	#region Season2 서비스 100분위로 평가하는 던전의 그것

	/// <summary>
	/// One instance each for user, fish and booster; ClearSeason2Status replaces them outright, so
	/// a reference a caller kept still points at the old object.
	/// </summary>
	public static Season2StatusUser m_statusUser = new Season2StatusUser();
	public static Season2StatusFish m_statusFish = new Season2StatusFish();
	public static Season2StatusBooster m_statusBooster = new Season2StatusBooster();

	public static void ClearSeason2Status()
	{
		m_statusUser = new Season2StatusUser();
		m_statusFish = new Season2StatusFish();
		m_statusBooster = new Season2StatusBooster();
	}

	/// <summary>
	/// Stamp flags and m_fCurrFightingTime are plain statics that ClearSeason2Status does not
	/// reset.
	/// </summary>
	public static bool m_bStampBoss;
	public static bool m_bStampBig;
	public static bool m_bStampSpecial;
	public static bool m_bStampNewfish;
	public static bool m_bStampNewrecord;
	public static bool m_bStampHidden;
	public static bool m_bStampSecret;
	public static bool m_bStampWild;
	
	public static float m_fCurrFightingTime;
	#endregion

	#region 경기끝으로... 클리어를 능동적으로
	/// <summary>
	/// Samples keyed by number; SetLastFightingPlayScript reads keys 1 through 60 and stops at the
	/// first missing key, so key 0, keys after a gap and keys above 60 never reach the script.
	/// </summary>
	public static System.Collections.Generic.Dictionary<int, FightingPlayLog> m_LastFightingPlayLog
		= new System.Collections.Generic.Dictionary<int, FightingPlayLog>();
	public static float m_FightingPlayTime = 0f;
	private static FishingReqLastFightingLog __LastFightingLog = null;
	/// <summary>
	/// Reading this property is enough to create a log, with encryption set up through SetCrypt
	/// before the delta-time fields are written.
	/// </summary>
	public static FishingReqLastFightingLog m_LastFightingLog
	{
		get
		{
			if (__LastFightingLog == null)
			{
				__LastFightingLog = new FishingReqLastFightingLog();
				__LastFightingLog.SetCrypt();
				// Starting values: minimum 9999 and maximum 0, so any delta time between them is
				// below the minimum and above the maximum.
				__LastFightingLog.m_fDeltaTimeMin = 9999f;
				__LastFightingLog.m_fDeltaTimeMax = 0f;
				if (D.L) Debug.Log("LastFightingLog Creeate");
			}
			return __LastFightingLog;
		}
	}

	/// <summary>
	/// Resets memory and storage together: drops the log object so the next read of
	/// m_LastFightingLog builds a fresh one, empties the samples and play time, removes the
	/// "LAST_FIGHTING" entry and saves user data.
	/// </summary>
	public static void ClearLastFightingLog()
	{
		__LastFightingLog = null;
		m_LastFightingPlayLog.Clear();
		m_FightingPlayTime = 0f;
		UserInfo.Instance.RemoveFirstEnter("LAST_FIGHTING");
		UserInfo.Save();
		if (D.L) Debug.Log("LastFightingLog Clear");
	}

	/// <summary>
	/// Restores a saved log into m_LastFightingLog, creating the object through its getter first;
	/// with no "LAST_FIGHTING" entry nothing is created or changed, and both outcomes are logged
	/// only when D.L is on.
	/// </summary>
	public static void LoadLastFightingLog()
	{
		string strFirstEnter = UserInfo.GetFirstEnter("LAST_FIGHTING");
		if (strFirstEnter != null)
		{
			JSONObject json = new JSONObject(strFirstEnter);
			m_LastFightingLog.Read(json);
			if (D.L) Debug.LogError("LoadLastFightingLog: " + strFirstEnter);
		}
		else
		{
			if (D.L) Debug.LogError("LoadLastFightingLog: nothing");
		}
	}

	/// <summary>
	/// Builds one comma-separated token per sample: the distance as written followed by the HP
	/// percent as two digits, so only the last two digits of each token are HP.
	/// </summary>
	public static void SetLastFightingPlayScript()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		for (int i = 1; i <= 60; i++)
		{
			if (m_LastFightingPlayLog.ContainsKey(i) == false)
				break;
			FightingPlayLog fpl = m_LastFightingPlayLog[i];
			int playerHPPer = fpl.hp_per;
			// HP above 99 is written as 88 and negatives as 0, keeping each HP part within two
			// digits.
			if (playerHPPer > 99) playerHPPer = 88;
			if (playerHPPer < 0) playerHPPer = 0;
			// Samples (distance 12, hp 100) and (distance 9, hp 5) give "1288,905": 100 becomes
			// 88, and 5 is padded to 05.
			if (i == 1) sb.AppendFormat("{0}{1:00}", fpl.distance, playerHPPer);
			else sb.AppendFormat(",{0}{1:00}", fpl.distance, playerHPPer);
		}
		// Overwrites any earlier script; with no key 1 the script becomes an empty string.
		m_LastFightingLog.m_strPlayScript = sb.ToString();
	}

	/// <summary>
	/// Order matters: the play script is built from the samples, so it must run before they are
	/// cleared; then the quit flag is set, the log is written to JSON, appended under
	/// "LAST_FIGHTING" and user data is saved.
	/// </summary>
	public static void SaveLastFightingLog(bool is_manual_quit)
	{
		// Checks the backing field rather than the property, so saving never creates a log that
		// was not already started.
		if (__LastFightingLog == null)
			return;

		SetLastFightingPlayScript();
		m_LastFightingPlayLog.Clear();
		JSONObject json = JSONObject.obj;
		m_LastFightingLog.m_bManualQuit = is_manual_quit;
		m_LastFightingLog.Write(json);
		string value = json.ToString();
		UserInfo.Instance.AppendFirstEnter("LAST_FIGHTING", value);
		UserInfo.Save();
		if (D.L) Debug.Log("LastFightingLog Save: " + value);
	}
	#endregion
}
