/*
 * Lists guild members in a scroll list, one row per member. Rows that scroll out of view are
 * hidden, and visible rows are asked to load images once scrolling stops. SetGuildMemberList
 * rebuilds the rows, hidden by layer, and copies the members. SyncScrollWithData then fills each
 * row, attaches the click delegate, registers DelegateListMove as the list's move callback and
 * shows the list. DelegateListMove collects the in-view rows into m_showitems, and Update drains
 * that set with RequestImage whenever the list is active and not scrolling.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildMemberPanel : MonoBehaviour
{
    const int iStartPageIndex = 0;
    /// <summary>
    /// More than 4 members turns the scroll bar on; otherwise the list is moved back to x = 0.
    /// </summary>
    const int iCanViewItemCnt = 4;

    public PopupGuildMemberItem.ClickDelegateWithData m_delFuncWithData;

    public UIScrollList m_scrollResMember = null;
    public GameObject m_scrollListBar = null;
    public PageComponent m_pageComponent = null;
    public GameObject m_ItemObj = null;

    public SpriteText m_descText = null;

    int m_curPage;
    int m_MaxPage;

    private bool m_bObjectLoad = false;

    private List<FishingGuildMember> m_tempGuildMemberList = new List<FishingGuildMember>();
    private Dictionary<int, List<FishingGuildMember>> m_cachedGuildMemberList = new Dictionary<int, List<FishingGuildMember>>();

    private List<PopupGuildMemberItem> m_SyncItemList = new List<PopupGuildMemberItem>();

    private int iMaxAddMember = 50;
    private List<PopupGuildMemberItem> m_showitems = new List<PopupGuildMemberItem>();

    public bool IsInited { get { return m_bObjectLoad; } }

    void Start()
    {
    }

    void Update()
    {
        if (GameObjectUtil.IsActiveSelf(m_scrollResMember.gameObject) == true)
        {
            if (m_scrollResMember.IsScrolling == false)
            {
                foreach (PopupGuildMemberItem item in m_showitems)
                {
                    item.RequestImage();
                }

                // Cleared after each request pass, so images are requested once per move event
                // rather than every frame.
                m_showitems.Clear();
            }
        }
    }

    public void InitUI()
    {
    }

    public void SetGuildMemberList(List<FishingGuildMember> memberList, PopupGuildMemberItem.ClickDelegateWithData func)
    {
        int CreateUserCount = memberList != null ? memberList.Count : 0;
        // Rows are rebuilt before the null check, so a null list leaves an empty, hidden list and
        // an empty member copy.
        SearchedListInit(CreateUserCount);

        m_delFuncWithData = func;

        m_tempGuildMemberList.Clear();

        if (memberList == null)
        {
            if (D.L)
                Debug.LogError("memberList null");
            return;
        }

        foreach (FishingGuildMember member in memberList)
        {
            m_tempGuildMemberList.Add(member);
        }

        SyncScrollWithData();
    }

    private void SearchedListInit(int memberCount)
    {
        m_SyncItemList.Clear();
        m_scrollResMember.ClearList(true);

        GameObject tempGo = m_ItemObj;
        IUIListObject item = null;
        PopupGuildMemberItem Itemdata = null;
        for (int i = 0; i < memberCount; i++)
        {
            item = m_scrollResMember.CreateItem(tempGo);
            Itemdata = item.gameObject.GetComponent<PopupGuildMemberItem>();
            m_SyncItemList.Add(Itemdata);
        }

        if (m_scrollListBar != null)
        {
            m_scrollListBar.SetActive(false);
        }

        // The list stays on the Hide layer until SyncScrollWithData moves it to Show_Input.
        ShowScrollList(false);
    }

    void ShowScrollList(bool bActive)
    {
        if (bActive == true)
        {
            UnityUtil.SetLayerRecursively(m_scrollResMember.transform, UnityLayer.Show_Input);
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_scrollResMember.transform, UnityLayer.Hide);
        }
    }

    private void SyncScrollWithData()
    {
		m_scrollResMember.m_delegateMove = DelegateListMove;
        // Row count equals member count because both come from the same list, so indexing
        // m_SyncItemList by prod stays in range.
        for (int prod = 0; prod < m_tempGuildMemberList.Count; prod++)
        {
            m_SyncItemList[prod].SetData(m_tempGuildMemberList[prod]);
            if (m_delFuncWithData != null)
            {
                m_SyncItemList[prod].SetDelegateWithData(m_delFuncWithData);
            }
            m_SyncItemList[prod].RefreshUI();
        }

        if (m_tempGuildMemberList.Count > iCanViewItemCnt)
        {
            m_scrollListBar.SetActive(true);
        }
        else
        {
            Vector3 vec = m_scrollResMember.transform.localPosition;
            vec.x = 0;
            m_scrollResMember.transform.localPosition = vec;
        }

        m_scrollResMember.ScrollPosition = 0;
        m_scrollResMember.UpdateCamera();
        ShowScrollList(true);
    }

	private void DelegateListMove()
	{		
		// Extra world-space margin beyond the viewable area, so rows just past an edge still count
		// as in view.
		float fImageOutMargin = 10.52289f;
		float fscrHalfHei = m_scrollResMember.viewableArea.y / 2;
		// Bounds are the list's centre y plus or minus half the viewable height plus the margin; a
		// centre of 0 and a height of 100 give -60.52289 to 60.52289.
		float fall_Top = m_scrollResMember.transform.position.y + fscrHalfHei + fImageOutMargin;
		float fall_bottom = m_scrollResMember.transform.position.y - fscrHalfHei - fImageOutMargin;

        m_showitems.Clear();

		// Becomes true at the first row whose old y is the -9999 sentinel and stays true for the
		// rest of the loop, so that row and all later rows get their active state set.
		bool bInit = false;
		foreach(PopupGuildMemberItem item in m_SyncItemList)
		{
			float fcur_y = item.m_tm.position.y;
			float fold_y = item.m_fOldY;

			if (fold_y == -9999)
				bInit = true;

			item.m_fOldY = fcur_y;

			// 스크롤 영역으로 들어왔나?
			bool bcur_isOutOfViewArea = (fcur_y > fall_Top || fcur_y < fall_bottom) ? true : false;
			bool bold_isOutOfViewArea = (fold_y > fall_Top || fold_y < fall_bottom);
			// Otherwise a row is only activated or deactivated when it crosses a bound.
			if (bcur_isOutOfViewArea != bold_isOutOfViewArea || bInit == true)
			{
				if (bcur_isOutOfViewArea)
					item.gameObject.SetActive(false);
				else
					item.gameObject.SetActive(true);
			}

			// 프로필 요청
			if (bcur_isOutOfViewArea == false)
			{
				// Every in-view row is queued, not only newly visible ones.
				m_showitems.Add(item);
			}
		}
	}

    public void SetTopTextLine(string text)
    {
        m_descText.LocalizedText = text;
    }
}
