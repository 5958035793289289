/*
 * Second rule page: registers three keyword entries, the first with an extra "#Apply" key, copies
 * them into matching containers and repositions them, only once per instance.
 */
using UnityEngine;

public class GuildBattleRulePanel2 : VerticalUIRoot
{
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
		
		ClearKeywordInfo();
		
		SetKeywordInfo("#HowToGuildBattleTitle1", "#HowToGuildBattleDesc1", "#Apply");
		SetKeywordInfo("#HowToGuildBattleTitle2", "#HowToGuildBattleDesc2");
		SetKeywordInfo("#HowToGuildBattleTitle3", "#HowToGuildBattleDesc3_v2");
		
		for( int i = 0; i < m_listContainer.Count; ++i )
		{
			ContainerKeywordInfo info = GetKeywordInfo(i);
			if( info == null ) continue;
			
			SetContainer( i, info.GetTitle(), info.GetKeyword() );
		}
		
		UpdateContainerPosition();
		
		m_bInit = true;
	}
}
