/*
 * Shows a popup of division rules split across three tabbed scroll lists, each filled once from
 * its own panel. Init resets the dimming overlay, fills any empty list through PreLoad and selects
 * the first tab. Show passes the popup to PopupPriorityManager, while ShowNow activates it,
 * registers it with PopupCameraManager and starts ShowAfter. ShowAfter waits until the first
 * panel's fish loading callback has deactivated that panel, then fades in the overlay and brings
 * the panel in. Hide reverses this and calls m_delClose last, and Instantiate keeps one instance
 * in a static field.
 */
using UnityEngine;
using System;
using System.Collections;


public class PopupDivisionRuleCamera : MonoBehaviour, IPopupCamera
{
	public SpriteRoot		m_imgBlack;

	public UIPanel			m_panel;

	public UIButton			m_btnOK;

	public DivisionRulePanel1	m_panelAboutDivision;
	public DivisionRulePanel2	m_panelHowToPlay;
	public DivisionRulePanel3	m_panelAboutTier;
	public UITabButtonCtrl		m_tabBtnCtrl;

	/// <summary>
	/// Scroll lists indexed by tab, in the same order as the panels in PreLoad and the titles in
	/// InitTabBtnCtrl: 0 division, 1 how to play, 2 tier.
	/// </summary>
	public UIScrollList[]	m_arrPanel;
	UIScrollList			m_currPanel;
	
	/// <summary>
	/// Panel component found inside list 0 after PreLoad; Update forwards scroll-area checks to it.
	/// </summary>
	DivisionRulePanel1		m_scriptInScroll;

	Camera	m_Camera;

	TimeAnimation	m_aniBlack = TimeAnimation.Empty;

	/// <summary>
	/// Cached instance that Instantiate returns on every later call.
	/// </summary>
	static PopupDivisionRuleCamera	m_popup = null;

	public PopupDelegateClose m_delClose = delegate(){ };

	public Camera GetCamera()
	{
		if (m_Camera == null)
			m_Camera = GetComponent<Camera>();

		return m_Camera;
	}

	public void OnEscape()
	{
		if (D.L) {
			Debug.Log("OnEscape");
		}

		OnClose();
	}
	
	void DelegateAniBlack( float v, TimeAnimation.Ani ani)
	{
		// Alpha is half the animation value, so a fully shown overlay reaches 0.5 and a value of
		// 0.4 gives 0.2.
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

		if ( ani == TimeAnimation.Ani.BeginShow ) {
			UnityUtil.SetFullSizeMore( m_imgBlack, 1.1f );
			m_imgBlack.gameObject.SetActive(true);
		}
		else if ( ani == TimeAnimation.Ani.EndHide ) {
			m_imgBlack.gameObject.SetActive(false);
		}
	}
	
	// Use this for initialization
	void Awake ()
	{
		m_aniBlack = new TimeAnimation( 0.2f, new TimeAnimation.DelegateAni(DelegateAniBlack) );
		m_aniBlack.HideJust();
	}
	
	void Start()
	{
		m_btnOK.scriptWithMethodToInvoke = this;
		// The OK button calls OnClose by method name, so renaming OnClose breaks the button.
		m_btnOK.methodToInvoke = "OnClose";
		m_btnOK.LocalizedText = "#ButtonOK";
	} 
	
	void Update()
	{
		if (m_aniBlack != null) {
			m_aniBlack.Update();
		}

		// Scroll checks run only while the first tab's list is active.
		if (m_arrPanel[0].gameObject.activeSelf && m_scriptInScroll != null) {
			m_scriptInScroll.CheckScrollListArea(m_arrPanel[0]);
		}
	}	

	public void Init()
	{
		m_aniBlack.HideJust();
		PreLoad();
		InitTabBtnCtrl();
	}

	int SafeGetSclCount(int i)
	{
		if (m_arrPanel[i] == null) {
			return 0;
		}

		return m_arrPanel[i].Count;
	}

	void SetSlider(VerticalUIRoot root, UIScrollList scl)
	{
		float	fHeight = root.GetTotalHeight();
		// The slider is shown only when content is taller than the viewable area, e.g. 800 over
		// 600 shows it, while 500 hides it.
		bool	bEnable = (fHeight > scl.viewableArea.y)? true : false;	

		scl.slider.gameObject.SetActive(bEnable);
	}

	void PreLoad()
	{
		// The count check fills each list only once; later Init calls leave populated lists
		// untouched.
		if(SafeGetSclCount(0) == 0)
		{
			m_panelAboutDivision.Init();
			IUIListObject item = m_arrPanel[0].CreateItem(m_panelAboutDivision.gameObject);
			
			if (m_arrPanel[0].GetItem(0) != null) {
				GameObject go  = m_arrPanel[0].GetItem(0).gameObject;
				m_scriptInScroll = go.GetComponent<DivisionRulePanel1>();
			}
			
			SetSlider(m_panelAboutDivision, m_arrPanel[0]);

			// This callback deactivates the source panel, and ShowAfter waits on exactly that
			// before showing anything.
			m_scriptInScroll.LoadFish(delegate() {
				m_panelAboutDivision.gameObject.SetActive(false);
			});
		}

		if(SafeGetSclCount(1) == 0)
		{
			m_panelHowToPlay.Init();
			m_arrPanel[1].CreateItem(m_panelHowToPlay.gameObject);
			SetSlider(m_panelHowToPlay, m_arrPanel[1]);
		}

		if(SafeGetSclCount(2) == 0)
		{
			m_panelAboutTier.Init();
			m_arrPanel[2].CreateItem(m_panelAboutTier.gameObject);
			SetSlider(m_panelAboutTier, m_arrPanel[2]);
		}

		// Source panels for tabs 1 and 2 are hidden here; the first one is hidden by the LoadFish
		// callback instead.
		m_panelHowToPlay.gameObject.SetActive(false);
		m_panelAboutTier.gameObject.SetActive(false);
	}

	void InitTabBtnCtrl()
	{
		if (m_tabBtnCtrl == null) {
			if (D.L) {
				Debug.LogError("m_tabBtnCtrl == null");
			}
			
			return;
		}

		m_tabBtnCtrl.Init(0, DelegateTabBtnEventAfter, new string[]{
			"#AboutDivisionTitle"
			, "#HowToDivisionTitle"
			, "#AboutDivisionTier"
			});
			
		m_tabBtnCtrl.SetTextColor( Color.white, new Color(0.16f, 0.36f, 0.57f));
		
		m_tabBtnCtrl.ResizeByLineCount(2);
		
		// Calls the handler directly so tab 0's list is shown without a click.
		DelegateTabBtnEventAfter(0);
	}

	void DelegateTabBtnEventAfter(int idx)
	{
		if (m_tabBtnCtrl == null) {
			
			if (D.L) {
				Debug.LogError("DelegateTabBtnEventAfter error! m_tabBtnCtrl == null");
			}

			return;
		}
		
		// Indexes past the list array are ignored and the current tab stays shown.
		if (idx >= m_arrPanel.Length) {
			return ;
		}

		if (m_currPanel != null) {
			m_currPanel.gameObject.SetActive(false);
		}

		m_arrPanel[idx].gameObject.SetActive(true);
		m_currPanel = m_arrPanel[idx];
		
		m_tabBtnCtrl.UpdateUI(idx);
		
	}

	GameObject LoadGameObject(string strPath)
	{
		UnityEngine.Object go = Resources.Load(strPath);
		if (go == null) {
			return null;
		}
		
		return UnityEngine.Object.Instantiate(go) as GameObject;
	}

	public void Show()
	{
		PopupPriorityManager.ShowRequest(this);
	}

	public void ShowNow()
	{
		gameObject.SetActive(true);
		
		PopupCameraManager.Push( this, GetType().ToString() );
		
		StartCoroutine(ShowAfter());
	}

	IEnumerator ShowAfter()
	{
		while (m_panelAboutDivision.gameObject.activeSelf) {
			yield return null;
		}

		// One more frame passes after the panel goes inactive before sound and animation start.
		yield return null;
			
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		
		m_aniBlack.Show(true);	
		m_panel.BringIn();
	}

	public void Hide()
	{
		PopupCameraManager.Pop(this);
		
		m_aniBlack.Show(false);
		
		// The panel is parked at local y 500, and m_delClose runs only after the popup is
		// inactive.
		TransformUtil.LocalPositionY( m_panel.transform, 500f );

		gameObject.SetActive(false);
		
		m_delClose();
	}
	
	void OnClose ()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		
		Hide();
	}


	//------------------------------------------------------------

	public static PopupDivisionRuleCamera Instantiate()
	{
		// Returns the cached instance even while it is hidden.
		if( m_popup != null ) {
			return m_popup;
		}

		GameObject go = ObjectPool.Instantiate( "UI/PopupPanel/PopupDivisionRuleCamera" );
		if ( UnityUtil.IsNull("ObjectPool.Instantiate(PopupDivisionRuleCamera) error", go) ) {
			return null;
		}
		
		m_popup = go.GetComponent<PopupDivisionRuleCamera>();
		if ( UnityUtil.IsNull("GetComponente<PopupDivisionRuleCamera> error", m_popup) ) {
			return null;
		}
		
		return m_popup;
	}
	


}
