/*
 * Lets the player browse the top-ranked guilds of a league, PAGE_ITEMS per page. A league can be
 * picked by paging through m_listBaseData, which holds the grade-3-and-up entry of each league
 * type, or by a per-type combo box for tiers, or it can be restored from the last search. Each
 * pick updates the icon and combo box through SetLeagueUI or ChangeLeagueData and sends a search
 * request. On success, Reload reads the last searched league and its ranking list back from
 * GuildInfo.Battle and shows page 0. The left and right page buttons then move through that list
 * without new requests.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildBattleLeagueSearchPanel : MonoBehaviour
{
    /// <summary>
    /// The scroll-list rows are created once in Awake and reused on every page.
    /// </summary>
    const int PAGE_ITEMS = 30;

    /// <summary>
    /// These values match LeagueData.m_iType in ChangeCombo, and the page index for a type is its
    /// value minus one.
    /// </summary>
    const int LEAGUE_TYPE_BRONZE = 1;
    const int LEAGUE_TYPE_SILVER = 2;
    const int LEAGUE_TYPE_GOLD = 3;
    const int LEAGUE_TYPE_PLATINUM = 4;

    #region Variables

    public LeagueIconComponent m_leagueIcon;

    // pageComponent
    public Transform m_tmPageComp;
    PageIndexComponent m_pageComp;

    // comboBox
    public ComboBoxHelper m_comboBoxLeagueB;
    public ComboBoxHelper m_comboBoxLeagueS;
    public ComboBoxHelper m_comboBoxLeagueG;

    // button
    public GameObject m_goBtnLeagueP;
    public SpriteText m_textLeagueP;

    // scrollList
    public UIScrollList m_sclList;
    /// <summary>
    /// Row scripts in scroll-list order, where row i shows ranking entry page * PAGE_ITEMS + i.
    /// </summary>
    List<PopupGuildBattleLeagueSearchItem> m_listSearchItem = new List<PopupGuildBattleLeagueSearchItem>();

    // page component left/right
    public PageComponent m_pageComponent;

    // paging info
    int m_iCurrentLeague;
    /// <summary>
    /// m_iCurrentPage and m_iMaxPage count ranking pages from zero, and m_iCurrentLeaguePage
    /// indexes m_listBaseData.
    /// </summary>
    int m_iCurrentPage;
    int m_iMaxPage;
    int m_iCurrentLeaguePage;

    // data
    List<LeagueData> m_listBaseData = new List<LeagueData>();
    /// <summary>
    /// m_baseData is the grade-3-and-up entry of the shown type, and m_currentData is the exact
    /// league shown.
    /// </summary>
    LeagueData m_baseData;
    LeagueData m_currentData;

    #endregion

    void Awake()
    {
        // Init comboBox
        string[] strBronze = { "#GuildFilter_BronzeT1", "#GuildFilter_BronzeT2", "#GuildFilter_BronzeT3" };
        for (int i = 0; i < strBronze.Length; ++i)
            m_comboBoxLeagueB.CreateItem(strBronze[i], OnSelectLeague);
        // Index 2 is the third tier, which matches the grade-3 base entry, since ChangeCombo
        // selects grade minus one.
        m_comboBoxLeagueB.SetCurSelectedText(2);

        string[] strSilver = { "#GuildFilter_SilverT1", "#GuildFilter_SilverT2", "#GuildFilter_SilverT3" };
        for (int i = 0; i < strSilver.Length; ++i)
            m_comboBoxLeagueS.CreateItem(strSilver[i], OnSelectLeague);
        m_comboBoxLeagueS.SetCurSelectedText(2);

        string[] strGold = { "#GuildFilter_GoldT1", "#GuildFilter_GoldT2", "#GuildFilter_GoldT3" };
        for (int i = 0; i < strGold.Length; ++i)
            m_comboBoxLeagueG.CreateItem(strGold[i], OnSelectLeague);
        m_comboBoxLeagueG.SetCurSelectedText(2);

        m_textLeagueP.LocalizedText = "#GuildFilter_Platinum";

        // Init ScorllList
        GameObject item = Resources.Load("UI/PopupPanel/PopupGuildBattleLeagueSearchItem") as GameObject;
        // If the row prefab fails to load, no rows are created and an error is logged only when
        // D.L is set.
        if (item != null)
        {
            for (int i = 0; i < PAGE_ITEMS; ++i)
            {
                var itemObj = m_sclList.CreateItem(item);
                var itemScript = itemObj.gameObject.GetComponent<PopupGuildBattleLeagueSearchItem>();
                m_listSearchItem.Add(itemScript);
            }
        }
        else
        if (D.L)
        {
            Debug.LogError("UI/PopupPanel/PopupGuildBattleLeagueSearchItem load fail.");
        }

        // Init LeagueIconComponent
        m_leagueIcon.IsShowDia = false;

        // Init PageComponent
        Object load = Resources.Load("UI/Common/PageIndexComponent");
        GameObject obj = Instantiate(load) as GameObject;
        Transform tm = obj.transform;
        tm.parent = m_tmPageComp;
        tm.localPosition = Vector3.zero;
        tm.localScale = Vector3.one;

        m_pageComp = obj.GetComponent<PageIndexComponent>();
        // There is one page per league entry with grade 3 or above, in GameData order.
        // SetLeagueUI's page index of type minus one lines up with this only when the list holds
        // one entry per type, ordered by type.
        m_listBaseData = GameData.ListLeagueData.FindAll((leagueData) => { return leagueData.m_iGrade >= 3; });
        m_pageComp.Init(m_listBaseData.Count, 0);
        m_pageComp.m_bRorateIndex = true;
        // Index changes made through the page component are reported to DelegateChangeIndex.
        m_pageComp.m_delChangeIndex = DelegateChangeIndex;
    }

    void Start()
    {
        // The left and right page buttons are wired only when the page component has loaded.
        if (!m_pageComponent.IsLoadFail())
        {
            m_pageComponent.m_delLeft = ClickBeforePage;
            m_pageComponent.m_delRight = ClickNextPage;
        }

        int lastLeague = GuildInfo.Battle.GetLastSearchLeague();
        // With no last search league (0), all rows are hidden, and the guild's own league is shown
        // and requested.
        if (lastLeague == 0)
        {
            m_sclList.TempHideItems(0);
            SetLeagueUI(GuildInfo.Data.m_iLeague);
            SendRequest(GuildInfo.Data.m_iLeague);
        }
        else if (m_iCurrentLeague != lastLeague)
        {
            // Otherwise the last searched league is shown from the data already held, without a
            // new request. If that league equals m_iCurrentLeague, nothing is refreshed.
            SetLeagueUI(lastLeague);
            Reload();
        }
        
    }

    int ComboIndexToLeague(int index)
    {
        // The combo index is grade minus one and maps to the base ID minus 200, minus 100, or the
        // base ID unchanged. With a base ID of 500, indices 0, 1 and 2 give 300, 400 and 500. Any
        // other index returns 100.
        switch (index)
        {
            case 0: return m_baseData.m_iID - 200;
            case 1: return m_baseData.m_iID - 100;
            case 2: return m_baseData.m_iID;
        }
        return 100;
    }

    /// <summary>
    /// Each tier combo box calls this with the picked index.
    /// </summary>
    public void OnSelectLeague(int index)
    {
        int league = ComboIndexToLeague(index);
        SetLeagueUI(league);
        SendRequest(league);
    }

    void SetLeagueUI(int league)
    {
        // 리그 UI/데이터/콤보박스 갱신
        LeagueData data = GameData.GetLeagueData(league);
        // An unknown league leaves every field and widget as it was.
        if (data == null)
            return;

        // The base entry is the grade-3-and-up league of the same type, and it drives the icon and
        // the page index.
        m_baseData = m_listBaseData.Find((obj) => { return obj.m_iType == data.m_iType; });

        m_iCurrentLeague = league;
        m_currentData = data;

        m_leagueIcon.League = m_baseData.m_iID;
        ChangeCombo();

        // The page index is type minus one, so a gold league (type 3) selects page 2.
        m_pageComp.ChangeIndex(m_baseData.m_iType - 1);
    }

    void ChangeCombo()
    {
        // All combo boxes and the platinum button are hidden first, and then only the one for the
        // current type is shown. Platinum has no tier choice.
        m_comboBoxLeagueB.gameObject.SetActive(false);
        m_comboBoxLeagueS.gameObject.SetActive(false);
        m_comboBoxLeagueG.gameObject.SetActive(false);
        m_goBtnLeagueP.SetActive(false);
        switch (m_currentData.m_iType)
        {
            case LEAGUE_TYPE_BRONZE:
                m_comboBoxLeagueB.gameObject.SetActive(true);
                m_comboBoxLeagueB.SetCurSelectedText(m_currentData.m_iGrade - 1);
                break;
            case LEAGUE_TYPE_SILVER:
                m_comboBoxLeagueS.gameObject.SetActive(true);
                m_comboBoxLeagueS.SetCurSelectedText(m_currentData.m_iGrade - 1);
                break;
            case LEAGUE_TYPE_GOLD:
                m_comboBoxLeagueG.gameObject.SetActive(true);
                m_comboBoxLeagueG.SetCurSelectedText(m_currentData.m_iGrade - 1);
                break;
            case LEAGUE_TYPE_PLATINUM:
                m_goBtnLeagueP.SetActive(true);
                break;
        }
    }

    void SendRequest(int league)
    {
        // Input stays locked and loading stays shown until the response arrives, and both are
        // undone on success and failure alike.
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();
        FishingReqSearchGuildBattleLeague req = new FishingReqSearchGuildBattleLeague();
        req.m_iLeague = league;

        PhpManager.Instance.SendRequest(req,
        (FishingResSearchGuildBattleLeague res) =>
        {
            UIManager.SafeUnlockInput();
            PluginManager.Instance.HideLoading();
            // On failure an error is shown and the current list stays as it was.
            if (res.IsReturnFail)
            {
                PopupCamera.ShowProtocolErrorMsg(res);
                return;
            }

            // Reload reads the results from GuildInfo.Battle rather than from res.
            Reload();
        });
    }

    void Reload()
    {
        // 데이터 리로드
        m_iCurrentLeague = GuildInfo.Battle.GetLastSearchLeague();
        m_iCurrentPage = 0;
        // The last page index uses integer division. 61 entries give 2, which is three pages, and
        // 30 entries give 0. An empty list also gives 0, because -1 / 30 truncates to 0.
        m_iMaxPage = (GuildInfo.Battle.GetLeagueTopRankList().Count - 1) / PAGE_ITEMS;

        RefreshList();

        SetPageComponentText(m_iCurrentPage, m_iMaxPage);
    }

    void RefreshList()
    {
        // 데이터에 맞게 리스트 갱신
        var dataList = GuildInfo.Battle.GetLeagueTopRankList();
        // Page 2 starts at entry 60, so with 61 entries only one row is filled (realDataCount 1).
        var lookupTableIndex = m_iCurrentPage * PAGE_ITEMS;
        var realDataCount = dataList.Count - lookupTableIndex;
        if (realDataCount > PAGE_ITEMS)
            realDataCount = PAGE_ITEMS;

        m_sclList.TempHideItems(realDataCount);
        
        // Filling stops at the end of the ranking list, so rows beyond it are not re-initialised.
        for (int i = 0; i < PAGE_ITEMS; ++i)
        {
            var listIndex = lookupTableIndex + i;
            if (dataList.Count <= listIndex)
            {
                if (D.L)
                {
                    Debug.LogError("dataList.Count is smaller than 60");    
                }
                break;
            }
            var partGuildData = dataList[listIndex];
            m_listSearchItem[i].Init(partGuildData);
        }
        // Each page starts scrolled to the top.
        m_sclList.ScrollPosition = 0f;
        m_sclList.UpdateCamera();
    }

    #region Page Event
    void DelegateChangeIndex(int index)
    {
        // Out-of-range indices are logged when D.L is set and are otherwise ignored.
        if (index < 0 || index >= m_listBaseData.Count)
        {
            if (D.L)
            {
                Debug.LogError("DelegateChangeIndex(index) - index is invalid. index=" + index);    
            }
            return;
        }
        
            m_iCurrentLeaguePage = index;
            ChangeLeagueData();
        
    }

    void ChangeLeagueData()
    {
        if (m_iCurrentLeaguePage < 0 || m_iCurrentLeaguePage >= m_listBaseData.Count)
            return;
        m_baseData = m_listBaseData[m_iCurrentLeaguePage];
        // The shown league becomes the base entry itself, so the combo box shows its grade.
        m_currentData = m_baseData;

        m_iCurrentLeague = m_baseData.m_iID;

        m_leagueIcon.League = m_baseData.m_iID;

        ChangeCombo();
        m_pageComp.ChangeIndex(m_iCurrentLeaguePage);
        // Every league page change sends a new search request.
        SendRequest(m_baseData.m_iID);
    }
    #endregion
    // page Delegate
    void ClickNextPage()
    {
        // Paging stops at the last page computed in Reload and only re-reads the list already
        // held, with no request.
        if (m_iCurrentPage >= m_iMaxPage)
            return;

        ++m_iCurrentPage;
        RefreshList();
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        SetPageComponentText(m_iCurrentPage, m_iMaxPage);
    }

    void ClickBeforePage()
    {
        if (m_iCurrentPage <= 0)
            return;

        --m_iCurrentPage;
        RefreshList();
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        SetPageComponentText(m_iCurrentPage, m_iMaxPage);
    }

    /// <summary>
    /// Pages are stored from zero but shown from one, so page 0 of max 2 reads 1 / 3.
    /// </summary>
    void SetPageComponentText(int curPage, int maxPage)
    {
        // 1페이지부터 시작
        int cur = curPage + 1;
        int max = maxPage + 1;
        m_pageComponent.SetPage(cur.ToString() + " / " + max.ToString(), true, true);
    }

    void OnToolTip()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        string str = Localization.Get("#GuildSearchLeagueTooltip");
        // The tooltip is anchored to this panel's transform.
        GParticleCamera.ShowToolTip(str, transform, TextAnchor.MiddleRight);
    }

    void OnPlatinum()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        // Platinum has no tier combo box, so its button opens a notice popup instead of sending a
        // search.
        PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#Platinum_NoMoreTier", null);
    }

}
