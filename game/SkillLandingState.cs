/*
 * On entering, records how long the fight lasted since hooking, zeroes the fish's HP, switches the
 * line, rod, fish and camera to landing, hides the tension and fight UI, locks input, and swaps
 * fight sound for ambient plus a landing result sound. Execute does nothing, and Exit only logs.
 */
using UnityEngine;

public sealed class SkillLandingState : FSMState<SkillState>
{
	public SkillLandingState()
	{
		if( D.L )
		{
			Debug.Log( "SkillLandingState Constructor" );
		}
	}

	public override void Enter( SkillState skillState )
	{
		if( D.L )
			Debug.Log( "SkillLandingState Enter" );

		SkillManager.eSkillState = SKILL_STATE.Landing;
		// Elapsed time from hooking to landing: hooked at 12.5 and landed at 40.0 gives 27.5.
		TargetFishInfo.m_fRunTime = Time.time - TargetFishInfo.m_fHookingTime;
		TargetFishInfo.m_fCurrHP = 0.0f;

		InGameSkillProc _InGameSkillProc = Singleton<InGameSkillProc>.Instance;

		_InGameSkillProc.m_FishLineObject.EmitParticle(false);
		_InGameSkillProc.m_RodObject.SetRodState(ROD_STATE.Landing);
		_InGameSkillProc.m_FishObject.SetFishState(FISH_STATE.Landing);
		_InGameSkillProc.m_MainCamObject.SetCamState(MAIN_CAM_STATE.Landing);
		_InGameSkillProc.ActiveEquipment(false);

		_InGameSkillProc.m_InGameTension.SetStunDamageState(STUN_DAMAGE_STATE.Invalid);
		_InGameSkillProc.SetTensionPanelState(TENSION_PANEL_STATE.Dismiss);
		_InGameSkillProc.SetTensionWarnState(TENSION_WARNING_STATE.Dismiss);

		_InGameSkillProc.m_FightingMessage.DismissAllPanel();
		// Input stays locked after this state; neither Execute nor Exit releases it.
		InGameData.bInputLock = true;
		_InGameSkillProc.m_uiInGamePanel.HidePanel();

		_InGameSkillProc.StopFightingSound();
		_InGameSkillProc.PlayAmbientSound();
		InGameSkillProc.SafeStopAllEffectSound();

		// Named mode wins over a special hit, so a special hit in named mode still plays
		// LandingNamed.
		if( InGameInfo.IsNamedMode )
		{
			_InGameSkillProc.PlayEffectSound(INGAME_EFFECT_SOUND.LandingNamed);
		}
		else if( TargetFishInfo.m_bSpecialHit == true )
		{
			_InGameSkillProc.PlayEffectSound(INGAME_EFFECT_SOUND.LandingResultBig);
		}
		else
		{
			_InGameSkillProc.PlayEffectSound(INGAME_EFFECT_SOUND.LandingResult);
		}

		// Plays in every case, alongside the result sound chosen above.
		_InGameSkillProc.PlayEffectSound(INGAME_EFFECT_SOUND.LandingFish001);

		// Only skill type 4 ends the free-style practice here.
		if( SkillInfo.GetCurrSkillType() == 4 )
		{
			SkillInfo.EndFreeStylePractice();
		}
	}

	public override void Execute( SkillState skillState )
	{
	}

	public override void Exit( SkillState skillState )
	{
		if( D.L )
		{
			Debug.Log ( "LandingState Exit" );
		}
	}
}
