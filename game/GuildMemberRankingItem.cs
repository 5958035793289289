/*
 * Shows one row of a guild member contribution ranking in gold or exp mode. The row holds the
 * name, level, last login, a percentage bar, a rank medal or number, a division tier icon and a
 * profile picture. Init stores the index, mode and ranking data and sets the name and tier.
 * RefreshUI then fills the text, bars and rank, and requests the profile image when the row's y is
 * below the top of the rectangle set by SetClippingArea. OnDetailInfo opens a user-info popup; for
 * grades 400 and 300 it also hooks member removal, which reports the row index through the
 * delegate from SetRemoveItemDelegate.
 */
using UnityEngine;

public class GuildMemberRankingItem : MonoBehaviour
{
    public delegate void DelegateRemoveItem( int idx );

    public UIButton m_btnArea;
    public SpriteText m_textLastConnection;
    public SpriteText m_textMemberLv;
    public SpriteText m_textContributeAmount;
    public SpriteRoot m_imgProfileOutline;
    public GameObject m_picProfile;
    public GameObject[] m_arrObjRank;
    public SpriteText m_textRank;
    public UIProgressBar2[] m_arrProgressBar;

    private Transform m_tm;
    private FishingGuild m_guildData = null;
    private FishingGuildMember m_memberData = null;
    private GuildMemberRankingData m_rankingData = null;
    private GuildMemberRankingInfo.RankingMode m_eMode = GuildMemberRankingInfo.RankingMode.None;
    private int m_iIdx = 0;
    private bool m_bLoadImage = false;

    private Rect clippingArea = new Rect();
    private bool m_bInnerViewableArea = false;

    public UserInfoNameComponent m_unitinfoName;

	public DivisionIconManager m_divisionIconManager;
	private DivisionIcon m_divisionIcon;

	private	DelegateRemoveItem	m_delRemoveItem = null;

	private Color ColorGoldText = new Color(1, 0.88f, 0.21f);
	private Color ColorExpText = new Color(0.21f, 0.88f, 1);

	private Color ColorGoldBar = new Color(1, 0.91f, 0);
	private Color ColorExpBar = new Color(0, 0.87f, 1);

    public FishingGuildMember Data
    {
        get { return m_memberData; }
    }

    void Awake()
    {
		m_tm			= transform;

		foreach (UIProgressBar2 progBar in m_arrProgressBar)
			progBar.Init(100);
    }

    void Start()
    {
        // Makes this component the target of the button's invoked method.
        m_btnArea.scriptWithMethodToInvoke = this;
    }

    public void Init(int iIdx, GuildMemberRankingInfo.RankingMode mode, GuildMemberRankingData rankingData )
    {
		// The index is stored before the null check, so a row keeps its index even when the data
		// is null.
		m_iIdx = iIdx;

		if (UnityUtil.IsNull("rankingData is null", rankingData) == true )
			return;

        m_eMode = mode;
        m_rankingData = rankingData;
        m_memberData = rankingData.m_memberData;

		// Unity's bool conversion is false when the component is unassigned or destroyed.
		if (m_unitinfoName)
			m_unitinfoName.SetData(m_memberData.m_nHubUID);

		SetTier(m_memberData.m_iTier);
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

	public void SetRemoveItemDelegate( DelegateRemoveItem delRemoveItem )
	{
		m_delRemoveItem = delRemoveItem;
	}

    public bool IsData
    {
        get
        {
            return m_memberData == null ? false : true;
        }
    }

    public void RequestImage(long hubUId)
    {
        m_bLoadImage = true;

        PictureManager.Instance.RequestProfile(hubUId, (Texture tex) =>
        {
            if (null == tex)
                return;

            // Unity's overloaded null check is true once the component is destroyed, which guards
            // against a profile arriving after the row is gone.
            if (null == this)
                return;

            m_picProfile.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
        });
    }

    private string GetGuildMemberTypeLocalKey( int memberType )
    {
        // The key is built from the numeric grade; 300 gives "#GUILD_MEMBER_GRADE_300".
        string strKey = string.Format("#GUILD_MEMBER_GRADE_{0}", memberType);
        string strFormat = Localization.Get(strKey);
        return strFormat;
    }

    void UpdateImageState()
    {
        if (null != m_memberData)
        {
            if (IsShow(transform.position.y))
            {
                // 이미지 요청
                RequestImage(m_memberData.m_nHubUID);
            }
        }
    }

    bool IsShow(float fEdgeTop)
    {
        // Compares only with the top edge, so a row below the bottom of the area still counts as
        // shown.
        return fEdgeTop < clippingArea.yMax ? true : false;
    }

    public void SetClippingArea(UIScrollList sclArea)
    {
        Vector3 vecPos = sclArea.transform.position;
        // The rect is the list's world position plus or minus half the viewable size; a list at y
        // 10 with a height of 40 gives yMin -10 and yMax 30.
        float fWidthHalf = sclArea.viewableArea.x * 0.5f;
        float fHeightHalf = sclArea.viewableArea.y * 0.5f;

        clippingArea.center = new Vector2(0, 0);
        clippingArea.xMin = vecPos.x - fWidthHalf;
        clippingArea.xMax = vecPos.x + fWidthHalf;
        clippingArea.yMin = vecPos.y - fHeightHalf;
        clippingArea.yMax = vecPos.y + fHeightHalf;
    }

    public void RefreshUI()
    {
        // Rows whose ranking or member data is missing are deactivated instead of drawn.
        if (CheckNullData() == true)
        {
            gameObject.SetActive(false);
            return;
        }

        m_bLoadImage = false;
        m_bInnerViewableArea = false;

        m_unitinfoName.LocalizedText = m_memberData.m_strHubID;
        m_textMemberLv.LocalizedText = "Lv " + m_memberData.m_iLevel.ToString();
		m_textLastConnection.LocalizedText = Localization.Get("#BattleInfoLastLogin", UnityUtil.DeltaDateAgoToText(m_memberData.m_strLastLogin, false));

		SetProgressBar();
        SetRankUI();

        UpdateImageState();
    }

    private void SetProgressBar()
    {
        if (CheckNullData() == true)
            return;

        // "---" and 0 remain when the mode is None or the value is not positive.
        string strValue = "---";
        float fPercent = 0;
        long lValue = 0;
		Color barColor = Color.white;

		if(m_eMode == GuildMemberRankingInfo.RankingMode.Gold)
		{
			lValue = m_rankingData.m_nGold;
			fPercent = m_rankingData.m_fGoldPercent;
			m_textContributeAmount.Color = ColorGoldText;
			barColor = ColorGoldBar;
		}
		else if(m_eMode == GuildMemberRankingInfo.RankingMode.Exp)
		{
			lValue = m_rankingData.m_iExp;
			fPercent = m_rankingData.m_fExpPercent;
			m_textContributeAmount.Color = ColorExpText;
			barColor = ColorExpBar;
		}

		// n2 rounds to two decimals, so 12.345 shows as "12.35 %" where the culture uses a dot as
		// the decimal separator.
		string strPercent = string.Format("{0:n2} %", fPercent);
		foreach (UIProgressBar2 progBar in m_arrProgressBar)
		{
			progBar.SetFillColor(barColor);
			progBar.UpdateProgress(fPercent, strPercent, false);
		}

		if (0 < lValue)
		{
			strValue = GameData.ChangeValueString(lValue, 3);
		}

		m_textContributeAmount.Text = strValue;
    }

    void SetRankUI()
    {
        if (CheckNullData() == true)
            return;

        int iRanking = 0;
		if(m_eMode == GuildMemberRankingInfo.RankingMode.Gold)
		{
			iRanking = m_rankingData.m_iGoldRanking;
		}
		else if(m_eMode == GuildMemberRankingInfo.RankingMode.Exp)
		{
			iRanking = m_rankingData.m_iExpRanking;
		}

		// Ranks 1 to the array length light the matching object; rank 2 activates only index 1,
		// while rank 0 or a rank beyond the array hides all of them.
		for(int i=0;i<m_arrObjRank.Length;++i)
		{
			if (i+1 == iRanking)
				m_arrObjRank[i].SetActive(true);
			else
				m_arrObjRank[i].SetActive(false);
		}

        // Ranks above 3 show the number and 0 shows "---"; any other value, including 1 to 3,
        // leaves the text empty.
        if (iRanking > 3)
            m_textRank.Text = iRanking.ToString();
        else if (iRanking == 0)
            m_textRank.Text = "---";
        else
            m_textRank.Text = string.Empty;
    }

    void OnDetailInfo()
    {
        // Ignores taps on rows lying above the top of the clipped area.
        if (IsShow(transform.position.y) == false)
            return;

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        var popup = PopupUserInfoCamera.Instantiate();
        if (null != popup)
        {
			// Only grades 400 and 300 get the remove and grade-change delegates, which are set
			// before Init.
			if (GuildInfo.GetMyMemberGrade() == 400 || GuildInfo.GetMyMemberGrade() == 300)
			{
				popup.m_delGuildMemberOut = DelegateMemberOut;
				popup.m_delGuildMemberGradeChange = DelegateMemberGradeChange;
			}
            popup.Init(PopupUserInfoCamera.UIType.GuildMemberInfo, GuildInfo.Data);
            popup.SetLevelText(Data.m_iLevel);
            popup.Show(Data.m_strHubID, Data.m_nHubUID);
        }
    }

    void DelegateMemberOut()
    {
		if (m_delRemoveItem != null)
		{
			// Hands the stored row index to the owner that set the delegate.
			m_delRemoveItem(m_iIdx);
		}

	}

	void DelegateMemberGradeChange(int iGrade)
	{
	}

	bool CheckNullData()
	{
		// RefreshUI, SetProgressBar and SetRankUI all bail out when this reports true.
		return UnityUtil.IsNull("Data null error", m_rankingData, m_memberData);
	}

	void SetTier(int tier)
	{
		// The icon is loaded once, and the children are rescanned only at that point; later calls
		// just change the tier on the existing icon.
		if (m_divisionIcon == null)
		{
			m_divisionIcon = m_divisionIconManager.LoadDivisionIcon(tier);
			UnityUtil.ScanChildrenOfUIListItem(this.gameObject);
		}
		else
		{
			m_divisionIcon.Tier = tier;
		}
	}
}
