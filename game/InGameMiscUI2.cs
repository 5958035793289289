/*
 * Runs two short UI effects, over-tension and power-zone, each as a small state machine. Each
 * machine has an enum state whose integer value indexes a two-entry handler array. Update calls
 * the handler for each state that is not negative. Setting a state to the start entry shows the
 * panel, plays a sound and advances to the post state. The post state counts frame time and
 * returns the machine to InvalidState after 0.3 s. Init must run before either machine does. The
 * class also sets the position vector of the power-zone panel's BringInForward transition.
 */
using UnityEngine;

public class InGameMiscUI2 : MonoBehaviour
{
    /// <summary>
    /// Both machines share this timer, and each one resets it and adds deltaTime to it.
    /// </summary>
    private float m_fAccumTime;

    private UIPanel m_panelOverTension;
    private UIPanel m_panelPowerZone;

    private OVERTENSION_ANI_STATE m_eOverTensionAniState;
    private OverTensionAniFunc[] m_delOverTensionAniFunc;
    
    private POWERZONE_ANI_STATE m_ePowerZoneAniState;
    private PowerZoneAniFunc[] m_delPowerZoneAniFunc;

    // ------------------------------------------
    // Lifecycle
    // ------------------------------------------
    void Start()
    {
        m_eOverTensionAniState = OVERTENSION_ANI_STATE.InvalidState;
        // Index 0 starts the effect and index 1 times it out, so the enum's values must match this
        // order.
        m_delOverTensionAniFunc = new OverTensionAniFunc[2];
        m_delOverTensionAniFunc[0] = UpdateOverTension;
        m_delOverTensionAniFunc[1] = UpdatePostOverTension;

        m_ePowerZoneAniState = POWERZONE_ANI_STATE.InvalidState;
        m_delPowerZoneAniFunc = new PowerZoneAniFunc[2];
        m_delPowerZoneAniFunc[0] = UpdatePowerZone;
        m_delPowerZoneAniFunc[1] = UpdatePostPowerZone;
    }

    void Update()
    {
        // A negative state, such as InvalidState when it casts below zero, runs nothing; any other
        // value indexes the handler array, so only 0 and 1 are valid.
        if ((int)m_eOverTensionAniState > -1)
            m_delOverTensionAniFunc[(int)m_eOverTensionAniState]();
         
        if ((int)m_ePowerZoneAniState > -1)
            m_delPowerZoneAniFunc[(int)m_ePowerZoneAniState]();
    }

    // -----------------------------------
    // Init
    // -----------------------------------
    public void Init()
    {
        Transform a_tmChild;

        // Start does not call Init, so Init must run before any state is set or any position is
        // written. Each panel it finds starts hidden.
        if (UnityUtil.GetChild(this.transform, "OverTensionPanel", out a_tmChild))
        {
            m_panelOverTension = a_tmChild.GetComponent<UIPanel>();
            m_panelOverTension.Dismiss();   
        }

        if (UnityUtil.GetChild(this.transform, "PowerZoneEffectPanel", out a_tmChild))
        {
            m_panelPowerZone = a_tmChild.GetComponent<UIPanel>();
            m_panelPowerZone.Dismiss();
        }
    }

    // -----------------------------------
    // UpdateEffectPos
    // -----------------------------------
    public void ActivePowerZoneEffectInTutorial()
    {
        UIPanelManager.SHOW_MODE eShowMode = UIPanelManager.SHOW_MODE.BringInForward;
        // Keeps the transition's x and y and sets only z to -8.
        Vector3 vPos = m_panelPowerZone.GetTransition(eShowMode).animParams[0].vec;

        vPos.z = -8f;

        SetEffectPos(vPos);
    }

    public void ResetPowerZoneEffectInTutorial()
    {
    }

    public void SetEffectPos()
    {
        if (m_panelPowerZone == null)
            return;

        UIPanelManager.SHOW_MODE eShowMode = UIPanelManager.SHOW_MODE.BringInForward;

        Vector3 vPos = m_panelPowerZone.GetTransition(eShowMode).animParams[0].vec;
        // Maps the power-zone ratio to x: a ratio of 0 gives -24, 0.5 gives 15 and 1 gives 54.
        vPos.x = 78f * InGameData.fPowerZoneRatio - 24f;

        // While the in-game tutorial has not ended, x moves a further 6.479206 to the left.
        if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
            vPos.x -= 6.479206f;

        SetEffectPos(vPos);
    }

    public void SetEffectPos(Vector3 vPos)
    {
        UIPanelManager.SHOW_MODE eShowMode = UIPanelManager.SHOW_MODE.BringInForward;

        // Needs m_panelPowerZone from Init. Writes the vector into the first animation parameter
        // of the BringInForward transition.
        m_panelPowerZone.GetTransition(eShowMode).animParams[0].vec = vPos;
    }

    // -----------------------------------
    // Set INGAME_ANIME_STATE
    // -----------------------------------
    public void SetOverTensionAniState(OVERTENSION_ANI_STATE eState)
    {
        if (m_eOverTensionAniState != eState)
            m_eOverTensionAniState = eState;
    }

    public void SetPowerZoneAniState(POWERZONE_ANI_STATE eState)
    {
        if (m_ePowerZoneAniState != eState)
            m_ePowerZoneAniState = eState;
    }

    private void PlayEffectSound(INGAME_EFFECT_SOUND eSound)
    {
        // Play EffectSound
        if (UnityScene.IsInGame)
            Singleton<InGameProc>.Instance.PlayEffectSound(eSound);
        else if (UnityScene.IsInGameSkill)
            Singleton<InGameSkillProc>.Instance.PlayEffectSound(eSound);
    }

    // -----------------------------------
    // Update AniState
    // -----------------------------------
    private void UpdateOverTension()
    {
        // Runs for a single frame: it resets the timer, shows the panel and plays the gauge sound,
        // then hands over to the post state.
        m_fAccumTime = 0f;
        m_panelOverTension.BringIn();

        PlayEffectSound(INGAME_EFFECT_SOUND.OverTensionGage);

        SetOverTensionAniState(OVERTENSION_ANI_STATE.PostOverTension);
    }

    private void UpdatePostOverTension()
    {
        m_fAccumTime += Time.deltaTime;

        // Once more than 0.3 s of frame time has built up, the panel is hidden and the machine
        // goes idle.
        if (m_fAccumTime > 0.3f)
        {
            m_fAccumTime = 0f;
            m_panelOverTension.Dismiss();

            SetOverTensionAniState(OVERTENSION_ANI_STATE.InvalidState);
        }
    }

    private void UpdatePowerZone()
    {
        m_fAccumTime = 0f;
        m_panelPowerZone.BringIn();

        PlayEffectSound(INGAME_EFFECT_SOUND.OverTensionGage);

        SetPowerZoneAniState(POWERZONE_ANI_STATE.PostPowerZone);
    }

    private void UpdatePostPowerZone()
    {
        m_fAccumTime += Time.deltaTime;

        if (m_fAccumTime > 0.3f)
        {
            m_fAccumTime = 0f;

            // Returns to InvalidState once 0.3 s have built up.
            SetPowerZoneAniState(POWERZONE_ANI_STATE.InvalidState);
        }
    }

    // -----------------------------------
    public void Show(MISC_PANEL_CTRL eCtrl, bool bShow)
    {
        switch (eCtrl)
        {
            case MISC_PANEL_CTRL.OverTension:
            break;
        }
    }
}
