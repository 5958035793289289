/*
 * Displays one fishing guild's information panel: name, emblem, level progress, an activity log,
 * an introduction tab and a guild board tab, with the visible controls depending on the member
 * grade. SetData stores the guild and calls SetGuildData, which restarts the InitUI coroutine to
 * lay out and rebuild the log and board scroll lists, then applies grade-specific UI through
 * SetUIByGrade and ChangeTab. Log entries get author display names from a hub user request before
 * their items are created. Board items are pooled, sorted by descending index and shown or hidden
 * as the list scrolls. Server replies for level-up and notice edits arrive in PhpManager callbacks
 * that reapply the guild data at grade 400, and new-mark badges follow flags kept in GuildInfo and
 * UserInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Text;

public class GuildInfoV2Panel : MonoBehaviour
{
    public delegate void CommitDelegate(FishingGuild data);
    public delegate void DelegateComfirm();

    /// <summary>
    /// The news tab hides the log scrollbar when there are fewer log entries than this.
    /// </summary>
    private const int canViewLogItem = 7;
    /// <summary>
    /// Upper bound on log entries InitUI hands to AddGuildLogMsg in one rebuild, counted whether or
    /// not an entry produced an item.
    /// </summary>
    private const int maxAddLogCount = 30;
    /// <summary>
    /// Used both as the length limit when setting the introduction text and as the threshold for
    /// the over-length log in OnMsgCommit.
    /// </summary>
    private const int MaxChatCharacter = 100;
    private const float IntroDynamicTextHeight = -59f;

    /// <summary>
    /// Guild being displayed; most text getters and level checks read it without a null check, so
    /// they rely on SetGuildData having accepted data first.
    /// </summary>
    private FishingGuild mGuildData;                //업로드된 길드 데이터
    /// <summary>
    /// Set only after SetGuildData gets past both null checks; OnEnable uses it to decide whether
    /// the grade UI can be reapplied.
    /// </summary>
    private bool b_init;
    /// <summary>
    /// Handle of the running InitUI, kept so a new SetGuildData can stop an unfinished rebuild
    /// before starting another.
    /// </summary>
    private Coroutine m_initUICoroutine;

    public CustomTextMesh m_textGuildName = null;

    public UITabButtonCtrl m_tabMgr;

    public SpriteText m_TextTabNews;        //탭 버튼 텍스트 1
    public SpriteText m_TextTabIntro;       //탭 버튼 텍스트 2
    public SpriteText m_TextTabNewsShadow;        //탭 버튼 텍스트 1
    public SpriteText m_TextTabIntroShadow;       //탭 버튼 텍스트 2
    public SpriteText m_TextTabBoard;       //탭 버튼 텍스트 3
    public SpriteText m_TextTabBoardShadow; //탭 버튼 텍스트 3

    public GameObject m_TabLineObj;       //탭 버튼 아래 배경 라인
    public GameObject m_OptionBtnImg;     //에디트창 버튼 이미지
    public GameObject m_EditBtnImg;       //에디트창 버튼 이미지
    public GameObject m_BottomBtnObj;       //게시판 팝업창용 버튼 이미지
    public UIButton m_guildInfoEditBtn;     //에디트창 버튼
    public UIButton m_guildBoardEditBtn;     //게시판창 버튼
    public UITextField m_NoticeTextField;
    
    private long m_needLevepUpPoint;          //레벨업에 필요한 몬스터 포인트
    public UIProgressBar2 m_guildProgressBar;          //레벨
    public UIButton m_levelUpActivateBtn;       //레벨업 버튼
    public SpriteText m_TextGuildProgressHelp;
    public GameObject m_tmParticleParent;
    /// <summary>
    /// Level-up effect created lazily under m_tmParticleParent the first time a master sees a guild
    /// ready to level up, and toggled after that.
    /// </summary>
    GameObject objMark;

    public EmblemComponent m_emblemComponent;
    private string m_strEmblemArgs;

    public GameObject m_guildNewsPanel;
    public GuildBattleSimpleNotice m_guildBattleNotice = null;
    public GuildTeamworkShortCut m_guildTeamworkShortCut = null;

    public Transform m_tmInfoPos1;
    public Transform m_tmInfoPos2;

    public UIScrollList m_scrollGuildLog;   //길드 로그
    public GameObject m_guildLogScrollItem; //길드 로그 아이템
    public GameObject m_guildLogScrollBar;  //길드 로그 아이템 스크롤바

    public GameObject m_guildIntroducePanel;
    public CustomTextMesh m_textIntroduce;   //길드 설명

    public SpriteText m_TextIntroGuildLanguage;
    public SpriteText m_TextIntroGuildCharacter;
    public SpriteText m_TextIntroGuildZone;
    public SpriteText m_TextIntroJoinFree;

    public SpriteText m_TextIntroGuildCreateDate;    //길드 창설일

    public SpriteRoot m_imgMemberRanking;

    //길드 게시판
    public GameObject m_guildBoardPanel;
    public UIScrollList m_scrollGuildBoard;   //길드 게시판
    public GameObject m_guildBoardScrollItem; //길드 게시판 아이템
    public GameObject m_guildBoardScrollBar;  //길드 게시판 스크롤바
    public SpriteText m_textGuildBoardDesc;         

    #region LOG_DATA
    //CLIENT LOCAL
    private List<GuildLogScrollItem> m_SyncItemList = new List<GuildLogScrollItem>();

    //LOG LIST
    private BCryptList<FishingGuildLogInfo> m_logDataList = new BCryptList<FishingGuildLogInfo>();

    //CLIENT INFO
    private GuildInfoTabState mStateTab = GuildInfoTabState.NONE;
    #endregion

    #region BOARD_DATA
    //CLIENT LOCAL
    private List<GuildBoardScrollItem> m_SyncBoardItemList = new List<GuildBoardScrollItem>();
    /// <summary>
    /// Pool of board items removed by RemoveBoardList; AddGuildBoardMsg takes from here before
    /// creating new items.
    /// </summary>
    private List<GuildBoardScrollItem> m_TempBoardItemList = new List<GuildBoardScrollItem>();

    //로그 데이터(Data.m_listGuildLogInfoNormal 와 별도됨)
    private BCryptList<FishingGuildLogInfo> m_BoardDataList = new BCryptList<FishingGuildLogInfo>();
    #endregion

    #region LOCAL_STYLE
    /// <summary>
    /// Highlight color for the selected tab label; C maps 0-255 channel values to Unity's 0-1
    /// range.
    /// </summary>
    public static Color skyBlue = new Color(C(152), C(242), C(254));
    /// <summary>
    /// Color applied to tab labels that are not selected.
    /// </summary>
    public static Color skyBluegray = new Color(C(117), C(145), C(164));

    /// <summary>
    /// Converts an 8-bit channel value to a float fraction, e.g. 255 gives 1.0 and 152 gives about
    /// 0.596.
    /// </summary>
    private static float C(int i) 
    {
        return i / 255f;
    }
    #endregion

    #region NEED_MARK

    /// <summary>
    /// New-mark badge over the member ranking image, created by AddGuildTitleBtnNew only when it
    /// does not exist yet.
    /// </summary>
    GameObject m_objGuildTitleNew = null;
    #endregion

    public int CurGradeMode
    {
        get { return cur_gradeMode; }
    }
    /// <summary>
    /// Grade last applied by SetUIByGrade; 300 or higher unlocks intro editing and board posting,
    /// 200 or higher with the user's own guild adds the board tab.
    /// </summary>
    private int cur_gradeMode = 0;

    #region POPUP

    PopupGuildLevelUpCamera m_popupLvUp;
    PopupGuildOptionV2Camera m_popupGuildEdit;

    #endregion

    #region 뉴마크 조건
    /// <summary>
    /// Last state applied to the emblem badges; SetGuildEmblemNew returns early when asked to set
    /// the same state again.
    /// </summary>
    private bool m_bNewEmblem = false;
    GameObject m_objNewEmblemTap = null;
    GameObject m_objNewemblemBtn = null;

    //새로운 게시물 버튼 표시. 유저가 마지막으로 본 인덱스 보다 큰지 확인만 하면 됨.
    private bool m_bNewBoard = false;
    /// <summary>
    /// Badge on the board tab label, loaded lazily by SetGuildBoardNew.
    /// </summary>
    GameObject m_objNewBoardTap = null;
    #endregion 뉴마크 조건


    /// <summary>
    /// Drops keyboard focus from the notice field on both pause and resume, since the paused flag
    /// is not checked.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        m_NoticeTextField.LostFocus();
    }

    /// <summary>
    /// Reapplies the grade layout when the panel is reactivated, but only after SetGuildData has
    /// fully initialized the data.
    /// </summary>
    void OnEnable()
    {
        if (b_init)
        {
            SetUIByGrade(cur_gradeMode);
        }
    }

    /// <summary>
    /// Sets localized tab labels; board labels and the board hint are optional in the prefab, so
    /// each is null-checked first.
    /// </summary>
    void InitLocalUI()
    {
        m_TextGuildProgressHelp.LocalizedText = string.Empty;

        m_TextTabNews.LocalizedText = "#GUILD_INFO_NEWS";
        m_TextTabNewsShadow.LocalizedText = "#GUILD_INFO_NEWS";

        m_TextTabIntro.LocalizedText = "#GUILD_INFO_INTRODUCE";
        m_TextTabIntroShadow.LocalizedText = "#GUILD_INFO_INTRODUCE";

        if (null != m_textGuildBoardDesc)
        {
            m_textGuildBoardDesc.LocalizedText = "#PopupGuildBoard_Desc03";
        }

        if (null != m_TextTabBoard)
            m_TextTabBoard.LocalizedText = "#GUILD_INFO_BOARD";

        if (null != m_TextTabBoardShadow)
            m_TextTabBoardShadow.LocalizedText = "#GUILD_INFO_BOARD";

        
        // Font sync runs before the position and size are set, as the same order is kept for the
        // guild name in InitUI.
        m_textIntroduce.SyncFontSever();
        m_textIntroduce.SetPositionY(-61f);
        m_textIntroduce.SetCharacSize(2f);
    }

    void Start()
    {
        // Buttons are pointed at this component so they can invoke methods on it; the board edit
        // button is optional.
        m_NoticeTextField.type = TouchScreenKeyboardType.Default;

        InitLocalUI();

        m_guildInfoEditBtn.scriptWithMethodToInvoke = this;
        if (null != m_guildBoardEditBtn)
        {
            m_guildBoardEditBtn.scriptWithMethodToInvoke = this;
        }
        // Start rebuilds using the grade last applied by SetData.
        SetGuildData(mGuildData, cur_gradeMode);

        // Subscribes to guild new-mark events, then shows the title badge right away if the
        // notification is already pending.
        GuildInfo.AddNewEventHandler(GuildNewEventHandler);

        if( GuildInfo.IsGuildNewEvent( GuildInfo.eGUILD_NEW_TYPE.GUILD_TITLE_NOTI ) )
            AddGuildTitleBtnNew();
    }

    #region NEW
    /// <summary>
    /// Reacts only to title-notification events, adding or removing the badge according to the
    /// command.
    /// </summary>
    private void GuildNewEventHandler(object sender, GuildNewEventArgs arg)
    {
        if (arg.NewType == GuildInfo.eGUILD_NEW_TYPE.GUILD_TITLE_NOTI )
        {
            if (GuildNewEventArgs.CMD.Remove == arg.Command)
                RemoveGuildTitleBtnNew();
            else if (GuildNewEventArgs.CMD.Add == arg.Command)
                AddGuildTitleBtnNew();
        }
    }

    /// <summary>
    /// Creates the badge once, offset to 47% of the ranking image width; nothing happens if the
    /// image is not assigned.
    /// </summary>
    private void AddGuildTitleBtnNew()
    {
        if (null == m_objGuildTitleNew)
        {
            if (null == m_imgMemberRanking)
                return;

            Vector3 arg = new Vector3(m_imgMemberRanking.width * 0.47f, 6, -1f);
            m_objGuildTitleNew = UnityUtil.LoadNewMark(m_imgMemberRanking.transform, arg);
            m_objGuildTitleNew.transform.localScale = Vector3.one * 1.1f;
        }
    }

    /// <summary>
    /// Destroys the badge object if present.
    /// </summary>
    private void RemoveGuildTitleBtnNew()
    {
        if (null != m_objGuildTitleNew)
            Destroy(m_objGuildTitleNew);
    }
    #endregion

    /// <summary>
    /// Registers the callback that OnCommitEdit invokes after the guild info has been edited and
    /// reapplied.
    /// </summary>
    public void SetDelegateEditAfter(CommitDelegate delEditAfter)
    {
        delEditFunc = delEditAfter;
    }

    /// <summary>
    /// Callbacks start as empty lambdas so invoking them never needs a null check.
    /// </summary>
    private CommitDelegate delEditFunc = (data) => { };
    private CommitDelegate delLevelUpFunc = (data) => { };
    private CommitDelegate delEmblemFunc = (data) => { };

    /// <summary>
    /// Public entry point: stores the guild and rebuilds the whole panel for the given grade; the
    /// grade defaults to 0, which SetUIByGrade treats as a guest.
    /// </summary>
    public void SetData(FishingGuild data, int userGrade=0)
    {
        mGuildData = data;
        SetGuildData(mGuildData, userGrade);
    }

    /// <summary>
    /// On null data it logs and keeps the previous guild; on a null log list it clears mGuildData
    /// and b_init, so OnEnable will not reapply the grade until valid data arrives.
    /// </summary>
    private void SetGuildData(FishingGuild data, int userGrade=0)
    {
        if (data != null)
        {
            mGuildData = data;
        }
        else
        {
            if (D.L) { Debug.LogError("data = null"); }
            return;
        }

        if (data.m_listGuildLogInfoNormal != null)
        {
            m_logDataList = data.m_listGuildLogInfoNormal;
        }
        else
        {
            mGuildData = null;
            b_init = false;
            if (D.L) { Debug.LogError("GuildInfo.Data.m_listGuildLogInfoNormal null"); }
            return;
        }

        // Stopping the previous coroutine keeps two rebuilds from adding items to the same lists
        // at once.
        if (m_initUICoroutine != null)
            StopCoroutine(m_initUICoroutine);
        // StartCoroutine runs InitUI synchronously up to its first yield, so the tab init, layout,
        // name, emblem and intro text are set before SetUIByGrade runs below.
        m_initUICoroutine = StartCoroutine(InitUI(userGrade));

        SetUIByGrade(userGrade);
        b_init = true;
    }

    /// <summary>
    /// Builds the panel in stages, yielding between them: text and layout first, then the log list
    /// once user names have arrived, then the board list, and finally a reposition of both lists
    /// one frame later.
    /// </summary>
    private IEnumerator InitUI(int usergrade)
    {
        RefreshLocalUI();

        // Three tabs (news, intro, board) only for members of grade 200 or higher viewing their
        // own guild; everyone else gets two.
        if (usergrade >= 200 && GuildInfo.GetGuild_UID() == mGuildData.m_nGuildUID)
            m_tabMgr.Init(0, DelegateTapEventAfter, new string[] { string.Empty, string.Empty, string.Empty});
        else
            m_tabMgr.Init(0, DelegateTapEventAfter, new string[] { string.Empty, string.Empty});

        // Layout of the log area: each optional widget above it removes 13 from its height and
        // moves it down by 5.2. With both the teamwork shortcut and the battle notice, height is
        // 58-13-13=32 and y is -80.2-5.2-5.2=-90.6; with only the shortcut, 45 and -85.4.
        float baseEmblemHeight = 58f;
        float basePosY = -80.2f;               // 조정된 베이스 포지션 Y
        float emblemOfsetY = 13f;              // 엠블럼이 추가되면 로그 영역 창의 크기
        float offsetEmblemPosY = 4 + 0.2f + 1;      // 엠블럼이 추가되면 로그 영역의 위치

        float emblemHeight = baseEmblemHeight;
        float posy = basePosY;
        Transform basePos = m_tmInfoPos1;
        Transform addedPos = m_tmInfoPos2;

        if (null != m_guildTeamworkShortCut)
        {
            m_guildTeamworkShortCut.gameObject.SetActive(true);
            m_guildTeamworkShortCut.Init();
            emblemHeight -= emblemOfsetY;
            posy -= offsetEmblemPosY;
        }

        if (GuildInfo.Battle.IsShowSimpleNotice() == true)
        {
            if (null != m_guildBattleNotice)
                GameObjectUtil.SmartActive(m_guildBattleNotice.gameObject, true);
            emblemHeight -= emblemOfsetY;
            posy -= offsetEmblemPosY;
        }
        else
        {
            if (null != m_guildBattleNotice)
                GameObjectUtil.SmartActive(m_guildBattleNotice.gameObject, false);
            // Without a battle notice the two anchor slots swap, so the teamwork shortcut takes
            // the first slot instead of leaving it empty.
            var temp = basePos;
            basePos = addedPos;
            addedPos = temp;
        }

        if (null != m_guildBattleNotice)
        {
            Transform battleNotice = m_guildBattleNotice.transform;
            battleNotice.parent = basePos;
            battleNotice.localPosition = Vector3.zero;
        }

        if (null != m_guildTeamworkShortCut)
        {
            Transform teamworkShortcut = m_guildTeamworkShortCut.transform;
            teamworkShortcut.parent = addedPos;
            teamworkShortcut.localPosition = Vector3.zero;
        }

        // Applies the computed height and y to the log list, then refreshes its camera so the new
        // viewable area takes effect.
        m_scrollGuildLog.viewableArea = new Vector2(m_scrollGuildLog.viewableArea.x, emblemHeight);
        TransformUtil.LocalPositionY(m_scrollGuildLog.transform, posy);
        m_scrollGuildLog.UpdateCamera();

        // The guild name is shown as plain text with rich-text markup stripped.
        var text = new RichText(mGuildData.m_strName);

        m_textGuildName.SyncFontSever();           // 폰트를 서버에 동기화한 후 먼저 해줘야 한다.
        m_textGuildName.SetDynamicText(text.GetPlainText(),70,false,1);
        m_textGuildName.SetCharacSize(2.5f);
        m_textGuildName.SetPositionY(7.5f);

        SetEmblem(mGuildData.m_strIcon, mGuildData.m_iLevel, mGuildData.m_iLeague);

        m_guildProgressBar.Init(0);
        // Progress is the guild's experience over the maximum experience for its current level.
        SetProgressBar(mGuildData.m_nExp, GameData.GetMaxGuildExp(mGuildData.m_iLevel));

        m_NoticeTextField.gameObject.SetActive(false);

        // A null or empty introduction falls back to the localized placeholder text.
        if (mGuildData.m_strInfo != null && mGuildData.m_strInfo != string.Empty)
        {
            text = new RichText(mGuildData.m_strInfo);
        }
        else
        {
            text = new RichText(Localization.Get("#GUILD_INFO_INTRO_none"));
        }
        m_textIntroduce.SetDynamicText(text.GetPlainText(), MaxChatCharacter, true, 1);

        // The log list is rebuilt only when its item count differs from the data count; existing
        // items are cleared first and the coroutine waits 0.25 seconds before adding new ones.
        if (m_scrollGuildLog.Count != m_logDataList.Count)
        {
            if (m_scrollGuildLog.Count > 0)
            {
                ClearLogList();
                yield return new WaitForSeconds(0.25f);
            }

            int iAddCount = 0;
            // Collects every entry's hub user id so that display names can be loaded in a single
            // request.
            List<long> listHubUid = new List<long>();
            foreach (FishingGuildLogInfo logInfo in m_logDataList)
            {
                listHubUid.Add(logInfo.m_nHubUID);
            }
            bool complted = false;
            // The callback only sets a flag; the loop below yields a frame at a time until it
            // fires, so no items are created before names are available.
            Hub2Manager.Instance.Request_users(listHubUid, (a,b) =>
            {
                complted = true;
            });
            while (!complted)
                yield return null;

            // The display name is assigned before the cap check, so one entry past the cap also
            // gets its name but is not added.
            foreach (FishingGuildLogInfo info in m_logDataList)
            {
                info.m_strHubID = Hub2Manager.Instance.GetHub2DisplayName(info.m_nHubUID);

                if (iAddCount >= maxAddLogCount)
                    break;

                AddGuildLogMsg(info);

                iAddCount++;
            }

            // Hooks scrolling to DelegateMove and runs it once so the items' initial layers and
            // clipping match their positions.
            m_scrollGuildLog.m_delegateMove = DelegateMove;
            DelegateMove();
            m_scrollGuildLog.clipContents = true;
        }

        // The board list is always cleared and rebuilt, followed by a 0.25-second wait.
        ClearBoardList();

        yield return new WaitForSeconds(0.25f);

        //길드 게시판 영역
        if (usergrade >= 200)
        {
            // Board posts are listed only for members of grade 200 or higher viewing their own
            // guild, matching the three-tab case above.
            if (GuildInfo.GetGuild_UID() == mGuildData.m_nGuildUID)
            {
                foreach (FishingGuildBoardData info in GuildInfo.ListGuildBoard)
                {
                    AddGuildBoardMsg(info, true);
                }

                //역순
                SortBoardList();

                yield return null;

                if (m_scrollGuildBoard != null)
                {
                    m_scrollGuildBoard.m_delegateMove = DelegateBoardMove;
                    DelegateBoardMove();
                }
            }
        }

        ReflashGuildBoardDesc();

        yield return null;

        // Repositioning is delayed to a frame after all items are added.
        m_scrollGuildLog.RepositionItems();

        if (m_scrollGuildBoard != null)
            m_scrollGuildBoard.RepositionItems();
    }

    /// <summary>
    /// Records the grade, then picks one of three layouts: 300 and 400 master, 200, 210 and 220
    /// normal member, anything else guest.
    /// </summary>
    private void SetUIByGrade(int grade)
    {
        cur_gradeMode = grade;

        switch (grade)
        {
            case 300:
            case 400: SetUIGuildMaster(); break;
            case 200:
            case 210:
            case 220: SetUIGuildNormalUser(); break;
            default: SetUIGuestUser(); break;
        }
    }

    /// <summary>
    /// Master layout opens the news tab; the level-up button is pointed at this component only
    /// while the experience has reached the level cap, and the effect mark is shown or created
    /// then.
    /// </summary>
    private void SetUIGuildMaster()
    {
        m_levelUpActivateBtn.scriptWithMethodToInvoke = null;
        m_TabLineObj.gameObject.SetActive(true);
        ChangeTab(GuildInfoTabState.GUILD_NEWS);
        if (IsTimeToLevelUp() == true)
        {
            m_TextGuildProgressHelp.LocalizedText = "#GUILD_INFO_LEVELUP_HELP";
            if (objMark == null)
            {
                if (m_tmParticleParent != null)
                {
                    objMark = UnityUtil.LoadEvolutionMark(m_tmParticleParent.transform, Vector3.zero);
                    objMark.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                }
            }
            else
            {
                objMark.SetActive(true);
                UnityUtil.SetLayerRecursively(objMark, UnityLayer.Show_NoInput);
            }
            m_levelUpActivateBtn.scriptWithMethodToInvoke = this;
        }
        else
        {
            m_TextGuildProgressHelp.LocalizedText = string.Empty;
            if (IsMaxGuildLevel() == true)
                m_TextGuildProgressHelp.LocalizedText = "#GUILD_INFO_LEVELUP_MAX";

            if (objMark != null)
            {
                objMark.SetActive(false);
                m_levelUpActivateBtn.scriptWithMethodToInvoke = null;
            }
        }
    }

    /// <summary>
    /// Normal members see the news tab with the level-up, info edit, option image and board edit
    /// controls disabled; only the maximum-level hint is shown when it applies.
    /// </summary>
    private void SetUIGuildNormalUser()
    {
        ChangeTab(GuildInfoTabState.GUILD_NEWS);
        if (objMark != null)
        {
            objMark.SetActive(false);
        }
        m_TextGuildProgressHelp.LocalizedText = string.Empty;
        if (IsMaxGuildLevel() == true)
        {
            m_TextGuildProgressHelp.LocalizedText = "#GUILD_INFO_LEVELUP_MAX";
        }

        m_levelUpActivateBtn.scriptWithMethodToInvoke = null;
        m_guildInfoEditBtn.gameObject.SetActive(false);
        m_TabLineObj.gameObject.SetActive(true);
        m_OptionBtnImg.gameObject.SetActive(false);
        if (null != m_guildBoardEditBtn)
        {
            m_guildBoardEditBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Guests land on the introduction tab, with the tab strip disabled and relabeled by
    /// HideGuildNewsTap and the tab line hidden.
    /// </summary>
    private void SetUIGuestUser()
    {
        this.ChangeTab(GuildInfoTabState.GUILD_INTRODUCE);
        HideGuildNewsTap();

        if (objMark != null)
        {
            objMark.SetActive(false);
        }
        m_TextGuildProgressHelp.LocalizedText = string.Empty;

        if (IsMaxGuildLevel() == true)
        {
            m_TextGuildProgressHelp.LocalizedText = "#GUILD_INFO_LEVELUP_MAX";
        }

        m_levelUpActivateBtn.scriptWithMethodToInvoke = null;

        m_guildInfoEditBtn.gameObject.SetActive(false);
        m_TabLineObj.gameObject.SetActive(false);
        m_OptionBtnImg.gameObject.SetActive(false);
        if (null != m_guildBoardEditBtn)
        {
            m_guildBoardEditBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Turns the tab strip into a single non-interactive label: the first tab shows the
    /// introduction title in the selected color, the second label is blanked, and the emblem badge
    /// is turned off.
    /// </summary>
    private void HideGuildNewsTap()
    {
        m_tabMgr.UpdateUI(0);
        UnityUtil.SetLayerRecursively(m_tabMgr.transform, UnityLayer.Show_NoInput);
        m_TextTabNews.LocalizedText = "#GUILD_INFO_INTRODUCE";
        m_TextTabNewsShadow.LocalizedText = "#GUILD_INFO_INTRODUCE";

        m_TextTabIntro.LocalizedText = string.Empty;
        m_TextTabIntroShadow.LocalizedText = string.Empty;

        Color nowColor = m_TextTabNews.color;
        nowColor = skyBlue;
        m_TextTabNews.SetColor(nowColor);
        m_TextTabNews.UpdateCamera();

        SetGuildEmblemNew(false);
    }

    /// <summary>
    /// Fills the four introduction lines and the creation date from mGuildData.
    /// </summary>
    private void RefreshLocalUI()
    {
        m_TextIntroGuildLanguage.LocalizedText = GetLanguageInfoText();
        m_TextIntroGuildCharacter.LocalizedText = GetRuleText();
        m_TextIntroGuildZone.LocalizedText = GetZoneText();
        m_TextIntroJoinFree.LocalizedText = GetJoinFreeText();

        m_TextIntroGuildCreateDate.LocalizedText = GetDateText();
    }

    /// <summary>
    /// Language code 0 maps to the key "#OptionLanguage1", so the key is always the code plus one.
    /// </summary>
    string GetLanguageInfoText()
    {
        string str = "[#6fe8ff]" + Localization.Get("#GuildSearch_Filter_language") + " : [#ffffff]"
            + Localization.Get("#OptionLanguage" + (mGuildData.m_iLanguageCode + 1).ToString());

        return str;
    }

    string GetRuleText()
    {
        string str = "[#6fe8ff]" + Localization.Get("#GuildSearch_Filter_character") + " : [#ffffff]"
            + Localization.Get("#GUILD_INFO_RULE" + mGuildData.m_iRule.ToString());

        return str;
    }

    /// <summary>
    /// Tests each of zone indices 0 to 6 against the guild's zone bitmask and appends each matching
    /// map name followed by ", ".
    /// </summary>
    string GetZoneText()
    {
        int iFlag = mGuildData.m_iZone;
        string str = "[#6fe8ff]" + Localization.Get("#GuildSearch_Filter_map") + " : [#ffffff]";
        
        for (int i = 0; i < 7; ++i)
        {
            if (UnityUtil.IsOnMapZoneFlag(ref iFlag, GuildInfo.GetZonMaskFlag(i)))
            {
                str += Localization.Get(GetMapLocalKey(i)) + ", ";
            }
        }
        // Removes the last two characters, which strips the separator after the final map name.
        if (str.Length >= 2)
            str = str.Remove(str.Length - 2);

        return str;
    }

    /// <summary>
    /// Join-free value 0 gives Off, 1 gives On; any other value makes the whole line an empty
    /// string.
    /// </summary>
    string GetJoinFreeText()
    {
        System.Text.StringBuilder str = new System.Text.StringBuilder();
        str.Append("[#6fe8ff]");
        str.Append(Localization.Get("#JoinFree"));
        str.Append(" : [#ffffff]");

        switch (mGuildData.m_iJoinFree)
        {
            case 0:
                str.Append(Localization.Get("#Off"));
                break;
            case 1:
                str.Append(Localization.Get("#On"));
                break;
            default:
                return string.Empty;
        }

        return str.ToString();
    }

    /// <summary>
    /// Map index 0 gives the key "M_0001_Name".
    /// </summary>
    string GetMapLocalKey(int mapId)
    {
        return "M_000" + (mapId + 1) + "_Name";
    }

    /// <summary>
    /// The stored creation date string is passed through localization before display.
    /// </summary>
    string GetDateText()
    {
        string str = "[#6fe8ff]" + Localization.Get("#GUILD_INFO_STARTDATE") + " : [#ffffff]"
            + Localization.Get(mGuildData.m_strCreateDate);

        return str;
    }

    // delegate 함수, button Tap event
    void DelegateTapEventAfter(int iIdx)
    {
        if (D.L) { Debug.Log("DelegateTapEventAfter iIdx : " + iIdx); }

        // Tab indices map to GuildInfoTabState by a direct cast, the reverse of the cast ChangeTab
        // uses when updating the tab manager.
        switch ((GuildInfoTabState)iIdx)
        {
            case GuildInfoTabState.GUILD_INTRODUCE:   //길드소개
                ChangeTab(GuildInfoTabState.GUILD_INTRODUCE);
                break;
            case GuildInfoTabState.GUILD_NEWS:   //길드캐스트
                ChangeTab(GuildInfoTabState.GUILD_NEWS);
                break;
            case GuildInfoTabState.GUILD_BOARD:  //길드게시판
                ChangeTab(GuildInfoTabState.GUILD_BOARD);
                break;
        }
    }

    void DelegateNewsHideTapEventAfter(int iIdx)
    {
        if (D.L) { Debug.Log("DelegateTapEventAfter iIdx : " + iIdx); }

        m_tabMgr.UpdateUI(iIdx);
    }

    /// <summary>
    /// Does nothing when the tab is already selected; otherwise it refreshes the new marks, records
    /// the new state, shows the matching panel and updates the tab strip.
    /// </summary>
    private void ChangeTab(GuildInfoTabState toChange)
    {
        if (mStateTab == toChange) return;

        CheckNewMark();
        mStateTab = toChange;

        switch (toChange)
        {
            case GuildInfoTabState.GUILD_NEWS:  //길드캐스트
                ShowNewsTab();
                break;
            case GuildInfoTabState.GUILD_INTRODUCE:   //길드소개
                ShowIntroTab();
                break;
            case GuildInfoTabState.GUILD_BOARD:  //길드게시판
                ShowBoardTab();
                break;
        }

        m_tabMgr.UpdateUI((int)toChange);
    }

    /// <summary>
    /// Highlights the news label and grays the others; the board label reuses nowColor while it
    /// still holds the gray.
    /// </summary>
    private void ShowNewsTab()
    {
        Color nowColor = m_TextTabNews.color;
        nowColor = skyBlue;
        m_TextTabNews.SetColor(nowColor);
        m_TextTabNews.UpdateCamera();

        nowColor = m_TextTabIntro.color;
        nowColor = skyBluegray;
        m_TextTabIntro.SetColor(nowColor);
        m_TextTabIntro.UpdateCamera();

        if (null != m_TextTabBoard)
        {
            m_TextTabBoard.SetColor(nowColor);
            m_TextTabBoard.UpdateCamera();
        }

        m_guildIntroducePanel.gameObject.SetActive(false);
        m_guildNewsPanel.gameObject.SetActive(true);
        if (null != m_BottomBtnObj)
        {
            m_BottomBtnObj.gameObject.SetActive(true);
        }

        if (null != m_guildBoardPanel)
        {
            m_guildBoardPanel.gameObject.SetActive(false);
        }

        // Refreshes the optional battle notice and teamwork shortcut each time the news tab opens.
        if (null != m_guildBattleNotice)
        {
            m_guildBattleNotice.SetNotice();
        }

        if (null != m_guildTeamworkShortCut)
        {
            m_guildTeamworkShortCut.UpdateText();
        }

        // No edit control is shown on the news tab, for any grade.
        m_OptionBtnImg.gameObject.SetActive(false);
        m_EditBtnImg.gameObject.SetActive(false);

        m_EditBtnImg.gameObject.SetActive(false);
        m_guildInfoEditBtn.gameObject.SetActive(false);
        if (null != m_guildBoardEditBtn)
        {
            m_guildBoardEditBtn.gameObject.SetActive(false);
        }

        if( m_logDataList.Count < canViewLogItem )
        {
            m_guildLogScrollBar.SetActive( false );
        }
    }

    /// <summary>
    /// Introduction tab: news and board labels grayed, intro label highlighted, only the
    /// introduction panel visible.
    /// </summary>
    private void ShowIntroTab()
    {
        Color nowColor = m_TextTabNews.color;
        nowColor = skyBluegray;
        m_TextTabNews.SetColor(nowColor);
        m_TextTabNews.UpdateCamera();

        if (null != m_TextTabBoard)
        {
            m_TextTabBoard.SetColor(nowColor);
            m_TextTabBoard.UpdateCamera();
        }
        
        nowColor = m_TextTabIntro.color;
        nowColor = skyBlue;
        m_TextTabIntro.SetColor(nowColor);
        m_TextTabIntro.UpdateCamera();

        m_guildIntroducePanel.gameObject.SetActive(true);
        m_guildNewsPanel.gameObject.SetActive(false);
        if (null != m_BottomBtnObj)
        {
            m_BottomBtnObj.gameObject.SetActive(false);
        }

        if (null != m_guildBoardPanel)
        {
            m_guildBoardPanel.gameObject.SetActive(false);
        }

        m_OptionBtnImg.gameObject.SetActive(false);
        m_EditBtnImg.gameObject.SetActive(false);

        if (null != m_guildBoardEditBtn)
        {
            m_guildBoardEditBtn.gameObject.SetActive(false);
        }

        // Info edit button and option image appear only at grade 300 or higher.
        if (cur_gradeMode >= 300)
        {
            m_guildInfoEditBtn.gameObject.SetActive(true);
            m_OptionBtnImg.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Board tab: board label highlighted, the board panel shown and its items repositioned; the
    /// board edit button is shown for every grade, and OnEditBoard checks the grade when it is
    /// pressed.
    /// </summary>
    private void ShowBoardTab()
    {
        Color nowColor = Color.white;

        if (null != m_TextTabBoard)
        {
            m_TextTabBoard.SetColor(skyBlue);
            m_TextTabBoard.UpdateCamera();
        }

        nowColor = m_TextTabIntro.color;
        nowColor = skyBluegray;
        m_TextTabIntro.SetColor(nowColor);
        m_TextTabIntro.UpdateCamera();

        m_TextTabNews.SetColor(nowColor);
        m_TextTabNews.UpdateCamera();

        if (null != m_BottomBtnObj)
        {
            m_BottomBtnObj.gameObject.SetActive(true);
        }

        if (null != m_guildBoardPanel)
        {
            m_guildBoardPanel.gameObject.SetActive(true);
        }

        if (m_scrollGuildBoard != null)
            m_scrollGuildBoard.RepositionItems();

        m_guildIntroducePanel.gameObject.SetActive(false);
        m_guildNewsPanel.gameObject.SetActive(false);

        m_OptionBtnImg.gameObject.SetActive(false);
        m_EditBtnImg.gameObject.SetActive(true);

        if (null != m_guildBoardEditBtn)
        {
            m_guildBoardEditBtn.gameObject.SetActive(true);
        }
        m_guildInfoEditBtn.gameObject.SetActive(false);

        // Saves the last board index as viewed, then refreshes the board badge from
        // GuildInfo.IsNewBoard.
        GuildInfo.SaveLastBoardIndex();

        SetGuildBoardNew(GuildInfo.IsNewBoard());
    }

    /// <summary>
    /// A zero maximum empties the bar and hides the level-up mark. Otherwise the point is capped at
    /// the maximum, e.g. 150 of 100 becomes 100 for a full bar, while 30 of 120 gives a progress of
    /// 0.25.
    /// </summary>
    private void SetProgressBar(long curPoint, long curMaxPoint)
    {
        if (curMaxPoint == 0)
        {
            if (D.L) { Debug.LogError("curMaxPoint  zero"); }
            if (objMark != null)
            {
                objMark.SetActive(false);
            }
            m_guildProgressBar.UpdateProgress(0.0f, string.Empty, false);

            return;
        }

        if (curPoint > curMaxPoint)
            curPoint = curMaxPoint;

        float progress = curPoint / (float)curMaxPoint;
        string progressText = string.Format("{0:0.0}%", GameData.GetMakeValue2(progress));

        m_guildProgressBar.UpdateProgress(progress, progressText, false);
    }

    /// <summary>
    /// Pushes emblem id, level and league to the emblem component, with the level shown.
    /// </summary>
    private void SetEmblem(string guildEmblemArgs, int level, int league=0)
    {
        m_emblemComponent.EmblemID = guildEmblemArgs;
        m_emblemComponent.Level = level;
        m_emblemComponent.League = league;
        m_emblemComponent.IsShowLevel = true;
    }

    /// <summary>
    /// Forgets the tracked log items and clears the scroll list's items.
    /// </summary>
    private void ClearLogList()
    {
        m_SyncItemList.Clear();
        m_scrollGuildLog.ClearList(true);
    }

    /// <summary>
    /// True when the world y lies within the list's center plus or minus half its viewable height;
    /// e.g. a list at y 0 with height 32 accepts y from -16 to 16.
    /// </summary>
    public bool CheckScrollListArea(Vector3 vItemWorldPos)
    {
        if (m_scrollGuildLog == null)
        {
            if (D.L) { Debug.LogError("Error! m_list is null!"); }
            return false;
        }

        float fAreaY = m_scrollGuildLog.viewableArea.y * 0.5f;
        float fListMaxY = m_scrollGuildLog.transform.position.y + fAreaY;
        float fListMinY = m_scrollGuildLog.transform.position.y - fAreaY;

        if (vItemWorldPos.y > fListMaxY ||
            vItemWorldPos.y < fListMinY)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Removes the post from GuildInfo's data, logging a failure but still removing any matching
    /// item from the scroll list; that item is reset and put in the pool for reuse.
    /// </summary>
    private void RemoveBoardList(int index)
    {
        bool bRemove = GuildInfo.RemoveBoardData(index);

        if (!bRemove)
        {
            if (D.L)
                Debug.LogError("Fail RemoveBoardData iIndex = " + index);
        }

        GuildBoardScrollItem removeItem = null;
        foreach (GuildBoardScrollItem info in m_SyncBoardItemList)
        {
            if (info.IsEqual(index))
            {
                // Breaking right after the Remove keeps the foreach from continuing over the
                // changed list.
                m_SyncBoardItemList.Remove(info);
                removeItem = info;
                break;
            }
        }

        if (removeItem != null)
        {
            m_scrollGuildBoard.RemoveItem(removeItem.gameObject.GetComponent<UIListItemContainer>(), false);

            removeItem.Init(null, null, true);
            m_TempBoardItemList.Add(removeItem);
        }
    }

    /// <summary>
    /// Redraws the one item whose post index matches, leaving the order alone.
    /// </summary>
    private void ReflashBoardItem(int index)
    {
        foreach (GuildBoardScrollItem info in m_SyncBoardItemList)
        {
            if (info.IsEqual(index))
            {
                info.ReflashUI();
                break;
            }
        }
    }

    /// <summary>
    /// Clears the tracked items, the reuse pool and the scroll list.
    /// </summary>
    private void ClearBoardList()
    {
        if (m_SyncBoardItemList != null)
            m_SyncBoardItemList.Clear();
        if (m_TempBoardItemList != null)
            m_TempBoardItemList.Clear();
        if (m_scrollGuildBoard != null)
            m_scrollGuildBoard.ClearList(true);
    }

    /// <summary>
    /// Orders items by descending post index, e.g. indices 3, 7, 5 become 7, 5, 3.
    /// </summary>
    private void SortBoardList()
    {
        if (m_SyncBoardItemList == null)
            return;

        m_SyncBoardItemList.Sort((item1, item2) =>
        {
            if (item1.GetIndex() > item2.GetIndex())
            {
                return -1;
            }
            else if (item1.GetIndex() < item2.GetIndex())
            {
                return 1;
            }

            return 0;
        });
    }

    /// <summary>
    /// Clears the scroll list and adds back every tracked item in current order, so a sort or edit
    /// shows up on screen.
    /// </summary>
    private void ReflashBoardList()
    {
        if (m_scrollGuildBoard == null)
            return;

        m_scrollGuildBoard.ClearList(false);

        foreach (GuildBoardScrollItem info in m_SyncBoardItemList)
        {
            m_scrollGuildBoard.AddItem(info.gameObject.GetComponent<UIListItemContainer>());
        }

        m_scrollGuildBoard.RepositionItems();
    }

    /// <summary>
    /// Same vertical range test as CheckScrollListArea, applied to the board list.
    /// </summary>
    public bool CheckBoardScrollListArea(Vector3 vItemWorldPos)
    {
        if (m_scrollGuildBoard == null)
        {
            if (D.L) { Debug.LogError("Error! m_list is null!"); }
            return false;
        }

        float fAreaY = m_scrollGuildBoard.viewableArea.y * 0.5f;
        float fListMaxY = m_scrollGuildBoard.transform.position.y + fAreaY;
        float fListMinY = m_scrollGuildBoard.transform.position.y - fAreaY;

        if (vItemWorldPos.y > fListMaxY ||
            vItemWorldPos.y < fListMinY)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Formats the entry's time as "MM-dd HH:mm" and builds its text from the action id; unknown
    /// actions or empty text add no item.
    /// </summary>
    private void AddGuildLogMsg(FishingGuildLogInfo info)
    {
        string strLog = string.Empty;
        GuildLogScrollItem.DelegateClickMsg delClick = delegate ()
        {
            if (D.L) { Debug.Log("click log item"); }
            return;
        };

        string strDate = UnityUtil.GetLeftTimeDate(info.m_iLeftTime).ToString("MM-dd HH:mm");
        switch (info.m_iActionID)
        {
            case 1: strLog = RichTextMakeHelper.MakeGuildShopOpenLog(info.m_iOption1); break;
            case 2: strLog = RichTextMakeHelper.MakeGuildBufChatLog(info.m_iOption2, false); break;
            case 3: strLog = RichTextMakeHelper.MakeGuildLevelUpLog(info.m_iOption1, info.m_iOption2); break;
            case 4: strLog = RichTextMakeHelper.MakeGuildGoldGiveLog(info.m_strHubID, info.m_iOption1); break;
            case 5: strLog = Localization.Get(info.m_strOption3); break;
        }

        if (strLog == null || strLog == string.Empty)
            return;

        // Each item is created at the list's viewable width and clipped to the list at once.
        var item = m_scrollGuildLog.CreateItem(m_guildLogScrollItem);
        GuildLogScrollItem guildLogScrollItem = item.gameObject.GetComponent<GuildLogScrollItem>();
        guildLogScrollItem.Init(strDate + " " + strLog, delClick, 2f, (int)m_scrollGuildLog.viewableArea.x);
        guildLogScrollItem.SetClippingArea(m_scrollGuildLog);
        guildLogScrollItem.UpdateClipping();

        m_SyncItemList.Add(guildLogScrollItem);
    }

    /// <summary>
    /// Reuses the first pooled item when the pool is not empty, otherwise creates one named after
    /// the current item count; during initial loading, items created when four or more already
    /// exist start inactive, so only the first four are active.
    /// </summary>
    private void AddGuildBoardMsg(FishingGuildBoardData data, bool bInit = false)
    {
        if (data == null)
            return;

        if (m_TempBoardItemList.Count == 0)
        {
            int iItemCount = m_SyncBoardItemList.Count;
            var item = m_scrollGuildBoard.CreateItem(m_guildBoardScrollItem);
            item.gameObject.name = iItemCount + "_GuildBoardScrollItem";
            GuildBoardScrollItem guildBoardScrollItem = item.gameObject.GetComponent<GuildBoardScrollItem>();
            guildBoardScrollItem.Init(data, OnGuildBoardClick, true);

            m_SyncBoardItemList.Add(guildBoardScrollItem);

            if (bInit && iItemCount > 3)
                item.gameObject.SetActive(false);
        }
        else
        {
            //이미 생성되어 있는 데이터를 사용하여 다시 넣는다.
            GuildBoardScrollItem item = m_TempBoardItemList[0];
            m_scrollGuildBoard.AddItem(item.gameObject.GetComponent<UIListItemContainer>());
            item.Init(data, OnGuildBoardClick, true);

            m_SyncBoardItemList.Add(item);
            m_TempBoardItemList.Remove(item);
        }
    }

    /// <summary>
    /// Ready to level up when experience has reached the cap for the current level; a cap of 0
    /// always gives false.
    /// </summary>
    private bool IsTimeToLevelUp()
    {
        long totalMonsterKillCount = mGuildData.m_nExp;
        int maxGuildexp = GameData.GetMaxGuildExp(mGuildData.m_iLevel);

        if (maxGuildexp == 0)
        {
            return false;
        }
        if (totalMonsterKillCount >= maxGuildexp)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A cap of 0 for the current level is treated as the maximum guild level.
    /// </summary>
    private bool IsMaxGuildLevel()
    {
        int maxGuildexp = GameData.GetMaxGuildExp(mGuildData.m_iLevel);

        if (maxGuildexp == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sends a level-up request with the current level and its experience cap. On success the panel
    /// is rebuilt at grade 400, and the level-up popup is created once and shown; hiding it
    /// reapplies the master layout.
    /// </summary>
    private void ActivateLevelUp()
    {
        FishingReqGuildLevelUp req = new FishingReqGuildLevelUp();
        req.m_nUserUID = UserInfo.HubUID;
        req.m_guildLevel = mGuildData.m_iLevel;
        req.m_LevelUpExp = GameData.GetMaxGuildExp(mGuildData.m_iLevel);

        PhpManager.Instance.SendRequest(req, (FishingResGuildLevelUp res) =>
        {
            if (D.L) { Debug.LogError("res, " + req.ToString() + ", " + res.m_iReturnCode); }
            if (!res.IsReturnFail)
            {
                SetData(GuildInfo.Data, 400);

                if (m_popupLvUp == null)
                {
                    m_popupLvUp = PopupGuildLevelUpCamera.Instantiate();
                }
                m_popupLvUp.Show();

                m_popupLvUp.m_delHide = () =>
                {
                    SetUIByGrade(400);
                };
            }
        });
    }

    /// <summary>
    /// Puts each log item on the hidden layer when outside the visible range and on the input layer
    /// when inside, then updates its clipping.
    /// </summary>
    private void DelegateMove()
    {
        foreach (GuildLogScrollItem item in m_SyncItemList)
        {
            if (CheckScrollListArea(item.transform.position) == false)
            {
                UnityUtil.SetLayerRecursively(item.transform, UnityLayer.Hide);
            }
            else
            {
                UnityUtil.SetLayerRecursively(item.transform, UnityLayer.Show_Input);
            }

            item.SetClippingArea(m_scrollGuildLog);
            item.UpdateClipping();
        }
    }


    /// <summary>
    /// Toggles items only when their in-range state changes since the last call, using m_fOldY as
    /// the previous position; the range is widened by 8.75 above and below. bNowShow is true when
    /// the item lies outside the range, and such items are deactivated.
    /// </summary>
    private void DelegateBoardMove()
    {//Clipping
        float fItemHalfHeight = 8.75f;

        float fAreaY = m_scrollGuildBoard.viewableArea.y / 2;
        float fListMaxY = m_scrollGuildBoard.transform.position.y + fAreaY + fItemHalfHeight;
        float fListMinY = m_scrollGuildBoard.transform.position.y - fAreaY - fItemHalfHeight;

        foreach (GuildBoardScrollItem item in m_SyncBoardItemList)
        {
            float fItemY = item.transform.position.y;
            float fOldItemY = item.m_fOldY;

            item.m_fOldY = fItemY;

            bool bNowShow = fItemY > fListMaxY || fItemY < fListMinY;
            bool bOldShow = fOldItemY > fListMaxY || fOldItemY < fListMinY;

            if (bNowShow != bOldShow)
            {
                if (bNowShow)
                {
                    item.gameObject.SetActive(false);
                }
                else
                {
                    item.gameObject.SetActive(true);
                }
            }
        }
    } 

    /// <summary>
    /// Sets every item's active state from its current position unconditionally and records that
    /// position, so the next scroll pass compares against fresh values.
    /// </summary>
    private void ClippingBoardItem()
    {//Clipping
        float fItemHalfHeight = 8.75f;

        float fAreaY = m_scrollGuildBoard.viewableArea.y / 2;
        float fListMaxY = m_scrollGuildBoard.transform.position.y + fAreaY + fItemHalfHeight;
        float fListMinY = m_scrollGuildBoard.transform.position.y - fAreaY - fItemHalfHeight;

        foreach (GuildBoardScrollItem item in m_SyncBoardItemList)
        {
            float fItemY = item.transform.position.y;

            item.m_fOldY = fItemY;

            bool bNowShow = fItemY > fListMaxY || fItemY < fListMinY;

            if (bNowShow)
            {
                item.gameObject.SetActive(false);
            }
            else
            {
                item.gameObject.SetActive(true);
            }
        }
    }

    void OnFocus(UITextField field)
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        if (D.L) { Debug.Log("focus"); }
    }

    /// <summary>
    /// Strips one trailing newline, e.g. "hello\n" becomes "hello"; a newline elsewhere in the text
    /// stays.
    /// </summary>
    void OnMsgCommit(IKeyFocusable control)
    {
        if (D.L) { Debug.Log("OnMsgCommit"); }

        string strTxt = (control as UITextField).RoughText;

        int iReturnIndex = strTxt.LastIndexOf("\n");

        if (iReturnIndex != -1)
        {
            if (iReturnIndex == strTxt.Length - 1)
            {
                strTxt = strTxt.Remove(strTxt.Length - 1, 1);
            }
        }

        //메시지 길이 체크
        if (strTxt.Length == 0)
        {
            // Empty text is rejected; text over MaxChatCharacter only logs here and is shortened
            // by the range limiter below.
            if (D.L) { Debug.LogError("message length 0"); }
            return;
        }
        else if (strTxt.Length > MaxChatCharacter)
        {
            if (D.L) { Debug.Log("over MaxChatCharacter : " + strTxt.Length); }
        }

        // 한 줄 기준으로 제한글자까지만 자르기   처리 
        string limitOverString = CharRangeLimiter.LimitCharRange(strTxt);

        // The text goes through the char-range limiter, markup stripping and the prohibited-word
        // filter, in that order, before upload.
        RichText editTxt = new RichText(limitOverString);
        string replaceTxt = editTxt.GetPlainText();

        string userText = FishingChat.FilteringProhibitedWord(replaceTxt);

        UploadGuildNoticeMsg(userText);

        int iLen = 0;
        // The field is cleared right after sending, before the server answers.
        control.SetInputText(string.Empty, ref iLen);
    }

    /// <summary>
    /// Locks input and shows loading until the reply; the request copies the current icon, zone,
    /// rule and language alongside the new text.
    /// </summary>
    void UploadGuildNoticeMsg(string str_notice)
    {
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();

        FishingReqGuildChangeInfo reqPacket = new FishingReqGuildChangeInfo();

        // m_strInfo 만 보내면 나머지는 서버에서 처리해줌...
        reqPacket.m_strInfo = str_notice;
        reqPacket.m_strIcon = mGuildData.m_strIcon;
        reqPacket.m_iZone = mGuildData.m_iZone;
        reqPacket.m_iRule = mGuildData.m_iRule;
        reqPacket.m_iLanguageCode = mGuildData.m_iLanguageCode;

        PhpManager.Instance.SendRequest(reqPacket, (FishingResGuildChangeInfo res) =>
        {
            UIManager.SafeUnlockInput();
            PluginManager.Instance.HideLoading();

            if (res.IsReturnFail)
            {
                PopupCamera.ShowProtocolErrorMsg(res);
                return;
            }

            // On success the panel is rebuilt from GuildInfo.Data as a grade-400 view.
            SetGuildData(GuildInfo.Data, 400);
        });
    }

    /// <summary>
    /// Creates the edit popup once; closing it refreshes the new marks and committing calls
    /// OnCommitEdit.
    /// </summary>
    void OnEditGuildInfo()
    {
        if (m_popupGuildEdit == null)
        {
            m_popupGuildEdit = PopupGuildOptionV2Camera.Instantiate();
        }

        m_popupGuildEdit.m_delegateClose = () => { CheckNewMark(); };
        m_popupGuildEdit.Show(GuildInfo.Data, OnCommitEdit);
    }

    /// <summary>
    /// Falls back to GuildInfo.Data when no guild is returned, reopens the introduction tab and
    /// passes the received value, possibly null, to the registered callback.
    /// </summary>
    void OnCommitEdit(FishingGuild guild)
    {
        if (guild == null )
            SetData(GuildInfo.Data, 400);
        else
            SetData(guild, 400);

        ChangeTab(GuildInfoTabState.GUILD_INTRODUCE);

        if (delEditFunc != null)
            delEditFunc(guild);
    }

    /// <summary>
    /// One-button notice popup: input is locked for half a second, the No button is moved to the
    /// hidden layer, and Yes hides the popup before calling func.
    /// </summary>
    void ShowPopupCamera(string strMsg, DelegateComfirm func)
    {
        PluginManager.LockInputTimer(0.5f);
        PopupCamera popup = PopupCamera.Instantiate();
        popup.m_delegateHide = delegate (PopupCamera a)
        {
        };

        popup.m_delegateCommand = delegate (PopupCamera popup2, bool yes)
        {
            popup2.Hide();
            func();
        };

        popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
        popup.m_buttonYes.LocalizedText = "#Error_Done";

        popup.m_textContents.LocalizedText = strMsg;
        UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Hide);

        popup.Show();
    }
    
    /// <summary>
    /// The empty-board hint is visible only when GuildInfo holds no posts.
    /// </summary>
    private void ReflashGuildBoardDesc()
    {
        if (null != m_textGuildBoardDesc)
        {
            if (GuildInfo.ListGuildBoard.Count == 0)
            {
                UnityUtil.SetLayerRecursively(m_textGuildBoardDesc, UnityLayer.Show_NoInput);
            }
            else
            {
                UnityUtil.SetLayerRecursively(m_textGuildBoardDesc, UnityLayer.Hide);
            }
        }
    }

    /// <summary>
    /// Posting needs grade 300 or higher and GuildInfo.IsEditBoard. The popup opens in mode 1 with
    /// an unsaved post of index -1 filled from the current user; a non-null result is stored,
    /// added, sorted, relisted, clipped and marked as read.
    /// </summary>
    void OnEditBoard()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        if (cur_gradeMode >= 300)
        {//게시판 쓰기
            if (GuildInfo.IsEditBoard())
            {
                PopupGuildBoardCamera.InstantiateAndShow(delegate (FishingGuildBoardData guildboarddata, int itype)
                {
                    if (guildboarddata != null)
                    {
                        GuildInfo.AddBoardData(guildboarddata);
                        AddGuildBoardMsg(guildboarddata);

                        SortBoardList();
                        ReflashBoardList();

                        ClippingBoardItem();

                        ReflashGuildBoardDesc();

                        GuildInfo.SaveLastBoardIndex();
                    }
                },
                new FishingGuildBoardData()
                {
                    m_iIndex = -1,
                    m_iLevel = UserInfo.Data.m_iLevel,
                    m_iGrade = GuildInfo.GetMyMemberGrade(),
                    m_strHubID = UserInfo.HubID,
                    m_nHubUID = UserInfo.HubUID,
                    m_iDate = 0,
                    m_strContents = string.Empty
                }, 1);
            }
            else
            {
                ShowPopupCamera("#ErrorMsg_FishingResGuildBoard-3", delegate ()
                    {
                        return;
                    });
            }
        }
        else
        {
            ShowPopupCamera("#PopupGuildBoard_Desc04", delegate ()
                {
                    return;
                });
        }
    }

    void OnGuildBoardClick(FishingGuildBoardData data)
    {
        if (data != null)
        {
            // Grade 300 or higher members get mode 2 for their own posts; everyone else gets mode
            // 3.
            int boardmode = 3; //보드는 수정을 허용하지 않는다.

            if (cur_gradeMode >= 300)
            {
                if (data.m_nHubUID == UserInfo.HubUID)
                    boardmode = 2;
            }

            PopupGuildBoardCamera.InstantiateAndShow(delegate (FishingGuildBoardData guildboardata, int itype)
            {
                // Result type 0 copies the new date and contents into the stored post and
                // refreshes, re-sorts and relists; type 1 removes the post and updates the empty
                // hint.
                if (itype == 0)
                {
                    //수정
                    FishingGuildBoardData editData = GuildInfo.FindBoardData(guildboardata.m_iIndex);

                    editData.m_iDate = guildboardata.m_iDate;
                    editData.m_strContents = guildboardata.m_strContents;

                    ReflashBoardItem(guildboardata.m_iIndex);

                    SortBoardList();
                    ReflashBoardList();
                }
                else if (itype == 1)
                {
                    //삭제
                    RemoveBoardList(guildboardata.m_iIndex);

                    ReflashGuildBoardDesc();
                }
            }, data, boardmode);
        }
    }

    /// <summary>
    /// The emblem badge shows only when the user has a pending emblem update and the guild on
    /// display is the user's own guild.
    /// </summary>
    private void CheckNewMark()
    {
        bool bNewEmblem = (UserInfo.IsNewEmblemUpdate() && (mGuildData.m_nGuildUID == GuildInfo.Data.m_nGuildUID));
        SetGuildEmblemNew(bNewEmblem);

        SetGuildBoardNew(GuildInfo.IsNewBoard());
    }

    /// <summary>
    /// Loads the badges on the introduction tab label and the option button on first use; if either
    /// fails to load, the state resets to false so a later call tries again.
    /// </summary>
    private void SetGuildEmblemNew(bool bNewEmblem)
    {
        if (m_bNewEmblem == bNewEmblem)
            return;

        if (m_objNewEmblemTap == null)
        {
            m_objNewEmblemTap = UnityUtil.LoadNewMark(m_TextTabIntro.transform, new Vector3(14f, 4, -1));
            if (m_objNewEmblemTap == null)
            {
                m_bNewEmblem = false;
                return;
            }
        }

        if (m_objNewemblemBtn == null)
        {
            m_objNewemblemBtn = UnityUtil.LoadNewMark(m_OptionBtnImg.transform, new Vector3(6f, 4, -1));
            if (m_objNewemblemBtn == null)
            {
                m_bNewEmblem = false;
                return;
            }
        }

        GameObjectUtil.SmartActive(m_objNewEmblemTap, bNewEmblem);
        GameObjectUtil.SmartActive(m_objNewemblemBtn, bNewEmblem);
        m_bNewEmblem = bNewEmblem;
    }

    /// <summary>
    /// Same lazy loading and change-only update as the emblem badge, for the board tab label.
    /// </summary>
    private void SetGuildBoardNew(bool bNewboard)
    {
        if (m_bNewBoard == bNewboard)
            return;

        if (m_objNewBoardTap == null)
        {
            m_objNewBoardTap = UnityUtil.LoadNewMark(m_TextTabBoard.transform, new Vector3(14f, 4, -1));
            if (m_objNewBoardTap == null)
            {
                m_bNewBoard = false;
                return;
            }
        }

        GameObjectUtil.SmartActive(m_objNewBoardTap, bNewboard);
        m_bNewBoard = bNewboard;
    }
}
