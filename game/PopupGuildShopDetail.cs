/*
 * Places a detail panel under PopupShopV7Camera's bottom-right background that describes the guild
 * shop unlock state and offers one action button. Init needs PopupShopV7Camera.Instance to exist,
 * because it sizes and positions everything from that image. Players outside a guild get a
 * recommend button. Guild members see the emblem and, depending on upgrade permission, the unlock
 * level and the guild level, an upgrade button, an item-list button or a grayed button. Button
 * callbacks open other popups and refresh through UpdateUI.
 */
using UnityEngine;


public class PopupGuildShopDetail : MonoBehaviour
{
	#region Preview Arg
	public SpriteText m_textTitle;
	public SpriteText m_textSubTitle;
	public SpriteText m_textDesc;

	public SpriteRoot m_imgDetailBG;
	public SpriteRoot m_imgDetailBGHead;
	public SpriteRoot m_imgDetailBlackBG;
	
	public Transform m_tmBottom;

	public UIButton m_btnToolTip;
	public UIButton m_btnOK;
	
	public EmblemComponent m_emblem;
	#endregion

	/// <summary>
	/// Created from m_btnOK once and reused. It is shown instead of m_btnOK when the action is
	/// unavailable and carries a notice message through ButtonGray.SetMessageWithTitle.
	/// </summary>
	private UIButton m_btnGray = null;
	private Transform m_tm;
	/// <summary>
	/// Per-axis ratio of m_imgDetailBG's size after SetBackgroundUI to its size before.
	/// </summary>
	private Vector2 m_vResizeRatio = Vector2.one;
	/// <summary>
	/// While this is non-null, ShowShopUnlockPopup returns early, so only one unlock popup opens at
	/// a time.
	/// </summary>
	private PopupShopUnlockCamera m_popupShopUnlock;
	private PopupGuildShopLevelUpCamera m_popupLvUp;

	#region Mono
	void Start()
	{
	}
	
	void Update()
	{
	}
	#endregion
	
	#region public
	/// <summary>
	/// The panel moves down by the image height and right by half its width from the image's world
	/// position, keeping its own z. m_btnGray must exist before SetGuildShopInfoUI, which toggles
	/// it in both branches.
	/// </summary>
	public void Init()
	{
		m_tm = transform;

		PopupShopV7Camera popupShop = PopupShopV7Camera.Instance;

		//set position
		float baseTop = popupShop.m_imgBottomBGRight.height;
		Vector3 pos = popupShop.m_imgBottomBGRight.transform.position;
		pos.y -= baseTop;
		pos.x += popupShop.m_imgBottomBGRight.width / 2.0f;
		pos.z = m_tm.position.z;
		m_tm.position = pos;

		if( m_btnGray == null )
		{
			m_btnGray = ButtonGray.CreateButtonSameSize(m_btnOK);
		}
		
		m_btnGray.gameObject.SetActive(true);
		m_btnGray.controlIsEnabled = true;
		m_btnGray.LocalizedText = m_btnOK.spriteText.Text;

		SetBackgroundUI();
		SetTitleText();
		SetGuildShopInfoUI();
		SetToolTipBtn();

		m_btnToolTip.scriptWithMethodToInvoke = this;
		m_btnOK.scriptWithMethodToInvoke = this;
	}
	#endregion

	#region private
	/// <summary>
	/// The background is made 2 units narrower and 0.5 units shorter than the shop image. The head
	/// sits just above it and 0.1 lower in z, and m_tmBottom goes to the background's lower edge.
	/// </summary>
	void SetBackgroundUI()
	{
		PopupShopV7Camera popupShop = PopupShopV7Camera.Instance;
		float baseTop = popupShop.m_imgBottomBGRight.height;
		
		Vector2 orgSize = new Vector2(m_imgDetailBG.width, m_imgDetailBG.height);
		m_imgDetailBG.SetSize(popupShop.m_imgBottomBGRight.width - 2f, popupShop.m_imgBottomBGRight.height - 0.5f);
		m_vResizeRatio.x = m_imgDetailBG.width / orgSize.x;
		m_vResizeRatio.y = m_imgDetailBG.height / orgSize.y;

		TransformUtil.LocalPosition( m_imgDetailBG.transform, 0, (baseTop / 2.0f) - 1.5f, -30f );
		TransformUtil.LocalPositionY( m_tmBottom, -m_imgDetailBG.height * 0.5f );
		TransformUtil.LocalPosition( m_imgDetailBGHead.transform, 0.0f, (baseTop / 2.0f) + 0.5f, m_imgDetailBG.transform.localPosition.z - 0.1f);

		m_imgDetailBGHead.SetWidth( m_imgDetailBG.width );

		m_imgDetailBlackBG.SetSize(popupShop.m_imgBottomBGRight.width, popupShop.m_imgBottomBGRight.height);
	}

	void SetTitleText()
	{
		m_textTitle.characterSize = 7f;
		m_textTitle.LocalizedText = "#GuildShopUnlockTitle";

		Transform tr = m_textTitle.transform;
		// Left-aligns the title 3 units inside the background's left edge.
		TransformUtil.LocalPositionX( tr, -m_imgDetailBG.width * 0.5f + 3f );
	}
	
	void SetGuildShopInfoUI()
	{
		// Leaves a 3-unit margin on each side of the text.
		m_textSubTitle.maxWidth = m_imgDetailBG.width - 6f;
		
		m_textDesc.multiline = true;
		m_textDesc.maxWidth = m_imgDetailBG.width - 6f;
		m_textDesc.multiline = true;

		if( !GuildInfo.IsJoined() )
		{
			SetNoMemberUI();
			return;
		}
		
		m_emblem.gameObject.SetActive(true);
		m_emblem.EmblemID = GuildInfo.Data.m_strIcon;
		m_emblem.IsShowLevel = false;

		m_textDesc.Anchor = SpriteText.Anchor_Pos.Upper_Center;
		m_textSubTitle.LocalizedText = Localization.Get("#GuildShopLevelTitle", GuildInfo.Data.m_iUnlockLevel);
		
		// The top of the description sits 9 units below the emblem's lower edge.
		float fPosY = m_emblem.transform.localPosition.y - (m_emblem.m_fHeightEmblem * 0.5f) - 9f;
		TransformUtil.LocalPositionY( m_textDesc.transform, fPosY );

		bool is_max_level = IsMaxLevel();

		SetBottomButtonForGuild(is_max_level);

		m_textDesc.LocalizedText = "#GuildShopDesc";
	}

	void SetNoMemberUI()
	{
		m_emblem.gameObject.SetActive(false);
		m_btnGray.gameObject.SetActive(false);
		m_btnOK.gameObject.SetActive(true);

		m_textDesc.Anchor = SpriteText.Anchor_Pos.Middle_Center;
		
		m_textSubTitle.LocalizedText = string.Empty;
		m_textDesc.LocalizedText = "#GuildShopNoGuildDesc";
		TransformUtil.LocalPositionY( m_textDesc.transform, 0f );
		m_btnOK.methodToInvoke = "OnRecommend";
		m_btnOK.LocalizedText = "#GuildRecommendBtn";
	}
	
	void SetToolTipBtn()
	{
		Transform tr = m_btnToolTip.transform;
		Vector3 vPos = Vector3.zero;
		vPos.x = m_imgDetailBG.width * 0.5f - m_btnToolTip.width;
		vPos.y = m_textTitle.transform.localPosition.y;
		vPos.z = -0.3f;
		tr.localPosition = vPos;
	}

	/// <summary>
	/// The lookup is for the next unlock level, m_iUnlockLevel + 1. In the upgrade branch, the
	/// max-level check must come first, because IsMaxLevel is true exactly when this lookup returns
	/// null, and only the later branch reads data.m_iGuildLevel.
	/// </summary>
	void SetBottomButtonForGuild( bool bMaxLevel )
	{
		//only upgrade shop on guild is able
		m_btnGray.gameObject.SetActive(false);
		m_btnOK.gameObject.SetActive(true);

		int iCurLv = 0;
		if( GuildInfo.Data != null )
		{
			iCurLv = GuildInfo.Data.m_iUnlockLevel + 1;
		}
		else
		{
			if( D.L ) Debug.LogError( "GuildInfo.Data null" );
			return;
		}

		GuildUnlockData data = GameData.GetGuildShopUnlockData( iCurLv );

		if(GuildInfo.CanUpgradeShop())
		{
			m_btnOK.LocalizedText = "#ButtonUpgrade";
			m_btnGray.LocalizedText = "#ButtonUpgrade";
			
			if( bMaxLevel )
			{
				m_btnOK.gameObject.SetActive(false);
				m_btnGray.gameObject.SetActive(true);
				ButtonGray.SetMessageWithTitle(m_btnGray, "#ShopUnlockFail_MaxLevel", "#PopupTitle_Notice");
			}
			else if( !IsUnlockLevel( data.m_iGuildLevel ) )
			{
				m_btnOK.gameObject.SetActive(false);
				m_btnGray.gameObject.SetActive(true);
				
				string strMsg = Localization.Get("#ShopUnlockFail_LowGuildLv", data.m_iGuildLevel );
				ButtonGray.SetMessageWithTitle(m_btnGray, strMsg, "#PopupTitle_Notice");
			}
			else
			{
				m_btnOK.methodToInvoke = "OnUnlock";
			}
		}
		else
		{
			m_btnOK.methodToInvoke = "OnItemList";
			if( bMaxLevel )
			{
				m_btnGray.LocalizedText = "#GuildShopMaxBtn";
				m_btnOK.gameObject.SetActive(false);
				m_btnGray.gameObject.SetActive(true);
				ButtonGray.SetMessageWithTitle(m_btnGray, "#ShopUnlockFail_MaxLevel", "#PopupTitle_Notice");
			}
			else
			{
				m_btnOK.LocalizedText = Localization.Get("#GuildShopItemListBtn", iCurLv);
			}
		}
	}

	bool IsUnlockLevel( int iRequiredLevel )
	{
		if( GuildInfo.Data != null &&
			GuildInfo.Data.m_iLevel >= iRequiredLevel)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Counts as max level when no unlock data exists for the next level; GuildInfo.Data must be
	/// non-null.
	/// </summary>
	bool IsMaxLevel()
	{
		int iToLevel = GuildInfo.Data.m_iUnlockLevel + 1;
		GuildUnlockData data = GameData.GetGuildShopUnlockData(iToLevel);
		
		if( data == null )
		{
			return true;
		}
		
		return false;
	}

	public void UpdateUI()
	{
		SetGuildShopInfoUI();
	}
	#endregion

	#region CallBack
	/// <summary>
	/// Opens the guild popup in CREATE mode and refreshes the panel when it reports not opened or
	/// when its second callback runs.
	/// </summary>
	void OnRecommend()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		
		if( D.L ) Debug.Log("OnRecommend");	
		GuildInfo.ShowGuildPopup(delegate(bool bOpen)
		{
			if(bOpen == false)
			{
				UpdateUI();
			}
		},
		delegate()
		{
			UpdateUI();
		},
		GuildInfo.eGUILD_SHOW_POPUP.CREATE);
	}
	
	/// <summary>
	/// After a successful unlock, the panel refreshes and a level-up popup is shown, created once
	/// and reused. Hiding it also hides the unlock popup.
	/// </summary>
	void OnUnlock()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		
		if( D.L ) Debug.Log("OnUpgrade");
		
		ShowShopUnlockPopup(delegate()
		{
			UpdateUI();

			if( m_popupLvUp == null )
			{
				m_popupLvUp = PopupGuildShopLevelUpCamera.Instantiate();
			}
			
			m_popupLvUp.Init();
			m_popupLvUp.Show();
			m_popupLvUp.m_delHide = delegate()
			{
				m_popupShopUnlock.Hide();
			};
		});
	}
	
	void OnItemList()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		
		if( D.L ) Debug.Log("OnItemList");
		
		ShowShopUnlockPopup(null);
	}
	
	/// <summary>
	/// When the unlock popup's Init fails, the popup object is destroyed before it is shown.
	/// </summary>
	void ShowShopUnlockPopup( PopupShopUnlockCamera.DelegateUnlockAfter delUnlockAfter )
	{
		if( m_popupShopUnlock != null ) return;

		m_popupShopUnlock = PopupShopUnlockCamera.Instantiate();
		if(UnityUtil.IsNull("m_popupShopUnlock null", m_popupShopUnlock))
		{
			return;
		}

		if(UnityUtil.IsNull("GuildInfo.Data null", GuildInfo.Data))
		{
			return;
		}

		bool init_result = m_popupShopUnlock.Init();

		if(init_result == false)
		{
			Destroy(m_popupShopUnlock.gameObject);
			return;
		}

		if(delUnlockAfter != null)
		{
			m_popupShopUnlock.SetUnlockAfter(delUnlockAfter);
		}

		m_popupShopUnlock.Show();
	}

	/// <summary>
	/// The tooltip anchors to the tooltip button's transform.
	/// </summary>
	void OnToolTipPress()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
		GParticleCamera.ShowToolTip( "#GuildShopUnlockToolTip", m_btnToolTip.transform, TextAnchor.LowerRight );
	}
	#endregion
}
