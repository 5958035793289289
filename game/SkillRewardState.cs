/*
 * A state of the skill-practice state machine that ends a round. On Enter it locks input, marks
 * the skill state as Reward, and waits for the finish display to complete. It then tears down the
 * fighting UI and fish and sends the skill type and record to the server. A good reply shows the
 * record popup, whose hide callback returns to Ready.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public sealed class SkillRewardState : FSMState<SkillState> 
{
	InGameSkillProc m_InGameSkillProc;
	public SkillRewardState()
	
	{
		DebugUtil.Log("SkillRewardState Constructor");
	}
	
	public override void Enter(SkillState skillState)
	{
		DebugUtil.Log("SkillRewardState Enter");
		
		SkillManager.eSkillState = SKILL_STATE.Reward;
		
		m_InGameSkillProc = Singleton<InGameSkillProc>.Instance;

		InGameData.bInputLock = true;

		InGameSkillProc.SafeStopAllEffectSound();

		// Everything after this waits for the finish display's callback, so input stays locked
		// until then.
		m_InGameSkillProc.m_CountingObject.ShowFinish(() =>
		{
			m_InGameSkillProc.StopFightingSound();
			m_InGameSkillProc.PlayAmbientSound();
		
			m_InGameSkillProc.m_InGameTension.SetTensionPanelState(TENSION_PANEL_STATE.Dismiss);
			m_InGameSkillProc.SetTensionWarnState(TENSION_WARNING_STATE.Dismiss);
			m_InGameSkillProc.m_uiInGamePanel.HidePanel();
            m_InGameSkillProc.m_uiInGamePanel.HideRecordObject();

            if ( m_InGameSkillProc.m_FishObject )
			{
				m_InGameSkillProc.m_FishObject.StopFishJump();
				m_InGameSkillProc.m_FishObject.SetFishState(FISH_STATE.InvalidState);
				m_InGameSkillProc.m_FishObject.SetFightingCycleState(FIGHTING_CYCLE_STATE.GroggyCycle);
			}

			FishingReqSkillPracticeUpdate cqGameStart = new FishingReqSkillPracticeUpdate();
			cqGameStart.m_iSkillType = SkillInfo.GetCurrSkillType();
			cqGameStart.m_fRecord = SkillInfo.m_fRecord;
			PhpManager.Instance.SendRequest( cqGameStart, ( FishingResSkillPracticeUpdate res ) => {

				// On a failed reply the error is shown and no state change follows, so the state
				// remains Reward with input locked.
				if ( res.IsReturnFail ) 
				{
					if ( D.L ) Debug.LogError( "FishingReqSkillPracticeUpdate fail." );
					PopupCamera.ShowProtocolErrorMsg(res);
					return;
				}	
				
				var popupSkillRecordCamera = PopupSkillRecordCamera.Instance;

				if( popupSkillRecordCamera == null ) 
				{
					if ( D.L ) Debug.LogError ( "PopupSkillRecordCamera.Instance is null" );
					// Without the popup the round goes straight back to Ready so play does not
					// stall.
					m_InGameSkillProc.ChangeSkillState(SKILL_STATE.Ready);
					return;
				}

				popupSkillRecordCamera.m_delHide = () => 
					{	
						m_InGameSkillProc.ChangeSkillState(SKILL_STATE.Ready);
					};

				// Once the popup is shown, the scene objects are reset and equipment hidden behind
				// it, before the hide callback re-enters Ready.
				popupSkillRecordCamera.m_delAfterShow = () =>
					{
			        	m_InGameSkillProc.m_RodObject.SetRodState(ROD_STATE.Ready);
						m_InGameSkillProc.m_LureObject.SetLureState(LURE_STATE.Ready);
						m_InGameSkillProc.m_FishLineObject.SetLineState(LINE_STATE.Ready);
						m_InGameSkillProc.m_MainCamObject.SetCamState(MAIN_CAM_STATE.Ready);
						m_InGameSkillProc.ActiveEquipment(false);
						m_InGameSkillProc.ActiveWaterRipple(false, null);
					};

				popupSkillRecordCamera.Show();
			} );
		});
	}
	
	public override void Execute(SkillState skillState)
	{
        PopupPriorityManager.Update();
    }

	public override void Exit(SkillState skillState)
	{
	}		
}
