/*
 * Shows a shop package detail popup and runs its in-app purchase flow. Init(type) gathers the
 * matching package IDs and builds list rows or item icons. It then lays out and scales the frame
 * for that type, fills the price or OK button, and refreshes item state. Show and Hide push or pop
 * the popup camera and run coroutines that fade a black backdrop, fetch a banner for the low-price
 * type, and bring the panel in or dismiss and destroy it. Purchase, the store callbacks and the
 * server purchase-end reply share the static product ID and the end delegate, and finish through
 * OnClose and m_delegateBuyAfter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PopupShopV7SpecialInappDetail : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateHide(PopupShopV7SpecialInappDetail popup);
	public delegate void DelegateCommand(PopupShopV7SpecialInappDetail popup);
	public delegate void DelegatePurchaseEnd();

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it refers to the most recently awakened popup; a
	/// second popup overwrites it.
	/// </summary>
	public static PopupShopV7SpecialInappDetail Instance = null;

	public Camera m_cameraPopup;
	public SpriteBase m_imgBlack;
	public UIPanel m_uiPanel;

	[Header("Top UI")]
	public SpriteBase m_bgTop;			// top bg
	public SpriteText m_textName;		// name
	public UIButton m_btnX;				// X button
	public Transform m_Banner;			// banner
	public SpriteBase m_imgBanner;		// banner img
	public SpriteText m_textLebi;		// lebi text

	[Header("Center UI")]
	public SpriteBase m_bgCenter;		// center bg

	public Transform m_tmCenter;				// package group
	public Transform m_tmPackageInfo;			// dailypackage info
	public SpriteBase m_BGPackageInfo;			// packageinfo bg
	public UIButton m_ToolTipButton;			// packageinfo tooltip
	public UIScrollText m_desc;					// packageinfo desc
	public SpriteBase m_bgPackageBottomBack;    // packageinfo bottom weird img

	public Transform m_tmPackageItems;	// dailypackage items
	public SpriteBase m_imgListBack;	// daily item list back img
	public UIScrollList m_list;			// daily item list
	public UISlider m_slider;			// daily item list slider
	public SpriteBase m_sliderBG;		// daily item list slider bg

	public UIButton m_bottomButton;		// bottom btn only for shard jp

	[Header("--Special / LowPrice Package--")]
	public Transform m_tmSpecialPackage;                // special package UI
	public Transform m_tmSpecialPackageIcon;            // item icons
	public SpriteBase m_imgSpecialPackageUpperBG;       // upper BG
	public SpriteBase m_imgSpecialPackageLowerBG;       // lower BG

	public Transform m_tmBanner;                        // Banner info
	public Transform m_tmBannerImg;                     // Banner image

	public SpriteText m_SpecialPackageDescText;		    // Special package desc
	public SpriteText[] m_arrLowPricePackageDescText;	// Low price package desc

	public UIScrollList m_listSpecialPackage;	// item info list
	public UISlider m_sliderSpecialPackage;		// item info list slider

	public Transform m_tmEnergyIcon;            // Display Energy icon
	public Transform m_tmGoldIcon;              // Display Gold Icon
	public Transform m_tmCashIcon;              // Display Cash Icon

	[Header("--Special / LowPrice Package End--")]
	public Transform		m_tmTerms; //cancel의 부모
	public SpriteBase       m_TermsBG;
	public SpriteText		m_TermsText;
	public UIButton			m_TermsButton;
	public SpriteText		m_TermsButtonText;
	public SpriteBase       m_TermsBackBG;

	[Header("Bottom UI")]
	public SpriteBase m_bgBottom;	// bottom bg
	public SpriteText m_textButton;	// price (or OK button)

	///////////////////////// 

	PACKAGESTORE_TYPE m_type;

	public DelegateHide m_delegateHide;
	public DelegateCommand m_delegateCommand;

	float fScreenWidth;
	float fScreenHeight;

	List<PopupShopV7SpecialInappDailyItem> m_listDailyItem = new List<PopupShopV7SpecialInappDailyItem>();
	List<PopupShopV7SpecialInappDetailItem> m_listDetailItem = new List<PopupShopV7SpecialInappDetailItem>();

	/// <summary>
	/// Seconds of real time RequestBannerImage waits for a web download before it gives up and
	/// leaves the banner empty.
	/// </summary>
	float m_timeover_download = 5.0f;

	// preview black ani
	TimeAnimation m_aniBlack = new TimeAnimation(1f, delegate (float a, TimeAnimation.Ani b) { });

	/////////////////////////

	Vector2 ratio = new Vector2(1.0f, 1.0f);
	/// <summary>
	/// Extra height in the popup's local units that InitLayoutUI gives the daily list. Half of it
	/// goes to moving the top frame up and half to moving the bottom frame down.
	/// </summary>
	float dailyAddHeight = 10.0f;

	///////////

	public delegate void DelegateBuyAfter(PACKAGESTORE_TYPE type);
	public DelegateBuyAfter m_delegateBuyAfter;

	///////////

	public DelegatePurchaseEnd m_delBuyEnd = () => { };
	/// <summary>
	/// Static, so it is shared by every instance: the product ID from the latest Purchase call is
	/// what the success callback looks up, even if another popup made that call.
	/// </summary>
	private static string m_strIapID = "";


	/// <summary>
	/// Fades the backdrop to at most half opacity (v 1 gives alpha 0.5). On BeginShow it is sized
	/// to 1.1 times full screen and enabled before it becomes visible; on EndHide it is disabled
	/// once fully faded.
	/// </summary>
	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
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

	public Camera GetCamera()
	{
		return m_cameraPopup;  // 카메라
	}

	/// <summary>
	/// Back-key path: closes the popup through Hide without calling m_delegateCommand, unlike the X
	/// and bottom buttons, which go through OnClose.
	/// </summary>
	public void OnEscape()
	{
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	void Awake()
	{
		Instance = this;
		UnityUtil.CheckRenderCamera(this, m_cameraPopup); // UI카메라
	}

	void OnDestroy()
	{
		Instance = null;
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	/// <summary>
	/// Order matters. Rows are added before InitLayoutUI so that m_list.Count reflects them when it
	/// decides on scrolling. The three currency icons are hidden before InitLayoutUI because its
	/// special-price branch calls AddItemInfoInList, which turns on the ones it uses.
	/// </summary>
	public void Init(PACKAGESTORE_TYPE type)
	{
		m_type = type;

		UnityUtil.SetButtonScript(this);
		m_aniBlack = new TimeAnimation(0.1f, DelegateAniBlack);
		// Starts the backdrop fully hidden so nothing shows until Show fades it in.
		m_aniBlack.HideJust();

		m_textName.LocalizedText = SpecialPackageInfo.GetPackageName(m_type);

		m_desc.Init();
		m_desc.SetText(SpecialPackageInfo.GetPopupDesc(m_type));

		// Collects the IDs of every product whose type matches, keeping their order in the package
		// list; an empty result leaves m_list empty.
		List<string> listID = new List<string>();
		foreach (PackageSpecialProductInfo info in PackageSpecialData.m_Packagelist)
		{
			if (info.m_eType == type)
			{
				listID.Add(info.m_strID);
			}
		}

		m_listDailyItem.Clear();
		m_listDetailItem.Clear();
		for (int i = 0; i < listID.Count; i++)
		{
			AddList(listID[i]);
		}

		//Energy Gold Cash Icon Default Setting
		m_tmGoldIcon.gameObject.SetActive(false);
		m_tmCashIcon.gameObject.SetActive(false);
		m_tmEnergyIcon.gameObject.SetActive(false);

		InitLayoutUI();

		InitPopupScale();

		InitPackageUI();
		UpdateUI();
	}

	/// <summary>
	/// Enlarges the popup only when the screen is wider than the center background plus 20 units.
	/// Both axes then take the smaller of the width fit and the height fit, which keeps the aspect
	/// ratio. Example: orthographicSize 80 gives height 160; at 1920x1080 the width is about 284.4.
	/// With a center width of 200 the width fit is about 1.42. Frame heights 30+100+20 give a
	/// height fit of about 1.07, so both axes become 1.07.
	/// </summary>
	void InitPopupScale()
	{
		float addheight = 0f;
		// japan
		if (InAppCallBack.IsLebi)
		{
			// Extra frame height counted only when the balance text is shown, so the height fit
			// leaves room for it.
			addheight = 3f + 4f;
		}


		fScreenHeight = m_cameraPopup.orthographicSize * 2;
		fScreenWidth = fScreenHeight * Screen.width / Screen.height;
		if (fScreenWidth - 20 > m_bgCenter.width)
		{
			ratio.x = fScreenWidth / m_bgCenter.width;
			ratio.y = fScreenHeight / (m_bgTop.height + m_bgCenter.height + m_bgBottom.height + addheight);
			if (ratio.x > ratio.y)
			{
				ratio.x = ratio.y;
			}
			else
			{
				ratio.y = ratio.x;
			}
		}

		EZAnimation.ANIM_TYPE type = EZAnimation.ANIM_TYPE.Scale;
		// The scale is applied by rewriting the target of every Scale step in the panel's
		// BringInForward transition. If that transition is missing, the popup opens at its
		// authored size.
		EZTransition info = m_uiPanel.GetTransition(UIPanelManager.SHOW_MODE.BringInForward);
		if (info != null)
		{
			for (int i = 0; i < info.animationTypes.Length; i++)
			{
				if (info.animationTypes[i] == type)
				{
					info.animParams[i].vec2 = new Vector3(ratio.x, ratio.y, 1.0f);
				}
			}
		}
	}

	/// <summary>
	/// Sets up the shared frame before the type-specific content. It adjusts the frame for the
	/// terms block and the balance text. Special and low-price packages branch off to their own
	/// builders and return early. Other types size the item list and decide whether it needs a
	/// slider.
	/// </summary>
	void InitLayoutUI()
	{
		PACKAGESTORE_TYPE type = m_type;
		bool bScroll = false;
		float height = 0f;

		// When the terms block is hidden, the center shrinks by its height and the top and bottom
		// frames each move half that height inward, so the frame stays closed. Example: a terms
		// height of 12 shrinks the center by 12, moves the top down 6 and moves the bottom up 6.
		if (!Localization.IsKO)
		{
			m_imgListBack.SetSize(m_imgListBack.width, m_imgListBack.height);
			TransformUtil.LocalPositionY(m_imgListBack.transform, m_imgListBack.transform.localPosition.y);

			m_tmTerms.gameObject.SetActive(false);

			m_bgCenter.SetSize(m_bgCenter.width, m_bgCenter.height - m_TermsBG.height);
			TransformUtil.LocalPositionY(m_tmCenter.transform, m_tmCenter.transform.localPosition.y - m_TermsBG.height / 2f);
			TransformUtil.LocalPositionY(m_bgTop.transform, m_bgTop.transform.localPosition.y - m_TermsBG.height / 2f);
			TransformUtil.LocalPositionY(m_bgBottom.transform, m_bgBottom.transform.localPosition.y + m_TermsBG.height / 2f);
			TransformUtil.LocalPositionY(m_bgPackageBottomBack.transform, m_bgPackageBottomBack.transform.localPosition.y + m_TermsBG.height);
		}
		else
		{
			OfferCancelManager.InitStyle(m_tmTerms.gameObject, m_TermsText, m_TermsButtonText);
		}

		// japan
		if (InAppCallBack.IsLebi)
		{
			UpdateCurLebi();
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_textLebi.transform, UnityLayer.Hide);
		}

		if (type == PACKAGESTORE_TYPE.SPECICAL_PRICE || type == PACKAGESTORE_TYPE.LOW_PRICE)
		{
			// package
			m_tmPackageInfo.gameObject.SetActive(false);
			m_tmPackageItems.gameObject.SetActive(false);

			if (type == PACKAGESTORE_TYPE.SPECICAL_PRICE)
			{
				InitSpecialPackageUI();
			}
			else if (type == PACKAGESTORE_TYPE.LOW_PRICE)
			{
				InitLowPricePackageUI();
			}

			return;
		}
		m_tmSpecialPackage.gameObject.SetActive(false);

		if (type != PACKAGESTORE_TYPE.DAILY)
		{
			m_list.touchScroll = false;
		}

		// With spacing forced to 0, the spacing terms below add nothing, so scrolling starts once
		// count × row height exceeds the list background height. Example: 4 rows of 20 give 80
		// against a height of 70, so the slider is shown.
		m_list.itemSpacing = 0;

		int count = m_list.Count;
		if (count > 0)
		{
			height += ((count - 1) * m_list.itemSpacing);

			PopupShopV7SpecialInappDetailItem item = m_list.GetItem(0).gameObject.GetComponent<PopupShopV7SpecialInappDetailItem>();
			if (item != null)
			{
				float itemHeight = item.GetHeight() * count + m_list.itemSpacing * (count - 1);
				if (itemHeight > m_imgListBack.height - height)
				{
					bScroll = true;
				}
			}
		}


		if (m_type == PACKAGESTORE_TYPE.DAILY)
		{
			// The daily list gets dailyAddHeight more viewable height. The center grows by the
			// same amount and the surrounding pieces move by half of it, so they stay aligned with
			// the taller list.
			m_list.viewableArea.Set(m_imgListBack.width, m_imgListBack.height + dailyAddHeight);
			TransformUtil.LocalPositionY(m_bgTop.transform, m_bgTop.transform.localPosition.y + (dailyAddHeight / 2.0f));
			m_bgCenter.SetHeight(m_bgCenter.height + dailyAddHeight);
			TransformUtil.LocalPositionY(m_bgBottom.transform, m_bgBottom.transform.localPosition.y - (dailyAddHeight / 2.0f));
			TransformUtil.LocalPositionY(m_tmPackageInfo.transform, m_tmPackageInfo.transform.localPosition.y + (dailyAddHeight / 2.0f));
			TransformUtil.LocalPositionY(m_tmTerms.transform, m_tmTerms.transform.localPosition.y - (dailyAddHeight / 2.0f));
			TransformUtil.LocalPositionY(m_bgPackageBottomBack.transform, m_bgPackageBottomBack.transform.localPosition.y - (dailyAddHeight / 2.0f));
		}
		else
		{
			m_list.viewableArea.Set(m_imgListBack.width, m_imgListBack.height);
		}

		if (bScroll)
		{
			m_slider.gameObject.SetActive(true);
			// The slider's length follows the list's viewable height, less the knob size so the
			// knob stays within the track. The list is shifted 1 unit left to make room for it.
			m_slider.SetWidth(m_list.viewableArea.y - m_slider.knobSize.x);
			m_sliderBG.SetWidth(m_list.viewableArea.y);
			TransformUtil.LocalPositionX(m_list.transform, -1f);
		}
		else
		{
			m_slider.gameObject.SetActive(false);
			TransformUtil.LocalPositionX(m_list.transform, 0f);
		}

		// Negative end spacing cancels the spacing that would otherwise follow the last row; with
		// the spacing at 0 above, it comes to 0.
		m_list.extraEndSpacing = -m_list.itemSpacing;
		m_list.UpdateCamera();
	}

	/// <summary>
	/// Fills the bottom button and hides or tints the header per type. Special-price packages show
	/// the first package's store price; the price text is left unchanged when the store has no
	/// packages. Every other type gets an OK button and loses the X button, so they close through
	/// the bottom button.
	/// </summary>
	void InitPackageUI()
	{
		switch (m_type)
		{
			case PACKAGESTORE_TYPE.SPECICAL_PRICE:
			case PACKAGESTORE_TYPE.LOW_PRICE:
				if (m_type == PACKAGESTORE_TYPE.SPECICAL_PRICE)
				{
					PackageSpecialStoreInfo store = PackageSpecialData.Find_StroeInfo(m_type);
					if (store.m_Packagelist.Count > 0)
					{
						PackageSpecialProductInfo info = store.m_Packagelist[0];
						m_textButton.LocalizedText = info.GetInAppPrice();
					}
				}
				else
				{
					m_textButton.LocalizedText = LowPriceStoreData.GetInAppPrice();
				}

				m_Banner.gameObject.SetActive(false);
				m_BGPackageInfo.gameObject.SetActive(false);
				m_ToolTipButton.gameObject.SetActive(false);

				// Narrower name width for these two layouts, which hide the banner.
				m_textName.maxWidth = 81.0f;
				break;

			case PACKAGESTORE_TYPE.DAILY:
				m_textButton.LocalizedText = "#ButtonOK";
				m_btnX.gameObject.SetActive(false);
				m_imgBanner.SetColor(SpecialPackageInfo.COLOR_BANNER_DAILY);
				break;

			case PACKAGESTORE_TYPE.BIGFISH:
			case PACKAGESTORE_TYPE.EQUIP_INIT:
			case PACKAGESTORE_TYPE.EVOLUTION:
				m_textButton.LocalizedText = "#ButtonOK";
				m_btnX.gameObject.SetActive(false);
				m_ToolTipButton.gameObject.SetActive(false);

				if (m_type == PACKAGESTORE_TYPE.BIGFISH)
				{
					m_imgBanner.SetColor(SpecialPackageInfo.COLOR_BANNER_GUILD);
				}
				else if (m_type == PACKAGESTORE_TYPE.EQUIP_INIT)
				{
					m_imgBanner.SetColor(SpecialPackageInfo.COLOR_BANNER_EQUIP);
				}
				else if (m_type == PACKAGESTORE_TYPE.EVOLUTION)
				{
					m_imgBanner.SetColor(SpecialPackageInfo.COLOR_BANNER_EVOLUTION);
				}
				break;
		}

		m_list.UpdateCamera();
	}

	/// <summary>
	/// Builds the item rows from the first package of the special-price store, passing each item's
	/// position so the first three also get header icons. The slider is hidden when there are at
	/// most 3 rows; otherwise the list moves 1.5 units left to leave room for it.
	/// </summary>
	void InitSpecialPackageUI()
	{
		m_SpecialPackageDescText.LocalizedText = SpecialPackageInfo.GetPopupDesc(m_type);
		m_tmBanner.gameObject.SetActive(false);

		PackageSpecialStoreInfo store = PackageSpecialData.Find_StroeInfo(m_type);

		if (store.m_Packagelist.Count > 0)
		{
			PackageSpecialProductInfo info = store.m_Packagelist[0];

			for (int i = 0; i < info.m_listItemInfo.Count; i++)
			{
				AddItemInfoInList(info.m_listItemInfo[i].m_strItemID, info.m_listItemInfo[i].m_strIconName, info.m_listItemInfo[i].m_iNumber, i);
			}

			if (info.m_listItemInfo.Count <= 3)
			{
				m_sliderSpecialPackage.gameObject.SetActive(false);
			}
			else
			{
				TransformUtil.LocalPositionX(m_listSpecialPackage.transform, -1.5f);
			}
		}
	}

	/// <summary>
	/// Adds the items of every low-price store entry to one list. The index restarts at 0 for each
	/// entry, but icons are only placed for the special-price type, so it has no effect here.
	/// </summary>
	void InitLowPricePackageUI()
	{
		m_SpecialPackageDescText.gameObject.SetActive(false);
		m_tmSpecialPackageIcon.gameObject.SetActive(false);

		foreach (KeyValuePair<string, DailyStoreInfo> couple in LowPriceStoreData.LowPriceStoreInfo)
		{
			DailyStoreInfo d_info = couple.Value;

			for (int i = 0; i < d_info.m_listItemInfo.Count; i++)
			{
				AddItemInfoInList(d_info.m_listItemInfo[i].m_strItemID, d_info.m_listItemInfo[i].m_strIconName, d_info.m_listItemInfo[i].m_iNumber, i);
			}
		}

		string descString = SpecialPackageInfo.GetPopupDesc(m_type);
		foreach (SpriteText ST in m_arrLowPricePackageDescText)
		{
			ST.LocalizedText = descString;
		}

		// Reads the terms state after InitLayoutUI has already hidden the block for non-KO builds,
		// so both of those layout passes stack.
		bool isTermsActive = GameObjectUtil.IsActiveSelf(m_tmTerms.gameObject);
		bool isBottomScroll = m_listSpecialPackage.Count > 3;
		float shrink;

		// The upper background shrinks by 10.2 when there is no slider and no terms block, and by
		// 11.4 otherwise. The lower background and the list move up by the same amount. The center
		// shrinks by it, with the top and bottom frames each moving half of it inward.
		if (!isBottomScroll && !isTermsActive)
		{
			shrink = 10.2f;
		}
		else
		{
			shrink = 11.4f;
		}

		m_imgSpecialPackageUpperBG.SetSize(m_imgSpecialPackageUpperBG.width, m_imgSpecialPackageUpperBG.height - shrink);
		TransformUtil.LocalPositionY(m_imgSpecialPackageLowerBG.transform, m_imgSpecialPackageLowerBG.transform.localPosition.y + shrink);

		m_bgCenter.SetSize(m_bgCenter.width, m_bgCenter.height - shrink);
		TransformUtil.LocalPositionY(m_tmCenter.transform, m_tmCenter.transform.localPosition.y - shrink / 2.0f);
		TransformUtil.LocalPositionY(m_bgTop.transform, m_bgTop.transform.localPosition.y - shrink / 2.0f);
		TransformUtil.LocalPositionY(m_bgBottom.transform, m_bgBottom.transform.localPosition.y + shrink / 2.0f);
		TransformUtil.LocalPositionY(m_listSpecialPackage.transform, m_listSpecialPackage.transform.localPosition.y + shrink);


		if (GameObjectUtil.IsActiveSelf(m_tmTerms.gameObject))
		{
			TransformUtil.LocalPositionY(m_tmTerms.transform, m_tmTerms.transform.localPosition.y + shrink);
		}

		// Three or fewer rows need no slider, so every frame piece loses 5 units of width.
		// Left-anchored and right-anchored pieces move 2.5 units inward to stay at the edges, and
		// the bottom frame moves up 6.
		if (!isBottomScroll)
		{
			m_sliderSpecialPackage.gameObject.SetActive(false);

			float deleteWidth = 5.0f;
			float lowerMovingValue = 6.0f;

			m_imgSpecialPackageUpperBG.SetSize(m_imgSpecialPackageUpperBG.width - deleteWidth, m_imgSpecialPackageUpperBG.height);
			m_imgSpecialPackageLowerBG.SetSize(m_imgSpecialPackageLowerBG.width - deleteWidth, m_imgSpecialPackageLowerBG.height);

			m_bgTop.SetSize(m_bgTop.width - deleteWidth, m_bgTop.height);
			m_bgBottom.SetSize(m_bgBottom.width - deleteWidth, m_bgBottom.height);

			TransformUtil.LocalPositionY(m_bgBottom.transform, m_bgBottom.transform.localPosition.y + lowerMovingValue);

			TransformUtil.LocalPositionX(m_textLebi.transform, m_textLebi.transform.localPosition.x - deleteWidth / 2.0f);
			TransformUtil.LocalPositionX(m_textName.transform, m_textName.transform.localPosition.x + deleteWidth / 2.0f);
			TransformUtil.LocalPositionX(m_btnX.transform, m_btnX.transform.localPosition.x - deleteWidth / 2.0f);

			m_bgCenter.SetSize(m_bgCenter.width - deleteWidth, m_bgCenter.height);

			if (isTermsActive)
			{
				TransformUtil.LocalPositionY(m_tmTerms, m_tmTerms.localPosition.y + lowerMovingValue);

				m_TermsBG.SetSize(m_TermsBG.width - deleteWidth, m_TermsBG.height);
				m_TermsBackBG.SetSize(m_TermsBackBG.width - deleteWidth, m_TermsBackBG.height);
				TransformUtil.LocalPositionX(m_TermsText.transform, m_TermsText.transform.localPosition.x + deleteWidth / 2.0f);
				TransformUtil.LocalPositionX(m_TermsButton.transform, m_TermsButton.transform.localPosition.x - deleteWidth / 2.0f);
			}
			else
			{
				// Without the terms block, the lower background moves up another half shrink (5.1)
				// so it closes up to the bottom frame.
				TransformUtil.LocalPositionY(m_imgSpecialPackageLowerBG.transform, m_imgSpecialPackageLowerBG.transform.localPosition.y + shrink / 2.0f);
			}
		}
		else
		{
			TransformUtil.LocalPositionX(m_listSpecialPackage.transform, -1.5f);
		}
	}

	/// <summary>
	/// Adds one row to the special or low-price item list from the shared prefab, with a fixed
	/// width of 87.4. For the first three positions of a special-price package it also places a
	/// header icon. Gold, cash and energy reuse the icons already in the scene. Any other item
	/// loads its icon asynchronously and places it in the load callback, so that icon can appear
	/// later than the others.
	/// </summary>
	void AddItemInfoInList(string itemID, string iconName, int amount, int idx)
	{
		// instantiate
		Object obj = Resources.Load("UI/PopupPanel/ItemInfoInList");
		GameObject go = Instantiate(obj) as GameObject;
		IUIListObject iUIListObject = m_listSpecialPackage.CreateItem(go);
		ItemInfoInList itemInfo = iUIListObject.gameObject.GetComponent<ItemInfoInList>();

		itemInfo.Init(itemID, amount, true, 87.4f);
		Destroy(go);

		//icon init
		if (m_type == PACKAGESTORE_TYPE.SPECICAL_PRICE && idx >= 0 && idx <= 2)
		{
			// If two of the first three items are the same currency, the one scene icon is moved
			// twice and ends up at the later position.
			if (GameData.IsGold(itemID) || GameData.IsGold2(itemID))
			{
				m_tmGoldIcon.gameObject.SetActive(true);
				LoadIconAfter(m_tmGoldIcon.gameObject, iconName, idx);
			}
			else if (GameData.IsCash(itemID) || GameData.IsCash2(itemID))
			{
				m_tmCashIcon.gameObject.SetActive(true);
				LoadIconAfter(m_tmCashIcon.gameObject, iconName, idx);
			}
			else if (GameData.IsEnergy(itemID) || GameData.IsEnergy2(itemID))
			{
				m_tmEnergyIcon.gameObject.SetActive(true);
				LoadIconAfter(m_tmEnergyIcon.gameObject, iconName, idx);
			}
			else
			{
				ItemLoader.LoadIcon(this, iconName, delegate (IconLoadResult result)
				{
					LoadIconAfter(result.go, iconName, idx);
				}, true);
			}
		}
	}

	/// <summary>
	/// Reparents the icon under the header icon group at the slot position for its index. Side
	/// slots are pushed 6 units further from the center: an x of -20 becomes -26 and an x of 0
	/// stays 0. Index 2 is raised to y 3 and scaled to 1.3; the others sit at y 0 with scale 0.8.
	/// </summary>
	void LoadIconAfter(GameObject go, string iconName, int iconIdx)
	{
		go.transform.parent = m_tmSpecialPackageIcon.transform;
		Vector3 vIconLocalPos = SpecialPackageInfo.GetItemIconPosition(iconIdx);
		Vector3 vIconLocalScale = Vector3.one;
		if (vIconLocalPos.x < 0)
		{
			vIconLocalPos.x = vIconLocalPos.x - 6;
		}
		else if (vIconLocalPos.x > 0)
		{
			vIconLocalPos.x = vIconLocalPos.x + 6;
		}

		if (iconIdx == 2)
		{
			vIconLocalPos.y = 3;
			vIconLocalScale.x = 1.3f;
			vIconLocalScale.y = 1.3f;
		}
		else
		{
			vIconLocalPos.y = 0;
			vIconLocalScale.x = 0.8f;
			vIconLocalScale.y = 0.8f;
		}

		TransformUtil.LocalPosition(go.transform, vIconLocalPos.x, vIconLocalPos.y, vIconLocalPos.z);
		go.transform.localScale = vIconLocalScale;
	}

	/// <summary>
	/// Adds nothing for special or low-price packages, whose rows come from InitLayoutUI. Daily and
	/// the other types get one list row per known package ID; unknown IDs are skipped. Each row is
	/// kept in a typed list so UpdateUI and OnClose can reach it later.
	/// </summary>
	void AddList(string strID)
	{
		switch (m_type)
		{
			case PACKAGESTORE_TYPE.SPECICAL_PRICE:
			case PACKAGESTORE_TYPE.LOW_PRICE:
				break;

			case PACKAGESTORE_TYPE.DAILY:
				{
					PackageSpecialProductInfo packageInfo = PackageSpecialData.Find_PackageInfo(strID);
					if (packageInfo != null)
					{
						// instantiate
						Object obj = Resources.Load("UI/PopupPanel/PopupShopV7SpecialInappDailyItem");
						GameObject go = Instantiate(obj) as GameObject;
						IUIListObject iUIListObject = m_list.CreateItem(go);
						PopupShopV7SpecialInappDailyItem itemDay = iUIListObject.gameObject.GetComponent<PopupShopV7SpecialInappDailyItem>();

						itemDay.Init(this, packageInfo);
						m_listDailyItem.Add(itemDay);

						Destroy(go);
					}
				}
				break;

			case PACKAGESTORE_TYPE.BIGFISH:
			case PACKAGESTORE_TYPE.EQUIP_INIT:
			case PACKAGESTORE_TYPE.EVOLUTION:
				{
					PackageSpecialProductInfo packageInfo = PackageSpecialData.Find_PackageInfo(strID);
					if (packageInfo != null)
					{
						// instantiate
						Object obj = Resources.Load("UI/PopupPanel/PopupShopV7SpecialInappDetailItem");
						GameObject go = Instantiate(obj) as GameObject;
						IUIListObject iUIListObject = m_list.CreateItem(go);
						PopupShopV7SpecialInappDetailItem item = iUIListObject.gameObject.GetComponent<PopupShopV7SpecialInappDetailItem>();

						item.Init(this, packageInfo);
						m_listDetailItem.Add(item);

						Destroy(go);
					}
				}
				break;
		}
	}

	/// <summary>
	/// Queries the balance for the hub user. If the plugin is missing, the value stays 0 and is
	/// shown as 0. A negative reply hides the text.
	/// </summary>
	public void UpdateCurLebi()
	{
		int curLebi = 0;
		if (PluginManager.Instance.InAppPlugIn)
		{
			curLebi = PluginManager.Instance.InAppPlugIn.iapRequestBalance(UserInfo.HubUID.ToString());
		}
		if (curLebi >= 0)
		{
			UnityUtil.SetLayerRecursively(m_textLebi.transform, UnityLayer.Show_NoInput);
			m_textLebi.LocalizedText = Localization.Get("#S7_Lebi") + " " + curLebi.ToString();
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_textLebi.transform, UnityLayer.Hide);
		}
	}

	void OnTerms()
	{
		if (D.L) Debug.Log("OnTerms");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		PluginManager.Instance.ShowTermsCancel();
	}

	/// <summary>
	/// The tooltip only responds for the daily type; the other layouts either hide its button or
	/// have no text for it.
	/// </summary>
	void OnToolTip()
	{
		if (m_type == PACKAGESTORE_TYPE.DAILY)
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
			string normalText = Localization.Get("#PACKAGE_ITEM_DAILY_EXPLAIN");
			GParticleCamera.ShowToolTip(normalText, m_uiPanel.transform, TextAnchor.MiddleRight);
		}
	}

	public void Show()
	{
		_Show();
	}

	public void Hide()
	{
		_Hide();
	}

	/// <summary>
	/// Runs the command delegate, then turns off each detail row's particle. It does not hide the
	/// popup; Hide does that.
	/// </summary>
	void OnClose()
	{
		if (m_delegateCommand != null)
		{
			m_delegateCommand(this);
		}

		foreach (PopupShopV7SpecialInappDetailItem item in m_listDetailItem)
		{
			if (item.m_particle != null)
			{
				item.m_particle.gameObject.SetActive(false);
			}
		}
	}

	void OnXButton()
	{
		SoundManager.Instance.PlayXButtonSound();
		OnClose();
	}

	/// <summary>
	/// For special or low-price packages it starts a purchase. A special-price package is bought
	/// only while the first package still has count left. A low-price package is bought when the
	/// store has a first item. Otherwise the buy-fail message is shown. On a completed purchase,
	/// OnClose runs through the end delegate. Every other type just confirms and closes.
	/// </summary>
	void OnButton()
	{
		if (m_type == PACKAGESTORE_TYPE.SPECICAL_PRICE || m_type == PACKAGESTORE_TYPE.LOW_PRICE)
		{
			string inapp_id = string.Empty; //구매할 item ID
			string inapp_price = string.Empty;
			bool bBuy = false;
			if (m_type == PACKAGESTORE_TYPE.SPECICAL_PRICE)//스페셜 플러스 프로모션의 경우 catch가 없음
			{
				List<PackageSpecialProductInfo> list = PackageSpecialData.Find_StroeInfo(m_type).m_Packagelist;
				if (list.Count > 0)
				{
					PackageSpecialProductInfo info = list[0];
					if (info.m_iLeftount > 0)
					{
						inapp_id = info.m_strID;
						inapp_price = info.GetInAppPrice();
						bBuy = true;
					}
				}
			}
			else if (m_type == PACKAGESTORE_TYPE.LOW_PRICE)//저가형 패키지의 경우 catch가 있기 때문에 실시간으로 바뀜(맨첨 아래)
			{
				DailyStoreInfo info = LowPriceStoreData.GetFirstItem();
				if (info != null)
				{
					inapp_id = info.m_strID;
					inapp_price = LowPriceStoreData.GetInAppPrice();
					bBuy = true;
				}
			}

			if (bBuy)
			{
				Purchase(inapp_id, inapp_price, delegate ()
				{
					OnClose();
				});
			}
			else
			{
				PopupCamera.InstantiateSimple(Localization.Get("#BuyWaitFail"));
			}
		}
		else
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
			OnClose();
		}
	}

	// 강제로 UI update
	public void ForceUpdateUI()
	{
		UpdateUI();
	}

	/// <summary>
	/// For special-price packages it enables the bottom button only while the first package has
	/// count left; with no packages the button keeps its state. Daily and the other types pass the
	/// refresh to each of their rows.
	/// </summary>
	void UpdateUI()
	{
		switch (m_type)
		{
			case PACKAGESTORE_TYPE.SPECICAL_PRICE:
			case PACKAGESTORE_TYPE.LOW_PRICE:
				if (m_type == PACKAGESTORE_TYPE.SPECICAL_PRICE)
				{
					List<PackageSpecialProductInfo> list = PackageSpecialData.Find_StroeInfo(m_type).m_Packagelist;
					if (list.Count > 0)
					{
						if (list[0].m_iLeftount > 0)
						{
							m_bottomButton.controlIsEnabled = true;
						}
						else
						{
							m_bottomButton.controlIsEnabled = false;
						}
					}
				}
				else if (m_type == PACKAGESTORE_TYPE.LOW_PRICE)
				{
					//사실상 0이 될 일이 없단 말임
				}
				break;

			case PACKAGESTORE_TYPE.DAILY:
				foreach (PopupShopV7SpecialInappDailyItem item in m_listDailyItem)
				{
					item.ForceUpdateUI();
				}
				break;

			case PACKAGESTORE_TYPE.BIGFISH:
			case PACKAGESTORE_TYPE.EQUIP_INIT:
			case PACKAGESTORE_TYPE.EVOLUTION:
				foreach (PopupShopV7SpecialInappDetailItem item in m_listDetailItem)
				{
					item.ForceUpdateUI();
				}
				break;
		}
	}

	/// <summary>
	/// Pushes the popup onto the camera stack at once and defers the visible opening to
	/// ShowUIPanelAfter.
	/// </summary>
	void _Show()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		PopupCameraManager.Push(this, GetType().ToString());
		StartCoroutine(ShowUIPanelAfter());
	}

	/// <summary>
	/// Both delegates are only logged when missing; HideUIPanelAfter still calls m_delegateHide.
	/// </summary>
	void _Hide()
	{
		if (m_delegateHide == null)
		{
			if (D.L) Debug.LogError("link is null");
		}

		if (m_delegateCommand == null)
		{
			if (D.L) Debug.LogError("link is null");
		}

		PopupCameraManager.Pop(this);
		StartCoroutine(HideUIPanelAfter());
	}

	/// <summary>
	/// Waits one frame before starting the backdrop fade. For the low-price type it shows the
	/// loading indicator until the banner attempt finishes, whether it succeeds or not, before the
	/// panel slides in 0.1 seconds later.
	/// </summary>
	IEnumerator ShowUIPanelAfter()
	{
		yield return null;

		m_aniBlack.Show(true);

		if (m_type == PACKAGESTORE_TYPE.LOW_PRICE)
		{
			string url = LowPriceStoreData.BannerURL;

			PluginManager.Instance.ShowLoading();
			yield return StartCoroutine(RequestBannerImage(url));
			PluginManager.Instance.HideLoading();
		}

		yield return new WaitForSeconds(0.1f);
		m_uiPanel.BringIn();
	}


	//banner image load
	IEnumerator RequestBannerImage(string url)
	{

		string fname = null;
		string m_path = null;
		WWW web;
		// check patch url
		if (url.IndexOf("patch://") == 0)
		{
			// check file
			fname = url.Substring(8);
			m_path = Application.persistentDataPath + "/patch50/" + fname;
			if (!System.IO.File.Exists(m_path))
			{
				yield break;
			}

			// request
			web = new WWW("file:///" + m_path);
			yield return web;

			if (IsTextureLoaded(web))
			{
				// load success
				LoadSuccess(web.texture, m_tmBannerImg);
				yield break;
			}
			else
			{
				// texture 로드 실패.
				yield break;
			}
		}

		// check temp cache
		int pos = url.LastIndexOf('/');
		// The cache name is the text after the last slash: ".../img/banner.png" gives
		// "banner.png". A URL without a slash gives -1 + 1 = 0, so the whole URL becomes the name.
		fname = url.Substring(pos + 1);
		m_path = DynamicFontLoader.GetTempCacheFullPath(fname);
		if (System.IO.File.Exists(m_path))
		{
			// request
			web = new WWW("file:///" + m_path);
			yield return web;

			// check load success
			if (IsTextureLoaded(web))
			{
				// load success
				LoadSuccess(web.texture, m_tmBannerImg);
				yield break;
			}
			else
			{
				// delete
				UnityUtil.SafeDeleteFile(m_path);

				if (D.L) Debug.LogError(string.Format("JsonImage.{0}, file is not exture, error={1}, m_path={2}", name, web.error, m_path));
			}
		}

		// request web image
		web = new WWW(url);
		float start = Time.realtimeSinceStartup;
		// Polls once per frame against real time, so a paused timescale does not stretch the
		// 5-second limit; on timeout the banner stays empty.
		while (!web.isDone)
		{
			yield return null;

			// check lock time
			float elapse = Time.realtimeSinceStartup - start;
			if (elapse > m_timeover_download)
			{
				yield break;
			}
		}


		// check load success
		if (IsTextureLoaded(web))
		{
			// save
			UnityUtil.SafeWriteFile(m_path, web.bytes);

			// load success
			LoadSuccess(web.texture, m_tmBannerImg);
			yield break;
		}
		else
		{
			yield break;
		}
	}

	/// <summary>
	/// Turns the banner transform into a textured quad by adding a mesh filter, a mesh renderer and
	/// an image component. It uses a new material that takes its shader from ui_fast_material. Each
	/// call adds a new set of components.
	/// </summary>
	void LoadSuccess(Texture2D texture, Transform parent)
	{
		GameObject go = parent.gameObject;
		go.layer = UnityLayer.Show_NoInput;

		// Mesh create
		Mesh mesh = NpcImageLoader.CreateMeshCropSimple(texture);

		//JsonImage own
		MeshFilter meshFilter = go.AddComponent<MeshFilter>();
		meshFilter.mesh = mesh;

		Material material = Resources.Load("Material/ui_fast_material") as Material;
		Material matNew = new Material(material.shader);
		matNew.mainTexture = texture;
		MeshRenderer meshRenderer = go.AddComponent<MeshRenderer>();
		meshRenderer.material = matNew;

		SimpleImage image = go.AddComponent<SimpleImage>();
		image.SetMesh(mesh);
	}

	/// <summary>
	/// Counts a request as a texture only if it exists, reports no error, carries no asset bundle
	/// and yields a non-null texture.
	/// </summary>
	bool IsTextureLoaded(WWW web)
	{
		if (web == null)
		{
			return false;
		}

		if (web.error != null)
		{
			return false;
		}

		if (web.assetBundle != null)
		{
			return false;
		}

		if (web.texture == null)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Dismisses the panel a frame later and hides the banner. After 0.2 seconds it fades the
	/// backdrop and notifies the owner, and the object is destroyed 0.5 seconds after that, which
	/// leaves time for the fade.
	/// </summary>
	IEnumerator HideUIPanelAfter()
	{
		yield return null;

		m_uiPanel.Dismiss();
		m_tmBannerImg.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.2f);

		m_aniBlack.Show(false);

		m_delegateHide(this);

		Destroy(gameObject, 0.5f);
	}

	/// <summary>
	/// Loads and clones the popup prefab and returns its component, or null if either step fails.
	/// The returned popup is empty until Init is called with a type.
	/// </summary>
	public static PopupShopV7SpecialInappDetail Instantiate()
	{
		Object obj = Resources.Load("UI/PopupPanel/PopupShopV7SpecialInappDetail");
		if (null == obj)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupShopV7SpecialInappDetail) fail");
			return null;
		}

		GameObject go = Instantiate(obj) as GameObject;
		PopupShopV7SpecialInappDetail comp = go.GetComponent<PopupShopV7SpecialInappDetail>();
		if (null == comp)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupShopV7SpecialInappDetail) -> GetComponent<PopupShopV7SpecialInappDetail>() fail");
			Destroy(go);
			return null;
		}
		return comp;
	}

	/// <summary>
	/// Stops with the blocked-payment popup when payments are unavailable. Otherwise it records the
	/// product ID and end delegate that the callbacks rely on. On devices it registers the three
	/// store callbacks and asks the server for a purchase_ready check. Only if that check succeeds
	/// does it start the store purchase, lock input and show loading, which the success, fail or
	/// cancel callback undoes. In the editor it skips the store and sends purchase-end directly
	/// with fixed editor transaction and market values.
	/// </summary>
	public void Purchase(string strIapID, string strIapPrice, DelegatePurchaseEnd func)
	{
		if (!PluginManager.CanMakePayment)
		{
			PopupCamera.ShowBlockPayment();
			return;
		}

		m_strIapID = strIapID;
		m_delBuyEnd = func;

		if (D.L)
		{
			Debug.Log("inapp source : " + PluginManager.GetInAppProductID(m_strIapID));
		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		//인앱 처리 시작
		if (!Application.isEditor)
		{
			string source = PluginManager.GetInAppProductID(m_strIapID);
			// Order key is the store product ID, ".orderkey" and the current tick count, so
			// repeated buys of one product get different keys.
			string key = source + ".orderkey" + System.DateTime.Now.Ticks;

			if (D.L) Debug.Log("HUB UID befor buy: " + UserInfo.HubUID + " userUid :" + UserInfo.UserUID);
			string hub_uid = UserInfo.HubUID.ToString();

			if (D.L) Debug.Log("InAppPlugin.iapBuyItem: data_id=" + m_strIapID + ", source=" + source + ", key=" + key + ", hub_uid=" + hub_uid);

			PluginManager.Instance.InAppCB.SetBuySuccessDelegate(PluginInApp_EndBuySuccess);
			PluginManager.Instance.InAppCB.SetBuyFailedDelegate(PluginInApp_EndBuyFailed);
			PluginManager.Instance.InAppCB.SetBuyCancelDelegate(PluginInApp_EndBuyCancel);

			//조작방지 코드 StrID가 구매영수증에 찍히는
			var reqcheck = new FishingReqCheck();
			reqcheck.m_strAction = "purchase_ready";
			PhpManager.Instance.SendRequest(reqcheck,
				delegate (FishingResCheck res)
				{
					if (res.IsReturnFail)
					{
						PopupCamera.ShowProtocolErrorMsg(res);
						return;
					}
					PluginManager.Instance.InAppPlugIn.iapBuyItem(source, 1, hub_uid, key);
					UIManager.SafeLockInput();
					PluginManager.Instance.ShowLoading();
				}
			);
			return;
		}
		else
		{
			FishingReqPurchaseEnd3 reqPurchaseEnd3 = new FishingReqPurchaseEnd3();
			reqPurchaseEnd3.m_strItemID = m_strIapID;
			reqPurchaseEnd3.m_strPrice = strIapPrice;
			reqPurchaseEnd3.m_strProductID = PluginManager.GetInAppProductID(m_strIapID);
			reqPurchaseEnd3.m_strTransactionID = "editor";
			reqPurchaseEnd3.m_strMarketID = "ED";
			PhpManager.Instance.SendRequest(reqPurchaseEnd3, Delegate_ResPurchaseEnd);
		}

	}

	/// <summary>
	/// Releases the input lock and loading from Purchase, then builds the purchase-end request from
	/// the store item found by the static product ID and the receipt fields in args. Loading is
	/// shown again until the server replies. On a successful reply it also reports the USD price to
	/// the payment trackers, and any exception from that reporting is ignored.
	/// </summary>
	void PluginInApp_EndBuySuccess(string product_id, string[] args)
	{
		UIManager.SafeUnlockInput();
		PluginManager.Instance.HideLoading();

		string str = string.Empty;

		// Joins the non-null arguments as "index=value, " pairs for the debug log only.
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == null)
			{
				continue;
			}
			str += string.Empty + i + "=" + args[i] + ", ";
		}

		if (D.L) Debug.Log("PluginInApp_EndBuySuccess:" + str);

		ItemList info = PluginManager.FindInAppItem(m_strIapID);

		if (D.L) Debug.Log("inappv2: pid=" + info.productID);
		if (D.L) Debug.Log("inappv2: fms=" + info.formattedString);
		if (D.L) Debug.Log("inappv2: tit=" + info.localizedTitle);
		if (D.L) Debug.Log("inappv2: dsc=" + info.localizedDescription);


		var req = new FishingReqPurchaseEnd3();
		req.m_strItemID = m_strIapID;   //실제 상품 ID, 서버용
		req.m_strPrice = info.formattedString; //실제 상품 가격
		req.m_strProductID = product_id;   //실제 product_id
		req.m_strTitle = info.localizedTitle;
		{
			if (PluginCommonSetting.IsGoogle)
			{
				if (InAppCallBack.IsLebi)
				{
					// leviBilling
					req.m_strLeviBilling = args[12];
					req.m_strMarketID = "LB";                           //실제 스토어 종류
				}
				else
				{
					req.m_strGoogleReceipt = args[35];              //구글 영수증
					req.m_strGoogleSignature = args[36];             //구글 영수증 시그니처
					req.m_strMarketID = "GO";                           //실제 스토어 종류
				}
			}
			else
			{
				if (D.L) Debug.LogError("PluginInApp_EndBuySuccess: unknown store=" + Store.Google);
			}
		}

		PluginManager.Instance.ShowLoading();
		PhpManager.Instance.SendRequest(req, delegate (FishingResPurchaseEnd3 res)
		{
			Delegate_ResPurchaseEnd(res);

			if (!res.IsReturnFail)
			{
				try
				{
					double price = PluginManager.GetInAppUSDPrice(product_id);
					Partytrack.sendPayment(info.localizedTitle, 1, "USD", price);
					if (PluginCommonSetting.IsGoogle)
					{
						PluginManager.Instance.MATSendPayment(info.localizedTitle, 1, "USD", price, res.m_strTransactionID);
					}
				}
				catch { }
			}
		});
	}

	/// <summary>
	/// Waits 0.5 seconds before releasing the input lock and loading, then another 0.5 seconds
	/// before showing the given failure message.
	/// </summary>
	void PluginInApp_EndBuyFailed()
	{
		if (D.L) Debug.LogError("PluginInApp_EndBuyFailed");
		StartCoroutine(PluginInApp_EndBuyFailedAfter("#BuyWaitFail"));
	}

	/// <summary>
	/// Cancellation releases the lock and loading at once and shows no message.
	/// </summary>
	void PluginInApp_EndBuyCancel()
	{
		if (D.L) Debug.LogWarning("PluginInApp_EndBuyCancel");
		UIManager.SafeUnlockInput();
		PluginManager.Instance.HideLoading();
	}

	IEnumerator PluginInApp_EndBuyFailedAfter(string text)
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
	/// Handles both the editor and device replies. On failure it shows the error and stops, so
	/// neither end delegate runs. On success it finishes the store transaction, refreshes the quest
	/// mark, the balance and the mailbox mark, then runs the purchase end delegate followed by
	/// m_delegateBuyAfter with this popup's type.
	/// </summary>
	void Delegate_ResPurchaseEnd(FishingResPurchaseEnd3 res)
	{
		PluginManager.Instance.HideLoading();

		if (res.IsReturnFail)
		{
			PopupCamera.ShowProtocolErrorMsg(res, "#BuyWaitFail");
			return;
		}

		if (PluginManager.Instance.InAppPlugIn != null)
		{
			PluginManager.Instance.InAppPlugIn.iapBuyFinish();
		}
		QuestInfo.Instance.UpdateQuestMarkUI();

		if (InAppCallBack.IsLebi)
		{
			UpdateCurLebi();
		}

		IconMarkInfo.CheckMark(IconMarkInfo.EIconType.MailBox);



		if (m_delBuyEnd != null)
		{
			m_delBuyEnd();
		}

		if (m_delegateBuyAfter != null)
		{
			m_delegateBuyAfter(m_type);
		}
	}
}
