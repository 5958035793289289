/*
 * Shows a limited-time store popup that offers two daily packages, and carries a purchase from the
 * tap through to the reward. Instantiate loads the prefab and runs Init. Show then orders the two
 * packages by cash, fills the item widgets and the topbar, pushes itself onto the popup and topbar
 * stacks, and reveals the panel once the background image has loaded. A tap on an item reaches
 * OnPurchase, which asks the server for the remaining daily count; RequestBuyItem then either
 * starts an in-app purchase through the plugin or, in the editor, reports a finished purchase
 * directly. The plugin callbacks and Delegate_ResPurchaseEnd share m_DailyStoreinfo, which must
 * keep holding the chosen package until the purchase ends.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

public class PopupLimitStoreV2Camera : MonoBehaviour, ITopbar, IPopupCamera
{
	public Camera m_camera;
	public UIPanel m_panel;
	public SpriteRoot m_imgBlack;
	public SpriteText m_textEnergy;
	public SpriteText m_textGold;
	public SpriteText m_textCash;
	/// <summary>
	/// Show writes the same notice string into this field and all four shadow fields, so the text
	/// draws as one layered label.
	/// </summary>
	public SpriteText m_textNotice;
	public SpriteText m_textNotice_Shadow;
	public SpriteText m_textNotice_Shadow2;
	public SpriteText m_textNotice_Shadow3;
	public SpriteText m_textNotice_Shadow4;
	public SpriteText m_textLastLebi;
	public UIButton m_btnOK;
	public UIButton m_btnCheckBox;
	public SpriteRoot m_imgCheck;
	SimpleImage m_imgDownLoad = null;
	
	/// <summary>
	/// Static, so the flag is shared by every instance and outlives this object; Show sets it to
	/// true.
	/// </summary>
	public static bool m_bFirstOpen = false;
	
	public Transform m_tmEnergy;
	public Transform m_tmGold;
	public Transform m_tmCash;
	public Transform m_tmBG;

	public GameObject m_BodyBack;
	public GameObject m_Terms;
	public GameObject m_Tail;
	public SpriteText m_textTermsDesc;
	public SpriteText m_textTermsBtn;
	public PopupLimitStoreV2Item[] m_LimitStoreItem;

	/// <summary>
	/// Checkbox, command and hide delegates start as empty delegates, so they can be invoked
	/// without a null check unless someone assigns null.
	/// </summary>
	public DelegateCheckBox m_delegateCheckBox = delegate(PopupLimitStoreV2Camera a, bool b) { };
	public DelegateCommand m_delegateCommand = delegate(bool a) { };
	public DelegateBuyEnd m_delBuyEnd = null;
	
	public DelegateCommand m_delCommand = delegate(bool a) { };
	public DelegateHide m_delHide = delegate() { };
	
	bool m_bCheck = false;
	TimeAnimation m_aniBlack = TimeAnimation.Empty;

	private GameObject[] m_btnToolTips = new GameObject[3];
	private TopbarUIType m_eTopbarUIType = TopbarUIType.None;
	
	/// <summary>
	/// The package currently being bought. OnPurchase sets it, and the purchase callbacks and the
	/// server response handler read it, so it must not change while a purchase is in flight.
	/// </summary>
	private DailyStoreInfo m_DailyStoreinfo;

	public Camera GetCamera()
	{
		return m_camera;
	}
	
	public void OnEscape()
	{
		OnClose();
	}
	
	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// The overlay's alpha is half the animation value, so a fully shown overlay (v = 1) has
		// alpha 0.5.
		m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, v * 0.5f);
		
		if ( ani == TimeAnimation.Ani.BeginShow )
		{
			// The overlay is resized to slightly more than full screen (factor 1.1) just before it
			// becomes visible, so its edges are not seen during the fade.
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if ( ani == TimeAnimation.Ani.EndHide )
			m_imgBlack.gameObject.SetActive(false);
	}
	
	void Awake()
	{
		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
		UnityUtil.SetButtonScript(this);
		
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		// HideJust puts the overlay in its hidden state at once, without a fade.
		m_aniBlack.HideJust();
	}

	void Start()
	{
		// Only the Korean layout shows the terms block, so the body background is stretched 1.1
		// times vertically and the tail moves down from -53 to -67 to make room for it.
		if (Localization.IsKO)
		{
			m_Terms.SetActive(true);
			m_BodyBack.transform.localScale = new Vector3(1, 1.1f, 1);
			m_Tail.transform.localPosition = new Vector3(0, -67, -2);

			OfferCancelManager.InitStyle(m_Terms, m_textTermsDesc, m_textTermsBtn);
		}
		else
		{
			m_Terms.SetActive(false);
			m_BodyBack.transform.localScale = new Vector3(1, 1, 1);
			m_Tail.transform.localPosition = new Vector3(0, -53, -2);
		}
	}


	void SetTopbarValue()
	{
		m_textEnergy.Text = string.Format("{0}/{1}", UserInfo.Data.m_iEnergy, UserInfo.FullEnergy);
		m_textGold.Text = string.Format("{0:n0}", UserInfo.Data.m_iGold);
		m_textCash.Text = string.Format("{0:n0}", UserInfo.Data.m_iCash);
		
		Localization.ResizeToSinglelineText(m_textEnergy, m_textEnergy.Text);
		Localization.ResizeToSinglelineText(m_textGold, m_textGold.Text);
		Localization.ResizeToSinglelineText(m_textCash, m_textCash.Text);
	}
	
	/// <summary>
	/// Refreshes the topbar and the balance label, sets the checkbox and OK labels, and plays the
	/// confirm sound. Show calls it; the return value is always 0.
	/// </summary>
	int Reflash()
	{
		SetTopbarValue();

		if ( InAppCallBack.IsLebi )
		{
			UpdateCurLebi();
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_textLastLebi.transform, UnityLayer.Hide);
		}

		m_btnCheckBox.spriteText.LocalizedText = "#FirstScene_NotLookBack";
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		m_btnOK.spriteText.Text = Localization.Get("#ButtonOK");
		
		return 0;
	}
	
	void Update()
	{
		m_aniBlack.Update();
	}
	
	void Init( bool bDoNotShowAgain )
	{			
		UnityUtil.SetButtonScript(this);
		
		// Rebuilds the overlay animation that Awake also builds, so the overlay starts hidden
		// after Instantiate whatever state Awake left.
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();

		string last_date = UserInfo.GetFirstEnter("PopupLimitStoreV2Camera");
		
		m_bCheck = false;
		// The box starts ticked only when the stored date is today or later. Example: a stored
		// date of yesterday gives TotalDays 1, so m_bCheck is false; a stored date of today gives
		// 0, so it is true.
		if ( last_date != null && last_date != string.Empty )
		{
			DateTime last_time = Convert.ToDateTime(last_date);
			TimeSpan elapse_time = DateTime.Today.Subtract(last_time);
			
			m_bCheck = elapse_time.TotalDays > 0 ? false : true;
		}
		
		if ( m_bCheck )
		{
			UnityUtil.SetLayerRecursively(m_imgCheck, UnityLayer.Show_NoInput);
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_imgCheck, UnityLayer.Hide);
		}
	}

	public void Show(DailyStoreInfo dailystroeinfo, DailyStoreInfo dailystroeinfo2)
	{
		// Both packages are required; if either is null, nothing is pushed or shown.
		if (dailystroeinfo == null || dailystroeinfo2 == null)
			return;
		
		PopupCameraManager.Push(this, this.GetType().ToString());
		
		DailyStoreInfo small, large;
		// The package with more cash goes to the second widget. Example: cash 300 against 100 puts
		// the 100 package in slot 0. On equal cash, the first argument counts as the small one.
		if (dailystroeinfo.m_iCash > dailystroeinfo2.m_iCash)
		{
			small = dailystroeinfo2;
			large = dailystroeinfo;
		}
		else
		{
			small = dailystroeinfo;
			large = dailystroeinfo2;
		}

		// Widgets beyond the array length are skipped, so an array with one entry shows only the
		// smaller package.
		if(m_LimitStoreItem != null)
		{
			if(m_LimitStoreItem.Length >= 1 )
			{
				m_LimitStoreItem[0].SetData(small, OnPurchase);
			}
			
			if(m_LimitStoreItem.Length >= 2 )
			{
				m_LimitStoreItem[1].SetData(large, OnPurchase);
			}
		}

		// The event day comes from the first argument, not from the sorted small or large package.
		string strNotice = Localization.Get("#DailyStore_Notice00", dailystroeinfo.m_iEventDay);
		m_textNotice.Text = strNotice;
		m_textNotice_Shadow.Text = strNotice; 
		m_textNotice_Shadow2.Text = strNotice; 
		m_textNotice_Shadow3.Text = strNotice; 
		m_textNotice_Shadow4.Text = strNotice; 


		Reflash();
		
		// Show returns before the panel is visible; ShowAfter brings it in once the background
		// image has arrived.
		StartCoroutine(ShowAfter());

		m_bFirstOpen = true;

		GParticleCamera.PushTopbar(this);
	}
	
	public void Hide()
	{
		// Undoes Show's pushes onto the topbar and popup stacks; the panel dismissal and
		// destruction follow in HideAfter.
		GParticleCamera.PopTopbar(this);

		PopupCameraManager.Pop(this);		

		StartCoroutine(HideAfter());
	}

	IEnumerator ShowAfter()
	{
		// Uses the .jpg background if one exists under patch_data in persistent storage; otherwise
		// it requests the .png name.
		string fname = "limitedstore_v2_bg.jpg";
		if (!File.Exists(Application.persistentDataPath + "/patch_data/" + fname))
		{
			fname = "limitedstore_v2_bg.png";
		}

		NpcImageLoader.LoadNpcImage(new NpcImageLoader.NpcLoaderArgument { fname = fname }, (SimpleImage simg) =>
		{
			simg.transform.parent = m_tmBG;
			simg.transform.localPosition = new Vector3(0, 0, -1);
			// The loaded image is parented to m_tmBG at z -1 and scaled 36 times, to fit the
			// popup's coordinate units.
			simg.transform.localScale = new Vector3(36.0f, 36.0f, 1);

			m_imgDownLoad = simg;
		});

		// Waits frame by frame until the loader callback has stored the image, so the panel never
		// appears before its background.
		while (m_imgDownLoad == null)
			yield return null;

		yield return null;

		m_aniBlack.Show(true);
		m_panel.BringIn();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}

	IEnumerator HideAfter()
	{
		// Waits one frame, then dismisses the panel, fades the overlay, notifies m_delHide and
		// destroys the whole popup object.
		yield return null;

		m_panel.Dismiss();
		m_aniBlack.Show(false);
		m_delHide();
		
		DestroyImmediate(gameObject);
	}
	
	void OnYes()
	{
		OnClose();
	}
	
	void OnClose()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);
		Hide();
	}
	
	void OnPurchase(DailyStoreInfo info)
	{
		m_DailyStoreinfo = info;

		// When the device cannot pay, the blocking-payment popup is shown and no server request is
		// sent.
		if (!PluginManager.CanMakePayment)
		{
			PopupCamera.ShowBlockPayment();
			return;
		}

		if(D.L) Debug.Log("PopupLimitStoreV2Camera.OnYes");

		if (m_DailyStoreinfo == null )
		{
			if(D.L) Debug.LogError("OnYes  >>> m_DailyStoreinfo == null");
			return;
		}

		FishingReqDailyPackage req = new FishingReqDailyPackage();
		req.m_strProductID = m_DailyStoreinfo.m_strID;
		// The server reply carries how many purchases of this package are still allowed today.
		// That count updates the shared store data before the buy starts.
		PhpManager.Instance.SendRequest(req, delegate(FishingResDailyPackage res) 
		                                {
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}

			m_DailyStoreinfo = DailyStoreData.SetBuyCount(m_DailyStoreinfo.m_strID, res.m_iDailyStoreLeftCount);

			string strNotice = Localization.Get("#DailyStore_Notice00", m_DailyStoreinfo.m_iEventDay);
			m_textNotice.Text = strNotice;
			m_textNotice_Shadow.Text = strNotice;

			// A count of zero means today's limit is reached, so the close notice is shown instead
			// of starting a purchase.
			if (res.m_iDailyStoreLeftCount > 0)
			{
				RequestBuyItem();
			}
			else
			{
				PopupCamera.InstantiateSimple("#DailyStore_Close");
			}
		});
	}
	
	void OnCheckBox()
	{
		m_bCheck = !m_bCheck;
		
		if (m_bCheck)
		{
			UnityUtil.SetLayerRecursively(m_imgCheck, UnityLayer.Show_NoInput);
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_imgCheck, UnityLayer.Hide);
		}
		
		// Tells the listener the new checkbox state after each toggle.
		if ( m_delegateCheckBox != null )
			m_delegateCheckBox(this, m_bCheck);
	}

	void RequestBuyItem()
	{
		if (m_DailyStoreinfo == null )
		{
			if(D.L) Debug.LogError("RequestBuyItem  >>> m_DailyStoreinfo == null");
			return;
		}

		if(D.L) Debug.Log("inapp source : "+PluginManager.GetInAppProductID(m_DailyStoreinfo.m_strID));
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		
		// Picks a default price by language. If GetInAppPrice knows this product, its price
		// replaces the default.
		string strPrice;
		switch ( OptionInfo.eLanguage )
		{
		case LANGUAGE_OPTION.EN_KO:	strPrice = m_DailyStoreinfo.m_strPrice_KO; break;
		case LANGUAGE_OPTION.EN_JP:	strPrice = m_DailyStoreinfo.m_strPrice_JP; break;
		default:						strPrice = m_DailyStoreinfo.m_strPrice_EN; break;
		}

		strPrice = PluginManager.GetInAppPrice(m_DailyStoreinfo.m_strID, strPrice);

		// In Lebi mode, the store's formatted price, when it is non-empty, replaces the price, and
		// the Lebi label is appended after a space.
		if (InAppCallBack.IsLebi)
		{
			ItemList item = PluginManager.FindInAppItem(m_DailyStoreinfo.m_strID);
			if (item != null && item.formattedString.Length > 0)
				strPrice = item.formattedString;

			strPrice = strPrice + " " + Localization.Get("#S7_Lebi");
		}

		if(!Application.isEditor)
		{
			string source   = PluginManager.GetInAppProductID( m_DailyStoreinfo.m_strID );
			// Appending the current tick count makes the order key differ on every call for the
			// same product.
			string key      = source + ".orderkey" + DateTime.Now.Ticks;

			if(D.L) Debug.Log("HUB UID befor buy: " + UserInfo.HubUID + " userUid :" + UserInfo.UserUID);
			
			string hub_uid  = UserInfo.HubUID.ToString();

			if(D.L) Debug.Log("InAppPlugin.iapBuyItem: data_id="+m_DailyStoreinfo.m_strID+", source="+source+", key=" + key + ", hub_uid=" + hub_uid);

			//-- Plugin에 delegate를 연결한다.
			PluginManager.Instance.InAppCB.SetBuySuccessDelegate(new InAppCallBack.DelegateBuySuccess(this.PluginInApp_EndBuySuccess));
			// The success, failure and cancel callbacks are registered before the purchase starts,
			// so whichever one the plugin fires reaches this popup.
			PluginManager.Instance.InAppCB.SetBuyFailedDelegate (new InAppCallBack.DelegateBuyFailed(this.PluginInApp_EndBuyFailed ));
			PluginManager.Instance.InAppCB.SetBuyCancelDelegate (new InAppCallBack.DelegateBuyCancel(this.PluginInApp_EndBuyCancel ));
			
			// 서버에 체크하여 문제가 없으면 결재를 진행한다.
			FishingReqCheck req = new FishingReqCheck();
			// The plugin purchase starts only after the server accepts the purchase_ready check;
			// on a failed reply, only the error popup is shown.
			req.m_strAction = "purchase_ready";     
			PhpManager.Instance.SendRequest(req, delegate(FishingResCheck res)
				{
					if (res.IsReturnFail)
					{
						PopupCamera.ShowProtocolErrorMsg(res);
						return;
					}
					
					//-- iap 구매 진행

					PluginManager.Instance.InAppPlugIn.iapBuyItem(	source, 
					                                              	1,
					                                              	hub_uid, 
					                                              	key);
					//-- Loading 을 대기시킨다.
					UIManager.SafeLockInput();
					// Input stays locked and loading stays visible until a success, failure or
					// cancel callback unlocks them.
					PluginManager.Instance.ShowLoading();
				});	
		}
		else
		{
			//-- 유료화를 구매하였다 보내준다.
			FishingReqPurchaseEnd3 req = new FishingReqPurchaseEnd3();
			
			// In the editor, the store is skipped and the purchase end is reported at once with a
			// fixed transaction and market ID. The reply goes to the same handler a real purchase
			// uses.
			req.m_strItemID	= m_DailyStoreinfo.m_strID;
			req.m_strPrice	= strPrice;
			req.m_strProductID  = PluginManager.GetInAppProductID( m_DailyStoreinfo.m_strID );
			req.m_strTransactionID	= "editor";
			req.m_strMarketID	= "ED";
			
			PhpManager.Instance.SendRequest(req, Delegate_ResPurchaseEnd);
		}
	}
	
	void Delegate_ResPurchaseEnd(FishingResPurchaseEnd3 res)
	{
		if (res.IsReturnFail)
		{
			// On failure, the handler returns before rewards, the buy-count update, iapBuyFinish
			// and m_delBuyEnd.
			PopupCamera.ShowProtocolErrorMsg(res, "#BuyWaitFail");
			return;
		}
		
		// The energy effect plays only when AddEnergy reports a positive amount; gold and cash
		// effects likewise need a positive amount in the reply.
		int real = m_DailyStoreinfo.AddEnergy();
		if (real > 0)
			GParticleCamera.PlayEnergy(real, new Vector3(0, 0, 0));
		
		if (res.m_iAddGold > 0)
			GParticleCamera.PlayGold( res.m_iAddGold, new Vector3(0, 0, 0));

		if (res.m_iAddCash > 0)
			GParticleCamera.PlayCash( res.m_iAddCash, new Vector3(0, 0, 0) );

		// Stores the server's remaining count, so the next OnPurchase sees an up-to-date package.
		m_DailyStoreinfo = DailyStoreData.SetBuyCount(m_DailyStoreinfo.m_strID, res.m_iDailyStoreLeftCount);
		
		string strNotice = Localization.Get("#DailyStore_Notice00", m_DailyStoreinfo.m_iEventDay);
		m_textNotice.Text	= strNotice;
		m_textNotice_Shadow.Text	= strNotice;

		if (PluginManager.Instance.InAppPlugIn != null)
		{
			// Completes the purchase on the plugin side only after the server has confirmed it.
			PluginManager.Instance.InAppPlugIn.iapBuyFinish();
		}
		
		if (m_delBuyEnd != null)
		{
			m_delBuyEnd();
		}
		
		bool bGuest2Hub = Hub2Manager.Instance.IsGuest;
		bool bCheckedStartBonus = (UserInfo.GetFirstEnter("rec_hub_by_inapp") != null) ? true : false;
		bool bDidStartBonus = (bGuest2Hub && (!bCheckedStartBonus));
	}
	
	void PluginInApp_EndBuySuccess(string product_id, string[] args)
	{
		// Unlocks the input that RequestBuyItem locked, before the server confirmation is even
		// sent.
		UIManager.SafeUnlockInput();
		PluginManager.Instance.HideLoading();

		if(D.L) Debug.Log("inappv2: PluginInApp_EndBuySuccess");

		for(int i=0; i<args.Length; i++) {
			if(D.L) Debug.Log("inappv2: ["+i+"], " + args[i]);
		}

		ItemList inapp_item = PluginManager.FindInAppItem(m_DailyStoreinfo.m_strID);
		if(D.L && inapp_item != null) Debug.Log("inappv2: pid="+inapp_item.productID);
		if(D.L && inapp_item != null) Debug.Log("inappv2: fms="+inapp_item.formattedString);
		if(D.L && inapp_item != null) Debug.Log("inappv2: tit="+inapp_item.localizedTitle);
		if(D.L && inapp_item != null) Debug.Log("inappv2: dsc="+inapp_item.localizedDescription);

		//-- 구매가 완료되었다.
		FishingReqPurchaseEnd3 req = new FishingReqPurchaseEnd3();
		req.m_strItemID  = m_DailyStoreinfo.m_strID;		// 서버에서 Hub_Item_Data_Id로 사용함.
		// If the store has no item for this ID, the price and title go out as empty strings.
		req.m_strPrice   = inapp_item != null ? inapp_item.formattedString : string.Empty;	    // 사용금액.
		req.m_strProductID   = product_id;
		req.m_strTitle   = inapp_item != null ? inapp_item.localizedTitle : string.Empty;		// 금액과 함께 전송되어 영수증 확인시 교차 확인용.

		if (PluginCommonSetting.IsGoogle)
		{
			// 레비 빌링.
			if(InAppCallBack.IsLebi) 
			{     
				req.m_strLeviBilling = args[12];
				req.m_strMarketID	= "LB";
				if(D.L) Debug.LogError("Lebi m_strMarketID:"+req.m_strMarketID+"Lebi m_strLeviBilling : "+req.m_strLeviBilling);
			} 
			else 
			{
				req.m_strGoogleReceipt		= args[35];	// [35] m_pluginGoogleIab.purchaseGetReceipt();
				req.m_strGoogleSignature	= args[36];	// [36] m_pluginGoogleIab.purchaseGetSignature();
				req.m_strMarketID			= "GO";
			}
		}
		else
		{
			if(D.L) Debug.LogError("PluginInApp_EndBuySuccess: unknown store="+Store.Google);
		}

		// The server reply first goes through the shared reward handler. Payment tracking follows
		// only on success.
		PhpManager.Instance.SendRequest(req, delegate(FishingResPurchaseEnd3 res) {
			Delegate_ResPurchaseEnd( res );

			if(!res.IsReturnFail) 
			{
				// PAP용.
				try {
					double usd = PluginManager.GetInAppUSDPrice(product_id);  // product_id=상품코드
					Partytrack.sendPayment(inapp_item.localizedTitle, 1, "USD", usd);	
					
					// 원스트림.
					if (PluginCommonSetting.IsGoogle)
					{
						PluginManager.Instance.MATSendPayment(inapp_item.localizedTitle, 1, "USD", usd, res.m_strTransactionID);
					}
				} catch {
				}
			}
		});
	}
	
	void PluginInApp_EndBuyFailed()
	{
		//인앱 상품을 구매하다가 실패하면 오는 부분.
		if(D.L) Debug.LogError("PluginInApp_EndBuyFailed");
		// Failure handling runs as a coroutine: 0.5 s before unlocking input and hiding loading,
		// then another 0.5 s before the message appears.
		StartCoroutine(PluginInApp_EndBuyFailedAfter("#BuyWaitFail")); 
	}
	
	void PluginInApp_EndBuyCancel()
	{
		//인앱 상품을 구매하다가 취소하면 오는부분..
		if(D.L) Debug.LogWarning("PluginInApp_EndBuyCancel");

		// A cancel unlocks input and hides loading but shows no message.
		UIManager.SafeUnlockInput();
		PluginManager.Instance.HideLoading();
	}
	
	IEnumerator PluginInApp_EndBuyFailedAfter(string text)
	{
		if(D.L) Debug.Log("PluginInApp_EndBuyFailedAfter 1");
		yield return new WaitForSeconds(0.5f);
		if(D.L) Debug.Log("PluginInApp_EndBuyFailedAfter 2");
		UIManager.SafeUnlockInput();
		PluginManager.Instance.HideLoading();
		yield return new WaitForSeconds(0.5f);
		PopupCamera.InstantiateSimple(text);
		if(D.L) Debug.Log("PluginInApp_EndBuyFailedAfter 3");
	}

	/// <summary>
	/// Loads the popup prefab and runs Init on it. The caller must still call Show. Returns null
	/// and destroys the instance if the prefab lacks this component.
	/// </summary>
	public static PopupLimitStoreV2Camera Instantiate( bool bDoNotShowAgain )
	{
		UnityEngine.Object prefab = Resources.Load("UI/PopupPanel/PopupLimitStoreV2Camera");
		
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		PopupLimitStoreV2Camera ui = go.GetComponent<PopupLimitStoreV2Camera>();
		
		if (null == ui)
		{
			if(D.L) Debug.LogError("Resources.Load(PopupLimitStoreV2Camera) -> GetComponent<PopupLimitStoreV2Camera>() fail");
			UnityEngine.Object.Destroy(go);
			return null;
		}
		
		ui.Init(bDoNotShowAgain);
		
		return ui;
	}


	public Component GetComponent()
	{
		return this;
	}
	
	public Vector3 GetGoldScreenPos()
	{
		// Converts the topbar anchor to screen coordinates through this popup's own camera, so
		// reward particles can fly to it.
		return GetCamera().WorldToScreenPoint( m_tmGold.position );
	}

	public Vector3 GetCashScreenPos()
	{
		return GetCamera().WorldToScreenPoint( m_tmCash.position );
	}
	
	public Vector3 GetXpScreenPos()
	{
		return GParticleCamera.GetFirstXpScreenPos(GetComponent());
	}
	
	public Vector3 GetEnergyScreenPos()
	{
		return GetCamera().WorldToScreenPoint( m_tmEnergy.position );
	}

	/// <summary>
	/// This parses the on-screen number back into the start of the count-up. The commas that
	/// "{0:n0}" adds are removed first. The current culture's group separators are accepted.
	/// </summary>
	public void SetGold()
	{
		string str = m_textGold.Text.Replace(",", string.Empty);
		int cur = int.Parse(str, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
		
		// Counts the label up from its on-screen value to the stored gold.
		StartCoroutine( SetGoldAfter(cur, UserInfo.Data.m_iGold) );
	}	
	
	/// <summary>
	/// Refreshes the topbar and balance label without the sounds and button labels that Reflash
	/// also sets.
	/// </summary>
	public void SetShow()
	{
		SetTopbarValue();

		if ( InAppCallBack.IsLebi )
		{
			UpdateCurLebi();
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_textLastLebi.transform, UnityLayer.Hide);
		}
	}
	
	public void SetCash()
	{
		string str = m_textCash.Text.Replace(",", string.Empty);
		int cur = int.Parse(str, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
		
		StartCoroutine( SetCashAfter(cur, UserInfo.Data.m_iCash) );

		// Cash changes can affect the shown balance, so the Lebi label is refreshed along with the
		// count.
		if ( InAppCallBack.IsLebi )
		{
			UpdateCurLebi();
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_textLastLebi.transform, UnityLayer.Hide);
		}
	}
	
	public void SetExp()
	{
	}
	
	public void SetEnergy()
	{
		// Reads the current value from the part before "/"; for example, "25/100" gives 25.
		string[] str = m_textEnergy.Text.Split('/');
		int cur = int.Parse(str[0]);
		
		StartCoroutine(SetEnergyAfter(cur, UserInfo.Data.m_iEnergy));
	}
	
	IEnumerator SetEnergyAfter(int start, int end)
	{
		SpriteText text = m_textEnergy;
		
		// Real time since startup is used, so the count-up runs for one second even if the game's
		// time scale changes.
		float last = Time.realtimeSinceStartup;
		float life = 1.0f;
		float delta;
		do
		{
			delta = Time.realtimeSinceStartup - last;
			float r = delta / life;
			
			int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, r, 1.0f, start, end);
			text.Text = string.Format("{0}/{1}", cur, UserInfo.FullEnergy);
			
			yield return null;
		} while (delta < life);
		// After the loop, the exact end value is written, so the final text does not depend on the
		// rounding of the last interpolated frame.
		text.Text = string.Format("{0}/{1}", end, UserInfo.FullEnergy);
		
		// If the final text wraps onto more than one line it is shrunk to one line; otherwise the
		// character size goes back to 6.2.
		if (m_textEnergy.GetDisplayLineCount() > 1)
			Localization.ResizeToSinglelineText(m_textEnergy, m_textEnergy.Text);
		else if ( m_textEnergy.characterSize != 6.2f )
			m_textEnergy.SetCharacterSize(6.2f);
	}

	IEnumerator SetGoldAfter(int start, int end)
	{
		SpriteText text = m_textGold;
		
		float last = Time.realtimeSinceStartup;
		float life = 1.0f;
		float delta;
		do
		{
			delta = Time.realtimeSinceStartup - last;
			float r = delta / life;
			
			int cur = (int)UnityUtil.InterpolationD(EZAnimation.EASING_TYPE.Linear, r, 1.0f, start, end);
			text.Text = string.Format("{0:n0}", cur);
			
			yield return null;
		} while (delta < life);
		text.Text = string.Format("{0:n0}", end);
		
		if (m_textGold.GetDisplayLineCount() > 1)
			Localization.ResizeToSinglelineText(m_textGold, m_textGold.Text);
		else if ( m_textGold.characterSize != 6.2f )
			m_textGold.SetCharacterSize(6.2f);
	}

	IEnumerator SetCashAfter(int start, int end)
	{
		SpriteText text = m_textCash;
		
		float last = Time.realtimeSinceStartup;
		float life = 1.0f;
		float delta;
		do
		{
			delta = Time.realtimeSinceStartup - last;
			float r = delta / life;
			
			int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, r, 1.0f, start, end);
			text.Text = string.Format("{0:n0}", cur);
			
			yield return null;
		} while (delta < life);
		text.Text = string.Format("{0:n0}", end);
	}

	public void UpdateCurLebi()
	{
		// 레비에 남아있는 돈을 보여준다.
		int remain_cash = 0;
		// With no plugin instance the balance stays 0, so the label shows 0.
		if (!!PluginManager.Instance.InAppPlugIn)
		{
			remain_cash = PluginManager.Instance.InAppPlugIn.iapRequestBalance(UserInfo.HubUID.ToString());
		}
		
		// A negative balance hides the label. Example: a balance of 1200 shows the Lebi label
		// text, a space, then 1200.
		if (remain_cash >= 0)
		{
			UnityUtil.SetLayerRecursively(m_textLastLebi.transform, UnityLayer.Show_NoInput);
			m_textLastLebi.LocalizedText = Localization.Get("#S7_Lebi") + " " + remain_cash;
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_textLastLebi.transform, UnityLayer.Hide);
		}
	}

	void OnTerms()
	{
	   if (D.L)			{ Debug.Log("OnTerms"); }
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		// Plays the press sound, then asks the plugin to open the terms-cancel screen.
		PluginManager.Instance.ShowTermsCancel();
	}
	
	void OnDestroy()
	{
		// Cancels any icon loads still pending for this popup when it is destroyed.
		ItemLoader.CancelLoadIcon(this);
	}

	/// <summary>
	/// This popup shows no guild counters, so the guild positions are zero and the guild setters do
	/// nothing.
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
	/// <summary>
	/// Receives the popup and the checkbox state after each toggle.
	/// </summary>
	public delegate void DelegateCheckBox(PopupLimitStoreV2Camera popup, bool isCheck);
	public delegate void DelegateCommand(bool bYes);
	public delegate void DelegateHide();
	public delegate void DelegateBuyEnd();
}
