/*
 * Shows a friend's profile popup. Init stores the friend record, fills the localized texts and
 * loads the profile picture and country flag asynchronously. Show then asks the server for the
 * friend's rod, reel and line, builds a row of item widgets and pushes the popup. A TimeAnimation
 * driven from Update fades a black backdrop in and out. The buttons visit the friend's aquarium or
 * delete the friend, and each reports success through its delegate. Init must run before Show, and
 * Hide destroys the object, so each popup is used once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupFriendV3InfoCamera : MonoBehaviour, IPopupCamera
{
	public UIPanel		m_panel;
	public GameObject	m_picCountry;
	public GameObject	m_picProfile;
	public SpriteRoot	m_imgBlack;
	public SpriteText	m_textTitle;
	public SpriteText	m_textId;
	public SpriteText	m_textLastConnection;
	public SpriteText	m_textDesc;
	public SpriteText	m_textGoAqua;
	public SpriteText	m_textDeleteFriend;
	public Transform	m_tmEquipmentParent;
	private PopupFriendV3Item m_friendData = null;
	public delegate void DelegateOnDeleteFriend(PopupFriendV3InfoCamera sender);
	/// <summary>
	/// Called with this popup after the server confirms a delete; it may stay null.
	/// </summary>
	public DelegateOnDeleteFriend m_delOnDeleteFriend = null;
	public delegate void DelegateGoFriendAqua();
	/// <summary>
	/// Called after a successful aquarium visit, once Hide has been started; it may stay null.
	/// </summary>
	public DelegateGoFriendAqua m_delGoFriendAqua = null;

	private TimeAnimation m_AniTime;
	
	private void DelegateAniBlack(float delta, TimeAnimation.Ani aniType)
	{
		// Backdrop alpha is half the animation progress, so delta 1 gives alpha 0.5 and delta 0
		// makes it fully transparent.
		m_imgBlack.Color = new Color(1, 1, 1, delta * 0.5f);
		
		if (aniType == TimeAnimation.Ani.BeginShow)
		{
			// 숨길 때 풀 사이즈로 설정하면 페이드아웃 되는 모습이 이상해보인다!
		}
		else if (aniType == TimeAnimation.Ani.BeginShow)
		{
			m_imgBlack.gameObject.SetActive(true);
			
			UnityUtil.SetFullSizeMore( m_imgBlack, 1.1f );
		}
		else if (aniType == TimeAnimation.Ani.EndHide)
		{
			// Once the backdrop is fully hidden, its object is switched off.
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	public Camera GetCamera()
	{
		return camera;
	}
	
	public void OnEscape()
	{
		if(D.L){Debug.Log("OnEscape");}
		Hide();
	}
	
	void Awake()
	{
		// Built with 0.2f and DelegateAniBlack as its callback, then set hidden at once so the
		// backdrop starts invisible.
		m_AniTime = new TimeAnimation( 0.2f, new TimeAnimation.DelegateAni(DelegateAniBlack) );
		m_AniTime.HideJust();
	}

	// Use this for initialization
	void Start () 
	{
		UnityUtil.CheckRenderCamera( this, camera );
		
		#region button_script_using
		
		UnityUtil.SetButtonScript(this);
		
		#endregion	
	}
	// Update is called once per frame
	void Update () 
	{
		m_AniTime.Update();
	}	
	
	public void Init(PopupFriendV3Item friendData)
	{
		// Must run before Show, GetRemoveItemIdx or either button handler, since they all read
		// m_friendData.
		m_friendData = friendData;
		
		SetDefaultText();
		SetUserInfoTexture();
	}

	public void SetVisitQuestMark( bool bVisit )
	{
		// This only adds the mark; passing false leaves any mark that is already loaded in place.
		if( bVisit )
		{
			UnityUtil.LoadQuestMark( m_textGoAqua.transform, new Vector3( 0, 7.5f, -1 ) );
		}
	}

	private void SetUserInfoTexture()
	{
		PictureManager.Instance.RequestProfile(
			m_friendData.GetData().hub_uid
			, (texture) => {
				m_picProfile.renderer.material.SetTexture( "_MainTex", texture );
			});
	
		PictureManager.Instance.RequestCountryFlag(
			m_friendData.GetData().hub_uid
			, (texture) => {
				// The flag moves to the Show_NoInput layer only when a texture arrived, but the
				// texture is assigned whether or not it is null.
				if(texture != null)
					UnityUtil.SetLayerRecursively(m_picCountry, UnityLayer.Show_NoInput);

			m_picCountry.renderer.material.SetTexture( "_MainTex", texture );
		});
	}
	
	private void SetDefaultText()
	{
		m_textTitle.LocalizedText  		= "#FriendInfo";			// 친구 정보
		m_textDesc.LocalizedText   		= "#Friend_Equipment";		// 이 친구가 사용하고 있는 장비입니다.
		m_textGoAqua.LocalizedText		= "#VisitAqua";			// 친구 어항에 가기
		m_textDeleteFriend.LocalizedText	= "#DeleteFriend";			// 친구 끊기
		m_textId.LocalizedText			= m_friendData.GetData().display_name;
		
		m_textLastConnection.LocalizedText = Localization.Get("#Min_0019", m_friendData.m_strLastLogin);
	}
	
	public int GetRemoveItemIdx()
	{
		return m_friendData.GetIndex();
	}
	
	public void Show()
	{
		FishingReqUserEquip request		= new FishingReqUserEquip();
		// The equipment lookup uses the friend's user UID.
		request.m_nFriendUserUID			= m_friendData.GetData().user_uid;
		PhpManager.Instance.SendRequest( request, delegate(FishingResUserEquip res)
		{
			// On failure the error is shown, and the popup is never pushed or faded in.
			if( res.IsReturnFail )
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			
			LoadCommonItemInfo(res, true);
			
			// Camera Push
			StartCoroutine(ShowAfter());
		});
	}
	
	private void LoadCommonItemInfo( FishingResUserEquip res, bool bNoUpdateItem )
	{
		Object objItem = Resources.Load("UI/Common/ItemInfoCommonUI");
		
		List<FishingItem> listItem = new List<FishingItem>();
		
		FishingItem itemInfo = new FishingItem();
		itemInfo.m_strItemID = res.m_strRodID;
		itemInfo.m_strAttr = res.m_strRodAttr;
		if( D.L){ Debug.LogError("itemInfo.m_strAttr : " + itemInfo.m_strAttr );}
		itemInfo.m_iUpgrade = res.m_iRodUpgrade;
		listItem.Add(itemInfo);
		
		itemInfo = new FishingItem();
		itemInfo.m_strItemID = res.m_strReelID;
		itemInfo.m_strAttr = res.m_strReelAttr;
		itemInfo.m_iUpgrade = res.m_iReelUpgrade;
		listItem.Add(itemInfo);
		
		itemInfo = new FishingItem();
		itemInfo.m_strItemID = res.m_strLineID;
		itemInfo.m_strAttr = res.m_strLineAttr;
		// The line gets no upgrade level, so m_iUpgrade keeps its default.
		listItem.Add(itemInfo);
		
		float fM = 25.0f;
		
		float fExtra = 0.0f;
				
		// Centres the row on the parent. With spacing 25 and 3 items, fMidValue is 25, so the
		// items land at x -25, 0 and 25.
		float fMidValue = (fM * (listItem.Count - 1) * 0.5f);
		
		for(int idx = 0; idx < listItem.Count; ++idx)
		{
			GameObject objInst = Instantiate(objItem) as GameObject;
			Transform tmInst = objInst.transform;
			tmInst.parent = m_tmEquipmentParent;
			tmInst.localPosition = new Vector3( fExtra + (fM * idx) - fMidValue, 0, -0.1f);
			ItemInfoCommonUI infoUI = objInst.GetComponent<ItemInfoCommonUI>();
			
			int nEnchantMaxLevel = 0;
			
			// These flags are declared inside the loop, so each item's select callback captures
			// its own pair and uses it to pick the matching socket list from res.
			bool bRod = false;
			bool bReel = false;
			
			if( GameData.IsRod(listItem[idx].m_strItemID) )
			{
				nEnchantMaxLevel = GameData.GetMaxUpgradeGrade();
				bRod = true;
			}
			else if( GameData.IsReel(listItem[idx].m_strItemID) )
			{
				nEnchantMaxLevel = GameData.GetMaxUpgradeGrade();
				bReel = true;
			}
			else if( GameData.IsLine(listItem[idx].m_strItemID) )
			{
				nEnchantMaxLevel = 0;	// only rods and reels are upgraded
			}
			else if( GameData.IsLure(listItem[idx].m_strItemID) )
			{
				nEnchantMaxLevel = 0;
			}
			else if( GameData.IsEtc(listItem[idx].m_strItemID) )
			{
				nEnchantMaxLevel = 0;
			}

			infoUI.CreateItemInfo(listItem[idx], bNoUpdateItem);
			infoUI.m_delOnSelect2 = (itemInfo_, selected_idx) => {
				
				PopupEquipDetailCamera popupEquipDetail = PopupEquipDetailCamera.Instantiate();
				
				if( bRod == true )
				{
					popupEquipDetail.Init( itemInfo_, res.m_listRodSocketInfo, 
			                  PopupEquipDetailCamera.UIType.FriendItem );
				}
				else if( bReel == true )
				{
					popupEquipDetail.Init( itemInfo_, res.m_listReelSocketInfo, 
			                  PopupEquipDetailCamera.UIType.FriendItem );
				}
				else
				{
					// Lines and any other items open the detail popup without a socket list.
					popupEquipDetail.Init( itemInfo_, null, 
		                  PopupEquipDetailCamera.UIType.FriendItem );
				}
				
				PopupEquipDetailCamera script = popupEquipDetail;
				script.m_delegateHide = delegate()
				{
				};
				
				popupEquipDetail.Show();		
			};
		}
		
		// Scaling the parent shrinks the whole row, so the spacing of 25 becomes 17.5.
		m_tmEquipmentParent.localScale = new Vector3( 0.7f, 0.7f, 1 );
	}

	IEnumerator ShowAfter()
	{
		// Waits one frame before pushing onto PopupCameraManager, starting the fade-in and
		// bringing the panel in.
		yield return null;
		
		PopupCameraManager.Push(this, GetType().ToString());
		
		m_AniTime.Show(true);
		
		m_panel.BringIn();
		
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPopUp );
	}

	public void Hide()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		
		StartCoroutine(HideAfter());
	}
	
	IEnumerator HideAfter()
	{
		yield return null;
		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		
		m_AniTime.Show(false);
		// The object is destroyed here, so the next display needs a new popup from Instantiate.
		DestroyImmediate(this.gameObject);
	}

	void OnHide()
	{
		if( D.L) { Debug.Log( "OnHide" ); }
		Hide();
	}
	
	void OnGoFriendAqua()
	{	
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonGoAqua );

		PluginManager.Instance.ShowLoading();
			
		FishingReqVisitFriendAqua request		= new FishingReqVisitFriendAqua();
		// The friend is named by hub UID here, unlike Show, which sends the user UID.
		request.m_nFriendHubUID		= m_friendData.GetData().hub_uid;
		
		PhpManager.Instance.SendRequest( request, delegate(FishingResVisitFriendAqua res)
		{
			// Loading is hidden before the result check, so it also clears on failure.
			PluginManager.Instance.HideLoading();			
			if( res.IsReturnFail )
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			
			// The reply is kept in static AquaInfo fields, with social mode turned on, for code
			// outside this popup to read.
			AquaInfo.m_resFriendAqua = res;
			AquaInfo.m_nFriendHubUID = request.m_nFriendHubUID;
			AquaInfo.m_bSocialMode = true;
			
			if( D.L ) {	Debug.Log("[Friend]");}
			if( D.L ) {	Debug.Log("MainAquaId : " + AquaInfo.m_resFriendAqua.m_strMainAquaID);}
			if( D.L ) {	Debug.Log("ItemId : " + AquaInfo.m_resFriendAqua.m_strItemID);}
			if( D.L ) {	Debug.Log("ItemCount : " + AquaInfo.m_resFriendAqua.m_iItemCount);}
			if( D.L ) {	Debug.Log("FishCount : " + AquaInfo.m_resFriendAqua.m_listAquaFish.Count);}
			
			// Hide only starts its coroutine, so the delegate below still runs before the object
			// is destroyed.
			Hide();
			
			if( m_delGoFriendAqua != null )
			{
				m_delGoFriendAqua();
			}
		});
	}
	
	private void OnDeleteFriend()
	{
		if( D.L){Debug.Log("OnDeleteFriend: " +  m_friendData.GetData().hub_uid);}
		
		FriendV4Info friendV4 = m_friendData.GetData();
		if( friendV4 == null )
		{
			if( D.L ) { Debug.LogError( "data null" );}
			return;
		}
		
		// Input stays locked and loading stays shown until the reply, and both are released before
		// the failure check.
		UIManager.instance.LockInput();
		PluginManager.Instance.ShowLoading();

		FishingReqFriendV4Del request = new FishingReqFriendV4Del();
		request.m_nFriendHubUID	= friendV4.hub_uid;
		PhpManager.Instance.SendRequest( request, delegate(FishingResFriendV4Del res)
		{
			UIManager.instance.UnlockInput();
			PluginManager.Instance.HideLoading();
			if( res.IsReturnFail )
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			
			if(m_delOnDeleteFriend != null)
			{
				// The popup does not hide itself here; the listener receives it and decides what
				// to do.
				m_delOnDeleteFriend.Invoke(this);
			}
		});
	}
	
	public static PopupFriendV3InfoCamera Instantiate()
	{
		// Returns null if the prefab is missing. If the prefab lacks this component, the new
		// object is destroyed and null is returned.
		Object prefabTut = Resources.Load("UI/PopupPanel/PopupFriendV3InfoCamera");
		if(null == prefabTut)
		{
			if( D.L) { Debug.LogError( "Resources.Load(PopupFriendV3InfoCamera) fail" ); }
			return null;
		}
		
		GameObject obj = Instantiate(prefabTut) as GameObject;
		
		PopupFriendV3InfoCamera script = obj.GetComponent<PopupFriendV3InfoCamera>();
		
		if(null == script)
		{
			if( D.L) { Debug.LogError( "Resources.Load(PopupFriendV3InfoCamera) -> GetComponent<PopupFriendV3InfoCamera>() fail" ); }
			Destroy(obj);
			return null;
		}
		
		return script;
	}
}
