/*
 * Runs the reel-button panel of the skill practice scene. It turns touches on a reel spool button
 * and horizontal swipes into reeling, jerk and boost actions, and animates the button through a
 * table of per-state update methods. Start fills a table of 23 delegates indexed by
 * REEL_UI_ANI_STATE. Each Update runs ProcessInput, then Animate, which calls the delegate for the
 * current state. Most states hand over through SetReelUIAniState, while some assign
 * m_eReelUIAniState directly and skip its guards. LoadReelButton must have finished before
 * reeling, effect and spool-area code runs, because it creates the button, handle, spool bounds
 * and particle systems they use.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

public class InGameSkillPanel : MonoBehaviour
{
	/// <summary>
	/// Invoked by ShowReelButtonInTutorialAfter once the panel has been moved to the input layer.
	/// </summary>
	public delegate void DelegateShowReelBtnAfter();

	/// <summary>
	/// Backing int for m_eReelBtnState, the last pointer event seen on the spool, or Press forced
	/// by ProcessInput.
	/// </summary>
	private BCryptInt __eReelBtnState = new BCryptInt();

	/// <summary>
	/// Backing int for m_eReelUIAniState; the value is used directly as the index into
	/// m_delReelUIAniFunc, so the enum order must match the table built in Start.
	/// </summary>
	private BCryptInt __eReelUIAniState = new BCryptInt(crypt: true);

	public PackedSprite m_spriteCastDefault;

	public PackedSprite m_spriteCastForEng;

	/// <summary>
	/// Set in Init to either the English or the default cast sprite, depending on the language
	/// option.
	/// </summary>
	public PackedSprite m_spriteCast;

	public PackedSprite m_spritePush;

	public PackedSprite m_spriteReelButton;

	public PackedSprite m_spriteDeviceRotation;

	public PackedSprite m_spriteStunDir;

	public InGameSwipeDir m_spriteSwipeDir;

	public PackedSprite m_spriteSwipeBG;

	public PackedSprite m_spriteStart;

	public Transform m_tmJerkingDir;

	public UIStateToggleBtn m_uitBtnJerkingArrow;

	public GameObject m_objRecord;

	public SpriteRoot m_imgRecordBackground;

	public SpriteRoot m_imgRecordBackground2;

	public SpriteText m_textRecord;

	public SpriteText m_textRecordShadow;

	/// <summary>
	/// Degrees the handle turns per unit of growth in the fish's virtual distance when line runs
	/// out; a gain of 0.5 in one frame turns it 60 degrees.
	/// </summary>
	private float m_fReelSpeed = 120f;

	private float m_fJerkDirTime;

	private float m_fTexScrollTime;

	private Material m_mtrlSwipeWindT;

	private Material m_mtrlSwipeWindB;

	/// <summary>
	/// Screen position where the current jerk swipe began; Vector2.zero means no start has been
	/// recorded yet.
	/// </summary>
	private Vector2 m_vOriDispPos = Vector2.zero;

	private Vector2 m_vDevDispPos = Vector2.zero;

	/// <summary>
	/// Panel local position captured when the reel loads, with x forced to 0; restored by
	/// ResetReelButtonPos and used with z -7 by ActiveReelButtonInTutorial.
	/// </summary>
	private Vector3 m_vOrgInGameSkillPanelPos = Vector3.zero;

	private InGameSkillProc m_InGameProc;

	private UIPanel m_panel;

	[HideInInspector]
	public bool m_bReelBtnDn;

	/// <summary>
	/// Virtual distance seen on the previous frame; GetMoveDist subtracts it to get the per-frame
	/// change.
	/// </summary>
	private float m_fPrevDist;

	/// <summary>
	/// Rate passed to SimpleFeedbackFloat when the button returns after a jerk or stun; set to 19
	/// on entering those return states.
	/// </summary>
	private float m_fReturnSpeed;

	private bool m_bReelRightSide;

	private bool m_bReelScaleUp;

	private float m_fAutoReelingSpeed;

	/// <summary>
	/// Vibration amplitude, its drop per 0.15 s step, and the timer that counts toward the next
	/// step.
	/// </summary>
	private float m_fVibAmp;

	private float m_fDecAmpVal;

	private float m_fAccumTime;

	/// <summary>
	/// Delay timer shared by the Inactive, HitWater and vibration states; each state resets it when
	/// it finishes.
	/// </summary>
	private float m_fAccumInactiveTime;

	/// <summary>
	/// Phase angle in degrees fed to Mathf.Sin for the vibration offset, and the amount added to it
	/// each frame.
	/// </summary>
	private Vector3 m_vAngle;

	private Vector3 m_vAngleIncVal;

	/// <summary>
	/// Reel turn for this frame and the running total since the last reset; both are read from
	/// outside through GetReelRotAngle and GetReelTotRotAngle.
	/// </summary>
	private float m_fRotAngle;

	private float m_fTotRotAngle;

	private float m_fReelSoundAng;

	/// <summary>
	/// Reciprocal of the UI camera pixel width, so a swipe length becomes a fraction of the screen
	/// width.
	/// </summary>
	private float m_fInvScreenWidth;

	private Vector3 m_vLineBreak;

	/// <summary>
	/// Set when a swipe passes the jerk threshold in the fish's direction. It is cleared by
	/// Hooking, by the end of Vibrating and when a press interrupts Vibrating.
	/// </summary>
	private bool m_bJerkOK;

	/// <summary>
	/// When set, the jerk and stun states call CheckBoostInput each frame to look for a touch on
	/// the spool; it is cleared once one is found.
	/// </summary>
	private bool m_bCheckBoostInput;

	private Transform m_tmLineBreak;

	private UIButton m_btnReelSpool;

	private UIButton m_btnFishInfo;

	private Transform m_tmReelButton;

	private Transform m_tmReelSpool;

	private Transform m_tmSwipeDir;

	private Transform m_tmSwipeBG;

	private GameObject m_objReelButton;

	private PackedSprite m_spriteReelHandle;

	private Transform m_tmReelHandle;

	private GameObject m_objMapFishInfo;

	private GameObject m_objMapFishInfoBG;

	/// <summary>
	/// Scale targets for the reel button: resting size, floor for the eased shrink, and peak of the
	/// press pulse.
	/// </summary>
	private float m_fReelScaleOrg;

	private float m_fReelScaleMin;

	private float m_fReelScaleMax;

	private float m_fFlickerTime;

	private Camera m_uiCamera;

	/// <summary>
	/// World-space rectangle around m_vReelBtnCenter that reaches one spool width and height on
	/// each side; CheckReelArea and CheckBoostInput test touches against it.
	/// </summary>
	private Vector2 m_vSpoolBtnMin;

	private Vector2 m_vSpoolBtnMax;

	/// <summary>
	/// Static, so it keeps its value across reloads; LoadReelButton only updates it when the
	/// button's world x lies within 0.1 of zero.
	/// </summary>
	private static Vector3 m_vReelBtnCenter = Vector3.zero;

	private ParticleSystem m_TouchParticleSys;

	private ParticleSystem m_AuraParticleSys;

	private ParticleSystem m_RotateParticleSys;

	/// <summary>
	/// Per-state update table, filled in Start and indexed by the numeric value of
	/// m_eReelUIAniState.
	/// </summary>
	private ReelUIAniFunc[] m_delReelUIAniFunc;

	private TimeAnimation m_aniShowRecordObject;

	public REEL_BTN_STATE m_eReelBtnState
	{
		get
		{
			return (REEL_BTN_STATE)__eReelBtnState.val;
		}
		set
		{
			__eReelBtnState.val = (int)value;
		}
	}

	/// <summary>
	/// The private setter means outside code can change the state only through SetReelUIAniState,
	/// which applies the transition checks.
	/// </summary>
	public REEL_UI_ANI_STATE m_eReelUIAniState
	{
		get
		{
			return (REEL_UI_ANI_STATE)__eReelUIAniState.val;
		}
		private set
		{
			__eReelUIAniState.val = (int)value;
		}
	}

	public Transform _TestCode => m_tmReelSpool;

	public float _TestCode3 => m_fFlickerTime;

	private float _TestCode4 => m_fAutoReelingSpeed;

	/// <summary>
	/// TimeAnimation callback. v is the alpha applied to both backgrounds and the record text, and
	/// the shadow is black at that same alpha. At EndHide the object moves to the Hide layer, and
	/// at BeginShow to Show_NoInput, so it is drawn but takes no input.
	/// </summary>
	private void DelegateAniShowRecordObject(float v, TimeAnimation.Ani ani)
	{
		Color color = m_imgRecordBackground.Color;
		color.a = v;
		m_imgRecordBackground.Color = color;
		color = m_imgRecordBackground2.Color;
		color.a = v;
		m_imgRecordBackground2.Color = color;
		color = m_textRecord.Color;
		color.a = v;
		m_textRecord.Color = color;
		Color color2 = new Color(0f, 0f, 0f, v);
		m_textRecordShadow.Color = color2;
		switch (ani)
		{
		case TimeAnimation.Ani.EndHide:
			UnityUtil.SetLayerRecursively(m_objRecord, UnityLayer.Hide);
			break;
		case TimeAnimation.Ani.BeginShow:
			UnityUtil.SetLayerRecursively(m_objRecord, UnityLayer.Show_NoInput);
			break;
		}
	}

	/// <summary>
	/// Init runs first because it finds the UI camera and builds the record animation that Update
	/// uses. The UI state starts as ReadyToCast. Each table slot number must equal its enum value,
	/// because AnimateReelUI indexes the table by the state cast to uint.
	/// </summary>
	private void Start()
	{
		if (D.L)
		{
			Debug.LogError("InGameSkillPanel Start");
		}
		Init();
		m_panel = base.gameObject.GetComponent<UIPanel>();
		if (m_panel == null && D.L)
		{
			Debug.LogError("m_panel null");
		}
		m_eReelUIAniState = REEL_UI_ANI_STATE.ReelUIReadyToCast;
		m_delReelUIAniFunc = new ReelUIAniFunc[23];
		m_delReelUIAniFunc[0] = UpdateReelUIIdle;
		m_delReelUIAniFunc[1] = UpdateReelUIReady;
		m_delReelUIAniFunc[2] = UpdateReelUIReadyToCast;
		m_delReelUIAniFunc[3] = UpdateReelUICastGageStart;
		m_delReelUIAniFunc[4] = UpdateReelUIWaitForCast;
		m_delReelUIAniFunc[5] = UpdateReelUIWindUp;
		m_delReelUIAniFunc[6] = UpdateReelUICasting;
		m_delReelUIAniFunc[7] = UpdateReelUIHitWater;
		m_delReelUIAniFunc[8] = UpdateReelUIWaiting;
		m_delReelUIAniFunc[9] = UpdateReelUIHooking;
		m_delReelUIAniFunc[10] = UpdateReelUIActive;
		m_delReelUIAniFunc[11] = UpdateReelUIPressActive;
		m_delReelUIAniFunc[12] = UpdateReelUIActiveScaleUp;
		m_delReelUIAniFunc[13] = UpdateReelUIActiveScaleDown;
		m_delReelUIAniFunc[14] = UpdateReelUIInactive;
		m_delReelUIAniFunc[15] = UpdateReelUIJerking;
		m_delReelUIAniFunc[16] = UpdateReelUIJerkingBack;
		m_delReelUIAniFunc[17] = UpdateReelUIVibrating;
		m_delReelUIAniFunc[18] = UpdateReelUIStunFire;
		m_delReelUIAniFunc[19] = UpdateReelUIStunBack;
		m_delReelUIAniFunc[20] = UpdateReelUIStunVibrating;
		m_delReelUIAniFunc[21] = UpdateReelUIStunEnd;
		m_delReelUIAniFunc[22] = UpdateReelUIRetry;
	}

	/// <summary>
	/// Input is handled before animation, so a press is seen by the state handlers in the same
	/// frame. In the Select skill state the record fade is frozen. Once it has fully shown, the
	/// record text is refreshed every frame.
	/// </summary>
	private void Update()
	{
		ProcessInput();
		Animate();
		if (SkillManager.eSkillState == SKILL_STATE.Select)
		{
			return;
		}
		m_aniShowRecordObject.Update();
		if (m_aniShowRecordObject.IsShowComplete)
		{
			SetRecordValue(SkillInfo.m_fRecord);
		}
	}

	/// <summary>
	/// Value type 1 triggers the distance check and any other type the time check. The formatted
	/// value goes to both the text and its shadow. If no table data exists, it logs and leaves the
	/// text as it was.
	/// </summary>
	private void SetRecordValue(float fRecord)
	{
		SkillPracticeDesignTableData tableData = SkillInfo.GetTableData(SkillInfo.GetCurrSkillType());
		if (tableData == null)
		{
			if (D.L)
			{
				Debug.LogError("SkillPracticeRecordData is null");
			}
			return;
		}
		switch (tableData.m_iValueType)
		{
		case 1:
			SkillInfo.CheckDistanceUpdate();
			break;
		default:
			SkillInfo.CheckTimeUpdate();
			break;
		}
		string valueString = PopupSkillRecordCamera.GetValueString(tableData.m_iValueType, fRecord);
		m_textRecord.Text = valueString;
		m_textRecordShadow.Text = valueString;
	}

	/// <summary>
	/// Resets input flags and scale targets, grabs the skill proc singleton and the camera tagged
	/// UICamera. It then places the reel sprite at z 1 and the cast, start and push sprites at z 0
	/// on the same reel button position.
	/// </summary>
	private void Init()
	{
		m_bJerkOK = false;
		m_bReelBtnDn = false;
		m_bCheckBoostInput = false;
		m_eReelBtnState = REEL_BTN_STATE.Invalid;
		m_fReelScaleOrg = 1f;
		m_fReelScaleMin = 1f;
		m_fReelScaleMax = 1.2f;
		m_fAutoReelingSpeed = 0f;
		m_fFlickerTime = 0f;
		m_fAccumInactiveTime = 0f;
		m_InGameProc = Singleton<InGameSkillProc>.Instance;
		m_uiCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
		// A 720-pixel-wide camera gives 1/720, so a 180-pixel swipe becomes the ratio 0.25.
		m_fInvScreenWidth = 1f / m_uiCamera.pixelWidth;
		Transform transform = m_spriteReelButton.transform;
		Vector3 vReelButtonPos = TackleData.vReelButtonPos;
		vReelButtonPos.z = 1f;
		transform.localPosition = vReelButtonPos;
		UnityUtil.SetQuarterImageToCircle(m_spriteReelButton);
		vReelButtonPos = TackleData.vReelButtonPos;
		vReelButtonPos.z = 0f;
		m_spriteCastForEng.Hide(true);
		m_spriteCastDefault.Hide(true);
		if (OptionInfo.eLanguage == LANGUAGE_OPTION.EN_US)
		{
			m_spriteCast = m_spriteCastForEng;
		}
		else
		{
			m_spriteCast = m_spriteCastDefault;
		}
		m_spriteCast.transform.localPosition = vReelButtonPos;
		m_spriteStart.transform.localPosition = vReelButtonPos;
		m_spritePush.transform.localPosition = vReelButtonPos;
		m_spriteStart.Hide(true);
		m_spritePush.Hide(true);
		m_tmSwipeDir = m_spriteSwipeDir.transform;
		m_tmSwipeBG = m_spriteSwipeBG.transform;
		// Orthographic size times aspect is half the visible width; with size 160 and aspect
		// 0.5625 the swipe background becomes 90 units wide.
		float x = m_uiCamera.orthographicSize * m_uiCamera.aspect;
		m_spriteSwipeBG.SetSize(x, m_spriteSwipeBG.height);
		m_fTexScrollTime = 0f;
		m_tmJerkingDir.gameObject.SetActive(value: false);
		// 0.3-second fade for the record panel; HideJust starts it hidden.
		m_aniShowRecordObject = new TimeAnimation(0.3f, DelegateAniShowRecordObject);
		m_aniShowRecordObject.HideJust();
	}

	private void OnTutNext()
	{
		if (D.L)
		{
			Debug.Log("OnTutNext");
		}
	}

	public void ShowPanel(float fDelay = 0f)
	{
		StartCoroutine(ShowPanelAfter(fDelay));
	}

	private IEnumerator ShowPanelAfter(float fDelay)
	{
		yield return new WaitForSeconds(fDelay);
		m_panel.BringIn();
	}

	public void HidePanel()
	{
		m_panel.Dismiss();
	}

	/// <summary>
	/// Destroys any previous button first; its handle and effects are its children and go with it.
	/// The new prefab arrives in the loader callback. On success the callback parents the button to
	/// this panel, adds the handle, computes the spool bounds, loads the effects and hooks spool
	/// input.
	/// </summary>
	public void LoadReelButton(string strReelID)
	{
		if ((bool)m_objReelButton)
		{
			Object.Destroy(m_objReelButton);
			m_tmReelButton = null;
		}
		ItemLoader.LoadReelBtn(this, strReelID, delegate(ReelBtnLoadResult result)
		{
			m_objReelButton = result.go;
			if (m_objReelButton == null)
			{
				if (D.L)
				{
					Debug.LogError("LoadReelButton fail. " + result.strID);
				}
			}
			else
			{
				m_tmReelButton = m_objReelButton.transform;
				m_tmReelButton.parent = GetTransform();
				m_tmReelButton.localScale = new Vector3(m_fReelScaleOrg, m_fReelScaleOrg, 1f);
				m_tmReelButton.localPosition = TackleData.vReelButtonPos;
				// The handle is parented to the button so RotateAround on the button position
				// spins it about the button's center.
				GameObject goReelHandle = Object.Instantiate(Resources.Load("UI/InGamePanel/Re_Handle")) as GameObject;
				if (goReelHandle == null && D.L)
				{
					Debug.LogError("Couldn't Load Reel Handle");
				}
				m_tmReelHandle = goReelHandle.transform;
				m_tmReelHandle.parent = m_tmReelButton;
				m_tmReelHandle.localScale = Vector3.one;
				m_tmReelHandle.localPosition = new Vector3(0f, 25f, 2f);
				m_spriteReelHandle = goReelHandle.GetComponent<PackedSprite>();
				m_vOrgInGameSkillPanelPos = GetTransform().localPosition;
				m_vOrgInGameSkillPanelPos.x = 0f;
				UnityUtil.GetChild(m_tmReelButton, "ReelSpool", out Transform transform);
				m_btnReelSpool = transform.GetComponent<UIButton>();
				m_tmReelSpool = m_btnReelSpool.transform;
				Vector3 position = m_objReelButton.transform.position;
				// With a center of (0, -100) and a 40 by 40 spool, the valid touch area becomes x
				// in (-40, 40) and y in (-140, -60).
				if (MathUtil.IsFloatValueEqual(position.x, 0f, 0.1f))
				{
					m_vReelBtnCenter = position;
				}
				m_vSpoolBtnMin.x = m_vReelBtnCenter.x - m_btnReelSpool.width;
				m_vSpoolBtnMin.y = m_vReelBtnCenter.y - m_btnReelSpool.height;
				m_vSpoolBtnMax.x = m_vReelBtnCenter.x + m_btnReelSpool.width;
				m_vSpoolBtnMax.y = m_vReelBtnCenter.y + m_btnReelSpool.height;
				m_tmSwipeDir.gameObject.SetActive(value: false);
				LoadReelEffect();
				m_btnReelSpool.AddInputDelegate(InputReelButton);
				ResetReelButtonPosition();
			}
		});
	}

	/// <summary>
	/// Instantiates the aura, rotate and touch effects under the reel button. Each is played and
	/// then stopped at once, so all three stay idle until a press or ActiveReelBoostEffect starts
	/// them.
	/// </summary>
	public void LoadReelEffect()
	{
		string path = "Effect/Prefabs/feb_aura";
		GameObject goAura = Object.Instantiate(Resources.Load(path)) as GameObject;
		goAura.transform.parent = m_tmReelButton;
		Vector3 localPosition = Vector3.zero;
		localPosition.z = -1f;
		goAura.transform.localPosition = localPosition;
		m_AuraParticleSys = goAura.GetComponent<ParticleSystem>();
		m_AuraParticleSys.Play();
		m_AuraParticleSys.Stop();
		path = "Effect/Prefabs/feb_rotate";
		GameObject goRotate = Object.Instantiate(Resources.Load(path)) as GameObject;
		goRotate.transform.parent = m_tmReelButton;
		localPosition = Vector3.zero;
		localPosition.z = 0.5f;
		goRotate.transform.localPosition = localPosition;
		m_RotateParticleSys = goRotate.GetComponent<ParticleSystem>();
		m_RotateParticleSys.Play();
		m_RotateParticleSys.Stop();
		path = "Effect/Prefabs/eff_touch";
		GameObject goTouch = Object.Instantiate(Resources.Load(path)) as GameObject;
		goTouch.transform.parent = m_tmReelButton;
		localPosition = Vector3.zero;
		localPosition.z = 0.5f;
		goTouch.transform.localPosition = localPosition;
		m_TouchParticleSys = goTouch.GetComponent<ParticleSystem>();
		m_TouchParticleSys.Play();
		m_TouchParticleSys.Stop();
	}

	/// <summary>
	/// Clears reel angles, press and boost flags and the inactive timer, then stops every effect;
	/// the null checks let it run before LoadReelEffect. m_fPrevDist is set to the current virtual
	/// distance, so the next frame's move distance starts from zero.
	/// </summary>
	public void Reset()
	{
		if (D.L)
		{
			Debug.Log("Reset()");
		}
		m_fRotAngle = 0f;
		m_fTotRotAngle = 0f;
		m_fReelSoundAng = 0f;
		m_fAutoReelingSpeed = 0f;
		m_bReelBtnDn = false;
		m_bCheckBoostInput = false;
		ResetFlickeringVariable();
		m_fAccumInactiveTime = 0f;
		if ((bool)m_AuraParticleSys)
		{
			m_AuraParticleSys.Stop();
		}
		if ((bool)m_RotateParticleSys)
		{
			m_RotateParticleSys.Stop();
		}
		if ((bool)m_TouchParticleSys)
		{
			m_TouchParticleSys.Stop();
		}
		ActiveReelBoostEffect(bActive: false);
		m_fPrevDist = TargetFishInfo.m_fVirtualDist;
	}

	public void ResetFlickeringVariable()
	{
		m_fFlickerTime = 0f;
	}

	/// <summary>
	/// Reset runs before the virtual distances are zeroed, so m_fPrevDist keeps the old distance.
	/// The next move distance is then zero or negative, which never spins the handle.
	/// </summary>
	public void Ready()
	{
		Reset();
		InGameInfo.m_bStunDamaged = false;
		TargetFishInfo.m_fVirtualDist = 0f;
		TargetFishInfo.m_fMaxVirtualDist = 0f;
		m_spriteReelButton.Hide(true);
		m_eReelUIAniState = REEL_UI_ANI_STATE.ReelUIReady;
	}

	public float GetReelRotAngle()
	{
		return m_fRotAngle;
	}

	public float GetReelTotRotAngle()
	{
		return m_fTotRotAngle;
	}

	public Transform GetTransform()
	{
		return base.transform;
	}

	private void DestroyMapFishInfo()
	{
		if ((bool)m_objMapFishInfo)
		{
			Object.Destroy(m_objMapFishInfo);
		}
		if ((bool)m_objMapFishInfoBG)
		{
			Object.Destroy(m_objMapFishInfoBG);
		}
	}

	/// <summary>
	/// Maps spool pointer events to button state. RELEASE and TAP share one handler, RELEASE_OFF
	/// has its own, and DRAG only records the state.
	/// </summary>
	private void InputReelButton(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.PRESS:
			m_eReelBtnState = REEL_BTN_STATE.Press;
			UpdateReelButtonPress(ptr.origPos);
			break;
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.TAP:
			m_eReelBtnState = REEL_BTN_STATE.Release;
			UpdateReelButtonRelease();
			break;
		case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
			m_eReelBtnState = REEL_BTN_STATE.ReleaseOff;
			UpdateReelButtonReleaseOff();
			break;
		case POINTER_INFO.INPUT_EVENT.DRAG:
			m_eReelBtnState = REEL_BTN_STATE.Drag;
			break;
		}
	}

	/// <summary>
	/// Tells the player the aquarium is full; answering yes in DelegateCommand sets the open-list
	/// flag and goes to the aquarium scene.
	/// </summary>
	private void ShowPopup()
	{
		PopupCamera popupCamera = PopupCamera.Instantiate();
		popupCamera.m_delegateHide = DelegateHide;
		popupCamera.m_delegateCommand = DelegateCommand;
		popupCamera.m_textContents.characterSize = 4.8f;
		Localization.SetSpriteText(popupCamera.m_textContents, "#AquaFull");
		Localization.SetSpriteText(popupCamera.m_buttonYes, "#AquaFullButton");
		popupCamera.Show();
	}

	private void DelegateHide(PopupCamera _popup)
	{
	}

	private void DelegateCommand(PopupCamera popup, bool yes)
	{
		popup.Hide();
		if (yes)
		{
			AquaInfo.m_bOpenAquaList = true;
			UnityScene.GoAquarium();
		}
	}

	/// <summary>
	/// Always returns false; device tilt is not used for casting here.
	/// </summary>
	public bool UpdateAccelationCasting(Quaternion qRodRotation)
	{
		return false;
	}

	/// <summary>
	/// Always sets the held flag and returns true. In Ready it plays the press sound and touch
	/// effect and starts the wind-up state. In Braking or Fighting it zeroes the frame angle,
	/// starts the boost for the current cycle, pulses the button and swaps the releasing sound for
	/// the reeling sound. Other states only set the flag and show the sprite.
	/// </summary>
	public bool UpdateReelButtonPress(Vector3 vPos)
	{
		m_bReelBtnDn = true;
		switch (m_InGameProc.m_eSkillState)
		{
		case SKILL_STATE.Ready:
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
			m_TouchParticleSys.Play();
			// the press winds the rod up to cast, as the tilt does in the fishing scene
			m_InGameProc.m_RodObject.SetRodState(ROD_STATE.WindUp);
			// WindUp hides the prompts on the next frame and asks for PressActive, which moves the
			// skill from Ready to Casting.
			SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIWindUp);
			break;
		case SKILL_STATE.Braking:
		case SKILL_STATE.Fighting:
			m_fRotAngle = 0f;
			m_TouchParticleSys.Play();
			InputFightingCycle(bPress: true);
			SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIPressActive);
			m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.Reeling);
			m_InGameProc.StopEffectSound(INGAME_EFFECT_SOUND.ReelReleasing);
			break;
		}
		m_spriteReelButton.Hide(false);
		return true;
	}

	private void ShowNotEnoughEnergy()
	{
		ShowEnergyShop();
	}

	/// <summary>
	/// Two-choice confirmation: the first yes opens the energy shop and the second opens the hub
	/// login view.
	/// </summary>
	private void ShowReconfirm()
	{
		PopupSimpleConfirmCamera popupSimpleConfirmCamera = PopupSimpleConfirmCamera.Instantiate();
		popupSimpleConfirmCamera.Init("#GuestReconfirmTitle", "#GuestReconfirmDesc", "#GuestReconfirmInfo", "#GuestReconfirmWarning");
		popupSimpleConfirmCamera.Show();
		popupSimpleConfirmCamera.m_delCommand = delegate(PopupSimpleConfirmCamera p, bool bYes1, bool bYes2)
		{
			p.Hide();
			if (bYes1)
			{
				ShowEnergyShop();
			}
			else if (bYes2)
			{
				PluginManager.Instance.ShowHubLoginView();
			}
		};
	}

	private void ShowEnergyShop()
	{
		if (D.L)
		{
			Debug.Log("ShowEnergyShop");
		}
		PopupEnergyV2Camera popupEnergyV2Camera = PopupEnergyV2Camera.Instantiate();
		popupEnergyV2Camera.m_delegateClose = DelegatePopupEnergyClose;
		popupEnergyV2Camera.Show();
	}

	/// <summary>
	/// Forces the tension warning to Safe and sets the gauge to a fixed share of capacity; with a
	/// quantity of 50 this gives 40 here and 10 in SetSafeLowTension.
	/// </summary>
	private void SetSafeHighTension()
	{
		m_InGameProc.m_InGameTensionWarning.SetTensionWarningState(TENSION_WARNING_STATE.Safe);
		EquipInfo.m_fCurrTensionGage = EquipInfo.m_fTensionQuantity * 0.8f;
		EquipInfo.m_fCurrTensionRatio = 0.8f;
	}

	private void SetSafeLowTension()
	{
		m_InGameProc.m_InGameTensionWarning.SetTensionWarningState(TENSION_WARNING_STATE.Safe);
		EquipInfo.m_fCurrTensionGage = EquipInfo.m_fTensionQuantity * 0.2f;
		EquipInfo.m_fCurrTensionRatio = 0.2f;
	}

	/// <summary>
	/// Groggy cycle: a release only ends the line distance effect. TempGroggy and Stun cycles: a
	/// press starts the boost effect, and a release stops it and ends the line effect. Other cycles
	/// do nothing.
	/// </summary>
	private void InputFightingCycle(bool bPress)
	{
		switch (TargetFishInfo.m_eCycleState)
		{
		case FIGHTING_CYCLE_STATE.GroggyCycle:
			if (!bPress)
			{
				m_InGameProc.m_InGameFishingInfo.SetLineDistEffect(LINE_DIST_EFFECT.End);
			}
			break;
		case FIGHTING_CYCLE_STATE.TempGroggyCycle:
		case FIGHTING_CYCLE_STATE.StunCycle:
			if (bPress)
			{
				ActiveReelBoostEffect(bActive: true);
				break;
			}
			ActiveReelBoostEffect(bActive: false);
			m_InGameProc.m_InGameFishingInfo.SetLineDistEffect(LINE_DIST_EFFECT.End);
			break;
		}
	}

	/// <summary>
	/// On activation it re-enables and plays the aura and rotate systems only if needed. On
	/// deactivation it disables their GameObjects instead of stopping them, so the next activation
	/// has to re-enable them.
	/// </summary>
	public void ActiveReelBoostEffect(bool bActive)
	{
		if (bActive)
		{
			if (!m_AuraParticleSys.gameObject.active)
			{
				m_AuraParticleSys.gameObject.active = true;
			}
			if (!m_AuraParticleSys.isPlaying)
			{
				m_AuraParticleSys.Play();
			}
			if (!m_RotateParticleSys.gameObject.active)
			{
				m_RotateParticleSys.gameObject.active = true;
			}
			if (!m_RotateParticleSys.isPlaying)
			{
				m_RotateParticleSys.Play();
			}
		}
		else
		{
			if ((bool)m_AuraParticleSys)
			{
				m_AuraParticleSys.gameObject.SetActive(value: false);
			}
			if ((bool)m_RotateParticleSys)
			{
				m_RotateParticleSys.gameObject.SetActive(value: false);
			}
		}
	}

	/// <summary>
	/// Only moves from Idle to Inactive, restarting the 1.5-second delay before the button fades.
	/// </summary>
	private void InputReelUIInactive()
	{
		switch (m_eReelUIAniState)
		{
		case REEL_UI_ANI_STATE.ReelUIIdle:
			m_fAccumInactiveTime = 0f;
			SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIInactive);
			break;
		}
	}

	/// <summary>
	/// In Braking or Fighting, clearing the angles stops the reel and handle at once. In Ready it
	/// only hides the sprite and clears the held flag.
	/// </summary>
	public void UpdateReelButtonRelease()
	{
		switch (m_InGameProc.m_eSkillState)
		{
		case SKILL_STATE.Ready:
			break;
		case SKILL_STATE.Braking:
		case SKILL_STATE.Fighting:
			ResetRotAngle();
			InputFightingCycle(bPress: false);
			m_InGameProc.StopEffectSound(INGAME_EFFECT_SOUND.Reeling);
			break;
		}
		m_spriteReelButton.Hide(true);
		m_bReelBtnDn = false;
	}

	private void UpdateTutReelButtonRelease()
	{
	}

	private void DelegatePopupEnergyClose()
	{
	}

	/// <summary>
	/// Same handling as a normal release, for a touch that ends off the spool.
	/// </summary>
	private void UpdateReelButtonReleaseOff()
	{
		switch (m_InGameProc.m_eSkillState)
		{
		case SKILL_STATE.Ready:
			break;
		case SKILL_STATE.Braking:
		case SKILL_STATE.Fighting:
			ResetRotAngle();
			InputFightingCycle(bPress: false);
			m_InGameProc.StopEffectSound(INGAME_EFFECT_SOUND.Reeling);
			break;
		}
		m_spriteReelButton.Hide(true);
		m_bReelBtnDn = false;
	}

	/// <summary>
	/// When input is locked, nothing runs, not even reeling. A held flag without a Press or Drag
	/// state means CheckBoostInput set it; the state is then forced to Press and dropped unless the
	/// touch lies inside the spool rectangle. Reeling runs every frame. The first touch's end
	/// clears the swipe origin. Exceptions from the touch API are swallowed.
	/// </summary>
	private void ProcessInput()
	{
		if (InGameData.bInputLock)
		{
			return;
		}
		if (!InGameInfo.m_bStunDamaged && m_bReelBtnDn && m_eReelBtnState != REEL_BTN_STATE.Press && m_eReelBtnState != REEL_BTN_STATE.Drag)
		{
			m_eReelBtnState = REEL_BTN_STATE.Press;
			if (!CheckReelArea())
			{
				m_bReelBtnDn = false;
			}
		}
		ProcessInputReeling();
		try
		{
			if (Input.touchCount < 1)
			{
				return;
			}
			switch (Input.GetTouch(0).phase)
			{
			case TouchPhase.Ended:
				m_vOriDispPos = Vector2.zero;
				break;
			}
		}
		catch (Exception)
		{
		}
		// Swipes are tracked only while the jerk window is open and no jerk has succeeded yet.
		if (!InGameInfo.m_bRodJerkTime || InGameInfo.m_bRodJerkSuccess)
		{
			return;
		}
		try
		{
			if (Input.touchCount < 1)
			{
				return;
			}
			switch (Input.GetTouch(0).phase)
			{
			case TouchPhase.Began:
				m_vOriDispPos = Input.GetTouch(0).position;
				break;
			case TouchPhase.Moved:
				// If the Began phase was missed, for example because the touch started before the
				// window opened, the first Moved position becomes the origin.
				if (m_vOriDispPos == Vector2.zero)
				{
					m_vOriDispPos = Input.GetTouch(0).position;
				}
				m_vDevDispPos = Input.GetTouch(0).position;
				UpdateDisplayDrag(m_vOriDispPos, m_vDevDispPos);
				break;
			}
		}
		catch (Exception)
		{
		}
	}

	private void ResetRotAngle()
	{
		m_fRotAngle = 0f;
		m_fTotRotAngle = 0f;
		m_fReelSoundAng = 0f;
	}

	private void ProcessInputReeling()
	{
		switch (m_InGameProc.m_eSkillState)
		{
		case SKILL_STATE.Braking:
		case SKILL_STATE.Fighting:
			UpdateReeling();
			break;
		}
	}

	public void ResetTotalAngle()
	{
		m_fTotRotAngle = 0f;
	}

	/// <summary>
	/// Held: 360 × autoReel × deltaTime, so autoReel 2 at 0.02 s gives 14.4 degrees this frame. Not
	/// held but stunned or jerk-succeeded: 40% of that, 5.76 degrees. Otherwise both angles drop to
	/// zero.
	/// </summary>
	private void UpdateReeling()
	{
		if (m_bReelBtnDn)
		{
			m_fRotAngle = Time.deltaTime * 360f * EquipInfo.m_fAutoReel;
			m_fTotRotAngle += m_fRotAngle;
		}
		else if (InGameInfo.m_bStunDamaged || InGameInfo.m_bRodJerkSuccess)
		{
			m_fRotAngle = Time.deltaTime * 360f * EquipInfo.m_fAutoReel * 0.4f;
			m_fTotRotAngle += m_fRotAngle;
		}
		else
		{
			m_fRotAngle = 0f;
			m_fTotRotAngle = 0f;
		}
	}

	private void UpdateDisplayDrag(Vector2 vOriPos, Vector2 vDevPos)
	{
		switch (m_InGameProc.m_eSkillState)
		{
		case SKILL_STATE.Braking:
		case SKILL_STATE.Fighting:
			if (InGameInfo.m_bRodJerkTime)
			{
				ProcessJerkInput(vOriPos.x, vDevPos.x);
			}
			break;
		}
	}

	/// <summary>
	/// Ignored during the power-zone tutorial or after a success. The swipe must pass the threshold
	/// in the fish's direction. A success sets the shared flags, damages the fish, hides the
	/// arrows, starts the Jerking animation and switches rod, line and sound.
	/// </summary>
	private void ProcessJerkInput(float fOrgPosX, float fDevicePosX)
	{
		if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd && UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGamePowerZone)
		{
			return;
		}
		if (InGameInfo.m_bRodJerkSuccess)
		{
			return;
		}
		// On a 720-pixel screen, moving from 200 to 400 gives 0.278; with a 0.2 threshold that
		// succeeds if the fish moves right, while a fish moving left needs about -0.278.
		float fSwipeRatio = (fDevicePosX - fOrgPosX) * m_fInvScreenWidth;
		if (TargetFishInfo.m_bMoveRight)
		{
			if (fSwipeRatio > InGameData.fPortraitJerkRatio)
			{
				m_bJerkOK = true;
			}
		}
		else if (fSwipeRatio < 0f - InGameData.fPortraitJerkRatio)
		{
			m_bJerkOK = true;
		}
		if (!m_bJerkOK)
		{
			return;
		}
		m_bCheckBoostInput = true;
		InGameInfo.m_bRodJerkSuccess = true;
		if (SkillInfo.GetCurrSkillType() == 1)
		{
			SkillInfo.StartYankingPractice();
		}
		VibrationSingleton.Instance.Vibe(800L);
		AchievementInfo.UpdateAchievementJerking();
		ResetTotalAngle();
		DecreaseFishHealth();
		Show(MAIN_PANEL_CTRL.LeftDir, bShow: false);
		Show(MAIN_PANEL_CTRL.RightDir, bShow: false);
		SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIJerking);
		m_InGameProc.m_RodObject.SetRodState(ROD_STATE.Jerking);
		m_InGameProc.m_FishLineObject.SetLineState(LINE_STATE.Straight);
		m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.JerkOK);
	}

	/// <summary>
	/// In the jerking tutorial at JerkingOK it deals no damage and only advances the tutorial step.
	/// Otherwise the damage is power × damageConst plus the rod and reel jerk options: power 10,
	/// const 2, rod 5 × 0.1 and reel 4 × 0.2 give 21.3. The virtual distance always drops by 10% of
	/// the run-away distance, for example 3 when that is 30.
	/// </summary>
	private void DecreaseFishHealth()
	{
		if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameJerking && UserInfo.eCurrInGameJerkingTut == UserInfo.InGameJerkingTutorial.JerkingOK)
		{
			UserInfo.eCurrInGameJerkingTut = UserInfo.InGameJerkingTutorial.Fighting;
		}
		else
		{
			EquipAbilityInfo currentAbility = EquipInfo.currentAbility;
			float fJerkingOptionDamage = 0f;
			fJerkingOptionDamage += currentAbility.BaseRodDamageNoUpgrade * currentAbility.RodOptionDamageJerking;
			fJerkingOptionDamage += currentAbility.BaseReelDamageNoUpgrade * currentAbility.ReelOptionDamageJerking;
			float fJerkingBasicDamage = EquipInfo.m_fPower * TackleData.fDamageConst;
			FightingUtil.DecreaseHealth(fJerkingBasicDamage + fJerkingOptionDamage);
			if (D.L)
			{
				Debug.LogError("fJerkingOptionDamage=" + fJerkingOptionDamage + ", fJerkingBasicDamage=" + fJerkingBasicDamage);
			}
		}
		TargetFishInfo.m_fVirtualDist -= TargetFishInfo.m_fRunAwayDist * 0.1f;
	}

	public bool IsSwipeDirActive()
	{
		return m_tmSwipeDir.gameObject.activeSelf;
	}

	public bool IsStunDirActive()
	{
		return m_spriteStunDir.gameObject.activeSelf;
	}

	/// <summary>
	/// LeftDir and RightDir configure the jerk arrow, swipe background and swipe hint as mirror
	/// images through their rotations. Positions are set even when hiding, while the timers and
	/// hint animation restart only when showing.
	/// </summary>
	public void Show(MAIN_PANEL_CTRL eCtrl, bool bShow)
	{
		switch (eCtrl)
		{
		case MAIN_PANEL_CTRL.LeftDir:
			m_tmJerkingDir.gameObject.SetActive(bShow);
			m_tmJerkingDir.localPosition = new Vector3(0f, 10f, 0f);
			m_tmJerkingDir.eulerAngles = new Vector3(0f, 180f, 0f);
			m_uitBtnJerkingArrow.SetToggleState(0);
			m_uitBtnJerkingArrow.transform.localPosition = new Vector3(10f, 0f, 1f);
			m_tmSwipeBG.gameObject.SetActive(bShow);
			m_tmSwipeBG.eulerAngles = new Vector3(0f, 0f, 180f);
			m_tmSwipeDir.gameObject.SetActive(bShow);
			if (bShow)
			{
				m_fJerkDirTime = 0f;
				m_fTexScrollTime = 0f;
				m_tmSwipeDir.eulerAngles = new Vector3(0f, 0f, 90f);
				m_tmSwipeDir.localPosition = new Vector3(16f, -64.8f, 0f);
				m_spriteSwipeDir.PlayAnim(0);
			}
			break;
		case MAIN_PANEL_CTRL.RightDir:
			m_tmJerkingDir.gameObject.SetActive(bShow);
			m_tmJerkingDir.localPosition = new Vector3(0f, 10f, 0f);
			m_tmJerkingDir.eulerAngles = new Vector3(0f, 0f, 0f);
			m_uitBtnJerkingArrow.SetToggleState(0);
			m_uitBtnJerkingArrow.transform.localPosition = new Vector3(7f, 0f, -1f);
			m_tmSwipeBG.gameObject.SetActive(bShow);
			m_tmSwipeBG.eulerAngles = new Vector3(0f, 0f, 0f);
			m_tmSwipeDir.gameObject.SetActive(bShow);
			if (bShow)
			{
				m_fJerkDirTime = 0f;
				m_fTexScrollTime = 0f;
				m_tmSwipeDir.eulerAngles = new Vector3(0f, 0f, -90f);
				m_tmSwipeDir.localPosition = new Vector3(-16f, -64.8f, 0f);
				m_spriteSwipeDir.PlayAnim(1);
			}
			break;
		case MAIN_PANEL_CTRL.StunDir:
			m_spriteStunDir.transform.gameObject.SetActive(bShow);
			m_spriteStunDir.Hide(!bShow);
			if (bShow)
			{
				m_spriteStunDir.PlayAnim(0);
			}
			break;
		case MAIN_PANEL_CTRL.ReelEffect:
			ActiveReelBoostEffect(bShow);
			break;
		}
	}

	public void Animate()
	{
		AnimateReelHandle();
		AnimateReelUI();
		AnimateWindTexScroll();
	}

	/// <summary>
	/// Runs only in Casting, Braking or Fighting. A reel turn spins the handle one way. When line
	/// runs out while not held and outside the jerk window, it spins the other way at m_fReelSpeed
	/// per distance unit with the releasing sound. m_fPrevDist is updated every such frame so the
	/// difference stays per-frame.
	/// </summary>
	private void AnimateReelHandle()
	{
		switch (m_InGameProc.m_eSkillState)
		{
		case SKILL_STATE.Casting:
		case SKILL_STATE.Braking:
		case SKILL_STATE.Fighting:
		{
			float moveDist = GetMoveDist();
			if (m_fRotAngle > 0f)
			{
				RotateReelHandle();
			}
			if (!m_bReelBtnDn && !InGameInfo.m_bRodJerkTime && moveDist > 0f)
			{
				m_tmReelHandle.RotateAround(m_tmReelButton.position, new Vector3(0f, 0f, 1f), moveDist * m_fReelSpeed);
				m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.ReelReleasing);
			}
			m_fPrevDist = TargetFishInfo.m_fVirtualDist;
			break;
		}
		}
	}

	/// <summary>
	/// Returns 0 during the jerking tutorial's PreSummary step so the handle holds still; otherwise
	/// it returns the per-frame change in virtual distance.
	/// </summary>
	private float GetMoveDist()
	{
		if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd)
		{
			return TargetFishInfo.m_fVirtualDist - m_fPrevDist;
		}
		if (UserInfo.eCurrInGameJerkingTut == UserInfo.InGameJerkingTutorial.PreSummary)
		{
			return 0f;
		}
		return TargetFishInfo.m_fVirtualDist - m_fPrevDist;
	}

	/// <summary>
	/// In the groggy, temp-groggy and stun cycles the handle turns at 3× the reel angle, otherwise
	/// at 0.7×; 14.4 degrees becomes 43.2 or 10.08. The negative sign makes it turn opposite to the
	/// line-out spin.
	/// </summary>
	private void RotateReelHandle()
	{
		switch (TargetFishInfo.m_eCycleState)
		{
		case FIGHTING_CYCLE_STATE.GroggyCycle:
		case FIGHTING_CYCLE_STATE.TempGroggyCycle:
		case FIGHTING_CYCLE_STATE.StunCycle:
			m_tmReelHandle.RotateAround(m_tmReelButton.position, new Vector3(0f, 0f, 1f), (0f - m_fRotAngle) * 3f);
			break;
		default:
			m_tmReelHandle.RotateAround(m_tmReelButton.position, new Vector3(0f, 0f, 1f), (0f - m_fRotAngle) * 0.7f);
			break;
		}
	}

	/// <summary>
	/// The null check lets state handlers call this before the reel button has loaded.
	/// </summary>
	public void ResetReelButtonPosition()
	{
		if (m_tmReelButton != null)
		{
			m_tmReelButton.localPosition = TackleData.vReelButtonPos;
		}
	}

	public void ActiveReelButtonInTutorial()
	{
		Vector3 vOrgInGameSkillPanelPos = m_vOrgInGameSkillPanelPos;
		vOrgInGameSkillPanelPos.z = -7f;
		GetTransform().localPosition = vOrgInGameSkillPanelPos;
	}

	public void ResetReelButtonPos()
	{
		GetTransform().localPosition = m_vOrgInGameSkillPanelPos;
	}

	public void ShowReelButtonInTutorial(DelegateShowReelBtnAfter delShowAfter)
	{
		StartCoroutine(ShowReelButtonInTutorialAfter(delShowAfter));
	}

	/// <summary>
	/// Waits 0.1 seconds, moves the panel and its children to the input layer, and only then runs
	/// the caller's callback.
	/// </summary>
	private IEnumerator ShowReelButtonInTutorialAfter(DelegateShowReelBtnAfter delShowAfter)
	{
		yield return new WaitForSeconds(0.1f);
		UnityUtil.SetLayerRecursively(GetTransform(), UnityLayer.Show_Input);
		delShowAfter();
	}

	public void HideReelButtonInTutorial()
	{
		UnityUtil.SetLayerRecursively(GetTransform(), UnityLayer.Hide);
	}

	/// <summary>
	/// Requesting the current state does nothing. Active is refused during the jerk and stun
	/// animations. PressActive is refused in Active and the same animations except Vibrating, which
	/// a press may interrupt. Entering PressActive while the skill is Ready moves it to Casting.
	/// Handlers that assign m_eReelUIAniState directly bypass these checks.
	/// </summary>
	public void SetReelUIAniState(REEL_UI_ANI_STATE eState)
	{
		if (m_eReelUIAniState == eState)
		{
			return;
		}
		switch (eState)
		{
		case REEL_UI_ANI_STATE.ReelUIActive:
			if (!IsReelUIActiveOk())
			{
				return;
			}
			break;
		case REEL_UI_ANI_STATE.ReelUIPressActive:
			if (!IsReelUIPressActiveOk())
			{
				return;
			}
			if (m_InGameProc.m_eSkillState == SKILL_STATE.Ready)
			{
				m_InGameProc.ChangeSkillState(SKILL_STATE.Casting);
			}
			break;
		}
		m_eReelUIAniState = eState;
	}

	private bool IsReelUIActiveOk()
	{
		switch (m_eReelUIAniState)
		{
		case REEL_UI_ANI_STATE.ReelUIJerking:
		case REEL_UI_ANI_STATE.ReelUIJerkingBack:
		case REEL_UI_ANI_STATE.ReelUIVibrating:
		case REEL_UI_ANI_STATE.ReelUIStunFire:
		case REEL_UI_ANI_STATE.ReelUIStunBack:
		case REEL_UI_ANI_STATE.ReelUIStunVibrating:
			return false;
		default:
			return true;
		}
	}

	/// <summary>
	/// Allowing Vibrating lets a press cut the post-jerk shake short; as a side effect it clears
	/// m_bJerkOK and advances the jerking tutorial.
	/// </summary>
	private bool IsReelUIPressActiveOk()
	{
		switch (m_eReelUIAniState)
		{
		case REEL_UI_ANI_STATE.ReelUIVibrating:
			m_bJerkOK = false;
			if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameJerking && UserInfo.eCurrInGameJerkingTut == UserInfo.InGameJerkingTutorial.JerkingOK)
			{
				UserInfo.eCurrInGameJerkingTut = UserInfo.InGameJerkingTutorial.Fighting;
			}
			return true;
		case REEL_UI_ANI_STATE.ReelUIActive:
		case REEL_UI_ANI_STATE.ReelUIJerking:
		case REEL_UI_ANI_STATE.ReelUIJerkingBack:
		case REEL_UI_ANI_STATE.ReelUIStunFire:
		case REEL_UI_ANI_STATE.ReelUIStunBack:
		case REEL_UI_ANI_STATE.ReelUIStunVibrating:
			return false;
		default:
			return true;
		}
	}

	/// <summary>
	/// A state value outside the 23 filled slots would throw here.
	/// </summary>
	private void AnimateReelUI()
	{
		m_delReelUIAniFunc[(uint)m_eReelUIAniState]();
	}

	private void UpdateReelUIIdle()
	{
	}

	/// <summary>
	/// Runs for one frame: restores scale, color and position, shows and plays the start prompt,
	/// then parks in ReadyToCast, whose handler does nothing.
	/// </summary>
	private void UpdateReelUIReady()
	{
		SetReelScale(m_fReelScaleOrg);
		AnimateReelAlphaUp();
		ResetReelButtonPosition();
		m_spriteCast.Hide(true);
		m_spritePush.Hide(true);
		m_spriteStart.Hide(false);
		m_spriteStart.PlayAnim(0);
		if (OptionInfo.bUseDeviceAccelation)
		{
		}
		SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIReadyToCast);
	}

	private void UpdateReelUIReadyToCast()
	{
	}

	private void UpdateReelUICastGageStart()
	{
	}

	private IEnumerator UpdateReelUICastGageStartAfter()
	{
		yield return null;
	}

	/// <summary>
	/// While m_bReelScaleUp is set the button grows toward the maximum at 1.5 per second and clears
	/// the flag on reaching it; afterwards it shrinks back to the resting size.
	/// </summary>
	private void UpdateReelUIWaitForCast()
	{
		if (m_bReelScaleUp)
		{
			if (AnimateReelScaleUp(m_fReelScaleMax, 1.5f))
			{
				m_bReelScaleUp = false;
			}
		}
		else
		{
			AnimateReelScaleDown(m_fReelScaleOrg, 1.5f);
		}
	}

	private void UpdateReelUIWindUp()
	{
		m_spriteStart.Hide(true);
		m_spriteCast.Hide(true);
		m_spritePush.Hide(true);
		m_spriteReelButton.Hide(true);
		SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIPressActive);
	}

	/// <summary>
	/// Fades the reel to the gray 0.35 alpha while spinning the handle at 1500 degrees per second.
	/// </summary>
	private void UpdateReelUICasting()
	{
		if (!(m_tmReelHandle == null))
		{
			AnimateReelAlphaDown();
			m_tmReelHandle.RotateAround(m_tmReelButton.position, new Vector3(0f, 0f, 1f), Time.deltaTime * 1500f);
		}
	}

	/// <summary>
	/// After a one-second delay and a completed fade, the timer resets; the state stays HitWater,
	/// so the handle keeps creeping backwards at 15 degrees per second until another caller changes
	/// the state.
	/// </summary>
	private void UpdateReelUIHitWater()
	{
		if (!(m_tmReelHandle == null))
		{
			m_fAccumInactiveTime += Time.deltaTime;
			if (m_fAccumInactiveTime > 1f && AnimateReelAlphaDown())
			{
				m_fAccumInactiveTime = 0f;
				SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIHitWater);
			}
			m_tmReelHandle.RotateAround(m_tmReelButton.position, new Vector3(0f, 0f, 1f), Time.deltaTime * -15f);
		}
	}

	private void UpdateReelUIWaiting()
	{
		if (!(m_tmReelHandle == null))
		{
			m_tmReelHandle.RotateAround(m_tmReelButton.position, new Vector3(0f, 0f, 1f), Time.deltaTime * -15f);
		}
	}

	/// <summary>
	/// One-frame setup for Vibrating. With amplitude 1 and a drop of 0, the amplitude never falls
	/// below zero, so this shake goes on until a press or another state replaces it. The phase
	/// advances 69 and 83 degrees per frame.
	/// </summary>
	private void UpdateReelUIHooking()
	{
		m_fVibAmp = 1f;
		m_fDecAmpVal = 0f;
		m_fAccumTime = 0f;
		m_bJerkOK = false;
		if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameJerking && UserInfo.eCurrInGameJerkingTut == UserInfo.InGameJerkingTutorial.JerkingOK)
		{
			UserInfo.eCurrInGameJerkingTut = UserInfo.InGameJerkingTutorial.Fighting;
		}
		m_vAngle = Vector3.zero;
		m_vAngleIncVal = Vector3.zero;
		m_vAngleIncVal.x = 69f;
		m_vAngleIncVal.y = 83f;
		AnimateReelAlphaUp();
		SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIVibrating);
	}

	private void UpdateReelUIActive()
	{
		SetReelScale(m_fReelScaleOrg);
		AnimateReelAlphaUp();
		ResetReelButtonPosition();
		SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIIdle);
	}

	/// <summary>
	/// One frame of pulse growth, then ActiveScaleUp continues to 1.2 and ActiveScaleDown returns
	/// to 1, each taking about 0.13 s at 1.5 per second.
	/// </summary>
	private void UpdateReelUIPressActive()
	{
		AnimateReelScaleUp(m_fReelScaleMax, 1.5f);
		AnimateReelAlphaUp();
		ResetReelButtonPosition();
		SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIActiveScaleUp);
	}

	private void UpdateReelUIActiveScaleUp()
	{
		if (AnimateReelScaleUp(m_fReelScaleMax, 1.5f))
		{
			SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIActiveScaleDown);
		}
	}

	private void UpdateReelUIActiveScaleDown()
	{
		if (AnimateReelScaleDown(m_fReelScaleOrg, 1.5f))
		{
			SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIIdle);
		}
	}

	/// <summary>
	/// After 1.5 s without input, the button eases to the minimum scale and the dim alpha; it
	/// returns to Idle only when both have finished.
	/// </summary>
	private void UpdateReelUIInactive()
	{
		m_fAccumInactiveTime += Time.deltaTime;
		if (m_fAccumInactiveTime > 1.5f)
		{
			bool bScaleDone = AnimateReelScaleDown();
			bool bAlphaDone = AnimateReelAlphaDown();
			if (bScaleDone && bAlphaDone)
			{
				m_fAccumInactiveTime = 0f;
				SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIIdle);
			}
		}
	}

	/// <summary>
	/// Moves 11 world units per frame, not per second, toward the fish's side. From x 0 it reaches
	/// 11, 22, 33, then 44, which clamps to 35 and starts the return with boost checking enabled.
	/// </summary>
	private void UpdateReelUIJerking()
	{
		Vector3 position = m_tmReelButton.position;
		if (TargetFishInfo.m_bMoveRight)
		{
			position.x += 11f;
			if (position.x > 35f)
			{
				position.x = 35f;
				m_fReturnSpeed = 19f;
				m_bCheckBoostInput = true;
				SetReelScale(m_fReelScaleOrg);
				m_eReelUIAniState = REEL_UI_ANI_STATE.ReelUIJerkingBack;
			}
		}
		else
		{
			position.x -= 11f;
			if (position.x < -35f)
			{
				position.x = -35f;
				m_fReturnSpeed = 19f;
				m_bCheckBoostInput = true;
				SetReelScale(m_fReelScaleOrg);
				m_eReelUIAniState = REEL_UI_ANI_STATE.ReelUIJerkingBack;
			}
		}
		m_tmReelButton.position = position;
		AnimateReelScaleDown(m_fReelScaleOrg, 1.5f);
	}

	/// <summary>
	/// Eases back past center toward -15 or 15 and stops at -5 or 5. The starting phase of 270 or
	/// 90 degrees gives sin = -1 or +1, so at amplitude 5 the shake begins at that same ±5 offset.
	/// The amplitude then drops by 1.5 every 0.15 s.
	/// </summary>
	private void UpdateReelUIJerkingBack()
	{
		CheckBoostInput();
		bool bStopped = false;
		Vector3 position = m_tmReelButton.position;
		if (TargetFishInfo.m_bMoveRight)
		{
			position.x = MathUtil.SimpleFeedbackFloat(position.x, -15f, Time.deltaTime, m_fReturnSpeed);
			if (position.x < -5f)
			{
				position.x = -5f;
				m_vAngle = Vector3.zero;
				m_vAngle.x = 270f;
				m_vAngleIncVal = Vector3.zero;
				m_vAngleIncVal.x = 45f;
				bStopped = true;
			}
		}
		else
		{
			position.x = MathUtil.SimpleFeedbackFloat(position.x, 15f, Time.deltaTime, m_fReturnSpeed);
			if (position.x > 5f)
			{
				position.x = 5f;
				m_vAngle = Vector3.zero;
				m_vAngle.x = 90f;
				m_vAngleIncVal = Vector3.zero;
				m_vAngleIncVal.x = 45f;
				bStopped = true;
			}
		}
		if (bStopped)
		{
			m_fVibAmp = 5f;
			m_fDecAmpVal = 1.5f;
			m_fAccumTime = 0f;
			m_eReelUIAniState = REEL_UI_ANI_STATE.ReelUIVibrating;
			if (D.L)
			{
				Debug.Log("REEL_UI_ANI_STATE.ReelUIVibrating");
			}
		}
		m_tmReelButton.position = position;
	}

	/// <summary>
	/// The amplitude falls 5, 3.5, 2, 0.5, then -1 after five 0.15-second steps, about 0.75 s, and
	/// the button goes back to Idle. A 45-degree step completes one swing every 8 frames.
	/// </summary>
	private void UpdateReelUIVibrating()
	{
		CheckBoostInput();
		m_vAngle += m_vAngleIncVal;
		m_fAccumTime += Time.deltaTime;
		if (m_fAccumTime > 0.15f)
		{
			m_fAccumTime = 0f;
			m_fVibAmp -= m_fDecAmpVal;
			if (m_fVibAmp < 0f)
			{
				if (m_bJerkOK)
				{
					m_bJerkOK = false;
				}
				ResetReelButtonPosition();
				m_fAccumInactiveTime = 0f;
				SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIIdle);
			}
		}
		Vector3 vInBracket = Vector3.zero;
		vInBracket.x = Mathf.Sin(m_vAngle.x * ((float)Math.PI / 180f)) * m_fVibAmp;
		vInBracket.y = TackleData.vReelButtonPos.y;
		vInBracket.z = m_tmReelButton.localPosition.z;
		m_tmReelButton.localPosition = vInBracket;
		AnimateReelScaleDown(m_fReelScaleOrg, 1.5f);
	}

	/// <summary>
	/// Rises 11 units per frame until it passes y = -30. It then clamps there, enables boost
	/// checking, starts a camera shake of strength 1 and moves on to StunBack.
	/// </summary>
	private void UpdateReelUIStunFire()
	{
		Vector3 position = m_tmReelButton.position;
		position.y += 11f;
		if (position.y > -30f)
		{
			position.y = -30f;
			m_fReturnSpeed = 19f;
			m_bCheckBoostInput = true;
			SetReelScale(m_fReelScaleOrg);
			m_InGameProc.m_MainCamObject.ResetShakingValue();
			m_InGameProc.m_MainCamObject.SetCamShakingVal(1f);
			m_InGameProc.m_MainCamObject.SetCameraShaking(true);
			m_eReelUIAniState = REEL_UI_ANI_STATE.ReelUIStunBack;
		}
		m_tmReelButton.position = position;
		AnimateReelScaleDown(m_fReelScaleOrg, 1.5f);
	}

	/// <summary>
	/// Eases down toward -80 and stops below -70. It then starts a vertical shake with phase 270,
	/// amplitude 5 and a 1.5 drop, sets the auto-reel speed to -150 and resets the button position.
	/// </summary>
	private void UpdateReelUIStunBack()
	{
		CheckBoostInput();
		bool bStopped = false;
		Vector3 position = m_tmReelButton.position;
		position.y = MathUtil.SimpleFeedbackFloat(position.y, -80f, Time.deltaTime, m_fReturnSpeed);
		if (position.y < -70f)
		{
			position.y = -70f;
			m_vAngle = Vector3.zero;
			m_vAngle.y = 270f;
			m_vAngleIncVal = Vector3.zero;
			m_vAngleIncVal.y = 45f;
			bStopped = true;
		}
		if (bStopped)
		{
			m_fVibAmp = 5f;
			m_fDecAmpVal = 1.5f;
			m_fAccumTime = 0f;
			m_fAccumInactiveTime = 0f;
			m_fAutoReelingSpeed = -150f;
			ResetReelButtonPosition();
			m_eReelUIAniState = REEL_UI_ANI_STATE.ReelUIStunVibrating;
		}
		else
		{
			m_tmReelButton.position = position;
			AnimateReelScaleDown(m_fReelScaleOrg, 1.5f);
		}
	}

	/// <summary>
	/// Shakes in y around the reel button's y, like Vibrating does in x; x is set to 0 rather than
	/// to the stored button x.
	/// </summary>
	private void UpdateReelUIStunVibrating()
	{
		CheckBoostInput();
		m_vAngle += m_vAngleIncVal;
		m_fAccumTime += Time.deltaTime;
		if (m_fAccumTime > 0.15f)
		{
			m_fAccumTime = 0f;
			m_fVibAmp -= m_fDecAmpVal;
			if (m_fVibAmp < 0f)
			{
				m_fAccumInactiveTime = 0f;
				ResetReelButtonPosition();
				m_eReelUIAniState = REEL_UI_ANI_STATE.ReelUIIdle;
			}
		}
		Vector3 vInBracket = Vector3.zero;
		vInBracket.y = TackleData.vReelButtonPos.y + Mathf.Sin(m_vAngle.y * ((float)Math.PI / 180f)) * m_fVibAmp;
		vInBracket.z = m_tmReelButton.localPosition.z;
		m_tmReelButton.localPosition = vInBracket;
		AnimateReelScaleDown(m_fReelScaleOrg, 1.5f);
	}

	/// <summary>
	/// Clears the reel angles only if the spool is not held, so a player still pressing keeps
	/// reeling.
	/// </summary>
	private void UpdateReelUIStunEnd()
	{
		if (!m_bReelBtnDn)
		{
			ResetRotAngle();
		}
		m_eReelUIAniState = REEL_UI_ANI_STATE.ReelUIIdle;
	}

	/// <summary>
	/// Ready sets the state to ReelUIReady, but the final call replaces it, so the frame ends in
	/// HitWater with every prompt hidden.
	/// </summary>
	private void UpdateReelUIRetry()
	{
		Ready();
		ResetReelButtonPosition();
		SetReelScale(m_fReelScaleOrg);
		m_spriteCast.Hide(true);
		m_spritePush.Hide(true);
		m_spriteStart.Hide(true);
		m_spriteReelButton.Hide(true);
		SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIHitWater);
	}

	private void SetReelScale(float fScale)
	{
		if (m_tmReelButton != null)
		{
			m_tmReelButton.localScale = new Vector3(fScale, fScale, 1f);
		}
	}

	/// <summary>
	/// Returns true when there is no button, the scale is already at the maximum, or it reaches it
	/// this frame. From 1.15 with dt 0.05 at 1.5 per second, 1.225 is clamped to 1.2 and the result
	/// is true.
	/// </summary>
	private bool AnimateReelScaleUp(float fScaleMax, float fSpeedPerSec)
	{
		if (m_tmReelButton != null)
		{
			Vector3 localScale = m_tmReelButton.localScale;
			if (!(localScale.x >= (double)fScaleMax))
			{
				localScale += Vector3.one * (Time.deltaTime * fSpeedPerSec);
				if (localScale.x > fScaleMax)
				{
					m_tmReelButton.localScale = new Vector3(fScaleMax, fScaleMax, 1f);
					return true;
				}
				m_tmReelButton.localScale = localScale;
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Mirror of AnimateReelScaleUp: shrinks linearly and clamps at fScaleMin, returning true once
	/// there or when no button exists.
	/// </summary>
	private bool AnimateReelScaleDown(float fScaleMin, float fSpeedPerSec)
	{
		if (m_tmReelButton != null)
		{
			Vector3 localScale = m_tmReelButton.localScale;
			if (!(localScale.x <= (double)fScaleMin))
			{
				localScale -= Vector3.one * (Time.deltaTime * fSpeedPerSec);
				if (localScale.x < fScaleMin)
				{
					m_tmReelButton.localScale = new Vector3(fScaleMin, fScaleMin, 1f);
					return true;
				}
				m_tmReelButton.localScale = localScale;
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Eases the scale toward m_fReelScaleMin through SimpleFeedbackFloat and snaps exactly once
	/// within 0.001, returning true then.
	/// </summary>
	private bool AnimateReelScaleDown()
	{
		if (m_tmReelButton != null)
		{
			float fScale = m_tmReelButton.localScale.x;
			if (MathUtil.IsFloatValueEqual(fScale, m_fReelScaleMin, 0.001f))
			{
				m_tmReelButton.localScale = new Vector3(m_fReelScaleMin, m_fReelScaleMin, 1f);
				return true;
			}
			fScale = MathUtil.SimpleFeedbackFloat(fScale, m_fReelScaleMin, 5f, Time.deltaTime);
			m_tmReelButton.localScale = new Vector3(fScale, fScale, fScale);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Sets full white at once rather than animating, so it reports done on its first call.
	/// </summary>
	private bool AnimateReelAlphaUp()
	{
		if (m_btnReelSpool == null)
		{
			return true;
		}
		Color white = Color.white;
		m_btnReelSpool.Color = white;
		m_spriteReelHandle.Color = white;
		return true;
	}

	/// <summary>
	/// Eases alpha toward 0.35 on a gray tint and snaps once within 0.001. Without a spool it
	/// returns false, so HitWater and Inactive, which wait on it, cannot finish before the reel
	/// button has loaded.
	/// </summary>
	private bool AnimateReelAlphaDown()
	{
		if (m_btnReelSpool == null)
		{
			return false;
		}
		Color gray = Color.gray;
		float a = m_btnReelSpool.Color.a;
		if (MathUtil.IsFloatValueEqual(a, 0.35f, 0.001f))
		{
			gray.a = 0.35f;
			m_btnReelSpool.Color = gray;
			m_spriteReelHandle.Color = gray;
			return true;
		}
		a = MathUtil.SimpleFeedbackFloat(a, 0.35f, 5f, Time.deltaTime);
		gray.a = a;
		m_btnReelSpool.Color = gray;
		m_spriteReelHandle.Color = gray;
		return false;
	}

	/// <summary>
	/// Converts the first touch to world space with the UI camera and tests it strictly inside the
	/// spool rectangle; no touch or an exception gives false.
	/// </summary>
	private bool CheckReelArea()
	{
		Vector3 vec = Vector3.zero;
		try
		{
			if (Input.touchCount < 1)
			{
				return false;
			}
			vec = m_uiCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
			if (vec.x > m_vSpoolBtnMin.x && vec.x < m_vSpoolBtnMax.x && vec.y > m_vSpoolBtnMin.y && vec.y < m_vSpoolBtnMax.y)
			{
				return true;
			}
		}
		catch (Exception)
		{
		}
		return false;
	}

	/// <summary>
	/// Only acts while armed. A touch inside the spool rectangle sets the held flag, disarms the
	/// check and starts the boost for the current cycle; ProcessInput then turns this into a Press
	/// on the next frame.
	/// </summary>
	private bool CheckBoostInput()
	{
		if (!m_bCheckBoostInput)
		{
			return false;
		}
		Vector3 vec = Vector3.zero;
		try
		{
			if (Input.touchCount < 1)
			{
				return false;
			}
			vec = m_uiCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
			if (vec.x > m_vSpoolBtnMin.x && vec.x < m_vSpoolBtnMax.x && vec.y > m_vSpoolBtnMin.y && vec.y < m_vSpoolBtnMax.y)
			{
				m_bReelBtnDn = true;
				m_bCheckBoostInput = false;
				InputFightingCycle(bPress: true);
				return true;
			}
		}
		catch (Exception)
		{
		}
		return false;
	}

	private void AnimateWindTexScroll()
	{
	}

	private void AnimateJerkingDir()
	{
	}

	/// <summary>
	/// A null quest is ignored; otherwise it is added to the completed quests.
	/// </summary>
	public static void Quest(QuestDataAndParam completeQuestData)
	{
		if (completeQuestData != null)
		{
			QuestInfo.Instance.AddComplete(completeQuestData);
		}
	}

	public void ShowFeverUI()
	{
		if (m_eReelUIAniState != REEL_UI_ANI_STATE.ReelUIReadyToCast)
		{
		}
	}

	/// <summary>
	/// Starts the fade-in and shows a record of 0 at once. Value type 2 is left-anchored at x -28,
	/// and every other type is centered at x 0, for both the text and its shadow.
	/// </summary>
	public void ShowRecordObject()
	{
		if (D.L)
		{
			Debug.LogError("ShowRecordObject");
		}
		m_aniShowRecordObject.Show(true);
		SetRecordValue(0f);
		Vector3 localPosition;
		switch (SkillInfo.GetTableData(SkillInfo.GetCurrSkillType()).m_iValueType)
		{
		default:
			m_textRecord.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
			localPosition = m_textRecord.transform.localPosition;
			localPosition.x = 0f;
			m_textRecord.transform.localPosition = localPosition;
			m_textRecordShadow.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
			localPosition = m_textRecordShadow.transform.localPosition;
			localPosition.x = 0f;
			m_textRecordShadow.transform.localPosition = localPosition;
			break;
		case 2:
			m_textRecord.SetAnchor(SpriteText.Anchor_Pos.Middle_Left);
			localPosition = m_textRecord.transform.localPosition;
			localPosition.x = -28f;
			m_textRecord.transform.localPosition = localPosition;
			m_textRecordShadow.SetAnchor(SpriteText.Anchor_Pos.Middle_Left);
			localPosition = m_textRecordShadow.transform.localPosition;
			localPosition.x = -28f;
			m_textRecordShadow.transform.localPosition = localPosition;
			break;
		}
	}

	/// <summary>
	/// Uses HideJust, the same call Init uses to set the starting hidden state, instead of Show.
	/// </summary>
	public void HideRecordObject()
	{
		if (D.L)
		{
			Debug.LogError("HideRecordObject");
		}
		m_aniShowRecordObject.HideJust();
	}
}
