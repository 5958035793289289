/*
 * Defines two message classes whose fields sit in BCrypt wrapper objects and are reached through
 * plain typed properties. SocketEquipInfo carries a target item UID and an equip item list string.
 * FishingReqBuyCashItem is a request carrying prices, item, aqua, ticket and slot values plus two
 * nested lists; it has PACKET_ID 37 and is paired with FishingResBuyCashItem through ResFunc and
 * NewRes. Each class can copy another instance, run SetCrypt on every wrapper, and move its fields
 * through a tagged binary stream or a JSON object keyed "m" plus the tag. The stream Write and
 * Read must list the same fields with the same tags in the same order.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;

/// <summary>
/// A two-field record that goes through the same Set, SetCrypt, stream and JSON paths as the
/// request class below.
/// </summary>
public class SocketEquipInfo : BProtocolBase
{
    /// <summary>
    /// Values live in wrapper objects and are reached only through .val; the properties below read
    /// and write that inner value, so callers never touch the wrappers directly.
    /// </summary>
    private BCryptInt64 __nTargetItemUID;
    private BCryptString __strEquipItemList;
    /// <summary>
    /// Both wrappers are created here, so the properties and Write/Read can dereference them from
    /// the moment the object exists.
    /// </summary>
    public SocketEquipInfo()
    {
        __nTargetItemUID = new BCryptInt64();
        __strEquipItemList = new BCryptString();
    }
    public long m_nTargetItemUID
    {
        get { return __nTargetItemUID.val; }
        set { __nTargetItemUID.val = value; }
    }
    public string m_strEquipItemList
    {
        get { return __strEquipItemList.val; }
        set { __strEquipItemList.val = value; }
    }
    /// <summary>
    /// Returns 0 rather than a packet-specific ID like the 37 that FishingReqBuyCashItem returns.
    /// </summary>
    public override UInt16 PacketID() // 프로토콜 ID
    {
        return 0;
    }
    /// <summary>
    /// Read-only view of m_nTargetItemUID, so a lookup by Key matches on the target item UID.
    /// </summary>
    public long Key
    {
        get { return m_nTargetItemUID; }
    }
    /// <summary>
    /// Copies both values out of v through its properties. If IsCrypt is set on this instance,
    /// SetCrypt runs afterwards, so the newly assigned values get the same treatment as values
    /// present at an earlier SetCrypt call.
    /// </summary>
    public void Set(SocketEquipInfo v)
    {
        __nTargetItemUID.val = v.m_nTargetItemUID;
        __strEquipItemList.val = v.m_strEquipItemList;
        if (IsCrypt) { SetCrypt(); }
    }
    /// <summary>
    /// Runs the base step first, then each wrapper's own SetCrypt. A field added to this class
    /// needs a line here too, or it will miss this step.
    /// </summary>
    public override void SetCrypt()
    {
        base.SetCrypt();
        __nTargetItemUID.SetCrypt();
        __strEquipItemList.SetCrypt();
    }
    /// <summary>
    /// Writes tag 1 then tag 2. On the first failed write it returns false at once and leaves the
    /// later field unwritten.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__nTargetItemUID, 1) == false) { return false; }
        if (s.Write(__strEquipItemList, 2) == false) { return false; }
        return true;
    }
    /// <summary>
    /// Must use the same tags as Write (1 for the UID, 2 for the list string). A failed read
    /// returns false straight away, so later fields keep their earlier values.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__nTargetItemUID, 1) == false) { return false; }
        if (s.Read(__strEquipItemList, 2) == false) { return false; }
        return true;
    }
    /// <summary>
    /// JSON keys repeat the stream tags: m1 holds the UID, m2 the string.
    /// </summary>
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_nTargetItemUID);
        json.SetField("m2", m_strEquipItemList);
    }
    /// <summary>
    /// m1 is taken as a long through .l and m2 as a string through .str, matching the types Write
    /// put in.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_nTargetItemUID = json["m1"].l;
        m_strEquipItemList = json["m2"].str;
    }
} // end of SocketEquipInfo

/// <summary>
/// Request message with 26 wrapped fields, two of them lists of nested records. Each field keeps a
/// fixed tag that is used both by the stream and as the number in its JSON key.
/// </summary>
public class FishingReqBuyCashItem : BProtocolBase
{
    private BCryptString __strItemID;
    private BCryptInt __iCashPrice;
    private BCryptInt __iGoldPrice;
    private BCryptString __strBaseUpgradeItemID;
    private BCryptString __strAction;
    private BCryptInt64 __nItemUID;
    private BCryptString __strItemAttr;
    private BCryptInt __iItemCount;
    private BCryptInt __iItemUpgrade;
    private BCryptString __strAquaID;
    private BCryptInt __iAquaSize;
    private BCryptInt __iAquaUpgrade;
    private BCryptInt __iAddEnergy;
    private BCryptInt64 __nAquaTouchUserUID;
    private BCryptInt64 __nUseItemUID;
    private BCryptInt __iOriginalGoldPrice;
    private BCryptInt __iOriginalCashPrice;
    /// <summary>
    /// The two lists hold nested records that carry their own Write(JSONObject) and
    /// Read(JSONObject), which the JSON methods below call per element.
    /// </summary>
    private BCryptList<ConsumableInfo> __ListConsumableItem;
    private BCryptInt __iItemLeftSlot;
    private BCryptList<EquipSocketItemInfo> __listMaterialSocketItemInfo;
    private BCryptInt64 __nEquipItemUID;
    private BCryptInt __iSlotIndex;
    private BCryptInt __iTicketPrice;
    private BCryptInt64 __nTicketUID;
    private BCryptBool __bContestFishCancel;
    private BCryptBool __bDontPlayGold;
    /// <summary>
    /// Every wrapper and both lists are built up front, so properties, Set and the serializers
    /// never find a null field.
    /// </summary>
    public FishingReqBuyCashItem()
    {
        __strItemID = new BCryptString();
        __iCashPrice = new BCryptInt();
        __iGoldPrice = new BCryptInt();
        __strBaseUpgradeItemID = new BCryptString();
        __strAction = new BCryptString();
        __nItemUID = new BCryptInt64();
        __strItemAttr = new BCryptString();
        __iItemCount = new BCryptInt();
        __iItemUpgrade = new BCryptInt();
        __strAquaID = new BCryptString();
        __iAquaSize = new BCryptInt();
        __iAquaUpgrade = new BCryptInt();
        __iAddEnergy = new BCryptInt();
        __nAquaTouchUserUID = new BCryptInt64();
        __nUseItemUID = new BCryptInt64();
        __iOriginalGoldPrice = new BCryptInt();
        __iOriginalCashPrice = new BCryptInt();
        __ListConsumableItem = new BCryptList<ConsumableInfo>();
        __iItemLeftSlot = new BCryptInt();
        __listMaterialSocketItemInfo = new BCryptList<EquipSocketItemInfo>();
        __nEquipItemUID = new BCryptInt64();
        __iSlotIndex = new BCryptInt();
        __iTicketPrice = new BCryptInt();
        __nTicketUID = new BCryptInt64();
        __bContestFishCancel = new BCryptBool();
        __bDontPlayGold = new BCryptBool();
    }
    /// <summary>
    /// Static so the ID can be read without an instance; PacketID() returns this same value.
    /// </summary>
    public static UInt16 PACKET_ID { get { return 37; } }
    /// <summary>
    /// Callback shape for handling the matching FishingResBuyCashItem.
    /// </summary>
    public delegate void ResFunc(FishingResBuyCashItem res);
    /// <summary>
    /// Each read of NewRes builds a fresh response object; nothing is cached.
    /// </summary>
    public FishingResBuyCashItem NewRes { get { return new FishingResBuyCashItem(); } }
    public string m_strItemID
    {
        get { return __strItemID.val; }
        set { __strItemID.val = value; }
    }
    public int m_iCashPrice
    {
        get { return __iCashPrice.val; }
        set { __iCashPrice.val = value; }
    }
    public int m_iGoldPrice
    {
        get { return __iGoldPrice.val; }
        set { __iGoldPrice.val = value; }
    }
    public string m_strBaseUpgradeItemID
    {
        get { return __strBaseUpgradeItemID.val; }
        set { __strBaseUpgradeItemID.val = value; }
    }
    public string m_strAction
    {
        get { return __strAction.val; }
        set { __strAction.val = value; }
    }
    public long m_nItemUID
    {
        get { return __nItemUID.val; }
        set { __nItemUID.val = value; }
    }
    public string m_strItemAttr
    {
        get { return __strItemAttr.val; }
        set { __strItemAttr.val = value; }
    }
    public int m_iItemCount
    {
        get { return __iItemCount.val; }
        set { __iItemCount.val = value; }
    }
    public int m_iItemUpgrade
    {
        get { return __iItemUpgrade.val; }
        set { __iItemUpgrade.val = value; }
    }
    public string m_strAquaID
    {
        get { return __strAquaID.val; }
        set { __strAquaID.val = value; }
    }
    public int m_iAquaSize
    {
        get { return __iAquaSize.val; }
        set { __iAquaSize.val = value; }
    }
    public int m_iAquaUpgrade
    {
        get { return __iAquaUpgrade.val; }
        set { __iAquaUpgrade.val = value; }
    }
    public int m_iAddEnergy
    {
        get { return __iAddEnergy.val; }
        set { __iAddEnergy.val = value; }
    }
    public long m_nAquaTouchUserUID
    {
        get { return __nAquaTouchUserUID.val; }
        set { __nAquaTouchUserUID.val = value; }
    }
    public long m_nUseItemUID
    {
        get { return __nUseItemUID.val; }
        set { __nUseItemUID.val = value; }
    }
    public int m_iOriginalGoldPrice
    {
        get { return __iOriginalGoldPrice.val; }
        set { __iOriginalGoldPrice.val = value; }
    }
    public int m_iOriginalCashPrice
    {
        get { return __iOriginalCashPrice.val; }
        set { __iOriginalCashPrice.val = value; }
    }
    /// <summary>
    /// Exposes the list object itself with no setter. Callers fill it in place, and Set, SetCrypt
    /// and both serializers work on this same instance.
    /// </summary>
    public BCryptList<ConsumableInfo> m_ListConsumableItem { get { return __ListConsumableItem; } }
    public int m_iItemLeftSlot
    {
        get { return __iItemLeftSlot.val; }
        set { __iItemLeftSlot.val = value; }
    }
    /// <summary>
    /// Same pattern as m_ListConsumableItem: a getter-only handle on the one list instance.
    /// </summary>
    public BCryptList<EquipSocketItemInfo> m_listMaterialSocketItemInfo { get { return __listMaterialSocketItemInfo; } }
    public long m_nEquipItemUID
    {
        get { return __nEquipItemUID.val; }
        set { __nEquipItemUID.val = value; }
    }
    public int m_iSlotIndex
    {
        get { return __iSlotIndex.val; }
        set { __iSlotIndex.val = value; }
    }
    public int m_iTicketPrice
    {
        get { return __iTicketPrice.val; }
        set { __iTicketPrice.val = value; }
    }
    public long m_nTicketUID
    {
        get { return __nTicketUID.val; }
        set { __nTicketUID.val = value; }
    }
    public bool m_bContestFishCancel
    {
        get { return __bContestFishCancel.val; }
        set { __bContestFishCancel.val = value; }
    }
    public bool m_bDontPlayGold
    {
        get { return __bDontPlayGold.val; }
        set { __bDontPlayGold.val = value; }
    }
    public override UInt16 PacketID() // 프로토콜 ID
    {
        return PACKET_ID;
    }
    /// <summary>
    /// Scalars are copied value by value through .val. The two lists are copied through the list's
    /// own Set rather than by sharing v's list objects. SetCrypt runs last, and only when IsCrypt
    /// is set, so it sees every copied value.
    /// </summary>
    public void Set(FishingReqBuyCashItem v)
    {
        __strItemID.val = v.m_strItemID;
        __iCashPrice.val = v.m_iCashPrice;
        __iGoldPrice.val = v.m_iGoldPrice;
        __strBaseUpgradeItemID.val = v.m_strBaseUpgradeItemID;
        __strAction.val = v.m_strAction;
        __nItemUID.val = v.m_nItemUID;
        __strItemAttr.val = v.m_strItemAttr;
        __iItemCount.val = v.m_iItemCount;
        __iItemUpgrade.val = v.m_iItemUpgrade;
        __strAquaID.val = v.m_strAquaID;
        __iAquaSize.val = v.m_iAquaSize;
        __iAquaUpgrade.val = v.m_iAquaUpgrade;
        __iAddEnergy.val = v.m_iAddEnergy;
        __nAquaTouchUserUID.val = v.m_nAquaTouchUserUID;
        __nUseItemUID.val = v.m_nUseItemUID;
        __iOriginalGoldPrice.val = v.m_iOriginalGoldPrice;
        __iOriginalCashPrice.val = v.m_iOriginalCashPrice;
        __ListConsumableItem.Set(v.m_ListConsumableItem); // vvector m_ListConsumableItem
        __iItemLeftSlot.val = v.m_iItemLeftSlot;
        __listMaterialSocketItemInfo.Set(v.m_listMaterialSocketItemInfo); // vvector m_listMaterialSocketItemInfo
        __nEquipItemUID.val = v.m_nEquipItemUID;
        __iSlotIndex.val = v.m_iSlotIndex;
        __iTicketPrice.val = v.m_iTicketPrice;
        __nTicketUID.val = v.m_nTicketUID;
        __bContestFishCancel.val = v.m_bContestFishCancel;
        __bDontPlayGold.val = v.m_bDontPlayGold;
        if(IsCrypt) { SetCrypt(); }
    }
    /// <summary>
    /// Base step first, then every wrapper and both lists in field order. Any new field must be
    /// added here as well as in Set, Write and Read.
    /// </summary>
    public override void SetCrypt()
    {
        base.SetCrypt();
        __strItemID.SetCrypt();
        __iCashPrice.SetCrypt();
        __iGoldPrice.SetCrypt();
        __strBaseUpgradeItemID.SetCrypt();
        __strAction.SetCrypt();
        __nItemUID.SetCrypt();
        __strItemAttr.SetCrypt();
        __iItemCount.SetCrypt();
        __iItemUpgrade.SetCrypt();
        __strAquaID.SetCrypt();
        __iAquaSize.SetCrypt();
        __iAquaUpgrade.SetCrypt();
        __iAddEnergy.SetCrypt();
        __nAquaTouchUserUID.SetCrypt();
        __nUseItemUID.SetCrypt();
        __iOriginalGoldPrice.SetCrypt();
        __iOriginalCashPrice.SetCrypt();
        __ListConsumableItem.SetCrypt(); // vvector
        __iItemLeftSlot.SetCrypt();
        __listMaterialSocketItemInfo.SetCrypt(); // vvector
        __nEquipItemUID.SetCrypt();
        __iSlotIndex.SetCrypt();
        __iTicketPrice.SetCrypt();
        __nTicketUID.SetCrypt();
        __bContestFishCancel.SetCrypt();
        __bDontPlayGold.SetCrypt();
    }
    /// <summary>
    /// Fields go out in ascending tag order. The first failing write returns false and the
    /// remaining fields are not written.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if(s.Write(__strItemID, 1) == false) { return false; }
        if(s.Write(__iCashPrice, 2) == false) { return false; }
        if(s.Write(__iGoldPrice, 3) == false) { return false; }
        if(s.Write(__strBaseUpgradeItemID, 4) == false) { return false; }
        if(s.Write(__strAction, 5) == false) { return false; }
        if(s.Write(__nItemUID, 6) == false) { return false; }
        if(s.Write(__strItemAttr, 7) == false) { return false; }
        if(s.Write(__iItemCount, 8) == false) { return false; }
        if(s.Write(__iItemUpgrade, 9) == false) { return false; }
        if(s.Write(__strAquaID, 10) == false) { return false; }
        if(s.Write(__iAquaSize, 11) == false) { return false; }
        if(s.Write(__iAquaUpgrade, 12) == false) { return false; }
        // Tags are fixed identifiers shared with the reader, not positions, so this field keeps 14
        // and its JSON key is m14.
        if(s.Write(__iAddEnergy, 14) == false) { return false; }
        if(s.Write(__nAquaTouchUserUID, 15) == false) { return false; }
        if(s.Write(__nUseItemUID, 16) == false) { return false; }
        if(s.Write(__iOriginalGoldPrice, 17) == false) { return false; }
        if(s.Write(__iOriginalCashPrice, 18) == false) { return false; }
        // Lists go through WriteArray with their element type, passing the same list instance the
        // property exposes.
        if(s.WriteArray<ConsumableInfo>(m_ListConsumableItem, 19) == false) { return false; }
        if(s.Write(__iItemLeftSlot, 20) == false) { return false; }
        if(s.WriteArray<EquipSocketItemInfo>(m_listMaterialSocketItemInfo, 22) == false) { return false; }
        if(s.Write(__nEquipItemUID, 23) == false) { return false; }
        if(s.Write(__iSlotIndex, 24) == false) { return false; }
        if(s.Write(__iTicketPrice, 25) == false) { return false; }
        if(s.Write(__nTicketUID, 26) == false) { return false; }
        if(s.Write(__bContestFishCancel, 27) == false) { return false; }
        if(s.Write(__bDontPlayGold, 28) == false) { return false; }
        return true;
    }
    /// <summary>
    /// Mirrors Write tag for tag and in the same order. If a read fails, it returns false
    /// immediately, and fields after it keep whatever they held before.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {
        if(s.Read(__strItemID, 1) == false) { return false; }
        if(s.Read(__iCashPrice, 2) == false) { return false; }
        if(s.Read(__iGoldPrice, 3) == false) { return false; }
        if(s.Read(__strBaseUpgradeItemID, 4) == false) { return false; }
        if(s.Read(__strAction, 5) == false) { return false; }
        if(s.Read(__nItemUID, 6) == false) { return false; }
        if(s.Read(__strItemAttr, 7) == false) { return false; }
        if(s.Read(__iItemCount, 8) == false) { return false; }
        if(s.Read(__iItemUpgrade, 9) == false) { return false; }
        if(s.Read(__strAquaID, 10) == false) { return false; }
        if(s.Read(__iAquaSize, 11) == false) { return false; }
        if(s.Read(__iAquaUpgrade, 12) == false) { return false; }
        if(s.Read(__iAddEnergy, 14) == false) { return false; }
        if(s.Read(__nAquaTouchUserUID, 15) == false) { return false; }
        if(s.Read(__nUseItemUID, 16) == false) { return false; }
        if(s.Read(__iOriginalGoldPrice, 17) == false) { return false; }
        if(s.Read(__iOriginalCashPrice, 18) == false) { return false; }
        // ReadArray fills the existing list instance returned by the property, since the list has
        // no setter.
        if(s.ReadArray<ConsumableInfo>(m_ListConsumableItem, 19) == false) { return false; }
        if(s.Read(__iItemLeftSlot, 20) == false) { return false; }
        if(s.ReadArray<EquipSocketItemInfo>(m_listMaterialSocketItemInfo, 22) == false) { return false; }
        if(s.Read(__nEquipItemUID, 23) == false) { return false; }
        if(s.Read(__iSlotIndex, 24) == false) { return false; }
        if(s.Read(__iTicketPrice, 25) == false) { return false; }
        if(s.Read(__nTicketUID, 26) == false) { return false; }
        if(s.Read(__bContestFishCancel, 27) == false) { return false; }
        if(s.Read(__bDontPlayGold, 28) == false) { return false; }
        return true;
    }
    /// <summary>
    /// Scalars go straight into keys named after their stream tags. Each list becomes a JSON array
    /// with one object per element; an empty list still yields an empty array under its key.
    /// </summary>
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_strItemID);
        json.SetField("m2", m_iCashPrice);
        json.SetField("m3", m_iGoldPrice);
        json.SetField("m4", m_strBaseUpgradeItemID);
        json.SetField("m5", m_strAction);
        json.SetField("m6", m_nItemUID);
        json.SetField("m7", m_strItemAttr);
        json.SetField("m8", m_iItemCount);
        json.SetField("m9", m_iItemUpgrade);
        json.SetField("m10", m_strAquaID);
        json.SetField("m11", m_iAquaSize);
        json.SetField("m12", m_iAquaUpgrade);
        json.SetField("m14", m_iAddEnergy);
        json.SetField("m15", m_nAquaTouchUserUID);
        json.SetField("m16", m_nUseItemUID);
        json.SetField("m17", m_iOriginalGoldPrice);
        json.SetField("m18", m_iOriginalCashPrice);
        // A new array node is filled by asking each element to write itself into its own fresh
        // object.
        JSONObject m19jsonlist = JSONObject.arr;
        foreach(ConsumableInfo vv in m_ListConsumableItem)
        {
            JSONObject vvjson = JSONObject.obj;
            vv.Write(vvjson);
            m19jsonlist.Add(vvjson);
        } // end foreach
        json.SetField("m19", m19jsonlist);
        json.SetField("m20", m_iItemLeftSlot);
        JSONObject m22jsonlist = JSONObject.arr;
        foreach(EquipSocketItemInfo vv in m_listMaterialSocketItemInfo)
        {
            JSONObject vvjson = JSONObject.obj;
            vv.Write(vvjson);
            m22jsonlist.Add(vvjson);
        } // end foreach
        json.SetField("m22", m22jsonlist);
        json.SetField("m23", m_nEquipItemUID);
        json.SetField("m24", m_iSlotIndex);
        json.SetField("m25", m_iTicketPrice);
        json.SetField("m26", m_nTicketUID);
        json.SetField("m27", m_bContestFishCancel);
        json.SetField("m28", m_bDontPlayGold);
    }
    /// <summary>
    /// Scalars are read with the accessor for their type: .str for strings, .i for ints, .l for
    /// longs and .b for bools.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_strItemID = json["m1"].str;
        m_iCashPrice = json["m2"].i;
        m_iGoldPrice = json["m3"].i;
        m_strBaseUpgradeItemID = json["m4"].str;
        m_strAction = json["m5"].str;
        m_nItemUID = json["m6"].l;
        m_strItemAttr = json["m7"].str;
        m_iItemCount = json["m8"].i;
        m_iItemUpgrade = json["m9"].i;
        m_strAquaID = json["m10"].str;
        m_iAquaSize = json["m11"].i;
        m_iAquaUpgrade = json["m12"].i;
        m_iAddEnergy = json["m14"].i;
        m_nAquaTouchUserUID = json["m15"].l;
        m_nUseItemUID = json["m16"].l;
        m_iOriginalGoldPrice = json["m17"].i;
        m_iOriginalCashPrice = json["m18"].i;
        // The list is filled only when m19 is an array; any other type leaves the list untouched.
        if(json["m19"].type == JSONObject.Type.ARRAY)
        {
            JSONObject m19jsonlist = json["m19"];
            foreach(JSONObject vv in m19jsonlist.list)
            {
                // Non-object entries are skipped, so for example an array of three entries with
                // one number yields two items. The error is logged only when D.L is true.
                if(vv.type != JSONObject.Type.OBJECT)
                {
                    if(D.L) { Debug.LogError("json is not object," + vv.type); }
                    continue;
                } // end if
                ConsumableInfo vvnew = new ConsumableInfo();
                vvnew.Read(vv);
                // Parsed items are appended to whatever the list already holds, so only a fresh
                // instance ends up with exactly the parsed items.
                m_ListConsumableItem.Add(vvnew);
            } // end foreach
        } // end if
        m_iItemLeftSlot = json["m20"].i;
        // Same rule as m19: the list is touched only when the value is an array, and non-object
        // entries are skipped.
        if(json["m22"].type == JSONObject.Type.ARRAY)
        {
            JSONObject m22jsonlist = json["m22"];
            foreach(JSONObject vv in m22jsonlist.list)
            {
                if(vv.type != JSONObject.Type.OBJECT)
                {
                    if(D.L) { Debug.LogError("json is not object," + vv.type); }
                    continue;
                } // end if
                EquipSocketItemInfo vvnew = new EquipSocketItemInfo();
                vvnew.Read(vv);
                m_listMaterialSocketItemInfo.Add(vvnew);
            } // end foreach
        } // end if
        m_nEquipItemUID = json["m23"].l;
        m_iSlotIndex = json["m24"].i;
        m_iTicketPrice = json["m25"].i;
        m_nTicketUID = json["m26"].l;
        // The two flags are read as booleans through .b, matching the bool values written under
        // m27 and m28.
        m_bContestFishCancel = json["m27"].b;
        m_bDontPlayGold = json["m28"].b;
    }
} // end of FishingReqBuyCashItem
