/*
 * Shows one in-app purchase entry of a cash or gold shop and drives its purchase. Init stores the
 * slot index, icon transforms, shop data and shop kind, then places and scales the icon and fills
 * the amount, bonus and store-price texts. OnBuy checks that payments are allowed and calls
 * Request. Outside the editor, Request registers the plugin's success, failure and cancel
 * callbacks, asks the server for a purchase_ready check and then starts the store purchase with
 * input locked. The success callback reports the purchase to the server, whose response finishes
 * the plugin purchase and calls m_delBuyEnd; in the editor that report is sent directly.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class PopupCashV2Item : MonoBehaviour {

	public delegate void	DelegateBuyEnd			();

	private const float		m_fCashBoxScale0		= 0.9f;
	private const float		m_fCashBoxScale1		= 0.7f;
	private const float		m_fGoldBoxScale0		= 0.95f;
	private const float		m_fGoldBoxScale1		= 0.7f;
	
	public SpriteText		m_textGameMoney;
	public SpriteText		m_textBonusMoney;
	public SpriteText		m_textRealPrice;
	public SpriteText		m_textEventName;
	public SpriteText		m_textInAppName;

	public GameObject		m_objEventTag;

	private int				m_iIdx;
	private bool			m_isCashShop;		// 해당 팝업이 Cash샵인지 골드샵 인지 판단.
	private string			m_strIconId;
	private Transform		m_tmIcon;
	private Transform		m_tmHideAfter;

	private InappShopInfo	m_data;

	/// <summary>
	/// Called after a successful server purchase report; SetDelegate assigns it, and it may stay
	/// null.
	/// </summary>
	public DelegateBuyEnd	m_delBuyEnd;	

	/// <summary>
	/// idx 0 marks the first slot, which gets the larger icon scale and a fallback event label.
	/// </summary>
	public void Init( int idx, string strIconId, Transform tmIcon, Transform tmHideAfter, InappShopInfo data, bool bCashShop )
	{
		UnityUtil.SetButtonScript( this );
		m_iIdx							= idx;
		m_strIconId						= strIconId;
		m_tmIcon						= tmIcon;
		m_tmHideAfter					= tmHideAfter;
		m_data							= data;
		m_isCashShop					= bCashShop;

		SetData();
	}

	public void SetInAppName( string name )
	{
		m_textInAppName.LocalizedText	= "#InApp_" + name;
	}

	public void SetDelegate( DelegateBuyEnd delBuyEnd )	
	{
		m_delBuyEnd						= delBuyEnd;
	}

	/// <summary>
	/// Moves the shared icon back under the hide parent; SetIconTransform moves it under this item
	/// again on the next Init.
	/// </summary>
	public void Reset()
	{
		m_tmIcon.parent					= m_tmHideAfter;
	}

	/// <summary>
	/// True only for icon IDs 205 or 206 in the cash shop and 105 or 106 in the gold shop; only
	/// these icons get the reduced scales.
	/// </summary>
	bool CheckBoxIcon()
	{
		if( m_isCashShop )
		{
			if( m_strIconId == "206" || m_strIconId == "205" )
			{
				return true;
			}
		}

		if( !m_isCashShop )
		{
			if( m_strIconId == "106" || m_strIconId == "105" )
			{
				return true;
			}
		}

		return false;
	}
	
	void SetData()
	{
		// A non-empty event name always shows the tag. With no name, slots other than 0 hide it,
		// while slot 0 keeps the tag's current state and gets a fallback label.
		if( m_data.EventName.Length > 0 )
		{
			m_objEventTag.SetActive( true );
			m_textEventName.LocalizedText	= m_data.EventName;
		}
		else if( m_iIdx != 0 )
		{	// 0이 아닌데 이벤트명이 없다면 비활성.
			m_objEventTag.SetActive( false );
		}
		else
		{	// 0 번째이면서 이벤트명이 없다면 스페셜 찬스!
			m_textEventName.LocalizedText	= "#CashShop_SpecialChance";
		}

		SetIconTransform();
		SetTextUI();
	}

	void SetIconTransform()
	{
		m_tmIcon.parent					= transform;
		Vector3 vecDefaultPos			= Vector3.one;
		Vector3 vecScale				= Vector3.one;
		Vector3 vecBonusScale			= Vector3.one;
			
		if( m_isCashShop )
		{
			vecBonusScale				= new Vector3( m_fCashBoxScale0, m_fCashBoxScale0, 1.0f );
			vecScale					= new Vector3( m_fCashBoxScale1,  m_fCashBoxScale1, 1.0f );
			vecDefaultPos				= new Vector3( -12.5f, -1.5f, 0.0f );
		}
		else
		{
			vecBonusScale				= new Vector3( m_fGoldBoxScale0, m_fGoldBoxScale0, 1.0f );
			vecScale					= new Vector3( m_fGoldBoxScale1,  m_fGoldBoxScale1, 1.0f );
			vecDefaultPos				= new Vector3( -13.0f , -1.5f, 0.0f );
		}

		// Example: in the cash shop a box icon in slot 0 gets 0.9 in x and y and other slots get
		// 0.7; the gold shop uses 0.95 and 0.7; any other icon stays at 1. The position depends
		// only on the shop kind.
		if( CheckBoxIcon() )
		{
			if( m_iIdx == 0 )
			{
				m_tmIcon.localScale		= vecBonusScale;
			}
			else
			{
				m_tmIcon.localScale		= vecScale;
			}
		}
		else
		{
			m_tmIcon.localScale			= Vector3.one;
		}

		m_tmIcon.localPosition			= vecDefaultPos;
	}

	void SetTextUI()
	{
		float fBase, fBonus1, fBonus2;
		fBase							= 0.0f;
		fBonus1							= 0.0f;
		fBonus2							= 0.0f;
		
		string strCurrency				= null;
		string strBonus1, strBonus2;
		string strNameNRealPrice		= null;
	
		// The cash and gold shops read different base and bonus fields of the same data and use a
		// different currency label.
		if( m_isCashShop )
		{
			strCurrency					= Localization.Get( "Ie_9999_01" );

			fBase						= m_data.CashBase;
			fBonus1						= m_data.CashBonus1;
			fBonus2						= m_data.CashBonus2;
		}
		else
		{
			strCurrency					= Localization.Get( "Ie_9998_01" );

			fBase						= m_data.GoldBase;
			fBonus1						= m_data.GoldBonus1;
			fBonus2						= m_data.GoldBonus2;
		}

		StringBuilder builderNameNRealPrice	= new StringBuilder();
		builderNameNRealPrice.Append( Localization.GetRealCurrency( fBase ) );
		builderNameNRealPrice.Append( " " );
		builderNameNRealPrice.Append( strCurrency );
		strNameNRealPrice			= builderNameNRealPrice.ToString();

		m_textGameMoney.LocalizedText = strNameNRealPrice;

		strBonus1					= Localization.GetRealCurrency( fBonus1 );
		strBonus2					= Localization.GetRealCurrency( fBonus2 );

		string strBonuses;

		StringBuilder builderBonus1	= new StringBuilder();
		builderBonus1.Append( "+" );
		builderBonus1.Append( strBonus1 );
		builderBonus1.Append( " " );
		builderBonus1.Append( strCurrency );
		
		StringBuilder builderBonus2	= new StringBuilder();
		builderBonus2.Append( "+" );
		builderBonus2.Append( strBonus2 );
		builderBonus2.Append( " " );
		builderBonus2.Append( strCurrency );
	
		strBonus1					= builderBonus1.ToString();
		strBonus2					= builderBonus2.ToString();

		// 2015-08-04
		// 4.1x 안드로이드 기기에서는 
		// 줄바꿈이 제대로 안됨.
		if( fBonus2 > 0.0f )
		{	
			// With a second bonus both lines show at character size 4; otherwise one line shows at
			// size 5, or empty text when the first bonus is 0, e.g. bonuses 100 and 0 give "+"
			// plus the formatted 100, a space and the currency label.
			strBonuses				= strBonus1 + "\n" + strBonus2;	
			m_textBonusMoney.characterSize				= 4.0f;
		}
		else
		{
			if( fBonus1 == 0.0f )
			{
				strBonuses			= string.Empty;	
			}
			else
			{
				strBonuses			= strBonus1;
			}
			
			m_textBonusMoney.characterSize				= 5.0f;
		}

		m_textBonusMoney.LocalizedText				= strBonuses;

		string strRealPrice			= null;
		// Picks the table price by language, falling back to the English one, then passes it with
		// the item ID to PluginManager.GetInAppPrice.
		switch( OptionInfo.eLanguage )
		{
		case LANGUAGE_OPTION.EN_KO:
			strRealPrice			= m_data.PriceKO;			
			break;
		case LANGUAGE_OPTION.EN_US:
			strRealPrice			= m_data.PriceEN;
			break;
		case LANGUAGE_OPTION.EN_JP:
			strRealPrice			= m_data.PriceJP;
			break;
		default:
			strRealPrice			= m_data.PriceEN;
			break;
		}

		strRealPrice				= PluginManager.GetInAppPrice( m_data.ItemID, strRealPrice );
		// In Lebi mode the plugin's formatted price replaces it when present, and the text is
		// wrapped and centred at width 25 with the Lebi label appended.
		if( InAppCallBack.IsLebi )
		{	// Lebi일 때는 숫자만 추가로 표시해준다
			ItemList item			= PluginManager.FindInAppItem( m_data.ItemID );
			if( item != null && item.formattedString.Length > 0 )
			{
				strRealPrice		= item.formattedString;
			}
			m_textRealPrice.maxWidth = 25f;
			m_textRealPrice.multiline = true;								
			m_textRealPrice.alignment = SpriteText.Alignment_Type.Center;
			m_textRealPrice.LocalizedText= strRealPrice + " " + Localization.Get( "#S7_Lebi" );
		}
		else
		{
			m_textRealPrice.LocalizedText= strRealPrice;
		}
	}

	void Request()
	{
		if(D.L)
		{
			Debug.Log( "inapp source : " + PluginManager.GetInAppProductID(m_data.ItemID) );
		}

		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
			
		// Outside the editor the store flow runs; in the editor the server is told of the purchase
		// at once with a fixed transaction ID, without any store.
		if( !Application.isEditor )
		{	// Hub용 아이템 구입.
			// product id
			string source = PluginManager.GetInAppProductID(m_data.ItemID);
			
			// payment key
			string key = source + ".orderkey" + System.DateTime.Now.Ticks;
			
			if( D.L )
			{
				Debug.Log( "HUB UID befor buy: " + UserInfo.HubUID + " userUid :" + UserInfo.UserUID );
			}
			string hub_uid = UserInfo.HubUID.ToString();
			
			if(D.L)
			{
				Debug.Log("InAppPlugin.iapBuyItem: data_id=" + m_data.ItemID + ", source=" + source + ", key=" + key + ", hub_uid=" + hub_uid);
			}
			
			// The callbacks are registered before the purchase starts, so whichever result the
			// plugin reports reaches this item.
			PluginManager.Instance.InAppCB.SetBuySuccessDelegate(PluginInApp_EndBuySuccess);
			PluginManager.Instance.InAppCB.SetBuyFailedDelegate(PluginInApp_EndBuyFailed);
			PluginManager.Instance.InAppCB.SetBuyCancelDelegate(PluginInApp_EndBuyCancel);

			// 구매 대기에 대한 처리
			FishingReqCheck	reqCheck	= new FishingReqCheck();
			reqCheck.m_strAction		= "purchase_ready";
			// The store purchase starts only after the purchase_ready check succeeds; on failure
			// an error is shown and input is never locked.
			PhpManager.Instance.SendRequest( reqCheck, delegate ( FishingResCheck res ) 
			{
				if( res.IsReturnFail )
				{
					PopupCamera.ShowProtocolErrorMsg( res);
					return;
				}

				PluginManager.Instance.InAppPlugIn.iapBuyItem( source, 1, hub_uid, key );
		
				// Input stays locked and loading stays shown until a success, failure or cancel
				// callback unlocks them.
				UIManager.SafeLockInput();	
				PluginManager.Instance.ShowLoading();
			});
		}
		else
		{	// 에디터
			FishingReqPurchaseEnd3 ui		= new FishingReqPurchaseEnd3();
			ui.m_strItemID					= m_data.ItemID;
			ui.m_strPrice					= m_textRealPrice.Text;
			ui.m_strProductID				= PluginManager.GetInAppProductID( m_data.ItemID );

			ui.m_strTransactionID			= "editor";
			ui.m_strMarketID				= "ED";
			
			PhpManager.Instance.SendRequest( ui, Delegate_ResPurchaseEnd );
		}
	}

	/// <summary>
	/// Handles the server's purchase report for both paths; on failure it shows an error and
	/// neither finishes the plugin purchase nor calls m_delBuyEnd.
	/// </summary>
	void Delegate_ResPurchaseEnd( FishingResPurchaseEnd3 res )
	{
		if( res.IsReturnFail )
		{
			PopupCamera.ShowProtocolErrorMsg( res, "#BuyWaitFail" );
			return ;
		}

		string strPrice	= m_data.PriceEN;
		// Drops the first character and any "$", e.g. "$1.99" becomes "1.99"; TryParse leaves 0 on
		// text it cannot read.
		if( strPrice.Length > 0 ) strPrice	= strPrice.Substring(1);			
		string strDouble = strPrice;
		strDouble = strDouble.Replace("$", string.Empty);
		double outvar;
		double.TryParse(strDouble, out outvar);
		// 안드로이드에서 프로토콜 응답이 늦게 돌아 올 때 문제가 생기는 것 같음.
		// 그래서 위치 체크.
		if( PluginManager.Instance.InAppPlugIn != null )
		{
			PluginManager.Instance.InAppPlugIn.iapBuyFinish();
		}

		// 팝업 끄기 위해서...
		if( m_delBuyEnd != null )
		{
			m_delBuyEnd();
		}

		bool isGuest	= Hub2Manager.Instance.IsGuest;
		bool isUser		= ( null == UserInfo.GetFirstEnter( "rec_hub_by_inapp" ) ) ? false: true;

		bool isGuestFirstTouch			= isGuest && ( ! isUser );
	}

	void OnBuy()
	{
		// When payments are blocked, a notice is shown and Request is skipped.
		if( !PluginManager.CanMakePayment )
		{
			PopupCamera.ShowBlockPayment();
			return ;
		}
		if( D.L )
		{
			Debug.Log("OnBuy");
		}

		Request();
	}

	/// <summary>
	/// The plugin calls this on a successful store purchase; it unlocks input first, then joins the
	/// non-null args into an "index=value, " log string.
	/// </summary>
	void PluginInApp_EndBuySuccess( string product_id, string[] args )
	{
		UIManager.SafeUnlockInput();	
		PluginManager.Instance.HideLoading();
		
		string text			= string.Empty;
		
		for( int i = 0; i < args.Length; ++i )
		{
			if( args[i] == null )
				continue;
			
			text			= text + string.Empty + i + "=" + args[i] + ", ";
		}
		
		if(D.L)
		{
			Debug.Log("PluginInApp_EndBuySuccess:"+text);
		}

		// An item missing from the plugin's list still reports the purchase, with the shown price.
		ItemList inapp_item				= PluginManager.FindInAppItem( m_data.ItemID );
			

		if(D.L && inapp_item != null)
		{
			Debug.Log("inappv2: pid="+ inapp_item.productID );
		}
		if(D.L && inapp_item != null)
		{
			Debug.Log("inappv2: fms="+ inapp_item.formattedString );
		}
		if(D.L && inapp_item != null)
		{
			Debug.Log("inappv2: tit="+ inapp_item.localizedTitle );
		}
		if(D.L && inapp_item != null)
		{
			Debug.Log("inappv2: dsc="+ inapp_item.localizedDescription );
		}
		
	
        #region send item number to server		    
        FishingReqPurchaseEnd3 ui		= new FishingReqPurchaseEnd3();
        ui.m_strItemID					= m_data.ItemID;
        // Without the plugin item, the price falls back to the shown text and the title to empty.
        ui.m_strPrice					= inapp_item != null ? inapp_item.formattedString : m_textRealPrice.Text;
        ui.m_strProductID				= product_id;
        ui.m_strTitle					= inapp_item != null ? inapp_item.localizedTitle : string.Empty;
			// On the Google store Lebi sends args[12] and the other path sends args[35] and
			// args[36], so args must be at least that long; other stores send no receipt and only
			// log.
			if(PluginCommonSetting.IsGoogle)
			{
				if( InAppCallBack.IsLebi == true )
				{
					ui.m_strLeviBilling		= args[12];
					ui.m_strMarketID		= "LB";
				}
				else
				{
					ui.m_strGoogleReceipt	= args[35];
					ui.m_strGoogleSignature	= args[36];
					ui.m_strMarketID		= "GO";
				}
			}
			else
			{
				if(D.L)
				{
					Debug.LogError( "PluginInApp_EndBuySuccess: unknown store=" + Store.Google );
				}
			}
        #endregion

		// Tracking runs only after a successful server response, and any exception it raises, such
		// as from a missing plugin item, is caught and ignored.
		PhpManager.Instance.SendRequest( ui, delegate( FishingResPurchaseEnd3 res )
		{
			Delegate_ResPurchaseEnd( res );

			#region tune
			if( res.IsReturnFail == false )
			{
				try
				{
					double d	= PluginManager.GetInAppUSDPrice( product_id );
					Partytrack.sendPayment( inapp_item.localizedTitle, 1, "USD", d );

					if( PluginCommonSetting.IsGoogle )
					{
						PluginManager.Instance.MATSendPayment( inapp_item.localizedTitle, 1, "USD", d, res.m_strTransactionID );
					}
				}
				catch
				{
					
				}
			}
			#endregion
		});
	}

	/// <summary>
	/// Unlocking and the error message are deferred through a coroutine instead of running at once.
	/// </summary>
	void PluginInApp_EndBuyFailed()
	{
		// 팝업을 닫고 하면 멈춘다.
		if(D.L)
		{
			Debug.LogError("PluginInApp_EndBuyFailed");
		}
		StartCoroutine( PluginInApp_EndBuyFailedAfter( "#BuyWaitFail" ) );
	}

	/// <summary>
	/// Cancel only unlocks input and hides loading, with no message.
	/// </summary>
	void PluginInApp_EndBuyCancel()
	{
		if(D.L)
		{
			Debug.LogWarning("PluginInApp_EndBuyCancel");
		}
		// 팝업을 닫고 하면 멈춘다.
		UIManager.SafeUnlockInput();	
		PluginManager.Instance.HideLoading();
		
	}
	
	/// <summary>
	/// Waits 0.5 s, unlocks input and hides loading, waits another 0.5 s, then shows the given
	/// message.
	/// </summary>
	IEnumerator PluginInApp_EndBuyFailedAfter(string text)
	{
		if(D.L)
		{
			Debug.Log( "PluginInApp_EndBuyFailedAfter 1" );
		}
    	yield return new WaitForSeconds(0.5f);
		if(D.L)
		{
			Debug.Log( "PluginInApp_EndBuyFailedAfter 2" );
		}
		UIManager.SafeUnlockInput();	
		PluginManager.Instance.HideLoading();
    	yield return new WaitForSeconds(0.5f);
		PopupCamera.InstantiateSimple( text );
		if(D.L)
		{
			Debug.Log( "PluginInApp_EndBuyFailedAfter 3" );
		}
    }
}
