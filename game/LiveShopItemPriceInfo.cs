/*
 * Holds shop item prices in a static map keyed by item id, plus a LastList slot. Get returns null
 * for an unknown id; a null id throws in ContainsKey.
 */
using System.Collections.Generic;

/// <summary>
/// 찻잔 상점 아이템 가격 정보
/// </summary>
public class LiveShopItemPriceInfo
{
    static public Dictionary<string, LiveShopItemPriceInfo> InstanceList = new Dictionary<string, LiveShopItemPriceInfo>();
    static public List<LiveShopItemPriceInfo> LastList = null;
    
	public string ItemID = string.Empty;
	public int GoldPrice = 0;
	public int CashPrice = 0;
	public int ShopOrder = 0;
    public int Count = 0;
    public string EventName = string.Empty;
    
    static public LiveShopItemPriceInfo Get(string strItemID)
    {
	    if(InstanceList.ContainsKey(strItemID) == false)
	    {
	        return null;
	    }
		return InstanceList[strItemID];
    }
}
