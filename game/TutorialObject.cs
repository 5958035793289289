using UnityEngine;

/// <summary>
/// Hint objects of the in-game tutorial, one per TUTORIAL_UI_STATE (m_arrStateObject, indexed by
/// the state); only the current state's object is shown. UpdateTutorialUIState picks the state
/// named like the current tutorial step.
/// </summary>
public class TutorialObject : MonoBehaviour
{
	public GameObject[] m_arrStateObject;

	private TUTORIAL_UI_STATE m_eState = TUTORIAL_UI_STATE.Idle;

	public void SetTutorialUIState(TUTORIAL_UI_STATE eState)
	{
		m_eState = eState;

		if (m_arrStateObject == null)
			return;
		for (int i = 0; i < m_arrStateObject.Length; ++i)
		{
			if (m_arrStateObject[i] != null)
				m_arrStateObject[i].SetActive(i == (int)eState);
		}
	}

	public void UpdateTutorialUIState()
	{
		string strStep;
		switch (UserInfo.eCurrInGameTutorial)
		{
			case UserInfo.InGameTutorialV2.InGameCasting: strStep = UserInfo.eCurrInGameCastingTut.ToString(); break;
			case UserInfo.InGameTutorialV2.InGameReeling: strStep = UserInfo.eCurrInGameReelingTut.ToString(); break;
			case UserInfo.InGameTutorialV2.InGameEquip: strStep = UserInfo.eCurrInGameEquipTut.ToString(); break;
			case UserInfo.InGameTutorialV2.InGameJerking: strStep = UserInfo.eCurrInGameJerkingTut.ToString(); break;
			case UserInfo.InGameTutorialV2.InGamePowerZone: strStep = UserInfo.eCurrInGamePowerZoneTut.ToString(); break;
			case UserInfo.InGameTutorialV2.InGameStun: strStep = UserInfo.eCurrInGameStunTut.ToString(); break;
			default: strStep = string.Empty; break;
		}

		// A step with no hint of its own name (or a finished chapter) hides the hints.
		TUTORIAL_UI_STATE eState;
		if (!System.Enum.TryParse(strStep, out eState) || strStep == "Max")
			eState = TUTORIAL_UI_STATE.Idle;
		SetTutorialUIState(eState);
	}
}
