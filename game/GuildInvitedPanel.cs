/*
 * Shows the guild's pending invitations from GuildInfo.ListInvitedUser in pages of 20 rows inside
 * a scroll list, or a "none" text when that list is empty. Start wires the page component's left
 * and right delegates to the page handlers, and every page change goes through RefreshResultUI.
 * RefreshResultUI first creates any missing row objects, never more than one page's worth, and
 * then fills them from the current page's slice, so rows are reused across pages. Tapping a row
 * opens a user-info popup. Its cancel callback finds the invited user by hub UID, sends a cancel
 * request while input is locked, and redraws the list on success.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildInvitedPanel : MonoBehaviour
{
    /// <summary>
    /// Page size; it also caps how many row objects are ever created, because rows are addressed by
    /// their position within a page.
    /// </summary>
    const int ITEMS_PER_PAGE = 20;

    public UIScrollList m_scrollList;
    public SpriteText m_textScroll;

    public PageComponent m_pageComponent;

    private int m_curPage;
    private int m_maxPage;

    private List<PopupGuildMasterItem> m_listItem;

    private void Awake()
    {
        m_textScroll.LocalizedText = "#Guild_InvitedList_None";

        m_listItem = new List<PopupGuildMasterItem>();

        m_curPage = 0;
        // Zero-based index of the last page, by integer division: 45 invites gives (45-1)/20 = 2,
        // which is three pages, and 0 invites gives -1/20 = 0.
        m_maxPage = (GuildInfo.ListInvitedUser.Count - 1) / ITEMS_PER_PAGE;
    }

    private void Start()
    {
        m_maxPage = (GuildInfo.ListInvitedUser.Count - 1) / ITEMS_PER_PAGE;
        // The delegates and the page label are set only when the page component loaded; the list
        // is refreshed either way.
        if (m_pageComponent.IsLoadFail() == false)
        {
            m_pageComponent.m_delLeft = ClickBeforePage;
            m_pageComponent.m_delRight = ClickNextPage;
            SetPageComponentText(m_curPage, m_maxPage);
        }

        RefreshResultUI();
    }

    private void RefreshResultUI()
    {
        InstantiateItems();
        AssignData();

        // Every refill scrolls back to the top.
        m_scrollList.ScrollPosition = 0.0f;
    }

    private void InstantiateItems()
    {
        if (GuildInfo.ListInvitedUser == null || GuildInfo.ListInvitedUser.Count <= 0)
            return;

        int nCreateItemCount = GuildInfo.ListInvitedUser.Count;
        if (nCreateItemCount > ITEMS_PER_PAGE)
            nCreateItemCount = ITEMS_PER_PAGE;

        // Existing rows are kept and only the shortfall up to min(count, 20) is created; for
        // example, 7 rows and 12 invites create 5 more.
        if (m_listItem.Count >= nCreateItemCount)
            return;

        GameObject objItem = Resources.Load("UI/PopupPanel/PopupGuildMasterItem") as GameObject;
        if (objItem == null)
        {
            if (D.L)
                Debug.LogError("PopupGuildMasterItem load failed.");
            return;
        }

        for (int i = m_listItem.Count; i < nCreateItemCount; i++)
        {
            IUIListObject createObj = m_scrollList.CreateItem(objItem);

            PopupGuildMasterItem item = createObj.gameObject.GetComponent<PopupGuildMasterItem>();
            if (item == null)
            {
                if (D.L)
                    Debug.LogError("GetComponent<PopupGuildMasterItem>() failed.");
                // A row without the component is skipped and not added to m_listItem.
                continue;
            }

            m_listItem.Add(item);
            // Every row created here opens the cancel popup for its own user.
            item.m_delDetailInfo = DelegateDetailInfo;
        }
    }

    private void AssignData()
    {
        if (GuildInfo.ListInvitedUser.Count <= 0)
        {
            m_scrollList.gameObject.SetActive(false);
            m_textScroll.gameObject.SetActive(true);
            return;
        }
        m_scrollList.gameObject.SetActive(true);
        m_textScroll.gameObject.SetActive(false);

        // Page slice: page 2 with 45 invites gives StartIdx 40 and EndIdx 60, which is clamped to
        // 45, so 5 rows are filled.
        int StartIdx = m_curPage * ITEMS_PER_PAGE;
        int EndIdx = (m_curPage + 1) * ITEMS_PER_PAGE;
        if (EndIdx > GuildInfo.ListInvitedUser.Count)
            EndIdx = GuildInfo.ListInvitedUser.Count;

        // Passes the number of rows this page fills.
        m_scrollList.TempHideItems(EndIdx - StartIdx);
        for (int i = StartIdx; i < EndIdx; i++)
        {
            // Maps a list index to its row slot; index 43 on page 2 goes to row 3.
            int idx = i % ITEMS_PER_PAGE;
            m_listItem[idx].Init(GuildInfo.ListInvitedUser[i]);
        }
    }

    private void ClickNextPage()
    {
        if (m_curPage >= m_maxPage)
            return;

        ++m_curPage;
        RefreshResultUI();

        // The sound and the label update happen only after the page has actually changed.
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
        SetPageComponentText(m_curPage, m_maxPage);
    }

    private void ClickBeforePage()
    {
        if (m_curPage <= 0)
            return;

        --m_curPage;
        RefreshResultUI();

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
        SetPageComponentText(m_curPage, m_maxPage);
    }


    private void SetPageComponentText(int curPage, int maxPage)
    {
        // The label is one-based: internal page 0 of max 2 shows "1 / 3".
        int tempCurPage = curPage + 1;
        int tempMaxPage = maxPage + 1;
        m_pageComponent.SetPage(tempCurPage.ToString() + " / " + tempMaxPage.ToString(), true, true);
    }


    private void DelegateDetailInfo(FishingHubUser data)
    {
        if (data == null)
            return;

        var popup = PopupUserInfoCamera.Instantiate();
        popup.Init(PopupUserInfoCamera.UIType.GuildInviteCancel, null);

        popup.m_delInviteCancel = (hubUID) =>
        {
            popup.Hide();

            // Stays 0 if no invited user has this hub UID; then no request is sent and the popup
            // just closes.
            long nUserUID = 0;
            foreach (var user in GuildInfo.ListInvitedUser)
            {
                if (user.m_nHubUID != hubUID)
                    continue;

                nUserUID = user.m_nUserUID;
                break;
            }

            if (nUserUID != 0)
            {
                FishingReqGuildInviteCancel req = new FishingReqGuildInviteCancel();
                req.m_nCancelUserUID = nUserUID;

                // Input stays locked and loading stays shown until the response. Both are undone
                // first in the callback, before the failure check, so the error path unlocks too.
                UIManager.SafeLockInput();
                PluginManager.Instance.ShowLoading();

                PhpManager.Instance.SendRequest(req, (FishingResGuildInviteCancel res) =>
                {
                    UIManager.SafeUnlockInput();
                    PluginManager.Instance.HideLoading();

                    // 요청이 실패했을 때
                    if (res.IsReturnFail == true)
                    {
                        PopupCamera.ShowProtocolErrorMsg(res);
                        return;
                    }

                    PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#InviteCancel_Done");

                    // Redraws the current page from GuildInfo.ListInvitedUser; m_maxPage and the
                    // page label are not recomputed here.
                    RefreshResultUI();
                });
            }
        };
        // The popup gets the row user's hub ID and UID; the cancel callback receives a hub UID,
        // not a user UID.
        popup.Show(data.m_strHubID, data.m_nHubUID);
    }
}
