/*
 * Drives one contest entry in a popup. Init fills the title, weekday, time range and level range
 * from a FishingContest, chooses the button's label and tap action, and starts loading the contest
 * fish silhouette. Update polls ContestInfo every frame and calls UpdateUI only when the playing
 * state flips, so the in-progress tag follows the contest without rebuilding each frame. When the
 * contest has an event name, a coroutine chains two animations so the level text and event text
 * take turns. A tap either fetches missing rewards and opens the detail popup, or opens the
 * ranking popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupContestItem : MonoBehaviour
{
    /// <summary>
    /// Set in Init: Detail in the schedule view, Ranking outside it while the contest is playing,
    /// Result otherwise; OnButtonTap switches on it.
    /// </summary>
    enum ContestUIBtnState { Detail, Ranking, Result }
    ContestUIBtnState m_eUIBtnState = ContestUIBtnState.Detail;

    [SerializeField]
    public Transform m_tmFishBG;
    [SerializeField]
    public Transform m_tmBtnToolTip;

    [SerializeField]
    public SpriteText m_textButtonName;
    [SerializeField]
    public SpriteText m_textContestTitle;
    [SerializeField]
    public SpriteText m_textContestDate;
    [SerializeField]
    public SpriteText m_textContestTime;
    [SerializeField]
    public SpriteText m_textRequireLevel;
    [SerializeField]
    public SpriteText m_textEvent;
    [SerializeField]
    public SpriteText m_textIng;

    [SerializeField]
    public SpriteRoot m_imgIngTag;

    [SerializeField]
    public GameObject m_objBtnBlue;
    [SerializeField]
    public GameObject m_objBtnOrange;

    /// <summary>
    /// Instance made from the loaded silhouette and parented under m_tmFishBG; UnloadContestFish
    /// destroys it.
    /// </summary>
    GameObject m_objContestFish = null;
    /// <summary>
    /// Set only when SetQuestMark finds a running quest of category contestenter; whether it exists
    /// is also passed to the detail popup.
    /// </summary>
    GameObject m_objQuestMark = null;
    FishingContest m_data;
    string m_strContestMainTitle;
    bool m_bPlayingContest = false;
    /// <summary>
    /// Starts false, so for a contest not yet playing the first Update sees no change and skips
    /// UpdateUI; Init has already run it.
    /// </summary>
    bool m_bPrevContestState = false;
    /// <summary>
    /// Set by SetScheduleText; Update advances the event animations only while this is true and
    /// both animations exist.
    /// </summary>
    bool m_bExistEvent = false;
    /// <summary>
    /// Hour and minute pairs from ContestInfo.GetUITime, shown as text and later handed to the
    /// detail popup.
    /// </summary>
    int[] m_arrBeginTime = new int[ 2 ];
    int[] m_arrEndTIme = new int[ 2 ];

    LoopAnimation m_aniTextIng = new LoopAnimation( 0.8f );
    public delegate void DelegateGoFishing();
    public DelegateGoFishing m_delGoFishing;

    /// <summary>
    /// Both stay null until PlayEventAniAfter passes its 0.3-second wait, which is why Update
    /// checks them for null.
    /// </summary>
    TimeAnimation m_aniLevelText = null;
    LoopAnimation m_aniEventText = null;

    void Start() {
        UnityUtil.SetButtonScript(this);
    }

    void Update() {
        // Recomputed every frame so a change in the contest's playing state is picked up while
        // this item is shown.
        m_bPlayingContest = ContestInfo.CheckPlayingContest(m_data);

        if( m_bPlayingContest ) {
            m_aniTextIng.Update();
        }

        // The previous state is stored only after UpdateUI, so the next frame sees no change and
        // skips the rebuild.
        if( m_bPrevContestState != m_bPlayingContest ) {
            UpdateUI();
            m_bPrevContestState = m_bPlayingContest;
        }

        if( m_bExistEvent && m_aniEventText != null && m_aniLevelText != null ) {
            m_aniEventText.Update();
            m_aniLevelText.Update();
        }
    }

    /// <summary>
    /// Resets the blue button to visible without input and hides the orange one, then starts and
    /// shows the blinking text and tag while playing, or stops the blink and hides the tag
    /// otherwise.
    /// </summary>
    void UpdateUI() {
        UnityUtil.SetLayerRecursively(m_objBtnBlue, UnityLayer.Show_NoInput);
        UnityUtil.SetLayerRecursively(m_objBtnOrange, UnityLayer.Hide);

        if (m_bPlayingContest) {
            m_aniTextIng.Play();
            // The callback writes the animation value into the text's alpha and keeps it white.
            m_aniTextIng.SetAni((float v) => {
                m_textIng.Color = new Color(1f, 1f, 1f, v);
            });
            UnityUtil.SetHalfImageToBar(m_imgIngTag);
            UnityUtil.SetLayerRecursively(m_imgIngTag, UnityLayer.Show_NoInput);
        }
        else {
            m_aniTextIng.Stop();
            UnityUtil.SetLayerRecursively(m_imgIngTag, UnityLayer.Hide);
        }

    }

    /// <summary>
    /// A null contest hides the whole item and returns before any field is set.
    /// </summary>
    public void Init(string strContestMainTitle, FishingContest data, bool bScheduleUI) {
        if (data == null) {
            UnityUtil.SetLayerRecursively(this.gameObject, UnityLayer.Hide);
            return;
        }

        m_strContestMainTitle = strContestMainTitle;
        m_data = data;

        // The title joins the localized fish name, keyed by fish ID plus _Contest, with the
        // localized rule text.
        string strFishName = Localization.Get(m_data.m_strFishID + "_Contest");
        string strRule = Localization.Get("#ContestRule" + m_data.m_strRuleID);
        m_textContestTitle.LocalizedText = ContestInfo.WordCombination(strFishName, strRule);

        SetScheduleText();

        m_bPlayingContest = ContestInfo.CheckPlayingContest(m_data);
        // In the schedule view the button always opens details, labelled for going fishing while
        // the contest is on; elsewhere it opens the ranking while playing and the results
        // afterwards.
        if (bScheduleUI) {
            if (m_bPlayingContest) {
                m_textButtonName.LocalizedText = "#PopupGofishingButton";
            }
            else {
                m_textButtonName.LocalizedText = "#ContestDetailButton";
            }
            m_eUIBtnState = ContestUIBtnState.Detail;
            SetQuestMark();
        }
        else {
            // Outside the schedule view no quest mark is kept, so one left by an earlier Init is
            // removed.
            if (m_objQuestMark != null) {
                Destroy(m_objQuestMark);
            }

            if (m_bPlayingContest) {
                m_textButtonName.LocalizedText = "#ContestRankingButton";
                m_eUIBtnState = ContestUIBtnState.Ranking;
            }
            else {
                m_textButtonName.LocalizedText = "#ContestResultButton";
                m_eUIBtnState = ContestUIBtnState.Result;
            }
        }

        // Called here as well because Update only calls it when the playing state changes.
        UpdateUI();
        m_textIng.LocalizedText = "#Ing";

        LoadContestFish();
    }

    /// <summary>
    /// Replaces any earlier mark, then adds one above the button label only if a running quest has
    /// category contestenter; the scan stops at the first match.
    /// </summary>
    void SetQuestMark() {
        if (m_objQuestMark != null) {
            Destroy(m_objQuestMark);
        }
        
        Dictionary<string, QuestDataAndParam>.ValueCollection dicDoingQuest = QuestInfo.Instance.GetDoingQuestList();
        bool  bDoingQuest = false;
        foreach (QuestDataAndParam quest in dicDoingQuest) {
            if (quest.m_data.m_strCategory == "contestenter") {
                bDoingQuest = true;
                break;
            }
        }
                
        if (bDoingQuest == false) {
            return;
        }

        m_objQuestMark = UnityUtil.LoadQuestMark(m_textButtonName.transform, new Vector3(0, 6.5f, -1));
    }

    /// <summary>
    /// Example: a begin of 9:05 and an end of 21:30 give "09:05 - 21:30"; the weekday key is #Day
    /// plus the DayOfWeek number, 0 for Sunday through 6 for Saturday.
    /// </summary>
    void SetScheduleText() {
        DateTime beginDate = ContestInfo.GetContestBeginDate(m_data);
        DateTime endDate = ContestInfo.GetContestEndDate(m_data);

        string textDay = string.Format("#Day{0}", (int)beginDate.DayOfWeek);
        m_arrBeginTime = ContestInfo.GetUITime(beginDate);
        m_arrEndTIme = ContestInfo.GetUITime(endDate);

        int iHour = m_arrBeginTime[ 0 ];
        int iMinute = m_arrBeginTime[ 1 ];
        int iHour2 = m_arrEndTIme[ 0 ];
        int iMinute2 = m_arrEndTIme[ 1 ];

        string textTime = string.Empty;
        string textLevel = string.Empty;
        textTime = string.Format("{0:00}:{1:00} - {2:00}:{3:00}", iHour, iMinute, iHour2, iMinute2);

        // An empty event name clears the event text and turns the event animations off in Update;
        // otherwise the text is set and the alternating fade starts.
        if (m_data.m_strEventName.Length > 0) {
            m_bExistEvent = true;
            m_textEvent.LocalizedText = m_data.m_strEventName;
            m_textEvent.Color = new Color(0x00 / 255f, 0xF3 / 255f, 0x00 / 255f, 0xFF / 255f);
            PlayEventAni();
        }
        else {
            m_bExistEvent = false;
            m_textEvent.LocalizedText = string.Empty;
        }

        // Example: a minimum of 10 and maximum of 20 give "Lv 10 - Lv 20".
        textLevel = string.Format("Lv {0} - Lv {1}", m_data.m_iLevelMin, m_data.m_iLevelMax);

        m_textRequireLevel.Color = new Color(0x73 / 255f, 0xEA / 255f, 0xFF / 255f, 0xFF / 255f);
        
        m_textContestDate.LocalizedText = textDay;
        m_textContestTime.LocalizedText = textTime;
        m_textRequireLevel.LocalizedText = textLevel;
    }

    void PlayEventAni() {
        StartCoroutine(PlayEventAniAfter());
    }

    /// <summary>
    /// Hides the level text for 0.3 seconds and makes the event text transparent, then builds a
    /// cycle: the level text fades in, waits two seconds, fades out, the event text blinks twice,
    /// and the level text fades in again.
    /// </summary>
    IEnumerator PlayEventAniAfter() {
        UnityUtil.SetLayerRecursively(m_textRequireLevel.transform, UnityLayer.Hide);
        yield return new WaitForSeconds(0.3f);

        Color c = m_textEvent.Color;
        c.a = 0f;
        m_textEvent.Color = c;

        // Level - Ani
        UnityUtil.SetLayerRecursively(m_textRequireLevel.transform, UnityLayer.Show_NoInput);
        m_aniLevelText = new TimeAnimation( 1f,
            delegate(float v, TimeAnimation.Ani ani) {
                {
                    Color c1 = m_textRequireLevel.Color;
                    // Doubling the value makes the text opaque once the value reaches 0.5.
                    c1.a = v * 2f;
                    m_textRequireLevel.Color = c1;
                }
                // Reaching full show schedules the hide; reaching full hide hands over to the
                // event blink.
                if (ani == TimeAnimation.Ani.EndShow) {
                    StartCoroutine(ChangeEventText());
                }
                else if (ani == TimeAnimation.Ani.EndHide) {
                    m_aniEventText.Play();
                }
            });
        m_aniLevelText.Show(true);

        // Event - Ani
        int iLoopCnt = 0;
        m_aniEventText = new LoopAnimation( 0.3f );
        m_aniEventText.SetAni( DelegateEventTextAni, 
            delegate() {
                // Counts finished blink loops; after the second it resets the count, stops the
                // blink and shows the level text again, restarting the cycle.
                iLoopCnt++;
                if (iLoopCnt == 2)
                {
                    iLoopCnt = 0;
                    m_aniEventText.Stop();
                    m_aniLevelText.Show(true);
                }
            });
    }

    IEnumerator ChangeEventText() {
        yield return new WaitForSeconds(2f);
        m_aniLevelText.Show(false);
    }

    void DelegateEventTextAni(float r) {
        Color c = m_textEvent.Color;
        c.a = r;
        m_textEvent.Color = c;
    }

    void OnButtonTap() {
        if( D.L ) { Debug.Log("OnButtonTap : " + m_eUIBtnState); };
        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

        switch( m_eUIBtnState ) {
            case ContestUIBtnState.Detail:
                StartCoroutine(ShowContestDetailAfter());
                break;

            case ContestUIBtnState.Ranking:
                PopupContestRankingCamera.InstantiateAndShow( m_strContestMainTitle, m_data, delegate() { return; } );
                break;

            case ContestUIBtnState.Result:
                PopupContestRankingCamera.InstantiateAndShow( m_strContestMainTitle, m_data, delegate() { return; } );
                break;
        }
    }

    /// <summary>
    /// When the contest has no reward entries, requests them from the server and polls each frame
    /// until the callback clears waiting; on failure an error is shown and the popup is not opened.
    /// Fetched rewards stay in m_data, so later taps skip the request.
    /// </summary>
    IEnumerator ShowContestDetailAfter()
    {
        // 상세 보상정보가 비워져 있다면?
        if (m_data.m_listReward.Count <= 0)
        {
            PluginManager.Instance.ShowLoading();
            UIManager.SafeLockInput();
            // Cleared only on success, so the check after the wait holds even when the callback
            // returns early.
            bool fail = true;
            bool waiting = true;
            SReqContestRewardList req = new SReqContestRewardList();
            req.contest_id = m_data.m_strID;
            PhpManager.Instance.SendSimple(req, delegate(bool success, SResContestRewardList res)
            {
                PluginManager.Instance.HideLoading();
                UIManager.SafeUnlockInput();
                
                waiting = false;
                if (!success) {
                    PopupCamera.ShowSimpleProtocolErrorMsg(res);
                    return;
                }
                fail = false;

                // 서버에서 가져온 정보로 채움
                m_data.m_listReward.Clear();
                foreach (FishingContestReward reward in res.m_listContestReward) {
                    m_data.m_listReward.Add(reward);
                }

                if (D.L) { Debug.LogError("SReqContestRewardList: " + req.contest_id + ", " + m_data.m_listReward.Count); }
            });

            while (waiting)
            {
                yield return null;
            }
            if (fail)
            {
                yield break;
            }
        }

        PopupContestInfoCamera popup = PopupContestInfoCamera.Instantiate();
        popup.Init(m_data, m_arrBeginTime, m_arrEndTIme);
        // Reads m_delGoFishing when invoked, so it uses whatever that field holds at that moment.
        popup.m_delGoFishing = delegate() {
            m_delGoFishing();
        };

        // The loading overlay and input lock stay on until the popup's Show callback runs.
        PluginManager.Instance.ShowLoading();
        UIManager.SafeLockInput();
        popup.SetQuestMark( m_objQuestMark != null ? true : false );

        popup.Show(m_bPlayingContest, delegate() {
            PluginManager.Instance.HideLoading();
            UIManager.SafeUnlockInput();
        });
    }

    /// <summary>
    /// A fish ID of "0" loads nothing. A pending load tied to this component is cancelled before a
    /// new one starts.
    /// </summary>
    void LoadContestFish() {
        if( m_data.m_strFishID == "0" ) {
            return;
        }

        FishLoader.CancelLoadSilhouette(this);

        FishLoader.LoadSilhouette(this, m_data.m_strFishID,
            delegate(SilhouetteLoadResult result) {
                if( result.go == null ) {
                    if( D.L ) { Debug.LogWarning( "obj error : " + result.id ); }
                    return;
                }

                // Copy of the loaded object, placed slightly in front of the background at 95
                // percent scale.
                m_objContestFish = Instantiate(result.go);
                UnityUtil.SetLayerRecursively(m_objContestFish, UnityLayer.Show_NoInput);
                Transform tmTarget = m_objContestFish.transform;

                tmTarget.parent = m_tmFishBG;
                tmTarget.localPosition = new Vector3(0, 0, -0.1f);
                tmTarget.localScale = new Vector3(0.95f, 0.95f, 0.95f);

                MeshRenderer renderer = m_objContestFish.GetComponentInChildren<MeshRenderer>();
                bool bIsGot = UserInfo.IsGotFish(m_data.m_strFishID);
                SetSilhouetteShader(renderer.material, bIsGot);
            }, false );
    }

    /// <summary>
    /// A fish the user has caught gets the transparent shader, any other the silhouette shader; a
    /// null material is left alone.
    /// </summary>
    void SetSilhouetteShader( Material material, bool bGot ) {
        if (material == null) {
            return;
        }

        // 잡은 것이면 잡은 물고기인 표식
        if (bGot) {
            material.shader = Shader.Find("Custom/Transparent");
        }
        else {
            material.shader = Shader.Find("Custom/FishSilhouette");
        }
    }

    public void UnloadContestFish() {
        if (m_objContestFish != null) {
            Destroy(m_objContestFish);
        }
    }

    void OnToolTipPress() {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
        // Example: rule ID 3 gives the key #ContestRuleHelp3_V3.
        string strTextID = string.Format("#ContestRuleHelp{0}_V3", m_data.m_strRuleID);
        GParticleCamera.ShowToolTip(strTextID, m_tmBtnToolTip, TextAnchor.MiddleRight);
    }

    void OnDestroy() {
        // Cancels any pending silhouette load registered for this component.
        FishLoader.CancelLoadSilhouette(this);
    }
}
