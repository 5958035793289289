/*
 * Shows the user buff shop popup that hosts a UserBuffPanel, kept as one cached instance in the
 * static m_popupBuffShop. Instantiate returns the cached instance or loads a new one from
 * Resources. Show waits a frame, then pushes the camera, sets the render camera, fades in the
 * backdrop and brings the panel in. It waits another frame before calling the panel's OnShow. The
 * OK button and Escape lead to OnClose, whose HideAfter pops the camera, dismisses the panel,
 * calls OnHide, destroys the object, clears the cache and calls delClose.
 */
using UnityEngine;
using System.Collections;

public class PopupUserBuffShopCamera : MonoBehaviour, IPopupCamera
{
	public UIPanel			m_panel;
	public SpriteRoot		m_imgBlack;
	
	public SpriteText		m_textTitle;
	public UIButton			m_btnOK;
	
	public UserBuffPanel	m_UserBuffPanel;
	
	public delegate void DelegateClose();
	public DelegateClose	delClose = delegate() {};
	
	/// <summary>
	/// HideAfter sets this back to null, so the next Instantiate loads a fresh copy.
	/// </summary>
	public static PopupUserBuffShopCamera m_popupBuffShop = null;
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;
	void DelegateAniBlack( float v, TimeAnimation.Ani ani )
	{
		m_imgBlack.Color = new Color( 1.0f, 1.0f, 1.0f, v * 0.5f );
		
		switch ( ani )
		{
		case TimeAnimation.Ani.BeginShow:
			UnityUtil.SetFullSizeMore( m_imgBlack, 1.1f );
			m_imgBlack.gameObject.SetActive( true );
			break;
			
		case TimeAnimation.Ani.EndHide:
			m_imgBlack.gameObject.SetActive( false );
			break;
		}
	}
	
	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}
	
	public void OnEscape()
	{
		if( D.L ) Debug.Log( "OnEscape" );
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		OnClose();
	}
	
	// Use this for initialization
	void Start()
	{
		m_aniBlack = new TimeAnimation( 0.2f, new TimeAnimation.DelegateAni( DelegateAniBlack ) );
		m_aniBlack.HideJust();
		
		m_textTitle.LocalizedText = "#UserBuff";
		m_btnOK.LocalizedText = "#ButtonOK";
		// The OK button is wired to OnClose by method name at runtime.
		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnOK.methodToInvoke = "OnClose";
	}
	
	// Update is called once per frame
	void Update()
	{
		m_aniBlack.Update();
	}
	
	public void Show()
	{
		StartCoroutine( ShowAfter() );
		buyCount = 0;
	}
	/// <summary>
	/// Every Show resets this counter to zero.
	/// </summary>
	public static int buyCount = 0;
	IEnumerator ShowAfter()
	{
		yield return null;
		
		PopupCameraManager.Push( this, this.GetType().ToString() );
		
		UnityUtil.SetRenderCamera( this );
		
		m_aniBlack.Show( true );
		
		m_panel.BringIn();
		
		// The second wait gives the panel a frame after BringIn before the buff panel's OnShow
		// runs.
		yield return null;
		
		m_UserBuffPanel.OnShow();
		
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPopUp );
	}
	
	private void OnClose()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonCancel );
		Hide();
	}
	
	private void Hide()
	{
		StartCoroutine( HideAfter() );
	}
	
	IEnumerator HideAfter()
	{
		yield return null;
		
		PopupCameraManager.Pop( this );
		m_panel.Dismiss();
		m_aniBlack.Show( false );
		
		m_UserBuffPanel.OnHide();
		
		Destroy( gameObject );
		
		// The cache is cleared before delClose runs, so a handler that calls Instantiate gets a
		// new popup.
		m_popupBuffShop = null;
		
		delClose();
	}
	
	public static PopupUserBuffShopCamera Instantiate()
	{
		if ( null == m_popupBuffShop )
		{
			Object objUserBuffShop = Resources.Load("UI/PopupPanel/PopupUserBuffShopCamera");
			if (null == objUserBuffShop)
			{
				if ( D.L ) Debug.LogError("Resources.Load(PopupUserBuffShopCamera) fail");
				
				return null;
			}
			
			GameObject objUserBuffShopClone = Instantiate(objUserBuffShop) as GameObject;
			m_popupBuffShop = objUserBuffShopClone.GetComponent<PopupUserBuffShopCamera>();
			
			if (null == m_popupBuffShop)
			{
				if ( D.L ) Debug.LogError("Resources.Load(PopupUserBuffShopCamera) -> GetComponent<PopupUserBuffShopCamera>() fail");
				Destroy(objUserBuffShopClone);
				
				return null;
			}
		}
		
		return m_popupBuffShop;
	}
}
