/*
 * Drives a quest popup with a daily tab and a main tab. Instantiate loads the prefab, and OnEnable
 * runs Init, which resets state, sets up the tabs and loads the reward icon for the daily refresh.
 * Show or ShowDailyQuestList starts ShowAfter, which marks the popup shown, pushes it on
 * PopupCameraManager, waits m_fDelay, fades in the black overlay and opens the daily tab. Tab
 * presses go through ChangeQuestUI, which rebuilds the chosen list. When all three daily quests
 * are complete, a cash refresh request can be sent. CloseAfter fades out, pops the popup, calls
 * m_delHide and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PopupQuestV2Camera : MonoBehaviour, IPopupCamera
{
    public delegate void DelegateDo();

    private enum QUESTUI_STATE
    {
        Invalid = 0,
        Main = 1,
        Daily = 2,
        Total = 3
    }

    public DelegateDo m_delegateComplete;

    public Camera m_cameraPopup;

    /// <summary>
    /// CloseAfter invokes this after the popup is popped and just before its GameObject is
    /// destroyed; it starts as an empty delegate.
    /// </summary>
    public System.Action m_delHide = delegate
    {
    };

    /// <summary>
    /// Fade of the black overlay; Awake creates it with a 0.2 s duration and DelegateAniBlack as
    /// its callback.
    /// </summary>
    private TimeAnimation m_aniBlack = TimeAnimation.Empty;

    private const int OneDayTotalSecond = 86400;

    /// <summary>
    /// Set by ShowDailyQuest to one of the three daily entries, chosen by m_eQuestPopupMode.
    /// </summary>
    private QuestDataAndParam CurrentQuest = null;

    public PackedSprite m_imgBackground;

    public Transform m_tmSwitchBtn;

    public Transform m_tmTail;

    public UIScrollList m_scrollMainList;

    public SpriteRoot m_imgItemGrade;

    /// <summary>
    /// Reward icon instance from the asynchronous load in SetRewardIcon; OnDisable releases it and
    /// sets it back to null.
    /// </summary>
    private GameObject m_objLoadItem;

    private string m_strItemId;

    private int m_iItemCount;

    public SpriteText m_textReward_notchange;

    public SpriteText m_textRewardCount;

    public SpriteText m_textRewardItemName;

    public Transform m_tmRewardItem;

    public UIPanel m_BaseQuestPanel;

    public SpriteRoot m_imgBlack;

    public SpriteText m_textHeadTitle;

    public UIPanel m_MainQuestPanel;

    public UIPanel m_DailyQuestPanel;

    public UITabButtonCtrl m_tabBtnCtrl;

    public SpriteRoot m_spriteBlackBG;

    public UIPanel m_DailyPanel;

    public UIPanel m_RefreshPanel;

    /// <summary>
    /// Cached rows of the main list, reused by index on later fills; Init replaces it with an empty
    /// list, so the first fill after each enable creates new rows.
    /// </summary>
    private List<MapQuestListItem> m_listMapQuestItem;

    private Vector3 m_vOriginTopLinePos;

    public UIButton m_btnOK;

    public SpriteText m_textDailyInfo1;

    public SpriteText m_textDailyInfo2;

    public SpriteText m_textRefreshDesc;

    public SpriteText m_textRefreshCash;

    public SpriteText m_textRefreshName;

    public DailyQuestListItem m_daily1;

    public DailyQuestListItem m_daily2;

    public DailyQuestListItem m_daily3;

    private QUEST_MODE m_eWaitingQuestUI;

    /// <summary>
    /// Show proceeds only while this holds the default value; ShowDailyQuest maps it to a daily
    /// index.
    /// </summary>
    private QUEST_MODE m_eQuestPopupMode;

    /// <summary>
    /// Set by ChangeQuestUI and reset to Invalid by Init and at the start of CloseAfter;
    /// GetShowState reads it.
    /// </summary>
    private QUESTUI_STATE m_eCurrQuestUI = QUESTUI_STATE.Invalid;

    /// <summary>
    /// True from ShowAfter until CloseAfter finishes; Update refreshes the countdown only while it
    /// is set.
    /// </summary>
    private bool m_isShowPopup;

    private Color colorBlue = new Color(0.14901961f, 0.36862746f, 0.5803922f);

    /// <summary>
    /// Remaining time formatted as hh:mm:ss on every shown frame.
    /// </summary>
    private string m_strRemainTime;

    private InGameProc m_inGameProc;

    /// <summary>
    /// Non-null only while the refresh confirmation is open; UpdateQuestTimeLimit rewrites its text
    /// each frame, and the command callback clears it.
    /// </summary>
    private PopupCamera m_refreshPopup;

    /// <summary>
    /// Seconds ShowAfter waits before fading in; SetShowDelay has to run before Show to take
    /// effect.
    /// </summary>
    private float m_fDelay;

    /// <summary>
    /// Written by GetRewardItemId; its m_strID becomes the purchased item ID in the refresh
    /// request, so that lookup (run from Init) must happen first.
    /// </summary>
    private DailyQuestResetData m_resetData;

    public Camera GetCamera()
    {
        return m_cameraPopup;
    }

    /// <summary>
    /// Sends the back key down the same close path as the OK button.
    /// </summary>
    public void OnEscape()
    {
        if (D.L)
        {
            Debug.Log("OnEscape");
        }
        OnClose();
    }

    /// <summary>
    /// Overlay alpha is half of v, so v = 1 gives alpha 0.5. On BeginShow the overlay is resized to
    /// 1.1 times full size and activated; on EndHide it is deactivated.
    /// </summary>
    private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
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

    /// <summary>
    /// Cancels any icon load still pending for this component, whose callback would otherwise write
    /// to its fields.
    /// </summary>
    private void OnDestroy()
    {
        ItemLoader.CancelLoadIcon(this);
    }

    private void Awake()
    {
        // HideJust puts the overlay in its hidden state without playing a fade.
        m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
        m_aniBlack.HideJust();
    }

    private void Start()
    {
    }

    private IEnumerator StartAfter()
    {
        yield return new WaitForSeconds(1f);
    }

    private void Update()
    {
        // Ticked on every frame, not only while shown, so that the fade-out begun in CloseAfter
        // can finish after m_isShowPopup is cleared.
        m_aniBlack.Update();
        if (IsShow)
        {
            UpdateQuestTimeLimit();
        }
    }

    /// <summary>
    /// Runs on every OnEnable. SetRefreshDailyText also fills m_resetData and starts the reward
    /// icon load.
    /// </summary>
    public void Init()
    {
        if (UnityScene.IsInGame)
        {
            m_inGameProc = InGameProc.Instance;
        }
        m_isShowPopup = false;
        m_eWaitingQuestUI = QUEST_MODE.Invalid;
        m_eCurrQuestUI = QUESTUI_STATE.Invalid;
        m_textHeadTitle.LocalizedText = string.Empty;
        InitTabBtnCtrl();
        Localization.SetSpriteText(m_btnOK, "#QuestDone_OK");
        Localization.SetSpriteText(m_textDailyInfo1, "#DailyQuest_Info_01");
        m_listMapQuestItem = new List<MapQuestListItem>();
        UnityUtil.SetFullSizeMore(m_spriteBlackBG, 1.2f);
        SetRefreshDailyText();
        CurrentQuest = null;
        UnityUtil.SetResize3x3(this);
    }

    private void InitTabBtnCtrl()
    {
        if (m_tabBtnCtrl == null)
        {
            if (D.L)
            {
                Debug.LogError("m_tabBtnCtrl == null");
            }
        }
        else
        {
            // Tab 0 is daily and tab 1 is main, matching the index switch in
            // DelegateTabBtnEventAfter.
            m_tabBtnCtrl.Init(0, DelegateTabBtnEventAfter, "#DailyQuest_Title", "#MainQuest_Title");
            m_tabBtnCtrl.SetTextColor(Color.white, colorBlue);
        }
    }

    /// <summary>
    /// Maps the tab index to a mode: 0 to daily, 1 to main; other indices only log.
    /// </summary>
    private void DelegateTabBtnEventAfter(int idx)
    {
        if (m_tabBtnCtrl == null)
        {
            if (D.L)
            {
                Debug.LogError("DelegateTabBtnEventAfter error! m_tabBtnCtrl == null");
            }
            return;
        }
        if (D.L)
        {
            Debug.LogError("DelegateTabBtnEventAfter idx=" + idx);
        }
        switch (idx)
        {
            case 0:
                OnChangeDailyMode();
                break;
            case 1:
                OnChangeMainMode();
                break;
            default:
                if (D.L)
                {
                    Debug.LogError("Unknown mode=" + idx);
                }
                break;
        }
    }

    public bool IsShow
    {
        get
        {
            return m_isShowPopup;
        }
    }

    /// <summary>
    /// True while a tab is displayed, from ChangeQuestUI until CloseAfter resets the state.
    /// </summary>
    private bool GetShowState()
    {
        if (m_eCurrQuestUI != QUESTUI_STATE.Invalid)
        {
            return true;
        }
        return false;
    }

    private void SetRefreshDailyText()
    {
        // The displayed refresh price is fixed at 1, the same value that
        // DelegateRefreshQuestCommand sends as m_iCashPrice.
        int n = 1;
        m_textRefreshCash.Text = string.Empty + n;
        Localization.SetSpriteText(m_textRefreshName, "#DailyQuestRefresh_01");
        Localization.SetSpriteText(m_textRefreshDesc, "#Min_0025", "1");
        SetRewardIcon();
    }

    private Vector3 GetObjLocalPosition(Transform tm)
    {
        return tm.localPosition;
    }

    /// <summary>
    /// Rebuilds the main tab rows from the map data list, with one row per map that passes the
    /// filters, and wires each row to DelegateSelectMainItem.
    /// </summary>
    private void AddMainQuestListInfo()
    {
        if (D.L)
        {
            Debug.LogWarning("ObjectPool Test");
        }
        GameObject prefab = ObjectPool.Instantiate("UI/QuestPanel/MapQuestListItem");
        IUIListObject iUIListObject = null;
        MapQuestListItem mapQuestListItem = null;
        List<MapData> mapDataList = GameData.GetMapDataList();
        int rowIndex = 0;
        bool reuseRows = true;
        // Rows are created only on the first fill after Init. Later fills reuse m_listMapQuestItem
        // by index. This assumes the same maps pass the filters each time, otherwise
        // m_listMapQuestItem[rowIndex] can go past the cached count.
        if (m_listMapQuestItem.Count == 0)
        {
            reuseRows = false;
        }
        for (int i = 0; i < mapDataList.Count; i++)
        {
            MapData item = mapDataList[i];
            string m_strID = item.m_strID;
            // The first map is always kept; any later map whose ID contains "_04" or "_05" gets no
            // row.
            if (i != 0 && (m_strID.Contains("_04") || m_strID.Contains("_05")))
            {
                continue;
            }
            // Maps with no quest data get no row and do not advance rowIndex. Row indices therefore
            // stay contiguous, for example maps A, B(no quests), C become rows 0 and 1.
            if (QuestInfo.Instance.GetByMapID(m_strID).Count == 0)
            {
                if (D.L)
                {
                    Debug.LogError("No quest data. strMapId=" + m_strID);
                }
                continue;
            }
            if (!reuseRows)
            {
                iUIListObject = m_scrollMainList.CreateItem(prefab, null);
                mapQuestListItem = iUIListObject.gameObject.GetComponent<MapQuestListItem>();
                m_listMapQuestItem.Add(mapQuestListItem);
            }
            else
            {
                mapQuestListItem = m_listMapQuestItem[rowIndex];
            }
            mapQuestListItem.Init(rowIndex++, m_strID);
            // A row is locked only when the player is below the map's required level and the map
            // is also marked locked.
            if (UserInfo.Data.m_iLevel < item.m_iRequiresLevel && UserInfo.Instance.IsLock(m_strID))
            {
                mapQuestListItem.QuestLock();
            }
            // The selection delegate is reassigned on every fill, including reused rows.
            mapQuestListItem.m_delSelect = DelegateSelectMainItem;
        }
    }

    /// <summary>
    /// Fills the three fixed daily slots from the first three entries of GetDaily, so that list
    /// needs at least three items.
    /// </summary>
    private void AddDailyQuestListInfo()
    {
        List<QuestDataAndParam> list = null;
        list = QuestInfo.Instance.GetDaily();
        bool allComplete = true;
        m_daily1.Init(0, list[0]);
        m_daily2.Init(1, list[1]);
        m_daily3.Init(2, list[2]);
        m_daily1.m_delSelect = DelegateSelectDailyItem;
        m_daily2.m_delSelect = DelegateSelectDailyItem;
        m_daily3.m_delSelect = DelegateSelectDailyItem;
        // The non-short-circuit & calls IsComplete on all three slots; the result is the same as
        // with &&.
        allComplete = (m_daily1.IsComplete() & m_daily2.IsComplete() & m_daily3.IsComplete());
        // When every slot is complete, the refresh panel replaces the daily panel.
        if (allComplete)
        {
            m_DailyPanel.gameObject.SetActive(false);
            m_RefreshPanel.gameObject.SetActive(true);
        }
        else
        {
            m_DailyPanel.gameObject.SetActive(true);
            m_RefreshPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only Daily and Main switch panels; any other state is just recorded. Each switch rebuilds
    /// the list for its tab.
    /// </summary>
    private void ChangeQuestUI(QUESTUI_STATE eState)
    {
        m_eCurrQuestUI = eState;
        Localization.SetSpriteText(m_btnOK, "#QuestDone_OK");
        switch (m_eCurrQuestUI)
        {
            case QUESTUI_STATE.Daily:
                m_MainQuestPanel.gameObject.SetActive(false);
                m_DailyQuestPanel.gameObject.SetActive(true);
                m_DailyQuestPanel.BringIn();
                SetDailyQuestUI();
                break;
            case QUESTUI_STATE.Main:
                m_MainQuestPanel.gameObject.SetActive(true);
                m_DailyQuestPanel.gameObject.SetActive(false);
                m_MainQuestPanel.BringIn();
                SetMainQuestUI();
                break;
        }
    }

    /// <summary>
    /// Opens the per-map quest popup. Back returns to the base panel and rebuilds the main list.
    /// Hiding the sub-popup also closes this popup through CloseAfter, without the close sound.
    /// </summary>
    private void ShowMapQuestList(string strMapId)
    {
        PopupMapQuestCamera popupMapQuestCamera = PopupMapQuestCamera.Instantiate();
        popupMapQuestCamera.Init(strMapId);
        popupMapQuestCamera.Show();
        popupMapQuestCamera.m_delBack = delegate
        {
            m_BaseQuestPanel.BringIn();
            SetMainQuestUI();
        };
        popupMapQuestCamera.m_delHide = delegate
        {
            StartCoroutine(CloseAfter());
        };
    }

    private void SetDailyQuestUI()
    {
        m_tabBtnCtrl.UpdateUI(0);
        AddDailyQuestListInfo();
        m_btnOK.transform.localPosition = new Vector3(0f, 0f, -0.1f);
    }

    private void SetMainQuestUI()
    {
        m_tabBtnCtrl.UpdateUI(1);
        AddMainQuestListInfo();
        m_btnOK.transform.localPosition = new Vector3(0f, 0f, -0.1f);
    }

    /// <summary>
    /// The time starts at zero values; while m_refreshPopup is set, UpdateQuestTimeLimit replaces
    /// this text each frame with the real remaining time.
    /// </summary>
    private void ShowRefreshPopup()
    {
        string timeText = Localization.Get("#DailyQuestRefresh_02", 0, 0, 0);
        string refreshMsg = Localization.Get("#DailyQuestRefresh_03");
        m_refreshPopup = PopupCamera.Instantiate();
        m_refreshPopup.m_delegateHide = DelegateRefreshQuestHide;
        m_refreshPopup.m_delegateCommand = DelegateRefreshQuestCommand;
        m_refreshPopup.m_textContents.alignment = SpriteText.Alignment_Type.Center;
        m_refreshPopup.m_textContents.LocalizedText = timeText + "\n\n" + refreshMsg;
        m_refreshPopup.m_buttonYes.LocalizedText = "#DailyQuestRefreshButton";
        m_refreshPopup.Show();
    }

    private void DelegateRefreshQuestHide(PopupCamera popup)
    {
    }

    /// <summary>
    /// The popup reference is cleared before any request so that the countdown stops writing to it.
    /// On yes, a cash purchase for the reset item at price 1 is sent, and its answer arrives in
    /// Delegate_ResBuyCashItem.
    /// </summary>
    private void DelegateRefreshQuestCommand(PopupCamera popup, bool yes)
    {
        popup.Hide();
        m_refreshPopup = null;
        if (yes)
        {
            FishingReqBuyCashItem fishingReqBuyCashItem = new FishingReqBuyCashItem();
            fishingReqBuyCashItem.m_strItemID = m_resetData.m_strID;
            fishingReqBuyCashItem.m_iCashPrice = 1;
            fishingReqBuyCashItem.m_strAction = "REFRESH_DAILYQUEST";
            string strTitle = "#DailyQuestRefreshButton";
            string strMessage = null;
            PhpManager.DelegatePacketCancel pcancel = delegate
            {
            };
            PhpManager.Instance.SendRequestBuyCashItem(strTitle, strMessage, pcancel, fishingReqBuyCashItem, Delegate_ResBuyCashItem);
        }
    }

    private void ShowPopup(string msg)
    {
        PopupCamera popupCamera = PopupCamera.Instantiate();
        popupCamera.m_delegateHide = delegate
        {
        };
        popupCamera.m_delegateCommand = DelegatePopupNothing;
        Localization.SetSpriteText(popupCamera.m_textContents, msg);
        Localization.SetSpriteText(popupCamera.m_buttonYes, "#QuestDone_OK");
        popupCamera.Show();
    }

    private void DelegatePopupNothing(PopupCamera popup, bool yes)
    {
        popup.Hide();
    }

    /// <summary>
    /// Return code -2 is handled as not enough cash and offers the cash shop; any other failure
    /// uses the generic protocol error popup. On success, the daily panel is restored, the list is
    /// rebuilt and the in-game equip UI is refreshed.
    /// </summary>
    private void Delegate_ResBuyCashItem(FishingResBuyCashItem res)
    {
        if (res.IsReturnFail)
        {
            if (res.IsReturn(-2))
            {
                if (D.L)
                {
                    Debug.LogWarning("pk.m_iReturnCode = ReturnCode_Fail_NotEnoughCash");
                }
                PopupCamera popupCamera = PopupCamera.Instantiate();
                popupCamera.m_delegateHide = DelegatePopupGetMoreCashHide;
                popupCamera.m_delegateCommand = DelegatePopupGetMoreCash;
                Localization.SetSpriteText(popupCamera.m_textContents, "#BuyWaitFail_NotEnoughCash");
                Localization.SetSpriteText(popupCamera.m_buttonYes, "#ButtonGetMoreCash");
                popupCamera.Show();
            }
            else
            {
                PopupCamera.ShowProtocolErrorMsg(res);
            }
        }
        else
        {
            string msg = Localization.Get("GoldItemBuyMsg_Success");
            ShowPopup(msg);
            m_RefreshPanel.gameObject.SetActive(false);
            m_DailyPanel.gameObject.SetActive(true);
            m_DailyPanel.BringIn();
            // UpdateQuestTimeLimit reassigns this flag on every frame while the popup is shown.
            QuestInfo.m_bRefreshDaily = true;
            AddDailyQuestListInfo();
            if (InGameEquipUI3.Instance != null)
            {
                InGameEquipUI3.Instance.RefreshQuest();
            }
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonSell);
        }
    }

    private void DelegatePopupCashClose()
    {
    }

    /// <summary>
    /// On yes, opens the in-app cash shop after hiding the prompt.
    /// </summary>
    private void DelegatePopupGetMoreCash(PopupCamera popup, bool yes)
    {
        popup.Hide();
        if (yes)
        {
            GameData.PoupShowInAppCashShop(DelegatePopupCashClose);
        }
    }

    private void OnRefreshDaily()
    {
        if (D.L)
        {
            Debug.Log("OnRefreshDaily");
        }
        ShowRefreshPopup();
    }

    /// <summary>
    /// Opens the quest list of the map behind the selected row.
    /// </summary>
    private void DelegateSelectMainItem(MapQuestListItem item)
    {
        string itemMapId = item.GetItemMapId();
        ShowMapQuestList(itemMapId);
    }

    private void DelegateSelectDailyItem(DailyQuestListItem item)
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        // The callback rebuilds the daily slots, so completion and the refresh panel reflect the
        // quest's new state.
        QuestInfo.Instance.ShowQuestInGame(item.GetData().m_data.m_strID, delegate
        {
            AddDailyQuestListInfo();
        });
    }

    private void OnChangeDailyMode()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        ChangeQuestUI(QUESTUI_STATE.Daily);
    }

    private void OnChangeMainMode()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        ChangeQuestUI(QUESTUI_STATE.Main);
    }

    private void OnOK()
    {
        if (D.L)
        {
            Debug.LogWarning("OnOK!!! m_eQuestPopupMode : " + m_eQuestPopupMode);
        }
        OnClose();
    }

    private void DelegatePopupGetMoreCashHide(PopupCamera popup)
    {
    }

    private void DelegatePopupGetMoreCashCommand(PopupCamera popup, bool yes)
    {
        popup.Hide();
        if (yes)
        {
            GameData.PoupShowInAppCashShop(DelegateCashPopupClose);
        }
    }

    private void DelegateCashPopupClose()
    {
    }

    /// <summary>
    /// Activates the popup and the switch button; ShowDailyQuestList then hides the button again.
    /// </summary>
    private void DefaultObjState()
    {
        base.gameObject.SetActive(true);
        m_tmSwitchBtn.gameObject.SetActive(true);
    }

    public QUEST_MODE GetPopupMode()
    {
        return m_eQuestPopupMode;
    }

    public void SetPopupMode(QUEST_MODE ePopupMode)
    {
        if (D.L)
        {
            Debug.LogWarning("SetPopupMode - ePopupMode : " + ePopupMode);
        }
        m_eQuestPopupMode = ePopupMode;
    }

    public void SetShowDelay(float fDelay)
    {
        m_fDelay = fDelay;
    }

    private void ShowDailyQuest()
    {
        // CurrDailyQuest1 to 3 select indices 0 to 2 and tag the entry as daily; any other mode
        // leaves CurrentQuest as it was.
        switch (m_eQuestPopupMode)
        {
            case QUEST_MODE.CurrDailyQuest1:
                CurrentQuest = QuestInfo.Instance.GetDaily()[0];
                CurrentQuest.Type = QuestType.Daily;
                break;
            case QUEST_MODE.CurrDailyQuest2:
                CurrentQuest = QuestInfo.Instance.GetDaily()[1];
                CurrentQuest.Type = QuestType.Daily;
                break;
            case QUEST_MODE.CurrDailyQuest3:
                CurrentQuest = QuestInfo.Instance.GetDaily()[2];
                CurrentQuest.Type = QuestType.Daily;
                break;
        }
        QuestInfo.Instance.ShowQuestInGame(CurrentQuest.m_data.m_strID, delegate
        {
        });
    }

    /// <summary>
    /// Unlike Show, this runs whatever the popup mode is; it also sets the header title and hides
    /// the switch button.
    /// </summary>
    public void ShowDailyQuestList()
    {
        UIManager.instance.LockInput();
        DefaultObjState();
        m_textHeadTitle.LocalizedText = "#DailyQuest_Title";
        m_tmSwitchBtn.gameObject.SetActive(false);
        StartCoroutine(ShowAfter(QUESTUI_STATE.Daily, m_fDelay));
    }

    /// <summary>
    /// Does nothing, and does not lock input, unless m_eQuestPopupMode still holds the default
    /// value.
    /// </summary>
    public void Show()
    {
        if (m_eQuestPopupMode == default(QUEST_MODE))
        {
            UIManager.instance.LockInput();
            DefaultObjState();
            StartCoroutine(ShowAfter(QUESTUI_STATE.Daily, m_fDelay));
        }
    }

    /// <summary>
    /// Input is locked by the caller and unlocked here on the first frame. The popup is pushed
    /// before the delay, and the fade and panel only appear after it. Only the Daily state opens a
    /// tab.
    /// </summary>
    private IEnumerator ShowAfter(QUESTUI_STATE uiState, float fDelayTime)
    {
        if (m_isShowPopup)
        {
            if (D.L)
            {
                Debug.LogWarning("Already show");
            }
            yield return null;
        }
        m_isShowPopup = true;
        UIManager.instance.UnlockInput();
        PopupCameraManager.Push(this, GetType().ToString());
        yield return new WaitForSeconds(fDelayTime);
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
        m_aniBlack.Show(true);
        m_BaseQuestPanel.BringIn();
        switch (uiState)
        {
            case QUESTUI_STATE.Daily:
                ChangeQuestUI(QUESTUI_STATE.Daily);
                break;
        }
    }

    private void OnInputBlockArea()
    {
        if (D.L)
        {
            Debug.Log("OnInputBlockArea");
        }
    }

    /// <summary>
    /// Plays the confirm sound, then runs the shared close sequence.
    /// </summary>
    private void OnClose()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
        StartCoroutine(CloseAfter());
    }

    private IEnumerator CloseAfter()
    {
        // Resets the tab bar to the daily tab so a reopened popup starts there.
        m_tabBtnCtrl.UpdateUI(0);
        m_aniBlack.Show(false);
        m_BaseQuestPanel.Dismiss();
        // Cleared at once, so GetShowState reports false during the wait even though m_isShowPopup
        // is still true.
        m_eCurrQuestUI = QUESTUI_STATE.Invalid;
        // Waits 0.5 s, longer than the 0.2 s overlay fade, before the popup is popped and
        // destroyed.
        yield return new WaitForSeconds(0.5f);
        PopupCameraManager.Pop(this);
        m_isShowPopup = false;
        if (m_delHide != null)
        {
            m_delHide();
        }
        Object.Destroy(base.gameObject);
    }

    /// <summary>
    /// Runs on every shown frame. When UpdateLastDailyQuestDate reports a new day, the daily tab is
    /// rebuilt, which also selects tab 0.
    /// </summary>
    private void UpdateQuestTimeLimit()
    {
        System.TimeSpan remainTime = QuestInfo.Instance.GetRemainTime();
        QuestInfo.m_bRefreshDaily = QuestInfo.Instance.UpdateLastDailyQuestDate();
        if (QuestInfo.m_bRefreshDaily)
        {
            SetDailyQuestUI();
        }
        // TimeSpan components leave out whole days: 1 day 2 h 3 min 4 s gives 02:03:04, and 5 h 7
        // min 9 s gives 05:07:09.
        int hours = remainTime.Hours;
        int minutes = remainTime.Minutes;
        int seconds = remainTime.Seconds;
        m_strRemainTime = $"{hours:00}:{minutes:00}:{seconds:00}";
        if (m_refreshPopup != null)
        {
            string timeText = Localization.Get("#DailyQuestRefresh_02", hours, minutes, seconds);
            string refreshMsg = Localization.Get("#DailyQuestRefresh_03");
            m_refreshPopup.m_textContents.LocalizedText = timeText + "\n\n" + refreshMsg;
        }
        if (m_textDailyInfo2 != null)
        {
            Localization.SetSpriteText(m_textDailyInfo2, Localization.Get("#DailyQuest_Info_02", hours, minutes, seconds));
        }
    }

    /// <summary>
    /// Returns an empty string when there is no reset data for the level or its item ID is null;
    /// m_resetData is stored either way.
    /// </summary>
    public string GetRewardItemId(int i_playerLv)
    {
        string result = string.Empty;
        m_resetData = GameData.GetDailyQuestResetData(i_playerLv);
        if (m_resetData == null)
        {
            if (D.L)
            {
                Debug.LogError("not found Reset reward Data");
            }
        }
        else if (m_resetData.m_strItemID != null)
        {
            result = m_resetData.m_strItemID;
        }
        else if (D.L)
        {
            Debug.LogError("not found Reset reward str_rewardId");
        }
        return result;
    }

    /// <summary>
    /// Looks the reset data up again and returns 0 when it is missing or its count is not positive.
    /// </summary>
    private int GetRewardItemCount(int i_playerLv)
    {
        int result = 0;
        DailyQuestResetData dailyQuestResetData = GameData.GetDailyQuestResetData(i_playerLv);
        if (dailyQuestResetData == null)
        {
            if (D.L)
            {
                Debug.LogError("not found Reset reward Data");
            }
        }
        else if (dailyQuestResetData.m_iCount > 0)
        {
            result = dailyQuestResetData.m_iCount;
        }
        else if (D.L)
        {
            Debug.LogError("not found Reset reward item Count");
        }
        return result;
    }

    /// <summary>
    /// Fills the refresh reward display: the icon is loaded asynchronously, while count, name and
    /// grade colour are set straight away.
    /// </summary>
    private void SetRewardIcon()
    {
        m_strItemId = GetRewardItemId(UserInfo.Data.m_iLevel);
        m_iItemCount = GetRewardItemCount(UserInfo.Data.m_iLevel);
        ItemLoader.LoadIcon(this, m_strItemId, delegate(IconLoadResult result)
        {
            m_objLoadItem = result.go;
            if (m_objLoadItem == null)
            {
                if (D.L)
                {
                    Debug.LogError("Load icon fail. ID=" + m_strItemId);
                }
            }
            else
            {
                m_objLoadItem.transform.parent = m_tmRewardItem;
                Vector3 localPosition = Vector3.zero;
                localPosition.z = -0.2f;
                // This replaces the parent set just above, so the icon ends up under the grade
                // image at half scale and z -0.2.
                m_objLoadItem.transform.parent = m_imgItemGrade.transform;
                m_objLoadItem.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                m_objLoadItem.transform.localPosition = localPosition;
                UnityUtil.AddSubjectOnParentPanel(m_objLoadItem);
            }
        }, true);
        m_textRewardCount.Text = "x" + m_iItemCount;
        m_textRewardCount.OutlineLineColor = Color.black;
        m_textRewardCount.OutlineTextColor = Color.white;
        // The grade comes from the item's category table; an ID that matches no category keeps
        // grade 0 for the colour.
        int grade = 0;
        if (GameData.IsRod(m_strItemId))
        {
            grade = GameData.GetItemRod(m_strItemId).m_iGrade;
        }
        else if (GameData.IsReel(m_strItemId))
        {
            grade = GameData.GetItemReel(m_strItemId).m_iGrade;
        }
        else if (GameData.IsLine(m_strItemId))
        {
            grade = GameData.GetItemLine(m_strItemId).m_iGrade;
        }
        else if (GameData.IsLure(m_strItemId))
        {
            grade = GameData.GetItemLure(m_strItemId).m_iGrade;
        }
        else if (GameData.IsEtc(m_strItemId))
        {
            grade = GameData.GetItemEtc(m_strItemId).m_iGrade;
        }
        else if (D.L)
        {
            Debug.LogError("Not Found Item! m_strItemId = " + m_strItemId);
        }
        // The item ID itself is used as the localization key for the name.
        m_textRewardItemName.LocalizedText = m_strItemId;
        m_imgItemGrade.Color = ShopInfo.GetGradeColor(grade);
        m_textReward_notchange.LocalizedText = "#Reward";
    }

    /// <summary>
    /// Releases the loaded icon and cancels pending loads; the next OnEnable runs Init, which loads
    /// it again.
    /// </summary>
    private void OnDisable()
    {
        if (m_objLoadItem != null)
        {
            UnityUtil.RemoveSubjectOnParentPanel(m_objLoadItem);
            UnityUtil.DestroyIcon(m_objLoadItem);
            m_objLoadItem = null;
        }
        ItemLoader.CancelLoadIcon(this);
    }

    private void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// Returns null when the prefab is missing or has no PopupQuestV2Camera component, destroying
    /// the instance in the latter case.
    /// </summary>
    public static PopupQuestV2Camera Instantiate()
    {
        UnityEngine.Object @object = Resources.Load("UI/PopupPanel/PopupQuestV2Camera");
        if (null == @object)
        {
            if (D.L)
            {
                Debug.LogError("Resources.Load(PopupQuestV2Camera) fail");
            }
            return null;
        }
        GameObject gameObject = UnityEngine.Object.Instantiate(@object) as GameObject;
        PopupQuestV2Camera component = gameObject.GetComponent<PopupQuestV2Camera>();
        if (null == component)
        {
            if (D.L)
            {
                Debug.LogError("Resources.Load(PopupQuestV2Camera) -> GetComponent<PopupQuestV2Camera>() fail");
            }
            UnityEngine.Object.Destroy(gameObject);
            return null;
        }
        return component;
    }
}
