/*
 * Fills one in-app shop cell from an InappCashBonusInfo. SetCashBonusInfo stores the data and the
 * purchase callback, then calls Reflash. Reflash looks up the matching InappShopInfo by item ID to
 * choose the event banner, shows up to three bundled items (the first as the cash amount, the next
 * two as text lines) with their icons, and builds the price text for the current language. Icons
 * load asynchronously through ItemLoader into the matching m_objItems slot, and OnDestroy cancels
 * any loads still pending for this component. OnPurchase sends the stored item ID back through the
 * callback.
 */
using UnityEngine;

public class PopupInAppCashItem : MonoBehaviour {

	public UIButton m_btnInputArea = null;
	public GameObject m_objEvent = null;
	public SpriteText m_textCash = null;
	public SpriteText m_textCashShadow = null;
	public SpriteText m_textBuyEvent = null;
	public SpriteText m_textBuyPrice = null;
	/// <summary>
	/// Icon anchors by item position: index 0 holds the cash icon, and 1 and 2 hold the extra
	/// items, matching the three positions Reflash fills.
	/// </summary>
	public GameObject[] m_objItems = new GameObject[3];
	/// <summary>
	/// Only two text lines exist: item positions 1 and 2 write to elements 0 and 1.
	/// </summary>
	public SpriteText[] m_textItem = new SpriteText[2];
	
	/// <summary>
	/// Holds the icon instance loaded for each slot; it is written from the load callback, not at
	/// request time.
	/// </summary>
	private GameObject[] m_objItemIcons = new GameObject[3];

	public delegate void DelegatePurchase(int iProduceID);
	/// <summary>
	/// Set by SetCashBonusInfo; OnPurchase does nothing while it is null.
	/// </summary>
	public DelegatePurchase m_delegaPurchase = null;

	InappCashBonusInfo m_data = null;

	// Use this for initialization
	void Start () {
		UnityUtil.SetButtonScript(this);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Appends the count to the localized name: IDs containing Ie_9998 get " + count" and all
	/// others get " xcount", so a count of 5 gives "Name + 5" or "Name x5".
	/// </summary>
	public string GetItemDesc(string strItemID, int iCount ){

		string str = Localization.Get(strItemID);

		if (strItemID.Contains ("Ie_9998")) {
			str += " + ";
			str += iCount;
		}else{
			str += " x";
			str += iCount;
		}

		return str;
	}

	/// <summary>
	/// The callback may run after this method returns, and a null result leaves the slot empty.
	/// index must be 0 to 2, because m_objItems is indexed before the position is chosen; 0 keeps
	/// its scale, while 1 and 2 are shrunk to a quarter and stacked.
	/// </summary>
	public void LoadIcon(int index, string strItemID ){

		ItemLoader.LoadIcon(this,strItemID, delegate(IconLoadResult result){

			GameObject icon = result.go;

			if(icon == null){
				return;
			}

			// The parent is set before localPosition so the offsets below are relative to the
			// slot.
			icon.transform.parent = m_objItems[index].transform;

			if(index==0){

				icon.transform.localPosition = new Vector3(-22f,-4.5f,-0.1f);

			}else if(index==1){

				icon.transform.localPosition = new Vector3(-17.5f,1.6f,-0.3f);
				icon.transform.localScale = new Vector3(0.25f,0.25f,1.0f);

			}else if(index == 2){

				icon.transform.localPosition = new Vector3(-17.5f,-0.6f,-0.3f);
				icon.transform.localScale = new Vector3(0.25f,0.25f,1.0f);
			}


			m_objItemIcons[index] = icon;

		},true);

	}

	/// <summary>
	/// Does nothing until SetCashBonusInfo has supplied data, or when no InappShopInfo matches the
	/// item ID.
	/// </summary>
	public void Reflash(){

		if (m_data == null)
			return;

		InappShopInfo info = InappShopInfo.GetInappShopInfo (m_data.ItemID.ToString ());

		if (info == null)
			return;

		// A non-empty event name takes priority; otherwise Order 0 shows the default
		// special-chance banner and any other Order hides the banner.
		if (info.EventName.Length > 0) {

			m_objEvent.SetActive(true);
			m_textBuyEvent.LocalizedText = info.EventName;

		}else{

			if(info.Order !=0 ){

				m_objEvent.SetActive(false);

			}else{

				m_objEvent.SetActive(true);
				m_textBuyEvent.LocalizedText = "#CashShop_SpecialChance";
			}
		}

		// Items past the third are ignored; fewer than three leaves the remaining texts and icons
		// as they were.
		for (int index = 0; index < m_data.ItemList.Count; index ++ ){
			
			if(index >= 3)
				break;

			InappCashBonusItemInfo item = m_data.ItemList[index];

			LoadIcon(index,item.ItemID);

			if(index == 0){
				m_textCash.Text = item.Count.ToString ();
				m_textCashShadow.Text = item.Count.ToString ();
			}else if(index == 1){

				string str = GetItemDesc(item.ItemID,item.Count);

				m_textItem[0].Text = str;
			}else if(index == 2){

				string str = GetItemDesc(item.ItemID,item.Count);

				m_textItem[1].Text = str;
			}
		}

		string price = " ";
		
		// The KO and JP language options use their own price strings; every other language falls
		// back to PriceEN.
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
		
		// The table price is passed to PluginManager.GetInAppPrice together with the ID, and its
		// result is what gets shown.
		price = PluginManager.GetInAppPrice(m_data.ItemID.ToString(),price); 

		// When IsLebi is set, a non-empty formattedString from the plugin's item entry replaces
		// the price, the label is centred, and the localized #S7_Lebi text is appended after a
		// space.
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
	/// Both fields are stored before Reflash, because Reflash and OnPurchase read them.
	/// </summary>
	public void SetCashBonusInfo(InappCashBonusInfo data,DelegatePurchase delfunc){
		m_data = data;
		m_delegaPurchase = delfunc;
		Reflash ();
	}

	public void OnPurchase()
	{
		if (m_data == null)
			return;

		if (m_delegaPurchase == null)
			return;

		m_delegaPurchase (m_data.ItemID);

	}
	
	/// <summary>
	/// Cancels icon loads still pending for this component.
	/// </summary>
	void OnDestroy(){
		ItemLoader.CancelLoadIcon(this);
	}

}
