using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The achievement panel of the fishing scene (object AchieveMessage). Achievements reached
/// while fishing are queued and brought in one after another, each for a few seconds.
/// </summary>
public class AchieveMsg : MonoBehaviour
{
	public GameObject m_objPanel;
	public SpriteText m_textTitle;
	public SpriteText m_textProgress;

	private const float SHOW_TIME = 3.0f;

	private Queue<AchieveSendMsg> m_queueMsg = new Queue<AchieveSendMsg>();
	private bool m_bShowing;

	public void BringAchievePanel(AchieveSendMsg msg)
	{
		m_queueMsg.Enqueue(msg);
		if (!m_bShowing)
			StartCoroutine(ShowQueue());
	}

	private IEnumerator ShowQueue()
	{
		m_bShowing = true;
		while (m_queueMsg.Count > 0)
		{
			AchieveSendMsg msg = m_queueMsg.Dequeue();
			if (m_textTitle != null)
				m_textTitle.Text = msg.m_strAchieveTitle;
			if (m_textProgress != null)
				m_textProgress.Text = msg.m_bProgress ? msg.m_strAchieveProgressCnt : string.Empty;
			if (m_objPanel != null)
				m_objPanel.SetActive(true);

			yield return new WaitForSeconds(SHOW_TIME);

			if (m_objPanel != null)
				m_objPanel.SetActive(false);
		}
		m_bShowing = false;
	}
}
