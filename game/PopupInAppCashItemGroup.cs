/*
 * Lays out a row of two PopupInAppCashItem2 slots. SetCashShopInfo decides which slot, if any,
 * becomes the free offer, and LoadSlot either fills each slot or hides it.
 */
using UnityEngine;

public class PopupInAppCashItemGroup : MonoBehaviour {

	public PopupInAppCashItem2 m_Item01 = null;
	public PopupInAppCashItem2 m_Item02 = null;

	int m_iIndex = 0;

	InappShopInfo m_data01 = null;
	InappShopInfo m_data02 = null;

	// Use this for initialization
	void Start () {
		UnityUtil.SetButtonScript(this);
	}

	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Guests never get a free slot. A slot with no data that is not free is deactivated, so a slot
	/// without data stays visible only as the free offer.
	/// </summary>
	public void LoadSlot(PopupInAppCashItem2 item, InappShopInfo data, PopupInAppCashItem.DelegatePurchase delfunc, bool bfree)
	{
		if (Hub2Manager.Instance.IsGuest)
			bfree = false;
		if (data == null && bfree==false) {
			item.gameObject.SetActive(false);
			return;
		}		
		item.SetCashShopInfo (data, delfunc, bfree);
	}

	public void SetCashShopInfo(InappShopInfo data01, InappShopInfo data02, PopupInAppCashItem.DelegatePurchase delfunc, bool bfree = false){

		m_data01 = data01;
		m_data02 = data02;

		// With bfree, the free offer goes to the first slot whose data is null, checking slot 1
		// first; when both have data, no free slot appears.
		if (bfree) {
			if(m_data01 == null) {
				LoadSlot(m_Item01, m_data01, delfunc, true);
				LoadSlot(m_Item02, m_data02, delfunc, false);
			} else if(m_data02 == null) {
				LoadSlot(m_Item01, m_data01, delfunc, false);
				LoadSlot(m_Item02, m_data02, delfunc, true);
			} else {
				LoadSlot(m_Item01, m_data01, delfunc, false);
				LoadSlot(m_Item02, m_data02, delfunc, false);
			}
		} else {
			LoadSlot(m_Item01, m_data01, delfunc, false);
			LoadSlot(m_Item02, m_data02, delfunc, false);
		}
	}
}
