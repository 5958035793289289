/*
 * Shows a modal notice popup with a dimmed backdrop and two drug-count widgets, one premium and
 * one normal, and reports the player's answer through m_delegateCommand. A caller gets the popup
 * from the static Instantiate, assigns the delegates, then calls Show. ShowAfter registers the
 * camera with PopupCameraManager before the panel animates in. Hide is public and is also reached
 * from OnEscape; it unregisters the camera, fires m_delegateHide and destroys the object, while
 * Update ticks the backdrop fade every frame.
 */
using UnityEngine;
using System.Collections;

public class PopupEvoDrugCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateCommand( PopupEvoDrugCamera popup, bool yes );
	public delegate void DelegateHide( PopupEvoDrugCamera popup );
	

	public SpriteRoot		m_imgBlack;
	public UIPanel			m_panel;
	public SpriteText		m_textTitle;
	public Transform		m_tmEvoDrugCountPremium;
	public Transform		m_tmEvoDrugCountNormal;
	public SpriteText		m_textContents;
	public UIButton			m_buttonYes;


	EvoDrugCountUI			m_evoDrugCountUIPremium;
	EvoDrugCountUI			m_evoDrugCountUINormal;

	

	/// <summary>
	/// Default no-op delegates let OnYes, OnNo and HideAfter invoke the callbacks without a null
	/// check when the caller assigns nothing.
	/// </summary>
	public DelegateHide		m_delegateHide = delegate( PopupEvoDrugCamera a ) { return; };
	public DelegateCommand	m_delegateCommand = delegate( PopupEvoDrugCamera a, bool b ) { return; };


	TimeAnimation	m_aniBlack = TimeAnimation.Empty;
	


	/// <summary>
	/// Fade callback driven by m_aniBlack: v is halved for alpha, so v = 1 gives 0.5 and v = 0.4
	/// gives 0.2. The image is resized and enabled at the start of a show and disabled when a hide
	/// finishes.
	/// </summary>
	void DelegateAniBlack( float v, TimeAnimation.Ani ani )
	{
		m_imgBlack.Color = new Color( 1.0f, 1.0f, 1.0f, v * 0.5f );
		if ( ani == TimeAnimation.Ani.BeginShow )
		{
			UnityUtil.SetFullSizeMore( m_imgBlack, 1.1f );
			m_imgBlack.gameObject.SetActive( true );
		}
		else if ( ani == TimeAnimation.Ani.EndHide )
		{
			m_imgBlack.gameObject.SetActive( false );
		}
	}


	//----------------------------------------------------
	//	IPopupCamera
	//----------------------------------------------------
	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}


	public void OnEscape()
	{
		if ( D.L ) Debug.Log( "OnEscape" );
		
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}
	//----------------------------------------------------




	void OnDestroy()
	{
		if ( D.L ) Debug.Log( "OnDestroy: " + name );		
	}

	void Awake()
	{
		UnityUtil.SetButtonScript( this );

		// Replaces the Empty placeholder with a 0.2-second fade before any Update runs, then puts
		// it straight into its hidden state.
		m_aniBlack = new TimeAnimation( 0.2f, DelegateAniBlack );
		m_aniBlack.HideJust();

		m_textTitle.LocalizedText		= "#PopupTitle_Notice";
		m_textContents.LocalizedText	= "#Evolution_Adj_Select_Mat_First";
		m_buttonYes.LocalizedText		= "#ButtonOK";
		m_buttonYes.Transitions			= UnityUtil.DefaultButtonAnimation();


		// One prefab load serves both widgets: it is instantiated twice, once under each anchor,
		// offset by -1 on z, and each copy is initialised with its own type.
		Object preMain = Resources.Load("UI/Common/EvoDrugCountUI");

		GameObject obj = Instantiate( preMain ) as GameObject; 
		// If instantiation yields no GameObject, the matching widget field stays null.
		if ( obj != null ) 
		{
			obj.transform.parent				= m_tmEvoDrugCountPremium;
			obj.transform.localPosition	= new Vector3( 0.0f, 0.0f, -1.0f );
			obj.transform.localScale		= Vector3.one;

			m_evoDrugCountUIPremium			= obj.GetComponent<EvoDrugCountUI>();
			m_evoDrugCountUIPremium.Init( EvoDrugCountUI.Type.Premium );
		}   

		obj = Instantiate( preMain ) as GameObject; 
		if ( obj != null ) 
		{
			obj.transform.parent			= m_tmEvoDrugCountNormal;
			obj.transform.localPosition	= new Vector3( 0.0f, 0.0f, -1.0f );
			obj.transform.localScale		= Vector3.one;

			m_evoDrugCountUINormal			= obj.GetComponent<EvoDrugCountUI>();
			m_evoDrugCountUINormal.Init( EvoDrugCountUI.Type.Normal );
		}   
	}
	
	void OnYes()
	{
		// OnYes and OnNo only lock input for 0.5 seconds and forward the choice; they do not close
		// the popup, so the delegate owner must call Hide.
		PluginManager.LockInputTimer( 0.5f );
		m_delegateCommand( this, true );

		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
	}

	void OnNo()
	{
		PluginManager.LockInputTimer( 0.5f );
		m_delegateCommand( this, false );

		SoundManager.Instance.PlayXButtonSound();
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	public void Show()
	{
		StartCoroutine( ShowAfter() );
	}

	public void Hide()
	{
		StartCoroutine( HideAfter() );
	}

	IEnumerator ShowAfter()
	{
		// The camera is registered at once, but the render-camera setup, backdrop fade and
		// bring-in animation wait one frame.
		PopupCameraManager.Push( this, GetType().ToString() );

		yield return null;

		UnityUtil.SetRenderCamera( this );

		m_aniBlack.Show( true );
		m_panel.BringIn();

		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPopUp );
	}

	IEnumerator HideAfter()
	{
		// Waits one frame before unregistering; m_delegateHide runs before Destroy, so the
		// callback still receives a live object.
		yield return null;

		PopupCameraManager.Pop( this );

		m_aniBlack.Show( false );
		m_delegateHide( this );
		

		Destroy( gameObject );
	}


	/// <summary>
	/// Static factory that returns null when the prefab can't be loaded or lacks this component,
	/// destroying the stray clone in the second case; callers must check for null.
	/// </summary>
	static public PopupEvoDrugCamera Instantiate()
	{
		Object preMain			= Resources.Load("UI/PopupPanel/PopupEvoDrugCamera");
		if ( null == preMain )
		{
			if ( D.L ) Debug.LogError( "Resources.Load(PopupEvoDrugCamera) fail" );			
			return null;
		}


		GameObject obj				= Instantiate( preMain ) as GameObject; 
		PopupEvoDrugCamera instance	= obj.GetComponent<PopupEvoDrugCamera>();
		if ( null == instance )
		{
			if ( D.L ) Debug.LogError( "Resources.Load(PopupEvoDrugCamera) -> GetComponent<PopupEvoDrugCamera>() fail" );
			Destroy( obj );
			return null;
		}

		return instance;
	}
}
