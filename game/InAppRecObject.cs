/*
 * Decides whether to offer a discounted rod, line or lure after a fishing event, and runs the
 * purchase popup (PopupHookingCamera) built from the InAppRecommendation.AskBuy* offers.
 * RecommendInApp either marks the landing-fail popup for rod and line or starts the lure popup
 * coroutine, while ShowBuyRod/LineRecommendationPopUp open those popups directly. The popup's
 * command goes to DelegateHookingCommand, which checks free slots and balance before BuyInApp
 * sends the request and shows an equip follow-up. m_popup is shared: the balance and full-slot
 * popups pause and resume its timer, so a hooking popup must already have been created.
 */
using System;
using UnityEngine;
using System.Collections;

public class InAppRecObject : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null while no instance is alive.
	/// </summary>
	public static InAppRecObject Instance;
	
	/// <summary>
	/// Latest hooking popup; each Show...After coroutine replaces it, and the Popup_* helpers call
	/// PauseTimer on it.
	/// </summary>
	PopupHookingCamera m_popup;
	
	/// <summary>
	/// Kind of offer on screen; BuyInApp treats UpgradeEquip as an upgrade of the equipped rod.
	/// </summary>
	public BUY_IN_APP_TYPE m_eBuyInAppType = BUY_IN_APP_TYPE.None;
	RECOMMEND_IN_APP_TYPE m_eRecInAppType;

    public BUY_IN_APP_TYPE Test1()
    {
        return this.m_eBuyInAppType;
    }
	
	public RECOMMEND_IN_APP_TYPE eRecInAppType
	{
		get	{ return m_eRecInAppType; }
		set	{ m_eRecInAppType = value; }
	}
	
	void Awake()
	{
		Instance = this;
	}
	
	void OnDestroy()
	{
		Instance = null;
	}
	
	// Use this for initialization
	void Start ()
	{
		Reset();
        // Clears both types so a value set on the public field before Start does not carry into
        // play.
        m_eBuyInAppType = BUY_IN_APP_TYPE.None;
        m_eRecInAppType = RECOMMEND_IN_APP_TYPE.None;
    }
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void Reset()
	{
	}
	
	//////////////
	// Check Count
	
	public void ResetOverTensionCount()
	{
		// Zeroes a combo counter kept in the shared user data.
		UserInfo.Data.m_iOverTensionCombo = 0;
	}
	
	public void ResetOverLineCount()
	{
		UserInfo.Data.m_iOverLineCombo = 0;
	}
	
	/// <summary>
	/// Called from the lure branch of RecommendInApp when a rare fish is hooked.
	/// </summary>
	public void ResetCommonFishCount()
	{
		UserInfo.Data.m_iCommonFishCombo = 0;
	}
	
	//////////////
	// Check & Reccommend
	
	public delegate void DelegateInAppRecommandHide();

	public void RecommendInApp(RECOMMEND_IN_APP_TYPE eType)
	{
		// Clearing both types first means any later branch that does not qualify leaves no stale
		// offer behind.
		m_eBuyInAppType = BUY_IN_APP_TYPE.None;
		m_eRecInAppType = RECOMMEND_IN_APP_TYPE.None;
		
		switch (eType)
		{
		case RECOMMEND_IN_APP_TYPE.OverTension:
			{
				ItemRodData itemRod = EquipInfo.currentRod;
				// Passes when a rod is equipped or when the in-game tutorial is in any other state
				// than InGameTutorialEnd, so it also passes with no rod while that state is not
				// reached.
				if (itemRod != null || UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd) {
                    if (D.L) { Debug.LogWarning("Check InAppRecommendation.IsBuyRodRecommendation : " + InAppRecommendation.IsBuyRodRecommendation); }
                    else { }
                    if (InAppRecommendation.IsBuyRodRecommendation)	{
						// Only tags the landing-fail popup with the type; no purchase popup is
						// opened here, and PopupLandingFailCamera.Instance must exist.
						PopupLandingFailCamera.Instance.m_eRecommandInAppType = eType;
					}
				}
			} break;
		case RECOMMEND_IN_APP_TYPE.OverLine:
			{
				ItemLineData itemLine = EquipInfo.currentLine;
				if (itemLine != null || UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd) {
                    if (InAppRecommendation.IsBuyLineRecommendation)	{
						PopupLandingFailCamera.Instance.m_eRecommandInAppType = eType;
					}
				}
			} break;
		case RECOMMEND_IN_APP_TYPE.CommonFish:
			{
				ItemBaitData itemLure = EquipInfo.currentLure;
				// Unlike rod and line, lure needs both an equipped lure and the finished in-game
				// tutorial.
				if (itemLure != null && UserInfo.eCurrInGameTutorial >= UserInfo.InGameTutorialV2.InGameTutorialEnd)
				{
					// A rare rate above 2 counts as rare: rate 3 resets the common-fish count and
					// skips the offer, rate 2 may lead to the lure popup.
					bool bRareFish = TargetFishInfo.currentFish.m_iRareRate > 2;
					if (bRareFish)	{
						ResetCommonFishCount();
					} else {
						bool isBuyLure = InAppRecommendation.IsBuyLureRecommendation;
						if (isBuyLure) {
							// An empty hide callback, so closing the lure popup triggers nothing
							// further.
							StartCoroutine(ShowBuyLureRecommendationPopUpAfter(itemLure.m_strID
								,() => {})
							);
						}
					}
				}
			} break;
		default:
			break;
		}
	}

    IEnumerator ShowUpgrageRecommendationPopUp(string strItemID)
    {
        if (D.L) { Debug.LogError("ShowUpgrageRecommendationPopUp always fail"); }

        yield break;
    }

	public void ShowBuyRodRecommendationPopUp(DelegateInAppRecommandHide func)
	{
		StartCoroutine(ShowBuyRodRecommendationPopUpAfter(func));
	}
	
	IEnumerator ShowBuyRodRecommendationPopUpAfter(DelegateInAppRecommandHide func)
	{
		if (D.L) { Debug.Log("ShowBuyRodRecommendationPopUp"); }
		// Waits one frame before reading the offer.
		yield return null;

		ItemRodData discountItem = InAppRecommendation.AskBuyRod.m_data;
        float fDiscountRate = InAppRecommendation.AskBuyRod.m_fDiscountRate;

        // With no offer the callback runs at once and the recommendation flag stays set; otherwise
        // the callback runs only when the popup hides.
        if (discountItem == null)
        {
            if (D.L) { Debug.Log("discountItem(Rod) null."); }

			func();
			yield break;
		}

		m_eBuyInAppType = BUY_IN_APP_TYPE.BuyEquip;
		m_eRecInAppType = RECOMMEND_IN_APP_TYPE.OverTension;

		m_popup = PopupHookingCamera.Instantiate();
        
		m_popup.m_delegateHide = (PopupHookingCamera a) => {
			func();
		};
		m_popup.m_delegateCommand = DelegateHookingCommand;
		m_popup.m_strItemId = discountItem.m_strID;
		// A random option for the rod's grade, sent with the purchase as the item attribute.
		m_popup.m_strItemAttr = GameData.GetRandomRodOption(discountItem.m_iGrade);
		m_popup.m_iItemCount = 1;
		m_popup.m_fCash = discountItem.m_iBuyCash;
		m_popup.m_fGold = discountItem.m_iBuyGold;

		m_popup.m_fDiscountRate = fDiscountRate;
		m_popup.m_iSaleCash = InAppRecommendation.AskBuyRod.m_iDiscountCash;
		m_popup.m_iSaleGold = InAppRecommendation.AskBuyRod.m_iDiscountGold;

		Localization.SetSpriteText(m_popup.m_textPopupTitle, "#InducePopupTitle");
		
		Localization.SetSpriteText(m_popup.m_textNpcDesc, "#RodInduceBuy");
		
		m_popup.Show();

		// The flag is cleared only after the popup is shown, so each offer is shown once.
		InAppRecommendation.IsBuyRodRecommendation = false;
	}

	public void ShowBuyLineRecommendationPopUp(DelegateInAppRecommandHide func)
	{
		StartCoroutine(ShowBuyLineRecommendationPopUpAfter(func));
	}
	
	IEnumerator ShowBuyLineRecommendationPopUpAfter(DelegateInAppRecommandHide func)
	{
		if (D.L) { Debug.Log("ShowBuyLineRecommendationPopUp"); }
		yield return null;
		
		// Unlike rod and lure, the line offer uses a fixed 30% rate and 20 items instead of the
		// offer's own values.
		float fDiscountRate = 0.3f;
		int iItemCount = 20;

		ItemLineData discountItem = InAppRecommendation.AskBuyLine.m_data;
		if (discountItem == null) {
			if (D.L) { Debug.Log("discountItem(Line) null."); }
			func();
			yield break;
		}
		
		m_eBuyInAppType = BUY_IN_APP_TYPE.BuyLine;
		m_eRecInAppType = RECOMMEND_IN_APP_TYPE.OverLine;
	
		m_popup = PopupHookingCamera.Instantiate();
		
		m_popup.m_delegateHide = (a) => {
			func();
		};
		m_popup.m_delegateCommand = DelegateHookingCommand;
		m_popup.m_strItemId = discountItem.m_strID;
		m_popup.m_iItemCount = iItemCount;
		m_popup.m_fCash = discountItem.m_iBuyCash;
		m_popup.m_fGold = discountItem.m_iBuyGold;
		
		m_popup.m_iSaleCash = InAppRecommendation.AskBuyLine.m_iDiscountCash;
		m_popup.m_iSaleGold = InAppRecommendation.AskBuyLine.m_iDiscountGold;
		
		m_popup.m_fDiscountRate = fDiscountRate;

		Localization.SetSpriteText(m_popup.m_textPopupTitle, "#InducePopupTitle");
		
		Localization.SetSpriteText(m_popup.m_textNpcDesc, "#LineInduceBuy");
		
		m_popup.Show();

		InAppRecommendation.IsBuyLineRecommendation = false;
	}

	IEnumerator ShowBuyLureRecommendationPopUpAfter(string strLureID, DelegateInAppRecommandHide func)
	{
		if (D.L) { Debug.LogError("ShowBuyLureRecommendationPopUp"); }
		yield return null;

		ItemBaitData discountItem = InAppRecommendation.AskBuyLure.m_data;
        if (discountItem == null)
        {
            if (D.L) { Debug.Log("discountItem(Lure) null."); }

			func();
			yield break;
		}

		// Rate and count come from the offer and are read only after the null check.
		float fDiscountRate = InAppRecommendation.AskBuyLure.m_fDiscountRate;
		int iItemCount = InAppRecommendation.AskBuyLure.m_iItemCount;
	
		m_eBuyInAppType = BUY_IN_APP_TYPE.BuyLure;
		m_eRecInAppType = RECOMMEND_IN_APP_TYPE.CommonFish;
		
		m_popup = PopupHookingCamera.Instantiate();
		
		m_popup.m_delegateHide = (a) => {
			func();
		};
		m_popup.m_delegateCommand = DelegateHookingCommand;
		m_popup.m_strItemId = discountItem.m_strID;
		m_popup.m_iItemCount = iItemCount;
		m_popup.m_fCash = discountItem.m_iBuyCash;
		m_popup.m_fGold = discountItem.m_iBuyGold;

		m_popup.m_iSaleCash = InAppRecommendation.AskBuyLure.m_iDiscountCash;
		m_popup.m_iSaleGold = InAppRecommendation.AskBuyLure.m_iDiscountGold;
		m_popup.m_fDiscountRate = fDiscountRate;

		Localization.SetSpriteText(m_popup.m_textPopupTitle, "#InducePopupTitle");
		
		Localization.SetSpriteText(m_popup.m_textNpcDesc, "#BaitInduceBuy");
		
		m_popup.Show();

		InAppRecommendation.IsBuyLureRecommendation = false;
	}
	
	/// <summary>
	/// yes1 buys with gold, yes2 with cash, neither closes the popup. The slot test counts every
	/// item against m_iSlotRod: with 20 slots and 20 items the inventory is full. Balance is
	/// compared with the sale price, so 500 gold against a 600-gold sale opens the not-enough-gold
	/// popup.
	/// </summary>
	void DelegateHookingCommand(PopupHookingCamera popup, bool yes1, bool yes2)
	{
		if (yes1)
		{
			if (UserInfo.Data.m_iSlotRod <= UserInfo.Data.m_listItem.Count)
			{
				Popup_MyInventory_Full();
			}
			else if (UserInfo.Data.m_iGold < popup.m_iSaleGold)
			{
				Popup_BuyFail_NotEnoughGold();
			}
			else
			{
				BuyInApp(popup, true);
			}
		}
		else if (yes2)
		{
			if (UserInfo.Data.m_iSlotRod <= UserInfo.Data.m_listItem.Count)
			{
				Popup_MyInventory_Full();
			}
			else if (UserInfo.Data.m_iCash < popup.m_iSaleCash)
			{
				Popup_BuyFail_NotEnoughCash();
			}
			else
			{
				BuyInApp(popup, false);
			}
		}
		else
		{
			CloseHookingPopUpHide(popup);
		}
	}
	
	void BuyInApp(PopupHookingCamera popup, bool bGold)
	{
		bool is_rod = false;
		// Computed before the request is sent so the response callback can choose the follow-up
		// popup.
		bool is_upgrade = (m_eBuyInAppType == BUY_IN_APP_TYPE.UpgradeEquip);
		
		string strItemId = popup.m_strItemId;
		// Stays 1 unless the item is a rod, lure or line, in which case the popup's count is used.
		int count = 1;
		
		FishingReqBuyCashItem req = new FishingReqBuyCashItem();
		
		if (GameData.IsRod(strItemId)) {
			count = popup.m_iItemCount;
			is_rod = true;
		}
		else if (GameData.IsLure(strItemId)) {
			count = popup.m_iItemCount;
		}
		else if (GameData.IsLine(strItemId)) {
			count = popup.m_iItemCount;
		}
		
		// Exactly one price field is non-zero; the other currency is sent as 0.
		if (bGold)
		{
			req.m_iItemCount = count;
			req.m_iCashPrice = 0;
			req.m_iGoldPrice = popup.m_iSaleGold;
		}
		else
		{
			req.m_iItemCount = count;
			req.m_iCashPrice = popup.m_iSaleCash;
			req.m_iGoldPrice = 0;
		}
		
		if (true == is_upgrade)
		{
			req.m_strBaseUpgradeItemID = EquipInfo.currentRod.m_strID;
		}
		
		req.m_strItemID = popup.m_strItemId;
		req.m_strItemAttr = popup.m_strItemAttr;
		req.m_strAction = "BUY_ITEM";
		
		// For a gold purchase the cash price is 0, so this check always passes.
		if (UserInfo.Data.m_iCash < req.m_iCashPrice) {
			Popup_BuyFail_NotEnoughCash();
			return;
		}
		
		// The hooking popup's title is passed along with the request; an empty string is used when
		// no popup exists.
		string strCurrMessageText = (null != m_popup)? m_popup.m_textPopupTitle.Text : string.Empty;
		
		PhpManager.DelegatePacketCancel cancelCb = () => {
		};
		
		PhpManager.Instance.SendRequestBuyCashItem(strCurrMessageText, null, cancelCb, req, (res) => {
            if (res.IsReturnFail)
			{
				// A -2 result is shown as a cash shortage; any other failure shows the protocol
				// error.
				if (res.IsReturn(-2)) {
					Popup_BuyFail_NotEnoughCash();
				}
				else {
					PopupCamera.ShowProtocolErrorMsg(res);
				}
				return;
			}
			
			if (D.L) { Debug.Log("Buy Success"); }
			else { }
            
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);
			
			// Upgrade shows a notice, rod shows the option roll and then equips, anything else
			// offers an Equip button.
			if (is_upgrade)
			{
				PopupCamera popupUpgradeComplete = PopupCamera.Instantiate();
				
                popupUpgradeComplete.m_textContents.LocalizedText = Localization.Get("#S7_UpgradeSuccess", Localization.Get(popup.m_strItemId));
                
                popupUpgradeComplete.m_buttonYes.LocalizedText = "#QuestDone_OK";
                popupUpgradeComplete.m_delegateHide = (PopupCamera a) => { };
				// OK closes the notice and the hooking popup and hides the shop opened from the
				// recommendation.
				popupUpgradeComplete.m_delegateCommand = (PopupCamera a, bool b) => {
					popupUpgradeComplete.Hide();
					CloseHookingPopUpHide(popup);
					InGameSceneManager.Instance.ShopHideInFromRecommand();
				};
                popupUpgradeComplete.Show();
                // Hidden after Show, leaving only the OK button.
                popupUpgradeComplete.m_buttonNo.gameObject.SetActive(false);
			}
			else if (is_rod)
			{
				PopupRodOptionCamera popupRodOption = PopupRodOptionCamera.Instantiate();
				// Whatever the answer, the new rod is equipped by the UID from the response, saved
				// locally and on the server, and the hooking popup is closed.
				popupRodOption.m_delegateEvent = (bool yes) => {
					UserInfo.Instance.Equip(res.m_nItemUID);
					UserInfo.SaveNow();

					PhpManager.Instance.SendSimpleSReqSaveEquip();
					
					CloseHookingPopUpHide(popup);
					
					if (null != InGameSceneManager.Instance) {
						InGameSceneManager.Instance.ShopHideInFromRecommand();
					}
				};
				popupRodOption.m_item_id = strItemId;
				// The option comes from the response, not the one sent in the request.
				popupRodOption.m_rodoption = res.m_strItemAttr;
				popupRodOption.ShowRequest();
			}
			else
			{
				PopupShopBuyCamera popupBuy = PopupShopBuyCamera.Instantiate();

				popupBuy.TitleName = Localization.Get(popup.m_strItemId);
				popupBuy.ContentsText = Localization.Get("#S7_EquipItem", Localization.Get(popup.m_strItemId));

				popupBuy.ButtonNormal = "#S7_Equip";
				popupBuy.ItemID = popup.m_strItemId;
				popupBuy.Grade = GameData.GetGrade(popup.m_strItemId);

				popupBuy.m_delegateHide = (PopupShopBuyCamera a) => { };
				popupBuy.m_delegateCommand = (PopupShopBuyCamera.ButtonType b) => {

					popupBuy.Hide();

					// Close ends the flow without equipping; any other button equips the bought
					// item.
					if (b == PopupShopBuyCamera.ButtonType.Close) {
						CloseHookingPopUpHide(popup);
						return;
                    }

                    UserInfo.Instance.Equip(res.m_nItemUID);
					UserInfo.SaveNow();

					PhpManager.Instance.SendSimpleSReqSaveEquip();
					CloseHookingPopUpHide(popup);
					
					if (null != InGameSceneManager.Instance) {
						InGameSceneManager.Instance.ShopHideInFromRecommand();
					}
				};
				popupBuy.ShowRequest();
			}
		});
	}
	
	/// <summary>
	/// Hides the hooking popup and clears the recommend type; the buy type is left as it was.
	/// </summary>
	void CloseHookingPopUpHide(PopupHookingCamera popup)
	{
		popup.Hide();
		m_eRecInAppType = RECOMMEND_IN_APP_TYPE.None;
	}
	
	/// <summary>
	/// Resumes the hooking popup timer once the cash-shortage popup hides.
	/// </summary>
	void DelegatePopupGetMoreCashHide(PopupCamera popup)
	{
		m_popup.PauseTimer(false);
	}
	
	/// <summary>
	/// Yes opens the cash shop and keeps the hooking popup timer paused while it is open.
	/// </summary>
	void DelegatePopupGetMoreCash(PopupCamera popup, bool yes)
	{
		popup.Hide();
		
		if (yes)
		{
			GameData.PoupShowInAppCashShop(null);
			m_popup.PauseTimer(true);
		}
	}
	
	/// <summary>
	/// Yes opens the add-slot shop on the MyKit box and resumes the timer when it hides; No resumes
	/// at once.
	/// </summary>
	void DelegateFullSlotCommand(PopupCamera p, bool yes)
	{
		p.Hide();
		
		if (yes)
		{
			ShopPanel.s_box = Box.MyKit;
			ShopInfo.Instance.m_delegateHide = () =>
			{
				m_popup.PauseTimer(false);
			};
			ShopInfo.Instance.ShowGotoAddSlot();
		}
		else
		{
			m_popup.PauseTimer(false);
		}
	}
	
	void Popup_BuyFail_NotEnoughCash()
	{
		PopupCamera popupFail = PopupCamera.Instantiate();
		
		popupFail.m_delegateHide = DelegatePopupGetMoreCashHide;
		popupFail.m_delegateCommand = DelegatePopupGetMoreCash;
		
		popupFail.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughCash";
		popupFail.m_buttonYes.LocalizedText = "#ButtonGetMoreCash";
		
		popupFail.Show();
	}
	
	void Popup_BuyFail_NotEnoughGold()
	{
		// With the gold shop enabled the player is offered to open it, pausing the timer;
		// otherwise only a message is shown.
		if (PopupCashV2Camera.EnableGoldShop) {
			PopupCamera popupFail = PopupCamera.Instantiate();
			
			popupFail.m_delegateHide = DelegatePopupGetMoreCashHide;
			popupFail.m_delegateCommand = (PopupCamera p, bool yes) => {
				popupFail.Hide();
				
				if (yes)
				{
					PopupCashV2Camera cashPopup = PopupCashV2Camera.InstantiateGoldShop();
					cashPopup.m_delegateClose = () => { };
					cashPopup.Show();
					
					m_popup.PauseTimer(true);
				}
			};
			
			popupFail.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughGold";
			popupFail.m_buttonYes.LocalizedText = "#ButtonGetMoreGold";
			
			popupFail.Show();
		} else {
			PopupCamera.InstantiateSimple("#BuyWaitFail_NotEnoughGold");
		}
	}
	
	void Popup_MyInventory_Full()
	{
		// Paused before the full-slot popup opens; DelegateFullSlotCommand resumes it.
		m_popup.PauseTimer(true);

		PopupCamera popupFail = PopupCamera.Instantiate();

		popupFail.m_textContents.LocalizedText = "#GachaFullSlotMsg";
		popupFail.m_buttonYes.LocalizedText = "#GachaFullSlotOK";

		popupFail.m_delegateHide = (PopupCamera p) => { };
		popupFail.m_delegateCommand = DelegateFullSlotCommand;

		popupFail.Show();
	}
}
