/*
 * Places two cash-shop records into the two slots of a row and decides which slot, if any, becomes
 * the free slot. Guests never get a free slot. A slot with no record that is not free is hidden
 * instead of filled.
 */
using UnityEngine;

public class PopupCashV3ItemGroup : MonoBehaviour
{
	public PopupCashV3Item2 m_Item01;
	public PopupCashV3Item2 m_Item02;

	private int m_iIndex = 0;
	InappShopInfo m_data01;
	InappShopInfo m_data02;


	private void Start()
	{
		UnityUtil.SetButtonScript(this);
	}
	
	// Update is called once per frame
	private void Update()
	{
	}

	public void LoadSlot(PopupCashV3Item2 item, InappShopInfo data, PopupInAppCashItem.DelegatePurchase delfunc, bool bfree)
	{
		// The guest check overrides any free flag the caller passes.
		if (Hub2Manager.Instance.IsGuest)
			bfree = false;

		if (data == null && !bfree)
		{
			// The slot is hidden without calling SetCashShopInfo, so it keeps whatever it showed
			// before.
			item.gameObject.SetActive(false);
			return;
		}

		item.SetCashShopInfo(data, delfunc, bfree);
	}

	public void SetCashShopInfo(InappShopInfo data01, InappShopInfo data02, PopupInAppCashItem.DelegatePurchase delfunc, bool bfree = false)
	{
		m_data01 = data01;
		m_data02 = data02;

		// The free slot takes the first position with no record. If both records exist, no slot is
		// free. If both are null, the first slot becomes free and the second is hidden.
		if (bfree){

			if(m_data01 == null){
				LoadSlot(m_Item01, m_data01, delfunc, true);
				LoadSlot(m_Item02, m_data02, delfunc, false);
			}
			else if(m_data02 == null){
				LoadSlot(m_Item01, m_data01, delfunc, false);
				LoadSlot(m_Item02, m_data02, delfunc, true);
			}
			else {
				LoadSlot(m_Item01, m_data01, delfunc, false);
				LoadSlot(m_Item02, m_data02, delfunc, false);
			}
		}
		else {
			LoadSlot(m_Item01, m_data01, delfunc, false);
			LoadSlot(m_Item02, m_data02, delfunc, false);
		}
	}
}
