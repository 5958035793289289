/*
 * Shows one aquarium row in the shop and runs its purchase. Init must run first: it caches the
 * aquarium data that the tap handler and the labels read. Update redraws the sprite frames from
 * the current UI type on every frame. A tap opens a popup, and that popup's command delegate
 * checks gold and sends the purchase request. Delegate_ResBuyCashItem then marks the row sold out
 * and notifies m_delBuyAquaSuccess.
 */
using UnityEngine;

public class BuyAquaListInfo : MonoBehaviour {
	
	GameObject m_goBuyAquaPopup;
	GameObject m_goPopupCashShopCamera;

	// AS
	public PackedSprite m_spriteBackground;
	public PackedSprite m_spriteBtnColor;
	public PackedSprite m_spriteIconGold;
	public PackedSprite m_spriteAquaImg;

	// UI
	public UIButton	m_btnAction;
	public SpriteText m_textAquaName;
	public SpriteText m_textSlotInfo;
	public SpriteText m_textCost;
	public SpriteText m_textBuyBtnName;

	// Init
	public int		m_iIndex;
	public int		m_iPicNum;
	public int		m_iGoldPrice;
	public string	m_strAquaId;
	bool			m_bSoldOut;
	/// <summary>
	/// Set by Init and ChangeUIType, and cast to int in UpdateUI to pick sprite frames.
	/// </summary>
	AquaShopUIType	m_eUIType;
	/// <summary>
	/// Null until Init runs; the popup's gold and cash prices are read from here.
	/// </summary>
	AquariumData	m_Aquarium;

	/// <summary>
	/// Invoked only after the server reports a successful purchase.
	/// </summary>
	public delegate void DelegateBuyAquaSuccess( BuyAquaListInfo info );
	public DelegateBuyAquaSuccess m_delBuyAquaSuccess;
	
	void Start() {
		// Makes this component the button's handler, so the button can call back into it.
		m_btnAction.m_handler = this;
	}

	public void Init( int iIndex, int iPicNum, string strAquaId, int iGoldPrice, AquaShopUIType eUIType)
	{
		m_iIndex	 = iIndex;
		m_iPicNum	 = iPicNum;
		m_iGoldPrice = iGoldPrice;
		m_strAquaId  = strAquaId;
		m_eUIType	 = eUIType;
		
		// Must not return null, because m_iMaxSize is read from it on the next line.
		m_Aquarium = GameData.GetAquarium( m_strAquaId );

		string slotInfo = Localization.Get("#AquaListSlot",	m_Aquarium.m_iMaxSize, AquariumInfo.MAX_SLOT_NUM );
		
		m_textAquaName.Text = Localization.Get( m_strAquaId );
		m_textSlotInfo.Text = slotInfo;		
		// "n0" groups thousands with no decimals, so 12500 is shown as 12,500 under an English
		// culture.
		m_textCost.Text = string.Format( "{0:n0}", m_iGoldPrice );
		m_textBuyBtnName.Text = Localization.Get("#BuyButton2" );
		m_textAquaName.Color = new Color(1,0.95f,0.87f );
		m_textSlotInfo.Color = new Color(0.51f,0.90f,1.0f );
		
		ChangeUIType ( m_eUIType );
	}
	
	/// <summary>
	/// Only SoldOut changes anything here: it hides the gold icon, relabels the button and disables
	/// it. Other types only update the field, and UpdateUI applies the frames and colour on the
	/// next frame. Switching away from SoldOut does not re-show the icon or re-enable the button.
	/// </summary>
	public void ChangeUIType( AquaShopUIType eType )
	{
		m_eUIType = eType;
		
		if (m_eUIType == AquaShopUIType.SoldOut)
		{
			UnityUtil.SetLayerRecursively (m_spriteIconGold, UnityLayer.Hide);
			m_textBuyBtnName.transform.localPosition = new Vector3(0, 0, -0.1f );
			Localization.SetSpriteText( m_textBuyBtnName, "#BuyComplete");
			
			m_btnAction.controlIsEnabled = false;
		}
	}
	
	void UpdateUI()
	{
		// With no background sprite the whole redraw is skipped, including the aquarium picture.
		if ( m_spriteBackground == null)
			return;

		if ( m_spriteAquaImg != null && m_iIndex >= 0)
		{
			m_spriteAquaImg.PlayAnim( m_iPicNum );
			m_spriteAquaImg.PauseAnim();
		}
		
		// The enum value is used directly as the frame index for all three sprites, so the enum
		// order must match the frame order in each sprite.
		int iAnimIndex = (int)m_eUIType;
		
		if ( iAnimIndex == -1)
			return;

		m_spriteBackground.PlayAnim( iAnimIndex ); 
		m_spriteBackground.PauseAnim();
		
		m_spriteBtnColor.PlayAnim( iAnimIndex );
		m_spriteBtnColor.PauseAnim();

		m_spriteIconGold.PlayAnim( iAnimIndex );
		m_spriteIconGold.PauseAnim();
		
		// Buy gets a gold-coloured label; every other type gets grey.
		if (m_eUIType == (int)AquaShopUIType.Buy)
			m_textBuyBtnName.Color = new Color(1, 0.87f, 0 );
		else
			m_textBuyBtnName.Color = new Color(0.5f, 0.5f, 0.5f);
	}

	void Update() {
		UpdateUI();
	}
	
	void OnTapButton()
	{	
		if(D.L) Debug.Log ("OnTapButton");
		
		// Sound Play
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		// strAquaSlotName / Sound
		string strAquaSlotName = string.Format( "{0}" , Localization.Get("#PauseV2Aquarium") );
		// async Popup
		PopupAquaCamera popup = PopupAquaCamera.Instantiate();
		popup.Init( m_Aquarium );
		popup.m_delegateHide = this.DelegateAquaHide;
		popup.m_delegateCommand = this.DelegateAquaCommand;
		popup.m_iAquaImgNum = m_iPicNum;
		popup.m_textAquaName1.LocalizedText = Localization.Get( m_strAquaId );
		popup.m_textAquaName2.LocalizedText = strAquaSlotName;
		// These prices come from the cached aquarium data, while the gold check later uses
		// m_iGoldPrice from Init.
		popup.m_textAquaGold.Text	 = string.Format( "{0:n0}",	m_Aquarium.m_iGoldPrice);
		popup.m_textAquaCash.Text	 = string.Format( "{0:n0}",	m_Aquarium.m_iCashPrice);
		popup.m_textBuyAquaDesc.LocalizedText = Localization.Get("#BuyAquaNewDESC" );
		
		popup.Show( PopupAquaUIType.BuyAqua );
	}

	void DelegateAquaHide( PopupAquaCamera popup )
	{
	}
	
	/// <summary>
	/// bBuy is false when the popup is declined; then it is only hidden.
	/// </summary>
	void DelegateAquaCommand( PopupAquaCamera popup, bool bBuy )
	{	
		if ( bBuy )
		{
			// Having exactly the price is enough, so 500 gold passes for a 500-gold price.
			if (UserInfo.Data.m_iGold >= m_iGoldPrice)
			{
				popup.Hide();
				
				AquariumData aq = GameData.GetAquarium( m_strAquaId );

				FishingReqBuyCashItem req = new FishingReqBuyCashItem();
				req.m_strAquaID 	= aq.m_strBaseID;
				req.m_iAquaSize   	= aq.m_iMaxSize;
				req.m_iItemCount  	= 1;
				req.m_iGoldPrice	 	= m_iGoldPrice;
				// The server tells this purchase apart by this action string; only one item is
				// bought.
				req.m_strAction		 	= "BUY_AQUA";
				
				string strWaitMsgId = "#BuyAquaNew";
				string strTitleMsgId = null;

				PhpManager.DelegatePacketCancel cancel = () => {};
				PhpManager.Instance.SendRequestBuyCashItem( strWaitMsgId, strTitleMsgId, cancel, req, Delegate_ResBuyCashItem );
			}
			else if (PopupCashV2Camera.EnableGoldShop)
			{
				// When gold is short, the gold shop opens if it is enabled; otherwise a
				// not-enough-gold message is shown.
				PopupCashV2Camera popupCash = PopupCashV2Camera.InstantiateGoldShop();
				
				popupCash.m_delegateClose = () => {};
				popupCash.Show();
			}
			else
			{
				PopupCamera.InstantiateSimple("#BuyWaitFail_NotEnoughGold" );
			}
			
			// Runs in every buy branch, whether or not a request was sent.
			UserInfo.Save();
		}
		else
			popup.Hide();
	}

	/// <summary>
	/// A -2 result gets a popup offering more cash; other failures get the generic error message.
	/// Success marks the row sold out, notifies the listener and plays a sound.
	/// </summary>
	void Delegate_ResBuyCashItem( FishingResBuyCashItem res )
	{
		// Error
		if ( res.IsReturnFail )
		{
			// If Not Enough Cash
			if ( res.IsReturn( -2 ) )
			{
				PopupCamera popup = PopupCamera.Instantiate();
				popup.m_delegateHide = this.DelegatePopupGetMoreCashHide;
				popup.m_delegateCommand = this.DelegatePopupGetMoreCash;
				Localization.SetSpriteText( popup.m_textContents, "#BuyWaitFail_NotEnoughCash");
				Localization.SetSpriteText( popup.m_buttonYes, "#ButtonGetMoreCash" );
				popup.Show();
			}
			else
			{
				PopupCamera.ShowProtocolErrorMsg( res, "#BuyWaitFail" );
			}
		}
		else
		{
			ChangeUIType(AquaShopUIType.SoldOut);
			m_btnAction.controlIsEnabled = false;
			
			// The listener is optional, so a null check is needed before calling it.
			if ( m_delBuyAquaSuccess != null)
			{
				m_delBuyAquaSuccess( this );
			}
			
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonSell);
		}
	}

	/// Callback 나 get more cash 누름 
	void DelegatePopupGetMoreCashHide( PopupCamera popup )
	{
	}


	/// Popup 
	/// Get More Cash 로 이동.
	/// async 
	void DelegatePopupGetMoreCash( PopupCamera popup, bool bOK )
	{
		// The popup is hidden on both answers; only OK opens the in-app cash shop.
		popup.Hide();
		if( bOK )
		{
			GameData.PoupShowInAppCashShop( DelegatePopupCashClose );
		}
	}
	
	void DelegatePopupCashClose( )
	{
	}

}
