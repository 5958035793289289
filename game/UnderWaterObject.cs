/*
 * Drives an underwater view for the landing-fail popup: a dedicated camera renders into a 512x256
 * texture that the popup displays, while a bubble trail follows the lure. Update dispatches
 * through a delegate table indexed by UNDERWATER_STATE, and each handler moves the state on, so
 * Ready and ReadyToFlee each run for a single frame. Once ReadyToFlee is set, the states run Flee,
 * then EndAngle, then Disappear after a 2.5 s timer, and the object is deactivated 1.5 s after
 * that.
 */
using UnityEngine;
using System.Collections;

public class UnderWaterObject : MonoBehaviour
{
	public delegate void DelegateHide();
	public Camera m_camUnderWater;
	public GameObject m_objMeshBG;
	public GameObject m_objBubble;
	public DelegateHide m_delHide;
	
	private Material m_mtrlMeshBG;
	private RenderTexture m_RenderTexture = null;
	private ParticleSystem m_BubbleParticleSys;
	private FishObject m_FishObject;
	private Transform m_tmBubble;
	private Transform m_tmUnderWaterCam;
	private UNDERWATER_STATE	m_eUnderWaterState;
	private UNDERWATER_STATE	m_ePrevUnderWaterState;
	private UpdateUnderWaterFunc[] m_delUpdateUnderWaterFunc;
	
	//--------------------------------------------------------------------------------
	// Use this for initialization
	void Start ()
	{
		Init();
	}

	//--------------------------------------------------------------------------------
	private void Init()
	{
		InitRenderTexture();
		
		m_mtrlMeshBG = m_objMeshBG.GetComponent<Renderer>().material;
		m_BubbleParticleSys = m_objBubble.GetComponent<ParticleSystem>();
		m_BubbleParticleSys.Stop();
	
		// Six slots, one per handled state; Update indexes the table directly by the state's
		// integer value.
		m_delUpdateUnderWaterFunc = new UpdateUnderWaterFunc[6];
		m_delUpdateUnderWaterFunc[ (int)UNDERWATER_STATE.Idle		] = UpdateIdle;
		m_delUpdateUnderWaterFunc[ (int)UNDERWATER_STATE.Ready		] = UpdateReady;
		m_delUpdateUnderWaterFunc[ (int)UNDERWATER_STATE.ReadyToFlee] = UpdateReadyToFlee;
		m_delUpdateUnderWaterFunc[ (int)UNDERWATER_STATE.Flee		] = UpdateFlee;
		m_delUpdateUnderWaterFunc[ (int)UNDERWATER_STATE.EndAngle	] = UpdateEndAngle;
		m_delUpdateUnderWaterFunc[ (int)UNDERWATER_STATE.Disappear	] = UpdateDisappear;
	}
	
	//--------------------------------------------------------------------------------
	public void ActiveUnderWater(bool bActive)
	{
		// Activation restarts the sequence at Ready; deactivation sets InvalidState.
		gameObject.SetActive(bActive);
		
		if (bActive)
			SetUnderWaterState(UNDERWATER_STATE.Ready);
		else
			SetUnderWaterState(UNDERWATER_STATE.InvalidState);
	}
	
	//--------------------------------------------------------------------------------
	public void PlayUnderWaterWindow()
	{
	}
	
	//--------------------------------------------------------------------------------
	public void PauseUnderWaterWindow()
	{
	}
	
	//--------------------------------------------------------------------------------
	// Update is called once per frame
	void Update ()
	{
		// A negative state value skips dispatch and leaves the object inert.
		if ((int)m_eUnderWaterState < 0)
			return;
			
		m_delUpdateUnderWaterFunc[ (int)m_eUnderWaterState ]();
	}
	
	//--------------------------------------------------------------------------------
	private void InitRenderTexture()
	{
		// Uses a 16-bit depth buffer and no mipmaps. The camera renders only into this texture,
		// which GetRenderTexture and the popup share.
		m_RenderTexture = new RenderTexture(512, 256, 16, RenderTextureFormat.ARGB32);
		m_RenderTexture.wrapMode = TextureWrapMode.Clamp;
		m_RenderTexture.useMipMap = false;
		m_RenderTexture.isPowerOfTwo = true;
		m_RenderTexture.filterMode = FilterMode.Bilinear;
		m_RenderTexture.Create();
		
		m_camUnderWater.targetTexture = m_RenderTexture;
		m_camUnderWater.depthTextureMode = DepthTextureMode.None;
	}
	
	//--------------------------------------------------------------------------------
	public RenderTexture	GetRenderTexture()
	{
		return m_RenderTexture;
	}
	
	//--------------------------------------------------------------------------------
	public void				SetUnderWaterState(UNDERWATER_STATE	eState)
	{
		if (m_eUnderWaterState != eState)
		{
			m_eUnderWaterState = eState;
		}
	}

	//--------------------------------------------------------------------------------
	private void UpdateIdle()
	{
	}
	
	//--------------------------------------------------------------------------------
	private void UpdateReady()
	{
		// One-frame setup. It caches transforms and the fish, starts the bubbles, and faces the
		// bubbles and camera toward the side given by TargetFishInfo.m_bMoveRight, then drops to
		// Idle until a caller sets ReadyToFlee.
		m_tmBubble		= m_objBubble.transform;
		m_BubbleParticleSys.Play();
		
		m_tmUnderWaterCam	= m_camUnderWater.transform;
		if (TargetFishInfo.m_bMoveRight)
		{
			m_tmBubble.eulerAngles		= new Vector3(0, -90, 0);
			m_tmUnderWaterCam.eulerAngles	= new Vector3(0, -55, 0);
		}
		else
		{
			m_tmBubble.eulerAngles		= new Vector3(0, 90, 0);
			m_tmUnderWaterCam.eulerAngles	= new Vector3(0, 55, 0);
		}
		m_tmBubble.position				= new Vector3(0, 0, -10);
		
		m_FishObject = Singleton<InGameProc>.Instance.m_FishObject;
		
		Transform tm = Singleton<InGameProc>.Instance.m_tmMainLight;
		if (tm)
		{
			// Tints the background mesh with the main light's colour so it matches the scene
			// lighting.
			m_mtrlMeshBG.SetColor( "_Color", tm.GetComponent< Light >().color );
		}
		
		SetUnderWaterState(UNDERWATER_STATE.Idle);
	}
	
	//--------------------------------------------------------------------------------
	private void UpdateReadyToFlee()
	{
		PopupLandingFailCamera.Instance.ShowUnderWater( m_RenderTexture );
		Singleton<InGameProc>.Instance.PlayEffectSound(INGAME_EFFECT_SOUND.UnderWater);
		SetUnderWaterState(UNDERWATER_STATE.Flee);
	}
	
	//--------------------------------------------------------------------------------
	private void UpdateFlee()
	{
		Vector3 vPos = m_FishObject.GetLureDummyPosition();
		m_tmBubble.position = vPos;
	
		// The camera turns toward the lure, then its yaw is limited and its pitch zeroed, so it
		// only pans horizontally.
		m_tmUnderWaterCam.LookAt(vPos);
		
		Vector3 vAngle = m_tmUnderWaterCam.eulerAngles;
		
		// Yaw runs from 0 to 360. Moving right, the camera starts at 305 (-55) and may pan up to
		// 70: a yaw of 75 is set to 70, starts the 2.5 s wait and leaves the camera fixed in
		// EndAngle. Moving left, the window runs from 290 through 0 to 55 and ends at 290.
		if (TargetFishInfo.m_bMoveRight)
		{
			if (vAngle.y < 305.0f && vAngle.y > 180.0f)
			{
				vAngle.y = 305.0f;
			}
			else if (vAngle.y > 70.0f && vAngle.y < 180.0f)
			{
				vAngle.y = 70.0f;
				StartCoroutine(UnderWaterWait());
				SetUnderWaterState(UNDERWATER_STATE.EndAngle);
			}
		}
		else 
		{
			if (vAngle.y > 55.0f && vAngle.y < 180.0f)
			{
				vAngle.y = 55.0f;
			}
			else if (vAngle.y < 290.0f && vAngle.y > 180.0f)
			{
				vAngle.y = 290.0f;
				StartCoroutine(UnderWaterWait());
				SetUnderWaterState(UNDERWATER_STATE.EndAngle);
			}
		}
		
		
		vAngle.x = 0.0f;
		m_tmUnderWaterCam.eulerAngles = vAngle;
	}
	
	//--------------------------------------------------------------------------------
	private void UpdateEndAngle()
	{
		// The camera stays at its clamped yaw while the bubbles keep following the lure.
		Vector3 vPos = m_FishObject.GetLureDummyPosition();
		m_tmBubble.position = vPos;
	}
	
	//--------------------------------------------------------------------------------
	private void UpdateDisappear()
	{
		// The popup hides now; UnderWaterHide deactivates the object and sets the fish idle 1.5 s
		// later.
		StartCoroutine(UnderWaterHide());
		PopupLandingFailCamera.Instance.HideUnderWater();
		SetUnderWaterState(UNDERWATER_STATE.Idle);
	}
	
	//--------------------------------------------------------------------------------
	private IEnumerator UnderWaterWait()
	{
		yield return new WaitForSeconds(2.5f);
		SetUnderWaterState(UNDERWATER_STATE.Disappear);
	}
	
	//--------------------------------------------------------------------------------
	private IEnumerator UnderWaterHide()
	{
		yield return new WaitForSeconds(1.5f);
		ActiveUnderWater(false);
		m_FishObject.SetFishState(FISH_STATE.Idle);
	}
	
	//--------------------------------------------------------------------------------
	private IEnumerator UnderWaterHideForTutorial()
	{
		// Like UnderWaterHide, but it also invokes m_delHide, if set, before returning the fish to
		// idle.
		yield return new WaitForSeconds(1.5f);
		ActiveUnderWater(false);
		if (m_delHide != null)
			m_delHide();
		m_FishObject.SetFishState(FISH_STATE.Idle);
	}
}
