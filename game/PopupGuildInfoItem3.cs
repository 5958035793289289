/*
 * Displays one guild invitation with the guild's name and the request date. Tapping opens the
 * guild popup in invitation form, and both answers go to the callback with the invitation and
 * bYes, so the owner handles acceptance and refusal.
 */
using UnityEngine;

public class PopupGuildInfoItem3 : MonoBehaviour
{
    public delegate void DelegateInviteAccept(PopupGuildInfoItem3 item, FishingGuildInvite guildinvitedata, bool bYes);
		
    private DelegateInviteAccept m_delegateInviteAccept = null;
    public UIButton m_btnInputArea;
    public TextMesh m_textNameTTF;
    public SpriteText m_textStatusExp;

    private int m_iIndex;
    private FishingGuildInvite m_GuildInviteData;

    void Start()
    {
        UnityUtil.SetButtonScript(this);
    }

    void Update() { }

    public bool Init(int index, FishingGuildInvite data, DelegateInviteAccept func)
    {
        m_iIndex = index;
        m_GuildInviteData = data;
        m_delegateInviteAccept = func;
        Reflash();
        return true;
    }

    public void Reflash()
    {
        if (m_GuildInviteData == null)
            return;

        m_textNameTTF.text = m_GuildInviteData.m_guild.m_strName;
        // Status reads the localised request-day label, then " : ", then the date string as
        // received.
        m_textStatusExp.LocalizedText = Localization.Get("#REQ_DAY") + " : " + m_GuildInviteData.m_strDate;
    }

    void OnDetailInfo()
    {
        if (D.L) { Debug.LogError("OnDetailInfo"); }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        GuildInfo.ShowGuildInfoPopup(
            PopupGuildInfoV2Camera.POPUP_TYPE.GUILD_INVITE_ACCEPT
            , m_GuildInviteData.m_guild.m_nGuildUID, 0, delegate(bool bYes)
            {
                // Unlike the other list items, a no answer is passed on as well.
                if (m_delegateInviteAccept != null)
                {
                    m_delegateInviteAccept(this, m_GuildInviteData, bYes);
                }
            }
            );
    }
}
