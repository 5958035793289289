/*
 * Fills one row of a league ranking list from GuildBattleLeagueRankData. Ranks 1 to 3 show a medal
 * icon and other ranks show text. The row also shows the emblem with guild level and league, the
 * guild name, the win/draw/lose record and the point string. Clipping calls are forwarded to the
 * name text so it clips to the scroll list, and a click opens the guild info popup for the stored
 * guild.
 */
using UnityEngine;

public class PopupGuildBattleLeagueSearchItem : MonoBehaviour {
	public GameObject			m_goRankIconParent;
	public GameObject[]			m_goRankIcon;
	public SpriteText			m_textRank;
	public EmblemComponent		m_emblem;
	public CustomTextMesh		m_textName;
	public SpriteText			m_textRecord;
	public SpriteText 			m_textLeaguePoint;
	/// <summary>
	/// Kept by Init so OnClick can read the guild UID.
	/// </summary>
	private GuildBattleLeagueRankData m_dataLeague;

	public void Init( GuildBattleLeagueRankData data )
	{
		if( data == null )
		{
			// Null data leaves whatever the row showed before.
			return;
		}
		
		m_dataLeague = data;
		
		SetRank( data.m_iRank );
		m_emblem.SetEmblemID( data.m_strEmblem );
		m_emblem.SetLevel( data.m_iGuildLevel );

		//32017 - [Kill Code]At the tournament page, the emblem at the guild area belonging to the "B-2 League" is not displayed.
		int iGbLv = data.m_iLeague;
		// Values below 100 are raised to 100 before SetLeague, so 40 becomes 100 and 250 stays
		// 250.
		if( iGbLv < 100 )	iGbLv = 100;

		//16252 - In the tournament competition information field, only crest images are displayed according to league but characters(discordantly) are displayed in "Bronze league."
		m_emblem.SetLeague( iGbLv );
		
		m_textName.gameObject.layer	= UnityLayer.Show_NoInput;
		m_textName.SyncFontSever();
		m_textName.SetCharacSize( 2f );
		m_textName.SetPlainText( data.m_strGuildName, 36, false );

		m_textRecord.LocalizedText = Localization.Get( "#Win_Draw_Lose", data.m_iWin, data.m_iDraw, data.m_iLose );
		m_textRecord.SetCharacterSize( 5f );
		// The record text is sized and then fitted to a single line.
		m_textRecord.ResizeByLineCount( 1 );

		m_textLeaguePoint.Text = data.m_strBattlePoint;
	}

	public void UpdateClipping()
	{
		m_textName.UpdateClipping();
	}

	public void SetClippingArea( UIScrollList scl )
	{
		m_textName.SetClippingArea( scl );
	}

	/// <summary>
	/// A negative rank logs an error and leaves the icons unchanged. Otherwise all icons are hidden
	/// first: ranks 1 to 3 show m_goRankIcon[rank - 1] (rank 2 shows index 1), rank 0 shows "---"
	/// and higher ranks show the number.
	/// </summary>
	private void SetRank( int rank )
	{
		if( rank < 0 )
		{
			if( D.L ) Debug.LogError( "SetRank(rank) - rank < 0" );
			return;
		}

		foreach( GameObject go in m_goRankIcon )
		{
			go.SetActive( false );
		}

		if( rank >= 1 && rank <= 3 )
		{
			m_goRankIconParent.SetActive( true );
			m_goRankIcon[rank - 1].SetActive( true );
			m_textRank.gameObject.SetActive( false );
		}
		else
		{
			m_goRankIconParent.SetActive( false );
			m_textRank.gameObject.SetActive( true );

			if( rank == 0 )
			{
				m_textRank.Text = "---";
			}
			else
			{
				m_textRank.Text	= rank.ToString();
			}
		}
	}
	

	private void OnClick()
	{
		if( D.L ) Debug.Log( "OnClick()" );
		
		// Opens the guild info popup for the stored guild UID, and the result callback does
		// nothing with the answer.
		GuildInfo.ShowGuildInfoPopup( PopupGuildInfoV2Camera.POPUP_TYPE.GUILD_INFO, m_dataLeague.m_nGuildUID, 0, delegate(bool bYes) {
			if( bYes )
			{

			}
		}, null );
	}
}
