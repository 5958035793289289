using System;
using System.Collections.Generic;             

public enum PACKAGESTORE_SORT_ORDER
{
	ASC,			//오름차순
	DESC,			//내림차순
}

/// <summary>
/// Shared by every SortPackageList call. Changing it changes the order of every store list sorted
/// afterwards.
/// </summary>
public static class PACKAGESTORE_SORT
{
	public static PACKAGESTORE_SORT_ORDER ORDER = PACKAGESTORE_SORT_ORDER.ASC;
}

public class PackageSpecialProductItemInfo
{
	public string m_strItemID;///< 아이템 ID
	public string m_strIconName;///< 아이콘 이름
	public int m_iNumber;///< 수량
}

///< 패키지상품 상세정보
public class PackageSpecialProductInfo
{
	public string m_strID;///< 상품 ID
	public PACKAGESTORE_TYPE m_eType;///< 상품 타입
	/// <summary>
	/// Remaining purchase count.
	/// </summary>
	public int m_iLeftount;///< 남은 구매 횟수
	public string m_strPrice_EN;
	public string m_strPrice_KO;
	public string m_strPrice_JP;
	public int m_iDay_cycle;///< 남은 구매 주기
	public int m_iLeftTime;///< 남은 상품 구입 가능 시간(초)
	public int m_iUISortOrder;///< 상품 UI 정렬순서
	
	public bool m_bCanBuy;///< 구매 가능 여부
	public bool m_bIsLast;///< 구매 남은 개수가 1개 여부
	
	public DateTime m_dateEnd;///< 구매 가능 종료 시간
	
	public int m_ilimit_count;///< 구매 제한 횟수(일일패키지 전용)

	public List<PackageSpecialProductItemInfo> m_listItemInfo = new List<PackageSpecialProductItemInfo>();
	
	public List<PackageSpecialProductItemInfo> m_listBase_ItemInfo = new List<PackageSpecialProductItemInfo>();///< 기본 구성품 리스트
	public List<PackageSpecialProductItemInfo> m_listDaily_ItemInfo = new List<PackageSpecialProductItemInfo>();///< 일일 이벤트 구성품 리스트
	public List<PackageSpecialProductItemInfo> m_listLast_ItemInfo = new List<PackageSpecialProductItemInfo>();///< 구매 기간 내 1회 선물 구성품 리스트
	
	private string m_strBaseItemID;///< 기본 구매 아이템 ID
	public string BaseItemID
	{
		set
		{
			m_strBaseItemID = value;
		}
	}
	
#region public method	
	/// <summary>
	/// Picks the fallback price text by language: Korean and Japanese use their own field, and
	/// every other language uses the EN field. PluginManager.GetInAppPrice then gets this text
	/// together with the product id.
	/// </summary>
	public string GetInAppPrice()
	{
		string strPrice = " ";
		
		switch ( OptionInfo.eLanguage )
		{
			case LANGUAGE_OPTION.EN_KO:
			{
				strPrice = m_strPrice_KO;
				
				break;
			}
			case LANGUAGE_OPTION.EN_JP:
			{
				strPrice = m_strPrice_JP;
				
				break;
			}
			default:
			{
				strPrice = m_strPrice_EN;
				
				break;
			}
		}
		

		strPrice = PluginManager.GetInAppPrice( m_strID, strPrice );
		
		// In Lebi mode, a non-empty formattedString from the in-app item replaces the price. The
		// localized Lebi label is then appended even when no item is found.
		if(InAppCallBack.IsLebi)
		{
			ItemList item = PluginManager.FindInAppItem( m_strID );
			if(item != null && item.formattedString.Length > 0)
			{
				strPrice = item.formattedString;
			}
 
			strPrice += ( " " + Localization.Get("#S7_Lebi") );
		}
		
		return strPrice;
	}
	
	/// <summary>
	/// Returns true when no base item ID is set. Otherwise returns true only when the ID is one of
	/// the four gold or cash kinds that GameData checks.
	/// </summary>
	public bool CheckBaseItemCash()
	{
		if ( string.IsNullOrEmpty( m_strBaseItemID ) == false )
		{
			if (
				GameData.IsGold( m_strBaseItemID ) ||
				GameData.IsGold2( m_strBaseItemID ) ||
				GameData.IsCash( m_strBaseItemID ) ||
				GameData.IsCash2( m_strBaseItemID )
				)
			{
				return true;
			}
			
			return false;
		}
		
		return true;
	}
#endregion
}

public class PackageSpecialStoreInfo
{
	public List< PackageSpecialProductInfo >	m_Packagelist = new List< PackageSpecialProductInfo >(); // 패키지를 담고 있을 리스트
	
	public PACKAGESTORE_TYPE				    m_eStoreType;		// 구입하고자 하는 타입	
	public int									m_iUISortOrder;///< 상품 UI 정렬순서
	
	public bool                                 m_bTag; //태그표시여부
	public int                                  m_iSalePercent; //세일표시 숫자
	
	#region public method
	/// <summary>
	/// The comparer returns 0 for packages of different types, so it relies on the list already
	/// being grouped by type. List.Sort is not stable, so packages with equal m_iUISortOrder may
	/// swap places.
	/// </summary>
	public void SortPackageList()
	{
		// 패키지 리스트를 정렬 한다. (Type 순으로 소팅되어 있으므로 Type 에 대한 정렬은 제외)
		m_Packagelist.Sort(
			delegate( PackageSpecialProductInfo info1, PackageSpecialProductInfo info2 )
			{
				if( info1.m_eType == info2.m_eType )
				{
					if ( info1.m_iUISortOrder > info2.m_iUISortOrder )
					{
						// Under ASC a higher m_iUISortOrder sorts later. DESC reverses this.
						return PACKAGESTORE_SORT.ORDER == ( int )PACKAGESTORE_SORT_ORDER.ASC ? 1 : -1;
					}
					else if ( info1.m_iUISortOrder < info2.m_iUISortOrder )
					{
						return PACKAGESTORE_SORT.ORDER == ( int )PACKAGESTORE_SORT_ORDER.ASC ? -1 : 1;
					}
					
					return 0;
				}
				
				return 0;
			}
		);
	}
	#endregion	
}
