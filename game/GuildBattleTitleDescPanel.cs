/*
 * Fills the inherited vertical containers with six description keys on the first Init, then aligns
 * each large icon to the height of its container.
 */
using UnityEngine;

public class GuildBattleTitleDescPanel : VerticalUIRoot
{
    public Transform[] m_arrLargeIcon = null;

    private bool m_bInit = false; // 한번만 초기화

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void Init(bool bSimple)
    {
        if (m_bInit == true) { return; }

        ClearKeywordInfo();
        string strKey = string.Empty;
        // Runs for i from 1 to 6. With i = 3, bSimple gives "#Gt_03_Info_Desc" and otherwise
        // "#Gt_03_Desc".
        for (int i = 1; i < 7; ++i)
        {
            if (bSimple == true)
            {
                strKey = string.Format("#Gt_{0:00}_Info_Desc", i);
            }
            else
            {
                strKey = string.Format("#Gt_{0:00}_Desc", i);
            }
            SetKeywordInfo(string.Empty, strKey);
        }

        for (int i = 0; i < m_listContainer.Count; ++i)
        {
            VerticalUIRoot.ContainerKeywordInfo data = GetKeywordInfo(i);
            if (data == null) { continue; }
            SetContainer(i, data.GetTitle(), data.GetKeyword());
        }
        UpdateContainerPosition();

        // Runs after UpdateContainerPosition. Each icon's y is set to minus half its container's
        // height, and containers without a matching icon are skipped.
        for (int i = 0; i < m_listContainer.Count; ++i)
        {
            if (i < m_arrLargeIcon.Length)
            {
                float fSpriteRootHeight = m_listContainer[i].GetHeight() * 0.5f;
                Vector3 v = m_arrLargeIcon[i].localPosition;
                v.y = -fSpriteRootHeight;
                m_arrLargeIcon[i].localPosition = v;
            }
        }

        m_bInit = true;
    }

    private void OnDestroy()
    {}
}
