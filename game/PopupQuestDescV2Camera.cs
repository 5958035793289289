/*
 * Displays one quest in a popup, either a main quest, a daily quest, or a review mode that steps
 * through main quests. The popup shows the quest's description, NPC portrait, rewards and action
 * buttons. A caller gets an instance from Instantiate, calls Init with a quest id, and then calls
 * ShowRequest or Show. ShowAfter fills the UI, plays any pre-quest NPC dialog, and then brings the
 * panels in. Three fields, m_eType, m_eState and m_eReviewState, decide what UpdateUI draws and
 * which handler each button calls. Hide runs an equipment check, plays any post-quest NPC dialog,
 * destroys the popup and reports back through m_delHide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupQuestDescV2Camera : MonoBehaviour, IPopupCamera
{
    /// <summary>
    /// Keys into m_dicTmPos that pick where a button is placed; None makes SetButtonPosition hide
    /// the button instead of placing it.
    /// </summary>
    enum BtnPosIndex
    {
        None = -1,
        Center = 0,
        Left = 1,
        Right = 2,
        DailyQuest = 3,
    }

    /// <summary>
    /// Review-mode page: Pre shows the quest's ongoing description, Post shows its completion text,
    /// and ExistReward is complete but not yet claimed, so the reward button and Escape both claim
    /// it.
    /// </summary>
    enum ReviewState
    {
        Pre = 0,
        Post,
        ExistReward,
    }

    /// <summary>
    /// Non-review state, always produced by JudgeUIState from the quest's rewarded and complete
    /// flags.
    /// </summary>
    enum UIState
    {
        None = 0,
        OnGoing,
        ConditionComplete,
        Rewarded,
    }

    /// <summary>
    /// Review when Init was given bReviewMode; otherwise Main or Daily from the quest type, and it
    /// stays None for any other quest type.
    /// </summary>
    enum UIType
    {
        None = 0,
        Main,
        Daily,
        Review,
    }

    // Member Variables.
    public Camera m_Camera;

    public SpriteRoot m_imgBlack;
    public UIPanel m_panel;
    public UIPanel m_npcPanel;
    public UIPanel m_stampPanel;
    public UIButton m_btnX;
    public UIButton m_btn1;
    public UIButton m_btn2;

    public Transform m_tmCurrency;
    public Transform m_tmSmallNpcParent;
    public Transform m_tmRewardParent;
    public Transform m_tmMainRewardPos;
    public Transform m_tmDailyRewardPos;

    public GameObject m_objMainQuest;
    public GameObject m_objDailyQuest;

    public SpriteText m_textPopupTitle;
    public UIScrollText m_sclMainQuestDesc;
    public UIScrollText m_sclDailyQuestDesc;
    public SpriteText m_textCondition;
    public SpriteText m_textProgress;

    public SpriteText m_textNpcName;
    public SpriteText m_textPerformMapTitle;
    public SpriteText m_textPerformMapName;

    public SpriteText m_textRewardTitle;
    public SpriteText m_textExp;
    public SpriteText m_textGold;
    public SpriteText m_textCash;

    /// <summary>
    /// Creates the reward item widget; it is active only when the quest lists at least one reward
    /// item.
    /// </summary>
    public CommonItemInfoManager m_rewardItemInfo = null;

    /// <summary>
    /// Built-in NPC portraits; entries 0 to 5 are used for "npc01" to "npc06" in SetNpc.
    /// </summary>
    public GameObject[] m_arrResourceNpc;

    /// <summary>
    /// Init reads entries 0 to 3, so this array needs at least four slots.
    /// </summary>
    public Transform[] m_arrTmBtnPos;

    /// <summary>
    /// Called once from DelegateProcHide with the quest's completion flag and the next quest id;
    /// the empty default lets callers skip assigning it.
    /// </summary>
    public System.Action<bool, string> m_delHide = (b, str) => {};

    // Private variables.
    private SimpleImage m_imgPatchNpc;
    private ItemInfoCommonUI m_itemInfo;

    private UIType m_eType = UIType.None;
    private UIState m_eState = UIState.None;
    private ReviewState m_eReviewState = ReviewState.Pre;

    private string m_strQuestId;
    private string m_strPrevQuestId;
    private string m_strNextQuestId;

    /// <summary>
    /// Seconds ShowAfter waits after filling the UI and before any dialog or panel appears.
    /// </summary>
    private float m_fShowDelay;

    private QuestDataAndParam m_questInfo;
    private PopupNpcDialogCamera m_npcCamera = null;

    /// <summary>
    /// Filled only on the first Init call, because Dictionary.Add throws on a key that is already
    /// present.
    /// </summary>
    private Dictionary<BtnPosIndex, Transform> m_dicTmPos = new Dictionary<BtnPosIndex, Transform>();

    /// <summary>
    /// Stays Empty until Start replaces it with a 0.2 second fade that drives DelegateAniBlack.
    /// </summary>
    private TimeAnimation m_aniBlack = TimeAnimation.Empty;
    /// <summary>
    /// Suffixes tried in turn when the code looks up NPC dialog localization keys.
    /// </summary>
    private string[] m_arrNpcInitial = { "R", "C", "V", "S", "A", "D" };

    public string QuestID
    {
        get { return m_strQuestId; }
    }

    /// <summary>
    /// Fade callback for the dim overlay: alpha is half the animation value, so v = 1 gives alpha
    /// 0.5. The overlay is sized with SetFullSizeMore (factor 1.1) and activated on BeginShow, and
    /// deactivated on EndHide.
    /// </summary>
    void DelegateAniBlack(float v, TimeAnimation.Ani ani)
    {
        m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

        if (ani == TimeAnimation.Ani.BeginShow)
        {
            UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
            m_imgBlack.gameObject.SetActive(true);
        }
        else if (ani == TimeAnimation.Ani.EndHide)
        {
            m_imgBlack.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Caches the Camera component on first use; InitNpcPanelAnimation calls this from Start.
    /// </summary>
    public Camera GetCamera()
    {
        if (m_Camera == null)
            m_Camera = GetComponent<Camera>();

        return m_Camera;
    }

    /// <summary>
    /// Back-key handler: when a reward is waiting (review ExistReward or ConditionComplete) it
    /// claims the reward; otherwise it behaves like OK and closes the popup.
    /// </summary>
    public void OnEscape()
    {
        if (D.L) Debug.Log("OnEscape");

        bool bXButton = false;

        if (m_eType == UIType.Review)
            bXButton = (m_eReviewState == ReviewState.ExistReward) ? true : false;
        else
            bXButton = (m_eState == UIState.ConditionComplete) ? true : false;

        if (bXButton)
            OnReward();
        else
            OnOK();
    }

    // Use this for initialization
    void Start()
    {
        // The X button is routed to OnXButton by method name; UpdateTopUI shows it only in review
        // mode.
        m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
        m_btnX.scriptWithMethodToInvoke = this;
        m_btnX.methodToInvoke = "OnXButton";

        InitNpcPanelAnimation();
        InitDefaultText();
    }

    // Update is called once per frame
    void Update()
    {
        m_aniBlack.Update();
    }

    /// <summary>
    /// Previous and next ids are updated only for main quests; for other quest types, or when no
    /// quest is found, they keep their earlier values (null before the first main quest).
    /// </summary>
    void SetQuestID(string strQuestId)
    {
        m_strQuestId = strQuestId;
        m_questInfo = GetQuestInfo(m_strQuestId);

        if (m_questInfo != null) {
            if (m_questInfo.Type == QuestType.Main) {
                m_strPrevQuestId = m_questInfo.m_data.m_strPrevQuestID;
                m_strNextQuestId = m_questInfo.m_data.m_strNextQuestID;
            }
        }

        if (D.L) Debug.Log("PopupQuestDescV2Camera.SetQuestID - m_strQuestId = " + m_strQuestId +
            ", m_strNextQuestId = " + m_strNextQuestId +
            ", m_strPrevQuestId = " + m_strPrevQuestId);
    }

    /// <summary>
    /// Returns false, and leaves type and state unset, when the id matches no daily or regular
    /// quest. Show relies on m_questInfo, so it should only follow an Init that returned true.
    /// </summary>
    public bool Init(string strQuestId, float fDelay, bool bReviewMode = false)
    {
        bool bInit = false;
        m_fShowDelay = fDelay;

        // The count check lets Init run again without adding duplicate keys.
        if (m_dicTmPos.Count == 0)
        {
            m_dicTmPos.Add(BtnPosIndex.Center, m_arrTmBtnPos[0]);
            m_dicTmPos.Add(BtnPosIndex.Left, m_arrTmBtnPos[1]);
            m_dicTmPos.Add(BtnPosIndex.Right, m_arrTmBtnPos[2]);
            m_dicTmPos.Add(BtnPosIndex.DailyQuest, m_arrTmBtnPos[3]);
        }

        SetQuestID(strQuestId);

        if (m_questInfo != null)
        {
            if (m_questInfo.Type == QuestType.Main)
                m_sclMainQuestDesc.Init();
            else
                m_sclDailyQuestDesc.Init();

            SetTypeAndState(m_questInfo, bReviewMode);
            bInit = true;
        }

        return bInit;
    }

    /// <summary>
    /// Hands the popup to PopupPriorityManager instead of showing it directly.
    /// </summary>
    public void ShowRequest()
    {
        PopupPriorityManager.ShowRequest(this);
    }

    /// <summary>
    /// The push onto PopupCameraManager is matched by the Pop in DelegateProcHide.
    /// </summary>
    public void Show()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

        PopupCameraManager.Push(this, GetType().ToString());
        StartCoroutine(ShowAfter(m_fShowDelay));
    }

    /// <summary>
    /// The UI is filled before the delay, so the content is ready when the panel appears. If a
    /// pre-quest NPC dialog exists, the panel comes in only when that dialog closes.
    /// </summary>
    IEnumerator ShowAfter(float fDelay = 0f)
    {
        UpdateUI();

        if (fDelay > 0f)
            yield return new WaitForSeconds(fDelay);

        if (IsExistPreNpcDialog(true))
            ShowNpcDialog(true, DelegateProcShow);
        else
            DelegateProcShow();

        yield return null;
    }

    /// <summary>
    /// Fades the overlay in and brings in the main panel; the NPC side panel slides in only for
    /// daily quests.
    /// </summary>
    void DelegateProcShow()
    {
        m_aniBlack.Show(true);
        m_panel.BringIn();

        if (m_questInfo.Type == QuestType.Daily)
            m_npcPanel.BringIn();
    }

    void InitDefaultText()
    {
        m_textRewardTitle.LocalizedText = "#Reward";
        m_textPerformMapTitle.LocalizedText = "#QuestPerformMap";
    }

    /// <summary>
    /// Parks the NPC panel off-screen at (1000, 1000) and rewrites two transitions. Index 0 slides
    /// the panel in with By mode, and index 2 slides it out with To mode. With the camera's
    /// right-edge world x as R, the slide-in uses x values R+73.015564 and R+21.015564, and the
    /// slide-out goes to R+115.015564. The transitions list must have at least three entries.
    /// </summary>
    void InitNpcPanelAnimation()
    {
        int slideIn = 0;
        int slideOut = 2;
        Transform trans = m_npcPanel.transform;
        trans.localPosition = new Vector3(1000f, 1000f, 0f);

        float fWorldRight = UnityUtil.GetWorldPosX(GetCamera(), UnityUtil.ScrAnchorRight, 0.0f);
        float fWorldBottom = UnityUtil.GetWorldPosY(GetCamera(), UnityUtil.ScrAnchorBottom, 0.0f);

        // Shifts the right-edge reference that all three transition positions below are built
        // from.
        fWorldRight += 15.015564f;

        m_npcPanel.transitions.list[slideIn].animParams[0].mode = EZAnimation.ANIM_MODE.By;
        m_npcPanel.transitions.list[slideIn].animParams[0].vec = new Vector3(fWorldRight+58f, fWorldBottom, -9f);
        m_npcPanel.transitions.list[slideIn].animParams[0].vec2 = new Vector3(fWorldRight+6f, fWorldBottom, -9f);

        m_npcPanel.transitions.list[slideOut].animParams[0].mode = EZAnimation.ANIM_MODE.To;
        m_npcPanel.transitions.list[slideOut].animParams[0].vec = new Vector3(fWorldRight+100f, fWorldBottom, -9f);
    }

    /// <summary>
    /// In review mode the page comes from m_questInfo: not complete gives Pre, complete but not
    /// rewarded gives ExistReward, and both gives Post. Otherwise the type comes from the quest
    /// type and the state from JudgeUIState. It also turns off auto-resize on whichever scroll text
    /// the type uses.
    /// </summary>
    void SetTypeAndState(QuestDataAndParam qp, bool bReviewMode)
    {
        if (bReviewMode)
        {
            m_eType = UIType.Review;
            if (m_questInfo.IsComplete == false)
                SetReviewState(ReviewState.Pre);
            else if (m_questInfo.IsRewarded == false)
                SetReviewState(ReviewState.ExistReward);
            else
                SetReviewState(ReviewState.Post);
        }
        else
        {
            if (m_questInfo.Type == QuestType.Main)
                m_eType = UIType.Main;
            else if (m_questInfo.Type == QuestType.Daily)
                m_eType = UIType.Daily;

            UIState eState = JudgeUIState(m_questInfo);
            SetUIState(eState);
        }

        if (m_eType == UIType.Daily)
            m_sclDailyQuestDesc.SetAutoResize(false);
        else
            m_sclMainQuestDesc.SetAutoResize(false);

        if (D.L) Debug.Log("QuestUI Type = " + m_eType);
    }

    void SetUIState(UIState eState)
    {
        m_eState = eState;
    }

    /// <summary>
    /// No pre-quest dialog appears in review mode or once a first-enter record exists for the quest
    /// id. Otherwise it tries keys such as "#q1_PRE_01_R" for quest "q1", with the 1 formatted as
    /// "01", and returns true on the first key that localization knows.
    /// </summary>
    bool IsExistPreNpcDialog(bool bPre)
    {
        if (m_eType == UIType.Review) return false;
        if (UserInfo.GetFirstEnter(m_strQuestId) != null) return false;

        for (int i = 0; i < m_arrNpcInitial.Length; i++)
        {
            string fullKey = string.Format("#{0}_PRE_{1:00}_{2}",
                    m_strQuestId, 1, m_arrNpcInitial[i]);

            if (Localization.IsExists(fullKey) == true)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Only after the reward is claimed, and never in review mode. It looks for "_POST_01_" keys
    /// and is suppressed once the "&lt;questId&gt;Post" first-enter record exists.
    /// </summary>
    bool IsExistPostNpcDialog(bool bPre)
    {
        if (m_eType == UIType.Review) return false;
        if (m_eState != UIState.Rewarded) return false;

        for (int i = 0; i < m_arrNpcInitial.Length; i++)
        {
            string fullKey = string.Format("#{0}_POST_{1:00}_{2}",
                    m_strQuestId, 1, m_arrNpcInitial[i]);

            if (Localization.IsExists(fullKey) == true &&
                UserInfo.GetFirstEnter(GetPostNpcSaveID()) == null)
                return true;
        }

        return false;
    }

    string GetPostNpcSaveID()
    {
        return m_strQuestId + "Post";
    }

    /// <summary>
    /// If the dialog popup cannot be created, the continuation runs at once, so showing or hiding
    /// still goes ahead. For a post dialog the save id is recorded before showing, which stops the
    /// same post dialog from passing IsExistPostNpcDialog again.
    /// </summary>
    void ShowNpcDialog(bool bPre, System.Action delHide)
    {
        PopupNpcDialogCamera npcCamera = PopupNpcDialogCamera.Instantiate();
        if (npcCamera == null) {
            delHide();
            return;
        }

        if (bPre == false)
            UserInfo.Instance.AppendFirstEnter(GetPostNpcSaveID());

        npcCamera.ShowLinkingDialog(m_strQuestId, bPre);
        // The continuation (DelegateProcShow or DelegateProcHide) runs when the dialog closes.
        npcCamera.m_delegateClose = () => {
            delHide();
        };
    }

    /// <summary>
    /// Redraws the whole popup; called on show and after every review navigation, reward or skip.
    /// </summary>
    void UpdateUI()
    {
        UpdateTopUI();
        UpdateBodyUI();
        UpdateBottomUI();
    }

    /// <summary>
    /// The title is the localization key "#" plus the quest id; ES and PR localizations get a
    /// smaller character size.
    /// </summary>
    void UpdateTopUI()
    {
        string text = "#" + m_strQuestId;
        if (Localization.IsES || Localization.IsPR)
            m_textPopupTitle.characterSize = 7.5f;
            
        m_textPopupTitle.LocalizedText = text;

        m_btnX.gameObject.SetActive((m_eType == UIType.Review) ? true : false);
    }

    /// <summary>
    /// Fills the body from the current type and state. The stamp is visible when the quest is
    /// rewarded, and in ConditionComplete it replays after 0.4 s. Condition text uses the complete
    /// variant in every state except Pre and OnGoing. GetConditionText must return at least two
    /// entries (condition and progress). If no case matches, the condition texts keep their old
    /// values.
    /// </summary>
    void UpdateBodyUI()
    {
        string[] eventCondition = null;
        ActiveObjectByUIType();
        SetNpc();
        SetRewardInfo();
        SetStampActive(m_questInfo.IsRewarded);

        if (m_eType == UIType.Review)
        {
            switch (m_eReviewState)
            {
                case ReviewState.Pre:
                    eventCondition = m_questInfo.GetConditionText(false);
                    SetDescription(m_questInfo, false);
                    break;

                case ReviewState.ExistReward:
                case ReviewState.Post:
                    eventCondition = m_questInfo.GetConditionText(true);
                    SetDescription(m_questInfo, true);
                    break;
            }
        }
        else
        {
            if (m_eType == UIType.Daily)
                SetPerformMapInfo();

            switch (m_eState)
            {
                case UIState.OnGoing:
                    eventCondition = m_questInfo.GetConditionText(false);
                    SetDescription(m_questInfo, false);
                    break;

                case UIState.ConditionComplete:
                    eventCondition = m_questInfo.GetConditionText(true);
                    SetDescription(m_questInfo, true);
                    PlayStampAnimation(0.4f);
                    break;

                case UIState.Rewarded:
                    eventCondition = m_questInfo.GetConditionText(true);
                    SetDescription(m_questInfo, true);
                    break;
            }
        }

        if (eventCondition != null) {
            m_textCondition.LocalizedText = eventCondition[0];
            m_textProgress.LocalizedText = eventCondition[1];
            m_textCondition.ResizeByLineCount(2);
        }
    }

    /// <summary>
    /// Shows the "all maps" label when the quest targets every map or its category counts as
    /// map-independent; otherwise it shows the localized name from the map id plus "_Name".
    /// </summary>
    void SetPerformMapInfo()
    {
        if (m_questInfo.CheckTargetAll(m_questInfo.m_data.m_strMap) ||
            CheckPerformMapAllCategory()) {
            m_textPerformMapName.LocalizedText = "#QuestPerformMapAll";
        }
        else {
            m_textPerformMapName.LocalizedText = Localization.Get(m_questInfo.m_data.m_strMap + "_Name");
        }
    }

    /// <summary>
    /// Categories whose quests can be done on any map; SetDescription uses the same test.
    /// </summary>
    bool CheckPerformMapAllCategory()
    {
        string category = m_questInfo.m_data.m_strCategory;

        if (category == "gold" || category == "item" ||
            category == "gacha" || category == "friendinvite" ||
            category == "friendvisit")
            return true;

        return false;
    }

    /// <summary>
    /// Switches between the daily layout and the main layout; review mode uses the main layout.
    /// </summary>
    void ActiveObjectByUIType()
    {
        if (m_eType == UIType.Daily)
        {
            m_objDailyQuest.SetActive(true);
            m_objMainQuest.SetActive(false);
        }
        else
        {
            m_objDailyQuest.SetActive(false);
            m_objMainQuest.SetActive(true);
        }
    }

    /// <summary>
    /// The raw NPC field is used as the localization key for the name, and the portrait is chosen
    /// case-insensitively. npc01 to npc06 are built-in objects, and any other name goes to
    /// LoadPatchNpc.
    /// </summary>
    void SetNpc()
    {
        HideAllNpc();

        string strNpcName = m_questInfo.m_data.m_strNPC;
        m_textNpcName.LocalizedText = strNpcName;

        strNpcName = strNpcName.ToLower();

        switch (strNpcName)
        {
            case "npc01":
                ShowResourcesNpc(0);
                break;

            case "npc02":
                ShowResourcesNpc(1);
                break;

            case "npc03":
                ShowResourcesNpc(2);
                break;

            case "npc04":
                ShowResourcesNpc(3);
                break;

            case "npc05":
                ShowResourcesNpc(4);
                break;

            case "npc06":
                ShowResourcesNpc(5);
                break;

            default:
                StartCoroutine(LoadPatchNpc(strNpcName));
                break;
        }
    }

    /// <summary>
    /// Hides every portrait first so at most one stays visible after SetNpc.
    /// </summary>
    void HideAllNpc()
    {
        for (int i = 0; i < m_arrResourceNpc.Length; i++)
            m_arrResourceNpc[i].SetActive(false);

        if (m_imgPatchNpc != null)
            m_imgPatchNpc.gameObject.SetActive(false);
    }

    void ShowResourcesNpc(int idx)
    {
        if (idx < m_arrResourceNpc.Length)
            m_arrResourceNpc[idx].SetActive(true);
    }

    /// <summary>
    /// Reuses the loaded portrait when its name matches. Otherwise it destroys the old one and
    /// loads a new one, with npc12 and npc14 sharing one file. Unknown names leave no portrait
    /// shown. It polls each frame until the loader's callback assigns the image, then parents it
    /// under m_tmSmallNpcParent with a fixed offset and a 54x scale.
    /// </summary>
    IEnumerator LoadPatchNpc(string strNpcName)
    {
        if (D.L) Debug.LogError("LoadPatchNpc");
        if (m_imgPatchNpc != null)
        {
            if (m_imgPatchNpc.name == strNpcName)
            {
                m_imgPatchNpc.gameObject.SetActive(true);
                yield break;
            }
            else
            {
                m_imgPatchNpc.gameObject.SetActive(false);
                Destroy(m_imgPatchNpc.gameObject);
                m_imgPatchNpc = null;
            }
        }

        if (D.L) Debug.LogError("strNpcName = " + strNpcName);

        NpcImageLoader.NpcLoaderArgument arg = new NpcImageLoader.NpcLoaderArgument();

        if (strNpcName == "npc07")
        {
            arg.fname = NpcImageLoader.FILENAME_NPC_IMG[0];
        }
        else if (strNpcName == "npc08")
        {
            arg.fname = NpcImageLoader.FILENAME_NPC_IMG[1];
        }
        else if (strNpcName == "npc09")
        {
            arg.fname = NpcImageLoader.FILENAME_NPC_IMG[2];
        }
        else if (strNpcName == "npc10")
        {
            arg.fname = NpcImageLoader.FILENAME_NPC_IMG[4];
        }
        else if (strNpcName == "npc11")
        {
            arg.fname = NpcImageLoader.FILENAME_NPC_IMG[5];
        }
        else if (strNpcName == "npc12" || strNpcName == "npc14")
        {
            if (D.L) Debug.LogError("2 strNpcName = " + strNpcName);
            arg.fname = NpcImageLoader.FILENAME_NPC_IMG[6];
        }
        else if (strNpcName == "npc13")
        {
            arg.fname = NpcImageLoader.FILENAME_NPC_IMG[7];
        }
        else
        {
            if (D.L) Debug.LogError("NOT FOUND NPC FILRNAME: " + strNpcName);
            yield break;
        }

        NpcImageLoader.LoadNpcImage(arg, (simg) =>
                {
                    m_imgPatchNpc = simg;
                });

        while (m_imgPatchNpc == null)
            yield return null;

        m_imgPatchNpc.transform.parent = m_tmSmallNpcParent;
        m_imgPatchNpc.transform.localPosition = new Vector3(0f, 3.7f, -1f);
        m_imgPatchNpc.transform.localScale = new Vector3(54f, 54f, 1f);
        m_imgPatchNpc.name = strNpcName;
    }

    /// <summary>
    /// Currency lines with an amount below 1 are hidden. Only the first reward item is shown, and
    /// when it exists the currency row shifts 18 units right to make room; otherwise it returns to
    /// 0. The whole reward block is re-parented under the main or daily anchor and zeroed.
    /// </summary>
    void SetRewardInfo()
    {
        SetRewardCurrencyText(m_textExp, m_questInfo.m_data.m_iRewardExp);
        SetRewardCurrencyText(m_textGold, m_questInfo.m_data.m_iRewardGold);
        SetRewardCurrencyText(m_textCash, m_questInfo.m_data.m_iRewardShell);

        if (m_questInfo.m_data.m_arrRewardItem.Count > 0)
        {
            m_rewardItemInfo.gameObject.SetActive(true);

            // Destroys the previous ItemInfoCommonUI before loading a new one on each refresh.
            if (m_itemInfo != null)
                Destroy(m_itemInfo);

            FishingItem fi = new FishingItem();
            fi.m_strItemID = m_questInfo.m_data.m_arrRewardItem[0];
            fi.m_iCount = m_questInfo.m_data.m_arrRewardItemParam[0];
            m_itemInfo = m_rewardItemInfo.LoadCommonItemInfo();
            m_itemInfo.CreateItemInfo(fi, true);
            m_itemInfo.m_delOnSelect = DelegateSelectItemInfo;
            TransformUtil.LocalPositionX(m_tmCurrency, 18f);
        }
        else
        {
            m_rewardItemInfo.gameObject.SetActive(false);
            TransformUtil.LocalPositionX(m_tmCurrency, 0f);
        }

        if (m_questInfo.Type == QuestType.Main)
            m_tmRewardParent.parent = m_tmMainRewardPos;
        else
            m_tmRewardParent.parent = m_tmDailyRewardPos;

        m_tmRewardParent.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Opens item details for the reward item, passing the first reward item's parameter (its
    /// count) as the quantity. The pearl overload also takes the grade.
    /// </summary>
    void DelegateSelectItemInfo(string strItemId, int iGrade, int iUpgradeCnt)
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        int idx = m_questInfo.m_data.m_arrRewardItemParam[0];
        PopupItemDetailCamera popup = PopupItemDetailCamera.Instantiate();

        if (GameData.IsPearl(strItemId))
            popup.Show(strItemId, idx, 0, iGrade, string.Empty, Box.MyKit);
        else
            popup.Show(strItemId, idx, 0, string.Empty, Box.MyKit);
    }

    /// <summary>
    /// The text is set even when hidden. For example, 0 hides the line, and 150 shows "+ " followed
    /// by the formatted amount.
    /// </summary>
    void SetRewardCurrencyText(SpriteText text, int iCount)
    {
        if (iCount < 1)
            text.gameObject.SetActive(false);
        else
            text.gameObject.SetActive(true);

        text.TextSP = "+ " + Localization.GetRealCurrency(iCount);
    }

    void SetStampActive(bool bActive)
    {
        m_stampPanel.gameObject.SetActive(bActive);
    }

    void PlayStampAnimation(float fDelay = 0f)
    {
        StartCoroutine(PlayStampAnimationAfter(fDelay));
    }

    /// <summary>
    /// Hides the stamp for fDelay seconds, then shows it with a sound, starts its panel transition
    /// and sets its scale to 3.
    /// </summary>
    IEnumerator PlayStampAnimationAfter(float fDelay)
    {
        SetStampActive(false);
        yield return new WaitForSeconds(fDelay);
        SetStampActive(true);

        SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);

        m_stampPanel.BringIn();
        m_stampPanel.transform.localScale = new Vector3(3f, 3f, 1f);

    }

    /// <summary>
    /// Main quests show the description or the completion text; the slider appears only when the
    /// text height exceeds the viewable height. Daily quests show their own description outside the
    /// game scene. Inside the game scene the description appears only on any-map quests or when the
    /// current map id matches ignoring case; otherwise a message names the map to go to.
    /// </summary>
    void SetDescription(QuestDataAndParam qp, bool bCompleteMode)
    {
        string strDesc = string.Empty;

        if (qp.Type == QuestType.Main)
        {
            strDesc =  bCompleteMode ? qp.m_data.m_strComplete : qp.m_data.m_strDesc;
            float fHeight = m_sclMainQuestDesc.SetText(strDesc);

            UIScrollList scroll = m_sclMainQuestDesc.GetScrollList();
            Vector2 v2 = scroll.viewableArea;
            scroll.UpdateCamera();

            if (fHeight > v2.y)
                scroll.slider.gameObject.SetActive(true);
            else
                scroll.slider.gameObject.SetActive(false);
        }
        else if (qp.Type == QuestType.Daily)
        {
            if (UnityScene.IsInGame == false)
            {
                m_sclDailyQuestDesc.SetText(qp.GetDailyQuestDesc());
            }
            else
            {
                string mapName = m_questInfo.m_data.m_strMap;
                bool isPerformMapAll = m_questInfo.CheckTargetAll(m_questInfo.m_data.m_strMap) || 
                    CheckPerformMapAllCategory();
                
                bool isMe = (string.Compare(MapInfo.currentMap.m_strID, m_questInfo.m_data.m_strMap, 
                                             true) == 0) ? true : false;

                if (isPerformMapAll || isMe)
                {
                    m_sclDailyQuestDesc.SetText(qp.GetDailyQuestDesc());
                }
                else
                {
                    mapName = Localization.Get(m_questInfo.m_data.m_strMap + "_Name");
                    m_sclDailyQuestDesc.SetText(Localization.Get("#QuestPerformMapDesc", mapName));
                }
            }
        }
    }

    /// <summary>
    /// Lays out the buttons. m_btn2 is hidden first so single-button layouts never leave it
    /// showing. In review mode Prev is on the left, and the right button is reward, next or skip.
    /// Daily quests get one button, reward or OK. Ongoing main quests get skip and OK, and finished
    /// main quests get one centred reward or OK button.
    /// </summary>
    void UpdateBottomUI()
    {
        SetButtonPosition(BtnPosIndex.None, m_btn2, string.Empty, string.Empty);

        if (m_eType == UIType.Review)
        {
            SetButtonPosition(BtnPosIndex.Left, m_btn1, "#ButtonPrev", "OnPrevQuest");

            if (m_eReviewState == ReviewState.ExistReward)
                SetButtonPosition(BtnPosIndex.Right, m_btn2, "#QuestGetReward", "OnReward");
            else
            {
                if (m_questInfo.IsComplete == true)
                    SetButtonPosition(BtnPosIndex.Right, m_btn2, "#ButtonNext", "OnNextQuest");
                else
                    SetButtonPosition(BtnPosIndex.Right, m_btn2, "#NextChapter", "OnSkipQuest");
            }
        }
        else if (m_eType == UIType.Daily)
        {
            SetButtonPosition(BtnPosIndex.None, m_btn2, string.Empty, string.Empty);

            if (m_eState == UIState.ConditionComplete)
                SetButtonPosition(BtnPosIndex.DailyQuest, m_btn1, "#QuestGetReward", "OnReward");
            else
                SetButtonPosition(BtnPosIndex.DailyQuest, m_btn1, "#ButtonOK", "OnOK");
        }
        else
        {
            if (m_eState == UIState.OnGoing)
            {
                SetButtonPosition(BtnPosIndex.Left, m_btn1, "#NextChapter", "OnSkipQuest");
                SetButtonPosition(BtnPosIndex.Right, m_btn2, "#ButtonOK", "OnOK");
            }
            else
            {
                SetButtonPosition(BtnPosIndex.None, m_btn2, string.Empty, string.Empty);

                if (m_eState == UIState.ConditionComplete)
                    SetButtonPosition(BtnPosIndex.Center, m_btn1, "#QuestGetReward", "OnReward");
                else if (m_eState == UIState.Rewarded)
                    SetButtonPosition(BtnPosIndex.Center, m_btn1, "#ButtonOK", "OnOK");
            }
        }
    }

    /// <summary>
    /// Prev is enabled when the current quest's index in its map is above 0.
    /// </summary>
    bool IsExistPrev()
    {
        bool bExist = false;

        QuestDataAndParam qpNew = GetQuestInfo(m_strQuestId);
        if (qpNew != null) {
            bExist = (qpNew.m_iQuestIdxInMap > 0) ? true : false;
        }

        return bExist;
    }

    /// <summary>
    /// Requires that the next quest exists. On a Post page, Next is enabled if the next quest's
    /// index in its map is above 0; on other pages, only if the current quest is rewarded.
    /// </summary>
    bool IsExistNext()
    {
        bool bExist = false;

        QuestDataAndParam qpNew = GetQuestInfo(m_strNextQuestId);
        if (qpNew != null) {
            QuestDataAndParam qpCurr = GetQuestInfo(m_strQuestId);

            if (qpCurr != null) {
                if (m_eReviewState == ReviewState.Post)
                    bExist = (qpNew.m_iQuestIdxInMap > 0) ? true : false;
                else
                    bExist = qpCurr.IsRewarded;
            }
        }

        return bExist;
    }

    /// <summary>
    /// None hides the button and returns. Otherwise the button is parented to its slot with
    /// position and scale reset, and it gets its label and handler name. The name is called through
    /// methodToInvoke, so it must match a method of this class, and Prev and Next also get their
    /// enabled state here.
    /// </summary>
    void SetButtonPosition(BtnPosIndex eIdx, UIButton btn, string strName, string strEventName)
    {
        Transform tr = btn.transform;

        if (eIdx == BtnPosIndex.None)
        {
            tr.gameObject.SetActive(false);
            return;
        }

        if (strEventName == "OnPrevQuest")
            btn.controlIsEnabled = IsExistPrev();
        else if (strEventName == "OnNextQuest")
            btn.controlIsEnabled = IsExistNext();

        tr.gameObject.SetActive(true);
        if (m_dicTmPos.ContainsKey(eIdx) == true)
        {
            tr.parent = m_dicTmPos[eIdx];
            tr.localPosition = Vector3.zero;
            tr.localScale = Vector3.one;
        }

        btn.LocalizedText = strName;
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = strEventName;
    }

    /// <summary>
    /// Rewarded takes priority over complete, so a rewarded quest never shows the claim button.
    /// </summary>
    UIState JudgeUIState(QuestDataAndParam qp)
    {
        UIState eState = UIState.None;

        if (qp.IsRewarded)
            eState = UIState.Rewarded;
        else if (qp.IsComplete)
            eState = UIState.ConditionComplete;
        else
            eState = UIState.OnGoing;

        return eState;
    }

    /// <summary>
    /// Daily quests are looked up first, then the regular table; returns null when neither has the
    /// id.
    /// </summary>
    QuestDataAndParam GetQuestInfo(string strQuestId)
    {
        QuestDataAndParam qp = QuestInfo.Instance.GetDailyQuestByID(strQuestId);
        if (qp != null)
            return qp;

        QuestDataAndParam qpReal = QuestInfo.Instance.GetByQuestID(strQuestId);
        if (qpReal != null)
            return qpReal;

        return null;
    }

    public void Hide()
    {
        StartCoroutine(HideAfter(0f));
    }

    /// <summary>
    /// Runs the equipment check first. The post-quest dialog, when present, plays before the popup
    /// is torn down.
    /// </summary>
    IEnumerator HideAfter(float fDelay)
    {
        CheckAutoComplete();
        yield return new WaitForSeconds(fDelay);

        if (IsExistPostNpcDialog(false))
            ShowNpcDialog(false, DelegateProcHide);
        else
            DelegateProcHide();
    }

    /// <summary>
    /// Unity destroys the object at the end of the frame, so the rest of this method still runs.
    /// m_delHide gets false when no quest was loaded, and the next id can be null for daily quests.
    /// </summary>
    void DelegateProcHide()
    {
        Destroy(this.gameObject);
        PopupCameraManager.Pop(this);

        if (m_questInfo != null) {
            bool bComplete = m_questInfo.IsComplete ? true : false;

            m_delHide(bComplete, m_strNextQuestId);
        }
        else {
            m_delHide(false, m_strNextQuestId);
        }
    }

    /// <summary>
    /// Skipped in tutorial mode. For "item" category quests it reports equipped items of the
    /// target's kind to QuestInfo: the current rod, reel, lure or line, or every current booster.
    /// </summary>
    void CheckAutoComplete()
    {
        if (InGameInfo.IsTutorialMode == true) 
            return;

        if (m_questInfo != null)
        {
            if ("item" == m_questInfo.m_data.m_strCategory)
            {
                string itemId = m_questInfo.m_data.m_strPerformTarget;

                if (GameData.IsRod(itemId))
                    QuestInfo.UpdateQuestEquipItem(EquipInfo.currentRod.m_strID);
                else if (GameData.IsReel(itemId))
                    QuestInfo.UpdateQuestEquipItem(EquipInfo.currentReel.m_strID);
                else if (GameData.IsLure(itemId))
                    QuestInfo.UpdateQuestEquipItem(EquipInfo.currentLure.m_strID);
                else if (GameData.IsLine(itemId))
                    QuestInfo.UpdateQuestEquipItem(EquipInfo.currentLine.m_strID);
                else if (GameData.IsBooster(itemId))
                {
                    List<ItemEtcData> boosters = EquipInfo.currentBoosters;
                    foreach (ItemEtcData data in boosters)
                        QuestInfo.UpdateQuestEquipItem(data.m_strID);
                }
            }
        }
    }

    void SetReviewState(ReviewState eState)
    {
        m_eReviewState = eState;
    }

    ReviewState GetReviewState()
    {
        return m_eReviewState;
    }

    /// <summary>
    /// From Pre it moves to the previous quest on its Post page; from Post or ExistReward it goes
    /// back to Pre of the same quest. Either way the state is set directly, not through
    /// SetTypeAndState.
    /// </summary>
    void OnPrevQuest()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        if (m_eReviewState == ReviewState.Pre)
        {
            SetQuestID(m_strPrevQuestId);
            SetReviewState(ReviewState.Post);
        }
        else
        {
            SetReviewState(ReviewState.Pre);
        }

        UpdateUI();
    }

    /// <summary>
    /// From Pre it moves to Post of the same quest; from Post or ExistReward it moves to the next
    /// quest on its Pre page.
    /// </summary>
    void OnNextQuest()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        if (m_eReviewState == ReviewState.Pre)
        {
            SetReviewState(ReviewState.Post);
        }
        else
        {
            SetQuestID(m_strNextQuestId);
            SetReviewState(ReviewState.Pre);
        }

        UpdateUI();
    }

    /// <summary>
    /// Claims the reward. On success it marks the quest param "c", saves, refreshes the in-game and
    /// QuestInfo quest lists, then redraws in review mode or closes otherwise. On error CheckError
    /// has already shown a popup and nothing changes.
    /// </summary>
    void OnReward()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        FishingReqEventReward req = new FishingReqEventReward();
        req.m_strEventID = m_strQuestId;

        PhpManager.Instance.SendRequest(req, (FishingResEventReward res) => {
            if (CheckError(res) == true)
                return;

            m_questInfo.m_param.m_strParam = "c";
            UserInfo.SaveNow();

            if (UnityScene.IsInGame)
                InGameEquipUI3.Instance.RefreshQuest();

            QuestInfo.Instance.RemoveFirstComplete();
            QuestInfo.Instance.UpdateDoingQuestList();
            QuestInfo.Instance.UpdateQuestMarkUI();

            if (m_eType == UIType.Review)
            {
                SetTypeAndState(m_questInfo, true);
                UpdateUI();
            }
            else
                Hide();
        });
    }

    /// <summary>
    /// After both confirmations it sends the reward request with the quest's cash price. On success
    /// it marks the quest "c", re-derives the state, plays the stamp and redraws, while the popup
    /// stays open.
    /// </summary>
    void OnSkipQuest()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        ShowSkipConfirm(()=> {
            ShowConsumeCashConfirm(()=> {
                PluginManager.LockInputTimer(0.5f);
                FishingReqEventReward req = new FishingReqEventReward();
                req.m_strEventID = m_strQuestId;
                req.m_iCashPrice = m_questInfo.m_data.m_iCompleteByCash;

                PhpManager.Instance.SendRequest(req, (FishingResEventReward res) => {
                    if (CheckError(res) == true)
                        return;

                    m_questInfo.m_param.m_strParam = "c";

                    bool isReviewMode = (m_eType == UIType.Review) ? true : false;
                    SetTypeAndState(m_questInfo, isReviewMode);

                    UserInfo.SaveNow();

                    PlayStampAnimation();

                    if (UnityScene.IsInGame)
                        InGameEquipUI3.Instance.RefreshQuest();

                    QuestInfo.Instance.RemoveFirstComplete();
                    QuestInfo.Instance.UpdateDoingQuestList();
                    QuestInfo.Instance.UpdateQuestMarkUI();

                    UpdateUI();
                });
            });
        });
    }

    /// <summary>
    /// The popup hides itself first, and delYes runs only on a yes answer.
    /// </summary>
    void ShowConsumeCashConfirm(System.Action delYes)
    {
        PluginManager.LockInputTimer(0.5f);

        PopupCamera popup = PopupCamera.Instantiate();
        popup.m_textContents.LocalizedText = Localization.Get("#ConsumeCashDesc",
            m_questInfo.m_data.m_iCompleteByCash);
        popup.m_delegateHide = (a) => {};

        popup.m_delegateCommand = (p, yes) => {
            p.Hide();
            if (yes)
                delYes();
        };

        popup.Show();
    }

    /// <summary>
    /// The confirm popup shows the skip question with the quest name and cash price; the yes
    /// delegate is assigned after Show and hides the popup before continuing.
    /// </summary>
    void ShowSkipConfirm(System.Action delYes)
    {
        PopupBuyCamera popup = PopupBuyCamera.Instantiate();
        string strQuestName = Localization.Get("#" + m_strQuestId);
        popup.m_textTitle.multiline = false;
        popup.m_textTitle.LocalizedText = "#NextChapter";
        popup.m_textDesc.LocalizedText = Localization.Get("#QuestSkipQuestion",
                strQuestName, m_questInfo.m_data.m_iCompleteByCash);
        popup.Init(0, m_questInfo.m_data.m_iCompleteByCash);
        popup.Show();

        popup.m_delegateYes = (p) =>
        {
            p.Hide();
            delYes();
        };
    }

    /// <summary>
    /// Close for the review-mode X button.
    /// </summary>
    void OnXButton()
    {
        SoundManager.Instance.PlayXButtonSound();
        Hide();
    }

    /// <summary>
    /// Closes the popup without changing quest progress.
    /// </summary>
    void OnOK()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        Hide();
    }


    /// <summary>
    /// Returns true on any failure so callers stop. Code -2 opens a not-enough-cash popup whose yes
    /// button opens the cash shop; other failures show the protocol error message and call
    /// UserInfo.Save.
    /// </summary>
    bool CheckError(FishingResEventReward res)
    {
        if (res.IsReturnFail)
        {
            if (res.IsReturn(-2))
            {
                PopupCamera popup = PopupCamera.Instantiate();

                popup.m_delegateHide = (c) => {};
                popup.m_delegateCommand = (p, bYes) => {
                    p.Hide();
                    if (bYes) GameData.PoupShowInAppCashShop(null);
                };

                Localization.SetSpriteText(popup.m_textContents, "#BuyWaitFail_NotEnoughCash");
                Localization.SetSpriteText(popup.m_buttonYes, "#ButtonGetMoreCash");
                popup.Show();

                return true;
            }
            else
            {
                PopupCamera.ShowProtocolErrorMsg(res, "#QuestCompleteWaitFail");
                UserInfo.Save();

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Loads the prefab from Resources. Returns null if the load or instantiation gives no
    /// GameObject, or if the component is missing, in which case the new object is destroyed.
    /// </summary>
    public static PopupQuestDescV2Camera Instantiate()
    {
        Object obj = Resources.Load("UI/PopupPanel/PopupQuestDescV2Camera");
        GameObject go = Instantiate(obj) as GameObject;

        if (UnityUtil.IsNull("Instantiate(PopupQuestDescV2Camera) fail", go))
            return null;

        PopupQuestDescV2Camera script = go.GetComponent<PopupQuestDescV2Camera>();

        if (UnityUtil.IsNull("GetComponent<PopupQuestDescV2Camera>() fail", script))
        {
            Destroy(go);
            return null;
        }

        return script;
    }
}
