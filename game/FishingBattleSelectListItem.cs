/*
 * Fills one row of the battle-select list from GameData.ListBattleData. Each page holds 12 battles
 * in maps of 4, and each row shows one map. Init draws the row without a level label, and the
 * three-argument Update can add one.
 */
using UnityEngine;

public class FishingBattleSelectListItem : MonoBehaviour
{
    public GameObject m_objLvText;
    public SpriteText m_textLv;
    public FishingBattleFishInfo[] m_arrFishInfo;
	
	void Start()
    {
	
	}
	
	void Update()
    {
	
	}
	
    public void Init( int iPage, int iMapIdx )
    {
        Update( iPage, iMapIdx, null );
    }

    /// <summary>
    /// For example, page 1 and map 2 give iStart = 12 + 8 = 20 and iEnd = min(24, count). Each open
    /// battle shows the row and fills the fish slot at m_iDisplayOrder - 1. Each closed battle
    /// hides the row, so the last battle in range decides whether the row ends active.
    /// </summary>
    public void Update( int iPage, int iMapIdx, string strLvKeyword )
    {
        FishingBattleFishInfo battleFIshInfo;
        int iStartBattleListIndex = iPage * 12;
        int iOneMapBattleCount = 4;
        int iStart = iStartBattleListIndex + iMapIdx * iOneMapBattleCount;
        int iEnd = Mathf.Min( iStart + iOneMapBattleCount, GameData.ListBattleData.Count );
        // A map past the end of the data leaves the row untouched, and a partial last map is read
        // up to the end of the data.
        if ( iStart >= GameData.ListBattleData.Count ) return;
        
        BattleData battleData = null;
        int iOrderIdx = 0;
        for ( int i = iStart; i < iEnd; ++i )
        {
            battleData = GameData.ListBattleData[i];

            if ( false == battleData.m_bOpen )
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);

                iOrderIdx = battleData.m_iDisplayOrder - 1;

                battleFIshInfo = m_arrFishInfo[ iOrderIdx ];
                battleFIshInfo.Init( battleData.m_strFishID );

                // The guide arrow appears only on the first slot of the first map on page 0.
                if ( 0 == iPage && 0 == iOrderIdx && 0 == iMapIdx )
                {
                    battleFIshInfo.UpdateGuideArrow();
                }
            }
        }

        // The level label shows only when at least one battle was read and a keyword was given.
        if ( null == battleData || null == strLvKeyword )
        {
            m_objLvText.SetActive( false );
        }
        else
        {
            m_objLvText.SetActive( true );
            m_textLv.LocalizedText = strLvKeyword;
        }
    }
}
