/*
 * Shows the same guild search row as GuildSearchResultItem, but opens PopupGuildInfoV2Camera and
 * can widen its background. Init stores the callback and the data, and RefreshUI then draws the
 * emblem, the name, "members / cap" and, for free-join guilds, a badge. Selecting the row picks
 * request-join or cannot-request-join mode from the user's join state and calls the stored
 * callback only on yes.
 */
using UnityEngine;

public class GuildSearchResultV2Item : MonoBehaviour {

	public delegate void DelegateCommand( FishingGuild guildData );
	private const int m_GuildNameViewWidth = 50;

	public UIButton m_btnBG;									// 버튼
	public Transform m_tmLeft;
	public Transform m_tmRight;

	public CustomTextMesh m_textTitle;							// 길드명
	public SpriteText m_textMemberNum;							// 길드원 수
	public SpriteText m_textMemberNumLocal;						// 길드원 표시 문구
	public DelegateCommand m_delegateDetailInfo;
	public EmblemComponent m_emblemComponent;
	public SpriteBase m_imgJoinFree;

	private FishingGuild m_guildData; // 서버에서 가져옴

	#region MonoBehaviour functions
	void Start() {
		UnityUtil.SetButtonScript( this );
		UnityUtil.SetRenderCamera( this );
	}
	#endregion MonoBehaviour functions

	public void Init( FishingGuild guildData, DelegateCommand func, bool bExpend = false ) {

		m_delegateDetailInfo = func;
		m_btnBG.AddInputDelegate( DelegateShowGuildInfo );

		// With bExpend the background button is set to width 104; otherwise it keeps its prefab
		// width.
		if( bExpend )
			m_btnBG.SetWidth( 104f );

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
		// Without data, nothing is drawn and the badge keeps its previous state.
		if( m_guildData == null ) {
			if( D.L ) Debug.LogError( "FishingGuild Data null" );
			return;
		}

		SetEmblem( m_guildData.m_strIcon, m_guildData.m_iLevel, m_guildData.m_iLeague );
		RichText richText = new RichText( m_guildData.m_strName );

		m_textTitle.SyncFontSever();
		m_textTitle.SetDynamicText( richText.GetRichText(), m_GuildNameViewWidth, false, 1f );
		m_textTitle.SetCharacSize( 2f );
		m_textTitle.SetPositionY( 0f );

		m_textMemberNum.Text = m_guildData.m_iMemberCount + " / " +
							   GameData.GetGuildMaxMemberCount( m_guildData.m_iLevel );
		m_textMemberNumLocal.LocalizedText = "#GuildSearch_Member_AllMember"; // (전체 가입 멤버)

		m_textTitle.UpdateClipping();

		// The badge shows only when m_iJoinFree is 1 and sits left of centre: a text width of 10
		// and a badge width of 4 give x = -(10 + 4) / 2 - 1.5 = -8.5. It must follow the member
		// count text, because that text's Size is read here.
		if( m_guildData.m_iJoinFree == 1 ) {
			m_imgJoinFree.gameObject.SetActive( true );
			TransformUtil.LocalPositionX( m_imgJoinFree.transform, -( m_textMemberNum.Size.x + m_imgJoinFree.width ) / 2 - 1.5f );
		} else {
			m_imgJoinFree.gameObject.SetActive( false );
		}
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
		PopupGuildInfoV2Camera.POPUP_TYPE nextType = PopupGuildInfoV2Camera.POPUP_TYPE.GUILD_REQ_JOIN;
		// A join state of 100 or more selects the mode that does not allow a join request.
		if( joinState >= 100 ) {
			nextType = PopupGuildInfoV2Camera.POPUP_TYPE.GUILD_CANNOT_REQ_JOIN;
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
