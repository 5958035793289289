/*
 * Fills one list row from a FishingHubUser: name, level, time since last login, profile picture
 * and division tier icon. Init stores the user and calls RefreshUI, which blanks the row when the
 * user is null. Tapping calls OnDetailInfo, which hands the stored user to m_delDetailInfo.
 */
using UnityEngine;

public class PopupGuildMasterItem : MonoBehaviour
{
	public PopupGuildMasterItem.DelegateDetailInfo m_delDetailInfo;

	public UIButton 			m_btnSlideArea;
	public SpriteText			m_textName;
	public SpriteText			m_textLevel;
	public SpriteText			m_textLastConnection;

	public SpriteRoot			m_imgProfileOutline;
	public GameObject			m_picProfile;

	public DivisionIconManager	m_divisionIconManager;
	private DivisionIcon		m_divisionIcon;

	private FishingHubUser		m_data;

	private Renderer			m_rendererProfile;
	private Material			m_defaultMatProfile;	

	void Awake()
	{
		if( null != m_picProfile )
		{
			m_rendererProfile = m_picProfile.GetComponent<Renderer>() ;
			// Original material, restored at the start of every refresh so a previous user's
			// picture does not remain while the new one loads.
			m_defaultMatProfile = m_rendererProfile.sharedMaterial;
		}
	}

	public void Init(FishingHubUser user)
	{
		m_data = user;
		RefreshUI();	
	}

	public void RefreshUI()
	{
		if( null == m_data)
		{	// empty item
			m_textName.Text = string.Empty;			
			m_textLevel.Text = "Lv1";
			m_textLastConnection.Text = string.Empty;
			m_rendererProfile.material = m_defaultMatProfile;
			return;			
		}

		m_textName.LocalizedText = m_data.m_strHubID;

		// A level of 0 or less shows no text, unlike the empty row, which shows Lv1.
		if( m_data.m_iLevel > 0 )
		{
			m_textLevel.Text = "Lv" + m_data.m_iLevel;
		}
		else
		{
			m_textLevel.Text = string.Empty;
		}

		string strAgo = UnityUtil.DeltaDateAgoToText(m_data.m_strLastLogin, false);
		m_textLastConnection.LocalizedText = Localization.Get("#BattleInfoLastLogin", strAgo) ;

		// 사진 적용
		m_rendererProfile.material = m_defaultMatProfile;
		// Captured so the callback can drop a texture that arrives after the row was destroyed or
		// given another user by a later Init.
		FishingHubUser requested = m_data;
		PictureManager.Instance.RequestProfile( m_data.m_nHubUID, delegate( Texture tex )
		{
			if( null == tex ) {
				return ;
			}
			if (null == this || requested != m_data)
			{
				return ;
			}			
			m_rendererProfile.material.SetTexture( "_MainTex", tex ) ;
		} ) ;

		SetTier(m_data.m_iTier);
	}
	
	private void OnDetailInfo()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress ) ;

		if (m_delDetailInfo != null)
		{
			m_delDetailInfo(m_data);	
		}		
	}
	
	void SetTier(int tier)
	{
		// The first call loads the icon and rescans the list item's children; later calls only
		// update its Tier.
		if (m_divisionIcon == null)
		{	// 최초 1회
			m_divisionIcon = m_divisionIconManager.LoadDivisionIcon(tier);
			UnityUtil.ScanChildrenOfUIListItem(this.gameObject);
		}
		else
		{
			m_divisionIcon.Tier = tier;
		}				
	}

	public delegate void DelegateDetailInfo(FishingHubUser data);
}
