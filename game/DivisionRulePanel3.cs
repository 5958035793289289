/*
 * Builds the third division rule page once: sets three example tier icons to tiers 1, 2 and 10,
 * and fills each container with a numbered title and description key.
 */
using UnityEngine;

public class DivisionRulePanel3 : VerticalUIRoot
{
	public DivisionIcon[] m_arrTierFrame;

	// Local..
	bool m_bInit;

	void Start()
	{
	
	}

	void Update()
	{
	}

	public void Init()
	{
		if (m_bInit)
			return;
		// The flag is set before the work, so later calls return at once.
		m_bInit = true;

		m_arrTierFrame[0].Tier = 1;
		m_arrTierFrame[1].Tier = 2;
		m_arrTierFrame[2].Tier = 10;
		for (int i = 0; i < m_listContainer.Count; i++)
		{
			// Keys are numbered from 1: container 0 gets Title1 and Desc1.
			SetContainer(i, "#AboutDivisionTierTitle" + (i + 1), new string[]{ "#AboutDivisionTierDesc" + (i+1) });
		}

		UpdateContainerPosition();
	}
}
