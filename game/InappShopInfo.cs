/*
 * Static lists hold the shop catalogues: in-app gold and cash packs, random shop entries,
 * first-purchase cash bonus packs, and energy packs. Lookups such as GetInappShopInfo and IsExist
 * do a linear scan of InstanceList. The two Sort methods reorder their lists in place by Order,
 * but in opposite directions.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 금/돈 뽑기 가격 정보
/// </summary>
public class InappShopInfo
{
    static public List<InappShopInfo> InstanceList = new List<InappShopInfo>();
    static public List<InappShopInfo> LastList = null;
    
    public string ItemID = string.Empty;
	public string PriceEN  = string.Empty;
	public string PriceKO = string.Empty;
	public string PriceJP = string.Empty;
	public int Order = 0;
	public int GoldBase = 0;
	public int GoldBonus1 = 0;
	public int GoldBonus2 = 0;
	public int CashBase = 0;
	public int CashBonus1 = 0;
	public int CashBonus2 = 0;
	public string EventName = string.Empty;
	
	/// <summary>
	/// Returns the first entry whose ItemID equals strid, or null when no entry matches.
	/// </summary>
	static public InappShopInfo GetInappShopInfo( string strid )
	{
		foreach( InappShopInfo info in InstanceList )
		{
			if( info.ItemID == strid )
			{
				return info;
			}
		}
		
		return null;
	}
	
	
	/// <summary>
	/// This sorts by ascending Order, so Order 1 comes before Order 9. Entries with equal Order
	/// compare as 0, and List.Sort does not keep their relative order fixed.
	/// </summary>
	static Comparison<InappShopInfo> compareByOrder = delegate(InappShopInfo info1, InappShopInfo info2) {
		if( info1.Order > info2.Order )
		{
			return 1;
		}
		if( info1.Order < info2.Order )
		{
			return -1;
		}
		return 0;
	};

	//돈으로 구매할 수 있는 순서로 정렬 Lv 1~9 순서에서
	static public void Sort()
	{
		// A null list, an empty list or a list with one entry is returned unchanged.
		if(InstanceList == null)
		{
			return;
		}
		if(InstanceList.Count <= 1)
		{
			return;
		}

		InstanceList.Sort(compareByOrder);

	}
	
	public string GetIconName()
	{
		// ItemID has to be a decimal integer string, because Convert.ToInt32 throws on any other
		// text. An id of 10x maps to "Ie_9998_0" followed by x+1, and 20x maps to "Ie_9999_0"
		// followed by x+1, so 103 gives "Ie_9998_04". Any other id falls through to a single
		// space.
		int id = Convert.ToInt32( ItemID );
		switch( id )
		{
		case 101:
			return "Ie_9998_02";
		case 102:
			return "Ie_9998_03";
		case 103:
			return "Ie_9998_04";
		case 104:
			return "Ie_9998_05";
		case 105:
			return "Ie_9998_06";
		case 106:
			return "Ie_9998_07";
		case 201:
			return "Ie_9999_02";
		case 202:
			return "Ie_9999_03";
		case 203:
			return "Ie_9999_04";
		case 204:
			return "Ie_9999_05";
		case 205:
			return "Ie_9999_06";
		case 206:
			return "Ie_9999_07";
		}
		return " ";
	}
}

public class RandomShopInfo
{
	static public List<RandomShopInfo> InstanceList = new List<RandomShopInfo>();
	
	public string ItemID = string.Empty;
	public string IconName = string.Empty;
	
	public int Count = 0;
	public int Cash = 0;
	public int Gold = 0;
	public bool isBuy = false;
	
	/// <summary>
	/// True only when InstanceList holds at least one entry.
	/// </summary>
	static public bool IsOpenRandomShop()
	{
		if(InstanceList.Count <= 0)
			return false;
		
		return true;
	}
}

public class InappCashBonusItemInfo
{
	public string ItemID = string.Empty;
	public int Count = 0;
	public string IconName = string.Empty;
}

// 첫 보너스
public class InappCashBonusInfo
{
	static public List<InappCashBonusInfo> InstanceList = new List<InappCashBonusInfo>();
	
	public int ItemID = 0;
	public string PriceEN  = string.Empty;
	public string PriceKO = string.Empty;
	public string PriceJP = string.Empty;
	public List<InappCashBonusItemInfo> ItemList = new List<InappCashBonusItemInfo>();
	public int Order = 0;
	public string EventName = string.Empty;
	
	/// <summary>
	/// The event counts as active only when MaxCount and CurrnetCount are both positive and
	/// InstanceList is not empty.
	/// </summary>
	static public bool IsEvent()
	{
		if(MaxCount <= 0)
		{
			return false;
		}
		if(InstanceList.Count <= 0)
		{
			return false;
		}
		if(CurrnetCount <= 0)
		{
			return false;
		}
		return true;
	}
	
	static public long LeftTime = 0;
	static public int MaxCount = 0;
	static public int CurrnetCount = 0;

	
	static public bool IsExist( int iItemID )
	{
		foreach( InappCashBonusInfo info in InstanceList )
		{
			if( info.ItemID == iItemID )
			{
				return true;
			}
		}
		
		return false;
	}
	
	static public void Sort()
	{
		// This is the reverse of InappShopInfo's order: a higher Order comes first.
		InstanceList.Sort( delegate(InappCashBonusInfo info1, InappCashBonusInfo info2){
			if( info1.Order > info2.Order )
			{
				return -1;
			}
			if( info1.Order < info2.Order )
			{
				return 1;
			}
			return 0;
		});
	}
}

public class EnergyShopInfo
{
	static public List<EnergyShopInfo> InstanceList = new List<EnergyShopInfo>();
	static public List<EnergyShopInfo> LastList = null;
	
	public int Order = 0;
	public string ItemID = string.Empty;
	
	/// <summary>
	/// Each energy pack's price and energy amounts are kept in BCryptInt fields and are reached
	/// only through the int properties.
	/// </summary>
	BCryptInt __CashPrice = new BCryptInt(true);
	public int CashPrice
	{
		get{ return __CashPrice.val; }
		set{ __CashPrice.val = value; }
	}
	
	// 기본 전력-이벤트 시간
	BCryptInt __AddEnergy = new BCryptInt(true);
	public int AddEnergy
	{
		get{ return __AddEnergy.val; }
		set{ __AddEnergy.val = value; }
	}
	
	// 추가 전력-아이쿤 첫번째
    BCryptInt __BonusEnergy1 = new BCryptInt(true);
    public int BonusEnergy1
    {
    	get{ return __BonusEnergy1.val; }
    	set{ __BonusEnergy1.val = value; }
    }

	// 추가 전력-아이쿤 두번째
	BCryptInt __BonusEnergy2 = new BCryptInt(true);
    public int BonusEnergy2
    {
    	get{ return __BonusEnergy2.val; }
    	set{ __BonusEnergy2.val = value; }
    }
	
	public string EventName = string.Empty;
}
