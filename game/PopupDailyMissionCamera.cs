/*
 * Runs the daily mission event popup: Instantiate loads the prefab only when DailyMissionEventInfo
 * holds data, and Init copies that data and builds the NPC, one reward slot per event entry and
 * the progress display. Show then pushes the popup onto the popup and top-bar stacks and fades it
 * in. While it is open, Update counts down the refresh time and forces a hide once the time runs
 * out. OK either closes the popup or sends pending reward requests one at a time: each reply
 * stamps its slot, drops the first pending entry, then sends the next one or hides. The class also
 * serves as a top bar that animates its gold, cash and energy counters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class PopupDailyMissionCamera : MonoBehaviour, ITopbar, IPopupCamera
{
    public delegate void DelegateHideAfter();
    public delegate void DelegateRequestRewardAfter(int iSuccessNo, bool bNewMail);

    private enum EventUIState
    {
        None = 0,
        Reward = 1,
    }

    public SpriteRoot   m_imgBlack = null;
    public SpriteRoot   m_imgProgressBar = null;

    public UIPanel      m_panel = null;
    public SpriteText   m_textTitle = null;
    public SpriteText   m_textEventMsg = null;
    public SpriteText   m_textMissionTitle = null;
    public SpriteText   m_textMissionDesc = null;
    public SpriteText   m_textRemainDay = null;
    public SpriteText   m_textRefresh = null;
    public SpriteText[] m_arrTextProgress = null;

    public SpriteText   m_textEnergy = null;
    public SpriteText   m_textGold = null;
    public SpriteText   m_textCash = null;
    public Transform    m_tmEnergy = null;
    public Transform    m_tmGold   = null;
    public Transform    m_tmCash   = null;

    public UIScrollList m_sclRefreshText = null;

    public UIButton     m_button            = null;
    public UIButton     m_btnToolTip        = null;
    public UIButton     m_btnGoMission      = null;
    public GameObject   m_objCompleteImg    = null;
    
    public Transform    m_tmNpcPos = null;
    public Transform[]  m_arrRewardPos = null;
    public ParticleSystem[] m_particles = null;

    /// <summary>
    /// Set by SetProgressUI from whether DailyMissionEventInfo has pending reward requests. It
    /// picks the OK button label, the opening sound and particles, and what OnYes does.
    /// </summary>
    private EventUIState m_eEventUIState = EventUIState.None;

    private GameObject   m_objRewardArrow = null;

    private TimeAnimation m_aniBlack = null;
    /// <summary>
    /// Reward slot widgets in event-entry order, so slot i belongs to success number i + 1.
    /// DelegateReqRewardAfter relies on this when it indexes by iSuccessNO - 1.
    /// </summary>
    private List<PopupDailyMissionItem> m_listRewardUI = new List<PopupDailyMissionItem>();
    
    /// <summary>
    /// m_resData and m_data are copied from DailyMissionEventInfo in Init. Most methods below index
    /// m_data.m_listEventInfo with m_resData.m_iSuccessCnt - 1, so that count must be at least 1.
    /// </summary>
    private FishingResDailyMission m_resData = null;
    private DailyMissionEventData m_data = null;

    public DelegateHideAfter m_delHideAfter = null;
    
    /// <summary>
    /// Makes sure the expiry path in Update starts Hide only once, not on every later frame.
    /// </summary>
    private bool m_bForceHide = false;
    private GameObject m_objNPC = null;

    public Camera GetCamera()
    {
        return GetComponent<Camera>();
    }

    /// <summary>
    /// Back/escape behaves exactly like pressing the main button, so it also claims pending rewards
    /// rather than just closing.
    /// </summary>
    public void OnEscape() { if (D.L) Debug.Log("OnEscape"); OnYes(); }

    void Awake()
    {
        m_button.Transitions = UnityUtil.DefaultButtonAnimation();
    }

    // Use this for initialization
    void Start() 
    {
        // 배경 어둡게
        m_aniBlack = new TimeAnimation(0.5f, (float v, TimeAnimation.Ani ani)
            => {
            // The overlay alpha follows v scaled by 0.5, so a fully shown background is at most
            // half opaque.
            m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

            if (ani == TimeAnimation.Ani.BeginShow)
            {
                // It is stretched to 1.1 times full size before it appears, so it leaves no
                // visible edge.
                UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
                m_imgBlack.gameObject.SetActive(true);
            }
            // 다 숨겨진다음에 꺼줘야 제대로 동작함.
            else if (ani == TimeAnimation.Ani.EndHide)
            {
                m_imgBlack.gameObject.SetActive(false);
            }
        });
        
        // The popup starts with the overlay already hidden. The fade only runs when ShowAfter
        // calls Show(true).
        m_aniBlack.HideJust();

        foreach (var particle in m_particles)
        {
            // Particles stay silent until ShowAfter plays the reward fireworks.
            particle.loop = false;
            particle.Stop();
        }

    }

    // Update is called once per frame
    void Update() 
    {
        m_aniBlack.Update();

        // The remaining-day label is cleared on every frame. Only the refresh countdown text is
        // shown.
        m_textRemainDay.LocalizedText = string.Empty;

        var remain = DailyMissionEventInfo.Instance.GetRemainTime();

        // When the event time has run out, the popup closes after 0.1 s. m_bForceHide keeps later
        // frames from starting further hides.
        if (remain.TotalSeconds < 0 && !m_bForceHide)
        {
            m_bForceHide = true;
            Hide(0.1f);
        }
        else
        {
            // Only the hour, minute and seconds components are shown, each padded to two digits.
            // For example, 3725 seconds remaining gives 01:02:05.
            int hour = remain.Hours;
            int min = remain.Minutes;
            int sec = remain.Seconds;
            string strRemain = string.Format("{0:00}:{1:00}:{2:00}", hour, min, sec);

            m_textRefresh.LocalizedText = Localization.Get("#DailyMissionRefreshTime", strRemain);
            // The scroll list camera is refreshed so the rewritten text is redrawn.
            m_sclRefreshText.UpdateCamera();
        }
    }
    
    public void Init()
    {
        m_resData = DailyMissionEventInfo.Instance.m_lastRes;
        m_data = DailyMissionEventInfo.Instance.m_data;

        // If either piece of event data is missing, the popup stays empty: nothing is built and
        // the top-bar values are not filled.
        if (m_resData == null || m_data == null)
            return;

        m_textTitle.LocalizedText = "#DailyMissionEventTitle";
        m_textMissionTitle.LocalizedText = "#DailyMissionTitle";

        // The order matters. LoadRewardUI needs both data copies, and SetUI sets m_eEventUIState,
        // which ShowAfter reads later. Init should therefore run before Show.
        LoadMissionNPC();
        LoadRewardUI();
        SetUI();
        
        SetShow();
    }

    void SetMissionDesc(bool bComplete)
    {
        // Describes the current mission, which is the entry at the success count minus one.
        var eventInfo = m_data.m_listEventInfo[m_resData.m_iSuccessCnt - 1];
        int eventType = eventInfo.m_iType;

        string strKeyword = string.Format("#DailyMissionType_{0:00}", eventType);
        string missionTitle = Localization.Get(strKeyword);

        // A value of "0" means the parameter is absent. Two parameters fill two placeholders, only
        // m_strValue1 fills one, and otherwise the plain text is used. For example, value1 "5"
        // with value2 "0" gives Localization.Get(key, "5").
        if (eventInfo.m_strValue1.CompareTo("0") != 0
            && eventInfo.m_strValue2.CompareTo("0") != 0)
        {
            missionTitle = Localization.Get(strKeyword, eventInfo.m_strValue1, eventInfo.m_strValue2);
        }
        else if (eventInfo.m_strValue1.CompareTo("0") != 0)
        {
            missionTitle = Localization.Get(strKeyword, eventInfo.m_strValue1);
        }

        // Battle and skill-practice missions get a shortcut button while they are incomplete.
        // Every other type shows only the description text.
        if (eventType == (int)EVENT_MISSION_TYPE.BATTLE_WIN
            || eventType == (int)EVENT_MISSION_TYPE.BATTLE_WIN_WITH_LEVEL)
        {
            SetGoMissionBtn(missionTitle, "OnGoBattle", !bComplete);
        }
        else if (eventType == (int)EVENT_MISSION_TYPE.SKILL_PRACTICE
            || eventType == (int)EVENT_MISSION_TYPE.SKILL_PRACTICE_WITH_LV)
        {
            SetGoMissionBtn(missionTitle, "OnGoSkillPractice", !bComplete);
        }
        else
        {
            m_textMissionDesc.gameObject.SetActive(true);
            m_btnGoMission.gameObject.SetActive(false);
            m_textMissionDesc.LocalizedText = missionTitle;
        }
    }

    /// <summary>
    /// When active, the mission name becomes the button label, wrapped to at most two lines at
    /// width 64. The button then calls the named method (OnGoBattle or OnGoSkillPractice) on this
    /// component when pressed. When inactive, the name goes to the plain description label.
    /// </summary>
    void SetGoMissionBtn(string strMissionName, string strMethod, bool bActive)
    {
        m_btnGoMission.gameObject.SetActive(bActive);
        m_btnGoMission.controlIsEnabled = true;

        if (bActive)
        {
            m_textMissionDesc.LocalizedText = string.Empty;
            m_btnGoMission.spriteText.maxWidth = 64.0f;
            m_btnGoMission.spriteText.lineSpacing = 1.0f;
            m_btnGoMission.LocalizedText = strMissionName;
            m_btnGoMission.spriteText.ResizeByLineCount(2);
            m_btnGoMission.scriptWithMethodToInvoke = this;
            m_btnGoMission.methodToInvoke = strMethod;
        }
        else
        {
            m_textMissionDesc.LocalizedText = strMissionName;
        }
    }
    
    void SetProgressUI()
    {
        if (m_data == null || m_resData == null)
            return;

        float fPercent = 0.0f;
        
        int nProgress = DailyMissionEventInfo.Instance.m_iTodayProgress;
        int nTargetCnt = 0;
        // The target count is the current entry's first value. If it does not parse, nTargetCnt
        // stays 0, so any non-negative progress counts as complete.
        int.TryParse(m_data.m_listEventInfo[m_resData.m_iSuccessCnt - 1].m_strValue1, out nTargetCnt);
        
        // The complete image is hidden first and only shown again on the complete branch, so a
        // second call never leaves it visible by mistake.
        UnityUtil.SetLayerRecursively(m_objCompleteImg, UnityLayer.Hide);

        if (nProgress >= nTargetCnt)
        {
            fPercent = 1.0f;
            UnityUtil.SetLayerRecursively(m_objCompleteImg, UnityLayer.Show_NoInput);

            // The completion message key ends in the success count, so success 2 uses
            // #DailyMissionEventComplete2.
            string strKeyword = string.Format("#DailyMissionEventComplete{0}", m_resData.m_iSuccessCnt);
            m_textEventMsg.LocalizedText = strKeyword;

            m_btnGoMission.controlIsEnabled = false;
            SetMissionDesc(true);
        }
        else
        {
            // For example, progress 3 of a target of 5 gives 0.6, which shows as "60%" and scales
            // the bar to 60%.
            fPercent = (float)nProgress / nTargetCnt;
            fPercent = Mathf.Min(fPercent, 1f);
            m_textEventMsg.LocalizedText = "#DailyMissionEventMsg";

            m_btnGoMission.controlIsEnabled = true;
            SetMissionDesc(false);
        }

        // The reward state comes from the pending request list, not from the progress. A finished
        // mission with no pending request still shows OK.
        if (DailyMissionEventInfo.Instance.m_listRewardReqInfo.Count > 0)
        {
            m_eEventUIState = EventUIState.Reward;
        }
        else
        {
            m_eEventUIState = EventUIState.None;
        }
        
        string strPercent = string.Format("{0:0}%", fPercent * 100.0f);

        foreach (var textProgress in m_arrTextProgress)
        {
            textProgress.Text = strPercent;
        }

        UnityUtil.SetResize2x2(m_imgProgressBar, fPercent);
    }
    
    void SetUI()
    {
        SetProgressUI();

        if (m_eEventUIState == EventUIState.Reward)
        {
            m_button.LocalizedText = "#QuestGetReward";

            // Any earlier arrow is destroyed first, so calling SetUI again does not stack arrows.
            if (m_objRewardArrow != null)
                Destroy(m_objRewardArrow);

            // The arrow is parented to the button and offset by half the button width along its x
            // axis, rotated -90 degrees about z.
            m_objRewardArrow = UnityUtil.LoadArrow(m_button.transform
                , new Vector3(m_button.width * 0.5f, 0.0f, -0.1f), Quaternion.Euler(0.0f, 0.0f, -90.0f));
        }
        else
        {
            m_button.LocalizedText = "#ButtonOK";
        }
    }

    public void Show(DelegateHideAfter delegateHideAfter)
    {   
        // The stored callback runs at the end of HideAfter, after the popup has been destroyed and
        // popped.
        m_delHideAfter = delegateHideAfter;
        m_button.scriptWithMethodToInvoke = this;
        m_btnToolTip.scriptWithMethodToInvoke = this;

        StartCoroutine(ShowAfter());
    }
    
    IEnumerator ShowAfter()
    {
        // Registering with PopupCameraManager and the top-bar stack lets the top-bar animations
        // target this popup. HideAfter and the Go buttons undo both.
        PopupCameraManager.Push(this, GetType().ToString());
        GParticleCamera.PushTopbar(this);
            
        if (m_eEventUIState == EventUIState.Reward)
        {
            SoundManager.Instance.PlayUISound(UI_SOUND.LandingRewardGood);
        }
        else
        {
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
        }

        // Waiting one frame gives Start time to create m_aniBlack when Show is called straight
        // after instantiation.
        yield return null;
        
        // 배경 어둡게
        m_aniBlack.Show(true);

        // The panel slides in when the fade is halfway through (0.25 s with a 0.5 s fade).
        yield return new WaitForSeconds(m_aniBlack.Max * 0.5f);
        
        // show panel
        m_panel.BringIn();

        if (m_eEventUIState == EventUIState.Reward)
        {
            UnityUtil.Shuffle(m_particles);

            yield return new WaitForSeconds(0.3f);
            
            // Fireworks wait until any loading screen has closed, so they are not played behind
            // it.
            while (LoadingCamera.IsShow)
                yield return null;

            // Each particle starts looping, 0.4 to 0.7 s apart in shuffled order. Once all have
            // started, looping is turned off so each one finishes its current cycle and stops.
            foreach (var particle in m_particles)
            {
                particle.loop = true;
                particle.Play();

                SoundManager.Instance.PlayUISound(UI_SOUND.Firework);

                yield return new WaitForSeconds(Random.Range(0.4f, 0.7f));
            }

            foreach (var particle in m_particles)
            {
                particle.loop = false;
            }

        }
    }

    void LoadMissionNPC()
    {
        // The NPC is created only once per popup and reused on later calls. It is parented to
        // m_tmNpcPos with zero offset, unit scale and turned 180 degrees about y.
        if (m_objNPC == null)
        {
            Object objRes = Resources.Load("UI/Common/feb_npc");

            if (objRes == null && D.L) Debug.LogError("o null");

            m_objNPC = Instantiate(objRes) as GameObject;

            Transform tmNpc = m_objNPC.transform;
            tmNpc.parent = m_tmNpcPos;
            tmNpc.localScale = Vector3.one;
            tmNpc.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
            tmNpc.localPosition = Vector3.zero;
        }

        var npcIamge = m_objNPC.GetComponent<NpcImage>();
        npcIamge.Init(NPC_Type.Small, NPC_ID.NPC04);
    }

    void LoadRewardUI()
    {
        // Old slots are destroyed before the list is rebuilt, so repeat calls do not duplicate
        // them.
        foreach (var item in m_listRewardUI)
            Destroy(item.gameObject);
        m_listRewardUI.Clear();

        if (m_data == null)
        {
            if (D.L) Debug.LogError("m_data == null");
            return;
        }

        PopupDailyMissionItem script = null;
        Object res = Resources.Load("UI/PopupPanel/PopupDailyMissionItem");

        GameObject obj = null;

        for (int i = 0; i < m_data.m_listEventInfo.Count; i++)
        {
            obj = Instantiate(res) as GameObject;
            // m_arrRewardPos needs at least as many anchors as there are event entries.
            obj.transform.parent = m_arrRewardPos[i];
            obj.transform.localPosition = Vector3.zero;

            script = obj.GetComponent<PopupDailyMissionItem>();
            string itemID = m_data.m_listEventInfo[i].m_strItemID;
            int nCnt = m_data.m_listEventInfo[i].m_iItemCnt;

            bool bCompleteStamp = false;
            // Slots past the current success show no stamp. Earlier slots map back to calendar
            // days counting from the event day. For example, with event day 5 and success count 3,
            // slots 0, 1 and 2 read the reward state of days 3, 4 and 5, clamped to at least day
            // 1.
            if (i > m_resData.m_iSuccessCnt - 1)
            {
                bCompleteStamp = false;
            }
            else if (i == m_resData.m_iEventDay - 1)
            {
                bCompleteStamp = DailyMissionEventInfo.Instance.GetRewardState(m_resData.m_iEventDay);
            }
            else
            {
                int iday = m_resData.m_iEventDay + i - (m_resData.m_iSuccessCnt - 1);
                iday = Mathf.Max(1, iday);
                bCompleteStamp = DailyMissionEventInfo.Instance.GetRewardState(iday);
            }
            script.Init(i, itemID, nCnt, bCompleteStamp);
            m_listRewardUI.Add(script);
        }
    }

    void RequestReward(DelegateRequestRewardAfter delegateReqRewardAfter)
    {
        // Input stays locked and the loading indicator stays up until the server replies.
        PluginManager.Instance.ShowLoading();
        UIManager.SafeLockInput();

        FishingReqDailyMissionReward2 req = new FishingReqDailyMissionReward2();
        // Only the first pending request is sent. DelegateReqRewardAfter removes it after the
        // stamp, and StampAfter sends the next one.
        req.m_iEventDay = DailyMissionEventInfo.Instance.m_listRewardReqInfo[0].iDay;
        req.m_iSuccessCnt = DailyMissionEventInfo.Instance.m_listRewardReqInfo[0].iSuccessCnt;

        PhpManager.Instance.SendRequest(req, (FishingResDailyMissionReward2 res) =>
            {
                PluginManager.Instance.HideLoading();
                UIManager.SafeUnlockInput();

                // On failure the error is shown and the callback is skipped, so the pending list
                // stays as it was and the popup stays open.
                if (res.IsReturnFail)
                {
                    PopupCamera.ShowProtocolErrorMsg(res);
                    return;
                }
                
                delegateReqRewardAfter(res.m_iSuccessCnt, res.m_bNewMail);
            }
        );
    }

    void DelegateReqRewardAfter(int iSuccessNO, bool bNewMail)
    {
        UIManager.SafeLockInput();
        // The stamp plays on the slot for the success number the server returned. Input is locked
        // until the stamp finishes.
        m_listRewardUI[iSuccessNO - 1].PlayCompleteStamp((int idx) =>
            {
                UIManager.SafeUnlockInput();
                // The entry is removed only after the stamp, so StampAfter's count check sees how
                // many requests are still outstanding.
                DailyMissionEventInfo.Instance.m_listRewardReqInfo.RemoveAt(0);

                StartCoroutine(StampAfter(bNewMail));
            }
        );
    }

    IEnumerator StampAfter(bool bNewMail)
    {
        UIManager.SafeLockInput();

        yield return new WaitForSeconds(0.3f);
        UIManager.SafeUnlockInput();

        float fHideDelay = 2.0f;
        PopupCamera popup = null;

        // A new-mail notice opens its own popup and makes the final hide immediate. Without mail,
        // the popup lingers for 2 s so the stamp stays visible.
        if (bNewMail)
        {
            fHideDelay = 0.0f;

            string strNewMailKeyword = string.Empty;

            strNewMailKeyword = "#Error_NewMail_DailyMissionEvent";

            popup = PopupCamera.InstantiateSendItemByMailKeyword(strNewMailKeyword);
        }

        // A destroyed Unity object compares equal to null, so this waits until the mail popup has
        // closed.
        while (popup != null)
            yield return null;

        // Requests chain here until the list is empty, and only then does the popup hide.
        if (DailyMissionEventInfo.Instance.m_listRewardReqInfo.Count > 0)
        {
            RequestReward(DelegateReqRewardAfter);
        }
        else
        {
            Hide(fHideDelay);
        }
    }

    void OnToolTipPress()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        GParticleCamera.ShowToolTip("#DailyMissionEventToolTip", m_btnToolTip.transform, TextAnchor.MiddleRight);
    }

    void OnGoBattle()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // The popup is taken off both stacks before the loading screen and scene change. It is not
        // destroyed here.
        GParticleCamera.PopTopbar(this);
        PopupCameraManager.Pop(this);
        LoadingCamera.BringIn(false);
        
        // The current scene name is stored with BattleInfo before the battle scene loads.
        BattleInfo.SetEscapeScene(UnityScene.CurrentSceneName);
        
        UnityScene.GoBattle();
    }

    void OnGoSkillPractice()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        GParticleCamera.PopTopbar(this);
        PopupCameraManager.Pop(this);
        LoadingCamera.BringIn(false);

        UnityScene.GoSkillPractice(); 
    }

    void OnYes()
    {
        // 보상이 있음.
        if (m_eEventUIState == EventUIState.Reward)
        {
            // The arrow is removed as soon as the claim starts. SetUI is not called again, so it
            // does not come back.
            if (m_objRewardArrow != null)
                Destroy(m_objRewardArrow);

            RequestReward(DelegateReqRewardAfter);
        }
        // 바로 종료.
        else
        {   
            Hide(0);
        }
    }

    private void Hide(float fDelay)
    {
        StartCoroutine(HideAfter(fDelay));
    }

    IEnumerator HideAfter(float fDelay)
    {
        // Input stays locked for the whole close sequence. Particles stop at once, even while a
        // delay is still running.
        UIManager.SafeLockInput();

        foreach (var particle in m_particles)
        {
            particle.loop = false;
            particle.Stop();
        }
        
        yield return new WaitForSeconds(fDelay);
        
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
        m_panel.Dismiss();
        m_aniBlack.Show(false);
        yield return new WaitForSeconds(0.3f);

        UIManager.SafeUnlockInput();
        // Destroy takes effect at the end of the frame, so the pops and the callback below still
        // run.
        Destroy(gameObject);
        GParticleCamera.PopTopbar(this);
        PopupCameraManager.Pop(this);

        if (m_delHideAfter != null)
            m_delHideAfter();
    }

    /// <summary>
    /// Returns null when DailyMissionEventInfo has no data, when the prefab fails to load, or when
    /// the prefab lacks this component. The caller is expected to call Init and then Show on the
    /// result.
    /// </summary>
    public static PopupDailyMissionCamera Instantiate()
    {
        // 씬을 넘어가면서 받은 데이터가 없으면 생성하지 않는다.
        if (DailyMissionEventInfo.Instance.m_data == null)
            return null;

        Object objRes = Resources.Load("UI/PopupPanel/PopupDailyMissionCamera");

        if (null == objRes)
        {
            if (D.L) Debug.LogError("Resources.Load(PopupDailyMissionCamera) fail");
            return null;
        }

        GameObject objPopForInstantiate = Instantiate(objRes) as GameObject;
        PopupDailyMissionCamera pickupEventCamera = objPopForInstantiate.GetComponent<PopupDailyMissionCamera>();

        if (null == pickupEventCamera)
        {
            if (D.L) Debug.LogError("Resources.Load(PopupDailyMissionCamera) -> GetComponent<PopupDailyMissionCamera>() fail");
            if (objPopForInstantiate != null)
                Destroy(objPopForInstantiate);
            return null;
        }

        return pickupEventCamera;
    }

    public Component GetComponent()
    {
        return this;
    }

    public Vector3 GetGoldScreenPos()
    {
        // The gold, cash and energy anchors are converted to screen points through this popup's
        // own camera.
        return GetCamera().WorldToScreenPoint(m_tmGold.position);
    }
    public Vector3 GetCashScreenPos()
    {
        return GetCamera().WorldToScreenPoint(m_tmCash.position);
    }
    public Vector3 GetXpScreenPos()
    {
        return GParticleCamera.GetFirstXpScreenPos(GetComponent());
    }
    public Vector3 GetEnergyScreenPos()
    {
        return GetCamera().WorldToScreenPoint(m_tmEnergy.position);
    }

    public void SetGold()
    {
        // The counters are read back from the displayed text, so they count up from what the
        // player currently sees. The text is parsed with the current culture's group separators.
        string strGold = m_textGold.Text.Replace(",", string.Empty);
        int iGold = int.Parse(strGold, NumberStyles.Number, CultureInfo.CurrentCulture);
        // Counts from the displayed value up to UserInfo's current gold.
        StartCoroutine(SetGoldAfter(iGold, UserInfo.Data.m_iGold));
    }
    public void SetShow()
    {
        // The "n0" format groups digits with no decimals. SetGold and SetCash strip commas before
        // parsing that text back.
        m_textGold.Text = string.Format("{0:n0}", UserInfo.Data.m_iGold);
        m_textCash.Text = string.Format("{0:n0}", UserInfo.Data.m_iCash);
        m_textEnergy.Text = string.Format("{0}/{1}", UserInfo.Data.m_iEnergy, UserInfo.FullEnergy);

        Localization.ResizeToSinglelineText(m_textGold, m_textGold.Text);
        Localization.ResizeToSinglelineText(m_textCash, m_textCash.Text);
        Localization.ResizeToSinglelineText(m_textEnergy, m_textEnergy.Text);
    }
    public void SetCash()
    {
        string strCash = m_textCash.Text.Replace(",", string.Empty);
        int iCash = int.Parse(strCash, NumberStyles.Number, CultureInfo.CurrentCulture);
        StartCoroutine(SetCashAfter(iCash, UserInfo.Data.m_iCash));
    }
    public void SetExp()
    {
    }
    public void SetEnergy()
    {
        // Energy text has the form "current/full", and only the current part is parsed as the
        // starting value.
        string[] split = m_textEnergy.Text.Split('/');
        int iEnergy = int.Parse(split[0]);
        StartCoroutine(SetEnergyAfter(iEnergy, UserInfo.Data.m_iEnergy));
    }

    IEnumerator SetEnergyAfter(int start, int end)
    {
        var text = m_textEnergy;
        // Real time is used, so the count-up takes one second whatever Time.timeScale is. The
        // do-while draws at least one frame.
        float last = Time.realtimeSinceStartup;
        float life = 1.0f;
        float delta;

        do
        {
            delta = Time.realtimeSinceStartup - last;
            float r = delta / life;
            int nCur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ExponentialOut, r, 1f, start, end);

            text.Text = string.Format("{0}/{1}", nCur, UserInfo.FullEnergy);

            yield return null;
        }
        while (delta < life);

        // Once the second has passed, the exact end value is written. This replaces the last
        // interpolated value, which was truncated to an int.
        text.Text = string.Format("{0}/{1}", end, UserInfo.FullEnergy);
        m_textEnergy.ResizeByLineCount(1);
    }

    IEnumerator SetGoldAfter(int start, int end)
    {
        var text = m_textGold;
        float last = Time.realtimeSinceStartup;
        float life = 1.0f;
        float delta;

        do
        {
            delta = Time.realtimeSinceStartup - last;
            float r = delta / life;
            // Gold uses InterpolationD where energy and cash use Interpolation. Otherwise the
            // count-up works the same way.
            int nCur = (int)UnityUtil.InterpolationD(EZAnimation.EASING_TYPE.ExponentialOut, r, 1f, start, end);

            text.Text = string.Format("{0:n0}", nCur);

            yield return null;
        }
        while (delta < life);

        text.Text = string.Format("{0:n0}", end);

        m_textGold.ResizeByLineCount(1);
    }

    IEnumerator SetCashAfter(int start, int end)
    {
        var text = m_textCash;
        float last = Time.realtimeSinceStartup;
        float life = 1.0f;
        float delta;

        do
        {
            delta = Time.realtimeSinceStartup - last;
            float r = delta / life;
            // Same one-second real-time count-up as gold, applied to the cash label.
            int nCur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ExponentialOut, r, 1f, start, end);

            text.Text = string.Format("{0:n0}", nCur);

            yield return null;
        }
        while (delta < life);

        text.Text = string.Format("{0:n0}", end);

        m_textCash.ResizeByLineCount(1);
    }

    public void UpdateCurLebi()
    {
    }

    public Vector3 GetGuildGoldPos() { return Vector3.zero; }
    public Vector3 GetGuildPointPos() { return Vector3.zero; }
    public void SetGuildGold() { }
    public void SetGuildPoint() { }
}
