/*
 * Holds guild shop item prices in a static map keyed by item id, plus a separate LastList slot.
 * Get returns null for an unknown id, where the dictionary indexer would throw; a null id still
 * throws in ContainsKey.
 */
using System.Collections.Generic;

/// <summary>
/// 길드 상점 아이템 가격 정럽
/// </summary>
public class LiveGuildShopItemPriceInfo
{
    static public Dictionary<string, LiveGuildShopItemPriceInfo> InstanceList = new Dictionary<string, LiveGuildShopItemPriceInfo>();
    static public List<LiveGuildShopItemPriceInfo> LastList = null;
    
    public string ItemID = string.Empty;
    public int PointPrice = 0;
    public int PointDiscountPrice = 0;
    public int ShopOrder = 0;
    public int Count = 0;
    public string EventName = string.Empty;
    
    static public LiveGuildShopItemPriceInfo Get(string strItemID)
    {
        if(InstanceList.ContainsKey(strItemID) == false)
        {
            return null;
        }
		return InstanceList[strItemID];
    }
}
