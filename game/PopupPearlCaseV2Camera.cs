/*
 * Runs a pearl case popup. Awake loads a pearl list, a sort/extend bar, a pearl indicator and a
 * page control, parents them under this popup, and wires their delegates back to handlers here. A
 * selection in the list reaches ChangeSelectedInfo, which redraws the indicator and the
 * description. Sell, disassemble, evolve, refresh and favorite requests come back from the
 * indicator, and each server reply reloads the list. Instantiate runs Init to build the black fade
 * before Show pushes the popup onto PopupCameraManager; Hide pops it and destroys the object.
 * PearlTutInfo state is read on open and after each data change to preselect a pearl or place an
 * arrow.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class PopupPearlCaseV2Camera : MonoBehaviour, IPopupCamera 
{
	/// <summary>
	/// Escape takes the same path as the X button, so the main pearl tutorial check in OnClose also
	/// runs here.
	/// </summary>
	public void OnEscape()
	{
		if (D.L) { 			Debug.Log("OnEscape. Upgrade reset camera"); 	}
		OnClose();
	}
	
	public SpriteRoot		m_imgBlack;
	public UIPanel			m_panel;

	public Transform		m_tmHead;
	public SpriteText		m_textTitle;
	public SpriteText		m_textDesc;
	public GameObject		m_objBtnClose;

	public SpriteRoot		m_imgBG;
	public Transform		m_tmPearlListWrapper;

	public Transform		m_tmBottom;
	public SpriteText		m_textBtnBottom;

	public delegate void DelegateHide();
	/// <summary>
	/// Empty default, so HideAfter can invoke it without a null check.
	/// </summary>
	public DelegateHide				m_delHide = () => {};
	public delegate void DelegateCommand( PopupPearlCaseCommandType type, PopupPearlCaseCommandData data );
	public DelegateCommand			m_delCommand = (a,b) => {};

	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	// 페이지 조정.
	private Transform					m_tmPageControl;
	private PopupPageControl			m_pageControl;

	private PopupPearlEquipItemList			 m_PearItemList;
	private PopupPearlIndicator				 m_PearlIndicator;
	private PopupPearlEquipItemSortExtendV2	 m_PearSortExtend;

	/// <summary>
	/// Starts as TimeAnimation.Empty so Update can tick it before Init replaces it with the real
	/// fade.
	/// </summary>
	private TimeAnimation					m_aniBlack = TimeAnimation.Empty;

	/// <summary>
	/// Set true once a tutorial pearl selection is attempted, and cleared when
	/// CheckSetPearlTutException ends the main pearl tutorial. While true, ShowAfter skips the
	/// first-visit NPC dialog.
	/// </summary>
	private bool							m_bPearlTutorial = false;

	/// <summary>
	/// Holds the last result of CheckSetPearlTutException taken in SetMainPearlTutorial; true means
	/// the tutorial was advanced and no pearl was preselected.
	/// </summary>
	private bool							m_bMainPearlTutException = false;

	// 진화 UI
	private PopupPearlUpgradeV2Camera		m_popupEvolution;

	/// <summary>
	/// Order matters: the list is built first because the indicator, the first ChangeSelectedInfo,
	/// the page control and SetPearlTutorial all read from it. The tutorial preselection runs last,
	/// after ChangeSort has ordered ListDatas.
	/// </summary>
	void Awake()
	{
		// 리스트 부분
		Object objReclist = Resources.Load("UI/PopupPanel/PopupPearlEquipItemList");
		GameObject objReclistString = (GameObject)Instantiate(objReclist);
		objReclistString.name = "PopupPearlEquipItemList";
		m_PearItemList = objReclistString.GetComponent<PopupPearlEquipItemList>();
		m_PearItemList.m_delSelectChild = DelegateSelect;
		m_PearItemList.transform.parent = m_tmPearlListWrapper;
		m_PearItemList.transform.localPosition = new Vector3(0f,-4f, 0f);
		m_PearItemList.Init(-0.1f, 5, 3, PEARL_LIST_TYPE.ALL, true);

		// 확장 UI
		Object objPearlSortExtend	= Resources.Load("UI/PopupPanel/PopupPearlSortExtendV2");
		GameObject objPearlSortExtendObj	= (GameObject)Instantiate(objPearlSortExtend);
		objPearlSortExtendObj.name = "PopupPearlSortExtendV2";
		m_PearSortExtend = objPearlSortExtendObj.GetComponent<PopupPearlEquipItemSortExtendV2>();
		m_PearSortExtend.transform.parent			= m_imgBG.transform;
		m_PearSortExtend.transform.localPosition	= new Vector3(0f, -34, 0);
		m_PearSortExtend.m_ChangeSortOrderFunc		= ChangeSortOrder;
		m_PearSortExtend.Init(true, true);

		// 현재 진주 상태 보여주는 UI
		Object objPearlIndicator	= Resources.Load("UI/PopupPanel/PopupPearlIndicatorV2");
		GameObject objPearlIndiObj	= (GameObject)Instantiate(objPearlIndicator);
		objPearlIndiObj.name = "PopupPearlIndicator";
		m_PearlIndicator = objPearlIndiObj.GetComponent<PopupPearlIndicator>();
		m_PearlIndicator.transform.parent = m_imgBG.transform;
		m_PearlIndicator.transform.localPosition = new Vector3( 0f, 71 +2, -0.1f );
		// The indicator is put in its empty state first; the ChangeSelectedInfo call below
		// replaces that when the list already has a selection.
		m_PearlIndicator.ShowWithoutPearl(false, false);
		m_PearlIndicator.Style = PopupPearlIndicator.PopupStyle.Case;
		m_PearlIndicator.m_delSell = DelegateSell;
		m_PearlIndicator.m_delEvolution = DelegateEvolution;
		m_PearlIndicator.m_delRefreshData = DelegateRefreshData;
		m_PearlIndicator.m_delDisassemble = DelegateDisassemble;
		m_PearlIndicator.m_delFavorite = DelegateFavorite;
		ChangeSelectedInfo( m_PearItemList.GetSelectedItemInfo() );

		m_textTitle.LocalizedText = "#S7_MyPearlBag";
		m_textBtnBottom.LocalizedText = "#ButtonOK";

		Object objPageControl = Resources.Load("UI/PopupPanel/PopupPageControl");
		GameObject objPageControlString = (GameObject)Instantiate(objPageControl);
		objPageControlString.name = "4_PageControl";
		m_tmPageControl					= objPageControlString.transform;
		m_tmPageControl.parent			= m_imgBG.transform;
		m_tmPageControl.localPosition	= new Vector3( 0f, -69, -0.1f );

		m_pageControl =  objPageControlString.GetComponent<PopupPageControl>();
		// The page control is seeded from the list here, and ShowAfter sets it twice more after
		// the popup opens.
		m_pageControl.SetPage( m_PearItemList.GetPageText(),m_PearItemList.IsEnablePrev, m_PearItemList.IsEnableNext );
		m_pageControl.m_delLeft		= OnPagePre;
		m_pageControl.m_delRight	= OnPageNext;

		m_PearItemList.ChangeSort();

		SetPearlTutorial();
	}

	/// <summary>
	/// Returns true only when the main pearl tutorial is active and CheckMainPearlAvailable fails.
	/// In that case it moves the rental tutorial to RentalPearl, hides every arrow and clears
	/// m_bPearlTutorial. It returns false outside the main pearl tutorial and while a main pearl is
	/// still available. SetMainPearlTutorial stops on true, OnClose calls it only for these side
	/// effects, and OnCloseOrExtendForTutorial uses true to keep the popup open.
	/// </summary>
	bool CheckSetPearlTutException()
	{
		//주진주 튜토리얼 아닐 경우 차단
		if(!PearlTutInfo.Instance.IsMainPearlTut())
		{
			if(D.L) Debug.Log("Skip! This function operation while SetMainPearl tutorial.");
			return false;
		}


		// 만일 현재 주진주가 더이상 만족이 되지 않으면, 주진주 장착 튜토리얼 종료하고
		// RentalPearl 튜토리얼을 SetMainPearl 튜토리얼 다음으로 셋해준다.
		if(!PearlTutInfo.Instance.CheckMainPearlAvailable())
		{
			PearlTutInfo.Instance.SetRentalTutState(PearlRentalTutState.RentalPearl);
			PearlTutInfo.Instance.SelectRentalTutState();

			if(D.L) Debug.Log("Set next state. because CheckMainPearlAvailable() is false. New state = " + PearlTutInfo.Instance.GetRentalTutState());

			PearlRentalTutorial.Instance.HideArrowAll();
			m_bPearlTutorial = false;

			return true;
		}

		return false;
	}

	/// <summary>
	/// The two checks are independent. When both tutorials are active, the help point selection
	/// runs second and can override the main pearl one.
	/// </summary>
	void SetPearlTutorial()
	{
		if(PearlTutInfo.Instance.IsMainPearlTut())
		{
			SetMainPearlTutorial();
		}
		if( PearlTutInfo.Instance.IsHelpPointTut() )
		{
			SetHelpPointTutorial();
		}
	}

	/// <summary>
	/// Called after sell, disassemble and refresh. It repeats the main pearl preselection; in the
	/// state right after that tutorial, it points an arrow at the bottom button text, offset by its
	/// height, and moves on to RentalPearl.
	/// </summary>
	void UpdatePearlTutorial()
	{
		// 다음 튜토리얼을 셋팅하기.
		if(PearlTutInfo.Instance.IsMainPearlTut())
		{
			SetMainPearlTutorial();
		}

		// MainPearl 튜토리얼 직후이면 다음 튜토리얼을 경유해서 셋팅하기.
		if(PearlTutInfo.Instance.IsMainPearlTutAfter())
		{
			float[] arrRotation	= {0f};
			Vector3[] arrPos	= { new Vector3(0f, m_textBtnBottom.TotalHeight, -1f)};
			object[]  arrParam	= { m_textBtnBottom.transform };
			PearlRentalTutorial.Instance.LoadArrow(arrRotation, arrPos, arrParam);

			PearlTutInfo.Instance.SetRentalTutState(PearlRentalTutState.RentalPearl);
		}
	}


	void SetMainPearlTutorial()
	{
		m_bMainPearlTutException = CheckSetPearlTutException();
		if(m_bMainPearlTutException)
			return;

		m_bPearlTutorial = true;
		FishingItem fishItem = null;
		
		int iIndex = -1;
		
		// Picks the first pearl whose target item is a rod or reel. iIndex advances for every
		// pearl, skipped or not, so it matches the list position passed to SelectedItemForTutorial.
		foreach( PearlItemInfo item in m_PearItemList.ListDatas)
		{
			++iIndex;

			if(item.m_PearlData == null)
				continue;
			
			fishItem = UserInfo.Instance.GetItem(item.m_PearlData.m_nTargetItemUID);
			if( fishItem == null)
			{
				continue;
			}
			
			if( GameData.IsRod(fishItem.m_strItemID) )
			{
				m_PearItemList.SelectedItemForTutorial(iIndex);
				return;
			}
			else if( GameData.IsReel(fishItem.m_strItemID)	)
			{
				m_PearItemList.SelectedItemForTutorial(iIndex);
				return;
			}
			
		}
		
		// 아이템들이 하나도 없으면 강제로 선택.
		if(m_PearItemList.ListDatas == null || m_PearItemList.ListDatas.Count == 0)
			return;
		
		// Reached when no pearl targets a rod or reel. For example, three pearls with no equipped
		// target give index 0.
		m_PearItemList.SelectedItemForTutorial(0);
	}

	/// <summary>
	/// Only pearls passing CheckUpgradePearl count. The first whose target is a rod or reel wins;
	/// otherwise it uses the first counted pearl whose target item is not found. For example, [not
	/// upgradable, upgradable with missing target, upgradable on a reel] selects index 2; without
	/// the last entry it selects index 1. If nothing qualifies, no pearl is selected, but
	/// m_bPearlTutorial stays true.
	/// </summary>
	void SetHelpPointTutorial()
	{
		if(m_PearItemList.ListDatas == null || m_PearItemList.ListDatas.Count == 0)
			return;
		
		m_bPearlTutorial = true;
		FishingItem fishItem = null;
		
		int iIndex = -1;
		int iFirstIndex = -1;
		
		foreach( PearlItemInfo item in m_PearItemList.ListDatas)
		{
			++iIndex;
			
			if(!GameData.CheckUpgradePearl(item.m_PearlData))
				continue;
			
			fishItem = UserInfo.Instance.GetItem(item.m_PearlData.m_nTargetItemUID);
			if( fishItem == null)
			{
				if(iFirstIndex == -1)
				{
					iFirstIndex = iIndex;
				}
				continue;
			}
			
			if( GameData.IsRod(fishItem.m_strItemID) )
			{
				m_PearItemList.SelectedItemForTutorial(iIndex);
				return;
			}
			else if( GameData.IsReel(fishItem.m_strItemID)	)
			{
				m_PearItemList.SelectedItemForTutorial(iIndex);
				return;
			}
		}
		
		// 장착된 아이템이 없다면 첫번째 Index로 셋.
		if(iFirstIndex > -1)
		{
			m_PearItemList.SelectedItemForTutorial(iFirstIndex);
		}
	}

	// 진주 장착 품질 순으로 소팅
	void ChangeSortOrder()
	{
		m_PearItemList.ChangeSort();
	}

	void Start(){}

	/// <summary>
	/// Ticks the black fade each frame; this is the only place m_aniBlack advances.
	/// </summary>
	void Update()
	{
		m_aniBlack.Update();
	}
	void OnDestroy()
	{
		// The guard covers a destroy that happens before Awake has created the list.
		if(m_PearItemList != null)
		{
			m_PearItemList.ClearNew();
		}
	}

	/// <summary>
	/// Builds a 0.2 s fade and snaps it straight to hidden, so the black image starts inactive.
	/// Instantiate calls this after Awake has already run.
	/// </summary>
	void Init()
	{
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
	}

	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// v scales the alpha up to 0.5; for example, v = 0.4 gives alpha 0.2. On BeginShow the
		// image is first sized to 1.1 times full size, then enabled.
		m_imgBlack.Color = new Color(1f, 1f, 1f, v*0.5f);
		if(ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if(ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	void OnClose()
	{
		// The result is ignored; the call is made so that closing with an unavailable main pearl
		// still advances the rental tutorial.
		CheckSetPearlTutException();

		if(D.L) { Debug.Log("OnClose"); }
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	/// <summary>
	/// Returns true, after showing the empty main pearl message, when the main pearl tutorial is
	/// active and CheckSetPearlTutException advances it. The caller then leaves the popup open.
	/// </summary>
	bool OnCloseOrExtendForTutorial()
	{
		bool bResult = false;

		if( PearlTutInfo.Instance.IsMainPearlTut() && CheckSetPearlTutException())
		{
			PopupCamera.InstantiateSimple("#PopupPearl_MainPearl_Empty");
			bResult = true;
			return bResult;
		}

		return bResult;
	}

	/// <summary>
	/// Handles the bottom button. On a page whose extend type is not UPGRADE it closes the popup;
	/// on the UPGRADE page it starts buying one more pearl slot.
	/// </summary>
	void OnCloseOrExtend()
	{
		if(D.L) { Debug.Log("OnCloseOrExtend"); }
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		if(OnCloseOrExtendForTutorial())
		{
			return;
		}		

		eEXTEND_TYPE eType = m_PearItemList.GetExtendType();

		if( eType != eEXTEND_TYPE.UPGRADE )
		{
			Hide();
		}
		else
		{
			// The slot offer is looked up from the player's m_iSlotSocket. A null result returns
			// without closing and without a popup.
			JewelleryInvenExtendData dataPearlSlot =  GameData.GetBuyPearlSlot( UserInfo.Data.m_iSlotSocket );
			if( dataPearlSlot == null ) return;
			
			
			PopupShopV7BuyPearlSlot popupBuyPearlSlot = PopupShopV7BuyPearlSlot.Instantiate();
			popupBuyPearlSlot.Init( dataPearlSlot );
			popupBuyPearlSlot.m_delegateHide = (a) => {};
			// The confirm popup is hidden on either answer. Only yes sends BUY_SOCKET_INVENSLOT,
			// with cash and gold prices taken from the slot data.
			popupBuyPearlSlot.m_delegateCommand = (popup, yes) => { 	
				
				popupBuyPearlSlot.Hide();
				if( yes == false ) return;
				
				FishingReqBuyCashItem req = new FishingReqBuyCashItem();
				req.m_strAction = "BUY_SOCKET_INVENSLOT";
				req.m_iCashPrice = dataPearlSlot.m_iCashPrice;
				req.m_iGoldPrice = dataPearlSlot.m_iGoldPrice;
				req.m_strItemID = dataPearlSlot.m_strID;
				
				string strTitleKey		= "#PearlCaseExtend_Title";
				string strMessageKey	= null;
				PhpManager.DelegatePacketCancel delCancel = ()=>{};
				
				PhpManager.Instance.SendRequestBuyCashItem( strTitleKey,strMessageKey,delCancel, req, ( res ) => {
					
					DebugUtil.Log();
					// Cash and gold shortages open their shop prompts. Any other failure code
					// shows the protocol error.
					if( res.IsReturnFail )
					{
						SoundManager.Instance.PlayUISound( UI_SOUND.ButtonCancel );
						if( res.IsReturn( FishingResBuyCashItem.ReturnCode_Fail_NotEnoughCash ) )
						{
							//캐쉬부족 
							Popup_BuyFail_NotEnoughCash();
						}
						else if( res.IsReturn( FishingResBuyCashItem.ReturnCode_Fail_NotEnoughGold ) )
						{
							//골드부족
							Popup_BuyFail_NotEnoughGold();
						}
						else
						{
							popupBuyPearlSlot.Hide();
							PopupCamera.ShowProtocolErrorMsg( res );
						}
						return;
					}
					
					SoundManager.Instance.PlayUISound( UI_SOUND.ButtonBuy );
					
					// On success the slot page is rebuilt first, so GetExtendType returns the new
					// page state before the bottom label and the sort bar are updated.
					m_PearItemList.Reflash_PearCaseSlotPage();
					ChangeExtendUI(m_PearItemList.GetExtendType());
					m_PearSortExtend.ExtendEffectStart();	
				});
			};
			popupBuyPearlSlot.Show();
		}	
	}

	/// <summary>
	/// A yes/no prompt; DelegatePopupGetMoreCash opens the in-app cash shop on yes.
	/// </summary>
	public void Popup_BuyFail_NotEnoughCash()
	{
		PopupCamera popup = PopupCamera.Instantiate();
		popup.m_delegateHide = (a) => {};
		popup.m_delegateCommand = DelegatePopupGetMoreCash;
		
		popup.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughCash";
		popup.m_buttonYes.LocalizedText = "#ButtonGetMoreCash";
		
		popup.Show();
	}
	
	public void Popup_BuyFail_NotEnoughGold()
	{
		// With the gold shop enabled, the player gets a yes/no prompt that leads to it; otherwise
		// only a plain message.
		if( PopupCashV2Camera.EnableGoldShop )
		{
			PopupCamera popup = PopupCamera.Instantiate();
			popup.m_delegateHide = (a) => {};
			popup.m_delegateCommand = DelegatePopupGetMoreGold;
			
			popup.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughGold";
			popup.m_buttonYes.LocalizedText = "#ButtonGetMoreGold";
			
			popup.Show();		
		}
		else
		{
			PopupCamera.InstantiateSimple ("#BuyWaitFail_NotEnoughGold");
		}
	}
	
	void Popup_BuyFail()
	{
		PopupCamera popupFail = PopupCamera.Instantiate();
		popupFail.m_textContents.LocalizedText = "#BuyWaitFail";
		popupFail.m_delegateHide = (a) => {};
		// The only button just hides the popup.
		popupFail.m_delegateCommand = (a,b) => { popupFail.Hide();};		
		popupFail.Show();
	}
	
	void DelegatePopupGetMoreCash(PopupCamera popup, bool yes)
	{
		// The prompt is hidden before the answer is checked, so a no answer also closes it.
		popup.Hide();
		if (yes == false) return;
		
		GameData.PoupShowInAppCashShop( null );
	}
	
	void DelegatePopupGetMoreGold(PopupCamera popup, bool yes)
	{	
		popup.Hide();
		if (yes == false) return;
		
		PopupCashV2Camera camera = PopupCashV2Camera.InstantiateGoldShop();
		camera.m_delegateClose = () => { };
		camera.Show();
	}

	public void Show()
	{
		// Registers with PopupCameraManager right away. The visible opening in ShowAfter waits one
		// frame.
		PopupCameraManager.Push(this, this.GetType().ToString());
		StartCoroutine("ShowAfter");
	}

	/// <summary>
	/// A null selection shows the general description and the empty indicator. A target UID of 0
	/// means the pearl is not equipped. Otherwise the target item's full name goes into the equip
	/// message; if that item is not found, the previous description text stays. The character size
	/// is reset in both branches.
	/// </summary>
	void ChangeSelectedInfo( EquipSocketItemInfo data )
	{
		if( data != null )
		{
			m_PearlIndicator.Show( data, true );

			if(data.m_nTargetItemUID == 0)
			{
				m_textDesc.LocalizedText = "#Notice_Not_Equip_Pearl";
			}
			else
			{
				FishingItem item = UserInfo.Instance.GetItem(data.m_nTargetItemUID);
				if( item != null )
				{
					string strName		= GameData.LocalizationRodFullName(item.m_strItemID, item.m_iUpgrade, item.m_strAttr, item.m_iEvoGrade);
					m_textDesc.Text		= Localization.Get("#Notice_Equip_Pearl", strName );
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

	void SendSellPacket( PopupShopBuyCamera popupBuy )
	{
		// Reads the list's current selection again rather than the data the sell popup was opened
		// for, and stops if nothing is selected or the pearl is equipped (nonzero target UID).
		EquipSocketItemInfo data = m_PearItemList.GetSelectedItemInfo();
		if( data == null ) return;
		if( data.m_nTargetItemUID != 0 ) return;
		
		JewelleryData dataMaster = GameData.GetJewelleryInfo( data.m_strItemID, data.m_iGrade );


		FishingReqSellSocketItem req = new FishingReqSellSocketItem();
		req.m_nSocketItemUID = data.m_nSocketItemUID;
		PhpManager.Instance.SendRequest( req, ( FishingResSellSocketItem res ) => { 
			
			// The sell popup is closed before the result is checked, so it closes on failure too.
			popupBuy.Hide();
			
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg( res );
				return;
			}
			SoundManager.Instance.PlayUISound( UI_SOUND.ButtonSell );
			
			//진주 리스트 갱신
			m_PearItemList.ReflashData_Data();
			// Clearing the selection before redrawing keeps the page and indicator from showing
			// the sold pearl.
			m_PearItemList.UnSelectedItem();
			m_PearItemList.Reflash_CurentPage();
			ChangeSelectedInfo( m_PearItemList.GetSelectedItemInfo() );

			// 튜토리얼이 진행 되는지 확인하고
			UpdatePearlTutorial();

		});
	}

	void SendDisassemblePacket( PopupPearlDisassembleCamera popupDisassemble )
	{
		// Uses the pearl stored on the disassemble popup, with the same equipped check as selling.
		EquipSocketItemInfo data = popupDisassemble.m_data;
		if( data == null ) return;
		if( data.m_nTargetItemUID != 0 ) return;

		// Input stays locked until the reply arrives; the unlock comes before the failure check so
		// both paths release it.
		UIManager.SafeLockInput();

		FishingReqPearlDisassemble req = new FishingReqPearlDisassemble();
		req.m_nPearlUID = data.m_nSocketItemUID;
		req.m_strItemID = data.m_strItemID;

		PhpManager.Instance.SendRequest( req, ( FishingResPearlDisassemble res ) => { 

			UIManager.SafeUnlockInput();

			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg( res );
				return;
			}

			//진주 리스트 갱신
			m_PearItemList.ReflashData_Data();
			m_PearItemList.UnSelectedItem();
			m_PearItemList.Reflash_CurentPage();
			ChangeSelectedInfo( m_PearItemList.GetSelectedItemInfo() );

			//분해에 의해 얻어진 진주 가루 플레이.
			popupDisassemble.PlayDiffFlour(res.m_iAddPearlFlour);

			// 튜토리얼이 진행 되는지 확인하고
			UpdatePearlTutorial();
			
		});
	}


	/// <summary>
	/// Waits one frame after Show, then fades the black in to half alpha, brings the panel in and
	/// sets the page text. After 0.3 s it sets the page text again.
	/// </summary>
	IEnumerator ShowAfter()
	{
		yield return null;

		m_aniBlack.Show(true);
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPopUp );

		//일단 읽은 데이터로 보여주고
		m_pageControl.SetPage( m_PearItemList.GetPageText(), m_PearItemList.IsEnablePrev, m_PearItemList.IsEnableNext);
		
		
		yield return new WaitForSeconds(0.3f);
		
		//체인지 완료 되었지면 다시 보여줌
		m_pageControl.SetPage( m_PearItemList.GetPageText(), m_PearItemList.IsEnablePrev, m_PearItemList.IsEnableNext);

		if(m_bPearlTutorial == false)
		{
			// The FirstPearlCaseDesc marker is stored before the dialog opens, so the dialog
			// appears only on the first visit without a tutorial.
			if(UserInfo.GetFirstEnter("FirstPearlCaseDesc") == null)
			{
				UserInfo.Instance.AppendFirstEnter("FirstPearlCaseDesc", "C");
				
				/////////////////////////////////////////////////////////////////////////////////////////////
				// 캐밀라의 네모./////////////////////////////////////////////////////////////////////////////
				PopupNpcDialogCamera popup = PopupNpcDialogCamera.Instantiate ();
				NpcDialogUISytle style = new NpcDialogUISytle( DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left,
				                                              NpcType.Camilla, 0.7f);
				
				popup.ShowCustomDialog("#FirstPearlSystemDesc", style );
				/////////////////////////////////////////////////////////////////////////////////////////////
			}
		}
	}

	public void Hide()
	{
		// Leaves PopupCameraManager right away; teardown runs in HideAfter.
		PopupCameraManager.Pop(this);
		StartCoroutine("HideAfter");
	}

	IEnumerator HideAfter()
	{
		// 도움 진주에 대한 튜토리얼. 진주 리스트에서 닫기 버튼을 누르면 튜토 종료.
		if(PearlTutInfo.Instance.IsHelpPointAfterTut())
		{
			PearlTutInfo.Instance.SetHelpPointTutState(PearlHelpPointTutState.Finish);
		}

		yield return null;		
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		
		// m_delHide is called before the object is destroyed, while this component can still be
		// reached.
		m_delHide();
		
		DestroyImmediate(gameObject);
	}

	/// <summary>
	/// Loads and clones the prefab. If it lacks this component, the clone is destroyed and null is
	/// returned; otherwise Init sets up the fade. Awake has already run during the clone, so the
	/// child widgets exist by then.
	/// </summary>
	public static PopupPearlCaseV2Camera Instantiate()
	{
		Object obj = Resources.Load("UI/PopupPanel/PopupPearlCaseV2Camera");
		GameObject objGameObject = (GameObject)Instantiate(obj);
		PopupPearlCaseV2Camera component = objGameObject.GetComponent<PopupPearlCaseV2Camera>();
		if( null == component )
		{
			if(D.L) { Debug.LogError("Resources.Load(PopupPearlCaseV2Camera) -> GetComponent<PopupPearlCaseV2Camera>() fail"); }
			Destroy(objGameObject);
			return null;
		}
		
		component.Init();
		return component;
	}

	//이전 페이지 입니다.
	public void OnPagePre()
	{		
		// After the page change, the page control and the extend UI are refreshed, since the new
		// page's extend type can differ.
		m_PearItemList.ChangePagePre();
		m_pageControl.SetPage( m_PearItemList.GetPageText(), m_PearItemList.IsEnablePrev, m_PearItemList.IsEnableNext );

		eEXTEND_TYPE eType = m_PearItemList.GetExtendType();
		ChangeExtendUI(eType);
	}

	/// <summary>
	/// 다음 페이지 입니다.
	/// </summary>
	public void OnPageNext()
	{
		// Same refresh sequence as OnPagePre.
		m_PearItemList.ChangePageNext();
		m_pageControl.SetPage( m_PearItemList.GetPageText(), m_PearItemList.IsEnablePrev, m_PearItemList.IsEnableNext );

		eEXTEND_TYPE eType = m_PearItemList.GetExtendType();
		ChangeExtendUI(eType);
	}

	/// <summary>
	/// Keeps the sort bar and the bottom label in step with the branch OnCloseOrExtend takes: OK
	/// closes, and the extend label buys a slot.
	/// </summary>
	void ChangeExtendUI(eEXTEND_TYPE eType)
	{
		m_PearSortExtend.ChangeExtedType( eType );
		if( eType != eEXTEND_TYPE.UPGRADE )
		{
			m_textBtnBottom.LocalizedText		= "#ButtonOK";
		}
		else
		{
			m_textBtnBottom.LocalizedText		= "#PearlCaseExtend";
		}
	}

	/// <summary>
	/// The index is ignored; only the item data drives the display.
	/// </summary>
	public void DelegateSelect( int index, EquipSocketItemInfo data )
	{
		ChangeSelectedInfo(data);
	}

	public void DelegateEvolution( EquipSocketItemInfo data )
	{
		if(D.L) { Debug.Log("DelegateEvolution"); }

		// m_popupEvolution blocks a second evolution popup while one is referenced.
		if (m_popupEvolution != null) return;

		// A list selection is required, yet the popup is built from the data passed in by the
		// indicator.
		EquipSocketItemInfo socketItemInfo = m_PearItemList.GetSelectedItemInfo();

		if( socketItemInfo == null )
			return;

		JewelleryData dataMaster = GameData.GetJewelleryInfo( socketItemInfo.m_strItemID, socketItemInfo.m_iGrade );

		m_popupEvolution = PopupPearlUpgradeV2Camera.Instantiate();
		m_popupEvolution.Init(data);
		m_popupEvolution.m_delSuccessEvolution = PlayEvolution;		// 성공 했을경우 화면에 연출을 위한 함수
		// Runs when the evolution popup extends the case, so the slot page and the bottom label
		// reflect the new slot count.
		m_popupEvolution.m_delPearlExtend = () => {
			m_PearItemList.Reflash_PearCaseSlotPage();
			ChangeExtendUI(m_PearItemList.GetExtendType());
		} ;
		
		m_popupEvolution.Show();
	}


	/// <summary>
	/// Called by the indicator after it changes a pearl, for example by equipping one. It reloads
	/// and redraws the list, then repeats the tutorial checks.
	/// </summary>
	public void DelegateRefreshData(EquipSocketItemInfo data)
	{
		m_PearItemList.ReflashData_Data();
		m_PearItemList.Reflash_CurentPage();

		// 장착했을 경우 튜토리얼 체킹
		UpdatePearlTutorial();
		
		// In the state after the help point tutorial, an arrow points at the bottom button to lead
		// the player to close the case.
		if(PearlTutInfo.Instance.IsHelpPointAfterTut())
		{
			float[] arrRotation	= {0f};
			Vector3[] arrPos	= { new Vector3(0f, m_textBtnBottom.TotalHeight, -1f)};
			object[]  arrParam	= { m_textBtnBottom.transform };
			PearlRentalTutorial.Instance.LoadArrow(arrRotation, arrPos, arrParam);
		}
	}

	public void DelegateFavorite(EquipSocketItemInfo data)
	{
		m_PearItemList.RefreshFavorite(data);
	}
	
	/// <summary>
	/// Plays the indicator effect and reloads the list data without redrawing the current page.
	/// </summary>
	public void PlayEvolution()
	{
		m_PearlIndicator.PlayEvolution();
		m_PearItemList.ReflashData_Data();
	}
	
	// 판매.
	public void DelegateSell(EquipSocketItemInfo data)
	{
		// Input is locked for 0.5 s before any check, so it also applies when the sale is refused.
		PluginManager.LockInputTimer( 0.5f );
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

		EquipSocketItemInfo socketItemInfo =	data;
		if( socketItemInfo == null )
		{
			if(D.L) { Debug.LogError("socketItemInfo == null"); }
			return;
		}
		
		// Equipped pearls (nonzero target UID) cannot be sold.
		if( socketItemInfo.m_nTargetItemUID != 0 ) {
			if(D.L) { Debug.LogError("socketItemInfo.m_nTargetItemUID !=  0"); }
			return;
		}
		
		// The master data supplies the sell gold; without it no popup is shown.
		JewelleryData dataMaster = GameData.GetJewelleryInfo( socketItemInfo.m_strItemID, socketItemInfo.m_iGrade );
		if( dataMaster == null ) {
			if(D.L) { Debug.LogError("Not found in JewelleryInfos! ( SocketItemID = " + socketItemInfo.m_strItemID + " Grade =" + socketItemInfo.m_iGrade + " )"); }
			return;
		}
		
		// The name is wrapped in its grade color and then reset to white, so the rest of the
		// message keeps the default color.
		string strItemName = ShopInfo.GetGradeColorStr( socketItemInfo.m_iGrade ) + GameData.LocalizationJewelleryFullName(socketItemInfo) + "[#ffffff]";
		string strContents = Localization.Get( "#S7_Sell_Rod_1", strItemName, dataMaster.m_iSell_Gold );
		
		PopupShopBuyCamera popup = PopupShopBuyCamera.Instantiate();
		popup.ItemID = dataMaster.m_strID;
		popup.Grade = data.m_iGrade;
		
		popup.TitleName = "#S7_Sell";
		popup.ContentsText = strContents;
		popup.GoldPrice = dataMaster.m_iSell_Gold;
		
		popup.m_delegateHide = (a) => {};
		// Only the BuyGold button confirms the sale; any other button just closes the popup.
		popup.m_delegateCommand = (b) => { 
			
			if( b == PopupShopBuyCamera.ButtonType.BuyGold )
			{
				SendSellPacket( popup );
			}
			else
			{
				popup.Hide();
			}
		};
		popup.Show();
	}

	// 분해.
	public void DelegateDisassemble(EquipSocketItemInfo data)
	{
		// Same input lock, sound and equipped check as selling, but no master data is needed.
		PluginManager.LockInputTimer( 0.5f );
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

		EquipSocketItemInfo socketItemInfo =	data;
		if( socketItemInfo == null )
		{
			if(D.L) { Debug.LogError("socketItemInfo == null"); }
			return;
		}

		if( socketItemInfo.m_nTargetItemUID != 0 ) {
			if(D.L) { Debug.LogError("socketItemInfo.m_nTargetItemUID !=  0"); }
			return;
		}


		PopupPearlDisassembleCamera popup = PopupPearlDisassembleCamera.Instantiate();
		popup.m_data		= socketItemInfo;
		// The lambda argument is ignored; SendDisassemblePacket reads the pearl from popup.m_data
		// and later plays the flour result on the same popup.
		popup.m_delDisassemble = (dataDisassemble) => {

			if(D.L) 
			{
				Debug.Log("Send Pearl Disassemble Packet.");
			}

			SendDisassemblePacket( popup );
		} ;

		popup.Show();
	}

}
