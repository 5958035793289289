/*
 * Shows a popup camera that lists the friends stored in ReceivePearlPointSingleton's
 * received-point dictionary, then animates the player's pearl point total counting up from its
 * earlier value. InstantiateAndShow loads the prefab, Init resets state and reads the totals from
 * UserInfo, and Show pushes the camera onto PopupCameraManager and builds the list. Friends are
 * split into pages of m_iItemCntPerPage, and a chained coroutine fills each page in batches of
 * ten, with m_bFriendLoading and m_coFriendLoading tracking the running batch. While the list
 * scrolls, DelegateListMove turns rows on or off by position, and Update asks visible rows for
 * images once scrolling stops. Hide releases images and particles, pops the camera and destroys
 * the object after half a second.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PopupFriendPxpCamera : MonoBehaviour, IPopupCamera
{
    /// <summary>
    /// Number of rows visible at once. It also sets how many fly-to-total effects Init creates and
    /// how many leading rows record a particle start position.
    /// </summary>
    private const int iViewableItemCnt = 4;

    private Camera m_cam;
    public UIPanel m_mainPanel;
    public SpriteText m_textTitle;
    public SpriteText m_textDesc;
    public SpriteRoot m_imgBlack;
    public UIButton m_btnToolTips;
    public UIButton m_btnToolTipsHelper;
    public SpriteText m_textPearlPoint;
    public SpriteText m_textPearlPointAni;

    public UIButton m_btnClose;
    public UIButton m_btnPrevPage;
    public UIButton m_btnNextPage;
    public SpriteText m_textPageInfo;

    public UIScrollList m_list;
    public GameObject m_objScrollSlider;
    public GameObject m_objScrollBG;
    public PopupFriendV3Item m_item;

    public delegate void DelegateHide();
    public DelegateHide m_delegateHide;

    /// <summary>
    /// Friend infos in sorted order, indexed by SetFriendListItemAfter; Init clears it before each
    /// fill.
    /// </summary>
    private List<FriendV4Info> m_listSource = new List<FriendV4Info>();
    /// <summary>
    /// Rows created for the current page, walked by DelegateListMove and HideAfter.
    /// </summary>
    private List<PopupFriendV3Item> m_realitems = new List<PopupFriendV3Item>();
    /// <summary>
    /// Rows inside the visible band, filled by DelegateListMove and drained by Update.
    /// </summary>
    private List<PopupFriendV3Item> m_showitems = new List<PopupFriendV3Item>();

    /// <summary>
    /// Both start at -1 so the first request for page 0 is not rejected as a repeat of the same
    /// page.
    /// </summary>
    private int m_iPrevPageNo = -1;
    private int m_iCurrPageNo = -1;
    /// <summary>
    /// Page 0 covers indexes 0-49 and page 1 covers 50-99.
    /// </summary>
    private int m_iItemCntPerPage = 50;
    /// <summary>
    /// Start and end values of the count-up; the end value is clamped to m_maxPearlPoint in Init.
    /// </summary>
    private int m_prePearlSumPoint;
    private int m_curPearlSumPoint;
    private int m_maxPearlPoint;
    private bool m_bFriendLoading = false;
    /// <summary>
    /// Set by HideAfter so a batch coroutine still running stops creating rows.
    /// </summary>
    private bool m_destroy;
    private Coroutine m_coFriendLoading;

    public Transform m_tmParticleEndPosition;
    public ParticleSystem m_fxAddExpParticle1;
    public ParticleSystem m_fxAddExpParticle2;
    private List<PearlAddExpEffect> m_arrayFxPearlAddExp = new List<PearlAddExpEffect>();
    private List<Transform> m_tmParticlePosition = new List<Transform>();
    private ToolTip m_pointToolTip;

    public Camera GetCamera()
    {
        return m_cam;
    }

    private void Start()
    {
        m_cam = this.gameObject.transform.GetComponent<Camera>();
        UnityUtil.CheckRenderCamera(this, m_cam);

        UnityUtil.SetResize3x3(this);
        UnityUtil.SetButtonScript(this);

        // Normal card list. Only 4 cards appear
        m_list.slider.SetSize((m_list.viewableArea.y - 14f), m_list.slider.height);
        // Every move of the list re-runs the visibility pass.
        m_list.m_delegateMove = DelegateListMove;
    }

    private void Update()
    {
        // Images are requested only once the list is still. Clearing afterwards means each row
        // collected by the last visibility pass is asked once until the next move refills the set.
        if (m_list.IsScrolling == false)
        {
            foreach (PopupFriendV3Item item in m_showitems)
            {
                item.RequestImage();
            }
            m_showitems.Clear();
        }
    }

    private void Init()
    {
        if (D.L)
            Debug.Log("PopupFriendPxpCamera init");

        m_tmParticlePosition.Clear();

        // Clear data
        m_listSource.Clear();

        // Basic member init
        if (m_cam == null)
            m_cam = this.gameObject.transform.GetComponent<Camera>();
        m_cam.enabled = false;

        // Count of friends who sent points, shown in the first paragraph of the description.
        int recv = ReceivePearlPointSingleton.m_dicReceivePearlPointInfo.Count;
        string strDesc = Localization.Get("#Pearl_FriendHelper_Desc1", recv) + "\r\n\r\n" + Localization.Get("#Pearl_FriendHelper_Desc2", UserInfo.m_iTotalRecvPearlPoint); ;
        m_textDesc.LocalizedText = strDesc;
        m_maxPearlPoint = UserInfo.m_iPearlPointMax;

        // Clamps the shown total; for example points 120 with max 100 give 100.
        if (UserInfo.Data.m_iPearlPoint <= UserInfo.m_iPearlPointMax)
            m_curPearlSumPoint = UserInfo.Data.m_iPearlPoint;
        else
            m_curPearlSumPoint = UserInfo.m_iPearlPointMax;

        // The starting value for the count-up is the previous points only when points rose.
        // Otherwise it starts at the shown total.
        if (UserInfo.Data.m_iPearlPoint - UserInfo.m_iPrePearlPoint > 0)
            m_prePearlSumPoint = UserInfo.m_iPrePearlPoint;
        else
            m_prePearlSumPoint = m_curPearlSumPoint;

        string strPoint = string.Format("{0} / {1}", m_prePearlSumPoint, m_maxPearlPoint);
        m_textPearlPoint.Text = strPoint;
        // effect라벨 숨기기
        Color tmColor = m_textPearlPointAni.Color;
        // Alpha zero keeps the gain label invisible until PearlPointTextPlay2 colors it.
        tmColor.a = 0f;
        m_textPearlPointAni.Color = tmColor;
        m_textPearlPointAni.Text = string.Empty;


        m_textTitle.LocalizedText = "#Pearl_FriendHelper_Title";
        m_btnClose.LocalizedText = "#ButtonOK";

        m_objScrollSlider.SetActive(true);

        // One effect instance per viewable row; PearlParticleAniPlay pairs them by index with
        // m_tmParticlePosition.
        Object fxPrefab = Resources.Load("Effect/Prefabs/Fx_Pearl_AddFriend");

        for (int i = 0; i < iViewableItemCnt; ++i)
        {
            GameObject obj = Instantiate(fxPrefab) as GameObject;
            m_arrayFxPearlAddExp.Add(obj.GetComponent<PearlAddExpEffect>());
        }

    }

    public void Show()
    {
        StartCoroutine(ShowAfter());
    }
    private IEnumerator ShowAfter()
    {
        // Pushed before the one-frame wait, then the camera is enabled, the backdrop fades in and
        // the panel slides in.
        PopupCameraManager.Push(this, this.GetType().ToString());
        yield return null;

        this.gameObject.SetActive(true);
        m_cam.enabled = true;

        StartCoroutine(AniBlack(0.5f, TimeAnimation.Ani.BeginShow));

        m_mainPanel.BringIn();

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

        // m_item is the template that rows are cloned from, so it is moved to a hidden layer and
        // switched off rather than shown.
        UnityUtil.SetLayerRecursively(m_item, UnityLayer.Hide);          // layer 교체
        m_item.transform.localPosition = new Vector3(0f, 0f, 50f);
        m_item.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.1f);

        SetFriendListItem();
        yield return new WaitForSeconds(0.1f);
      
        // Input stays locked for half a second after the list starts building.
        PluginManager.LockInputTimer(0.5f);

        // 패널 인보크 끝난후 펄 초기화
        if(m_tmParticlePosition.Count > 0 && ReceivePearlPointSingleton.IsReceiveFriend)
        {
            StartCoroutine(PearlParticleAniPlay());
            StartCoroutine(PearlPointTextPlay());
            StartCoroutine(PearlPointTextPlay2());
        }
          
    }
    /// <summary>
    /// Sorts entries by ReceivePearlPointInfo.CompareTo and rebuilds a dictionary from them; the
    /// caller enumerates the result expecting that sorted order.
    /// </summary>
    private Dictionary<long, ReceivePearlPointInfo> SortDictionary(Dictionary<long, ReceivePearlPointInfo> members)
    {
        List<KeyValuePair<long, ReceivePearlPointInfo>> myList = members.ToList();

        myList.Sort((firstPair, nextPair) =>
        {
            return firstPair.Value.CompareTo(nextPair.Value);
        }
        );

        return myList.ToDictionary(keyItem => keyItem.Key, valueItem => valueItem.Value);
    }
    private void SetFriendListItem()
    {
        if (D.L)
            Debug.Log("SetFriendListItem");

        // 오름차순 으로 내림차순 필요한곳에 list add
        Dictionary<long, ReceivePearlPointInfo> tmDicInfo = new Dictionary<long, ReceivePearlPointInfo>();
        tmDicInfo = SortDictionary(ReceivePearlPointSingleton.m_dicReceivePearlPointInfo);


        foreach (KeyValuePair<long, ReceivePearlPointInfo> item in tmDicInfo)
        {
            // The result of FindFriendInGame is added as returned, one entry per received-point
            // record.
            long tmFriendUid = item.Value.m_friendUid;
            FriendV4Info tmFriendPearlPointInfo = UserInfo.FindFriendInGame(tmFriendUid);
            m_listSource.Add(tmFriendPearlPointInfo);
        }

        m_btnNextPage.gameObject.SetActive(true);

        // Page 0 passes the same-page check because m_iPrevPageNo starts at -1.
        SetFriendListItem(0);
    }

    public void OnEscape()
    {
        if (D.L)
            Debug.Log("OnEscape");

        OnClose();
    }

    private void OnClose()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);
        Hide();
    }

    public void Hide()
    {
        // Stops the running batch and hides the loading indicator so it does not stay up after the
        // popup closes.
        if (m_bFriendLoading)
        {
            m_bFriendLoading = false;
            StopCoroutine(m_coFriendLoading);
            PluginManager.Instance.HideLoading();
        }

        StartCoroutine(HideAfter());
    }

    private IEnumerator HideAfter()
    {
        float start = 0f;

        // Set before the first yield so any batch coroutine stops at its next row.
        m_destroy = true;

        yield return null;

        foreach (PopupFriendV3Item item in m_realitems)
        {
            item.HideOutlineText();
            item.DestroyImage();
        }

        DestroyParticle();

        yield return null;

        PopupCameraManager.Pop(this);

        StartCoroutine(AniBlack(0.5f, TimeAnimation.Ani.EndHide));

        m_mainPanel.Dismiss();

        if (m_delegateHide != null)
            m_delegateHide();

        // Waits 0.5 seconds of real time, the same length as the fade-out passed to AniBlack,
        // before destroying the popup.
        start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - start < 0.5f)
        {
            yield return null;
        }

        Destroy(this.gameObject);
    }

    /// <summary>
    /// If the prefab lacks this component, the object is destroyed and funcHide still runs so the
    /// caller gets its hide callback. Init must run before Show because it creates the effects and
    /// resets the data Show uses.
    /// </summary>
    public static void InstantiateAndShow(DelegateHide funcHide)
    {
        Object prefab = (Resources.Load("UI/PopupPanel/PopupFriendPxpCamera"));

        GameObject go = Instantiate(prefab) as GameObject;
        PopupFriendPxpCamera inst = go.GetComponent<PopupFriendPxpCamera>();

        if (null == inst)
        {
            if (D.L)
                Debug.LogError("Resources.Load(PopupFriendPxpCamera) -> GetComponent<PopupFriendPxpCamera>() fail");
            Destroy(go);

            if (funcHide != null)
                funcHide();

            return;
        }

        inst.Init();
        inst.m_delegateHide = funcHide;
        inst.Show();
    }

    private void SetFriendListItem(int iPageNo)
    {
        // 페이지 로딩중 다른 페이지로 갈때 멈추기
        if (m_bFriendLoading == true)
        {
            if (D.L)
                Debug.LogError("m_bFriendLoading : " + m_bFriendLoading);
            // A page request made during a load only cancels that load and returns; it does not
            // load the requested page.
            m_bFriendLoading = false;
            StopCoroutine(m_coFriendLoading);
            PluginManager.Instance.HideLoading();
            return;
        }

        // A request for the page already shown returns early, so repeated taps do not rebuild the
        // list.
        if (m_iPrevPageNo != iPageNo)
        {
            m_iCurrPageNo = iPageNo;
            m_iPrevPageNo = m_iCurrPageNo;
        }
        else
        {
            if (D.L)
                Debug.LogWarning("Same page : " + m_iPrevPageNo);
            return;
        }


        m_list.ClearList(true);
        m_realitems.Clear();

        m_btnPrevPage.gameObject.SetActive(true);
        m_btnNextPage.gameObject.SetActive(true);
        //UI페이지 번호 표시
        UnityUtil.SetLayerRecursively(m_textPageInfo.transform, UnityLayer.Show_NoInput);

        if (iPageNo == 0)
        {
            m_btnPrevPage.controlIsEnabled = false;
            m_btnNextPage.controlIsEnabled = true;

            // 아이템이 적을때 네비게이션 버튼 숨김
            if (m_listSource.Count < m_iItemCntPerPage)
            {
                m_btnPrevPage.gameObject.SetActive(false);
                m_btnNextPage.gameObject.SetActive(false);
                //UI페이지 번호 숨김
                UnityUtil.SetLayerRecursively(m_textPageInfo.transform, UnityLayer.Hide);

                // view가 4개 이하일때 드래그 숨김
                if (m_listSource.Count < iViewableItemCnt)
                {
                    m_objScrollSlider.SetActive(false);
                    m_objScrollBG.SetActive(false);
                }
            }
        }
        else
        {
            m_btnPrevPage.controlIsEnabled = true;
            m_btnNextPage.controlIsEnabled = false;
        }
        // Lets the buttons call OnPrevPage and OnNextPage on this script.
        m_btnPrevPage.scriptWithMethodToInvoke = this;
        m_btnNextPage.scriptWithMethodToInvoke = this;

        //페이지 번호 업데이트
        m_textPageInfo.Text = string.Format("{0}/2", iPageNo + 1);

        // First batch of ten rows; for example page 1 with 57 friends gives start 50 and end 60,
        // clamped to 57.
        int iLoadOffset = 10;
        int iIdxOffset = iPageNo * m_iItemCntPerPage;
        int iStartIdx = iIdxOffset;
        int iEndIdx = iStartIdx + iLoadOffset;
        if (iEndIdx > m_listSource.Count)
            iEndIdx = m_listSource.Count;

        // With no friends no coroutine starts and the loading flag stays false.
        if (m_listSource.Count > 0)
        {
            PluginManager.Instance.ShowLoading();

            m_bFriendLoading = true;
            m_coFriendLoading = StartCoroutine(SetFriendListItemAfter(iPageNo, iStartIdx, iEndIdx, iLoadOffset));
        }
    }

    // 보이는 범위만 켜고 끄는 작업
    private void DelegateListMove()
    {
        // Visible band is the list center plus or minus half the viewable height, widened by a
        // fixed margin on each side.
        float fOffset = 10.52289f;
        float fViewableAreaHalf = m_list.viewableArea.y / 2f;
        float fTop = m_list.gameObject.transform.position.y + fViewableAreaHalf + fOffset;
        float fBottom = m_list.gameObject.transform.position.y - fViewableAreaHalf - fOffset;

        m_showitems.Clear();

        bool bFirstMove = false;
        foreach (PopupFriendV3Item item in m_realitems)
        {
            float y = item.m_tm.position.y;
            float fOldY = item.m_fOldY;

            // m_fOldY of -9999 marks a row not yet measured. Once such a row is found, bFirstMove
            // stays true for the rest of the loop, so that row and every later row have their
            // active state set directly.
            if (fOldY == -9999f)
                bFirstMove = true;
            item.m_fOldY = y;

            bool bNowDisable = (y > fTop || y < fBottom);
            bool bOldDisable = (fOldY > fTop || fOldY < fBottom);
            // Otherwise a row is switched only when it crosses the band edge, which avoids calling
            // SetActive on every row each move.
            if (bNowDisable != bOldDisable || bFirstMove == true)
            {
                if (bNowDisable)
                {
                    item.gameObject.SetActive(false);
                }
                else
                {
                    item.gameObject.SetActive(true);
                }
            }

            if (bNowDisable == false)
                m_showitems.Add(item);
        }
    }

    private void OnPrevPage()
    {
        if (D.L)
            Debug.LogWarning("OnPrevPage");

        // Brief input lock so a second tap does not land while the page rebuilds; page indexes are
        // fixed at 0 and 1.
        PluginManager.LockInputTimer(0.1f);

        SetFriendListItem(0);
    }

    private void OnNextPage()
    {
        if (D.L)
            Debug.LogWarning("OnNextPage");

        PluginManager.LockInputTimer(0.1f);

        SetFriendListItem(1);
    }

    // 검은색 배경 어둡게 오버랩 {EndShow, EndHide} 반투명 값 설정
    private IEnumerator AniBlack(float v, TimeAnimation.Ani ani)
    {
        float timeDelta = 0f;

        // BeginShow raises alpha at twice deltaTime until it reaches v, so v 0.5 takes about 0.25
        // seconds. EndHide lowers it from v at deltaTime, about 0.5 seconds, then switches the
        // backdrop off. EndShow sets alpha v at once.
        if (ani == TimeAnimation.Ani.BeginShow)
        {
            m_imgBlack.gameObject.SetActive(true);
            // 포켓몬의 화면과 동일하도록 검정글루를 +10%로 설정한다
            UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
            while (timeDelta < v)
            {
                timeDelta += Time.deltaTime * 2f;

                m_imgBlack.Color = new Color(1f, 1f, 1f, timeDelta);
                yield return null;
            }
            yield return null;
        }
        else if (ani == TimeAnimation.Ani.EndHide)
        {
            m_imgBlack.gameObject.SetActive(true);
            while ((v - timeDelta) > 0f)
            {
                timeDelta += Time.deltaTime * 1f;
                m_imgBlack.Color = new Color(1f, 1f, 1f, v - timeDelta);
                yield return null;
            }
            m_imgBlack.gameObject.SetActive(false);
            yield return null;
        }
        else if (ani == TimeAnimation.Ani.EndShow)
        {
            m_imgBlack.gameObject.SetActive(true);
            m_imgBlack.Color = new Color(1f, 1f, 1f, v);
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Creates rows for indexes from iStartIdx up to but not including iEndIdx, then starts itself
    /// again one frame later for the next batch until the page end is reached.
    /// </summary>
    private IEnumerator SetFriendListItemAfter(int iPageNo, int iStartIdx, int iEndIdx, int iLoadOffset)
    {
        yield return null;

        int iIdxOffset = iPageNo * m_iItemCntPerPage;

        for (int i = iStartIdx; i < iEndIdx; ++i)
        {
            // Later batch ends are clamped only to the page end, not to the list size, so this
            // stops at the last friend.
            if (i > m_listSource.Count - 1)
                break;

            if (m_destroy)
                break;

            FriendV4Info myFriend = m_listSource[i];

            // Friends with an empty hub_id get no row.
            if (myFriend.hub_id.Length < 1)
                continue;

            IUIListObject obj = m_list.CreateItem(m_item.gameObject);
            PopupFriendPxpItem item = obj.gameObject.GetComponent<PopupFriendPxpItem>();

            ReceivePearlPointInfo tmPointInfo = ReceivePearlPointSingleton.m_dicReceivePearlPointInfo[myFriend.hub_uid];

            // Row index is relative to the page; index 53 on page 1 becomes 3.
            item.Set(i - iIdxOffset, myFriend, tmPointInfo);
            m_realitems.Add(item);

            // 펄 포인트 파티클 위치 정보 저장
            if (i < iViewableItemCnt)
                m_tmParticlePosition.Add(item.m_TmStartParticle.transform);
        }

        // For page 0 with 23 friends, batches 0-10, 10-20 and so on run up to 50; those past 23
        // stop at the size check and create nothing.
        int iMaxIdx = iPageNo * m_iItemCntPerPage + m_iItemCntPerPage;
        if (iEndIdx < iMaxIdx)
        {
            iStartIdx = iEndIdx;
            iEndIdx = iEndIdx + iLoadOffset;
            if (iEndIdx > iMaxIdx)
                iEndIdx = iMaxIdx;
            if (D.L)
                Debug.Log("StartCoroutine( SetFriendListItemAfter(iPageNo, iStartIdx, iEndIdx, iLoadOffset) )");
            // Stored again so Hide or a page change stops the newest batch.
            m_coFriendLoading = StartCoroutine(SetFriendListItemAfter(iPageNo, iStartIdx, iEndIdx, iLoadOffset));
        }
        else
        {
            // One visibility pass sets each row's initial state and fills m_showitems, the list
            // returns to the top, and the loading flag clears a frame later.
            DelegateListMove();
            m_list.ScrollPosition = 0f;

            yield return null;
            PluginManager.Instance.HideLoading();
            m_bFriendLoading = false;
        }
    }

    private IEnumerator PearlParticleAniPlay()
    {
        yield return new WaitForSeconds(0.5f);

        // Each effect with a recorded row position flies from that row, at the end point's depth,
        // to m_tmParticleEndPosition; its end callback plays the two burst particles.
        for (int i = 0; i < m_arrayFxPearlAddExp.Count; ++i)
        {
            if( m_tmParticlePosition.Count - 1 >= i)
            {
                Vector3 StartPosition = m_tmParticlePosition[i].position;
                StartPosition.z = m_tmParticleEndPosition.position.z;

                m_arrayFxPearlAddExp[i].m_firstPosition = StartPosition;
                m_arrayFxPearlAddExp[i].m_posTarget = m_tmParticleEndPosition.position;
                m_arrayFxPearlAddExp[i].Play(1);

                m_arrayFxPearlAddExp[i].m_delEndEffect = (int a) =>
                {
                     m_fxAddExpParticle1.Play();
                    m_fxAddExpParticle2.Play();

                };

            }

        }
        // Effects are removed two seconds after launch; HideAfter may remove them sooner.
        yield return new WaitForSeconds(2f);

        DestroyParticle();
    }

    private void DestroyParticle()
    {
        if(m_arrayFxPearlAddExp.Count > 0)
        {
            for (int i = 0; i < m_arrayFxPearlAddExp.Count; ++i)
            {
                // Effects already destroyed compare equal to null in Unity and are skipped.
                if (m_arrayFxPearlAddExp[i] != null)
                    Destroy(m_arrayFxPearlAddExp[i].gameObject);
            }

            m_arrayFxPearlAddExp.Clear();
        }
    }

   
    // 일정 딜레이 후 펄포인트 증가
    private IEnumerator PearlPointTextPlay()
    {
        float calTime = 1f;
        float curTime = 0f;

        yield return new WaitForSeconds(1.5f);

        // 웅장한 느낌의 금화떨어지는 효과음
        SoundManager.Instance.PlayUISound(UI_SOUND.GoldFalling);
        
        // Eases the number from the earlier total to the current total over one second after a 1.5
        // second delay.
        while (curTime < calTime)
        {
            int cur = (int)UnityUtil.Interpolation((EZAnimation.EASING_TYPE)22, curTime, 1f, m_prePearlSumPoint, m_curPearlSumPoint);
            string strPoint  = string.Format("{0:n0} / {1}", cur,m_maxPearlPoint);
            m_textPearlPoint.Text = strPoint;
            curTime += Time.deltaTime;

            yield return null;
        }

        // The loop stops before reaching the end value, so the exact final total is written here.
        m_textPearlPoint.Text = string.Format("{0:n0} / {1}", m_curPearlSumPoint, m_maxPearlPoint);

        yield return null;
    }

    // 일정 딜레이 후 펄포인트 증가(amin은 따로 실행)
    private IEnumerator PearlPointTextPlay2()
    {
        int iPlayCnt = 0;
        float calTime = 1f;
        float curTime = 0f;

        // Same delay as the count-up so the gain label appears with it.
        yield return new WaitForSeconds(1.5f);

        Vector3 startAniTextPos = m_textPearlPointAni.transform.localPosition;
        Vector3 startAniTextScale = m_textPearlPointAni.transform.localScale;
        Vector3 endAniTextPos = startAniTextPos;
        endAniTextPos.y = startAniTextPos.y + 7f;

        Color startTextColor = new Color(78f / 255f, 184f / 255f, 248f / 255f, 1f);
        Color startTextOutlineColor = new Color(0f, 32f / 255f, 48f / 255f, 1f);
        Color endTextColor = new Color(78f / 255f, 184f / 255f, 248f / 255f, 0f);
        Color endTextOutlineColor = new Color(0f, 32f / 255f, 48f / 255f, 0f);

        m_textPearlPointAni.OutlineTextColor = startTextColor;
        m_textPearlPointAni.OutlineLineColor = startTextOutlineColor;

        float curScale = 0f;
        // For example 40 rising to 55 shows "+15".
        int iPointGap = m_curPearlSumPoint - m_prePearlSumPoint;
        m_textPearlPointAni.Text = "+"+iPointGap.ToString();

        while (true)
        {
            // Over one second the label rises 7 units, fades to transparent and shrinks from one
            // unit above its original scale back to it; Lerp clamps time above one.
            Vector3 curPos = Vector3.Lerp(startAniTextPos, endAniTextPos, curTime);
            Color curColor = Color.Lerp(startTextColor, endTextColor, curTime);
            Color curOutLineColor = Color.Lerp(startTextOutlineColor, endTextOutlineColor, curTime);
            curScale = UnityUtil.Interpolation((EZAnimation.EASING_TYPE)30, curTime, calTime, startAniTextScale.x + 1f, startAniTextScale.x);
            m_textPearlPointAni.transform.localPosition = curPos;
            m_textPearlPointAni.OutlineTextColor = curColor;
            m_textPearlPointAni.OutlineLineColor = curOutLineColor;
            m_textPearlPointAni.transform.localScale = new Vector3(curScale, curScale, curScale);

            curTime += Time.deltaTime;

            if (curTime > calTime)
            {
                // After one pass the label returns to its start position with zero scale and
                // transparent color, then the loop ends.
                ++iPlayCnt;
                // INIT
                m_textPearlPointAni.transform.localPosition = startAniTextPos;
                m_textPearlPointAni.transform.localScale = new Vector3(0f, 0f, 0f);
                m_textPearlPointAni.Color = endTextColor;
                curTime = 0f;


                if (iPlayCnt >= 1)
                    break;

            }

            yield return null;
        }
    }

    public void OnToolTip()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        string strText = Localization.Get("#Pearl_FriendHelper_Help");
        // Help text anchored to the tooltip button.
        GParticleCamera.ShowToolTip(strText, m_btnToolTips.transform, TextAnchor.MiddleRight);
    }

    public void OnPointTip()
    {
        // 예외처리 (이미 말풍선 있으면 삭제 // 배경 터치 한번 더 해도 말풍선 리무브
        if (m_pointToolTip != null)
        {
            m_pointToolTip.Hide();
            m_btnToolTipsHelper.GetComponent<BoxCollider>().size = new Vector3(50f, 9f, 1f);
            m_btnToolTipsHelper.GetComponent<BoxCollider>().center = Vector3.zero;
        }
        else
        {
            Camera ngGuicamera = UIManager.instance.uiCameras[0].camera;
            // Orthographic height is twice the size and width is height times aspect; size 160 at
            // aspect 1.5 gives 320 by 480.
            float worldScreenHeight = ngGuicamera.orthographicSize * 2;
            float worldScreenWidth = worldScreenHeight * ngGuicamera.aspect;
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
            string strText = Localization.Get("#Pearl_FriendHelper_PointHelp");
            m_pointToolTip = GParticleCamera.ShowPositionToolTip(strText, m_tmParticleEndPosition.transform, TextAnchor.LowerLeft, true);
            // The helper collider grows to cover the screen so a tap anywhere reaches OnPointTip
            // and closes the tooltip.
            m_btnToolTipsHelper.GetComponent<BoxCollider>().size = new Vector3(worldScreenWidth, worldScreenHeight, 1f);
            m_btnToolTipsHelper.GetComponent<BoxCollider>().center = new Vector3(26.5f, -75f, 1f);
        }


    }
}
