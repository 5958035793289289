/*
 * Keeps one chat connection alive and translates between game calls and a binary chat protocol.
 * Instance builds the single messenger from a prefab, and Start runs Initialize. Initialize wires
 * FishingChatClient callbacks: OnConnected sends the login, and OnRecved decodes each incoming
 * packet and dispatches it to a Recv method, which updates shared state and notifies the chat UI.
 * Each Send method writes a packet id, the channel user id and the user sequence from the login
 * reply, then its own fields, all converted to big-endian. A ping coroutine detects a dead link,
 * and Update retries either the cached address or a fresh address requested over PHP.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;

public class FishingMessenger : MonoBehaviour
{
	/// <summary>
	/// Packet ids are the first big-endian UInt16 of every packet; OnRecved switches on the
	/// received ones and each Send method begins its packet with one of these.
	/// </summary>
	private const UInt16 PACKET_ID_ERROR							= 200;

	private const UInt16	PACKET_ID_LOGIN_REQ						= 1001;
	private const UInt16	PACKET_ID_LOGIN_RES						= 1002;
	private const UInt16	PACKET_ID_PING_REQ						= 1003;
	private const UInt16	PACKET_ID_PING_RES						= 1004;
	private const UInt16	PACKET_ID_GROUP_CHANGE_REQ				= 1005;
	private const UInt16	PACKET_ID_GROUP_CHANGE_RES				= 1006;
	private const UInt16	PACKET_ID_USER_CHAT_REQ					= 1007;
	private const UInt16	PACKET_ID_USER_CHAT_RES					= 1008;
	private const UInt16	PACKET_ID_USER_CHAT_NOTIFY				= 1010;
	private const UInt16	PACKET_ID_SERVER_CHAT_NOTIFY			= 1012;
	private const UInt16	PACKET_ID_USER_WIDE_CHAT_REQ			= 1013;
	private const UInt16	PACKET_ID_USER_WIDE_CHAT_RES			= 1014;
	private const UInt16	PACKET_ID_USER_CHAT_USER_LIST_REQ		= 1015;
	private const UInt16	PACKET_ID_USER_CHAT_USER_LIST_RES		= 1016;

	private const UInt16	PACKET_ID_LOGIN_V2_REQ					= 1017;
	private const UInt16	PACKET_ID_LOGIN_V2_RES					= 1018;
	private const UInt16	PACKET_ID_LANG_CODE_CHANGE_REQ			= 1019;
	private const UInt16	PACKET_ID_LANG_CODE_CHANGE_RES			= 1020;

	private const UInt16 PACKET_ID_GUILD_NUM_CHANGE_REQ = 1021;
	private const UInt16 PACKET_ID_GUILD_NUM_CHANGE_RES = 1022;
	private const UInt16 PACKET_ID_USER_GUILD_CHAT_REQ = 1023;
	private const UInt16 PACKET_ID_USER_GUILD_CHAT_RES = 1024;
	private const UInt16 PACKET_ID_USER_GUILD_CHAT_REQ_V2 = 1039;
	private const UInt16 PACKET_ID_USER_GUILD_CHAT_RES_V2 = 1040;
	private const UInt16 PACKET_ID_USER_GUILD_CHAT_NOTIFY = 1026;
	private const UInt16 PACKET_ID_USER_INFO_LIST_REQ = 1027;
	private const UInt16 PACKET_ID_USER_INFO_LIST_RES = 1028;

	private const Int32 CHAT_GROUP_SET_AUTO = 0;

	/// <summary>
	/// Seconds CheckVital waits after each ping; if no ping reply has raised m_pingNum by then, the
	/// session is treated as lost.
	/// </summary>
	private const float m_endPingTime = 10.0f;
	/// <summary>
	/// Window in seconds after LastSessionTime during which Update reconnects to the cached address
	/// instead of asking for a new one.
	/// </summary>
	private const float ReconnectTime = 180.0f;
	/// <summary>
	/// Minimum seconds between two connection attempts started by Update.
	/// </summary>
	private const float	TimeConnectDelay				= 6.0f;
	/// <summary>
	/// Seconds WaitingPHPRecv waits for the server-info reply before giving up and calling
	/// TryReconnect.
	/// </summary>
	private const float TryReconnectWaitTime = 10;
	/// <summary>
	/// Number of direct reconnects to the cached address that Update allows before it resets the
	/// counter and requests a new address.
	/// </summary>
	private const int MaxGetIPCount = 3;

	private FishingChatClient m_chatClient;
	private FishingChatInterface m_chatInterface;

	private BinaryReader m_packReader;

	/// <summary>
	/// Update only attempts a connection while this is false. It starts true, so nothing is tried
	/// until TryReconnect first clears it. Update sets it true when it starts an attempt, so only
	/// one attempt runs until the next TryReconnect. StartCheckGuildMemberVital also requires it to
	/// be true.
	/// </summary>
	public static bool isReconnecting	= true;

	/// <summary>
	/// Cached address from Communicate; Update treats anything shorter than four characters as no
	/// address and does not reconnect.
	/// </summary>
	private String m_ip					= String.Empty;
	private int m_port;
	/// <summary>
	/// Sequence number from the login reply; every later request packs it, and it is 0 until
	/// RecvLogin runs.
	/// </summary>
	private long m_userSeq;
	private long m_channelUserID;
	private Int32 m_chattingGroupNum;
	private float m_savePingTime;
	private int m_langCode;

	private Int32	m_gameServerID		= 0;
	private Int32	m_loginKey			= 0;

	/// <summary>
	/// Next ping number to send; RecvPing sets it to the replied number plus one, and CheckVital
	/// compares it with the number it sent.
	/// </summary>
	private int		m_pingNum			= 0;

	/// <summary>
	/// Returns 0 when no messenger exists, otherwise the chat group from the last login, group
	/// change or language change reply.
	/// </summary>
	public static Int32 ChannelNumber
	{
		get { return s_instance == null ? 0 : s_instance.m_chattingGroupNum; }
	}
	
	public int LanguageCode
	{
		get { return m_langCode; }
		private set { }
	}

	private bool m_isInited = false;
	private bool m_doPing = false;
	private float saveWaitTime;

	/// <summary>
	/// Time.realtimeSinceStartup when CheckVital last ended; Update compares it with ReconnectTime.
	/// </summary>
	private float LastSessionTime = 0;
	/// <summary>
	/// Time of the last attempt, or of Initialize; Update waits TimeConnectDelay past it.
	/// </summary>
	float saveTimeConnectDelay = 0;

	/// <summary>
	/// Codes carried by an error packet; OnRecved casts the received Int32 directly, so a code
	/// outside this list still reaches OnRecvError as an unnamed value.
	/// </summary>
	public enum ERROR
	{
		ERROR_SAME_USER_CONNECT			= 201,
		ERROR_INVALID_USER				= 202,
		ERROR_INVALID_SERVER_ID			= 203,
		ERROR_MAX_USER					= 204,
		ERROR_MANY_CHAT_MSG				= 205,
	}

	/// <summary>
	/// Counts direct reconnects to the cached address; counts 0, 1 and 2 pass the check in Update,
	/// and the fourth attempt resets it and calls RequestNewConnect.
	/// </summary>
	private int m_getIPCount = 0;
	/// <summary>
	/// Number of RequestNewConnect calls since the last reply or timeout; only the call that raises
	/// it to 1 sends a request.
	/// </summary>
	private int m_tryPhpCount = 0;

	/// <summary>
	/// Set only by the Instance getter; Start destroys any copy of the component without it, so one
	/// messenger survives.
	/// </summary>
	private bool m_is_instance = false;
	
	/// <summary>
	/// True after a login reply; Disconnected and RequestNewConnect clear it, and Update needs it
	/// for a direct reconnect.
	/// </summary>
	public static bool isAfterFirstConnected;
	/// <summary>
	/// True while a server-info request is outstanding; WaitingPHPRecv loops on it and the reply
	/// handler clears it.
	/// </summary>
	public static bool isWaitingPHPRecv = false;

    /// <summary>
    /// Creates the messenger lazily from the Module/ChatClient prefab and keeps it across scene
    /// loads; the chat client and reader fields stay null until Start runs Initialize.
    /// </summary>
    public static FishingMessenger Instance
    {
		get
		{
            if (null != s_instance) return s_instance;

            var asset = Resources.Load("Module/ChatClient");
            var go = Instantiate(asset) as GameObject;
            go.name = "@FishingMessenger";
            s_instance = go.GetComponent<FishingMessenger>();
            s_instance.m_is_instance = true;
            DontDestroyOnLoad(go);

            return s_instance;
		}
    }
	
	private static FishingMessenger s_instance = null;

	private void Awake() 
	{
		if (D.L) Debug.Log("messenger Awake");
	}
	
	private void Start() 
	{
		// 하나만 존재해야된다!
		if (!m_is_instance)
		{
			Destroy(gameObject);
			return;
		}

		Initialize();
	}

	public void DestroyInstance()
	{
		Destroy(this.gameObject);
	}

	private void Update()
	{
		//게임씬이 아닐 경우에는 chatClient가 생성되어 있지 않기때문에 실행안됨.
		if (m_chatClient == null)  
		{
			return;
		}

		if (!isReconnecting)  
		{
			//처음씬이면 실행하지 않음.
			if (UnityScene.IsInFirst)  
			{
				return;
			}

			if (!m_chatClient.IsConnected)
			{
				// 연결 딜레이 6초
				if ((saveTimeConnectDelay + TimeConnectDelay) < Time.realtimeSinceStartup)
				{
					if (m_ip != null && m_ip.Length >= 4)
					{
						// Blocks further attempts from Update until TryReconnect clears it again.
						isReconnecting = true;
						
						saveTimeConnectDelay = Time.realtimeSinceStartup;

						// A direct reconnect needs an earlier login and a session that ended less
						// than ReconnectTime ago; for example, ended 60 s ago passes, while 200 s
						// ago falls through to RequestNewConnect.
						if (isAfterFirstConnected && Time.realtimeSinceStartup - LastSessionTime < ReconnectTime)
						{
							if(m_getIPCount++ < MaxGetIPCount)
							{
								m_chatClient.Connect(m_ip, m_port);
								return ;
							}
						}
						m_getIPCount = 0;
						if (D.L) Debug.LogError(" Reconnect - RequestNewConnect "  );
						RequestNewConnect();
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs once. Both timers are set to now, so Update waits TimeConnectDelay before its first
	/// attempt. It then registers the connect and receive callbacks and makes a 4096-byte stream
	/// that OnRecved reuses for every packet.
	/// </summary>
	private void Initialize()
	{
		if (m_isInited)
			return;

		m_isInited = true;

		saveWaitTime = Time.realtimeSinceStartup;
		saveTimeConnectDelay = Time.realtimeSinceStartup;

		m_chatClient = GetComponent<FishingChatClient>();
		m_chatInterface = GetComponent<FishingChatUI>();
		m_chatInterface.Initialize(this);
		
		m_chatClient.SetConnectCallback(new Action(OnConnected));
		m_chatClient.SetRecvCallback(new Action<Byte[]>(OnRecved));
		
		m_packReader = new BinaryReader(new MemoryStream());
		MemoryStream stream = m_packReader.BaseStream as MemoryStream;
		stream.Capacity = 4096;
		stream.SetLength(4096);
	}

	private FishingChatUI m_chatUI;
	public FishingChatUI GetFishingChatUI()
	{
		if (m_chatUI == null) 
		{
			m_chatUI = GetComponent<FishingChatUI>();
		}
		
		return m_chatUI;
	}

	//현재는 연결 재시도
	public void TryReconnect()
	{
		// The UI is told about the disconnect first; clearing isReconnecting then lets the next
		// Update start an attempt after TimeConnectDelay.
		m_chatInterface.OnDisconnected();

		isReconnecting = false;
	}

	/// <summary>
	/// Clears chat state shared across scenes and destroys the messenger; s_instance is cleared
	/// before Destroy, so the next Instance access builds a new one.
	/// </summary>
	public static void LogoutChat()
	{
		FishingMessengerInfo.m_listBlockedUID.Clear();

		if (PopupChatScrollCamera.Instance != null)
		{
			PopupChatScrollCamera.DestroyCamera();
		}

		FishingChat.ClearMessage();

		if (s_instance != null)
		{
			FishingMessenger instance = s_instance;
			s_instance.m_is_instance = false;
			s_instance = null;
			Destroy(instance.gameObject);
		}
	}

	//샤드 재연결시 , 새로 접속정보를 HUB에게 받아온다.
	public void RequestNewConnect()
	{
		// Resets the group so the next login sends 0.
		m_chattingGroupNum = 0;

		// Until a new login arrives, this sends later Update attempts to RequestNewConnect rather
		// than to the cached address.
		isAfterFirstConnected = false;
		isWaitingPHPRecv = true;
		StartCoroutine(WaitingPHPRecv());

		// Only the first call sends the request. Later calls while it is pending only restart the
		// timeout coroutine, and the counter is reset when a response arrives or the wait times out.
		m_tryPhpCount++;
		if(m_tryPhpCount > 1)
		{
			return ;
		}
		
		FishingReqChatServerInfo req = new FishingReqChatServerInfo();
		PhpManager.Instance.SendRequest(req, new FishingReqChatServerInfo.ResFunc((FishingResChatServerInfo res) => 
		                                {
			isWaitingPHPRecv = false;
			m_tryPhpCount = 0;

			// On a failed reply, TryReconnect lets Update retry after the connect delay, and that
			// retry calls this method again.
			if (res.IsReturnFail)
			{
				TryReconnect();
				return;
			}

			// the chat server this user is given; its channel user is the hub user, as in the chat messages
			Communicate(res.m_strSeverIP, res.m_iSeverPort, res.m_iGameSeverId, res.m_iLoginKey, UserInfo.HubUID);
		}));
	}
	
	/// <summary>
	/// Sums frame time while the request is outstanding; at 60 frames per second the limit is
	/// passed after about 600 frames. The counter is then reset, so the next RequestNewConnect
	/// sends again. The loop ends quietly when the reply clears the flag.
	/// </summary>
	IEnumerator WaitingPHPRecv()
	{
		if (D.L) Debug.Log("WaitingPHPRecv");
		
		float fTime = 0;
		while(isWaitingPHPRecv)
		{
			fTime += Time.deltaTime;

			if(fTime > TryReconnectWaitTime)
			{
				isWaitingPHPRecv = false;
				m_tryPhpCount = 0;
				TryReconnect();
				break ;
			}
			
			yield return null;
		}
		
		yield return null;
	}

	/// <summary>
	/// Caches the address and login data so OnConnected can log in and Update can reconnect
	/// directly; the login is sent only after the connect callback fires.
	/// </summary>
	public void Communicate(string ip, int port, int serverID, int loginKey, long channelUserID)
	{
		m_ip = ip;
		m_port = port;
		m_gameServerID	= serverID;
		m_loginKey		= loginKey;
		m_channelUserID	= channelUserID;

		if (D.L) Debug.Log("m_channelUserID" + m_channelUserID.ToString());
		
		m_chatClient.Connect(ip, port);
	}

	/// <summary>
	/// Fields are packed in the order the server reads them, each converted to big-endian; the
	/// channel user id is also stored for later packets.
	/// </summary>
	public void SendLogin(int channel_id, long channel_user_id, int game_server_id, int login_key, int chat_group_num, int lang_code, int guild_num)
	{
		if (D.L) Debug.Log("FishingMessenger.SendLogin");

		channel_id		= IPAddress.HostToNetworkOrder(channel_id);
		channel_user_id = IPAddress.HostToNetworkOrder(m_channelUserID = channel_user_id);
		game_server_id	= IPAddress.HostToNetworkOrder(game_server_id);
		login_key		= IPAddress.HostToNetworkOrder(login_key);
		chat_group_num	= IPAddress.HostToNetworkOrder(chat_group_num);
		lang_code		= IPAddress.HostToNetworkOrder(lang_code);
		guild_num = IPAddress.HostToNetworkOrder(guild_num);

		m_chatClient.BeginPack(PACKET_ID_LOGIN_V2_REQ);
		m_chatClient.PackInt32(channel_id);
		m_chatClient.PackInt64(channel_user_id);
		m_chatClient.PackInt32(game_server_id);
		m_chatClient.PackInt32(login_key);
		m_chatClient.PackInt32(chat_group_num);
		m_chatClient.PackInt32(lang_code);
		m_chatClient.PackInt32(guild_num);
		m_chatClient.EndPack();
		m_chatClient.SendPacket();

		ChatSocket.LogInfoFormat("SendLogin");
	}

	/// <summary>
	/// Sends the current ping number with the session identity; CheckVital calls it every
	/// m_endPingTime seconds.
	/// </summary>
	private void SendPing(Int32 ping_num)
	{
		ping_num = IPAddress.HostToNetworkOrder(ping_num);
		var channel_user_id = IPAddress.HostToNetworkOrder(m_channelUserID);
		var user_seq = IPAddress.HostToNetworkOrder(m_userSeq);

		m_chatClient.BeginPack(PACKET_ID_PING_REQ);
		m_chatClient.PackInt64(channel_user_id);
		m_chatClient.PackInt64(user_seq);
		m_chatClient.PackInt32(ping_num);
		m_chatClient.EndPack();
		m_chatClient.SendPacket();

		ChatSocket.LogInfoFormat("SendPing");
	}

    /// <summary>
    /// The reply arrives as PACKET_ID_GROUP_CHANGE_RES, and RecvChangeGroup stores the group the
    /// server returns.
    /// </summary>
    public void SendChangeGroup(Int32 chat_group_num)
    {
        chat_group_num = IPAddress.HostToNetworkOrder(chat_group_num);
        var channel_user_id = IPAddress.HostToNetworkOrder(m_channelUserID);
        var user_seq = IPAddress.HostToNetworkOrder(m_userSeq);

        m_chatClient.BeginPack(PACKET_ID_GROUP_CHANGE_REQ);
        m_chatClient.PackInt64(channel_user_id);
        m_chatClient.PackInt64(user_seq);
        m_chatClient.PackInt32(chat_group_num);
        m_chatClient.EndPack();
        m_chatClient.SendPacket();
    }

	/// <summary>
	/// The reply is handled by RecvChangeGuild, which also loads the new guild's chat history.
	/// </summary>
	public void SendChangeGuild(Int32 chat_guild_num)
	{
		chat_guild_num = IPAddress.HostToNetworkOrder(chat_guild_num);
		var channel_user_id = IPAddress.HostToNetworkOrder(m_channelUserID);
		var user_seq = IPAddress.HostToNetworkOrder(m_userSeq);

		m_chatClient.BeginPack(PACKET_ID_GUILD_NUM_CHANGE_REQ);
		m_chatClient.PackInt64(channel_user_id);
		m_chatClient.PackInt64(user_seq);
		m_chatClient.PackInt32(chat_guild_num);
		m_chatClient.EndPack();
		m_chatClient.SendPacket();
	}

	/// <summary>
	/// RecvChangeGuild's history request is skipped for guild 0.
	/// </summary>
	public void SendLeaveGuild()
	{
		SendChangeGuild(0);
	}


	/// <summary>
	/// The reply is handled by RecvChangeLanguage, which stores both the language and the group the
	/// server assigns.
	/// </summary>
	public void SendChangeLanguage(Int32 chat_language_num)
    {
        chat_language_num = IPAddress.HostToNetworkOrder(chat_language_num);
        var channel_user_id = IPAddress.HostToNetworkOrder(m_channelUserID);
        var user_seq = IPAddress.HostToNetworkOrder(m_userSeq);

        m_chatClient.BeginPack(PACKET_ID_LANG_CODE_CHANGE_REQ);
        m_chatClient.PackInt64(channel_user_id);
        m_chatClient.PackInt64(user_seq);
        m_chatClient.PackInt32(chat_language_num);
        m_chatClient.EndPack();
        m_chatClient.SendPacket();
    }

    /// <summary>
    /// Text is encoded as ASCII, so characters outside it become '?', then turned into Base64. The
    /// length field counts Base64 characters and is swapped to big-endian through Int16; for
    /// example, 5 bytes give 8 characters.
    /// </summary>
    public void SendUserChat(string message)
    {
        char[] msg_buf = EncodeMsg(Encoding.ASCII.GetBytes(message));
        UInt16 msg_len = (UInt16)IPAddress.HostToNetworkOrder((Int16)msg_buf.Length);

        var channel_user_id = IPAddress.HostToNetworkOrder(m_channelUserID);
        var user_seq = IPAddress.HostToNetworkOrder(m_userSeq);

        m_chatClient.BeginPack(PACKET_ID_USER_CHAT_REQ);
        m_chatClient.PackInt64(channel_user_id);
        m_chatClient.PackInt64(user_seq);
        m_chatClient.PackUInt16(msg_len);
        m_chatClient.PackChars(msg_buf);
        m_chatClient.EndPack();
        m_chatClient.SendPacket();
    }

	public void SendUserGuildChatOld(string message)
	{
		char[] msg_buf = EncodeMsg(Encoding.ASCII.GetBytes(message));
		UInt16 msg_len = (UInt16)IPAddress.HostToNetworkOrder((Int16)msg_buf.Length);
		
		var channel_user_id = IPAddress.HostToNetworkOrder(m_channelUserID);
		var user_seq = IPAddress.HostToNetworkOrder(m_userSeq);
		
		m_chatClient.BeginPack(PACKET_ID_USER_GUILD_CHAT_REQ);
		m_chatClient.PackInt64(channel_user_id);
		m_chatClient.PackInt64(user_seq);
		m_chatClient.PackUInt16(msg_len);
		m_chatClient.PackChars(msg_buf);
		m_chatClient.EndPack();
		m_chatClient.SendPacket();
	}

	/// <summary>
	/// This packet puts a leading Int32 flag, Write_History, set to 1, before the usual identity
	/// fields.
	/// </summary>
	public void SendUserGuildChatAndWriteHistory(string message)
	{
		char[] msg_buf = EncodeMsg(Encoding.ASCII.GetBytes(message));
		UInt16 msg_len = (UInt16)IPAddress.HostToNetworkOrder((Int16)msg_buf.Length);

		var channel_user_id = IPAddress.HostToNetworkOrder(m_channelUserID);
		var user_seq = IPAddress.HostToNetworkOrder(m_userSeq);

		int Write_History = IPAddress.HostToNetworkOrder(1);

		m_chatClient.BeginPack(PACKET_ID_USER_GUILD_CHAT_REQ_V2);
		m_chatClient.PackInt32(Write_History);
		m_chatClient.PackInt64(channel_user_id);
		m_chatClient.PackInt64(user_seq);
		m_chatClient.PackUInt16(msg_len);
		m_chatClient.PackChars(msg_buf);
		m_chatClient.EndPack();
		m_chatClient.SendPacket();
	}

    /// <summary>
    /// Uses UTF-16 little-endian bytes instead of ASCII, so characters are not replaced; the length
    /// still counts Base64 characters.
    /// </summary>
    public void SendUserWideChat(string message)
    {
        char[] msg_buf = EncodeMsg(Encoding.Unicode.GetBytes(message));
        UInt16 msg_len = (UInt16)IPAddress.HostToNetworkOrder((Int16)msg_buf.Length);

        var channel_user_id = IPAddress.HostToNetworkOrder(m_channelUserID);
        var user_seq = IPAddress.HostToNetworkOrder(m_userSeq);

        m_chatClient.BeginPack(PACKET_ID_USER_WIDE_CHAT_REQ);
        m_chatClient.PackInt64(channel_user_id);
        m_chatClient.PackInt64(user_seq);
        m_chatClient.PackUInt16(msg_len);
        m_chatClient.PackChars(msg_buf);
        m_chatClient.EndPack();
        m_chatClient.SendPacket();
    }

	/// <summary>
	/// Skipped when guild data is missing or empty; otherwise sends the member count followed by
	/// each member's hub UID, and the reply lists which of them are online.
	/// </summary>
	private void SendGuildMemberLive()
	{
		if (GuildInfo.Data == null || GuildInfo.Data.m_listMember == null || GuildInfo.Data.m_listMember.Count <= 0)
		{
			return;
		}
		long channel_user_id = IPAddress.HostToNetworkOrder(m_channelUserID);
		long user_seq = IPAddress.HostToNetworkOrder(m_userSeq);
		int size = IPAddress.HostToNetworkOrder(GuildInfo.Data.m_listMember.Count);

		m_chatClient.BeginPack(PACKET_ID_USER_INFO_LIST_REQ);
		m_chatClient.PackInt64(channel_user_id);
		m_chatClient.PackInt64(user_seq);
		m_chatClient.PackInt32(size);
		for (int i = 0; i < GuildInfo.Data.m_listMember.Count; ++i)
		{
			m_chatClient.PackInt64(IPAddress.HostToNetworkOrder(GuildInfo.Data.m_listMember[i].m_nHubUID));
		}
		m_chatClient.EndPack();
		m_chatClient.SendPacket();
	}

    /// <summary>
    /// Converts the caller's array to big-endian in place, so on little-endian hosts its values are
    /// byte-swapped after the call. Here the count and IDs come before the text.
    /// </summary>
    public void SendUserListChat(string message, Int64[] user_id_list)
    {
        char[] msg_buf = EncodeMsg(Encoding.Unicode.GetBytes(message));
        UInt16 msg_len = (UInt16)IPAddress.HostToNetworkOrder((Int16)msg_buf.Length);

        var channel_user_id = IPAddress.HostToNetworkOrder(m_channelUserID);
        var user_seq = IPAddress.HostToNetworkOrder(m_userSeq);

        for (var i = 0; i < user_id_list.Length; ++i)
            user_id_list[i] = IPAddress.HostToNetworkOrder(user_id_list[i]);
        var list_count = IPAddress.HostToNetworkOrder(user_id_list.Length);

        m_chatClient.BeginPack(PACKET_ID_USER_CHAT_USER_LIST_REQ);
        m_chatClient.PackInt64(channel_user_id);
        m_chatClient.PackInt64(user_seq);
        m_chatClient.PackInt32(list_count);

        for (var i = 0; i < user_id_list.Length; ++i)
            m_chatClient.PackInt64(user_id_list[i]);

        m_chatClient.PackUInt16(msg_len);
        m_chatClient.PackChars(msg_buf);
        m_chatClient.EndPack();
        m_chatClient.SendPacket();
    }

	public void CheckGuildMemberVital()
	{
		StartCoroutine(StartCheckGuildMemberVital());
	}

	/// <summary>
	/// Runs one round of the guild presence poll. It waits FishingMessengerInfo.m_iRefreshTime
	/// seconds, then until a PopupChatScrollCamera exists. It sends only while pinging, connected,
	/// with isReconnecting true and outside the first scene. The reply handler starts the next
	/// round, so the poll stops after a round that sends nothing.
	/// </summary>
	IEnumerator StartCheckGuildMemberVital()
	{
		yield return new WaitForSeconds(FishingMessengerInfo.m_iRefreshTime);
		while (PopupChatScrollCamera.Instance == null)
		{
			yield return null;
		}

		if (m_doPing == true && m_chatClient.IsConnected && isReconnecting)
		{
			if (!UnityScene.IsInFirst)  
			{
				SendGuildMemberLive();
			}
		}
		
		yield return null;
	}

	/// <summary>
	/// Starts a new CheckVital loop; that loop checks m_doPing after each wait.
	/// </summary>
	public void StartPing()
	{
		m_doPing = true;
		StartCoroutine(CheckVital());
	}

	public void StopPing()
	{
		m_doPing = false;
		StopCoroutine(CheckVital());
	}

	/// <summary>
	/// Stores the session values the server assigns, which later requests and Update depend on,
	/// then starts pinging, tells the UI and fetches guild chat history.
	/// </summary>
	private void RecvLogin(long user_seq, Int32 chat_group_num, Int32 lang_code, int guild_num)
	{
		m_userSeq = user_seq;
		m_langCode = lang_code;
		FishingMessengerInfo.m_iGuildChannel = guild_num;
		m_chattingGroupNum = chat_group_num;

		StartPing();
		isAfterFirstConnected = true;

		m_chatInterface.OnRecvLogin(m_chattingGroupNum);

		SendReqGuildChatHistory(m_loginKey, guild_num);
	}

	/// <summary>
	/// If the reply carries 5, m_pingNum becomes 6, above the 5 CheckVital sent, so the loop keeps
	/// going.
	/// </summary>
	private void RecvPing(Int32 ping_num)
	{
		m_pingNum = ping_num + 1;
	}

	/// <summary>
	/// The group is stored whatever the result; the UI gets success only for result 1.
	/// </summary>
	private void RecvChangeGroup(Int32 result, Int32 chat_group_num)
	{
		if (D.L) Debug.Log("RecvChangeGroup");

		m_chattingGroupNum = chat_group_num;
		m_chatInterface.OnRecvChangeGroup(result == 1, chat_group_num);
	}

	private void RecvChangeGuild(Int32 result, Int32 chat_guild_num)
	{
		if (D.L) Debug.Log("RecvChangeGuild");

		m_chatInterface.OnRecvChangeGuild(result == 1, chat_guild_num);
		SendReqGuildChatHistory(m_loginKey, chat_guild_num);
	}

	/// <summary>
	/// Skips guild 0 and the guild last fetched. The guild is recorded before the request, so a
	/// repeated login or change to the same guild does not fetch again. Each history string is
	/// passed on in the order of the reply's list.
	/// </summary>
	private void SendReqGuildChatHistory(Int32 login_key, long guild_uid)
	{
		if (guild_uid == 0)
		{
			return;
		}
		if (UserInfo.LastRecvGuildChatHistory == guild_uid)
		{
			return;
		}
		UserInfo.LastRecvGuildChatHistory = guild_uid;
		
		SReqGuildChatHistory req = new SReqGuildChatHistory();
		req.login_key = m_loginKey;
		req.guild_uid = guild_uid;
		
		PhpManager.Instance.SendSimple(req, new SReqGuildChatHistory.ResFunc((bool success, SResGuildChatHistory res) => 
		                               {
			foreach (string message in res.m_listHistory)
			{
				FishingChat.ProcessGuildUserMessageHistory(message);
			}
		}));
	}

	private void RecvChangeLanguage(Int32 result, Int32 chat_language_num, Int32 chat_group_num)
	{
		if (D.L) Debug.Log("RecvChangeLanguage");

		m_langCode = chat_language_num;
		m_chattingGroupNum = chat_group_num;
		m_chatInterface.OnRecvChangeLanguage(result == 1, chat_language_num, chat_group_num);
	}

	private void RecvUserChat(Int32 result)
	{
		if (D.L) Debug.Log("RecvUserChat");
	}

	/// <summary>
	/// DecodeMsg has already turned the Base64 into bytes; they are read as ASCII to match
	/// SendUserChat.
	/// </summary>
	private void RecvUserChatNotify(byte[] byte_buf)
	{
		if (D.L) Debug.Log("RecvUserChatNotify");

		m_chatInterface.OnRecvUserChatNotify(Encoding.ASCII.GetString(byte_buf));
	}

	/// <summary>
	/// DecodeSeverMsg produced UTF-16 bytes, so they are read with Encoding.Unicode.
	/// </summary>
	private void RecvServerChatNotify(byte[] byte_buf)
	{
		if (D.L) Debug.Log("RecvServerChatNotify");
	
        m_chatInterface.OnRecvServerChatNotify(Encoding.Unicode.GetString(byte_buf));
	}

	private void RecvUserWideChat(Int32 result)
	{
		if (D.L) Debug.Log("RecvUserWideChat");

		m_chatInterface.OnRecvUserWideChat(result == 1);
	}

	private void RecvUserListChat(Int32 send_count)
	{
	}


	private void RecvUserGuildChat(Int32 result)
	{
		if (D.L) Debug.Log("RecvGuildChatNotify result : (0:false)" + result.ToString());
	}

	// 길드원 접속 상태를 체크.
	private void RecvGuildUserVital()
	{
		if (D.L) Debug.Log("RecvGuildUserVital");
		CheckGuildMemberVital();
	}

	private void RecvUserGuildChatNotify(byte[] byte_buf)
	{		
		if (D.L) Debug.Log("RecvUserChatNotify");
		
		m_chatInterface.OnRecvUserGuildChatNotify(Encoding.ASCII.GetString(byte_buf));
	}

    private void RecvError(ERROR error)
    {
        m_chatInterface.OnRecvError(error);
    }

    /// <summary>
    /// Clearing isAfterFirstConnected makes the next Update attempt request a new address rather
    /// than reuse the cached one, unless a login reply arrives first.
    /// </summary>
    public void Disconnected()
	{
		if (D.L) Debug.Log("FishingMessenger.Disconnected, IsConnected=" + m_chatClient.IsConnected + ", isReconnecting=" + isReconnecting);

		isAfterFirstConnected = false;
		TryReconnect();
	}

    private void Connected()
    {
		if (D.L) Debug.Log("Connected");

        m_chatInterface.OnConnected();
    }

	/// <summary>
	/// Language and guild channel are recomputed from current options and guild state on each
	/// connect, so a reconnect logs in with anything that changed while offline. The login passes
	/// channel id 1 and the last known group.
	/// </summary>
	private void OnConnected()
	{
		if (D.L) Debug.Log("FishingMessenger.OnConnected");

		if (D.L) Debug.Log("cur languge = " + OptionInfo.eLanguage);
		m_langCode = ChatUIUtil.LangCodeClientToServer(OptionInfo.eLanguage);

		if (GuildInfo.IsJoined())
		{
			FishingMessengerInfo.m_iGuildChannel = (int)GuildInfo.GetGuild_UID();
		}
		else
		{
			FishingMessengerInfo.m_iGuildChannel = 0;
		}

		Connected();
		SendLogin(1, m_channelUserID, m_gameServerID, m_loginKey, m_chattingGroupNum, m_langCode, FishingMessengerInfo.m_iGuildChannel);
	}

	/// <summary>
	/// Each buffer is copied over the start of the shared stream and read from position 0, and a
	/// longer buffer grows the stream. Bytes from longer earlier packets stay past the end but are
	/// not read when the packet's own lengths are right. Unknown packet ids are ignored.
	/// </summary>
	private void OnRecved(byte[] data)
	{
		if (data == null) return;
		if (m_packReader == null) return;

		m_packReader.BaseStream.Seek(0, SeekOrigin.Begin);
		m_packReader.BaseStream.Write(data, 0, data.Length);
		m_packReader.BaseStream.Seek(0, SeekOrigin.Begin);

		UInt16 packet_id = (UInt16)IPAddress.NetworkToHostOrder((Int16)m_packReader.ReadUInt16());
		
		ChatSocket.LogInfoFormat("OnRecved: protocol={0}, data={1}", packet_id, data.Length);
		
		switch (packet_id)
		{
		case PACKET_ID_ERROR:
		{
			ChatSocket.LogInfoFormat("OnRecved: PACKET_ID_ERROR");
			var error = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			if (D.L) Debug.Log("chatting error occurred : " + error);
			RecvError((ERROR)error);
		}
		break;
		case PACKET_ID_LOGIN_V2_RES:
		{
			ChatSocket.LogInfoFormat("OnRecved: PACKET_ID_LOGIN_V2_RES");
			if (D.L) Debug.Log("recieve res login : ");
			var user_seq = IPAddress.NetworkToHostOrder(m_packReader.ReadInt64());
			Int32 chat_group_num = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			Int32 lang_code = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			Int32 guild_num = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			RecvLogin(user_seq, chat_group_num, lang_code, guild_num);
		}
		break;
		case PACKET_ID_PING_RES:
		{
			ChatSocket.LogInfoFormat("OnRecved: PACKET_ID_PING_RES");
			Int32 ping_num = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			RecvPing(ping_num);
		}
		break;
		case PACKET_ID_GROUP_CHANGE_RES:
		{
			Int32 result = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			Int32 chat_group_num = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			RecvChangeGroup(result, chat_group_num);
		}
		break;
		case PACKET_ID_GUILD_NUM_CHANGE_RES:
		{
			Int32 result = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			Int32 guild_num = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			RecvChangeGuild(result, guild_num);
		}
		break;
		case PACKET_ID_LANG_CODE_CHANGE_RES:
		{
			Int32 result = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			Int32 chat_lang_num = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			Int32 chat_group_num = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			RecvChangeLanguage(result, chat_lang_num, chat_group_num);
		}
		break;
		case PACKET_ID_USER_CHAT_RES:
		{
			Int32 result = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			RecvUserChat(result);
		}
		break;
		case PACKET_ID_USER_CHAT_NOTIFY:
		{
			UInt16 buf_size = (UInt16)IPAddress.NetworkToHostOrder((Int16)m_packReader.ReadUInt16());
			char[] byte_buf = m_packReader.ReadChars(buf_size);
			// Base64 text is ASCII, so with the reader's default UTF-8 decoding each character
			// read is one byte; malformed Base64 makes FromBase64CharArray throw out of OnRecved.
			RecvUserChatNotify(DecodeMsg(byte_buf));
		}
		break;
		case PACKET_ID_SERVER_CHAT_NOTIFY:
		{
			UInt16 buf_size = (UInt16)IPAddress.NetworkToHostOrder((Int16)m_packReader.ReadUInt16());
			if (D.L) Debug.Log(buf_size.ToString());
			char[] byte_buf = m_packReader.ReadChars(buf_size);
			RecvServerChatNotify(DecodeSeverMsg(byte_buf));
		}
		break;
		case PACKET_ID_USER_GUILD_CHAT_NOTIFY :
		{
			UInt16 buf_size = (UInt16)IPAddress.NetworkToHostOrder((Int16)m_packReader.ReadUInt16());
			char[] byte_buf = m_packReader.ReadChars(buf_size);
			RecvUserGuildChatNotify(DecodeMsg(byte_buf));
		}
		break;
		case PACKET_ID_USER_WIDE_CHAT_RES:
		{
			Int32 result = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			RecvUserWideChat(result);
		}
		break;
		case PACKET_ID_USER_CHAT_USER_LIST_RES:
		{
			Int32 send_count = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			RecvUserListChat(send_count);
		}
		break;
		case PACKET_ID_USER_INFO_LIST_RES:
		{
			if (D.L) Debug.Log("PACKET_ID_USER_INFO_LIST_RES1");
			// Every member is marked offline first and only listed members are set online, so
			// absent members end offline; CheckOnlineToOffline then reports changes, and
			// RecvGuildUserVital schedules the next poll.
			ResetOnlineList();
			// The result is read only to move the reader to the size field.
			Int32 result = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			Int32 size = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			if (D.L) Debug.Log("PACKET_ID_USER_INFO_LIST_RES2");
			for (int i = 0; i < size; ++i)
			{
				long nHubUID = IPAddress.NetworkToHostOrder(m_packReader.ReadInt64());
				// The room sequence is read to move the reader to the next entry.
				Int32 nRoomSeq = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
				if (D.L) Debug.Log("PACKET_ID_USER_INFO_LIST_RES : " + nHubUID.ToString());

				if (GuildInfo.Data != null && GuildInfo.GetMember(GuildInfo.Data, nHubUID) != null)
				{
					GuildInfo.GetMember(GuildInfo.Data, nHubUID).m_bOnline = true;
				}
			}
			if (D.L) Debug.Log("CheckOnlineToOffline");
			CheckOnlineToOffline();

			if (D.L) Debug.Log("RecvGuildUserVital");
			RecvGuildUserVital();
		}
		break;
		case PACKET_ID_USER_GUILD_CHAT_RES:
		{
			Int32 result = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());			
			RecvUserGuildChat(result);
		}
		break;
		case PACKET_ID_USER_GUILD_CHAT_RES_V2:
		{
			Int32 result = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			RecvUserGuildChat(result);
		}
		break;

		default:break;
		}
	}

	private void ResetOnlineList()
	{
		if (D.L) Debug.Log("ResetOnlineList");
		if (GuildInfo.Data == null || GuildInfo.Data.m_listMember == null)
		{
			return;
		}
		foreach (FishingGuildMember member in GuildInfo.Data.m_listMember)
		{
			member.m_bOnline = false;
		}
	}

	/// <summary>
	/// A member with m_bOldOnline true who was missing from this reply fires
	/// OnRecvGuildUserDisconnected once and has the flag cleared. A member in the reply gets the
	/// flag set, and coming online raises no event.
	/// </summary>
	private void CheckOnlineToOffline()
	{
		if (D.L) Debug.Log("CheckOnlineToOffline");
		if (GuildInfo.Data == null || GuildInfo.Data.m_listMember == null)
		{
			return;
		}
		foreach (FishingGuildMember member in GuildInfo.Data.m_listMember)
		{
			if (member.m_bOldOnline == true && member.m_bOnline == false)
			{
				m_chatInterface.OnRecvGuildUserDisconnected(member.m_nHubUID);
				member.m_bOldOnline = false;
			}
			if (member.m_bOnline == true)
			{
				member.m_bOldOnline = true;
			}
		}
	}

	/// <summary>
	/// Sends a ping, waits m_endPingTime, and repeats only if a reply raised m_pingNum in between.
	/// Leaving the loop for any reason records LastSessionTime. If pinging was still on, the link
	/// is declared lost through StopPing and Disconnected.
	/// </summary>
	IEnumerator CheckVital()
	{
		ChatSocket.LogInfoFormat("CheckVital");
		
		while (m_doPing && m_chatClient.IsConnected)
		{
			int oldPing = m_pingNum;
			SendPing(m_pingNum);
			
			yield return new WaitForSeconds(m_endPingTime);
			
			if (!m_doPing || !m_chatClient.IsConnected)
			{
				break;
			}
			
			if (m_pingNum <= oldPing)
			{
				break;
			}
		}
		
		LastSessionTime = Time.realtimeSinceStartup;
		
		if (m_doPing)
		{
			StopPing();
			Disconnected();
		}
	}

    /// <summary>
    /// The output length is four thirds of the input, rounded up to a multiple of four, which is
    /// the exact Base64 size; 5 bytes give 6.67, truncated to 6, then padded to 8.
    /// </summary>
    private char[] EncodeMsg(Byte[] byte_buf)
    {
        long encoded_length = (long)((4.0 / 3.0) * byte_buf.Length);

        if (encoded_length % 4 != 0)
            encoded_length += (4 - encoded_length % 4);

        char[] encoded_buf = new char[encoded_length];

        Convert.ToBase64CharArray(byte_buf, 0, byte_buf.Length, encoded_buf, 0);

        return encoded_buf;
    }

    private Byte[] DecodeMsg(char[] msg_buf)
    {
        Byte[] decoded_buf = Convert.FromBase64CharArray(msg_buf, 0, msg_buf.Length);

        return decoded_buf;
    }

    /// <summary>
    /// Server messages are UTF-8 inside the Base64; converting them to UTF-16 lets
    /// RecvServerChatNotify decode them with Encoding.Unicode.
    /// </summary>
    private Byte[] DecodeSeverMsg(char[] msg_buf)
    {
        var utf8 = Encoding.UTF8;
        var unicode = Encoding.Unicode;

        var tmp = Convert.FromBase64CharArray(msg_buf, 0, msg_buf.Length);
        var decoded_buf = Encoding.Convert(utf8, unicode, tmp);

        return decoded_buf;
    }
}
