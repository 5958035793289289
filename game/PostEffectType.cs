/*
 * Global static switches: a master enable, on by default, and three effects, off.
 */
using UnityEngine;

public class PostEffectType
{
	public static bool bEnable = true;

	public static bool bDOF = false;
	public static bool bWaterRipple = false;
	public static bool bMotionBlur = false;
}
