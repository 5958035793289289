/*
 * Shows a limited daily-store package popup: it fills its texts, price and up to three item slots
 * from a DailyStoreInfo, then runs the purchase through the server and the in-app plugin. The
 * expected order starts with the static Instantiate, which loads the prefab and runs Init, then
 * Show with the package data. Show stores the package, registers the popup with PopupCameraManager
 * and GParticleCamera, fills the UI through Reflash and fades in a frame later. Hide undoes the
 * registrations and destroys the object a frame later. Buying goes from OnYes through a server
 * recheck of the remaining count, RequestBuyItem and the plugin callbacks to
 * Delegate_ResPurchaseEnd, and every step reads m_DailyStoreinfo, which is replaced by the record
 * DailyStoreData.SetBuyCount returns after each server reply.
 */
using UnityEngine;
using System;
using System.Collections;

public class PopupLimitStoreCamera : MonoBehaviour, ITopbar, IPopupCamera
{
    public Camera m_camera;
    public UIPanel m_panel;
    /// <summary>
    /// Dimming backdrop faded by m_aniBlack; DelegateAniBlack resizes it to cover the screen when
    /// the fade starts.
    /// </summary>
    public SpriteRoot m_imgBlack;
    public SpriteText m_textTitle;
    public SpriteText m_textEnergy;
    public SpriteText m_textGold;
    public SpriteText m_textCash;
    public SpriteText m_textLimited;
    public SpriteText m_textNotice;
    public SpriteText m_textNotice_Shadow;
    /// <summary>
    /// Slot 0 holds the cash texts and slots 1 to 3 the package items; Reflash needs at least four
    /// entries and finds their text children by fixed child names.
    /// </summary>
    public GameObject[] m_ItemGameObjs;
    /// <summary>
    /// Shows the Lebi balance through UpdateCurLebi; it is hidden when Lebi billing is off or the
    /// balance query returns a negative value.
    /// </summary>
    public SpriteText m_textLastLebi;
    public UIButton m_btnOK;
    public UIButton m_btnCheckBox;
    public UIButton m_btnClose;
    public SpriteRoot m_imgCheck;
    /// <summary>
    /// Anchors whose screen positions GetEnergyScreenPos, GetGoldScreenPos and GetCashScreenPos
    /// report through m_camera.
    /// </summary>
    public Transform m_tmEnergy;
    public Transform m_tmGold;
    public Transform m_tmCash;
	public GameObject 	m_BodyBack;
	public GameObject 	m_Terms;
	public GameObject 	m_Tail;
	public SpriteText 	m_textTermsDesc;
	public SpriteText 	m_textTermsBtn;
    /// <summary>
    /// Checkbox state; Init sets it from the stored first-enter date and OnCheckBox toggles it.
    /// </summary>
    private bool m_bCheck = false;
    /// <summary>
    /// These callbacks start as empty delegates so they can be called without a null check;
    /// m_delBuyEnd starts null, and Delegate_ResPurchaseEnd checks it before calling.
    /// </summary>
    public DelegateCheckBox m_delegateCheckBox = delegate(PopupLimitStoreCamera a, bool b) { };
    public DelegateCommand m_delegateCommand = delegate(bool a) { };
    public DelegateCommand m_delCommand = delegate(bool a) { };
    public DelegateHide m_delHide = delegate() { };
    public DelegateBuyEnd m_delBuyEnd;

    /// <summary>
    /// Static, so every instance shares it; Show sets it to true and nothing in this class sets it
    /// back to false.
    /// </summary>
    static public bool m_bFirstOpen = false;

    /// <summary>
    /// 0.2 second backdrop fade, advanced each frame by Update.
    /// </summary>
    private TimeAnimation m_aniBlack = TimeAnimation.Empty;
    /// <summary>
    /// Tooltip button of each item slot, filled by Reflash; the OnToolTipPress handlers anchor
    /// their tooltips on these.
    /// </summary>
    private GameObject[] m_btnToolTips = new GameObject[3];
    private TopbarUIType m_eTopbarUIType = TopbarUIType.None;
    /// <summary>
    /// Package shown by the popup; Show sets it, and server replies swap in the updated record.
    /// </summary>
    private DailyStoreInfo m_DailyStoreinfo = null;

    public Camera GetCamera() { return m_camera; }

    /// <summary>
    /// Escape behaves exactly like the close button, sound included.
    /// </summary>
    public void OnEscape()
    {
        OnClose();
    }

    /// <summary>
    /// Fade callback where v is the fade progress and the alpha is half of v: v = 1 gives alpha 0.5
    /// and v = 0.6 gives 0.3. The backdrop is sized to 1.1 times full screen and enabled when
    /// showing begins, and disabled once hiding ends.
    /// </summary>
    private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
    {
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
        UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
        UnityUtil.SetButtonScript(this);

        // The fade is created and hidden at once, so the popup starts without a dimmed screen.
        m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
        m_aniBlack.HideJust();
    }
	void Start()
	{
        // Korean builds show the terms section, so the body background is stretched 10% taller and
        // the tail moved down from -64.2 to -76. Other languages hide the section and keep normal
        // scale and position.
        if (Localization.IsKO)
        {
			m_Terms.SetActive(true);
            m_BodyBack.transform.localScale = new Vector3(1.0f, 1.1f,  1.0f);
            m_Tail.transform.localPosition = new Vector3(0.0f, -76.0f, -2.0f);
			OfferCancelManager.InitStyle(m_Terms, m_textTermsDesc, m_textTermsBtn);
        }
		else
		{
			m_Terms.SetActive(false);
            m_BodyBack.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            m_Tail.transform.localPosition = new Vector3(0.0f, -64.2f, -2.0f);
		}
	}
    /// <summary>
    /// Fills the counters, title, notice, price button and item slots from m_DailyStoreinfo and
    /// returns 0 on success. A non-zero value names the failed step: -1 for missing data, 1 for
    /// fewer than four slots, 2 to 5 for the cash texts, and 6 + slot * 3 + k for the k-th text of
    /// item slot 0 to 2. For example, the count shadow of the third slot gives 6 + 6 + 2 = 14.
    /// Every lookup happens before any text is written.
    /// </summary>
    private int Reflash()
    {
        if (m_DailyStoreinfo == null)
        {
            if(D.L)
            {
                Debug.LogError("Error m_DailyStoreinfo == null");
            }
            return -1;
        }
        if (m_ItemGameObjs.Length < 4)
        {
            return 1;
        }

        GameObject go = m_ItemGameObjs[0].transform.FindChild("1_TEXT_CASH").gameObject;
        if (go == null)
        {
            return 2;
        }
        SpriteText textItemCash = (SpriteText)go.GetComponent(typeof(SpriteText));

        go = m_ItemGameObjs[0].transform.FindChild("2_TEXT_CASH_SHADOW").gameObject;
        if (go == null)
        {
            return 3;
        }
        SpriteText textItemCash_Shadow = (SpriteText)go.GetComponent(typeof(SpriteText));

        go = m_ItemGameObjs[0].transform.FindChild("3_TEXT_CASH_NUMBER").gameObject;
        if (go == null)
        {
            return 4;
        }
        SpriteText textItemCashNumber = (SpriteText)go.GetComponent(typeof(SpriteText));

        go = m_ItemGameObjs[0].transform.FindChild("4_TEXT_CASH_NUMBER_SHADOW").gameObject;
        if (go == null)
        {
            return 5;
        }
        SpriteText textItemCashNumber_Shadow = (SpriteText)go.GetComponent(typeof(SpriteText));

        SpriteText[] textItemName = new SpriteText[3];
        SpriteText[] textItemNumber = new SpriteText[3];
        SpriteText[] textItemNumber_Shadow = new SpriteText[3];
        for (int iCount = 0; iCount < 3; ++iCount)
        {
            go = m_ItemGameObjs[iCount + 1].transform.FindChild("1_TEXT_ITEM_NAME").gameObject;
            if (go == null)
            {
                return 6 + (iCount * 3);
            }
            textItemName[iCount] = (SpriteText)go.GetComponent(typeof(SpriteText));

            go = m_ItemGameObjs[iCount + 1].transform.FindChild("2_TEXT_ITEM_COUNT").gameObject;
            if (go == null)
            {
                return 6 + (iCount * 3) + 1;
            }
            textItemNumber[iCount] = (SpriteText)go.GetComponent(typeof(SpriteText));

            go = m_ItemGameObjs[iCount + 1].transform.FindChild("3_TEXT_ITEM_COUNT_SHADOW").gameObject;
            if (go == null)
            {
                return 6 + (iCount * 3) + 2;
            }
            textItemNumber_Shadow[iCount] = (SpriteText)go.GetComponent(typeof(SpriteText));

            // The gold and energy branches below hide these buttons, and the OnToolTipPress
            // handlers anchor on them.
            m_btnToolTips[iCount] = m_ItemGameObjs[iCount + 1].transform.FindChild("4_BTN_ToolTip").gameObject;
        }

        // Top bar counters show energy over full energy, and gold and cash with thousands
        // separators.
        m_textEnergy.Text = string.Format("{0}/{1}", UserInfo.Data.m_iEnergy, UserInfo.FullEnergy);
        m_textGold.Text = string.Format("{0:n0}", UserInfo.Data.m_iGold);
        m_textCash.Text = string.Format("{0:n0}", UserInfo.Data.m_iCash);

        // With Lebi billing active the balance label is refreshed; otherwise it is moved to the
        // hidden layer.
        if (InAppCallBack.IsLebi)
        {
            UpdateCurLebi();
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_textLastLebi.transform, UnityLayer.Hide);
        }

        // 패키지 명
        m_textTitle.maxWidth = 82.0f;
        // Title wraps within a width of 82 with tighter line spacing, and the package ID serves as
        // its localization key.
        m_textTitle.lineSpacing = 0.9f;
        m_textTitle.multiline = true;
        m_textTitle.LocalizedText = m_DailyStoreinfo.m_strID;

        // 다시 보지 않기
        m_btnCheckBox.spriteText.LocalizedText = "#FirstScene_NotLookBack";

        // The event day is filled into the localized template, and the same string goes to the
        // notice and its shadow copy.
        string strNotice = Localization.Get("#DailyStore_Notice00", new object[] { m_DailyStoreinfo.m_iEventDay });
        m_textNotice.Text = strNotice;
        m_textNotice_Shadow.Text = strNotice;

        if (D.L)
        { Debug.Log("inapp source : " + PluginManager.GetInAppProductID(m_DailyStoreinfo.m_strID)); }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        string strPrice;
        // Base price is the stored string for the language option, with English for any other
        // option; GetInAppPrice then receives it along with the package ID.
        switch (OptionInfo.eLanguage)
        {
            case LANGUAGE_OPTION.EN_KO:
                strPrice = m_DailyStoreinfo.m_strPrice_KO;
                break;
            case LANGUAGE_OPTION.EN_JP:
                strPrice = m_DailyStoreinfo.m_strPrice_JP;
                break;
            default:
                strPrice = m_DailyStoreinfo.m_strPrice_EN;
                break;
        }

        strPrice = PluginManager.GetInAppPrice(m_DailyStoreinfo.m_strID, strPrice);

        // With Lebi billing, the store item's formatted price replaces the base price when it is
        // non-empty, and a space plus the localized Lebi word is appended.
        if (InAppCallBack.IsLebi)
        {
            ItemList item = PluginManager.FindInAppItem(m_DailyStoreinfo.m_strID);

            if (item != null)
            {
                if (item.formattedString.Length > 0)
                {
                    strPrice = item.formattedString;
                }
            }

            strPrice = strPrice + " " + Localization.Get("#S7_Lebi");
        }

        m_btnOK.spriteText.Text = strPrice;




        // Cash texts are written only when the package grants cash; with zero cash, slot 0 keeps
        // its prefab text.
        if (m_DailyStoreinfo.m_iCash > 0)
        {
            string strCash = Localization.Get("#Cash");

            textItemCash.Text = strCash;
            textItemCash_Shadow.Text = strCash;

            textItemCashNumber.Text = m_DailyStoreinfo.m_iCash.ToString();
            textItemCashNumber_Shadow.Text = m_DailyStoreinfo.m_iCash.ToString();
        }
        
        // Each of the three slots is shown only when the package has an item for it, and list
        // entries beyond the third are not displayed.
        int iIndex = m_DailyStoreinfo.m_listItemInfo.Count;
        for (int iCount = 0; iCount < 3; ++iCount)
        {
            if (iCount < iIndex)
            {
                m_ItemGameObjs[iCount + 1].SetActive(true);
                // Shown slots are centred on x = 0, 33 units apart: three items sit at -33, 0 and
                // 33, two at -16.5 and 16.5, and one at 0.
                m_ItemGameObjs[iCount + 1].transform.localPosition = new Vector3(-(iIndex - 1) * 16.5f + (33.0f * iCount), -20.4f, -1.5f);
                DailyStoreItemInfo iteminfo = m_DailyStoreinfo.m_listItemInfo[iCount];
                string strNumbber = "-";
                // Default gold-toned colours, which the pearl-flour and energy branches override.
                // The name takes FontColor, the count outlineColor and the count shadow the shadow
                // colour.
                Color FontColor = new Color(0.98f, 0.87f, 0.43f, 1.0f);
                Color outlineColor = new Color(0.98f, 0.87f, 0.43f, 1.0f);
                Color shadow = new Color(0.74f, 0.32f, 0.00f, 1.0f);

                // Pearl flour and gold show the count with thousands separators, so 12000 becomes
                // 12,000; every other type shows 'x' and the number, as in x3. Gold and energy
                // slots also hide their tooltip button.
                if (GameData.IsPearlFlour(iteminfo.m_strItemID))
                {
                    FontColor = new Color(0.435f, 0.9882f, 1.0f, 1.0f);
                    outlineColor = new Color(0.435f, 0.9882f, 1.0f, 1.0f);
                    shadow = new Color(0.196f, 0.435f, 0.435f, 1.0f);

                    strNumbber = string.Format("{0:n0}", iteminfo.m_iNumber);
                }
                else if (DAILYSTORE_ITEMTYPE.GOLD == iteminfo.m_eType)
                {
                    strNumbber = string.Format("{0:n0}", iteminfo.m_iNumber);
                    m_btnToolTips[iCount].SetActive(false);
                }
                else if (DAILYSTORE_ITEMTYPE.ENERGE == iteminfo.m_eType)
                {
                    m_btnToolTips[iCount].SetActive(false);
                    strNumbber = "x" + iteminfo.m_iNumber.ToString();

                    FontColor = new Color(1.0f, 0.38f, 0.05f, 1.0f);
                    outlineColor = new Color(1.0f, 0.49f, 0.21f, 1.0f);
                    shadow = new Color(0.54f, 0.03f, 0f, 1.0f);
                }
                else if(DAILYSTORE_ITEMTYPE.GOLDKEY == iteminfo.m_eType)
                {
                    strNumbber = "x" + iteminfo.m_iNumber.ToString();
                }
                else if (DAILYSTORE_ITEMTYPE.SILVERKEY == iteminfo.m_eType)
                {
                    strNumbber = "x" + iteminfo.m_iNumber.ToString();
                }
                else
                {
                    strNumbber = "x" + iteminfo.m_iNumber.ToString();
                }

                textItemName[iCount].Color = FontColor;
                textItemNumber[iCount].Color = outlineColor;
                textItemNumber_Shadow[iCount].Color = shadow;

                textItemName[iCount].LocalizedText = iteminfo.m_strItemID;
                textItemNumber[iCount].Text = strNumbber;
                textItemNumber_Shadow[iCount].Text = strNumbber;

                // Copy of the loop index for the icon callback. All iterations share the for
                // variable, so a callback that runs after the loop would otherwise see 3 and index
                // past the slots.
                int iIconCount = iCount;

                // The icon loads with this popup as owner, which lets OnDestroy cancel it. The
                // callback parents the icon to its slot, offsets it by icon name or item kind and
                // scales it.
                ItemLoader.LoadIcon(this, iteminfo.m_strItemID, delegate(IconLoadResult result)
                {
                    GameObject icon = result.go;
                    if (icon == null)
                    {
                        return;
                    }
                    icon.transform.parent = m_ItemGameObjs[iIconCount + 1].transform;
                    // Substring(0, 7) keeps 'Ie_9998', so any icon name containing that prefix
                    // matches, whatever its suffix.
                    if (iteminfo.m_strIconName.Contains("Ie_9998_01".Substring(0, 7)))
                    {
                        icon.transform.localPosition = new Vector3(1.6f, -7.0f, -1.0f);
                    }
                    else if (GameData.IsPearlFlour(iteminfo.m_strItemID))
                    {
                        icon.transform.localPosition = new Vector3(1.6f, -7.0f, -1.0f);                        
                    }
                    else if (iteminfo.m_strIconName.Contains("Ie_9996_01".Substring(0, 7)))
                    {
                        // Names with the 'Ie_9996' prefix sit at x 0 when they contain the full
                        // 'Ie_9996_01', and at x 3.5 for any other suffix.
                        if (iteminfo.m_strIconName.Contains("Ie_9996_01"))
                        {
                            icon.transform.localPosition = new Vector3(0.0f, -7.0f, -1.0f);
                        }
                        else
                        {
                            icon.transform.localPosition = new Vector3(3.5f, -7.0f, -1.0f);
                        }
                    }
                    else
                    {
                        icon.transform.localPosition = new Vector3(0.0f, -7.0f, -1.0f);
                    }

                    // Pearl and IsGold2 icons are drawn at 0.6 scale, and everything else at 0.8.
                    if (GameData.IsPearl(iteminfo.m_strItemID))
                    {
                        icon.transform.localScale = new Vector3(0.6f, 0.6f, 1.0f);
                    }
                    else if (GameData.IsGold2(iteminfo.m_strItemID))
                    {
                        icon.transform.localScale = new Vector3(0.6f, 0.6f, 1.0f);
                    }
                    else
                    {
                        icon.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                    }
                }, true);
            }
            else
            {
                m_ItemGameObjs[iCount + 1].SetActive(false);
            }
        }

        return 0;
    }

    /// <summary>
    /// Advances the backdrop fade each frame; without this the fade never progresses.
    /// </summary>
    void Update()
    {
        m_aniBlack.Update();
    }

    /// <summary>
    /// Prepares a fresh instance: it hooks up buttons, builds the hidden backdrop fade and sets the
    /// checkbox from the first-enter date stored under this class name.
    /// </summary>
    private void Init(bool bDoNotShowAgain)
    {
        UnityUtil.SetButtonScript(this);

        m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
        m_aniBlack.HideJust();

        string firstEnter = UserInfo.GetFirstEnter("PopupLimitStoreCamera");
        m_bCheck = false;
        // The box starts checked only when a date is stored and it is today or later. A date
        // stored today gives 0 days and a checked box, and one from yesterday gives 1 day and an
        // unchecked box; a missing or empty entry leaves it unchecked.
        if(firstEnter != null && firstEnter != string.Empty)
        {
            DateTime enterTime = Convert.ToDateTime(firstEnter);
            TimeSpan dateDiff = DateTime.Today.Subtract(enterTime);
            m_bCheck = (dateDiff.TotalDays > 0) ? false : true;
        }

        // A checked box shows the tick without taking input, and an unchecked one moves it to the
        // hidden layer.
        if (m_bCheck)
        {
            UnityUtil.SetLayerRecursively(m_imgCheck, UnityLayer.Show_NoInput);
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_imgCheck, UnityLayer.Hide);
        }
    }

    /// <summary>
    /// Must be called after Instantiate with the package to display. Reflash runs at once so the
    /// texts are in place before ShowAfter, one frame later, fades in the backdrop and brings in
    /// the panel.
    /// </summary>
    public void Show(DailyStoreInfo dailystroeinfo)
    {
        m_DailyStoreinfo = dailystroeinfo;

        PopupCameraManager.Push(this, GetType().ToString());

        Reflash();

        StartCoroutine(ShowAfter());

        m_bFirstOpen = true;

        GParticleCamera.PushTopbar(this);
    }

    /// <summary>
    /// Unregisters from the top bar and popup stack right away, while the dismiss and destroy wait
    /// one frame in HideAfter.
    /// </summary>
    public void Hide()
    {
        GParticleCamera.PopTopbar(this);
        PopupCameraManager.Pop(this);

        StartCoroutine(HideAfter());
    }

    /// <summary>
    /// Yields one frame, then fades in the backdrop, brings in the panel and plays the popup sound.
    /// </summary>
    private IEnumerator ShowAfter()
    {
        yield return null;

        m_aniBlack.Show(true);
        m_panel.BringIn();

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
    }

    /// <summary>
    /// After one frame this dismisses the panel, starts the backdrop fade-out, calls m_delHide and
    /// only then destroys the popup, so m_delHide runs while the object still exists.
    /// </summary>
    private IEnumerator HideAfter()
    {
        yield return null;

        m_panel.Dismiss();
        m_aniBlack.Show(false);

        m_delHide();

        DestroyImmediate(gameObject);
    }

    /// <summary>
    /// Buy button handler. A device that cannot pay gets the block-payment popup and nothing is
    /// sent. Otherwise the server is asked for the package's remaining count, the local record is
    /// updated with it, and the purchase starts only if at least one is left; if none are left, a
    /// closed-package message appears.
    /// </summary>
    private void OnYes()
    {
        if (!PluginManager.CanMakePayment)
        {
            PopupCamera.ShowBlockPayment();
            return;
        }

        if (D.L)
        { Debug.Log("PopupLimitStoreCamera.OnYes"); }

        if (m_DailyStoreinfo == null)
        {
            if (D.L)
            {
                Debug.LogError("OnYes  >>> m_DailyStoreinfo == null");
            }
            return;
        }

        // 서버에 다시 체크 하라고 하자
        FishingReqDailyPackage req = new FishingReqDailyPackage();
        req.m_strProductID = m_DailyStoreinfo.m_strID;
        PhpManager.Instance.SendRequest(req, delegate(FishingResDailyPackage res)
        {
            if (res.IsReturnFail)
            {
                PopupCamera.ShowProtocolErrorMsg(res);
                return;
            }

            // SetBuyCount returns the record that replaces m_DailyStoreinfo, so the notice below
            // uses its event day.
            m_DailyStoreinfo = DailyStoreData.SetBuyCount(m_DailyStoreinfo.m_strID, res.m_iDailyStoreLeftCount);
                        
            string strNotice = Localization.Get("#DailyStore_Notice00", new object[] { m_DailyStoreinfo.m_iEventDay });
            m_textNotice.Text = strNotice;
            // After a server reply the notice and its shadow are set to character size 5.
            m_textNotice.SetCharacterSize(5.0f);
            m_textNotice_Shadow.Text = strNotice;
            m_textNotice_Shadow.SetCharacterSize(5.0f);
            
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

    private void OnClose()
    {
        if (D.L)
        { Debug.Log("OnClose"); }

        SoundManager.Instance.PlayXButtonSound();

        Hide();
    }

    /// <summary>
    /// Toggles the box, updates the tick image and passes the new state to m_delegateCheckBox,
    /// which is null-checked because callers can assign null to the public field.
    /// </summary>
    private void OnCheckBox()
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

        if (m_delegateCheckBox != null)
        {
            m_delegateCheckBox(this, m_bCheck);
        }
    }

    /// <summary>
    /// Starts the payment itself. On a device it registers the success, fail and cancel handlers
    /// and sends 'purchase_ready' to the server. Only when that succeeds does it call the plugin,
    /// lock input and show loading, which the handlers later undo. In the editor it skips the
    /// plugin and sends the purchase-end request at once with the 'editor' transaction and the 'ED'
    /// market.
    /// </summary>
    private void RequestBuyItem()
    {
        if (m_DailyStoreinfo == null)
        {
            if (D.L)
            {
                Debug.LogError("RequestBuyItem  >>> m_DailyStoreinfo == null");
            }
            return;
        }

        if (D.L)
        { Debug.Log("inapp source : " + PluginManager.GetInAppProductID(m_DailyStoreinfo.m_strID)); }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        // The price computed here is sent only by the editor branch; on a device
        // PluginInApp_EndBuySuccess takes the price from the store item instead.
        string strPrice;
        switch (OptionInfo.eLanguage)
        {
            case LANGUAGE_OPTION.EN_KO:
                strPrice = m_DailyStoreinfo.m_strPrice_KO;
                break;
            case LANGUAGE_OPTION.EN_JP:
                strPrice = m_DailyStoreinfo.m_strPrice_JP;
                break;
            default:
                strPrice = m_DailyStoreinfo.m_strPrice_EN;
                break;
        }

        strPrice = PluginManager.GetInAppPrice(m_DailyStoreinfo.m_strID, strPrice);

        if (InAppCallBack.IsLebi)
        {
            ItemList item = PluginManager.FindInAppItem(m_DailyStoreinfo.m_strID);

            if (item != null)
            {
                if (item.formattedString.Length > 0)
                {
                    strPrice = item.formattedString;
                }
            }
            strPrice = strPrice + " " + Localization.Get("#S7_Lebi");
        }

        if (!Application.isEditor)
        {
            string iap_id = PluginManager.GetInAppProductID(m_DailyStoreinfo.m_strID);
            // Order key joins the store product ID, '.orderkey' and the current tick count:
            // product P at tick 638000000000000000 gives 'P.orderkey638000000000000000', so each
            // attempt gets a new key.
            string key = iap_id + ".orderkey" + DateTime.Now.Ticks;
            if (D.L)
            { Debug.Log("HUB UID befor buy: " + UserInfo.HubUID + " userUid :" + UserInfo.UserUID); }
            string hub_uid = UserInfo.HubUID.ToString();
            if (D.L)
            { Debug.Log("InAppPlugin.iapBuyItem: data_id=" + m_DailyStoreinfo.m_strID + ", source=" + iap_id + ", key=" + key + ", hub_uid=" + hub_uid); }

            // Handlers are set before the server check, so they are in place before iapBuyItem can
            // report back.
            PluginManager.Instance.InAppCB.SetBuySuccessDelegate(PluginInApp_EndBuySuccess);
            PluginManager.Instance.InAppCB.SetBuyFailedDelegate(PluginInApp_EndBuyFailed);
            PluginManager.Instance.InAppCB.SetBuyCancelDelegate(PluginInApp_EndBuyCancel);

            FishingReqCheck req = new FishingReqCheck();
            req.m_strAction = "purchase_ready";
            PhpManager.Instance.SendRequest(req, delegate(FishingResCheck res)
            {
                if (res.IsReturnFail)
                {
                    PopupCamera.ShowProtocolErrorMsg(res);
                    return;
                }

                PluginManager.Instance.InAppPlugIn.iapBuyItem(iap_id, 1, hub_uid, key);
                UIManager.SafeLockInput();
                PluginManager.Instance.ShowLoading();
            });
        }
        else
        {
            FishingReqPurchaseEnd3 req = new FishingReqPurchaseEnd3();
            req.m_strItemID = m_DailyStoreinfo.m_strID;
            req.m_strPrice = strPrice;
            req.m_strProductID = PluginManager.GetInAppProductID(m_DailyStoreinfo.m_strID);
            req.m_strTransactionID = "editor";
            req.m_strMarketID = "ED";

            PhpManager.Instance.SendRequest(req, Delegate_ResPurchaseEnd);
        }
    }

	/// <summary>
	/// Finishes a purchase on both the editor and device paths. On failure it shows the wait-fail
	/// error and stops, without calling iapBuyFinish or m_delBuyEnd. On success, energy comes from
	/// the package record via AddEnergy, while gold and cash come from the server reply, and each
	/// positive amount plays a particle effect at the origin. The buy count and notice are then
	/// refreshed, the plugin is told the purchase finished when present, and m_delBuyEnd is called.
	/// </summary>
	private void Delegate_ResPurchaseEnd(FishingResPurchaseEnd3 res)
	{
        if (res.IsReturnFail)
        {
            PopupCamera.ShowProtocolErrorMsg(res, "#BuyWaitFail");
            return;
        }

        int iAddEnergy = m_DailyStoreinfo.AddEnergy();
		if(iAddEnergy>0)
		{
			GParticleCamera.PlayEnergy(iAddEnergy, new Vector3(0.0f, 0.0f, 0.0f));
		}
		if(res.m_iAddGold > 0)
		{
			GParticleCamera.PlayGold(res.m_iAddGold, new Vector3(0.0f, 0.0f, 0.0f));
		}
		if(res.m_iAddCash > 0)
		{
			GParticleCamera.PlayCash(res.m_iAddCash, new Vector3(0.0f, 0.0f, 0.0f));
		}

		m_DailyStoreinfo = DailyStoreData.SetBuyCount(m_DailyStoreinfo.m_strID, res.m_iDailyStoreLeftCount);

		string strNotice = Localization.Get("#DailyStore_Notice00", new object[] { m_DailyStoreinfo.m_iEventDay });
		m_textNotice.Text = strNotice;
		m_textNotice.SetCharacterSize(5.0f);
		m_textNotice_Shadow.Text = strNotice;
		m_textNotice_Shadow.SetCharacterSize(5.0f);

		if (PluginManager.Instance.InAppPlugIn != null)
		{
			PluginManager.Instance.InAppPlugIn.iapBuyFinish();
		}

		if (m_delBuyEnd != null)
		{
			m_delBuyEnd();
		}
    }

    /// <summary>
    /// Plugin callback after a store payment. It first unlocks input and hides loading. It then
    /// builds the purchase-end request from the store item, using an empty price and title when the
    /// item is not found, and from the product ID the plugin reported.
    /// </summary>
    private void PluginInApp_EndBuySuccess(string product_id, string[] args)
    {
        UIManager.SafeUnlockInput();

        PluginManager.Instance.HideLoading();

        if (D.L)
        { Debug.Log("inappv2: PluginInApp_EndBuySuccess"); }

        for (int i = 0; i < args.Length; i++)
        {
            if (D.L)
            { Debug.Log("inappv2: [" + i + "], " + args[i]); }
        }

        ItemList inapp_item = PluginManager.FindInAppItem(m_DailyStoreinfo.m_strID);

        if (D.L && inapp_item != null)
        { Debug.Log("inappv2: pid=" + inapp_item.productID); }

        if (D.L && inapp_item != null)
        { Debug.Log("inappv2: fms=" + inapp_item.formattedString); }

        if (D.L && inapp_item != null)
        { Debug.Log("inappv2: tit=" + inapp_item.localizedTitle); }

        if (D.L && inapp_item != null)
        { Debug.Log("inappv2: dsc=" + inapp_item.localizedDescription); }

        FishingReqPurchaseEnd3 req = new FishingReqPurchaseEnd3();
        req.m_strItemID = m_DailyStoreinfo.m_strID;
        req.m_strPrice = inapp_item != null ? inapp_item.formattedString : string.Empty;
        req.m_strProductID = product_id;
        req.m_strTitle = inapp_item != null ? inapp_item.localizedTitle : string.Empty;

        // Only Google builds attach payment proof. Lebi purchases send the billing value from
        // args[12] with market 'LB', and others send the receipt and signature from args[35] and
        // args[36] with market 'GO'. Other stores only log, and the request goes out without
        // market data.
        if (PluginCommonSetting.IsGoogle)
        {
            if (InAppCallBack.IsLebi)
            {
                req.m_strLeviBilling = args[12];
                req.m_strMarketID = "LB";

                if (D.L)
                    Debug.LogError("Lebi m_strMarketID:" + req.m_strMarketID + "Lebi m_strLeviBilling : " + req.m_strLeviBilling);
            }
            else
            {
                req.m_strGoogleReceipt = args[35];
                req.m_strGoogleSignature = args[36];
                req.m_strMarketID = "GO";
            }
        }
        else
        {
            if (D.L)
            { Debug.LogError("PluginInApp_EndBuySuccess: unknown store=" + Store.Google); }
        }

		// Delegate_ResPurchaseEnd handles the reply first. Payment reporting to Partytrack, plus
		// MATSendPayment on Google, follows only on success, and any exception from it, including
		// a null inapp_item, is caught and ignored.
		PhpManager.Instance.SendRequest(req, delegate(FishingResPurchaseEnd3 res)
		{
			Delegate_ResPurchaseEnd(res);
            if (!res.IsReturnFail)
            {
                try
                {
                    double price = PluginManager.GetInAppUSDPrice(product_id);
                    Partytrack.sendPayment(inapp_item.localizedTitle, 1, "USD", price);
                    if (PluginCommonSetting.IsGoogle)
                    {
                        PluginManager.Instance.MATSendPayment(inapp_item.localizedTitle, 1, "USD", price, res.m_strTransactionID);
                    }
                }
                catch
                {
                }
            }
        });
    }

    /// <summary>
    /// Plugin failure callback; the unlock and the message are delayed through
    /// PluginInApp_EndBuyFailedAfter.
    /// </summary>
    private void PluginInApp_EndBuyFailed()
    {
        if (D.L)
        { Debug.LogError("PluginInApp_EndBuyFailed"); }

        StartCoroutine(PluginInApp_EndBuyFailedAfter("#BuyWaitFail"));
    }

    /// <summary>
    /// Cancel only releases the input lock and the loading indicator, and shows no message.
    /// </summary>
    private void PluginInApp_EndBuyCancel()
    {

        if (D.L)
        { Debug.LogWarning("PluginInApp_EndBuyCancel"); }

        UIManager.SafeUnlockInput();
        PluginManager.Instance.HideLoading();
    }

    /// <summary>
    /// Waits 0.5 s, releases the input lock and loading indicator, waits another 0.5 s and then
    /// shows the given message, so the message appears about one second after the failure.
    /// </summary>
    private IEnumerator PluginInApp_EndBuyFailedAfter(string text)
    {
        if (D.L)
        { Debug.Log("PluginInApp_EndBuyFailedAfter 1"); }

        yield return new WaitForSeconds(0.5f);

        if (D.L)
        { Debug.Log("PluginInApp_EndBuyFailedAfter 2"); }

        UIManager.SafeUnlockInput();
        PluginManager.Instance.HideLoading();

        yield return new WaitForSeconds(0.5f);

        PopupCamera.InstantiateSimple(text);

        if (D.L)
        { Debug.Log("PluginInApp_EndBuyFailedAfter 3"); }
    }

    /// <summary>
    /// Creates the popup from the prefab at UI/PopupPanel/PopupLimitStoreCamera and runs Init. If
    /// the prefab lacks this component, it destroys the object and returns null. The caller still
    /// has to call Show.
    /// </summary>
    public static PopupLimitStoreCamera Instantiate(bool bDoNotShowAgain)
    {
        UnityEngine.Object obj = Resources.Load("UI/PopupPanel/PopupLimitStoreCamera");
        GameObject go = (UnityEngine.Object.Instantiate(obj) as GameObject);
        PopupLimitStoreCamera popup = go.GetComponent<PopupLimitStoreCamera>();
        if (null == popup)
        {
            if (D.L)
            { Debug.LogError("Resources.Load(PopupLimitStoreCamera) -> GetComponent<PopupLimitStoreCamera>() fail"); }

            Destroy(go);
            return null;
        }

        popup.Init(bDoNotShowAgain);
        return popup;
    }

    /// <summary>
    /// Returns the popup itself as the component the interface asks for.
    /// </summary>
    public Component GetComponent() { return this; }

    public Vector3 GetGoldScreenPos()
    {
        return GetCamera().WorldToScreenPoint(m_tmGold.position);
    }

    public Vector3 GetCashScreenPos()
    {
        return GetCamera().WorldToScreenPoint(m_tmCash.position);
    }

    /// <summary>
    /// No experience counter exists on this popup, so zero is returned.
    /// </summary>
    public Vector3 GetXpScreenPos()
    {
        return Vector3.zero;
    }

    public Vector3 GetEnergyScreenPos()
    {
        return GetCamera().WorldToScreenPoint(m_tmEnergy.position);
    }

    /// <summary>
    /// Reads the shown number back by stripping commas, so '12,345' becomes 12345, and animates
    /// from it to the current gold. The text therefore has to hold a plain number, as Reflash and
    /// SetShow write it.
    /// </summary>
    public void SetGold()
    {
        string strCurrency = m_textGold.Text.Replace(",", string.Empty);
        int iGold = int.Parse(strCurrency, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
        StartCoroutine(SetGoldAfter(iGold, UserInfo.Data.m_iGold));
    }

    /// <summary>
    /// Sets every counter straight to the current values without animation and refreshes the Lebi
    /// label.
    /// </summary>
    public void SetShow()
    {
        m_textGold.Text = string.Format("{0:n0}", UserInfo.Data.m_iGold);
        m_textCash.Text = string.Format("{0:n0}", UserInfo.Data.m_iCash);

        m_textEnergy.Text = string.Format("{0}/{1}", UserInfo.Data.m_iEnergy, UserInfo.FullEnergy);

        if (InAppCallBack.IsLebi)
        {
            UpdateCurLebi();
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_textLastLebi.transform, UnityLayer.Hide);
        }
        // A gold amount that wraps is shrunk to a single line; otherwise the size is reset to 6.2
        // so an earlier shrink does not persist.
        if (m_textGold.GetDisplayLineCount() > 1)
        {
            Localization.ResizeToSinglelineText(m_textGold, m_textGold.Text);
        }
        else if (m_textGold.characterSize != 6.2f)
        {
            m_textGold.SetCharacterSize(6.2f);
        }
    }

    /// <summary>
    /// Parses the shown cash the same way SetGold does, animates it to the current cash and
    /// refreshes or hides the Lebi label.
    /// </summary>
    public void SetCash()
    {
        string strCurrency = m_textCash.Text.Replace(",", string.Empty);
        int iCash = int.Parse(strCurrency, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
        StartCoroutine(SetCashAfter(iCash, UserInfo.Data.m_iCash));
        if (InAppCallBack.IsLebi)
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

    /// <summary>
    /// Takes the number before '/', so '30/50' gives 30, and animates energy from it to the current
    /// value.
    /// </summary>
    public void SetEnergy()
    {
        string[] values = m_textEnergy.Text.Split('/');
        int iEnergy = int.Parse(values[0]);
        StartCoroutine(SetEnergyAfter(iEnergy, UserInfo.Data.m_iEnergy));
    }

    /// <summary>
    /// Counts the energy text from start to end over one second of real time, which the time scale
    /// does not affect. QuarticOut easing makes most of the change happen early. The do-while shows
    /// at least one frame, and the final value is written after the loop so the text ends exactly
    /// on end, as in 10 to 40 ending at 40/full. Wrapped text is then shrunk to one line, or
    /// otherwise the size is reset to 6.2.
    /// </summary>
    private IEnumerator SetEnergyAfter(int start, int end)
    {
        SpriteText text = m_textEnergy;

        float last = Time.realtimeSinceStartup;
        float life = 1.0f;

        float delta;

        do
        {
            delta = Time.realtimeSinceStartup - last;
            float r = delta / life;

            int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuarticOut, r, 1.0f, start, end);
            text.Text = string.Format("{0}/{1}", cur, UserInfo.FullEnergy);
            yield return null;
        } while (delta < life);

        text.Text = string.Format("{0}/{1}", end, UserInfo.FullEnergy);
        if (m_textEnergy.GetDisplayLineCount() > 1)
        {
            Localization.ResizeToSinglelineText(m_textEnergy, m_textEnergy.Text);
        }
        else if (m_textEnergy.characterSize != 6.2f)
        {
            m_textEnergy.SetCharacterSize(6.2f);
        }
    }

    /// <summary>
    /// Same one-second eased count as SetEnergyAfter, but for gold with thousands separators and
    /// through InterpolationD.
    /// </summary>
    private IEnumerator SetGoldAfter(int start, int end)
    {
        SpriteText text = m_textGold;

        float last = Time.realtimeSinceStartup;
        float life = 1.0f;

        float delta;

        do
        {
            delta = Time.realtimeSinceStartup - last;
            float r = delta / life;

            int cur = (int)UnityUtil.InterpolationD(EZAnimation.EASING_TYPE.QuarticOut, r, 1.0f, start, end);
            text.Text = string.Format("{0:n0}", cur);
            yield return null;
        } while (delta < life);

        text.Text = string.Format("{0:n0}", end);

        if (m_textGold.GetDisplayLineCount() > 1)
        {
            Localization.ResizeToSinglelineText(m_textGold, m_textGold.Text);
        }
        else if (m_textGold.characterSize != 6.2f)
        {
            m_textGold.SetCharacterSize(6.2f);
        }
    }

    /// <summary>
    /// Same eased count for cash; unlike gold and energy, no resize follows.
    /// </summary>
    private IEnumerator SetCashAfter(int start, int end)
    {
        SpriteText text = m_textCash;

        float last = Time.realtimeSinceStartup;
        float life = 1.0f;

        float delta;

        do
        {
            delta = Time.realtimeSinceStartup - last;
            float r = delta / life;

            int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuarticOut, r, 1.0f, start, end);
            text.Text = string.Format("{0:n0}", cur);
            yield return null;
        } while (delta < life);

        text.Text = string.Format("{0:n0}", end);
    }

    /// <summary>
    /// When the in-app plugin exists, this queries the Lebi balance for the hub UID and shows it
    /// after the localized Lebi word. Without the plugin the balance stays 0 and the label shows 0,
    /// and a negative balance from the plugin hides the label.
    /// </summary>
    public void UpdateCurLebi()
    {
        int cash = 0;
        if (PluginManager.Instance.InAppPlugIn)
        {
            cash = PluginManager.Instance.InAppPlugIn.iapRequestBalance(UserInfo.HubUID.ToString());
        }

        if (cash >= 0)
        {
            UnityUtil.SetLayerRecursively(m_textLastLebi.transform, UnityLayer.Show_NoInput);
            m_textLastLebi.LocalizedText = Localization.Get("#S7_Lebi") + " " + cash.ToString();
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_textLastLebi.transform, UnityLayer.Hide);
        }
    }

    /// <summary>
    /// Tooltip for item slot index 0: the localized item name, a blank line, then the text under
    /// the item ID plus '_DESC'. The count check skips packages with no such item, whose slot
    /// Reflash hides anyway.
    /// </summary>
    private void OnToolTipPress02()
    {
        if (m_DailyStoreinfo.m_listItemInfo.Count < 1)
        {
            return;
        }

        DailyStoreItemInfo iteminfo = m_DailyStoreinfo.m_listItemInfo[0];
        if (iteminfo == null)
        {
            return;
        }

        string strDesc = string.Format("{0}\n\n{1}", Localization.Get(iteminfo.m_strItemID), Localization.Get(iteminfo.m_strItemID + "_DESC"));
        GParticleCamera.ShowToolTip(strDesc, m_btnToolTips[0].transform, TextAnchor.MiddleRight);
    }

    /// <summary>
    /// Same as OnToolTipPress02, for slot index 1.
    /// </summary>
    private void OnToolTipPress03()
    {
        if (m_DailyStoreinfo.m_listItemInfo.Count < 2)
        {
            return;
        }

        DailyStoreItemInfo iteminfo = m_DailyStoreinfo.m_listItemInfo[1];
        if (iteminfo == null)
        {
            return;
        }

        string strDesc = string.Format("{0}\n\n{1}", Localization.Get(iteminfo.m_strItemID), Localization.Get(iteminfo.m_strItemID + "_DESC"));
        GParticleCamera.ShowToolTip(strDesc, m_btnToolTips[1].transform, TextAnchor.MiddleRight);
    }

    /// <summary>
    /// Same as OnToolTipPress02, for slot index 2.
    /// </summary>
    private void OnToolTipPress04()
    {
        if (m_DailyStoreinfo.m_listItemInfo.Count < 3)
        {
            return;
        }

        DailyStoreItemInfo iteminfo = m_DailyStoreinfo.m_listItemInfo[2];
        if (iteminfo == null)
        {
            return;
        }

        string strDesc = string.Format("{0}\n\n{1}", Localization.Get(iteminfo.m_strItemID), Localization.Get(iteminfo.m_strItemID + "_DESC"));
        GParticleCamera.ShowToolTip(strDesc, m_btnToolTips[2].transform, TextAnchor.MiddleRight);
    }

    /// <summary>
    /// Plays the press sound and opens the terms-of-cancellation screen through the plugin manager.
    /// </summary>
    void OnTerms()
    {
        if (D.L)
        { Debug.Log("OnTerms"); }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        PluginManager.Instance.ShowTermsCancel();
    }

    /// <summary>
    /// Cancels icon loads that Reflash started with this popup as owner, since HideAfter can
    /// destroy the popup before they finish.
    /// </summary>
    void OnDestroy()
    {
        ItemLoader.CancelLoadIcon(this);
    }

    /// <summary>
    /// Guild counters are not shown here, so these members return zero or do nothing.
    /// </summary>
    public Vector3 GetGuildGoldPos() { return Vector3.zero; }
    public Vector3 GetGuildPointPos() { return Vector3.zero; }
    public void SetGuildGold() { }
    public void SetGuildPoint() { }

    public delegate void DelegateCheckBox(PopupLimitStoreCamera popup, bool isCheck);
    public delegate void DelegateCommand(bool bYes);
    public delegate void DelegateHide();

    public delegate void DelegateBuyEnd();
}
