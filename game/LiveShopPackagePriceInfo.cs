/*
 * Holds shop package prices in a static map keyed by package id, plus a LastList slot. Get returns
 * null for an unknown id; a null id throws in ContainsKey.
 */
using System.Collections.Generic;

/// <summary>
/// 찻잔 상점의 패키지 가격 정보
/// </summary>
public class LiveShopPackagePriceInfo
{
    static public Dictionary<string, LiveShopPackagePriceInfo> InstanceList = new Dictionary<string, LiveShopPackagePriceInfo>();
    static public List<LiveShopPackagePriceInfo> LastList = null;
    
	public string PackageID = string.Empty;
	public int CashPrice = 0;
	public int CashPrice1 = 0;
	public int CashPrice2 = 0;
	public int ShopOrder = 0;
    public string EventName = string.Empty;
    
    static public LiveShopPackagePriceInfo Get(string strItemID)
    {
	    if(InstanceList.ContainsKey(strItemID) == false)
	    {
	        return null;
	    }
		return InstanceList[strItemID];
    }
}
