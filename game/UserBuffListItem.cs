/*
 * Shows one purchasable buff as a list row. SetData stores the static buff definition and the
 * server's purchase record, and CheckBuffState derives a BuffState from them, the player's ticket
 * stock and the current time. RefreshUI then sets the texts, toggles the layout objects and loads
 * the buff icon. The buff icon and the ticket icon load asynchronously through ItemLoader; each
 * reloads only when its ID changes, and its ID, object and coroutine are kept in fields so a later
 * SetData can cancel or reuse it. Update polls the time-limited states every frame and, when a
 * deadline passes, re-evaluates the row and calls m_delRefresh so the owner can refresh its whole
 * list.
 */
using UnityEngine;
using System;


public class UserBuffListItem : MonoBehaviour
{
	public delegate void DelegateOnSelect(UserBuffListItem item);
	public delegate void DelegateRefreshPanel();


	/// <summary>
	/// Display state chosen by CheckBuffState. Cash and Ticket are the purchasable states, paid
	/// with cash or with a held ticket. Active means the buff was bought and its cool date is still
	/// ahead. The Guild variants apply while the server record's stop date is still ahead.
	/// InvalidData means there is no buff data.
	/// </summary>
	public enum BuffState
	{
		InvalidData = 0,
		Cash,
		Active,
		ActiveGuild,
		Guild,
		Ticket,
		TicketGuild,
	}


	public SpriteRoot	m_imgBGListItem;
	public SpriteRoot	m_imgBGBuffIcon;
	public SpriteRoot	m_imgBGBuffName;
	public SpriteText	m_textBuffName;
	public SpriteText	m_textCash;
	public SpriteText	m_textTimer;
	public SpriteText	m_textIconValue;
	public Transform	m_tmBGIcon;
	public Transform	m_tmName;
	public Transform	m_tmBGCash;
	public Transform	m_tmBGTimer;
	public GameObject	m_objBGIconActive;
	public GameObject	m_objBGCash;
	public GameObject	m_objBGTimer;
	public GameObject	m_objTimerActive;
	public GameObject	m_objTimerCooltime;
	public GameObject	m_objCashIcon;


	BuffState			m_eState;
	GuildBuffData		m_buffData;
	FishingUserBuff		m_buffServer;
	/// <summary>
	/// ID of the icon that is loaded or loading. LoadIcon compares it with the buff's icon ID and
	/// reloads only on a change; it is reset to empty when the icon is destroyed or fails to load.
	/// </summary>
	string				m_strIconID = string.Empty;
	GameObject			m_objIcon;
	bool				m_bOnLoadingIcon = false;

	string				m_strTicketIconID = string.Empty;
	GameObject			m_objTicketIcon;
	bool				m_bOnLoadingTicketIcon = false;
	/// <summary>
	/// Player's inventory item for the buff's ticket ID, looked up again on every CheckBuffState. A
	/// count of zero is treated the same as having no ticket.
	/// </summary>
	FishingItem			m_ticket;
	Coroutine			m_cLoadingIcon;
	Coroutine			m_cLoadingTicketIcon;

	/// <summary>
	/// Both delegates start as empty methods, so OnClick and Update can invoke them even when no
	/// owner has assigned a handler.
	/// </summary>
	public DelegateOnSelect		m_delOnSelect = delegate(UserBuffListItem a)	{ };
	public DelegateRefreshPanel	m_delRefresh = delegate() { };




	/// <summary>
	/// Row background, icon tint and text colours. LayoutItems and ResetIconColor choose between
	/// the normal and active pairs by state.
	/// </summary>
	static Color COLOR_ITEM_BG_NORMAL	= new Color( 0.11764706f, 0.5921569f, 0.8745098f, 1 );
	static Color COLOR_ITEM_BG_ACTIVE	= new Color( 0.42745098f, 0.42745098f, 0.42745098f, 1 );
	static Color COLOR_NORMAL			= new Color( 0.7764706f, 0.7764706f, 0.7764706f, 1 );
	static Color COLOR_ACTIVE			= new Color( 0.18039216f, 0.9529412f, 0.7372549f, 1 );
	static Color COLOR_TEXT_LINE		= new Color( 0.10980392f, 0.105882354f, 0.1764706f, 1 );
	static Color COLOR_TEXT_NORMAL		= Color.white;
	static Color COLOR_TEXT_ACTIVE		= new Color( 0.83137256f, 1, 0.9490196f );
	static Color COLOR_TEXT_CASH		= new Color(0.57254905f, 0.7764706f, 0.5019608f, 1f);
	static Color COLOR_TEXT_TICKET		= new Color(1f, 1f, 1f, 1f);





	public BuffState State				{ get { return m_eState; } }
	public GuildBuffData BuffData		{ get { return m_buffData; } }
	public FishingUserBuff BuffServer	{ get { return m_buffServer; } }
	public GameObject IconObject		{ get { return m_objIcon; } }
	public GameObject IconTicketObject	{ get { return m_objTicketIcon; } }





	#region MonoBehaviour
	void Awake()
	{
		UnityUtil.SetButtonScript( this );
	}


	/// <summary>
	/// Only the buff icon load is tracked here; m_bOnLoadingIcon is true from LoadIcon's request
	/// until its callback runs.
	/// </summary>
	void OnDestroy()
	{
		if ( m_bOnLoadingIcon )
		{
			ItemLoader.CancelLoadIcon( this );
			m_bOnLoadingIcon = false;
			m_strIconID = string.Empty;
		}
	}
	#endregion




	/// <summary>
	/// Clears the row. With null data, CheckBuffState removes the ticket icon and sets InvalidData,
	/// and LoadIcon then destroys the buff icon.
	/// </summary>
	public void Init()
	{
		SetData( null );
	}


	/// <summary>
	/// buffServer is null when the player has no server record for this buff, which CheckBuffState
	/// treats as never bought. The state must be derived before RefreshUI, because texts, layout
	/// and icon colour all switch on it.
	/// </summary>
	public void SetData(GuildBuffData buffData, FishingUserBuff buffServer = null)
	{
		m_buffData = buffData;
		m_buffServer = buffServer;
		CheckBuffState();

		RefreshUI();
	}


	/// <summary>
	/// With null data the ticket icon is removed and the state becomes InvalidData. Otherwise the
	/// ticket icon is loaded only when a ticket with a positive count is held; if none is held, any
	/// earlier ticket icon object is left for LayoutItems to hide.
	/// </summary>
	void CheckBuffState()
	{
		if ( m_buffData == null )
		{
			LoadTicketIcon();
			m_eState = BuffState.InvalidData;
			return;
		}

		// A missing ticket and a ticket with count 0 both make ticketExist false. For example, a
		// count of 0 leads to Cash rather than Ticket once no cool time remains.
		m_ticket = UserInfo.Instance.FindItem(m_buffData.m_strUserTicketID);

		bool ticketExist = ( m_ticket != null && m_ticket.m_iCount > 0 );

		if (ticketExist)
		{
			LoadTicketIcon();
		}

		if ( m_buffServer != null )
		{
			DateTime stopDate = UnityUtil.SafeDateParse( m_buffServer.m_strStopDate );
			DateTime coolDate = UnityUtil.GetLeftTimeDate( m_buffServer.m_iLeftEndDate, stopDate );
			DateTime curDate = DateTime.Now;

			// Stop date still ahead: the guild-side states apply. ActiveGuild is chosen only if
			// the date derived from m_iLeftEndDate relative to now is also ahead. Otherwise the
			// row is Guild, or TicketGuild when a ticket is held.
			TimeSpan t = stopDate - curDate;
			if ( t > TimeSpan.Zero )
			{
				DateTime stopDateReal = UnityUtil.GetLeftTimeDate( m_buffServer.m_iLeftEndDate, curDate );
				TimeSpan t2 = stopDateReal - curDate;
				if ( t2 > TimeSpan.Zero )
				{
					m_eState = BuffState.ActiveGuild;
				}
				else
				{
					if (ticketExist)
					{
						m_eState = BuffState.TicketGuild;
					}
					else
						m_eState = BuffState.Guild;
				}
			}
			else
			{
				// Stop date has passed, so the derived cool date decides. While the cool date is
				// ahead the buff is Active; once it passes, the buff can be bought again, with a
				// ticket if one is held.
				t = coolDate - curDate;
				if ( t > TimeSpan.Zero )
				{
					m_eState = BuffState.Active;
				}
				else
				{
					if (ticketExist)
					{
						m_eState = BuffState.Ticket;
					}
					else
					{
						m_eState = BuffState.Cash;
					}

				}
			}
		}
		else
		{
			// [#35938]. 한 번도 구입을 한 적이 없는 상태에서 구입 가능여부로 먼저 체크하면
			// 구입하자마자 쿨타임 상태가 됐다가 사라진다. 그래서 아래와 같이 순서를 만들었다.
			if (ticketExist)
			{
				m_eState = BuffState.Ticket;
			}
			else
			{
				m_eState = BuffState.Cash;
			}
		}
	}





	/// <summary>
	/// Order matters. SetTexts reads m_ticket, which CheckBuffState set, and LoadIcon calls
	/// ResetIconColor, which reads m_eState.
	/// </summary>
	public void RefreshUI()
	{
		SetTexts();
		LayoutItems();
		LoadIcon();
	}


	/// <summary>
	/// The buff name is set even for null data, before the early return.
	/// </summary>
	void SetTexts()
	{
		m_textBuffName.LocalizedText = Localization.GetGuildBuffName(m_buffData);

		if ( m_buffData == null )
		{
			return;
		}



		// The percent is truncated, not rounded: m_fOptionPercent 0.255 gives 25.5, which is cast
		// to 25 and shown as "25%".
		string percent = string.Format("{0}%", (int)( m_buffData.m_fOptionPercent * 100.0f ));
		m_textIconValue.Text = percent;

		switch ( m_eState )
		{
		case BuffState.Ticket:
		case BuffState.TicketGuild:
			// 초깨 조건에 ticketExist를 추가해서 항상 true임
			// 따라서 ticket객체는 null이 될 수 없음
			m_textCash.Color = COLOR_TEXT_TICKET;
			m_textCash.Text = "x" + m_ticket.m_iCount;
			break;
		case BuffState.Cash:
		case BuffState.Guild:
			m_textCash.Color = COLOR_TEXT_CASH;
			m_textCash.Text = Localization.GetRealCurrency( m_buffData.m_iCashPriceUser  );
			break;
		// This placeholder is replaced on the next frame by the countdown in Update.
		case BuffState.Active:
			m_textTimer.Text = "00:00:00";
			break;
		case BuffState.ActiveGuild:
			// TimeSpan.Hours is only the hours component, so 1 day 2 h 3 min 4 s left shows as
			// 02:03:04.
			DateTime leftEndDate = UnityUtil.GetLeftTimeDate(m_buffServer.m_iLeftEndDate);
			TimeSpan t3 = leftEndDate - DateTime.Now;
			string leftTime = string.Format("{0:00}:{1:00}:{2:00}", t3.Hours, t3.Minutes, t3.Seconds);
			m_textTimer.Text = leftTime;
			break;
		}
	}


	/// <summary>
	/// Builds "name +N%" from the localization key formed with the option ID. For example, percent
	/// 0.25 gives "&lt;name&gt; +25%".
	/// </summary>
	string GetLocalizedBuffName()
	{
		if ( m_buffData == null )
			return "Invalid Data";

		string name = Localization.Get( "#S7_OptionNameOnly_" + m_buffData.m_strOptionID );
		return string.Format( "{0} +{1}%", name, (int)( m_buffData.m_fOptionPercent * 100.0f ) );
	}


	/// <summary>
	/// InvalidData has no case, so the objects keep whatever layout the previous state left. Ticket
	/// states swap the cash icon for the ticket icon in the same slot. The Guild variants show the
	/// active icon background on the grey item background.
	/// </summary>
	public void LayoutItems()
	{
		switch ( m_eState )
		{
		case UserBuffListItem.BuffState.Ticket:

			m_objBGCash.SetActive(true);
			m_imgBGListItem.Color = COLOR_ITEM_BG_NORMAL;
			m_objCashIcon.SetActive(false);
			GameObjectUtil.SmartActive(m_objTicketIcon, true);

			m_objBGIconActive.SetActive(false);
			m_objBGTimer.SetActive(false);
			break;
			
		case UserBuffListItem.BuffState.TicketGuild:

			m_objBGIconActive.SetActive(true);
			m_objBGCash.SetActive(true);
			m_imgBGListItem.Color = COLOR_ITEM_BG_ACTIVE;
			m_objCashIcon.SetActive(false);
			GameObjectUtil.SmartActive(m_objTicketIcon, true);

			m_objBGTimer.SetActive(false);
			break;

		case UserBuffListItem.BuffState.Cash:

			m_objBGCash.SetActive( true );
			m_imgBGListItem.Color = COLOR_ITEM_BG_NORMAL;
			m_objCashIcon.SetActive(true);
			GameObjectUtil.SmartActive(m_objTicketIcon, false);

			m_objBGIconActive.SetActive( false );
			m_objBGTimer.SetActive( false );
			break;

		case UserBuffListItem.BuffState.Guild:

			m_objBGIconActive.SetActive( true );
			m_objBGCash.SetActive( true );
			m_imgBGListItem.Color = COLOR_ITEM_BG_ACTIVE;
			m_objCashIcon.SetActive(true);
			GameObjectUtil.SmartActive(m_objTicketIcon, false);

			m_objBGTimer.SetActive( false );
			break;

		// Active and ActiveGuild share the timer background but show different timer objects, and
		// both hide the price area.
		case UserBuffListItem.BuffState.Active:

			m_objBGTimer.SetActive( true );
			m_objTimerActive.SetActive( true );
			m_imgBGListItem.Color = COLOR_ITEM_BG_NORMAL;

			m_objBGIconActive.SetActive( false );
			m_objBGCash.SetActive( false );
			m_objTimerCooltime.SetActive( false );
			break;

		case UserBuffListItem.BuffState.ActiveGuild:

			m_objBGIconActive.SetActive( true );
			m_objBGTimer.SetActive( true );
			m_objTimerCooltime.SetActive( true );
			m_imgBGListItem.Color = COLOR_ITEM_BG_ACTIVE;

			m_objBGCash.SetActive( false );
			m_objTimerActive.SetActive( false );
			break;
		}
	}


	/// <summary>
	/// The icon is reloaded only when the buff's icon ID differs from m_strIconID; otherwise only
	/// its colour is refreshed for the new state.
	/// </summary>
	void LoadIcon()
	{
		if ( m_eState == BuffState.InvalidData )
		{
			DestroyIcon();
			UnityUtil.ScanChildrenOfUIListItem(gameObject);
			if (m_cLoadingIcon != null)
			{
				StopCoroutine(m_cLoadingIcon);
				m_cLoadingIcon = null;
			}
			return;
		}

		if ( m_strIconID != m_buffData.m_strIcon )
		{
			DestroyIcon();
			m_strIconID = m_buffData.m_strIcon;

			m_bOnLoadingIcon = true;

			// The callback runs when the load finishes. On failure m_strIconID is cleared, so the
			// next LoadIcon retries instead of treating the ID as loaded. ResetIconColor is called
			// here because the earlier call found no icon yet.
			m_cLoadingIcon = ItemLoader.LoadIcon(this, m_strIconID, delegate(IconLoadResult result)
			{
				m_objIcon = result.go;
				if (m_objIcon != null)
				{
					Transform t = m_objIcon.transform;
					t.parent = m_tmBGIcon;
					t.localPosition = new Vector3(0f, 0.3f, -2f);
					if ( m_buffData.m_strIcon.StartsWith("bf_") )
						t.localScale	= Vector3.one * 0.76f;
					else
						t.localScale	= Vector3.one * 0.6f;

					ResetIconColor();
					UnityUtil.ScanChildrenOfUIListItem(gameObject);
				}
				else
				{
					D.LogError("Loading Icon Fail. icon=" + m_strIconID);
					m_strIconID = string.Empty;
				}

				m_bOnLoadingIcon = false;
				m_cLoadingIcon = null;
			});
		}
		else
		{
			ResetIconColor();
		}
	}



	/// <summary>
	/// Called from CheckBuffState; without buff data it only removes the ticket icon.
	/// </summary>
	void LoadTicketIcon()
	{
		if (m_buffData == null)
		{
			UnityUtil.DestroyIcon(m_objTicketIcon);
			m_objTicketIcon = null;
			
			UnityUtil.ScanChildrenOfUIListItem(gameObject);

			if (m_cLoadingTicketIcon != null)
			{
				StopCoroutine(m_cLoadingTicketIcon);
				m_cLoadingTicketIcon = null;
				m_bOnLoadingTicketIcon = false;
			}
			m_strTicketIconID = string.Empty;

			return;
		}

		// Same change test as LoadIcon, keyed on the ticket ID. A load still running for the
		// previous ID is stopped before the new one starts.
		if ( m_strTicketIconID != m_buffData.m_strUserTicketID )
		{
			UnityUtil.DestroyIcon(m_objTicketIcon);
			m_objTicketIcon = null;
			m_strTicketIconID = m_buffData.m_strUserTicketID;

			// 버프 타입이 바뀌면 코루틴을 중단하고 다시 로드함
			if (m_cLoadingTicketIcon != null)
			{
				StopCoroutine(m_cLoadingTicketIcon);
			}

			m_bOnLoadingTicketIcon = true;

			m_cLoadingTicketIcon = ItemLoader.LoadIcon(this, m_strTicketIconID, delegate(IconLoadResult result)
			{
				m_objTicketIcon = result.go;

				if (m_objTicketIcon != null)
				{

					Transform t = m_objTicketIcon.transform;
					t.parent = m_tmBGCash;
					// The ticket icon takes the cash icon's local position under the cash
					// background, so LayoutItems can show one or the other in the same place.
					t.localPosition = m_objCashIcon.transform.localPosition;
					t.localScale = Vector3.one * 0.46f;

					UnityUtil.ScanChildrenOfUIListItem(gameObject);
				}
				else
				{
					D.LogError("Loading Icon Fail. icon=" + m_strTicketIconID);
					m_strTicketIconID = string.Empty;
				}

				m_bOnLoadingTicketIcon = false;
				m_cLoadingTicketIcon = null;
			});
		}
	}



	/// <summary>
	/// Active, ActiveGuild, Guild and TicketGuild get the active tint and text colour; Cash and
	/// Ticket get the normal ones. Does nothing until the icon callback has set m_objIcon.
	/// </summary>
	void ResetIconColor()
	{
		if ( m_objIcon != null )
		{
			SpriteRoot iconSprite = m_objIcon.GetComponent( typeof( SpriteRoot ) ) as SpriteRoot;
			if ( iconSprite != null )
			{
				if ( m_eState == BuffState.Active || m_eState == BuffState.ActiveGuild || m_eState == BuffState.Guild || m_eState == BuffState.TicketGuild )
				{
					iconSprite.Color = COLOR_ACTIVE;
					m_textIconValue.OutlineTextColor = COLOR_TEXT_ACTIVE;

				}
				else
				{
					iconSprite.Color = COLOR_NORMAL;
					m_textIconValue.OutlineTextColor = COLOR_TEXT_NORMAL;
				}

				m_textIconValue.OutlineLineColor = COLOR_TEXT_LINE;
			}
		}
	}



	/// <summary>
	/// Returns early when no icon ID is recorded. Otherwise, clearing m_strIconID makes the next
	/// LoadIcon see a changed ID and load again.
	/// </summary>
	void DestroyIcon()
	{
		if ( m_strIconID == null || m_strIconID == string.Empty || m_strIconID.Length == 0 )
			return;

		m_strIconID = string.Empty;
		UnityUtil.DestroyIcon( m_objIcon );
		m_objIcon = null;
	}



	/// <summary>
	/// The Guild states wait for the server stop date to pass. Active shows the time left until
	/// m_strNextBuyDate and re-evaluates once it passes. Each re-evaluation calls m_delRefresh,
	/// which UserBuffPanel sets to its RefreshUI to re-sort and re-fill every row.
	/// </summary>
	void Update()
	{
		if ( m_eState == BuffState.ActiveGuild || m_eState == BuffState.Guild || m_eState == BuffState.TicketGuild )
		{
			// m_buffServer is read without a null check; CheckBuffState only picks these states
			// when a server record exists.
			DateTime date = UnityUtil.SafeDateParse( m_buffServer.m_strStopDate );
			DateTime curDate = DateTime.Now;

			TimeSpan t = date - curDate;
			if ( t.TotalMilliseconds <= 0 )
			{
				CheckBuffState();
				RefreshUI();

				if ( m_delRefresh != null )
					m_delRefresh();
			}
		}
		else if ( m_eState == BuffState.Active )
		{
			DateTime date = UnityUtil.SafeDateParse( m_buffServer.m_strNextBuyDate );
			DateTime curDate = DateTime.Now;

			TimeSpan t = date - curDate;
			if ( t.TotalMilliseconds > 0 )
			{
				string date2 = string.Format("{0:00}:{1:00}:{2:00}", t.Hours, t.Minutes, t.Seconds);
				m_textTimer.Text = date2;
			}
			else
			{
				CheckBuffState();
				RefreshUI();

				if ( m_delRefresh != null )
					m_delRefresh();
			}
		}
	}





	/// <summary>
	/// Logs the row and forwards it to m_delOnSelect, which decides what to do from State.
	/// </summary>
	void OnClick()
	{
		D.Log("UserBuffListItem.OnClick() - id=" + m_buffData.m_id + ", state=" + m_eState);
		m_delOnSelect( this );
	}
}
