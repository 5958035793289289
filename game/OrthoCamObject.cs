/*
 * Composites the scene through this orthographic camera: in OnRenderImage it feeds a main-camera
 * render texture through the main camera object's DOF material, with the second camera's layer
 * bound as _2ndLayerTex. Start picks the regular or skill main camera object by scene flag, finds
 * the second camera, adds disabled motion blur and water ripple effects, then disables itself
 * until EnableOrthoCamera turns it on. Drop-item mode raises the second camera's depth to 10 and
 * later restores the depth cached in Start.
 */
using UnityEngine;

/**
 * @brief		각 카메라가 바라보는 2d, gui object 담당하는 클래스
 * @version		1.0
 */

public class OrthoCamObject : MonoBehaviour
{
	MainCamObject m_MainCamObject = null;
	SkillMainCamObject m_SkillMainCamObj = null;
	SecondCamObject m_2ndCamObject = null;

	private MotionBlur m_MotionBlur = null;
	private WaterRipple m_WaterRipple = null;

	/// <summary>
	/// Cached in Start so RenderForDropItemMode can restore it after raising the depth to 10.
	/// </summary>
	private float m_old2ndCamDepth;	//기존의 2차 layer 수치

	private bool m_bActive		= false;

	public bool m_bRenderForDropItem	{ get; private set;}
	void Start()
	{
		GetComponent<Camera>().backgroundColor	= Color.clear;
		
		// With Nothing the camera never clears its target; low-performance devices get the same
		// value whatever flag is passed.
		SetClearFlag( CameraClearFlags.Nothing );
		
		GameObject mainCamObject = GameObject.FindWithTag("MainCamera");
		// Only one of the two main-camera fields is set; in a scene that is neither, both stay
		// null and OnRenderImage takes neither branch.
		if (UnityScene.IsInGame)
		{
			m_MainCamObject = mainCamObject.GetComponent<MainCamObject>();
		}
		else if (UnityScene.IsInGameSkill)
		{
			m_SkillMainCamObj = mainCamObject.GetComponent<SkillMainCamObject>();
		}
		

		GameObject _2ndCameraObject	= GameObject.FindWithTag("SecondCamera");
		m_2ndCamObject	= _2ndCameraObject.GetComponent<SecondCamObject>();
		


		//기본적으로 포스트 이펙트는 꺼둔다. 
		AddPostEffect();
		
		// A disabled behaviour gets no OnRenderImage calls, so no compositing happens until
		// EnableOrthoCamera(true).
		this.enabled	= false;
		
		m_bRenderForDropItem	= false;
		
		m_old2ndCamDepth	= m_2ndCamObject.GetComponent<Camera>().depth;
	}
	
	void Update()
	{
	}
	
	//포스트 effect 관련
	void AddPostEffect()
	{
		m_MotionBlur		= gameObject.AddComponent<MotionBlur>();
		m_MotionBlur.shader	= Resources.Load("Shader/MotionBlur") as Shader;
		m_MotionBlur.enabled= false;	//default는 꺼둔다
		
		m_WaterRipple	= gameObject.AddComponent<WaterRipple>();
		m_WaterRipple.shader	= Resources.Load("Shader/WaterRipple") as Shader;
		m_WaterRipple.SetEnableWaterRipple( false );	//기본적으로 false
	}

	
	public void SetClearFlag(CameraClearFlags flag)
	{
		if (UserInfo.LowPerformanceDevice)
			GetComponent<Camera>().clearFlags = CameraClearFlags.Nothing;
		else
			GetComponent<Camera>().clearFlags = flag;
	}
	
	
	//이 카메라 그릴지 말지 결정하기
	public void EnableOrthoCamera(bool bEnable)
	{
		if (UserInfo.LowPerformanceDevice)
			return;

		this.enabled =  bEnable;
	}
	
	//motion blur 켜기
	public void EnableMotionBlur( bool bEnable )
	{
		if (UserInfo.LowPerformanceDevice)
			return;
		
		m_MotionBlur.enabled	= bEnable;
	}
	
    public bool EnableWaterRipple( bool bEnable, string strBumpTexName )
    {
		if (UserInfo.LowPerformanceDevice)
			return false;
        if (null == m_WaterRipple)
            return false;

        // Returns false when the effect is already in the requested state, so true means the state
        // actually changed.
        if (m_WaterRipple.enabled == bEnable)
            return false;

        if (bEnable) // turn on
        {
            // set water ripple
            m_WaterRipple.Reset();
            // set bump texture
            if (null == m_WaterRipple.BumpTexture || m_WaterRipple.BumpTexture.name != strBumpTexName)
            {
                string strRippleResPath = "Texture/" + strBumpTexName;
                m_WaterRipple.BumpTexture = Resources.Load(strRippleResPath) as Texture2D;
            }
        }
                
		m_WaterRipple.SetEnableWaterRipple( bEnable );
        return true;
    }

	public void RenderForDropItemMode(bool bEnable)
	{
		if (UserInfo.LowPerformanceDevice)
		{
			// On low-performance devices only the depth changes; m_bRenderForDropItem stays false,
			// so OnRenderImage never takes the drop-item path.
			m_2ndCamObject.GetComponent<Camera>().depth = bEnable ? 10f : m_old2ndCamDepth;
			return;
		}
		
		m_bRenderForDropItem	= bEnable;

		if (m_bRenderForDropItem)
		{
			// The argument is always the inverse of the mode: false when drop-item mode turns on,
			// true when it turns off.
			m_2ndCamObject.ActiveRenderTexture(! m_bRenderForDropItem);
			m_2ndCamObject.SetClearFlag( CameraClearFlags.Depth );
			m_2ndCamObject.GetComponent<Camera>().depth	= 10.0f; 
		}
		else
		{
			m_2ndCamObject.ActiveRenderTexture(! m_bRenderForDropItem);
			m_2ndCamObject.SetClearFlag( CameraClearFlags.SolidColor );
			m_2ndCamObject.GetComponent<Camera>().depth	= m_old2ndCamDepth; 
		}
	}
	
	/// <summary>
	/// Every blit uses pass 1 and ignores source. In drop-item mode the second render texture
	/// serves as both input and _2ndLayerTex; with DOF it is blitted under the second camera's
	/// layer; with only bEnable the main render texture is used instead. If neither flag is set,
	/// nothing is written to destination.
	/// </summary>
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (UnityScene.IsInGame)
		{
			if (m_bRenderForDropItem)
			{
				m_MainCamObject.GetDofMaterial().SetTexture("_2ndLayerTex", m_MainCamObject.GetRenderTexture2nd());
				Graphics.Blit(m_MainCamObject.GetRenderTexture2nd(), destination, m_MainCamObject.GetDofMaterial(), 1);
				return;	
			}
			
			if (PostEffectType.bDOF)
			{
				m_MainCamObject.GetDofMaterial().SetTexture("_2ndLayerTex", m_2ndCamObject.GetRenderTexture());
				Graphics.Blit(m_MainCamObject.GetRenderTexture2nd(), destination, m_MainCamObject.GetDofMaterial(), 1);
			}
			else if (PostEffectType.bEnable)
			{
				m_MainCamObject.GetDofMaterial().SetTexture("_2ndLayerTex", m_2ndCamObject.GetRenderTexture());
				Graphics.Blit(m_MainCamObject.GetRenderTexture(), destination, m_MainCamObject.GetDofMaterial(), 1);
			}
		}
		else if (UnityScene.IsInGameSkill)
		{
			// Mirrors the in-game branch, using the skill main camera object's material and
			// textures.
			if (m_bRenderForDropItem)
			{
				m_SkillMainCamObj.GetDofMaterial().SetTexture("_2ndLayerTex", m_SkillMainCamObj.GetRenderTexture2nd());
				Graphics.Blit(m_SkillMainCamObj.GetRenderTexture2nd(), destination, m_SkillMainCamObj.GetDofMaterial(), 1);
				return;			
			}
			
			if (PostEffectType.bDOF)
			{
				m_SkillMainCamObj.GetDofMaterial().SetTexture("_2ndLayerTex", m_2ndCamObject.GetRenderTexture());
				Graphics.Blit(m_SkillMainCamObj.GetRenderTexture2nd(), destination, m_SkillMainCamObj.GetDofMaterial(), 1);
			}
			else if (PostEffectType.bEnable)
			{
				m_SkillMainCamObj.GetDofMaterial().SetTexture("_2ndLayerTex", m_2ndCamObject.GetRenderTexture());
				Graphics.Blit(m_SkillMainCamObj.GetRenderTexture(), destination, m_SkillMainCamObj.GetDofMaterial(), 1);
			}
		}
	}
	
}
