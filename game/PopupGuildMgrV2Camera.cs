/*
 * Runs the guild management popup: it loads one shared instance from a prefab, opens and closes
 * it, and handles the buttons inside it. Opening takes two steps. Show fetches member data from
 * the server and then hands the popup to PopupPriorityManager. ShowNow pushes it on the camera
 * stack, fills the panels, fades in a black backdrop and subscribes to guild new-event notices.
 * Tab selection turns one content root on and the others off. Buttons open sub-popups, and
 * withdrawing from or deleting the guild goes through a confirm dialog and then a server request.
 * Cached flags drive the lazily loaded "new" badges. Hide reverses the opening steps and destroys
 * the object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupGuildMgrV2Camera : MonoBehaviour, IPopupCamera
{
    /// <summary>
    /// Holds a GameObject together with a float that starts at -9999 until something assigns it.
    /// </summary>
    public class PopupScorllItem
    {
        public GameObject m_gameObj;
        public float m_fOldY = -9999;
    }

    public UIPanel m_panel;
    public UIButton m_buttonYes;
    public SpriteRoot m_imgBlack;

    public UITabButtonCtrl m_TabCtrlGuild;
    /// <summary>
    /// Tab button transforms: index 0 carries the join-request badge and index 2 the buff badge.
    /// </summary>
    public Transform[] m_tmTabBtns;
    /// <summary>
    /// Content roots, one per tab: index 0 holds the guild-info buttons and index 1 the member
    /// list, member count and delete button.
    /// </summary>
    public Transform[] m_tmTabs;

    public GuildInfoV2Panel m_GuildInfoPanel;
    public GuildMemberPanel m_GuildMemberPanel;
    public GuildBuffPanel m_GuildBuffPanel;
    public GuildBattleMatchPanel m_GuildMatchPanel;

    public Transform m_tmBtnMaster;
    public Transform m_tmBtnGuildShop;

    /// <summary>
    /// Called by HideAfter and HideForce after the panel is dismissed and before the object is
    /// destroyed; it defaults to an empty lambda, so the null checks there only matter if a caller
    /// assigns null.
    /// </summary>
    public PopupCashV2Camera.DelegateClose m_delegateClose = () => { };

    public delegate void DelegateCommand(PopupGuildMgrV2Camera popup, bool yes);
    public DelegateCommand m_delegateCommand = (popup, yes) => { };

    public delegate void DelegateHide(PopupGuildMgrV2Camera popup);

    // Use Warning Popup Closure
    PopupCamera m_warnigPopup = null;

    // For Event Check
    int m_iCurrentTap = 0;

    /// <summary>
    /// Set through SetBlockDeviceInput; while it is true, OnEscape still plays its sound but
    /// returns before closing.
    /// </summary>
    bool m_bBlockDeviceInput = false;
    public bool BlockDeviceInput
    {
        get { return m_bBlockDeviceInput; }
    }

    /// <summary>
    /// Shared instance: set by Instantiate and cleared at the end of HideAfter, so the next
    /// Instantiate call loads a fresh prefab.
    /// </summary>
    public static PopupGuildMgrV2Camera m_PopupGuildMgr = null;
    /// <summary>
    /// Static, so it outlives the instance: Show resets it to false and OnAqua sets it to true
    /// before the aquarium scene loads.
    /// </summary>
    private static bool s_bGuildMgrOpen = false;
    public static bool IsGuildMgrOpen
    {
        get { return s_bGuildMgrOpen; }
    }

    /// <summary>
    /// Makes a second Show call a no-op; it is reset only at the end of HideAfter.
    /// </summary>
    private bool m_bShow = false;

    /// <summary>
    /// Each badge flag mirrors the last visibility applied, so the matching Set method returns
    /// early when nothing changes; the badge objects are created on first use.
    /// </summary>
    private bool m_bNewBuff = false;
    private GameObject m_objNewBuff = null;

    private bool m_bNewRequest = false;
    private GameObject m_objNewRequestOnTab = null;
    private GameObject m_objNewRequestOnMaster = null;

    private bool m_bShowNewTeamwork = false;
    private GameObject m_objNewTeamwork = null;

    /// <summary>
    /// Starts at -1 so the first UpdateMemberListUI call sees a change from any non-negative count
    /// and builds the list.
    /// </summary>
    private int m_iCurentMember = -1;

    /// <summary>
    /// Placeholder until Awake builds the real 0.2-second animation.
    /// </summary>
    TimeAnimation m_aniBlack = TimeAnimation.Empty;

    /// <summary>
    /// Fade callback: the backdrop alpha is half the animation value, so a value of 1 gives alpha
    /// 0.5. On BeginShow the sprite is stretched to 1.1 times full size and activated; on EndHide
    /// it is deactivated.
    /// </summary>
    private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
    {
        m_imgBlack.Color = new Color(1f, 1f, 1f,  v * 0.5f);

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
        return GetComponent<Camera>();
    }

    /// <summary>
    /// Back-key handler; the sound plays before the block check, so a blocked escape is still
    /// audible.
    /// </summary>
    public void OnEscape()
    {
        if (D.L)
        {
            Debug.Log("OnEscape");
        }
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        if (m_bBlockDeviceInput == true)
            return;

        OnClose();
    }

    /// <summary>
    /// True while a shared instance exists, which lasts from Instantiate until HideAfter finishes.
    /// </summary>
    public static bool IsExist()
    {
        if (m_PopupGuildMgr != null)
        {
            return (true);
        }

        return (false);
    }



    void Awake()
    {
        // Registers this object's camera and button handlers with UnityUtil before any UI is
        // shown.
        UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
        UnityUtil.SetButtonScript(this);

        m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
        // Starts the backdrop fully hidden, without playing the fade.
        m_aniBlack.HideJust();
    }

    void Start()
    {
        if (m_TabCtrlGuild != null)
        {
            // Label order fixes the tab indices 0 to 3 that ChangeTabObjs, OnTapEventAfter and the
            // buff refresh check (index 2) rely on.
            string[] btns = { 
                            "#GUILD_INFO", 
                            "#GUILD_MEMBER", 
                            "#GUILD_BUF", 
                            "#GUILD_BATTLE_INFO" 
                          };
            // Opens on m_iCurrentTap, which is 0 unless it was changed before Start ran;
            // OnTapEventAfter receives later selections.
            m_TabCtrlGuild.Init(m_iCurrentTap, new UITabButtonCtrl.DelegateTapEventAfter(OnTapEventAfter), btns);
            m_TabCtrlGuild.ResizeByLineCount(2);
            m_TabCtrlGuild.SetTextColor(new Color(1, 1, 1), new Color(0.14901961f, 0.36862746f, 0.5803922f));
            ChangeTabObjs(m_iCurrentTap);
        }
    }

    /// <summary>
    /// Called from ShowAfter once member data has been fetched. It sets button labels, initialises
    /// the member, info and match panels from GuildInfo.Data, and wires info-panel edits to refresh
    /// the match panel's emblem. It ends with UpdateMemberListUI, which builds the member list on
    /// its first run because m_iCurentMember starts at -1.
    /// </summary>
    private void InitText()
    {
        if (m_tmTabs == null)
        {
            return;
        }
        if (m_tmTabs[0] != null)
        {
            // Labels are found by child path under the tab-0 root, so renaming objects in the
            // prefab breaks these lookups.
            UnityUtil.SetChildObjText(m_tmTabs[0], "GuildInfoPanel/Tm_Parent/Tm_GuildInfoPanel/0_BOTTOM_IMG_BG/BTN_GUILD_0_AQUA/control_text", "#GUILD_AQUA", true, true);
            UnityUtil.SetChildObjText(m_tmTabs[0], "GuildInfoPanel/Tm_Parent/Tm_GuildInfoPanel/0_BOTTOM_IMG_BG/BTN_GUILD_1_MASTER/control_text", "#USER_SEARCH", true, true);
            UnityUtil.SetChildObjText(m_tmTabs[0], "GuildInfoPanel/Tm_Parent/Tm_GuildInfoPanel/0_BOTTOM_IMG_BG/BTN_GUILD_2_STORAGE/control_text", "#GUILD_STORAGE", true, true);
            UnityUtil.SetChildObjText(m_tmTabs[0], "GuildInfoPanel/Tm_Parent/Tm_GuildInfoPanel/0_BOTTOM_IMG_BG/BTN_GUILD_3_TEAMWORK/control_text", "#GUILD_TEAMWORK", true, true);
            UnityUtil.SetChildObjText(m_tmTabs[0], "GuildInfoPanel/Tm_Parent/Tm_GuildInfoPanel/0_BOTTOM_IMG_BG/BTN_GUILD_4_RANKING/control_text", "#GUILD_RANKING", true, true);
        }
        

        // 멤버
        if (m_tmTabs[1] != null)
        {            
            // The delete/withdraw label depends on the viewer's own grade.
            UpdateGuildDeleteBtnText();
        }

        if (m_GuildMemberPanel != null)
        {
            m_GuildMemberPanel.InitUI();
        }

        if (GuildInfo.Data != null)
        {
            if (m_GuildInfoPanel != null)
            {
                m_GuildInfoPanel.SetData(GuildInfo.Data, GuildInfo.GetMyMemberGrade());
                // Keeps the guild-battle tab's emblem in step with emblem edits made on the info
                // tab.
                m_GuildInfoPanel.SetDelegateEditAfter((data) =>
                {
                    if (m_GuildMatchPanel != null)
                    {
                        m_GuildMatchPanel.UpdateEmblem(data);
                    }
                });
            }

            if (m_GuildMatchPanel != null)
            {
                m_GuildMatchPanel.Init(GuildInfo.Data);
            }
        }

        if (m_buttonYes != null)
        {
            m_buttonYes.scriptWithMethodToInvoke = this;
            // Bound by method name, so renaming OnClose would leave this button without a handler.
            m_buttonYes.methodToInvoke = "OnClose";
            m_buttonYes.LocalizedText = "#ButtonOK";
        }

        UpdateMemberListUI();
    }

    /// <summary>
    /// Grade 400 gets the "remove" label and every other grade the "withdraw" label; this matches
    /// OnGuildDelete, which branches on the same value to DeleteGuild or WithdrawGuild.
    /// </summary>
    void UpdateGuildDeleteBtnText()
    {
        if (GuildInfo.GetMyMemberGrade() == 400)
        {
            UnityUtil.SetChildObjText(m_tmTabs[1], "Btn_Guild_Delete/control_text", "#GuildSearch_Member_Remove", true, true);
        }
        else
        {
            UnityUtil.SetChildObjText(m_tmTabs[1], "Btn_Guild_Delete/control_text", "#GuildSearch_Member_Withdraw", true, true);
        }
    }

    /// <summary>
    /// Rebuilds the list only when the member count changes or bForce is set. Example: the first
    /// call goes from -1 to 5 and rebuilds; a later call with 5 members and no force is skipped; a
    /// grade change keeps the count at 5, so it must pass bForce to be seen.
    /// </summary>
    void UpdateMemberListUI(bool bForce = false)
    {
        if (GuildInfo.Data == null)
        {
            return;
        }
        int iOldMember = m_iCurentMember;
        // The count is taken from GuildInfo.GetMemberCount, not from the filtered list that
        // UpdateMemberList builds.
        m_iCurentMember = GuildInfo.GetMemberCount(GuildInfo.Data);
        if (D.L)
        {
            Debug.LogError("iOldMember = " + iOldMember + " m_iCurentMember = " + m_iCurentMember);
        }
        if ((iOldMember != m_iCurentMember) || (bForce == true))
        {
            UpdateTotalMemberCount(m_iCurentMember);
            UpdateMemberList();
        }
    }

    /// <summary>
    /// Builds a new list each call from GuildInfo.Data.m_listMember and passes it to the member
    /// panel together with the click handler.
    /// </summary>
    void UpdateMemberList()
    {
        if (GuildInfo.Data == null)
        {
            return;
        }

        if (m_GuildMemberPanel != null)
        {
            List<FishingGuildMember> listGuildMember = new List<FishingGuildMember>();
            for (int i = 0; i < GuildInfo.Data.m_listMember.Count; ++i)
            {
                FishingGuildMember data = GuildInfo.Data.m_listMember[i];
                // Members with grade 100 or lower are left out of the shown list; for example,
                // grade 100 is skipped and grade 200 is listed.
                if (data.m_iGrade <= 100)
                    continue;

                listGuildMember.Add(data);
            }

            m_GuildMemberPanel.SetGuildMemberList(listGuildMember, new PopupGuildMemberItem.ClickDelegateWithData(ClickDelegateWithData));
        }
    }

    /// <summary>
    /// Opens the user-info popup for a clicked member. When the viewer's own grade is 400 or 300,
    /// it also attaches kick and grade-change callbacks that update local data and this popup's UI
    /// without a new member fetch.
    /// </summary>
    void ClickDelegateWithData(PopupGuildMemberItem item)
    {
        if (item != null)
        {
            PopupUserInfoCamera popup = PopupUserInfoCamera.Instantiate();
            if (popup != null)
            {
                if (GuildInfo.GetMyMemberGrade() == 400 ||
                    GuildInfo.GetMyMemberGrade() == 300)
                {
                    popup.m_delGuildMemberOut = () =>
                    {
                        // Removing the member locally lowers the count, so the following
                        // UpdateMemberListUI rebuilds the list without needing force.
                        GuildInfo.RemoveMember(GuildInfo.Data, item.Data.m_nHubUID);
                        UpdateMemberListUI();
                    };

                    popup.m_delGuildMemberGradeChange = (iGrade) =>
                    {
                        UpdateGuildDeleteBtnText();

                        // Promotion to 400 can change grades other than the clicked item's, so the
                        // whole list is rebuilt with force; other grades are patched only on the
                        // clicked item.
                        if (iGrade == 400)
                        {
                            popup.Hide();
                            UpdateMemberListUI(true);
                        }
                        else
                        {
                            item.Data.m_iGrade = iGrade;
                            item.RefreshUI();
                        }

                        if (GuildInfo.Data != null)
                        {
                            if (m_GuildInfoPanel != null)
                            {
                                // The info panel is rebuilt only when the grade it was built for
                                // differs from the viewer's current grade.
                                if (m_GuildInfoPanel.CurGradeMode != GuildInfo.GetMyMemberGrade())
                                {
                                    m_GuildInfoPanel.SetData(GuildInfo.Data, GuildInfo.GetMyMemberGrade());
                                }
                            }
                        }
                    };
                }
                if (D.L)
                {
                    Debug.LogError("ClickDelegateWithData item : " + item.Data.m_iGrade);
                }

                // Init must run before Show so the popup knows it is in guild-member mode and has
                // the guild data.
                popup.Init(PopupUserInfoCamera.UIType.GuildMemberInfo, GuildInfo.Data);
                popup.SetLevelText(item.Data.m_iLevel);
                popup.Show(item.Data.m_strHubID, item.Data.m_nHubUID);
            }
        }
    }

    void UpdateTotalMemberCount(int iTotalCount)
    {
        if (GuildInfo.Data == null)
        {
            return;
        }
        if (m_tmTabs[1] != null)
        {
            // Produces, for example, the localized label followed by " 5/20", where 20 comes from
            // GameData for the guild's current level.
            string strCount = Localization.Get("#MEMBER_COUNT") + " " + iTotalCount + "/" + (GameData.GetGuildMaxMemberCount(GuildInfo.Data.m_iLevel));
            UnityUtil.SetChildObjText(m_tmTabs[1], "TEXT_MEMBER_COUNT", strCount, true, true);
        }
    }

    /// <summary>
    /// Activates one content root and deactivates the rest. The offsets 0 to 3 taken modulo 4 touch
    /// indices 0 to 3 once each; for example, idx 1 turns on 1 and turns off 2, 3 and 0.
    /// </summary>
    void ChangeTabObjs(int idx)
    {
        if (m_tmTabs == null || m_tmTabs.Length < 3)
        {
            return;
        }

        //Default값 설정
        m_tmTabs[(idx + 0) % 4].gameObject.SetActive(true);
        m_tmTabs[(idx + 1) % 4].gameObject.SetActive(false);
        m_tmTabs[(idx + 2) % 4].gameObject.SetActive(false);
        m_tmTabs[(idx + 3) % 4].gameObject.SetActive(false);

        // The buff panel gets OnShow only when tab 2 becomes active, and OnHide on every other
        // switch.
        if (idx == 2)
        {
            if (m_GuildBuffPanel != null)
            {
                m_GuildBuffPanel.OnShow();
            }
        }
        else
        {
            if (m_GuildBuffPanel != null)
            {
                m_GuildBuffPanel.OnHide();
            }
        }
    }

    void OnTapEventAfter(int idx)
    {
        if (m_TabCtrlGuild != null)
        {
            m_TabCtrlGuild.UpdateUI(idx);
            ChangeTabObjs(idx);
            // Stores the controller's SelectedIndex rather than idx; GuildNewEventHandler uses it
            // to refresh the buff panel only while tab 2 is showing.
            m_iCurrentTap = m_TabCtrlGuild.SelectedIndex;
        }
    }

    void Update()
    {
        // Drives the backdrop fade each frame; without this the fade callback never runs.
        m_aniBlack.Update();
    }

    void OnYes()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
    }

    void OnToolTipPress02()
    {
        if (D.L)
        {
            Debug.LogError("OnToolTipPress02");
        }
    }

    /// <summary>
    /// 홈서버에서 정보를 얻어온다.
    /// </summary>
    public void Show()
    {
        // Stage one of opening: the m_bShow guard prevents a duplicate request while one is
        // pending or the popup is open.
        if (m_bShow == true)
            return;

        m_bShow = true;
        s_bGuildMgrOpen = false;

        // Input stays locked and the loading indicator stays up until the server callback runs,
        // whether it succeeds or fails.
        UIManager.instance.LockInput();
        PluginManager.Instance.ShowLoading();

        // Clears the accept and level-up new-event flags as soon as the popup is requested.
        GuildInfo.RemoveGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_ACCEPT);
        GuildInfo.RemoveGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_LEVEL_UP);

        PhpManager.Instance.SendRequestGuildMemberInfo(GuildInfo.Data, (res2) =>
        {
            PluginManager.Instance.HideLoading();
            UIManager.instance.UnlockInput();

            // On failure the popup is hidden (and so destroyed) before the error message appears.
            if (res2.IsReturnFail == true)
            {
                if (D.L) { Debug.LogError("FishingReqUsersInfo fail"); }
                Hide();
                PopupCamera.ShowProtocolErrorMsg(res2);
                return;
            }
            // On success the popup is queued with PopupPriorityManager instead of being displayed
            // directly.
            PopupPriorityManager.ShowRequest(this);
        });
    }

    /// <summary>
    /// Stage two of opening: pushes onto the camera stack and defers setup to ShowAfter by 0.01
    /// seconds.
    /// </summary>
    public void ShowNow()
    {
        PopupCameraManager.Push(this, this.GetType().ToString());
        StartCoroutine(ShowAfter(0.01f));
    }

    /// <summary>
    /// Shows the panel and backdrop at once, without InitText, the event subscription, the badge
    /// check or the tutorial that ShowAfter performs.
    /// </summary>
    public void ShowForce()
    {
        PopupCameraManager.Push(this, this.GetType().ToString());
        UnityUtil.SetRenderCamera(this);

        m_aniBlack.Show(true);
        m_panel.BringIn();
    }

    /// <summary>
    /// Synchronous close: pops, dismisses, calls the close delegate and destroys immediately; the
    /// event handler is removed by OnDestroy.
    /// </summary>
    public void HideForce()
    {
        PopupCameraManager.Pop(this);
        m_panel.Dismiss();
        m_aniBlack.Show(false);

        if (m_delegateClose != null)
            m_delegateClose();

        DestroyImmediate(this.gameObject);
    }

    void OnClose()
    {
        Hide();
    }

    /// <summary>
    /// Sets the static flag and the aquarium top-bar category before the scene change is scheduled.
    /// </summary>
    void OnAqua()
    {
        if (D.L)
        {
            Debug.LogError("OnAqua");
        }
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonGoAqua);
        s_bGuildMgrOpen = true;
        AquaInfo.m_eCategory = TopbarUICategory.Guild;
        StartCoroutine(LoadLevelAquariumAfter());
    }

    /// <summary>
    /// Waits 0.1 seconds of scaled time before changing to the aquarium scene.
    /// </summary>
    IEnumerator LoadLevelAquariumAfter()
    {
        yield return new WaitForSeconds(0.1f);
        UnityScene.GoAquarium();
    }

    /// <summary>
    /// Grades 400 and 300 open the master popup; any other grade opens the league search popup.
    /// Both paths recheck the badges when their popup closes.
    /// </summary>
    void OnMaster()
    {
        if (D.L)
        {
            Debug.LogError("OnMaster");
        }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        if (GuildInfo.Data == null)
        {
            return;
        }

        if (GuildInfo.GetMyMemberGrade() == 400 ||
                GuildInfo.GetMyMemberGrade() == 300)
        {
            PopupGuildMasterCamera popup = PopupGuildMasterCamera.Instantiate();
            if (popup != null)
            {
                popup.m_delegateClose = () =>
                {
                    // After the master popup closes, GUILD_MEMBER_OUT is set and the member list
                    // is refreshed, so members removed there drop out of the list if the count
                    // changed.
                    GuildInfo.SetGuildNewEventData(GuildInfo.eGUILD_NEW_TYPE.GUILD_MEMBER_OUT);
                    UpdateMemberListUI();
                    CheckNewMark();
                };
                popup.Show();
            }
        }
        else
        {
            PopupLeagueSearchCamera popup = PopupLeagueSearchCamera.Instantiate();
            popup.m_delegateClose = () => 
            {
                CheckNewMark();
            };
            popup.Show();
        }
    }

    public delegate void DelegateCheck();

    /// <summary>
    /// Runs func right away when no USER_REQ new-event is pending. Otherwise it first refetches
    /// member info, forces a list rebuild even if the request failed, and calls func only on
    /// success.
    /// </summary>
    void CheckReqJoinList(DelegateCheck func)
    {
        // 신규 이벤트 있으면 갱신
        if (GuildInfo.IsGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.USER_REQ) == true)
        {
            UIManager.instance.LockInput();
            PluginManager.Instance.ShowLoading();

            PhpManager.Instance.SendRequestGuildMemberInfo(GuildInfo.Data, (res2) =>
            {
                PluginManager.Instance.HideLoading();
                UIManager.instance.UnlockInput();
                UpdateMemberListUI(true);

                if (res2.IsReturnFail == true)
                {
                    if (D.L) { Debug.LogError("FishingReqUsersInfo fail"); }
                    PopupCamera.ShowProtocolErrorMsg(res2);
                    return;
                }
                func();
            });
        }
        else
        {
            func();
        }
    }

    void OnStorage()
    {
        if (D.L)
        {
            Debug.LogError("OnStorage");
        }
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        if (GuildInfo.Data == null)
        {
            return;
        }
        // Does nothing without guild data; otherwise it opens the storage popup.
        PopupGuildStorageCamera.Instantiate().Show();
    }

    void OnShop()
    {
        // The first press starts the EV_TUT_TW event and hides the teamwork badge; CheckNewMark
        // shows that badge only while the event does not exist, so it stays hidden after this.
        if (EventInfo.IsExistEvent("EV_TUT_TW") == false)
        {
            EventInfo.StartEvent("EV_TUT_TW", true);
            SetGuildTeamworkNew(false);
        }

        GuildInfo.Teamwork.Show(null);
    }

    void OnRanking()
    {
        FishingReqGuildMemberRanking req = new FishingReqGuildMemberRanking();
        PluginManager.Instance.ShowLoading();
        // The loading indicator is removed and the ranking popup is created once the response
        // arrives; res is not examined.
        PhpManager.Instance.SendRequest(req, (res) =>
        {
            PluginManager.Instance.HideLoading();
            PopupGuildMemberRankingCamera pop = PopupGuildMemberRankingCamera.Instantiate();
            pop.Init();
            pop.Show();
        });
    }

    void OnGuildDelete()
    {
        if (GuildInfo.Data == null)
        {
            return;
        }
        // A non-null warning-popup reference blocks this handler.
        if (m_warnigPopup != null)
        {
            return;
        }
        if (D.L)
        {
            Debug.LogWarning("OnGuildDelete");
        }
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        // Grade 400 deletes the guild; any other grade withdraws from it.
        if (GuildInfo.GetMyMemberGrade() == 400)
        {
            DeleteGuild();
        }
        else
        {
            WithdrawGuild();
        }
    }

    public delegate void DelegateComfirm(bool bYes);
#region Helper Method
    /// <summary>
    /// Sends the leave request. If the server returns -4, the user is asked to confirm and the
    /// request is resent with agree set to true. Example: the withdraw confirm calls this with
    /// false, the server returns -4, the user taps yes, and a second call is made with true. Other
    /// failures show the protocol error.
    /// </summary>
    void SendJoinReqCancel(bool agree)
    {
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();

        FishingReqGuildJoinReqCancel req = new FishingReqGuildJoinReqCancel();
        req.m_bAgressGuildBattle = agree;
        PhpManager.Instance.SendRequest(req, (res) =>
        {
            UIManager.SafeUnlockInput();
            PluginManager.Instance.HideLoading();

            if (res.IsReturnFail == true)
            {
                if (res.m_iReturnCode == -4)
                {
                    ShowPopupCamera("#Q_GuildJoinReqCancel_GuildBattle",
                        (yes) =>
                        {
                            if (yes == false)
                                return;
                            SendJoinReqCancel(true);
                        });
                }
                else
                {
                    PopupCamera.ShowProtocolErrorMsg(res);
                }
                return;
            }
            // Success marks GUILD_WITHDRAW, notifies the messenger, and shows a notice without a
            // No button whose confirm closes this popup.
            GuildInfo.SetGuildNewEventData(GuildInfo.eGUILD_NEW_TYPE.GUILD_WITHDRAW);

            FishingMessenger.Instance.SendLeaveGuild();
            ShowPopupCamera(Localization.Get("#NOTICE_GUILD_WITHDRAW_COMPLETE"), (a) =>
            {
                Hide();
            }, null, false);
        });
    }

    /// <summary>
    /// Input is held for 0.5 seconds before the confirm dialog; only a yes answer sends the leave
    /// request.
    /// </summary>
    void WithdrawGuild()
    {
        PluginManager.LockInputTimer(0.5f);

        ShowPopupCamera("#GUILD_WITHDRAW_WARNNING", (yes) =>
        {
            if (yes == false)
                return;

            SendJoinReqCancel(false);
        }, "#GuildSearch_Member_Withdraw");
    }

    /// <summary>
    /// Deletion is refused while the guild has more than one member. Example: with 3 members only
    /// the warning (with no No button) is shown; with 1 member a confirm dialog leads to the
    /// destroy request.
    /// </summary>
    void DeleteGuild()
    {
        PluginManager.LockInputTimer(0.5f);

        if (GuildInfo.GetMemberCount(GuildInfo.Data) > 1)
        {
            ShowPopupCamera("#GUILD_DELETE_WARNNING02", (yes) => { }, null, false);
            return;
        }

        ShowPopupCamera("#GUILD_DELETE_WARNNING", (yes) =>
        {
            if (yes == false)
                return;

            UIManager.SafeLockInput();
            PluginManager.Instance.ShowLoading();

            FishingReqGuildDestroy req = new FishingReqGuildDestroy();
            PhpManager.Instance.SendRequest(req, (res) =>
            {
                UIManager.SafeUnlockInput();
                PluginManager.Instance.HideLoading();

                if (res.IsReturnFail == true)
                {
                    PopupCamera.ShowProtocolErrorMsg(res);
                    return;
                }

                // On success the messenger is told before the GUILD_DELETE new-event is set, and
                // confirming the notice closes this popup.
                FishingMessenger.Instance.SendLeaveGuild();
                GuildInfo.SetGuildNewEventData(GuildInfo.eGUILD_NEW_TYPE.GUILD_DELETE);

                ShowPopupCamera(Localization.Get("#NOTICE_GUILD_DELETE_COMPLETE"), (a) =>
                {
                    Hide();
                }, null, false);
            });
        }, "#GuildSearch_Member_Remove");
    }

#endregion
    /// <summary>
    /// Builds a generic notice or confirm dialog. Its callback hides the dialog first and then
    /// passes the answer to func. strMsg is assigned to LocalizedText as given, and callers pass
    /// both keys and strings already run through Localization.Get. bclosebtn set to false hides the
    /// No button.
    /// </summary>
    void ShowPopupCamera(string strMsg, DelegateComfirm func, string strTitle = null, bool bclosebtn = true)
    {
        PluginManager.LockInputTimer(0.5f);
        PopupCamera popup = PopupCamera.Instantiate();

        if (!bclosebtn)
            popup.m_buttonNo.gameObject.SetActive(false);

        popup.m_delegateHide = (_popup) =>
        {
        };
        popup.m_delegateCommand = (popup2, yes) =>
        {
            popup2.Hide();
            func(yes);
        };
        if (strTitle != null)
        {
            popup.m_textTitle.LocalizedText = strTitle;
        }
        else
        {
            // Without a title argument the notice title key is used.
            popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
        }
        popup.m_buttonYes.LocalizedText = "#Error_Done";
        popup.m_textContents.LocalizedText = strMsg;
        popup.Show();
    }

    /// <summary>
    /// Closing runs in a coroutine so the confirm sound starts one frame before teardown.
    /// </summary>
    public void Hide()
    {
        StartCoroutine(HideAfter());
    }

    /// <summary>
    /// Delay 이후에 UI Init.
    /// </summary>
    IEnumerator ShowAfter(float delay)
    {
        // Setup waits for the delay given by ShowNow before filling the panels.
        yield return new WaitForSeconds(delay);

        InitText();
        yield return null;

        // The camera is set up only after the frame that follows InitText.
        UnityUtil.SetRenderCamera(this);

        m_aniBlack.Show(true);
        m_panel.BringIn();

        // HideAfter and OnDestroy remove this subscription.
        GuildInfo.AddNewEventHandler(GuildNewEventHandler);
        // Applies the badges once at open; after that the event handler keeps them current.
        CheckNewMark();

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

        // The first-enter tutorial is shown while EV_GUILD_FE is not finished.
        if (GuildTutInfo.IsFinish("EV_GUILD_FE") == false)
        {
            GuildTutInfo.ShowFirstEnter();
        }
    }

    /// <summary>
    /// Pops, dismisses, fades the backdrop, calls the close delegate and unsubscribes, then
    /// destroys. Destroy takes effect at the end of the frame, so clearing the shared instance and
    /// m_bShow afterwards still runs and allows a fresh Instantiate and Show.
    /// </summary>
    IEnumerator HideAfter()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
        yield return null;

        PopupCameraManager.Pop(this);

        m_panel.Dismiss();
        m_aniBlack.Show(false);

        if (m_delegateClose != null)
            m_delegateClose();

        GuildInfo.RemoveNewEventHandler(GuildNewEventHandler);
        Destroy(this.gameObject);
        m_PopupGuildMgr = null;
        m_bShow = false;
    }

    /// <summary>
    /// Hides the dialog, and on yes opens the gold shop with a no-op close delegate.
    /// </summary>
    void DelegatePopupGetMoreGold(PopupCamera popup, bool yes)
    {
        popup.Hide();

        if (yes == true)
        {
            PopupCashV2Camera popupCash = PopupCashV2Camera.InstantiateGoldShop();
            popupCash.m_delegateClose = () =>
            {
            };
            popupCash.Show();
        }
    }

    /// <summary>
    /// 골드 부족으로 구매실패 시 띄워주는 팝업, 버튼으로 골드상점으로 이동함.
    /// </summary>
    public void Popup_BuyFail_NotEnoughGold()
    {
        // If the gold shop is unavailable, only a simple message is shown instead of the dialog
        // that links to the shop.
        if (PopupCashV2Camera.EnableGoldShop == true)
        {
            PopupCamera popup = PopupCamera.Instantiate();
            popup.m_delegateHide = (_popup) =>
            {
            };
            popup.m_delegateCommand = DelegatePopupGetMoreGold;
            popup.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughGold";
            popup.m_buttonYes.LocalizedText = "#ButtonGetMoreGold";
            popup.Show();
        }
        else
        {
            PopupCamera.InstantiateSimple("#BuyWaitFail_NotEnoughGold");
        }
    }

    // 생성
    public static PopupGuildMgrV2Camera Instantiate()
    {
        // Returns the existing shared instance if there is one. Otherwise it loads the prefab; it
        // returns null if the load fails, or if the instance lacks this component, in which case
        // the new object is destroyed.
        if (m_PopupGuildMgr == null)
        {
            UnityEngine.Object prefab = Resources.Load("UI/PopupPanel/PopupGuildMgrV2Camera");
            if (null == prefab)
            {
                if (D.L)
                {
                    Debug.LogError("Resources.Load(PopupGuildMgrV2Camera) fail");
                }
                return null;
            }

            GameObject obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
            m_PopupGuildMgr = obj.GetComponent<PopupGuildMgrV2Camera>();

            if ((null == m_PopupGuildMgr))
            {
                if (D.L)
                {
                    Debug.LogError("Resources.Load(PopupGuildMgrV2Camera) -> GetComponent<PopupGuildMgrV2Camera>() fail");
                }
                UnityEngine.Object.Destroy(obj);
                return null;
            }
        }
        return m_PopupGuildMgr;
    }

    /// <summary>
    /// 컨트롤러 입력 차단
    /// </summary>
    public void SetBlockDeviceInput(bool inputBlock)
    {
        // Read by OnEscape and exposed through BlockDeviceInput.
        m_bBlockDeviceInput = inputBlock;
    }

    /// <summary>
    /// Recomputes all three badges. Join requests show when a USER_REQ event is pending or guild
    /// search is new; teamwork shows while EV_TUT_TW does not exist; buff follows the GUILD_BUFF
    /// event.
    /// </summary>
    void CheckNewMark()
    {
        // 가입신청 / 길드서치 New marker
        bool isShowJoinReqNewMarker = GuildInfo.IsGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.USER_REQ) || GuildTutInfo.IsGuildSearchNew();

        SetGuildJoinReqeustNew(isShowJoinReqNewMarker);


        // New 길드 텀별 판매 목록 : EV_TUT_TW
        // 이벤트가 없을 때만, New 마크 띄움        
        bool bShowTeamwork = false;

        // Teamwork badge visibility follows EV_TUT_TW alone: it is shown while that event does not
        // exist.
        bShowTeamwork = (EventInfo.IsExistEvent("EV_TUT_TW") == false);

        SetGuildTeamworkNew(bShowTeamwork);

        // 버프
        bool bNewBuff = GuildInfo.IsGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_BUFF);
        SetGuildBuffNew(bNewBuff);
    }


    // 이벤트 핸들러           
    void GuildNewEventHandler(object sender, GuildNewEventArgs arg)
    {
        // 모두 비우기         -> 길드 페널티 해제 / 출근, 퇴근     (CMD.Clear)
        if (arg.Command == GuildNewEventArgs.CMD.Clear)
        {
            // A Clear command hides only the buff badge; the join-request and teamwork badges are
            // left unchanged.
            SetGuildBuffNew(false);
        }
        // 추가/제거          
        else if (arg.NewType == GuildInfo.eGUILD_NEW_TYPE.GUILD_BUFF)
        {
            // 길드 스탬프/길드 레벨업                   
            if (arg.Command == GuildNewEventArgs.CMD.Add)
            {
                // On Add, the badge follows GuildBuffChecker rather than the event flag, so an Add
                // can also hide the badge.
                bool existNewBuff = GuildBuffChecker.CheckNewBuff();
                SetGuildBuffNew(existNewBuff);

                // Refresh UI
                if (m_iCurrentTap == 2)
                {
                    // The buff panel is refreshed only when tab 2 is selected; other tabs pick up
                    // changes later through OnShow.
                    m_GuildBuffPanel.RefreshUI();
                }

            }
            // 길드 버프 사용       ( CMD.Remove )
            else if (arg.Command == GuildNewEventArgs.CMD.Remove)
            {
                // On Remove the buff badge is hidden without checking for other new buffs.
                SetGuildBuffNew(false);
            }
        }
        else if (arg.NewType == GuildInfo.eGUILD_NEW_TYPE.USER_REQ ||
                 arg.NewType == GuildInfo.eGUILD_NEW_TYPE.GUILD_SEARCH)
        {
            // 가입신청 / 길드서치 New marker
            bool isShowJoinReqNewMarker = GuildInfo.IsGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.USER_REQ) || GuildTutInfo.IsGuildSearchNew();
            // Both USER_REQ and GUILD_SEARCH notices recompute the shared join-request badge from
            // both sources.
            SetGuildJoinReqeustNew(isShowJoinReqNewMarker);
        }
    }

    /// <summary>
    /// Loads the badge onto tab button 2 the first time it is needed. Because the flag starts
    /// false, a call with false does nothing before any badge exists. Example: the flag is false, a
    /// call with true fails to load, and the flag stays false so the next call with true retries
    /// the load.
    /// </summary>
    void SetGuildBuffNew(bool bNewBuff)
    {               
        if (m_bNewBuff == bNewBuff)
        {            
            return;
        }

        if (m_objNewBuff == null)
        {
            m_objNewBuff = UnityUtil.LoadNewMark(m_tmTabBtns[2], new Vector3(13.3f, 6f, -1f));
            if (m_objNewBuff == null)
            {
                m_bNewBuff = false;   // To Call this function again.
                return;
            }
        }

        GameObjectUtil.SmartActive( m_objNewBuff, bNewBuff);
        m_bNewBuff = bNewBuff;
    }


    /// <summary>
    /// The same flag drives two badges, one on tab button 0 and one on the master button. Both are
    /// loaded before either is toggled; if either load fails, both are hidden and the flag is reset
    /// so a later call retries.
    /// </summary>
    void SetGuildJoinReqeustNew(bool bNewRequest)
    {
        if (D.L)
        {
            Debug.LogError("SetGuildJoinReqeustNew " + bNewRequest);
        }

        if (m_bNewRequest == bNewRequest)
        {
            return;
        }

        if (m_objNewRequestOnTab == null)
        {
            m_objNewRequestOnTab = UnityUtil.LoadNewMark(m_tmTabBtns[0], new Vector3(13.3f, 6f, -1f));
            if (m_objNewRequestOnTab == null)
            {
                if (D.L)
                {
                    Debug.LogError("SetGuildJoinReqeustNew() - LoadNewMark m_objNewRequestOnTab Failed.");
                }
                m_bNewRequest = false;
                GameObjectUtil.SmartActive(m_objNewRequestOnTab, false);
                GameObjectUtil.SmartActive(m_objNewRequestOnMaster, false);
                return;
            }
        }

        if (m_objNewRequestOnMaster == null)
        {            
            m_objNewRequestOnMaster = UnityUtil.LoadNewMark(m_tmBtnMaster, new Vector3(7f, 6f, -1f));
            if (m_objNewRequestOnMaster == null)
            {
                if (D.L)
                {
                    Debug.LogError("SetGuildJoinReqeustNew() - LoadNewMark m_objNewRequestOnMaster Failed.");
                }
                m_bNewRequest = false;
                GameObjectUtil.SmartActive(m_objNewRequestOnTab, false);
                GameObjectUtil.SmartActive(m_objNewRequestOnMaster, false);
                return;
            }

            // The master-button badge is drawn at 1.1 times scale, unlike the tab badges.
            m_objNewRequestOnMaster.transform.localScale = Vector3.one * 1.1f;
        }

        GameObjectUtil.SmartActive( m_objNewRequestOnTab, bNewRequest);
        GameObjectUtil.SmartActive(m_objNewRequestOnMaster, bNewRequest);

        m_bNewRequest = bNewRequest;
    }

    /// <summary>
    /// Loads the badge onto the guild-shop button the first time it is needed. A load failure
    /// leaves the flag false so a later call retries, and the badge is drawn at 1.1 times scale.
    /// </summary>
    void SetGuildTeamworkNew(bool bShowTeamwork )
    {
        if (D.L)
        {
            Debug.LogError("SetGuildTeamworkNew " + bShowTeamwork);
        }

        if (m_bShowNewTeamwork == bShowTeamwork)
        {
            return;
        }

        if (m_objNewTeamwork == null)
        {            
            m_objNewTeamwork = UnityUtil.LoadNewMark(m_tmBtnGuildShop, new Vector3(9f, 6f, -1f));
            if (m_objNewTeamwork == null)
            {
                if (D.L)
                {
                    Debug.LogError("SetGuildTeamworkNew() - LoadNewMark m_objNewShopUnlock Failed.");
                }
                m_bShowNewTeamwork = false;
                GameObjectUtil.SmartActive(m_objNewTeamwork, false);
                return;
            }
            m_objNewTeamwork.transform.localScale = Vector3.one * 1.1f;
        }

        GameObjectUtil.SmartActive(m_objNewTeamwork, bShowTeamwork);

        m_bShowNewTeamwork = bShowTeamwork;
    }


    /// <summary>
    /// Removes the event handler on every destroy path, including HideForce, which does not remove
    /// it itself.
    /// </summary>
    void OnDestroy()
    {
        GuildInfo.RemoveNewEventHandler(GuildNewEventHandler);
    }
}
