/*
 * Small friend records for received items, energy sends and invitation sends; the dates start at
 * UnityUtil.DefaultDate until they are set.
 */
using UnityEngine;
using System;

public class FriendV2Receive {
    public long hub_uid = 0;
}

public class FriendV2SendEnergyData
{
    public long hub_uid = 0;
    public DateTime last_date = UnityUtil.DefaultDate;

}

public class FriendV2SendInvitationData
{
	public string id = string.Empty;
    public DateTime last_date = UnityUtil.DefaultDate;
    public string service_code = string.Empty;
}
