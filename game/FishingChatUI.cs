/*
 * Receives chat-server callbacks through FishingChatInterface and turns them into system lines
 * through FishingChat. Its static Send methods build JSON payloads and hand them to
 * FishingMessenger.Instance. Initialize must run first so that OnRecvError has a messenger to
 * reconnect through. Channel and guild changes update shared static state, namely
 * FishingMessengerInfo.m_iGuildChannel and UserInfo.IsSendGuildLoginMessage, which decides whether
 * a guild login broadcast goes out. They refresh the chat popup only when
 * PopupChatScrollCamera.Instance already exists. One FishingChatCommonUI is held for in-game
 * notices, and registering a new one destroys the previous one's GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FishingChatUI : MonoBehaviour, FishingChatInterface
{
	/// <summary>
	/// Set once by Initialize. OnRecvError dereferences it without a check, so Initialize must come
	/// before any error callback.
	/// </summary>
	private FishingMessenger m_messenger;
	private FishingChatCommonUI m_commonChatUI;
	/// <summary>
	/// Last chat group number received in OnRecvChangeGroup or OnRecvChangeLanguage, kept in server
	/// numbering. ChatUIUtil.ChannelCodeSeverToClient converts it to the channel number shown to
	/// the user.
	/// </summary>
	private int m_lastChannelNum;
	/// <summary>
	/// Mirrors the mini chat bar toggle. SetChatBarToggleActive also stores it in UserInfo as the
	/// string "true" or "false".
	/// </summary>
	private bool bBarToggle;
	/// <summary>
	/// Guards Initialize so that later calls keep the first messenger.
	/// </summary>
	private bool m_isInited;
	
	public bool IsBarShow { get { return bBarToggle; } }
	
	private PopupChatScrollCamera m_popupChatCamera;
	/// <summary>
	/// Instantiates the popup on first access and caches it. Every use in this class is guarded by
	/// a non-null PopupChatScrollCamera.Instance check.
	/// </summary>
	private PopupChatScrollCamera popupChatCamera {
		get {
			if (m_popupChatCamera == null)
				return m_popupChatCamera = PopupChatScrollCamera.Instantiate();
			else
				return m_popupChatCamera;
		}
	}
	
	/// <summary>
	/// NormalChat and GuildChat line up with the literal chat_type values 0 and 1 used by the
	/// senders below. SendWithdrawGuildUser sends CmdList, which is 5.
	/// </summary>
	public enum ChatType { NormalChat, GuildChat, SecretChat, ServerNotify, DeviceSystemNotify, CmdList };
	public struct NoticeStruct
	{
		public string market;
		public string version;
		public string language;
		public string contents;
		public long post_start_time;
		public long post_end_time;
	}
	
	/// <summary>
	/// Values start at 0, so NOTICE_END equals 10, one past the last notice type.
	/// </summary>
	public enum NOTICE_TYPE
	{
		SYSTEM_NOTICE = 0,
		GM_NOTICE,
		GUILD_NOTICE,
		FIXED_NOTICE,
		EVENT_NOTICE,
		GACHA_NOTICE,
		UPGRADE_NOTICE,
		POINTRANK_NOTICE,
		FISHRANK_NOTICE,
		FISH_SSS_NOTICE,
		NOTICE_END
	}
	
	public delegate void DelegateChangeGuild();
	/// <summary>
	/// One-shot callback. OnRecvChangeGuild invokes it after a successful change to a nonzero guild
	/// channel and then clears it. A change to channel 0 returns early and leaves it pending.
	/// </summary>
	private DelegateChangeGuild changeGuildDel;
	
	public void SetChangeGuildDelegate(DelegateChangeGuild del) { changeGuildDel = del; }
	
	/// <summary>
	/// Only the first call takes effect; a later call with a different messenger is ignored.
	/// </summary>
	public void Initialize(FishingMessenger messenger)
	{
		if (m_isInited)
			return;
		
		m_isInited = true;
		m_messenger = messenger;
	}
	
	/// <summary>
	/// Sends a guild logout for the current user with an empty message. SendUserGuildLogout returns
	/// without sending if HubID or the language string is null.
	/// </summary>
	private void OnApplicationQuit()
	{
		SendUserGuildLogout(UserInfo.HubID, UserInfo.HubUID, string.Empty, FishingMessenger.Instance.LanguageCode.ToString());
	}
	
	/// <summary>
	/// Stores the choice under the key ChatMiniBarToggle, then updates the checkbox of an open chat
	/// popup.
	/// </summary>
	public void SetChatBarToggleActive(bool bActive)
	{
		bBarToggle = bActive;
		if (bBarToggle)
			UserInfo.Instance.AppendFirstEnter("ChatMiniBarToggle", "true");
		else
			UserInfo.Instance.AppendFirstEnter("ChatMiniBarToggle", "false");
		
		if (PopupChatScrollCamera.Instance != null)
		{
			popupChatCamera.UpdateCheckBox(bBarToggle);
		}
	}
	
	/*********************************
        FishingChatInterface
    *********************************/
	public void OnConnected()
	{
		if (D.L)
			Debug.Log("connection completed");
	}

    public void OnDisconnected()
    {
		if (D.L)
			Debug.Log("OnDisconnected");
		// The disconnect notice is posted through a coroutine after a 0.1 s delay, not inline.
		StartCoroutine(PlayDisplayConnectMsg());
    }
	
	private IEnumerator PlayDisplayConnectMsg()
	{
		yield return new WaitForSeconds(0.1f);
		// A result of 0 selects the generic connecting messages. Any other value is reported as
		// the channel left; for example, 3 produces #Chat_Channel_Disconnect with 3.
		int curChannel = ChatUIUtil.ChannelCodeSeverToClient(OptionInfo.eLanguage, FishingMessenger.ChannelNumber);
		if (curChannel == 0)
		{
			FishingChat.ProcessNetworkMessage("#Chat_NowConnecting");
			FishingChat.ProcessGuildNetworkMessage("#GUILD_CHAT_NOWCONNECT");
		}
		else
		{
			FishingChat.ProcessNetworkMessage("#Chat_Channel_Disconnect", curChannel);
			FishingChat.ProcessGuildNetworkMessage("#GUILD_CHAT_OUT");
		}
	}
	
	public void OnRecvLogin(int chatGroupNum)
	{
		// Guild notices and the login broadcast happen only while the user has a guild channel
		// above 0.
		if (FishingMessengerInfo.m_iGuildChannel > 0)
		{
			FishingChat.ProcessGuildNetworkMessage("#GUILD_CHAT_ENTER");
			// The flag is set before the 3 s delay, so a second login inside that window does not
			// queue another broadcast. Coroutines need the component to be active and enabled, so
			// an inactive component sends nothing and leaves the flag unset.
			if (isActiveAndEnabled)
				if (!UserInfo.IsSendGuildLoginMessage)
				{
					UserInfo.IsSendGuildLoginMessage = true;
					StartCoroutine(SendUserGuildLoginAfter());
				}
			FishingMessenger.Instance.CheckGuildMemberVital();
		}
		// Login ends through the group-change handler, so the channel-enter notice and popup
		// refresh come from one place.
		OnRecvChangeGroup(true, chatGroupNum);
	}
	
	private IEnumerator SendUserGuildLoginAfter()
	{
		yield return new WaitForSeconds(3f);
		SendUserGuildLogin();
	}
	
	public void OnRecvUserChat(bool result)
	{
	}
	
	public void OnRecvServerChatNotify(string jsonSource)
	{
		if (D.L)
			Debug.Log(jsonSource.ToString());
		if (D.L)
			Debug.Log("OnRecvServerChatNotify");
		FishingChat.ProcessNoticeMessage(jsonSource);
	}
	
	public void OnRecvUserChatNotify(string jsonSource)
	{
		if (D.L)
			Debug.Log("OnRecvUserChatNotify");
		FishingChat.ProcessUserMessage(jsonSource);
	}

	public void OnRecvUserGuildChatNotify(string jsonSource)
	{
		if (D.L)
			Debug.Log("OnRecvUserGuildChatNotify");
		FishingChat.ProcessGuildUserMessage(jsonSource);
	}
	
	public void OnRecvGuildUserDisconnected(long uId)
	{
		// Disconnects of users not found in the current guild data are ignored. The local user's
		// own logout is never announced.
		if (GuildInfo.GetMember(GuildInfo.Data, uId) == null)
			return;
		
		string hub2Name = Hub2Manager.Instance.GetHub2DisplayName(uId);
		if (D.L)
			Debug.Log("OnRecvGuildUserDisconnected: " + uId + ", " + hub2Name);
		if (uId != UserInfo.HubUID)
			FishingChat.ProcessGuildNetworkMessage("#GUILD_CHAT_USERLOGOUT", hub2Name);
	}
	
	public void OnRecvUserWideChat(bool success)
	{
	}
	
	public void OnRecvUserListChat(int send_count)
	{
	}
	
	public void OnRecvUserGuildChat(bool success)
	{
	}
	
	public void OnRecvChangeGroup(bool success, int chatGroupNum)
	{
		if (!success)
			return;
		
		m_lastChannelNum = chatGroupNum;
		int curChannel = ChatUIUtil.ChannelCodeSeverToClient(OptionInfo.eLanguage, m_lastChannelNum);
		if (D.L)
			Debug.Log("curChannel : " + curChannel.ToString());
		

		FishingChat.ProcessNetworkMessage("#Chat_ChannelEnter", curChannel);
		
		if (PopupChatScrollCamera.Instance != null)
		{
			popupChatCamera.UpdateChannelUI();
		}
	}
	
	public void OnRecvChangeGuild(bool success, int chatGuildNum)
	{
		if (!success)
			return;
		
		// The old channel is kept so that joining (0 to positive) and leaving (positive to 0) can
		// be told apart after the shared value is overwritten.
		int tempGuild = FishingMessengerInfo.m_iGuildChannel;
		if (D.L)
			Debug.LogError("OnRecvChangeGuild:  chatGuildNum=" + chatGuildNum + ", oldGuildChannel=" + tempGuild);
		
		// Written before branching, so the value is current even on the early return for channel
		// 0.
		FishingMessengerInfo.m_iGuildChannel = chatGuildNum;
		
		if (chatGuildNum == 0)
		{
			int preState = GuildInfo.GetMyGuildJoinState();
			// The withdrawal popup appears only if the grade in UserInfo.NewGuildData is above 100
			// while the join state is at most 100, and the chat popup is open. For example, grade
			// 101 with state 50 shows it, but state 101 does not.
			if (UserInfo.NewGuildData.m_iGrade > 100 && preState <= 100 && PopupChatScrollCamera.Instance != null)
			{
				PopupCamera popup = PopupCamera.Instantiate();
				popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
				popup.m_textContents.LocalizedText = "#ErrorGuild_Out";
				popup.m_buttonYes.LocalizedText = "#Error_Done";
				// Hiding does nothing extra. Only the confirm command closes both popups and
				// records a GUILD_WITHDRAW event.
				popup.m_delegateHide = (a) => { };
				popup.m_delegateCommand = (a, b) =>
                {
					PopupChatScrollCamera.Instance.Hide();
					popup.Hide();
					GuildInfo.SetGuildNewEventData(GuildInfo.eGUILD_NEW_TYPE.GUILD_WITHDRAW);
				};
				
				// Puts the header on the input layer and hides the No button, leaving a single
				// confirm button.
				UnityUtil.SetLayerRecursively(popup.m_tmHead, UnityLayer.Show_Input);
				UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Hide);
				popup.Show();
			}
			
			// Guild chat history is cleared whether or not the popup was shown. The return also
			// skips changeGuildDel.
			FishingChat.ClearGuildMessage();
			return;
		}
		else
		{
			FishingChat.ProcessGuildNetworkMessage(Localization.Get("#GUILD_CHAT_ENTER"));
			// Going from no channel to one sends the login broadcast immediately, without the 3 s
			// delay. Setting the flag keeps OnRecvLogin from sending it again. Switching between
			// two positive channels sends none.
			if (chatGuildNum > 0 && tempGuild <= 0)
			{
				UserInfo.IsSendGuildLoginMessage = true;
				SendUserGuildLogin();
			}
		}
		
		if (changeGuildDel != null)
		{
			changeGuildDel();
			changeGuildDel = null;
		}

	}
	
	/// <summary>
	/// Handled like OnRecvChangeGroup. chatLangNum is only logged, and the channel is still mapped
	/// with the client's OptionInfo.eLanguage.
	/// </summary>
	public void OnRecvChangeLanguage(bool success, int chatLangNum, int chatGroupNum)
	{
		if (!success)
			return;
		if (D.L)
			Debug.Log("OnRecvChangeLanguage number: " + chatLangNum.ToString());
		
		
		m_lastChannelNum = chatGroupNum;
		int curChannel = ChatUIUtil.ChannelCodeSeverToClient(OptionInfo.eLanguage, m_lastChannelNum);
		if (D.L)
			Debug.Log("curChannel : " + curChannel.ToString());
		
		FishingChat.ProcessNetworkMessage("#Chat_ChannelEnter", curChannel);
		
		if (PopupChatScrollCamera.Instance != null)
		{
			popupChatCamera.UpdateChannelUI();
		}
	}
	
	// Error
	public void OnRecvError(FishingMessenger.ERROR error)
	{
		// Invalid user, full channel and invalid server id trigger a reconnect. A duplicate
		// connection or message flood only shows a notice. Other error values are ignored.
		switch (error)
		{
		case FishingMessenger.ERROR.ERROR_INVALID_USER:
			m_messenger.TryReconnect();
			FishingChat.ProcessNetworkMessage(Localization.Get("#Chat_InCorrectUser"));
			break;
			
		case FishingMessenger.ERROR.ERROR_MAX_USER:
			FishingChat.ProcessNetworkMessage(Localization.Get("#Chat_Channel_FullPerson"));
			m_messenger.TryReconnect();
			break;
			
		case FishingMessenger.ERROR.ERROR_INVALID_SERVER_ID:
			m_messenger.TryReconnect();
			FishingChat.ProcessNetworkMessage(Localization.Get("#Chat_SeverLoginError"));
			break;
			
		case FishingMessenger.ERROR.ERROR_SAME_USER_CONNECT:
			FishingChat.ProcessNetworkMessage(Localization.Get("#Chat_Channel_AccessSameUser"));
			break;
			
		case FishingMessenger.ERROR.ERROR_MANY_CHAT_MSG:
			FishingChat.ProcessNetworkMessage(Localization.Get("#Chat_MessageFull"));
			break;
		}
	}
	
	
	/// <summary>
	/// Channel chat uses chat_type 0, sends the uid as a string and carries the test flag.
	/// </summary>
	public static void SendUserChannelChat(string HubId, long HubUId, string message, string language_code)
	{
		if (D.L)
			Debug.Log("SendUserChannelChat #2, msg=" + message);
		JSONObject _obj = JSONObject.obj;
		_obj.SetField("language_code", language_code);
		_obj.SetField("user_name", HubId);
		_obj.SetField("user_uid", HubUId.ToString());
		_obj.SetField("chat_type", 0);
		_obj.SetField("msg", message);
		_obj.SetField("test", FishingMessengerInfo.m_bTestChatSever);
		FishingMessenger.Instance.SendUserChat(_obj.ToString());
	}
	
	/// <summary>
	/// Has the same fields as channel chat but no test flag, and goes through the wide-chat send.
	/// </summary>
	public static void SendUserWideChat(string HubId, long HubUId, string message, string language_code)
	{
		JSONObject _obj = JSONObject.obj;
		_obj.SetField("language_code", language_code);
		_obj.SetField("user_name", HubId);
		_obj.SetField("user_uid", HubUId.ToString());
		_obj.SetField("chat_type", 0);
		_obj.SetField("msg", message);
		FishingMessenger.Instance.SendUserWideChat(_obj.ToString());
	}
	
	
	/// <summary>
	/// Guild chat uses chat_type 1 and goes through the send that also writes history.
	/// </summary>
	public static void SendUserGuildChat(string HubId, long HubUId, string message, string language_code)
	{
		if (D.L)
			Debug.LogError("SendUserGuildChat - " + message);
		JSONObject _obj = JSONObject.obj;
		_obj.SetField("language_code", language_code);
		_obj.SetField("user_name", HubId);
		_obj.SetField("user_uid", HubUId.ToString());
		_obj.SetField("chat_type", 1);
		_obj.SetField("msg", message);
		_obj.SetField("test", FishingMessengerInfo.m_bTestChatSever);
		FishingMessenger.Instance.SendUserGuildChatAndWriteHistory(_obj.ToString());
	}
	
	/// <summary>
	/// Builds a guild_member_mod command with grade 0 and an empty msg. The uid appears as a number
	/// in user_uid and as a string in hub_uid, and the display name is looked up from Hub2Manager.
	/// </summary>
	public static void SendWithdrawGuildUser(long HubUId)
	{
		if (D.L)
			Debug.LogError("SendWithdrawGuildUser - " + HubUId.ToString());
		string hubName = Hub2Manager.Instance.GetHub2DisplayName(HubUId);
		JSONObject _obj = JSONObject.obj;
		_obj.SetField("language_code", FishingMessenger.Instance.LanguageCode.ToString());
		_obj.SetField("user_name", hubName);
		_obj.SetField("user_uid", HubUId);
		_obj.SetField("msg", string.Empty);
		_obj.SetField("cmd", "guild_member_mod");
		_obj.SetField("hub_uid", HubUId.ToString());
		_obj.SetField("grade", 0);
		_obj.SetField("chat_type", (int)ChatType.CmdList);
		_obj.SetField("test", FishingMessengerInfo.m_bTestChatSever);
		FishingMessenger.Instance.SendUserGuildChatOld(_obj.ToString());
	}
	
	/// <summary>
	/// Reads identity and language from the current session and marks the payload with
	/// guild_user_connect true.
	/// </summary>
	private static void SendUserGuildLogin()
	{
		string HubId = UserInfo.HubID;
		long HubUId = UserInfo.HubUID;
		string message = "#GUILD_CHAT_USERLOGIN";
		string language_code = FishingMessenger.Instance.LanguageCode.ToString();
		
		JSONObject _obj = JSONObject.obj;
		_obj.SetField("language_code", language_code);
		_obj.SetField("user_name", HubId);
		_obj.SetField("user_uid", HubUId.ToString());
		_obj.SetField("chat_type", 1);
		_obj.SetField("msg", message);
		_obj.SetField("guild_user_connect", true);
		_obj.SetField("test", FishingMessengerInfo.m_bTestChatSever);
		FishingMessenger.Instance.SendUserGuildChatOld(_obj.ToString());
	}
	
	/// <summary>
	/// Any null string argument aborts the send. The payload carries only language, uid, chat_type
	/// 1, guild_user_connect false and the test flag; HubId and message are not included.
	/// </summary>
	public static void SendUserGuildLogout(string HubId, long HubUId, string message, string language_code)
	{
		if (HubId == null || message == null || language_code == null)
			return;
		
		if (D.L)
			Debug.Log("SendUserGuildLogout, " + HubId + ", " + message);
		JSONObject _obj = JSONObject.obj;
		_obj.SetField("language_code", language_code);
		_obj.SetField("user_uid", HubUId.ToString());
		_obj.SetField("chat_type", 1);
		_obj.SetField("guild_user_connect", false);
		_obj.SetField("test", FishingMessengerInfo.m_bTestChatSever);
		FishingMessenger.Instance.SendUserGuildChatOld(_obj.ToString());
	}
	
	
	/// <summary>
	/// Keeps at most one registered common UI by destroying the previous one's GameObject before
	/// storing the new one.
	/// </summary>
	public void AddCommonUI(FishingChatCommonUI _commonUI)
	{
		if (m_commonChatUI != null)
			GameObject.Destroy(m_commonChatUI.gameObject);
		m_commonChatUI = _commonUI;
	}
	
	/// <summary>
	/// Shows a 3 s notice. The Forced variants pass true as the third argument, and
	/// ForcedAniShowCommonUI also passes true as the fourth with 5 s.
	/// </summary>
	public void ShowCommonUI(string msg)
	{
		if (m_commonChatUI != null)
		{
			m_commonChatUI.NotifyEventMsgInGame(msg, 3.0f, false, false);
		}
	}
	
	public void ForcedShowCommonUI(string msg)
	{
		if (m_commonChatUI != null)
		{
			m_commonChatUI.NotifyEventMsgInGame(msg, 3.0f, true, false);
		}
	}
	
	public void ForcedAniShowCommonUI(string msg)
	{
		if (D.L)
			Debug.Log("ForcedAniShowCommonUI");
		if (m_commonChatUI != null)
		{
			m_commonChatUI.NotifyEventMsgInGame(msg, 5.0f, true, true);
		}
	}
		
	/// <summary>
	/// The two scene checks run independently. m_commonChatUI must already be registered because it
	/// is not null-checked here.
	/// </summary>
	public void SetChatCommonUISize()
	{
		if (UnityScene.IsInGame)
			m_commonChatUI.SetSizeIngame();
		if (UnityScene.IsInWorldMap)
			m_commonChatUI.SetSizeWorldMap();
	}
	
	/// <summary>
	/// Does nothing when no common UI is registered. States not listed in the switch are ignored.
	/// </summary>
	public void SetChatCommonUIState(ChatCommonUIState state)
	{
		if (m_commonChatUI != null)
		{
			switch (state)
			{
			case ChatCommonUIState.Show:
				m_commonChatUI.SetShowAll();
				break;
				
			case ChatCommonUIState.Hide:
				m_commonChatUI.SetHideAll();
				break;
				
			case ChatCommonUIState.Only_BAR_Hide:
				m_commonChatUI.SetBarOnlyHide();
				break;
			}
		}
	}
	
	
	

	/// <summary>
	/// Both Sync methods forward to the popup only while PopupChatScrollCamera.Instance exists.
	/// </summary>
	public void SyncChatListItem()
	{
		if (PopupChatScrollCamera.Instance != null)
		{
			popupChatCamera.SyncChatListItem();
		}
	}

	public void SyncGuildChatListItem()
	{
		if (PopupChatScrollCamera.Instance != null)
		{
			popupChatCamera.SyncGuildChatListItem();
		}
	}
}
