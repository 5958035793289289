/*
 * Runs a popup that upgrades one socket pearl. Awake builds the pearl list, page control and sort
 * bar from prefabs. Init then binds the target pearl, its jewellery data and the material panel,
 * and Show pushes the popup onto the camera stack and plays the open transition. Picking a list
 * entry either shows a warning for a dimmed pearl or opens a sub popup; the choice made there goes
 * to the material panel, which dims the chosen pearl in the list and undims it when it is
 * released. The bottom buttons follow the gold and cash prices, or turn into a slot-purchase
 * button on case-extension pages, and Hide runs a delayed teardown that fires m_delHide, pops the
 * camera stack and destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupPearlUpgradeV2Camera : MonoBehaviour, IPopupCamera
{
	public Camera GetCamera()
	{
		// Not cached; each call looks up the Camera on this same GameObject.
		return GetComponent<Camera>();
	}

	/// <summary>
	/// Callback for m_aniBlack, which Awake creates with a 0.2-second duration; v is scaled into
	/// alpha, so v = 1 gives 0.8 and v = 0.5 gives 0.4.
	/// </summary>
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.8f);

		switch (ani)
		{
		case TimeAnimation.Ani.BeginShow:
			// At the start of showing, the dim sprite is sized to 1.1 times full size before it is
			// activated, so it is sized before it becomes visible.
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
			break;
		case TimeAnimation.Ani.EndHide:
			// Only the end of the hide phase deactivates the sprite; every other phase just
			// updates the alpha above.
			m_imgBlack.gameObject.SetActive(false);
			break;
		}
	}

	//============================================================================
	// 기본 함수
	//============================================================================
	public void OnEscape()
	{
		if (D.L)
			Debug.Log("OnEscape. Upgrade reset camera");
		// Escape takes the same path as the close button, including its sound and the delayed
		// Hide.
		OnClose();
	}

	/// <summary>
	/// Parent for the material panel that PearlMatPopup builds on first use.
	/// </summary>
	public Transform m_tmPearlMaterialWrapper;
	/// <summary>
	/// Parent for the pearl list and the sub popup; HideAfter deactivates it during teardown.
	/// </summary>
	public Transform m_tmPearlListWrapper;
	public SpriteRoot m_imgBlack;
	public UIPanel m_panel;
	public SpriteText m_textTitle;
	public UIScrollList m_sclNpcDesc;

	public UIListItemContainer m_npcDescContainer;
	public SpriteText m_textNpcDescPage;
	public SpriteText m_textMaterialSelect;

	/// <summary>
	/// Parent of all bottom buttons; SetBottomUI first moves this whole tree to the no-input layer,
	/// then re-enables only the buttons the current state needs.
	/// </summary>
	public GameObject m_objBtnParent;

	public UIButton m_btnCash;
	public UIButton m_btnGold;
	public UIButton m_btnConfirm;

	/// <summary>
	/// Awake replaces this with a 0.2-second animation that drives DelegateAniBlack; Show and
	/// HideAfter trigger it.
	/// </summary>
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;
	/// <summary>
	/// Both are set by Init. m_data is the jewellery row looked up by the target's item id and
	/// grade, and it supplies both upgrade prices.
	/// </summary>
	private EquipSocketItemInfo m_targetInfo;
	private JewelleryData m_data;

	private PopupPearlEquipItemList m_PearlItemList;

	/// <summary>
	/// The page control's root transform is kept so SetPearListUI can toggle it together with the
	/// list.
	/// </summary>
	private Transform m_tmPageControl;
	private PopupPageControl m_pageControl;

	/// <summary>
	/// Backing fields for the SubPopup and PearlMatPopup properties; they stay null until first
	/// access.
	/// </summary>
	private PopupPearlEquipSubPopup m_subPopup;
	private PopupPearlMaterialInfo m_pearlMatInfo;


	/// <summary>
	/// Sort bar; its sort-order callback re-sorts the list, and its extend type is refreshed on
	/// every page change.
	/// </summary>
	private PopupPearlEquipItemSortExtendV2 m_PearSortExtend;


	/// <summary>
	/// Builds the child UI from prefabs; Init uses the m_PearlItemList created here, so Init has to
	/// run after Awake.
	/// </summary>
	void Awake()
	{
		//---------------------------------------------------
		// 펄 리스트
		//---------------------------------------------------
		{
			//UI/PopupPanel/PopupPearlEquipItemList 
			UnityEngine.Object obj = Resources.Load("UI/PopupPanel/PopupPearlEquipItemList");
			GameObject go = GameObject.Instantiate(obj) as GameObject;
			go.name = "PopupPearlEquipItemList";
			m_PearlItemList = go.GetComponent<PopupPearlEquipItemList>();
			// List selections are routed to DelegateSelect.
			m_PearlItemList.m_delSelectChild2 = new PopupPearlEquipItemList.DelegateSelectChild2(DelegateSelect);

			m_PearlItemList.transform.parent = m_tmPearlListWrapper;
			m_PearlItemList.transform.localPosition = new Vector3(0f, 0f, 0f);

			m_PearlItemList.Init(-0.1f, 5, 3, PEARL_LIST_TYPE.ALL_MATERIAL, true);

		}

		//---------------------------------------------------
		// 페이지 컨트롤
		//---------------------------------------------------
		Transform tmBg = null;
		{
			//UI/PopupPanel/PopupPageControl
			UnityEngine.Object obj = Resources.Load("UI/PopupPanel/PopupPageControl");
			GameObject go = GameObject.Instantiate(obj) as GameObject;
			go.name = "4_PageControl";
			m_tmPageControl = go.transform;
			// The page control and the sort bar both go under the panel's BG child when it exists,
			// otherwise under the panel itself; tmBg carries this lookup result into the sort bar
			// block below.
			if (UnityUtil.GetChild(m_panel.transform, "BG", out tmBg) == true)
			{
				m_tmPageControl.parent = tmBg;
			}
			else
			{
				m_tmPageControl.parent = m_panel.transform;
			}
			m_tmPageControl.localPosition = new Vector3(0f, -69f, -0.1f);

			m_pageControl = go.GetComponent<PopupPageControl>();
			// Seeded with the list's first page state; ShowAfter refreshes it twice more.
			m_pageControl.SetPage
				(	
				m_PearlItemList.GetPageText(), m_PearlItemList.IsEnablePrev, m_PearlItemList.IsEnableNext
				);
			// Arrow presses go to OnPagePre and OnPageNext, which also refresh the sort bar and
			// the bottom buttons.
			m_pageControl.m_delLeft = OnPagePre;
			m_pageControl.m_delRight = OnPageNext;
		}
		{
			//UI/PopupPanel/PopupPearlSortExtendV2
			UnityEngine.Object obj = Resources.Load("UI/PopupPanel/PopupPearlSortExtendV2");
			GameObject go = GameObject.Instantiate(obj) as GameObject;
			go.name = "PopupPearlSortExtendV2";
			m_PearSortExtend = go.GetComponent<PopupPearlEquipItemSortExtendV2>();

			if (tmBg != null)
			{
				m_PearSortExtend.transform.parent = tmBg;
			}
			else
			{
				m_PearSortExtend.transform.parent = m_panel.transform;
			}
			m_PearSortExtend.transform.localPosition = new Vector3(0f, -34f, 0f);
			// A sort-order change in the bar re-sorts the list through ChangeSortOrder.
			m_PearSortExtend.m_ChangeSortOrderFunc = ChangeSortOrder;
			m_PearSortExtend.Init(true, false);
		}

		m_textTitle.LocalizedText = "#PopupPearlUpgradeTitle";
		// m_targetInfo is set by Init, which runs after Awake; when this check fails, the prompt
		// text is left to the not-full branch of the material callback in Init.
		if (m_targetInfo != null)
			m_textMaterialSelect.Text = Localization.Get("#PearlMaterialSelect", m_targetInfo.m_iGrade);

		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		// Blinking loop for the material prompt; Update advances it, and the material callback in
		// Init stops it or restarts it.
		m_aniSelectMaterial = UnityUtil.MakeCommonTextBlinkAnimation(m_textMaterialSelect);

		// Sorts once up front so the list is already ordered before Init marks items in it.
		m_PearlItemList.ChangeSort();
	}

	void ChangeSortOrder()
	{
		m_PearlItemList.ChangeSort();
	}

	/// <summary>
	/// Built from a prefab under the list wrapper on first access and reused afterwards. HideAfter
	/// also goes through this property, so it builds the sub popup even when it was never opened.
	/// </summary>
	private PopupPearlEquipSubPopup SubPopup
	{
		get
		{
			if (m_subPopup == null)
			{
				UnityEngine.Object obj = Resources.Load("UI/PopupPanel/PopupPearlEquipSubPopupV2");
				GameObject go = GameObject.Instantiate(obj) as GameObject;
				m_subPopup = go.GetComponent<PopupPearlEquipSubPopup>();
				m_subPopup.Style = PopupPearlEquipSubPopup.PopupStyle.Ingredient;
				go.transform.parent = m_tmPearlListWrapper;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				go.transform.localPosition = new Vector3(0f, 19f, -2f);
				// Ingredient choices go to DelegateIngredientSelect.
				m_subPopup.m_delSelect = DelegateIngredientSelect;
				// Closing the sub popup without a choice brings the list controls back and clears
				// the list selection.
				m_subPopup.m_delHide = delegate ()
				{
					SetPearListUI(true);
					m_PearlItemList.UnSelectedItem();
				};
			}

			return m_subPopup;
		}
	}

	/// <summary>
	/// Same lazy pattern as SubPopup, placed at the origin of the material wrapper.
	/// </summary>
	private PopupPearlMaterialInfo PearlMatPopup
	{
		get
		{
			if (m_pearlMatInfo == null)
			{
				UnityEngine.Object obj = Resources.Load("UI/PopupPanel/PopupPearlMaterialInfo");
				GameObject go = GameObject.Instantiate(obj) as GameObject;
				go.transform.parent = m_tmPearlMaterialWrapper;
				go.transform.localPosition = Vector3.zero;
				m_pearlMatInfo = go.GetComponent<PopupPearlMaterialInfo>();
			}
			return m_pearlMatInfo;
		}
	}

	// Use this for initialization
	void Start()
	{

	}

	/// <summary>
	/// Awake replaces this with a blink animation on the material prompt text.
	/// </summary>
	LoopAnimation m_aniSelectMaterial = LoopAnimation.Empty;


	// Update is called once per frame
	void Update()
	{
		// Both animations advance only here, once per frame; without these calls neither the
		// backdrop fade nor the prompt blink would progress.
		m_aniBlack.Update();
		m_aniSelectMaterial.Update();
	}

	void OnDestroy()
	{
		// The list's new markers are cleared when this popup is destroyed; the null check skips
		// this when the list was never created.
		if (m_PearlItemList != null)
		{
			m_PearlItemList.ClearNew();
		}
	}

	public delegate void DelegateHide();
	/// <summary>
	/// All three callbacks start as empty delegates, so they can be invoked without null checks;
	/// callers assign them after Instantiate.
	/// </summary>
	public DelegateHide m_delHide = delegate {  };
	public delegate void DelegateSuccessEvolution();
	/// <summary>
	/// Fires after m_delHide, and only when an upgrade request succeeds, through the wrapper built
	/// in SendUpgradePacket.
	/// </summary>
	public DelegateSuccessEvolution m_delSuccessEvolution = delegate { };
	public delegate void DelegatePearlExtend();
	/// <summary>
	/// Fires after a successful pearl-slot purchase.
	/// </summary>
	public DelegatePearlExtend m_delPearlExtend = delegate { };
	//================================================================
	// 팝업
	//================================================================
	public void Init(EquipSocketItemInfo targetInfo)
	{
		// Init must run before Show and before any button press: it sets m_targetInfo and m_data,
		// which SetCurrencyState, SetBottomUI and SendUpgradePacket read directly.
		m_targetInfo = targetInfo;
		m_data = GameData.GetJewelleryInfo(m_targetInfo.m_strItemID, m_targetInfo.m_iGrade);

		m_PearlItemList.SetCurrentPearl(m_targetInfo);
		// The target pearl itself is dimmed as OWN, so selecting it in the list shows the OWN
		// warning in DelegateSelect.
		m_PearlItemList.SetDim_PearlItem2(true, targetInfo.m_nSocketItemUID, PEARL_DIM_TYPE.OWN);

		// The first callback runs when a material is removed from the panel and undims that pearl
		// in the list; the second reports whether every material slot is filled.
		PearlMatPopup.Init(m_targetInfo, (EquipSocketItemInfo unselectInfo) =>
		{
			if (D.L)
				Debug.LogError("unselectInfo.m_nSocketItemUID : " + unselectInfo.m_nSocketItemUID);
			m_PearlItemList.SetDim_PearlItem(false, unselectInfo.m_nSocketItemUID);
		}, (bool isFull) =>
		{
			// A full panel moves the prompt to the no-input layer and stops its blink. Otherwise
			// the grade-specific prompt text is refreshed, made interactive, and the blink
			// restarts from the beginning.
			if (isFull)
			{
				UnityUtil.SetLayerRecursively(m_textMaterialSelect, UnityLayer.Show_NoInput);
				m_aniSelectMaterial.Stop();
			}
			else
			{
				if (m_targetInfo != null)
					m_textMaterialSelect.Text = Localization.Get("#PearlMaterialSelect",
						m_targetInfo.m_iGrade);
				UnityUtil.SetLayerRecursively(m_textMaterialSelect, UnityLayer.Show_Input);
				m_aniSelectMaterial.Reset();
				m_aniSelectMaterial.Play();
			}
		});


		// Fills the hint text, then derives the currency state that SetBottomUI reads, so these
		// last two calls have to stay in this order.
		SetNpcDesc();

		SetCurrencyState();
		SetBottomUI();
	}

	private void SetNpcDesc()
	{
		// The key list is built on the first call only.
		if (m_bInitNpcDesc == false)
		{
			InitNpcDesc();
		}

		// Wraps the index that prev and next move: -1 becomes the last entry and Count becomes 0,
		// so with 3 entries, pressing next on 3/3 shows 1/3.
		if (m_iCurrentNpcDesc < 0)
		{
			m_iCurrentNpcDesc = m_listNpcDesc.Count - 1;
		}
		else if (m_iCurrentNpcDesc >= m_listNpcDesc.Count)
		{
			m_iCurrentNpcDesc = 0;
		}

		m_npcDescContainer.Text = Localization.Get(m_listNpcDesc[m_iCurrentNpcDesc]);

		float totalHeight = m_npcDescContainer.spriteText.TotalHeight;
		if (D.L)
			Debug.Log(totalHeight);
		// The scroll area's height follows the text but is capped at 16; text 24 high gets a
		// 16-high viewable area and scrolls, while text 10 high gets 10.
		if (totalHeight > 16.0f)
			totalHeight = 16.0f;
		m_sclNpcDesc.viewableArea = new Vector2(m_sclNpcDesc.viewableArea.x, totalHeight);
		m_sclNpcDesc.UpdateCamera();

		// The page label is 1-based; index 1 of 4 entries shows 2/4.
		m_textNpcDescPage.Text = string.Format("{0}/{1}", m_iCurrentNpcDesc + 1, m_listNpcDesc.Count);
	}

	/// <summary>
	/// m_iCurrentNpcDesc is changed by OnPrevDesc and OnNextDesc without bounds; SetNpcDesc wraps
	/// it.
	/// </summary>
	private bool m_bInitNpcDesc = false;
	private int m_iCurrentNpcDesc = 0;
	private List<string> m_listNpcDesc;

	private void InitNpcDesc()
	{
		// Probes keys with a two-digit suffix (_00, _01 and so on) and stops at the first one
		// Localization lacks, so keys after a gap are never found.
		m_listNpcDesc = new List<string>();

		int cnt = 0;
		string loc = "#PearlUpgradeNpcDesc_{0:00}";
		bool isExists = false;
		do
		{
			string work = string.Format(loc, cnt);

			isExists = Localization.IsExists(work);
			if (isExists)
			{
				cnt++;
				m_listNpcDesc.Add(work);
			}
		} while (isExists);

		// When even _00 is missing it is still added, so the list is never empty and SetNpcDesc
		// can index it.
		if (m_listNpcDesc.Count == 0)
		{
			m_listNpcDesc.Add(string.Format(loc, 0));
		}

		// Unity's integer Random.Range excludes its upper bound, so with 4 keys the start index is
		// 0 to 2, and with one key Range(0, 0) yields 0.
		m_iCurrentNpcDesc = UnityEngine.Random.Range(0, m_listNpcDesc.Count - 1);

		m_bInitNpcDesc = true;
	}

	/// <summary>
	/// Selects which bottom button layout SetBottomUI shows; it is derived from the two upgrade
	/// prices in m_data.
	/// </summary>
	enum CURRENCY_STATE
	{
		GOLD, CASH, DUAL, CONFIRM,
	}

	private CURRENCY_STATE m_eCurrencyState = CURRENCY_STATE.CONFIRM;
	private void SetCurrencyState()
	{
		// Any price above zero counts: gold 500 with cash 0 gives GOLD, both positive gives DUAL,
		// and both zero gives CONFIRM.
		if (m_data.m_iUpgrade_Gold > 0 && m_data.m_iUpgrade_Cash > 0)
		{
			m_eCurrencyState = CURRENCY_STATE.DUAL;
		}
		else if (m_data.m_iUpgrade_Gold > 0)
		{
			m_eCurrencyState = CURRENCY_STATE.GOLD;
		}
		else if (m_data.m_iUpgrade_Cash > 0)
		{
			m_eCurrencyState = CURRENCY_STATE.CASH;
		}
		else
		{
			m_eCurrencyState = CURRENCY_STATE.CONFIRM;
		}
	}

	/// <summary>
	/// Created once on the gold button the first time the price layout is built, and kept through
	/// later layout changes.
	/// </summary>
	private GameObject m_goEvolutionMark = null;

	/// <summary>
	/// ChangeExtend passes bExtend true on an upgrade extension page; the confirm button is then
	/// rewired to buy a pearl slot instead of showing the upgrade prices.
	/// </summary>
	private void SetBottomUI(bool bExtend = false)
	{
		// All bottom buttons start disabled; each branch below re-enables only its own buttons.
		UnityUtil.SetLayerRecursively(m_objBtnParent, UnityLayer.Show_NoInput);

		Transform tm = null;
		if (bExtend)
		{
			// The button calls OnPearlCaseExtend on this component by method name, so renaming
			// that method breaks the button.
			m_btnConfirm.scriptWithMethodToInvoke = this;
			m_btnConfirm.methodToInvoke = "OnPearlCaseExtend";
			m_btnConfirm.LocalizedText = "#PearlCaseExtend";
			UnityUtil.SetLayerRecursively(m_btnConfirm, UnityLayer.Show_Input);
		}
		else
		{
			switch (m_eCurrencyState)
			{
				case CURRENCY_STATE.GOLD:
					m_btnGold.spriteText.Text = Localization.GetRealCurrency(m_data.m_iUpgrade_Gold);
					tm = m_btnGold.transform;
					Vector3 vPos = tm.localPosition;
					// A single currency button is centred at x = 0.
					vPos.x = 0f;
					tm.localPosition = vPos;
					UnityUtil.SetLayerRecursively(m_btnGold, UnityLayer.Show_Input);
					break;
				case CURRENCY_STATE.CASH:
					m_btnCash.spriteText.Text = Localization.GetRealCurrency(m_data.m_iUpgrade_Cash);
					tm = m_btnCash.transform;
					vPos = tm.localPosition;
					vPos.x = 0f;
					tm.localPosition = vPos;
					UnityUtil.SetLayerRecursively(m_btnCash, UnityLayer.Show_Input);
					break;
				case CURRENCY_STATE.CONFIRM:
					// With no price, the confirm button closes the popup.
					m_btnConfirm.methodToInvoke = "OnClose";
					m_btnConfirm.LocalizedText = "#ButtonOK";
					UnityUtil.SetLayerRecursively(m_btnConfirm, UnityLayer.Show_Input);
					break;
				case CURRENCY_STATE.DUAL:
					m_btnGold.spriteText.Text = Localization.GetRealCurrency(m_data.m_iUpgrade_Gold);
					m_btnCash.spriteText.Text = Localization.GetRealCurrency(m_data.m_iUpgrade_Cash);

					tm = m_btnCash.transform;
					vPos = tm.localPosition;
					// The two buttons sit side by side with a 2-unit gap: at a width of 40 each,
					// cash moves to x = -21 and gold to x = 21.
					vPos.x = -(m_btnCash.width * 0.5f) - 1f;
					tm.localPosition = vPos;
					UnityUtil.SetLayerRecursively(m_btnGold, UnityLayer.Show_Input);
					UnityUtil.SetLayerRecursively(m_btnCash, UnityLayer.Show_Input);

					tm = m_btnGold.transform;
					vPos = tm.localPosition;
					vPos.x = (m_btnGold.width * 0.5f) + 1f;
					tm.localPosition = vPos;
					break;
			}

			if (m_goEvolutionMark == null)
			{
				m_goEvolutionMark = UnityUtil.LoadPearlEvolutionMark(m_btnGold.transform, new Vector3(16f, 5f, -2f));
				m_goEvolutionMark.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
			}
		}
	}

	/// <summary>
	/// The UPGRADE extension type shows the slot-purchase button; any other type restores the price
	/// layout chosen by m_eCurrencyState.
	/// </summary>
	private void ChangeExtend(eEXTEND_TYPE eExtendType)
	{
		if (eExtendType == eEXTEND_TYPE.UPGRADE)
		{
			SetBottomUI(true);
		}
		else
		{
			SetBottomUI();
		}
	}

	public void Show()
	{
		// Registers with the popup camera manager under this type's name; HideAfter pops the same
		// entry.
		PopupCameraManager.Push(this, GetType().ToString());
		StartCoroutine(ShowAfter());
	}

	private IEnumerator ShowAfter()
	{
		// Waits one frame before the open sound, the backdrop fade and the panel transition.
		yield return null;

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		m_aniBlack.Show(true);
		m_panel.BringIn();

		// The page control is refreshed now and again once the 0.3-second wait ends.
		m_pageControl.SetPage(m_PearlItemList.GetPageText(),
			m_PearlItemList.IsEnablePrev, m_PearlItemList.IsEnableNext); //ResetPage
		yield return new WaitForSeconds(0.3f);
		m_pageControl.SetPage(m_PearlItemList.GetPageText(),
			m_PearlItemList.IsEnablePrev, m_PearlItemList.IsEnableNext); //ResetPage
	}

	public void Hide()
	{
		// Both purchase buttons are disabled immediately, before the delayed teardown starts, so
		// they stop responding while the popup closes.
		m_btnCash.controlIsEnabled = false;
		m_btnGold.controlIsEnabled = false;

		StartCoroutine(HideAfter());
	}

	private IEnumerator HideAfter()
	{
		// Teardown waits a frame, hides both child panels, stops the prompt blink, dismisses the
		// panel and hides the list. After 0.3 seconds it runs m_delHide, pops the camera manager
		// and destroys this object, so nothing should use the instance after Hide.
		yield return null;

		SubPopup.Hide();
		PearlMatPopup.Hide();
		m_aniSelectMaterial.Stop();
		m_aniBlack.Show(true);
		m_panel.Dismiss();
		m_tmPearlListWrapper.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.3f);

		// m_delHide may be the wrapper from SendUpgradePacket, which also raises
		// m_delSuccessEvolution.
		m_delHide();

		PopupCameraManager.Pop(this);

		GameObject.Destroy(gameObject);
	}

	/// <summary>
	/// Toggles the list controls together; they are hidden while the sub popup is open and shown
	/// again when it closes or a material is chosen.
	/// </summary>
	private void SetPearListUI(bool bShow)
	{
		m_PearSortExtend.gameObject.SetActive(bShow);
		m_PearlItemList.gameObject.SetActive(bShow);
		m_tmPageControl.gameObject.SetActive(bShow);
		m_textMaterialSelect.gameObject.SetActive(bShow);
	}
	//================================================================
	// 펄 스왑 리스트
	//================================================================
	public void DelegateSelect(int index, PearlItemInfo pearlItemInfo)
	{
		// Input is locked for 0.3 seconds on every selection, including the early returns below.
		PluginManager.LockInputTimer(0.3f);
		if (pearlItemInfo == null)
		{
			if (D.L)
			{
				Debug.LogError("Error : pearlItemInfo == null ");
			}
			return;
		}

		if (pearlItemInfo.m_PearlData == null)
		{
			if (D.L)
			{
				Debug.LogError("Error : pearlItemInfo.m_PearlData == null ");
			}
			return;
		}
		if (D.L)
			Debug.LogError("SubPopup idx : " + index
				 + ", data id : " + pearlItemInfo.m_PearlData.m_strItemID
				 + ", uid : " + pearlItemInfo.m_PearlData.m_nSocketItemUID
				 );

		// A dimmed entry only shows the warning for its dim type and never opens the sub popup; a
		// dim type not listed here does nothing.
		if (pearlItemInfo.m_bDim)
		{
			if (pearlItemInfo.m_eDimType == PEARL_DIM_TYPE.NO_MATERIAL)
			{
				// 진화 구슬 불만족
				PopupCamera popupButtonPopup = PopupCamera.Instantiate();
				popupButtonPopup.m_textContents.LocalizedText = "#Warning_Pearl_Equip01";
				popupButtonPopup.m_delegateCommand = (PopupCamera p, bool yes) =>
				{
					p.Hide();
				};
				popupButtonPopup.Show();
			}
			else if (pearlItemInfo.m_eDimType == PEARL_DIM_TYPE.EQUIP)
			{

				// 누군가 장착중
				FishingItem wearedFishingItem = UserInfo.Instance.GetItem(pearlItemInfo.m_PearlData.m_nTargetItemUID);
				// The pearl is mounted on the item with m_nTargetItemUID. That item's localized
				// name fills the warning, and a different message is used when the item is
				// currently equipped.
				string wearItemName = Localization.Get(wearedFishingItem.m_strItemID);

				string warningMessage = Localization.Get("#Warning_Pearl_Equip04", wearItemName);

				if (UserInfo.Instance.IsEquip(pearlItemInfo.m_PearlData.m_nTargetItemUID) == true)
				{
					// 자기자신 장착중
					warningMessage = Localization.Get("#Warning_Pearl_Equip02", wearItemName);
				}
				ShopItemData itemData = ShopItemData.Create(wearedFishingItem.m_strItemID);
				PopupEquipItemGuideCamera popupButtonPopup = PopupEquipItemGuideCamera.Instantiate();
				popupButtonPopup.Init(itemData, warningMessage, false);
				popupButtonPopup.Show();
			}
			else if (pearlItemInfo.m_eDimType == PEARL_DIM_TYPE.GRADE_HIGH)
			{
				// 너무 높은 guard
				PopupCamera popupButtonPopup = PopupCamera.Instantiate();
				popupButtonPopup.m_textContents.LocalizedText = "#Warning_Pearl_Equip03";
				popupButtonPopup.m_delegateCommand = (PopupCamera p, bool yes) =>
				{
					p.Hide();
				};
				popupButtonPopup.Show();
			}
			else if (pearlItemInfo.m_eDimType == PEARL_DIM_TYPE.GRADE_LOW)
			{
				// 너무 낮은 guard
				PopupCamera popupButtonPopup = PopupCamera.Instantiate();
				// Uses the same message key as the high-grade case.
				popupButtonPopup.m_textContents.LocalizedText = "#Warning_Pearl_Equip03";
				popupButtonPopup.m_delegateCommand = (PopupCamera p, bool yes) =>
				{
					p.Hide();
				};
				popupButtonPopup.Show();
			}
			else if (pearlItemInfo.m_eDimType == PEARL_DIM_TYPE.OWN)
			{
				// 진화 중인 구슬
				PopupCamera popupButtonPopup = PopupCamera.Instantiate();
				popupButtonPopup.m_textContents.LocalizedText = "#Warning_Pearl_Equip05";
				popupButtonPopup.m_delegateCommand = (PopupCamera p, bool yes) =>
				{
					p.Hide();
				};
				popupButtonPopup.Show();
			}
			else if (pearlItemInfo.m_eDimType == PEARL_DIM_TYPE.SELETED_MATERIAL)
			{
				// 재료중인 구슬
				PopupCamera popupButtonPopup = PopupCamera.Instantiate();
				popupButtonPopup.m_textContents.LocalizedText = "#Warning_Pearl_Equip06";
				popupButtonPopup.m_delegateCommand = (PopupCamera p, bool yes) =>
				{
					p.Hide();
				};
				popupButtonPopup.Show();
			}
			else if (pearlItemInfo.m_eDimType == PEARL_DIM_TYPE.MAIN_PEARL)
			{
				// 대상 구슬
				PopupCamera popupButtonPopup = PopupCamera.Instantiate();
				popupButtonPopup.m_textContents.LocalizedText = "#Warning_Pearl_Equip07";
				popupButtonPopup.m_delegateCommand = (PopupCamera p, bool yes) =>
				{
					p.Hide();
				};
				popupButtonPopup.Show();
			}
		}
		else
		{

			// An undimmed pearl opens the sub popup for that list index and hides the list
			// controls until the sub popup closes.
			SubPopup.Init(index, pearlItemInfo.m_PearlData);
			SubPopup.Show();

			SetPearListUI(false);
		}
	}


	public void DelegateIngredientSelect(int index, EquipSocketItemInfo data)
	{
		if (D.L)
			Debug.Log("DelegateIngredientSelect index : " + index
				+ ", data id : " + data.m_strItemID
				+ ", uid : " + data.m_nSocketItemUID
				);

		// The callback runs once the material panel accepts the pearl: it closes the sub popup,
		// restores the list and dims that pearl as SELETED_MATERIAL, and the unselect callback
		// from Init reverses the dim.
		PearlMatPopup.SelectMaterial(data, (EquipSocketItemInfo info) =>
		{
			SubPopup.Hide();
			SetPearListUI(true);
			if (D.L)
				Debug.LogError("info.m_nSocketItemUID : " + info.m_nSocketItemUID);
			m_PearlItemList.SetDim_PearlItem2(true, info.m_nSocketItemUID, PEARL_DIM_TYPE.SELETED_MATERIAL);
		});
	}

	//================================================================
	// 펄 스왑 페이지
	//================================================================
	public void OnPagePre()
	{
		// After a page turn, the page label, the sort bar's extend type and the bottom buttons are
		// refreshed from the list, in that order.
		m_PearlItemList.ChangePagePre();
		m_pageControl.SetPage(m_PearlItemList.GetPageText(),
			m_PearlItemList.IsEnablePrev, m_PearlItemList.IsEnableNext);

		m_PearSortExtend.ChangeExtedType(m_PearlItemList.GetExtendType());
		ChangeExtend(m_PearlItemList.GetExtendType());
	}

	public void OnPageNext()
	{
		// Mirror of OnPagePre for the next page.
		m_PearlItemList.ChangePageNext();
		m_pageControl.SetPage(m_PearlItemList.GetPageText(),
			m_PearlItemList.IsEnablePrev, m_PearlItemList.IsEnableNext);

		m_PearSortExtend.ChangeExtedType(m_PearlItemList.GetExtendType());
		ChangeExtend(m_PearlItemList.GetExtendType());
	}

	public void OnPrevDesc()
	{
		// The index may reach -1 or pass the end here; SetNpcDesc wraps it.
		m_iCurrentNpcDesc--;
		SetNpcDesc();
	}

	public void OnNextDesc()
	{
		m_iCurrentNpcDesc++;
		SetNpcDesc();
	}

	//================================================================
	// 버튼
	//================================================================
	private void OnClose()
	{
		if (D.L)
			Debug.Log("OnClose");

		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	private void OnPearlCaseExtend()
	{
		// The slot price is looked up from the user's current socket slot count; when there is no
		// data, the button does nothing.
		JewelleryInvenExtendData dataPearlSlot = GameData.GetBuyPearlSlot(UserInfo.Data.m_iSlotSocket);
		if (dataPearlSlot == null)
		{
			return;
		}

		PopupShopV7BuyPearlSlot popupBuyPearlSlot = PopupShopV7BuyPearlSlot.Instantiate();
		popupBuyPearlSlot.Init(dataPearlSlot);
		popupBuyPearlSlot.m_delegateHide = delegate (PopupShopV7BuyPearlSlot a) { };
		// The confirmation popup is hidden whatever the answer; only yes sends the purchase.
		popupBuyPearlSlot.m_delegateCommand = delegate (PopupShopV7BuyPearlSlot popup, bool yes)
		{
			popupBuyPearlSlot.Hide();
			if (!yes)
			{
				return;
			}

			FishingReqBuyCashItem req = new FishingReqBuyCashItem();
			// The action string marks this request as a slot purchase, and both prices from the
			// slot data are sent.
			req.m_strAction = "BUY_SOCKET_INVENSLOT";
			req.m_iCashPrice = dataPearlSlot.m_iCashPrice;
			req.m_iGoldPrice = dataPearlSlot.m_iGoldPrice;
			req.m_strItemID = dataPearlSlot.m_strID;


			PhpManager.Instance.SendRequestBuyCashItem(
						"#PearlCaseExtend_Title",
						null,
						delegate ()
						{
						},
						req,
						delegate (FishingResBuyCashItem res)
						{
							DebugUtil.Log();

							if (res.IsReturnFail)
							{
								SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);

								// Return code -2 leads to the not-enough-cash popup and -3 to the
								// not-enough-gold popup; any other failure shows the protocol
								// error message.
								if (res.IsReturn(-2))
								{
									// F/W FAIL, SHOW POPUP
									Popup_BuyFail_NotEnoughCash();
								}
								else if (res.IsReturn(-3))
								{
									// F/W FAIL, SHOW POPUP
									Popup_BuyFail_NotEnoughGold();
								}
								else
								{
									popupBuyPearlSlot.Hide();
									PopupCamera.ShowProtocolErrorMsg(res);
								}
								return;
							}

							SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);

							// On success the list reloads its slot page, then the sort bar and
							// bottom buttons follow the new extend type, and only then do the
							// effect and m_delPearlExtend run.
							m_PearlItemList.Reflash_PearCaseSlotPage();
							m_PearSortExtend.ChangeExtedType(m_PearlItemList.GetExtendType());
							ChangeExtend(m_PearlItemList.GetExtendType());

							m_PearSortExtend.ExtendEffectStart();

							m_delPearlExtend();
						});
		};

		popupBuyPearlSlot.Show();
	}

	public void Popup_BuyFail_NotEnoughCash()
	{
		PopupCamera popupFail = PopupCamera.Instantiate();
		popupFail.m_delegateHide = delegate (PopupCamera a) { };
		// Yes on this popup opens the in-app cash shop through DelegatePopupGetMoreCash.
		popupFail.m_delegateCommand = DelegatePopupGetMoreCash;
		popupFail.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughCash";
		popupFail.m_buttonYes.LocalizedText = "#ButtonGetMoreCash";
		popupFail.Show();
	}

	public void Popup_BuyFail_NotEnoughGold()
	{
		// When the gold shop is available, the popup offers a button to open it; otherwise only a
		// plain message is shown.
		if (PopupCashV2Camera.EnableGoldShop)
		{
			PopupCamera popupFail = PopupCamera.Instantiate();
			popupFail.m_delegateHide = delegate (PopupCamera a) { };
			popupFail.m_delegateCommand = DelegatePopupGetMoreGold;
			popupFail.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughGold";
			popupFail.m_buttonYes.LocalizedText = "#ButtonGetMoreGold";
			popupFail.Show();
		}
		else
		{
			PopupCamera.InstantiateSimple("#BuyWaitFail_NotEnoughGold");
		}
	}

	/// <summary>
	/// Both shop delegates hide the prompt first and open a shop only on yes.
	/// </summary>
	private void DelegatePopupGetMoreCash(PopupCamera popup, bool yes)
	{
		popup.Hide();

		if (yes)
		{
			GameData.PoupShowInAppCashShop(null);
		}
	}

	private void DelegatePopupGetMoreGold(PopupCamera popup, bool yes)
	{
		popup.Hide();
		if (yes)
		{
			PopupCashV2Camera popupCash = PopupCashV2Camera.InstantiateGoldShop();
			popupCash.m_delegateClose = delegate { };
			popupCash.Show();
		}
	}

	private void OnUpgradeByCash()
	{
		if (D.L)
			Debug.Log("OnUpgradeByCash()");

		// Both upgrade buttons lock input for 0.7 seconds and play the press sound before sending.
		PluginManager.LockInputTimer(0.7f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		SendUpgradePacket(true);
	}

	private void OnUpgradeByGold()
	{
		if (D.L)
			Debug.Log("OnUpgradeByGold()");

		PluginManager.LockInputTimer(0.7f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		SendUpgradePacket(false);
	}

	/// <summary>
	/// bCash selects which single price goes into the request; the other price field is not set.
	/// </summary>
	private void SendUpgradePacket(bool bCash)
	{
		// Grade 0 pearls skip the material check. Higher grades need every material slot filled;
		// otherwise a condition error is shown and nothing is sent.
		if (m_targetInfo.m_iGrade > 0)
		{
			if (PearlMatPopup.IsFullSlot == false)
			{
				PopupCamera.InstantiateSimple("#PearlEvolutionConditionError");
				return;
			}
		}

		FishingReqBuyCashItem req = new FishingReqBuyCashItem();
		if (bCash)
		{
			req.m_iCashPrice = m_data.m_iUpgrade_Cash;
		}
		else
		{
			req.m_iGoldPrice = m_data.m_iUpgrade_Gold;
		}

		req.m_strAction = "SOCKET_UPGRADE";
		// The target pearl's socket UID identifies the pearl to upgrade, and the material panel
		// adds the chosen materials to the same request.
		req.m_nUseItemUID = m_targetInfo.m_nSocketItemUID;

		PearlMatPopup.SetPacket_SelectMaterialItem(req);

		PhpManager.Instance.SendRequestBuyCashItem(
			"#PopupPearlUpgradeTitle", null,
			delegate ()
			{
			},

			req,
			delegate (FishingResBuyCashItem res)
			{
				if (res.IsReturnFail)
				{
					// Failure codes match the slot purchase: -2 offers the cash shop, -3 offers
					// the gold shop, and others show the protocol error. The popup stays open in
					// every failure case.
					if (res.IsReturn(-2))
					{
						// F/W FAIL, SHOW POPUP
						PopupCamera popupFail = PopupCamera.Instantiate();
						popupFail.m_delegateHide = delegate (PopupCamera a) { };
						popupFail.m_delegateCommand = delegate (PopupCamera popup, bool yes)
						{
							popupFail.Hide();
							if (!yes)
							{
								return;
							}
							GameData.PoupShowInAppCashShop(null);
						};
						popupFail.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughCash";
						popupFail.m_buttonYes.LocalizedText = "#ButtonGetMoreCash";
						popupFail.Show();
					}
					else if (res.IsReturn(-3))
					{
						// F/W FAIL, SHOW POPUP
						PopupCamera popupFail = PopupCamera.Instantiate();
						popupFail.m_delegateHide = delegate (PopupCamera a) { };
						popupFail.m_delegateCommand = delegate (PopupCamera popup, bool yes)
						{
							popupFail.Hide();
							if (!yes)
							{
								return;
							}
							PopupCashV2Camera popupCash = PopupCashV2Camera.InstantiateGoldShop();
							popupCash.m_delegateClose = delegate { };
							popupCash.Show();
						};
						popupFail.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughGold";
						popupFail.m_buttonYes.LocalizedText = "#ButtonGetMoreGold";
						popupFail.Show();
					}
					else
					{
						PopupCamera.ShowProtocolErrorMsg(res);
					}
					return;
				}

				SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);

				// On success the current hide callback is wrapped, so after the delayed close it
				// runs first and m_delSuccessEvolution runs second; Hide then starts that close.
				DelegateHide tempDelHide = m_delHide;
				m_delHide = delegate ()
				{
					tempDelHide();
					m_delSuccessEvolution();
				};

				Hide();
			});
	}


	//================================================================
	// 기타
	//================================================================
	public void OnToolTip()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		string strDesc = Localization.Get("#PearlUpgrade_Desc");

		// The tooltip is anchored at this popup's transform.
		GParticleCamera.ShowToolTip(strDesc, transform, TextAnchor.MiddleCenter);
	}


	//================================================================
	// 인스턴스
	//================================================================
	public static PopupPearlUpgradeV2Camera Instantiate()
	{
		///////////////////////////////////////
		// UI/PopupPanel/PopupPearlUpgradeV2Camera
		///////////////////////////////////////
		UnityEngine.Object obj = Resources.Load("UI/PopupPanel/PopupPearlUpgradeV2Camera");
		// Loads the popup prefab; if the prefab lacks this component, the instance is destroyed
		// and null is returned, so callers check the result before calling Init and Show.
		GameObject go = GameObject.Instantiate(obj) as GameObject;
		PopupPearlUpgradeV2Camera pearlUpgradeV2Camera = go.GetComponent<PopupPearlUpgradeV2Camera>();
		if (null == pearlUpgradeV2Camera)
		{
			if (D.L)
				Debug.LogError("Resources.Load(PopupPearlUpgradeV2Camera) " +
					"-> GetComponent<PopupPearlUpgradeV2Camera>() fail");
			GameObject.Destroy(go);
			return null;
		}
		return pearlUpgradeV2Camera;
	}
}
