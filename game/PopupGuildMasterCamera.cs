/*
 * Shows a four-tab guild popup behind a dimming overlay, and waits for the user-search and
 * join-request panels to finish their first load before it appears. Callers create it with
 * Instantiate and then call Show. ShowAfter pushes it onto PopupCameraManager at once; if either
 * panel reports a failed request, it pops and destroys itself instead. Once the popup is visible,
 * it subscribes GuildNewEventHandler so guild events can toggle new marks on tab buttons 2 and 3.
 * HideAfter pops the popup, runs m_delegateClose, unsubscribes the handler and destroys the
 * object.
 */
using UnityEngine;
using System.Collections;

public class PopupGuildMasterCamera : MonoBehaviour , IPopupCamera
{
	public SpriteRoot		m_imgBlack ;
	public UIPanel			m_panel ;
	public UIButton			m_buttonYes ;

	public UITabButtonCtrl 	m_TabCtrl ;
	public Transform[]   	m_tmTabBtns;
	public GameObject[]     m_goTabs;
	// popup
	public UserSearchPanel 	m_panelUserSearch;
	public GuildReqJoinPanel m_panelReqJoin;
	
	/// <summary>
	/// Defaults to an empty lambda, so HideAfter can call it even when the opener assigns nothing.
	/// </summary>
	public PopupCashV2Camera.DelegateClose		m_delegateClose = () => {} ;

	/// <summary>
	/// Holds TimeAnimation.Empty until Awake builds the 0.2-second animation that drives
	/// DelegateAniBlack.
	/// </summary>
	private TimeAnimation	m_aniBlack = TimeAnimation.Empty ;

	/// <summary>
	/// Tab index handed to m_TabCtrl.Init in Start; it is 0 unless changed, and after each tab
	/// event it mirrors the control's SelectedIndex.
	/// </summary>
	private int m_iCurrentTap;
	/// <summary>
	/// Last badge states applied; the Set methods compare against these to skip repeated calls, and
	/// the mark objects are created lazily on first change.
	/// </summary>
	private bool			m_bNewRequest = false;
	private GameObject 		m_objNewRequestOnTab = null;
	private bool			m_bNewSearch = false;
	private GameObject 		m_objNewSearchOnTab = null;

	private void DelegateAniBlack( float v, TimeAnimation.Ani ani )
	{
		// Overlay alpha is half the animation value, so a fully shown animation (v = 1) gives
		// alpha 0.5.
		m_imgBlack.Color = new Color( 1f, 1f, 1f, v * 0.5f ) ;
		
		if( ani == TimeAnimation.Ani.EndShow )
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive( true ) ;
		}
		else if( ani == TimeAnimation.Ani.EndHide )
		{
			m_imgBlack.gameObject.SetActive( false ) ;
		}
	}

	public Camera GetCamera()
	{
		return GetComponent<Camera>() ;
	}
		
	public void OnEscape()
	{
		if( D.L )Debug.Log( "OnEscape" ) ;
		
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress ) ;
		
		OnClose() ;
	}

	void Awake()
	{
		UnityUtil.CheckRenderCamera( this, GetComponent<Camera>() ) ;
		
		m_aniBlack = new TimeAnimation( .2f, DelegateAniBlack ) ;
		m_aniBlack.HideJust() ;
	}

	// Use this for initialization
	void Start () {

		if (null != m_TabCtrl)
		{
			// Key order defines the tab indices: index 2 carries the join-request badge and index
			// 3 the league-search badge, and selecting index 3 marks the search news as read.
			string[] strKey = {"#USER_SEARCH", "#GUILD_INVITED", "#GUILD_REQJOIN", "#GUILD_SEARCHLEAGUE_S"};

			m_TabCtrl.Init(m_iCurrentTap, OnTapEventAfter, strKey);
			m_TabCtrl.ResizeByLineCount(2);
			m_TabCtrl.SetTextColor(new Color(1f, 1f, 1f), new Color(38f / 255f, 94f / 255f, 148f / 255f));
			ChangeTabObjs(m_iCurrentTap);		
		}

		m_buttonYes.spriteText.LocalizedText = "#ButtonOK";
	}
	
	// Update is called once per frame
	void Update () {
		m_aniBlack.Update() ;	
	}

	private void OnClose() {
		Hide ();
	}

	public void Show(){
		StartCoroutine( ShowAfter(0.3f) );
	}

	public void Hide() {
		StartCoroutine( HideAfter() );
	}

	private IEnumerator ShowAfter( float delay )
	{
		PopupCameraManager.Push( this, GetType().ToString() ) ;	// 리소스 로딩 이전에 출력해줘야 한다 - 미리 백업

		if( m_panelUserSearch!=null ){
			// Polls once per frame; the search panel is waited on before the join panel, and a
			// failed request on either ends the coroutine after undoing the Push.
			while(m_panelUserSearch.IsDoneFirstLoad == false){
				if(m_panelUserSearch.IsFailedReqSearch){
					PopupCameraManager.Pop(this);
					Destroy( gameObject ) ;
					yield break;
				}
				yield return null;
			}
		}
		if( m_panelReqJoin!=null ){
			while(m_panelReqJoin.IsDoneFirstLoad == false){
				if(m_panelReqJoin.IsFailedReqJoin){
					PopupCameraManager.Pop(this);
					Destroy( gameObject ) ;
					yield break;
				}
				yield return null;
			}
		}

		// Reached only when both panels have finished loading.
		UnityUtil.SetRenderCamera( this ) ;
		m_aniBlack.Show( true ) ;
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPopUp ) ;

		// Subscribed only on the success path, so the early-exit branches have nothing to remove;
		// HideAfter removes it.
		GuildInfo.AddNewEventHandler(GuildNewEventHandler);

		// update new mark infos
		bool isNewRequest = GuildInfo.IsGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.USER_REQ);
		SetGuildJoinReqeustNew(isNewRequest);
		bool isNewSearch = GuildTutInfo.IsGuildSearchNew();
		SetGuildSearchNew(isNewSearch);
	}
	
	private IEnumerator HideAfter()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm ) ;
		yield return null ;

		PopupCameraManager.Pop( this ) ;
		m_panel.Dismiss() ;
		m_aniBlack.Show( false ) ;

		// The close callback runs before the handler is removed and the object destroyed.
		if( m_delegateClose != null ) m_delegateClose() ;

		GuildInfo.RemoveNewEventHandler(GuildNewEventHandler);

		Destroy( gameObject ) ;
	}

	private void OnTapEventAfter(int idx)
	{
		if (null != m_TabCtrl)
		{
			m_TabCtrl.UpdateUI(idx);
			ChangeTabObjs(idx);
			
			m_iCurrentTap = m_TabCtrl.SelectedIndex;
		}
	}

	/// <summary>
	/// Changes the tab objects.
	/// </summary>
	/// <param name="idx">Index.</param>
	private void ChangeTabObjs(int idx)
	{
		if (null != m_goTabs && m_goTabs.Length >= 3)
		{
			// 한 Tab당 하나의 PopupPanelObject를 갖고 있는 구조이므로 Index별로 Active 처리한다
			m_goTabs [idx % 4].SetActive (true);
			m_goTabs [(idx + 1) % 4].SetActive (false);
			m_goTabs [(idx + 2) % 4].SetActive (false);
			m_goTabs [(idx + 3) % 4].SetActive (false);

			// check
			if( idx == 3 )	// SearchLeague Tab
			{
				// read popup
				GuildTutInfo.SaveGuildSearchNew();
			}
		}
	}

	/// <summary>
	/// Loads the prefab from Resources. Returns null when the prefab is missing or has no
	/// PopupGuildMasterCamera; in the second case the clone is destroyed first.
	/// </summary>
	public static PopupGuildMasterCamera Instantiate()
	{
		var prefab = Resources.Load("UI/PopupPanel/PopupGuildMasterCamera");
		
		if( null == prefab )
		{
			if( D.L ) Debug.LogError( "Resources.Load(PopupGuildMasterCamera) fail" ) ;
			return null ;
		}
		
		GameObject gameObject = Instantiate(prefab) as GameObject ;
		PopupGuildMasterCamera comp = gameObject.GetComponent<PopupGuildMasterCamera>() ;
		if( null == comp )
		{
			if( D.L ) Debug.LogError( "Resources.Load(PopupGuildMasterCamera) -> GetComponent<PopupGuildMasterCamera>() fail" ) ;
			Destroy( gameObject ) ;
			return null ;
		}
		
		return comp ;
	}
	
	private void OnYes()
	{
		// Blocks input for half a second while the popup closes.
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm ) ;
		Hide();
	}

	/// <summary>
	/// Only USER_REQ and GUILD_SEARCH events change badges; any command other than Add clears the
	/// badge.
	/// </summary>
	private void GuildNewEventHandler(object sender, GuildNewEventArgs arg)
	{
		// check current handler is ok
		if (arg.NewType == GuildInfo.eGUILD_NEW_TYPE.USER_REQ)
		{	// receive
			if (arg.Command == GuildNewEventArgs.CMD.Add)
			{
				SetGuildJoinReqeustNew(true);
			}
			else
			{
				SetGuildJoinReqeustNew(false);
			}
		}
		else if (arg.NewType == GuildInfo.eGUILD_NEW_TYPE.GUILD_SEARCH)
		{
			if (arg.Command == GuildNewEventArgs.CMD.Add)
			{
				SetGuildSearchNew(true);
			}
			else
			{
				SetGuildSearchNew(false);
			}
		}
	}

	/// <summary>
	/// Shows or hides the join-request mark on tab button 2. The mark is created on the first
	/// change, at offset (13.3, 6, -1). Because m_bNewRequest starts false, an initial false call
	/// returns before anything is loaded. If loading fails, the state stays false, so the next true
	/// call tries again.
	/// </summary>
	private void SetGuildJoinReqeustNew(bool bNewRequest)
	{
		if( D.L )Debug.LogError("SetGuildJoinReqeustNew "+bNewRequest);
		if (m_bNewRequest == bNewRequest)	// 이미 변경된 것이므로 수행하지 않음
			return;

		if (m_objNewRequestOnTab == null)
		{
			m_objNewRequestOnTab = UnityUtil.LoadNewMark(m_tmTabBtns[2], new Vector3(13.3f, 6f, -1f));
			if (m_objNewRequestOnTab == null)
			{
				if (D.L) Debug.LogError("SetGuildJoinReqeustNew() - LoadNewMark m_objNewRequestOnTab Failed.");
				m_bNewRequest = false;
				GameObjectUtil.SmartActive (m_objNewRequestOnTab, false);
				return;
			}
		}
		
		GameObjectUtil.SmartActive (m_objNewRequestOnTab, bNewRequest);

		m_bNewRequest = bNewRequest;
	}

	/// <summary>
	/// Same pattern as SetGuildJoinReqeustNew, for the league-search mark on tab button 3.
	/// </summary>
	private void SetGuildSearchNew(bool bNewSearch)
	{
		if( D.L )Debug.LogError("SetGuildJoinReqeustNew "+bNewSearch);
		if (m_bNewSearch == bNewSearch)	// 이미 변경된 것이므로 수행하지 않음
			return;
		
		if (m_objNewSearchOnTab == null)
		{
			m_objNewSearchOnTab = UnityUtil.LoadNewMark(m_tmTabBtns[3], new Vector3(13.3f, 6f, -1f));
			if (m_objNewSearchOnTab == null)
			{
				if (D.L) Debug.LogError("SetGuildSearchNew() - LoadNewMark m_objNewSearchOnTab Failed.");
				m_bNewSearch = false;
				GameObjectUtil.SmartActive (m_objNewSearchOnTab, false);
				return;
			}			
		}
		
		GameObjectUtil.SmartActive (m_objNewSearchOnTab, bNewSearch);
		
		m_bNewSearch = bNewSearch;
	}
}
