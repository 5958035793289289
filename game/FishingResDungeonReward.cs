/*
 * Response message for packet ID 203 that reports a dungeon reward. It holds a return code, added
 * cash, gold and experience, mail flags and dropped items, plus level, dungeon and got-state
 * values for a new map and the current map. Each value lives in a BCrypt wrapper field and is
 * reached through an m_ property. The same 24 fields travel three ways with one numbering: Set
 * copies them from another instance, binary Write/Read use tags 1 to 24 in declaration order, and
 * JSON Write/Read use keys "m1" to "m24". SetCrypt covers the same fields and is run from Set when
 * IsCrypt is true.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;

public class FishingResDungeonReward : BProtocolBase
{
    /// <summary>
    /// This is the only named failure value for m_iReturnCode declared here, and ReturnCode()
    /// exposes it.
    /// </summary>
    public const int ReturnCode_Fail_DB = -1;

    /// <summary>
    /// There is one backing wrapper per wire field, declared in the same order as tags 1 to 24 and
    /// keys "m1" to "m24". A new field must take the next tag and key in both Write and both Read
    /// overloads, and must also be added to the constructor, Set and SetCrypt.
    /// </summary>
    private BCryptInt __iReturnCode;
    private BCryptInt __iAddCash;
    private BCryptInt __iAddGold;
    private BCryptInt __iAddExp;
    private BCryptBool __bNewMail;
    private BCryptBool __bNewMailPearl;
    private BCryptList<FishingItem> __listDropItems;
    private BCryptInt __iPrevLevel;
    private BCryptBool __bIsDungeonLevelUp;
    private BCryptBool __bIsDungeonTimeOver;
    private BCryptBool __bIsDungeonClear;
    private BCryptBool __bIsNewDungeon;
    private BCryptString __strNewMapId;
    private BCryptBool __bIsOpen;
    private BCryptBool __bNewMapGotState1;
    private BCryptBool __bNewMapGotState2;
    private BCryptBool __bNewMapGotState3;
    private BCryptInt __iNewMapLevel;
    private BCryptInt __iNewMapMaxLevel;
    private BCryptString __strCurrMapId;
    private BCryptBool __bGotState1;
    private BCryptBool __bGotState2;
    private BCryptBool __bGotState3;
    private BCryptInt __iCurrLevel;

    /// <summary>
    /// Every wrapper is created here, so the properties, Set, SetCrypt and the readers can use them
    /// without null checks. A fresh instance starts with each wrapper's own default.
    /// </summary>
    public FishingResDungeonReward()
    {
        __iReturnCode = new BCryptInt();
        __iAddCash = new BCryptInt();
        __iAddGold = new BCryptInt();
        __iAddExp = new BCryptInt();
        __bNewMail = new BCryptBool();
        __bNewMailPearl = new BCryptBool();
        __listDropItems = new BCryptList<FishingItem>();
        __iPrevLevel = new BCryptInt();
        __bIsDungeonLevelUp = new BCryptBool();
        __bIsDungeonTimeOver = new BCryptBool();
        __bIsDungeonClear = new BCryptBool();
        __bIsNewDungeon = new BCryptBool();
        __strNewMapId = new BCryptString();
        __bIsOpen = new BCryptBool();
        __bNewMapGotState1 = new BCryptBool();
        __bNewMapGotState2 = new BCryptBool();
        __bNewMapGotState3 = new BCryptBool();
        __iNewMapLevel = new BCryptInt();
        __iNewMapMaxLevel = new BCryptInt();
        __strCurrMapId = new BCryptString();
        __bGotState1 = new BCryptBool();
        __bGotState2 = new BCryptBool();
        __bGotState3 = new BCryptBool();
        __iCurrLevel = new BCryptInt();
    }

    /// <summary>
    /// This static ID is also returned by the PacketID override, so the type is identifiable
    /// without an instance.
    /// </summary>
    public static UInt16 PACKET_ID
    {
        get { return 203; }
    }

    /// <summary>
    /// Each scalar property passes straight through to its wrapper's val, and no copy of the value
    /// is kept outside the wrapper.
    /// </summary>
    public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
    public int m_iAddCash { get { return __iAddCash.val; } set { __iAddCash.val = value; } }
    public int m_iAddGold { get { return __iAddGold.val; } set { __iAddGold.val = value; } }
    public int m_iAddExp { get { return __iAddExp.val; } set { __iAddExp.val = value; } }
    public bool m_bNewMail { get { return __bNewMail.val; } set { __bNewMail.val = value; } }
    public bool m_bNewMailPearl { get { return __bNewMailPearl.val; } set { __bNewMailPearl.val = value; } }
    /// <summary>
    /// The drop list has only a getter. The readers and Set fill this same list instance in place
    /// rather than replacing the reference.
    /// </summary>
    public BCryptList<FishingItem> m_listDropItems { get { return __listDropItems; } }
    public int m_iPrevLevel { get { return __iPrevLevel.val; } set { __iPrevLevel.val = value; } }
    public bool m_bIsDungeonLevelUp { get { return __bIsDungeonLevelUp.val; } set { __bIsDungeonLevelUp.val = value; } }
    public bool m_bIsDungeonTimeOver { get { return __bIsDungeonTimeOver.val; } set { __bIsDungeonTimeOver.val = value; } }
    public bool m_bIsDungeonClear { get { return __bIsDungeonClear.val; } set { __bIsDungeonClear.val = value; } }
    public bool m_bIsNewDungeon { get { return __bIsNewDungeon.val; } set { __bIsNewDungeon.val = value; } }
    public string m_strNewMapId { get { return __strNewMapId.val; } set { __strNewMapId.val = value; } }
    public bool m_bIsOpen { get { return __bIsOpen.val; } set { __bIsOpen.val = value; } }
    public bool m_bNewMapGotState1 { get { return __bNewMapGotState1.val; } set { __bNewMapGotState1.val = value; } }
    public bool m_bNewMapGotState2 { get { return __bNewMapGotState2.val; } set { __bNewMapGotState2.val = value; } }
    public bool m_bNewMapGotState3 { get { return __bNewMapGotState3.val; } set { __bNewMapGotState3.val = value; } }
    public int m_iNewMapLevel { get { return __iNewMapLevel.val; } set { __iNewMapLevel.val = value; } }
    public int m_iNewMapMaxLevel { get { return __iNewMapMaxLevel.val; } set { __iNewMapMaxLevel.val = value; } }
    public string m_strCurrMapId { get { return __strCurrMapId.val; } set { __strCurrMapId.val = value; } }
    public bool m_bGotState1 { get { return __bGotState1.val; } set { __bGotState1.val = value; } }
    public bool m_bGotState2 { get { return __bGotState2.val; } set { __bGotState2.val = value; } }
    public bool m_bGotState3 { get { return __bGotState3.val; } set { __bGotState3.val = value; } }
    public int m_iCurrLevel { get { return __iCurrLevel.val; } set { __iCurrLevel.val = value; } }

    public override UInt16 PacketID() { return PACKET_ID; }
    /// <summary>
    /// The status comes straight from m_iReturnCode; ReturnCode_Fail_DB (-1) is one of its values.
    /// </summary>
    public override int ReturnCode() { return m_iReturnCode; }

    /// <summary>
    /// Copies every field from v into this instance's existing wrappers. Scalars are copied through
    /// val and the drop list through Set, so the wrapper objects of v are not taken over.
    /// </summary>
    public void Set(FishingResDungeonReward v)
    {
        __iReturnCode.val = v.m_iReturnCode;
        __iAddCash.val = v.m_iAddCash;
        __iAddGold.val = v.m_iAddGold;
        __iAddExp.val = v.m_iAddExp;
        __bNewMail.val = v.m_bNewMail;
        __bNewMailPearl.val = v.m_bNewMailPearl;
        __listDropItems.Set(v.m_listDropItems);
        __iPrevLevel.val = v.m_iPrevLevel;
        __bIsDungeonLevelUp.val = v.m_bIsDungeonLevelUp;
        __bIsDungeonTimeOver.val = v.m_bIsDungeonTimeOver;
        __bIsDungeonClear.val = v.m_bIsDungeonClear;
        __bIsNewDungeon.val = v.m_bIsNewDungeon;
        __strNewMapId.val = v.m_strNewMapId;
        __bIsOpen.val = v.m_bIsOpen;
        __bNewMapGotState1.val = v.m_bNewMapGotState1;
        __bNewMapGotState2.val = v.m_bNewMapGotState2;
        __bNewMapGotState3.val = v.m_bNewMapGotState3;
        __iNewMapLevel.val = v.m_iNewMapLevel;
        __iNewMapMaxLevel.val = v.m_iNewMapMaxLevel;
        __strCurrMapId.val = v.m_strCurrMapId;
        __bGotState1.val = v.m_bGotState1;
        __bGotState2.val = v.m_bGotState2;
        __bGotState3.val = v.m_bGotState3;
        __iCurrLevel.val = v.m_iCurrLevel;

        // SetCrypt runs last and only when IsCrypt is true, so it sees all 24 newly assigned
        // values, including the copied list.
        if (IsCrypt)
            SetCrypt();
    }

    /// <summary>
    /// Calls the base version first, then SetCrypt on each of the 24 wrappers in declaration order.
    /// A field missing from this list would skip this step.
    /// </summary>
    public override void SetCrypt()
    {
        base.SetCrypt();

        __iReturnCode.SetCrypt();
        __iAddCash.SetCrypt();
        __iAddGold.SetCrypt();
        __iAddExp.SetCrypt();
        __bNewMail.SetCrypt();
        __bNewMailPearl.SetCrypt();
        __listDropItems.SetCrypt();
        __iPrevLevel.SetCrypt();
        __bIsDungeonLevelUp.SetCrypt();
        __bIsDungeonTimeOver.SetCrypt();
        __bIsDungeonClear.SetCrypt();
        __bIsNewDungeon.SetCrypt();
        __strNewMapId.SetCrypt();
        __bIsOpen.SetCrypt();
        __bNewMapGotState1.SetCrypt();
        __bNewMapGotState2.SetCrypt();
        __bNewMapGotState3.SetCrypt();
        __iNewMapLevel.SetCrypt();
        __iNewMapMaxLevel.SetCrypt();
        __strCurrMapId.SetCrypt();
        __bGotState1.SetCrypt();
        __bGotState2.SetCrypt();
        __bGotState3.SetCrypt();
        __iCurrLevel.SetCrypt();
    }

    /// <summary>
    /// Writes fields in tag order 1 to 24 and returns false at the first failed write. For example,
    /// a failure on the drop list (tag 7) means tags 8 to 24 are never attempted. Read must use the
    /// same tags in the same order.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (!s.Write(__iReturnCode, 1)) return false;
        if (!s.Write(__iAddCash, 2)) return false;
        if (!s.Write(__iAddGold, 3)) return false;
        if (!s.Write(__iAddExp, 4)) return false;
        if (!s.Write(__bNewMail, 5)) return false;
        if (!s.Write(__bNewMailPearl, 6)) return false;
        // The drop list goes through WriteArray instead of Write, still under its own tag 7.
        if (!s.WriteArray(m_listDropItems, 7)) return false;
        if (!s.Write(__iPrevLevel, 8)) return false;
        if (!s.Write(__bIsDungeonLevelUp, 9)) return false;
        if (!s.Write(__bIsDungeonTimeOver, 10)) return false;
        if (!s.Write(__bIsDungeonClear, 11)) return false;
        if (!s.Write(__bIsNewDungeon, 12)) return false;
        if (!s.Write(__strNewMapId, 13)) return false;
        if (!s.Write(__bIsOpen, 14)) return false;
        if (!s.Write(__bNewMapGotState1, 15)) return false;
        if (!s.Write(__bNewMapGotState2, 16)) return false;
        if (!s.Write(__bNewMapGotState3, 17)) return false;
        if (!s.Write(__iNewMapLevel, 18)) return false;
        if (!s.Write(__iNewMapMaxLevel, 19)) return false;
        if (!s.Write(__strCurrMapId, 20)) return false;
        if (!s.Write(__bGotState1, 21)) return false;
        if (!s.Write(__bGotState2, 22)) return false;
        if (!s.Write(__bGotState3, 23)) return false;
        if (!s.Write(__iCurrLevel, 24)) return false;
        return true;
    }

    /// <summary>
    /// Mirrors Write by reading tags 1 to 24 in order into the existing wrappers. It returns false
    /// at the first failed read, and the fields after that point keep their previous values.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {
        if (!s.Read(__iReturnCode, 1)) return false;
        if (!s.Read(__iAddCash, 2)) return false;
        if (!s.Read(__iAddGold, 3)) return false;
        if (!s.Read(__iAddExp, 4)) return false;
        if (!s.Read(__bNewMail, 5)) return false;
        if (!s.Read(__bNewMailPearl, 6)) return false;
        // ReadArray fills the existing drop list instance under tag 7.
        if (!s.ReadArray(m_listDropItems, 7)) return false;
        if (!s.Read(__iPrevLevel, 8)) return false;
        if (!s.Read(__bIsDungeonLevelUp, 9)) return false;
        if (!s.Read(__bIsDungeonTimeOver, 10)) return false;
        if (!s.Read(__bIsDungeonClear, 11)) return false;
        if (!s.Read(__bIsNewDungeon, 12)) return false;
        if (!s.Read(__strNewMapId, 13)) return false;
        if (!s.Read(__bIsOpen, 14)) return false;
        if (!s.Read(__bNewMapGotState1, 15)) return false;
        if (!s.Read(__bNewMapGotState2, 16)) return false;
        if (!s.Read(__bNewMapGotState3, 17)) return false;
        if (!s.Read(__iNewMapLevel, 18)) return false;
        if (!s.Read(__iNewMapMaxLevel, 19)) return false;
        if (!s.Read(__strCurrMapId, 20)) return false;
        if (!s.Read(__bGotState1, 21)) return false;
        if (!s.Read(__bGotState2, 22)) return false;
        if (!s.Read(__bGotState3, 23)) return false;
        if (!s.Read(__iCurrLevel, 24)) return false;
        return true;
    }

    /// <summary>
    /// Each property is stored under "m" plus its binary tag; for example, m_iAddGold (tag 3)
    /// becomes "m3" and m_strCurrMapId (tag 20) becomes "m20". The drop list becomes a JSON array
    /// of objects, each filled by FishingItem.Write.
    /// </summary>
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
        json.SetField("m2", m_iAddCash);
        json.SetField("m3", m_iAddGold);
        json.SetField("m4", m_iAddExp);
        json.SetField("m5", m_bNewMail);
        json.SetField("m6", m_bNewMailPearl);
        var listjson7 = JSONObject.arr;
        foreach (var _v in m_listDropItems) { JSONObject _j = JSONObject.obj; _v.Write(_j); listjson7.Add(_j); }
        json.SetField("m7", listjson7);
        json.SetField("m8", m_iPrevLevel);
        json.SetField("m9", m_bIsDungeonLevelUp);
        json.SetField("m10", m_bIsDungeonTimeOver);
        json.SetField("m11", m_bIsDungeonClear);
        json.SetField("m12", m_bIsNewDungeon);
        json.SetField("m13", m_strNewMapId);
        json.SetField("m14", m_bIsOpen);
        json.SetField("m15", m_bNewMapGotState1);
        json.SetField("m16", m_bNewMapGotState2);
        json.SetField("m17", m_bNewMapGotState3);
        json.SetField("m18", m_iNewMapLevel);
        json.SetField("m19", m_iNewMapMaxLevel);
        json.SetField("m20", m_strCurrMapId);
        json.SetField("m21", m_bGotState1);
        json.SetField("m22", m_bGotState2);
        json.SetField("m23", m_bGotState3);
        json.SetField("m24", m_iCurrLevel);
    }

    /// <summary>
    /// Reads keys "m1" to "m24" back through the property setters, taking .i for ints, .b for bools
    /// and .str for strings. Each field's key and accessor must match what Write stored.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_iReturnCode = json["m1"].i;
        m_iAddCash = json["m2"].i;
        m_iAddGold = json["m3"].i;
        m_iAddExp = json["m4"].i;
        m_bNewMail = json["m5"].b;
        m_bNewMailPearl = json["m6"].b;
        // Only an array under "m7" is parsed. Items that are not JSON objects are skipped, with an
        // error logged when D.L is true. Every other item becomes a new FishingItem appended to
        // the current list, so entries already in the list stay.
        if (json["m7"].type == JSONObject.Type.ARRAY) { JSONObject _j = json["m7"]; foreach (JSONObject _json in _j.list) { if (_json.type != JSONObject.Type.OBJECT) { if (D.L) Debug.LogError("json is not object," + _json.type); continue; } FishingItem _v = new FishingItem(); _v.Read(_json); m_listDropItems.Add(_v); } }
        m_iPrevLevel = json["m8"].i;
        m_bIsDungeonLevelUp = json["m9"].b;
        m_bIsDungeonTimeOver = json["m10"].b;
        m_bIsDungeonClear = json["m11"].b;
        m_bIsNewDungeon = json["m12"].b;
        m_strNewMapId = json["m13"].str;
        m_bIsOpen = json["m14"].b;
        m_bNewMapGotState1 = json["m15"].b;
        m_bNewMapGotState2 = json["m16"].b;
        m_bNewMapGotState3 = json["m17"].b;
        m_iNewMapLevel = json["m18"].i;
        m_iNewMapMaxLevel = json["m19"].i;
        m_strCurrMapId = json["m20"].str;
        m_bGotState1 = json["m21"].b;
        m_bGotState2 = json["m22"].b;
        m_bGotState3 = json["m23"].b;
        m_iCurrLevel = json["m24"].i;
    }
}
