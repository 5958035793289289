/*
 * Shows one weekly mission entry: reward icon, localized description, progress bar and "value/max"
 * text, and a reward state that decides which of the shortcut button, tooltip button and shadow
 * overlay are visible. Init must run first, since every Set* step reads m_data and SetButton reads
 * the shortcut flag that InitData computes. UpdateData later swaps in new data and either redraws
 * or plays the one-off completion effect, which locks input until the state is redrawn. While a
 * reward is claimable, Update can pulse the icon scale in repeating cycles. Clicks are passed to
 * the owner through the public delegates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupWeeklyMissionItem : MonoBehaviour {
    public SpriteBase m_imgBG;
    public SpriteBase m_imgShadow;

    public CommonItemInfoManager m_icon;

    public SpriteBase m_imgTag;
    public SpriteText m_textTag;

    public Transform m_tmOffset;
    public SpriteText m_textMission;

    public UIScrollList m_scrollMission;

    public UIButton m_btnShortCut;
    public UIButton m_btnTooltip;

    public SpriteBase m_imgProgress;
    public SpriteText[] m_arrTextProgress;
    public SpriteText[] m_arrTextReceive;

    public SpriteBase m_imgComplete;

    /// <summary>
    /// Set by Init and replaced by UpdateData; every display step reads it rather than taking the
    /// data as a parameter.
    /// </summary>
    FishingWeeklyMissionRewardData m_data;

    public FishingWeeklyMissionRewardData Data {
        get {
            return m_data;
        }
    }

    List<SpriteText> m_listTextScrollMission = new System.Collections.Generic.List<SpriteText>();

    PunchScaleAni m_aniComplete;

    /// <summary>
    /// One icon pulse lasts m_fAnimTime seconds and is followed by a pause of m_fDelayTime seconds
    /// before the next pulse.
    /// </summary>
    float m_fAnimTime = 0.45f;
    float m_fDelayTime = 3.0f;

    /// <summary>
    /// Sets how many sine cycles a pulse covers in Update's scale formula; with 2 the sine argument
    /// runs from 0 to 3.5π.
    /// </summary>
    int repeat = 2;

    bool m_bShortCut = false;

    bool m_bReward = false;
    /// <summary>
    /// Worked out by SetButton from progress against the target and the m_iReward flag;
    /// PlayComplete also forces Received.
    /// </summary>
    private enum RewardType
    {
        NotReceive,
        CanReceive,
        Received,
    }

    private RewardType m_rewardType = RewardType.NotReceive;

    /// <summary>
    /// Armed only by UpdateButtonAni and cleared by SetButton whenever the state is not CanReceive.
    /// </summary>
    bool m_bPlayButtonAnim = false;

    bool m_bDelay = false;

    float m_fElapsedTime = 0.0f;
    float remainDelayTime = 0.0f;

    public delegate void DelegateOnClicked(PopupWeeklyMissionItem data);

    /// <summary>
    /// Empty default bodies let these be invoked before the owner assigns its own handlers.
    /// </summary>
    public DelegateOnClicked m_delItemClick = delegate(PopupWeeklyMissionItem data) {};
    public DelegateOnClicked m_delReceiveClick = delegate(PopupWeeklyMissionItem data) {};
    public DelegateOnClicked m_delToolTip = delegate(PopupWeeklyMissionItem data) {};
    public DelegateOnClicked m_delShortCut = delegate(PopupWeeklyMissionItem data) {};

    /// <summary>
    /// Raised one frame after PlayCompleteAfter unlocks input.
    /// </summary>
    public System.Action m_delEffectDone = delegate() {};

    /// <summary>
    /// Width and Height both come from the background sprite.
    /// </summary>
    public float Width {
        get {
            return m_imgBG.width;
        }
    }

    public float Height {
        get {
            return m_imgBG.height;
        }
    }

    /// <summary>
    /// Order matters: InitData must set m_bShortCut before SetButton uses it, and m_aniComplete
    /// must be fetched before any completion effect can play.
    /// </summary>
    public void Init(FishingWeeklyMissionRewardData data)
    {
        UnityUtil.SetButtonScript(this);
        m_data = data;
        m_imgShadow.gameObject.SetActive(false);
        m_aniComplete = m_imgComplete.GetComponent<PunchScaleAni>();
        if (m_aniComplete != null) {
            m_aniComplete.Init(3f, 1f);
        }

        InitData();
        SetIcon();
        SetDescription();
        SetButton();
        SetProgress();
    }
	
    void InitData() {
        m_bShortCut = WeeklyMissionEventInfo.Instance.CanShortCut((WeeklyMissionEventInfo.WeeklyMissionType)m_data.m_iType);
    }

    void SetIcon()
    {
        // If ShopItemData.Create returns null, grade and count both stay 0.
        var itemData = ShopItemData.Create(m_data.m_strItemID);
        int grade = 0;
        int itemCount = 0;
        bool isPearl = GameData.IsPearl(m_data.m_strItemID);
        bool isCash = GameData.IsGold(m_data.m_strItemID) || GameData.IsGold2(m_data.m_strItemID)
            || GameData.IsCash(m_data.m_strItemID) || GameData.IsCash2(m_data.m_strItemID)
            || GameData.IsEnergy(m_data.m_strItemID) || GameData.IsEnergy2(m_data.m_strItemID);
        bool isRod = GameData.IsRod(m_data.m_strItemID);

        if(itemData != null)
        {
            // Pearls show their upgrade level as the grade, and gold, cash and energy items show
            // grade 0. Any other item shows its own grade.
            grade = isPearl ? itemData.m_iUpgrade : isCash ? 0 : itemData.m_iGrade;

            itemCount = m_data.m_iItemCount;
            // Rods show no count. For example, a rod reward of count 1 is passed as 0.
            if(isRod) {
                itemCount = 0;
            }
        }

        // itemData is only dereferenced for pearls when ShopItemData.Create returned an item.
        ItemInfoCommonUI obj = m_icon.LoadCommonItemInfo(m_data.m_strItemID, grade, string.Empty, (isPearl && itemData != null) ? itemData.m_iUpgrade : itemCount, false);

        obj.SetInputState(true);
        // Tapping the icon opens the item detail popup. Rods pass their max duration instead of a
        // count and also show the gacha list.
        obj.m_delOnSelect = delegate(string strItemId, int iGrade, int iUpgradeCnt) {
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

            PopupItemDetailCamera popUp = PopupItemDetailCamera.Instantiate();
            popUp.Show(strItemId, (isRod && itemData != null) ? itemData.m_iMaxDuration : itemCount);
            if (isRod)
            {
                popUp.m_listForGacha.gameObject.SetActive(true);
            }
        };

        // Mission type 25, the all-clear mission, is the only one that shows the tag image.
        bool bPop = (m_data.m_iType == 25) ? true : false;		// ALL_CLEAR
        m_imgTag.gameObject.SetActive(bPop);
    }

    public void SetDescription()
    {
        // The type is zero-padded to two digits, so type 7 gives "#WeeklyMissionType_07".
        string key = string.Format("#WeeklyMissionType_{0:00}", m_data.m_iType);
        string strMission = Localization.Get(key);

        m_scrollMission.moverFix = true;
        m_scrollMission.InsertTextFlow(m_textMission.gameObject);
        m_scrollMission.TextItemFlowHorizontaly(0f);
        m_textMission.LocalizedText = strMission;

        bool bMissionType21 = false;
        bool bSetScrollText = false;

        if(bMissionType21 || bSetScrollText) {
            if(bMissionType21 || bSetScrollText || m_textMission.Size.x > m_scrollMission.viewableArea.x) {
                for (int i = 0; i < m_scrollMission.Count; ++i) {
                    SpriteText item = m_scrollMission.GetItem(i).gameObject.GetComponent<SpriteText>();
                    item.maxWidth = 0.0f;
                    m_listTextScrollMission.Add(item);
                }
                foreach (SpriteText item in m_listTextScrollMission) {
                    item.LocalizedText = string.Format("{0}  ", strMission);
                }
                m_textMission.gameObject.SetActive(false);
            } else {
                m_textMission.gameObject.SetActive(true);
            }
        } else {
            m_textMission.gameObject.SetActive(true);
        }

        // Every receive label shares one localized key.
        foreach (SpriteText text in m_arrTextReceive) {
            text.LocalizedText = "#REWARD_GET";
        }
    }

    public void SetScrollText()
    {
        m_scrollMission.TextItemFlowHorizontaly(10f);
    }

    /// <summary>
    /// Does nothing unless the reward can be claimed. It starts in the delay phase with a random
    /// 0–0.5 s wait, so items armed together begin pulsing at different moments.
    /// </summary>
    public void UpdateButtonAni()
    {
        if (m_rewardType == RewardType.CanReceive)
        {
            m_bPlayButtonAnim = true;
            remainDelayTime = Random.Range(0f, 0.5f);
            m_bDelay = true;
        }
    }

    /// <summary>
    /// Alternates two phases: a pulse that advances m_fElapsedTime, then a countdown of
    /// remainDelayTime that resets the pulse when it runs out.
    /// </summary>
    void Update()
    {
        if(GameObjectUtil.IsActiveSelf(gameObject) && m_bPlayButtonAnim)
        {
            if( !m_bDelay )
            {
                m_fElapsedTime += Time.deltaTime;

                float fColorPercent = m_fElapsedTime / m_fAnimTime;

                if (fColorPercent > 1f)
                {
                    fColorPercent =  1f;
                }

                // Scale ranges from 1.0 to 1.05. At p = 0 the sine is 0, so the scale is 1.025. At
                // p = 1 the sine of 3.5π is −1, so the pulse ends at exactly 1.0.
                float fVal = 1.0f + (Mathf.Sin((2f * repeat - 0.5f) * Mathf.PI * fColorPercent) + 1.0f) * 0.025f;
                m_icon.transform.localScale = new Vector3(fVal, fVal, 1.0f);

                // An exact comparison works here because the percentage was clamped to 1f above.
                if( fColorPercent == 1f )
                {
                    m_bDelay = true;
                    remainDelayTime = m_fDelayTime;
                }
            }
            else
            {
                remainDelayTime -= Time.deltaTime;

                if( remainDelayTime <= 0f )
                {
                    remainDelayTime = 0f;
                    m_bDelay = false;
                    m_fElapsedTime = 0;
                }
            }
        }
    }

    void SetButton()
    {
        // A reward flag of 1 means the reward is already taken.
        m_bReward = (m_data.m_iReward == 1) ? true : false;

        // Claimable once progress reaches the target; a value above m_iMax also counts, matching
        // SetProgress, which clamps the display to full.
        if (m_data.m_iValue >= m_data.m_iMax)
        {
            if (m_bReward)
            {
                m_rewardType =  RewardType.Received;
            }
            else
            {
                m_rewardType = RewardType.CanReceive;
            }
        }
        else
        {
            m_rewardType = RewardType.NotReceive;
        }

        m_btnShortCut.gameObject.SetActive(m_bShortCut);
        // The tooltip button appears only when there is no shortcut and the tooltip string is
        // longer than two characters. The switch below may hide either button again.
        m_btnTooltip.gameObject.SetActive(!m_bShortCut && (m_data.m_strToolTip.Length > 2));

        switch (m_rewardType)
        {
        case RewardType.NotReceive:
            m_imgShadow.gameObject.SetActive(false);

            break;
        case RewardType.CanReceive:
            m_imgShadow.gameObject.SetActive(false);
            m_btnShortCut.gameObject.SetActive(false);

            break;
        case RewardType.Received:
            // A received reward moves the icon onto a no-input layer and covers the entry with the
            // shadow.
            UnityUtil.SetLayerRecursively(m_icon.gameObject, UnityLayer.Show_NoInput);
            m_imgShadow.gameObject.SetActive(true);
            m_btnShortCut.gameObject.SetActive(false);
            m_btnTooltip.gameObject.SetActive(false);

            break;
        }

        if (m_rewardType != RewardType.CanReceive)
        {
            m_bPlayButtonAnim = false;
        }
    }

    void SetProgress()
    {
        int curVal = m_data.m_iValue;
        int maxVal = m_data.m_iMax;
        // Example: value 3 of max 5 fills the bar to 0.6 and shows "3/5". Value 7 of max 5 is
        // clamped to a full bar and shows "5/5".
        float percent = m_data.m_iValue / (float)m_data.m_iMax;

        if (percent > 1f)
        {
            percent = 1f;
        }
        if (curVal > maxVal)
        {
            curVal = maxVal;
        }

        foreach (SpriteText text in m_arrTextProgress)
        {
            text.Text = string.Format("{0}/{1}", curVal, maxVal);
        }

        m_imgProgress.SetCustomMeshResizeBar(percent);
    }

    /// <summary>
    /// Only a NotReceive entry that is active and has now reached its target plays the effect, with
    /// sound off. PlayCompleteAfter then calls SetButton once the effect finishes.
    /// </summary>
    public void UpdateData(FishingWeeklyMissionRewardData data) {
        m_data = data;

        // Reaching the target while visible plays the completion effect once, without sound;
        // PlayCompleteAfter calls SetButton once the effect finishes.
        if(GameObjectUtil.IsActiveSelf(gameObject) && m_rewardType == RewardType.NotReceive && m_data.m_iValue >= m_data.m_iMax) {
            PlayComplete(false);
        } else {
            SetButton();
        }
                
        SetProgress();
    }

    float animTime = 0.2f;
    /// <summary>
    /// Eases the bar from its current fill to the new ratio over animTime seconds with
    /// exponential-out easing. The text switches to the raw value and max at once.
    /// </summary>
    IEnumerator UpdateProgress()
    {
        float elapsedTime = 0f;

        int curVal = m_data.m_iValue;
        int maxVal = m_data.m_iMax;

        float endPercent = m_data.m_iValue / (float)m_data.m_iMax;

        float startPercent = m_imgProgress.resizeBarValue;
        float percent = startPercent;

        foreach (SpriteText text in m_arrTextProgress)
        {
            text.Text = string.Format("{0}/{1}", curVal, maxVal);
        }

        while (elapsedTime < animTime)
        {
            m_imgProgress.SetCustomMeshResizeBar(percent);

            elapsedTime += Time.deltaTime;

            percent = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ExponentialOut, elapsedTime, animTime, startPercent, endPercent);

            yield return null;
        }

        // The final step is set explicitly because the last interpolated frame can stop short of
        // endPercent.
        m_imgProgress.SetCustomMeshResizeBar(endPercent);

        yield return null;
    }

    #region Button handlers
    /// <summary>
    /// Plays the press sound, may log the mission type, then hands this item to the owner's receive
    /// handler.
    /// </summary>
    void OnReceive()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        if( D.L )
        {
            Debug.Log( string.Format("Receive {0}", m_data.m_iType) );
        }

        m_delReceiveClick(this);
    }

    /// <summary>
    /// Raises the same receive handler as OnReceive, but without the press sound.
    /// </summary>
    public void Receive()
    {
        m_delReceiveClick(this);
    }

    /// <summary>
    /// Shows a message that the reward is not yet available. The all-clear mission, type 25, gets
    /// its own wording.
    /// </summary>
    void OnReceiveGray()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        bool bPopAll = (m_data.m_iType == 25) ? true : false;		// ALL_CLEAR

        PopupCamera.InstantiateSimple((bPopAll) ? "#CAN_RECEIVE_AFTER_ALL_MISSION" : "#CAN_RECEIVE_AFTER_MISSION");
    }

    void OnShortCut()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        m_delShortCut(this);
    }

    void OnToolTip()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
        m_delToolTip(this);
    }
    #endregion

    /// <summary>
    /// Sets Received immediately, so a later UpdateData cannot start the effect a second time. The
    /// visible buttons only update when PlayCompleteAfter calls SetButton.
    /// </summary>
    public void PlayComplete(bool bSound = true)
    {
        m_imgShadow.gameObject.SetActive(true);

        m_rewardType = RewardType.Received;

        // m_aniComplete is optional, as in PlayCompleteAfter.
        if (m_aniComplete != null) {
            m_aniComplete.SoundOnOff(bSound);
        }

        StartCoroutine(PlayCompleteAfter());
    }

    /// <summary>
    /// Input stays locked from the start of the effect until SetButton has redrawn the entry. The
    /// 0.3 s wait matches the delay passed to Play. Without the animation, the redraw happens in
    /// the same frame.
    /// </summary>
    IEnumerator PlayCompleteAfter()
    {
        UIManager.SafeLockInput();

        if (m_aniComplete != null) {
            m_aniComplete.Play(0.3f); // startDelay
            yield return new WaitForSeconds(0.3f);
        }

        SetButton();

        UIManager.SafeUnlockInput();

        yield return null;

        m_delEffectDone();
    }

    /// <summary>
    /// Loads the prefab from Resources and returns null if the prefab is missing. It also returns
    /// null, after destroying the new object, when the object lacks this component.
    /// </summary>
    public static PopupWeeklyMissionItem Instantiate()
    {
        Object prefabPopup = Resources.Load("UI/PopupPanel/PopupWeeklyMissionItem");
        if(null == prefabPopup)
        {
            if( D.L )
            {
            Debug.LogError("Resources.Load(PopupWeeklyMissionItem) fail");
            }

            return null;
        }

        GameObject objPopup = Object.Instantiate(prefabPopup) as GameObject;
        PopupWeeklyMissionItem popup = objPopup.GetComponent<PopupWeeklyMissionItem>();
        if(null == popup)
        {
            if( D.L )
            {
            Debug.LogError("Resources.Load(PopupWeeklyMissionItem) -> GetComponent<PopupWeeklyMissionItem>() fail");
            }

            if (objPopup != null)
            {
                Object.Destroy(objPopup);
            }
            return null;
        }

        return popup;
    }
}
