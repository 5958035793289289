/*
 * Runs the pearl upgrade popup, where the player picks material pearls for a target pearl and pays
 * in gold or cash to upgrade it. Awake builds the child widgets from prefabs: the pearl list, the
 * page control and the sort bar. The sub popup and the material panel are created the first time
 * they are used. Init must run next, with the target pearl, before Show. Picking a pearl in the
 * list opens the sub popup, and choosing it there adds it to the material panel and dims it in the
 * list. The upgrade and slot-purchase requests go through PhpManager, and a successful upgrade
 * closes the popup through the hide chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A popup camera that PopupCameraManager pushes and pops. Its bottom buttons call OnUpgradeByGold,
/// OnUpgradeByCash, OnClose or OnPearlCaseExtend by method name.
/// </summary>
public class PopupPearlUpgradeCamera : MonoBehaviour, IPopupCamera {

	#region IPopupCamera
	public Camera GetCamera() { return GetComponent<Camera>(); }
	#endregion

	#region UI
	/// <summary>
	/// The material panel is parented here when it is first created.
	/// </summary>
	public Transform m_tmPearlMaterialWrapper;
	/// <summary>
	/// The pearl list and the sub popup share this parent, and HideAfter deactivates it as a whole.
	/// </summary>
	public Transform m_tmPearlListWrapper;
	/// <summary>
	/// A darkening backdrop faded by m_aniBlack.
	/// </summary>
	public SpriteRoot m_imgBlack;
	public UIPanel m_panel;
	

	public SpriteText m_textTitle;


	#region NPC desc.
	public UIScrollList m_sclNpcDesc;
	public UIListItemContainer m_npcDescContainer;
	public SpriteText m_textNpcDescPage;
	public SpriteText m_textMaterialSelect;
	#endregion
	/// <summary>
	/// Every currency and confirm button sits under this object, so SetBottomUI can hide them all
	/// in one call before showing the ones it needs.
	/// </summary>
	public GameObject m_objBtnParent;
	public UIButton m_btnCash;
	public UIButton m_btnGold;
	public UIButton m_btnConfirm;
	
	#endregion

	#region param

	/// <summary>
	/// The pearl being upgraded, set in Init. Most of the logic reads it, so calls before Init fail
	/// or skip their work.
	/// </summary>
	EquipSocketItemInfo m_targetInfo;
	/// <summary>
	/// Upgrade costs for the target's item ID and grade. Its gold and cash fields choose the
	/// currency state.
	/// </summary>
	JewelleryData m_data;
	#endregion

	#region instance
	PopupPearlEquipItemList 	m_PearlItemList;
	Transform 					m_tmPageControl;
	PopupPageControl 			m_pageControl;
	PopupPearlEquipSubPopup 	m_subPopup;
	PopupPearlMaterialInfo		m_pearlMatInfo;
	PopupPearlEquipItemSortExtend m_PearSortExtend;

	/// <summary>
	/// Makes InitNpcDesc run only once, on the first SetNpcDesc call.
	/// </summary>
	bool m_bInitNpcDesc = false;

	/// <summary>
	/// An index into m_listNpcDesc. It may briefly step one past either end, and SetNpcDesc wraps
	/// it back into range.
	/// </summary>
	int m_iCurrentNpcDesc;
	List<string> m_listNpcDesc = null;

	GameObject m_goEvolutionMark = null;
	#endregion

	#region delegate
	public delegate void 	DelegateHide();
	/// <summary>
	/// Each callback delegate starts as an empty delegate, so it can be invoked without a null
	/// check.
	/// </summary>
	public DelegateHide		m_delHide = delegate() {};

	public delegate void DelegateSuccessEvolution();
	/// <summary>
	/// Invoked after a successful upgrade, once the hide sequence has finished. SendUpgradePacket
	/// chains it after m_delHide.
	/// </summary>
	public DelegateSuccessEvolution m_delSuccessEvolution = delegate() {};

	public delegate void DelegatePearlExtend();
	/// <summary>
	/// Invoked after a pearl case slot is bought.
	/// </summary>
	public DelegatePearlExtend m_delPearlExtend = delegate() {};
	#endregion

	/// <summary>
	/// Says which bottom buttons to show: gold, cash, both, or a plain OK button when neither cost
	/// is positive.
	/// </summary>
	enum CURRENCY_STATE
	{
		GOLD = 0,
		CASH,
		DUAL,
		CONFIRM
	}
	/// <summary>
	/// Starts at CONFIRM until SetCurrencyState reads the costs in Init.
	/// </summary>
	CURRENCY_STATE m_eCurrencyState = CURRENCY_STATE.CONFIRM;

	TimeAnimation m_aniBlack = TimeAnimation.Empty;
	LoopAnimation m_aniSelectMaterial = LoopAnimation.Empty;

	/// <summary>
	/// Called by m_aniBlack at each step with the progress v. Alpha is scaled to at most 0.8, so v
	/// = 1 gives 0.8 and v = 0.5 gives 0.4. On BeginShow the backdrop is stretched to 1.1 times
	/// full size and then turned on. On EndHide it is turned off.
	/// </summary>
	void DelegateAniBlack( float v, TimeAnimation.Ani ani ) {
		m_imgBlack.Color = new Color( 1f, 1f, 1f, v * 0.8f );
		if( ani == TimeAnimation.Ani.BeginShow ) {
			UnityUtil.SetFullSizeMore( m_imgBlack, 1.1f );
			m_imgBlack.gameObject.SetActive( true );
		}
		else if( ani == TimeAnimation.Ani.EndHide ) {
			m_imgBlack.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// The escape or back key closes the popup the same way as the close button.
	/// </summary>
	public void OnEscape()
	{
		if(D.L)
		{
			Debug.Log("OnEscape. Upgrade reset camera");
		}

		OnClose();
	}

	/// <summary>
	/// Builds the child widgets in order: the pearl list, then the page control, which reads the
	/// list's page state, then the sort bar. The page control and sort bar go under the panel's
	/// "BG" child when it exists, otherwise under the panel itself. The list is set to a "select
	/// materials" mode and reports taps through DelegateSelect.
	/// </summary>
	void Awake()
	{
		Object ob = Resources.Load("UI/PopupPanel/PopupPearlEquipItemList");
		GameObject obj = Instantiate(ob) as GameObject;
		obj.name = "PopupPearlEquipItemList";
		m_PearlItemList = obj.GetComponent<PopupPearlEquipItemList>();
		m_PearlItemList.m_delSelectChild2 = DelegateSelect;
		m_PearlItemList.transform.parent = m_tmPearlListWrapper;
		m_PearlItemList.transform.localPosition = new Vector3(0, 0, 0);
		m_PearlItemList.Init(-0.1f, 5, 2, PEARL_LIST_TYPE.ALL_MATERIAL, true);

		ob = Resources.Load ("UI/PopupPanel/PopupPageControl");
		GameObject objpage = Instantiate (ob) as GameObject;
		objpage.name = "4_PageControl";
		m_tmPageControl = objpage.transform;

		Transform trParent;
		// The result of this lookup also decides where the sort bar is parented further down,
		// because trParent is reused.
		if(UnityUtil.GetChild( m_panel.transform, "BG", out trParent ) == true){
			m_tmPageControl.parent = trParent;
		}else{
			m_tmPageControl.parent = m_panel.transform;
		}
		
		m_tmPageControl.localPosition = new Vector3 (0, -65, -0.1f);
        m_pageControl = objpage.GetComponent<PopupPageControl>();
		// Sets the first page label now. ShowAfter refreshes it again once the popup is on screen.
		m_pageControl.SetPage (m_PearlItemList.GetPageText(), m_PearlItemList.IsEnablePrev, m_PearlItemList.IsEnableNext);
		m_pageControl.m_delLeft = OnPagePre;
		m_pageControl.m_delRight = OnPageNext;


		ob = Resources.Load("UI/PopupPanel/PopupPearlSortExtend");
		obj = Instantiate(ob) as GameObject;
		obj.name = "PopupPearlSortExtend";
		m_PearSortExtend = obj.GetComponent<PopupPearlEquipItemSortExtend>();
		if(trParent != null)
		{
			m_PearSortExtend.transform.parent = trParent;
		}
		else
		{
			m_PearSortExtend.transform.parent = m_panel.transform;
		}
		
		m_PearSortExtend.transform.localPosition = new Vector3(0, -38, 0);
		m_PearSortExtend.m_ChangeSortOrderFunc = ChangeSortOrder;
		m_PearSortExtend.Init(true, false);

		m_textTitle.LocalizedText = "#PopupPearlUpgradeTitle";
		// m_targetInfo is normally still unset here, so Init or the material panel's callback
		// fills in the grade text.
		if(m_targetInfo != null)
		{
			m_textMaterialSelect.Text = Localization.Get("#PearlMaterialSelect", m_targetInfo.m_iGrade);
		}

		m_aniBlack = new TimeAnimation( 0.2f, DelegateAniBlack );
		// A looping blink for the "select material" hint. It is stopped when the material slots
		// fill up and restarted when they have room again.
		m_aniSelectMaterial = UnityUtil.MakeCommonTextBlinkAnimation(m_textMaterialSelect);
	}
	
	/// <summary>
	/// Forwards the sort bar's choice to the pearl list.
	/// </summary>
	void ChangeSortOrder(eSORT_TYPE eSortType, eORDER_TYPE eOrderType, bool bEquipSort)
    {
        m_PearlItemList.ChangeSort(eSortType, eOrderType, bEquipSort);
    }

	/// <summary>
	/// Created on first access and cached. It is placed over the list and scaled up a little. When
	/// it hides, the list UI comes back and the list selection is cleared.
	/// </summary>
	PopupPearlEquipSubPopup SubPopup {
		get {
			if( m_subPopup == null ) {
				Object ob = Resources.Load( "UI/PopupPanel/PopupPearlEquipSubPopup" );
				GameObject obj = Instantiate( ob ) as GameObject;
				m_subPopup = obj.GetComponent< PopupPearlEquipSubPopup >();
				m_subPopup.Style = PopupPearlEquipSubPopup.PopupStyle.Ingredient;
				obj.transform.parent = m_tmPearlListWrapper;
				obj.transform.localScale = new Vector3(1.04f, 1.04f, 1);
				obj.transform.localPosition = new Vector3( 0, 26, -2.0f );
				m_subPopup.m_delSelect = DelegateIngredientSelect;
				m_subPopup.m_delHide = delegate() {
					SetPearListUI(true);
					m_PearlItemList.UnSelectedItem();
				};
			}

			return m_subPopup;
		}
	}

	/// <summary>
	/// Created on first access and cached under the material wrapper. It tracks the chosen
	/// materials and supplies them to the upgrade request.
	/// </summary>
	PopupPearlMaterialInfo PearlMatPopup {
		get {
			if( m_pearlMatInfo == null ) {
				Object ob = Resources.Load( "UI/PopupPanel/PopupPearlMaterialInfo" );
				GameObject obj = Instantiate( ob ) as GameObject;
				obj.transform.parent = m_tmPearlMaterialWrapper;
				obj.transform.localPosition = Vector3.zero;
				m_pearlMatInfo = obj.GetComponent< PopupPearlMaterialInfo >();
			}
			
			return m_pearlMatInfo;
		}
	}
	
	void Start()
	{		
	}

	// Update is called once per frame
	void Update()
	{
		m_aniBlack.Update();
		m_aniSelectMaterial.Update();
	}

	/// <summary>
	/// Clears the list's "new" markers when the popup is destroyed.
	/// </summary>
	void OnDestroy()
	{
		if(m_PearlItemList != null)
		{
			m_PearlItemList.ClearNew();
		}
	}

	
	/// <summary>
	/// Must be called once after creation and before Show. It loads the cost data, marks the target
	/// pearl in the list, and dims the target as OWN so it cannot be picked as its own material. It
	/// then wires the material panel's callbacks and fills the NPC text and the bottom buttons.
	/// </summary>
	public void Init( EquipSocketItemInfo targetInfo )
	{
		m_targetInfo = targetInfo;
		m_data = GameData.GetJewelleryInfo( m_targetInfo.m_strItemID, m_targetInfo.m_iGrade );

		m_PearlItemList.SetCurrentPearl(m_targetInfo);
		m_PearlItemList.SetDim_PearlItem2(true, targetInfo.m_nSocketItemUID, PEARL_DIM_TYPE.OWN);

		// The first callback runs when a material is removed and undims that pearl in the list.
		// The second reports whether the material slots are full: when full, the hint is hidden
		// and stops blinking; otherwise the hint is refreshed with the grade and blinks again.
		PearlMatPopup.Init(m_targetInfo, (EquipSocketItemInfo unselectInfo) => {

			if(D.L)
			{
				Debug.LogError("unselectInfo.m_nSocketItemUID : " + unselectInfo.m_nSocketItemUID);
			}

			m_PearlItemList.SetDim_PearlItem(false, unselectInfo.m_nSocketItemUID);

		}, (bool isFull) => {
			if(isFull)
			{
				UnityUtil.SetLayerRecursively(m_textMaterialSelect, UnityLayer.Hide);
				m_aniSelectMaterial.Stop();
			}
			else
			{
				if(m_targetInfo != null)
				{
					m_textMaterialSelect.Text = Localization.Get("#PearlMaterialSelect", m_targetInfo.m_iGrade);
				}
				UnityUtil.SetLayerRecursively(m_textMaterialSelect, UnityLayer.Show_NoInput);
				m_aniSelectMaterial.Reset();
				m_aniSelectMaterial.Play();
			}
		});

		SetNpcDesc();
		SetCurrencyState();
		SetBottomUI();
	}

	/// <summary>
	/// Wraps the index at both ends, then shows that description. The scroll area's height follows
	/// the text but is capped at 16. With three entries, stepping back from 0 gives index 2 and the
	/// page label "3/3", and stepping forward from 2 gives index 0 and "1/3".
	/// </summary>
	void SetNpcDesc()
	{
		if(!m_bInitNpcDesc)
		{
			InitNpcDesc();
		}

		if(m_iCurrentNpcDesc < 0)
		{
			m_iCurrentNpcDesc = m_listNpcDesc.Count - 1;
		}
		else if(m_iCurrentNpcDesc >= m_listNpcDesc.Count)
		{
			m_iCurrentNpcDesc = 0;
		}

		m_npcDescContainer.Text = Localization.Get(m_listNpcDesc[m_iCurrentNpcDesc]);
		float totalHeight = m_npcDescContainer.spriteText.TotalHeight;

		if(D.L)
		{
			Debug.Log(totalHeight);
		}

		// Taller text stays capped at 16 and must be scrolled within the area.
		if(totalHeight > 16)
		{
			totalHeight = 16;
		}

		m_sclNpcDesc.viewableArea = new Vector2(m_sclNpcDesc.viewableArea.x, totalHeight);
		m_sclNpcDesc.UpdateCamera();
		m_textNpcDescPage.Text = string.Format("{0}/{1}", (m_iCurrentNpcDesc+1), m_listNpcDesc.Count);
	}

	/// <summary>
	/// Collects localization keys formatted with a two-digit suffix (_00, _01, ...) until the first
	/// missing one, so the entries must be numbered without gaps from 00. If none exist, key _00 is
	/// still added, which keeps the list from being empty for SetNpcDesc.
	/// </summary>
	void InitNpcDesc()
	{
		m_listNpcDesc = new List<string>();
		
		int index = 0;
		string key = "#PearlUpgradeNpcDesc_{0:00}";
		bool bHasKey = false;

		do
		{
			string strKey = string.Format(key, index); 
			bHasKey = Localization.IsExists(strKey);

			if(bHasKey)
			{
				index++;
				m_listNpcDesc.Add(strKey);
			}

		} while(bHasKey);


		if(m_listNpcDesc.Count == 0)
		{
			m_listNpcDesc.Add(string.Format(key, 0));
		}

		// Unity's integer Random.Range excludes its upper bound, so with three entries this yields
		// 0 or 1.
		m_iCurrentNpcDesc = Random.Range(0, m_listNpcDesc.Count-1);

		m_bInitNpcDesc = true;

	}

	/// <summary>
	/// Both costs positive gives DUAL, only gold gives GOLD, only cash gives CASH, and neither
	/// gives CONFIRM.
	/// </summary>
	void SetCurrencyState()
	{
		if(m_data.m_iUpgrade_Gold > 0 && m_data.m_iUpgrade_Cash > 0)
		{
			m_eCurrencyState = CURRENCY_STATE.DUAL;
		}
		else if(m_data.m_iUpgrade_Gold > 0)
		{
			m_eCurrencyState = CURRENCY_STATE.GOLD;
		}
		else if(m_data.m_iUpgrade_Cash > 0)
		{
			m_eCurrencyState = CURRENCY_STATE.CASH;
		}
		else
		{
			m_eCurrencyState = CURRENCY_STATE.CONFIRM;
		}
	}

	/// <summary>
	/// Hides every button under the parent, then shows the set for the current mode. In extend mode
	/// the confirm button is pointed at OnPearlCaseExtend. Otherwise the buttons follow the
	/// currency state, and a single currency button is centered at x = 0.
	/// </summary>
	void SetBottomUI(bool bExtend = false)
	{
		UnityUtil.SetLayerRecursively(m_objBtnParent, UnityLayer.Hide);

		Transform tr = null;
		if(bExtend)
		{
			// The button calls its target by method name, so OnPearlCaseExtend, OnClose and the
			// upgrade handlers must keep their exact names.
			m_btnConfirm.scriptWithMethodToInvoke = this;
            m_btnConfirm.methodToInvoke = "OnPearlCaseExtend";
			m_btnConfirm.LocalizedText = "#PearlCaseExtend";
			UnityUtil.SetLayerRecursively(m_btnConfirm, UnityLayer.Show_Input);

		}
		else
		{
			switch(m_eCurrencyState)
			{
			case CURRENCY_STATE.GOLD:
				m_btnGold.spriteText.Text = Localization.GetRealCurrency(m_data.m_iUpgrade_Gold);
				tr = m_btnGold.transform;
				Vector3 v = tr.localPosition;
				v.x = 0;
				tr.localPosition = v;
				UnityUtil.SetLayerRecursively(m_btnGold, UnityLayer.Show_Input);
				break;
			case CURRENCY_STATE.CASH:
				m_btnCash.spriteText.Text = Localization.GetRealCurrency(m_data.m_iUpgrade_Cash);
				tr = m_btnCash.transform;
				v = tr.localPosition;
				v.x = 0;
				tr.localPosition = v;
				UnityUtil.SetLayerRecursively(m_btnCash, UnityLayer.Show_Input);
				break;
			case CURRENCY_STATE.CONFIRM:
				// Only the method name is set here, so the button keeps whatever target object the
				// prefab or extend mode gave it.
				m_btnConfirm.methodToInvoke = "OnClose";
				m_btnConfirm.LocalizedText = "#ButtonOK";
				UnityUtil.SetLayerRecursively(m_btnConfirm, UnityLayer.Show_Input);
				break;
			case CURRENCY_STATE.DUAL:
				m_btnGold.spriteText.Text = Localization.GetRealCurrency(m_data.m_iUpgrade_Gold);
				m_btnCash.spriteText.Text = Localization.GetRealCurrency(m_data.m_iUpgrade_Cash);
				// In DUAL mode, cash goes left and gold goes right, each centered half its own
				// width plus 1 unit from the middle. For example, a 60-wide button is placed at x
				// = -31 or x = 31.
				tr = m_btnCash.transform;
				v = tr.localPosition;
				v.x = -(m_btnCash.width*0.5f)-1;
				tr.localPosition = v;
				UnityUtil.SetLayerRecursively(m_btnGold, UnityLayer.Show_Input);
				UnityUtil.SetLayerRecursively(m_btnCash, UnityLayer.Show_Input);

				tr = m_btnGold.transform;
				v = tr.localPosition;
				v.x = m_btnGold.width*0.5f+1;
				tr.localPosition = v;
				break;
			}

			// The evolution mark is loaded once and attached to the gold button, so it moves with
			// that button.
			if(m_goEvolutionMark == null)
			{
				m_goEvolutionMark = UnityUtil.LoadPearlEvolutionMark( m_btnGold.transform, new Vector3(16,5,-2)  );
				m_goEvolutionMark.transform.localScale = new Vector3(0.8f,0.8f,1);
			}
		}
	}
	
	/// <summary>
	/// When the list page is an upgrade-extend page, the bottom shows the case extend button. Any
	/// other page shows the normal currency buttons.
	/// </summary>
	void ChangeExtend(eEXTEND_TYPE eExtendType)
	{
		if(eExtendType == eEXTEND_TYPE.UPGRADE)
		{
			SetBottomUI(true);
		}
		else
		{
			SetBottomUI();
		}
	}

	/// <summary>
	/// Pushes the popup before the coroutine starts, so the manager knows about it while the
	/// animations run.
	/// </summary>
	public void Show()
	{
		PopupCameraManager.Push(this, this.GetType().ToString());
		StartCoroutine ( ShowAfter() );
	}

	/// <summary>
	/// Waits one frame, then plays the sound, fades in the backdrop and brings in the panel. The
	/// page label is set again after 0.3 seconds, once the bring-in has had time to finish.
	/// </summary>
	IEnumerator ShowAfter()
	{
		yield return null;

		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPopUp );
			
		m_aniBlack.Show(true);
		m_panel.BringIn();

        m_pageControl.SetPage(m_PearlItemList.GetPageText(), m_PearlItemList.IsEnablePrev, m_PearlItemList.IsEnableNext);
		yield return new WaitForSeconds(0.3f);
		m_pageControl.SetPage(m_PearlItemList.GetPageText(), m_PearlItemList.IsEnablePrev, m_PearlItemList.IsEnableNext);
	}

	/// <summary>
	/// Disables the currency buttons right away so no second purchase can start while the popup
	/// closes.
	/// </summary>
	public void Hide()
	{
		m_btnCash.controlIsEnabled = false;
		m_btnGold.controlIsEnabled = false;

		StartCoroutine(HideAfter());
	}

	/// <summary>
	/// Closes the child popups and dismisses the panel, then waits 0.3 seconds for the transition.
	/// Only after that does it invoke m_delHide, pop from the manager and destroy this object, in
	/// that order.
	/// </summary>
	IEnumerator HideAfter()
	{
		yield return null;

		SubPopup.Hide();
		PearlMatPopup.Hide();
		m_aniSelectMaterial.Stop();
		m_aniBlack.Show(true);
		m_panel.Dismiss();
		m_tmPearlListWrapper.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.3f);
		m_delHide();
		PopupCameraManager.Pop(this);
		DestroyObject( this.gameObject );
	}
	
	/// <summary>
	/// Shows or hides the list, the sort bar, the page control and the hint together. It is called
	/// with false while the sub popup covers them.
	/// </summary>
	void SetPearListUI(bool bShow)
	{
		m_PearSortExtend.gameObject.SetActive(bShow);
		m_PearlItemList.gameObject.SetActive(bShow);
		m_tmPageControl.gameObject.SetActive(bShow);
		m_textMaterialSelect.gameObject.SetActive(bShow);
	}

	

	/// <summary>
	/// Handles a tap on a pearl in the list, locking input for 0.3 seconds against repeat taps. A
	/// dimmed pearl shows a warning chosen by its dim type. An enabled pearl opens the sub popup
	/// for that pearl and hides the list UI.
	/// </summary>
	public void DelegateSelect( int index, PearlItemInfo pearlItemInfo )
	{
		PluginManager.LockInputTimer(0.3f);

		if(pearlItemInfo == null)
		{
			if(D.L)
			{
				Debug.LogError("Error : pearlItemInfo == null ");
			}
			
			return;
		}
		

		if(pearlItemInfo.m_PearlData == null)
		{
			if(D.L)
			{
				Debug.LogError("Error : pearlItemInfo.m_PearlData == null ");
			}
			return;
		}

		if(D.L)
		{
			Debug.LogError("SubPopup idx : " + index + ", data id : " + pearlItemInfo.m_PearlData.m_strItemID + ", uid : " + pearlItemInfo.m_PearlData.m_nSocketItemUID);
		}

		// Dim types not listed below fall through and show nothing.
		if(pearlItemInfo.m_bDim)
		{
			if(pearlItemInfo.m_eDimType == PEARL_DIM_TYPE.NO_MATERIAL)
			{
				PopupCamera popup = PopupCamera.Instantiate();
				popup.m_textContents.LocalizedText = "#Warning_Pearl_Equip01";
				popup.m_delegateCommand = delegate( PopupCamera p, bool yes ) {
					p.Hide();
				};
				popup.Show();
			}
			else if(pearlItemInfo.m_eDimType == PEARL_DIM_TYPE.EQUIP)
			{
				// For a pearl set in another item, the message names that item. It uses warning 04
				// by default, or 02 if the item is currently equipped, and a guide popup shows the
				// item.
				FishingItem feItem = UserInfo.Instance.GetItem(pearlItemInfo.m_PearlData.m_nTargetItemUID);
				string strItemID = Localization.Get(feItem.m_strItemID);
				string desc = Localization.Get("#Warning_Pearl_Equip04", strItemID);

				if(UserInfo.Instance.IsEquip(pearlItemInfo.m_PearlData.m_nTargetItemUID))
				{
					desc = Localization.Get("#Warning_Pearl_Equip02", strItemID);
				}
				
				ShopItemData data = ShopItemData.Create(feItem.m_strItemID);
				
				PopupEquipItemGuideCamera popup = PopupEquipItemGuideCamera.Instantiate();
				popup.Init(data, desc, false);
				popup.Show();
			}
			else if(pearlItemInfo.m_eDimType == PEARL_DIM_TYPE.GRADE_HIGH)
			{
				PopupCamera popup = PopupCamera.Instantiate();
				popup.m_textContents.LocalizedText = "#Warning_Pearl_Equip03";
				popup.m_delegateCommand = delegate( PopupCamera p, bool yes ) {
					p.Hide();
				};
				popup.Show();
			}
			else if(pearlItemInfo.m_eDimType == PEARL_DIM_TYPE.GRADE_LOW)
			{
				PopupCamera popup = PopupCamera.Instantiate();
				popup.m_textContents.LocalizedText = "#Warning_Pearl_Equip03";
				popup.m_delegateCommand = delegate( PopupCamera p, bool yes ) {
					p.Hide();
				};
				popup.Show();
			}
			else if(pearlItemInfo.m_eDimType == PEARL_DIM_TYPE.OWN)
			{
				PopupCamera popup = PopupCamera.Instantiate();
				popup.m_textContents.LocalizedText = "#Warning_Pearl_Equip05";
				popup.m_delegateCommand = delegate( PopupCamera p, bool yes ) {
					p.Hide();
				};
				popup.Show();
			}
			else if(pearlItemInfo.m_eDimType == PEARL_DIM_TYPE.SELETED_MATERIAL)
			{
				PopupCamera popup = PopupCamera.Instantiate();
				popup.m_textContents.LocalizedText = "#Warning_Pearl_Equip06";
				popup.m_delegateCommand = delegate( PopupCamera p, bool yes ) {
					p.Hide();
				};
				popup.Show();
			}
			else if(pearlItemInfo.m_eDimType == PEARL_DIM_TYPE.MAIN_PEARL)
			{
				PopupCamera popup = PopupCamera.Instantiate();
				popup.m_textContents.LocalizedText = "#Warning_Pearl_Equip07";
				popup.m_delegateCommand = delegate( PopupCamera p, bool yes ) {
					p.Hide();
				};
				popup.Show();
			}
		}
		else
		{
			SubPopup.Init(index, pearlItemInfo.m_PearlData);
			SubPopup.Show();
			SetPearListUI(false);
		}
	}

	/// <summary>
	/// Runs when the sub popup confirms a pearl as material. If the material panel accepts it, its
	/// callback closes the sub popup, restores the list and dims that pearl as SELETED_MATERIAL so
	/// it cannot be added twice. The remove callback in Init undims it again.
	/// </summary>
	public void DelegateIngredientSelect( int index, EquipSocketItemInfo data )
	{
		if(D.L)
		{
			Debug.Log("DelegateIngredientSelect index : " + index + ", data id : " + data.m_strItemID + ", uid : " + data.m_nSocketItemUID);
		}

		PearlMatPopup.SelectMaterial( data, (EquipSocketItemInfo info) => {
			
			SubPopup.Hide();
			SetPearListUI(true);
			if(D.L)
			{
				Debug.LogError("info.m_nSocketItemUID : " + info.m_nSocketItemUID);
			}
			m_PearlItemList.SetDim_PearlItem2(true, info.m_nSocketItemUID, PEARL_DIM_TYPE.SELETED_MATERIAL);
			
		} );
	}

	/// <summary>
	/// After turning a page, the page label, the sort bar's extend type and the bottom buttons are
	/// synced to the list's new page.
	/// </summary>
	public void OnPagePre()
	{
		m_PearlItemList.ChangePagePre();
		m_pageControl.SetPage (m_PearlItemList.GetPageText(), m_PearlItemList.IsEnablePrev, m_PearlItemList.IsEnableNext);
		m_PearSortExtend.ChangeExtedType(m_PearlItemList.GetExtendType());
		ChangeExtend(m_PearlItemList.GetExtendType());
	}

	public void OnPageNext()
	{
		m_PearlItemList.ChangePageNext();
		m_pageControl.SetPage (m_PearlItemList.GetPageText(), m_PearlItemList.IsEnablePrev, m_PearlItemList.IsEnableNext);
		m_PearSortExtend.ChangeExtedType(m_PearlItemList.GetExtendType());
		ChangeExtend(m_PearlItemList.GetExtendType());
	}

	/// <summary>
	/// Steps through the NPC descriptions. SetNpcDesc wraps the index past either end.
	/// </summary>
	public void OnPrevDesc()
	{
		m_iCurrentNpcDesc--;
		SetNpcDesc();
	}

	public void OnNextDesc()
	{
		m_iCurrentNpcDesc++;
		SetNpcDesc();
	}

	void OnClose() {
		if(D.L)
		{
			Debug.Log("OnClose");
		}
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	/// <summary>
	/// Looks up the next case-slot purchase from the user's current slot count and does nothing if
	/// there is none. After a "yes" in the buy popup it sends BUY_SOCKET_INVENSLOT with both listed
	/// prices. A return of -2 means not enough cash and -3 means not enough gold. On success the
	/// list pages and the extend UI are refreshed and m_delPearlExtend fires.
	/// </summary>
	void OnPearlCaseExtend()
	{
		JewelleryInvenExtendData dataPearlSlot = GameData.GetBuyPearlSlot(UserInfo.Data.m_iSlotSocket);
		if(dataPearlSlot == null)
		{
			return;
		}

		PopupShopV7BuyPearlSlot popupBuyPearlSlot = PopupShopV7BuyPearlSlot.Instantiate();
		popupBuyPearlSlot.Init(dataPearlSlot);
		popupBuyPearlSlot.m_delegateHide = delegate (PopupShopV7BuyPearlSlot a) {};
		popupBuyPearlSlot.m_delegateCommand = delegate (PopupShopV7BuyPearlSlot popup, bool yes) {
		  

			// The buy popup closes before the answer is checked, so a "no" simply ends here.
			popupBuyPearlSlot.Hide();
            if (!yes)
            {
                return;
			}
				  
			FishingReqBuyCashItem req = new FishingReqBuyCashItem();
			req.m_strAction = "BUY_SOCKET_INVENSLOT";
			req.m_iCashPrice = dataPearlSlot.m_iCashPrice;
			req.m_iGoldPrice = dataPearlSlot.m_iGoldPrice;
			req.m_strItemID = dataPearlSlot.m_strID;
			 
			string title = "#PearlCaseExtend_Title";
			string description = null;
			PhpManager.DelegatePacketCancel cancel = delegate() { }; 
			PhpManager.Instance.SendRequestBuyCashItem(title, description, cancel, req, (FishingResBuyCashItem res) => {

				DebugUtil.Log();

				if(res.IsReturnFail)
				{
					SoundManager.Instance.PlayUISound( UI_SOUND.ButtonCancel );
					if(res.IsReturn(-2))
					{
						Popup_BuyFail_NotEnoughCash();
					}
					else if(res.IsReturn(-3))
					{
						Popup_BuyFail_NotEnoughGold();
					}
					else
					{
						popupBuyPearlSlot.Hide();
						PopupCamera.ShowProtocolErrorMsg(res);
					}			
				}
				else
				{
					SoundManager.Instance.PlayUISound( UI_SOUND.ButtonBuy );
					m_PearlItemList.Reflash_PearCaseSlotPage();
					m_PearSortExtend.ChangeExtedType(m_PearlItemList.GetExtendType());
					ChangeExtend(m_PearlItemList.GetExtendType());
					m_PearSortExtend.ExtendEffectStart();
					m_delPearlExtend.Invoke();
				}

			} );


		};
		popupBuyPearlSlot.Show();
	}

	public void Popup_BuyFail_NotEnoughCash()
	{
		PopupCamera popup = PopupCamera.Instantiate();
		popup.m_delegateHide = delegate(PopupCamera a){};
		popup.m_delegateCommand = DelegatePopupGetMoreCash;
		popup.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughCash";
		popup.m_buttonYes.LocalizedText = "#ButtonGetMoreCash";
		popup.Show();
	}

	public void Popup_BuyFail_NotEnoughGold()
	{
		// The offer to open the gold shop appears only when the gold shop is enabled. Otherwise a
		// simple message is shown.
		if(PopupCashV2Camera.EnableGoldShop )
		{
			PopupCamera popup = PopupCamera.Instantiate();
			popup.m_delegateHide = delegate(PopupCamera a){};
			popup.m_delegateCommand = DelegatePopupGetMoreGold;
			popup.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughGold";
			popup.m_buttonYes.LocalizedText = "#ButtonGetMoreGold";
			popup.Show();
		}
		else
		{
			PopupCamera.InstantiateSimple("#BuyWaitFail_NotEnoughGold");
		}
	}

	void DelegatePopupGetMoreCash( PopupCamera popup, bool yes )
	{
		popup.Hide();
		if(yes) 
		{
			GameData.PoupShowInAppCashShop(null);
		}
	}

	void DelegatePopupGetMoreGold( PopupCamera popup, bool yes )
	{
		popup.Hide();
		
		if(yes)
		{
			PopupCashV2Camera popupCash = PopupCashV2Camera.InstantiateGoldShop();
			popupCash.m_delegateClose = delegate() {};
			popupCash.Show();
		}
	}

	/// <summary>
	/// Both upgrade handlers lock input for 0.7 seconds before sending, which guards against double
	/// taps on the purchase.
	/// </summary>
	void OnUpgradeByCash()
	{
		if(D.L)
		{
			Debug.Log("OnUpgradeByCash()");
		}

		PluginManager.LockInputTimer(0.7f);
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

		SendUpgradePacket(true);
	}

	void OnUpgradeByGold()
	{
		if(D.L)
		{
			Debug.Log("OnUpgradeByGold()");
		}

		PluginManager.LockInputTimer(0.7f);
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

		SendUpgradePacket(false);
	}

	/// <summary>
	/// Upgrading a pearl whose grade is above 0 needs every material slot filled, and is refused
	/// with a message otherwise. The request carries only the price of the chosen currency, the
	/// target's UID and the selected materials. On -2 or -3 it offers the cash or gold shop; other
	/// failures show the protocol error.
	/// </summary>
	void SendUpgradePacket(bool bCash)
	{
		
		if(m_targetInfo.m_iGrade > 0)
		{
			//진화시
			if(!PearlMatPopup.IsFullSlot)
			{
				PopupCamera.InstantiateSimple("#PearlEvolutionConditionError");
				return;
			}
		}
        
        FishingReqBuyCashItem req = new FishingReqBuyCashItem();

		if(bCash)
		{
			req.m_iCashPrice = m_data.m_iUpgrade_Cash;
		}
		else
		{
			req.m_iGoldPrice = m_data.m_iUpgrade_Gold;
		}

		req.m_strAction = "SOCKET_UPGRADE";
		req.m_nUseItemUID = m_targetInfo.m_nSocketItemUID;
		PearlMatPopup.SetPacket_SelectMaterialItem(req);
		

        string title = "#PopupPearlUpgradeTitle";
        string description = null;
        PhpManager.DelegatePacketCancel cancel = delegate() { };
        PhpManager.Instance.SendRequestBuyCashItem(title, description, cancel, req, (FishingResBuyCashItem res) =>
        {

            if (res.IsReturnFail)
            {
                if (res.IsReturn(-2))
                {
                    // 캐시 부족.
                    PopupCamera popupFail = PopupCamera.Instantiate();
                    popupFail.m_delegateHide = delegate(PopupCamera a) { };
                    popupFail.m_delegateCommand = delegate(PopupCamera popup, bool yes)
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
                    // 골드 부족.
                    PopupCamera popupFail = PopupCamera.Instantiate();
                    popupFail.m_delegateHide = delegate(PopupCamera a) { };
                    popupFail.m_delegateCommand = delegate(PopupCamera popup, bool yes)
                    {
                        popupFail.Hide();
                        if (!yes)
                        {
                            return;
                        }

                        PopupCashV2Camera popupGoldShop = PopupCashV2Camera.InstantiateGoldShop();
                        popupGoldShop.m_delegateClose = delegate() { };
                        popupGoldShop.Show();

                    };
                    popupFail.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughGold";
                    popupFail.m_buttonYes.LocalizedText = "#ButtonGetMoreGold";
                    popupFail.Show();
                }
                else
                {
                    PopupCamera.ShowProtocolErrorMsg(res);
                }
            }
            else
            {
				
				SoundManager.Instance.PlayUISound( UI_SOUND.ButtonBuy );

				// Wraps the current hide callback so that when Hide finishes, the old callback
				// runs first and then m_delSuccessEvolution.
				DelegateHide tempDelHide = m_delHide;
				m_delHide = () => {
					tempDelHide();
					m_delSuccessEvolution();
				};
				Hide();
            }

        });
		
      
	}
	
	public void OnToolTip()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );

		string strDesc = Localization.Get("#PearlUpgrade_Desc");
		GParticleCamera.ShowToolTip( strDesc, this.transform, TextAnchor.MiddleCenter );
	}

	/// <summary>
	/// Creates the popup from its prefab. If the prefab has no PopupPearlUpgradeCamera component,
	/// the object is destroyed and null is returned, so callers must check the result before
	/// calling Init.
	/// </summary>
	public static PopupPearlUpgradeCamera Instantiate()
	{
		Object ob = Resources.Load( "UI/PopupPanel/PopupPearlUpgradeCamera" );
		GameObject obj = Instantiate( ob ) as GameObject;
		PopupPearlUpgradeCamera popup = obj.GetComponent< PopupPearlUpgradeCamera >();
		if( null == popup ) {	
			if(D.L)
			{
				Debug.LogError( "Resources.Load(PopupPearlUpgradeCamera) -> GetComponent<PopupPearlUpgradeCamera>() fail" );
			}
			DestroyObject( obj );
			return null;
		}
		return popup;
	}
}
