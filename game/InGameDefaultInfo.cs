/*
 * Drives the in-game side panel, which has two tabs: one for mission fish, main quest and daily
 * quests, and one for the division board. Init sets up both tabs in a fixed order, and then
 * RefreshQuest fills the quest texts. After that, Update polls once per second of the day to
 * redraw the daily reset countdown and to reset quests when the date changes. Mission state comes
 * in through SetMission, UpdateMissionData and Refresh. These load three fish silhouettes
 * asynchronously, and a coroutine swaps their shaders once all three exist. Division events arrive
 * through a handler registered with UserInfo.Division; it keeps the tab's new-mark and board
 * contents current.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class InGameDefaultInfo : MonoBehaviour
{
    const int OneDayTotalSecond = 86400;

    [SerializeField]
    public Transform m_tmMapNameBg;

    [SerializeField]
    public UITabButtonCtrl m_tabBtnCtrl;
    [SerializeField]
    public GameObject m_objTab1;
    [SerializeField]
    public GameObject m_objTab2;

    [SerializeField]
    public GameObject m_objMissionParent;
    [SerializeField]
    public GameObject m_objMissionLock;
    [SerializeField]
    public GameObject m_objMissionUnlock;
    [SerializeField]
    public GameObject m_objMissionEventMark;
    [SerializeField]
    public SpriteText m_textLockMission;
    [SerializeField]
    public SpriteText m_textMission1;
    [SerializeField]
    public SpriteText m_textMission2;
    [SerializeField]
    public UIButton m_btnMainQuest;
    [SerializeField]
    public UIButton m_btnDailyQuest;
    [SerializeField]
    public UIButton m_btnDailyRefesh;
    [SerializeField]
    public UIButton m_btnMissionLock;
    [SerializeField]
    public UIButton m_btnMissionUnlock;
    [SerializeField]
    public GameObject m_objMissionLockCover;
    [SerializeField]
    public GameObject m_objMissionUnlockCover;

    [SerializeField]
    public Transform m_tmMissionFishPos1;
    [SerializeField]
    public Transform m_tmMissionFishPos2;
    [SerializeField]
    public Transform m_tmMissionFishPos3;

    [SerializeField]
    public UIPanel m_panelGotEffect1;
    [SerializeField]
    public UIPanel m_panelGotEffect2;
    [SerializeField]
    public UIPanel m_panelGotEffect3;
    
    [SerializeField]
    public Transform m_tmMainQuestParent;
    [SerializeField]
    public GameObject m_objMainQuestCover;
    [SerializeField]
    public GameObject m_objDailyRefreshBtnCover;
    [SerializeField]
    public GameObject m_objDailyQuestCover;
    
    [SerializeField]
    public SpriteText m_textMapName;
    [SerializeField]
    public SpriteText m_textMainQuestTitle;
    [SerializeField]
    public SpriteText m_textMainQuest;
    [SerializeField]
    public SpriteText m_textMainCondition;
    [SerializeField]
    public SpriteText m_textDailyQuestTitle;
    [SerializeField]
    public SpriteText m_textDailyQuest;
    [SerializeField]
    public SpriteText m_textDailyQuestParam;
    [SerializeField]
    public SpriteText m_textRefreshTime;
    [SerializeField]
    public SpriteText m_textRefreshBtnName;
    [SerializeField]
    public SpriteText m_textDummySize5;

    /// <summary>
    /// Declared here but neither assigned nor read in this component's code.
    /// </summary>
    TimeAnimation m_aniMissionText;

    //! 업적시스템 관련.
    InGameDivisionInfo m_scriptDivision;
    GameObject m_objDivisionNew;

    /// <summary>
    /// Holds the three instantiated mission silhouettes by mission index 0..2, with null in a slot
    /// whose load has not finished.
    /// </summary>
    List<GameObject> m_listMissionFish = new List<GameObject>();
    InGameProc m_InGameProc = null;
    /// <summary>
    /// Set only by SetMission; it decides whether SetMissionUI shows the locked panel or loads
    /// silhouettes.
    /// </summary>
    bool m_bExistMission = false;

    /// <summary>
    /// Counts silhouettes that were actually instantiated in the current SetMissionUI round;
    /// SetMissionShaderAfter waits until it reaches 3.
    /// </summary>
    int m_iLoadedSilhouetteCnt = 0;
    /// <summary>
    /// Whole seconds since local midnight at the last time check; starting at -1 makes the first
    /// Update always pass the throttle.
    /// </summary>
    int m_lastSecond = -1;

    /// <summary>
    /// Caches the InGameProc singleton on first access, so callers never fetch
    /// Singleton&lt;InGameProc&gt;.Instance themselves.
    /// </summary>
    private InGameProc InGameProcIns
    {
        get
        {
            if (m_InGameProc == null)
            {
                m_InGameProc = Singleton<InGameProc>.Instance;
            }

            return m_InGameProc;
        }
    }

    void Awake()
    {

    }

    /// <summary>
    /// Cancels icon and silhouette loads requested with this component as owner, because the
    /// silhouette callbacks write into m_listMissionFish and parent objects under this component's
    /// transforms.
    /// </summary>
    void OnDestroy()
    {
        ItemLoader.CancelLoadIcon(this);
        FishLoader.CancelLoadSilhouette(this);
    }

    void Start()
    {
    }

    /// <summary>
    /// Expected to run once before use. The mission area starts on its locked panel with empty,
    /// hidden mission texts until SetMission decides otherwise. Division setup comes before
    /// InitTabBtnCtrl so that a jump to the division tab there already finds m_scriptDivision
    /// built. RefreshQuest runs last, when the buttons and tabs exist.
    /// </summary>
    public void Init()
    {
        UnityUtil.SetRenderCamera(this);

        UnityUtil.SetButtonScript(this);

        m_objMissionParent.SetActive(true);

        m_objMissionLock.SetActive(true);
        m_objMissionUnlock.SetActive(false);
        // The lock text tells whether missions are closed on this map (m_bLockMissionMap) or could
        // not be fetched.
        if (MissionInfo.m_bLockMissionMap)
        {
            m_textLockMission.LocalizedText = "#MissionOpenDesc";
        }
        else
        {
            m_textLockMission.LocalizedText = "#MissionGetError";
        }

        m_textMission1.LocalizedText = string.Empty;
        m_textMission2.LocalizedText = string.Empty;

        UnityUtil.SetLayerRecursively(m_textMission1, UnityLayer.Hide);

        UnityUtil.SetLayerRecursively(m_textMission2, UnityLayer.Hide);

        m_textMainQuestTitle.LocalizedText = "#MainQuest_Title";
        m_textDailyQuestTitle.LocalizedText = "#DailyQuest_Title";

        // This text is only a measuring tool for SetMainQuest, so it is moved to the hidden layer
        // and deactivated.
        m_textDummySize5.gameObject.layer = UnityLayer.Hide;
        m_textDummySize5.gameObject.SetActive(false);

        // 업적 정보 초기화.
        InitDivisionInfo();

        InitTabBtnCtrl();


        InitButtonDelegate();

        UpdateDivisionUI();

        RefreshQuest();
    }

    /// <summary>
    /// Registers the division event handler first, then instantiates the division board prefab
    /// under tab 2 with unit scale and zero local position. If instantiation gives no GameObject,
    /// it returns early; the handler stays registered and m_scriptDivision stays null, which
    /// UpdateDivisionUI tolerates.
    /// </summary>
    private void InitDivisionInfo()
    {
        UserInfo.Division.AddNewEventHandler(this.gameObject, DivisionNewEventHandler);
        UnityEngine.Object obj = Resources.Load("UI/InGamePanel/InGameDivisionInfo");

        GameObject go = Instantiate(obj) as GameObject;
        if (go == null)
        {
            return;
        }

        Transform boardTransform = go.transform;
        boardTransform.parent = m_objTab2.transform;
        boardTransform.localScale = Vector3.one;
        boardTransform.localPosition = Vector3.zero;

        m_scriptDivision = go.GetComponent<InGameDivisionInfo>();
        m_scriptDivision.Init();
    }



    /// <summary>
    /// Sets up two unlabelled tabs, with index 0 for mission/quest and 1 for division, selected
    /// text white and the other a blue of (0.16, 0.36, 0.57). It opens straight on the division tab
    /// when a division is in progress.
    /// </summary>
    private void InitTabBtnCtrl()
    {
        if (m_tabBtnCtrl == null)
        {
            if (D.L) Debug.LogError("m_tabBtnCtrl == null");
            return;
        }

        m_tabBtnCtrl.Init(0, this.DelegateTabBtnEventAfter, new string[] { string.Empty, string.Empty });

        m_tabBtnCtrl.SetTextColor(Color.white, new Color(0.16f, 0.36f, 0.57f));

        m_tabBtnCtrl.ResizeByLineCount(2);

        if (UserInfo.Division.IsPlay())
        {
            ChangeTabUI(1);
        }
        else
        {
            ChangeTabUI(0);
        }
    }

    /// <summary>
    /// Opens the right-hand frame of the equipment UI only when that UI exists and the frame is
    /// currently hidden, so a tab tap never collapses it.
    /// </summary>
    void OnShowRightFrame()
    {
        if (null != InGameEquipUI3.Instance && false == InGameEquipUI3.IsShowRight)
        {
            InGameEquipUI3.Instance.OnTapRightArrow();
        }
    }

    /// <summary>
    /// On the first visit to the division tab (the First new-flag), the flag is cleared and an NPC
    /// explanation is shown; the tab switch is deferred into its completion callback. Every other
    /// tap switches immediately.
    /// </summary>
    private void DelegateTabBtnEventAfter(int idx)
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        OnShowRightFrame();

        if (idx == 1 && UserInfo.Division.CheckNew(DivisionNewType.First))
        {
            UserInfo.Division.RemoveNewEvent(DivisionNewType.First);
            // 최초 확인.
            UserInfo.Division.ShowNpcCamera("#FirstDivisionDesc", () =>
            {
                ChangeTabUI(idx);
            });
        }
        else
        {
            ChangeTabUI(idx);
        }
    }

    /// <summary>
    /// Index 0 shows the mission/quest tab and any other index shows the division tab. The division
    /// system is told which one is visible before the tab buttons are redrawn.
    /// </summary>
    public void ChangeTabUI(int idx)
    {
        if (m_tabBtnCtrl == null)
        {
            if (D.L) Debug.LogError("DelegateTabBtnEventAfter error! m_tabBtnCtrl == null");
            return;
        }

        if (idx == 0)
        {
            m_objTab1.SetActive(true);
            m_objTab2.SetActive(false);

            UserInfo.Division.SetInGameUIDisplayState(false);
            m_tabBtnCtrl.UpdateUI(idx);
        }
        else
        {
            ShowDivisionUI();
            UserInfo.Division.SetInGameUIDisplayState(true);
            m_tabBtnCtrl.UpdateUI(idx);
        }
    }

    /// <summary>
    /// Viewing the division tab consumes the Start and NewOpen new-flags, and the new-mark is then
    /// recomputed through UpdateDivisionUI.
    /// </summary>
    private void ShowDivisionUI()
    {
        m_objTab1.SetActive(false);
        m_objTab2.SetActive(true);

        UserInfo.Division.RemoveNewEvent(DivisionNewType.Start);
        UserInfo.Division.RemoveNewEvent(DivisionNewType.NewOpen);

        UpdateDivisionUI();
    }

    /// <summary>
    /// These delegates only swap each button's pressed cover; the actual tap actions are invoked
    /// separately by the buttons.
    /// </summary>
    void InitButtonDelegate()
    {
        m_btnMainQuest.AddInputDelegate(DelegateButtonMainQuest);
        m_btnDailyQuest.AddInputDelegate(DelegateButtonDailyQuest);
        m_btnMissionLock.AddInputDelegate(DelegateButtonMissionLock);
        m_btnMissionUnlock.AddInputDelegate(DelegateButtonMissionUnlock);

    }

    /// <summary>
    /// Runs every frame from Update, so the event mark follows MissionInfo.m_bExistEvent without
    /// any explicit notification.
    /// </summary>
    void UpdateMissionEventAni()
    {
        m_objMissionEventMark.SetActive(MissionInfo.m_bExistEvent);
    }

    /// <summary>
    /// Sets only the alpha of m_textMission2 to r and keeps its RGB.
    /// </summary>
    void DelegateEventTextAni(float r)
    {
        Color c = m_textMission2.Color;
        c.a = r;
        m_textMission2.Color = c;
    }

    /// <summary>
    /// Missions exist only when all three hold: default game mode, fish event enabled, and mission
    /// data present. On map 1 the two map IDs checked below disable missions even then.
    /// SetMissionUI then rebuilds the panel from this flag.
    /// </summary>
    public void SetMission()
    {
        m_bExistMission =
            InGameInfo.IsDefaultMode
            && MissionFishEventInfo.Enable
            && MissionInfo.Data != null
            ? true : false;

        if (MapInfo.IsMap1)
        {
            if (MapInfo.currentMap.m_strID == "M_0001_01" || MapInfo.currentMap.m_strID == "M_0001_02")
            {
                m_bExistMission = false;
            }
        }

        SetMissionUI();
    }


    public void SetQuestActiveState()
    {
        m_btnMainQuest.gameObject.SetActive(true);
    }

    /// <summary>
    /// The refresh button label is reassigned on every call, whether the button is shown or hidden.
    /// </summary>
    void ShowRefreshQuestBtn(bool bShow)
    {
        m_btnDailyRefesh.gameObject.SetActive(bShow);
        Localization.SetSpriteText(m_textRefreshBtnName, "#DailyQuestRefresh_01");
    }

    /// <summary>
    /// Called every frame, but the body runs at most once per wall-clock second: at 13:00:05.7 the
    /// key is 46805, and it stays so until 13:00:06. Crossing midnight moves the key from 86399 to
    /// 0, which still counts as a change. The countdown text is redrawn only in the Ready fishing
    /// state while the refresh button or refresh popup is visible. The date check below runs on
    /// every new second in any state.
    /// </summary>
    void UpdateQuestTimeLimit()
    {
        DateTime now = DateTime.Now;
        DateTime today = DateTime.Today;
        TimeSpan span = now.Subtract(today);

        if (m_lastSecond == (int)span.TotalSeconds)
        {
            return;
        }
        else
        {
            m_lastSecond = (int)span.TotalSeconds;
        }

        if (InGameProcIns.m_eFishingState == FISHING_STATE.Ready)
        {
            if (m_btnDailyRefesh.gameObject.activeSelf
                || (m_refreshPopup != null && m_refreshPopup.IsShow))
            {
                span = QuestInfo.Instance.GetRemainTime();

                int hour = span.Hours;
                int minute = span.Minutes;
                int second = span.Seconds;

                string timeDesc = Localization.Get("#DailyQuestRefresh_02", hour, minute, second);

                string seAppeareDesc = Localization.Get("#Min_0025", 1);

                if (m_refreshPopup != null)
                {
                    m_refreshPopup.m_textContents.LocalizedText = timeDesc + "\n\n" + seAppeareDesc;
                }

                Localization.SetSpriteText(m_textRefreshTime, Localization.Get("#TimeSideBar", hour, minute, second));
            }
        }

        // 날짜 변경 감사해서, 일일 퀘스트 리셋.
        if (QuestInfo.Instance.UpdateLastDailyQuestDate())
        {
            QuestInfo.m_bRefreshDaily = true;
            RefreshQuest();
        }
    }

    void Update()
    {
        UpdateMissionEventAni();

        UpdateQuestTimeLimit();
    }

    void OnTapRefreshQuest()
    {
        ShowRefreshPopup();
    }

    /// <summary>
    /// Reached only through methodToInvoke, which SetMainQuest sets to this name just when a quest
    /// for the current map is in progress, so GetDoingQuest is expected to return a quest here.
    /// </summary>
    void OnTapMainQuest()
    {
        string currentMapIDStr = MapInfo.currentMap.m_strID;
        QuestDataAndParam qp = QuestInfo.Instance.GetDoingQuest(currentMapIDStr);
        QuestInfo.Instance.ShowQuestInGame(qp.m_data.m_strID);
    }

    /// <summary>
    /// Builds the localization key "&lt;nextMapID&gt;_Name", turns it into the map's display name
    /// and places that into the fish book reward notice.
    /// </summary>
    void OnTapFishbookRewardDesc()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        string nextMapID = MapInfo.GetNextMapID(MapInfo.currentMap.m_strID);

        nextMapID = string.Format("{0}_Name", nextMapID);

        nextMapID = Localization.Get(nextMapID);

        string desc = Localization.Get("#FishBookMapRewardDesc", nextMapID);

        PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", desc, null);
    }

    /// <summary>
    /// The popup is created once and reused; each tap re-initialises it and shows the daily quest
    /// list again.
    /// </summary>
    void OnTapDailyQuest()
    {
        if (m_popupDaily == null)
        {
            m_popupDaily = PopupQuestV2Camera.Instantiate();
        }

        m_popupDaily.Init();

        m_popupDaily.ShowDailyQuestList();

        m_popupDaily.m_delHide = delegate ()
        {
        };
    }

    public void UpdateMissionData()
    {
        SetMissionUI();
    }

    void OnMission()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        if (D.L) Debug.Log("OnMission");
        ShowMissionPopup();
    }

    /// <summary>
    /// Input is locked briefly (0.1 s) to absorb repeated taps, then the notice matching the
    /// current lock reason is shown.
    /// </summary>
    void OnLockMission()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        PluginManager.LockInputTimer(0.1f);

        if (MissionInfo.m_bLockMissionMap)
        {
            PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#MissionOpenDesc");
        }
        else
        {
            PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#MissionGetError");
        }
    }

    PopupQuestV2Camera m_popupDaily = null;
    PopupMissionCamera m_popupMission = null;
    /// <summary>
    /// Creates the mission popup on first use and does nothing while it is already showing. Its
    /// show and hide callbacks turn the in-game main light off and back on, and both capture the
    /// InGameProc fetched here.
    /// </summary>
    public void ShowMissionPopup()
    {
        if (m_popupMission == null)
        {
            m_popupMission = PopupMissionCamera.Instantiate();
        }

        if (m_popupMission.IsShow) return;
        m_popupMission.Init();
        m_popupMission.Show();

        InGameProc proc = InGameProcIns;

        if (proc != null)
        {
            m_popupMission.m_delegateHide =
                delegate ()
                {
                    proc.m_tmMainLight.GetComponent<Light>().enabled = true;
                };

            m_popupMission.m_delegateShow =
                delegate ()
                {
                    proc.m_tmMainLight.GetComponent<Light>().enabled = false;
                };
        }
    }


    /// <summary>
    /// When the localized text takes more than three display lines, it is cut to maxWidth * 2
    /// characters (or the whole string if shorter) and split on spaces. The last word, which may be
    /// partial, becomes "...". For example, with maxWidth 20 the first 40 characters are kept. The
    /// pieces are rejoined with a space after each, which leaves a trailing space.
    /// </summary>
    void SetMissionDescFit(SpriteText text, string keyword)
    {
        text.LocalizedText = keyword;

        if (3 < text.GetDisplayLineCount())
        {
            string s = text.Text;
            int iCutLength = 0;

            iCutLength = (int)text.maxWidth * 2;

            if (iCutLength > s.Length)
            {
                iCutLength = s.Length;
            }

            string sub = s.Substring(0, iCutLength);
            string[] split = sub.Split(' ');
            split[split.Length - 1] = "...";

            s = string.Empty;
            for (int i = 0; i < split.Length; i++)
            {
                s += split[i] + " ";
            }

            if (D.L) Debug.LogError(s);
            text.LocalizedText = s;
        }
    }

    /// <summary>
    /// Every call first hides the three got-effect panels. Without a mission it shows the locked
    /// panel with the reason text. With a mission, the previous silhouettes are destroyed and the
    /// load counter reset, then all three are requested again.
    /// </summary>
    void SetMissionUI()
    {
        m_panelGotEffect1.gameObject.SetActive(false);
        m_panelGotEffect2.gameObject.SetActive(false);
        m_panelGotEffect3.gameObject.SetActive(false);

        if (m_bExistMission == false)
        {
            m_objMissionLock.SetActive(true);
            m_objMissionUnlock.SetActive(false);

            if (MissionInfo.m_bLockMissionMap)
            {
                SetMissionDescFit(m_textLockMission, "#MissionOpenDesc");
            }
            else
            {
                SetMissionDescFit(m_textLockMission, "#MissionGetError");
            }
            return;
        }

        m_objMissionLock.SetActive(false);
        m_objMissionUnlock.SetActive(true);

        for (int i = 0; i < m_listMissionFish.Count; i++)
        {
            DestroyObject(m_listMissionFish[i]);
            m_listMissionFish[i] = null;
        }
        m_listMissionFish.Clear();
        m_listMissionFish.Capacity = 3;

        m_iLoadedSilhouetteCnt = 0;


        string prePath = "FishSilhouette/Prefabs/";
        string preFish = prePath + MissionInfo.GetFishID(0);
        string secFish = prePath + MissionInfo.GetFishID(1);
        string thrFish = prePath + MissionInfo.GetFishID(2);

        string[] arrMissionFish = { preFish, secFish, thrFish };
        Transform pre = m_tmMissionFishPos1;
        Transform sec = m_tmMissionFishPos2;
        Transform thr = m_tmMissionFishPos3;

        Transform[] arrTmPos = { pre, sec, thr };


        // Pending loads for this component are cancelled first. The list then gets three null
        // placeholders, so each callback can write its slot by result.index in whatever order
        // loads complete.
        FishLoader.CancelLoadSilhouette(this);

        for (int i = 0; i < 3; i++)
        {
            m_listMissionFish.Add(null);

            // The callback counts a silhouette only after it has been instantiated successfully.
            // If either the loaded prefab or its copy is null, the slot stays null and the counter
            // never reaches 3 for this round.
            FishLoader.LoadSilhouette(this, i, MissionInfo.GetFishID(i), delegate (SilhouetteLoadResult result)
            {
                if (result.go == null)
                {
                    DebugUtil.LogError(new object[] {
                        "InGameDefaultInfo.SetMissionUI:LoadSilhouette - result.go is null " , result.id
                    });
                    return;
                }


                GameObject fishMissionParent = Instantiate(result.go);
                if (fishMissionParent == null)
                {
                    DebugUtil.LogError(new object[] {
                        "InGameDefaultInfo.SetMissionUI:LoadSilhouette - obj is null "  ,result.id
                    });
                    return;
                }

                UnityUtil.SetLayerRecursively(fishMissionParent, UnityLayer.Show_NoInput);

                Transform ft = fishMissionParent.transform;
                ft.parent = arrTmPos[result.index];


                // Two fish IDs get their own size and angle: Fi_0267_01 at 0.55 with no rotation
                // and Fi_0190_01 at 0.6 tilted -45 degrees. All others are 0.43 tilted -45
                // degrees, and every silhouette sits at the same local offset.
                if (result.id == "Fi_0267_01")
                {
                    ft.localScale = new Vector3(0.55f, 0.55f, 1f);
                    ft.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
                }
                else if (result.id == "Fi_0190_01")
                {
                    ft.localScale = new Vector3(0.6f, 0.6f, 1f);
                    ft.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -45.0f));
                }
                else
                {
                    ft.localScale = new Vector3(0.43f, 0.43f, 1f);
                    ft.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -45.0f));
                }

                ft.localPosition = new Vector3(0.0f, 0.3f, -0.1f);
                // The instance is named after its prefab path, which the shader coroutine's
                // warning prints as the fish id.
                fishMissionParent.name = arrMissionFish[result.index];

                m_listMissionFish[result.index] = fishMissionParent;
                ++m_iLoadedSilhouetteCnt;
            }
            , true
            );
        }
    }

    /// <summary>
    /// Starting a coroutine needs an active, enabled component, so the call is skipped entirely
    /// when the panel is inactive.
    /// </summary>
    public void SetMissionShader()
    {
        if (isActiveAndEnabled)
        {
            StartCoroutine(SetMissionShaderAfter());
        }
    }

    /// <summary>
    /// Waits frame by frame until all three silhouettes exist. A caught fish then gets
    /// Custom/Transparent and an uncaught one keeps the Custom/FishSilhouette look. Reading
    /// mr.material gives that renderer its own material instance, so other fish sharing the
    /// material are unaffected. If a silhouette has no MeshRenderer yet, the loop stops, and after
    /// one frame the whole coroutine starts again from index 0.
    /// </summary>
    IEnumerator SetMissionShaderAfter()
    {
        string shaderName = null;
        GameObject obj = null;
        bool bRetry = false;

        while (m_iLoadedSilhouetteCnt < 3)
        {
            yield return null;
        }

        int i = 0;
        while (i < m_listMissionFish.Count)
        {
            obj = m_listMissionFish[i];

            // [0] pre [1] sec [2]. thr 순서로 vector 가 생성되었음을 가정.
            if (MissionInfo.GetGotFishState(i))
            {
                // 성공 했다~
                shaderName = "Custom/Transparent";
            }
            else
            {
                // 못했다~
                shaderName = "Custom/FishSilhouette";
            }

            MeshRenderer mr = obj.GetComponentInChildren<MeshRenderer>();

            if (mr == null)
            {
                if (D.L) Debug.LogWarning("mr null. fish id=" + obj.name);
                bRetry = true;
                break;
            }

            mr.material.shader = Shader.Find(shaderName);

            ++i;
        }

        yield return null;


        if (bRetry)
        {
            StartCoroutine(SetMissionShaderAfter());
        }
    }

    /// <summary>
    /// With a quest in progress, the button opens that quest and shows its condition text plus a
    /// count line. With none, the button either explains the fish book reward for the next map or
    /// is disabled when this is the last map.
    /// </summary>
    void SetMainQuest()
    {
        string curMapIdStr = MapInfo.currentMap.m_strID;

        QuestDataAndParam doingQuest = QuestInfo.Instance.GetDoingQuest(curMapIdStr);

        m_textMapName.LocalizedText = Localization.GetMapName(MapInfo.currentMap);

        if (null != doingQuest)
        {
            m_btnMainQuest.gameObject.SetActive(true);

            m_btnMainQuest.methodToInvoke = "OnTapMainQuest";

            int chanelParam = 0;
            int.TryParse(doingQuest.m_param.m_strParam, out chanelParam);

            int targetCount = 0;
            int.TryParse(doingQuest.m_data.m_strPerformParam, out targetCount);

            QuestDataAndParam qp = QuestInfo.Instance.GetDoingQuest(curMapIdStr);
            string[] conditionText = qp.GetConditionText(false);

            string desc = conditionText[0];
            string countDesc = conditionText[1];

            // The hidden dummy text measures the description's width. Over 38 shrinks the quest
            // text to 3.8 and over 35 to 4.0. At 35 or below the size is left as it was: a width
            // of 36 gives 4.0, while 30 keeps whatever size was last set.
            Localization.SetSpriteText(m_textDummySize5, desc);

            if (m_textDummySize5.TotalWidth > 38.0f)
            {
                m_textMainQuest.SetCharacterSize(3.8f);
            }
            else if (m_textDummySize5.TotalWidth > 35.0f)
            {
                m_textMainQuest.SetCharacterSize(4.0f);
            }

            m_textMainCondition.characterSize = 3.0f;

            Localization.SetSpriteText(m_textMainQuest, desc);
            Localization.SetSpriteText(m_textMainCondition, countDesc);
        }
        else
        {
            m_btnMainQuest.gameObject.SetActive(true);

            m_textMainQuest.characterSize = 3.0f;

            if (MapInfo.IsExistNextMap(MapInfo.currentMap.m_strID))
            {
                m_btnMainQuest.controlIsEnabled = true;
                m_textMainQuest.LocalizedText = "#MainQuest_Already_CompleteV2";

                m_btnMainQuest.methodToInvoke = "OnTapFishbookRewardDesc";
            }
            else
            {
                m_btnMainQuest.controlIsEnabled = false;
                m_textMainQuest.LocalizedText = "#MainQuest_Already_Complete";

                m_btnMainQuest.methodToInvoke = string.Empty;
            }

            m_textMainCondition.LocalizedText = string.Empty;
        }
    }

    /// <summary>
    /// These categories are not tied to a particular map, so SetDailyQuest treats them as matching
    /// the current map.
    /// </summary>
    bool CheckDailyQuestMapAll(QuestDataAndParam qp)
    {
        if (qp.m_data.m_strCategory == "gold" ||
            qp.m_data.m_strCategory == "item" ||
            qp.m_data.m_strCategory == "gacha" ||
            qp.m_data.m_strCategory == "friendinvite" ||
            qp.m_data.m_strCategory == "friendvisit")
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reads the first three daily quests, so GetDaily must return at least three. When all three
    /// are complete, the detail button is replaced by the paid refresh button. Otherwise the button
    /// shows completed/total, for example "(2/3)" with two done.
    /// </summary>
    void SetDailyQuest()
    {
        bool bAllComplete = true;

        List<QuestDataAndParam> dailyQuestList = QuestInfo.Instance.GetDaily();
        bool[] bCompleteList = new bool[3];

        int completedCount = 0;


        for (int i = 0; i < 3; i++)
        {
            bCompleteList[i] = dailyQuestList[i].IsComplete;

            if (bCompleteList[i] == false)
            {
                bAllComplete = false;
            }
            else
            {
                completedCount++;
            }
        }

        if (bAllComplete == true)
        {
            m_btnDailyQuest.gameObject.SetActive(false);
            ShowRefreshQuestBtn(true);
        }
        else
        {
            m_btnDailyQuest.gameObject.SetActive(true);
            ShowRefreshQuestBtn(false);

            Color mapDifferentColor = Color.grey;
            Color mapSameColor = Color.white;

            Color[] defaultColorList = new Color[3];

            QuestDataAndParam qp = null;
            for (int i = 0; i < 3; i++)
            {
                qp = dailyQuestList[i];

                // A quest counts as matching here when it targets all maps, names the current map
                // (case-insensitive), or belongs to a map-independent category; it gets white, and
                // any other quest gets grey.
                if (qp.CheckTargetAll(qp.m_data.m_strMap) == true
                    || string.Compare(qp.m_data.m_strMap, MapInfo.currentMap.m_strID, true) == 0
                    || CheckDailyQuestMapAll(qp))
                {
                    defaultColorList[i] = mapSameColor;
                }
                else
                {
                    defaultColorList[i] = mapDifferentColor;
                }
            }

            m_textDailyQuest.LocalizedText = "#ButtonDetail";
            m_textDailyQuestParam.LocalizedText = string.Format("({0}/{1})", completedCount, dailyQuestList.Count);
        }
    }

    /// <summary>
    /// Quest UI exists only in default game mode; elsewhere this returns without touching any quest
    /// widgets.
    /// </summary>
    public void RefreshQuest()
    {
        if (!InGameInfo.IsDefaultMode)
        {
            return;
        }

        SetQuestActiveState();

        SetMainQuest();

        SetDailyQuest();
    }

    PopupDailyResetCamera m_refreshPopup = null;
    /// <summary>
    /// Returns at once whenever a popup reference already exists. The first call builds the popup
    /// with the time left until the daily reset and wires its yes/no handling to
    /// DelegateRefreshQuestCommand.
    /// </summary>
    void ShowRefreshPopup()
    {
        if (m_refreshPopup != null) return;

        TimeSpan span = QuestInfo.Instance.GetRemainTime();
        int hour = span.Hours;
        int minute = span.Minutes;
        int second = span.Seconds;

        string timeDesc = Localization.Get("#DailyQuestRefresh_02", hour, minute, second);
        string seAppeareDesc = Localization.Get("#Min_0025", 1);
        m_refreshPopup = PopupDailyResetCamera.Instantiate();
        m_refreshPopup.m_delegateHide = DelegateRefreshQuestHide;
        m_refreshPopup.m_delegateCommand = DelegateRefreshQuestCommand;
        m_refreshPopup.m_textContents.LocalizedText = timeDesc + "\n\n" + seAppeareDesc;
        m_refreshPopup.m_textTitle.LocalizedText = "#DailyQuestRefreshButton";
        m_refreshPopup.m_buttonYes.LocalizedText = "#DailyQuestRefreshButton";
        m_refreshPopup.m_textReward_notchange.LocalizedText = "#Reward";
        m_refreshPopup.Show();
    }

    void DelegateRefreshQuestHide(PopupDailyResetCamera popup)
    {

    }

    /// <summary>
    /// Yes sends a cash purchase for the reset item matching the player's level, with price 1 and
    /// action REFRESH_DAILYQUEST. The result arrives in Delegate_ResBuyCashItem. No just hides the
    /// popup.
    /// </summary>
    void DelegateRefreshQuestCommand(PopupDailyResetCamera popup, bool yes)
    {
        if (yes)
        {
            DailyQuestResetData data = GameData.GetDailyQuestResetData(UserInfo.Data.m_iLevel);
            FishingReqBuyCashItem protocol = new FishingReqBuyCashItem();
            protocol.m_strItemID = data.m_strID;
            protocol.m_iCashPrice = 1;
            protocol.m_strAction = "REFRESH_DAILYQUEST";
            PhpManager.Instance.SendRequestBuyCashItem(popup != null ? popup.m_textTitle.Text : null, null, delegate () { }, protocol, Delegate_ResBuyCashItem);
        }
        else
        {
            popup.Hide();
        }
    }

    void ShowPopup(string msg)
    {
        PopupCamera popup = PopupCamera.Instantiate();
        popup.m_delegateHide = DelegatePopupHide;
        popup.m_delegateCommand = DelegatePopupNothing;
        Localization.SetSpriteText(popup.m_textContents, msg);
        Localization.SetSpriteText(popup.m_buttonYes, "#QuestDone_OK");
        popup.Show();
    }

    void DelegatePopupNothing(PopupCamera popup, bool yes)
    {
        popup.Hide();
    }

    /// <summary>
    /// Return code -2 (shown code treats it as not enough cash) offers a popup that leads to the
    /// cash shop. Any other failure shows the generic protocol error. On success the daily list is
    /// rebuilt through the refresh flag and RefreshQuest, and the refresh popup is hidden.
    /// </summary>
    void Delegate_ResBuyCashItem(FishingResBuyCashItem res)
    {
        if (res.IsReturnFail)
        {
            if (res.IsReturn(-2))
            {
                if (D.L) Debug.LogWarning("ReturnCode_Fail_NotEnoughCash");

                PopupCamera popup = PopupCamera.Instantiate();
                popup.m_delegateHide = DelegatePopupGetMoreCashHide;
                popup.m_delegateCommand = DelegatePopupGetMoreCash;
                Localization.SetSpriteText(popup.m_textContents, "#BuyWaitFail_NotEnoughCash");
                Localization.SetSpriteText(popup.m_buttonYes, "#ButtonGetMoreCash");
                popup.Show();
            }
            else
            {
                PopupCamera.ShowProtocolErrorMsg(res);
            }
        }
        else
        {
            if (D.L) Debug.Log("Refresh quest");
            QuestInfo.m_bRefreshDaily = true;
            RefreshQuest();
            if (m_refreshPopup != null)
            {
                m_refreshPopup.Hide();
            }
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonSell);
        }
    }

    void DelegatePopupHide(PopupCamera popup)
    {
    }

    void DelegatePopupCashClose()
    {

    }

    void DelegatePopupGetMoreCashHide(PopupCamera popup)
    {

    }

    /// <summary>
    /// The popup is hidden before the shop opens, so the shop does not appear on top of it.
    /// </summary>
    void DelegatePopupGetMoreCash(PopupCamera popup, bool yes)
    {
        popup.Hide();

        if (yes)
        {
            GameData.PoupShowInAppCashShop(this.DelegatePopupCashClose);
        }
    }

    #region 업적정보

    /// <summary>
    /// 새로운 업적이 생긴
    /// </summary>
    void DivisionNewEventHandler(object sender, DivisionNewEventArgs arg)
    {
        // For an Add event, the Start flag forces the division into the running state, but the
        // board is redrawn only while the division tab (index 1) is selected. The Finish flag
        // redraws it regardless. Every event, Add or not, ends by recomputing the new-mark.
        if (arg.m_eCmd == DivisionNewEventArgs.CMD.Add)
        {
            if (UserInfo.Division.CheckNew(DivisionNewType.Start))
            {
                UserInfo.Division.ForceChangeState(UserDivisionInfo.STATE_RUNNING);
                if (m_tabBtnCtrl.SelectedIndex == 1)
                {
                    UpdateDivisionUI();
                }
            }
            else if (UserInfo.Division.CheckNew(DivisionNewType.Finish))
            {
                // 업적 진행해야함
                UpdateDivisionUI();
            }
        }

        UpdateDivisionNewMark();
    }

    public void UpdateDivisionUI()
    {
        if (m_scriptDivision != null)
        {
            m_scriptDivision.UpdateUI();
        }
        UpdateDivisionNewMark();
    }

    /// <summary>
    /// The new-mark is created on first call and attached to tab 1 at a fixed offset; afterwards
    /// only its visibility follows IsExistInGameNew.
    /// </summary>
    private void UpdateDivisionNewMark()
    {
        if (m_objDivisionNew == null)
        {
            m_objDivisionNew = UnityUtil.LoadNewMark(null, Vector3.zero);
            m_tabBtnCtrl.AddObject(1, m_objDivisionNew, new Vector3(-3.0f, -10.0f, 1.0f));
        }
        GameObjectUtil.SmartActive(m_objDivisionNew, UserInfo.Division.NewEventManager.IsExistInGameNew);
    }
    #endregion

    /// <summary>
    /// Consumes MissionInfo.m_bUpdateUI: the mission state is redrawn once per raised flag and the
    /// flag cleared.
    /// </summary>
    public void Refresh()
    {
        if (MissionInfo.m_bUpdateUI)
        {
            UpdateMissionStateUI();
            MissionInfo.m_bUpdateUI = false;
        }
    }


    /// <summary>
    /// While the mission is unfinished, the last caught fish index 0..2 plays its panel effect and
    /// the light sound. Any other index plays nothing. A completed mission hides all three panels.
    /// Shaders are always reapplied, and on time-over the mission popup follows after a short
    /// delay.
    /// </summary>
    void UpdateMissionStateUI()
    {
        int gotIdx = MissionInfo.GetLastGotFishIdx();

        bool bPlayed = true;

        if (MissionInfo.CheckMissionComplete() == false)
        {
            switch (gotIdx)
            {
                case 0:
                    m_panelGotEffect1.gameObject.SetActive(true);
                    m_panelGotEffect1.BringIn();
                    break;
                case 1:
                    m_panelGotEffect2.gameObject.SetActive(true);
                    m_panelGotEffect2.BringIn();
                    break;
                case 2:
                    m_panelGotEffect3.gameObject.SetActive(true);
                    m_panelGotEffect3.BringIn();
                    break;
                default:
                    bPlayed = false;
                    break;
            }

            if (bPlayed)
            {
                InGameProcIns.PlayEffectSound(INGAME_EFFECT_SOUND.LightEffect);
            }
        }
        else
        {
            m_panelGotEffect1.gameObject.SetActive(false);
            m_panelGotEffect2.gameObject.SetActive(false);
            m_panelGotEffect3.gameObject.SetActive(false);
        }

        SetMissionShader();

        if (MissionInfo.CheckTimeOver())
        {
            StartCoroutine(MissionCompleteAfter());
            // 미션 완료.
        }
    }

    /// <summary>
    /// Input stays locked for 0.2 seconds before the mission popup opens, then is unlocked just
    /// before ShowMissionPopup runs.
    /// </summary>
    IEnumerator MissionCompleteAfter()
    {
        UIManager.SafeLockInput();

        yield return new WaitForSeconds(0.2f);

        UIManager.SafeUnlockInput();

        ShowMissionPopup();
    }

    #region button cover
    private void DelegateButtonMainQuest(ref POINTER_INFO ptr)
    {
        UnityUtil.ChangeButtonCover(ptr.evt, m_objMainQuestCover);
    }

    private void DelegateButtonDailyQuest(ref POINTER_INFO ptr)
    {
        UnityUtil.ChangeButtonCover(ptr.evt, m_objDailyQuestCover);
    }

    private void DelegateButtonMissionLock(ref POINTER_INFO ptr)
    {
        UnityUtil.ChangeButtonCover(ptr.evt, m_objMissionLockCover);
    }

    private void DelegateButtonMissionUnlock(ref POINTER_INFO ptr)
    {
        UnityUtil.ChangeButtonCover(ptr.evt, m_objMissionUnlockCover);
    }
    #endregion
}
