/*
 * Shared tuning values for fish fights and the landing presentation: the fight cycle states, stat
 * and run-away ranges, timings, per-state reeling and releasing constants, landing positions and
 * camera lift settings. The const and readonly values are fixed, while the plain static floats can
 * be changed at runtime and any change is seen by every reader. DefaultMapID and IsFreeVersion are
 * worked out on each read rather than stored.
 */
using UnityEngine;

public class FishDefData
{
    /// <summary>
    /// Invalid is -1 and the rest count up from Fighting1StepCycle at 0 to DirectionalJumpCycle at
    /// 9, giving ten usable states.
    /// </summary>
    public enum FIGHTING_CYCLE_STATE
    {
        Invalid = -1,
        Fighting1StepCycle,
        Fighting2StepCycle,
        Fighting3StepCycle,
        GroggyCycle,
        TempGroggyCycle,
        StunCycle,
        JerkingFail1Cycle,
        JerkingFail2Cycle,
        RunAwayCycle,
        DirectionalJumpCycle,
    }

    /// <summary>
    /// C# copies const values into the calling code when it is built, so changing one of these
    /// needs every user rebuilt.
    /// </summary>
    public const float fRunAwayMinDist = 20f;
    public const float fRunAwayMaxDist = 1000f;
    public const float fMinHP = 0.010f;
    public const float fMaxHP = 4879909f;
    public const float fMinPower = 1f;
    public const float fMaxPower = 10f;
    public const float fRunAwayMinSpeed = 10f;
    public const float fRunAwayMaxSpeed = 200f;
    public const float fRunAwayFixSpeed = 50f;
    public const float fRunAwayMinTime = 1f;
    public const float fRunAwayMaxTime = 100f;
    public const float fSpeed = 5f;

    public const float fSuccessWeight = 0.4f;
    public const float fRetryDeduction = 0.05f;

    public const float fBigFishLength = 5f;

    public const float fInitMass = 0.003f;
    public const float fInitDrag = 5f;

    public const float fSplashDummyTime = 0.18f;

    public const float fDecJerkHP = 5f;

    public const float fGroggyTime = 1.5f;
    public const float fStunTime = 2f;

    public const float fInvStunTime = 50f;

    public const float fSkillGroggyTime = 1.5f;

    // Reeling
    public static readonly float[] fReelingTensionConst = { 1f, 2f, 2f, 0.5f, 0.5f, 0.12f, 1f, 1f, 1f, 3f, };
    /// <summary>
    /// This array and the tension, real-zone and releasing arrays each hold ten entries, the same
    /// count as the cycle states 0 to 9; indexing any of them with Invalid (-1) would throw
    /// IndexOutOfRangeException.
    /// </summary>
    public static readonly float[] fReelingDistConst = { 0.15f, 0.030f, 0.025f, 2f, 2f, 1.5f, 0.005f, 0.005f, 0.5f, 0.25f, };

    public static readonly float[] fRealZoneReelingDistConst = { 0.75f, 0.50f, 0.50f, 0.765f, 0.765f, 0.765f, 0.25f, 0.25f, 0.75f, 0.75f, };

    public static readonly float[] fReleasingDistConst = { 1.5f, 5.5f, 10f, 1f, 1f, 0.5f, 20f, 20f, 0.5f, 3f, };

    public static readonly Vector3 vLandPosMin = new Vector3(-0.100f, 3.650f, 0.7f);
    public static readonly Vector3 vLandPosMax = new Vector3(-0.320f, 2.740f, 1.77f);

    public static readonly Vector3 vLandMouthPosMin = new Vector3(-0.10220318f, 3.769123f, 0.7097519f);
    public static readonly Vector3 vLandMouthPosMax = new Vector3(-0.1667912f, 3.686535f, 1.721426f);

    public const float GoldBoostEffect = 0.2f;
    public const float ExpBoostEffect = 0.2f;

    public static float fLiftTimeSpeed = 1f;

    public static float fAniSpeedShortMin = 0.5f;
    public static float fAniSpeedShortMax = 1.3f;

    /// <summary>
    /// Min and Max mark the two ends of a range, not its order: here the speed runs from 5 down to
    /// 2.1, and several camera pairs below also fall from Min to Max.
    /// </summary>
    public static float fLiftSpeedShortMin = 5f;                // live camera 
    public static float fLiftSpeedShortMax = 2.1f;
    public static float fLiftHeightShortMin = 4.15f;            // live camera
    public static float fLiftHeightShortMax = 4.74f;

    public static float fAniSpeedLongMin = 0.5f;
    public static float fAniSpeedLongMax = 1f;

    public static float fLiftSpeedLongMin = 4.3f;               // live camera
    public static float fLiftSpeedLongMax = 2.1f;
    public static float fLiftHeightLongMin = 4.25f;             // live camera
    public static float fLiftHeightLongMax = 4.74f;

    public static float fLiftCamSpeedShortMin = 2.1f;           // third person camera
    public static float fLiftCamSpeedShortMax = 1.9f;
    public static float fCamRotShortMinZ = 27.5f;               // third person camera
    public static float fCamRotShortMaxZ = 25f;
    public static float fCamRotSpeedShortMinZ = 3f;
    public static float fCamRotSpeedShortMaxZ = 2.1f;

    public static float fLiftCamSpeedLongMin = 1.7f;            // third person camera
    public static float fLiftCamSpeedLongMax = 1.7f;
    public static float fCamRotLongMinZ = 27.5f;                // third person camera
    public static float fCamRotLongMaxZ = 25f;
    public static float fCamRotSpeedLongMinZ = 3f;
    public static float fCamRotSpeedLongMaxZ = 2.1f;

    public static float fLiftingShortTime = 1.15f;
    public static float fLiftingLongTime = 1.30f;

    public static readonly Vector3 vLandFishPosC = new Vector3(-0.365f, 0f, 1.509343f);           // for cam addition
    public static readonly Vector3 vLandFishPosR = new Vector3(-0.165f, 0f, 1.509343f);           // for cam addition
    public static readonly Vector3 vLandFishPosL = new Vector3(-0.565f, 0f, 1.509343f);           // for cam addition

    public static float fSmallFishLen = 0.560f;
    public static float fLargeFishLen = 0.560f;

    /// <summary>
    /// Returns the same fixed map ID string on every read.
    /// </summary>
    public static string DefaultMapID
    {
        get
        {
            return "M_0001_01";
        }
    }

    /// <summary>
    /// True when Unity reports no Pro license for the running application.
    /// </summary>
    public static bool IsFreeVersion
    {
        get
        {
            return !Application.HasProLicense();
        }
    }

}
