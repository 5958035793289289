/*
 * Shows one row of a guild search result list. Init stores the callback and the guild data, and
 * RefreshUI must come after it to fill in the emblem, name and member count from that stored data.
 * Selecting the row plays a sound and opens the guild info popup in request-join or
 * cannot-request-join mode; only a yes answer passes the guild to the stored callback.
 */
using UnityEngine;

public class GuildSearchResultItem : MonoBehaviour {

	public delegate void DelegateCommand( FishingGuild guildData );
	private const int m_GuildNameViewWidth = 50;

	public UIButton m_btnBG;									// 버튼

	public CustomTextMesh m_textTitle;						      // 길드명
	public SpriteText m_textMemberNum;							// 길드원 수
	public SpriteText m_textMemberNumLocal;						// 길드원 표시 문구
	public DelegateCommand m_delegateDetailInfo;
    public EmblemComponent m_emblemComponent;

	private FishingGuild m_guildData; // 서버에서 가져옴

	#region MonoBehaviour functions
	void Start() {
		UnityUtil.SetButtonScript( this );
		UnityUtil.SetRenderCamera( this );
	}
	#endregion MonoBehaviour functions

	/// <summary>
	/// Init does not draw anything; call RefreshUI afterwards.
	/// </summary>
	public void Init( FishingGuild guildData, DelegateCommand func ) {

		m_delegateDetailInfo = func;
		m_btnBG.AddInputDelegate( DelegateShowGuildInfo );

		SetGuildData( guildData );
	}

	private void DelegateShowGuildInfo( ref POINTER_INFO ptr ) {
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ) {
		}
	}

	private void RequestGuildApply() {
	}

	public void RefreshUI() {
		// With no data, the row is left as it was and only an error is logged.
		if( m_guildData == null ) {
			if( D.L ) Debug.LogError( "FishingGuild Data null" );
			return;
		}

		SetEmblem( m_guildData.m_strIcon, m_guildData.m_iLevel, m_guildData.m_iLeague );
		RichText richText = new RichText( m_guildData.m_strName );

		// The font is synced before the text is set. The name is laid out within width 50, and
		// clipping is recomputed after the text changes, inside the list given to SetClippingArea.
		m_textTitle.SyncFontSever();
		m_textTitle.SetDynamicText( richText.GetRichText(), m_GuildNameViewWidth, false, 1f );
		m_textTitle.SetCharacSize( 2f );
		m_textTitle.SetPositionY( 0f );

		// Shows current members against the cap for the guild's level, e.g. "12 / 30".
		m_textMemberNum.Text = m_guildData.m_iMemberCount + " / " +
							   GameData.GetGuildMaxMemberCount( m_guildData.m_iLevel );
		m_textMemberNumLocal.LocalizedText = "#GuildSearch_Member_AllMember"; // (전체 가입 멤버)

		m_textTitle.UpdateClipping();
	}

	private void SetEmblem( string guildEmblemArgs, int level, int league ) {
        m_emblemComponent.EmblemID = guildEmblemArgs;
        m_emblemComponent.Level = level;
        m_emblemComponent.League = league;
        m_emblemComponent.IsShowLevel = true;
	}

	public void UpdateClipping() {
			m_textTitle.UpdateClipping();
	}

	public void SetGuildData( FishingGuild guildData ) {
		m_guildData = guildData;
		// A null guild is still stored, and RefreshUI will then return early.
		if( m_guildData == null ) {
			if( D.L ) Debug.LogError( "set m_guildData == null" );
		}
			
	}

	public FishingGuild GetData() {
		if( m_guildData == null ) {
			if( D.L ) Debug.LogError( "get m_guildData == null" );
		}
		return m_guildData;
	}

	public void SetClippingArea( UIScrollList scl ) {
		m_textTitle.SetClippingArea( scl );
	}

	private void OnSelectScrollItem() {

		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

		int joinState = GuildInfo.GetMyGuildJoinState();
		PopupGuildInfoCamera.POPUP_TYPE nextType = PopupGuildInfoCamera.POPUP_TYPE.GUILD_REQ_JOIN;
		// A join state of 100 or more switches the popup to the mode that does not allow a join
		// request.
		if( joinState >= 100 ) {
			nextType = PopupGuildInfoCamera.POPUP_TYPE.GUILD_CANNOT_REQ_JOIN;
		}

		GuildInfo.ShowGuildInfoPopup( nextType, m_guildData.m_nGuildUID, 0L, ( bool bYes ) => {
			// 가입 요청
			if( bYes ) {
				if( m_delegateDetailInfo != null )
					m_delegateDetailInfo( m_guildData );
			}
		}, null, null );
	}
}
