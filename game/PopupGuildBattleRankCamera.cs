/*
 * Runs the guild battle ranking popup, with two tabs: index 0 lists league standings, index 1
 * lists the members of the user's guild. Rows are pooled: Awake pre-creates 40 rows and parks them
 * under m_tmPool, and each tab change returns every row to the pool before SetLeagueRank or
 * SetMemberRank refills the scroll list, creating rows only when the pool runs out. A separate row
 * under m_tmMyRankParent shows the user's own guild or member entry. Show runs a coroutine that
 * pushes the camera, fades in the backdrop and builds the current tab a frame later. Hide pops the
 * camera, dismisses the panel, calls m_delegateClose and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupGuildBattleRankCamera : MonoBehaviour, IPopupCamera
{
    public delegate void DelegateClose();

    /// <summary>
    /// Defaults to a no-op; HideAfter still checks for null before calling it.
    /// </summary>
    public DelegateClose m_delegateClose = new DelegateClose(() => { });

    public UIPanel m_panel;
    public SpriteRoot m_imgBlack;
    public UITabButtonCtrl m_TabCtrl;
    public Transform[] m_tmTabBtns;
    public LeagueIconComponent m_leagueIcon;
    public EmblemComponent m_emblem;
    public SpriteText m_textDescTitle;
    public UIScrollText m_sclTextDesc;
    public GameObject m_goBtnBlackCover;
    public SpriteText m_textCoverText;
    public UIScrollList m_sclListRank;
    public SpriteText m_textMyRank;
    public Transform m_tmMyRankParent;
    public SpriteText m_textButtonOK;    
    public Transform m_tmPool;

    /// <summary>
    /// Rows detached from the scroll list and parked under m_tmPool; both tab builders take rows
    /// from the front before creating new ones.
    /// </summary>
    private List<IUIListObject> m_listPool = new List<IUIListObject>();
    private TimeAnimation m_aniBlack = TimeAnimation.Empty;

    /// <summary>
    /// Row for the user's own guild or member entry, created once by InstantiateMyRank and reused
    /// across tabs.
    /// </summary>
    private PopupGuildBattleRankItem m_myRankItem;
    private LeagueData m_leagueData;
    /// <summary>
    /// Selected tab: 0 is league rank, 1 is member rank. It seeds the tab control in Start and is
    /// read by ShowAfter and OnToolTip.
    /// </summary>
    private int m_iCurrentTap;
    /// <summary>
    /// Filled lazily by GetCamera.
    /// </summary>
    private Camera m_Camera;

    /// <summary>
    /// Fade callback for m_aniBlack: alpha is half of v, so v = 1 gives alpha 0.5; the backdrop is
    /// stretched to 1.1 times full size on BeginShow and disabled on EndHide.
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
    /// Looks up the Camera on this GameObject on the first call and returns the cached reference
    /// after that.
    /// </summary>
    public Camera GetCamera()
    {
        if (null == m_Camera)
            m_Camera = GetComponent<Camera>();
        return m_Camera;
    }

    public void OnEscape()
    {
        if (D.L) Debug.Log("OnEscape");

        // OnClose leads to HideAfter, which plays the confirm sound as well, so Escape plays two
        // sounds.
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        OnClose();
    }

    void Awake()
    {
        // Built in Awake so the 0.2-second fade exists before Show can run.
        m_aniBlack = new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(DelegateAniBlack));
        m_aniBlack.HideJust();

        m_textButtonOK.LocalizedText = "#ButtonOK";

        m_sclTextDesc.Init();
        // Scrolling calls DelegateMove, which re-clips each row's name text.
        m_sclListRank.m_delegateMove = new UIScrollList.DelegateMove(DelegateMove);

        m_textCoverText.LocalizedText = "#GuildBattleRank_BeforeMatch";

        // The scroll list's CreateItem leaves each row in the list, so ReturnListItems then moves
        // all 40 into the pool; the first fill of up to 40 rows loads no prefab.
        for (int i = 0; i < 40; ++i)
        {
            IUIListObject item = CreateItem();
        }

        ReturnListItems();
    }

    /// <summary>
    /// Loads the row prefab on every call and has the scroll list create and add the row.
    /// </summary>
    private IUIListObject CreateItem()
    {
        Object obj = Resources.Load("UI/PopupPanel/PopupGuildBattleRankItem");
        return m_sclListRank.CreateItem(obj as GameObject);
    }

    void Start()
    {
        if (null != m_TabCtrl)
        {
            string[] vText = new string[2];
            vText[0] = "#LEAGUE_RANK";
            vText[1] = "#GUILD_RANK";

            // Opens on m_iCurrentTap, and tab presses are routed to OnTapEventAfter.
            m_TabCtrl.Init(m_iCurrentTap, new UITabButtonCtrl.DelegateTapEventAfter(OnTapEventAfter), vText);
            
            m_TabCtrl.ResizeByLineCount(2);
            m_TabCtrl.SetTextColor(new Color(1f, 1, 1), new Color(0.14901960784313f, 0.36862745098039f, 0.58039215686275f) );
        }

        // League values below 100 are raised to 100, so 0 shows as 100; the row Init uses the same
        // floor.
        int nLeagueAtMyGuild = GuildInfo.Data.m_iLeague;
        if (nLeagueAtMyGuild < 100)
            nLeagueAtMyGuild = 100;

        if (null != m_leagueIcon)
        {
            m_leagueIcon.League = nLeagueAtMyGuild;
        }

        // Falls back to the default league data when none exists for the value, so ChangeDesc has
        // a grade name to read.
        m_leagueData = GameData.GetLeagueData(nLeagueAtMyGuild);
        if (m_leagueData == null)
            m_leagueData = GameData.GetLeagueDataDefault();

        if (m_emblem != null)
        {
            m_emblem.SetEmblemID(GuildInfo.Data.m_strIcon);
            m_emblem.SetLevel(GuildInfo.Data.m_iLevel);
            m_emblem.SetLeague(nLeagueAtMyGuild);
        }
    }

    void Update()
    {
        m_aniBlack.Update();
    }

    /// <summary>
    /// Count is read once, and each pass removes whatever is now at index 0, since removal shifts
    /// the rest forward. Each row goes under m_tmPool and into m_listPool.
    /// </summary>
    void ReturnListItems()
    {
        for (int i = 0, count = m_sclListRank.Count; i < count; ++i)
        {
            IUIListObject item = m_sclListRank.GetItem(0);
            m_sclListRank.RemoveItem(item, false);
            item.transform.parent = m_tmPool;
            m_listPool.Add(item);
        }
    }

    /// <summary>
    /// Creates the own-rank row once; later calls return at once. If the prefab fails to load, the
    /// field stays null and a later call tries again.
    /// </summary>
    private void InstantiateMyRank()
    {
        if (m_myRankItem != null) return;
        GameObject go = InstantiateRankItem();
        if (go == null) return; 
        m_myRankItem = go.GetComponent<PopupGuildBattleRankItem>();
        go.transform.parent = m_tmMyRankParent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Fills the league tab: every entry takes a pooled row or a new one, is bound with Init and
    /// given the list's clipping area. When an entry's guild UID matches the user's guild, the
    /// own-rank row shows that entry and the black cover is hidden; otherwise the cover is shown
    /// and the own-rank row shows GetMyGuildLeagueRank.
    /// </summary>
    void SetLeagueRank()
    {
        InstantiateMyRank();
        List<GuildBattleLeagueRankData> vLeagueData = GuildInfo.Battle.GetLeagueRankList();
        bool bMyGuildOnLeagueRank = false;

        foreach (GuildBattleLeagueRankData data in vLeagueData)
        {
            IUIListObject item = null;
            PopupGuildBattleRankItem script = null;
            if (m_listPool.Count > 0)
            {
                item = m_listPool[0];
                m_listPool.Remove(item);
                m_sclListRank.AddItem(item);
            }
            else
            {
                Object obj = Resources.Load("UI/PopupPanel/PopupGuildBattleRankItem");
                item = m_sclListRank.CreateItem(obj as GameObject);
            }

            script = item.gameObject.GetComponent<PopupGuildBattleRankItem>();
            script.Init(data);
            script.SetClippingArea(m_sclListRank);

            if (data.m_nGuildUID == GuildInfo.Data.m_nGuildUID)
            {
                m_myRankItem.Init(data);
                bMyGuildOnLeagueRank = true;
            }
        }

        // Called once after all rows are added, not per row.
        m_sclListRank.UpdateCamera();

        if (bMyGuildOnLeagueRank == true)
        {
            m_goBtnBlackCover.SetActive(false);
        }
        else
        {
            m_goBtnBlackCover.SetActive(true);
            m_myRankItem.Init(GuildInfo.Battle.GetMyGuildLeagueRank());
        }

        // Replaces the emblem values Start set from GuildInfo.Data with the ranking data's emblem,
        // level and ranking league.
        if( m_emblem != null )
        {
            GuildBattleLeagueRankData leagueRankData = GuildInfo.Battle.GetMyGuildLeagueRank();
            m_emblem.SetEmblemID(leagueRankData.m_strEmblem);
            m_emblem.SetLevel(leagueRankData.m_iGuildLevel);
            m_emblem.SetLeague(GuildInfo.Battle.GetRankingLeague());
        }
    }

    /// <summary>
    /// Fills the member tab the same way as SetLeagueRank but never shows the cover. The own-rank
    /// row is matched by HubUID; if no member matches, it keeps whatever it showed before.
    /// </summary>
    void SetMemberRank()
    {
        InstantiateMyRank();
        List<GuildBattleMemberRankData> vMemberData = GuildInfo.Battle.GetMemberRankList();
        m_goBtnBlackCover.SetActive(false);

        foreach (GuildBattleMemberRankData data in vMemberData)
        {
            IUIListObject item = null;
            PopupGuildBattleRankItem script = null;
            if (m_listPool.Count > 0)
            {
                item = m_listPool[0];
                m_listPool.Remove(item);
                m_sclListRank.AddItem(item);
            }
            else
            {
                Object obj = Resources.Load("UI/PopupPanel/PopupGuildBattleRankItem");
                item = m_sclListRank.CreateItem(obj as GameObject);
            }

            script = item.gameObject.GetComponent<PopupGuildBattleRankItem>();
            script.Init(data);
            script.SetClippingArea(m_sclListRank);
            // After a member is removed from a row, every row goes back to the pool and this tab
            // is rebuilt from GetMemberRankList.
            script.m_delRemoveMember = () => { ReturnListItems(); SetMemberRank(); };

            if (data.m_nHubUID == UserInfo.HubUID)
            {
                m_myRankItem.Init(data);
            }
        }

        m_sclListRank.UpdateCamera();
    }

    /// <summary>
    /// Instantiate(obj) resolves to UnityEngine.Object.Instantiate, not the parameterless static
    /// factory of this class; returns null if the prefab fails to load.
    /// </summary>
    GameObject InstantiateRankItem()
    {
        Object obj = Resources.Load("UI/PopupPanel/PopupGuildBattleRankItem");
        if (obj == null)
        {
            if (D.L) Debug.LogError("InstantiateRankItem() - load failed.");
            return null;
        }
        return Instantiate(obj) as GameObject;
    }

    /// <summary>
    /// The description is set first, then the rows are pooled and rebuilt; an index other than 0 or
    /// 1 leaves the list empty.
    /// </summary>
    void ChangeTabObjs(int idx)
    {
        if (D.L) Debug.Log("ChangeTabObjs() - idx=" + idx);

        ChangeDesc(idx);
        ReturnListItems();

        if (idx == 0)
        {
            SetLeagueRank();
        }
        else if (idx == 1)
        {
            SetMemberRank();
        }
    }

    /// <summary>
    /// For index 0 the title is the localized grade name of m_leagueData plus a group suffix when
    /// GetLeagueGroup is positive, so group 2 appends a space and "#GuildBattleGroup" formatted
    /// with the group string. The last two lines run for any index.
    /// </summary>
    private void ChangeDesc(int idx)
    {
        if (idx == 0)
        {
            m_leagueIcon.gameObject.SetActive(true);
            m_emblem.gameObject.SetActive(false);

            m_textDescTitle.gameObject.SetActive(true);
            string strPrefix = Localization.Get(m_leagueData.m_strGradeName);

            int nGroup = GuildInfo.Battle.GetLeagueGroup();
            if (nGroup > 0)
            {
                strPrefix += " " + Localization.Get("#GuildBattleGroup", Localization.GetGuildBattleGroupStr(nGroup));
            }

            m_textDescTitle.LocalizedText = strPrefix;
            m_textDescTitle.Color = GuildBattleInfo.GetLeagueTextColorByType(m_leagueData.m_iType);
            m_sclTextDesc.gameObject.SetActive(false);
            m_textMyRank.LocalizedText = "#MyGuildRanking";
        }
        else if (idx == 1)
        {
            m_leagueIcon.gameObject.SetActive(false);
            m_emblem.gameObject.SetActive(true);

            m_textDescTitle.gameObject.SetActive(false);
            m_sclTextDesc.gameObject.SetActive(true);
            m_sclTextDesc.SetText("#GuildBattleRank_MemberJoinRankDesc");
            m_textMyRank.LocalizedText = "#PointRankingMyRank";
        }

        m_textDescTitle.SetCharacterSize(6f);
        m_textDescTitle.ResizeByLineCount(1);
    }

    /// <summary>
    /// After rebuilding, the stored tab index is read back from the control's SelectedIndex, not
    /// taken from idx.
    /// </summary>
    void OnTapEventAfter(int idx)
    {
        if (null != m_TabCtrl)
        {
            m_TabCtrl.UpdateUI(idx);
            this.ChangeTabObjs(idx);
            m_iCurrentTap = m_TabCtrl.SelectedIndex;
        }
    }

    void OnClose()
    {
        Hide();
    }

    public void Show()
    {
        // Starts a coroutine so the work runs over later frames.
        StartCoroutine(ShowAfter());
    }

    public void Hide()
    {
        StartCoroutine(HideAfter());
    }

    /// <summary>
    /// The first yield defers everything by a frame. The description is set right away, and the
    /// list is built one frame later through ChangeTabObjs, which sets the description again.
    /// </summary>
    IEnumerator ShowAfter()
    {
        yield return null;

        PopupCameraManager.Push(this, base.GetType().ToString());
        UnityUtil.SetRenderCamera(this);
        
        m_aniBlack.Show(true);
        m_panel.BringIn();

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

        ChangeDesc(m_iCurrentTap);

        yield return null;

        this.ChangeTabObjs(m_iCurrentTap);

        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Plays the confirm sound, waits a frame, then pops the camera, dismisses the panel, starts
    /// the fade-out, calls the close handler and destroys the object.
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

        Destroy(this.gameObject);        
    }

    /// <summary>
    /// Shows the league tooltip unless the member tab is selected.
    /// </summary>
    public void OnToolTip()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
        string strTooltip = Localization.Get("#GuildBattleRank_League_Tooltip");
        if (m_iCurrentTap == 1)
            strTooltip = Localization.Get("#GuildBattleRank_Member_Tooltip");

        GParticleCamera.ShowToolTip(strTooltip, transform, TextAnchor.MiddleRight);
    }

    /// <summary>
    /// Called on scroll: every row in the list updates its name clipping, and rows without the row
    /// component are skipped.
    /// </summary>
    void DelegateMove()
    {
        for (int i = 0, count = m_sclListRank.Count; i < count; ++i)
        {
            IUIListObject item = m_sclListRank.GetItem(i);
            PopupGuildBattleRankItem script = item.gameObject.GetComponent<PopupGuildBattleRankItem>();
            if (script != null)
            {
                script.UpdateClipping();
            }
        }
    }

    /// <summary>
    /// Loads the popup prefab from Resources, clones it and returns its component. Returns null if
    /// the load fails, or if the component is missing, after destroying the clone.
    /// </summary>
    static public PopupGuildBattleRankCamera Instantiate()
    {
        Object obj = Resources.Load("UI/PopupPanel/PopupGuildBattleRankCamera");
        if (null == obj)
        {
            if (D.L) Debug.LogError("Resources.Load(PopupGuildBattleRankCamera) fail");
            return null;
        }

        GameObject goPopup = Object.Instantiate(obj) as GameObject;

        PopupGuildBattleRankCamera popup = goPopup.GetComponent<PopupGuildBattleRankCamera>();
        if (null == popup)
        {
            if (D.L) Debug.LogError("Resources.Load(PopupGuildBattleRankCamera) -> GetComponent<PopupGuildBattleRankCamera>() fail");
            Destroy(goPopup);
            return null;
        }

        return popup;
    }
}
