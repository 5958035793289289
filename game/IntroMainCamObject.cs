/*
 * Drives the intro's main camera through casting, waiting and fish-chase shots as a state machine.
 * Start fills a delegate table indexed by MAIN_CAM_STATE, and Update calls the entry for the
 * current state each frame. FishChase seeds the shared fields m_FishObject, m_vVirtualTarget and
 * m_vCurrPos, so it must run before PostFishChase or ZoomInOut. Those two states then shift the
 * virtual target toward the fish every frame and LookAt it.
 */
using UnityEngine;

public class IntroMainCamObject : MonoBehaviour {
	
	private float m_fMoveX;
	private float m_fMoveY;
	private bool m_bZoomIn;
	private bool m_bUpWater;
	private float m_fCurrFOV;
	private float m_fChaseVSpeed;
	
	private float m_fAccumTime;
	private float m_fShakingVal;
	private float m_fIncAngle;
	
	
	private Vector3 m_vCurrAng;
	private Vector3 m_vCurrPos;
	private Vector3 m_vCurrFishPos;
	private Vector3 m_vVirtualTarget;
	
	
	private Transform m_tmThis;
	
	private IntroFishObject m_FishObject;
	private IntroMovie m_IntroMovie;
	
	private MAIN_CAM_STATE m_eMainCamState;
	
	private UpdateMainCamFunc[] m_delUpdateMainCamFunc;


	// Use this for initialization
	void Start () 
	{
		m_tmThis = this.transform;
		
		// Update skips dispatch while the state's int value is negative, so nothing runs until
		// SetCamState is called.
		m_eMainCamState = MAIN_CAM_STATE.InvalidState;
		
		InitCamera();

		// Ten slots, one per assigned state; any state used as an index must cast to a value below
		// 10.
		m_delUpdateMainCamFunc = new UpdateMainCamFunc[10];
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
	}
	
	// Update is called once per frame
	void Update () 
	{
		if((int)m_eMainCamState < 0)
			return;
		
		m_delUpdateMainCamFunc[(int)m_eMainCamState]();
	}
	
	
	/// <summary>
	/// Restarts ZoomInOut in its zoom-in phase, with the fish not yet seen above water.
	/// </summary>
	public void PlayZoomInOut()
	{
		m_bZoomIn = true;
		m_bUpWater = false;
		
		InGameInfo.m_bCamZoomIn = true;
		
		SetCamState(MAIN_CAM_STATE.ZoomInOut);
	}
	
	
	public void SetCamFOV( float fFOV )
	{
		m_tmThis.GetComponent<Camera>().fieldOfView = fFOV;
	}
	
	
	/// <summary>
	/// Resets the FOV to 60, the chase speed and the pose. It is called from Start and again
	/// whenever the Ready state runs.
	/// </summary>
	public void InitCamera()
	{
		m_fMoveX = 0.0f;
		
		m_bZoomIn = true;
		
		InGameInfo.m_bCamZoomIn = false;
		
		m_fChaseVSpeed = InGameData.fChaseSoftVSpeed;
		
		m_fCurrFOV = m_tmThis.GetComponent<Camera>().fieldOfView = 60.0f;
		
		
		Quaternion vCurrAng = Quaternion.identity;
		vCurrAng.eulerAngles = MapEnvData.vMainCamInitRot;

		m_tmThis.rotation = vCurrAng;
		m_tmThis.position = MapEnvData.vMainCamInitPos;
		
		// With no object tagged MainCamera, m_IntroMovie is null, and the cast, perfect-casting,
		// fish-chase and zoom states all dereference it.
		GameObject MainCamera = GameObject.FindWithTag("MainCamera");
		if(MainCamera != null)
			m_IntroMovie = MainCamera.GetComponent<IntroMovie>();
		else
			m_IntroMovie = null;
	}
	
	
	/// <summary>
	/// Eases m_vCurrPos.y toward the fish and moves the virtual target by the same step, scaled by
	/// fChasingSpeed, so LookAt pitches the camera. If the feedback step is -0.1 and the speed is
	/// 2, the target drops 0.2. It stops when the camera is pitched past its initial angle while
	/// the fish is below fUnderWaterDepth.
	/// </summary>
	private void ChaseVertical( float fFeedBackSpeed, float fChasingSpeed )
	{
		if(m_vCurrAng.x > MapEnvData.vMainCamInitRot.x)
		{
			if(m_vCurrFishPos.y < InGameData.fUnderWaterDepth)
				return;
		}
		
		float fCurrPosY = MathUtil.SimpleFeedbackFloat(m_vCurrPos.y, m_vCurrFishPos.y, fFeedBackSpeed, Time.deltaTime);
		
		m_fMoveY = (fCurrPosY - m_vCurrPos.y)*fChasingSpeed;
		
		m_vVirtualTarget.y += m_fMoveY;
		
		m_vCurrPos.y += m_fMoveY;
	}
	
	
	/// <summary>
	/// The same chase along x. eulerAngles.y lies in 0–360, so one yaw side falls in the low band
	/// and the other in the high band. An early return leaves m_fMoveX at its previous value, and
	/// GetMoveX reports that value.
	/// </summary>
	private void ChaseHorizontal( float fFeedBackSpeed, float fChasingSpeed )
	{
		if(m_vCurrAng.y > 5.007409f && m_vCurrAng.y < 180.0f)// left
		{
			if(m_vCurrFishPos.x > 0.655578f)// center
				return;
		}
		
		else if(m_vCurrAng.y > 180.0f && m_vCurrAng.y < 355.0197f)// right
		{
			if(m_vCurrFishPos.x < -1.179421f)// center
				return;
		}
		
		float fCurrPosX = MathUtil.SimpleFeedbackFloat(m_vCurrPos.x,m_vCurrFishPos.x,fFeedBackSpeed,Time.deltaTime);
		
		m_fMoveX = (fCurrPosX- m_vCurrPos.x)*fChasingSpeed;
		
		m_vVirtualTarget.x += m_fMoveX;
		
		m_vCurrPos.x += m_fMoveX;
	}
	
	
	public float GetMoveX()
	{
		return m_fMoveX;
	}


	public Vector3 GetForward()
	{
		return m_tmThis.forward;
	}
	
	
	public void SetChasingVSpeed( float fSpeed )
	{
		m_fChaseVSpeed = fSpeed;
	}
	
	
	public MAIN_CAM_STATE GetCamState()
	{
		return m_eMainCamState;
	}
	
	/// <summary>
	/// The change only takes effect at the next Update.
	/// </summary>
	public void SetCamState( MAIN_CAM_STATE eState )
	{
		if(m_eMainCamState != eState)
			m_eMainCamState = eState;
	}
	
	private void UpdateReady()
	{
		InitCamera();
		
		SetCamState(MAIN_CAM_STATE.Idle);
	}
	
	
	private void UpdateIdle()
	{
	}
	
	
	/// <summary>
	/// Each frame pitches up by a feedback fraction of the angle to the lure and narrows the FOV
	/// toward 27. The cross product's x sign flips once the lure passes the view direction, which
	/// hands over to CastLookDown.
	/// </summary>
	private void UpdateCastLookUp()
	{
		Vector3 vTarget = m_IntroMovie.m_IntroLureObject.GetPosition();
		Vector3 vDir = vTarget - m_tmThis.position;
		
		Vector3 vCross = Vector3.Cross(vDir,m_tmThis.forward);
		if(vCross.x < 0.0f)
		{
			SetCamState(MAIN_CAM_STATE.CastLookDown);
			return;
		}
		
		float fAngle = Vector3.Angle(vDir,m_tmThis.forward);
		fAngle = MathUtil.SimpleFeedbackFloat(0.0f, fAngle, 0.9f, Time.deltaTime);
		
		
		m_tmThis.Rotate(-fAngle,0.0f,0.0f);
		
		m_tmThis.GetComponent<Camera>().fieldOfView = MathUtil.SimpleFeedbackFloat(m_tmThis.GetComponent<Camera>().fieldOfView, 27.0f, 2.5f, Time.deltaTime);
	}
	
	/// <summary>
	/// Eases back to the initial rotation, with no exit of its own; another caller must change the
	/// state.
	/// </summary>
	private void UpdateCastLookDown()
	{
		m_tmThis.eulerAngles = MathUtil.SimpleFeedback(m_tmThis.eulerAngles, MapEnvData.vMainCamInitRot, 1.0f, Time.deltaTime);
		
		m_tmThis.GetComponent<Camera>().fieldOfView = MathUtil.SimpleFeedbackFloat(m_tmThis.GetComponent<Camera>().fieldOfView, 27.0f, 2.5f, Time.deltaTime);
	}
	
	/// <summary>
	/// A one-frame state that switches the movie to Waiting and moves on to PostWaiting.
	/// </summary>
	private void UpdatePerfectCasting()
	{
		m_IntroMovie.SetIntroMovieState( INTRO_STATE.Waiting );
		SetCamState(MAIN_CAM_STATE.PostWaiting);
	}
	
	
	private void UpdateWaiting()
	{
	}
	
	private void UpdatePostWaiting()
	{
		if(MathUtil.IsFloatValueEqual(m_tmThis.eulerAngles.x,MapEnvData.vMainCamInitRot.x,0.01f) == false)
			m_tmThis.eulerAngles = MathUtil.SimpleFeedback(m_tmThis.eulerAngles,MapEnvData.vMainCamInitRot, 1.5f, Time.deltaTime);
		
		m_tmThis.GetComponent<Camera>().fieldOfView = MathUtil.SimpleFeedbackFloat( m_tmThis.GetComponent<Camera>().fieldOfView, 60.0f, 0.1f, Time.deltaTime);
	}
	
	/// <summary>
	/// A one-frame setup that casts the view ray onto a z-facing plane through the waiting lure to
	/// get the virtual target. It starts m_vCurrPos at the lure, so later chasing measures fish
	/// movement from there.
	/// </summary>
	private void UpdateFishChase()
	{
		m_FishObject = m_IntroMovie.m_IntroFishObject;
		m_vCurrFishPos = TackleData.vWatingLurePos;
		
		Plane Panel = new Plane(Vector3.forward,m_vCurrFishPos);
		
		MathUtil.IntersectLinePlane(m_tmThis.position,m_tmThis.forward,Panel,out m_vVirtualTarget);
		
		m_vCurrPos = m_vCurrFishPos;
		
		ChaseVertical(1.0f ,m_fChaseVSpeed );
		ChaseHorizontal(1.0f, InGameData.fChaseHSpeed );
		
		SetCamState(MAIN_CAM_STATE.PostFishChase);
	}
	
	
	private void UpdatePostFishChase()
	{
		m_vCurrAng = m_tmThis.eulerAngles;
		m_vCurrFishPos = m_FishObject.GetPosition();
		
		ChaseVertical(1.0f ,m_fChaseVSpeed );
		ChaseHorizontal(1.0f, InGameData.fChaseHSpeed );
		
		m_tmThis.LookAt(m_vVirtualTarget);

		if(MathUtil.IsFloatValueEqual(m_tmThis.GetComponent<Camera>().fieldOfView,60.0f,0.01f) == false)		
			m_tmThis.GetComponent<Camera>().fieldOfView = MathUtil.SimpleFeedbackFloat(m_tmThis.GetComponent<Camera>().fieldOfView,60.0f,7.0f,Time.deltaTime);
	}
	
	
	private void CameraShaking()
	{
	}
	
	
	/// <summary>
	/// The target sits 0.5 above the fish, so a fish at y=-0.3 already counts as above water.
	/// Zoom-in narrows the FOV toward 12 until the fish rises above 0 and sinks again. Zoom-out
	/// then widens it back to 60, snaps within 0.05 and returns to PostFishChase.
	/// </summary>
	private void UpdateZoomInOut()
	{
		m_vCurrAng = m_tmThis.eulerAngles;
		m_vCurrFishPos = m_FishObject.GetPosition();
		m_vCurrFishPos.y += 0.5f;
		
		
		ChaseVertical(3.0f ,InGameData.fZoomVSpeed );
		ChaseHorizontal(1.0f, InGameData.fZoomHSpeed );
		
		m_tmThis.LookAt(m_vVirtualTarget);
		
		
		if(m_bZoomIn == true)
		{
			if(m_vCurrFishPos.y > 0.0f)
				m_bUpWater = true;
			
			if(m_bUpWater == true && m_vCurrFishPos.y < 0)
			{
				m_bZoomIn = false;
				
				InGameInfo.m_bCamZoomIn = false;
				
				// This leaves the state unchanged; the m_bZoomIn flag is what switches the phase.
				SetCamState(MAIN_CAM_STATE.ZoomInOut);
				
				m_IntroMovie.m_IntroFishObject.SetAniSpeed(0.7f);
				
				return;
			}
			
			m_fCurrFOV = MathUtil.SimpleFeedbackFloat(m_fCurrFOV, 12.0f, 7.0f, Time.deltaTime);
		}
		
		else  // at Zoom Out
		{
			if(MathUtil.IsFloatValueEqual(m_fCurrFOV,60.0f,0.05f) == true)
			{
				m_IntroMovie.m_IntroFishObject.SetAniSpeed(1.0f);
				
				m_fCurrFOV = 60.0f;
				
				m_tmThis.GetComponent<Camera>().fieldOfView = m_fCurrFOV;
				
				SetCamState(MAIN_CAM_STATE.PostFishChase);
		
				return;
			}
			
			m_fCurrFOV = MathUtil.SimpleFeedbackFloat(m_fCurrFOV,60.0f,2.0f,Time.deltaTime);
		}
		
		m_tmThis.GetComponent<Camera>().fieldOfView = m_fCurrFOV;
	}
}
