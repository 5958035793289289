/*
 * Drives one row of a received friend-request list. It holds a FriendV4Info, shows the sender's
 * display name and a division icon for their tier, and loads profile and country-flag pictures on
 * request. The accept and reject buttons pass the row to the owner through two delegates, which
 * are called without a null check. Set precedes RequestImage, and DestroyImage clears the request
 * flag so a later RequestImage loads again.
 */
using UnityEngine;

public class PopupFriendV2ReceivedItem : MonoBehaviour
{
	[HideInInspector]
	public Transform m_tm;

	public SpriteText m_textName;

	public SpriteRoot m_imgProfileOutline;

	public GameObject m_picCountry;
	public GameObject m_picProfile;

	public GameObject m_objBtnAccept;

	public UIButton m_btnReject;
	public UIButton m_btnAccept;
	
	public SpriteText m_textReject;
	public SpriteText m_textAccept;
	
	public DivisionIconManager m_divisionIconManager;

	[HideInInspector]
	public float m_fOldY = -9999.0f;
	
	private FriendV4Info m_data;
	
	private int m_iIdx;

	/// <summary>
	/// Limits RequestImage to one request between Set or DestroyImage calls.
	/// </summary>
	private bool m_bRequestPic = false;

	private FriendUIState m_eUIState;

	private DivisionIcon m_divisionIcon = null;

	public delegate void DelegateOnAction( PopupFriendV2ReceivedItem info );
	public DelegateOnAction m_delOnButtonAction;

	public delegate void DelegateOnAddFriend( PopupFriendV2ReceivedItem info );
	public DelegateOnAddFriend m_delOnAcceptFriend;
	
	void Awake()
	{	
		m_tm = transform;
		
		// Passes the text already on the labels through LocalizedText.
		m_textReject.LocalizedText = m_textReject.text;
		m_textAccept.LocalizedText = m_textAccept.text;
	}
	
	void Start()
	{
		UnityUtil.SetButtonScript(this);
		UnityUtil.SetLayerRecursively( m_picCountry, UnityLayer.Hide );
	}
	
	public void SetIndex( int iNewIdx ) 
	{
		m_iIdx = iNewIdx;
	}
	
	public int GetIndex()
	{
		return m_iIdx;
	}

	public FriendV4Info GetData()
	{
		return m_data;
	}
	
	public void Set( int iIdx, FriendV4Info data )
	{
		m_iIdx = iIdx;

		UnityUtil.SetLayerRecursively(this, UnityLayer.Show_Input);
		
		m_data = data;
		m_bRequestPic = false;

		// Null data returns here, leaving the previous name and tier icon on screen with the
		// request flag reset.
		if( m_data == null )
		{
			return;
		}
		
		m_textName.LocalizedText = m_data.display_name;

		SetTier( data.tier );
	}
	
	/// <summary>
	/// Stores the state; the only visible effect is making the accept button object shown and
	/// clickable.
	/// </summary>
	public void ChangeUIState( FriendUIState eState )
	{
		m_eUIState = eState;
				
		if( m_objBtnAccept == null )
		{
			return;
		}

		UnityUtil.SetLayerRecursively(m_objBtnAccept, UnityLayer.Show_Input);
	}
	
	public void UpdateUI()
	{
		ChangeUIState( m_eUIState );
	}
	
	public void RequestImage()
	{	
		if ( m_bRequestPic == true )
		{
			return;
		}

		if ( m_data == null )
		{
			return;
		}

		// The flag is set before the uid check, so rows with a hub_uid of zero or less don't
		// retry.
		m_bRequestPic = true;
		
		if( m_data.hub_uid <= 0 )
		{
			UnityUtil.SetLayerRecursively( m_picCountry, UnityLayer.Hide );
			return;
		}
		
		PictureManager.Instance.RequestProfile(m_data.hub_uid,
		                                       (Texture tex) =>
		{
			if( tex == null ){ return; }
			
			if( this == null ){ return; }

			m_picProfile.GetComponent<Renderer>().material.SetTexture( "_MainTex", tex );
			
		} );
		
		PictureManager.Instance.RequestCountryFlag(m_data.hub_uid,
		                                           (Texture tex) =>
		{
			if( tex == null ){ return; }
			
			if( this == null ){ return; }

			// The flag stays hidden (see Start) until a texture arrives.
			UnityUtil.SetLayerRecursively( m_picCountry, UnityLayer.Show_NoInput );
			m_picCountry.GetComponent<Renderer>().material.SetTexture( "_MainTex", tex );
			
		} );
	}
	
	public void DestroyImage()
	{
		m_bRequestPic = false;

		if( m_picProfile != null )
		{
			m_picProfile.gameObject.layer = UnityLayer.Hide;
		} 
		
		if( m_picCountry != null )
		{
			m_picCountry.gameObject.layer = UnityLayer.Hide;
		}
	}
	
	void OnRejectFriend()
	{
		m_delOnButtonAction(this);
	}

	void OnAcceptFriend()
	{
		m_delOnAcceptFriend(this);
	}

	/// <summary>
	/// The icon is loaded only once, after which the list item's children are rescanned so the new
	/// icon is included. Later calls only update its tier.
	/// </summary>
	void SetTier( int tier )
	{
		if( m_divisionIcon == null )
		{
			m_divisionIcon = m_divisionIconManager.LoadDivisionIcon( tier );
			UnityUtil.ScanChildrenOfUIListItem(this.gameObject);
		}
		else
		{
			m_divisionIcon.Tier = tier;
		}
	}
}
