/*
 * Shows a time-limited event item offer as a popup. Init fills in the item name, icon and prices,
 * choosing either a special-discount layout or a normal one, and ShowNow then pushes the popup on
 * PopupCameraManager and fades in a black backdrop after a short delay. While the popup is active,
 * Update spins a glow, advances the backdrop animation and recounts the time left until m_endDate;
 * when that runs out it records the event through UserInfo and stops the countdown. Button choices
 * reach m_delCommand as (later, yes) flags, and Hide pops the popup, destroys it and then calls
 * m_delClose.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupEvent2Camera : MonoBehaviour, IPopupCamera
{
	/// <summary>
	/// OnYes passes (false, true), OnLater (true, false) and OnNo (false, false); a yes in the item
	/// info popup is forwarded as (false, true).
	/// </summary>
	public delegate void DelegateCommand(PopupEvent2Camera popup, bool bLater, bool bYes);
	public delegate void DelegateClose();

	public Camera			m_camera;
	public UIPanel			m_panel;

	public SpriteRoot		m_imgBlack;
	public SpriteRoot		m_imgCancelLine1;
	public SpriteRoot		m_imgCancelLine2;
	public SpriteRoot		m_imgCancelLine3;

	public Transform		m_tmIconPos;
	public Transform		m_tmStarGlow;

	public GameObject		m_objPriceParent;
	public GameObject		m_objOriginalPrice;
	public GameObject		m_objEventPrice;
	public GameObject		m_objSpecialPrice;

	public GameObject		m_objGold1;
	public GameObject		m_objGold2;
	public GameObject		m_objGold3;
	public GameObject		m_objCash1;
	public GameObject		m_objCash2;
	public GameObject		m_objCash3;

	public SpriteText		m_textPopupTitle;
	public SpriteText		m_textItemName;

	public SpriteText		m_textOriginalPrice;
	public SpriteText		m_textEventPrice;
	public SpriteText		m_textSpecialPrice;
	public SpriteText		m_textEvent;
	public SpriteText		m_textSpecialEvent;	
	public SpriteText		m_textDesc;
	public SpriteText		m_textRemainTimeDesc;
	public SpriteText		m_textItemInfoDesc;	
	public SpriteText		m_textDiscountRate;
	public SpriteText		m_textOff;

	public SpriteText		m_textBtnLater;
	public SpriteText		m_textBtnYes;

	DateTime				m_startDate;
	DateTime				m_endDate;

	ItemBoxData				m_data;
	/// <summary>
	/// Holds 9999 until SetInfo replaces it with m_data.m_iBuyCash1; GetEventItemPrice and the item
	/// info popup read this value.
	/// </summary>
	int						m_iItemPrice = 9999;

	/// <summary>
	/// Init replaces this placeholder with a fade driven by DelegateAniBlack, and Update only
	/// advances it while m_bRemainTime is set.
	/// </summary>
	TimeAnimation			m_aniBlack		= TimeAnimation.Empty;
	
	/// <summary>
	/// Gates all work in Update: Init sets it, and UpdateRemainTimeText clears it once the end date
	/// has passed.
	/// </summary>
	bool					m_bRemainTime	= false;
	string					m_strEventID	= string.Empty;

	public					DelegateCommand	m_delCommand	= null;
	public					DelegateClose	m_delClose		= null;

	public Camera GetCamera()
		{ return m_camera; }

	void DelegateAniBlack( float v, TimeAnimation.Ani ani )
	{
		// The backdrop alpha is half the animation value, so v = 1 gives alpha 0.5; showing also
		// enables it and stretches it to 1.1 times full size, and hiding disables it at the end.
		m_imgBlack.Color = new Color( 1f, 1f, 1f, v*0.5f );

		if( ani == TimeAnimation.Ani.BeginShow )
		{
			m_imgBlack.gameObject.SetActive( true );
			UnityUtil.SetFullSizeMore( m_imgBlack, 1.1f );
		}
		else if( ani == TimeAnimation.Ani.EndHide )
		{
			m_imgBlack.gameObject.SetActive( false );
		}
	}

	public void OnEscape()
	{
		if( D.L )
			Debug.Log("OnEscape");

		Hide();
	}

	public void OnItemInfo()
	{
		if( D.L )
			Debug.Log("OnItemInfo");

		PopupBoxItemInfoCamera popup = PopupBoxItemInfoCamera.Instantiate();
		// Passes m_iTotalCash and the price chosen by SetInfo, so this needs Init to have run.
		popup.SetCashPrice( m_data.m_iTotalCash, m_iItemPrice );

		// The info popup hides itself on either answer, and only a yes is forwarded, as the same
		// (false, true) that OnYes sends; this popup stays open.
		popup.m_delCommand = new PopupBoxItemInfoCamera.DelegateCommand( (boolYes) =>
		{
			popup.Hide();
			if( boolYes )
			{
				if( D.L )
					Debug.Log("OnItemInfo Yes");

				m_delCommand( this, false, true );
			}
		});

		popup.Show( m_data );
	}

	void Start()
	{
	}
	
	void Update()
	{
		// Once the event expires, the glow and the backdrop animation stop along with the
		// countdown.
		if( this.gameObject.activeSelf == true
			&& m_bRemainTime == true )
		{
			m_aniBlack.Update();

			// Scaling by frame time keeps the spin speed independent of frame rate.
			m_tmStarGlow.RotateAround( Vector3.forward, Time.deltaTime );
		
			UpdateRemainTimeText();
		}
	}

	// ★초기화 순서
	// 1. Init();
	// 2. ShowNow();
	public void Init( string strEventID, ItemBoxData data, DateTime eventEndDate, bool bSpecialDiscount )
	{
		if( D.L )
			Debug.Log("PopupEvent2Camera Init");

		UnityUtil.SetButtonScript(this);

		m_aniBlack		= new TimeAnimation( 0.2f, new TimeAnimation.DelegateAni( DelegateAniBlack ) );
		// The countdown starts here, but Update only runs it while the object is active, which
		// ShowAfter sets.
		m_bRemainTime	= true;
		m_strEventID	= strEventID;
		m_data			= data;
		m_endDate		= eventEndDate;

		m_textItemName.LocalizedText = Localization.Get( m_data.m_strID );

		m_tmIconPos.gameObject.SetActive(true);
		// Any icon request still pending for this popup is cancelled first, as OnDestroy also
		// does.
		ItemLoader.CancelLoadIcon(this);
		ItemLoader.LoadIcon(this, m_data.m_strID, new ItemLoader.DelegateIconLoaded( ( IconLoadResult result ) =>
		{
			GameObject go = result.go;
			// On a failed load the popup stays usable without an icon.
			if( go == null )
			{
				if( D.L )
					Debug.LogError("Load icon error! id=" + m_data.m_strID );
				return;
			}

			Transform icon = go.transform;
			// The icon goes under m_tmIconPos at unit scale, offset -1 on z.
			icon.parent = m_tmIconPos;
			icon.localScale		= Vector3.one;
			icon.localPosition	= new Vector3( 0f, 0f, -1f );

			UnityUtil.AddSubjectOnParentPanel( go );
		} ), true );

		// Only the gold markers are hidden here; the cash markers keep their prefab state.
		m_objGold1.SetActive(false);
		m_objGold2.SetActive(false);
		m_objGold3.SetActive(false);

		// Order matters: SetDefaultLocalization writes placeholders ("999" on the yes button,
		// #StarterEvent) that SetInfo then overwrites with real prices and per-event descriptions.
		SetDefaultLocalization();
		SetInfo( bSpecialDiscount );
	}

	public int GetEventItemPrice()
	{
		return m_iItemPrice;
	}

	void SetDefaultLocalization()
	{
		string strTitle = string.Format("{0}!", Localization.Get( "#EventLimitedTitle" ) );
		m_textPopupTitle.LocalizedText		= strTitle;
		m_textDesc.LocalizedText			= "#StarterEvent";
		m_textEvent.LocalizedText			= string.Format( "({0})", Localization.Get( "#EventApply" ) );
		m_textSpecialEvent.LocalizedText	= string.Format( "({0})", Localization.Get( "#EventApply" ) );
		m_textBtnLater.LocalizedText		= "#ButtonLater";
		m_textBtnYes.LocalizedText			= "999";
		m_textItemInfoDesc.LocalizedText	= "#EventItemInfoDESC";		// 아이템 정보.			
	}

	void SetInfo( bool bSpecialDiscount )
	{
		if( bSpecialDiscount )
		{
			// 특별 할인 사용되는 가격대 표시
			SetSpecialEventPrice();
		}
		else
		{
			// 일반 가격 표시
			SetNormalEventPrice();
		}
	}

	void SetNormalEventPrice()
	{
		// fTotalCash stays 0 when m_iTotalCash is zero or negative, so the struck-through price
		// then reads as 0.
		float fTotalCash	= 0f;
		float fEventPrice	= 0f;

		if( m_data.m_iTotalCash > 0 )
		{
			fTotalCash	= m_data.m_iTotalCash;
		}

		// The normal layout hides the original-price row and shows the total as the crossed-out
		// price, with m_iBuyCash1 on both the button and the special price.
		m_iItemPrice	= m_data.m_iBuyCash1;
		fEventPrice		= m_iItemPrice;

		m_textBtnYes.LocalizedText = Localization.GetRealCurrency( fEventPrice );
		
		m_objOriginalPrice.SetActive(false);
		m_textEvent.gameObject.SetActive(false);

		m_textEventPrice.Text		= Localization.GetRealCurrency( fTotalCash );
		m_textSpecialPrice.Text		= Localization.GetRealCurrency( fEventPrice );
		m_textSpecialEvent.LocalizedText = string.Format( "({0})", Localization.Get( "#EventApply" ) );
		m_textDiscountRate.Text		= string.Format( "{0}%", m_data.m_iBuyDiscountRate1 );
		m_textOff.Text				= "OFF";

		// Calc
		m_imgCancelLine1.SetSize( m_textEventPrice.TotalWidth + 5f, m_imgCancelLine1.height );
		// The second strike line is sized to the event label rather than to a price; each line is
		// 5 units wider than the text it covers.
		m_imgCancelLine2.SetSize( m_textSpecialEvent.TotalWidth + 5f, m_imgCancelLine2.height );
		m_imgCancelLine1.UpdateCamera();
		m_imgCancelLine2.UpdateCamera();

		Vector3 tmPos = m_objPriceParent.transform.localPosition;
		// Only the normal layout moves the price block, raising it to y = 20.
		tmPos.y = 20f;
		m_objPriceParent.transform.localPosition = tmPos;

		m_textRemainTimeDesc.LocalizedText = string.Empty;

		// Any other event ID keeps #StarterEvent from SetDefaultLocalization.
		switch( m_strEventID )
		{
		case "EV_PACK2":
			{
				m_textDesc.LocalizedText = "#StarterEvent";
			}
			break;
		case "EV_PACK3":
			{
				m_textDesc.LocalizedText = "#PremiumEvent1";
			}
			break;
		case "EV_PACK4":
			{
				m_textDesc.LocalizedText = "#NoblesseEventDesc1";
			}
			break;
		}

		tmPos = m_textDesc.transform.localPosition;
		tmPos.y = 13.27124f;
		m_textDesc.transform.localPosition = tmPos;
	}

	void SetSpecialEventPrice()
	{
		float fTotalCash	= 0f;
		float fPrevPrice	= 0f;
		float fEventPrice	= 0f;

		if( m_data.m_iTotalCash > 0 )
		{
			fTotalCash	= m_data.m_iTotalCash;
		}

		// The special layout shows three prices: the total cash and m_iBuyCash are both struck
		// out, and m_iBuyCash1 is the final price; its strike lines are 15 units wider than their
		// text.
		fPrevPrice		= m_data.m_iBuyCash;
	
		m_iItemPrice	= m_data.m_iBuyCash1;
		fEventPrice		= m_iItemPrice;
		m_textBtnYes.LocalizedText = Localization.GetRealCurrency( fEventPrice );

		m_textOriginalPrice.Text	= Localization.GetRealCurrency( fTotalCash );
		m_textEventPrice.Text		= Localization.GetRealCurrency( fPrevPrice );
		m_textSpecialPrice.Text		= Localization.GetRealCurrency( fEventPrice );
		m_textDiscountRate.Text		= string.Format( "{0}%", m_data.m_iBuyDiscountRate1 );
		m_textOff.Text				= "OFF";

		// Calc
		m_imgCancelLine1.SetSize( m_textOriginalPrice.TotalWidth + 15f, m_imgCancelLine1.height );
		m_imgCancelLine2.SetSize( m_textEventPrice.TotalWidth + 15f, m_imgCancelLine2.height );
		m_imgCancelLine1.UpdateCamera();
		m_imgCancelLine2.UpdateCamera();

		// This fixed text shows until the first Update replaces it with the real countdown.
		m_textRemainTimeDesc.LocalizedText = Localization.Get( "#EventRemainTimeDESC", "72:00:00" );

		switch( m_strEventID )
		{
		case "EV_PACK2":
			{
				// Unlike the normal layout, EV_PACK2 gets the item info text here instead of
				// #StarterEvent.
				m_textDesc.LocalizedText = "#EventItemInfoDESC";		// 아이템 정보.
			}
			break;
		case "EV_PACK3":
			{
				m_textDesc.LocalizedText = "#PremiumEvent1";
			}
			break;
		case "EV_PACK4":
			{
				m_textDesc.LocalizedText = "#NoblesseEventDesc1";
			}
			break;
		}

		Vector3 tmPos = m_textDesc.transform.localPosition;
		tmPos.y = 11f;
		m_textDesc.transform.localPosition = tmPos;
	}

	void UpdateRemainTimeText()
	{
		// The remaining time is measured against the local clock. Whole days are folded into the
		// hours: 1 day 2 h 3 m 4 s gives h = 24 and shows 26:03:04, so more than 99 hours shows
		// three hour digits.
		long tickRemaint = m_endDate.Ticks - DateTime.Now.Ticks;
		if( tickRemaint > 0 )
		{
			m_bRemainTime = true;

			TimeSpan ts = TimeSpan.FromTicks( tickRemaint );
			int h = ts.Days * 24;
			string deadLineText = string.Format( "[#FFFFFF]{0:00}:{1:00}:{2:00}[#929292]", ts.Hours + h, ts.Minutes, ts.Seconds );
			m_textRemainTimeDesc.LocalizedText = Localization.Get( "#EventRemainTimeDESC", deadLineText );
		}
		else
		{
			if( D.L )
				Debug.Log("End event");

			// This runs once per expiry, because clearing m_bRemainTime stops Update from calling
			// this method again.
			UserInfo.Instance.AppendFirstEnter( m_strEventID, string.Empty );

			m_bRemainTime = false;
			m_textRemainTimeDesc.LocalizedText = string.Empty;
		}
	}

	public void ShowNow()
	{
		// Init must be called before this, so that the fade, texts and prices are ready when the
		// popup appears.
		StartCoroutine( ShowAfter() );
	}

	public void Hide()
	{
		StartCoroutine( HideAfter() );
	}

	IEnumerator ShowAfter()
	{
		// Delays the popup by 0.2 seconds before it is registered and shown.
		yield return new WaitForSeconds( 0.2f );

		// 팝업 펼치기
		PopupCameraManager.Push( this, this.GetType().ToString() );

		// 등장
		gameObject.SetActive( true );

		m_aniBlack.Show( true );

		m_panel.BringIn();

		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPopUp );		
	}

	IEnumerator HideAfter()
	{
		// Waits one frame before tearing the popup down.
		yield return null;

		// 팝업 닫기
		PopupCameraManager.Pop( this );

		// 퇴장
		m_panel.Dismiss();

		m_aniBlack.Show( false );

		gameObject.SetActive( false );
		// Unity defers the actual destruction to the end of the frame, so m_delClose still runs on
		// this component.
		Destroy( gameObject );

		if( m_delClose != null )
			m_delClose();
	}

	/// <summary>
	/// With no m_delCommand, all three buttons do nothing, not even close. OnNo closes the popup
	/// itself, while OnLater and OnYes leave closing to the handler, which receives the popup.
	/// </summary>
	void OnNo()
	{
		if( m_delCommand == null )
			return;

		m_delCommand( this, false, false );
		SoundManager.Instance.PlayXButtonSound();

		Hide();
	}

	void OnLater()
	{
		if( m_delCommand == null )
			return;

		m_delCommand( this, true, false );
	}

	void OnYes()
	{
		if( m_delCommand == null )
			return;

		m_delCommand( this, false, true );
	}

	public static PopupEvent2Camera Instantiate()
	{
		// Clones the prefab from Resources. If the clone lacks this component, the clone is
		// destroyed and null is returned, so callers must check the result.
		UnityEngine.Object resource = Resources.Load("UI/PopupPanel/PopupEvent2Camera");                         
		GameObject res = Instantiate( resource ) as GameObject;

		PopupEvent2Camera popup = res.GetComponent<PopupEvent2Camera>();
		
		if ( null == popup )
		{
			if( D.L )
				Debug.LogError("Resources.Load(PopupEvent2Camera) -> GetComponent<PopupEvent2Camera>() fail");

			Destroy( res );
			return null;
		}
		
		return popup;        
	}
	
	void OnDestroy()
	{
		// Stops a pending icon load from arriving after the popup is gone.
		ItemLoader.CancelLoadIcon(this);
	}
}
