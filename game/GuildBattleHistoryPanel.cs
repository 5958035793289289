/*
 * Shows one past guild battle: a shared visual component with both guilds, a scroll list of
 * per-map results laid out two to a row, how long ago the battle was, and the final result text.
 * Init must run before UpdateUI, because UpdateUI uses the visual component that Init
 * instantiates, and Start calls Init. Rows are cloned from the m_itemSet template and kept in
 * m_listScript in creation order, and UpdateUI relies on that order to hand each row its pair of
 * results.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildBattleHistoryPanel : MonoBehaviour
{
    public Transform m_tmComponentParent;
    public UIScrollList m_sclWorldMapInfo;
    public SpriteText m_textDateAgo;
    public SpriteText[] m_arrResult; // 0 - highlight
    public GuildBattleHistoryItemSet m_itemSet;
    /// <summary>
    /// Row scripts in the order SetScrollList created them, so row k shows results 2k and 2k+1.
    /// </summary>
    List<GuildBattleHistoryItemSet> m_listScript = new List<GuildBattleHistoryItemSet>();

    GuildBattleVisualComponent m_visualComponent;
    GuildBattleData.BattleHistory m_data;
    void Start()
    {
        Init();
    }

    void Update()
    {

    }

    public void Init()
    {
        if (m_visualComponent == null)
        {
            Object load = Resources.Load("UI/Common/GuildBattleVisualComponent");
            GameObject obj = Object.Instantiate(load) as GameObject;
            Transform tm = obj.transform;
            tm.parent = m_tmComponentParent;
            tm.localPosition = Vector3.zero;
            tm.localScale = Vector3.one;
            if (obj != null)
            {
                m_visualComponent = obj.GetComponent<GuildBattleVisualComponent>();
            }
        }        
    }
    
    public void UpdateUI(GuildBattleData.BattleHistory data)
    {
        m_visualComponent.SetData(data.m_myGuildInfo, data.m_rivalGuildInfo);

        List<GuildBattleData.BattleHistory.WorldMapResult> listData = data.m_listResult;

        SetScrollList(listData);
        // Each row gets two consecutive indices: with five results the rows receive 0-1, 2-3 and
        // 4-5.
        var beginIdx = 0;
        foreach (var script in m_listScript)
        {
            script.UpdateData(listData, beginIdx, beginIdx + 1);
            beginIdx += 2;
        }

        m_textDateAgo.LocalizedText = UnityUtil.DeltaDateAgoToText(data.m_dateBattle, false);

        string strRes = string.Empty;
        Color color = Color.grey;
        // Any result other than Win or Draw is shown as Lose.
        if (data.m_eFinalResult == GuildBattleData.GBResult.Win)
        {
            strRes = "#Win";
            color = new Color(63f / 255f, 251f / 255f, 192f / 255f);            
        }
        else if (data.m_eFinalResult == GuildBattleData.GBResult.Draw)
        {
            strRes = "#Draw";
            color = Color.grey;
        }
        else
        {
            strRes = "#Lose";
            color = new Color(255f/255f, 93f/255f, 80f/255f);            
        }        
        // Only the first text takes the result color, while every text gets the same string.
        if (m_arrResult.Length > 0)
            m_arrResult[0].SetColor(color);        
        foreach (var elem in m_arrResult)
            elem.LocalizedText = strRes;
        
        // The template row is hidden so that only the cloned rows show.
        m_itemSet.gameObject.SetActive(false);
    }

    void SetScrollList(List<GuildBattleData.BattleHistory.WorldMapResult> listData)
    {
        // 리스트UI 갱신
        // 홀수일 경우 1개 더 생성한다.
        var itemCnt = (int)(listData.Count * 0.5f) + (listData.Count % 2);
        // Counting starts from the rows already in the list, so rows are only added here and never
        // removed, and the count stays at the largest seen so far.
        for (int i = m_sclWorldMapInfo.Count; i < itemCnt; ++i)
        {
            var item = m_sclWorldMapInfo.CreateItem(m_itemSet.gameObject);
            var itemScript = item.gameObject.GetComponent<GuildBattleHistoryItemSet>();
            m_listScript.Add(itemScript);
        }
    }

}
