/*
 * Builds the luxury upgrade panel, which shows a cash price and the change each rod option gets
 * from one more upgrade. Init builds it once and stores the data; later calls only reactivate the
 * object. SetOptionInfo writes the tip and the option lines into one text. It then sizes the
 * option background. SetPriceInfo places the price block under that background, so it must run
 * second.
 */
using System.Collections.Generic;
using UnityEngine;

public class LuxuryUpgradeInfo : MonoBehaviour
{
    const float m_fBetweenMargin = 3f;
    
    public SpriteRoot m_bgOptionDesc;
    public SpriteRoot m_bgPriceInfo;
    
    public SpriteText m_textDesc;
    
    public SpriteText m_textRequired;
    public SpriteText m_textPrice;
    
    /// <summary>
    /// Non-null after the first Init; later Init calls only reactivate the object and ignore the
    /// new data.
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
        
        // Unlike the high-grade panel, there is no separate widget to re-show here.
        if (m_data != null)
        {
            return;
        }
        
        m_data = data;
        
        SetText();
        
        SetOptionInfo();
        
        SetPriceInfo();
    }

    void SetText()
    {
        m_textRequired.LocalizedText = "#ShopUpgradeRequiredCash";
        
        // The cash price is scaled by the discount rate and rounded up, e.g. 1000 × 0.75 = 750,
        // and 999 × 0.75 = 749.25 → 750.
        int iResPrice = Mathf.CeilToInt(m_data.CashPrice * m_data.DCRate);
        
        m_textPrice.Text = string.Format("{0:n0}", iResPrice);
    }

    void SetOptionInfo()
    {
        string strArrow = Localization.Get("#S7_->");
        
        // The tip already ends in a newline and the length check below is then always true, so a
        // blank line separates the tip from the first option.
        string strResultOption = Localization.Get("#ShopUpgradeLuxuryTip") + "\n";
        
        List<RodOptionValue> lstOption = GameData.ParsingRodOption(m_data.RodOption);
        foreach(RodOptionValue optionVal in lstOption)
        {
            if (strResultOption.Length > 0)
            {
                strResultOption += "\n";
            }
            
            string strTagOption = GameData.LocalizationRodOptionName(optionVal);
            string strTagOptionVal = GameData.LocalizationRodOptionValue(optionVal);
            
            // Raising upgrade on the parsed copy yields the next-level value shown after the
            // arrow.
            optionVal.upgrade += 1;
            string strVal = GameData.LocalizationRodOptionValue(optionVal);
            
            strResultOption += string.Format("[#69B5FF]{0}: {1} {2} [#2BFFA67]{3}"
                                                , strTagOption, strTagOptionVal, strArrow, strVal);
        }
        
        m_textDesc.LocalizedText = strResultOption;
        
        ResizeOptionInfoBG();
    }
    
    void ResizeOptionInfoBG()
    {
        // The background covers the text's depth below its origin plus the text height plus the
        // margin.
        float fResHeight = Mathf.Abs(m_textDesc.transform.localPosition.y) + 
                                m_textDesc.TotalHeight;
                                
        m_bgOptionDesc.SetHeight(fResHeight + m_fBetweenMargin);
    }

    void SetPriceInfo()
    {
        RelocatePriceInfo();
    }

    void RelocatePriceInfo()
    {
        Vector3 v3PriceInfoPos = m_bgPriceInfo.transform.localPosition;
        // The price block starts one margin below the option background's bottom edge.
        v3PriceInfoPos.y = m_bgOptionDesc.transform.localPosition.y - m_bgOptionDesc.height;
        v3PriceInfoPos.y -= m_fBetweenMargin;
        m_bgPriceInfo.transform.localPosition = v3PriceInfoPos;
    }
    
    public float GetTotalUIHeight()
    {
        float fResHeight = m_bgOptionDesc.height + m_bgPriceInfo.height + m_fBetweenMargin;
        return fResHeight;
    }
}
