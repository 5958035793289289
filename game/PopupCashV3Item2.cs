/*
 * Fills one cash-shop slot, either as a free slot or from an InappShopInfo record, and passes a
 * tap on to a purchase delegate. SetCashShopInfo stores the record, the delegate and the free
 * flag, then calls Reflash, which runs either CreateSlotFree or CreateSlot. Both of those end in
 * LoadIcon. LoadIcon loads the icon asynchronously, parents it under m_objItems, scales it by icon
 * name and destroys the icon loaded before it. OnDestroy cancels any icon load still pending for
 * this component.
 */
using UnityEngine;

public class PopupCashV3Item2 : MonoBehaviour
{
	public UIButton m_btnInputArea;
	
	public GameObject m_objEvent;
	public SpriteText m_textItemName;
	public SpriteText m_textCash;
	public SpriteText m_textCashBonus;
	public SpriteText m_textBuyEvent;
	public SpriteText m_textBuyPrice;
	public GameObject m_objItems;
	
	private bool m_bFree = false;
	private GameObject m_objItemIcons = null;
	/// <summary>
	/// OnPurchase calls this with the item ID converted to an int, or with 10000 for a free slot.
	/// </summary>
	public PopupInAppCashItem.DelegatePurchase m_delPurchase = null;

	/// <summary>
	/// Null until SetCashShopInfo is called. While it is null, CreateSlot does nothing and LoadIcon
	/// uses the requested ID for its scaling checks.
	/// </summary>
	InappShopInfo m_data = null;

	private void Start()
	{
		UnityUtil.SetButtonScript(this);
	}
	
	// Update is called once per frame
	private void Update()
	{
	}

	public void LoadIcon(string strItemID, bool bitem = true)
	{
		// The callback runs when the load finishes. A null result leaves the current icon in
		// place.
		ItemLoader.LoadIcon(this, strItemID, (IconLoadResult result) =>
		{
			GameObject o = result.go;

			if (o == null)
				return;

			// The loaded icon is parented under m_objItems and replaces any previously loaded icon.
			if (m_objItemIcons != null)
				Destroy(m_objItemIcons);
			o.transform.parent = m_objItems.transform;
			o.transform.localPosition = new Vector3(-12f, -3f, -0.1f);

			// Scaling uses the record's icon name whenever a record is set, not the requested ID.
			// The checks are substring matches, so a name with an extra suffix still matches its
			// base pattern.
			string icon_name = strItemID;
			if (m_data != null)
				icon_name = m_data.GetIconName();

			if (icon_name.Contains("Ie_9999_06") || icon_name.Contains("Ie_9999_07"))
				o.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
			else if (icon_name.Contains("Ie_cash_free"))
			{
				o.transform.localPosition = new Vector3(-13.5f, -3f, -0.1f);
				o.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			}
			else
				o.transform.localScale = new Vector3(1f, 1f, 1f);

			m_objItemIcons = o;
		}, bitem);
	}	

	/// <summary>
	/// Rebuilds the slot from the current fields, so it can be called again after the record or the
	/// free flag changes.
	/// </summary>
	public void Reflash()
	{
		if (m_bFree)
			CreateSlotFree();
		else
			CreateSlot();
	}

	void CreateSlotFree()
	{
		// Korean uses wider line spacing than every other locale.
		if (!Localization.IsKO)
			m_textCash.lineSpacing = m_textBuyEvent.lineSpacing = 0.8f;
		else
			m_textCash.lineSpacing = m_textBuyEvent.lineSpacing = 1.1f;

		m_textItemName.gameObject.SetActive(false);
		m_textCashBonus.gameObject.SetActive(false);

		m_objEvent.SetActive(true);

		m_textBuyEvent.LocalizedText = "#Free";
		m_textCash.LocalizedText = "#CashShop_Free";
		m_textBuyPrice.LocalizedText = "#Free";

		LoadIcon("Ie_cash_free", false);
	}

	void CreateSlot()
	{
		if (m_data == null)
			return;

		// Banner choice: a non-empty EventName is shown as-is. With no event name, a nonzero Order
		// hides the banner, and Order 0 shows the generic special-chance text.
		if (m_data.EventName.Length > 0)
		{
			m_objEvent.SetActive(true);
			m_textBuyEvent.LocalizedText = m_data.EventName;
		}
		else if (m_data.Order != 0)
			m_objEvent.SetActive(false);
		else
		{
			m_objEvent.SetActive(true);
			m_textBuyEvent.LocalizedText = "#CashShop_SpecialChance";
		}

		// This is a substring test, so any ItemID containing "207" anywhere gets the fixed icon.
		if (m_data.ItemID.Contains("207"))
			LoadIcon("Ie_9999_07_1", false);
		else
			LoadIcon(m_data.GetIconName());

		m_textCash.Text = m_data.CashBase.ToString();
		m_textCashBonus.Text = m_data.CashBonus1.ToString();
		m_textItemName.LocalizedText = "#InApp_" + m_data.ItemID;

		float cashBase = 0f;
		float cashBonus = 0f;
		float cash2Bonus = 0f;
		string suffix = null;
		string strBonus = null;
		string strBonus2 = null;
		string strCash = null;

		suffix = Localization.Get("Ie_9999_01");
		cashBase = m_data.CashBase;
		cashBonus = m_data.CashBonus1;
		cash2Bonus = m_data.CashBonus2;

		// For example, a CashBase of 1000 becomes the currency-formatted 1000, a space, then the
		// localized suffix.
		strCash = Localization.GetRealCurrency((float)cashBase) + " " + suffix;
		m_textCash.LocalizedText = strCash;

		strBonus = Localization.GetRealCurrency(cashBonus);
		strBonus2 = Localization.GetRealCurrency(cash2Bonus);
		strBonus = "+" + strBonus + " " + suffix;
		strBonus2 = "+" + strBonus2 + " " + suffix;

		string ss = null;

		// With a second bonus, both bonuses are stacked, such as "+100 suffix\n+50 suffix", at
		// character size 4. Otherwise at most one line is shown, at size 5.
		if (cash2Bonus > 0) {
			ss = strBonus + "\n" + strBonus2;
			m_textCashBonus.characterSize = 4f;
		}
		else {	
			// A zero first bonus with no second bonus shows an empty bonus line.
			if (cashBonus == 0)
				ss = string.Empty;
			else
				ss = strBonus;
			m_textCashBonus.characterSize = 5f;
		}

		m_textCashBonus.LocalizedText = ss;

		string purchasePrice = " ";
		// Chooses the table price for the current language. GetInAppPrice then receives that price
		// together with the item ID.
		switch (OptionInfo.eLanguage) {
		case LANGUAGE_OPTION.EN_KO:
			purchasePrice = m_data.PriceKO;
			break;
		case LANGUAGE_OPTION.EN_JP:
			purchasePrice = m_data.PriceJP;
			break;
		default:
			purchasePrice = m_data.PriceEN;
			break;
		}

		purchasePrice = PluginManager.GetInAppPrice(m_data.ItemID.ToString(), purchasePrice);

		// In the IsLebi case, a non-empty formatted store string replaces the price. The price is
		// centered and followed by the localized Lebi unit.
		if (InAppCallBack.IsLebi) {
			ItemList list = PluginManager.FindInAppItem(m_data.ItemID.ToString());
			if (list != null && list.formattedString.Length > 0) {
				purchasePrice = list.formattedString;
			}
			
			m_textBuyPrice.alignment = SpriteText.Alignment_Type.Center;
			m_textBuyPrice.LocalizedText = purchasePrice + " " + Localization.Get("#S7_Lebi");
		}
		else {
			m_textBuyPrice.LocalizedText = purchasePrice;
		}
	}

	public void SetCashShopInfo(InappShopInfo data, PopupInAppCashItem.DelegatePurchase delfunc, bool bFree)
	{
		m_data = data;
		m_delPurchase = delfunc;
		m_bFree = bFree;

		Reflash();
	}

	public void OnPurchase()
	{
		// A free slot sends 10000 whatever the record holds. A paid slot parses ItemID with
		// Convert.ToInt32, which throws on a non-numeric ID.
		if (m_bFree)
			m_delPurchase(10000);
		else if (m_data != null && m_delPurchase != null)
			m_delPurchase(System.Convert.ToInt32(m_data.ItemID));
	}

	private void OnDestroy()
	{
		ItemLoader.CancelLoadIcon(this);
	}
}
