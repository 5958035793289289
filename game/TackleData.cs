/*
 * Tuning values for the rod, line and lure gathered in one static class: const numbers for counts
 * and spring settings, and static readonly Unity Vector3, Color, float and array values for poses,
 * casting limits and line colors. The const members are copied into calling code at compile time,
 * so changing one needs those callers rebuilt, while the static readonly ones are read when the
 * class is initialized.
 */
using UnityEngine;

// 낚싯대 데이터 ///////////////////////////////////////////////////////////
public class TackleData
{
	// Constant 상수 //////////////////////////////////////////////////////////
	public const int nRodBoneNum = 7;
	public const int nRodGuideNum = 6;
	/// <summary>
	/// vRetryLinePos below lists 15 points, the same count as nLineNum, but its length is not tied
	/// to this constant, so changing one leaves the other as it is.
	/// </summary>
	public const int nLineNum = 15;

	// 찌
	public const float fLureInitMass  = 0.001f;
	/// <summary>
	/// Initial lure settings; the fLure* group without Init holds a separate set, e.g. mass 0.001
	/// here versus 0.5 there and drag 7.5 versus 0.
	/// </summary>
	public const float fLureInitDrag  = 7.5f;

	public const float fLureInitSpringForce = 0.6f;
	public const float fLureInitSpringDamper = 0.001f;
	public const float fLureInitSpringMaxDist = 0.01f;

	public const float fLureMass = 0.5f;
	public const float fLureDrag = 0f;
	
	public const float fLureSpringForce = 0.2f;
	public const float fLureSpringDamper = 0.01f;
	public const float fLureSpringMaxDist = 0.01f;

	/// <summary>
	/// The fSpring* group is a third set beside the two lure sets, with its own mass, max distance,
	/// drag, force and damper.
	/// </summary>
	public const float fSpringMass = 0.0003f;
	public const float fSpringMaxDist = 0.01f;

	public const float fSpringDrag = 7.9f;
	public const float fSpringForce = 0.3f;
	public const float fSpringDamper = 0.06f;
	
	// Rod ////////////////////////////////////////////////////////////////////
	public static readonly float fCastLureDist = 9.12f;

	public static readonly Vector3 vRodInitRot   = new Vector3( 56.86566f, 	8.031606f,		5.955992f);
	public static readonly Vector3 vRodInitPos = new Vector3(-0.2520034f,		3.131434f,	0.5948393f);
	
	public static readonly Vector3 vRodCastStartRot  = new Vector3(  9.88844f, 	4.446205f,	359.9823f);
	public static readonly Vector3 vRodCastEndRot   = new Vector3(  71.49638f, 		0f, 	 0f);
	
	/// <summary>
	/// Both arrays are sized by nRodBoneNum (7), so each initializer must list exactly seven values
	/// or the code does not compile.
	/// </summary>
	public static readonly float[] fRodBonePullStartRot 	= new float[nRodBoneNum] {270, 1, 1, 2.5f, 3, 3.5f, 5};
	public static readonly float[] fRodBonePullEndRot   	= new float[nRodBoneNum] {230, 15, 13, 12, 17, 15, 12};
	
	public static readonly Vector3 vRodPullOffset = new Vector3(-0.2959485f,3.15455f,0.4550778f);
	
	public static readonly float   fRodRotY		= 7.5f;
	public static readonly float   fRodJerkRotZ = 90;
	
	public static readonly Vector3 vRodJerkRightPos = new Vector3(  3, 3.3f, -0.5f);
	public static readonly Vector3 vRodJerkLeftPos = new Vector3(  -3, 3.3f, -0.5f);
	
	public static readonly Vector3 vWatingLurePos = new Vector3(-0.2421961f, -0.3f, 9.139211f);
	
	public static readonly Vector3 vReelButtonPos = new Vector3(0, -65, 2);
	
	// 드라이빙 ----------------------------------------------------------------
	public static readonly float   fDrivingStdDist    	= 10;
	public static readonly float   fDrivingMaxDist    	= 100;

	public static readonly float fCastPointMaxSpeed = 40f;
	public static readonly float fCastPointMaxHeight = 1.0f;

	public static readonly float fAutoReelUnit  = 1.0f;
	// 드라이빙 ----------------------------------------------------------------
	
	public static readonly Vector3[] vRetryLinePos = 
	{
		new Vector3 (-0.2517123f, 3.181662f, 2.250092f),
		new Vector3 (-0.2514167f, 2.8623f, 2.743729f),
		new Vector3 (-0.2511204f, 2.554217f, 3.238569f),
		new Vector3 (-0.2508238f, 2.257829f, 3.734014f),
		new Vector3 (-0.250527f, 1.973309f, 4.229812f),
		new Vector3 (-0.25023f, 1.700724f, 4.725876f),
		new Vector3 (-0.2499328f, 1.440099f, 5.22218f),
		new Vector3 (-0.2496355f, 1.191449f, 5.718719f),
		new Vector3 (-0.2493381f, 0.9547845f, 6.215493f),
		new Vector3 (-0.2490405f, 0.7301165f, 6.712506f),
		new Vector3 (-0.2487428f, 0.517463f, 7.209743f),
		new Vector3 (-0.2484449f, 0.316844f, 7.707179f),
		new Vector3 (-0.2481469f, 0.1282255f, 8.20493f),
		new Vector3 (-0.2478484f, -0.04856512f, 8.703528f),
		new Vector3 (-0.2476755f, -0.1439164f, 8.992288f)
	};
	
	// 캐스팅시 각도 오차값 리미트
	public static readonly float fReadyRodAngLimit = 0.5f;
	public static readonly float fLandingRodAngLimit = 0.9f;
	
	// 릴사운드 10유닛단위로 찰칵거리게
	public static readonly float fReelSoundUnit = 10;

	// 데미지 상수
	public static readonly float fDamageConst = 10.0f;
	
	// Color ////////////////////////////////////////////////////////////////
	public static readonly Color colorLine01 = new Color( 0f,  1f, 0f, 1f);
	/// <summary>
	/// Unity Color takes red, green, blue and alpha in the 0 to 1 range; every line color here has
	/// alpha 1, e.g. colorLine03 is red 1, green 0.4, blue 0.
	/// </summary>
	public static readonly Color colorLine02 = new Color( 0f,  1f, 1f, 1f);
	public static readonly Color colorLine03 = new Color( 1f,0.4f, 0f, 1f);
	public static readonly Color colorLine04 = new Color( 1f,  1f, 0f, 1f);
	public static readonly Color colorLine05 = new Color( 0f,0.2f, 1f, 1f);
	public static readonly Color colorLine06 = new Color(0.8156f, 0f, 1f, 1f);
	public static readonly Color colorLine07 = new Color( 1f,  1f, 1f, 1f);
}
