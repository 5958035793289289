/*
 * Drives a two-tab guild popup. The join tab shows the player's pending join request or received
 * invites, plus recommended guilds from a server update. The create tab collects a name,
 * introduction, emblem, privacy, join-free and search options, then sends a paid creation request.
 * Instantiate keeps one shared instance; Show(res) copies the recommended guilds and, after a
 * tutorial check, ShowAfter fills both lists and brings the panel in. Static s_ fields keep the
 * last creation inputs across instances, and s_bFirst decides whether Awake resets name, intro and
 * emblem. Hide saves the typed text, then HideAfter pops the camera, calls m_delegateClose and
 * destroys the object.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Pushed onto both the topbar stack and the popup camera stack. Each show path has a matching pop:
/// Show(delay) and ShowAfter pair with Hide and HideAfter, and ShowForce pairs with HideForce.
/// </summary>
public class PopupGuildCreateV2Camera : MonoBehaviour, ITopbar, IPopupCamera
{
	public delegate void DelegateHide(PopupGuildCreateV2Camera popup);
	/// <summary>
	/// Callback run after a notice opened by ShowPopupCamera is confirmed and hidden.
	/// </summary>
	public delegate void DelegateComfirm();
	public delegate void DelegateCommand(PopupGuildCreateV2Camera popup, bool yes);

	// Recommend Guild
	private const int MAX_RECOMMEND_VIEW = 3;

	public UIPanel m_panel;
	public UIButton m_buttonYes;
	public SpriteRoot m_imgBlack;

	/// <summary>
	/// Index 0 is the join tab root and index 1 the create tab root. ChangeTabObjs activates one
	/// and deactivates the other.
	/// </summary>
	public UITabButtonCtrl	m_TabCtrlGuild	= null;
	public Transform[] m_tmTabs				= null;

	public UIScrollList m_Invite_ScorllList = null;
	public UIScrollList m_Approval_ScorllList = null;
	public SpriteBase m_Approval_ScrollBG = null;

	public ComboBoxHelper m_ComboBoxOpen;
	public EmblemComponent m_EmblemComponent	= null;

	public UIEditBox	m_txtfd_GuildName		= null;
	public UIEditBox	m_txtfd_GuildExplain	= null;

	/// <summary>
	/// Invoked from HideAfter and HideForce just before the object is destroyed. It starts as an
	/// empty delegate so callers need not assign one.
	/// </summary>
	public PopupCashV2Camera.DelegateClose m_delegateClose	= delegate () {};
	public DelegateCommand m_delegateCommand				= delegate (PopupGuildCreateV2Camera a, bool b) {};

	public Transform	m_tmGold				= null;
	public Transform	m_tmCash				= null;
	public SpriteText	m_textGold				= null;
	public SpriteText	m_textCash				= null;

	/// <summary>
	/// 0 means the join/search tab and 1 the create tab; OnYes branches on it. After a tab change
	/// it is read back from the tab control.
	/// </summary>
	private int		m_iCurrentTap				= 0;
	
	/// <summary>
	/// Set through SetBlockDeviceInput. While true, OnEscape does not close the popup.
	/// </summary>
	private bool	m_bBlockDeviceInput			= false;

	private List<GameObject> m_InvitelistItem	= new List<GameObject>();
	/// <summary>
	/// Every invite row created by UpdateGuildJoinStatus, each with its last known world Y for the
	/// scroll visibility check.
	/// </summary>
	private List<PopupScrollItem> m_realInviteItems	= new List<PopupScrollItem>();
	/// <summary>
	/// Rebuilt on each invite scroll callback with the rows currently inside the visible bounds.
	/// </summary>
	private List<PopupScrollItem> m_showInviteItems	= new List<PopupScrollItem>();

	private List<GameObject> m_ApprovallistItem	= new List<GameObject>();
	/// <summary>
	/// Every recommended-guild row built by UpdateApprovalList, with its last world Y.
	/// </summary>
	private List<PopupScrollItem> m_realApprovalItems	= new List<PopupScrollItem>();
	private List<PopupScrollItem> m_showApprovalItems	= new List<PopupScrollItem>();
	private PopupGuildInfoV2Item [] m_arrayGuildInfoItems		= new PopupGuildInfoV2Item[MAX_RECOMMEND_VIEW];
	/// <summary>
	/// Recommended guilds taken from the last FishingResGuildUpdate passed to Show(res).
	/// UpdateApprovalList builds its rows from this list.
	/// </summary>
	private List<FishingGuild> m_ApprovalGuilds		= new List<FishingGuild>();

	/// <summary>
	/// Row created the first time a pending join request is shown, then reused. It is hidden at the
	/// start of every UpdateGuildJoinStatus.
	/// </summary>
	private PopupGuildInfoItem2 m_ReqJoinReadyscript		= null;
	
	// 마지막에 설정한 길드 명/소개 확인용.
	public static string s_strGuildName				= null;
	public static string s_strGuildIntro			= null;
	public static string s_strGuildIcon				= null;
	/// <summary>
	/// Awake resets language, rule, zone and join-free on every creation, but name, intro and icon
	/// only when s_bFirst is true. s_bPrivate is not reset in Awake. All of these are sent in
	/// FishingReqGuildCreate.
	/// </summary>
	public static int		s_iSelectLanguage		= 0;
	public static int		s_iJoinFree				= 1;
	public static int		s_iRule					= 0;
	public static int		s_iZone					= 1;
	public static bool		s_bPrivate				= false;

	[Header("JoinFree")]
	public ComboBoxHelper m_comboBoxJoinFree;

	/// <summary>
	/// Shared instance set by Instantiate and cleared by HideAfter or by Show with a null response.
	/// IsExist reports whether it is set.
	/// </summary>
	public static PopupGuildCreateV2Camera m_PopupGuildCreate = null;
	/// <summary>
	/// Show(res) returns at once while this is true; HideAfter clears it.
	/// </summary>
	private bool m_bShow = false;

	/// <summary>
	/// Options handed to PopupSearchFilterCamera. The first open fills them with defaults; later
	/// opens copy the current s_ values.
	/// </summary>
	private GuildSearchData			m_searchOption		= new GuildSearchData();
	private bool					m_bOptionFirstOpen	= true;


	
	// Member Variable
	TimeAnimation m_aniBlack = TimeAnimation.Empty;

	/// <summary>
	/// True means the next Awake clears name and intro and sets the default emblem. A successful
	/// create or join sets it true. Awake, or opening the create tab, sets it back to false.
	/// </summary>
	public static bool s_bFirst						= true;

	public bool BlockDeviceInput { get { return m_bBlockDeviceInput; } }

	/// <summary>
	/// Gold price sent with the create request and printed on the confirm button.
	/// </summary>
	int m_iCreateGold { get {return GuildInfo.CREATE_GOLD_PRICE; } }


	//////////////////////////////////////////////////////////////////////////
	// Static Variable & Method
	//////////////////////////////////////////////////////////////////////////
	// instance realize
	public static bool IsExist
	{
		get
		{
			if (null == m_PopupGuildCreate)
				return false;

			return true;
		}
	}

	// Delegate Method
	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// black image visible..
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
		// v is the fade value and alpha is half of it, so at v = 1 the overlay is 50% opaque. On
		// BeginShow the overlay is first stretched to 1.1 times full size, then activated.
		if (TimeAnimation.Ani.BeginShow == ani)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if (TimeAnimation.Ani.EndHide == ani)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}


	//////////////////////////////////////////////////////////////////////////
	// Override Method
	//////////////////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////////
	// ITopBar interface method
	//////////////////////////////////////////////////////////////////////////
	public Camera GetCamera()
	{
		// Topbar는 카메라 단위로 활성되므로, 본인의 카메라 컴포넌트를 전달한다.
		return GetComponent<Camera>();
	}
	public void OnEscape()
	{
		if (D.L) Debug.Log ("OnEscape");
		// Escape from the topbar system goes through OnClose, which plays the close sound before
		// hiding.
		if (false == m_bBlockDeviceInput)
		{
			OnClose();
		}
	}

	//////////////////////////////////////////////////////////////////////////
	// Local
	//////////////////////////////////////////////////////////////////////////
	void Awake()
	{
		// The saved name, intro and emblem survive reopening the popup until a successful create
		// or join sets s_bFirst back to true.
		if( s_bFirst )
		{
			s_bFirst = false;
			s_strGuildIntro = string.Empty;
			s_strGuildName = string.Empty;
			s_strGuildIcon = "B01/S01/F01/D00/";
		}
		// These four are reset on every Awake, whatever s_bFirst holds.
		s_iSelectLanguage	= (int)OptionInfo.eLanguage;
		s_iRule				= 0;
		s_iZone				= 1;
		s_iJoinFree			= 1;

		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
		UnityUtil.SetButtonScript(this);

		// The black overlay fades over 0.2 seconds through DelegateAniBlack. HideJust makes it
		// start fully hidden.
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();

		// Scroll callbacks toggle each row's active state by its position; see
		// DelegateInviteListMove and DelegateApprovalListMove.
		m_Invite_ScorllList.m_delegateMove = new UIScrollList.DelegateMove(DelegateInviteListMove);
		m_Approval_ScorllList.m_delegateMove = new UIScrollList.DelegateMove(DelegateApprovalListMove);
	}

	/// <summary>
	/// Runs after Awake, so InitText reads the static values Awake has just set or kept.
	/// </summary>
	void Start()
	{
		InitText();
		InitToolTipUI();

		if( null != m_TabCtrlGuild )
		{
			// Tab 0 is join and tab 1 is create. OnTapEventAfter runs when the player switches
			// tabs.
			string[] aTABs = new string[2] {"#GUILD_JOIN", "#GUILD_CREATE" };
			m_TabCtrlGuild.Init(m_iCurrentTap, OnTapEventAfter, aTABs);
			m_TabCtrlGuild.SetTextColor( new Color32(255,255,255,255), new Color32(38,94,148,255));
			ChangeTabObjs(m_iCurrentTap);
		}
	}

	/// <summary>
	/// Returns 0 for null, empty or a single space. Otherwise it encodes with the platform default
	/// encoding, decodes those bytes as UTF-8 and returns the character count. Callers here only
	/// test whether the result is at least 1.
	/// </summary>
	int UTF8Counter( string str )
	{
		int iLength = 0;

		if( null == str || string.Empty == str || " " == str )
			return 0;
		byte[] bytes = Encoding.Default.GetBytes(str);
		string strUnicode = Encoding.UTF8.GetString(bytes);
		iLength = strUnicode.Length;

		return iLength;
	}

	int UnicodeCounter( string str )
	{
		int iLength = 0;

		if( null == str || string.Empty == str || " " == str )
			return 0;
		byte[] bytes = Encoding.Default.GetBytes(str);
		string strUnicode = Encoding.Unicode.GetString(bytes);
		iLength = strUnicode.Length;

		return iLength;
	}

	void InitText()
	{	
		// Texts are set under both tab roots, so two must be assigned.
		if (null == m_tmTabs || 2 > m_tmTabs.Length) 
			return;
	
		// Guild Join Tab Text
		UnityUtil.SetChildObjText(m_tmTabs[0], "02_Text_Invite", "#APPROVAL_READY_GUILD", true, true);
		UnityUtil.SetChildObjText(m_tmTabs[0], "04_Text_Guild", "#RECOMMEND_GUILD", true, true);
		UnityUtil.SetChildObjText(m_tmTabs[0], "03_BG_Guild_Invite_list/Text_Desc", "#GUILD_REQJOIN_EXP2", true, true);

		// Guild Create Tab Text
		UnityUtil.SetChildObjText(m_tmTabs[1], "02_Text_Invite", "#GUILD_NAME", true, true);
		UnityUtil.SetChildObjText(m_tmTabs[1], "04_Text_Guild", "#GUILD_INTRODUCTION_INPUT", true, true);
		UnityUtil.SetChildObjText(m_tmTabs[1], "TM_Emblem/06_Text_Guild_Emblem", "#GUILD_EMBLEM", true, true);
		UnityUtil.SetChildObjText(m_tmTabs[1], "12_Btn_ComboBox/07_Text_Guild_Open", "#GUILD_OPEN_SETTING", true, true);
		UnityUtil.SetChildObjText(m_tmTabs[1], "TM_Emblem/10_Btn_Edit_Emblem/control_text", "#EMBLEM_EDIT", true, true);
		UnityUtil.SetChildObjText(m_tmTabs[1], "08_Text_Guild_Emblem_Exp", "#EMBLEM_BTN_EXP", true, true);
		UnityUtil.SetChildObjText(m_tmTabs[1], "11_Btn_Setting/control_text", "#GUILD_SETTING", true, true);
		UnityUtil.SetChildObjText(m_tmTabs[1], "12_Btn_ComboBox/btn/control_text", "#OPTION_OPEN", true, true);
		UnityUtil.SetChildObjText(m_tmTabs[1], "03_EditBox_GuildName/Text_Desc", "#EDIT_NAME_DESC", true, true);
		UnityUtil.SetChildObjText(m_tmTabs[1], "05_EditBox_GuildExp/Text_Desc", "#EDIT_EXP_DESC", true, true);
		UnityUtil.SetChildObjText(m_tmTabs[1], "TM_JoinFree/Text_JoinFree", "#JoinFree", true, true);
		UnityUtil.SetChildObjText(m_tmTabs[1], "TEXT_GuildSetting", "#GUILD_OPTION_SETTING", true, true);

		// 길드 명 설정
		if( null != m_txtfd_GuildName)
		{
			// On commit, the placeholder description under the name box is hidden when the
			// filtered text counts at least one character, and shown otherwise.
			m_txtfd_GuildName.SetCommitDelegate(
				delegate()
				{
					if( null != m_txtfd_GuildName.FilteredText && 1 <= UTF8Counter(m_txtfd_GuildName.FilteredText) )
					{
						UnityUtil.SetChildObjActive(m_tmTabs[1], "03_EditBox_GuildName/Text_Desc", false);
					}
					else
					{
						UnityUtil.SetChildObjActive(m_tmTabs[1], "03_EditBox_GuildName/Text_Desc", true);
					}
				}
				);
			
			// Restores the name saved by OnYes or Hide from a previous instance and hides the
			// placeholder.
			if( null != s_strGuildName && 1 <= UTF8Counter(s_strGuildName) )
			{
				m_txtfd_GuildName.SetText(s_strGuildName, false, m_txtfd_GuildName.maxWidth, m_txtfd_GuildName.maxCharacter, m_txtfd_GuildName.characterSize);
				UnityUtil.SetChildObjActive(m_tmTabs[1], "03_EditBox_GuildName/Text_Desc", false);
			}
			else
			{
				UnityUtil.SetChildObjActive(m_tmTabs[1], "03_EditBox_GuildName/Text_Desc", true);
			}
		}
		
		// 길드 소개 설정
		if( null != m_txtfd_GuildExplain)
		{
			m_txtfd_GuildExplain.SetCommitDelegate(
				delegate()
				{
					if( null != m_txtfd_GuildExplain.FilteredText && 1 <= UTF8Counter(m_txtfd_GuildExplain.FilteredText) )
					{
						UnityUtil.SetChildObjActive(m_tmTabs[1], "05_EditBox_GuildExp/Text_Desc", false);
					}
					else
					{
						UnityUtil.SetChildObjActive(m_tmTabs[1], "05_EditBox_GuildExp/Text_Desc", true);
					}
				}
				);

			// Same restore for the introduction text saved in s_strGuildIntro.
			if( null != s_strGuildIntro && 1 <= UTF8Counter(s_strGuildIntro) )
			{
				m_txtfd_GuildExplain.SetText(s_strGuildIntro, true, m_txtfd_GuildExplain.maxWidth, m_txtfd_GuildExplain.maxCharacter, m_txtfd_GuildExplain.characterSize);
				UnityUtil.SetChildObjActive(m_tmTabs[1], "05_EditBox_GuildExp/Text_Desc", false);
			}
			else
			{
				UnityUtil.SetChildObjActive(m_tmTabs[1], "05_EditBox_GuildExp/Text_Desc", true);
			}
		}
		
		// Confirm 버튼 텍스트 설정
		UnityUtil.SetChildObjText(transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnName", "#SEARCH_GUILD", true, false);
		// Formatted with group separators in the current culture; for example, 50000 shows as
		// 50,000 under en-US.
		UnityUtil.SetChildObjText(transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnPrice", string.Format("{0:n0}", m_iCreateGold) , false, false);

		// SetShow fills the gold and cash topbar texts with the player's current amounts.
		SetShow();
	}

	/// <summary>
	/// Moves each tooltip button so its local X equals the label width plus half the button width,
	/// placing it just right of the label. For example, a label 60 wide and a button 10 wide give X
	/// = 65.
	/// </summary>
	void InitToolTipUI()
	{
		GameObject goEmblemText = UnityUtil.GetChildObjGameObj(m_tmTabs[1], "TM_Emblem/06_Text_Guild_Emblem");
		GameObject goEmblemBtn = UnityUtil.GetChildObjGameObj(m_tmTabs[1], "TM_Emblem/06_Text_Guild_Emblem/13_BTN_ToolTip");
		GameObject goJoinFreeText = UnityUtil.GetChildObjGameObj(m_tmTabs[1], "TM_JoinFree/Text_JoinFree");
		GameObject goJoinFreeBtn = UnityUtil.GetChildObjGameObj(m_tmTabs[1], "TM_JoinFree/Text_JoinFree/BTN_ToolTip_JoinFree");

		if (null != goEmblemText && null != goEmblemBtn )
		{
			SpriteText emblemText = goEmblemText.GetComponent<SpriteText>();
			SpriteBase emblemBtn = goEmblemBtn.GetComponent<SpriteBase>();
			// 텍스트 가로 길이 + 물음표 이미지 가로 길이 
			if (null != emblemText && null != emblemBtn)
			{
				TransformUtil.LocalPositionX(goEmblemBtn.transform, emblemText.Size.x + emblemBtn.width / 2);
			}
		}

		if (null != goJoinFreeText && null != goJoinFreeBtn)
		{
			SpriteText joinFreeText = goJoinFreeText.GetComponent<SpriteText>();
			SpriteBase joinFreeBtn = goJoinFreeBtn.GetComponent<SpriteBase>();
			if (null != joinFreeText && null != joinFreeBtn)
			{
				TransformUtil.LocalPositionX(goJoinFreeBtn.transform, joinFreeText.Size.x + joinFreeBtn.width / 2);
			}
		}
	}
		
	/// <summary>
	/// Index 0 shows only the search label. Any other index hides the label and shows the icon and
	/// price instead, matching OnYes, which searches on tab 0 and creates otherwise.
	/// </summary>
	void ChangeBtnConfirm(int idx)
	{
		if(0 == idx)
		{
			UnityUtil.SetChildObjActive(transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnName", true);
			UnityUtil.SetChildObjActive(transform, "PopupMainPanel/BG_TAIL/BTN_Yes/IMG_ICON", false);
			UnityUtil.SetChildObjActive(transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnPrice", false);
		}
		else
		{
			UnityUtil.SetChildObjActive(transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnName", false);
			UnityUtil.SetChildObjActive(transform, "PopupMainPanel/BG_TAIL/BTN_Yes/IMG_ICON", true);
			UnityUtil.SetChildObjActive(transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnPrice", true);
		}
	}

	/// <summary>
	/// Rebuilds the join tab's upper area from GuildInfo. State 100 shows the pending request row.
	/// States above 100 leave only the placeholder and request row hidden. Lower states show the
	/// invite list, or the placeholder when there are no invites.
	/// </summary>
	void UpdateGuildJoinStatus()
	{

		UnityUtil.SetChildObjActive(m_tmTabs[0], "03_BG_Guild_Invite_list/Text_Desc", false);
		if( null != m_ReqJoinReadyscript)
		{
			m_ReqJoinReadyscript.gameObject.SetActive(false);
		}

		int iGuildJoinStatus = GuildInfo.GetMyGuildJoinState();
		if( 100 < iGuildJoinStatus)
		{
			// CODE_ERROR
		}
		else if( 100 == iGuildJoinStatus )
		{
			// 가입 요청한 길드 정보.
			if( m_Invite_ScorllList.gameObject.activeSelf )
				m_Invite_ScorllList.gameObject.SetActive(false);

			GameObject InfoObj = null;
			// The row is loaded and instantiated only once. On later calls InfoObj stays null, so
			// the parenting block is skipped and the existing row is reused.
			if (null == m_ReqJoinReadyscript)
			{
				GameObject goRes = Resources.Load("UI/PopupPanel/PopupGuildInfoItem2") as GameObject;
				if( null != goRes )
					InfoObj = GameObject.Instantiate(goRes);
			}
			if (null != InfoObj)
			{
				InfoObj.name = "PopupGuildInfoItem2";
				// Parented under the join tab at a fixed local position.
				InfoObj.transform.parent = m_tmTabs[0].transform;
				InfoObj.transform.localPosition = new Vector3(0, 45.75f, -2.5f);
				m_ReqJoinReadyscript = InfoObj.GetComponent<PopupGuildInfoItem2>();
			}
			if( null != m_ReqJoinReadyscript )
			{
				m_ReqJoinReadyscript.gameObject.SetActive(true);
				// Init receives OnReqJoinCancel so the row can either cancel the request or ask
				// for a refresh.
				m_ReqJoinReadyscript.Init(GuildInfo.Data, OnReqJoinCancel);
			}

		}
		else
		{
			// 초대 받은 길드 정보.
			if (0 < GuildInfo.ListInvite.Count && null != m_Invite_ScorllList)
			{
				if( false == m_Invite_ScorllList.gameObject.activeSelf )
				m_Invite_ScorllList.gameObject.SetActive(true);

				// Invite
				// 리스트 정리
				m_Invite_ScorllList.ClearList(true);

				// Invite Resource 로딩
				GameObject goInviteItem = Resources.Load("UI/PopupPanel/PopupGuildInfoItem3") as GameObject;

				m_realInviteItems.Clear();

				// 전체 데이터 생성
				int iAcceptCount = 0;
				// Null invites are logged and skipped while i still advances, so row names and the
				// index passed to Init keep each invite's position in GuildInfo.ListInvite.
				for (int i = 0; i < GuildInfo.ListInvite.Count; ++i)
				{
					FishingGuildInvite guildinvite = GuildInfo.ListInvite[i];
					if (null == guildinvite)
					{
						if (D.L) Debug.LogError("Error ( guildinvite == null ) i = " + i);
						continue;
					}

					// Item 생성 ( 초대 )
					IUIListObject obj = m_Invite_ScorllList.CreateItem(goInviteItem);
					obj.gameObject.name = i + "_PopupGuildInfoItem3";
			
					PopupGuildInfoItem3 script = obj.gameObject.GetComponent<PopupGuildInfoItem3>(); 
					script.Init(i, guildinvite, OnInviteAccept);
			
					PopupScrollItem popupScrollData = new PopupScrollItem();
					popupScrollData.m_gameObj = obj.gameObject;
					// The starting world Y is stored so the first scroll callback has a previous
					// position to compare against.
					popupScrollData.m_fOldY = obj.gameObject.transform.position.y;
					m_realInviteItems.Add( popupScrollData );
			
					// 초대 아이템은 개수에 상관없이 수락되지만, 길드 리스트에서 3개씩 보여준다.
					if( 2 < i)
					{
						// Rows at index 3 and above start inactive. Later they are activated only
						// when a scroll callback sees them cross from outside the bounds to
						// inside.
						popupScrollData.m_gameObj.SetActive(false);
					}
				}
			}
			else
			{
				if( m_Invite_ScorllList.gameObject.activeSelf )
				m_Invite_ScorllList.gameObject.SetActive(false);

				UnityUtil.SetChildObjActive(m_tmTabs[0], "03_BG_Guild_Invite_list/Text_Desc", true);
			}
		}
	}

	/// <summary>
	/// Rebuilds the recommended list from m_ApprovalGuilds. Only guilds that
	/// GuildInfo.IsSearchGuild accepts get a row.
	/// </summary>
	void UpdateApprovalList()
	{
		// 길드 리스트 정리
		m_Approval_ScorllList.ClearList(true);

		// Invite Resource 로딩
		GameObject goApprovalItem = Resources.Load("UI/PopupPanel/PopupGuildInfoV2Item") as GameObject;
		m_realApprovalItems.Clear();

		bool isCenterPosition = false;

		// The count includes null and filtered entries. Below 5, the scroll background and slider
		// are hidden, the list moves to local X 0, and rows are set up in centered mode.
		if (5 > m_ApprovalGuilds.Count)
		{
			isCenterPosition = true;
			m_Approval_ScrollBG.gameObject.SetActive(false);
			m_Approval_ScorllList.slider.gameObject.SetActive(false);
			TransformUtil.LocalPositionX(m_Approval_ScorllList.transform, 0 );
		}

		// Guild Approval 정보 갱신.
		for (int i = 0; i < m_ApprovalGuilds.Count; ++i)
		{
			FishingGuild guildinfo = m_ApprovalGuilds[i];
			if (null == guildinfo)
			{
				if (D.L) Debug.LogError("Error ( guildinfo == null ) i = " + i);
				continue;
			}

			if( false == GuildInfo.IsSearchGuild(guildinfo.m_nGuildUID))
			{
				continue;
			}
			// Item 생성 ( Recommend )
			IUIListObject obj = m_Approval_ScorllList.CreateItem( goApprovalItem );
			obj.gameObject.name = i + "_PopupGuildInfoV2Item";

			PopupGuildInfoV2Item script = obj.gameObject.GetComponent<PopupGuildInfoV2Item>(); 
			script.Init(i, guildinfo, OnReqJoin, isCenterPosition ? true : false);

			PopupScrollItem popupScrollData = new PopupScrollItem();
			popupScrollData.m_gameObj = obj.gameObject;
			popupScrollData.m_fOldY = obj.gameObject.transform.position.y;
			m_realApprovalItems.Add( popupScrollData );

			// Recommend Item은 최대 5개 까지만 설정한다.
			if( 4 < i)
			{
				popupScrollData.m_gameObj.SetActive(false);
			}
		}
	}

	void InitJoinFreeUI()
	{
		// Index 0 is off and index 1 is on, matching the s_iJoinFree values sent with the create
		// request.
		string[] strSelect = {"#Off", "#On"};
		for (int i = 0; i < strSelect.Length; ++i)
		{
			m_comboBoxJoinFree.CreateItem(strSelect[i], OnSelectJoinFree);
		}

		UpdateJoinFreeUI();
	}

	void UpdateJoinFreeUI()
	{
		// s_iJoinFree is used directly as the combo index.
		m_comboBoxJoinFree.SetCurSelectedText(s_iJoinFree);
	}

	void UpdateEmblemUI()
	{
		if( null != m_EmblemComponent )
		{
			// The preview takes the emblem ID string as stored, whether it is the Awake default or
			// one picked in OnEditEmblem.
			m_EmblemComponent.EmblemID = s_strGuildIcon;
		}
	}
	
	// Guild Create
	void ChangeTabObjs(int idx)
	{
		// idx%2 picks the tab to show and (idx+1)%2 the one to hide. For example, idx 1 shows
		// m_tmTabs[1] and hides m_tmTabs[0].
		if (null != m_tmTabs && 2 <= m_tmTabs.Length)
		{
			m_tmTabs[idx%2].gameObject.SetActive(true);
			m_tmTabs[(idx+1)%2].gameObject.SetActive(false);

			// Change Confirm Btn
			ChangeBtnConfirm(idx);
		}
	}

	void OnTapEventAfter(int idx)
	{
		// While a join request is pending (state 100 or above), the switch is refused with a
		// notice. The visible tab and m_iCurrentTap stay as they were.
		if( 100 <= GuildInfo.GetMyGuildJoinState())
		{
			if (D.L) Debug.LogError("Error Req Join Guild!");
			// Description  가입신청 상황에서는 길드 가입/생성이 불가능 합니다.
			ShowPopupCamera("#CANNOT_GUILDCREATE", delegate() {return;});
			return;
		}

		if( null != m_TabCtrlGuild )
		{
			m_TabCtrlGuild.UpdateUI(idx);
			ChangeTabObjs(idx);
			// The current tab is read back from the tab control rather than copied from idx.
			m_iCurrentTap = m_TabCtrlGuild.SelectedIndex;

			if (idx == 1)
			{
				// Opening the create tab sets s_bFirst back to false. This undoes a true left by a
				// successful join request while the popup stays open, so the next Awake keeps the
				// saved name, intro and emblem.
				s_bFirst = false;
			}
		}
	}

	// Update
	void Update()
	{
		// Advances the overlay fade each frame.
		m_aniBlack.Update();
	}
	
	/// <summary>
	/// On tab 0 this opens the search popup. Otherwise it validates name and introduction, stores
	/// them in the statics and sends FishingReqGuildCreate with every saved setting.
	/// </summary>
	void OnYes()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		if( null != m_TabCtrlGuild )
		{
			// 길드 찾기 요청
			if( 0 == m_iCurrentTap )
			{
				PopupSearch();
			}
			// 길드 창조
			else
			{
				if( null != m_txtfd_GuildName)
				{
					int length = 0;
					string strGuildName = m_txtfd_GuildName.GetFilteredText();
					if( null != strGuildName )
					{
						length = strGuildName.Length;
						// Saved before validation, so even rejected text is restored the next time
						// the popup opens.
						s_strGuildName = strGuildName;
					}

					// 길드 이름의 길이가 (2~12) 글자 이내여야 함.
					if( 2 > length || 12 < length)
					{
						ShowPopupCamera("#ErrorMsg_FishingResGuildCreate-4", delegate() {return;});
						return;
					}
				}
				
				if( null != m_txtfd_GuildExplain)
				{
					int length = 0;
					string strGuildExplain = m_txtfd_GuildExplain.GetFilteredText();
					if( null != strGuildExplain )
					{
						length = strGuildExplain.Length;
						s_strGuildIntro = strGuildExplain;
					}

					// 길드 소개 글자가 (80byte) 이하이길 바람.
					if( 80 < length) // byte테크 적용 X
					{
						ShowPopupCamera("#ErrorMsg_FishingResGuildCreate-7", delegate() {return;});
						return;
					}
				}

				//서버 송신 로직
				UIManager.SafeLockInput();
				PluginManager.Instance.ShowLoading ();
		
				FishingReqGuildCreate req				= new FishingReqGuildCreate();
				req.m_iGoldPrice						= m_iCreateGold;
				req.m_strName							= s_strGuildName;
				req.m_strInfo							= s_strGuildIntro;
				req.m_strIcon							= s_strGuildIcon;
				req.m_iLanguageCode						= s_iSelectLanguage;
				req.m_iRule								= s_iRule;
				req.m_iZone								= s_iZone;
				req.m_bPrivate							= s_bPrivate;
				req.m_iJoinFree							= s_iJoinFree;
				PhpManager.Instance.SendRequest(req, (FishingResGuildCreate res) => {
					UIManager.SafeUnlockInput();
					PluginManager.Instance.HideLoading ();
			
					// 요청 실패.
					if( true == res.IsReturnFail )
					{
						// Return code -2 is treated as not enough gold and offers the gold shop.
						// Any other failure shows the generic protocol error.
						if( -2 == res.m_iReturnCode )
						{
							// 돈 부족 했을 시..
							Popup_BuyFail_NotEnoughGold();
						}
						else
						{
							PopupCamera.ShowProtocolErrorMsg(res);
						}
						if (D.L) Debug.LogError("FishingReqGuildCreate fail");
						return;
					}
					
					// After success, s_bFirst makes the next popup start with an empty name and
					// intro and the default emblem. The guild popup then opens in MGR mode.
					s_bFirst = true;
					Hide();
					GuildInfo.ShowGuildPopup((bool a)=>{}, null, GuildInfo.eGUILD_SHOW_POPUP.MGR);
				});

			}
		}
	}

	/// <summary>
	/// Shows a notice for the given localization key after locking input for half a second.
	/// Pressing its button hides the notice, then runs func.
	/// </summary>
	void ShowPopupCamera(string strMsg, DelegateComfirm func)
	{
		PluginManager.LockInputTimer(0.5f);
		PopupCamera popup = PopupCamera.Instantiate();
		popup.m_delegateHide = delegate (PopupCamera a) {};
		popup.m_delegateCommand = delegate (PopupCamera popup2,  bool yes)
		{
			popup2.Hide();
			func();
		};
		popup.m_textTitle.LocalizedText =  "#PopupTitle_Notice";
		popup.m_buttonYes.LocalizedText =  "#Error_Done";
		popup.m_textContents.LocalizedText = strMsg;
		popup.Show();
	}

	/// <summary>
	/// When the search popup closes, both lists are rebuilt regardless of the data or confirm flag.
	/// If it reports a join-free join, this popup hides.
	/// </summary>
	void PopupSearch()
	{
		PopupSearchFilterV3Camera popup = PopupSearchFilterV3Camera.Instantiate();
		if (null != popup)
		{
			popup.m_delegateClose = delegate (GuildSearchDataV3 data, bool bConfirm)
			{
				UpdateGuildJoinStatus();
				UpdateApprovalList();
			};
			popup.m_delegateJoinFree = delegate (bool bJoinFree)
			{
				if (bJoinFree)
					Hide();
			};
			popup.Show();
		}
	}

	/// <summary>
	/// Each tooltip handler returns quietly when the tabs or the anchor button are missing.
	/// Otherwise it plays the click sound and shows a localized tooltip to the anchor's right.
	/// </summary>
	void OnToolTipPress01()
	{
		if (null == m_tmTabs || 2 > m_tmTabs.Length)
			return;

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		
		GameObject goAID = UnityUtil.GetChildObjGameObj(m_tmTabs[0], "01_BTN_ToolTip");
		if (null == goAID ) return; 

		// 설명 연결.
		string strTString = Localization.Get("#GUILD_JOIN_LIST_EXP");
		GParticleCamera.ShowToolTip(strTString, goAID.transform, TextAnchor.MiddleRight);
	}
	/// <summary>
	/// Anchored on the create tab's general tooltip button.
	/// </summary>
	void OnToolTipPress02()
	{
		if (null == m_tmTabs || 2 > m_tmTabs.Length)
			return;

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		
		GameObject goAID = UnityUtil.GetChildObjGameObj(m_tmTabs[1], "01_BTN_ToolTip");
		if (null == goAID ) return; 

		// 설명 연결.
		string strTString = Localization.Get("#GUILD_CREATE_EXP_01");
		GParticleCamera.ShowToolTip(strTString, goAID.transform, TextAnchor.MiddleRight);
	}
	
	void OnToolTipPress03()
	{
		if (null == m_tmTabs || 2 > m_tmTabs.Length)
			return;

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		
		// Anchored on the emblem tooltip button that InitToolTipUI placed beside its label.
		GameObject goAID = UnityUtil.GetChildObjGameObj(m_tmTabs[1], "TM_Emblem/06_Text_Guild_Emblem/13_BTN_ToolTip");
		if (null == goAID ) return; 

		// 설명 연결.
		string strTString = Localization.Get("#GUILD_CREATE_EXP_02");
		GParticleCamera.ShowToolTip(strTString, goAID.transform, TextAnchor.MiddleRight);
	}

	void OnToolTipPressJoinFree()
	{
		if (null == m_tmTabs || 2 > m_tmTabs.Length)
			return;

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		// Anchored on the join-free tooltip button that InitToolTipUI positioned.
		GameObject goAID = UnityUtil.GetChildObjGameObj(m_tmTabs[1], "TM_JoinFree/Text_JoinFree/BTN_ToolTip_JoinFree");
		if (null == goAID) return;

		//설명 연결.
		string strText = Localization.Get("#GUILD_CREATE_JOINFREE_TOOLTIP");
		GParticleCamera.ShowToolTip(strText, goAID.transform, TextAnchor.MiddleRight);
	}

	void OnToolTipPress04()
	{
		if (null == m_tmTabs || 2 > m_tmTabs.Length)
			return;

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		
		// Anchored on the join tab's second tooltip button.
		GameObject goAID = UnityUtil.GetChildObjGameObj(m_tmTabs[0], "06_BTN_ToolTip");
		if (null == goAID ) return; 

		// 설명 연결.
		string strTString = Localization.Get("#GUILD_JOIN_LIST_EXP02");
		GParticleCamera.ShowToolTip(strTString, goAID.transform, TextAnchor.MiddleRight);
	}

	/// <summary>
	/// The combo index becomes the join-free value: 0 is off, 1 is on.
	/// </summary>
	void OnSelectJoinFree(int idx)
	{
		s_iJoinFree = idx;
		UpdateJoinFreeUI();
	}

	// 길드 엠블렘 설정 로직
	void OnEditEmblem()
	{
		// The emblem picker opens with the current icon. On OK the new ID goes into
		// s_strGuildIcon, so it carries across instances until an Awake with s_bFirst true resets
		// it, and the preview refreshes.
		PopupEmblemSelectCamera popup = PopupEmblemSelectCamera.Instantiate();
		if (null != popup)
		{
			popup.m_delegateOK = delegate (string emblemID) 
			{
				s_strGuildIcon = emblemID;
				if (D.L) Debug.LogError("PopupGuildCreateV2Camera.s_strGuildIcon = " + s_strGuildIcon);

				UpdateEmblemUI();
			};
			popup.Show(s_strGuildIcon);
		}
	}

	// Recommend Guild 길드 가입 요청
	void OnReqJoin(PopupGuildInfoV2Item item, FishingGuild guilddata )
	{
		// Rows in the recommended list send a non-invite join request.
		SendFishingReqGuildJoinReq(guilddata.m_nGuildUID);
	}

	void OnReqJoinCancel(PopupGuildInfoItem2 item, FishingGuild guilddata, bool bReflash )
	{
		// A refresh request clears GuildInfo, marks an invite event and rebuilds the join area
		// without a server call. Otherwise a cancel request is sent.
		if( bReflash )
		{
			GuildInfo.Clear();
			GuildInfo.SetGuildNewEventData(GuildInfo.eGUILD_NEW_TYPE.GUILD_INVITE);
			UpdateGuildJoinStatus();
		}
		else
		{
			SendFishingReqGuildJoinReqCancel(guilddata.m_nGuildUID);
		}
	}

	// 초대 받은 길드
	void OnInviteAccept(PopupGuildInfoItem3 item,  FishingGuildInvite guildinvitedata, bool bYes)
	{
		// Input is locked for half a second before the accept or decline request goes out.
		PluginManager.LockInputTimer(0.5f);
		SendFishingReqGuildJoinReq(guildinvitedata.m_guild.m_nGuildUID, bYes);
	}


	//////////////////////////////////////////////////////////////////////////
	// Network
	//////////////////////////////////////////////////////////////////////////
	void SendFishingReqGuildJoinReq(long nGuildUID)
	{
		// The input lock and loading indicator are released in the response callback on every
		// path.
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading ();
		
		FishingReqGuildJoinReq req		= new FishingReqGuildJoinReq();
		req.m_nGuildUID					= nGuildUID;
		req.m_bIsInvite					= false;
		PhpManager.Instance.SendRequest(req, (FishingResGuildJoinReq res) => {
			UIManager.SafeUnlockInput();
			PluginManager.Instance.HideLoading ();
			
			// 요청 실패.
			if( true == res.IsReturnFail )
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			
			s_bFirst = true;
			// The join-free flag is read from GuildInfo.Data after the response. When it is 1, a
			// success notice appears, and closing it hides this popup and opens the guild popup.
			// Otherwise both lists are rebuilt and a notice explains that the request is pending.
			if(GuildInfo.Data.m_iJoinFree == 1)
			{
				GuildInfo.SetGuildNewEventData(GuildInfo.eGUILD_NEW_TYPE.USER_REQ_JOIN);
				ShowPopupCamera("#GUILD_REQ_JOIN_SUCCESS", delegate() {
					Hide();
					GuildInfo.ShowGuildPopup(null, delegate() {}, GuildInfo.eGUILD_SHOW_POPUP.NONE);
				});
			}
			else
			{
				UpdateGuildJoinStatus();
				UpdateApprovalList();
				GuildInfo.SetGuildNewEventData(GuildInfo.eGUILD_NEW_TYPE.USER_REQ_JOIN);
				ShowPopupCamera("#GUILD_REQ_JOIN_AFTER_DESC",delegate() {return;});
			}
		});
	}
	/// <summary>
	/// On success the join area is rebuilt from GuildInfo and a join-request event is recorded.
	/// </summary>
	void SendFishingReqGuildJoinReqCancel(long nGuildUID)
	{
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading ();
		
		FishingReqGuildJoinReqCancel req = new FishingReqGuildJoinReqCancel();
		PhpManager.Instance.SendRequest(req, (FishingResGuildJoinReqCancel res) => {
			UIManager.SafeUnlockInput();
			PluginManager.Instance.HideLoading ();
			
			// 요청 실패.
			if( true == res.IsReturnFail )
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			
			UpdateGuildJoinStatus();
			GuildInfo.SetGuildNewEventData(GuildInfo.eGUILD_NEW_TYPE.USER_REQ_JOIN);
			
		});
	}

	/// <summary>
	/// bYes true accepts the invite with an invite-flagged join request. False sends the ID as
	/// m_nGuildInviteUID to delete the invite.
	/// </summary>
	void SendFishingReqGuildJoinReq(long nGuildUID, bool bYes)
	{
		if( bYes )
		{
			UIManager.SafeLockInput();
			PluginManager.Instance.ShowLoading ();
			
			FishingReqGuildJoinReq req		= new FishingReqGuildJoinReq();
			req.m_nGuildUID					= nGuildUID;
			req.m_bIsInvite					= true;
			PhpManager.Instance.SendRequest(req, (FishingResGuildJoinReq res) => {
				UIManager.SafeUnlockInput();
				PluginManager.Instance.HideLoading ();
				
				// 요청 실패.
				if( true == res.IsReturnFail )
				{
					PopupCamera.ShowProtocolErrorMsg(res);
					return;
				}

				// After accepting, this popup hides and the guild popup opens; its callback marks
				// the invite event.
				s_bFirst = true;
				Hide();
				GuildInfo.ShowGuildPopup((bool a)=>{
					GuildInfo.SetGuildNewEventData(GuildInfo.eGUILD_NEW_TYPE.GUILD_INVITE);
				}, null, GuildInfo.eGUILD_SHOW_POPUP.MGR);
			});
		}
		else
		{
			UIManager.SafeLockInput();
			PluginManager.Instance.ShowLoading ();
			
			FishingReqGuildInviteDelete req = new FishingReqGuildInviteDelete();
			req.m_nGuildInviteUID					= nGuildUID;
			PhpManager.Instance.SendRequest(req, (FishingResGuildInviteDelete res) => {
				UIManager.SafeUnlockInput();
				PluginManager.Instance.HideLoading ();
				
				// 요청 실패.
				if( true == res.IsReturnFail )
				{
					PopupCamera.ShowProtocolErrorMsg(res);
					return;
				}
				// The invite is removed from GuildInfo before the join area is rebuilt, so its row
				// disappears.
				GuildInfo.RemoveInviteGuild(req.m_nGuildInviteUID);
				UpdateGuildJoinStatus();
				GuildInfo.SetGuildNewEventData(GuildInfo.eGUILD_NEW_TYPE.GUILD_INVITE);
			});
		}
	}

	/// <summary>
	/// The popup is shown before InitItems fills it. The first open seeds language from the
	/// options, sets rule to 0, and sets zone to the result of OnMapZoneFlag applied to 0 with 1.
	/// Later opens copy the current s_ values.
	/// </summary>
	void OnGuildOptionSetting()
	{
		PopupSearchFilterCamera popup = PopupSearchFilterCamera.Instantiate();
		popup.SetGetFilterDelegate(SearchFilterClose);
		popup.Show();
		m_searchOption.type				= SearchFilterCameraType.Guild_modify;
		if (false == m_bOptionFirstOpen)
		{
			m_searchOption.iLanguageCode			= s_iSelectLanguage;
			m_searchOption.iRule					= s_iRule;
			m_searchOption.iZone					= s_iZone;
		}
		else
		{
			m_bOptionFirstOpen = false;
			m_searchOption.iLanguageCode		= (int)OptionInfo.eLanguage;
			m_searchOption.iZone				= 0;
			m_searchOption.iZone					= UnityUtil.OnMapZoneFlag(ref m_searchOption.iZone, 1);
			m_searchOption.iRule					= 0;
		}
		popup.InitItems(m_searchOption);
	}

	void SearchFilterClose(GuildSearchData data, bool bConfirm)
	{
		if (D.L) Debug.Log(data.iLanguageCode);
		// The returned data always replaces m_searchOption, even on cancel. The values sent with
		// the create request change only when bConfirm is true.
		m_searchOption				= data;
		if (bConfirm)
		{
			s_iSelectLanguage			= m_searchOption.iLanguageCode;
			s_iRule						= m_searchOption.iRule;
			s_iZone						= m_searchOption.iZone;
		}
	}

		// Show
	public void Show(FishingResGuildUpdate res)
	{
		// A null response destroys the shared instance and clears its reference instead of
		// showing.
		if (m_bShow)
			return;

		if (null == res)
		{
			if (null != m_PopupGuildCreate)
			{
				Destroy(m_PopupGuildCreate.gameObject);
				m_PopupGuildCreate =null;
			}
			return;
		}
			
		// Reset All.
		m_ApprovalGuilds.Clear();

		// Entries are copied into this popup's own list, which UpdateApprovalList reads.
		for( int i = 0; i < res.m_listRecommendGuild.Count; ++i)
			m_ApprovalGuilds.Add(res.m_listRecommendGuild[i] );

		Show();
	}
	
	void Show()
	{
		// If the guild tutorial step is unfinished, its dialog is shown first and Show runs again
		// when it closes. The check repeats until the step counts as finished.
		if (false == GuildTutInfo.IsFinish("EV_GUILD_SL"))
		{
			PopupNpcDialogCamera popupWhisper = GuildTutInfo.ShowSatisfyLevel();

			popupWhisper.m_delegateClose =  delegate ()
			{
				Show();
			};

			return;
		}

		m_buttonYes.LocalizedText = "#SEARCH_GUILD";
		// A 0.01 second delay passes before the panel is brought in.
		Show(0.01f);
	}

		
	public void Show(float delay)
	{
		// The topbar is pushed immediately. ShowAfter pushes the popup camera after the delay.
		GParticleCamera.PushTopbar(this);
		StartCoroutine(ShowAfter(delay));
	}
	
	public void ShowForce()
	{
		// Shows at once, with no tutorial check, list rebuild or delay.
		PopupCameraManager.Push(this, GetType().ToString());
		UnityUtil.SetRenderCamera(this);  
		
		GParticleCamera.PushTopbar(this);
		
		m_aniBlack.Show(true);
		m_panel.BringIn();
	}

	public void HideForce()
	{
		// Immediate teardown that does not save the typed name and intro into the statics.
		GParticleCamera.PopTopbar(this);
		
		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		
		m_aniBlack.Show(false);
		
		if (null != m_delegateClose)
			m_delegateClose();
		
		DestroyImmediate(gameObject);
	}
	// Hide
	void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}
	
	public void Hide()
	{
		GParticleCamera.PopTopbar(this);
		// Texts are saved here so InitText can restore them in the next instance. Teardown then
		// waits one frame in HideAfter.
		s_strGuildName = m_txtfd_GuildName.GetFilteredText();
		s_strGuildIntro = m_txtfd_GuildExplain.GetFilteredText();

		StartCoroutine(HideAfter());
	}
	
	
	IEnumerator ShowAfter(float delay)
	{
		// Order matters. Emblem and join area come first, the recommended list one frame later,
		// then the invite event is cleared. The camera push and panel entry wait for the delay.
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

		// Combo boxes are filled 0.4 seconds after the panel starts coming in.
		yield return new WaitForSeconds(0.4f);

		if( null != m_ComboBoxOpen)
		{
			m_ComboBoxOpen.CreateItem("#OPTION_OPEN", ClickGuildOpen);
			m_ComboBoxOpen.CreateItem("#OPTION_CLOSE", ClickGuildOpen);
			// Index 0 is open and index 1 is closed, matching ClickGuildOpen.
			if( false == s_bPrivate)
			{
				m_ComboBoxOpen.SetCurSelectedText(0);
			}
			else
			{
				m_ComboBoxOpen.SetCurSelectedText(1);
			}
		}
		else
		{
			if( D.L ) Debug.LogError("m_ComboBoxOpen == null");
		}

		InitJoinFreeUI();

		//팝업창 불러지는 사운드 설정
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}
	
	IEnumerator HideAfter()
	{
		// Waits one frame before popping the camera and destroying the object.
		yield return null;
		
		PopupCameraManager.Pop(this);	
		m_panel.Dismiss();
		
		m_aniBlack.Show(false);
	
		if (null != m_delegateClose)
			m_delegateClose();

		Destroy(gameObject);
		// Clearing the static reference lets Instantiate build a fresh popup next time.
		m_PopupGuildCreate = null;
		m_bShow = false;
	}
	
	void DelegatePopupGetMoreGold(PopupCamera popup, bool yes)
	{
		// The notice hides on either answer; only yes opens the gold shop.
		popup.Hide();
		if(yes)
		{
			PopupCashV2Camera popup2 = PopupCashV2Camera.InstantiateGoldShop();
			popup2.m_delegateClose = delegate () {};
			popup2.Show();
		}
	}

	public void ClickGuildOpen( int index )
	{
		if (D.L) Debug.LogError( "ClickGuildOpen = " + index);
		if( 0 == index )
		{
			s_bPrivate = false;
		}
		else
		{
			s_bPrivate = true;
		}
	}

	public void Popup_BuyFail_NotEnoughGold()
	{
		// The gold shop is offered only when PopupCashV2Camera.EnableGoldShop is true; otherwise a
		// plain notice is shown.
		if( PopupCashV2Camera.EnableGoldShop )
		{
			PopupCamera popup = PopupCamera.Instantiate();
			popup.m_delegateHide = delegate (PopupCamera a) {};
			popup.m_delegateCommand = DelegatePopupGetMoreGold;
			popup.m_textContents.LocalizedText =  "#BuyWaitFail_NotEnoughGold";
			popup.m_buttonYes.LocalizedText =  "#ButtonGetMoreGold";
			popup.Show();
		}
		else
		{
			PopupCamera.InstantiateSimple("#BuyWaitFail_NotEnoughGold");
		}
	}


	/// <summary>
	/// Returns the existing instance if there is one. A failed resource load returns null. A prefab
	/// without this component is destroyed and null is returned.
	/// </summary>
	public static PopupGuildCreateV2Camera Instantiate()
	{
		// instantiate
		if (null == m_PopupGuildCreate)
		{
			UnityEngine.Object objRes = Resources.Load("UI/PopupPanel/PopupGuildCreateV2Camera");
			if (null == objRes)
			{
				if (D.L) Debug.LogError("Resources.Load(PopupGuildCreateV2Camera) fail");
				return null;
			} 
			GameObject insObj = Instantiate(objRes) as GameObject;
			m_PopupGuildCreate = insObj.GetComponent<PopupGuildCreateV2Camera>();
			if (null == m_PopupGuildCreate)
			{
				if (D.L) Debug.LogError("Resources.Load(PopupGuildCreateV2Camera) -> GetComponent<PopupGuildCreateV2Camera>() fail");
				Destroy(insObj);
				return null;
			}
		}
		
		return m_PopupGuildCreate;
	}

	//////////////////////////////////////////////////////////////////////////
	// ITopBar interface method
	//////////////////////////////////////////////////////////////////////////
	public void SetBlockDeviceInput(bool inputBlock)
	{
		m_bBlockDeviceInput = inputBlock;
	}
	
	/// <summary>
	/// Pairs a list row with its world Y from the previous scroll check; -9999 is the value before
	/// a position is recorded.
	/// </summary>
	public class PopupScrollItem
	{
		public GameObject m_gameObj = null;
		public float m_fOldY = -9999; 
	}
	// Move
	void DelegateInviteListMove()
	{
		// 높이의 10%를 추정치 가감 
		// 고정 영역에서 약간 더 벗어 났을 때 비활성시킨다.
		float fShowValue = 12.0f;

		// ScrollList의 player(보여지는 부분)의 1/2는 중앙을 기준으로 높이 벡터값이다.
		// 열린 부분의 1/2 + 추정치 가감을 높이 위치에 플러스 ( 열린 부분 중에 열렸는지 판단하지 않기 위함 )
		float fBoundHalfHeight = m_Invite_ScorllList.viewableArea.y / 2;
		// 위 아래 삐져나온 거리 계산 
		// 상단 위치
		float fTopBound = m_Invite_ScorllList.transform.position.y + fBoundHalfHeight + fShowValue;
		// A row counts as inside when its world Y lies within the list center plus or minus half
		// the viewable height plus 12. For example, center 0 and viewable height 100 give bounds
		// of -62 to 62.
		float fBottomBound = m_Invite_ScorllList.transform.position.y - fBoundHalfHeight - fShowValue;

		m_showInviteItems.Clear();
		foreach(PopupScrollItem item in m_realInviteItems)
		{
			// 높이 값 업데이트 
			float fCurPosY = item.m_gameObj.transform.position.y;
			float fOldPosY = item.m_fOldY;
			item.m_fOldY = fCurPosY;

			// SetActive is called only when a row crosses a bound compared with its Y from the
			// previous callback. Rows that stay on one side are left as they are.
			bool bCurrentOut = ( fCurPosY > fTopBound || fCurPosY < fBottomBound);
			bool bOldOut = ( fOldPosY > fTopBound || fOldPosY < fBottomBound);
			
			// 열림 <-> 닫힘 상황 변화시.
			if ( bCurrentOut != bOldOut )
			{
				// 벗어났을 때
				if( bCurrentOut)
				{
					// 비활성
					item.m_gameObj.SetActive(false);
				}
				// 범위 안으로 됐을 때
				else
				{
					// 활성
					item.m_gameObj.SetActive(true);
				}
			}

			// 아이템의 박스 판정 데이터 갱신 
			if( false == bCurrentOut)
			{
				// 백그라운드 타일 사이즈 위치 확인..
				m_showInviteItems.Add( item );
			}
		}
	}
	
	void DelegateApprovalListMove()
	{
		// 높이의 10%를 추정치 가감 
		// 고정 영역에서 약간 더 벗어 났을 때 비활성시킨다.
		float fShowValue = 18.0f;
		float fShowValue_Half = fShowValue / 2.0f;
		
		// ScrollList의 player(보여지는 부분)의 1/2는 중앙을 기준으로 높이 벡터값이다.
		// 열린 부분의 1/2 + 추정치 가감을 높이 위치에 플러스 ( 열린 부분 중에 열렸는지 판단하지 않기 위함 )
		float fBoundHalfHeight = m_Approval_ScorllList.viewableArea.y / 2;
		// 위 아래 삐져나온 거리 계산 
		// 상단 위치
		float fTopBound = m_Approval_ScorllList.transform.position.y + fBoundHalfHeight + fShowValue;
		// The margin here is 18. For example, center 0 and viewable height 200 give bounds of -118
		// to 118.
		float fBottomBound = m_Approval_ScorllList.transform.position.y - fBoundHalfHeight - fShowValue;
		
		// Rebuilt each call with the approval rows currently inside the bounds.
		m_showApprovalItems.Clear();
		foreach(PopupScrollItem item in m_realApprovalItems)
		{
			// 높이 값 업데이트 
			float fCurPosY = item.m_gameObj.transform.position.y;
			float fOldPosY = item.m_fOldY;
			item.m_fOldY = fCurPosY;
			
			bool bCurrentOut = ( fCurPosY > fTopBound || fCurPosY < fBottomBound);
			bool bOldOut = ( fOldPosY > fTopBound || fOldPosY < fBottomBound);
			
			// 열림 <-> 닫힘 상황 변화시.
			if ( bCurrentOut != bOldOut )
			{
				// 벗어났을 때
				if( bCurrentOut)
				{
					// 비활성
					item.m_gameObj.SetActive(false);
				}
				// 범위 안으로 됐을 때
				else
				{
					// 활성
					item.m_gameObj.SetActive(true);
				}
			}
			
			// 아이템의 박스 판정 데이터 갱신 
			if( false == bCurrentOut)
			{
				// 백그라운드 타일 사이즈 위치 확인..
				m_showApprovalItems.Add( item );
			}
		}
	}

	//////////////////////////////////////////////////////////////////////////
	// ITopBar interface method
	//////////////////////////////////////////////////////////////////////////
	
	
	// sets & refreshes
	public Component GetComponent()
	{
		// The popup itself serves as the component passed to topbar helpers such as
		// GetFirstXpScreenPos.
		return this;
	}
	
	public Vector3 GetGoldScreenPos()
	{
		// The gold anchor's world position is converted through this popup's own camera.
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
		// Energy, guild gold and guild point positions all return this object's local position
		// rather than a display anchor.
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
	
	/// <summary>
	/// Reads the displayed gold by stripping commas and parsing in the current culture, then
	/// animates to UserInfo's gold. For example, a shown "1,200" with new gold 1500 counts from
	/// 1200 to 1500.
	/// </summary>
	public void SetGold()
	{
		// string /retrieve
		string str = m_textGold.Text.Replace(",", string.Empty);
		int iStart = int.Parse(str, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);

		StartCoroutine(SetGoldAfter(iStart, UserInfo.Data.m_iGold));
	}
	
	public void  SetShow()
	{
		m_textGold.Text = string.Format("{0:n0}", UserInfo.Data.m_iGold);
		m_textCash.Text = string.Format("{0:n0}", UserInfo.Data.m_iCash);
		// Text that wraps to more than one line is shrunk to fit one line. Otherwise its character
		// size is set back to 5.
		if (1 < m_textGold.GetDisplayLineCount())
		{
			Localization.ResizeToSinglelineText(m_textGold, m_textGold.Text);
		}
		else if (5f != m_textGold.characterSize)
		{
			m_textGold.SetCharacterSize(5f);
		}
	}
	
	public void SetCash()
	{
		// string /retrieve
		string str = m_textCash.Text.Replace(",", string.Empty);
		// Same parse of the displayed cash value, then animated to UserInfo's cash.
		int iStart = int.Parse(str, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
		
		StartCoroutine(SetCashAfter(iStart, UserInfo.Data.m_iCash));
	}
	
	/// <summary>
	/// These topbar setters do nothing because the popup has no experience, energy or guild
	/// displays.
	/// </summary>
	public void SetExp() 
	{ 
	}
		
	public void SetEnergy() 
	{
	}
	
	public void SetGuildGold()
	{
	}
	
	public void SetGuildPoint()
	{
	}
	
	/// <summary>
	/// Animates over one second of real time, so Time.timeScale has no effect, with ExponentialOut
	/// easing. The ratio may pass 1 on the last frame, and after the loop the exact end value is
	/// written.
	/// </summary>
	IEnumerator SetGoldAfter(int start, int end)
	{
		SpriteText text = m_textGold;
		
		float lastTime = Time.realtimeSinceStartup;
		float life = 1.0f;
		float	delta;
		do 
		{
			delta = Time.realtimeSinceStartup - lastTime;
			float ratio = delta / life;
			int cur = (int) UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ExponentialOut, ratio, 1f, start, end);
			text.Text = string.Format("{0:n0}", cur);
			if (1 < m_textGold.GetDisplayLineCount())
			{
				Localization.ResizeToSinglelineText(m_textGold, m_textGold.Text);
			}
			else if (5f != m_textGold.characterSize)
			{
				m_textGold.SetCharacterSize(5f);
			}
			yield return null;
		}while (delta < life);
		
		text.Text = string.Format("{0:n0}", end);
		if (1 < m_textGold.GetDisplayLineCount())
		{
			Localization.ResizeToSinglelineText(m_textGold, m_textGold.Text);
		}
		else if (5f != m_textGold.characterSize)
		{
			m_textGold.SetCharacterSize(5f);
		}
	}
	
	/// <summary>
	/// Same count animation for cash, without the single-line fit step.
	/// </summary>
	IEnumerator SetCashAfter(int start, int end)
	{
		SpriteText text = m_textCash;
		
		float lastTime = Time.realtimeSinceStartup;
		float life = 1.0f;
		float	delta;
		do 
		{
			delta = Time.realtimeSinceStartup - lastTime;
			float ratio = delta / life;
			int cur = (int) UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ExponentialOut, ratio, 1f, start, end);
			text.Text = string.Format("{0:n0}", cur);
			yield return null;
		}while (delta < life);
		
		text.Text = string.Format("{0:n0}", end);
	}
	// 경험치 없음.
	public void UpdateCurLebi() {}
}
