/*
 * Describes store offers as lists of reward items. DailyStoreInfo collects items through Add and
 * reports the count of one item type. PackageStoreInfo adds an index and a percent string, and
 * PackageStoreData keeps a static registry of package offers plus their sale-state constants.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyStoreItemInfo
{
    public DAILYSTORE_ITEMTYPE m_eType;
    public string m_strItemID;
    public int m_iNumber;
    public int m_iPos;	// 보상위치
    public string m_strIconName;
}

public class DailyStoreInfo
{
    public List<DailyStoreItemInfo> m_listItemInfo = new List<DailyStoreItemInfo>();

    public string m_strID;
    public int m_iLimitBuyCount;	// 제한구매횟수
    public int m_iCurBuyCount;		// 서버에서가져온지난횟수
    public string m_strPrice_EN;
    public string m_strPrice_KO;
    public string m_strPrice_JP;	// 소비비용
    public DateTime m_dateBegin;	// 시작일
    public DateTime m_dateEnd;		// 종료일
    public int m_iCash;	// 보유캐쉬
    public int m_iEventDay;	// 이벤트 시작 일 차(로그인시)
    public int m_iPercent;	// 할인퍼센트
    public string m_strIcon;

    public void Add(DAILYSTORE_ITEMTYPE eType, string strItemID, int iNumber, int iPos, string strIconName)
    {
        if( D.L)
        Debug.LogError((eType.ToString() + " " + iNumber + " " + iPos + " "));
        else{}

        // Items with a count of zero or less are dropped, so list positions need not match m_iPos.
        if(iNumber <= 0)
        {
            return;
        }
        var info = new DailyStoreItemInfo();
        info.m_eType = eType;
        info.m_strItemID = strItemID;
        info.m_iNumber = iNumber;
        info.m_iPos = iPos;
        info.m_strIconName = strIconName;

        m_listItemInfo.Add(info);
    }

	public	int	AddEnergy() {
        // Returns the count of the first item whose ID contains the first seven characters of the
        // literal below, or 0 if none does; later matches are ignored.
        foreach (DailyStoreItemInfo tmpItemInfo in m_listItemInfo) {
            if (tmpItemInfo.m_strItemID.Contains("Ie_9996_01".Substring(0,7))) {
                return tmpItemInfo.m_iNumber;
            }
        }
        return 0;
    }
}

public class PackageStoreInfo : DailyStoreInfo
{
    public int m_iIndex;
    public string m_strPercent;
}

// 할인패키지 내부 심사용 처리
public class PackageStoreData
{
    public const int SALE_BOTH = 0;
    public const int SOLDOUT_PRODUCT1 = 1;
    public const int SOLDOUT_PRODUCT2 = 2;
    public const int SOLDOUT_ALL = 3;

    static public int m_iVisible;       // 2개 판매중 0, 1개 판매중 1 또는 2, 모두 판매 종료 3

    static public bool m_bInspection = false; // 내부심사 판별용
    public static List<PackageStoreInfo> m_listPackageStoreInfos = new List<PackageStoreInfo>(); // 패키지 저장 리스트    

    #region 패키지 서버에서 받아오기
    public static void Add(PackageStoreInfo packageStoreInfo) {
        if (packageStoreInfo == null) return;

        // List.Contains uses Equals, which neither store class overrides, so only the same
        // instance is rejected as a duplicate.
        if (m_listPackageStoreInfos.Contains(packageStoreInfo)) return;
        
        m_listPackageStoreInfos.Add(packageStoreInfo);
    }
    #endregion

    #region 목록 가져오기
    public static List<PackageStoreInfo> GetPackageStoreItemList() {
        // Returns the live static list, so callers see and change the stored packages directly.
        return m_listPackageStoreInfos;
    }    
    #endregion
}
