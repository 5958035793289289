/*
 * Searches for users and shows the results twenty per page. Awake fills the language and level
 * combo boxes and issues an empty-name search. The edit box commit and each combo selection issue
 * a new search with the current name, language and level. A successful response replaces the
 * result list and resets to page 0. Rows come from a pool of PopupGuildMasterItem objects that
 * only grows and is reused across pages. Removing a user from the detail popup trims the list and
 * redraws it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserSearchPanel : MonoBehaviour
{
	private const int ITEMS_PER_PAGE = 20;

	public bool IsDoneFirstLoad{ get{ return m_bIsDoneFirstLoad; } }
	public bool IsFailedReqSearch{ get{ return m_bFailedReqSearch; } }
	
	public ComboBoxHelper m_comboBoxLanguage;
	public ComboBoxHelper m_comboBoxLevel;
	public UIEditBox m_editBox_searchName;
	public SpriteText m_textLanguage;
	public SpriteText m_textLevel;
	public SpriteText m_textSearchField;
	public UIScrollList m_scrollList;
	public GameObject m_scrollBar;
	public SpriteText m_textScroll;
	public PageComponent m_pageComponent;

	private int m_iLevel;
	/// <summary>
	/// Holds the language option index, with -1 meaning all languages.
	/// </summary>
	private int m_iLanguage = -1;
	private string m_strSearchName;
	private int m_curPage;
	private int m_maxPage;
	private BCryptList<FishingHubUser> m_listResult;
	private List<PopupGuildMasterItem> m_listItem;

	private bool m_bIsDoneFirstLoad = false;
	private bool m_bFailedReqSearch = false;

	private void Awake()
	{
		m_bIsDoneFirstLoad = false;
		
		m_textSearchField.LocalizedText = "#UserSearch_UserName";
		m_editBox_searchName.SetCommitDelegate( DelegateEditBoxCommit );
		m_textLanguage.LocalizedText = "#USE_LANGUAGE";
		m_textLanguage.SetCharacterSize(5.0f);
		m_textLanguage.ResizeByLineCount(2);
		// Fifteen entries: index 0 is "all", and index n shows language option n. OnSelectLanguage
		// subtracts 1, so combo index 0 sends -1, and the preset selection adds 1 to the current
		// language.
		for (int i = -1; i < 14; ++i)
		{
			if (i == -1)
				m_comboBoxLanguage.CreateItemWithDynamicText(Localization.Get("#S7_Tab_All"), 96, true, OnSelectLanguage);
			else
				m_comboBoxLanguage.CreateItemWithDynamicText(Localization.Get("#OptionLanguage" + (i+1).ToString()), 96, true, OnSelectLanguage);
		}
		m_comboBoxLanguage.SetCurSelectedText((int)OptionInfo.eLanguage+1);
		m_iLanguage = (int)OptionInfo.eLanguage;

		string[] strLevelArr = {"#S7_Tab_All", "31", "50", "72", "97", "125"};

		m_textLevel.LocalizedText = "#UserSearch_Level";
		m_textLevel.SetCharacterSize(5.0f);
		m_textLevel.ResizeByLineCount(2);
		// The combo index, not the threshold text, becomes m_iLevel; index 0 is "all".
		for (int i = 0; i < strLevelArr.Length; ++i)
		{
			if (i == 0)
				m_comboBoxLevel.CreateItem(Localization.Get(strLevelArr[i]), OnSelectLevel);
			else
				m_comboBoxLevel.CreateItem(Localization.Get("#GuildFilter_OrMore", strLevelArr[i]), OnSelectLevel);
		}

		m_textScroll.LocalizedText = "#UserSearch_None";
		m_listItem = new List<PopupGuildMasterItem>();

		RequestSearchUser(string.Empty);
	}

	private void Start()
	{
		if (m_pageComponent.IsLoadFail() == false)
		{
			m_pageComponent.m_delLeft = ClickBeforePage;
			m_pageComponent.m_delRight = ClickNextPage;
		}
	}

	public void OnSelectLanguage(int index)
	{
		if (D.L) Debug.Log(index);
		m_iLanguage = index - 1;
		RequestSearchUser(m_strSearchName);
	}
	public void OnSelectLevel(int index)
	{
		m_iLevel = index;
		RequestSearchUser(m_strSearchName);
	}

	private void DelegateEditBoxCommit()
	{
		m_textSearchField.LocalizedText = string.Empty;

		m_editBox_searchName.Trim();
		m_strSearchName = m_editBox_searchName.GetFilteredText();
		RequestSearchUser(m_strSearchName);
	}

	private void RequestSearchUser(string strUserName)
	{
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();

		FishingReqSearchUser req = new FishingReqSearchUser();
		req.m_strSearchID = strUserName;
		req.m_iLangCode = m_iLanguage;
		req.m_iLevel = m_iLevel;
		// The guild league is sent only while GetLastSearchLeague returns 0; otherwise the league
		// sent is 0.
		if( GuildInfo.Battle.GetLastSearchLeague() == 0 ) {
			req.m_iLeague = GuildInfo.Data.m_iLeague;
		} else {
			req.m_iLeague = 0;
		}
		
		PhpManager.Instance.SendRequest(req, (FishingResSearchUser res) => {
			// Input and the loading indicator are released before the failure check, so both the
			// failure and the success path unlock them.
			UIManager.SafeUnlockInput();
			PluginManager.Instance.HideLoading();

			if (res.IsReturnFail)
			{
				m_bFailedReqSearch = true;
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}

			m_listResult = res.m_listUser;

			m_curPage = 0;
			RefreshResultUI();

			// Integer division gives the last zero-based page. 45 results give 44/20 = 2, meaning
			// pages 0 to 2. 0 results give -1/20 = 0, because C# truncates toward zero.
			m_maxPage = (m_listResult.Count - 1) / ITEMS_PER_PAGE;

			SetPageComponentText(m_curPage, m_maxPage);
			m_bIsDoneFirstLoad = true;
		});
	}

	private void RefreshResultUI()
	{
		InstantiateItems();
		AssignData();

		m_scrollList.ScrollPosition = 0f;
		m_scrollList.UpdateCamera();
	}

	private void InstantiateItems()
	{
		// With no results no rows are created, and AssignData then shows the "none" text.
		if (m_listResult == null || m_listResult.Count <= 0)
			return;

		int iCount = m_listResult.Count;
		if (iCount > ITEMS_PER_PAGE)
			iCount = ITEMS_PER_PAGE;
			
		// The pool holds at most ITEMS_PER_PAGE rows and is never shrunk, so a later, smaller
		// result set reuses existing rows.
		if (m_listItem.Count >= iCount)
			return;

		GameObject goItemOrigin = Resources.Load("UI/PopupPanel/PopupGuildMasterItem") as GameObject;
		if (goItemOrigin == null)
		{
			if (D.L)  Debug.LogError("PopupGuildMasterItem load failed.");
			return;
		}

		for (int i = m_listItem.Count; i < iCount; ++i)
		{
			IUIListObject item = m_scrollList.CreateItem(goItemOrigin);
			PopupGuildMasterItem scriptItem = item.gameObject.GetComponent<PopupGuildMasterItem>();
			if (scriptItem == null)
			{
				if (D.L)  Debug.LogError("GetComponent<PopupGuildMasterItem>() failed.");
				continue;
			}

			m_listItem.Add(scriptItem);
			scriptItem.m_delDetailInfo = DelegateDetailInfo;
		}
	}

	private void AssignData()
	{
		if (m_listResult.Count <= 0)
		{
			m_scrollList.gameObject.SetActive(false);
			m_textScroll.gameObject.SetActive(true);
			return;
		}

		m_scrollList.gameObject.SetActive(true);
		m_textScroll.gameObject.SetActive(false);

		// Page rows map onto pool slots by i % 20. With 45 results, page 2 covers entries 40 to 44
		// in slots 0 to 4, and TempHideItems receives 5.
		int iStart = m_curPage * ITEMS_PER_PAGE;
		int iEnd = (m_curPage + 1) * ITEMS_PER_PAGE;
		if (iEnd > m_listResult.Count)
			iEnd = m_listResult.Count;

		m_scrollList.TempHideItems((iEnd - iStart));

		for (int i = iStart; i < iEnd; ++i)
		{
			int iIndex = i % ITEMS_PER_PAGE;
			m_listItem[iIndex].Init(m_listResult[i]);
		}
	}

	private void ClickNextPage()
	{
		// m_maxPage is set only by a search response or a removal, and this guard keeps m_curPage
		// within 0..m_maxPage.
		if (m_curPage >= m_maxPage)
			return;

		m_curPage++;

		RefreshResultUI();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		SetPageComponentText(m_curPage, m_maxPage);
	}

	private void ClickBeforePage()
	{
		if (m_curPage <= 0)
			return;
	
		m_curPage--;

		RefreshResultUI();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		SetPageComponentText(m_curPage, m_maxPage);
	}

	private void SetPageComponentText(int curPage, int maxPage)
	{
		// Pages are shown one-based, so page 0 of max 2 reads "1 / 3".
		int iText1 = curPage + 1;
		int iText2 = maxPage + 1;
		m_pageComponent.SetPage(iText1.ToString() + " / " + iText2.ToString(), true, true);
	}

	private void DelegateDetailInfo(FishingHubUser data)
	{
		if (data == null)
			return;

		PopupUserInfoCamera cam = PopupUserInfoCamera.Instantiate();
		cam.Init(PopupUserInfoCamera.UIType.GuildInvite, null);
		cam.m_delDeleteInviteList = (string strHubID) => {
			foreach (FishingHubUser searched in m_listResult)
			{
				// Breaking right after Remove stops the foreach from continuing over the modified
				// list, which would throw.
				if (searched.m_strHubID.Equals(strHubID))
				{
					m_listResult.Remove(searched);
					m_maxPage = (m_listResult.Count - 1) / ITEMS_PER_PAGE;
					// If the removal emptied the current page, the view jumps back to page 0, not
					// to the new last page.
					if (m_curPage > m_maxPage)
						m_curPage = 0;
					
					RefreshResultUI();
					SetPageComponentText(m_curPage, m_maxPage);
					break;
				}
			}
		};
		cam.Show(data.m_strHubID, data.m_nHubUID);
	}
}
