/*
 * Holds one aquarium row: a string ID, a maximum size, gold and cash prices, background, base and
 * thumbnail string IDs, a consumable flag and two float options. Each value sits in a private
 * BCrypt wrapper, and a public property forwards to that wrapper's val. The constructors create
 * all wrappers first, then fill the properties from a Json.Value, from a JSONReadOnly, or from
 * another instance.
 */
using Json;

public class AquariumData {
    private BCryptString __strID;
    private BCryptInt __iMaxSize;
    private BCryptInt __iGoldPrice;
    private BCryptInt __iCashPrice;
    private BCryptString __strAquaBgID;
    private BCryptString __strBaseID;
    private BCryptBool __bConsumable;
    private BCryptFloat __fGrowthOption;
    private BCryptFloat __fGoldOption;
    private BCryptString __strThumbName;

    /// <summary>
    /// Keys start at m2. Neither JSON constructor reads m1, so that column never reaches this
    /// object.
    /// </summary>
    public AquariumData(Json.Value value) {
        __strID = new BCryptString(true);
        __iMaxSize = new BCryptInt(true);
        __iGoldPrice = new BCryptInt(true);
        __iCashPrice = new BCryptInt(true);
        __strAquaBgID = new BCryptString(true);
        __strBaseID = new BCryptString(true);
        // The consumable flag is the only bool in the row. It uses a BCryptBool wrapper and is
        // read with asBool.
        __bConsumable = new BCryptBool(true);
        __fGrowthOption = new BCryptFloat(true);
        __fGoldOption = new BCryptFloat(true);
        __strThumbName = new BCryptString(true);
        this.m_strID = value["m2"].asString();
        this.m_iMaxSize = value["m3"].asInt();
        this.m_iGoldPrice = value["m4"].asInt();
        this.m_iCashPrice = value["m5"].asInt();
        this.m_strAquaBgID = value["m6"].asString();
        this.m_strBaseID = value["m7"].asString();
        this.m_bConsumable = value["m8"].asBool();
        this.m_fGrowthOption = value["m9"].asFloat();
        this.m_fGoldOption = value["m10"].asFloat();
        this.m_strThumbName = value["m11"].asString();
    }
    /// <summary>
    /// Mirrors the Json.Value constructor key for key, reading through safeStr, safeInt, safeBool
    /// and safeFloat. A key changed in one constructor must be changed in the other.
    /// </summary>
    public AquariumData(JSONReadOnly value) {
        __strID = new BCryptString(true);
        __iMaxSize = new BCryptInt(true);
        __iGoldPrice = new BCryptInt(true);
        __iCashPrice = new BCryptInt(true);
        __strAquaBgID = new BCryptString(true);
        __strBaseID = new BCryptString(true);
        __bConsumable = new BCryptBool(true);
        __fGrowthOption = new BCryptFloat(true);
        __fGoldOption = new BCryptFloat(true);
        __strThumbName = new BCryptString(true);
        this.m_strID = value["m2"].safeStr;
        this.m_iMaxSize = value["m3"].safeInt;
        this.m_iGoldPrice = value["m4"].safeInt;
        this.m_iCashPrice = value["m5"].safeInt;
        this.m_strAquaBgID = value["m6"].safeStr;
        this.m_strBaseID = value["m7"].safeStr;
        this.m_bConsumable = value["m8"].safeBool;
        this.m_fGrowthOption = value["m9"].safeFloat;
        this.m_fGoldOption = value["m10"].safeFloat;
        this.m_strThumbName = value["m11"].safeStr;
    }
    /// <summary>
    /// Copies values from the source's getters into fresh wrappers, so the two instances share no
    /// wrapper objects. It then calls the empty LoadSecond, which the JSON constructors skip. A
    /// null source throws at the first getter.
    /// </summary>
    public AquariumData(AquariumData data) {
        __strID = new BCryptString(true);
        __iMaxSize = new BCryptInt(true);
        __iGoldPrice = new BCryptInt(true);
        __iCashPrice = new BCryptInt(true);
        __strAquaBgID = new BCryptString(true);
        __strBaseID = new BCryptString(true);
        __bConsumable = new BCryptBool(true);
        __fGrowthOption = new BCryptFloat(true);
        __fGoldOption = new BCryptFloat(true);
        __strThumbName = new BCryptString(true);
        this.m_strID = data.m_strID;
        this.m_iMaxSize = data.m_iMaxSize;
        this.m_iGoldPrice = data.m_iGoldPrice;
        this.m_iCashPrice = data.m_iCashPrice;
        this.m_strAquaBgID = data.m_strAquaBgID;
        this.m_strBaseID = data.m_strBaseID;
        this.m_bConsumable = data.m_bConsumable;
        this.m_fGrowthOption = data.m_fGrowthOption;
        this.m_fGoldOption = data.m_fGoldOption;
        this.m_strThumbName = data.m_strThumbName;
        LoadSecond();
    }

    public string m_strID { get {return __strID.val;} set {__strID.val = value;} }
    public int m_iMaxSize { get {return __iMaxSize.val;} set {__iMaxSize.val = value;} }
    /// <summary>
    /// Gold and cash prices are stored separately as ints. Nothing here requires either one to be
    /// set or non-negative.
    /// </summary>
    public int m_iGoldPrice { get {return __iGoldPrice.val;} set {__iGoldPrice.val = value;} }
    public int m_iCashPrice { get {return __iCashPrice.val;} set {__iCashPrice.val = value;} }
    public string m_strAquaBgID { get {return __strAquaBgID.val;} set {__strAquaBgID.val = value;} }
    public string m_strBaseID { get {return __strBaseID.val;} set {__strBaseID.val = value;} }
    public bool m_bConsumable { get {return __bConsumable.val;} set {__bConsumable.val = value;} }
    public float m_fGrowthOption { get {return __fGrowthOption.val;} set {__fGrowthOption.val = value;} }
    public float m_fGoldOption { get {return __fGoldOption.val;} set {__fGoldOption.val = value;} }
    public string m_strThumbName { get {return __strThumbName.val;} set {__strThumbName.val = value;} }
    public void LoadSecond() {}
}
