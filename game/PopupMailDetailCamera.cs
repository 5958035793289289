/*
 * Shows the details of one mail reward and lets the player claim it. Init fills the grade colour,
 * icon and texts from the mail's item ID, and copies the take-button state of the list row it came
 * from. Show pushes this camera onto the popup stack one frame later and fades in a black
 * backdrop. Taking the item sends a request to the server. On success, SetComplete disables the
 * row's buttons, hides the popup and shows a notice. Hide pops the camera, waits a frame, calls
 * the close delegate and destroys the whole object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupMailDetailCamera : MonoBehaviour, IPopupCamera
{
	/// <summary>
	/// List row this popup was opened from; Init reads its take buttons, and SetComplete disables
	/// them after a successful take.
	/// </summary>
	MailBoxV2ListItem		m_listMailItem			= null;

	public UIPanel			m_panel					= null;	

	public Transform		m_tmRewardItemBG		= null;
	public SpriteRoot		m_imgBlack				= null;

	public SpriteText		m_textTitle				= null;
	public SpriteText		m_textDesc				= null;
	public SpriteText		m_textSubject			= null;
	public SpriteText		m_textSubjectContents	= null;

	public SpriteText		m_textMailDate			= null;
	public SpriteText		m_textMailDateContents	= null;

	public SpriteText		m_textRewardTitle		= null;

	public SpriteText		m_textItemDuration		= null;
	public SpriteText		m_textItemUpgrade		= null;

	public SpriteText		m_textBtnTake			= null;
	public SpriteText		m_textBtnTakeCont		= null;

	public UIButton			m_btnTakeItem			= null;
	public UIButton			m_btnSelectItem			= null;

	public SpriteText		m_textReward			= null;
	public SpriteText		m_textRewardCnt			= null;


	public const int 		CreateType_Normal		= 0;
	public const int 		CreateType_FriendEnergy = 1;
	public const int 		CreateType_Contest		= 6;

	public DelegateGoMyInven m_delGoMyInven;

	GameObject				m_RewardIconObj			= null;

	public PackedSprite		m_spriteGrade			= null;
	public CommonGradeManager m_gradeManager		= null;

	FishingMail				m_fishingMail			= null;
	ShopItemData			m_data					= null;

	/// <summary>
	/// No-op defaults let HideAfter and OnBtnTake call these delegates even when no caller has set
	/// them.
	/// </summary>
	public DelegateClose	m_delegateClose			= () => {};
	public DelegateCommand	m_delegateCommand		= (bool bBtnTakeClick) => {};
	public DelegateReceive	m_delReceive			= () => {};
	public delegate void 	DelegateClose();
	public delegate void	DelegateCommand( bool bBtnTakeClick );
	public delegate void 	DelegateGoMyInven();
	public delegate void 	DelegateReceive();

	/// <summary>
	/// Stays Empty until Awake builds the real animation that drives DelegateAniBlack.
	/// </summary>
	TimeAnimation			m_aniBlack			= TimeAnimation.Empty;

	/// <summary>
	/// Called by m_aniBlack with its current value, so a value of 1 gives the backdrop an alpha of
	/// 0.5 and 0 makes it invisible.
	/// </summary>
	private void DelegateAniBlack( float v, TimeAnimation.Ani ani )
	{

		m_imgBlack.Color			= new Color( 1, 1, 1, v * 0.5f );

		if      ( ani == TimeAnimation.Ani.BeginShow )
		{
			// The backdrop is resized before it is activated, so it covers the screen from its
			// first visible frame.
			UnityUtil.SetFullSizeMore( m_imgBlack, 1.1f );
			m_imgBlack.gameObject.SetActive( true );
		}
		else if ( ani == TimeAnimation.Ani.EndHide )
		{
			m_imgBlack.gameObject.SetActive( false );
		}
	}

	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	public void OnEscape()
	{
		if ( D.L ) { Debug.Log( "OnEscape" ); }
		OnClose();
		
	}
	
	
	


	void Awake()
	{
		// Built in Awake, before Start or any Show call, so that Update and ShowAfter always drive
		// a real animation.
		m_aniBlack				= new TimeAnimation( 0.2f, DelegateAniBlack );
		m_aniBlack.HideJust();
	}

	void Start()
	{
		UnityUtil.CheckRenderCamera( this, GetComponent<Camera>() );
		UnityUtil.SetButtonScript( this );

	}


	void Update()
	{
		// Advances the backdrop fade; without this each frame, Show(true/false) would never change
		// its colour.
		m_aniBlack.Update();
	}

	/// <summary>
	/// Must run before Show; both arguments are dereferenced without checks, and m_data, created
	/// here, is read later by SetDefaultText.
	/// </summary>
	public void Init(FishingMail fishingMail, MailBoxV2ListItem listItem)
	{
		m_listMailItem = listItem;

		m_btnSelectItem.scriptWithMethodToInvoke			= gameObject.GetComponent<PopupMailDetailCamera>();
		m_btnTakeItem.scriptWithMethodToInvoke				= gameObject.GetComponent<PopupMailDetailCamera>();

		m_fishingMail										= fishingMail;
		m_data												= ShopItemData.Create( fishingMail.m_strItemID );


		Color cWhite										= Color.white;


		m_textRewardCnt.OutlineTextColor					= cWhite;

		// The icon load is asynchronous, so the icon may appear after the texts have already been
		// set.
		SetItemGradeUI							();
		SetRewardItemIcon						();
		SetDefaultText							();


		// Energy mail mirrors the row's energy button and other mail the row's item button; if the
		// row's button is already disabled, the popup's take button is disabled and hidden too.
		if( GameData.IsEnergy(fishingMail.m_strItemID) )
		{
			if( m_listMailItem.m_btnTakeEnergy.controlIsEnabled == false )
			{
				m_btnTakeItem.controlIsEnabled = false;
				UnityUtil.SetLayerRecursively(m_btnTakeItem.gameObject, UnityLayer.Hide);
			}
		}
		else
		{
			if( m_listMailItem.m_btnTakeItem.controlIsEnabled == false ) 
			{
				m_btnTakeItem.controlIsEnabled = false;
				UnityUtil.SetLayerRecursively(m_btnTakeItem.gameObject, UnityLayer.Hide);
			}
		}

		// Pearls get no item-detail popup, because their select button is disabled.
		m_btnSelectItem.controlIsEnabled					= !GameData.IsPearl(fishingMail.m_strItemID);

	}

	void SetItemGradeUI()
	{
			ShopItemData data;

if ( D.L ) { Debug.Log( m_fishingMail.m_strItemID ); }

			// With no item ID, the grade sprite and the duration and upgrade texts keep their
			// prefab state.
			if ( m_fishingMail.m_strItemID == null || m_fishingMail.m_strItemID == string.Empty )
				return;

			string itemId = m_fishingMail.m_strItemID;
			
			data = ShopItemData.Create(itemId);
			
			if ( GameData.IsPearl(itemId) )
			{
				UnityUtil.SetLayerRecursively(m_textItemDuration.gameObject, UnityLayer.Hide);
				UnityUtil.SetLayerRecursively(m_textItemUpgrade.gameObject, UnityLayer.Hide);

				// An upgrade below 1 falls back to grade 1; for example, 0 gives grade 1's colour
				// and 3 gives grade 3's.
				if ( m_fishingMail.m_iItemUpgrade < 1 )
					m_spriteGrade.SetColor(ShopInfo.GetGradeColor(1));
				else
					m_spriteGrade.SetColor(ShopInfo.GetGradeColor(m_fishingMail.m_iItemUpgrade));
				
			}
			else
			{
				m_spriteGrade.SetColor(ShopInfo.GetGradeColor(data.m_iGrade));
			}
			
			// Gold, cash and energy hide the grade sprite and show m_textBtnTakeCont without
			// taking input.
			if ( GameData.IsGold(itemId) || GameData.IsCash(itemId) || GameData.IsEnergy(itemId) )
			{
				UnityUtil.SetLayerRecursively(m_spriteGrade.gameObject , UnityLayer.Hide);

				UnityUtil.SetLayerRecursively(m_textBtnTakeCont.transform , UnityLayer.Show_NoInput);

			}

	}

	void SetRewardItemIcon()
	{
		string itemId					= m_fishingMail.m_strItemID;

		// Removes any earlier icon so repeated calls don't stack icons under the background.
		if ( m_RewardIconObj != null )
		{
			UnityUtil.RemoveSubjectOnParentPanel	( m_RewardIconObj );
			UnityUtil.DestroyIcon					( m_RewardIconObj );
			m_RewardIconObj				= null;
		}
		// The callback may run after this method returns; OnDestroy cancels pending loads for this
		// component.
		ItemLoader.LoadIcon(this, itemId, delegate(IconLoadResult result) 
		{
			m_RewardIconObj				= result.go;

			if ( m_RewardIconObj != null )
			{							
				m_RewardIconObj.transform.parent	= m_tmRewardItemBG.transform;	

				// Every branch below overwrites this default, so it never reaches the icon.
				Vector3 iconScale			= new Vector3( 0.55f , 0.55f , 1.0f );

				if ( GameData.IsCash( itemId ) )
					iconScale	= new Vector3( 0.55f , 0.55f , 0.55f );
				else if ( GameData.IsGold( itemId ) )
					iconScale	= new Vector3( 0.5f , 0.5f , 0.5f );
				else if ( GameData.IsEnergy( itemId ) )
					iconScale	= new Vector3( 0.8f , 0.8f , 0.8f );
				else if ( GameData.IsPearl( itemId ) )
					iconScale	= new Vector3( 0.48f , 0.48f , 1.0f );
				else
					iconScale	= new Vector3( 0.65f , 0.65f , 0.65f );

				Vector3 iconPostion			= new Vector3( 0 , 0 , -0.5f );

				m_RewardIconObj.transform.localScale			= iconScale;
				m_RewardIconObj.transform.localPosition			= iconPostion;

				// Registered with the panel only after it has been parented and placed.
				UnityUtil.AddSubjectOnParentPanel	( m_RewardIconObj );
			}
		}
		, true);
	}

	void SetDefaultText()
	{
		m_textTitle.LocalizedText								= m_data.m_strName;
		m_textSubject.LocalizedText								= "#Mail_SendTitle";

		// German and French subject text gets tighter line spacing.
		if(		Localization.IsDE		||
				Localization.IsFR		)
		{
			m_textSubjectContents.lineSpacing					= 0.75f;
		}
		Localization.SetSpriteText( m_textSubjectContents	, m_fishingMail.m_strContents	);

		m_textDesc.LocalizedText								= string.Empty;

		m_textMailDate.LocalizedText						= "#Mail_SendDate";
		m_textMailDateContents.LocalizedText				= m_fishingMail.m_strDate;

		// The label gets a trailing separator, giving "Reward : " when the key resolves to
		// "Reward".
		m_textRewardTitle.LocalizedText							= Localization.Get( "#FirstScene_Reward" ) + " : ";
		m_textReward.LocalizedText								= m_data.m_strName;

		ShopItemData data										= ShopItemData.Create(m_fishingMail.m_strItemID);

		m_textReward.Color										= ShopInfo.GetGradeColor(data.m_iGrade);
		
		m_gradeManager.SetActive								( false );
		
		// Rods and reels show durability and upgrade instead of a count, and the reward name moves
		// to y = -72.
		if ( GameData.IsRod ( m_fishingMail.m_strItemID ) || GameData.IsReel( m_fishingMail.m_strItemID )	)
		{
			// Repairable items show full durability as "current/max", e.g. "100/100"; others show
			// only "100".
			if( data.m_bRepairable )
				m_textItemDuration.Text				= string.Format ( "{0}/{1}" , data.m_iMaxDuration , data.m_iMaxDuration );
			else
				m_textItemDuration.Text				= string.Format ( "{0}" , data.m_iMaxDuration );
			
			m_textItemDuration.OutlineTextColor		= Color.white;
			m_textItemDuration.OutlineLineColor		= Color.black;
			
			// Upgrade 2 shows "+2"; 0 or less shows nothing.
			if ( m_fishingMail.m_iItemUpgrade > 0 )
				m_textItemUpgrade.Text				= string.Format( "+{0}", m_fishingMail.m_iItemUpgrade);
			else
				m_textItemUpgrade.Text				= string.Empty;

			Vector3 pos								= m_textReward.transform.localPosition;
			pos.y									= -72.0f;
			m_textReward.transform.localPosition	= pos;

			m_textRewardCnt.Text					= string.Empty;
		}
		else if ( GameData.IsPearl( m_fishingMail.m_strItemID ) )
		{	
			if ( m_fishingMail.m_iItemUpgrade > 0 )
				m_gradeManager.SetGrade				( m_fishingMail.m_strItemID, m_fishingMail.m_iItemUpgrade );
			
			m_textRewardCnt.Text					= string.Empty;
		}
		else
		{
			m_textItemUpgrade.Text					= string.Empty;
			m_textItemDuration.Text					= string.Empty;
			// Other items show a count, e.g. 5 becomes "x5".
			m_textRewardCnt.Text					= "x" + m_fishingMail.m_iItemCount.ToString();
		}
		
		m_textBtnTake.LocalizedText				= "#Mail_Receive";
	}

	public void Show()
	{
		StartCoroutine( ShowAfter() );
	}
	
	/// <summary>
	/// The push, the backdrop fade and the panel bring-in all happen one frame after Show is
	/// called.
	/// </summary>
	IEnumerator ShowAfter()
	{
		yield return null;
		
		PopupCameraManager.Push(this, this.GetType().ToString());
		
		m_aniBlack.Show( true );
		
		m_panel.BringIn();
	}

	public void Hide()
	{
		StartCoroutine( HideAfter() );
	}

	/// <summary>
	/// The camera is popped at once and the rest runs a frame later; the close delegate runs before
	/// the dismiss, and DestroyImmediate ends this object, so nothing may use it afterward.
	/// </summary>
	IEnumerator HideAfter()
	{
		PopupCameraManager.Pop( this );
		
		yield return null;
		
		m_delegateClose();

		m_panel.Dismiss();
		
		m_aniBlack.Show( false );
		
		DestroyImmediate( gameObject );
	}

	/// <summary>
	/// The command delegate is told about the take-button press before the request is sent.
	/// </summary>
	void OnBtnTake()
	{
		if ( D.L ) { Debug.Log( "OnBtnRight()" ); }

		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

		m_delegateCommand(true);
		
		TakeItem				();
	}

	void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	/// <summary>
	/// Returns null if the prefab is missing or has no PopupMailDetailCamera; in the second case
	/// the clone is destroyed first.
	/// </summary>
	public static PopupMailDetailCamera Instantiate()
	{
		UnityEngine.Object prefab		= Resources.Load( "UI/PopupPanel/PopupMailDetailCamera" );

		if ( null == prefab )
		{
			if ( D.L ) { Debug.LogError( "Resources.Load(PopupMailDetailCamera) fail" ); }
			return null;
		}

		GameObject clone		= Instantiate( prefab ) as GameObject;

		PopupMailDetailCamera ctrl = clone.GetComponent<PopupMailDetailCamera>();

		if ( null == ctrl )
		{
			if ( D.L ) { Debug.LogError( "Resources.Load(PopupMailDetailCamera) -> GetComponent<PopupMailDetailCamera>() fail" ); }

			Destroy( clone );

			return null;
		}

		return ctrl;
	}

	/// <summary>
	/// For rods and reels, the count passed to the detail popup is replaced by the item's max
	/// durability; an item ID unknown to ShopItemData opens nothing.
	/// </summary>
	void OnSelectItem()
	{
		if ( D.L ) { Debug.Log( "OnSelectItem" ); }

		string itemId			= m_fishingMail.m_strItemID;
        string itemAttr			= m_fishingMail.m_strItemAttr;
		int count				= m_fishingMail.m_iItemCount;
        int itemUp				= m_fishingMail.m_iItemUpgrade;
        
		if ( GameData.IsRod ( itemId ) || GameData.IsReel ( itemId ) )
			count				= ShopItemData.Create( itemId ).m_iMaxDuration;
		
		ShopItemData shopItemData = ShopItemData.CreateOrNull( itemId );
		if ( shopItemData == null )
			return;
		
		PopupItemDetailCamera pop	= PopupItemDetailCamera.Instantiate();
		pop.m_delHide				= delegate(PopupItemDetailCamera p) {};
		pop.Show					( itemId, count, -1, itemUp, itemAttr, Box.Shop );
	}

	void TakeItem()
	{
		string itemId		= m_fishingMail.m_strItemID;
		
		// A pearl needs a free socket slot; with 5 slots and 5 socket items, 5 < 6 holds, so the
		// full-slot popup opens and no request is sent.
		if ( GameData.IsPearl(itemId) )
		{
			if ( UserInfo.Data.m_iSlotSocket < UserInfo.ListSocketItems.Count + 1 )
			{
				Popup_FullPearlSlot();
				return;
			}
		}
		
		FishingReqTakeMailItem2 req		= new FishingReqTakeMailItem2();
		// The UID list is comma-terminated, so UID 123 is sent as "123,".
		req.m_strTakeMailUIDS			= string.Format("{0},", m_fishingMail.m_nMailUID);
		
		PhpManager.Instance.SendRequest(req, delegate(FishingResTakeMailItem2 res)
		{
			if ( res.IsReturnFail )
			{
				PopupCamera.ShowProtocolErrorMsg( res );
				return;
			}

			// On a full-slot reply, the mail UID is replaced by the one the server returns and the
			// take button stays enabled, so a retry uses the new UID.
			if ( res.m_bFullSlotMailReceived )
			{
				m_fishingMail.m_nMailUID		= res.m_nFullSlotMailUID;
				Popup_FullSlot();
				return;
			}

			// Disabled before SetComplete so the button can't send a second request for the same
			// mail.
			m_btnTakeItem.controlIsEnabled	= false;

			SetComplete();
			
			if(m_delReceive != null)
				m_delReceive();
		});
	}

	/// <summary>
	/// Choosing yes hides the prompt and opens the inventory through m_delGoMyInven if one is set;
	/// choosing no only hides it.
	/// </summary>
	void Popup_FullSlot()
	{
		PopupCamera popup		= PopupCamera.Instantiate();
		Localization.SetSpriteText( popup.m_textContents	, "#GachaFullSlotMsg" );
		Localization.SetSpriteText( popup.m_buttonYes		, "#GachaFullSlotOK" );

		popup.m_buttonYes.LocalizedText = "#GachaFullSlotOK";
		if ( D.L ) { Debug.LogWarning( "ButtonYes" ); }

		popup.m_delegateHide	= delegate(PopupCamera p) {};
		popup.m_delegateCommand	= delegate(PopupCamera p, bool yes) {
			popup.Hide();
			if ( yes == true && m_delGoMyInven != null )
			{
				if ( D.L ) { Debug.LogError( "OnMyInven" ); }
				m_delGoMyInven();
			}
		};
		popup.Show				();
	}

	void Popup_FullPearlSlot()
	{
		PopupCamera popup		= PopupCamera.Instantiate();
		Localization.SetSpriteText( popup.m_textContents	, "#PearlFullSlotMsg" );
		Localization.SetSpriteText( popup.m_buttonYes		, "#PearlFullSlotOK" );
		
		popup.m_buttonYes.LocalizedText = "#PearlFullSlotOK";
		if ( D.L ) { Debug.LogWarning( "ButtonYes" ); }
		
		popup.m_delegateHide	= delegate(PopupCamera p) {};
		popup.m_delegateCommand	= delegate(PopupCamera p, bool yes) {
			popup.Hide();
			if ( yes == true && m_delGoMyInven != null )
			{
				if ( D.L ) { Debug.LogError( "OnMyInven" ); }
				// Same flow as Popup_FullSlot, but it sets this flag before going to the
				// inventory.
				PearlTutInfo.Instance.m_bOpenPearlBag = true;
				m_delGoMyInven();
			}
		};
		popup.Show				();
	}

	/// <summary>
	/// Hides the row's item, energy and reply buttons whatever the item type, shows the inactive
	/// placeholder, then hides this popup and shows the notice.
	/// </summary>
	public void SetComplete()
	{
		m_listMailItem.m_btnTakeItem.controlIsEnabled = false;
		UnityUtil.SetLayerRecursively(m_listMailItem.m_btnTakeItem.gameObject , UnityLayer.Hide);

		m_listMailItem.m_btnTakeEnergy.controlIsEnabled = false;
		UnityUtil.SetLayerRecursively(m_listMailItem.m_btnTakeEnergy.gameObject , UnityLayer.Hide);

		m_listMailItem.m_btnReplyEnergy.controlIsEnabled = false;
		UnityUtil.SetLayerRecursively(m_listMailItem.m_btnReplyEnergy.gameObject , UnityLayer.Hide);

		UnityUtil.SetLayerRecursively(m_listMailItem.m_objInactiveBtn , UnityLayer.Show_NoInput);

		m_btnTakeItem.controlIsEnabled = false;
		UnityUtil.SetLayerRecursively(m_btnTakeItem.gameObject , UnityLayer.Hide);

		Hide();
		PopupCamera.InstantiateSimpleTitle( "#PopupTitle_Notice" , "#MAIL_ITEM_GET" , null );
	}

	void OnDestroy()
	{
		// Stops a pending icon load so its callback can't touch this destroyed object.
		ItemLoader.CancelLoadIcon( this );
	}
}
