/*
 * A row in the friend-add list that shows one candidate's name, tier icon, level and last login,
 * and lets the player send or withdraw a friend request. The owner binds a FriendV4Info with Set
 * and picks which of the Add or Cancel buttons is on a visible layer with ChangeUIState. It calls
 * RequestImage and DestroyImage to load and hide the profile and flag pictures. Button handlers
 * open confirmation popups, then TryRequestFriend or TryCancelRequestFriend call the server. On
 * success they update UserInfo's request map or the invite camera's add list. m_delOnButtonAction
 * reports a finished or already-sent request back to the owner.
 */
using UnityEngine;
using System;

public class PopupFriendV2AddItem : MonoBehaviour 
{
	/// <summary>
	/// Parts are shown or hidden by moving them between these layers instead of deactivating them;
	/// LayerHidden is the layer used wherever this class hides something.
	/// </summary>
	private const int LayerUIOtherCamera = 8;
	private const int LayerUIOtherCameraUI = 13;
	private const int LayerHidden = 14;
	/// <summary>
	/// Return code that TryRequestFriend treats as a request already sent: the row is finished as
	/// if it had succeeded, and the protocol error message is then shown as well.
	/// </summary>
	private const int ReturnCodeAlreadySentRequest = -3;

	[HideInInspector]
	public Transform m_tm;

	public SpriteText m_textName;
	public SpriteText m_textDesc;
	public SpriteRoot m_imgCenterLine;
	public SpriteRoot m_imgProfileOutline;
	public GameObject m_picCountry;
	public GameObject m_picProfile;
	public UIButton m_btnDetail;
	public UIButton m_btnAdd;
	public UIButton m_btnCancel;
	public DivisionIconManager m_divisionIconManager;
	public SpriteText m_textUpperRight;
	public SpriteText m_textBottomRight;
	
	private DivisionIcon m_divisionIcon;
	
	private FriendV4Info m_data;
	
	private Texture				m_texCountry;
	private Texture				m_texProfile;
	
	private int m_iIdx;
	private bool m_bMoreFriendsType;
	private FriendUIState m_eUIState;
	
	public delegate void DelegateOnAction(PopupFriendV2AddItem info, bool remove_data);
	/// <summary>
	/// Starts as an empty lambda so it can be invoked without a null check until the owner assigns
	/// its own handler; every call in this class passes false.
	/// </summary>
	public DelegateOnAction m_delOnButtonAction = new DelegateOnAction((a, b) => { });
	
	/// <summary>
	/// Set on the first tap in OnRequestFriend, after which further taps return at once.
	/// </summary>
	PopupCamera m_popupReqAdd = null;
	
	public delegate void DelegateOnAddFriend(PopupFriendV2AddItem info);
	
	[HideInInspector]
	public float	m_fOldY = -9999.0f;


	void Awake()
	{
		m_tm = transform;
		
		// The description and its divider line stay inactive until SetDesc is called.
		m_textDesc.gameObject.SetActive(false);
		m_imgCenterLine.gameObject.SetActive(false);
		
		m_textUpperRight.Text = string.Empty;
		m_textUpperRight.gameObject.SetActive(false);
		
		m_textBottomRight.Text = string.Empty;
		m_textBottomRight.gameObject.SetActive(false);
	}
	
	
	
	void Start()
	{
		UnityUtil.SetButtonScript(this);
		
		// The flag starts on the hidden layer; RequestImage moves it to a visible layer only once
		// a flag texture has arrived.
		UnityUtil.SetLayerRecursively(m_picCountry, LayerHidden);
		UIScrollList scrollList = PopupFriendV3InviteCamera.Instance.m_listAdd;
		// All three buttons get the invite popup's add list as their input area, so their hits are
		// handled together with that scroll list.
		m_btnAdd.SetInputArea(scrollList);
		m_btnCancel.SetInputArea(scrollList);
		m_btnDetail.SetInputArea(scrollList);
	}
	
	public void SetIndex(int iNewIdx)
	{
		m_iIdx = iNewIdx;
	}
	
	public int GetIndex()
	{
		return m_iIdx;
	}
	
	public FriendV4Info GetData()
	{
		return m_data;
	}
	
	public void SetDesc(string desc)
	{
		// 위치수정
		Vector3 vPos = m_picCountry.transform.localPosition;
		// Positions are set absolutely, not offset, so repeated calls give the same layout: flag
		// and name at y=5, description below them at y=-3.8.
		vPos.y = 5.0f;
		m_picCountry.transform.localPosition = vPos;
		vPos = m_textName.transform.localPosition;
		vPos.y = 5.0f;
		m_textName.transform.localPosition = vPos;
		
		vPos = m_textDesc.transform.localPosition;
		vPos.y = -3.8f;
		m_textDesc.transform.localPosition = vPos;
		
		Localization.ResizeToSinglelineLocalizeText(m_textDesc, desc);
		
		// sprite 표시
		m_textDesc.gameObject.SetActive(true);
		m_imgCenterLine.gameObject.SetActive(true);
	}
		
	public void Set(int iIdx, FriendV4Info data, bool bMoreFriendsType)
	{
		// Routes the Add and Cancel button events to this component.
		m_btnAdd.scriptWithMethodToInvoke = this;
		m_btnCancel.scriptWithMethodToInvoke = this;
		
		m_iIdx = iIdx;
		m_bMoreFriendsType = bMoreFriendsType;
		
	    // The whole row goes to the visible layer before either branch, so both buttons are
	    // visible until ChangeUIState runs; the "more friends" row only gets its label and keeps
	    // m_data as it was.
	    UnityUtil.SetLayerRecursively(this, LayerUIOtherCamera);
		
		if (m_bMoreFriendsType)
		{
			m_textName.LocalizedText = "#OtherFriends";
		  	return;
		}
		
		// friend 정보 추가
		m_data = data;

		Localization.ResizeToSinglelineLocalizeText(m_textName, m_data.display_name);
		
		m_btnAdd.LocalizedText = "#Add";
		Localization.ResizeToSinglelineLocalizeText(m_btnAdd.spriteText, "#Add");
		m_btnCancel.LocalizedText = "#Cancel";
		Localization.ResizeToSinglelineLocalizeText(m_btnCancel.spriteText, "#Cancel");
		
		// 사용자 정보 업데이트
		SetTier(data.tier);
		
		if (!m_bMoreFriendsType)
		{
			m_textUpperRight.gameObject.SetActive(true);
			
			// A level of 0 or below leaves the text empty; a level of 12 shows "Lv12".
			if (data.level > 0)
			{
				m_textUpperRight.TextSP = "Lv" + data.level;
			}
			else
			{
				m_textUpperRight.TextSP = string.Empty;
			}
			
			m_textBottomRight.gameObject.SetActive(true);

			// The last-login date becomes relative text and is filled into the
			// #BattleInfoLastLogin template.
			string strLogintime = UnityUtil.DeltaDateAgoToText(data.date_login, false);
			m_textBottomRight.LocalizedText = Localization.Get("#BattleInfoLastLogin", strLogintime);
		}
	}

	/// <summary>
	/// Add shows the add button and hides cancel, Cancel does the reverse; any other state is
	/// stored but leaves both buttons on their current layers.
	/// </summary>
	public void ChangeUIState(FriendUIState eState)
	{
		m_eUIState = eState;
		
		if (m_eUIState == FriendUIState.Add)
		{
			if (null != m_btnAdd)
			{
		        UnityUtil.SetLayerRecursively(m_btnAdd, LayerUIOtherCamera);
			}
			
			if (null != m_btnCancel.gameObject)
			{
		        UnityUtil.SetLayerRecursively(m_btnCancel, LayerHidden);
			}
		}
		else if (m_eUIState == FriendUIState.Cancel)
		{
			if (null != m_btnCancel)
			{
		        UnityUtil.SetLayerRecursively(m_btnCancel, LayerUIOtherCamera);
			}
			
			if (null != m_btnAdd)
			{
		        UnityUtil.SetLayerRecursively(m_btnAdd, LayerHidden);
			}
		}
	}

	/// <summary>
	/// Reapplies the stored state, e.g. after Set has moved the whole row, both buttons included,
	/// back to LayerUIOtherCamera.
	/// </summary>
	public void UpdateUI()
	{
		ChangeUIState(m_eUIState);
	}

	public void RequestImage()
	{
		if (m_bMoreFriendsType)
		  	return;
		
		if (m_data == null)
			return;
		
		// 프로필 사진 얻어오기
		if (m_data.hub_uid <= 0)
		{
			UnityUtil.SetLayerRecursively(m_picCountry, LayerHidden);
			return;
		}
		
		// Both replies arrive asynchronously and may come after the row is destroyed, hence the
		// this == null checks, which rely on Unity's equality for destroyed objects.
		PictureManager.Instance.RequestProfile(
			m_data.hub_uid,
			(tex) => 
			{
				if (tex == null)
					  return;
				
				if (this == null)
					return;
				
				if (m_picProfile == null)
					return;
				
				m_picProfile.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
				m_texProfile = tex;
			});

		PictureManager.Instance.RequestCountryFlag(
			m_data.hub_uid,
			(tex) =>
			{
				if (tex == null)
					  return;
				
				if (this == null)
					return;
				
				if (m_picCountry == null)
					  return;
				
				// The flag becomes visible only when a texture actually arrives.
				UnityUtil.SetLayerRecursively(m_picCountry, LayerUIOtherCameraUI);
				m_picCountry.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
				m_texCountry = tex;
			});
	}
	
	public void DestroyImage()
	{
		// Only the objects' own layer changes here, not their children's, and the textures already
		// set are kept.
		if (m_picProfile != null)
		  	m_picProfile.gameObject.layer = LayerHidden;
		
	    if (m_picCountry != null)
		  	m_picCountry.gameObject.layer = LayerHidden;
	}
	
	void OnDetailInfo()
	{
		if(D.L) Debug.Log("OnDetailInfo id : " + m_data.hub_id + ", state=" + m_eUIState);

		// The popup type follows the row state: Add offers sending a request, Cancel offers
		// withdrawing it; in both cases the popup closes through the completion callback.
		if (m_eUIState == FriendUIState.Add)
		{
			PopupUserInfoCamera popup = PopupUserInfoCamera.Instantiate();
			popup.Init(PopupUserInfoCamera.UIType.AddFriendFromInviteUI, null);
			// #10112
			string strLogintime = UnityUtil.DeltaDateAgoToText(m_data.date_login, false);
			popup.SetLastLoginText(strLogintime);
			
			// Goes straight to TryRequestFriend; the popup is hidden only when the request
			// succeeds or comes back as already sent.
			popup.m_delAddFriendFromInviteUI = () =>
			{
				if(D.L) Debug.LogError("m_delDeleteFriend: " + m_data.hub_id);
				TryRequestFriend(() =>
								{
					popup.Hide();
				});
			};
			
			popup.m_delClose = () =>
			{
				if(D.L) Debug.LogError("m_delClose: " + m_data.hub_id);
				popup.Hide();
			};
			
			popup.Show(m_data.hub_id, m_data.hub_uid);
		}
		else if (m_eUIState == FriendUIState.Cancel)
		{
			PopupUserInfoCamera popup = PopupUserInfoCamera.Instantiate();
			popup.Init(PopupUserInfoCamera.UIType.AddFriendCancelFromInviteUI, null);
			// #10112
			string strLogintime = UnityUtil.DeltaDateAgoToText(m_data.date_login, false);
			popup.SetLastLoginText(strLogintime);

			popup.m_delAddFriendCancelFromInviteUI = () =>
			{
				if(D.L) Debug.Log("m_delDeleteFriend: " + m_data.hub_id);
				
				// DoRequestCancel asks for confirmation first; the detail popup closes only after
				// the server accepts the cancel.
				DoRequestCancel(() =>
								{
					popup.Hide();
					});
			};
			
			popup.m_delClose = () =>
			{
				if(D.L) Debug.LogError("m_delClose: " + m_data.hub_id);
				popup.Hide();
			};
			
			popup.Show(m_data.hub_id, m_data.hub_uid);
		}
		else
		{
			if(D.L) Debug.LogError("unknown state=" + m_eUIState);
		}
	}

	void OnRequestFriend()
	{
		if (null != m_popupReqAdd)
			return;
		
		m_popupReqAdd = PopupCamera.Instantiate();
		m_popupReqAdd.m_textTitle.LocalizedText = "#RequestAddFriendTitle";
		m_popupReqAdd.m_textContents.LocalizedText = Localization.Get("#RequestAddFriend_150129", m_data.hub_id);
		m_popupReqAdd.Show();
		
		// The count adds friends, sent and received requests; e.g. 48 + 1 + 1 = 50 against a
		// MaxFriendV4 of 50 shows #FriendListLimit and sends nothing.
		m_popupReqAdd.m_delegateCommand = (popup2, yes) =>
		{
			popup2.Hide();
			
			if(!yes)
				  return;
			
			long nFriendHubUID = m_data.hub_uid;
			
			int iCurFriendCnt = UserInfo.MapFriendV4.Count + UserInfo.MapFriendV4Req.Count + UserInfo.MapFriendV4Res.Count;
			if (iCurFriendCnt >= UserInfo.MaxFriendV4)
			{
				if(D.L) Debug.LogError("OnAddFriend fial, uid=" + m_data.hub_uid + ", count=" + iCurFriendCnt);
				PopupCamera.InstantiateSimple("#FriendListLimit");
				return;
			}
			
			if(D.L) Debug.Log("OnAddFriend: uid=" + m_data.hub_uid);
			TryRequestFriend(() => {});
		};		
	}
	
	private void TryRequestFriend(PopupDelegateAction funcComplete)
	{
		FishingReqFriendV4Req req = new FishingReqFriendV4Req();
		req.m_nFriendHubUID	= m_data.hub_uid;

		PhpManager.Instance.SendRequest( req, (FishingResFriendV4Req res) =>
		{
			if (res.IsReturnFail)
			{
				// The completion callback and the owner run only for this code; any other failure
				// just shows the error.
				if (res.m_iReturnCode == ReturnCodeAlreadySentRequest)
				{
					funcComplete();
					m_delOnButtonAction(this, false);
				}
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			
			// 친구 신청
			m_data.date_send = DateTime.Now;
			UserInfo.MapFriendV4Req[m_data.hub_uid] = m_data;
			
			PopupCamera popup = PopupCamera.Instantiate();
			popup.m_textTitle.LocalizedText = "#RequestAddFriendDoneTitle";
			popup.m_textContents.LocalizedText = "#RequestInviteFriend";
			popup.m_delegateCommand = DelegateCommand;
			popup.Show();
			
			// The hub service is told about the request as well; its result is ignored.
			Hub2Manager.Instance.Request_FriendRequest(m_data.hub_uid, false, (_success, _add_friend) => { });
			
			funcComplete();
			m_delOnButtonAction(this, false);
		});
	}
	
	
	void OnRequestCancel()
	{
		DoRequestCancel(() => {});
	}
	
	private void DoRequestCancel(PopupDelegateAction funcCancelSuccess)
	{
		// Input is locked for 0.3 seconds while the confirmation popup opens.
		PluginManager.LockInputTimer(0.3f);

		PopupCamera popup = PopupCamera.Instantiate();
		popup.m_textTitle.LocalizedText = "#FriendRequestCancelTitle";
		popup.m_textContents.LocalizedText = Localization.Get("#FriendRequestCancel", this.m_data.hub_id);		
		popup.Show();

		popup.m_delegateCommand = (popup2, yes) =>
		{
			popup.Hide();
			
			if(!yes)
				  return;
			
			TryCancelRequestFriend(funcCancelSuccess);
		};
	}
	
	private void TryCancelRequestFriend(PopupDelegateAction funcComplete)
	{	
		// Input lock and loading indicator stay on until the response; the callback releases both
		// before any early return.
		UIManager.instance.LockInput();
		PluginManager.Instance.ShowLoading();
		
		long nFriendHubUID = m_data.hub_uid;

		FishingReqFriendV4Del req = new FishingReqFriendV4Del();
		req.m_nFriendHubUID = nFriendHubUID;
		req.m_bCancelRequest = true;

		PhpManager.Instance.SendRequest( req, (FishingResFriendV4Del res) =>
		{
			UIManager.instance.UnlockInput();
			PluginManager.Instance.HideLoading();
			
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			
			// The server reports the two are already friends, so a failure message replaces the
			// done message; the row is removed from the add list in both cases.
			if (res.m_bAlreadyFriend)
			{
				// #8765 : 새친구 요청 확인 > 요청취소
				PopupCamera popup = PopupCamera.Instantiate();
				popup.m_textTitle.LocalizedText = "#FriendRequestCancelTitle";
				popup.m_textContents.LocalizedText = "#FriendRequestCancel_Fail";
				popup.m_delegateCommand = DelegateCommand;
				popup.Show();
			}
			else
			{
			    // 신청취소
				PopupCamera popup = PopupCamera.Instantiate();
				popup.m_textTitle.LocalizedText = "#FriendRequestCancelDoneTitle";
				popup.m_textContents.LocalizedText = "#FriendRequestCancelDone";
				popup.m_delegateCommand = DelegateCommand;
				popup.Show();
			}
			
			PopupFriendV3InviteCamera.Instance.RemoveFriendInAddList(m_data.hub_uid);
			
			funcComplete();
		});
	}
	
	/// <summary>
	/// Shared handler for information popups: closes them whatever the answer.
	/// </summary>
	private void DelegateCommand(PopupCamera popup, bool yes)
	{
		popup.Hide();
	}	

	/// <summary>
	/// The icon is loaded once per row; later calls only change its tier. The children are
	/// rescanned after the first load, once the icon's objects exist.
	/// </summary>
	private void SetTier(int tier)
	{
	  	if (m_divisionIcon == null)
		{
			m_divisionIcon = m_divisionIconManager.LoadDivisionIcon(tier);
			UnityUtil.ScanChildrenOfUIListItem(this.gameObject);
		}
		else
		{
			m_divisionIcon.Tier = tier;
		}
	}
}
