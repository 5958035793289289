/*
 * Holds one accessory row read from a JSON record as fifteen values, including four material ID
 * and count pairs. Each value sits in its own private BCryptString or BCryptInt wrapper and is
 * reached through a public property that reads or writes that wrapper's val. Either JSON
 * constructor creates every wrapper first and then fills the properties from fixed keys between
 * "m1" and "m17". The copy constructor creates fresh wrappers, copies each property from another
 * instance and then calls LoadSecond. Code outside the class reaches the stored values only
 * through the properties.
 */
using Json;

public class ItemAccData
{
    #region VARIABLES

    /// <summary>
    /// Backing wrappers, one for each public property below. Each stays null until a constructor
    /// creates it, and reading or writing its property before then would throw, because both
    /// accessors dereference the wrapper.
    /// </summary>
    private BCryptString __strID;
    private BCryptString __strModel;
    private BCryptString __strIcon;
    private BCryptInt __iLimitLevel;
    /// <summary>
    /// Material slots are ID and count pairs numbered 1 to 4. Each slot's ID and count are read
    /// from adjacent keys; slot 1, for example, comes from "m7" and "m8".
    /// </summary>
    private BCryptString __strMaterialItemID1;
    private BCryptInt __iMaterialItemCount1;
    private BCryptString __strMaterialItemID2;
    private BCryptInt __iMaterialItemCount2;
    private BCryptString __strMaterialItemID3;
    private BCryptInt __iMaterialItemCount3;
    private BCryptString __strMaterialItemID4;
    private BCryptInt __iMaterialItemCount4;
    private BCryptInt __iStatLevel;
    private BCryptInt __iBonusLevel;
    private BCryptInt __iTotalBonusLevel;

    #endregion VARIABLES

    /// <summary>
    /// Creates all fifteen wrappers before assigning any property, because each setter writes
    /// through its wrapper and would throw a NullReferenceException on a null one. Each property
    /// has a fixed key, and the keys are not consecutive: "m3" and "m4" are not read here, so "m5"
    /// feeds m_strIcon. Int properties are read with asInt and string properties with asString.
    /// LoadSecond is not called from this constructor.
    /// </summary>
    public ItemAccData( Json.Value value )
    {
        __strID = new BCryptString( true );
        __strModel = new BCryptString( true );
        __strIcon = new BCryptString( true );
        __iLimitLevel = new BCryptInt( true );
        __strMaterialItemID1 = new BCryptString( true );
        __iMaterialItemCount1 = new BCryptInt( true );
        __strMaterialItemID2 = new BCryptString( true );
        __iMaterialItemCount2 = new BCryptInt( true );
        __strMaterialItemID3 = new BCryptString( true );
        __iMaterialItemCount3 = new BCryptInt( true );
        __strMaterialItemID4 = new BCryptString( true );
        __iMaterialItemCount4 = new BCryptInt( true );
        __iStatLevel = new BCryptInt( true );
        __iBonusLevel = new BCryptInt( true );
        __iTotalBonusLevel = new BCryptInt( true );

        m_strID = value["m1"].asString();
        m_strModel = value["m2"].asString();
        m_strIcon = value["m5"].asString();
        m_iLimitLevel = value["m6"].asInt();
        // The four material slots follow one pattern: slot n takes its ID from key "m(5+2n)" and
        // its count from the next key. For slot 3 that gives "m11" and "m12", as below.
        m_strMaterialItemID1 = value["m7"].asString();
        m_iMaterialItemCount1 = value["m8"].asInt();
        m_strMaterialItemID2 = value["m9"].asString();
        m_iMaterialItemCount2 = value["m10"].asInt();
        m_strMaterialItemID3 = value["m11"].asString();
        m_iMaterialItemCount3 = value["m12"].asInt();
        m_strMaterialItemID4 = value["m13"].asString();
        m_iMaterialItemCount4 = value["m14"].asInt();
        m_iStatLevel = value["m15"].asInt();
        m_iBonusLevel = value["m16"].asInt();
        m_iTotalBonusLevel = value["m17"].asInt();
    }

    /// <summary>
    /// Follows the same steps and the same key-to-property mapping as the Json.Value constructor,
    /// reading through safeStr and safeInt instead. Any change to a key or a field must be made in
    /// both constructors, or instances built from the two sources will differ.
    /// </summary>
    public ItemAccData( JSONReadOnly value )
    {
        __strID = new BCryptString( true );
        __strModel = new BCryptString( true );
        __strIcon = new BCryptString( true );
        __iLimitLevel = new BCryptInt( true );
        __strMaterialItemID1 = new BCryptString( true );
        __iMaterialItemCount1 = new BCryptInt( true );
        __strMaterialItemID2 = new BCryptString( true );
        __iMaterialItemCount2 = new BCryptInt( true );
        __strMaterialItemID3 = new BCryptString( true );
        __iMaterialItemCount3 = new BCryptInt( true );
        __strMaterialItemID4 = new BCryptString( true );
        __iMaterialItemCount4 = new BCryptInt( true );
        __iStatLevel = new BCryptInt( true );
        __iBonusLevel = new BCryptInt( true );
        __iTotalBonusLevel = new BCryptInt( true );

        m_strID = value["m1"].safeStr;
        m_strModel = value["m2"].safeStr;
        m_strIcon = value["m5"].safeStr;
        m_iLimitLevel = value["m6"].safeInt;
        m_strMaterialItemID1 = value["m7"].safeStr;
        m_iMaterialItemCount1 = value["m8"].safeInt;
        m_strMaterialItemID2 = value["m9"].safeStr;
        m_iMaterialItemCount2 = value["m10"].safeInt;
        m_strMaterialItemID3 = value["m11"].safeStr;
        m_iMaterialItemCount3 = value["m12"].safeInt;
        m_strMaterialItemID4 = value["m13"].safeStr;
        m_iMaterialItemCount4 = value["m14"].safeInt;
        m_iStatLevel = value["m15"].safeInt;
        m_iBonusLevel = value["m16"].safeInt;
        m_iTotalBonusLevel = value["m17"].safeInt;
    }

    /// <summary>
    /// Creates its own wrappers instead of reusing those of data, so the new instance and data hold
    /// separate wrapper objects. A later write to one instance's properties goes to that instance's
    /// own wrappers. Each value passes through the getters of data and the setters of this
    /// instance, and a null data throws NullReferenceException at the first read.
    /// </summary>
    public ItemAccData(ItemAccData data)
    {
        __strID = new BCryptString(true);
        __strModel = new BCryptString(true);
        __strIcon = new BCryptString(true);
        __iLimitLevel = new BCryptInt(true);
        __strMaterialItemID1 = new BCryptString(true);
        __iMaterialItemCount1 = new BCryptInt(true);
        __strMaterialItemID2 = new BCryptString(true);
        __iMaterialItemCount2 = new BCryptInt(true);
        __strMaterialItemID3 = new BCryptString(true);
        __iMaterialItemCount3 = new BCryptInt(true);
        __strMaterialItemID4 = new BCryptString(true);
        __iMaterialItemCount4 = new BCryptInt(true);
        __iStatLevel = new BCryptInt(true);
        __iBonusLevel = new BCryptInt(true);
        __iTotalBonusLevel = new BCryptInt(true);

        m_strID = data.m_strID;
        m_strModel = data.m_strModel;
        m_strIcon = data.m_strIcon;
        m_iLimitLevel = data.m_iLimitLevel;
        m_strMaterialItemID1 = data.m_strMaterialItemID1;
        m_iMaterialItemCount1 = data.m_iMaterialItemCount1;
        m_strMaterialItemID2 = data.m_strMaterialItemID2;
        m_iMaterialItemCount2 = data.m_iMaterialItemCount2;
        m_strMaterialItemID3 = data.m_strMaterialItemID3;
        m_iMaterialItemCount3 = data.m_iMaterialItemCount3;
        m_strMaterialItemID4 = data.m_strMaterialItemID4;
        m_iMaterialItemCount4 = data.m_iMaterialItemCount4;
        m_iStatLevel = data.m_iStatLevel;
        m_iBonusLevel = data.m_iBonusLevel;
        m_iTotalBonusLevel = data.m_iTotalBonusLevel;

        // Runs after every field has been copied, so anything placed in LoadSecond sees the
        // complete copied values. Only this constructor calls it.
        LoadSecond();
    }
    #region 스크립트에서 사용하는 멤버변수

    /// <summary>
    /// Each property below only forwards to its wrapper's val: the getter returns it and the setter
    /// stores into it, with no range, sign or null check in this class.
    /// </summary>
    public string m_strID
    {
        get { return __strID.val; }
        set { __strID.val = value; }
    }
    public string m_strModel
    {
        get { return __strModel.val; }
        set { __strModel.val = value; }
    }
    public string m_strIcon
    {
        get { return __strIcon.val; }
        set { __strIcon.val = value; }
    }
    public int m_iLimitLevel
    {
        get { return __iLimitLevel.val; }
        set { __iLimitLevel.val = value; }
    }
    public string m_strMaterialItemID1
    {
        get { return __strMaterialItemID1.val; }
        set { __strMaterialItemID1.val = value; }
    }
    public int m_iMaterialItemCount1
    {
        get { return __iMaterialItemCount1.val; }
        set { __iMaterialItemCount1.val = value; }
    }
    public string m_strMaterialItemID2
    {
        get { return __strMaterialItemID2.val; }
        set { __strMaterialItemID2.val = value; }
    }
    public int m_iMaterialItemCount2
    {
        get { return __iMaterialItemCount2.val; }
        set { __iMaterialItemCount2.val = value; }
    }
    public string m_strMaterialItemID3
    {
        get { return __strMaterialItemID3.val; }
        set { __strMaterialItemID3.val = value; }
    }
    public int m_iMaterialItemCount3
    {
        get { return __iMaterialItemCount3.val; }
        set { __iMaterialItemCount3.val = value; }
    }
    public string m_strMaterialItemID4
    {
        get { return __strMaterialItemID4.val; }
        set { __strMaterialItemID4.val = value; }
    }
    public int m_iMaterialItemCount4
    {
        get { return __iMaterialItemCount4.val; }
        set { __iMaterialItemCount4.val = value; }
    }
    public int m_iStatLevel
    {
        get { return __iStatLevel.val; }
        set { __iStatLevel.val = value; }
    }
    public int m_iBonusLevel
    {
        get { return __iBonusLevel.val; }
        set { __iBonusLevel.val = value; }
    }
    public int m_iTotalBonusLevel
    {
        get { return __iTotalBonusLevel.val; }
        set { __iTotalBonusLevel.val = value; }
    }

    #endregion 스크립트에서 사용하는 멤버변수

    #region 테이블에 실제로 있지 않은 멤버변수
    /// <summary>
    /// Called only from the copy constructor, after all properties are set. Its body is empty, so
    /// that call changes nothing in the instance.
    /// </summary>
    public void LoadSecond()
    {

    }
    #endregion 테이블에 실제로 있지 않은 멤버변수

}
