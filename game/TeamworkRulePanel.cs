/*
 * Rule explanation panel built on VerticalUIRoot. Init fills the button and rule texts, registers
 * two keyword sections and lays out their containers, and does all of this only once per instance.
 * Update shows or hides a set of transforms depending on whether the term text is clipped
 * vertically.
 */
using UnityEngine;

public class TeamworkRulePanel : VerticalUIRoot {
    public SpriteText m_textCenterBtn;
    public SpriteText m_textLeftBtn;
    public SpriteText m_textRightBtn;
    public SpriteText m_textHowToLvUp;
    public SpriteText m_textTerm;
    public SpriteText m_textTryLimit;
    public Transform[] m_arrTmUnclipped;


    bool m_bInit      = false;


    // 이전에 텍스트가 y축 방향으로 클리핑 되었는지 저장. 코드 최적화를 위해 변경시에만 상태 변경하기 위함.
    bool m_bLastClippedY = false;

    void Start()
    {
    }

    void Update()
    {
        // Acts only when the clipped state changes. The transforms in m_arrTmUnclipped are shown
        // while the term text fits and hidden while it is clipped.
        if (m_bLastClippedY != m_textTerm.IsClippedY())
        {
            for (int i = 0; i < m_arrTmUnclipped.Length; ++i)
            {
                m_arrTmUnclipped[i].gameObject.SetActive(!m_textTerm.IsClippedY());
            }
            m_bLastClippedY = m_textTerm.IsClippedY();
        }
    }

    public void Init()
    {
        if (m_bInit == true)
        {
            return;
        }

        m_textCenterBtn.LocalizedText   = "#TeamworkRuleJoinBtn";
        m_textLeftBtn.LocalizedText     = "#TeamworkRuleRewardBtn";
        m_textRightBtn.LocalizedText    = "#TeamworkRulePlayBtn";
        m_textTerm.LocalizedText        = "#TeamworkRuleTermDesc";
        m_textHowToLvUp.LocalizedText   = "#TeamworkRuleHowToLvUp";
        m_textTryLimit.LocalizedText    = "#TeamworkRuleTryLimit";

        ClearKeywordInfo();

        SetKeywordInfo("#AboutGuildTeamworkTitle", new string[]
            {"#TeamworkRuleBoxLevelUp", "#AboutGuildTeamworkDesc"});

        SetKeywordInfo("#AboutTWDifficultyTitle", new string[]
            {"#AboutTWDifficultyDesc"});

        // Indices with no keyword info are skipped, and UpdateContainerPosition then lays out
        // whatever containers were filled.
        for (int i = 0; i < m_listContainer.Count; ++i)
        {
            ContainerKeywordInfo container = GetKeywordInfo(i);

            if (container == null) continue;

            SetContainer(i, container.GetTitle(), container.GetKeyword());
        }

        UpdateContainerPosition();

        m_bInit = true;
    }

}
