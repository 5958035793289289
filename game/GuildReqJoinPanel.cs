/*
 * Lists the players waiting for approval to join the current guild, twenty per page, and lets the
 * user accept or reject all of them at once or open one player's details. Awake sends a server
 * request, and its callback filters GuildInfo.Data's member list into m_listResult. Each redraw
 * (RefreshResultUI) reads that list together with m_curPage and m_maxPage. The bulk buttons
 * confirm through a popup, send the joined hub IDs, and on success call RequestReqJoin again, so
 * after any action the list is rebuilt from a fresh server answer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class GuildReqJoinPanel : MonoBehaviour {
	private static PopupCamera.DelegateHide s_delHide = null;

	/// <summary>
	/// Gray style for a bulk button that has nothing to act on; Vector3.zero with COLOR_TEXT_NORMAL
	/// is the normal style. The code here changes only hue and text colour, so OnRejectAll and
	/// OnAcceptAll still run their own checks.
	/// </summary>
	private static Vector3 HSL_BTN_GRAY = new Vector3(0f, -100f, 8f);
	private static Color COLOR_TEXT_GRAY = new Color(0.52156866f, 0.52156866f, 0.52156866f);
	private static Color COLOR_TEXT_NORMAL = new Color(0.5647059f, 0.8392157f, 1f);

	/// <summary>
	/// Page size, and also the most row objects ever created, because rows are reused across pages.
	/// </summary>
	private const int ITEMS_PER_PAGE = 20;

	public UIScrollList m_scrollList;
	public SpriteText m_textScroll;

	public PageComponent m_pageComponent;

	public UIButton m_btnRejectAll;
	public SpriteText m_textRejectAll;
	public UIButton m_btnAcceptAll;
	public SpriteText m_textAcceptAll;

	private int m_curPage;
	private int m_maxPage;

	private List<FishingHubUser> m_listResult;
	private List<PopupGuildMasterItem> m_listItem;

	private StringBuilder sb = new StringBuilder();

	private bool m_bIsDoneFirstLoad;
	public bool IsDoneFirstLoad {
		get { return m_bIsDoneFirstLoad; }
	}

	private bool m_bFailedReqJoin;
	public bool IsFailedReqJoin {
		get { return m_bFailedReqJoin; }
	}

	#region mono
	void Awake() {
		m_bIsDoneFirstLoad = false;

		UnityUtil.SetButtonScript( this );

		m_textScroll.LocalizedText = "#GUILD_REQJOIN_LIST_EXP";

		m_listResult = new List<FishingHubUser>();
		m_listItem = new List<PopupGuildMasterItem>();

		m_textRejectAll.LocalizedText = "#RejectAll";
		m_textAcceptAll.LocalizedText = "#AcceptAll";

		// The request goes out from Awake, so its answer can arrive before or after Start has
		// hooked up the page arrows.
		RequestReqJoin();
	}

	// Use this for initialization
	void Start() {
		// Page arrows are wired only when the page component loaded; otherwise they get no
		// delegates.
		if( m_pageComponent.IsLoadFail() == false ) {
			m_pageComponent.m_delLeft = ClickBeforePage;
			m_pageComponent.m_delRight = ClickNextPage;
		}
		
		GuildInfo.RemoveGuildNewEvent( GuildInfo.eGUILD_NEW_TYPE.USER_REQ );
	}

	#endregion

	private void RequestReqJoin() {
		// Input stays locked and the loading indicator stays up until the callback runs, on
		// success or on failure.
		UIManager.instance.LockInput();
		PluginManager.Instance.ShowLoading();

		PhpManager.Instance.SendRequestGuildMemberInfo( GuildInfo.Data, ( FishingResUsersInfo res ) => {
			PluginManager.Instance.HideLoading();
			UIManager.instance.UnlockInput();

			if( res.IsReturnFail ) {
				m_bFailedReqJoin = true;
				PopupCamera.ShowProtocolErrorMsg( res );
				return;
			}

			// The list is cleared on every response, so players already accepted or rejected drop
			// out after a bulk action or a single decision.
			m_listResult.Clear();

			for( int i = 0; i < GuildInfo.Data.m_listMember.Count; ++i ) {
				var guildMember = GuildInfo.Data.m_listMember[i];

				if( guildMember == null ) {
					if( D.L ) Debug.LogError( "Error ( guildMember == null ) i = " + i );
					continue;
				}

				// Only entries whose m_iGrade is exactly 100 are kept, copied into a new
				// FishingHubUser, the type the rows and the detail popup take.
				if( guildMember.m_iGrade != 100 )
					continue; // 가입 미승인 상태 아님!

				FishingHubUser tmp = new FishingHubUser();
				tmp.m_strHubID = guildMember.m_strHubID;
				tmp.m_nHubUID = guildMember.m_nHubUID;
				tmp.m_strLastLogin = guildMember.m_strLastLogin;
				tmp.m_iLevel = guildMember.m_iLevel;
				m_listResult.Add( tmp );
			}

			m_curPage = 0;
			RefreshResultUI();

			if( m_listResult.Count == 0 ) {
				RemoveReqNewMark();
			}

			// Integer division: 45 requests give 44 / 20 = 2, so pages 0..2 show as "1 / 3". An
			// empty list gives -1 / 20, which C# truncates to 0, so the label reads "1 / 1".
			m_maxPage = ( m_listResult.Count - 1 ) / ITEMS_PER_PAGE;
			SetPageComponentText( m_curPage, m_maxPage );

			m_bIsDoneFirstLoad = true;
		} );
	}

	/// <summary>
	/// Order matters here: rows must exist before AssignData indexes m_listItem, and the button
	/// colours depend on the new list count.
	/// </summary>
	private void RefreshResultUI() {
		InstantiateItems();
		AssignData();
		RefreshButtonState();

		m_scrollList.ScrollPosition = 0f;
	}

	/// <summary>
	/// Grows the row pool to min(result count, 20) and never shrinks it; after a reload with fewer
	/// results, AssignData hides the extra rows instead of destroying them.
	/// </summary>
	private void InstantiateItems() {
		// # 아이템 수만큼 생성
		if( null == m_listResult || 0 >= m_listResult.Count )
			return;

		int iCount = m_listResult.Count;
		if( iCount > ITEMS_PER_PAGE )
			iCount = ITEMS_PER_PAGE;

		if( m_listItem.Count >= iCount )
			return;

		GameObject itemObj = Resources.Load( "UI/PopupPanel/PopupGuildMasterItem" ) as GameObject;
		if( itemObj == null ) {
			if( D.L ) Debug.LogError( "PopupGuildMasterItem load failed." );
			return;
		}

		for( int i = m_listItem.Count; i < iCount; ++i ) {
			IUIListObject obj = m_scrollList.CreateItem( itemObj );
			var item = obj.gameObject.GetComponent<PopupGuildMasterItem>();
			if( item == null ) {
				if( D.L ) Debug.LogError( "GetComponent<PopupGuildMasterItem>() failed." );
				continue;
			}

			m_listItem.Add( item );
			item.m_delDetailInfo = DelegateDetailInfo;
		}
	}

	// 데이터 할당
	private void AssignData() {
		if( m_listResult.Count <= 0 ) {
			m_scrollList.gameObject.SetActive( false );
			m_textScroll.gameObject.SetActive( true );
			return;
		}

		m_scrollList.gameObject.SetActive( true );
		m_textScroll.gameObject.SetActive( false );

		// For page 2 of 45 results, the start is 40 and the end of 60 is clamped to 45. Five rows
		// show, and rows 0..4 get results 40..44 through i % 20.
		int iStartIdx = m_curPage * ITEMS_PER_PAGE;
		int iEndIdx = (m_curPage + 1) * ITEMS_PER_PAGE;

		if( iEndIdx > m_listResult.Count ) {
			iEndIdx = m_listResult.Count;
		}

		// # 사용하지 않는 아이템들 가리기
		m_scrollList.TempHideItems( iEndIdx - iStartIdx );
		// # 아이템들에 결과 할당
		for( int i = iStartIdx; i < iEndIdx; ++i ) {
			int iInstantiateIndex = i % ITEMS_PER_PAGE;
			m_listItem[iInstantiateIndex].Init( m_listResult[i] );
		}
	}

	// 버튼 활성, 비활 상태 갱신
	private void RefreshButtonState() {
		// Accept only checks that the guild is below its cap, while OnAcceptAll also counts the
		// requests. With a cap of 30, 25 members and 6 requests, the button looks normal but
		// OnAcceptAll refuses, because 25 + 6 > 30.
		bool bRejectEnable = false;
		bool bAcceptEnable = false;

		if( m_listResult.Count <= 0 ) {
			bRejectEnable = false;
			bAcceptEnable = false;
		} else {
			bRejectEnable = true;

			// 최대 길드원 수 체크.
			// '전부 가입시키기' 가능한지 체크해서 버튼 활성/비활성화
			if( GuildInfo.Data == null || GuildInfo.GetMemberCount( GuildInfo.Data ) >= GameData.GetGuildMaxMemberCount( GuildInfo.Data.m_iLevel ) ) {
				bAcceptEnable = false;
			} else {
				bAcceptEnable = true;
			}
		}

		if( bRejectEnable ) {
			m_btnRejectAll.hsl = Vector3.zero;
			m_textRejectAll.Color = COLOR_TEXT_NORMAL;
		} else {
			m_btnRejectAll.hsl = HSL_BTN_GRAY;
			m_textRejectAll.Color = COLOR_TEXT_GRAY;
		}
		m_btnRejectAll.UpdateCameraImmediately();

		if( bAcceptEnable ) {
			m_btnAcceptAll.hsl = Vector3.zero;
			m_textAcceptAll.Color = COLOR_TEXT_NORMAL;
		} else {
			m_btnAcceptAll.hsl = HSL_BTN_GRAY;
			m_textAcceptAll.Color = COLOR_TEXT_GRAY;
		}
		m_btnAcceptAll.UpdateCameraImmediately();
	}

	#region UI

	private void ClickNextPage() {
		// Clicks past either end do nothing and play no sound.
		if( m_curPage >= m_maxPage ) return;

		m_curPage++;
		RefreshResultUI();
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
		SetPageComponentText( m_curPage, m_maxPage );
	}

	private void ClickBeforePage() {
		if( m_curPage <= 0 ) return;

		m_curPage--;
		RefreshResultUI();
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
		SetPageComponentText( m_curPage, m_maxPage );
	}

	/// <summary>
	/// Pages are stored zero-based and shown one-based.
	/// </summary>
	private void SetPageComponentText( int curPage, int maxPage ) {
		int curPageToAdd = curPage + 1;
		int maxPageToAdd = maxPage + 1;

		m_pageComponent.SetPage( curPageToAdd.ToString() + " / " + maxPageToAdd.ToString(), true, true );
	}

	/// <summary>
	/// Any decision in the detail popup, allow or not, closes it and reloads the list from the
	/// server.
	/// </summary>
	private void DelegateDetailInfo( FishingHubUser data ) {
		if( data == null ) return;

		PopupUserInfoCamera popup = PopupUserInfoCamera.Instantiate();
		popup.Init( PopupUserInfoCamera.UIType.GuildJoinProc );
		// 가입 신청 팝업 안뜨게 예외처리
		popup.m_delGuildMemberJoinProc = ( bool bAllow ) => {
			popup.Hide();
			RequestReqJoin();
		};
		popup.Show( data.m_strHubID, data.m_nHubUID );
	}

	#endregion

	// 거절하기
	private void OnRejectAll() {
		if( D.L ) Debug.Log( "OnRejectAll" );
		if( m_listResult.Count <= 0 ) {
			PopupCamera.InstantiateSimpleTitle( "#PopupTitle_Notice", "#ReqJoin_EmptyList" );
			return;
		}

		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

		ShowConfirmPopup( false );
	}

	// 승인하기
	private void OnAcceptAll() {
		if( D.L ) Debug.Log( "OnAcceptAll" );
		if( m_listResult.Count <= 0 ) {
			PopupCamera.InstantiateSimpleTitle( "#PopupTitle_Notice", "#ReqJoin_EmptyList" );
			return;
		}

		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

		// 최대 길드원 수 체크

		if( GuildInfo.Data == null || ( GuildInfo.GetMemberCount( GuildInfo.Data ) + m_listResult.Count > GameData.GetGuildMaxMemberCount( GuildInfo.Data.m_iLevel ) ) ) {
			PopupCamera.InstantiateSimpleTitle( "#PopupTitle_Notice", "#AcceptAll_Error" );
			return;
		}

		ShowConfirmPopup( true );
	}

	/// <summary>
	/// The command lambda captures accept, so one popup serves both actions; the popup hides either
	/// way and SendJoinAll runs only on yes.
	/// </summary>
	private void ShowConfirmPopup( bool accept ) {

		string contentsFormat = string.Empty;

		if( accept )
			contentsFormat = "#AcceptAll_Desc"; // 가입이 승인 하시겠습니까?
		else
			contentsFormat = "#RejectAll_Desc"; // 거절 하시겠습니까?

		PopupCamera popup = PopupCamera.Instantiate();
		popup.m_textContents.LocalizedText = contentsFormat;
		popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
		popup.m_delegateHide = ( PopupCamera a ) => { };
		popup.m_delegateCommand = ( PopupCamera _popup, bool yes ) => {
			_popup.Hide();
			if( yes )
				SendJoinAll( accept );
		};

		popup.Show();
	}

	// hubid string으로 합쳐서 토스
	private string GetAllUserIDString() {
		// One builder is reused and cleared first: IDs id1, id2 and id3 give "id1,id2,id3", and an
		// empty list gives "".
		sb.Remove( 0, sb.Length );

		foreach( var item in m_listResult ) {
			if( sb.Length > 0 ) {
				sb.Append( "," );
			}

			sb.Append( item.m_strHubID );
		}

		return sb.ToString();
	}

	/// <summary>
	/// Sends every listed player in one request, across all pages. On failure it shows the error
	/// and keeps the current list.
	/// </summary>
	private void SendJoinAll( bool accept ) {
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();

		FishingReqGuildJoinAll req = new FishingReqGuildJoinAll();
		req.m_strUserIDList = GetAllUserIDString();
		req.m_bAccept = accept;

		PhpManager.Instance.SendRequest( req, ( FishingResGuildJoinAll res ) => {
			UIManager.SafeUnlockInput();
			PluginManager.Instance.HideLoading();

			if( res.IsReturnFail ) {
				PopupCamera.ShowProtocolErrorMsg( res );
				return;
			}

			RequestReqJoin();
		} );
	}

	private void RemoveReqNewMark() {
		// Skipped while the panel is inactive in the hierarchy.
		if( gameObject.activeInHierarchy ) {
			GuildInfo.RemoveGuildNewEvent( GuildInfo.eGUILD_NEW_TYPE.USER_REQ );
		}
	}

}
