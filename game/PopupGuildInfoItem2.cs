/*
 * Displays one guild the player has asked to join, with its name, emblem and a
 * waiting-for-acceptance status. Tapping opens the guild popup in join-cancel form and reports
 * back through the cancel callback, whose last argument tells whether the list should refresh.
 */
using UnityEngine;

public class PopupGuildInfoItem2 : MonoBehaviour
{
    public delegate void DelegateReqJoinCancel(PopupGuildInfoItem2 item, FishingGuild guilddata, bool bReflash);

    private DelegateReqJoinCancel m_delegateReqJoinCancel = null;

    public UIButton m_btnInputArea;
    public GameObject m_objEmblem;
    public TextMesh m_textNameTTF;
    public SpriteText m_textStatusExp;
    private FishingGuild m_GuildInfo;
    public EmblemComponent m_EmblemComponent;

    void Start()
    {
        UnityUtil.SetButtonScript(this);
    }

    void Update() { }

    /// <summary>
    /// Start does not call Reflash, so the row stays blank until Init fills it.
    /// </summary>
    public bool Init(FishingGuild data, DelegateReqJoinCancel func)
    {
        m_delegateReqJoinCancel = func;
        m_GuildInfo = data;

        Reflash();

        return true;
    }

    public void Reflash()
    {
        if (m_GuildInfo == null)
            return;

        m_textNameTTF.text = m_GuildInfo.m_strName;
        m_textStatusExp.LocalizedText = "#GUILD_JOIN_ACCEPT_WAIT";
        m_EmblemComponent.SetEmblemID(m_GuildInfo.m_strIcon);
        m_EmblemComponent.SetLevel(m_GuildInfo.m_iLevel);
        m_EmblemComponent.League = m_GuildInfo.m_iLeague;
    }

    public void OnDetailInfo()
    {
        if (D.L) { Debug.LogError("OnDetailInfo"); }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        GuildInfo.ShowGuildInfoPopup(
            PopupGuildInfoV2Camera.POPUP_TYPE.GUILD_JOIN_CANCEL
            , m_GuildInfo.m_nGuildUID, 0, delegate(bool bYes)
            {
                // A confirmed cancel is reported with bReflash false.
                if (bYes && m_delegateReqJoinCancel != null)
                {
                    m_delegateReqJoinCancel(this, m_GuildInfo, false);
                }
            }
            , delegate(int iErrorCode)
            {
                // Error code -4 is passed on with bReflash true; every other error code is
                // ignored.
                if (iErrorCode == -4 && m_delegateReqJoinCancel != null)
                {
                    m_delegateReqJoinCancel(this, m_GuildInfo, true);
                }
            });
    }
}
