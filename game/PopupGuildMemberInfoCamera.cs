/*
 * Shows another user's profile popup: id, points, rank medal, profile and country pictures, and
 * four equipment slots fetched from the server. Only one instance may exist. Instantiate refuses
 * while s_instance is set, Start and Show destroy any object that is not s_instance, and OnDestroy
 * clears it. Show fills default text, requests the pictures and sends FishingReqUserEquipExtend.
 * Only a successful response builds the equipment row, stores the tier and starts ShowAfter, which
 * pushes the popup and fades in the overlay. From there the user can visit the target's aqua or
 * send a friend request; both paths end by hiding the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupGuildMemberInfoCamera : MonoBehaviour , IPopupCamera
{
	public UIPanel			m_panel ;
	public GameObject		m_picCountry ;
	public GameObject		m_picProfile ;

	public SpriteRoot		m_imgBlack ;
	
	public SpriteText		m_textTitle ;
	public SpriteText		m_textId;
	public SpriteText		m_textPoint ;
	public SpriteText		m_textDesc ;	
	public SpriteText		m_textGoAqua ;
	public SpriteText		m_textAddFriend ;

	public UIButton			m_btnAddFriend;
	public UIButton			m_btnGoAqua;

	public Transform		m_tmEquipmentParent ;
	public SpriteText		m_textNoMainPearl;

	/// <summary>
	/// A point rank r from 1 to 3 activates m_arrObjMedal[r - 1]; any other rank leaves all medals
	/// off.
	/// </summary>
	public GameObject[]		m_arrObjMedal ;	// Bronze, Silver, Gold

	private string			m_strUserID ;
	/// <summary>
	/// Set in Show and read by every later request, picture lookup and button check.
	/// </summary>
	private FishingUID		m_nUserUID ;

	/// <summary>
	/// Tier from the equipment response, copied into the friend-request record in TryRequestFriend.
	/// </summary>
	private int m_iTier;

	public PopupGuildMemberInfoCamera.DelegateOnDeleteFriend 	m_delOnDeleteFriend = null;
	/// <summary>
	/// Invoked after a successful aqua visit, once Hide has been started.
	/// </summary>
	public PopupGuildMemberInfoCamera.DelegateGoFriendAqua 		m_delGoFriendAqua = null;

	private static PopupGuildMemberInfoCamera s_instance = null ;

	private TimeAnimation			m_aniBlack = TimeAnimation.Empty ;

	private void DelegateAniBlack( float v, TimeAnimation.Ani ani )
	{
		m_imgBlack.Color = new Color( 1f, 1f, 1f, v * 0.5f ) ;
		
		if( ani == TimeAnimation.Ani.EndShow )
		{
			m_imgBlack.gameObject.SetActive( true ) ;

			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
		}
		else if( ani == TimeAnimation.Ani.EndHide )
		{
			m_imgBlack.gameObject.SetActive( false ) ;
		}
	}
	
	public Camera GetCamera()
	{
		return GetComponent<Camera>() ;
	}

	public void OnEscape()
	{
		if( D.L )Debug.Log( "OnEscape" ) ;
		
		OnHide() ;
	}
	
	void Awake()
	{
		m_aniBlack = new TimeAnimation( .2f, DelegateAniBlack ) ;
		m_aniBlack.HideJust() ;
	}
	
	void Start()
	{
		// Only the object registered by Instantiate passes; any other copy removes itself.
		if( s_instance != this )
		{
			if( D.L ) Debug.LogError( "Invalid Instantiated PopupUserInfoCamera." ) ;
			Destroy( gameObject ) ;
			return ;
		}
		
		UnityUtil.CheckRenderCamera( this, GetComponent<Camera>() ) ;
		UnityUtil.SetButtonScript(this);
	}
	
	// Update is called once per frame
	void Update()
	{
		m_aniBlack.Update() ;
	}

	private void SetUserInfoTexture()
	{		
		PictureManager.Instance.RequestProfile( m_nUserUID.m_nUID, delegate( Texture tex )
		{
			m_picProfile.GetComponent<Renderer>().material.SetTexture( "_MainTex", tex ) ;
		} ) ;
		
		// The flag's layer is switched to Show_NoInput only when a texture arrives; the texture is
		// assigned either way.
		PictureManager.Instance.RequestCountryFlag( m_nUserUID.m_nUID, delegate( Texture tex )
		{
			if( null != tex )
			{
				UnityUtil.SetLayerRecursively( m_picCountry, UnityLayer.Show_NoInput ) ;
			}
			m_picCountry.GetComponent<Renderer>().material.SetTexture( "_MainTex", tex ) ;
		} ) ;
	}
	
	private void SetDefaultText()
	{
		m_textTitle.LocalizedText = "#Chat_UserInfo" ;
		m_textDesc.LocalizedText = "#Chat_FriendInfo_DESC" ;
		m_textGoAqua.LocalizedText = "#VisitAqua" ;
		m_textAddFriend.LocalizedText = "#RequestAddFriendTitle" ;
		m_textNoMainPearl.LocalizedText = "#Chat_MainPearl_Empty";
		
		// The id appears at once, while points read 0 until the equipment response sets the real
		// value.
		m_textId.Text = m_strUserID ;
		
		SetPointText(0);
	}
	
	private void SetPointText( int point ) {
		m_textPoint.Text = point + " " + Localization.Get("#Points");
	}

	public void Show( string userHubID, long userHubUID )
	{
		if( s_instance != this )
		{
			if( D.L ) Debug.LogError( "Invalid Instantiated PopupUserInfoCamera.Show" ) ;
			Destroy( gameObject ) ;
			return ;
		}
		
		m_strUserID = userHubID;
		m_nUserUID = new FishingUID();
		m_nUserUID.m_nUID = userHubUID;
		
		SetDefaultText();
		SetUserInfoTexture();
		
		FishingReqUserEquipExtend req = new FishingReqUserEquipExtend();
		req.m_nTargetHubUID = userHubUID;
		
		// The popup becomes visible only from this callback; a failed response shows the protocol
		// error and ShowAfter is never started.
		PhpManager.Instance.SendRequest( req, delegate( FishingResUserEquipExtend res )
		{
			if( true == res.IsReturnFail )
			{
				PopupCamera.ShowProtocolErrorMsg(res) ;
				return;
			}

			LoadCommonItemInfo(res, true);
			m_iTier = res.m_iTier;
			StartCoroutine( ShowAfter() ) ;			
		} ) ;					
	}

	private void LoadCommonItemInfo(FishingResUserEquipExtend res, bool bInput)
	{
		// Medal Object Setting
		for (int i = 0; i < m_arrObjMedal.Length; ++i)
		{
			m_arrObjMedal[i].SetActive(false);
		}

		if (res.m_iPointRank > 0 && res.m_iPointRank <= 3)			// 0이면 미출력
		{
			m_arrObjMedal[res.m_iPointRank-1].SetActive(true);
		}

		// Loaded once and cloned for each of the four slots.
		Object prefabItemInfo = Resources.Load( "UI/Common/ItemInfoCommonUI" );
		
		List<FishingItem> listItem = new List<FishingItem>();
		
		// Slots are built in a fixed order: rod, reel, line, main pearl. The line slot carries no
		// upgrade or evolution grade.
		FishingItem itemInfo = new FishingItem();
		itemInfo.m_strItemID = res.m_strRodID;
		itemInfo.m_strAttr = res.m_strRodAttr;
		if( D.L ) Debug.LogError("itemInfo.m_strAttr : "+ itemInfo.m_strAttr);
		itemInfo.m_iUpgrade = res.m_iRodUpgrade;
		itemInfo.m_iEvoGrade = res.m_iRodEvoGrade;
		listItem.Add(itemInfo);
		
		itemInfo = new FishingItem();
		itemInfo.m_strItemID = res.m_strReelID;
		itemInfo.m_strAttr = res.m_strReelAttr;
		itemInfo.m_iUpgrade = res.m_iReelUpgrade;
		itemInfo.m_iEvoGrade = res.m_iReelEvoGrade;
		listItem.Add(itemInfo);
		
		itemInfo = new FishingItem();
		itemInfo.m_strItemID = res.m_strLineID;
		itemInfo.m_strAttr = res.m_strLineAttr;
		listItem.Add(itemInfo);

		// A main pearl UID of 0 means none. An empty FishingItem is still added, so slot 3 always
		// exists and shows the no-pearl state.
		bool bHasPearl = (res.m_nMainPearlUID == 0 ? false : true);
		itemInfo = new FishingItem();
		if( bHasPearl ) {
			itemInfo.m_strItemID = res.m_strMainPearlID;
			itemInfo.m_strAttr = res.m_strMainPearlAttr;
			itemInfo.m_iUpgrade = res.m_iMainPearlGrade;
			itemInfo.m_iCount = res.m_iMainPearlExp;
		} 
		listItem.Add(itemInfo);
		
		
		float fItemOffset = 24f;
		float fItemStartOffset = 0f;
		// Centres the row on its parent: with four items and a spacing of 24, the half width is 24
		// * 3 * 0.5 = 36, so items sit at x = -36, -12, 12 and 36.
		float fItemOffsetTotal = fItemOffset * (listItem.Count - 1) * 0.5f;
		for (int i = 0; i < listItem.Count; ++i)
		{
			GameObject objClone = Instantiate( prefabItemInfo ) as GameObject;
			Transform tmClone = objClone.transform;
			
			tmClone.parent = m_tmEquipmentParent;
			tmClone.localPosition = new Vector3(fItemStartOffset + (fItemOffset * i) - fItemOffsetTotal, 0f, -0.1f);
			
			ItemInfoCommonUI itemInfoCommonUI = objClone.GetComponent<ItemInfoCommonUI>();
			
			int iGrade = 0;
			// These flags decide which socket list the detail popup receives when the item is
			// tapped.
			bool isRod = false;
			bool isReel = false;
			
			if (i < 3)
			{
				if (GameData.IsRod(listItem[i].m_strItemID))
				{
					iGrade = GameData.GetItemRod(listItem[i].m_strItemID).m_iGrade;	
					isRod = true;
				}
				else if (GameData.IsReel(listItem[i].m_strItemID))
				{
					iGrade = GameData.GetItemReel(listItem[i].m_strItemID).m_iGrade;
					isReel = true;
				}
				else if (GameData.IsLine(listItem[i].m_strItemID))
				{
					iGrade = GameData.GetItemLine(listItem[i].m_strItemID).m_iGrade;
				}
				else if (GameData.IsLure(listItem[i].m_strItemID))
				{
					iGrade = GameData.GetItemLure(listItem[i].m_strItemID).m_iGrade;
				}
				else if (GameData.IsEtc(listItem[i].m_strItemID))
				{
					iGrade = GameData.GetItemEtc(listItem[i].m_strItemID).m_iGrade;
				}
				else if (GameData.IsPearl(listItem[i].m_strItemID))
				{
					iGrade = listItem[i].m_iUpgrade;
				}
				
				itemInfoCommonUI.CreateItemInfo(listItem[i], bInput);
				itemInfoCommonUI.UpdateInfo(listItem[i].m_iUpgrade);			
				// Tapping opens PopupEquipDetailCamera in FriendItem mode, with the rod or reel
				// socket list from the response, and null for other kinds.
				itemInfoCommonUI.m_delOnSelect2 = delegate(FishingItem selectItem, int iGrade2)
				{
					PopupEquipDetailCamera component = PopupEquipDetailCamera.Instantiate();
					
					if (isRod == true)
					{
						component.Init(selectItem, res.m_listRodSocketInfo, PopupEquipDetailCamera.UIType.FriendItem);
					}
					else if (isReel == true)
					{
						component.Init(selectItem, res.m_listReelSocketInfo, PopupEquipDetailCamera.UIType.FriendItem);
					}
					else
					{
						component.Init(selectItem, null, PopupEquipDetailCamera.UIType.FriendItem);
					}
					
					component.m_delegateHide = delegate()
					{
					};
					
					component.Show();
				};
			}
			else if(i == 3)
			{
				// The pearl slot uses the id-and-grade overload; tapping it rebuilds the pearl
				// data from the response and opens PopupPearlRentUseCamera.
				if (GameData.IsPearl(listItem[i].m_strItemID))
				{
					FishingItem selectItem = listItem[i];
					itemInfoCommonUI.CreateItemInfo(selectItem.m_strItemID, selectItem.m_iUpgrade, 0, bInput );
					itemInfoCommonUI.m_delOnSelect2 = delegate(FishingItem sel, int iGrade2)
					{
						FriendMainPearlData data = new FriendMainPearlData();
						data.m_nSocketItemUID = res.m_nMainPearlUID;
						data.m_socketData.m_strItemID = res.m_strMainPearlID;
						data.m_socketData.m_strAttr = res.m_strMainPearlAttr;
						data.m_socketData.m_iGrade = res.m_iMainPearlGrade;
						data.m_socketData.m_iExp = res.m_iMainPearlExp;
						
						PopupPearlRentUseCamera component = PopupPearlRentUseCamera.Instantiate() ;
						component.ShowUserPearl(data);
					};

					UnityUtil.SetLayerRecursively(m_textNoMainPearl, UnityLayer.Hide);
				}
				else
				{
					// Without a pearl, the slot is reset and the no-main-pearl text is shown
					// instead.
					itemInfoCommonUI.ResetNone();

					// default to be displayed
					UnityUtil.SetLayerRecursively(m_textNoMainPearl, UnityLayer.Show_NoInput);
				}
			}
		}
		
		SetPointText(res.m_iPoint);

		// check self friend
		if (m_nUserUID.m_nUID == UserInfo.HubUID || UserInfo.IsFriendInGame(m_nUserUID.m_nUID) || res.m_bGuest || Hub2Manager.Instance.IsGuest )
		{
			m_btnAddFriend.controlIsEnabled = false;
		}
		else
		{
			m_btnAddFriend.controlIsEnabled = true;
		}

		// Go Aqua Button 처리
		if (m_nUserUID.m_nUID == UserInfo.HubUID)
		{			
			m_btnGoAqua.controlIsEnabled = false;
		}
		else
		{
			m_btnGoAqua.controlIsEnabled = true;
		}

		m_tmEquipmentParent.localScale = new Vector3(0.88f, 0.88f, 1f);
	}
	
	private IEnumerator ShowAfter()
	{
		// Waits one frame after the response before pushing and showing.
		yield return null ;
		
		PopupCameraManager.Push( this, GetType().ToString() ) ;	// 리소스 로딩 이전에 출력해줘야 한다 - 미리 백업
		
		m_aniBlack.Show( true ) ;
		m_panel.BringIn() ;
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPopUp ) ;
	}
	
	public void Hide()
	{
		StartCoroutine( HideAfter() ) ;
	}

	private IEnumerator HideAfter()
	{
		// Waits a frame, then pops, dismisses and fades out before destroying the object.
		yield return null ;
		
		PopupCameraManager.Pop( this ) ;
		m_panel.Dismiss() ;
		m_aniBlack.Show( false ) ;

		Destroy( gameObject ) ;
	}
	
	private void OnHide()
	{
		if( D.L )Debug.Log( "OnHide" ) ;

		SoundManager.Instance.PlayXButtonSound();
		
		Hide() ;
	}
	
	private void OnGoFriendAqua()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonGoAqua ) ;
		PluginManager.Instance.ShowLoading();
		
		FishingReqVisitFriendAqua req = new FishingReqVisitFriendAqua() ;
		req.m_nFriendHubUID = m_nUserUID.m_nUID;

		// Loading is shown until the response arrives; on failure the error appears and the popup
		// stays open.
		PhpManager.Instance.SendRequest( req, delegate( FishingResVisitFriendAqua res )
	    {
			PluginManager.Instance.HideLoading();
			if( true == res.IsReturnFail )
		    {
			    PopupCamera.ShowProtocolErrorMsg(res) ;
			    return ;
		    }

			// 유저가가진 사용기록정보를 1건만 저장해 놓는다. ( 친구Aqua와 Main Aqua 정보 )
			AquaInfo.m_resFriendAqua = res;
			// Marks the upcoming aqua view as a social visit to a non-friend, then hides this
			// popup before calling m_delGoFriendAqua.
			AquaInfo.m_nFriendHubUID = req.m_nFriendHubUID;
			AquaInfo.m_bSocialMode = true;
			AquaInfo.m_bNonFriend = true;	// 친구가 아닌경우
			if( D.L )Debug.Log( "[Friend]" ) ;

			if( D.L )Debug.Log( "MainAquaId : " + AquaInfo.m_resFriendAqua.m_strMainAquaID );
			if( D.L )Debug.Log( "ItemId : " + AquaInfo.m_resFriendAqua.m_strItemID );
			if( D.L )Debug.Log( "ItemCount : " + AquaInfo.m_resFriendAqua.m_iItemCount );
			if( D.L )Debug.Log( "FishCount : " + AquaInfo.m_resFriendAqua.m_listAquaFish.Count );

			Hide();
			
			if (m_delGoFriendAqua != null)
			{
				m_delGoFriendAqua();
			}			
		} ) ;					
	}

	
	private void OnAddFriend()
	{
		// The popup closes only when the request succeeds, or fails with the code noted in
		// TryRequestFriend.
		TryRequestFriend(delegate(){
			Hide();
		}) ;
	}

	private void TryRequestFriend(PopupDelegateAction funcComplete)
	{
		FishingReqFriendV4Req reqFriend = new FishingReqFriendV4Req() ;
		reqFriend.m_nFriendHubUID = m_nUserUID.m_nUID ;
		
		PhpManager.Instance.SendRequest( reqFriend, delegate( FishingResFriendV4Req res )
		{
			if( res.IsReturnFail )
			{
				// For this return code, funcComplete closes the popup before the error message is
				// shown; any other failure only shows the error and leaves the popup open.
				if (res.m_iReturnCode == -3) // 14일 제한
				{
					funcComplete();
				}
				
				PopupCamera.ShowProtocolErrorMsg(res) ;
				return ;
			}
			
			// friend add to my db
			Hub2UserInfo hub2UserInfo = Hub2Manager.Instance.GetHub2UserInfo(m_nUserUID.m_nUID);
			
			FriendV4Info item = new FriendV4Info();
			item.hub_id = m_strUserID;
			item.hub_uid = m_nUserUID.m_nUID;
			item.picture = hub2UserInfo.picture;
			item.country = hub2UserInfo.country;
			item.date_send = System.DateTime.Now;
			item.tier = m_iTier;
			
			// Records the pending request locally, keyed by the target UID, replacing any earlier
			// entry for that user.
			UserInfo.MapFriendV4Req[m_nUserUID.m_nUID] = item;
			
			// Confirmation popup whose command handler only hides it.
			PopupCamera popupRes = PopupCamera.Instantiate();
			popupRes.m_textTitle.LocalizedText = "#RequestAddFriendDoneTitle";
			popupRes.m_textContents.LocalizedText = "#RequestInviteFriend";
			popupRes.m_delegateCommand = delegate( PopupCamera a, bool b )
			{
				popupRes.Hide();
			};
			
			popupRes.Show();

			// show ok in 1:1 chat
			Hub2Manager.Instance.Request_FriendRequest(m_nUserUID.m_nUID, false, (bool success, bool add_friend) => {
			});

			funcComplete();
		} ) ;
		
	}

	private void OnDestroy()
	{
		// Clears the singleton so the next Instantiate can create a new popup.
		s_instance = null;
	}
	
	public static PopupGuildMemberInfoCamera Instantiate()
	{
		// Returns null while another instance is alive, so callers must check the result.
		if( s_instance != null )
		{
			if( D.L ) Debug.LogError( "PopupUserInfoCamera.Instantiate Duplicated." ) ;
			return null ;
		}
		
		// Loads the PopupUserInfoCamera prefab, which must carry this component; on success the
		// component becomes s_instance.
		var prefab = Resources.Load("UI/PopupPanel/PopupUserInfoCamera");

		if( null == prefab )
		{
			if( D.L ) Debug.LogError( "Resources.Load(PopupUserInfoCamera) fail" ) ;
			return null ;
		}
		
		GameObject gameObject = Instantiate(prefab) as GameObject ;
		PopupGuildMemberInfoCamera comp = gameObject.GetComponent<PopupGuildMemberInfoCamera>() ;
		if( null == comp )
		{
			if( D.L ) Debug.LogError( "Resources.Load(PopupUserInfoCamera) -> GetComponent<PopupUserInfoCamera>() fail" ) ;
			Destroy( gameObject ) ;
			return null ;
		}
		
		s_instance = comp ;
		
		return comp ;
	}

	public delegate void DelegateOnDeleteFriend(PopupGuildMemberInfoCamera info) ;
	public delegate void DelegateGoFriendAqua() ;
}
