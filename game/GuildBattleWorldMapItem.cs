/*
 * Shows one world map entry of a guild battle record. Init stores the record, loads the map icon
 * and name labels, and writes both guilds' points. The higher score is colored white and the other
 * grey-blue, and both are grey on a tie. LoadWorldMapImage does nothing once an icon object
 * exists, and OnEnable calls it again when an item with data is enabled. Tapping the background
 * opens the map detail if local map data exists, otherwise a single update notice.
 */
using UnityEngine;

public class GuildBattleWorldMapItem : MonoBehaviour
{
    public UIButton m_btnBG;

    public SpriteRoot m_imgMapParent;

    public SpriteText m_textMyPoint;
    public SpriteText m_textRivalPoint;

    public SpriteText[] m_arrWorldMapName;

    private GameObject m_objMap;
    private SpriteRoot  m_imgMap;

    private GuildBattleData.WorldMapTotalRecord m_data;

    private PopupCamera m_popup;
    
    private Vector2 ORIGINAL_IMG_SIZE = new Vector2( 512, 1024 );

    private Color Color_WIN = Color.white;
    private Color Color_LOSE = new Color( 0.475f, 0.51f, 0.565f );


    public GuildBattleData.WorldMapTotalRecord GetData()
    {
        return m_data;
    }

    private void Start()
    {
        m_btnBG.scriptWithMethodToInvoke = this;
        m_btnBG.methodToInvoke = "OnDetailInfo";
    }

    private void OnEnable()
    {
        if( m_data != null )
        {
            LoadWorldMapImage( m_data.m_strWorldMapID );
        }
    }

    private void Update () 
    {
    }
    
	public void Init( GuildBattleData.WorldMapTotalRecord data )
    {
        m_data = data;
        if( m_data != null )
        {
            LoadWorldMapImage( m_data.m_strWorldMapID );
        }

        m_textMyPoint.TextSP = MakeGPTText( data.m_iMyPoint  );
        m_textRivalPoint.TextSP = MakeGPTText( data.m_iRivalPoint  );

        // A tie marks both scores with the losing color, so neither side is highlighted.
        if( data.m_iMyPoint == data.m_iRivalPoint )
        {
            SetPointColor( Color_LOSE, Color_LOSE );
        }
        else if( data.m_iMyPoint > data.m_iRivalPoint )
        {
            SetPointColor( Color_WIN, Color_LOSE );
        }
        else
        {
            SetPointColor( Color_LOSE, Color_WIN );
        }
    }

    private void SetPointColor( Color myColor, Color rivalColor )
    {
        m_textMyPoint.SetColor( myColor );
        m_textRivalPoint.SetColor( rivalColor );
    }

    private string MakeGPTText( int point )
    {
        // For example, 120 points gives "120 " followed by the localized guild point text.
        return string.Format( "{0} {1}", point, Localization.Get( "#GuildPoint" ) );
    }

    /// <summary>
    /// The first MapInfo check that matches picks the name color. An id that matches none falls
    /// back to the same color as the first case.
    /// </summary>
    private Color GetNameTextColor( string strWorldMapID )
    {
        if( MapInfo.CheckMap1( strWorldMapID ) == true )
        {
            return new Color( 0.0f, 129.0f/255.0f, 118.0f/255.0f, 1.0f );  
        }
        else if( MapInfo.CheckMap2( strWorldMapID ) == true )
        {
            return new Color( 69.0f/255.0f, 64.0f/255.0f, 35.0f/255.0f, 1.0f );  
        }
        else  if( MapInfo.CheckMap3( strWorldMapID ) == true )
        {
            return new Color( 94.0f/255.0f, 66.0f/255.0f, 39.0f/255.0f, 1.0f );  
        }
        else if( MapInfo.CheckMap4( strWorldMapID ) == true )
        {
            return new Color( 126.0f/255.0f, 81.0f/255.0f, 37.0f/255.0f, 1.0f );  
        }
        else if( MapInfo.CheckMap5( strWorldMapID ) == true )
        {
            return new Color( 18.0f/255.0f, 76.0f/255.0f, 82.0f/255.0f, 1.0f );  
        }
        else if( MapInfo.CheckMap6( strWorldMapID ) == true )
        {
            return new Color( 45.0f/255.0f, 97.0f/255.0f, 25.0f/255.0f, 1.0f );  
        }

        return new Color( 0.0f, 129.0f/255.0f, 118.0f/255.0f, 1.0f );  
    }

    private void LoadWorldMapImage( string strWorldMapID )
    {
        // Once the map icon object exists, the labels and icon are not loaded again.
        if( m_objMap != null ) return;

        foreach( SpriteText text in m_arrWorldMapName )
        {
            // Labels whose object name contains "Shadow" stay white as an outline, while the
            // others take the map's color. Every label uses the map id plus "_Name" as its
            // localization key.
            if( text.name.Contains( "Shadow" ) == true )
            {
                text.SetColor( Color.white );
            }
            else text.SetColor( GetNameTextColor( strWorldMapID ) );

            text.maxWidth = 30.0f;
            text.LocalizedText = strWorldMapID + "_Name";
        }

        ItemLoader.LoadIcon( this, strWorldMapID, delegate(IconLoadResult result) 
        {
            // The loaded icon is parented under m_imgMapParent, moved 0.1 toward the camera on z,
            // resized to 28.8 and rescanned as part of the list item.
            m_objMap = result.go; 
            
            if( m_objMap != null )
            {
                m_imgMap = m_objMap.GetComponent<SpriteRoot>();
                if( m_imgMap == null && D.L ) Debug.LogError( "reward icon null" );

                Transform trIcon = m_objMap.transform;

                trIcon.parent = m_imgMapParent.transform;
                trIcon.localPosition = new Vector3( 0.0f, 0.0f, -0.1f );

                UnityUtil.ResizeIcon( m_objMap, 28.8f );
                UnityUtil.ScanChildrenOfUIListItem( m_objMap );
            }
        }, false);
    }

    // 월드맵 상세 정보
    private void OnDetailInfo()
    {
        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

        // The presence of the map with this id plus "_01" is taken as proof that local data for
        // this world map exists.
        MapData mapData = GameData.GetMap( m_data.m_strWorldMapID + "_01" );
        if( mapData != null )
        {
            GuildInfo.Battle.ShowDetail( m_data.m_strWorldMapID, false );
        }
        else
        {
            // 로컬 데이타가 없다면 업데이트 해야 한다.
            if( m_popup != null ) return;

            m_popup = PopupCamera.InstantiateSimpleTitle( "#PopupTitle_Notice", "#PleaseUpdateForNewMap",
                null
                );
        }
    }
}
