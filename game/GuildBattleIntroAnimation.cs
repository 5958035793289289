/*
 * Plays the intro banner for one guild in a battle. Init fills the emblem, guild name and win rate
 * from the guild data. BringIn slides the panels in and then stages the emblem and its highlight,
 * and Dismiss pulls them out. The staged steps run as coroutines on this component, so they stop
 * if its GameObject is deactivated or destroyed partway through.
 */
using UnityEngine;
using System.Collections;

public class GuildBattleIntroAnimation : MonoBehaviour
{
    public UIPanel m_panelBar;
    public UIPanel m_panelEmblem;
    public UIPanel m_panelSwipe;
    public UIPanel m_panelSwipeLight;
    public GameObject m_objEmblemHighlight;
    public CustomTextMesh[] m_arrGuildName;
    public SpriteText m_textMatchInfo;
    public EmblemComponent m_emblem;
    GuildBattleData.Guild m_data;

    void Start()
    {
        // The emblem highlight stays hidden until BringInAfter turns it on.
        m_objEmblemHighlight.SetActive(false);
    }

    void Update()
    {

    }

    public void Init(GuildBattleData.Guild data)
    {
        m_data = data;

        // A null guild leaves the previous display unchanged.
        if (m_data == null)
            return;

        m_emblem.IsShowLevel = true;
        m_emblem.SetEmblemID(data.m_strIcon);
        m_emblem.SetLevel(data.m_iLevel);
        m_emblem.SetLeague(data.m_iLeague);

        // 길드이름과 매치 정보
        var name = m_data.m_strName != null ? Localization.Get(m_data.m_strName) : string.Empty;
        // The localized name goes through RichText, and only its plain-text form is shown.
        RichText rt = new RichText(name);
        SetGuildName(rt.GetPlainText());

        // 승률
        float nWin = m_data.Match.m_iWin;
        float nCount = m_data.Match.m_iTotalMatch;
        // The rate keeps fractions: 7 wins out of 20 gives 35. With no matches the rate is 0, so
        // no division by zero happens.
        float rate = m_data.Match.m_iTotalMatch > 0 ? (float)nWin/nCount * 100f : 0f;
        // Without the localized key the rate falls back to a fixed format rounded to a whole
        // percent, so 35.4 shows as WR 35%.
        if (Localization.IsExists("#GuildBattleWinningRate"))
            m_textMatchInfo.LocalizedText = Localization.Get("#GuildBattleWinningRate", rate);
        else
            m_textMatchInfo.LocalizedText = string.Format("WR {0:#0}%", rate);

    }

    void SetGuildName(string name)
    {
        foreach (var text in m_arrGuildName)
        {
            text.SyncFontSever();
            text.SetCharacSize(4);
            text.SetDynamicText(name, 60, false);            
        }
    }

    public void BringIn()
    {
        m_panelBar.BringIn();        
        m_panelSwipe.BringIn();
        m_panelSwipeLight.BringIn();
        StartCoroutine(BringInAfter());
    }

    IEnumerator BringInAfter()
    {
        // The emblem enters 0.3 s after the bar and swipes, and its highlight 0.5 s after that,
        // 0.8 s from the call.
        yield return new WaitForSeconds(0.3f);
        m_panelEmblem.BringIn();

        yield return new WaitForSeconds(0.5f);
        m_objEmblemHighlight.SetActive(true);
    }

    public void Dismiss()
    {
        m_panelBar.Dismiss();
        // The emblem panel becomes a child of the bar, so it takes on the bar's transform while
        // the bar is dismissed.
        m_panelEmblem.transform.parent = m_panelBar.transform;
        m_panelSwipe.gameObject.SetActive(false);
        m_panelSwipeLight.gameObject.SetActive(false);
        StartCoroutine(DismissAfter());
    }

    IEnumerator DismissAfter()
    {
        yield return new WaitForSeconds(0.1f);
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
    }

    
}
