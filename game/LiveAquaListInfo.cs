using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 찻잔 보관함 라이브 가격 정보 구력
/// </summary>
public class LiveAquaListInfo
{
    static public Dictionary<string, LiveAquaListInfo> InstanceList = new Dictionary<string, LiveAquaListInfo>();

    static public List<LiveAquaListInfo> LastList = null;
    
	public string AquaID = string.Empty;
	public int GoldPrice = 0;
	public int CashPrice = 0;
	public DateTime Date_begin;
	public DateTime Date_end;
    public string EventName = string.Empty;
    
    /// <summary>
    /// Returns null for an unknown aqua ID instead of throwing.
    /// </summary>
    static public LiveAquaListInfo Get(string strAquaID)
    {
	    if(InstanceList.ContainsKey(strAquaID) == false)
	    {
	        return null;
	    }
		return InstanceList[strAquaID];
    }
    
    /// <summary>
    /// 뉴 찻잔 인지 알려준다
    /// </summary>
    public bool IsNewAqua()
    {
        //Date_begin 과 Date_end는 아무런 의미도 없따. 오롯이 라이브 이벤트로서만
        //사용하는 EventName이 "new" 일때에만 신규 찻잔입니다!!! 라는 표시를 띄운다.
        if ( String.Compare( EventName, "new", true ) == 0 &&
		     UserInfo.GetFirstEnter(AquaID) == null) 
        {
            return true;
        }
        return false;
    }
}
