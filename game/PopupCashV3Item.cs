/*
 * Shows one in-app cash product as a scroll list row and passes a tap on to a purchase callback.
 * SetInappShopInfo stores the product and the callback and calls Reflash. Reflash fills in the
 * event tag, icon, cash amount, bonus lines, item name and localized price. OnPurchase passes the
 * product's ItemID, converted to an int, to the callback. Icons load asynchronously, and OnDestroy
 * cancels any pending load.
 */
using System;
using System.Text;
using UnityEngine;

[AddComponentMenu("Scripts/UI/PopupCashV3Item")]
public class PopupCashV3Item : MonoBehaviour
{
	public delegate void DelegatePurchase(int iProduceID);

	public UIButton m_btnInputArea;

	public GameObject m_objEvent;

	public SpriteText m_textCash;

	public SpriteText m_textBuyEvent;

	public SpriteText m_textBuyPrice;

	public SpriteText m_textCashBonus;

	public SpriteText m_textItemName;

	public GameObject m_objIconParent;

	public PopupCashV3Item.DelegatePurchase m_delegaPurchase;

	private InappShopInfo m_data;

	private void Start()
	{
		UnityUtil.SetButtonScript(this);
	}

	private void Update()
	{
	}

	/// <summary>
	/// Appends the count to the localized name: IDs containing Ie_9998 read as "name + 5", all
	/// others as "name x5".
	/// </summary>
	public string GetItemDesc(string strItemID, int iCount)
	{
		string strDesc = Localization.Get(strItemID, new object[0]);
		if (strItemID.Contains("Ie_9998"))
		{
			strDesc = strDesc + " + " + iCount;
		}
		else
		{
			strDesc = strDesc + " x" + iCount;
		}
		return strDesc;
	}

	/// <summary>
	/// The icon arrives in a callback. A null object is ignored; otherwise the icon is parented
	/// under m_objIconParent at a fixed offset.
	/// </summary>
	public void LoadIcon(string strItemID)
	{
		ItemLoader.LoadIcon(this, strItemID, delegate(IconLoadResult result)
		{
			GameObject go = result.go;
			if (go == null)
			{
				return;
			}
			go.transform.parent = this.m_objIconParent.transform;
			go.transform.localPosition = new Vector3(-4f, -4.5f, -0.1f);
		}, false);
	}

	/// <summary>
	/// Event tag: an EventName takes priority. Without one, items with Order 0 show the
	/// special-chance text and all others hide the tag. Any ItemID containing 207 uses a fixed
	/// icon.
	/// </summary>
	public void Reflash()
	{
		if (this.m_data == null)
		{
			return;
		}
		if (this.m_data.EventName.Length > 0)
		{
			this.m_objEvent.SetActive(true);
			this.m_textBuyEvent.LocalizedText = this.m_data.EventName;
		}
		else if (this.m_data.Order != 0)
		{
			this.m_objEvent.SetActive(false);
		}
		else
		{
			this.m_objEvent.SetActive(true);
			this.m_textBuyEvent.LocalizedText = "#CashShop_SpecialChance";
		}
		if (this.m_data.ItemID.Contains("207"))
		{
			this.LoadIcon("Ie_9999_07_1");
		}
		else
		{
			this.LoadIcon(this.m_data.GetIconName());
		}
		this.m_textCash.Text = this.m_data.CashBase.ToString();
		this.m_textCashBonus.Text = this.m_data.CashBonus1.ToString();
		this.m_textItemName.LocalizedText = "#InApp_" + this.m_data.ItemID;
		float fCashBase = 0f;
		float fCashBonus1 = 0f;
		float fCashBonus2 = 0f;
		string strCashUnit = null;
		string strBonus1 = null;
		string strBonus2 = null;
		string strCash = null;
		strCashUnit = Localization.Get("Ie_9999_01", new object[0]);
		fCashBase = this.m_data.CashBase;
		fCashBonus1 = this.m_data.CashBonus1;
		fCashBonus2 = this.m_data.CashBonus2;
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(Localization.GetRealCurrency(fCashBase));
		stringBuilder.Append(" ");
		stringBuilder.Append(strCashUnit);
		strCash = stringBuilder.ToString();
		this.m_textCash.LocalizedText = strCash;
		strBonus1 = Localization.GetRealCurrency(fCashBonus1);
		strBonus2 = Localization.GetRealCurrency(fCashBonus2);
		string strBonus;
		StringBuilder stringBuilder2 = new StringBuilder();
		stringBuilder2.Append("+");
		stringBuilder2.Append(strBonus1);
		stringBuilder2.Append(" ");
		stringBuilder2.Append(strCashUnit);
		StringBuilder stringBuilder3 = new StringBuilder();
		stringBuilder3.Append("+");
		stringBuilder3.Append(strBonus2);
		stringBuilder3.Append(" ");
		stringBuilder3.Append(strCashUnit);
		strBonus1 = stringBuilder2.ToString();
		strBonus2 = stringBuilder3.ToString();
		// Shows two bonus lines at character size 4 when a second bonus exists. Otherwise it shows
		// one line, or none when the first bonus is 0, at size 5.
		if (fCashBonus2 > 0f)
		{
			strBonus = strBonus1 + "\n" + strBonus2;
			this.m_textCashBonus.characterSize = 4f;
		}
		else
		{
			if (fCashBonus1 == 0f)
			{
				strBonus = string.Empty;
			}
			else
			{
				strBonus = strBonus1;
			}
			this.m_textCashBonus.characterSize = 5f;
		}
		this.m_textCashBonus.LocalizedText = strBonus;
		string strPrice = " ";
		switch (OptionInfo.eLanguage)
		{
		case LANGUAGE_OPTION.EN_KO:
			strPrice = this.m_data.PriceKO;
			break;
		case LANGUAGE_OPTION.EN_JP:
			strPrice = this.m_data.PriceJP;
			break;
		default:
			strPrice = this.m_data.PriceEN;
			break;
		}
		// The store price comes from PluginManager, starting from the language's table price. In
		// Lebi mode a non-empty formatted store price is preferred, and the centred text gets the
		// Lebi unit appended.
		strPrice = PluginManager.GetInAppPrice(this.m_data.ItemID.ToString(), strPrice);
		if (InAppCallBack.IsLebi)
		{
			ItemList itemList = PluginManager.FindInAppItem(this.m_data.ItemID.ToString());
			if (itemList != null && itemList.formattedString.Length > 0)
			{
				strPrice = itemList.formattedString;
			}
			this.m_textBuyPrice.alignment = SpriteText.Alignment_Type.Center;
			this.m_textBuyPrice.LocalizedText = strPrice + " " + Localization.Get("#S7_Lebi", new object[0]);
		}
		else
		{
			this.m_textBuyPrice.LocalizedText = strPrice;
		}
	}

	public void SetInappShopInfo(InappShopInfo data, PopupCashV3Item.DelegatePurchase delfunc)
	{
		this.m_data = data;
		this.m_delegaPurchase = delfunc;
		this.Reflash();
	}

	/// <summary>
	/// Does nothing until SetInappShopInfo has supplied both the product and the callback.
	/// </summary>
	public void OnPurchase()
	{
		if (this.m_data == null || this.m_delegaPurchase == null)
		{
			return;
		}
		this.m_delegaPurchase(Convert.ToInt32(this.m_data.ItemID));
	}

	private void OnDestroy()
	{
		ItemLoader.CancelLoadIcon(this);
	}
}
