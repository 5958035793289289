/*
 * Shows a purchase popup for in-app cash: it builds a scroll list of products from
 * InappShopInfo.InstanceList and sends the chosen product to the store plugin or, in the editor,
 * straight to the server. Show sets up the Korean terms block, titles and the list through
 * LoadSlot, then ShowAfter pushes the popup onto PopupCameraManager and brings in the panel; Hide
 * and HideForce pop it, run m_delegateClose and destroy the object. Each row calls OnPurchase,
 * which stores m_data and calls Request; the plugin's success callback sends a purchase-end
 * request whose reply reaches Delegate_ResPurchaseEnd, which finishes the store transaction and
 * closes the popup. DelegateListMove turns rows off as they scroll out of view. Instantiate keeps
 * one shared instance in m_PopupInAppCash.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Scripts/UI/PopupCashV3Camera")]
public class PopupCashV3Camera : MonoBehaviour, IPopupCamera
{
	public enum SHOW_TYPE
	{
		EVENT,
		ALL
	}

	public delegate void DelegateLoadComplete();

	public delegate void DelegateCheckBox(PopupCashV3Camera popup, bool isCheck);

	public delegate void DelegateCommand(PopupCashV3Camera popup, bool yes);

	public delegate void DelegateHide(PopupCashV3Camera popup);

	/// <summary>
	/// Starts as a no-op delegate, so invoking it before a handler is assigned does nothing.
	/// </summary>
	public PopupCashV3Camera.DelegateCheckBox m_delegateCheckBox = delegate (PopupCashV3Camera a, bool b)
	{
	};

	/// <summary>
	/// Called by both hide paths just before the popup's GameObject is destroyed; it starts as a
	/// no-op delegate.
	/// </summary>
	public PopupCashV2Camera.DelegateClose m_delegateClose = delegate ()
	{
	};

	public PopupCashV3Camera.DelegateCommand m_delegateCommand = delegate (PopupCashV3Camera a, bool b)
	{
	};

	public UIPanel m_panel;

	public UIButton m_buttonYes;

	public SpriteRoot m_imgBG;

	public SpriteRoot m_imgBlack;

	public Transform m_tmHead;

	public Transform m_tmTail;

	public SpriteRoot m_imgListCover;

	public SpriteText m_textTitle;

	public SpriteText m_textLebi;

	public SpriteText m_textExplain;

	public Transform m_tmEventObjs;

	public UIScrollList m_ScorllList;

	public UIButton m_btnCheckBox;

	public SpriteRoot m_imgCheck;

	public GameObject m_Terms;

	public SpriteText m_textTermsDesc;

	public SpriteText m_textTermsBtn;

	private bool m_bCheck;

	private PopupCashV3Camera.SHOW_TYPE m_eShowType;

	private List<GameObject> m_listItem = new List<GameObject>();

	private InappShopInfo m_data;

	/// <summary>
	/// Every row LoadSlot created, in list order, paired with its last seen world Y;
	/// DelegateListMove walks this list to switch rows on and off.
	/// </summary>
	private List<PopupCashV3Camera.PopupInAppCashScorllItem> m_realitems = new List<PopupCashV3Camera.PopupInAppCashScorllItem>();

	/// <summary>
	/// Rebuilt on each DelegateListMove call with the rows that are inside the visible band.
	/// </summary>
	private List<PopupCashV3Camera.PopupInAppCashScorllItem> m_showitems = new List<PopupCashV3Camera.PopupInAppCashScorllItem>();

	/// <summary>
	/// Fades the dimming image m_imgBlack; Awake replaces Empty with a 0.2 second animation that
	/// Update advances every frame.
	/// </summary>
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	private bool m_bBlockDeviceInput;

	/// <summary>
	/// Shared instance created by Instantiate; HideAfter clears it after destroying the object, so
	/// the next Instantiate loads a fresh prefab.
	/// </summary>
	public static PopupCashV3Camera m_PopupInAppCash;

	/// <summary>
	/// Makes Show return at once while the popup is open; only HideAfter sets it back to false.
	/// </summary>
	private bool m_bShow;

	/// <summary>
	/// Set true by every Show; nothing in this class sets it back.
	/// </summary>
	public static bool m_bFirstOpen = false;

	public bool BlockDeviceInput
	{
		get
		{
			return this.m_bBlockDeviceInput;
		}
	}

	/// <summary>
	/// Called by m_aniBlack with progress v and maps it to the dimming image's alpha at half
	/// strength, so v = 1 gives alpha 0.5. On BeginShow the image is stretched to 1.1 times full
	/// size before it is switched on; on EndHide it is switched off.
	/// </summary>
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		this.m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
		if (ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(this.m_imgBlack, 1.1f);
			this.m_imgBlack.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			this.m_imgBlack.gameObject.SetActive(false);
		}
	}

	public Camera GetCamera()
	{
		return base.GetComponent<Camera>();
	}

	/// <summary>
	/// Device back key: the press sound always plays, but the popup closes through OnYes only while
	/// SetBlockDeviceInput has not blocked input.
	/// </summary>
	public void OnEscape()
	{
		if (D.L)
		{
			Debug.Log("OnEscape");
		}
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		if (!this.m_bBlockDeviceInput)
		{
			this.OnYes();
		}
	}

	/// <summary>
	/// Snaps the new 0.2 second fade to hidden, so the black layer starts off until the first show.
	/// </summary>
	private void Awake()
	{
		UnityUtil.CheckRenderCamera(this, base.GetComponent<Camera>());
		UnityUtil.SetButtonScript(this);
		this.m_aniBlack = new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(this.DelegateAniBlack));
		this.m_aniBlack.HideJust();
		this.m_buttonYes.Transitions = UnityUtil.DefaultButtonAnimation();
		this.m_ScorllList.m_delegateMove = new UIScrollList.DelegateMove(this.DelegateListMove);
	}

	private void Update()
	{
		this.m_aniBlack.Update();
	}

	private void OnYes()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		this.Hide();
	}

	/// <summary>
	/// Returns at once if the popup is already shown. LoadSlot builds the list now, while the panel
	/// itself appears 0.2 seconds later through Show(float).
	/// </summary>
	public void Show(PopupCashV3Camera.SHOW_TYPE eType = PopupCashV3Camera.SHOW_TYPE.ALL)
	{
		if (this.m_bShow)
		{
			return;
		}
		if (Localization.IsKO)
		{
			this.m_Terms.SetActive(true);
			OfferCancelManager.InitStyle(this.m_Terms, this.m_textTermsDesc, this.m_textTermsBtn);
		}
		else
		{
			this.m_Terms.SetActive(false);
		}
		this.m_bShow = true;
		this.m_eShowType = eType;
		this.m_textTitle.LocalizedText = "#BuyMapTicketButtonBuyCash";
		this.m_textExplain.LocalizedText = "#InAppCash_OneDollarEvent_Explain";
		this.m_buttonYes.LocalizedText = "#ButtonOK";
		this.LoadSlot();
		PopupCashV3Camera.m_bFirstOpen = true;
		this.Show(0.2f);
	}

	/// <summary>
	/// Hides rows outside the list's view. The visible band is the list's world centre Y, plus or
	/// minus half the viewable height, widened by an 18 unit margin. With the centre at 0 and a
	/// height of 120.2, rows above 78.1 or below -78.1 are outside. A row is switched on or off
	/// only when it crosses a band edge compared with its previous Y. A row that LoadSlot set
	/// inactive therefore keeps that state until its Y crosses an edge.
	/// </summary>
	private void DelegateListMove()
	{
		float fMargin = 18f;
		float fHalfHeight = this.m_ScorllList.viewableArea.y / 2f;
		float fTop = this.m_ScorllList.transform.position.y + fHalfHeight + fMargin;
		float fBottom = this.m_ScorllList.transform.position.y - fHalfHeight - fMargin;
		this.m_showitems.Clear();
		for (int i = 0; i < this.m_realitems.Count; i++)
		{
			PopupCashV3Camera.PopupInAppCashScorllItem popupInAppCashScorllItem = this.m_realitems[i];
			float y = popupInAppCashScorllItem.m_gameObj.transform.position.y;
			float fOldY = popupInAppCashScorllItem.m_fOldY;
			popupInAppCashScorllItem.m_fOldY = y;
			bool bOutside = y > fTop || y < fBottom;
			bool bWasOutside = fOldY > fTop || fOldY < fBottom;
			if (bOutside != bWasOutside)
			{
				if (bOutside)
				{
					popupInAppCashScorllItem.m_gameObj.SetActive(false);
				}
				else
				{
					popupInAppCashScorllItem.m_gameObj.SetActive(true);
				}
			}
			// m_showitems collects every row inside the band, whether or not its active state
			// changed in this call.
			if (!bOutside)
			{
				this.m_showitems.Add(popupInAppCashScorllItem);
			}
		}
	}

	/// <summary>
	/// Picks the table price for the current language; any other language falls back to PriceEN.
	/// Returns a single space when no product is selected. In Lebi mode, a non-empty formatted
	/// price from the store replaces the table price, and the localized Lebi unit is appended after
	/// a space.
	/// </summary>
	private string GetRealPriceText()
	{
		if (this.m_data == null)
		{
			return " ";
		}
		string strPrice;
		switch (OptionInfo.eLanguage)
		{
		case LANGUAGE_OPTION.EN_KO:
			strPrice = this.m_data.PriceKO;
			break;
		case LANGUAGE_OPTION.EN_US:
			strPrice = this.m_data.PriceEN;
			break;
		case LANGUAGE_OPTION.EN_JP:
			strPrice = this.m_data.PriceJP;
			break;
		default:
			strPrice = this.m_data.PriceEN;
			break;
		}
		string result;
		if (InAppCallBack.IsLebi)
		{
			ItemList itemList = PluginManager.FindInAppItem(this.m_data.ItemID);
			if (itemList != null && itemList.formattedString.Length > 0)
			{
				strPrice = itemList.formattedString;
			}
			result = strPrice + " " + Localization.Get("#S7_Lebi", new object[0]);
		}
		else
		{
			result = strPrice;
		}
		return result;
	}

	/// <summary>
	/// Builds the scroll list in two passes over InappShopInfo.InstanceList and keeps only items
	/// whose ItemID converts to 201 or more. The first pass adds one single-item row for each entry
	/// with Order 0. The second pass packs entries with a nonzero Order into group rows of up to
	/// two. In Korean, rows past index 2 start inactive; otherwise rows past index 3 do, matching
	/// the smaller viewable area set for Korean.
	/// </summary>
	private void LoadSlot()
	{
		if (Localization.IsKO)
		{
			this.m_ScorllList.transform.localPosition = new Vector3(0f, 5.6f, -0.1f);
			this.m_ScorllList.viewableArea = new Vector2(110f, 105.61f);
		}
		else
		{
			this.m_ScorllList.transform.localPosition = new Vector3(0f, -1.84f, -0.1f);
			this.m_ScorllList.viewableArea = new Vector2(110f, 120.2f);
		}
		// Loaded once and reused as the template for every single-item row.
		GameObject original = Resources.Load("UI/PopupPanel/PopupCashV3Item") as GameObject;
		this.m_realitems.Clear();
		int iRow = 0;
		for (int i = 0; i < InappShopInfo.InstanceList.Count; i++)
		{
			InappShopInfo inappShopInfo = InappShopInfo.InstanceList[i];
			int iItemID = Convert.ToInt32(inappShopInfo.ItemID);
			if (iItemID >= 201)
			{
				if (inappShopInfo.Order == 0)
				{
					IUIListObject iUIListObject = this.m_ScorllList.CreateItem(original);
					iUIListObject.gameObject.name = iRow + "_PopupCashV3Item";
					PopupCashV3Item component = iUIListObject.gameObject.GetComponent<PopupCashV3Item>();
					component.SetInappShopInfo(inappShopInfo, new PopupCashV3Item.DelegatePurchase(this.OnPurchase));
					PopupCashV3Camera.PopupInAppCashScorllItem popupInAppCashScorllItem = new PopupCashV3Camera.PopupInAppCashScorllItem();
					popupInAppCashScorllItem.m_gameObj = iUIListObject.gameObject;
					popupInAppCashScorllItem.m_fOldY = iUIListObject.gameObject.transform.position.y;
					this.m_realitems.Add(popupInAppCashScorllItem);
					if (Localization.IsKO)
					{
						if (iRow > 2)
						{
							popupInAppCashScorllItem.m_gameObj.SetActive(false);
						}
					}
					else if (iRow > 3)
					{
						popupInAppCashScorllItem.m_gameObj.SetActive(false);
					}
					iRow++;
				}
			}
		}
		// If the group prefab is missing, LoadSlot returns here, after the single rows, without
		// the final DelegateListMove and without the Lebi label update.
		original = Resources.Load("UI/PopupPanel/PopupCashV3ItemGroup") as GameObject;
		if (original == null)
		{
			if (D.L)
			{
				Debug.LogError("obj == null");
			}
			return;
		}
		bool bLastMarked = false;
		int j = 0;
		// Each outer pass scans forward from j for up to two qualifying entries. After taking the
		// second one, the inner loop moves j past it before breaking, so the next pass resumes
		// right after it. In Lebi mode, item 207 is skipped. Example: with ten entries and
		// qualifying ones at 3, 5 and 8, the first row is (3, 5) and j stops at 6. The second row
		// is (8, null), and j reaches 10, so that row is marked last.
		while (j < InappShopInfo.InstanceList.Count)
		{
			InappShopInfo firstInfo = null;
			InappShopInfo secondInfo = null;
			while (j < InappShopInfo.InstanceList.Count)
			{
				int iItemID = Convert.ToInt32(InappShopInfo.InstanceList[j].ItemID);
				if (iItemID >= 201)
				{
					if (!InAppCallBack.IsLebi || iItemID != 207)
					{
						if (InappShopInfo.InstanceList[j].Order != 0)
						{
							if (firstInfo == null)
							{
								firstInfo = InappShopInfo.InstanceList[j];
							}
							else
							{
								if (secondInfo == null)
								{
									secondInfo = InappShopInfo.InstanceList[j];
									j++;
									break;
								}
							}
						}
					}
				}
				j++;
			}
			// A row is created on every outer pass, even when the scan found no qualifying entry;
			// in that case both entries are null.
			IUIListObject iUIListObject2 = this.m_ScorllList.CreateItem(original);
			iUIListObject2.gameObject.name = iRow + "_PopupCashV3ItemGroup";
			PopupCashV3ItemGroup itemGroup = iUIListObject2.gameObject.GetComponent<PopupCashV3ItemGroup>();
			// bLastMarked is set when the list ran out without a second entry, so that row is passed
			// as the last one; a row with a second entry that ends exactly at the list end leaves
			// bLastMarked false.
			if (secondInfo == null && j == InappShopInfo.InstanceList.Count)
			{
				bLastMarked = true;
			}
			itemGroup.SetCashShopInfo(firstInfo, secondInfo, new PopupInAppCashItem.DelegatePurchase(this.OnPurchase), bLastMarked);
			PopupCashV3Camera.PopupInAppCashScorllItem popupInAppCashScorllItem2 = new PopupCashV3Camera.PopupInAppCashScorllItem();
			popupInAppCashScorllItem2.m_gameObj = iUIListObject2.gameObject;
			popupInAppCashScorllItem2.m_fOldY = iUIListObject2.gameObject.transform.position.y;
			this.m_realitems.Add(popupInAppCashScorllItem2);
			if (Localization.IsKO)
			{
				if (iRow > 2)
				{
					popupInAppCashScorllItem2.m_gameObj.SetActive(false);
				}
			}
			else if (iRow > 3)
			{
				popupInAppCashScorllItem2.m_gameObj.SetActive(false);
			}
			iRow++;
		}
		// When the last group row held a pair, a trailing group with no entries is added as the
		// last-marked row and kept inactive.
		if (!bLastMarked)
		{
			IUIListObject iUIListObject3 = this.m_ScorllList.CreateItem(original);
			iUIListObject3.gameObject.name = iRow + "_PopupCashV3ItemGroup";
			PopupCashV3ItemGroup emptyGroup = iUIListObject3.gameObject.GetComponent<PopupCashV3ItemGroup>();
			emptyGroup.SetCashShopInfo(null, null, new PopupInAppCashItem.DelegatePurchase(this.OnPurchase), true);
			PopupCashV3Camera.PopupInAppCashScorllItem popupInAppCashScorllItem3 = new PopupCashV3Camera.PopupInAppCashScorllItem();
			popupInAppCashScorllItem3.m_gameObj = iUIListObject3.gameObject;
			popupInAppCashScorllItem3.m_fOldY = iUIListObject3.gameObject.transform.position.y;
			this.m_realitems.Add(popupInAppCashScorllItem3);
			popupInAppCashScorllItem3.m_gameObj.SetActive(false);
			iRow++;
		}
		this.m_btnCheckBox.gameObject.SetActive(false);
		// Runs the culling once, so m_showitems and each m_fOldY reflect the starting layout
		// before any scroll.
		this.DelegateListMove();
		if (InAppCallBack.IsLebi)
		{
			this.UpdateCurLebi();
		}
		else
		{
			UnityUtil.SetLayerRecursively(this.m_textLebi.transform, UnityLayer.Hide);
		}
	}

	/// <summary>
	/// Asks the plugin for the current hub user's balance. Without an in-app plugin the balance
	/// stays 0 and the label shows 0; a negative value from the plugin hides the label.
	/// </summary>
	public void UpdateCurLebi()
	{
		int iBalance = 0;
		if (PluginManager.Instance.InAppPlugIn)
		{
			iBalance = PluginManager.Instance.InAppPlugIn.iapRequestBalance(UserInfo.HubUID.ToString());
		}
		if (iBalance >= 0)
		{
			UnityUtil.SetLayerRecursively(this.m_textLebi.transform, UnityLayer.Show_NoInput);
			this.m_textLebi.LocalizedText = Localization.Get("#S7_Lebi", new object[0]) + " " + iBalance;
		}
		else
		{
			UnityUtil.SetLayerRecursively(this.m_textLebi.transform, UnityLayer.Hide);
		}
	}

	/// <summary>
	/// Hides the plugin's loading indicator, then shows the popup after 0.1 seconds.
	/// </summary>
	private void DelegateBannerLoadComplete()
	{
		PluginManager.Instance.HideLoading();
		base.StartCoroutine(this.ShowAfter(0.1f));
	}

	public void Show(float delay)
	{
		base.StartCoroutine(this.ShowAfter(delay));
	}

	/// <summary>
	/// Same steps as ShowAfter, but immediate and without the pop-up sound.
	/// </summary>
	public void ShowForce()
	{
		PopupCameraManager.Push(this, base.GetType().ToString());
		UnityUtil.SetRenderCamera(this);
		this.m_ScorllList.renderCamera = this.GetCamera();
		this.m_aniBlack.Show(true);
		this.m_panel.BringIn();
	}

	/// <summary>
	/// Immediate version of HideAfter: it uses DestroyImmediate and leaves m_PopupInAppCash and
	/// m_bShow as they are.
	/// </summary>
	public void HideForce()
	{
		PopupCameraManager.Pop(this);
		this.m_panel.Dismiss();
		this.m_aniBlack.Show(false);
		if (this.m_delegateClose != null)
		{
			this.m_delegateClose();
		}
		UnityEngine.Object.DestroyImmediate(base.gameObject);
	}

	public void Hide()
	{
		base.StartCoroutine(this.HideAfter());
	}

	/// <summary>
	/// After the delay, the popup becomes the active one in PopupCameraManager, and the scroll list
	/// gets this popup's camera before the dimming fade and panel slide-in start.
	/// </summary>
	private IEnumerator ShowAfter(float delay)
	{
		yield return new WaitForSeconds(delay);
		PopupCameraManager.Push(this, base.GetType().ToString());
		UnityUtil.SetRenderCamera(this);
		this.m_ScorllList.renderCamera = this.GetCamera();
		this.m_aniBlack.Show(true);
		this.m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		yield break;
	}

	/// <summary>
	/// Waits one frame, then pops, dismisses and destroys the popup. Clearing m_PopupInAppCash and
	/// m_bShow lets Instantiate and Show start over. Object.Destroy takes effect at the end of the
	/// frame, so the lines after it still run.
	/// </summary>
	private IEnumerator HideAfter()
	{
		yield return null;
		PopupCameraManager.Pop(this);
		this.m_panel.Dismiss();
		this.m_aniBlack.Show(false);
		if (this.m_delegateClose != null)
		{
			this.m_delegateClose();
		}
		UnityEngine.Object.Destroy(base.gameObject);
		PopupCashV3Camera.m_PopupInAppCash = null;
		this.m_bShow = false;
		yield break;
	}

	/// <summary>
	/// Returns the cached instance if there is one. Otherwise it loads and instantiates the prefab
	/// and caches its component. Returns null if the resource is missing or lacks the component; in
	/// that second case the new object is destroyed.
	/// </summary>
	public static PopupCashV3Camera Instantiate()
	{
		if (PopupCashV3Camera.m_PopupInAppCash == null)
		{
			UnityEngine.Object @object = Resources.Load("UI/PopupPanel/PopupCashV3Camera");
			if (null == @object)
			{
				if (D.L)
				{
					Debug.LogError("Resources.Load(PopupCashV3Camera) fail");
				}
				return null;
			}
			GameObject popupObject = UnityEngine.Object.Instantiate(@object) as GameObject;
			PopupCashV3Camera.m_PopupInAppCash = popupObject.GetComponent<PopupCashV3Camera>();
			if (null == PopupCashV3Camera.m_PopupInAppCash)
			{
				if (D.L)
				{
					Debug.LogError("Resources.Load(PopupCashV3Camera) -> GetComponent<PopupCashV3Camera>() fail");
				}
				UnityEngine.Object.Destroy(popupObject);
				return null;
			}
		}
		return PopupCashV3Camera.m_PopupInAppCash;
	}

	public void SetBlockDeviceInput(bool inputBlock)
	{
		this.m_bBlockDeviceInput = inputBlock;
	}

	/// <summary>
	/// Row callback. A tap outside the scroll list's input area on this camera is ignored. Product
	/// ID 10000 opens the offer wall instead of a purchase. Otherwise, if payments are allowed, the
	/// ID is looked up as a string and stored in m_data, which Request and the later store
	/// callbacks read.
	/// </summary>
	public void OnPurchase(int iProductID)
	{
		if (!UnityUtil.CheckInputArea(this.GetCamera(), this.m_ScorllList))
		{
			if (D.L)
			{
				Debug.Log("Outside input. Skip OnPurchase()");
			}
			return;
		}
		if (D.L)
		{
			Debug.LogError("iProductID = " + iProductID);
		}
		if (iProductID == 10000)
		{
			PluginManager.Instance.OfferWall.show();
		}
		else
		{
			if (!PluginManager.CanMakePayment)
			{
				PopupCamera.ShowBlockPayment();
				return;
			}
			this.m_data = InappShopInfo.GetInappShopInfo(iProductID.ToString());
			this.Request();
		}
	}

	/// <summary>
	/// On a device, it registers the three buy callbacks and asks the server for a purchase_ready
	/// check. Only if that succeeds does it start the store purchase, lock input and show loading;
	/// the callbacks release both. The order key is the store product ID followed by the current
	/// tick count, so it varies from one request to the next. In the editor it skips the store and
	/// sends the purchase-end request directly, with a fixed editor transaction ID and market ID.
	/// </summary>
	private void Request()
	{
		if (this.m_data == null)
		{
			return;
		}
		string realPriceText = this.GetRealPriceText();
		if (D.L)
		{
			Debug.Log("inapp source : " + PluginManager.GetInAppProductID(this.m_data.ItemID));
		}
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		if (!Application.isEditor)
		{
			string inAppProductID = PluginManager.GetInAppProductID(this.m_data.ItemID);
			string data = inAppProductID + ".orderkey" + DateTime.Now.Ticks;
			if (D.L)
			{
				Debug.Log(string.Concat(new object[]
				{
					"HUB UID befor buy: ",
					UserInfo.HubUID,
					" userUid :",
					UserInfo.UserUID
				}));
			}
			string hub_uid = UserInfo.HubUID.ToString();
			if (D.L)
			{
				Debug.Log(string.Concat(new string[]
				{
					"InAppPlugin.iapBuyItem: data_id=",
					this.m_data.ItemID,
					", source=",
					inAppProductID,
					", key=",
					data,
					", hub_uid=",
					hub_uid
				}));
			}
			// The callbacks are registered before the server check, so they are already in place
			// when iapBuyItem is called.
			PluginManager.Instance.InAppCB.SetBuySuccessDelegate(new InAppCallBack.DelegateBuySuccess(this.PluginInApp_EndBuySuccess));
			PluginManager.Instance.InAppCB.SetBuyFailedDelegate(new InAppCallBack.DelegateBuyFailed(this.PluginInApp_EndBuyFailed));
			PluginManager.Instance.InAppCB.SetBuyCancelDelegate(new InAppCallBack.DelegateBuyCancel(this.PluginInApp_EndBuyCancel));
			FishingReqCheck fishingReqCheck = new FishingReqCheck();
			fishingReqCheck.m_strAction = "purchase_ready";
			PhpManager.Instance.SendRequest(fishingReqCheck, delegate (FishingResCheck res)
			{
				if (res.IsReturnFail)
				{
					PopupCamera.ShowProtocolErrorMsg(res);
				}
				else
				{
					PluginManager.Instance.InAppPlugIn.iapBuyItem(inAppProductID, 1, hub_uid, data);
					UIManager.SafeLockInput();
					PluginManager.Instance.ShowLoading();
				}
			});
		}
		else
		{
			FishingReqPurchaseEnd3 fishingReqPurchaseEnd = new FishingReqPurchaseEnd3();
			fishingReqPurchaseEnd.m_strItemID = this.m_data.ItemID;
			fishingReqPurchaseEnd.m_strPrice = realPriceText;
			fishingReqPurchaseEnd.m_strProductID = PluginManager.GetInAppProductID(this.m_data.ItemID);
			fishingReqPurchaseEnd.m_strTransactionID = "editor";
			fishingReqPurchaseEnd.m_strMarketID = "ED";
			PhpManager.Instance.SendRequest(fishingReqPurchaseEnd, new FishingReqPurchaseEnd3.ResFunc(this.Delegate_ResPurchaseEnd));
		}
	}

	/// <summary>
	/// On failure it shows the #BuyWaitFail error and leaves the popup open. On success it parses
	/// PriceEN after dropping the first character and any dollar signs, so "$0.99" gives 0.99. It
	/// then finishes the store transaction if a plugin exists and closes the popup through
	/// OnBuyEnd.
	/// </summary>
	private void Delegate_ResPurchaseEnd(FishingResPurchaseEnd3 res)
	{
		if (res.IsReturnFail)
		{
			PopupCamera.ShowProtocolErrorMsg(res, "#BuyWaitFail");
		}
		else
		{
			string strPrice = this.m_data.PriceEN;
			if (strPrice.Length > 0)
			{
				strPrice = strPrice.Substring(1);
			}
			string s = strPrice;
			s = s.Replace("$", string.Empty);
			double amount = double.Parse(s);
			if (PluginManager.Instance.InAppPlugIn != null)
			{
				PluginManager.Instance.InAppPlugIn.iapBuyFinish();
			}
			this.OnBuyEnd();
			bool isGuest = Hub2Manager.Instance.IsGuest;
			bool bRecommended = UserInfo.GetFirstEnter("rec_hub_by_inapp") != null;
			bool bShowRecommend = isGuest && !bRecommended;
		}
	}

	/// <summary>
	/// Store success: releases the input lock and loading indicator, then reports the purchase to
	/// the server. The price and title come from the store item when it is found; otherwise the
	/// table price and an empty title are used. On Google, receipt data comes from fixed positions
	/// in args: index 12 for Lebi billing, 35 and 36 for receipt and signature. After a successful
	/// server reply, payment tracking is sent, and any exception it throws is caught and ignored.
	/// </summary>
	private void PluginInApp_EndBuySuccess(string product_id, string[] args)
	{
		UIManager.SafeUnlockInput();
		PluginManager.Instance.HideLoading();
		string strArgs = string.Empty;
		// Builds a log string such as "0=a, 1=b, " that skips null entries; it is only used for
		// logging.
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] != null)
			{
				strArgs = string.Concat(new object[]
				{
					strArgs,
					string.Empty,
					i,
					"=",
					args[i],
					", "
				});
			}
		}
		if (D.L)
		{
			Debug.Log("PluginInApp_EndBuySuccess:" + strArgs);
		}
		ItemList itemList = PluginManager.FindInAppItem(this.m_data.ItemID);
		if (D.L && itemList != null)
		{
			Debug.Log("inappv2: pid=" + itemList.productID);
		}
		if (D.L && itemList != null)
		{
			Debug.Log("inappv2: fms=" + itemList.formattedString);
		}
		if (D.L && itemList != null)
		{
			Debug.Log("inappv2: tit=" + itemList.localizedTitle);
		}
		if (D.L && itemList != null)
		{
			Debug.Log("inappv2: dsc=" + itemList.localizedDescription);
		}
		FishingReqPurchaseEnd3 fishingReqPurchaseEnd = new FishingReqPurchaseEnd3();
		fishingReqPurchaseEnd.m_strItemID = this.m_data.ItemID;
		fishingReqPurchaseEnd.m_strPrice = itemList != null ? itemList.formattedString : this.GetRealPriceText();
		fishingReqPurchaseEnd.m_strProductID = product_id;
		fishingReqPurchaseEnd.m_strTitle = itemList != null ? itemList.localizedTitle : string.Empty;
		if (PluginCommonSetting.IsGoogle)
		{
			if (InAppCallBack.IsLebi)
			{
				fishingReqPurchaseEnd.m_strLeviBilling = args[12];
				fishingReqPurchaseEnd.m_strMarketID = "LB";
			}
			else
			{
				fishingReqPurchaseEnd.m_strGoogleReceipt = args[35];
				fishingReqPurchaseEnd.m_strGoogleSignature = args[36];
				fishingReqPurchaseEnd.m_strMarketID = "GO";
			}
		}
		else if (D.L)
		{
			Debug.LogError("PluginInApp_EndBuySuccess: unknown store=" + Store.Google);
		}
		PhpManager.Instance.SendRequest(fishingReqPurchaseEnd, delegate (FishingResPurchaseEnd3 res)
		{
			this.Delegate_ResPurchaseEnd(res);
			if (!res.IsReturnFail)
			{
				try
				{
					double inAppUSDPrice = PluginManager.GetInAppUSDPrice(product_id);
					Partytrack.sendPayment(itemList.localizedTitle, 1, "USD", inAppUSDPrice);
					if (PluginCommonSetting.IsGoogle)
					{
						PluginManager.Instance.MATSendPayment(itemList.localizedTitle, 1, "USD", inAppUSDPrice, res.m_strTransactionID);
					}
				}
				catch (Exception)
				{
				}
			}
		});
	}

	/// <summary>
	/// Defers to a coroutine, so the failure message appears only after loading has been cleared.
	/// </summary>
	private void PluginInApp_EndBuyFailed()
	{
		if (D.L)
		{
			Debug.LogError("PluginInApp_EndBuyFailed");
		}
		base.StartCoroutine(this.PluginInApp_EndBuyFailedAfter("#BuyWaitFail"));
	}

	/// <summary>
	/// A cancel only releases the input lock and loading indicator; no message is shown and the
	/// popup stays open.
	/// </summary>
	private void PluginInApp_EndBuyCancel()
	{
		if (D.L)
		{
			Debug.LogWarning("PluginInApp_EndBuyCancel");
		}
		UIManager.SafeUnlockInput();
		PluginManager.Instance.HideLoading();
	}

	/// <summary>
	/// Waits 0.5 seconds, releases the input lock and loading indicator, then waits another 0.5
	/// seconds before showing the failure message popup.
	/// </summary>
	private IEnumerator PluginInApp_EndBuyFailedAfter(string text)
	{
		if (D.L)
		{
			Debug.Log("PluginInApp_EndBuyFailedAfter 1");
		}
		yield return new WaitForSeconds(0.5f);
		if (D.L)
		{
			Debug.Log("PluginInApp_EndBuyFailedAfter 2");
		}
		UIManager.SafeUnlockInput();
		PluginManager.Instance.HideLoading();
		yield return new WaitForSeconds(0.5f);
		PopupCamera.InstantiateSimple(text);
		if (D.L)
		{
			Debug.Log("PluginInApp_EndBuyFailedAfter 3");
		}
		yield break;
	}

	/// <summary>
	/// Refreshes the Lebi balance label, or hides it outside Lebi mode, then closes the popup.
	/// </summary>
	private void OnBuyEnd()
	{
		if (InAppCallBack.IsLebi)
		{
			this.UpdateCurLebi();
		}
		else
		{
			UnityUtil.SetLayerRecursively(this.m_textLebi.transform, UnityLayer.Hide);
		}
		this.Hide();
	}

	/// <summary>
	/// Plays the press sound and asks the plugin to show its cancellation terms.
	/// </summary>
	private void OnTerms()
	{
		if (D.L)
		{
			Debug.Log("OnTerms");
		}
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		PluginManager.Instance.ShowTermsCancel();
	}

	/// <summary>
	/// Toggles m_bCheck and shows or hides the tick image. It records today's date under the
	/// PopupCashV3Camera event key when checked, or an empty string when unchecked, and saves at
	/// once.
	/// </summary>
	private void OnCheckBox()
	{
		this.m_bCheck = !this.m_bCheck;
		if (this.m_bCheck)
		{
			UnityUtil.SetLayerRecursively(this.m_imgCheck, UnityLayer.Show_NoInput);
		}
		else
		{
			UnityUtil.SetLayerRecursively(this.m_imgCheck, UnityLayer.Hide);
		}
		if (this.m_bCheck)
		{
			UserInfo.Instance.AppendEvent("PopupCashV3Camera", DateTime.Today.ToString());
		}
		else
		{
			UserInfo.Instance.AppendEvent("PopupCashV3Camera", string.Empty);
		}
		UserInfo.SaveNow();
	}

	/// <summary>
	/// Pairs a list row with the world Y seen at the last DelegateListMove; LoadSlot replaces the
	/// -9999 default with the row's actual Y.
	/// </summary>
	public class PopupInAppCashScorllItem
	{
		public GameObject m_gameObj;

		public float m_fOldY = -9999f;
	}
}
