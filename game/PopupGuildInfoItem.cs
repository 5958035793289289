/*
 * Displays one guild in a list: its name, an emblem with level and league, and a member count.
 * Init stores the index, guild and join callback and refreshes the row, and Start refreshes again
 * once the button script is attached. Tapping opens the guild's detail popup and passes a
 * confirmed join request to the callback with this item and its guild.
 */
using UnityEngine;

public class PopupGuildInfoItem : MonoBehaviour
{
    public delegate void DelegateReqJoin(PopupGuildInfoItem item, FishingGuild guilddata);

    private DelegateReqJoin m_delegateReqJoin = null;

    public UIButton m_btnInputArea;
    public GameObject m_objEmblem;
    public TextMesh m_textNameTTF;
    public SpriteText m_textMemberCount;
    private int m_iIndex;
    private FishingGuild m_GuildInfo;
    public EmblemComponent m_EmblemComponent;

    void Start()
    {
        UnityUtil.SetButtonScript(this);
        Reflash();
    }

    void Update() {}

    public bool Init(int index, FishingGuild data, DelegateReqJoin func)
    {        
        m_iIndex = index;
        m_GuildInfo = data;
        m_delegateReqJoin = func;

        UnityUtil.SetChildObjText(transform, "TEXT_MEMBER", "#GUILD_MEMBER_COUNT", true, true);

        Reflash();

        return true;
    }

    /// <summary>
    /// Does nothing until Init supplies a guild. The count reads current over the maximum for the
    /// guild's level: for example, 12 members with a maximum of 30 shows 12/30.
    /// </summary>
    public void Reflash()
    {
        if (m_GuildInfo == null)
            return;

        m_textNameTTF.text = m_GuildInfo.m_strName;
        m_EmblemComponent.EmblemID = m_GuildInfo.m_strIcon;
        m_EmblemComponent.Level = m_GuildInfo.m_iLevel;
        m_EmblemComponent.League = m_GuildInfo.m_iLeague;
        m_EmblemComponent.IsShowLevel = true;

        int iMaxMemberCount = GameData.GetGuildMaxMemberCount(m_GuildInfo.m_iLevel);        
        UnityUtil.SetChildObjText(transform, "TEXT_MEMBER_COUNT", string.Format("{0}/{1}", m_GuildInfo.m_iMemberCount, iMaxMemberCount), false, true);
    }

    void OnDetailInfo()
    {
        if (D.L) { Debug.LogError("OnDetailInfo"); }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // A join state of 100 or more opens the popup in its cannot-request form; anything lower
        // allows a request.
        int iMemberState = GuildInfo.GetMyGuildJoinState();
        PopupGuildInfoV2Camera.POPUP_TYPE popupType = PopupGuildInfoV2Camera.POPUP_TYPE.GUILD_REQ_JOIN;
        if (iMemberState >= 100)
        {
            popupType = PopupGuildInfoV2Camera.POPUP_TYPE.GUILD_CANNOT_REQ_JOIN;
        }

        GuildInfo.ShowGuildInfoPopup(
            popupType
            , m_GuildInfo.m_nGuildUID, 0, delegate(bool bYes)
            {
                // The callback runs only on a yes answer.
                if (bYes && m_delegateReqJoin != null)
                {
                    m_delegateReqJoin(this, m_GuildInfo);
                }
            }
            );

    }

    public void OnGuildJoin()
    {        
    }
}
