/*
 * Displays one purchasable entry of a daily store popup. SetData stores the DailyStoreInfo and the
 * buy callback, then Reflash fills the slot from that entry: the sold-out cover, discount and cash
 * labels, the main icon, up to three item rows with their own icons and tooltips, and the
 * localized or in-app price on the buy button. OnBuy passes the stored entry back through the
 * callback. BuySuccessAfter switches the slot to its sold-out look with a stamp sound. The three
 * tooltip handlers each read the matching row of the same entry. Icon loads are asynchronous and
 * are cancelled when the component is destroyed.
 */
using UnityEngine;

public class PopupHolidayStoreItem : MonoBehaviour
{
  // delegate
  public delegate void DelegateBuy(DailyStoreInfo dailyStoreinfo);
  #region EXTERNAL_VARIABLES

  public UIButton m_btnItem;
  public SpriteText m_textCashText;
  public SpriteText m_textCashTextShadow;
  public SpriteText m_textCashTextShadow2;
  public SpriteText m_textCashNumber;
  public SpriteText m_textCashNumberShadow;
  public SpriteText m_textCashNumberShadow2;
  public SpriteText m_textBuy;

  public SpriteText m_textSaleNumber;
  public SpriteText m_textSaleNumberShadow;

  public GameObject[] m_objItemInfos;
  public GameObject[] m_objItemIcons;
  public UIButton[] m_btnToolTips;

  public UIPanel m_panelSoldOut;
  public UIButton m_btnSoldOutCover;

  #endregion // EXTERNAL_VARIABLES

  /// <summary>
  /// Set by SetData and read by every handler; the tooltip handlers dereference it without a null
  /// check, so they assume SetData has run.
  /// </summary>
  private DailyStoreInfo m_DailyStoreinfo;
  /// <summary>
  /// The main icon currently parented to this slot, kept so a later Reflash can destroy it before
  /// attaching a new one.
  /// </summary>
  private GameObject m_goIcon;
  /// <summary>
  /// One icon per item row, indexed like m_objItemInfos; sized for the three rows Reflash fills.
  /// </summary>
  private GameObject[] m_goItemIcons = new GameObject[3];

  public DelegateBuy m_delegateBuy;
  #region ETC_FUNCTIONS

  #region UNITY_FUNCTION

  void Awake()
  {
  }
  void Start()
  {
  }
  void Update()
  {
  }

  #endregion // UNITY_FUNCTION

  /// <summary>
  /// Order matters: the entry and callback are stored before Reflash, which reads m_DailyStoreinfo.
  /// The return value of Reflash is ignored here.
  /// </summary>
  public void SetData(DailyStoreInfo dailystroeinfo, DelegateBuy func)
  {
    m_DailyStoreinfo = dailystroeinfo;
    m_delegateBuy = func;

    UnityUtil.SetButtonScript(this);

    Reflash();
  }

  /// <summary>
  /// Matches on substring, not equality: an entry with ID "ABC_01" matches "ABC" as well as
  /// "ABC_01". Returns false while no entry is set.
  /// </summary>
  public bool IsEqual(string strID)
  {
    if (m_DailyStoreinfo != null)
    {
      if (m_DailyStoreinfo.m_strID.Contains(strID))
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Activates the cover and panel before BringIn so the panel's transition has an active object to
  /// animate.
  /// </summary>
  public void BuySuccessAfter()
  {
    // solds out
    m_btnSoldOutCover.gameObject.SetActive(true);
    m_panelSoldOut.gameObject.SetActive(true);

    SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);

    m_panelSoldOut.BringIn();
  }

  /// <summary>
  /// Returns -1 without touching the UI when no entry is set, and 0 after a full refresh. Safe to
  /// call again: both icon callbacks destroy the icon they replace.
  /// </summary>
  int Reflash()
  {
    if (m_DailyStoreinfo == null)
    {
      if (D.L) Debug.LogError("Error m_DailyStoreinfo == null");
      return -1;
    }

    // A positive remaining buy count hides the sold-out cover; zero or a negative count shows it,
    // blocking the buy button underneath.
    if (m_DailyStoreinfo.m_iCurBuyCount > 0)
    {
      m_panelSoldOut.gameObject.SetActive(false);
      m_btnSoldOutCover.gameObject.SetActive(false);
    }
    else
    {
      m_panelSoldOut.gameObject.SetActive(true);
      m_btnSoldOutCover.gameObject.SetActive(true);
    }

    m_textSaleNumber.Text = m_DailyStoreinfo.m_iPercent.ToString();
    // The shadow copies the text just assigned, so both labels always show the same percent.
    m_textSaleNumberShadow.Text = m_textSaleNumber.text;

    string strCash = Localization.Get("#Cash");
    m_textCashText.Text = strCash;
    m_textCashTextShadow.Text = strCash;
    m_textCashTextShadow2.Text = strCash;

    string strSaleCash = m_DailyStoreinfo.m_iCash.ToString();
    m_textCashNumber.Text = strSaleCash;
    m_textCashNumberShadow.Text = strSaleCash;
    m_textCashNumberShadow2.Text = strSaleCash;

    // icon
    ItemLoader.LoadIcon(this, m_DailyStoreinfo.m_strIcon, delegate(IconLoadResult result)
    {
      UnityEngine.GameObject goIcon = result.go;
      // A failed load leaves any earlier icon in place.
      if (null == goIcon)
        return;

      if (m_goIcon != null)
        Destroy(m_goIcon);
      m_goIcon = goIcon;

      goIcon.transform.parent = transform;
      // Icons whose ID contains this code sit 6 units further right than the rest and have their
      // three named child parts switched off; missing children are skipped.
      if (m_DailyStoreinfo.m_strIcon.Contains("Ie_9999_06"))
      {
        goIcon.transform.localPosition = new Vector3(7f, 18f, -0.01f);

        Transform tmLeft = goIcon.transform.FindChild("1_LeftCash");
        Transform tmCenter = goIcon.transform.FindChild("2_CenterCash");
        Transform tmRight = goIcon.transform.FindChild("3_RightCash");

        if (tmLeft != null)
          tmLeft.gameObject.SetActive(false);
        if (tmCenter != null)
          tmCenter.gameObject.SetActive(false);
        if (tmRight != null)
          tmRight.gameObject.SetActive(false);
      }
      else
      {
        goIcon.transform.localPosition = new Vector3(1f, 18f, -0.01f);
      }
      // Same 0.7 scale for every main icon, whichever position branch ran.
      goIcon.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
    }, false);

    // Item Infomation
    for (int i = 0; i < 3; ++i)
    {
      if (i < m_DailyStoreinfo.m_listItemInfo.Count)
      {
        // Copy of the loop index for the icon callback below, which runs later; the for variable
        // itself would have advanced by then. iteminfo is declared inside the body for the same
        // reason.
        int iIndex = i;
        m_objItemInfos[i].SetActive(true);

        // item info text
        DailyStoreItemInfo iteminfo = m_DailyStoreinfo.m_listItemInfo[i];
        Transform tmText = m_objItemInfos[i].transform.FindChild("2_TEXT_ITEM_NAME");
        if (tmText != null)
        {
          Color fontColor = new Color(0.1843f, 0.7686f, 0.447f, 1f);
          string strItemInfoText = Localization.Get(iteminfo.m_strItemID);

          // Pearl flour and gold counts use group separators, e.g. 1500 becomes " x1,500" in an
          // English culture; energy and other items get the plain number " x1500". Each of the
          // first three cases also picks its own font color over the default.
          if (GameData.IsPearlFlour(iteminfo.m_strItemID))
          {
            strItemInfoText += string.Format(" x{0:n0}", iteminfo.m_iNumber);
            fontColor = new Color(0.435f, 0.9882f, 1f, 1f);
          }
          else if (iteminfo.m_eType == DAILYSTORE_ITEMTYPE.GOLD)
          {
            strItemInfoText += string.Format(" x{0:n0}", iteminfo.m_iNumber);
            fontColor = new Color(0.98f, 0.87f, 0.43f, 1f);
          }
          else if (iteminfo.m_eType == DAILYSTORE_ITEMTYPE.ENERGE)
          {
            strItemInfoText += " x" + iteminfo.m_iNumber.ToString();
            fontColor = new Color(1f, 0.38f, 0.05f, 1f);
          }
          else
          {
            strItemInfoText += " x" + iteminfo.m_iNumber.ToString();
          }

          SpriteText stext = tmText.gameObject.GetComponent<SpriteText>();
          stext.Color = fontColor;
          stext.Text = strItemInfoText;

          // Text that wraps past two lines is resized so it fits in two.
          if (stext.GetDisplayLineCount() > 2)
          {
            Localization.ResizeToCustomLineLocalizedText(stext, strItemInfoText, 2);
          }
        }

        tmText = m_objItemInfos[i].transform.FindChild("3_BTN_ToolTip");
        if (tmText != null)
        {
          UIButton btn = tmText.gameObject.GetComponent<UIButton>();
          if (btn != null)
          {
            // Gold and energy rows get no tooltip; other rows route their button press to this
            // component, where OnToolTipPress01 to 03 handle it.
            if (iteminfo.m_eType == DAILYSTORE_ITEMTYPE.GOLD
              || iteminfo.m_eType == DAILYSTORE_ITEMTYPE.ENERGE)
            {
              tmText.gameObject.SetActive(false);
            }
            else
            {
              btn.scriptWithMethodToInvoke = this;
            }
          }
        }

        // item info icon
        ItemLoader.LoadIcon(this, iteminfo.m_strItemID, delegate(IconLoadResult result)
        {
          UnityEngine.GameObject goIcon = result.go;
          if (null == goIcon)
            return;

          // Destroys the icon this row held before, so repeated refreshes do not stack icons in
          // one row.
          if (m_goItemIcons[iIndex] != null)
            Destroy(m_goItemIcons[iIndex]);
          m_goItemIcons[iIndex] = goIcon;

          goIcon.transform.parent = m_objItemInfos[iIndex].transform;

          goIcon.transform.localPosition = new Vector3(-19f, 0f, -0.01f);

          // The first test compares only the first seven characters of the literal, so any ID
          // sharing that prefix takes this branch.
          if (iteminfo.m_strItemID.Contains("Ie_9998_01".Substring(0, 7))
            || GameData.IsTicket(iteminfo.m_strItemID))
          {
            goIcon.transform.localPosition = new Vector3(-19f, 0f, -0.01f);
          }
          else if (GameData.IsPearlFlour(iteminfo.m_strItemID))
          {
            goIcon.transform.localPosition = new Vector3(-19f, 0f, -0.01f);
          }
          else if (GameData.IsBooster(iteminfo.m_strItemID))
          {
            goIcon.transform.localPosition = new Vector3(-19f, 0.5f, -0.01f);
          }
          else if (iteminfo.m_strItemID.Contains("Ie_9996_01".Substring(0, 7)))
          {
            // Within that prefix group, the exact full code gets its own offset; other IDs with
            // the prefix use the second one.
            if (iteminfo.m_strItemID.Contains("Ie_9996_01")) // 변경된 아이템 코드임
            {
              goIcon.transform.localPosition = new Vector3(-18.3f, -0.3f, -0.01f);
            }
            else
            {
              goIcon.transform.localPosition = new Vector3(-16.5f, 0.7f, -0.01f);
            }
          }
          else
          {
            goIcon.transform.localPosition = new Vector3(-19.3f, 0f, -0.01f);
          }

          // Scale is chosen separately from position, in its own order of checks; the first
          // matching category wins.
          if (GameData.IsPearl(iteminfo.m_strItemID))
          {
            goIcon.transform.localScale = new Vector3(0.32f, 0.32f, 1f);
          }
          else if (GameData.IsGold2(iteminfo.m_strItemID))
          {
            goIcon.transform.localScale = new Vector3(0.30f, 0.30f, 1f);
          }
          else if (GameData.IsBooster(iteminfo.m_strItemID)
            || GameData.IsTicket(iteminfo.m_strItemID))
          {
            goIcon.transform.localScale = new Vector3(0.33f, 0.33f, 1f);
          }
          else if (GameData.IsDrug(iteminfo.m_strItemID))
          {
            // Drugs are resized through UnityUtil and then kept at unit scale, so the transform
            // scale does not shrink them again.
            UnityUtil.ResizeIcon(goIcon, 10f);
            goIcon.transform.localScale = Vector3.one;
          }
          else if (iteminfo.m_strItemID.Contains("Ie_9996_01"))
          {
            goIcon.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
          }
          else
          {
            goIcon.transform.localScale = new Vector3(0.35f, 0.35f, 1f);
          }
        }, true);
      }
      else
      {
        m_objItemInfos[i].SetActive(false);
      }
    }

    // get price
    if (D.L) Debug.Log("inapp source : " + PluginManager.GetInAppProductID(m_DailyStoreinfo.m_strID));

    // The language-specific price is only a fallback: it is passed to GetInAppPrice, which may
    // return a store price for the entry's ID instead. Any language other than the two named ones
    // falls back to the EN price.
    string fPrice = null;
    switch (OptionInfo.eLanguage)
    {
      case LANGUAGE_OPTION.EN_KO:
        fPrice = m_DailyStoreinfo.m_strPrice_KO;
        break;
      case LANGUAGE_OPTION.EN_JP:
        fPrice = m_DailyStoreinfo.m_strPrice_JP;
        break;
      default:
        fPrice = m_DailyStoreinfo.m_strPrice_EN;
        break;
    }

    fPrice = PluginManager.GetInAppPrice(m_DailyStoreinfo.m_strID, fPrice);

    // In this mode a non-empty formatted string from the in-app item replaces the price, and a
    // localized suffix is appended in either case.
    if (InAppCallBack.IsLebi)
    {
      ItemList item = PluginManager.FindInAppItem(m_DailyStoreinfo.m_strID);
      if (item != null && item.formattedString.Length > 0)
      {
        fPrice = item.formattedString;
      }

      fPrice = fPrice + " " + Localization.Get("#S7_Lebi");
    }

    m_btnItem.spriteText.Text = fPrice;

    return 0;
  }

  #endregion // ETC_FUNCTIONS

  #region UNITY_EVENT

  void OnDestroy()
  {
    // Cancels any icon loads still registered for this component.
    ItemLoader.CancelLoadIcon(this);
  }

  void OnBuy()
  {
    // Does nothing when SetData was given no callback.
    if (m_delegateBuy != null)
    {
      m_delegateBuy(m_DailyStoreinfo);
    }
  }
  void OnSoldOut()
  {
    SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

    // The close callback is empty; the notice only informs.
    PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#StarterPack_SoldOut",
      delegate()
      {
      }
    );
  }

  /// <summary>
  /// The three handlers differ only in the row index (0, 1, 2) and the tooltip button used as
  /// anchor. Each returns quietly when the entry has fewer items than that index needs or the row
  /// is null. The text is the localized item name, a blank line, then the string under the item ID
  /// plus "_DESC".
  /// </summary>
  void OnToolTipPress01()
  {
    if (m_DailyStoreinfo.m_listItemInfo.Count < 1)
    {
      return;
    }

    DailyStoreItemInfo storeInfo = m_DailyStoreinfo.m_listItemInfo[0];
    if (storeInfo == null)
    {
      return;
    }

    string strToolTip = string.Format("{0}\n\n{1}", Localization.Get(storeInfo.m_strItemID), Localization.Get(storeInfo.m_strItemID + "_DESC"));
    GParticleCamera.ShowToolTip(strToolTip, m_btnToolTips[0].transform, TextAnchor.MiddleRight);
  }
  void OnToolTipPress02()
  {
    if (m_DailyStoreinfo.m_listItemInfo.Count < 2)
    {
      return;
    }

    DailyStoreItemInfo storeInfo = m_DailyStoreinfo.m_listItemInfo[1];
    if (storeInfo == null)
    {
      return;
    }

    string strToolTip = string.Format("{0}\n\n{1}", Localization.Get(storeInfo.m_strItemID), Localization.Get(storeInfo.m_strItemID + "_DESC"));
    GParticleCamera.ShowToolTip(strToolTip, m_btnToolTips[1].transform, TextAnchor.MiddleRight);
  }
  void OnToolTipPress03()
  {
    if (m_DailyStoreinfo.m_listItemInfo.Count < 3)
    {
      return;
    }

    DailyStoreItemInfo storeInfo = m_DailyStoreinfo.m_listItemInfo[2];
    if (storeInfo == null)
    {
      return;
    }

    string strToolTip = string.Format("{0}\n\n{1}", Localization.Get(storeInfo.m_strItemID), Localization.Get(storeInfo.m_strItemID + "_DESC"));
    GParticleCamera.ShowToolTip(strToolTip, m_btnToolTips[2].transform, TextAnchor.MiddleRight);
  }

  #endregion // UNITY_EVENT

  #region VARIABLES

  #endregion // VARIABLES
}
