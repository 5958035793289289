using UnityEngine;

/// <summary>
/// The fishing scene's main panel (tag InGamePanelCtrl): the reel button, the cast hints and the
/// jerking direction arrows. Holding the reel spool while the fish runs or fights turns the reel;
/// GetReelRotAngle gives this frame's turn to the fighting states.
/// </summary>
public class InGamePanel : MonoBehaviour
{
	public PackedSprite m_spriteCast;
	public PackedSprite m_spritePush;
	public PackedSprite m_spriteStart;
	public PackedSprite m_spriteDeviceRotation;
	public PackedSprite m_spriteReelButton;
	public PackedSprite m_spriteStunDir;
	public Transform m_tmJerkingDir;

	public SpriteText m_textDebug;
	public SpriteText m_textDebug2;

	public FightingMsgV2 m_InGameMsgV2;

	public bool m_bReelBtnDn;

	private BCryptInt __eReelBtnState = new BCryptInt();
	private BCryptInt __eReelUIAniState = new BCryptInt(true);

	public REEL_BTN_STATE m_eReelBtnState
	{
		get { return (REEL_BTN_STATE)__eReelBtnState.val; }
		set { __eReelBtnState.val = (int)value; }
	}

	public REEL_UI_ANI_STATE m_eReelUIAniState
	{
		get { return (REEL_UI_ANI_STATE)__eReelUIAniState.val; }
		private set { __eReelUIAniState.val = (int)value; }
	}

	/// <summary>
	/// True from the reel being pressed to wind up until the rod has been cast, when a pause would
	/// cut the cast short.
	/// </summary>
	public bool IsWindUpToCastingSection
	{
		get
		{
			return m_eReelUIAniState == REEL_UI_ANI_STATE.ReelUIWindUp
				|| m_eReelUIAniState == REEL_UI_ANI_STATE.ReelUICasting;
		}
	}

	private InGameProc m_InGameProc;

	private GameObject m_objReelButton;
	private Transform m_tmReelButton;
	private ParticleSystem m_AuraParticleSys;

	private float m_fRotAngle;
	private float m_fTotRotAngle;

	private void Start()
	{
		m_InGameProc = Singleton<InGameProc>.Instance;
		m_bReelBtnDn = false;
		m_eReelBtnState = REEL_BTN_STATE.Invalid;
		m_eReelUIAniState = REEL_UI_ANI_STATE.ReelUIReadyToCast;
	}

	private void Update()
	{
		// Ready is a one-frame setup state that moves straight on to ReadyToCast, as in InGameSkillPanel.
		// Without the tilt option the casting gauge then offers the cast (its button casts).
		if (m_eReelUIAniState == REEL_UI_ANI_STATE.ReelUIReady)
		{
			SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIReadyToCast);
			if (!OptionInfo.bUseDeviceAccelation)
				m_InGameProc.m_InGameCastingUI.Ready();
		}

		if (InGameData.bInputLock)
			return;

		switch (Singleton<InGameProc>.Instance.m_eFishingState)
		{
			case FISHING_STATE.Braking:
			case FISHING_STATE.TutBraking:
			case FISHING_STATE.Fighting:
			case FISHING_STATE.TutFighting:
				UpdateReeling();
				break;
		}
	}

	/// <summary>
	/// While the spool is held the reel turns 360 degrees times the auto-reel rate per second.
	/// After a stun or a good jerk it keeps turning at 40% with the button up.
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

	private void InputReelButton(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.PRESS:
				m_eReelBtnState = REEL_BTN_STATE.Press;
				m_bReelBtnDn = true;
				if (m_spriteReelButton != null)
					m_spriteReelButton.Hide(false);
				if (IsReeling())
				{
					// Each touch of the reel is a normal attack that may miss ("touch again").
					FightingUtil.CheckAttackHit();
					m_fRotAngle = 0f;
					SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIPressActive);
					m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.Reeling);
					m_InGameProc.StopEffectSound(INGAME_EFFECT_SOUND.ReelReleasing);
				}
				break;
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				m_eReelBtnState = ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ? REEL_BTN_STATE.ReleaseOff : REEL_BTN_STATE.Release;
				ReleaseReel();
				if (m_InGameProc.m_eFishingState == FISHING_STATE.LineBreakingNoti)
					EndLineBreakNoti();
				break;
			case POINTER_INFO.INPUT_EVENT.DRAG:
				m_eReelBtnState = REEL_BTN_STATE.Drag;
				break;
		}
	}

	/// <summary>
	/// The line-break notice of a beginner's first casts (the fight paused at over-tension) asks to let
	/// the reel go: once it is, the notice closes and the fight goes on from where it stood.
	/// </summary>
	private void EndLineBreakNoti()
	{
		m_InGameProc.m_npcDialog.Hide();
		m_InGameProc.m_FishObject.Resume();
		m_InGameProc.m_RodObject.Resume();
		m_InGameProc.m_FishObject.IsPauseForBeginner = false;
		EquipInfo.m_fOverTensionTime = 0f;
		m_InGameProc.ChangeFishingState(FISHING_STATE.Fighting);
	}

	private bool IsReeling()
	{
		switch (m_InGameProc.m_eFishingState)
		{
			case FISHING_STATE.Braking:
			case FISHING_STATE.TutBraking:
			case FISHING_STATE.Fighting:
			case FISHING_STATE.TutFighting:
				return true;
		}
		return false;
	}

	private void ReleaseReel()
	{
		if (IsReeling())
		{
			m_fRotAngle = 0f;
			m_fTotRotAngle = 0f;
			SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIActive);
			m_InGameProc.StopEffectSound(INGAME_EFFECT_SOUND.Reeling);
		}
		if (m_spriteReelButton != null)
			m_spriteReelButton.Hide(true);
		m_bReelBtnDn = false;
	}

	public void LoadReelButton(string strReelID)
	{
		// The old button goes first; the handle and effects are parented under it.
		if (m_objReelButton)
		{
			Destroy(m_objReelButton);
			m_tmReelButton = null;
		}

		ItemLoader.LoadReelBtn(this, strReelID, delegate (ReelBtnLoadResult result)
		{
			m_objReelButton = result.go;
			if (m_objReelButton == null)
			{
				DebugUtil.LogError("LoadReelButton fail. ", result.strID);
				return;
			}

			m_tmReelButton = m_objReelButton.transform;
			m_tmReelButton.parent = transform;
			m_tmReelButton.localScale = Vector3.one;
			m_tmReelButton.localPosition = TackleData.vReelButtonPos;

			GameObject objAura = Instantiate(Resources.Load("Effect/Prefabs/feb_aura")) as GameObject;
			objAura.transform.parent = m_tmReelButton;
			objAura.transform.localPosition = new Vector3(0f, 0f, -1f);
			m_AuraParticleSys = objAura.GetComponent<ParticleSystem>();
			ActiveReelBoostEffect(false);

			Transform tmSpool;
			if (UnityUtil.GetChild(m_tmReelButton, "ReelSpool", out tmSpool))
			{
				tmSpool.GetComponent<UIButton>().AddInputDelegate(InputReelButton);
			}
			ResetReelButtonPosition();
		});
	}

	public void Reset()
	{
		m_fRotAngle = 0f;
		m_fTotRotAngle = 0f;
		m_bReelBtnDn = false;
		ActiveReelBoostEffect(false);
	}

	public void Ready()
	{
		Reset();
		InGameInfo.m_bStunDamaged = false;
		TargetFishInfo.m_fVirtualDist = 0f;
		TargetFishInfo.m_fMaxVirtualDist = 0f;
		if (m_spriteReelButton != null)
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

	public void ResetTotalAngle()
	{
		m_fTotRotAngle = 0f;
	}

	public void ResetReelButtonPosition()
	{
		if (m_tmReelButton != null)
		{
			m_tmReelButton.localPosition = TackleData.vReelButtonPos;
		}
	}

	/// <summary>
	/// Tilting the device casts like the casting bar: the rod winds up and the reel UI follows.
	/// Returns false when the rod is not idle.
	/// </summary>
	public bool UpdateAccelationCasting(Quaternion qRodRotation)
	{
		RodObject rod = m_InGameProc.m_RodObject;
		if (rod.GetRodState() != ROD_STATE.Idle)
			return false;

		rod.transform.rotation = rod.transform.rotation * qRodRotation;
		rod.SetRodState(ROD_STATE.WindUp);
		SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIWindUp);
		return true;
	}

	public void SetReelUIAniState(REEL_UI_ANI_STATE eState)
	{
		m_eReelUIAniState = eState;
	}

	public void ActiveReelBoostEffect(bool bActive)
	{
		if (m_AuraParticleSys == null)
			return;

		if (bActive)
		{
			m_AuraParticleSys.gameObject.SetActive(true);
			if (!m_AuraParticleSys.isPlaying)
				m_AuraParticleSys.Play();
		}
		else
		{
			m_AuraParticleSys.gameObject.SetActive(false);
		}
	}

	public void Show(MAIN_PANEL_CTRL eCtrl, bool bShow)
	{
		switch (eCtrl)
		{
			case MAIN_PANEL_CTRL.LeftDir:
			case MAIN_PANEL_CTRL.RightDir:
				// One arrow object points both ways; the right arrow is the left one turned round.
				if (m_tmJerkingDir != null)
				{
					m_tmJerkingDir.gameObject.SetActive(bShow);
					m_tmJerkingDir.eulerAngles = new Vector3(0f, eCtrl == MAIN_PANEL_CTRL.LeftDir ? 180f : 0f, 0f);
				}
				break;
			case MAIN_PANEL_CTRL.StunDir:
				if (m_spriteStunDir != null)
				{
					m_spriteStunDir.gameObject.SetActive(bShow);
					m_spriteStunDir.Hide(!bShow);
					if (bShow)
						m_spriteStunDir.PlayAnim(0);
				}
				break;
			case MAIN_PANEL_CTRL.ReelEffect:
				ActiveReelBoostEffect(bShow);
				break;
			case MAIN_PANEL_CTRL.DebugText:
				if (m_textDebug != null)
					m_textDebug.gameObject.SetActive(bShow);
				break;
		}
	}

	/// <summary>
	/// The fever notice shows only while waiting to cast.
	/// </summary>
	public void ShowFeverUI()
	{
		if (m_eReelUIAniState != REEL_UI_ANI_STATE.ReelUIReadyToCast)
			return;

		InGameSceneManager.Instance.m_InGameFever.Show(true, 0.0f);
	}
}
