/*
 * A state of the skill-practice state machine that prepares a new round. On Enter it unlocks
 * input, restores time scale, marks the shared skill state as Ready, and puts the rod, lure, line,
 * camera and fish into their Ready states. It also clears records and tension UI, then picks the
 * target fish and loads it asynchronously. The loaded instance is stored and initialised at the
 * lure position only when the loader's callback runs. Execute just keeps the popup queue updating.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;


public sealed class SkillReadyState : FSMState<SkillState>
{
	InGameSkillProc m_InGameSkillProc;

	public SkillReadyState()
	{
		DebugUtil.Log("SkillReadyState Constructor");
	}
	
	public override void Enter(SkillState skillState)
	{
		UIManager.instance.UnlockInput();
		DebugUtil.Log("SkillReadyState Enter");
		
		// Puts time back to normal speed so any other scale left set does not carry into the new
		// round.
		Time.timeScale = 1.0f;
		// Goes through the SkillManager setter, so the state that was active before is kept as the
		// previous state.
		SkillManager.eSkillState = SKILL_STATE.Ready;
		EquipInfo.m_fCurrTensionRatio = 0.0f;
		m_InGameSkillProc = Singleton<InGameSkillProc>.Instance;
		
		InGameData.bInputLock = false;

		#region Panel
		m_InGameSkillProc.m_uiInGamePanel.gameObject.SetActive(true);

		m_InGameSkillProc.StopFightingSound();
		m_InGameSkillProc.PlayAmbientSound();
		InGameSkillProc.SafeStopAllEffectSound();
		#endregion

		#region Object
		m_InGameSkillProc.m_RodObject.SetRodState(ROD_STATE.Ready);
		// Ready makes the lure's next Update run its Reset, reattaching it to the rod's end guide,
		// and then switch to Idle.
		m_InGameSkillProc.m_LureObject.SetLureState(LURE_STATE.Ready);
		m_InGameSkillProc.m_FishLineObject.SetLineState(LINE_STATE.Ready);
		m_InGameSkillProc.m_MainCamObject.SetCamState(MAIN_CAM_STATE.Ready);
		m_InGameSkillProc.ActiveEquipment(true);
		
		// The fish object can be absent, so it is only reset when present.
		if( m_InGameSkillProc.m_FishObject )
			m_InGameSkillProc.m_FishObject.SetFishState(FISH_STATE.Ready);

        #endregion

		SkillInfo.ResetRecord();
		FightingProcData.fDamage = 0.0f;
		FightingInfo.Reset();

		m_InGameSkillProc.ActiveDOF(false);
		m_InGameSkillProc.ActiveWaterRipple(false, null);
	
		m_InGameSkillProc.m_uiInGamePanel.Ready();
		m_InGameSkillProc.m_uiInGamePanel.ShowPanel(0.2f);

		m_InGameSkillProc.m_InGameFishingInfo.SetFishingInfoState(FISHING_INFO_STATE.Dismiss);

		m_InGameSkillProc.SetTensionWarnState(TENSION_WARNING_STATE.Safe);
		m_InGameSkillProc.SetTensionPanelState(TENSION_PANEL_STATE.Dismiss);

		m_InGameSkillProc.m_InGameTension.SetStunDamageState(STUN_DAMAGE_STATE.Idle);
		m_InGameSkillProc.m_uiInGamePanel.m_bReelBtnDn = false;
		m_InGameSkillProc.m_uiInGamePanel.m_eReelBtnState = REEL_BTN_STATE.Idle;

		#region UI
		SkillPanelManager.Instance.SetHelpBtnActive(true);
		m_InGameSkillProc.m_CountingObject.Init();
		
        m_InGameSkillProc.m_uiInGamePanel.HideRecordObject();
		#endregion

		// Runs last, after records and FightingInfo are reset, so the target fish values written
		// below are not cleared again.
		LoadFishAsync();
	}
	
	public override void Execute(SkillState skillState)
	{
        PopupPriorityManager.Update();
    }

	public override void Exit(SkillState skillState)
	{
		DebugUtil.Log ("SkillReadyState Exit");
	}

	void LoadFishAsync()
	{
		FishData sFishData = null;
		float fFishLength = 0.55f;
		int iFishGrade = 0;	
		int iFishGold = 0;

		string strFishIndex = "Fi_0002_01";

		// An invalid current skill type falls back to the casting skill when looking up practice
		// data.
		int iResultSkill = SkillInfo.GetCurrSkillType() == SKILL_TYPE.SKILL_INVALID ? SKILL_TYPE.SKILL_CASTING : SkillInfo.GetCurrSkillType();

		// 스킬 수련일경우.
		SkillPracticeData PTR_sldata = null;
		// Practice data is used only when it exists and names a fish; otherwise the default index
		// and a 0.55 length stay in effect.
		if( null != GameData.GetSkillPracticeData( iResultSkill ) && GameData.GetSkillPracticeData( iResultSkill ).m_strFishIndex != string.Empty )
		{
			PTR_sldata = GameData.GetSkillPracticeData( iResultSkill );
			strFishIndex = PTR_sldata.m_strFishIndex;
		}

		sFishData = GameData.GetFish(strFishIndex);
		if( PTR_sldata != null )
			fFishLength = PTR_sldata.m_fFishSize;	
		iFishGrade = 1;	
		iFishGold = 14;

		TargetFishInfo.m_strFishID = sFishData.m_strID;
		TargetFishInfo.m_fFishLength = fFishLength;
		TargetFishInfo.m_fFishLengthForHP = fFishLength;

		int iBaseExp = 5;
		int iBasePxp = 0;
		TargetFishInfo.m_iFishExp = iBaseExp;
		TargetFishInfo.m_iFishExpBefore = iBaseExp;
		TargetFishInfo.m_iFishPxp = iBasePxp;
		TargetFishInfo.m_iFishPxpBefore = iBasePxp;
		TargetFishInfo.m_iFishGold = iFishGold;
		TargetFishInfo.m_iFishGoldBefore = iFishGold;
		TargetFishInfo.m_iFishPoint = 0;
		TargetFishInfo.m_iFishGrade = iFishGrade;

		// Without practice data the flee distance constant keeps whatever value it already had.
		if( PTR_sldata != null )
			TargetFishInfo.m_fFleeDistConst = PTR_sldata.m_fFleeDistConst;

		// Step 1:Destroy GameObject - Fish
		if( m_InGameSkillProc.m_objFish )
			GameObject.Destroy( m_InGameSkillProc.m_objFish );
		// The reference stays null from here until the async load callback stores the new
		// instance.
		m_InGameSkillProc.m_objFish = null;

		FishLoader.LoadFish(sFishData, (result) =>
		{
			GameObject objNewFish = GameObject.Instantiate(result.go);
			LoadFishComplete(objNewFish);
		});
	}

	void LoadFishComplete (GameObject objNewFish)
	{
		m_InGameSkillProc.m_objFish = objNewFish;
		// The fish is placed using the lure position at the time the load finishes, not when the
		// load was started.
		m_InGameSkillProc.m_FishObject.Init(m_InGameSkillProc.m_LureObject.GetTransform().position, m_InGameSkillProc.m_objFish.transform);
	}	

}
