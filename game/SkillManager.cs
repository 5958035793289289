/*
 * Keeps the current and previous skill state as static values wrapped in BCryptInt, so every
 * SkillManager instance sees the same pair. Its instance methods only forward Init, Update,
 * ChangeState and SetState to its own SkillState.
 */
using UnityEngine;

public class SkillManager
{
	// Skill state
	static BCryptInt			__eSkillState = new BCryptInt(true);
	static BCryptInt			__ePrevSkillState = new BCryptInt(true);
	/// <summary>
	/// Each assignment first copies the current value into the previous slot, so assigning the same
	/// state twice leaves both slots equal.
	/// </summary>
	static public SKILL_STATE eSkillState { get { return m_eSkillState; } set { m_ePrevSkillState = m_eSkillState; m_eSkillState = value; } }
	static SKILL_STATE			m_eSkillState { get { return (SKILL_STATE)__eSkillState.val; } set { __eSkillState.val = (int)value; } }
	static SKILL_STATE			m_ePrevSkillState { get { return (SKILL_STATE)__ePrevSkillState.val; } set { __ePrevSkillState.val = (int) value; } }

	public SkillState m_SkillState = new SkillState();

	public void Init()
	{	
	
		m_SkillState.Init();
	}
	
	public void Update()
	{
		m_SkillState.Update();
	}

	
	public void ChangeState(FSMState<SkillState> skillState)
	{
		m_SkillState.ChangeState(skillState);
	}
	
	public void SetState(FSMState<SkillState> skillState)
	{
		m_SkillState.SetState(skillState);
	}
	
	public SKILL_STATE GetSkillState() { return m_eSkillState; }
	public SKILL_STATE GetPrevSkillState() { return m_ePrevSkillState; }
}
