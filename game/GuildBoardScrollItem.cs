/*
 * Shows one guild board message in a scroll list. Init binds a message record and click callback,
 * sets the name and date, optionally requests the poster's profile picture and shows the poster's
 * tier icon. The content text is set by a coroutine that Start runs, and that Init or ReflashUI
 * run again once Start has happened. An item bound before Start therefore gets its text when Start
 * runs. OnClick passes the bound record to the callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildBoardScrollItem : MonoBehaviour
{
	public UIButton m_msgAreaBtn;
	bool bInit;

	public CustomTextMesh m_textMesh;
	
	public SpriteText m_textName;
	public SpriteText m_textDay;

	public SpriteRoot m_imgProfileOutline;

	public GameObject m_picProfile;

	public DivisionIconManager m_divisionIconManager;
	private DivisionIcon m_divisionIcon;
	public float m_fOldY=0.0f;
	bool m_bLoadImage = false;

	public delegate void DelegateClickMsg( FishingGuildBoardData guildboarddata );
	public DelegateClickMsg m_delClickMsg = null;

	int itemWidth = 0;
	float characterSize;


	/// <summary>
	/// Returns -1 when no record is bound, otherwise the record's index.
	/// </summary>
	public int GetIndex()
	{
		if (m_Data == null) {
			return -1;;
		}
		return m_Data.m_iIndex;
	}


	bool m_bStart = false;
	void Start()
	{
		m_bStart = true;
		UnityUtil.SetButtonScript(this);

		StartCoroutine( SetDynamicText() );
	}

	FishingGuildBoardData m_Data;
	/// <summary>
	/// True only when a record is bound and its index equals the given one.
	/// </summary>
	public bool IsEqual( int index )
	{
		if (m_Data == null) {
			return false;
		}
		if (m_Data.m_iIndex != index) {
			return false;
		}
		return true;
	}
	/// <summary>
	/// Does nothing when no record is bound. Otherwise it lays out the contents with character size
	/// 2, y offset -1.1 and the value 80 passed to SetDynamicText.
	/// </summary>
	private IEnumerator SetDynamicText()
	{
		if (m_Data != null) {
			m_textMesh.SyncFontSever();
			m_textMesh.SetCharacSize( 2.0f );
			m_textMesh.SetPositionY( -1.1f );
			m_textMesh.SetDynamicText( m_Data.m_strContents, 80, false, 1.0f );
		}
		yield return null;
	}

	public void RequestImage( long hubUId )
	{   
		m_bLoadImage = true;

		PictureManager.Instance.RequestProfile
		(
			hubUId,
			delegate( Texture tex )
			{
				if( tex == null ) return;
				// The picture can arrive after this item is destroyed, and Unity's
				// destroyed-object check returns early then.
				if( this == null ) return;
				
				Renderer r = m_picProfile.GetComponent<Renderer>( );
				
				if( r != null )
				{
					r.material.SetTexture( "_MainTex", tex ); 
				}
			} 
		);
	}
	

	/// <summary>
	/// The date here is formatted from m_iDate through GetLeftTimeDate as "MM-dd HH:mm", while Init
	/// shows m_strDate as given.
	/// </summary>
	public void ReflashUI()
	{
		if (m_bStart == true) {
			if (m_Data == null) {
				gameObject.SetActive(false);
				return;
			}
			gameObject.SetActive(true);

			StartCoroutine ( SetDynamicText () );
		}

		m_textDay.Text = UnityUtil.GetLeftTimeDate (m_Data.m_iDate).ToString("MM-dd HH:mm");
		m_textName.Text = m_Data.m_strHubID;
	}

	public void Init( FishingGuildBoardData data, DelegateClickMsg func, bool bLoadImage = true )
	{
		m_delClickMsg = func;
		m_Data = data;

		m_fOldY = 0.0f;

		// A null data deactivates the item even before Start has run; a real one is activated and
		// its text set here only once Start has run.
		if (m_bStart == true || data == null) {
			if (data == null) {
				gameObject.SetActive(false);
				return;
			}
			gameObject.SetActive(true);

			StartCoroutine ( SetDynamicText () );
		}

		m_textDay.Text = data.m_strDate;
		m_textName.Text = data.m_strHubID;

		if (bLoadImage) {
			RequestImage (m_Data.m_nHubUID);
		}

		// The tier icon is set only when the poster is found among the guild's members.
		FishingGuildMember memberData = GuildInfo.GetMember(GuildInfo.Data, m_Data.m_nHubUID);
		if (memberData != null) {
			SetTier(memberData.m_iTier);
		}
	}

	public void OnClick()
	{
		// Input is locked for 0.5 seconds so one tap is not handled twice.
		PluginManager.LockInputTimer( 0.5f );
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		if (m_Data != null && m_delClickMsg != null) {
			m_delClickMsg(m_Data);
		}
	}

	private void SetTier( int tier )
	{
		// The first call loads the icon and rescans the item's children. Later calls only change
		// the tier of the existing icon.
		if( m_divisionIcon == null )
		{
			m_divisionIcon = m_divisionIconManager.LoadDivisionIcon( tier );
			UnityUtil.ScanChildrenOfUIListItem( gameObject );
		}
		else
		{
			m_divisionIcon.Tier = tier;
		}
	}
}
