using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif



public sealed class SkillSelectState : FSMState<SkillState>
{
    private InGameSkillProc m_InGameSkillProc;
    private PopupSkillStartCamera m_popupStart;

    public SkillSelectState()
    {
        DebugUtil.Log( "SkillSelecteState Constructor" );
    }

    public override void Enter( SkillState skillState )
    {
        DebugUtil.Log( "SkillSelectState Enter" );

        SkillManager.eSkillState = SKILL_STATE.Select;
        SkillInfo.PausePractice();

        m_InGameSkillProc = Singleton<InGameSkillProc>.Instance;

        var prevstate = Singleton<SkillManager>.Instance.GetPrevSkillState();

        float fDelay = 0;

        if ( prevstate != SKILL_STATE.FirstReady ) {
            m_InGameSkillProc.m_FishObject.Pause();
            InGameInfo.m_bGamePause = true;
            m_InGameSkillProc.m_MainCamObject.SetCameraShaking( false );
            Time.timeScale = 0f;
        } else {
            fDelay = 0.3f;
        }


        if (m_popupStart == null)
        {
            m_popupStart = PopupSkillStartCamera.Instantiate();
            m_popupStart.Init(
                new PopupSkillStartCamera.DelegateStartSkill(DelegateSkillState),
                new PopupSkillStartCamera.DelegateHide(DelegatePopupHide));
        }

        m_popupStart.SetCloseBtn();

        m_popupStart.Show( fDelay );
    }

    void DelegateSkillState(int iStateIdx)
    {
        if (D.L) Debug.Log("Select idx : " + iStateIdx);

        // 스킬타입 설정
        SkillInfo.SetSkillType(iStateIdx);

        // 스킬타입에 따른 UI 설정
        SkillPanelManager.Instance.m_PracticeTopUI.ChangeSkillTypeUI();

        if ( UserInfo.GetFirstEnter("FirstSkillTuto_" + GameData.GetSkillPracticeData(iStateIdx).m_strCategory) == null ) {
            var npcDialog = PopupNpcDialogCamera.Instantiate();
            npcDialog.m_delegateClose = () => {
                SkillPanelManager.Instance.ShowPracticeSelectTitle();
            };

            npcDialog.ShowSkillTutorialDialog( NPC_DIALOG_MODE.InGameTutorial, iStateIdx );

            UserInfo.Instance.AppendFirstEnter( "FirstSkillTuto_" + GameData.GetSkillPracticeData(iStateIdx).m_strCategory, "true" );
        } else {
            SkillPanelManager.Instance.ShowPracticeSelectTitle();
        }

        m_InGameSkillProc.ChangeSkillState( SKILL_STATE.Ready );
    }

    void DelegatePopupHide(bool bSelectMode)
    {
        if (D.L) Debug.Log("PopupSkillStartCamera Hide");

        if (bSelectMode)
            return;

        var prevstate = Singleton<SkillManager>.Instance.GetPrevSkillState();
        if (D.L) Debug.Log("prevState : " + prevstate);
        if ( prevstate == SKILL_STATE.FirstReady || prevstate == SKILL_STATE.Select)
            return;

        if ( prevstate == SKILL_STATE.Braking || prevstate == SKILL_STATE.Fighting) {
            m_InGameSkillProc.m_MainCamObject.SetCameraShaking( InGameInfo.m_bStunDamaged );
            m_InGameSkillProc.m_FishObject.Resume();
        }
        
        m_InGameSkillProc.ChangeSkillState( prevstate );
    }

    public override void Execute(SkillState skillState)
    {
        
    }

    public override void Exit(SkillState skillState)
    {
        DebugUtil.Log( "SkillSelectState Exit" );
        InGameInfo.m_bGamePause = false;
        Time.timeScale = 1f;
    }
}


public class SkillState
{
    FSM<SkillState> m_FSM = new FSM<SkillState>();

    public SkillState()
    {

    }

    public void Init()
    {
        m_FSM.Init(this, Singleton<SkillInitState>.Instance);
    }

    public void Update()
    {
        m_FSM.Update();
    }

    public void ChangeState(FSMState<SkillState> skillState)
    {
        m_FSM.ChangeState(skillState);
    }

    public void SetState(FSMState<SkillState> skillState)
    {
        m_FSM.SetState(skillState);
    }
}
