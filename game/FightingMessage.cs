using UnityEngine;
using System.Collections;

/// <summary>
/// The fight messages on the right of the screen (tag FightingMessage): combos, long runs,
/// groggy and the like, each shown for a moment under its localized text "#FightingMsg_NAME".
/// </summary>
public class FightingMessage : MonoBehaviour
{
	public SpriteText m_textMessage;

	private const float SHOW_TIME = 1.5f;

	public void ShowFightingMessage(FIGHTING_MSG eMsg)
	{
		Show(StringUtil.Format("#FightingMsg_{0}", eMsg));
	}

	/// <summary>
	/// The tutorial has its own wording for the same messages.
	/// </summary>
	public void ShowTutFightingMessage(FIGHTING_MSG eMsg)
	{
		Show(StringUtil.Format("#TutFightingMsg_{0}", eMsg));
	}

	public void DismissAllPanel()
	{
		StopAllCoroutines();
		if (m_textMessage != null)
			m_textMessage.gameObject.SetActive(false);
	}

	private void Show(string strKey)
	{
		if (m_textMessage == null)
			return;

		StopAllCoroutines();
		m_textMessage.gameObject.SetActive(true);
		m_textMessage.Text = Localization.Get(strKey);
		StartCoroutine(HideAfter(SHOW_TIME));
	}

	private IEnumerator HideAfter(float fDelay)
	{
		yield return new WaitForSeconds(fDelay);
		m_textMessage.gameObject.SetActive(false);
	}
}
