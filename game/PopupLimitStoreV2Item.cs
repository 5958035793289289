/*
 * Fills one limited-store product cell from a DailyStoreInfo: a cash label and amount (each drawn
 * three times for shadowing), a cash icon, up to three item rows with icons and tooltips, and a
 * localized price on the buy button. SetData stores the data and purchase callback, passes this
 * component to UnityUtil.SetButtonScript, then calls Reflash to draw everything. Icons arrive
 * asynchronously through ItemLoader callbacks that parent and place them, and OnDestroy cancels
 * loads still pending for this component. OnBuy returns the stored info to the callback, and the
 * three tooltip handlers read the same stored info.
 */
using UnityEngine;

public class PopupLimitStoreV2Item : MonoBehaviour
{

	/// <summary>
	/// Buy button; Reflash writes the final price string into its spriteText.
	/// </summary>
	public UIButton m_btnItem;
	/// <summary>
	/// Each label below has two shadow copies, and Reflash writes the same string to all three so
	/// they stay in step.
	/// </summary>
	public SpriteText m_textCashText;
	public SpriteText m_textCashTextShadow;
	public SpriteText m_textCashTextShadow2;
	public SpriteText m_textCashNumber;
	public SpriteText m_textCashNumberShadow;
	public SpriteText m_textCashNumberShadow2;
    public SpriteText m_textBuy;
    public GameObject m_objTag;

    /// <summary>
    /// Indexed by item slot 0 to 2. Reflash reads m_objItemInfos at indexes 0 to 2 and each tooltip
    /// handler reads its own m_btnToolTips index, so these arrays need at least three entries.
    /// </summary>
    public GameObject[] m_objItemInfos;
    public GameObject[] m_objItemIcons;
    public UIButton[] m_btnToolTips;


	/// <summary>
	/// Set only by SetData. The tooltip handlers read it without a null check, so they rely on
	/// SetData having supplied non-null data.
	/// </summary>
	DailyStoreInfo m_DailyStoreinfo = null;
	public DelegateBuy m_delegateBuy = null;
	// Use this for initialization
	void Awake()
	{

	}
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Order matters: the fields must be stored before Reflash runs, because Reflash reads
	/// m_DailyStoreinfo and exits early while it is null.
	/// </summary>
	public void SetData(DailyStoreInfo dailystroeinfo, DelegateBuy func)
	{
		m_DailyStoreinfo = dailystroeinfo;
		m_delegateBuy = func;
		UnityUtil.SetButtonScript(this);
		Reflash();
	}

	/// <summary>
	/// Returns -1 and changes no UI when there is no data, and 0 after drawing. SetData ignores the
	/// return value.
	/// </summary>
	int Reflash()
	{
		if (m_DailyStoreinfo == null)
		{
			if (D.L)
			{
				Debug.LogError("Error m_DailyStoreinfo == null");
			}

			return -1;
		}

        // 캐시
		string cashname = Localization.Get("#Cash");
		m_textCashText.Text = cashname;
        m_textCashTextShadow.Text = cashname;
		m_textCashTextShadow2.Text = cashname;

        string cashtxt = m_DailyStoreinfo.m_iCash.ToString();
		m_textCashNumber.Text = cashtxt;
        m_textCashNumberShadow.Text = cashtxt;
		m_textCashNumberShadow2.Text = cashtxt;

        // The cash amount picks the icon key. For example, 300 keeps the first key and 301
        // switches to the second.
        string strIcon = "Ie_9999_06";
        if (m_DailyStoreinfo.m_iCash > 300)
        {
            strIcon = "Ie_9999_07";
        }
		// The callback runs after the icon loads, possibly after Reflash has returned, so it
		// relies on the captured strIcon to choose the layout.
		ItemLoader.LoadIcon( this, strIcon, delegate(IconLoadResult result)
			{
			GameObject icon = result.go;
			if(icon == null)
			{
				return;
			}
			icon.transform.parent = transform;
			// The first icon key is placed at x 7, and its three digit children are hidden if they
			// exist. The other key is placed at x 1 and keeps its children as they are.
			if ( strIcon.Contains("Ie_9999_06") )
			{
				icon.transform.localPosition = new Vector3(7.0f, 18.0f, -0.01f);
			
			
	            Transform oneDigit = icon.transform.FindChild("1_LeftCash");
	            Transform twoDigit = icon.transform.FindChild("2_CenterCash");
	            Transform threeDigit = icon.transform.FindChild("3_RightCash");
	            if (oneDigit != null) oneDigit.gameObject.SetActive(false);
	            if (twoDigit != null) twoDigit.gameObject.SetActive(false);
	            if (threeDigit != null) threeDigit.gameObject.SetActive(false);
            }
            else
            {
				icon.transform.localPosition = new Vector3(1.0f, 18.0f, -0.01f);
            }
            
			icon.transform.localScale = new Vector3(0.7f,0.7f,1.0f);
		}, false);

        // There are always exactly three slots. Items past the third are ignored, and a slot with
        // no matching list entry is hidden. For example, a two-item list hides slot 2.
        for (int index = 0; index < 3; index++)
        {
            if (index < m_DailyStoreinfo.m_listItemInfo.Count)
            {
                DailyStoreItemInfo iteminfo = m_DailyStoreinfo.m_listItemInfo[index];

                Transform t = m_objItemInfos[index].transform.FindChild("2_TEXT_ITEM_NAME");
                if ( t != null )
                {
                    // Colors by item kind: the green default, cyan for pearl flour, yellow for
                    // gold and orange for energy. Pearl flour and gold counts use "n0" group
                    // separators from the current culture, so 12000 becomes "x12,000" under en-US.
                    // Energy and other items show the raw count.
                    Color cl = new Color(0.1843f, 0.7686f, 0.447f);
                    string txt = Localization.Get(iteminfo.m_strItemID);

                    if (GameData.IsPearlFlour(iteminfo.m_strItemID))
                    {
                        txt += string.Format(" x{0:n0}", iteminfo.m_iNumber);
                        cl = new Color(0.435f,0.9882f,1.0f);
                    }
                    else
                    {
                        if (iteminfo.m_eType == DAILYSTORE_ITEMTYPE.GOLD)
                        {
                            txt += string.Format(" x{0:n0}", iteminfo.m_iNumber);
                            cl = new Color(0.98f, 0.87f, 0.43f);
                        }
                        else if (iteminfo.m_eType == DAILYSTORE_ITEMTYPE.ENERGE)
                        {
                            txt += " x" + iteminfo.m_iNumber.ToString();
                            cl = new Color(1.0f, 0.38f, 0.05f);
                        }
                        else
                        {
                            txt += " x" + iteminfo.m_iNumber.ToString();
                        }
                    }
                    
                    GameObject obj = t.gameObject;
                    SpriteText stxt = obj.GetComponent<SpriteText>();
                    stxt.Color = cl;
                    stxt.Text = txt;

                    // When the name and count wrap past two lines,
                    // Localization.ResizeToCustomLineLocalizedText is asked to fit the text into
                    // two.
                    if (stxt.GetDisplayLineCount() > 2)
                    {
                        Localization.ResizeToCustomLineLocalizedText(stxt, txt, 2);
                    }
                }
                                
                // 툴팁 스크립트 연결.
                t = m_objItemInfos[index].transform.FindChild("3_BTN_ToolTip");
                if( t != null )
                {
                    // 툴팁 버튼의 스크립트를 연결해줍니다.
                    UIButton tBtn = t.gameObject.GetComponent<UIButton>() ;
                    if (tBtn != null)
                    {
                        // Gold and energy rows get no tooltip and the button is deactivated. Any
                        // other type makes this component the button's invoke target so the
                        // OnToolTipPress handlers below can receive the press.
                        if (iteminfo.m_eType == DAILYSTORE_ITEMTYPE.GOLD ||
                            iteminfo.m_eType == DAILYSTORE_ITEMTYPE.ENERGE)
                        {
                            t.gameObject.SetActive(false);
                        }
                        else
                        {
                            tBtn.scriptWithMethodToInvoke = this;
                        }
                    }
                }
                
                int slot = index;
                ItemLoader.LoadIcon(this, iteminfo.m_strItemID, delegate(IconLoadResult result)
                {
                    GameObject icon = result.go;
                    if (icon == null)
                    {
                        return;
                    }
                    // slot is a per-iteration copy of the loop variable, so an icon that arrives
                    // after the loop has finished still goes under the slot that requested it.
                    icon.transform.parent = m_objItemInfos[slot].transform ;
                    icon.transform.localPosition = new Vector3(-19.0f, 0f, -0.01f);
                    
                    // The first matching branch wins. The prefix test uses only the first seven
                    // characters of the key, so any ID that shares them matches, not just that
                    // exact ID. In the later prefix branch, the exact ID gets one offset and other
                    // IDs sharing the prefix get another.
                    if(iteminfo.m_strItemID.Contains("Ie_9998_01".Substring(0, 7)) || GameData.IsTicket(iteminfo.m_strItemID))
                    {
                        icon.transform.localPosition = new Vector3(-19.0f, 0f, -0.01f);
                    }
                    else if (GameData.IsPearlFlour(iteminfo.m_strItemID) )
                    {
                        icon.transform.localPosition = new Vector3(-19.0f, 0f, -0.01f);
                    }
                    else if (GameData.IsBooster(iteminfo.m_strItemID))
                    {
                        icon.transform.localPosition = new Vector3(-19.0f, 0.5f, -0.01f);
                    }
                    else if (iteminfo.m_strItemID.Contains("Ie_9996_01".Substring(0, 7))) //Ie_9996_01
                    {
                        if (iteminfo.m_strItemID.Contains("Ie_9996_01"))
                            icon.transform.localPosition = new Vector3(-18.3f, -0.3f, -0.01f);
                        else
                            icon.transform.localPosition = new Vector3(-16.5f, 0.7f, -0.01f);
                    }
                    else
                    {
                        icon.transform.localPosition = new Vector3(-19.3f, 0f, -0.01f);
                    }


                    // Scale is chosen by its own chain, separate from position. An item can match
                    // one branch here and a different one above.
                    if (GameData.IsPearl(iteminfo.m_strItemID))
                    {
                        icon.transform.localScale = new Vector3(0.32f, 0.32f, 1.0f);
                    }
                    else if (GameData.IsGold2(iteminfo.m_strItemID))
                    {
                        icon.transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
                    }
                    else if (GameData.IsBooster(iteminfo.m_strItemID) || GameData.IsTicket(iteminfo.m_strItemID))
                    {
                        icon.transform.localScale = new Vector3(0.33f, 0.33f, 1.0f);
                    }
                    else if (GameData.IsDrug(iteminfo.m_strItemID))
                    {
                        // Drug icons are sized by UnityUtil.ResizeIcon, and the scale is reset to
                        // one so no fixed factor is applied on top.
                        UnityUtil.ResizeIcon(icon.gameObject, 10.0f);
                        icon.transform.localScale = Vector3.one;
                    }
                    else if (iteminfo.m_strItemID.Contains("Ie_9996_01")) //Ie_9996_01
                    {
                        icon.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
                    }
                    else
                    {
                        icon.transform.localScale = new Vector3(0.35f, 0.35f, 1.0f);
                    }
                }, true);
            }
            else
            {
                m_objItemInfos[index].SetActive(false);
            }
        }
        

		if (D.L)
		{
			Debug.Log("inapp source : " + PluginManager.GetInAppProductID(m_DailyStoreinfo.m_strID) );
		}
        // Only the Korean and Japanese options pick their own price field. Every other language
        // falls back to the English field.
        string p = "";
        switch (OptionInfo.eLanguage)
        {
            case LANGUAGE_OPTION.EN_KO:
                p = m_DailyStoreinfo.m_strPrice_KO;
                break;
            case LANGUAGE_OPTION.EN_JP:
                p = m_DailyStoreinfo.m_strPrice_JP;
                break;
            default:
                p = m_DailyStoreinfo.m_strPrice_EN;
                break;
        }
		
		// The language-chosen string is passed with the product ID to PluginManager.GetInAppPrice,
		// and its result replaces p.
		p = PluginManager.GetInAppPrice(m_DailyStoreinfo.m_strID, p );
		
		// In this mode, a non-empty formattedString from the found in-app item replaces the price.
		// The localized suffix is appended after a space either way.
		if (InAppCallBack.IsLebi)
		{
			ItemList item = PluginManager.FindInAppItem( m_DailyStoreinfo.m_strID );
			if (item != null && item.formattedString.Length > 0)
			{
				p = item.formattedString;
			}
			p = p + " " + Localization.Get("#S7_Lebi");
		}

        m_btnItem.spriteText.Text = p;
		return 0;
	}

	void OnDestroy()
	{
		// Asks ItemLoader to cancel loads requested with this component as owner, so late
		// callbacks are not left pending for a destroyed object.
		ItemLoader.CancelLoadIcon( this );
	}

	void OnBuy()
	{
		// Without a callback a press does nothing. Otherwise the stored info is passed on,
		// including when it is null.
		if ( m_delegateBuy != null )
		{
			m_delegateBuy( m_DailyStoreinfo );
		}
	}

    // Item 1 Tool-Tip Event
    void OnToolTipPress01()
    {
        // The count check keeps index 0 in range and a null entry is skipped. The tooltip text is
        // the localized name, a blank line, then the text stored under the ID plus "_DESC",
        // anchored middle-right of tooltip button 0.
        if (m_DailyStoreinfo.m_listItemInfo.Count < 1)
            return;

        DailyStoreItemInfo info = m_DailyStoreinfo.m_listItemInfo[0];
        if (info == null)
            return;

        string name = Localization.Get( info.m_strItemID );
        string desc = Localization.Get(info.m_strItemID + "_DESC");
        string tt = string.Format("{0}\n\n{1}", name, desc);

        GParticleCamera.ShowToolTip(tt, m_btnToolTips[0].transform, TextAnchor.MiddleRight);
    }
    
    // Item 2 Tool-Tip Event
    void OnToolTipPress02()
    {
        // Same as the first handler, for list index 1 and tooltip button 1.
        if (m_DailyStoreinfo.m_listItemInfo.Count < 2)
            return;

        DailyStoreItemInfo info = m_DailyStoreinfo.m_listItemInfo[1];
        if (info == null)
            return;

        string name = Localization.Get(info.m_strItemID);
        string desc = Localization.Get(info.m_strItemID + "_DESC");
        string tt = string.Format("{0}\n\n{1}", name, desc);

        GParticleCamera.ShowToolTip(tt, m_btnToolTips[1].transform, TextAnchor.MiddleRight);
    }
    
    // Item 3 Tool-Tip Event
    void OnToolTipPress03()
    {
        // Same as the first handler, for list index 2 and tooltip button 2.
        if ( m_DailyStoreinfo.m_listItemInfo.Count < 3 )
            return;

        DailyStoreItemInfo info = m_DailyStoreinfo.m_listItemInfo[2];
        if ( info == null)
            return;

		string name = Localization.Get( info.m_strItemID );
        string desc = Localization.Get(info.m_strItemID + "_DESC");
        string tt = string.Format( "{0}\n\n{1}", name, desc );

        GParticleCamera.ShowToolTip(tt, m_btnToolTips[2].transform, TextAnchor.MiddleRight);
    }



	/// <summary>
	/// Callback signature for SetData. OnBuy invokes it with the stored DailyStoreInfo.
	/// </summary>
	public delegate void DelegateBuy( DailyStoreInfo dailyStoreinfo );

}
