/*
 * Defines two request and reply pairs of protocol messages, one for evolving an item and one for
 * locking or unlocking it, with IDs 204 to 207. Each class keeps its fields in BCrypt wrapper
 * objects and exposes them through m_ properties that read or write the wrapper's val. Set copies
 * another instance's values and then calls SetCrypt when IsCrypt is true. Each class serializes to
 * a tagged binary stream and to JSON whose keys are "m" plus the binary tag. Each request class
 * links to its reply through NewRes and a ResFunc delegate.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;

/// <summary>
/// Request to evolve the item m_nItemUID, using a gold price, a list of material UIDs and an
/// evolution drug with a count.
/// </summary>
public class FishingReqItemEvolution : BProtocolBase
{
    /// <summary>
    /// The constructor creates these wrappers and the class never replaces them, so the properties,
    /// Set and the stream calls always work on the same objects.
    /// </summary>
    private BCryptInt64 __nItemUID;
    private BCryptInt __iGoldPrice;
    private BCryptList<FishingUID> __listEvoMaterials;
    private BCryptString __strEvoDrugID;
    private BCryptInt __iEvoDrugCount;

    public FishingReqItemEvolution()
    {
        __nItemUID = new BCryptInt64();
        __iGoldPrice = new BCryptInt();
        __listEvoMaterials = new BCryptList<FishingUID>();
        __strEvoDrugID = new BCryptString();
        __iEvoDrugCount = new BCryptInt();
    }

    /// <summary>
    /// Being static, the ID can be read without an instance. PacketID returns the same number
    /// through the base class. The reply to this request uses 205.
    /// </summary>
    public static UInt16 PACKET_ID
    {
        get { return 204; }
    }

    /// <summary>
    /// Each access makes a new, empty reply object of the matching type.
    /// </summary>
    public FishingResItemEvolution NewRes { get { return new FishingResItemEvolution(); } }
    public Int64 m_nItemUID { get { return __nItemUID.val; } set { __nItemUID.val = value; } }
    public int m_iGoldPrice { get { return __iGoldPrice.val; } set { __iGoldPrice.val = value; } }
    /// <summary>
    /// This property has no setter, so callers fill the list in place, and Set copies into it
    /// through the list's own Set.
    /// </summary>
    public BCryptList<FishingUID> m_listEvoMaterials { get { return __listEvoMaterials; } }
    public string m_strEvoDrugID { get { return __strEvoDrugID.val; } set { __strEvoDrugID.val = value; } }
    public int m_iEvoDrugCount { get { return __iEvoDrugCount.val; } set { __iEvoDrugCount.val = value; } }

    public override UInt16 PacketID() { return PACKET_ID; }

    /// <summary>
    /// Values go into this object's existing wrappers rather than sharing v's, so later changes to
    /// v do not reach this object. SetCrypt then runs only if IsCrypt is already true.
    /// </summary>
    public void Set(FishingReqItemEvolution v)
    {
        __nItemUID.val = v.m_nItemUID;
        __iGoldPrice.val = v.m_iGoldPrice;
        __listEvoMaterials.Set(v.m_listEvoMaterials);
        __strEvoDrugID.val = v.m_strEvoDrugID;
        __iEvoDrugCount.val = v.m_iEvoDrugCount;

        if (IsCrypt)
            SetCrypt();
    }

    /// <summary>
    /// The base class step runs first, then each field's SetCrypt, the list included. A new field
    /// must be added here as well as in the constructor, Set, Write and Read.
    /// </summary>
    public override void SetCrypt()
    {
        base.SetCrypt();

        __nItemUID.SetCrypt();
        __iGoldPrice.SetCrypt();
        __listEvoMaterials.SetCrypt();
        __strEvoDrugID.SetCrypt();
        __iEvoDrugCount.SetCrypt();
    }

    /// <summary>
    /// Returns false at the first field the stream rejects and writes nothing after it. For
    /// example, if tag 5 fails, the drug count at tag 6 is never written.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        // Tags run 1, 2, 3, 5, 6. There is no field 4, and both formats skip it, so the remaining
        // numbers must stay as they are to match the peer.
        if (!s.Write(__nItemUID, 1)) return false;
        if (!s.Write(__iGoldPrice, 2)) return false;
        if (!s.WriteArray(m_listEvoMaterials, 3)) return false;
        if (!s.Write(__strEvoDrugID, 5)) return false;
        if (!s.Write(__iEvoDrugCount, 6)) return false;
        return true;
    }

    /// <summary>
    /// Reads in the same order and with the same tags as Write. On failure it returns false, and
    /// fields read before the failing one keep their new values.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {
        if (!s.Read(__nItemUID, 1)) return false;
        if (!s.Read(__iGoldPrice, 2)) return false;
        if (!s.ReadArray(m_listEvoMaterials, 3)) return false;
        if (!s.Read(__strEvoDrugID, 5)) return false;
        if (!s.Read(__iEvoDrugCount, 6)) return false;
        return true;
    }

    /// <summary>
    /// Each material is written as its own JSON object through FishingUID.Write and added to an
    /// array stored under m3.
    /// </summary>
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_nItemUID);
        json.SetField("m2", m_iGoldPrice);
        var listjson3 = JSONObject.arr;
        foreach (var _v in m_listEvoMaterials) { JSONObject _j = JSONObject.obj; _v.Write(_j); listjson3.Add(_j); }
        json.SetField("m3", listjson3);
        // The JSON keys skip m4 as well, following the binary tags.
        json.SetField("m5", m_strEvoDrugID);
        json.SetField("m6", m_iEvoDrugCount);
    }

    /// <summary>
    /// Scalar fields are overwritten from m1, m2, m5 and m6, while m3 is only read when it holds an
    /// array.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_nItemUID = json["m1"].l;
        m_iGoldPrice = json["m2"].i;
        // Non-object elements are skipped with a log. Valid ones are appended to
        // m_listEvoMaterials without clearing it first.
        if (json["m3"].type == JSONObject.Type.ARRAY) { JSONObject _j = json["m3"]; foreach (JSONObject _json in _j.list) { if (_json.type != JSONObject.Type.OBJECT) { if (D.L) Debug.LogError("json is not object," + _json.type); continue; } FishingUID _v = new FishingUID(); _v.Read(_json); m_listEvoMaterials.Add(_v); } }
        m_strEvoDrugID = json["m5"].str;
        m_iEvoDrugCount = json["m6"].i;
    }

    /// <summary>
    /// Callback type for handling the matching FishingResItemEvolution.
    /// </summary>
    public delegate void ResFunc(FishingResItemEvolution res);
}
/// <summary>
/// Reply to FishingReqItemEvolution, carrying a success flag and the item UID.
/// </summary>
public class FishingResItemEvolution : BProtocolBase
{
    /// <summary>
    /// The negative failure codes are numbered for this reply only. FishingResDungeonReward uses -1
    /// to mean a DB failure.
    /// </summary>
    public const int ReturnCode_Fail_NotLogin = -1;
    public const int ReturnCode_Fail_NoData = -2;
    public const int ReturnCode_Fail_DB = -3;

    /// <summary>
    /// The reply carries both a return code and a separate success flag, and each is read and
    /// written on its own.
    /// </summary>
    private BCryptInt __iReturnCode;
    private BCryptBool __bSuccess;
    private BCryptInt64 __nItemUID;

    public FishingResItemEvolution()
    {
        __iReturnCode = new BCryptInt();
        __bSuccess = new BCryptBool();
        __nItemUID = new BCryptInt64();
    }

    public static UInt16 PACKET_ID
    {
        get { return 205; }
    }

    public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
    public bool m_bSuccess { get { return __bSuccess.val; } set { __bSuccess.val = value; } }
    public Int64 m_nItemUID { get { return __nItemUID.val; } set { __nItemUID.val = value; } }

    public override UInt16 PacketID() { return PACKET_ID; }
    /// <summary>
    /// Lets code that holds only a BProtocolBase read the outcome. The constants above name its
    /// negative failure values.
    /// </summary>
    public override int ReturnCode() { return m_iReturnCode; }

    public void Set(FishingResItemEvolution v)
    {
        __iReturnCode.val = v.m_iReturnCode;
        __bSuccess.val = v.m_bSuccess;
        __nItemUID.val = v.m_nItemUID;

        if (IsCrypt)
            SetCrypt();
    }

    public override void SetCrypt()
    {
        base.SetCrypt();

        __iReturnCode.SetCrypt();
        __bSuccess.SetCrypt();
        __nItemUID.SetCrypt();
    }

    /// <summary>
    /// Unlike the request, the tags here run 1 to 3 with no gap, and the JSON keys m1 to m3 follow
    /// them.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (!s.Write(__iReturnCode, 1)) return false;
        if (!s.Write(__bSuccess, 2)) return false;
        if (!s.Write(__nItemUID, 3)) return false;
        return true;
    }

    public override bool Read(BProtocolStreamRead s)
    {
        if (!s.Read(__iReturnCode, 1)) return false;
        if (!s.Read(__bSuccess, 2)) return false;
        if (!s.Read(__nItemUID, 3)) return false;
        return true;
    }

    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
        json.SetField("m2", m_bSuccess);
        json.SetField("m3", m_nItemUID);
    }

    public override void Read(JSONObject json)
    {
        m_iReturnCode = json["m1"].i;
        m_bSuccess = json["m2"].b;
        m_nItemUID = json["m3"].l;
    }
}
/// <summary>
/// Request to lock or unlock the item named by both its UID and its string ID, depending on
/// m_bLock.
/// </summary>
public class FishingReqItemLock : BProtocolBase
{
    /// <summary>
    /// The item is named by both its numeric UID and its string ID, and both are sent at tags 1 and
    /// 2.
    /// </summary>
    private BCryptInt64 __nItemUID;
    private BCryptString __strItemID;
    private BCryptBool __bLock;

    public FishingReqItemLock()
    {
        __nItemUID = new BCryptInt64();
        __strItemID = new BCryptString();
        __bLock = new BCryptBool();
    }

    /// <summary>
    /// The reply to this request, FishingResItemLock, uses 207.
    /// </summary>
    public static UInt16 PACKET_ID
    {
        get { return 206; }
    }

    /// <summary>
    /// As in FishingReqItemEvolution, each access builds a new, empty FishingResItemLock.
    /// </summary>
    public FishingResItemLock NewRes { get { return new FishingResItemLock(); } }
    public Int64 m_nItemUID { get { return __nItemUID.val; } set { __nItemUID.val = value; } }
    public string m_strItemID { get { return __strItemID.val; } set { __strItemID.val = value; } }
    public bool m_bLock { get { return __bLock.val; } set { __bLock.val = value; } }

    public override UInt16 PacketID() { return PACKET_ID; }

    /// <summary>
    /// Copies all three values into the existing wrappers, then calls SetCrypt only when IsCrypt is
    /// true, as in the evolution request.
    /// </summary>
    public void Set(FishingReqItemLock v)
    {
        __nItemUID.val = v.m_nItemUID;
        __strItemID.val = v.m_strItemID;
        __bLock.val = v.m_bLock;

        if (IsCrypt)
            SetCrypt();
    }

    public override void SetCrypt()
    {
        base.SetCrypt();

        __nItemUID.SetCrypt();
        __strItemID.SetCrypt();
        __bLock.SetCrypt();
    }

    /// <summary>
    /// Stops at the first failed write and returns false. The lock flag at tag 3 is written last.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (!s.Write(__nItemUID, 1)) return false;
        if (!s.Write(__strItemID, 2)) return false;
        if (!s.Write(__bLock, 3)) return false;
        return true;
    }

    /// <summary>
    /// Must read the tags in Write's order. A failure leaves earlier fields already overwritten.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {
        if (!s.Read(__nItemUID, 1)) return false;
        if (!s.Read(__strItemID, 2)) return false;
        if (!s.Read(__bLock, 3)) return false;
        return true;
    }

    /// <summary>
    /// The JSON keys m1 to m3 match the binary tags, so m3 holds the lock flag.
    /// </summary>
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_nItemUID);
        json.SetField("m2", m_strItemID);
        json.SetField("m3", m_bLock);
    }

    /// <summary>
    /// Each value overwrites the current one, with the UID read as long, the ID as string and the
    /// flag as bool.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_nItemUID = json["m1"].l;
        m_strItemID = json["m2"].str;
        m_bLock = json["m3"].b;
    }

    /// <summary>
    /// Callback type for handling the matching FishingResItemLock.
    /// </summary>
    public delegate void ResFunc(FishingResItemLock res);
}
/// <summary>
/// Reply to FishingReqItemLock, carrying the return code and the item UID.
/// </summary>
public class FishingResItemLock : BProtocolBase
{
    /// <summary>
    /// These are the same three names and values as in FishingResItemEvolution. This reply has no
    /// success flag, so the return code is its only outcome field.
    /// </summary>
    public const int ReturnCode_Fail_NotLogin = -1;
    public const int ReturnCode_Fail_NoData = -2;
    public const int ReturnCode_Fail_DB = -3;

    private BCryptInt __iReturnCode;
    private BCryptInt64 __nItemUID;

    public FishingResItemLock()
    {
        __iReturnCode = new BCryptInt();
        __nItemUID = new BCryptInt64();
    }

    public static UInt16 PACKET_ID
    {
        get { return 207; }
    }

    public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
    public Int64 m_nItemUID { get { return __nItemUID.val; } set { __nItemUID.val = value; } }

    public override UInt16 PacketID() { return PACKET_ID; }
    public override int ReturnCode() { return m_iReturnCode; }

    /// <summary>
    /// Copies the code and UID into the existing wrappers, then calls SetCrypt only when IsCrypt is
    /// true.
    /// </summary>
    public void Set(FishingResItemLock v)
    {
        __iReturnCode.val = v.m_iReturnCode;
        __nItemUID.val = v.m_nItemUID;

        if (IsCrypt)
            SetCrypt();
    }

    /// <summary>
    /// Calls the base step, then SetCrypt on both fields.
    /// </summary>
    public override void SetCrypt()
    {
        base.SetCrypt();

        __iReturnCode.SetCrypt();
        __nItemUID.SetCrypt();
    }

    /// <summary>
    /// Field order and tags 1 and 2 must match Read and the peer.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (!s.Write(__iReturnCode, 1)) return false;
        if (!s.Write(__nItemUID, 2)) return false;
        return true;
    }

    /// <summary>
    /// Returns false at the first failed read. If tag 2 fails, the return code read at tag 1 has
    /// already been overwritten.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {
        if (!s.Read(__iReturnCode, 1)) return false;
        if (!s.Read(__nItemUID, 2)) return false;
        return true;
    }

    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
        json.SetField("m2", m_nItemUID);
    }

    /// <summary>
    /// Reads the code from m1 as int and the UID from m2 as long, matching the keys Write uses.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_iReturnCode = json["m1"].i;
        m_nItemUID = json["m2"].l;
    }
}
