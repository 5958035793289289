/*
 * Shows the player's pearl bag as a popup. Awake loads four child prefabs (a paged pearl list, a
 * sort and extend bar, a pearl indicator and a page control) and wires their callbacks back into
 * this class. Picking a pearl refreshes the indicator and the description text. The indicator's
 * sell, disassemble, evolution and refresh actions open secondary popups or send server requests,
 * and afterwards the list is reloaded and the tutorial state is checked again. The static
 * Instantiate creates the popup and runs Init for the black fade. Show pushes it onto the popup
 * camera stack and fades it in, and Hide pops it, fades it out, runs m_delHide and destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupPearlCaseCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateHide();
	public delegate void DelegateCommand(PopupPearlCaseCommandType type, PopupPearlCaseCommandData data);

	/// <summary>
	/// The default no-op lambdas let HideAfter call m_delHide without a null check when no caller
	/// assigns one.
	/// </summary>
	public DelegateHide m_delHide = ()=>{};
	public DelegateCommand m_delCommand = (a,b)=>{};

	public SpriteRoot m_imgBlack;
	public UIPanel m_panel;

	public Transform m_tmHead;
	public SpriteText m_textTitle;	
	public SpriteText m_textDesc;	
	public GameObject m_objBtnClose;
	public SpriteRoot m_imgBG;
	public Transform m_tmPearlListWrapper;
	public Transform m_tmBottom;
	public SpriteText m_textBtnBottom;

	/// <summary>
	/// These child components are created from prefabs in Awake and are not assigned anywhere else
	/// in this class.
	/// </summary>
	private Transform m_tmPageControl;
	private PopupPageControl m_pageControl;
	private PopupPearlEquipItemList m_PearItemList;
	private PopupPearlIndicator m_PearlIndicator;
	private PopupPearlEquipItemSortExtend m_PearSortExtend;
	
	/// <summary>
	/// Set to true when a tutorial preselects a list item. While it is true, ShowAfter skips the
	/// first-entry NPC dialog.
	/// </summary>
	private bool m_bPearlTutorial = false;
	private bool m_bMainPearlTutException = false; // Exception while MainPearl tutorial..
	
	/// <summary>
	/// While this is non-null, DelegateEvolution returns early, so only one upgrade popup opens
	/// from here.
	/// </summary>
	private PopupPearlUpgradeCamera m_popupEvolution;
	
	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}
	
	/// <summary>
	/// Back or escape follows the same path as the close button, including the tutorial check in
	/// OnClose.
	/// </summary>
	public void OnEscape()
	{
		if(D.L) Debug.Log("OnEscape. Upgrade reset camera");
		OnClose();
	}
	
	/// <summary>
	/// The order matters here. The list is built first because ChangeSelectedInfo, the page
	/// control's SetPage and SetPearlTutorial all read its data and its current selection.
	/// </summary>
	void Awake()
	{
		////////////////////////////////////
		// PearlList
		Object res01 = Resources.Load("UI/PopupPanel/PopupPearlEquipItemList");
		GameObject gm01 = (GameObject)Instantiate(res01);
		gm01.name = "PopupPearlEquipItemList";
		m_PearItemList = gm01.GetComponent<PopupPearlEquipItemList>();
		m_PearItemList.m_delSelectChild = DelegateSelect;
		m_PearItemList.transform.parent = m_tmPearlListWrapper;
		m_PearItemList.transform.localPosition = new Vector3(0, -4f, 0.0f);
		m_PearItemList.Init(-0.1f, 5, 2, PEARL_LIST_TYPE.ALL, true);

		Object res02 = Resources.Load("UI/PopupPanel/PopupPearlSortExtend");
		GameObject gm02 = (GameObject)Instantiate(res02);
		gm02.name = "PopupPearlSortExtend";
		m_PearSortExtend = gm02.GetComponent<PopupPearlEquipItemSortExtend>();
		m_PearSortExtend.transform.parent = m_imgBG.transform;
		m_PearSortExtend.transform.localPosition = new Vector3(0f, -36f, 0.0f);
		m_PearSortExtend.m_ChangeSortOrderFunc = ChangeSortOrder;
		m_PearSortExtend.Init(true, true);

		////////////////////////////////////
		// PearlIndicator
		Object res03 = Resources.Load("UI/PopupPanel/PopupPearlIndicator");
		GameObject gm03 = (GameObject)Instantiate(res03);
		gm03.name = "PopupPearlIndicator";
		m_PearlIndicator = gm03.GetComponent<PopupPearlIndicator>();
		m_PearlIndicator.transform.parent = m_imgBG.transform;
		m_PearlIndicator.transform.localPosition = new Vector3(0f, 61f, -0.1f);
		// The indicator starts empty. The ChangeSelectedInfo call below then fills it from the
		// list's selection, if the list has one.
		m_PearlIndicator.ShowWithoutPearl(false, false);
		
		// Set Style
		m_PearlIndicator.Style = PopupPearlIndicator.PopupStyle.Case;
		m_PearlIndicator.m_delSell = DelegateSell;
		m_PearlIndicator.m_delEvolution = DelegateEvolution;
		m_PearlIndicator.m_delRefreshData = DelegateRefreshData;
		m_PearlIndicator.m_delDisassemble = DelegateDisassemble;

		// If the list has nothing selected, this takes the null branch, which shows the generic
		// description and an empty indicator.
		ChangeSelectedInfo(m_PearItemList.GetSelectedItemInfo());

		m_textTitle.LocalizedText = "#S7_MyPearlBag"; //"진주 가방";
		m_textBtnBottom.LocalizedText = "#ButtonOK";

		////////////////////////////////////
		// PageControl
		Object res04 = Resources.Load("UI/PopupPanel/PopupPageControl");
		GameObject gm04 = (GameObject)Instantiate(res04);
		gm04.name = "4_PageControl";
		m_tmPageControl = gm04.transform;
		m_tmPageControl.parent = m_imgBG.transform;
		m_tmPageControl.localPosition = new Vector3(0, -62f, -0.1f);
		m_pageControl = gm04.GetComponent<PopupPageControl>();
		m_pageControl.SetPage(m_PearItemList.GetPageText(), m_PearItemList.IsEnablePrev, m_PearItemList.IsEnableNext);
		m_pageControl.m_delLeft = OnPagePre;
		m_pageControl.m_delRight = OnPageNext;
		
		// This runs last because the tutorial selection scans m_PearItemList.ListDatas, which the
		// list's Init has already set up.
		SetPearlTutorial();
	}
	
	/// <summary>
	/// Returns true only while the main pearl tutorial is active and CheckMainPearlAvailable
	/// reports false. In that case it moves the rental tutorial to RentalPearl, hides every
	/// tutorial arrow and clears m_bPearlTutorial. In every other case it returns false and changes
	/// nothing. SetMainPearlTutorial, OnClose and OnCloseOrExtendForTutorial call it.
	/// </summary>
	bool CheckSetPearlTutException()
	{
		if(PearlTutInfo.Instance.IsMainPearlTut() == false)
		{
			if(D.L) Debug.Log("Skip! This function operation while SetMainPearl tutorial.");
			return false;
		}
		
		if(PearlTutInfo.Instance.CheckMainPearlAvailable())
			return false;
					
		// Force direction = 대여 진주 선택.
		PearlTutInfo.Instance.SetRentalTutState( PearlRentalTutState.RentalPearl );
		PearlTutInfo.Instance.SelectRentalTutState();

		if(D.L) Debug.Log("Set next state. because CheckMainPearlAvailable() is false. New state = " + PearlTutInfo.Instance.GetRentalTutState());
		
		// Hide mine tut
		PearlRentalTutorial.Instance.HideArrowAll();
		m_bPearlTutorial = false;
		
		return true;
	}
	
	/// <summary>
	/// The two checks are independent, so both can run. If both do, the help-point selection runs
	/// second and can replace the main-pearl selection.
	/// </summary>
	void SetPearlTutorial()
	{
		if(PearlTutInfo.Instance.IsMainPearlTut())
			SetMainPearlTutorial();
		
		if(PearlTutInfo.Instance.IsHelpPointTut())
			SetHelpPointTutorial();
		
	}
	
	/// <summary>
	/// Runs after a sell, a disassemble or a data refresh. The main-pearl check can preselect
	/// again, and the after-tutorial state points an arrow at the bottom button and moves on to
	/// RentalPearl.
	/// </summary>
	void UpdatePearlTutorial()
	{
		if(PearlTutInfo.Instance.IsMainPearlTut())
			SetMainPearlTutorial();
		
		if(PearlTutInfo.Instance.IsMainPearlTutAfter())
		{
			// A single arrow with a time of 0 is placed the text's TotalHeight above the bottom
			// button label, in that label's local space.
			float[] show_time = new float[1];
			Vector3[] show_pos = new Vector3[]
			{
				new Vector3(0f, m_textBtnBottom.TotalHeight, -1f),
			};
				
			PearlRentalTutorial.Instance.LoadArrow( show_time, show_pos, m_textBtnBottom.transform );
			
			// Next
			PearlTutInfo.Instance.SetRentalTutState(PearlRentalTutState.RentalPearl);
		}
	}
	
	// 메인 진주 튜토리얼 체크
	void SetMainPearlTutorial()
	{
		// When the tutorial is diverted to a rental pearl, nothing is preselected in this list.
		m_bMainPearlTutException = CheckSetPearlTutException();
		if(m_bMainPearlTutException)
			return;
		
		m_bPearlTutorial = true;

		FishingItem item_equip = null;
		
		int index = -1;
		
		foreach(PearlItemInfo data in m_PearItemList.ListDatas)
		{
			// The index goes up for every entry, including ones with no pearl data, so it stays in
			// step with list positions for SelectedItemForTutorial.
			index++;
			
			if(data.m_PearlData == null)
				continue;
			
			// 진주만 노출 될테니, 구지 진주에 대한 별도의 리스트를 더 만들지 않고 바로 대응.
			item_equip = UserInfo.Instance.GetItem(data.m_PearlData.m_nTargetItemUID);
			if(item_equip == null)
				continue;
			
			// Prefer Rod.
			if(GameData.IsRod(item_equip.m_strItemID)){
				m_PearItemList.SelectedItemForTutorial(index);
				return;
			}			
			if(GameData.IsReel(item_equip.m_strItemID)){
				m_PearItemList.SelectedItemForTutorial(index);
				return;
			}
		}
		
		// Force to select first.
		if(m_PearItemList.ListDatas == null || m_PearItemList.ListDatas.Count == 0)
			return;
		
		// If no entry is on a rod or a reel, the first list position is selected, whatever it
		// holds.
		m_PearItemList.SelectedItemForTutorial(0);
	}
	
	// 보조 진주 튜토리얼 체크
	void SetHelpPointTutorial()
	{		
		if(m_PearItemList.ListDatas == null || m_PearItemList.ListDatas.Count == 0)
			return;
		
		m_bPearlTutorial = true;

		FishingItem item_equip = null;
		
		int index = -1;
		int first_empty_arrow_index = -1;
		
		foreach(PearlItemInfo data in m_PearItemList.ListDatas)
		{
			index++;
			
			if(GameData.CheckUpgradePearl(data.m_PearlData) == false)
				continue;
			
			// 진주와 매칭.
			
			// 진주만 노출 될테니, 구지 진주에 대한 별도의 리스트를 더 만들지 않고 바로 대응.
			
			// 보조진주는 Rod / Reel 만 가능.
			
			item_equip = UserInfo.Instance.GetItem(data.m_PearlData.m_nTargetItemUID);
			if(item_equip == null){
				// Only the first unequipped upgradable pearl is remembered. Later ones are
				// skipped.
				if(first_empty_arrow_index == -1){ // Store first
					first_empty_arrow_index = index;
				}
				continue;
			}
			
			// Prefer Rod.
			if(GameData.IsRod(item_equip.m_strItemID)){
				m_PearItemList.SelectedItemForTutorial(index);
				return;
			}			
			if(GameData.IsReel(item_equip.m_strItemID)){
				m_PearItemList.SelectedItemForTutorial(index);
				return;
			}
		}
		
		// General List check end..
		
		// If available arrow exist, show first of this.
		if(first_empty_arrow_index > -1){
			m_PearItemList.SelectedItemForTutorial(first_empty_arrow_index);
		}
	}
	
	void ChangeSortOrder(eSORT_TYPE eSortType, eORDER_TYPE eOrderType, bool bEquipSort)
	{
		m_PearItemList.ChangeSort(eSortType, eOrderType, bEquipSort);
	}
	
	void Start()
	{
	}

	/// <summary>
	/// Drives the black backdrop fade every frame. Until Init runs, m_aniBlack is
	/// TimeAnimation.Empty.
	/// </summary>
	void Update()
	{
		m_aniBlack.Update();
	}

	void OnDestroy()
	{
		// Clears the list's new-item marks when the popup is destroyed.
		if(m_PearItemList != null)
			m_PearItemList.ClearNew();
	}

	TimeAnimation m_aniBlack = TimeAnimation.Empty;
	void Init()
	{
		// The fade takes 0.2 seconds, and HideJust puts it in the hidden state with no animation.
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
	}
	/// <summary>
	/// The alpha is half the animation value, so v = 1 gives an alpha of 0.5. BeginShow scales the
	/// image to 1.1 times full size and turns it on, and EndHide turns it off.
	/// </summary>
	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
		if(ani == TimeAnimation.Ani.BeginShow){
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}else if( ani == TimeAnimation.Ani.EndHide){
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	void OnClose()
	{
		// Exception, but if tutorial active go to next state.
		CheckSetPearlTutException();
		
		if(D.L) Debug.Log("OnClose");
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	/// <summary>
	/// Returns true only when the main pearl tutorial finds no usable main pearl. It then shows the
	/// empty-main-pearl notice, and OnCloseOrExtend stops there, neither closing nor extending.
	/// </summary>
	bool OnCloseOrExtendForTutorial()
	{
		bool bResult = false;
		if(PearlTutInfo.Instance.IsMainPearlTut ())
		{
			if( CheckSetPearlTutException())
			{
				// Exception, but if tutorial active go to next state.
				PopupCamera.InstantiateSimple("#PopupPearl_MainPearl_Empty");
				bResult = true;
				return bResult;
			}
		}		
		return bResult;
	}
	
	/// <summary>
	/// This is the bottom button handler. When the list's extend type is not UPGRADE it acts as OK
	/// and closes the popup. Otherwise it offers to buy a pearl slot.
	/// </summary>
	void OnCloseOrExtend()
	{
		if(D.L) Debug.Log("OnCloseOrExtend");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		
		if(OnCloseOrExtendForTutorial())
			return;
			
		eEXTEND_TYPE eExtendTypebe = m_PearItemList.GetExtendType();
		if( eExtendTypebe != eEXTEND_TYPE.UPGRADE)
		{
			Hide();
		}
		else
		{
			// 구입 한도와 가격 체크				
			JewelleryInvenExtendData dataPearlSlot = GameData.GetBuyPearlSlot(UserInfo.Data.m_iSlotSocket);
			
			if(dataPearlSlot == null)
				return;
			
			// 확인 팝업.
			PopupShopV7BuyPearlSlot popupBuyPearlSlot = PopupShopV7BuyPearlSlot.Instantiate();
			popupBuyPearlSlot.Init(dataPearlSlot);
			popupBuyPearlSlot.m_delegateHide = (popup)=>{
			};
			
			// The confirm popup closes on either answer, and only yes sends the purchase, using
			// the prices and ID from the slot data.
			popupBuyPearlSlot.m_delegateCommand = (popup, yes) =>{
				popupBuyPearlSlot.Hide();
				
				if(yes == false)
					return;
				
				// Send
				FishingReqBuyCashItem req = new FishingReqBuyCashItem();
				req.m_strAction = "BUY_SOCKET_INVENSLOT";
				req.m_iCashPrice = dataPearlSlot.m_iCashPrice;
				req.m_iGoldPrice = dataPearlSlot.m_iGoldPrice;
				req.m_strItemID = dataPearlSlot.m_strID;
				
				PhpManager.DelegatePacketCancel fail_func = ()=>{
				};
				string title = "#PearlCaseExtend_Title"; //진주 가방 확장
				string content = null;
				PhpManager.Instance.SendRequestBuyCashItem(title, content, fail_func, req
				, (FishingResBuyCashItem res)=> {
					
					DebugUtil.Log();
					// A return of -2 means not enough cash and -3 not enough gold. Each gets its
					// own prompt. Any other failure shows the protocol error.
					if (res.IsReturnFail) {
						SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);
						if(res.IsReturn(-2))
						{
							Popup_BuyFail_NotEnoughCash();
						}else if(res.IsReturn(-3))
						{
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
					// Next UI
					
					// 구매 된걸 클라에 carry 해주자.
					m_PearItemList.Reflash_PearCaseSlotPage();
					
					// 셀렉터 모드가 달라진다.
					ChangeExtendUI(m_PearItemList.GetExtendType());
					
					m_PearSortExtend.ExtendEffectStart();
				});
			};
			
			popupBuyPearlSlot.Show();			
		}
	}
	
	public void Popup_BuyFail_NotEnoughCash()
	{
		PopupCamera popup = PopupCamera.Instantiate();
		popup.m_delegateHide = (a)=>{
		};
		popup.m_delegateCommand = DelegatePopupGetMoreCash;
		popup.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughCash";
		popup.m_buttonYes.LocalizedText = "#ButtonGetMoreCash";
		popup.Show();
	}
	
	public void Popup_BuyFail_NotEnoughGold()
	{
		// When the gold shop is off, only a plain notice is shown, with no way to buy more gold.
		if( PopupCashV2Camera.EnableGoldShop )
		{
			PopupCamera popup = PopupCamera.Instantiate();
			popup.m_delegateHide = (a)=>{
			};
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

	/// <summary>
	/// Shows a generic failure message. Either button closes it.
	/// </summary>
	void Popup_BuyFail()
	{
		PopupCamera popupFail = PopupCamera.Instantiate();
		popupFail.m_textContents.LocalizedText = "#BuyWaitFail";
		popupFail.m_delegateHide = (a)=>{};
		popupFail.m_delegateCommand = (a, b)=>{
			popupFail.Hide();
		};
		
		popupFail.Show();
	}

	void DelegatePopupGetMoreCash(PopupCamera popup, bool yes)
	{
		popup.Hide();
		if (yes)
			GameData.PoupShowInAppCashShop(null);
	}
	
	void DelegatePopupGetMoreGold(PopupCamera popup, bool yes)
	{
		popup.Hide();
		if (yes)
		{
			PopupCashV2Camera popupGold = PopupCashV2Camera.InstantiateGoldShop();
			popupGold.m_delegateClose = ()=>{
			};
			popupGold.Show();
		}
	}
	
	/// <summary>
	/// The popup is pushed onto the camera stack at once, and the visible show waits one frame in
	/// ShowAfter.
	/// </summary>
	public void Show()
	{
		PopupCameraManager.Push(this, GetType().ToString());
		StartCoroutine("ShowAfter");
	}

	/// <summary>
	/// A target UID of 0 means the pearl is not fitted to any item. For a fitted pearl, the item's
	/// full name goes into the notice. If that item is not found, the description keeps its old
	/// text.
	/// </summary>
	void ChangeSelectedInfo(EquipSocketItemInfo data)
	{	
		if (data != null)
		{
			m_PearlIndicator.Show(data, true);
			if (data.m_nTargetItemUID == 0)
			{
				m_textDesc.LocalizedText = "#Notice_Not_Equip_Pearl";
			}
			else
			{
				FishingItem m_myEquipItemInfo = UserInfo.Instance.GetItem(data.m_nTargetItemUID);
				if (m_myEquipItemInfo != null)
				{
					string strName = GameData.LocalizationRodFullName(m_myEquipItemInfo.m_strItemID, m_myEquipItemInfo.m_iUpgrade,
					                                  				  m_myEquipItemInfo.m_strAttr, m_myEquipItemInfo.m_iEvoGrade);
					m_textDesc.Text = Localization.Get("#Notice_Equip_Pearl", new object[] { strName });
				}
				
			}
			m_textDesc.SetCharacterSize(4.2f);
		}
		else
		{
			m_textDesc.LocalizedText = "#PearlCase_Desc";
			m_textDesc.SetCharacterSize(4.2f);
			m_PearlIndicator.ShowWithoutPearl(true, true);
		}
	}

	/// <summary>
	/// Uses the list's current selection, not the data that DelegateSell checked. Only an unfitted
	/// pearl is sent. The buy popup is hidden on both success and failure.
	/// </summary>
	void SendSellPacket(PopupShopBuyCamera popupBuy)
	{
		EquipSocketItemInfo socketItemInfo = m_PearItemList.GetSelectedItemInfo();
		if (socketItemInfo == null)
			return;
		if (socketItemInfo.m_nTargetItemUID != 0)
			return;
		
		JewelleryData jewelleryInfo = GameData.GetJewelleryInfo(socketItemInfo.m_strItemID, socketItemInfo.m_iGrade);
		
		FishingReqSellSocketItem req = new FishingReqSellSocketItem();
		req.m_nSocketItemUID = socketItemInfo.m_nSocketItemUID;
		PhpManager.Instance.SendRequest(req, (FishingResSellSocketItem res) => {
			popupBuy.Hide();
			if (res.IsReturnFail) {
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonSell);
			// Reloads the data, clears the selection and redraws the page, then updates the
			// description from whatever selection remains.
			m_PearItemList.ReflashData_Data();
			m_PearItemList.UnSelectedItem();
			m_PearItemList.Reflash_CurentPage();
			
			ChangeSelectedInfo(m_PearItemList.GetSelectedItemInfo());
			UpdatePearlTutorial();
		});
	}
	/// <summary>
	/// Works on the pearl stored in the popup. Input stays locked from the send until the response
	/// arrives, and it is unlocked before the result is checked.
	/// </summary>
	void SendDisassemblePacket(PopupPearlDisassembleCamera popupDisassemble)
	{
		EquipSocketItemInfo socketItemInfo = popupDisassemble.m_data;
		if (socketItemInfo == null)
			return;
		if (socketItemInfo.m_nTargetItemUID != 0)
			return;
		
		UIManager.SafeLockInput();
		
		
		FishingReqPearlDisassemble req = new FishingReqPearlDisassemble();
		req.m_nPearlUID = socketItemInfo.m_nSocketItemUID;
		req.m_strItemID = socketItemInfo.m_strItemID; 
		PhpManager.Instance.SendRequest(req, (FishingResPearlDisassemble res) => {
			
			UIManager.SafeUnlockInput();
			
			if (res.IsReturnFail) {
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			m_PearItemList.ReflashData_Data();
			m_PearItemList.UnSelectedItem();
			m_PearItemList.Reflash_CurentPage();
			
			ChangeSelectedInfo(m_PearItemList.GetSelectedItemInfo());
			
			// 서버 받아 와서 연출용.
			popupDisassemble.PlayDiffFlour( res.m_iAddPearlFlour );
			
			UpdatePearlTutorial();
		});
	}

	/// <summary>
	/// Waits one frame before the fade-in. The page control is set twice, before and after the 0.3
	/// second panel fade-in.
	/// </summary>
	IEnumerator ShowAfter()
	{
		yield return null;
		
		m_aniBlack.Show(true);
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		
		// pageControl 초기화
		m_pageControl.SetPage(m_PearItemList.GetPageText(), m_PearItemList.IsEnablePrev, m_PearItemList.IsEnableNext);
		
		yield return new WaitForSeconds(0.3f);
		
		// pageControl 초기화2(패널 페이드 인이 끝난 후 버튼 상태변경)
		m_pageControl.SetPage(m_PearItemList.GetPageText(), m_PearItemList.IsEnablePrev, m_PearItemList.IsEnableNext);
		
		// 첫 타이틀 연출?
		if(m_bPearlTutorial == false)
		{			
			if(UserInfo.GetFirstEnter("FirstPearlCaseDesc") == null)
			{
				// Saving the key makes GetFirstEnter non-null from then on, so this dialog appears
				// once.
				UserInfo.Instance.AppendFirstEnter("FirstPearlCaseDesc", "C"); // C = Manager. 강제 안내.
					
				PopupNpcDialogCamera popup = PopupNpcDialogCamera.Instantiate();
				NpcDialogUISytle style = new NpcDialogUISytle(
					DialogType.Long
					,DialogInputType.BlackScreen
					,DescAlignment.Left
					,NpcType.Camilla
					,0.7f
				);
				popup.ShowCustomDialog("#FirstPearlSystemDesc", style);
			}
		}
	}
	
	/// <summary>
	/// Pops from the camera stack at once. The visual teardown runs a frame later in HideAfter.
	/// </summary>
	public void Hide()
	{
		PopupCameraManager.Pop(this);
		StartCoroutine("HideAfter");
	}
	
	IEnumerator HideAfter()
	{
	
		// Closing the popup in the help-point after-tutorial state marks that tutorial as
		// finished.
		if(PearlTutInfo.Instance.IsHelpPointAfterTut())
		{
			PearlTutInfo.Instance.SetHelpPointTutState( PearlHelpPointTutState.Finish );
		}

		yield return null;
		
		m_panel.Dismiss();
		m_aniBlack.Show(false);

		// m_delHide runs after the panel is dismissed and before the object is destroyed.
		m_delHide();
		
		DestroyImmediate(gameObject);
	}

	/// <summary>
	/// Loads the prefab and destroys it, returning null, if it lacks this component. Init runs
	/// here, so popups made this way have a working fade.
	/// </summary>
	public static PopupPearlCaseCamera Instantiate()
	{
		Object res = Resources.Load("UI/PopupPanel/PopupPearlCaseCamera");
		GameObject gm = (GameObject)Instantiate(res);
		PopupPearlCaseCamera popup = gm.GetComponent<PopupPearlCaseCamera>();
		if (null == popup)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupPearlCaseCamera) -> GetComponent<PopupPearlCaseCamera>() fail");
			Destroy(gm);
			return null;
		}

		popup.Init();
		return popup;
	}

	/// <summary>
	/// After a page change, the extend UI is refreshed as well, because the new page can have a
	/// different extend type and so a different bottom button meaning.
	/// </summary>
	public void OnPagePre()
	{
		m_PearItemList.ChangePagePre();
		m_pageControl.SetPage(m_PearItemList.GetPageText(), m_PearItemList.IsEnablePrev, m_PearItemList.IsEnableNext);
		ChangeExtendUI(m_PearItemList.GetExtendType());
	}

	public void OnPageNext()
	{
		m_PearItemList.ChangePageNext();
		m_pageControl.SetPage(m_PearItemList.GetPageText(), m_PearItemList.IsEnablePrev, m_PearItemList.IsEnableNext);
		ChangeExtendUI(m_PearItemList.GetExtendType());
	}
	
	/// <summary>
	/// Updates the sort bar's extend mode and the bottom label. OnCloseOrExtend checks the same
	/// UPGRADE type when the button is pressed.
	/// </summary>
	void ChangeExtendUI(eEXTEND_TYPE eType)
	{		
		m_PearSortExtend.ChangeExtedType(eType);
		
		if(eType != eEXTEND_TYPE.UPGRADE)
		{
			m_textBtnBottom.LocalizedText = "#ButtonOK";              //확인
		}
		else
		{
			m_textBtnBottom.LocalizedText = "#PearlCaseExtend";              //확장
		}
	}

	/// <summary>
	/// The list index is ignored. Only the item data drives the display.
	/// </summary>
	public void DelegateSelect(int index, EquipSocketItemInfo data)
	{		
		ChangeSelectedInfo(data);
	}

	public void DelegateEvolution(EquipSocketItemInfo data)
	{
		if(D.L) Debug.Log("DelegateEvolution");
		if(m_popupEvolution != null)
			return;

		// There must be a selection in the list, even though the upgrade popup is started with the
		// passed data.
		EquipSocketItemInfo socketItemInfo = m_PearItemList.GetSelectedItemInfo();
		if (socketItemInfo == null)
			return;
		
		JewelleryData jewelleryInfo = GameData.GetJewelleryInfo(socketItemInfo.m_strItemID, socketItemInfo.m_iGrade);
		
		m_popupEvolution = PopupPearlUpgradeCamera.Instantiate();
		m_popupEvolution.Init(data);
		
		m_popupEvolution.m_delSuccessEvolution = PlayEvolution;
		
		// After a slot purchase made inside the upgrade popup, the same refresh runs as after a
		// purchase made here.
		m_popupEvolution.m_delPearlExtend = ()=>{
			// 구매 된걸 클라에 carry 해주자.
			m_PearItemList.Reflash_PearCaseSlotPage();
			
			// 셀렉터 모드가 달라진다.
			ChangeExtendUI(m_PearItemList.GetExtendType());
		};
		
		m_popupEvolution.Show();
	}
	
	/// <summary>
	/// Reloads and redraws the list, checks the tutorial again, and in the help-point
	/// after-tutorial state points an arrow at the bottom button.
	/// </summary>
	public void DelegateRefreshData(EquipSocketItemInfo data)
	{
		m_PearItemList.ReflashData_Data();
		m_PearItemList.Reflash_CurentPage();
		
		UpdatePearlTutorial();
		
		if(PearlTutInfo.Instance.IsHelpPointAfterTut())
		{
			float[] show_time = new float[1];
			Vector3[] show_pos = new Vector3[]
			{
				new Vector3(0f, m_textBtnBottom.TotalHeight, -1f),
			};
				
			PearlRentalTutorial.Instance.LoadArrow( show_time, show_pos, m_textBtnBottom.transform );
		}
	}
	
	/// <summary>
	/// Plays the indicator's evolution effect and reloads the list data. The page is not redrawn
	/// here.
	/// </summary>
	public void PlayEvolution()
	{
		m_PearlIndicator.PlayEvolution();
		
		m_PearItemList.ReflashData_Data();
	}
	
	public void DelegateSell(EquipSocketItemInfo data)
	{
		// Locks input for 0.5 seconds and continues only for an unfitted pearl that has jewellery
		// data.
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		EquipSocketItemInfo socketItemInfo = data;
		if (socketItemInfo == null)
		{
			if (D.L) Debug.LogError("socketItemInfo == null");
			return;
		}
		if (socketItemInfo.m_nTargetItemUID != 0)
		{
			if (D.L) Debug.LogError("socketItemInfo.m_nTargetItemUID !=  0");
			return;
		}
		
		JewelleryData jewelleryInfo = GameData.GetJewelleryInfo(socketItemInfo.m_strItemID, socketItemInfo.m_iGrade);
		if (jewelleryInfo == null)
		{
			if (D.L) Debug.LogError("Not found in JewelleryInfos! ( SocketItemID = " + socketItemInfo.m_strItemID + " Grade =" + socketItemInfo.m_iGrade + " )");
			return;
		}
		
		// The name is wrapped in its grade colour and then set back to white, and it is shown with
		// the gold sell price.
		string iconStr = ShopInfo.GetGradeColorStr(socketItemInfo.m_iGrade) + GameData.LocalizationJewelleryFullName(socketItemInfo) + "[#ffffff]";
		string strMsg = Localization.Get("#S7_Sell_Rod_1", new object[]{iconStr, jewelleryInfo.m_iSell_Gold});


		// 판매
		PopupShopBuyCamera popup = PopupShopBuyCamera.Instantiate();
		popup.ItemID = jewelleryInfo.m_strID;
		popup.Grade = data.m_iGrade;
		popup.TitleName = "#S7_Sell";
		popup.ContentsText = strMsg;
		popup.GoldPrice = jewelleryInfo.m_iSell_Gold;
		popup.m_delegateHide = (a)=>{};
		// The BuyGold button sends the sell request, which hides the popup once the response
		// arrives. Any other button just closes it.
		popup.m_delegateCommand = (b) =>{
			if(b == PopupShopBuyCamera.ButtonType.BuyGold) {
				SendSellPacket(popup);
			}
			else {
				popup.Hide();
			}
		};
		popup.Show();
		return;
	}

	public void DelegateDisassemble(EquipSocketItemInfo data)
	{
		// Uses the same input lock and unfitted check as DelegateSell, but needs no jewellery
		// data.
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		EquipSocketItemInfo socketItemInfo = data;
		if (socketItemInfo == null)
		{
			if (D.L) Debug.LogError("socketItemInfo == null");
			return;
		}
		if (socketItemInfo.m_nTargetItemUID != 0)
		{
			if (D.L) Debug.LogError("socketItemInfo.m_nTargetItemUID !=  0");
			return;
		}
		
		// Disassemble
		PopupPearlDisassembleCamera popup = PopupPearlDisassembleCamera.Instantiate();
		popup.m_data = socketItemInfo;
		// The popup itself is passed on so that the response can drive its flour animation.
		popup.m_delDisassemble = (dataDisassemble)=>{
			
			if(D.L) Debug.Log("Send Pearl Disassemble Packet.");
			
			SendDisassemblePacket( popup );
		};
		popup.Show();
	}
}
