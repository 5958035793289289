using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stand-in for the in-app billing device plugin: it passes the store calls to the billing service
/// (InAppStore, which answers unpaid) and sends the answers back through the callbacks one frame
/// later, as the device plugin does. No store app can be targeted and no licence is granted, and a
/// declined purchase ends in BUY_FAILED.
/// </summary>
public class DRATADEXInAppPlugin : MonoBehaviour
{
	// Store targets; the first slot of a success state holds the target.
	public const int TARGET_TSTORE = 2;
	public const int TARGET_OLLEHMARKET = 3;
	public const int TARGET_OZSTORE = 4;
	public const int TARGET_THIRDPARTY = 5;
	public const int TARGET_QIIP = 6;
	public const int TARGET_HAMI = 7;
	public const int TARGET_LEBI = 8;
	public const int TARGET_PLASMA = 9;
	public const int TARGET_AMAZON = 10;
	public const int TARGET_KDDI = 11;
	public const int TARGET_MM = 12;
	public const int TARGET_GOOGLEPLAY_NEW = 15;

	// Slots of the success state array (slot 1 is the market name).
	public const int TSTORE_TID = 4;
	public const int OLLEHMARKET_TRANSACTIONID = 6;
	public const int OLLEHMARKET_DATELOCAL = 7;
	public const int OZSTORE_DATELOCAL = 8;
	public const int THIRDPARTY_ORDERKEY = 9;
	public const int QIIP_DATELOCAL = 10;
	public const int HAMI_DATELOCAL = 11;
	public const int LEBI_BILLINGNUM = 12;
	public const int PLASMA_PAYMENTID = 13;
	public const int PLASMA_PURCHASEID = 14;
	public const int PLASMA_ITEMID = 15;
	public const int PLASMA_VERIFYURL = 16;
	public const int PLASMA_PARAM1 = 17;
	public const int PLASMA_PARAM2 = 18;
	public const int PLASMA_PARAM3 = 19;
	public const int AMAZON_PRODUCTID = 21;
	public const int AMAZON_USERID = 22;
	public const int AMAZON_PURCHASETOKEN = 23;
	public const int AMAZON_REQUESTID = 24;
	public const int KDDI_TRANSACTION = 25;
	public const int KDDI_SIGNATURE = 26;
	public const int MM_ORDERID = 27;
	public const int MM_PURCHASEDATE = 28;
	public const int GOOGLEPLAY_RECEIPT = 35;
	public const int GOOGLEPLAY_SIGNATURE = 36;
	const int STATE_SLOTS = 41;

	const int TARGETING_SDK_ERROR = 0;

	bool m_bLogged = false;
	IInAppCallback m_callback = null;
	int m_iTarget = 0;
	InAppStore.Order m_lastOrder = null;		// delivered to the game, not finished yet
	List<Action> m_answers = new List<Action>();

	void Update()
	{
		// Answers queued while this frame's answers run wait for the next frame.
		List<Action> answers = m_answers;
		m_answers = new List<Action>();
		foreach (Action a in answers)
			a();
	}

	public void createPlugin()
	{
		m_answers.Clear();
		m_lastOrder = null;
	}

	public void setLogged(bool logged)
	{
		m_bLogged = logged;
	}

	public void setCallback(IInAppCallback callback)
	{
		m_callback = callback;
	}

	/// <summary>No store app is installed here to target.</summary>
	public void iapSelectTarget(ISelectTargetCallback callback)
	{
		m_answers.Add(() => callback.TARGETING_FAILED(TARGETING_SDK_ERROR));
	}

	/// <summary>No licence service is reachable, so the licence is never authorized.</summary>
	public void iapAuthorizeLicense(ILicenseCallback callback)
	{
		m_answers.Add(() => callback.AUTHORIZE_LICENSE_FAILED(SystemInfo.deviceModel));
	}

	public void iapUseTestServer()
	{
		if (m_bLogged || D.L) Debug.Log("DRATADEXInAppPlugin.iapUseTestServer: the billing service is local either way");
	}

	/// <summary>Sets the store target and asks for the products; the store sells none.</summary>
	public int iapInitialize(int target, string[] productIds, string groupId, bool log)
	{
		m_iTarget = target;
		m_answers.Add(() => m_callback.GET_ITEM_LIST(null, 0, null, null, new ItemList[0]));
		return 0;
	}

	public void iapStoreStart()
	{
		if (m_bLogged || D.L) Debug.Log("DRATADEXInAppPlugin.iapStoreStart: target=" + m_iTarget);
	}

	public void iapStoreEnd()
	{
		if (m_bLogged || D.L) Debug.Log("DRATADEXInAppPlugin.iapStoreEnd: target=" + m_iTarget);
	}

	public void iapBuyItem(string productId, int quantity, string hubUID, string orderKey)
	{
		InAppStore.Order order = InAppStore.Buy(productId, quantity, hubUID, orderKey);
		if (order == null)
		{
			ErrorStateValue error = new ErrorStateValue();
			error.errorCode = "-1";
			error.errorValue = "-1";
			error.errorMsg = "purchase declined: no store on this machine";
			m_answers.Add(() => m_callback.BUY_FAILED(productId, quantity, hubUID, orderKey, error));
			return;
		}
		m_answers.Add(() => {
			m_lastOrder = order;
			m_callback.BUY_SUCCESS(productId, quantity, hubUID, orderKey, StateOf(order));
		});
	}

	/// <summary>Finishes the last purchase handed to the game, so it is not restored again.</summary>
	public void iapBuyFinish()
	{
		if (m_lastOrder != null)
			InAppStore.Finish(m_lastOrder);
		m_lastOrder = null;
	}

	public int iapRequestBalance(string hubUID)
	{
		return InAppStore.Balance(hubUID);
	}

	/// <summary>Hands the user's paid but unfinished purchases back to the game.</summary>
	public void iapRestoreItem(string hubUID)
	{
		foreach (InAppStore.Order order in InAppStore.Unfinished(hubUID))
		{
			InAppStore.Order o = order;
			m_answers.Add(() => {
				m_lastOrder = o;
				m_callback.RESTORE_SUCCESS(o.productId, o.quantity, hubUID, o.orderKey, StateOf(o));
			});
		}
	}

	public void onActivityPaused()
	{
		if (m_bLogged || D.L) Debug.Log("DRATADEXInAppPlugin.onActivityPaused");
	}

	public void onActivityResumed()
	{
		if (m_bLogged || D.L) Debug.Log("DRATADEXInAppPlugin.onActivityResumed");
	}

	string[] StateOf(InAppStore.Order order)
	{
		string[] state = new string[STATE_SLOTS];
		state[0] = m_iTarget.ToString();
		state[1] = "local";
		if (m_iTarget == TARGET_LEBI)
			state[LEBI_BILLINGNUM] = order.orderId;
		else
		{
			state[GOOGLEPLAY_RECEIPT] = order.receipt;
			state[GOOGLEPLAY_SIGNATURE] = order.signature;
		}
		return state;
	}
}
