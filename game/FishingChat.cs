/*
 * Keeps two in-memory chat histories, general and guild, with the newest message first, and routes
 * each incoming message kind into one of them. Each Process method builds a FishingChatData
 * through a factory and returns early on null or filtered input. It then inserts at index 0, trims
 * the oldest entry, and shows a popup, resyncs the matching list, or both. Some routes only show a
 * popup and store nothing. The contest routes choose between popup and list by scene and fishing
 * state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FishingChat 
{
	/// <summary>
	/// 共通チャット一覧
	/// </summary>
	static List<FishingChatData> ListChatGeneralData = new List<FishingChatData>();

	/// <summary>
	///  ギルドチャット一覧
	/// </summary>
	static List<FishingChatData> ListChatGuildData = new List<FishingChatData>();

	/// <summary>
	/// 共通チャットすべて取得
	/// </summary>
	public static FishingChatData[] GetGeneralMessages()
	{
		// ToArray returns a copy, so callers can hold the array while new messages arrive; index 0
		// is the newest.
		return ListChatGeneralData.ToArray();
	}

	public static FishingChatData[] GetGuildMessages()
	{
		return ListChatGuildData.ToArray();
	}

	///ユーザーによって入力された文章をチャットデータに分解する
	public static void ProcessUserMessage(string userMessage)
	{
		// A null result means the text could not be parsed, and nothing is stored or shown.
		FishingChatData insData = FishingChatData.UserMessage(userMessage);
		if (insData == null) {
			if (D.L) {
				Debug.LogError ("ProcessUserMessage Error. =>" + userMessage);
			}
			return;
		} else if(insData.UserUID != UserInfo.HubUID) {
			// 不要となったメッセージ
			if (IsMessageBlockedFromServer (insData.Message) == true) {
				if (D.L) {
					Debug.LogError ("ProcessUserMessage <Server Block> =>" + insData.Message);
				}
				// チャットを表示させないようにする
				return;
			}
		}
		// Only messages whose UserUID differs from UserInfo.HubUID went through the server block
		// list, so the player's own messages are kept.
		ListChatGeneralData.Insert(0, insData);

		//上限に達したら、一番古いメッセージを消す
		if (ListChatGeneralData.Count >= 39) {
			// Removing the last entry once Count reaches 39 keeps at most 38 messages: inserting
			// into a 38-entry list gives 39, which is trimmed back to 38.
			ListChatGeneralData.RemoveAt(ListChatGeneralData.Count - 1);
		}
		
		// The popup shows the single-line form of the new message, then the general list view is
		// redrawn from the stored data.
		FishingMessenger.Instance.GetFishingChatUI().ShowCommonUI(insData.FormattedMessageSingleLine);
		FishingMessenger.Instance.GetFishingChatUI().SyncChatListItem();
	}

	/// <summary>
	/// サーバータイムアウト回避用、チャット強制挿入 
	/// </summary>
	/// <param name="msg"></param>
	public static void InsertUserNoticeForced( string msg )
	{
		// The notice skips parsing and block checks and is always stored in the general list.
		FishingChatData insData = FishingChatData.CreateUserNotice( msg );
		ListChatGeneralData.Insert( 0, insData );
		//上限に達したら、一番古いメッセージを消す
		if (ListChatGeneralData.Count >= 39) {
			ListChatGeneralData.RemoveAt(ListChatGeneralData.Count - 1);
		}
		//分割していても警告が出た瞬間は全文を表示する
		FishingMessenger.Instance.GetFishingChatUI().ShowCommonUI(insData.FormattedMessageSingleLine);
		FishingMessenger.Instance.GetFishingChatUI().SyncChatListItem();
	}
	// ギルドチャットの強制を入れるための機能
	public static void InsertGuildNoticeForced(string msg)
	{
		// Goes to the guild list and uses the forced popup, unlike InsertUserNoticeForced.
		FishingChatData insData = FishingChatData.CreateGuildNotice(msg);
		ListChatGuildData.Insert(0, insData);
		//上限に達したら、一番古いメッセージを消す
		if (ListChatGuildData.Count >= 39) {
			ListChatGuildData.RemoveAt(ListChatGuildData.Count - 1);
		}
		FishingMessenger.Instance.GetFishingChatUI().ForcedShowCommonUI(insData.FormattedMessageSingleLine);
		FishingMessenger.Instance.GetFishingChatUI().SyncGuildChatListItem();
	}

    // ギルドのメッセージを履歴のため、古いものから受け取って保持する
    public static void ProcessGuildUserMessageHistory(string userMessage)
    {
        JSONObject json = null;
        json = new JSONObject(userMessage);

        string chat_msg = json["chat_msg"].safeStr;

        // 履歴は一括でくるのでbase64でデコードする
        string msg = PhpManagerUtil.Base64ToString(chat_msg);
        // The base64-decoded text goes through the same factory as live messages, so history and
        // live entries share one format.
        FishingChatData insData = FishingChatData.UserMessage(msg);
        if (insData == null)
        {
            // パースエラー
            if (D.L)
            {
                Debug.LogError("ProcessGuildUserMessageOld error, msg=" + userMessage);
            }
            return;
        }
        // CheckWithDrawUser also tells the chat UI about the departed member, so this filter has a
        // side effect.
        if (CheckWithDrawUser(insData) == true)
        {
            // すでにいないメンバー
            if (D.L)
            {
                Debug.LogError("ProcessGuildUserMessageOld no member, msg=" + userMessage);
            }
            return;
        }
        if (D.L)
        {
            Debug.Log("ProcessGuildUserMessageOld, ok, msg=" + insData.FormattedMessageSingleLine + ", json=" + userMessage);
        }
        // リストに積む 表示はまだしない
        ListChatGuildData.Insert(0, insData);
        // Each history item is inserted at the front, so when items arrive oldest first the last
        // one received ends up at index 0. The loop trims until Count is below 39.
        while (ListChatGuildData.Count >= 39)
        {
            ListChatGuildData.RemoveAt(ListChatGuildData.Count - 1);
        }
        // Only the guild list is resynced; history entries raise no popup.
        FishingMessenger.Instance.GetFishingChatUI().SyncGuildChatListItem();
        return;
    }
	// 行き交うギルドメンバーから送られてくるメッセージの解析
	public static void ProcessGuildUserMessage(string userMessage)
	{
		// Unlike ProcessUserMessage, live guild chat skips the server block-word check and instead
		// drops messages from members listed in GuildInfo.DicOutMember.
		FishingChatData insData = FishingChatData.UserMessage(userMessage);
		if (insData == null){
			if (D.L) {
				Debug.LogError("ProcessGuildUserMessage ng, null, msg=" + userMessage );
			}
			return;
		}
		if (CheckWithDrawUser(insData) == true){
			if (D.L) {
				Debug.LogError("ProcessGuildUserMessage ng, no member, msg=" + userMessage );
			}
			return;
		}
		if (D.L) {
			Debug.Log("ProcessGuildUserMessage ok, msg=" + userMessage );
		}
		ListChatGuildData.Insert(0, insData);
		while (ListChatGuildData.Count >= 39)
		{
			ListChatGuildData.RemoveAt(ListChatGuildData.Count - 1);
		}
		// Guild chat uses the same non-forced popup as general chat, then resyncs the guild list.
		FishingMessenger.Instance.GetFishingChatUI().ShowCommonUI(insData.FormattedMessageSingleLine);
		FishingMessenger.Instance.GetFishingChatUI().SyncGuildChatListItem();

	}

	///脱退したユーザのチャット表示を消す
	private static bool CheckWithDrawUser(FishingChatData chatData)
	{
		// True when the UID is in GuildInfo.DicOutMember, in which case
		// FishingChatUI.SendWithdrawGuildUser is called with it first.
		if(GuildInfo.DicOutMember.ContainsKey(chatData.UserUID) == true)
		{
			FishingChatUI.SendWithdrawGuildUser(chatData.UserUID);
			return true;
		}
		return false;
	}

    public enum NOTICE_TYPE : int
    {
        NETWORK_LOG = -2, // IndexOutRangeでバグを防ぐためマイナスにしてある
        NONE = -1,
        /// <summary>
        /// The members from here on take the implicit values 0 to 11 in order, so GUILD_BUFF is 10.
        /// </summary>
        SYSTEM_NOTICE,
        GM_NOTICE,
        GUILD_NOTICE,
        FIXED_NOTICE,
        EVENT_NOTICE,
        GACHA_NOTICE,
        UPGRADE_NOTICE,
        POINTRANK_NOTICE,
        FISHRANK_NOTICE,
        FISH_SSS_NOTICE,
        GUILD_BUFF,
        CMD_LIST,
    };

	public static void ProcessNoticeMessage(string noticeMessage)
	{
        bool ban = false;
        // The ban flag is checked before null, so a banned notice is dropped silently without the
        // parse-error log.
        FishingChatData insData = FishingChatData.NoticeMessage(noticeMessage, out ban);
        if (ban)
        {
            return;
        }
		if (insData == null) {
			if (D.L) {
				Debug.LogError ("ProcessNoticeMessage Error. =>" + noticeMessage);
			}
			return;
		}

		// IsGuildMsg picks the target list, and both branches use the forced popup.
		if(insData.IsGuildMsg())
		{
			ListChatGuildData.Insert(0, insData);
			//上限に達したら、一番古いメッセージを消す
			if (ListChatGuildData.Count >= 39) {
				ListChatGuildData.RemoveAt(ListChatGuildData.Count - 1);
			}
			//分割していても警告が出た瞬間は全文を表示する
			FishingMessenger.Instance.GetFishingChatUI().ForcedShowCommonUI(insData.FormattedMessageSingleLine);
			FishingMessenger.Instance.GetFishingChatUI().SyncGuildChatListItem();

            // A guild buff notice also requests the user's buff data. The response recalculates
            // equipment abilities only when the player is in InGameScene with fishing state Ready.
            if(insData.NoticeType == NOTICE_TYPE.GUILD_BUFF)
            {
                PhpManager.Instance.SendRequest(new FishingReqUserBuff(), new FishingReqUserBuff.ResFunc((res) => {
                    // インゲームの場合のみ更新
                    if(UnityScene.CurrentSceneName == "InGameScene" && Singleton<InGameProc>.Instance.m_eFishingState == FISHING_STATE.Ready)
                    {
                        EquipInfo.ResetAbility();
                        InGameEquipUI3.Refresh();
                    }
                }));
            }
		}
		else
		{
			ListChatGeneralData.Insert(0, insData);
			//上限に達したら、一番古いメッセージを消す
			if (ListChatGeneralData.Count >= 39) {
				ListChatGeneralData.RemoveAt(ListChatGeneralData.Count - 1);
			}
			//分割していても警告が出た瞬間は全文を表示する
			FishingMessenger.Instance.GetFishingChatUI().ForcedShowCommonUI(insData.FormattedMessageSingleLine);
			FishingMessenger.Instance.GetFishingChatUI().SyncChatListItem();
		}
	}

	/// <summary>
	/// システムからのギルドメッセージ
	/// </summary>
	public static void ProcessGuildNoticeMessage(string noticeMessage)
	{
        bool ban = false;
        // Same parsing and ban handling as ProcessNoticeMessage, but the result always goes into
        // the guild list, whatever IsGuildMsg would report.
        FishingChatData insData = FishingChatData.NoticeMessage(noticeMessage,out ban);
        if (ban)
        {
            return;
        }

		if (insData == null) {
			if (D.L) {
				Debug.LogError ("ProcessNoticeMessage Error. =>" + noticeMessage);
			}
			return;
		}
		ListChatGuildData.Insert(0, insData);
		//上限に達したら、一番古いメッセージを消す
		if (ListChatGuildData.Count >= 39) {
			ListChatGuildData.RemoveAt(ListChatGuildData.Count - 1);
		}
		//分割していても警告が出た瞬間は全文を表示する
		FishingMessenger.Instance.GetFishingChatUI().ForcedShowCommonUI(insData.FormattedMessageSingleLine);
		FishingMessenger.Instance.GetFishingChatUI().SyncGuildChatListItem();
	}

    /// <summary>
    /// ギルド内で送られてくるシステムメッセージ
    /// ユーザーが何かアクションを起こした時にシステム報告してくるメッセージ
    /// </summary>
    public static void ProcessGuildNetworkMessage(string networkMessage, params object[] objs)
    {
        // Stored in the guild list and resynced, with no popup.
        FishingChatData insData = FishingChatData.GuildNetworkMessage(networkMessage, objs);

        if (insData == null)
        {
            if (D.L)
            {
                Debug.LogError("ProcessNetworkMessage Error. =>" + networkMessage);
            }
            return;
        }

        ListChatGuildData.Insert(0, insData);
        //上限に達したら、一番古いメッセージを消す
        if (ListChatGuildData.Count >= 39)
        {
            ListChatGuildData.RemoveAt(ListChatGuildData.Count - 1);
        }
        FishingMessenger.Instance.GetFishingChatUI().SyncGuildChatListItem();
    }

	/// <summary>
	/// ネットワークで送られてくるシステムメッセージ
	/// ユーザーが何かアクションを起こした時にシステム報告してくるメッセージ
	/// </summary>
	public static void ProcessNetworkMessage(string networkMessage, params object[] objs)
	{
		// Stored in the general list with no popup. The contest routes call this after showing
		// their own popup, so the text is not shown twice.
		FishingChatData insData = FishingChatData.NetworkMessage (networkMessage, objs);

		if (insData == null) {
			if (D.L) {
				Debug.LogError("ProcessNetworkMessage Error. =>" + networkMessage);
			}
			return;
		}

		ListChatGeneralData.Insert(0, insData);
		//上限に達したら、一番古いメッセージを消す
		if(ListChatGeneralData.Count >= 39)
		{
			ListChatGeneralData.RemoveAt(ListChatGeneralData.Count - 1);
		}
		
		FishingMessenger.Instance.GetFishingChatUI().SyncChatListItem();
	}

    /// <summary>
    /// アチーブメッセージ
    /// </summary>
    public static void ProcessEventMessage(string networkMessage, params object[] objs)
    {
        // Shows only the animated popup; the message is stored in neither list.
        FishingMessenger.Instance.GetFishingChatUI().ForcedAniShowCommonUI(networkMessage);
    }

    /// <summary>
    /// 大会メッセージ
    /// </summary>
    /// <param name="networkMessage"></param>
    /// <param name="objs"></param>
    public static void ProcessContestMessage(string networkMessage, params object[] objs)
    {
        // In game, the animated popup always shows, and the message joins the general list only
        // while fishing state is Ready. Outside the game it is only stored, with no popup.
        if(UnityScene.IsInGame){
            FishingMessenger.Instance.GetFishingChatUI().ForcedAniShowCommonUI(networkMessage);
            if(Singleton<InGameProc>.Instance.m_eFishingState == FISHING_STATE.Ready)
            {
                ProcessNetworkMessage(networkMessage, objs);
            }
        }
        else{
            ProcessNetworkMessage(networkMessage, objs);
        }
    }

    /// <summary>
    /// 開宴メッセージ
    /// </summary>
    /// <param name="networkMessage"></param>
    /// <param name="objs"></param>
    public static void ProcessReadyContestMessage(string networkMessage, params object[] objs)
    {
        // Follows the same scene and fishing-state rule as ProcessContestMessage.
        if (UnityScene.IsInGame)
        {
            FishingMessenger.Instance.GetFishingChatUI().ForcedAniShowCommonUI(networkMessage);
            if (Singleton<InGameProc>.Instance.m_eFishingState == FISHING_STATE.Ready)
            {
                ProcessNetworkMessage(networkMessage, objs);
            }
        }
        else
        {
            ProcessNetworkMessage(networkMessage, objs);
        }
    }

    /// <summary>
    /// 開催前メッセージ
    /// </summary>
    /// <param name="networkMessage"></param>
    /// <param name="objs"></param>
    public static void ProcessBeforeContestMessage(string networkMessage, params object[] objs)
    {
        // Follows the same scene and fishing-state rule as ProcessContestMessage.
        if (UnityScene.IsInGame)
        {
            FishingMessenger.Instance.GetFishingChatUI().ForcedAniShowCommonUI(networkMessage);
            if (Singleton<InGameProc>.Instance.m_eFishingState == FISHING_STATE.Ready)
            {
                ProcessNetworkMessage(networkMessage, objs);
            }
        }
        else
        {
            ProcessNetworkMessage(networkMessage, objs);
        }
    }

    public static void ClearMessage()
	{
		// Clears both histories; ClearGuildMessage below clears only the guild one.
		ListChatGeneralData.Clear ();
        ListChatGuildData.Clear();
	}
    public static void ClearGuildMessage()
    {
        ListChatGuildData.Clear();
    }

	///パッチから入手したAssetBundleを読み込み、Map化する
	public static  void LoadChatProhibitedWordFromPatch(string text)
	{
		ProhibitWord.LoadChatProhibitedWordFromPatch (text);
	}

	///禁止語をフィルタリングした文章を返す
	public static string FilteringProhibitedWord(string message)
	{
		return ProhibitWord.FilteringProhibitedWord (message);
	}

	/// <summary>
	/// サーバーから送られてくるブロック指示を含んだ文にTrueを返す
	/// </summary>
	public static bool IsMessageBlockedFromServer(string message)
	{
		try{
			// Each key of UserInfo.MapChatwordFromServer is matched as a case-insensitive
			// substring, and the first hit returns true. Example: key "abc" blocks "xABCy".
			foreach(KeyValuePair<string,int> pair in UserInfo.MapChatwordFromServer)
			{
				if(message.IndexOf(pair.Key,0,message.Length,StringComparison.OrdinalIgnoreCase) >= 0){
					// ブロック対象なのでTrue
					return true;
				}
			}
		}
		catch(Exception  e){
			// Any exception, such as a NullReferenceException for a null message, is logged and
			// treated as not blocked.
			if (D.L) {
				Debug.Log("IsMessageBlockedFromServer exception e=" + e.Message );
			}
		}

		// ブロックされてないのでFalse
		return false;
	}
}
