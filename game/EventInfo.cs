using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 소셜플러그인. 이벤트 알림 보상 관리
/// </summary>
public class EventInfo
{
	///////////////////////////////////////////////////
	// 리뷰이벤트
    public const string REVIEW_URL = "http://m.review.example/r?c=4659";

	// 무료 상품 ID
	public const string FREE_PACKAGE_ID = "box_0001_01"; 
	// 스타터 상품 ID
	public const string STARTER_PACKAGE_ID = "box_5001_01"; 
	// 프리미엄 상품 ID
	public const string PREMIUM_PACKAGE_ID = "box_5002_01"; 
	// 노블레스 상품 ID
	public const string NOBLESSE_PACKAGE_ID = "box_5003_01";

	//////////////////////////////////////////////////
	// 패키지 구매 이벤트
	public static string[] EVENT_REVIEW_COMPLETE_LIST = new string[] { "EV_REVIEW_C", "EV_REVIEW_C2" };

	// 프리미엄 상품 레벨
	public const int PREMIUM_PACKAGE_LEVEL = 17;
	// 노블레스 상품 레벨
	public const int NOBLESSE_PACKAGE_LEVEL = 32;
	
	// 스타터팩 구매할인
	public const string EVENT_BUY_STARTER_PACK = "EV_DC1";
	// 모든 패키지 구매 할인
	public const string EVENT_BUY_PACK = "EV_DC2";
	

	// 리뷰 이벤트 보상이 캐쉬가 가능한제..
	public const bool IS_REVIEW_CASH_REWARD = false;

	// 리뷰 완료
	public const string EVENT_REVIEW_COMPLETE = "EV_REVIEW_C2";

	// 첫 구매시 구매보너스 추가
	public const string EVENT_FIRST_BUY_CASH = "EV_PACK1";
	// 스타터팩 50% 할인
	public const string EVENT_STARTER_PACK_DC_START = "EV_PACK2"; 
	// 프리미엄팩 50% 할인
	public const string EVENT_PREMIUM_PACK_DC_START = "EV_PACK3";
	// 노블레스팩 50% 할인
	public const string EVENT_NOBLESSE_PACK_DC_START = "EV_PACK4";

	//////////////////////////////////////////////////
	// 튜토리얼 이벤트

	// 최초 튜토리얼 진입
	public const string TUTORIAL_1 = "EV_TUT_1";
	// 튜토리얼 단계 완료
	public const string TUTORIAL_COMPLETE_1 = "EV_TUT_C_1"; // Region 완료
	public const string TUTORIAL_COMPLETE_2 = "EV_TUT_C_2"; // Area 완료
	public const string TUTORIAL_COMPLETE_3 = "EV_TUT_C_3"; // Spot 완료
	public const string TUTORIAL_COMPLETE_4 = "EV_TUT_C_4"; // Move 완료
	public const string TUTORIAL_COMPLETE_5 = "EV_TUT_C_5"; // Fishing 완료
	// 튜토리얼 전체 완료
	public const string TUTORIAL_COMPLETE_ALL = "EV_TUT_C_A";

	/////////////////////////////////////////////////
	// 경험치 요청 이벤트
	public const string GACHA = "gacha_experience"; // 뽑기
	public const string RETRY = "EV_RETRY"; // 겜블
	public const string SPECIAL_UPGRADE = "special_upgrade_experience"; // 강화파 스페셜

	// LP
	public const string GACHA_TAG = "#Experience_Gacha"; // 뽑기
	public const string RETRY_TAG = "#Experience_Retry"; // 겜블
	public const string SPECIAL_UPGRADE_TAG = "#Experience_UpgradeV2"; // 강화파 스페셜

	public const string RETRY_EXP_ROD_ID = "Ro_0042_01";

	//////////////////////////////////////////////////
	// 추천 아이디 인앱 로그인
	public const string RECOMMAND_HUBLOGIN_BY_INAPP = "rec_hub_by_inapp";
	
	/// <summary>
	/// 이벤트 종료 화면 연출의 클로즈 콜백
	/// </summary>
	private static PopupEventCompleteCamera.DelegateClose s_delEventCompleteClose;
	
	/// <summary>
	/// 이벤트 룰 정의. 1회 실행 or 재시도 가능
	/// </summary>
	static Dictionary<string, int> s_dicEventRule;
	
	/// <summary>
	/// 뽑기 튜토리얼용 화살표 표시인지 체크
	/// </summary>
	public static bool	bShowGachaArrow = false;

	/// <summary>
	/// 뽑기 튜토리얼용 아이템 저장
	/// </summary>
	public static string strGachaKeyItemID = string.Empty;

	/// <summary>
	/// 초기화
	/// </summary>
	public static void Init()
	{
		InitGachaKeyArrow();
	}

	/// <summary>
	/// 화살표 초기화
	/// </summary>
	public static void InitGachaKeyArrow()
	{
		bShowGachaArrow = false;
		strGachaKeyItemID = string.Empty;
	}
	
	/// <summary>
	/// 서버의 이벤트 상태를 로컬로 업데이트. 보통 로그인후에 호출된다
	/// </summary>
	public static void SyncData()
	{
		foreach (FishingKeyValue kv in UserInfo.Data.m_listEventComplete)
		{
			if (D.L)
				Debug.LogWarning("kv.id in list : " + kv.m_strID);

			// Only IDs missing locally are copied from the server; a local value already present
			// is never replaced by the server's.
			if (IsExistEvent(kv.m_strID) == false)
			{
				if (D.L)
					Debug.LogWarning("add id : " + kv.m_strID);

				UserInfo.Instance.AppendFirstEnter(kv.m_strID, kv.m_strValue);
			}
		}
	}

	/// <summary>
	/// 이벤트가 존재 검사
	/// </summary>
	public static bool IsExistEvent(string strEventID)
	{
		// Only a null lookup means absent; any stored value, even an empty one, counts as present.
		if (null == UserInfo.GetFirstEnter(strEventID))
			return false;

		return true;
	}

	/// <summary>
	/// 이벤트 완료 여부
	/// </summary>
	public static bool IsCompletedEvent(string strEventID)
	{
		// Completion is stored under its own key, the event ID plus "_C", so "EV_PACK1" counts as
		// completed once "EV_PACK1_C" exists.
		string endID = strEventID + "_C"; // 이벤트 완료 태그
		if (null == UserInfo.GetFirstEnter(endID))
			return false;

		return true;
	}

	/// <summary>
	/// 이벤트를 시작. 보통 클라이언트에서 특정 조건을 만족하여 실행 된다
	/// </summary>
	public static void StartEvent(string strEventID)
	{
		StartEvent(strEventID, true);
	}

	public static void StartEvent(string strEventID, bool bSend)
	{
		// An event already present is left alone, so the first start time stays and the server is
		// told only once.
		if (IsExistEvent(strEventID) == false)
		{
			UserInfo.Instance.AppendFirstEnter(strEventID, System.DateTime.Now.ToString());
			// Saved before the request, so the local record stays even when the send fails.
			UserInfo.SaveNow();
			
			if (bSend == true)
				SendEvent(strEventID);
		}
	}

	/// <summary>
	/// 진행중인 이벤트를 초기화
	/// </summary>
	public static void ResetEvent(string strEventID)
	{
		UserInfo.Instance.RemoveFirstEnter(strEventID);
	}

	/// <summary>
	/// 이벤트를 끝냄. 보통 보상화면 진입시 호출된다
	/// </summary>
	public static void EndEvent(string strEventID)
	{
		UserInfo.Instance.AppendFirstEnter(strEventID + "_C", System.DateTime.Now.ToString());
		UserInfo.SaveNow();
		
		// The server receives the "_C" completion ID, not the bare event ID.
		SendEvent(strEventID + "_C");
	}

	/// <summary>
	/// 이벤트 시작 시간 얻기
	/// </summary>
	private static bool GetEventStartDateTime(string strEventID, out System.DateTime dateTime)
	{
		string endEventID = strEventID + "_C";
		dateTime = System.DateTime.Today;
		
		// A completed event is rejected before its start record is even checked.
		if (true == IsExistEvent(endEventID))
		{
			if (D.L)
				Debug.LogWarning("Already complete event." + endEventID);
			
			return false;
		}
		if (false == IsExistEvent(strEventID))
		{
			return false;
		}
		
		string strDate = UserInfo.GetFirstEnter(strEventID);
		if (System.DateTime.TryParse(strDate, out dateTime) == false)
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// 이벤트 종료 시간 얻기
	/// </summary>
	public static bool GetEventEndDateTime(string strEventID, out System.DateTime dateTime)
	{
		/// 이미 시작 했는지 체크
		string strEndEventKey = strEventID + "_C";
		dateTime = System.DateTime.Today;
		
		if (IsExistEvent(strEventID) == false)
			return false;
		// Once the "_C" key exists the offer has ended, so no end time is given.
		if (IsExistEvent(strEndEventKey))
			return false;
		
		/// 끝나는 시간을 계산
		string strDate = UserInfo.GetFirstEnter(strEventID);
		System.DateTime startDate = System.DateTime.Today;
		// The start time was written with DateTime.Now.ToString(), so text that TryParse cannot
		// read gives false rather than an end time.
		if (System.DateTime.TryParse(strDate, out startDate) == false)
		{
			return false;
		}
		
		// Offer length runs from the stored start time: "EV_PACK1" lasts 3 days and the pack
		// discounts last 2, so a start at 10:00 on day 1 ends at 10:00 on day 4 or day 3.
		switch (strEventID)
		{
		case EVENT_FIRST_BUY_CASH : dateTime = startDate.AddDays(3.0d); break;
		case EVENT_STARTER_PACK_DC_START : dateTime = startDate.AddDays(2.0d); break;
		case EVENT_PREMIUM_PACK_DC_START : dateTime = startDate.AddDays(2.0d); break;
		case EVENT_NOBLESSE_PACK_DC_START : dateTime = startDate.AddDays(2.0d); break;
		default : 
			if (D.L)
				Debug.LogError("EventID error. " + strEventID);
			break;
		}
		
		return true;
	}
	
	/// <summary>
	/// 서비스로 이벤트 발송
	/// </summary>
	public static void SendEvent(string strEventID)
	{
		FishingReqEventReward req = new FishingReqEventReward();
		req.m_strEventID = strEventID;
		req.m_bDoNotSessionClear = true;
		PhpManager.Instance.SendRequest(req, (FishingResEventReward res) =>
		{
			// 특정 트리거 이벤트 처리
			if (res.IsReturnFail == false)
			{
				if (D.L)
					Debug.LogWarning("FishingReqEventReward ReturnCode_Success");
				
				// The review page opens only when the exact ID "EV_REVIEW_C2" is sent and the
				// server reports success.
				if (strEventID == EventInfo.EVENT_REVIEW_COMPLETE)
				{
					PluginManager.Instance.OpenURL(REVIEW_URL);
				}
			}
			else if (res.m_iReturnCode == -4)
			{
				if (D.L)
					Debug.LogWarning("FishingReqEventReward ReturnCode_Fail_AlreadyExists, id=" + req.m_strEventID);
			}
			else
			{
				// Any other failure shows the protocol error to the player and skips the success
				// handling.
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
		});
	}

	/// <summary>
	/// 이벤트 종료 UI 팝업 띄우기
	/// </summary>
	public static void ShowEventComplete(string strItemId)
	{
		PopupEventCompleteCamera popup = PopupEventCompleteCamera.Instantiate();
		
		string strName = Localization.Get(strItemId);
		string strDesc = Localization.Get("#EventComplete", strName);
		string strTitle = string.Empty;
		
		popup.Init(strItemId, "#DailyBonusSuccessTitle", strDesc, strTitle);
		popup.m_delClose = delegate()
		{
		};
		
		popup.Show();
	}
}
