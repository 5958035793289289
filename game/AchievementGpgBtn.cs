/*
 * Turns a button into an achievement shortcut. When the pointer is tapped or released, every
 * achievement whose tracked count has reached its target is reported at 100 percent, and then the
 * achievement screen opens. Awake caches the UIButton before Start registers the handler, so the
 * button must sit on the same object.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementGpgBtn : MonoBehaviour 
{
	private UIButton					m_button = null;
	private Transform					m_tm = null;

	void Awake () 
	{
		m_button = GetComponent<UIButton> ();
		m_tm = m_button.transform;
	}
	
	void Start () 
	{
		m_button.AddInputDelegate (OnEvent);
	}

	/// <summary>
	/// A press does nothing; the work happens only on tap, release or release-off.
	/// </summary>
	private void OnEvent (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || 
		         ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || 
		         ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
		{
            List<AchievementData> listAchievementData = AchievementInfo.GetAchievementListData();
            for (int i = 0; i < listAchievementData.Count; i++)
            {
                string strGooglePlayID = string.Empty;

                strGooglePlayID = listAchievementData[i].m_strGooglePlayID;

                if (D.L)
                    Debug.Log("param : " + listAchievementData[i].m_iTargetParam + " id : " + AchievementInfo.GetAchievementCount(listAchievementData[i].m_strGooglePlayID));

                // The comparison uses <=, so a count equal to the target counts as reached; for
                // example, target 10 with count 10 is reported.
                if (listAchievementData[i].m_iTargetParam <= AchievementInfo.GetAchievementCount(strGooglePlayID))
                {
                    AchievementInfo.ReportAchievement(strGooglePlayID, 100.0f);
                }
            }

            GameCenterSingleton.Instance.ShowAchievementUI();
        }
	}
}
