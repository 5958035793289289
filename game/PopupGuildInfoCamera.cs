/*
 * Shows a guild's details as a popup with three tabs (info, member list, battle match) and a
 * footer button whose label and behaviour depend on the POPUP_TYPE passed to Show. A caller gets
 * the cached instance from Instantiate, sets the delegates, then calls Show. Show stores the type
 * and guild and starts ShowAfter, which fills the tabs through InitText, lays out the header,
 * registers the popup with PopupCameraManager and fades in the black backdrop. Footer clicks reach
 * the caller through m_delegateCommand. Closing runs HideAfter, which pops, destroys the object
 * and clears the static instance so the next Instantiate loads a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupGuildInfoCamera : MonoBehaviour, IPopupCamera
{
    /// <summary>
    /// Receives the footer result: true from OnYes (after any invite warning has been accepted) and
    /// false from OnCancel.
    /// </summary>
    public DelegateCommand m_delegateCommand = null;
    /// <summary>
    /// Starts as a no-op so callers need not set it; it is invoked when the popup is torn down and
    /// from OnClose.
    /// </summary>
    public PopupCashV2Camera.DelegateClose m_delegateClose = () => { };

    public UIPanel m_panel = null;    
    public UIButton m_buttonYes = null;
    public SpriteRoot m_imgBlack = null;
    public GameObject m_objBtnClose = null;
    public SpriteRoot m_imgHeadTabShadow = null;
    public Transform m_tmTabRoot = null;
    /// <summary>
    /// Parallel arrays indexed by tab: SetHeaderWithCloseBtn loops over m_imgTabWhite's length and
    /// reads the same index from this array and from m_imgTabBlue, so all three need at least that
    /// many entries.
    /// </summary>
    public Transform[] m_tmTabButton = null;
    public SpriteRoot[] m_imgTabWhite = null;
    public SpriteRoot[] m_imgTabBlue = null;

    public UITabButtonCtrl m_TabCtrlGuild = null;

    /// <summary>
    /// The three tab content roots; ChangeTabObjs activates exactly one of them and does nothing
    /// when fewer than three are assigned.
    /// </summary>
    public Transform[] m_tmTabs = null;

    public GuildInfoPanel m_GuildInfoPanel = null;
    public GuildMemberPanel m_GuildMemberPanel = null;
    public GuildBattleMatchPanel m_GuildMatchPanel = null;

    private UIButton m_btnGray = null;

	/// <summary>
	/// Fade of the black backdrop; Update must tick it every frame for DelegateAniBlack to be
	/// called.
	/// </summary>
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

    /// <summary>
    /// Selected tab index, starting on the first tab; after each tap it is copied from the tab
    /// control's SelectedIndex.
    /// </summary>
    private int m_iCurrentTap = 0;
    /// <summary>
    /// When true, OnEscape ignores the back key; set through SetBlockDeviceInput.
    /// </summary>
    private bool m_bBlockDeviceInput = false;
    private POPUP_TYPE m_ePopupType = POPUP_TYPE.NONE;
    private FishingGuild m_FishingGuild = null;

    public delegate void DelegateComfirm( bool bYes );
    public delegate void DelegateCommand( PopupGuildInfoCamera popup, bool bYes );
    public delegate void DelegateHide( PopupGuildInfoCamera popup );

    public enum POPUP_TYPE
    {
        NONE = 0,
        GUILD_JOIN_CANCEL,
        GUILD_INVITE_ACCEPT,
        GUILD_REQ_JOIN,
        GUILD_CANNOT_REQ_JOIN,
        GUILD_INFO,
    }

    public class PopupScrollItem
    {
        public GameObject m_gameObj = null;

        public float m_fOldY = -9999;
    }

    public bool BlockDeviceInput
    {
        get { return m_bBlockDeviceInput; }
    }

    /// <summary>
    /// Cached instance returned by Instantiate; only HideAfter clears it.
    /// </summary>
    static public PopupGuildInfoCamera m_PopupGuildInfo = null;
    /// <summary>
    /// Makes Show ignore a second call while the popup is open; reset at the end of HideAfter.
    /// </summary>
    private bool m_bShow = false;

    /// <summary>
    /// Backdrop alpha is half the animation value, so a fully shown fade (v = 1) gives alpha 0.5.
    /// The sprite is resized to 1.1 times full size and enabled as showing begins, and disabled
    /// only once hiding has finished, so the fade-out stays visible.
    /// </summary>
    private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
    {
        m_imgBlack.Color = new Color(1, 1, 1, v * 0.5f);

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
    /// The device back key closes the popup unless input is blocked.
    /// </summary>
    public void OnEscape()
    {
        if (D.L) { Debug.Log("OnEscape"); }

        if (m_bBlockDeviceInput == false)
        {
            OnClose();
        }
    }


    void Awake()
    {
        UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());

        UnityUtil.SetButtonScript(this);

        // 0.2 is the fade duration given to TimeAnimation; HideJust puts the backdrop straight
        // into its hidden state until ShowAfter fades it in.
        m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
        m_aniBlack.HideJust();
    }

    void Start()
    {
        if (m_TabCtrlGuild != null)
        {
            // Titles are localisation keys, one per tab, in tab-index order.
            string[] tabTitles = new string[] { "#GUILD_INFO", "#GUILD_MEMBER", "#GUILD_BATTLE_INFO" };
            m_TabCtrlGuild.Init(m_iCurrentTap, OnTapEventAfter, tabTitles);
            // Two text colours for the tab labels: white, and a blue of RGB 38, 94, 148 out of
            // 255.
            m_TabCtrlGuild.SetTextColor(new Color(1f, 1f, 1f), new Color(38f / 255f, 94f / 255f, 148f / 255f));
            // Shows only the content root of the starting tab.
            ChangeTabObjs(m_iCurrentTap);
        }
    }

    /// <summary>
    /// Runs from ShowAfter once the type and guild are set. It first resets the footer to a centred
    /// Yes button with the Delete button hidden, then relabels them per popup type, and finally
    /// fills the three tab panels from m_FishingGuild; NONE keeps the prefab's label.
    /// </summary>
    void InitText()
    {
        if (m_tmTabs != null && m_tmTabs.Length >= 3)
        {
            UnityUtil.SetChildObjText(m_tmTabs[1], "GuildMemberListPanel/BG_BODY_Search/0_BG_Desc/Text_Desc", "#GUILD_MEMBERLIST_EXP", true, true);
        }

        GameObject gameObjBtnYes = UnityUtil.GetChildObjGameObj(transform, "PopupMainPanel/BG_TAIL/BTN_Yes");
        GameObject gameObjBtnDel = UnityUtil.GetChildObjGameObj(transform, "PopupMainPanel/BG_TAIL/3_BTN_Delete");

        if (gameObjBtnYes != null)
            gameObjBtnYes.transform.localPosition = new Vector3(0.0f, 10.2f, -0.1f);
        if (gameObjBtnDel != null)
            gameObjBtnDel.SetActive(false);

        if (m_ePopupType == POPUP_TYPE.GUILD_JOIN_CANCEL)
        {
            UnityUtil.SetChildObjText(transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnName", "#GUILD_JOIN_CANCEL", true, true);            
        }
        else if (m_ePopupType == POPUP_TYPE.GUILD_INVITE_ACCEPT)
        {
            // Invitation popups show both buttons, so Yes moves right to x = 24, beside the Delete
            // button.
            if (gameObjBtnDel != null)
                gameObjBtnDel.SetActive(true);
            if (gameObjBtnYes != null)
                gameObjBtnYes.transform.localPosition = new Vector3(24.0f, 10.2f, -0.1f);

            UnityUtil.SetChildObjText(transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnName", "#GUILD_INVITE_ACCEPT", true, true);
            UnityUtil.SetChildObjText(transform, "PopupMainPanel/BG_TAIL/3_BTN_Delete/Text_Delete", "#GUILD_INVITE_CANCEL", true, true);
        }
        else if (m_ePopupType == POPUP_TYPE.GUILD_REQ_JOIN)
        {
            UnityUtil.SetChildObjText(transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnName", "#GUILD_REQ_JOIN", true, true);
        }
        else if (m_ePopupType == POPUP_TYPE.GUILD_INFO)
        {
            UnityUtil.SetChildObjText(transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnName", "#ButtonOK", true, true);
        }
        else if (m_ePopupType == POPUP_TYPE.GUILD_CANNOT_REQ_JOIN)
        {
            UnityUtil.SetChildObjText(transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnName", "#GUILD_REQ_JOIN", true, true);
            // The Yes button is swapped for a grey copy that carries the explanation message.
            SetButtonGray(m_buttonYes, ref m_btnGray, "#GUILD_CANNOT_REQ_JOIN_DESC");
        }
        
        if (m_FishingGuild != null)
        {
            if (m_GuildInfoPanel != null)
            {
                m_GuildInfoPanel.SetData(m_FishingGuild, 0);
            }

            if (m_GuildMemberPanel != null)
            {
                List<FishingGuildMember> buff = new List<FishingGuildMember>();

                // Only members with a grade above 100 are listed: a grade of 100 is skipped, 101
                // is kept.
                for (int i = 0; i < m_FishingGuild.m_listMember.Count; ++i)
                {
                    FishingGuildMember member = m_FishingGuild.m_listMember[i];
                    if (member.m_iGrade <= 100)
                    { continue; }

                    buff.Add(member);
                }

                m_GuildMemberPanel.SetGuildMemberList(buff, ClickDelegateWithData);
            }

            if (m_GuildMatchPanel != null)
            {
                m_GuildMatchPanel.Init(m_FishingGuild);
            }
        }

        // InitUI runs even when no guild data was given.
        if (m_GuildMemberPanel != null)
        {
            m_GuildMemberPanel.InitUI();
        }
    }

    /// <summary>
    /// Member row click: opens a user info popup for that member, with this guild as context and
    /// the member's level set.
    /// </summary>
    void ClickDelegateWithData(PopupGuildMemberItem item)
    {
        if (item != null)
        {
            PopupUserInfoCamera popup = PopupUserInfoCamera.Instantiate();
            if (popup != null)
            {
                popup.Init(PopupUserInfoCamera.UIType.GuildMemberInfo, m_FishingGuild);
                popup.SetLevelText(item.Data.m_iLevel);
                popup.Show(item.Data.m_strHubID, item.Data.m_nHubUID);
            }
        }
    }

    /// <summary>
    /// Activates tab idx modulo 3 and deactivates the other two; for idx 1, tab 1 is shown and tabs
    /// 2 and 0 are hidden. idx must be non-negative, because C# % keeps the sign of its left
    /// operand.
    /// </summary>
    void ChangeTabObjs(int idx)
    {
        if (m_tmTabs != null && m_tmTabs.Length >= 3)
        {
            m_tmTabs[idx % 3].gameObject.SetActive(true);
            m_tmTabs[(idx + 1) % 3].gameObject.SetActive(false);
            m_tmTabs[(idx + 2) % 3].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Tab control callback: refreshes the tab visuals and content, then stores the control's
    /// selected index rather than idx itself.
    /// </summary>
    void OnTapEventAfter(int idx)
    {
        if (m_TabCtrlGuild != null)
        {
            m_TabCtrlGuild.UpdateUI(idx);

            ChangeTabObjs(idx);

            m_iCurrentTap = m_TabCtrlGuild.SelectedIndex;
        }
    }

    void Update()
    {
		m_aniBlack.Update();
	}

    void OnToolTipPress01()
    {
        if (D.L) { Debug.LogError("OnToolTipPress01"); }
    }

    void OnToolTipPress02()
    {
        if (D.L) { Debug.LogError("OnToolTipPress02"); }
    }

    /// <summary>
    /// ref lets the grey button made on the first call be stored in the caller's field and reused.
    /// A null msg restores the normal button; any other msg hides it and shows the grey copy with
    /// the same label and msg as its message. The real button's layer is set to Show_Input in both
    /// cases.
    /// </summary>
    void SetButtonGray(UIButton btn, ref UIButton btn_gray, string msg)
    {        
        UnityUtil.SetLayerRecursively(btn, UnityLayer.Show_Input);

        if (btn_gray == null)
        {
            btn_gray = ButtonGray.CreateButtonSameSize(btn);
        }

        if (msg == null)
        {
            btn_gray.transform.gameObject.SetActive(false);
            btn.transform.gameObject.SetActive(true);
        }
        else
        {
            btn.transform.gameObject.SetActive(false);
            btn_gray.transform.gameObject.SetActive(true);

            if (btn.spriteText != null)
            {
                btn_gray.LocalizedText = btn.spriteText.Text;
            }

            ButtonGray.SetMessage(btn_gray, msg);
        }
    }

    /// <summary>
    /// Ignored while already shown; otherwise records the type and guild and shows after a 0.01
    /// delay, which ShowAfter waits out with WaitForSeconds.
    /// </summary>
    public void Show(POPUP_TYPE eType, FishingGuild fishingguild)
    {
        if (m_bShow == true)
            return;

        m_ePopupType = eType;        
        m_bShow = true;
        m_FishingGuild = fishingguild;

        Show(0.01f);
    }

    public void Show(float delay)
    {
        StartCoroutine(ShowAfter(delay));
    }

    /// <summary>
    /// Shows at once, without the text setup, header layout, delay or popup sound that ShowAfter
    /// adds.
    /// </summary>
    public void ShowForce()
    {
        PopupCameraManager.Push(this, this.GetType().ToString());
        UnityUtil.SetRenderCamera(this);

        m_aniBlack.Show(true);

        m_panel.BringIn();
    }

    /// <summary>
    /// Tears down within the call: DestroyImmediate removes the object at once, and unlike
    /// HideAfter this leaves the static instance and m_bShow as they are.
    /// </summary>
    public void HideForce()
    {
        PopupCameraManager.Pop(this);

        m_panel.Dismiss();
        m_aniBlack.Show(false);

        if (m_delegateClose != null)
        {
            m_delegateClose();
        }

        DestroyImmediate(gameObject);
    }

    /// <summary>
    /// Close button and back key path: Hide only starts a coroutine, so the sound and delegate
    /// below run before the popup is torn down.
    /// </summary>
    void OnClose()
    {
        Hide();

        SoundManager.Instance.PlayXButtonSound();

        if (m_delegateClose != null)
        {
            m_delegateClose();
        }
    }

    void OnYes()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        // A join request while invitations are pending first asks for confirmation, and the
        // command fires only if the warning is accepted; other types fire it directly.
        if (m_ePopupType == POPUP_TYPE.GUILD_REQ_JOIN)
        {            
            if(GuildInfo.ListInvite.Count > 0)
            {
                DelegateComfirm fn_warn = delegate(bool bYESS)                
                {
                    if (bYESS && m_delegateCommand != null)
                    {
                        m_delegateCommand(this, true);
                    }
                };

                ShowPopupCamera("#GUILD_REQ_JOIN_WARNNING", fn_warn);
            }
            else if (m_delegateCommand != null)
            {
                m_delegateCommand(this, true);
            }
        }
        else if (m_delegateCommand != null)
        {
            m_delegateCommand(this, true);
        }
    }

    void OnCancel()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);

        if (m_delegateCommand != null)
        {
            m_delegateCommand(this, false);
        }
    }

    public void Hide()
    {
        StartCoroutine(HideAfter());
    }

    /// <summary>
    /// Waits out the delay, builds the text and header, then waits one more frame before
    /// registering the camera, fading in the backdrop and bringing the panel in.
    /// </summary>
    IEnumerator ShowAfter(float delay)
    {
        yield return new WaitForSeconds(delay);

        InitText();

        SetHeaderLayout();

        yield return null;

        PopupCameraManager.Push(this, this.GetType().ToString());
        UnityUtil.SetRenderCamera(this);

        m_aniBlack.Show(true);

        m_panel.BringIn();

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
    }

    /// <summary>
    /// Waits one frame, pops the camera, dismisses the panel and starts the fade-out, then destroys
    /// the object. Destroy takes effect at the end of the frame, so the static instance and m_bShow
    /// are still reset afterwards.
    /// </summary>
    IEnumerator HideAfter()
    {
        yield return null;

        PopupCameraManager.Pop(this);

        m_panel.Dismiss();
        m_aniBlack.Show(false);

        if (m_delegateClose != null)
        {
            m_delegateClose();
        }

        Destroy(gameObject);

        m_PopupGuildInfo = null;
        m_bShow = false;
    }

    /// <summary>
    /// GUILD_INFO has no close button; every other type shows one.
    /// </summary>
    void SetHeaderLayout()
    {
        switch (m_ePopupType)
        {
            case POPUP_TYPE.GUILD_INFO:
                SetHeaderWithCloseBtn(false);
                break;
            default:
                SetHeaderWithCloseBtn(true);
                break;
        }        
    }

    /// <summary>
    /// Two fixed layouts. With the close button the shadow is 102 wide, tabs sit 33 apart and the
    /// root is at x = -8; without it the shadow is 119 wide, tabs sit 39 apart and the root is at
    /// 0. Tab i goes to (i - 1) times the interval, so three tabs land at -33, 0, 33 or at -39, 0,
    /// 39.
    /// </summary>
    void SetHeaderWithCloseBtn(bool showCloseBtn)
    {
        Vector3 tmPos = Vector3.zero;

        m_objBtnClose.SetActive(showCloseBtn);

        float tabRootBackPosX = 0.0f;
        float fIntervalX = 0.0f;
        float fSizeOfWX = m_imgTabWhite[0].width;
        float fSizeOfBX = m_imgTabBlue[0].width;

        if (showCloseBtn == true)
        {
            m_imgHeadTabShadow.SetSize(102.0f, 17.0f);
            tabRootBackPosX = -8.0f;            
            fIntervalX = 33.0f;
            fSizeOfWX = 34.0f;
            fSizeOfBX = 35.0f;
        }
        else
        {
            m_imgHeadTabShadow.SetSize(119.0f, 17.0f);
            tabRootBackPosX = 0.0f;            
            fIntervalX = 39.0f;
            fSizeOfWX = 40.0f;
            fSizeOfBX = 41.0f;
        }


        tmPos = m_imgHeadTabShadow.transform.localPosition;
        tmPos.x = tabRootBackPosX;
        m_imgHeadTabShadow.transform.localPosition = tmPos;

        tmPos = m_tmTabRoot.localPosition;
        tmPos.x = tabRootBackPosX;
        m_tmTabRoot.localPosition = tmPos;

        for (int i = 0; i < m_imgTabWhite.Length; i++)
        {
            Transform tmButton = m_tmTabButton[i];
            TransformUtil.LocalPositionX(tmButton, (i - 1) * fIntervalX);

            SpriteRoot imgWhite = m_imgTabWhite[i];
            imgWhite.SetWidth(fSizeOfWX);

            SpriteRoot imgBlue = m_imgTabBlue[i];
            imgBlue.SetWidth(fSizeOfBX);
        }
    }

    /// <summary>
    /// Returns the cached instance, or loads the prefab from Resources. It logs and returns null if
    /// the prefab is missing or lacks this component, and in the second case it destroys the
    /// spawned object.
    /// </summary>
    static public PopupGuildInfoCamera Instantiate()
    {
        if (m_PopupGuildInfo == null)
        {
            Object res = Resources.Load("UI/PopupPanel/PopupGuildInfoCamera");
            if (null == res)
            {
                if (D.L) { Debug.LogError("Resources.Load(PopupGuildInfoCamera) fail"); }
                return null;
            }

            GameObject obj = GameObject.Instantiate(res) as GameObject;
            m_PopupGuildInfo = obj.GetComponent<PopupGuildInfoCamera>();
            if (null == m_PopupGuildInfo)
            {
                if (D.L) { Debug.LogError("Resources.Load(PopupGuildInfoCamera) -> GetComponent<PopupGuildInfoCamera>() fail"); }
                GameObject.Destroy(obj);
                return null;
            }
        }

        return m_PopupGuildInfo;
    }

    public void SetBlockDeviceInput(bool inputBlock)
    {
        m_bBlockDeviceInput = inputBlock;
    }

    /// <summary>
    /// Opens a one-button notice with msg after locking input with 0.5; when answered, the notice
    /// hides itself and then passes bYes on to func.
    /// </summary>
    private void ShowPopupCamera(string strMsg, DelegateComfirm func)
    {
        PluginManager.LockInputTimer(0.5f);

        PopupCamera popup = PopupCamera.Instantiate();
        popup.m_delegateHide = delegate(PopupCamera popup2)
        {
        };

        popup.m_delegateCommand = delegate(PopupCamera popup2, bool bYes)
        {
            popup2.Hide();
            func(bYes);
        };

        popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
        popup.m_buttonYes.LocalizedText = "#Error_Done";
        popup.m_textContents.LocalizedText = strMsg;
        popup.Show();
    }
}
