/*
 * A two-tab popup for picking how many of an evolution drug to use, with tab 0 for the premium
 * drug and tab 1 for the normal one. Each tab shows its own large icon, grade colour, selected
 * count and rate text. Instantiate loads the prefab, Awake builds the tabs and the count widget
 * and starts loading both icons, and Show copies each tab's selected and maximum counts from a
 * PopupItemEvolutionStatus before bringing the panel in. The Min, -1, +1 and Max buttons all go
 * through SetCurrentDrugCount. Confirm passes the tab and count to m_delegateSelect and then hides
 * the popup, which calls m_delegateClose and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupItemEvolutionDrugCamera : MonoBehaviour, IPopupCamera
{
	public SpriteRoot m_imgBlack;
	public UIPanel m_panel;

	public UITabButtonCtrl m_tabCtrl;

	public Transform m_tmEvoDrugCountParent; // for instantiate prefab

	public Transform m_tmLargeIconParent;	// for Icon
	public SpriteRoot m_imgDrugGradeColor;	// 아이템 이미지 뒤 그라이드 컬러
	public SpriteText m_textDrugRate;
	public SpriteText m_textSelectDrug;
	public SpriteText m_textSelectedDrugCount;
	public SpriteText m_textEvoDrugDesc;

	public UIButton m_btnMin;
	public UIButton m_btnMinus1;
	public UIButton m_btnPlus1;
	public UIButton m_btnMax;

	public GameObject m_btnMinCover;
	public GameObject m_btnMinus1Cover;
	public GameObject m_btnPlus1Cover;
	public GameObject m_btnMaxCover;

	public UIButton m_btnBottomSelect;

	/// <summary>
	/// Starts as an empty delegate, so HideAfter can invoke it even when the caller never assigns
	/// one.
	/// </summary>
	public DelegateClose m_delegateClose = delegate() { };
	public delegate void DelegateClose();
	private static DelegateClose s_delegateClose = null;

	/// <summary>
	/// OnSelectConfirm calls this with the current tab index and that tab's selected count, just
	/// before hiding.
	/// </summary>
	public DelegateSelect m_delegateSelect = delegate(int a, int b) { };
	public delegate void DelegateSelect(int drugTab, int count);
	private static DelegateSelect s_delegateSelect = null;

	TimeAnimation m_aniBlack = TimeAnimation.Empty;

	/// <summary>
	/// m_aniBlack calls this with the fade progress v. Alpha is half of v, so a full show leaves
	/// the backdrop at 0.5 alpha. BeginShow sizes the backdrop to 1.1 times full size and enables
	/// it, and EndHide disables it.
	/// </summary>
	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{		
		m_imgBlack.Color = new Color(1, 1, 1, v * 0.5f);

		switch (ani) {
		case TimeAnimation.Ani.BeginShow:
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
			break;
		case TimeAnimation.Ani.EndHide:
			m_imgBlack.gameObject.SetActive(false);
			break;
		}
	}

	// interface IPopupCamera
	public Camera GetCamera()
	{
		return GetComponent<Camera> ();
	}

	public void OnEscape()
	{
		if (D.L)
			Debug.Log("OnEscape");

		OnClose ();
	}

	/// <summary>
	/// Stays null until Show. SetText falls back to "+0.0%" when it is null, but
	/// SetCurrentDrugCount reads it with no check, so the count buttons need Show to have run
	/// first.
	/// </summary>
	PopupItemEvolutionStatus m_status;
	/// <summary>
	/// Becomes true only once both large icons exist. Until then, SetIcon returns without doing
	/// anything.
	/// </summary>
	bool m_bLoadedIcon;
	GameObject m_goIconDrugPremiumLarge;
	GameObject m_goIconDrugNormalLarge;

	EvoDrugCountUI m_evoDrugCountUI;

	/// <summary>
	/// Index 0 selects the Premium fields and 1 selects the Normal fields. Any other value logs an
	/// error and counts as 0.
	/// </summary>
	int m_iCurrentTap;
	int m_iSelectedDrugPremium;
	int m_iSelectedDrugNormal;
	int m_iMaxDrugPremium;
	int m_iMaxDrugNormal;

	void Awake()
	{
		m_bLoadedIcon = false;

		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
		UnityUtil.SetButtonScript(this);
		
		// The covers start hidden. RefreshCountButtons raises a cover to Show_Input to block its
		// button once the count reaches a limit.
		m_btnMinCover.layer = UnityLayer.Hide;
		m_btnMinus1Cover.layer = UnityLayer.Hide;
		m_btnPlus1Cover.layer = UnityLayer.Hide;
		m_btnMaxCover.layer = UnityLayer.Hide;

		// The fade lasts 0.2 seconds, and HideJust puts it straight into the hidden state without
		// animating.
		m_aniBlack = new TimeAnimation (0.2f, new TimeAnimation.DelegateAni (DelegateAniBlack));
		m_aniBlack.HideJust ();

		// m_iCurrentTap is still 0 here, so the tabs open on the first tab until Show sets the tab
		// from status.
		if (m_tabCtrl != null) {			
			string[] text_key_array = new string[] { "#Evolution_Adj_Premium_Title", "#Evolution_Adj_Normal_Title" };
			m_tabCtrl.Init(m_iCurrentTap, OnTapEventAfter, text_key_array);
			m_tabCtrl.ResizeByLineCount(2);
			m_tabCtrl.SetTextColor(new Color(1,1,1), new Color(0.14901961f, 0.36862746f, 0.5803922f));
			ChangeTabObjs(m_iCurrentTap);
		}

		m_textEvoDrugDesc.LocalizedText = "#Evolution_Adj_Desc";
		m_btnBottomSelect.LocalizedText = "#ButtonSelectConfirm";

		m_textDrugRate.OutlineTextColor = new Color(0.34509805f, 0.94509804f, 0.5882353f);
		m_textDrugRate.Text = "+0%";

		// If the prefab fails to instantiate, m_evoDrugCountUI stays null. SetText checks for that
		// before using it.
		UnityEngine.Object obj_evoDrugUI = Resources.Load("UI/Common/EvoDrugCountUI");
		GameObject go_evoDrugUI = GameObject.Instantiate(obj_evoDrugUI) as GameObject;
		if (go_evoDrugUI != null)
		{
			go_evoDrugUI.transform.parent = m_tmEvoDrugCountParent;
			go_evoDrugUI.transform.localPosition = new Vector3(0f, 0f, -1f);
			go_evoDrugUI.transform.localScale = Vector3.one;
			m_evoDrugCountUI = go_evoDrugUI.GetComponent<EvoDrugCountUI>();
			m_evoDrugCountUI.Init(EvoDrugCountUI.Type.Both);
			m_evoDrugCountUI.Show(EvoDrugCountUI.Type.Premium);
			m_evoDrugCountUI.m_delTouch = OnToolTipDrug;
		}

		// ShopItemIcon.
		const string strItemCodePremium = "Ie_7001_01";
		// Both icons load asynchronously, and each callback parents its icon at 1.2 scale and then
		// rechecks whether both have arrived.
		ItemLoader.LoadIcon(this, strItemCodePremium, delegate(IconLoadResult result)
		{
			m_goIconDrugPremiumLarge = result.go;
			if (m_goIconDrugPremiumLarge != null)
			{
				Transform tf = m_goIconDrugPremiumLarge.transform;
				tf.parent = m_tmLargeIconParent;
				tf.localPosition = new Vector3(0f, 0f, -1f);
				tf.localScale = Vector3.one * 1.2f;
				UnityUtil.AddSubjectOnParentPanel(m_goIconDrugPremiumLarge);
			}
			CheckLoadedIcon();
		}, true);
		const string strItemCodeNormal = "Ie_7001_02";
		ItemLoader.LoadIcon(this, strItemCodeNormal, delegate(IconLoadResult result)
		{
			m_goIconDrugNormalLarge = result.go;
			if (m_goIconDrugNormalLarge != null)
			{
				Transform tf = m_goIconDrugNormalLarge.transform;
				tf.parent = m_tmLargeIconParent;
				tf.localPosition = new Vector3(0f, 0f, -1f);
				tf.localScale = Vector3.one * 1.2f;
				UnityUtil.AddSubjectOnParentPanel(m_goIconDrugNormalLarge);
			}
			CheckLoadedIcon();
		}, true);
	}
	
	void Start()
	{
	}
	
	void Update()
	{
		m_aniBlack.Update();
	}

	void CheckLoadedIcon()
	{
		if (m_goIconDrugNormalLarge != null && m_goIconDrugPremiumLarge != null)
		{ m_bLoadedIcon = true; }
		else
		{ m_bLoadedIcon = false; }
	}

	/// <summary>
	/// Refreshes the icon, the texts and the cover states for tab idx. Awake, Show and tab clicks
	/// all use it.
	/// </summary>
	void ChangeTabObjs(int idx)
	{
		SetIcon(idx);
		SetText(idx);
		RefreshCountButtons();
	}

	/// <summary>
	/// m_iCurrentTap is read back from the tab control after UpdateUI, so later count reads and
	/// writes use the newly selected tab.
	/// </summary>
	void OnTapEventAfter(int idx)
	{
		if (m_tabCtrl != null)
		{
			m_tabCtrl.UpdateUI(idx);

			m_iCurrentTap = m_tabCtrl.SelectedIndex;

			ChangeTabObjs(idx);
		}
	}

	/// <summary>
	/// The 0 and 1 passed to the status queries match tab 0 and tab 1 here. m_tabCtrl must be
	/// assigned, since it is used without a check.
	/// </summary>
	public void Show(PopupItemEvolutionStatus status)
	{
		m_status = status;
		m_iCurrentTap = status.GetSelectedDrugTab();
		m_iMaxDrugPremium = status.GetMaxDrugCount(0);
		m_iMaxDrugNormal = status.GetMaxDrugCount(1);
		m_iSelectedDrugPremium = status.GetSelectedDrugCount(0);
		m_iSelectedDrugNormal = status.GetSelectedDrugCount(1);

		m_tabCtrl.UpdateUI(m_iCurrentTap);
		ChangeTabObjs(m_iCurrentTap);

		StartCoroutine (ShowAfter ());
	}

	void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound ();

		Hide ();
	}

	public void Hide()
	{			
		StartCoroutine (HideAfter ());	
	}

	/// <summary>
	/// Pushes onto PopupCameraManager first, then waits one frame before setting the render camera,
	/// starting the fade and bringing in the panel.
	/// </summary>
	IEnumerator ShowAfter ()
	{	
		PopupCameraManager.Push(this, GetType().ToString());
		
		yield return null;

		UnityUtil.SetRenderCamera (this);
		m_aniBlack.Show (true);
		m_panel.BringIn ();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}

	/// <summary>
	/// Waits one frame, then pops the camera, dismisses the panel, fades the backdrop and calls the
	/// close delegate. The 0.3 second wait before Destroy is longer than the 0.2 second fade.
	/// </summary>
	IEnumerator HideAfter ()
	{		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		yield return null;

		m_textDrugRate.gameObject.SetActive(false);
		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		m_aniBlack.Show(false);

		if (m_delegateClose != null)
		{ m_delegateClose(); }

		yield return new WaitForSeconds (0.3f);

		Destroy (gameObject);
	}

	/// <summary>
	/// Shows one of the two icons and tints the grade image from that item's grade in GameData. An
	/// invalid index hides both icons and sets the colour to fully transparent.
	/// </summary>
	private void SetIcon(int idx)
	{
		if (!m_bLoadedIcon)
		{ return; }

		if (idx == 0)
		{
			m_goIconDrugPremiumLarge.SetActive(true);
			m_goIconDrugNormalLarge.SetActive(false);

			ItemEtcData itemEtcData = GameData.GetItemEtc("Ie_7001_01");
			m_imgDrugGradeColor.Color = ShopInfo.GetGradeColor(itemEtcData.m_iGrade);
		}
		else if (idx == 1)
		{
			m_goIconDrugPremiumLarge.SetActive(false);
			m_goIconDrugNormalLarge.SetActive(true);

			ItemEtcData itemEtcData = GameData.GetItemEtc("Ie_7001_02");
			m_imgDrugGradeColor.Color = ShopInfo.GetGradeColor(itemEtcData.m_iGrade);
		}
		else
		{
			if (D.L)
				Debug.LogError("SetIcon() - invalidTap Index. idx=" + idx);

			m_goIconDrugPremiumLarge.SetActive(false);
			m_goIconDrugNormalLarge.SetActive(false);
			m_imgDrugGradeColor.Color = new Color(0, 0, 0, 0);
		}
	}

	/// <summary>
	/// Switches the count widget, the select label, the count text and the rate text to the counts
	/// stored for tab idx.
	/// </summary>
	private void SetText(int idx)
	{
		if (idx == 0)
		{
			if (m_evoDrugCountUI != null)
			{ m_evoDrugCountUI.Show(EvoDrugCountUI.Type.Premium); }
			m_textSelectDrug.LocalizedText = "#Evolution_Adj_Premium_Select";
			m_textSelectedDrugCount.Text = Localization.GetRealCurrency(m_iSelectedDrugPremium);
			if (m_status != null)
			{ m_textDrugRate.Text = m_status.GetRateWithDrugCount(idx, m_iSelectedDrugPremium); }
			else
			{ m_textDrugRate.Text = "+0.0%"; }
			ResizeDrugCountText();
		}
		else if (idx == 1)
		{
			if (m_evoDrugCountUI != null)
			{ m_evoDrugCountUI.Show(EvoDrugCountUI.Type.Normal); }
			m_textSelectDrug.LocalizedText = "#Evolution_Adj_Normal_Select";
			m_textSelectedDrugCount.Text = Localization.GetRealCurrency(m_iSelectedDrugNormal);
			if (m_status != null)
			{ m_textDrugRate.Text = m_status.GetRateWithDrugCount(idx, m_iSelectedDrugNormal); }
			else
			{ m_textDrugRate.Text = "+0.0%"; }
			ResizeDrugCountText();
		}
		else
		{
			if (D.L)
				Debug.LogError("SetText() - invalidTap Index. idx=" + idx);
		}
	}

	private void ResizeDrugCountText()
	{
		m_textSelectedDrugCount.SetCharacterSize(9f);
		m_textSelectedDrugCount.ResizeByLineCount(1);
	}

	/// <summary>
	/// Returns null if the prefab is missing. It also returns null, and destroys the clone, if the
	/// clone lacks this component.
	/// </summary>
	public static PopupItemEvolutionDrugCamera Instantiate()
	{
		UnityEngine.Object obj = Resources.Load("UI/PopupPanel/PopupItemEvolutionDrugCamera");
		if (null == obj)
		{
			if (D.L)
				Debug.LogError("Resources.Load(PopupItemEvolutionDrugCamera) fail");

			return null;
		}

		GameObject go = GameObject.Instantiate(obj) as GameObject;

		PopupItemEvolutionDrugCamera script = go.GetComponent<PopupItemEvolutionDrugCamera>();
		if (null == script)
		{
			if (D.L)
				Debug.LogError("Resources.Load(PopupItemEvolutionDrugCamera) -> GetComponent<PopupItemEvolutionDrugCamera>() fail");

			Destroy(go);

			return null;
		}

		return script;
	}

	/// <summary>
	/// Cancels any icon loads still pending for this object.
	/// </summary>
	void OnDestroy()
	{
		ItemLoader.CancelLoadIcon(this);
	}

	/// <summary>
	/// Example with a max of 5: a count of 0 covers Min and -1, a count of 5 covers +1 and Max, and
	/// a count of 3 covers nothing. With a max of 0, a count of 0 covers all four buttons.
	/// </summary>
	void RefreshCountButtons()
	{
		int iCurCount = GetCurrentDrugCount();
		int iMaxCount = GetMaxDrugCount();

		if (iCurCount <= 0)
		{
			m_btnMinCover.layer = UnityLayer.Show_Input;
			m_btnMinus1Cover.layer = UnityLayer.Show_Input;
		}
		else
		{
			m_btnMinCover.layer = UnityLayer.Hide;
			m_btnMinus1Cover.layer = UnityLayer.Hide;
		}

		if (iCurCount >= iMaxCount)
		{
			m_btnPlus1Cover.layer = UnityLayer.Show_Input;
			m_btnMaxCover.layer = UnityLayer.Show_Input;
		}
		else
		{
			m_btnPlus1Cover.layer = UnityLayer.Hide;
			m_btnMaxCover.layer = UnityLayer.Hide;
		}
	}

	/// <summary>
	/// The count is not clamped here, so the range depends on the covers blocking the buttons. For
	/// example, with a count of 2 and a max of 3, +1 gives 3 and the refresh then covers +1 and
	/// Max.
	/// </summary>
	void SetCurrentDrugCount(int count)
	{
		if (m_iCurrentTap == 0)
		{
			m_iSelectedDrugPremium = count;
			m_textSelectedDrugCount.Text = Localization.GetRealCurrency(count);
			m_textDrugRate.Text = m_status.GetRateWithDrugCount(m_iCurrentTap, count);
		}
		else if (m_iCurrentTap == 1)
		{
			m_iSelectedDrugNormal = count;
			m_textSelectedDrugCount.Text = Localization.GetRealCurrency(count);
			m_textDrugRate.Text = m_status.GetRateWithDrugCount(m_iCurrentTap, count);
		}
		else
		{
			if (D.L)
				Debug.LogError("SetCurrentDrugCount() - invalid tab index. m_iCurrentTap=" + m_iCurrentTap);
		}

		m_textSelectedDrugCount.SetCharacterSize(9f);
		m_textSelectedDrugCount.ResizeByLineCount(1);
		RefreshCountButtons();
	}

	int GetCurrentDrugCount()
	{
		if (m_iCurrentTap == 0)
		{
			return m_iSelectedDrugPremium;
		}
		else if (m_iCurrentTap == 1)
		{
			return m_iSelectedDrugNormal;
		}
		else
		{
			if (D.L)
				Debug.LogError("GetCurrentDrugCount() - invalid tab index. m_iCurrentTap=" + m_iCurrentTap);
			return 0;
		}
	}

	int GetMaxDrugCount()
	{
		if (m_iCurrentTap == 0)
		{
			return m_iMaxDrugPremium;
		}
		else if (m_iCurrentTap == 1)
		{
			return m_iMaxDrugNormal;
		}
		else
		{
			if (D.L)
				Debug.LogError("GetMaxDrugCount() - invalid tab index. m_iCurrentTap=" + m_iCurrentTap);
			return 0;
		}
	}
	
	void OnMin()
	{
		if (D.L)
			Debug.Log("OnMin()");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		PluginManager.LockInputTimer(0.5f);

		SetCurrentDrugCount(0);
	}

	/// <summary>
	/// Unlike OnMin and OnMax, this handler and OnPlus1 do not lock input.
	/// </summary>
	void OnMinus1()
	{
		if (D.L)
			Debug.Log("OnMinus1()");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		SetCurrentDrugCount(GetCurrentDrugCount() - 1);
	}

	void OnPlus1()
	{
		if (D.L)
			Debug.Log("OnPlus1()");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		SetCurrentDrugCount(GetCurrentDrugCount() + 1);
	}

	void OnMax()
	{
		if (D.L)
			Debug.Log("OnMax()");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		PluginManager.LockInputTimer(0.5f);

		SetCurrentDrugCount(GetMaxDrugCount());
	}

	/// <summary>
	/// Reports only the current tab's count; the other tab's selection is not passed to
	/// m_delegateSelect.
	/// </summary>
	void OnSelectConfirm()
	{
		if (D.L)
			Debug.Log("OnSelectConfirm()");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		PluginManager.LockInputTimer(0.5f);

		if (m_delegateSelect != null)
		{ m_delegateSelect(m_iCurrentTap, GetCurrentDrugCount()); }

		Hide();
	}

	/// <summary>
	/// Shows a tooltip only for tab 0 or tab 1; any other tab index shows nothing.
	/// </summary>
	void OnToolTip()
	{
		if (D.L)
			Debug.Log("OnToolTip()");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		PluginManager.LockInputTimer(0.5f);

		if (m_iCurrentTap == 0)
		{
			string strToolTip = Localization.Get("#Evolution_Adj_Tooltip_01");
			GParticleCamera.ShowToolTip(strToolTip, transform, TextAnchor.MiddleRight);
		}
		else if (m_iCurrentTap == 1)
		{
			string strToolTip = Localization.Get("#Evolution_Adj_Tooltip_02");
			GParticleCamera.ShowToolTip(strToolTip, transform, TextAnchor.MiddleRight);
		}
	}

	/// <summary>
	/// Called when the count widget is touched. An invalid tab passes an empty key to the tooltip.
	/// </summary>
	void OnToolTipDrug()
	{
		if (D.L)
			Debug.Log("OnToolTipDrug()");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		PluginManager.LockInputTimer(0.5f);

		string strToolTip = string.Empty;
		if (m_iCurrentTap == 0)
		{
			strToolTip = "#Evolution_Adj_Premium_Tooltip";
		}
		else if (m_iCurrentTap == 1)
		{
			strToolTip = "#Evolution_Adj_Normal_Tooltip";
		}
		ToolTip tp = GParticleCamera.ShowPositionToolTip(strToolTip, m_tmEvoDrugCountParent, TextAnchor.LowerLeft, true);		
		Transform tf = tp.transform;
		tf.localPosition = new Vector3(28.0f, 10.0f, -10.0f);
		// Dividing by the tooltip's lossyScale.x cancels the parent's scaling, so the tooltip ends
		// up at unit world scale.
		tf.localScale = Vector3.one / tp.transform.lossyScale.x;
	}
}
