using UnityEngine;

/// <summary>
/// Summary picture of a tutorial page (prefab UI/NPC_DialogPanel/TutorialSummary). The in-game
/// tutorial shows one picture per chapter (m_arrInGameSummary, indexed by InGameTutorialV2); the
/// skill practice tutorial shows one animation per TutorialAnimation (m_arrSkillAnimation).
/// </summary>
public class TutorialSummary : MonoBehaviour
{
	public enum TutorialAnimation
	{
		Idle,
		SkillJerking,
		SkillJerking2,
	}

	public GameObject[] m_arrInGameSummary;
	public GameObject[] m_arrSkillAnimation;

	public void SetRenderCamera(Camera cam)
	{
		UnityUtil.SetRenderCamera(cam, this);
	}

	/// <summary>
	/// Shows the picture of the current in-game tutorial chapter.
	/// </summary>
	public void EnableSummaryObject()
	{
		DisableSummaryObject();
		ShowOne(m_arrInGameSummary, (int)UserInfo.eCurrInGameTutorial);
	}

	public void EnableSummaryObjectForSkill(TutorialAnimation eAni)
	{
		DisableSummaryObject();
		ShowOne(m_arrSkillAnimation, (int)eAni);
	}

	public void DisableSummaryObject()
	{
		ShowOne(m_arrInGameSummary, -1);
		ShowOne(m_arrSkillAnimation, -1);
	}

	private static void ShowOne(GameObject[] arrObject, int iShow)
	{
		if (arrObject == null)
			return;
		for (int i = 0; i < arrObject.Length; ++i)
		{
			if (arrObject[i] != null)
				arrObject[i].SetActive(i == iShow);
		}
	}
}
