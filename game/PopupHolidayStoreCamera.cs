/*
 * Runs a holiday package store popup that offers two store entries and handles buying one of them.
 * Instantiate loads the prefab and runs Init, which restores the "don't show today" checkbox from
 * a stored date. Show reads store entries of types 1 and 2, puts the cheaper one in the first
 * slot, fills the notice, registers the popup, and fades in once the background image has loaded.
 * A purchase goes OnPurchase → server count check → RequestBuyItem → store plugin callbacks →
 * purchase-end request → Delegate_ResPurchaseEnd. m_DailyStoreinfo carries the chosen entry
 * through these asynchronous steps.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;

public class PopupHolidayStoreCamera : MonoBehaviour, IPopupCamera
{
	public Camera	m_camera;
	
	public UIPanel	m_panel;
	public SpriteRoot m_imgBlack;
	
	public SpriteText m_textTitle;
	public SpriteText m_textNotice;
	/// <summary>
	/// The four shadow labels always receive the same text as m_textNotice, so any change to the
	/// notice must be copied to all of them.
	/// </summary>
	public SpriteText m_textNotice_Shadow, m_textNotice_Shadow2, m_textNotice_Shadow3, m_textNotice_Shadow4;
	public SpriteText m_textLastLebi;
	public UIButton	m_btnOK;
	public UIButton	m_btnCheckBox;
	public SpriteRoot m_imgCheck;
	
	private SimpleImage	m_imgDownLoad;
	public Transform m_tmBG;


	/// <summary>
	/// Start turns the terms block on or off and resizes the body and tail around it.
	/// </summary>
	public UnityEngine.GameObject	m_BodyBack, m_Terms, m_Tail;
	public SpriteText		m_textTermsDesc, m_textTermsBtn;
	public PopupHolidayStoreItem[]	m_LimitStoreItem;

	/// <summary>
	/// State of the "don't show for a day" checkbox. Init sets it from the stored date, OnCheckBox
	/// flips it and passes it to m_delegateCheckBox.
	/// </summary>
	bool		m_bCheck = false;

	/// <summary>
	/// Update ticks this animation every frame, and that ticking is what calls DelegateAniBlack.
	/// </summary>
	TimeAnimation m_aniBlack = TimeAnimation.Empty;

	GameObject[] m_btnToolTips = new GameObject[3];

	public delegate void DelegateCheckBox(PopupHolidayStoreCamera popup, bool isCheck);
	/// <summary>
	/// Handlers default to empty lambdas so they can be invoked without null checks; m_delBuyEnd
	/// has no default and is checked before it is called.
	/// </summary>
	public DelegateCheckBox	m_delegateCheckBox = (PopupHolidayStoreCamera a, bool b) => {};
	
	public delegate void DelegateCommand(bool bYes);
	public DelegateCommand	m_delegateCommand = (bool a) => {};
	public DelegateCommand	m_delCommand = (bool a) => {};

	public delegate void DelegateHide();
	public DelegateHide m_delHide = () => {};

	public delegate void DelegateBuyEnd();
	public DelegateBuyEnd m_delBuyEnd;


	/// <summary>
	/// The entry being bought. OnPurchase sets it, it is replaced with the results of
	/// HolidayStoreData.SetBuyCount, and later purchase callbacks read it.
	/// </summary>
	DailyStoreInfo	m_DailyStoreinfo;

	/// <summary>
	/// Static, so it is shared by all instances. Every successful Show sets it to true.
	/// </summary>
	static public bool	m_bFirstOpen = false;

	public Camera GetCamera()
	{
		return m_camera;
	}

	public void OnEscape()
	{
		OnClose();
	}

	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// Alpha is half the animation value, so the backdrop is at most half opaque.
		m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, v * 0.5f);
		if (ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	void Awake()
	{
		// Instantiate runs Init right after Awake, so Init's animation and button setup are the
		// ones that stay in effect.
		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
		UnityUtil.SetButtonScript(this);
		m_aniBlack = new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(DelegateAniBlack));
		m_aniBlack.HideJust();
	}

	void Start()
	{
		m_textTitle.LocalizedText = "#HOLIDAYPACKAGE_TITLE";
		m_textNotice.LocalizedText = "#HOLIDAYPACKAGE_NOTICE";

		m_textNotice_Shadow.Text = m_textNotice.text;
		m_textNotice_Shadow2.Text = m_textNotice.text;
		m_textNotice_Shadow3.Text = m_textNotice.text;
		m_textNotice_Shadow4.Text = m_textNotice.text;



		// Korean localization shows the terms block, stretches the body background to 1.1 height,
		// and lowers the tail from y −53 to −67 to make room.
		if (Localization.IsKO)
		{
			m_Terms.SetActive(true);
			m_BodyBack.transform.localScale = new Vector3(1f, 1.1f, 1f);
			m_Tail.transform.localPosition = new Vector3(0, -67, -2);
			OfferCancelManager.InitStyle(m_Terms, m_textTermsDesc, m_textTermsBtn);
		}
		else
		{
			m_Terms.SetActive(false);
			m_BodyBack.transform.localScale = new Vector3(1f, 1f, 1f);
			m_Tail.transform.localPosition = new Vector3(0, -53, -2);
		}

	}
	/// <summary>
	/// Shows the Lebi balance only when Lebi billing is active, then sets the checkbox and OK
	/// labels. Always returns 0.
	/// </summary>
	int Reflash()
	{
		if(InAppCallBack.IsLebi)
			UpdateCurLebi();
		else
			UnityUtil.SetLayerRecursively(m_textLastLebi.transform, UnityLayer.Hide);

		m_btnCheckBox.spriteText.LocalizedText = "#FirstScene_NotLookBack";
		m_btnOK.spriteText.Text = Localization.Get("#ButtonOK");

		return 0;
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	private void Init()
	{
		UnityUtil.SetButtonScript(this);
		m_aniBlack = new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(DelegateAniBlack));
		m_aniBlack.HideJust();

		// m_bCheck becomes true only if the stored date is not earlier than today. A date stored
		// today gives TotalDays 0 and a checked box; yesterday gives 1 and an unchecked box.
		string sDate = UserInfo.GetFirstEnter("PopupHolidayStoreCamera");
		m_bCheck = false;
		if (sDate != null && sDate != string.Empty)
		{
			DateTime dtValue = System.Convert.ToDateTime(sDate);
			TimeSpan tsPastTime = System.DateTime.Today.Subtract(dtValue);

			m_bCheck = tsPastTime.TotalDays > 0 ? false : true;
		}


		if (m_bCheck)
			UnityUtil.SetLayerRecursively(m_imgCheck, UnityLayer.Show_NoInput);
		else
			UnityUtil.SetLayerRecursively(m_imgCheck, UnityLayer.Hide);

	}

	public void Show()
	{
		// get
		DailyStoreInfo _StoreNormal = HolidayStoreData.GetCurrentDailStoreData(1);
		// If either entry is missing, Show returns before anything is pushed or faded in.
		DailyStoreInfo _StoreLimit = HolidayStoreData.GetCurrentDailStoreData(2);
		if (_StoreNormal == null || _StoreLimit == null)
			return;

		// push
		PopupCameraManager.Push(this, this.GetType().ToString());

		DailyStoreInfo _StroreUp, _StoreDown;
		// The cheaper entry goes on top. For example, normal at 500 cash and limited at 300 puts
		// limited first. Equal prices keep normal first.
		if (_StoreNormal.m_iCash > _StoreLimit.m_iCash)
		{
			_StroreUp = _StoreLimit;
			_StoreDown = _StoreNormal;
		}
		else
		{
			_StroreUp = _StoreNormal;
			_StoreDown = _StoreLimit;
		}

		// set
		if (m_LimitStoreItem != null)
		{
			// The length checks let prefabs with fewer slots work; slots after the second are left
			// untouched.
			if (m_LimitStoreItem.Length >= 1)
				m_LimitStoreItem[0].SetData(_StroreUp, OnPurchase);

			if (m_LimitStoreItem.Length >= 2)
				m_LimitStoreItem[1].SetData(_StoreDown, OnPurchase);
		}

		// The notice is formatted with the normal entry's m_iEventDay and copied to all four
		// shadow labels.
		string _Text = Localization.Get("#DailyStore_Notice00", _StoreNormal.m_iEventDay);
		m_textNotice.Text = _Text;
		m_textNotice_Shadow.Text = _Text;
		m_textNotice_Shadow2.Text = _Text;
		m_textNotice_Shadow3.Text = _Text;
		m_textNotice_Shadow4.Text = _Text;

		Reflash();


		StartCoroutine(ShowAfter());

		m_bFirstOpen = true;
	}


	public void Hide()
	{
		PopupCameraManager.Pop(this);
		StartCoroutine(HideAfter());
	}

	IEnumerator ShowAfter()
	{
		string fname = "holiday_package.jpg";

		string fpath = Application.persistentDataPath + "/patch_data/" + fname;
		if (!File.Exists(fpath))
			fname = "holiday_package.jpg";

		// The loader callback parents the image under m_tmBG at scale 36 and sets m_imgDownLoad.
		// The loop below waits for that value before the backdrop and panel appear.
		NpcImageLoader.LoadNpcImage(
			new NpcImageLoader.NpcLoaderArgument { fname = fname }
			, (SimpleImage simg) =>
			{
				simg.transform.parent = m_tmBG;
				simg.transform.localPosition = new Vector3(0, 0, -1);
				simg.transform.localScale = new Vector3(36, 36, 1);

				m_imgDownLoad = simg;
			}
		);

		while (m_imgDownLoad == null)
		{
			yield return null;
		}

		yield return null;

		m_aniBlack.Show(true);
		m_panel.BringIn();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}

	/// <summary>
	/// m_delHide runs before the object is destroyed in the same frame.
	/// </summary>
	IEnumerator HideAfter()
	{
		yield return null;
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		m_delHide();
		DestroyImmediate(this.gameObject);
	}

	/*
	 * callback event
	 */

	// Unity UIButton 에 등록 된 함수
	private void OnYes()
	{
		OnClose();
	}

	// Unity UIButton 에 등록 된 함수.
	private void OnClose()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);
		Hide();
	}

	/// <summary>
	/// The entry is stored before the payment check so later callbacks can read it. The server
	/// returns how many buys are left: a positive count starts the store purchase, and zero shows
	/// the closed notice.
	/// </summary>
	private void OnPurchase(DailyStoreInfo info)
	{
		m_DailyStoreinfo = info;

		if(PluginManager.CanMakePayment == false)
		{
			PopupCamera.ShowBlockPayment();
			return;
		}


		if (D.L) Debug.Log("PopupHolidayStoreCamera.OnYes");

		if (m_DailyStoreinfo == null)
		{
			if (D.L) Debug.LogError("OnYes  >>> m_DailyStoreinfo == null");
			return;
		}

		FishingReqDailyPackage pProtocol = new FishingReqDailyPackage();
		pProtocol.m_strProductID = m_DailyStoreinfo.m_strID;
		PhpManager.Instance.SendRequest(pProtocol, (FishingResDailyPackage res) => {

			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
			}
			else
			{
				// 서버 구매 기록을 기록..
				m_DailyStoreinfo = HolidayStoreData.SetBuyCount(m_DailyStoreinfo.m_strID, res.m_iDailyStoreLeftCount);

				if (res.m_iDailyStoreLeftCount > 0)
				{
					RequestBuyItem();
				}
				else
				{
					PopupCamera.InstantiateSimple("#DailyStore_Close");
				}
			}
		});




	}
	
	// Unity UIButton 에 등록 된 함수.
	private void OnCheckBox()
	{
		//1일간 열지 않기
		m_bCheck = !m_bCheck;
		
		if (m_bCheck)
			UnityUtil.SetLayerRecursively(m_imgCheck, UnityLayer.Show_NoInput);
		else
			UnityUtil.SetLayerRecursively(m_imgCheck, UnityLayer.Hide);
		
		if (m_delegateCheckBox != null)
			m_delegateCheckBox(this, m_bCheck);
		
	}
	
	void RequestBuyItem()
	{
		if (m_DailyStoreinfo == null)
		{
			if (D.L) Debug.LogError("RequestBuyItem  >>> m_DailyStoreinfo == null");
			return;
		}

		if (D.L) Debug.Log("inapp source : " + PluginManager.GetInAppProductID(m_DailyStoreinfo.m_strID));


		// Sound play
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		string inapp_price = string.Empty;
		// The base price string is chosen by language option, with English for every other option,
		// and is then passed to GetInAppPrice together with the entry ID.
		switch (OptionInfo.eLanguage)
		{
		case LANGUAGE_OPTION.EN_KO: inapp_price = m_DailyStoreinfo.m_strPrice_KO; break;
		case LANGUAGE_OPTION.EN_JP: inapp_price = m_DailyStoreinfo.m_strPrice_JP; break;
		default:
			inapp_price = m_DailyStoreinfo.m_strPrice_EN;
			break;
		}
		inapp_price = PluginManager.GetInAppPrice(m_DailyStoreinfo.m_strID, inapp_price);

		// With Lebi billing, the store's formatted price is used when it is not empty, and the
		// Lebi label is appended.
		if (InAppCallBack.IsLebi)
		{
			ItemList for_price_item = PluginManager.FindInAppItem(m_DailyStoreinfo.m_strID);
			if (for_price_item != null && for_price_item.formattedString.Length > 0)
			{
				inapp_price = for_price_item.formattedString;
			}

			inapp_price = inapp_price + " " + Localization.Get("#S7_Lebi");
		}

		if (! Application.isEditor)
		{
			string product_id = PluginManager.GetInAppProductID(m_DailyStoreinfo.m_strID);
			// The order key adds the current tick count to the product ID, so each attempt gets a
			// new key.
			string key = product_id + ".orderkey" + System.DateTime.Now.Ticks;

			if (D.L) Debug.Log("HUB UID befor buy: " + UserInfo.HubUID + " userUid :" + UserInfo.UserUID);
				string hub_uid = UserInfo.HubUID.ToString();

			if (D.L) Debug.Log("InAppPlugin.iapBuyItem: data_id=" + m_DailyStoreinfo.m_strID + ", source=" + product_id + ", key=" + key + ", hub_uid=" + hub_uid);

			// The store result callbacks are registered before the purchase_ready check, so
			// whatever result the store reports comes back to this popup.
			PluginManager.Instance.InAppCB.SetBuySuccessDelegate(PluginInApp_EndBuySuccess);
			PluginManager.Instance.InAppCB.SetBuyFailedDelegate(PluginInApp_EndBuyFailed);
			PluginManager.Instance.InAppCB.SetBuyCancelDelegate(PluginInApp_EndBuyCancel);

			FishingReqCheck pCmd = new FishingReqCheck();
			pCmd.m_strAction = "purchase_ready";

			PhpManager.Instance.SendRequest(pCmd, (FishingResCheck res) => {
				if (res.IsReturnFail)
				{
					PopupCamera.ShowProtocolErrorMsg(res);
				}
				else
				{
					// The purchase starts only after the server accepts purchase_ready. Input
					// stays locked and the loading indicator stays up until a success, failure or
					// cancel callback releases them.
					PluginManager.Instance.InAppPlugIn.iapBuyItem(product_id, 1, hub_uid, key);
					UIManager.SafeLockInput();
					PluginManager.Instance.ShowLoading();
				}
			});
		}
		else
		{
			//////////////////////////////////////////////////////////
			// for editor test
			//////////////////////////////////////////////////////////
			FishingReqPurchaseEnd3 pProtocol = new FishingReqPurchaseEnd3();
			// In the editor the store is skipped: a purchase-end request with fixed transaction
			// and market IDs goes straight to the server, and the reply is handled by
			// Delegate_ResPurchaseEnd as on a device.
			pProtocol.m_strItemID = m_DailyStoreinfo.m_strID;
			pProtocol.m_strPrice = inapp_price;
			pProtocol.m_strProductID = PluginManager.GetInAppProductID(m_DailyStoreinfo.m_strID);
			pProtocol.m_strTransactionID = "editor";
			pProtocol.m_strMarketID = "ED";
			
			PhpManager.Instance.SendRequest(pProtocol, Delegate_ResPurchaseEnd);
		}
	}

	// success after client responce
	void Delegate_ResPurchaseEnd(FishingResPurchaseEnd3 res)
	{
		if (res.IsReturnFail)
		{
			PopupCamera.ShowProtocolErrorMsg(res, "#BuyWaitFail");
			return;
		}

		// Energy comes from the entry, while gold and cash come from the server reply. Each is
		// played as particles at the last input position only when it is positive.
		int nAddEnergy = m_DailyStoreinfo.AddEnergy();
		if (nAddEnergy > 0)
			GParticleCamera.PlayEnergy(nAddEnergy, GParticleCamera.LastInputPosition);
		if (res.m_iAddGold > 0)
			GParticleCamera.PlayGold(res.m_iAddGold, GParticleCamera.LastInputPosition);
		if (res.m_iAddCash > 0)
			GParticleCamera.PlayCash(res.m_iAddCash, GParticleCamera.LastInputPosition);

		// 서버 구매 기록을 기록..
		m_DailyStoreinfo = HolidayStoreData.SetBuyCount(m_DailyStoreinfo.m_strID, res.m_iDailyStoreLeftCount);

		// Slot updates run only when there are exactly two slots; the slot whose ID matches the
		// bought entry gets BuySuccessAfter.
		if (m_LimitStoreItem != null && m_LimitStoreItem.Length == 2)
		{
			if (m_LimitStoreItem[0].IsEqual(m_DailyStoreinfo.m_strID))
			{
				m_LimitStoreItem[0].BuySuccessAfter();
			}
			else if (m_LimitStoreItem[1].IsEqual(m_DailyStoreinfo.m_strID))
			{
				m_LimitStoreItem[1].BuySuccessAfter();
			}
		}


		string inapp_price = m_DailyStoreinfo.m_strPrice_EN;

		// The store transaction is finished only after the server has accepted the purchase.
		if (PluginManager.Instance.InAppPlugIn != null)
			PluginManager.Instance.InAppPlugIn.iapBuyFinish();

		if (m_delBuyEnd != null)
			m_delBuyEnd();

		bool bSuccessHubLogin = Hub2Manager.Instance.IsGuest;
		bool IsGuestHubJoin = null != UserInfo.GetFirstEnter("rec_hub_by_inapp");
		bool IsHubInApp = bSuccessHubLogin && !IsGuestHubJoin;
	}

	private void PluginInApp_EndBuySuccess(string product_id, string[] args)
	{
		// Input and loading are released first so the UI recovers even if a later step fails.
		UIManager.SafeUnlockInput();
		PluginManager.Instance.HideLoading();

		if (D.L) Debug.Log("inappv2: PluginInApp_EndBuySuccess");
		for (int i = 0; i < args.Length; i++)
			if (D.L) Debug.Log("inappv2: [" + i + "], " + args[i]);

		ItemList inapp_item = PluginManager.FindInAppItem(m_DailyStoreinfo.m_strID);
		if (D.L && inapp_item != null) Debug.Log("inappv2: pid=" + inapp_item.productID);
		if (D.L && inapp_item != null) Debug.Log("inappv2: fms=" + inapp_item.formattedString);
		if (D.L && inapp_item != null) Debug.Log("inappv2: tit=" + inapp_item.localizedTitle);
		if (D.L && inapp_item != null) Debug.Log("inappv2: dsc=" + inapp_item.localizedDescription);

		FishingReqPurchaseEnd3 pProtocol = new FishingReqPurchaseEnd3();
		pProtocol.m_strItemID = m_DailyStoreinfo.m_strID;
		// Price and title come from the store's item entry rather than from local data, so the
		// server records what the store charged; an entry the store does not list sends them empty.
		pProtocol.m_strPrice = inapp_item != null ? inapp_item.formattedString : string.Empty;
		pProtocol.m_strProductID = product_id;
		pProtocol.m_strTitle = inapp_item != null ? inapp_item.localizedTitle : string.Empty;

		// On Google, the billing or receipt fields are read from fixed positions in args. Lebi
		// sends market "LB" and otherwise "GO"; other stores send no receipt data.
		if (PluginCommonSetting.IsGoogle)
		{
			if (InAppCallBack.IsLebi)
			{
				pProtocol.m_strLeviBilling = args[12];
				pProtocol.m_strMarketID = "LB";
				if (D.L) Debug.LogError("Lebi m_strMarketID:" + pProtocol.m_strMarketID + "Lebi m_strLeviBilling : " + pProtocol.m_strLeviBilling);
			}
			else
			{
				pProtocol.m_strGoogleReceipt = args[35];
				pProtocol.m_strGoogleSignature = args[36];
				pProtocol.m_strMarketID = "GO";
			}
		}
		else
		{
			if (D.L) Debug.LogError("PluginInApp_EndBuySuccess: unknown store=" + Store.Google);
		}

		PhpManager.Instance.SendRequest(pProtocol, (FishingResPurchaseEnd3 res) => {

			Delegate_ResPurchaseEnd(res);

			if (! res.IsReturnFail)
			{
				// Payment tracking runs only after the server succeeds. Any exception is
				// swallowed, including one from a null inapp_item, so tracking cannot undo the
				// purchase that was already applied.
				try
				{
					double dUsdPrice = PluginManager.GetInAppUSDPrice(product_id);
					Partytrack.sendPayment(inapp_item.localizedTitle, 1, "USD", dUsdPrice);

					if (PluginCommonSetting.IsGoogle)
					{
						PluginManager.Instance.MATSendPayment(inapp_item.localizedTitle, 1, "USD", dUsdPrice, res.m_strTransactionID);
					}
				}
				catch
				{
				}
			}
		});
	}
	
	private void PluginInApp_EndBuyFailed()
	{
		if (D.L) Debug.LogError("PluginInApp_EndBuyFailed");

		// On failure the coroutine waits 0.5 s, unlocks input, waits another 0.5 s and then shows
		// the message. Cancel unlocks at once and shows nothing.
		StartCoroutine(PluginInApp_EndBuyFailedAfter("#BuyWaitFail"));
	}

	private void PluginInApp_EndBuyCancel()
	{
		if (D.L) Debug.LogWarning("PluginInApp_EndBuyCancel");
		UIManager.SafeUnlockInput();
		PluginManager.Instance.HideLoading();
	}

	private IEnumerator PluginInApp_EndBuyFailedAfter(string text)
	{
		if (D.L) Debug.Log("PluginInApp_EndBuyFailedAfter 1");
		yield return new WaitForSeconds(0.5f);
		if (D.L) Debug.Log("PluginInApp_EndBuyFailedAfter 2");
		UIManager.SafeUnlockInput();
		PluginManager.Instance.HideLoading();
		yield return new WaitForSeconds(0.5f);

		PopupCamera.InstantiateSimple(text);
		if (D.L) Debug.Log("PluginInApp_EndBuyFailedAfter 3");
	}


	/// <summary>
	/// Runs Init on the new instance; the caller must then call Show.
	/// </summary>
	public static PopupHolidayStoreCamera Instantiate()
	{
		UnityEngine.Object prefab = Resources.Load("UI/PopupPanel/PopupHolidayStoreCamera");
		GameObject	objRoot = Instantiate(prefab) as GameObject;
		PopupHolidayStoreCamera scriptRoot = objRoot.GetComponent<PopupHolidayStoreCamera>();
		if (null == scriptRoot)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupHolidayStoreCamera) -> GetComponent<PopupHolidayStoreCamera>() fail");
			Destroy(objRoot);
			return null;
		}
		
		scriptRoot.Init();
		return scriptRoot;
	}
	
	public void UpdateCurLebi()
	{
		int iBalance = 0;
		// The balance is queried only when the plugin exists. Without it iBalance stays 0, so "0"
		// is shown; a negative balance hides the label.
		if (PluginManager.Instance.InAppPlugIn)
		{
			iBalance = PluginManager.Instance.InAppPlugIn.iapRequestBalance(UserInfo.HubUID.ToString());
		}

		if (iBalance >= 0)
		{
			UnityUtil.SetLayerRecursively(m_textLastLebi.transform, UnityLayer.Show_NoInput);
			m_textLastLebi.LocalizedText = Localization.Get("#S7_Lebi") + " " + iBalance.ToString();
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_textLastLebi.transform, UnityLayer.Hide);
		}
	}

	private void OnTerms()
	{
		if(D.L)	Debug.Log("OnTerms");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		PluginManager.Instance.ShowTermsCancel();
	}


	private void OnDestroy()
	{
		// Cancels any icon loads registered under this popup, so none finish after it is
		// destroyed.
		ItemLoader.CancelLoadIcon(this);
	}
}
