/*
 * Displays one ranking row: either a rank text or one of the medal objects, plus a formatted
 * record and a name. Init stores the row index and rule id and then draws the row;
 * UpdateRankingInfo redraws it from new data without resetting those values.
 */
using UnityEngine;

public class InGameContestRankingItem : MonoBehaviour {

	public SpriteText m_textRank;
	public SpriteText m_textRecord;
	public SpriteText m_textName;
	public GameObject[] m_arrMedal;

	private int m_iIdx;
	private FishingContestV2RankData m_data;
	private string m_strRuleID;
	
	void Start () {
	
	}
	
	void Update () {
	
	}

	public void Init(int idx, string strRuleID, FishingContestV2RankData data )
	{
		m_iIdx = idx;
		m_data = data;
		m_strRuleID = strRuleID;

		UpdateRankingInfo( data );
	}

	public void UpdateRankingInfo( FishingContestV2RankData data )
	{
		m_data = data;

		// Without data the medal at the row's own index is shown, so placeholder rows 0 to 2 still
		// get medals while index -1 gets none.
		if(m_data == null)
		{
			for(int i = 0; i < m_arrMedal.Length; i ++)
			{
				if( i == m_iIdx )
				{
					UnityUtil.SetLayerRecursively( m_arrMedal[i], UnityLayer.Show_NoInput );
				}
				else
				{
					UnityUtil.SetLayerRecursively( m_arrMedal[i], UnityLayer.Hide );
				}
			}
			
			m_textRank.Text = string.Empty;
			m_textRecord.LocalizedText = "---";
			m_textName.LocalizedText = "---";
		}
		else
		{
			int iMedalIdx = -1;
			m_textRank.LocalizedText = string.Empty;
			
			// Ranks "1", "2" and "3" map to medal slots 0 to 2 and leave the rank text empty; any
			// other rank shows its string and hides every medal.
			if( m_data.m_strRanking.CompareTo("1") == 0 )
			{
				iMedalIdx = 0;
			}
			else if( m_data.m_strRanking.CompareTo("2") == 0 )
			{
				iMedalIdx = 1;
			}
			else if( m_data.m_strRanking.CompareTo("3") == 0 )
			{
				iMedalIdx = 2;
			}
			else
			{
				m_textRank.LocalizedText = m_data.m_strRanking;
			}
			
			for(int i = 0; i < m_arrMedal.Length; i ++)
			{
				if( i == iMedalIdx )
				{
					UnityUtil.SetLayerRecursively( m_arrMedal[i], UnityLayer.Show_NoInput );
				}
				else
				{
					UnityUtil.SetLayerRecursively( m_arrMedal[i], UnityLayer.Hide );
				}
			}
			
			string strRecord = string.Empty;
			
			// A record of zero or less is shown as "---".
			if( m_data.m_fValue > 0 )
			{
				strRecord = Localization.ContestRecord( m_strRuleID, m_data.m_fValue );
			}
			else
			{
				strRecord = "---";
			}
			
			m_textRecord.LocalizedText = strRecord;
			
			// A hub id with length 0 or 1 is shown as "---".
			if( m_data.m_strHubID.Length > 1 )
			{
				m_textName.LocalizedText = m_data.m_strHubID;
			}
			else
			{
				m_textName.LocalizedText = "---";
			}
		}
	}
}
