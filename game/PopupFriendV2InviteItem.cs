/*
 * A row in the invite list that shows one invitation candidate, marks it as a Facebook or hub user
 * and sends an invitation, alone or as part of an invite-all pass. Set binds
 * FishingInvitationData, and UpdateInviteState follows its send flag to swap the Invite button for
 * the remaining-time object and to lock the checkbox. An invitation goes to the hub service first,
 * then SendInvitationCompletePacket reports it to the server, may advance the invite quest,
 * redraws the row and calls m_delInviteAfter. Checkbox state lives in m_bSelect, and SetCheckUI
 * reports changes through m_delSelectItem.
 */
using UnityEngine;
using System;

public class PopupFriendV2InviteItem : MonoBehaviour 
{
	/// <summary>
	/// Same layer scheme as the add row: parts are shown or hidden by moving them between these
	/// layers.
	/// </summary>
	private const int LayerUIOtherCamera = 8;
	private const int LayerUIOtherCameraUI = 13;
	private const int LayerHidden = 14;

	public delegate void DelegateRequestImage(Texture tex);
	public delegate void DelegateOnMoreFriends();
	public delegate void DelegateOnAddFriend(PopupFriendV2InviteItem info);
	public delegate void DelegateSelectItem(PopupFriendV2InviteItem info, bool bSelect);
	public delegate void DelegateInviteAfter(PopupFriendV2InviteItem info);
	
	[HideInInspector]
	public Transform m_tm;

	public TextMesh m_textNameTTF;
	public SpriteText m_textNameBM;		
	public SpriteText m_textRemainTime;
	
	public SpriteRoot m_imgProfileOutline;
	public GameObject m_picProfile;
	public GameObject m_objBtnInvite;
	public GameObject m_objBtnRemainTime;
	public GameObject m_objCheck;
	public GameObject m_objFBIcon;
	public GameObject m_objHubIcon;
	public UIButton m_btnCheck;
	public UIButton m_btnInvite;
	
	private FishingInvitationData m_data;
	
	private int m_iIdx;
	private bool m_bMoreFriendsType;
	/// <summary>
	/// Set by the picture callback on its first reply, even one with no texture, so later
	/// RequestImage calls skip the fetch.
	/// </summary>
	private	bool m_bRequestPic;
	private bool m_bSelect;
	/// <summary>
	/// Copied from m_data.send by UpdateInviteState; while true, selection is forced off and
	/// SendInvitePacket does nothing.
	/// </summary>
	private bool m_isAlreadyInvitation;
	private bool m_bInviteQuestMark;
	private FriendUIState m_eUIState;
	
	private Texture	m_texEmpty;
	private GameObject m_objQuestMark;
	
	public PopupFriendV2InviteItem.DelegateOnMoreFriends m_delOnMoreFriends;
	public PopupFriendV2InviteItem.DelegateInviteAfter m_delInviteAfter;
	public PopupFriendV2InviteItem.DelegateOnAddFriend m_delOnAcceptFriend;
	public PopupFriendV2InviteItem.DelegateSelectItem m_delSelectItem;
	
	private DateTime m_nextInvitationTime;
	
	[HideInInspector]
	public float	m_fOldY = -9999.0f;
	
	
	void Awake()
	{
		m_tm = transform;
		
		m_textNameBM.Text = string.Empty;
		m_textNameTTF.text = string.Empty;
	}
	
	
	void Start()
	{
		UnityEngine.Object prefab = Resources.Load("Texture/EmptyFace");
		m_texEmpty = Instantiate(prefab) as Texture;
		
		if (null == m_texEmpty)
		if(D.L) Debug.LogError("m_texEmpty == null");
		UnityUtil.SetButtonScript(this);
	}
	
	public void SetIndex(int iNewIdx)
	{
		m_iIdx = iNewIdx;
	}
	
	public int GetIndex()
	{
		return m_iIdx;
	}	

	public FishingInvitationData GetData()
	{
		return m_data;
	}
	
	/// <summary>
	/// Returns false when no data is bound.
	/// </summary>
	public bool IsFacebookUser()
	{
		if(m_data == null )
			return false;
		
		return m_data.platform == FishingInvitationData.ServiceType.FACEBOOK;
	}

	/// <summary>
	/// Returns null before any data is bound.
	/// </summary>
	public string GetInvitationID()
	{
	  	if (m_data == null)
			  return null;
		
		return m_data.social_id;
	}
	
	void SetFriendName(string strName)
	{
		m_textNameBM.LocalizedText = strName;
	}
	
	/// <summary>
	/// Only stores the flag; it takes effect at the next UpdateQuestMark, which Set also calls.
	/// </summary>
	public void SetInviteQuest(bool bInviteQuestMark)
	{
		m_bInviteQuestMark = bInviteQuestMark;
	}
	
	private void InitCheckUI()
	{
		if (null == m_objCheck)
		  	return;
		
		m_bSelect = false;
		m_objCheck.SetActive(m_bSelect);
	}
	
	// 슬롯 초기화
	public void Set(int iIdx, FishingInvitationData data, bool bMoreFriendsType)
	{
		m_iIdx = iIdx;
		m_bMoreFriendsType = bMoreFriendsType;
		
		UnityUtil.SetLayerRecursively(this, LayerUIOtherCamera);
		
		if (m_bMoreFriendsType)
		{
			SetFriendName(Localization.Get("#OtherFriends"));
		  	return;
		}
		
		// friend 정보 추가
		m_data = data;
		
		// Exactly one of the two platform icons is moved to a visible layer.
		if (IsFacebookUser())
		{
			UnityUtil.SetLayerRecursively(m_objFBIcon, LayerUIOtherCameraUI);
			UnityUtil.SetLayerRecursively(m_objHubIcon, LayerHidden);
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_objFBIcon, LayerHidden);
			UnityUtil.SetLayerRecursively(m_objHubIcon, LayerUIOtherCameraUI);
		}
		
		SetFriendName(m_data.display_name);
		
		InitCheckUI();
		
		SetDefaultText();
		
		UpdateQuestMark();
	}
	
	// friend 슬롯에서 invitation 정보만 바뀌었을때 호출
	public void UpdateData(FishingInvitationData data)
	{
		m_data = data;
	}
	
	public void UpdateQuestMark()
	{
		// Destroying any earlier mark first keeps at most one mark per row; with the flag off this
		// just removes it.
		if (m_objQuestMark != null)
		{
			Destroy(m_objQuestMark);
		}
		
		if (m_bInviteQuestMark && m_objBtnInvite != null)
		{
			m_objQuestMark = UnityUtil.LoadQuestMarkClone(m_objBtnInvite.transform, new Vector3(0.0f, 8.5f, -1.0f));
		}
	}	
	
	void Update()
	{
	}
	
	private void SetDefaultText()
	{
		m_btnInvite.LocalizedText = "#Invite";
		m_textRemainTime.LocalizedText = "#Invite";
		
		Localization.ResizeToCustomLineLocalizedText(m_btnInvite.spriteText,"#Invite",4);
		Localization.ResizeToCustomLineLocalizedText(m_textRemainTime,"#Invite",4);
	}
	
	public void ChangeUIState(FriendUIState eState)
	{
		m_eUIState = eState;
		
		if (null == m_objBtnInvite)
			return;
		
		// The button is hidden first; UpdateInviteState shows it again unless the invitation was
		// already sent or no data is bound.
		UnityUtil.SetLayerRecursively(m_objBtnInvite, LayerHidden);

		UpdateInviteState();
	}
	
	public void UpdateInviteState()
	{
		if (null == m_data)
			return;
		
		m_isAlreadyInvitation = m_data.send;
		
		// Already sent: the remaining-time object replaces the button, and the checkbox is hidden
		// and disabled.
		if (m_isAlreadyInvitation)
		{
			UnityUtil.SetLayerRecursively(m_objBtnInvite, LayerHidden);
			UnityUtil.SetLayerRecursively(m_objBtnRemainTime, LayerUIOtherCamera);
			
			m_objCheck.SetActive(false);
			m_btnCheck.controlIsEnabled = false;
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_objBtnInvite, LayerUIOtherCamera);
			UnityUtil.SetLayerRecursively(m_objBtnRemainTime, LayerHidden);

			// Re-enables the checkbox but leaves its checked state as it is.
			m_btnCheck.controlIsEnabled = true;
		}

		// 초대하기
		m_btnInvite.scriptWithMethodToInvoke = this;
	}
	
	public void UpdateUI()
	{
		ChangeUIState(m_eUIState);
	}
	
	public void RequestImage()
	{
		if (m_bMoreFriendsType)
			return;
		
		if (m_bRequestPic)
			return;
		
		if (m_data == null)
			return;
		
		// Facebook users' pictures are fetched by their picture reference, hub users' by hub_uid.
		if (IsFacebookUser())
		{
			PictureManager.Instance.RequestProfile(m_data.pic, 
				(tex) => 
				{
					m_bRequestPic = true;
					if (tex == null)
						return;
					
					if (this == null)
						return;
					
					m_picProfile.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
				});
		}
		else
		{
			PictureManager.Instance.RequestProfile(m_data.hub_uid, 
				(tex) => 
				{
					m_bRequestPic = true;
					if (tex == null)
						return;
					
					if (this == null)
						return;
					
					m_picProfile.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
				});
		}
	}
	
	public void DestroyImage()
	{
		if (m_objQuestMark != null)
		{
			Destroy(m_objQuestMark);
		}
		
		if (m_picProfile != null)
		  	m_picProfile.gameObject.layer = LayerHidden;
	}

	public bool GetCheckState()
	{
		return m_bSelect;
	}
	
	/// <summary>
	/// An already invited row can't be checked, so any request becomes false; the delegate gets
	/// that adjusted value. Returns the resulting state, or false when there is no check object.
	/// </summary>
	public bool SetCheckUI(bool bSelect)
	{
		if (null == m_objCheck)
		  	return false;
		
		if (m_isAlreadyInvitation)
			bSelect = false;
		
		m_bSelect = bSelect;
		m_objCheck.SetActive(m_bSelect);
		
		if (null != m_delSelectItem)
			m_delSelectItem(this, bSelect);
		
		return m_bSelect;
	}
	
	/// <summary>
	/// Same rules as SetCheckUI, but m_delSelectItem is not called.
	/// </summary>
	public bool SetCheckUINoDelegate(bool bSelect)
	{
		if (null == m_objCheck)
		  	return false;
		
		if (m_isAlreadyInvitation)
			bSelect = false;
		
		m_bSelect = bSelect;
		m_objCheck.SetActive(m_bSelect);
		
		return m_bSelect;
	}
	
	public bool IsChecked()
	{
		return m_bSelect;
	}
	
	void OnDetailInfo()
	{
	}
	
	void OnMoreFriends()
	{
		if(null != m_delOnMoreFriends)
			m_delOnMoreFriends();
	}
	
	/// <summary>
	/// Single invite from the row's button: input is locked for 0.5 seconds and result popups are
	/// shown.
	/// </summary>
	public void OnInviteFriend()
	{
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		SendInvitePacket(true);
	}
	
	/// <summary>
	/// Invite-all path: no popups, and only checked rows send.
	/// </summary>
	public void InvitationAll()
	{
		if(D.L) Debug.LogWarning("InviteAll");
		
		SendInvitePacket(false);
	}
	
	void OnSelect()
	{
		SetCheckUI(!m_bSelect);
	}
	
	private void DelegateCommand(PopupCamera popup, bool yes)
	{
		popup.Hide();
	}
	
	private void SendInvitePacket(bool bShowPopup)
	{
		if (m_isAlreadyInvitation)
		{
			if(D.L) Debug.LogWarning("Already invitation user. fb_id : " + m_data.fb_id + ", display_name : " + m_data.display_name);
			return;
		}
		
		// With bShowPopup false an unchecked row is skipped, so InvitationAll on an unchecked row
		// sends nothing, while OnInviteFriend sends whether or not the row is checked.
		if (!bShowPopup && !m_bSelect)
			return;
		
		SendInvitePacketForHub(bShowPopup);
	}
	
	private void SendInvitePacketForHub(bool bShowPopup)
	{	
		string strMessage = Localization.Get("#InvitationMsg");
		// hub_uid is passed as text; the server is told through SendInvitationCompletePacket only
		// after the hub reports success.
		Hub2Manager.Instance.Request_invitation_hub(m_data.hub_uid.ToString(), strMessage,
			(isSuccess) => 
			{
				if (isSuccess)
				{
					if (bShowPopup)
						PopupCamera.InstantiateSimple("#InviteFriendWaitSuccess");
					
					SendInvitationCompletePacket();
				}
				else
				{
					if (D.L) Debug.LogWarning("Request_invitation_hub fail.");
					if (bShowPopup)
						PopupCamera.InstantiateSimple("#HubInvitation_Fail");
				}
			});
	}
	
	public void SendInvitationCompletePacket()
	{
		if (null == m_data)
		{
			if (D.L) Debug.LogError("SendInvitationCompletePacket: data is null");
			return;
		}
		
		if (D.L) Debug.Log("SendInvitationCompletePacket: " + m_data.hub_uid + ", " + m_data.display_name);
		
		FishingReqInvitation3Send req = new FishingReqInvitation3Send();
		req.m_nFriendHubUID = m_data.hub_uid;

		PhpManager.Instance.SendRequest( req, (FishingResInvitation3Send res) =>
		{
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			
			// Quest progress counts only once the in-game tutorial has ended; the completion check
			// is given 0.4.
			if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd)
			{
				QuestInfo.UpdateQuestFriendInvite();
				QuestInfo.CheckQuestCompleteAndShow(0.4f);
			}
			
			// The buttons are redrawn from m_data.send before the owner is notified through
			// m_delInviteAfter.
			UpdateInviteState();
			
			m_delInviteAfter(this);
		});
	}
}
