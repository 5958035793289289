/*
 * Builds the request that accepts a friend, carrying a forced-accept flag and a 64-bit hub UID,
 * both held in BCrypt wrappers reached through plain properties. The two fields go over the binary
 * stream under tags 2 and 3 and over JSON under keys "m2" and "m3". Read must use the same tags as
 * Write. Set copies another request's values and then calls SetCrypt again when IsCrypt holds.
 */
using UnityEngine;
/// <summary>
/// 친구 수락
/// </summary>
public class FishingReqAcceptFriend : BProtocolBase
{
/// <summary>
/// Callback shape for the paired reply type, which NewRes creates empty on every get.
/// </summary>
public delegate void ResFunc(FishingResAcceptFriend res);

    public static ushort PACKET_ID { get { return 49; } }

    // 강제 수락 여부
    BCryptBool __bForcedAccept;
    // FriendHubUID
    BCryptInt64 __nFriendHubUID;

    public bool m_bForcedAccept { get { return __bForcedAccept.val; } set { __bForcedAccept.val = value; } }
    public long m_nFriendHubUID { get { return __nFriendHubUID.val; } set { __nFriendHubUID.val = value; } }

    public FishingReqAcceptFriend()
    {
        __bForcedAccept = new BCryptBool();
        __nFriendHubUID = new BCryptInt64();
    }
    public override ushort PacketID()
    {
        return PACKET_ID;
    }

    public FishingResAcceptFriend NewRes
    {
        get
        {
            return new FishingResAcceptFriend();
        }
    }
    public void Set(FishingReqAcceptFriend v) {
        /// 강제 수락 여부
        __bForcedAccept.val = v.m_bForcedAccept;
        /// FriendHubUID
        __nFriendHubUID.val = v.m_nFriendHubUID;

        if(IsCrypt)
        {
            SetCrypt();
        }

    }

    public override void SetCrypt()
    {
        base.SetCrypt();
        /// 강제 수락 여부
        __bForcedAccept.SetCrypt();
        /// FriendHubUID
        __nFriendHubUID.SetCrypt();
    }

    /// <summary>
    /// Stops at the first field the stream refuses and returns false, so the later field is not
    /// written.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        /// 강제 수락 여부
        if(!s.Write(__bForcedAccept, 2)) { return false; }
        /// FriendHubUID
        if(!s.Write(__nFriendHubUID, 3)) { return false; }

        return true;
    }

    public override bool Read(BProtocolStreamRead s)
    {
        /// 강제 수락 여부
        if(!s.Read(__bForcedAccept, 2)) { return false; }
        /// FriendHubUID
        if(!s.Read(__nFriendHubUID, 3)) { return false; }

        return true;
    }

    public override void Write(JSONObject json)
    {
        /// 강제 수락 여부
        json.SetField("m2", m_bForcedAccept);
        /// FriendHubUID
        json.SetField("m3", m_nFriendHubUID);
    }

    /// <summary>
    /// Values read with .b and .l go through the property setters, so they land in the same
    /// wrappers the stream path fills.
    /// </summary>
    public override void Read(JSONObject json)
    {
        /// 강제 수락 여부
        m_bForcedAccept = json["m2"].b;
        /// FriendHubUID
        m_nFriendHubUID = json["m3"].l;
    }

}
