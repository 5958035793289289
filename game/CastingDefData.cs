/*
 * Constant tuning values for casting: button position, fade speed, gauge rotation limits of 43 to
 * -43 degrees, bar speed range, random range, speed table size and delays.
 */
using UnityEngine;

public class CastingDefData {

    public static readonly Vector2 vCastingBtnPos = new Vector2(0f, -65f);

    public const float fFadeSpeed = 0.25f;

    public const float fGaugeTmMinRot = 43f;
    public const float fGaugeTmMaxRot = -43f;
    
    public const int iMaxRandomRange = 10;
    public const float fBarSpeedMin = 2f;
	public const float fBarSpeedMax = 3f;
    public const int iSpeedTableSize = 5;
    
	public const float fDelayForPerfect = 1.5f;
	public const float fDelay = 1f;
	public const float fDelayForBattle = 3f;
}
