/*
 * Runs the friend popup: a paged friend list, a tab of received friend requests and, for guest
 * users, a reward panel with a join button. InstantiateAndShow sends a check request; when the
 * reply arrives it creates the prefab, sets the static Instance, and calls Init and then Show.
 * Show builds page 0 in chained coroutine batches that share m_bFriendLoading and m_iLoadGen. The
 * scroll-move delegates and Update then turn rows on and off and request images for visible rows.
 * Accepting or rejecting a request changes the UserInfo friend maps and the local lists. Hide
 * fades the popup out and destroys it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Popup controller. Only the object held in the static Instance survives Start, and the static
/// sending helpers work through that object.
/// </summary>
public class PopupFriendV3Camera : MonoBehaviour, IPopupCamera
{
    public enum FriendPopupAni
    {
        Invalid,
        Left,
        Right,

        Total,
    }

    /// <summary>
    /// Both tab enums are used only inside this class; TAB_STATE chooses between the friend list
    /// and the received-request list in ChangeTab.
    /// </summary>
    private enum FriendPanelUIState
    {
        List,
        Action,
    }

    private enum TAB_STATE
    {
        FRIEND,
        RECEIVED_FRIEND,
    }

    public Camera m_cam;
    public SpriteRoot m_imgBlack;
    public SpriteRoot m_imgBodyBG;
    public SpriteRoot m_imgInviteProgressBar;
    public SpriteRoot m_imgFriendProgressBar;
    public Transform m_tmHead;
    public Transform m_tmTail;

    public UIPanel m_mainPanel;
    public GameObject m_objScrollSlider;
    public GameObject m_objScrollBG;

    public UIButton m_btnClose;
    public UIButton m_btnPrevPage;
    public UIButton m_btnNextPage;
    public SpriteText m_textPageInfo;
    public PopupFriendV3Item m_item;
    public UIScrollList m_list;

    public UIButton m_btnFriendList;
    public SpriteRoot m_imgFriendList;
    public SpriteText m_textFriendList;
    public SpriteText m_textGuide;

    public UIButton m_btnFellowship;
    public SpriteRoot m_imgFellowship;
    public SpriteText m_textFellowship;

    public SpriteText m_textSend;
    public SpriteText m_textSendCount;
    public SpriteText m_textMax;

    public SpriteText m_textFriendCount;
    public SpriteText m_textAddFriend;
    public SpriteText m_textDesc;
    public SpriteText m_textFriendEmpty;

    // for guest user
    public SpriteText m_textNpcName;
    public SpriteText m_textHubDesc;

    public SpriteText m_textRewardTitle;
    public SpriteText m_textRewardCount;
    public SpriteText m_textGold;
    public SpriteText m_textEXP;
    public SpriteText m_textCash;

    public GameObject m_objGuestUserUI;
    public GameObject m_objHubUserBtn;
    public GameObject m_objGuestUserBtn;

    public Transform m_tmRewardItem;
    public SpriteRoot m_imgItemGrade;

    public GameObject m_objHubUserUI;
    

    // guest user 전용.
    public UIButton m_btnCloseForGuestUser;
    public UIButton m_btnHub;

    // V3
    public PopupFriendV3Item m_addFriendItem;
    public Transform         m_tmEnergyReset;
    public SpriteText        m_textEnergyResetTitle;
    TimerUI                  m_timerEnergyResetTitle;

    GameObject m_objLoadItem;
    string m_strItemId;
    int m_iItemCount;
    /// <summary>
    /// Page numbers of the friend list, where -1 means no page has been built. SetFriendListItem2
    /// compares a request against m_iPrevPageNo, and the delete callback in OnDetailInfo uses
    /// m_iCurrPageNo to map a row index back into m_listSource.
    /// </summary>
    int m_iPrevPageNo = -1;
    int m_iCurrPageNo = -1;
    
    public DelegateHide m_delegateHide;

    // friend popup animation
    private delegate void DelegateFriendPopupAni();
    private DelegateFriendPopupAni[] m_delFriendPopupAni = null;

    /// <summary>
    /// Local slider position applied to the received list in Start.
    /// </summary>
    private Vector3 m_vShowSliderPos = new Vector3(53.056271f, 0f, -0.1f);
    private List<FriendV4Info> m_listSource = new List<FriendV4Info>();
    /// <summary>
    /// Rows per page. With the two pages shown in the page text, rows 0–49 of m_listSource are page
    /// 0 and rows 50–99 are page 1.
    /// </summary>
    private int m_iItemCntPerPage = 50;

    TimeAnimation m_aniBlack;

	bool m_bVisitQuestMark = false;
	private bool m_destroy = false;

    /// <summary>
    /// Works as a set of friend hub uids. Only the keys matter; AddSending always stores 0.
    /// </summary>
    private Dictionary<long, int> m_sending = new Dictionary<long, int>();
	/// <summary>
	/// m_realitems holds every row built for the current page, in row order, so a row's index
	/// matches its position here and in m_list. m_showitems holds only the rows found inside the
	/// viewport during the last scroll pass; Update requests their images and then empties the
	/// list.
	/// </summary>
	private List<PopupFriendV3Item> m_realitems = new List<PopupFriendV3Item>();
	private List<PopupFriendV3Item> m_showitems = new List<PopupFriendV3Item>();

    // Received data
    public GameObject m_objForReceivedList;
    public UIScrollList m_listReceived;
    public SpriteText m_textReceiveEmpty;
    public GameObject m_itemReceived;

    List<PopupFriendV2ReceivedItem> m_realReceivedItems = new List<PopupFriendV2ReceivedItem>();
    List<PopupFriendV2ReceivedItem> m_showReceivedItems = new List<PopupFriendV2ReceivedItem>();
    /// <summary>
    /// Set after a request is accepted, so the next switch to the friend tab rebuilds page 0 and
    /// the new friend appears.
    /// </summary>
    private bool m_bFriendAccepted = false;
    private GameObject m_objReqFriendNewMark;

    public GameObject m_objForFriendList;

    /// <summary>
    /// The selected tab's label is white and the other tab's label uses this dark blue.
    /// </summary>
    Color COLOR_DARK = new Color(0.15f, 0.37f, 0.58f);
    Color COLOR_WHITE = Color.white;

    /// <summary>
    /// Set by InstantiateAndShow before the new popup's Start runs, which lets that popup pass the
    /// check in Start.
    /// </summary>
    public static PopupFriendV3Camera Instance = null;

    /// <summary>
    /// Reports false while no popup exists. The static helpers below also do nothing in that case,
    /// so the sending marks last only as long as the popup does.
    /// </summary>
    public static bool IsSending( long uid )
    {
        if (null == Instance) {
            return false;
        }
        return Instance.m_sending.ContainsKey(uid);
    }

    public static void AddSending( long uid )
    {
        if (null == Instance) {
            return;
        }
        Instance.m_sending[uid] = 0;
    }

    public static void RemoveSending( long uid )
    {
        if (null == Instance) {
            return;
        }
        Instance.m_sending.Remove(uid);
    }

    public Camera GetCamera()
    {
        return m_cam;
    }

	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape");

		OnClose();
	}

    /// <summary>
    /// Runs one frame after instantiation. Any popup that is not the current Instance destroys
    /// itself here. The rest wires the buttons, text and slider sizes, and hooks the scroll-move
    /// delegates of both lists.
    /// </summary>
    void Start()
    {
        if (this != Instance) {
            Destroy(gameObject);
            return;
        }

        UnityUtil.CheckRenderCamera(this, m_cam);
        UnityUtil.SetResize3x3(this);
        UnityUtil.SetButtonScript(this);

		m_aniBlack = new TimeAnimation(0.1f, DelegateAniBlack);

        m_textFriendList.LocalizedText = "#FriendList";
        m_textFellowship.LocalizedText = "#ReceivedListTitle";

        m_textGuide.LocalizedText = "#DeleteFriendGuide";

        // The slider is sized to the visible height minus 14 units. The received list below uses
        // 12.
        m_list.slider.SetSize(m_list.viewableArea.y - 14f, m_list.slider.height);
        m_list.m_delegateMove = DelegateListMove;
        SetDefaultText();

        m_textReceiveEmpty.LocalizedText = "#FriendReceiveEmpty";
        m_listReceived.slider.SetSize(m_listReceived.viewableArea.y - 12f, m_listReceived.slider.height);
        m_listReceived.slider.transform.localPosition = m_vShowSliderPos;
        m_listReceived.m_delegateMove = DelegateReceivedListMove;

        UpdateNewMark();
    }

    /// <summary>
    /// Runs when the received list moves and toggles each row's active state when it crosses the
    /// viewport edge. Example: list at y 0 with a viewable height of 200 gives fBoundMin 110.5 and
    /// fBoundMax -110.5. A row at y 120 is outside, and a row at y 50 is inside and gets added to
    /// m_showReceivedItems.
    /// </summary>
    private void DelegateReceivedListMove()
    {
        float rate = 10.5f;
        float fHalfHeight = m_listReceived.viewableArea.y / 2f;
        float fBoundMin = m_listReceived.transform.position.y + fHalfHeight + rate;
        float fBoundMax = m_listReceived.transform.position.y - fHalfHeight - rate;

        m_showReceivedItems.Clear();
        foreach ( PopupFriendV2ReceivedItem item in m_realReceivedItems ) {
            // A row whose transform reference is null is skipped, and it is not added to the shown
            // list.
            if (item.m_tm == null) continue;
            float fPosY = item.m_tm.position.y;
            float ftmpy = item.m_fOldY;
            item.m_fOldY = fPosY;

            // p1 tests the current position and p2 tests the position stored on the previous pass.
            // Either one is true when the row lies above fBoundMin or below fBoundMax.
            bool p1 = fPosY > fBoundMin || fPosY < fBoundMax;
            bool p2 = ftmpy > fBoundMin || ftmpy < fBoundMax;

            // Active state and UI change only when the row crosses an edge, so rows that stay on
            // one side are not touched on every move.
            if( p1 != p2 ) {
                if( p1 ) {
                    item.gameObject.SetActive(false);
                    item.UpdateUI();
                } else {
                    item.gameObject.SetActive(true);
                    item.UpdateUI();
                } 
            }

            if( !p1 ) {
                m_showReceivedItems.Add(item);
            }
        }
    }

    private void SetDefaultText()
    {
        m_textSend.LocalizedText = "#Send";
        Localization.ResizeToSinglelineText(m_textSend, m_textSend.Text);

        m_textMax.LocalizedText = "#Max";
        Localization.ResizeToSinglelineText(m_textMax, m_textMax.Text);

        m_textAddFriend.LocalizedText = "#AddFriend";

        string strSendEnergy = Localization.Get("#SendEnergyDesc");
        string strVisitAquaDesc = Localization.Get("#VisitAquaDesc");
        string strDesc = string.Format("*{0}\n*{1}", strSendEnergy, strVisitAquaDesc);
        m_textDesc.LocalizedText = strDesc;
    }

    float m_fLastUpdateEnergySendCount = 0f;
    /// <summary>
    /// Checked once a second from Update, and also after a page finishes loading or an item changes
    /// its energy state. When the current time is past the stored reset date, the date moves
    /// forward one day and the daily send count goes back to zero. If several days were missed, it
    /// catches up one day per call.
    /// </summary>
    private void UpdateSendEnergyCountUI()
    {
        if( DateTime.Now > UserInfo.DateResetDayEnergySendCount )
        {
            if (D.L) Debug.LogError("reset");
            
                UserInfo.DateResetDayEnergySendCount = UserInfo.DateResetDayEnergySendCount.AddDays(1);
                UserInfo.DayEnergySendCount = 0;
        }

        // The send count is shown against a fixed cap of 30, for example "12/30". The same range
        // 0–30 feeds the progress bar.
        m_textSendCount.Text = string.Format("{0}/{1}", UserInfo.DayEnergySendCount, 30);
        float fRatio = UnityUtil.GetRatio(UserInfo.DayEnergySendCount, 0f, 30f);
        m_imgInviteProgressBar.resizeBarValue = fRatio;
        m_imgInviteProgressBar.SetCustomMeshResizeBar();
    }

    /// <summary>
    /// Shows the friend count against 100, the two pages of 50. For example, 25 friends shows
    /// "25/100" and a bar value of 0.25.
    /// </summary>
    private void UpdateFriendCount()
    {
        m_textFriendCount.Text = string.Format("{0}/{1}", m_listSource.Count, 100);
        m_imgFriendProgressBar.resizeBarValue = m_listSource.Count / 100f;
        m_imgFriendProgressBar.SetCustomMeshResizeBar();
    }

    /// <summary>
    /// Copies every friend from UserInfo.MapFriendV4 into m_listSource and sorts the list. It then
    /// sets up either the guest UI or the hub-user UI. It is called once from InstantiateAndShow
    /// before Show.
    /// </summary>
    private void Init()
    {
        m_listSource.Clear();
        foreach (KeyValuePair<long, FriendV4Info> i in UserInfo.MapFriendV4)
        {
            m_listSource.Add(i.Value);
        }
        // Sorts by date_login, newest first. A friend with a smaller login date than the other
        // compares as greater, so it moves toward the end.
        m_listSource.Sort((FriendV4Info x, FriendV4Info y) => {
            if (x.date_login < y.date_login) {
                return 1;
            }
            else if (x.date_login == y.date_login) {
                return 0;
            }
            else {
                return -1;
            }
        });

        UpdateFriendCount();

        // The camera stays off until ShowAfter turns it back on, one frame after the popup is
        // pushed.
        m_cam.enabled = false;
        m_textFriendEmpty.LocalizedText = string.Empty;

        // Guests keep the guest panel. Hub users destroy it, show the guide text, hide the guest
        // buttons and get the energy-reset timer and the friend tab.
        if (Hub2Manager.Instance.IsGuest) {
            InitGuestUI();
        } else {
            Destroy(m_objGuestUserUI);
            m_textGuide.Hide(false);
            m_objGuestUserBtn.SetActive(false);
            m_btnClose.LocalizedText = "#ButtonOK";
            m_objHubUserUI.SetActive(true);
            m_objScrollSlider.SetActive( true ); 

			m_textEnergyResetTitle.LocalizedText = "#FriendEnergyResetTimerTitle";
            // Creates the timer from a resource and places it under m_tmEnergyReset at local x 39.
            // It counts down in cool-time mode to the daily energy-send reset date.
            UnityEngine.Object templateTimer = Resources.Load("UI/Common/TimerUI");
            GameObject goTimer = Instantiate(templateTimer) as GameObject;
            goTimer.transform.parent = m_tmEnergyReset;
            goTimer.transform.localPosition = new Vector3(39f, 0f, 0f);
            goTimer.name = "TIMER_ENERGY_RESET";

            m_timerEnergyResetTitle = goTimer.GetComponent<TimerUI>();
			m_timerEnergyResetTitle.SetMode(TimerUI.Mode.CoolTime, TimerUI.ShowType.Hour);

			m_timerEnergyResetTitle.SetTime(UserInfo.DateResetDayEnergySendCount, true);
			
			ChangeTab(TAB_STATE.FRIEND);
		}
    }

    /// <summary>
    /// Guest layout: shows the NPC text and the reward and join buttons, and hides the hub buttons,
    /// the received list and the scroll slider.
    /// </summary>
    private void InitGuestUI()
    {
        m_textRewardTitle.LocalizedText = "#Reward";
        m_textNpcName.LocalizedText = "NPC01";
        m_textHubDesc.LocalizedText = "#GuestFriendDesc";

        m_textGuide.Hide(true);

        m_objHubUserBtn.SetActive(false);

        m_objForReceivedList.SetActive(false);

        m_btnCloseForGuestUser.LocalizedText = "#ButtonLater";
        m_btnHub.LocalizedText = "#ButtonJoin";

        m_objHubUserUI.SetActive(false);
        m_objGuestUserUI.SetActive( true );
        m_objScrollSlider.SetActive( false );

        SetHubIcon();
        SetReward();
    }

    void SetHubIcon() {
    }

    /// <summary>
    /// Fills the guest reward panel with a fixed item id and count of 10 and a cash amount of 5,
    /// shown through Localization.GetRealCurrency. The item icon loads asynchronously and its grade
    /// sets the color of the grade frame.
    /// </summary>
    public void SetReward()
    {
		m_strItemId = "Ie_9996_01";
        m_iItemCount = 10;

		int cash = 5;
		m_textCash.LocalizedText = Localization.GetRealCurrency(cash);

        // Cancels any icon load this object still has pending before starting a new one. The
        // callback then parents the icon under m_tmRewardItem at 0.75 scale and z -0.2.
        ItemLoader.CancelLoadIcon(this);
        ItemLoader.LoadIcon(this, m_strItemId,
                            (IconLoadResult result)=> {
            m_objLoadItem = result.go;
            if ( null == m_objLoadItem ) {
                if (D.L) Debug.LogError("Load icon fail. id=" + m_strItemId );
                return;
            }
            m_objLoadItem.transform.parent = m_tmRewardItem;
            Vector3 vPos = Vector3.zero;
            vPos.z = -0.2f;
            m_objLoadItem.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            m_objLoadItem.transform.localPosition = vPos;
            
            UnityUtil.AddSubjectOnParentPanel(m_objLoadItem);
        }, true);

		m_textCash.Text = Localization.GetRealCurrency( cash );
		m_textRewardCount.Text = "" + m_iItemCount;

        m_textRewardCount.OutlineLineColor = Color.black;
        m_textRewardCount.OutlineTextColor = Color.white;

        int iGrade = GameData.GetItemEtc(m_strItemId).m_iGrade;

        m_imgItemGrade.Color = ShopInfo.GetGradeColor( iGrade );
    }

    /// <summary>
    /// Same edge-crossing logic as DelegateReceivedListMove, using a margin of about 10.52 for the
    /// friend list. It is also called directly after the last batch of a page loads, so the first
    /// screen of rows gets its visibility and image requests without any scrolling.
    /// </summary>
    private void DelegateListMove() 
    {      
        float rate=10.52289f;
        float fHalfHeight = m_list.viewableArea.y / 2f;
        float fBoundMin = m_list.transform.position.y + fHalfHeight + rate;
        float fBoundMax = m_list.transform.position.y - fHalfHeight - rate;

        m_showitems.Clear();

        bool bInit = false;

        foreach ( PopupFriendV3Item item in m_realitems )
        {
            float fPosY = item.m_tm.position.y;
            float ftmpy = item.m_fOldY;

            // Once a row with a stored old Y of -9999 is met, bInit stays true for the rest of
            // this pass. That row and every later row then get their active state set from p1,
            // even if they did not cross an edge.
            if (ftmpy == -9999f)
            {
                bInit = true;
            }

            item.m_fOldY = fPosY;

            bool p1 = fPosY > fBoundMin || fPosY < fBoundMax;
            bool p2 = ftmpy > fBoundMin || ftmpy < fBoundMax;

            if ((p1 != p2) || bInit )
            {
                if (p1)
                {
                    item.gameObject.SetActive(false);
                }
                else
                {
                    item.gameObject.SetActive(true);
                }
            }

            if (!p1)
            {
                m_showitems.Add(item);
            }
        }
    }

    /// <summary>
    /// Requests images for rows that are visible and not scrolling, animates the dim backdrop,
    /// refreshes the energy-send count once a second, and handles image requests for the received
    /// tab while that tab is active.
    /// </summary>
    void Update() {
        if (!m_list.IsScrolling)    // 활성화되어 있는 데이터가 움직이지 않을때
        {
            // The shown list is cleared after the requests, so a row's image is requested once per
            // move pass and not on every frame.
            foreach (PopupFriendV3Item item in m_showitems)
            {
                item.RequestImage();
            }

            m_showitems.Clear();
        }

		m_aniBlack.Update();

        // Uses realtimeSinceStartup, so the one-second refresh still runs when the time scale is
        // zero.
        if (Time.realtimeSinceStartup - m_fLastUpdateEnergySendCount > 1f) {
            m_fLastUpdateEnergySendCount = Time.realtimeSinceStartup;
            UpdateSendEnergyCountUI();
        }

        if(m_objForReceivedList.activeSelf)
        {   
          if( !m_listReceived.IsScrolling) { // 활성화되어 있는 데이터가 움직이지 않을때
              foreach ( PopupFriendV2ReceivedItem item in m_showReceivedItems ) {
                  item.RequestImage();
              }
              m_showReceivedItems.Clear();
          }
        }
    }

	/// <summary>
	/// Queries whether a "friendvisit" quest is in progress and passes the result to every row of
	/// the current page.
	/// </summary>
	public void UpdateQuestMark()
	{
		m_bVisitQuestMark = QuestInfo.Instance.CheckDoingQuestCategory("friendvisit");

		foreach (PopupFriendV3Item item in m_realitems)
		{
			item.SetVisitQuest(m_bVisitQuestMark);
			item.UpdateQuestMark();
		}
	}

	private void OnInputSkip()			// 스킵 버튼 입력 처리.
	{
		if (D.L) Debug.Log("OnInputSkip");
	}

    private void OnClose() {
        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
        Hide();
    }

    private void OnHub() {
        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
        PluginManager.Instance.ShowHubLoginView();
    }

    /// <summary>
    /// Callback of the 0.1-second backdrop animation. Alpha is half the animation value, so fully
    /// shown means 0.5. At the start of showing, the image is stretched to 1.1 times full size and
    /// turned on; it turns off when hiding ends.
    /// </summary>
    private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
		switch (ani)
		{
		case TimeAnimation.Ani.BeginShow:
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
			break;
		case TimeAnimation.Ani.EndHide:
			m_imgBlack.gameObject.SetActive(false);
			break;
		}
	}

    public void Show()
    {
        StartCoroutine(ShowAfter());
    }

    /// <summary>
    /// Pushes this popup onto the popup camera stack, waits one frame, then turns the popup on,
    /// plays the intro and builds page 0.
    /// </summary>
    IEnumerator ShowAfter()
    {
        PopupCameraManager.Push(this, this.GetType().ToString());

        yield return null;

        gameObject.SetActive(true);
        m_cam.enabled = true;
		m_aniBlack.Show(true);
		m_mainPanel.BringIn();

        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPopUp );

        // Sets the friend-list tab as selected: its button is hidden, its image is shown without
        // input, and the received tab's button takes input.
        m_btnFriendList.scriptWithMethodToInvoke = this;
        m_btnFriendList.gameObject.layer = UnityLayer.Hide;
        m_imgFriendList.gameObject.layer = UnityLayer.Show_NoInput;

        m_btnFellowship.scriptWithMethodToInvoke = this;
        m_btnFellowship.gameObject.layer = UnityLayer.Show_Input;
        m_imgFellowship.gameObject.layer = UnityLayer.Hide;

        // m_item is the template passed to m_list.CreateItem. It is hidden, pushed back to z 50
        // and turned off so it never shows as a row itself.
        UnityUtil.SetLayerRecursively(m_item, UnityLayer.Hide);
        m_item.transform.localPosition = new Vector3(0.0f, 0.0f, 50f);
        m_item.gameObject.SetActive(false);

        SetFriendListItem(0);
    }

    /// <summary>
    /// Clears the remembered page so the next SetFriendListItem call rebuilds even the page that is
    /// already shown.
    /// </summary>
    public void ResetPrevPage() {
        m_iPrevPageNo = -1;
    }

    /// <summary>
    /// True from the start of a page build until the final batch hides the loading indicator.
    /// </summary>
    bool m_bFriendLoading;
    void SetFriendListItem(int iPageNo) {
        SetFriendListItem2(iPageNo, false);
    }

    /// <summary>
    /// Switches the friend list to page iPageNo. Calling this while a page is still loading does
    /// not start a new load: it cancels the current one and returns. The string form of
    /// StopCoroutine only stops coroutines that were started by name, so the chained batches are
    /// ended through the load counter. When skip_check_same_page is true, the same page is rebuilt
    /// even if it is already shown; the previous page is then set to that page.
    /// </summary>
    void SetFriendListItem2( int iPageNo, bool skip_check_same_page ) {
        if( m_bFriendLoading ) {
            if (D.L) Debug.LogError("m_bFriendLoading : " + m_bFriendLoading);
            m_bFriendLoading = false;
            StopCoroutine( "SetFriendListItemAfter" );
            m_iLoadGen++;
            PluginManager.Instance.HideLoading();
            return;
        }

        // A new page number always rebuilds. The same page rebuilds only when skip_check_same_page
        // is set; otherwise the call returns and the current rows stay.
        if( m_iPrevPageNo != iPageNo )
        {
            m_iCurrPageNo = iPageNo;
            m_iPrevPageNo = m_iCurrPageNo;
        }
        else if( skip_check_same_page ) {
            m_iCurrPageNo = iPageNo;
            m_iPrevPageNo = m_iCurrPageNo;
        } else
        {
            if (D.L) Debug.Log("SetFriendListItem skip, Same page="+m_iPrevPageNo);
            return;
        }
        if (D.L) Debug.Log("SetFriendListItem iPageNo= " + iPageNo + ", m_bFriendLoading : " + m_bFriendLoading );

        m_list.ClearList(true);
        m_realitems.Clear();

        // Page 0 enables only Next and page 1 enables only Prev. Any page number other than 0 is
        // treated like page 1 here.
        if (iPageNo == 0) {
            m_btnPrevPage.controlIsEnabled = false;
            m_btnNextPage.controlIsEnabled = true;
        } else {
            m_btnPrevPage.controlIsEnabled = true;
            m_btnNextPage.controlIsEnabled = false;
        }
        m_btnPrevPage.gameObject.SetActive( true ); 
        m_btnNextPage.gameObject.SetActive( true ); 
        m_btnPrevPage.scriptWithMethodToInvoke = this;
        m_btnNextPage.scriptWithMethodToInvoke = this;
        // Page text is one-based over two pages, so page 1 shows "2/2".
        m_textPageInfo.LocalizedText = string.Format("{0}/2", iPageNo + 1);

        // Rows are created 10 at a time. For page 1 with 57 friends, startidx is 50 and endidx is
        // 60, capped to 57.
        int iLoadOffset = 10;
        int startidx = iPageNo * m_iItemCntPerPage;
        int endidx = startidx + iLoadOffset;

        if( endidx > m_listSource.Count )
            endidx = m_listSource.Count;

        // With no friends at all, no coroutine starts, the loading flag stays false and the empty
        // text is shown.
        if( m_listSource.Count > 0 ) {
            m_textFriendEmpty.LocalizedText = string.Empty;
            PluginManager.Instance.ShowLoading();
            m_bFriendLoading = true;
            m_bVisitQuestMark = QuestInfo.Instance.CheckDoingQuestCategory("friendvisit");
            StartCoroutine(SetFriendListItemAfter(iPageNo, startidx, endidx, iLoadOffset ) );
        } else {
            m_textFriendEmpty.LocalizedText = "#Friend_Empty";
        }
    }

    /// <summary>
    /// Generation counter. A running batch stores the value it started with and stops once the
    /// value has changed, which is how a cancelled load ends its chain.
    /// </summary>
    int m_iLoadGen = 0;
    /// <summary>
    /// Builds the rows in [iStartIdx, iEndIdx) after a one-frame wait, then starts the next batch
    /// of the same page. The last batch runs the visibility pass and clears the loading state.
    /// </summary>
    IEnumerator SetFriendListItemAfter(int iPageNo, int iStartIdx, int iEndIdx, int iLoadOffset ) {
        int iLoadGen = m_iLoadGen;
        yield return null;
        // A batch that was cancelled during the one-frame wait creates nothing and starts no next
        // batch.
        if( iLoadGen != m_iLoadGen ) {
            yield break;
        }
        int iIdxOffset = iPageNo * m_iItemCntPerPage;
        for ( int i=iStartIdx; i < iEndIdx; i++ ) {
            if( i > m_listSource.Count - 1 )
                break;

            // m_destroy is set by HideAfter, so no more rows are added once the popup is closing.
            if( m_destroy ) {
                break;
            }

            FriendV4Info myFriend = m_listSource[i];

            IUIListObject iObj = m_list.CreateItem( m_item.gameObject );
            PopupFriendV3Item item = iObj.gameObject.GetComponent<PopupFriendV3Item>();
            item.SetVisitQuest(m_bVisitQuestMark);
            // Row index is relative to the page. For page 1, friend 52 becomes row 2, which
            // matches its position in m_realitems.
            item.Set(i-iIdxOffset, myFriend, false);
            item.m_delGoAddFriend = OnGoAddFriend;
            item.m_delDetailInfo = OnDetailInfo;
            item.m_delChangeEnergyState = DelegateChangeEnergyState;
            m_realitems.Add(item);
        }

        if( m_list.Count == 0 ) {
            m_textFriendEmpty.LocalizedText = "#Friend_Empty";
        }

        // The chain continues until iEndIdx reaches the page end, even past the friend count. For
        // page 1 with 57 friends: 50–57, then 57–67 (which creates nothing, because index 57
        // breaks the loop), then 67–77, and so on up to 100. Each step waits one frame.
        int iMaxIdx = iPageNo * m_iItemCntPerPage + m_iItemCntPerPage;
        if( iEndIdx < iMaxIdx ) {
            iStartIdx = iEndIdx;
            iEndIdx += iLoadOffset;

            if( iEndIdx > iMaxIdx)
                iEndIdx = iMaxIdx;

            StartCoroutine( SetFriendListItemAfter( iPageNo, iStartIdx, iEndIdx, iLoadOffset ) );
        } else {

            // This call checks which rows lie inside the viewport and queues their image requests
            // for Update.
            DelegateListMove(); // 호출 필요. 내부적으로 화면상의 이미지를 요청함.
            UpdateSendEnergyCountUI();
            m_list.ScrollPosition = 0f;  
            yield return null;
            // The load counter is checked again after the extra frame. A load that was cancelled
            // here leaves the loading indicator to whoever cancelled it.
            if( iLoadGen != m_iLoadGen ) {
                yield break;
            }
            PluginManager.Instance.HideLoading();
            m_bFriendLoading = false;
        }
    }

    /// <summary>
    /// Row callback: any change to a friend's energy-send state refreshes the daily count display.
    /// </summary>
    void DelegateChangeEnergyState( bool bEnable ) {
        if (D.L) Debug.Log( "DelegateChangeEnergyState : " + bEnable );
        UpdateSendEnergyCountUI();
    }

    /// <summary>
    /// Both page buttons lock input for 0.1 seconds and request a fixed page. A request for the
    /// page already shown is ignored by SetFriendListItem2.
    /// </summary>
    void OnPrevPage() {
        if (D.L) Debug.LogWarning("OnPrevPage");
        PluginManager.LockInputTimer(0.1f);
        SetFriendListItem( 0 );
    }

    void OnNextPage() {
        if (D.L) Debug.LogWarning("OnNextPage");
        PluginManager.LockInputTimer(0.1f);
        SetFriendListItem( 1 );
    }

    void OnItemInfo() {
        if (D.L) Debug.Log("OnItemInfo()");

        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

        PopupItemDetailCamera info = PopupItemDetailCamera.Instantiate();
		info.Show(m_strItemId, m_iItemCount, 0, string.Empty, Box.MyKit);
    }

    /// <summary>
    /// Opens the user-info popup for the tapped row. Its delete callback removes the row from the
    /// list and the friend from m_listSource, and its close callback resets the row's UI unless the
    /// row was deleted.
    /// </summary>
    void OnDetailInfo(PopupFriendV3Item info)
    {
        if (D.L) Debug.Log("OnDetailInfo: hub_uid=" + info.GetData().hub_uid);

        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

        PluginManager.LockInputTimer(0.3f);
        PopupUserInfoCamera m_popupUserInfo = PopupUserInfoCamera.Instantiate();
        m_popupUserInfo.Init(PopupUserInfoCamera.UIType.Friend, null);
        string tmpLastLogin = UnityUtil.DeltaDateAgoToText(info.GetData().date_login, false);
        m_popupUserInfo.SetLastLoginText(tmpLastLogin);

        m_popupUserInfo.m_delDeleteFriend = () => 
        {
            m_popupUserInfo.Hide();

            // The row reference is set to null so the close callback that follows skips ResetUI on
            // the removed row.
            int nIdx = info.GetIndex();
            info = null;

            // Every row from the removed index on gets its stored index lowered by one, including
            // the removed row itself.
            for(int i = nIdx; i < m_realitems.Count; ++i)
            {
                m_realitems[i].SetIndex(i-1);
            }

            m_list.RemoveItem(nIdx, true);
            m_realitems.RemoveAt(nIdx);
            // Maps the page row back to the source list. For example, row 3 on page 1 removes
            // m_listSource[53].
            m_listSource.RemoveAt(m_iCurrPageNo * m_iItemCntPerPage + nIdx);
            UpdateFriendCount();
        };

        m_popupUserInfo.m_delClose = () => 
        {
            if (info != null)
            {
                info.ResetUI();
            }
        };

        m_popupUserInfo.Show(info.GetData().hub_id, info.GetData().hub_uid);
    }

    /// <summary>
    /// Opens the invite popup and closes this one.
    /// </summary>
    void OnGoAddFriend()
    {
        if (D.L) Debug.Log("OnAddFriend");

        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

        PopupFriendV3InviteCamera info = PopupFriendV3InviteCamera.Instantiate();
        info.Show();

        this.Hide();
    }

    /// <summary>
    /// Removes a row and shifts the stored indexes of the rows after it. Unlike the delete in
    /// OnDetailInfo, it leaves m_listSource and the friend count unchanged.
    /// </summary>
    void OnDeleteFriend(PopupFriendV3Item info)
    {
        if (D.L) Debug.Log("OnDeleteFriend: " + info.m_textName.Text);

        int nIdx = info.GetIndex();
        for(int i = nIdx; i < m_realitems.Count; ++i)
        {
            m_realitems[i].SetIndex(i-1);
        }

        m_list.RemoveItem(nIdx, true);
        m_realitems.RemoveAt(nIdx);
    }

    void OnBack()
    {
        if (D.L) Debug.Log("OnBack");

        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

        SetFriendListItem(0);
    }

    /// <summary>
    /// Clears the loading flag and starts the close sequence. The load counter is not advanced
    /// here; instead, HideAfter sets m_destroy, which stops a running batch from adding rows.
    /// </summary>
    public void Hide()
    {
        if( m_bFriendLoading ) {
            m_bFriendLoading = false;
            StopCoroutine( "SetFriendListItemAfter" );
        }
        StartCoroutine(HideAfter());
    }

    /// <summary>
    /// Close sequence: releases row images, pops this popup from the camera stack, dismisses the
    /// panel, fades the backdrop and calls m_delegateHide. It then waits half a second of real time
    /// and destroys the object.
    /// </summary>
    IEnumerator HideAfter()
    {
        float start = 0f;
        m_destroy = true;

        yield return null;

        foreach (PopupFriendV3Item item in m_realitems)
        {
            item.HideOutlineText();
            item.DestroyImage();
        }

        m_textSendCount.Hide(true);
        m_textFriendCount.Hide(true);

        foreach( PopupFriendV2ReceivedItem item in m_realReceivedItems ) {
            item.DestroyImage();
        }

        yield return null;
        // The stack pop happens two frames after Hide, once the row images have been released.
        PopupCameraManager.Pop(this);
        m_mainPanel.Dismiss();
        
        if( Hub2Manager.Instance.IsGuest ) {
            m_textRewardCount.Hide( true );
        }

        m_aniBlack.Show(false);

        if ( m_delegateHide != null ) {
            m_delegateHide();
        }

        start = Time.realtimeSinceStartup;
        while ( Time.realtimeSinceStartup - start < 0.5f) {
            yield return null;
        }

        Destroy( gameObject );
    }

    /// <summary>
    /// Switches the tab visuals with layers and label colors, and shows either the hub-user friend
    /// panel or the received-request panel.
    /// </summary>
    void ChangeTab(TAB_STATE state)
    {
		if (D.L) Debug.Log("ChangeTab: " + state);

        if (state == TAB_STATE.FRIEND)
        {
            m_btnFriendList.gameObject.layer = UnityLayer.Hide;
            m_imgFriendList.gameObject.layer = UnityLayer.Show_NoInput;
            m_textFriendList.Color = COLOR_WHITE;

            m_btnFellowship.gameObject.layer = UnityLayer.Show_Input;
            m_imgFellowship.gameObject.layer = UnityLayer.Hide;
            m_textFellowship.Color = COLOR_DARK;
            m_objHubUserUI.SetActive(true);
            m_objForReceivedList.SetActive(false);
        }
        else
        {
            m_btnFriendList.gameObject.layer = UnityLayer.Show_Input;
            m_imgFriendList.gameObject.layer = UnityLayer.Hide;
            m_textFriendList.Color = COLOR_DARK;
            m_btnFellowship.gameObject.layer = UnityLayer.Hide;
            m_imgFellowship.gameObject.layer = UnityLayer.Show_NoInput;
            m_textFellowship.Color = COLOR_WHITE;
            m_objHubUserUI.SetActive(false);
            m_objForReceivedList.SetActive(true);
        }
    }
    /// <summary>
    /// Returns to the friend tab. The list is rebuilt from page 0 only if a request was accepted
    /// since the last build, because accepted friends are added to the end of m_listSource.
    /// </summary>
    void OnChangeFriendList()
    {
		if (D.L) Debug.Log("OnChangeFriendList");

        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonCancel );

        ChangeTab(TAB_STATE.FRIEND);

        if( m_bFriendAccepted ) {
            SetFriendListItem2( 0, true );
        }
    }
    /// <summary>
    /// Guests only get a message. Hub users switch tabs, and the received list is rebuilt from
    /// UserInfo.MapFriendV4Res each time, with rows numbered 0, 1, 2… in map order.
    /// </summary>
    void OnChangeFellowship()
    {
		if (D.L) Debug.Log("OnChangeFellowship");

        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonCancel );

        if( Hub2Manager.Instance.IsGuest ) {
            PopupCamera.InstantiateSimple("#GuestReceivceFriendDesc");
            return;
        }

        ChangeTab(TAB_STATE.RECEIVED_FRIEND);


        m_listReceived.ClearList(true);
        m_realReceivedItems.Clear();

        int idx = 0;
        foreach (KeyValuePair<long, FriendV4Info> i in UserInfo.MapFriendV4Res)
        {
            FriendV4Info eachFriend = i.Value;

            IUIListObject iObj = m_listReceived.CreateItem( m_itemReceived );
            PopupFriendV2ReceivedItem item = iObj.gameObject.GetComponent<PopupFriendV2ReceivedItem>();
            item.m_delOnButtonAction = OnRejectFriend;
            item.m_delOnAcceptFriend = OnAcceptFriend;
            item.Set(idx, eachFriend);
            item.ChangeUIState(FriendUIState.Receive);
            m_realReceivedItems.Add(item);
            idx++;
        }

        // Sets the received list to the end and then back to the top, so it always opens scrolled
        // to its first row.
        m_listReceived.ScrollPosition = 1f;
        m_listReceived.ScrollPosition = 0f;

        // The empty text shows only when there are no received requests.
        m_textReceiveEmpty.gameObject.SetActive(m_realReceivedItems.Count <= 0);
    }

    /// <summary>
    /// Sends a delete request for the friend's hub uid. On success it drops the uid from all three
    /// friend maps, removes the row, updates the new-request mark and notifies the hub, ignoring
    /// the result. On failure it shows the error and changes nothing.
    /// </summary>
    void OnRejectFriend( PopupFriendV2ReceivedItem info ) {
		if (D.L) Debug.Log("OnRejectFriend idx : " + info.GetIndex());

        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

        FriendV4Info data = info.GetData();

        FishingReqFriendV4Del req = new FishingReqFriendV4Del();
        req.m_nFriendHubUID = data.hub_uid;
        PhpManager.Instance.SendRequest( req, (FishingResFriendV4Del res)=> {
            if( res.IsReturnFail ) {
                PopupCamera.ShowProtocolErrorMsg( res );
                return;
            }

            UserInfo.MapFriendV4.Remove( data.hub_uid );
            UserInfo.MapFriendV4Req.Remove( data.hub_uid );
            UserInfo.MapFriendV4Res.Remove( data.hub_uid );

            RemoveFriendInReceivedList( info.GetIndex() );
            UpdateNewMark();

            Hub2Manager.Instance.Request_FriendRejectRequest( data.hub_uid, (bool bSuccess)=> {
            });
        });
    }

    /// <summary>
    /// Sends an accept request with input locked and a loading indicator shown; both are released
    /// as soon as the reply arrives, whatever the result.
    /// </summary>
    void OnAcceptFriend( PopupFriendV2ReceivedItem info )
    {
		if (D.L) Debug.Log("OnAcceptFriend idx : " + info.GetIndex() );

        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

        FriendV4Info data = info.GetData();

        FishingReqFriendV4Accept req = new FishingReqFriendV4Accept();
        req.m_nFriendHubUID = data.hub_uid;
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();

        PhpManager.Instance.SendRequest( req, (FishingResFriendV4Accept res)=> {
            UIManager.SafeUnlockInput();
            PluginManager.Instance.HideLoading();
            if( res.IsReturnFail ) {
                // For return code -4, the request is dropped locally from all three maps and from
                // the list before the error message is shown. Any other failure leaves the row in
                // place.
                if( res.ReturnCode() == -4 ) {

                    UserInfo.MapFriendV4.Remove( data.hub_uid );
                    UserInfo.MapFriendV4Req.Remove( data.hub_uid );
                    UserInfo.MapFriendV4Res.Remove( data.hub_uid );

                    RemoveFriendInReceivedList(info.GetIndex());
                    Instance.ResetPrevPage();
                    UpdateNewMark();
                }
                PopupCamera.ShowProtocolErrorMsg( res );
                return;
            }

            PopupCamera.InstantiateSimple("#AcceptFriend");
            Hub2Manager.Instance.Request_FriendRequest( data.hub_uid, true, (bool a, bool b)=> {
            });

            // Copies the server's send timer, point, guild name and main pearl into the friend's
            // data before the friend moves from the received map into the friend map.
            data.date_send = UnityUtil.GetLeftTimeDate(res.m_iLeftTimeSend);
            data.point = res.m_iPoint;
            data.guild_name = res.m_strGuildName;
            data.main_pearl.Set(res.m_mainPearl);

            UserInfo.MapFriendV4[data.hub_uid] = data;
            UserInfo.MapFriendV4Res.Remove( data.hub_uid );

            RemoveFriendInReceivedList(info.GetIndex());
            if( null != Instance )
                Instance.ResetPrevPage();
            // ResetPrevPage and this flag together make the next switch to the friend tab rebuild
            // page 0.
            m_bFriendAccepted = true;

            // The new friend goes to the end of m_listSource without re-sorting, so it may appear
            // on page 1 if page 0 is full.
            m_listSource.Add(data);
            UpdateNewMark();
        });
    }

    /// <summary>
    /// Removes the received row at iIdx and lowers the stored index of every row from iIdx on by
    /// one. The removal happens only when the scroll list still has a row at that position.
    /// </summary>
    void RemoveFriendInReceivedList(int iIdx)
    {
        int idx = 0;
        for(int i = iIdx; i < m_realReceivedItems.Count; ++i)
        {
            idx = m_realReceivedItems[i].GetIndex() - 1;
            m_realReceivedItems[i].SetIndex(idx);
        }

        if( m_listReceived.Count > iIdx ) {
            m_listReceived.RemoveItem(iIdx, true);
            m_realReceivedItems.RemoveAt(iIdx);
        }

        m_textReceiveEmpty.gameObject.SetActive(m_realReceivedItems.Count <= 0);
    }

    /// <summary>
    /// Keeps one new-request mark on the received-list tab button while MapFriendV4Res has entries,
    /// and destroys it when the map is empty.
    /// </summary>
    void UpdateNewMark() {
        if (UserInfo.MapFriendV4Res.Count > 0)
        {
            if (m_objReqFriendNewMark == null)
                m_objReqFriendNewMark = UnityUtil.LoadNewMark(m_btnFellowship.transform, new Vector3(24, 6, -0.5f));
        }
        else if (m_objReqFriendNewMark != null )
        {
            Destroy(m_objReqFriendNewMark);
            m_objReqFriendNewMark = null;
        }
    }

    /// <summary>
    /// Shows loading and locks input while the server check runs. After the reply, a prefab without
    /// this component is destroyed and funcHide is called at once, so the caller is still told the
    /// popup ended.
    /// </summary>
    public static void InstantiateAndShow( DelegateHide funcHide ) {
        PluginManager.Instance.ShowLoading();
        UIManager.SafeLockInput();
        FishingReqCheck req = new FishingReqCheck();
        req.m_strAction = "friend_list_open";
        PhpManager.Instance.SendRequest( req, (FishingResCheck res)=> {
            PluginManager.Instance.HideLoading();
            UIManager.SafeUnlockInput();
            UnityEngine.Object prefabPopup = Resources.Load("UI/PopupPanel/PopupFriendV3Camera");
            GameObject goPopup = Instantiate( prefabPopup ) as GameObject;
            PopupFriendV3Camera popup = goPopup.GetComponent<PopupFriendV3Camera>();
            if ( null == popup ) {
                if (D.L) Debug.LogError("Resources.Load(PopupFriendV3Camera) -> GetComponent<PopupFriendV3Camera>() fail");
                Destroy(goPopup);
                if ( null != funcHide) {
                    funcHide();
                }
                return;
            }
            // An existing popup's component is destroyed and the new one becomes Instance before
            // Init. The new popup's Start then passes the Instance check.
            if( null != Instance ) {
                Destroy(Instance);
            }
            Instance = popup;
            popup.Init();
            popup.m_delegateHide = funcHide;
            popup.Show();                
        });
    }

    /// <summary>
    /// Clears the static Instance only if it still points to this popup, so a replaced popup cannot
    /// clear its successor. It also cancels any pending reward-icon load.
    /// </summary>
    void OnDestroy() {
        if ( this == Instance ) {
            Instance = null;
        }

        ItemLoader.CancelLoadIcon(this);
    }

    // ( DELEGATE ) CLOSE
    public delegate void DelegateHide();

    static Comparison<FriendV4Info> s_compareFriend;
}
