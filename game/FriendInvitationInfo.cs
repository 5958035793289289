/*
 * Holds the friend-invitation reward tiers as a single static Instance, and each tier has an item
 * id, the number of invites needed and an item count. Tier three keeps its two counts in BCryptInt
 * fields, read and written through the val property. MaxSend and EndDate come with the tiers.
 */
using System;
using UnityEngine;


/// <summary>
/// 친구 초대 보상 정보 구력
/// </summary>
public class FriendInvitationInfo
{
    public static FriendInvitationInfo Instance = new FriendInvitationInfo();

    public string Item1_ItemID = string.Empty;
    public int Item1_InvitationCount = 0;
    public int Item1_ItemCount = 0;
    public string Item2_ItemID = string.Empty;
    public int Item2_InvitationCount = 0;
    public int Item2_ItemCount = 0;
    
    BCryptInt __Item3_InvitationCount = new BCryptInt(true);
    public int Item3_InvitationCount
    {
        get { return __Item3_InvitationCount.val; }
        set { __Item3_InvitationCount.val = value; }
    }
    public string Item3_ItemID = string.Empty;
    BCryptInt __Item3_ItemCount = new BCryptInt(true);
    public int Item3_ItemCount
    {
        get { return __Item3_ItemCount.val; }
        set { __Item3_ItemCount.val = value; }
    }

	public int MaxSend = 0;
    
    public DateTime EndDate = UnityUtil.DefaultDate;
}
