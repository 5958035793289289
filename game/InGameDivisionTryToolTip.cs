/*
 * Init fills the keyword info with the single "#GuildTeamworkTryToolTip" key, then sets up each
 * container that has keyword info and lays them out once, so later Init calls return at once.
 */
using UnityEngine;

public class InGameDivisionTryToolTip : VerticalUIRoot
{
	private bool m_bInit;

	private void Start ()
	{
	}
	
	private void Update ()
	{
	}

	public void Init ()
	{
		if (m_bInit)
		{
			return;
		}

		this.ClearKeywordInfo();
		this.SetKeywordInfo(string.Empty, new[] {"#GuildTeamworkTryToolTip"});

		for (int i = 0; i < this.m_listContainer.Count; ++i)
		{
			var keywordInfo = this.GetKeywordInfo(i);
			if (keywordInfo == null)
			{
				continue;
			}

			this.SetContainer(i, keywordInfo.GetTitle(), keywordInfo.GetKeyword());
		}

		this.UpdateContainerPosition();

		m_bInit = true;
	}
}
