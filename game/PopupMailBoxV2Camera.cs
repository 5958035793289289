/*
 * Builds and runs the mailbox popup: it takes the last mail response held by PhpManager, turns
 * UserInfo's item mail and friend energy mail into rows in two scroll lists, and switches between
 * the lists with two tabs. Instantiate only creates the prefab; the caller then runs Init, which
 * sizes the lists, resets the tabs and builds the rows, and Show, which pushes the popup onto
 * PopupCameraManager and shows the shared top bar. Rows call back into OnMyInven and
 * ReceiveDelegate, and the reply-all button sends one take request for every energy row. OnExit
 * routes to the next scene, and Hide pops and destroys the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupMailBoxV2Camera : MonoBehaviour, IPopupCamera
{
    public Camera m_cameraPopup;
    public UIPanel m_emptyPanel;									// 우편함이 NULL일때 보여줄 이미지.
    /// <summary>
    /// Start sets this transform's local y to the camera's orthographicSize, which is half the view
    /// height, so it sits on the screen's top edge whatever the resolution.
    /// </summary>
    public Transform m_tmScreenTop;									// 우편함 최 상단 위치(캐릭터를 통해 이 위치를 화면 최 상단 좌표로 갱신한다.)
    /// <summary>
    /// Shown whenever the reply-all button is hidden, so that one of the two always fills the same
    /// spot; see SetReplyEnergyAllBtn.
    /// </summary>
    public GameObject m_objInactiveBtn;								// 항목 선택이 아닌 [에너지 전체 보내기] 비 활성 버튼.

    public PackedSprite m_imgEmptyMail;								// 편지가 없습니다 이미지.

    public UIScrollList m_sclMailItem;								// 일반 보상 아이템에 대한 ScrollList.
    public UISlider m_sliderMailItem;								// 일반 보상 아이템 ScrollList의 슬라이더바.
    public SpriteRoot m_imgSliderItemBG;							// 일반 보상 아이템 ScrollList의 슬라이더바 배경 이미지.

    public UIScrollList m_sclMailEnergy;							// 친구 에너지 우편에 대한 ScrollList.
    public UISlider m_sliderMailEnergy;								// 친구 에너지 우편 ScrollList 슬라이더바.
    public SpriteRoot m_imgSliderEnergyBG;							// 친구 에너지 우편 ScrollList 슬라이더바 배경 이미지.

    public PackedSprite m_imgScrollTextBack;						// ScrollList 위의 Text배경 이미지.
    public UISlider m_sliderMailInfo;								// 우편함 항목 설명 SlideText 슬라이더바.
    public SpriteRoot m_imgSliderInfo;								// 우편함 항목 설명 SlideText 슬라이더바 배경 이미지.

    public UIButton m_btnReplyEnergyAll;							// 전체 에너지 보내기 버튼.
    public UIButton m_btnEnergyTap;									// 친구 에너지 버튼.
    public UIButton m_btnItemTap;									// 아이템 버튼.
    public SpriteText m_textReceiveAll;								// 보상 받기 텍스트.
    public SpriteText m_textComplete;								// 보상 받기 완료 텍스트.
    public SpriteText m_textMailInfo;								// 우편함 항목 설명.
    public SpriteText m_textEmptyMsg;								// 우편함이 비었습니다.

    public SpriteText m_textEnergyTap;
    public SpriteText m_textItemTap;

    //마일리지이벤트의 아이템 숫자를 정상적으로 표시하는것을 확인하기 위해 TEST데이터를 만들어놨었다.
    //이를 위해 일단 기존 메일리스트를 날리고, 순수하게 writeDebugMail만 true로 클라에서 목록만들어 확인해보는 루틴.
    //후에 이벤트 보상을 알려주는 방식이 정식으로 바뀔때까지 잠깐 임시로 사용하기 위해 남겨두었다.
    private bool m_bTest = false;

    /// <summary>
    /// Set only by FirstUpdateUI; OnExit reads it to offer skill practice or main instead of
    /// returning to the previous scene.
    /// </summary>
    public bool m_bGuide = false;//사용자가 메일에 첫 아이템을 얻는 튜토리얼을 진행중일경우 true.
    GameObject m_objArrow = null;//보상받기 튜토리얼 가이드 Arrow obj.

    /// <summary>
    /// Set to true only while FirstUpdateUI builds the first view, and set back to false when it
    /// ends.
    /// </summary>
    bool m_bFirstSoundMute;//OSX에서 최초 설정해줄때 사운드 뮤트



    /// <summary>
    /// Set in Awake to the most recently awoken popup.
    /// </summary>
    public static PopupMailBoxV2Camera Instance = null;
    private TopbarCommonUI m_commonTopbar;//우측 상단 UI

    /// <summary>
    /// Rows in m_sclMailEnergy. ReceiveDelegate removes rows from it and OnReplyEnergyAll clears
    /// it, and its count decides whether the reply-all button shows.
    /// </summary>
    List<MailBoxV2ListItem> m_listFriendEnergyItem = new List<MailBoxV2ListItem>();//친구에너지 리스트.
    /// <summary>
    /// Rows in m_sclMailItem; its first element gives the row height used to decide whether the
    /// item slider is needed.
    /// </summary>
    List<MailBoxV2ListItem> m_listNormalItem = new List<MailBoxV2ListItem>();//아이템 리스트.
    /// <summary>
    /// Holds rows of both lists. Init clears it before rows are added, CheckEmptyUI uses its count,
    /// and OnReplyEnergyAll scans it for energy mail to take.
    /// </summary>
    List<MailBoxV2ListItem> m_listMailBoxItem = new List<MailBoxV2ListItem>();//총 아이템 리스트.

    /// <summary>
    /// Response taken from PhpManager in RequestGetMail; FirstUpdateUI reads its item list to pick
    /// the first tab.
    /// </summary>
    FishingResGetMail2 m_res = null;//우편 목록.



    public Camera GetCamera()
    {
        return m_cameraPopup;
    }

    public void OnEscape()
    {
        // Escape is handled exactly like the back button: OnExit plays the sound and leaves the
        // popup.
        if (D.L) { Debug.Log("OnEscape"); }
        OnExit();
    }


	//그외 작업... 여기는 unity system에 의해 실행되는 member
	void Awake ()
    {
        Instance = this;
	}

    void OnDestroy()
    {
        UnityUtil.RemoveResourceMatIcon();
    }

	void Start ()
    {
        PluginManager.Instance.HideLoading();

        //CHARACTER
        Vector3 vecScreenTopPoistion;
        vecScreenTopPoistion.x = 0f;
        vecScreenTopPoistion.z = 0f;
        // Example: with orthographicSize 160 the marker ends up at local y 160, the top of a
        // 320-unit-high view.
        vecScreenTopPoistion.y = GetCamera().orthographicSize;
        m_tmScreenTop.localPosition = vecScreenTopPoistion;
    }
    private void ShowCommonTopbar(TopbarUIType uiType, TopbarCommonUI.DelegateBack delBack)
    {
        // The top bar is created and initialised once per popup; later calls, such as the one from
        // the shop's hide delegate, only show it again with the given type and back handler.
        if (null == m_commonTopbar)
        {
            m_commonTopbar = TopbarCommonUI.Instantiate();
            m_commonTopbar.Init();
        }
        m_commonTopbar.Show(uiType, delBack);
      
    }


    public void Init()
    {
        // Makes this component the target the three buttons invoke their methods on, so
        // OnReplyEnergyAll, OnChangeEnergyTap and OnChangeItemTap are found here.
        m_btnReplyEnergyAll.scriptWithMethodToInvoke = this;
        m_btnEnergyTap.scriptWithMethodToInvoke = this;
        m_btnItemTap.scriptWithMethodToInvoke = this;

        UnityUtil.SetRenderCamera(this);
        UnityUtil.SetResize3x3(this);
        UnityUtil.SetHalfImageToBar(m_imgEmptyMail);

        // Both sliders start hidden; ToggleScrollList shows one only when its rows overflow the
        // viewable area.
        m_imgSliderItemBG.Hide(true);
        m_sliderMailItem.Hide(true);

        m_imgSliderEnergyBG.Hide(true);
        m_sliderMailEnergy.Hide(true);

        SetReplyEnergyAllBtn(false);


        Vector2 vecWorldResoulution;
        UnityUtil.GetResolutionWorldSpace(GetCamera(), out vecWorldResoulution);
        // Stretches the text backing to the full world-space width of the screen.
        m_imgScrollTextBack.SetWidth(vecWorldResoulution.x * 1.0f);
        //TEXT
        m_textReceiveAll.LocalizedText = "#Mail_ReceiveAll";
        m_textComplete.LocalizedText = "#Mail_ReceiveAll";
        m_textMailInfo.LocalizedText = Localization.Get("#Mail_Info") + "\n" + Localization.Get("#Mail_Maximum_Cnt");

        // The info text has its own slider, which is hidden when the text fits in three display
        // lines or fewer.
        if (m_textMailInfo.GetDisplayLineCount() <= 3)
        {
            m_sliderMailInfo.Hide(true);
            m_imgSliderInfo.Hide(true);
        }

        m_textEmptyMsg.LocalizedText = "#Mail_Empty";
        // Must be cleared before RequestGetMail, because AddMailList only appends to this list.
        m_listMailBoxItem.Clear();
        SetScrollListSize();
        InitToggleBar();

        // Builds every row and picks the first tab, so it has to run after the list sizes and tab
        // bar are set up.
        RequestGetMail();

        if (m_bTest)
        {
            TestAddMailList();
        }
    }


    /// <summary>
    /// Switches between the live reply-all button and its inactive placeholder, so exactly one of
    /// them is active; the button's control is enabled only when it is shown.
    /// </summary>
    void SetReplyEnergyAllBtn(bool bShow)
    {
        m_btnReplyEnergyAll.gameObject.SetActive(bShow);
        m_objInactiveBtn.SetActive(!bShow);
        m_btnReplyEnergyAll.controlIsEnabled = bShow;
    }


    void SetScrollListSize()
    {
        if (D.L) { Debug.Log(GetCamera().orthographicSize); }
        if (D.L) { Debug.Log(GetCamera().aspect); }

        // Grows the item list by the extra height the camera gives beyond 100 units on each side
        // of centre. Example: orthographicSize 160 adds (160 - 100) * 2 = 120 to the viewable
        // height; a size below 100 shrinks it. The energy list is then given the same height.
        m_sclMailItem.viewableArea.y += (GetCamera().orthographicSize - 100f) * 2f;
        m_sclMailEnergy.viewableArea.y = m_sclMailItem.viewableArea.y;

        // Slider backgrounds are 95% of the list height and slider bars 95% of the background,
        // e.g. a 400-unit list gives a 380 background and a 361 bar; the energy slider copies the
        // item slider sizes.
        m_imgSliderItemBG.SetSize(m_sclMailItem.viewableArea.y * 0.95f, m_sliderMailItem.height);
        m_sliderMailItem.SetSize(m_imgSliderItemBG.width * 0.95f, m_sliderMailItem.height);

        m_imgSliderEnergyBG.SetSize(m_imgSliderItemBG.width, m_imgSliderItemBG.height);
        m_sliderMailEnergy.SetSize(m_sliderMailItem.width, m_sliderMailItem.height);

        m_sclMailItem.UpdateCamera();
        m_sclMailEnergy.UpdateCamera();

        Vector3 pos = m_sclMailItem.transform.localPosition;
        // Puts the list's centre half its height plus 10 units below its parent, e.g. a 400-unit
        // list lands at y = -210; both lists share this position because only one is shown at a
        // time.
        pos.y = -(m_sclMailItem.viewableArea.y * 0.5f + 10f);

        m_sclMailItem.transform.localPosition = pos;
        m_sclMailEnergy.transform.localPosition = pos;
    }


    void RequestGetMail()
    {
        // Held disabled until AddMailList or a tab change decides whether reply-all is available.
        m_btnReplyEnergyAll.controlIsEnabled = false;

        FishingResGetMail2 res = m_res = PhpManager.LastResGetMail2;
        // The response is consumed here and cleared, so the next mailbox opening does not reuse
        // it.
        PhpManager.LastResGetMail2 = null;
        // Both branches build the UI; on failure an error message is shown first and the rows
        // still come from UserInfo.
        if (res.IsReturnFail)
        {
            //일반적인 에러메시지
            PopupCamera.ShowProtocolErrorMsg(res);
            FirstUpdateUI();
        }
        else
        {
            FirstUpdateUI();
        }
    }

    void FirstUpdateUI()
    {
        m_bFirstSoundMute = true;

        FishingResGetMail2 res = m_res;

        // Rows are built first because both CheckEmptyUI and the tab choice below depend on the
        // filled lists.
        AddMailList();
        CheckEmptyUI();

        if (D.L) { Debug.Log("MailBoxV2Camera, UserInfo.eCurrInGameStunTut : " + UserInfo.eCurrInGameStunTut); }
        // During the tutorial step that follows the reward, the popup opens on the item tab and
        // turns on guide mode for OnExit.
        if (UserInfo.eCurrInGameStunTut == UserInfo.InGameStunTutorial.Reward)//와이번 격파 보상 받은 후 넘어옴.
        {
            UserInfo.eBeginnerGuide = UserInfo.BeginnerGuide.MailGuide;
            m_bGuide = true;
            ToggleScrollList(true);
        }
        else if (res.m_listMailItem.Count > 0)
        {
            //아이템 우편만 있을 경우.
            ToggleScrollList(true);
        }
        else
        {
            // With no item mail in the response, the energy tab is opened first.
            ToggleScrollList(false);
        }

        m_bFirstSoundMute = false;

    }


    //아이템이 30개 이상의 아이템을 보내줬을때 Scroll List가 도는 것을 확인을 한다.
    private void TestAddMailList()
    {
        MailBoxV2ListItem item = null;
        // Only called when m_bTest is true; it adds three rows built from one reused FishingMail
        // whose item ID changes on each pass.
        GameObject obj = Resources.Load("UI/MailBoxPanel/MailBoxV2ListItem") as GameObject;
        if (null == obj && D.L) { Debug.Log("MailBoxV2ListItem null"); }
        IUIListObject scrItem = null;


        FishingMail mail = new FishingMail();
        mail.m_nMailUID = 1;
        mail.m_strContents = "con";
        mail.m_strItemID = "Ie_9996_01";
        mail.m_strName = "Ie_9996_01";
        mail.m_strDate = "2013/04/02";
        mail.m_iItemCount = 10;

        int iAddMleCnt = 3;
        for (int i = 0; i < iAddMleCnt; i++)
        {
            if (i < 1)
            {
                mail.m_strItemID = "Ie_9996_01";
            }
            else if(i < 2)
            {
                mail.m_strItemID = "Ie_9998_01";
            }
            else
            {
                mail.m_strItemID = "Ie_9999_01";
            }
            if(D.L) Debug.LogWarning("mail.m_nMailUID : " + mail.m_nMailUID);

            scrItem = m_sclMailItem.CreateItem(obj);
            item = scrItem.gameObject.GetComponent<MailBoxV2ListItem>();
            item.Init(mail, false);
            item.m_delGoMyInven = OnMyInven;
            m_listMailBoxItem.Add(item);
        }

        m_sclMailItem.PositionItems();

        //count 와 마지막 아이템의 스페이스 exponent를 확인한다.
        if(m_listMailBoxItem.Count == 0) return;
        // Example: rows 100 high with 10 spacing give 100 * 2 + 10 * 2 = 220 for three rows, and
        // the slider shows only if that reaches the viewable height.
        float fOneHeight = m_listMailBoxItem[0].m_imgItemBgBlue.height;
        float fSpacingTotal = m_sclMailItem.itemSpacing * (iAddMleCnt - 1);
        float fTotalHeight = fOneHeight * (iAddMleCnt - 1) + fSpacingTotal;

        if (fTotalHeight >= m_sclMailItem.viewableArea.y)
        {
            m_imgSliderItemBG.Hide(false);
            m_sliderMailItem.Hide(false);
        }
        else
        {
            m_imgSliderItemBG.Hide(true);
            m_sliderMailItem.Hide(true);
        }
    }







    void OnMyInven()
    {
        if (D.L) { Debug.Log("OnMyInven"); }
        // Opens the shop on the MyKit box and Rod category; when the shop hides, the mailbox top
        // bar is shown again with OnExit as its back action.
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        ShopPanel.s_box = Box.MyKit;
        ShopPanel.s_category = Category.Rod;
        ShopInfo.Instance.m_delegateHide = () =>
        {
            ShowCommonTopbar(TopbarUIType.MailBox, OnExit);
        };
        ShopInfo.Instance.Show();
    }


    private void AddMailList()
    {
        MailBoxV2ListItem item = null;
        // One list-item prefab is loaded per call and used as the template for rows in both scroll
        // lists.
        GameObject obj = Resources.Load("UI/MailBoxPanel/MailBoxV2ListItem") as GameObject;
        if (null == obj && D.L) { Debug.Log("obj null"); }
        IUIListObject scrItem = null;


        List<FishingMail> listEnergyItem = new List<FishingMail>();
        List<FishingMail> listNormalItem = new List<FishingMail>();


        // All item mail goes to the item list, while only energy mail whose m_iCreateType is 1
        // becomes an energy row; other energy mail gets no row.
        for (int i = 0; i < UserInfo.MailItem.Count; i++)
        {
            listNormalItem.Add(UserInfo.MailItem[i]);
        }

        for (int i = 0; i < UserInfo.MailEnergy.Count; i++)
        {
            if (UserInfo.MailEnergy[i].m_iCreateType == 1)
            {
                listEnergyItem.Add(UserInfo.MailEnergy[i]);
            }
        }

        // Only the per-tab lists are cleared here; the combined list is cleared by Init.
        m_listFriendEnergyItem.Clear();
        m_listNormalItem.Clear();

        foreach (FishingMail mail in listEnergyItem)
        {
            scrItem = m_sclMailEnergy.CreateItem(obj);
            item = scrItem.gameObject.GetComponent<MailBoxV2ListItem>();
            item.Init(mail, false);
            item.SetMessage();
            // Each row gets the same two callbacks: the inventory jump and the receive handler
            // below.
            item.m_delGoMyInven = OnMyInven;
            item.m_delReceive = ReceiveDelegate;

            m_listFriendEnergyItem.Add(item);
            m_listMailBoxItem.Add(item);
        }

        // Reply-all is offered only when at least one energy row was built.
        if (m_listFriendEnergyItem.Count > 0)
        {
            SetReplyEnergyAllBtn(true);
        }
        else
        {
            SetReplyEnergyAllBtn(false);
        }

        int i_first = 0;
        foreach (FishingMail mail in listNormalItem)
        {
            scrItem = m_sclMailItem.CreateItem(obj);
            item = scrItem.gameObject.GetComponent<MailBoxV2ListItem>();

            //첫 아이템은 SetStunt가 따로 있으므로...
            if (i_first == 0)
            {
                item.Init(mail, true);
            }
            else
            {
                item.Init(mail, false);
            }


            item.SetMessage();
            item.m_delGoMyInven = OnMyInven;
            item.m_delReceive = ReceiveDelegate;

            m_listNormalItem.Add(item);
            m_listMailBoxItem.Add(item);

            i_first++;
        }
    }

    void CheckEmptyUI()
    {
        // Any row in either list hides the empty panel. With none, the empty panel is shown
        // without input and both sliders are hidden.
        if (m_listMailBoxItem.Count > 0)
        {
            UnityUtil.SetLayerRecursively(m_emptyPanel, UnityLayer.Hide);//hide
        }
        else
        {
            //Emtpy일때 항상 전체받기가 표시됨을 수정해 줌.
            Localization.SetSpriteText(m_textComplete, "#Mail_ReceiveAll");
            UnityUtil.SetLayerRecursively(m_emptyPanel, UnityLayer.Show_NoInput);//show
            m_imgSliderItemBG.Hide(true);
            m_sliderMailItem.Hide(true);

            m_imgSliderEnergyBG.Hide(true);
            m_sliderMailEnergy.Hide(true);
        }
    }


    private void Popup_FullSlot(int iNeedSpace)
    {
        PopupCamera popup = PopupCamera.Instantiate();

        // The message is formatted with the number of slots needed, e.g. 3 when three new slots
        // are required.
        string strMsg = Localization.Get("#Mail_NeedSlot", new object[] { iNeedSpace });

        Localization.SetSpriteText(popup.m_textContents, strMsg);
        Localization.SetSpriteText(popup.m_buttonYes, "#GachaFullSlotOK");
        popup.m_buttonYes.LocalizedText = "#GachaFullSlotOK";
        popup.m_delegateHide = (PopupCamera p) =>
        {
        };
        // The popup is hidden on either answer; only Yes goes on to the shop's add-slot screen.
        popup.m_delegateCommand = (PopupCamera p, bool yes) =>
        {
            popup.Hide();

            if (yes)
            {
                GoMyInvenAddSlot();
            }
        };

        popup.Show();
    }
    private void GoMyInvenAddSlot()
    {
        // Same shop box and category as OnMyInven, but opens the add-slot view with an empty hide
        // delegate, so the top bar is not shown again here.
        ShopPanel.s_box = Box.MyKit;
        ShopPanel.s_category = Category.Rod;

        ShopInfo.Instance.m_delegateHide = () =>
        {
        };

        ShopInfo.Instance.ShowGotoAddSlot();
    }

    /// <summary>
    /// Called by a row after its mail is received. For friend energy (m_iCreateType 1) it finds the
    /// row with the same mail UID, refreshes every energy row, drops the found row from the list
    /// and updates reply-all from the remaining count. Every call ends with the notice popup.
    /// </summary>
    private void ReceiveDelegate(MailBoxV2ListItem mail)
    {
        // Reply-all's control is disabled once UserInfo holds no energy mail, whatever kind of
        // mail was received.
        if (UserInfo.MailEnergy.Count == 0)
        {
            m_btnReplyEnergyAll.controlIsEnabled = false;
        }
        if (mail.GetMailData().m_iCreateType == 1)
        {
            int nCnt = 0;
            int nRemoveIdx = 0;
            foreach (MailBoxV2ListItem item in m_listFriendEnergyItem)
            {
                if (item.GetMailData().m_nMailUID == mail.GetMailData().m_nMailUID)
                {
                    nRemoveIdx = nCnt;
                }
                item.UpdateUI();
                nCnt++;
            }

            m_listFriendEnergyItem.RemoveAt(nRemoveIdx);
            if (m_listFriendEnergyItem.Count > 0)
            {
                SetReplyEnergyAllBtn(true);
            }
            else
            {
                SetReplyEnergyAllBtn(false);
            }
        }

        PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#MAIL_ITEM_GET");

    }



    private void OnInputLockArea()
    {
        if (D.L) { Debug.Log("OnInputLockArea"); }
    }

    /// <summary>
    /// Counts inventory slots the pending item mail would need. Each rod needs a slot, gold, cash
    /// and keys never do, and any other item needs one slot per distinct ID the user does not
    /// already own. Example: rod, rod, A, A, B with A and B unowned gives 2 + 1 + 1 = 4.
    /// </summary>
    int CountingNeedSpace()
    {
        List<string> listCheckNew = new List<string>();
        int iNeedSpace = 0;
        bool b_Found = false;
        string strItemID = null;

        foreach (FishingMail mail in UserInfo.MailItem)
        {
            strItemID = mail.m_strItemID;

            if (GameData.IsRod(strItemID))
            {
                iNeedSpace++;
            }
            else if (GameData.IsGold(strItemID) || GameData.IsCash(strItemID))
            {
                continue;
            }
            else if (GameData.IsKey(strItemID))
            {
                continue;
            }
            else
            {
                if (UserInfo.Instance.IsExists(strItemID))
                {
                    continue;
                }

                b_Found = false;
                //check list
                foreach (string mailItemID in listCheckNew)
                {
                    if (mailItemID.CompareTo(strItemID) == 0)
                    {
                        b_Found = true;
                        break;
                    }
                }
                // An empty check list and a not-found ID both add the ID and count one slot, so
                // each new ID is counted once.
                if (listCheckNew.Count == 0)
                {
                    listCheckNew.Add(strItemID);
                    iNeedSpace++;
                }
                else if (!b_Found)
                {
                    iNeedSpace++;
                    listCheckNew.Add(strItemID);
                }
            }
        }

        return iNeedSpace;
    }

    void OnChangeItemTap()
    {
        if (D.L) { Debug.Log("OnChangeItemTap"); }
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        ToggleScrollList(true);
    }
    void OnChangeEnergyTap()
    {
        if (D.L) { Debug.Log("OnChangeEnergyTap"); }
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        ToggleScrollList(false);
    }
    /// <summary>
    /// Resets both tabs to a neutral state: both lists active with sliders hidden, empty panel
    /// hidden and both tab labels at full alpha. ToggleScrollList calls it first and then applies
    /// the chosen tab.
    /// </summary>
    void InitToggleBar()
    {
        m_imgSliderItemBG.Hide(true);
        m_sliderMailItem.Hide(true);
        m_sclMailItem.gameObject.SetActive(true);

        m_imgSliderEnergyBG.Hide(true);
        m_sliderMailEnergy.Hide(true);
        m_sclMailEnergy.gameObject.SetActive(true);


        UnityUtil.SetLayerRecursively(m_emptyPanel, UnityLayer.Hide);
        // The energy tab button starts on the input layer and the item tab button on the
        // hidden-input layer.
        UnityUtil.SetLayerRecursively(m_btnEnergyTap, UnityLayer.Show_Input);
        UnityUtil.SetLayerRecursively(m_btnItemTap, UnityLayer.Hide_Input);

        m_textEnergyTap.SetMaxWidth(0f);
        m_textEnergyTap.LocalizedText = "Ie_9996_01";
        m_textItemTap.SetMaxWidth(0f);
        m_textItemTap.LocalizedText = "#CastingOption_Item";//"Item"

        m_textEnergyTap.SetColor(new Color(1f, 1f, 1f, 1f));
        m_textItemTap.SetColor(new Color(1f, 1f, 1f, 1f));
    }

    void ToggleScrollList(bool b_showNormalItem)
    {
        // Everything is reset, then both lists are turned off, so an early return below leaves no
        // list visible.
        InitToggleBar();

        m_sclMailItem.gameObject.SetActive(false);
        m_sclMailEnergy.gameObject.SetActive(false);

        // On the item tab the reply-all button and its placeholder are hidden and the energy label
        // is dimmed to half alpha; the energy branch mirrors this.
        if (b_showNormalItem)
        {
            UnityUtil.SetLayerRecursively(m_btnItemTap, UnityLayer.Show_Input);
            UnityUtil.SetLayerRecursively(m_btnEnergyTap, UnityLayer.Hide_Input);
            UnityUtil.SetLayerRecursively(m_btnReplyEnergyAll, UnityLayer.Hide_Input);
            UnityUtil.SetLayerRecursively(m_objInactiveBtn, UnityLayer.Hide);

            m_textEnergyTap.SetColor(new Color(1f, 1f, 1f, 0.5f));
            m_textItemTap.SetColor(new Color(1f, 1f, 1f, 1f));

            SetReplyEnergyAllBtn(false);

            // With no item rows only the empty panel is shown; the slider check needs the first
            // row's height, so it must not be reached with an empty list.
            if (m_listNormalItem.Count <= 0)
            {
                UnityUtil.SetLayerRecursively(m_emptyPanel, UnityLayer.Show_NoInput);
                return;
            }

            m_sclMailItem.gameObject.SetActive(true);
            m_sclMailEnergy.gameObject.SetActive(false);

            float fOneHeight = 0f;
            fOneHeight = m_listNormalItem[0].m_imgItemBgBlue.height;
            // Total height counts every row plus one spacing per row. Example: 4 rows 100 high
            // with spacing 10 give 440, which shows the slider in a 400-unit list.
            float fSpacingTotal = m_sclMailItem.itemSpacing * m_sclMailItem.Count;
            float fTotalHeight = fOneHeight * m_sclMailItem.Count + fSpacingTotal;

            if (fTotalHeight >= m_sclMailItem.viewableArea.y)
            {
                m_imgSliderItemBG.Hide(false);
                m_sliderMailItem.Hide(false);
            }
            else
            {
                m_imgSliderItemBG.Hide(true);
                m_sliderMailItem.Hide(true);
            }
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_btnItemTap, UnityLayer.Hide_Input);
            UnityUtil.SetLayerRecursively(m_btnEnergyTap, UnityLayer.Show_Input);
            UnityUtil.SetLayerRecursively(m_btnReplyEnergyAll, UnityLayer.Show_Input);
            UnityUtil.SetLayerRecursively(m_objInactiveBtn, UnityLayer.Show_Input);

            m_textEnergyTap.SetColor(new Color(1f, 1f, 1f, 1f));
            m_textItemTap.SetColor(new Color(1f, 1f, 1f, 0.5f));

            // Returns before reply-all is set, so an empty energy tab shows only the empty panel.
            if (m_listFriendEnergyItem.Count <= 0)
            {
                UnityUtil.SetLayerRecursively(m_emptyPanel, UnityLayer.Show_NoInput);
                return;
            }

            if (m_listFriendEnergyItem.Count > 0)
            {
                SetReplyEnergyAllBtn(true);
            }
            else
            {
                SetReplyEnergyAllBtn(false);
            }

            m_sclMailEnergy.gameObject.SetActive(true);
            m_sclMailItem.gameObject.SetActive(false);

            float fOneHeight = 0f;
            // Same overflow test as the item tab, on the energy list's row count and spacing.
            fOneHeight = m_listFriendEnergyItem[0].m_imgItemBgBlue.height;
            float fSpacingTotal = m_sclMailEnergy.itemSpacing * m_sclMailEnergy.Count;
            float fTotalHeight = fOneHeight * m_sclMailEnergy.Count + fSpacingTotal;

            if (fTotalHeight >= m_sclMailEnergy.viewableArea.y)
            {
                m_imgSliderEnergyBG.Hide(false);
                m_sliderMailEnergy.Hide(false);
            }
            else
            {
                m_imgSliderEnergyBG.Hide(true);
                m_sliderMailEnergy.Hide(true);
            }
        }
    }

    void OnReplyEnergyAll()
    {
        if (D.L) { Debug.Log("OnReplyEnergyAll"); }
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        string replyEnergyUIDS = string.Empty;//응답할 친구님에게팡.

        // Builds a comma-separated UID list with a trailing comma, e.g. UIDs 5 and 8 give "5,8,";
        // the reply list is sent empty and m_bEnergyAll marks the request as taking all energy.
        string takeItemUIDS = string.Empty;//응답할 고유번호팡.

        List<MailBoxV2ListItem> listEnergyMail = new List<MailBoxV2ListItem>();
        // The combined list is scanned and each row whose IsTakeEnergyMail is true is both listed
        // for the request and kept for marking on success.
        foreach (MailBoxV2ListItem item in m_listMailBoxItem)
        {
            if (item.IsTakeEnergyMail())
            {
                takeItemUIDS += string.Format("{0},", item.GetMailData().m_nMailUID);
                listEnergyMail.Add(item);
            }
        }

        FishingReqTakeMailItem2 req = new FishingReqTakeMailItem2();
        req.m_strTakeMailUIDS = takeItemUIDS;
        req.m_strReplyEnergyMailUIDS = replyEnergyUIDS;
        req.m_bEnergyAll = true;

        PhpManager.Instance.SendRequest(req, delegate(FishingResTakeMailItem2 res)
        {
            if (res.IsReturnFail)
            {
                PopupCamera.ShowProtocolErrorMsg(res);
            }
            else
            {

                // Only after a successful response are the rows marked complete, the energy list
                // emptied and reply-all hidden; a failure shows the error and leaves everything as
                // it was.
                foreach (MailBoxV2ListItem item in listEnergyMail)
                {
                    item.SetComplete();
                }
                m_listFriendEnergyItem.Clear();
                SetReplyEnergyAllBtn(false);
            }
        });
    }

    public void OnExit()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // In guide mode the tutorial state is set to Max and the next guide to the world map, then
        // a two-button popup picks the next scene: left shows the loading screen and goes to skill
        // practice, right goes to main.
        if (m_bGuide)//Goto skill practice.
        {
            UserInfo.eCurrInGameStunTut = UserInfo.InGameStunTutorial.Max;
            UserInfo.eBeginnerGuide = UserInfo.BeginnerGuide.WorldMapGuide;
            PopupSimple2BtnCamera.InstantiateAndShow((bool b_left, bool b_right) =>
            {
                if (b_left)
                {
                    //skill practice
                    Hide();

                    LoadingCamera.BringIn(true);
                    LoadingCamera.UpdateProgress(0f);

                    UnityScene.GoSkillPractice();
                }
                else if (b_right)
                {
                    //go to main
                    Hide();
                    UnityScene.GoMain();
                }
            }, false, "#PopupTitle_Notice", "#SkillPractice_Msg", "#SkillPractice_Visit", "#SkillPractice_Out", 0.2f, false);
        }
        else//우편함 들어오기전 맵으로 나간다. 
        {

            Hide();
            //LastLeaveMapID
            if (GameData.IsMap(MapInfo.m_strLastLeaveMapID))
            {
                LoadingCamera.BringIn(true);
                MapInfo.m_strMapID = MapInfo.m_strLastLeaveMapID;

                UnityScene.GoGame();
            }
            else if ("WorldMapScene" == MapInfo.m_strLastLeaveMapID)
            {
                UnityScene.GoWorld();
            }
            else
            {
                UnityScene.GoMain();
            }
        }
    }

    void Update()
    {

    }

    void ReceiveAllGuide()
    {
    }

    /// <summary>
    /// Replaces any arrow already shown with a new one under the top bar's back button, at offset
    /// (0, -5, -0.1) and turned 180 degrees about z.
    /// </summary>
    void CloseGuide()
    {
        if (null != m_objArrow)
        {
            Destroy(m_objArrow);
        }
        Vector3 vecPosition = new Vector3(0f, -5f, -0.1f);
        Quaternion quaRotationToConvert = Quaternion.Euler(new Vector3(0f, 0f, 180f));
        m_objArrow = UnityUtil.LoadArrow(TopbarCommonUI.Instance.m_btnBack.transform, vecPosition, quaRotationToConvert);
    }





    public void Hide()
    {
        // Hiding runs as a coroutine so the popup leaves the manager's stack at once but is
        // destroyed only later.
        StartCoroutine(HideAfter());
    }

    public void Show()
    {
        // Registers the popup on PopupCameraManager under its type name; HideAfter pops the same
        // instance.
        PopupCameraManager.Push(this, this.GetType().ToString());
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
        ShowCommonTopbar(TopbarUIType.MailBox, OnExit);
    }

    IEnumerator HideAfter()
    {
        PopupCameraManager.Pop(this);
        // Waits one frame after the pop and then destroys the whole object one second later.
        yield return null;
        Destroy(gameObject, 1f);
    }




    private static PopupCamera.DelegateHide s_delegateHide = null;
    private static PopupDelegateAction s_delegateAction = null;

    /// <summary>
    /// Loads and creates the popup prefab, returning null if the prefab is missing or lacks this
    /// component, in which case the created object is destroyed. The caller still has to run Init
    /// and Show.
    /// </summary>
    public static PopupMailBoxV2Camera Instantiate()
    {
        Object pfbPopup = Resources.Load("UI/PopupPanel/PopupMailBoxV2Camera");
        if (null == pfbPopup)
        {
            if (D.L) { Debug.LogError("Resources.Load(PopupMailBoxV2Camera) fail"); }
            return null;
        }

        GameObject objTemp = Object.Instantiate(pfbPopup) as GameObject;
        PopupMailBoxV2Camera popup = objTemp.GetComponent<PopupMailBoxV2Camera>();
        if (null == popup)
        {
            if (D.L) { Debug.LogError("Resources.Load(PopupMailBoxV2Camera) -> GetComponent<PopupMailBoxV2Camera>() fail"); }
            Destroy(objTemp);
            return null;
        }

        return popup;
    }
}
