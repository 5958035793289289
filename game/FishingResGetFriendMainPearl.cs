/*
 * Holds the reply listing friends' main pearls: a return code and a BCryptList of
 * FriendMainPearlData. The list is made once in the constructor and only exposed, so Set and both
 * readers fill it in place. The stream sends the code under ORDER_1 and the list as one array
 * under ORDER_2. JSON puts the code under m1 and an array of per-entry objects under m2.
 * ReturnCode hands the code to base-class callers, and SetCrypt passes from the base to both
 * fields.
 */
using System;

public class FishingResGetFriendMainPearl : BProtocolBase
{
    public static UInt16 PACKET_ID { get { return (UInt16)PROTOCOL_ID.PROTOCOL_GET_FRIEND_MAIN_PEARL_RES; } }

    /// <summary>
    /// The one named failure is -1; no other codes are given names here.
    /// </summary>
    public const int ReturnCode_Fail_DB = -1;
    BCryptInt __iReturnCode;
    BCryptList<FriendMainPearlData> __listFriendMainPearl;
// ----------------------------------------------------------------------------
    public FishingResGetFriendMainPearl()
    {
        __iReturnCode = new BCryptInt();
        __listFriendMainPearl = new BCryptList<FriendMainPearlData>();
    }
// ----------------------------------------------------------------------------
    public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
    public BCryptList<FriendMainPearlData> m_listFriendMainPearl { get { return __listFriendMainPearl; } }
// ----------------------------------------------------------------------------
    public override UInt16 PacketID()
    {
        return PACKET_ID;
    }
    // ----------------------------------------------------------------------------
    public override int ReturnCode()
    {
        return m_iReturnCode;
    }
// ----------------------------------------------------------------------------
    public void Set(FishingResGetFriendMainPearl v)
    {
        __iReturnCode.val = v.m_iReturnCode;
        // Hands v's list to the held list's Set rather than taking v's list object, so
        // m_listFriendMainPearl keeps pointing at this instance.
        __listFriendMainPearl.Set(v.m_listFriendMainPearl);

        if (IsCrypt == true)
            SetCrypt();
    }
// ----------------------------------------------------------------------------
    public override void SetCrypt()
    {
        base.SetCrypt();
        __iReturnCode.SetCrypt();
        __listFriendMainPearl.SetCrypt();
    }
    // ----------------------------------------------------------------------------
    // Net Serialize
    // ----------------------------------------------------------------------------
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__iReturnCode, (byte)FISHING_RECORD_ORDER.ORDER_1) == false) return false;
        if (s.WriteArray(m_listFriendMainPearl, (byte)FISHING_RECORD_ORDER.ORDER_2) == false) return false;
        return true;
    }
// ----------------------------------------------------------------------------
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__iReturnCode, (byte)FISHING_RECORD_ORDER.ORDER_1) == false) return false;
        if (s.ReadArray(m_listFriendMainPearl, (byte)FISHING_RECORD_ORDER.ORDER_2) == false) return false;
        return true;
    }
    // ----------------------------------------------------------------------------
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
        // Every entry writes itself into its own fresh JSON object before being added, so an empty
        // list still gives an empty array under m2.
        JSONObject jsonlistFriendMainPearl = JSONObject.arr;
        foreach (var element in m_listFriendMainPearl)
        {
            JSONObject json3 = JSONObject.obj;
            element.Write(json3);
            jsonlistFriendMainPearl.Add(json3);
        }
        json.SetField("m2", jsonlistFriendMainPearl);
    }
    // ----------------------------------------------------------------------------
    public override void Read(JSONObject json)
    {
        m_iReturnCode = json["m1"].i;
        // A non-array m2 leaves the list as it was; array entries are appended after anything the
        // list already holds.
        if (json["m2"].type == JSONObject.Type.ARRAY)
        {
            JSONObject objsm_listFriendMainPearl = json["m2"];
            foreach (var jsonm_listFriendMainPearl in objsm_listFriendMainPearl.list)
            {
                // Items that are not JSON objects are skipped and the loop goes on, logging only
                // when D.L is true.
                if (jsonm_listFriendMainPearl.type != JSONObject.Type.OBJECT)
                {
                    if (D.L == true) UnityEngine.Debug.LogError("json is not object," + jsonm_listFriendMainPearl.type);
                    continue;
                }
                FriendMainPearlData n_listFriendMainPearl = new FriendMainPearlData();
                n_listFriendMainPearl.Read(jsonm_listFriendMainPearl);
                m_listFriendMainPearl.Add(n_listFriendMainPearl);
            }
        }
    }
}
