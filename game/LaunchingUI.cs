/*
 * Loads the main menu scene once, just over a tenth of a second after this scene loads.
 */
using UnityEngine;

public class LaunchingUI : MonoBehaviour
{
	bool m_bLoadMainMenu = true;

#region MonoBehaviour methods

	void Update()
	{
		if (Time.timeSinceLevelLoad > 0.1f && m_bLoadMainMenu)
		{
			// Cleared so later frames don't request the load again.
			m_bLoadMainMenu = false;
			Application.LoadLevel("MainMenuScene");
		}
	}
#endregion
}
