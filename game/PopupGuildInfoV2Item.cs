/*
 * Draws one row of a guild list: name, emblem, "members/max" count and a join-free badge. Tapping
 * the row opens the guild info popup, and a Yes there is passed to the caller's DelegateReqJoin
 * with this row and its guild. Init stores the data and redraws; Start redraws again.
 */
using UnityEngine;

public class PopupGuildInfoV2Item : MonoBehaviour
{		
	public delegate void DelegateReqJoin( PopupGuildInfoV2Item item, FishingGuild guilddata );
	
	public UIButton m_btnInputArea;
	public SpriteBase 	m_imgBG;
	public Transform	m_tmLeft;
	public Transform 	m_tmRight;
	public GameObject	m_objEmblem;
	public TextMesh		m_textNameTTF;

	public SpriteText 	m_textMember;
	public SpriteText 	m_textMemberCount;

	public EmblemComponent	m_EmblemComponent;
	public SpriteBase 		m_imgJoinFree;
	
	DelegateReqJoin		m_delegateReqJoin	= null;
	int					m_iIndex			= -1;
	FishingGuild		m_GuildInfo			= null;

	void Start()
	{
		UnityUtil.SetButtonScript( this );
		Reflash();
	}

	void Update()
	{
		
	}

	/// <summary>
	/// With bExpend the background becomes 107 wide and the left and right parts move 1 unit
	/// outward. These moves add to the current position, so each expanded Init shifts them again.
	/// Always returns true.
	/// </summary>
	public bool Init( int index, FishingGuild data, DelegateReqJoin func, bool bExpend = false )
	{
		m_iIndex = index;
		m_GuildInfo = data;
		m_delegateReqJoin = func;

		if( bExpend == true )
		{
			m_imgBG.SetWidth( 107f );
			TransformUtil.LocalPositionX( m_tmLeft.transform, m_tmLeft.transform.localPosition.x-1f );
			TransformUtil.LocalPositionX( m_tmRight.transform, m_tmRight.transform.localPosition.x+1f );
		}


		UnityUtil.SetChildObjText( transform, m_textMember, "#GUILD_MEMBER_COUNT", true, true );
		Reflash();
		return true;
	}

	/// <summary>
	/// Does nothing until Init has given a guild. The count reads like "12/30", with the maximum
	/// looked up from the guild level.
	/// </summary>
	public void Reflash()
	{
		if( m_GuildInfo == null )
			return;

		m_textNameTTF.text = m_GuildInfo.m_strName;
		m_EmblemComponent.EmblemID = m_GuildInfo.m_strIcon;
		m_EmblemComponent.Level = m_GuildInfo.m_iLevel;
		m_EmblemComponent.League = m_GuildInfo.m_iLeague;
		m_EmblemComponent.IsShowLevel = true;
		
		int maxMemberCount = GameData.GetGuildMaxMemberCount( m_GuildInfo.m_iLevel );
		UnityUtil.SetChildObjText( transform, m_textMemberCount, string.Format("{0}/{1}", m_GuildInfo.m_iMemberCount, maxMemberCount), false, true );
		
		if(m_GuildInfo.m_iJoinFree == 1)
		{
			m_imgJoinFree.gameObject.SetActive(true);
			// Puts the badge left of centre: with text width 20 and badge width 10, x = -(20 + 10)
			// / 2 - 1.5 = -16.5.
			TransformUtil.LocalPositionX(m_imgJoinFree.transform, -(m_textMemberCount.Size.x + m_imgJoinFree.width)/2f - 1.5f);
		}
		else
		{
			m_imgJoinFree.gameObject.SetActive(false);
		}
	}

	void OnDetailInfo()
	{
		if (D.L) Debug.LogError( "OnDetailInfo" );
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		// A join state of 100 or more opens the popup as GUILD_CANNOT_REQ_JOIN, which grays the
		// Yes button; lower states allow a join request.
		int joinstate = GuildInfo.GetMyGuildJoinState();
		PopupGuildInfoV2Camera.POPUP_TYPE eType = PopupGuildInfoV2Camera.POPUP_TYPE.GUILD_REQ_JOIN;		
		if ( joinstate >= 100 )
		{
			eType = PopupGuildInfoV2Camera.POPUP_TYPE.GUILD_CANNOT_REQ_JOIN;
		}
				
		GuildInfo.ShowGuildInfoPopup( eType, m_GuildInfo.m_nGuildUID, 0L, delegate(bool bYes) {
			if ( bYes == true )
			{					
				if( m_delegateReqJoin  != null )
					m_delegateReqJoin( this, m_GuildInfo );							
			}
		}, null, null );
	}
		
	public void OnGuildJoin()
	{
		
	}	
}
