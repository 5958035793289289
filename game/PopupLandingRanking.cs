/*
 * Fills and fades one row of a landing ranking popup. PopupLandingSuccessRankData copies a record
 * from FishingLandingRankData and looks up the display name, profile picture and country flag on
 * every read, through Hub2Manager and the textures held by PopupLandingSuccessCamera.
 * PopupLandingRankingItem binds to a row's child objects when built; SetRankData then hides the
 * row or fills its widgets, and SetAlpha fades them together.
 */
using System;
using UnityEngine;

public class PopupLandingRankingItem
{
	public Transform m_tm = null;

	public SpriteRoot m_bg = null;
	public SpriteRoot m_line = null;
	public SpriteRoot m_outline = null;
	public SpriteRoot m_medal = null;	

	public TextMesh m_name = null;
	public UserInfoNameComponent m_name2 = null;
	public SpriteText m_len = null;
	public SpriteText m_unit = null;
	public GameObject m_pic_profile = null;
	public GameObject m_pic_country = null;
	public DivisionIcon m_divisionIcon = null;

	/// <summary>
	/// Starts true, so a row counts as hidden until SetRankData gives it a nonzero length.
	/// </summary>
	private bool m_hide = true;
	public bool IsHide { get { return m_hide; } }

	/// <summary>
	/// Each FindChild uses a fixed child name, so a prefab lacking one throws here. m_divisionIcon
	/// is still null at this point, so the icon is always loaded from the DivisionIconManager under
	/// PIC_PROFILE.
	/// </summary>
	public PopupLandingRankingItem( Transform tm )
	{
		m_tm = tm;

		m_bg = tm.FindChild("ITEM_BG").gameObject.GetComponent<SpriteRoot>();	
		m_medal = tm.FindChild("ITEM_MEDAL").gameObject.GetComponent<SpriteRoot>();		
		m_line = tm.FindChild("ITEM_DOTLINE").gameObject.GetComponent<SpriteRoot>();
		m_outline = tm.FindChild("ITEM_PROFILE_OUTLINE").gameObject.GetComponent<SpriteRoot>();
		m_name = tm.FindChild( "TEXT_NAME" ).gameObject.GetComponent<TextMesh>();
		m_name2 = tm.FindChild("TEXT_NAME_2").gameObject.GetComponent<UserInfoNameComponent>();
		m_len = tm.FindChild( "TEXT_VALUE" ).gameObject.GetComponent<SpriteText>();
		m_unit = tm.FindChild( "TEXT_VALUE_UNIT" ).gameObject.GetComponent<SpriteText>() ;
		m_pic_profile = tm.FindChild( "PIC_PROFILE" ).gameObject;
		m_pic_country = tm.FindChild( "PIC_COUNTRY" ).gameObject;

		if (m_divisionIcon == null)
		{
			DivisionIconManager divisionIconMgr = tm.FindChild("PIC_PROFILE").FindChild("DivisionIcon").GetComponent<DivisionIconManager>();
			m_divisionIcon = divisionIconMgr.LoadDivisionIcon();
		}
	}

	public void Show( bool b ){
		m_tm.gameObject.SetActive( b );
	}

	public void SetAlpha( float a ) {
		// Values above 1 are clamped to 1, but values below 0 pass through unchanged.
		a = Math.Min( 1f, a ) ;
        Color color = new Color( 1f, 1f, 1f, a ) ;
		UnityUtil.SetTextMeshColor(m_name, color);
		m_len.Color = color ;
		m_unit.Color = color ;
		m_medal.Color = color ;
		m_line.Color = color ;
		m_outline.Color = color ;
		m_bg.Color = color ;

		// The pictures are plain meshes, so the fade writes the color into every vertex, in a new
		// array the same length as the existing one.
		MeshFilter mf = m_pic_profile.GetComponent<MeshFilter>();
		Mesh m = mf.mesh ;
		Color[] col = new Color[m.colors.Length] ;
		for(int i=0; i<col.Length ; ++i)
			col[i] = color ;
		m.colors = col ;
		mf.mesh = m ;

		mf = m_pic_country.GetComponent<MeshFilter>();
		m = mf.mesh ;
		col = new Color[m.colors.Length] ;
		for(int i=0; i<col.Length ; ++i)
			col[i] = color ;
		m.colors = col ;
		mf.mesh = m ;

		m_divisionIcon.SetAlpha( a );
	}

	public void SetRankData( PopupLandingSuccessRankData data ) {
		// A length of zero marks an empty slot. Set(null) produces one, and such a row is moved to
		// the Hide layer while its widgets keep their old contents.
		if( data.m_fFishLength == 0 ) {
			m_hide = true;
			UnityUtil.SetLayerRecursively( m_tm, UnityLayer.Hide );
		} else {
			m_hide = false;
			UnityUtil.SetLayerRecursively( m_tm, UnityLayer.Show_NoInput );
			
			// The plain TextMesh is blanked because the name is shown through m_name2.
			m_name.text = string.Empty;
			m_name2.SetData(data.m_nHubUID);
			m_name2.LocalizedText = data.m_strDisplayName;

			m_unit.Text = Localization.GetLengthOfFishUnit( data.m_fFishLength );
			m_len.Text = Localization.GetLengthOfFish( data.m_fFishLength, false );
			
			m_pic_profile.GetComponent<Renderer>().material.SetTexture("_MainTex", data.m_texPicture );
			// Without a flag texture the country picture is switched off, not left showing the
			// previous row's flag.
			if (null != data.m_texCountry) {
				m_pic_country.GetComponent<Renderer>().material.SetTexture("_MainTex", data.m_texCountry );	
				m_pic_country.gameObject.SetActive(true);
			} else {
				m_pic_country.gameObject.SetActive(false);				
			}

			m_divisionIcon.Tier = data.m_iTier;
		}
	}
}

public class PopupLandingSuccessRankData
{
	public long m_nHubUID = 0;
	public float m_fFishLength = 0f;
	public DateTime m_date = UnityUtil.DefaultDate;
	public int m_iTier = 1;

	private string m_strNickname = string.Empty;

	public PopupLandingSuccessRankData() {}

	public string m_strDisplayName {
		get {
			Hub2UserInfo userInfo = Hub2Manager.Instance.GetHub2UserInfo(m_nHubUID);
			if (userInfo == null)
			{
				// Used before the user's info is known; for example, UID 42 shows as "G42".
				return "G" + m_nHubUID;
			}
			return userInfo.hub_id;
		}
	}

	/// <summary>
	/// Returns the default profile picture when the user info, the popup instance or a cached
	/// texture for the user's picture key is missing.
	/// </summary>
	public Texture m_texPicture
	{
		get
		{
			Hub2UserInfo userInfo = Hub2Manager.Instance.GetHub2UserInfo(m_nHubUID);
			if (userInfo == null)
			{
				return PictureManager.Instance.m_texDefaultProfilePicture;
			}
			if (null == PopupLandingSuccessCamera.Instance)
			{
				return PictureManager.Instance.m_texDefaultProfilePicture;
			}
			PopupLandingSuccessCamera popup = PopupLandingSuccessCamera.Instance;
			if (false == popup.m_dicTexProfile.ContainsKey(userInfo.picture))
			{
				return PictureManager.Instance.m_texDefaultProfilePicture;
			}
			return popup.m_dicTexProfile[userInfo.picture];
		}
	}

	/// <summary>
	/// Returns null in the same three cases, which makes SetRankData hide the flag.
	/// </summary>
	public Texture m_texCountry{
		get
		{
			Hub2UserInfo userInfo = Hub2Manager.Instance.GetHub2UserInfo(m_nHubUID);
			if (userInfo == null)
			{
				return null;
			}
			if (null == PopupLandingSuccessCamera.Instance)
			{
				return null;
			}
			PopupLandingSuccessCamera popup = PopupLandingSuccessCamera.Instance;
			if (false == popup.m_dicTexCountry.ContainsKey(userInfo.country))
			{
				return null;
			}
			return popup.m_dicTexCountry[userInfo.country];
		}
	}

	public void Set( FishingLandingRankData data ){
		// A null record clears the UID, length and date, but m_iTier keeps its previous value.
		if (data == null) {
			m_nHubUID = 0 ;
			m_fFishLength = 0f ;
			m_date = UnityUtil.DefaultDate ;
			return ;
		}
		m_nHubUID = data.m_nHubUID ;
		m_fFishLength = data.m_fFishLength ;
		m_date = UnityUtil.SafeDateParse( data.m_strDate ) ;
		m_iTier = data.m_iTier ;				
	}
}
