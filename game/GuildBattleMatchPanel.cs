/*
 * Shows one guild's battle summary: its emblem, the league name tinted by league type, group and
 * rank, win, draw and loss counts, and win rate. Init fills all of it from a FishingGuild, and
 * UpdateEmblem can refresh just the emblem.
 */
using UnityEngine;

public class GuildBattleMatchPanel : MonoBehaviour
{
    public EmblemComponent m_emblem;
    public SpriteText m_textLeague;
    public SpriteText m_textGroupRank;
    public SpriteText m_textMatchInfo;
    public SpriteText m_textWinRate;

    void Start()
    {

    }

    void Update()
    {

    }

    public void Init(FishingGuild data)
    {   
        // A null guild is logged when D.L is set and leaves the panel as it was.
        if (data == null)               
        {
            if (D.L)
            {
                Debug.LogError("Data null. GuildBattleMatchPanel");            
            }
            return;
        }


        UpdateEmblem(data);

        // 리그
        LeagueData league = GameData.GetLeagueData(data.m_iLeague);
        // An unknown league leaves the league text unchanged.
        if (league != null)
        {
            m_textLeague.LocalizedText = league.m_strGradeName;
            m_textLeague.Color = GuildBattleInfo.GetLeagueTextColorByType(league.m_iType);
        }

        // 조, 순위
        if (data.m_iGroup > 0)
            m_textGroupRank.LocalizedText = Localization.Get("#GuildBattleGroupRank", Localization.GetGuildBattleGroupStr(data.m_iGroup), data.m_iRank);
        else
        {
            // Without a group (0 or less), the group string fills both the group and the rank
            // placeholders.
            var str = Localization.GetGuildBattleGroupStr(data.m_iGroup);
            m_textGroupRank.LocalizedText = Localization.Get("#GuildBattleGroupRank", str, str);
        }
        

        // 매치정보
        int total = data.m_iWin + data.m_iDraw + data.m_iLose;
        // The total counts draws too. 6 wins, 2 draws and 2 losses give 10 matches and a 60
        // percent rate, and no matches gives 0.
        m_textMatchInfo.LocalizedText = Localization.Get("#GuildMatchInfo", total, data.m_iWin, data.m_iDraw, data.m_iLose);

        // 승률
        float rate = total > 0 ? (float)data.m_iWin/total * 100f : 0f;
        m_textWinRate.LocalizedText = Localization.Get("#GuildBattleWinningRate", rate);
    }

    public void UpdateEmblem(FishingGuild data)
    {
        // A null guild leaves the emblem unchanged.
        if (data == null)
            return;

        m_emblem.IsShowLevel = true;
        m_emblem.SetEmblemID(data.m_strIcon);
        m_emblem.SetLeague(data.m_iLeague);
        m_emblem.SetLevel(data.m_iLevel);
    }
}
