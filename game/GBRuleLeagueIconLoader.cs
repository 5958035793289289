/*
 * Fills each league icon and name label from league data on the first enable after Load is called.
 * Load only sets a flag, and OnEnable clears it once it has run.
 */
using UnityEngine;

public class GBRuleLeagueIconLoader : MonoBehaviour {
	public SpriteText[] m_arrLeagueName;
	public LeagueIconComponent[] m_arrLeagueIcon;

	private bool m_bWillLoad = false; 
	
	void OnEnable() {
		if( m_bWillLoad ) {
			for( int i = 0; i < m_arrLeagueIcon.Length; i++ ) {
				// League IDs step by 300 from 100: index 0 gives 100, index 1 gives 400, index 2
				// gives 700. m_arrLeagueName must be at least as long as m_arrLeagueIcon.
				int iLeagueID = ( i * 3 + 1 ) * 100;
				m_arrLeagueIcon[i].SetLeague( iLeagueID );
				m_arrLeagueIcon[i].IsShowDia = false;

				string strName = GameData.GetLeagueData( iLeagueID ).m_strName;
				strName = Localization.Get( strName );

				m_arrLeagueName[i].LocalizedText = strName;

				Color col = GuildBattleInfo.GetLeagueTextColorByID( iLeagueID );
				m_arrLeagueName[i].SetColor( col );
			}

			m_bWillLoad = false;
		}
	}

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {	
	}

	public void Load() {
		m_bWillLoad = true;
	}
}
