/*
 * Runs the options popup: it registers itself with PopupCameraManager on Start, lays out and
 * localizes its labels, and mirrors the stored OptionInfo settings onto paired on/off button
 * objects and two volume sliders. User actions write back to OptionInfo, to the push plugin for
 * notice and night agreements, and, only while UnityScene.IsInGame, to InGameProc's sound object.
 * Several steps wait one frame through coroutines: default texts, slider wiring and knob collider
 * sizes. Leaving through OnBack or OnEscape saves the options, pops and destroys the popup, and
 * outside a game scene loads the map, world or main scene. A language change reloads prohibited
 * chat words from several files in sequence, then relocalizes and notifies the server.
 */
using System;
using UnityEngine;
using System.Collections;

public class PopupOptionV2Camera : MonoBehaviour, IPopupCamera
{
	/// <summary>
	/// Assigned in Awake and set back to null in OnDestroy, so it refers to the most recently
	/// awakened popup until that popup is destroyed.
	/// </summary>
	public static PopupOptionV2Camera Instance;
	/// <summary>
	/// Returned by GetCamera; Hide destroys this camera's GameObject to close the popup.
	/// </summary>
	public Camera m_cameraPopup;
	public SpriteRoot m_imgBG;
	public SpriteRoot m_imgTopBG;
	public VerticalUIRoot m_verticalRoot;
	/// <summary>
	/// Night push row; UpdateVerticalUI adds it to or removes it from the first vertical container
	/// depending on the language.
	/// </summary>
	public VerticalUIObject m_nightPush;
	/// <summary>
	/// Push description row; its m_parent is switched between the night push row and that row's own
	/// parent.
	/// </summary>
	public VerticalUIObject m_pushDesc;
	/// <summary>
	/// Index 0 is the BGM slider and 1 the SFX slider; UpdateUI also writes index 2, so the array
	/// needs at least three entries there.
	/// </summary>
	public UISlider[] m_arrSlider;
	/// <summary>
	/// Press targets beside the sliders: index 0 feeds DelegateBGMCollider and index 1 feeds
	/// DelegateSFXCollider.
	/// </summary>
	public UIButton[] m_arrSliderCollider;
	public PackedSprite m_imgFBBtnBgGray;
	public PackedSprite m_imgFBBtnBgBlue;
	public PackedSprite m_imgFBIcon;

	public static bool USE_UNPACK { get { return true; } }

	public Transform m_tmOptionParent;

	/// <summary>
	/// In each On/Off pair the "On" object is active while the option is off, and the "Off" object
	/// while it is on (for example, ChangeBGM_ON hides m_objBGMOnBtn and shows m_objBGMOffBtn).
	/// </summary>
	public GameObject m_objBGMOnBtn;
	public GameObject m_objBGMOffBtn;
	public GameObject m_objSFXOnBtn;
	public GameObject m_objSFXOffBtn;
	public GameObject m_objVibOnBtn;
	public GameObject m_objVibOffBtn;
	public GameObject m_objPushOnBtn;
	public GameObject m_objPushOffBtn;
	public GameObject m_objNoticePushOnBtn;
	public GameObject m_objNoticePushOffBtn;
	public GameObject m_objNightPushOnBtn;
	public GameObject m_objNightPushOffBtn;
	public GameObject m_objAccelOnBtn;
	public GameObject m_objAccelOffBtn;

	public Transform m_tmDeviceRotation;
	public Transform m_tmDevicePush;
	public Transform m_tmOptionIcon;

	public SpriteText m_textBGSound;
	public SpriteText m_textEffectSound;
	public SpriteText m_textVibration;
	public SpriteText m_textAccelation;
	public SpriteText m_textPush;
	public SpriteText m_textNoticePush;
	public SpriteText m_textNightPush;
	public SpriteText m_textNightPushTime;
	public SpriteText m_textTutorial;
	public SpriteText m_textTerms;
	public SpriteText m_textQnA;
	public SpriteText m_textVersion;
	public SpriteText m_textSceneTitle;
	public TextMesh m_textLanguage;
	public SpriteText m_textLanguage2;
	public SpriteRoot m_imgSensorToolTip;

	public UIButton m_btnTutorial;
	public UIButton m_btnTerms;
	public UIButton m_btnHub;
	public UIButton m_btnFacebook;
	public UIButton m_btnGameReset;
	public UIButton m_btnCredit;
	public UIButton m_btnQnA;
	public UIButton m_btnLanguage;

	public Camera GetCamera() { return m_cameraPopup; }

	/// <summary>
	/// Horizontal scale relative to a 640-pixel-wide screen, used to map slider press positions to
	/// volumes.
	/// </summary>
	float m_fRatio;
	/// <summary>
	/// Assigned only when Init runs in a game scene; every use below is behind a
	/// UnityScene.IsInGame check.
	/// </summary>
	InGameProc m_InGameProc;

	/// <summary>
	/// Escape takes the same path as the back button.
	/// </summary>
	public void OnEscape()
	{
		if(D.L) Debug.Log("Scene Escape");
		OnBack();
	}

	public delegate void DelegateHide();
	/// <summary>
	/// Optional callback, run at the end of Hide after the popup is popped and its camera is
	/// scheduled for destruction.
	/// </summary>
	public DelegateHide m_delHide;

	/// <summary>
	/// The first game reset warning popup; OnGameResetWarning opens a new one only while this
	/// reference compares as null.
	/// </summary>
	PopupCamera m_warnigPopup;
	
	/// <summary>
	/// Saving here as well as in OnBack keeps changes made before the popup is destroyed some other
	/// way.
	/// </summary>
	void OnDestroy()
	{
		if(D.L) Debug.Log("PopupOptionV2Camera OnDestroy()");

		OptionInfo.SaveOptionData();
		Instance = null;
	}

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The popup is pushed onto the manager before Init; Hide and OnAchievement pop it again.
	/// </summary>
	void Start()
	{
		PopupCameraManager.Push(this, GetType().ToString());

		Init();
	}

	/// <summary>
	/// Init does layout and text first, then reads the stored options into the UI, and finally
	/// resizes the slider knobs one frame later.
	/// </summary>
	void Init()
	{
		if(UnityScene.IsInGame)
		{
			m_InGameProc = InGameProc.Instance;
		}

		// Example: a 1280-pixel screen gives 2.0; a 480-pixel screen gives 0.75, which is below
		// 0.8 and is replaced by 1.0.
		m_fRatio = Screen.width / 640.0f;

		if(m_fRatio < 0.8f)
			m_fRatio = 1.0f;

		UnityUtil.CheckRenderCamera(this, GetCamera());

		Vector2 vOutScreenResolutionWorldSpace;
		UnityUtil.GetResolutionWorldSpace(GetCamera(), out vOutScreenResolutionWorldSpace);
		UnityUtil.SetButtonScript(this);

		// Makes the top background 1.2 times the screen's world-space width so it covers the full
		// width.
		m_imgTopBG.width = vOutScreenResolutionWorldSpace.x * 1.2f;
		UnityUtil.SetResize3x3(this);
		UnityUtil.SetFullSizeMore(m_imgBG, 1.1f);

		// SetDefaultText only starts a coroutine; UpdateLocalization then sets the hub and
		// Facebook labels at once, and the coroutine sets them again one frame later.
		SetDefaultText();
		UpdateLocalization();
		// UpdateVerticalUI runs here and again at the end of UpdateLocalization; its Contains
		// checks make the second run add or remove nothing extra.
		UpdateVerticalUI();
		SetOptionUI();

		StartCoroutine(InitAfter());
	}

	/// <summary>
	/// Waits one frame before widening the knob colliders.
	/// </summary>
	IEnumerator InitAfter()
	{
		yield return null;
		SetKnobColliderSize();
	}

	/// <summary>
	/// For Korean, shows the night push row, places it after its parent row and attaches the push
	/// description under it; for other languages it hides and removes that row and attaches the
	/// description to the row's parent. The container offset changes with it (3.25 or 7.5) before
	/// positions are recomputed.
	/// </summary>
	void UpdateVerticalUI()
	{
		if(Localization.IsKO)
		{
			m_verticalRoot.m_fContainerOffset = 3.25f;
			m_nightPush.gameObject.SetActive(true);

			if(!m_verticalRoot.m_listContainer[0].m_listVObject.Contains(m_nightPush))
			{
				// Inserts directly after the parent row: if the parent's Index is 4, the night
				// push row goes to position 5.
				m_verticalRoot.m_listContainer[0].m_listVObject.Insert(m_nightPush.m_parent.Index + 1, m_nightPush);
			}

			m_pushDesc.m_parent = m_nightPush;
		}
		else
		{
			m_verticalRoot.m_fContainerOffset = 7.5f;
			m_nightPush.gameObject.SetActive(false);

			m_pushDesc.m_parent = m_nightPush.m_parent;

			if(m_verticalRoot.m_listContainer[0].m_listVObject.Contains(m_nightPush))
			{
				m_verticalRoot.m_listContainer[0].m_listVObject.Remove(m_nightPush);
			}
		}

		m_verticalRoot.UpdateContainerPosition();
	}

	void SetDefaultText()
	{
		StartCoroutine(SetDefaultTextAfter());
	}

	/// <summary>
	/// Sets the hub and Facebook labels from the current login state one frame after Init, then
	/// fits the hub label into at most two lines.
	/// </summary>
	IEnumerator SetDefaultTextAfter()
	{
		yield return null;

		if(Hub2Manager.Instance.IsGuest)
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

		if(Hub2Manager.Instance.IsFacebookAuth)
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

		Localization.ResizeToCustomLineLocalizedText(m_btnHub.spriteText, m_btnHub.spriteText.Text, 2);
	}

	/// <summary>
	/// Widens each slider knob's collider to 1.5 times its width while keeping its height, then
	/// updates the slider's camera.
	/// </summary>
	void SetKnobColliderSize()
	{
		for(int i = 0; i < m_arrSlider.Length; i++)
		{
			m_arrSlider[i].GetKnob().SetColliderSizeFactor(new Vector2(1.5f, 1.0f));
			m_arrSlider[i].UpdateCamera();
		}
	}

	/// <summary>
	/// Each Change*_ON/OFF call below updates the buttons and also writes the same value back to
	/// OptionInfo, so the stored state and the UI agree after this runs.
	/// </summary>
	void SetOptionUI()
	{
		if(D.L) Debug.Log("SetOptionUI()");

		// True when the device reports no vibration support, or when the model name contains
		// "ipad" in any letter case.
		bool bHaveRoundBtnSetting = false;

		if(!SystemInfo.supportsVibration)
		{
			bHaveRoundBtnSetting = true;
		}
		else
		{
			string lower = SystemInfo.deviceModel.ToLower();
			bool bSupportAccelList = lower.Contains("ipad");
			if(bSupportAccelList)
			{
				bHaveRoundBtnSetting = true;
			}
		}

		// BGM
		if(OptionInfo.m_bBGM)
			ChangeBGM_ON();
		else
			ChangeBGM_OFF();
		
		// SFX
		if(OptionInfo.m_bSFX)
			ChangeSFX_ON();
		else
			ChangeSFX_OFF();
		
		// VIBRATE
		if(OptionInfo.bDeviceVib)
			ChangeVIB_ON();
		else
			ChangeVIB_OFF();

		if(OptionInfo.bUseDeviceAccelation)
			ChangeAccel_ON();
		else
			ChangeAccel_OFF();

		// The plugin's agreement values count as on when greater than zero, and OptionInfo is
		// overwritten with them before the buttons are set.
		int iNoticeAgree = PluginManager.Instance.Push_getAgreeNotice();
		int iNightAgree = PluginManager.Instance.Push_getAgreeNight();
		OptionInfo.ChangeNoticePush(iNoticeAgree > 0 ? true : false);
		OptionInfo.ChangeNightPush(iNightAgree > 0 ? true : false);
		SetNoticePushUI(OptionInfo.bUseNoticePush);
		SetNightPushUI(OptionInfo.bUseNightPush);

		bool bUseDevicePush = false;
		// Values 0 and 2 mean device push is off; any other value, for example 1, means on.
		int iPushValue = PluginManager.Instance.Push_getPush();
		if(iPushValue == 0 || iPushValue == 2)
		{
			bUseDevicePush = false;
		}
		else
		{
			bUseDevicePush = true;
		}

		OptionInfo.ChangeDevicePush(bUseDevicePush);
		// PUSH
		if(OptionInfo.bUseDevicePush)
			ChangePush_ON();
		else
			ChangePush_OFF();

		// Init Slider
		StartCoroutine(SetSlider());

		// On devices without vibration, or on iPads, the vibration buttons and label are hidden
		// and the rotation row is moved to x = 0.
		if(bHaveRoundBtnSetting)
		{
			m_objVibOffBtn.SetActive(false);
			m_objVibOnBtn.SetActive(false);
			m_textVibration.Hide(true);

			Vector3 slider1 = m_arrSlider[0].transform.localPosition;
			Vector3 slider2 = m_arrSlider[1].transform.localPosition;
			m_arrSlider[0].transform.localPosition = slider1;
			m_arrSlider[1].transform.localPosition = slider2;
			Vector3 rotLocalPos = m_tmDeviceRotation.localPosition;
			rotLocalPos.x = 0f;
			m_tmDeviceRotation.localPosition = rotLocalPos;
		}
	}


	/// <summary>
	/// Stored volumes are percentages, so 75 becomes 0.75; delegates are attached one frame after
	/// the default values are set, and the current values are assigned after that.
	/// </summary>
	IEnumerator SetSlider()
	{
		m_arrSlider[0].defaultValue = OptionInfo.nVolumeBGM * 0.01f;
		m_arrSlider[1].defaultValue = OptionInfo.nVolumeSFX * 0.01f;
		
		yield return null;

		m_arrSlider[0].AddValueChangedDelegate(ValueChangedDelegateSliderBGM);
		m_arrSlider[1].AddValueChangedDelegate(ValueChangedDelegateSliderSFX);
		m_arrSliderCollider[0].AddInputDelegate(DelegateBGMCollider);
		m_arrSliderCollider[1].AddInputDelegate(DelegateSFXCollider);

		
		m_arrSlider[0].Value = OptionInfo.nVolumeBGM * 0.01f;
		m_arrSlider[1].Value = OptionInfo.nVolumeSFX * 0.01f;
	}

	float m_fLastPlayTime;

	/// <summary>
	/// Converts the slider's 0–1 value to a truncated percentage, so 0.756 gives 75. A reading of 0
	/// is accepted only if the stored volume is 3 or less. Otherwise the slider snaps back: with a
	/// stored 50, dragging to 0 restores 0.5 and keeps the volume at 50.
	/// </summary>
	void ValueChangedDelegateSliderBGM(IUIObject obj)
	{
		int nVol = (int)(m_arrSlider[0].Value*100);
		if(nVol == 0)
		{
			if(OptionInfo.nVolumeBGM > 3)
			{
				nVol = OptionInfo.nVolumeBGM;
				m_arrSlider[0].Value = nVol * 0.01f;
			}
			else
			{
				nVol = 0;
				m_arrSlider[0].Value = 0f;
			}
		}

		ChangeVolumeBGM(nVol);
	}


	/// <summary>
	/// Unlike BGM there is no snap-back at zero; the UI sound plays at most once per 0.2 seconds of
	/// real time, measured against m_fLastPlayTime, while dragging.
	/// </summary>
	void ValueChangedDelegateSliderSFX(IUIObject obj)
	{
		int nVol = (int)(m_arrSlider[1].Value*100);

		ChangeVolumeSFX(nVol);

		float timeNow = Time.realtimeSinceStartup;
		if(timeNow - m_fLastPlayTime > 0.2f)
		{
			m_fLastPlayTime = timeNow;
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		}

	}

	/// <summary>
	/// On a press, maps the press x between 321 and 537 (both scaled by m_fRatio) to a 0–1 rate.
	/// With a ratio of 1, x = 429 gives 108 / 216 = 0.5 and a volume of 50. Rates below 0.2 become
	/// 0 (x = 340 gives 0.088, so 0), and above 0.85 become 1, so presses beyond either end also
	/// clamp.
	/// </summary>
	void DelegateBGMCollider (ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			if(D.L) Debug.Log("DelegateBGMCollider");
			float x = 321f * m_fRatio;
			float xx = 537f * m_fRatio;

			float fLen = xx - x;
			float fRate = (ptr.origPos.x - x) / fLen;

			if(fRate < 0.2f)
				fRate = 0f;
			if(fRate > 0.85f)
				fRate = 1f;
			
			m_arrSlider[0].Value = fRate;
			int nVol = (int)(fRate*100);

			if(D.L) Debug.Log("BGM vol : " + nVol);

			ChangeVolumeBGM(nVol);
		}
	}

	/// <summary>
	/// Same mapping as DelegateBGMCollider, applied to the SFX slider and SFX volume.
	/// </summary>
	void DelegateSFXCollider (ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			if(D.L) Debug.Log("DelegateSFXCollider");
			float x = 321f * m_fRatio;
			float xx = 537f * m_fRatio;
			
			float fLen = xx - x;
			float fRate = (ptr.origPos.x - x) / fLen;

			if(fRate < 0.2f)
				fRate = 0f;
			if(fRate > 0.85f)
				fRate = 1f;

			m_arrSlider[1].Value = fRate;
			int nVol = (int)(fRate*100);
			
			if(D.L) Debug.Log("SFX vol : " + nVol);

			ChangeVolumeSFX(nVol);
		}
	}

	/// <summary>
	/// Stores the volume first, because the in-game sound object is only told to reapply the
	/// setting.
	/// </summary>
	void ChangeVolumeBGM(int nVolume)
	{
		OptionInfo.ChangeVolumeBGM(nVolume);

		if(UnityScene.IsInGame)
		{
			m_InGameProc.m_SoundObject.ChangeVolumeBGM();
		}
	}

	void ChangeVolumeSFX(int nVolume)
	{
		OptionInfo.ChangeVolumeSFX(nVolume);

		if(UnityScene.IsInGame)
		{
			m_InGameProc.m_SoundObject.ChangeVolumeSFX();
		}
	}
	
	void Update()
	{
	}

	/// <summary>
	/// Writes the stored values back onto the sliders, with vibration shown on slider 2 as 1 when
	/// on and 0 when off.
	/// </summary>
	void UpdateUI()
	{
		m_arrSlider[0].Value = OptionInfo.nVolumeBGM * 0.01f;
		m_arrSlider[1].Value = OptionInfo.nVolumeSFX * 0.01f;

		m_arrSlider[2].Value = OptionInfo.bDeviceVib == true ? 1 : 0;
	}

	/// <summary>
	/// Sets every label for the current language, then repositions items whose placement depends on
	/// text width.
	/// </summary>
	void UpdateLocalization()
	{
		m_textSceneTitle.LocalizedText = "#MainTitle_Option";
		m_textBGSound.LocalizedText = "#OptionBackgroundSound";
		m_textEffectSound.LocalizedText = "#OptionEffectSound";
		m_textVibration.LocalizedText = "#OptionVibration";
		m_textAccelation.LocalizedText = "#OptionGameSensor";
		m_textNoticePush.LocalizedText = "#OptionNoticePush";
		m_textPush.LocalizedText = "#OptionGamePush";
		m_textNightPush.LocalizedText = "#OptionNightPush";
		m_textNightPushTime.LocalizedText = "#OptionNightPushTime";
		m_btnGameReset.LocalizedText = "#OptionGameReset";
		m_btnCredit.LocalizedText = "#OptionCredit";
		m_btnQnA.LocalizedText = "#OptionQnA";
		m_btnLanguage.LocalizedText = "#OptionLanguageSetting";

		SpriteTextProperty prop = m_pushDesc.GetTextProperty();
		if(prop != null)
		{
			prop.fMaxwidth = 110f;
		}
		m_pushDesc.SetText("#PushExceptionDesc", prop);

		// Example: a language enum value of 0 looks up "#OptionLanguage1".
		int nLanguageNo = 1 + (int)OptionInfo.eLanguage; // 초기값이 한국어라서 +1.
		m_textLanguage2.Text = Localization.Get ("#OptionLanguage" + nLanguageNo);
		// The TextMesh language label is always hidden and the SpriteText label is shown instead.
		m_textLanguage.gameObject.SetActive(false);
		m_textLanguage2.gameObject.SetActive(true);

		Localization.ResizeToSinglelineLocalizeText(m_textVibration, m_textVibration.Text);
		Localization.ResizeToSinglelineLocalizeText(m_textAccelation, m_textAccelation.Text);
		Transform tmSensorTooltip = m_imgSensorToolTip.transform;
		// Places the tooltip's x at the sensor label's measured width plus half the tooltip's
		// width, so it follows the label's length in each language.
		TransformUtil.LocalPositionX(tmSensorTooltip, m_textAccelation.TotalWidth + m_imgSensorToolTip.width * 0.5f);

		m_textTutorial.LocalizedText = "#OptionTutorial";
		m_textTerms.LocalizedText = "#OptionTerms";
		m_textQnA.LocalizedText = "#OptionQnA";

		string strCopyright = Localization.Get("#Copyright");
		m_textVersion.Text = "V2.4.1 " + strCopyright;

		m_textSceneTitle.UpdateCamera();

		if(Hub2Manager.Instance.IsGuest)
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

		if(Hub2Manager.Instance.IsFacebookAuth)
		{
			m_btnFacebook.LocalizedText = "#FacebookLogout";
		}
		else
		{
			m_btnFacebook.LocalizedText = "#FacebookLogin";
		}

		Vector3 tmOption = m_tmOptionIcon.localPosition;
		Vector3 tmTitle = m_textSceneTitle.transform.localPosition;
		float fSpace = 1.5f;
		// Puts the option icon left of the title: with a title at x = 0 and width 20, the icon's x
		// becomes 0 − 10 − 1.5 = −11.5.
		tmOption.x = tmTitle.x - m_textSceneTitle.TotalWidth * 0.5f - fSpace;
		m_tmOptionIcon.localPosition = tmOption;

		// For every language except US English, these four labels are fitted into at most two
		// lines.
		if(OptionInfo.eLanguage != LANGUAGE_OPTION.EN_US)
		{
			Localization.ResizeToCustomLineLocalizedText(m_btnGameReset.spriteText, m_btnGameReset.spriteText.Text, 2);
			Localization.ResizeToCustomLineLocalizedText(m_btnHub.spriteText, m_btnHub.spriteText.Text, 2);
			Localization.ResizeToCustomLineLocalizedText(m_textTutorial, m_textTutorial.Text, 2);
			Localization.ResizeToCustomLineLocalizedText(m_textTerms, m_textTerms.Text, 2);
		}

		// Runs last so that a language change also shows or hides the night push row.
		UpdateVerticalUI();
	}

	/// <summary>
	/// The command handler hides the popup on either answer; the hide handler does nothing.
	/// </summary>
	void ShowPopup(string msg)
	{
		PopupCamera popup = PopupCamera.Instantiate();
		popup.m_textContents.LocalizedText = msg;
		popup.m_delegateHide = delegate(PopupCamera popup2) {
		};
		popup.m_delegateCommand = delegate(PopupCamera popup2, bool yes) { popup2.Hide(); };
		popup.Show();
	}

	/// <summary>
	/// In a game scene it also starts the ambient sound before the sound object reapplies the BGM
	/// state.
	/// </summary>
	void ChangeBGM_ON()
	{
		if(D.L) Debug.Log("ChangeBGM_ON");

		m_objBGMOnBtn.SetActive(false);
		m_objBGMOffBtn.SetActive(true);
		OptionInfo.ChangeVolumeBGMState(true);

		if(UnityScene.IsInGame)
		{
			m_InGameProc.PlayAmbientSound();
			m_InGameProc.m_SoundObject.ChangeBGMState();
		}
	}
	
	void ChangeBGM_OFF()
	{
		if(D.L) Debug.Log("ChangeBGM_OFF");
		
		m_objBGMOnBtn.SetActive(true);
		m_objBGMOffBtn.SetActive(false);
		OptionInfo.ChangeVolumeBGMState(false);

		if(UnityScene.IsInGame)
		{
			m_InGameProc.m_SoundObject.ChangeBGMState();
		}
	}
	
	void ChangeSFX_OFF()
	{
		if(D.L) Debug.Log("ChangeSFX_OFF");
		
		m_objSFXOnBtn.SetActive(true);
		m_objSFXOffBtn.SetActive(false);
		OptionInfo.ChangeVolumeSFXState(false);

		if(UnityScene.IsInGame)
		{
			m_InGameProc.m_SoundObject.ChangeSFXState();
		}
	}

	void ChangeSFX_ON()
	{
		if(D.L) Debug.Log("ChangeSFX_ON");
		
		m_objSFXOnBtn.SetActive(false);
		m_objSFXOffBtn.SetActive(true);
		OptionInfo.ChangeVolumeSFXState(true);

		if(UnityScene.IsInGame)
		{
			m_InGameProc.m_SoundObject.ChangeSFXState();
		}
	}

	/// <summary>
	/// Vibration changes touch only OptionInfo and the buttons; no in-game object is notified.
	/// </summary>
	void ChangeVIB_OFF()
	{
		if(D.L) Debug.Log("ChangeVIB_OFF");
		
		m_objVibOnBtn.SetActive(true);
		m_objVibOffBtn.SetActive(false);
		OptionInfo.ChangeDeviceVib(false);
	}

	void ChangeVIB_ON()
	{
		if(D.L) Debug.Log("ChangeVIB_ON");
		
		m_objVibOnBtn.SetActive(false);
		m_objVibOffBtn.SetActive(true);
		OptionInfo.ChangeDeviceVib(true);
	}

	/// <summary>
	/// Device push changes only the stored flag and the buttons; unlike notice and night push, this
	/// path does not call UpdatePushState.
	/// </summary>
	void ChangePush_OFF()
	{
		if(D.L) Debug.Log("ChangePUSH_OFF");
		
		m_objPushOnBtn.SetActive(true);
		m_objPushOffBtn.SetActive(false);
		OptionInfo.ChangeDevicePush(false);
	}
	
	void ChangePush_ON()
	{
		if(D.L) Debug.Log("ChangePUSH_ON");

		m_objPushOnBtn.SetActive(false);
		m_objPushOffBtn.SetActive(true);
		OptionInfo.ChangeDevicePush(true);
	}

	void ChangeNoticePush_OFF()
	{
		if(D.L) Debug.Log("ChangeNoticePush_OFF");

		// Turning notices off also shows the night push as off, because night push depends on
		// notices. Both flags are stored as off here: ChangeNoticePush(false) also stores the night
		// flag as off.
		SetNoticePushUI(false);
		SetNightPushUI(false);
		OptionInfo.ChangeNoticePush(false);

		// Sends both agreement flags to the plugin, then shows the toast, which appears only for
		// Korean.
		UpdatePushState();
		ShowPushToast("#ToastNoticePushOff");
	}
	
	/// <summary>
	/// Only the notice buttons are switched here; the night push buttons keep whatever they showed.
	/// </summary>
	void ChangeNoticePush_ON()
	{
		if(D.L) Debug.Log("ChangeNoticePush_ON");

		SetNoticePushUI(true);
		OptionInfo.ChangeNoticePush(true);

		UpdatePushState();
		ShowPushToast("#ToastNoticePushOn");
	}

	void SetNoticePushUI(bool bOn)
	{
		m_objNoticePushOnBtn.SetActive(!bOn);
		m_objNoticePushOffBtn.SetActive(bOn);
	}

	/// <summary>
	/// Refused with an explanatory popup while notice push is off, because night push depends on
	/// it.
	/// </summary>
	void ChangeNightPush_OFF()
	{
		if(CheckNightPushException())
			return;
		
		SetNightPushUI(false);
		OptionInfo.ChangeNightPush(false);

		UpdatePushState();
		ShowPushToast("#ToastNightPushOff");
	}
	
	void ChangeNightPush_ON()
	{
		if(CheckNightPushException())
			return;

		SetNightPushUI(true);
		OptionInfo.ChangeNightPush(true);

		UpdatePushState();
		ShowPushToast("#ToastNightPushOn");
	}

	/// <summary>
	/// Converts both stored flags to 1 or 0 and passes them together to the plugin.
	/// </summary>
	void UpdatePushState()
	{
		int nNotice = OptionInfo.bUseNoticePush ? 1 : 0;
		int nNight = OptionInfo.bUseNightPush ? 1 : 0;
		if(D.L) Debug.LogError("UpdatePushState iNotice = " + nNotice + ", iNight = " + nNight);
		PluginManager.Instance.Push_setAgree(nNotice, nNight);
	}

	/// <summary>
	/// Toasts are shown only when the language is Korean.
	/// </summary>
	void ShowPushToast(string strKeyword)
	{
		if(!Localization.IsKO)
			return;
		
		StartCoroutine(ShowPushToastAfter(strKeyword));
	}

	/// <summary>
	/// Does nothing while m_toast holds a toast. Otherwise it shows the message with today's date
	/// formatted as yyyy-MM-dd, locks input for 3 seconds, then unlocks input and hides the toast.
	/// </summary>
	IEnumerator ShowPushToastAfter(string strKeyword)
	{
		if(m_toast != null)
			yield break;

		var strAgreeDate = UnityUtil.SafeDate8(DateTime.Today, "yyyy-MM-dd");
		string strMsg = Localization.Get(strKeyword, strAgreeDate);
		m_toast = PopupTooltipCamera.Show(strMsg);

		UIManager.SafeLockInput();

		yield return new WaitForSeconds(3.0f);
		
		UIManager.SafeUnlockInput();
		m_toast.Hide();
	}

	PopupTooltipCamera m_toast;
	void SetNightPushUI(bool on)
	{
		m_objNightPushOnBtn.SetActive(!on);
		m_objNightPushOffBtn.SetActive(on);
	}

	/// <summary>
	/// Returns true, after showing a notice popup, when notice push is off; both night push
	/// handlers stop on true.
	/// </summary>
	bool CheckNightPushException()
	{
		if(!OptionInfo.bUseNoticePush)
		{
			PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#NightPushException");
			return true;
		}

		return false;
	}

	/// <summary>
	/// In a game scene, with the sensor currently off and the casting UI shown, it shows a warning
	/// instead of switching on; ChangeAccelBtnOff mirrors this for switching off.
	/// </summary>
	void ChangeAccelBtnOn()
	{
		if(UnityScene.IsInGame && !OptionInfo.bUseDeviceAccelation 
		   && m_InGameProc.m_InGameCastingUI.GetCastingUIState() == CASTING_STATE.Show)
		{
			OnShowSensorWarningPopup();
			return;
		}

		ChangeAccel_ON();
	}

	void ChangeAccelBtnOff()
	{
		if(UnityScene.IsInGame && OptionInfo.bUseDeviceAccelation 
		   && m_InGameProc.m_InGameCastingUI.GetCastingUIState() == CASTING_STATE.Show)
		{
			OnShowSensorWarningPopup();
			return;
		}

		ChangeAccel_OFF();
	}

	void ChangeAccel_ON()
	{
		if(D.L) Debug.Log("ChangeAccel_ON");
		
		m_objAccelOnBtn.SetActive(false);
		m_objAccelOffBtn.SetActive(true);
		OptionInfo.ChangeDeviceAccel(true);
	}

	void ChangeAccel_OFF()
	{
		if(D.L) Debug.Log("ChangeAccel_OFF");
		
		m_objAccelOnBtn.SetActive(true);
		m_objAccelOffBtn.SetActive(false);
		OptionInfo.ChangeDeviceAccel(false);
	}

	/// <summary>
	/// Sets the in-game tutorial state to the casting summary before opening the NPC dialog that
	/// plays it.
	/// </summary>
	void OnTutorial()
	{
		if(D.L) Debug.Log ("OnTutorial");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		UserInfo.eCurrInGameTutorial =  UserInfo.InGameTutorialV2.InGameCasting;
		UserInfo.eCurrInGameCastingTut = UserInfo.InGameCastingTutorial.Summary;

		PopupNpcDialogCamera npcPopup = PopupNpcDialogCamera.Instantiate();
		npcPopup.ShowTutorialDialog(NPC_DIALOG_MODE.InGameTutorial);
	}

	void OnTerms()
	{
		if(D.L) Debug.Log ("OnTerms");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		PluginManager.Instance.ShowTerms();
	}

	void OnQnA()
	{
		if(D.L) Debug.Log("OnQnA");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		Hub2Manager.Instance.ShowDialogInquiry(() => {

		});
	}

	/// <summary>
	/// Restores the defaults: volumes 100, vibration on, sensor off. UpdateUI refreshes only the
	/// sliders, not the on/off button objects.
	/// </summary>
	void OnReset()
	{
		if(D.L) Debug.Log("OnReset");
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		OptionInfo.ChangeVolumeBGM(100);
		OptionInfo.ChangeVolumeSFX(100);
		OptionInfo.ChangeDeviceVib(true);
		OptionInfo.ChangeDeviceAccel(false);
		
		UpdateUI();
	}

	/// <summary>
	/// In a game scene it asks for confirmation before leaving; otherwise it shows the loading
	/// screen and goes to the credits after about half a second.
	/// </summary>
	void OnCredit()
	{
		if(D.L) Debug.Log("OnReset");
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		if(UnityScene.IsInGame)
		{
			OnShowExitPopupCredit();
			return;
		}

		StartCoroutine(OnCreditAfter());
	}

	/// <summary>
	/// "Yes" records the current map as the last one left, resets the time scale to 1, shows the
	/// loading screen, goes to the credits scene and plays the BGM; "No" closes the popup.
	/// </summary>
	void OnShowExitPopupCredit()
	{
		PopupCamera popup = PopupCamera.Instantiate();
		popup.m_delegateHide = delegate(PopupCamera popup2) {
			popup.Hide();
		};
		popup.m_delegateCommand = delegate(PopupCamera p, bool yes) {
			
			if(yes)
			{
				// OnBack reads this ID to decide which scene to return to.
				MapInfo.m_strLastLeaveMapID = MapInfo.currentMap.m_strID;
				Time.timeScale = 1.0f;
				LoadingCamera.BringIn(false);
				UnityScene.GoCredit();
				SoundManager.Instance.PlayBGM();
			}
			else
				popup.Hide();

		};
		
		popup.m_textTitle.LocalizedText = "#IngameWarning";
		popup.m_textContents.LocalizedText = "#IngameOut";
		popup.m_buttonYes.LocalizedText = "#IngameOutTitle";
		popup.ShowForce();
	}

	void OnShowSensorWarningPopup()
	{
		PopupCamera popup = PopupCamera.Instantiate();
		popup.m_delegateHide = delegate(PopupCamera popup2) {
			popup.Hide();
		};
		popup.m_delegateCommand = delegate(PopupCamera p, bool yes) {			
			popup.Hide();			
		};
		
		popup.m_textTitle.LocalizedText = "#IngameWarning";
		popup.m_textContents.LocalizedText = "#IngameSensorWarning";
		popup.m_buttonYes.LocalizedText = "#Error_Done";
		popup.ShowForce();
	}

	/// <summary>
	/// The do-while updates the timer at least once and yields one frame per pass until its 0.5
	/// seconds have run out.
	/// </summary>
	IEnumerator OnCreditAfter()
	{
		LoadingCamera.BringIn(true);
		yield return null;

		TimeHolder timer = new TimeHolder(0.5f);
		do
		{
			timer.Update();
			yield return null;
		} while(timer.IsLive);
		
		UnityScene.GoCredit();
	}

	/// <summary>
	/// Forwards to OnAchievement.
	/// </summary>
	void OnGameCenter()
	{
		OnAchievement();
	}

	/// <summary>
	/// Joins two localized lines with a newline and shows them as a tooltip anchored middle-right
	/// at this object's transform.
	/// </summary>
	void OnSensorOptionHelp()
	{		
		string strKeyword1 = Localization.Get("#OptionAccelSensor_1");
		string strKeyword2 = Localization.Get("#OptionAccelSensor_2");
		string strMessage = string.Format("{0}\n{1}", strKeyword1, strKeyword2); 
		GParticleCamera.ShowToolTip(strMessage, this.transform, TextAnchor.MiddleRight);
	}

	/// <summary>
	/// Saves and hides first. In a game scene it stops there; otherwise it loads the last left map
	/// if that ID is a map, the world scene for "WorldMapScene", or else the main scene.
	/// </summary>
	void OnBack()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		if(D.L) Debug.Log("OnBack");

		OptionInfo.SaveOptionData();

		Hide();

		if(UnityScene.IsInGame)
		{
			return;
		}

		if(GameData.IsMap(MapInfo.m_strLastLeaveMapID))
		{
			LoadingCamera.BringIn(true);
			MapInfo.m_strMapID = MapInfo.m_strLastLeaveMapID;
			UnityScene.GoGame();
		}
		else if("WorldMapScene" == MapInfo.m_strLastLeaveMapID)
		{
			PluginManager.Instance.ShowLoading();
			UnityScene.GoWorld();
		}
		else
		{
			PluginManager.Instance.ShowLoading();
			UnityScene.GoMain();
		}
		
	}

	void ShowChangeLanguageFail()
	{
		PopupCamera.InstantiateSimple("#OptionLanguageSettingFail");
	}

	/// <summary>
	/// The language change work starts only if the selection popup is confirmed.
	/// </summary>
	void OnLanguage()
	{
		PopupSelectLangCamera popup = PopupSelectLangCamera.Instantiate();
		
		if(popup != null)
		{
			popup.m_delegateCommand = delegate (bool bYes) {
				if(bYes)
				{
					StartCoroutine(SelectLanguageAfter());
				}
			};
			popup.Show();
		}
	}

	/// <summary>
	/// Input stays locked while three decrypted chatword files are read one after another. Each
	/// wait loop lasts until that file's callback runs and appends its text: the base file, the
	/// current language's font file, and possibly the earlier language's file. Then the words are
	/// loaded and the labels relocalized.
	/// </summary>
	IEnumerator SelectLanguageAfter()
	{
		UIManager.SafeLockInput();

		bool wait = true;
		string chatword_full_text = string.Empty;
		// base
		string path = Application.persistentDataPath + "/patch_data/chatword_v2.txt";
		PhpManager.Instance.SimpleDecFile(path, (chatword_text) => 
		{
			wait = false;
			chatword_full_text += chatword_text;
		});
		while(wait)
		{
			yield return null;
		}
		
		// The wait flag is reset before each file so each loop waits for its own callback.
		wait = true;
		// new font
		path = Application.persistentDataPath + "/patch_font/" + LanguageOptionHelper.NuFontChatwordFileName(OptionInfo.eLanguage);
		PhpManager.Instance.SimpleDecFile(path, (chatword_text) => 
		{
			wait = false;
			chatword_full_text += chatword_text;
		});
		while(wait)
		{
			yield return null;
		}

		// 직전 선택 언어가 무엇이었던간에, 해당 언어의 chatword 는 무조건 추가.
		if(UserInfo.ExtraProhibitChatwordLanguage != LANGUAGE_OPTION.null_language && UserInfo.ExtraProhibitChatwordLanguage != OptionInfo.eLanguage)
		{
			wait = true;
			path = Application.persistentDataPath + "/patch_font/" + LanguageOptionHelper.NuFontChatwordFileName(UserInfo.ExtraProhibitChatwordLanguage);
			PhpManager.Instance.SimpleDecFile(path, (chatword_text) => 
			                                  {
				wait = false;
				chatword_full_text += chatword_text;
			});
			while(wait)
			{
				yield return null;
			}
		}

		FishingChat.LoadChatProhibitedWordFromPatch(chatword_full_text);

		UpdateLocalization();
		UIManager.SafeUnlockInput();

		// The shortcut data is cleared and input locked again before the request is sent; the
		// response handler unlocks input whatever the result.
		FishingReqChangeLanguage request = new FishingReqChangeLanguage();
		UserInfo.SocialNetworkShortcutData.Clear();
		UIManager.SafeLockInput();

		PhpManager.Instance.SendRequest(request, (FishingResChangeLanguage res) =>
			{
				UIManager.SafeUnlockInput();
			}
		);
	}

	/// <summary>
	/// Guests get the hub login view; logged-in users are logged out.
	/// </summary>
	void OnHub()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		if(Hub2Manager.Instance.IsGuest)
		{
			PluginManager.Instance.ShowHubLoginView();
		}
		else
		{
			Hub2Manager.Instance.Request_Logout();
		}
	}


	/// <summary>
	/// Refused with a popup in a game scene. Guests get the login view; otherwise input is locked
	/// for 0.3 seconds and the Facebook dialog opens, and its callback relocalizes the labels and
	/// clears the friend invite cache.
	/// </summary>
	void OnFacebook()
	{
		if(D.L) Debug.Log("OnFacebook");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		if(UnityScene.IsInGame)
		{
			PopupCamera.InstantiateSimple("#FBConnectFail_InGameError");
			return;
		}

		if(Hub2Manager.Instance.IsGuest)
		{
			PluginManager.Instance.ShowHubLoginView();
		}
		else
		{
			PluginManager.LockInputTimer (0.3f);
            Hub2Manager.Instance.ShowEditFacebookDialog((isConnect) => {
				UpdateLocalization();
				PopupFriendV3InviteCamera.ClearCache();
			});	
		}
	}
	
	/// <summary>
	/// First of two confirmations: "Yes" here opens OnGameReset's popup, and only "Yes" there sends
	/// the reset request.
	/// </summary>
	void OnGameResetWarning()
	{
		if(m_warnigPopup != null)
			return;

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		if(D.L) Debug.LogWarning("OnGameResetWarning");

		PluginManager.LockInputTimer (0.5f);
		PopupCamera popup = PopupCamera.Instantiate();
		m_warnigPopup = popup;
		popup.m_delegateHide = delegate(PopupCamera popup2) {};
		popup.m_delegateCommand = (popup2, yes) => {
			popup.Hide();
			
			if(!yes)
				return;
			
			OnGameReset();
		};
		popup.m_textContents.LocalizedText = "#PopupGameReset";
		popup.m_buttonYes.LocalizedText = "#OptionGameReset";
		popup.m_textTitle.LocalizedText = "#OptionGameReset";
		popup.Show();
	}

	/// <summary>
	/// After the server confirms, it resets the local user data and goes to the first scene; on a
	/// failed response it shows the protocol error and stays.
	/// </summary>
	void OnGameReset()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		if(D.L) Debug.LogWarning("OnGameReset");
		
		PopupCamera popup = PopupCamera.Instantiate();
		popup.m_delegateHide = delegate(PopupCamera popup2) {};
		popup.m_delegateCommand = (popup2, yes) => {
			popup.Hide();

			if(!yes)
				return;

			FishingReqGameReset request = new FishingReqGameReset();
			PhpManager.Instance.SendRequest(request, (FishingResGameReset res) =>
				{
				if(res.IsReturnFail)
				{
					PopupCamera.ShowProtocolErrorMsg(res);
					return;
				}

				UserInfo.Instance.GameReset();
				
				UnityScene.GoFirst();
			});
		};
		popup.m_textContents.LocalizedText = "#PopupGameReset";
		popup.m_buttonYes.LocalizedText = "#OptionGameReset";
		popup.m_textTitle.LocalizedText = "#OptionGameReset";
		popup.Show();
	}

	/// <summary>
	/// Loads and creates the popup prefab from Resources, destroying the new object if it has no
	/// PopupOptionV2Camera component; the new object's Awake and Start then register and initialize
	/// it.
	/// </summary>
	static void Instantiate() 
	{
		UnityEngine.Object prefab = Resources.Load("UI/PopupPanel/PopupOptionV2Camera");
		if(null == prefab && D.L)
			Debug.LogError("Resources.Load(PopupOptionV2Camera) fail");

		GameObject obj = GameObject.Instantiate(prefab) as GameObject;
		PopupOptionV2Camera cs = obj.GetComponent<PopupOptionV2Camera>();

		if(null == cs)
		{
			if(D.L)
				Debug.LogError("Resources.Load(PopupOptionV2Camera) -> GetComponent<PopupOptionV2Camera>() fail");

			GameObject.Destroy(obj);
		}

		#region PRELOAD
		// Also loads the NPC dialog prefab; the result is only checked for a log message and is
		// not kept.
		prefab = Resources.Load("UI/NPC_DialogPanel/NPC_DialogUI");
		if(null == prefab && D.L)
			Debug.LogError("Resources.Load(PopupOptionV2Camera) fail");
		#endregion
	}

	/// <summary>
	/// Plays the popup sound, then creates the popup.
	/// </summary>
	public static void InstantiateAndShow(bool bPopup)
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		Instantiate();
	}

	/// <summary>
	/// Pops from the manager, then destroys the camera object: immediately in a game scene,
	/// otherwise after 0.3 seconds.
	/// </summary>
	void Hide()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		PopupCameraManager.Pop(this);

		if(UnityScene.IsInGame)
		{
			Destroy(GetCamera().gameObject);
		}
		else
		{
			Destroy(GetCamera().gameObject, 0.3f);
		}

		if(m_delHide != null)
			m_delHide();
	}

	/// <summary>
	/// Records this object's name with AchievementInfo and pops from the manager, but does not
	/// destroy the popup before going to the achievement scene.
	/// </summary>
	void OnAchievement()
	{
		if(D.L) Debug.Log("OnAchievement");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		AchievementInfo.SetOldCamera(gameObject.name);
		if(D.L) Debug.Log(AchievementInfo.GetOldCameraName());
		PopupCameraManager.Pop(this);
		UnityScene.GoAchievement();
	}
}
