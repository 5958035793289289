/*
 * Builds the request that sends a list of FishingUID entries and expects a
 * FishingResGetFriendMainPearl reply. The list is one BCryptList created in the constructor and
 * never replaced, so m_friendList only exposes it. Callers fill it by adding entries or through
 * Set, which hands v's list to the held list's Set. The stream form writes the whole list as one
 * array tagged ORDER_1, and the JSON form stores it as an array of objects under m1, each entry
 * writing and reading itself.
 */
using System;

public class FishingReqGetFriendMainPearl : BProtocolBase
{
    public static UInt16 PACKET_ID { get { return (UInt16)PROTOCOL_ID.PROTOCOL_GET_FRIEND_MAIN_PEARL_REQ; } }
    public FishingResGetFriendMainPearl NewRes { get { return new FishingResGetFriendMainPearl(); } }
    public delegate void ResFunc(FishingResGetFriendMainPearl res);

    BCryptList<FishingUID> __friendList;
// ----------------------------------------------------------------------------
    public FishingReqGetFriendMainPearl()
    {
        __friendList = new BCryptList<FishingUID>();
    }
// ----------------------------------------------------------------------------
    public BCryptList<FishingUID> m_friendList { get { return __friendList; } }
// ----------------------------------------------------------------------------
    public override UInt16 PacketID()
    {
        return PACKET_ID;
    }
// ----------------------------------------------------------------------------
    public void Set(FishingReqGetFriendMainPearl v)
    {
        __friendList.Set(v.m_friendList);

        if (IsCrypt == true)
            SetCrypt();
    }
// ----------------------------------------------------------------------------
    public override void SetCrypt()
    {
        base.SetCrypt();
        __friendList.SetCrypt();
    }
// ----------------------------------------------------------------------------
    // Net Serialize
    // ----------------------------------------------------------------------------
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.WriteArray(m_friendList, (byte)FISHING_RECORD_ORDER.ORDER_1) == false) return false;
        return true;
    }
// ----------------------------------------------------------------------------
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.ReadArray(m_friendList, (byte)FISHING_RECORD_ORDER.ORDER_1) == false) return false;
        return true;
    }
    // ----------------------------------------------------------------------------
    public override void Write(JSONObject json)
    {
        // Each entry gets its own JSON object, so an empty list still yields an empty array under
        // m1 rather than no key.
        JSONObject jsonfriendList = JSONObject.arr;
        foreach (var element in m_friendList)
        {
            JSONObject json3 = JSONObject.obj;
            element.Write(json3);
            jsonfriendList.Add(json3);
        }
        json.SetField("m1", jsonfriendList);
    }
    // ----------------------------------------------------------------------------
    public override void Read(JSONObject json)
    {
        // Anything other than an array under m1 leaves the list as it was; entries are appended,
        // not replacing what the list already holds.
        if (json["m1"].type == JSONObject.Type.ARRAY)
        {
            JSONObject objsm_friendList = json["m1"];
            foreach (var jsonm_friendList in objsm_friendList.list)
            {
                // Non-object elements are skipped, with an error logged only when D.L is true, so
                // one bad element does not stop the rest.
                if (jsonm_friendList.type != JSONObject.Type.OBJECT)
                {
                    if (D.L == true) UnityEngine.Debug.LogError("json is not object," + jsonm_friendList.type);
                    continue;
                }
                FishingUID n_friendList = new FishingUID();
                n_friendList.Read(jsonm_friendList);
                m_friendList.Add(n_friendList);
            }
        }
    }
}
