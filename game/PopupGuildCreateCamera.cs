/*
 * Runs the guild popup, which has a join tab and a create tab. The join tab shows a pending join
 * request, received invites or recommended guilds. The create tab collects a name, an
 * introduction, an emblem, options and an open or closed setting, then sends a paid create
 * request. Instantiate keeps one instance. Show(res) copies the recommended guilds, Show() checks
 * the tutorial gate, and Show(delay) pushes the topbar and starts ShowAfter, which builds both
 * lists and brings in the panel. Hide saves the draft text into static fields and HideAfter
 * destroys the object one frame later, so a draft survives reopening until s_bFirst resets it.
 * Every server call locks input and shows loading, then undoes both at the start of its callback.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class PopupGuildCreateCamera : MonoBehaviour, ITopbar, IPopupCamera
{
    public delegate void DelegateHide(PopupGuildCreateCamera popup);
	/// <summary>
	/// Called by HideForce and HideAfter just before the object is destroyed. It starts as an empty
	/// delegate, so callers that never assign it are still safe to invoke.
	/// </summary>
	public PopupCashV2Camera.DelegateClose m_delegateClose = delegate() {};
	public delegate void DelegateCommand( PopupGuildCreateCamera popup, bool yes );
	public DelegateCommand m_delegateCommand = delegate(PopupGuildCreateCamera a,bool b) {};
    /// <summary>
    /// Signature of the callback that ShowPopupCamera runs after the notice's button has hidden the
    /// notice.
    /// </summary>
    public delegate void DelegateComfirm();
    
    public UIPanel					m_panel = null;
	public UIButton					m_buttonYes = null;
    public SpriteRoot m_imgBlack = null;

    public UITabButtonCtrl			m_TabCtrlGuild = null;
	/// <summary>
	/// Index 0 is the join tab root and index 1 the create tab root. InitText, ChangeTabObjs and
	/// the tooltip handlers do nothing unless both entries exist.
	/// </summary>
	public Transform[]				m_tmTabs = new Transform[2];
	
	public UIScrollList 			m_Invite_ScorllList = null;	
	public UIScrollList 			m_Approval_ScorllList = null;
	public ComboBoxHelper			m_ComboBoxOpen;
	
    public EmblemComponent		m_EmblemComponent = null;
	
	public UIEditBox				m_txtfd_GuildName = null;
    public UIEditBox				m_txtfd_GuildExplain = null;
		
    /// <summary>
    /// Selected tab index. OnYes treats 0 as "search" and any other value as "create".
    /// OnTapEventAfter refreshes it from the tab control.
    /// </summary>
    private int                 m_iCurrentTap = 0;    
    
    public Transform m_tmGold = null;
    public Transform m_tmCash = null;
    public SpriteText m_textGold = null;
    public SpriteText m_textCash = null;

    /// <summary>
    /// Read by OnEscape so the back key can be disabled while another flow owns input. It is set
    /// through SetBlockDeviceInput.
    /// </summary>
    private bool m_bBlockDeviceInput = false;
    public bool BlockDeviceInput { get { return m_bBlockDeviceInput; } }

    /// <summary>
    /// Price shown on the confirm button and sent as m_iGoldPrice in the create request.
    /// </summary>
    private int m_iCreateGold { get { return GuildInfo.CREATE_GOLD_PRICE; } }
    /// <summary>
    /// When true, the next Awake clears the saved name and intro and restores the default icon. A
    /// successful create or join sets it to true so the next popup starts blank. Awake and
    /// switching to the create tab set it to false, which keeps the draft.
    /// </summary>
    public static bool s_bFirst = true;
    // 옵션세팅
    public static string s_strGuildName = null;
    /// <summary>
    /// Hide and OnYes store the edit box text here and InitText puts it back into the boxes, so the
    /// name and intro outlive a single popup instance.
    /// </summary>
    public static string s_strGuildIntro = null;
    public static string s_strGuildIcon = null;
    /// <summary>
    /// Awake resets language, rule and zone on every instance, so only name, intro, icon and
    /// s_bPrivate carry over between openings.
    /// </summary>
    public static int s_iSelectLanguage = 0;
    public static int s_iRule = 0;
    public static int s_iZone = 1;
    /// <summary>
    /// Set by ClickGuildOpen: index 0 gives false and any other index gives true. Start selects the
    /// matching combo entry so a reopened popup shows the last choice.
    /// </summary>
    public static bool s_bPrivate = false;

    // 초대메세지 중복요청 방지.
    private PopupGuildInfoItem2 m_ReqJoinReadyscript;
	private List<GameObject> m_InvitelistItem = new List<GameObject>();
	/// <summary>
	/// Every invite row built by UpdateGuildJoinStatus, each paired with its last seen world Y.
	/// DelegateInviteListMove walks this list.
	/// </summary>
	private List<PopupScrollItem> m_realInviteItems = new List<PopupScrollItem>();
	/// <summary>
	/// Rebuilt on each invite list move with the rows currently inside the visible band.
	/// </summary>
	private List<PopupScrollItem> m_showInviteItems = new List<PopupScrollItem>();

	private List<GameObject> m_ApprovallistItem = new List<GameObject>();
	/// <summary>
	/// Every recommended-guild row built by UpdateApprovalList, with its last seen world Y, for
	/// DelegateApprovalListMove.
	/// </summary>
	private List<PopupScrollItem> m_realApprovalItems = new List<PopupScrollItem>();
	/// <summary>
	/// Rebuilt on each approval list move with the rows inside the visible band.
	/// </summary>
	private List<PopupScrollItem> m_showApprovalItems = new List<PopupScrollItem>();

    // 추천요청 길드정보.
    PopupGuildInfoItem[] m_arrayGuildInfoItems = new PopupGuildInfoItem[MAX_RECOMMEND_VIEW];
    /// <summary>
    /// Sets the length of m_arrayGuildInfoItems.
    /// </summary>
    const int MAX_RECOMMEND_VIEW = 3;
    /// <summary>
    /// Copy of the recommended guilds passed to Show(res). UpdateApprovalList builds its rows from
    /// this list.
    /// </summary>
    private List<FishingGuild> m_ApprovalGuilds = new List<FishingGuild>();

    // 길드생성 옵션값
    private GuildSearchData m_searchOption = new GuildSearchData();
    /// <summary>
    /// The first OnGuildOptionSetting call seeds default filter values. Later calls copy the static
    /// language, rule and zone instead.
    /// </summary>
    private bool m_bOptionFirstOpen = true;
        
	/// <summary>
	/// The single live instance. Instantiate sets it, HideAfter clears it, and IsExist reports it.
	/// </summary>
	public static PopupGuildCreateCamera m_PopupGuildCreate;

    /// <summary>
    /// Show(res) returns at once while this is true. HideAfter clears it.
    /// </summary>
    private bool m_bShow = false;
	
    /////////////////////////////////////////////////////////////////////////////////////
    #region Ani BG
    TimeAnimation m_aniBlack = TimeAnimation.Empty;
    /// <summary>
    /// TimeAnimation calls this with progress v. The alpha is v * 0.5, so the fully shown backdrop
    /// is at half opacity (v = 1 gives alpha 0.5). The backdrop is stretched and activated only at
    /// BeginShow and deactivated only at EndHide.
    /// </summary>
    void DelegateAniBlack(float v, TimeAnimation.Ani ani)
    {
        m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, v * 0.5f);
        if (ani == TimeAnimation.Ani.BeginShow)
        {
            UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f); // 보이는 현상을 방지한다. 유닛에서 안 감추기 때문에 문제없음
            m_imgBlack.gameObject.SetActive(true);
        }
        else if (ani == TimeAnimation.Ani.EndHide)
            m_imgBlack.gameObject.SetActive(false);
    }
    #endregion
    #region ITopBar
    /// <summary>
    /// The popup's own camera. GetGoldScreenPos and GetCashScreenPos project label positions
    /// through it.
    /// </summary>
    public Camera GetCamera()
    {
		return this.GetComponent<Camera>();
    }
    /// <summary>
    /// Topbar escape handling. It closes like the X button unless SetBlockDeviceInput(true) is in
    /// force.
    /// </summary>
    public void OnEscape()
    {
        if( D.L ) UnityEngine.Debug.Log("OnEscape");
        if( m_bBlockDeviceInput == false ) 
            OnClose();
    }
    #endregion
	#region Monobehavior members
    /// <summary>
    /// The statics are reset only on the first creation or after s_bFirst was set to true. Language
    /// follows the current game option on every Awake. The backdrop animation is created and hidden
    /// at once so nothing shows before Show.
    /// </summary>
    void Awake()
    {
        if (s_bFirst == true)
        {
            // 한번도 생성한적이 없으면 초기화
            s_bFirst = false;
            s_strGuildIntro = string.Empty;
            s_strGuildName = string.Empty;
            s_strGuildIcon = "B01/S01/F01/D00/";
        }

        s_iSelectLanguage = (int)OptionInfo.eLanguage;
        s_iRule = 0;
        s_iZone = 1;

        // Prepares the render camera and binds button callbacks on this object to its methods.
        UnityUtil.CheckRenderCamera(this,this.GetComponent<Camera>());
		UnityUtil.SetButtonScript(this);
        m_aniBlack = new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(DelegateAniBlack));
        m_aniBlack.HideJust();
		
		// The scroll lists call these whenever they move, and the delegates switch rows on or off
		// as they cross the visible band.
		m_Invite_ScorllList.m_delegateMove = DelegateInviteListMove;
		m_Approval_ScorllList.m_delegateMove = DelegateApprovalListMove;
    }

	// Use this for initialization
	void Start () {
		// InitText runs first. It fills labels, restores the draft text and formats gold and cash,
		// all before the combo box and tabs are set up.
		InitText();		
        if (m_ComboBoxOpen != null)
        {
            // Both entries route to ClickGuildOpen with their index: 0 for open, 1 for closed.
            m_ComboBoxOpen.CreateItem("#OPTION_OPEN", ClickGuildOpen);
            m_ComboBoxOpen.CreateItem("#OPTION_CLOSE", ClickGuildOpen);
            if (s_bPrivate == false)
                m_ComboBoxOpen.SetCurSelectedText(0);
            else
                m_ComboBoxOpen.SetCurSelectedText(1);
        }
        else if( D.L )
            UnityEngine.Debug.LogError("m_ComboBoxOpen == null");

        if (m_TabCtrlGuild != null)
        {
            // Tab label order matches m_tmTabs: index 0 is join and index 1 is create.
            string[] strExtraBodys = { "#GUILD_JOIN", "#GUILD_CREATE"};
            // Starts on m_iCurrentTap, which is 0 for a new instance, and reports later clicks to
            // OnTapEventAfter.
            m_TabCtrlGuild.Init(m_iCurrentTap, OnTapEventAfter, strExtraBodys);
            m_TabCtrlGuild.SetTextColor(new Color(1.0f, 1.0f, 1.0f), new Color(38.0f / 255.0f, 94.0f / 255.0f, 148.0f / 255.0f));
            ChangeTabObjs(m_iCurrentTap);
        }		
	}

    /// <summary>
    /// Returns 0 for null, empty or a single space. Otherwise it encodes the string with the
    /// platform default encoding, decodes the bytes as UTF-8 and returns the decoded length. Every
    /// caller only tests the result for &gt;= 1, so it works as a "has text" check.
    /// </summary>
    int UTF8Counter(string str)
    {
        int Count = 0;
        if (str == string.Empty || str == null || str == " ")
            return 0;
        byte[] encoded_str = System.Text.Encoding.Default.GetBytes(str);
        string tmp = System.Text.Encoding.UTF8.GetString(encoded_str);
        Count = tmp.Length;

        return Count;
    }
    /// <summary>
    /// Same guard as UTF8Counter, but the default-encoded bytes are decoded as UTF-16, so the count
    /// depends on the byte length rather than on the characters typed.
    /// </summary>
    int UnicodeCounter(string str)
    {
        int Count = 0;
        if (str == string.Empty || str == null || str == " ")
            return 0;
        byte[] encoded_str = System.Text.Encoding.Default.GetBytes(str);
        string tmp = System.Text.Encoding.Unicode.GetString(encoded_str);
        Count = tmp.Length;

        return Count;
    }
    /// <summary>
    /// Requires both tab roots. It localizes the labels of both tabs, then for each edit box
    /// installs a commit handler that hides the placeholder "Text_Desc" while the box has text, and
    /// puts back any saved draft. It ends with SetShow so the gold and cash labels are filled
    /// before the first frame.
    /// </summary>
    void InitText()
    {
        if (m_tmTabs == null || m_tmTabs.Length < 2)
            return;
        UnityUtil.SetChildObjText(m_tmTabs[0], "02_Text_Invite", "#APPROVAL_READY_GUILD", true, true);
        UnityUtil.SetChildObjText(m_tmTabs[0], "04_Text_Guild", "#RECOMMEND_GUILD", true, true);
        UnityUtil.SetChildObjText(m_tmTabs[0], "03_BG_Guild_Invite_list/Text_Desc", "#GUILD_REQJOIN_EXP2", true, true);

        UnityUtil.SetChildObjText(m_tmTabs[1], "02_Text_Invite", "#GUILD_NAME", true, true);
        UnityUtil.SetChildObjText(m_tmTabs[1], "04_Text_Guild", "#GUILD_INTRODUCTION_INPUT", true, true);
        UnityUtil.SetChildObjText(m_tmTabs[1], "06_Text_Guild_Emblem", "#GUILD_EMBLEM", true, true);
        UnityUtil.SetChildObjText(m_tmTabs[1], "07_Text_Guild_Open", "#GUILD_OPEN_SETTING", true, true);
        UnityUtil.SetChildObjText(m_tmTabs[1], "10_Btn_Edit_Emblem/control_text", "#EDIT", true, true);
        
        UnityUtil.SetChildObjText(m_tmTabs[1], "08_Text_Guild_Emblem_Exp", "#EMBLEM_BTN_EXP", true, true);

        UnityUtil.SetChildObjText(m_tmTabs[1], "11_Btn_Setting/control_text", "#GUILD_OPTION_SETTING", true, true);
        UnityUtil.SetChildObjText(m_tmTabs[1], "12_Btn_ComboBox/btn/control_text", "#OPTION_OPEN", true, true);
        UnityUtil.SetChildObjText(m_tmTabs[1], "03_EditBox_GuildName/Text_Desc", "#EDIT_NAME_DESC", true, true);
        UnityUtil.SetChildObjText(m_tmTabs[1], "05_EditBox_GuildExp/Text_Desc", "#EDIT_EXP_DESC", true, true);

        if (m_txtfd_GuildName != null)
        {
            // Runs on commit. The placeholder shows again when the committed filtered text is null
            // or empty.
            m_txtfd_GuildName.SetCommitDelegate(delegate()
                {
                    if (m_txtfd_GuildName.FilteredText != null && UTF8Counter(m_txtfd_GuildName.FilteredText) >= 1)
                        UnityUtil.SetChildObjActive(m_tmTabs[1], "03_EditBox_GuildName/Text_Desc", false);
                    else
                        UnityUtil.SetChildObjActive(m_tmTabs[1], "03_EditBox_GuildName/Text_Desc", true);
                });
            // Puts back a name saved by Hide or OnYes and hides the placeholder. With no saved
            // name the placeholder stays visible.
            if (s_strGuildName != null && UTF8Counter(s_strGuildName) >= 1)
            {
                m_txtfd_GuildName.SetText(s_strGuildName, false, m_txtfd_GuildName.maxWidth, m_txtfd_GuildName.maxCharacter, m_txtfd_GuildName.characterSize);
                UnityUtil.SetChildObjActive(m_tmTabs[1], "03_EditBox_GuildName/Text_Desc", false);
            }
            else
            {
                UnityUtil.SetChildObjActive(m_tmTabs[1], "03_EditBox_GuildName/Text_Desc", true);
            }
        }
        if (m_txtfd_GuildExplain != null)
        {
            m_txtfd_GuildExplain.SetCommitDelegate(delegate()
            {
                if (m_txtfd_GuildExplain.FilteredText != null && UTF8Counter(m_txtfd_GuildExplain.FilteredText) >= 1)
                    UnityUtil.SetChildObjActive(m_tmTabs[1], "05_EditBox_GuildExp/Text_Desc", false);
                else
                    UnityUtil.SetChildObjActive(m_tmTabs[1], "05_EditBox_GuildExp/Text_Desc", true);
            });
            if (s_strGuildIntro != null && UTF8Counter(s_strGuildIntro) >= 1)
            {
                m_txtfd_GuildExplain.SetText(s_strGuildIntro, true, m_txtfd_GuildExplain.maxWidth, m_txtfd_GuildExplain.maxCharacter, m_txtfd_GuildExplain.characterSize);
                UnityUtil.SetChildObjActive(m_tmTabs[1], "05_EditBox_GuildExp/Text_Desc", false);
            }
            else
            {
                UnityUtil.SetChildObjActive(m_tmTabs[1], "05_EditBox_GuildExp/Text_Desc", true);
            }
        }        
        
        // 버튼
		UnityUtil.SetChildObjText(this.transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnName", "#SEARCH_GUILD", true, false);
        // The price is formatted with group separators, so 10000 shows as "10,000" under an
        // English culture.
        UnityUtil.SetChildObjText(this.transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnPrice", string.Format("{0:n0}", m_iCreateGold), false, false);

        SetShow();
    }

    /// <summary>
    /// Index 0 (join tab) shows only the "search guild" text. Any other index shows the gold icon
    /// and the price for creating.
    /// </summary>
    void ChangeBtnConfirm( int idx )
    {
       if (idx == 0)
       {
           UnityUtil.SetChildObjActive(this.transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnName", true);
           UnityUtil.SetChildObjActive(this.transform, "PopupMainPanel/BG_TAIL/BTN_Yes/IMG_ICON", false);
           UnityUtil.SetChildObjActive(this.transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnPrice", false);
       }
       else
       {
           UnityUtil.SetChildObjActive(this.transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnName", false);
           UnityUtil.SetChildObjActive(this.transform, "PopupMainPanel/BG_TAIL/BTN_Yes/IMG_ICON", true);
           UnityUtil.SetChildObjActive(this.transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnPrice", true);
       }
    }

    /// <summary>
    /// First hides the "no invites" text and any pending-request row, then branches on
    /// GetMyGuildJoinState. Above 100 everything stays hidden. Exactly 100 shows the
    /// pending-request row. Otherwise, if invites exist, the invite list is rebuilt; with no
    /// invites the list is hidden and the text shown.
    /// </summary>
    void UpdateGuildJoinStatus()
    {
        UnityUtil.SetChildObjActive(m_tmTabs[0], "03_BG_Guild_Invite_list/Text_Desc", false);
        if (m_ReqJoinReadyscript != null)
        {
            m_ReqJoinReadyscript.gameObject.SetActive(false);
        }
        
        int nMyGuildState = GuildInfo.GetMyGuildJoinState();
        if(nMyGuildState > 100)
        {
            // nothing
        }
        // 가입요청 / 요청중 
        else if (nMyGuildState == 100)
        {
            if(m_Invite_ScorllList.gameObject.activeSelf == true)
                m_Invite_ScorllList.gameObject.SetActive(false);

            GameObject tmpObj = null;
            // The pending-request row is loaded and instantiated only once; later calls reuse the
            // same component. If the resource fails to load, no row appears.
            if (m_ReqJoinReadyscript == null)
            {
                GameObject objItem = (GameObject)Resources.Load("UI/PopupPanel/PopupGuildInfoItem2");
                if (objItem != null)
                {
                    tmpObj = GameObject.Instantiate(objItem);
                }
            }

            if (tmpObj != null)
            {
                tmpObj.name = "PopupGuildInfoItem2";
                tmpObj.transform.parent = m_tmTabs[0];
                // Fixed position inside the join tab, above the list area.
                tmpObj.transform.localPosition = new Vector3(0.0f, 45.75f, -2.5f);
                m_ReqJoinReadyscript = tmpObj.GetComponent<PopupGuildInfoItem2>();
            }
            if (m_ReqJoinReadyscript != null)
            {
                m_ReqJoinReadyscript.gameObject.SetActive(true);
                // The row receives the current guild data and calls OnReqJoinCancel when the user
                // cancels or refreshes.
                m_ReqJoinReadyscript.Init(GuildInfo.Data, OnReqJoinCancel);
            }
        }
        // 초대리스트
        else if (GuildInfo.ListInvite.Count > 0 && m_Invite_ScorllList != null)
        {
            if (m_Invite_ScorllList.gameObject.activeSelf == false)
                m_Invite_ScorllList.gameObject.SetActive(true);

            // Clears the old rows and the tracked list together so the move delegate never touches
            // destroyed rows.
            m_Invite_ScorllList.ClearList(true);

            GameObject objItem = (GameObject)Resources.Load("UI/PopupPanel/PopupGuildInfoItem3");
            m_realInviteItems.Clear();
            for (int i = 0; i < GuildInfo.ListInvite.Count; i++)
            {
                FishingGuildInvite guildinvitedata = GuildInfo.ListInvite[i];
                if (guildinvitedata == null)
                {
                    if (D.L) UnityEngine.Debug.LogError("Error ( guildinvite == null ) i = " + i);
                    continue;
                }

                IUIListObject item = m_Invite_ScorllList.CreateItem(objItem);
                // The name prefix is the index in GuildInfo.ListInvite, so skipped null entries
                // leave gaps in the numbering.
                item.gameObject.name = i + "_PopupGuildInfoItem3";
                PopupGuildInfoItem3 script = item.gameObject.GetComponent<PopupGuildInfoItem3>();
                script.Init(i, guildinvitedata, OnInviteAccept);
                PopupScrollItem popupitem = new PopupScrollItem();
                popupitem.m_gameObj = item.gameObject;
                // Stores the starting world Y so the first move compares against where the row was
                // built.
                popupitem.m_fOldY = item.gameObject.transform.position.y;
                m_realInviteItems.Add(popupitem);

                // Only rows 0 to 2 start active. Later rows stay inactive until the move delegate
                // sees them cross into the band.
                if (i > 2)
                {
                    popupitem.m_gameObj.SetActive(false);
                }
            }
        }
        else
        {
            if (m_Invite_ScorllList.gameObject.activeSelf == true)
                m_Invite_ScorllList.gameObject.SetActive(false);

            // 1. 가입요청 진행시 --> 이 새팅은 위쪽 함수에서 컨트롤 한다.
            // 2. 길드탈퇴 진행시 : 가입 요청이 남아있으면 진행중으로 표시, 초대요청이 남아있으면 처리하지 않고 ,  없으면 노출
            UnityUtil.SetChildObjActive(m_tmTabs[0], "03_BG_Guild_Invite_list/Text_Desc", true);
        }
    }

    /// <summary>
    /// Rebuilds the recommended-guild rows from m_ApprovalGuilds. Nulls are skipped, and so is any
    /// guild for which GuildInfo.IsSearchGuild returns false. Rows with an index above 4 start
    /// inactive. The index counts skipped entries too: if entry 1 is skipped, rows 0, 2, 3 and 4
    /// show and row 5 starts hidden.
    /// </summary>
    void UpdateApprovalList()
    {
        // 요청가능길드 리스트
        m_Approval_ScorllList.ClearList(true);

        GameObject objItem = (GameObject)Resources.Load("UI/PopupPanel/PopupGuildInfoItem");
        m_realApprovalItems.Clear();        
        for (int i = 0; i < m_ApprovalGuilds.Count; i++)
        {
            FishingGuild guilddata = m_ApprovalGuilds[i];
            if (guilddata == null)
            {
                if (D.L) UnityEngine.Debug.LogError("Error ( guildinfo == null ) i = " + i);
                continue;
            }

            // 자기 목록 제거
            if (GuildInfo.IsSearchGuild(guilddata.m_nGuildUID) == false)
                continue;

            IUIListObject item = m_Approval_ScorllList.CreateItem(objItem);
            item.gameObject.name = i + "_PopupGuildInfoItem";
            PopupGuildInfoItem script = item.gameObject.GetComponent<PopupGuildInfoItem>();
            // Pressing join on a row goes to OnReqJoin with that row's guild data.
            script.Init(i, guilddata, OnReqJoin);
            PopupScrollItem popupitem = new PopupScrollItem();
            popupitem.m_gameObj = item.gameObject;
            popupitem.m_fOldY = item.gameObject.transform.position.y;
            m_realApprovalItems.Add(popupitem);

            if (i > 4)
            {
                popupitem.m_gameObj.SetActive(false);
            }
        }        
    }

    /// <summary>
    /// Pushes the current static emblem ID into the emblem preview, when one is assigned.
    /// </summary>
    void UpdateEmblemUI()
    {
        if (m_EmblemComponent != null)
        {
            m_EmblemComponent.EmblemID = s_strGuildIcon;
        }
    }

	/// <summary>
	/// Takes idx modulo 2 to choose which root is active, so idx 3 shows the create tab. The
	/// confirm button is updated to match.
	/// </summary>
	void ChangeTabObjs( int idx )
	{
		if (m_tmTabs == null || m_tmTabs.Length < 2 )
            return;

		m_tmTabs[idx%2].gameObject.SetActive(true);
		m_tmTabs[(idx+1)%2].gameObject.SetActive(false);
		ChangeBtnConfirm(idx);
	}

	/// <summary>
	/// A join state of 100 or more blocks any tab change: a notice is shown and nothing is updated.
	/// Otherwise the tab UI and roots switch and m_iCurrentTap takes the control's SelectedIndex.
	/// Entering the create tab sets s_bFirst to false so the draft is kept.
	/// </summary>
	void OnTapEventAfter(int idx)
	{
		if(GuildInfo.GetMyGuildJoinState() >= 100)
		{
            if (D.L) UnityEngine.Debug.LogError("Error Req Join Guild!");
            ShowPopupCamera("#CANNOT_GUILDCREATE", delegate()
            {
            });
			return;
		}
		if(m_TabCtrlGuild != null)
		{
            m_TabCtrlGuild.UpdateUI(idx);
            ChangeTabObjs(idx);
            m_iCurrentTap = m_TabCtrlGuild.SelectedIndex;
		    if( idx == 1)
                s_bFirst = false;
		}
	}
	/// <summary>
	/// Advances the backdrop fade every frame.
	/// </summary>
	void Update()
	{
        m_aniBlack.Update();
	}

	/// <summary>
	/// On the join tab it opens the search filter. On the create tab the name must be 2 to 12
	/// UTF-16 units, and an intro of more than 80 is rejected; both values are stored in the
	/// statics as they are read. The create request is then built from the statics. A 1-letter name
	/// fails, 12 letters pass and 13 fail. Null text counts as length 0 and also fails.
	/// </summary>
	void OnYes()
	{
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		if(m_TabCtrlGuild != null)
		{
			if(m_iCurrentTap == 0)
			{
                PopupSearch();				
			}
			else
            {
            	if(m_txtfd_GuildName != null)
				{
					int strlen = 0;
					string tmpText = m_txtfd_GuildName.GetFilteredText();
					if( tmpText != null )
					{
						strlen = tmpText.Length;
                        s_strGuildName = tmpText;
					}
					// Validation returns before any input lock, so nothing has to be undone on
					// this path.
					if( strlen < 2 || strlen > 12)
					{
						ShowPopupCamera("#ErrorMsg_FishingResGuildCreate-4", delegate()
						{
						});
						return;
					}
				}
			    if(m_txtfd_GuildExplain != null)
				{
					int strlen = 0;
					string tmpText = m_txtfd_GuildExplain.GetFilteredText();
					if( tmpText != null )
					{
						strlen = tmpText.Length;
                        s_strGuildIntro = tmpText;
					}
					if( strlen > 80)
					{
						ShowPopupCamera("#ErrorMsg_FishingResGuildCreate-7", delegate()
						{
						});
						return;
					}
				}
                // Input stays locked and loading stays visible until the callback below runs.
                UIManager.SafeLockInput();
                PluginManager.Instance.ShowLoading();

				FishingReqGuildCreate req = new FishingReqGuildCreate();
				req.m_iGoldPrice = m_iCreateGold;
                req.m_strName = s_strGuildName;
                req.m_strInfo = s_strGuildIntro;
                req.m_strIcon = s_strGuildIcon;
                req.m_iLanguageCode = s_iSelectLanguage;
                req.m_iRule = s_iRule;
                req.m_iZone = s_iZone;
                req.m_bPrivate = s_bPrivate;

				PhpManager.Instance.SendRequest(req, delegate(FishingResGuildCreate res)
				{
					UIManager.SafeUnlockInput();
                    PluginManager.Instance.HideLoading();

					if(res.IsReturnFail)
					{
                        // Return code -2 is handled as not enough gold, which offers the gold
                        // shop. Every other failure shows the generic protocol error.
                        if (res.m_iReturnCode == -2)
                            Popup_BuyFail_NotEnoughGold();
                        else
                            PopupCamera.ShowProtocolErrorMsg(res);

                        if (D.L) UnityEngine.Debug.LogError("FishingReqGuildCreate fail");
						return;	
					}
					else
					{

                        // After a successful create, the next popup starts blank. This one hides
                        // and the guild manager popup opens.
                        s_bFirst = true;
                        Hide();						
						GuildInfo.ShowGuildPopup((bool _response) =>{}, null, GuildInfo.eGUILD_SHOW_POPUP.MGR);
					}
				});
			}
		}		
	}
	
	/// <summary>
	/// Blocks input for 0.5 s so a tap that is still in progress cannot dismiss the notice at once.
	/// Pressing the button hides the notice and then calls func, so func must not be null; every
	/// caller here passes an empty delegate.
	/// </summary>
	void ShowPopupCamera(string strMsg, DelegateComfirm func )
    {
        PluginManager.LockInputTimer(0.5f);

		PopupCamera tmpPopup = PopupCamera.Instantiate();		
		tmpPopup.m_delegateHide = delegate(PopupCamera popup)
		{
			
		};
		tmpPopup.m_delegateCommand = delegate(PopupCamera popup2, bool yes) 
		{				
			popup2.Hide();
			func();
		};		
		tmpPopup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
        tmpPopup.m_buttonYes.LocalizedText = "#Error_Done";
		tmpPopup.m_textContents.LocalizedText = strMsg;
		tmpPopup.Show();
	}
	
	/// <summary>
	/// Opens the newer search filter. When it closes, whatever its arguments, the join status and
	/// the recommended list are rebuilt from GuildInfo and m_ApprovalGuilds.
	/// </summary>
	void PopupSearch()
	{
		PopupSearchFilterV2Camera tmpComp = PopupSearchFilterV2Camera.Instantiate();
		if (tmpComp != null)
		{
			tmpComp.m_delegateClose = delegate(GuildSearchDataV2 searchOption, bool bClock)
			{
				UpdateGuildJoinStatus();
				UpdateApprovalList();
			};
			tmpComp.Show();
		}
	}
	
	/// <summary>
	/// Each tooltip handler plays the confirm sound, finds a named button inside one tab root and
	/// shows a localized tooltip anchored to its right. If the button is missing, only the sound
	/// plays.
	/// </summary>
	void OnToolTipPress01()
	{
		if (m_tmTabs == null || m_tmTabs.Length < 2 )
			return;
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		GameObject tmpObj = UnityUtil.GetChildObjGameObj(m_tmTabs[0], "01_BTN_ToolTip");
		if (tmpObj == null)
		{
			return;
		}
		string strMessage = Localization.Get("#GUILD_JOIN_LIST_EXP");		
		GParticleCamera.ShowToolTip(strMessage, tmpObj.transform, TextAnchor.MiddleRight);
	}
	
	void OnToolTipPress02()
	{
		if (m_tmTabs == null || m_tmTabs.Length < 2 )
			return;
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		GameObject tmpObj = UnityUtil.GetChildObjGameObj(m_tmTabs[1], "01_BTN_ToolTip");
		if (tmpObj == null)
		{
			return;
		}
		string strMessage = Localization.Get("#GUILD_CREATE_EXP_01");		
		GParticleCamera.ShowToolTip(strMessage, tmpObj.transform, TextAnchor.MiddleRight);
	}
	
	void OnToolTipPress03()
	{
		if (m_tmTabs == null || m_tmTabs.Length < 2 )
			return;
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		GameObject tmpObj = UnityUtil.GetChildObjGameObj(m_tmTabs[1], "13_BTN_ToolTip");
		if (tmpObj == null)
		{
			return;
		}
		string strMessage = Localization.Get("#GUILD_CREATE_EXP_02");		
		GParticleCamera.ShowToolTip(strMessage, tmpObj.transform, TextAnchor.MiddleRight);
	}
	
	/// <summary>
	/// Like the other three, but it anchors on the join tab's "06_BTN_ToolTip".
	/// </summary>
	void OnToolTipPress04()
	{
		if (m_tmTabs == null || m_tmTabs.Length < 2 )
			return;
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		GameObject tmpObj = UnityUtil.GetChildObjGameObj(m_tmTabs[0], "06_BTN_ToolTip");
		if (tmpObj == null)
		{
			return;
		}
		string strMessage = Localization.Get("#GUILD_JOIN_LIST_EXP02");		
		GParticleCamera.ShowToolTip(strMessage, tmpObj.transform, TextAnchor.MiddleRight);
	}

    /// <summary>
    /// Opens the emblem picker preset to the current icon. OK stores the new ID in the static, so
    /// it outlives this instance, and refreshes the preview.
    /// </summary>
    void OnEditEmblem()
    {
        PopupEmblemSelectCamera outPopup = PopupEmblemSelectCamera.Instantiate();
        if (outPopup != null)
        {
			outPopup.m_delegateOK = delegate(string emblemID)
			{
                s_strGuildIcon = emblemID;
                if(D.L) UnityEngine.Debug.LogError("PopupGuildCreateCamera.s_strGuildIcon = " + s_strGuildIcon);
                UpdateEmblemUI();                
			};
			outPopup.Show(s_strGuildIcon);
        }
    }

    /// <summary>
    /// Join request from a recommended-guild row. It is sent as a non-invite join.
    /// </summary>
    void OnReqJoin(PopupGuildInfoItem item, FishingGuild guilddata)
    {
        SendFishingReqGuildJoinReq(guilddata.m_nGuildUID);
    }

    /// <summary>
    /// With bReflash true, it clears GuildInfo locally, raises the invite event and rebuilds the
    /// join area without calling the server. Otherwise it asks the server to cancel the pending
    /// request.
    /// </summary>
    void OnReqJoinCancel(PopupGuildInfoItem2 item, FishingGuild guilddata , bool bReflash)
    {
        if (bReflash == true)
        {
            GuildInfo.Clear();
            GuildInfo.SetGuildNewEventData(GuildInfo.eGUILD_NEW_TYPE.GUILD_INVITE);
            UpdateGuildJoinStatus();
        }
        else
            SendFishingReqGuildJoinReqCancel(guilddata.m_nGuildUID);
    }

    /// <summary>
    /// Blocks input briefly, then accepts or deletes the invite through the two-argument overload,
    /// using the invite's guild UID.
    /// </summary>
    void OnInviteAccept(PopupGuildInfoItem3 item, FishingGuildInvite guildinvitedata, bool bYes)
    {
        PluginManager.LockInputTimer(0.5f);
        SendFishingReqGuildJoinReq(guildinvitedata.m_guild.m_nGuildUID, bYes);
    }

    /// <summary>
    /// Sends a non-invite join request. On success the next popup starts blank, both areas are
    /// rebuilt (a join state of 100 now shows the pending row), the request event is raised and a
    /// confirmation notice appears. On failure only the error is shown.
    /// </summary>
    void SendFishingReqGuildJoinReq(long nGuildUID)
    {
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();

        FishingReqGuildJoinReq req = new FishingReqGuildJoinReq();
        req.m_nGuildUID = nGuildUID;
        req.m_bIsInvite = false;

        PhpManager.Instance.SendRequest(req, delegate(FishingResGuildJoinReq res)
            {
                UIManager.SafeUnlockInput();
                PluginManager.Instance.HideLoading();

                if (res.IsReturnFail)
                {
                    PopupCamera.ShowProtocolErrorMsg(res);
                    return;
                }
                s_bFirst = true;

                UpdateGuildJoinStatus();
                UpdateApprovalList();

                GuildInfo.SetGuildNewEventData(GuildInfo.eGUILD_NEW_TYPE.USER_REQ_JOIN);

                ShowPopupCamera("#GUILD_REQ_JOIN_AFTER_DESC", delegate()
                    {
                    });
                
            });
    }

    /// <summary>
    /// On success only the join area is rebuilt, which drops the pending row, and the request event
    /// is raised. The recommended list is not rebuilt.
    /// </summary>
    void SendFishingReqGuildJoinReqCancel(long nGuildUID)
    {
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();

        FishingReqGuildJoinReqCancel req = new FishingReqGuildJoinReqCancel();
        
        PhpManager.Instance.SendRequest(req, delegate(FishingResGuildJoinReqCancel res)
            {
                UIManager.SafeUnlockInput();
                PluginManager.Instance.HideLoading();

                if (res.IsReturnFail)
                {
                    PopupCamera.ShowProtocolErrorMsg(res);
                    return;
                }
                
                UpdateGuildJoinStatus();

                GuildInfo.SetGuildNewEventData(GuildInfo.eGUILD_NEW_TYPE.USER_REQ_JOIN);
            });
    }

    /// <summary>
    /// With bYes true it joins as an invited member. On success the popup hides and the guild
    /// manager opens, raising the invite event once that popup responds. With bYes false it deletes
    /// the invite on the server.
    /// </summary>
    void SendFishingReqGuildJoinReq(long nGuildUID, bool bYes)
    {
        if (bYes == true)
        {
            UIManager.SafeLockInput();
            PluginManager.Instance.ShowLoading();

            FishingReqGuildJoinReq req = new FishingReqGuildJoinReq();
            req.m_nGuildUID = nGuildUID;
            req.m_bIsInvite = true;
            PhpManager.Instance.SendRequest(req, delegate(FishingResGuildJoinReq res)
                {
                    UIManager.SafeUnlockInput();
                    PluginManager.Instance.HideLoading();

                    if (res.IsReturnFail)
                    {
                        PopupCamera.ShowProtocolErrorMsg(res);
                        return;
                    }

                    s_bFirst = true;
                    Hide();
                    GuildInfo.ShowGuildPopup((bool _response) =>{
                        GuildInfo.SetGuildNewEventData(GuildInfo.eGUILD_NEW_TYPE.GUILD_INVITE);
                    }, null, GuildInfo.eGUILD_SHOW_POPUP.MGR);
                });
        }
        else
        {
            /// 길드 초대요청 삭제.
            UIManager.SafeLockInput();
            PluginManager.Instance.ShowLoading();

            FishingReqGuildInviteDelete req = new FishingReqGuildInviteDelete();
            req.m_nGuildInviteUID = nGuildUID;
            PhpManager.Instance.SendRequest(req, delegate(FishingResGuildInviteDelete res)
                {
                    UIManager.SafeUnlockInput();
                    PluginManager.Instance.HideLoading();

                    if (res.IsReturnFail)
                    {
                        PopupCamera.ShowProtocolErrorMsg(res);
                        return;
                    }

                    // The local invite is removed with the same value that was sent, so the
                    // rebuilt list no longer contains it.
                    GuildInfo.RemoveInviteGuild(req.m_nGuildInviteUID);
                    UpdateGuildJoinStatus();
                    GuildInfo.SetGuildNewEventData(GuildInfo.eGUILD_NEW_TYPE.GUILD_INVITE);
                });
        }        
    }

    /// <summary>
    /// Opens the option filter in guild-modify mode, then fills it with the current settings. The
    /// first opening uses the game language, zone 0 with the Pacific flag added, and rule 0, not
    /// the statics that Awake set. Later openings copy the static language, rule and zone.
    /// InitItems runs after Show.
    /// </summary>
    void OnGuildOptionSetting()
    {
        PopupSearchFilterCamera tmpComp = PopupSearchFilterCamera.Instantiate();
        tmpComp.SetGetFilterDelegate(SearchFilterClose);
        tmpComp.Show();
        m_searchOption.type = SearchFilterCameraType.Guild_modify;        
        if (m_bOptionFirstOpen == false)
        {            
            m_searchOption.iLanguageCode = s_iSelectLanguage;
            m_searchOption.iRule = s_iRule;
            m_searchOption.iZone = s_iZone;          
        }
        else
        {
            // 최초 생성시
            m_bOptionFirstOpen = false;

            m_searchOption.iLanguageCode = (int)OptionInfo.eLanguage;
            m_searchOption.iZone = 0;
            // The zone is passed by ref and also receives the return value.
            m_searchOption.iZone = UnityUtil.OnMapZoneFlag(ref m_searchOption.iZone, (int)FishingMap.eZONE.PACIFIC_FLAG);
            m_searchOption.iRule = 0;
        }

        tmpComp.InitItems(m_searchOption);        
    }

    /// <summary>
    /// Always keeps the returned data, but the statics change only on confirm. Because later
    /// openings overwrite language, rule and zone from the statics, values from a cancelled filter
    /// do not come back.
    /// </summary>
    void SearchFilterClose(GuildSearchData data, bool bConfirm)
    {
        if(D.L) UnityEngine.Debug.Log(data.iLanguageCode);

        m_searchOption = data;

        if (bConfirm == true)
        {
            s_iSelectLanguage = m_searchOption.iLanguageCode;
            s_iRule = m_searchOption.iRule;
            s_iZone = m_searchOption.iZone;
        }
    }
    
    #endregion
    #region public members
    /// <summary>
    /// Returns at once while m_bShow is set. A null res with a live instance destroys that
    /// instance. Otherwise the recommended guilds are copied and the show sequence begins.
    /// </summary>
    public void Show(FishingResGuildUpdate res)
    {
        if (m_bShow == true)
            return;

        if (res == null && m_PopupGuildCreate != null)
        {
            GameObject.Destroy(m_PopupGuildCreate.gameObject);
            m_PopupGuildCreate = null;
            return;
        }

        m_ApprovalGuilds.Clear();
        for (int i = 0; i < res.m_listRecommendGuild.Count; i++)
        {
            m_ApprovalGuilds.Add(res.m_listRecommendGuild[i]);
        }

        Show();
    }

    /// <summary>
    /// If the guild tutorial step is unfinished, the NPC dialog shows and this method calls itself
    /// again when the dialog closes. It keeps doing so until the step is finished, and only then is
    /// the popup shown after a 0.01 s delay.
    /// </summary>
    void Show()
    {
        if (GuildTutInfo.IsFinish("EV_GUILD_SL") == false)
        {
            PopupNpcDialogCamera popup = GuildTutInfo.ShowSatisfyLevel();
            popup.m_delegateClose = delegate()
            {
                Show();
            };
            return;
        }

        m_buttonYes.LocalizedText = "#SEARCH_GUILD";
        Show(0.01f);
    }

    /// <summary>
    /// The topbar is pushed at once. The lists are built and the panel comes in from the coroutine.
    /// </summary>
    public void Show(float delay)
    {
		GParticleCamera.PushTopbar(this);
		StartCoroutine(ShowAfter(delay));
    }
    /// <summary>
    /// Shows at once, with no list rebuild, no delay and no sound.
    /// </summary>
    public void ShowForce()
	{   // 레디 카메리시 설정된 카메라 보이게 하기
		PopupCameraManager.Push(this, GetType().ToString());
        UnityUtil.SetRenderCamera(this);
        GParticleCamera.PushTopbar(this);
        m_aniBlack.Show(true);
        m_panel.BringIn();
    }

    /// <summary>
    /// Tears down in the same frame with DestroyImmediate. Unlike Hide, it does not copy the edit
    /// box text into the statics.
    /// </summary>
    public void HideForce()
	{
        GParticleCamera.PopTopbar(this);
        PopupCameraManager.Pop(this);
		m_panel.Dismiss();
        m_aniBlack.Show(false);
        if (m_delegateClose != null)
            m_delegateClose();
		DestroyImmediate(gameObject);
    }	

    /// <summary>
    /// X button: plays the close sound, then follows the normal Hide path.
    /// </summary>
    void OnClose()
    {
        SoundManager.Instance.PlayXButtonSound();
        Hide();
    }
    /// <summary>
    /// Saves the filtered name and intro into the statics before the edit boxes are destroyed.
    /// HideAfter then waits a frame.
    /// </summary>
    public void Hide()
	{
        GParticleCamera.PopTopbar(this);
        s_strGuildName = m_txtfd_GuildName.GetFilteredText();
        s_strGuildIntro = m_txtfd_GuildExplain.GetFilteredText();
        StartCoroutine(HideAfter());
	}

    /// <summary>
    /// Controls whether OnEscape may close the popup.
    /// </summary>
    public void SetBlockDeviceInput(bool inputBlock)
    {
        m_bBlockDeviceInput = inputBlock;
    }
    #endregion
	
    #region IEnumerator member
	/// <summary>
	/// Emblem and join status are built in the same frame. After one frame the recommended list is
	/// built, and the invite "new" marker is cleared because the invites are now on screen. After
	/// the delay, the popup registers with the camera manager, fades in the backdrop, brings in the
	/// panel and plays the pop-up sound.
	/// </summary>
	IEnumerator ShowAfter(float delay)
	{		
        UpdateEmblemUI();
        UpdateGuildJoinStatus();
        
        yield return null;        
        UpdateApprovalList();

        GuildInfo.RemoveGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_INVITE);

        yield return new WaitForSeconds(delay);
		PopupCameraManager.Push(this, GetType().ToString());
        UnityUtil.SetRenderCamera(this);
        m_aniBlack.Show(true);
        m_panel.BringIn();
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}
    /// <summary>
    /// Waits one frame, then unregisters and runs the dismiss, fade and close callback. Destroy
    /// takes effect at the end of the frame, so the singleton and m_bShow are still cleared
    /// afterwards.
    /// </summary>
    IEnumerator HideAfter()
	{
        yield return null;
        PopupCameraManager.Pop(this);
        m_panel.Dismiss();
        m_aniBlack.Show(false);
        if (m_delegateClose != null)
            m_delegateClose();	// 닫기 이벤트 발생
        Destroy(this.gameObject);
        m_PopupGuildCreate = null;
        m_bShow = false;
    }

    /// <summary>
    /// Closes the gold warning either way. Yes opens the gold shop.
    /// </summary>
    void DelegatePopupGetMoreGold(PopupCamera popup, bool yes)
    {
        popup.Hide();
        if (yes == true)        
        {
            PopupCashV2Camera popupCash = PopupCashV2Camera.InstantiateGoldShop();
            popupCash.m_delegateClose = delegate()
            {
            	
            };
            popupCash.Show();
        }
    }

    /// <summary>
    /// Combo selection callback: index 0 means open, any other index means private.
    /// </summary>
    public void ClickGuildOpen(int index)
    {
        if (D.L) UnityEngine.Debug.LogError("ClickGuildOpen = " + index);

        if (index == 0)
            s_bPrivate = false;
        else
            s_bPrivate = true;        
    }

    /// <summary>
    /// When the gold shop is enabled, the warning offers a button to buy gold, handled by
    /// DelegatePopupGetMoreGold. Otherwise a plain message is shown.
    /// </summary>
    public void Popup_BuyFail_NotEnoughGold()
    {
        if (PopupCashV2Camera.EnableGoldShop)
        {
            PopupCamera tmpPopup = PopupCamera.Instantiate();
            tmpPopup.m_delegateHide = delegate(PopupCamera popup)
            {

            };
            tmpPopup.m_delegateCommand = DelegatePopupGetMoreGold;            
            tmpPopup.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughGold";            
            tmpPopup.m_buttonYes.LocalizedText = "#ButtonGetMoreGold";
            tmpPopup.Show();
        }
        else
            PopupCamera.InstantiateSimple("#BuyWaitFail_NotEnoughGold");
    }

    #endregion
    #region static member
    /// <summary>
    /// Loads and instantiates the prefab only while no instance exists. Repeated calls return the
    /// same object. If the prefab lacks this component, the new object is destroyed and null is
    /// returned.
    /// </summary>
    public static PopupGuildCreateCamera Instantiate()
    {
        if (m_PopupGuildCreate == null)
        {
            UnityEngine.Object tmp = Resources.Load("UI/PopupPanel/PopupGuildCreateCamera");//resource
            if (null == tmp)
            {
                if (D.L) UnityEngine.Debug.LogError("Resources.Load(PopupGuildCreateCamera) fail");
                return null;
            }
            GameObject go = GameObject.Instantiate(tmp) as GameObject;
            m_PopupGuildCreate = go.GetComponent<PopupGuildCreateCamera>();
            if (null == m_PopupGuildCreate)
            {
                if (D.L) UnityEngine.Debug.LogError("Resources.Load(PopupGuildCreateCamera) -> GetComponent<PopupGuildCreateCamera>() fail");
                GameObject.Destroy(go);
                return null;
            }
        }
        return m_PopupGuildCreate;
    }

    public static bool IsExist
    {
        get
        {
            if (m_PopupGuildCreate == null)
                return false;

            return true;
        }
    }
    #endregion
    #region inner class
    /// <summary>
    /// Pairs a list row with the world Y it had at the last move check, so the move delegates can
    /// detect when it crosses the band edge.
    /// </summary>
    public class PopupScrollItem
    {
        public GameObject m_gameObj = null;
        public float m_fOldY = -9999.0f;
    }
    #endregion


    /// <summary>
    /// The band is the list's world Y plus or minus half the viewable height plus 12. With a height
    /// of 100 and the list at Y 0, the band is -62 to 62. A row moving from 70 to 50 enters the
    /// band and is activated. Rows change state only when crossing an edge; rows that stay on one
    /// side keep their current state.
    /// </summary>
    void DelegateInviteListMove()
    {
        float fOffsetY = 12.0f;
        float nYBound = (m_Invite_ScorllList.viewableArea.y / 2) + fOffsetY;
        float fRealCenterY = m_Invite_ScorllList.transform.position.y + nYBound;
        float fRealCenterY2 = m_Invite_ScorllList.transform.position.y - nYBound;


        m_showInviteItems.Clear();

        foreach (PopupScrollItem item in m_realInviteItems)
        {
            float fYPos = item.m_gameObj.transform.position.y;
            float fOldPos = item.m_fOldY;
            item.m_fOldY = fYPos;
            // is in a bound false
            bool bNotInbound = (fYPos > fRealCenterY || fYPos < fRealCenterY2);
            bool bOldInbound = (fOldPos > fRealCenterY || fOldPos < fRealCenterY2);

            if (bNotInbound != bOldInbound)
            {
                if (bNotInbound == true)
                    item.m_gameObj.SetActive(false);
                else
                    item.m_gameObj.SetActive(true);
            }

            if (bNotInbound == false)
            {
                m_showInviteItems.Add(item);
            }
        }
    }


    /// <summary>
    /// Same band test as the invite list, with a margin of 18. A viewable height of 100 gives plus
    /// or minus 68 around the list's Y.
    /// </summary>
    void DelegateApprovalListMove()
    {
        float fOffsetY = 18.0f;
        float fOffsetY_Bound = fOffsetY / 2.0f;
        float nYBound = (m_Approval_ScorllList.viewableArea.y / 2) + fOffsetY;
        float fRealCenterY = m_Approval_ScorllList.transform.position.y + nYBound;
        float fRealCenterY2 = m_Approval_ScorllList.transform.position.y - nYBound;

        m_showApprovalItems.Clear();
        foreach (PopupScrollItem item in m_realApprovalItems)
        {            
            float fYPos = item.m_gameObj.transform.position.y;
            float fOldPos = item.m_fOldY;
            item.m_fOldY = fYPos;
            // is in a bound false
            bool bNotInbound = (fYPos > fRealCenterY || fYPos < fRealCenterY2);
            bool bOldInbound = (fOldPos > fRealCenterY || fOldPos < fRealCenterY2);

            if (bNotInbound != bOldInbound)
            {
                if (bNotInbound == true)
                    item.m_gameObj.SetActive(false);
                else
                    item.m_gameObj.SetActive(true);
            }

            if (bNotInbound == false)
            {
                m_showApprovalItems.Add(item);
            }
        }
    }

    /// <summary>
    /// Returns this popup as a Component for GParticleCamera.GetFirstXpScreenPos.
    /// </summary>
    public Component GetComponent()
    {
        return this;
    }

    /// <summary>
    /// Screen position of the gold label, used as a target for effects.
    /// </summary>
    public Vector3 GetGoldScreenPos()
    {
        return GetCamera().WorldToScreenPoint(m_tmGold.position);
    }

    public Vector3 GetCashScreenPos()
    {
        return GetCamera().WorldToScreenPoint(m_tmCash.position);
    }

    public Vector3 GetXpScreenPos()
    {
        return GParticleCamera.GetFirstXpScreenPos(this.GetComponent());
    }

    /// <summary>
    /// Energy and the two guild positions return this transform's local position rather than a
    /// label position.
    /// </summary>
    public Vector3 GetEnergyScreenPos()
    {
        return transform.localPosition;
    }

    public Vector3 GetGuildGoldPos()
    {
        return transform.localPosition;
    }

    public Vector3 GetGuildPointPos()
    {
        return transform.localPosition;
    }

    // 골드
    public void SetGold()
    {
        // The start value is parsed from the displayed text with commas removed, so this needs the
        // label to hold only digits and the current culture's group separators (as SetShow writes
        // it). A value beyond int range would make int.Parse throw.
        string strgold = m_textGold.Text.Replace(",", string.Empty);
        int cashdata = int.Parse(strgold, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
        StartCoroutine(SetGoldAfter(cashdata, UserInfo.Data.m_iGold));
    }

    // 초기화
    public void SetShow()
    {
        // Formats both amounts with group separators. If gold wraps onto more than one line it is
        // shrunk to fit; otherwise its size is set back to 5.
        m_textGold.Text = string.Format("{0:n0}", UserInfo.Data.m_iGold);
        m_textCash.Text = string.Format("{0:n0}", UserInfo.Data.m_iCash);

        if (m_textGold.GetDisplayLineCount() > 1)
            Localization.ResizeToSinglelineText(m_textGold, m_textGold.Text);
        else if(m_textGold.characterSize != 5.0f)
            m_textGold.SetCharacterSize(5.0f);
    }

    // 캐쉬
    public void SetCash()
    {
        string strcash = m_textCash.Text.Replace(",", string.Empty);  // 이전 데이타
        // Starts the count animation from the amount shown now to the current cash.
        int cashdata = int.Parse(strcash, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
        StartCoroutine(SetCashAfter(cashdata, UserInfo.Data.m_iCash));
    }

    /// <summary>
    /// These topbar members have empty bodies, so changes to experience, energy and guild values do
    /// not update this popup.
    /// </summary>
    public void SetExp()
    {
    }
    public void SetEnergy()
    {
    }

    // 길드 골드
    public void SetGuildGold()
    {
    }

    // 길드 포인트
    public void SetGuildPoint()
    {
    }

    /// <summary>
    /// Counts the gold label from start to end over 1 second of real time, so time scale has no
    /// effect, with cubic ease-out. The do/while runs at least one frame. The last pass may
    /// overshoot the time, so the exact end value is written after the loop. The resize check runs
    /// every frame because the digit count changes.
    /// </summary>
    IEnumerator SetGoldAfter(int start, int end)
    {
        SpriteText text = m_textGold;
        float last = Time.realtimeSinceStartup;
        float life = 1.0f;
        float delta = 0.0f;
        do
        {
            delta = Time.realtimeSinceStartup - last;
            float r = delta / life;
            int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.CubicOut, r, 1.0f, start, end);
            text.Text = string.Format("{0:n0}", cur);

            if (m_textGold.GetDisplayLineCount() > 1)
                Localization.ResizeToSinglelineText(m_textGold, m_textGold.Text);
            else if (m_textGold.characterSize != 5.0f)
                m_textGold.SetCharacterSize(5.0f);

            yield return null;
        } while (delta < life);
        text.Text = string.Format("{0:n0}", end);

        if (m_textGold.GetDisplayLineCount() > 1)
            Localization.ResizeToSinglelineText(m_textGold, m_textGold.Text);
        else if (m_textGold.characterSize != 5.0f)
            m_textGold.SetCharacterSize(5.0f);
    }

    /// <summary>
    /// Same timing and easing as the gold count, without the single-line resize.
    /// </summary>
    IEnumerator SetCashAfter(int start, int end)
    {
        SpriteText text = m_textCash;
        float last = Time.realtimeSinceStartup;
        float life = 1.0f;
        float delta = 0.0f;
        do
        {
            delta = Time.realtimeSinceStartup - last;
            float r = delta / life;
            int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.CubicOut, r, 1.0f, start, end);
            text.Text = string.Format("{0:n0}", cur);
            yield return null;
        } while (delta < life);
        text.Text = string.Format("{0:n0}", end);
    }

    /// <summary>
    /// Empty for this popup.
    /// </summary>
    public void UpdateCurLebi()
    {
    }
}
