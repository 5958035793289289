/*
 * Drives the low and high tension warning sprites from the shared tension ratio, calling one
 * update method per frame from a delegate table indexed by the current state. Safe watches for the
 * ratio leaving the 0.2 to 0.8 band, while Low and High fade their sprites by how far past the
 * bound it is and go back to Safe once inside again. During tutorials the ratio can be pinned at
 * 0.05 or 0.97, and reaching those limits can pause the fish and rod, open the NPC dialog and park
 * the state in Idle.
 */
using UnityEngine;

public class InGameTensionWarning : MonoBehaviour
{
	public const float m_fLowTension = 0.2f;
	public const float m_fHighTension = 0.8f;
	public const float m_fVeryLowTension = 0.05f;
	public const float m_fVeryHighTension = 0.97f;

	public PackedSprite m_spriteLowWarn;
	public PackedSprite m_spriteHighWarn;
	public PackedSprite m_spriteScreenWarn;
	
	//Private variable
	private TENSION_WARNING_STATE m_eWarningState;
	/// <summary>
	/// Indexed by casting the state to int, so each state value that can be set needs an entry
	/// here; Init fills five.
	/// </summary>
	private TensionWarningFunc[] m_delTensionWaringFunc = null;
	private InGameProc m_InGameProc;
	
	// Use this for initialization
	void Start ()
	{
		Init();
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_delTensionWaringFunc[(int)m_eWarningState]();
	}
	
	void Init()
	{
		Vector2 vWorldSize = Vector2.zero;
		Camera hUI = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
		UnityUtil.GetResolutionWorldSpace(hUI, out vWorldSize);
		// Stretches the full-screen flash 1.5 world units past the visible width and height.
		m_spriteScreenWarn.SetSize(vWorldSize.x + 1.5f, vWorldSize.y + 1.5f);
		
		// Idle does nothing each frame, so no warning runs until SetTensionWarningState moves the
		// state out of Idle.
		m_eWarningState = TENSION_WARNING_STATE.Idle;
		m_delTensionWaringFunc = new TensionWarningFunc[5];
		m_delTensionWaringFunc[(int)TENSION_WARNING_STATE.Idle] = UpdateTensionWarnIdle;
		m_delTensionWaringFunc[(int)TENSION_WARNING_STATE.Safe] = UpdateTensionWarnSafe;
		m_delTensionWaringFunc[(int)TENSION_WARNING_STATE.Low] = UpdateTensionWarnLow;
		m_delTensionWaringFunc[(int)TENSION_WARNING_STATE.High] = UpdateTensionWarnHigh;
		m_delTensionWaringFunc[(int)TENSION_WARNING_STATE.Dismiss] = UpdateTensionWarnDismiss;
		
		m_InGameProc = Singleton<InGameProc>.Instance;
	}
	
	public void SetTensionWarningState(TENSION_WARNING_STATE eState)
	{
		// Asking for the current state again does nothing. Idle has no case below, so switching to
		// it only changes the state and leaves sprite visibility as it was.
		if (m_eWarningState == eState) return;
		
		switch (eState)
		{
		case TENSION_WARNING_STATE.Safe:
			m_spriteLowWarn.Hide(true);
			m_spriteHighWarn.Hide(true);
			m_spriteScreenWarn.Hide(true);
			break;
		case TENSION_WARNING_STATE.Low:
			m_spriteLowWarn.Hide(false);
			m_spriteHighWarn.Hide(true);
			m_spriteScreenWarn.Hide(false);
			break;
		case TENSION_WARNING_STATE.High:
			m_spriteLowWarn.Hide(true);
			m_spriteHighWarn.Hide(false);
			m_spriteScreenWarn.Hide(false);
			break;
		case TENSION_WARNING_STATE.Dismiss:
			m_spriteLowWarn.Hide(true);
			m_spriteHighWarn.Hide(true);
			m_spriteScreenWarn.Hide(true);
			
			// Only the Dismiss transition stops the warning sound; going back to Safe does not
			// stop it.
			m_InGameProc.StopEffectSound(INGAME_EFFECT_SOUND.TensionWarning);
			break;
		}
		
		m_eWarningState = eState;
	}
	
	void UpdateTensionWarnIdle()
	{
	}
	
	void UpdateTensionWarnDismiss()
	{
		// Rewritten to zero every frame for as long as the state stays Dismiss.
		EquipInfo.m_fCurrTensionRatio = 0.0f;
	}
	
	void UpdateTensionWarnSafe()
	{
		
		// In the reel-release tutorial step, letting tension fall to 0.6 or below advances the
		// tutorial to Start and parks warnings in Idle, ahead of the band checks.
		if (UserInfo.eCurrInGameReelingTut == UserInfo.InGameReelingTutorial.ReelRelease
			&& EquipInfo.m_fCurrTensionRatio <= 0.6f
			) 
		{
			UserInfo.eCurrInGameReelingTut = UserInfo.InGameReelingTutorial.Start;
			m_InGameProc.m_npcDialog.ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);
			SetTensionWarningState(TENSION_WARNING_STATE.Idle);
			return;
		}
		
		// The 0.001 lower bound keeps a zero ratio from raising the low warning.
		if (EquipInfo.m_fCurrTensionRatio < m_fLowTension 
			&& EquipInfo.m_fCurrTensionRatio > 0.001f)
		{
			m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.TensionWarning);
			SetTensionWarningState(TENSION_WARNING_STATE.Low);
			return;
		}
		
		if (EquipInfo.m_fCurrTensionRatio > m_fHighTension)
		{
			m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.TensionWarning);
			SetTensionWarningState(TENSION_WARNING_STATE.High);
			return;
		}
	}
	
	void UpdateTensionWarnLow()
	{
		// Exactly 0.2 stays Low; any higher value returns to Safe, which picks High on its next
		// frame if the ratio is above 0.8.
		if (EquipInfo.m_fCurrTensionRatio > m_fLowTension)
		{
			SetTensionWarningState(TENSION_WARNING_STATE.Safe);
			return;
		}
		
		UpdateTutTensionWarnLow();
		
		Color sColor = Color.white;
		// Alpha grows by 10 per unit below 0.2: ratio 0.15 gives 0.5, 0.1 gives 1.0, and 0.05
		// gives 1.5, clamped to 1.0 for this sprite.
		sColor.a = (EquipInfo.m_fCurrTensionRatio - m_fLowTension) * -10f;
		if (sColor.a > 1.0f) 
		{
			sColor.a = 1.0f;
		}
		m_spriteLowWarn.Color = sColor;
			
		// Same formula without the clamp, so the screen flash gets 1.5 at ratio 0.05.
		sColor.a = (EquipInfo.m_fCurrTensionRatio - m_fLowTension) * -10.0f;
		m_spriteScreenWarn.Color = sColor;
	}
	
	void UpdateTutTensionWarnLow()
	{
		// Tutorial handling stops once the in-game tutorial has ended.
		if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd) return;
		
		if (EquipInfo.m_fCurrTensionRatio < m_fVeryLowTension)
		{
			// Pins both the gauge and the ratio at 5 percent; with a tension quantity of 200 the
			// gauge becomes 10.
			EquipInfo.m_fCurrTensionGage = EquipInfo.m_fTensionQuantity * m_fVeryLowTension;
			EquipInfo.m_fCurrTensionRatio = m_fVeryLowTension;
				
			switch (UserInfo.eCurrInGameTutorial)
			{	
			case UserInfo.InGameTutorialV2.InGameReeling:
				if (UserInfo.eCurrInGameReelingTut == UserInfo.InGameReelingTutorial.Fighting) 
				{
					// The low-tension lesson starts only when the fish is farther than 10.5 in
					// virtual distance; a closer fish instead gets the ratio lifted to 0.15, which
					// keeps it inside the Low band.
					if (TargetFishInfo.m_fVirtualDist > 10.5f) 
					{
						m_InGameProc.m_FishObject.Pause();
						m_InGameProc.m_RodObject.Pause();
						UserInfo.eCurrInGameReelingTut = UserInfo.InGameReelingTutorial.LowTension;
						m_InGameProc.m_npcDialog.ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);
						SetTensionWarningState(TENSION_WARNING_STATE.Idle);
					}
					else 
					{
						EquipInfo.m_fCurrTensionRatio = 0.15f;
						break;
					}
				}
				break;
			// The jerking lesson fires on any drop below 0.05 during free fighting, with no
			// distance check.
			case UserInfo.InGameTutorialV2.InGameJerking:
				if (UserInfo.eCurrInGameJerkingTut == UserInfo.InGameJerkingTutorial.FreeFighting) 
				{
					m_InGameProc.m_FishObject.Pause();
					m_InGameProc.m_RodObject.Pause();
					UserInfo.eCurrInGameJerkingTut = UserInfo.InGameJerkingTutorial.LowTension;
					m_InGameProc.m_npcDialog.ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);
					SetTensionWarningState(TENSION_WARNING_STATE.Idle);
				}
				break;
			}
		}
	}
	
	void UpdateTensionWarnHigh()
	{
		// Exactly 0.8 stays High; only a lower ratio returns to Safe.
		if (EquipInfo.m_fCurrTensionRatio < m_fHighTension)
		{
			SetTensionWarningState(TENSION_WARNING_STATE.Safe);
			return;
		}
		
		UpdateTutTensionWarnHigh();
		
		Color sColor = Color.white;
		// Alpha grows by 10 per unit above 0.8: 0.85 gives 0.5, 0.9 gives 1.0, and 0.97 gives 1.7
		// before the clamp.
		sColor.a = (EquipInfo.m_fCurrTensionRatio - m_fHighTension) * 10f;
		if (sColor.a > 1.0f) 
		{
			sColor.a = 1.0f;
		}
		m_spriteHighWarn.Color = sColor;
		
		// The screen flash again gets the unclamped value.
		sColor.a = (EquipInfo.m_fCurrTensionRatio - m_fHighTension) * 10f;
		m_spriteScreenWarn.Color = sColor;
	}
	
	void UpdateTutTensionWarnHigh()
	{
		if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd) return;
		
		// Stays false outside the reeling and jerking tutorials, so other steps leave a ratio
		// above 0.97 as it is.
		bool bSetHighTension = false;
		if (EquipInfo.m_fCurrTensionRatio > m_fVeryHighTension)
		{
			switch (UserInfo.eCurrInGameTutorial)
			{
			case UserInfo.InGameTutorialV2.InGameReeling:
				bSetHighTension = true;
				// Going above 0.97 during the reel-press step moves on to the reel-release step,
				// whose follow-up check is in UpdateTensionWarnSafe.
				if (UserInfo.eCurrInGameReelingTut == UserInfo.InGameReelingTutorial.ReelPress) 
				{
					UserInfo.eCurrInGameReelingTut = UserInfo.InGameReelingTutorial.ReelRelease;
					m_InGameProc.m_npcDialog.ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);
					SetTensionWarningState(TENSION_WARNING_STATE.Idle);
				}
				else if (UserInfo.eCurrInGameReelingTut == UserInfo.InGameReelingTutorial.Fighting) 
				{
					if (TargetFishInfo.m_fVirtualDist > 10.5f) 
					{
						m_InGameProc.m_FishObject.Pause();
						m_InGameProc.m_RodObject.Pause();
						UserInfo.eCurrInGameReelingTut = UserInfo.InGameReelingTutorial.HighTension;
						m_InGameProc.m_npcDialog.ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);
						SetTensionWarningState(TENSION_WARNING_STATE.Idle);
					}
					else 
					{
						EquipInfo.m_fCurrTensionRatio = 0.87f;
						break;
					}
				}
				break;
			case UserInfo.InGameTutorialV2.InGameJerking:
				bSetHighTension = true;
				if (UserInfo.eCurrInGameJerkingTut == UserInfo.InGameJerkingTutorial.FreeFighting) 
				{
					m_InGameProc.m_FishObject.Pause();
					m_InGameProc.m_RodObject.Pause();
					UserInfo.eCurrInGameJerkingTut = UserInfo.InGameJerkingTutorial.HighTension;
					m_InGameProc.m_npcDialog.ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);
					SetTensionWarningState(TENSION_WARNING_STATE.Idle);
				}
				break;
			default:
				bSetHighTension = false;
				break;
			}
			
			if (bSetHighTension)
			{
				// Pins gauge and ratio at 97 percent of the tension quantity and passes the ratio
				// to the tension display.
				EquipInfo.m_fCurrTensionGage = EquipInfo.m_fTensionQuantity * m_fVeryHighTension;
				EquipInfo.m_fCurrTensionRatio = m_fVeryHighTension;
				m_InGameProc.m_InGameTension.SetTension(EquipInfo.m_fCurrTensionRatio);
			}
		}
	}
}
