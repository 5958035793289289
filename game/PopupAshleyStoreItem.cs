/*
 * One offer cell in the store grid: SetData stores the RandomShopInfo and the purchase callback,
 * then Reflash loads the icon and sets the grade, count text and buy button. The buy button passes
 * only the item ID back through m_delPurchase, and the owner marks the shared data bought and
 * calls UpdateBuyBtn to redraw.
 */
using UnityEngine;

public class PopupAshleyStoreItem: MonoBehaviour 
{
	public GameObject m_objIcon_BG = null;
	public SpriteText m_textItemCount = null;
	/// <summary>
	/// UpdateBuyBtn uses index 0 for an unbought cash price, 1 for unbought gold, 2 for bought cash
	/// and 3 for bought gold, so it needs at least four entries.
	/// </summary>
	public GameObject[] m_objPriceIcons = null;
	public SpriteText m_textItemPrice = null;
	public UIButton m_btnBuy = null;

	public CommonGradeManager m_gradeManager = null;	

	private GameObject m_objItemIcons = null;

	public delegate void DelegatePurchase(string strItemid);
	public DelegatePurchase m_delPurchase;

	private RandomShopInfo m_data = null;

	void Start()
	{
		UnityUtil.SetButtonScript(this);
	}

	public void LoadIcon(string strItemID)
	{
		// The icon arrives asynchronously and is placed under m_objIcon_BG; a null result leaves
		// the slot empty. Pearls and IDs containing "Ie_9998" scale to 0.7, tickets to 0.95 and
		// all others to 0.79.
		ItemLoader.LoadIcon(this, strItemID, delegate (IconLoadResult result)
		{
			GameObject icon = result.go;
			if (icon == null)
			{
				return;
			}

			icon.transform.parent = m_objIcon_BG.transform;
			icon.transform.localPosition = new Vector3(0f, 0f, -0.1f);


			if (GameData.IsPearl(strItemID))
			{
				icon.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			}
			else if(GameData.IsTicket(strItemID))
			{
				icon.transform.localScale = new Vector3(0.95f, 0.95f, 1f);
			}
			else if(strItemID.Contains("Ie_9998"))
			{
				icon.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			}
			else
			{
				icon.transform.localScale = new Vector3(0.79f, 0.79f, 1f);
			}
			
			m_objItemIcons = icon;
		}, true);
	}

	public void Reflash()
	{
		if (m_data == null)
		{
			return;
		}
		
		LoadIcon (m_data.IconName);

		int grade = GameData.GetGrade2(m_data.ItemID);
		
		// A grade of 0 or less hides the grade display, but SetGrade is still called.
		m_gradeManager.SetActive(grade > 0 ? true : false);
		m_gradeManager.SetGrade(m_data.ItemID, grade);
		
		// Count format depends on the icon name; for example a count of 12000 shows as "12,000"
		// with a tint, while other items show "x5".
		if(m_data.IconName.Contains("Ie_9998"))
		{
			m_textItemCount.Color = new Color(1.0f, 0.964f, 0.683f, 1.0f);
			m_textItemCount.Text = string.Format("{0:n0}", m_data.Count);
		}
		else if(m_data.IconName.Contains("Ie_9999"))
		{
			m_textItemCount.Color = new Color(0.683f, 0.964f, 0.611f, 1.0f);
			m_textItemCount.Text = string.Format("{0:n0}", m_data.Count);
		}
		else
		{
			m_textItemCount.Text = "x" + m_data.Count;
		}
		
		if(m_textItemCount.GetDisplayLineCount() > 1)
		{
			Localization.ResizeToSinglelineText(m_textItemCount, m_textItemCount.text);
		}			

		UpdateBuyBtn();
	}

    public void UpdateBuyBtn()
    {
        if (m_objPriceIcons == null)
        {
            return;
        }

        for (int i = 0; i < m_objPriceIcons.Length; i++)
        {
            m_objPriceIcons[i].SetActive(false);
        }

        // Both the control flag and the component are switched, so a bought item's button stays
        // off.
        if(m_data.isBuy)
        {
            m_btnBuy.controlIsEnabled = false;
            m_btnBuy.enabled = false;
        }
        else
        {
            m_btnBuy.controlIsEnabled = true;
            m_btnBuy.enabled = true;
        }

        // A cash price above 0 shows the cash price; otherwise the gold price is shown.
        if (m_data.Cash > 0)
        {
            if (m_data.isBuy)
            {
                m_textItemPrice.Color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                m_objPriceIcons[2].SetActive(true);
            }
            else
            {
                m_textItemPrice.Color = new Color(0.683f, 0.964f, 0.611f, 1.0f);
                m_objPriceIcons[0].SetActive(true);
            }

            m_textItemPrice.Text = string.Format("{0:n0}", m_data.Cash);
        }
        else
        {
            if (m_data.isBuy)
            {
                m_textItemPrice.Color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                m_objPriceIcons[3].SetActive(true);
            }
            else
            {
                m_textItemPrice.Color = new Color(1.0f, 0.964f, 0.683f, 1.0f);
                m_objPriceIcons[1].SetActive(true);
            }

            m_textItemPrice.Text = string.Format("{0:n0}", m_data.Gold);
        }
        return;
    }
    /// <summary>
    /// Returns false when no data is set.
    /// </summary>
    public bool IsCheckItemID(string strItemID)
    {
        if (m_data == null)
            return false;

        if (!m_data.ItemID.Equals(strItemID))
            return false;

        return true;
    }

	public void SetData(RandomShopInfo data, DelegatePurchase delfunc)
	{
		m_data = data;
		m_delPurchase = delfunc;
		Reflash();
	}

    /// <summary>
    /// Does nothing until both data and a callback are set.
    /// </summary>
    public void OnBuy()
    {
        if (m_data != null && m_delPurchase != null)
        {
            m_delPurchase(m_data.ItemID);
        }
    }

	public void OnExplain()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		PopupItemDetailCamera camera = PopupItemDetailCamera.Instantiate();
		
		if(camera != null)
		{
			// The detail popup is opened only if Instantiate returned a camera.
			camera.Show(m_data.ItemID, m_data.Count);
		}
	}
}
