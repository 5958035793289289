/*
 * Holds one package-store main row: a store type, an open tag and a sort order. Each value is
 * stored in a BCryptInt or BCryptString wrapper and exposed through a property that reads or
 * writes its val. A row is built from a Json.Value or a JSONReadOnly using keys m1 to m3, or
 * copied from another instance. As with the item row, the wrappers are created before any property
 * is assigned.
 */
using UnityEngine;

[System.Serializable]
public class PackageStore_mainData
{
    BCryptInt   __iPackageStoreType;
    BCryptString    __strOpenTag;
    BCryptInt   __iSortOrder;

    public PackageStore_mainData(Json.Value value)
    {
        __iPackageStoreType = new BCryptInt(true);
        __strOpenTag = new BCryptString(true);
        __iSortOrder = new BCryptInt(true);

        // Key m1 maps to the store type, m2 to the open tag and m3 to the sort order.
        m_iPackageStoreType =   value["m1"].asInt();
        m_strOpenTag =          value["m2"].asString();
        m_iSortOrder =          value["m3"].asInt();
    }
    public PackageStore_mainData(JSONReadOnly value)
    {
        __iPackageStoreType = new BCryptInt(true);
        __strOpenTag = new BCryptString(true);
        __iSortOrder = new BCryptInt(true);

        m_iPackageStoreType =   value["m1"].safeInt;
        m_strOpenTag =          value["m2"].safeStr;
        m_iSortOrder =          value["m3"].safeInt;
    }

    public PackageStore_mainData(PackageStore_mainData data)
    {
        __iPackageStoreType = new BCryptInt(true);
        __strOpenTag = new BCryptString(true);
        __iSortOrder = new BCryptInt(true);

        m_iPackageStoreType =   data.m_iPackageStoreType;
        m_strOpenTag =          data.m_strOpenTag;
        m_iSortOrder =          data.m_iSortOrder;

        LoadSecond();
    }

    public int                  m_iPackageStoreType
    {
        get { return __iPackageStoreType.val; }
        set { __iPackageStoreType.val = value; }
    }
    public string               m_strOpenTag
    {
        get { return __strOpenTag.val; }
        set { __strOpenTag.val = value; }
    }
    public int                  m_iSortOrder
    {
        get { return __iSortOrder.val; }
        set { __iSortOrder.val = value; }
    }
    
    

    public void LoadSecond()
    {
    }
};
