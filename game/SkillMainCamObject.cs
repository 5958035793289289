/*
 * Drives the main fishing camera as a per-frame state machine. Start fills a delegate array
 * indexed by MAIN_CAM_STATE, and Update calls the entry for the current state. Outside code
 * advances it through SetCamState, PlayZoomInOut or PlayNamedFailZoomInOut, and several handlers
 * then switch state themselves. The chase states share m_vCurrPos, m_vVirtualTarget and
 * m_vCurrFishPos: UpdateFishChase seeds them, and ChaseVertical and ChaseHorizontal nudge them
 * each frame before LookAt. The camera also draws into a screen-sized render texture, which
 * OnPostRender blits through a depth-of-field material into two 256x256 textures.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Values from Ready upward index the handler array built in Start. InvalidState is negative, so
/// Update skips it, and MaxState only sizes the array.
/// </summary>
public enum MAIN_CAM_STATE
{
	InvalidState = -1,
	Ready,
	Idle,
	CastLookUp,
	CastLookDown,
	PerfectCasting,
	Waiting,
	PostWaiting,
	FishChase,
	PostFishChase,
	ZoomInOut,
	Landing,
	LandingLookDown,
	LandingLookUp,
	Retry,
	BigFish,
	BigFishReady,
	BigFishLookDown,
	BigFishLookUp,
	BigFishLookYaw,
	NamedFailZoomInOut,
	MaxState,
};

public class SkillMainCamObject : MonoBehaviour {
	/// <summary>
	/// Chosen in PlayZoomInOut and PlayNamedFailZoomInOut. UpdateZoomInOut uses it to decide
	/// whether to restore the fish animation speed to 1.0 when the zoom ends.
	/// </summary>
	private bool m_bSlowMotion = false;
	private float m_fMoveX = 0.0f;
	private float m_fMoveY = 0.0f;

	/// <summary>
	/// Zoom phase flags for UpdateZoomInOut. m_bZoomIn stays true until the fish has gone above y =
	/// 0 (setting m_bUpWater) and come back below it.
	/// </summary>
	private bool m_bZoomIn;
	private bool m_bUpWater = false;

	/// <summary>
	/// Field of view tracked apart from the camera and written back each frame by the zoom states.
	/// SetBigFishCamera changes the camera's FOV without updating this value.
	/// </summary>
	private float m_fCurrFOV;
	/// <summary>
	/// Multiplier for vertical chase steps. InitCamera and SetBigFishCamera reset it to
	/// InGameData.fChaseSoftVSpeed, and SetChasingVSpeed can override it.
	/// </summary>
	private float m_fChaseVSpeed = 0.0f;
	
	// 카메라 쉐이킹 관련
	private bool m_bIsShaking = false;

	// 원 회전, 시간 누적
	private float m_fAccumTime = 0.0f;
	// 쉐이킹 각도 
	private float m_fShakingVal = 0.0f;
	// 쉐이킹 증가 값
	private float m_fIncAngle;
	/// <summary>
	/// Shake amplitude. ResetShakingValue sets it to 0.1 times the fish length, capped at 2.35, and
	/// DoCameraShaking decays it toward zero.
	/// </summary>
	private float m_fVibAmp = 0.0f;

	/// <summary>
	/// Roll target, roll easing speed and pitch easing speed for the landing lift. They are
	/// interpolated from FishDefData in the LookDown states and read in the LookUp states.
	/// </summary>
	private float m_fLiftRotZ = 0.0f;
	private float m_fLiftRotZSpeed = 0.0f;
	private float m_fLiftSpeed = 0.0f;

	/// <summary>
	/// m_vCurrPos is the chase's running estimate of the followed point, and m_vVirtualTarget is
	/// the point LookAt aims at. Both shift by the same step, so their offset set in
	/// UpdateFishChase is kept.
	/// </summary>
	private Vector3 m_vCurrAng;
	private Vector3 m_vCurrPos;
	private Vector3 m_vCurrFishPos;
	private Vector3 m_vVirtualTarget;

	private Material m_DofMaterial;
	private RenderTexture	m_RenderTexture;
	private RenderTexture	m_DownSizeRT1st;
	private RenderTexture	m_DownSizeRT2nd;

    /// <summary>
    /// The state is stored in a BCryptInt and read or written only through these int casts.
    /// </summary>
    private MAIN_CAM_STATE m_eMainCamState
    {
        get
        {
			return (MAIN_CAM_STATE)__eMainCamState.val;
        }
        set
        {
			__eMainCamState.val = (int)value;
        }
    }
    private BCryptInt __eMainCamState = new BCryptInt(true);
    
    private Transform m_tmThis = null;

	private SkillFishObject m_FishObject = null;

	private UpdateMainCamFunc[] m_delUpdateMainCamFunc;

	/// <summary>
	/// m_tmThis must be assigned before InitCamera, because InitCamera and ResetShakingValue write
	/// through it. The state starts as InvalidState, so nothing runs until another caller sets a
	/// state.
	/// </summary>
	void Start()
    {
        m_tmThis = transform;
        m_eMainCamState = MAIN_CAM_STATE.InvalidState;

		InitCamera();
		InitRenderTexture();
		m_delUpdateMainCamFunc = new UpdateMainCamFunc[(int)MAIN_CAM_STATE.MaxState];

		m_delUpdateMainCamFunc[(int)MAIN_CAM_STATE.Ready] = UpdateReady;
		m_delUpdateMainCamFunc[(int)MAIN_CAM_STATE.Idle] = UpdateIdle;
		m_delUpdateMainCamFunc[(int)MAIN_CAM_STATE.CastLookUp] = UpdateCastLookUp;
		m_delUpdateMainCamFunc[(int)MAIN_CAM_STATE.CastLookDown] = UpdateCastLookDown;
		m_delUpdateMainCamFunc[(int)MAIN_CAM_STATE.PerfectCasting] = UpdatePerfectCasting;
		m_delUpdateMainCamFunc[(int)MAIN_CAM_STATE.Waiting] = UpdateWaiting;
		m_delUpdateMainCamFunc[(int)MAIN_CAM_STATE.PostWaiting] = UpdatePostWaiting;
		m_delUpdateMainCamFunc[(int)MAIN_CAM_STATE.FishChase] = UpdateFishChase;
		m_delUpdateMainCamFunc[(int)MAIN_CAM_STATE.PostFishChase] = UpdatePostFishChase;
		m_delUpdateMainCamFunc[(int)MAIN_CAM_STATE.ZoomInOut] = UpdateZoomInOut;
		m_delUpdateMainCamFunc[(int)MAIN_CAM_STATE.Landing] = UpdateLanding;
		m_delUpdateMainCamFunc[(int)MAIN_CAM_STATE.LandingLookDown] = UpdateLandingLookDown;
		m_delUpdateMainCamFunc[(int)MAIN_CAM_STATE.LandingLookUp] = UpdateLandingLookUp;
		m_delUpdateMainCamFunc[(int)MAIN_CAM_STATE.Retry] = UpdateRetry;

		m_delUpdateMainCamFunc[(int)MAIN_CAM_STATE.BigFish] = UpdateBigFish;
		m_delUpdateMainCamFunc[(int)MAIN_CAM_STATE.BigFishReady] = UpdateBigFishReady;
		m_delUpdateMainCamFunc[(int)MAIN_CAM_STATE.BigFishLookDown] = UpdateBigFishLookDown;
		m_delUpdateMainCamFunc[(int)MAIN_CAM_STATE.BigFishLookUp] = UpdateBigFishLookUp;

		m_delUpdateMainCamFunc[(int)MAIN_CAM_STATE.NamedFailZoomInOut] = UpdateNamedFailZoomInOut;
    }
    
    void Update()
    {
		// A negative state means no handler runs; this covers InvalidState.
		if ((int)m_eMainCamState < 0)
			return;

		m_delUpdateMainCamFunc[(int)m_eMainCamState]();
    }

	/// <summary>
	/// Redirects Camera.main into a screen-sized texture with a 16-bit depth buffer, so the scene
	/// is drawn offscreen. The two 256x256 targets have no depth and only receive blits. The DOF
	/// shader is loaded from Resources.
	/// </summary>
	void InitRenderTexture()
	{
		m_RenderTexture = new RenderTexture(Screen.width, Screen.height, 16, RenderTextureFormat.ARGB32);
		m_RenderTexture.wrapMode = TextureWrapMode.Clamp;
		m_RenderTexture.useMipMap = false;
		m_RenderTexture.isPowerOfTwo = false;
		m_RenderTexture.filterMode = FilterMode.Bilinear;
		m_RenderTexture.Create();

		Camera.main.targetTexture = m_RenderTexture;
		Camera.main.depthTextureMode = DepthTextureMode.None;

		m_DownSizeRT1st = new RenderTexture(256, 256, 0, RenderTextureFormat.ARGB32);
		m_DownSizeRT1st.wrapMode = TextureWrapMode.Clamp;
		m_DownSizeRT1st.useMipMap = false;
		m_DownSizeRT1st.isPowerOfTwo = true;
		m_DownSizeRT1st.filterMode = FilterMode.Bilinear;
		m_DownSizeRT1st.Create();

		m_DownSizeRT2nd = new RenderTexture(256, 256, 0, RenderTextureFormat.ARGB32);
		m_DownSizeRT2nd.wrapMode = TextureWrapMode.Clamp;
		m_DownSizeRT2nd.useMipMap = false;
		m_DownSizeRT2nd.isPowerOfTwo = true;
		m_DownSizeRT2nd.filterMode = FilterMode.Bilinear;
		m_DownSizeRT2nd.Create();
		
		Shader DofShader = Resources.Load("Shader/DOF") as Shader;
		m_DofMaterial = new Material(DofShader);
	}

	public bool IsSupportDOF()
	{
		return m_DofMaterial.shader.isSupported;
	}

	public RenderTexture GetRenderTexture()
	{
		return m_RenderTexture;
	}

	public RenderTexture GetRenderTexture1st()
	{
		return m_DownSizeRT1st;
	}

	public RenderTexture GetRenderTexture2nd()
	{
		return m_DownSizeRT2nd;
	}

	public Material GetDofMaterial()
	{
		return m_DofMaterial;
	}

	public bool IsShaking()
	{
		return m_bIsShaking;
	}

	/// <summary>
	/// Only sets the flag. The shake is applied only while PostFishChase or ZoomInOut is the active
	/// state.
	/// </summary>
	public void SetCameraShaking(bool bShake)
	{
		m_bIsShaking = bShake;
	}

	/// <summary>
	/// Needs m_FishObject, which UpdateFishChase assigns. Below level 6 slow motion is always on.
	/// Otherwise Random.Range(0, 10) yields 0 to 9, so rand &lt; 1 gives a 1-in-10 chance. An
	/// unfinished in-game tutorial forces slow motion regardless.
	/// </summary>
	public void PlayZoomInOut()
	{
		m_bZoomIn = true;
		m_bUpWater = false;
		InGameInfo.m_bCamZoomIn = true;

		if (UserInfo.Data.m_iLevel < 6)
		{
			m_bSlowMotion = true;
		}
		else
		{
			int rand = Random.Range(0, 10);
			m_bSlowMotion = (rand < 1) ? true : false;
		}

		if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
		{
			m_bSlowMotion = true;
		}

		if (m_bSlowMotion)
		{
			m_FishObject.SetAniSpeed(0.7f);
		}
		else
		{
			m_FishObject.SetAniSpeed(1.0f);
		}

		SetCamState(MAIN_CAM_STATE.ZoomInOut);
		InGameSkillProc.Instance.PlayEffectSound(INGAME_EFFECT_SOUND.CameraZoomIn);
	}

    /// <summary>
    /// Works like PlayZoomInOut, but Random.Range(0, 2) yields 0 or 1, giving a 1-in-2 chance. It
    /// leaves the fish animation speed unchanged.
    /// </summary>
    public void PlayNamedFailZoomInOut()
    {
        m_bZoomIn = true;
        m_bUpWater = false;
        InGameInfo.m_bCamZoomIn = true;

        if (UserInfo.Data.m_iLevel < 6)
        {
            m_bSlowMotion = true;
        }
        else
        {
            int rand = Random.Range(0, 2);
            m_bSlowMotion = (rand < 1) ? true : false;
        }

        SetCamState(MAIN_CAM_STATE.NamedFailZoomInOut);
        InGameSkillProc.Instance.PlayEffectSound(INGAME_EFFECT_SOUND.CameraZoomIn);
    }

	public void SetCamFOV(float fFOV)
	{
		Camera.main.fieldOfView = fFOV;
	}

	/// <summary>
	/// Sets m_bZoomIn to true but InGameInfo.m_bCamZoomIn to false, restores the initial pose from
	/// MapEnvData, and resets both the camera FOV and m_fCurrFOV to 60.
	/// </summary>
	public void InitCamera()
	{
        m_fMoveX = 0f;
        m_bSlowMotion = false;
	    
		m_bZoomIn = true;
		InGameInfo.m_bCamZoomIn = false;
		CastingGageData.bSuccess = true;
        ResetShakingValue();
        
        m_fChaseVSpeed = InGameData.fChaseSoftVSpeed;
        
		m_tmThis.GetComponent<Camera>().fieldOfView = m_fCurrFOV = 60f;
		var rot = Quaternion.identity;
		rot.eulerAngles = MapEnvData.vMainCamInitRot;
		m_tmThis.rotation = rot;
		m_tmThis.position = MapEnvData.vMainCamInitPos;
	}

	/// <summary>
	/// Uses a fixed pose and a 40-degree FOV for the big-fish sequence instead of the map's initial
	/// pose.
	/// </summary>
	public void SetBigFishCamera()
	{
		m_fMoveX = 0f;
		m_bSlowMotion = false;
		
		m_bZoomIn = true;
		InGameInfo.m_bCamZoomIn = false;
		ResetShakingValue();

		m_fChaseVSpeed = InGameData.fChaseSoftVSpeed;
		
		m_tmThis.GetComponent<Camera>().fieldOfView = 40f;
		var rot = Quaternion.identity;
		rot.eulerAngles = new Vector3(357f, 12f, 0f);
		m_tmThis.rotation = rot;
		m_tmThis.position = new Vector3(0.14f, 0.93f, 0.98f);
	}

	/// <summary>
	/// Example: a fish length of 10 gives an amplitude of 1.0, while a length of 30 gives 3.0,
	/// which is capped to 2.35. This also snaps the local position back to the map's initial camera
	/// position.
	/// </summary>
	public void ResetShakingValue()
	{
		m_bIsShaking = false;
		m_fShakingVal = 0.0f;
		m_fIncAngle = 63.0f;
		m_fAccumTime = 0.0f;
		m_fVibAmp = 0.1f * TargetFishInfo.m_fFishLength;
	    
        if (m_fVibAmp > 2.35f)
            m_fVibAmp = 2.35f;
        
		m_tmThis.localPosition = MapEnvData.vMainCamInitPos;
	}

	public void SetCamShakingVal(float fVibAmp)
	{
		m_fVibAmp = fVibAmp;
	}

	public float GetCameraRotY()
	{
		return m_tmThis.eulerAngles.y;
	}

	/// <summary>
	/// Skipped while the camera pitch is past the initial pitch and the fish is below
	/// InGameData.fUnderWaterDepth. Otherwise SimpleFeedbackFloat gives one frame's eased position
	/// toward the fish. That step is scaled by fChasingSpeed and added to both m_vCurrPos and
	/// m_vVirtualTarget. For example, an eased step of 0.1 with a speed of 0.5 moves both by 0.05.
	/// </summary>
	void ChaseVertical(float fFeedBackSpeed, float fChasingSpeed)
	{
		if (m_vCurrAng.x > MapEnvData.vMainCamInitRot.x && m_vCurrFishPos.y < InGameData.fUnderWaterDepth)
			return;

		float fCurrentPosY = MathUtil.SimpleFeedbackFloat(m_vCurrPos.y, m_vCurrFishPos.y, fFeedBackSpeed, Time.deltaTime);
		m_fMoveY = (fCurrentPosY - m_vCurrPos.y) * fChasingSpeed;
		m_vVirtualTarget.y += m_fMoveY;
		m_vCurrPos.y += m_fMoveY;
	}

	/// <summary>
	/// Horizontal counterpart of ChaseVertical. It stops following when the yaw is in one of two
	/// ranges and the fish x is beyond the matching limit: above 0.655578 for yaw between 5.007409
	/// and 180, or below -1.179421 for yaw between 180 and 355.0197.
	/// </summary>
	void ChaseHorizontal(float fFeedBackSpeed, float fChasingSpeed)
	{
		// 카메라가 다키로 가는 중 낚시바늘 좌표 제한 적용
		if (m_vCurrAng.y > 5.007409f && m_vCurrAng.y < 180.0f)
		{
			if (m_vCurrFishPos.x > 0.655578f)
				return;
		}
		else if (m_vCurrAng.y > 180.0f && m_vCurrAng.y < 355.0197f)
		{
			if (m_vCurrFishPos.x < -1.179421f)
				return;
		}

		float fCurrentPosX = MathUtil.SimpleFeedbackFloat(m_vCurrPos.x, m_vCurrFishPos.x, fFeedBackSpeed, Time.deltaTime);
		m_fMoveX = (fCurrentPosX - m_vCurrPos.x) * fChasingSpeed;
		m_vVirtualTarget.x += m_fMoveX;
		m_vCurrPos.x += m_fMoveX;
	}

	/// <summary>
	/// Returns false, and snaps back to the initial position, when shaking is off or the amplitude
	/// is within 0.001 of zero. The phase advances by m_fIncAngle degrees per frame. The amplitude
	/// decays once more than 0.07 s has accumulated. Because of the -0.5 shift, the offset spans
	/// -1.5 to 0.5 times the amplitude. For example, at amplitude 1 and phase 63 degrees, sin is
	/// about 0.891, giving an offset of about 0.391.
	/// </summary>
	bool DoCameraShaking()
	{
		if (!m_bIsShaking)
			return false;

		if (MathUtil.IsFloatValueEqual(m_fVibAmp, 0.0f, 0.001f))
		{
			m_bIsShaking = false;
			m_tmThis.localPosition = MapEnvData.vMainCamInitPos;
			return false;
		}

		m_fShakingVal += m_fIncAngle;
		m_fAccumTime += Time.deltaTime;

		if (m_fAccumTime > 0.07f)
		{
			m_fAccumTime = 0.0f;
			m_fVibAmp = MathUtil.SimpleFeedbackFloat(m_fVibAmp, 0.0f, 11.0f, Time.deltaTime);
		}

		float offset = (Mathf.Sin(m_fShakingVal * Mathf.Deg2Rad) - 0.5f) * m_fVibAmp;
		var pos = m_tmThis.localPosition;
		// 뒤집힌 카메라 문제 수정
		pos.x = m_tmThis.right.x * offset;
		m_tmThis.localPosition = pos;

		return true;
	}

	public float GetMoveX()
	{
		return m_fMoveX;
	}

	public Vector3 GetForward()
	{
		return m_tmThis.forward;
	}

	public void SetChasingVSpeed(float fSpeed)
	{
		m_fChaseVSpeed = fSpeed;
	}

	public MAIN_CAM_STATE GetCamState()
	{
		return m_eMainCamState;
	}

	/// <summary>
	/// Setting the current state again is a no-op.
	/// </summary>
	public void SetCamState(MAIN_CAM_STATE eState)
	{
		if (m_eMainCamState == eState)
			return;

		m_eMainCamState = eState;
	}

	/// <summary>
	/// Runs for one frame: Retry leads to Ready, and Ready leads to Idle after a full camera reset.
	/// </summary>
	void UpdateReady()
	{
		InitCamera();
		SetCamState(MAIN_CAM_STATE.Idle);
	}

	void UpdateIdle()
	{
	}

	/// <summary>
	/// The sign of the cross product's x component tells whether the lure is still above the view
	/// direction. Until it crosses, the camera pitches up by an eased fraction of the angle to the
	/// lure; once it crosses, the state switches to CastLookDown.
	/// </summary>
	void UpdateCastLookUp()
	{
		Vector3 pos = InGameSkillProc.Instance.m_LureObject.GetPosition();
		Vector3 cam2LurePos = pos - m_tmThis.position;

		Vector3 q = Vector3.Cross(cam2LurePos, m_tmThis.forward);
		if (q.x < 0)//낚시바늘 위치를 보았을때
		{
			SetCamState(MAIN_CAM_STATE.CastLookDown);
		}
		else
		{
			float angle = Vector3.Angle(cam2LurePos, m_tmThis.forward);
			angle = MathUtil.SimpleFeedbackFloat(0.0f, angle, 0.9f, Time.deltaTime);
			m_tmThis.Rotate(-angle, 0.0f, 0.0f);

			if (CastingGageData.bSuccess)
			{
				Camera.main.fieldOfView = MathUtil.SimpleFeedbackFloat(Camera.main.fieldOfView, 37f, 2.5f, Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// Eases back to the initial rotation but never changes state itself. The FOV narrows to 37
	/// only on a successful cast.
	/// </summary>
	void UpdateCastLookDown()
	{
		m_tmThis.eulerAngles = MathUtil.SimpleFeedback(m_tmThis.eulerAngles, MapEnvData.vMainCamInitRot, 1f, Time.deltaTime);

		if (CastingGageData.bSuccess)
		{
			Camera.main.fieldOfView = MathUtil.SimpleFeedbackFloat(Camera.main.fieldOfView, 37f, 2.5f, Time.deltaTime);
		}
	}

	void UpdatePerfectCasting()
	{
		SetCamState(MAIN_CAM_STATE.PostWaiting);
	}

	/// <summary>
	/// Once the pitch is within 0.01 of the initial pitch, the whole rotation is snapped to the
	/// initial one before switching to PostWaiting.
	/// </summary>
	void UpdateWaiting()
	{
		if (MathUtil.IsFloatValueEqual(m_tmThis.eulerAngles.x, MapEnvData.vMainCamInitRot.x, 0.01f))
		{
			// 약간의 오차로 인해 z가 카메라 초기화때보다 커지는 경우 발견
			m_tmThis.eulerAngles = MapEnvData.vMainCamInitRot;
			if (D.L) Debug.LogError("UpdateWaiting");
			SetCamState(MAIN_CAM_STATE.PostWaiting);
			return;
		}

		m_tmThis.eulerAngles = MathUtil.SimpleFeedback(m_tmThis.eulerAngles, MapEnvData.vMainCamInitRot, 1.5f, Time.deltaTime);
		if (CastingGageData.bSuccess)
		{
			Camera.main.fieldOfView = MathUtil.SimpleFeedbackFloat(Camera.main.fieldOfView, 60f, 0.1f, Time.deltaTime);
		}
	}

	/// <summary>
	/// Starts the coroutine by name and leaves this state at once, so the coroutine is started only
	/// once per entry.
	/// </summary>
	void UpdateBigFish()
	{
		StartCoroutine("MoveCameraBigFishYaw");
		SetCamState(MAIN_CAM_STATE.BigFishReady);
	}

	void UpdateBigFishReady()
	{
	}

	/// <summary>
	/// In the first loop, Lerp with t = deltaTime * 0.5 gives 6.5 degrees of yaw per second, so it
	/// takes about 2 seconds to reach 13 degrees. The second loop adds a sine yaw for 1 second at
	/// 1000 degrees of phase per second. The intensity shrinks by 0.9 per frame, so the decay
	/// depends on frame rate.
	/// </summary>
	IEnumerator MoveCameraBigFishYaw()
    {
		float ShakeTime = 1.0f;
		float ShakeIntensity = 0.5f;
		SetBigFishCamera();

		InGameSkillProc.Instance.m_SoundObject.PlayEffectSound(INGAME_EFFECT_SOUND.RESULT_BIGFISH_START);

		float rotY = 0.0f;
        while (rotY < 13f)
        {
			Vector3 toRotation = Vector3.Lerp(Vector3.zero, new Vector3(0f, 13f, 0f), Time.deltaTime * 0.5f);
            rotY += toRotation.y;
			m_tmThis.Rotate(toRotation * -1f);

            yield return null;
        }

        yield return null;

		float initRotY = 0.0f;

		InGameSkillProc.Instance.m_SoundObject.PlayEffectSound(INGAME_EFFECT_SOUND.RESULT_BIGFISH_END);

		while (ShakeTime > 0f)
		{
			ShakeTime -= Time.deltaTime;
			ShakeIntensity *= 0.9f;
			initRotY += Time.deltaTime * 1000f;
			rotY = Mathf.Sin(Mathf.Deg2Rad * initRotY) * ShakeIntensity;
			m_tmThis.localEulerAngles = new Vector3(m_tmThis.localEulerAngles.x, m_tmThis.localEulerAngles.y + rotY, 0);

			yield return null;
		}
    }

	/// <summary>
	/// Holds this state indefinitely, easing the pitch and FOV back to their initial values.
	/// </summary>
	void UpdatePostWaiting()
	{
		if (!MathUtil.IsFloatValueEqual(m_tmThis.eulerAngles.x, MapEnvData.vMainCamInitRot.x, 0.01f))
		{
			m_tmThis.eulerAngles = MathUtil.SimpleFeedback(m_tmThis.eulerAngles, MapEnvData.vMainCamInitRot, 1.5f, Time.deltaTime);
		}
		
		if (CastingGageData.bSuccess)
		{
			Camera.main.fieldOfView = MathUtil.SimpleFeedbackFloat(Camera.main.fieldOfView, 60f, 0.1f, Time.deltaTime);
		}
	}

	/// <summary>
	/// Runs for one frame. A plane facing +z through the lure's waiting position is intersected
	/// with the camera's forward ray, giving the point the camera already looks at. m_vCurrPos
	/// starts at the fish, so the chase begins without a jump.
	/// </summary>
	void UpdateFishChase()
	{
		ResetShakingValue();

		m_FishObject = InGameSkillProc.Instance.m_FishObject;

		// 역으로 카메라 Z축을 이용해 낚시 가상 타겟을 찾아낸다.
		m_vCurrFishPos = TackleData.vWatingLurePos;
		Plane plane = new Plane(Vector3.forward, m_vCurrFishPos);
		MathUtil.IntersectLinePlane(m_tmThis.position, m_tmThis.forward, plane, out m_vVirtualTarget);
		m_vCurrPos = m_vCurrFishPos;
		
		ChaseVertical(1f, m_fChaseVSpeed);
		ChaseHorizontal(1f, InGameData.fChaseHSpeed);
		SetCamState(MAIN_CAM_STATE.PostFishChase);
	}

	/// <summary>
	/// Each frame, the shared targets follow the fish, the camera aims at the virtual target, and
	/// the FOV eases to 60 at speed 7.
	/// </summary>
	void UpdatePostFishChase()
	{
		m_vCurrAng = m_tmThis.eulerAngles;
		m_vCurrFishPos = m_FishObject.GetPosition();

		ChaseVertical(1f, m_fChaseVSpeed);
		ChaseHorizontal(1f, InGameData.fChaseHSpeed);

		m_tmThis.LookAt(m_vVirtualTarget);

		if (m_bIsShaking)
		{
			CameraShaking();
		}

		if (!MathUtil.IsFloatValueEqual(Camera.main.fieldOfView, 60f, 0.01f))
		{
			Camera.main.fieldOfView = MathUtil.SimpleFeedbackFloat(Camera.main.fieldOfView, 60f, 7f, Time.deltaTime);
		}
	}

	/// <summary>
	/// Resets all shake values when DoCameraShaking reports that the shake is over.
	/// </summary>
	void CameraShaking()
	{
		if (!DoCameraShaking())
		{
			ResetShakingValue();
		}
	}

	/// <summary>
	/// Zoom-in phase: the FOV eases toward 37 until the fish has risen above y = 0 and fallen back.
	/// The frame that switches to zoom out returns early without writing the FOV. Zoom-out phase:
	/// once the FOV is within 0.05 of 60, it is snapped, slow motion and shake are cleared, and the
	/// state returns to PostFishChase.
	/// </summary>
	void UpdateZoomInOut()
	{
		m_vCurrAng = m_tmThis.eulerAngles;
		m_vCurrFishPos = m_FishObject.GetPosition();

		ChaseVertical(1f, InGameData.fZoomVSpeed);
		ChaseHorizontal(1f, InGameData.fZoomHSpeed);

		m_tmThis.LookAt(m_vVirtualTarget);

		if (m_bIsShaking)
		{
			CameraShaking();
		}

		if (m_bZoomIn)
		{
			if(m_vCurrFishPos.y > 0)
				m_bUpWater = true;

			if (m_bUpWater && m_vCurrFishPos.y < 0)
			{
				m_bZoomIn = false;
				InGameInfo.m_bCamZoomIn = false;
                if (m_bSlowMotion)
                {
                    InGameSkillProc.Instance.m_FishObject.SetAniSpeed(0.7f);
                }
				return;
			}

			m_fCurrFOV = MathUtil.SimpleFeedbackFloat(m_fCurrFOV, 37f, 7f, Time.deltaTime);
		}
		else
		{
			if (MathUtil.IsFloatValueEqual(m_fCurrFOV, 60f, 0.05f))
			{
				if (m_bSlowMotion)
				{
                    InGameSkillProc.Instance.m_FishObject.SetAniSpeed(1.0f);
				}
				if (m_bIsShaking)
				{
					ResetShakingValue();
				}
				m_fCurrFOV = 60f;
				m_tmThis.GetComponent<Camera>().fieldOfView = m_fCurrFOV;
				SetCamState(MAIN_CAM_STATE.PostFishChase);
				return;
			}

			m_fCurrFOV = MathUtil.SimpleFeedbackFloat(m_fCurrFOV, 60f, 2f, Time.deltaTime);

		}
		m_tmThis.GetComponent<Camera>().fieldOfView = m_fCurrFOV;
	}

    /// <summary>
    /// Has no exit of its own; it stays here, easing toward 37 at speed 0.5, until another caller
    /// sets a new state.
    /// </summary>
    void UpdateNamedFailZoomInOut()
    {
        m_vCurrAng = m_tmThis.eulerAngles;
        m_vCurrFishPos = m_FishObject.GetPosition();

        ChaseVertical(1f, InGameData.fZoomVSpeed);
        ChaseHorizontal(1f, InGameData.fZoomHSpeed);

        m_tmThis.LookAt(m_vVirtualTarget);

        m_fCurrFOV = MathUtil.SimpleFeedbackFloat(m_fCurrFOV, 37f, 0.5f, Time.deltaTime);
        m_tmThis.GetComponent<Camera>().fieldOfView = m_fCurrFOV;
    }

	/// <summary>
	/// Fish longer than 5 take the big-fish path only while InGameInfo.IsGodMode is true.
	/// </summary>
	void UpdateLanding()
	{
	    if (TargetFishInfo.m_fFishLength > 5.0f && InGameInfo.IsGodMode)
	    {
	        SetCamState(MAIN_CAM_STATE.BigFishLookDown);
	        return;
	    }

		SetCamState(MAIN_CAM_STATE.LandingLookDown);
	}

	/// <summary>
	/// x is zeroed so the cross product only measures pitch toward the lure dummy. The jump-height
	/// scale is clamped to 0.5 to 1.5, so lerp runs from 0 to 1. For example, a scale of 1.0 gives
	/// 0.5, the midpoint between the min and max values, and a scale of 2.0 gives 1. Until the
	/// dummy is in view, the camera x slides toward 0.
	/// </summary>
	void UpdateLandingLookDown()
	{
		Vector3 fishPos = m_FishObject.GetLureDummyPosition();
		Vector3 foward = m_tmThis.forward;
		Vector3 toFishPos = fishPos - m_tmThis.position;
		toFishPos.x = 0.0f;

		Vector3 q = Vector3.Cross(foward, toFishPos);
		if (q.x < 0)//낚시바늘 위치를 보았을때
		{
			float fScaleJumpHeight = TargetFishInfo.m_fJumpHeightScale;
			if (fScaleJumpHeight < 0.5f)
				fScaleJumpHeight = 0.5f;
			else if (fScaleJumpHeight > 1.5)
				fScaleJumpHeight = 1.5f;

			float lerp = (fScaleJumpHeight - 0.5f);
			if (TargetFishInfo.m_bSpecialHit)
			{
				m_fLiftRotZ = FishDefData.fCamRotLongMinZ + (FishDefData.fCamRotLongMaxZ - FishDefData.fCamRotLongMinZ) * lerp;
				m_fLiftRotZSpeed = FishDefData.fCamRotSpeedLongMinZ + (FishDefData.fCamRotSpeedLongMaxZ - FishDefData.fCamRotSpeedLongMinZ) * lerp;
				m_fLiftSpeed = FishDefData.fLiftCamSpeedLongMin + (FishDefData.fLiftCamSpeedLongMax - FishDefData.fLiftCamSpeedLongMin) * lerp;
			}
			else
			{
				m_fLiftRotZ = FishDefData.fCamRotShortMinZ + (FishDefData.fCamRotShortMaxZ - FishDefData.fCamRotShortMinZ) * lerp;
				m_fLiftRotZSpeed = FishDefData.fCamRotSpeedShortMinZ + (FishDefData.fCamRotSpeedShortMaxZ - FishDefData.fCamRotSpeedShortMinZ) * lerp;
				m_fLiftSpeed = FishDefData.fLiftCamSpeedShortMin + (FishDefData.fLiftCamSpeedShortMax - FishDefData.fLiftCamSpeedShortMin) * lerp;
			}
			SetCamState(MAIN_CAM_STATE.LandingLookUp);
		}
		else
		{
			Vector3 pos = m_tmThis.position;
			pos.x = MathUtil.SimpleFeedbackFloat(pos.x, 0.0f, 10f, Time.deltaTime);
			m_tmThis.position = pos;
		}
	}

	/// <summary>
	/// Rotating by angle2 - angle applies the eased part of the pitch toward the dummy. This
	/// happens only while the pitch is between 0 and 90 degrees, meaning the camera looks downward.
	/// The roll eases toward m_fLiftRotZ independently.
	/// </summary>
	void UpdateLandingLookUp()
	{
		Vector3 fishPos = m_FishObject.GetLureDummyPosition();
		Vector3 foward = m_tmThis.forward;
		Vector3 toFishPos = fishPos - m_tmThis.position;
		toFishPos.x = 0.0f;
		float angle = Vector3.Angle(foward, toFishPos);

		float angle2 = MathUtil.SimpleFeedbackFloat(angle, 0.0f, m_fLiftSpeed, Time.deltaTime);

		var camAngle = m_tmThis.eulerAngles;
		if (camAngle.x < 90.0f && camAngle.x > 0.0f)
		{
			m_tmThis.Rotate(angle2 - angle, 0.0f, 0.0f);
		}
		
		camAngle = m_tmThis.eulerAngles;
		camAngle.z = MathUtil.SimpleFeedbackFloat(camAngle.z, m_fLiftRotZ, m_fLiftRotZSpeed, Time.deltaTime);
		m_tmThis.eulerAngles = camAngle;

		ZoomInForLanding();
	}

	/// <summary>
	/// Computes the same lift values as UpdateLandingLookDown, but without waiting for the dummy to
	/// come into view.
	/// </summary>
	void UpdateBigFishLookDown()
	{
		Vector3 fishPos = m_FishObject.GetLureDummyPosition();
		Vector3 foward = m_tmThis.forward;
		Vector3 toFishPos = fishPos - m_tmThis.position;
		toFishPos.x = 0.0f;
		
		float fScaleJumpHeight = TargetFishInfo.m_fJumpHeightScale;
		if (fScaleJumpHeight < 0.5f)
			fScaleJumpHeight = 0.5f;
		else if (fScaleJumpHeight > 1.5)
			fScaleJumpHeight = 1.5f;
		
		float lerp = (fScaleJumpHeight - 0.5f);
		if (TargetFishInfo.m_bSpecialHit)
		{
			m_fLiftRotZ = FishDefData.fCamRotLongMinZ + (FishDefData.fCamRotLongMaxZ - FishDefData.fCamRotLongMinZ) * lerp;
			m_fLiftRotZSpeed = FishDefData.fCamRotSpeedLongMinZ + (FishDefData.fCamRotSpeedLongMaxZ - FishDefData.fCamRotSpeedLongMinZ) * lerp;
			m_fLiftSpeed = FishDefData.fLiftCamSpeedLongMin + (FishDefData.fLiftCamSpeedLongMax - FishDefData.fLiftCamSpeedLongMin) * lerp;
		}
		else
		{
			m_fLiftRotZ = FishDefData.fCamRotShortMinZ + (FishDefData.fCamRotShortMaxZ - FishDefData.fCamRotShortMinZ) * lerp;
			m_fLiftRotZSpeed = FishDefData.fCamRotSpeedShortMinZ + (FishDefData.fCamRotSpeedShortMaxZ - FishDefData.fCamRotSpeedShortMinZ) * lerp;
			m_fLiftSpeed = FishDefData.fLiftCamSpeedShortMin + (FishDefData.fLiftCamSpeedShortMax - FishDefData.fLiftCamSpeedShortMin) * lerp;
		}
		SetCamState(MAIN_CAM_STATE.BigFishLookUp);
	}

	/// <summary>
	/// The compared vector's y is replaced by -4 times the fish model's x size. Below 75 degrees
	/// the camera zooms in and turns slowly. Strictly between 75 and 120 degrees it zooms out and
	/// turns faster. Anything else, including exactly 75, pitches by -deltaTime. Only the y
	/// component of the lerped vector is used, as a pitch in degrees.
	/// </summary>
	void UpdateBigFishLookUp()
	{
		Vector3 fishPos = m_FishObject.GetLureDummyPosition();
		Vector3 camForward = m_tmThis.forward;
		Vector3 toFishPos;

        toFishPos = fishPos - camForward;
		toFishPos.y = m_FishObject.m_fModelXSize * -4.0f;
		
		var angle2 = Vector3.Angle(camForward, toFishPos);
		var slerpTo = Vector3.zero;

        if (angle2 < 75f)
        {
            ZoomInForLanding();
            slerpTo = Vector3.Lerp(camForward, toFishPos, Time.deltaTime * m_FishObject.m_fModelXSize * 0.055f);
        }
        else if (angle2 > 75f && angle2 < 120f)
        {
            ZoomOutForLanding();
            slerpTo = Vector3.Lerp(camForward, toFishPos, Time.deltaTime * m_FishObject.m_fModelXSize * 0.75f);
        }
        else
            slerpTo.y -= Time.deltaTime;
    			
		m_tmThis.Rotate(new Vector3(slerpTo.y,0f,0f));
	}

	void UpdateRetry()
	{
		SetCamState(MAIN_CAM_STATE.Ready);
	}

	/// <summary>
	/// Moves forward at 0.15 units per second, stopping at z = 0.1.
	/// </summary>
	void MoveFowardForLanding()
	{
		Vector3 pos = m_tmThis.position;
		pos.z += Time.deltaTime * 0.15f;
		if (pos.z > 0.1f)
			pos.z = 0.1f;
		m_tmThis.position = pos;
	}

	void ZoomInForLanding()
	{
		Camera.main.fieldOfView = MathUtil.SimpleFeedbackFloat(Camera.main.fieldOfView, 40f, 3.5f, Time.deltaTime);
	}

	void ZoomOutForLanding()
	{
		Camera.main.fieldOfView = MathUtil.SimpleFeedbackFloat(Camera.main.fieldOfView, 75f, 4.5f, Time.deltaTime);
	}

	/// <summary>
	/// A null target sends this camera's output to the screen instead of m_RenderTexture.
	/// </summary>
	public void ActiveRenderTexture(bool bActive)
	{
		if (bActive)
		{
			GetComponent<Camera>().targetTexture = m_RenderTexture;
		}
		else
		{
			GetComponent<Camera>().targetTexture = null;
		}
	}

	/// <summary>
	/// When depth of field is enabled, pass 0 of the DOF material downsizes the full frame into the
	/// first 256 target and then runs again from the first into the second.
	/// </summary>
	void OnPostRender()
	{
		if (PostEffectType.bDOF)
		{
			Graphics.Blit(m_RenderTexture, m_DownSizeRT1st, m_DofMaterial, 0);
			Graphics.Blit(m_DownSizeRT1st, m_DownSizeRT2nd, m_DofMaterial, 0);
		}
	}

	/// <summary>
	/// Each key release nudges one FishDefData short-landing value by 0.05. The change takes effect
	/// the next time a LookDown state recomputes the lift values.
	/// </summary>
	void TestLiftingValue()
	{
		// q
		if (Input.GetKeyUp(KeyCode.Q))
		{
			FishDefData.fLiftCamSpeedShortMax += 0.05f;
		}
		// w
		if (Input.GetKeyUp(KeyCode.W))
		{
			FishDefData.fLiftCamSpeedShortMax -= 0.05f;
		}
		
		// e
		if (Input.GetKeyUp(KeyCode.E))
		{
			FishDefData.fCamRotShortMaxZ += 0.05f;
		}
		// r
		if (Input.GetKeyUp(KeyCode.R))
		{
			FishDefData.fCamRotShortMaxZ -= 0.05f;
		}
		
		// t
		if (Input.GetKeyUp(KeyCode.T))
		{
			FishDefData.fCamRotSpeedShortMaxZ += 0.05f;
		}
		// y
		if (Input.GetKeyUp(KeyCode.Y))
		{
			FishDefData.fCamRotSpeedShortMaxZ -= 0.05f;
		}
		
		// c
		if (Input.GetKeyUp(KeyCode.C))
		{
			FishDefData.fLiftCamSpeedShortMin += 0.05f;
		}
		// v
		if (Input.GetKeyUp(KeyCode.V))
		{
			FishDefData.fLiftCamSpeedShortMin -= 0.05f;
		}
		
		// b
		if (Input.GetKeyUp(KeyCode.B))
		{
			FishDefData.fCamRotShortMinZ += 0.05f;
		}
		// n
		if (Input.GetKeyUp(KeyCode.N))
		{
			FishDefData.fCamRotShortMinZ -= 0.05f;
		}
		
		// m
		if (Input.GetKeyUp(KeyCode.M))
		{
			FishDefData.fCamRotSpeedShortMinZ += 0.05f;
		}
		// ,
		if (Input.GetKeyUp(KeyCode.Comma))
		{
			FishDefData.fCamRotSpeedShortMinZ -= 0.05f;
		}
	}
}
