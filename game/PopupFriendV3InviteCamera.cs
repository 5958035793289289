/*
 * Runs a three-tab friend popup (invite, add, received requests) on its own camera. `Instantiate`
 * clones the prefab. `Show` starts `ShowAfter`, which fetches friend, recommendation and
 * invitation data in sequence, aborting through `ShowCancel` when certain requests fail, then
 * registers with `PopupCameraManager` and opens the invite tab. `ChangeUIState` highlights a tab
 * and calls `ChangeScrollUI`, which rebuilds that tab's scroll list from the `UserInfo`
 * collections and the recommendation map. Each list's move delegate deactivates rows that leave
 * the viewport and queues visible rows. `Update` requests images for the queued rows once
 * scrolling stops. `Hide` fades out, then destroys the object and pops it from the manager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupFriendV3InviteCamera : MonoBehaviour, IPopupCamera
{

	#region PUBLIC MEMBER

	/// <summary>
	/// Assigned in `Awake` and set back to null in `OnDestroy`, so it refers to the most recently
	/// awakened popup while that object lives.
	/// </summary>
	public static PopupFriendV3InviteCamera Instance = null;
	public static bool IsExists { get { return Instance != null; } }

	public Camera m_cam;
	public SpriteRoot m_imgBlack;
	public UIPanel m_panel;

	/// <summary>
	/// Written only by `ChangeScrollUI`; `Update` reads it to decide which tab's queued rows get
	/// their images requested.
	/// </summary>
	private FriendUIState m_eUIState;

	/// <summary>
	/// Row templates cloned by `CreateItem`; `SetInvitationListUI` hides the invite and more
	/// templates so only their clones appear in the list.
	/// </summary>
	public PopupFriendV2InviteItem m_itemMore;
	public PopupFriendV2InviteItem m_itemInvite;
	public PopupFriendV2AddItem m_itemAdd;
	public PopupFriendV2ReceivedItem m_itemReceived;

	/// <summary>
	/// One scroll list per tab plus one for search results; `Start` gives each a resized slider and
	/// a culling move delegate.
	/// </summary>
	public UIScrollList m_listReceived;
	public UIScrollList m_listAdd;
	public UIScrollList m_listInvite;
	public UIScrollList m_listResSearch;

	public GameObject m_objInviteUIParent;
	public UIScrollList m_sclInviteUIDesc;
	public SpriteText m_textInviteUIDesc;

	#region TEXT_INPUT
	public UITextField m_textFieldForInvite;
	public UITextField m_textFieldForAdd;
	#endregion

	public GameObject m_objBtnInvitationAll;
	/// <summary>
	/// Fetched in `Init` from `m_objBtnInvitationAll`; `ShowBtnInvitationAll` dereferences it, so
	/// nothing that shows or hides that button may run before `Init` reaches that assignment.
	/// </summary>
	private UIButton m_btnInvitationAll;

	public UIButton m_btnSelectAll;
	public UIButton m_btnRequestAdd;
	public UIButton m_btnBack;

	public GameObject m_objBtnInvite;
	public GameObject m_objBtnAdd;
	public GameObject m_objBtnReceive;

	public GameObject m_objInviteOn;
	public GameObject m_objAddOn;
	public GameObject m_objReceiveOn;

	public GameObject m_objSearchBar;
	public GameObject m_objCheck;

	public GameObject m_objInviteUI;
	public GameObject m_objAddUI;
	public GameObject m_objReceivedUI;

	public GameObject m_objTailForInvite;
	public GameObject m_objTailForOther;

	public UIButton	m_btnSMS;
	public UIButton m_btnEMail;
	public UIButton m_btnClose1;
	public UIButton m_btnClose2;

	public UIButton m_btnFacebook;

	public Transform m_tmRewardPos1;
	public Transform m_tmRewardPos2;
	public Transform m_tmRewardPos3;

	public SpriteText m_textInvite;
	public SpriteText m_textAdd;
	public SpriteText m_textReceive;
	public SpriteText m_textReceiveEmpty;
	public SpriteText m_textSelectAll;
	public SpriteText m_textBtnInvite;
	public SpriteText m_textProgressTitle;
	public SpriteText m_textProgressCount;
	public SpriteText m_textCondition1;
	public SpriteText m_textCondition2;
	public SpriteText m_textCondition3;
	public SpriteText m_textRewardCnt1;
	public SpriteText m_textRewardCnt2;
	public SpriteText m_textRewardCnt3;
	public SpriteText m_textMaxRewardName;
	public SpriteText m_textInviteDesc;
	public SpriteText m_textRemainResetTime;
	public SpriteText m_textTextFieldBtnAdd;
	public SpriteText m_textSMS;
	public SpriteText m_textEmail;

	private GameObject[] m_arrBtnOff;
	private GameObject[] m_arrBtnOn;
	private SpriteText[] m_arrBtnName;

	public Transform m_tmBlueBar;
	public Transform m_tmItemGlow;

	public SpriteRoot m_imgInviteProgressBar;

	public UIPanel m_stampPanel1;
	public UIPanel m_stampPanel2;
	public UIPanel m_stampPanel3;

	public FindFriendResult m_scriptFindResult;

	/// <summary>
	/// Defaults to an empty action so `HideAfter` can call it without a listener; `ReOpen` replaces
	/// it with the caller's hide callback.
	/// </summary>
	public PopupDelegateAction m_delegateHide = () => { };
	#endregion

	#region PRIVATE MEMBER

	/// <summary>
	/// Label colour for unselected tabs; the selected tab's label is set to white by the
	/// `Set*BtnState` methods.
	/// </summary>
	private Color COLOR_TEXT_ON = new Color(0.15f, 0.37f, 0.58f);
	/// <summary>
	/// Local position given to the slider of each of the four scroll lists in `Start`.
	/// </summary>
	private Vector3 m_vShowSliderPos = new Vector3(53.05627f, 0.0f, -0.1f);

	/// <summary>
	/// Read once when the component is created; `OnSendSMS` and `OnSendEMail` insert it twice into
	/// the invitation message.
	/// </summary>
	private string m_strHubId = UserInfo.HubID;

	/// <summary>
	/// Select-all toggle flipped by `OnSelectAll` on each press that finds rows; `ResetItemUI` may
	/// leave it true even when the 50 limit unchecks the remaining rows.
	/// </summary>
	private bool m_bSelect = false;
	/// <summary>
	/// Invitation targets built from `UserInfo.ListFriendNoGameHub`; `ChangeScrollUI` rebuilds the
	/// invite list only while this is empty, and `OnMoreFriends` pages through it.
	/// </summary>
	private List<FishingInvitationData> m_listInvitationData = new List<FishingInvitationData>();
	/// <summary>
	/// Each "real" list holds every row component created for a scroll list; the matching "show"
	/// list holds rows the move delegate found inside the viewport, and `Update` drains the show
	/// lists once scrolling stops.
	/// </summary>
	private List<PopupFriendV2InviteItem> m_resSearchInviteItems = new List<PopupFriendV2InviteItem>();
	private List<PopupFriendV2InviteItem> m_showSearchInviteItems = new List<PopupFriendV2InviteItem>();
	private List<PopupFriendV2InviteItem> m_realInviteItems = new List<PopupFriendV2InviteItem>();
	private List<PopupFriendV2InviteItem> m_showInviteItems = new List<PopupFriendV2InviteItem>();

	private List<PopupFriendV2AddItem> m_realAddItems = new List<PopupFriendV2AddItem>();
	private List<PopupFriendV2AddItem> m_showAddItems = new List<PopupFriendV2AddItem>();

	private List<PopupFriendV2ReceivedItem> m_realReceivedItems = new List<PopupFriendV2ReceivedItem>();
	private List<PopupFriendV2ReceivedItem> m_showReceivedItems = new List<PopupFriendV2ReceivedItem>();

	/// <summary>
	/// Number of checked invite rows, kept between 0 and 50 by `DelegateSelectInvitationItem` and
	/// recounted by `ResetItemUI`.
	/// </summary>
	private int m_iSelectItemCnt = 0;
	private int m_iInviteRewardCondition1 = 0;
	private int m_iInviteRewardCondition2 = 0;
	private int m_iInviteRewardCondition3 = 0;

	/// <summary>
	/// Set the first time each goal stamp is revealed, so `BringIn` plays at most once per stamp
	/// for this popup instance.
	/// </summary>
	private bool m_isInvitationReward1 = false;
	private bool m_isInvitationReward2 = false;
	private bool m_isInvitationReward3 = false;

	/// <summary>
	/// Last time `Update` refreshed the reset countdown; it limits `UpdateResetTime` to once per
	/// second.
	/// </summary>
	private DateTime m_dateLastUpdate = UnityUtil.DefaultDate;
	/// <summary>
	/// Set by `UpdateResetTime` while the invitation event end date is in the future; gates the
	/// countdown refresh in `Update`.
	/// </summary>
	private bool m_bShowResetTime = false;

	public delegate void DelegateBack();
	public DelegateBack m_delBack;

	public delegate void DelegateChangeState(FriendUIState eState);
	public delegate void DelegateAddFriendAfter();

	public DelegateAddFriendAfter m_delAcceptFriendAfter;

	/// <summary>
	/// Indexed by the integer value of `FriendUIState`, sized 4 in `Init` with the Invite, Add and
	/// Receive slots pointing at `ChangeScrollUI`.
	/// </summary>
	private DelegateChangeState[] m_delChangeState;

	/// <summary>
	/// Rebuilt on each invite-all press; `SendInvitePacketForHub` marks the rows in the hub list as
	/// sent and subtracts their count on success.
	/// </summary>
	List<PopupFriendV2InviteItem> m_listFBInvitation = null;
	List<PopupFriendV2InviteItem> m_listHubInvitation = null;

	/// <summary>
	/// Marker created on the received-requests tab button by `UpdateNewMark` while friend responses
	/// are pending.
	/// </summary>
	private GameObject m_objNewReqMark = null;

	/// <summary>
	/// First row of the invite list, created by `SetInvitationListUI`; `UpdateQuestMark`
	/// dereferences it, so the invite list must be built before a quest mark refresh.
	/// </summary>
	private PopupFriendV3FacebookInviteItem m_itemFacebookInvite = null;
	/// <summary>
	/// Fade animation for the dark backdrop, created in `Start` and advanced every frame at the end
	/// of `Update`.
	/// </summary>
	TimeAnimation m_aniBlack = null;
	/// <summary>
	/// Prefab for the Facebook invite row, loaded in `Awake` and cloned at the top of the invite
	/// list.
	/// </summary>
	GameObject m_prefabFacebooInvite;
	#endregion

	#region INTERFACE

	public Camera GetCamera() { return m_cam; }

	/// <summary>
	/// Back-key handling goes through the same path as the close button.
	/// </summary>
	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape");
		OnClose();
	}
	#endregion

	#region UI ICON IMAGE
	/// <summary>
	/// Clears the static `Instance` unconditionally and cancels icon loads that `LoadRewardItem`
	/// registered under this component.
	/// </summary>
	private void OnDestroy()
	{
		Instance = null;
		ItemLoader.CancelLoadIcon(this);
	}
	#endregion

	#region CLASS MEMBER 

	/// <summary>
	/// Registers the singleton, stores the SMS and e-mail labels' current text as their
	/// `LocalizedText`, and loads the Facebook invite row prefab used later by
	/// `SetInvitationListUI`.
	/// </summary>
	private void Awake()
	{
		Instance = this;
		m_textSMS.LocalizedText = m_textSMS.text;
		m_textEmail.LocalizedText = m_textEmail.text;
		m_prefabFacebooInvite = (GameObject)Resources.Load("UI/FriendPanel/FriendV3InviteFacebookItem");
	}

	/// <summary>
	/// Runs `Init`, creates the 0.2 second backdrop fade, makes the three tab buttons call into
	/// this component, then sizes each list's slider and attaches its culling delegate.
	/// </summary>
	private void Start()
	{
		// mouse enable
		UnityUtil.CheckRenderCamera(this, m_cam);

		Init();

		// `ShowAfter` yields a frame before using this animation, so `Start` has created it by the
		// time the popup is shown.
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);

		m_objBtnInvite.GetComponent<UIButton>().scriptWithMethodToInvoke = this;
		m_objBtnAdd.GetComponent<UIButton>().scriptWithMethodToInvoke = this;
		m_objBtnReceive.GetComponent<UIButton>().scriptWithMethodToInvoke = this;

		// Slider length is the list's viewable height minus 12; a viewable height of 200 gives a
		// slider of 188.
		m_listInvite.slider.SetSize(m_listInvite.viewableArea.y - 12.0f, m_listInvite.slider.height);
		m_listInvite.slider.transform.localPosition = m_vShowSliderPos;
		m_listInvite.m_delegateMove = DelegateInviteListMove;

		m_listResSearch.slider.SetSize(m_listResSearch.viewableArea.y - 12.0f, m_listResSearch.slider.height);
		m_listResSearch.slider.transform.localPosition = m_vShowSliderPos;
		m_listResSearch.m_delegateMove = DelegateSearchInviteListMove;

		m_listAdd.slider.SetSize(m_listAdd.viewableArea.y - 12.0f, m_listAdd.slider.height);
		m_listAdd.slider.transform.localPosition = m_vShowSliderPos;
		m_listAdd.m_delegateMove = DelegateAddListMove;

		m_listReceived.slider.SetSize(m_listReceived.viewableArea.y - 12.0f, m_listReceived.slider.height);
		m_listReceived.slider.transform.localPosition = m_vShowSliderPos;
		m_listReceived.m_delegateMove = DelegateReceivedListMove;
	}

	/// <summary>
	/// Animation callback: backdrop alpha is half the animation value, so a fully shown fade
	/// reaches 0.5. `BeginShow` resizes the image to 1.1 times the full screen and activates it;
	/// `EndHide` deactivates it.
	/// </summary>
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1, 1, 1, v * 0.5f);
		if (ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Culls invite rows against a window of the list's centre y plus or minus (half the viewable
	/// height + 10.5). With the list at y 0 and a viewable height of 100, the window is -60.5 to
	/// 60.5. A row changes active state only when it crosses that edge since the last call, judged
	/// by its stored `m_fOldY`. Rows inside the window are queued in `m_showInviteItems` for
	/// `Update` to request images.
	/// </summary>
	private void DelegateInviteListMove()
	{
		float fMargin = 10.5f;
		float halfSize = m_listInvite.viewableArea.y / 2.0f;
		float maxLimit = m_listInvite.transform.position.y + halfSize + fMargin;
		float minLimit = m_listInvite.transform.position.y - halfSize - fMargin;
		m_showInviteItems.Clear();
		foreach (PopupFriendV2InviteItem info in m_realInviteItems)
		{
			float yy = info.m_tm.position.y;
			float oldYY = info.m_fOldY;
			// The current y becomes next call's previous y, so each crossing is detected exactly
			// once.
			info.m_fOldY = yy;
			bool outside = yy > maxLimit || yy < minLimit;
			bool oldOutside = oldYY > maxLimit || oldYY < minLimit;
			// Rows that stay on the same side of the edge are not toggled, which keeps repeated
			// moves cheap.
			if (outside != oldOutside)
			{
				if (outside)
				{
					info.gameObject.SetActive(false);
					info.UpdateUI();
				}
				else
				{
					info.gameObject.SetActive(true);
					info.UpdateUI();
				}
			}

			// Unlike the other three culling delegates, this one also refreshes every visible
			// invite row's UI on each move.
			if (!outside)
			{
				m_showInviteItems.Add(info);
				info.UpdateUI();
			}
		}
	}

	/// <summary>
	/// Same window test as the invite list, applied to search results and queued into
	/// `m_showSearchInviteItems`, which is cleared at the start of every call.
	/// </summary>
	private void DelegateSearchInviteListMove()
	{
		float fMargin = 10.5f;
		float halfSize = m_listResSearch.viewableArea.y / 2.0f;
		float maxLimit = m_listResSearch.transform.position.y + halfSize + fMargin;
		float minLimit = m_listResSearch.transform.position.y - halfSize - fMargin;

		m_showSearchInviteItems.Clear();
		foreach (PopupFriendV2InviteItem info in m_resSearchInviteItems)
		{
			float yy = info.m_tm.position.y;
			float oldYY = info.m_fOldY;
			info.m_fOldY = yy;
			bool outside = yy > maxLimit || yy < minLimit;
			bool oldOutside = oldYY > maxLimit || oldYY < minLimit;
			if (outside != oldOutside)
			{
				if (outside)
				{
					info.gameObject.SetActive(false);
					info.UpdateUI();
				}
				else
				{
					info.gameObject.SetActive(true);
					info.UpdateUI();
				}
			}

			if (!outside)
			{
				m_showSearchInviteItems.Add(info);
			}
		}
	}

	/// <summary>
	/// Same window test for the add-friend list; visible rows are queued for `Update` to request
	/// their images.
	/// </summary>
	private void DelegateAddListMove()
	{
		float fMargin = 10.5f;
		float halfSize = m_listAdd.viewableArea.y / 2.0f;
		float maxLimit = m_listAdd.transform.position.y + halfSize + fMargin;
		float minLimit = m_listAdd.transform.position.y - halfSize - fMargin;
		m_showAddItems.Clear();
		foreach (PopupFriendV2AddItem info in m_realAddItems)
		{
			float yy = info.m_tm.position.y;
			float oldYY = info.m_fOldY;
			info.m_fOldY = yy;
			bool outside = yy > maxLimit || yy < minLimit;
			bool oldOutside = oldYY > maxLimit || oldYY < minLimit;
			if (outside != oldOutside)
			{
				if (outside)
				{
					info.gameObject.SetActive(false);
					info.UpdateUI();
				}
				else
				{
					info.gameObject.SetActive(true);
					info.UpdateUI();
				}
			}
			if (!outside)
			{
				m_showAddItems.Add(info);
			}
		}
	}

	/// <summary>
	/// Same window test for the received list; rows whose transform reference is null are skipped
	/// entirely and never queued.
	/// </summary>
	private void DelegateReceivedListMove()
	{
		float fMargin = 10.5f;
		float halfSize = m_listReceived.viewableArea.y / 2.0f;
		float maxLimit = m_listReceived.transform.position.y + halfSize + fMargin;
		float minLimit = m_listReceived.transform.position.y - halfSize - fMargin;
		m_showReceivedItems.Clear();
		foreach (PopupFriendV2ReceivedItem info in m_realReceivedItems)
		{
			if (info.m_tm == null)
				continue;

			float yy = info.m_tm.position.y;
			float oldYY = info.m_fOldY;
			info.m_fOldY = yy;
			bool outside = yy > maxLimit || yy < minLimit;
			bool oldOutside = oldYY > maxLimit || oldYY < minLimit;
			if (outside != oldOutside)
			{
				if (outside)
				{
					info.gameObject.SetActive(false);
					info.UpdateUI();
				}
				else
				{
					info.gameObject.SetActive(true);
					info.UpdateUI();
				}
			}
			if (!outside)
			{
				m_showReceivedItems.Add(info);
			}
		}
	}

	/// <summary>
	/// Localizes tab labels. When the multiline resize of the receive label reports true, the
	/// invite and add labels get its character size so the three tabs match. Then it wires
	/// delegates and text fields, caches the invite-all button, and fills stamps, texts, rewards
	/// and the new-request mark.
	/// </summary>
	public void Init()
	{
		m_listInvitationData.Clear();

		m_textInvite.LocalizedText = "#InviteFriendTitle";
		m_textAdd.LocalizedText = "#AddFriend";
		m_textReceive.LocalizedText = "#ReceivedListTitle";
		m_textReceiveEmpty.LocalizedText = "#FriendReceiveEmpty";
		m_textTextFieldBtnAdd.LocalizedText = "#Search";
		bool bIsJoined = false;
		bIsJoined = Localization.ResizeMultilineLocalizedText(m_textReceive, m_textReceive.Text);
		Localization.ResizeMultilineLocalizedText(m_textTextFieldBtnAdd, m_textTextFieldBtnAdd.Text);

		float f = m_textReceive.characterSize;
		if (bIsJoined)
		{
			m_textInvite.characterSize = f;
			m_textInvite.LocalizedText = m_textInvite.Text;

			m_textAdd.characterSize = f;
			m_textAdd.LocalizedText = m_textAdd.Text;
		}

		// Length 4 so that casting any of the used `FriendUIState` values to int stays in range.
		m_delChangeState = new PopupFriendV3InviteCamera.DelegateChangeState[4];
		m_delChangeState[(int)FriendUIState.Invite] = ChangeScrollUI;
		m_delChangeState[(int)FriendUIState.Add] = ChangeScrollUI;
		m_delChangeState[(int)FriendUIState.Receive] = ChangeScrollUI;

		m_textFieldForInvite.gameObject.SetActive(false);
		// Caps the add-friend search field at 12 characters on every edit.
		m_textFieldForAdd.AddValueChangedDelegate(DelegateAddFriendText);

		if (Localization.IsPR)
		{
			m_btnRequestAdd.spriteText.SetCharacterSize(4.8f);
		}

		// Must precede `SetCheckUI` below, which ends in `ShowBtnInvitationAll` and dereferences
		// this button.
		m_btnInvitationAll = m_objBtnInvitationAll.GetComponent<UIButton>();

		StartCoroutine(InitAfter());

		SetCheckUI(false);

		// Hides all three stamps and sets the bar to 0.5 before `SetDefaultText`, whose
		// `UpdateInvitationCount` overwrites the bar and re-shows stamps for goals already met.
		SetCompleteStamp();

		SetDefaultText();

		SetInvitationRewardUI();

		UpdateNewMark();
	}

	/// <summary>
	/// Hands the select-all and back buttons to this component only after a 0.5 second wait.
	/// </summary>
	private IEnumerator InitAfter()
	{
		yield return new WaitForSeconds(0.5f);

		m_btnSelectAll.scriptWithMethodToInvoke = this;

		m_btnBack.scriptWithMethodToInvoke = this;
	}

	/// <summary>
	/// Highlights the invite tab without rebuilding any list or playing a sound, unlike
	/// `OnChangeInviteList`.
	/// </summary>
	public void SetDefaultUI()
	{
		if (D.L) Debug.Log("OnChangeInviteList");

		SetInviteBtnState(true);
		SetAddBtnState(false);
		SetReceiveBtnState(false);
	}

	/// <summary>
	/// Empties the invitation data and the invite scroll list, so the next `SetInviteFriendsList`
	/// starts from nothing.
	/// </summary>
	private void ResetInvitationListData()
	{
		m_listInvitationData.Clear();
		m_listInvite.ClearList(true);
	}

	/// <summary>
	/// The invite description is shown only while the completed invitation count is below its
	/// maximum; otherwise it is blanked.
	/// </summary>
	private void SetDefaultText()
	{
		UpdateInvitationCount();

		m_textBtnInvite.LocalizedText = "#Invite";
		m_textProgressTitle.LocalizedText = "#FB2_FriendInviteNum";
		Localization.ResizeToCustomLineLocalizedText(m_textProgressTitle, m_textProgressTitle.Text, 2);

		m_textSelectAll.LocalizedText = "#SelectAll";
		if (Localization.IsES)
		{
			m_textSelectAll.SetCharacterSize(5.0f);
		}

		if (UserInfo.CurInvitation3CompleteCount < UserInfo.MaxInvitation3CompleteCount)
		{
			m_textInviteDesc.LocalizedText = "#FB2_FriendAccess1Per10";
		}
		else
		{
			m_textInviteDesc.LocalizedText = string.Empty;
		}

		m_btnClose1.LocalizedText = "#ButtonOK";
		m_btnClose2.LocalizedText = "#ButtonOK";
	}

	/// <summary>
	/// Fills the three reward rows from `FriendInvitationInfo`: the goal text, an "x N" count and
	/// an icon. The third item's ID doubles as the localization key of the top reward name. It ends
	/// with `UpdateResetTime`, which may turn on the per-second countdown in `Update`.
	/// </summary>
	private void SetInvitationRewardUI()
	{
		FriendInvitationInfo invitationInfo = FriendInvitationInfo.Instance;

		m_textCondition1.LocalizedText = Localization.Get("#FB2_FriendAccessX", invitationInfo.Item1_InvitationCount);
		m_textCondition2.LocalizedText = Localization.Get("#FB2_FriendAccessX", invitationInfo.Item2_InvitationCount);
		m_textCondition3.LocalizedText = Localization.Get("#FB2_FriendAccessX", invitationInfo.Item3_InvitationCount);

		m_textRewardCnt1.Text = "x " + invitationInfo.Item1_ItemCount;
		m_textRewardCnt2.Text = "x " + invitationInfo.Item2_ItemCount;
		m_textRewardCnt3.Text = "x " + invitationInfo.Item3_ItemCount;

		// Korean text gets 1.1 line spacing on the reward name; every other language gets 0.8.
		if (Localization.IsKO)
		{
			m_textMaxRewardName.lineSpacing = 1.1f;
		}
		else
		{
			m_textMaxRewardName.lineSpacing = 0.8f;
		}

		m_textMaxRewardName.LocalizedText = Localization.Get(invitationInfo.Item3_ItemID);

		string strItemId1 = invitationInfo.Item1_ItemID;
		string strItemId2 = invitationInfo.Item2_ItemID;
		string strItemId3 = invitationInfo.Item3_ItemID;

		LoadRewardItem(strItemId1, m_tmRewardPos1);
		LoadRewardItem(strItemId2, m_tmRewardPos2);
		LoadRewardItem(strItemId3, m_tmRewardPos3);

		UpdateResetTime();
	}

	/// <summary>
	/// Formats the time left until the invitation event end date. It returns without touching
	/// anything when the invitation reset date is less than one second away, so the flag and text
	/// keep their previous values. When the end date has passed it clears the text and stops the
	/// countdown.
	/// </summary>
	private void UpdateResetTime()
	{
		TimeSpan tsReset = UserInfo.DateInvitationReset - DateTime.Now;
		if (tsReset.TotalSeconds < 1.0f)
		{
			return;
		}

		int c = 0;
		string strRemainTime = string.Empty;
		TimeSpan tsRemain = FriendInvitationInfo.Instance.EndDate - DateTime.Now;
		if (FriendInvitationInfo.Instance.EndDate > System.DateTime.Now)
		{
			m_bShowResetTime = true;
		}
		else
		{
			m_bShowResetTime = false;
			m_textRemainResetTime.LocalizedText = string.Empty;
			return;
		}

		// 2 days, 3 hours, 0 minutes, 15 seconds yields "2d 03h 15s". 1 hour 5 minutes yields "
		// 01h 05m", with a leading space and no seconds because both hours and minutes counted.
		if (tsRemain.Days > 0)
		{
			strRemainTime += (tsRemain.Days + "d");
		}
		if (tsRemain.Hours > 0)
		{
			strRemainTime += string.Format(" {0:00}h", tsRemain.Hours);
			++c;
		}
		if (tsRemain.Minutes > 0)
		{
			strRemainTime += string.Format(" {0:00}m", tsRemain.Minutes);
			++c;
		}
		// `c` counts how many of hours and minutes are nonzero; seconds are shown only when fewer
		// than two of them were printed.
		if (c < 2)
		{
			strRemainTime += string.Format(" {0:00}s", tsRemain.Seconds);
		}

		string strCombined = Localization.Get("#InvitationRewardRemainTime") + ": " + strRemainTime;
		// The label is reassigned only when the text changes, although `Update` calls this every
		// second.
		if (strCombined == m_textRemainResetTime.Text)
		{
			return;
		}

		m_textRemainResetTime.LocalizedText = strCombined;
	}

	/// <summary>
	/// Loads an item icon asynchronously under this component and, once it arrives, parents it to
	/// the reward slot. Gold and cash icons scale to 0.4, keys to 0.7 and anything else to 0.6. The
	/// icon sits at z -0.3 in front of the slot. A result without a GameObject is ignored.
	/// </summary>
	private void LoadRewardItem(string strItemID, Transform tmParent)
	{
		ItemLoader.LoadIcon(this, strItemID, (IconLoadResult result) =>
		{
			if (result.go == null)
				return;

			Transform tmItem = result.go.transform;
			tmItem.parent = tmParent;

			if (GameData.IsGold(strItemID) == true || GameData.IsCash(strItemID) == true)
			{
				tmItem.localScale = new Vector3(0.4f, 0.4f, 0.4f);
			}
			else if (GameData.IsKey(strItemID) == true)
			{
				tmItem.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			}
			else
			{
				tmItem.localScale = new Vector3(0.6f, 0.6f, 0.6f);
			}
			tmItem.localPosition = new Vector3(0, 0, -0.3f);
		}, true);
	}

	/// <summary>
	/// True when the count has reached the goal; a goal of 0 counts as met at once.
	/// </summary>
	private bool CheckInvitationComplete(int currInvitationCount, int goalCount)
	{
		if (currInvitationCount >= goalCount)
			return true;

		return false;
	}

	/// <summary>
	/// Clamps the completed count to the maximum before display: 7 of 10 shows "7/10" with the bar
	/// at 0.7, and 12 of 10 shows "10/10" with the bar at 1. Each reward goal the count reaches
	/// activates its stamp; no stamp is deactivated here.
	/// </summary>
	private void UpdateInvitationCount()
	{
		FriendInvitationInfo invitationInfo = FriendInvitationInfo.Instance;

		int currInvitationCount = UserInfo.CurInvitation3CompleteCount;
		int maxCount = UserInfo.MaxInvitation3CompleteCount;
		if (currInvitationCount > maxCount)
		{
			currInvitationCount = maxCount;
		}

		m_textProgressCount.LocalizedText = string.Format("{0}/{1}", currInvitationCount, maxCount);
		m_imgInviteProgressBar.resizeBarValue = currInvitationCount / (float)maxCount;
		m_imgInviteProgressBar.SetCustomMeshResizeBar();

		if (CheckInvitationComplete(currInvitationCount, invitationInfo.Item1_InvitationCount) == true)
		{
			m_stampPanel1.gameObject.SetActive(true);
			if (m_isInvitationReward1 == false)
			{
				m_stampPanel1.BringIn();
				m_isInvitationReward1 = true;
			}
		}
		if (CheckInvitationComplete(currInvitationCount, invitationInfo.Item2_InvitationCount) == true)
		{
			m_stampPanel2.gameObject.SetActive(true);
			if (m_isInvitationReward2 == false)
			{
				m_stampPanel2.BringIn();
				m_isInvitationReward2 = true;
			}
		}
		if (CheckInvitationComplete(currInvitationCount, invitationInfo.Item3_InvitationCount) == true)
		{
			m_stampPanel3.gameObject.SetActive(true);
			if (m_isInvitationReward3 == false)
			{
				m_stampPanel3.BringIn();
				m_isInvitationReward3 = true;
			}
		}
	}

	/// <summary>
	/// Cuts the search field back to its first 12 characters; a 15-character entry keeps only
	/// characters 1 to 12.
	/// </summary>
	private void DelegateAddFriendText(IUIObject obj)
	{
		if (m_textFieldForAdd.Text.Length > 12)
		{
			m_textFieldForAdd.Text = m_textFieldForAdd.Text.Substring(0, 12);
		}
	}

	private void SetCompleteStamp()
	{
		m_stampPanel1.gameObject.SetActive(false);
		m_stampPanel2.gameObject.SetActive(false);
		m_stampPanel3.gameObject.SetActive(false);

		m_imgInviteProgressBar.resizeBarValue = 0.5f;
	}

	/// <summary>
	/// For the active tab, once its list stops scrolling, requests images for rows the culling
	/// delegate queued and empties the queue, so each request happens once per time a row becomes
	/// visible. The glow rotates by the frame's delta time. The reset countdown refreshes at most
	/// once per second while enabled, and the backdrop fade advances last.
	/// </summary>
	private void Update()
	{
		if (m_eUIState == FriendUIState.Invite && m_listInvite.IsScrolling == false)
		{
			foreach (PopupFriendV2InviteItem btnInfo in m_showInviteItems)
			{
				btnInfo.RequestImage();
			}
			m_showInviteItems.Clear();
		}

		if (m_eUIState == FriendUIState.Receive && m_listReceived.IsScrolling == false)
		{
			foreach (PopupFriendV2ReceivedItem btnInfo in m_showReceivedItems)
			{
				btnInfo.RequestImage();
			}
			m_showReceivedItems.Clear();
		}

		if (m_eUIState == FriendUIState.Add && m_listAdd.IsScrolling == false)
		{
			foreach (PopupFriendV2AddItem btnInfo in m_showAddItems)
			{
				btnInfo.RequestImage();
			}
			m_showAddItems.Clear();
		}

		if (m_tmItemGlow != null)
		{
			m_tmItemGlow.RotateAroundLocal(Vector3.forward, Time.deltaTime);
		}

		if (m_bShowResetTime)
		{
			if ((DateTime.Now - m_dateLastUpdate).TotalSeconds > 1.0f)
			{
				UpdateResetTime();
				m_dateLastUpdate = DateTime.Now;
			}
		}
		m_aniBlack.Update();
	}

	/// <summary>
	/// Creates the new-request marker on the receive tab button, offset (11, 6, -0.1), only while
	/// `m_objNewReqMark` is null; removes it when no responses are pending.
	/// </summary>
	private void UpdateNewMark()
	{
		bool bExist = UserInfo.IsExistNeedFriendResponse;
		if (bExist)
		{
			if (m_objNewReqMark == null)
			{
				m_objNewReqMark = UnityUtil.LoadNewMark(m_objBtnReceive.transform, new Vector3(11.0f, 6.0f, -0.1f));
			}
		}
		else if (m_objNewReqMark != null)
		{
			GameObject.Destroy(m_objNewReqMark);
		}
	}

	/// <summary>
	/// Queries the friend-invite quest category once and pushes the result to the Facebook row and
	/// to every invite row, including the trailing more-friends row.
	/// </summary>
	public void UpdateQuestMark()
	{
		bool bExistInvite = QuestInfo.Instance.CheckDoingQuestCategory(QuestAndAchievementCommon.PerformCategory_FriendInvite);

		m_itemFacebookInvite.SetInviteQuest(bExistInvite);

		foreach (PopupFriendV2InviteItem info in m_realInviteItems)
		{
			info.SetInviteQuest(bExistInvite);
			info.UpdateQuestMark();
		}
	}

	/// <summary>
	/// Sets every invite row's check state without triggering `DelegateSelectInvitationItem`, and
	/// recounts `m_iSelectItemCnt` from the rows that report a change. When selecting, reaching 50
	/// flips the request to unselect, so later rows are unchecked and a limit popup appears. With
	/// 60 rows, if every row reports a change, 50 stay checked and 10 are cleared. `SetCheckUI`
	/// then receives the possibly flipped value.
	/// </summary>
	private void ResetItemUI(bool bSelectItem)
	{
		if (m_realInviteItems.Count < 0)
		{
			if (D.L) Debug.LogError("ResetItemUI: stop, bSelectItem=" + bSelectItem);
			return;
		}

		if (D.L) Debug.Log("ResetItemUI: bSelectItem=" + bSelectItem);

		m_iSelectItemCnt = 0;
		PopupFriendV2InviteItem info = null;
		const int iMaxCount = 50;
		for (int i = 0; i < m_realInviteItems.Count; i++)
		{
			info = m_realInviteItems[i];
			if (info.SetCheckUINoDelegate(bSelectItem) == true)
				m_iSelectItemCnt++;

			if (bSelectItem == true && m_iSelectItemCnt == iMaxCount)
			{
				bSelectItem = false;

				PopupCamera.InstantiateSimple("#SelectFriendsMax");
			}
		}
		SetCheckUI(bSelectItem);
	}

	/// <summary>
	/// Clears both text fields and every invite check before hiding, then opens the main friend
	/// popup.
	/// </summary>
	private void OnBack()
	{
		if (D.L) Debug.Log("OnBack");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		m_textFieldForInvite.Text = string.Empty;
		m_textFieldForAdd.Text = string.Empty;

		ResetItemUI(false);

		Hide();
		PopupFriendV3Camera.InstantiateAndShow(() => { });
	}

	#region PUBLIC METHOD 

	/// <summary>
	/// Shows the select-all mark as requested, counts checked invite rows, and shows the invite-all
	/// button only when at least one is checked. A missing check object returns early, skipping the
	/// button update.
	/// </summary>
	public void SetCheckUI(bool bSelect)
	{
		if (m_objCheck == null)
			return;

		m_objCheck.SetActive(bSelect);

		int iCount = 0;
		foreach (PopupFriendV2InviteItem info in m_realInviteItems)
		{
			if (info.IsChecked() == false)
				continue;

			iCount++;
		}

		if (D.L) Debug.Log("SetCheckUI: check_count=" + iCount);
		ShowBtnInvitationAll(iCount > 0);
	}
	#endregion

	/// <summary>
	/// Re-assigns this component as the invite-all button's handler on every call, shown or hidden.
	/// </summary>
	private void ShowBtnInvitationAll(bool bShow)
	{
		m_objBtnInvitationAll.SetActive(bShow);
		m_btnInvitationAll.scriptWithMethodToInvoke = this;
	}

	/// <summary>
	/// Appends hub friends to `m_listInvitationData` without clearing it, then rebuilds the invite
	/// list; callers that need a fresh list clear the data first, as `ShowAskPopupForMoreFriend`
	/// does on Yes.
	/// </summary>
	private void SetInviteFriendsList(bool bUseFacebook_not_use)
	{
		if (D.L) Debug.Log("SetInviteFriendsList: m_listInvitationData.Count : " + m_listInvitationData.Count);

		SetHubInvitationData();
		SetInvitationListUI();
	}

	private void SetFacebookBtnActive(bool bActive)
	{
		m_btnFacebook.gameObject.SetActive(false);
	}

	/// <summary>
	/// Builds a HUB-platform invitation entry carrying only the friend's hub uid and hub id;
	/// picture and name are left empty.
	/// </summary>
	private FishingInvitationData MakeFishingInvitationData(Hub2Friend data, DateTime lastInvitationTime)
	{
		FishingInvitationData invitationData = new FishingInvitationData();
		invitationData.pic = string.Empty;
		invitationData.name = string.Empty;
		invitationData.platform = FishingInvitationData.ServiceType.HUB;
		invitationData.hub_uid = data.hub_uid;
		invitationData.hub_id = data.hub_id;
		return invitationData;
	}

	private void SetHubInvitationData()
	{
		DateTime dateNow = DateTime.Now;
		foreach (Hub2Friend friend in UserInfo.ListFriendNoGameHub)
		{
			m_listInvitationData.Add(MakeFishingInvitationData(friend, dateNow));
		}
	}

	/// <summary>
	/// Clears the search and invite lists and hides both row templates (hide layer, z 50,
	/// inactive). Creates the Facebook row, which is kept out of `m_realInviteItems`, then at most
	/// four friend rows using indices 1 to 4. The more-friends row follows. With 10 friends, the
	/// list holds the Facebook row, 4 friends and a more row at index 5.
	/// </summary>
	private void SetInvitationListUI()
	{
		if (D.L) Debug.Log("SetInvitationListUI: m_listInvitationData.Count : " + m_listInvitationData.Count);

		m_listResSearch.ClearList(true);
		m_listResSearch.gameObject.SetActive(false);
		m_listInvite.ClearList(true);
		m_realInviteItems.Clear();

		UnityUtil.SetLayerRecursively(m_itemInvite, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(m_itemMore, UnityLayer.Hide);
		m_itemInvite.transform.localPosition = new Vector3(0, 0, 50.0f);
		m_itemMore.transform.localPosition = new Vector3(0, 0, 50.0f);
		m_itemInvite.gameObject.SetActive(false);
		m_itemMore.gameObject.SetActive(false);

		int iIndex = 0;
		IUIListObject facebookItem = m_listInvite.CreateItem(m_prefabFacebooInvite);
		m_itemFacebookInvite = facebookItem.gameObject.GetComponent<PopupFriendV3FacebookInviteItem>();
		m_itemFacebookInvite.m_click = OnFacebookFriendInvite;
		iIndex++;

		foreach (FishingInvitationData data in m_listInvitationData)
		{
			// `iIndex` starts at 1 after the Facebook row, so the loop stops after four friend
			// rows.
			if (iIndex > 4)
				break;

			IUIListObject item = m_listInvite.CreateItem(m_itemInvite.gameObject);
			PopupFriendV2InviteItem info = item.gameObject.GetComponent<PopupFriendV2InviteItem>();
			info.Set(iIndex, data, false);
			info.ChangeUIState(FriendUIState.Invite);
			info.m_delSelectItem = DelegateSelectInvitationItem;
			info.m_delInviteAfter = DelegateInvitationAfter;
			m_realInviteItems.Add(info);
			iIndex++;
		}

		AddMoreFriendBtn(iIndex);

		// Scrolls to the end and back to 0, leaving the list at the top before its camera is
		// refreshed.
		m_listInvite.ScrollPosition = 1.0f;
		m_listInvite.ScrollPosition = 0.0f;
		m_listInvite.UpdateCamera();

		UpdateQuestMark();
	}

	/// <summary>
	/// Blocks input for 0.3 seconds. Without Facebook auth it opens the auth dialog and calls
	/// itself again only if auth now succeeded. Otherwise it opens the Facebook invite dialog. For
	/// a positive invite count after the in-game tutorial has ended, the friend-invite quest is
	/// advanced once per invited friend and completion is checked after 0.4 seconds; any positive
	/// count then refreshes quest marks and shows a success popup.
	/// </summary>
	private void OnFacebookFriendInvite()
	{
		if (D.L) Debug.Log("OnFacebookFriendInvite");

		PluginManager.LockInputTimer(0.3f);

		if (!Hub2Manager.Instance.IsFacebookAuth)
		{
			if (D.L) Debug.Log("OnFacebookFriendInvite: facebook auth not yet");

			Hub2Manager.Instance.ShowEditFacebookDialog((bool bResult) =>
			{
				if (!Hub2Manager.Instance.IsFacebookAuth)
					return;

				OnFacebookFriendInvite();
			});
			return;
		}

		if (D.L) Debug.Log("OnFacebookFriendInvite");

		Hub2Manager.Instance.Show_facebook_invite_dialog((int count) =>
		{
			if (count <= 0)
				return;

			if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd)
			{
				for (int i = 0; i < count; i++)
				{
					QuestInfo.UpdateQuestFriendInvite();
				}
				QuestInfo.CheckQuestCompleteAndShow(0.4f);
			}

			UpdateQuestMark();
			PopupCamera.InstantiateSimple("#InviteFBFriendSuccess");
		});
	}

	/// <summary>
	/// Adds the more-friends row when Facebook is not authenticated or when fewer friend rows exist
	/// than invitation entries. The row joins `m_realInviteItems`, so that list holds friend rows
	/// plus one trailing entry, which `OnMoreFriends` relies on. It also re-attaches the culling
	/// delegate that `ShowAskPopupForMoreFriend` can blank.
	/// </summary>
	private void AddMoreFriendBtn(int i)
	{
		bool bMoreFriendOn = false;
		if (!Hub2Manager.Instance.IsFacebookAuth)
		{
			bMoreFriendOn = true;
		}

		if (bMoreFriendOn || m_realInviteItems.Count < m_listInvitationData.Count)
		{
			IUIListObject item = m_listInvite.CreateItem(m_itemMore.gameObject);
			PopupFriendV2InviteItem info = item.gameObject.GetComponent<PopupFriendV2InviteItem>();
			info.Set(i, new FishingInvitationData(), true);
			info.m_delOnMoreFriends = OnMoreFriends;
			info.gameObject.SetActive(true);
			m_realInviteItems.Add(info);
			m_listInvite.m_delegateMove = DelegateInviteListMove;
		}

		if (D.L) Debug.LogWarning("bMoreFriendOn : " + bMoreFriendOn + ", m_realInviteItems.Count : " + m_realInviteItems.Count + ", m_listInvitationData.Count : " + m_listInvitationData.Count);
	}

	/// <summary>
	/// Pairs invitation entries with existing rows by position, up to the shorter of the two,
	/// unchecking each row and updating its data; no rows are created or removed.
	/// </summary>
	private void UpdateInvitationListUI()
	{
		if (m_realInviteItems.Count == 0)
			return;

		int iIndex = 0;
		foreach (FishingInvitationData data in m_listInvitationData)
		{
			if (iIndex >= m_realInviteItems.Count)
				break;

			m_realInviteItems[iIndex].SetCheckUI(false);
			m_realInviteItems[iIndex].UpdateData(data);
			iIndex++;
		}
		m_listInvite.UpdateCamera();
	}

	/// <summary>
	/// Adjusts the checked count per toggle and clamps it at 0. A 51st check shows the limit popup,
	/// unchecks that row without re-entering this delegate, and resets the count to 50. At 0 the
	/// select-all mark and the invite-all button are hidden.
	/// </summary>
	private void DelegateSelectInvitationItem(PopupFriendV2InviteItem item, bool bSelect)
	{
		if (bSelect)
			m_iSelectItemCnt++;
		else
			m_iSelectItemCnt--;

		if (m_iSelectItemCnt < 0)
			m_iSelectItemCnt = 0;

		if (m_iSelectItemCnt > 0)
		{
			ShowBtnInvitationAll(true);
			if (m_iSelectItemCnt > 50)
			{
				PopupCamera.InstantiateSimple("#SelectFriendsMax");
				item.SetCheckUINoDelegate(false);
				m_iSelectItemCnt = 50;
			}
		}
		else
		{
			m_objCheck.SetActive(false);
			ShowBtnInvitationAll(false);
		}
	}

	/// <summary>
	/// After a single invitation, refreshes that row's state and the progress bar and stamps.
	/// </summary>
	private void DelegateInvitationAfter(PopupFriendV2InviteItem item)
	{
		item.UpdateInviteState();
		UpdateInvitationCount();
	}

	/// <summary>
	/// Rebuilds the add list: recommended users first, in ascending `sort_id`, then the player's
	/// outgoing requests in the cancel state. Row indices run continuously across both groups.
	/// `m_mapRecommendUser` must be non-null, which `ShowAfter` ensures before any tab is built.
	/// </summary>
	private void SetAddFriendList()
	{
		if (D.L) Debug.Log("SetAddFriendList Req frind=" + UserInfo.MapFriendV4Req.Count + ", Recommend frined=" + m_mapRecommendUser.Count);

		SetCheckUI(false);
		m_listAdd.ClearList(true);
		m_realAddItems.Clear();
		m_listAdd.gameObject.SetActive(true);

		int iIndex = 0;
		List<FriendV4InfoForSort> listRecommend = new List<FriendV4InfoForSort>();
		foreach (KeyValuePair<long, FriendV4InfoForSort> kv in m_mapRecommendUser)
		{
			listRecommend.Add(kv.Value);
		}
		// Dictionary enumeration order is not defined, so sorting restores the order in which
		// `ShowAfter` assigned `sort_id`.
		listRecommend.Sort(FriendV4InfoForSort.Compare);

		foreach (FriendV4InfoForSort data in listRecommend)
		{
			IUIListObject item = m_listAdd.CreateItem(m_itemAdd.gameObject);
			PopupFriendV2AddItem info = item.gameObject.GetComponent<PopupFriendV2AddItem>();
			info.m_delOnButtonAction = OnAddFriendUpdate;
			info.Set(iIndex, data, false);
			info.SetDesc("#FriendDesc_Recommend");
			info.ChangeUIState(FriendUIState.Add);
			m_realAddItems.Add(info);
			iIndex++;
		}

		foreach (FriendV4Info data in UserInfo.MapFriendV4Req.Values)
		{
			IUIListObject item = m_listAdd.CreateItem(m_itemAdd.gameObject);
			PopupFriendV2AddItem info = item.gameObject.GetComponent<PopupFriendV2AddItem>();
			info.m_delOnButtonAction = OnAddFriendUpdate;
			info.Set(iIndex, data, false);
			info.SetDesc("#FriendDesc_I_Requested");
			info.ChangeUIState(FriendUIState.Cancel);
			m_realAddItems.Add(info);
			iIndex++;
		}

		m_listAdd.UpdateCamera();
	}

	/// <summary>
	/// One row per pending incoming request, indexed from 0 in map order; the empty-list label
	/// shows when there are none.
	/// </summary>
	private void SetReceivedFriendList()
	{
		if (D.L) Debug.Log("SetReceivedFriendList: " + UserInfo.MapFriendV4Res.Count);

		m_listReceived.ClearList(true);
		m_realReceivedItems.Clear();

		int iIndex = 0;
		foreach (KeyValuePair<long, FriendV4Info> kv in UserInfo.MapFriendV4Res)
		{
			FriendV4Info data = kv.Value;
			IUIListObject item = m_listReceived.CreateItem(m_itemReceived.gameObject);
			PopupFriendV2ReceivedItem info = item.gameObject.GetComponent<PopupFriendV2ReceivedItem>();
			info.m_delOnButtonAction = OnRejectFriend;
			info.m_delOnAcceptFriend = OnAcceptFriend;
			info.Set(iIndex, data);
			info.ChangeUIState(FriendUIState.Receive);
			m_realReceivedItems.Add(info);
			iIndex++;
		}

		m_listReceived.ScrollPosition = 1.0f;
		m_listReceived.ScrollPosition = 0.0f;
		m_textReceiveEmpty.gameObject.SetActive(m_realReceivedItems.Count <= 0);
	}

	#region FRIEND
	/// <summary>
	/// Static cache shared across popup instances; null means Facebook received invitations have
	/// not been fetched since the last `ClearCache`.
	/// </summary>
	public static List<FriendFacebookReceivedInvite> LastFacebookReceivedInvite = null;
	/// <summary>
	/// Static flag that lets `ShowAfter` send the invitation update at most once until `ClearCache`
	/// resets it.
	/// </summary>
	public static bool IsDoneReqInvitation3Update = false;

	public static void ClearCache()
	{
		LastFacebookReceivedInvite = null;
		IsDoneReqInvitation3Update = false;
	}

	/// <summary>
	/// Shows loading and locks input, waits for the `AppQuitCheckObject` callback, then undoes both
	/// and creates and shows a new popup carrying the caller's hide callback.
	/// </summary>
	public static void ReOpen(PopupDelegateAction funcHide)
	{
		if (D.L) Debug.Log("Reopen");

		PluginManager.Instance.ShowLoading();
		UIManager.instance.LockInput();

		AppQuitCheckObject.CheckClosePopupFriendV3InviteCamera(() =>
		{
			if (D.L) Debug.Log("CheckClose");
			PluginManager.Instance.HideLoading();
			UIManager.instance.UnlockInput();

			PopupFriendV3InviteCamera invite = PopupFriendV3InviteCamera.Instantiate();
			invite.m_delegateHide = funcHide;
			invite.Show();
		});
	}

	/// <summary>
	/// Used when a required request fails during `ShowAfter`, before the popup was pushed onto
	/// `PopupCameraManager`, so it only destroys the object after 0.5 seconds without popping
	/// anything.
	/// </summary>
	IEnumerator ShowCancel(string reason)
	{
		yield return new WaitForSeconds(0.5f);
		UIManager.instance.LockInput();
		UIManager.instance.UnlockInput();
		Destroy(gameObject);

		if (D.L) Debug.LogError("ShowCancel: " + reason);
	}

	#region DIRTY
	/// <summary>
	/// Loads data in sequence, each wait polling once per frame. First game friends (cached), then
	/// recommended users merged with hub profiles. Then, with Facebook auth, cached received
	/// invitations and the app-scoped profile ID. Then a once-per-session invitation update, and
	/// non-game friends if none are cached. It ends by registering and showing the popup on the
	/// invite tab.
	/// </summary>
	IEnumerator ShowAfter()
	{
		// Waiting one frame lets `Start` run `Init` and create `m_aniBlack` before anything below
		// uses them.
		yield return null;

		bool wait = false;
		bool success = false;
		m_mapRecommendUser = null;
		// Fetches up to 30 game friends only when none are cached; on failure the cache becomes an
		// empty list so the recommendation request below can still iterate it.
		if (UserInfo.ListFriendGameHub == null)
		{
			wait = true;
			int max_gamefriend = 30;
			Hub2Manager.Instance.Request_FriendsGame(0, max_gamefriend, (bool ok, List<Hub2Friend> friends) =>
			{
				wait = false;
				success = ok;
				if (friends != null)
				{
					UserInfo.ListFriendGameHub = friends;
				}
			});
			while (wait)
			{
				yield return null;
			}

			if (!success)
			{
				UserInfo.ListFriendGameHub = new List<Hub2Friend>();
			}
		}
		{
			SResRandomUser res = null;
			{
				// The recommendation request carries the hub uids of all game friends.
				SReqRandomUser req = new SReqRandomUser();
				foreach (Hub2Friend data in UserInfo.ListFriendGameHub)
				{
					req.game_friend_hub_list.Add(data.hub_uid);
				}
				PhpManager.Instance.SendSimple(req, (bool success2, SResRandomUser res2) =>
				{
					success = success2;
					res = res2;
				});
			}

			// Exits only when the callback delivers a non-null response; success is read
			// separately from the callback's flag.
			while (res == null)
			{
				yield return null;
			}

			if (success)
			{
				// Keyed by hub uid, so a user listed twice keeps the later entry's game data.
				Dictionary<long, FriendV4Info> dic_rec_friend = new Dictionary<long, FriendV4Info>();
				foreach (FriendV4Info user in res.m_listRandomUserInfo)
				{
					dic_rec_friend[user.hub_uid] = user;
				}
				List<long> list_user = new List<long>();
				foreach (FriendV4Info user in res.m_listRandomUserInfo)
				{
					list_user.Add(user.hub_uid);
				}
				success = false;
				Dictionary<long, Hub2UserInfo> users = null;
				Hub2Manager.Instance.Request_users(list_user, (bool success2, Dictionary<long, Hub2UserInfo> users2) =>
				{
					success = success2;
					users = users2;
				});
				while (users == null)
				{
					yield return null;
				}
				// Merges hub profile fields (id, country, picture) with game fields (level, guild,
				// login date, tier); `sort_id` records the order in which the hub results were
				// enumerated.
				m_mapRecommendUser = new Dictionary<long, FriendV4InfoForSort>();
				int i = 0;
				foreach (KeyValuePair<long, Hub2UserInfo> kv in users)
				{
					Hub2UserInfo hub = kv.Value;
					FriendV4Info rand = dic_rec_friend[hub.hub_uid];
					FriendV4InfoForSort friend = new FriendV4InfoForSort();
					friend.hub_uid = hub.hub_uid;
					friend.hub_id = hub.hub_id;
					friend.country = hub.country;
					friend.picture = hub.picture;
					friend.level = rand.level;
					friend.guild_name = rand.guild_name;
					friend.date_login = rand.date_login;
					friend.tier = rand.tier;
					friend.sort_id = i++;
					m_mapRecommendUser[hub.hub_uid] = friend;
				}
			}
			else
			{
				m_mapRecommendUser = new Dictionary<long, FriendV4InfoForSort>();
			}
		}

		// Removes current friends, outgoing requests and incoming requests from the
		// recommendations, so each user appears in at most one place.
		foreach (FriendV4Info data in UserInfo.MapFriendV4.Values)
		{
			m_mapRecommendUser.Remove(data.hub_uid);
		}
		foreach (FriendV4Info data in UserInfo.MapFriendV4Req.Values)
		{
			m_mapRecommendUser.Remove(data.hub_uid);
		}
		foreach (FriendV4Info data in UserInfo.MapFriendV4Res.Values)
		{
			m_mapRecommendUser.Remove(data.hub_uid);
		}

		if (D.L)
			Debug.Log("LastListHubGameFriend=" + UserInfo.ListFriendGameHub.Count + ", m_mapRecommendUser=" + m_mapRecommendUser.Count);

		bool facebook_auth_cancel = false;
		// Facebook received invitations are fetched only with Facebook auth and an empty cache. A
		// failure that is not a cancellation aborts the popup; a cancellation continues and skips
		// the profile request below.
		if (Hub2Manager.Instance.IsFacebookAuth && LastFacebookReceivedInvite == null)
		{
			wait = true;
			success = false;
			Hub2Manager.Instance.Request_facebook_received_invitation((bool ok, bool cancelled, List<FriendFacebookReceivedInvite> invites) =>
			{
				wait = false;
				success = ok;
				facebook_auth_cancel = cancelled;
				LastFacebookReceivedInvite = invites;
			});
			while (wait)
			{
				yield return null;
			}

			if (!success && !facebook_auth_cancel)
			{
				yield return StartCoroutine(ShowCancel("Request_facebook_received_invitation"));
				yield break;
			}

			if (success)
			{
				if (D.L) Debug.Log("check ok, Request_facebook_Request_facebook_received_invitation: " + LastFacebookReceivedInvite.Count);
			}
			else
			{
				if (D.L) Debug.Log("check ng, Request_facebook_Request_facebook_received_invitation, cancel=" + facebook_auth_cancel);
			}
		}

		if (facebook_auth_cancel)
		{
			if (D.L) Debug.Log("Request_facebook_profile: facebook_auth_cancel");
		}
		else if (Hub2Manager.Instance.IsFacebookAuth && Hub2Manager.Instance.FacebookAppScopedID == string.Empty)
		{
			wait = true;
			success = false;
			Hub2Manager.Instance.Request_facebook_profile((bool success2) =>
			{
				wait = false;
				success = success2;
			});
			while (wait)
			{
				yield return null;
			}

			if (success)
			{
				if (D.L) Debug.Log("check ok, Request_facebook_profile: " + Hub2Manager.Instance.FacebookAppScopedID);
			}
			else
			{
				if (D.L) Debug.Log("check ng, but can continued progress, Request_facebook_profile");
			}
		}

		// Sends the app-scoped ID and any cached received invitations; a failed reply aborts the
		// popup, and success sets the static flag so later openings skip it.
		if (!IsDoneReqInvitation3Update)
		{
			wait = true;
			success = false;
			FishingResInvitation3Update res = null;
			FishingReqInvitation3Update req = new FishingReqInvitation3Update();
			req.m_strFacebookAppScopedID = Hub2Manager.Instance.FacebookAppScopedID;
			if (LastFacebookReceivedInvite != null)
			{
				foreach (FriendFacebookReceivedInvite item in LastFacebookReceivedInvite)
				{
					req.m_listReceivedInvite.Add(item);
				}
			}
			PhpManager.Instance.SendRequest(req, (FishingResInvitation3Update res2) =>
			{
				wait = false;
				res = res2;
				success = !res.IsReturnFail;
			});
			while (wait)
			{
				yield return null;
			}

			if (!success)
			{
				yield return StartCoroutine(ShowCancel("FishingReqInvitation3Update"));
				yield break;
			}

			if (D.L) Debug.Log("check ok, FishingReqInvitation3Update: " + req.m_listReceivedInvite.Count);
			IsDoneReqInvitation3Update = true;
		}

		if (D.L) Debug.LogError("ListFriendNoGameHub=" + UserInfo.ListFriendNoGameHub.Count);
		// Non-game friends (up to 100) are fetched only when the cache is empty; the wait ends
		// only when the callback supplies a non-null list.
		if (UserInfo.ListFriendNoGameHub.Count <= 0)
		{
			if (D.L) Debug.LogError("check Request_FriendsOther");
			List<Hub2Friend> listOther = null;
			{
				Hub2Manager.Instance.Request_FriendsOther(0, 100, (bool ok, List<Hub2Friend> friends) =>
				{
					listOther = friends;
				});
			}
			while (listOther == null)
			{
				yield return null;
			}
			UserInfo.ListFriendNoGameHub = listOther;
		}

		if (D.L) Debug.LogError("show");
		// Registration and the panel animation happen only after every required request succeeded;
		// switching to the invite tab builds its list from the data loaded above.
		PopupCameraManager.Push(this, GetType().ToString());
		gameObject.SetActive(true);
		m_aniBlack.Show(true);
		m_panel.BringIn();
		ChangeUIState(FriendUIState.Invite);

		UpdateInvitationCount();
		UpdateResetTime();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}
	#endregion

	/// <summary>
	/// Blocks input for 0.5 seconds while the loading coroutine starts.
	/// </summary>
	public void Show()
	{
		PluginManager.LockInputTimer(0.5f);
		StartCoroutine(ShowAfter());
	}

	public void Hide()
	{
		StartCoroutine(HideAfter());
	}


	/// <summary>
	/// After one frame, hides the sub-UIs and lists, dismisses the panel, fades the backdrop and
	/// runs the hide callback. It then waits 0.5 seconds of unscaled real time before destroying
	/// the object and popping it. `Destroy` takes effect at the end of the frame, so `Pop` still
	/// runs with a live component.
	/// </summary>
	IEnumerator HideAfter()
	{
		float start = 0.0f;
		yield return null;

		m_objInviteUI.SetActive(false);
		m_listAdd.gameObject.SetActive(false);
		m_listInvite.gameObject.SetActive(false);
		m_listResSearch.gameObject.SetActive(false);
		m_listReceived.gameObject.SetActive(false);
		m_scriptFindResult.gameObject.SetActive(false);

		m_panel.Dismiss();
		m_aniBlack.Show(false);

		if (m_delegateHide != null)
		{
			m_delegateHide();
		}

		start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - start < 0.5f)
		{
			yield return null;
		}

		Destroy(gameObject);
		PopupCameraManager.Pop(this);
	}
	#endregion

	#region INSTANTIATE
	/// <summary>
	/// Returns null for guest accounts and when the prefab cannot be loaded; otherwise clones the
	/// prefab and returns its component of this type.
	/// </summary>
	public static PopupFriendV3InviteCamera Instantiate()
	{
		if (Hub2Manager.Instance.IsGuest)
		{
			return null;
		}

		UnityEngine.Object prefab = Resources.Load("UI/PopupPanel/PopupFriendV3InviteCamera");
		if (null == prefab)
		{
			if (D.L)
			{
				Debug.LogError("Resources.Load(PopupFriendV3InviteCamera) -> GetComponent<PopupFriendV3InviteCamera>() fail");
			}
			return null;
		}

		GameObject obj = (GameObject)GameObject.Instantiate(prefab);
		return obj.GetComponent<PopupFriendV3InviteCamera>();
	}
	#endregion

	/// <summary>
	/// Releases images held by each invite row, including the more-friends row.
	/// </summary>
	public void DestroyImage()
	{
		foreach (PopupFriendV2InviteItem item in m_realInviteItems)
		{
			item.DestroyImage();
		}
	}

	/// <summary>
	/// Clears both text fields before switching; any state other than Invite, Add or Receive only
	/// clears them.
	/// </summary>
	public void ChangeUIState(FriendUIState eMenuState)
	{
		if (D.L) Debug.LogWarning("ChangeUIState : " + eMenuState);
		m_textFieldForInvite.Text = string.Empty;
		m_textFieldForAdd.Text = string.Empty;

		switch (eMenuState)
		{
			case FriendUIState.Invite:
				OnChangeInviteList();
				break;
			case FriendUIState.Add:
				OnChangeAddList();
				break;
			case FriendUIState.Receive:
				OnChangeRequestList();
				break;
		}
	}

	/// <summary>
	/// The invite tab is highlighted before its list is built; the add and receive handlers build
	/// first and highlight afterwards.
	/// </summary>
	private void OnChangeInviteList()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		if (D.L) Debug.Log("OnChangeInviteList");
		SetInviteBtnState(true);
		SetAddBtnState(false);
		SetReceiveBtnState(false);
		ChangeScrollUI(FriendUIState.Invite);
	}

	private void OnChangeAddList()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		if (D.L) Debug.Log("OnChangeAddList");
		ChangeScrollUI(FriendUIState.Add);
		SetInviteBtnState(false);
		SetAddBtnState(true);
		SetReceiveBtnState(false);
	}

	private void OnChangeRequestList()
	{
		if (D.L) Debug.Log("OnChangeRequestList");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		ChangeScrollUI(FriendUIState.Receive);
		SetInviteBtnState(false);
		SetAddBtnState(false);
		SetReceiveBtnState(true);
	}

	/// <summary>
	/// The selected tab shows its "on" object, hides its normal button and turns its label white;
	/// an unselected tab is the reverse, with `COLOR_TEXT_ON` text.
	/// </summary>
	private void SetInviteBtnState(bool isOn)
	{
		m_objBtnInvite.SetActive(!isOn);
		m_objInviteOn.SetActive(isOn);
		if (isOn)
		{
			m_textInvite.Color = UnityEngine.Color.white;
		}
		else
		{
			m_textInvite.Color = COLOR_TEXT_ON;
		}
		m_textInvite.UpdateCamera();
	}

	private void SetAddBtnState(bool isOn)
	{
		m_objBtnAdd.SetActive(!isOn);
		m_objAddOn.SetActive(isOn);
		if (isOn)
		{
			m_textAdd.Color = UnityEngine.Color.white;
		}
		else
		{
			m_textAdd.Color = COLOR_TEXT_ON;
		}
		m_textAdd.UpdateCamera();
	}

	private void SetReceiveBtnState(bool isOn)
	{
		m_objBtnReceive.SetActive(!isOn);
		m_objReceiveOn.SetActive(isOn);
		if (isOn)
		{
			m_textReceive.Color = UnityEngine.Color.white;
		}
		else
		{
			m_textReceive.Color = COLOR_TEXT_ON;
		}
		m_textReceive.UpdateCamera();
	}

	#region FRIEND
	/// <summary>
	/// Recommended users keyed by hub uid. It is null until `ShowAfter` fills it, and entries are
	/// removed when the player acts on a user (`OnAddFriendUpdate`, `DelegateAfterFind`).
	/// </summary>
	Dictionary<long, FriendV4InfoForSort> m_mapRecommendUser = null;

	/// <summary>
	/// Yes stores feed option 1, blanks the invite list's culling delegate, clears the invitation
	/// data and rebuilds the list; `AddMoreFriendBtn` restores the delegate when it adds the more
	/// row. No stores option 0 and rebuilds without clearing the data.
	/// </summary>
	void ShowAskPopupForMoreFriend()
	{
		PopupBenefitCamera popup = PopupBenefitCamera.Instantiate();
		popup.Init();
		popup.m_objBenefit2.SetActive(false);
		popup.m_textTitle.LocalizedText = "#FB_Share_Title";
		popup.m_textReward1.LocalizedText = "#FB_Share_Title";
		popup.m_textDesc.anchor = SpriteText.Anchor_Pos.Lower_Center;
		popup.m_textDesc.LocalizedText = string.Empty;
		popup.m_textBtnLeft.LocalizedText = "#FB_Share_Yes";
		popup.m_textBtnRight.LocalizedText = "#FB_Share_No";
		popup.m_delegateCommand = (bool bBtnLeft, bool bBtnRightn) =>
		{
			popup.Hide();
			if (bBtnLeft)
			{
				OptionInfo.ChangeUseFacebookFeed(1);
				OptionInfo.SaveOptionData();
				m_listInvite.m_delegateMove = () => { };
				ResetInvitationListData();
				SetInviteFriendsList(true);
			}
			else
			{
				OptionInfo.ChangeUseFacebookFeed(0);
				OptionInfo.SaveOptionData();
				SetInviteFriendsList(false);
			}
		};
		popup.Show();
	}
	#endregion

	/// <summary>
	/// Records the active tab, resets the blue bar's scale and shows that tab's panels. The invite
	/// list is rebuilt only while no invitation data exists, so returning to that tab keeps
	/// existing rows and checks. The add and received lists are rebuilt on every switch.
	/// </summary>
	private void ChangeScrollUI(FriendUIState eUIState)
	{
		m_eUIState = eUIState;
		m_tmBlueBar.localScale = Vector3.one;
		switch (m_eUIState)
		{
			case FriendUIState.Invite:

				m_objInviteUIParent.SetActive(false);
				m_objTailForInvite.SetActive(true);
				m_objTailForOther.SetActive(false);

				m_objReceivedUI.SetActive(false);
				m_objAddUI.SetActive(false);
				m_objInviteUI.SetActive(true);

				m_objSearchBar.SetActive(false);

				if (m_listInvitationData.Count == 0)
				{
					if (Hub2Manager.Instance.IsFacebookAuth == true)
					{
						SetFacebookBtnActive(false);
						SetInviteFriendsList(true);
					}
					else
					{
						SetFacebookBtnActive(true);
						SetInviteFriendsList(false);
					}
				}

				m_btnClose1.scriptWithMethodToInvoke = this;
				m_btnSMS.scriptWithMethodToInvoke = this;
				m_btnEMail.scriptWithMethodToInvoke = this;
				m_btnFacebook.scriptWithMethodToInvoke = this;
				break;
			case FriendUIState.Add:
				m_objInviteUIParent.SetActive(true);
				m_objTailForInvite.SetActive(false);
				m_objTailForOther.SetActive(true);

				m_objReceivedUI.SetActive(false);
				m_objAddUI.SetActive(true);
				m_objInviteUI.SetActive(false);

				m_textInviteUIDesc.parseColorTags = true;
				m_textInviteUIDesc.LocalizedText = Localization.Get("#FriendInviteDesc_150129");
				float placeholderTextHeight = m_textInviteUIDesc.TotalHeight;
				// The description view is at most 52 high: text 80 high gets a 52-high scrolling
				// view, text 30 high gets a 30-high view.
				m_sclInviteUIDesc.viewableArea.y = Mathf.Min(placeholderTextHeight, 52.0f);
				m_sclInviteUIDesc.UpdateCamera();

				m_scriptFindResult.gameObject.SetActive(false);

				SetAddFriendList();
				m_btnClose2.scriptWithMethodToInvoke = this;
				m_btnRequestAdd.scriptWithMethodToInvoke = this;
				break;
			case FriendUIState.Receive:
				m_objInviteUIParent.SetActive(false);
				m_objTailForInvite.SetActive(false);
				m_objTailForOther.SetActive(true);

				m_objReceivedUI.SetActive(true);
				m_objAddUI.SetActive(false);
				m_objInviteUI.SetActive(false);

				SetReceivedFriendList();
				m_btnClose2.scriptWithMethodToInvoke = this;
				break;
		}
	}

	/// <summary>
	/// Toggles `m_bSelect` and applies it to the invite rows when either the search results or the
	/// invite rows are non-empty; with both empty it only logs.
	/// </summary>
	private void OnSelectAll()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		if ((m_resSearchInviteItems.Count > 0 || m_realInviteItems.Count > 0))
		{
			if (D.L) Debug.Log("OnSelectAll, m_resSearchInviteItems=" + m_resSearchInviteItems.Count + ", m_realInviteItems=" + m_realInviteItems.Count);
			m_bSelect = !m_bSelect;

			ResetItemUI(m_bSelect);
		}
		else
		{
			if (D.L) Debug.LogError("OnSelectAll, m_resSearchInviteItems=" + m_resSearchInviteItems.Count + ", m_realInviteItems=" + m_realInviteItems.Count);
		}
	}

	/// <summary>
	/// Lowercases and trims the search text. Empty input restores the add list and hides the search
	/// result. A case-insensitive match against an existing friend's hub id shows an error popup
	/// instead of sending a request.
	/// </summary>
	private void OnAddSearchFriend()
	{
		string strFindHubID = m_textFieldForAdd.text.Trim().ToLower();
		if (strFindHubID.Length < 1)
		{
			m_listAdd.gameObject.SetActive(true);
			m_scriptFindResult.gameObject.SetActive(false);
			return;
		}

		bool bAlreadyFriend = false;
		foreach (KeyValuePair<long, FriendV4Info> kv in UserInfo.MapFriendV4)
		{
			if (string.Compare(kv.Value.hub_id.ToLower(), strFindHubID, true) == 0)
			{
				bAlreadyFriend = true;
				break;
			}
		}

		if (bAlreadyFriend)
		{
			PopupCamera.InstantiateSimple("#AddFriendWaitFailAlreadyExists");
		}
		else
		{
			SendRequestAddPacket(strFindHubID);
		}
	}

	/// <summary>
	/// Normalizes the id again and sends a search request with loading shown and input locked until
	/// the reply. Code 100 with the player's own uid shows a self-add error; code 100 with any
	/// other uid shows the result panel in place of the add list. Code -2 and all other codes show
	/// their failure popups.
	/// </summary>
	private void SendRequestAddPacket(string strHubID)
	{
		strHubID = strHubID.Trim().ToLower();
		if (strHubID.Length <= 0)
		{
			if (D.L) Debug.LogError("PopupFriendV3InviteCamera.SendRequestAddPacket: empty");
			return;
		}

		if (D.L) Debug.Log("fs_frienv2, PopupFriendV3InviteCamera.SendRequestAddPacket: " + strHubID);

		PluginManager.Instance.ShowLoading();
		UIManager.SafeLockInput();

		SReqFindHubID req = new SReqFindHubID();
		req.m_strFindHubID = strHubID;
		PhpManager.Instance.SendSimple(req, (bool success, SResFindHubID res) =>
		{
			PluginManager.Instance.HideLoading();
			UIManager.SafeUnlockInput();

			if (res.m_iCode == 100)
			{
				if (UserInfo.HubUID == res.m_nFoundHubUID)
				{
					ShowPopup("#SelfAddError", DelegateCommand);
					return;
				}

				m_scriptFindResult.Init(res.m_data, DelegateAfterFind);
				m_scriptFindResult.gameObject.SetActive(true);
				m_listAdd.gameObject.SetActive(false);
			}
			else if (res.m_iCode == -2)
			{
				ShowPopup("#AddFriendWaitFailNotExists", DelegateCommand);
			}
			else
			{
				ShowPopup("#AddFriendWaitFail", DelegateCommand);
			}
		});
	}

	/// <summary>
	/// Called by the result panel with a hub uid; hides the panel, drops that user from the
	/// recommendations and rebuilds the add list.
	/// </summary>
	private void DelegateAfterFind(long hub_uid)
	{
		m_scriptFindResult.gameObject.SetActive(false);
		m_mapRecommendUser.Remove(hub_uid);
		SetAddFriendList();
	}

	private void OnSendSMS()
	{
		if (D.L) Debug.LogWarning("SMS");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		// The same localized message is used for SMS and e-mail, with the player's hub id filled
		// in twice.
		string strMessage = Localization.Get("#InvitationPhoneMessage", m_strHubId, m_strHubId);
		PluginInfo.SendSMS(strMessage);
	}

	private void OnSendEMail()
	{
		if (D.L) Debug.LogWarning("EMail");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		string strTitle = Localization.Get("#InvitationPhoneTitle");
		string strMessage = Localization.Get("#InvitationPhoneMessage", m_strHubId, m_strHubId);
		PluginInfo.SendEMail(strTitle, strMessage);
	}

	private void OnClose()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		Hide();
	}

	/// <summary>
	/// Each handler opens the item detail popup for one of the three reward slots, with its item id
	/// and count.
	/// </summary>
	private void OnItemInfo1()
	{
		ShowItemDetailInfo(FriendInvitationInfo.Instance.Item1_ItemID, FriendInvitationInfo.Instance.Item1_ItemCount);
	}

	private void OnItemInfo2()
	{
		ShowItemDetailInfo(FriendInvitationInfo.Instance.Item2_ItemID, FriendInvitationInfo.Instance.Item2_ItemCount);
	}

	private void OnItemInfo3()
	{
		ShowItemDetailInfo(FriendInvitationInfo.Instance.Item3_ItemID, FriendInvitationInfo.Instance.Item3_ItemCount);
	}

	private void ShowItemDetailInfo(string strId, int iCount)
	{
		PopupItemDetailCamera popup = PopupItemDetailCamera.Instantiate();
		popup.Show(strId, iCount);
	}

	/// <summary>
	/// Collects checked rows that have data and are not yet sent. Rows come from the search results
	/// when the invite text field holds text, otherwise from the invite list. Their hub uids are
	/// comma-joined (three rows give "101,205,307") and sent as one invitation. With nothing to
	/// send, the invite-all button is hidden.
	/// </summary>
	private void OnInviteFriendAll()
	{
		PluginManager.LockInputTimer(0.1f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		m_listFBInvitation = new List<PopupFriendV2InviteItem>();
		m_listHubInvitation = new List<PopupFriendV2InviteItem>();

		string hub_uids = string.Empty;
		if (m_textFieldForInvite.Text.Length > 0)
		{
			foreach (PopupFriendV2InviteItem btnItem in m_resSearchInviteItems)
			{
				if (!btnItem.IsChecked() || btnItem.GetData() == null || btnItem.GetData().send == true)
					continue;

				if (hub_uids.Length > 0) hub_uids += ",";
				hub_uids += btnItem.GetData().hub_uid;
				m_listHubInvitation.Add(btnItem);
			}
		}
		else
		{
			foreach (PopupFriendV2InviteItem btnItem in m_realInviteItems)
			{
				if (!btnItem.IsChecked() || btnItem.GetData() == null || btnItem.GetData().send == true)
					continue;

				if (hub_uids.Length > 0) hub_uids += ",";
				hub_uids += btnItem.GetData().hub_uid;
				m_listHubInvitation.Add(btnItem);
			}
		}

		if (hub_uids != string.Empty)
		{
			if (D.L) Debug.Log("OnInviteFriendAll: hub_uids=" + hub_uids);
			SendInvitePacketForHub(hub_uids);
		}
		else
		{
			ShowBtnInvitationAll(false);
		}
	}

	/// <summary>
	/// On success, shows a popup, marks each invited row as complete and lowers the checked count
	/// by the number sent. It then clears the invite text field and the row list and hides the
	/// invite-all button. On failure only a popup is shown; the rows stay checked.
	/// </summary>
	private void SendInvitePacketForHub(string hub_uids)
	{
		string msg = Localization.Get("#InvitationMsg");
		Hub2Manager.Instance.Request_invitation_hub(hub_uids, msg, (bool isSuccess) =>
		{
			if (isSuccess)
			{
				ShowPopup("#InviteHubFriendSuccess", DelegateCommand);
				foreach (PopupFriendV2InviteItem btnItem in m_listHubInvitation)
				{
					btnItem.SendInvitationCompletePacket();
				}

				m_iSelectItemCnt -= m_listHubInvitation.Count;

				m_textFieldForInvite.Text = string.Empty;
				m_listHubInvitation.Clear();

				if (D.L) Debug.LogWarning("Request_invitation_hub success.");

				ShowBtnInvitationAll(false);
			}
			else
			{
				if (D.L) Debug.LogWarning("Request_invitation_hub fail.");
				PopupCamera.InstantiateSimple("#InviteHubFriendsFail");
			}
		});
	}

	/// <summary>
	/// Drops the user from the recommendations whatever `remove_data` is, rebuilds the add list and
	/// restores its previous scroll position.
	/// </summary>
	private void OnAddFriendUpdate(PopupFriendV2AddItem info, bool remove_data)
	{
		int index = info.GetIndex();
		long hub_uid = info.GetData().hub_uid;
		if (D.L) Debug.Log("OnAddFriendUpdate idx : index=" + index + ", hub_uid=" + hub_uid + ", remove_data=" + remove_data);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		m_mapRecommendUser.Remove(hub_uid);

		float fScroll = m_listAdd.ScrollPosition;
		SetAddFriendList();
		m_listAdd.ScrollPosition = fScroll;
		m_listAdd.UpdateCamera();
	}

	/// <summary>
	/// Asks the game server to delete the relationship; on success removes the uid from all three
	/// friend maps, removes the row and refreshes the new-request mark. The hub reject call is sent
	/// last and its result is ignored.
	/// </summary>
	private void OnRejectFriend(PopupFriendV2ReceivedItem info)
	{
		if (D.L) Debug.Log("OnRejectFriend idx : " + info.GetIndex());
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		FriendV4Info data = info.GetData();

		FishingReqFriendV4Del req = new FishingReqFriendV4Del();
		req.m_nFriendHubUID = data.hub_uid;
		PhpManager.Instance.SendRequest(req, (FishingResFriendV4Del res) =>
			{
				if (res.IsReturnFail)
				{
					PopupCamera.ShowProtocolErrorMsg(res);
					return;
				}

				UserInfo.MapFriendV4.Remove(data.hub_uid);
				UserInfo.MapFriendV4Req.Remove(data.hub_uid);
				UserInfo.MapFriendV4Res.Remove(data.hub_uid);

				float fScroll = m_listAdd.ScrollPosition;
				RemoveFriendInReceivedList(info.GetIndex());
				m_listAdd.ScrollPosition = fScroll;
				m_listAdd.UpdateCamera();

				UpdateNewMark();

				Hub2Manager.Instance.Request_FriendRejectRequest(data.hub_uid, (bool success) =>
				{
				});
			});
	}

	/// <summary>
	/// Locks input and shows loading around the accept request. Return code -4 removes the user
	/// from every map and the list before the error message is shown. Success copies send date,
	/// points, guild and pearl data from the reply into the entry. It then moves the entry from the
	/// incoming map to the friend map and removes its row; the hub friend request is sent without
	/// checking its result.
	/// </summary>
	private void OnAcceptFriend(PopupFriendV2ReceivedItem info)
	{
		if (D.L) Debug.Log("OnAcceptFriend idx : " + info.GetIndex());
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		FriendV4Info data = info.GetData();

		FishingReqFriendV4Accept req = new FishingReqFriendV4Accept();
		req.m_nFriendHubUID = data.hub_uid;

		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();
		PhpManager.Instance.SendRequest(req, (FishingResFriendV4Accept res) =>
		{
			UIManager.SafeUnlockInput();
			PluginManager.Instance.HideLoading();

			if (res.IsReturnFail)
			{
				if (res.ReturnCode() == -4)
				{
					UserInfo.MapFriendV4.Remove(data.hub_uid);
					UserInfo.MapFriendV4Req.Remove(data.hub_uid);
					UserInfo.MapFriendV4Res.Remove(data.hub_uid);

					RemoveFriendInReceivedList(info.GetIndex());
					if (PopupFriendV3Camera.Instance != null)
					{
						PopupFriendV3Camera.Instance.ResetPrevPage();
					}
					UpdateNewMark();
				}
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}

			PopupCamera.InstantiateSimple("#AcceptFriend");

			Hub2Manager.Instance.Request_FriendRequest(data.hub_uid, true, (bool success_on_hub, bool success1) =>
			{
			});

			// The reply's remaining send time is turned into an absolute date for the friend
			// entry.
			data.date_send = UnityUtil.GetLeftTimeDate(res.m_iLeftTimeSend);
			data.point = res.m_iPoint;
			data.guild_name = res.m_strGuildName;
			data.main_pearl.Set(res.m_mainPearl);
			UserInfo.MapFriendV4[data.hub_uid] = data;
			UserInfo.MapFriendV4Res.Remove(data.hub_uid);

			RemoveFriendInReceivedList(info.GetIndex());

			if (PopupFriendV3Camera.Instance != null)
			{
				PopupFriendV3Camera.Instance.ResetPrevPage();
			}

			UpdateNewMark();
		});
	}

	/// <summary>
	/// Finds the first row with this hub uid and removes it by that row's stored index, which must
	/// equal its position in `m_realAddItems`.
	/// </summary>
	public void RemoveFriendInAddList(long hub_uid)
	{
		for (int i = 0; i < m_realAddItems.Count; i++)
		{
			if (m_realAddItems[i].GetData().hub_uid != hub_uid)
				continue;

			int iIdx = m_realAddItems[i].GetIndex();
			RemoveFriendInAddList(iIdx);
			return;
		}
	}

	/// <summary>
	/// Decrements the stored index of the row at `iIdx` and of every row after it, then removes
	/// position `iIdx` from the list widget and from `m_realAddItems`. Removing index 2 of rows 0
	/// to 4 leaves the former rows 3 and 4 as 2 and 3.
	/// </summary>
	private void RemoveFriendInAddList(int iIdx)
	{
		int iIndex = 0;
		for (int i = iIdx; i < m_realAddItems.Count; i++)
		{
			iIndex = m_realAddItems[i].GetIndex() - 1;
			m_realAddItems[i].SetIndex(iIndex);
		}

		m_listAdd.RemoveItem(iIdx, true);
		m_realAddItems.RemoveAt(iIdx);
	}

	/// <summary>
	/// Same index shift as the add list, but the removal is skipped when the list widget has no row
	/// at `iIdx`; the empty label is updated either way.
	/// </summary>
	private void RemoveFriendInReceivedList(int iIdx)
	{
		int iIndex = 0;
		for (int i = iIdx; i < m_realReceivedItems.Count; i++)
		{
			iIndex = m_realReceivedItems[i].GetIndex() - 1;
			m_realReceivedItems[i].SetIndex(iIndex);
		}

		if (m_listReceived.Count > iIdx)
		{
			m_listReceived.RemoveItem(iIdx, true);
			m_realReceivedItems.RemoveAt(iIdx);
		}

		m_textReceiveEmpty.gameObject.SetActive(m_realReceivedItems.Count <= 0);
	}

	/// <summary>
	/// `m_realInviteItems` holds the friend rows plus the trailing more row, so equal counts here
	/// mean every invitation entry already has a row. The more row is removed, and rows are added
	/// up to five at a time: 4 rows with 12 entries grow to 9, and 4 rows with 7 entries grow to 7.
	/// A new more row is then added if still needed, and the list scrolls to position `iMax`.
	/// </summary>
	private void OnMoreFriends()
	{
		if (D.L) Debug.Log("OnMoreFriends, data=" + m_listInvitationData.Count + ", show=" + m_realInviteItems.Count);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		if (m_listInvitationData.Count == m_realInviteItems.Count - 1)
		{
			if (D.L) Debug.LogError("No exist more friends");
			return;
		}

		int i = m_listInvite.Count - 1;
		m_listInvite.RemoveItem(i, true);

		i = m_realInviteItems.Count - 1;
		m_realInviteItems.RemoveAt(i);

		int iMax = 0;
		if (m_realInviteItems.Count + 5 < m_listInvitationData.Count)
		{
			iMax = m_realInviteItems.Count + 5;
		}
		else
		{
			iMax = m_listInvitationData.Count;
		}

		if (D.L) Debug.Log("m_realInviteItems.Count : " + m_realInviteItems.Count);
		if (D.L) Debug.Log("m_listInvitationData.Count : " + m_listInvitationData.Count);
		if (D.L) Debug.Log("iMax : " + iMax);

		bool bInviteQuest = QuestInfo.Instance.CheckDoingQuestCategory(QuestAndAchievementCommon.PerformCategory_FriendInvite);

		for (i = m_realInviteItems.Count; i < iMax; i++)
		{
			IUIListObject item = m_listInvite.CreateItem(m_itemInvite.gameObject);
			PopupFriendV2InviteItem info = item.gameObject.GetComponent<PopupFriendV2InviteItem>();
			info.m_delSelectItem = DelegateSelectInvitationItem;
			info.m_delInviteAfter = DelegateInvitationAfter;
			info.SetInviteQuest(bInviteQuest);
			info.Set(i, m_listInvitationData[i], false);
			info.ChangeUIState(FriendUIState.Invite);
			m_realInviteItems.Add(info);
		}

		// 더보기 버튼 추가
		AddMoreFriendBtn(i);
		m_listInvite.UpdateCamera();
		m_listInvite.ScrollToItem(i, 0.1f);
	}

	/// <summary>
	/// Generic one-button popup with a no-op hide callback; its command delegate receives the
	/// button result.
	/// </summary>
	public void ShowPopup(string msg, PopupCamera.DelegateCommand delCommand)
	{
		PopupCamera popup = PopupCamera.Instantiate();
		popup.m_delegateHide = (PopupCamera popup2) => { };
		popup.m_delegateCommand = delCommand;
		popup.m_buttonYes.Text = Localization.Get("#QuestDone_OK");
		popup.m_textContents.LocalizedText = msg;
		popup.Show();
	}

	/// <summary>
	/// Closes the popup whichever button was pressed.
	/// </summary>
	private void DelegateCommand(PopupCamera popup, bool yes)
	{
		popup.Hide();
	}
	#endregion

	/// <summary>
	/// Recommendation entry with an ordering key; `Compare` sorts ascending by `sort_id` and
	/// returns 0 for equal keys.
	/// </summary>
	private class FriendV4InfoForSort : FriendV4Info
	{
		public int sort_id;

		public static int Compare(FriendV4InfoForSort a, FriendV4InfoForSort b)
		{
			if (a.sort_id > b.sort_id)
				return 1;

			if (a.sort_id == b.sort_id)
				return 0;

			return -1;
		}
	}
}
