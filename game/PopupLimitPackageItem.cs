/*
 * A limited-time package card in a store popup. SetData stores the card's slot index, the package
 * info and the purchase callback, then sets the sold-out overlay and fills the card through
 * Refresh. Refresh writes the percent text and hides every item slot. It then loads one icon per
 * package item asynchronously; each load callback parents the icon under the slot named by the
 * item's position, places and scales it by item kind, and builds its name/count label and tooltip
 * button. Refresh also picks the price text from language and in-app data. The button handlers
 * forward a purchase, show a sold-out notice, open a detail popup for the first item, or show
 * tooltips for items 1 to 4.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupLimitPackageItem : MonoBehaviour
{
	public UIButton m_btnItem = null;
	public CommonGradeManager m_gradeManager = null;

	public SpriteText[] m_arrItemName = null;
	public SpriteText[] m_arrPercent = null;
	public SpriteText[] m_arrSaleText = null;
	public SpriteText m_textBuy = null;

	/// <summary>
	/// Indexed by each loaded item's m_iPos. Position 0 gets the graded, named main-item layout in
	/// ProcItemType, and every other position gets the small icon layout.
	/// </summary>
	public Transform[] m_tmItemInfos = null;// 0: mainItem <-> 1: subItem
	public UIButton[] m_btnToolTips = null;

	public UIPanel m_panelSoldOut = null;
    public UIButton m_btnSoldOutCover = null;

	/// <summary>
	/// Receives this card's PackageStoreInfo when OnBuy fires.
	/// </summary>
	public delegate void	DelegateBuy(PackageStoreInfo packageStoreInfo);

	private PackageStoreInfo	m_PackageStoreInfo	= null;


    public DelegateBuy m_delegateBuy = null;

	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Slot index of this card among the popup's cards. SetSoldUI compares it against the shared
	/// visibility value.
	/// </summary>
	private int m_iIdx = 0;

	/// <summary>
	/// Order matters here: m_iIdx must be set before SetSoldUI reads it, and m_PackageStoreInfo
	/// before Refresh uses it.
	/// </summary>
	public void SetData(int iIdx, PackageStoreInfo packageStoreInfo, DelegateBuy func)
	{
		UnityUtil.SetButtonScript(this);

		m_iIdx = iIdx;
		
		m_PackageStoreInfo = packageStoreInfo;

		m_delegateBuy = func;

		SetArrayText(m_arrSaleText, "SALE");

		SetSoldUI();

		Refresh();
	}

	/// <summary>
	/// Both overlay and cover are first hidden and the panel is pushed to z -2. They are shown
	/// again only when the shared PackageStoreData.m_iVisible matches this card: 1 for index 0, 2
	/// for any other index. For example, with m_iVisible 2, card 1 shows sold out and card 0 does
	/// not.
	/// </summary>
	public void SetSoldUI()
	{
		m_panelSoldOut.gameObject.SetActive(false);
		m_btnSoldOutCover.gameObject.SetActive(false);
		TransformUtil.LocalPositionZ(m_panelSoldOut.transform, -2.0f);
		if (m_iIdx == 0)
		{
			if (PackageStoreData.m_iVisible == 1)
			{
				m_panelSoldOut.gameObject.SetActive(true);
				m_btnSoldOutCover.gameObject.SetActive(true);
			}
		}
		else
		{
			if (PackageStoreData.m_iVisible == 2)
			{
				m_panelSoldOut.gameObject.SetActive(true);
				m_btnSoldOutCover.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Shows overlay and cover at once, plays the stamp sound, then starts the panel's BringIn
	/// transition.
	/// </summary>
	public void BuySuccessAfter()
	{
        m_btnSoldOutCover.gameObject.SetActive(true);
		m_panelSoldOut.gameObject.SetActive(true);
		SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);
		m_panelSoldOut.BringIn();
	}

	/// <summary>
	/// Lays out a freshly loaded icon by item kind and slot. Slot 0 also sets the grade display and
	/// the grade-colored name, limited to width 42 and two lines. Other slots only get a position
	/// and a scale, and those are chosen by two independent if-chains.
	/// </summary>
	private void ProcItemType(string strItemId, int iTmPos, Transform tm)
	{
		if (iTmPos == 0)
		{
			// Stays 0 for items that are neither rod nor reel, so the grade display and name color
			// use grade 0.
			int iGrade = 0;

			if (GameData.IsRod(strItemId))
			{
				iGrade = GameData.GetItemRod(strItemId).m_iGrade;

				tm.localPosition = new Vector3(0.0f, 19.0f, 0.0f);
				tm.localScale = new Vector3(1.1f, 1.1f, 1.0f);
			}
			else if (GameData.IsReel(strItemId))
			{
				iGrade = GameData.GetItemReel(strItemId).m_iGrade;
				
				tm.localPosition = new Vector3(0.7f, 19.6f, 0.0f);
				tm.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			}
			else
			{
				tm.localPosition = Vector3.zero;
				tm.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			}

			m_gradeManager.SetGrade(strItemId, iGrade);

			// Only the first name label gets the grade color; the other labels only receive width,
			// text and line limit.
			if (m_arrItemName[0] != null)
			{
				m_arrItemName[0].Color = ShopInfo.GetGradeColor(iGrade);
			}

			foreach(SpriteText text in m_arrItemName)
			{
				text.maxWidth = 42.0f; // 장비 길이 설정
			}

			string	strItemName	= Localization.Get(strItemId);
			SetArrayText(m_arrItemName, strItemName, true);
			// 최대 2줄 까지 안잘리게
			SetArrayTextMaxLine( m_arrItemName, 2 );
		}
		else
		{
			// 카드, 골드, 캐쉬 패키지 전부
			tm.localPosition = new Vector3(-19f, 0f, -0.01f);

			// 이벤트 코인(pearl), 카드 포인트킷(card), 일반 동전(gold2), 캐쉬(cash2)
			if ( GameData.IsCash2(strItemId) || 
				GameData.IsGold2(strItemId) || 
				GameData.IsTicket(strItemId))
			{
				// pivot에 맞을 수 있도록 약간의 오차를 줌
				tm.localPosition = new Vector3(-19f, 0f, -0.01f);
			}
			else if (GameData.IsPearlFlour(strItemId))
			{
				// pivot에 맞을 수 있도록 약간의 오차를 줌
				tm.localPosition = new Vector3(-19f, 0f, -0.01f);
			}
			else if(GameData.IsBooster(strItemId))
			{
				// Boosters sit half a unit higher than the shared -19 offset.
				tm.localPosition = new Vector3(-19f, 0.5f, -0.01f);
			}
			else if (strItemId.Contains("Ie_9996_01".Substring(0, 7)))
			{
				// 펫토이의 경우 폴더이름이 겹치기 떄문
				if( strItemId.Contains("Ie_9996_01") )
				{
					// Reached for ids containing the seven-character prefix "Ie_9996". Only ids
					// containing the full "Ie_9996_01" get this offset, and other ids with the
					// prefix use the one below.
					tm.localPosition = new Vector3(-18.3f, -0.3f, -0.01f);
				}
				else
				{
					tm.localPosition = new Vector3(-16.5f, 0.7f, -0.01f);
				}
			}
			else
			{
				tm.localPosition = new Vector3(-19.3f, 0.0f, -0.01f);
			}


			// Scale is decided separately from position, so an id can match one branch above and a
			// different one here. For example, pearl-flour ids are checked for position but only
			// IsPearl is checked for scale.
			if (GameData.IsPearl(strItemId))
			{
				tm.localScale = new Vector3(0.32f, 0.32f, 1.0f);
			}
			else if (GameData.IsGold2(strItemId))
			{
				tm.localScale = new Vector3(0.25f, 0.25f, 1.0f);
			}
			else if (GameData.IsBooster(strItemId) ||
			         GameData.IsTicket(strItemId))
			{
				tm.localScale = new Vector3(0.3f, 0.3f, 1.0f);
			}
			// 미끼도 측면이 길면 조정
			else if (GameData.IsDrug(strItemId))
			{
				// 1pt = 0.1 unit , icon 4pt = 0.4units(unityUnit)
				UnityUtil.ResizeIcon(tm.gameObject, 10.0f);
				// Scale is set to one after ResizeIcon, so drug icons get no extra scaling here.
				tm.localScale = Vector3.one;
			}
			else
			{
				tm.localScale = new Vector3(0.25f, 0.25f, 1.0f);
			}
		}
	}

	/// <summary>
	/// bLocalizedText picks the LocalizedText property over TextSP for every element; an empty
	/// array leaves nothing changed.
	/// </summary>
	private void SetArrayText(SpriteText[] arrText, string strText, bool bLocalizedText = false)
	{
		foreach ( SpriteText textUI in arrText)
		{
			if ( bLocalizedText )
				textUI.LocalizedText = strText;
			else
				textUI.TextSP = strText;
		}
	}

	private void SetArrayTextMaxLine( SpriteText[] arrText, int iMaxLineCount )
	{
		foreach ( SpriteText textUI in arrText )
		{
			textUI.ResizeByLineCount( iMaxLineCount );
		}
	}

	/// <summary>
	/// Returns -1 without touching the UI when no package is set, and 0 otherwise. Icons load
	/// asynchronously. Each callback finds its item through result.iIdx, the index i passed to
	/// LoadIcon, so items can finish in any order.
	/// </summary>
	private int Refresh()
	{
		if (m_PackageStoreInfo == null)
        {
            if (D.L)
            {
                Debug.LogError("Error m_PackageStoreInfo == null");
            }

			return -1;
		}

		SetArrayText(m_arrPercent, m_PackageStoreInfo.m_strPercent);

		// 모든 아이템 일단 disable
		for (int i = 0; i < m_tmItemInfos.Length; ++i)
			m_tmItemInfos[i].gameObject.SetActive(false);


		List<DailyStoreItemInfo>	listItemInfo	= m_PackageStoreInfo.m_listItemInfo;
		for (int i = 0; i < listItemInfo.Count; ++i)
		{
			string		strItemIconName	= listItemInfo[i].m_strIconName;
			{
				ItemLoader.LoadIcon( this, i, strItemIconName, delegate(IconLoadResult result)
				{
					GameObject go = result.go;
					// A failed load leaves that item's slot hidden, because slots are only
					// activated below.
					if ( go == null )
						return;

					Transform tm = go.transform;

					DailyStoreItemInfo itemInfo = listItemInfo[result.iIdx];

					// m_iPos must be a valid index into m_tmItemInfos, and its slot becomes
					// visible only once an icon arrives.
					m_tmItemInfos[itemInfo.m_iPos].gameObject.SetActive(true);

					tm.parent = m_tmItemInfos[itemInfo.m_iPos];
					// Resetting to the slot origin after reparenting gives ProcItemType a known
					// start before it applies its own offset.
					tm.localPosition = Vector3.zero;

					ProcItemType(itemInfo.m_strItemID, itemInfo.m_iPos, tm);

					Transform tmItemName = tm.parent.FindChild( "2_TEXT_ITEM_NAME" );
					if ( tmItemName != null )
					{
						Color color = new Color(0.1843f, 0.7686f, 0.447f);

						string strItemName = Localization.Get( itemInfo.m_strItemID );
						string strItemCount = string.Empty;
						bool bConcat = false;

						// Pearl flour appends " x 1,234" with digit grouping. CASH and GOLD split
						// the text into "Name x" and " 1,234" for two labels. ENERGE and every
						// other type append " x" plus the raw number, so 1500 becomes "x1500".
						if ( GameData.IsPearlFlour( itemInfo.m_strItemID ) )	// 무한대 펄의 경우 =
						{
							strItemName += string.Format( " x {0:n0}", itemInfo.m_iNumber );
							color = new Color(0.435f, 0.9882f, 1.0f);
						}
						else if ( itemInfo.m_eType == DAILYSTORE_ITEMTYPE.CASH )
						{
							bConcat = true;
							strItemName += " x";
							strItemCount = string.Format( " {0:n0}", itemInfo.m_iNumber );
							color = new Color(0.78f, 1.0f, 0.725f);
						}
						else if ( itemInfo.m_eType == DAILYSTORE_ITEMTYPE.GOLD )
						{
							bConcat = true;
							strItemName += " x";
							strItemCount = string.Format( " {0:n0}", itemInfo.m_iNumber );
							color = new Color(0.98f, 0.87f, 0.43f); // 캐쉬와 동일하게 처리
						}
						else if(itemInfo.m_eType == DAILYSTORE_ITEMTYPE.ENERGE)
						{
							strItemName += (" x"+itemInfo.m_iNumber);
							color = new Color(1.0f, 0.38f, 0.05f);
						}
						else
						{
							strItemName += ( " x" + itemInfo.m_iNumber );
						}

						SpriteText ItemNameTxt = tmItemName.gameObject.GetComponent<SpriteText>();
						ItemNameTxt.Color = color;

						// In split mode the name goes on "1_TEXT_ITEM_NAME" at size 3.15 and the
						// count on this label at size 5. The count label is reparented under the
						// name and placed at the name's width, and the pair is then centered. For
						// example, widths 20 and 8 put the count at x 20 and the pair at x -14.
						if ( bConcat )
						{
							Transform tmItemName1 = tm.parent.FindChild( "1_TEXT_ITEM_NAME" );
							SpriteText Item1NameTxt = tmItemName1.gameObject.GetComponent<SpriteText>();
							Item1NameTxt.Color = color;
							Item1NameTxt.SetAnchor( SpriteText.Anchor_Pos.Middle_Left );
							Item1NameTxt.characterSize = 3.15f;
							Item1NameTxt.LocalizedText = strItemName;

							ItemNameTxt.SetAnchor( SpriteText.Anchor_Pos.Middle_Left );
							ItemNameTxt.transform.parent = tmItemName1;
							ItemNameTxt.characterSize = 5f;
							ItemNameTxt.TextSP = strItemCount;

							// These languages use a fixed 0.3 vertical split. The others derive it
							// from the size difference: (5 - 3.15) * 0.5 = 0.925, which raises the
							// count and lowers the pair by that amount.
							if(Localization.IsKO || Localization.IsZhHans || Localization.IsZhHant || Localization.IsTH)
							{
								ItemNameTxt.transform.localPosition = new Vector3( Item1NameTxt.TotalWidth, 0.3f, 0f );
								tmItemName1.localPosition = new Vector3( -( Item1NameTxt.TotalWidth + ItemNameTxt.TotalWidth ) * 0.5f , -0.3f, -0.3f );
							}
							else
							{
								// characterSize 차이만큼 이동
								float fYCharCorrection = (ItemNameTxt.characterSize - Item1NameTxt.characterSize) * 0.5f;
								ItemNameTxt.transform.localPosition = new Vector3( Item1NameTxt.TotalWidth, fYCharCorrection, 0f );

								float fXCorrection = -( Item1NameTxt.TotalWidth + ItemNameTxt.TotalWidth ) * 0.5f;
								tmItemName1.localPosition = new Vector3( fXCorrection, -fYCharCorrection, -0.3f );
							}
						}
						else
						{
							ItemNameTxt.characterSize = 3.15f;
							ItemNameTxt.LocalizedText = strItemName;
						}

						// 최대 2줄 까지 안잘리게
						if (ItemNameTxt.GetDisplayLineCount() > 2)
						{
							// Runs only when the label already spans more than two lines,
							// re-fitting strItemName into two.
							Localization.ResizeToCustomLineLocalizedText(ItemNameTxt, strItemName, 2);
						}
					}

					// Reuses the variable for the slot's tooltip button. CASH, GOLD and ENERGE
					// items hide it, and other items route its presses to this component.
					tmItemName = tm.parent.transform.FindChild( "3_BTN_ToolTip" );
					if (tmItemName != null)
					{
						UIButton btn = tmItemName.gameObject.GetComponent<UIButton>();
						if (btn != null)
						{
							if (itemInfo.m_eType == DAILYSTORE_ITEMTYPE.CASH || itemInfo.m_eType == DAILYSTORE_ITEMTYPE.GOLD
							    || itemInfo.m_eType == DAILYSTORE_ITEMTYPE.ENERGE)
							{
								tmItemName.gameObject.SetActive(false);
							}
							else
							{
								btn.scriptWithMethodToInvoke = this;
							}
						}
					}
				});
			}
		}

		if (D.L)
		{
			Debug.Log("inapp source : " + PluginManager.GetInAppProductID(m_PackageStoreInfo.m_strID));
		}
		
		// The language option chooses the KO, JP or EN stored price as the fallback passed to
		// GetInAppPrice. When IsLebi is set, a non-empty store formattedString replaces it, and
		// the localized suffix is appended.
		string		strPrice;
		switch (OptionInfo.eLanguage)
		{
		case	LANGUAGE_OPTION.EN_KO:	strPrice	= m_PackageStoreInfo.m_strPrice_KO;	break;
		case	LANGUAGE_OPTION.EN_JP:	strPrice	= m_PackageStoreInfo.m_strPrice_JP;	break;
		default:					strPrice	= m_PackageStoreInfo.m_strPrice_EN;	break;
		}
		strPrice = PluginManager.GetInAppPrice(m_PackageStoreInfo.m_strID, strPrice);
		if (InAppCallBack.IsLebi)
		{
			ItemList itemFinded = PluginManager.FindInAppItem(m_PackageStoreInfo.m_strID);
			if (itemFinded != null && itemFinded.formattedString.Length > 0)
				strPrice = itemFinded.formattedString;

			strPrice += (" " + Localization.Get("#S7_Lebi"));
		}
		m_btnItem.spriteText.Text = strPrice;

		return 0;
	}
	
	/// <summary>
	/// Cancels icon loads that Refresh started with this component as owner.
	/// </summary>
	void OnDestroy()
	{
		ItemLoader.CancelLoadIcon(this);
	}

	/// <summary>
	/// Does nothing when SetData was given no callback.
	/// </summary>
	private void OnBuy()
	{
        if ( m_delegateBuy != null)
        {
			m_delegateBuy(m_PackageStoreInfo);
		} 
	}

	/// <summary>
	/// Shows a notice popup whose close callback does nothing.
	/// </summary>
	private void OnSoldOut()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#StarterPack_SoldOut", delegate()
		{
		}); 
	}

	/// <summary>
	/// Shows details only for the first package item. Rods and reels whose data is found pass their
	/// max duration, and every other item passes its package count m_iNumber.
	/// </summary>
	private void OnItemInfo()
	{
		if(m_PackageStoreInfo==null || m_PackageStoreInfo.m_listItemInfo.Count==0)
			return;
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		PopupItemDetailCamera	pop	= PopupItemDetailCamera.Instantiate();
		DailyStoreItemInfo	StoreInfo	= m_PackageStoreInfo.m_listItemInfo[0];
		string strItemID = StoreInfo.m_strItemID;
		int iDurability = StoreInfo.m_iNumber;
		if (GameData.IsRod(strItemID))
		{
			ItemRodData itemData = GameData.GetItemRod(strItemID);
			if(itemData!=null)
			{
				iDurability = itemData.m_iMaxDuration;
			}
		}
		else if (GameData.IsReel(strItemID))
		{
			ItemReelData itemData = GameData.GetItemReel(strItemID);
			if(itemData!=null)
			{
				iDurability = itemData.m_iMaxDuration;
			}
		}
		pop.Show(strItemID, iDurability, 0, string.Empty, Box.MyKit);
	}

	/// <summary>
	/// Tooltip for the item at index 1, showing its localized name and "_DESC" text. It returns
	/// when the list is too short or the entry is null. The handlers for indexes 2 to 4 below
	/// follow the same pattern.
	/// </summary>
	private void OnToolTipPress01()
	{
		if (m_PackageStoreInfo.m_listItemInfo.Count <= 1)
			return;

		DailyStoreItemInfo	StoreInfo	= m_PackageStoreInfo.m_listItemInfo[1];
		if (StoreInfo == null)
			return;

		string	strTipMsg = string.Format("{0}\n\n{1}", Localization.Get(StoreInfo.m_strItemID), Localization.Get(StoreInfo.m_strItemID + "_DESC"));
		GParticleCamera.ShowToolTip(strTipMsg);
	}

	private void OnToolTipPress02()
	{
		if (m_PackageStoreInfo.m_listItemInfo.Count <= 2)
			return;

		DailyStoreItemInfo StoreInfo = m_PackageStoreInfo.m_listItemInfo[2];
		if (StoreInfo == null)
			return;

		string strTipMsg = string.Format("{0}\n\n{1}", Localization.Get(StoreInfo.m_strItemID), Localization.Get(StoreInfo.m_strItemID + "_DESC"));
		GParticleCamera.ShowToolTip(strTipMsg);
	}

	private void OnToolTipPress03()
	{
		if (m_PackageStoreInfo.m_listItemInfo.Count <= 3)
			return;

		DailyStoreItemInfo StoreInfo = m_PackageStoreInfo.m_listItemInfo[3];
		if (StoreInfo == null)
			return;

		string strTipMsg = string.Format("{0}\n\n{1}", Localization.Get(StoreInfo.m_strItemID), Localization.Get(StoreInfo.m_strItemID + "_DESC"));
		GParticleCamera.ShowToolTip(strTipMsg);
	}

	private void OnToolTipPress04()
	{
		if (m_PackageStoreInfo.m_listItemInfo.Count <= 4)
			return;

		DailyStoreItemInfo StoreInfo = m_PackageStoreInfo.m_listItemInfo[4];
		if (StoreInfo == null)
			return;

		string strTipMsg = string.Format("{0}\n\n{1}", Localization.Get(StoreInfo.m_strItemID), Localization.Get(StoreInfo.m_strItemID + "_DESC"));
		GParticleCamera.ShowToolTip(strTipMsg);
	}
}
