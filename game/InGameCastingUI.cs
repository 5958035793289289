/*
 * Runs the casting gauge: a bar swings between +43° and −43°, and a cast judges where it stopped
 * against a gauge zone and a perfect zone, sets the success state, computes the driving distance
 * and hands the rod its next state. Init must run first, since it finds the CastingUI object,
 * builds the bar speed table and creates the HP count animations. Ready lays out the background,
 * bar and gauge and schedules Show; Update sweeps the bar only while the state is Show; Casting
 * moves to Casting and Dismiss later sets Hide, which lets Ready run again. Pause and Resume keep
 * the state to restore in m_eResumeState. Three chained TimeAnimations also play a COUNT banner:
 * the frame opens, the text shakes, and then effect lines sweep and close the frame.
 */
using System;
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public partial class InGameCastingUI : MonoBehaviour
{
    // cache!!
    private Transform m_tmCastingGaugeUI;
    /// <summary>
    /// Rotated every Show frame by CastingBarAnimation; in the default mode it is set by slerping
    /// between m_qtnCastingBarFrom and m_qtnCastingBarTo.
    /// </summary>
    public Transform m_tmCastingBarDummy;
    /// <summary>
    /// computeGaugeAngle rotates this repeatedly while it searches, and setCastingGauge then leaves
    /// it at the final gauge rotation.
    /// </summary>
    public Transform m_tmCastingGaugeDummy;
    public UIPanel m_CastingUIPanel;
    public UIPanel m_TextEffectPanel;
    public GameObject m_objGreatImg;
    public GameObject m_objPerfectImg;
    public GameObject m_objChallengeImg;
    public Transform m_tmIncreaseTitle;      // 증가 공적 치수 타이틀 이미지
    public Transform m_tmIncreaseSize;       // 공적치수 증가달성 시
    public SpriteText m_textIncreaseSize;    // 공적치수 증가달성 시
    /// <summary>
    /// Indexed by showPerfectText as 0 rod, 1 reel, 2 booster, 3 buff, so this array and its _eff
    /// twin need at least four entries.
    /// </summary>
    public PackedSprite[] m_spriteDetailIncreaseSize;
    public PackedSprite[] m_spriteDetailIncreaseSize_eff;
    public SpriteRoot m_imgIncreaseSizeArrow;
    public Transform m_tmIncreaseRare;       // 희귀치 증가달성 시
    public SpriteText m_textIncreaseRare;    // 희귀치 증가달성 시
    /// <summary>
    /// Indexed by showPerfectText as 0 rod, 1 reel, 2 booster, so this array and its _eff twin need
    /// at least three entries.
    /// </summary>
    public PackedSprite[] m_spriteDetailIncreaseRare;
    public PackedSprite[] m_spriteDetailIncreaseRare_eff;
    public SpriteRoot m_imgIncreaseRareArrow;
    public PackedSprite m_spriteCastingBar;  // Bar
    public PackedSprite m_spriteBackground;  // bg
    /// <summary>
    /// Entry m_iNormalGaugeIdx is shown and the one after it hidden, while entries 0 and 1 always
    /// supply the gauge and perfect-zone ranges and get the alpha pulse.
    /// </summary>
    public PackedSprite[] m_spriteGaugeList; // 0일반, 0레어, 1일반, 1레어
    /// <summary>
    /// PerfectEffectAnimation shows the entry after m_iNormalGaugeIdx for Perfect and entry
    /// m_iNormalGaugeIdx otherwise.
    /// </summary>
    public PackedSprite[] m_spriteEffectList;// 0일반, 0레어, 1일반, 1레어

    // 무한낚시 HP 카운트
    public GameObject m_objHPCount;
    public SpriteRoot m_imgHPBackground;
    public Transform  m_tmHPBackgroundDown;
    public Transform  m_tmHPBackgroundUp;
    public SpriteRoot m_imgHPEffectDown;
    public SpriteRoot m_imgHPEffectUp;
    public Transform m_tmHPEffectDown;
    public Transform m_tmHPEffectUp;
    public SpriteText m_textHPShadow;
    public SpriteText m_textHPCount;
    public SpriteText m_textHPCountFx;
    /// <summary>
    /// These stay Empty until Init replaces them with real animations, each with its own duration
    /// and delegate.
    /// </summary>
    private TimeAnimation m_aniHPCountFrameOpen = TimeAnimation.Empty;
    private TimeAnimation m_aniHPCountText = TimeAnimation.Empty;
    private TimeAnimation m_aniHPCountFx = TimeAnimation.Empty;

    // data!!    
    private Quaternion m_qtnCastingBarFrom;    // 캐스팅 바 처음 회전 쿼터리언
    private Quaternion m_qtnCastingBarTo;      // 캐스팅 바 끝 회전 쿼터리언
    /// <summary>
    /// Set by computeGaugeAngle; it stays identity when no search step passes its test.
    /// </summary>
    private Quaternion m_qtnAvailableGauge;

    /// <summary>
    /// Pulses between about 0.5 and 1 through GaugeAlphaAnimation.
    /// </summary>
    private float m_fGaugeAlpha = 1f;
    /// <summary>
    /// Progress of the current sweep in 0..1, used as the slerp factor and reset to 0 once it
    /// passes 1.
    /// </summary>
    private float m_fElapsedTime;
    /// <summary>
    /// Sweeps per second, from 0.4 to 0.6 as picked by computeBarSpeed.
    /// </summary>
    private float m_fBarSpeed = 1f;
    private float m_fCurrDrivingDistRatio;

    /// <summary>
    /// Read once per cast by castingAfter to choose the rod state, then cleared there.
    /// </summary>
    private bool m_bSensor;
    private int m_iNormalGaugeIdx;
    /// <summary>
    /// Built in Init as {2, 2.25, 2.5, 2.75, 3}.
    /// </summary>
    private float[] m_fBarSpeedTable;

    /// <summary>
    /// Flips after each completed sweep; true means the bar currently travels from −43° back to
    /// +43°, which computeDrivingDist undoes.
    /// </summary>
    private bool m_bBarReversDir;
    /// <summary>
    /// Direction of the gauge alpha pulse; it starts false, so the alpha first fades down from 1.
    /// </summary>
    private bool m_bFadeInMode;

    /// <summary>
    /// Holds the zero vector until ActiveCastingGageInTutorial stores a real position.
    /// </summary>
    private Vector3 m_vOrgCastingGagePos;   // 입수전에 캐스팅 게이지 제자리로 돌려놔야해서.. 
    
    // setting!!
    private Vector2 m_vOrigin;           	// 캐스팅 바 가동점
    /// <summary>
    /// The min/max pairs below come out of computeRangeVector and serve as direction vectors for
    /// the cross-product tests.
    /// </summary>
    private Vector2 m_vBackgroundMin;    	// 백그라운드 이미지 rangeVector min
    private Vector2 m_vBackgroundMax;    	// 백그라운드 이미지 rangeVector max
    private Vector2 m_vCastingGaugeMin;  	// 캐스팅 게이지 rangeVector min
    private Vector2 m_vCastingGaugeMax;  	// 캐스팅 게이지 rangeVector max
    private Vector2 m_vPerfectZoneMin;   	// 퍼펙트존 이미지 rangeVector min
    private Vector2 m_vPerfectZoneMax;   	// 퍼펙트존 이미지 rangeVector max

    /// <summary>
    /// Guarded setters make repeated sets of the same state no-ops.
    /// </summary>
    private CASTING_STATE m_eCastingState;  // dismiss Active도 CASTING_STATE.Hide에서 false
    private CASTING_RESUME_STATE m_eResumeState;    // 일시정지했을때 상태
    private SUCCESS_STATE m_eSuccessState;  // 이번 캐스팅이 일반, 희귀, 실패인지

    private InGameProc m_InGameProc;

    public SUCCESS_STATE eSuccessState
    {
        get {return m_eSuccessState;}
    }

    //temp
    public Vector2 Temp
    {
        get {return m_vBackgroundMax;}
    }

    // >> HP Count Animation
    private void DelegateAniHPCountFrameOpen(float v, TimeAnimation.Ani ani)
    {
        // BeginShow resets to the collapsed look: doubled width, a 2-unit background, and the caps
        // at ±0.5.
        if(ani == TimeAnimation.Ani.BeginShow)
        {
            m_imgHPBackground.gameObject.layer = UnityLayer.Show_NoInput;
            m_tmHPBackgroundUp.gameObject.layer = UnityLayer.Show_NoInput;
            m_tmHPBackgroundDown.gameObject.layer = UnityLayer.Show_NoInput;
            m_objHPCount.transform.localScale = new Vector3(2f, 1f, 1f);
            m_imgHPBackground.SetSize(m_imgHPBackground.width, 2f);
            Vector3 vPos = m_tmHPBackgroundDown.localPosition;
            vPos.y = -0.5f;
            m_tmHPBackgroundDown.localPosition = vPos;
            vPos.y = 0.5f;
            m_tmHPBackgroundUp.localPosition = vPos;
            return;
        }

        if(ani == TimeAnimation.Ani.Moving)
        {
            // The first half narrows the x scale from 2 to 1; for example, v 0.25 gives fStep 0.5
            // and scale 1.5.
            float fStep = v * 2f;
            if(v <= 0.5f)
            {
                m_objHPCount.transform.localScale = new Vector3(2f - fStep, 1f, 1f);
            }
            else
            {
                m_objHPCount.transform.localScale = Vector3.one;
                // The second half grows the height from 0 to 13, with the caps at ±(h/2 + 0.5);
                // for example, v 0.75 gives fStep 0.5, height 6.5 and caps at ±3.75.
                fStep -= 1f;
                float fMaxHeight = 13f;
                float fHeight = fMaxHeight * fStep;
                float fOffset = fHeight / 2f + 0.5f;
                m_imgHPBackground.SetSize(m_imgHPBackground.width, fHeight);
                Vector3 vPos = m_tmHPBackgroundDown.localPosition;
                vPos.y = -fOffset;
                m_tmHPBackgroundDown.localPosition = vPos;
                vPos.y = fOffset;
                m_tmHPBackgroundUp.localPosition = vPos;
            }
        }
        else if(ani == TimeAnimation.Ani.EndShow)
        {
            // The final layout is 15 high with the caps at ±7, the same cap offset that the Moving
            // branch reaches at v = 1.
            m_imgHPBackground.SetSize(m_imgHPBackground.width, 15f);
            Vector3 vPos = m_tmHPBackgroundDown.localPosition;
            vPos.y = -7f;
            m_tmHPBackgroundDown.localPosition = vPos;
            vPos.y = 7f;
            m_tmHPBackgroundUp.localPosition = vPos;
            m_objHPCount.transform.localScale = Vector3.one;
            // The text stage starts only after the frame is fully open.
            m_aniHPCountText.Show(true);
        }
        else if(ani == TimeAnimation.Ani.EndHide)
        {
            m_objHPCount.transform.localScale = new Vector3(2f, 1f, 1f);
            m_imgHPBackground.SetSize(m_imgHPBackground.width, 2f);
            Vector3 vPos = m_tmHPBackgroundDown.localPosition;
            vPos.y = -0.5f;
            m_tmHPBackgroundDown.localPosition = vPos;
            vPos.y = 0.5f;
            m_tmHPBackgroundUp.localPosition = vPos;
            m_imgHPBackground.gameObject.layer = UnityLayer.Hide;
            m_tmHPBackgroundUp.gameObject.layer = UnityLayer.Hide;
            m_tmHPBackgroundDown.gameObject.layer = UnityLayer.Hide;
        }
    }

    private void DelegateAniHPCountText(float v, TimeAnimation.Ani ani)
    {
        // Makes all three text layers visible and centers the effect copy before the shake.
        if(ani == TimeAnimation.Ani.BeginShow)
        {
            m_textHPCount.gameObject.layer = UnityLayer.Show_NoInput;
            m_textHPShadow.gameObject.layer = UnityLayer.Show_NoInput;
            m_textHPCountFx.gameObject.layer = UnityLayer.Show_NoInput;
            Vector3 vPos = m_textHPCountFx.transform.localPosition;
            vPos.x = 0f;
            m_textHPCountFx.transform.localPosition = vPos;
        }
        else if(ani == TimeAnimation.Ani.Moving)
        {
            // 텍스트 흔들기
            Vector3 vPos = m_textHPCountFx.transform.localPosition;
            // Shakes only the effect copy: x is −2 for v in [0.25, 0.5], +2 for v in (0.5, 0.75],
            // and 0 otherwise, so it starts and ends centered.
            if(v >= 0.25f && v <= 0.5f)
                vPos.x = -2f;
            else if(v > 0.5f && v <= 0.75f)
                vPos.x = 2f;
            else
                vPos.x = 0f;
            m_textHPCountFx.transform.localPosition = vPos;
        }
        else if(ani == TimeAnimation.Ani.EndShow)
        {
            Vector3 vPos = m_textHPCountFx.transform.localPosition;
            vPos.x = 0f;
            m_textHPCountFx.transform.localPosition = vPos;
            // The effect-line stage is chained from here.
            m_aniHPCountFx.Show(true);
        }
        else if(ani == TimeAnimation.Ani.EndHide)
        {
            m_textHPCount.gameObject.layer = UnityLayer.Hide;
            m_textHPShadow.gameObject.layer = UnityLayer.Hide;
            m_textHPCountFx.gameObject.layer = UnityLayer.Hide;
        }
    }

    private void DelegateAniHPCountFx(float v, TimeAnimation.Ani ani)
    {
        if(ani == TimeAnimation.Ani.BeginShow)
        {
            m_tmHPEffectDown.gameObject.layer = UnityLayer.Show_NoInput;
            m_tmHPEffectUp.gameObject.layer = UnityLayer.Show_NoInput;
        }
        else if(ani == TimeAnimation.Ani.Moving)
        {
            Vector3 vPos;
            float fMoveDist = 60f;
            float fAlphaRange = 0.9f;
            // fRatio runs from −1 to 1 across the animation, so its square goes 1 → 0 → 1.
            float fRatio = (v - 0.5f) * 2f;
            float fRatioSq = fRatio * fRatio;
            Color color = m_imgHPEffectDown.color;
            // The first half brings both lines in from ±60 to the center while alpha rises from
            // 0.1 to 1; for example, v 0.25 gives fRatio −0.5, x ±15 and alpha 0.55.
            if(v <= 0.5f)
            {
                vPos = m_tmHPEffectDown.localPosition;
                vPos.x = -fRatioSq * fMoveDist;
                m_tmHPEffectDown.localPosition = vPos;
                vPos = m_tmHPEffectUp.localPosition;
                vPos.x = fRatioSq * fMoveDist;
                m_tmHPEffectUp.localPosition = vPos;
                color.a = 1f + fAlphaRange * fRatio;
            }
            else
            {
                // The second half pushes the lines back out, each crossing to the opposite side it
                // came from, while alpha falls from 1 to 0.1.
                vPos = m_tmHPEffectDown.localPosition;
                vPos.x = fRatioSq * fMoveDist;
                m_tmHPEffectDown.localPosition = vPos;
                vPos = m_tmHPEffectUp.localPosition;
                vPos.x = -fRatioSq * fMoveDist;
                m_tmHPEffectUp.localPosition = vPos;
                color.a = 1f - fAlphaRange * fRatio;
            }
            m_imgHPEffectDown.SetColor(color);
            m_imgHPEffectUp.SetColor(color);
        }
        else if(ani == TimeAnimation.Ani.EndShow)
        {
            m_tmHPEffectDown.gameObject.layer = UnityLayer.Hide;
            m_tmHPEffectUp.gameObject.layer = UnityLayer.Hide;
            // Ends the chain: the text is hidden at once and the frame animation gets Show(false);
            // the frame delegate's EndHide branch restores the collapsed layout and hides it.
            m_aniHPCountText.HideJust();
            m_aniHPCountFrameOpen.Show(false);
        }
        else if(ani == TimeAnimation.Ani.EndHide)
        {
            m_tmHPEffectDown.gameObject.layer = UnityLayer.Hide;
            m_tmHPEffectUp.gameObject.layer = UnityLayer.Hide;
        }
    }
    // << HP Count Animation

    private void SetResumeState(CASTING_RESUME_STATE eState)
    {
        // Skips the write when the state is unchanged.
        if(m_eResumeState == eState)
            return;

        m_eResumeState = eState;
    }

    private CASTING_RESUME_STATE GetResumeState()
    {
        return m_eResumeState;
    }

    private void SetCastingUIState(CASTING_STATE eState)
    {
        if(m_eCastingState == eState)
            return;

        m_eCastingState = eState;
    }

    public CASTING_STATE GetCastingUIState()
    {
        return m_eCastingState;
    }

    public void SetSuccessStateRetry()
    {
        m_eSuccessState = SUCCESS_STATE.Retry;
    }

    // >> Flow
    public void Init()
    {
        // Cached for the tutorial dialog in showAfter; other members fetch the singleton
        // themselves.
        m_InGameProc = Singleton<InGameProc>.Instance;
        SetCastingUIState(CASTING_STATE.Invalid);
        m_vOrigin = CastingDefData.vCastingBtnPos;
        
        GameObject goUI = GameObject.FindWithTag("CastingUI");
        
        // Hides the whole casting UI tree until Ready and Show reveal it.
        UnityUtil.SetLayerRecursively(goUI, UnityLayer.Hide);
        m_tmCastingGaugeUI = goUI.transform;

        SetCastingUIState(CASTING_STATE.Init);

        // The speed table goes from 2 in steps of 0.25 up to 3, which computeBarSpeed later scales
        // down.
        m_fBarSpeedTable = new float[5];
        float fGap = 0.25f;
        m_fBarSpeedTable[0] = 2f;
        for (int i=1; i<5; i++)
        {
            m_fBarSpeedTable[i] = m_fBarSpeedTable[i-1] + fGap;
        }

        UnityUtil.SetHalfImageToBar(m_spriteBackground);

        m_imgIncreaseSizeArrow.Color = new Color(0.317f, 0.996f, 0.964f);
        m_imgIncreaseRareArrow.Color = new Color(0.317f, 0.996f, 0.964f);

        // The durations are 0.2 s, 0.3 s and 0.5 s; each delegate starts the next stage from its
        // EndShow.
        m_aniHPCountFrameOpen = new TimeAnimation(0.2f, DelegateAniHPCountFrameOpen); 
        m_aniHPCountText = new TimeAnimation(0.3f, DelegateAniHPCountText); 
        m_aniHPCountFx = new TimeAnimation(0.5f, DelegateAniHPCountFx); 
    }

    // 튜토리얼 때문에 임시로 캐스팅을 빼놓는 일이 생기고.. 그 때문에 한칸 미뤄진 UI도 원위치 시켜주는 루틴.
    public void ActiveCastingGageInTutorial()
    {
        // Saves the current position so that ResetCastingGagePos can restore it; calling the reset
        // first would move the gauge to the zero vector.
        m_vOrgCastingGagePos = m_tmCastingGaugeUI.localPosition;

        Vector3 tempPos = m_vOrgCastingGagePos;
        tempPos.z = -7f;
        m_tmCastingGaugeUI.localPosition = tempPos;
    }
    public void ResetCastingGagePos()
    {
        m_tmCastingGaugeUI.localPosition = m_vOrgCastingGagePos;
    }

    private void SetPerfectState(bool isPerfect)
    {
        // Writes the shared success flag, and only a true value starts the effect, which itself
        // checks this flag.
        CastingGageData.bSuccess = isPerfect;
        if(isPerfect)
            PerfectEffectAnimation();
    }
    
    public void Update()
    {
        // The bar sweeps and the alpha pulses only in Show, so the bar freezes where it stood once
        // Casting begins.
        switch(GetCastingUIState())
        {
            case CASTING_STATE.Show:
                GaugeAlphaAnimation();
                CastingBarAnimation();
                break;

            case CASTING_STATE.Casting:
                break;
        }
        // The HP count animations advance every frame whatever the casting state.
        m_aniHPCountFrameOpen.Update();
        m_aniHPCountText.Update();
        m_aniHPCountFx.Update();
    }

    public void Ready()
    {
        // Acts only from Init or Hide, so calling it again while the gauge is ready, showing or
        // casting does nothing.
        switch(GetCastingUIState())
        {
            case CASTING_STATE.Init:
            case CASTING_STATE.Hide:
                m_eSuccessState = SUCCESS_STATE.Normal;
                SetPerfectState(false);
                m_bBarReversDir = false;               
                m_fElapsedTime = 0f;
                // The background range must be computed before setCastingGauge, because
                // computeGaugeAngle compares against m_vBackgroundMin.
                setBackground();
                setCastingBar();
                setCastingGauge();
                SetCastingUIState(CASTING_STATE.Ready);
                m_spriteEffectList[0].Hide(true);
                m_spriteEffectList[1].Hide(true);
				// State becomes Show only when the showAfter coroutine resumes.
				Show(0);
                break;
        }
    }

    public void ShowHPCountEffect(int count)
    {
        // For example, 3 gives "COUNT 3", written to the main, shadow and effect texts.
        string sCount = string.Format("COUNT {0}", count);

        UnityUtil.SetLayerRecursively(m_objHPCount, UnityLayer.Show_NoInput); 
        // All three stages are cut first, so a new call restarts the banner from the frame-open
        // stage.
        m_aniHPCountFrameOpen.HideJust();
        m_aniHPCountText.HideJust();
        m_aniHPCountFx.HideJust();
        m_aniHPCountFrameOpen.Show(true); 
        m_textHPCount.Text = sCount;
        m_textHPShadow.Text = sCount;
        m_textHPCountFx.Text = sCount;
    }

    public void SetSensorMode(bool bSensor)
    {
        m_bSensor = bSensor;
    }

    // >> Logic : Common
    public void Casting()
    {
        // Ignored unless the bar is swinging; the state is logged instead.
        if(GetCastingUIState() != CASTING_STATE.Show)
        {
            if(D.L) Debug.Log(GetCastingUIState());
            return;
        }

        float fDelay = 1f;
        // Uses the bar position at this instant, before the state changes and Update stops moving
        // it.
        computeDrivingDist();

        if(CheckBarCollision())
        {
            // A hit keeps the UI up for 1.5 s instead of 1 s, giving the perfect text time to
            // show.
            fDelay = 1.5f;
            SetPerfectState(true);
        }

        SetCastingUIState(CASTING_STATE.Casting);
        StartCoroutine(castingAfter(fDelay, m_bSensor));
    }

    public void DirectCasting()
    {
        // Turns off all detail icons and their effects.
        foreach(PackedSprite sprite in m_spriteDetailIncreaseSize)
        {
            sprite.gameObject.SetActive(false);
        }
        foreach(PackedSprite sprite in m_spriteDetailIncreaseSize_eff)
        {
            sprite.gameObject.SetActive(false);
        }
        foreach(PackedSprite sprite in m_spriteDetailIncreaseRare)
        {
            sprite.gameObject.SetActive(false);
        }
        foreach(PackedSprite sprite in m_spriteDetailIncreaseRare_eff)
        {
            sprite.gameObject.SetActive(false);
        }

        // Sends the "start" fighting action with the friend hub and the equipped rod, reel and
        // line; the code after this call does not use the response.
        FishingReqBattleFighting req = new FishingReqBattleFighting();
        req.m_strAction = "start";
        req.m_nFriendHubUID = BattleInfo.Instance.GetFriendHubUID();
        req.m_nRodUID = UserInfo.Data.m_equipment.m_nRodUID;
        req.m_nReelUID = UserInfo.Data.m_equipment.m_nReelUID;
        req.m_nLineUID = UserInfo.Data.m_equipment.m_nLineUID;

        PhpManager.Instance.SendRequest(req, (res) =>
        {
            if (res.IsReturnFail)
            {
                // On failure an error popup appears and its callback returns to the main scene.
                PopupCamera.ShowProtocolErrorMsg(res, null, () => UnityScene.GoMain());
                return;
            }
        });

        // No bar test is made here, so m_eSuccessState keeps its earlier value; showPerfectText
        // shows the Perfect image for anything but Great.
        computeDrivingDist();

        float fDelay = 3f;

        StartCoroutine(showPerfectText());
        StartCoroutine(castingAfter(fDelay, m_bSensor));
    }

    private IEnumerator castingAfter(float fDelay, bool bSensor)
    {
        // Waits one frame before acting.
        yield return new WaitForSeconds(0f);
        // The rod winds up in normal mode and casts directly in sensor mode.
        if(!bSensor)
            Singleton<InGameProc>.Instance.m_RodObject.SetRodState(ROD_STATE.WindUp);
        else
            Singleton<InGameProc>.Instance.m_RodObject.SetRodState(ROD_STATE.Casting);
        
		// Each cast raises the in-game guide count by one and saves the options.
		OptionInfo.ChangeIngameGuideCnt(OptionInfo.i_IngameGuide + 1);
		OptionInfo.SaveOptionData();
        // bSensor was captured when the coroutine started, so clearing the field affects only
        // later casts.
        SetSensorMode(false); //1회용으로 사용하므로 v1.4에선 리셋합니다.
        Dismiss(fDelay);
    }

    public void Show(int delayTime)
    {
        // The delay is whole seconds; Ready passes 0.
        StartCoroutine(showAfter(delayTime));
    }

    private IEnumerator showAfter(int delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        
        // The panel layer is made visible before BringIn plays.
        UnityUtil.SetLayerRecursively(m_CastingUIPanel.gameObject, UnityLayer.Show_NoInput);
        m_CastingUIPanel.BringIn();

        SetCastingUIState(CASTING_STATE.Show);
        // During the casting tutorial the NPC dialog opens without its hide delegate, so the
        // player cannot close it.
        if(UserInfo.eCurrInGameCastingTut == UserInfo.InGameCastingTutorial.Casting)
        {
            m_InGameProc.m_npcDialog.ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);
            m_InGameProc.m_npcDialog.m_delHide = null; // 공주님이 캐스팅버튼 가리키기때문에 닫기기능 제거
        }
    }

    public void Dismiss(float delayTime)
    {
        // The state becomes Hide only after the delay, so Ready stays blocked until then.
        StartCoroutine(dismissAfter(delayTime));
    }

    private IEnumerator dismissAfter(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        m_TextEffectPanel.Dismiss();
        m_CastingUIPanel.Dismiss();

        SetCastingUIState(CASTING_STATE.Hide);
    }

    private void hideAllUI()
    {
        // Hides every gauge and effect sprite, not just the two in use.
        for(int i=0;i<m_spriteGaugeList.Length;i++)
            m_spriteGaugeList[i].Hide(true);
            
        for(int i=0;i<m_spriteEffectList.Length;i++)
            m_spriteEffectList[i].Hide(true);
    }
 
    public void Pause()
    {
        // Show and Casting both dismiss at once and remember what to restore; any other state
        // stores Invalid, so Resume does nothing.
        switch(GetCastingUIState())
        {
            case CASTING_STATE.Show:
                Dismiss(0f);
                SetResumeState(CASTING_RESUME_STATE.ResumeShow);
                break;

            case CASTING_STATE.Casting:
                Dismiss(0f);
                SetResumeState(CASTING_RESUME_STATE.ResumeCasting);
                break;

            default:
                SetResumeState(CASTING_RESUME_STATE.Invalid);
                break;
        }
    }

    public void Resume()
    {
        switch(GetResumeState())
        {
            // Resuming from Show re-runs the show coroutine without rebuilding the gauge.
            case CASTING_RESUME_STATE.ResumeShow:
                Show(0);
                break;

            case CASTING_RESUME_STATE.ResumeCasting:
                Casting();
                break;
        }
        // Always cleared, so only the first Resume after a Pause acts.
        SetResumeState(CASTING_RESUME_STATE.Invalid);
    }
    // << Flow

    private void PerfectEffectAnimation()
    {
        // Acts only when SetPerfectState has just stored true.
        if(CastingGageData.bSuccess)
        {
            StartCoroutine(showPerfectText());
            
            if(m_eSuccessState == SUCCESS_STATE.Perfect)
            {
                // A Perfect hit replaces the base gauge with the next effect sprite; a Great hit
                // lights the base effect.
                m_spriteEffectList[m_iNormalGaugeIdx+1].Hide(false);
                m_spriteGaugeList[m_iNormalGaugeIdx].Hide(true);
            }
            else
                m_spriteEffectList[m_iNormalGaugeIdx].Hide(false);
        }
    }

    private void RefreshIncreaseUI()
    {
        // Refreshes the equipment ability snapshot that the rest of this method and
        // showPerfectText read.
        EquipInfo.ResetAbility();
        EquipAbilityInfo equip = EquipInfo.currentAbility;

        Vector3 vPos;
        float fVal;

        float fBoostRod = 0f;

        fVal = 0f;
        // Great adds 0.1 and Perfect adds 0.15; on a Normal result the two shared flags keep their
        // previous values.
        if(m_eSuccessState == SUCCESS_STATE.Great)
        {
            CastingGageData.bIncreaseGreat = true;
            CastingGageData.bIncreasePerfect = false;
            fVal += 0.1f;
        }
        else if(m_eSuccessState == SUCCESS_STATE.Perfect)
        {
            CastingGageData.bIncreaseGreat = true;
            CastingGageData.bIncreasePerfect = true;
            fVal += 0.15f;
        }

        fVal += GameData.GetBigValue_MyRod();
        fVal += GameData.GetBigValue_MyReel();
        fVal += GameData.GetBigValue_RentalPearl();

        // Booster and buff bonuses make up a second, separately shown term.
        fBoostRod += equip.BoosterBig;
        fBoostRod += equip.BuffBig;

        // There are three text forms (base only, base plus boost, boost only); when both terms are
        // zero the text is left unchanged.
        if(fBoostRod <= 0f && fVal > 0f)
        {
            float fValMake = GameData.GetMakeValue(fVal);

            m_textIncreaseSize.LocalizedText = string.Format("{0}: {1:0.##}%", Localization.Get("#S7_OptionNameOnly_B_"), fValMake);
        }
        else if(fBoostRod > 0f && fVal > 0f)
        {
            float fValMake = GameData.GetMakeValue(fVal);
            float fBoostRodMake = GameData.GetMakeValue(fBoostRod);

            m_textIncreaseSize.LocalizedText = string.Format("{0}: {1:0.##}% + {2:0.##}%", Localization.Get("#S7_OptionNameOnly_B_"), fValMake, fBoostRodMake);
        }
        else if(fBoostRod > 0f && fVal == 0f)
        {
            float fBoostRodMake = GameData.GetMakeValue(fBoostRod);
            m_textIncreaseSize.LocalizedText = string.Format("{0}: {1:0.##}%", Localization.Get("#S7_OptionNameOnly_B_"), fBoostRodMake);
        }

        vPos = m_imgIncreaseSizeArrow.transform.localPosition;
        // Keeps the arrow just right of the centered text: half its width plus 4.
        vPos.x = m_textIncreaseSize.Size.x / 2 + 4f;
        m_imgIncreaseSizeArrow.transform.localPosition = vPos;


        fVal = 0f;
        // BoosterRare is divided by 10000 before it is added, so for example 500 adds 0.05.
        fVal += equip.CommonOptionRare;

        float fBoosterRare = equip.BoosterRare / 10000.0f;
        fVal += fBoosterRare;

        // The rare row appears only when the total is positive.
        if(fVal > 0f)
        {
            float fValMake = GameData.GetMakeValue(fVal);

            m_tmIncreaseRare.gameObject.SetActive(true);
            m_textIncreaseRare.LocalizedText = string.Format("{0}: {1:0.##}%", Localization.Get("#S7_OptionNameOnly_R_"), fValMake);


            vPos = m_imgIncreaseRareArrow.transform.localPosition;
            vPos.x = m_textIncreaseRare.Size.x / 2 + 4f;
            m_imgIncreaseRareArrow.transform.localPosition = vPos;
        }
        else
        {
            m_tmIncreaseRare.gameObject.SetActive(false);
        }
    }

    private IEnumerator showPerfectText()
    {
        // Battle mode waits 0.25 s and shows the challenge count, the relay count plus one,
        // instead of the stat bonuses.
        if(InGameInfo.IsBattleMode)
        {
            yield return new WaitForSeconds(0.25f);
            // "Challenge x!!"
            m_textIncreaseSize.LocalizedText = Localization.Get("#BattleCasting", BattleInfo.Instance.GetRelayCnt()+1);
            m_imgIncreaseSizeArrow.gameObject.SetActive(false);
            m_tmIncreaseRare.gameObject.SetActive(false);
        }
        else
        {
            // Outside battle mode this also refreshes EquipInfo.currentAbility, which the detail
            // loop below reads.
            RefreshIncreaseUI();
        }

        UnityUtil.SetLayerRecursively(m_TextEffectPanel.gameObject, UnityLayer.Show_NoInput);
        // The COUNT banner is hidden while the result text is shown.
        UnityUtil.SetLayerRecursively(m_objHPCount, UnityLayer.Hide);
        m_TextEffectPanel.BringIn();

        if(InGameInfo.IsBattleMode)
        {
            // Battle mode lowers the text to y −2.5 and shows only the challenge image.
            Vector3 vPos = m_textIncreaseSize.transform.localPosition;
            vPos.y = -2.5f;
            m_textIncreaseSize.transform.localPosition = vPos;

            m_objChallengeImg.SetActive(true);
            m_objPerfectImg.SetActive(false);
            m_objGreatImg.SetActive(false); 
        }
        else
        {
            // Any result other than Great, Normal included, shows the Perfect image and plays its
            // sound.
            if(m_eSuccessState == SUCCESS_STATE.Great)
            {
                m_objChallengeImg.SetActive(false);
                m_objPerfectImg.SetActive(false);
                m_objGreatImg.SetActive(true); 
                Singleton<InGameProc>.Instance.PlayEffectSound(INGAME_EFFECT_SOUND.Nice);
            }
            else
            {
                m_objChallengeImg.SetActive(false);
                m_objPerfectImg.SetActive(true);
                m_objGreatImg.SetActive(false); 
                Singleton<InGameProc>.Instance.PlayEffectSound(INGAME_EFFECT_SOUND.Perfect);
            }
            
            // Waits one frame before setting the detail icons.
            yield return null;

            EquipAbilityInfo equip = EquipInfo.currentAbility;

            // All icons are first dimmed to alpha 0.2 and their effects turned off, then only the
            // active sources are lit.
            for(int i=0;i<m_spriteDetailIncreaseSize.Length;++i)
            {
                Color color = m_spriteDetailIncreaseSize[i].Color;
                color.a = 0.2f;
                m_spriteDetailIncreaseSize[i].Color = color;
            }
            for(int i=0;i<m_spriteDetailIncreaseSize_eff.Length;++i)
            {
                m_spriteDetailIncreaseSize_eff[i].gameObject.SetActive(false);
            }
            for(int i=0;i<m_spriteDetailIncreaseRare.Length;++i)
            {
                Color color = m_spriteDetailIncreaseRare[i].Color;
                color.a = 0.2f;
                m_spriteDetailIncreaseRare[i].Color = color;
            }
            for(int i=0;i<m_spriteDetailIncreaseRare_eff.Length;++i)
            {
                m_spriteDetailIncreaseRare_eff[i].gameObject.SetActive(false);
            }
            
            // Bit 1 of each attribute lights a size icon and bit 2 lights a rare icon.
            int iRodAttr = GameData.IsBigRareAttr_MyRod();
            int iReelAttr = GameData.IsBigRareAttr_MyReel();
            if((iRodAttr & 1) != 0)
            {
                Color color = m_spriteDetailIncreaseSize[0].Color;
                color.a = 1f;
                m_spriteDetailIncreaseSize[0].Color = color;
                m_spriteDetailIncreaseSize_eff[0].gameObject.SetActive(true); 
            }
            if((iReelAttr & 1) != 0)
            {
                Color color = m_spriteDetailIncreaseSize[1].Color;
                color.a = 1f;
                m_spriteDetailIncreaseSize[1].Color = color;
                m_spriteDetailIncreaseSize_eff[1].gameObject.SetActive(true); 
            }
            if(equip.BoosterBig > 0f)
            {
                Color color = m_spriteDetailIncreaseSize[2].Color;
                color.a = 1f;
                m_spriteDetailIncreaseSize[2].Color = color;
                m_spriteDetailIncreaseSize_eff[2].gameObject.SetActive(true);
            }
            if(equip.BuffBig > 0f)
            {
                Color color = m_spriteDetailIncreaseSize[3].Color;
                color.a = 1f;
                m_spriteDetailIncreaseSize[3].Color = color;
                m_spriteDetailIncreaseSize_eff[3].gameObject.SetActive(true);
            }
            if((iRodAttr & 2) != 0)
            {
                Color color = m_spriteDetailIncreaseRare[0].Color;
                color.a = 1f;
                m_spriteDetailIncreaseRare[0].Color = color;
                m_spriteDetailIncreaseRare_eff[0].gameObject.SetActive(true); 
            }
            if((iReelAttr & 2) != 0)
            {
                Color color = m_spriteDetailIncreaseRare[1].Color;
                color.a = 1f;
                m_spriteDetailIncreaseRare[1].Color = color;
                m_spriteDetailIncreaseRare_eff[1].gameObject.SetActive(true); 
            }
            if(equip.BoosterRare > 0f)
            {
                Color color = m_spriteDetailIncreaseRare[2].Color;
                color.a = 1f;
                m_spriteDetailIncreaseRare[2].Color = color;
                m_spriteDetailIncreaseRare_eff[2].gameObject.SetActive(true);
            }
        }
    }
    
    // >> Animation
    private void GaugeAlphaAnimation()
    {
        // The alpha moves at 0.25 per second and flips direction once it leaves [0.5, 1], so it
        // may overshoot by one frame's step.
        if(m_fGaugeAlpha > 1.0f || m_fGaugeAlpha < 0.5f)
        {
            m_bFadeInMode = !m_bFadeInMode;
        }
        if(m_bFadeInMode)
        {
            m_fGaugeAlpha += Time.deltaTime * 0.25f;

        }
        else
        {
            m_fGaugeAlpha -= Time.deltaTime * 0.25f;
        }
        // Only gauge entries 0 and 1 pulse, whatever m_iNormalGaugeIdx is.
        m_spriteGaugeList[0].SetColor(new Color(1f, 1f, 1f, m_fGaugeAlpha));
        m_spriteGaugeList[1].SetColor(new Color(1f, 1f, 1f, m_fGaugeAlpha));
    }

    private void CastingBarAnimation()
    {
        // In accelerometer mode the rotation is set elsewhere, and this only clamps the
        // quaternion's z component between the From and To z components, not an angle in degrees.
        if(OptionInfo.bUseDeviceAccelation)
        {
            Quaternion vRot = new Quaternion(m_tmCastingBarDummy.rotation.x, m_tmCastingBarDummy.rotation.y,
                                            m_tmCastingBarDummy.rotation.z, m_tmCastingBarDummy.rotation.w);
            vRot.z = Mathf.Clamp(vRot.z, Mathf.Min(m_qtnCastingBarFrom.z, m_qtnCastingBarTo.z), Mathf.Max(m_qtnCastingBarFrom.z, m_qtnCastingBarTo.z));
            m_tmCastingBarDummy.rotation = vRot;
        }
        else
        {
            m_tmCastingBarDummy.rotation = Quaternion.Slerp(m_qtnCastingBarFrom, m_qtnCastingBarTo, m_fElapsedTime);
        }
        // For example, speed 0.5 makes each sweep last 2 s; the timer and the direction flag
        // advance in both modes.
        m_fElapsedTime += Time.deltaTime * m_fBarSpeed;
        if (m_fElapsedTime > 1.0f)
        {
            m_fElapsedTime = 0.0f;
            swapBarAniDirection();
            // The flag flips together with the swap so computeDrivingDist can recover the position
            // along the +43° → −43° direction.
            m_bBarReversDir = !m_bBarReversDir;
        }
    }
    // << Animation

    // >> Logic : GaugeBar Related
    private void swapBarAniDirection()
    {
        Quaternion temp = m_qtnCastingBarFrom;
        m_qtnCastingBarFrom = m_qtnCastingBarTo;
        m_qtnCastingBarTo = temp;
    }

    private bool IsPerfect()
    {
        // The bar vector runs from m_vOrigin to a point half the sprite height above the bar's
        // position.
        Vector3 tailPos = m_spriteCastingBar.transform.position;
        Vector2 vCastingBar = new Vector2(tailPos.x-m_vOrigin.x, tailPos.y + m_spriteCastingBar.height*0.5f -m_vOrigin.y);
        float fMinCross = (vCastingBar.x * m_vPerfectZoneMin.y) - (m_vPerfectZoneMin.x * vCastingBar.y);
        float fMaxCross = (vCastingBar.x * m_vPerfectZoneMax.y) - (m_vPerfectZoneMax.x * vCastingBar.y);
        // Opposite signs of the two cross products put the bar direction between the zone's edges;
        // for example, min (−1,1), max (1,1) and bar (0,1) give 1 and −1, which is a hit. A bar
        // exactly on an edge gives 0, which is a miss.
        if (fMinCross * fMaxCross < 0.0f)
        {
            return true;
        }
        return false;
    }

    private bool IsGreat()
    {
        Vector3 tailPos = m_spriteCastingBar.transform.position;
        Vector2 vCastingBar = new Vector2(tailPos.x - m_vOrigin.x, tailPos.y + m_spriteCastingBar.height * 0.5f - m_vOrigin.y);
        float fMinCross = (vCastingBar.x * m_vCastingGaugeMin.y) - (m_vCastingGaugeMin.x * vCastingBar.y);
        float fMaxCross = (vCastingBar.x * m_vCastingGaugeMax.y) - (m_vCastingGaugeMax.x * vCastingBar.y);
        if (fMinCross * fMaxCross < 0.0f)
        {
            return true;
        }
        return false;
    }

    private bool CheckBarCollision()
    {
        // Perfect is tested first, so the perfect zone wins over the wider gauge.
        if (IsPerfect())
        {
            Singleton<InGameProc>.Instance.PlayEffectSound(INGAME_EFFECT_SOUND.HitGageSuccess);
            m_eSuccessState = SUCCESS_STATE.Perfect;
            return true;
        }
        else if (IsGreat())
        {
            Singleton<InGameProc>.Instance.PlayEffectSound(INGAME_EFFECT_SOUND.HitGageSuccess);
            m_eSuccessState = SUCCESS_STATE.Great;
            return true;
        }
        // On a miss m_eSuccessState keeps the Normal value set by Ready.
        Singleton<InGameProc>.Instance.PlayEffectSound(INGAME_EFFECT_SOUND.HitGageFail);
        return false;
    }

    // >> Logic.Common
    private void computeDrivingDist()
    {
        // The ratio is measured along +43° → −43°; for example, a reversed sweep at elapsed 0.3
        // gives 0.7.
        if(m_bBarReversDir)
            m_fCurrDrivingDistRatio = 1f - m_fElapsedTime;
        else
            m_fCurrDrivingDistRatio = m_fElapsedTime;

        float fPlusDist;
        float fAricefaRatio = 1f ;

        // 어리페아는 이미 계산 되어있음.. 
        // 광역봉돌이 얘를 쓰고있기때문에 만일 다른 스케일을 필요로 할때는 따로 계산해서 
        // 쓰이게끔 변수를 만들면 됨.
        fPlusDist = EquipInfo.m_fDrivingDist * m_fCurrDrivingDistRatio;
        // The result is the standard distance plus the ratio share of EquipInfo.m_fDrivingDist;
        // for example, 10 + 20 × 0.7 = 24. fAricefaRatio is 1 here, so it leaves the value
        // unchanged.
        EquipInfo.m_fCurrDrivingDist = TackleData.fDrivingStdDist + (fPlusDist * fAricefaRatio);
    }
    // << Logic

    // >> Calc : Computing Data Related
    private void setBackground()
    {
        // 캐스팅 배경
        computeRangeVector(m_spriteBackground, out m_vBackgroundMin, out m_vBackgroundMax, RANGE_ALIGN.Center);
    }

    private void computeBarSpeed()
    {
        // The integer Range excludes 5, so the index is 0 to 4.
        int iIndex = UnityEngine.Random.Range(0, 5);
        float fBarValue = m_fBarSpeedTable[iIndex];

        // For example, index 2 gives 2.5 / 5 = 0.5 sweeps per second.
        m_fBarSpeed = fBarValue/5f; //원본은 초기값이 2이지만 그 상태가 캐스팅 속도로 사용되기에는 너무 빨라서 설정값을/5로 조정한 것.
    }

    private void setCastingBar()
    {
        computeBarSpeed();

        // 캐스팅 바 : 일반 움직임 or 자이로센서값 조정 움직임.        
        m_qtnCastingBarFrom = Quaternion.Euler(0, 0, 43); 
        m_qtnCastingBarTo = Quaternion.Euler(0, 0, -43);

        // The default mode starts the bar at +43°; the accelerometer mode leaves the rotation as
        // it is.
        if(!OptionInfo.bUseDeviceAccelation)
        {
            m_tmCastingBarDummy.rotation = Quaternion.Slerp(m_qtnCastingBarFrom, m_qtnCastingBarTo, 0f);
        }
    }

    private void computeGaugeAngle()
    {
        m_qtnAvailableGauge = Quaternion.identity;
        Quaternion frontQuart, backQuart, quaternionRotation;
        float fIdx = 0.0f;
        frontQuart = Quaternion.Euler(0, 0, 43);
        backQuart = Quaternion.Euler(0, 0, -43);
        // Steps the gauge dummy from +43° toward −43° in tenths and keeps the first rotation whose
        // gauge min vector lies on the positive cross side of the background min.
        while(fIdx <= 1.0f)
        {
            quaternionRotation = Quaternion.Slerp(frontQuart, backQuart, fIdx);
            m_tmCastingGaugeDummy.rotation = quaternionRotation;

            Vector2 vMin, vMax;
            computeRangeVector(m_spriteGaugeList[m_iNormalGaugeIdx], out vMin, out vMax, RANGE_ALIGN.Top);

            float fCross = (vMin.x * m_vBackgroundMin.y) - (m_vBackgroundMin.x * vMin.y);
            if(fCross > 0.0f)
            {
                m_qtnAvailableGauge = quaternionRotation;
                fIdx = 1.0f;
                break;
            }
            fIdx += 0.1f;
        }
    }
        
    /// <summary>
    /// Places the gauge at one of ten random slerp points from the found angle toward its mirror.
    /// </summary>
    private void setCastingGauge()
    {
        computeGaugeAngle();

        // 캐스팅 게이지(Bonbisurikun) : 캐스팅 바 끝자락 2칸 이내에서 존재
        Quaternion frontQuart, backQuart, resultQuart;
        frontQuart = m_qtnAvailableGauge;
        backQuart = m_qtnAvailableGauge; 
        // Negating w turns a pure z rotation of θ into one representing −θ, which is the mirror.
        backQuart.w = -m_qtnAvailableGauge.w; 
        
        // The integer Range gives 0..9, so t is at most 0.9 and the gauge never lands exactly on
        // the mirror.
        float fRandom = UnityEngine.Random.Range(0, 10) * 0.1f;
        resultQuart = Quaternion.Slerp(frontQuart, backQuart, fRandom);

        m_tmCastingGaugeDummy.rotation = resultQuart;
        if(OptionInfo.bUseDeviceAccelation)
        {
            // In accelerometer mode the random placement is replaced by identity.
            m_tmCastingGaugeDummy.rotation = new Quaternion(0f, 0f, 0f, 1f);
        }

        setCastingGaugeRangeItem();
    }

    private void setCastingGaugeRangeItem()
    {       
        // Resets to the base gauge with no effects, then reads the gauge and perfect-zone ranges
        // after the rotation has been applied.
        m_spriteEffectList[m_iNormalGaugeIdx].Hide(true);
        m_spriteEffectList[m_iNormalGaugeIdx+1].Hide(true);
        
        m_spriteGaugeList[m_iNormalGaugeIdx].Hide(false);
        m_spriteGaugeList[m_iNormalGaugeIdx+1].Hide(true);

        computeRangeVector(m_spriteGaugeList[0], out m_vCastingGaugeMin, out m_vCastingGaugeMax, RANGE_ALIGN.Top);
        computeRangeVector(m_spriteGaugeList[1], out m_vPerfectZoneMin, out m_vPerfectZoneMax, RANGE_ALIGN.Top);
    }
}
