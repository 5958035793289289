/*
 * Shows one guild member as a list row with name, level, last login, ranking points, profile
 * picture and country flag. Set fills in the texts and raises a flag, and on the next Update
 * RequestImage asks PictureManager for both images. Each image is applied only if the row still
 * exists. Pressing the row passes the row itself to the detail callback given to Set.
 */
using UnityEngine;

public class PopupGuildReqJoinItem : MonoBehaviour
{
	public delegate void DelegateDetailInfo(PopupGuildReqJoinItem info);

	[HideInInspector] public Transform m_tm;
	public UIButton m_btnSlideArea;
	public SpriteText m_textName;
	public SpriteText m_textLevel;
	public SpriteText m_textLastConnection;
	public SpriteText m_textPoints;
	public SpriteText m_textPointUnit;
	public SpriteRoot m_imgProfileOutline;
	public GameObject m_picCountry;
	public GameObject m_picProfile;

	protected FishingGuildMember m_data1;
	protected int m_iIdx = -1;

	[HideInInspector] public float m_fOldY = -9999f;

	private string m_strLastLogin = string.Empty;

	private bool     m_bLoadPic		= false;
	private System.DateTime m_nextDate;

	public DelegateDetailInfo m_delDetailInfo = null;

	public FishingGuildMember Data
	{
		get
		{
			return m_data1;
		}
	}
	private void Awake()
	{
		m_tm = base.transform;
	}

	protected virtual void Start()
	{
		UnityUtil.SetButtonScript( this );
	}

	private void Update()	
	{
		// The picture requests wait until the first Update after Set, instead of running inside
		// Set, and the flag makes them happen once per Set.
		if ( m_bLoadPic ) { m_bLoadPic = false; RequestImage(); }
	}

	public FishingGuildMember GetData()
	{
		return m_data1;
	}

	public void SetIndex(int iNewIdx)
	{
		m_iIdx = iNewIdx;
	}
	
	public int GetIndex()
	{
		return m_iIdx;
	}

	public virtual void Set( int iIdx, FishingGuildMember data, DelegateDetailInfo func)
	{
		m_iIdx = iIdx;
		m_delDetailInfo = func;

		UnityUtil.SetLayerRecursively(this, UnityLayer.Show_Input);
		UnityUtil.SetRenderCamera(this);

		m_data1 = data;

		m_textName.removeUnsupportedCharacters = true;
		m_textName.LocalizedText = m_data1.m_strHubID;
		// Levels of zero or below leave the level text empty.
		if ( m_data1.m_iLevel > 0 ) m_textLevel.Text = "Lv" + m_data1.m_iLevel;
		else m_textLevel.Text = string.Empty;
		// Adds group separators for the current culture, so 12345 becomes "12,345" under an
		// English culture.
		m_textPoints.Text = string.Format("{0:n0}", m_data1.m_iRankingPoint);
		m_textPointUnit.Text = Localization.Get("#Points");

		if ( m_textLastConnection == null && D.L ) D.LogError( "m_textLastConnection null" );

		m_strLastLogin = UnityUtil.DeltaDateAgoToText( m_data1.m_strLastLogin, false );
		m_textLastConnection.LocalizedText = Localization.Get("#BattleInfoLastLogin", m_strLastLogin );
	
		m_bLoadPic = true;
	}
	public void RequestImage()
	{
		if ( m_data1 == null )
		{
			if ( D.L ) D.LogError("m_data1 == null");
			return;
		}

		// A member with an empty hub ID gets no pictures, and the flag is moved to the hidden
		// layer.
		if ( 0 >= m_data1.m_strHubID.Length ) 
		{
			UnityUtil.SetLayerRecursively( m_picCountry, UnityLayer.Hide );
			return;
		}

		if( m_picProfile != null)
		{
			PictureManager.Instance.RequestProfile( m_data1.m_nHubUID, delegate( Texture tex ) 
			{
				if( null == tex ) { return; }

				// The row may have been destroyed while the request was pending. Unity's null
				// check catches that before the texture is applied.
				if( this == null ) return;

				m_picProfile.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
			} );		
		}

		if( m_picCountry != null )
		{
			// The flag stays hidden until its texture arrives. If no texture comes, it stays
			// hidden.
			m_picCountry.gameObject.SetActive(false);
			PictureManager.Instance.RequestCountryFlag( m_data1.m_nHubUID, delegate( Texture tex ) 
			{
				if( null == tex ) { if ( D.L ) D.LogError("tex == null"); return; }
				
				if( this == null ) { if ( D.L ) D.LogError("this == null"); return; }

				m_picCountry.gameObject.SetActive(true);

				m_picCountry.transform.localPosition = Vector3.zero;

				m_picCountry.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
			} );
		}
	}

	/// <summary>
	/// Moves both pictures to the hidden layer as the row is destroyed.
	/// </summary>
	void OnDestroy()
	{
		if ( m_picProfile != null )    
			m_picProfile.gameObject.layer = UnityLayer.Hide;

		if ( m_picCountry != null )    
			m_picCountry.gameObject.layer = UnityLayer.Hide;
	}

	void OnDetailInfo()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		if ( m_delDetailInfo != null ) m_delDetailInfo( this );
	}
}
