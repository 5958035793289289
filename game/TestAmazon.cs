/*
 * Sets up an in-app purchase plugin, lets the user initialize it from a button, and logs every
 * callback the plugin reports. Start adds the plugin component, registers a single InAppCB
 * instance through setCallback, and turns on logging and the test payment server.
 * OnApplicationPause forwards pause and resume to the plugin. OnGUI shows device info and an init
 * button that passes the product ID list and hub code, then replaces the button with a label.
 * InAppCB only writes what it receives to the log when D.L is true, and it reads store-specific
 * fields by fixed array index.
 */
using UnityEngine;
using System;

public class TestAmazon : MonoBehaviour
{
	/// <summary>
	/// Passed as the hub code to iapInitialize, and each item ID below is this string plus a
	/// suffix.
	/// </summary>
	public const string HUBCODE = "com.galrarex.acefishing.normal.freefull.amazon.global.android.common";

	public const string ITEMIDCASH01 = "com.galrarex.acefishing.normal.freefull.amazon.global.android.common.cash01";
	public const string ITEMIDCASH02 = "com.galrarex.acefishing.normal.freefull.amazon.global.android.common.cash02";
	public const string ITEMIDCASH03 = "com.galrarex.acefishing.normal.freefull.amazon.global.android.common.cash03";
	public const string ITEMIDCASH04 = "com.galrarex.acefishing.normal.freefull.amazon.global.android.common.cash04";
	public const string ITEMIDCASH05 = "com.galrarex.acefishing.normal.freefull.amazon.global.android.common.cash05";
	public const string ITEMIDCASH06 = "com.galrarex.acefishing.normal.freefull.amazon.global.android.common.cash06";

	public const string ITEMIDGOLD01 = "com.galrarex.acefishing.normal.freefull.amazon.global.android.common.gold01";
	public const string ITEMIDGOLD02 = "com.galrarex.acefishing.normal.freefull.amazon.global.android.common.gold02";
	public const string ITEMIDGOLD03 = "com.galrarex.acefishing.normal.freefull.amazon.global.android.common.gold03";
	public const string ITEMIDGOLD04 = "com.galrarex.acefishing.normal.freefull.amazon.global.android.common.gold04";
	public const string ITEMIDGOLD05 = "com.galrarex.acefishing.normal.freefull.amazon.global.android.common.gold05";
	public const string ITEMIDGOLD06 = "com.galrarex.acefishing.normal.freefull.amazon.global.android.common.gold06";

	public const string ITEMIDPACK01 = "com.galrarex.acefishing.normal.freefull.amazon.global.android.common.pack01";
	public const string ITEMIDPACK02 = "com.galrarex.acefishing.normal.freefull.amazon.global.android.common.pack02";
	public const string ITEMIDPACK03 = "com.galrarex.acefishing.normal.freefull.amazon.global.android.common.pack03";
	public const string ITEMIDPACK04 = "com.galrarex.acefishing.normal.freefull.amazon.global.android.common.pack04";
	public const string ITEMIDPACK05 = "com.galrarex.acefishing.normal.freefull.amazon.global.android.common.pack05";
	public const string ITEMIDPACK06 = "com.galrarex.acefishing.normal.freefull.amazon.global.android.common.pack06";
	public const string ITEMIDPACK07 = "com.galrarex.acefishing.normal.freefull.amazon.global.android.common.pack07";
	public const string ITEMIDPACK08 = "com.galrarex.acefishing.normal.freefull.amazon.global.android.common.pack08";

	/// <summary>
	/// This is the product list handed to iapInitialize: the same twenty IDs as the constants
	/// above, in cash, gold and pack order. They are written out as literals, so a changed constant
	/// is not reflected here.
	/// </summary>
	public static string[] PIDArray = {
		"com.galrarex.acefishing.normal.freefull.amazon.global.android.common.cash01",
		"com.galrarex.acefishing.normal.freefull.amazon.global.android.common.cash02",
		"com.galrarex.acefishing.normal.freefull.amazon.global.android.common.cash03",
		"com.galrarex.acefishing.normal.freefull.amazon.global.android.common.cash04",
		"com.galrarex.acefishing.normal.freefull.amazon.global.android.common.cash05",
		"com.galrarex.acefishing.normal.freefull.amazon.global.android.common.cash06",
		"com.galrarex.acefishing.normal.freefull.amazon.global.android.common.gold01",
		"com.galrarex.acefishing.normal.freefull.amazon.global.android.common.gold02",
		"com.galrarex.acefishing.normal.freefull.amazon.global.android.common.gold03",
		"com.galrarex.acefishing.normal.freefull.amazon.global.android.common.gold04",
		"com.galrarex.acefishing.normal.freefull.amazon.global.android.common.gold05",
		"com.galrarex.acefishing.normal.freefull.amazon.global.android.common.gold06",
		"com.galrarex.acefishing.normal.freefull.amazon.global.android.common.pack01",
		"com.galrarex.acefishing.normal.freefull.amazon.global.android.common.pack02",
		"com.galrarex.acefishing.normal.freefull.amazon.global.android.common.pack03",
		"com.galrarex.acefishing.normal.freefull.amazon.global.android.common.pack04",
		"com.galrarex.acefishing.normal.freefull.amazon.global.android.common.pack05",
		"com.galrarex.acefishing.normal.freefull.amazon.global.android.common.pack06",
		"com.galrarex.acefishing.normal.freefull.amazon.global.android.common.pack07",
		"com.galrarex.acefishing.normal.freefull.amazon.global.android.common.pack08",
	};

	/// <summary>
	/// The single callback instance, passed to setCallback in Start.
	/// </summary>
	private InAppCB issuper;
	/// <summary>
	/// Added to this GameObject in Start, and both OnApplicationPause and OnGUI use it, so they
	/// rely on Start having run.
	/// </summary>
	private DRATADEXInAppPlugin intance;
	/// <summary>
	/// Set once the init button is pressed, whatever iapInitialize returned, and nothing here
	/// resets it.
	/// </summary>
	private bool isInit;

	/// <summary>
	/// Lays out 200 by 100 cells in which row sets the x offset and col the y offset, so R(1, 0)
	/// sits at x 200, y 0.
	/// </summary>
	private Rect R(int row, int col)
	{
		float width = 200;
		float height = 100;
		return new Rect(row * width, col * height, width, height);
	}

	/// <summary>
	/// Steps run on the freshly added component in this order: create, set the callback, enable
	/// logging, select the test server. Initialization is left to the button.
	/// </summary>
	private void Start() {
		if (D.L) Debug.Log("Start");

		issuper= new InAppCB();
		// AddComponent attaches the plugin to this GameObject, so its lifetime follows this
		// object.
		intance = gameObject.AddComponent<DRATADEXInAppPlugin>();
		intance.createPlugin();//플러그인 객체 생성
		intance.setCallback(issuper); //콜백을 등록한다
		intance.setLogged(true); //로그 활성화
		intance.iapUseTestServer(); //결제 테스트용 서버 사용
	}

	/// <summary>
	/// Passes Unity's pause state straight to the plugin: true calls onActivityPaused and false
	/// calls onActivityResumed.
	/// </summary>
	private void OnApplicationPause(bool isPause) {
		if (D.L) Debug.Log("OnApplicationPause: isPause=" + isPause);

		if(isPause){
			intance.onActivityPaused();
		}else{
			intance.onActivityResumed();
		}
	}

	private void OnGUI() {

		// row advances after each cell, so the info label sits at x 0 and the init button or init
		// label at x 200, while col stays 0.
		int row = 0;
		int col = 0;

		// The label text has three lines: a fixed title, then the device name and model from
		// SystemInfo.
		GUI.Label(R(row ++, col), "Amazon"
		          + "\n" + SystemInfo.deviceName
		          + "\n" + SystemInfo.deviceModel);


		if (isInit == false) {
			// GUI.Button returns true only in the frame the button is clicked, so init runs once
			// per click, and after that isInit hides the button.
			if (GUI.Button(R(row ++, col), "init")) {

				// ret is only logged, and isInit is set on the next line even if the call reports
				// a failure, so the button does not come back.
				int ret = intance.iapInitialize(10, PIDArray, HUBCODE, true);
				if (D.L) Debug.Log("inapp init ret=" + ret);

				isInit = true;
			}
		} else {
			// After init the same cell shows a plain label, so the layout keeps its shape.
			GUI.Label(R(row ++, col), "init");
		}
	}

	/// <summary>
	/// Implements purchase, license and targeting callbacks, and every handler only logs its
	/// arguments when D.L is true and changes no state.
	/// </summary>
	private class InAppCB
		:
		IInAppCallback,
		ILicenseCallback,
		ISelectTargetCallback
	{

		public InAppCB()
		{
		}

		/**
        *IInAppCallback onControllerEvent 이벤트에서 EVENT_GET_ITEM_LIST 이벤트에 매칭되는 함수
        *hubCode 플러그인을 기동하기위해 전달된 허브 코드
        *hubUID 현재 로그인된 계정의 허브 UID
        *itemToken 아이템리스트를 요청했을 때 전달인자로 입력한 itemToken 값
        *stateValue 
        *    ItemList[]: 상품 리스트를 Json형태로 넘겨줌  
        */
		public void GET_ITEM_LIST(string hubCode, int hubUID, string itemToken, string purchaseType, object stateValue) {
			if (D.L) Debug.Log("GET_ITEM_LIST");

			// stateValue must be an ItemList array, or the cast throws, and an empty array logs
			// only the GET_ITEM_LIST line.
			ItemList[] ItemdataList = (ItemList[]) stateValue;
			for (int i = 0; i < ItemdataList.Length; i++) {

				// Each item logs seven fields under an index header, so the third item is headed
				// itemList[2].
				if (D.L) Debug.Log ("==========itemList[" + i + "]==========");
				if (D.L) Debug.Log ("pid      : " + ItemdataList[i].productID);
				if (D.L) Debug.Log ("price    : " + ItemdataList[i].formattedString);
				if (D.L) Debug.Log ("itemname : " + ItemdataList[i].localizedTitle);
				if (D.L) Debug.Log ("itemdiv  : " + ItemdataList[i].itemDiv);
				if (D.L) Debug.Log ("currencyCode : " + ItemdataList[i].currencyCode);
				if (D.L) Debug.Log ("amountMicros  : " + ItemdataList[i].amountMicros);
			}

		}

		/**
        *IInAppCallback onControllerEvent 이벤트에서 EVENT_BUY_SUCCESS 이벤트에 매칭되는 함수
        *PID 결제에 성공한 아이템의 프로덕트아이디
        *quantity 결제 수량(1)
        *hubUID 현재 로그인된 계정의 허브 UID
        *orderID 주문 키
        *stateValue 
        */
		public void BUY_SUCCESS(string PID, int quantity, string hubUID, string orderKey, object stateValue ) {
			// Logs the four plain arguments first, then the store-specific fields picked from
			// stateValue by the numeric code in values[0].
			if (D.L) Debug.Log("BUY_SUCCESS");

			if (D.L) Debug.Log("PID : " + PID);
			if (D.L) Debug.Log("quantity : " + quantity);
			if (D.L) Debug.Log("hubuid : " + hubUID);
			if (D.L) Debug.Log("orderKey : " + orderKey);

			//object를 String Array로 casting
			string[] values = (string[])stateValue;

			// stateValue must be a string array, or the cast above throws, and values[1] is read
			// for every purchase, so at least two entries are needed.
			if (D.L) Debug.Log("stateValue MARKET_NAME : " + values[1]);

			// values[0] is parsed again for each branch test. A non-numeric value makes int.Parse
			// throw, and a code outside 2 to 12 logs only the market name. Each branch reads fixed
			// indices, so the array must reach the highest one used, for example index 38 for code
			// 4.
			if ( int.Parse(values[0]) == 2 ) {
				if (D.L) Debug.Log("stateValue TSTORE_TRANSACTION : " + values[4]);
			}
			else if ( int.Parse(values[0]) == 3 ) {
				if (D.L) Debug.Log("stateValue OLLEHMARKET_TRANSACTIONID : " + values[6]);
				if (D.L) Debug.Log("stateValue OLLEHMARKET_DATELOCAL : " + values[7]);
			}
			else if ( int.Parse(values[0]) == 4 ) {
				if (D.L) Debug.Log("stateValue OZSTORE_DATELOCAL : " + values[8]);
				if (D.L) Debug.Log("stateValue OZSTORE_UKEY : " + values[37]);
				if (D.L) Debug.Log("stateValue OZSTORE_TXID : " + values[38]);
			}
			else if ( int.Parse(values[0]) == 5 ) {
				if (D.L) Debug.Log("stateValue THIRDPARTY_ADDITIONALINFO : " + values[9]);
			}
			else if ( int.Parse(values[0]) == 6 ) {
				if (D.L) Debug.Log("stateValue QIIP_DATELOCAL : " + values[10]);
			}
			else if ( int.Parse(values[0]) == 7 ) {
				if (D.L) Debug.Log("stateValue HAMI_DATELOCAL : " + values[11]);
			}
			else if ( int.Parse(values[0]) == 8 ) {
				if (D.L) Debug.Log("stateValue LEBI_BILLINGNUM : " + values[12]);
			}//lebi end
			else if ( int.Parse(values[0]) == 9 ) {
				if (D.L) Debug.Log("stateValue PLASMA_PAYMENTID : " + values[13]);
				if (D.L) Debug.Log("stateValue PLASMA_PURCHASEID : " + values[14]);
				if (D.L) Debug.Log("stateValue PLASMA_ITEMID : " + values[15]);
				if (D.L) Debug.Log("stateValue PLASMA_VERIFYURL : " + values[16]);
				if (D.L) Debug.Log("stateValue PLASMA_PARAM1 : " + values[17]);
				if (D.L) Debug.Log("stateValue PLASMA_PARAM2 : " + values[18]);
				if (D.L) Debug.Log("stateValue PLASMA_PARAM3 : " + values[19]);
			}//plasma end
			else if (  int.Parse(values[0]) == 10 ) {
				// For code 10, indices 21 to 24 and then 40 are logged, so this branch needs at
				// least 41 entries.
				if (D.L) Debug.Log("stateValue AMAZON_PRODUCTID : " + values[21]);
				if (D.L) Debug.Log("stateValue AMAZON_USERID : " + values[22]);
				if (D.L) Debug.Log("stateValue AMAZON_RECEIPTID : " + values[23]);
				if (D.L) Debug.Log("stateValue AMAZON_REQUESTID : " + values[24]);
				if (D.L) Debug.Log("stateValue AMAZON_MARKETPLACE : " + values[40]);
			}//amazon end
			else if( int.Parse(values[0]) == 11 ) {
				// KDDI SDK 3.0 결제완료
				if (D.L) Debug.Log("stateValue KDDI_TRANSACTION : " + values[25]);
				// Code 11 reads indices 25 and 26, and code 12 reads indices 27 and 28.
				if (D.L) Debug.Log("stateValue KDDI_SIGNATURE : " + values[26]);
			}
			else if( int.Parse(values[0]) == 12 ) {
				// MM SDK 3.0 결제완료
				if (D.L) Debug.Log("stateValue MM_ORDERID : " + values[27]);
				if (D.L) Debug.Log("stateValue MM_PURCHASEDATE : " + values[28]);
			}
		}//buy_success end

		/**
        *IInAppCallback onControllerEvent 이벤트에서 EVENT_BUY_FAILED 이벤트에 매칭되는 함수
        *PID 결제가 실패하 아이템의 프로덕트아이디
        *quantity 결제수량(1)
        *hubUID  현재 로그인된 계정의 허브 UID
        *orderID  주문 키
        *stateValue 
        *    (int)errorCode 실패한 에러타입의 code
        *    (string)errorMessage 에러에 대한 부연설명
        */
		public void BUY_FAILED(string PID, int quantity, string hubUID, string orderKey, object stateValue ) {
			if (D.L) Debug.Log("BUY_FAILED");

			if (D.L) Debug.Log("PID : " + PID);
			if (D.L) Debug.Log("quantity : " + quantity);
			if (D.L) Debug.Log("hubuid : " + hubUID);
			if (D.L) Debug.Log("orderKey : " + orderKey);

			// The failure payload must be an ErrorStateValue, and its errorCode, errorValue and
			// errorMsg are logged as they are.
			ErrorStateValue values = (ErrorStateValue)stateValue;

			if (D.L) Debug.Log("stateValue errorCode : " + values.errorCode);
			if (D.L) Debug.Log("stateValue errorValue : " + values.errorValue);
			if (D.L) Debug.Log("stateValue errorMsg : " + values.errorMsg);
		}//buy_failed end

		/**
       *IInAppCallback onControllerEvent 이벤트에서 EVENT_BUY_CANCELED 이벤트에 매칭되는 함수
       *PID 결제에 성공한 아이템의 프로덕트아이디
       *quantity 결제수량(1)
       *hubUID 현재 로그인된 계정의 허브 UID
       *orderID 주문키
       *stateValue 
       */
		public void BUY_CANCELED(string PID, int quantity, string hubUID, string orderKey, object stateValue ) {
			if (D.L) Debug.Log("BUY_CANCELED");
			if (D.L) Debug.Log("PID : " + PID);
			if (D.L) Debug.Log("quantity : " + quantity);
			if (D.L) Debug.Log("hubuid : " + hubUID);
			if (D.L) Debug.Log("orderKey : " + orderKey);
			// stateValue is only joined into the log string without a cast, so any type is
			// accepted here, null included.
			if (D.L) Debug.Log("stateValue : " + stateValue);
		}//buy_cancel end

		/**
      *IInAppCallback onControllerEvent 함수에서 EVENT_RESTORE_SUCCESS 에 매칭되는 함수
      *PID 복원된 아이템의 product 아이디
      *quantity 결제수량 (1)
      *hubUID  
      *orderID 주문키
      *stateValue 
      */
		public void RESTORE_SUCCESS(string PID, int quantity, string hubUID, string orderKey, object stateValue ) {
			// Restored purchases are logged the same way as fresh ones, and only the first log
			// line tells the two apart.
			if (D.L) Debug.Log("RESTORE_SUCCESS");

			if (D.L) Debug.Log("PID : " + PID);
			if (D.L) Debug.Log("quantity : " + quantity);
			if (D.L) Debug.Log("hubuid : " + hubUID);
			if (D.L) Debug.Log("orderKey : " + orderKey);

			//object를 String Array로 casting
			string[] values = (string[])stateValue;

			// Follows the same layout and index rules as BUY_SUCCESS: values[0] holds the code,
			// values[1] is always read, and each code reads its own fixed indices.
			if (D.L) Debug.Log("stateValue MARKET_NAME : " + values[1]);

			if ( int.Parse(values[0]) == 2 ) {
				if (D.L) Debug.Log("stateValue TSTORE_TRANSACTION : " + values[4]);
			}
			else if ( int.Parse(values[0]) == 3 ) {
				if (D.L) Debug.Log("stateValue OLLEHMARKET_TRANSACTIONID : " + values[6]);
				if (D.L) Debug.Log("stateValue OLLEHMARKET_DATELOCAL : " + values[7]);
			}
			else if ( int.Parse(values[0]) == 4 ) {
				if (D.L) Debug.Log("stateValue OZSTORE_DATELOCAL : " + values[8]);
				if (D.L) Debug.Log("stateValue OZSTORE_UKEY : " + values[37]);
				if (D.L) Debug.Log("stateValue OZSTORE_TXID : " + values[38]);
			}
			else if ( int.Parse(values[0]) == 5 ) {
				if (D.L) Debug.Log("stateValue THIRDPARTY_ADDITIONALINFO : " + values[9]);
			}
			else if ( int.Parse(values[0]) == 6 ) {
				if (D.L) Debug.Log("stateValue QIIP_DATELOCAL : " + values[10]);
			}
			else if ( int.Parse(values[0]) == 7 ) {
				if (D.L) Debug.Log("stateValue HAMI_DATELOCAL : " + values[11]);
			}
			else if ( int.Parse(values[0]) == 8 ) {
				if (D.L) Debug.Log("stateValue LEBI_BILLINGNUM : " + values[12]);
			}//lebi end
			else if ( int.Parse(values[0]) == 9 ) {
				if (D.L) Debug.Log("stateValue PLASMA_PAYMENTID : " + values[13]);
				if (D.L) Debug.Log("stateValue PLASMA_PURCHASEID : " + values[14]);
				if (D.L) Debug.Log("stateValue PLASMA_ITEMID : " + values[15]);
				if (D.L) Debug.Log("stateValue PLASMA_VERIFYURL : " + values[16]);
				if (D.L) Debug.Log("stateValue PLASMA_PARAM1 : " + values[17]);
				if (D.L) Debug.Log("stateValue PLASMA_PARAM2 : " + values[18]);
				if (D.L) Debug.Log("stateValue PLASMA_PARAM3 : " + values[19]);
			}//plasma end
			else if (  int.Parse(values[0]) == 10 ) {
				if (D.L) Debug.Log("stateValue AMAZON_PRODUCTID : " + values[21]);
				if (D.L) Debug.Log("stateValue AMAZON_USERID : " + values[22]);
				if (D.L) Debug.Log("stateValue AMAZON_RECEIPTID : " + values[23]);
				if (D.L) Debug.Log("stateValue AMAZON_REQUESTID : " + values[24]);
				if (D.L) Debug.Log("stateValue AMAZON_MARKETPLACE : " + values[40]);
			}//amazon end
			else if( int.Parse(values[0]) == 11 ) {
				// KDDI SDK 3.0 결제완료
				if (D.L) Debug.Log("stateValue KDDI_TRANSACTION : " + values[25]);
				if (D.L) Debug.Log("stateValue KDDI_SIGNATURE : " + values[26]);
			}
			else if( int.Parse(values[0]) == 12 ) {
				// MM SDK 3.0 결제완료
				if (D.L) Debug.Log("stateValue MM_ORDERID : " + values[27]);
				if (D.L) Debug.Log("stateValue MM_PURCHASEDATE : " + values[28]);
			}
		}//restore_success end

		/** 
    *IInAppCallback onControllerEvent 함수에서 EVNET_PURCHSE_UPDATED 에 매칭되는 함수
    *PID 구매 상태가 변경된 아이템의 아이디
    *quantity 결제 수량
    *hubUID  로그인된 계정의 허브 UID
    *orderID 주문키
    *stateValue 
    */
		public void PURCHASE_UPDATED(string PID, int quantity, string hubUID, string orderKey, object stateValue ) {
			if (D.L) Debug.Log("PURCHASE_UPDATED");

			if (D.L) Debug.Log("PID : " + PID);
			if (D.L) Debug.Log("quantity : " + quantity);
			if (D.L) Debug.Log("hubuid : " + hubUID);
			if (D.L) Debug.Log("orderKey : " + orderKey);
			// As in BUY_CANCELED, the payload is only joined into the log, so no particular type
			// is required.
			if (D.L) Debug.Log("stateValue : " + stateValue);
		}//purchase_updated end

		/**
		*유효한 사용자일 때 호출
		*stateValue : 디바이스 정보 
		*/
		public void AUTHORIZE_LICENSE_SUCCESS(object stateValue) {
			// Both license handlers log stateValue as text and take no further action.
			if (D.L) Debug.Log("AUTHORIZE_LICENSE_SUCCESS " + stateValue);
		}

		/**
		*유효하지 않은 사용자일 때 호출
		*애플리케이션이 비정상적으로 정품인증 되었음을 나타냄
		*stateValue : 디바이스 정보
		*/        
		public void AUTHORIZE_LICENSE_FAILED(object stateValue) {
			if (D.L) Debug.Log("AUTHORIZE_LICENSE_FAILED " + stateValue);
		}
		/**
		*  타겟팅 성공
		* result :
		*   1 : SYS_PRODUCTS_CONFIG.INC 파일이 없음
		*   2 : 단말 모델정보와 일치하는 MODEL_TARGET_FLG 를 찾지 못함
		*/
		public void TARGETING_SUCCESS(int result) {
			// Both targeting handlers only log result and never branch on its value.
			if (D.L) Debug.Log("TARGETING_SUCCESS " + result);
		}

		/**
		* 타겟팅 실패
		*  result :
		* 0: fail ( SDK 오류  다른 벤더 SDK 사용시에 발생 가능한 오류  )
		* 1: 단말 OS 버전 오류
		* 2: MP 버전 업데이트 필요
		*/
		public void TARGETING_FAILED(int result) {
			if (D.L) Debug.Log("TARGETING_FAILED " + result);
		}
	}

}
