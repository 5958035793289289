/*
 * Loads the special in-app package offers from a server JSON response into two static lists: every
 * product, and stores that group the products by type. Add clears both lists and parses two
 * package arrays into product records. It then gives each product a UI sort order from
 * GameData.dicPackageStore and builds one store per GameData.dicPackageStore_main row, holding the
 * products of its type. Last it applies sale percents and sorts both lists. Reflash then updates
 * already loaded products by ID, so it only has effect after Add.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class PackageSpecialData {

    /// <summary>
    /// A store's package list holds the same product objects as m_Packagelist, so an update made
    /// through one list shows through the other.
    /// </summary>
    public static List<PackageSpecialStoreInfo> m_Storelist = new List<PackageSpecialStoreInfo>();
    public static List<PackageSpecialProductInfo> m_Packagelist = new List<PackageSpecialProductInfo>();

    /// <summary>
    /// Linear scan that returns the first store in list order whose type matches, or null if none
    /// matches.
    /// </summary>
    public static PackageSpecialStoreInfo Find_StroeInfo(PACKAGESTORE_TYPE etype)
    {
        foreach( PackageSpecialStoreInfo info in m_Storelist)
        {
            if ( info.m_eStoreType == etype)
            {
                return info;
            }
        }
        return null;
    }
    /// <summary>
    /// Linear scan over products from both server arrays that returns the first ID match in current
    /// list order, or null.
    /// </summary>
    public static PackageSpecialProductInfo Find_PackageInfo(string strID)
    {
        foreach (PackageSpecialProductInfo info in m_Packagelist)
        {
            if (info.m_strID == strID)
            {
                return info;
            }
        }
        return null;
    }
    /// <summary>
    /// Compares item counts (m_iNumber), not prices, across every product of the given type in
    /// every store, and returns true when itemID names the product owning the single largest count.
    /// For example, product A with counts {100, 50} and B with {80, 120} gives 100 for A, then 120
    /// for B, so only B's ID returns true. The test is strictly greater, so on a tie the first
    /// product to reach the count keeps it.
    /// </summary>
    public static bool IsHighestPrice(PACKAGESTORE_TYPE type ,string itemID)
    {
        int iHighPoint = 0;
        string strhighID = string.Empty;
        foreach(PackageSpecialStoreInfo storeinfo in m_Storelist)
        {
            
            foreach( PackageSpecialProductInfo productinfo in storeinfo.m_Packagelist)
            {
                if (productinfo.m_eType == type)
                {
                    List<PackageSpecialProductItemInfo> iteminfo =  productinfo.m_listItemInfo;
                    // Add fills only the base, daily and last lists for retention entries, so
                    // DAILY products are measured by their base items.
                    if (type == PACKAGESTORE_TYPE.DAILY)
                    {
                        iteminfo = productinfo.m_listBase_ItemInfo;
                    }
                    foreach (PackageSpecialProductItemInfo icoinfo in iteminfo)
                    {

                        if (icoinfo.m_iNumber > iHighPoint)
                        {
                            iHighPoint = icoinfo.m_iNumber;
                            strhighID = productinfo.m_strID;
                        }

                    }
                }
            }              
        }
        // If no item count exceeds zero, no product is ever chosen and strhighID keeps its initial
        // value.
        if (itemID == strhighID)
        {
            return true;
        }
        return false;
    }
    public static void Add(JSONObject jres)
    {
        // Clearing happens before the checks below, so a null or incomplete response leaves both
        // lists empty.
        Clear();
        if (jres == null)
            return;
        // Both arrays must be present, or nothing at all is loaded.
        if (jres.IsExists( "limited_inapp_package_2") == false)
            return;
        if (jres.IsExists("limited_inapp_retention_package") == false)
            return;

        JSONObject jPack = jres["limited_inapp_package_2"];
        foreach (JSONObject jsonPackage in PhpManager.safeList(jPack))
        {
            PackageSpecialProductInfo info = new PackageSpecialProductInfo();
            info.m_strID = jsonPackage["product_id"].safeStr;
            // The type comes from the GameData table keyed by this ID; without a row, m_eType
            // keeps its default value.
            PackageStoreItemData DataResult = GameData.Find_PackageStoreItemData(info.m_strID);
            if (DataResult != null)
            {
                info.m_eType = (PACKAGESTORE_TYPE)DataResult.m_iType;
            }
            // Each count and price is read through safeInt and safeStr, so a missing field is
            // taken by those accessors instead of being checked here.
            info.m_ilimit_count = jsonPackage["limit_count"].safeInt;
            info.m_iLeftount = jsonPackage["left_count"].safeInt;
            info.m_iDay_cycle = jsonPackage["day_cycle"].safeInt;
            info.m_strPrice_EN = jsonPackage["price_en"].safeStr;
            info.m_strPrice_KO = jsonPackage["price_ko"].safeStr;
            info.m_strPrice_JP = jsonPackage["price_jp"].safeStr;
            info.m_iLeftTime = jsonPackage["left_time"].safeInt;
            info.m_dateEnd = UnityUtil.GetLeftTimeDate(info.m_iLeftTime);

            foreach(JSONObject jItemsObj in PhpManager.safeList(jsonPackage["item_list"]))
            {
                PackageSpecialProductItemInfo itemInfo = new PackageSpecialProductItemInfo();
                itemInfo.m_strItemID = jItemsObj["id"].safeStr;
                itemInfo.m_strIconName = jItemsObj["icon"].safeStr;
                itemInfo.m_iNumber = jItemsObj["count"].safeInt;
                info.m_listItemInfo.Add(itemInfo);
            }
            m_Packagelist.Add(info);
        }
        // Retention entries key their ID on item_id instead of product_id. They carry no day_cycle
        // but add is_buy and is_last, and split their items into base, daily and last groups.
        JSONObject jPack2 = jres["limited_inapp_retention_package"];
        foreach (JSONObject jsonPackage in PhpManager.safeList(jPack2))
        {
            PackageSpecialProductInfo info = new PackageSpecialProductInfo();
            info.m_strID = jsonPackage["item_id"].safeStr;
            PackageStoreItemData DataResult = GameData.Find_PackageStoreItemData(info.m_strID);
            if (DataResult != null)
            {
                info.m_eType = (PACKAGESTORE_TYPE)DataResult.m_iType;
            }
            info.m_ilimit_count = jsonPackage["limit_count"].safeInt;
            info.m_iLeftount = jsonPackage["left_count"].safeInt;
            info.m_strPrice_EN = jsonPackage["price_en"].safeStr;
            info.m_strPrice_KO = jsonPackage["price_ko"].safeStr;
            info.m_strPrice_JP = jsonPackage["price_jp"].safeStr;
            info.m_bCanBuy = jsonPackage["is_buy"].safeBool;
            info.m_bIsLast = jsonPackage["is_last"].safeBool;
            info.m_iLeftTime = jsonPackage["left_time"].safeInt;
            info.m_dateEnd = UnityUtil.GetLeftTimeDate(info.m_iLeftTime);

            // item_list is optional here; without it all three item lists stay as the product
            // record created them.
            if (jsonPackage.IsExists("item_list"))
            {
                foreach (JSONObject json in PhpManager.safeList(jsonPackage["item_list"]["base_item"]))
                {
                    PackageSpecialProductItemInfo itemInfo = new PackageSpecialProductItemInfo();
                    itemInfo.m_strItemID = json["id"].safeStr;
                    itemInfo.m_strIconName = json["icon"].safeStr;
                    itemInfo.m_iNumber = json["count"].safeInt;
                    // Reassigned for every base item, so BaseItemID ends as the ID of the last
                    // base item in the array.
                    info.BaseItemID = itemInfo.m_strItemID;
                    info.m_listBase_ItemInfo.Add(itemInfo);
                }
                foreach (JSONObject json in PhpManager.safeList(jsonPackage["item_list"]["daily_item"]))
                {
                    PackageSpecialProductItemInfo itemInfo = new PackageSpecialProductItemInfo();
                    itemInfo.m_strItemID = json["id"].safeStr;
                    itemInfo.m_strIconName = json["icon"].safeStr;
                    itemInfo.m_iNumber = json["count"].safeInt;
                    info.m_listDaily_ItemInfo.Add(itemInfo);
                }
                foreach (JSONObject json in PhpManager.safeList(jsonPackage["item_list"]["last_item"]))
                {
                    PackageSpecialProductItemInfo itemInfo = new PackageSpecialProductItemInfo();
                    itemInfo.m_strItemID = json["id"].safeStr;
                    itemInfo.m_strIconName = json["icon"].safeStr;
                    itemInfo.m_iNumber = json["count"].safeInt;
                    info.m_listLast_ItemInfo.Add(itemInfo);
                }
            }

            m_Packagelist.Add(info);
        }
        
        // A product takes the sort order of each table row whose type and in-app ID both match it,
        // so with duplicate rows the last one enumerated wins. A product with no match keeps its
        // default order.
        foreach (PackageStoreItemData Data in GameData.dicPackageStore.Values)
        {
            int iType = Data.m_iType;
            int iOrder = Data.m_iSortOrder;
            string strInAppID = Data.m_strInAppID;
            foreach (PackageSpecialProductInfo info in m_Packagelist)
            {
                if ((int)info.m_eType == iType && info.m_strID == strInAppID)
                {
                    info.m_iUISortOrder = iOrder;
                }
            }

        }
        // Builds one store per main-table row, so a type listed twice gives two stores that share
        // the same products.
        foreach (PackageStore_mainData dMainData in GameData.dicPackageStore_main.Values)
        {

            PackageSpecialStoreInfo StoreInfo = new PackageSpecialStoreInfo();
            StoreInfo.m_eStoreType = (PACKAGESTORE_TYPE)dMainData.m_iPackageStoreType;
            StoreInfo.m_iUISortOrder = dMainData.m_iSortOrder;
            string strTag =  dMainData.m_strOpenTag.ToLower();
            // The lowered open tag only has to contain the letter o anywhere, so "O" and "open"
            // set the flag and "x" clears it.
            if (strTag.Contains("o"))
                StoreInfo.m_bTag = true;
            else
                StoreInfo.m_bTag = false;
            foreach (PackageSpecialProductInfo info in m_Packagelist)
            {

                // Products whose type matches no main-table row stay only in m_Packagelist.
                if (StoreInfo.m_eStoreType == info.m_eType)
                {
                    StoreInfo.m_Packagelist.Add(info);
                }
            }
            PACKAGESTORE_TYPE etype = (PACKAGESTORE_TYPE)dMainData.m_iPackageStoreType;
            // This table-based percent is only a default; a matching entry in
            // limited_inapp_store_info below overwrites it.
            StoreInfo.m_iSalePercent = SpecialPackageInfo.GetPackageSalePercent(etype);

            // Each store orders its own list here, and the later sort of m_Packagelist does not
            // touch these store lists.
            StoreInfo.SortPackageList();
            m_Storelist.Add(StoreInfo);
        }
        if(jres.IsExists("limited_inapp_store_info"))
        {
            foreach(JSONObject jsonSale in PhpManager.safeList(jres["limited_inapp_store_info"]))
            {
                // Runs before m_Storelist is sorted, so with duplicate store types the first one
                // built receives the server percent.
                int iType = jsonSale["type"].safeInt;
               // Find_StroeInfo returns null for a type with no store row, and that entry is
               // skipped.
               PackageSpecialStoreInfo info = Find_StroeInfo((PACKAGESTORE_TYPE)iType);
               if (info == null)
                   continue;
               info.m_iSalePercent = jsonSale["sale_percent"].safeInt;
            }
        }
        // Orders products by type ascending, then by UI sort order: ascending when
        // PACKAGESTORE_SORT.ORDER is 0, descending otherwise. For example, orders 3, 1, 2 within
        // one type become 1, 2, 3 when ORDER is 0 and 3, 2, 1 otherwise. List.Sort is not stable,
        // so products with equal keys may swap places.
        m_Packagelist.Sort((info1, info2) =>
        {
          
            if (info1.m_eType > info2.m_eType)
            {
                return 1;
            }
            else if (info1.m_eType == info2.m_eType)
            {
                if(info1.m_iUISortOrder > info2.m_iUISortOrder)
                {
                    return PACKAGESTORE_SORT.ORDER == 0 ? 1 : -1;
                }
                else  if(info1.m_iUISortOrder < info2.m_iUISortOrder)
                {
                    return PACKAGESTORE_SORT.ORDER == 0 ? -1 : 1;
                }
                return 0;
            }
            return -1;

        });
        // Stores are ordered by UI sort order alone, and the direction follows the same ORDER
        // switch as the product sort.
        m_Storelist.Sort((info1, info2) =>
        {

            if (info1.m_iUISortOrder > info2.m_iUISortOrder)
            {
                return PACKAGESTORE_SORT.ORDER == 0 ? 1 : -1;
            }
            else if (info1.m_iUISortOrder < info2.m_iUISortOrder)
            {
                return PACKAGESTORE_SORT.ORDER == 0 ? -1 : 1;
            }          
            return 0;


        });

    }
    /// <summary>
    /// Updates counts, prices and end times in place. It does not add or remove packages, does not
    /// re-sort, and leaves item lists untouched. Find_PackageInfo returns null for an ID missing
    /// since the last Add, and that entry is skipped.
    /// </summary>
    public static void Reflash(JSONObject jres)
    {
        if (jres == null)
            return;
        // Unlike Add, an early return here clears nothing, so the values from the last load stay
        // in place.
        if (jres.IsExists("limited_inapp_package_2") == false)
            return;
        if (jres.IsExists("limited_inapp_retention_package") == false)
            return;

        JSONObject jPack = jres["limited_inapp_package_2"];
        foreach (JSONObject jsonPackage in PhpManager.safeList(jPack))
        {
            string ID = jsonPackage["product_id"].safeStr;
            PackageSpecialProductInfo info = Find_PackageInfo(ID);
            if (info == null)
                continue;
            info.m_ilimit_count = jsonPackage["limit_count"].safeInt;
            info.m_iLeftount = jsonPackage["left_count"].safeInt;
            // Only the first array carries day_cycle, so retention products keep the value Add
            // gave them.
            info.m_iDay_cycle = jsonPackage["day_cycle"].safeInt;
            info.m_strPrice_EN = jsonPackage["price_en"].safeStr;
            info.m_strPrice_KO = jsonPackage["price_ko"].safeStr;
            info.m_strPrice_JP = jsonPackage["price_jp"].safeStr;
            info.m_iLeftTime = jsonPackage["left_time"].safeInt;
            info.m_dateEnd = UnityUtil.GetLeftTimeDate(info.m_iLeftTime);
        }
        JSONObject jPack2 = jres["limited_inapp_retention_package"];
        foreach (JSONObject jsonPackage in PhpManager.safeList(jPack2))
        {
            string ID = jsonPackage["item_id"].safeStr;
            // Because the stores hold these same objects, updates made here also show through
            // m_Storelist.
            PackageSpecialProductInfo info = Find_PackageInfo(ID);
            if (info == null)
                continue;
            info.m_ilimit_count = jsonPackage["limit_count"].safeInt;
            info.m_iLeftount = jsonPackage["left_count"].safeInt;
            info.m_strPrice_EN = jsonPackage["price_en"].safeStr;
            info.m_strPrice_KO = jsonPackage["price_ko"].safeStr;
            info.m_strPrice_JP = jsonPackage["price_jp"].safeStr; 
            // Purchase state and the last flag are refreshed only for retention entries.
            info.m_bCanBuy = jsonPackage["is_buy"].safeBool;
            info.m_bIsLast = jsonPackage["is_last"].safeBool;
            info.m_iLeftTime = jsonPackage["left_time"].safeInt;
            info.m_dateEnd = UnityUtil.GetLeftTimeDate(info.m_iLeftTime);
        }


    }
    /// <summary>
    /// Empties both lists; Add calls this first, so every full load starts from nothing.
    /// </summary>
    public static void Clear()
    {
        m_Storelist.Clear();
        m_Packagelist.Clear();
    }
}
