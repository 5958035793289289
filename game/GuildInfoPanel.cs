/*
 * Runs a guild information panel with three tabs: news (activity log), introduction and board.
 * SetData, and Start after it, pass a FishingGuild to SetGuildData. SetGuildData stores the guild,
 * takes its log list, restarts the InitUI coroutine and applies a layout chosen by member grade
 * through SetUIByGrade. InitUI fills the header, emblem, experience bar and introduction, rebuilds
 * the log after fetching display names from Hub2Manager, and rebuilds board items from
 * GuildInfo.ListGuildBoard. Tab switches go through ChangeTab, scroll callbacks show or hide items
 * by position, and board or info edits open popups whose callbacks update GuildInfo and then the
 * lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuildInfoPanel : MonoBehaviour
{
	/// <summary>
	/// Below this many log entries, ShowNewsTab turns the log scroll bar off: with 6 entries it is
	/// hidden, with 7 it is left as it was.
	/// </summary>
	private const int canViewLogItem = 7;
	/// <summary>
	/// Cap on the log entries InitUI walks through. The count rises for each entry tried, so an
	/// entry whose action ID yields no text still uses one of the 30.
	/// </summary>
	private const int maxAddLogCount = 30;
	/// <summary>
	/// Guild currently shown. SetGuildData sets it, and the text builders, level checks and
	/// CheckNewMark read it, so they all expect a guild to have been stored first.
	/// </summary>
	private FishingGuild mGuildData;
	public delegate void CommitDelegate( FishingGuild data);
	public delegate void DelegateComfirm();


	/// <summary>
	/// Starts as a no-op, so OnCommitEdit can call it before SetDelegateEditAfter has replaced it.
	/// </summary>
	private CommitDelegate delEditFunc = delegate(FishingGuild data) {
		return;
	};
	private CommitDelegate delLevelUpFunc = delegate(FishingGuild data) {
		return;
	};
	private CommitDelegate delEmblemFunc = delegate(FishingGuild data) {
		return;
	};
		
	/// <summary>
	/// Becomes true only after SetGuildData passes both of its null checks. OnEnable re-applies the
	/// grade layout only while it is true.
	/// </summary>
	private bool b_init;
	/// <summary>
	/// Handle of the running InitUI. A new SetGuildData stops the old run before starting another,
	/// so two runs never fill the same scroll lists at once.
	/// </summary>
	private Coroutine m_initUICoroutine;
	public CustomTextMesh m_textGuildName;
		
	public UITabButtonCtrl m_tabMgr;
	public SpriteText m_TextTabNews;
	public SpriteText m_TextTabIntro;
	
	public SpriteText m_TextTabNewsShadow;
	public SpriteText m_TextTabIntroShadow;
	public SpriteText m_TextTabBoard;
	public SpriteText m_TextTabBoardShadow;
	/// <summary>
	/// Colour for the selected tab label. skyBluegray below is used for the labels that are not
	/// selected.
	/// </summary>
	public static Color skyBlue = new Color( (152/255.0f), (242/255.0f), (254/255.0f) );
	public static Color skyBluegray	= new Color( (117/255.0f), (145/255.0f), (164/255.0f) );
		
	public GameObject m_TabLineObj;
	public GameObject m_OptionBtnImg;
	public GameObject m_EditBtnImg;
	public GameObject m_BottomBtnObj;

	public UIButton		m_guildInfoEditBtn;
	public UIButton		m_guildBoardEditBtn;
		
	public UITextField	m_NoticeTextField;
	
	private long		m_needLevepUpPoint;
	public UIProgressBar2 m_guildProgressBar;
	public UIButton		m_levelUpActivateBtn;
	public SpriteText 	m_TextGuildProgressHelp;
	public GameObject	m_tmParticleParent;
	private GameObject	objMark;
	
	public EmblemComponent	m_emblemComponent;
	private string 		m_strEmblemArgs;
	
	// 길드 공지사항 패널
	public GameObject 			m_guildNewsPanel;
	public GuildBattleSimpleNotice m_guildBattleNotice;
	public UIScrollList 		m_scrollGuildLog;
	public GameObject			m_guildLogScrollItem;
	public GameObject			m_guildLogScrollBar;
	
	/// <summary>
	/// Log entries taken from the guild in SetGuildData. InitUI compares its count with the scroll
	/// list, and ShowNewsTab compares it with canViewLogItem.
	/// </summary>
	private BCryptList<FishingGuildLogInfo>	m_logDataList = new BCryptList<FishingGuildLogInfo>();
	private System.Collections.Generic.List<GuildLogScrollItem>	m_SyncItemList = new System.Collections.Generic.List<GuildLogScrollItem>();
	
	// 길드 소개 패널
	public GameObject  	m_guildIntroducePanel;	
	public CustomTextMesh m_textIntroduce;
	public SpriteText	m_TextIntroGuildLanguage;
	public SpriteText	m_TextIntroGuildCharacter;
	public SpriteText	m_TextIntroGuildZone;
	public SpriteText	m_TextIntroGuildCreateDate;
	public SpriteRoot	m_imgMemberRanking;
	
	// 길드 게시판 패널
	public  GameObject	m_guildBoardPanel;
	public  UIScrollList 		m_scrollGuildBoard;
	public  GameObject			m_guildBoardScrollItem;
	public  GameObject			m_guildBoardScrollBar;
	public  SpriteText			m_textGuildBoardDesc;
	
	/// <summary>
	/// Board items in display order. SortBoardList keeps them by descending index, and
	/// ReflashBoardList re-adds the scroll entries in this order.
	/// </summary>
	private System.Collections.Generic.List<GuildBoardScrollItem>	m_SyncBoardItemList = new System.Collections.Generic.List<GuildBoardScrollItem>();		// 동기화 아이템 리스트 <index, GuildBoardScrollItem>
	/// <summary>
	/// Pool of board items that RemoveBoardList took out of the scroll list. AddGuildBoardMsg
	/// reuses the first pooled item before it creates a new one.
	/// </summary>
	private System.Collections.Generic.List<GuildBoardScrollItem>	m_TempBoardItemList = new System.Collections.Generic.List<GuildBoardScrollItem>();		// 동기화 아이템 리스트 <index, GuildBoardScrollItem>
	private BCryptList<FishingGuildLogInfo>                        	m_BoardDataList = new BCryptList<FishingGuildLogInfo>();
	
	
	private const int		MaxChatCharacter = 100;
	private const	float	IntroDynamicTextHeight = -59.0f;
	
	// 길드원 월드박스 표시방법
	private GameObject 	m_objGuildTitleNew;		// 새로운 메시지 갱신 표시	
	
	/// <summary>
	/// Starts at NONE, so the first ChangeTab never matches the current tab and always lays one
	/// out.
	/// </summary>
	private GuildInfoTabState mStateTab = GuildInfoTabState.NONE;
	
	/// <summary>
	/// Grade last passed to SetUIByGrade. ShowIntroTab, OnEditBoard and OnGuildBoardClick compare
	/// it with 300, and Start reuses it.
	/// </summary>
	private int	cur_gradeMode;	public int CurGradeMode { get { return cur_gradeMode;} }
	
	private PopupGuildLevelUpCamera	m_popupLvUp;
	private PopupGuildOptionCamera m_popupGuildEdit;
	/// <summary>
	/// State SetGuildEmblemNew applied last, which lets it skip calls that change nothing.
	/// </summary>
	private bool m_bNewEmblem;
	private GameObject m_objNewEmblemTap;
	private GameObject m_objNewemblemBtn;	
	
	private bool m_bNewBoard;
	private GameObject m_objNewBoardTap;	
    #region Mono
	/// <summary>
	/// Drops focus from the notice field on every pause callback, both when pausing and when
	/// resuming.
	/// </summary>
	void OnApplicationPause(bool paused) 
	{ 
		// 백버튼 눌러 종료할 때 키보드시 sip보여주는 문제 강제로 처리	
		m_NoticeTextField.LostFocus();
	}
	
	/// <summary>
	/// Re-applies the grade layout each time the panel is enabled again, but only after a
	/// successful SetGuildData.
	/// </summary>
	private void OnEnable()
	{
		if(b_init) SetUIByGrade(cur_gradeMode);	
	}
	
	// 최초한번 로컬라이징 된 번역을 하기 위해
	private void InitLocalUI()
	{
		m_TextGuildProgressHelp.LocalizedText	= string.Empty;
		m_TextTabNews.LocalizedText = "#GUILD_INFO_NEWS";
		m_TextTabNewsShadow.LocalizedText = "#GUILD_INFO_NEWS";
		m_TextTabIntro.LocalizedText = "#GUILD_INFO_INTRODUCE";
		m_TextTabIntroShadow.LocalizedText = "#GUILD_INFO_INTRODUCE";
		
		if (m_textGuildBoardDesc != null)
			m_textGuildBoardDesc.LocalizedText = "#PopupGuildBoard_Desc03";
		
		if (m_TextTabBoard != null)
			m_TextTabBoard.LocalizedText = "#GUILD_INFO_BOARD";
		if (m_TextTabBoardShadow != null)
			m_TextTabBoardShadow.LocalizedText = "#GUILD_INFO_BOARD";
		
		// Sets up the introduction text's font, position and size once, before InitUI writes text
		// into it.
		m_textIntroduce.SyncFontSever();
		m_textIntroduce.SetPositionY(-61.0f);
		m_textIntroduce.SetCharacSize(2.0f);
	}
	
	private void Start() 
	{	
		m_NoticeTextField.type = TouchScreenKeyboardType.Default;
		// 여기서 초기화 해야 스트링 테이블 로딩이 완료	
		InitLocalUI();
		
		// Points the edit buttons at this component. OnEditGuildInfo and OnEditBoard have no other
		// caller in this class.
		m_guildInfoEditBtn.scriptWithMethodToInvoke = this;
		if (m_guildBoardEditBtn != null)
			m_guildBoardEditBtn.scriptWithMethodToInvoke = this;
		
		// Uses the grade and data SetData stored earlier. With null data, SetGuildData
		// logs an error and returns.
		SetGuildData( mGuildData, cur_gradeMode);

		//! 주의! 기존 데이터 처리
		GuildInfo.AddNewEventHandler(GuildNewEventHandler);	
		// The registered handler only covers later Add and Remove events, so a title notification
		// that already exists at Start is picked up by this check.
		if(GuildInfo.IsGuildNewEvent( GuildInfo.eGUILD_NEW_TYPE.GUILD_TITLE_NOTI ) == true)
		{
			AddGuildTitleBtnNew();
		}
	}	
	#endregion
	
	/// <summary>
	/// Reacts only to GUILD_TITLE_NOTI events: Add shows the new mark, Remove destroys it, and any
	/// other command is ignored.
	/// </summary>
	private void GuildNewEventHandler(object sender, GuildNewEventArgs arg)
	{
		//! 주의! 이벤트 처리
		if(arg.NewType == GuildInfo.eGUILD_NEW_TYPE.GUILD_TITLE_NOTI ) 
		{		
			if(arg.Command == GuildNewEventArgs.CMD.Remove)	RemoveGuildTitleBtnNew();
			else if(arg.Command == GuildNewEventArgs.CMD.Add)	AddGuildTitleBtnNew();		
		}
	}
	
	private void AddGuildTitleBtnNew()
	{
		if (m_objGuildTitleNew == null)	// 2개 이상 생성 방지
		{
			// 아이콘의 위치에 적당히 붙여준다. mGuildData.m_iGrade
			if(m_imgMemberRanking == null)
				return;
			// The x offset scales with the icon width: a 60-wide icon puts the mark at x 28.2,
			// parented to the ranking icon so it moves with it.
			Vector3 tvAdjustPos = new Vector3(m_imgMemberRanking.width * 0.47f, 6f, -1f);		// x pos : 14 to 43
			m_objGuildTitleNew = UnityUtil.LoadNewMark(m_imgMemberRanking.transform, tvAdjustPos);
			m_objGuildTitleNew.transform.localScale = Vector3.one * 1.1f;			
		}
	}
	
	private void RemoveGuildTitleBtnNew()
	{
		if (m_objGuildTitleNew != null)
			Destroy(m_objGuildTitleNew);
	}
	
	
	#region public function
	/// <summary>
	/// Replaces the callback that OnCommitEdit runs after an edit. Passing null is tolerated
	/// because OnCommitEdit checks for null before calling.
	/// </summary>
	public void SetDelegateEditAfter(CommitDelegate delEditAfter)
	{
		delEditFunc = delEditAfter;
	}
	
	/// <summary>
	/// Stores the guild even if SetGuildData then rejects it. Start later runs SetGuildData again
	/// with this guild and the grade applied last.
	/// </summary>
	public void SetData(FishingGuild data,int userGrade = 0)
	{
		mGuildData = data;
		SetGuildData(mGuildData, userGrade);
	}
	#endregion
	#region private Function
	
	private void SetGuildData(FishingGuild data, int userGrade = 0)
	{
		// A null guild returns before any state changes, so the previous guild, grade and b_init
		// stay as they were.
		if(data != null)
		{
			mGuildData = data;				
		}
		else
		{
			if(D.L)	Debug.LogError("data = null");
			return;
		}
		
		if(data.m_listGuildLogInfoNormal != null)
		{
			m_logDataList = data.m_listGuildLogInfoNormal;
		}
		else
		{
			// A guild with no log list is dropped entirely and b_init is cleared, so OnEnable
			// stops re-applying layouts until a valid guild arrives.
			mGuildData 	= null;
			b_init = false;
			if(D.L)	Debug.LogError("GuildInfo.Data.m_listGuildLogInfoNormal null");
			return;
		}

		// Stops a previous InitUI so its remaining steps do not add items to the lists this run
		// rebuilds.
		if(m_initUICoroutine != null)
			StopCoroutine(m_initUICoroutine);
		// StartCoroutine runs InitUI at once up to its first yield, so tab setup and the header
		// are done before SetUIByGrade below.
		m_initUICoroutine = StartCoroutine( InitUI(userGrade ));

		SetUIByGrade(userGrade);
		b_init = true;
	}	
	
	private IEnumerator InitUI(int usergrade)
	{
		RefreshLocalUI();
		
		// The same condition guards the board rebuild further down: grade 200 or above, and the
		// shown guild's UID equal to GuildInfo.GetGuild_UID(). Only then does the tab manager get
		// a third label argument.
		if(usergrade >= 200 && GuildInfo.GetGuild_UID() == mGuildData.m_nGuildUID)
		{
			m_tabMgr.Init(0, DelegateTapEventAfter, string.Empty, string.Empty, string.Empty);
		}
		else
		{
			m_tabMgr.Init(0, DelegateTapEventAfter, string.Empty, string.Empty);			
		}
		
		// With the battle notice shown, the log list is 45 high at y -85.2. Without it, the list
		// is 58 high at y -80.0.
		if(GuildInfo.Battle.IsShowSimpleNotice()) 
		{
			if( m_guildBattleNotice!=null)
				GameObjectUtil.SmartActive(m_guildBattleNotice.gameObject, true);
			
			// ScrollList View 영역 재조정
			m_scrollGuildLog.viewableArea = new Vector2(m_scrollGuildLog.viewableArea.x, 45.0f);
			TransformUtil.LocalPositionY(m_scrollGuildLog.transform, -85.2f);
		}
		else
		{
			if( m_guildBattleNotice!=null)
				GameObjectUtil.SmartActive(m_guildBattleNotice.gameObject, false);
			
			// ScrollList View 영역 재조정
			m_scrollGuildLog.viewableArea = new Vector2(m_scrollGuildLog.viewableArea.x, 58.0f);
			TransformUtil.LocalPositionY(m_scrollGuildLog.transform, -80.0f);
		}
		// 활성화 상태로 돌리지 않으면 anchor가 적용되지 않음.
		m_scrollGuildLog.UpdateCamera();
		
		// 길드 이름
		RichText pnl = new RichText(mGuildData.m_strName);
		m_textGuildName.SyncFontSever();
		m_textGuildName.SetDynamicText(pnl.GetPlainText(), 70, false, 1f);
		m_textGuildName.SetCharacSize(2.5f);
		m_textGuildName.SetPositionY( 7.5f );
		// 길드 엠블럼
		SetEmblem(mGuildData.m_strIcon,mGuildData.m_iLevel, mGuildData.m_iLeague );
		
		// 길드 경험치
		m_guildProgressBar.Init(0f);
		// If GetMaxGuildExp returns 0, SetProgressBar shows an empty bar.
		SetProgressBar( mGuildData.m_nExp,GameData.GetMaxGuildExp( mGuildData.m_iLevel ) );
		
		// 길드 공지글
		m_NoticeTextField.gameObject.SetActive(false);
		// 길드 소개글
		if(mGuildData.m_strInfo != null && mGuildData.m_strInfo != string.Empty) {
			pnl = new RichText(mGuildData.m_strInfo);
		} else {
			pnl = new RichText(Localization.Get("#GUILD_INFO_INTRO_none"));
		}
		m_textIntroduce.SetDynamicText(pnl.GetPlainText(), MaxChatCharacter, true, 1f);
			
		// 길드 공지 로그
		// 클리어
		if(m_scrollGuildLog.Count != m_logDataList.Count)
		{
			if(m_scrollGuildLog.Count > 0)
			{
				ClearLogList();				
				yield return new WaitForSeconds(0.25f);
			}
			
			// 맥스 갯수 한계설정
			int					cnt= 0;
			List<long> listRequestID = new List<long>();
			
			foreach(FishingGuildLogInfo data in m_logDataList)
			{	
				listRequestID.Add(data.m_nHubUID);
			}
			
			bool	isRequestDone = false;

			// Display names for every log author are requested in one call. The callback only
			// raises the flag, so the loop below waits for any reply, whatever its result, and
			// then reads the names from Hub2Manager.
			Hub2Manager.Instance.Request_users( listRequestID, delegate(bool a, Dictionary<long, Hub2UserInfo> b) {
				isRequestDone = true;
			} );
			
			// Checks once per frame until the request callback has fired.
			while( isRequestDone==false )
				yield return null;


			// Code 할당 cost 감소시키기(임시코드)
			foreach(FishingGuildLogInfo data in m_logDataList)
			{
				// The name is filled in before the cap test, so the 31st entry also gets its name
				// but is not added.
				data.m_strHubID = Hub2Manager.Instance.GetHub2DisplayName( data.m_nHubUID);
				// 로그전체를 보여준다.
				if(cnt >= maxAddLogCount)
					break;
				AddGuildLogMsg(data);
				cnt++;
			}
			
			// Hooks DelegateMove to scrolling and runs it once, so items outside the visible band
			// start hidden.
			m_scrollGuildLog.m_delegateMove = DelegateMove;
			DelegateMove();
			m_scrollGuildLog.clipContents = true;
		}

		// 길드 게시판
		// 클라리어
		ClearBoardList();

		// Board items are cleared for every grade, so a viewer who fails the check below gets an
		// empty board list.
		yield return new WaitForSeconds(0.25f);
		
		// One item is created per board entry with bInit set, so items after the fourth start
		// inactive. The list is then sorted by descending index.
		if(usergrade >= 200 && GuildInfo.GetGuild_UID() == mGuildData.m_nGuildUID)
		{
			// 항목 갯수만큼 비어있는 ScrollItem 생성
			foreach(FishingGuildBoardData data in GuildInfo.ListGuildBoard)
			{
				AddGuildBoardMsg(data, true);
			}
			
			SortBoardList();
			yield return null;
			
			if (m_scrollGuildBoard != null)
			{
				m_scrollGuildBoard.m_delegateMove = DelegateBoardMove;
				DelegateBoardMove();
			}
		}
		// Shows the empty-board description whenever GuildInfo holds no board entries, whatever
		// the grade.
		ReflashGuildBoardDesc();
		yield return null;

		//아이템 정력
		m_scrollGuildLog.RepositionItems();
		if (m_scrollGuildBoard != null)
			m_scrollGuildBoard.RepositionItems();
	}
	
	/// <summary>
	/// Grades 300 and 400 use SetUIGuildMaster, 200, 210 and 220 use SetUIGuildNormalUser, and any
	/// other value, including the default 0, uses SetUIGuestUser. The grade is stored first because
	/// ShowIntroTab, reached from these, reads it.
	/// </summary>
	private void SetUIByGrade(int grade)
	{
		cur_gradeMode = grade;
		switch(grade)
		{
		case 300:
		case 400:
			SetUIGuildMaster();
		break;
		case 200:
		case 210:
		case 220:
			SetUIGuildNormalUser();
		break;	
		default:
			SetUIGuestUser();
		break;
		}
	}
	
	private void SetUIGuildMaster()
	{
		// The level-up button target is cleared here and set again only when IsTimeToLevelUp
		// holds, so the button gets this component only when experience has reached the maximum.
		m_levelUpActivateBtn.scriptWithMethodToInvoke = null;
		m_TabLineObj.gameObject.SetActive(true);
		// ChangeTab returns early when the news tab is already current, so re-applying this layout
		// does not run ShowNewsTab again.
		ChangeTab( GuildInfoTabState.GUILD_NEWS);
		if(IsTimeToLevelUp()){
			m_TextGuildProgressHelp.LocalizedText = "#GUILD_INFO_LEVELUP_HELP";
			// The level-up mark is loaded once under m_tmParticleParent; after that it is only
			// re-activated and put on the Show_NoInput layer.
			if ( objMark == null )
			{
				if(m_tmParticleParent != null)
				{
					objMark = UnityUtil.LoadEvolutionMark(m_tmParticleParent.transform, Vector3.zero);
					objMark.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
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
			if( IsMaxGuildLevel() ) m_TextGuildProgressHelp.LocalizedText = "#GUILD_INFO_LEVELUP_MAX";
			if ( objMark != null )
			{
				objMark.SetActive(false);
				m_levelUpActivateBtn.scriptWithMethodToInvoke = null;
			}
		}
	}

	private void SetUIGuildNormalUser()
	{
		// Same tab and progress text as the master layout, but the level-up, info edit, option and
		// board edit controls are all switched off.
		ChangeTab( GuildInfoTabState.GUILD_NEWS);
		if ( objMark != null )
		{
			objMark.SetActive(false);
		}
		m_TextGuildProgressHelp.LocalizedText = string.Empty;
		if( IsMaxGuildLevel() ) m_TextGuildProgressHelp.LocalizedText = "#GUILD_INFO_LEVELUP_MAX";
		m_levelUpActivateBtn.scriptWithMethodToInvoke = null;
		m_guildInfoEditBtn.gameObject.SetActive(false);
		m_TabLineObj.gameObject.SetActive(true);
		m_OptionBtnImg.gameObject.SetActive(false);
		if (m_guildBoardEditBtn != null)
			m_guildBoardEditBtn.gameObject.SetActive(false);
	}
	
	private void SetUIGuestUser()
	{
		// Guests open on the introduction tab. HideGuildNewsTap then gives the first tab the
		// introduction label, empties the second label and moves the tab bar to a no-input layer.
		ChangeTab( GuildInfoTabState.GUILD_INTRODUCE);
		HideGuildNewsTap();
		if ( objMark != null )
		{

			objMark.SetActive(false);
		}
		m_TextGuildProgressHelp.LocalizedText = string.Empty;
		if( IsMaxGuildLevel() ) m_TextGuildProgressHelp.LocalizedText = "#GUILD_INFO_LEVELUP_MAX";
		m_levelUpActivateBtn.scriptWithMethodToInvoke = null;
		m_guildInfoEditBtn.gameObject.SetActive(false);
		m_TabLineObj.gameObject.SetActive(false);
		m_OptionBtnImg.gameObject.SetActive(false);
		if (m_guildBoardEditBtn != null)
			m_guildBoardEditBtn.gameObject.SetActive(false);
	}
	
	private void HideGuildNewsTap()
	{
		m_tabMgr.UpdateUI(0);
		UnityUtil.SetLayerRecursively(m_tabMgr.transform, UnityLayer.Show_NoInput);
		m_TextTabNews.LocalizedText = "#GUILD_INFO_INTRODUCE";
		m_TextTabNewsShadow.LocalizedText = "#GUILD_INFO_INTRODUCE";
		m_TextTabIntro.LocalizedText = string.Empty;
		m_TextTabIntroShadow.LocalizedText = string.Empty;
		
		Color col = m_TextTabNews.color;
		col = skyBlue;
		m_TextTabNews.SetColor( col );
		m_TextTabNews.UpdateCamera();	
		
		// The emblem new mark is parented to m_TextTabIntro, whose label was just emptied, so it
		// is turned off.
		SetGuildEmblemNew(false);
	}
	
	private void RefreshLocalUI()
	{
		// Each line puts a label in one colour tag, then " : ", then the value in a second colour
		// tag.
		m_TextIntroGuildLanguage.LocalizedText = GetLanguageInfoText();
		m_TextIntroGuildCharacter.LocalizedText = GetRuleText();
		m_TextIntroGuildZone.LocalizedText = GetZoneText();
		m_TextIntroGuildCreateDate.LocalizedText = GetDateText();
	}	
	
	private string GetLanguageInfoText()
	{
		// Language codes start at 0 and keys at 1, so code 0 reads #OptionLanguage1.
		return "[#6fe8ff]" + Localization.Get("#GuildSearch_Filter_language") + " : [#ffffff]" + Localization.Get("#OptionLanguage" + (mGuildData.m_iLanguageCode + 1) );
	}
	
	private string GetRuleText()
	{
		// The rule number is appended as is, so rule 2 reads #GUILD_INFO_RULE2.
		return "[#6fe8ff]" + Localization.Get("#GuildSearch_Filter_character") + " : [#ffffff]" + Localization.Get("#GUILD_INFO_RULE" + mGuildData.m_iRule);
	}
	
	private string GetZoneText()
	{		
		int zone_sum = mGuildData.m_iZone;
		string str = "[#6fe8ff]" + Localization.Get("#GuildSearch_Filter_map") + " : [#ffffff]";
		// Walks seven zone flags. Each flag set in m_iZone adds that map's name followed by ", ".
		for(int i = 0; i < 7; i++)
		{
			if(UnityUtil.IsOnMapZoneFlag(ref zone_sum, GuildInfo.GetZonMaskFlag(i)))
				str += Localization.Get( GetMapLocalKey(i)) +", ";
		}
		// When at least one map was added, this removes the ", " left after the last name.
		if(str.Length >= 2)
			str = str.Remove(str.Length-2);
		return str;
	}
	
	private string GetMapLocalKey(int mapId)
	{
		// The loop above passes 0 to 6, giving keys M_0001_Name through M_0007_Name.
		return "M_000" + (mapId + 1) + "_Name";
	}
	
	private string GetDateText()
	{
		// The stored creation date string is looked up as a localization key.
		return "[#6fe8ff]" + Localization.Get("#GUILD_INFO_STARTDATE") + " : [#ffffff]" + Localization.Get(mGuildData.m_strCreateDate);
	}
	
	//콜백. 0번공지사항, 1번길드정보, 2번 게시판순서
	private void DelegateTapEventAfter(int iIdx)
	{
		if(D.L)	Debug.Log("DelegateTapEventAfter iIdx : " + iIdx);
		// The tab manager's index is matched against GuildInfoTabState values, so tab order must
		// follow the enum. Any other index does nothing.
		switch(iIdx)
		{
		case (int)GuildInfoTabState.GUILD_INTRODUCE:	// 길드 소개
			ChangeTab( GuildInfoTabState.GUILD_INTRODUCE);
		break;
		case (int)GuildInfoTabState.GUILD_NEWS:	// 길드 공지사항
			ChangeTab( GuildInfoTabState.GUILD_NEWS);
		break;
		case (int)GuildInfoTabState.GUILD_BOARD:	// 길드 게시판
			ChangeTab( GuildInfoTabState.GUILD_BOARD);
		break;
		}
	}

	private void DelegateNewsHideTapEventAfter(int iIdx)
	{
		if(D.L)	Debug.Log("DelegateTapEventAfter iIdx : " + iIdx);
		m_tabMgr.UpdateUI(iIdx);
	}
	private void ChangeTab(GuildInfoTabState toChange)
	{
		// Selecting the current tab again returns without refreshing marks or panels.
		if(mStateTab == toChange)
			return;
		
		// Refreshes the new marks before switching. It reads mGuildData, so ChangeTab needs a
		// stored guild.
		CheckNewMark();
		
		mStateTab = toChange;
		if(toChange == GuildInfoTabState.GUILD_NEWS)
		{
			ShowNewsTab();
		} 
		else if (toChange == GuildInfoTabState.GUILD_INTRODUCE)
		{
			ShowIntroTab();
		} 
		else if(toChange == GuildInfoTabState.GUILD_BOARD)
		{
			ShowBoardTab();
		}
		// The enum value is also the tab manager's index.
		m_tabMgr.UpdateUI((int)toChange);
	}
	
	private void ShowNewsTab()
	{
		// The news label gets skyBlue and the intro and board labels get skyBluegray. The news
		// panel and bottom buttons are shown, and every edit control is hidden.
		Color col = m_TextTabNews.color;
		col = skyBlue;
		m_TextTabNews.SetColor( col );
		m_TextTabNews.UpdateCamera();
		
		col = m_TextTabIntro.color;
		col = skyBluegray;
		m_TextTabIntro.SetColor( col );
		m_TextTabIntro.UpdateCamera();
		
		if ( m_TextTabBoard != null )
		{
			m_TextTabBoard.SetColor( col );
			m_TextTabBoard.UpdateCamera();
		}
		
		
		m_guildIntroducePanel.gameObject.SetActive(false);
		m_guildNewsPanel.gameObject.SetActive(true);
		
		if (m_BottomBtnObj != null)
			m_BottomBtnObj.gameObject.SetActive(true);
		
		if (m_guildBoardPanel != null)
			m_guildBoardPanel.gameObject.SetActive(false);
		
		if(m_guildBattleNotice != null)	m_guildBattleNotice.SetNotice();
		m_OptionBtnImg.gameObject.SetActive(false);
		
		m_EditBtnImg.gameObject.SetActive(false);
		m_EditBtnImg.gameObject.SetActive(false);
		m_guildInfoEditBtn.gameObject.SetActive(false);
		if (m_guildBoardEditBtn != null)
			m_guildBoardEditBtn.gameObject.SetActive(false);
		
		// For example, 5 log entries hide the scroll bar.
		if(m_logDataList.Count < canViewLogItem)
			m_guildLogScrollBar.SetActive(false);
	}
	
	private void ShowIntroTab()
	{
		Color col = m_TextTabNews.color;
		col = skyBluegray;
		m_TextTabNews.SetColor( col );
		m_TextTabNews.UpdateCamera();

		if ( m_TextTabBoard != null )
		{
			m_TextTabBoard.SetColor( col );
			m_TextTabBoard.UpdateCamera();
		}

		col = m_TextTabIntro.color;
		col = skyBlue;
		m_TextTabIntro.SetColor( col );
		m_TextTabIntro.UpdateCamera();
		
		m_guildIntroducePanel.gameObject.SetActive(true);
		m_guildNewsPanel.gameObject.SetActive(false);
		
		if (m_BottomBtnObj != null)
			m_BottomBtnObj.gameObject.SetActive(false);
		
		if (m_guildBoardPanel != null)
			m_guildBoardPanel.gameObject.SetActive(false);
		
		m_OptionBtnImg.gameObject.SetActive(false);
		m_EditBtnImg.gameObject.SetActive(false);
		if (m_guildBoardEditBtn != null)
			m_guildBoardEditBtn.gameObject.SetActive(false);
		
		// Only grades 300 and above get the info edit button and option image on this tab.
		if(cur_gradeMode >= 300)
		{
			m_guildInfoEditBtn.gameObject.SetActive(true);
			m_OptionBtnImg.gameObject.SetActive(true);
		}
	}
	
	private void ShowBoardTab()
	{
		// The board label gets skyBlue and the intro and news labels get skyBluegray. The board
		// panel, edit image and board edit button are shown.
		Color col = m_TextTabNews.color;
		col = skyBlue;
		if ( m_TextTabBoard != null )
		{
			m_TextTabBoard.SetColor( col );
			m_TextTabBoard.UpdateCamera();
		}
		
		col = m_TextTabIntro.color;
		col = skyBluegray;
		m_TextTabIntro.SetColor( col );
		m_TextTabIntro.UpdateCamera();
		
		m_TextTabNews.SetColor( col );
		m_TextTabNews.UpdateCamera();
		
		if (m_BottomBtnObj != null)
			m_BottomBtnObj.gameObject.SetActive(true);
		
		if (m_guildBoardPanel != null)
			m_guildBoardPanel.gameObject.SetActive(true);
		
		// Items are repositioned each time the board is shown.
		if(m_scrollGuildBoard != null) 
			m_scrollGuildBoard.RepositionItems();
		
		m_guildIntroducePanel.gameObject.SetActive(false);
		m_guildNewsPanel.gameObject.SetActive(false);
		m_OptionBtnImg.gameObject.SetActive(false);
		m_EditBtnImg.gameObject.SetActive(true);
		if (m_guildBoardEditBtn != null)
			m_guildBoardEditBtn.gameObject.SetActive(true);
		m_guildInfoEditBtn.gameObject.SetActive(false);

		// 마지막확인한 게시판 Index 저장
		GuildInfo.SaveLastBoardIndex();
		// After the last viewed index is saved, the board new mark is reset from
		// GuildInfo.IsNewBoard.
		SetGuildBoardNew(GuildInfo.IsNewBoard());
	}

	/// <summary>
	/// Experience above the maximum is clamped: 1500 of 1000 fills 1.0. 250 of 1000 gives 0.25, and
	/// the label shows GetMakeValue2 of that value with one decimal and a percent sign. A maximum
	/// of 0 shows an empty bar and hides the level-up mark.
	/// </summary>
	private void SetProgressBar(long curPoint, long curMaxPoint){
		//프로그레스 바
		if(curMaxPoint == 0){
			if(D.L)	Debug.LogError("curMaxPoint  zero");
			if(objMark != null){
				objMark.SetActive(false);
			}
			m_guildProgressBar.UpdateProgress(0f,string.Empty, false);
			return;
		}
		
		if(curPoint > curMaxPoint)
			curPoint = curMaxPoint;
		
		float fill_value     = curPoint/(float)curMaxPoint;
    	string progress_text = string.Format("{0:0.0}%",(GameData.GetMakeValue2(fill_value)));
	    m_guildProgressBar.UpdateProgress(fill_value,progress_text, false);		
	}
	
	//태그 세팅 함수. 엠블럼, 레벨, 레벨 마크, 리그 
	private void SetEmblem(string guildEmblemArgs, int level, int league = 0)
	{
		m_emblemComponent.EmblemID = guildEmblemArgs;
		m_emblemComponent.Level = level;
		m_emblemComponent.League = league;
		m_emblemComponent.IsShowLevel = true;
	}

	//---- 로그 리스트 -------------------------------------------
	private void ClearLogList(){
		// m_SyncItemList mirrors the scroll items that DelegateMove walks, so both are cleared
		// together.
		m_SyncItemList.Clear();
		m_scrollGuildLog.ClearList(true);
	}
	
	/// <summary>
	/// Returns true when the world y lies within half the viewable height above or below the list's
	/// world y. A list at y 0 with a viewable height of 58 accepts -29 to 29, edges included.
	/// </summary>
	public bool CheckScrollListArea(Vector3 vItemWorldPos) {
		if(m_scrollGuildLog == null) {
			if(D.L)	Debug.LogError("Error! m_list is null!");
			return false;	
		}	
		
		float	fListHisgt = m_scrollGuildLog.viewableArea.y * 0.5f;
		float upY = this.m_scrollGuildLog.transform.position.y + fListHisgt;
		float downY = this.m_scrollGuildLog.transform.position.y - fListHisgt;
		
		if(vItemWorldPos.y > upY || vItemWorldPos.y < downY)
			return false;
		
		return true;
	}
	#endregion

	#region 게시판 함수
	// 게시판 리스트를 제거
	private void RemoveBoardList(int index)
	{
		// 글을 지웠으니 화면에서도 지운다.
		if(!GuildInfo.RemoveBoardData(index))
			if(D.L)	Debug.LogError("Fail RemoveBoardData iIndex = " + index);
		
		// A failure in GuildInfo.RemoveBoardData is only logged; the screen item is still removed.
		// The loop breaks right after Remove, so the enumerator is not advanced over the changed
		// list.
		GuildBoardScrollItem target = null;
		foreach(GuildBoardScrollItem item in m_SyncBoardItemList)
		{
			if(item.IsEqual(index))
			{
				m_SyncBoardItemList.Remove(item);
				target = item;
				break;
			}
		}
		
		if(target != null)
		{
			// The item leaves the scroll list, is reset with Init(null, null, true) and goes into
			// the pool for AddGuildBoardMsg to reuse.
			m_scrollGuildBoard.RemoveItem(target.gameObject.GetComponent<UIListItemContainer>(), false);
			
			// Clear Target
			target.Init(null,null, true);
			
			m_TempBoardItemList.Add(target);		// 지워질 아이템 리스트.
		}
	}
	
	private void ReflashBoardItem(int index)
	{
		// Only the first item matching the index is refreshed.
		foreach(GuildBoardScrollItem item in m_SyncBoardItemList)
		{
			if(item.IsEqual(index))
			{
				item.ReflashUI();
				break;
			}
		}
	}
	
	// 보드리스트 제거
	private void ClearBoardList()
	{
		// Clears the synced items, the pool and the scroll list together, so none of them keeps
		// items the others have dropped.
		if(m_SyncBoardItemList!=null) m_SyncBoardItemList.Clear();
		if(m_TempBoardItemList!=null) m_TempBoardItemList.Clear();
		
		if(m_scrollGuildBoard != null)
			m_scrollGuildBoard.ClearList(true);
	}
	
	private void SortBoardList()
	{
		if(m_SyncBoardItemList==null)
			return;
		
		// Index로 정렬
		m_SyncBoardItemList.Sort(delegate(GuildBoardScrollItem item1, GuildBoardScrollItem item2)
                 {	
							// Sorts by descending index: indices 5, 2, 9 end up as 9, 5, 2.
							if(item1.GetIndex() > item2.GetIndex())
								return -1;
							else if(item1.GetIndex() < item2.GetIndex())
								return 1;							
							return 0;
                 });
	}
	
	private void ReflashBoardList()
	{
		if(m_scrollGuildBoard == null)
		{
			return;
		}
		
		// 리스트 초기화
		m_scrollGuildBoard.ClearList(false);
		
		// Every synced item is re-added in the current list order, so SortBoardList must run first
		// for the display to be sorted.
		foreach(GuildBoardScrollItem item in m_SyncBoardItemList)
		{
			m_scrollGuildBoard.AddItem(item.gameObject.GetComponent<UIListItemContainer>());
		}
		
		m_scrollGuildBoard.RepositionItems();
	}	
	
	/// <summary>
	/// Same band test as CheckScrollListArea, applied to the board list.
	/// </summary>
	public bool CheckBoardScrollListArea(Vector3 vItemWorldPos) 
	{
		if(m_scrollGuildBoard == null) {
			if(D.L)	Debug.LogError("Error! m_list is null!");
			return false;	
		}	
		
		float	fListHisgt = m_scrollGuildBoard.viewableArea.y * 0.5f;
		float upY = this.m_scrollGuildBoard.transform.position.y + fListHisgt;
		float downY = this.m_scrollGuildBoard.transform.position.y - fListHisgt;
		
		if(vItemWorldPos.y > upY || vItemWorldPos.y < downY)
			return false;
		
		return true;
	}	
	#endregion
	
	private void AddGuildLogMsg(FishingGuildLogInfo info)
	{
		string str = string.Empty;
		GuildLogScrollItem.DelegateClickMsg DelClickGuildLogMsg = delegate(){
			if(D.L)	Debug.Log("click log item");
		};
		
		// m_iLeftTime is turned into a date by UnityUtil.GetLeftTimeDate and printed as month-day
		// hour:minute.
		string timeStr = UnityUtil.GetLeftTimeDate( info.m_iLeftTime ).ToString("MM-dd HH:mm");
		
		// Action IDs 1 to 5 each pick a message builder. Any other ID leaves the text empty, and
		// the entry is skipped below without creating a list item.
		switch(info.m_iActionID)
		{
		case 1:
			str = RichTextMakeHelper.MakeGuildShopOpenLog(info.m_iOption1);
			break;
		case 2:
			str = RichTextMakeHelper.MakeGuildBufChatLog(info.m_iOption2, false);
			break;
		case 3:
			str = RichTextMakeHelper.MakeGuildLevelUpLog( info.m_iOption1, info.m_iOption2 );
			break;
		case 4:
			str = RichTextMakeHelper.MakeGuildGoldGiveLog( info.m_strHubID, info.m_iOption1 );
			break;
		case 5:
			str = Localization.Get(info.m_strOption3);
			break;
		}
		
		if (str == null || str == string.Empty) return;

		IUIListObject	newItem = m_scrollGuildLog.CreateItem(m_guildLogScrollItem);
		GuildLogScrollItem comp = newItem.gameObject.GetComponent<GuildLogScrollItem>();
		// The item text is the time, a space, then the message. The list's viewable width is
		// passed as an integer.
		comp.Init(timeStr + " " + str, DelClickGuildLogMsg, 2f, (int)m_scrollGuildLog.viewableArea.x);
		comp.SetClippingArea(m_scrollGuildLog);
		comp.UpdateClipping();
		
		// 첫 초기화시에만
		m_SyncItemList.Add(comp);
	}
	
	// 게시판 스크롤 항목 추가
	private void AddGuildBoardMsg(FishingGuildBoardData data, bool bInit = false)
	{
		if(data == null)
			return;
		
		// A pooled item is reused when one exists. Otherwise a new item is created and named by
		// its position in the sync list, so the sixth item is named 5_GuildBoardScrollItem.
		if(m_TempBoardItemList.Count == 0)
		{
			// 현제 항목의 시작 인덱스 계산
			int iCreateIndex = m_SyncBoardItemList.Count;

			IUIListObject	newItem = m_scrollGuildBoard.CreateItem(m_guildBoardScrollItem);
			newItem.gameObject.name = iCreateIndex + "_GuildBoardScrollItem";			
			GuildBoardScrollItem comp = newItem.gameObject.GetComponent<GuildBoardScrollItem>();
			comp.Init(data, OnGuildBoardClick, true);

			// 첫 초기화시에만
			m_SyncBoardItemList.Add(comp);
			
			// 초기화 시 앞의 4개 이후 아이템은 비활성화
			if(bInit && iCreateIndex > 3)
			{
				// During the first build, items with a creation index above 3 (the fifth onward)
				// start inactive. DelegateBoardMove and ClippingBoardItem switch items on and off
				// by position afterwards.
				newItem.gameObject.SetActive(false);
			}
		}
		else
		{			
			GuildBoardScrollItem target = m_TempBoardItemList[0];

			// A reused item goes back to the end of the scroll list. Its place is fixed later by
			// SortBoardList and ReflashBoardList.
			m_scrollGuildBoard.AddItem(target.gameObject.GetComponent<UIListItemContainer>());
			
			target.Init(data, OnGuildBoardClick, true);
			
			m_SyncBoardItemList.Add(target);
			m_TempBoardItemList.Remove(target);
		}
	}
	
	//---------------------------
	private bool IsTimeToLevelUp()
	{
		// A maximum of 0 never allows a level-up. Otherwise experience equal to the maximum is
		// enough: 1000 of 1000 returns true.
		long	nCurExp = mGuildData.m_nExp;
		int nMaxExp 	= GameData.GetMaxGuildExp( mGuildData.m_iLevel);

		if(nMaxExp == 0)
		{
			// error max level
			return false;
		}

		if(nCurExp >= nMaxExp)
			return true;
		
		return false;
	}
	
	// 이 기능을 넣어 만약 서버의 GameData 와 클라리언트의 GameData 가 다를경우를 대비함.
	private bool IsMaxGuildLevel()
	{
		// A maximum of 0 counts as the top level, the same case in which IsTimeToLevelUp returns
		// false and SetProgressBar shows an empty bar.
		int nMaxExp 	= GameData.GetMaxGuildExp( mGuildData.m_iLevel);
		if(nMaxExp == 0)
		{
			// error max level
			return true;
		}
		return false;
	}	
	//---------------------------
	private void ActivateLevelUp()
	{
		// Sends the current level and its required experience. On success the panel reloads from
		// GuildInfo.Data at grade 400, and the level-up popup, created once and reused, is shown;
		// its hide callback re-applies the grade 400 layout. A failed reply changes nothing.
		FishingReqGuildLevelUp req = new FishingReqGuildLevelUp();
		req.m_nUserUID = UserInfo.HubUID;
		req.m_guildLevel = mGuildData.m_iLevel; 
		req.m_LevelUpExp = GameData.GetMaxGuildExp( mGuildData.m_iLevel);

		PhpManager.Instance.SendRequest(req, (res) => {
			if(D.L)	Debug.LogError("res, " + req.ToString() + ", " + res.m_iReturnCode);
			// 서버에서 GuildInfo.Data를 갱신
			if(res.IsReturnFail == false)
			{
				SetData(GuildInfo.Data, 400 );
				if (m_popupLvUp == null)
				{
					m_popupLvUp = PopupGuildLevelUpCamera.Instantiate();
				}
				
				m_popupLvUp.Show();
				m_popupLvUp.m_delHide = delegate() {
					SetUIByGrade( 400 );
				};
				
			}
		});
	}


	// 로그가 게시판을 넘어갈 경우 이벤트 핸들러
	private void DelegateMove()
	{
		// On every move, each log item outside the band goes to the Hide layer, each inside goes
		// to Show_Input, and clipping is refreshed for all of them.
		foreach(GuildLogScrollItem item in m_SyncItemList)
		{
			if(!CheckScrollListArea(item.transform.position))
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
	
	//게시판 스크롤아이템 핸들러
	private void DelegateBoardMove()
	{
		float fiItemGubun = 8.75f; // 씬에서 자동설정. 스크롤 공간
		float fListHisgt = m_scrollGuildBoard.viewableArea.y * 0.5f;
		// The band is widened by 8.75 on both sides. A list at y 0 with a viewable height of 40
		// keeps items between -28.75 and 28.75 active.
		float upY = this.m_scrollGuildBoard.transform.position.y + fListHisgt + fiItemGubun;
		float downY = this.m_scrollGuildBoard.transform.position.y - fListHisgt - fiItemGubun;
		
		bool bClipping;
		foreach(GuildBoardScrollItem item in m_SyncBoardItemList)
		{
			float fItemY = item.transform.position.y;
			float fOldY = item.m_fOldY;

			item.m_fOldY = fItemY;

			bClipping = fItemY > upY || fItemY < downY;
			
			// The active state changes only when an item crosses a band edge since the previous
			// call. m_fOldY was overwritten above, so each crossing is acted on once.
			if(bClipping != (fOldY > upY || fOldY < downY))
			{
				if (bClipping)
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
	
	private void ClippingBoardItem()
	{
		float fiItemGubun = 8.75f;	// 씬에서 자동설정. 스크롤 공간
		float fListHisgt = m_scrollGuildBoard.viewableArea.y * 0.5f;
		float upY = this.m_scrollGuildBoard.transform.position.y + fListHisgt + fiItemGubun;
		float downY = this.m_scrollGuildBoard.transform.position.y - fListHisgt - fiItemGubun;
		
		bool bClipping;
		// Unlike DelegateBoardMove, this sets every item's active state from its current position.
		// It also records m_fOldY, which the next DelegateBoardMove compares against.
		foreach(GuildBoardScrollItem item in m_SyncBoardItemList)
		{
			float fItemY = item.transform.position.y;
			
			item.m_fOldY = fItemY;
			
			bClipping = fItemY > upY || fItemY < downY;
		
			if (bClipping)
			{
				item.gameObject.SetActive(false);
			}
			else
			{
				item.gameObject.SetActive(true);		
			}
		}
	}	
	//---------------------------
	private void OnFocus(UITextField field)
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		if(D.L)	Debug.Log("focus");
	}
	
	private void OnMsgCommit( IKeyFocusable control )
	{
		if(D.L)	Debug.Log("OnMsgCommit");

		string strText = (control as UITextField).RoughText;
		// Strips only one trailing newline: a text ending in a newline loses that last newline,
		// while newlines elsewhere stay.
		int lastEnterIndex = strText.LastIndexOf( '\n' );
		if( lastEnterIndex != -1 && lastEnterIndex == (strText.Length-1))
		{
			strText = strText.Remove(strText.Length-1,1);
		}
		
		// Text that is empty after trimming, such as a lone newline, is dropped without sending a
		// request.
		if(strText.Length == 0)
		{
			if(D.L)	Debug.LogError("message length 0");
			return;
		}
		
		// Text over MaxChatCharacter is only logged; it is still sent.
		if(strText.Length > MaxChatCharacter)
		{
			if(D.L)	Debug.Log("over MaxChatCharacter : " + strText.Length);
		}
		
		// The text goes through CharRangeLimiter, is reduced from rich text to plain text, and has
		// prohibited words filtered before upload.
		string strChat = CharRangeLimiter.LimitCharRange (strText);
		
		RichText pnl = new RichText(strChat);
		string strPlainText = pnl.GetPlainText();
		string filteredText = FishingChat.FilteringProhibitedWord(strPlainText);
		
		UploadGuildNoticeMsg(filteredText);

		int cursorMove = 0;	
		// Clears the field right after the request is sent, without waiting for the reply.
		control.SetInputText(string.Empty, ref cursorMove);
	}	
	
	private void UploadGuildNoticeMsg(string str_notice)
	{
		// Input stays locked and the loading indicator stays up until the reply arrives. Both are
		// released on success and failure alike.
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();
		
		FishingReqGuildChangeInfo req = new FishingReqGuildChangeInfo();
		// Only m_strInfo takes the new text. Icon, zone, rule and language are copied from the
		// shown guild, so they are sent unchanged.
		req.m_strInfo	= str_notice;		
		req.m_strIcon 		= mGuildData.m_strIcon;
		req.m_iZone 		= mGuildData.m_iZone;
		req.m_iRule 		= mGuildData.m_iRule;
		req.m_iLanguageCode	= mGuildData.m_iLanguageCode;
			
		PhpManager.Instance.SendRequest(req,(res) => {
			UIManager.SafeUnlockInput();
			PluginManager.Instance.HideLoading();
			
			if(res.IsReturnFail) {
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			
			// On success the panel reloads from GuildInfo.Data at grade 400, which restarts
			// InitUI.
			SetGuildData( GuildInfo.Data, 400 );
		});
	}
	
	// 길드 설정 편집창 열기
	private void OnEditGuildInfo()
	{
		// The popup is created on first open and reused. Its close callback is set again on each
		// open to refresh the new marks.
		if (m_popupGuildEdit == null)
		{
			m_popupGuildEdit = PopupGuildOptionCamera.Instantiate();
		}
		
		m_popupGuildEdit.m_delegateClose = delegate() {
			CheckNewMark();
		};
		
		m_popupGuildEdit.Show( GuildInfo.Data, OnCommitEdit );
	}
	
	private void OnCommitEdit(FishingGuild guild )
	{
		// A null result falls back to GuildInfo.Data, but delEditFunc still receives the original
		// argument, which may be null.
		if (guild == null)
		{
			SetData( GuildInfo.Data, 400 );
		}
		else
		{
			SetData( guild, 400 );
		}
		// SetData at grade 400 leads to the master layout, which selects the news tab, so this
		// switch to the introduction tab must come after it.
		ChangeTab( GuildInfoTabState.GUILD_INTRODUCE );
		
		if(delEditFunc != null)
			delEditFunc(guild);
	}
	
	//--- 팝업  -------------
	private void ShowPopupCamera(string strMsg, DelegateComfirm func)
	{			
		PluginManager.LockInputTimer(0.5f);		// 0.5초동안 입력 잠금
		PopupCamera box = PopupCamera.Instantiate();
		box.m_delegateHide = delegate(PopupCamera popup) {};
		// Either answer hides the popup and runs func. The No button is moved to the Hide layer
		// below.
		box.m_delegateCommand = delegate(PopupCamera popup2, bool yes){
			popup2.Hide();
			func();
		};
				
		box.m_textTitle.LocalizedText = "#PopupTitle_Notice";
		box.m_buttonYes.LocalizedText = "#Error_Done";
		
		box.m_textContents.LocalizedText = strMsg;
			
		UnityUtil.SetLayerRecursively(box.m_buttonNo, UnityLayer.Hide);
		box.Show();
	}
	
	// 길드 게시판 설명 변경
	private void ReflashGuildBoardDesc()
	{
		if (m_textGuildBoardDesc != null)
		{
			// The description is shown only while the board has no entries.
			if (GuildInfo.ListGuildBoard.Count == 0)
				UnityUtil.SetLayerRecursively(m_textGuildBoardDesc, UnityLayer.Show_NoInput);
			else
				UnityUtil.SetLayerRecursively(m_textGuildBoardDesc, UnityLayer.Hide);
		}
	}
	
	//---------------------
	// 게시판 글 작성/수정/삭제, 신규항목
	private void OnEditBoard()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
			
		// Only grades 300 and above may post, and only while GuildInfo.IsEditBoard allows it;
		// otherwise one of two notice popups is shown. The new post starts with index -1 and the
		// current user's level, grade and IDs, and opens in mode 1.
		if(cur_gradeMode >= 300) 
		{					
			if (GuildInfo.IsEditBoard())
			{
				PopupGuildBoardCamera.InstantiateAndShow( (guildboarddata, itype) => {
					if(guildboarddata != null)
					{
						// Config추가
						GuildInfo.AddBoardData(guildboarddata);
						// The entry is added to GuildInfo first, then shown: an item is reused or
						// created, the sync list is sorted, the scroll list is rebuilt in that
						// order and clipping is reapplied.
						AddGuildBoardMsg(guildboarddata, false);
						SortBoardList();
						ReflashBoardList();
						ClippingBoardItem();
						ReflashGuildBoardDesc();

						// 마지막 확인한 게시글로 한번에 저장(현제 게시글 갯수 -1)=(Index)
						GuildInfo.SaveLastBoardIndex();	
					}
				}, new FishingGuildBoardData() { m_iIndex = -1, m_iLevel = UserInfo.Data.m_iLevel, m_iGrade = GuildInfo.GetMyMemberGrade(), m_strHubID = UserInfo.HubID, m_nHubUID = UserInfo.HubUID, m_iDate = 0, m_strContents = string.Empty }, 1);								
			}	
			else
			{
				ShowPopupCamera("#ErrorMsg_FishingResGuildBoard-3", delegate() {
					// nothing
				});
			}
		} 
		else 
		{
			ShowPopupCamera("#PopupGuildBoard_Desc04", delegate() {
				// nothing
			});
		}
	}
		
	private void OnGuildBoardClick(FishingGuildBoardData data)
	{
		// The popup mode defaults to 3. It becomes 2 when the grade is 300 or more and the post's
		// author UID matches the current user.
		if(data != null)
		{
			// 메시지 상태를 변경 보기용
			int state = 3;
			// 길드마스터, (길드원 동일계정도 가능)
			if(cur_gradeMode >= 300 && data.m_nHubUID == UserInfo.HubUID)
			{
				// 수정, 삭제용
				state = 2;
			}
			
			// 팝업창 띄우기
			PopupGuildBoardCamera.InstantiateAndShow((guildboardata, itype)=>{
				
				// Type 0 copies the returned date and contents into the entry stored in GuildInfo,
				// then refreshes that item and rebuilds the list. The index is unchanged, so the
				// post keeps its place.
				if(itype == 0)
				{						
					FishingGuildBoardData findData = GuildInfo.FindBoardData(guildboardata.m_iIndex);
					findData.m_iDate = guildboardata.m_iDate;
					findData.m_strContents = guildboardata.m_strContents;
					
					ReflashBoardItem(guildboardata.m_iIndex);
					SortBoardList();
					ReflashBoardList();
				}
				else if(itype == 1)
				{
					// 최조리스트 생성 항목만 지운다. GuildInfo/PopupGuildBoardCamera
					RemoveBoardList(guildboardata.m_iIndex);
					// Type 1 removes the post from GuildInfo and the list, then rechecks whether
					// the empty-board description should show.
					ReflashGuildBoardDesc();
				}
			},data, state);
		}
	}
	
	private void CheckNewMark() {
		// The emblem mark shows only when UserInfo reports an emblem update and the shown guild is
		// the one in GuildInfo.Data. The board mark follows GuildInfo.IsNewBoard.
		bool bNewEmblem = UserInfo.IsNewEmblemUpdate() && mGuildData.m_nGuildUID == GuildInfo.Data.m_nGuildUID;
		SetGuildEmblemNew(bNewEmblem);		
		SetGuildBoardNew(GuildInfo.IsNewBoard());
	}
	
	private void SetGuildEmblemNew(bool bNewEmblem) {
		// Returns when the state is unchanged. Because m_bNewEmblem starts false, no marks are
		// loaded until a true state is first requested.
		if (m_bNewEmblem == bNewEmblem)
			return;
		
		if (m_objNewEmblemTap == null)
		{
			m_objNewEmblemTap = UnityUtil.LoadNewMark(m_TextTabIntro.transform, new Vector3(14f, 4f, -1f));
			if (m_objNewEmblemTap == null)
			{
				// If a mark fails to load, the stored state stays false, so a later call with true
				// tries to load it again.
				m_bNewEmblem = false;
				return;
			}	
		}
		
		if (m_objNewemblemBtn == null)
		{
			m_objNewemblemBtn = UnityUtil.LoadNewMark(m_OptionBtnImg.transform, new Vector3(6f, 4f, -1f));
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
	
	private void SetGuildBoardNew(bool bNewboard)
	{
		// Same pattern as SetGuildEmblemNew, with a single mark on the board tab label, loaded on
		// first use.
		if (m_bNewBoard == bNewboard)
			return;
		
		if (m_objNewBoardTap == null)
		{
			m_objNewBoardTap = UnityUtil.LoadNewMark(m_TextTabBoard.transform, new Vector3(14f, 4f, -1f));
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
