/*
 * Fills one map's result cell: the localized map name, the result text, a point text, and a
 * highlight sprite tinted and sized from the result. SetData drives the whole cell. SetHighlight
 * reads the measured size of the first result text, so the texts must be set before it runs, which
 * is the order SetData uses.
 */
using UnityEngine;

public class GuildBattleHistorySubItem : MonoBehaviour
{
    public SpriteText[] m_arrMapName;
    public SpriteText[] m_arrResult;
    public SpriteText m_textPoint;
    public SpriteRoot m_imgHighlight;
    
    void Start()
    {
    }

    void Update()
    {

    }

    public void SetData(GuildBattleData.BattleHistory.MapResult data)
    {
        string mapID = data.m_strMapID;
        // The name is looked up under the map ID with a _Name suffix.
        string mapName = mapID + "_Name";
        GuildBattleData.GBResult eRes = data.m_eResult;
        
        SetArrayText(m_arrMapName, mapName);

        string resText = "#Draw";
        if (eRes == GuildBattleData.GBResult.Draw)
        {
            m_textPoint.TextSP = "---";
            resText = "#Draw";
        }
        else if (eRes == GuildBattleData.GBResult.Win)
        {
            m_textPoint.TextSP = Localization.Get("#WinPoint", 1);
            resText = "#Win";
        }
        else
        {
            // Any result other than Draw or Win is reported as a loss worth 0 points.
            m_textPoint.TextSP = Localization.Get("#WinPoint", 0);
            resText = "#Lose";
        }
        SetArrayText(m_arrResult, resText);

        SetHighlight(eRes);
    }

    void SetArrayText(SpriteText[] arrText, string str)
    {
        foreach (var text in arrText)
        {
            text.LocalizedText = str;
        }
    }

    void SetHighlight(GuildBattleData.GBResult eRes)
    {
        Color col = Color.white;
        // Unlike SetData, a result other than Draw, Win or Lose keeps the white default here.
        if (eRes == GuildBattleData.GBResult.Draw)
            col = Color.grey;
        else if (eRes == GuildBattleData.GBResult.Win)
            col = GuildBattleInfo.ColorMyPoint[0];
        else if (eRes == GuildBattleData.GBResult.Lose)
            col = GuildBattleInfo.ColorRivalPoint[0];

        m_imgHighlight.SetColor(col);

        // The highlight is scaled from the first result text, so a 100 by 20 text gives a 150 by
        // 16 highlight. m_arrResult needs at least one element.
        float width = m_arrResult[0].TotalWidth * 1.5f;
        float height = m_arrResult[0].TotalHeight * 0.8f;
        m_imgHighlight.SetSize(width, height);
    }
}
