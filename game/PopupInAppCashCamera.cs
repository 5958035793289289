/*
 * Shows a scrolling in-app cash shop popup and carries out the purchase of whichever product a row
 * reports. Instantiate keeps one prefab instance in a static field; a caller runs Init, then Show,
 * which fills the scroll list in LoadSlot and, after a delay, pushes this camera onto
 * PopupCameraManager and brings the panel in. Rows call OnPurchase, which stores the chosen
 * InappShopInfo in m_data; Request then either asks the server for purchase_ready and starts the
 * store purchase, or in the editor reports a finished purchase directly. Store callbacks report
 * success to the server, and Delegate_ResPurchaseEnd closes the popup. Hiding pops the camera,
 * fires m_delegateClose and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Show(float) is marked as the IPopupCamera entry point; GetCamera, OnEscape and BlockDeviceInput
/// are the other public hooks.
/// </summary>
public class PopupInAppCashCamera : MonoBehaviour, IPopupCamera
{
    /// <summary>
    /// ALL builds the event rows plus paired shop rows and hides the check box; EVENT builds only
    /// the event rows and restores the check box state.
    /// </summary>
    public enum SHOW_TYPE
    {
        EVENT,
        ALL,
    }

    /// <summary>
    /// Pairs a list row with the world Y it had at the last culling pass; -9999 is a Y far below
    /// the visible band, so the row counts as culled until a pass finds it inside.
    /// </summary>
    public class PopupInAppCashScorllItem
    {
        public GameObject m_gameObj;
        public float m_fOldY = -9999.0f;
    }

    public delegate void DelegateLoadComplete();
    public delegate void DelegateHide(PopupInAppCashCamera popup);
    public delegate void DelegateCheckBox(PopupInAppCashCamera popup, bool isCheck);
    public delegate void DelegateCommand(PopupInAppCashCamera popup, bool yes);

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
    public SpriteText m_textRemainCount;

    public Transform m_tmEventObjs;
    public UIScrollList m_ScorllList;

    public UIButton m_btnCheckBox;
    public SpriteRoot m_imgCheck;
    /// <summary>
    /// State of the check box; in EVENT mode LoadSlot sets it from the stored date and OnCheckBox
    /// toggles it.
    /// </summary>
    private bool m_bCheck = false;

    public GameObject m_Terms;
    public SpriteBase m_bgTerms;
    public SpriteText m_textTermsDesc;
    public SpriteText m_textTermsBtn;

    private List<GameObject> m_listItem = new List<GameObject>();
    /// <summary>
    /// Every row LoadSlot creates, in creation order; DelegateListMove walks it on each scroll.
    /// </summary>
    private List<PopupInAppCashScorllItem> m_realitems = new List<PopupInAppCashScorllItem>();
    /// <summary>
    /// Rebuilt by each DelegateListMove with only the rows inside the band.
    /// </summary>
    private List<PopupInAppCashScorllItem> m_showitems = new List<PopupInAppCashScorllItem>();
    private SHOW_TYPE m_eShowType = SHOW_TYPE.ALL;

    /// <summary>
    /// Product picked by the latest OnPurchase; Request, GetRealPriceText, the success callback and
    /// Delegate_ResPurchaseEnd all read it, so a purchase has to start through OnPurchase.
    /// </summary>
    private InappShopInfo m_data;

    /// <summary>
    /// When true, OnEscape still plays its sound but does not close the popup.
    /// </summary>
    private bool m_bBlockDeviceInput = false;

    /// <summary>
    /// Start as empty lambdas so they can be invoked before any caller assigns them.
    /// </summary>
    public DelegateCheckBox m_delegateCheckBox = (a, b) => {};
    public PopupCashV2Camera.DelegateClose m_delegateClose = () => {};
    public DelegateCommand m_delegateCommand = (a, b) => {};

    public bool BlockDeviceInput
    {
        get { return m_bBlockDeviceInput; }
    }
    /// <summary>
    /// The single popup that Instantiate returns; HideAfter clears it so the next Instantiate loads
    /// a new prefab.
    /// </summary>
    public static PopupInAppCashCamera m_PopupInAppCash = null;
    /// <summary>
    /// Set to true by every call of Show(SHOW_TYPE).
    /// </summary>
    public static bool m_bFirstOpen = false;
    /// <summary>
    /// 0.2 second fade that drives DelegateAniBlack; it only advances while Update ticks it.
    /// </summary>
    TimeAnimation m_aniBlack = TimeAnimation.Empty;
    /// <summary>
    /// Keeps Show(SHOW_TYPE) from filling the list twice while open; HideAfter resets it.
    /// </summary>
    private bool m_bShow = false;

    /// <summary>
    /// Maps the animation value to half of it as alpha, so a value of 1 gives alpha 0.5; at
    /// BeginShow the overlay is sized to 1.1 times full screen before it is activated, and at
    /// EndHide it is deactivated.
    /// </summary>
    private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
    {
        m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
        if (TimeAnimation.Ani.BeginShow == ani)
        {
            UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
            m_imgBlack.gameObject.SetActive(true);
        }
        else if (TimeAnimation.Ani.EndHide == ani)
        {
            m_imgBlack.gameObject.SetActive(false);
        }
    }

    public Camera GetCamera()
    {
        return GetComponent<Camera>();	
    }

    /// <summary>
    /// The press sound plays even when input is blocked; otherwise OnYes adds its confirm sound and
    /// closes.
    /// </summary>
    public void OnEscape()
    {		
        if (D.L)
            Debug.Log( "OnEscape" );
        else ;
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);        
        if (!m_bBlockDeviceInput)
        {            
            OnYes();
        }
    }

    // Use this for initialization
    void Awake()
    {
        // Runs before any Show, so the fade exists and the scroll list already reports moves to
        // DelegateListMove.
        UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
        UnityUtil.SetButtonScript(this);

        m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
        // Starts the dim overlay hidden without a fade.
        m_aniBlack.HideJust();

        m_buttonYes.Transitions = UnityUtil.DefaultButtonAnimation();

        m_ScorllList.m_delegateMove = this.DelegateListMove;
    }

    // Update is called once per frame
    void Update()
    {
        m_aniBlack.Update();
    }

    /// <summary>
    /// Closes through the deferred Hide path.
    /// </summary>
    void OnYes()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
        Hide();
    }

    public void ShowEventType()
    {
        // Hands the popup to PopupPriorityManager instead of showing it at once.
        PopupPriorityManager.ShowRequest(this);
    }

    /// <summary>
    /// Sets texts and layout; it must run before Show(SHOW_TYPE), because in ALL mode LoadSlot
    /// shifts the Korean layout relative to the positions set here.
    /// </summary>
    public void Init()
    {
        // Korean builds show the terms block, so the list sits higher and is shorter (105.61
        // against 120.2) to leave it room.
        if (Localization.IsKO)
        {
            m_Terms.SetActive(true);
            OfferCancelManager.InitStyle(m_Terms, m_textTermsDesc, m_textTermsBtn);
        }
        else
        {
            m_Terms.SetActive(false);
        }

        m_textTitle.LocalizedText = "#InAppCash_Event_Title";
        // The explain text is formatted with MaxCount, the remaining text below with CurrnetCount.
        m_textExplain.Text = Localization.Get("#InAppCash_Event_Explain", InappCashBonusInfo.MaxCount);
        m_textRemainCount.Text = Localization.Get("#InAppCash_Event_RemainCount",InappCashBonusInfo.CurrnetCount);

        m_buttonYes.LocalizedText = "#ButtonOK";

        // Scorll

        if (Localization.IsKO)
        {
            m_ScorllList.transform.localPosition = new Vector3(0f, 5.6f, -0.1f);
            m_ScorllList.viewableArea = new Vector2(110f, 105.61f);
        }
        else
        {
            m_ScorllList.transform.localPosition = new Vector3(0f, -1.84f, -0.1f);
            m_ScorllList.viewableArea = new Vector2(110f, 120.2f);
        }
    }

    public void Show(SHOW_TYPE eType = SHOW_TYPE.ALL)
    {
        // One-shot guard: a second call while open is ignored.
        if (m_bShow) return;
        m_bShow = true;
        m_eShowType = eType;

        LoadSlot();

        m_bFirstOpen = true;

        // Rows are built now; the popup appears 0.2 seconds later through ShowAfter.
        Show(0.2f);
    }

    /// <summary>
    /// Culls rows that leave the viewable band widened by 18 units on each side. Example: list at
    /// world Y 0 with viewable height 120.2 gives a centre offset of 60.1 and a band from -78.1 to
    /// 78.1; a row moving from Y 70 to 80 becomes culled and is deactivated. SetActive is called
    /// only when the culled state changes, and each row's stored Y is updated on every pass.
    /// </summary>
    private void DelegateListMove()
    {
        float fCullingWidth = 18.0f;
        float fListCenter = m_ScorllList.viewableArea.y / 2.0f;
        float fUpMax = m_ScorllList.transform.position.y + fListCenter + fCullingWidth;
        float fDownMax = m_ScorllList.transform.position.y - fListCenter - fCullingWidth;

        m_showitems.Clear();
        foreach (PopupInAppCashScorllItem temp in m_realitems)
        {
            float fNewY = temp.m_gameObj.transform.position.y;
            float fOldY = temp.m_fOldY;
            temp.m_fOldY = fNewY;

            // A row on the band edge still counts as visible; only strictly outside is culled.
            bool bNewCul = (fNewY > fUpMax || fNewY < fDownMax);
            bool bOldCul = (fOldY > fUpMax || fOldY < fDownMax);
            if (bNewCul != bOldCul)
            {
                if (bNewCul)
                {
                    temp.m_gameObj.SetActive(false);
                }
                else
                {
                    temp.m_gameObj.SetActive(true);
                }
            }

            if (bNewCul == false)
            {
                m_showitems.Add(temp);
            }
        }
    }

    /// <summary>
    /// Picks the price string by language with English as the default; a null m_data gives a single
    /// space.
    /// </summary>
    private string GetRealPriceText()
    {
        if (m_data == null)
            return " ";
        string strPrice = string.Empty;

        switch (OptionInfo.eLanguage)
        {
            case LANGUAGE_OPTION.EN_KO: strPrice = m_data.PriceKO; break;
            case LANGUAGE_OPTION.EN_US: strPrice = m_data.PriceEN; break;
            case LANGUAGE_OPTION.EN_JP: strPrice = m_data.PriceJP; break;
            default: strPrice = m_data.PriceEN; break;
        }

        // For Lebi the store's formatted price replaces the table price when it is non-empty, and
        // the localized Lebi word is appended.
        if (InAppCallBack.IsLebi)
        {
            ItemList item = PluginManager.FindInAppItem(m_data.ItemID);
            if(item != null && item.formattedString.Length > 0)
                strPrice = item.formattedString;

            return strPrice + " " + Localization.Get("#S7_Lebi");
        }

        return strPrice;
    }
    /// <summary>
    /// Builds all rows in the scroll list: event rows first, then in ALL mode the shop rows in
    /// pairs. counter runs across both loops, naming rows in order and limiting how many start
    /// active; the rest start inactive with the -9999 marker, so the DelegateListMove at the end
    /// activates those that fall inside the band.
    /// </summary>
    void LoadSlot()
    {
        var objRes = Resources.Load("UI/PopupPanel/PopupInAppCashItem") as GameObject;
        m_realitems.Clear();

        {
            if (m_eShowType == SHOW_TYPE.ALL)
            {
                // Moves the terms block down by its background height, grows the list by that
                // height and lowers its centre by half of it, so the top edge stays and only the
                // bottom extends. Example: centre c, height H, growth h gives top (c - h/2) + (H +
                // h)/2 = c + H/2.
                if (Localization.IsKO)
                {
                    TransformUtil.LocalPositionY(m_Terms.transform, m_Terms.transform.localPosition.y - m_bgTerms.height);
                    m_ScorllList.viewableArea.y += m_bgTerms.height;
                    TransformUtil.LocalPositionY(m_ScorllList.transform, m_ScorllList.transform.localPosition.y - m_bgTerms.height / 2);
                }
            }

            int counter = 0;
            for (int i = 0; i < InappCashBonusInfo.InstanceList.Count; ++i)
            {
                IUIListObject item = m_ScorllList.CreateItem(objRes);
                item.gameObject.name = counter.ToString() + "_" + "PopupInAppCashItem";
                PopupInAppCashItem inappCashItem = item.gameObject.GetComponent<PopupInAppCashItem>();
                // OnPurchase is passed to each row as its purchase callback.
                inappCashItem.SetCashBonusInfo(InappCashBonusInfo.InstanceList[i], OnPurchase);

                PopupInAppCashScorllItem popItem = new PopupInAppCashScorllItem();
                popItem.m_gameObj = item.gameObject;
                popItem.m_fOldY = item.gameObject.transform.position.y;
                m_realitems.Add(popItem);

                if (Localization.IsKO)
                {
                    // counter > 2 keeps rows 0 to 2 active, three in all; other languages keep
                    // four (0 to 3).
                    if (counter > 2)
                    {
                        popItem.m_gameObj.SetActive(false);
                        popItem.m_fOldY = -9999.0f;
                    }
                }
                else
                {
                    if (counter > 3)
                    {
                        popItem.m_gameObj.SetActive(false);
                        popItem.m_fOldY = -9999.0f;
                    }
                }

                counter++;
            }

            var objGroupRes = Resources.Load("UI/PopupPanel/PopupInAppCashItemGroup") as GameObject;
            // A failed load returns at once, skipping the final culling pass and the Lebi label in
            // both modes.
            if (objGroupRes == null) { if (D.L)
                Debug.LogError("obj == null"); else ; return; }

            if (m_eShowType == SHOW_TYPE.ALL)
            {
                bool bLast = false;
                int i = 0;
                // Each pass scans forward from i for up to two eligible products; taking the
                // second advances i past it and breaks, so the next pass resumes after it.
                // Example: eligible products at indices 3, 5 and 8 of 9 give a pair (3, 5) with i
                // = 6, then left = 8, and the scan runs to i = 9 with right null. Convert.ToInt32
                // throws on an ItemID that is not a number.
                while (i < InappShopInfo.InstanceList.Count)
                {
                    InappShopInfo left = null;
                    InappShopInfo right = null;
                    for (; i < InappShopInfo.InstanceList.Count; ++i)
                    {
                        int itemID = System.Convert.ToInt32(InappShopInfo.InstanceList[i].ItemID);
                        if (itemID < 201) continue; // 패키지 등은 여기에 연결되지 않음
                        if (InAppCallBack.IsLebi && itemID == 207) continue; // 레비는 삼성 쿠폰 있으니까 제외
                        if (InappCashBonusInfo.IsExist(itemID) == true) continue; // 지급가능 보상 이벤트 상품은 이쪽에선 제외

                        // 홀수 진입차단
                        if (left == null)
                        {
                            left = InappShopInfo.InstanceList[i];
                        }

                        else if (right == null)
                        {
                            right = InappShopInfo.InstanceList[i];

                            // 짝수 진입 필수
                            ++i;
                            break;
                        }
                    }

                    IUIListObject item = m_ScorllList.CreateItem(objGroupRes);
                    item.gameObject.name = counter.ToString() + "_" + "PopupInAppCashItemGroup";
                    PopupInAppCashItemGroup inappCashItemGroup = item.gameObject.GetComponent<PopupInAppCashItemGroup>();
                    // bLast is set only when the scan reached the end without a partner; that pass
                    // can also yield left and right both null if nothing eligible remained.
                    if (right == null && i == InappShopInfo.InstanceList.Count) // "더보기" 출력코드
                        bLast = true;
                    inappCashItemGroup.SetCashShopInfo(left, right, OnPurchase, bLast);

                    PopupInAppCashScorllItem popItem = new PopupInAppCashScorllItem();
                    popItem.m_gameObj = item.gameObject;
                    popItem.m_fOldY = item.gameObject.transform.position.y;
                    m_realitems.Add(popItem);

                    if (Localization.IsKO)
                    {
                        if (counter > 2)
                        {
                            popItem.m_gameObj.SetActive(false);
                            popItem.m_fOldY = -9999.0f;
                        }
                    }
                    else
                    {
                        if (counter > 3)
                        {
                            popItem.m_gameObj.SetActive(false);
                            popItem.m_fOldY = -9999.0f;
                        }
                    }

                    counter++;
                }

                // When the last pass ended on a full pair, or there were no shop products, an
                // empty group row carries the last flag; it always starts inactive with the -9999
                // marker and culling decides.
                if (bLast == false)
                {
                    IUIListObject item = m_ScorllList.CreateItem(objGroupRes);
                    item.gameObject.name = counter.ToString() + "_" + "PopupInAppCashItemGroup";
                    PopupInAppCashItemGroup inappCashItemGroup = item.gameObject.GetComponent<PopupInAppCashItemGroup>();
                    inappCashItemGroup.SetCashShopInfo(null, null, OnPurchase, true);

                    PopupInAppCashScorllItem popItem = new PopupInAppCashScorllItem();
                    popItem.m_gameObj = item.gameObject;
                    popItem.m_fOldY = item.gameObject.transform.position.y;
                    m_realitems.Add(popItem);

                    popItem.m_gameObj.SetActive(false);
                    popItem.m_fOldY = -9999.0f;

                    counter++;
                }

                // The check box is only used in EVENT mode.
                m_btnCheckBox.gameObject.SetActive(false);
            }
            else
            {
                // Checked only when the stored date is not before today: stored today gives 0 days
                // and checked, yesterday gives 1 day and unchecked, and a null or empty value
                // leaves it unchecked.
                string strCookingTime = UserInfo.GetFirstEnter("PopupInAppCashCamera");
                m_bCheck = false;
                if (strCookingTime != null && strCookingTime != string.Empty)
                {
                    System.DateTime cookingStartTime = System.Convert.ToDateTime(strCookingTime);
                    System.TimeSpan cookingTimePan = System.DateTime.Today.Subtract(cookingStartTime);
                    m_bCheck = cookingTimePan.TotalDays > 0 ? false : true;
                }

                if (m_bCheck)
                    UnityUtil.SetLayerRecursively(m_imgCheck, UnityLayer.Show_NoInput);
                else
                    UnityUtil.SetLayerRecursively(m_imgCheck, UnityLayer.Hide);
                m_btnCheckBox.spriteText.LocalizedText = "#FirstScene_NotLookBack";
            }
        }

        // 하단 정리 코드
        DelegateListMove();

        if (InAppCallBack.IsLebi)
            UpdateCurLebi();
        else
            UnityUtil.SetLayerRecursively(m_textLebi.transform, UnityLayer.Hide);
    }

    /// <summary>
    /// Without a plugin the balance stays 0 and is shown as 0; a negative balance hides the label.
    /// </summary>
    public void UpdateCurLebi()
    {
        int iLebi = 0;
        if(PluginManager.Instance.InAppPlugIn)
            iLebi = PluginManager.Instance.InAppPlugIn.iapRequestBalance(UserInfo.HubUID.ToString());

        if (iLebi >= 0)
        {
            UnityUtil.SetLayerRecursively(m_textLebi.transform, UnityLayer.Show_NoInput);
            m_textLebi.LocalizedText = Localization.Get("#S7_Lebi") + " " + iLebi.ToString();
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_textLebi.transform, UnityLayer.Hide);
        }
    }

    /// <summary>
    /// Hides the loading indicator, then opens after 0.1 seconds.
    /// </summary>
    private void DelegateBannerLoadComplete()
    {
        // 로딩표시 끄고
        PluginManager.Instance.HideLoading();

        // 여유 시간후에 열기
        StartCoroutine(ShowAfter(0.1f));
    }

    public void Show(float delay) //IPopupCamera
    {
        StartCoroutine(ShowAfter(delay));
    }

    /// <summary>
    /// Same steps as ShowAfter but immediate and without the popup sound.
    /// </summary>
    public void ShowForce()
    {
        PopupCameraManager.Push(this, this.GetType().ToString());
        UnityUtil.SetRenderCamera(this);
        m_ScorllList.renderCamera = GetCamera();

        m_aniBlack.Show(true);
        m_panel.BringIn();
        
    }

    /// <summary>
    /// Immediate teardown: the panel dismiss, the fade and the close signal run before the object
    /// is destroyed in the same frame.
    /// </summary>
    public void HideForce()
    {
        PopupCameraManager.Pop(this);
        m_panel.Dismiss();

        m_aniBlack.Show(false);

        // 닫히기 직전의 신호
        if (m_delegateClose != null)
            m_delegateClose();

        DestroyImmediate(gameObject); // 잔상때문에 의도적으로 넣은 코드
    }

    /// <summary>
    /// The teardown runs one frame later in HideAfter.
    /// </summary>
    public void Hide()
    {	
        StartCoroutine(HideAfter());
    }

    /// <summary>
    /// After the delay, registers with PopupCameraManager, sets the render camera and points the
    /// scroll list at this camera before the panel comes in.
    /// </summary>
    IEnumerator ShowAfter(float delay)
    {
        yield return new WaitForSeconds(delay);

        PopupCameraManager.Push(this, this.GetType().ToString());
        UnityUtil.SetRenderCamera(this);
        m_ScorllList.renderCamera = GetCamera();

        m_aniBlack.Show(true);

        m_panel.BringIn();

        // Sound
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp );
    }

    IEnumerator HideAfter()
    {
        // Waits one frame before popping the camera.
        yield return null;

        PopupCameraManager.Pop(this);
        m_panel.Dismiss();

        m_aniBlack.Show(false);

        // 닫히는 신호
        if (m_delegateClose != null)
            m_delegateClose();
           
        // Destroy takes effect at the end of the frame, so the static reference and m_bShow are
        // cleared in this same call.
        Destroy(gameObject);
        m_PopupInAppCash = null;
        m_bShow = false;
    }

    /// <summary>
    /// Returns the live instance, or loads the prefab when none exists; either failure logs and
    /// returns null, and an instance without the component is destroyed.
    /// </summary>
    public static PopupInAppCashCamera Instantiate()
    {
        if (m_PopupInAppCash == null)
        {
            UnityEngine.Object obj = Resources.Load("UI/PopupPanel/PopupInAppCashCamera");
            if (null == obj)
            {
                if (D.L)
                    Debug.LogError("Resources.Load(PopupInAppCashCamera) fail");
                else ;
                return null;
            }

            // With an argument this call binds to UnityEngine.Object.Instantiate, not to this
            // parameterless static method.
            GameObject instance = Instantiate(obj) as GameObject;

            m_PopupInAppCash = instance.GetComponent<PopupInAppCashCamera>();
            if (null == m_PopupInAppCash)
            {
                if (D.L)
                    Debug.LogError("Resources.Load(PopupInAppCashCamera) -> GetComponent<PopupInAppCashCamera>() fail");
                else ;
                Destroy(instance);
                return null;
            }
        }
        return m_PopupInAppCash;
    }

    public void SetBlockDeviceInput(bool inputBlock)
    {
        m_bBlockDeviceInput = inputBlock;
    }

    /// <summary>
    /// Ignored when the touch lies outside the list area this camera sees. Product 10000 opens the
    /// offer wall; any other product needs payment to be possible, and is then looked up by its ID
    /// string and requested.
    /// </summary>
    public void OnPurchase(int iProductID)
    {
        // 키 실행 불가지역이면 코드 바로 스톱
        if (UnityUtil.CheckInputArea(GetCamera(), m_ScorllList) == false)
        {
            if (D.L)
                Debug.Log("Outside input. Skip OnPurchase()");
            else
                ;
            return;
        }

        if (D.L)
            Debug.LogError("iProductID = " + iProductID);
        else ;

        if (iProductID == 10000)
        {
            PluginManager.Instance.OfferWall.show();
        }
        else
        {
            if (PluginManager.CanMakePayment == false)
            {
                // 따로 알림창만 출력함
                PopupCamera.ShowBlockPayment();
                return;
            }

            // 상품 가져오기
            m_data = InappShopInfo.GetInappShopInfo(iProductID.ToString());
            // If the lookup found nothing, m_data is null and Request returns without doing
            // anything.
            Request();
        }
    }

    /// <summary>
    /// On a device, the store callbacks are registered and the server is asked for purchase_ready;
    /// only a successful reply starts the store purchase, locks input and shows loading, and the
    /// callbacks undo both. In the editor a finished purchase with a fixed transaction ID is sent
    /// straight away.
    /// </summary>
    void Request()
    {
        if (m_data == null)
            return;

        string strPrice = GetRealPriceText();

        if (D.L)
            Debug.Log("inapp source : " + PluginManager.GetInAppProductID(m_data.ItemID));
        else ;
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        if (Application.isEditor == false)
        {
            // 인앱 연결하고 받았다고 응답
            string source = PluginManager.GetInAppProductID(m_data.ItemID);

            // use timestamp(ticks) as a pseudorandom key
            string key = source + ".orderkey" + System.DateTime.Now.Ticks;

            if (D.L)
                Debug.Log("HUB UID befor buy: " + UserInfo.HubUID + " userUid :" + UserInfo.UserUID);
            else ;

            string hub_uid = UserInfo.HubUID.ToString();

            if (D.L)
                Debug.Log("InAppPlugin.iapBuyItem: data_id=" + m_data.ItemID + ", source=" + source + ", key=" + key + ", hub_uid=" + hub_uid);
            else ;
            // Registered before the request, so whichever result the store reports comes back to
            // this popup.
            PluginManager.Instance.InAppCB.SetBuySuccessDelegate(PluginInApp_EndBuySuccess);
            PluginManager.Instance.InAppCB.SetBuyFailedDelegate(PluginInApp_EndBuyFailed);
            PluginManager.Instance.InAppCB.SetBuyCancelDelegate(PluginInApp_EndBuyCancel);

            FishingReqCheck req = new FishingReqCheck();
            req.m_strAction = "purchase_ready";
            PhpManager.Instance.SendRequest(req, (FishingResCheck res) =>
            {
                if (res.IsReturnFail)
                {
                    PopupCamera.ShowProtocolErrorMsg(res);
                    return;
                }

                PluginManager.Instance.InAppPlugIn.iapBuyItem(source, 1, hub_uid, key);

                UIManager.SafeLockInput();

                PluginManager.Instance.ShowLoading();
            });
        }
        else
        {
            // 서버에 구매 완료 알림
            FishingReqPurchaseEnd3 req = new FishingReqPurchaseEnd3();
            req.m_strItemID = m_data.ItemID;
            req.m_strPrice = strPrice;
            req.m_strProductID = PluginManager.GetInAppProductID(m_data.ItemID);  // 임시 료스아이템
            req.m_strTransactionID = "editor";
            req.m_strMarketID = "ED";                                          // 에디터에서 실행
            PhpManager.Instance.SendRequest(req, Delegate_ResPurchaseEnd);
        }
    }

    /// <summary>
    /// A failed reply shows an error and leaves the popup open. On success the first character of
    /// PriceEN is cut and any "$" removed, then parsed with invariant culture: "$4.99" becomes
    /// 4.99. If what remains is not a number, Parse throws before iapBuyFinish and OnBuyEnd run.
    /// </summary>
    void Delegate_ResPurchaseEnd(FishingResPurchaseEnd3 res)
    {
        if (res.IsReturnFail)
        {
            PopupCamera.ShowProtocolErrorMsg(res, "#BuyWaitFail");
            return;
        }

        string strPriceTmp = m_data.PriceEN;
        if(strPriceTmp.Length > 0)
            // 앞에 끊음
            strPriceTmp = strPriceTmp.Substring(1);

        // 끝단가 끊음
        string strPriceTmp2 = strPriceTmp;
        strPriceTmp2 = strPriceTmp2.Replace("$", string.Empty);
        
        // 파싱
        double dPrice = double.Parse(strPriceTmp2, System.Globalization.CultureInfo.InvariantCulture);

        // 성공했으면 구매 끝냈다고 알려줌
        if (PluginManager.Instance.InAppPlugIn != null)
            {
                PluginManager.Instance.InAppPlugIn.iapBuyFinish();
            }
        
        // Refreshes the remaining count before the popup closes in OnBuyEnd.
        m_textRemainCount.Text = Localization.Get("#InAppCash_Event_RemainCount", InappCashBonusInfo.CurrnetCount);

        // 구매성공
        OnBuyEnd();
        
        // 핫 결제인지.
        bool bGuestHub = Hub2Manager.Instance.IsGuest;
        bool bRegistered = (null != UserInfo.GetFirstEnter("rec_hub_by_inapp"));
        bool bFirstHub = bGuestHub && !bRegistered;
    }

    // Inapp(GOlib) 구입 성공
    void PluginInApp_EndBuySuccess(string product_id, string[] args)
    {
        // 터치 가능
        UIManager.SafeUnlockInput();

        // 로딩 화면 가리고
        PluginManager.Instance.HideLoading();        

        // 로그 출력
        string logStr = string.Empty;
        for (int i = 0; i < args.Length; ++i)
        {
            if (args[i] == null) continue;
            logStr += string.Empty + i + "=" + args[i] + ", ";
        }

        if (D.L)
            Debug.Log("PluginInApp_EndBuySuccess:" + logStr);
        else ;

        ItemList inapp_item = PluginManager.FindInAppItem(m_data.ItemID);
        if (D.L && inapp_item != null)
            Debug.Log("inappv2: pid=" + inapp_item.productID);
        else ;
        if (D.L && inapp_item != null)
            Debug.Log("inappv2: fms=" + inapp_item.formattedString);
        else ;
        if (D.L && inapp_item != null)
            Debug.Log("inappv2: tit=" + inapp_item.localizedTitle);
        else ;
        if (D.L && inapp_item != null)
            Debug.Log("inappv2: dsc=" + inapp_item.localizedDescription);
        else ;

        // 서버에 구매 완료 알림
        FishingReqPurchaseEnd3 req = new FishingReqPurchaseEnd3();
        req.m_strItemID = m_data.ItemID;
        req.m_strPrice = inapp_item != null ? inapp_item.formattedString : GetRealPriceText();
        req.m_strProductID = product_id;
        req.m_strTitle = inapp_item != null ? inapp_item.localizedTitle : string.Empty;

        if (PluginCommonSetting.IsGoogle)
        {
            // google
            if (InAppCallBack.IsLebi)
            {
                req.m_strLeviBilling = args[12];
                req.m_strMarketID = "LB"; // LebiBilling  사용
            }
            else
            {
                req.m_strGoogleReceipt = args[35];
                req.m_strGoogleSignature = args[36];
                          
                req.m_strMarketID = "GO"; // GOOGLE        사용
            }
        }
        else
        {
            if (D.L)
                Debug.LogError("PluginInApp_EndBuySuccess: unknown store=" + Store.Google);
            else ;
        }

        // Runs the normal purchase-end handling first; tracking is sent only after a successful
        // reply, and any exception there, including a missing store item, is swallowed.
        PhpManager.Instance.SendRequest(req, (FishingResPurchaseEnd3 res) =>
        {
            // 기존 처리
            Delegate_ResPurchaseEnd(res);

            if (res.IsReturnFail == false)
            {
                try
                {
                    double dPrice = PluginManager.GetInAppUSDPrice(product_id);

                    // Partytrack.sendPayment(item_id, item_quantity, currency, price);
                    // <item_id:string:255, item_quantity:int, currency:string:3, price:double>
                    Partytrack.sendPayment(inapp_item.localizedTitle, 1, "USD", dPrice);

                    if (PluginCommonSetting.IsGoogle)
                        PluginManager.Instance.MATSendPayment(inapp_item.localizedTitle, 1, "USD", dPrice, res.m_strTransactionID);
                }
                catch
                {
                    // 비우면 안됨!!!
                }
            }
        });
    }

    // Inapp(GOlib) 구입 실패
    void PluginInApp_EndBuyFailed()
    {
        if (D.L)
            Debug.LogError("PluginInApp_EndBuyFailed");
        else ;
        StartCoroutine(PluginInApp_EndBuyFailedAfter("#BuyWaitFail"));
    }

    // Inapp(GOlib) 구입 취소
    void PluginInApp_EndBuyCancel()
    {
        if (D.L)
            Debug.LogWarning("PluginInApp_EndBuyCancel");
        else ;
        UIManager.SafeUnlockInput();
        PluginManager.Instance.HideLoading();
    }

    IEnumerator PluginInApp_EndBuyFailedAfter(string text)
    {
        if (D.L)
            Debug.Log("PluginInApp_EndBuyFailedAfter 1");

        // Input and the loading indicator stay locked for the first 0.5 seconds, and the message
        // follows 0.5 seconds after they are released.
        yield return new WaitForSeconds(0.5f);

        if (D.L)
            Debug.Log("PluginInApp_EndBuyFailedAfter 2");

        // 터치 가능
        UIManager.SafeUnlockInput();

        // 로딩 화면 가리고
        PluginManager.Instance.HideLoading();

        // 0.5초 뒤
        yield return new WaitForSeconds(0.5f);

        // 라벨 출력
        PopupCamera.InstantiateSimple(text);

        if (D.L)
            Debug.Log("PluginInApp_EndBuyFailedAfter 3");
    }

    /// <summary>
    /// Refreshes the Lebi label, or hides it, then closes.
    /// </summary>
    void OnBuyEnd()
    {
        // 상점 레비 갱신
        if (InAppCallBack.IsLebi)
            UpdateCurLebi();
        else
            UnityUtil.SetLayerRecursively(m_textLebi.transform, UnityLayer.Hide);

        Hide();
    }

    /// <summary>
    /// Plays the press sound and opens the terms cancel screen through the plugin.
    /// </summary>
    void OnTerms()
    {
        if (D.L)
            Debug.Log("OnTerms");
        else;
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        PluginManager.Instance.ShowTermsCancel();
    }

    /// <summary>
    /// Toggles the check box and its image, stores today's date when checked or an empty string
    /// when cleared under the same key LoadSlot reads, and saves immediately.
    /// </summary>
    void OnCheckBox()
    {
        m_bCheck = !m_bCheck;

        if (m_bCheck)
            UnityUtil.SetLayerRecursively(m_imgCheck, UnityLayer.Show_NoInput);
        else
            UnityUtil.SetLayerRecursively(m_imgCheck, UnityLayer.Hide);

        if (m_bCheck)
            UserInfo.Instance.AppendEvent("PopupInAppCashCamera", System.DateTime.Today.ToString());
        else
            UserInfo.Instance.AppendEvent("PopupInAppCashCamera", string.Empty);
        UserInfo.SaveNow();
    }
}
