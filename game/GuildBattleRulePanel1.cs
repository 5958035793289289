/*
 * First rule page. Init registers three keyword entries, the third with two description keys,
 * copies each into its container, repositions the containers, and sets every button animation to a
 * maximum scale of 1.5 and a delay of 0.8. Play instantiates a battle visual on first use and runs
 * it with two sample guilds. OnDestroy unregisters that visual from its parent panel.
 */
using UnityEngine;

public class GuildBattleRulePanel1 : VerticalUIRoot
{
	public Transform			m_tmComponentParent;

	public GuildBattleScorePanel m_scorePanel;

	public ButtonAni2[]			m_arrBtnAni2;

	private GuildBattleVisualComponent m_visualComponent;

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

		SetImage();

		ClearKeywordInfo();
		
		SetKeywordInfo("#AboutGuildBattleTitle1", "#AboutGuildBattleDesc1");
		SetKeywordInfo("#AboutGuildBattleTitle2", "#AboutGuildBattleDesc2");
		SetKeywordInfo("#AboutGuildBattleTitle3", "#AboutGuildBattleDesc3", "#AboutGuildBattleDesc4");
		
		// Containers without matching keyword info are skipped.
		for( int i = 0; i < m_listContainer.Count; ++i )
		{
			ContainerKeywordInfo info = GetKeywordInfo(i);
			if( info == null ) continue;
			
			SetContainer( i, info.GetTitle(), info.GetKeyword() );
		}
		
		UpdateContainerPosition();

		for (int i = 0; i < m_arrBtnAni2.Length; ++i)
		{
			m_arrBtnAni2[i].SetMaxScale(1.5f);
			m_arrBtnAni2[i].SetDelay(0.8f);
		}

		m_bInit = true;
	}

	public void Play()
	{
		// The visual is instantiated once and reused by later Play calls.
		if ( m_visualComponent == null )
		{
			Object objVisualComp = Resources.Load("UI/Common/GuildBattleVisualComponent");
			GameObject goVisualComp = Instantiate(objVisualComp) as GameObject;

			goVisualComp.transform.parent = m_tmComponentParent;
			goVisualComp.transform.localScale = Vector3.one;
			goVisualComp.transform.localPosition = new Vector3(0f, -12f, -0.1f);

			m_visualComponent = goVisualComp.GetComponent<GuildBattleVisualComponent>();
			// Pairs with the removal in OnDestroy.
			UnityUtil.AddSubjectOnParentPanel(m_visualComponent.gameObject);
		}

		if (m_visualComponent == null)
			return;

		// Sample guilds for the demo: 11 and 7 map points, both at level 3 and league 300, with
		// UID -1.
		GuildBattleData.Guild attack = new GuildBattleData.Guild();

		attack.m_iTotalMapPoint = 11;
		attack.m_nUID = -1;
		attack.m_strIcon = "B02/S01/F01/D00/";
		attack.m_iLevel = 3;
		attack.m_iLeague = 300;
		

		GuildBattleData.Guild defence = new GuildBattleData.Guild();

		defence.m_iTotalMapPoint = 7;
		defence.m_nUID = -1;
		defence.m_strIcon = "B03/S01/F01/D00/";
		defence.m_iLevel = 3;
		defence.m_iLeague = 300;

		m_visualComponent.SetData(attack, defence);
		m_visualComponent.InitAnimation();
		m_visualComponent.PlayAnimation(false);
	}

	void SetImage()
	{
		m_scorePanel.UpdateDataUIForRule();
	}

	void OnDestroy()
	{
		if ( m_visualComponent != null)
		{
			UnityUtil.RemoveSubjectOnParentPanel(m_visualComponent.gameObject);
		}
	}
}
