/*
 * League rule page: container i gets the keys numbered i + 1, and LoadLeagueIcon delegates to the
 * icon loader.
 */
using UnityEngine;

/// <summary>
/// 리그 설명.
/// </summary>
public class GuildBattleRulePanel3 : VerticalUIRoot
{
	public GBRuleLeagueIconLoader	m_leagueIconLoader;

	private bool				m_bInit;
	
	void Start()
	{
	}
	
	void Update()
	{
	}

	public void Init()
	{
		if ( m_bInit )
			return;
		
		m_bInit = true;
		
		for( int i = 0; i < m_listContainer.Count; ++i )
		{
			SetContainer( i, "#AboutLeagueTitle" + (i+1), "#AboutLeagueDesc" + (i+1) );
		}
		
		UpdateContainerPosition();
	}

	public void LoadLeagueIcon()
	{
		m_leagueIconLoader.Load();
	}
}
