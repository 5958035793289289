/*
 * Shows the score comparison between two guilds for one map record: emblems, names, star point
 * widgets, ranking rows and a win point badge. Init stores the guild pair and builds the widgets.
 * UpdateDataUI loads a MapRecord, resets both star counts to 0 and fills the rankers.
 * PlayAnimation then counts both sides up and, if the points differ, stamps the badge on the
 * leading side. The badge runs through a small state machine (Ready, Punch, FadeInOut, Hide) that
 * Update reads to decide which animation to tick. UpdateDataUIForRule fills the widgets with fixed
 * sample values and disables the guild info buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildBattleScorePanel : MonoBehaviour
{
    public CustomTextMesh m_textMyGuild = null;
    public CustomTextMesh m_textRivalGuild = null;
    public UIPanel m_panelWinPoint = null;
    public SpriteText m_textWinPoint = null;
    public Transform m_tmMyGptParent = null;
    public Transform m_tmRivalGptParent = null;
    public Transform[] m_arrTmRankParent = null;
    public UIButton m_btnMyInfo = null;
    public UIButton m_btnRivalInfo = null;
    public EmblemComponent m_emblemMyGuild = null;
    public EmblemComponent m_emblemRivalGuild = null;

    /// <summary>
    /// Points from the last MapRecord, or 0 when the record was null. They set the count-up targets
    /// and decide which side wins.
    /// </summary>
    private int m_iOurPoint = 0;
    private int m_iRivalPoint = 0;
    private StarPointUI m_myGptUI = null;
    private StarPointUI m_rivalGptUI = null;
    private GuildBattleData.MapRecord m_data = null;
    private GuildBattleData.Guild m_dataMyGuild = null;
    private GuildBattleData.Guild m_dataRivalGuild = null;
    private readonly List<GuildBattleRankingItem> m_listMy = new List<GuildBattleRankingItem>();
    private readonly List<GuildBattleRankingItem> m_listRival = new List<GuildBattleRankingItem>();
    /// <summary>
    /// Starts as TimeAnimation.Empty, so Update and ChangeAniState can call it before PlayAnimation
    /// has replaced it.
    /// </summary>
    private TimeAnimation m_aniTimer = TimeAnimation.Empty;
    /// <summary>
    /// The punch animation, length 0.3. Its frames go to DelegatePunchAni.
    /// </summary>
    private TimeAnimation m_aniPunch = TimeAnimation.Empty;
    /// <summary>
    /// A loop of length 0.8. InitWinPointText sets DelegateFadeInOutAni as its frame delegate.
    /// </summary>
    private LoopAnimation m_aniWinPoint = new LoopAnimation(0.8f);
    /// <summary>
    /// These colours change at runtime: the fade rewrites their alpha and InitWinPointText restores
    /// it to 1.
    /// </summary>
    private Color COLOR_TEXT = Color.white;
    private Color COLOR_OUTLINE = new Color(0.06f, 0.33f, 0.6f, 1f);
    private float m_fCountAniTime = 0.5f; //애니 시간을 못구할 경우 대비

    /// <summary>
    /// Update uses this value to choose which badge animation to tick, and PlayAnimation starts
    /// only while it is Ready.
    /// </summary>
    private WinPoinAniState m_eWinPtAniState = WinPoinAniState.Ready;
    private enum WinPoinAniState
    {
        Ready = 0,
        Punch,
        FadeInOut,
        Hide
    }

    private void Awake()
    {
        m_aniPunch = new TimeAnimation(0.3f, DelegatePunchAni);
        m_aniWinPoint = new LoopAnimation(0.8f);
    }
    private void Start()
    {
        m_btnMyInfo.scriptWithMethodToInvoke = this;
        m_btnRivalInfo.scriptWithMethodToInvoke = this;
    }
    private void Update()
    {
        // m_aniTimer ticks in every state. The punch and fade animations tick only in their own
        // state.
        if (m_aniTimer != null)
        {
            m_aniTimer.Update();
        }
        if (m_aniWinPoint != null && m_eWinPtAniState == WinPoinAniState.FadeInOut)
        {
            m_aniWinPoint.Update();
        }
        if (m_aniPunch != null && m_eWinPtAniState == WinPoinAniState.Punch)
        {
            m_aniPunch.Update();
        }
    }

    /// <summary>
    /// At EndHide the badge collapses to scale 0. At EndShow it settles at scale 1 and hands over
    /// to the looping fade. Frames in between set a uniform x/y scale eased with exponential-out
    /// between 5 and 1.
    /// </summary>
    private void DelegatePunchAni(float v, TimeAnimation.Ani ani)
    {
        if (ani == TimeAnimation.Ani.EndHide)
        {
            m_panelWinPoint.transform.localScale = Vector3.zero;
        }
        else if (ani == TimeAnimation.Ani.EndShow)
        {
            m_panelWinPoint.transform.localScale = Vector3.one;
            ChangeAniState(WinPoinAniState.FadeInOut);
        }
        else
        {
            float fSize = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ExponentialOut, v, m_aniPunch.Max, 5f, 1f);
            m_panelWinPoint.transform.localScale = new Vector3(fSize, fSize, 1f);
        }
    }
    /// <summary>
    /// Keeps the badge active and applies one eased alpha, between 0.2 and 1, to both the text and
    /// its outline.
    /// </summary>
    private void DelegateFadeInOutAni(float v)
    {
        m_panelWinPoint.gameObject.SetActive(true);
        float fAlpha = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ExponentialIn, v, m_aniWinPoint.Max, 0.2f, 1f);
        COLOR_TEXT.a = fAlpha;
        COLOR_OUTLINE.a = fAlpha;
        m_textWinPoint.OutlineTextColor = COLOR_TEXT;
        m_textWinPoint.OutlineLineColor = COLOR_OUTLINE;
    }

    public void Init(GuildBattleData.Guild myGuild, GuildBattleData.Guild rivalGuild)
    {
        m_dataMyGuild = myGuild;
        m_dataRivalGuild = rivalGuild;

        // exception
        if (m_dataMyGuild == null || m_dataRivalGuild == null) { return; }

        // InitGuildInfo runs first so the star widgets exist before any later SetGPT call.
        InitGuildInfo();
        InitRankingUI();
        InitWinPointText();
    }

    /// <summary>
    /// A demonstration layout with fixed sample points of 11 against 4 and fixed emblem IDs.
    /// Ranking rows and the badge are left unchanged.
    /// </summary>
    public void UpdateDataUIForRule()
    {
        GuildBattleData.Guild dataMyGuild = new GuildBattleData.Guild();
        dataMyGuild.m_strIcon = "B02/S01/F01/D00/";
        dataMyGuild.m_iTotalMapPoint = 11;
        GuildBattleData.Guild dataRivalGuild = new GuildBattleData.Guild();
        dataRivalGuild.m_strIcon = "B01/S01/F01/D00/";
        dataRivalGuild.m_iTotalMapPoint = 4;

        if (m_myGptUI == null) { m_myGptUI = LoadGptUI(m_tmMyGptParent); }
        if (m_rivalGptUI == null) { m_rivalGptUI = LoadGptUI(m_tmRivalGptParent); }
        SetGPT(m_myGptUI, dataMyGuild.m_iTotalMapPoint, true);
        SetGPT(m_rivalGptUI, dataRivalGuild.m_iTotalMapPoint, false);

        m_emblemMyGuild.SetEmblemID(dataMyGuild.m_strIcon);
        m_emblemRivalGuild.SetEmblemID(dataRivalGuild.m_strIcon);

        // 정보는 가운드가 있어 항상 비활성
        SetGuildInfoBtn(false);
    }
    /// <summary>
    /// Both star widgets are reset to 0 so that PlayAnimation counts up from 0 to the stored
    /// points. A null record gives 0 to 0.
    /// </summary>
    public void UpdateDataUI(GuildBattleData.MapRecord data)
    {
        m_data = data;
        m_iOurPoint = (m_data != null ? m_data.m_iOurPoint : 0);
        m_iRivalPoint = (m_data != null ? m_data.m_iRivalPoint : 0);

        SetGPT(m_myGptUI, 0, true);
        SetGPT(m_rivalGptUI, 0, false);
        SyncRankingUI();

        // At 0 to 0 the badge is hidden and Hide sets the stars directly. An equal non-zero score
        // returns to Ready, so the count-up still plays but no badge is stamped.
        if (m_iOurPoint == m_iRivalPoint)
        {
            // Unknown 같은 경우
            if (m_iOurPoint == 0)
            { // Unknown 
                ChangeAniState(WinPoinAniState.Hide);
            }
            else
            {
                ChangeAniState(WinPoinAniState.Ready);
            }
        }
        else
        {
            // The badge is moved under the leading side before Ready resets its text.
            SetWinPointPos(m_iOurPoint, m_iRivalPoint);
            ChangeAniState(WinPoinAniState.Ready);
        }
    }
    public void SetGuildInfoBtn(bool bControllEnabled)
    {
        m_btnMyInfo.controlIsEnabled = bControllEnabled;
        m_btnRivalInfo.controlIsEnabled = bControllEnabled;
    }

    public void PlayAnimation()
    {
        // After a punch the state is no longer Ready, so calling this again does nothing until
        // UpdateDataUI or ChangeAniState restores Ready.
        if (m_eWinPtAniState == WinPoinAniState.Ready)
        { // 현재 진행중이면 넘김 - 나중에 추가 진행을 위해 필요.
            if (m_aniTimer != null) { m_aniTimer.HideJust(); }

            float fMyGptTime = m_myGptUI.PlayAni(0, m_iOurPoint);
            float fRivalGptTime = m_rivalGptUI.PlayAni(0, m_iRivalPoint);
            // The timer lasts as long as the slower count-up. For example, returns of 1.2 and 0.8
            // give 1.2.
            m_fCountAniTime = Mathf.Max(fMyGptTime, fRivalGptTime);

            m_aniTimer = new TimeAnimation(m_fCountAniTime, (v, ani) =>
            {
                if (ani == TimeAnimation.Ani.EndShow)
                {
                    // 둘 다 0일때는 이기는 UI를 활성화 하지 않는다.
                    if (m_iOurPoint == m_iRivalPoint)
                    {
                        SoundManager.Instance.StopUISound();
                    }
                    else
                    {
                        ChangeAniState(WinPoinAniState.Punch);
                    }
                }
            });
            m_aniTimer.Show(true);
        }
    }
    /// <summary>
    /// Hide stops both count-ups and shows the final points at once.
    /// </summary>
    public void StopAnimation()
    {
        ChangeAniState(WinPoinAniState.Hide);
    }

    /// <summary>
    /// Colours come from the side flag, with the first entry of each point colour array used for
    /// the text, and then the point is set. A widget that failed to load is skipped.
    /// </summary>
    private void SetGPT(StarPointUI script, int iPoint, bool bOurGuild)
    {
        if (script == null) { return; }

        if (bOurGuild == true)
        {
            script.SetStarColor(Color.white, GuildBattleInfo.ColorStarMyGuild);
            script.SetTextColor(GuildBattleInfo.ColorMyPoint[0]);
        }
        else
        {
            script.SetStarColor(Color.white, GuildBattleInfo.ColorStarRivalGuild);
            script.SetTextColor(GuildBattleInfo.ColorRivalPoint[0]);
        }
        script.SetPoint(iPoint);
    }

    /// <summary>
    /// Each state runs its entry actions here. Ready stops both timers and restores an opaque
    /// badge. Punch restarts the stamp sound and plays the punch. FadeInOut starts the loop. Hide
    /// stops both timers and snaps each star widget to its final point.
    /// </summary>
    private void ChangeAniState(WinPoinAniState eState)
    {
        m_eWinPtAniState = eState;
        if (m_eWinPtAniState == WinPoinAniState.Ready)
        {
            m_aniTimer.HideJust();
            m_aniPunch.HideJust();
            InitWinPointText();
        }
        else if (m_eWinPtAniState == WinPoinAniState.Punch)
        {
            SoundManager.Instance.StopUISound();
            SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);
            m_aniPunch.Show(true);
        }
        else if (m_eWinPtAniState == WinPoinAniState.FadeInOut)
        {
            m_aniWinPoint.Play();
        }
        else if (m_eWinPtAniState == WinPoinAniState.Hide)
        {
            m_aniTimer.HideJust();
            m_aniPunch.HideJust();
            if (m_myGptUI != null)
            {
                m_myGptUI.StopAnimation();
                m_myGptUI.SetPoint(m_iOurPoint);
            }
            if (m_rivalGptUI != null)
            {
                m_rivalGptUI.StopAnimation();
                m_rivalGptUI.SetPoint(m_iRivalPoint);
            }
        }
    }

    /// <summary>
    /// Resets alpha to 1 and reattaches the fade delegate, undoing whatever an earlier fade left.
    /// </summary>
    private void InitWinPointText()
    {
        COLOR_TEXT.a = 1f;
        COLOR_OUTLINE.a = 1f;
        m_textWinPoint.OutlineTextColor = COLOR_TEXT;
        m_textWinPoint.OutlineLineColor = COLOR_OUTLINE;

        m_aniWinPoint.SetAni(DelegateFadeInOutAni);
    }

    private void InitGuildInfo()
    {
        m_emblemMyGuild.SetEmblemID(m_dataMyGuild.m_strIcon);
        m_emblemRivalGuild.SetEmblemID(m_dataRivalGuild.m_strIcon);
        SetGuildName(m_textMyGuild, m_dataMyGuild.m_strName);
        SetGuildName(m_textRivalGuild, m_dataRivalGuild.m_strName);

        if (m_myGptUI == null) { m_myGptUI = LoadGptUI(m_tmMyGptParent); }
        if (m_rivalGptUI == null) { m_rivalGptUI = LoadGptUI(m_tmRivalGptParent); }
    }

    /// <summary>
    /// Destroy is deferred by Unity to the end of the frame, and the lists are cleared now so no
    /// stale references remain.
    /// </summary>
    private void ClearRankingInfo()
    {
        foreach (GuildBattleRankingItem item in m_listMy)
        {
            Destroy(item.gameObject);
        }
        foreach (GuildBattleRankingItem item in m_listRival)
        {
            Destroy(item.gameObject);
        }
        m_listMy.Clear();
        m_listRival.Clear();
    }
    /// <summary>
    /// Each anchor in m_arrTmRankParent gets one left row for our guild and one right row for the
    /// rival, so index i in both lists sits under the same anchor.
    /// </summary>
    private void InitRankingUI()
    {
        ClearRankingInfo();
        GuildBattleRankingItem item = null;
        for (int i = 0; i < m_arrTmRankParent.Length; ++i)
        {
            item = LoadRankingItem(m_arrTmRankParent[i], GuildBattleRankingItem.UIAlignment.Left);
            m_listMy.Add(item);
            item = LoadRankingItem(m_arrTmRankParent[i], GuildBattleRankingItem.UIAlignment.Right);
            m_listRival.Add(item);
        }
    }

    private GuildBattleRankingItem LoadRankingItem(Transform tmCenter, GuildBattleRankingItem.UIAlignment eAlign)
    {
        UnityEngine.Object objPrefab = Resources.Load("UI/PopupPanel/GuildBattleRankingItem");
        GameObject objInstance = Instantiate(objPrefab) as GameObject;
        if (objInstance == null) { return null; }

        Transform tmInstance = objInstance.transform;
        tmInstance.parent = tmCenter;
        tmInstance.localScale = Vector3.one;

        // Left rows sit 31 units to the left of the anchor and right rows 31 units to the right.
        if (eAlign == GuildBattleRankingItem.UIAlignment.Left)
        { TransformUtil.LocalPosition(tmInstance, -31f, 0f, -0.1f); }
        else
        { TransformUtil.LocalPosition(tmInstance, 31f, 0f, -0.1f); }

        GuildBattleRankingItem script = objInstance.GetComponent<GuildBattleRankingItem>();
        if (script != null)
        {
            script.Init(eAlign);
        }
        return script;
    }

    /// <summary>
    /// The badge goes under the higher-scoring side. For 3 against 5 it moves under
    /// m_tmRivalGptParent, and only a lower our-point switches parents.
    /// </summary>
    private void SetWinPointPos(int iOurPoint, int iRivalPoint)
    {
        Transform tmParent = m_tmMyGptParent;
        Transform tmPanel = m_panelWinPoint.transform;
        if (iOurPoint < iRivalPoint)
        {
            tmParent = m_tmRivalGptParent;
        }
        tmPanel.parent = tmParent;
        TransformUtil.LocalPosition(tmPanel, 0f, -9.3f, -5f);
        tmPanel.localScale = Vector3.one;
    }

    /// <summary>
    /// All rows are cleared first so rankers from an earlier record disappear. Ranker i then fills
    /// row i on the side picked by m_bOurGuild. For example, an our-guild ranker at index 2 fills
    /// m_listMy[2] and leaves m_listRival[2] empty. Rankers past the row count are skipped.
    /// </summary>
    private void SyncRankingUI()
    {
        ResetRankingUI(m_listMy);
        ResetRankingUI(m_listRival);
        if (m_data == null) { return; }
        if (m_data.m_listRanker == null) { return; }

        List<GuildBattleData.MapRecord.Ranker> list = m_data.m_listRanker;
        for (int i = 0; i < list.Count; ++i)
        {
            if (i >= m_listRival.Count) { continue; }

            if (list[i].m_bOurGuild == true)
            {
                m_listMy[i].UpdateUI(list[i]);
            }
            else
            {
                m_listRival[i].UpdateUI(list[i]);
            }
        }
    }
    private void ResetRankingUI(List<GuildBattleRankingItem> list)
    {
        foreach (GuildBattleRankingItem script in list)
        {
            script.UpdateUI(null);
        }
    }

    /// <summary>
    /// Markup is stripped before display. Size 24 and character size 2.2 are specific to this
    /// panel.
    /// </summary>
    private void SetGuildName(CustomTextMesh textMesh, string strName)
    {
        string strNameText = Localization.Get(strName);
        RichText richText = new RichText(strNameText);
        textMesh.SyncFontSever();
        textMesh.SetDynamicText(richText.GetPlainText(), 24, false);
        textMesh.SetCharacSize(2.2f);
    }

    /// <summary>
    /// Places the star widget at z -0.2 under the given parent. Returns null if instantiation gives
    /// no GameObject.
    /// </summary>
    private StarPointUI LoadGptUI(Transform tmParent)
    {
        UnityEngine.Object objPrefab = Resources.Load("UI/Common/StarPointUI");
        GameObject objInstance = Instantiate(objPrefab) as GameObject;
        if (objInstance == null) { return null; }

        Transform tmInstance = objInstance.transform;
        tmInstance.parent = tmParent;
        TransformUtil.LocalPosition(tmInstance, 0f, 0f, -0.2f);
        tmInstance.localScale = Vector3.one;

        return objInstance.GetComponent<StarPointUI>();
    }

    /// <summary>
    /// Does nothing until Init has stored a guild. The popup opens for that guild's UID with an
    /// empty score callback.
    /// </summary>
    private void OnMyGuildInfo()
    {
        if (m_dataMyGuild == null) { return; }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        GuildInfo.ShowGuildInfoPopup(PopupGuildInfoV2Camera.POPUP_TYPE.GUILD_INFO, m_dataMyGuild.m_nUID, 0, score =>
        {
        });
    }
    /// <summary>
    /// Does the same as OnMyGuildInfo, for the rival guild's UID.
    /// </summary>
    private void OnRivalGuildInfo()
    {
        if (m_dataRivalGuild == null) { return; }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        GuildInfo.ShowGuildInfoPopup(PopupGuildInfoV2Camera.POPUP_TYPE.GUILD_INFO, m_dataRivalGuild.m_nUID, 0, score =>
        {
        });
    }
}
