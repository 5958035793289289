/*
 * Runs a small per-frame state machine for the landing panel. Start finds the tagged fish-name
 * panel, hides it, and fills a delegate table whose order must match the state enum's integer
 * values. Update then calls the entry for the current state, which SetLandingPanelState can change
 * from outside.
 */
using UnityEngine;

public class LandingPanel : MonoBehaviour
{
	private UIPanel	m_panelFishName;

	private LANDING_PANEL_STATE							m_eLandingPanelState;
	private LandingPanelFunc[]							m_delLandingPanelFunc;

	
	public LandingPanel()
	{
	}

	// Use this for initialization
	void Start ()
	{
		m_panelFishName					= GameObject.FindWithTag("FishNamePanel").GetComponent<UIPanel>();
		m_panelFishName.Dismiss();

		m_eLandingPanelState			= LANDING_PANEL_STATE.Idle;
		m_delLandingPanelFunc			= new LandingPanelFunc[3];

		m_delLandingPanelFunc[0]		= UpdateIdle;
		m_delLandingPanelFunc[1]		= UpdateLandingInfo;
		m_delLandingPanelFunc[2]		= UpdateCountLength;
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_delLandingPanelFunc[(int)m_eLandingPanelState]();
	}

	// Set Panel State
	public void SetLandingPanelState(LANDING_PANEL_STATE eState)
	{
		m_eLandingPanelState = eState;
	}

	private void UpdateIdle()
	{
	}

	private void UpdateLandingInfo()
	{
		// 물고기 이름 창 등장.
		m_panelFishName.BringIn();

		// Moving on right after BringIn means the fish-name panel is brought in only once, not on
		// every frame.
		m_eLandingPanelState = LANDING_PANEL_STATE.CountLength;
	}

	private void UpdateCountLength()
	{
	}
}
