/*
 * Shows a popup offering two limited packages side by side and runs the purchase flow for
 * whichever one the player taps. The static Instantiate loads the prefab and calls Init, which
 * builds the two item views; Show then fills them, pushes the popup onto the camera and top-bar
 * stacks, and fades it in once its background image has loaded. A tap reaches OnPurchase, which
 * asks the server whether the package can still be bought, then RequestBuyItem, which starts the
 * store purchase and waits for the plugin callbacks registered on InAppCallBack. Completed
 * purchases end in PurchaseCompleteAfter, which records the bought side in
 * PackageStoreData.m_iVisible, while the ITopbar setters animate the energy, gold and cash
 * counters.
 */
using System;
using UnityEngine;

public class PopupLimitPackageCamera : MonoBehaviour, ITopbar, IPopupCamera
{
    public delegate void DelegateBuyEnd();

    public delegate void DelegateCheckBox(PopupLimitPackageCamera popup, bool isCheck);

    public delegate void DelegateCommand(bool bYes);

    public delegate void DelegateHide();

    public Camera m_camera;

	public UIPanel m_panel;

	public SpriteRoot m_imgBlack;

	public SpriteText m_textEnergy;

	public SpriteText m_textGold;

	public SpriteText m_textCash;

	public SpriteText[] m_arrNoticeText;

	public SpriteText m_textLastLebi;

	public UIButton m_btnOK;

	public UIButton m_btnCheckBox;

	public SpriteRoot m_imgCheck;

    public Transform m_tmEnergy;

    public Transform m_tmGold;

    public Transform m_tmCash;

    public Transform m_tmBG;

	/// <summary>
	/// Whether the check image is shown; Init sets it from the stored first-enter date and
	/// OnCheckBox toggles it.
	/// </summary>
	private bool m_bCheck;

    /// <summary>
    /// Invoked by Delegate_ResPurchaseEnd after a successful purchase result, only when it is not
    /// null.
    /// </summary>
    public PopupLimitPackageCamera.DelegateBuyEnd m_delBuyEnd;

    /// <summary>
    /// The delegate fields start as empty delegates, so HideAfter can call m_delHide without a null
    /// check.
    /// </summary>
    public PopupLimitPackageCamera.DelegateCheckBox m_delegateCheckBox = delegate(PopupLimitPackageCamera a, bool b)
	{
	};

    public PopupLimitPackageCamera.DelegateCommand m_delegateCommand = delegate(bool a)
	{
	};

    /// <summary>
    /// The package last passed to OnPurchase; the server and store callbacks read it later, so it
    /// must stay set until those callbacks run.
    /// </summary>
    private PackageStoreInfo m_PackageStoreInfo;

    public PopupLimitPackageCamera.DelegateCommand m_delCommand = delegate(bool a)
	{
	};

	public PopupLimitPackageCamera.DelegateHide m_delHide = delegate()
	{
	};

	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

    private GameObject[] m_btnToolTips = new GameObject[3];

    /// <summary>
    /// Set by the image-load callback in ShowAfter, which polls it to know when the background is
    /// in place.
    /// </summary>
    private SimpleImage m_imgDownLoad;

    public Transform m_tmItemLeft;

    public Transform m_tmItemRight;

    public GameObject m_BodyBack;

    public GameObject m_Terms;

    public GameObject m_Tail;

    public SpriteText m_textTermsDesc;

    public SpriteText m_textTermsBtn;

    /// <summary>
    /// Filled by Init: index 0 is the view under m_tmItemLeft and index 1 the view under
    /// m_tmItemRight, when both loads succeed.
    /// </summary>
    private System.Collections.Generic.List<PopupLimitPackageItem> m_LimitStoreItem = new System.Collections.Generic.List<PopupLimitPackageItem>();

    private TopbarUIType m_eTopbarUIType = TopbarUIType.None;

	public Camera GetCamera()
	{
		return this.m_camera;
	}

	public void OnEscape()
	{
		this.OnClose();
	}

	/// <summary>
	/// Drives the black backdrop from the fade value v, scaled by 0.5 so a fully shown backdrop is
	/// half transparent; the object is enabled and resized to 1.1 times full size at the start of
	/// showing, and disabled once hiding ends.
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

	/// <summary>
	/// Awake prepares button hooks and the fade animation, starting it hidden so the backdrop does
	/// not flash before Show.
	/// </summary>
	private void Awake()
	{
		UnityUtil.CheckRenderCamera(this, base.GetComponent<Camera>());
		UnityUtil.SetButtonScript(this);
		this.m_aniBlack = new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(this.DelegateAniBlack));
		this.m_aniBlack.HideJust();
	}

    private void Start()
    {
        // When Localization.IsKO, the terms block is shown and the body is stretched to 1.1 height
        // with the tail moved from -67.2 down to -82 to make room for it.
        if (Localization.IsKO)
        {
            this.m_Terms.SetActive(true);
            this.m_BodyBack.transform.localScale = new Vector3(1f, 1.1f, 1f);
            this.m_Tail.transform.localPosition = new Vector3(0f, -82f, -2f);
            OfferCancelManager.InitStyle(this.m_Terms, this.m_textTermsDesc, this.m_textTermsBtn);
        }
        else
        {
            this.m_Terms.SetActive(false);
            this.m_BodyBack.transform.localScale = new Vector3(1f, 1f, 1f);
            this.m_Tail.transform.localPosition = new Vector3(0f, -67.2f, -2f);
        }
    }

	/// <summary>
	/// Writes the energy as current/full and gold and cash with thousands separators, then shrinks
	/// each label so the text stays on one line.
	/// </summary>
	private void SetTopbarValue()
	{
		this.m_textEnergy.Text = string.Format("{0}/{1}", UserInfo.Data.m_iEnergy, UserInfo.FullEnergy);
		this.m_textGold.Text = string.Format("{0:n0}", UserInfo.Data.m_iGold);
		this.m_textCash.Text = string.Format("{0:n0}", UserInfo.Data.m_iCash);
        Localization.ResizeToSinglelineText(this.m_textEnergy, this.m_textEnergy.Text);
        Localization.ResizeToSinglelineText(this.m_textGold, this.m_textGold.Text);
        Localization.ResizeToSinglelineText(this.m_textCash, this.m_textCash.Text);
	}

	/// <summary>
	/// Refreshes the top bar, shows the balance line only when InAppCallBack.IsLebi, and sets the
	/// button texts; it always returns 0.
	/// </summary>
	private int Refresh()
	{
        this.SetTopbarValue();
		if (InAppCallBack.IsLebi)
		{
			this.UpdateCurLebi();
		}
		else
		{
            UnityUtil.SetLayerRecursively(this.m_textLastLebi.transform, UnityLayer.Hide);
		}
		this.m_btnCheckBox.spriteText.LocalizedText = "#FirstScene_NotLookBack";
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		this.m_btnOK.spriteText.Text = Localization.Get("#ButtonOK");
		return 0;
	}

	private void Update()
	{
		this.m_aniBlack.Update();
	}

	/// <summary>
	/// Runs once from Instantiate, before Show, because Show fills the item views this method
	/// creates.
	/// </summary>
	private void Init()
	{
		UnityUtil.SetButtonScript(this);
		this.m_aniBlack = new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(this.DelegateAniBlack));
		this.m_aniBlack.HideJust();
		// The check starts set only when the stored date is today or later: a date of today gives
		// 0 days and sets it, yesterday gives 1 day and clears it; an empty or missing entry
		// leaves it cleared, and a string Convert.ToDateTime cannot parse throws out of Init.
		string firstEnter = UserInfo.GetFirstEnter("PopupLimitPackageCamera");
		this.m_bCheck = false;
		if (firstEnter != null && firstEnter != string.Empty)
		{
			DateTime d = Convert.ToDateTime(firstEnter);
			TimeSpan ts = DateTime.Today.Subtract(d);
			this.m_bCheck = ((double)ts.TotalDays <= 0.0);
		}
		if (this.m_bCheck)
		{
			UnityUtil.SetLayerRecursively(this.m_imgCheck, UnityLayer.Show_NoInput);
		}
		else
		{
			UnityUtil.SetLayerRecursively(this.m_imgCheck, UnityLayer.Hide);
		}
        PopupLimitPackageItem item = this.LoadItemUI(this.m_tmItemLeft);
        if (item != null)
        {
            this.m_LimitStoreItem.Add(item);
        }
        item = this.LoadItemUI(this.m_tmItemRight);
        if (item != null)
        {
            this.m_LimitStoreItem.Add(item);
        }
    }

    /// <summary>
    /// Loads and parents one item prefab at the origin of tmParent; returns null if the load or the
    /// instantiate fails, in which case Init skips adding it and the list holds fewer than two
    /// views.
    /// </summary>
    private PopupLimitPackageItem LoadItemUI(Transform tmParent)
    {
        UnityEngine.Object @object = Resources.Load("UI/PopupPanel/PopupLimitPackageItem");
        if (UnityUtil.IsNull("Load error. PopupLimitPackageItem", new object[]
        {
            @object
        }))
        {
            return null;
        }
        GameObject gameObject = UnityEngine.Object.Instantiate(@object) as GameObject;
        if (UnityUtil.IsNull("Instantiate error. PopupLimitPackageItem", new object[]
        {
            gameObject
        }))
        {
            return null;
        }
        gameObject.transform.parent = tmParent;
        gameObject.transform.localPosition = Vector3.zero;
        return gameObject.GetComponent<PopupLimitPackageItem>();
    }

    public void Show(PackageStoreInfo packageStoreInfo, PackageStoreInfo packageStoreInfo2)
    {
        // Both packages are required; with either one null the popup is not pushed or shown.
        if (packageStoreInfo == null || packageStoreInfo2 == null)
        {
            return;
        }
        PopupCameraManager.Push(this, base.GetType().ToString());

        PackageStoreInfo leftStoreInfo;
        PackageStoreInfo rightStoreInfo;
        // An odd index always goes to the left slot and an even one to the right, whatever the
        // argument order: indexes 3 and 4 put 3 left, and 4 passed first with 5 puts 5 left.
        // PurchaseCompleteAfter and OnPurchase rely on this same parity to pick the view.
        if (packageStoreInfo.m_iIndex % 2 == 0)
        {
            leftStoreInfo = packageStoreInfo2;
            rightStoreInfo = packageStoreInfo;
        }
        else
        {
            leftStoreInfo = packageStoreInfo;
            rightStoreInfo = packageStoreInfo2;
        }

        if (this.m_LimitStoreItem != null)
        {
            // The count checks keep Show working when Init loaded only one item view.
            if (this.m_LimitStoreItem.Count >= 1)
            {
                this.m_LimitStoreItem[0].SetData(0, leftStoreInfo, new PopupLimitPackageItem.DelegateBuy(OnPurchase));
            }
            if (this.m_LimitStoreItem.Count >= 2)
            {
                this.m_LimitStoreItem[1].SetData(1, rightStoreInfo, new PopupLimitPackageItem.DelegateBuy(OnPurchase));
            }
        }
        string notice = "#PackageStore_Notice";
        foreach (SpriteText noticetext in this.m_arrNoticeText)
        {
            noticetext.LocalizedText = notice;
        }

        this.Refresh();
        // The panel only appears after ShowAfter's image load, so the top bar is pushed now while
        // the fade-in is still pending.
        base.StartCoroutine(this.ShowAfter());
        GParticleCamera.PushTopbar(this);
    }

	/// <summary>
	/// Pops the popup from the top-bar and camera stacks first, then lets HideAfter dismiss and
	/// destroy it on a later frame.
	/// </summary>
	public void Hide()
	{
		GParticleCamera.PopTopbar(this);
		PopupCameraManager.Pop(this);
		base.StartCoroutine(this.HideAfter());
	}

	private System.Collections.IEnumerator ShowAfter()
	{
        NpcImageLoader.LoadNpcImage(new NpcImageLoader.NpcLoaderArgument
        {
            fname = "limited_starter_package.jpg"
        }, delegate (SimpleImage simg)
        {
            simg.transform.parent = this.m_tmBG;
            simg.transform.localPosition = new Vector3(0f, 0f, -1f);
            simg.transform.localScale = new Vector3(36f, 36f, 1f);
            this.m_imgDownLoad = simg;
        });
        // The panel is brought in only after the image callback has run and set m_imgDownLoad,
        // then one further frame passes before the fade starts.
        while (this.m_imgDownLoad == null)
        {
            yield return null;
        }
        yield return null;
        this.m_aniBlack.Show(true);
        this.m_panel.BringIn();
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
        yield break;
	}

	private System.Collections.IEnumerator HideAfter()
	{
		// Waiting one frame before Dismiss and Destroy lets the stack pops made in Hide take
		// effect first; m_delHide runs before the object is destroyed.
		yield return null;
		this.m_panel.Dismiss();
		this.m_aniBlack.Show(false);
		this.m_delHide();
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}

	private void OnYes()
	{
		this.OnClose();
	}

	private void OnClose()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);
		this.Hide();
	}

	private void OnPurchase(PackageStoreInfo info)
	{
		this.m_PackageStoreInfo = info;
		// Payment must be allowed on the device; otherwise a block message is shown and no server
		// request is made.
		if (!PluginManager.CanMakePayment)
		{
			PopupCamera.ShowBlockPayment();
			return;
		}
		if (D.L)
		{
			Debug.Log("PopupLimitPackageCamera.OnYes");
		}
		if (this.m_PackageStoreInfo == null)
		{
			if (D.L)
			{
				Debug.LogError("OnYes  >>> m_PackageStoreInfo == null");
			}
		}
		else
		{
			// Asks the server how many of this package remain today; a positive count continues to
			// the store purchase, while zero marks the package as sold.
			FishingReqDailyPackage fishingReqDailyPackage = new FishingReqDailyPackage();
			fishingReqDailyPackage.m_strProductID = this.m_PackageStoreInfo.m_strID;
            PhpManager.Instance.SendRequest(fishingReqDailyPackage, delegate (FishingResDailyPackage res)
            {
                if (res.IsReturnFail)
                {
                    PopupCamera.ShowProtocolErrorMsg(res);
                }
                else if (res.m_iDailyStoreLeftCount > 0)
                {
                    this.RequestBuyItem();
                }
                else
                {
                    // m_iVisible works as two flags: 1 marks the left (odd-index) package as
                    // bought, 2 the right one, and 3 both; the current side's flag is added while
                    // the other is kept, so 2 becomes 3 here.
                    if (this.m_PackageStoreInfo.m_iIndex % 2 != 0)
                    {
                        if (PackageStoreData.m_iVisible == 0)
                        {
                            PackageStoreData.m_iVisible = 1;
                        }
                        else if (PackageStoreData.m_iVisible == 2)
                        {
                            PackageStoreData.m_iVisible = 3;
                        }
                        this.m_LimitStoreItem[0].SetSoldUI();
                    }
                    else
                    {
                        if (PackageStoreData.m_iVisible == 0)
                        {
                            PackageStoreData.m_iVisible = 2;
                        }
                        else if (PackageStoreData.m_iVisible == 1)
                        {
                            PackageStoreData.m_iVisible = 3;
                        }
                        this.m_LimitStoreItem[1].SetSoldUI();
                    }
                    PopupCamera.InstantiateSimple("#DailyStore_Close");
                }
            });
        }
	}

	private void OnCheckBox()
	{
		// Toggles the check state, shows or hides the check image to match, and reports the new
		// state to m_delegateCheckBox.
		this.m_bCheck = !this.m_bCheck;
		if (this.m_bCheck)
		{
			UnityUtil.SetLayerRecursively(this.m_imgCheck, UnityLayer.Show_NoInput);
		}
		else
		{
			UnityUtil.SetLayerRecursively(this.m_imgCheck, UnityLayer.Hide);
		}
		if (this.m_delegateCheckBox != null)
		{
			this.m_delegateCheckBox(this, this.m_bCheck);
		}
	}

	private void RequestBuyItem()
	{
		if (this.m_PackageStoreInfo == null)
		{
			if (D.L)
			{
				Debug.LogError("RequestBuyItem  >>> m_PackageStoreInfo == null");
			}
		}
		else
		{
			if (D.L)
			{
				Debug.Log("inapp source : " + PluginManager.GetInAppProductID(this.m_PackageStoreInfo.m_strID));
			}
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
			// The fallback price follows the language option, KO and JP prices for those options
			// and the EN price for any other, and is then replaced by the plugin's price for this
			// product.
			string strPrice = null;
			switch (OptionInfo.eLanguage)
			{
			case LANGUAGE_OPTION.EN_KO:
				strPrice = this.m_PackageStoreInfo.m_strPrice_KO;
				break;
			case LANGUAGE_OPTION.EN_JP:
				strPrice = this.m_PackageStoreInfo.m_strPrice_JP;
				break;
			default:
				strPrice = this.m_PackageStoreInfo.m_strPrice_EN;
				break;
			}
			strPrice = PluginManager.GetInAppPrice(this.m_PackageStoreInfo.m_strID, strPrice);
			// When InAppCallBack.IsLebi, the plugin item's formatted price is preferred if it has
			// one, and the localized currency word is appended.
			if (InAppCallBack.IsLebi)
			{
				ItemList itemList = PluginManager.FindInAppItem(this.m_PackageStoreInfo.m_strID);
				if (itemList != null && 0 < itemList.formattedString.Length)
				{
					strPrice = itemList.formattedString;
				}
				strPrice = strPrice + " " + Localization.Get("#S7_Lebi");
			}
            // On a device the real store flow runs; in the editor the purchase is reported
            // straight to the server with the "editor" transaction ID and market "ED".
            if (!Application.isEditor)
            {
                string source = PluginManager.GetInAppProductID(this.m_PackageStoreInfo.m_strID);
                // The order key appends the current tick count to the product ID, so each buy
                // attempt gets a different key.
                string key = source + ".orderkey" + DateTime.Now.Ticks;
                if (D.L)
                {
                    Debug.Log("HUB UID befor buy: " + UserInfo.HubUID + " userUid :" + UserInfo.UserUID);
                }
                string hub_uid = UserInfo.HubUID.ToString();
                if (D.L)
                {
                    Debug.Log(string.Concat(new object[]
                    {
                    "InAppPlugin.iapBuyItem: data_id=",
                    this.m_PackageStoreInfo.m_strID,
                    ", source=",
                    source,
                    ", key=",
                    key,
                    ", hub_uid=",
                    hub_uid
                    }));
                }
                // The three result callbacks are registered before the buy starts, so any store
                // result reaches this popup.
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
                        // The store purchase starts only after the server accepts the
                        // "purchase_ready" check; input is then locked and the loading view shown
                        // until one of the three callbacks releases them.
                        PluginManager.Instance.InAppPlugIn.iapBuyItem(source, 1, hub_uid, key);
                        UIManager.SafeLockInput();
                        PluginManager.Instance.ShowLoading();
                    }
                });
            }
			else
			{
				FishingReqPurchaseEnd3 fishingReqPurchaseEnd = new FishingReqPurchaseEnd3();
				fishingReqPurchaseEnd.m_strItemID = this.m_PackageStoreInfo.m_strID;
				fishingReqPurchaseEnd.m_strPrice = strPrice;
				fishingReqPurchaseEnd.m_strProductID = PluginManager.GetInAppProductID(this.m_PackageStoreInfo.m_strID);
				fishingReqPurchaseEnd.m_strTransactionID = "editor";
				fishingReqPurchaseEnd.m_strMarketID = "ED";
				PhpManager.Instance.SendRequest(fishingReqPurchaseEnd, new FishingReqPurchaseEnd3.ResFunc(this.Delegate_ResPurchaseEnd));
                // In the editor path the item view is updated at once, without waiting for the
                // server's reply.
                this.PurchaseCompleteAfter();
            }
		}
	}

	/// <summary>
	/// Records the bought package in PackageStoreData.m_iVisible with the same flag rule as
	/// OnPurchase, then switches the matching view, index 0 for odd indexes and 1 for even, to its
	/// bought state.
	/// </summary>
	private void PurchaseCompleteAfter()
	{
        if (this.m_PackageStoreInfo.m_iIndex % 2 != 0)
        {
            if (PackageStoreData.m_iVisible == 0)
            {
                PackageStoreData.m_iVisible = 1;
            }
            else if (PackageStoreData.m_iVisible == 2)
            {
                PackageStoreData.m_iVisible = 3;
            }
            this.m_LimitStoreItem[0].BuySuccessAfter();
        }
        else
        {
            if (PackageStoreData.m_iVisible == 0)
            {
                PackageStoreData.m_iVisible = 2;
            }
            else if (PackageStoreData.m_iVisible == 1)
            {
                PackageStoreData.m_iVisible = 3;
            }
            this.m_LimitStoreItem[1].BuySuccessAfter();
        }
	}

	/// <summary>
	/// On success, plays an energy effect for the package's added energy and gold and cash effects
	/// for the amounts the server reports, each only when above zero, then finishes the store
	/// transaction and calls m_delBuyEnd.
	/// </summary>
	private void Delegate_ResPurchaseEnd(FishingResPurchaseEnd3 res)
	{
		if (res.IsReturnFail)
		{
			PopupCamera.ShowProtocolErrorMsg(res, "#BuyWaitFail");
		}
		else
		{
			int iAddEnergy = this.m_PackageStoreInfo.AddEnergy();
			if (iAddEnergy > 0)
			{
				GParticleCamera.PlayEnergy(iAddEnergy, new Vector3(0f, 0f, 0f));
			}
			if (res.m_iAddGold > 0)
			{
				GParticleCamera.PlayGold(res.m_iAddGold, new Vector3(0f, 0f, 0f));
			}
			if (res.m_iAddCash > 0)
			{
				GParticleCamera.PlayCash(res.m_iAddCash, new Vector3(0f, 0f, 0f));
			}
			string strPrice_EN = this.m_PackageStoreInfo.m_strPrice_EN;
			if (PluginManager.Instance.InAppPlugIn != null)
			{
				PluginManager.Instance.InAppPlugIn.iapBuyFinish();
			}
			if (this.m_delBuyEnd != null)
			{
				this.m_delBuyEnd();
			}
			bool isGuest = Hub2Manager.Instance.IsGuest;
			bool bRecommended = null != UserInfo.GetFirstEnter("rec_hub_by_inapp");
			bool bShowRecommend = isGuest && !bRecommended;
		}
	}

	/// <summary>
	/// Releases the input lock and loading view and updates the item view before the server
	/// confirms the purchase, then sends the receipt data in a purchase-end request.
	/// </summary>
	private void PluginInApp_EndBuySuccess(string product_id, string[] args)
	{
		UIManager.SafeUnlockInput();
		PluginManager.Instance.HideLoading();
        this.PurchaseCompleteAfter();
		if (D.L)
		{
			Debug.Log("inappv2: PluginInApp_EndBuySuccess");
			for (int i = 0; i < args.Length; i++)
			{
				Debug.Log("inappv2: [" + i + "], " + args[i]);
			}
		}
		// A product the plugin does not list still reports the purchase, with an empty price and title.
		ItemList itemList = PluginManager.FindInAppItem(this.m_PackageStoreInfo.m_strID);
		if (D.L && itemList != null)
		{
			Debug.Log("inappv2: pid=" + itemList.productID);
			Debug.Log("inappv2: fms=" + itemList.formattedString);
			Debug.Log("inappv2: tit=" + itemList.localizedTitle);
			Debug.Log("inappv2: dsc=" + itemList.localizedDescription);
		}
		FishingReqPurchaseEnd3 fishingReqPurchaseEnd = new FishingReqPurchaseEnd3();
		fishingReqPurchaseEnd.m_strItemID = this.m_PackageStoreInfo.m_strID;
		fishingReqPurchaseEnd.m_strPrice = itemList != null ? itemList.formattedString : string.Empty;
		fishingReqPurchaseEnd.m_strProductID = product_id;
		fishingReqPurchaseEnd.m_strTitle = itemList != null ? itemList.localizedTitle : string.Empty;
		// The receipt fields are read by fixed position from args, so the plugin must pass at
		// least 13 entries in the IsLebi case and at least 37 otherwise; when
		// PluginCommonSetting.IsGoogle is false no receipt or market ID is set.
		if (PluginCommonSetting.IsGoogle)
		{
			if (InAppCallBack.IsLebi)
			{
				fishingReqPurchaseEnd.m_strLeviBilling = args[12];
				fishingReqPurchaseEnd.m_strMarketID = "LB";
				if (D.L)
				{
					Debug.LogError("Lebi m_strMarketID:" + fishingReqPurchaseEnd.m_strMarketID + "Lebi m_strLeviBilling : " + fishingReqPurchaseEnd.m_strLeviBilling);
				}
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
                // Any exception from the payment reporting calls is caught and dropped;
                // Delegate_ResPurchaseEnd has already run by then, so the purchase result is
                // handled either way.
                try
                {
                    double usdPrice = PluginManager.GetInAppUSDPrice(product_id);
                    Partytrack.sendPayment(itemList.localizedTitle, 1, "USD", usdPrice);
                    if (PluginCommonSetting.IsGoogle)
                    {
                        PluginManager.Instance.MATSendPayment(itemList.localizedTitle, 1, "USD", usdPrice, res.m_strTransactionID);
                    }
                }
                catch
                {
                }
            }
        });
    }

	/// <summary>
	/// A failed purchase releases the input lock half a second later and shows the "#BuyWaitFail"
	/// message after another half second.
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
	/// A cancel only releases the input lock and loading view, with no message shown.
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

	private System.Collections.IEnumerator PluginInApp_EndBuyFailedAfter(string text)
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
	/// Creates the popup from its prefab and runs Init; returns null and destroys the object if the
	/// prefab has no PopupLimitPackageCamera component.
	/// </summary>
	public static PopupLimitPackageCamera Instantiate()
	{
		UnityEngine.Object @object = Resources.Load("UI/PopupPanel/PopupLimitPackageCamera");
		GameObject gameObject = UnityEngine.Object.Instantiate(@object) as GameObject;
		PopupLimitPackageCamera component = gameObject.GetComponent<PopupLimitPackageCamera>();
		if (null == component)
		{
			if (D.L)
			{
				Debug.LogError("Resources.Load(PopupLimitPackageCamera) -> GetComponent<PopupLimitPackageCamera>() fail");
			}
			UnityEngine.Object.Destroy(gameObject);
			return null;
		}
		component.Init();
		return component;
	}

	public Component GetComponent()
	{
		return this;
	}

	public Vector3 GetGoldScreenPos()
	{
		return this.GetCamera().WorldToScreenPoint(this.m_tmGold.position);
	}

	public Vector3 GetCashScreenPos()
	{
		return this.GetCamera().WorldToScreenPoint(this.m_tmCash.position);
	}

	public Vector3 GetXpScreenPos()
	{
		return GParticleCamera.GetFirstXpScreenPos(this.GetComponent());
	}

	public Vector3 GetEnergyScreenPos()
	{
        return this.GetCamera().WorldToScreenPoint(this.m_tmEnergy.position);
	}

	/// <summary>
	/// Parses the gold label with commas removed, "1,234" giving 1234, and animates from that shown
	/// value to the current gold, so the label must still hold a number written by this popup.
	/// </summary>
	public void SetGold()
	{
		string strGold = this.m_textGold.Text.Replace(",", string.Empty);
		int start = int.Parse(strGold, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
		base.StartCoroutine(this.SetGoldAfter(start, UserInfo.Data.m_iGold));
	}

	/// <summary>
	/// Sets the top-bar labels straight to the current values without animation and updates the
	/// balance line.
	/// </summary>
	public void SetShow()
	{
		this.SetTopbarValue();
		if (InAppCallBack.IsLebi)
		{
			this.UpdateCurLebi();
		}
		else
		{
            UnityUtil.SetLayerRecursively(this.m_textLastLebi.transform, UnityLayer.Hide);
		}
	}

	public void SetCash()
	{
		string strCash = this.m_textCash.Text.Replace(",", string.Empty);
		int start = int.Parse(strCash, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
		base.StartCoroutine(this.SetCashAfter(start, UserInfo.Data.m_iCash));
		if (InAppCallBack.IsLebi)
		{
			this.UpdateCurLebi();
		}
		else
		{
            UnityUtil.SetLayerRecursively(this.m_textLastLebi.transform, UnityLayer.Hide);
		}
	}

	public void SetExp()
	{
	}

	/// <summary>
	/// Takes the part before the slash as the start value, "35/50" giving 35, and animates it
	/// toward the current energy.
	/// </summary>
	public void SetEnergy()
	{
		string[] array = this.m_textEnergy.Text.Split(new char[]
		{
			'/'
		});
		int start = int.Parse(array[0]);
		base.StartCoroutine(this.SetEnergyAfter(start, UserInfo.Data.m_iEnergy));
	}

	/// <summary>
	/// Eases the label from start to end over one second of real time, so it keeps running when the
	/// game's time scale is changed; the final write sets the exact end value, because the last
	/// loop step can stop short of it.
	/// </summary>
	private System.Collections.IEnumerator SetEnergyAfter(int start, int end)
	{
		SpriteText text = this.m_textEnergy;
		float last = Time.realtimeSinceStartup;
		float life = 1f;
		float delta;
		do
		{
			delta = Time.realtimeSinceStartup - last;
			float r = delta / life;
			int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Default, r, 1f, start, end);
			text.Text = string.Format("{0}/{1}", cur, UserInfo.FullEnergy);
			yield return null;
		}
		while (delta < life);
		text.Text = string.Format("{0}/{1}", end, UserInfo.FullEnergy);
        // After the animation, a label that wrapped to several lines is shrunk to one line,
        // otherwise the character size is put back to 6.2.
        if (this.m_textEnergy.GetDisplayLineCount() > 1)
        {
            Localization.ResizeToSinglelineText(this.m_textEnergy, this.m_textEnergy.Text);
        }
        else if (this.m_textEnergy.characterSize != 6.2f)
        {
            this.m_textEnergy.SetCharacterSize(6.2f);
        }
		yield break;
	}

	private System.Collections.IEnumerator SetGoldAfter(int start, int end)
	{
		SpriteText text = this.m_textGold;
		float last = Time.realtimeSinceStartup;
		float life = 1f;
		float delta;
		do
		{
			delta = Time.realtimeSinceStartup - last;
			float r = delta / life;
			// Gold uses InterpolationD while energy and cash use Interpolation; the result is cast
			// to int either way.
			int cur = (int)UnityUtil.InterpolationD(EZAnimation.EASING_TYPE.Default, r, 1f, start, end);
			text.Text = string.Format("{0:n0}", cur);
			yield return null;
		}
		while (delta < life);
		text.Text = string.Format("{0:n0}", end);
        if (this.m_textGold.GetDisplayLineCount() > 1)
        {
            Localization.ResizeToSinglelineText(this.m_textGold, this.m_textGold.Text);
        }
        else if (this.m_textGold.characterSize != 6.2f)
        {
            this.m_textGold.SetCharacterSize(6.2f);
        }
		yield break;
	}

	private System.Collections.IEnumerator SetCashAfter(int start, int end)
	{
		SpriteText text = this.m_textCash;
		float last = Time.realtimeSinceStartup;
		float life = 1f;
		float delta;
		do
		{
			delta = Time.realtimeSinceStartup - last;
			float r = delta / life;
			int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Default, r, 1f, start, end);
			text.Text = string.Format("{0:n0}", cur);
			yield return null;
		}
		while (delta < life);
		text.Text = string.Format("{0:n0}", end);
		yield break;
	}

	/// <summary>
	/// Asks the plugin for the balance of the current user; a negative result hides the line, and
	/// with no plugin present the balance stays 0 and is shown as 0.
	/// </summary>
	public void UpdateCurLebi()
	{
		int iBalance = 0;
		if (PluginManager.Instance.InAppPlugIn)
		{
			iBalance = PluginManager.Instance.InAppPlugIn.iapRequestBalance(UserInfo.HubUID.ToString());
		}
		if (0 <= iBalance)
		{
            UnityUtil.SetLayerRecursively(this.m_textLastLebi.transform, UnityLayer.Show_NoInput);
			this.m_textLastLebi.LocalizedText = Localization.Get("#S7_Lebi") + " " + iBalance.ToString();
		}
		else
		{
            UnityUtil.SetLayerRecursively(this.m_textLastLebi.transform, UnityLayer.Hide);
		}
	}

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
	/// Cancels any icon loads still registered for this popup, so none of them complete after it is
	/// destroyed.
	/// </summary>
	private void OnDestroy()
	{
		ItemLoader.CancelLoadIcon(this);
	}

	/// <summary>
	/// The guild members of the top-bar interface have no counters here: the positions return the
	/// zero vector and the setters do nothing.
	/// </summary>
	public Vector3 GetGuildGoldPos()
	{
		return Vector3.zero;
	}

	public Vector3 GetGuildPointPos()
	{
		return Vector3.zero;
	}

	public void SetGuildGold()
	{
	}

	public void SetGuildPoint()
	{
	}
}
