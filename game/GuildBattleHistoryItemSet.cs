using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A history line showing two results, one per item.
/// </summary>
public class GuildBattleHistoryItemSet : MonoBehaviour {
	public GuildBattleHistoryItem[] m_arrScript;


	// Use this for initialization
	void Start () {		
	}
	
	// Update is called once per frame
	void Update () {		
	}

	/// <summary>
	/// Indices past the end hide that item; an item with data is shown again.
	/// </summary>
	public void UpdateData( List<GuildBattleData.BattleHistory.WorldMapResult> listData, int idx1, int idx2 ) {
		if( idx1 < listData.Count ) {
			GuildBattleData.BattleHistory.WorldMapResult mapData = listData[ idx1 ];
			m_arrScript[ 0 ].gameObject.SetActive( true );
			m_arrScript[ 0 ].SetData( mapData );

		} else {
			m_arrScript[ 0 ].gameObject.SetActive( false );
		}

		if( idx2 < listData.Count ) {
			GuildBattleData.BattleHistory.WorldMapResult mapData = listData[ idx2 ];
			m_arrScript[ 1 ].gameObject.SetActive( true );
			m_arrScript[ 1 ].SetData( mapData );

		} else {
			m_arrScript[ 1 ].gameObject.SetActive( false );
		}
	}
}
