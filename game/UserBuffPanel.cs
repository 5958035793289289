/*
 * Lists the type-1 buff definitions as UserBuffListItem rows in a scroll list, and acts as the
 * topbar showing gold and cash while visible. Awake filters the definitions and creates one row
 * per definition, once. RefreshUI re-sorts the definitions and re-fills the rows by index with the
 * player's server records, and rows call it back when their timers expire. Selecting a row opens a
 * buy popup or a notice depending on its state; a confirmed purchase goes through SendBuyBuff to
 * the server, whose reply triggers another refresh. OnShow must run before the topbar position
 * methods, since it sets the camera they use.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class UserBuffPanel : MonoBehaviour, ITopbar
{
	/// <summary>
	/// Filtered buff definitions. RefreshUI sorts this list in place, so its order changes between
	/// refreshes while the row objects stay where they are.
	/// </summary>
	List<GuildBuffData>			m_listBuffData;
	List<UserBuffListItem>		m_listBuffItem;
	/// <summary>
	/// Guards CreateBuffListItem, which can run only once because it destroys the row template.
	/// </summary>
	bool						m_bBuffListItemCreated;

	public Transform			m_tmBGGold;				// Gold 의 상위 Transform. Panel에서 찾아둔 것.
	public Transform			m_tmBGCash;				// Cash 의 상위 Transform. Panel에서 찾아둔 것.
	public SpriteText			m_textGold;				// 상단 표시용
	public SpriteText			m_textCash;				// 상단 표시용

	public GameObject			m_objBuffListItem;
	public UIScrollList			m_sclListBuff;

	Camera						m_cam;
	Transform					m_tmIconGold;
	Transform					m_tmIconCash;




	#region MonoBehaviour
	void Awake()
	{
		m_listBuffData	= new List<GuildBuffData>();

		foreach ( GuildBuffData buffData in GameData.ListGuildBuff )
		{
			// 여기서는 B1만 표시한다.
			if ( buffData.m_iType != 1 )
				continue;

			m_listBuffData.Add( buffData );
		}

		m_listBuffItem			= new List<UserBuffListItem>();
		m_bBuffListItemCreated	= false;

		UnityUtil.SetButtonScript( this );

		CreateBuffListItem();
	}


	/// <summary>
	/// Creates rows from m_objBuffListItem, wires each row's selection and refresh callbacks to
	/// this panel, and fills each row with its definition and server record. A definition whose row
	/// cannot be created, or whose row lacks the component, gets no row.
	/// </summary>
	void CreateBuffListItem()
	{
		if ( m_bBuffListItemCreated )
		{
			D.Log("BuffListItems are already created.");
			return;
		}

		if ( GameData.ListGuildBuff.Count == 0 )
		{
			D.LogError("No GameData.");
			return;
		}

		m_listBuffItem.Clear();

		foreach ( GuildBuffData buffData in m_listBuffData )
		{
			IUIListObject obj = m_sclListBuff.CreateItem(m_objBuffListItem);
			if ( obj == null )
			{
				D.LogError("ScrollList.CreateItem() is null.");
				continue;
			}

			UserBuffListItem item = obj.gameObject.GetComponent<UserBuffListItem>();
			if ( item == null )
			{
				D.LogError( "GetComponent<UserBuffListItem>() is null." );
				continue;
			}

			FishingUserBuff buffServer = UserInfo.GetUserBuff( buffData.m_id );

			// Init clears any earlier state before the real data is set.
			item.Init();
			item.m_delOnSelect = DelegateSelectBuffItem;
			item.m_delRefresh = RefreshUI;

			item.SetData(buffData, buffServer);

			m_listBuffItem.Add(item);
		}

		// 리스트를 만들어두고, 필요에 따라서 model만 바꿔가면서 데이터를 표시한다.
		// 모션도 없고 애니메이션도 없다. 참고로 new2013 에서는 그렇게 하고 있다.
		Destroy( m_objBuffListItem );

		m_bBuffListItemCreated = true;
	}



	

	/// <summary>
	/// Stores the first UI camera for the screen-position methods, registers this panel as topbar,
	/// refreshes the rows and scrolls back to the top.
	/// </summary>
	public void OnShow()
	{
		m_cam = UIManager.instance.uiCameras[0].camera;
		GParticleCamera.PushTopbar( this );
		RefreshUI();

		m_sclListBuff.ScrollListTo( 0 );
		m_sclListBuff.UpdateCamera();
	}


	public void OnHide()
	{
		GParticleCamera.PopTopbar( this );
	}



	/// <summary>
	/// Rows are reused: after sorting, row i receives definition i, so a row may show a different
	/// buff than before. Requires at least as many rows as definitions. Also called by each row's
	/// m_delRefresh and after every purchase reply.
	/// </summary>
	public void RefreshUI()
	{
		m_listBuffData.Sort( DelegateBuffSort );

		for ( int i = 0; i < m_listBuffData.Count; ++ i )
		{
			GuildBuffData buffData = m_listBuffData[ i ];
			UserBuffListItem listItem = m_listBuffItem[ i ];

			// 해당 아이템에 관한 서버의 정보를 얻는다.
			FishingUserBuff buffServer = UserInfo.GetUserBuff( buffData.m_id );

			listItem.SetData( buffData, buffServer );
		}
	}



	void Start()
	{

	}


	void Update()
	{

	}
	#endregion





	/// <summary>
	/// Routes by row state. Cash and Ticket open the buy popup with DelegatePopupUserBuffBuy as its
	/// command. Active opens the same popup without a command. The Guild states show notices.
	/// InvalidData, or null data, does nothing.
	/// </summary>
	void DelegateSelectBuffItem(UserBuffListItem item)
	{
		if ( item == null || item.BuffData == null )
			return;

		D.Log("DelegateSelectBuffItem()  id=" + item.BuffData.m_id);

		GuildBuffData buffData = item.BuffData;
		FishingUserBuff buffServer = item.BuffServer;

		switch ( item.State )
		{
		case UserBuffListItem.BuffState.Cash   :
		case UserBuffListItem.BuffState.Ticket :
		{
			PopupUserBuffBuyCamera popup = PopupUserBuffBuyCamera.Instantiate();
			popup.Init( item );
			popup.m_delCommand = DelegatePopupUserBuffBuy;
			popup.Show();
		}
		break;

		case UserBuffListItem.BuffState.Guild  :
		case UserBuffListItem.BuffState.TicketGuild :
			PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#UserBuff_Cannot_Buy", null);
			break;

		case UserBuffListItem.BuffState.ActiveGuild :
			PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#UserBuff_Paused", null);
			break;

		case UserBuffListItem.BuffState.Active :
		{
			PopupUserBuffBuyCamera popup = PopupUserBuffBuyCamera.Instantiate();
			popup.Init( item );
			popup.Show();
		}
		break;
		}
	}


	/// <summary>
	/// Second step after the buy popup. Cash asks for confirmation: with enough cash (for example a
	/// price of 100 with 100 cash held), Yes sends the purchase; with less, Yes opens the in-app
	/// cash shop. Ticket skips confirmation and sends at once. Other states are ignored.
	/// </summary>
	void DelegatePopupUserBuffBuy(UserBuffListItem listItem)
	{
		if ( listItem == null )
		{
			D.LogError("Invalid Acess. listItem is null.");
			return;
		}

		if ( listItem.State == UserBuffListItem.BuffState.Cash )
		{
			PopupCamera popup = PopupCamera.Instantiate();

			if ( listItem.BuffData.m_iCashPriceUser <= UserInfo.Data.m_iCash )
			{
				popup.m_textContents.LocalizedText = Localization.Get("#ConsumeCashDesc", new object[]{ 
					Localization.GetRealCurrency(listItem.BuffData.m_iCashPriceUser)});

				popup.m_delegateCommand = (p, yes) => 
				{
					popup.Hide();

					if ( yes )
						SendBuyBuff(listItem);
				};

				popup.m_buttonYes.LocalizedText = "#ButtonOK";
				popup.m_textTitle.LocalizedText = "#Guild_Buff_Buy_Cash";
			}
			else
			{
				popup.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughCash";
				popup.m_delegateCommand = (p, yes) => 
				{
					popup.Hide();

					if ( yes )
						GameData.PoupShowInAppCashShop(null);
				};

				popup.m_buttonYes.LocalizedText = "#Guild_Buff_Buy_button";
				popup.m_textTitle.LocalizedText = "#ErrorGuild_Notenough_Cash";
			}

			UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Show_Input);

			popup.m_delegateHide = ( a ) =>
			{
				// do nothing
			};

			popup.Show();
		}
		else if ( listItem.State == UserBuffListItem.BuffState.Ticket )
		{
			SendBuyBuff(listItem);
		}
	}

	/// <summary>
	/// Cash purchases pay with a fixed currency item ID and the buff's cash price. Ticket purchases
	/// spend one of the buff's ticket item. Any other state builds no request and sends nothing.
	/// </summary>
	void SendBuyBuff(UserBuffListItem item)
	{
		if ( item == null || item.BuffData == null )
		{
			return;
		}

		FishingReqUserBuffBuy req = null;

		if ( item.State == UserBuffListItem.BuffState.Cash )
		{
			req = new FishingReqUserBuffBuy();
			req.m_iBuffID				= item.BuffData.m_id;
			req.m_currency.m_strItemID	= "Ie_9999_01";
			req.m_currency.m_iCount		= item.BuffData.m_iCashPriceUser;
		}
		else if ( item.State == UserBuffListItem.BuffState.Ticket )
		{
			req = new FishingReqUserBuffBuy();
			req.m_iBuffID				= item.BuffData.m_id;
			req.m_currency.m_strItemID  = item.BuffData.m_strUserTicketID;
			req.m_currency.m_iCount		= 1;	// 이 티켓은 무조건 1장이 동일한 아이템에
		}

		if ( req != null )
		{
			// Input stays locked until the reply arrives. Both the failure and the success path
			// unlock first, then refresh the rows, reset the equipment ability and refresh
			// InGameEquipUI3.
			UIManager.SafeLockInput();

			PhpManager.Instance.SendRequest( req, delegate(FishingResUserBuffBuy res) {
				UIManager.SafeUnlockInput();
				
				if ( res.IsReturnFail )
				{
					PopupCamera.ShowProtocolErrorMsg( res );
					RefreshUI();
					
					EquipInfo.ResetAbility();
					InGameEquipUI3.Refresh();
					return;
				}
				
				// 성공
				// sound here
				SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);

				PopupCamera popup = PopupCamera.Instantiate();
				popup.m_textContents.LocalizedText = "#Guild_Buff_Activated";
				popup.m_buttonYes.LocalizedText = "#ButtonOK";
				popup.m_textTitle.LocalizedText = "#BuyComplete";
				UnityUtil.SetLayerRecursively( popup.m_buttonNo, UnityLayer.Hide );
				
				popup.m_delegateHide = ( a ) => {
					// do nothing
				};
				
				popup.m_delegateCommand = ( a, b ) => {
					popup.Hide();
				};
				
				popup.Show();
				
				RefreshUI();

				EquipInfo.ResetAbility();
				InGameEquipUI3.Refresh();

				++ PopupUserBuffShopCamera.buyCount;
			});
		}
	}
	
	void OnToolTipPress()
	{
		D.LogError("OnToolTipPress");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		string temp = Localization.Get("#UserBuff_Tooltip");
		
		GParticleCamera.ShowToolTip(temp, this.transform, TextAnchor.MiddleRight);
	}
	

	/// <summary>
	/// Also removes the panel from the topbar when it is destroyed.
	/// </summary>
	void OnDestroy()
	{
		OnHide();
	}







	#region ITopbar

	public	Component	GetComponent()
	{
		return this;
	}


	/// <summary>
	/// Looks up the Icon_Gold child once and caches it; until the child is found, the gold
	/// background's position is used. Converts to screen space through m_cam, which OnShow sets.
	/// </summary>
	public	Vector3		GetGoldScreenPos()
	{
		Vector3 src = m_tmBGGold.position;

		if ( m_tmIconGold == null )
		{
			if ( true == UnityUtil.GetChild(m_tmBGGold, "Icon_Gold", out m_tmIconGold ) )
			{
				src = m_tmIconGold.position;
			}
		}
		else
		{
			src = m_tmIconGold.position;
		}

		return 	m_cam.WorldToScreenPoint( src );
	}

	/// <summary>
	/// Same lazy lookup and fallback as GetGoldScreenPos, for the Icon_Cash child under the cash
	/// background.
	/// </summary>
	public	Vector3		GetCashScreenPos()
	{
		Vector3 src = m_tmBGCash.position;

		if ( m_tmIconCash == null )
		{
			if ( true == UnityUtil.GetChild(m_tmBGCash, "Icon_Cash", out m_tmIconCash ) )
			{
				src = m_tmIconCash.position;
			}
		}
		else
		{
			src = m_tmIconCash.position;
		}

		return 	m_cam.WorldToScreenPoint( src );
	}

	/// <summary>
	/// This topbar shows no XP, energy or guild values, so those getters return zero and the
	/// matching setters do nothing.
	/// </summary>
	public	Vector3		GetXpScreenPos() { return Vector3.zero; }
	public	Vector3		GetEnergyScreenPos() { return Vector3.zero; }


	/// <summary>
	/// Writes gold and cash with group separators, for example 1234567 as "1,234,567" in a culture
	/// using commas. SetGold and SetCash later parse these values back.
	/// </summary>
	public void			SetShow()
	{
		m_textGold.Text = string.Format("{0:n0}", UserInfo.Data.m_iGold);
		m_textCash.Text = string.Format("{0:n0}", UserInfo.Data.m_iCash);

		ResizeTextSize( m_textGold );
		ResizeTextSize( m_textCash );
	}
	
	
	/// <summary>
	/// A value that wraps onto more lines is shrunk to a single line. Otherwise the default
	/// character size 5.5 is restored, so a shrink from a longer earlier value does not persist.
	/// </summary>
	void ResizeTextSize( SpriteText text )
	{
		if ( text == null )
		{
			D.LogError("text is null!!");
			return;
		}

		if ( text.GetDisplayLineCount() > 1 )
			Localization.ResizeToSinglelineText( text, text.Text );
		else
		{
			text.SetCharacterSize( 5.5f );
			text.ResizeByLineCount(1);
		}
	}


	public	void		SetGold()
	{
		// Parses the previous value back from the displayed "n0" text, so the display must hold a
		// plain integer with the current culture's group separators.
		string goldText		= m_textGold.Text.Replace(",", string.Empty);
		int goldPrev 		= int.Parse(goldText, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
		int goldCurrent		= UserInfo.Data.m_iGold;
		
		StartCoroutine( SetGoldAfter(goldPrev, goldCurrent) );
	}
	
	public	void		SetCash()
	{
		// Same parse-back as SetGold: "12,345" becomes 12345, which is the start value of the
		// count-up to the current cash.
		string cashText 	= m_textCash.Text.Replace(",", string.Empty);
		int cashPrev 		= int.Parse(cashText, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
		int cashCurrent 	= UserInfo.Data.m_iCash;
		StartCoroutine( SetCashAfter(cashPrev, cashCurrent) );
	}


	/// <summary>
	/// Counts the displayed gold from start to end over one second of real time, unaffected by
	/// Time.timeScale, with ExponentialOut easing. The loop body runs at least once. The final
	/// assignment sets the exact end value, since the last frame's ratio can pass 1.
	/// </summary>
	IEnumerator SetGoldAfter(int start, int end)
	{
		SpriteText t 		= m_textGold;
		
		float last = Time.realtimeSinceStartup;
		float life = 1.0f;
		float delta = 0f;
		do
		{
			delta = Time.realtimeSinceStartup - last;
			float r = ((float)(delta) / (float)(life));
			// Gold interpolates through InterpolationD into a long, while SetCashAfter uses
			// Interpolation into an int.
			long cur = (long)UnityUtil.InterpolationD(EZAnimation.EASING_TYPE.ExponentialOut, r, 1.0f, start, end);
			t.Text = string.Format("{0:n0}", cur);
			ResizeTextSize( t );
			yield return null;
			
		} while ( delta < life );
		
		t.Text = string.Format("{0:n0}", end);
		ResizeTextSize( t );
	}
	
	/// <summary>
	/// Same one-second eased count as SetGoldAfter, applied to the cash text.
	/// </summary>
	IEnumerator SetCashAfter(int start, int end)
	{
		SpriteText t 		= m_textCash;
		
		float last = Time.realtimeSinceStartup;
		float life = 1.0f;
		float delta = 0f;
		do
		{
			delta = Time.realtimeSinceStartup - last;
			float r = ((float)(delta) / (float)(life));
			int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ExponentialOut, r, 1.0f, start, end);
			t.Text = string.Format("{0:n0}", cur);
			ResizeTextSize( t );
			yield return null;
			
		} while ( delta < life );
		
		t.Text = string.Format("{0:n0}", end);
		ResizeTextSize( t );
	}
	

	public	void		SetExp() { }
	public	void		SetEnergy() { }
	
	public	Vector3		GetGuildGoldPos() { return Vector3.zero; }
	
	public	Vector3		GetGuildPointPos() { return Vector3.zero; }
	
	public	void		SetGuildGold(){}
	
	public	void		SetGuildPoint(){}
	
	#endregion






	/// <summary>
	/// Comparison for List.Sort. Buffs whose next-buy date is still ahead come first, earliest date
	/// first; all others, including buffs with no server record, fall back to m_iShopOrder. For
	/// example, x without a record and y due in one hour returns 1, so y sorts before x. Two buffs
	/// that are both past their dates compare by shop order.
	/// </summary>
	int DelegateBuffSort(GuildBuffData x, GuildBuffData y)
	{
		// 서버에 있으면서 쿨타임 중인 것 ( A )
		// 서버에 없거나 서버에 있지만 현재 시간보다 지난 것 ( B )
		// A > B
		FishingUserBuff xBuff = UserInfo.GetUserBuff( x.m_id );
		FishingUserBuff yBuff = UserInfo.GetUserBuff( y.m_id );

		DateTime now = DateTime.Now;
	
		if ( xBuff == null && yBuff != null )
		{
			DateTime yDate = UnityUtil.SafeDateParse( yBuff.m_strNextBuyDate );
			if ( yDate > now )
				return 1;
		}
		else if ( xBuff != null && yBuff == null )
		{
			DateTime xDate = UnityUtil.SafeDateParse( xBuff.m_strNextBuyDate );
			if ( xDate > now )
				return -1;
		}
		else if ( xBuff != null && yBuff != null )
		{
			DateTime xDate = UnityUtil.SafeDateParse( xBuff.m_strNextBuyDate );
			DateTime yDate = UnityUtil.SafeDateParse( yBuff.m_strNextBuyDate );


			// Both still cooling: the one whose next-buy date comes first sorts first.
			if ( xDate > now && yDate > now )
				return xDate.CompareTo( yDate );
			else if ( xDate > now && yDate <= now )
				return -1;
			else if ( xDate <= now && yDate > now )
				return 1;
		}


		return x.m_iShopOrder.CompareTo( y.m_iShopOrder );
	}
}
