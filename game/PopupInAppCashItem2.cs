/*
 * Fills one cash-shop slot either as a paid package from an InappShopInfo or as a free offer.
 * SetCashShopInfo stores the data, the callback and the free flag, then Reflash picks
 * CreateSlotFree or CreateSlot. CreateSlot shows the event banner, loads the package icon, formats
 * the base cash and up to two bonus amounts with the localized cash unit, and builds the price
 * text per language. CreateSlotFree hides the name and bonus texts and shows fixed free labels.
 * OnPurchase reports 10000 for the free slot and otherwise the numeric item ID, using the delegate
 * type declared in PopupInAppCashItem.
 */
using UnityEngine;

public class PopupInAppCashItem2 : MonoBehaviour {

	public UIButton m_btnInputArea = null;
	public GameObject m_objEvent = null;
	public SpriteText m_textItemName = null;
	public SpriteText m_textCash = null;
	public SpriteText m_textCashBonus = null;
	public SpriteText m_textBuyEvent = null;
	public SpriteText m_textBuyPrice = null;
	public GameObject m_objItems = null;

	public PopupInAppCashItem.DelegatePurchase m_delPurchase= null;

	InappShopInfo m_data = null;
	private bool m_bFree = false;

	private GameObject m_objItemIcons = null;

	// Use this for initialization
	void Start () {
		UnityUtil.SetButtonScript(this);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// bitem is passed straight to ItemLoader.LoadIcon. In the callback, scale depends on a name:
	/// names containing Ie_9999_06 or Ie_9999_07 are drawn at 0.75, Ie_cash_free at 0.70 and
	/// shifted 1.5 to the left, and anything else at full size.
	/// </summary>
	public void LoadIcon(string strItemID,bool bitem = true){
		
		ItemLoader.LoadIcon(this,strItemID, delegate(IconLoadResult result){
			
			GameObject icon = result.go;
			
			if(icon == null){
				return;
			}
			
			icon.transform.parent = m_objItems.transform;
			
			icon.transform.localPosition = new Vector3(-12f,-3f,-0.1f);

			string strIcon = strItemID;
			// When m_data is set, its GetIconName result decides the scale, even if a different ID
			// was requested, as with the fixed icon used for 207 IDs.
			if(m_data != null)
				strIcon = m_data.GetIconName ();

			if(strIcon.Contains("Ie_9999_06") || strIcon.Contains("Ie_9999_07")){
				icon.transform.localScale = new Vector3(0.75f,0.75f,1.0f);
			}else if(strIcon.Contains("Ie_cash_free")) {
				icon.transform.localPosition = new Vector3(-13.5f,-3f,-0.1f);
				icon.transform.localScale = new Vector3(0.70f,0.70f,1.0f);
			} else {
				icon.transform.localScale = new Vector3(1f,1f,1.0f);
			}
			m_objItemIcons = icon;
			
		},bitem);
		
	}

	/// <summary>
	/// Branches on the m_bFree flag set by SetCashShopInfo.
	/// </summary>
	public void Reflash(){

		if (m_bFree)
			CreateSlotFree();
		else
			CreateSlot ();
	}

	private void CreateSlotFree()
	{
		// Line spacing is 0.8 when Localization.IsKO is false and 1.1 when it is true, and it is
		// applied to both texts.
		if (!Localization.IsKO)
			m_textCash.lineSpacing = m_textBuyEvent.lineSpacing = 0.8f;
		else
			m_textCash.lineSpacing = m_textBuyEvent.lineSpacing = 1.1f;

		m_textItemName.gameObject.SetActive (false);
		m_textCashBonus.gameObject.SetActive (false);

		m_objEvent.SetActive (true);
		m_textBuyEvent.LocalizedText = "#Free";
		m_textCash.LocalizedText = "#CashShop_Free";
		m_textBuyPrice.LocalizedText = "#Free";

		// The built-in free icon is requested with bitem false.
		LoadIcon ("Ie_cash_free", false);
	}

	private void CreateSlot(){

		if (m_data == null)
			return;

		// Uses the same banner rule as PopupInAppCashItem: the event name first, then Order 0 for
		// the special-chance banner, otherwise hidden.
		if (m_data.EventName.Length > 0) {

			m_objEvent.SetActive(true);
			m_textBuyEvent.LocalizedText = m_data.EventName;
			
		}else{

			if(m_data.Order != 0){
				m_objEvent.SetActive(false);
			}else{
				
				m_objEvent.SetActive(true);
				m_textBuyEvent.LocalizedText = "#CashShop_SpecialChance";
			}
		}

		// This is a substring test, so any ID containing 207 (for example 1207 or 2070 as well)
		// gets the fixed Ie_9999_07_1 icon with bitem false.
		if(m_data.ItemID.Contains("207"))
			LoadIcon("Ie_9999_07_1",false);
		else
			LoadIcon(m_data.GetIconName(),true);

		m_textCash.Text = m_data.CashBase.ToString ();
		m_textCashBonus.Text = m_data.CashBonus1.ToString ();

		// The name key is #InApp_ followed by the raw ItemID string.
		m_textItemName.LocalizedText = "#InApp_" + m_data.ItemID;

		float nCash = 0f, nCashBonus = 0f, nCashBonus2=0f;
		string strCashUnit = null, strCashBonus = null, strCashBonus2 = null, strCashBonusAll = null, strCash = null;

		strCashUnit = Localization.Get("Ie_9999_01");	//캐쉬 단위

		nCash = m_data.CashBase;
		nCashBonus = m_data.CashBonus1;
		nCashBonus2 = m_data.CashBonus2;

		//강제로 숫자 단위 변환
		strCash = (new System.Text.StringBuilder()).Append (Localization.GetRealCurrency(nCash)).Append (" ").Append (strCashUnit).ToString();
		// The cash text ends up as GetRealCurrency of the base amount, a space, and the localized
		// unit.
		m_textCash.LocalizedText = strCash;

		string strCashBonusIcon1, strCashBonusIcon2 ;
		strCashBonusIcon1 = Localization.GetRealCurrency(nCashBonus);
		strCashBonusIcon2 = Localization.GetRealCurrency(nCashBonus2);

		// Both bonus strings are built even when their amounts are 0; with a bonus of 500 the
		// first becomes "+", then GetRealCurrency(500), a space and the unit.
		strCashBonus = (new System.Text.StringBuilder()).Append ("+").Append (strCashBonusIcon1).Append (" ").Append (strCashUnit).ToString();
		strCashBonus2 = (new System.Text.StringBuilder()).Append ("+").Append (strCashBonusIcon2).Append (" ").Append (strCashUnit).ToString();

		// A second bonus above 0 shows both lines at character size 4. Otherwise the text has one
		// line at size 5, or is empty at size 5 when the first bonus is 0. For example, bonuses of
		// 100 and 0 give the single first line.
		if(nCashBonus2 > 0){
			strCashBonusAll = strCashBonus + "\n" + strCashBonus2;
			m_textCashBonus.characterSize = 4f;
		} else {
			if(nCashBonus == 0)
				strCashBonusAll = string.Empty;
			else
				strCashBonusAll = strCashBonus;
			m_textCashBonus.characterSize = 5f;
		}

		m_textCashBonus.LocalizedText = strCashBonusAll;
		
		string price = " ";
		
		// Same language rule as the other cell: KO and JP have their own prices, and the rest use
		// PriceEN.
		switch (OptionInfo.eLanguage)
		{
		case LANGUAGE_OPTION.EN_KO: 
			price = m_data.PriceKO;
			break;
		case LANGUAGE_OPTION.EN_JP: 
			price = m_data.PriceJP;
			break;
		default:
			price = m_data.PriceEN;
			break;
		}
		
		price = PluginManager.GetInAppPrice(m_data.ItemID.ToString(),price); 

		// When IsLebi is set, a non-empty plugin formattedString replaces the price, and the text
		// is centred with the localized #S7_Lebi suffix.
		if(InAppCallBack.IsLebi == true)
		{
			
			ItemList item = PluginManager.FindInAppItem(m_data.ItemID.ToString());  
			
			if(item != null)
			{
				
				if(item.formattedString.Length > 0)
					price = item.formattedString;
				
			}
			
			m_textBuyPrice.alignment = SpriteText.Alignment_Type.Center;
			m_textBuyPrice.LocalizedText = price + " " + Localization.Get("#S7_Lebi");
			
		} else {
			m_textBuyPrice.LocalizedText = price;
		}
	}

	/// <summary>
	/// All three fields are set before Reflash, which branches on m_bFree and reads m_data.
	/// </summary>
	public void SetCashShopInfo(InappShopInfo data, PopupInAppCashItem.DelegatePurchase delfunc, bool bFree){
		m_data = data;
		m_delPurchase = delfunc;
		m_bFree = bFree;
		Reflash ();
	}
	
	/// <summary>
	/// The free slot reports the fixed ID 10000. A paid slot needs both data and a callback, and
	/// its string ItemID is converted with Convert.ToInt32, which throws on non-numeric text.
	/// </summary>
	public void OnPurchase()
	{
		if (m_bFree) {
			m_delPurchase(10000);
		} else {
			if (m_data == null || m_delPurchase == null) {
				return;
			}
			m_delPurchase (System.Convert.ToInt32( m_data.ItemID) );
		}	
	}
	
	/// <summary>
	/// Cancels icon loads still pending for this component.
	/// </summary>
	void OnDestroy(){
		ItemLoader.CancelLoadIcon(this);
	}
}
