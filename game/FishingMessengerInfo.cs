/*
 * Holds static chat connection settings and session values behind properties backed by BCrypt
 * wrapper fields: server address, port, ids, login key, guild channel, timing values and the
 * test-server flag. It also keeps a shared list of blocked user ids. Block entries are compared by
 * m_long, so two FishingLong objects holding the same number count as the same user.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishingMessengerInfo
{
    private static BCryptInt __iResult = new BCryptInt(true);
    public static int m_iResult { get { return __iResult.val; } set { __iResult.val = value; } }

    private static BCryptString __strMessage = new BCryptString(true);
    public static string m_strMessage { get { return __strMessage.val; } set { __strMessage.val = value; } }

    private static BCryptString __strIPAdress = new BCryptString(true);
    private static BCryptString __strDomainAdress = new BCryptString(true);
    private static BCryptString __strTestSeverMsg = new BCryptString(true);
    public static string m_strTestSeverMsg { get { return __strTestSeverMsg.val; } set { __strTestSeverMsg.val = value; } }

    public static string m_strIPAdress { get { return __strIPAdress.val; } set { __strIPAdress.val = value; } }
    public static string m_strDomainAdress { get { return __strDomainAdress.val; } set { __strDomainAdress.val = value; } }

    private static BCryptInt __iServerPort = new BCryptInt(true);
    public static int m_iServerPort { get { return __iServerPort.val; } set { __iServerPort.val = value; } }

    private static BCryptInt __iGameSeverId = new BCryptInt(true);
    public static int m_iGameSeverId { get { return __iGameSeverId.val; } set { __iGameSeverId.val = value; } }


    private static BCryptInt __iLoginKey = new BCryptInt(true);
    public static int m_iLoginKey { get { return __iLoginKey.val; } set { __iLoginKey.val = value; } }
    
    
	private static BCryptInt __iGuildChannel = new BCryptInt(true);
	/// <summary>
	/// FishingChatUI reads and writes this value. Above 0 means the user is in a guild chat
	/// channel; 0 means none.
	/// </summary>
	public static int m_iGuildChannel { get { return __iGuildChannel.val; } set { __iGuildChannel.val = value; } }
    
    private static BCryptInt __iHoldTime = new BCryptInt(true);
    public static int m_iHoldTime { get { return __iHoldTime.val; } set { __iHoldTime.val = value; } }

    private static BCryptInt __iRefreshTime = new BCryptInt(true);
    public static int m_iRefreshTime { get { return __iRefreshTime.val; } set { __iRefreshTime.val = value; } }

    private static BCryptBool __bTestChatSever = new BCryptBool(true);
    /// <summary>
    /// Copied into the "test" field of most outgoing chat payloads.
    /// </summary>
    public static bool m_bTestChatSever { get { return __bTestChatSever.val; } set { __bTestChatSever.val = value; } }

    /// <summary>
    /// Static list shared by all callers. AddBlockUser keeps it free of duplicate m_long values.
    /// </summary>
    private static BCryptList<FishingLong> __listHubUID = new BCryptList<FishingLong>();

    public static BCryptList<FishingLong> m_listBlockedUID { get { return __listHubUID; } }


    public static void AddBlockUser(FishingLong uid)
    {
        if (!IsBlockUser(uid))
        {
            __listHubUID.Add(uid);
        }
    }

    /// <summary>
    /// Scans linearly by m_long; an empty list returns false.
    /// </summary>
    public static bool IsBlockUser(FishingLong uid)
    {
        for (int index = 0; index < __listHubUID.Count; ++index)
        {
            if (__listHubUID[index].m_long == uid.m_long)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Does nothing when the id is not blocked. Otherwise it walks backwards, so a removal does not
    /// shift entries still to be visited.
    /// </summary>
    public static void RemoveBlockUser(FishingLong uid)
    {
        if (IsBlockUser(uid) == true)
        {
            for (int index = __listHubUID.Count - 1; index >= 0; --index)
            {
                if (__listHubUID[index].m_long == uid.m_long)
                    __listHubUID.Remove(__listHubUID[index]);
            }
        }
    }


}
