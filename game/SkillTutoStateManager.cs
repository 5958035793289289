using UnityEngine;

/// <summary>
/// Runs the tutorial of a skill practice mode and answers the dialog's questions about the
/// current page. The yanking practice (mode 1) has the jerk tutorial; the other modes the free
/// one.
/// </summary>
public class SkillTutoStateManager : MonoBehaviour
{
	private const int JERK_MODE = 1;

	private static SkillTutoStateManager s_instance;
	public static SkillTutoStateManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject obj = new GameObject("SkillTutoStateManager");
				s_instance = obj.AddComponent<SkillTutoStateManager>();
			}
			return s_instance;
		}
	}

	private SkillTutoState m_CurState;

	private void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	public void ChangeState(int iMode)
	{
		if (m_CurState != null)
			Destroy(m_CurState);

		if (iMode == JERK_MODE)
			m_CurState = gameObject.AddComponent<SkillTutoJerkState>();
		else
			m_CurState = gameObject.AddComponent<SkillTutoFreeState>();

		m_CurState.Init(iMode);
		m_CurState.SetTutoState(SkillTutoState.TutoState.Enter);
	}

	/// <summary>
	/// Moves to the next page; false when the tutorial has no more pages.
	/// </summary>
	public bool ChangeNextPage()
	{
		return m_CurState.ChangeNextExcute();
	}

	public string GetCurDescText() { return m_CurState.m_curDescText; }
	public DescAlignment GetDescAlign() { return m_CurState.m_align; }
	public NpcType GetCurNpc() { return m_CurState.m_npcType; }
	public int GetCurPageIndex() { return m_CurState.m_curPageIndex; }
	public TutorialSummary.TutorialAnimation GetCurAniState() { return m_CurState.m_aniState; }
}
