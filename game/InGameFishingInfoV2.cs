/*
 * Shows the in-game fishing info panel and forwards display calls to one of two child info frames,
 * a normal one and a big one, picked when the panel is brought in. Start runs Init, which finds
 * both frames, hides them and hides the panel. SetFishingInfoState switches frames on BringIn and
 * hides the panel at once on Dismiss. Update runs the handler for the stored state each frame:
 * BringIn shows the panel and drops to Idle, while ScaleDown shrinks the panel until it reaches
 * Dismiss. Nothing runs per frame while dismissed.
 */
using UnityEngine;

public class InGameFishingInfoV2 : MonoBehaviour
{
    // -----------------------------------------------
    // Prefab Data
    // -----------------------------------------------
    public UIPanel m_panelFishingInfo;                 // 패널

    // -----------------------------------------------
    // Etc Data
    // -----------------------------------------------
    private Transform m_tmFishingInfo;                 // 패널 트랜스폼
    private Camera m_OrthoCamera;                      // OrthoCamera

    private InGameFishingInfoFrame m_infoFrameNormal;
    private InGameFishingInfoFrame m_infoFrameBig;
    /// <summary>
    /// Stays null until the first BringIn picks a frame, so ResetLineText and the three forwarding
    /// methods below need a BringIn first.
    /// </summary>
    private InGameFishingInfoFrame m_infoFrameCurrent;

    private Transform m_tmInfoFrame;
    private FISHING_INFO_STATE m_eFishingInfoState;    // 피싱 정보 상태

    public delegate void DelegateChangeFishStateUI(FIGHTING_CYCLE_STATE eState, PackedSprite fishSprite);
    public DelegateChangeFishStateUI m_delChangeTutFishStateUI;

    // Lifecycle
    // -------------------------------------------------------------
    void Start()
    {
        Init();        
    }

    void Update()
    {
        // No per-frame work runs while dismissed; only a call to SetFishingInfoState leaves this
        // state.
        if (m_eFishingInfoState == FISHING_INFO_STATE.Dismiss)
            return;

        UpdateFishingInfoPanel();
    }
    // -------------------------------------------------------------

    private void Init()
    {
        Transform a_tmChild = null;

        // Init expects both the InfoFrame and InfoFrame_Big children; if one is missing, its field
        // stays null. Each frame found is given its owner and hidden until a BringIn picks it.
        if (UnityUtil.GetChild(this.transform, "InfoFrame", out a_tmChild))
        {
            m_infoFrameNormal = a_tmChild.GetComponent<InGameFishingInfoFrame>();
            m_infoFrameNormal.m_fishingInfo = this;
            m_infoFrameNormal.gameObject.SetActive(false);
        }

        if (UnityUtil.GetChild(this.transform, "InfoFrame_Big", out a_tmChild))
        {
            m_infoFrameBig = a_tmChild.GetComponent<InGameFishingInfoFrame>();
            m_infoFrameBig.m_fishingInfo = this;
            m_infoFrameBig.gameObject.SetActive(false);
        }

        m_tmInfoFrame = m_infoFrameNormal.transform;

        m_OrthoCamera = GameObject.FindGameObjectWithTag("OrthoCamera").GetComponent<Camera>();

        // The panel starts hidden and is shown only by the BringIn update.
        m_panelFishingInfo.Dismiss();
        m_tmFishingInfo = m_panelFishingInfo.transform;
    }

    public void SetFishingInfoState(FISHING_INFO_STATE eState)
    {
        // Repeating the current state does nothing, so a second BringIn neither picks the frame
        // again nor resets the frame's own state.
        if (m_eFishingInfoState == eState)
            return;

        switch (eState)
        {
            case FISHING_INFO_STATE.BringIn:

                // Named or god mode uses the big frame and any other mode uses the normal one; the
                // other frame is deactivated so only one is visible.
                if (InGameInfo.IsNamedMode || InGameInfo.IsGodMode)
                {
                    m_infoFrameNormal.gameObject.SetActive(false);
                    m_infoFrameBig.gameObject.SetActive(true);
                    m_infoFrameCurrent = m_infoFrameBig;
                    m_tmInfoFrame = m_infoFrameCurrent.transform;
                    m_infoFrameCurrent.SetFishingInfoState(eState);
                }
                else
                {
                    m_infoFrameBig.gameObject.SetActive(false);
                    m_infoFrameNormal.gameObject.SetActive(true);
                    m_infoFrameCurrent = m_infoFrameNormal;
                    m_tmInfoFrame = m_infoFrameCurrent.transform;
                    m_infoFrameCurrent.SetFishingInfoState(eState);
                }
            break;

            case FISHING_INFO_STATE.Dismiss:
                // Dismiss acts at once here, stopping the BigNumber sound and hiding the panel,
                // because Update does no work while in Dismiss.
                UpdateFishingInfoDismiss();
            break;

            default:
            break;
        }

        // The state is stored after the switch, so for BringIn the next Update runs
        // UpdateFishingInfoBringIn.
        m_eFishingInfoState = eState;
    }

    // ---------------------------------------------------------------
    // UPDATE
    // ---------------------------------------------------------------
    void UpdateFishingInfoPanel()
    {
        switch (m_eFishingInfoState)
        {
            case FISHING_INFO_STATE.Idle:
                UpdateFishingInfoIdle();
            break;

            case FISHING_INFO_STATE.BringIn:
                UpdateFishingInfoBringIn();
            break;

            case FISHING_INFO_STATE.Dismiss:
                UpdateFishingInfoDismiss();
            break;

            case FISHING_INFO_STATE.ScaleDown:
                UpdateFishingInfoScaleDown();
            break;
        }
    }

    // ---------------------------------------------------------------
 
    void UpdateFishingInfoIdle()
    {
    }

    void UpdateFishingInfoBringIn()
    {
        // Resetting the scale to 1 lets a panel that ScaleDown shrank show at full size again.
        m_tmFishingInfo.localScale = Vector3.one;

        m_panelFishingInfo.BringIn();
        m_infoFrameCurrent.ResetLineText();      

        // The Idle handler is empty, so moving to Idle makes this bring-in run only once per
        // BringIn.
        SetFishingInfoState(FISHING_INFO_STATE.Idle);
    }

    void StopEffectSound(INGAME_EFFECT_SOUND eSound)
    {
        // Sound Stop
        if (UnityScene.IsInGame)
            Singleton<InGameProc>.Instance.StopEffectSound(eSound);
        else if (UnityScene.IsInGameSkill)
            Singleton<InGameSkillProc>.Instance.StopEffectSound(eSound);
    }

    void UpdateFishingInfoDismiss()
    {
        StopEffectSound(INGAME_EFFECT_SOUND.BigNumber);

        m_panelFishingInfo.Dismiss();
    }

    void UpdateFishingInfoScaleDown()
    {
        Vector3 vTmpScale = m_tmFishingInfo.localScale;

        // The panel shrinks 2.5 units per second, so from scale 1 it takes 0.4 s, or about 0.042
        // per frame at 60 fps.
        vTmpScale.x -= Time.deltaTime * 2.5f;

        // Once x drops below zero it is clamped to 0 and the state goes to Dismiss. That hides the
        // panel before the zero scale is written, and Update then stops.
        if (vTmpScale.x < 0f)
        {
            vTmpScale.x = 0f;

            SetFishingInfoState(FISHING_INFO_STATE.Dismiss);
        }

        // y follows x so the panel shrinks evenly; z keeps its value.
        vTmpScale.y = vTmpScale.x;
        
        m_tmFishingInfo.localScale = vTmpScale;
    }
    // ---------------------------------------------------------------
    public void SetLineDistEffect(LINE_DIST_EFFECT eEffect)
    {
        m_infoFrameCurrent.SetLineDistEffect(eEffect);    
    }

    public void DisplayMissAttack()
    {
        m_infoFrameCurrent.ShowMissText();
    }

    public void DisplayCriticalDamage(float f_damage)
    {
        m_infoFrameCurrent.DisplayCriticalDamage(f_damage);
    }
}
