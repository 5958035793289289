/*
 * Drives a test screen for an in-app purchase plugin: Start adds the plugin as a component,
 * creates it and registers one callback object, and OnGUI draws six stacked buttons that call into
 * it. Results come back through the nested InAppCB, which only writes them to the log, except that
 * a successful purchase also calls iapBuyFinish on the plugin. The plugin is kept in a static
 * field so the nested callback class can reach it. Start must run before any button press or pause
 * event, since both use _in.
 */
using UnityEngine;

public class InAppSampleScript : MonoBehaviour
{
	/// <summary>
	/// One object implements all three callback interfaces, so the same instance is passed to
	/// setCallback and to the target and license calls.
	/// </summary>
	private class InAppCB : IInAppCallback, ILicenseCallback, ISelectTargetCallback
	{
		//IInAppCallback
		public void GET_ITEM_LIST (string resultCode, int resultValue, string msg, string hubUID, object stateValue)
		{
			Debug.Log( "GET_ITEM_LIST" );
			// stateValue must be an ItemList array here; any other type makes the cast throw, and
			// a null value makes the Length check throw.
			ItemList[] itemList = (ItemList[])stateValue;
			for(int i=0;i<itemList.Length;i++)
			{
				Debug.Log ("==========itemList["+ i +"]==========");
				Debug.Log ("pid      : " + itemList[i].productID);
				Debug.Log ("price    : " + itemList[i].formattedString);
				Debug.Log ("itemname : " + itemList[i].localizedTitle);
				Debug.Log ("itemdiv  : " + itemList[i].itemDiv);
				Debug.Log ("currencyCode : " + itemList[i].currencyCode);
				Debug.Log ("amountMicros  : " + itemList[i].amountMicros);
			}
		}
		
		public void BUY_SUCCESS (string PID, int quantity, string hubUID, string orderKey, object stateValue)
		{
			Debug.Log( "BUY_SUCCESS" );
			Debug.Log( "PID : " + PID );
			Debug.Log( "quantity : " + quantity );
			Debug.Log( "hubuid : " + hubUID );
			Debug.Log( "orderKey : " + orderKey );
			// stateValue is a string array: index 0 holds an integer code and index 1 the market
			// name, and the code picks which further indices are logged. The array must be long
			// enough for that case; code 10, for example, reads index 40 and so needs at least 41
			// entries. A non-numeric index 0 makes int.Parse throw, and an unlisted code logs
			// nothing more.
			string[] stateValueCast = (string[])stateValue;
			Debug.Log( "stateValue MARKET_NAME : " + stateValueCast[1] );
			switch (int.Parse(stateValueCast[0])) {
			case 2:
				Debug.Log( "stateValue TSTORE_TRANSACTION : " + stateValueCast[4] );
				break;
			case 3:
				Debug.Log( "stateValue OLLEHMARKET_TRANSACTIONID : " + stateValueCast[6] );
				Debug.Log( "stateValue OLLEHMARKET_DATELOCAL : " + stateValueCast[7] );
				break;
			case 4:
				Debug.Log( "stateValue OZSTORE_DATELOCAL : " + stateValueCast[8] );
				Debug.Log( "stateValue OZSTORE_UKEY : " + stateValueCast[37] );
				Debug.Log( "stateValue OZSTORE_TXID : " + stateValueCast[38] );
				break;
			case 5:
				Debug.Log( "stateValue THIRDPARTY_ADDITIONALINFO : " + stateValueCast[9] );
				break;
			case 6:
				Debug.Log( "stateValue QIIP_DATELOCAL : " + stateValueCast[10] );
				break;
			case 7:
				Debug.Log( "stateValue HAMI_DATELOCAL : " + stateValueCast[11] );
				break;
			case 8:
				Debug.Log( "stateValue LEBI_BILLINGNUM : " + stateValueCast[12] );
				break;
			case 9:
				Debug.Log( "stateValue PLASMA_PAYMENTID : " + stateValueCast[13] );
				Debug.Log( "stateValue PLASMA_PURCHASEID : " + stateValueCast[14] );
				Debug.Log( "stateValue PLASMA_ITEMID : " + stateValueCast[15] );
				Debug.Log( "stateValue PLASMA_VERIFYURL : " + stateValueCast[16] );
				Debug.Log( "stateValue PLASMA_PARAM1 : " + stateValueCast[17] );
				Debug.Log( "stateValue PLASMA_PARAM2 : " + stateValueCast[18] );
				Debug.Log( "stateValue PLASMA_PARAM3 : " + stateValueCast[19] );
				break;
			case 10:
				Debug.Log( "stateValue AMAZON_PRODUCTID : " + stateValueCast[21] );
				Debug.Log( "stateValue AMAZON_USERID : " + stateValueCast[22] );
				Debug.Log( "stateValue AMAZON_RECEIPTID : " + stateValueCast[23] );
				Debug.Log( "stateValue AMAZON_REQUESTID : " + stateValueCast[24] );
				Debug.Log( "stateValue AMAZON_MARKETPLACE : " + stateValueCast[40] );
				break;
			case 11:
				Debug.Log( "stateValue KDDI_TRANSACTION : " + stateValueCast[25] );
				Debug.Log( "stateValue KDDI_SIGNATURE : " + stateValueCast[26] );
				break;
			case 12:
				Debug.Log( "stateValue MM_ORDERID : " + stateValueCast[27] );
				Debug.Log( "stateValue MM_PURCHASEDATE : " + stateValueCast[28] );
				break;
			default:
				break;
			}
			
			// Of all the callbacks, only a successful purchase reports back to the plugin; the
			// failure, cancel, restore and update paths never call iapBuyFinish.
			InAppSampleScript._in.iapBuyFinish();
		}
		
		public void BUY_FAILED (string PID, int quantity, string hubUID, string orderKey, object stateValue)
		{
			Debug.Log( "BUY_FAILED" );
			Debug.Log( "PID : " + PID );
			Debug.Log( "quantity : " + quantity );
			Debug.Log( "hubuid : " + hubUID );
			Debug.Log( "orderKey : " + orderKey );
			// Failure details arrive as an ErrorStateValue rather than the string array used on
			// success, so the two paths cannot share parsing.
			ErrorStateValue stateValueCast = (ErrorStateValue)stateValue;
			Debug.Log( "stateValue errorCode : " + stateValueCast.errorCode );
			Debug.Log( "stateValue errorValue : " + stateValueCast.errorValue );
			Debug.Log( "stateValue errorMsg : " + stateValueCast.errorMsg );
		}
		
		public void BUY_CANCELED( string PID, int quantity, string hubUID, string orderKey, object stateValue )
		{
			Debug.Log( "BUY_CANCELED" );
			Debug.Log( "PID : " + PID );
			Debug.Log( "quantity : " + quantity );
			Debug.Log( "hubuid : " + hubUID );
			Debug.Log( "orderKey : " + orderKey );
			// stateValue is only concatenated here, so any type, including null, is logged without
			// a cast.
			Debug.Log( "stateValue : " + stateValue );
		}
		
		public void RESTORE_SUCCESS (string PID, int quantity, string hubUID, string orderKey, object stateValue)
		{
			Debug.Log( "RESTORE_SUCCESS" );
			Debug.Log( "PID : " + PID );
			Debug.Log( "quantity : " + quantity );
			Debug.Log( "hubuid : " + hubUID );
			Debug.Log( "orderKey : " + orderKey );
			// Reads the same string-array layout as BUY_SUCCESS, with the same length and parsing
			// rules.
			string[] stateValueCast = (string[])stateValue;
			Debug.Log( "stateValue MARKET_NAME : " + stateValueCast[1] );
			switch (int.Parse(stateValueCast[0])) {
			case 2:
				Debug.Log( "stateValue TSTORE_TRANSACTION : " + stateValueCast[4] );
				break;
			case 3:
				Debug.Log( "stateValue OLLEHMARKET_TRANSACTIONID : " + stateValueCast[6] );
				Debug.Log( "stateValue OLLEHMARKET_DATELOCAL : " + stateValueCast[7] );
				break;
			case 4:
				Debug.Log( "stateValue OZSTORE_DATELOCAL : " + stateValueCast[8] );
				Debug.Log( "stateValue OZSTORE_UKEY : " + stateValueCast[37] );
				Debug.Log( "stateValue OZSTORE_TXID : " + stateValueCast[38] );
				break;
			case 5:
				Debug.Log( "stateValue THIRDPARTY_ADDITIONALINFO : " + stateValueCast[9] );
				break;
			case 6:
				Debug.Log( "stateValue QIIP_DATELOCAL : " + stateValueCast[10] );
				break;
			case 7:
				Debug.Log( "stateValue HAMI_DATELOCAL : " + stateValueCast[11] );
				break;
			case 8:
				Debug.Log( "stateValue LEBI_BILLINGNUM : " + stateValueCast[12] );
				break;
			case 9:
				Debug.Log( "stateValue PLASMA_PAYMENTID : " + stateValueCast[13] );
				Debug.Log( "stateValue PLASMA_PURCHASEID : " + stateValueCast[14] );
				Debug.Log( "stateValue PLASMA_ITEMID : " + stateValueCast[15] );
				Debug.Log( "stateValue PLASMA_VERIFYURL : " + stateValueCast[16] );
				Debug.Log( "stateValue PLASMA_PARAM1 : " + stateValueCast[17] );
				Debug.Log( "stateValue PLASMA_PARAM2 : " + stateValueCast[18] );
				Debug.Log( "stateValue PLASMA_PARAM3 : " + stateValueCast[19] );
				break;
			case 10:
				Debug.Log( "stateValue AMAZON_PRODUCTID : " + stateValueCast[21] );
				Debug.Log( "stateValue AMAZON_USERID : " + stateValueCast[22] );
				Debug.Log( "stateValue AMAZON_RECEIPTID : " + stateValueCast[23] );
				Debug.Log( "stateValue AMAZON_REQUESTID : " + stateValueCast[24] );
				Debug.Log( "stateValue AMAZON_MARKETPLACE : " + stateValueCast[40] );
				break;
			case 11:
				Debug.Log( "stateValue KDDI_TRANSACTION : " + stateValueCast[25] );
				Debug.Log( "stateValue KDDI_SIGNATURE : " + stateValueCast[26] );
				break;
			case 12:
				Debug.Log( "stateValue MM_ORDERID : " + stateValueCast[27] );
				Debug.Log( "stateValue MM_PURCHASEDATE : " + stateValueCast[28] );
				break;
			default:
				break;
			}
		}
		
		public void PURCHASE_UPDATED (string PID,	int quantity, string hubUID, string orderKey, object stateValue)
		{
			Debug.Log( "PURCHASE_UPDATED" );
			Debug.Log( "PID : " + PID );
			Debug.Log( "quantity : " + quantity );
			Debug.Log( "hubuid : " + hubUID );
			Debug.Log( "orderKey : " + orderKey );
			Debug.Log( "stateValue : " + stateValue );
		}
		
		//ILicenseCallback
		public void AUTHORIZE_LICENSE_SUCCESS (object stateValue)
		{
			Debug.Log( "AUTHORIZE_LICENSE_SUCCESS " + stateValue );
		}
		
		public void AUTHORIZE_LICENSE_FAILED (object stateValue)
		{
			Debug.Log( "AUTHORIZE_LICENSE_FAILED " + stateValue );
		}
		
		//ISelectTargetCallback
		public void TARGETING_SUCCESS (int account)
		{
			Debug.Log( "TARGETING_SUCCESS " + account );
		}

		public void TARGETING_FAILED (int reasonCode)
		{
			Debug.Log( "TARGETING_FAILED " + reasonCode );
		}
	}

	/// <summary>
	/// Number of equal parts the screen height is split into to place the first button; it matches
	/// the six buttons drawn in OnGUI.
	/// </summary>
	private const int BTN_COUNT_MAX = 6;
	/// <summary>
	/// Static so the nested InAppCB can call iapBuyFinish; one value is shared by every instance of
	/// this script, so a second instance's Start would replace it.
	/// </summary>
	private static DRATADEXInAppPlugin _in;
	private InAppCB _inappCB;
	
	#region adjust UI
	/// <summary>
	/// These initializers run after the static constructor, so they see the final sizes. With a
	/// 1280x720 screen both sizes become 1280, which gives _btnX = 640 - 75 = 565 and _btnY =
	/// 1280/6 - 50 = 213 - 50 = 163 in integer arithmetic.
	/// </summary>
	private int _btnX = SCREEN_WIDTH/2 - BTN_WIDTH/2;
	private int _btnY = SCREEN_HEIGHT/BTN_COUNT_MAX - BTN_HEIGHT;
	
	private static int SCREEN_WIDTH;
	private static int SCREEN_HEIGHT;
	private static int BTN_WIDTH;
	private static int BTN_HEIGHT;
	
	static InAppSampleScript()
	{
		// Both sizes take the larger screen dimension, so the layout does not change with
		// orientation; the screen is read once, when the class is first used.
		SCREEN_WIDTH = Screen.width > Screen.height ? Screen.width : Screen.height;
		SCREEN_HEIGHT = Screen.height > Screen.width ? Screen.height : Screen.width;
		BTN_WIDTH = 150;
		BTN_HEIGHT = 50;
	}
	#endregion
	
	void Start()
	{
		_inappCB = new InAppCB();
		
		// The plugin is a component on this same GameObject, so it is destroyed along with it.
		_in = gameObject.AddComponent<DRATADEXInAppPlugin>();
		_in.createPlugin();
		_in.setCallback(_inappCB);
	}

	void Update()
	{ 
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Forwards Unity's pause and resume events to the plugin; this depends on Start having
		// already set _in.
		if(pauseStatus)
		{
			_in.onActivityPaused();
		}
		else
		{
			_in.onActivityResumed();
		}
	}

	#region OnGUI
	int computePosY(int btnIdx)
	{
		// Rows sit BTN_HEIGHT apart with no gap; with _btnY at 163, index 0 is placed at 163 and
		// index 5 at 413.
		return _btnY + BTN_HEIGHT*btnIdx;
	}
	
	void OnGUI()
	{
		// btnCnt++ is a post-increment, so the six buttons take rows 0 to 5 in the order they are
		// drawn; moving a block moves its row.
		int btnCnt = 0;
		
		if ( GUI.Button( new Rect( _btnX , computePosY(btnCnt++) , BTN_WIDTH , BTN_HEIGHT ) , "SelectTarget" ) )
		{
			Debug.Log( "SelectTarget" );
			_in.iapSelectTarget(_inappCB);
		}

		if ( GUI.Button( new Rect( _btnX , computePosY(btnCnt++) , BTN_WIDTH , BTN_HEIGHT ) , "AuthorizeLicense" ) )
		{
			Debug.Log( "AuthorizeLicense" );
			_in.iapAuthorizeLicense(_inappCB);
		}

		if ( GUI.Button( new Rect( _btnX , computePosY(btnCnt++) , BTN_WIDTH , BTN_HEIGHT ) , "initialize" ) )
		{
			Debug.Log( "initialize" );
			string[] pidList = { "a", "b", "c"};
			// The test-server call comes before iapInitialize on each press.
			_in.iapUseTestServer();
			_in.iapInitialize(4, pidList, "YOUR_APP_ID", true);
		}
		
		if ( GUI.Button( new Rect( _btnX , computePosY(btnCnt++) , BTN_WIDTH , BTN_HEIGHT ) , "iapStoreStart" ) )
		{
			Debug.Log( "iapStoreStart" );
			_in.iapStoreStart();
		}

		if ( GUI.Button( new Rect( _btnX , computePosY(btnCnt++) , BTN_WIDTH , BTN_HEIGHT ) , "iapBuyItem" ) )
		{
			Debug.Log( "iapBuyItem" );
			_in.iapBuyItem("YOUR_PRODUCT_ID", 1, "123456", "abc1234");
		}

		if ( GUI.Button( new Rect( _btnX , computePosY(btnCnt++) , BTN_WIDTH , BTN_HEIGHT ) , "Exit" ) )
		{
			// Application.Quit has no effect when running in the Unity editor.
			Application.Quit();
		}
	}
	#endregion
}
