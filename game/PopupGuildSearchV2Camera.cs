/*
 * Shows a paged list of guild search results in a popup and sends a join request for the guild the
 * player picks. A caller creates it with Instantiate, hands over the guilds with SetList, then
 * calls Show. Start builds a fixed pool of row items once, and SetPage refills the first rows of
 * that pool from the shuffled list for the current page. The page arrows move m_curPage between 0
 * and m_MaxPage. Picking a row reports the outcome through m_delJoinReqSuccess and closes the
 * popup through the one-frame-delayed HideAfter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PopupGuildSearchV2Camera : MonoBehaviour, IPopupCamera
{
	/// <summary>
	/// This is both the page size and the number of pooled rows SearchedListInit creates; SetPage
	/// indexes m_SyncItemList with offsets below this value, so the two uses must stay equal.
	/// </summary>
	const int iFirstInitItemCnt = 20;
	
	#region static
	/// <summary>
	/// Set in Awake and not cleared here; IsExists uses Unity's object comparison, which treats a
	/// destroyed component as null.
	/// </summary>
	public static PopupGuildSearchV2Camera Instance;
	public static bool IsExists { get { return Instance != null; } }
	#endregion
	
	#region previewed
	public Camera m_cam;
	public SpriteRoot m_imgBlack;
	
	public UIPanel m_panel;
	public UIScrollList m_scrollResSearch;
	public SpriteBase m_imgScrollResSearchBG;
	public GameObject	m_scrollBar;
	public PageComponent m_pageComponent;
	public UIButton		m_btnClose;
	public SpriteText		m_TextTitle;
	public SpriteText		m_TextEmpty;
	#endregion
	
	#region public
	public PopupDelegateAction m_delegateHide = delegate{};
	public System.Action<bool> m_delJoinReqSuccess = delegate { } ;
	#endregion

	#region private
	/// <summary>
	/// Rows are created once in SearchedListInit and reused for every page, so its length is fixed
	/// at iFirstInitItemCnt.
	/// </summary>
	List<GuildSearchResultV2Item> m_SyncItemList = new List<GuildSearchResultV2Item>();
	/// <summary>
	/// Stays null until SetList is called, and Show then displays the no-result text.
	/// </summary>
	BCryptList<FishingGuild> m_listGuild = null;
	string m_strInputText;
	int m_curPage = 0;
	int m_MaxPage = 0;
	#endregion

	#region animation
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;
	/// <summary>
	/// Alpha is v * 0.5, so the fully shown backdrop is half transparent. On BeginShow it is
	/// resized with a 1.1 factor and activated, and on EndHide it is deactivated.
	/// </summary>
	private void DelegateAniBlack( float v, TimeAnimation.Ani ani )
	{
		m_imgBlack.Color = new Color( 1.0f, 1.0f, 1.0f, v * 0.5f );
		if( ani == TimeAnimation.Ani.BeginShow )
		{
			UnityUtil.SetFullSizeMore( m_imgBlack, 1.1f );
			m_imgBlack.gameObject.SetActive( true );
		}
		else if( ani == TimeAnimation.Ani.EndHide )
		{
			m_imgBlack.gameObject.SetActive( false );
		}
	}
	#endregion
	
	#region callback
	public Camera GetCamera()
	{
		return m_cam;
	}

	public void OnEscape()
	{
		if( D.L ) Debug.Log( "OnEscape" );
		OnClose();
	}

	private void OnClose()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
		Hide();
	}
	
	#endregion

	#region Mono
	void Awake()
	{
		Instance = this;
		// The animation takes 0.2 s and starts from its hidden state, so Show(true) fades the
		// backdrop in from nothing.
		m_aniBlack = new TimeAnimation( 0.2f, DelegateAniBlack );
		m_aniBlack.HideJust();
	}
	
	void Start()
	{
		m_TextTitle.LocalizedText = "#GuildSearch_Filter_title2";
		UnityUtil.SetChildObjText(transform,"Panel/BG_TAIL/BTN_Yes/TEXT_BtnName", "#ButtonOK");
		
		// Each scroll movement re-applies clipping to every pooled row through DelegateScrollMove.
		m_scrollResSearch.m_delegateMove = DelegateScrollMove;

		m_btnClose.scriptWithMethodToInvoke = this;
		
		// The pool is built with the list hidden, and the page text reads "1 / 1" until SetPage
		// replaces it.
		SearchedListInit();
		ShowReadyPageComponent();
		
		// The page arrow delegates are hooked up only after a 0.1 s delay, and only if the page
		// component did not report a load failure.
		StartCoroutine(WaitInitComponent());
	}
	
	/// <summary>
	/// The list is shuffled in place, so the order differs on each call. m_MaxPage is the
	/// zero-based last page: 45 guilds give (44) / 20 = 2, so pages 0 to 2 appear as "1 / 3". An
	/// empty list gives (-1) / 20 = 0 by truncation.
	/// </summary>
	public void SetList( BCryptList<FishingGuild> list )
	{
		m_listGuild = list;
		m_listGuild.Shuffle();
		m_curPage = 0;
		m_MaxPage = (m_listGuild.Count - 1) / iFirstInitItemCnt;
	}
	
	void Update()
	{
		m_aniBlack.Update();
	}

	void ShowScrollList( bool bActive )
	{
		if( bActive )
		{
			UnityUtil.SetLayerRecursively( m_scrollResSearch.transform, UnityLayer.Show_Input );
		}
		else
		{
			UnityUtil.SetLayerRecursively( m_scrollResSearch.transform, UnityLayer.Hide );
		}
	}
	
	/// <summary>
	/// The bar is hidden first and shown again only when active and the item count exceeds the
	/// visible count.
	/// </summary>
	void ShowScrollListBar(bool bActive, int iCurCount, int iCountToSee)
	{
		UnityUtil.SetLayerRecursively(m_scrollBar.transform, UnityLayer.Hide);
		
		if(bActive && iCurCount > iCountToSee)
		{
			UnityUtil.SetLayerRecursively(m_scrollBar.transform, UnityLayer.Show_Input);
		}
	}

	void ShowReadyPageComponent()
	{
		m_pageComponent.SetPage("1 / 1", true, true);
	}

	/// <summary>
	/// Converts zero-based pages to one-based text; for example, curPage 1 and maxPage 2 give "2 /
	/// 3".
	/// </summary>
	void SetPageComponentText( int curPage, int maxPage )
	{
		int iCur = curPage + 1;
		int iMax = maxPage + 1;
		
		m_pageComponent.SetPage(iCur.ToString() + " / " + iMax.ToString(), true, true);
	}

	IEnumerator WaitInitComponent()
	{
		yield return new WaitForSeconds(0.1f);
		
		if(!m_pageComponent.IsLoadFail())
		{
			m_pageComponent.m_delLeft = ClickBeforePage;
			m_pageComponent.m_delRight = ClickNextPage;
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Returns null when the prefab is missing; otherwise the new object's Awake has already set
	/// Instance.
	/// </summary>
	public static PopupGuildSearchV2Camera Instantiate()
	{
		Object oPrefab = Resources.Load( "UI/PopupPanel/PopupGuildSearchV2Camera" );
		if( null == oPrefab )
		{
			if( D.L ) Debug.LogError( "Resources.Load(PopupGuildSearchV2Camera) -> GetComponent<PopupGuildSearchV2Camera>() fail" );
			return null;
		}
		return (Object.Instantiate( oPrefab ) as GameObject).GetComponent<PopupGuildSearchV2Camera>();
	}
	
	/// <summary>
	/// Input is locked for 0.5 s, and the real work is deferred one frame through ShowAfter.
	/// </summary>
	public void Show()
	{
		PluginManager.LockInputTimer(0.5f);
		StartCoroutine( ShowAfter() );
	}

	IEnumerator ShowAfter()
	{
		yield return null;
		
		if( m_listGuild != null && m_listGuild.Count > 0 )
		{
			m_TextEmpty.Text = string.Empty;
			ShowScrollList(true);
			SetPage(0);
		}
		else
		{
			ShowScrollList(false);
			SetTextSearchResultNone();
		}

		// HideAfter pops this entry again.
		PopupCameraManager.Push( this, GetType().ToString() );
		
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPopUp );
		
		m_aniBlack.Show( true );
		
		// After the 0.3 s opening delay, page 0 is filled a second time, now that the panel has
		// been brought in.
		yield return new WaitForSeconds(0.3f);
		
		if( m_listGuild != null && m_listGuild.Count > 0 )
		{
			SetPage(0);
		}
	}
	
	public void Hide()
	{
		StartCoroutine( HideAfter() );
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so PopupCameraManager.Pop still receives a
	/// live reference after the hide callback and fade-out start.
	/// </summary>
	IEnumerator HideAfter()
	{
		yield return null;
		
		m_panel.Dismiss();
		
		if( m_delegateHide != null ) m_delegateHide();
		
		m_aniBlack.Show( false );

		Destroy( gameObject );
		
		PopupCameraManager.Pop( this );
	}
	#endregion

	#region scroll UI method
	void SetTextSearchResultNone()
	{
		ShowScrollList(false);
		
		m_TextEmpty.LocalizedText = "#GuildSearchV2_noResult";
		m_TextEmpty.SetColor(GuildInfo.GUILD_COLOR_UITEXT_RED);
	}
	
	/// <summary>
	/// Fills rows for the half-open range [first, end) and needs m_listGuild to be set. For
	/// example, 45 guilds on page 2 give first 40 and end 60, clamped to 45, so 5 rows. With fewer
	/// than 5 rows, the list sits at x 0 with the slider and background hidden; otherwise it sits
	/// at x -1 with both shown. The scroll position is then reset to the top.
	/// </summary>
	void SetPage( int iPage )
	{
		int first = iPage * iFirstInitItemCnt;
		int end = (iPage + 1) * iFirstInitItemCnt;
		if(end > m_listGuild.Count)
		{
			end = m_listGuild.Count;
		}
		
		if( D.L ) Debug.Log( "end:" + end + ", start:" + first + ", -:" + (end - first) );
		
		m_scrollResSearch.TempHideItems(end - first);

		bool bOneItem = (end - first) < 5 ? true : false;
		if( bOneItem )
		{
			TransformUtil.LocalPositionX(m_scrollResSearch.transform, 0.0f);
			m_scrollResSearch.slider.gameObject.SetActive( false );
			m_imgScrollResSearchBG.gameObject.SetActive( false );
		}
		else
		{
			TransformUtil.LocalPositionX(m_scrollResSearch.transform, -1f);
			m_scrollResSearch.slider.gameObject.SetActive( true );
			m_imgScrollResSearchBG.gameObject.SetActive( true );
		}
		
		for(int i = first ; i < end; ++i)
		{
			int idx = i - first;
			m_SyncItemList[idx].Init(m_listGuild[i], OnSelectScrollItem, bOneItem);
			m_SyncItemList[idx].SetClippingArea(m_scrollResSearch);
			m_SyncItemList[idx].RefreshUI();
		}
		
		m_scrollResSearch.ScrollPosition = 0.0f;

		SetPageComponentText(iPage, m_MaxPage);
	}
	
	/// <summary>
	/// The row prefab is loaded once and instantiated iFirstInitItemCnt times through the scroll
	/// list. The list starts in the default slider layout and stays hidden until Show.
	/// </summary>
	void SearchedListInit()
	{
		GameObject obj = Resources.Load("UI/GuildPanel/GuildSearchResultV2Item") as GameObject;
		
		IUIListObject item = null;
		GuildSearchResultV2Item gItem = null;
		
		TransformUtil.LocalPositionX(m_scrollResSearch.transform, -1f);
		m_scrollResSearch.slider.gameObject.SetActive( true );
		m_imgScrollResSearchBG.gameObject.SetActive( true );
		
		for(int i = 0 ; i < iFirstInitItemCnt; ++i)
		{
			item = m_scrollResSearch.CreateItem(obj);
			gItem = item.gameObject.GetComponent<GuildSearchResultV2Item>();
			
			m_SyncItemList.Add( gItem );
		}
		
		ShowScrollList(false);
	}
	#endregion

	#region Page
	/// <summary>
	/// Does nothing on the last page; the sound plays only when the page actually changes.
	/// </summary>
	void ClickNextPage()
	{
		if( D.L ) Debug.Log( "ClickNextPage" );
		
		if(m_curPage >= m_MaxPage)
		{
			return;
		}

		m_curPage++;
		SetPage(m_curPage);
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
	}
	
	void ClickBeforePage()
	{
		if(m_curPage <= 0)
		{
			return;
		}

		m_curPage--;
		SetPage(m_curPage);
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
	}
	#endregion
	
	#region scroll move
	/// <summary>
	/// Rows need their clipping refreshed on every move so they stay cut to the scroll area.
	/// </summary>
	void DelegateScrollMove()
	{
		foreach(GuildSearchResultV2Item item in m_SyncItemList)
		{
			item.UpdateClipping();
		}
	}
	#endregion

	#region On Select
	/// <summary>
	/// A null guild is ignored. An already-invited guild shows a message, reports false and closes
	/// without sending a request. Otherwise input is locked and loading is shown, and the response
	/// callback undoes both before checking the result. On a failure, return code -9 also reports
	/// false and closes, while other failures leave the popup open. On success, m_iJoinFree == 1
	/// selects the message and is the value passed to m_delJoinReqSuccess.
	/// </summary>
	void OnSelectScrollItem( FishingGuild guildData )
	{
		if(guildData == null)
		{
			return;
		}
		
		if(GuildInfo.IsInviteGuild(guildData.m_nGuildUID))
		{
			ShowPopupCamera("#ErrorGuild_AlreadyInvited");
			
			if( m_delJoinReqSuccess != null ) m_delJoinReqSuccess( false );
			OnClose();
			return;
		}
		
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();
	
		FishingReqGuildJoinReq req = new FishingReqGuildJoinReq();
	
		req.m_nGuildUID = guildData.m_nGuildUID;
		req.m_bIsInvite = false;
	
		PhpManager.Instance.SendRequest(req, delegate( FishingResGuildJoinReq res )
		{
			UIManager.SafeUnlockInput();
			PluginManager.Instance.HideLoading();

			if(res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg( res );
				if(res.m_iReturnCode == -9)
				{
					if( m_delJoinReqSuccess != null ) m_delJoinReqSuccess( false );
					OnClose();
				}
				
				return;
			}
			
			GuildInfo.SetGuildNewEventData( GuildInfo.eGUILD_NEW_TYPE.USER_REQ_JOIN );
			
			bool is_join_free = GuildInfo.Data.m_iJoinFree == 1;
			
			if( is_join_free )
			{
				ShowPopupCamera( "#GUILD_REQ_JOIN_SUCCESS", delegate( PopupCamera popup )
				{ 
					GuildInfo.ShowGuildPopup( null, delegate() { }, GuildInfo.eGUILD_SHOW_POPUP.NONE );
				});
			}
			else
			{
				ShowPopupCamera( "#GUILD_REQ_JOIN_AFTER_DESC" );
			}

			if( m_delJoinReqSuccess != null ) m_delJoinReqSuccess( is_join_free );
			OnClose();
		});
	}
	#endregion
	
	#region support method
	/// <summary>
	/// Builds a notice popup with only a Done button, since the No button is hidden. Its command
	/// simply hides it, and a missing hide callback is replaced with an empty one.
	/// </summary>
	void ShowPopupCamera( string strMsg, PopupCamera.DelegateHide delegateHide = null )
	{
		PluginManager.LockInputTimer(0.5f);
		
		PopupCamera popup = PopupCamera.Instantiate();
		if (delegateHide != null) popup.m_delegateHide = delegateHide;
		else popup.m_delegateHide = delegate( PopupCamera a ) { };

		popup.m_delegateCommand = delegate( PopupCamera popup2, bool yes )
		{
			popup2.Hide();
		};
		
		popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
		popup.m_buttonYes.LocalizedText = "#Error_Done";
		
		popup.m_textContents.LocalizedText = strMsg;

		UnityUtil.SetLayerRecursively( popup.m_buttonNo, UnityLayer.Hide );
		
		popup.Show();
	}
	#endregion
}
