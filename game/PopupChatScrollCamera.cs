/*
 * Runs a pop-up chat panel with two scrolling message lists, general and guild, and shows one at a
 * time by moving each group between display layers. A single static Instance is set in Awake and
 * cleared on destroy. Awake pre-fills each list with 17 blank rows. Show waits one frame, then
 * refreshes labels and rows from FishingChat and brings the panel in; Hide pops it from
 * PopupCameraManager, runs the close delegate and destroys the object. Typed messages pass a
 * per-message delay check and text filtering before going to the channel of the current tab, and
 * row lists grow up to 39 and shrink back toward 17 as message counts change.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupChatScrollCamera : MonoBehaviour,IPopupCamera {

	/// <summary>
	/// Set in Awake and cleared in OnDestroy and DestroyCamera; while it is non-null, Instantiate
	/// returns it instead of loading another prefab copy.
	/// </summary>
	public static PopupChatScrollCamera Instance = null;
	
	/// <summary>
	/// OnMsgCommit compares the committed text length against this only to write a log line.
	/// </summary>
	private const int MaxChatCharacter = 80;

	/// <summary>
	/// Blank rows created per list in Awake, and the floor the rearrange methods shrink to; with 5
	/// messages, 17 rows remain and the last 12 are shown empty.
	/// </summary>
	private const int EmptyItemInsertCnt = 17;
	/// <summary>
	/// Upper bound on rows the rearrange methods add; with 50 messages, rows are added only up to
	/// 39, so the sync methods fill just the first 39 messages.
	/// </summary>
	public const int MaxItemInsert = 39;
	private const int MaxNoticeItemInsert = 3;
	
	/// <summary>
	/// Time.realtimeSinceStartup of the last message that CheckMsgBlockTime accepted.
	/// </summary>
	private float	m_lastChatTime = 0;
	
	/// <summary>
	/// Check box state, written by UpdateCheckBox and OnCheckBox.
	/// </summary>
	private bool 	m_bCheck = false;
	/// <summary>
	/// True from ShowAfter's first frame until HideAfter; both sync methods return at once while it
	/// is false, and the guild-change callback switches tabs only while it is true.
	/// </summary>
	private bool	m_bShow = false;

	public GameObject m_chatScrollItem;

	public SpriteText m_textNoticeFixed;
	public SpriteText m_textNoticeUpdated;
	/// <summary>
	/// OFF is applied to both tab labels by ResetPanel, and ChangeState then colours the selected
	/// tab with ON.
	/// </summary>
	private UnityEngine.Color COLOR_TEXT_OFF = new UnityEngine.Color(0.15f,0.37f,0.58f);
	private UnityEngine.Color COLOR_TEXT_ON = Color.white;
	public SpriteText m_textChatWindowToggle;
	/// <summary>
	/// Shown by LowUserBlockChat for players below level 5; taps on it open a notice popup.
	/// </summary>
	public UIButton m_btnBlockInput;
	
	// chat tab widget
	public GameObject m_objGrpNormalChat;
	public UIButton m_btnNormalChat;
	public SpriteRoot m_imgNormalChat;
	public SpriteText m_textNormalChat;

	public GameObject m_objGrpGuildChat;
	public UIButton m_btnGuildChat;
	public SpriteRoot m_imgGuildChat;
	public SpriteText m_textGuildChat;
	
	public UIScrollList m_scrollNormalChat;
	public UIScrollList m_scrollGuildChat;

	public UITextField m_textChatField;
	public UITextField m_textChannelField;
	public GameObject m_objBtnChannelChange;
	public SpriteText m_textChannelInfo;
	public SpriteText m_textChatInfo;
	public UIButton m_btnCheckBox;
	public SpriteRoot m_imgCheck;

	/// <summary>
	/// Row components in display order; the sync methods give row i message i, so these lists set
	/// how many rows can show messages.
	/// </summary>
	private List<ChatScrollListItem>		listTextMesh_Normal = new List<ChatScrollListItem>();
	private List<ChatScrollListItem>		listTextMesh_Guild = new List<ChatScrollListItem>();
	
	/// <summary>
	/// Every row object created in each scroll, in creation order; the rearrange methods index
	/// these by row position when reusing or removing rows.
	/// </summary>
	private List<IUIListObject>				listCreatedObject = new List<IUIListObject>();
	private List<IUIListObject>				listCreatedGuildObject = new List<IUIListObject>();

	public UIPanel			m_panel;

	/// <summary>
	/// Starts at None so that the ChangeState(Normal) call at the end of Awake is not stopped by
	/// the same-state check.
	/// </summary>
	private ChatPanelState	m_state = ChatPanelState.None;

	/// <summary>
	/// Lets the very first message skip the delay comparison in CheckMsgBlockTime.
	/// </summary>
	private			bool	m_isFirstMsg = true;
	
	// popups
	private			PopupFishBookInfoCamera m_popupInfo = null;
	/// <summary>
	/// Created on the first focus of the channel field and dismissed when a channel is committed.
	/// </summary>
	private			PopupTooltipCamera m_popupChannelTip = null;
	
	public DelegateCommand	m_delCommand = null;
	/// <summary>
	/// Invoked by HideAfter after the panel is dismissed and before the object is destroyed.
	/// </summary>
	public DelegateClose		m_delClose = null;
	
	/// <summary>
	/// Sampled every frame in Update; a change from the previous frame's name triggers
	/// RepositionCamera.
	/// </summary>
	private string m_curSceneName;
	private string m_oldSceneName;

	public Camera GetCamera() { return GetComponent<Camera>(); }
	
	private void OnApplicationPause(bool paused)
	{
		if(D.L) Debug.Log("OnEscape");
		
		// lostFocus or IME transition area onScreenKeyboard out
		m_textChatField.LostFocus();
		m_textChannelField.LostFocus();

		// Pausing closes the popup completely, because Hide ends in destroying the object.
		Hide();
	}

	public void OnEscape()
	{
		if(D.L) Debug.Log("OnEscape");

		OnClose();
	}
	
	private void OnBack()
	{
		if(D.L) Debug.Log("OnBack");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		Hide();
	}
	
	private void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}
	
	private void OnDestroy()
	{
		// Clearing this makes the next Instantiate load a fresh prefab.
		Instance = null;
	}
	
	bool bFirstShow = false;

	// Use this for initialization
	private void Awake()
	{
		// Instance is assigned here rather than in Instantiate, so it is set as soon as the prefab
		// component wakes.
		Instance = this;
		UnityUtil.SetButtonScript(this);
		
		m_state = ChatPanelState.None;

		if(m_chatScrollItem == null)
		{
			if(D.L) Debug.LogError("m_chatScrollItem == null");
		}
		
		if(m_textChatField != null)
		{
			m_textChatField.type = TouchScreenKeyboardType.Default;
			// The channel field gets a number pad because OnChannelCommit accepts only integer
			// text.
			m_textChannelField.type = TouchScreenKeyboardType.NumberPad;
		}

		// Shows the input-blocking overlay when the player's level is under 5.
		LowUserBlockChat(UserInfo.Data.m_iLevel);

		// Commits on the chat field send messages; commits on the channel field request a channel
		// change.
		m_textChatField.SetFocusDelegate(OnFocus);
		m_textChatField.SetCommitDelegate(OnMsgCommit);
		m_textChatField.SetLostFocusDelegate(OnLostFocus);
		m_textChannelField.SetFocusDelegate(OnFocusChannel);
		m_textChannelField.SetCommitDelegate(OnChannelCommit);
	
		ResetLocalize();
		// Places the camera at the fixed position (500, -500, 0) and dismisses the panel until
		// Show brings it in.
		RepositionCamera();

		ChatScrollListItem item = null;
		
		// Each scroll gets 17 rows, each clipped against its own scroll, and each scroll's move
		// delegate re-clips all of that list's rows.
		for(int i = 0; i < EmptyItemInsertCnt; ++i)
		{
			IUIObject obj = m_scrollNormalChat.CreateItem(m_chatScrollItem);
			listCreatedObject.Add(obj as IUIListObject);
			// Names run Item-1 to Item-17, numbered by the created-object count after each add.
			obj.gameObject.name = "Item-" + listCreatedObject.Count;
			
			item = obj.gameObject.GetComponent<ChatScrollListItem>();
			item.SetDynamicText("");
			item.SetClippingArea(m_scrollNormalChat);
			item.UpdateClipping();
			m_scrollNormalChat.m_delegateMove = DelegateMove;
			listTextMesh_Normal.Add(item);

			obj = m_scrollGuildChat.CreateItem(m_chatScrollItem);
			listCreatedGuildObject.Add(obj as IUIListObject);
			obj.gameObject.name = "Item-" + listCreatedGuildObject.Count;
			
			item = obj.gameObject.GetComponent<ChatScrollListItem>();
			item.SetDynamicText("");
			item.SetClippingArea(m_scrollGuildChat);
			item.UpdateClipping();
			m_scrollGuildChat.m_delegateMove = DelegateGuildChatMove;
			listTextMesh_Guild.Add(item);
		}
		
		// Both names start equal so Update does not reposition the camera on the first frame.
		m_oldSceneName = m_curSceneName = UnityScene.CurrentSceneName;
		
		// Succeeds because m_state was set to None above, so the same-state guard does not return
		// early.
		ChangeState(ChatPanelState.Normal);
	}
	
	private FishingChatUI GetChatUI()
	{
		return FishingMessenger.Instance.GetFishingChatUI();
	}

	public void ResetLocalize()
	{
		m_textNormalChat.LocalizedText = "#Chat_Normal";
		m_textGuildChat.LocalizedText = "#Chat_Guild";
		// Converts the server channel number into the number shown to the player; a result of 0
		// means no channel yet and shows the connecting text instead.
		int clientChannel = ChatUIUtil.ChannelCodeSeverToClient(OptionInfo.eLanguage, FishingMessenger.ChannelNumber);
		if(clientChannel == 0)
			m_textChannelInfo.LocalizedText = "#Chat_NowConnecting";
		else
			m_textChannelInfo.LocalizedText = Localization.Get("#Chat_Channel", clientChannel);
		m_textChatInfo.LocalizedText = "#Chat_MessageInput";
		
		m_textNoticeFixed.LocalizedText = "#Chat_MessageWarning";
		m_textNoticeUpdated.LocalizedText = string.Empty;
		m_btnCheckBox.spriteText.LocalizedText = "#Chat_ChatWindow_Confirm";
		UpdateServerNotice();
	}

	/// <summary>
	/// Shows the running event's text with its remaining time if there is one, else the next
	/// event's notice with its start time, else nothing; Update calls this every frame while shown.
	/// </summary>
	public void UpdateServerNotice()
	{
		NoticeEventItem item = null;

		// Clearing first leaves the label empty when neither branch writes to it.
		m_textNoticeUpdated.LocalizedText = string.Empty;
			item = NoticeEventInfo.Instance.GetCurrentEventItem();
			if(item != null)
			{
				m_textNoticeUpdated.LocalizedText = Localization.Get("#Event_Display_00") + "\r\n" + NoticeEventInfo.Instance.strCurEventLeftTime;
			}
			else
			{
				string t = NoticeEventInfo.Instance.GetNextEventTime();
				if(t != null)
				{
					m_textNoticeUpdated.LocalizedText = Localization.Get(NoticeEventInfo.Instance.strCurEventLocal + "_Notice") + "\r\n" +
										Localization.Get("#Chat_NextEventStart") + " " + t;
				}
			}
	}
	
	/// <summary>
	/// Dismisses and pops immediately, then leaves the rest of the showing to ShowAfter.
	/// </summary>
	public void Show()
	{
		m_panel.Dismiss();
		PopupCameraManager.Pop(this);
		
		StartCoroutine(ShowAfter());
	}

	public void Hide()
	{
		StartCoroutine(HideAfter());
	}
	
	private IEnumerator ShowAfter()
	{
		// Everything below runs one frame after Show's Dismiss and Pop.
		yield return null;
		
		// Must be set before the sync calls, which return at once while m_bShow is false.
		m_bShow = true;
		
		gameObject.SetActive(true);

		ResetLocalize();
		InitCheckBox();
		
		SyncChatListItem();
		SyncGuildChatListItem();
	
		// If the state is already Normal, ChangeState returns early; the guild group stays hidden
		// because SyncGuildChatListItem hides it whenever the normal tab is active.
		ChangeToNormalTab();
		
		m_panel.BringIn();
		PopupCameraManager.Push(this, this.GetType().ToString());

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

		// create object for ending clipping
		yield return new WaitForSeconds(0.3f);

		// Clipping areas are assigned again to every row 0.3 s after the panel starts coming in,
		// then both move delegates re-clip all rows.
		foreach(ChatScrollListItem item in listTextMesh_Normal)
		{
			item.SetClippingArea(m_scrollNormalChat);
		}
		foreach(ChatScrollListItem item in listTextMesh_Guild)
		{
			item.SetClippingArea(m_scrollGuildChat);
		}
		
		DelegateMove();
		DelegateGuildChatMove();
	}
	
	private IEnumerator HideAfter()
	{
		// Pop runs before the one-frame wait; the close delegate runs after m_bShow is cleared,
		// and destroying the object last also triggers OnDestroy, which clears Instance.
		PopupCameraManager.Pop(this);
		yield return null;
		
		m_panel.Dismiss();
		
		m_bShow = false;
		
		if(m_delClose != null)
			m_delClose();
		
		Destroy(gameObject);
	}

	public void RepositionCamera()
	{
		// Called from Awake and whenever Update sees the scene name change.
		m_panel.Dismiss();

		transform.position = new Vector3(500.0f, -500.0f, 0.0f);
	}

	/// <summary>
	/// Clears the close delegate and Instance, then destroys the object directly without going
	/// through HideAfter, so neither the close delegate nor PopupCameraManager.Pop runs.
	/// </summary>
	public static void DestroyCamera()
	{
		if(Instance == null)
			return;
		
		if(Instance.m_delClose != null)
			Instance.m_delClose = null;
		
		PopupChatScrollCamera temp = PopupChatScrollCamera.Instance;
		PopupChatScrollCamera.Instance = null;
		Destroy(temp.gameObject);
	}

	/// <summary>
	/// If the loaded prefab lacks this component, the new object is destroyed and null is returned;
	/// Instance itself is set by the new object's Awake.
	/// </summary>
	public static PopupChatScrollCamera Instantiate()
	{
		if(Instance != null)
			return Instance;

		UnityEngine.Object prefab = Resources.Load("UI/PopupPanel/PopupChatScrollCamera");
		GameObject obj = Instantiate(prefab) as GameObject;
		
		PopupChatScrollCamera temp = obj.GetComponent<PopupChatScrollCamera>();
		if(null == temp)
		{
			if(D.L) Debug.LogError("Resources.Load(PopupChatScrollCamera) -> GetComponent<PopupChatScrollCamera>() fail");
			Destroy(obj);
			return null;
		}

		return temp;
	}
	
	private void InitCheckBox()
	{
		// ChatMiniBarToggle 옵션값이 있으면 그거 참조
		if(UserInfo.GetFirstEnter("ChatMiniBarToggle") != null)
		{
			// The stored option is a string: "true" or "false" set the chat bar toggle, any other
			// stored value leaves it as it is, and with nothing stored the toggle is turned on.
			if(UserInfo.GetFirstEnter("ChatMiniBarToggle") == "true")
			{
				FishingMessenger.Instance.GetFishingChatUI().SetChatBarToggleActive(true);
			}
			else if(UserInfo.GetFirstEnter("ChatMiniBarToggle") == "false")
			{
				FishingMessenger.Instance.GetFishingChatUI().SetChatBarToggleActive(false);
			}
		}
		else // 없으면 기본값으로 체크박스 검사
		{
			FishingMessenger.Instance.GetFishingChatUI().SetChatBarToggleActive(true);
		}
	}
	
	public void ChangeToNormalTab()
	{
		ChangeState(ChatPanelState.Normal);
	}
	
	public void ChangeToGuildTab()
	{
		ChangeState(ChatPanelState.Guild);
	}
	
	/// <summary>
	/// Re-selecting the current tab does nothing. Otherwise ResetPanel first puts both tabs in the
	/// off state, then the chosen group moves to the input layer and its tab button is swapped for
	/// the selected image and coloured on.
	/// </summary>
	private void ChangeState(ChatPanelState state)
	{
		if(m_state == state)
		{
			if(D.L) Debug.Log("PopupMyInfoCamera.ChangeState - Same State!");
			return;
		}
	
		ResetPanel();
		
		switch(state)
		{
		case ChatPanelState.Normal:
			UnityUtil.SetLayerRecursively(m_objGrpNormalChat, UnityLayer.Show_Input);
			UnityUtil.SetLayerRecursively(m_objGrpGuildChat, UnityLayer.Hide);
			m_btnNormalChat.gameObject.SetActive(false);
			m_imgNormalChat.gameObject.SetActive(true);
			m_textNormalChat.Color = COLOR_TEXT_ON;
			
			// The channel search button is shown only while the normal tab is selected.
			UnityUtil.SetChildObjActive(transform, "Panel/BG_HEAD/ChannelSearchBtn", true);
			break;
			
		case ChatPanelState.Guild:
			UnityUtil.SetLayerRecursively(m_objGrpNormalChat, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_objGrpGuildChat, UnityLayer.Show_Input);
			m_btnGuildChat.gameObject.SetActive(false);
			m_imgGuildChat.gameObject.SetActive(true);
			m_textGuildChat.Color = COLOR_TEXT_ON;
			
			UnityUtil.SetChildObjActive(transform, "Panel/BG_HEAD/ChannelSearchBtn", false);
			break;
		}
		
		m_state = state;
	}
	
	private void ResetPanel()
	{
		// Hides both groups and restores both tab buttons; ChangeState then re-enables one side.
		UnityUtil.SetLayerRecursively(m_objGrpNormalChat, UnityLayer.Hide);
		m_btnNormalChat.gameObject.SetActive(true);
		m_imgNormalChat.gameObject.SetActive(false);
		m_textNormalChat.Color = COLOR_TEXT_OFF;
	
		UnityUtil.SetLayerRecursively(m_objGrpGuildChat, UnityLayer.Hide);
		m_btnGuildChat.gameObject.SetActive(true);
		m_imgGuildChat.gameObject.SetActive(false);
		m_textGuildChat.Color = COLOR_TEXT_OFF;
	}
	
	// button script
	private void OnChangeNormalChat()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		if(D.L) Debug.Log("OnChangeNormalChat");
		
		ChangeState(ChatPanelState.Normal);
	}

	private void OnChangeGuildChat()
	{
		if(D.L) Debug.Log("OnChangeGuildChat");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		// Without a guild, any joined guild channel is left, a notice is shown and the normal tab
		// is selected.
		if(GuildInfo.IsJoined() == false)
		{
			if(FishingMessengerInfo.m_iGuildChannel != 0)
			{
				FishingMessenger.Instance.SendLeaveGuild();
			}
			PopupCamera.InstantiateSimple("#GUILD_CHAT_NOTAPPROVE");
			ChangeToNormalTab();
			return;
		}
		// if guild channel not active, active guild channel without channel change msg
		// using connecting for clearing GuildChannel with no guild channel change message
		if(FishingMessengerInfo.m_iGuildChannel == 0 && (int)GuildInfo.GetGuild_UID() > 0)
		{
			UIManager.SafeLockInput();
			PluginManager.Instance.ShowLoading();
			// The callback always unlocks input and hides loading, but switches tabs only if the
			// popup is still shown, since it may have been hidden while waiting.
			FishingMessenger.Instance.GetFishingChatUI().SetChangeGuildDelegate(() => {
				UIManager.SafeUnlockInput();
				PluginManager.Instance.HideLoading();

				if(m_bShow)
					ChangeState(ChatPanelState.Guild);
			});
			FishingMessenger.Instance.SendChangeGuild((int)GuildInfo.GetGuild_UID());
		}
		else
		{
			ChangeState(ChatPanelState.Guild);
		}
	}

	private void OnFocus(UITextField field)
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		if(D.L) Debug.Log("focus");
	}

	private void OnFocusChannel(UITextField field)
	{
		string msg = Localization.Get("#Chat_ChannelRange_Info", 1000);

		// The tooltip is created only once; later focus events keep the existing reference.
		if(m_popupChannelTip == null)
		{
			m_popupChannelTip = GParticleCamera.ShowToolTip(msg, this.transform, TextAnchor.MiddleCenter);
		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		if(D.L) Debug.Log("focus");
	}

	private void OnLostFocus(UITextField field)
	{
		if(D.L) Debug.Log("OnLostFocus");
	}
	
	/// <summary>
	/// Accepted messages move m_lastChatTime forward, while rejected ones leave it unchanged, so
	/// repeated attempts during the wait do not extend it. On rejection, the wait notice goes into
	/// both the general and guild message streams and the input field is cleared.
	/// </summary>
	private bool CheckMsgBlockTime(float ChattingDelayTime)
	{
		if(m_isFirstMsg)	// first msg check
		{
			m_isFirstMsg = false;
			m_lastChatTime = Time.realtimeSinceStartup;
			return true;
		}
		
		float diff = Time.realtimeSinceStartup - m_lastChatTime;
		
		if(diff < ChattingDelayTime)
		{
			// Rounds the remaining wait up by truncating after adding one: with a delay of 3 and a
			// diff of 1.8, this gives (int)(1 + 1.2) = 2 seconds.
			int appendSecond = (int)(1.0f + (ChattingDelayTime - diff));
			string mesUi = Localization.Get("#Chat_BlockTime", appendSecond);
			
			FishingChat.ProcessNetworkMessage(mesUi);
			FishingChat.ProcessGuildNetworkMessage(mesUi);

			int insertionPoint = 0;
			m_textChatField.SetInputText(string.Empty, ref insertionPoint);
			return false;
		}
		
		m_lastChatTime = Time.realtimeSinceStartup;
		
		return true;
	}

	private void OnMsgCommit(IKeyFocusable control)
	{
		if(D.L) Debug.Log("OnMsgCommit");
		
		string s = (control as UITextField).RoughText;
		
		// Strips only one trailing newline: "hi\n" becomes "hi", and "hi\n\n" becomes "hi\n".
		int lineLastIndex = s.LastIndexOf("\n");
		if(lineLastIndex != -1 && lineLastIndex == s.Length - 1)
		{
			s = s.Remove(s.Length - 1, 1);
		}
		
		// Empty text is checked before the delay check, so a blank commit does not move
		// m_lastChatTime.
		if(s.Length == 0)
		{
			return;
		}

		if(CheckMsgBlockTime(FishingMessengerInfo.m_iHoldTime) == false)
		{
			return;
		}

		if(s.Length > MaxChatCharacter)
		{
			if(D.L) Debug.Log("over MaxChatCharacter : " + s.Length);
		}
		
		// The text passes through CharRangeLimiter.LimitCharRange and is then parsed as RichText;
		// only the GetPlainText result is sent.
		string text_noInjectionText = CharRangeLimiter.LimitCharRange(s);
				
		RichText text_noInject = new RichText(text_noInjectionText);
				
		string text_plain = text_noInject.GetPlainText();
		
		// The selected tab picks the destination; in the None state nothing is sent, but the field
		// is still cleared below.
		if(m_state == ChatPanelState.Normal)
		{
			FishingChatUI.SendUserChannelChat(UserInfo.HubID, UserInfo.HubUID, 
												text_plain, 
												FishingMessenger.Instance.LanguageCode.ToString());
		}
		else if(m_state == ChatPanelState.Guild)
		{
			FishingChatUI.SendUserGuildChat(UserInfo.HubID, UserInfo.HubUID, 
												text_plain,
												FishingMessenger.Instance.LanguageCode.ToString());
		}
		
		int insertionP = 0;
		control.SetInputText(string.Empty, ref insertionP);
	}
	
	private void OnChannelCommit(IKeyFocusable control)
	{
		if(m_popupChannelTip != null)	// textfield 오버레이 되는 듯
			m_popupChannelTip.OnEscape();
		
		if(D.L) Debug.Log("OnChannelCommit");

		int temp = 0;
		string s = (control as UITextField).RoughText;
		
		// Blank or non-numeric input returns early and stays in the field.
		s = s.Trim();
		
		if(s.Length == 0)
		{
			return;
		}
		if(int.TryParse(s, out temp) == false)
		{
			return;
		}
		
		// Clamps to 1 to 1000 (0 becomes 1, 5000 becomes 1000) before converting to the server
		// code for the current language.
		temp = Mathf.Clamp(temp, 1, 1000);
		
		FishingMessenger.Instance.SendChangeGroup(ChatUIUtil.ChannelCodeClientToServer(OptionInfo.eLanguage, temp));
		
		int insertionP = 0;
		control.SetInputText(string.Empty, ref insertionP);
	}
	
	/// <summary>
	/// Empty text passes through unchanged; unparsable text becomes the current ChannelNumber; the
	/// result is clamped to 1 to 1000, so "2000" returns "1000".
	/// </summary>
	private string OnCheckChannelValidation(UITextField field, string text, ref int insertionPoint)
	{
		if(D.L) Debug.Log("OnCheckChannelValidation");

		if(text.Length == 0)
			return text;
		
		int temp;
		if(int.TryParse(text, out temp) == false)
		{
			temp = FishingMessenger.ChannelNumber;
		}
		
		temp = Mathf.Clamp(temp, 1, 1000);
		
		return temp.ToString();
	}
	
	public UIScrollList GetNormalChatScroll()
	{
		return m_scrollNormalChat;
	}
	
	public UIScrollList GetGuildChatScroll()
	{
		return m_scrollGuildChat;
	}
	
	/// <summary>
	/// Set as the normal scroll's move delegate in Awake and called at the end of ShowAfter;
	/// re-clips every row in the list.
	/// </summary>
	private void DelegateMove()
	{
		//all update clipping
		foreach(ChatScrollListItem obj in listTextMesh_Normal)
		{
			obj.UpdateClipping();
		}
	}
	
	private void DelegateGuildChatMove()
	{
		//all update clipping
		foreach(ChatScrollListItem obj in listTextMesh_Guild)
		{
			obj.UpdateClipping();
		}
	}

	public void OnNothing(ChatScrollListItem info)
	{
		// Each click handler below returns early for rows whose world y lies outside the normal
		// chat scroll's visible band.
		if(CheckScrollListArea(info.transform.position) == false)
			return;

		if(D.L) Debug.Log("OnNothing");
	}
	
	public void OnClickUserId(ChatScrollListItem info)
	{
		if(CheckScrollListArea(info.transform.position) == false)
			return;

		if(D.L) Debug.Log("OnClickUserId");
		
		if(D.L) Debug.Log("user Id collision hub Id: " + info.HubID + ",hub UID: " + info.HubUID);

		// The player's own UID and UID 0 are both rejected before the user info popup opens.
		if(info.HubUID == UserInfo.HubUID)
		{
			if(D.L) Debug.LogError("OnClickUserId: my id");
			return;
		}
		
		if(info.HubUID == 0L)
		{
			if(D.L) Debug.LogError("OnClickUserId: invalid User UID.");
			return;
		}

		PopupUserInfoCamera info_camera = PopupUserInfoCamera.Instantiate();
		info_camera.Init(PopupUserInfoCamera.UIType.Info, null);
		info_camera.Show(info.HubID, info.HubUID);
	}
	
	public void OnClickMsg(ChatScrollListItem info)
	{
		if(CheckScrollListArea(info.transform.position) == false)
			return;
		
		if(D.L) Debug.Log("OnClickMsg");


		if(D.L) Debug.Log("msg collision");
	}
	
	public void OnEquipUpgradeInfo(ChatScrollListItem info)
	{
		if(CheckScrollListArea(info.transform.position) == false)
			return;
		
		if(D.L) Debug.Log("OnEquipUpgradeInfo");
	
		if(info == null || info.ItemData == null)
		{
			if(D.L) Debug.LogError("return OnEquipUpgradeInfo(info null or info.ItemData null)");
			return;
		}
		
		// Opens the rod option popup with the item id, attributes, upgrade and evolution grade
		// carried by the clicked row.
		PopupRodOptionCamera popup = PopupRodOptionCamera.Instantiate();
		popup.m_uitype = PopupRodOptionCamera.UIType.Gacha;
		popup.m_bShowUserEquip = true;
		popup.m_delegateEvent = (bool yes) => {
			return;
		};
		popup.m_item_id = info.ItemData.m_strItemID;
		popup.m_rodoption = info.ItemData.m_strAttr;
		popup.m_iUpgrade = info.ItemData.m_iUpgrade;
		popup.m_iEvoGrade = info.ItemData.m_iEvoGrade;
		popup.Show();
	}
	
	public void OnPointRankInfo(ChatScrollListItem info)
	{
		if(CheckScrollListArea(info.transform.position) == false)
			return;

		if(D.L) Debug.Log("OnPointRankInfo");

		PopupRankingCamera.InstantiateAndShow(() => {return;});
	}
	
	public void OnFishRankInfo(ChatScrollListItem info)
	{
		if(CheckScrollListArea(info.transform.position) == false)
			return;

		if(D.L) Debug.Log("OnFishRankInfo");

		OnRequestFishInfo(info.FishId);
	}
	
	public void UpdateChannelUI()
	{
		// Uses the same server-to-client channel mapping and connecting fallback as ResetLocalize.
		int clientChannel = ChatUIUtil.ChannelCodeSeverToClient(OptionInfo.eLanguage, FishingMessenger.ChannelNumber);
		if(clientChannel == 0)
			m_textChannelInfo.LocalizedText = "#Chat_NowConnecting";
		else
			m_textChannelInfo.LocalizedText = Localization.Get("#Chat_Channel", clientChannel);
	}
	
	public List<ChatScrollListItem> GetNormalChatItemList()
	{
		return listTextMesh_Normal;
	}
	
	private void OnRequestFishInfo(string strFishId)
	{
		// Allows one fish info popup at a time: m_popupInfo stays set while the popup exists and
		// is cleared by its hide delegate.
		if(m_popupInfo != null)
			return;
		
		m_popupInfo = PopupFishBookInfoCamera.Instantiate();
		m_popupInfo.m_delegateHide = (PopupFishBookInfoCamera popup) => {
			m_popupInfo = null;
		};
		m_popupInfo.m_delegateCommand = (PopupFishBookInfoCamera popup, bool yes) => {
			popup.Hide();
		};
	
		string textTitle = Localization.Get(strFishId);
		m_popupInfo.m_textTitle.LocalizedText = textTitle;
		Localization.ResizeMultilineLocalizedText(m_popupInfo.m_textTitle, textTitle);
		
		FishData data = GameData.GetFish(strFishId);
		string model = data.m_strModel;
		int area = data.m_iRareRate;
		string habit = data.m_strHabitat;
		
		// Passes the fish's model, habitat and rare rate from GameData, along with the fixed
		// values true and 63.0f.
		m_popupInfo.Show(strFishId, model, habit, true, 63.0f, area);
	}

	private void Update()
	{
		m_curSceneName = UnityScene.CurrentSceneName;
		
		if(m_curSceneName != m_oldSceneName)
		{
			RepositionCamera();
		}
		
		m_oldSceneName = m_curSceneName;

		// The event notice text is rebuilt every frame while the popup is shown.
		if(m_bShow)
		{
			UpdateServerNotice();
		}
	}

	/// <summary>
	/// The rearrange step sets the row count, row i gets message i and click handlers chosen by its
	/// notice type, and rows past the message count are blanked with OnNothing handlers. Afterwards
	/// the guild group is hidden again when the normal tab is active.
	/// </summary>
	public void SyncGuildChatListItem()
	{
		if(m_bShow == false)
			return;
			
		List<ChatScrollListItem> items = listTextMesh_Guild;
			
		FishingChatData[] chat = FishingChat.GetGuildMessages();
		
		RearrangeGuildListItems(chat.Length, items);
		
		for(int i = 0; i < items.Count; ++i)
		{
			if(i < chat.Length)
			{
				items[i].Init(chat[i]);
				SetDelegateListItem(items[i]);
			}
			else
			{
				items[i].Init(null);
				items[i].m_delClickUserId = OnNothing;
				items[i].m_delClickMsg = OnNothing;
			}
			
			items[i].UpdateClipping();
		}
		
		m_scrollGuildChat.RepositionItems();
		
		if(m_state == ChatPanelState.Normal)
			UnityUtil.SetLayerRecursively(m_objGrpGuildChat, UnityLayer.Hide);
	}
	
	/// <summary>
	/// Same flow as SyncGuildChatListItem but for general messages; the normal group is hidden
	/// again when the guild tab is active.
	/// </summary>
	public void SyncChatListItem()
	{
		if(m_bShow == false)
			return;
		
		List<ChatScrollListItem> items = listTextMesh_Normal;
		
		FishingChatData[] chat = FishingChat.GetGeneralMessages();
		
		RearrangeListItems(chat.Length, items);
		
		for(int i = 0; i < items.Count; ++i)
		{
			if(i < chat.Length)
			{
				items[i].Init(chat[i]);
				SetDelegateListItem(items[i]);
			}
			else
			{
				items[i].Init(null);
				items[i].m_delClickUserId = OnNothing;
				items[i].m_delClickMsg = OnNothing;
			}
			
			items[i].UpdateClipping();
		}

		m_scrollNormalChat.RepositionItems();
		
		if(m_state == ChatPanelState.Guild)
			UnityUtil.SetLayerRecursively(m_objGrpNormalChat, UnityLayer.Hide);
	}
	
	/// <summary>
	/// Targets are visible = min(count, 39) and floor = max(count, 17). With 39 rows and 20
	/// messages, rows are removed from the end down to index 20, leaving 20. With 17 rows and 10
	/// messages, nothing changes. With 17 rows and 25 messages, rows 17 to 24 are added.
	/// </summary>
	private void RearrangeListItems(int dataCount, List<ChatScrollListItem> list)
	{
		int visibleItemCount = dataCount;
		int listCount = dataCount;
		
		if(visibleItemCount > MaxItemInsert)
			visibleItemCount = MaxItemInsert;
		
		if(listCount < EmptyItemInsertCnt)
			listCount = EmptyItemInsertCnt;
		
		// Once the row list is longer than needed, rows past the needed count are removed from the
		// scroll and from the list.
		if(list.Count > listCount)
		{
			// del extra item
			
			if(list.Count > EmptyItemInsertCnt)
			{
				// Removal walks listCreatedObject from its last index down to the floor, taking
				// each row out of the scroll, the display list and the created list.
				for(int j = listCreatedObject.Count - 1; j >= listCount; --j)
				{
					if(D.L) Debug.LogError("remove list item");
					
					m_scrollNormalChat.RemoveItem(listCreatedObject[j], false);
					list.Remove(listCreatedObject[j].gameObject.GetComponent<ChatScrollListItem>());
					listCreatedObject.RemoveAt(j);
				}
			}
		}
		else if(list.Count < visibleItemCount)
		{
			// insert extra item
			
			for(int i = list.Count; i < visibleItemCount; ++i)
			{
				// Reuses an already created row at index i when one exists, otherwise creates a
				// new one; new rows are added to listTextMesh_Normal, the same list
				// SyncChatListItem passes in.
				if(i >= listCreatedObject.Count)
				{
					if(D.L) Debug.LogError("create list item");
					
					IUIObject obj = m_scrollNormalChat.CreateItem(m_chatScrollItem);
					listCreatedObject.Add(obj as IUIListObject);
					obj.gameObject.name = "Item-" + listCreatedObject.Count;
					
					ChatScrollListItem item = obj.gameObject.GetComponent<ChatScrollListItem>();
					item.SetDynamicText("");
					item.SetClippingArea(m_scrollNormalChat);
					item.UpdateClipping();
					listTextMesh_Normal.Add(item);
				}
				else
				{
					if(D.L) Debug.LogError("add list item");
					
					ChatScrollListItem script = listCreatedObject[i].gameObject.GetComponent<ChatScrollListItem>();
					list.Add(script);
				}
			}
		}
	}
	
	/// <summary>
	/// Guild counterpart of RearrangeListItems, using the same targets on listCreatedGuildObject
	/// and m_scrollGuildChat.
	/// </summary>
	private void RearrangeGuildListItems(int dataCount, List<ChatScrollListItem> list)
	{
		int visibleItemCount = dataCount;
		int listCount = dataCount;
		
		if(visibleItemCount > MaxItemInsert)
			visibleItemCount = MaxItemInsert;
		
		if(listCount < EmptyItemInsertCnt)
			listCount = EmptyItemInsertCnt;
		
		if(list.Count > listCount)
		{
			// del extra item
			
			if(list.Count > EmptyItemInsertCnt)
			{
				for(int j = listCreatedGuildObject.Count - 1; j >= listCount; --j)
				{
					if(D.L) Debug.LogError("remove list item");
					
					m_scrollGuildChat.RemoveItem(listCreatedGuildObject[j], false);
					list.Remove(listCreatedGuildObject[j].gameObject.GetComponent<ChatScrollListItem>());
					listCreatedGuildObject.RemoveAt(j);
				}
			}
		}
		else if(list.Count < visibleItemCount)
		{
			// insert extra item
			
			for(int i = list.Count; i < visibleItemCount; ++i)
			{
				if(i >= listCreatedGuildObject.Count)
				{
					if(D.L) Debug.LogError("create list item");
					
					IUIObject obj = m_scrollGuildChat.CreateItem(m_chatScrollItem);
					listCreatedGuildObject.Add(obj as IUIListObject);
					obj.gameObject.name = "Item-" + listCreatedGuildObject.Count;
					
					ChatScrollListItem item = obj.gameObject.GetComponent<ChatScrollListItem>();
					item.SetDynamicText("");
					item.SetClippingArea(m_scrollGuildChat);
					item.UpdateClipping();
					listTextMesh_Guild.Add(item);
				}
				else
				{
					if(D.L) Debug.LogError("add list item");
					
					ChatScrollListItem script = listCreatedGuildObject[i].gameObject.GetComponent<ChatScrollListItem>();
					list.Add(script);
				}
			}
		}
	}
	
	/// <summary>
	/// Every listed notice type opens the user popup on a name click; the message click depends on
	/// the type, and unlisted types keep whatever handlers the row already had.
	/// </summary>
	private void SetDelegateListItem(ChatScrollListItem item)
	{
		switch(item.NoticeType)
		{
		case FishingChat.NOTICE_TYPE.NONE:
			item.m_delClickUserId = OnClickUserId;
			item.m_delClickMsg = OnNothing;
			break;
		case FishingChat.NOTICE_TYPE.GACHA_NOTICE:
		case FishingChat.NOTICE_TYPE.UPGRADE_NOTICE:
			item.m_delClickUserId = OnClickUserId;
			item.m_delClickMsg = OnEquipUpgradeInfo;
			break;
		case FishingChat.NOTICE_TYPE.POINTRANK_NOTICE:
			item.m_delClickUserId = OnClickUserId;
			item.m_delClickMsg = OnPointRankInfo;
			break;
		case FishingChat.NOTICE_TYPE.FISHRANK_NOTICE:
			item.m_delClickUserId = OnClickUserId;
			item.m_delClickMsg = OnFishRankInfo;
			break;
		case FishingChat.NOTICE_TYPE.FISH_SSS_NOTICE:
			item.m_delClickUserId = OnClickUserId;
			item.m_delClickMsg = OnFishRankInfo;
			break;
		default:
			break;
		}
	}
	
	public void UpdateCheckBox(bool bCheck)
	{
		if(bCheck)
		{
			// A ticked box shows the check image on a layer that takes no input.
			UnityUtil.SetLayerRecursively(m_imgCheck, UnityLayer.Show_NoInput);
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_imgCheck, UnityLayer.Hide);
		}
		
		m_bCheck = bCheck;
	}
	
	private void OnCheckBox()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		// Reads the chat bar's current state and flips it, so the toggle follows FishingChatUI
		// rather than the stored m_bCheck.
		m_bCheck = FishingMessenger.Instance.GetFishingChatUI().IsBarShow;
		m_bCheck = !m_bCheck;
		FishingMessenger.Instance.GetFishingChatUI().SetChatBarToggleActive(m_bCheck);
	}

	public bool CheckScrollListArea(Vector3 vItemWorldPos)
	{
		if(m_scrollNormalChat == null) {
			if(D.L) Debug.LogError("Error! m_list is null!");
			return false;
		}

		// The band is the scroll's centre y ± half its viewable height; with the centre at 0 and
		// viewableArea.y 4, it accepts y from -2 to 2.
		float scrollRange = m_scrollNormalChat.viewableArea.y*0.5f;
		float areaTop = m_scrollNormalChat.transform.position.y + scrollRange;
		float areaBot = m_scrollNormalChat.transform.position.y - scrollRange;
		
		if(vItemWorldPos.y > areaTop || vItemWorldPos.y < areaBot) {
			return false;
		}
		
		return true;
	}

	// 몇 레벨 이하의 유저는 채팅 금지 기능
	private bool LowUserBlockChat(int userLv)
	{
		// The overlay starts hidden. Below level 5 it is shown, tap and release events open the
		// low-level notice, and the method returns false; otherwise it returns true.
		m_btnBlockInput.gameObject.SetActive(false);
		if(userLv < 5)
		{
			m_btnBlockInput.gameObject.SetActive(true);
			m_btnBlockInput.AddInputDelegate(
				(ref POINTER_INFO ptr) => {
					if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || 
						ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
						ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF) {
						PopupCamera.InstantiateSimple("#Chat_LowLevelUser");
					}
				});
			
			return false;
		}

		return true;
    }

	public enum ChatScrollType
	{
		NormalChatScroll,
		GuildChatScroll,
		NoticeChatScroll,
	}

	enum ChatPanelState
	{
		/// <summary>
		/// None is used only as the initial value, so that the first real state change is always
		/// applied.
		/// </summary>
		None = -1,
		Normal,
		Guild,
	}
	
	public delegate void DelegateCommand(PopupChatScrollCamera popup, bool bYes);
	public delegate void DelegateClose();
}
