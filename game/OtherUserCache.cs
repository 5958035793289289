/*
 * Keeps a process-wide, in-memory cache of FishingHubUser objects keyed by hub uid, each entry
 * stamped with the local time it was stored. Get treats an entry older than CACHE_TIME seconds as
 * missing and removes it during that lookup, while Set overwrites any earlier entry for the same
 * hub uid and restarts its clock.
 */
using System;
using System.Collections.Generic;

public class OtherUserCache 
{
    /// <summary>
    /// Lifetime in seconds: 15 * 60 = 900. An entry stored 901 seconds ago is dropped by Get.
    /// </summary>
    public static double CACHE_TIME = 15 * 60; //15분.

    private static Dictionary<long, FishingHubUserCache> users_by_hubuid = new Dictionary<long, FishingHubUserCache>();


    public static FishingHubUser Get(long hub_uid)
    {
        if (!users_by_hubuid.ContainsKey(hub_uid))
            return null;

        FishingHubUserCache c = users_by_hubuid[hub_uid];
        TimeSpan diff = DateTime.Now - c.date;
        if (diff.TotalSeconds > CACHE_TIME)
        {
            users_by_hubuid.Remove(hub_uid);
            return null;
        }
        
        return c.user;
    }

    public static void Set(FishingHubUser u)
    {
        FishingHubUserCache c = new FishingHubUserCache(u);

        users_by_hubuid[u.m_nHubUID] = c;
    }

    public static void DeleteByHubUID(long hub_uid)
    {
        if (!users_by_hubuid.ContainsKey(hub_uid))
            return;

        users_by_hubuid.Remove(hub_uid);
    }

    public static void DeleteByUserUID(long user_uid)
    {
        List<long> keys_to_remove = new List<long>();

        // Matching keys are collected first and removed in a second loop, because removing from
        // the dictionary while enumerating it throws.
        foreach(var pair in users_by_hubuid)
        {
            if (pair.Value.user == null)
                continue;

            if(pair.Value.user.m_nUserUID == user_uid)
                keys_to_remove.Add(pair.Key);
        }

        foreach(var remove_key in keys_to_remove)
        {
            DeleteByHubUID(remove_key);
        }
    }


    private class FishingHubUserCache
    {
        public FishingHubUser user;
        public DateTime date = DateTime.Now;

        public FishingHubUserCache(FishingHubUser u)
        {
            user = u;
        }
    }    
}
