using System;
using System.Collections.Generic;

public class LiveMercuryEventInfo
{
	public const string ID_PREFIX = "ME";

#region FIELD
	public int EventID = 0;
	public int Idx = 0;
	public string Category = string.Empty;
	public string ImageURL = string.Empty;
	public DateTime Date_begin;
	public DateTime Date_end;

	static bool m_bShowEventIcon = false;
	static public bool IsShowEventIcon
	{
		get{ return m_bShowEventIcon; }
	}
#endregion

    static public Dictionary<int, LiveMercuryEventInfo> InstanceList = new Dictionary<int, LiveMercuryEventInfo>();
    static public List<LiveMercuryEventInfo> LastList = null;
    
    static List<LiveMercuryEventInfo> CurrLanguageEvent = null;
    
    static public LiveMercuryEventInfo Get(int idx)
    {
        if(InstanceList.ContainsKey(idx) == false)
        {
            return null;
        }
		return InstanceList[idx];
    }

	/// <summary>
	/// Copies every listed event; the icon flag ends true exactly when InstanceList is non-empty.
	/// </summary>
	static public void SetCurrLanguageEvent()
	{
		if(CurrLanguageEvent == null)
		{
			CurrLanguageEvent = new List<LiveMercuryEventInfo>();
		}
		CurrLanguageEvent.Clear();
		
		m_bShowEventIcon = false;

        foreach(LiveMercuryEventInfo info in InstanceList.Values)
        {
			CurrLanguageEvent.Add(info);
			m_bShowEventIcon = true;
        }

		m_bShowEventIcon = (InstanceList.Count > 0) ? true : false;
	}
	
	static public List<LiveMercuryEventInfo> GetMercuryEvent()
	{
        return CurrLanguageEvent;
	}
	
	/// <summary>
	/// Requires CurrLanguageEvent to be set first, otherwise the loop throws. Shows the icon if any
	/// event ends after the local clock.
	/// </summary>
	static public bool CheckValidEvent()
	{
		foreach(LiveMercuryEventInfo data in CurrLanguageEvent)
		{
		    if(DateTime.Now < data.Date_end)
		    {
		    	m_bShowEventIcon = true;
		    	return true;
		    }
	    }
		m_bShowEventIcon = false;
	    return false;
	}
	
	
	/// <summary>
	/// Stores the largest EventID among the saved value and current events, so the stored ID never
	/// goes down.
	/// </summary>
	static public void AppendFirstEnter()
	{
		// 현재 이벤트가 결정되지 않았다
		if(CurrLanguageEvent == null)
		{
			SetCurrLanguageEvent();
		}
		
		// 이벤트가 존재하지 않는다
		if(CurrLanguageEvent.Count == 0)
		{
			return;
		}
		
		// 현재 이벤트 정보를 가져온다
		int nEventID = -1;
		
		// 퍼스트 인터넷 정보를 가져온다
		string valEventID = UserInfo.GetFirstEnter(ID_PREFIX);
		if (valEventID != null)
		{
			// 파싱 실패 시에 무시...
			if(int.TryParse(valEventID, out nEventID) == false) {
				if(D.L) { UnityEngine.Debug.LogError("LiveMercuryEventInfo.AppendFirstEnter parse error " + valEventID); } else { };
		   	}
		}
		
		
		// 현재 이벤트는 무시하고 언어에 맞는 이벤트 정보 중에 가장 큰 이벤트ID를 가져오자
		for( int i = 0; i < CurrLanguageEvent.Count; ++i )
		{
			LiveMercuryEventInfo eventInfo = CurrLanguageEvent[i];
			// Starting at -1, or at the saved ID, keeps only a strictly larger ID.
			if( nEventID < eventInfo.EventID )
			{
				nEventID = eventInfo.EventID;
			}
		}
		
		// 이벤트ID가 -1이면 표시하지 않는다...
		if(nEventID == -1)
		{
			return;
		}
		
		// 첫 진입에 이벤트 정보를 등록한다
		UserInfo.Instance.AppendFirstEnter(ID_PREFIX, nEventID.ToString());
    }
    
    //nEventID 가 첫 진입 이벤트 아이디보다 크면 이 안에서 알려줘야 한다는 것이니
    //첫 화면을 띄운다
    
    static public bool CheckFirstEnter()
    {
		// 현재 이벤트가 결정되지 않았다
		if(CurrLanguageEvent == null)
		{
			SetCurrLanguageEvent();
		}
		
		// 이벤트가 존재하지 않는다
		if(CurrLanguageEvent.Count == 0)
		{
			return true;
		}

		string FirstEnter = UserInfo.GetFirstEnter( ID_PREFIX );
		int nEventID = -1;
		if( FirstEnter == null )
		{
			return false;
		}
		
		// 파싱 실패 시에 무시...
		if(int.TryParse(FirstEnter, out nEventID) == false)
		{
			return false;
		}

    	// Any event with a larger ID than the saved one means the first-entry screen is needed.
    	for( int i = 0; i<CurrLanguageEvent.Count; ++i )
    	{
    		LiveMercuryEventInfo eventInfo = CurrLanguageEvent[i];
    		int iEventID = eventInfo.EventID;
    		
    		if( nEventID < iEventID )
    		{
    			return false;
    		}
    		if( nEventID >= iEventID )
    		{
    			continue;
    		}
    	}
		
		return true;
    }
}
