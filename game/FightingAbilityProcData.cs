/*
 * Holds the static per-fight state that the fighting code reads and updates: accumulated damage,
 * critical counts, reel input time and stamina fighting time, each kept in a BCrypt wrapper and
 * reached through a plain property over its val. Player combat stats are not stored here but read
 * from TargetFishInfo.m_statusUser on each access. ResetFightingSeason2 returns the accumulators
 * to their start values, and IsNormalAttackHit gives the hit result the fight should use.
 */
using UnityEngine;

public class FightingAbilityProcData
{
    /// <summary>
    /// Starts at 0 and is zeroed again by ResetFightingSeason2; unlike fAccumDamageAll it has a
    /// public setter and no Add helper.
    /// </summary>
    private static BCryptFloat __fAccumDamage = new BCryptFloat(true, 0f);
    public static float fAccumDamage
    {
        get { return __fAccumDamage.val; }
        set { __fAccumDamage.val = value; }
    }

    private static BCryptFloat __fStaminaFighitingTime = new BCryptFloat(true, 0f);
    public static float fStaminaFighitingTime
    {
        get { return __fStaminaFighitingTime.val; }
        set { __fStaminaFighitingTime.val = value; }
    }

    /// <summary>
    /// These four getters keep no copy: each read goes to TargetFishInfo.m_statusUser, so a change
    /// there shows up on the next read.
    /// </summary>
    public static float fPlayerStamina
    {
        get
        {
            return TargetFishInfo.m_statusUser.m_fStamina;
        }
    }

    public static float fAccuracyPercentage
    {
        get
        {
            return TargetFishInfo.m_statusUser.m_fHitRate;
        }
    }

    public static float fCriticalAbility
    {
        get
        {
            return TargetFishInfo.m_statusUser.m_fCriticalDamage;
        }
    }

    public static float fCriticalPercentage
    {
        get
        {
            return TargetFishInfo.m_statusUser.m_fCriticalChance;
        }
    }

    private static BCryptBool __bAttackHit = new BCryptBool(true);
    public static bool bAttackHit
    {
        get { return __bAttackHit.val; }
        private set { __bAttackHit.val = value; }
    }
    /// <summary>
    /// bAttackHit has a private setter, so this method is the only way outside code can record
    /// whether a normal attack hit.
    /// </summary>
    public static void SetNormalAttackHit(bool bSuccess)
    {
        bAttackHit = bSuccess;
    }

    private static BCryptFloat __fAccumCriticalDamage = new BCryptFloat(true);
    public static float fAccumCriticalDamage
    {
        get { return __fAccumCriticalDamage.val; }
        private set { __fAccumCriticalDamage.val = value; }
    }

    private static BCryptInt __iCriticalSuccessCnt = new BCryptInt(true);
    public static int iCriticalSuccessCnt
    {
        get { return __iCriticalSuccessCnt.val; }
        set { __iCriticalSuccessCnt.val = value; }
    }
    private static BCryptInt __iCriticalTryAllCnt = new BCryptInt(true);
    public static int iCriticalTryAllCnt
    {
        get { return __iCriticalTryAllCnt.val; }
        set { __iCriticalTryAllCnt.val = value; }
    }

    private static BCryptFloat __fAccumDamageAll = new BCryptFloat(true, 0f);
    public static float fAccumDamageAll
    {
        get { return __fAccumDamageAll.val; }
        set { __fAccumDamageAll.val = value; }
    }

    private static BCryptFloat __fReelInputTime = new BCryptFloat(true, 0f);
    public static float fReelInputTime
    {
        get { return __fReelInputTime.val; }
        set { __fReelInputTime.val = value; }
    }

    public static void SetStaminaFightingTime(float fTime)
    {
        fStaminaFighitingTime = fTime;
    }

    public static void AddCriticalDamageAccum(float fAdd)
    {
        fAccumCriticalDamage += fAdd;
    }

    public static void AddNormalAllDamageAccum(float fAdd)
    {
        fAccumDamageAll += fAdd;
    }

    public static void ResetFightingSeason2()
    {
        fAccumDamage = 0;
        fReelInputTime = 0;
        // Stamina fighting time restarts at 1, not 0, while every other value reset here goes to
        // zero; bAttackHit is left as it was.
        SetStaminaFightingTime(1);
        fAccumCriticalDamage = 0;
        fAccumDamageAll = 0;
        iCriticalSuccessCnt = 0;
        iCriticalTryAllCnt = 0;
    }

    /// <summary>
    /// In an in-game skill scene this is always true; otherwise the last value passed to
    /// SetNormalAttackHit decides.
    /// </summary>
    public static bool IsNormalAttackHit => (UnityScene.IsInGameSkill) ? true : bAttackHit;
}
