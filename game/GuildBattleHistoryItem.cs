/*
 * Shows one row of guild battle history: a world map's name in every m_arrMapName label and its
 * total win points, or "---" when the result is Unknown. Tapping the row opens a detail popup for
 * that map, created on the first tap and reused afterwards.
 */
using UnityEngine;

public class GuildBattleHistoryItem : MonoBehaviour {
	public UIButton m_btnBG;
	public SpriteText[] m_arrMapName;
	public SpriteText m_textPoint;
	
	GuildBattleData.BattleHistory.WorldMapResult m_data;
	PopupGuildBattleHistorySubCamera m_popup = null;
	
	// Use this for initialization
	void Start () {
		m_btnBG.scriptWithMethodToInvoke = this;
		m_btnBG.methodToInvoke = "OnMapHistory";
	}
	
	// Update is called once per frame
	void Update () {	
	}
	
	public void SetData( GuildBattleData.BattleHistory.WorldMapResult data ) {
		m_data = data;
		// Null data leaves the previous labels in place, and taps then do nothing.
		if( m_data == null ) { return; }
		
		string strWinMapID = m_data.m_strWorldMapID;
		GuildBattleData.GBResult result = m_data.m_eResult;

		SetArrayText( m_arrMapName, strWinMapID + "_Name" );

		if( result == GuildBattleData.GBResult.Unknown ) {
			m_textPoint.TextSP = "---";
			
		} else {
			m_textPoint.TextSP = Localization.Get( "#WinPoint", m_data.m_iTotalWinPoint );
		}
	}
	
	void SetArrayText( SpriteText[] arrText, string str ) {
		foreach( SpriteText s in arrText ) {
			s.LocalizedText = str;
		}
	}
	
	void OnMapHistory () {
		// A popup that is already showing blocks another tap.
		if( m_popup != null &&
			m_popup.IsShow() ) { return; }
		
		if( m_data == null ) {return;}
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		
		if( m_popup == null ) {
			m_popup = PopupGuildBattleHistorySubCamera.Instantiate();
		}
			
		// Init runs on every tap, so a reused popup always shows this row's current data.
		m_popup.Init( m_data.m_strWorldMapID, m_data.m_dicMapResult );
		m_popup.Show();
	}
}
