/*
 * Builds the high-grade upgrade panel, which shows a ticket cost, the change each rod option gets
 * from one more upgrade, and a gold price, then stacks these blocks vertically. Init runs the
 * whole build once and stores the data. Later calls only re-show the ticket widget. The build
 * order matters. SetOptionInfo places the option text and sizes the option background.
 * SetPriceInfo then reads that new height to place the price block. GetTotalUIHeight reports the
 * stacked height to the caller.
 */
using System.Collections.Generic;
using UnityEngine;

public class HighGradeUpgradeInfo : MonoBehaviour
{
    /// <summary>
    /// Vertical gap used both as padding under the option text and between the option and price
    /// backgrounds.
    /// </summary>
    const float m_fBetweenMargin = 3f;
    
    public SpriteRoot m_bgOptionDesc;
    public SpriteRoot m_bgPriceInfo;
    
    public SpriteText m_textDesc;
    public SpriteText m_textResultOption;
    
    public SpriteText m_textRequired;
    public SpriteText m_textPrice;
    
    public Transform m_tmTicketInfoPos;
    
    /// <summary>
    /// Instantiated ticket widget; it is replaced whenever LoadCommonItemInfo runs again.
    /// </summary>
    private GameObject m_objItemInfoCommonUI;
    private ItemInfoCommonUI m_scriptItemInfo;
    
    /// <summary>
    /// Non-null once Init has built the panel; later Init calls check this to skip the rebuild.
    /// </summary>
    private PopupUpgradeData m_data;

    void Start()
    {
    }
    
    void Update()
    {
    }
    
    public void Init(PopupUpgradeData data)
    {
        gameObject.SetActive(true);
        
        // Already built: later data is ignored, and only the ticket widget that Hide deactivated
        // is shown again.
        if (m_data != null)
        {
            if (m_scriptItemInfo != null)
            {
                m_scriptItemInfo.gameObject.SetActive(true);
            }
            return;
        }
        
        m_data = data;
        
        // The discount rate scales the ticket price, and the result rounds up, e.g. 10 tickets ×
        // 0.85 = 8.5 → 9.
        int iResTicket = Mathf.CeilToInt(m_data.TicketPrice * m_data.DCRate);
        if (D.L)
        {
            Debug.LogError("iResTicket : " + iResTicket
                            + ", m_data.TicketPrice : " + m_data.TicketPrice
                            + ",m_data.DCRate : " + m_data.DCRate);
        }
        
        // A grade of -1 and the discounted ticket count are passed to the shared item widget as
        // its grade and needed count.
        LoadCommonItemInfo("Ie_9003_01", -1, iResTicket);
        
        SetText();
        
        // Must run before SetPriceInfo, because the price block is placed from the option
        // background height set here.
        SetOptionInfo();
        
        SetPriceInfo();
    }
    
    /// <summary>
    /// Deactivates only the ticket widget; the panel object itself stays active.
    /// </summary>
    public void Hide()
    {
        if (m_scriptItemInfo != null)
        {
            m_scriptItemInfo.gameObject.SetActive(false);
        }
    }

    void SetText()
    {
        m_textRequired.LocalizedText = "#ShopUpgradeRequiredGold";
        
        // Gold price is discounted and rounded up the same way as the ticket count, then shown
        // with thousands separators.
        int iResPrice = Mathf.CeilToInt(m_data.GoldPrice * m_data.DCRate);
        
        m_textPrice.Text = string.Format("{0:n0}", iResPrice);
    }
    
    void LoadCommonItemInfo(string strItemId, int iGrade, int iNeedCnt)
    {
        // Removes the previous widget so that repeated loads do not stack copies under the anchor.
        if (m_objItemInfoCommonUI != null)
        {
            Destroy(m_objItemInfoCommonUI);
        }
        
        Object objItemInfoCommonUI = Resources.Load("UI/Common/ItemInfoCommonUI");
        m_objItemInfoCommonUI = GameObject.Instantiate(objItemInfoCommonUI) as GameObject;
        Transform tmItemInfoCommonUI = m_objItemInfoCommonUI.transform;
        tmItemInfoCommonUI.parent = m_tmTicketInfoPos;
        tmItemInfoCommonUI.localScale = Vector3.one;
        // Reset to the anchor's origin with a small z offset from its parent.
        tmItemInfoCommonUI.localPosition = new Vector3(0f, 0f, -0.1f);
        
        m_scriptItemInfo = m_objItemInfoCommonUI.GetComponent<ItemInfoCommonUI>();
        m_scriptItemInfo.CreateItemInfo(strItemId, iGrade, iNeedCnt);
    }

    void SetOptionInfo()
    {
        m_textDesc.LocalizedText = Localization.Get("#ShopUpgradeTicketTip");
        
        string strArrow = Localization.Get("#S7_->");
        
        string strResultOption = string.Empty;
        
        // The list is freshly parsed here, so raising each entry's upgrade below changes only
        // these local values, which are used to format the next-level value.
        List<RodOptionValue> lstOption = GameData.ParsingRodOption(m_data.RodOption);
        foreach(RodOptionValue optionVal in lstOption)
        {
            // A newline is added only between entries, so the first option line has no leading
            // blank line.
            if (strResultOption.Length > 0)
            {
                strResultOption += "\n";
            }
            
            string strTagOption = GameData.LocalizationRodOptionName(optionVal);
            string strTagOptionVal = GameData.LocalizationRodOptionValue(optionVal);
            
            // Localizing the same option after adding one to upgrade gives the "after" value shown
            // to the right of the arrow.
            optionVal.upgrade += 1;
            string strVal = GameData.LocalizationRodOptionValue(optionVal);
            
            strResultOption += string.Format("[#69B5FF]{0}: {1} {2} [#2BFFA67]{3}"
                                                , strTagOption, strTagOptionVal, strArrow, strVal);
        }
        
        m_textResultOption.LocalizedText = strResultOption;
        
        RelocateOptionInfo();
        
        ResizeOptionInfoBG();
    }
    
    void RelocateOptionInfo()
    {
        Transform tmOptionDesc = m_textDesc.transform;
        Transform tmOptionInfo = m_textResultOption.transform;
        
        Vector3 v3OptionInfoPos = tmOptionInfo.localPosition;
        // Puts the option list directly below the description text, but never above y = -26: a
        // description at y -5 with height 12 gives -17, which is clamped to -26; a height of 30
        // gives -35.
        v3OptionInfoPos.y = tmOptionDesc.localPosition.y - m_textDesc.TotalHeight;
        v3OptionInfoPos.y = Mathf.Min(-26f, v3OptionInfoPos.y);
        tmOptionInfo.localPosition = v3OptionInfoPos;
    }
    
    void ResizeOptionInfoBG()
    {
        // The text sits below the background's origin, so its depth |y| plus its own height is the
        // span to cover, e.g. y -26 and height 40 plus the 3 margin gives 69.
        float fResHeight = Mathf.Abs(m_textResultOption.transform.localPosition.y) + 
                                m_textResultOption.TotalHeight;
                                
        m_bgOptionDesc.SetHeight(fResHeight + m_fBetweenMargin);
    }

    void SetPriceInfo()
    {
        RelocatePriceInfo();
    }

    void RelocatePriceInfo()
    {
        Vector3 v3PriceInfoPos = m_bgPriceInfo.transform.localPosition;
        // The price background's top goes to the option background's bottom edge, less the margin.
        v3PriceInfoPos.y = m_bgOptionDesc.transform.localPosition.y - m_bgOptionDesc.height;
        v3PriceInfoPos.y -= m_fBetweenMargin;
        m_bgPriceInfo.transform.localPosition = v3PriceInfoPos;
    }
    
    public float GetTotalUIHeight()
    {
        // Sums both backgrounds and the single gap between them.
        float fResHeight = m_bgOptionDesc.height + m_bgPriceInfo.height + m_fBetweenMargin;
        return fResHeight;
    }
}
