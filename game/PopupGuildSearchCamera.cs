/*
 * Shows guild search results in pages of 20, reusing a fixed pool of 20 GuildSearchResultItem rows
 * that Start creates once, and sends a join request when a row is chosen. SetList stores and
 * shuffles the guilds and works out the last page index. Show waits a frame, then fills page 0 or
 * shows a no-result text, pushes the popup and fades in the backdrop, and refreshes page 0 again
 * after 0.3 seconds. Page buttons are wired in WaitInitComponent, and SetPage rebinds the pool
 * rows to the chosen slice. A successful request, or return code -9, calls m_delJoinReqSuccess and
 * closes the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupGuildSearchCamera : MonoBehaviour, IPopupCamera
{
	/// <summary>
	/// Page size and pool size at once. SetPage indexes the pool by offset within the page, so a
	/// page can hold no more rows than this.
	/// </summary>
	const int iFirstInitItemCnt = 20;

	/// <summary>
	/// Assigned in Awake and read through IsExists.
	/// </summary>
	public static PopupGuildSearchCamera Instance;
	public Camera m_cam;


	[SerializeField] public SpriteRoot m_imgBlack;
	[SerializeField] public UIPanel m_panel;
	[SerializeField] public UIScrollList m_scrollResSearch;
	[SerializeField] public GameObject m_scrollBar;
	[SerializeField] public PageComponent m_pageComponent;
	[SerializeField] public UIButton m_btnClose;
	[SerializeField] public SpriteText m_TextTitle;
	[SerializeField] public SpriteText m_TextEmpty;

	/// <summary>
	/// Defaults to an empty delegate; HideAfter calls it after Dismiss.
	/// </summary>
	public PopupDelegateAction m_delegateHide = delegate() { };
	/// <summary>
	/// Called on a successful join request, on the already-invited path and on return code -9.
	/// </summary>
	public PopupDelegateAction m_delJoinReqSuccess = delegate() { };



	/// <summary>
	/// Guilds to page through; SetList sets it, and SetPage needs it non-null.
	/// </summary>
	BCryptList<FishingGuild>	m_listGuild;
	string m_strInputText;
	int m_curPage;
	int m_MaxPage;

	List<GuildSearchResultItem> m_SyncItemList = new List<GuildSearchResultItem>();

	TimeAnimation m_aniBlack = TimeAnimation.Empty;
	public static bool IsExists { get { return (Instance != null); } }

	public UnityEngine.Camera GetCamera()
	{
		return m_cam;
	}

	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, v * 0.5f);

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

	public void OnEscape()
	{
		if (D.L) { Debug.Log("OnEscape"); }
		OnClose();
	}

	void OnClose()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		Hide();
	}

	void Awake()
	{
		Instance = this;
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
	}

	void Start()
	{
		m_TextTitle.LocalizedText = "#GuildSearch_Filter_title2";
		UnityUtil.SetChildObjText(transform, "Panel/BG_TAIL/BTN_Yes/TEXT_BtnName", "#ButtonOK", true, true);
		m_scrollResSearch.m_delegateMove = DelegateScrollMove; 
		m_btnClose.scriptWithMethodToInvoke = this;
		SearchedListInit();
		ShowReadyPageComponent();
		StartCoroutine(WaitInitComponent());
	}

	public void SetList(BCryptList<FishingGuild> list)
	{
		m_listGuild = list;		
		// Shuffling gives a new order on each SetList, and the page resets to the first one.
		m_listGuild.Shuffle();
		m_curPage = 0;
		// Zero-based last page: 45 guilds give 44 / 20 = 2, which is three pages, and 20 guilds
		// give 0.
		m_MaxPage = ((m_listGuild.Count - 1) / iFirstInitItemCnt);
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	void ShowScrollList(bool bActive)
	{
		if (bActive)
		{
			UnityUtil.SetLayerRecursively(m_scrollResSearch.transform, UnityLayer.Show_Input);
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_scrollResSearch.transform, UnityLayer.Hide);
		}
	}

	void ShowScrollListBar(bool bActive, int iCurCount, int iCountToSee)
	{
		// Starts hidden and is shown only when active and there are more items than fit.
		UnityUtil.SetLayerRecursively(m_scrollBar.transform, UnityLayer.Hide);

		// 보여줘야하는 스크롤 바면 보여주고
		if (bActive && iCurCount > iCountToSee)
		{
			UnityUtil.SetLayerRecursively(m_scrollBar.transform, UnityLayer.Show_Input);
		}
	}

	void ShowReadyPageComponent()
	{
		// Placeholder shown until SetPage writes the real page numbers.
		m_pageComponent.SetPage("1 / 1", true, true);
	}

	void SetPageComponentText(int curPage, int maxPage)
	{
		// Turns zero-based pages into one-based text: page 0 of max 2 reads "1 / 3".
		int iCurPage = curPage + 1;
		int iMaxPage = maxPage + 1;
		m_pageComponent.SetPage(iCurPage.ToString() + " / " + iMaxPage.ToString(), true, true);
	}

	IEnumerator WaitInitComponent()
	{
		yield return new WaitForSeconds(0.1f);

		// Page buttons are wired only if the page component loaded, 0.1 seconds after Start.
		if (!m_pageComponent.IsLoadFail())
		{
			m_pageComponent.m_delLeft = ClickBeforePage;
			m_pageComponent.m_delRight = ClickNextPage;
		}

		yield return null;
	}

	//============================================================

	public static PopupGuildSearchCamera Instantiate()
	{
		// Unlike Instance, this creates a new popup on every call.
		Object prefab = Resources.Load("UI/PopupPanel/PopupGuildSearchCamera");
		if (null == prefab)
		{
			if (D.L) { Debug.LogError("Resources.Load(PopupGuildSearchCamera) -> GetComponent<PopupGuildSearchCamera>() fail"); }
			return null;
		}

		GameObject obj = Instantiate(prefab) as GameObject;
		return obj.GetComponent<PopupGuildSearchCamera>();
	}

	public void Show()
	{
		// Blocks input for half a second while the popup opens.
		PluginManager.LockInputTimer(0.5f);
		StartCoroutine(ShowAfter());
	}
	IEnumerator ShowAfter()
	{
		yield return null;

		if (m_listGuild != null && m_listGuild.Count > 0)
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

		PopupCameraManager.Push(this, GetType().ToString());
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

		m_aniBlack.Show(true);

		yield return new WaitForSeconds(0.3f);

		// Page 0 is bound a second time after the 0.3 second wait.
		if (m_listGuild != null && m_listGuild.Count > 0)
		{
			SetPage(0);
		}
	}

	public void Hide()
	{
		StartCoroutine(HideAfter());
	}
	IEnumerator HideAfter()
	{
		yield return null;
		m_panel.Dismiss();

		if (m_delegateHide != null)
			m_delegateHide();

		m_aniBlack.Show(false);

		Destroy(gameObject);
		PopupCameraManager.Pop(this);
	}

	void SetTextSearchResultNone()
	{
		ShowScrollList(false);
		m_TextEmpty.LocalizedText = "#GuildSearchV2_noResult";
		m_TextEmpty.SetColor(GuildInfo.GUILD_COLOR_UITEXT_RED);
	}
	void SetPage(int iPage)
	{
		// Example: page 2 of 45 guilds gives start 40 and an end of 60, cut to 45, so five rows
		// are used and pool rows 0 to 4 are bound to guilds 40 to 44.
		int iStartIndex = (iPage * iFirstInitItemCnt);
		int iEndIndex = ((iPage + 1) * iFirstInitItemCnt);
		if(iEndIndex > m_listGuild.Count) iEndIndex = m_listGuild.Count;
		if (D.L) { Debug.Log("end:" + iEndIndex + ", start:" + iStartIndex + ", -:" + (iEndIndex - iStartIndex)); }

		m_scrollResSearch.TempHideItems(iEndIndex - iStartIndex);
		for (int i = iStartIndex; i < iEndIndex; ++i)
		{
			int iIndex = (i - iStartIndex);
			// Relies on the pool that SearchedListInit filled in Start.
			m_SyncItemList[iIndex].Init(m_listGuild[i], OnSelectScrollItem);
			m_SyncItemList[iIndex].SetClippingArea(m_scrollResSearch);
			m_SyncItemList[iIndex].RefreshUI();
		}
		m_scrollResSearch.ScrollPosition = 0.0f;
		SetPageComponentText(iPage, m_MaxPage);
	}

	void SearchedListInit()
	{
		GameObject objScroll = Resources.Load("UI/GuildPanel/GuildSearchResultItem") as GameObject;

		//스크롤
		IUIListObject iData = null;
		GuildSearchResultItem script = null;
		// Creates the whole pool up front; pages only rebind these rows.
		for (int i = 0; i < iFirstInitItemCnt; ++i)
		{
			iData = m_scrollResSearch.CreateItem(objScroll);
			script = iData.gameObject.GetComponent<GuildSearchResultItem>();
			m_SyncItemList.Add(script);
		}
		ShowScrollList(false);
	}


	void ClickNextPage()
	{
		if (D.L) { Debug.Log("ClickNextPage"); }

		// Stops at the last page, with no wraparound.
		if (m_curPage >= m_MaxPage)
			return;

		m_curPage++;
		SetPage(m_curPage);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
	}

	void ClickBeforePage()
	{
		if (m_curPage <= 0)
			return;

		m_curPage--;
		SetPage(m_curPage);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
	}

	void DelegateScrollMove()
	{
		// Keeps each row's clipping in step with the scroll position.
		foreach(var item in m_SyncItemList)
		{
			item.UpdateClipping();
		}
	}

	void OnSelectScrollItem(FishingGuild guildData)
	{
		if (guildData == null)
			return;

		// An already-invited guild gets a notice and closes the popup without sending a request.
		if (GuildInfo.IsInviteGuild(guildData.m_nGuildUID))
		{
			ShowPopupCamera("#ErrorGuild_AlreadyInvited");

			if (m_delJoinReqSuccess != null)
				m_delJoinReqSuccess();

			OnClose();

			return;
		}

		// Input lock and loading indicator stay on until the response, and the callback removes
		// both first.
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();

		FishingReqGuildJoinReq req = new FishingReqGuildJoinReq();
		req.m_nGuildUID = guildData.m_nGuildUID;
		req.m_bIsInvite = false;
		PhpManager.Instance.SendRequest(req, delegate(FishingResGuildJoinReq res)
		{
			UIManager.SafeUnlockInput();
			PluginManager.Instance.HideLoading();

			if(res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);

				// After the error message, this code still notifies and closes, the same as on
				// success.
				if(res.m_iReturnCode == -9)
				{
					if (m_delJoinReqSuccess != null)
						m_delJoinReqSuccess();

					OnClose();
				}

				return;
			}

			// Marks a new join-request event before the notice is shown.
			GuildInfo.SetGuildNewEventData(GuildInfo.eGUILD_NEW_TYPE.USER_REQ_JOIN);
			ShowPopupCamera("#GUILD_REQ_JOIN_AFTER_DESC");

			if (m_delJoinReqSuccess != null)
				m_delJoinReqSuccess();

			OnClose();
		});
	}

	/// <summary>
	/// Shows a one-button notice: the No button is hidden, and Yes hides the popup.
	/// </summary>
	void ShowPopupCamera(string strMsg)
	{
		PluginManager.LockInputTimer(0.5f);

		PopupCamera popup = PopupCamera.Instantiate();
		
		popup.m_delegateHide = delegate(PopupCamera popup2)
		{
		};
		popup.m_delegateCommand = delegate(PopupCamera popup2, bool yes)
		{
			popup2.Hide();
		};
		popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
		popup.m_buttonYes.LocalizedText = "#Error_Done";
		popup.m_textContents.LocalizedText = strMsg;

		UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Hide);

		popup.Show();
	}
}
