/*
 * Confirms a purchase by showing a gold or cash price behind a dimming overlay, and reports the
 * player's choice through two delegates. A caller gets an instance from Instantiate, sets the
 * price with Init, assigns the delegates and calls Show. Show and Hide each wait one frame, then
 * register or unregister the popup with PopupCameraManager and animate the panel and overlay. Hide
 * then destroys the object. Escape and the close button both lead to Hide, while the buy button
 * only raises m_delegateYes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupBuyCamera : MonoBehaviour,
	IPopupCamera
{
	public UIPanel m_panel;
	public SpriteRoot m_imgBlack;
	public SpriteText m_textTitle;
	public SpriteText m_textDesc;
	public SpriteText m_textBtnName;
	public GameObject m_objIconGold;
	public GameObject m_objIconCash;

	public delegate void DelegateClose();
	public delegate void DelegateYes(PopupBuyCamera p);
	/// <summary>
	/// Defaults are empty lambdas, so HideAfter and OnYes can invoke them even when the caller
	/// assigns nothing.
	/// </summary>
	public DelegateClose m_delegateClose = ()=>{};
	public DelegateYes m_delegateYes = (PopupBuyCamera p)=>{};
	private static DelegateClose m_dgClose;
	private static DelegateYes m_dgYes;

	BCryptInt __iGold = new BCryptInt(true);
	public int m_iGold
	{
		get { return __iGold.val; }
		set { __iGold.val = value; }
	}
	BCryptInt __iCash = new BCryptInt(true);
	public int m_iCash
	{
		get { return __iCash.val; }
		set { __iCash.val = value; }
	}
	
	TimeAnimation m_aniBlack = TimeAnimation.Empty;
	
	
	void DelegateAniBlack( float v, TimeAnimation.Ani ani )
	{
		// Alpha is half the animation value, so the black image is at most 50% opaque. It is
		// activated and stretched to 1.1 times full size when showing begins, and deactivated once
		// hiding ends.
		m_imgBlack.Color = new Color( 1f, 1f, 1f, v * 0.5f );
		if ( TimeAnimation.Ani.BeginShow == ani )
		{
			m_imgBlack.gameObject.SetActive( true );
			UnityUtil.SetFullSizeMore( m_imgBlack, 1.1f );
		}
		else if ( TimeAnimation.Ani.EndHide == ani )
		{
			m_imgBlack.gameObject.SetActive( false );
		}
	}
	
	
	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}
	public void OnEscape()
	{
		if ( D.L ) Debug.Log( "OnEscape" );
		OnHide();
	}
	
	
	void Awake()
	{
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
	}
	
	void Start()
	{
		UnityUtil.CheckRenderCamera( this, GetComponent<Camera>() );
		UnityUtil.SetButtonScript(this);
	}
	
	void Update()
	{
		m_aniBlack.Update();
	}

	public void Init( int iGold, int iCash )
	{
		// Gold is chosen whenever iGold is positive, otherwise cash is shown even if iCash is
		// zero. For example, Init(500, 300) shows gold 500 and Init(0, 300) shows cash 300.
		bool bGold = iGold > 0 ? true : false;
		int iValue = bGold ? iGold : iCash;

		if ( bGold )
		{
			m_objIconGold.SetActive( true );
			m_objIconCash.SetActive( false );

			m_textBtnName.Color = new Color( 1f, 0.93f, 0.49f );
		}
		else
		{
			m_objIconGold.SetActive( false );
			m_objIconCash.SetActive( true );

			m_textBtnName.Color = new Color( 0.69f, 1f, 0.8f );
		}

		m_textBtnName.LocalizedText = Localization.GetRealCurrency( iValue );
	}
	
	public void Show()
	{
		StartCoroutine( ShowAfter() );
	}
	IEnumerator ShowAfter()
	{
		yield return null;
		
		PopupCameraManager.Push( this, GetType().ToString() );
		
		m_aniBlack.Show(true);
		m_panel.BringIn();
		
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPopUp );
	}
	
	public void Hide()
	{
		StartCoroutine( HideAfter() );
	}
	IEnumerator HideAfter()
	{
		yield return null;
		
		// The close delegate runs before Pop and Destroy, so it still sees a live popup.
		m_delegateClose();
		
		PopupCameraManager.Pop(this);

		m_panel.Dismiss();
		m_aniBlack.Show(false);
		
		Destroy( gameObject );
	}
	
	void OnYes()
	{
		if ( D.L ) Debug.Log( "OnYes" );

		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonBuy );
		
		// This does not hide the popup; the handler receives this instance and must close it
		// itself.
		m_delegateYes( this );
	}
	
	void OnHide()
	{
		if ( D.L ) Debug.Log( "OnHide" );

		SoundManager.Instance.PlayXButtonSound();
		
		Hide();
	}
	
	public static PopupBuyCamera Instantiate()
	{
		UnityEngine.Object o = Resources.Load( "UI/PopupPanel/PopupBuyCamera" );
		// Returns null when the prefab or its component is missing, destroying the spawned object
		// in the second case, so callers must null-check.
		if ( null == o )
		{
			if ( D.L ) Debug.LogError( "Resources.Load(PopupBuyCamera) fail" );
			return null;
		}
		
		GameObject kO = Instantiate( o ) as GameObject;
		
		PopupBuyCamera k = kO.GetComponent<PopupBuyCamera>();
		if ( null == k )
		{
			if ( D.L ) Debug.LogError( "Resources.Load(PopupBuyCamera) -> GetComponent<PopupBuyCamera>() fail" );
			Destroy( kO );
			return null;
		}
		
		return k;
	}
}
