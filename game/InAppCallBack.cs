/*
 * Receives callbacks from the in-app purchase plugin and turns them into game state and delegate
 * calls. Store targeting comes first: TARGETING_SUCCESS or TARGETING_FAILED initializes the plugin
 * and sets the static store-ready flag. GET_ITEM_LIST then fills the static product list and swaps
 * each formatted price for the one the server returns. Buy and restore results log the
 * store-specific fields of a string array whose first entry names the store, and buy results then
 * call the success, failure or cancel delegate registered on this instance. The static flags are
 * shared by all instances, and nothing here sets any of them back to false.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InAppCallBack : IInAppCallback, ILicenseCallback, ISelectTargetCallback
{
	const string str_FirstInApp = "FirstInApp2";
	public delegate void DelegateBuySuccess( string product_id, string[] args );
	public delegate void DelegateBuySuccessIOS( string product_id, int quantity, string transaction_id );
	public delegate void DelegateRestoreSuccess( string product_id, string[] args );
	public delegate void DelegateBuyFailed();
	public delegate void DelegateBuyCancel();
	/// <summary>
	/// Static state is shared by every instance; only TARGETING_SUCCESS sets this flag, and only
	/// for the LEBI target.
	/// </summary>
	static bool b_lebiUse = false;
	static bool b_storeInit = false;
	static bool b_itemLoadComplete = false;
	/// <summary>
	/// Becomes true on the first buy success, buy failure or targeting result, and stays true after
	/// that.
	/// </summary>
	static bool b_RecvBuyPacket = false;
	DelegateBuySuccess m_delBuySuccess = null;
	DelegateBuySuccessIOS m_delBuySuccessIOS = null;
	DelegateRestoreSuccess m_delRestoreSuccess = null;
	DelegateBuyFailed m_delBuyFailed = null;
	DelegateBuyCancel m_delBuyCancel = null;
	public static bool IsStoreInit{ get{ return b_storeInit;} }
	public static bool IsItemLoadedComplete{ get { return b_itemLoadComplete;} }
	/// <summary>
	/// This is true as soon as s_items is non-null, which StartReady makes happen with an empty
	/// array; IsItemLoadedComplete instead waits for GET_ITEM_LIST to finish.
	/// </summary>
	public static bool IsItemLoaded{ get { return s_items != null; } }
	public static bool IsLebi{ get { return b_lebiUse; } }
	public static bool IsRecvBuyPacket{ get { return b_RecvBuyPacket; } }
	static ItemList[] s_items = null;

	public static void CheckRecvBuyPacket()
	{
		if( b_RecvBuyPacket == false ){
			b_RecvBuyPacket = true;
		}
	}

	public static void StartReady()
	{
		if( D.L ) Debug.Log( "InAppCallBack: StartReady" );

		// With an empty array in place, IsItemLoaded reads true and FindInAppItem finds nothing
		// until GET_ITEM_LIST replaces the list.
		s_items = new ItemList[0];
	}

	/// <summary>
	/// Does a linear search on productID and returns the first match; it returns null when the list
	/// is unset or has no entry with that id.
	/// </summary>
	public static ItemList FindInAppItem( string product_id )
	{
		if( s_items != null ) {
			foreach( ItemList item in s_items ) {
				if( D.L ) Debug.Log( "items id: " + item.productID );
				if ( item.productID == product_id ) return item;
			}
		}
		if( D.L ) Debug.LogError( "InAppCallBack.FindInAppItem: not found id=" + product_id );
		return null;
	}

	public void SetBuySuccessDelegate( DelegateBuySuccess delBuySuccess )
	{
		m_delBuySuccess = delBuySuccess;
	}

	public void SetBuySuccessDelegateIOS( DelegateBuySuccessIOS delBuySuccessIOS )
	{
		m_delBuySuccessIOS = delBuySuccessIOS;
	}
	public void SetBuyRestoreDelegate( DelegateRestoreSuccess delRestoreSuccess )
	{
		m_delRestoreSuccess = delRestoreSuccess;
	}

	public void SetBuyFailedDelegate( DelegateBuyFailed delBuyFailed )
	{
		m_delBuyFailed = delBuyFailed;
	}

	public void SetBuyCancelDelegate( DelegateBuyCancel delBuyCancel )
	{
		m_delBuyCancel = delBuyCancel;
	}

	public void GET_ITEM_LIST( string pid, int quantity, string hubuid, string orderKey, object stateValue ) 
	{
		// stateValue must be an ItemList[]; any other type makes the cast throw.
		ItemList[] items = (ItemList[])stateValue;
		if( D.L ) Debug.Log( "GET_ITEM_LIST count="+items.Length );
		foreach( ItemList item in items ) {
			if( D.L ) Debug.Log( "GET_ITEM_LIST " + item.productID + ", " + item.formattedString + ", " + item.localizedTitle );
		}
		for( int i=0; i<items.Length; ++i ) {
			ItemList item = items[i];
			// TSTORE의 경우 FormattedString이 아라비안 숫자 형식으로 오기 때문에 변환 작업이 필요하다.
			item.formattedString = UnityUtil.ConvertArabNumber( item.formattedString );
		}

		// When the list is empty, it is stored and marked complete at once, with no server
		// request.
		bool bErrorSkip = false;
		if( items.Length <= 0 ) {
			// 미설정된 아이템 리스트가 올 수 있으므로 그냥 불러온다.
			bErrorSkip = true;
		}
		if( bErrorSkip ) {
			if( D.L ) Debug.LogError( "GET_ITEM_LIST fail, no data, skip" );
			s_items = items;
			b_itemLoadComplete = true;
		}
		else {
			if( D.L ) Debug.LogError( "GET_ITEM_LIST req" );
			FishingReqGetInAppPrice req = new FishingReqGetInAppPrice();
			Dictionary<string, int> tmpdic = new Dictionary<string, int>();
			// Each distinct price string is sent only once; for example, items priced "1,000",
			// "1,000" and "2,000" produce two entries in the request.
			foreach( ItemList item in items ) {
				if( tmpdic.ContainsKey( item.formattedString ) ) continue;
				tmpdic[item.formattedString] = 1;
				FishingString temp = new FishingString();
				temp.m_str = item.formattedString;
				req.m_listPrice.Add( temp ); 
			}
			// s_items and the completion flag are set only inside this response callback, so
			// IsItemLoadedComplete stays false until the server answers.
			PhpManager.Instance.SendRequest( req, delegate( FishingResGetInAppPrice res ){
				if( D.L ) Debug.LogError( "GET_ITEM_LIST res, count="+res.m_listPrice.Count );
				// The list is stored and marked complete even when the response fails; in that
				// case the prices keep their converted store strings.
				s_items = items;
				b_itemLoadComplete = true;
				if( res.IsReturnFail ) {
					PopupCamera.ShowProtocolErrorMsg( res );
				}
				else {
					if( D.L ) Debug.LogError( "GET_ITEM_LIST res, 1" );
					// Builds a map from each price string that was sent to its replacement; when a
					// key appears twice, the later value wins.
					Dictionary<string, string> tmpdic2 = new Dictionary<string, string>();
					foreach( FishingKeyValue kv in res.m_listPrice ) {
						tmpdic2[kv.m_strID] = kv.m_strValue;
					}
					if( D.L ) Debug.LogError( "GET_ITEM_LIST res, 2" );
					// Each item's current price string is looked up in the map; items with no
					// matching key keep the string they already have.
					for( int i=0; i<s_items.Length; ++i ) {
						ItemList item = s_items[i];
						if( tmpdic2.ContainsKey(item.formattedString) == false ) {
							if( D.L ) Debug.LogError( "GET_ITEM_LIST res, not found price="+item.formattedString );
							continue;
						}
						if( D.L ) Debug.Log( "GET_ITEM_LIST res, change, " + item.formattedString + " -> " + tmpdic2[item.formattedString] );
						item.formattedString = tmpdic2[ item.formattedString ];
					}
				}
			} );
		}
	}

	public void BUY_SUCCESS( string pid, int quantity, string hubuid, string orderKey, object stateValue ) 
	{
		if( D.L ) Debug.Log( "InAppCallBack.BUY_SUCCESS: pid=" + pid + ", quantity=" + quantity + ", hubuid=" + hubuid + ", orderKey=" + orderKey );
		// stateValue must be a string array whose first element is the numeric store target;
		// int.Parse below throws if it is missing or not a number.
		string[] args = (string[])stateValue;						// from LEBI
		if( D.L ) Debug.Log( "SuccessStateValue: count="+args.Length );
		for( int i=0; i<args.Length; i++ ) {
			if( args[i] == null ) continue;
			if( D.L ) Debug.Log( string.Format( "{0} : {1}", i, args[i] ) );
		}

		// The switch only logs fields that sit at store-specific indices; an unknown target logs
		// nothing and still reaches the success delegate.
		switch( int.Parse( args[0] ) ) {
		case DRATADEXInAppPlugin.TARGET_TSTORE :
			if( D.L ) Debug.Log( "stateValue TSTORE_TID : " + args[ DRATADEXInAppPlugin.TSTORE_TID ] );
			break;
		case DRATADEXInAppPlugin.TARGET_OLLEHMARKET :
			if( D.L ) Debug.Log( "stateValue OLLEHMARKET_TRANSACTIONID : " + args[ DRATADEXInAppPlugin.OLLEHMARKET_TRANSACTIONID ] );
			if( D.L ) Debug.Log( "stateValue OLLEHMARKET_DATELOCAL : " + args[ DRATADEXInAppPlugin.OLLEHMARKET_DATELOCAL ] );
			break;
		case DRATADEXInAppPlugin.TARGET_OZSTORE :
			if( D.L ) Debug.Log( "stateValue OZSTORE_DATELOCAL : " + args[ DRATADEXInAppPlugin.OZSTORE_DATELOCAL ] );
			break;
		case DRATADEXInAppPlugin.TARGET_THIRDPARTY :
			if( D.L ) Debug.Log( "stateValue THIRDPARTY_ORDERKEY : " + args[ DRATADEXInAppPlugin.THIRDPARTY_ORDERKEY ] );
			break;
		case DRATADEXInAppPlugin.TARGET_QIIP :
			if( D.L ) Debug.Log( "stateValue QIIP_DATELOCAL : " + args[ DRATADEXInAppPlugin.QIIP_DATELOCAL ] );
			break;
		case DRATADEXInAppPlugin.TARGET_HAMI :
			if( D.L ) Debug.Log( "stateValue HAMI_DATELOCAL : " + args[ DRATADEXInAppPlugin.HAMI_DATELOCAL ] );
			break;
		case DRATADEXInAppPlugin.TARGET_LEBI :
			if( D.L ) Debug.Log( "stateValue LEBI_BILLINGNUM : " + args[ DRATADEXInAppPlugin.LEBI_BILLINGNUM ] );
			break;
		case DRATADEXInAppPlugin.TARGET_PLASMA :
			if( D.L ) Debug.Log( "stateValue PLASMA_PAYMENTID : " + args[DRATADEXInAppPlugin.PLASMA_PAYMENTID] );
			if( D.L ) Debug.Log( "stateValue PLASMA_PURCHASEID : " + args[DRATADEXInAppPlugin.PLASMA_PURCHASEID] );
			if( D.L ) Debug.Log( "stateValue PLASMA_ITEMID : " + args[DRATADEXInAppPlugin.PLASMA_ITEMID] );
			if( D.L ) Debug.Log( "stateValue PLASMA_VERIFYURL : " + args[DRATADEXInAppPlugin.PLASMA_VERIFYURL] );
			if( D.L ) Debug.Log( "stateValue PLASMA_PARAM1 : " + args[DRATADEXInAppPlugin.PLASMA_PARAM1] );
			if( D.L ) Debug.Log( "stateValue PLASMA_PARAM2 : " + args[DRATADEXInAppPlugin.PLASMA_PARAM2] );
			if( D.L ) Debug.Log( "stateValue PLASMA_PARAM3 : " + args[DRATADEXInAppPlugin.PLASMA_PARAM3] );
			break;
		case DRATADEXInAppPlugin.TARGET_AMAZON :
			if( D.L ) Debug.Log( "stateValue AMAZON_PRODUCTID : " + args[ DRATADEXInAppPlugin.AMAZON_PRODUCTID ] );
			if( D.L ) Debug.Log( "stateValue AMAZON_USERID : " + args[ DRATADEXInAppPlugin.AMAZON_USERID ] );
			if( D.L ) Debug.Log( "stateValue AMAZON_PURCHASETOKEN : " + args[ DRATADEXInAppPlugin.AMAZON_PURCHASETOKEN ] );
			if( D.L ) Debug.Log( "stateValue AMAZON_REQUESTID : " + args[ DRATADEXInAppPlugin.AMAZON_REQUESTID ] );
			break;
		case DRATADEXInAppPlugin.TARGET_KDDI :
			if( D.L ) Debug.Log( "stateValue KDDI_TRANSACTION : " + args[ DRATADEXInAppPlugin.KDDI_TRANSACTION ] );
			if( D.L ) Debug.Log( "stateValue KDDI_SIGNATURE : " + args[ DRATADEXInAppPlugin.KDDI_SIGNATURE ] );
			break;
		case DRATADEXInAppPlugin.TARGET_MM :
			if( D.L ) Debug.Log( "stateValue MM_ORDERID : " + args[ DRATADEXInAppPlugin.MM_ORDERID ] );
			if( D.L ) Debug.Log( "stateValue MM_PURCHASEDATE : " + args[ DRATADEXInAppPlugin.MM_PURCHASEDATE ] );
			break;
		}
		
		// The delegate gets the whole argument array, and the received-result flag is set whether
		// or not a delegate is registered.
		if( m_delBuySuccess != null ) m_delBuySuccess( pid, args );
		CheckRecvBuyPacket();
	}

	public void BUY_FAILED( string pid, int quantity, string hubuid, string orderKey, object stateValue ) 
	{
		if( D.L ) Debug.Log( "InAppCallBack.BUY_FAILED: pid=" + pid + ", quantity=" + quantity + ", hubuid=" + hubuid + ", orderKey=" + orderKey );
		// stateValue must be an ErrorStateValue for this cast to succeed.
		ErrorStateValue args = (ErrorStateValue)stateValue;		// from LEBI
		if( D.L ) Debug.Log( "InAppCallBack.BUY_FAILED: Code=" + args.errorCode + ", Value=" + args.errorValue + ", Msg=" + args.errorMsg );
		// This particular error value does not count as a failure: it re-runs TARGETING_SUCCESS
		// with target 8, the failed delegate is not called, and the received-result flag is set
		// only through that call.
		if( args.errorValue == "-1994" ){
			TARGETING_SUCCESS(8);
		} else {
			CheckRecvBuyPacket();
			if( m_delBuyFailed != null ) m_delBuyFailed();
		}
	}

	public void BUY_CANCELED( string pid, int quantity, string hubuid, string orderKey, object stateValue )  
	{
		if( D.L ) Debug.Log( "InAppCallBack.BUY_CANCELED: pid=" + pid + ", quantity=" + quantity + ", hubuid=" + hubuid + ", orderKey=" + orderKey + ", stateValue=" + stateValue );
		// Unlike the success and failure paths, a cancellation does not set the received-result
		// flag.
		if( m_delBuyCancel != null ) m_delBuyCancel();
	}

	public void RESTORE_SUCCESS( string pid, int quantity, string hubuid, string orderKey, object stateValue ) 
	{
		if( D.L ) Debug.Log( "InAppCallBack.RESTORE_SUCCESS: pid=" + pid + ", quantity=" + quantity + ", hubuid=" + hubuid + ", orderKey=" + orderKey + ", stateValue=" + stateValue );
		// Like BUY_SUCCESS, this needs a string array whose first element parses as the store
		// target.
		string[] args = (string[])stateValue;						// from LEBI
		if( D.L ) Debug.Log( "InAppCallBack.RESTORE_SUCCESS: count="+args.Length );
		for( int i=0; i<args.Length; i++ ) {
			if( args[i] == null ) continue;
			if( D.L ) Debug.Log( "InAppCallBack.BUY_SUCCESS: " + i + ", " + args[i] );
		}

		switch( int.Parse( args[0] ) ) {
		case DRATADEXInAppPlugin.TARGET_TSTORE :
			if( D.L ) Debug.Log( "stateValue TSTORE_TID : " + args[ DRATADEXInAppPlugin.TSTORE_TID ] );
			break;
		case DRATADEXInAppPlugin.TARGET_OLLEHMARKET :
			if( D.L ) Debug.Log( "stateValue OLLEHMARKET_TRANSACTIONID : " + args[ DRATADEXInAppPlugin.OLLEHMARKET_TRANSACTIONID ] );
			if( D.L ) Debug.Log( "stateValue OLLEHMARKET_DATELOCAL : " + args[ DRATADEXInAppPlugin.OLLEHMARKET_DATELOCAL ] );
			break;
		case DRATADEXInAppPlugin.TARGET_OZSTORE :
			if( D.L ) Debug.Log( "stateValue OZSTORE_DATELOCAL : " + args[ DRATADEXInAppPlugin.OZSTORE_DATELOCAL ] );
			break;
		case DRATADEXInAppPlugin.TARGET_THIRDPARTY :
			if( D.L ) Debug.Log( "stateValue THIRDPARTY_ORDERKEY : " + args[ DRATADEXInAppPlugin.THIRDPARTY_ORDERKEY ] );
			break;
		case DRATADEXInAppPlugin.TARGET_QIIP :
			if( D.L ) Debug.Log( "stateValue QIIP_DATELOCAL : " + args[ DRATADEXInAppPlugin.QIIP_DATELOCAL ] );
			break;
		case DRATADEXInAppPlugin.TARGET_HAMI :
			if( D.L ) Debug.Log( "stateValue HAMI_DATELOCAL : " + args[ DRATADEXInAppPlugin.HAMI_DATELOCAL ] );
			break;
		case DRATADEXInAppPlugin.TARGET_LEBI :
			if( D.L ) Debug.Log( "stateValue LEBI_BILLINGNUM : " + args[ DRATADEXInAppPlugin.LEBI_BILLINGNUM ] );
			break;
		case DRATADEXInAppPlugin.TARGET_PLASMA :
			if( D.L ) Debug.Log( "stateValue PLASMA_PAYMENTID : " + args[DRATADEXInAppPlugin.PLASMA_PAYMENTID] );
			if( D.L ) Debug.Log( "stateValue PLASMA_PURCHASEID : " + args[DRATADEXInAppPlugin.PLASMA_PURCHASEID] );
			if( D.L ) Debug.Log( "stateValue PLASMA_ITEMID : " + args[DRATADEXInAppPlugin.PLASMA_ITEMID] );
			if( D.L ) Debug.Log( "stateValue PLASMA_VERIFYURL : " + args[DRATADEXInAppPlugin.PLASMA_VERIFYURL] );
			if( D.L ) Debug.Log( "stateValue PLASMA_PARAM1 : " + args[DRATADEXInAppPlugin.PLASMA_PARAM1] );
			if( D.L ) Debug.Log( "stateValue PLASMA_PARAM2 : " + args[DRATADEXInAppPlugin.PLASMA_PARAM2] );
			if( D.L ) Debug.Log( "stateValue PLASMA_PARAM3 : " + args[DRATADEXInAppPlugin.PLASMA_PARAM3] );
			break;
		case DRATADEXInAppPlugin.TARGET_AMAZON :
			if( D.L ) Debug.Log( "stateValue AMAZON_PRODUCTID : " + args[ DRATADEXInAppPlugin.AMAZON_PRODUCTID ] );
			if( D.L ) Debug.Log( "stateValue AMAZON_USERID : " + args[ DRATADEXInAppPlugin.AMAZON_USERID ] );
			if( D.L ) Debug.Log( "stateValue AMAZON_PURCHASETOKEN : " + args[ DRATADEXInAppPlugin.AMAZON_PURCHASETOKEN ] );
			if( D.L ) Debug.Log( "stateValue AMAZON_REQUESTID : " + args[ DRATADEXInAppPlugin.AMAZON_REQUESTID ] );
			break;
		case DRATADEXInAppPlugin.TARGET_KDDI :
			if( D.L ) Debug.Log( "stateValue KDDI_TRANSACTION : " + args[ DRATADEXInAppPlugin.KDDI_TRANSACTION ] );
			if( D.L ) Debug.Log( "stateValue KDDI_SIGNATURE : " + args[ DRATADEXInAppPlugin.KDDI_SIGNATURE ] );
			break;
		case DRATADEXInAppPlugin.TARGET_MM :
			if( D.L ) Debug.Log( "stateValue MM_ORDERID : " + args[ DRATADEXInAppPlugin.MM_ORDERID ] );
			if( D.L ) Debug.Log( "stateValue MM_PURCHASEDATE : " + args[ DRATADEXInAppPlugin.MM_PURCHASEDATE ] );
			break;
		}

		// Only Google builds that are not using LEBI, and only when both the receipt and the
		// signature are non-empty, send a FishingReqPurchaseEnd3 to the server. The request
		// carries the product id and market "GO", and its item id, price and title are empty. On
		// success the plugin's iapBuyFinish is called; on failure an error popup is shown with the
		// "#BuyWaitFail" key.
		if( PluginCommonSetting.IsGoogle ) {
			if( IsLebi ) {
				if( D.L ) Debug.LogError( "PluginInApp_RestoreSuccess: IsLebi = true" );
			}
			else {
				if( D.L ) Debug.LogError( "PluginInApp_RestoreSuccess: args[DRATADEXInAppPlugin.GOOGLEPLAY_RECEIPT] = " + args[DRATADEXInAppPlugin.GOOGLEPLAY_RECEIPT] );
				if( D.L ) Debug.LogError( "PluginInApp_RestoreSuccess: args[DRATADEXInAppPlugin.GOOGLEPLAY_SIGNATURE] = " + args[DRATADEXInAppPlugin.GOOGLEPLAY_SIGNATURE] );
				if( args[DRATADEXInAppPlugin.GOOGLEPLAY_RECEIPT] == null || args[DRATADEXInAppPlugin.GOOGLEPLAY_RECEIPT].Length == 0 ||
				    args[DRATADEXInAppPlugin.GOOGLEPLAY_SIGNATURE] == null || args[DRATADEXInAppPlugin.GOOGLEPLAY_SIGNATURE].Length == 0 ) {
					if( D.L ) Debug.LogError( "PluginInApp_RestoreSuccess: none data" );
				}
				else {
					FishingReqPurchaseEnd3 req = new FishingReqPurchaseEnd3();
					req.m_strItemID = string.Empty;
					req.m_strPrice = string.Empty;
					req.m_strProductID = pid;
					req.m_strTitle = string.Empty;
					req.m_strGoogleReceipt = args[DRATADEXInAppPlugin.GOOGLEPLAY_RECEIPT];
					req.m_strGoogleSignature = args[DRATADEXInAppPlugin.GOOGLEPLAY_SIGNATURE];
					req.m_strMarketID = "GO";
					PhpManager.Instance.SendRequest( req, delegate( FishingResPurchaseEnd3 res ){
						if( res.IsReturnFail ) {
							PopupCamera.ShowProtocolErrorMsg( res, "#BuyWaitFail" );
						}
						else {
							if ( PluginManager.Instance.InAppPlugIn != null ) {
								PluginManager.Instance.InAppPlugIn.iapBuyFinish();
							}
						}
					} );
				}
			}
		}
	}

	public void AUTHORIZE_LICENSE_SUCCESS( object stateValue ) 
	{
		if( D.L ) Debug.Log( "InAppCallBack.AUTHORIZE_LICENSE_SUCCESS " + stateValue );
	}

	public void AUTHORIZE_LICENSE_FAILED( object stateValue ) 
	{
		if( D.L ) Debug.Log( "InAppCallBack.AUTHORIZE_LICENSE_FAILED " + stateValue );
	}

	/// <summary>
	/// Returns true until a first-enter record exists under str_FirstInApp; nothing in this class
	/// writes that record.
	/// </summary>
	public static bool isFirstInApp()
	{
		if ( UserInfo.GetFirstEnter( str_FirstInApp ) != null ) {
			return false;
		}
		return true;
	}

	public void TARGETING_SUCCESS( int target ) 
	{
		if( D.L ) Debug.LogError( ">>>> TARGETING_SUCCESS " );

		if( target == DRATADEXInAppPlugin.TARGET_LEBI ){
			if( D.L ) Debug.Log( "InAppCallBack.TARGETING_SUCCESS LEBI " + target );
		}else if( target == DRATADEXInAppPlugin.TARGET_GOOGLEPLAY_NEW ){
			if( D.L ) Debug.Log( "InAppCallBack.TARGETING_SUCCESS GOOGLE PLAY " + target );
		} else {
			if( D.L ) Debug.Log( "InAppCallBack.TARGETING_SUCCESS ??? " + target );
		}
		
		// Choosing LEBI sets the shared flag, turns off UserInfo.IsGoogleOneDallorEvent, and
		// records and saves the "LebiBilling" first-enter entry only the first time.
		if( target == DRATADEXInAppPlugin.TARGET_LEBI ){
			b_lebiUse = true;
			UserInfo.IsGoogleOneDallorEvent = false;			
			if ( UserInfo.GetFirstEnter( "LebiBilling" ) == null ) {
				UserInfo.Instance.AppendFirstEnter( "LebiBilling" );
				UserInfo.Instance._Save();
			}
		}
		
		if( PluginManager.Instance != null ) {
			int ret = 0;
			// The LEBI store is initialized with a null product list, while any other target gets
			// PluginInfo.InAppList.
			if( IsLebi ) {
				ret = PluginManager.Instance.InAppPlugIn.iapInitialize( target, null, PluginInfo.InAppGroupID, false );
				if( D.L ) Debug.Log( "InAppCallBack iapInitialize LEBI ret=" + ret );
			}
			else {
				ret = PluginManager.Instance.InAppPlugIn.iapInitialize( target, PluginInfo.InAppList, PluginInfo.InAppGroupID, false );
				if( D.L ) Debug.Log( "InAppCallBack iapInitialize NOT LEBI ret=" + ret );
			}
			// Here the store-ready flag is set only when PluginManager.Instance exists, whereas
			// TARGETING_FAILED sets it in every case.
			b_storeInit = true;
		}

		CheckRecvBuyPacket();
	}

	public void TARGETING_FAILED( int error ) 
	{
		if( D.L ) Debug.Log( "InAppCallBack.TARGETING_FAILED " + error );
		if( PluginManager.Instance != null ) {
			// After a targeting failure, the plugin is initialized with the configured
			// PluginInfo.InAppStoreID instead of a reported target.
			int ret = PluginManager.Instance.InAppPlugIn.iapInitialize( PluginInfo.InAppStoreID, PluginInfo.InAppList, PluginInfo.InAppGroupID, false );
			if( D.L ) Debug.Log( "InApp iapInitialize: " + ret );
		}
		b_storeInit = true;

		CheckRecvBuyPacket();
	}

	public void PURCHASE_UPDATED( string pid, int quantity, string hubuid, string additionalInfo, object stateValue ) 
	{
		if( D.L ) Debug.Log( "InAppCallBack.PURCHASE_UPDATED: pid=" + pid + ", quantity=" + quantity + ", hubuid=" + hubuid +", additionalInfo=" + additionalInfo + ", stateValue=" + stateValue );

		// Asks the plugin to restore items for the current user's HubUID; the log line then casts
		// stateValue to string, which throws for any non-string value.
		PluginManager.Instance.InAppPlugIn.iapRestoreItem( UserInfo.HubUID.ToString() );
		if( D.L ) Debug.Log( "InApp iapRestoreItem:  stateValue = "+ (string)stateValue );
	}
}
