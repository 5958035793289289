/*
 * Shows one guild member row. SetData stores a FishingGuildMember, and ResetUI or RefreshUI then
 * copy its name, level, grade label and last-login text into the text fields; RefreshUI also sets
 * the division tier icon. RequestImage loads the profile picture asynchronously and applies it
 * only if the row still holds the same member, remembering the loaded HubUID so it can skip repeat
 * requests. Presses on the button are passed on to whichever click delegates have been registered.
 */
using UnityEngine;

public class PopupGuildMemberItem : MonoBehaviour
{
    public delegate void	ClickDelegate();
    public delegate void	ClickDelegateWithData(PopupGuildMemberItem memberData);


    [HideInInspector] public Transform m_tm;
    public UIButton m_btnArea;

    //member type, rank, last connection
    public SpriteText m_textMemberType;
    public SpriteText m_textLastConnection;
    public SpriteText m_textMemberLv;
	public SpriteText m_textContributePoints;
	public SpriteText m_textContributeLocal;

    public SpriteRoot m_imgProfileOutline;
    public GameObject m_picProfile;

    public UserInfoNameComponent m_userinfoName;
	public DivisionIconManager	m_divisionIconManager;
	DivisionIcon				m_divisionIcon;



    private string m_strLastLogin = string.Empty;
    public FishingGuildMember Data { 
		get {
			return m_memberData;
		}
	}
	/// <summary>
	/// Read from the current member data, or an empty string while no member is set; the setter
	/// discards any value.
	/// </summary>
	public string HubID {
		get {
			if ( m_memberData != null )
			{
				return m_memberData.m_strHubID;
			}
			return string.Empty;
		}
		private set {}
	}
	/// <summary>
	/// Read from the current member data, or 0 while no member is set; the setter discards any
	/// value.
	/// </summary>
	public long HubUID {
		get {
			if ( m_memberData != null )	
			{
				return m_memberData.m_nHubUID;
			}
			return 0;
		}
		private set {}
	}

    private FishingGuildMember m_memberData = null;
    private bool m_bInnerViewableArea = false;
    private Rect clippingArea = new Rect();
    
    public ClickDelegate        delFunc = null;
    public ClickDelegateWithData delFuncWithData = null;

    [HideInInspector] public float m_fOldY = -9999;

    /// <summary>
    /// HubUID whose picture was last applied; RequestImage compares against it to avoid requesting
    /// the same picture twice.
    /// </summary>
    long m_nPrevHubUID = 0;
    void Awake()
    {
        m_tm = transform;        
    }

    void Start()
    {
        // Makes this component the target the button invokes, so a press is handled here, by
        // OnClick.
        m_btnArea.scriptWithMethodToInvoke = this;
    }

    /// <summary>
    /// Only stores the reference; nothing on screen changes until ResetUI or RefreshUI and
    /// RequestImage are called.
    /// </summary>
    public void SetData(FishingGuildMember member)
    {
        m_memberData = member;
    }

	public FishingGuildMember GetData()
    {    

        if (m_memberData == null)
        {
            if (D.L)
                Debug.LogError("guild member data null");
            return null;
        }

		return m_memberData;
	}

	public void				SetDelegate( ClickDelegate del )
	{
        delFunc = del;
	}

    public void				SetDelegateWithData( ClickDelegateWithData del)
    {
        delFuncWithData = del;
    }

    public bool IsData
    {
        get
        {
            bool isData = m_memberData == null
                        ? false : true;
            return isData;
        }
    }

    public void ResetUI()
    {
        if (m_memberData == null)
        {
            if (D.L)
                Debug.LogError("guild member data null");
            return;
        }

        if (m_userinfoName)
        {
            m_userinfoName.SetData(m_memberData.m_nHubUID);
        }

        m_bInnerViewableArea = false;

        m_userinfoName.LocalizedText = m_memberData.m_strHubID;
        m_textMemberLv.LocalizedText = "Lv " + m_memberData.m_iLevel.ToString();
        m_textMemberType.LocalizedText = GetGuildMemberTypeLocalKey(m_memberData.m_iGrade);
        // DeltaDateAgoToText turns the stored last-login string into relative text, which fills
        // the localized last-login template.
        m_textLastConnection.LocalizedText = Localization.Get("#BattleInfoLastLogin", new object[] { UnityUtil.DeltaDateAgoToText(m_memberData.m_strLastLogin, false) });
        m_textContributePoints.Text = string.Empty;
        // The points field is cleared and the percentage label gets a trailing colon.
        m_textContributeLocal.LocalizedText = Localization.Get("#GUILD_MEMBER_Percentage", new object[] { }) + ":";

        
    }

    public void RequestImage()
    {
        if (m_memberData == null)
            return;

        if (m_nPrevHubUID == m_memberData.m_nHubUID)
        {
            if (D.L)
                Debug.Log("Already loaded. HubUID = " + m_memberData.m_nHubUID);
            return;
        }

        // Captured so the callback can tell whether SetData switched to another member before the
        // picture arrived.
        long nReqHubUID = m_memberData.m_nHubUID;
        PictureManager.Instance.RequestProfile(nReqHubUID, (Texture tex) =>
        {
            if (tex == null)
            {
                return;
            }

            // Unity's overloaded == reports true once the component is destroyed, so a callback
            // arriving after that does nothing.
            if (this == null)    //끝났자나. 
                return;


            // Drops a picture that belongs to a member this row no longer shows.
            if (m_memberData == null || m_memberData.m_nHubUID != nReqHubUID)
                return;

            m_picProfile.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
            // Recorded only after the texture is applied, so a null or discarded result lets a
            // later RequestImage try again.
            m_nPrevHubUID = nReqHubUID;


            return;
        });
    }

    private string GetGuildMemberTypeLocalKey(int memberType)
    {
        string localKey = string.Empty;

        // A grade matching none of the cases leaves localKey empty, and that empty key is passed
        // to Localization.Get unchanged.
        switch (memberType)
        {
            case GuildInfo.GRADE_MASTER:
                //길드마스터
                localKey = "#GUILD_MEMBER_GRADE_400";
                break;
            case GuildInfo.GRADE_STAFF:
                //부 마스터
                localKey = "#GUILD_MEMBER_GRADE_300";
                break;
            case GuildInfo.GRADE_NORMAL_HIGH:
                //임원
                localKey = "#GUILD_MEMBER_GRADE_220";
                break;
            case GuildInfo.GRADE_NORMAL_MID:
                //부회원
                localKey = "#GUILD_MEMBER_GRADE_210";
                break;
            case GuildInfo.GRADE_NORMAL:
                //회원. 
                localKey = "#GUILD_MEMBER_GRADE_200";
                break;
        }


        return Localization.Get(localKey, new object[] { });
    }
	
    /// <summary>
    /// Sets the same fields as ResetUI and also updates the tier icon, but leaves
    /// m_bInnerViewableArea as it is.
    /// </summary>
    public void RefreshUI()
    {
        if (m_memberData == null)
        { 
            if (D.L)
                Debug.LogError("guild member data null");
            return;
        }

        if (m_userinfoName)
        {
            m_userinfoName.SetData(m_memberData.m_nHubUID);
        }

        m_userinfoName.LocalizedText      = m_memberData.m_strHubID;
        m_textMemberLv.LocalizedText      = "Lv " + m_memberData.m_iLevel.ToString();
        
        m_textMemberType.LocalizedText = GetGuildMemberTypeLocalKey(m_memberData.m_iGrade);
        
        m_textLastConnection.LocalizedText = Localization.Get("#BattleInfoLastLogin", new object[] { UnityUtil.DeltaDateAgoToText(m_memberData.m_strLastLogin, false) });

		m_textContributePoints.Text = string.Empty;
        m_textContributeLocal.LocalizedText = Localization.Get("#GUILD_MEMBER_Percentage", new object[] { }) + ":";

		
		SetTier( m_memberData.m_iTier );


    }


    void OnClick()
    {
		if( delFunc != null ) 
		{
            delFunc();
		}
        // The plain delegate always fires first; the data delegate fires only while member data is
        // set.
        if (delFuncWithData != null && m_memberData != null)
        {
            delFuncWithData(this);
        }

    }
	
	void SetTier( int tier )
	{	
		// The first call loads the icon through the manager and rescans the list item's children
		// so the new icon is picked up. Later calls only change the tier on the existing icon.
		if( m_divisionIcon == null )
		{
			m_divisionIcon	= m_divisionIconManager.LoadDivisionIcon(tier);
			UnityUtil.ScanChildrenOfUIListItem(gameObject);
		}
		else
		{
			m_divisionIcon.Tier = tier;
		}
	}
}
