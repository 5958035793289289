/*
 * Builds and runs the division popup, which is loaded from a Resources prefab. It shows either a
 * ready panel (apply buttons, an auto-apply check box and the next start time) or a running panel
 * (a rank list), chosen from UserInfo.Division.m_iStateForUI. Callers use Instantiate, then Init,
 * then Show or ShowNow. Init creates the timer and the black-fade animation that the later show,
 * update and hide steps use. When the TimerUI countdown runs out, UpdateTimer advances the
 * division state and UpdateUI rebuilds the panels, texts and New marks, while hiding pops the
 * camera, fades out, fires the hide and close delegates and destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

///<summary>
///  디비전 팝업.
///</summary>
public class PopupDivisionCamera : MonoBehaviour, IPopupCamera
{
    //-------------------------------------------------
    private const float KEEP_WIDTH_SPACE = 20f;
    /// <summary>
    /// Layer given to the black overlay when it starts showing, and to the auto-apply check image
    /// when auto-apply is on.
    /// </summary>
    private const int LAYER_POPUP_UI = 13;
    /// <summary>
    /// Layer given to the black overlay once it has finished hiding, and to the check image when
    /// auto-apply is off.
    /// </summary>
    private const int LAYER_HIDE = 14;

    //-------------------------------------------------
    public Camera m_cameraPopup;
    /// <summary>
    /// Full-screen dim overlay, faded by m_aniBlack through DelegateAniBlack.
    /// </summary>
    public SpriteBase m_imgBlack;
    public UIPanel m_uiPanel;

    [Header("Top UI")]
    public SpriteBase m_bgTop;
    public SpriteText m_textName;

    [Header("Center UI")]
    public SpriteBase m_bgCenter;

    [Header("Common UI")]
    private TimerUI m_timerUI;

    [Header("Division Ready")]
    public Transform m_tmReady;
    public SpriteText m_textAlarm;
    public Transform m_tmTimerUIReady;
    public UIButton m_btnCheckBox;
    public UIButton m_btnCheclBoxToolTip;
    public SpriteText m_textBtnCheckBox;
    public SpriteBase m_imgCheckBox;
    public UIButton m_btnApplyCancel;
    public SpriteText m_textBtnApplyCancel;
    public UIButton m_btnApplyDone;
    public SpriteText m_textBtnApplyDone;
    public Transform m_tmTierIcon;
    public SpriteText m_textDivisionStateInfo;
    public ParticleSystem m_effTwinkle;

    [Header("Division Running")]
    public Transform m_tmRunning;
    public SpriteText m_textDivisionProgress;
    public SpriteText m_textRankingInfo;
    public Transform m_tmTimerUIRunning;
    public Transform m_tmDivisionRankInfo;
    public SpriteText m_textRankEmpty;

    /// <summary>
    /// Created once by InitRankList, only when the running panel is shown to a user who applied.
    /// </summary>
    private PopupDivisionRankItemList m_RankList;

    [Header("Menu")]
    public SpriteText m_textFish;
    public SpriteText m_textResult;
    public SpriteText m_textReward;
    public SpriteText m_textRule;
    /// <summary>
    /// m_objNewMarkFish is created lazily in CheckNewMark; all three marks are null-checked before
    /// HideUIPanelAfter hides them.
    /// </summary>
    private GameObject m_objNewMarkFish;
    private GameObject m_objNewMarkResult;
    private GameObject m_objNewMarkRule;

    [Header("Bottom UI")]
    public SpriteBase m_bgBottom;
    public UIButton m_btnClose;
    public SpriteText m_textButton;

    //-------------------------------------------------
    private FishingResDivisionRankList m_prevRankingRes;
    /// <summary>
    /// Drives the New mark on the reward menu text; its data comes from UpdateRewardNewMark.
    /// </summary>
    private UIMarkProxy m_rewardMark;

    /// <summary>
    /// Local copy of UserInfo.Division.m_iStateForUI, refreshed in Init and on every UpdateUI.
    /// </summary>
    private int m_divisionUIState;
    /// <summary>
    /// Description keys indexed by UI state 0–4, the same values as UI_TYPE. UpdateApplyButtonUI
    /// looks up m_iStateForUI here, so the state must stay within these keys or the indexer throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<int, string> m_dicDescByDivisionInfoState = new Dictionary<int, string>{
        { 0, "" },
        { 1, "#DivisionDescMatching" },
        { 2, "#DivisionDescRunning" },
        { 3, "#DivisionDescWaiting" },
        { 4, "#DivisionDescWaitingAfter" },
    };

    private Dictionary<int, string> m_dicTimerText = new Dictionary<int, string>{
        { 0, "#ApplyWaitingTime" },
        { 1, "" },
        { 2, "" },
        { 3, "" },
        { 4, "" },
    };

    //-------------------------------------------------	
    private enum UI_TYPE
    {
        STATE_READY = 0,        // 대기중(준비중)
        STATE_MATCHING = 1,     // 매칭중
        STATE_RUNNING = 2,      // 대회중
        STATE_WAITING = 3,      // 대회 종료 후 대기중
        STATE_WAITING_AFTER = 4 // 대회 종료 후 대기 -> 보상까지 다 받음
    };

    //-------------------------------------------------
    public delegate void DelegateHide(PopupDivisionCamera popup);
    /// <summary>
    /// The default no-op delegates let HideUIPanelAfter call both without null checks. Hide fires
    /// right after the dismiss starts, and close fires 0.2 s later.
    /// </summary>
    public DelegateHide m_delegateHide = (popup) => { };

    public delegate void DelegateClose();
    public DelegateClose m_delegateClose = () => { };

    //-------------------------------------------------
    public static PopupDivisionCamera Instance;

    /// <summary>
    /// The initial animation has an empty delegate. Init replaces it with a 0.1 s fade bound to
    /// DelegateAniBlack, so showing before Init produces no dimming.
    /// </summary>
    private TimeAnimation m_aniBlack = new TimeAnimation(1.0f, (v, ani) => { });

    private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
    {
        // Overlay alpha is half the animation value: v = 1 gives alpha 0.5, and v = 0.4 gives 0.2.
        m_imgBlack.Color = new Color(1, 1, 1, v * 0.5f);

        if (ani == TimeAnimation.Ani.BeginShow)
        {
            // When showing begins, the overlay is sized to 1.1 times full size, activated and
            // moved onto the popup UI layer.
            UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
            m_imgBlack.gameObject.SetActive(true);
            m_imgBlack.gameObject.layer = LAYER_POPUP_UI;
        }
        else if (ani == TimeAnimation.Ani.EndHide)
        {
            // Once fully hidden, the overlay is deactivated and moved to the hide layer.
            m_imgBlack.gameObject.SetActive(false);
            m_imgBlack.gameObject.layer = LAYER_HIDE;
        }
    }

    //-------------------------------------------------
    public Camera GetCamera()
    {
        return m_cameraPopup;
    }

    //-------------------------------------------------
    public void OnEscape()
    {
        SoundManager.Instance.PlayXButtonSound();

        Hide();
    }

    //-------------------------------------------------
    public void Show()
    {
        // Only hands the popup to PopupPriorityManager; the push, activation and sound happen in
        // ShowNow.
        PopupPriorityManager.ShowRequest(this);
    }

    //-------------------------------------------------
    public void Hide()
    {
        _Hide();
    }

    //-------------------------------------------------
    public void ShowNow()
    {
        // On a first visit, the First new event is removed before the NPC intro, and the popup is
        // pushed and shown only from the intro's completion callback.
        if (UserInfo.Division.CheckNew(DivisionNewType.First))
        {
            UserInfo.Division.RemoveNewEvent(DivisionNewType.First);

            UserInfo.Division.ShowNpcCamera("#FirstDivisionDesc", () =>
            {
                PopupCameraManager.Push(this, GetType().ToString());

                gameObject.SetActive(true);

                _Show();
            });
        }
        else
        {
            PopupCameraManager.Push(this, GetType().ToString());

            gameObject.SetActive(true);

            _Show();
        }
    }

    //-------------------------------------------------
    private void _Show()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

        StartCoroutine(ShowUIPanelAfter());
    }

    //-------------------------------------------------
    private void _Hide()
    {
        PopupCameraManager.Pop(this);
        WorldMapBottomUI.Instance.UpdateNewMark();

        m_tmDivisionRankInfo.gameObject.SetActive(false);
        m_timerUI.gameObject.SetActive(false);

        if (GameObjectUtil.IsActiveSelf(m_effTwinkle.gameObject))
        {
            m_effTwinkle.Stop();
            m_effTwinkle.gameObject.SetActive(false);
        }

        switch (UserInfo.Division.m_iStateForUI)
        {
            // In the ready or matching state, closing removes the FirstFishList animation entry;
            // later states keep it.
            case 0:
            case 1:
                UserInfo.Division.RemoveAnimation(DivisionAniType.FirstFishList);
                break;
        }

        WorldMapBottomUI.Instance.UpdateNewMark();

        // Panel dismiss, fade-out and destruction run in a coroutine that starts on the next
        // frame.
        StartCoroutine(HideUIPanelAfter());
    }

    //-------------------------------------------------
    private IEnumerator ShowUIPanelAfter()
    {
        // Waits one frame before starting the fade and bringing in the panel.
        yield return null;

        m_aniBlack.Show(true);

        // The fade set up in Init also lasts 0.1 s, so the panel starts moving in as the overlay
        // finishes fading in.
        yield return new WaitForSeconds(0.1f);

        m_uiPanel.BringIn();
    }

    //-------------------------------------------------
    private IEnumerator HideUIPanelAfter()
    {
        yield return null;

        m_uiPanel.Dismiss();
        m_aniBlack.Show(false);

        // The hide delegate runs right after the dismiss and fade-out start, before the New marks
        // are hidden.
        m_delegateHide(this);

        if (m_objNewMarkFish)
        {
            m_objNewMarkFish.gameObject.SetActive(false);
        }
        if (m_objNewMarkResult)
        {
            m_objNewMarkResult.gameObject.SetActive(false);
        }
        if (m_objNewMarkRule)
        {
            m_objNewMarkRule.gameObject.SetActive(false);
        }
        m_rewardMark.HideMarkAll();

        // After 0.2 s the close delegate fires, and the object is destroyed 0.5 s after that.
        yield return new WaitForSeconds(0.2f);

        m_delegateClose();

        Destroy(gameObject, 0.5f);
    }

    //-------------------------------------------------
    public static PopupDivisionCamera Instantiate()
    {
        // Returns null if the prefab is missing or lacks this component; in the second case the
        // spawned clone is destroyed first. Instantiate(prefab) resolves to
        // UnityEngine.Object.Instantiate because this static method takes no arguments.
        UnityEngine.Object prefab = Resources.Load("UI/PopupPanel/PopupDivisionCamera");
        if (null == prefab)
        {
            if (D.L) Debug.LogError("Resources.Load(PopupDivisionCamera) fail");

            return null;
        }

        GameObject obj = Instantiate(prefab) as GameObject;

        PopupDivisionCamera popup = obj.GetComponent<PopupDivisionCamera>();
        if (null == popup)
        {
            if (D.L) Debug.LogError("Resources.Load(PopupDivisionCamera) -> GetComponent<PopupDivisionCamera>() fail");

            Destroy(obj);
            return null;
        }

        return popup;
    }

    //-------------------------------------------------
    private void Awake()
    {
        Instance = this;        

        UnityUtil.CheckRenderCamera(this, m_cameraPopup);

        // Any division new event refreshes the reward New mark through
        // DivisionRewardNewEventHandler.
        UserInfo.Division.AddNewEventHandler(gameObject, DivisionRewardNewEventHandler);

        // The mark proxy is created here, at instantiation, so it exists before Init's
        // CheckNewMark and before any hide.
        m_rewardMark = new UIMarkProxy(m_textReward.transform);
        m_rewardMark.SetDelegateUpdateMark(UIMarkProxy.MarkType.New, UpdateRewardNewMark);
    }

    //-------------------------------------------------
    private void OnDestroy()
    {
        Instance = null;
    }

    //-------------------------------------------------
    private void Update()
    {
        // Advances the black fade each frame, so the fade only progresses while this component is
        // active.
        m_aniBlack.Update();
    }

    //-------------------------------------------------
    public void Init()
    {
        m_aniBlack = new TimeAnimation(0.1f, DelegateAniBlack);
        m_aniBlack.HideJust();

        // Captured before InitUI, which compares it with the running state and with m_iState.
        m_divisionUIState = UserInfo.Division.m_iStateForUI;

        UnityUtil.SetButtonScript(this);

        // Order matters: InitTimer must come first because UpdateLocalizedText (called from
        // InitLocalizedText) and InitUI use m_timerUI. InitUI must come before UpdateUI, which
        // reads which panel is active.
        InitTimer();
        InitLocalizedText();
        InitPopupScale();
        InitUI();

        UpdateUI(true);
    }

    //-------------------------------------------------
    private void InitLocalizedText()
    {
        m_textName.LocalizedText = "#Division";

        m_textFish.LocalizedText = "#DivisionFish";
        m_textResult.LocalizedText = "#GuildBattle_History";
        m_textReward.LocalizedText = "#GuildBattle_Reward";
        m_textRule.LocalizedText = "#GuildBattle_Rule";

        m_textBtnCheckBox.LocalizedText = "#GuildBattleAutoApply";

        m_textRankEmpty.LocalizedText = "#DivisionRankEmpty";
        m_textRankEmpty.gameObject.SetActive(false);

        m_textDivisionProgress.LocalizedText = "#DivisionRunning";
        m_textDivisionProgress.Color = UserInfo.Division.COLOR_TEXT_DIVISION_RUNNING;

        m_textRankingInfo.LocalizedText = "#DivisionRankingInfo";

        m_textButton.LocalizedText = "#ButtonOK";

        m_textDivisionStateInfo.LocalizedText = string.Empty;

        UpdateLocalizedText();
        UpdateApplyButtonUI();
    }

    //-------------------------------------------------
    private void UpdateLocalizedText()
    {
        // Timer caption key built from the state number, e.g. state 3 gives
        // "#DivisionState3_Time". It is cleared when the running panel is visible.
        string newDesc = string.Format("#DivisionState{0}_Time", UserInfo.Division.m_iStateForUI);

        switch (UserInfo.Division.m_iStateForUI)
        {
            case 0:
            case 1:
            case 3:
                // In the ready, matching and waiting states the alarm shows a weekday and HH:mm;
                // in the waiting state (3) the next cycle's time is used. For example, a Wednesday
                // 9:05 value gives "#Day3" and "09:05". State 4 leaves the alarm text unchanged.
                DateTime local = UserInfo.Division.GetRemainTime(1);
                if (UserInfo.Division.m_iStateForUI == (int)UI_TYPE.STATE_WAITING)
                {
                    local = UserInfo.Division.GetNextRemainTime(1);
                }

                string day = Localization.Get(string.Format("#Day{0}", ((int)local.DayOfWeek)));
                string time = string.Format("{0:00}:{1:00}", local.Hour, local.Minute);

                m_textAlarm.LocalizedText = Localization.Get("#DivisionTimeInfo2", day, time);
                break;

            case 2:
                m_textAlarm.LocalizedText = "#DivisionRankingInfo";
                break;
        }

        if (m_tmRunning.gameObject.activeSelf)
        {
            newDesc = string.Empty;
        }

        // Keeps the timer's current name property and changes only its caption.
        m_timerUI.SetName(newDesc, m_timerUI.GetNameProperty());
    }

    void CheckNewMark()
    {
        // States 2 and 3 create the fish New mark on first need and show it only while
        // CheckNewRecord is true. States 0 and 1 clear the fish list and NewRecord events instead.
        // The reward mark is refreshed in every state.
        switch (UserInfo.Division.m_iStateForUI)
        {
            case 2:
            case 3:
                if (m_objNewMarkFish == null)
                {
                    m_objNewMarkFish = UnityUtil.LoadNewMark(m_textFish.transform, new Vector3(8f, 16f, -0.1f));
                }
                GameObjectUtil.SmartActive(m_objNewMarkFish, UserInfo.Division.CheckNewRecord());
                break;

            case 0:
            case 1:
                UserInfo.Division.RemoveNewEventOnFishList();
                UserInfo.Division.RemoveNewEvent(DivisionNewType.NewRecord);
                break;
        }

        m_rewardMark.UpdateMark(UIMarkProxy.MarkType.New);
    }

    //-------------------------------------------------
    private void InitRankList()
    {
        // Builds the list only when the anchor has no children or the list reference is missing,
        // so repeated calls reuse the existing list.
        if (m_tmDivisionRankInfo.childCount == 0 || m_RankList == null)
        {
            UnityEngine.Object objPrefab = Resources.Load("UI/PopupPanel/PopupDivisionRankItemList");
            GameObject objRankList = Instantiate(objPrefab) as GameObject;
            m_RankList = objRankList.GetComponent<PopupDivisionRankItemList>();

            if (m_RankList != null)
            {
                m_RankList.transform.parent = m_tmDivisionRankInfo;
                TransformUtil.LocalPosition(m_RankList.transform, 0f, 0f, -0.1f);

                // Each time the list reports back, the empty-ranking text is shown or hidden
                // depending on whether the list has data.
                m_RankList.m_delegateRankList = (PopupDivisionRankItemList popup) =>
                {
                    if (!popup.HasData())
                    {
                        m_textRankEmpty.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_textRankEmpty.gameObject.SetActive(false);
                    }
                };

                // When a fish popup opened from the list closes, the marks are refreshed only if
                // that entry belongs to the local user.
                m_RankList.m_delegateCloseFishPopup = (data) =>
                {
                    if (UserInfo.UserUID.CompareTo(data.m_nUserUID) == 0)
                    {
                        CheckNewMark();
                        WorldMapBottomUI.Instance.UpdateNewMark();
                    }
                };

                m_RankList.Init(PopupDivisionRankItemList.RankType.Current, null);
            }
        }
    }

    //-------------------------------------------------
    private void InitPopupScale()
    {
        float screenWidth, screenHeight;
        Vector2 scale = Vector2.one;

        // Orthographic height in world units is twice orthographicSize, and the width follows the
        // screen aspect ratio.
        screenHeight = m_cameraPopup.orthographicSize * 2;
        screenWidth = screenHeight * Screen.width / Screen.height;

        // Example: orthographicSize 320 gives height 640, and a 1920x1080 screen gives width
        // ≈1137.8. With center width 1000, 1117.8 > 1000, so x = 1.138; with top, center and
        // bottom heights of 100, 400 and 100, y = 640/600 = 1.067. The smaller factor is copied to
        // both axes, so the popup grows uniformly by 1.067; if the check fails, the scale stays 1.
        if (screenWidth - KEEP_WIDTH_SPACE > m_bgCenter.width)
        {
            scale.x = screenWidth / m_bgCenter.width;
            scale.y = screenHeight / (m_bgTop.height + m_bgCenter.height + m_bgBottom.height);

            if (scale.x > scale.y)
            {
                scale.x = scale.y;
            }
            else
            {
                scale.y = scale.x;
            }
        }

        // The computed scale becomes the target of every Scale step in the BringInForward
        // transition, so the panel animates in at that size.
        EZTransition trans = m_uiPanel.GetTransition(UIPanelManager.SHOW_MODE.BringInForward);
        if (trans != null)
        {
            for (int i = 0; i < trans.animationTypes.Length; i++)
            {
                if (trans.animationTypes[i] == EZAnimation.ANIM_TYPE.Scale)
                {
                    trans.animParams[i].vec2 = new Vector3(scale.x, scale.y, 1f);
                }
            }
        }
    }

    //-------------------------------------------------
    private void InitTimer()
    {
        try
        {
            UnityEngine.Object objPrefab = Resources.Load("UI/Common/TimerUI");

            GameObject objTimer = Instantiate(objPrefab) as GameObject;
            m_timerUI = objTimer.GetComponent<TimerUI>();

            m_timerUI.SetMode(TimerUI.Mode.Timer, TimerUI.ShowType.Hour);
            // Counts down the time remaining in the current UI state; when it runs out,
            // UpdateTimer moves the state on.
            m_timerUI.SetTime(UserInfo.Division.GetRemainTime(UserInfo.Division.m_iStateForUI), true);
            m_timerUI.SetDelegateTimeOver(
                () =>
                {
                    UpdateTimer();
                }
            );
        }
        catch
        {
            throw;
        }
    }

    //-------------------------------------------------
    private void InitUI()
    {
        // 대회 진행 중이 아니거나 상태가 서로 다른 경우에는 ready UI를 보여주도록 처리
        if (UserInfo.Division.CurrDivisionInfo.m_nDivisionUID != UserInfo.Division.DivisionUID
            || m_divisionUIState != (int)UI_TYPE.STATE_RUNNING
            || UserInfo.Division.m_iState != m_divisionUIState)
        {
            m_tmRunning.gameObject.SetActive(false);
            m_textRankEmpty.gameObject.SetActive(true);

            return;
        }

        // Within a matching running division, the running panel with the rank list is shown only
        // to users who applied or enabled auto-apply, and the timer moves under the running
        // anchor.
        if (UserInfo.Division.IsApply || UserInfo.Division.IsAutoApply)
        {
            InitRankList();

            m_timerUI.transform.parent = m_tmTimerUIRunning;
            TransformUtil.LocalPosition(m_timerUI.transform, 0f, 0f, -0.1f);

            m_tmReady.gameObject.SetActive(false);
            m_tmRunning.gameObject.SetActive(true);
            m_textRankEmpty.gameObject.SetActive(false);
        }
        else
        {
            m_tmRunning.gameObject.SetActive(false);
            m_textRankEmpty.gameObject.SetActive(true);
        }
    }

    //-------------------------------------------------
    private void OnClose()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        Hide();
    }

    //-------------------------------------------------
    private void UpdateTimer()
    {
        // When time runs out in the waiting state, the state is not advanced. The reward New event
        // is added only for a ranked user (rank above 0), and the caption switches to the TimeOver
        // key with the state-4 description.
        if (UserInfo.Division.m_iStateForUI == (int)UI_TYPE.STATE_WAITING)
        {
            // 보상 대기중까지 되면 new를 띄워준다
            if (UserInfo.Division.TotalRanking.m_myRanking.m_rankingData.m_iRank > 0)
            {
                UserInfo.Division.AddNewEvent(DivisionNewType.HasReward);
            }

            m_timerUI.SetName(string.Format("#DivisionState{0}_TimeOver", UserInfo.Division.m_iStateForUI)
                                , m_timerUI.GetNameProperty());
            m_textDivisionStateInfo.LocalizedText = m_dicDescByDivisionInfoState[(int)UI_TYPE.STATE_WAITING_AFTER];
        }
        else
        {
            // Any other state steps to the next number, e.g. matching (1) to running (2); the
            // countdown restarts for the new state and the layout refreshes.
            UserInfo.Division.ForceChangeState(UserInfo.Division.m_iStateForUI + 1, null);
            m_timerUI.SetTime(UserInfo.Division.GetRemainTime(UserInfo.Division.m_iStateForUI), true);

            UpdateUI();
        }
    }

    //-------------------------------------------------
    private void UpdateUI(bool bUpdateState = true)
    {
        m_divisionUIState = UserInfo.Division.m_iStateForUI;

        switch (m_divisionUIState)
        {
            case (int)UI_TYPE.STATE_READY:
            case (int)UI_TYPE.STATE_MATCHING:
            case (int)UI_TYPE.STATE_RUNNING:
            case (int)UI_TYPE.STATE_WAITING:
                // While the running panel is visible, only the waiting state changes anything: the
                // countdown stops and hides, and the progress text switches to the end label and
                // color. Otherwise the ready panel is shown with refreshed buttons and the timer
                // under the ready anchor. State 4 skips this switch entirely.
                if (m_tmRunning.gameObject.activeSelf)
                {
                    if (m_divisionUIState == (int)UI_TYPE.STATE_WAITING)
                    {
                        m_timerUI.SetDelegateTimeOver(null);
                        m_timerUI.gameObject.SetActive(false);

                        m_textDivisionProgress.LocalizedText = "#DivisionEnd";
                        m_textDivisionProgress.Color = UserInfo.Division.COLOR_TEXT_DIVISION_END;

                        m_tmReady.gameObject.SetActive(false);
                    }
                }
                else
                {
                    UpdateApplyButtonUI();
                    UpdateCheckBoxUI();

                    m_timerUI.transform.parent = m_tmTimerUIReady;
                    TransformUtil.LocalPosition(m_timerUI.transform, 0f, 0f, -0.1f);

                    m_tmReady.gameObject.SetActive(true);
                    m_tmRunning.gameObject.SetActive(false);
                    m_textRankEmpty.gameObject.SetActive(false);
                }
                break;
        }

        // Texts and marks are refreshed in every state, including 4.
        UpdateLocalizedText();
        CheckNewMark();
    }

    //-------------------------------------------------
    private void SetState(int state)
    {
        if (m_divisionUIState == state)
        {
            return;
        }
        m_divisionUIState = state;

        UpdateUI(false);
    }

    //-------------------------------------------------
    private void UpdateApplyButtonUI()
    {
        // 하나만 true여야 갱신 가능한 상황의 버튼이 보인다
        // (참여 중일 때에 자동 참여도 했으면 자동 참여가 true)
        if (UserInfo.Division.m_iStateForUI != (int)UI_TYPE.STATE_READY)
        {
            // Outside the ready state, both apply buttons are hidden and the description for the
            // current state is shown.
            m_btnApplyCancel.gameObject.SetActive(false);
            m_btnApplyDone.gameObject.SetActive(false);

            m_textDivisionStateInfo.LocalizedText = m_dicDescByDivisionInfoState[UserInfo.Division.m_iStateForUI];
        }
        else if (UserInfo.Division.IsAutoApply)
        {
            // In the ready state with auto-apply on, only the done button shows, and pressing it
            // just opens a notice.
            m_btnApplyCancel.gameObject.SetActive(false);
            m_btnApplyDone.gameObject.SetActive(true);

            m_textBtnApplyDone.LocalizedText = "#GuildBattleCompleteBtn";

            m_textDivisionStateInfo.LocalizedText = string.Empty;
        }
        else
        {
            // In the ready state without auto-apply, the cancel button toggles participation; it
            // is labelled cancel when already applied and apply otherwise.
            m_btnApplyDone.gameObject.SetActive(false);
            m_btnApplyCancel.gameObject.SetActive(true);

            m_textDivisionStateInfo.LocalizedText = string.Empty;

            if (UserInfo.Division.IsApply)
            {
                m_textBtnApplyCancel.LocalizedText = "#GuildBattleCancelBtn";
            }
            else
            {
                m_textBtnApplyCancel.LocalizedText = "#Apply";
            }
        }
    }

    //-------------------------------------------------
    private void UpdateCheckBoxUI()
    {
        // The check image is shown or hidden by changing its layer rather than by deactivating it.
        if (UserInfo.Division.IsAutoApply)
        {
            UnityUtil.SetLayerRecursively(m_imgCheckBox, LAYER_POPUP_UI);
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_imgCheckBox, LAYER_HIDE);
        }
    }

    //-------------------------------------------------
    private void OnCheckBox()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // The layout refreshes before the request and again in the request's callback.
        UpdateUI();

        // Requests the opposite of the current auto-apply setting.
        bool isAutoApply = !UserInfo.Division.IsAutoApply;
        UserInfo.Division.SendRequestAutoApply(
            isAutoApply,
            () =>
            {
                UpdateUI();
            }
        );
    }

    //-------------------------------------------------
    private void OnApplyCancel()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // Requests the opposite of the current participation; on reply the layout refreshes and
        // the auto-apply setting is saved.
        bool isApply = !UserInfo.Division.IsApply;
        UserInfo.Division.SendRequestApply(
            isApply,
            () =>
            {
                UpdateUI();

                UserInfo.Division.SaveAutoApply();
            }
        );
    }

    //-------------------------------------------------
    private void OnApplyDone()
    {
        if (D.L) Debug.Log("ApplyDone");

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // 자동 예약 중에는 누를 수 없있으니...
        // 예외 상황에서 누를 수 있을 때의 팝업
        PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#AutoApplyException", null);
    }

    //-------------------------------------------------
    private void OnToolTip()
    {
        if (D.L) Debug.Log("ToolTip");

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        GParticleCamera.ShowToolTip(Localization.Get("#DivisionToolTip"), m_uiPanel.transform, TextAnchor.MiddleRight);
    }

    //-------------------------------------------------
    private void OnAutoApplyToolTip()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        GParticleCamera.ShowToolTip(Localization.Get("#DivisionAutoApplyToolTip"), m_uiPanel.transform, TextAnchor.MiddleRight);
    }

    //-------------------------------------------------
    private void OnFish()
    {
        if (D.L) Debug.Log("OnFish");

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // Opens the fish view for the current division and the local user; the fish New mark is
        // rechecked when the view closes.
        UserInfo.Division.ShowFishCamera(
            UserInfo.Division.DivisionUID,
            UserInfo.UserUID,
            false,
            (popup) =>
            {
                CheckNewMark();
            },
            false);
    }

    //-------------------------------------------------
    private void OnResult()
    {
        if (D.L) Debug.Log("OnResult");

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		FishingReqDivisionRankList req = new FishingReqDivisionRankList();		
		// The result popup is created only after the rank list response arrives. Its delegate is
		// attached before ShowNow and Init, so later list requests made inside it update
		// m_prevRankingRes.
		PhpManager.Instance.SendRequest(req, (FishingResDivisionRankList res) =>
        {
			PopupDivisionResultCamera popup = PopupDivisionResultCamera.Instantiate();
			popup.m_delegateReqRankListAfter = (res2) =>
			{
				m_prevRankingRes = res2;
			};
			popup.ShowNow();
			m_prevRankingRes = res;
			popup.Init(m_prevRankingRes);
		});
    }

	
    //-------------------------------------------------
    private void OnReward()
    {
        if (D.L) Debug.Log("OnReward");

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // The New marks are rechecked when the reward view's callback runs.
        UserInfo.Division.ShowReward(true, () =>
        {
            CheckNewMark();
        });
    }

    //-------------------------------------------------
    private void OnRule()
    {
        if (D.L) Debug.Log("OnRule");

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        UserInfo.Division.ShowRule(true);
    }

    //-----------------------------------------------------------
    private void DivisionRewardNewEventHandler(object sender, DivisionNewEventArgs arg)
    {
        m_rewardMark.UpdateMark(UIMarkProxy.MarkType.New);
    }

    private UIMarkProxyData m_rewardNewMarkData;
    /// <summary>
    /// Created on first access and reused, so every mark update returns the same object with only
    /// bShow changed.
    /// </summary>
    private UIMarkProxyData RewardNewMarkData
    {
        get
        {
            if (m_rewardNewMarkData == null)
            {
                m_rewardNewMarkData = new UIMarkProxyData();
                m_rewardNewMarkData.Type = UIMarkProxy.MarkType.New;
                // Same offset as the fish New mark in CheckNewMark.
                m_rewardNewMarkData.vPos = new Vector3(8f, 16f, -0.1f);
                m_rewardNewMarkData.vScale = Vector3.one;
            }
            return m_rewardNewMarkData;
        }
    }
    //-------------------------------------------------
    private UIMarkProxyData UpdateRewardNewMark()
    {
        // Called by the mark proxy it was registered with in Awake; on each update, visibility
        // follows NewRewardExists.
        RewardNewMarkData.bShow = UserInfo.Division.NewRewardExists;
        return RewardNewMarkData;
    }
}
