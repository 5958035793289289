/*
 * Drives the guild management popup: a four-tab panel for guild info, members, buffs and battle
 * info, plus buttons for aquarium, master, storage, shop, ranking and delete/withdraw. Show
 * fetches member data from the server, then hands the popup to PopupPriorityManager; ShowNow runs
 * ShowAfter, which fills texts, fades in the black backdrop, brings in the panel and subscribes to
 * guild "new" events. Hide runs HideAfter, which reverses this and destroys the object. One
 * instance is kept in the static m_PopupGuildMgr, and the three "new" badges are created lazily
 * and cached together with their on/off flags.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class PopupGuildMgrCamera : MonoBehaviour, IPopupCamera
{
	public UIPanel m_panel;

	public UIButton m_buttonYes;

	public SpriteRoot m_imgBlack;

	public UITabButtonCtrl m_TabCtrlGuild;

	/// <summary>
	/// Tab button roots. Index 0 holds the join-request badge and index 2 holds the buff badge.
	/// </summary>
	public Transform[] m_tmTabBtns;
	/// <summary>
	/// Tab content roots, switched by ChangeTabObjs with modulo 4. Index 0 holds the info panel's
	/// button texts, and index 1 holds the member count and delete/withdraw button.
	/// </summary>
	public Transform[] m_tmTabs;
	public GuildInfoPanel m_GuildInfoPanel;
	public GuildMemberPanel m_GuildMemberPanel;
	public GuildBuffPanel m_GuildBuffPanel;
	public GuildBattleMatchPanel m_GuildMatchPanel;

	public Transform m_tmBtnMaster;
	public Transform m_tmBtnGuildShop;

	//warnning popup
	private PopupCamera m_warnigPopup = null;

	/// <summary>
	/// Selected tab index, 0 by default. Start passes it to the tab control, and the event handler
	/// reads it to see whether the buff tab (2) is open.
	/// </summary>
	private int m_iCurrentTap;

	public delegate void DelegateHide(PopupGuildMgrCamera popup);

	/// <summary>
	/// Called after the panel is dismissed, in both HideAfter and HideForce.
	/// </summary>
	public PopupCashV2Camera.DelegateClose m_delegateClose = delegate() { };

	public delegate void DelegateCheck();
	public delegate void DelegateCommand(PopupGuildMgrCamera popup, bool yes);

	public DelegateCommand m_delegateCommand = delegate(PopupGuildMgrCamera a, bool b) { };

	public delegate void DelegateComfirm(bool bYes);

	public class PopupScorllItem
	{
		public GameObject m_gameObj;
		public float m_fOldY = -9999f;
	}

	// --- for BlockInput

	private bool m_bBlockDeviceInput = false;
	/// <summary>
	/// When set through SetBlockDeviceInput, OnEscape plays its sound but does not close the popup.
	/// </summary>
	public bool BlockDeviceInput { get { return m_bBlockDeviceInput; } }

	// --- GuildMgr instance

	static public PopupGuildMgrCamera m_PopupGuildMgr = null;

	/// <summary>
	/// Keeps a second Show call from sending another member request while the popup is already
	/// shown.
	/// </summary>
	bool m_bShow = false;

	/// <summary>
	/// Drives the half-transparent black backdrop through DelegateAniBlack.
	/// </summary>
	TimeAnimation m_aniBlack = TimeAnimation.Empty;

	/// <summary>
	/// Set true only in OnAqua, just before the aquarium scene loads, and reset to false at the
	/// start of Show.
	/// </summary>
	static private bool s_bGuildMgrOpen = false;
	static public bool IsGuildMgrOpen 
	{ 
		get { return s_bGuildMgrOpen; } 
	}

	/// <summary>
	/// Last member count seen. Because it starts at -1, the first UpdateMemberListUI call always
	/// rebuilds the list.
	/// </summary>
	int m_iCurentMember = -1;
	/// <summary>
	/// Each badge keeps a cached flag and a lazily loaded object, so the Set*New methods return
	/// early when the state is unchanged.
	/// </summary>
	bool m_bNewBuff = false;
	GameObject m_objNewBuff = null;

	bool m_bNewRequest = false;
	GameObject m_objNewRequestOnTab = null;
	GameObject m_objNewRequestOnMaster = null;

	bool m_bShowUnlock = false;
	GameObject m_objNewShopUnlock = null;

	/// <summary>
	/// Animation callback. The backdrop alpha is half the animated value, so a value of 1 gives
	/// alpha 0.5. The backdrop is stretched to 1.1 times full size and enabled when showing begins,
	/// and disabled when hiding ends.
	/// </summary>
	void DelegateAniBlack( float v, TimeAnimation.Ani ani )
	{
		m_imgBlack.Color = new Color(1, 1, 1, v*0.5f);
		if( TimeAnimation.Ani.BeginShow == ani )
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if( TimeAnimation.Ani.EndHide == ani )
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}
	
	/// <summary>
	/// Back-key handler. It is ignored while device input is blocked.
	/// </summary>
	public void OnEscape()
	{
		if(D.L) Debug.Log("OnEscape");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		if( m_bBlockDeviceInput == false )
			OnClose();
	}

	static public bool IsExist()
	{
		if( m_PopupGuildMgr != null )
			return true;
		return false;
	}

	/// <summary>
	/// HideJust puts the backdrop into its hidden state at once, so nothing shows before ShowAfter
	/// fades it in.
	/// </summary>
	void Awake()
	{
		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
		UnityUtil.SetButtonScript(this);

		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
	}

	/// <summary>
	/// Sets up the tab control with four localized labels and a callback, then activates the
	/// content for the starting tab.
	/// </summary>
	void Start()
	{
		if (m_TabCtrlGuild != null)
		{
			string[] tabNames = new string[] { "#GUILD_INFO", "#GUILD_MEMBER", "#GUILD_BUF", "#GUILD_BATTLE_INFO" };

			m_TabCtrlGuild.Init(m_iCurrentTap, new UITabButtonCtrl.DelegateTapEventAfter(OnTapEventAfter), tabNames);

			m_TabCtrlGuild.ResizeByLineCount(2);
			m_TabCtrlGuild.SetTextColor(new Color(1f, 1f, 1f), new Color(38f / 255f, 94f / 255f, 148f / 255f));
			ChangeTabObjs(m_iCurrentTap);
		}
	}


	/// <summary>
	/// Fills localized texts and panel data. It is called from ShowAfter before the panel is
	/// brought in. It returns early only when the tab array itself is missing.
	/// </summary>
	void InitText()
	{
		if (null == m_tmTabs)
			return;

		if (null != m_tmTabs[0])
		{
			UnityUtil.SetChildObjText(m_tmTabs[0], "GuildInfoPanel/Tm_Parent/Tm_GuildInfoPanel/0_BOTTOM_IMG_BG/BTN_GUILD_0_AQUA/control_text", "#GUILD_AQUA", true, true);
			UnityUtil.SetChildObjText(m_tmTabs[0], "GuildInfoPanel/Tm_Parent/Tm_GuildInfoPanel/0_BOTTOM_IMG_BG/BTN_GUILD_1_MASTER/control_text", "#USER_SEARCH", true ,true);
			UnityUtil.SetChildObjText(m_tmTabs[0], "GuildInfoPanel/Tm_Parent/Tm_GuildInfoPanel/0_BOTTOM_IMG_BG/BTN_GUILD_2_STORAGE/control_text", "#GUILD_STORAGE", true, true);
			UnityUtil.SetChildObjText(m_tmTabs[0], "GuildInfoPanel/Tm_Parent/Tm_GuildInfoPanel/0_BOTTOM_IMG_BG/BTN_GUILD_3_SHOP/control_text", "#GUILD_SHOP", true, true);
			UnityUtil.SetChildObjText(m_tmTabs[0], "GuildInfoPanel/Tm_Parent/Tm_GuildInfoPanel/0_BOTTOM_IMG_BG/BTN_GUILD_4_RANKING/control_text", "#GUILD_RANKING", true ,true);
		}

		if (null != m_tmTabs[1])
		{
			UpdateGuildDeleteBtnText();
		}

		if (null != m_GuildMemberPanel)
		{
			m_GuildMemberPanel.InitUI();
		}

		// Info and battle panels are filled only when guild data exists. The edit callback keeps
		// the battle panel's emblem in step with edits made in the info panel.
		if (null != GuildInfo.Data)
		{
			if (null != m_GuildInfoPanel)
			{
				m_GuildInfoPanel.SetData(GuildInfo.Data, GuildInfo.GetMyMemberGrade());
				m_GuildInfoPanel.SetDelegateEditAfter(delegate(FishingGuild data)
				{
					if (null != m_GuildMatchPanel)
						m_GuildMatchPanel.UpdateEmblem(data);
				});
			}

			if (null != m_GuildMatchPanel)
			{
				m_GuildMatchPanel.Init(GuildInfo.Data);
			}
		}

		// Routes the OK button to OnClose, which hides the popup.
		if (null != m_buttonYes)
		{
			m_buttonYes.scriptWithMethodToInvoke = this;
			m_buttonYes.methodToInvoke = "OnClose";
			m_buttonYes.LocalizedText = "#ButtonOK";
		}

		UpdateMemberListUI();
	}

	/// <summary>
	/// Grade 400 gets the remove label, and any other grade gets the withdraw label. This matches
	/// the branch OnGuildDelete takes.
	/// </summary>
	void UpdateGuildDeleteBtnText()
	{
		if (400 == GuildInfo.GetMyMemberGrade())
		{
			UnityUtil.SetChildObjText(m_tmTabs[1], "Btn_Guild_Delete/control_text", "#GuildSearch_Member_Remove", true, true);
		}
		else
		{
			UnityUtil.SetChildObjText(m_tmTabs[1], "Btn_Guild_Delete/control_text", "#GuildSearch_Member_Withdraw", true, true);
		}
	}

	/// <summary>
	/// 길드 맴버리스트가 갱신 되야 하는 상황에서만 리프레쉬 함.(가입/탈퇴/강퇴/등업)
	/// 외에는 기존 UI 내에서 갱신
	/// </summary>
	void UpdateMemberListUI(bool bForce = false)
	{
		// Rebuilds only when the member count changed or a rebuild is forced. For example, an old
		// count of 5 and a new count of 5 without force does nothing, while 5 becoming 6 updates
		// the count text and the list.
		if (null == GuildInfo.Data)
			return;

		int iOldMember = m_iCurentMember;
		m_iCurentMember = GuildInfo.GetMemberCount(GuildInfo.Data);
		if(D.L) Debug.LogError("iOldMember = "+iOldMember+" m_iCurentMember = "+m_iCurentMember);

		if (iOldMember != m_iCurentMember || bForce)
		{
			UpdateTotalMemberCount(m_iCurentMember);
			UpdateMemberList();
		}
	}

	/// <summary>
	/// Builds a fresh list from GuildInfo.Data, skipping every member whose grade is 100 or lower,
	/// and passes it with the click callback to the member panel.
	/// </summary>
	void UpdateMemberList()
	{
		if (null == GuildInfo.Data)
			return;

		if (null != m_GuildMemberPanel)
		{
			List<FishingGuildMember> lstMembers = new List<FishingGuildMember>();

			for (int i = 0; i < GuildInfo.Data.m_listMember.Count; ++i)
			{
				FishingGuildMember data = GuildInfo.Data.m_listMember[i];

				if (data.m_iGrade <= 100)
					continue;

				lstMembers.Add(data);
			}

			m_GuildMemberPanel.SetGuildMemberList(lstMembers, ClickDelegateWithData);
		}
	}

	/// <summary>
	/// Opens a user-info popup for the clicked member. Only viewers of grade 400 or 300 get the
	/// kick and grade-change callbacks attached.
	/// </summary>
	void ClickDelegateWithData(PopupGuildMemberItem item)
	{
		if (null != item)
		{
			PopupUserInfoCamera popup = PopupUserInfoCamera.Instantiate();
			if (null != popup)
			{
				if (GuildInfo.GetMyMemberGrade() == 400 || GuildInfo.GetMyMemberGrade() == 300)
				{
					popup.m_delGuildMemberOut = () => 
					{
						// Removes the member locally, then lets the count check decide whether to
						// rebuild the list.
						GuildInfo.RemoveMember(GuildInfo.Data, item.Data.m_nHubUID);
						UpdateMemberListUI();
					};

					popup.m_delGuildMemberGradeChange = (iGrade) => 
					{
						UpdateGuildDeleteBtnText();

						// A new grade of 400 closes the popup and forces a full rebuild. Any other
						// grade is written into the item's data and only that row is refreshed.
						if (iGrade == 400)
						{
							popup.Hide();
							UpdateMemberListUI(true);
						}
						else
						{
							item.Data.m_iGrade = iGrade;
							item.RefreshUI();
						}

						// If the viewer's own grade changed, the info panel is reset with the new
						// grade.
						if (null != GuildInfo.Data && null != m_GuildInfoPanel
							&& m_GuildInfoPanel.CurGradeMode != GuildInfo.GetMyMemberGrade() )
						{
							m_GuildInfoPanel.SetData(GuildInfo.Data, GuildInfo.GetMyMemberGrade());
						}
					};
				}

				if(D.L) Debug.LogError("ClickDelegateWithData item : " + item.Data.m_iGrade);
				
				popup.Init(PopupUserInfoCamera.UIType.GuildMemberInfo, GuildInfo.Data);
				popup.SetLevelText(item.Data.m_iLevel);
				popup.Show(item.Data.m_strHubID, item.Data.m_nHubUID);
			}
		}
	}

	/// <summary>
	/// Produces text such as label, space, "12/30", where the maximum comes from the guild level.
	/// </summary>
	void UpdateTotalMemberCount(int iTotalCount)
	{
		if (null == GuildInfo.Data)
			return;

		if (null != m_tmTabs[1])
		{
			string strText = Localization.Get("#MEMBER_COUNT") + " " + iTotalCount + "/" + GameData.GetGuildMaxMemberCount(GuildInfo.Data.m_iLevel);

			UnityUtil.SetChildObjText(m_tmTabs[1], "TEXT_MEMBER_COUNT", strText, true, true);
		}
	}

	/// <summary>
	/// Activates tab idx and hides the other three. For example, idx 1 turns on index 1 and turns
	/// off indices 2, 3 and 0. The buff panel gets OnShow only for tab 2 and OnHide otherwise.
	/// </summary>
	void ChangeTabObjs(int idx)
	{
		if (null != m_tmTabs && m_tmTabs.Length >= 3)
		{
			m_tmTabs[(idx + 0) % 4].gameObject.SetActive(true);
			m_tmTabs[(idx + 1) % 4].gameObject.SetActive(false);
			m_tmTabs[(idx + 2) % 4].gameObject.SetActive(false);
			m_tmTabs[(idx + 3) % 4].gameObject.SetActive(false);

			if (2 == idx )
			{
				if (null != m_GuildBuffPanel)
					m_GuildBuffPanel.OnShow();
			}
			else
			{
				if (null != m_GuildBuffPanel)
					m_GuildBuffPanel.OnHide();
			}
		}
	}

	/// <summary>
	/// Tab control callback. It refreshes the buttons, swaps the content, then stores the index the
	/// control reports as selected.
	/// </summary>
	void OnTapEventAfter(int idx)
	{
		if (null != m_TabCtrlGuild)
		{
			m_TabCtrlGuild.UpdateUI(idx);
			ChangeTabObjs(idx);
			m_iCurrentTap = m_TabCtrlGuild.SelectedIndex;
		}
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	void OnYes()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
	}

	void OnToolTipPress02()
	{
		if(D.L) Debug.LogError("OnToolTipPress02");
	}

	/// <summary>
	/// Locks input and shows loading while member info is requested. On failure the popup hides and
	/// shows the protocol error. On success it is queued with PopupPriorityManager rather than
	/// shown directly.
	/// </summary>
	public void Show()
	{
		if (m_bShow)
			return;
		m_bShow = true;

		s_bGuildMgrOpen = false;

		UIManager.instance.LockInput();
		PluginManager.Instance.ShowLoading();

		// Clears the accept and level-up "new" events before the request goes out.
		GuildInfo.RemoveGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_ACCEPT);
		GuildInfo.RemoveGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_LEVEL_UP);

		PhpManager.Instance.SendRequestGuildMemberInfo(GuildInfo.Data, (FishingResUsersInfo res2) =>
		{
			PluginManager.Instance.HideLoading();
			UIManager.instance.UnlockInput();

			if (res2.IsReturnFail)
			{
				if(D.L) Debug.LogError("FishingReqUsersInfo fail");
				Hide();
				PopupCamera.ShowProtocolErrorMsg(res2);
				return;
			}

			PopupPriorityManager.ShowRequest(this);
		});
	}

	/// <summary>
	/// Registers with the popup stack, then defers the real setup to ShowAfter by a small delay.
	/// </summary>
	public void ShowNow()
	{
		PopupCameraManager.Push( this, GetType().ToString() );
		StartCoroutine( ShowAfter( 0.01f ) );
	}

	/// <summary>
	/// Shows immediately without InitText, event subscription or badge checks.
	/// </summary>
	public void ShowForce()
	{
		PopupCameraManager.Push( this, GetType().ToString() );

		UnityUtil.SetRenderCamera(this);
		m_aniBlack.Show(true);
		m_panel.BringIn();
	}

	/// <summary>
	/// Immediate teardown using DestroyImmediate. Unlike HideAfter, it does not clear the singleton
	/// or unsubscribe; OnDestroy handles the unsubscription.
	/// </summary>
	public void HideForce()
	{
		PopupCameraManager.Pop(this);
		
		m_panel.Dismiss();
		m_aniBlack.Show(false);

		if( m_delegateClose != null )
			m_delegateClose();
		
		DestroyImmediate(gameObject);
	}


	void OnClose()
	{
		Hide();
	}

	/// <summary>
	/// Marks the manager as open and sets the topbar category before changing scene. The load is
	/// delayed 0.1 seconds by LoadLevelAquariumAfter.
	/// </summary>
	void OnAqua()
	{
		if(D.L) Debug.LogError("OnAqua");
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonGoAqua);

		s_bGuildMgrOpen = true;

		AquaInfo.m_eCategory = TopbarUICategory.Guild;
		StartCoroutine( LoadLevelAquariumAfter() );
	}

	IEnumerator LoadLevelAquariumAfter()
	{
		yield return new WaitForSeconds( 0.1f );
		UnityScene.GoAquarium();
	}

	/// <summary>
	/// Grade 400 or 300 opens the master popup, whose close flags a member-out event, re-checks the
	/// member count and refreshes badges. Other grades open the league search popup, whose close
	/// only refreshes badges.
	/// </summary>
	void OnMaster()
	{
		if(D.L) Debug.LogError("OnMaster");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		if( null == GuildInfo.Data )
			return;

		// 길드 마스터 or 길드 매니저
		if (GuildInfo.GetMyMemberGrade() == 400 || GuildInfo.GetMyMemberGrade() == 300)
		{
			PopupGuildMasterCamera popup = PopupGuildMasterCamera.Instantiate();
			if (null != popup)
			{
				popup.m_delegateClose = () => 
				{
					GuildInfo.SetGuildNewEventData(GuildInfo.eGUILD_NEW_TYPE.GUILD_MEMBER_OUT);

					UpdateMemberListUI();
					CheckNewMark();
				};

				popup.Show();
			}
		}
		else
		{
			PopupLeagueSearchCamera popup = PopupLeagueSearchCamera.Instantiate();

			popup.m_delegateClose = () =>
			{
				CheckNewMark();
			};

			popup.Show();
		}
	}

	/// <summary>
	/// If a user-request event is pending, member info is reloaded and the list force-rebuilt
	/// before func runs; func is skipped if the request fails. Without a pending event, func runs
	/// at once.
	/// </summary>
	void CheckReqJoinList(DelegateCheck func)
	{
		if (GuildInfo.IsGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.USER_REQ))
		{
			UIManager.instance.LockInput();
			PluginManager.Instance.ShowLoading();

			PhpManager.Instance.SendRequestGuildMemberInfo(GuildInfo.Data, (FishingResUsersInfo res2) =>
			{
				PluginManager.Instance.HideLoading();
				UIManager.instance.UnlockInput();
				UpdateMemberListUI(true);

				if (res2.IsReturnFail)
				{
					if(D.L) Debug.LogError("FishingReqUsersInfo fail");

					PopupCamera.ShowProtocolErrorMsg(res2);
					return;
				}

				func();
			});

		}
		else
		{
			func();
		}
	}


	/// <summary>
	/// Storage opens only when guild data is loaded.
	/// </summary>
	void OnStorage()
	{
		if(D.L) Debug.LogError("OnStorage");
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		if( null == GuildInfo.Data )
			return;

		PopupGuildStorageCamera.Instantiate().Show();
	}

	void OnShop()
	{
		GuildInfo.Teamwork.Show(null);
	}

	/// <summary>
	/// Shows loading, sends the ranking request and opens the ranking popup when the response
	/// arrives. No input lock is taken here.
	/// </summary>
	void OnRanking()
	{
		FishingReqGuildMemberRanking req = new FishingReqGuildMemberRanking();
		PluginManager.Instance.ShowLoading();
		PhpManager.Instance.SendRequest(req, (FishingResGuildMemberRanking res) =>
		{
			PluginManager.Instance.HideLoading();
			PopupGuildMemberRankingCamera popupGuild = PopupGuildMemberRankingCamera.Instantiate ();
			popupGuild.Init();
			popupGuild.Show ();
		});
	}

	/// <summary>
	/// Grade 400 goes to DeleteGuild and any other grade to WithdrawGuild.
	/// </summary>
	void OnGuildDelete()
	{
		if (null == GuildInfo.Data)
			return;

		if (null != m_warnigPopup)
			return;

		if(D.L) Debug.LogWarning("OnGuildDelete");
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		if (GuildInfo.GetMyMemberGrade() == 400)
		{
			DeleteGuild();
		}
		else
		{
			WithdrawGuild();
		}
	}

	/// <summary>
	/// Sends the leave request, with the guild-battle agreement flag set to agree. Return code -4
	/// asks for confirmation and, on yes, resends with the flag set to true. On success the
	/// withdraw event is set, the messenger is told, and closing the notice hides this popup.
	/// </summary>
	private void SendJoinReqCancel(bool agree)
	{
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();

		FishingReqGuildJoinReqCancel req = new FishingReqGuildJoinReqCancel();

		req.m_bAgressGuildBattle = agree;

		PhpManager.Instance.SendRequest(req, (FishingResGuildJoinReqCancel res) =>
		{
			UIManager.SafeUnlockInput();
			PluginManager.Instance.HideLoading();

			if (res.IsReturnFail)
			{
				if (res.m_iReturnCode == -4)
				{
					ShowPopupCamera("#Q_GuildJoinReqCancel_GuildBattle", (bool bYes) =>
					{
						if (!bYes)
							return;

						SendJoinReqCancel(true);
					}, null, true);
				}
				else
				{
					PopupCamera.ShowProtocolErrorMsg(res);
				}
				
				return;
			}

			GuildInfo.SetGuildNewEventData(GuildInfo.eGUILD_NEW_TYPE.GUILD_WITHDRAW);
			FishingMessenger.Instance.SendLeaveGuild();
			ShowPopupCamera(Localization.Get("#NOTICE_GUILD_WITHDRAW_COMPLETE"), (bool a) =>
			{
				Hide();
			}, null, false);
		});
	}

	/// <summary>
	/// Asks for confirmation first. Only a yes sends the leave request, initially with agree set to
	/// false.
	/// </summary>
	void WithdrawGuild()
	{
		PluginManager.LockInputTimer(0.5f);

		ShowPopupCamera("#GUILD_WITHDRAW_WARNNING", (bool bYes) =>
		{
			if (!bYes)
				return;

			SendJoinReqCancel(false);

		}, "#GuildSearch_Member_Withdraw");
	}

	/// <summary>
	/// Deletion is refused with an OK-only notice while the guild has more than one member.
	/// Otherwise a confirmation leads to the destroy request, then the messenger leave and delete
	/// event, then a notice whose close hides this popup.
	/// </summary>
	void DeleteGuild()
	{
		PluginManager.LockInputTimer(0.5f);

		if (GuildInfo.GetMemberCount(GuildInfo.Data) > 1)
		{
			ShowPopupCamera("#GUILD_DELETE_WARNNING02",
			                (bool bYes) =>
			{
			}, null, false);
			return;
		}

		ShowPopupCamera("#GUILD_DELETE_WARNNING", (bool bYes) =>
		{
			if (!bYes)
				return;

			UIManager.SafeLockInput();
			PluginManager.Instance.ShowLoading();

			FishingReqGuildDestroy req = new FishingReqGuildDestroy();

			PhpManager.Instance.SendRequest(req, (FishingResGuildDestroy res) =>
			{
				UIManager.SafeUnlockInput();
				PluginManager.Instance.HideLoading();

				if (res.IsReturnFail)
				{
					PopupCamera.ShowProtocolErrorMsg(res);
					return;
				}

				FishingMessenger.Instance.SendLeaveGuild();
				GuildInfo.SetGuildNewEventData(GuildInfo.eGUILD_NEW_TYPE.GUILD_DELETE);

				ShowPopupCamera(Localization.Get("#NOTICE_GUILD_DELETE_COMPLETE"), (bool a) =>
				{
					Hide();
				}, null, false);
			});
		}, "#GuildSearch_Member_Remove");
	}

	/// <summary>
	/// Generic notice or confirm dialog. The command hides the dialog before forwarding yes or no
	/// to func. With bclosebtn false only the yes button remains, and the title falls back to the
	/// notice title when none is given.
	/// </summary>
	private void ShowPopupCamera(string strMsg, DelegateComfirm func, string strTitle = null, bool bclosebtn = true)
	{
		PluginManager.LockInputTimer(0.5f);
		PopupCamera popup = PopupCamera.Instantiate();
		if (!bclosebtn) {
			popup.m_buttonNo.gameObject.SetActive (false);
		}
		popup.m_delegateHide = (PopupCamera a) =>
		{
		};

		popup.m_delegateCommand = (PopupCamera popup2, bool yes) =>
		{
			popup2.Hide();
			func(yes);
		};

		if (strTitle != null)
		{
			popup.m_textTitle.LocalizedText = strTitle;
		}
		else
		{
			popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
		}

		popup.m_buttonYes.LocalizedText = "#Error_Done";
		popup.m_textContents.LocalizedText = strMsg;

		popup.Show();
	}

	/// <summary>
	/// Teardown runs as a coroutine so the sound plays and one frame passes before destruction.
	/// </summary>
	public void Hide()
	{
		StartCoroutine( HideAfter() );
	}


	/// <summary>
	/// Texts are filled, then one frame is yielded before the camera, backdrop and panel come in.
	/// After that it subscribes to guild events, sets badges from current state and shows the
	/// first-enter tutorial once.
	/// </summary>
	IEnumerator ShowAfter( float delay )
	{
		yield return new WaitForSeconds(delay);

		InitText();
		yield return null;

		UnityUtil.SetRenderCamera(this);
		m_aniBlack.Show(true);
		m_panel.BringIn();


		GuildInfo.AddNewEventHandler(GuildNewEventHandler);
		CheckNewMark();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

		if( !GuildTutInfo.IsFinish("EV_GUILD_FE") )
		{
			GuildTutInfo.ShowFirstEnter();
		}
	}

	/// <summary>
	/// Pops from the popup stack, dismisses the panel, starts the backdrop fade-out, runs the close
	/// delegate and unsubscribes. It then destroys the object and clears the singleton and shown
	/// flag so Instantiate will load a fresh copy next time.
	/// </summary>
	IEnumerator HideAfter()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		yield return null;
		PopupCameraManager.Pop(this);

		m_panel.Dismiss();
		m_aniBlack.Show(false);
		
		if( m_delegateClose != null )
			m_delegateClose();

		GuildInfo.RemoveNewEventHandler(GuildNewEventHandler);


		Destroy(gameObject);

		m_PopupGuildMgr = null;
		m_bShow = false;
	}

	/// <summary>
	/// Hides the dialog and, on yes, opens the gold shop.
	/// </summary>
	void DelegatePopupGetMoreGold(PopupCamera popup, bool yes)
	{
		popup.Hide();
		if( yes )
		{
			PopupCashV2Camera popupCash = PopupCashV2Camera.InstantiateGoldShop();
			popupCash.m_delegateClose = delegate()
			{
	
			};

			popupCash.Show();
		}
	}

	/// <summary>
	/// Offers a path to the gold shop when that shop is enabled; otherwise it shows a plain
	/// message.
	/// </summary>
	public void Popup_BuyFail_NotEnoughGold()
	{
		if( PopupCashV2Camera.EnableGoldShop )
		{
			PopupCamera popup = PopupCamera.Instantiate();
			popup.m_delegateHide = delegate(PopupCamera a)
			{
			};

			popup.m_delegateCommand = DelegatePopupGetMoreGold;
			popup.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughGold";
			popup.m_buttonYes.LocalizedText = "#ButtonGetMoreGold";
			popup.Show();
		}
		else
		{
			PopupCamera.InstantiateSimple("#BuyWaitFail_NotEnoughGold");
		}
	}

	/// <summary>
	/// Returns the existing instance or loads the prefab. It returns null if the resource or its
	/// component is missing, destroying the spawned object in the second case so the singleton
	/// stays empty.
	/// </summary>
	static public PopupGuildMgrCamera Instantiate()
	{
		if (m_PopupGuildMgr == null)
		{
			UnityEngine.Object obj = Resources.Load("UI/PopupPanel/PopupGuildMgrCamera");

			if (null == obj)
			{
				if(D.L) Debug.LogError("Resources.Load(PopupGuildMgrCamera) fail");
				return null;
			}

			GameObject inst = GameObject.Instantiate(obj) as GameObject;

			m_PopupGuildMgr = inst.GetComponent<PopupGuildMgrCamera>();

			if (null == m_PopupGuildMgr)
			{
				if(D.L) Debug.LogError("Resources.Load(PopupGuildMgrCamera) -> GetComponent<PopupGuildMgrCamera>() fail");
				Destroy(inst);
				return null;
			}
		}
		return m_PopupGuildMgr;
	}

	public void SetBlockDeviceInput(bool inputBlock)
	{
		m_bBlockDeviceInput = inputBlock;
	}

	/// <summary>
	/// Sets all three badges from the current event state. The join-request badge also lights for a
	/// new guild search.
	/// </summary>
	void CheckNewMark()
	{
		bool bRequest = GuildInfo.IsGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.USER_REQ) || GuildTutInfo.IsGuildSearchNew();
		SetGuildJoinReqeustNew(bRequest);

		bool bUnlock = GuildInfo.IsGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_STORE_UNLOCK);
		SetGuildShopUnlockNew(bUnlock);

		bool bBuff = GuildInfo.IsGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_BUFF);
		SetGuildBuffNew(bBuff);
	}

	/// <summary>
	/// Clear only switches off the buff badge. A buff Add recomputes the badge and refreshes the
	/// buff panel if tab 2 is open. User-request or search events recompute the join badge, and
	/// store-unlock events follow Add versus any other command.
	/// </summary>
	void GuildNewEventHandler(System.Object sender, GuildNewEventArgs arg)
	{
		if (arg.Command == GuildNewEventArgs.CMD.Clear)
		{
			SetGuildBuffNew(false);
			return;
		}

		if (arg.NewType == GuildInfo.eGUILD_NEW_TYPE.GUILD_BUFF)
		{
			if (arg.Command == GuildNewEventArgs.CMD.Add)
			{
				bool bNew = GuildBuffChecker.CheckNewBuff();
				SetGuildBuffNew(bNew);

				if (m_iCurrentTap == 2)
					m_GuildBuffPanel.RefreshUI();
			}
			else if (arg.Command == GuildNewEventArgs.CMD.Remove)
			{
				SetGuildBuffNew(false);
			}
		}
		else if (arg.NewType == GuildInfo.eGUILD_NEW_TYPE.USER_REQ 
			|| arg.NewType == GuildInfo.eGUILD_NEW_TYPE.GUILD_SEARCH)
		{
			bool bNew = GuildInfo.IsGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.USER_REQ) || GuildTutInfo.IsGuildSearchNew();
			SetGuildJoinReqeustNew(bNew);
		}
		else if (arg.NewType == GuildInfo.eGUILD_NEW_TYPE.GUILD_STORE_UNLOCK)
		{
			if (arg.Command == GuildNewEventArgs.CMD.Add)
			{
				SetGuildShopUnlockNew(true);
			}
			else
			{
				SetGuildShopUnlockNew(false);
			}
		}
	}

	/// <summary>
	/// The badge is loaded on first use. If loading fails, the flag stays false so a later call
	/// will retry.
	/// </summary>
	void SetGuildBuffNew(bool bNewBuff)
	{
		if (m_bNewBuff == bNewBuff)
			return;

		if (m_objNewBuff == null)
		{
			m_objNewBuff = UnityUtil.LoadNewMark(m_tmTabBtns[2], new Vector3(13.3f, 6.0f, -1f));

			if (m_objNewBuff == null)
			{
				m_bNewBuff = false;
				return;
			}
		}

		GameObjectUtil.SmartActive(m_objNewBuff, bNewBuff);
		m_bNewBuff = bNewBuff;
	}

	/// <summary>
	/// Controls two badges, one on tab 0 and one on the master button, which share one flag. If
	/// either fails to load, both are hidden and the flag is reset so a later call can try again.
	/// </summary>
	void SetGuildJoinReqeustNew(bool bNewRequest)
	{
		if(D.L) Debug.LogError("SetGuildJoinReqeustNew " + bNewRequest);

		if (m_bNewRequest == bNewRequest)
			return;
		
		if (m_objNewRequestOnTab == null)
		{
			m_objNewRequestOnTab = UnityUtil.LoadNewMark(m_tmTabBtns[0], new Vector3(13.3f, 6.0f, -1f));
			
			if (m_objNewRequestOnTab == null)
			{
				if(D.L) Debug.LogError("SetGuildJoinReqeustNew() - LoadNewMark m_objNewRequestOnTab Failed.");
				
				m_bNewRequest = false;

				GameObjectUtil.SmartActive(m_objNewRequestOnTab, false);
				GameObjectUtil.SmartActive(m_objNewRequestOnMaster, false);
				return;
			}
		}

		if (m_objNewRequestOnMaster == null)
		{
			m_objNewRequestOnMaster = UnityUtil.LoadNewMark(m_tmBtnMaster, new Vector3(7f, 6.0f, -1f));

			if (m_objNewRequestOnMaster == null)
			{
				if(D.L) Debug.LogError("SetGuildJoinReqeustNew() - LoadNewMark m_objNewRequestOnMaster Failed.");

				m_bNewRequest = false;

				GameObjectUtil.SmartActive(m_objNewRequestOnTab, false);
				GameObjectUtil.SmartActive(m_objNewRequestOnMaster, false);
				return;
			}

			m_objNewRequestOnMaster.transform.localScale = Vector3.one * 1.1f;
		}
		
		GameObjectUtil.SmartActive(m_objNewRequestOnTab, bNewRequest);
		GameObjectUtil.SmartActive(m_objNewRequestOnMaster, bNewRequest);
		m_bNewRequest = bNewRequest;
	}

	/// <summary>
	/// Lazily loads the shop button's badge at 1.1 times scale and toggles it, resetting the flag
	/// when loading fails.
	/// </summary>
	void SetGuildShopUnlockNew(bool bShowUnlock)
	{
		if(D.L) Debug.LogError("SetGuildShopUnlockNew " + bShowUnlock);

		if (m_bShowUnlock == bShowUnlock)
			return;
		
		if (m_objNewShopUnlock == null)
		{
			m_objNewShopUnlock = UnityUtil.LoadNewMark(m_tmBtnGuildShop, new Vector3(9, 6.0f, -1f));
			
			if (m_objNewShopUnlock == null)
			{
				if(D.L) Debug.LogError("SetGuildShopUnlockNew() - LoadNewMark m_objNewShopUnlock Failed.");
								
				m_bShowUnlock = false;

				GameObjectUtil.SmartActive(m_objNewShopUnlock, false);
				return;
			}

			m_objNewShopUnlock.transform.localScale = Vector3.one * 1.1f;
		}

		GameObjectUtil.SmartActive(m_objNewShopUnlock, bShowUnlock);
		m_bShowUnlock = bShowUnlock;
	}

	/// <summary>
	/// Unsubscribes on any destruction path, including HideForce, which skips the unsubscription in
	/// HideAfter.
	/// </summary>
	void OnDestroy()
	{
		GuildInfo.RemoveNewEventHandler(GuildNewEventHandler);
	}
}
