/*
 * Runs the options popup. When Instantiate creates it from a prefab, it fits its backgrounds to
 * the screen. It shows the BGM, SFX, vibration and tilt toggles and two volume sliders from
 * OptionInfo, and writes each user change back to OptionInfo; inside a game scene it also passes
 * the change to the in-game sound object. Setup is spread over frames: Instantiate calls Init, and
 * Init starts coroutines that fill in texts and sliders one frame later, while Start registers the
 * popup with PopupCameraManager and Hide unregisters it. A language button either switches through
 * OptionInfo directly or, when a patch URL is set, downloads and hash-checks the font files first.
 * Closing saves the options and, outside a game scene, picks the next scene from the last map ID
 * that was left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupOptionCamera : MonoBehaviour, IPopupCamera
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it points at the most recently created popup only
    /// while that popup is alive.
    /// </summary>
    public static PopupOptionCamera Instance;

    /// <summary>
    /// GetCamera returns this camera, and Hide closes the popup by destroying this camera's
    /// GameObject.
    /// </summary>
    public Camera m_cameraPopup;

    public SpriteRoot m_imgBG;              // 배경..
    public SpriteRoot m_imgTopBG;           // x배경..

    /// <summary>
    /// SetOptionUI1 multiplies each width by m_fRatio and skips null entries. A second pass would
    /// scale the widths again, so it runs only once per popup.
    /// </summary>
    public SpriteRoot[] m_arrOptionBG;      // 옵션설정
    /// <summary>
    /// Index 0 is the BGM volume and index 1 the SFX volume, both in 0..1. UpdateUI also writes
    /// element 2 from the vibration flag, so the array must have at least three entries whenever
    /// UpdateUI runs.
    /// </summary>
    public UISlider[] m_arrSlider;
    /// <summary>
    /// The index matches m_arrSlider: element 0 gets DelegateBGMCollider and element 1 gets
    /// DelegateSFXCollider, which jump the volume to the pressed spot.
    /// </summary>
    public UIButton[] m_arrSliderCollider;

    public UIButton[] m_arrLanguageBtn;     // 언어설정
    /// <summary>
    /// Indexed by the integer value of LANGUAGE_OPTION. Each entry plays an "On" or "Off" animation
    /// to mark which language is selected.
    /// </summary>
    public PackedSprite[] m_arrLanguageOnOff;

    /// <summary>
    /// All the text-setup code hides the gray background, shows the blue one and sets the icon to
    /// white, whatever the login state.
    /// </summary>
    public PackedSprite m_imgFBBtnBgGray;   // 설정변경
    public PackedSprite m_imgFBBtnBgBlue;
    public PackedSprite m_imgFBIcon;

    /// <summary>
    /// Each pair works the other way round from its name: when an option is turned on, its On
    /// object is hidden and its Off object is shown, and the reverse when it is off. After any
    /// Change*_ON/OFF call exactly one object of that pair is active.
    /// </summary>
    public GameObject   m_objBGMOnBtn;
    public GameObject   m_objBGMOffBtn;
    public GameObject   m_objSFXOnBtn;
    public GameObject   m_objSFXOffBtn;
    public GameObject   m_objVibOnBtn;
    public GameObject   m_objVibOffBtn;
    public GameObject   m_objPushOnBtn;
    public GameObject   m_objPushOffBtn;
    public GameObject   m_objAccelOnBtn;
    public GameObject   m_objAccelOffBtn;

    /// <summary>
    /// SetOptionUI1 moves this row, and where it goes depends on whether the vibration row is
    /// hidden.
    /// </summary>
    public Transform    m_tmDeviceRotation;
    public Transform    m_tmDevicePush;
    public Transform    m_tmSettingLanguage;

    /// <summary>
    /// UpdateLocalization places it just left of the title text, based on the title's current
    /// width.
    /// </summary>
    public Transform m_tmOptionIcon;

    public SpriteText m_textBGSound;
    public SpriteText m_textEffectSound;
    public SpriteText m_textVibration;
    public SpriteText m_textAccelation;
    public SpriteText m_textPush;
    public SpriteText m_textSettingLanguage;
    public SpriteText m_textTutorial;
    public SpriteText m_textTerms;
    public SpriteText m_textQnA;
    public SpriteText m_textVersion;
    public SpriteText m_textSceneTitle;

    public UIButton m_btnTutorial;
    public UIButton m_btnTerms;
    public UIButton m_btnHub;
    public UIButton m_btnFacebook;
    public UIButton m_btnGameReset;
    public UIButton m_btnCredit;
    public UIButton m_btnQnA;

    public SpriteText m_text_ENG;        // 언어텍스트
    public SpriteText m_text_KOR;
    public SpriteText m_text_ZH_HANT;
    public SpriteText m_text_ZH_HANS;
    public SpriteText m_text_JP;
    public SpriteText m_text_ES;
    public SpriteText m_text_FR;
    public SpriteText m_text_DE;
    public SpriteText m_text_RU;

    /// <summary>
    /// Screen width divided by a 640-pixel design width, with results below 0.8 replaced by 1. For
    /// example, 1080 gives 1.6875, while 480 gives 0.75 and is raised to 1.0. Option backgrounds
    /// and the slider press areas scale by this value.
    /// </summary>
    float m_fRatio;

    /// <summary>
    /// Set in Start only inside a game scene. Every use below is guarded by UnityScene.IsInGame,
    /// because outside a game it stays null.
    /// </summary>
    InGameProc m_InGameProc;     // 인게임사운드관련

    //대화창 이용
    PopupCamera m_warnigPopup;

    //팝업이 닫혔음을 나타냄. 
    public DelegateHide m_delHide;
    /// <summary>
    /// Invoked at the end of Hide when it is assigned, after the popup has unregistered and
    /// scheduled its camera for destruction.
    /// </summary>
    public delegate void DelegateHide();

   

    /// <summary>
    /// Real-time stamp of the last SFX slider sound, used to play that sound at most once every 0.2
    /// s.
    /// </summary>
    float m_fLastPlayTime;

    /// <summary>
    /// Always true, so the font download fetches ".zip" files, counts progress in zip_size, and
    /// unpacks each file before checking its hash.
    /// </summary>
    static public bool USE_UNPACK
    {
        get { return true; }
    }
    

    /// <summary>
    /// Implements IPopupCamera; PopupCameraManager receives this popup through Push and Pop.
    /// </summary>
    public Camera GetCamera()
    {
        return m_cameraPopup;
    }


    //AppManager로부터 이벤트 전달받음.
    public void OnEscape()
    {
        // Escape takes the same path as the back button, so it also saves the options and may
        // change the scene.
        if (D.L) Debug.Log("Scene Escape");
            OnBack();
    }

    /// <summary>
    /// Saves the options again, because the popup can also be destroyed without OnBack, for example
    /// by a scene change. Then it clears Instance so that stale references are not used.
    /// </summary>
    void OnDestroy()
    {
        if (D.L) Debug.Log("PopupOptionCamera OnDestroy()");
        if (D.L) Debug.Log("OptionInfo.nVolumeBGM : " + OptionInfo.nVolumeBGM);
        if (D.L) Debug.Log("OptionInfo.nVolumeSFX : " + OptionInfo.nVolumeSFX);
        OptionInfo.SaveOptionData();
        Instance = null;
    }

    void Awake()
    {
        // Runs inside Instantiate, before Init, so Instance is already set when Init and its
        // coroutines run.
        Instance = this;
    }

    //초기화.
    void Start()
    {
        //PopupOption은 MainPanel, InGame에서 사용.
        if (UnityScene.IsInGame)
            m_InGameProc = InGameProc.Instance;
        // Registers under its type name. Hide and OnAchievement call the matching Pop.
        PopupCameraManager.Push(this, GetType().ToString());
    }

    /// <summary>
    /// Called once by the static Instantiate right after the prefab is created. It sizes the
    /// layout, sets the texts, and queues the coroutines that fill the sliders and toggles a frame
    /// later.
    /// </summary>
    void Init()
    {
        // m_fRatio must be set before InitAfter runs SetOptionUI1, because that method scales
        // widths by it.
        m_fRatio = Screen.width / 640.0f;
        if (m_fRatio < 0.8f) // 아이폰4 대응 자동화
            m_fRatio = 1.0f;

        UnityUtil.CheckRenderCamera(this, GetCamera());
        Vector2 vNewRes;
        UnityUtil.GetResolutionWorldSpace(GetCamera(), out vNewRes);
        UnityUtil.SetButtonScript(this);

        // Made 20% wider than the visible world width so its edges are never visible on any aspect
        // ratio.
        m_imgTopBG.SetWidth(vNewRes.x * 1.2f);

        UnityUtil.SetResize3x3(this);

        UnityUtil.SetFullSizeMore(m_imgBG, 1.1f);

        // Only starts a coroutine, so the hub and Facebook labels are written one frame later.
        SetDefaultText();

        // Called with the language already stored, so the Off and On animations go to the same
        // index and leave the current language's button marked On. It also refreshes texts, or
        // reloads the patch font when a patch URL is set.
        ChangeLanguage(OptionInfo.eLanguage);


        // Slider, toggle and knob setup waits one frame inside InitAfter instead of running here.
        StartCoroutine(InitAfter());

        // Queues a second SetDefaultTextAfter pass. Both passes run one frame later, after
        // ChangeLanguage has started, and write the same button labels.
        SetDefaultText();
    }

    IEnumerator InitAfter()
    {
        yield return null;

        // Done before the slider values are set, and one frame after Init, like the rest of
        // InitAfter.
        SetKnobColliderSize();

        // 옵션설정
        SetOptionUI1();
        SetOptionUI2();

        SetButtonUI();
    }

    void SetDefaultText()
    {
        StartCoroutine(SetDefaultTextAfter());
    }

    IEnumerator SetDefaultTextAfter()
    {
        yield return null;

        // The label depends on guest state: a guest is offered login and a signed-in user is
        // offered logout. OnHub branches on the same flag.
        if (Hub2Manager.Instance.IsGuest)
        {
            m_btnHub.LocalizedText = "#HubLogin";
        }

        else
        {
            m_btnHub.LocalizedText = "#HubLogout";
        }

        m_btnFacebook.controlIsEnabled = true;

        m_imgFBBtnBgGray.gameObject.SetActive(false);
        m_imgFBBtnBgBlue.gameObject.SetActive(true);
        m_imgFBIcon.Color = Color.white;

        if (Hub2Manager.Instance.IsFacebookAuth)
        {
            m_btnFacebook.LocalizedText = "#FacebookLogout";
        }

        else
        {
            m_btnFacebook.LocalizedText = "#FacebookLogin";
        }

        m_btnGameReset.LocalizedText = "#OptionGameReset";

        m_btnCredit.LocalizedText = "#OptionCredit";
        m_btnQnA.LocalizedText = "#OptionQnA";

        // Lets the hub label wrap to at most two lines, since a translation may not fit on one.
        Localization.ResizeToCustomLineLocalizedText(m_btnHub.spriteText, m_btnHub.spriteText.Text, 2);
    }

    void SetKnobColliderSize()
    {
        for (int i = 0; i < m_arrSlider.Length; i++)
        {
            // Makes each knob's touch area 1.5 times wider with the same height, so the knob is
            // easier to grab, then refreshes the slider's camera.
            m_arrSlider[i].GetKnob().SetColliderSizeFactor(new Vector2(1.5f, 1));
            m_arrSlider[i].UpdateCamera();
        }
    }

    // 옵션설정
    void SetOptionUI1()
    {
        if (D.L) Debug.Log("SetOptionUI1()");


        // 디바이스 진동 관련 변수
        bool bActVib = false;

        // 설정 진동 On Off
        bool bDeviceVib = SystemInfo.supportsVibration;
        string strDeviceModel = SystemInfo.deviceModel.ToLower();
        bool bIpad = strDeviceModel.Contains("ipad");
        if (!bDeviceVib || bIpad)
        {
            bActVib = true;
        }


        for (int i = 0; i < m_arrOptionBG.Length; i++)
        {
            if (m_arrOptionBG[i] == null) continue;
            m_arrOptionBG[i].SetWidth(m_arrOptionBG[i].width * m_fRatio);
        }


        // BGM On Off
        if (OptionInfo.m_bBGM)
        {
            ChangeBGM_ON();
        }
        else
        {
            ChangeBGM_OFF();
        }

        // 효과 On Off
        if (OptionInfo.m_bSFX)
        {
            ChangeSFX_ON();
        }
        else
        {
            ChangeSFX_OFF();
        }

        // 설정 진동 On Off
        if (D.L) Debug.LogWarning("OptionInfo.bDeviceVib : " + OptionInfo.bDeviceVib);
        if (OptionInfo.bDeviceVib)
        {
            ChangeVIB_ON();
        }
        else
        {
            ChangeVIB_OFF();
        }

        #region 기울이기 조준&기어가기
        if (OptionInfo.bUseDeviceAccelation)
        {
            ChangeAccel_ON();
        }
        else
        {
            ChangeAccel_OFF();
        }
        #endregion

        // 슬라이더.
        m_arrSlider[0].Value = OptionInfo.nVolumeBGM * 0.01f;
        m_arrSlider[1].Value = OptionInfo.nVolumeSFX * 0.01f;

        // The change handlers are added only after the first values are set, so those first
        // assignments do not go through ChangeVolumeBGM or ChangeVolumeSFX.
        m_arrSlider[0].AddValueChangedDelegate(ValueChangedDelegateSliderBGM);
        m_arrSlider[1].AddValueChangedDelegate(ValueChangedDelegateSliderSFX);
        
        m_arrSliderCollider[0].AddInputDelegate(DelegateBGMCollider);
        m_arrSliderCollider[1].AddInputDelegate(DelegateSFXCollider);

        // Writes the stored volumes into the sliders once more, on the next frame.
        StartCoroutine(SetOptionUIAfter1());

        // 진동 비활성일 경우..
        if (bActVib)
        {
            // 게임 진동 텍스트
            m_objVibOffBtn.SetActive(false);
            m_objVibOnBtn.SetActive(false);
            m_textVibration.Hide(true);

            // 슬라이더 높이차 체크 후 이동..
            Vector3 vBgmPos = m_arrSlider[0].transform.localPosition;
            Vector3 vSfxPos = m_arrSlider[1].transform.localPosition;
            // Half the vertical gap between the BGM and SFX sliders. For example, BGM at y=10 and
            // SFX at y=-10 give fMoveY=10, and the rotation row is then placed at y=-30, one full
            // gap below the SFX slider.
            float fMoveY = (vBgmPos.y - vSfxPos.y) * 0.5f;

            m_arrSlider[0].transform.localPosition = vBgmPos;
            m_arrSlider[1].transform.localPosition = vSfxPos;

            // 기울이기 버튼 이동..
            Vector3 vPos = vSfxPos;
            vPos.y = vSfxPos.y - (fMoveY * 2);
            m_tmDeviceRotation.localPosition = vPos;
        }
        else
        {
            // 기울이기 버튼 이동..
            Vector3 vPos = m_tmDeviceRotation.localPosition;
            // The rotation row keeps its y and sits to the right of the SFX slider at 55% of the
            // slider's width. For example, a slider at x=0 with width 200 puts the row at x=110.
            vPos.x = m_arrSlider[1].transform.localPosition.x + (m_arrSlider[1].width * 0.55f);
            m_tmDeviceRotation.localPosition = vPos;
        }

    }

    IEnumerator SetOptionUIAfter1()
    {
        yield return null;

        m_arrSlider[0].Value = OptionInfo.nVolumeBGM * 0.01f;
        m_arrSlider[1].Value = OptionInfo.nVolumeSFX * 0.01f;
    }

    /// <summary>
    /// The value is truncated to an integer percentage. A reading of 0 is accepted only if the
    /// stored volume is 3 or lower; otherwise the slider snaps back to the stored value. For
    /// example, stored 50 and a drag to 0 keeps 50, while stored 2 and a drag to 0 gives 0.
    /// </summary>
    void ValueChangedDelegateSliderBGM(IUIObject obj)
    {
        int nVol = (int)(m_arrSlider[0].Value * 100);
        if (nVol == 0)
        {
            if (OptionInfo.nVolumeBGM > 3)
            {
                nVol = OptionInfo.nVolumeBGM;
                m_arrSlider[0].Value = nVol * 0.01f;
            }
            else
            {
                nVol = 0;
                m_arrSlider[0].Value = 0;
            }
        }

        ChangeVolumeBGM(nVol);
    }

    /// <summary>
    /// Unlike BGM, a reading of 0 is accepted directly. While the user drags, the press sound plays
    /// as feedback at the new volume, at most once per 0.2 s of real time.
    /// </summary>
    void ValueChangedDelegateSliderSFX(IUIObject obj)
    {
        int nVol = (int)(m_arrSlider[1].Value * 100);
        
        ChangeVolumeSFX(nVol);        

        if (Time.realtimeSinceStartup - m_fLastPlayTime > 0.2f)
        {
            m_fLastPlayTime = Time.realtimeSinceStartup;
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        }
    }

    /// <summary>
    /// Only a press acts; other pointer events are ignored. The press x maps onto a track from
    /// 321·ratio to 537·ratio, which is 216·ratio wide. With ratio 1, x=429 gives (429-321)/216 =
    /// 0.5, so 50. x=350 gives 0.13, which snaps to 0, and x=520 gives 0.92, which snaps to 100.
    /// Presses outside the track also end at 0 or 1.
    /// </summary>
    void DelegateBGMCollider(ref POINTER_INFO ptr)
    {
        // 크리핑 했을경우..
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            if (D.L) Debug.Log("DelegateBGMCollider");

            float fLeft = 321 * m_fRatio;
            float fRight = 537 * m_fRatio;
            float fWidth = fRight - fLeft;

            float fVol =  (ptr.origPos.x - fLeft) / fWidth;

            // 0.2 이하는 0으로 - 
            if (fVol < 0.2f)
            { fVol = 0f; }

            // 0.85이상 1로 - 
            if (fVol > .85f)
            { fVol = 1f; }

            m_arrSlider[0].Value = fVol;
            int nVol = (int)(fVol * 100);
            if (D.L) Debug.Log("BGM vol : " + nVol);
            ChangeVolumeBGM(nVol);
        }
    }

    /// <summary>
    /// Same mapping and snapping as DelegateBGMCollider, applied to the SFX slider. It skips the
    /// zero guard of the slider handler.
    /// </summary>
    void DelegateSFXCollider(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            if (D.L) Debug.Log("DelegateSFXCollider");

            float fLeft = 321 * m_fRatio;
            float fRight = 537 * m_fRatio;
            float fWidth = fRight - fLeft;

            float fVol = (ptr.origPos.x - fLeft) / fWidth;

            // 0.2 이하는 0으로 - 
            if (fVol < 0.2f)
            { fVol = 0f; }

            // 0.85이상 1로 - 
            if (fVol > .85f)
            { fVol = 1f; }

            m_arrSlider[1].Value = fVol;
            int nVol = (int)(fVol * 100);
            if (D.L) Debug.Log("SFX vol : " + nVol);
            ChangeVolumeSFX(nVol);
        }
    }

    void SetOptionUI2()
    {
    }


    void SetButtonUI()
    {
    }


    // 배경음 볼륨 업데이트.
    void ChangeVolumeBGM(int nVolume)
    {
        OptionInfo.ChangeVolumeBGM(nVolume);

        // 인게임 사운드 처리..
        if (UnityScene.IsInGame)
        {
            m_InGameProc.m_SoundObject.ChangeVolumeBGM();
        }

    }

    // 이펙트 볼륨 업데이트.
    void ChangeVolumeSFX(int nVolume)
    {
        // Same pattern as ChangeVolumeBGM, for effects.
        OptionInfo.ChangeVolumeSFX(nVolume);

        // 인게임 사운드 처리..
        if (UnityScene.IsInGame)
        {
            m_InGameProc.m_SoundObject.ChangeVolumeSFX();
        }
    }

    void Update()
    {
    }


    /// <summary>
    /// Copies the stored values into the sliders, including a third slider set to 1 or 0 from the
    /// vibration flag. The On/Off toggle objects are not touched here.
    /// </summary>
    void UpdateUI()
    {
        m_arrSlider[0].Value = OptionInfo.nVolumeBGM * .01f;
        m_arrSlider[1].Value = OptionInfo.nVolumeSFX * .01f;
        m_arrSlider[2].Value = OptionInfo.bDeviceVib ? 1 : 0;
    }

    /// <summary>
    /// Rewrites every label after a language change. The order matters: the icon position is
    /// computed from the title's width after the new title text has been set.
    /// </summary>
    void UpdateLocalization()
    {
        m_textSceneTitle.LocalizedText = "#MainTitle_Option";

        m_textSettingLanguage.LocalizedText = "#OptionLanguageSetting";
        m_textBGSound.LocalizedText = "#OptionBackgroundSound";
        m_textEffectSound.LocalizedText = "#OptionEffectSound";
        m_textVibration.LocalizedText = "#OptionVibration";
        m_textAccelation.LocalizedText = "#OptionGameSensor";
        m_textPush.LocalizedText = "#OptionPush";

        m_btnGameReset.LocalizedText = "#OptionGameReset";

        m_btnCredit.LocalizedText = "#OptionCredit";
        m_btnQnA.LocalizedText = "#OptionQnA";

        // These two labels are forced onto one line, while the button labels further down may wrap
        // to two lines.
        Localization.ResizeToSinglelineLocalizeText(m_textVibration, m_textVibration.Text);
        Localization.ResizeToSinglelineLocalizeText(m_textAccelation, m_textAccelation.Text);

        m_textTutorial.LocalizedText = "#OptionTutorial";
        m_textTerms.LocalizedText = "#OptionTerms";
        m_textQnA.LocalizedText = "#OptionQnA";

        string strCopyright = Localization.Get("#Copyright");
        m_textVersion.Text = "V2.4.1 " + strCopyright;

        m_textSceneTitle.UpdateCamera();

        // G태그설정
        if (Hub2Manager.Instance.IsGuest)
        {
            m_btnHub.LocalizedText = "#HubLogin";
        }

        else
        {
            m_btnHub.LocalizedText = "#HubLogout";
        }

        // Repeats the hub and Facebook setup from SetDefaultTextAfter, so the labels follow the
        // login state after a language change or a Facebook dialog.
        m_btnFacebook.controlIsEnabled = true;

        m_imgFBBtnBgGray.gameObject.SetActive(false);
        m_imgFBBtnBgBlue.gameObject.SetActive(true);
        m_imgFBIcon.Color = Color.white;

        if (Hub2Manager.Instance.IsFacebookAuth)
        {
            m_btnFacebook.LocalizedText = "#FacebookLogout";
        }

        else
        {
            m_btnFacebook.LocalizedText = "#FacebookLogin";
        }

        Vector3 vPos = m_tmOptionIcon.localPosition;
        Vector3 vTitlePos = m_textSceneTitle.transform.localPosition;
        float fDistance = 1.5f;
        // The icon is placed 1.5 units left of the title's left edge. For example, a title at x=0
        // with width 20 puts the icon at x=-11.5.
        vPos.x = vTitlePos.x - (m_textSceneTitle.TotalWidth * 0.5f) - fDistance;
        m_tmOptionIcon.localPosition = vPos;

        // Two-line wrapping is applied to every language except EN_KO.
        if (OptionInfo.eLanguage != LANGUAGE_OPTION.EN_KO)
        {
            Localization.ResizeToCustomLineLocalizedText(m_btnGameReset.spriteText, m_btnGameReset.spriteText.Text, 2);
            Localization.ResizeToCustomLineLocalizedText(m_btnHub.spriteText, m_btnHub.spriteText.Text, 2);
            Localization.ResizeToCustomLineLocalizedText(m_textTutorial, m_textTutorial.Text, 2);
            Localization.ResizeToCustomLineLocalizedText(m_textTerms, m_textTerms.Text, 2);
        }
    }

    // 간단 팝업
    void ShowPopup(string msg)
    {
        // A one-button notice: the command handler hides the popup whatever the answer, and hiding
        // it does nothing else.
        PopupCamera pop = PopupCamera.Instantiate();
        pop.m_textContents.LocalizedText = msg;
        // 취소.
        pop.m_delegateHide = delegate(PopupCamera a) { };
        //1:확인 2:취소
        pop.m_delegateCommand = delegate(PopupCamera popup, bool yes)
        {
            popup.Hide();
        };
        pop.Show();
    }

    /// <summary>
    /// Chooses a path by whether a patch URL is set. With a URL, the language is applied at once
    /// when its font files are already present; otherwise they are downloaded first, and if that
    /// fails an error popup appears and the language stays as it was. Without a URL, OptionInfo
    /// changes the language asynchronously and the texts update only if it reports success.
    /// </summary>
    void ChangeLanguage(LANGUAGE_OPTION eLanguage)
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        if (FirstScene.FirstData.m_strNuURL.Length > 0)
        {
            if (LanguageOptionHelper.MustExistsNuPatchFontFile(eLanguage, UserInfo.ExtraProhibitChatwordLanguage))
            {
                ChangeLanguageSuccess(eLanguage);
            }

            else
            {
                StartCoroutine(DownloadMustExistsNuPatchFontFileAfter(eLanguage, () =>
                {
                    PopupCamera.InstantiateSimple("#Error_ResFail");
                }));
            }
        }

        // 기존
        else
        {
            // on
            int nOff = (int)OptionInfo.eLanguage;
            int nOn = (int)eLanguage;
            // OptionInfo.eLanguage still holds the old language at this point, so its button is
            // switched off before the new one is switched on.
            m_arrLanguageOnOff[nOff].PlayAnim("Off");
            m_arrLanguageOnOff[nOn].PlayAnim("On");

            if (D.L) Debug.Log("PopupOptionCamera.ChangeLanguage: " + eLanguage +
                ", id=" + nOff + " -> " + nOn);
            // Input stays locked until OptionInfo reports the result.
            UIManager.SafeLockInput();
            OptionInfo.ChangeLanguage(eLanguage, delegate(bool result)
            {
                // Unlocks on both success and failure; only success refreshes the labels.
                UIManager.SafeUnlockInput();
                if (result)
                {
                    UpdateLocalization();
                }
            });
        }
    }

    /// <summary>
    /// Reached only once the font files are present, either already on disk or just downloaded and
    /// checked. It reads the JSON from persistentDataPath/patch_font; File.ReadAllText throws if
    /// that file is missing. The On/Off swap runs before OptionInfo is updated, so nOff is still
    /// the old language.
    /// </summary>
    void ChangeLanguageSuccess(LANGUAGE_OPTION eLanguage)
    {
        // on
        int nOff = (int)OptionInfo.eLanguage;
        int nOn = (int)eLanguage;
        m_arrLanguageOnOff[nOff].PlayAnim("Off");
        m_arrLanguageOnOff[nOn].PlayAnim("On");

        if (D.L) Debug.Log("ChangeLanguageSuccess: " + eLanguage +
           ", id=" + nOff + " -> " + nOn);

        string strFile = LanguageOptionHelper.NuFontJsonFileName(eLanguage);
        string file_path = Application.persistentDataPath + "/patch_font/" + strFile;
        string json = System.IO.File.ReadAllText(file_path);

        Localization.LoadFontFromPatchNu(eLanguage, json);

        // Stores the new language only after the font has loaded, and only then are the labels
        // rebuilt with it.
        OptionInfo.ChangeLanguageForNuPatch(eLanguage);
        UpdateLocalization();
        if (D.L) Debug.Log("ChangeLanguageSuccess: nu font load ok, ver=" + FirstScene.FirstData.m_strNuFontVersion);
    }

    /// <summary>
    /// Shows a download wait screen, waits 0.5 s, then builds the list of required files whose
    /// local copy is missing or differs in size or MD5. Each listed file is downloaded, unpacked
    /// and hash-checked. Any failure sets progress to 1, calls funcFail and stops without changing
    /// the language. On success, the download logs are reported and the language is applied.
    /// </summary>
    IEnumerator DownloadMustExistsNuPatchFontFileAfter(LANGUAGE_OPTION lang, PopupDelegateAction funcFail)
    {
        LoadingCamera.BringInDownloadWait();

        TimeHolder timer = new TimeHolder(0.5f);
        do
        {
            timer.Update();
            yield return null;
        } while (timer.IsLive);

        // 다운로드 해야 하는 버전 목록
        SResFirstData FirstData = FirstScene.FirstData;
        int total_size = 0;
        string url = FirstData.m_strNuURL + FirstData.m_strNuFontVersion + "/";
        string dir = Application.persistentDataPath + "/patch_font/";

        // The required set is keyed by file name; entries from the server's map that are not in
        // this set are skipped.
        Dictionary<string, string> dic_must_exists_fname = LanguageOptionHelper.MakeMustExistsNuPatchFontFile(lang, UserInfo.ExtraProhibitChatwordLanguage);
        List<NuPatchInfo> list_need_nu = new List<NuPatchInfo>();
        Dictionary<string, NuPatchInfo> dic_web = FirstScene.MapNuPatchFont;
        foreach (var kv in dic_web)
        {
            NuPatchInfo info = kv.Value;
            if (!dic_must_exists_fname.ContainsKey(info.name))
                continue;

            // 로컬 데이터 조사
            try
            {
                // A local copy counts as valid only when both its size and its case-insensitive
                // MD5 match the server entry.
                byte[] bin = System.IO.File.ReadAllBytes(dir + info.name);
                string local_md5 = PhpManagerUtil.MakeMD5(bin).ToLower();
                string web_md5 = info.md5.ToLower();
                if (info.size == bin.Length && web_md5 == local_md5)
                {
                    continue;
                }
            }
            catch (System.Exception)
            {
            }

            list_need_nu.Add(info);
            // With USE_UNPACK the total counts zip sizes, matching the bytes actually downloaded.
            total_size += (USE_UNPACK ? info.zip_size : info.size);
            // Yields after each file it queues, spreading the local hashing over several frames.
            yield return null;
        }

        // 다운로드 및 해시 확인
        List<DownloadLog> list_download_log = new List<DownloadLog>();
        float ratio = 0;
        float cur = 0;
        // The total is padded by 10%, so the bar stays below about 91% until the final
        // UpdateProgress(1). For example, 1000 bytes give a total of 1100, and after 500 bytes the
        // bar shows 0.45.
        float total = total_size * 1.1f;
        foreach (NuPatchInfo patch_file in list_need_nu)
        {
            // 웹으로 가져오기
            System.DateTime begin_date = System.DateTime.Now;
            string full_url = url + patch_file.name;
            if (USE_UNPACK)
                full_url += ".zip";
            else
                full_url += ".for_editor.txt";
            WWW web = new WWW(full_url);
            // Polls once per frame. Progress combines the bytes of finished files with this file's
            // fraction times its expected size.
            while (!web.isDone)
            {
                if (web.error != null)
                {
                    string err = "nu_font download fail: url=" + full_url + ", " + web.error;
                    if (D.L)
                    {
                        Debug.LogError(err);
                    }
                    LoadingCamera.UpdateProgress(1);

                    funcFail();
                    yield break;
                }

                float file_cur = web.progress * (USE_UNPACK ? patch_file.zip_size : patch_file.size);
                float ratio2 = (cur + file_cur) / total;
                if (ratio != ratio2)
                {
                    ratio = ratio2;
                    LoadingCamera.UpdateProgress(ratio);
                }
                yield return null;
            }

            // Advances by the bytes actually received, not the listed size, so the bar follows
            // real data.
            cur += web.bytes.Length;

            // 파일명은 zip.
            byte[] bin = null;
            string full_path = dir + patch_file.name;
            if (USE_UNPACK)
            {
                System.IO.File.WriteAllBytes(full_path + ".zip", web.bytes);
                // The zip is written next to the target and unpacked onto the target path. A null
                // read afterwards counts as an unpack failure.
                FishingUnpack.Unpack(full_path + ".zip", full_path);

                bin = UnityUtil.SafeReadAllBytes(full_path);
                if (bin == null)
                {
                    string err = "nu_data unpack fail: path=" + full_path;
                    if (D.L)
                    {
                        Debug.LogError(err);
                    }
                    LoadingCamera.UpdateProgress(1);

                    funcFail();
                    yield break;
                }
            }

            else
            {
                System.IO.File.WriteAllBytes(full_path, web.bytes);
                bin = web.bytes;
            }

            string web_md5 = PhpManagerUtil.MakeMD5(bin).ToLower();
            string patch_md5 = patch_file.md5.ToLower();
            // The hash check covers the final file bytes, which with USE_UNPACK are the unpacked
            // ones, compared against the entry's size and md5 rather than the zip's.
            if (patch_file.size == bin.Length && patch_md5 == web_md5)
            {
            }

            else
            {
                string err = "nu_font hash fail: url=" + patch_file.name +
                    ", web=" + bin.Length + ", " + web_md5 +
                    ", hash=" + patch_file.size + ", " + patch_file.md5;
                if (D.L)
                {
                    Debug.LogError(err);
                }
                LoadingCamera.UpdateProgress(1);
                funcFail();
                yield break;
            }

            // 다운로드 결과 보고
            DownloadLog download_log = new DownloadLog();
            download_log.url = full_url;
            download_log.size = web.bytes.Length;
            download_log.end_date = System.DateTime.Now;
            download_log.delay = download_log.end_date.Subtract(begin_date).TotalSeconds;
            // True only when the connection is reachable through a local area network.
            download_log.wifi = UnityEngine.Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
            list_download_log.Add(download_log);
        }

        // 다운로드 결과 보고
        if (list_download_log.Count > 0)
        {
            SReqDownloadLog req = new SReqDownloadLog();
            foreach (DownloadLog log in list_download_log)
            {
                req.log_list.Add(log);
            }
            PhpManager.Instance.SendSimple(req, delegate(bool a, SResDownloadLog b)
            {
            });
        }

        // 성공
        ChangeLanguageSuccess(lang);
        LoadingCamera.UpdateProgress(1);
    }

    // 배경음OnOff
    void ChangeBGM_ON()
    {
        if (D.L) Debug.Log("ChangeBGM_ON");

        m_objBGMOnBtn.SetActive(false);
        m_objBGMOffBtn.SetActive(true);

        OptionInfo.ChangeVolumeBGMState(true);

        if (UnityScene.IsInGame)
        {
            m_InGameProc.PlayAmbientSound();     // 일반낚시터 BGM 변경 
            m_InGameProc.m_SoundObject.ChangeBGMState();
        }
    }

    void ChangeBGM_OFF()
    {
        if (D.L) Debug.Log("ChangeBGM_OFF");

        m_objBGMOnBtn.SetActive(true);
        m_objBGMOffBtn.SetActive(false);

        OptionInfo.ChangeVolumeBGMState(false);

        if (UnityScene.IsInGame)
        {
            m_InGameProc.m_SoundObject.ChangeBGMState();
        }
    }

    void ChangeSFX_OFF()
    {
        if (D.L) Debug.Log("ChangeSFX_OFF");

        m_objSFXOnBtn.SetActive(true);
        m_objSFXOffBtn.SetActive(false);
        
        OptionInfo.ChangeVolumeSFXState(false);

        if (UnityScene.IsInGame)
        {
            m_InGameProc.m_SoundObject.ChangeSFXState();
        }
    }

    void ChangeSFX_ON()
    {
        if (D.L) Debug.Log("ChangeSFX_ON");

        m_objSFXOnBtn.SetActive(false);
        m_objSFXOffBtn.SetActive(true);

        OptionInfo.ChangeVolumeSFXState(true);

        if (UnityScene.IsInGame)
        {
            m_InGameProc.m_SoundObject.ChangeSFXState();
        }
    }

    /// <summary>
    /// Vibration changes only OptionInfo; no in-game object is told about it.
    /// </summary>
    void ChangeVIB_OFF()
    {
        if (D.L) Debug.Log("ChangeVIB_OFF");

        m_objVibOnBtn.SetActive(true);
        m_objVibOffBtn.SetActive(false);
        
        OptionInfo.ChangeDeviceVib(false);
    }

    void ChangeVIB_ON()
    {
        if (D.L) Debug.Log("ChangeVIB_ON");

        m_objVibOnBtn.SetActive(false);
        m_objVibOffBtn.SetActive(true);

        OptionInfo.ChangeDeviceVib(true);
    }

    /// <summary>
    /// Push follows the same toggle pattern, writing through OptionInfo.ChangeDevicePush.
    /// </summary>
    void ChangePush_OFF()
    {
        if (D.L) Debug.Log("ChangePUSH_OFF");

        m_objPushOnBtn.SetActive(true);
        m_objPushOffBtn.SetActive(false);

        OptionInfo.ChangeDevicePush(false);
    }

    void ChangePush_ON()
    {
        if (D.L) Debug.Log("ChangePUSH_ON");

        m_objPushOnBtn.SetActive(false);
        m_objPushOffBtn.SetActive(true);

        OptionInfo.ChangeDevicePush(true);
    }

    /// <summary>
    /// Tilt-sensor input changes only OptionInfo, like vibration.
    /// </summary>
    void ChangeAccel_ON()
    {
        if (D.L) Debug.Log("ChangeAccel_ON");

        m_objAccelOnBtn.SetActive(false);
        m_objAccelOffBtn.SetActive(true);

        OptionInfo.ChangeDeviceAccel(true);
    }

    void ChangeAccel_OFF()
    {
        if (D.L) Debug.Log("ChangeAccel_OFF");

        m_objAccelOnBtn.SetActive(true);
        m_objAccelOffBtn.SetActive(false);

        OptionInfo.ChangeDeviceAccel(false);
    }

    //튜토리얼
    void OnTutorial() // 튜토리얼 관련 버튼 클릭 이벤트
    {
        if (D.L) Debug.Log("OnTutorial");

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        //튜토리얼 데이터 초기화
        UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameCasting;
        UserInfo.eCurrInGameCastingTut = UserInfo.InGameCastingTutorial.Summary;
        PopupNpcDialogCamera.Instantiate().ShowTutorialDialog(NPC_DIALOG_MODE.InGameTutorial);
    }

    // 이용약관
    void OnTerms()
    {
        if (D.L) Debug.Log("OnTerms");

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        PluginManager.Instance.ShowTerms();
    }

    void OnQnA()
    {
        if (D.L) Debug.Log("OnQnA");

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // 1:1 문의
        Hub2Manager.Instance.ShowDialogInquiry(() =>
        {
        });
    }

    //초기화
    void OnReset()
    {
        if (D.L) Debug.Log("OnReset");

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // Defaults: both volumes 100, vibration on, tilt off. These calls go straight to
        // OptionInfo without the in-game sound forwarding that ChangeVolumeBGM and ChangeVolumeSFX
        // add, and UpdateUI then refreshes only the sliders.
        OptionInfo.ChangeVolumeBGM(100);
        OptionInfo.ChangeVolumeSFX(100);
        OptionInfo.ChangeDeviceVib(true);
        OptionInfo.ChangeDeviceAccel(false);

        // 초기값으로 변경
        UpdateUI();
    }

    void OnCredit()
    {
        if (D.L) Debug.Log("OnReset");

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // In a game, leaving for the credits needs a confirmation; elsewhere it loads with a short
        // delay.
        if (UnityScene.IsInGame)
        {
            OnShowExitPopupCredit();
        }

        else
        {
            StartCoroutine(OnCreditAfter());
        }
    }

    void OnShowExitPopupCredit()
    {
        PopupCamera popup = PopupCamera.Instantiate();
        popup.m_delegateHide = delegate(PopupCamera a)
        {
            popup.Hide();
        };
        popup.m_delegateCommand = delegate(PopupCamera p, bool yes)
        {
            if (yes)
            {            
                // Records the current map as the last one left and restores the time scale to 1
                // before loading the credits scene, then starts the BGM.
                MapInfo.m_strLastLeaveMapID = MapInfo.currentMap.m_strID;

                Time.timeScale = 1f;
                LoadingCamera.BringIn(false);

                // 엔딩
                UnityScene.GoCredit();

                SoundManager.Instance.PlayBGM();
            }
            else
            {
                popup.Hide();
            }
        };

        popup.m_textTitle.LocalizedText = "#IngameWarning";
        popup.m_textContents.LocalizedText = "#IngameOut";
        popup.m_buttonYes.LocalizedText = "#IngameOutTitle";
        popup.ShowForce(); //강제 on - 동시에 온캔하기 위해서.
    }

    IEnumerator OnCreditAfter()
    {
        // Shows the loading screen, waits one frame and then 0.5 s of game time before switching
        // scenes.
        LoadingCamera.BringIn(true);
        yield return null;

        TimeHolder timer = new TimeHolder(0.5f);
        do
        {
            timer.Update();
            yield return null;
        } while (timer.IsLive);
        UnityScene.GoCredit();
    }

    void OnGameCenter()
    {
        OnAchievement();
    }

    //모션센서 도움말
    void OnSensorOptionHelp()
    {
        // Joins two localized lines into one tooltip anchored to this popup's transform.
        string msg = Localization.Get("#OptionAccelSensor_1") + "\n" + Localization.Get("#OptionAccelSensor_2");
        GParticleCamera.ShowToolTip(msg, transform, TextAnchor.MiddleRight);
    }

    void OnBack()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        if (D.L) Debug.Log("OnBack");

        // Saves first, then Hide unregisters the popup, schedules its destruction and calls
        // m_delHide, and only then is the next scene chosen.
        OptionInfo.SaveOptionData();
        Hide();
        // 인게임 씬에서는 씬 이동 없음.
        if (UnityScene.IsInGame)
        {
        }
        else if (GameData.IsMap(MapInfo.m_strLastLeaveMapID))
        {
            LoadingCamera.BringIn(true);
            MapInfo.m_strMapID = MapInfo.m_strLastLeaveMapID;
            UnityScene.GoGame();
        }
        else if ("WorldMapScene" == MapInfo.m_strLastLeaveMapID)
        {
            PluginManager.Instance.ShowLoading();
            UnityScene.GoWorld();
        }
        else
        {
            // 메뉴로 이동
            PluginManager.Instance.ShowLoading();
            UnityScene.GoMain();
        }
    }

    #region 언어선택변경



    /// <summary>
    /// Every language handler below shows this refusal inside a game scene and returns before
    /// ChangeLanguage.
    /// </summary>
    void ShowChangeLanguageFail()
    {
        PopupCamera.InstantiateSimple("#OptionLanguageSettingFail");
    }

    /// <summary>
    /// Each language handler only picks its LANGUAGE_OPTION value and hands it to ChangeLanguage.
    /// </summary>
    void OnEnglish()
    {
        if (UnityScene.IsInGame)
        {
            // 게임안에서 언어변경 불가
            ShowChangeLanguageFail();
            return;
        }

        LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_US;
        ChangeLanguage(eLanguage);
    }

    void OnKorean()
    {
        if (UnityScene.IsInGame)
        {
            // 게임안에서 언어변경 불가
            ShowChangeLanguageFail();
            return;
        }

        LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_KO;
        ChangeLanguage(eLanguage);
    }

    void OnChinaHant()
    {
        if (UnityScene.IsInGame)
        {
            // 게임안에서 언어변경 불가
            ShowChangeLanguageFail();
            return;
        }

        LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_ZH_Hant;
        ChangeLanguage(eLanguage);
    }

    void OnChinaHans()
    {
        if (UnityScene.IsInGame)
        {
            // 게임안에서 언어변경 불가
            ShowChangeLanguageFail();
            return;
        }

        LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_ZH_Hans;
        ChangeLanguage(eLanguage);
    }

    void OnJapan()
    {
        if (UnityScene.IsInGame)
        {
            // 게임안에서 언어변경 불가
            ShowChangeLanguageFail();
            return;
        }

        LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_JP;
        ChangeLanguage(eLanguage);
    }

    void OnFrance()
    {
        if (UnityScene.IsInGame)
        {
            // 게임안에서 언어변경 불가
            ShowChangeLanguageFail();
            return;
        }

        LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_FR;
        ChangeLanguage(eLanguage);
    }

    void OnGermany()
    {
        if (UnityScene.IsInGame)
        {
            // 게임안에서 언어변경 불가
            ShowChangeLanguageFail();
            return;
        }

        LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_DE;
        ChangeLanguage(eLanguage);
    }

    void OnRussia()
    {
        if (UnityScene.IsInGame)
        {
            // 게임안에서 언어변경 불가
            ShowChangeLanguageFail();
            return;
        }

        LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_RU;
        ChangeLanguage(eLanguage);
    }

    void OnSpain()
    {
        if (UnityScene.IsInGame)
        {
            // 게임안에서 언어변경 불가
            ShowChangeLanguageFail();
            return;
        }

        LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_ES;
        ChangeLanguage(eLanguage);
    }

    void OnPortugal()
    {
        if (UnityScene.IsInGame)
        {
            // 게임안에서 언어변경 불가
            ShowChangeLanguageFail();
            return;
        }

        LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_PR;
        ChangeLanguage(eLanguage);
    }



    #endregion

    #region Hub, Facebook

    void OnHub()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // A guest is shown the hub login view; a signed-in user is logged out, matching the label
        // set from the same flag.
        if (Hub2Manager.Instance.IsGuest)
        {
            PluginManager.Instance.ShowHubLoginView();
        }

        else
        {
            Hub2Manager.Instance.Request_Logout();
        }
    }

    void OnFacebook()
    {
        if (D.L) Debug.Log("OnFacebook");

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // Refused in a game scene. A guest must first log in to the hub before the Facebook dialog
        // becomes available.
        if (UnityScene.IsInGame)
        {
            PopupCamera.InstantiateSimple("#FBConnectFail_InGameError");
            return;
        }

        if (Hub2Manager.Instance.IsGuest)
        {
            PluginManager.Instance.ShowHubLoginView();
        }

        else
        {
            // Input is locked for 0.3 s before the dialog opens. When the dialog returns, the
            // labels are rebuilt and the friend-invite cache is cleared whatever the result.
            PluginManager.LockInputTimer(0.3f);

            Hub2Manager.Instance.ShowEditFacebookDialog((bool isConnect) =>
            {
                UpdateLocalization();
                PopupFriendV3InviteCamera.ClearCache();
            });
        }
    }
    #endregion


    void OnGameResetWarning()
    {
        // Returns early when m_warnigPopup is non-null, so repeated taps do not open a second
        // warning.
        if (m_warnigPopup != null) return;

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        if (D.L) Debug.LogWarning("OnGameResetWarning");

        // 진동방어
        PluginManager.LockInputTimer(0.5f);

        PopupCamera popup = PopupCamera.Instantiate();
        m_warnigPopup = popup;

        popup.m_delegateHide = delegate(PopupCamera a)
        {
        };

        popup.m_delegateCommand = delegate(PopupCamera popup2, bool yes)
        {
            // Hides through the captured popup variable, not the handler's argument; both refer to
            // the same popup when it issues the command.
            popup.Hide();

            if (!yes)
            {
                return;
            }

            // 게임 리셋
            OnGameReset();
        };

        popup.m_textContents.LocalizedText = "#PopupGameReset";
        popup.m_buttonYes.LocalizedText = "#OptionGameReset";
        popup.m_textTitle.LocalizedText = "#OptionGameReset";
        popup.Show();
    }

    /// <summary>
    /// The second confirmation. On Yes it sends the reset request: a failure shows the protocol
    /// error, and success resets the local user data and returns to the first scene.
    /// </summary>
    void OnGameReset()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        if (D.L) Debug.LogWarning("OnGameReset");

        PopupCamera popup = PopupCamera.Instantiate();

        popup.m_delegateHide = delegate(PopupCamera a)
        {
        };

        popup.m_delegateCommand = delegate(PopupCamera popup2, bool yes)
        {
            popup.Hide();

            if (!yes)
            {
                return;
            }

            FishingReqGameReset req = new FishingReqGameReset();

            PhpManager.Instance.SendRequest(req, delegate(FishingResGameReset res)
            {
                if (res.IsReturnFail)
                {
                    PopupCamera.ShowProtocolErrorMsg(res);
                }

                else
                {
                    // 유저데이터 리셋
                    UserInfo.Instance.GameReset();

                    // 타이틀로 이동
                    UnityScene.GoFirst();
                }
            });
        };

        popup.m_textContents.LocalizedText = "#PopupGameReset";
        popup.m_buttonYes.LocalizedText = "#OptionGameReset";
        popup.m_textTitle.LocalizedText = "#OptionGameReset";
        popup.Show();
    }


    /// <summary>
    /// Loads the option prefab, instantiates it, fetches this component and calls Init. The NPC
    /// dialog prefab is also loaded here, but only checked for null.
    /// </summary>
    static void Instantiate()
    {
        Object prefab_option = Resources.Load("UI/PopupPanel/PopupOptionCamera");
        if (null == prefab_option)
        {
            if (D.L) Debug.LogError("Resources.Load(PopupOptionCamera) fail");
        }
        GameObject retObj = Instantiate(prefab_option) as GameObject;

        PopupOptionCamera option = retObj.GetComponent<PopupOptionCamera>();
        if (null == option)
        {
            if (D.L)
                Debug.LogError("Resources.Load(PopupOptionCamera) -> GetComponent<PopupOptionCamera>() fail");
            Destroy(retObj);
        }
        // NPC_DialogUI_Panel도 함께 로딩
        Object prefab = Resources.Load("UI/NPC_DialogPanel/NPC_DialogUI");
        if (null == prefab)
        {
            if (D.L) Debug.LogError("Resources.Load(PopupOptionCamera) fail");
        }
       
       
        option.Init();
    }

    /// <summary>
    /// Plays the popup-open sound, then creates and initialises the popup through Instantiate.
    /// </summary>
    public static void InstantiateAndShow(bool bPopup)
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);



        Instantiate();
    }

    void Hide()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        PopupCameraManager.Pop(this);


        // In a game the camera object is destroyed at once; elsewhere the destruction is delayed
        // by 0.3 s.
        if (UnityScene.IsInGame)
        {
            Destroy(GetCamera().gameObject);
        }

        else
        {
            Destroy(GetCamera().gameObject, 0.3f);
        }

        if (m_delHide != null)
        {
            m_delHide();
        }
    }

    void OnAchievement()
    {
        if (D.L) Debug.Log("OnAchievement");

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // Stores this object's name as the camera to come back to, and unregisters the popup
        // without destroying it before loading the achievement scene.
        AchievementInfo.SetOldCamera(gameObject.name);
        if (D.L) Debug.Log(AchievementInfo.GetOldCameraName());

        PopupCameraManager.Pop(this);

        UnityScene.GoAchievement();
    }
}
