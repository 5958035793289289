/*
 * Shows a popup listing guild buffs through GuildBuffPanel and keeps at most one instance in the
 * static m_popupBuffShop. Instantiate returns that instance or loads the prefab. Start sets the
 * texts and wires OK to OnClose. Show waits a frame to register and fade in, then another frame
 * before telling the panel to show. HideAfter clears the static after destroying the object, so
 * the next Instantiate builds a new popup.
 */
using UnityEngine;
using System.Collections;

public class PopupGuildBuffShopCamera : MonoBehaviour, IPopupCamera
{	
	#region PUBLIC
	public SpriteRoot		m_imgBlack;
	public UIPanel        	m_panel;
	public SpriteText       m_textTitle;
	public UIButton         m_btnOK;
	
	public GuildBuffPanel   m_GuildBuffPanel;
	#endregion
	
    /// <summary>
    /// Single live instance, set by Instantiate and cleared in HideAfter.
    /// </summary>
    public static PopupGuildBuffShopCamera m_popupBuffShop = null;
	
	#region PRIVATE	
	private TimeAnimation	m_aniBlack			= TimeAnimation.Empty;
	#endregion
	
	#region FUNCTION
    // Event
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f,  v*0.5f);
		if ( ani == TimeAnimation.Ani.BeginShow )
		{
			// Scaled to 1.1, slightly past full screen.
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive( true );
		}
		else if ( ani == TimeAnimation.Ani.EndHide )
		{
			m_imgBlack.gameObject.SetActive( false );
		}
	}
	
	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}
	
    // BackKey
	public void OnEscape()
	{
		if ( D.L ) Debug.Log("OnEscape");
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		OnClose();
	}
	
	private void Start()
    {
    	m_aniBlack = new TimeAnimation( 0.2f, new TimeAnimation.DelegateAni( DelegateAniBlack ) );
        m_aniBlack.HideJust();
        
        m_textTitle.LocalizedText = "#GUILD_BUF";
        m_btnOK.LocalizedText = "#ButtonOK";
        
        // OK is wired in code to the private OnClose, found by method name.
        m_btnOK.scriptWithMethodToInvoke = this;
        m_btnOK.methodToInvoke = "OnClose";
    }
    
    private void Update()
    {
    	m_aniBlack.Update();
    }
	

	// Callback
    #region CALLBACK
	public void Show()
    {
        StartCoroutine( ShowAfter() );
    }
    
    IEnumerator ShowAfter()
    {
        yield return null;
        PopupCameraManager.Push(this,this.GetType().ToString());
        UnityUtil.SetRenderCamera(this);
    	m_aniBlack.Show( true );
    	m_panel.BringIn();
    	
    	// A second frame passes after the panel starts sliding in before GuildBuffPanel.OnShow
    	// runs.
    	yield return null;
    	
    	m_GuildBuffPanel.OnShow();
        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPopUp );
    }
    
    private void OnClose()
    {
        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonCancel );
		Hide();
    }
    
    // Display
    private void Hide()
    {
        StartCoroutine( HideAfter() );
    }
    
	IEnumerator HideAfter()
    {
    	yield return null;
        PopupCameraManager.Pop(this);
        m_panel.Dismiss();
    	m_aniBlack.Show( false );
        m_GuildBuffPanel.OnHide();
        Destroy( gameObject );
        // Cleared after Destroy is requested, which lets Instantiate load a fresh prefab next
        // time.
        m_popupBuffShop = null;
    }
        
    private void OnToolTipPress01()
    {
        if ( D.L ) Debug.Log("OnToolTipPress01");
        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
        string strDesc = Localization.Get("#GuildBuff_Tooltip");
        GParticleCamera.ShowToolTip( strDesc, transform, TextAnchor.MiddleRight );
    }
    
    #endregion
    

    // Instantiate
    public static PopupGuildBuffShopCamera Instantiate()
    {
        // Returns the existing popup when one is alive, without loading again.
        if ( m_popupBuffShop == null )
        {
    		Object obj = Resources.Load("UI/PopupPanel/PopupGuildBuffShopCamera");
    		if ( null == obj )
    		{
    			if(D.L) Debug.LogError("Resources.Load(PopupGuildBuffShopCamera) fail");
    			return null;
    		}
    		
    		GameObject goBuffShopCamera = (GameObject)Instantiate(obj);
            
            m_popupBuffShop = goBuffShopCamera.GetComponent<PopupGuildBuffShopCamera>();
    		if ( null == m_popupBuffShop )
    		{
    			if(D.L) Debug.LogError("Resources.Load(PopupGuildBuffShopCamera) -> GetComponent<PopupGuildBuffShopCamera>() fail");
    			
    			Destroy( goBuffShopCamera );
    			
    			return null;
    		}
        }

        return m_popupBuffShop;
    }
	#endregion
}
