/*
 * Shows a guild search filter popup. Awake fills six combo boxes, and their selection callbacks
 * write indices into a GuildSearchDataV3. OnYes turns that data and the typed name into a
 * FishingReqGuildSearch2 request: a successful reply opens PopupGuildSearchV2Camera with the
 * returned guilds, and a failed one shows the protocol error. Show and Hide each defer their work
 * one frame through a coroutine. HideAfter reports the filter data, whether Yes was pressed and
 * the join-free flag to the two delegates before it destroys the object, while a 0.2 s
 * TimeAnimation driven from Update fades a half-transparent black overlay in and out.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupSearchFilterV3Camera : MonoBehaviour, IPopupCamera
{
    public UIPanel m_panel;
    public SpriteRoot m_imgBlack;
    public SpriteText m_textSearchField;
    public UIEditBox m_editBox_seachGuild;
    public ComboBoxHelper m_comboBoxLanguage;
	public ComboBoxHelper m_comboBoxJoinFree;
    public ComboBoxHelper m_comboBoxLeague;
    public ComboBoxHelper m_comboBoxMemberCount;
    public ComboBoxHelper m_comboBoxWinRate;
    public ComboBoxHelper m_comboBoxLevel;
    public SpriteText m_textTitle;
    public SpriteText m_textLanguage;
    public SpriteText m_textJoinFree;
    public SpriteText m_textLeague;
    public SpriteText m_textMemberCount;
    public SpriteText m_textWinRate;
    public SpriteText m_textLevel;
    public UIButton m_btnClose;
    public UIButton m_btnYes;

    /// <summary>
    /// Static, so the guard in Show is shared by every instance of this popup; only Hide clears it,
    /// and a Show while it is set does nothing.
    /// </summary>
    static bool m_bShow = false;

    /// <summary>
    /// Set by the search result popup's join callback and passed to m_delegateJoinFree when this
    /// popup hides.
    /// </summary>
    bool m_bJoinFree = false;
    bool m_bInitUI = false;
    /// <summary>
    /// Set true only in OnYes and reset by OnClose; HideAfter passes it to m_delegateClose as the
    /// confirm flag.
    /// </summary>
    bool m_bConfirm = false;
    public static PopupSearchFilterV3Camera Instance = null;

    public static bool IsExists
    {
        get
        {
            return Instance != null;
        }
    }

    public delegate void DelegateGetFilterData(GuildSearchDataV3 data, bool confirm);
    /// <summary>
    /// Both delegates default to empty lambdas, so HideAfter can invoke them without null checks
    /// when no caller has assigned them.
    /// </summary>
    public DelegateGetFilterData m_delegateClose = (GuildSearchDataV3 a, bool b) => { };
    public System.Action<bool> m_delegateJoinFree = (bool a) => { };

    /// <summary>
    /// Holds the selected combo index for each filter; InitItems may replace it, and its Get
    /// methods turn the indices into request values.
    /// </summary>
    GuildSearchDataV3 m_guildSearchData = new GuildSearchDataV3();

    TimeAnimation m_aniBlack = TimeAnimation.Empty;

    public new Camera GetCamera()
    {
        return GetComponent<Camera>();
    }


    /// <summary>
    /// Overlay alpha is half the animation value, so a fully shown overlay is 0.5 alpha; at
    /// BeginShow it is sized to 1.1 times full screen and enabled, and at EndHide it is disabled.
    /// </summary>
    void DelegateAniBlack(float v, TimeAnimation.Ani ani)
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

    public void OnEscape()
    {
        if (D.m_bEnableLog) Debug.Log("OnEscape");
        OnClose();
    }

    void OnClose()
    {
        if (D.m_bEnableLog) Debug.Log("OnClose");
        m_bConfirm = false;
        SoundManager.Instance.PlayXButtonSound();
        Hide();
    }

    void OnYes()
    {
        if (D.m_bEnableLog) Debug.Log("OnYes");

        m_bConfirm = true;
        // sound
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        // Input stays locked and the loading indicator shown until the server callback below
        // releases both, whether the reply fails or succeeds.
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();

        FishingReqGuildSearch2 req = new FishingReqGuildSearch2();
        req.m_strName = m_editBox_seachGuild.GetFilteredText();
        // Each search starts from the first page with recommendation off; every other field comes
        // from the current filter selections.
        req.m_iPage = 0;
        req.m_iLanguageCode = m_guildSearchData.iLanguageCode;
        req.m_iRecommend = 0;
        req.m_iLeague = m_guildSearchData.GetLeague();
        req.m_strMemberCount = m_guildSearchData.GetMemberCount();
        req.m_iWinRate = m_guildSearchData.GetWinRate();
        req.m_strLevel = m_guildSearchData.GetLevel();
        req.m_iJoinFree = m_guildSearchData.iJoinFree;

        PhpManager.Instance.SendRequest(req, (res) =>
        {
            if (D.m_bEnableLog) Debug.LogError( "res, " + req.ToString() + ", " + res.m_iReturnCode );

            UIManager.SafeUnlockInput();
            PluginManager.Instance.HideLoading();

            if (res.IsReturnFail)
            {
                PopupCamera.ShowProtocolErrorMsg(res);
            }
            else
            {
                PopupGuildSearchV2Camera popupSearch = PopupGuildSearchV2Camera.Instantiate();
                popupSearch.SetList(res.m_listGuild);
                // Hide is called before m_bJoinFree is set, but HideAfter waits one frame before
                // invoking m_delegateJoinFree, so the value set here is the one reported.
                popupSearch.m_delJoinReqSuccess = (bJoinFree) =>
                {
                    Hide();
                    m_bJoinFree = bJoinFree;
                };
                popupSearch.Show();
            }
        });
    }

    void Awake()
    {
        Instance = this;
        // Starts the overlay fully hidden without playing the fade.
        m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
        m_aniBlack.HideJust();

        m_textTitle.LocalizedText = "#SEARCH_GUILD";
        m_textSearchField.LocalizedText = "#GuildSearch_input";

        m_editBox_seachGuild.SetCommitDelegate(DelegateEditBoxCommit);

        #region 語系
        m_textLanguage.LocalizedText = "#GuildSearch_Filter_language";
        m_textLanguage.SetCharacterSize(5f);
        m_textLanguage.ResizeByLineCount(2);
        // Builds 15 items. Item 0 is All and item k shows language option k, so the item index is
        // always the language code plus one; code 2 is item 3, and OnSelectLanguage subtracts one
        // again, turning All into -1.
        for (int i = -1; i < 14; i++)
        {
            if (i == -1)
            {
                m_comboBoxLanguage.CreateItemWithDynamicText(Localization.Get("#S7_Tab_All"), 96, true, OnSelectLanguage);
            }
            else
            {
                m_comboBoxLanguage.CreateItemWithDynamicText(Localization.Get("#OptionLanguage" + (i + 1).ToString()), 96, true, OnSelectLanguage);
            }
            
        }
        // Preselects the current game language, using the same plus-one offset.
        m_comboBoxLanguage.SetCurSelectedText((int)OptionInfo.eLanguage + 1);
        m_guildSearchData.iLanguageCode = (int)OptionInfo.eLanguage;
        #endregion
        #region 自由加入
        string[] JoinFreeArray = { "#S7_Tab_All", "#On", "#Off" };
        m_textJoinFree.LocalizedText = "#JoinFree";
        m_textJoinFree.SetCharacterSize(5f);
        m_textJoinFree.ResizeByLineCount(2);
        // The item index is stored directly as iJoinFree: 0 for All, 1 for On, 2 for Off.
        for (int i = 0; i < JoinFreeArray.Length; i++)
            m_comboBoxJoinFree.CreateItem(JoinFreeArray[i], OnSelectJoinFree);
        #endregion
        #region 等級
        string[] leagueArray = { "#S7_Tab_All", "#GuildFilter_BronzeT1", "#GuildFilter_BronzeT2", "#GuildFilter_BronzeT3", 
            "#GuildFilter_SilverT1", "#GuildFilter_SilverT2", "#GuildFilter_SilverT3", "#GuildFilter_GoldT1", "#GuildFilter_GoldT2",
        "#GuildFilter_GoldT3", "#GuildFilter_Platinum"};
        m_textLeague.LocalizedText = "#GuildSearch_Filter_league";
        m_textLeague.SetCharacterSize(5f);
        m_textLeague.ResizeByLineCount(2);
        for (int i = 0; i < leagueArray.Length; i++)
            m_comboBoxLeague.CreateItem(leagueArray[i], OnSelectLeague);
        #endregion
        #region 人數
        string[] memberCountArray = { "#S7_Tab_All", "5-10", "10-20", "20-30", "30-40", "40-50" };
        m_textMemberCount.LocalizedText = "#GuildSearch_Filter_member";
        m_textMemberCount.SetCharacterSize(5f);
        m_textMemberCount.ResizeByLineCount(2);
        for (int i = 0; i < memberCountArray.Length; i++)
            m_comboBoxMemberCount.CreateItem(memberCountArray[i], OnSelectMemberCount);
        #endregion
        #region 勝率
        string[] WinRateArray = { "#S7_Tab_All", "25%", "50%", "75%" };
        m_textWinRate.LocalizedText = "#GuildSearch_Filter_win";
        m_textWinRate.SetCharacterSize(5f);
        m_textWinRate.ResizeByLineCount(2);
        for (int i = 0; i < WinRateArray.Length; i++)
        {
            if (i == 0)
			{
                m_comboBoxWinRate.CreateItem(WinRateArray[i], OnSelectWinRate);
            }
			else
			{
                // Entries other than All are localized with their percentage inserted, so index 1
                // carries 25%.
                m_comboBoxWinRate.CreateItem(Localization.Get("#GuildFilter_OrMore", WinRateArray[i]), OnSelectWinRate);
            }
        }
        #endregion
        #region 等級
        string[] LevelArray = { "#S7_Tab_All", "1-4", "5-7", "8-9", "10" };
        m_textLevel.LocalizedText = "#GuildSearch_Filter_level";
        m_textLevel.SetCharacterSize(5f);
        m_textLevel.ResizeByLineCount(2);
        // The bound 4 matches the five LevelArray entries, with index 0 being All.
        for (int i = 0; i <= 4; i++)
        {
            if (i == 0) 
			{
                m_comboBoxLevel.CreateItem(LevelArray[i], OnSelectLevel);
            }
			else
			{
                m_comboBoxLevel.CreateItem(Localization.Get("#GuildFilter_Level", LevelArray[i]), OnSelectLevel);
            }
        } 
        #endregion

        m_btnClose.scriptWithMethodToInvoke = this;
        m_btnYes.scriptWithMethodToInvoke = this;

        // From here on SettingUI applies stored selections; before this, InitItems only stores the
        // data.
        m_bInitUI = true;
        //UI按鈕
        UnityUtil.SetChildObjText(this.transform, "PANEL/BG_TAIL/BTN_Yes/TEXT_BtnName", "#Search", true, true);
        // The tooltip button is optional; when it is present, its clicks are routed to this
        // script.
        GameObject toolTipObj = UnityUtil.GetChildObjGameObj(this.transform, "PANEL/BG/13_BTN_ToolTip");
        if (toolTipObj != null)
        {
            UIButton toolTipButton = toolTipObj.GetComponent<UIButton>();
            if (toolTipButton != null)
            {
                toolTipButton.scriptWithMethodToInvoke = this;
            }
        }
    }

    void SettingUI()
    {
        // Before Awake has finished, the combo boxes are left as Awake builds them.
        if (!m_bInitUI)
        {
            return;
        }
        // Only the language index gets the plus-one offset; the other filters store the combo
        // index itself.
        m_comboBoxLanguage.SetCurSelectedText(m_guildSearchData.iLanguageCode + 1);
		m_comboBoxJoinFree.SetCurSelectedText(m_guildSearchData.iJoinFree);
        m_comboBoxLeague.SetCurSelectedText(m_guildSearchData.iLeague);
        m_comboBoxMemberCount.SetCurSelectedText(m_guildSearchData.iMemberCount);
        m_comboBoxWinRate.SetCurSelectedText(m_guildSearchData.iWinRate);
        m_comboBoxLevel.SetCurSelectedText(m_guildSearchData.iLevel);
    }

    public void InitItems(GuildSearchDataV3 data)
    {
        m_guildSearchData = data;
        SettingUI();
    }

    void Update()
    {
        m_aniBlack.Update();
    }

    public void Show()
    {
        if (m_bShow)
            return;

        m_bShow = true;
        StartCoroutine(ShowAfter());
    }
    public void Hide()
    {
        m_bShow = false;
        StartCoroutine(HideAfter());
    }

    IEnumerator ShowAfter()
    {
        // Waits one frame before playing the sound, pushing onto PopupCameraManager and bringing
        // the panel in.
        yield return null;

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

        PopupCameraManager.Push(this, this.GetType().ToString());
        m_panel.BringIn();

        m_aniBlack.Show(true);
    }
    IEnumerator HideAfter()
    {
        yield return null;

        PopupCameraManager.Pop(this);
        m_panel.Dismiss();
        // The delegates run after Pop and Dismiss but before the object is destroyed.
        m_delegateClose.Invoke(m_guildSearchData, m_bConfirm);
        m_delegateJoinFree.Invoke(m_bJoinFree);

        m_aniBlack.Show(false);

        GameObject.Destroy(gameObject);
    }

    public void OnSelectLanguage(int index)
    {
        // Combo item 0 (All) becomes language code -1.
        m_guildSearchData.iLanguageCode = index-1;
    }
	
	public void OnSelectJoinFree(int index)
    {
        m_guildSearchData.iJoinFree = index;
    }

    public void OnSelectLeague(int index)
    {
        m_guildSearchData.iLeague = index;
    }

    public void OnSelectMemberCount(int index)
    {
        m_guildSearchData.iMemberCount = index;
    }

    public void OnSelectWinRate(int index)
    {
        m_guildSearchData.iWinRate = index;
    }

    public void OnSelectLevel(int index)
    {
        m_guildSearchData.iLevel = index;
    }

    public static PopupSearchFilterV3Camera Instantiate()
    {
        // Returns null when the prefab can't be loaded; otherwise returns the component from the
        // new clone.
        UnityEngine.Object obj = Resources.Load("UI/PopupPanel/PopupSearchFilterV3Camera");
        if (null == obj)
        {
            if (D.m_bEnableLog)
                Debug.LogError("Resources.Load(PopupSearchFilterV3Camera) fail");
            return null;
        }

        GameObject prefab = GameObject.Instantiate(obj) as GameObject;
        return prefab.GetComponent<PopupSearchFilterV3Camera>();
    }

    void DelegateEditBoxCommit()
    {
        // Clears the label over the edit box once text is committed, then trims the entered text.
        m_textSearchField.LocalizedText = string.Empty;
        m_editBox_seachGuild.Trim();
    }
}
