/*
 * Renders one row of the guild battle ranking list, either a guild in league standings or a member
 * of the user's guild, chosen by which Init overload is called. SetUIType switches between the
 * emblem and the profile picture, and the rest of the row is filled from the data. Member rows
 * load their profile picture asynchronously: Init raises m_bNeedToLoadProfile, Update starts
 * LoadProfile, and the callback drops any texture whose request no longer matches the row's
 * current data. Clicking opens guild info or user info; for staff and masters the user info popup
 * can remove the member and then call m_delRemoveMember so the list owner rebuilds.
 */
using UnityEngine;

public class PopupGuildBattleRankItem : MonoBehaviour
{
    /// <summary>
    /// Set by the owning list; called after this row's member has been removed through the user
    /// info popup.
    /// </summary>
    public DelegateRemoveMember m_delRemoveMember;

    public GameObject m_goRankIconParent;
    public GameObject[] m_goRankIcon;
    public SpriteText m_textRank;
    public GameObject m_goProfileParent;
    public MeshRenderer m_meshRendererProfile;
    public EmblemComponent m_emblem;
    public CustomTextMesh m_textName;
    public SpriteText m_textLevel_Record;
    public GameObject m_goLeaguePoint;
    public SpriteText m_textLeaguePoint;
    public GameObject m_goMemberPoint;
    public SpriteText m_textPoint;
    public SpriteText m_textPointUnit;
    public UserInfoNameComponent m_userinfoName;

	public DivisionIconManager m_divisionIconManager;
	/// <summary>
	/// Created by the first SetTier call and reused after that.
	/// </summary>
	DivisionIcon m_divisionIcon;

    private UIType m_eUIType;
    private GuildBattleLeagueRankData m_dataLeague;
    private GuildBattleMemberRankData m_dataMember;
    /// <summary>
    /// True while a profile request is in flight, so at most one request runs at a time.
    /// </summary>
    private bool m_bLoadingProfile;
    /// <summary>
    /// Stays true until a texture for the current member arrives, so Update keeps retrying.
    /// </summary>
    private bool m_bNeedToLoadProfile;

    public enum UIType
    {
        Invalid,
        League,
        Member,
    }

    void Awake()
    {
        // The profile renderer gets a 16 by 16 sprite with UVs covering the whole texture, so the
        // loaded picture is shown in full.
        PackedSprite ps = m_meshRendererProfile.gameObject.AddComponent<PackedSprite>();
        ps.SetSize(16, 16);
        ps.SetUVs(new Rect(0, 0, 1, 1));

        m_bLoadingProfile = false;
        m_bNeedToLoadProfile = false;
    }

    /// <summary>
    /// Null data sets the Invalid type and returns, leaving the row's visuals as they were. The
    /// emblem's league is the user's own guild league with a floor of 100, not the entry's league.
    /// The guild name uses m_textName, and the member name component is moved to the Hide layer.
    /// </summary>
    public void Init(GuildBattleLeagueRankData data)
    {
        if (data == null)
        {
            SetUIType(UIType.Invalid);
            return;
        }

        SetUIType(UIType.League);
        m_dataLeague = data;
        m_dataMember = null;

        SetRank(data.m_iRank);

        m_emblem.SetEmblemID(data.m_strEmblem);
        m_emblem.SetLevel(data.m_iGuildLevel);
        int nLeaguePoint = GuildInfo.Data.m_iLeague;
        if (nLeaguePoint < 100)
            nLeaguePoint = 100;
        m_emblem.SetLeague(nLeaguePoint);

        m_textName.gameObject.layer = UnityLayer.Show_NoInput;
        UnityUtil.SetLayerRecursively(m_userinfoName.gameObject, UnityLayer.Hide);

        m_textName.SyncFontSever();
        m_textName.SetCharacSize(2f);
        m_textName.SetPlainText(data.m_strGuildName, 36, false, 1f);

        // Win, draw and loss counts are formatted into one localized record line.
        m_textLevel_Record.LocalizedText = Localization.Get("#Win_Draw_Lose", data.m_iWin, data.m_iDraw, data.m_iLose);
        m_textLevel_Record.SetCharacterSize(4.2f);
        m_textLevel_Record.ResizeByLineCount(1); 

        m_goLeaguePoint.SetActive(true);
        m_goMemberPoint.SetActive(false);

        m_textLeaguePoint.Text = data.m_strBattlePoint;
    }

    /// <summary>
    /// Runs only for member rows with data and no request pending. The requested data is captured
    /// so the callback can tell if the row was re-initialized meanwhile; in that case the texture
    /// is dropped and m_bNeedToLoadProfile stays true, so Update asks again for the new member. The
    /// loading flag is cleared first so that retry can start.
    /// </summary>
    void LoadProfile()
    {
        if (m_bLoadingProfile == true)
            return;

        if (m_eUIType != UIType.Member)
            return;

        if (m_dataMember == null)
            return;

        m_bLoadingProfile = true;

        GuildBattleMemberRankData dataRequested = m_dataMember;
        PictureManager.Instance.RequestProfile(dataRequested.m_nHubUID, delegate(Texture tex)
        {
            m_bLoadingProfile = false;
            if (m_dataMember != dataRequested)
                return;

            m_meshRendererProfile.material.SetTexture("_MainTex", tex);
            m_bNeedToLoadProfile = false;

            // The tier icon is set only after the matching profile texture has arrived.
            SetTier(m_dataMember.m_iTier);
        });
    }

    /// <summary>
    /// Polls once per frame; this is the only place a profile load starts.
    /// </summary>
    void Update()
    {  
        if (m_bNeedToLoadProfile == true && m_bLoadingProfile == false)
        {
            LoadProfile();
        }
    }

    public void UpdateClipping()
    {
        m_textName.UpdateClipping();
    }

    public void SetClippingArea(UIScrollList scl)
    {
        m_textName.SetClippingArea(scl);
    }

    /// <summary>
    /// Null data sets the Invalid type and returns. Otherwise the row flags a profile load, shows
    /// the name through m_userinfoName on an input layer so it can be tapped, and hides m_textName.
    /// Rank 0 shows "---" for both the rank and the points.
    /// </summary>
    public void Init(GuildBattleMemberRankData data)
    {
        if (data == null)
        {
            SetUIType(UIType.Invalid);
            return;
        }

        SetUIType(UIType.Member);
        m_dataLeague = null;
        m_dataMember = data;

        m_bNeedToLoadProfile = true;

        SetRank(data.m_iRank);

        if (m_userinfoName)
        {
            m_userinfoName.SetData(data.m_nHubUID);
        }

        m_textName.gameObject.layer = UnityLayer.Hide;
        UnityUtil.SetLayerRecursively(m_userinfoName.gameObject, UnityLayer.Show_Input);

        m_userinfoName.TextSP = data.m_strHubID;
        m_textLevel_Record.TextSP = "Lv " + data.m_iLevel;
        m_textLevel_Record.SetCharacterSize(4.2f);
        m_textLevel_Record.ResizeByLineCount(1);

        m_goLeaguePoint.SetActive(false);
        m_goMemberPoint.SetActive(true);

        if (data.m_iRank == 0)
            m_textPoint.Text = "---";
        else
            m_textPoint.Text = m_dataMember.m_strContribute;

        m_textPointUnit.Text = GuildBattleInfo.UNIT_MEMBER_RANK;
    }

    /// <summary>
    /// Only League and Member change visibility; Invalid records the type and leaves the profile
    /// and emblem as they were.
    /// </summary>
    private void SetUIType(UIType type)
    {
        m_eUIType = type;

        switch (type) {
            case UIType.League:
                m_goProfileParent.SetActive(false);
                m_emblem.gameObject.SetActive(true);
                break;
            case UIType.Member:
                m_goProfileParent.SetActive(true);
                m_emblem.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// A negative rank logs and changes nothing. Ranks 1 to 3 show an icon at index rank - 1, so
    /// rank 2 shows m_goRankIcon[1], which needs at least three icons. Rank 0 shows "---", and
    /// higher ranks show the number.
    /// </summary>
    void SetRank(int rank)
    {
        if (rank < 0)
        {
            if (D.L) Debug.LogError("SetRank(rank) - rank < 0");
            return;
        }

        foreach (GameObject go in m_goRankIcon)
        {
            go.SetActive(false);
        }

        if (rank >= 1 && rank <= 3)
        {
            m_goRankIconParent.SetActive(true);
            m_goRankIcon[rank - 1].SetActive(true);
            m_textRank.gameObject.SetActive(false);
        }
        else
        {
            m_goRankIconParent.SetActive(false);
            m_textRank.gameObject.SetActive(true);

            if (rank == 0)
                m_textRank.Text = "---";
            else
                m_textRank.Text = rank.ToString();
        }
    }

    /// <summary>
    /// League rows open the guild info popup for the entry's guild. Member rows open the user info
    /// popup, and only staff or masters get a removal handler, which removes the member from
    /// GuildInfo.Data and then notifies the owning list.
    /// </summary>
    void OnClick()
    {
        if (D.L) Debug.Log("OnClick()");

        if (m_eUIType == UIType.League)
        {
            GuildInfo.ShowGuildInfoPopup(PopupGuildInfoV2Camera.POPUP_TYPE.GUILD_INFO, m_dataLeague.m_nGuildUID, 0, delegate(bool bYes)
            {
            });
        }
        else if (m_eUIType == UIType.Member)
        {
            PopupUserInfoCamera popup = PopupUserInfoCamera.Instantiate();
            if (popup != null)
            {
                if (GuildInfo.GetMyMemberGrade() == GuildInfo.GRADE_STAFF ||
                    GuildInfo.GetMyMemberGrade() == GuildInfo.GRADE_MASTER)
                {
                    popup.m_delGuildMemberOut = delegate()
                    {
                        GuildInfo.RemoveMember(GuildInfo.Data, m_dataMember.m_nHubUID);
                        if (m_delRemoveMember != null)
                            m_delRemoveMember();
                    };
                }
                popup.Init(PopupUserInfoCamera.UIType.GuildMemberInfo, GuildInfo.Data);
                popup.SetLevelText(m_dataMember.m_iLevel);
                popup.Show(m_dataMember.m_strHubID, m_dataMember.m_nHubUID);
            }
        }
    }

	/// <summary>
	/// The first call loads the icon for this tier and rescans the row's children; later calls only
	/// update its Tier.
	/// </summary>
	void SetTier(int tier)
	{
		if (m_divisionIcon == null) {
			m_divisionIcon = m_divisionIconManager.LoadDivisionIcon (tier);
			UnityUtil.ScanChildrenOfUIListItem(gameObject);
		} else {
			m_divisionIcon.Tier = tier;
		}
	}

    public delegate void DelegateRemoveMember();
}
