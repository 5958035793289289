using UnityEngine;

public class InGameData
{
	// Depth that fish is underwater
	public static readonly float			fUnderWaterDepth		= -0.3f;

	// this is used to remove particles when fish goes under
	public static readonly float			fParticleDeadDepth		= -0.15f;
	
	// make splash sprites jump
	public static readonly float			fSplashJumpDepth		= -0.5f;

	// this is for the fishJump animation (makes fish jump)
	public static readonly float			fFishJumpDepth			= -1f;

	// base player chase speed
	public static readonly float			fChaseHSpeed			= 0.1f;
	/// <summary>
	/// Vertical speeds are higher than the 0.1 horizontal chase speed. The rough chase speed is
	/// seven times the soft one.
	/// </summary>
	public static readonly float			fChaseSoftVSpeed		= 0.5f;
	public static readonly float			fChaseRoughVSpeed		= 3.5f;
	public static readonly float			fZoomHSpeed		= 1f;
	public static readonly float			fZoomVSpeed		= 2.5f;

	public static readonly float			fFocusSlowTime		= 1.7f;
	public static readonly float			fFocusNormalTime	= 0.5f;

	/// <summary>
	/// Line break time and power zone ratio live in BCryptFloat wrappers, which are reached only
	/// through the properties below, unlike the readonly values.
	/// </summary>
	static BCryptFloat					__fLineBreakTime			= new BCryptFloat(true, 0.1f);

	static BCryptFloat					__fPowerZoneRatio			= new BCryptFloat(true, 0.9f);

	public static readonly float			fPortraitJerkRatio		= 0.2f;
	
	public static readonly float			fPortraitStunRatio		= 0.2f;

	/// <summary>
	/// These mutable statics are shared across the whole scene and keep their values until
	/// reassigned.
	/// </summary>
	public static bool					bBuffActive			= false;
	public static readonly float			fBuffMax			= 1000f;
	public static readonly float			fSecPerBuff			= 0.3f;

	public static bool						bInputLock			= false;
	
	public static int						nCatchFishCnt		= 0;
	
	public static float fLineBreakTime {
		set	{ __fLineBreakTime.val = value; }
		get	{ return __fLineBreakTime.val; }
	}
	public static float fPowerZoneRatio {
		set	{ __fPowerZoneRatio.val = value; }
		get	{ return __fPowerZoneRatio.val; }
	}
}
