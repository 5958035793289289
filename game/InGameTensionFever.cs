/*
 * Shows the second text sprite over the first while the shared fever status equals 1 and hides it
 * otherwise, polling each frame outside battle mode.
 */
using UnityEngine;

public class InGameTensionFever : MonoBehaviour
{
	public PackedSprite[] m_spriteText;

	private int m_iOldStatus = -1;
	
	// Use this for initialization
	void Start ()
	{
		m_spriteText[0].gameObject.SetActive(true);
		m_spriteText[1].gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (InGameInfo.IsBattleMode) return;
		ChangeStatus(FeverTimeInfo.instance.m_iFeverStatus);
	}
	
	
	void ChangeStatus(int iStatus)
	{
		// The cached status means the sprite is toggled only when the status changes.
		if (m_iOldStatus == iStatus) return;
		m_iOldStatus = iStatus;
		
		if (iStatus == 1)
		{
			m_spriteText[1].gameObject.SetActive(true);
		}
		else
		{
			m_spriteText[1].gameObject.SetActive(false);
		}
	}
}
