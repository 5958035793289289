/*
 * Shows one guild battle popup that hosts either the apply panel (used for Apply and Waiting) or
 * the running panel, loading the chosen prefab from Resources and parenting it under m_tmParent.
 * Switching type destroys the other panel, so at most one sub-panel is wanted at a time. Callers
 * get the shared instance from Instantiate, call Init with a type before showing, then Show, which
 * hands the popup to PopupPriorityManager. ShowNow pushes the camera, activates the object and
 * runs ShowAfter to initialise the panel and animate it in. Hide, reached from OK or Escape,
 * reverses this but keeps the object alive for reuse.
 */
using UnityEngine;
using System.Collections;

public class PopupGuildBattleCamera : MonoBehaviour, IPopupCamera {
	//參考
	public UIPanel					m_panel;
	public Transform				m_tmParent;
	public SpriteText				m_textTitle;
	public SpriteRoot				m_imgBlack;
	public UIButton 				m_btnOK;
	/// <summary>
	/// Hides the inherited camera member and is filled lazily by GetCamera.
	/// </summary>
	private new Camera				m_Camera;
	/// <summary>
	/// Script of the last panel SetUIType attached; ShowAfter calls into it without a check, so
	/// Init must run before ShowNow.
	/// </summary>
	private GuildBattlePanelBase	m_panelScript	= null;
	private GameObject				m_objApplyPanel	= null;
	private GameObject				m_objRunningPanel	= null;

	//動畫
	private TimeAnimation			m_aniBlack		= TimeAnimation.Empty;

	//視窗類型
	public enum UIType
	{
		Apply,
		Running,
		Waiting,
	}

	//---
	//---實作--IPopupCamera----S
	public Camera GetCamera()
	{
		if( m_Camera == null )
			m_Camera = GetComponent<Camera>();

		return m_Camera;
	}

	public void OnEscape() 
	{
		if( D.L ) Debug.Log( "OnEscape" );
		// Escape takes the same path as the OK button, including its confirm sound.
		OnOK();
	}
	//---實作--IPopupCamera----E
	//---
	
	//--------------------------------
	//---callback
	public PopupDelegateClose m_delClose = delegate(){};

	/// <summary>
	/// v is the animation's progress, and alpha is half of it, so a fully shown backdrop is 50%
	/// opaque (v = 0.4 gives alpha 0.2).
	/// </summary>
	private void DelegateAniBlack( float v, TimeAnimation.Ani ani )
	{
		m_imgBlack.Color = new Color( 1f, 1f, 1f, v * 0.5f );

		if( ani == TimeAnimation.Ani.BeginShow )
		{
			UnityUtil.SetFullSizeMore( m_imgBlack, 1.1f );
			m_imgBlack.gameObject.SetActive( true );
		}
		else if( ani == TimeAnimation.Ani.EndHide )
		{
			m_imgBlack.gameObject.SetActive( false );
		}
	}

	//---
	private void Awake()
	{
		// A 0.2 second fade driven by Update, put into its hidden state at once so the backdrop
		// starts invisible.
		m_aniBlack					= new TimeAnimation( 0.2f, DelegateAniBlack );
		m_aniBlack.HideJust();
	}

	private void Start()
	{
		// The button finds OnOK by name, so renaming that method breaks the OK button.
		m_btnOK.scriptWithMethodToInvoke	= this;
		m_btnOK.methodToInvoke				= "OnOK";
		m_btnOK.LocalizedText				= "#ButtonOK";

		m_textTitle.LocalizedText			= "#GuildBattleTitle";
	}

	private void Update()
	{
		if( m_aniBlack != null )
			m_aniBlack.Update();
	}

	//
	private void SafeDestroy( GameObject obj )
	{
		if( GameObjectUtil.IsNotNull( obj ) )
		{
			Destroy( obj );
		}
	}

	/// <summary>
	/// Apply and Waiting share one branch, so both show the apply panel. An existing panel instance
	/// is reused; otherwise its prefab is loaded and instantiated.
	/// </summary>
	private void SetUIType( UIType eType )
	{
		//
		string strPath = null;
		Object objBundle;
		Transform tmChild = null;
		switch( eType )
		{
		case UIType.Apply:
		case UIType.Waiting:
			SafeDestroy( m_objRunningPanel );

			if( m_objApplyPanel == null )
			{
				strPath = "UI/PopupPanel/GuildBattleApplyPanel";
				
				objBundle		= Resources.Load( strPath );
				m_objApplyPanel	= Instantiate( objBundle ) as GameObject;
				if( m_objApplyPanel != null )
				{
					m_panelScript	= m_objApplyPanel.GetComponent<GuildBattleApplyPanel>();
					tmChild			= m_objApplyPanel.transform;
				}
			}
			else
			{
				m_panelScript	= m_objApplyPanel.GetComponent<GuildBattleApplyPanel>();
				tmChild			= m_objApplyPanel.transform;
			}
			break;
			
		case UIType.Running:
			SafeDestroy( m_objApplyPanel );
			
			if( m_objRunningPanel == null )
			{
				strPath = "UI/PopupPanel/GuildBattleRunningPanel";
				
				objBundle			= Resources.Load( strPath );
				m_objRunningPanel	= Instantiate( objBundle ) as GameObject;
				if( m_objRunningPanel != null )
				{
					m_panelScript	= m_objRunningPanel.GetComponent<GuildBattleRunningPanel>();
					tmChild			= m_objRunningPanel.transform;
				}
			}
			else
			{
				m_panelScript	= m_objRunningPanel.GetComponent<GuildBattleRunningPanel>();
				tmChild			= m_objRunningPanel.transform;
			}
			break;
		}

		//
		if( tmChild != null )
		{
			// Reparenting keeps world scale, so scale is reset to one and the panel is placed at
			// the parent's origin, offset -0.1 on z.
			tmChild.parent		= m_tmParent;
			tmChild.localScale	= Vector3.one;
			TransformUtil.LocalPosition( tmChild, 0f, 0f, -0.1f );
		}
	}

	/// <summary>
	/// Replaces the empty default delegate, so passing null leaves Hide with nothing to call.
	/// </summary>
	public void Init( UIType eType, PopupDelegateClose delClose = null )
	{
		m_delClose		= delClose;
		
		SetUIType( eType );
	}

	/// <summary>
	/// Does nothing until Init has attached a panel; it then switches type and reinitialises the
	/// panel.
	/// </summary>
	public void ForceUpdateUI( UIType eType )
	{
		if( m_panelScript == null )
		{
			return;
		}

		SetUIType( eType );
		
		m_panelScript.Init();
	}

	public void Refresh()
	{
		if( m_panelScript != null )
			m_panelScript.Refresh();
	}
	
	public void Show()
	{
		PopupPriorityManager.ShowRequest( this );
	}
	
	public void ShowNow()
	{
		// The object is activated before StartCoroutine because Unity cannot start a coroutine on
		// an inactive GameObject.
		PopupCameraManager.Push( this, GetType().ToString() );
		
		m_aniBlack.HideJust();
		
		gameObject.SetActive( true );
		
		StartCoroutine( ShowAfter() );
	}
	
	private IEnumerator ShowAfter()
	{
		m_panelScript.Init();
		
		// The panel is initialised in the activation frame; sound, fade and BringIn wait one
		// frame.
		yield return null;
		
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPopUp );
		m_aniBlack.Show( true );
		m_panel.BringIn();
		
		m_panelScript.OnShow();
		
		yield return new WaitForSeconds( 0.3f );

		// After 0.3 seconds, shows the auto-apply notice if GuildInfo.Battle has flagged it.
		if( GuildInfo.Battle.m_bShowDisabledAutoApply )
		{
			GuildInfo.Battle.ShowDisabledAutoApply();
		}
	}
	
	public void Hide()
	{
		if( UnityScene.IsInWorldMap )
			WorldMapUtil.RefreshWorldMapAll();

		PopupCameraManager.Pop( this );

		m_aniBlack.Show( false );
		
		//好像每座標gameObject.SetActive( false )
		TransformUtil.LocalPosition( m_panel.transform, 0f, 400f, 98f );
		
		// The object is deactivated, not destroyed, so the static instance stays valid for the
		// next Instantiate call.
		gameObject.SetActive( false );

		if( m_delClose != null )
		{
			m_delClose();
		}
	}
	
	//--------------------------------
	//---UI拉lis
	private void OnOK()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
		
		Hide();
	}
	//--------------------------------
	
	//---Static--
	private static PopupGuildBattleCamera m_popup;
	/// <summary>
	/// Returns the cached instance when one exists. If the component lookup fails, m_popup is left
	/// null, so a later call tries again.
	/// </summary>
	public static PopupGuildBattleCamera Instantiate()
	{
		if( m_popup != null )
		{
			return m_popup;
		}
		
		GameObject objRes	= ObjectPool.Instantiate( "UI/PopupPanel/PopupGuildBattleCamera" );
		m_popup				= objRes.GetComponent<PopupGuildBattleCamera>();
		if( UnityUtil.IsNull( "GetComponente<PopupGuildBattleCamera> error", m_popup ) )
		{
			return null;
		}
		
		return m_popup;
	}
}
