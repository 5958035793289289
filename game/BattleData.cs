/*
 * Holds one battle row: a number, a fish ID, location and map numbers, a base and an increase
 * length, a retry cash value, a display order and an open flag, plus a public list of reward
 * entries. The scalar values sit in private BCrypt wrappers behind forwarding properties. They are
 * filled from a Json.Value, a JSONReadOnly or another instance. The reward list is a plain field
 * that none of the three constructors assign.
 */
using System.Collections.Generic;
using Json;

public class BattleData {
    private BCryptInt __iNO;
    private BCryptString __strFishID;
    private BCryptInt __iLocationNo;
    private BCryptInt __iMapNo;
    private BCryptFloat __fBaseLength;
    private BCryptFloat __fIncreaseLength;
    private BCryptInt __iRetryCash;
    private BCryptInt __iDisplayOrder;
    private BCryptBool __bOpen;

    /// <summary>
    /// Starts null and is neither read from JSON nor copied here. Callers must create or fill it
    /// before use, and a copied BattleData does not carry the source's rewards.
    /// </summary>
    public List<BattleRewardData> m_listReward;

    /// <summary>
    /// The wrappers are built before the first property assignment because each setter writes into
    /// its wrapper. Keys m1 to m9 map to the properties in declaration order.
    /// </summary>
    public BattleData(Json.Value value) {
        __iNO = new BCryptInt(true);
        __strFishID = new BCryptString(true);
        __iLocationNo = new BCryptInt(true);
        __iMapNo = new BCryptInt(true);
        __fBaseLength = new BCryptFloat(true);
        __fIncreaseLength = new BCryptFloat(true);
        __iRetryCash = new BCryptInt(true);
        __iDisplayOrder = new BCryptInt(true);
        __bOpen = new BCryptBool(true);
        this.m_iNO = value["m1"].asInt();
        this.m_strFishID = value["m2"].asString();
        this.m_iLocationNo = value["m3"].asInt();
        this.m_iMapNo = value["m4"].asInt();
        this.m_fBaseLength = value["m5"].asFloat();
        this.m_fIncreaseLength = value["m6"].asFloat();
        this.m_iRetryCash = value["m7"].asInt();
        this.m_iDisplayOrder = value["m8"].asInt();
        this.m_bOpen = value["m9"].asBool();
    }
    public BattleData(JSONReadOnly value) {
        __iNO = new BCryptInt(true);
        __strFishID = new BCryptString(true);
        __iLocationNo = new BCryptInt(true);
        __iMapNo = new BCryptInt(true);
        __fBaseLength = new BCryptFloat(true);
        __fIncreaseLength = new BCryptFloat(true);
        __iRetryCash = new BCryptInt(true);
        __iDisplayOrder = new BCryptInt(true);
        __bOpen = new BCryptBool(true);
        this.m_iNO = value["m1"].safeInt;
        this.m_strFishID = value["m2"].safeStr;
        this.m_iLocationNo = value["m3"].safeInt;
        this.m_iMapNo = value["m4"].safeInt;
        this.m_fBaseLength = value["m5"].safeFloat;
        this.m_fIncreaseLength = value["m6"].safeFloat;
        this.m_iRetryCash = value["m7"].safeInt;
        this.m_iDisplayOrder = value["m8"].safeInt;
        this.m_bOpen = value["m9"].safeBool;
    }
    /// <summary>
    /// Only the nine wrapped values are copied, into new wrappers, and m_listReward is left null on
    /// the copy. LoadSecond runs last and has an empty body.
    /// </summary>
    public BattleData(BattleData data) {
        __iNO = new BCryptInt(true);
        __strFishID = new BCryptString(true);
        __iLocationNo = new BCryptInt(true);
        __iMapNo = new BCryptInt(true);
        __fBaseLength = new BCryptFloat(true);
        __fIncreaseLength = new BCryptFloat(true);
        __iRetryCash = new BCryptInt(true);
        __iDisplayOrder = new BCryptInt(true);
        __bOpen = new BCryptBool(true);
        this.m_iNO = data.m_iNO;
        this.m_strFishID = data.m_strFishID;
        this.m_iLocationNo = data.m_iLocationNo;
        this.m_iMapNo = data.m_iMapNo;
        this.m_fBaseLength = data.m_fBaseLength;
        this.m_fIncreaseLength = data.m_fIncreaseLength;
        this.m_iRetryCash = data.m_iRetryCash;
        this.m_iDisplayOrder = data.m_iDisplayOrder;
        this.m_bOpen = data.m_bOpen;
        LoadSecond();
    }

    public int m_iNO { get {return __iNO.val;} set {__iNO.val = value;} }
    public string m_strFishID { get {return __strFishID.val;} set {__strFishID.val = value;} }
    public int m_iLocationNo { get {return __iLocationNo.val;} set {__iLocationNo.val = value;} }
    public int m_iMapNo { get {return __iMapNo.val;} set {__iMapNo.val = value;} }
    /// <summary>
    /// The base and increase lengths are stored exactly as read. This class does not combine them.
    /// </summary>
    public float m_fBaseLength { get {return __fBaseLength.val;} set {__fBaseLength.val = value;} }
    public float m_fIncreaseLength { get {return __fIncreaseLength.val;} set {__fIncreaseLength.val = value;} }
    public int m_iRetryCash { get {return __iRetryCash.val;} set {__iRetryCash.val = value;} }
    public int m_iDisplayOrder { get {return __iDisplayOrder.val;} set {__iDisplayOrder.val = value;} }
    public bool m_bOpen { get {return __bOpen.val;} set {__bOpen.val = value;} }
    public void LoadSecond() {}
}
