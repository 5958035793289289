/*
 * Static lookup tables and helpers for the special package shop. Each PACKAGESTORE_TYPE maps to
 * localization keys (each starts with '#'), to tag, tag-text and text colors, and to a sale
 * percentage. The icon helpers pick scale, position and rotation vectors from GameData item-kind
 * checks on an icon name. Two keys stored through UserInfo's first-enter records drive the daily
 * shop logic. CheckFirstEnterOfDay compares a stored date string with today. CheckDailyShowPopup
 * and OnDailyPackagePurchaseEnd move a flag between "POPUP_NOSHOW" and "POPUP_SHOW_READY", so the
 * daily popup is offered once after each purchase end.
 */
using System;
using UnityEngine;

public class SpecialPackageInfo
{
    /// <summary>
    /// Key under which CheckFirstEnterOfDay stores the text of the date of the last shop entry.
    /// </summary>
    public static string SHOP_FIRST_ENTER = "SHOP_FIRST_ENTER";
    /// <summary>
    /// Key for the daily popup flag. In this file its stored value is only ever "POPUP_NOSHOW" or
    /// "POPUP_SHOW_READY". A missing record means the popup has never been shown.
    /// </summary>
    public static string SHOP_DAILY_SHOW_POPUP = "SHOP_DAILY_SHOW_POPUP";

    /// <summary>
    /// Unity Color values are RGB floats in the 0..1 range, with alpha defaulting to 1.
    /// </summary>
    public static Color COLOR_CASH = new Color(0.2f, 1f, 0.635f);
    public static Color COLOR_ITEM = new Color(1f, 0.855f, 0.043f);
    public static Color COLOR_DAY = new Color(0.537f, 0.847f, 1f);
    public static Color COLOR_GOLD = new Color(0.992f, 1f, 0.302f);

    public static Color COLOR_TAG_SPECIAL_PRICE = new Color(1f, 0.984f, 0.463f);
    public static Color COLOR_TAG_DAILY = new Color(0.384f, 1f, 0.6f);
    public static Color COLOR_TAG_GUILD = new Color(1f, 0.361f, 0.733f);
    public static Color COLOR_TAG_EQUIP_INIT = new Color(0.949f, 0.133f, 0.11f);
    public static Color COLOR_TAG_EVOLUTION = new Color(1f, 0.545f, 0.235f);

    /// <summary>
    /// Banner colors are copies of the tag colors, since Color is a struct. Static initializers run
    /// in textual order, so the tag fields above must stay declared before these lines, or the
    /// banners would copy default colors.
    /// </summary>
    public static Color COLOR_BANNER_GUILD = COLOR_TAG_GUILD;
    public static Color COLOR_BANNER_DAILY = COLOR_TAG_DAILY;
    public static Color COLOR_BANNER_EQUIP = COLOR_TAG_EQUIP_INIT;
    public static Color COLOR_BANNER_EVOLUTION = COLOR_TAG_EVOLUTION;

    public static Color COLOR_TAG_TEXT_SPECIAL_PRICE = new Color(0.698f, 0.133f, 0f);
    public static Color COLOR_TAG_TEXT_DAILY = new Color(0f, 0.376f, 0.024f);
    public static Color COLOR_TAG_TEXT_GUILD = new Color(0.416f, 0f, 0.235f);
    public static Color COLOR_TAG_TEXT_EQUIP_INIT = new Color(0.459f, 0f, 0f);
    public static Color COLOR_TAG_TEXT_EVOLUTION = new Color(0.447f, 0.161f, 0f);

    public static Color COLOR_TEXT_SPECIAL_PRICE = new Color(1f, 0.98f, 0.071f);
    public static Color COLOR_TEXT_DAILY = new Color(0.024f, 0.976f, 0.024f);
    public static Color COLOR_TEXT_GUILD = new Color(0.973f, 0.329f, 0.749f);
    public static Color COLOR_TEXT_EQUIP_INIT = new Color(1f, 0.416f, 0.298f);
    public static Color COLOR_TEXT_EVOLUTION = new Color(1f, 0.549f, 0.024f);

    /// <summary>
    /// Returns the localization key for the package title. A type missing from the switch yields
    /// string.Empty. LOW_PRICE is the only type whose key does not follow the #PACKAGE_ITEM_
    /// pattern.
    /// </summary>
    public static string GetPackageName(PACKAGESTORE_TYPE type)
    {
        string result = string.Empty;
        
        switch(type)
        {
            case PACKAGESTORE_TYPE.SPECICAL_PRICE:
                result = "#PACKAGE_ITEM_SPEICAL_PRICE";
                break;
            case PACKAGESTORE_TYPE.DAILY:
                result = "#PACKAGE_ITEM_DAILY";
                break;
            case PACKAGESTORE_TYPE.BIGFISH:
                result = "#PACKAGE_ITEM_GUILDBATTLE";
                break;
            case PACKAGESTORE_TYPE.EQUIP_INIT:
                result = "#PACKAGE_ITEM_EQUIP_INIT";
                break;
            case PACKAGESTORE_TYPE.EVOLUTION:
                result = "#PACKAGE_ITEM_EVOLUTION";
                break;
            case PACKAGESTORE_TYPE.LOW_PRICE:
                result = "#MainTitle_LowPriceEvent";
                break;
        }

        return result;
    }

    /// <summary>
    /// Short description key for the same six types as GetPackageName, with a _SHORT_DESC suffix.
    /// Unmatched types give string.Empty.
    /// </summary>
    public static string GetPackageShortDesc(PACKAGESTORE_TYPE type)
    {
        string result = string.Empty;
        
        switch(type)
        {
            case PACKAGESTORE_TYPE.SPECICAL_PRICE:
                result = "#PACKAGE_ITEM_SPEICAL_PRICE_SHORT_DESC";
                break;
            case PACKAGESTORE_TYPE.DAILY:
                result = "#PACKAGE_ITEM_DAILY_SHORT_DESC";
                break;
            case PACKAGESTORE_TYPE.BIGFISH:
                result = "#PACKAGE_ITEM_GUILDBATTLE_SHORT_DESC";
                break;
            case PACKAGESTORE_TYPE.EQUIP_INIT:
                result = "#PACKAGE_ITEM_EQUIP_INIT_SHORT_DESC";
                break;
            case PACKAGESTORE_TYPE.EVOLUTION:
                result = "#PACKAGE_ITEM_EVOLUTION_SHORT_DESC";
                break;
            case PACKAGESTORE_TYPE.LOW_PRICE:
                result = "#PACKAGE_ITEM_LOWPRICE_SHORT_DESC";
                break;
        }

        return result;
    }

    /// <summary>
    /// Popup description key, with a _DESC suffix. It covers the same types and returns
    /// string.Empty for the rest.
    /// </summary>
    public static string GetPopupDesc(PACKAGESTORE_TYPE type)
    {
        string result = string.Empty;
       
        switch(type)
        {
            case PACKAGESTORE_TYPE.SPECICAL_PRICE:
                result = "#PACKAGE_ITEM_SPEICAL_PRICE_DESC";
                break;
            case PACKAGESTORE_TYPE.DAILY:
                result = "#PACKAGE_ITEM_DAILY_DESC";
                break;
            case PACKAGESTORE_TYPE.BIGFISH:
                result = "#PACKAGE_ITEM_GUILDBATTLE_DESC";
                break;
            case PACKAGESTORE_TYPE.EQUIP_INIT:
                result = "#PACKAGE_ITEM_EQUIP_INIT_DESC";
                break;
            case PACKAGESTORE_TYPE.EVOLUTION:
                result = "#PACKAGE_ITEM_EVOLUTION_DESC";
                break;
            case PACKAGESTORE_TYPE.LOW_PRICE:
                result = "#PACKAGE_ITEM_LOWPRICE_DESC";
                break;
        }

        return result;
    }

    /// <summary>
    /// Returns the same scale as GetItemIconScaleFixed for the same iconName and isCenter.
    /// </summary>
    public static Vector3 GetItemIconScale(string iconName, Vector3 baseSize, bool isCenter)
    {
        return GetItemIconScaleFixed(iconName, isCenter);
    }

    /// <summary>
    /// Picks a scale by item kind, testing in order so that the first match wins. For a center
    /// icon: a drug gets 1.1 on every axis, gold, cash and energy get 1, a rod gets 0.9 with z kept
    /// at 1, and anything else gets 0.8. For a side icon: gold, cash, energy, drug and reel get
    /// 0.8, a rod gets 0.9, and anything else gets 0.6. For example, a reel in the center falls
    /// through to 0.8, while the same reel at the side also gets 0.8 through the first group.
    /// </summary>
    public static Vector3 GetItemIconScaleFixed(string iconName, bool isCenter)
    {
        if(isCenter == true)
        {
            // The drug test runs before the currency group, so a name matching both gets 1.1, not
            // 1.
            if(GameData.IsDrug(iconName))   return new Vector3(1.1f, 1.1f, 1.1f);
            
            if (GameData.IsGold(iconName) || GameData.IsGold2(iconName) ||
                GameData.IsCash(iconName) || GameData.IsCash2(iconName) ||
                GameData.IsEnergy(iconName) || GameData.IsEnergy2(iconName))
            {
                return new Vector3(1f, 1f, 1f);
            }
            else if (GameData.IsRod(iconName)) return new Vector3(0.9f, 0.9f, 1f);
            else return new Vector3(0.8f, 0.8f, 1f);
        }
        else
        {
            if(GameData.IsGold(iconName) || GameData.IsGold2(iconName) || 
               GameData.IsCash(iconName) || GameData.IsCash2(iconName) ||
               GameData.IsEnergy(iconName) || GameData.IsEnergy2(iconName) ||
               GameData.IsDrug(iconName) || GameData.IsReel(iconName))
                return new Vector3(0.8f, 0.8f, 1f);
            else if (GameData.IsRod(iconName)) return new Vector3(0.9f, 0.9f, 1f);
            else return new Vector3(0.6f, 0.6f, 1f);
        }
    }

    public static Vector3 GetItemIconScaleByBaseSize(string iconName, Vector3 baseSize, bool isCenter)
    {
        return new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// Uses the SpriteBase width and height as x and y, with z set to 1. An object without a
    /// SpriteBase yields Vector3.zero.
    /// </summary>
    public static Vector3 GetIconSizeFromObject(GameObject obj)
    {
        SpriteBase sprite = obj.GetComponent<SpriteBase>();

        if(sprite != null)  return new Vector3(sprite.width, sprite.height, 1f);

        return Vector3.zero;
    }

    /// <summary>
    /// Local positions for up to three icons. Orders 0 and 1 mirror each other at x -11 and 11.
    /// Order 2 is centered at y 4 with z -2, lower than the others' -1. Any other order returns (0,
    /// 0, 100).
    /// </summary>
    public static Vector3 GetItemIconPosition(int order)
    {
        if(order == 0)  return new Vector3(-11f, 2f, -1f);
        else if(order == 1) return new Vector3(11f, 2f, -1f);
        else if(order == 2) return new Vector3(0f, 4f, -2f);
        else return new Vector3(0f, 0f, 100f);
    }

    /// <summary>
    /// Returns a Z rotation in degrees: 353.7 for rods, none for reels, and 354.68 for everything
    /// else. The rod test comes first, so a name matching both gets the rod angle.
    /// </summary>
    public static Vector3 GetItemIconRotation(string iconName)
    {
        if(GameData.IsRod(iconName))
            return new Vector3(0f, 0f, 353.7f);
        else if(GameData.IsReel(iconName))
            return Vector3.zero;
        else
            return new Vector3(0f, 0f, 354.68f);
    }

    /// <summary>
    /// Tag background color. BIGFISH uses the guild colors, matching its GUILDBATTLE text keys.
    /// LOW_PRICE and any other unlisted type get white.
    /// </summary>
    public static Color GetTagColor(PACKAGESTORE_TYPE type)
    {
        switch(type)
        {
            case PACKAGESTORE_TYPE.SPECICAL_PRICE:
                return COLOR_TAG_SPECIAL_PRICE;
            case PACKAGESTORE_TYPE.EVOLUTION:
                return COLOR_TAG_EVOLUTION;
            case PACKAGESTORE_TYPE.DAILY:
                return COLOR_TAG_DAILY;
            case PACKAGESTORE_TYPE.EQUIP_INIT:
                return COLOR_TAG_EQUIP_INIT;
            case PACKAGESTORE_TYPE.BIGFISH:
                return COLOR_TAG_GUILD;
            default:
                return Color.white;

        }
    }

    /// <summary>
    /// Tag label color, paired with GetTagColor. Unlisted types, LOW_PRICE among them, fall back to
    /// black.
    /// </summary>
    public static Color GetTagTextColor(PACKAGESTORE_TYPE type)
    {
        switch(type)
        {
            case PACKAGESTORE_TYPE.SPECICAL_PRICE:
                return COLOR_TAG_TEXT_SPECIAL_PRICE;
            case PACKAGESTORE_TYPE.EVOLUTION:
                return COLOR_TAG_TEXT_EVOLUTION;
            case PACKAGESTORE_TYPE.DAILY:
                return COLOR_TAG_TEXT_DAILY;
            case PACKAGESTORE_TYPE.EQUIP_INIT:
                return COLOR_TAG_TEXT_EQUIP_INIT;
            case PACKAGESTORE_TYPE.BIGFISH:
                return COLOR_TAG_TEXT_GUILD;
            default:
                return Color.black;

        }
    }

    /// <summary>
    /// Text color per type, with the same five types as the tag helpers and black for the rest.
    /// </summary>
    public static Color GetTextColor(PACKAGESTORE_TYPE type)
    {
        switch(type)
        {
            case PACKAGESTORE_TYPE.SPECICAL_PRICE:
                return COLOR_TEXT_SPECIAL_PRICE;
            case PACKAGESTORE_TYPE.EVOLUTION:
                return COLOR_TEXT_EVOLUTION;
            case PACKAGESTORE_TYPE.DAILY:
                return COLOR_TEXT_DAILY;
            case PACKAGESTORE_TYPE.EQUIP_INIT:
                return COLOR_TEXT_EQUIP_INIT;
            case PACKAGESTORE_TYPE.BIGFISH:
                return COLOR_TEXT_GUILD;
            default:
                return Color.black;

        }
    }

    /// <summary>
    /// Returns a whole-number percentage per type. LOW_PRICE and any other unlisted type return 0.
    /// </summary>
    public static int GetPackageSalePercent(PACKAGESTORE_TYPE type)
    {
        switch(type)
        {
            case PACKAGESTORE_TYPE.SPECICAL_PRICE:
                return 85;
            case PACKAGESTORE_TYPE.DAILY:
                return 79;
            case PACKAGESTORE_TYPE.BIGFISH:
                return 50;
            case PACKAGESTORE_TYPE.EQUIP_INIT:
                return 65;
            case PACKAGESTORE_TYPE.EVOLUTION:
                return 70;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Returns true at most once per calendar day. Today's date is turned into text with
    /// DateTime.ToString and compared as a string with the stored value. A missing record or any
    /// difference counts as a new day.
    /// </summary>
    public static bool CheckFirstEnterOfDay()
    {
        string enter = UserInfo.GetFirstEnter(SHOP_FIRST_ENTER);
        string now = System.DateTime.Today.ToString();

        if(enter == null || enter.CompareTo(now) != 0)
        {
            // The date is written before returning true, so a second call on the same day compares
            // equal and returns false.
            UserInfo.Instance.AppendFirstEnter(SHOP_FIRST_ENTER, now);

            return true;
        }
        else return false;
    }

    /// <summary>
    /// First scans the DAILY store for a product flagged m_bIsLast that still has time left. With
    /// no stored flag, the popup is shown and the flag set to POPUP_NOSHOW. Otherwise the popup is
    /// shown only if such a product exists and the flag is not POPUP_NOSHOW; the only other value
    /// written in this file is POPUP_SHOW_READY. Each true result writes POPUP_NOSHOW again, so it
    /// fires once per ready state.
    /// </summary>
    public static bool CheckDailyShowPopup()
    {
        string showPopup = UserInfo.GetFirstEnter(SHOP_DAILY_SHOW_POPUP);
        bool isLastItemOn = false;
        // A missing store or product list leaves isLastItemOn false. The first-time branch below
        // still returns true in that case.
        PackageSpecialStoreInfo info = PackageSpecialData.Find_StroeInfo(PACKAGESTORE_TYPE.DAILY);

        if(info != null && info.m_Packagelist != null)
        {
            foreach(PackageSpecialProductInfo product in info.m_Packagelist)
            {
                int leftTimer = product.m_iLeftTime;

                // Stops at the first last-flagged product with a positive left time. A left time
                // of zero or below counts as expired.
                if(product.m_bIsLast == true && leftTimer > 0)
                {
                    isLastItemOn = true;

                    break;
                }
            }
        }

        if(showPopup == null)
        {
            UserInfo.Instance.AppendFirstEnter(SHOP_DAILY_SHOW_POPUP, "POPUP_NOSHOW");
            return true;
        }
        else if(isLastItemOn == true && showPopup.CompareTo("POPUP_NOSHOW") != 0)
        {
            UserInfo.Instance.AppendFirstEnter(SHOP_DAILY_SHOW_POPUP, "POPUP_NOSHOW");
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Arms the flag, so the next CheckDailyShowPopup that finds an active last product returns
    /// true once.
    /// </summary>
    public static void OnDailyPackagePurchaseEnd()
    {
        UserInfo.Instance.AppendFirstEnter(SHOP_DAILY_SHOW_POPUP, "POPUP_SHOW_READY");
    }
}
