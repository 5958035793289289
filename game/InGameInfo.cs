/*
 * Holds static, process-wide state for an in-game session: pause, camera zoom, jerk flags, a retry
 * counter and the selected play mode. The effective mode is worked out on every read. Contest,
 * battle, tutorial and dungeon state from other classes take priority over the mode stored by
 * SetFightingPlay. IsRetry combines the mode, the current map's fish data and the target fish's
 * flags to decide whether a retry is offered. Callers increment and reset the retry counter
 * separately.
 */
using UnityEngine;

public class InGameInfo
{
    public const int m_iBeginnerJerkingGuide = 3;
    public static string m_strMapID = null;

    public static bool m_bGamePause = false;

    public static bool m_bCamZoomIn = false;
    public static bool m_bStartJerk = false;
    public static bool m_bRodJerkTime = false;
    public static bool m_bRodJerkSuccess = false;
    public static bool m_bStunDamaged = false;
    public static int m_iRetryCnt = 0;

    /// <summary>
    /// Set only by SetFightingPlay. IsNamedMode, IsGodMode and IsNormalGameScene read this field
    /// directly, so they ignore the overrides that ePlayMode applies.
    /// </summary>
    private static INGAME_MODE m_ePlayMode = INGAME_MODE.Normal;
    public static INGAME_MODE ePlayMode
    {
        // The order of checks sets the priority. For example, a contest running while the tutorial
        // is unfinished reports Contest, not Tutorial.
        get
        {
            if (ContestInfo.IsInGameContestMode) {
                return INGAME_MODE.Contest;
            }
            if (BattleInfo.IsPlay) {
                return INGAME_MODE.Battle;
            }
            if (IsTutorialMode) {
                return INGAME_MODE.Tutorial;
            }
            if (DungeonInfo.IsPlay) {
                return INGAME_MODE.Dungeon;
            }
            return m_ePlayMode;
        }
    }
    public static void SetFightingPlay(int iFightingPlay)
    {
        // Any other value leaves the previously stored mode unchanged.
        if (iFightingPlay == (int)FIGHTINGPLAY_TYPE.NORMAL) {
            m_ePlayMode = INGAME_MODE.Normal;
        } else if (iFightingPlay == (int)FIGHTINGPLAY_TYPE.NAMEFISH) {
            m_ePlayMode = INGAME_MODE.Named;
        } else if (iFightingPlay == (int)FIGHTINGPLAY_TYPE.GOD) {
            m_ePlayMode = INGAME_MODE.God;
        }
    }
    public static bool IsDefaultMode
    {
        // Being in game in a guild area rules out default mode, even when the mode reads Normal.
        get { return (ePlayMode == INGAME_MODE.Normal && !IsTeamworkMode); }
    }

    public static bool IsContestMode
    {
        get { return ContestInfo.IsInGameContestMode; }
    }

    public static bool IsDungeonMode
    {
        get { return DungeonInfo.IsPlay; }
    }

    public static bool IsBattleMode
    {
        get { return BattleInfo.IsPlay; }
    }

    public static bool IsTutorialMode
    {
        // True for every tutorial step except InGameTutorialEnd.
        get { return UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd ? false : true; }
    }

    public static bool IsNamedMode
    {
        get { return m_ePlayMode == INGAME_MODE.Named; }
    }

    public static bool IsGodMode
    {
        get { return m_ePlayMode == INGAME_MODE.God; }
    }

    public static bool IsTeamworkMode
    {
        get
        {
            if (!UnityScene.IsInGame) {
                return false;
            }
            return MapInfo.IsGuildArea;
        }
    }

    public static bool IsNormalGameScene
    {
        get
        {
            return (m_ePlayMode == INGAME_MODE.Normal || m_ePlayMode == INGAME_MODE.Named || m_ePlayMode == INGAME_MODE.God);
        }
    }

    public static bool IsRetry()
    {
        // Battle is checked first, so it yields true even if Named or God is stored.
        if (IsBattleMode) {
            return true;
        }
        if (IsNamedMode || IsGodMode || IsDungeonMode || IsTeamworkMode) {
            return false;
        }
        // Only the first map fish whose ID matches the last result is checked, and a non-positive
        // retry price on it blocks a retry. No match, or a null map or result, falls through to
        // the checks below.
        if (MapInfo.currentMap != null && UserInfo.LastFishRes != null) {
            foreach (MapFishData fish in MapInfo.currentMap.m_fishes) {
                if (fish.m_strFishID != UserInfo.LastFishRes.m_strFishID) {
                    continue;
                }
                if (fish.m_iRetryCashPrice <= 0) {
                    return false;
                }
                break;
            }
        }
        // Server permission takes precedence over the IsFish check and every hit flag below.
        if (TargetFishInfo.m_bServerCanRetry) {
            return true;
        }
        if (!TargetFishInfo.IsFish)
        {
            if (D.L)
                UnityEngine.Debug.LogError("RETRY IsFish, return false");
            return false;
        }
        if (TargetFishInfo.m_bBossHit)
        {
            if (D.L)
                UnityEngine.Debug.LogError("RETRY m_bBossHit, return true");
            return true;
        }
        if (TargetFishInfo.m_bSpecialHit)
        {
            if (D.L)
                UnityEngine.Debug.LogError("RETRY m_bSpecialHit return true");
            return true;
        }
        if (TargetFishInfo.m_bNewHit)
        {
            if (D.L)
                UnityEngine.Debug.LogError("RETRY m_bNewHit, return true");
            return true;
        }
        return false;
    }

    public static void IncreaseRetryCnt()
    {
        // Has no upper bound; only ResetRetryCnt returns it to zero.
        m_iRetryCnt++;
    }

    public static void ResetRetryCnt()
    {
        m_iRetryCnt = 0;
    }

    public static int GetRetryCnt()
    {
        return m_iRetryCnt;
    }
}
