/*
 * Turns incoming chat and notice packets, and messages raised locally, into rich-text lines ready
 * for a chat view. Static factories parse or take raw input, reject unwanted or malformed packets
 * by returning null, and fill private fields according to the notice type. Formatting is lazy:
 * reading FormattedMessage or FormattedMessageSingleLine runs GenerateFormattedMessage. That
 * method dispatches on the notice type to a builder, which writes a full string and a single-line
 * string wrapped in Unity color tags. Results stay cached until the language option changes,
 * except user chat, which is built once. A static CacheLocalText property joins localized chat
 * templates with a fixed character set.
 */
using System;
using UnityEngine;

public class FishingChatData
{
	/// <summary>
	/// Hex RGB values that C_Tag places inside Unity rich-text color tags; each builder closes its
	/// tag with C_Tag_CLOSE.
	/// </summary>
	private const string COLOR_NORMAL 		= "#eceff1";
	private const string COLOR_GUILD 		= "#00c853";
	private const string COLOR_NOTICE 	= "#fdd835";
	private const string COLOR_INFO 		= "#1e88e5";
	private const string COLOR_INFO_LINK 	= "#f9a825";
	private const string COLOR_SYSTEM 	= "#e91e63";
	private const string C_Tag_CLOSE 		= "</color>";
	
	/// <summary>
	/// Longest user ID kept in single-line text. WrapID cuts longer IDs to this length and adds
	/// "...", so "FisherKing99" (12 chars) becomes "[FisherKi...]".
	/// </summary>
	private const int LEN_ID_SINGLE_LINE 	= 8;
	
	private string					m_strLanguage;
	private long					m_nChannel;
	private string					m_strOriginalPacket;
	/// <summary>
	/// Parsed packet. Messages created locally set this to null (network and guild-user messages)
	/// or JSONObject.obj (user and guild notices).
	/// </summary>
	private JSONObject				m_jsonOriginal;
	private FishingChat.NOTICE_TYPE	m_eNoticeType;
	private string					m_strUserID;
	private long					m_nUserUID;
    private bool                    m_bConnect;
	private string					m_strMessage;
	private FishingItem				m_itemData;
	private string					m_strGachaID;
	private int						m_iPoint;
	private int						m_iRank;
	private string					m_strFishID;
	private float					m_fFishLength;
	private DateTime				m_dtFishCaughtTime;
	/// <summary>
	/// Filled from GUILD_BUFF notice data in NoticeMessage; MakeGuildBuffMsg builds its text from
	/// m_buffId.
	/// </summary>
	private int						m_buffUId			= 0;
	private int						m_buffId			= 0;
	private int						m_buffCount			= 0;
	private int						m_buffType			= 0;
	private long					m_guildUId			= 0;
	private long					m_leftTimeStart		= 0;
	private long					m_leftTimeEnd		= 0;
	private long					m_leftTimeResume	= 0;
	/// <summary>
	/// Arguments that Localization.Get receives for network, system, GM and guild notice keys; when
	/// null or empty, the key is localized without arguments.
	/// </summary>
	private object[] 				m_arrNetworkLogObj;
	
	/// <summary>
	/// Cache state for the formatted strings: whether they have been built and in which language.
	/// </summary>
	private bool					m_bGeneratedMessage;
	private LANGUAGE_OPTION			m_eGeneratedLanguage;
	private string					m_strFormatted;
	private string					m_strFormattedSingleLine;

	// property
	public FishingChat.NOTICE_TYPE NoticeType
	{
		get { return m_eNoticeType; }
	}

	public string UserID
	{
		get { return m_strUserID; }
	}

    public long UserUID
    {
        get { return m_nUserUID; }
    }
	
    public bool IsConnect
    {
        get { return m_bConnect; }
    }

	public string Message
	{
		get { return m_strMessage; }
	}

	public FishingItem Item
	{
		get { return m_itemData; }
	}

	public string GachaID
	{
		get { return m_strGachaID; }
	}

	public string FishID
	{
		get { return m_strFishID; }
	}

	public float FishLength
	{
		get { return m_fFishLength; }
	}

	public DateTime FishCaughtTime
	{
		get { return m_dtFishCaughtTime; }
	}

	public string FormattedMessage
	{
		get 
		{ 
			// Rebuilds on the first read, and for non-user messages again whenever
			// OptionInfo.eLanguage differs from the language used last time.
			if (m_bGeneratedMessage == false || IsInvalidLanguage() == true) {
				GenerateFormattedMessage();
			}
			return m_strFormatted;
		}
	}

	/// <summary>
	/// Differs from FormattedMessage only when the builder truncates a user ID longer than
	/// LEN_ID_SINGLE_LINE.
	/// </summary>
	public string FormattedMessageSingleLine
	{
		get 
		{ 
			if (m_bGeneratedMessage == false || IsInvalidLanguage() == true) {
				GenerateFormattedMessage();
			}
			return m_strFormattedSingleLine;
		}
	}
	public bool IsGuildMsg()
	{
		if (m_eNoticeType == FishingChat.NOTICE_TYPE.GUILD_BUFF || m_eNoticeType == FishingChat.NOTICE_TYPE.GUILD_NOTICE) return true;
		return false;
	}

	/// <summary>
	/// User chat (NONE) reports false, so a language switch never rebuilds typed text; every other
	/// type compares the built language with the current one.
	/// </summary>
	private bool IsInvalidLanguage()
	{
		if (m_eNoticeType == FishingChat.NOTICE_TYPE.NONE) {
			return false;
		} else {
			return (m_eGeneratedLanguage != OptionInfo.eLanguage);
		}
	}

	/// <summary>
	/// Each builder writes both m_strFormatted and m_strFormattedSingleLine. POINTRANK_NOTICE calls
	/// no builder and leaves both strings as they were (null on the first build), yet the cache
	/// flag is still set below.
	/// </summary>
	private void GenerateFormattedMessage()
	{
		switch (m_eNoticeType)
		{
		case FishingChat.NOTICE_TYPE.NONE:				MakeUserChatMsg();				break;
		case FishingChat.NOTICE_TYPE.GACHA_NOTICE:		MakeGachaBoxItemInfoMsg();		break;
		case FishingChat.NOTICE_TYPE.UPGRADE_NOTICE:	MakeEquipUpgradeInfoMsg();		break;
		case FishingChat.NOTICE_TYPE.POINTRANK_NOTICE:									break;
		case FishingChat.NOTICE_TYPE.FISHRANK_NOTICE:	MakeFishRankingInfoMsg();		break;
		case FishingChat.NOTICE_TYPE.FISH_SSS_NOTICE:	MakeFishGetSSSInfoMsg();		break;
		case FishingChat.NOTICE_TYPE.GUILD_BUFF:		MakeGuildBuffMsg();				break;
		case FishingChat.NOTICE_TYPE.GUILD_NOTICE:		MakeGuildNoticeMsg();			break;
		case FishingChat.NOTICE_TYPE.SYSTEM_NOTICE:
		case FishingChat.NOTICE_TYPE.GM_NOTICE:			MakeNetworkGMMsg();				break;
		case FishingChat.NOTICE_TYPE.NETWORK_LOG:		MakeNetworkLogMsg();			break;
		// Types with no case here, such as CMD_LIST, FIXED_NOTICE and EVENT_NOTICE, only log when
		// D.L is set, and their strings stay unchanged.
		default:
			{
				if (D.L){
					Debug.LogError("Not Found Type. " + m_eNoticeType);
				}
			}
			break;
		}
		// Recorded after dispatch so later reads return the cached strings until the language
		// changes.
		m_bGeneratedMessage		= true;
		m_eGeneratedLanguage	= OptionInfo.eLanguage;
	}
	public bool IsUserMessage()
	{
		return m_eNoticeType == FishingChat.NOTICE_TYPE.NONE;
	}

	/// <summary>
	/// string.Format throws when the format has a stray brace or an index beyond args. The fallback
	/// then replaces each "{i}" literally, so SafeFormat("a {0} b {", "X") gives "a X b {". Null
	/// args make Format throw as well, and the format comes back unchanged.
	/// </summary>
	public static string SafeFormat(string format, params string[] args)
	{
		try{
			return string.Format(format, args);
		}catch(Exception){
			string result = format;
			if(args!= null){
				for(int i = 0; i < args.Length; i++){
					result = result.Replace("{"+i+"}",args[i]);
				}
			}
			return result;
		}
	}
	/// <summary>
	/// Shows typed text as "[ID] : text" in the normal color; filtering runs before the
	/// localization check, so a filtered message can still begin with '|'.
	/// </summary>
	private void MakeUserChatMsg()
	{
		string msg = m_strMessage;
		/// 금지어 필터링.
		if(UserInfo.IsRecvChatFilter == true){
			msg = FishingChat.FilteringProhibitedWord(msg);
		}
		// A leading '|' marks the text as a localization key instead of typed text.
		if(msg.Length > 0 && msg[0] == '|'){
			msg = Localization.Get(msg);
		}
		string format = C_Tag(COLOR_NORMAL) + "{0} : {1}" + C_Tag_CLOSE;
        // Short IDs reuse the full string, since WrapID(true) would return the same result for
        // them.
        if (m_strUserID.Length > LEN_ID_SINGLE_LINE)
        {
			m_strFormatted = SafeFormat(format,  WrapID(false), msg);
			m_strFormattedSingleLine = SafeFormat(format,  WrapID(true), msg);
        }
        else
        {
			m_strFormatted	= SafeFormat(format,  WrapID(false), msg);
			m_strFormattedSingleLine = m_strFormatted;
        }
	}
	/// <summary>
	/// m_strMessage is a localization key here. No user ID is shown, so the full and single-line
	/// strings are identical.
	/// </summary>
	private void MakeGuildNoticeMsg()
	{
		string str = string.Empty;
        if (m_arrNetworkLogObj != null && m_arrNetworkLogObj.Length > 0)
        {
			str = C_Tag(RichTextMakeHelper.COLOR_GUILD) + Localization.Get(m_strMessage, m_arrNetworkLogObj) + C_Tag_CLOSE;
        }
        else
        {
			str = C_Tag(RichTextMakeHelper.COLOR_GUILD) +  Localization.Get(m_strMessage) + C_Tag_CLOSE;
        }
		
		m_strFormatted = str;
		m_strFormattedSingleLine = str;
	}
	/// <summary>
	/// The whole line, color included, comes from RichTextMakeHelper for this buff id.
	/// </summary>
	private void MakeGuildBuffMsg()
	{
		string str = string.Empty;
		str = RichTextMakeHelper.MakeGuildBufChatLog(m_buffId, true);
		m_strFormatted = str;
		m_strFormattedSingleLine = str;
	}
	/// <summary>
	/// Formats in two stages. Localization.Get gets the literal "{0}" as its first argument, so the
	/// localized text keeps a {0} slot. SafeFormat then fills that slot once with the full ID and
	/// once with the truncated ID.
	/// </summary>
	private void MakeGachaBoxItemInfoMsg() {
        string format = string.Empty;
        // "Gj_" boxes show a pearl name and the upgrade value. "gaca_", "gati_" and "gago_" boxes
        // show the item name. Any other prefix leaves format empty, so both strings become empty.
        if (m_strGachaID.StartsWith("Gj_"))
        {
            format = C_Tag(COLOR_INFO) + Localization.Get(MessageOfGacha(m_strGachaID), "{0}", WrapPearl(), m_itemData.m_iUpgrade) + C_Tag_CLOSE;
        }
        else if (m_strGachaID.StartsWith("gaca_") || m_strGachaID.StartsWith("gati_") || m_strGachaID.StartsWith("gago_")) {
            format = C_Tag(COLOR_INFO) + Localization.Get(MessageOfGacha(m_strGachaID), "{0}", WrapItem()) + C_Tag_CLOSE;
        }
        m_strFormatted = SafeFormat(format, WrapID(false));

        if (m_strUserID.Length > LEN_ID_SINGLE_LINE)
        {
            m_strFormattedSingleLine = SafeFormat(format, WrapID(true));
        }
        else {
            m_strFormattedSingleLine = m_strFormatted;
        }
    }
	/// <summary>
	/// Evolution-success text takes the placeholder, the item name and the evolution grade, in that
	/// order.
	/// </summary>
	private void MakeEquipUpgradeInfoMsg() {
        string format = C_Tag(COLOR_INFO) + Localization.Get("#Chat_Evolution_Success", "{0}", WrapItem(), m_itemData.m_iEvoGrade) + C_Tag_CLOSE;

        m_strFormatted = SafeFormat(format, WrapID(false));

        if (m_strUserID.Length > LEN_ID_SINGLE_LINE)
        {
            m_strFormattedSingleLine = SafeFormat(format, WrapID(true));
        }
        else {
            m_strFormattedSingleLine = m_strFormatted;
        }
    }
	/// <summary>
	/// The key suffix is the rank, so rank 2 gives "#Chat_WorldRanking_Point2"; s_arrKeys lists the
	/// suffixes 1 to 3.
	/// </summary>
	private void MakeWorldRecordInfoMsg() {
        string strKey = "#Chat_WorldRanking_Point" + m_iRank;
        string format = C_Tag(COLOR_INFO) + Localization.Get(strKey, "{0}", WrapPoint()) + C_Tag_CLOSE;
        m_strFormatted = SafeFormat(format, WrapID(false));

        if (m_strUserID.Length > LEN_ID_SINGLE_LINE)
        {
            m_strFormattedSingleLine = SafeFormat(format, WrapID(true));
        }
        else
        {
            m_strFormattedSingleLine = m_strFormatted;
        }
	}

	/// <summary>
	/// Fish-ranking text with the localized fish name; the user ID is filled in by the same
	/// two-pass method as the gacha text.
	/// </summary>
	private void MakeFishRankingInfoMsg(bool bSingleLine = false) {
        string format = C_Tag(COLOR_INFO) + Localization.Get("#Chat_WorldRanking_FishSize1", "{0}", WrapFishName()) + C_Tag_CLOSE;

        m_strFormatted = SafeFormat(format, WrapID(false));

        if (m_strUserID.Length > LEN_ID_SINGLE_LINE)
        {
            m_strFormattedSingleLine = SafeFormat(format, WrapID(true));
        }
        else
        {
            m_strFormattedSingleLine = m_strFormatted;
        }
    }
	/// <summary>
	/// SSS-catch text with the same structure as the fish ranking message.
	/// </summary>
	private void MakeFishGetSSSInfoMsg() {
        string format = C_Tag(COLOR_INFO) + Localization.Get("#Chat_Fishing_SSS", "{0}", WrapFishName()) + C_Tag_CLOSE;

        m_strFormatted = SafeFormat(format, WrapID(false));

        if (m_strUserID.Length > LEN_ID_SINGLE_LINE) {
            m_strFormattedSingleLine = SafeFormat(format, WrapID(true));
        }
        else {
            m_strFormattedSingleLine = m_strFormatted;
        }
	}
	/// <summary>
	/// Colors the line as system text; when arguments are present they are passed to the
	/// localization key.
	/// </summary>
	private void MakeNetworkLogMsg() {
        string str;
        if (m_arrNetworkLogObj != null && m_arrNetworkLogObj.Length > 0)
        {
            str = C_Tag(COLOR_SYSTEM) + Localization.Get(m_strMessage, m_arrNetworkLogObj) + C_Tag_CLOSE;
        }
        else
        {
            str = C_Tag(COLOR_SYSTEM) + Localization.Get(m_strMessage) + C_Tag_CLOSE;
        }
		m_strFormatted = str;
		m_strFormattedSingleLine = str;
	}
	/// <summary>
	/// Serves both SYSTEM_NOTICE and GM_NOTICE, including notices from CreateUserNotice, whose msg
	/// is localized here.
	/// </summary>
	private void MakeNetworkGMMsg() {
        string str;
        if (m_arrNetworkLogObj != null && m_arrNetworkLogObj.Length > 0)
        {
            str = C_Tag(COLOR_SYSTEM) + Localization.Get(m_strMessage, m_arrNetworkLogObj) + C_Tag_CLOSE;
        }
        else
        {
            str = C_Tag(COLOR_SYSTEM) + Localization.Get(m_strMessage) + C_Tag_CLOSE;
        }
		m_strFormatted = str;
		m_strFormattedSingleLine = str;
	}

    /// <summary>
    /// Gives an opening tag such as "&lt;color=#1e88e5&gt;"; the caller must add C_Tag_CLOSE.
    /// </summary>
    private string C_Tag(string color) {
		return SafeFormat("<color={0}>",  color);
    }

    /// <summary>
    /// Truncates only when single-line output is requested and the ID is longer than
    /// LEN_ID_SINGLE_LINE; otherwise the whole ID is bracketed.
    /// </summary>
    private string WrapID(bool bSingleLine) {
        if (bSingleLine && m_strUserID.Length > LEN_ID_SINGLE_LINE) {
			return C_Tag(COLOR_NORMAL) + "[" + m_strUserID.Substring(0, LEN_ID_SINGLE_LINE)+ "...]" + "</color>";
        }
        return C_Tag(COLOR_NORMAL) + "[" + m_strUserID + "]</color>";
    }

    /// <summary>
    /// Requires m_itemData, which only UPGRADE_NOTICE and GACHA_NOTICE packets fill.
    /// </summary>
    private string WrapItem() {
		return C_Tag(COLOR_INFO_LINK) +  GameData.LocalizationRodFullName(m_itemData.m_strItemID, m_itemData.m_iUpgrade, m_itemData.m_strAttr, 0) + C_Tag_CLOSE;
    }

    /// <summary>
    /// The pearl name lookup takes an EquipSocketItemInfo, so the item's upgrade value is copied
    /// into its grade field.
    /// </summary>
    private string WrapPearl() {
		EquipSocketItemInfo equipInfo = new EquipSocketItemInfo();
		equipInfo.m_strItemID 	= m_itemData.m_strItemID;
		equipInfo.m_strAttr 	= m_itemData.m_strAttr;
		equipInfo.m_iGrade 		= m_itemData.m_iUpgrade;
		return C_Tag(COLOR_INFO_LINK) +  GameData.LocalizationJewelleryFullName(equipInfo) + C_Tag_CLOSE;
    }

    /// <summary>
    /// The int point value is turned into a string by concatenation, with no number formatting.
    /// </summary>
    private string WrapPoint() {
        return  C_Tag(COLOR_INFO_LINK) + m_iPoint + C_Tag_CLOSE;
    }

    /// <summary>
    /// The fish id itself serves as the localization key.
    /// </summary>
    private string WrapFishName() {
        return C_Tag(COLOR_INFO_LINK) + Localization.Get(m_strFishID) + C_Tag_CLOSE;
    }

    /// <summary>
    /// Prefixes are checked in order. "gati_", "Gj_" ids not followed by 1 or 2, and unknown
    /// prefixes all return an empty key.
    /// </summary>
    public string MessageOfGacha(string gachaID) {
        string message = string.Empty;
        if (gachaID.StartsWith("gaca_")) {
            message = "#Chat_Goldbox_Get";
        }
        else if (gachaID.StartsWith("gati_")) {
        }
        else if (gachaID.StartsWith("gago_")) {
            message = "#Chat_Silverbox_Get";
        }
        else if (gachaID.StartsWith("Gj_1")) {
            message = "#Chat_ShinePearlbox_Get";
        }
        else if (gachaID.StartsWith("Gj_2")) {
            message = "#Chat_RarePearlbox_Get";
        }
        return message;
    }

    /// <summary>
    /// Returns null for every rejection, so callers must check. Guild connect packets are handled
    /// first and become GUILD_NOTICE lines. Chat type 5 then runs a server command. Remaining
    /// packets pass field, block and test checks before becoming a NONE user chat entry.
    /// </summary>
    public static FishingChatData UserMessage(string packet)
    {
        if (D.L)
        {
            Debug.Log("UserMessage ... " + packet);
        }

        JSONObject jsonData = new JSONObject(packet);

        //길드 관련 로그인 로그아웃 입니다.
        if(jsonData.IsExists("guild_user_connect") && jsonData.IsExists("user_uid"))
        {
            // 본인 거 필터링 해야 되는데.
            if(jsonData.IsExists("user_uid") && jsonData["user_uid"].safeLong == UserInfo.HubUID)
                return null;

            // 길드원 로그아웃~
            if(jsonData["guild_user_connect"].safeBool == false)
            {
                // A logout from a uid that is not in the guild member list is dropped. Otherwise
                // both online flags are cleared first, and the display name is passed as the
                // localization argument.
                if (GuildInfo.GetMember(GuildInfo.Data, jsonData["user_uid"].safeLong) == null)
                {
                    return null;
                }
                GuildInfo.GetMember(GuildInfo.Data, jsonData["user_uid"].safeLong).m_bOnline = jsonData["guild_user_connect"].safeBool;
                GuildInfo.GetMember(GuildInfo.Data, jsonData["user_uid"].safeLong).m_bOldOnline = jsonData["guild_user_connect"].safeBool;

                string chatID = Hub2Manager.Instance.GetHub2DisplayName(jsonData["user_uid"].safeLong);

                return GetGuildUserChatData("#GUILD_CHAT_USERLOGOUT", jsonData["user_uid"].safeLong, chatID);
            }
            else
            {
                // A login line uses the packet's msg as its key and user_name as the argument;
                // this branch does not touch member online flags.
                if (!jsonData.IsExists("msg") || !jsonData.IsExists("user_name"))
                    return null;

                // 길드원 로그인~
                return GetGuildUserChatData(jsonData["msg"].safeStr, jsonData["user_uid"].safeLong, jsonData["user_name"].safeStr);
            }
        }

        // 명령어 처리
        if (jsonData["chat_type"].safeInt == 5)
        {
			// Command packets run before the name, uid and block checks and never produce a chat
			// line.
			PhpManager.ProcServerCommand(jsonData);			
			return null;
		}


        if (jsonData.IsExists("user_name") == false)
        {
            if (D.L)
            {
                Debug.Log("UserMessage ... " + packet + "\nuser_name is null");
            }
            return null;
        }
        if (jsonData.IsExists("user_uid") == false)
        {
            if (D.L)
            {
                Debug.Log("UserMessage ... " + packet + "\nuser_uid is null");
            }
            return null;
        }
        // A key that exists but holds an empty value is rejected too.
        if (jsonData["user_name"].safeStr.Length <= 0)
        {
            if (D.L)
            {
                Debug.Log("UserMessage ... " + packet + "\nuser_name.length <= 0");
            }
            return null;
        }
        if (jsonData["user_uid"].safeStr.Length <= 0)
        {
            if (D.L)
            {
                Debug.Log("UserMessage ... " + packet + "\nuser_uid.length <= 0");
            }
            return null;
        }
        // Messages from users on the block list are dropped silently.
        if (FishingMessengerInfo.IsBlockUser(new FishingLong() { m_long = jsonData["user_uid"].safeLong }))
        {
            return null;
        }
        if (jsonData.IsExists("chat_type") == false)
            return null;

        if (jsonData.IsExists("language_code") == false)
            return null;

        // Packets marked as test are hidden unless the client is on the test chat server.
        if(IsHideForUser(jsonData))
            return null;


        // "msg" is not checked for existence; the safe accessor supplies its value.
        FishingChatData data = new FishingChatData();
        data.m_strLanguage 			= jsonData["language_code"].safeStr;
        data.m_nChannel 			= FishingMessenger.ChannelNumber;
        data.m_strOriginalPacket 	= packet;
        data.m_jsonOriginal 		= jsonData;
        data.m_eNoticeType 			= FishingChat.NOTICE_TYPE.NONE;
        data.m_strUserID 			= jsonData["user_name"].safeStr;
        data.m_nUserUID 			= jsonData["user_uid"].safeLong;
        data.m_strMessage 			= jsonData["msg"].safeStr;
        return data;
    }

	/// <summary>
	/// A local SYSTEM_NOTICE with no sender; msg is treated as a localization key when formatted.
	/// </summary>
	public static FishingChatData CreateUserNotice(string msg)
	{
        FishingChatData data = new FishingChatData();
        data.m_nChannel 			= FishingMessenger.ChannelNumber;
        data.m_strOriginalPacket 	= string.Empty;
        data.m_jsonOriginal 		= JSONObject.obj;
        data.m_eNoticeType 			= FishingChat.NOTICE_TYPE.SYSTEM_NOTICE;
        data.m_strUserID 			= string.Empty;
		data.m_nUserUID             = 0;
        data.m_strMessage 			= msg;
        return data;
	}
	
	/// <summary>
	/// A local GUILD_NOTICE with no sender or arguments; msg is localized in MakeGuildNoticeMsg.
	/// </summary>
	public static FishingChatData CreateGuildNotice(string msg)
	{
        FishingChatData data = new FishingChatData();
        data.m_nChannel 			= FishingMessenger.ChannelNumber;
        data.m_strOriginalPacket 	= string.Empty;
        data.m_jsonOriginal 		= JSONObject.obj;
        data.m_eNoticeType 			= FishingChat.NOTICE_TYPE.GUILD_NOTICE;
        data.m_strUserID = string.Empty;
		data.m_nUserUID = 0;
        data.m_strMessage 			= msg;
        return data;
	}
	/// <summary>
	/// Null means rejected. skip is set to true only for a CMD_LIST packet without chat_msg,
	/// meaning it was handled but has nothing to show. Checks run in order: data and type present,
	/// test filter, CMD_LIST, sender fields, game-data validity, then per-type fields.
	/// </summary>
	public static FishingChatData NoticeMessage(string packet, out bool skip)
    {
        JSONObject jsonData = new JSONObject(packet);
		
		skip = false;
        if (jsonData.IsExists("data") == false)
        {
            return null;
        }
        if (jsonData.IsExists("type") == false)
        {
            return null;
        }

        if(IsHideForUser(jsonData))
            return null;

        // The int is cast straight to the enum, so values with no matching member pass through and
        // reach the default cases.
        FishingChat.NOTICE_TYPE type = (FishingChat.NOTICE_TYPE)jsonData["type"].safeInt;
        JSONObject jsonGameData = jsonData["data"];
        FishingChatData data = null;
		
		// The command runs only if "cmd" is present. A "chat_msg" is localized right away and
		// returned with type CMD_LIST, which GenerateFormattedMessage handles in its default
		// branch.
		if(type == FishingChat.NOTICE_TYPE.CMD_LIST){
			if (D.L){
				Debug.LogError("RECV CHAT, CMD_LIST, " + jsonGameData.ToString());
            }
            if (jsonGameData.IsExists("cmd"))
            {
				PhpManager.ProcServerCommand(jsonGameData);	
			}
			if(jsonGameData.IsExists("chat_msg")){
				data = new FishingChatData();
	            data.m_nChannel 			= FishingMessenger.ChannelNumber;
	            data.m_strOriginalPacket 	= packet;
	            data.m_jsonOriginal 		= jsonData;
	            data.m_eNoticeType 			= type;
	            data.m_strUserID 			= jsonGameData["hub_id"].safeStr;
	            data.m_nUserUID 			= jsonGameData["hub_uid"].safeLong;
	            data.m_strMessage 			= Localization.Get(jsonGameData["chat_msg"].safeStr);
	        	return data;				
			}
			skip = true;
			return null;
		}

        // System, GM, guild buff, guild notice and fixed notices carry no sender; every other type
        // needs non-empty hub_id and hub_uid.
        if(	(FishingChat.NOTICE_TYPE.SYSTEM_NOTICE 	!= type) &&
			(FishingChat.NOTICE_TYPE.GM_NOTICE 		!= type) && 
			(FishingChat.NOTICE_TYPE.GUILD_BUFF 	!= type) &&
			(FishingChat.NOTICE_TYPE.GUILD_NOTICE 	!= type) &&
			(FishingChat.NOTICE_TYPE.FIXED_NOTICE 	!= type) ) {
			if (jsonGameData.IsExists("hub_id") == false)
			{
				if (D.L)
				{
					Debug.Log("NoticeMessage ... " + packet + "\nhub_id is null");
				}
				return null;
			}
	        if (jsonGameData.IsExists("hub_uid") == false)
	        {
	            if (D.L)
	            {
	                Debug.Log("NoticeMessage ... " + packet + "\nhub_uid is null");
	            }
	            return null;
	        }
	        if (jsonGameData["hub_id"].safeStr.Length <= 0)
	        {
	            if (D.L)
	            {
	                Debug.Log("NoticeMessage ... " + packet + "\nhub_id.length <= 0");
	            }
	            return null;
	        }
	        if (jsonGameData["hub_uid"].safeStr.Length <= 0)
	        {
	            if (D.L)
	            {
	                Debug.Log("NoticeMessage ... " + packet + "\nhub_uid.length <= 0");
	            }
	            return null;
	        }
		}
        // Item and fish notices are dropped when their ids are not known game data.
        if (true != IsGameDataValid(type, jsonGameData))
		{
			return null;			
		}
		
        data = new FishingChatData();
        data.m_nChannel = FishingMessenger.ChannelNumber;
        data.m_strOriginalPacket = packet;
        data.m_jsonOriginal = jsonData;
        data.m_eNoticeType = type;
        data.m_strUserID = jsonGameData["hub_id"].safeStr;
        data.m_nUserUID = jsonGameData["hub_uid"].safeLong;
        switch (data.m_eNoticeType)
        {
		case FishingChat.NOTICE_TYPE.SYSTEM_NOTICE:
		case FishingChat.NOTICE_TYPE.GM_NOTICE:
		case FishingChat.NOTICE_TYPE.GUILD_NOTICE:
            data.m_strMessage = jsonGameData["msg"].safeStr;
            break;
        case FishingChat.NOTICE_TYPE.GUILD_BUFF:
			data.m_buffUId 			= jsonGameData["buff_uid"].safeInt;
        	data.m_guildUId			= jsonGameData["guild_uid"].safeLong;
            data.m_buffId 			= jsonGameData["buff_id"].safeInt;
            data.m_buffCount 		= jsonGameData["buff_count"].safeInt;
            data.m_buffType 		= jsonGameData["buff_type"].safeInt;
        	data.m_leftTimeStart 	= jsonGameData["left_time_start"].safeLong;
            data.m_leftTimeEnd 		= jsonGameData["left_time_end"].safeLong;
            data.m_leftTimeResume 	= jsonGameData["left_time_resume"].safeLong;
            break;
        case FishingChat.NOTICE_TYPE.FIXED_NOTICE:
        case FishingChat.NOTICE_TYPE.EVENT_NOTICE:
            {
                string msg = jsonGameData["msg"].safeStr;
                double remainTime = jsonGameData["remain_time"].safeDouble;
            			/// 이벤트 알림.
            			/// 고정 알림.
            }
            break;
        case FishingChat.NOTICE_TYPE.UPGRADE_NOTICE:
            // Item fields are read from the same data object as the sender fields.
            data.m_itemData 		= ToFishingItemFromMessage(jsonGameData);
            break;
        case FishingChat.NOTICE_TYPE.GACHA_NOTICE:
            data.m_strGachaID 		= jsonGameData["gacha_id"].safeStr;
			data.m_itemData 		= ToFishingItemFromMessage(jsonGameData);
            break;
        case FishingChat.NOTICE_TYPE.POINTRANK_NOTICE:
            data.m_iPoint 			= jsonGameData["point"].safeInt;
            data.m_iRank 			= jsonGameData["rank"].safeInt;
            break;
        case FishingChat.NOTICE_TYPE.FISHRANK_NOTICE:
            data.m_strFishID 		= jsonGameData["fish_id"].safeStr;
			data.m_iRank 			= jsonGameData["rank"].safeInt;
            break;
        case FishingChat.NOTICE_TYPE.FISH_SSS_NOTICE:
			data.m_strFishID 		= jsonGameData["fish_id"].safeStr;
            break;
        default:
            break;
        }
        return data;
    }

	/// <summary>
	/// Null input gives a null item; missing keys fall back to whatever the safe accessors return.
	/// </summary>
	private static FishingItem ToFishingItemFromMessage(JSONObject json){
		if(null == json){
			if (D.L){
				Debug.LogError("ToFishingItemFromMessage - json is null.");
			}
			return null;
		}

		FishingItem item = new FishingItem();
		item.m_strItemID 	= json["item_id"].safeStr;
		item.m_strAttr 		= json["item_attr"].safeStr;
		item.m_iCount 		= json["item_count"].safeInt;
		item.m_iUpgrade 	= json["item_upgrade"].safeInt;
		item.m_iEvoGrade	= json["evo_grade"].safeInt;
		return item;
	}
    /// <summary>
    /// A local log line whose message is a localization key with optional arguments; it has no
    /// parsed packet, hence null JSON.
    /// </summary>
    public static FishingChatData NetworkMessage(string message, params object[] objs)
    {
        if (D.L)
        {
            Debug.Log("NetworkMessage ... " + message);
        }

        FishingChatData data = new FishingChatData();
        data.m_nChannel 			= FishingMessenger.ChannelNumber;
        data.m_strOriginalPacket 	= string.Empty;
        data.m_jsonOriginal 		= null;
        data.m_eNoticeType 			= FishingChat.NOTICE_TYPE.NETWORK_LOG;
        data.m_strUserID 			= string.Empty;
        data.m_nUserUID             = 0;
        data.m_strMessage = message;
        data.m_arrNetworkLogObj     = objs;
        return data;
    }
    /// <summary>
    /// Same as NetworkMessage but typed GUILD_NOTICE, so it is shown in the guild color by
    /// MakeGuildNoticeMsg.
    /// </summary>
    public static FishingChatData GuildNetworkMessage(string message, params object[] objs)
    {
        if (D.L)
        {
            Debug.Log("NetworkMessage ... " + message);
        }

        FishingChatData data = new FishingChatData();
        data.m_nChannel 			= FishingMessenger.ChannelNumber;
        data.m_strOriginalPacket 	= string.Empty;
        data.m_jsonOriginal 		= null;
        data.m_eNoticeType 			= FishingChat.NOTICE_TYPE.GUILD_NOTICE;
        data.m_strUserID 			= string.Empty;
        data.m_nUserUID             = 0;
        data.m_strMessage = message;
        data.m_arrNetworkLogObj     = objs;
        return data;
    }

	/// <summary>
	/// Like GuildNetworkMessage but keeps the member uid; UserMessage uses it for guild login and
	/// logout lines, whose display name arrives as an argument.
	/// </summary>
	public static FishingChatData GetGuildUserChatData(string message, long uid, params object[] objs)
	{
		if (D.L)
		{
			Debug.Log("NetworkMessage ... " + message);
		}
		
		FishingChatData data = new FishingChatData();
		data.m_nChannel 			= FishingMessenger.ChannelNumber;
		data.m_strOriginalPacket 	= string.Empty;
		data.m_jsonOriginal 		= null;
		data.m_eNoticeType 			= FishingChat.NOTICE_TYPE.GUILD_NOTICE;
		data.m_strUserID 			= string.Empty;
		data.m_nUserUID             = uid;
		data.m_strMessage = message;
		data.m_arrNetworkLogObj     = objs;
		return data;
	}
	/// <summary>
	/// Hides a packet only when it has "test" set to true and the client is not on the test chat
	/// server; packets without the flag are always shown.
	/// </summary>
	private static bool IsHideForUser(JSONObject json)
	{
        if (json.IsExists("test") == false)
        {
            return false;
        }

        if (FishingMessengerInfo.m_bTestChatSever == false)
        {
            if (true == json["test"].safeBool)
            {
                return true;
            }
            return false;
        }

        return false;
	}
	/// <summary>
	/// Gacha and upgrade notices need a rod, reel or pearl item id. Fish ranking and SSS notices
	/// need a known fish id. All other types pass.
	/// </summary>
	private static bool IsGameDataValid(FishingChat.NOTICE_TYPE type, JSONObject jsonData)
	{
		switch(type)
		{
			case FishingChat.NOTICE_TYPE.GACHA_NOTICE:
			case FishingChat.NOTICE_TYPE.UPGRADE_NOTICE:
			{
				string itemID 		= jsonData["item_id"].safeStr;
				bool	bIsRod 		= GameData.IsRod(itemID);
				bool	bIsReel 	= GameData.IsReel(itemID);
				bool	bIsJewe 	= GameData.IsPearl(itemID);
				if( bIsRod || bIsReel || bIsJewe )
				{
					return true;
				}
				
				if (D.L) {
					Debug.LogError("Invalid Item - " + itemID);
				}
			}
			return false;
			case FishingChat.NOTICE_TYPE.FISHRANK_NOTICE:
			case FishingChat.NOTICE_TYPE.FISH_SSS_NOTICE:
			{
				string fishID = jsonData["fish_id"].safeStr;
				bool bIsFish = GameData.IsFish(fishID);
				if(bIsFish)
				{
					return true;
				}
				if (D.L) {
					Debug.LogError("Invalid Fish - " + fishID);
				}
			}
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// The setter only clears the cache, and only when given null or empty; non-empty values are
	/// ignored. The getter rebuilds when the cache is empty or the language has changed.
	/// </summary>
	public static string CacheLocalText
	{
		set
		{ 
			if(string.IsNullOrEmpty(value)){
				s_strCacheLocalText = string.Empty;
			}
		}
		get
		{
			if(string.IsNullOrEmpty(s_strCacheLocalText) || s_lang != OptionInfo.eLanguage){	
				s_strCacheLocalText = string.Empty;			
				foreach(string key in s_arrKeys)
				{
					// Five empty strings are passed as arguments, so placeholders from {0} to {4}
					// in each template are filled with nothing.
					s_strCacheLocalText += Localization.Get(key, s_strDummy);
				}
				s_strCacheLocalText += s_strAlpha;	
				s_lang = OptionInfo.eLanguage;
			}	
			return s_strCacheLocalText;		
		}
		
	}					
	/// <summary>
	/// The starting value matters little, because the empty cache forces a build on the first read
	/// anyway.
	/// </summary>
	private static LANGUAGE_OPTION s_lang = LANGUAGE_OPTION.EN_KO;
	private static string s_strCacheLocalText = string.Empty;
	private static string[] s_arrKeys = new string[]{		
		#region Chat_Key_List											
		"#Chat_Notice_0",												
		"#Chat_Notice_1",												
		"#Chat_Notice_2",												
		"#Chat_Notice_3",												
		"#Chat_Notice_4",												
		"#Chat_Channel",												
		"#Chat_ChannelEnter",											
		"#Chat_Channel_Disconnect",										
		"#Chat_ChannelSever_Disconnect",								
		"#Chat_Evolution_Success",										
		"#Chat_Goldbox_Get",											
		"#Chat_Silverbox_Get",											
		"#Chat_RarePearlbox_Get",										
		"#Chat_ShinePearlbox_Get",										
		"#Chat_WorldRanking_Point1",									
		"#Chat_WorldRanking_Point2",									
		"#Chat_WorldRanking_Point3",									
		"#Chat_WorldRanking_FishSize1",									
		"#Chat_Fishing_SSS",											
		"#Chat_NowConnecting",
        "#FM_Ready_TimeAlarm",
        "#FM_Now_TimeAlarm",
        "#Chat_ContestFinish",
        "#ContestLastMinute",
        "#Chat_BlockTime",
		"#Chat_NextEventStart",
		"#Chat_EventRemainTime",

		// 길드 관련 로그 추가
		"#GUILD_CHAT_USERLOGIN",
		"#GUILD_CHAT_USERLOGOUT",
		"#GUILD_CHAT_LEVELUP",
		"#GUILD_CHAT_STOREOPEN",
		"#GUILD_CHAT_ENTER",
		"#GUILD_CHAT_OUT",

		#endregion
	};
	private static string[] s_strDummy = new string[]{
       string.Empty, string.Empty, string.Empty, string.Empty, string.Empty
	};
	/// <summary>
	/// Appended once after all localized templates on every rebuild.
	/// </summary>
	private static string s_strAlpha = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz1234567890-=\\!@#$%^&*()_+|{}[]:;'`\",./<>?";   
}
