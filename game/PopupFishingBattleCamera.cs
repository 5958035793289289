/*
 * Drives the fishing battle popup. Show loads battle data, pushes the popup onto the camera stack
 * and runs Init, which fits the layout to the orthographic camera and branches on guest versus hub
 * account. For hub accounts the friend list is filled one page of 50 rows at a time by a coroutine
 * that builds rows in batches. DelegateListMove is hooked to list movement: it hides rows outside
 * the view and starts the next batch when the last built row scrolls in. Update asks visible rows
 * for images once scrolling stops and pulses a scale value. Hide stops loading, pops the popup and
 * destroys it after a short real-time wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupFishingBattleCamera : MonoBehaviour , IPopupCamera
{	
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it points at the live popup only while one exists;
    /// a second instance would overwrite it.
    /// </summary>
    public static PopupFishingBattleCamera Instance;

    public delegate void DelegateHide(PopupFishingBattleCamera popup);

    /// <summary>
    /// Seconds the idle phase of UpdateAnimationScale must exceed before another pulse of
    /// m_vRewardBtnScale starts.
    /// </summary>
    private const float m_fDelayTime = 1f;    
    /// <summary>
    /// Top of the pulse; UpdateBtnRewardAni clamps x and y to this and sets z to 1.
    /// </summary>
    private const float m_fMaxBtnAniScale = 1.15f;    

    /// <summary>
    /// Invoked once from Show after Init and BringIn; the empty default lets Show call it without a
    /// null check.
    /// </summary>
    public System.Action m_delShowAfter = delegate() { };
    public Camera m_camera;
    public UIPanel m_panel;
    public UIButton m_btnBack;
    public SpriteRoot m_imgBG;

    public Transform m_tmScreenBottom;
    public SpriteRoot m_imgTopBarBG;
    public SpriteRoot m_imgDescArea;
   
    public UIScrollList m_sclFriends;
    public UISlider m_sliderFriends;
    public UIScrollList m_sclLastInfo;
    public UISlider m_sliderLastInfo;
    public UIScrollList m_sclDesc;
    public GameObject m_objSliderBG;
    public GameObject m_objSlider;
    public UIScrollList m_sclDescForGuest;
    public GameObject m_objSliderBGForGuest;
    public GameObject m_objSliderForGuest;
    public PackedSprite m_imgSliderBG;
    public PackedSprite m_imgSliderLastInfoBG;

    public SpriteRoot m_imgPageBtnBG;
    public SpriteText m_textTitle;
    public GameObject m_objDescParent;
    public SpriteText m_textDesc;
    public SpriteText m_textLastInfoTitle;
    public UIButton m_btnPrevPage;
    public UIButton m_btnNextPage;
    public SpriteText m_textPageInfo;
    public SpriteText m_textFriendEmpty;
    public GameObject m_objForHubUser;    
    public GameObject m_objForGuestUser;
    public SpriteText m_textFriendEmptyForGuest;
    public SpriteText m_textHubBtn;
    public SpriteText m_textDescForGuest;

    public SpriteText m_textDescAboutHub;

    /// <summary>
    /// Row prefab cloned by SetFriendListItemAfter; a clone without a FishingBattleItem stays in
    /// the list but is not tracked in m_realitems.
    /// </summary>
    public GameObject m_prefabBattle;
    public GameObject m_prefabLastInfo;

    /// <summary>
    /// -1 means no page has been shown. SetFriendListItem refuses to rebuild a page equal to this,
    /// so ResetPrevPage must run before the same page can be reloaded.
    /// </summary>
    private int m_iPrevPageNo = -1;
	/// <summary>
	/// Page whose rows are being built; multiplied by m_iItemCntPerPage to turn a row position into
	/// a BattleInfo index.
	/// </summary>
	private int m_iCurrPageNo = -1;
    /// <summary>
    /// Rows per page: page n covers BattleInfo indices n*50 through n*50+49.
    /// </summary>
    private int m_iItemCntPerPage = 50;

    /// <summary>
    /// Rows built so far for the current page, in creation order; its Count decides where the next
    /// batch starts.
    /// </summary>
    List<FishingBattleItem> m_realitems   = new List<FishingBattleItem>();
    /// <summary>
    /// Rows found inside the visible band by DelegateListMove; Update drains it to request images
    /// once scrolling has stopped.
    /// </summary>
    List<FishingBattleItem> m_showitems = new List<FishingBattleItem>();
    
    /// <summary>
    /// Set when page 0 has battle data; it picks between the two empty-list messages in
    /// SetFriendListItemAfter.
    /// </summary>
    private bool m_bExistBattleFriend = false;
	
    public DelegateHide m_delegateHide = null;
    /// <summary>
    /// True while a run started by SetFriendListItem is building rows; cleared at the end of that
    /// run or by Hide.
    /// </summary>
    private bool m_bFriendLoading = false;

    /// <summary>
    /// Set by HideAfter so a running row-building loop stops creating rows for a popup that is
    /// going away.
    /// </summary>
    bool m_destroy = false;

    float m_fElapsedTime = 0f;

    bool m_bScaleUp = true;
    public Vector3 m_vRewardBtnScale = Vector3.one;

    bool m_bScaleAni = false;

    /// <summary>
    /// Number of times the pulse has reached its top; the pulse ends at the bottom only once this
    /// is above 1, that is, after two peaks.
    /// </summary>
    int m_iLoopCnt = 0;

    public UnityEngine.Camera GetCamera()
    {
        return this.m_camera;
    }

    /// <summary>
    /// Back-key handler; it goes through OnExit, so it leaves the scene instead of only hiding the
    /// popup.
    /// </summary>
    public void OnEscape()
    {
        if (D.L)
        {
            Debug.LogError("OnEscape");
        }

        this.OnExit();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {

        // Calls HideLoading as many times as m_nLoadingcount reports when the popup starts.
        for (int i = 0; i < PluginManager.Instance.m_nLoadingcount; i++)
        {
            PluginManager.Instance.HideLoading();
        }        
    }

    /// <summary>
    /// Builds layout and content; runs from Show and again when RefreshCurrentPage gets fresh data.
    /// The top bar is stretched to 1.1 times the world width and placed with its pivot 0.4 of its
    /// height below the screen top; with orthographic size 100 and bar height 20 it sits at y 92.
    /// </summary>
    private void Init()
    {        
        BattleInfo.m_bNewMark = false;
        m_bExistBattleFriend = false;
        
        Vector2 vWorldPos;
        UnityUtil.GetResolutionWorldSpace(this.GetCamera() , out vWorldPos);

        m_imgTopBarBG.SetWidth(vWorldPos.x * 1.1f);                
        Transform tmTopbar = m_imgTopBarBG.transform;
        Vector3 vTopLocalPos = tmTopbar.localPosition;
        vTopLocalPos.x = 0f;
        vTopLocalPos.y = m_camera.orthographicSize - m_imgTopBarBG.height * 0.4f;
        tmTopbar.localPosition = vTopLocalPos;

        m_imgBG.SetWidth(m_imgTopBarBG.width);
        // 2.2 half-heights is 1.1 times the visible height, so the background overhangs both
        // edges.
        m_imgBG.SetHeight(m_camera.orthographicSize * 2.2f);

        SetDefaultLocalization();
        SetSriptWithMethodToInvoke();
        SetScrollListSize();

        // Guests get the last-result panel and a fixed description; the page bar, hub-only objects
        // and friend list are destroyed.
        if (Hub2Manager.Instance.IsGuest)
        {
            SetLastInfoUI();           
            m_objForGuestUser.SetActive(true);
            UnityUtil.SetButtonScript(this);
            //화면 밖의 Objects
            GameObject.Destroy(m_imgPageBtnBG.gameObject);
            GameObject.Destroy(m_objForHubUser);
            GameObject.Destroy(m_sclFriends.gameObject);

            m_sclDescForGuest.ClearList(true);

            // The description goes in as one scroll-list item cloned from the text object, so long
            // text can scroll; SetDescSlider then hides the slider when the text fits.
            IUIListObject iUIListObject = m_sclDescForGuest.CreateItem(m_textDescForGuest.gameObject);
            SpriteText text = iUIListObject.gameObject.GetComponent<SpriteText>();
            text.LocalizedText = "#FishingBattleDescForGuest";

            m_sclDescForGuest.UpdateCamera();

            SetDescSlider();
        }
        else
        {            
            GameObject.Destroy(m_objForGuestUser);
            SetLastInfoUI();

            // Below level 16 a dialog shows and closing it exits, so no list is built. On first
            // entry a guide dialog comes first and the list is built only when it closes.
            if (UserInfo.Data.m_iLevel < 16)
            {
                ShowNpcDialog("#BattleLevelLimit", () =>
                {
                    OnExit();
                }
                );
            }
            else if (BattleInfo.IsFirstEnter == true)
            {
                ShowNpcDialog("#BattleFirstEnterGuide", () =>
                {
                    SetFishingBattleList();
                }
                );
            }
            else
            {                
                SetFishingBattleList();
            }            
            
            m_sclDesc.ClearList(true);
            IUIListObject iUIListObject = m_sclDesc.CreateItem(m_textDesc.gameObject);
            SpriteText text = iUIListObject.gameObject.GetComponent<SpriteText>();
            // Copies the already localized text that SetDefaultLocalization placed in m_textDesc.
            text.LocalizedText = m_textDesc.Text;

            m_sclDesc.UpdateCamera();

            SetDescSlider();
        }

        // DelegateListMove does both row culling and batch loading for the friend list.
        m_sclFriends.m_delegateMove = DelegateListMove;
        
    }

    /// <summary>
    /// Text height is estimated as characterSize per displayed line plus lineSpacing between lines;
    /// 6 lines of size 4 with spacing 1 give 24 + 5 = 29. The slider and its background are hidden
    /// only when the view is taller than that; otherwise they are left as they are.
    /// </summary>
    private void SetDescSlider()
    {
        if (Hub2Manager.Instance.IsGuest)
        {
            float fSclDescHeight = m_sclDescForGuest.viewableArea.y;
            float fLineCnt = m_textDescForGuest.GetDisplayLineCount();
            float fTextHeight = (m_textDescForGuest.characterSize * fLineCnt) + (m_textDescForGuest.lineSpacing * (fLineCnt - 1f));
            if (fSclDescHeight > fTextHeight)
            {
                m_objSliderForGuest.SetActive(false);
                m_objSliderBGForGuest.SetActive(false);
            }
        }
        else
        {
            float fSclDescHeight = m_sclDesc.viewableArea.y;
            float fLineCnt = m_textDesc.GetDisplayLineCount();
            float fTextHeight = (m_textDesc.characterSize * fLineCnt) + (m_textDesc.lineSpacing * (fLineCnt - 1f));
            if (fSclDescHeight > fTextHeight)
            {
                m_objSlider.SetActive(false);
                m_objSliderBG.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Opens an NPC dialog for the localization key and runs delClose when it closes; Init uses
    /// this to put off exiting or building the list.
    /// </summary>
    private void ShowNpcDialog(string strKeyword, PopupNpcDialogCamera.DelegateClose delClose)
    {
        DebugUtil.Log("ShowNPCDialog()");
        PopupNpcDialogCamera popup = PopupNpcDialogCamera.Instantiate();
        popup.m_delegateClose = delClose;

        NpcDialogUISytle uiStyle = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, NpcType.Victor, 0.8f);

        popup.ShowCustomDialog(strKeyword, uiStyle);
    }

    #region INITIALIZE

    private void SetDefaultLocalization()
    {
        m_textTitle.LocalizedText = "#FishingBattleTitle";
        // Stored as resolved text rather than a key, because Init copies m_textDesc.Text into the
        // scroll item.
        m_textDesc.LocalizedText = Localization.Get("#FishingBattleDesc");
        m_textLastInfoTitle.LocalizedText = "#BattleLastInfoTitle";
        m_textFriendEmpty.LocalizedText = string.Empty;
        
        if (Hub2Manager.Instance.IsGuest)
        {
            m_textDescAboutHub.LocalizedText = "#GuestBattleDesc";
            m_textHubBtn.LocalizedText = "#ButtonJoin";
            m_textDescForGuest.LocalizedText = "#FishingBattleDescForGuest";
            m_textFriendEmptyForGuest.LocalizedText = "#BattleFriendEmpty";            
        }
    }

    private void SetSriptWithMethodToInvoke()
    {
        UnityUtil.SetButtonScript(this);
    }

    /// <summary>
    /// Fits the friend list between the bottom page bar and the space under the top bar and
    /// description. Example: orthographic size 100, page bar at local y 10 with height 12, top bar
    /// height 20, description height 30. The bar top is -100+10+12 = -78, the area top is 100-12-30
    /// = 58, so the list is 136 tall.
    /// </summary>
    private void SetScrollListSize()
    {
        float fScreenHalfHeight = m_camera.orthographicSize;
        float fScreenBottom = -fScreenHalfHeight;
        float fPageBtnBarPos = fScreenBottom + m_imgPageBtnBG.transform.localPosition.y + m_imgPageBtnBG.height;
        float fScreenTop = fScreenHalfHeight - (m_imgTopBarBG.height * 0.6f) - m_imgDescArea.height;
        float fAreaHeight = fScreenTop - fPageBtnBarPos;
        

        float fbottomSpace = 15f;

        if (Hub2Manager.Instance.IsGuest == false)
        {
            Vector2 vSrollFriendArea = m_sclFriends.viewableArea;
            vSrollFriendArea.y = fAreaHeight;
            m_sclFriends.viewableArea = vSrollFriendArea;
            m_sclFriends.UpdateCamera();

            // The slider spans 88% of the area, and its background is 14 units wider than the
            // slider.
            m_sliderFriends.SetWidth(fAreaHeight * 0.88f);
            m_imgSliderBG.SetWidth(m_sliderFriends.width + fbottomSpace - 1f);

            Vector3 vPos = m_sclFriends.transform.localPosition;
            // Places the list centre 0.53 of the area below its top; for a 136-tall area starting
            // at 58 that is 58 - 72.08 = -14.08.
            vPos.y = fScreenTop - (fAreaHeight * 0.53f);

            m_sclFriends.transform.localPosition = vPos;
        }
        Vector3 vPos2 = m_tmScreenBottom.localPosition;
        vPos2.y = fScreenBottom;
            
        m_tmScreenBottom.localPosition = vPos2;

        Transform tmLastInfoTItlePOs = m_textLastInfoTitle.transform;
        Vector2 vLastInfoSrollArea = m_sclLastInfo.viewableArea;
        float fBettomSpace = 2f;
        // Height from the screen bottom up to three character heights below the title, taken
        // relative to the page bar. With bottom -100, bar top -78, title y 20 and size 4:
        // -78+20-12 = -70, so 100-70 = 30, then minus 2 gives 28.
        vLastInfoSrollArea.y = Mathf.Abs( fScreenBottom) - Mathf.Abs( fPageBtnBarPos + tmLastInfoTItlePOs.localPosition.y - m_textLastInfoTitle.characterSize * 3f);
        vLastInfoSrollArea.y -= fBettomSpace;
        m_sclLastInfo.viewableArea = vLastInfoSrollArea;
        m_sclLastInfo.UpdateCamera();

        // The slider takes 65% of that height, and its background is 7 units wider.
        m_sliderLastInfo.SetWidth(vLastInfoSrollArea.y * 0.65f);
        fbottomSpace = 9f;
        m_imgSliderLastInfoBG.SetWidth(m_sliderLastInfo.width + fbottomSpace - 2f);        
    }

    #endregion

    #region LIST

    void SetFishingBattleList()
    {
        m_sclFriends.ClearList(true);        
        SetFriendListItem(0);
        return;                
    }

    public void ResetPrevPage()
    {
        m_iPrevPageNo = -1;
    }

    /// <summary>
    /// Asks the server for battle data. On success it clears the page guard, rebuilds BattleInfo's
    /// lists and reruns Init, which redoes the layout and starts again from page 0. On failure it
    /// shows the protocol error and leaves the popup as it is.
    /// </summary>
    public void RefreshCurrentPage()
    {
        FishingReqBattleGet req = new FishingReqBattleGet();
        PhpManager.Instance.SendRequest(req,
        (FishingResBattleGet res) =>
        {
            PluginManager.Instance.HideLoading();
            if (res.IsReturnFail)
            {
                PopupCamera.ShowProtocolErrorMsg(res);
                return;
            }

            if (D.L)
            {
                Debug.Log("FishingReqGetFishingBattle success. UserInfo.ListFishingBattle.Count : " + UserInfo.ListFishingBattle.Count);
            }

            ResetPrevPage();

            BattleInfo.SetBattleDataList();
            Init();
        }
        );
    }

    /// <summary>
    /// The visible band is the list's viewable height centred on its world y, widened by a fixed
    /// margin on each side so rows just outside still count as visible.
    /// </summary>
    void DelegateListMove()
    {
        float fItemHalfHeight = 5.261445f * 2f;
        float fViewHeight = m_sclFriends.viewableArea.y / 2f;
        float fListViewPosY = m_sclFriends.transform.position.y;
        float fAreaTop = fListViewPosY + fViewHeight + fItemHalfHeight;
        float fAreaBot = fListViewPosY - fViewHeight - fItemHalfHeight;

        m_showitems.Clear();
        int iMax = BattleInfo.GetCount();
        // Exclusive end index of the current page (100 for page 1); iMax becomes the smaller of
        // that and the total count.
        int iPageCnt = (m_iCurrPageNo * m_iItemCntPerPage + m_iItemCntPerPage);
        if (iMax > iPageCnt)
        {
            iMax = iPageCnt;
        }

        bool bCheckNextLoad = false;
        bool bInitializing = false;

        foreach (FishingBattleItem m_realitem in m_realitems)
        {
            float fCurrY = m_realitem.m_tm.position.y;
            float fOldY = m_realitem.m_fOldY;
            // -9999 marks a row never checked before. Once any row has it, bInitializing stays
            // true for the rest of this pass, so every later row is shown or hidden outright and
            // no batch is requested.
            if (fOldY == -9999f)
            {
                bInitializing = true;
            }

            m_realitem.m_fOldY = fCurrY;
            // b1 means outside the band now and b2 means outside before; visibility only changes
            // when a row crosses the band edge.
            bool b1 = fCurrY > fAreaTop || fCurrY < fAreaBot;
            bool b2 = fOldY > fAreaTop || fOldY < fAreaBot;

            if (b1 != b2 || bInitializing == true)
            {
                if (b1)
                {
                    m_realitem.gameObject.SetActive(false);
                }
                else
                {
                    m_realitem.gameObject.SetActive(true);
                    int iPrevIdx = m_iCurrPageNo * m_iItemCntPerPage;
                    // A batch is requested only when the row entering the band is the last one
                    // built and the page still has unbuilt rows. Example: page 0, 10 rows built,
                    // row 9 enters, 30 battles: the next batch covers 10 to 20.
                    if (bInitializing == false && m_realitems.Count < iMax && m_realitems.Count - 1 == (m_realitem.GetIndex() - iPrevIdx))
                    {                        
                        bCheckNextLoad = true;
                    }
                }
            }

            // Every row inside the band is queued for an image request, whether or not it just
            // changed.
            if (b1 == false)
            {
                m_showitems.Add(m_realitem);
            }
        }

        if (bCheckNextLoad)
        {
            bCheckNextLoad = false;
            int iItemCntPerLoading = 10;
            // The next batch starts at the count of built rows plus the page offset, and
            // holds up to 10 rows, clamped to the page end.
            int iNextIdx = m_realitems.Count + m_iCurrPageNo * m_iItemCntPerPage; 
            int iEndIdx = iNextIdx + iItemCntPerLoading;

            if (iEndIdx > iPageCnt)
            {
                iEndIdx = iPageCnt;
            }

            // Unlike SetFriendListItem, this start does not set m_bFriendLoading.
            StartCoroutine(SetFriendListItemAfter(m_iCurrPageNo, iNextIdx, iEndIdx, iItemCntPerLoading));
        }
    }

    /// <summary>
    /// Starts showing a page. If a first batch is still loading, it clears the flag and returns
    /// without switching pages, so the button has to be pressed again.
    /// </summary>
    private void SetFriendListItem(int iPageNo)
    {
        if (m_bFriendLoading == true)
        {
            if (D.L)
            {
                Debug.LogError("m_bFriendLoading : " + m_bFriendLoading);
            }
            m_bFriendLoading = false;
            StopCoroutine("SetFriendListItemAfter");
            return;
        }
        
        // Asking for the page already shown does nothing until ResetPrevPage runs.
        if (m_iPrevPageNo != iPageNo)
        {
            m_iCurrPageNo = iPageNo;
            m_iPrevPageNo = m_iCurrPageNo;
        }
        else
        {            
            if (D.L)
            {
                Debug.LogWarning("Same page : " + m_iPrevPageNo);
            }
            return;
        }


        if (D.L)
        {
            Debug.Log("SetFriendListItem iPageNo= " + iPageNo + ", m_bFriendLoading : " + m_bFriendLoading);
        }

        m_sclFriends.ClearList(true);
        m_realitems.Clear();

        // Page 0 enables only Next; any other page enables only Prev.
        if (iPageNo == 0)
        {
            m_btnPrevPage.controlIsEnabled = false;
            m_btnNextPage.controlIsEnabled = true;
        }
        else
        {
            m_btnPrevPage.controlIsEnabled = true;
            m_btnNextPage.controlIsEnabled = false;
        }

        m_btnPrevPage.gameObject.SetActive(true);
        m_btnNextPage.gameObject.SetActive(true);
        m_btnPrevPage.scriptWithMethodToInvoke = this;
        m_btnNextPage.scriptWithMethodToInvoke = this;
        // Shows the page over a fixed total of 2, for example "1/2".
        m_textPageInfo.LocalizedText = string.Format("{0}/{1}",(iPageNo + 1), 2);       

        int iLoadingOffset = 10;

        // The first batch is the page's first 10 rows, capped at the total; page 1 with 57 battles
        // builds indices 50 to 57.
        int iStartIdx = iPageNo * m_iItemCntPerPage;
        int iEndIdx = iStartIdx + iLoadingOffset;
        if (iEndIdx > BattleInfo.GetCount())
        {
            iEndIdx = BattleInfo.GetCount();
        }

        if (BattleInfo.GetFriendDataList() != null && BattleInfo.GetCount() > 0)
        {
            if (iPageNo == 0)
            {
                m_bExistBattleFriend = true;
            }
            m_textFriendEmpty.LocalizedText = string.Empty;
            m_bFriendLoading = true;
            StartCoroutine(SetFriendListItemAfter(iPageNo, iStartIdx, iEndIdx, iLoadingOffset));
        }
        else
        {
          
            m_textFriendEmpty.LocalizedText = "#BattleFriendEmpty";
        }
    }


	/// <summary>
	/// Shows the loading indicator and waits one frame, then builds rows from iStartIdx up to
	/// iEndIdx, exclusive, capped at the page end. Indices with no data or an empty hub_id are
	/// skipped but still used up, so a batch can add fewer rows than its size.
	/// </summary>
	private IEnumerator SetFriendListItemAfter(int iPageNo, int iStartIdx, int iEndIdx, int iLoadOffset)
    {
        PluginManager.Instance.ShowLoading();
        yield return null;
        FriendBattleData friendData = null;
        int iMaxIdx = iPageNo * m_iItemCntPerPage + m_iItemCntPerPage;

        if (iEndIdx > iMaxIdx)
        {
            iEndIdx = iMaxIdx;
        }
        for (int i = iStartIdx; i < iEndIdx; i++)
        {
            // Stops once the index runs past the last battle.
            if (i > BattleInfo.GetCount() - 1)
            {
                break;
            }
            friendData = BattleInfo.GetFriendData(i);

            if (m_destroy == true)
            {
                break;
            }

            if(friendData == null || friendData.m_friendData.hub_id.Length < 1)
            {
                continue;
            }

            IUIListObject iUIListObject = m_sclFriends.CreateItem(m_prefabBattle);


            FishingBattleItem item = iUIListObject.gameObject.GetComponent<FishingBattleItem>();

            if (item == null)
            {
                continue;
            }

            // Passes the absolute BattleInfo index; DelegateListMove subtracts the page start to
            // turn it back into a position in m_realitems.
            item.Set(i, friendData);

            m_realitems.Add(item);
        }

        // If nothing was built, "#Friend_Empty" shows when page 0 had data and the battle-empty
        // text shows otherwise.
        if (m_sclFriends.Count == 0)
        {
            if (m_bExistBattleFriend)
            {
                m_textFriendEmpty.LocalizedText = "#Friend_Empty";
            }
            else
            {
                m_textFriendEmpty.LocalizedText = "#BattleFriendEmpty";
            }
        }
        yield return null;
        // Cleared here for every run, including batches started by DelegateListMove.
        m_bFriendLoading = false;
        PluginManager.Instance.HideLoading();
    }
    #endregion

    #region LASTINFO

    /// <summary>
    /// Fills the last-result list with the most recent logs, newest first. With no logs, one
    /// placeholder row set up through InitForGuest is shown instead.
    /// </summary>
    private void SetLastInfoUI()
    {
        m_sclLastInfo.ClearList(true);

        IUIListObject iUIListObject = null;
        FishingBattleLastInfoItem lastInfoItem = null;

        if (D.L)
        {
            Debug.LogWarning("UserInfo.ListFishingBattleLog.Count : " + UserInfo.ListFishingBattleLog.Count);
        }

        if (UserInfo.ListFishingBattleLog.Count == 0)
        {
            iUIListObject = m_sclLastInfo.CreateItem(m_prefabLastInfo);
            lastInfoItem = iUIListObject.gameObject.GetComponent<FishingBattleLastInfoItem>();
            lastInfoItem.InitForGuest();
            return;
        }

        string strMyHubId = string.Empty;
        string strFishName = string.Empty;
        string strLength = string.Empty;
        string strInfo = string.Empty;

        BattleData data;
        Hub2UserInfo hub2UserInfo = null;
        // Sorts the shared log list in place, newest date first, so other readers of
        // UserInfo.ListFishingBattleLog see it in this order too.
        UserInfo.ListFishingBattleLog.Sort(
            (FishingBattleLog a, FishingBattleLog b) =>
        {
            if (a.date > b.date)
            {
                return -1;
            }
            else if (a.date < b.date)
            {
                return 1;
            }
            return 0;
        });

        FishingBattleLog fishLog = null;
        // Examines at most five logs. A log skipped for an unknown user or a bad type still uses
        // one of the five, and the row already created for it is left unfilled.
        for (int i = 0; i < 5; i++)
        {
            if (i >= UserInfo.ListFishingBattleLog.Count)
            {
                break;
            }

            fishLog = UserInfo.ListFishingBattleLog[i];
            iUIListObject = m_sclLastInfo.CreateItem(m_prefabLastInfo);
            lastInfoItem = iUIListObject.gameObject.GetComponent<FishingBattleLastInfoItem>();

            // hub db
            hub2UserInfo = Hub2Manager.Instance.GetHub2UserInfo(fishLog.hub_uid);
            if (hub2UserInfo != null)
            {
                strMyHubId = hub2UserInfo.hub_id;
            }
            else
            {
                continue;
            }


            // type => 1(victory), 2(defeat), 3(draw)
            if (fishLog.type < 1 || fishLog.type > 3)
            {
                continue;
            }


            data = GameData.GetBattleData(fishLog.fish_id);
            strFishName = Localization.Get(fishLog.fish_id);

            if (data != null)
            {
                // A victory adds count length steps and other results add count-1. With base 30,
                // step 2 and a defeat with count 4, the length is 30 + 2*3 = 36.
                int iAppendLength = fishLog.type == 1 ? (fishLog.count) : (fishLog.count - 1);
                strLength = Localization.GetLengthOfFish(data.m_fBaseLength + (data.m_fIncreaseLength * iAppendLength));
            }
            else
            {
                strLength = Localization.GetLengthOfFish(0f);
            }

            // The key suffix is the result type (1 to 3), filled with the hub id, fish name and
            // length.
            strInfo = Localization.Get("#BattleLastInfoType" + fishLog.type, strMyHubId, strFishName, strLength);
            lastInfoItem.Init(strInfo, fishLog.date.Date.ToString("yyyy-MM-dd"));
        }
    }

    #endregion

    void Update()
    {        
        // Images are requested only while the list is still. The queue is then cleared, so the
        // rows gathered by one DelegateListMove pass are requested once.
        if (m_sclFriends.IsScrolling == false)
        {
            foreach (FishingBattleItem item in m_showitems)
            {
                item.RequestImage();
            }
            m_showitems.Clear();
        }
        
        UpdateAnimationScale();
    }

    /// <summary>
    /// Alternates an idle wait of over one second with a pulse; UpdateBtnRewardAni ends the pulse
    /// by clearing m_bScaleAni, which restarts the wait.
    /// </summary>
    void UpdateAnimationScale()
    {
        if (m_bScaleAni == false)
        {
            m_fElapsedTime += Time.deltaTime;
            if (m_fElapsedTime > m_fDelayTime)
            {
                m_fElapsedTime = 0f;
                m_iLoopCnt = 0;
                m_bScaleAni = true;
            }
        }

        if (m_bScaleAni)
        {
            UpdateBtnRewardAni(1.2f);
        }
    }

    /// <summary>
    /// Moves the scale by fSpeed per second between 1 and 1.15, so one rise at speed 1.2 takes
    /// about 0.125 s. At the top it turns down and counts a peak. Below 1 it stops after more than
    /// one peak and otherwise rises again.
    /// </summary>
    void UpdateBtnRewardAni(float fSpeed)
    {
        if (m_bScaleUp)
        {
            m_vRewardBtnScale += Vector3.one * (Time.deltaTime * fSpeed);
        }

        else
        {
            m_vRewardBtnScale -= Vector3.one * (Time.deltaTime * fSpeed);
        }

        if (m_vRewardBtnScale.x > m_fMaxBtnAniScale)
        {
            m_bScaleUp = false;
            m_vRewardBtnScale = new Vector3(m_fMaxBtnAniScale, m_fMaxBtnAniScale, 1f);
            ++m_iLoopCnt;
        }

        else if (m_vRewardBtnScale.x < 1f)
        {
            if (m_iLoopCnt > 1)
            {
                m_bScaleAni = false;
                m_vRewardBtnScale = Vector3.one;
            }

            m_bScaleUp = true;
            m_vRewardBtnScale = Vector3.one;
        }
    }

    void OnHub()
    {
        if (D.L)
        {
            Debug.Log("OnHub");
        }
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        // Opens the hub login view from the guest panel's join button.
        PluginManager.Instance.ShowHubLoginView();       
    }

    void OnPrevPage()
    {
        if (D.L)
        {
            Debug.LogWarning("OnPrevPage");
        }
        // Input is locked for 0.1 s before the page is rebuilt; the Prev button always returns to
        // page 0.
        PluginManager.LockInputTimer(0.1f);
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        SetFriendListItem(0);
    }

    void OnNextPage()
    {        
        if (D.L)
        {
            Debug.LogWarning("OnNextPage");
        }
        PluginManager.LockInputTimer(0.1f);
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        // Next always goes to page 1, the only other page.
        SetFriendListItem(1);        
    }

    void OnExit()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);

        // Battle missions return to the main scene; other cases go through BattleInfo.EscapeScene.
        if (BattleInfo.IsBattleMission() == true)
        {
            UnityScene.GoMain();
        }
        else
        {
            BattleInfo.EscapeScene();
        }
    }

    /// <summary>
    /// Call after Instantiate. Battle data is loaded before Init because Init and the list builder
    /// read BattleInfo, and the popup is pushed onto the camera stack before its panel is brought
    /// in.
    /// </summary>
    public void Show()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
        BattleInfo.SetBattleDataList();

        PopupCameraManager.Push(this, this.GetType().ToString());        
        this.Init();
        m_panel.BringIn();

        m_delShowAfter();

        if (BattleInfo.LastNotice != null)
        {
            // A pending notice is shown once and then cleared so it does not show again.
            PopupCamera.InstantiateSimple(BattleInfo.LastNotice);
            BattleInfo.LastNotice = null;
        }

        if (BattleInfo.m_iMyTurnCount > 0)
        {
            UserInfo.IsBattleExist = true;
        }
        else
        {
            UserInfo.IsBattleExist = false;
        }

      
    }

    public void Hide()
    {
        // Clears the loading flag before the hide starts.
        if (m_bFriendLoading == true)
        {
            m_bFriendLoading = false;
            StopCoroutine("SetFriendListItemAfter");
        }

        StartCoroutine(HideAfter());
    }

    /// <summary>
    /// Sets m_destroy and waits two frames so a running row loop can see it, then pops and
    /// dismisses the panel and calls m_delegateHide. The object is destroyed after 0.5 s of real
    /// time, which keeps counting even when timeScale is 0.
    /// </summary>
    private IEnumerator HideAfter()
    {
        float fStart = 0f;		
        m_destroy = true;
        yield return null;
        yield return null;

        PopupCameraManager.Pop(this);
        m_panel.Dismiss();
		
        if (m_delegateHide != null)
        {
            m_delegateHide(this);
        }
        
        for (fStart = Time.realtimeSinceStartup; Time.realtimeSinceStartup - fStart < 0.5f;)
        {
            yield return null;
        }

        Destroy(this.gameObject);
    }

    /// <summary>
    /// Loads the popup prefab from Resources and returns its component, or null if the prefab is
    /// missing or lacks the component; in that case the stray instance is destroyed. The caller
    /// still has to call Show.
    /// </summary>
    static public PopupFishingBattleCamera Instantiate()
    {
        UnityEngine.Object obj = UnityEngine.Resources.Load("UI/PopupPanel/PopupFishingBattleCamera");
        if (null == obj)
        {
            if (D.L)
            {
                Debug.LogError("Resources.Load(PopupFishingBattleCamera) fail");
            }
            return null;
        }

        GameObject goInstantiate = GameObject.Instantiate(obj) as GameObject;
        PopupFishingBattleCamera popup = goInstantiate.GetComponent<PopupFishingBattleCamera>();
        if (null == popup)
        {
            if (D.L)
            {
                Debug.LogError("Resources.Load(PopupFishingBattleCamera) -> GetComponent<PopupFishingBattleCamera>() fail");
            }

            Destroy(goInstantiate);
            return null;
        }

        return popup;
    }

    void OnBlockInput()
    {
        if (D.L)
        {
            Debug.Log("OnBlockInput");
        }
    }
}
