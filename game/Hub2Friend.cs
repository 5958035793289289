/*
 * Plain data holders for hub friends and the current user, plus a comparison that orders friends
 * by level, highest first.
 */
using System;

public class Hub2Friend
{
    public string hub_id = string.Empty;
    public string real_name = string.Empty;
    public string display_name
    {
        get
        {
            // Falls back to hub_id only when real_name is exactly empty; a null real_name is
            // returned as null.
            return real_name == string.Empty ? hub_id : real_name;
        }
    }
    public string picture = string.Empty;
    public string country = string.Empty;
    public System.DateTime date_login = UnityUtil.DefaultDate;
    public System.DateTime date_energysend = UnityUtil.DefaultDate;
    public long hub_uid;
    public long fbid;
    public bool game_friend;
    public int level;

    /// <summary>
    /// Comparison for sorting: levels 10 and 3 give -1, so the level-10 friend comes first; equal
    /// levels give 0 and keep no set order.
    /// </summary>
    public static int HighLevelOrder(Hub2Friend a, Hub2Friend b)
    {
        if (a.level == b.level)
        {
            return 0;
        }
        else
        {
            return (a.level > b.level) ? -1 : 1;
        }
    }
}

public class Hub2UserInfo
{
    public string hub_id = string.Empty;
    public string real_name = string.Empty;
    public string picture = string.Empty;
    public string country = string.Empty;
    public long hub_uid;
};
