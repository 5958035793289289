/*
 * Slides in a guide message panel showing one NPC and dismisses it after a real-time delay; it
 * also holds a string list that callers push onto and pop from either end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGameSkillMiniMsg : MonoBehaviour 
{
	public UIPanel m_panelMsg;
	public SpriteText m_textContents;
	public GameObject m_objShowNPC;
	public GameObject[] m_arrNPC;
	
	//-------------------------------------------------------------
	private bool m_bPanelBringNow;
	private List<string> s_list = new List<string>();
    private float m_fWaitingTime = 4f;
	private string[] m_strNPCName = new string[]{"NPC01", "NPC02", "NPC03", "NPC04", "NPC05", "NPC06"};
	//-------------------------------------------------------------

	public void BringIn()
	{
		// Skips setup while the flag is set; DismissAllPanel clears it.
		if( m_bPanelBringNow ) {
			return;
		}

		for (int i=0; i<m_arrNPC.Length; ++i)
		{
			UnityUtil.SetLayerRecursively( m_arrNPC[i], UnityLayer.Hide );
		}
		// SetNPC is one-based, so 1 shows m_arrNPC[0] after all were hidden above.
		SetNPC( 1 );
		// Falls back to the tutorial key when the skill-practice key is missing.
		if (Localization.IsExists("#SkillPractice_JerkingGuide_01"))
		{
			m_textContents.LocalizedText = "#SkillPractice_JerkingGuide_01";
		}
		else
		{
			m_textContents.LocalizedText = "Tut_Jerking_01";
		}
		var cam = UIManager.instance.uiCameras[0].camera;
		var xx = m_panelMsg.transform.localPosition;
		// orthographicSize times aspect is half the view width, so the panel starts at the right
		// edge; size 5 at aspect 1.6 gives x = 8.
		xx.x = cam.orthographicSize * cam.aspect;
		m_panelMsg.transform.localPosition = xx;
		// panel bring in.
        m_panelMsg.BringIn();	
	}

	public void DismissAllPanel(float fDelay)
	{
		m_bPanelBringNow = false;
		StartCoroutine(DismissAllPanelAfter(fDelay));
	}

	private IEnumerator DismissAllPanelAfter(float fDelay)
	{
		// Real time ignores Time.timeScale, so the delay runs even while paused.
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - start < fDelay)
			yield return null;
        m_panelMsg.Dismiss();
	}

	private void SetNPC( int idx )
	{
		if( idx <= 0 ) {
			return;
		}
		if( m_arrNPC.Length-1 >= idx ) {
			UnityUtil.SetLayerRecursively( m_arrNPC[idx-1], UnityLayer.Show_NoInput );
		}
	}

	public void Push(string msg)
    {
        s_list.Add(msg);
    }
    
    public void PopBack()
    {
        if (s_list.Count > 0)
            s_list.RemoveAt(s_list.Count - 1);
    }
    
    public string PopFront()
    {
        // An empty list yields an empty string instead of failing.
        string ret = string.Empty;
        if (s_list.Count > 0)
        {
            ret = s_list[0];
            s_list.RemoveAt(0);
        }
        return ret;
    }

    public void Clear()
    {
        s_list.Clear();
    }	
}
