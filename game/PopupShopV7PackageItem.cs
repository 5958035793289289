/*
 * Drives one package button in the shop's hit list: it sizes and lays out the button, loads its
 * icon, shows an EVENT/BEST tag and an event countdown, and opens a buy popup on click. Init
 * stores the ShopItemData and does the layout; ForceUpdateUI does nothing until UpdateUI has set
 * m_update, then refreshes grade colour, icon, tag and price text. While m_bUpdateEventInfo is
 * true, Update re-runs UpdateEventInfo every frame; it keeps m_bPackageDiscount current, and
 * OnClick reads that flag to pick the price. A confirmed purchase goes through RequestBoxItem,
 * which toggles events on success and re-runs UpdateEventInfo.
 */
using System;
using UnityEngine;

public class PopupShopV7PackageItem : MonoBehaviour
{
    public enum Tap
	{
		None = 0,
		New,
		Hot,
		Event,
		Sale
	}

	public UIButton m_buttonLarge;

	public SpriteText m_textPackageCash;
	public SpriteText m_textEventRemainTime;
	public SpriteRoot m_imgName;
	public SpriteText m_textPackageName;
	public SpriteText m_textPackageTab;

	// hit package
	public Transform m_tmPackItemGlow;
	public Transform m_tmPackageTag;
	public Transform m_tmCashPrice;

	public GameObject m_objPackage;
	public GameObject m_objEventRemain;

	public ParticleSystem m_particleTwinkle;

	public CommonGradeManager m_gradeManager;

	[HideInInspector]
	public Tap m_tap = Tap.None;
	[HideInInspector]
	public ItemGrade m_grade;
	int m_iIdx;
	string m_strIcon = string.Empty;
	public ShopItemData m_data = null;

	/// <summary>
	/// Starts true so the first frames poll the event state; UpdateEventInfo clears it once the
	/// event has expired or when no event applies.
	/// </summary>
	bool m_bUpdateEventInfo = true;

	string m_strSubEquipQuestItem;
	string m_strSubUpgradeQuestItem;

	GameObject m_goIcon = null;
	GameObject m_objQuestMark;

	enum BuyType
	{
		None = -1,
		Cash,
		Gold,
		CashAndGold,
		GuildPoint,
		Gacha
	};

	BuyType m_eBuyType = BuyType.None;

	/// <summary>
	/// m_update gates ForceUpdateUI; m_start is not read by the methods shown here.
	/// </summary>
	bool   m_start = false;
	bool   m_update = false;

	/// <summary>
	/// Set only by UpdateEventInfo (and ResetOriginalPrice), true while a mapped event's end time
	/// is still in the future.
	/// </summary>
	bool m_bPackageDiscount = false;

	static readonly Vector3 scaleIcon = new Vector3(0.6f, 0.6f, 1f);
	static readonly Vector3 scaleIconHit = new Vector3(0.9f, 0.9f, 1f);

	Vector3 m_vGachaIconPos;

	PopupBoxItemInfoCamera m_popupBoxItem = null;
	Vector2 m_vBtnSize = Vector2.zero;

	/// <summary>
	/// Pulses the tag text alpha; Init hands it the setter and Update advances it only for event or
	/// best items.
	/// </summary>
	LoopAnimation m_aniTag = new LoopAnimation(0.7f);

	public static Color colorLight = new Color(C(255), C(246), C(221));
	public static Color colorDark = new Color(C(30), C(10), C(20));
	public static Color colorWood = new Color(C(116), C(67), C(26));

	/// <summary>
	/// Converts a 0–255 channel to Unity's 0–1 range, e.g. C(255) = 1.0 and C(30) ≈ 0.118.
	/// </summary>
	static float C( int i ) { return i / 255f; }

	/// <summary>
	/// Takes a 1-based index and falls back to the first element when it is out of range: with 3
	/// entries, i = 1 gives list[0], i = 3 gives list[2], and i = 0 or 4 give list[0]. An empty
	/// array makes the fallback list[0] throw IndexOutOfRangeException.
	/// </summary>
	static T SafeSelect<T>( T[] list, int i )
	{
		--i;
		if ( list.Length <= i || 0 > i ) return list[0];
		return list[i];
	}

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		if( m_data != null )
		{
			if( m_data.m_bEvent || m_data.m_bBest )
				m_aniTag.Update();
		}

		if( m_bUpdateEventInfo )	UpdateEventInfo();
	}

	// button event
	public void OnClick()
	{
		// Clicks count only while the shop box is on the Hit category, and not while the detail
		// view is open.
		if( ShopPanel.s_box != Box.Shop || ShopPanel.s_category != Category.Hit )
			return;

		if( PopupShopV7Camera.Instance.m_detail.gameObject.activeSelf )
		{
            if( D.L ) Debug.LogError("PopupShopV7Item OnClick: not active, " + m_data.m_strItemID);
			return;
		}

		// A popup already stored here blocks further clicks; nothing shown here sets the field
		// back to null.
		if( m_popupBoxItem != null )
		{
            if( D.L ) Debug.LogWarning("Already show(m_popupBoxItem)");
			return;
		}

		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

		// Free items (both prices zero) open nothing.
		if( m_data.m_iCashPrice > 0 || m_data.m_iGoldPrice > 0 )
		{
			bool bGoldPrice = m_data.m_iGoldPrice > 0;

			ItemBoxData dataBox = GameData.GetItemBox(m_data.m_strItemID);
			m_popupBoxItem = PopupBoxItemInfoCamera.Instantiate();

			// The discount flag is read once here and captured by the confirm callback, so
			// RequestBoxItem gets the state as it was at click time.
			bool is_discount = GetPackageDiscountState();

			int iCash = dataBox.m_iBuyCash;
			if (bGoldPrice)
			{
				m_popupBoxItem.GoldPrice = m_data.m_iGoldPrice;
			}
			else
			{   
				// Discount uses the second discount price when positive, else the first, and shows
				// it against the box's total value.
				if (is_discount)
				{
					iCash = (m_data.m_iCashDiscountPrice2 > 0) ? m_data.m_iCashDiscountPrice2 : m_data.m_iCashDiscountPrice1;
					m_popupBoxItem.SetCashPrice(dataBox.m_iTotalCash, iCash);
				}
				else if (dataBox.m_iTotalCash > m_data.m_iCashPrice)
				{
					// Without a discount, a total value above the cash price shows both, e.g.
					// total 5000 against price 3000; otherwise only the plain price is set.
					m_popupBoxItem.SetCashPrice(dataBox.m_iTotalCash, m_data.m_iCashPrice);
				}
				else
				{
					m_popupBoxItem.CashPrice = m_data.m_iCashPrice;
				}
			}

			m_popupBoxItem.m_delHide = () => {};
			// Declining hides the popup; confirming sends the purchase with the popup's current
			// price.
			m_popupBoxItem.m_delCommand = (bool bYes)=>
			{ 
				if( !bYes )
				{
					m_popupBoxItem.Hide();
				}
				else
				{
					RequestBoxItem(m_popupBoxItem, dataBox, is_discount);
				}
			};
			m_popupBoxItem.Show( dataBox );
		}
	}

	// button event end

	//----------------
	public void UpdateUI()
	{
		// Setting m_update first is required, because ForceUpdateUI returns immediately while it
		// is false.
		m_update = true;
		ForceUpdateUI();
	}

	void PlayParticleTwinkle(bool bPlay)
	{
		if(m_particleTwinkle == null)
		{
			return;
		}
		if(bPlay)
		{
			m_particleTwinkle.Play();
		}
		else
		{
			m_particleTwinkle.Stop();
		}
	}

	//----------------
	public void Init( int idx, float fBtnWidth, ShopItemData data)
	{
		m_iIdx = idx;
		m_strIcon = string.Empty;
		m_data = data;

		if(ShopPanel.s_category == Category.Hit)
		{
			// The tag and the countdown container are toggled only in the Hit category; other
			// categories keep their current active state.
			m_tmPackageTag.gameObject.SetActive(m_data.m_bEvent | m_data.m_bBest);
			m_objEventRemain.SetActive(m_data.m_bEvent);
		}

		if(m_data.m_bEvent || m_data.m_bBest)
		{
			PlayParticleTwinkle(true);
			m_aniTag.Play();
		}
		else
		{
			PlayParticleTwinkle(false);
			m_aniTag.Stop();
		}

		// The loop animation feeds its value into the tag text's alpha, keeping the colour white.
		m_aniTag.SetAni( v => { m_textPackageTab.Color = new Color(1f, 1f, 1f, v); } );

		UnityUtil.SetResize3x3(this);

		if ( m_buttonLarge != null )
		{
			m_buttonLarge.scriptWithMethodToInvoke = this;
		}
		
		// SetButtonSize must run before InitPosition, since InitPosition reads the m_vBtnSize it
		// stores.
		SetButtonSize( fBtnWidth );
		InitPosition();

		ForceUpdateUI();
	}
	
	void InitPosition()
	{
		Vector3 vecLocalPos = m_tmPackageTag.localPosition;
		// Places the tag just outside the top-left corner: a 200×60 button gives x = -100.1 and y
		// = 30.31.
		vecLocalPos.x = m_vBtnSize.x / -2f - 0.1f;
		vecLocalPos.y = m_vBtnSize.y / 2f + 0.31f;
		m_tmPackageTag.localPosition = vecLocalPos;

		if(ShopPanel.s_category == Category.Hit)
		{
			if(m_buttonLarge != null)
			{
				m_buttonLarge.Color = ShopInfo.colorPackageBG;

				float width = m_tmPackItemGlow.GetComponent<SpriteRoot>().width * 1.4f;
				Vector3 vec = m_tmPackItemGlow.localPosition;
				// The glow is moved right of the tag by 1.4 times its own sprite width.
				vec.x = vecLocalPos.x + width;
				m_tmPackItemGlow.localPosition = vec;
			}
		}
	}

	void SetButtonSize( float fWidth )
	{
		m_vBtnSize.x = fWidth;
		m_buttonLarge.SetSize( fWidth, m_buttonLarge.height );

		m_vBtnSize.y = m_buttonLarge.height;

		m_buttonLarge.gameObject.SetActive( true );

		// The name strip gets the button width minus three glow widths, e.g. 300 - 3×40 = 180, and
		// its text is capped 6 units narrower (174).
		float imageWidth = m_tmPackItemGlow.GetComponent<SpriteRoot>().width * 3f;

		float width = m_buttonLarge.width - imageWidth;

		m_imgName.SetWidth( width );

		Vector3 localPos = m_imgName.transform.localPosition;
		// The name image is pinned near the right edge (x = 147 for a 300-wide button); the
		// countdown then sits one name-width to its left (147 - 180 = -33) at the cash price's
		// height.
		localPos.x = m_buttonLarge.width * 0.5f - 3f;
		m_imgName.transform.localPosition = localPos;
		
		m_textPackageName.SetMaxWidth( width - 6f );


		Transform tm = m_objEventRemain.transform;

		localPos = tm.localPosition;
		localPos.x = m_imgName.transform.localPosition.x - m_imgName.width;
		tm.localPosition = localPos;

		tm = m_objEventRemain.transform;
		localPos = tm.localPosition;
		localPos.y = m_tmCashPrice.localPosition.y;
		tm.transform.localPosition = localPos;

		tm = m_tmCashPrice;
		localPos.x = m_imgName.transform.localPosition.x;
		// The cash price moves under the name image: its centre y, less half the image height,
		// less 5.
		localPos.y = m_imgName.transform.localPosition.y - m_imgName.height * 0.5f - 5f;
		m_tmCashPrice.localPosition = localPos;


	}

	void ForceUpdateUI()
	{
		// Skipped until UpdateUI has been called at least once, so Init alone does not fill the
		// icon, tag or texts.
		if ( m_update == false )	return;

		if ( m_data != null )
		{
			SetGrade();		
			SetIcon();
			UpdateEventPrice();
		}


		m_textPackageName.LocalizedText = m_data.m_strName;
		m_textPackageName.SetAlignment( SpriteText.Alignment_Type.Left );

		if( ShopPanel.s_box == Box.Shop || ShopPanel.s_box == Box.GuildShop)
		{
			Vector3 localPos = m_imgName.transform.localPosition;
			// In the Shop and GuildShop boxes the name row gets a fixed y and height, and its text
			// starts at the left edge of the same strip width used in SetButtonSize.
			localPos.y = 5.45887f;
			m_imgName.transform.localPosition = localPos;

			localPos = m_textPackageName.transform.localPosition;
			float imgWidth = m_tmPackItemGlow.GetComponent<SpriteRoot>().width * 3f;
			float width = m_buttonLarge.width - imgWidth;
			localPos.x = -width * 0.5f;
			m_textPackageName.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
			m_imgName.SetHeight(17f);
			m_textPackageName.SetAlignment(SpriteText.Alignment_Type.Left);
			m_textPackageName.transform.localPosition = localPos;

			// The "n0" format adds group separators and drops decimals, e.g. 12000 becomes
			// "12,000" under the current culture.
			m_textPackageCash.Text = string.Format("{0:n0}", m_data.m_iCashPrice);
		}
		// The countdown is blanked and then refilled by UpdateEventInfo when an event is running.
		m_textEventRemainTime.Text = string.Empty;
		UpdateEventInfo();
	}

	void UpdateEventInfo()
	{
		if ( m_data == null )
		{
			m_bPackageDiscount = false;
			return;
		}

		string strEventName = string.Empty;

		// Maps three specific box IDs to event names; the first maps unconditionally, the other
		// two only while their event exists. An empty name means no countdown.
		if ( m_data.m_strItemID == "box_5001_01" )
		{
			strEventName = "EV_PACK2";
		}
		if( m_data.m_strItemID == "box_5002_01" && EventInfo.IsExistEvent("EV_PACK3") )
		{
			strEventName = "EV_PACK3";
		}

		if( m_data.m_strItemID == "box_5003_01" && EventInfo.IsExistEvent("EV_PACK4") )
		{
			strEventName = "EV_PACK4";
		}
		if ( strEventName != string.Empty )
		{
			// Starts the event chosen above; StartEvent leaves an event already started alone.
			EventInfo.StartEvent(strEventName);

			DateTime time = DateTime.Now;

			// If no end time can be read, the discount is cleared and the countdown hidden, but
			// polling stays on.
			if ( EventInfo.GetEventEndDateTime( strEventName, out time ) == false )
			{
				m_bPackageDiscount = false;
				if ( m_objEventRemain != null )	m_objEventRemain.SetActive(false);

				return;
			}

			TimeSpan timeSpan = time - DateTime.Now;
			// An expired event clears the discount and stops the per-frame polling.
			if ( time < DateTime.Now )
			{
				m_objEventRemain.SetActive(false);
				m_textEventRemainTime.Text = string.Empty;
				m_bPackageDiscount = false;
				m_bUpdateEventInfo = false;
			}
			else
			{
				m_objEventRemain.SetActive(true);
				m_bPackageDiscount = true;
				m_bUpdateEventInfo = true;
				// Hours include whole days, so 1 day, 2 h, 3 m, 4 s shows as "26:03:04".
				int extraHours = timeSpan.Days * 24;
				m_textEventRemainTime.Text = string.Format("{0:00}:{1:00}:{2:00}", timeSpan.Hours + extraHours, timeSpan.Minutes, timeSpan.Seconds);
			}

			UpdateEventPrice();
		}
		else
		{
			m_bPackageDiscount = false;
			m_bUpdateEventInfo = false;
			UpdateEventPrice();
			if ( m_objEventRemain != null )	m_objEventRemain.SetActive(false);
		}
	}

	void ResetOriginalPrice()
	{
		m_bPackageDiscount = false;
		UpdateEventPrice();
	}

	/// <summary>
	/// Despite its name, this only sets the tag label; priority is event (live event text, or
	/// "EVENT" when that text is empty), then "BEST", then any live event text alone.
	/// </summary>
	void UpdateEventPrice()
	{
		if( m_data.m_bEvent )
		{
			UnityUtil.SetLayerRecursively(m_tmPackageTag, UnityLayer.Show_NoInput);

			if(m_data.m_strLiveEvent == string.Empty)
			{
				m_textPackageTab.Text = "EVENT";
			}
			else
			{
				m_textPackageTab.LocalizedText = m_data.m_strLiveEvent;
			}
		}
		else if( m_data.m_bBest )
		{
			UnityUtil.SetLayerRecursively(m_tmPackageTag, UnityLayer.Show_NoInput);
			m_textPackageTab.Text = "BEST";
		}
		else if( m_data.m_strLiveEvent.Length > 0)
		{
			UnityUtil.SetLayerRecursively(m_tmPackageTag, UnityLayer.Show_NoInput);
			m_textPackageTab.LocalizedText = m_data.m_strLiveEvent;
		}
	}

	public bool GetPackageDiscountState()
	{
		return m_bPackageDiscount;
	}

	void SetGrade( )
	{
		// The name colour follows the grade; Hit-category items hide the star grade display.
		m_textPackageName.Color = ShopInfo.GetGradeColor( m_data.m_iGrade );

		if(m_data.m_category == Category.Hit)
		{
			if(m_gradeManager != null)
			{
				m_gradeManager.SetActive(false);
			}
		}
	}

	void SetStarGrade()
	{
		int gradeStar = m_data.m_iGrade;
		// Etc and material items get zero stars whatever their grade.
		if(GameData.IsEtc(m_data.m_strItemID) || GameData.IsMaterial(m_data.m_strItemID))
		{
			gradeStar = 0;
		}

		m_gradeManager.SetActive (true);
		m_gradeManager.SetGrade (m_data.m_strItemID, gradeStar);
	}

	void SetIcon()
	{
		// Reloading is skipped when the same icon path is already loaded; the existing icon is
		// only returned to the no-input layer.
		if ( m_strIcon.Length > 0 && m_strIcon == m_data.m_strIconPath )
		{
			if ( m_goIcon != null )
			{
				m_goIcon.layer = UnityLayer.Show_NoInput;
			}

			return;
		}

		// The old icon is destroyed and the list item rescanned before a new one loads, so stale
		// children are dropped.
		if ( m_goIcon != null )
		{
			UnityUtil.DestroyIcon(m_goIcon);
			UnityUtil.ScanChildrenOfUIListItem(gameObject);
			m_goIcon = null;
		}

		if( m_data.m_slot == ShopSlot.Normal )
		{
			m_strIcon = m_data.m_strIconPath;
			// The icon loads asynchronously and is parented under the glow at z = -0.5 once the
			// callback runs.
			ItemLoader.LoadIcon( this, m_data.m_strIconId, ( IconLoadResult result ) => 
			                    { 
				m_goIcon = result.go; 

				if ( m_goIcon != null )
				{
					m_goIcon.transform.parent = m_tmPackItemGlow;
					m_goIcon.transform.localPosition = new Vector3(0f, 0f, -0.5f);
					ItemBoxData dataBox = GameData.GetItemBox(m_data.m_strItemID);
					if (dataBox != null)
					{
						// A box scale of 0 is treated as 1; without box data the icon uses 0.9
						// scale, or 1 when its sprite is wider than tall.
						float fScale = (dataBox.m_fScale == 0 ? 1.0f : dataBox.m_fScale);
						m_goIcon.transform.localScale = new Vector3(fScale, fScale, fScale);
					}
					else
					{
						m_goIcon.transform.localScale = scaleIconHit;
						SpriteRoot icon = m_goIcon.GetComponent<SpriteRoot>();
						if(icon != null)
						{
							if(icon.width > icon.height)		// 구근 이미지
							{
								m_goIcon.transform.localScale = Vector3.one;
							}
						}
					}
					m_goIcon.layer = UnityLayer.Show_NoInput;
					GameData.AttachMakerIcon(m_goIcon.transform, m_data.m_iMaker);
					UnityUtil.ScanChildrenOfUIListItem(m_goIcon);
				}
			}, false );
		}
		else
		{
			if( D.L ) Debug.LogError( "unknown slot: " + m_data.m_slot );
		}
	}

	void RequestBoxItem(PopupBoxItemInfoCamera popupBox, ItemBoxData dataBox, bool bSpecialDiscount)
	{
		FishingReqBuyCashItem req = PhpManager.NewFishingReqBuyCashItem;
		// The price sent is the one the popup holds, set by OnClick from the discount or regular
		// price.
		req.m_iCashPrice = popupBox.CashPrice;
		req.m_strAction = "BUY_PACKAGE";
		req.m_strItemID = dataBox.m_strID;

		// Too little local cash shows the failure popup without sending a request.
		if ( UserInfo.Data.m_iCash < req.m_iCashPrice )
		{
			PopupShopV7Camera.Instance.Popup_BuyFail_NotEnoughCash();
			return;
		}

		string strMsg = null;
		PhpManager.DelegatePacketCancel cbCancel = ()=>{ return; };
		PhpManager.Instance.SendRequestBuyCashItem( "#S7_BuyCashTitle", strMsg, cbCancel,
		                                           req, (FishingResBuyCashItem res)=>
		{
			// The server's not-enough-cash code gets the same popup as the local check; other
			// failures show the protocol error.
			if ( res.IsReturnFail )
			{
				if ( res.IsReturn(FishingResBuyCashItem.ReturnCode_Fail_NotEnoughCash) )
				{
					PopupShopV7Camera.Instance.Popup_BuyFail_NotEnoughCash();
				}
				else
				{
					PopupCamera.ShowProtocolErrorMsg(res);
				}
				return;
			}

			SoundManager.Instance.PlayUISound( UI_SOUND.ButtonBuy );

			// After a successful buy, each of the three package IDs starts its DC event if absent
			// and ends its PACK event if present; any other ID only starts EV_DC2.
			switch (req.m_strItemID)
			{
			case "box_5001_01":
				if (!EventInfo.IsExistEvent("EV_DC1"))
				{
					EventInfo.StartEvent("EV_DC1");
				}

				if (EventInfo.IsExistEvent("EV_PACK2"))
				{
					EventInfo.EndEvent("EV_PACK2");
				}
				break;
			case "box_5002_01":
				if (!EventInfo.IsExistEvent("EV_DC2"))
				{
					EventInfo.StartEvent("EV_DC2");
				}

				if (EventInfo.IsExistEvent("EV_PACK3"))
				{
					EventInfo.EndEvent("EV_PACK3");
				}
				break;
			case "box_5003_01":
				if (!EventInfo.IsExistEvent("EV_DC2"))
				{
					EventInfo.StartEvent("EV_DC2");
				}
				if (EventInfo.IsExistEvent("EV_PACK4"))
				{
					EventInfo.EndEvent("EV_PACK4");
				}
				break;
			default:
				if (!EventInfo.IsExistEvent("EV_DC2"))
				{
					EventInfo.StartEvent("EV_DC2");
				}
				break;
			}

			if (UnityScene.IsInGame)
			{
				InGameEquipUI3.Instance.UpdateEventSale();
			}

			popupBox.Hide();

			// Re-reads the event state so the countdown and discount flag match the events just
			// changed.
			UpdateEventInfo();
		} );
	}

	// util
	void OnDestroy()
	{
		// Cancels icon loads registered with this component, so their callback does not run after
		// the object is gone.
		ItemLoader.CancelLoadIcon( this );
	}
}
