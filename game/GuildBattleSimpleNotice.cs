/*
 * Shows a short guild battle notice in one of three layouts chosen from GuildInfo.Battle. When the
 * notice is not shown, a gray button opens an error popup. In state 2 it shows both guilds' total
 * map points with a button leading to the world scene. Any other state shows a countdown of state
 * 1's remaining time. The timer is created in Start, so the countdown layout relies on Start
 * having run. When that countdown ends it forces state 2 and rebuilds the notice, which switches
 * to the points layout.
 */
using System;
using UnityEngine;

public class GuildBattleSimpleNotice : MonoBehaviour
{
    public GameObject m_objPointInfo = null;
    public SpriteText m_textMyPoint = null;
    public SpriteText m_textRivalPoint = null;
    public SpriteText m_textVS = null;
    public SpriteText m_textNotice = null;
    public UIButton m_btn = null;

    public GameObject m_objRemainInfo = null;
    public Transform m_tmTimerPos = null;
    private TimerUI m_timerUI = null;

    /// <summary>
    /// While this is non-null, further presses of the error button open no second popup.
    /// </summary>
    private PopupCamera m_popup = null;
    private readonly Color CTextDefault = new Color(154f / 255f, 211f / 255f, 214f / 255f);
    private readonly Color CTextRemain = new Color(151f / 255f, 174f / 255f, 187f / 255f);

    private void Start()
    {
        InitTimer();
    }

    private void Update()
    {
    }

    private void InitTimer()
    {
        if (m_timerUI != null) { return; }

        UnityEngine.Object objPrefab = Resources.Load("UI/Common/TimerUI");
        if (UnityUtil.IsNull("Resources.Load fail.", objPrefab) == true) { return; }

        GameObject objTimer = Instantiate(objPrefab) as GameObject;
        if (UnityUtil.IsNull("Instantiate fail.", objTimer) == true) { return; }

        objTimer.transform.parent = m_tmTimerPos;
        objTimer.transform.localPosition = Vector3.zero;
        objTimer.transform.localScale = Vector3.one;

        m_timerUI = objTimer.GetComponent<TimerUI>();
    }

    public void SetNotice()
    {
        string strNoticeKey = string.Empty;
        // The button target is set on every call, and each branch picks the handler by method
        // name.
        m_btn.scriptWithMethodToInvoke = this;
        m_btn.LocalizedText = "#GoGuildBattle";

        if (GuildInfo.Battle.IsShowSimpleNotice() == true)
        {
            if (GuildInfo.Battle.m_iStateForUI == 2)
            {
                strNoticeKey = "#GuildBattleSimpleNotice2";
                m_objPointInfo.SetActive(true);
                m_objRemainInfo.SetActive(false);
                m_btn.gameObject.SetActive(true);
                m_btn.controlIsEnabled = true;
                m_btn.methodToInvoke = "OnGuildBattle";
                m_btn.spriteText.SetColor(new Color(144f / 255f, 214f / 255f, 1f));

                m_textMyPoint.TextSP = GuildBattleInfo.MyGuild.m_iTotalMapPoint.ToString();
                m_textRivalPoint.TextSP = GuildBattleInfo.RivalGuild.m_iTotalMapPoint.ToString();
                SetNoticeText(strNoticeKey, CTextDefault, 50f, -20.4f, SpriteText.Anchor_Pos.Middle_Left);
            }
            else
            {
                strNoticeKey = "#GuildBattleSimpleNotice1";
                m_objPointInfo.SetActive(false);
                m_objRemainInfo.SetActive(true);

                m_btn.gameObject.SetActive(false);
                // Counts down the remaining time of state 1.
                m_timerUI.SetTime(GuildInfo.Battle.GetStateRemainTime(1), true);
                // Clears itself before rebuilding, so the state change and the rebuild happen only
                // once per countdown.
                m_timerUI.SetDelegateTimeOver(() =>
                {
                    GuildInfo.Battle.ForceChangeState(2);
                    m_timerUI.SetDelegateTimeOver(null);
                    UpdateNotice();
                });
                SetNoticeText(strNoticeKey, CTextRemain, 72f, -48f, SpriteText.Anchor_Pos.Middle_Left);
            }
        }
        else
        {
            strNoticeKey = "#GuildBattleSimpleNotice0";
            m_objPointInfo.SetActive(false);
            m_objRemainInfo.SetActive(false);

            m_btn.gameObject.SetActive(true);
            m_btn.methodToInvoke = "OnGuildBattleError";
            m_btn.spriteText.SetColor(Color.gray);
            SetNoticeText(strNoticeKey, CTextDefault, 72f, -15f, SpriteText.Anchor_Pos.Middle_Center);
        }
    }
    private void UpdateNotice()
    {
        SetNotice();
    }

    /// <summary>
    /// Anchor and width are applied before position and text, so the new text is laid out with this
    /// layout's settings.
    /// </summary>
    private void SetNoticeText(string strNoticeKey, Color c, float fMaxWidth, float fPosX, SpriteText.Anchor_Pos anchor)
    {
        m_textNotice.SetAnchor(anchor);
        m_textNotice.maxWidth = fMaxWidth;
        TransformUtil.LocalPositionX(m_textNotice.transform, fPosX);
        m_textNotice.LocalizedText = strNoticeKey;
        m_textNotice.SetColor(c);
    }

    private void OnGuildBattleError()
    {
        if (m_popup != null) { return; }
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        // The popup is kept in m_popup so the guard above blocks duplicates.
        m_popup = PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#GuildBattleSimpleNoticeError", null);
    }

    private void OnGuildBattle()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        // The flag is set before the scene change so the world scene can read it.
        GuildBattleInfo.m_bMainToWorldmap = true;
        UnityScene.GoWorld();
    }
}
