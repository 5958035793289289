/*
 * Holds one reward entry: a fish ID, an item ID and an item count, each in a private BCrypt
 * wrapper behind a property that forwards to its val. It is filled from keys m1 to m3 of a
 * Json.Value or JSONReadOnly object, or copied from another entry into new wrappers. In every
 * constructor the wrappers are created before any property is set.
 */
using Json;

public class BattleRewardData {
    private BCryptString __strFishID;
    private BCryptString __strItemID;
    private BCryptInt __iItemCount;

    public BattleRewardData(Json.Value value) {
        __strFishID = new BCryptString(true);
        __strItemID = new BCryptString(true);
        __iItemCount = new BCryptInt(true);
        m_strFishID = value["m1"].asString();
        m_strItemID = value["m2"].asString();
        m_iItemCount = value["m3"].asInt();
    }
    public BattleRewardData(JSONReadOnly value) {
        __strFishID = new BCryptString(true);
        __strItemID = new BCryptString(true);
        __iItemCount = new BCryptInt(true);
        m_strFishID = value["m1"].safeStr;
        m_strItemID = value["m2"].safeStr;
        m_iItemCount = value["m3"].safeInt;
    }
    public BattleRewardData(BattleRewardData data) {
        __strFishID = new BCryptString(true);
        __strItemID = new BCryptString(true);
        __iItemCount = new BCryptInt(true);
        m_strFishID = data.m_strFishID;
        m_strItemID = data.m_strItemID;
        m_iItemCount = data.m_iItemCount;
        // LoadSecond is empty and is called only by this copy constructor.
        LoadSecond();
    }

    public string m_strFishID { get {return __strFishID.val;} set {__strFishID.val = value;} }
    public string m_strItemID { get {return __strItemID.val;} set {__strItemID.val = value;} }
    public int m_iItemCount { get {return __iItemCount.val;} set {__iItemCount.val = value;} }
    public void LoadSecond() {}
}
