/*
 * Holds the reply describing a user's equipment: a return code, then rod, reel and line blocks,
 * then two lists of EquipSocketItemInfo for rod and reel sockets. Each block has a 64-bit UID, an
 * ID string and an attribute string, and the rod and reel add an upgrade int while the line has
 * none. All scalar fields sit in BCryptInt, BCryptInt64 or BCryptString wrappers behind
 * properties, and the two lists are created once and only exposed. The fourteen fields move in one
 * fixed order, stream tags ORDER_1 to ORDER_14 and JSON keys m1 to m14. Set, SetCrypt and both
 * readers follow the same sequence.
 */
using System;

public class FishingResUserEquip : BProtocolBase
{
    public static UInt16 PACKET_ID { get { return (UInt16)PROTOCOL_ID.PROTOCOL_GET_USER_EQUIP_RES; } }

    /// <summary>
    /// Only two named failures are declared for this reply, both negative.
    /// </summary>
    public const int ReturnCode_Fail_DB = -1;
    public const int ReturnCode_Fail_NotYet = -2;

    /// <summary>
    /// Fields are grouped rod, reel, line. The line group lacks an upgrade, so it spans three tags,
    /// 10 to 12, against four for rod (2 to 5) and reel (6 to 9).
    /// </summary>
    BCryptInt __iReturnCode;
    BCryptInt64 __nRodUID;
    BCryptString __strRodID;
    BCryptString __strRodAttr;
    BCryptInt __iRodUpgrade;
    BCryptInt64 __nReelUID;
    BCryptString __strReelID;
    BCryptString __strReelAttr;
    BCryptInt __iReelUpgrade;
    BCryptInt64 __nLineUID;
    BCryptString __strLineID;
    BCryptString __strLineAttr;
    BCryptList<EquipSocketItemInfo> __listRodSocketInfo;
    BCryptList<EquipSocketItemInfo> __listReelSocketInfo;
// ----------------------------------------------------------------------------
    public FishingResUserEquip()
    {
        // Every wrapper and both lists are created here, so no property reads a null field on a
        // new instance.
        __iReturnCode = new BCryptInt();
        __nRodUID = new BCryptInt64();
        __strRodID = new BCryptString();
        __strRodAttr = new BCryptString();
        __iRodUpgrade = new BCryptInt();
        __nReelUID = new BCryptInt64();
        __strReelID = new BCryptString();
        __strReelAttr = new BCryptString();
        __iReelUpgrade = new BCryptInt();
        __nLineUID = new BCryptInt64();
        __strLineID = new BCryptString();
        __strLineAttr = new BCryptString();
        __listRodSocketInfo = new BCryptList<EquipSocketItemInfo>();
        __listReelSocketInfo = new BCryptList<EquipSocketItemInfo>();
    }
// ----------------------------------------------------------------------------
    public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
    public Int64 m_nRodUID { get { return __nRodUID.val; } set { __nRodUID.val = value; } }
    public string m_strRodID { get { return __strRodID.val; } set { __strRodID.val = value; } }
    public string m_strRodAttr { get { return __strRodAttr.val; } set { __strRodAttr.val = value; } }
    public int m_iRodUpgrade { get { return __iRodUpgrade.val; } set { __iRodUpgrade.val = value; } }
    public Int64 m_nReelUID { get { return __nReelUID.val; } set { __nReelUID.val = value; } }
    public string m_strReelID { get { return __strReelID.val; } set { __strReelID.val = value; } }
    public string m_strReelAttr { get { return __strReelAttr.val; } set { __strReelAttr.val = value; } }
    public int m_iReelUpgrade { get { return __iReelUpgrade.val; } set { __iReelUpgrade.val = value; } }
    public Int64 m_nLineUID { get { return __nLineUID.val; } set { __nLineUID.val = value; } }
    public string m_strLineID { get { return __strLineID.val; } set { __strLineID.val = value; } }
    public string m_strLineAttr { get { return __strLineAttr.val; } set { __strLineAttr.val = value; } }
    /// <summary>
    /// The socket lists are get-only; their contents change only through Set, the readers or direct
    /// list calls by the caller.
    /// </summary>
    public BCryptList<EquipSocketItemInfo> m_listRodSocketInfo { get { return __listRodSocketInfo; } }
    public BCryptList<EquipSocketItemInfo> m_listReelSocketInfo { get { return __listReelSocketInfo; } }
// ----------------------------------------------------------------------------
    public override UInt16 PacketID()
    {
        return PACKET_ID;
    }

    // ----------------------------------------------------------------------------
    public override int ReturnCode()
    {
        // Reports the wrapped return code through the base-class hook.
        return m_iReturnCode;
    }
// ----------------------------------------------------------------------------
    public void Set(FishingResUserEquip v)
    {
        // Copies the twelve plain values one by one through their properties, in the same order as
        // the wire tags.
        __iReturnCode.val = v.m_iReturnCode;
        __nRodUID.val = v.m_nRodUID;
        __strRodID.val = v.m_strRodID;
        __strRodAttr.val = v.m_strRodAttr;
        __iRodUpgrade.val = v.m_iRodUpgrade;
        __nReelUID.val = v.m_nReelUID;
        __strReelID.val = v.m_strReelID;
        __strReelAttr.val = v.m_strReelAttr;
        __iReelUpgrade.val = v.m_iReelUpgrade;
        __nLineUID.val = v.m_nLineUID;
        __strLineID.val = v.m_strLineID;
        __strLineAttr.val = v.m_strLineAttr;
        // The two socket lists are loaded through their own Set so the list objects stay the same;
        // when IsCrypt is true, the SetCrypt call below then reaches them too.
        __listRodSocketInfo.Set(v.m_listRodSocketInfo);
        __listReelSocketInfo.Set(v.m_listReelSocketInfo);

        if (IsCrypt == true)
            SetCrypt();
    }
// ----------------------------------------------------------------------------
    public override void SetCrypt()
    {
        // Runs the base step, then each of the fourteen fields; a field added to the class and
        // left out here is skipped by this cascade.
        base.SetCrypt();
        __iReturnCode.SetCrypt();
        __nRodUID.SetCrypt();
        __strRodID.SetCrypt();
        __strRodAttr.SetCrypt();
        __iRodUpgrade.SetCrypt();
        __nReelUID.SetCrypt();
        __strReelID.SetCrypt();
        __strReelAttr.SetCrypt();
        __iReelUpgrade.SetCrypt();
        __nLineUID.SetCrypt();
        __strLineID.SetCrypt();
        __strLineAttr.SetCrypt();
        __listRodSocketInfo.SetCrypt();
        __listReelSocketInfo.SetCrypt();
    }
    // ----------------------------------------------------------------------------
    // Net Serialize
    // ----------------------------------------------------------------------------
    public override bool Write(BProtocolStreamWrite s)
    {
        // The first stream failure ends the write with false, and the later fields are not
        // written.
        if (s.Write(__iReturnCode, (byte)FISHING_RECORD_ORDER.ORDER_1) == false) return false;
        if (s.Write(__nRodUID, (byte)FISHING_RECORD_ORDER.ORDER_2) == false) return false;
        if (s.Write(__strRodID, (byte)FISHING_RECORD_ORDER.ORDER_3) == false) return false;
        if (s.Write(__strRodAttr, (byte)FISHING_RECORD_ORDER.ORDER_4) == false) return false;
        if (s.Write(__iRodUpgrade, (byte)FISHING_RECORD_ORDER.ORDER_5) == false) return false;
        if (s.Write(__nReelUID, (byte)FISHING_RECORD_ORDER.ORDER_6) == false) return false;
        if (s.Write(__strReelID, (byte)FISHING_RECORD_ORDER.ORDER_7) == false) return false;
        if (s.Write(__strReelAttr, (byte)FISHING_RECORD_ORDER.ORDER_8) == false) return false;
        // Worked example: the reel upgrade is the ninth field, so it is tagged ORDER_9 here, read
        // with ORDER_9 in Read and stored under m9 in JSON.
        if (s.Write(__iReelUpgrade, (byte)FISHING_RECORD_ORDER.ORDER_9) == false) return false;
        if (s.Write(__nLineUID, (byte)FISHING_RECORD_ORDER.ORDER_10) == false) return false;
        if (s.Write(__strLineID, (byte)FISHING_RECORD_ORDER.ORDER_11) == false) return false;
        if (s.Write(__strLineAttr, (byte)FISHING_RECORD_ORDER.ORDER_12) == false) return false;
        // The rod and reel socket lists go out as whole array records after all scalar fields.
        if (s.WriteArray(m_listRodSocketInfo, (byte)FISHING_RECORD_ORDER.ORDER_13) == false) return false;
        if (s.WriteArray(m_listReelSocketInfo, (byte)FISHING_RECORD_ORDER.ORDER_14) == false) return false;
        return true;

    }
    // ----------------------------------------------------------------------------
    public override bool Read(BProtocolStreamRead s)
    {
        // Reads back in the exact tag order of Write; a failure stops at that field and leaves the
        // later ones unchanged.
        if (s.Read(__iReturnCode, (byte)FISHING_RECORD_ORDER.ORDER_1) == false) return false;
        if (s.Read(__nRodUID, (byte)FISHING_RECORD_ORDER.ORDER_2) == false) return false;
        if (s.Read(__strRodID, (byte)FISHING_RECORD_ORDER.ORDER_3) == false) return false;
        if (s.Read(__strRodAttr, (byte)FISHING_RECORD_ORDER.ORDER_4) == false) return false;
        if (s.Read(__iRodUpgrade, (byte)FISHING_RECORD_ORDER.ORDER_5) == false) return false;
        if (s.Read(__nReelUID, (byte)FISHING_RECORD_ORDER.ORDER_6) == false) return false;
        if (s.Read(__strReelID, (byte)FISHING_RECORD_ORDER.ORDER_7) == false) return false;
        if (s.Read(__strReelAttr, (byte)FISHING_RECORD_ORDER.ORDER_8) == false) return false;
        if (s.Read(__iReelUpgrade, (byte)FISHING_RECORD_ORDER.ORDER_9) == false) return false;
        if (s.Read(__nLineUID, (byte)FISHING_RECORD_ORDER.ORDER_10) == false) return false;
        if (s.Read(__strLineID, (byte)FISHING_RECORD_ORDER.ORDER_11) == false) return false;
        if (s.Read(__strLineAttr, (byte)FISHING_RECORD_ORDER.ORDER_12) == false) return false;
        // Array reads fill the existing list objects held by the properties.
        if (s.ReadArray(m_listRodSocketInfo, (byte)FISHING_RECORD_ORDER.ORDER_13) == false) return false;
        if (s.ReadArray(m_listReelSocketInfo, (byte)FISHING_RECORD_ORDER.ORDER_14) == false) return false;
        return true;
    }
    // ----------------------------------------------------------------------------
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
        // Keys m1 to m12 carry the plain values from the properties, not the wrappers.
        json.SetField("m2", m_nRodUID);
        json.SetField("m3", m_strRodID);
        json.SetField("m4", m_strRodAttr);
        json.SetField("m5", m_iRodUpgrade);
        json.SetField("m6", m_nReelUID);
        json.SetField("m7", m_strReelID);
        json.SetField("m8", m_strReelAttr);
        json.SetField("m9", m_iReelUpgrade);
        json.SetField("m10", m_nLineUID);
        json.SetField("m11", m_strLineID);
        json.SetField("m12", m_strLineAttr);
        // Each socket entry writes itself into its own JSON object, and the array is set under m13
        // even when the list is empty.
        JSONObject jsonlistRodSocketInfo = JSONObject.arr;
        foreach (var element in m_listRodSocketInfo)
        {
            JSONObject json3 = JSONObject.obj;
            element.Write(json3);
            jsonlistRodSocketInfo.Add(json3);
        }
        json.SetField("m13", jsonlistRodSocketInfo);
        // Same pattern for the reel sockets under m14.
        JSONObject jsonlistReelSocketInfo = JSONObject.arr;
        foreach (var element in m_listReelSocketInfo)
        {
            JSONObject json3 = JSONObject.obj;
            element.Write(json3);
            jsonlistReelSocketInfo.Add(json3);
        }
        json.SetField("m14", jsonlistReelSocketInfo);
    }
    // ----------------------------------------------------------------------------
    public override void Read(JSONObject json)
    {
        // Scalars come back with .i for ints, .l for UIDs and .str for strings, key by key from m1
        // to m12.
        m_iReturnCode = json["m1"].i;
        m_nRodUID = json["m2"].l;
        m_strRodID = json["m3"].str;
        m_strRodAttr = json["m4"].str;
        m_iRodUpgrade = json["m5"].i;
        m_nReelUID = json["m6"].l;
        m_strReelID = json["m7"].str;
        m_strReelAttr = json["m8"].str;
        m_iReelUpgrade = json["m9"].i;
        m_nLineUID = json["m10"].l;
        m_strLineID = json["m11"].str;
        m_strLineAttr = json["m12"].str;
        // When m13 is not an array the rod socket list is left as it was; otherwise entries are
        // appended after any already held.
        if (json["m13"].type == JSONObject.Type.ARRAY)
        {
            JSONObject objsm_listRodSocketInfo = json["m13"];
            foreach (var jsonm_listRodSocketInfo in objsm_listRodSocketInfo.list)
            {
                // Non-object entries are skipped and logged only when D.L is true, so the rest of
                // the array is still read.
                if (jsonm_listRodSocketInfo.type != JSONObject.Type.OBJECT)
                {
                    if (D.L == true) UnityEngine.Debug.LogError("json is not object," + jsonm_listRodSocketInfo.type);
                    continue;
                }
                EquipSocketItemInfo n_listRodSocketInfo = new EquipSocketItemInfo();
                n_listRodSocketInfo.Read(jsonm_listRodSocketInfo);
                m_listRodSocketInfo.Add(n_listRodSocketInfo);
            }
        }
        // The reel sockets under m14 follow the same rules as m13, and a bad m13 does not stop
        // this block.
        if (json["m14"].type == JSONObject.Type.ARRAY)
        {
            JSONObject objsm_listReelSocketInfo = json["m14"];
            foreach (var jsonm_listReelSocketInfo in objsm_listReelSocketInfo.list)
            {
                if (jsonm_listReelSocketInfo.type != JSONObject.Type.OBJECT)
                {
                    if (D.L == true) UnityEngine.Debug.LogError("json is not object," + jsonm_listReelSocketInfo.type);
                    continue;
                }
                EquipSocketItemInfo n_listReelSocketInfo = new EquipSocketItemInfo();
                n_listReelSocketInfo.Read(jsonm_listReelSocketInfo);
                m_listReelSocketInfo.Add(n_listReelSocketInfo);
            }
        }
    }
}
