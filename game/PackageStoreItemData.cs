/*
 * Holds one package-store item row: an in-app ID, a type, prices as strings for three regions and
 * a sort order. Each value sits in a BCryptString or BCryptInt wrapper behind a plain property. A
 * row is built from a Json.Value or a JSONReadOnly by reading keys m1 to m6 in field order, or
 * copied from another instance. Every constructor must create all six wrappers before assigning
 * through the properties, because each setter writes into its wrapper's val.
 */
using UnityEngine;

[System.Serializable]
public class PackageStoreItemData
{
    /// <summary>
    /// Backing wrappers for the public properties below, which read and write each wrapper's val,
    /// so a property used before its wrapper is created throws a NullReferenceException.
    /// </summary>
    BCryptString    __strInAppID;
    BCryptInt       __iType;
    BCryptString    __strUS_Price;
    BCryptString    __strKR_Price;
    BCryptString    __strJP_Price;
    BCryptInt       __iSortOrder;

    public PackageStoreItemData(Json.Value value)
    {
        __strInAppID = new BCryptString(true);
        __iType = new BCryptInt(true);
        __strUS_Price = new BCryptString(true);
        __strKR_Price = new BCryptString(true);
        __strJP_Price = new BCryptString(true);
        __iSortOrder = new BCryptInt(true);

        // Key m1 is the in-app ID, m2 the type, m3 to m5 the US, KR and JP prices, and m6 the sort
        // order; the JSONReadOnly constructor uses the same mapping.
        m_strInAppID        = value["m1"].asString();
        m_iType             = value["m2"].asInt();
        m_strUS_Price       = value["m3"].asString();
        m_strKR_Price       = value["m4"].asString();
        m_strJP_Price       = value["m5"].asString();
        m_iSortOrder        = value["m6"].asInt();
    }
    public PackageStoreItemData(JSONReadOnly value)
    {
        __strInAppID = new BCryptString(true);
        __iType = new BCryptInt(true);
        __strUS_Price = new BCryptString(true);
        __strKR_Price = new BCryptString(true);
        __strJP_Price = new BCryptString(true);
        __iSortOrder = new BCryptInt(true);

        m_strInAppID        = value["m1"].safeStr;
        m_iType             = value["m2"].safeInt;
        m_strUS_Price       = value["m3"].safeStr;
        m_strKR_Price       = value["m4"].safeStr;
        m_strJP_Price       = value["m5"].safeStr;
        m_iSortOrder        = value["m6"].safeInt;
    }
    public PackageStoreItemData(PackageStoreItemData data)
    {
        __strInAppID = new BCryptString(true);
        __iType = new BCryptInt(true);
        __strUS_Price = new BCryptString(true);
        __strKR_Price = new BCryptString(true);
        __strJP_Price = new BCryptString(true);
        __iSortOrder = new BCryptInt(true);

        // Values are read through the source's getters and written into the wrappers just created,
        // so the copy and the source hold separate wrapper objects.
        m_strInAppID =      data.m_strInAppID;
        m_iType =           data.m_iType;
        m_strUS_Price =     data.m_strUS_Price;
        m_strKR_Price =     data.m_strKR_Price;
        m_strJP_Price =     data.m_strJP_Price;
        m_iSortOrder =      data.m_iSortOrder;

        // Only the copy constructor calls LoadSecond; the two JSON constructors do not.
        LoadSecond();
    }

    public string               m_strInAppID
    {
        get { return __strInAppID.val; }
        set { __strInAppID.val = value; }
    }
    public int                  m_iType
    {
        get { return __iType.val; }
        set { __iType.val = value; }
    }
    public string               m_strUS_Price
    {
        get { return __strUS_Price.val; }
        set { __strUS_Price.val = value; }
    }
    public string               m_strKR_Price
    {
        get { return __strKR_Price.val; }
        set { __strKR_Price.val = value; }
    }
    public string               m_strJP_Price
    {
        get { return __strJP_Price.val; }
        set { __strJP_Price.val = value; }
    }
    public int                  m_iSortOrder
    {
        get { return __iSortOrder.val; }
        set { __iSortOrder.val = value; }
    }


    public void LoadSecond()
    {
    }
}
