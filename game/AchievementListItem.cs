/*
 * Shows one achievement row in either user or guild mode. Init stores the data and builds the
 * reward item widget once. It then computes a state (not reached, reached but unclaimed, claimed)
 * from the counts plus a rewarded flag or a local list of claimed IDs, and redraws the title,
 * progress text, bar, stamp and dim overlay from that state. The state also decides what a tap on
 * the reward item does. Tapping a reached, unclaimed item sends a claim request, and on success
 * the row is redrawn and a stamp animation plays.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AchievementListItem : MonoBehaviour
{
    public delegate void DelegateSelect(AchievementListItem item);
    /// <summary>
    /// Supplies the reward item widget; without it InitItemInfoUI does nothing. The ButtonAni2
    /// added in the AchieveComplete state is also attached to this object.
    /// </summary>
    public CommonItemInfoManager m_ItemInfoManager;
    /// <summary>
    /// Created once per row by InitItemInfoUI. Later Init calls reuse it and keep the first tap
    /// handler that was assigned.
    /// </summary>
    private ItemInfoCommonUI m_ItemInfo;

    public UIPanel m_stampPanel;
    public UIButton m_btnBG;

    /// <summary>
    /// Only one of these two bars is visible at a time; UpdateProgressImg picks it by mode.
    /// </summary>
    public ImageCutter m_imgUserProgress;
    public ImageCutter m_imgGuildProgress;

    public GameObject m_objDim;
    
    public SpriteText m_textTitle;
    public SpriteText m_textPercentage;
    public SpriteText m_textContent;
    public SpriteText m_textProgressCount;
    
    /// <summary>
    /// Added the first time the row reaches AchieveComplete and stopped when the row becomes
    /// RewardComplete.
    /// </summary>
    private ButtonAni2 m_btnRewardAni;

    // 타입 정보.
    public enum AchievementMode
    {
        User,
        Guild
    }

    // 보상 UI 갱신용 state
    public enum AchieveItemState
    {
        /// <summary>
        /// Target not reached yet; the row is dimmed.
        /// </summary>
        NoneComplete,
        /// <summary>
        /// Reward already claimed, or a reached user achievement with no reward item; the stamp is
        /// shown and the reward widget takes no input.
        /// </summary>
        RewardComplete,
        /// <summary>
        /// Target reached but reward not claimed; tapping the reward item sends the claim request.
        /// </summary>
        AchieveComplete
    }

    private AchievementMode m_eMode = AchievementMode.User;
    /// <summary>
    /// Written only by SetRewardItemState; read by the tap handlers, the text update and the reward
    /// widget setup.
    /// </summary>
    private AchieveItemState m_eUIState = AchieveItemState.NoneComplete;
    
    // 유저 길드 데이터.
    private AchievementData m_userAchieveData;
    private GuildAchievementInfo.UIData m_guildAchievedata = null;

    private GameObject m_objLoadItem = null;
    
    // error popup
    private PopupCamera m_popup = null;

    private void Start()
    {
        UnityUtil.SetRenderCamera(this);

    }

	void Update ()
    {
	}
    
    /// <summary>
    /// True for both reached states, so a reached but unclaimed achievement already counts as
    /// complete.
    /// </summary>
    public bool IsComplete()
    {
        if (m_eUIState == AchieveItemState.AchieveComplete ||
            m_eUIState == AchieveItemState.RewardComplete)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The order of steps matters here. The reward widget has to exist before UpdateUI, because
    /// SetRewardItemState calls into m_ItemInfo. The state also has to be computed before
    /// SetRewardUI, which uses it to choose the sync flag.
    /// </summary>
    public void Init(GuildAchievementInfo.UIData guildAchieveData)
    {
        m_eMode = AchievementMode.Guild;

        m_guildAchievedata = guildAchieveData;

        if (m_guildAchievedata == null && D.L)
        {
            Debug.LogError("m_guildAchievedata null");
        }
        // Clears the dim first; UpdateUI dims the row again through SetRewardItemState if the
        // state turns out to be NoneComplete.
        SetDim(false);
        
        // 보상 아이템 UI 초기화.
        InitItemInfoUI((FishingItem itemInfo, int iGrade) =>
            {
                // Blocks further input for half a second on every tap, whatever the state.
                PluginManager.LockInputTimer(0.5f);
                
                SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

                // 완료가 아직 되지 않은 항목.
                if (m_eUIState == AchieveItemState.AchieveComplete)
                {
                    RequestGuildAchieveComplete();
                }
                else if (m_eUIState == AchieveItemState.NoneComplete)
                {
                    // 완료되지 않은 항목. bypass
                    m_ItemInfo.SetInputState(false);
                }
                else if (m_eUIState == AchieveItemState.RewardComplete)
                {
                    if (D.L)
                    {
                        Debug.Log("achieve already complete");
                    }
                    // A guild row that is already claimed, or not yet reached, just disables input
                    // on the reward widget.
                    m_ItemInfo.SetInputState(false);
                }
            });
        // UI 갱신. 
        UpdateUI();
        // Guild rewards use m_strRewardID and m_iRewardCount; a count of zero or less hides the
        // reward widget.
        SetRewardUI(m_guildAchievedata.m_strRewardID, m_guildAchievedata.m_iRewardCount, m_eUIState);
    }
    
    /// <summary>
    /// Same flow as the guild Init, except that tapping an unreached item opens a detail popup for
    /// the reward item instead of disabling input.
    /// </summary>
    public void Init(AchievementData achieveData)
    {
        m_eMode = AchievementMode.User;

        m_userAchieveData = achieveData;

        if (m_userAchieveData == null && D.L)
        {
            Debug.LogError("m_userAchieveData null");
        }
        SetDim(false);

        // 보상 아이템 UI 초기화.
        InitItemInfoUI((FishingItem itemInfo, int iGrade) =>
        {
            PluginManager.LockInputTimer(0.5f);

            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

            // 완료가 아직 되지 않은 항목.
            if (m_eUIState == AchieveItemState.AchieveComplete)
            {
                RequestUserAchieveComplete();
            }
            else if (m_eUIState == AchieveItemState.NoneComplete)
            {
                // 상세 정보.
                string strItemID = m_userAchieveData.m_strRewardItemID;
                int iCount = m_userAchieveData.m_iRewardItemCnt;
                PopupItemDetailCamera itemInfoCam = PopupItemDetailCamera.Instantiate();
                itemInfoCam.Show(strItemID, iCount, 0, string.Empty, Box.MyKit);

            }
            else if (m_eUIState == AchieveItemState.RewardComplete)
            {
                if (D.L)
                {
                    Debug.Log("achieve already complete");
                }
                m_ItemInfo.SetInputState(false);
            }
        });
        // UI 갱신. 
        UpdateUI();
        SetRewardUI(m_userAchieveData.m_strRewardItemID, m_userAchieveData.m_iRewardItemCnt, m_eUIState);
    }
    
    // 모드에 따른 UI 표현.
    private void UpdateUI()
    {
        //1. 업적 상태 체크.
        UpdateAchieveState();

        // The state is recomputed before the texts are set, because the user branch chooses its
        // localization keys from it.
        if (m_eMode == AchievementMode.Guild)
        {
            if (m_guildAchievedata == null)
            {
                return;
            }
            
            //2. 타이틀
            m_textTitle.LocalizedText = m_guildAchievedata.m_strTitle;
            // Limits the guild title to two lines.
            m_textTitle.ResizeByLineCount(2);

            //6. 진행수 텍스트.
            m_textProgressCount.LocalizedText = m_guildAchievedata.m_strDesc;
        }
        else // user
        {
            if (m_userAchieveData == null)
            {
                return;
            }

            string strTitle = string.Empty;
            string strCount = string.Empty;
            // Both texts come from keys built as the achievement ID plus a suffix. For an
            // unreached user achievement at 3 of 10, the title uses the _IT key and the count line
            // reads "3 / 10". Once reached, the title switches to the _AF key and the _IT text
            // moves down to the count line.
            switch (m_eUIState)
            {
                case AchieveItemState.NoneComplete:
                    {
                        // Already clamped to the target by GetUserAchieveCount, so the count line
                        // never shows more than the target.
                        int nowCount = GetUserAchieveCount();
                        int targetCount = m_userAchieveData.m_iTargetParam;
                        strTitle = Localization.Get(m_userAchieveData.m_strID + "_IT");
                        strCount = $"{nowCount} / {targetCount}";
                    }
                    break;
                case AchieveItemState.AchieveComplete:
                    {                      
                        strTitle = Localization.Get(m_userAchieveData.m_strID + "_AF");
                        strCount = Localization.Get(m_userAchieveData.m_strID + "_IT");
                    }
                    break;
                case AchieveItemState.RewardComplete:
                    strTitle = Localization.Get(m_userAchieveData.m_strID + "_AF");
                    strCount = Localization.Get(m_userAchieveData.m_strID + "_IT");
                    break;
            }

            //2. 타이틀
            m_textTitle.LocalizedText = strTitle;

            //6. 진행수 텍스트.
            m_textProgressCount.LocalizedText = strCount;
        }
    }

    /// <summary>
    /// A target of 0 is treated as never reached. Otherwise, meeting or passing the target gives
    /// AchieveComplete, so 10 of 10 and 12 of 10 are reached while 9 of 10 is not. This method
    /// never returns RewardComplete; callers set that state from other data.
    /// </summary>
    private AchieveItemState GetStateByProgress(int iCurrent, int iTarget)
    {
        if (iTarget == 0 || iCurrent < iTarget)
        {
            return AchieveItemState.NoneComplete;
        }
        return AchieveItemState.AchieveComplete;
    }

    /// <summary>
    /// Derives the state and progress fraction from the stored data and applies both. With no data
    /// it applies NoneComplete and returns without touching the progress bar.
    /// </summary>
    private void UpdateAchieveState()
    {
        AchieveItemState eState = AchieveItemState.NoneComplete;

        int iCurrent = 0;
        int iTarget = 0;
        // This default is used only on the no-data paths, and those return before the bar is
        // updated.
        float fPercent = 1f;

        if (m_eMode == AchievementMode.Guild)
        {
            if (m_guildAchievedata == null)
            {
                SetRewardItemState(eState);
                return;
            }

            iCurrent = m_guildAchievedata.m_iCurrent;
            iTarget = m_guildAchievedata.m_iTarget;
            // For example, 3 of 4 gives 0.75; a result above 1 is clamped later in
            // UpdateProgressImgUI.
            fPercent = iCurrent / (float)iTarget;

            // A claimed guild achievement is RewardComplete regardless of its progress.
            if (m_guildAchievedata.m_bRewarded)
            {
                eState = AchieveItemState.RewardComplete;
            }
            else
            {
                eState = GetStateByProgress(iCurrent, iTarget);
            }
        }

        else
        {
            // 값이 잘못되었으면 의미 없음.
            if (m_userAchieveData == null)
            {
                SetRewardItemState(eState);
                return;
            }

            // The count is clamped to the target, so for a positive target this fraction is at
            // most 1.
            iCurrent = GetUserAchieveCount();
            iTarget = m_userAchieveData.m_iTargetParam;
            fPercent = iCurrent / (float)iTarget;
            
            // A user achievement whose ID is in the local claimed list is RewardComplete
            // regardless of progress, and full completion is reported again through
            // AchievementInfo.
            bool bFirstCheckReward = FirstCheckAlreadyReward(m_userAchieveData.m_strID);
            if (bFirstCheckReward)
            {
                eState = AchieveItemState.RewardComplete;
                // [LocalOnly] Report achievement.
                // 이미 완료 상태이므로 요청을 보낼 필요 없음.
                // 게임센터 처리만.
                ReportUserAchievement(100f);
            }
            else
            {
                eState = GetStateByProgress(iCurrent, iTarget);
                if (eState == AchieveItemState.AchieveComplete)
                {
                    // 대상업적에 보상 아이템이 존재하지 않을 시. (미아이템)
                    if (m_userAchieveData.m_iRewardItemCnt <= 0)
                    {
                        eState = AchieveItemState.RewardComplete;
                    }
                }
            }
        }

        // 상태 갱신.
        SetRewardItemState(eState);

        // 진행도 갱신.
        UpdateProgressImgUI(fPercent);
    }

    /// <summary>
    /// Clamps progress to 1, so 1.3 becomes 1. The percentage label is filled only while
    /// NoneComplete (0.456 shows "46%") and is blank in every other state.
    /// </summary>
    private void UpdateProgressImgUI(float fProgress)
    {
        fProgress = Mathf.Min(fProgress, 1);

        // 진행도 extension 갱신.
        UpdateProgressImg(fProgress);

        // percentage sprite 갱신.
        if (m_eUIState == AchieveItemState.NoneComplete)
        {
            m_textPercentage.TextSP = Mathf.RoundToInt(fProgress * 100).ToString() + "%";
        }
        else
        {
            m_textPercentage.TextSP = string.Empty;
        }
    }

    /// <summary>
    /// Reports the value, with 100 meaning done, under the user data's m_strGameCenterID. Does
    /// nothing when no user data is set, so guild rows without user data report nothing.
    /// </summary>
    private void ReportUserAchievement(float fValue)
    {
        if (m_userAchieveData == null)
        {
            return;
        }

        AchievementInfo.ReportAchievement(m_userAchieveData.m_strGameCenterID, fValue);
    }

    /// <summary>
    /// Reads the count keyed by m_strGooglePlayID and clamps it to the target, so 15 against a
    /// target of 10 returns 10. Returns 0 when no user data is set.
    /// </summary>
    private int GetUserAchieveCount()
    {
        if (m_userAchieveData == null)
        {
            return 0;
        }

        int iCnt = 0;

        iCnt = AchievementInfo.GetAchievementCount(m_userAchieveData.m_strGooglePlayID);
        iCnt = Mathf.Min(iCnt, m_userAchieveData.m_iTargetParam);

        return iCnt;
    }


    // 슬라이더 갱신.
    private void UpdateProgressImg(float fValue)
    {
        // Hides the other mode's bar and uses this mode's bar.
        ImageCutter extension = null;
        if (m_eMode == AchievementMode.Guild)
        {
            m_imgUserProgress.gameObject.SetActive(false);
            extension = m_imgGuildProgress;
        }
        else
        {
            m_imgGuildProgress.gameObject.SetActive(false);
            extension = m_imgUserProgress;
        }

        // 한개만 사용.
        extension.gameObject.SetActive(true);

        // The fill is cut from bottom to top by the fraction only if the cutter's Init succeeds;
        // the visibility and color below are set either way.
        if (extension.Init())
        {
            extension.UpdateImageY(CutDir.BtoT, fValue);
        }

        // A bar that is not full is drawn in translucent grey, and a full one in white.
        if (fValue < 1)
        {
            extension.m_img.Color = new Color(0.6f, 0.6f, 0.6f, 0.6f);
        }
        else
        {
            extension.m_img.Color = Color.white;
        }
    }


    // ==================================================================================================================
    // 보상 아이템 초기화.

    private void InitItemInfoUI(ItemInfoCommonUI.DelegateOnSelect2 delSelect2)
    {
        // Returns early once a widget exists, so the widget is loaded only once and the first
        // delegate passed stays in place.
        if (m_ItemInfoManager == null) { return; }

        if (m_ItemInfo != null) { return; }
        m_ItemInfo = m_ItemInfoManager.LoadCommonItemInfo();
        m_ItemInfo.m_delLoadAfter = () =>
        {

        };
        m_ItemInfo.m_delOnSelect2 = delSelect2;
    }


    //--------------------------------------------------------------------------------
    private void PlayStampAnimation()
    {
        // Makes the stamp visible before sliding its panel in and playing the stamp sound.
        ShowStamp(true);
        m_stampPanel.BringIn();
        
        SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);
    }

    /// <summary>
    /// Shows or hides the stamp by moving its whole hierarchy between the Show_NoInput and Hide
    /// layers, rather than by activating or deactivating objects.
    /// </summary>
    private void ShowStamp(bool bShow)
    {
        if (bShow)
        {
            UnityUtil.SetLayerRecursively(m_stampPanel.transform, UnityLayer.Show_NoInput);
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_stampPanel.transform, UnityLayer.Hide);
        }
    }
    
    //--------------------------------------------------------------------------------
    private void SetRewardUI(string strRewardId, int iCount, AchieveItemState eUIState)
    {
        // A positive count builds a FishingItem for the widget. Zero or less hides the widget and,
        // if the row is already AchieveComplete, reports 100 percent.
        if (iCount > 0)
        {
            m_ItemInfo.gameObject.SetActive(true);
            FishingItem itemInfo = new FishingItem();
            itemInfo.m_strItemID = strRewardId;
            itemInfo.m_iCount = iCount;

            if (m_ItemInfo != null)
            {
                // The sync flag depends on the reward kind. Emblem parts sync only in
                // AchieveComplete, while other items sync in both NoneComplete and
                // AchieveComplete.
                bool bEmblem = (GameData.GetEmblemPartData(strRewardId) != null) ? true : false;
                bool bSync = false;
                if (bEmblem)
                {
                    // 엠블럼 보상 아이템은 업적 완료 상태에서 싱크.
                    bSync = (eUIState == AchieveItemState.AchieveComplete) ? true : false;
                }
                else
                {
                    // 일반 보상 아이템은 업적 미완료 상태에서 싱크.
                    bSync = (eUIState != AchieveItemState.RewardComplete) ? true : false;
                }

                m_ItemInfo.CreateItemInfo(itemInfo, bSync);
            }
        }
        else
        {
            m_ItemInfo.gameObject.SetActive(false);

            if (m_eUIState == AchieveItemState.AchieveComplete)
            {
                ReportUserAchievement(100);
            }
        }
    }

    /// <summary>
    /// The dim overlay and the background button move together: a dimmed row gets an enabled
    /// background button, and an undimmed row a disabled one.
    /// </summary>
    private void SetDim(bool bActive)
    {
        m_objDim.SetActive(bActive);
        m_btnBG.controlIsEnabled = bActive;
    }

    /// <summary>
    /// Forces a full bar, clears the percentage and removes the dim; passing false does nothing.
    /// </summary>
    private void SetComplete(bool bShow)
    {
        if (bShow)
        {
            UpdateProgressImg(1);
            m_textPercentage.Text = string.Empty;
            SetDim(false);
        }
    }

    /// <summary>
    /// The only writer of m_eUIState. It relies on m_ItemInfo and m_ItemInfoManager being set, so
    /// InitItemInfoUI has to run before it.
    /// </summary>
    private void SetRewardItemState(AchieveItemState eState)
    {
        m_eUIState = eState;

        switch (m_eUIState)
        {
            case AchieveItemState.NoneComplete:
                {
                    ShowStamp(false);
                    SetDim(true);
                }
                break;

            case AchieveItemState.AchieveComplete:
                {
                    ShowStamp(false);
                    SetDim(false);
                    if (m_btnRewardAni == null)
                    {
                        // Added once per row; later AchieveComplete passes reuse it.
                        m_btnRewardAni = m_ItemInfoManager.gameObject.AddComponent<ButtonAni2>();
                    }
                }
                break;

            case AchieveItemState.RewardComplete:
                {
                    ShowStamp(true);
                    SetDim(false);
                    if (m_btnRewardAni != null)
                    {
                        // Stops the reward animation left over from an earlier AchieveComplete
                        // pass.
                        m_btnRewardAni.Stop();
                        m_btnRewardAni.gameObject.SetActive(true);
                    }

                    // 선택 막기.
                    m_ItemInfo.SetInputState(false);
                }
                break;
        }
    }


    // 길드.
    // 업적 100% 완료시 보상 요청.
    private void RequestGuildAchieveComplete()
    {
        // Without the right to claim, no request is sent. The notice popup is created once and
        // kept in m_popup, so repeated taps do not stack popups.
        if (!GuildInfo.CanReceiveAchieveReward())
        {
            if (m_popup == null)
            {
                m_popup = PopupCamera.InstantiateSimpleTitle(
                        "#PopupTitle_Notice",
                        "#GuildMasterOnly");
            }  
            return;
        }

        if (m_guildAchievedata == null)
        {
            if (D.L)
            {
                Debug.LogError("RequestGuildAchieveComplete error. m_guildAchievedata null");
            }
            return;
        }

        FishingReqGuildBuyIcon req = new FishingReqGuildBuyIcon();
        req.m_strAchieveID = m_guildAchievedata.m_strID;

        // 인풋 lock.
        UIManager.SafeLockInput();
        // The input lock and loading indicator are released at the start of the response handler,
        // before the failure check, so they are also undone when the request fails.
        PluginManager.Instance.ShowLoading();

        PhpManager.Instance.SendRequest(req, (FishingResGuildBuyIcon res) =>
        {
            // 인풋 unlock.
            UIManager.SafeUnlockInput();
            PluginManager.Instance.HideLoading();
                        
            if (res.IsReturnFail)
            {
                PopupCamera.ShowProtocolErrorMsg(res);
                return;
            }

            // Replaces the row's data with a fresh lookup by the same ID before redrawing, so
            // UpdateUI recomputes the state from the new data.
            m_guildAchievedata = GuildInfo.Achievement.GetUIData(req.m_strAchieveID);
            UpdateUI();
            PlayStampAnimation();
        });
    }

    // 유저.
    private void RequestUserAchieveComplete()
    {
        // Claims the user reward, sending the achievement ID as the event ID.
        FishingReqEventReward req = new FishingReqEventReward();
        req.m_strEventID = m_userAchieveData.m_strID;
        
        // Lock input.
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();

        PhpManager.Instance.SendRequest(req, (FishingResEventReward res) =>
        {
            // Unlock input.
            UIManager.SafeUnlockInput();
            PluginManager.Instance.HideLoading();

            if (D.L)
            {
                Debug.Log("FishingResEventReward: return code:" + res.m_iReturnCode);
            }

            if (D.L)
            {
                Debug.Log("new mail:" + res.m_bNewMail);
            }

            if (res.IsReturnFail)
            {
                PopupCamera.ShowProtocolErrorMsg(res);
                return;
            }


            // The state is recomputed from the local claimed list, so the row shows as claimed
            // only if that list already holds the ID.
            UpdateUI();
            PlayStampAnimation();

            // Builds a feed post payload for the "me/feed" query, with the localized _BE text as
            // its name and the _FW text as its description.
            string strDesc = Localization.Get(m_userAchieveData.m_strID + "_BE");
            string strCaption = Localization.Get(m_userAchieveData.m_strID + "_FW");
            JSONObject data = new JSONObject();
            data.SetField("query", "me/feed");
            data.SetField("method", "POST");
            JSONObject param = new JSONObject();

            param.SetField("message", "Feed messege from AceFishing");
            param.SetField("picture", "http://203.0.113.10/user_upload_img/feed_image.jpg");
            param.SetField("link", "http://m.game.example");
            param.SetField("name", strDesc);
            param.SetField("caption", "Go to play AceFishing");
            param.SetField("description", strCaption);
            data.SetField("params", param);
        });
    }

    /// <summary>
    /// Compares the ID case-insensitively against the user's completed list. Returns true on the
    /// first match and false when the list is empty or has no match.
    /// </summary>
    private bool FirstCheckAlreadyReward(string strID)
    {
        // 보상을 이미 받았는지 체크.
        BCryptList<FishingKeyValue> keyValueAchieve = UserInfo.Data.m_listAchievementComplete;
        foreach (FishingKeyValue keyValue in keyValueAchieve)
        {
            if (String.Compare(keyValue.m_strID, strID, true) == 0)
            {
                return true;
            }
        }

        return false;
    }
}
