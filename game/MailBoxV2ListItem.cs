/*
 * Builds and runs one row of the mail box list. Init takes a FishingMail and builds the row from
 * it: the background tint and receive button come from the creation type, then the sender's
 * profile picture or NPC image, the item icon with its scale and grade colour, the count and the
 * days left. The receive buttons send a take or reply request to the server. On success they lock
 * the row through SetComplete and notify the owner via m_delReceive. Full-inventory results open
 * popups that forward to m_delGoMyInven. Icon, profile and NPC images arrive through asynchronous
 * callbacks, so they can appear after Init returns.
 */
using UnityEngine;

public class MailBoxV2ListItem : MonoBehaviour {
	public Transform		m_tmItemPos;
	public Transform		m_tmInformationPos;
	public GameObject		m_objInactiveBtn;

	// Background Color
	public SpriteRoot		m_imgItemBgBlue;
	public SpriteRoot		m_imgItemBgGreen;

	// Button
	public UIButton			m_btnTakeItem;
	public UIButton			m_btnTakeEnergy;
	public UIButton			m_btnReplyEnergy;
	public UIButton			m_btnSelectItem;
	public SpriteText		m_textComplete;

	// Text
	public SpriteText		m_textTitle;		// NPC name
	public SpriteText		m_textMsg;
	public SpriteText		m_textCountSP;		// ItemCount
	public SpriteText		m_textDday;

	public UIScrollList		m_sclMailMsg;

	// Profile Image
	public GameObject		m_objProfile;
	public GameObject		m_picProfile;

	// NPC
	public GameObject		m_objShowNPC;		// Root of running NPC
	public GameObject		m_objHideNPC;

	//Common Grade
	public CommonGradeManager m_gradeManager;

	public DivisionIconManager m_divisionIconManager;
	private DivisionIcon m_divisionIcon;

	GameObject m_objInfoMark	= null;

	GameObject m_objRewardArrow = null;

	private	enum MailButtonType 
	{
		TakeItem = 0,
		TakeEnergy,
		ReplyEnergy,
	};

	/// <summary>
	/// NPC sender names. A name's position in this array or in m_strNPCName2 selects its image, so
	/// "NPC03" and "fishuser03" both map to index 2.
	/// </summary>
	private string[] m_strNPCName	= {"NPC01", "NPC02", "NPC03", "NPC04", "NPC05",
										"NPC06", "NPC07", "NPC08", "NPC09", "NPC10",
										"NPC11"	};

	private string[] m_strNPCName2	= {"fishuser01", "fishuser02", "fishuser03", "fishuser04", "fishuser05",
										"fishuser06", "fishuser07", "fishuser08", "fishuser09", "fishuser10",
										"fishuser11"	};
	
	/// <summary>
	/// Prebuilt NPC portraits, indexed like the name arrays and used for the first six names;
	/// SetNPC downloads the images for later names.
	/// </summary>
	public SpriteRoot[]	m_arrNPC;
	
	private MailButtonType	m_eMailBtnType = MailButtonType.TakeItem;
	private int		m_iItemGrade;
	private string	m_strTitle;
	private string	m_strMsg;
	private FishingMail	m_fishingMail;
	public PackedSprite m_spriteGrade;

	private Color Color_BG_Blue		= new Color( 0.23f, 0.62f, 1, 1);
	private Color Color_BG_Green	= new Color( 0.02f, 0.6f, 0.57f, 1);

	/// <summary>
	/// Set by Init; the reward tutorial arrow is placed only on the first row.
	/// </summary>
	private bool m_bFirstList;
	
	public void Init( FishingMail fishingMail, bool bFirst = false )
	{
		m_fishingMail = fishingMail;
		
		// Pointing each button at this component routes its press handler to methods on this row.
		m_btnTakeItem.scriptWithMethodToInvoke				= gameObject.GetComponent<MailBoxV2ListItem>();
		m_btnTakeEnergy.scriptWithMethodToInvoke			= gameObject.GetComponent<MailBoxV2ListItem>();
		m_btnReplyEnergy.scriptWithMethodToInvoke			= gameObject.GetComponent<MailBoxV2ListItem>();
		m_btnSelectItem.scriptWithMethodToInvoke			= gameObject.GetComponent<MailBoxV2ListItem>();
		
		// Builds the buttons and sender image first, then starts the icon load, then sets the
		// grade colour and count from the mail data alone.
		SetMailTypeUI();
		LoadItemObj();
		SetItemGradeUI();
		
		UnityUtil.SetResize3x3( this );
		// The inactive placeholder stays hidden until SetComplete shows it.
		UnityUtil.SetLayerRecursively(m_objInactiveBtn, UnityLayer.Hide);
		
		m_bFirstList = bFirst;
		// The arrow appears only on the first row, and only while the stun tutorial is at its
		// Reward step.
		if( m_bFirstList == true &&
		    UserInfo.eCurrInGameStunTut == UserInfo.InGameStunTutorial.Reward )
		{
			m_objRewardArrow = UnityUtil.LoadArrow( gameObject.transform, new Vector3( 47.0f, 9.0f, 1.5f-12.0f), Quaternion.Euler( 0, 0, 0 ));
		}
	}

	/// <summary>
	/// Removes the tutorial arrow once the reward is taken; repeat calls do nothing because the
	/// field is reset to null.
	/// </summary>
	public void UpdateArrow()
	{
		if( m_objRewardArrow != null )
		{
			Destroy( m_objRewardArrow );
			m_objRewardArrow = null;
		}
	}
	
	public FishingMail GetMailData()
	{
		return m_fishingMail;
	}

	/// <summary>
	/// Reapplies only the tint, buttons and sender image; the item icon and grade are not rebuilt.
	/// </summary>
	public void UpdateUI()
	{
		SetMailTypeUI();
	}

	#region Sprites
	private void SetMailTypeUI()
	{
		// The green background is always hidden; mails get their green look by tinting the blue
		// sprite instead.
		m_imgItemBgGreen.gameObject.SetActive( false );
		
		switch( m_fishingMail.m_iCreateType)
		{
		// Mails of the GALRAREX type get the green tint, and every other type gets the blue one.
		case (int)MAIL_CREATE.GALRAREX	: m_imgItemBgBlue.Color		= Color_BG_Green; break;
		case (int)MAIL_CREATE.REWARD	: m_imgItemBgBlue.Color		= Color_BG_Blue;  break;
		default							: m_imgItemBgBlue.Color		= Color_BG_Blue;  break;
		}
		
		SetButton( m_fishingMail.m_iCreateType );
	}

	/// <summary>
	/// Picks the layout from how much of the available width the text uses: above 0.74 the text
	/// wraps onto two lines, otherwise it is fitted on one line.
	/// </summary>
	private void ResizeBtnText(UIButton btn)
	{
		SpriteText txt = btn.spriteText;

		bool bResizeMultiLine = Localization.GetFontLengthRatio(txt) > 0.74f ? true : false;
		if(bResizeMultiLine) 
		{
			Localization.ResizeToCustomLineLocalizedText(txt, txt.Text, 2);
		}else{
			Localization.ResizeToSinglelineLocalizeText(txt, txt.Text);
		}
	}
	
	private void SetButton( int type )
	{
		if(D.L) Debug.Log("Mail button type : " + type);

		// Friend energy mail shows only the take-energy button, and all other types show only the
		// take-item button; the reply button is hidden in both branches.
		if( type == FishingMail.CreateType_FriendEnergy ) 
		{
			m_eMailBtnType = MailButtonType.TakeEnergy;
			m_btnTakeItem.gameObject.SetActive( false );
			m_btnTakeEnergy.gameObject.SetActive( true );
			m_btnReplyEnergy.gameObject.SetActive( false );

			m_btnTakeEnergy.LocalizedText = "#Mail_Receive";
			ResizeBtnText(m_btnTakeEnergy);
		}
		else
		{
			m_btnTakeItem.LocalizedText = "#Mail_Receive";
			ResizeBtnText(m_btnTakeItem);
			
			m_eMailBtnType = MailButtonType.TakeItem;
			m_btnTakeItem.gameObject.SetActive( true );
			m_btnTakeEnergy.gameObject.SetActive( false );
			m_btnReplyEnergy.gameObject.SetActive( false );
		}
		Localization.SetSpriteText(m_textComplete, "#QuestDone_Complete");
		
		SetUserImage(type);
	}
	
	/// <summary>
	/// Uses an exact, case-sensitive match against both name lists; any other sender counts as a
	/// player.
	/// </summary>
	private bool IsNPC()
	{
		string strName = m_fishingMail.m_strName;
		
		for( int i = 0 ; i < m_strNPCName.Length ; i ++ )
		{
			if( m_strNPCName[i] != strName )
				continue;
			
			return true;
		}
		
		for( int i = 0 ; i < m_strNPCName2.Length ; i ++ )
		{
			if( m_strNPCName2[i] != strName )
				continue;
			
			return true;
		}
		
		
		return false;
	}
	
	/// <summary>
	/// Matching ignores case. The loops do not stop on a match, so the last match wins, and an
	/// unknown name returns 0.
	/// </summary>
	private int GetNpcImageIdx(string strNpcName)
	{
		int idx = 0;
		for( int i = 0 ; i < m_strNPCName.Length ; i ++ )
		{
			if( string.Compare( m_strNPCName[i], strNpcName, true ) != 0 )
				continue;
			
			idx = i;
		}
		for( int i = 0 ; i < m_strNPCName2.Length ; i ++ )
		{
			if( string.Compare( m_strNPCName2[i], strNpcName, true ) != 0 )
				continue;
			
			idx = i;
		}
		return idx;
	}
	
	private void SetNPC()
	{
		// Turned into a 1-based number, so "fishuser08" (index 7) gives 8, which is above 6 and
		// takes the download path.
		int idx = GetNpcImageIdx(m_fishingMail.m_strName) + 1;
		
		if( idx > 6 )
		{
			int downIdx	= 0;
			string strNpcName = m_fishingMail.m_strName;
			// If no case matches, downIdx stays 0 and passes the check below, so the first file in
			// FILENAME_NPC_IMG is loaded.
			switch( idx )
			{
				case	( int )  NPC_USER_TYPE.FISH_USER07	:	// 7
				{
					downIdx = (int)NpcImageLoader.FILENAME_NPC_INDEX.NAME_ChineseOldMan;
				}break;
				case	( int )  NPC_USER_TYPE.FISH_USER08	:	// 8
				{
					downIdx = (int)NpcImageLoader.FILENAME_NPC_INDEX.NAME_ChineseGirl;
				}break;
				case	( int )  NPC_USER_TYPE.FISH_USER09	:	// 9
				{
					downIdx = (int)NpcImageLoader.FILENAME_NPC_INDEX.NAME_Ashley_Tutorial;
				}break;
				case	( int )  NPC_USER_TYPE.FISH_USER10	:	// 10
				{
					downIdx = (int)NpcImageLoader.FILENAME_NPC_INDEX.NAME_Yohen;
				}break;
				case	( int )  NPC_USER_TYPE.FISH_USER11	:	// 11
				{
					downIdx = (int)NpcImageLoader.FILENAME_NPC_INDEX.NAME_Shen;
				}break;
			}

			if(downIdx >= 0)
			{
				bool load_ok	= false;
				NpcImageLoader.LoadNpcImage(new NpcImageLoader.NpcLoaderArgument() { fname = NpcImageLoader.FILENAME_NPC_IMG[downIdx] }, (SimpleImage simg) =>
					{
						// A portrait downloaded earlier is destroyed, so only the newest one stays
						// under m_objShowNPC, at z -0.1 and scaled 22 by 22.
						if(m_tmDownloadNpc != null)
					  	{
						  	Destroy(m_tmDownloadNpc.gameObject);
						}
						
						m_tmDownloadNpc	= simg.transform;
						m_tmDownloadNpc.parent	= m_objShowNPC.transform;
						m_tmDownloadNpc.localPosition	= new Vector3(0, 0, -0.1f);
						m_tmDownloadNpc.localScale		= new Vector3(22, 22, 1);
						
						load_ok	= true;
					});
			}
		}
		else
		{
			int nImgIdx = 0;
			string strNpcName = m_fishingMail.m_strName;
			SpriteRoot profile = null;

			// Unlike GetNpcImageIdx, these comparisons are case-sensitive. The portrait with the
			// matching index is moved under m_objShowNPC; an index past the end of m_arrNPC leaves
			// the NPC frame empty.
			for( int i = 0 ; i < m_strNPCName.Length ; i ++ )
			{
				if( string.Compare( m_strNPCName[i], strNpcName ) != 0 )
					continue;
				
				nImgIdx = i;
			}
			
			for( int i = 0 ; i < m_strNPCName2.Length ; i ++ )
			{
				if( string.Compare( m_strNPCName2[i], strNpcName ) != 0 )
					continue;
				
				nImgIdx = i;
			}
			
			if( nImgIdx < m_arrNPC.Length )
			{
				profile = m_arrNPC[nImgIdx];
				profile.transform.parent				= m_objShowNPC.transform;
				Vector3 pos								= profile.transform.localPosition;
				pos.z									= -0.1f;
				profile.transform.localPosition			= pos;
			}
		}
	}
	
	public void SetMessage()
	{
		Localization.SetSpriteText( m_textTitle, m_fishingMail.m_strName);
		// The message is added as a scroll list item created from the m_textMsg object, so long
		// contents scroll inside the row.
		IUIListObject mail_text	= m_sclMailMsg.CreateItem(m_textMsg.gameObject);
		mail_text.gameObject.GetComponent<SpriteText>().LocalizedText	= Localization.Get(m_fishingMail.m_strContents);
		m_sclMailMsg.UpdateCamera();

		// The days left are truncated to a whole number, so 3.7 days shows as 3.
		m_textDday.LocalizedText	= Localization.Get("#S7_Day_Amount", (int)GetPostDday());		// Mail Expire Date(15일후라는 문구 변경시 계산값 변경필요)
	}
	
	private void SetUserImage( int type )
	{
		// Players get a profile picture and NPC senders get the NPC image.
		if( IsNPC() == false )
		{
			m_objProfile.SetActive( true );
			m_objShowNPC.SetActive( false );
			
			long hubUID = m_fishingMail.m_nFromHubUID;
			// A sender UID of 0 skips the request and leaves the profile picture as it is.
			if(hubUID == 0) return;
			PictureManager.Instance.RequestProfile(hubUID, (Texture tex) =>
			{
				if(tex == null) return;
				// The callback can arrive after the row is destroyed; Unity's overloaded null
				// check on this stops it from touching destroyed objects.
				if(this == null) return;
				m_picProfile.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
				// The tier badge is shown only for senders found in the friend map.
				if(UserInfo.MapFriendV4.ContainsKey(hubUID))
				{
					SetTier(UserInfo.MapFriendV4[hubUID].tier);
				}
			});
		}
		else
		{
			m_objProfile.SetActive( false );
			m_objShowNPC.SetActive( true );
			SetNPC();
		}
	}
	
	private void LoadItemObj()
	{
		// The grade stars stay hidden unless the loaded item is an upgraded pearl.
		m_gradeManager.SetActive(false);
		string strItemID = m_fishingMail.m_strItemID;
		ItemLoader.LoadIcon(this, strItemID, (IconLoadResult result) =>
		{
			if(result.go == null)
			{
				if(D.L) Debug.LogError("LoadItemObj: create fail, path=" + strItemID);
				return;
			}
			
			Transform tm = result.go.transform;
			tm.parent	= m_tmItemPos;
			
			// The icon scale depends on the item kind: cash 0.55, gold 0.5, energy 0.8, pearl 0.48
			// with a flat z, and anything else 0.6.
			if(GameData.IsCash(strItemID) == true)
			{
				tm.localScale	= new Vector3(0.55f, 0.55f, 0.55f);
			}
			else if(GameData.IsGold(strItemID) == true)
			{
				tm.localScale	= new Vector3(0.5f, 0.5f, 0.5f);
			}
			else if(GameData.IsEnergy(strItemID) == true)
			{
				tm.localScale	= new Vector3(0.8f, 0.8f, 0.8f);
			}
			else if(GameData.IsPearl(strItemID) == true)
			{
				if( m_fishingMail.m_iItemUpgrade > 0 )
				{
					m_gradeManager.SetActive(true);
					m_gradeManager.SetGrade( strItemID , m_fishingMail.m_iItemUpgrade );
				}

				tm.localScale	= new Vector3(0.48f, 0.48f, 1);
			}
			else
			{
				tm.localScale	= new Vector3(0.6f, 0.6f, 0.6f);
			}

			tm.localPosition	= new Vector3(0, 0, -0.05f);
			// Runs after the icon is attached under the row, so the scan includes it.
			UnityUtil.ScanChildrenOfUIListItem(result.go);
		});
		
		// The info mark is added right away, without waiting for the icon.
		m_objInfoMark	= UnityUtil.LoadInfoMarkNoAni(m_tmInformationPos, Vector3.zero);
	}
	
	private void SetItemGradeUI()
	{
		ShopItemData sd = null;

		if(D.L) Debug.Log(m_fishingMail.m_strItemID);
		// With no item ID, the grade colour and count text keep their inspector values.
		if( m_fishingMail.m_strItemID == null || m_fishingMail.m_strItemID == string.Empty) return;
		string strItemID = m_fishingMail.m_strItemID;
		
		sd = ShopItemData.Create(strItemID);

		// Gold, cash and energy hide the grade sprite, although its colour is still set below.
		if(GameData.IsGold(strItemID) || GameData.IsCash(strItemID) || GameData.IsEnergy(strItemID))
		{
			UnityUtil.SetLayerRecursively(m_spriteGrade.gameObject, UnityLayer.Hide);
		}

		// Jewellery takes its colour from the mail's upgrade level, and any level below 1 is
		// treated as 1; other items use the grade from the shop data.
		if(GameData.IsJewellery(strItemID))
		{
			if(m_fishingMail.m_iItemUpgrade < 1)
			{
				m_spriteGrade.SetColor(ShopInfo.GetGradeColor(1));
			}
			else
			{
				m_spriteGrade.SetColor(ShopInfo.GetGradeColor(m_fishingMail.m_iItemUpgrade));
			}
		}
		else
		{
			m_spriteGrade.SetColor(ShopInfo.GetGradeColor(sd.m_iGrade));
		}

		m_textCountSP.Text = string.Empty;
		// The count is shown only for more than one unit, and never for jewellery, rods or reels.
		if(m_fishingMail.m_iItemCount > 1
		   && !GameData.IsJewellery(m_fishingMail.m_strItemID)
		   && !GameData.IsRod(m_fishingMail.m_strItemID)
		   && !GameData.IsReel(m_fishingMail.m_strItemID)     )
		{
			m_textCountSP.Text = GameData.ChangeValueString2(m_fishingMail.m_iItemCount, 2);
		}
	}
	
	/// <summary>
	/// Locks the row after a successful take: all three buttons are disabled and hidden, and the
	/// inactive placeholder is shown in their place.
	/// </summary>
	public void SetComplete()
	{
		m_btnTakeItem.controlIsEnabled = false;
		UnityUtil.SetLayerRecursively(m_btnTakeItem.gameObject, UnityLayer.Hide);

		m_btnTakeEnergy.controlIsEnabled = false;
		UnityUtil.SetLayerRecursively(m_btnTakeEnergy.gameObject, UnityLayer.Hide);

		m_btnReplyEnergy.controlIsEnabled = false;
		UnityUtil.SetLayerRecursively(m_btnReplyEnergy.gameObject, UnityLayer.Hide);

		UnityUtil.SetLayerRecursively(m_objInactiveBtn, UnityLayer.Show_NoInput);
	}
	#endregion

	#region POPUP
	/// <summary>
	/// Sets the shop's static box and category before opening it, so the add-slot view opens on the
	/// Rod category of MyKit.
	/// </summary>
	private void GoMyInvenAddSlot()
	{
		ShopPanel.s_box			= Box.MyKit;
		ShopPanel.s_category	= Category.Rod;
		
		ShopInfo.Instance.m_delegateHide	= () =>
		{
		};
		
		ShopInfo.Instance.ShowGotoAddSlot();
	}
	
	/// <summary>
	/// A Yes answer hides the popup and, if the owner set m_delGoMyInven, sends the player to the
	/// inventory.
	/// </summary>
	private void Popup_FullSlot()
	{
		PopupCamera popup	= PopupCamera.Instantiate();
		Localization.SetSpriteText(popup.m_textContents, "#GachaFullSlotMsg");

		Localization.SetSpriteText(popup.m_buttonYes, "#GachaFullSlotOK");
		popup.m_buttonYes.LocalizedText			= "#GachaFullSlotOK";
		
		if(D.L) Debug.LogWarning("ButtonYes");
		
		popup.m_delegateHide	= (p) =>
			{
			};
		
		popup.m_delegateCommand	= (p, yes) =>
			{
				popup.Hide();
				
				if(yes && m_delGoMyInven != null)
				{
					if(D.L) Debug.LogError("OnMyInven");
					m_delGoMyInven();
				}
			};
		
		popup.Show();
	}
	
	/// <summary>
	/// Works like Popup_FullSlot with pearl-specific texts, but a Yes answer also sets
	/// PearlTutInfo's m_bOpenPearlBag before leaving.
	/// </summary>
	private void Popup_FullPearlSlot()
	{
		PopupCamera popup	= PopupCamera.Instantiate();
		popup.m_textTitle.LocalizedText			= "#PopupTitle_Notice";
		popup.m_textContents.LocalizedText		= "#PearlFullSlotMsg";
		popup.m_buttonYes.LocalizedText			= "#PearlFullSlotOK";
		
		popup.m_delegateHide	= (p) =>
		{
		};
		
		popup.m_delegateCommand	= (p, yes) =>
		{
			popup.Hide();
			
			if(yes && m_delGoMyInven != null)
			{
				if(D.L) Debug.LogError("OnMyInven");

				// 자키튜토 - 진주이미지로이동
				PearlTutInfo.Instance.m_bOpenPearlBag = true;

				m_delGoMyInven();
			}
		};
		
		popup.Show();
	}
	#endregion
	
	#region CALLBACK
	/// <summary>
	/// True only for energy items whose row was set up with the reply button type.
	/// </summary>
	public bool IsReplyEnergyMail()
	{
		if( GameData.IsEnergy(m_fishingMail.m_strItemID) == false )
			return false;
		
		if( m_eMailBtnType == MailButtonType.ReplyEnergy )
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Covers both take and reply energy rows, so a reply row also counts as a take-energy row.
	/// </summary>
	public bool IsTakeEnergyMail()
	{
		if( GameData.IsEnergy(m_fishingMail.m_strItemID) == false )
			return false;
		
		if( m_eMailBtnType == MailButtonType.TakeEnergy ||
			m_eMailBtnType == MailButtonType.ReplyEnergy )
			return true;
		
		return false;
	}

	public void OnTakeItem()
	{
		if(D.L)	Debug.Log("OnTakeItem");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		TakeItem();
	}
	
	public void OnTakeEnergy()
	{
		if(D.L)	Debug.Log("OnTakeEnergy");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		TakeEnergy();
	}
	
	public void OnReplyEnergy()
	{
		if(D.L)	Debug.Log("OnReplyEnergy");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		ReplyEnergy();
	}
	
	private void TakeItem()
	{
		string strItemID = m_fishingMail.m_strItemID;
		if( GameData.IsPearl(strItemID) == true )
		{
			// A pearl needs one free socket. With 10 sockets and 10 socketed pearls, 10 < 11 opens
			// the full-slot popup and no request is sent.
			if( UserInfo.Data.m_iSlotSocket < UserInfo.ListSocketItems.Count + 1 )
			{
				Popup_FullPearlSlot();
				return;
			}
		}


		FishingReqTakeMailItem2	req	= new FishingReqTakeMailItem2();
		// The UID list is comma-terminated, for example "123," for one mail.
		req.m_strTakeMailUIDS		= string.Format("{0},", m_fishingMail.m_nMailUID);
		PhpManager.Instance.SendRequest(req, (FishingResTakeMailItem2 res) =>
			{
				//! 결과처리
				if(res.IsReturnFail == true)
				{
					PopupCamera.ShowProtocolErrorMsg(res);
					return;
				}

				// When the server reports a full-slot mail, the row's UID is swapped for that new
				// mail, so a later take targets it, and the player is offered the inventory.
				if(res.m_bFullSlotMailReceived)
				{
					m_fishingMail.m_nMailUID	= res.m_nFullSlotMailUID;

					Popup_FullSlot();
				}
				else
				{
					// Only a real receipt locks the row, tells the owner through m_delReceive and
					// removes the tutorial arrow.
					m_btnTakeItem.controlIsEnabled = false;
					SetComplete();

					if(m_delReceive != null)
					{
						m_delReceive(this);
					}

					UpdateArrow();
				}
			});	
	}
	
	/// <summary>
	/// Sends the same request as TakeItem, but without the pearl socket check and without removing
	/// the tutorial arrow.
	/// </summary>
	private void TakeEnergy()
	{
		FishingReqTakeMailItem2	req	= new FishingReqTakeMailItem2();
		req.m_strTakeMailUIDS		= string.Format("{0},", m_fishingMail.m_nMailUID);
		PhpManager.Instance.SendRequest(req, (FishingResTakeMailItem2 res) =>
			{
				//! 결과처리
				if(res.IsReturnFail == true)
				{
					PopupCamera.ShowProtocolErrorMsg(res);
					return;
				}
				
				m_btnTakeEnergy.controlIsEnabled = false;
				SetComplete();
				
				if(m_delReceive != null)
				{
					m_delReceive(this);
				}
			});
	}
	
	private void ReplyEnergy()
	{
		FishingReqTakeMailItem2 req = new FishingReqTakeMailItem2();
		// Puts the UID in the reply field instead of the take field, in the same comma-terminated
		// form.
		req.m_strReplyEnergyMailUIDS = string.Format("{0},", m_fishingMail.m_nMailUID);
		PhpManager.Instance.SendRequest(req, (FishingResTakeMailItem2 res) =>
			{
				//! 결과처리
				if(res.IsReturnFail == true)
				{
					PopupCamera.ShowProtocolErrorMsg(res);
					return;
				}
				
				if(D.L) Debug.LogWarning("req.m_strReplyEnergyMailUIDS  : " + req.m_strReplyEnergyMailUIDS);

				m_btnReplyEnergy.controlIsEnabled = false;
				SetComplete();
				
				if(m_delReceive != null)
				{
					m_delReceive(this);
				}
			});	
	}

	/// <summary>
	/// Opens the detail popup only for items the shop data knows. The popup's receive event removes
	/// the arrow, and its go-to-inventory event is forwarded to m_delGoMyInven.
	/// </summary>
	private void OnSelectItem()
	{
		if(D.L) Debug.Log("OnSelectItem");

		string strItemID = m_fishingMail.m_strItemID;
		ShopItemData sd = ShopItemData.CreateOrNull(strItemID);
		if(sd == null) return;

		PopupMailDetailCamera popup	= PopupMailDetailCamera.Instantiate();
		
		popup.Init(m_fishingMail, this);
		popup.m_delReceive += () => // -= not used
			{
				UpdateArrow();
			};
		popup.m_delGoMyInven += () =>
			{
				if(m_delGoMyInven != null)
				{
					m_delGoMyInven();
				}
			};

		popup.Show();
	}

	#endregion

	#region UNITY_CALLBACK
	void Update () {	
	}
	#endregion

	/// <summary>
	/// Gets the days left before the mail expires by parsing the receive date in m_strDate with the
	/// exact format below, adding dayMount days and subtracting the current time. For example, a
	/// mail received 10.5 days ago gives 4.5, and a mail past expiry gives 0. A date in any other
	/// format makes ParseExact throw.
	/// </summary>
	private double GetPostDday( double dayMount = 15 )
	{
		double lastDay = 0;
		string MAIL_WOKR_DATE_FORMAT = "yyyy'-'MM'-'dd' 'HH':'mm':'ss";
		
		if(m_fishingMail != null)
		{
			System.DateTime	RecvDate = System.DateTime.ParseExact(m_fishingMail.m_strDate, MAIL_WOKR_DATE_FORMAT, null);
			System.DateTime	endDate = RecvDate.AddDays( dayMount );
			lastDay = (endDate - System.DateTime.Now).TotalDays;
			
			if(D.L) Debug.Log("lastDay :" + lastDay);
			if(lastDay < 0) lastDay = 0;
		}
		
		return lastDay;
	}

	public delegate void DelegateArrow();

	public delegate void DelegateReceive(MailBoxV2ListItem mail);
	/// <summary>
	/// Set by the owning list to hear about a row whose item or energy was received.
	/// </summary>
	public DelegateReceive	m_delReceive	= null;

	public delegate void DelegateGoMyInven();
	/// <summary>
	/// Set by the owner to move to the inventory when a full-slot popup or the detail popup asks
	/// for it.
	/// </summary>
	public DelegateGoMyInven m_delGoMyInven = null;

	private void SetTier(int tier)
	{
		// The first call loads the division icon and rescans the row so the scan includes it;
		// later calls only change its tier.
		if(m_divisionIcon == null)
		{
			m_divisionIcon = m_divisionIconManager.LoadDivisionIcon(tier);
			UnityUtil.ScanChildrenOfUIListItem(gameObject);
		}else{
			m_divisionIcon.Tier = tier;
		}
	}

	#region LOAD_NPC
	/// <summary>
	/// Holds the downloaded NPC portrait so that SetNPC can replace it.
	/// </summary>
	private Transform m_tmDownloadNpc = null;
	#endregion
}
