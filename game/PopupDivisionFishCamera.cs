/*
 * Shows a two-tab popup for a user's division fish: a scoreboard of ten fish laid out as five rows
 * of two, and a rank-compare view that pairs each of the user's fish with an opponent's and marks
 * the row win, lose or draw. Callers get an instance from the static Instantiate, call Init to
 * store IDs and build the timer, text, scale and layout, then call ShowNow to push it onto
 * PopupCameraManager and fade it in. In first-open mode _Show builds the scoreboard list itself.
 * CreateList otherwise is public. Counters shared by the item callbacks gate the reveal animation,
 * the input lock and the point count-up. Hiding clears the user's division "new" flags, closes
 * items, pops the popup and destroys it after the panel is dismissed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// Popup camera behaviour: the rank-compare tab is built lazily, while the scoreboard list is built
/// by CreateList; both read from UserInfo.Division.
/// </summary>
public class PopupDivisionFishCamera : MonoBehaviour, IPopupCamera
{
    /// <summary>
    /// Rank-compare tab objects; none of them are filled until ShowRankCompare runs the first time
    /// that tab is selected.
    /// </summary>
    [Header("RankCompare")]
    public Transform m_tmRankCompare;
    public SpriteBase m_imgRankCompareBlack;
    public Transform m_tmRankCompareInfo;
    public SpriteText m_textRankCompareInfo;
    public Transform m_tmProfiles;
    public Transform m_tmMyProfile;
    public Transform m_tmOpponentProfile;
    public Transform m_tmRankScroll;
    public UIScrollList m_rankList;
    public SpriteText m_textRankEmpty;

    /// <summary>
    /// Set after the first ShowRankCompare so that picking the tab again does not create a second
    /// set of profiles and rows.
    /// </summary>
    private bool m_bRankCompareInit;
    /// <summary>
    /// Opponent UID from Init; InitProfile looks the opponent up by this value when no rank data
    /// was passed.
    /// </summary>
    private long m_nOpponentUserUID;
    private UserDivisionData.UserData m_opponentUserData;
    /// <summary>
    /// Sum of m_iPoint over the user's fish; zero or less makes IsRankCompareHide true.
    /// </summary>
    private int m_sumMyPoint;
    /// <summary>
    /// Stays 0 when the opponent fish list is null, since InitProfile only sums a non-null list.
    /// </summary>
    private int m_sumOpponentPoint;
    private int m_nRankCompareMyRank; // 랭크비교 화면에 만들 내 순위가 있으면 채워준다.
    /// <summary>
    /// Rank data passed to Init; null, or a rank of -1000, makes InitProfile fall back to a UID
    /// lookup.
    /// </summary>
    private FishingDivisionRankData m_opponentRankData;

    /// <summary>
    /// Rows created by InitList; HideRankCompare closes each one and empties the list.
    /// </summary>
    private List<RankCompareRow> m_listRankCompare;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it points at the most recently awakened popup
    /// while it exists.
    /// </summary>
    public static PopupDivisionFishCamera Instance = null;
    [Header("Base")]
    public Camera m_cameraPopup;
    public SpriteBase m_imgBlack;
    public UIPanel m_uiPanel;

    [Header("Top UI")]
    public SpriteBase m_bgTop;
    public SpriteText m_textScoreBoard;
    public SpriteText m_textRankCompare;
    public UITabButtonCtrl m_tabCtrl;

    [Header("Center UI")]
    public SpriteBase m_bgCenter;

    [Header("ScoreBoard")]
    public Transform m_tmScoreBoard;
    public SpriteBase m_bgBlack;
    public SpriteText m_textDivisionFishInfo;
    public Transform m_tmInfoBG;
    public Transform m_tmInfoPoint;
    public Transform m_tmRankItem;
    public Transform m_tmTimerUI;
    /// <summary>
    /// Created by InitTimer from a resource prefab and parented under m_tmTimerUI.
    /// </summary>
    private TimerUI m_timerUI;
    public SpriteText m_textTotalPoints;
    public SpriteText m_textPoints;
    public SpriteText m_textDivisionState;
    public SpriteText m_textPointUP;
    public UIScrollList m_list;
    public Transform m_tmEffect;

    [Header("Bottom UI")]
    public SpriteBase m_bgBottom;
    /// <summary>
    /// Holds the five items made by CreateList, one per row with a left and a right fish; UpdateUI
    /// sums them and _Hide closes them.
    /// </summary>
    private List<PopupDivisionFishItem> m_listFishItem = new List<PopupDivisionFishItem>();
    public UIButton m_btnClose;
    public SpriteText m_textButton;

    /// <summary>
    /// UID whose fish are shown; comparing it with UserInfo.UserUID picks the own-user or
    /// other-user layout and decides whether _Hide clears "new" flags.
    /// </summary>
    private long m_nUserUID;
    /// <summary>
    /// First-open mode: _Show builds the list, rank compare stays hidden, PlayAnim uses the stamp
    /// effect and the title count shows 0.
    /// </summary>
    private bool m_bFirstOpen = false;

    /// <summary>
    /// Permutation of 0–9 mapping a display slot to a data index; row 0 shows data entries 3 and 5,
    /// row 1 entries 1 and 9. InitList uses the same order, so both tabs list fish in one sequence.
    /// </summary>
    int[] shuffleItemIndex = { 3, 5, 1, 9, 7, 4, 0, 8, 2, 6 };
    /// <summary>
    /// Selected tab; OnToolTip picks its text from this.
    /// </summary>
    private Tab m_CurrentTab = Tab.ScoreBoard;
    
    public DelegateHide m_delegateHide = (PopupDivisionFishCamera popup) => { };    // 자신이 숨겨질 때 호출됨
    public DelegateClose m_delegateClose = () => { };                               // 닫힐 때 호출됨
    /// <summary>
    /// Placeholder with a no-op callback; Init replaces it with a 0.1 s animation driving
    /// DelegateAniBlack, and Update advances it every frame.
    /// </summary>
    private TimeAnimation m_aniBlack = new TimeAnimation(1.0f, (v, ani) => { });
    /// <summary>
    /// Final point total computed by UpdateUI; PointAnimation counts up to it.
    /// </summary>
    private int totalPoints;
    /// <summary>
    /// Current value shown during the count-up, starting from UserInfo.Division.PrevPoint.
    /// </summary>
    private int animPoints;
    /// <summary>
    /// Only allocates the row list; everything else is set through the inspector or Init.
    /// </summary>
    public PopupDivisionFishCamera()
    {
        m_listRankCompare = new List<RankCompareRow>();
    }
    #region RankCompare
    /// <summary>
    /// Order matters: InitProfile sets m_opponentUserData and m_sumMyPoint, which InitList reads to
    /// decide whether to show rows at all.
    /// </summary>
    private void ShowRankCompare()
    {
        if (m_bRankCompareInit == false)
        {
            InitRankCompareLayout();
            InitRankCompareText();
            InitProfile();
            InitList();
        }
        m_bRankCompareInit = true;
    }
    /// <summary>
    /// Called from _Hide; does nothing if the tab was never opened, otherwise hides the profiles
    /// and closes every row.
    /// </summary>
    private void HideRankCompare()
    {
        if (m_bRankCompareInit)
        {
            m_tmProfiles.gameObject.SetActive(false);
            foreach (var item in m_listRankCompare)
            {
                item.OnClose();
            }
            m_listRankCompare.Clear();
        }
    }
    /// <summary>
    /// For another user's popup the info text moves down one unit; because ShowRankCompare runs
    /// this once, the shift is applied only once.
    /// </summary>
    private void InitRankCompareLayout()
    {
        // 나 말고 개체가 들어 왔을 때 Layout 조절
        if (UserInfo.UserUID.CompareTo(m_nUserUID) != 0)
        {
            TransformUtil.LocalPositionY(m_tmRankCompareInfo, m_tmRankCompareInfo.localPosition.y - 1f);
        }
    }
    private void InitRankCompareText()
    {
        m_textRankCompareInfo.LocalizedText = "#DivisionRankCompareInfo";
        m_textRankEmpty.LocalizedText = "#DivisionRankCompareEmpty";
    }
    /// <summary>
    /// Chooses the user's shown rank: the Init argument if nonzero, else the in-game rank if that
    /// data exists, else 0. These values are written into the ranking object held by UserInfo.
    /// </summary>
    private void InitProfile()
    {
        UserDivisionData.UserData myUserData = UserInfo.Division.TotalRanking.m_myRanking;
        myUserData.m_rankingData.m_nHubUID = UserInfo.HubUID;
        myUserData.m_iTier = UserInfo.Tier;
        if (m_nRankCompareMyRank == 0 && UserInfo.Division.InGameRanking.m_myData != null) // 파라메터를 넘겨받지 않았으면 현재 순위를 보여줌
        {
            m_nRankCompareMyRank = UserInfo.Division.InGameRanking.m_myData.m_iRank;
        }
        myUserData.m_rankingData.m_iRank = m_nRankCompareMyRank;

        // 파라메터를 넘겨받지 않았거나 정보 없음 설정 되있을 경우 정상적으로 유저 데이터를 불러올 수 있도록 셋팅해준다.
        if (m_opponentRankData == null || m_opponentRankData.m_iRank == -1000) 
        {
            // The lookup result may be missing; InitList checks m_opponentUserData for null and
            // empties the opponent list in that case.
            m_opponentUserData = UserInfo.Division.GetUserDataFromUserUID(m_nOpponentUserUID);
        }
        else // 파라메터로 넘겨 받은 정보가 있을 경우 UserData를 생성해서 보여준다.
        {
            m_opponentUserData = new UserDivisionData.UserData();
            m_opponentUserData.m_iTier = m_opponentRankData.m_iTier;
            m_opponentUserData.m_rankingData.m_iRank = m_opponentRankData.m_iRank;
            m_opponentUserData.m_rankingData.m_nHubUID = m_opponentRankData.m_nHubUID;
            m_opponentUserData.m_rankingData.m_strHubID = m_opponentRankData.m_strHubID;
        }

        // Summed over every fish; an empty list gives 0, which hides the compare view.
        m_sumMyPoint = UserInfo.Division.FishDataList.m_listFishData.Sum((data) => data.m_iPoint);
        if (UserInfo.Division.FishDataList.m_listFishDataOpponent != null)                           // 한 쪽이 비어있으면 랭크가 비어있다.(서버 스펙)
        {
            m_sumOpponentPoint = UserInfo.Division.FishDataList.m_listFishDataOpponent.Sum((data) => data.m_iPoint);
        }

        // Both profiles come from the same prefab; z of -0.1 draws each just in front of its
        // parent anchor.
        PopupDivisionRankUserProfile profile = CreateProfile();
        profile.transform.parent = m_tmMyProfile;
        profile.transform.localPosition = new Vector3(0.0f, 0.0f, -0.1f);
        profile.SetData(myUserData, m_sumMyPoint);
        profile = CreateProfile();
        profile.transform.parent = m_tmOpponentProfile;
        profile.transform.localPosition = new Vector3(0.0f, 0.0f, -0.1f);
        profile.SetData(m_opponentUserData, m_sumOpponentPoint);
    }
    /// <summary>
    /// Loads and instantiates the profile prefab on every call without a parent; the caller sets
    /// the parent and position.
    /// </summary>
    private PopupDivisionRankUserProfile CreateProfile()
    {
        var resObj = Resources.Load("UI/PopupPanel/PopupDivisionRankUserProfile");
        var obj = Instantiate(resObj) as GameObject;
        obj.transform.localScale = Vector3.one;
        return obj.GetComponent<PopupDivisionRankUserProfile>();
    }
    /// <summary>
    /// Builds one row per fish of the user. With no opponent user data, the shared opponent list in
    /// UserInfo is cleared so no row gets opponent fish. If the view is hidden only the empty-state
    /// UI is set.
    /// </summary>
    private void InitList()
    {
        List<UserDivisionData.DivisionFishData> myList = UserInfo.Division.FishDataList.m_listFishData;
        List<UserDivisionData.DivisionFishData> opponentList = UserInfo.Division.FishDataList.m_listFishDataOpponent;

        if (m_opponentUserData == null)
        {
            if (opponentList != null)
            {
                opponentList.Clear();
            }
        }

        if (IsRankCompareHide())
        {
            UpdateRankCompareUI();
            return;
        }

        m_textRankEmpty.gameObject.SetActive(false);
        for (int i = 0; i < myList.Count; i++)
        {
            try
            {
                // Row i takes data index shuffleItemIndex[i] from both lists, e.g. row 0 compares
                // entry 3 of the user's list with entry 3 of the opponent's.
                int j = shuffleItemIndex[i];
                UserDivisionData.DivisionFishData myData = myList[j];
                UserDivisionData.DivisionFishData opponentData = null;
                if (opponentList != null && i < opponentList.Count && m_nOpponentUserUID != 0)      // Invalid User UID(0)이면 unlock상태이므로 비교 data를 비운다
                {
                    opponentData = opponentList[j];
                    if (m_opponentUserData != null && m_opponentUserData.m_rankingData.m_iRank == 0) // Invalid User UID(0)는 아니지만 해외 유출 유저 및 실수로 생성되지 못한 Null 유저일 경우 rank 0이므로 비교 data를 비운다
                    {
                        opponentData = null;
                    }
                }
                // A row is kept only if its root has a UIListItemContainer; Init adds one when
                // absent, so the check follows that call.
                RankCompareRow item = CreateRankCompareRow();
                item.Init(myData, opponentData, i);
                UIListItemContainer ui = item.GetGameObject().GetComponent<UIListItemContainer>();
                if (ui != null)
                {
                    m_rankList.AddItem(ui);
                    m_listRankCompare.Add(item);
                }
                else
                {
                    item = null;
                }
            }
            catch
            {
                throw;
            }
        }
    }
    /// <summary>
    /// Plain class, not a component, owning a root GameObject with the user's fish on the left, the
    /// win/lose marker in the middle and the opponent's fish on the right.
    /// </summary>
    private class RankCompareRow
    {
        PopupDivisionRankFishItem m_MyFishItem;
        PopupDivisionRankFishItem m_OpponentFishItem;
        PopupDivisionRankWinLose m_WinLose;
        GameObject m_go;
        UserDivisionData.DivisionFishData m_myData;
        UserDivisionData.DivisionFishData m_opponentData;

        int m_index;
        /// <summary>
        /// Instantiates all three prefabs at once; InitLayout parents and positions them under the
        /// root.
        /// </summary>
        public RankCompareRow()
        {
            m_go = new GameObject("RankCompareRow");
            m_MyFishItem = CreateDivisionRankFishItem();
            m_OpponentFishItem = CreateDivisionRankFishItem();
            m_WinLose = CreateDivisionRankWinLose();
        }
        public GameObject GetGameObject()
        {
            return m_go;
        }
        /// <summary>
        /// The container is added first so the list can take the root. RefreshUI is set as the
        /// fish-loaded callback so fish models that finish loading later also get the input layer.
        /// </summary>
        public void Init(UserDivisionData.DivisionFishData myData, UserDivisionData.DivisionFishData opponentData, int index)
        {
            // list에 붙이기 위한 Component
            if (m_go.GetComponent<UIListItemContainer>() == null)
            {
                m_go.AddComponent<UIListItemContainer>();
            }

            m_myData = myData;
            m_opponentData = opponentData;
            m_index = index;
            InitLayout();
            m_MyFishItem.m_delegateFishLoadDone = this.RefreshUI;
            m_OpponentFishItem.m_delegateFishLoadDone = this.RefreshUI;
            m_MyFishItem.Init(m_myData.m_strFishId, m_myData.m_iRare, m_myData.m_fFishLen, m_myData.m_iPoint);
            if (m_opponentData == null)
            {
                m_OpponentFishItem.Init();
            }
            else
            {
                m_OpponentFishItem.Init(m_opponentData.m_strFishId, m_opponentData.m_iRare, m_opponentData.m_fFishLen, m_opponentData.m_iPoint);
            }
            // Compares points: 120 against 80 gives W, 80 against 120 gives L, 80 against 80 gives
            // D, and a missing opponent also gives D.
            PopupDivisionRankWinLose.WLD wld;
            if (m_opponentData != null)
            {
                wld = m_myData.m_iPoint > m_opponentData.m_iPoint ? PopupDivisionRankWinLose.WLD.W :
                      m_myData.m_iPoint < m_opponentData.m_iPoint ? PopupDivisionRankWinLose.WLD.L :
                      PopupDivisionRankWinLose.WLD.D;
            }
            else
            {
                wld = PopupDivisionRankWinLose.WLD.D;
            }
            m_WinLose.Init(m_index, wld);
        }
        /// <summary>
        /// Closes only the two fish items; the win/lose marker and the root are not touched here.
        /// </summary>
        public void OnClose()
        {
            if (m_MyFishItem != null)
            {
                m_MyFishItem.OnClose();
            }
            if (m_OpponentFishItem != null)
            {
                m_OpponentFishItem.OnClose();
            }
        }
        /// <summary>
        /// Fish sit at ±(fish width + marker width)/2. With a fish width of 30 and a marker width
        /// of 10 they are centred at ±20, spanning 5–35 on each side around the marker's -5–5. At z
        /// -0.5 they draw in front of the marker at -0.1.
        /// </summary>
        private void InitLayout()
        {
            // 레이아웃 배치
            m_MyFishItem.transform.parent = m_go.transform;
            m_OpponentFishItem.transform.parent = m_go.transform;
            m_WinLose.transform.parent = m_go.transform;

            Vector2 wldSize = m_WinLose.GetSize();
            Vector2 fishSize = m_MyFishItem.GetSize();
            m_WinLose.transform.localPosition = new Vector3(0.0f, 0.0f, -0.1f);
            m_MyFishItem.transform.localPosition = new Vector3(-(fishSize.x + wldSize.x) / 2, 0, -0.5f);
            m_OpponentFishItem.transform.localPosition = new Vector3((fishSize.x + wldSize.x) / 2, 0, -0.5f);

            RefreshUI();
        }
        /// <summary>
        /// Sets the three parts and their current children to Show_Input; objects added under them
        /// later keep their own layer, which is why this also runs as the load-done callback.
        /// </summary>
        private void RefreshUI()
        {
            UnityUtil.SetLayerRecursively(m_MyFishItem.gameObject, UnityLayer.Show_Input);
            UnityUtil.SetLayerRecursively(m_OpponentFishItem.gameObject, UnityLayer.Show_Input);
            UnityUtil.SetLayerRecursively(m_WinLose.gameObject, UnityLayer.Show_Input);
        }
        private PopupDivisionRankFishItem CreateDivisionRankFishItem()
        {
            var resObj = Resources.Load("UI/PopupPanel/PopupDivisionRankFishItem");
            var obj = Instantiate(resObj) as GameObject;
            obj.transform.localScale = Vector3.one;
            return obj.GetComponent<PopupDivisionRankFishItem>();
        }
        private PopupDivisionRankWinLose CreateDivisionRankWinLose()
        {
            var resObj = Resources.Load("UI/PopupPanel/PopupDivisionRankWinLose");
            var obj = Instantiate(resObj) as GameObject;
            obj.transform.localScale = Vector3.one;
            return obj.GetComponent<PopupDivisionRankWinLose>();
        }
    }
    private RankCompareRow CreateRankCompareRow()
    {
        return new RankCompareRow();
    }
    /// <summary>
    /// Hidden when the user has no points yet or the popup is in first-open mode.
    /// </summary>
    private bool IsRankCompareHide()
    {
        return m_sumMyPoint <= 0 || m_bFirstOpen;
    }
    /// <summary>
    /// Only switches to the empty state; when the view is not hidden it leaves the scroll list and
    /// profiles as they are.
    /// </summary>
    private void UpdateRankCompareUI()
    {
        if (IsRankCompareHide())
        {
            m_imgRankCompareBlack.gameObject.SetActive(false);
            m_textRankEmpty.gameObject.SetActive(true);
            m_tmRankScroll.gameObject.SetActive(false);
            m_tmProfiles.gameObject.SetActive(false);
        }
    }
    #endregion
    #region Base
    /// <summary>
    /// Alpha is half the animation value, so v 0.6 gives 0.3 and full show gives 0.5. On begin-show
    /// the image is sized to 1.1 times the screen and put on a non-input layer; on end-hide it is
    /// turned off and moved to the Hide layer.
    /// </summary>
    private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
    {
        m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, v * 0.5f);

        if (ani == TimeAnimation.Ani.BeginShow)
        {
            UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
            m_imgBlack.gameObject.SetActive(true);
            m_imgBlack.gameObject.layer = UnityLayer.Show_NoInput;
        }
        else if (ani == TimeAnimation.Ani.EndHide)
        {
            m_imgBlack.gameObject.SetActive(false);
            m_imgBlack.gameObject.layer = UnityLayer.Hide;
        }
    }
    #endregion
    // 팝업 카메라 구조
    #region IPopupCamera
    public Camera GetCamera()
    {
        return m_cameraPopup;
    }
    /// <summary>
    /// Escape plays the close-button sound and goes through the same hide path as the close button.
    /// </summary>
    public void OnEscape()
    {
        SoundManager.Instance.PlayXButtonSound();
        Hide();
    }
    public void Hide()
    {
        _Hide();
    }
    /// <summary>
    /// The popup is pushed onto the manager before it is activated and shown.
    /// </summary>
    public void ShowNow()
    {
        PopupCameraManager.Push(this, GetType().ToString());

        gameObject.SetActive(true);
        _Show();
    }
    #endregion

    /// <summary>
    /// The fade and panel bring-in run in a coroutine; in first-open mode the list is built at once
    /// from UserInfo data.
    /// </summary>
    void _Show()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
        StartCoroutine(ShowUIPanelAfter());

        if (m_bFirstOpen)
        {
            CreateList();
        }

    }
    /// <summary>
    /// StopAllCoroutines first halts any running reveal, count-up or delayed-sound coroutine before
    /// items are closed. For the user's own popup, a normal open clears the fish-list new events,
    /// update flags and NewRecord, while a first open clears NewOpen. Both clear the FirstFishList
    /// animation.
    /// </summary>
    void _Hide()
    {
        StopAllCoroutines();

        // 최근 보기을 모두 체크했으면 리스트에서 새로운 기록 이펙트 제거
        if (m_nUserUID.CompareTo(UserInfo.UserUID) == 0)
        {
            if (m_bFirstOpen == false)
            {
                UserInfo.Division.RemoveNewEventOnFishList();
                UserInfo.Division.FishDataList.ResetUpdate();
                UserInfo.Division.RemoveNewEvent(DivisionNewType.NewRecord);
            }
            else
            {
                UserInfo.Division.RemoveNewEvent(DivisionNewType.NewOpen);
            }
            UserInfo.Division.RemoveAnimation(DivisionAniType.FirstFishList);
        }

        for (int i = 0; i < m_listFishItem.Count; i++)
        {
            m_listFishItem[i].OnClose();
        }

        HideRankCompare();
        
        PopupCameraManager.Pop(this);
        // Started after StopAllCoroutines, so this is the only coroutine still running during the
        // close.
        StartCoroutine(HideUIPanelAfter());
    }
    /// <summary>
    /// Waits one frame, starts the fade, then brings the panel in 0.1 s later, which matches the
    /// 0.1 s fade set in Init.
    /// </summary>
    private System.Collections.IEnumerator ShowUIPanelAfter()
    {
        yield return null;
        m_aniBlack.Show(true);
        yield return new WaitForSeconds(0.1f);
        m_uiPanel.BringIn();
    }
    /// <summary>
    /// Dismisses the panel, starts the fade-out 0.2 s later, runs the hide and close callbacks, and
    /// destroys the object 0.5 s later so the fade can finish while Update still runs.
    /// </summary>
    private System.Collections.IEnumerator HideUIPanelAfter()
    {
        yield return null;
        m_uiPanel.Dismiss();
        yield return new WaitForSeconds(0.2f);
        m_aniBlack.Show(false);
        if (m_delegateHide != null)
        {
            m_delegateHide(this);
        }
        m_delegateClose();
        Destroy(this.gameObject, 0.5f);
    }
    /// <summary>
    /// Returns null, logging only when D.L is set, if the prefab or its component is missing; a
    /// returned popup still needs Init and then ShowNow.
    /// </summary>
    public static PopupDivisionFishCamera Instantiate()
    {
        var resObj = Resources.Load("UI/PopupPanel/PopupDivisionFishCamera");
        if (null == resObj)
        {
            if (D.L) UnityEngine.Debug.LogError("Resources.Load(PopupDivisionFishCamera) fail");
            return null;
        }
        var obj = Instantiate(resObj) as GameObject;
        var script = obj.GetComponent<PopupDivisionFishCamera>();
        if (null == script)
        {
            if (D.L) UnityEngine.Debug.LogError("Resources.Load(PopupDivisionFishCamera) -> GetComponent<PopupDivisionFishCamera>() fail");
            Destroy(obj);
            return null;
        }
        return script;
    }
    #region Monobehaviour
    /// <summary>
    /// Checks the popup camera for rendering as soon as the object wakes, before Init runs.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        UnityUtil.CheckRenderCamera(this, m_cameraPopup);
    }
    private void OnDestroy()
    {
        Instance = null;
    }
    /// <summary>
    /// Drives the black background fade, including after _Hide until the object is destroyed.
    /// </summary>
    private void Update()
    {
        m_aniBlack.Update();
    }
    #endregion
    /// <summary>
    /// Must run before ShowNow. The last three parameters feed only the rank-compare tab; their
    /// defaults make it use the current in-game rank and a UID lookup.
    /// </summary>
    public void Init(long divisionUID, long userUID, bool bFirst = false, long opponentUserUID = 0, int rankCompareMyRank = 0, FishingDivisionRankData opponentRankData = null)
    {
        m_nUserUID = userUID;
        m_nOpponentUserUID = opponentUserUID;
        m_nRankCompareMyRank = rankCompareMyRank;
        m_opponentRankData = opponentRankData;


        // Replaces the placeholder with a 0.1 s fade and starts it fully hidden.
        m_aniBlack = new TimeAnimation(0.1f, DelegateAniBlack);
        m_aniBlack.HideJust();
        UnityUtil.SetButtonScript(this);
        // Tab index 0 is ScoreBoard and 1 is RankCompare, matching the Tab enum cast in
        // OnTabEventAfter.
        m_tabCtrl.Init(0, OnTabEventAfter, new string[] { "#DivisionFish", "#RankCompare" });
        // Colours are RGB components from 0–255 divided by 255.
        m_tabCtrl.SetTextColor(new Color(1.0f, 1.0f, 1.0f), new Color(38.0f / 255.0f, 94.0f / 255.0f, 148.0f / 255.0f));
        m_tmScoreBoard.gameObject.SetActive(true);
        m_tmRankCompare.gameObject.SetActive(false);

        m_bFirstOpen = bFirst;
        InitTimer();
        InitLocalizedText();
        InitPopupScale();
        InitLayout();
    }

    void InitLocalizedText()
    {
        // Shows 0 of 10 until UpdateUI recounts the existing fish.
        m_textScoreBoard.Text = string.Format("{0} ({1}/{2})", Localization.Get("#DivisionFish"), 0, 10);
        m_textRankCompare.LocalizedText = "#RankCompare";

        m_textDivisionFishInfo.LocalizedText = "#DivisionFishInfo";
        m_textTotalPoints.LocalizedText = "#TotalPoint";
        m_textButton.LocalizedText = "#ButtonOK";
        // Runs after InitTimer, which always turns this text on, so this line sets its final
        // visibility: hidden only while the state is 2.
        m_textDivisionState.gameObject.SetActive(UserInfo.Division.m_iStateForUI != 2 /*START_RUN*/);
    }

    /// <summary>
    /// Computes a uniform scale for the panel show animation. With an orthographic size of 50, h is
    /// 100, and at 16:9 w is about 177.8. If the centre width is 120, v.x is about 1.48, and if the
    /// three backgrounds total 90 in height, v.y is about 1.11; the smaller value wins. When w - 20
    /// does not exceed the centre width, the scale stays 1.
    /// </summary>
    void InitPopupScale()
    {
        float w, h;
        Vector2 v = Vector2.one;

        h = m_cameraPopup.orthographicSize * 2.0f;
        w = h * Screen.width / Screen.height;

        if (w - 20 > m_bgCenter.width)
        {
            v.x = w / m_bgCenter.width;
            v.y = h / (m_bgTop.height + m_bgCenter.height + m_bgBottom.height);

            if (v.x > v.y)
            {
                v.x = v.y;
            }
            else
            {
                v.y = v.x;
            }
        }

        EZTransition transition = m_uiPanel.GetTransition(UIPanelManager.SHOW_MODE.BringInForward);

        if (transition != null)
        {
            for (int i = 0; i < transition.animationTypes.Length; i++)
            {
                if (transition.animationTypes[i] == EZAnimation.ANIM_TYPE.Scale)
                {
                    // The scale is written into the panel's Scale animation, so it applies as the
                    // panel's show animation plays.
                    transition.animParams[i].vec2 = new Vector3(v.x, v.y, 1.0f);
                }
            }
        }
    }
    /// <summary>
    /// Only in state 2 does the timer count down, with UpdateTimer as its time-over callback; any
    /// other state hides it and shows the time-over text.
    /// </summary>
    void InitTimer()
    {
        try
        {
            var resObj = Resources.Load("UI/Common/TimerUI");
            var obj = Instantiate(resObj) as GameObject;
            m_timerUI = obj.GetComponent<TimerUI>();
            m_timerUI.transform.parent = m_tmTimerUI;
            TransformUtil.LocalPosition(m_timerUI.transform, 0, 0, -0.1f);
            m_textDivisionState.gameObject.SetActive(true);
            if (UserInfo.Division.m_iStateForUI != 2 /*START_RUN*/)                                // 상태값이 진행중이 아닐 경우 타이머를 사용하지 않는다.
            {
                m_timerUI.gameObject.SetActive(false);
                m_textDivisionState.LocalizedText = "#DivisionState3_TimeOver";
            }
            else                                                                            // 진행중일 경우에만 타이머를 초기화한다.
            {
                m_timerUI.SetMode(TimerUI.Mode.Timer, TimerUI.ShowType.Hour);
                m_timerUI.SetTime(UserInfo.Division.GetRemainTime(UserInfo.Division.m_iStateForUI));
                m_timerUI.SetDelegateTimeOver(() => { UpdateTimer(); } );
            }
        }
        catch
        {
            throw;
        }
    }
    /// <summary>
    /// For another user it tries to add a rank item for that UID. If SetData fails, the item is
    /// destroyed and the default layout stays. On success, the user's own info panels are hidden
    /// and the layout is tightened.
    /// </summary>
    void InitLayout()
    {
        // 내 아이디가 아닌 유저로 팝업이 들어 왔을 때 Layout 변경
        if (UserInfo.UserUID.CompareTo(m_nUserUID) != 0)
        {
            try
            {
                var resObj = Resources.Load("UI/PopupPanel/PopupDivisionRankItem");
                var obj = Instantiate(resObj) as GameObject;
                var script = obj.GetComponent<PopupDivisionRankItem>();
                bool b = script.SetData(m_nUserUID);

                if (b == false)
                {
                    if (D.L) UnityEngine.Debug.LogError(string.Format("PopupDivisionFishCamera InitLayout fail UserUID[{0}] rankData not exist.", m_nUserUID));
                    Destroy(obj);
                }
                else
                {
                    script.m_delegateRankItem = OnUserInfomation;
                    obj.transform.parent = m_tmRankItem;
                    TransformUtil.LocalPosition(obj.transform, 0f, 0f, -10f);
                    m_bgBlack.gameObject.SetActive(false);
                    m_tmInfoBG.gameObject.SetActive(false);
                    m_tmInfoPoint.gameObject.SetActive(false);

                    // Top moves down 2.5 and bottom and list move up 2.5 while the centre shrinks
                    // by 5, so the three parts stay flush.
                    float fDiff = 5f;
                    TransformUtil.LocalPositionY(m_bgTop.transform, m_bgTop.transform.localPosition.y - fDiff / 2);
                    m_bgCenter.SetHeight(m_bgCenter.height - fDiff);
                    TransformUtil.LocalPositionY(m_bgBottom.transform, m_bgBottom.transform.localPosition.y + fDiff / 2);
                    TransformUtil.LocalPositionY(m_list.transform, m_list.transform.localPosition.y + fDiff / 2);
                }
            }
            catch
            {
                throw;
            }
        }
    }
    /// <summary>
    /// Acts only when the state has become 3; any other state leaves the timer running.
    /// </summary>
    void UpdateTimer()
    {
        if (UserInfo.Division.m_iStateForUI == 3)
        {
            m_timerUI.gameObject.SetActive(false);
            m_textDivisionState.gameObject.SetActive(true);
            m_textDivisionState.LocalizedText = "#DivisionState3_TimeOver";
        }
    }
    /// <summary>
    /// Always adds five list items, but a row is initialised only when the list has more than i*2+1
    /// entries: with 10 fish all five are filled, with 7 only rows 0–2. The counters and bEffect
    /// are captured by the callbacks of every item.
    /// </summary>
    public void CreateList(List<UserDivisionData.DivisionFishData> resFishList = null)
    {
        if (m_list != null)
        {
            List<UserDivisionData.DivisionFishData> fishList = resFishList ?? UserInfo.Division.FishDataList.m_listFishData;

            int nLoadDone = 0;
            int nShowAndPlayDone = 0;
            int nInitAfter = 0;
            bool bEffect = false;
            for (int i = 0; i < 5; i++)
            {
                var resObj = Resources.Load("UI/PopupPanel/PopupDivisionFishItem");
                GameObject itemObj = Instantiate(resObj) as GameObject;

                // The list keeps iListItem's object; itemObj is destroyed at the end of each pass.
                IUIListObject iListItem = m_list.CreateItem(itemObj);

                PopupDivisionFishItem popupFishItem = iListItem.gameObject.GetComponent<PopupDivisionFishItem>();
                
                if (fishList.Count > i * 2 + 1)
                {
                    UserDivisionData.DivisionFishData sL = fishList[shuffleItemIndex[i * 2]];
                    UserDivisionData.DivisionFishData sR = fishList[shuffleItemIndex[i * 2 + 1]];
                    if (UserInfo.UserUID.CompareTo(m_nUserUID) == 0)
                    {
                        // Only for the user's own popup are update flags refreshed from Division,
                        // using the data indices; other users keep the flags already in the data.
                        sL.m_bUpdate = UserInfo.Division.IsUpdateFish(shuffleItemIndex[i * 2]);
                        sR.m_bUpdate = UserInfo.Division.IsUpdateFish(shuffleItemIndex[i * 2 + 1]);
                    }
                    // True when any shown fish was updated; it decides between the count-up and
                    // the plain total.
                    bEffect |= sL.m_bUpdate || sR.m_bUpdate;
                    
                    // After all five items finish, the count-up starts if something was updated
                    // and this is not a first open; then the input lock taken before PlayAnim is
                    // released.
                    popupFishItem.m_delegateShowAndPlayEnd = () =>
                    {
                        nShowAndPlayDone++;
                        if (nShowAndPlayDone == 5)
                        {
                            if (bEffect && m_bFirstOpen == false)
                            {
                                StartCoroutine(PointAnimation());
                            }
                            UIManager.SafeUnlockInput();
                        }
                    };

                    // This and the init callback each check both thresholds, so the reveal starts
                    // exactly once in whichever callback completes the pair of ten loads and five
                    // inits.
                    popupFishItem.m_delegateLoadFishAfter = (GameObject fishObj) =>
                    {
                        nLoadDone++;

                        if (nLoadDone == 10)
                        {
                            if (nInitAfter == 5)
                            {
                                UIManager.SafeLockInput();
                                StartCoroutine("PlayAnim", bEffect);
                                UpdateUI(bEffect);
                            }
                        }
                    };

                    popupFishItem.m_delegateInitCallAfter = () =>
                    {
                        nInitAfter++;

                        if (nLoadDone == 10)
                        {
                            if (nInitAfter == 5)
                            {
                                UIManager.SafeLockInput();
                                StartCoroutine("PlayAnim", bEffect);
                                UpdateUI(bEffect);
                            }
                        }
                    };

                    // Init gets data indices from the permutation, while OrderedIndexL and
                    // OrderedIndexR record the display positions 0–9.
                    popupFishItem.Init(sL, sR, m_bFirstOpen, shuffleItemIndex[i * 2], shuffleItemIndex[i * 2 + 1]);
                    popupFishItem.OrderedIndexL = i * 2;
                    popupFishItem.OrderedIndexR = i * 2 + 1;
                }

                m_listFishItem.Add(popupFishItem);
                Destroy(itemObj);
            }
        }
    }

    /// <summary>
    /// Sums both fish points of every item and counts existing sides for the title. With bEffect it
    /// shows PrevPoint as the count-up start, otherwise the final total. The label is placed 2.5
    /// units left of the points text's width.
    /// </summary>
    void UpdateUI(bool bEffect = false)
    {
        totalPoints = 0;
        int nUnlockCount = 0;
        foreach(var iter in m_listFishItem)
        {
            totalPoints += iter.FishDataL.m_iPoint + iter.FishDataR.m_iPoint;

            if(iter.LeftItem.IsExist)
            {
                nUnlockCount++;
            }
            if(iter.RightItem.IsExist)
            {
                nUnlockCount++;
            }
        }

        animPoints = UserInfo.Division.PrevPoint;
        m_textScoreBoard.Text = string.Format("{0}({1}/{2})", Localization.Get("#DivisionFish"), m_bFirstOpen ? 0 : nUnlockCount, 10);
        
        if(bEffect == true)
        {
            m_textPoints.Text = string.Format("{0} {1}", animPoints.ToString("N0"), Localization.Get("#Points"));
            TransformUtil.LocalPositionX(m_textTotalPoints.transform, m_textPoints.transform.localPosition.x - m_textPoints.TotalWidth - 2.5f);
        }
        else
        {
            m_textPoints.Text = string.Format("{0} {1}", totalPoints.ToString("N0"), Localization.Get("#Points"));
            TransformUtil.LocalPositionX(m_textTotalPoints.transform, m_textPoints.transform.localPosition.x - m_textPoints.TotalWidth - 2.5f);
        }

    }

    /// <summary>
    /// Digit count of an integer: 0 gives 1, 999 gives 3, 1000 gives 4, and -45 gives 2.
    /// </summary>
    int GetNumLength(int number)
    {
        if(number == 0)
        {
            return 1;
        }
        else
        {
            return (int)System.Math.Log10(number > 0 ? number : -number) +1;
        }
    }
    
    /// <summary>
    /// Each frame moves toward the total by Lerp with factor deltaTime*7 plus 0.5 before rounding.
    /// From 100 toward 1000 with deltaTime 0.016, the factor is 0.112, giving 200.8 + 0.5, which
    /// rounds to 201. The clamp covers a large deltaTime, where Lerp reaches the total and the
    /// added 0.5 can round past it.
    /// </summary>
    IEnumerator PointAnimation()
    {
        yield return new WaitForSeconds(1.0f);
        PlayDelayedSound(UI_SOUND.CountLength);

        int prevUnitOfDigit = GetNumLength(animPoints);
        int nextUnitOfDigit = prevUnitOfDigit;

        while (animPoints < totalPoints)
        {
            animPoints = Mathf.RoundToInt(Mathf.Lerp(animPoints, totalPoints, Time.deltaTime * 7f) + 0.5f);
            
            if (animPoints > totalPoints)
            {
                animPoints = totalPoints;
            }

            nextUnitOfDigit = GetNumLength(animPoints);

            m_textPoints.Text = string.Format("{0} {1}", animPoints.ToString("N0"), Localization.Get("#Points"));
            
            // The label is moved only when the digit count changes, e.g. from 999 to 1000, since
            // the text width changes with it.
            if(prevUnitOfDigit != nextUnitOfDigit)
            {
               TransformUtil.LocalPositionX(m_textTotalPoints.transform, m_textPoints.transform.localPosition.x - m_textPoints.TotalWidth - 2.5f);
              if(D.L)           Debug.Log("Prev Digit : " + prevUnitOfDigit + ", Next Digit : " + nextUnitOfDigit);
            }

            yield return new WaitForEndOfFrame();
        }

        SoundManager.Instance.StopUISound();
        m_textPoints.Text = string.Format("{0} {1}", totalPoints.ToString("N0"), Localization.Get("#Points"));
        // The "+N" rise runs only when Division reports a positive gain.
        if(UserInfo.Division.AnimPoint > 0)
        {
            StartCoroutine(PointUpAnimation());
        }
        yield return null;
    }

    /// <summary>
    /// Over one second the "+N" text rises from 0 to 7 and fades in with a bounce easing; it then
    /// snaps to the end values and hands off to the fade-out.
    /// </summary>
    IEnumerator PointUpAnimation()
    {
        float maxTime = 1f;
        float elapsedTime = 0f;
        float animStartY = 0f; float animEndY = 7f;

        SoundManager.Instance.PlayUISound(UI_SOUND.EarnGold);

        m_textPointUP.Text = string.Format("+{0}", UserInfo.Division.AnimPoint.ToString("N0"));
        UnityUtil.SetLayerRecursively(m_textPointUP.gameObject, UnityLayer.Show_NoInput);

        Color c = m_textPointUP.Color;
        c.a = 0;
        m_textPointUP.Color = c;

        while (elapsedTime < maxTime)
        {
            float y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BounceOut, elapsedTime, maxTime, animStartY, animEndY);
            float alpha = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BounceOut, elapsedTime, maxTime, 0f, 1f);
            c = m_textPointUP.Color;
            c.a = alpha;
            elapsedTime += Time.deltaTime;

            TransformUtil.LocalPositionY(m_textPointUP.transform, y);
            m_textPointUP.Color = c;

            yield return new WaitForEndOfFrame();
        }
        TransformUtil.LocalPositionY(m_textPointUP.transform, animEndY);
        c.a = 1.0f;
        m_textPointUP.Color = c;
        StartCoroutine(PointUpAnimationAfter());
        yield return null;
    }

    /// <summary>
    /// Fades the "+N" text out linearly over 0.3 s, then moves it to the GameParticle layer.
    /// </summary>
    IEnumerator PointUpAnimationAfter()
    {
        float maxTime = 0.3f;
        float elapsedTime = 0f;

        while (elapsedTime < maxTime)
        {
            Color c = m_textPointUP.Color;
            float alpha = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, elapsedTime, maxTime, 1f, 0f);

            elapsedTime += Time.deltaTime;

            c.a = alpha;
            m_textPointUP.Color = c;
            yield return new WaitForEndOfFrame();
        }
        m_textPointUP.color.a = 0;
        UnityUtil.SetLayerRecursively(m_textPointUP.gameObject, UnityLayer.GameParticle);
        yield return null;
    }

    /// <summary>
    /// Waits 0.4 s, then plays the update effect or, on first open, the stamp sound and effect. It
    /// then reveals items in order. An updated item needs 0.2 s per updated side, so one side gives
    /// 0.2 s and both give 0.4 s; on first open each item gets 0.2 s. Other items are shown at
    /// once, with one frame between items.
    /// </summary>
    private IEnumerator PlayAnim(bool bEffect)
    {
        yield return new WaitForSeconds(0.4f);

        if(bEffect || m_bFirstOpen)
        {
            if(bEffect)
            {
                PlayEffect(false);
            }
            else if(m_bFirstOpen)
            {
                SoundManager.Instance.StopUISound();
                SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);
                PlayEffect(true);
            }
        }

        int idx = 0;
        float animTime = 0.2f;      // 이펙트 보여질 때 걸리는 시간
        float animScrollTime = 0.2f;
        for (idx = 0; idx < m_listFishItem.Count; idx++)
        {
            IUIListObject obj = m_list.GetItem(idx);
            PopupDivisionFishItem item = m_listFishItem[idx];
            bool bScroll = m_list.IsScrollToItemScrolling(obj);
            float delayTime;

            if(m_bFirstOpen == true)
            {
                delayTime = animTime;
            }
            else
            {
                delayTime = (item.FishDataL.m_bUpdate ? animTime : 0f) +
                        (item.FishDataR.m_bUpdate ? animTime : 0f);
            }

            if (item.FishDataL.m_bUpdate || item.FishDataR.m_bUpdate || m_bFirstOpen)
            {
                // When the item is out of view the list scrolls to it over 0.2 s, waiting 0.3 s
                // before the effect except on first open.
                if (bScroll)
                {
                    m_list.ScrollToItem(obj, animScrollTime, EZAnimation.EASING_TYPE.BounceInOut);
                    if (m_bFirstOpen == false)
                    { 
                        yield return new WaitForSeconds(animScrollTime + 0.1f);
                    }
                }
                item.StartEffect(animTime);
                yield return new WaitForSeconds(delayTime);
            }
            else
            {
                item.Show();
            }
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// The current effect object and the longest particle lifetime; the time is only ever raised,
    /// so it holds the longest lifetime seen by any PlayEffect call.
    /// </summary>
    GameObject m_objEffect;
    float m_fAnimPlayTime = 0.0f;

    /// <summary>
    /// Replaces any previous effect with a new one under m_tmEffect. Every particle system under
    /// that transform except the named one is stopped after its own start lifetime, and the whole
    /// effect is destroyed after the longest lifetime.
    /// </summary>
    void PlayEffect(bool bFirstOpen)
    {
        if (m_objEffect != null)
        {
            Destroy(m_objEffect);
            m_objEffect = null;
        }

        m_objEffect = UnityUtil.LoadDivisionFishParticle(m_tmEffect, Vector3.zero);
        
        // F.T(템플릿객체) 이펙트 첫 번째, 두 번째 파티클 각자 라이프타임이 달라ㅐ
        // 안전하게 라이프타임 비교해서 최대값의 시간동안 이펙트가 재생되도록 함
        ParticleSystem[] particles = m_tmEffect.GetComponentsInChildren<ParticleSystem>();
        foreach (var particle in particles)
        {
            if(!bFirstOpen && particle.name.CompareTo("feb_inqus000(Clone)") == 0)        // 처음 5초 재생되는 Burst 이펙트는 Stop(삭제하지 않아야 뒤에 배경 이펙트 재생됨)
            {
                particle.Stop();
            }
            else
            {
                if(!bFirstOpen)
                {
                    particle.Play();
                }
                StartCoroutine(StopParticle(particle));
                m_fAnimPlayTime = m_fAnimPlayTime < particle.startLifetime ? particle.startLifetime : m_fAnimPlayTime;
            }
        }
        Invoke("EndEffect", m_fAnimPlayTime);
    }

    /// <summary>
    /// A delay of zero or less stops the current UI sound and plays the new one at once; a positive
    /// delay defers both through a coroutine.
    /// </summary>
    void PlayDelayedSound(UI_SOUND soundID, float delayTime = 0f)
    {
        if (delayTime <= 0f)
        {
            SoundManager.Instance.StopUISound();
            SoundManager.Instance.PlayUISound(soundID);
        }
        else
        {
            StartCoroutine(DelayedSound(soundID, delayTime));
        }
    }

    IEnumerator DelayedSound(UI_SOUND soundID, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        SoundManager.Instance.StopUISound();
        SoundManager.Instance.PlayUISound(soundID);
    }
    /// <summary>
    /// The null check uses Unity's equality, which also treats an already destroyed particle as
    /// null, e.g. after EndEffect has removed the effect.
    /// </summary>
    IEnumerator StopParticle(ParticleSystem particle)
    {
        yield return new WaitForSeconds(particle.startLifetime);
        if (particle != null)
        {
            particle.Stop();
        }
    }
    /// <summary>
    /// Called by name through Invoke from PlayEffect; it does nothing if no effect remains.
    /// </summary>
    void EndEffect()
    {
        if (m_objEffect != null)
        {
            Destroy(m_objEffect);
            m_objEffect = null;
        }
    }

    #region event
    /// <summary>
    /// Plays the confirm sound rather than the close-button sound used by OnEscape, then hides.
    /// </summary>
    void OnClose()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);               
        Hide();
    }
    /// <summary>
    /// Shows the tooltip for the current tab; any other value leaves the text empty.
    /// </summary>
    void OnToolTip()
    {
        if(D.L)     Debug.Log("ToolTip");
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        string strInfoText = string.Empty;
        switch(m_CurrentTab)
        {
            case Tab.ScoreBoard:
                strInfoText = Localization.Get("#DivisionFishInfoToolTip");
                break;
            case Tab.RankCompare:    
                strInfoText = Localization.Get("#DivisionRankCompareToolTip");
                break;
        }

        GParticleCamera.ShowToolTip(strInfoText, m_uiPanel.transform, TextAnchor.MiddleRight);
    }
    /// <summary>
    /// The control's selected index after updating is cast to Tab, so tab order must match the enum
    /// values.
    /// </summary>
    void OnTabEventAfter(int idx)
    {
        m_tabCtrl.UpdateUI(idx);
        ChangeTab((Tab)m_tabCtrl.SelectedIndex);
    }
    #endregion

    /// <summary>
    /// Every switch also calls UpdateUI without the effect, so the scoreboard shows the final total
    /// and unlock count.
    /// </summary>
    void ChangeTab(Tab tab)
    {
        m_CurrentTab = tab;
        switch (tab)
        {
            case Tab.ScoreBoard:
                m_tmScoreBoard.gameObject.SetActive(true);
                m_tmRankCompare.gameObject.SetActive(false);
                break;
            case Tab.RankCompare:
                m_tmScoreBoard.gameObject.SetActive(false);
                m_tmRankCompare.gameObject.SetActive(true);
                ShowRankCompare();
                break;
        }
        UpdateUI();
    }
    /// <summary>
    /// Set as the rank item's callback in InitLayout; it opens the user info popup only if
    /// m_nUserUID is found in the total ranking.
    /// </summary>
    void OnUserInfomation()
    {
        UserDivisionData.UserData userData = UserInfo.Division.TotalRanking.m_listRanking.Find((data) =>
        {
            return data.m_rankingData.m_nUserUID.CompareTo(m_nUserUID) == 0 ? true : false;
        });

        if (userData != null)
        {
            PopupUserInfoCamera script = PopupUserInfoCamera.Instantiate();
            script.Init(PopupUserInfoCamera.UIType.Info);
            script.Show(userData.m_rankingData.m_strHubID, userData.m_rankingData.m_nHubUID);
        }
    }

    /// <summary>
    /// Called once per close from HideUIPanelAfter, after the hide callback.
    /// </summary>
    public delegate void DelegateClose();
    /// <summary>
    /// Called with this popup just before the close callback.
    /// </summary>
    public delegate void DelegateHide(PopupDivisionFishCamera popup);

    /// <summary>
    /// Values must match the tab order passed to m_tabCtrl.Init.
    /// </summary>
    private enum Tab
    {
        ScoreBoard = 0,
        RankCompare = 1,
    }
}
