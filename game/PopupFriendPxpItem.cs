/*
 * Shows a friend's received points and representative pearl in a PopupFriendV3Item row, in place
 * of the energy buttons. Set fills the inherited name and index fields from a FriendV4Info, and
 * fills the point, time and grade fields from a ReceivePearlPointInfo. It then starts an
 * asynchronous pearl icon load through ItemLoader and refreshes the tier and the quest mark. Start
 * and UpdateUI are overridden, so the base class's energy-text setup and button logic do not run
 * here.
 */
using UnityEngine;

public class PopupFriendPxpItem : PopupFriendV3Item
{
    public SpriteText m_textGetPxp;
    public SpriteText m_textPlayLv;
    public SpriteText m_textUnregister;

    public Transform m_TmItemIcon;
    public Transform m_TmStartParticle;

    public CommonGradeManager m_gradeManager;

    private GameObject m_objItemIcon;
    private string m_strItemId;
    private int m_itemGrade;
    private System.DateTime m_sendPointTime;

    /// <summary>
    /// Replaces the base Start, so the energy texts are not activated and the gray button is not
    /// wired to this row.
    /// </summary>
    protected override void Start()
    {
        UnityUtil.SetButtonScript( this );
    }

    /// <summary>
    /// Replaces the base version, so Set, ResetUI and the base GetRemainTime refresh only the tier
    /// here.
    /// </summary>
    protected override void UpdateUI()
    {
        if ( null == m_data1 )
        {
            if ( D.L )
            {
                Debug.LogError( "m_data null in UpdateUI" );
            }

            return;
        }

        SetTier( m_data1.tier );
    }

    /// <summary>
    /// The last-receive time takes the place of the login time in the last-connection label. The
    /// unregistered text is cleared here, and LoadItemIcon sets it again when the id is not a
    /// pearl.
    /// </summary>
    public void Set( int iIdx, FriendV4Info data, ReceivePearlPointInfo PearlUpPoint)
    {        
        m_iIdx = iIdx;
        
        UnityUtil.SetLayerRecursively( this, UnityLayer.Show_Input );
        UnityUtil.SetRenderCamera( this );
        
            m_data1 = data;
            m_textName.removeUnsupportedCharacters = true;
            m_textName.LocalizedText = m_data1.hub_id;

            if ( m_textLastConnection == null && D.L)           
            {
                Debug.LogError("m_textLastConnection null");
            }
            m_sendPointTime = PearlUpPoint.m_lastReceiveTime;
            string strLastLogin = UnityUtil.DeltaDateAgoToText( m_sendPointTime, false);
            // Stored before LoadItemIcon runs, because the icon callback reads it to set the star
            // grade.
            m_itemGrade = PearlUpPoint.m_mainPearlGrade;
            m_textLastConnection.LocalizedText = Localization.Get( "#Pearl_FriendHelper_GetTime", strLastLogin );
            m_textPlayLv.Text = data.level.ToString() + " Lv";           

            m_textGetPxp.Text = PearlUpPoint.m_receivePt.ToString();
            m_textUnregister.LocalizedText = string.Empty;

            LoadItemIcon( PearlUpPoint.m_representPearlId );

        UpdateUI();
        UpdateQuestMark();
    }
    /// <summary>
    /// Destroys the previous icon and cancels any load still pending for this component before it
    /// starts a new one.
    /// </summary>
    public void LoadItemIcon(string strItemId)
    {
        if ( m_objItemIcon != null )
        {
            UnityUtil.DestroyIcon( m_objItemIcon );
            UnityUtil.ScanChildrenOfUIListItem(gameObject);
            m_objItemIcon = null;
        }

        ItemLoader.CancelLoadIcon( this );

        // A null, empty or non-pearl id shows the unregistered label and loads no icon.
        if ( null == strItemId || string.Empty == strItemId || GameData.IsPearl( strItemId ) == false )
        {
            m_textUnregister.LocalizedText = "#PopupPearlRent_Unregistered";            
            return;
        }
                
        ItemLoader.LoadIcon( this, strItemId, delegate( IconLoadResult result )
        {
            m_objItemIcon = result.go;
            if ( m_objItemIcon == null )
            {
                if ( D.L )
                {
                    Debug.LogError( "Icon Load Fail. id=" + strItemId );
                }

                return;
            }

            Transform tmObj = m_objItemIcon.transform;
            tmObj.parent = m_TmItemIcon.transform;
            Vector3 pos = Vector3.zero;
            pos.z = -0.1f;
            tmObj.localPosition = pos;

            tmObj.localScale = new Vector3( 0.6f, 0.6f, 0.6f );

            // Pearl icons are resized to a 10 by 10 sprite at full scale, and then they get a
            // centered star grade from m_itemGrade.
            if ( GameData.IsPearl( strItemId ) )
            {
                PackedSprite pkSprite = tmObj.GetComponent<PackedSprite>();
                if ( pkSprite != null )
                {
                    pkSprite.SetSize( 10, 10 );
                }

                tmObj.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
                SetStarPearlGrade(m_itemGrade);
            }

            UnityUtil.ScanChildrenOfUIListItem(m_objItemIcon);
        }, true );
    }    

    void SetPearlUI( string strItemId )
    {
        if ( GameData.IsPearl( strItemId ) )
        {
            JewelleryData jewelleryData = GameData.GetJewelleryInfo( strItemId, 0 );
            int iPercentIndex = 0;
            if ( jewelleryData.m_iPercentValue > 1 )
            {
                iPercentIndex = jewelleryData.m_iPercentValue - 1;
            }
        }        
    }

    void SetStarGrade( int grade )
    {
        m_gradeManager.SetGrade( CommonGradeAnchor.Left, grade, false );
    }

    void SetStarPearlGrade( int iGrade )
    {
        m_gradeManager.SetGrade( CommonGradeAnchor.Center, iGrade, false );
    }     
    /// <summary>
    /// Cancels a pending icon load so that its callback does not run against a destroyed row.
    /// </summary>
    void OnDestroy()
    {
        ItemLoader.CancelLoadIcon( this );
    }
}
