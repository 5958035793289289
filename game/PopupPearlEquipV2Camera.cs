/*
 * A pearl equip popup with two modes: with no pearl given it equips a chosen pearl, and with a
 * pearl given it changes, unequips or evolves that pearl. Awake builds the indicator, pearl list,
 * page control and sort panel from prefabs and wires their callbacks back to this component. A
 * list selection goes through DelegateSelect into a lazily built sub popup, whose Change and Sell
 * callbacks open confirmation popups. Confirmed actions are reported to the owner through
 * m_delCommand with a PopupPearlEquipCommandData rather than being carried out here. Callers use
 * Instantiate, then optionally Init, then Show; Hide runs m_delHide and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupPearlEquipV2Camera : MonoBehaviour, IPopupCamera
{
	
	public delegate void DelegateHide ();
	/// <summary>
	/// Defaults to an empty lambda, so HideAfter can call it without a null check when the owner
	/// never sets it.
	/// </summary>
	public DelegateHide m_delHide = () => {};
	
	public delegate void DelegateCommand (PopupPearlEquipCommandType type, PopupPearlEquipCommandData data);
	/// <summary>
	/// Receives every confirmed action (Equip, Sell, Change, Unequip, Evolution); this class only
	/// gathers the pearl and price data, and the owner acts on it.
	/// </summary>
	public DelegateCommand m_delCommand = (a,b) => {};
	/// <summary>
	/// Mirrors the last SetBottomButton argument; OnEquip reads it to choose between sending Equip
	/// and showing the guide popup for a pearl that is already mounted.
	/// </summary>
	private bool m_bBtnBottomCtrl = true;

	public SpriteRoot			m_imgBlack;
	public UIPanel 				m_panel;
	public Transform			m_tmHead;
	public SpriteText			m_textTitle;
	
	public GameObject			m_objBtnClose;
	public SpriteRoot			m_imgBG;
	
	public PopupPearlIndicator  m_pearlIndicator;
	public SpriteText			m_textDesc;
	public Transform			m_tmPearlListWrapper;
	public Transform			m_tmBottom;
	
	public UIButton				m_btnBottomBlue;
	public SpriteText			m_textBtnBottomBlue;
	public SpriteText			m_textBtnBottomGray;
	public UIButton				m_btnBottomGray;

	/// <summary>
	/// Alias for whichever of the blue or gray button is active, and its label; both stay null
	/// until SetBottomButton first runs.
	/// </summary>
	private			UIButton				m_btnBottom;
	private			SpriteText			m_textBtnBottom;
	
	/// <summary>
	/// Copied from the last selected list item in DelegateSelect; DelegateChange reads them to
	/// decide whether a change is allowed.
	/// </summary>
	private		bool					m_bDim;
	private		PEARL_DIM_TYPE			m_eDimType; 
	
	private		GameObject				m_objIcon;
	private		PopupPearlEquipItemList 	m_PearlItemList;
	
	private		PopupPearlEquipSubPopup			m_subPopup;
	
	private		PopupPearlEquipItemSortExtendV2	m_PearSortExtend;
	
	private		Transform				m_tmPageControl;
	private		PopupPageControl		m_pageControl;

	/// <summary>
	/// True when Init got a pearl; it picks the change layout, the sub popup style and the bottom
	/// button action.
	/// </summary>
	private		bool					m_bChangeLayout = false; 
	/// <summary>
	/// Set by SetLayout so that Show does not lay the popup out again after Init already did.
	/// </summary>
	private 	bool					m_bDoneLayout = false;
	
	/// <summary>
	/// The pearl the indicator and the actions work on: the Init pearl in change mode, or the last
	/// selected pearl in equip mode. ShowAfter clears it in equip mode.
	/// </summary>
	private		EquipSocketItemInfo		m_data;
	
    /// <summary>
    /// Stays Empty until Start builds the real fade; Update ticks it every frame.
    /// </summary>
    TimeAnimation	m_aniBlack = TimeAnimation.Empty;
	
	public Camera GetCamera ()
	{
		return GetComponent<Camera>();
	}
	
	public void OnEscape ()
	{
		// The escape/back path closes the popup exactly as the close button does.
		if (D.L) Debug.Log("OnEscape. Upgrade reset camera");

		OnClose();		
	}
	
	
	/// <summary>
	/// Child UI comes from prefabs and is parented under m_imgBG or m_tmPearlListWrapper. The list
	/// has to exist before SetPage, SetTutorial and ChangeSort, since each of them reads it.
	/// </summary>
	void Awake ()
	{

		// PearlIndicator
		Object org = Resources.Load("UI/PopupPanel/PopupPearlIndicatorV2");
		GameObject obj = Instantiate(org) as GameObject;
		obj.name = "1_Pearl_Indicator";
		obj.transform.parent = m_imgBG.transform;
		obj.transform.localPosition = new Vector3(0f, 76f, -0.1f);
		m_pearlIndicator = obj.GetComponent<PopupPearlIndicator>();
		m_pearlIndicator.m_delUnequip = DelegateUnequip;
		m_pearlIndicator.m_delEvolution = DelegateEvolution;
		m_pearlIndicator.m_delRefreshData = DelegateRefreshData;
		m_pearlIndicator.m_delFavorite = DelegateFavorite;
		
		// PearlListShow
		org = Resources.Load("UI/PopupPanel/PopupPearlEquipItemList");
		GameObject objListShowPanel = Instantiate(org) as GameObject;
		objListShowPanel.name = "PopupPearlEquipItemList";
		m_PearlItemList = objListShowPanel.GetComponent<PopupPearlEquipItemList>();
		m_PearlItemList.m_delSelectChild2 = DelegateSelect;
		m_PearlItemList.transform.parent = m_tmPearlListWrapper;
		m_PearlItemList.transform.localPosition = new Vector3(0f, 8f, 0f);
		m_PearlItemList.Init(-0.1f, 5, 3, PEARL_LIST_TYPE.ALL_DIM_SELECTED_EQUIP, true);
		
		// PageControl
		org = Resources.Load("UI/PopupPanel/PopupPageControl");
		GameObject objPageControl = Instantiate(org) as GameObject;
		objPageControl.name = "4_PageControl";
		m_tmPageControl = objPageControl.transform;
		m_tmPageControl.parent = m_imgBG.transform;
		m_tmPageControl.localPosition = new Vector3(0f, -64, -0.1f);
		m_pageControl = objPageControl.GetComponent<PopupPageControl>();
		// Seeds the page control with the list's page text and prev/next availability; it is
		// refreshed again after every page change and in ShowAfter.
		m_pageControl.SetPage(m_PearlItemList.GetPageText(), m_PearlItemList.IsEnablePrev, m_PearlItemList.IsEnableNext);
		m_pageControl.m_delLeft = OnPrevPage;
		m_pageControl.m_delRight = OnNextPage;
		
		// pearlSortExtendPopup
		org = Resources.Load("UI/PopupPanel/PopupPearlSortExtendV2");
		GameObject objSortType = Instantiate(org) as GameObject;
		objSortType.name = "PopupPearlSortExtendV2";
		m_PearSortExtend = objSortType.GetComponent<PopupPearlEquipItemSortExtendV2>();
		m_PearSortExtend.transform.parent = m_tmPearlListWrapper;
		m_PearSortExtend.transform.localPosition = new Vector3(0f, -13f, 0f);
		m_PearSortExtend.m_ChangeSortOrderFunc = ChangeSortOrder;
		// Sort changes come back through ChangeSortOrder, which resorts the list.
		m_PearSortExtend.Init(true, true);
		
		// Points the tutorial at the list if it has a first item; SetTutorial does nothing outside
		// a game scene.
		SetTutorial(PearlBasicTutState.PearlSelect);
		
		m_btnBottomBlue.Transitions		= UnityUtil.DefaultButtonAnimation();
		m_btnBottomGray.Transitions		= UnityUtil.DefaultButtonAnimation();
		
		// With this as the target, the method name set through SetMethodToInvoke (OnEquip, OnClose
		// or OnPearlCaseExtend) is invoked on this component.
		m_btnBottomBlue.scriptWithMethodToInvoke	= this;
		m_btnBottomGray.scriptWithMethodToInvoke	= this;
	
		m_PearlItemList.ChangeSort();
	}
	
	private void ChangeSortOrder()
	{
		m_PearlItemList.ChangeSort();
	}

	/// <summary>
	/// Call after Instantiate and before Show. Null data gives the equip layout with a Simple
	/// indicator; otherwise m_data and the indicator are filled from data and the Unequip style is
	/// used. The list is told the current pearl in both cases, even when it is null.
	/// </summary>
	public void Init(EquipSocketItemInfo data = null)
	{
		if (data == null)
		{
			m_bChangeLayout = false;
			m_pearlIndicator.Style = PopupPearlIndicator.PopupStyle.Simple;
		}
		else
		{
			m_bChangeLayout = true;
			m_pearlIndicator.Style = PopupPearlIndicator.PopupStyle.Unequip;
			SetPearlUIData(data);
		}
		
		SetLayout();
		
		m_PearlItemList.SetCurrentPearl(data);
	}
	
	/// <summary>
	/// Sets the texts, the y positions, the bottom button action and the initial sub popup state
	/// for the mode chosen by m_bChangeLayout. It also creates the sub popup on first use, so the
	/// mode must already be set.
	/// </summary>
	private void SetLayout()
	{
        m_textTitle.LocalizedText	= "#PopupPearlEquipTitle";
		
		if (m_bChangeLayout)
		{
			SetBottomButton(true);
			
			m_objBtnClose.SetActive(false);
			SetLocalizedText("#ButtonOK");
			
			m_textDesc.LocalizedText    = "#PopupPearlChangeDesc";
			// At level 15 or above the desc, list, page control and bottom move 4 units lower and
			// the head and indicator 4 higher than below level 15, for example list -25 against
			// -21 and head 86 against 82.
			bool bPear15Level = UserInfo.Data.m_iLevel >= 15;
			
			// 진주 장착 레이아웃 좌표값 조절
			if (bPear15Level)
			{
				// pearl 15 Equip 레벨 장착 
				Vector3 pos;
				
				pos			= m_textDesc.transform.localPosition;
				pos.y		= 4f;
				m_textDesc.transform.localPosition 		= pos;

				pos			= m_tmPearlListWrapper.localPosition;
				pos.y		= -25f;
				m_tmPearlListWrapper.localPosition		= pos;
				
				pos			= m_tmPageControl.localPosition;
				pos.y		= -72f;
				m_tmPageControl.localPosition 			= pos;
				
				pos			= m_tmBottom.localPosition;
				pos.y		= -80f;
				m_tmBottom.localPosition				= pos;
				
				pos			= m_tmHead.localPosition;
				pos.y		= 86f;
				m_tmHead.localPosition					= pos;
				
				m_pearlIndicator.transform.localPosition	= new Vector3(0f, 76f, -0.1f);
				// The first SubPopup access here builds it with the Change style, because
				// m_bChangeLayout is already true.
				SubPopup.transform.localPosition			= new Vector3(0f, 0f, -2f);         

			}
			else
			{
				Vector3 pos;
				// 15레벨 미만 장착
				pos			= m_textDesc.transform.localPosition;
				pos.y		= 8f;
				m_textDesc.transform.localPosition 		= pos;

				pos			= m_tmPearlListWrapper.localPosition;
				pos.y		= -21f;
				m_tmPearlListWrapper.localPosition		= pos;
				
				pos			= m_tmPageControl.localPosition;
				pos.y		= -68f;
				m_tmPageControl.localPosition 			= pos;
				
				pos			= m_tmBottom.localPosition;
				pos.y		= -76f;
				m_tmBottom.localPosition				= pos;
				
				pos			= m_tmHead.localPosition;
				pos.y		= 82f;
				m_tmHead.localPosition					= pos;
				
				m_pearlIndicator.transform.localPosition	= new Vector3(0f, 72f, -0.1f);
				SubPopup.transform.localPosition			= new Vector3(0f, 4f, -2f);         
				
			}
			
			
			SetMethodToInvoke("OnClose");
			
			
            // m_btnBottom is the blue button at this point, because SetBottomButton(true) ran at
            // the top of this branch.
            m_btnBottom.scriptWithMethodToInvoke        = this;
			
			// The sub popup stays hidden until a pearl is selected in DelegateSelect.
			SubPopup.Hide();
		}
		else
		{
			m_objBtnClose.SetActive(true);
			// Equip starts greyed out until an unequipped pearl is selected.
			SetBottomButton(false);
			
			SetLocalizedText("#PopupPearl_ButtonEquip");
			m_pearlIndicator.transform.localPosition	= new Vector3(0f, 64f, -0.1f);
			
			m_textDesc.LocalizedText    = "#PopupPearlEquipDesc";
			Vector3 pos;
			pos			= m_textDesc.transform.localPosition;
			pos.y		= 8f;
			m_textDesc.transform.localPosition 		= pos;
            
			pos			= m_tmPearlListWrapper.localPosition;
			pos.y		= -21f;
			m_tmPearlListWrapper.localPosition		= pos;
			
			pos			= m_tmPageControl.localPosition;
			pos.y		= -68f;
			m_tmPageControl.localPosition 			= pos;
			
			pos			= m_tmBottom.localPosition;
			pos.y		= -76f;
			m_tmBottom.localPosition				= pos;
			
			SetMethodToInvoke("OnEquip");

            // m_btnBottom is the gray button here and is made unclickable. DelegateSelect
            // re-enables a button when the user picks a pearl that is already mounted.
            m_btnBottom.controlIsEnabled				= false;
			m_btnBottom.scriptWithMethodToInvoke		= this;
			
            m_pearlIndicator.m_objDescription.transform.localPosition	= new Vector3( 0, -1.35F, 0 );
            
			
			// In equip mode the sub popup sits high up; DelegateSelect deactivates the indicator
			// whenever it shows the sub popup.
			SubPopup.transform.localPosition			= new Vector3(0f, 76f, -2f);         
			SubPopup.Hide();
		}
		
		m_bDoneLayout = true;
	}
	
	/// <summary>
	/// Built once on first access. Its style comes from m_bChangeLayout at that moment and is not
	/// updated later. The local position set here is overwritten by SetLayout.
	/// </summary>
	private PopupPearlEquipSubPopup SubPopup
	{
		get {
			if (m_subPopup == null)
			{
				Object org		= Resources.Load("UI/PopupPanel/PopupPearlEquipSubPopupV2");
				GameObject obj  = Instantiate(org) as GameObject;
				
				m_subPopup      = obj.GetComponent<PopupPearlEquipSubPopup>();
		
				obj.transform.parent			= m_imgBG.transform;
				obj.transform.localPosition		= new Vector3(0f, -3f, -2f);         
				
				m_subPopup.m_delSelect			= DelegateIngredientSelect;
				m_subPopup.m_delChange			= DelegateChange;
				m_subPopup.m_delSell			= DelegateSell;

				if (m_bChangeLayout)
				{
					m_subPopup.Style = PopupPearlEquipSubPopup.PopupStyle.Change;
				}
				else
				{
					m_subPopup.Style = PopupPearlEquipSubPopup.PopupStyle.Equip;
				}
			}
			
			return m_subPopup;;
		}
	}
    
	void Start()
	{
		
        // The fade lasts 0.2 seconds; HideJust starts it fully hidden without animating.
        m_aniBlack                       = new TimeAnimation(0.2f, DelegateAniBlack );
        m_aniBlack.HideJust ();
	}
	
	void Update()
	{
		m_aniBlack.Update();
	}

    /// <summary>
    /// The animation value v is halved into alpha, so a full show dims the screen at alpha 0.5. On
    /// BeginShow the image is stretched to 1.1 times full size and activated; on EndHide it is
    /// deactivated.
    /// </summary>
    void DelegateAniBlack ( float v, TimeAnimation.Ani ani )
    {
        m_imgBlack.Color    = new Color(1f, 1f, 1f, v * 0.5f);
        
        if (ani == TimeAnimation.Ani.BeginShow )
        {
            UnityUtil.SetFullSizeMore( m_imgBlack, 1.1f );
            m_imgBlack.gameObject.SetActive ( true );
        }
        else if (ani == TimeAnimation.Ani.EndHide ) m_imgBlack.gameObject.SetActive ( false );
    }
    
    /// <summary>
    /// Runs from the close button, the change-mode OK button or OnEscape.
    /// </summary>
    void OnClose()
    {
        if (D.L) Debug.Log("OnClose");
        
        SoundManager.Instance.PlayXButtonSound();
        

		Hide();
    }
    

    
    //-------------------------------------------------------------
    #region show & hide & Instantiate
    public void Show()
    {
         // Registers this popup with PopupCameraManager under its type name; Hide pops it again.
         PopupCameraManager.Push ( this, GetType().ToString() ); 

         SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		
		// Lays out in equip mode when Show is called without a prior Init.
		if (!m_bDoneLayout)
		{
			SetLayout();
		} 

         StartCoroutine ( "ShowAfter" );
    }
    
    /// <summary>
    /// Waits one frame before reading the list state. In equip mode it clears m_data and shows the
    /// empty indicator, which is flagged as having no pearls only when the list's total count is 0.
    /// The page control is refreshed again 0.3 seconds after the panel is brought in.
    /// </summary>
    IEnumerator ShowAfter()
    {
        yield return null;

		if (!m_bChangeLayout)
		{
			m_data = null;
			
			bool hasNoPearls = (m_PearlItemList.GetTotalItemCount() == 0);
			m_pearlIndicator.ShowWithoutPearl(hasNoPearls, false);
		}
		
		m_pageControl.SetPage( m_PearlItemList.GetPageText(), 
			m_PearlItemList.IsEnablePrev,   m_PearlItemList.IsEnableNext);

        yield return null;
        
        m_aniBlack.Show ( true );
        
        m_panel.BringIn();

        yield return new WaitForSeconds(0.3f);
		m_pageControl.SetPage( m_PearlItemList.GetPageText(), 
			m_PearlItemList.IsEnablePrev,   m_PearlItemList.IsEnableNext);

    }
	
	
	/// <summary>
	/// After the list pages, the page control, the sort panel's extend type and the bottom button
	/// are refreshed from the list. A page whose extend type is UPGRADE turns the bottom button
	/// into the case-extend purchase.
	/// </summary>
	public void OnPrevPage()
	{
		m_PearlItemList.ChangePagePre();
		m_pageControl.SetPage( m_PearlItemList.GetPageText(), 
			m_PearlItemList.IsEnablePrev,   m_PearlItemList.IsEnableNext);
		m_PearSortExtend.ChangeExtedType(m_PearlItemList.GetExtendType());
		ChangeBottomBtn();

		SetTutorial(PearlBasicTutState.PearlSelect);
	}
	
	public void OnNextPage()
	{
		m_PearlItemList.ChangePageNext();
		m_pageControl.SetPage( m_PearlItemList.GetPageText(), 
			m_PearlItemList.IsEnablePrev,   m_PearlItemList.IsEnableNext);
		m_PearSortExtend.ChangeExtedType(m_PearlItemList.GetExtendType());
		ChangeBottomBtn();	

		SetTutorial(PearlBasicTutState.PearlSelect);
	}
		
		
	//-------------------------------------------------------------
    #region Tutorial
	
	private void SetTutorial(PearlBasicTutState eState)
	{
		if (PearlBasicTutorial.Instance == null)
			return;
		
		if (UnityScene.IsInGame == false)
			return;
		
		switch(eState)
		{
		case PearlBasicTutState.PearlSelect:
			if (m_PearlItemList.IsExistData(0))
				PearlBasicTutorial.Instance.SetState(eState, new object[] { m_PearlItemList.transform });
			else
				PearlBasicTutorial.Instance.ResetState(eState);
			break;
				
		case PearlBasicTutState.PearlEquipBtn:
			PearlBasicTutorial.Instance.ResetState(PearlBasicTutState.PearlEquipBtn);
			PearlBasicTutorial.Instance.SetState(eState, new object[] { m_btnBottom.transform });
			break;
			
		case PearlBasicTutState.EquipAfter:
			PearlBasicTutorial.Instance.SetState(eState, null);
			break;
		}
	} 
    #endregion
		
		
		
	/// <summary>
	/// Pops from the manager at once. One frame later HideAfter dismisses the panel, starts the
	/// fade-out, calls m_delHide and destroys this object, so callers must drop their reference.
	/// </summary>
	public void Hide ()
	{
		PopupCameraManager.Pop ( this ); 
		
		StartCoroutine ( "HideAfter" );
	}
	
	IEnumerator HideAfter ()
	{
		yield return null;
			
		m_panel.Dismiss ();
				
		m_aniBlack.Show ( false );

		m_delHide ();
		Destroy ( gameObject );
	}

	
	/// <summary>
	/// Returns null after destroying the clone if the prefab lacks this component. Awake has
	/// already run on the returned popup, but it still needs Init and Show.
	/// </summary>
	public static PopupPearlEquipV2Camera Instantiate()
	{
		Object org          = Resources.Load("UI/PopupPanel/PopupPearlEquipV2Camera");
		GameObject obj      = Instantiate(org) as GameObject;
		PopupPearlEquipV2Camera popup	= obj.GetComponent<PopupPearlEquipV2Camera>();

		if( null == popup )
		{
			if (D.L) Debug.LogError("Resources.Load(PopupPearlEquipV2Camera) -> GetComponent<PopupPearlEquipV2Camera>() fail");
			Destroy(obj);
			return null;
		}
		return popup;
	}
	
	#endregion
	
	
	/// <summary>
	/// Set as the upgrade popup's success callback. It plays the indicator effect, reloads the list
	/// data and reports Evolution with no data.
	/// </summary>
	public void PlayEvolution()
	{
		m_pearlIndicator.PlayEvolution();
		m_PearlItemList.ReflashData_Data();
		m_delCommand(PopupPearlEquipCommandType.Evolution, null);
		
	}
	
	/// <summary>
	/// There are three cases. For an UPGRADE extend type the button is blue and buys case slots. In
	/// change mode it closes with OK, and its enabled state is left as it was. Otherwise the button
	/// is blue only when a selected pearl has m_nTargetItemUID 0; a selected pearl mounted on item
	/// 1234 leaves it gray, and OnEquip then shows the guide popup.
	/// </summary>
	private void ChangeBottomBtn()
	{
		eEXTEND_TYPE extype = m_PearlItemList.GetExtendType();
		if (extype == eEXTEND_TYPE.UPGRADE)
		{
			SetBottomButton(true);
			SetMethodToInvoke("OnPearlCaseExtend");
			SetLocalizedText("#PearlCaseExtend");
		}	
		else if (m_bChangeLayout)
		{
			SetMethodToInvoke("OnClose");
			SetLocalizedText("#ButtonOK");
		}
		else
		{
			bool enabled = false;
			EquipSocketItemInfo data = m_PearlItemList.GetSelectedItemInfo();
			if (data != null && data.m_nTargetItemUID == 0)
			{
				// 장착중이 아님
				enabled = true;
			}
			SetBottomButton(enabled);
			SetMethodToInvoke("OnEquip");
			SetLocalizedText("#PopupPearl_ButtonEquip");		
		}	
	}
	
	/// <summary>
	/// Exactly one of the two buttons is active at a time, and m_btnBottom and m_textBtnBottom are
	/// pointed at that one.
	/// </summary>
	private void SetBottomButton(bool bEnable)
	{
		m_bBtnBottomCtrl = bEnable;
		
		m_btnBottomBlue.gameObject.SetActive(bEnable);
		m_btnBottomGray.gameObject.SetActive(!bEnable);
		
		if (bEnable)
		{
			m_btnBottom     	 = m_btnBottomBlue;
			m_textBtnBottom = m_textBtnBottomBlue;
		}
		else														
		{
			m_btnBottom			 = m_btnBottomGray;
			m_textBtnBottom = m_textBtnBottomGray;
		}
	}
	
	/// <summary>
	/// Both buttons get the method, so it stays correct after SetBottomButton later swaps which one
	/// is active.
	/// </summary>
	private void SetMethodToInvoke(string method)
	{
		m_btnBottomBlue.methodToInvoke = method;
		m_btnBottomGray.methodToInvoke = method;
		if (m_btnBottom != null)
			m_btnBottom.methodToInvoke = method;
	}
	
	/// <summary>
	/// Both labels are set for the same reason, so swapping buttons keeps the text.
	/// </summary>
	private void SetLocalizedText(string text)
	{
		m_textBtnBottomBlue.LocalizedText = text;
		m_textBtnBottomGray.LocalizedText = text;
		if (m_textBtnBottom != null)
			m_textBtnBottom.LocalizedText = text;
	}
	
	/// <summary>
	/// Selection callback from the list. A null item or null pearl data is logged and ignored. In
	/// change mode the sub popup opens and the list and page control are hidden until it closes. In
	/// equip mode the bottom button follows the pearl's mounted state, the pearl becomes m_data,
	/// and the sub popup replaces the indicator.
	/// </summary>
	public void DelegateSelect(int index, PearlItemInfo pearlItemInfo)
	{
		PluginManager.LockInputTimer(0.3f); // 선택 이펙트와 0.2약간 다름 0.2초 약간 빠듯함.
		if (pearlItemInfo == null)
		{
			if (D.L) Debug.LogError("Error : pearlItemInfo == null ");
			return;
		}

		if (pearlItemInfo.m_PearlData == null)
		{
			if (D.L) Debug.LogError("Error : pearlItemInfo.m_PearlData == null ");
			return;
		}
		
		m_bDim				= pearlItemInfo.m_bDim;
		m_eDimType			= pearlItemInfo.m_eDimType;
		
		SetTutorial(PearlBasicTutState.PearlEquipBtn);

		if (m_bChangeLayout)
		{
			SubPopup.Init(index, pearlItemInfo.m_PearlData);
			SubPopup.Show();
			// Replaces any earlier hide callback; closing the sub popup restores the list and page
			// control and clears the list selection.
			SubPopup.m_delHide = () =>
			{
				m_tmPearlListWrapper.gameObject.SetActive(true);
				m_tmPageControl.gameObject.SetActive(true);

				m_PearlItemList.UnSelectedItem(); 
			};

			m_tmPearlListWrapper.gameObject.SetActive(false);
			m_tmPageControl.gameObject.SetActive(false);
			
		}
		else
		{
			{
				if (pearlItemInfo.m_PearlData.m_nTargetItemUID == 0)
				{
					// 장착중이 아님
					SetBottomButton(true);
				}
				else
				{
					// 장착중임.
					// 장착중으로 dim되어서 버튼이 색이 검게나옴 버튼을 다시 살려줌.
					m_btnBottom.controlIsEnabled				= true;
					SetBottomButton(false);
				}
			}
			
			m_data = pearlItemInfo.m_PearlData;
			SubPopup.Init(index, pearlItemInfo.m_PearlData);
			SubPopup.Show();
			m_pearlIndicator.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Stores data as m_data. With data the indicator shows that pearl. With null it shows the
	/// empty state, flagged as having no pearls only when UserInfo.ListSocketItems is empty.
	/// </summary>
	private void SetPearlUIData(EquipSocketItemInfo data)
	{
		m_data = data;
		if (data != null)
		{
			m_pearlIndicator.Show(data, true);
		}
		else
		{
			bool hasNoPearls = true;
			if (UserInfo.ListSocketItems.Count > 0)
			{
				hasNoPearls = false;
			}
			
			m_pearlIndicator.ShowWithoutPearl(hasNoPearls, false);
		}
	}
	
	/// <summary>
	/// Sell callback from the sub popup. It locks input for 0.5 seconds against double taps,
	/// rejects null data, pearls that are mounted (with a fail popup) and pearls missing from the
	/// jewellery table, then asks for confirmation with the sell gold price.
	/// </summary>
	public void DelegateSell(int index, EquipSocketItemInfo data)
	{
		// 중복버튼 방지
		PluginManager.LockInputTimer(0.5f);
		// 버튼 클릭 사운드
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		EquipSocketItemInfo socketItemInfo  = data;
		if (socketItemInfo == null)
		{
			if (D.L) Debug.LogError("socketItemInfo == null");
			return;
		}
		
		if (socketItemInfo.m_nTargetItemUID != 0)
		{
			if (D.L) Debug.LogError("socketItemInfo.m_nTargetItemUID !=  0");
			{ PopupCamera.InstantiateSimple("#PopupPearl_Fail_Equiped"); 
			}	
			return;
		}
		
		JewelleryData data2 = GameData.GetJewelleryInfo(socketItemInfo.m_strItemID, socketItemInfo.m_iGrade);
		if (data2 == null) 
		{
			if (D.L) Debug.LogError("Not found in JewelleryInfos! ( SocketItemID = " + socketItemInfo.m_strItemID + " Grade =" + socketItemInfo.m_iGrade + " )");
			return;
		}
		
		// The grade colour tag tints only the pearl name; the trailing tag switches the rest of
		// the message back to white.
		string colorStr			= ShopInfo.GetGradeColorStr(data.m_iGrade) + GameData.LocalizationJewelleryFullName(socketItemInfo) + "[#ffffff]";
		string contents			= Localization.Get("#S7_Sell_Rod_1",new object[] { colorStr, data2.m_iSell_Gold });
				
		PopupShopBuyCamera popup = PopupShopBuyCamera.Instantiate();
		popup.ItemID = data2.m_strID;
		popup.Grade = data.m_iGrade;
		popup.TitleName = "#S7_Sell";	
		popup.ContentsText = contents;
		popup.GoldPrice = data2.m_iSell_Gold;
		
		popup.m_delegateHide = (PopupShopBuyCamera a) => {};
		popup.m_delegateCommand = (PopupShopBuyCamera.ButtonType buttonType) =>
		{
			
			// Only the BuyGold answer sells: it reports Sell with the pearl and closes the sub
			// popup. Any other answer just closes the confirmation.
			if (PopupShopBuyCamera.ButtonType.BuyGold == buttonType)
			{
				popup.Hide();
				
				PopupPearlEquipCommandData addPopupData = new PopupPearlEquipCommandData();
				addPopupData.pearlData   = data;
				m_delCommand(PopupPearlEquipCommandType.Sell, addPopupData);
				
				SubPopup.Hide();
			}
			else
			{
				popup.Hide();
			}
		};
		popup.Show();
	}
	
	/// <summary>
	/// Change callback from the sub popup. A dimmed pick, or one dimmed because it is equipped, is
	/// not changed. In equip mode the bottom button is refreshed and the indicator is emptied, and
	/// for an EQUIP dim the guide popup names the item holding the pearl. Otherwise the user
	/// confirms paying the disassemble price of m_data.
	/// </summary>
	public void DelegateChange(int index, EquipSocketItemInfo data)
	{
		// 버튼 클릭 사운드
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		if (m_bDim  || m_eDimType == PEARL_DIM_TYPE.EQUIP)
		{
			if (!m_bChangeLayout)
			{
				// 장착상태 -> 버튼 갱신필요(특정상황에선 disable될수 있음)
				if (data.m_nTargetItemUID == 0)
				{
					SetBottomButton(true);
				}
				else
				{
					SetBottomButton(false);
				}
				
				// 왼쪽상단 일반 화면의 경우 낄수없는 진주를 누르면 EmptyIndicator변경
				SetPearlUIData(null);
			}
			
			if (m_eDimType == PEARL_DIM_TYPE.EQUIP )
			{
				FishingItem item = UserInfo.Instance.GetItem(data.m_nTargetItemUID);
				
				string equipName = Localization.Get(item.m_strItemID);
				string msg = Localization.Get("#Warning_Pearl_Equip04", equipName);

				// Message 02 is used when the holding item is currently equipped; otherwise it is
				// message 04.
				if ( UserInfo.Instance.IsEquip(data.m_nTargetItemUID) )
					msg = Localization.Get("#Warning_Pearl_Equip02", equipName );
				
				ShopItemData shopitem = ShopItemData.Create(item.m_strItemID);

				PopupEquipItemGuideCamera popup = PopupEquipItemGuideCamera.Instantiate();
				popup.Init(shopitem, msg, false);				
				popup.Show();			
			}
			
		}
		else
		{
			
			JewelleryData data2 = GameData.GetJewelleryInfo(m_data.m_strItemID, m_data.m_iGrade);
			
			PopupSimpleCurrencyCamera popup = PopupSimpleCurrencyCamera.Instantiate();  
			popup.Init("#PopupPearlChangeTitle", "#PopupPearlChangeMsg", data2.m_iDisassemble_Gold, data2.m_iDisassemble_Cash);              
			popup.m_delCommand = (PopupSimpleCurrencyCommandType type) => {
				
				int goldPrice = 0;
				int cashPrice = 0;
				
				// Only the chosen currency is charged: choosing cash sets cashPrice to the
				// disassemble cash price and leaves goldPrice at 0, and choosing gold does the
				// reverse.
				if (type == PopupSimpleCurrencyCommandType.Cash)
				{
					cashPrice = data2.m_iDisassemble_Cash;
				}
				else
				{
					goldPrice = data2.m_iDisassemble_Gold;
				}
				
				PopupPearlEquipCommandData addPopupData = new PopupPearlEquipCommandData();
				addPopupData.pearlData   = m_data;
				// pearlData is the pearl being replaced (m_data) and changeData is the newly
				// picked one.
				addPopupData.changeData  = data;
				addPopupData.goldPrice   = goldPrice;
				addPopupData.cashPrice   = cashPrice;
				
				
				m_delCommand(PopupPearlEquipCommandType.Change, addPopupData);
				SubPopup.Hide();
				
			};
			popup.Show();
		}
	}
	
	/// <summary>
	/// Unequip callback from the indicator. Prices come from m_data, not from the parameter. The
	/// sub popup is left open, and the owner applies the result through m_delCommand.
	/// </summary>
	public void DelegateUnequip(EquipSocketItemInfo data)
	{
		// 버튼 클릭 사운드
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		JewelleryData data2 = GameData.GetJewelleryInfo(m_data.m_strItemID, m_data.m_iGrade);
		PopupSimpleCurrencyCamera popup = PopupSimpleCurrencyCamera.Instantiate();
		popup.Init("#PopupPearl_ButtonUnequip", "#PopupPearlUnequipMsg", data2.m_iDisassemble_Gold, data2.m_iDisassemble_Cash);

		popup.m_delCommand = (PopupSimpleCurrencyCommandType type) => {// 장착 해제를 진행하면 오른쪽의 데이터또한 바뀜 필요함.

			int goldPrice = 0;
			int cashPrice = 0;
			
			if (type == PopupSimpleCurrencyCommandType.Cash)
			{
				cashPrice = data2.m_iDisassemble_Cash;
			}
			else
			{
				goldPrice = data2.m_iDisassemble_Gold;
			}

			PopupPearlEquipCommandData addPopupData = new PopupPearlEquipCommandData();
			addPopupData.pearlData   = m_data;
			addPopupData.goldPrice   = goldPrice;
			addPopupData.cashPrice   = cashPrice;

			m_delCommand(PopupPearlEquipCommandType.Unequip, addPopupData);
		};
		popup.Show();
	}
	
	/// <summary>
	/// Evolution callback from the indicator; it opens the upgrade popup for data. Success runs
	/// PlayEvolution, and a case extension in that popup refreshes the slot page the same way a
	/// purchase here does.
	/// </summary>
	public void DelegateEvolution(EquipSocketItemInfo data)
	{
		// 버튼 클릭 사운드
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		JewelleryData data2 = GameData.GetJewelleryInfo(m_data.m_strItemID, m_data.m_iGrade);
		
		PopupPearlUpgradeV2Camera popup = PopupPearlUpgradeV2Camera.Instantiate();
		popup.Init(data); 

		// 진화 성공했을때
		popup.m_delSuccessEvolution = PlayEvolution;
		popup.m_delPearlExtend = () =>
		{
			m_PearlItemList.Reflash_PearCaseSlotPage();
			m_PearSortExtend.ChangeExtedType(m_PearlItemList.GetExtendType());
			ChangeBottomBtn();
		};
		popup.Show();
	}
			
	public void DelegateIngredientSelect(int index, EquipSocketItemInfo data)
	{
	}
		
	/// <summary>
	/// Reloads the list data before redrawing the current page, so the page shows the new data.
	/// </summary>
	public void DelegateRefreshData(EquipSocketItemInfo data)
	{
		m_PearlItemList.ReflashData_Data();
		m_PearlItemList.Reflash_CurentPage();
	}
	
	public void DelegateFavorite(EquipSocketItemInfo data)
	{
		m_PearlItemList.RefreshFavorite(data);
	}
			
	//-------------------------------------------------------------
    #region Protocol
	public void OnEquip()
	{
	
		// 버튼 클릭 사운드
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		PopupPearlEquipCommandData addPopupData = new PopupPearlEquipCommandData();
		addPopupData.pearlData   = m_data;


		if (m_bBtnBottomCtrl)
		{	
			m_delCommand(PopupPearlEquipCommandType.Equip, addPopupData);
			// 권장장착버튼을 클릭했을시에.
			if (EventInfo.IsCompletedEvent("EV_TUT_PEARL") == false)
			{
				SetTutorial(PearlBasicTutState.EquipAfter);
				EventInfo.EndEvent("EV_TUT_PEARL");
			}
		} 
		else if (addPopupData != null && addPopupData.pearlData != null)
		{
			FishingItem item = UserInfo.Instance.GetItem(addPopupData.pearlData.m_nTargetItemUID);

			string equipName = Localization.Get(item.m_strItemID);
			string msg = Localization.Get("#Warning_Pearl_Equip04", equipName);

			if ( UserInfo.Instance.IsEquip(addPopupData.pearlData.m_nTargetItemUID) )
				msg = Localization.Get("#Warning_Pearl_Equip02", equipName );
			
			ShopItemData shopitem = ShopItemData.Create(item.m_strItemID);



			PopupEquipItemGuideCamera popup = PopupEquipItemGuideCamera.Instantiate();
			popup.Init(shopitem, msg, false);				
			popup.Show();			
		}
		
	}
	
	/// <summary>
	/// Bottom button action for an UPGRADE page. It does nothing if there is no slot price data for
	/// the current slot count. The confirmation popup closes on either answer, and only yes sends
	/// the purchase request.
	/// </summary>
	public void OnPearlCaseExtend()
	{
		JewelleryInvenExtendData dataPearlSlot = GameData.GetBuyPearlSlot(UserInfo.Data.m_iSlotSocket);
		if (dataPearlSlot == null)
		{
			return;
		}
		
		PopupShopV7BuyPearlSlot popupBuyPearlSlot = PopupShopV7BuyPearlSlot.Instantiate();
		popupBuyPearlSlot.Init(dataPearlSlot);

        popupBuyPearlSlot.m_delegateHide = (PopupShopV7BuyPearlSlot a) => {};


		popupBuyPearlSlot.m_delegateCommand   = (PopupShopV7BuyPearlSlot popup, bool yes) =>
		{
			popupBuyPearlSlot.Hide();
			
			if (! yes)
			{
				return;
			}
			
			FishingReqBuyCashItem req = new FishingReqBuyCashItem();
			req.m_strAction   = "BUY_SOCKET_INVENSLOT";
			req.m_iCashPrice  = dataPearlSlot.m_iCashPrice;
			req.m_iGoldPrice  = dataPearlSlot.m_iGoldPrice;
			req.m_strItemID   = dataPearlSlot.m_strID;
			
			
			string title = "#PearlCaseExtend_Title";
			string desc  = null;

			PhpManager.Instance.SendRequestBuyCashItem(title, desc, () => 
			                                           { }, 
			                                           req, 				(FishingResBuyCashItem res) => 
			{
				
				DebugUtil.Log();

				// Return -2 means not enough cash and -3 not enough gold; any other failure shows
				// the protocol error message.
				if (res.IsReturnFail)
				{	
					SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);

					// Cash가 모자람
					if (res.IsReturn(-2))	
					{
						Popup_BuyFail_NotEnoughCash();
					}
					
					// 돈이 모자람
					else if (res.IsReturn(-3))	
					{
						Popup_BuyFail_NotEnoughGold();
					}

					// Fail Code
					else											
					{
						popupBuyPearlSlot.Hide();
						PopupCamera.ShowProtocolErrorMsg(res);
					}
					
					return;		
				}

				SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);

				// On success the list reloads its case slot pages, then the sort panel and bottom
				// button follow the new extend type before the extend effect plays.
				m_PearlItemList.Reflash_PearCaseSlotPage();
				m_PearSortExtend.ChangeExtedType(m_PearlItemList.GetExtendType());
				ChangeBottomBtn();
				
				m_PearSortExtend.ExtendEffectStart();
				
			}); 
		};
		popupBuyPearlSlot.Show();
    }

	/// <summary>
	/// Yes hides the popup and opens the in-app cash shop through DelegatePopupGetMoreCash.
	/// </summary>
	public void Popup_BuyFail_NotEnoughCash()
    {
		PopupCamera popup = PopupCamera.Instantiate();

		popup.m_delegateHide = (PopupCamera a) => {};


		popup.m_delegateCommand = DelegatePopupGetMoreCash;

		popup.m_textContents.LocalizedText	= "#BuyWaitFail_NotEnoughCash";
		popup.m_buttonYes.LocalizedText		= "#ButtonGetMoreCash";

		popup.Show();
    }
	
	/// <summary>
	/// The shortcut to the gold shop is offered only when the gold shop is enabled; otherwise a
	/// plain message is shown.
	/// </summary>
	public void Popup_BuyFail_NotEnoughGold()
    {
        if ( PopupCashV2Camera.EnableGoldShop )
        {
            PopupCamera popup       = PopupCamera.Instantiate();

            popup.m_delegateHide = (PopupCamera a) => {};


            popup.m_delegateCommand = DelegatePopupGetMoreGold;

            popup.m_textContents.LocalizedText	= "#BuyWaitFail_NotEnoughGold";
            popup.m_buttonYes.LocalizedText		= "#ButtonGetMoreGold";

            popup.Show ();
        }
        else        PopupCamera.InstantiateSimple("#BuyWaitFail_NotEnoughGold");
    }

	/// <summary>
	/// A generic purchase failure notice whose button only closes it.
	/// </summary>
	void Popup_BuyFail()
	{
		PopupCamera popupFail = PopupCamera.Instantiate();
		popupFail.m_textContents.LocalizedText	= "#BuyWaitFail";
        popupFail.m_delegateHide = (PopupCamera a) => {};


		popupFail.m_delegateCommand = (PopupCamera a, bool b) =>        {   popupFail.Hide();};
		popupFail.Show();
    }
	
	void DelegatePopupGetMoreCash ( PopupCamera popup, bool yes )
    {
        popup.Hide ();
        if ( yes ) GameData.PoupShowInAppCashShop(null);
    }
    
	void DelegatePopupGetMoreGold( PopupCamera popup, bool yes )
    {
        popup.Hide();
		
        if ( yes )
        {
            PopupCashV2Camera popup1 = PopupCashV2Camera.InstantiateGoldShop();
            popup1.m_delegateClose = () =>{};

            popup1.Show();	
        }
    }
	
	/// <summary>
	/// Redraws the indicator from m_data, then reloads the list data and the current page.
	/// </summary>
	public void RefreshUI()
	{
		SetPearlUIData(m_data);
		m_PearlItemList.ReflashData_Data();
		m_PearlItemList.Reflash_CurentPage();
	}
	#endregion
}
