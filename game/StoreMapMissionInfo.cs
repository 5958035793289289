/*
 * Holds client-side static state for the store, maps and missions. LowPriceStoreData builds one
 * low-price in-app offer from a server JSON response, later refreshes only its purchase counts,
 * and drives a NEW mark by comparing the offer end time with the one saved in UserInfo. MapEnvData
 * and WeatherData are fixed tables for scene, camera, light and rain timing. MapInfo works out
 * world and location indices from fixed character positions in map IDs and file names, and decides
 * map tickets from first-enter records, user level and fish-book grades. MissionInfo copies a
 * mission response into three-slot arrays, and CheckMissionFish must pick a slot before
 * UpdateGotFish marks it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

#region Event
/// <summary>
/// Static holder for the low-price offer, keyed by product ID; after a full Parse it holds exactly
/// the one offer just read.
/// </summary>
public class LowPriceStoreData
{
	//Property
	static Dictionary<string, DailyStoreInfo> m_dicLowPriceStoreInfo = new Dictionary<string, DailyStoreInfo>();
	public static Dictionary<string, DailyStoreInfo> LowPriceStoreInfo { get { return m_dicLowPriceStoreInfo; } }

	/// <summary>
	/// UserInfo first-enter key under which the last acknowledged offer end time is stored as text.
	/// </summary>
	static string LowPriceNew = "LowPriceNewMark";
	/// <summary>
	/// Set only by CheckNew; read by the UI to show or hide the NEW mark.
	/// </summary>
	public static bool IsNew { get; private set; }

    public static string BannerURL { get; set; }

	//Method
	static void Clear()
	{
		m_dicLowPriceStoreInfo.Clear();
        // Reset with the entries; a full Parse fills it again from banner_url.
        BannerURL = string.Empty;

	}
	static void Add(DailyStoreInfo info)
	{
		if (info == null) return;

		if(m_dicLowPriceStoreInfo.ContainsKey(info.m_strID)) return;
		m_dicLowPriceStoreInfo.Add(info.m_strID, info);
	}

	/// <summary>
	/// Does nothing when the response has no inapp_low_price. With bUpdate it only copies
	/// limit_count and left_count into the entry whose ID matches product_id, and an unknown ID is
	/// ignored. Without bUpdate it discards the old offer and builds a new one, then re-evaluates
	/// the NEW mark.
	/// </summary>
	public static void Parse(JSONObject jres, bool bUpdate = false)
	{
		if (jres.IsExists("inapp_low_price"))
		{
			JSONObject jobj = jres["inapp_low_price"];
			if (D.L) Debug.Log(string.Format("InappLowPrice {0}", jobj.ToString()));
			if (bUpdate)
			{
				int nLimitCount = jobj["limit_count"].safeInt;
				// left_count goes into m_iCurBuyCount, so that field holds remaining purchases,
				// which IsActive requires to be above zero.
				int nCurCount = jobj["left_count"].safeInt;
				string strID = jobj["product_id"].safeStr;
				DailyStoreInfo info;
				if (m_dicLowPriceStoreInfo.TryGetValue(strID, out info))
				{
					info.m_iLimitBuyCount = nLimitCount;
					info.m_iCurBuyCount = nCurCount;
					m_dicLowPriceStoreInfo[strID] = info;
				}
			}
			else
			{
				// Emptied before the new offer is built, so no entry from an earlier offer
				// survives a full parse.
				Clear();
				DailyStoreInfo info = new DailyStoreInfo();

				info.m_strID = jobj["product_id"].safeStr;
				info.m_iLimitBuyCount = jobj["limit_count"].safeInt;
				info.m_iCurBuyCount = jobj["left_count"].safeInt;
				info.m_strPrice_EN = jobj["price_en"].safeStr;
				info.m_strPrice_KO = jobj["price_ko"].safeStr;
				info.m_strPrice_JP = jobj["price_jp"].safeStr;
                string strTime = jobj["change_time"].safeStr;
                // Parsed with the current culture's date rules; a string Convert.ToDateTime cannot
                // read throws out of Parse after Clear has already emptied the dictionary.
                info.m_dateEnd = Convert.ToDateTime(strTime);

				info.m_listItemInfo.Clear();

				foreach (JSONObject jitem in PhpManager.safeList(jobj["item_list"]))
				{
					DailyStoreItemInfo itemInfo = new DailyStoreItemInfo();

					itemInfo.m_strItemID = jitem["id"].safeStr;
					itemInfo.m_iNumber = jitem["count"].safeInt;
					itemInfo.m_strIconName = jitem["icon"].safeStr;
					itemInfo.m_eType = DAILYSTORE_ITEMTYPE.NONE;

					//캐쉬
					if (itemInfo.m_strItemID.Contains("Ie_9999_01".Substring(0, 7)))
					{
						info.m_iCash = itemInfo.m_iNumber;
						info.m_strIcon = itemInfo.m_strIconName;
					}
					else if (itemInfo.m_strItemID == "Ie_9998_01") itemInfo.m_eType = DAILYSTORE_ITEMTYPE.GOLD;
					else if (itemInfo.m_strItemID == "Ie_9996_01") itemInfo.m_eType = DAILYSTORE_ITEMTYPE.ENERGE;
					else if (itemInfo.m_strItemID == "Ie_0003_01") itemInfo.m_eType = DAILYSTORE_ITEMTYPE.GOLDKEY;
					else if (itemInfo.m_strItemID == "Ie_0002_01") itemInfo.m_eType = DAILYSTORE_ITEMTYPE.SILVERKEY;

					// Every item is listed, including cash entries and IDs that match no known
					// type (left as NONE), so IsActive counts them too.
					info.m_listItemInfo.Add(itemInfo);
				}
				Add(info);

                BannerURL = jobj["banner_url"].safeStr;

				// Runs only after Add, because CheckNew reads the end time of the entry just
				// stored.
				CheckNew();
			}
		}
	}

	//해당 정보가 유효한지 체크.
	public static bool IsActive()
	{
		// True if any entry has at least one item and a remaining count above zero; an empty
		// dictionary gives false.
		int nCount = m_dicLowPriceStoreInfo.Count;
		if (nCount > 0)
		{
			foreach (var item in m_dicLowPriceStoreInfo)
			{
				DailyStoreInfo info = item.Value;
				if (info.m_listItemInfo.Count > 0 && info.m_iCurBuyCount > 0) return true;
			}
		}
		return false;
	}

	//NEW표시 체크.
	static void CheckNew()
	{
		// A missing or empty saved value means the offer was never acknowledged, so the mark
		// shows.
		string strPrevDay = UserInfo.GetFirstEnter(LowPriceNew);
		if (strPrevDay == null || strPrevDay.Length == 0)
		{
			IsNew = true;
			return;
		}

		DateTime? endTime = GetEndTime();
		// Without an offer there is nothing to flag.
		if(!endTime.HasValue) 
		{ 
			IsNew = false;
			return;
		}
		// The saved text is read back as a date and compared with the current end time, so a new
		// change_time from the server turns the mark on again.
		DateTime? savedTime = Convert.ToDateTime(strPrevDay);
		if(savedTime != endTime || savedTime.HasValue != endTime.HasValue)
		{
			IsNew = true;
			return;

		}

		IsNew = false;

	}

	//NEW표시 업데이트.
	public static void UpdateNewMarkUI()
	{
		// Saves the current end time as acknowledged, then reruns CheckNew against the value just
		// stored and refreshes the world-map bottom UI; it does nothing without an offer.
		if (IsNew)
		{
			var endTime = GetEndTime();
			if(endTime.HasValue)
			{
				// ToString on the nullable gives the DateTime text in the current culture, the
				// same text CheckNew later reads with Convert.ToDateTime.
				UserInfo.Instance.AppendFirstEnter(LowPriceNew, endTime.ToString());
				CheckNew();
				WorldMapBottomUI.Instance.UpdateNewMark();
			}
		}
	}

	public static int Count()
	{
		return m_dicLowPriceStoreInfo.Count;
	}

	public static DailyStoreInfo GetFirstItem()
	{
		if (m_dicLowPriceStoreInfo.Count <= 0) return null;

		// Dictionary order decides which entry comes first; after a full Parse there is only one
		// entry.
		return m_dicLowPriceStoreInfo.First().Value;
	}

	public static DateTime? GetEndTime()
	{
		DailyStoreInfo info = GetFirstItem();

		if (info == null) return null;

		return info.m_dateEnd;
	}

	public static string GetInAppPrice()
	{
		// Starts from the server price for the language option, then uses PluginManager's price
		// for the product ID; on the Lebi path a non-empty store formatted string replaces it and
		// a localized label is appended.
		if (m_dicLowPriceStoreInfo.Count <= 0) return string.Empty;
		
		DailyStoreInfo info = m_dicLowPriceStoreInfo.First().Value;

		if (info == null) return string.Empty;

		string strPrice = " ";

		switch (OptionInfo.eLanguage)
		{
			case LANGUAGE_OPTION.EN_KO: strPrice = info.m_strPrice_KO; break;
			case LANGUAGE_OPTION.EN_JP: strPrice = info.m_strPrice_JP; break;
			default: strPrice = info.m_strPrice_EN; break;
		}
		strPrice = PluginManager.GetInAppPrice(info.m_strID, strPrice);
		if (InAppCallBack.IsLebi)
		{
			ItemList itemList = PluginManager.FindInAppItem(info.m_strID);

			if (itemList != null && itemList.formattedString.Length > 0)
				strPrice = itemList.formattedString;

			strPrice += " " + Localization.Get("#S7_Lebi");
		}

		return strPrice;
	}
}

/// <summary>
/// Fixed scene names, camera poses, light colours and intensities, and camera distance and FOV
/// limits.
/// </summary>
public class MapEnvData
{
	public static readonly string[] strMap = new string[1] { "feb_scene003" };
	public static readonly string[] strBoat = new string[1] { "feb_sky003_boat" };
	//
	public static readonly Vector3 vMainCamInitRot = new Vector3(30f, 0f, 0f); 
	public static readonly Vector3 vMainCamInitPos = new Vector3(0f, 4f, 0f);
	public static readonly Vector3 vMainCamLandingRot = new Vector3(81.328f, 0f, 0f);
	public static readonly Vector3 vMainCamLandingPos = new Vector3(0f, 4.152f, 5.716f);
	//
	public static readonly Vector3 vFishDefaultPos = new Vector3(0f, -3f, 10f);
	//
	public static readonly float fLandingLightIntensity = 7f;
	public static readonly float fLandingLightRange = 3.5f;
	//
	public static readonly Vector3 vLightPos = new Vector3(2f, 3.76f, -0.93f);
	public static readonly Vector3 vLightRot = new Vector3(33f, 0, 0);
	//
	public static readonly Color[] vMainLightColor = new Color[] { new Color(0.88235f, 0.93333f, 0.92156f, 1f),
																				new Color(0.66470f, 0.39372f, 0.29666f, 1f),
																				new Color(0.17843f, 0.19764f, 0.25529f, 1f) };
	/// <summary>
	/// Three intensities, the same count as the three main and lotus light colours.
	/// </summary>
	public static readonly float[] fMainLightIntensity = new float[] { 1.7f, 4f, 7f };
	public static readonly Color[] vLotusLightColor = new Color[] { new Color(0.88235f, 0.93333f, 0.92156f, 1f),      
																					  new Color(0.78823f, 0.45098f, 0.65098f, 1f), 
																					  new Color(0.38431f, 0.41568f, 0.63921f, 1f) };
	//Night
	public static readonly Color[] vLightningColor = new Color[] { new Color(0.392f, 0.392f, 0.392f, 1f),     //100 100 100
																			new Color(0.392f, 0.392f, 0.392f, 1f),  //100 100 100  
																			new Color(0.792f, 0.792f, 0.792f, 1f),   //202 202 202
																			new Color(0.392f, 0.392f, 0.392f, 1f)  }; //100 100 100
	//
	public static readonly float[] fDirMapAlpha = new float[] { 1f, 0.75f, 0.95f, 0.75f, 0.75f, 0.75f, 0.75f, 0.75f };
	//Camera
	public const float fFishPosMaxX = 3.9f;

	public const float fCamHorzMaxCW = 5.007409f;
	public const float fHorzMaxPosX = .655578f;
	public const float fCamHorzMaxCCW = 355.0197f;
	public const float fHorzMinPosX = -1.179421f;

	public const float fFOV = 60;            // Main FOV
	public const float fZoomFOV = 27;        // Fish List Image Caputre FOV
	public const float fInGameZoomFOV = 37f;
	public const float fCastZoomFOV = 40f;
	public const float fLandingZoomFOV = 40f;
	public const float fIntroZoomFOV = 12;

	public const float fMapMinDist = 5f;
	public const float fMapMaxDist = 10.5f;

	public const float fStrugglingDist = 9f;
	public const float fLandingDist = 4.5f;
	//
	public static Vector3 vCurrMoonPos = Vector3.zero;
}

#region Weather
/// <summary>
/// Rain start tables. Each hour array holds six hours 4 apart and each minute array holds 25 to 50
/// in steps of 5; the four hour arrays together cover every hour 0 to 23 exactly once.
/// </summary>
public class WeatherData
{
	public static readonly int[] n1stRainHour = new int[] { 0, 4, 8, 12, 16, 20 };
	public static readonly int[] n1stRainMinute = new int[] { 25, 30, 35, 40, 45, 50 };
	public static readonly int[] n2ndRainHour = new int[] { 1, 5, 9, 13, 17, 21 };
	public static readonly int[] n2ndRainMinute = new int[] { 25, 30, 35, 40, 45, 50 };
	public static readonly int[] n3rdRainHour = new int[] { 2, 6, 10, 14, 18, 22 };
	public static readonly int[] n3rdRainMinute = new int[] { 25, 30, 35, 40, 45, 50 };
	public static readonly int[] n4thRainHour = new int[] { 3, 7, 11, 15, 19, 23 };
	public static readonly int[] n4thRainMinute = new int[] { 25, 30, 35, 40, 45, 50 };
}
#endregion

#region Map - change into MapLocInfo to MapInfo
public class MapInfo
{
	private static MapInfo s_instance = null;
	/// <summary>
	/// Created on first access. The ticket and popup members need this instance, while map lookups
	/// are static.
	/// </summary>
	public static MapInfo Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new MapInfo();
			}
			return s_instance;
		}
	}

	public const int TotalLocationCnt = 7;

	public static string m_strLastLeaveMapID = string.Empty;
	//
	static MapData m_dataMap = null;

	public static MapData currentMap
	{
		get
		{
			// Falls back to the default map until m_strMapID is set; an ID that GameData.GetMap
			// cannot find leaves it null, so the next read reloads the default.
			if (m_dataMap == null) m_dataMap = GameData.GetMap(FishDefData.DefaultMapID);
			return m_dataMap;
		}
	}

	public static WorldMapIdxType m_eWorldIdx = WorldMapIdxType.Unknown;
	public static MapLocIdxType m_eLocIdx = MapLocIdxType.Unknown;

	static List<MapData> m_listGeneralMap = new List<MapData>();

	//외부에서는 리스트에 대한 수정 불가.
	public static List<MapData> ListGeneralMap
	{
		get
		{
			// The shared list is rebuilt on every read, so a reference a caller keeps changes on
			// the next access. Maps with a location index above 3 are dropped, and the rest are
			// sorted by ID with string.CompareTo.
			m_listGeneralMap.Clear();

			foreach (MapData m in GameData.ListMap)
			{
				int nLocIdx = MapInfo.GetLocIdx(m.m_strID);
				if (nLocIdx > 3) continue; //Loc_04는 현재 붕어대회맵으로 제외.
				m_listGeneralMap.Add(m);
			}
			m_listGeneralMap.Sort((MapData data1, MapData data2) => data1.m_strID.CompareTo(data2.m_strID));
			return m_listGeneralMap;
		}
	}

	public static string m_strMapID
	{
		set
		{
			// Must be assigned before Init, because IsGuildArea inside Init reads currentMap,
			// which returns this field.
			m_dataMap = GameData.GetMap(value);
			Init(m_dataMap);
		}
	}

	static void Init(MapData data)
	{
		// An unknown map keeps the previous world and location indices.
		if (data == null) return;

		string strMapId = data.m_strID;

		if (IsGuildArea == false)
		{
			m_eWorldIdx = (WorldMapIdxType)MapInfo.GetMapIdx(strMapId);
			m_eLocIdx = (MapLocIdxType)MapInfo.GetLocIdx(strMapId);

		}
		else
		{
			//길드허브에서는 무시.
			m_eWorldIdx = WorldMapIdxType.Unknown;
			m_eLocIdx = MapLocIdxType.Unknown;
		}
	}

	/// <summary>
	/// Turns a 0–255 channel into Unity's 0–1 range; C(255) is 1 and C(134) is about 0.525.
	/// </summary>
	private static float C(int i)
	{
		return i / 255f;
	}

	/// <summary>
	/// Minimum grade CheckHigherGradeA requires of each recorded fish.
	/// </summary>
	public static int Condition_MapOpenByFishBook = 4;
	static Color ColorMapTextDefault = new Color(C(134), C(171), C(196));
	/// <summary>
	/// Indexed by the map number in the ID minus one, as GetMapTextColor computes it.
	/// </summary>
	static Color[] MapTextColors = 
		new Color[7] { 
			new Color(C(0), C(239), C(206)),   //Map1
			new Color(C(237), C(221), C(108)), //Map2
			new Color(C(152), C(179), C(237)), //Map3
			new Color(C(231), C(164), C(87)),  //Map4
			new Color(C(0), C(241), C(138)),   //Map5
			new Color(C(165), C(254), C(132)), //Map6
			new Color(C(99), C(228), C(255))   //Map7
		};
	static char[] m_separator = new char[] { '_' };

	#region FishBook By Ticket
	const string TICKET_BY_FISHBOOK = "MapTicketByFishBook";
	const string EXCHANGE_ACTION = "map_open_by_fishbook";
	public class MapFishRecord
	{
		public bool m_bNeedReqTicket = false;
		public string m_strMapID;
		public Dictionary<string, float> m_dicRecord = null;
	}

	/// <summary>
	/// Stores the ticket string under one fixed first-enter key and records an event under the
	/// ticket string, timed by UnityUtil.GetLeftTimeDateStr(0).
	/// </summary>
	public void AddTicketByFishBook(string strMapTicket)
	{
		if (D.L) Debug.Log("AddTicketByFishBook = " + strMapTicket);
		//
		UserInfo.Instance.AppendFirstEnter(TICKET_BY_FISHBOOK, strMapTicket); //해당 MapID + L 의 경우는 아직 습득 전.
		UserInfo.Instance.AppendEvent(strMapTicket, UnityUtil.GetLeftTimeDateStr(0));  //유효 기간을 체크를 위한 데이터 추가.
	}
	/// <summary>
	/// Tickets whose text contains this marker are not yet exchanged; HasTicket also checks map ID
	/// + marker.
	/// </summary>
	const string NOT_USED_TIKCET_WORD = "/1"; //교환 안된 티켓에 대해서는 "/" + (CondtionValue) 이후 + "/" + 사용 (IsUsed)
	
	public bool IsExistNotUsedTicket()
	{
		string tikcet = GetTicketByFishBook();
		if (tikcet == null) return false;
		// No stored ticket gives false.
		return tikcet.Contains(NOT_USED_TIKCET_WORD);
	}



	public string GetTicketByFishBook()
	{
		return UserInfo.GetFirstEnter(TICKET_BY_FISHBOOK);
	}

	public void SendNewMapConfirm(string strOldEventId)
	{
		//FirstEnter에 도감조건 충족시 "/5"와 같은 형태로 등록됨.
		string strNewEventId = strOldEventId.Replace(NOT_USED_TIKCET_WORD, string.Empty);

		FishingReqEventKeyExchange req = new FishingReqEventKeyExchange();

		req.m_strOldEventID = strOldEventId;
		req.m_strNewEventID = strNewEventId;
		req.m_strAction = EXCHANGE_ACTION;

		// Input stays locked until the response arrives and is unlocked first on both the error
		// and success paths.
		UIManager.SafeLockInput();
		PhpManager.Instance.SendRequest(req, (res) =>
		{
			UIManager.SafeUnlockInput();
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			else
			{
				// The server's new ID is stored through the same fixed key, so
				// IsExistNotUsedTicket sees the exchanged form from now on.
				AddTicketByFishBook(res.m_strNewEventID);
			}
		});
	}

	PopupFishBookMapRewardCamera m_popupMapReward = null;
	public void CheckAndShowNewMap()
	{
		// A popup already created by this instance blocks another one.
		if (m_popupMapReward != null) return;

		string tikcet = UserInfo.GetFirstEnter(TICKET_BY_FISHBOOK);
		if (tikcet != null && tikcet.Contains(NOT_USED_TIKCET_WORD))
		{
			//FirstEnter에 도감조건 충족시 "/5"와 같은 형태로 등록됨.
			string str = tikcet.Replace(NOT_USED_TIKCET_WORD, string.Empty);

			m_popupMapReward = PopupFishBookMapRewardCamera.Instantiate();
			m_popupMapReward.Init(tikcet, str);
			m_popupMapReward.ShowRequest();
		}
	}

	#endregion

	#region Method
	public static Color GetMapTextColor(string strMapId)
	{
		MapData data = GameData.GetMap(strMapId);
		if (data == null) return ColorMapTextDefault;

		int nIdx = 0;
		// Characters 2–5 of the ID give the map number; "M_0003_01" gives 3 and colour index 2. A
		// failed parse leaves 0, and Max keeps "0000" at index 0.
		int.TryParse(strMapId.Substring(2, 4), out nIdx);
		nIdx = Mathf.Max(0, nIdx - 1);

		// Map numbers above 7 fall back to the default colour.
		if (nIdx >= MapTextColors.Length) return ColorMapTextDefault;

		return MapTextColors[nIdx];
		
	}

	public static int GetCurrentMapIdx()
	{
		return GetMapIdx(currentMap.m_strID);
	}
	public static int GetCurrentLocIdx()
	{
		return GetLocIdx(currentMap.m_strID);
	}
	
	public static int GetMapIdx(string strMapId)
	{
		MapData data = GameData.GetMap(strMapId);
		if (data == null) return 0;

		int nRes = 0;
		// Characters 2–5 of the file name, for example "0007" giving 7; an unknown map or
		// unreadable digits give 0.
		int.TryParse(data.m_strFileName.Substring(2, 4), out nRes);
		return nRes;
	}
	public static int GetLocIdx(string strMapId)
	{
		MapData data = GameData.GetMap(strMapId);
		if (data == null) return 0;

		int nRes = 0;
		// Characters 7–8 of the file name; the same 0 fallback as GetMapIdx.
		int.TryParse(data.m_strFileName.Substring(7, 2), out nRes);
		return nRes;
	}
	//
	public static int GetCurrentWaterID()
	{
		int nIdx = GetCurrentMapIdx();
		int res = nIdx;
		// Maps 5 and 6 borrow the water of maps 1 and 4, and map 7 uses 1 in location 4 and 3
		// elsewhere; every other index is its own water ID.
		switch (nIdx)
		{
			//맹그로브와 갯벌은 수환정보가 없음.
			case 5: res = 1; break; //갯벌
			case 6: res = 4; break; //맹그로브
			case 7:
				if (GetCurrentLocIdx() == 4)
				{
					res = 1; //대회시 갯벌수환
				}
				else
				{
					res = 3; //해안선 수환
				}
				break;
		}

		return res;
	}

	#region Map Ticket Check
	/// <summary>
	/// 정식오픈 맵중 티켓 얻을 수 있는 맵이 있는지 체크.
	/// </summary>
	public static bool GetObtainableTicketInfo(out string strGradeALastMapID)
	{
		bool bCheckHasTicket = true;
		MapData mapData = null;
		// Walks the general maps in ID order while the player holds each one's ticket and
		// remembers the last. For example, with tickets for the first two maps but not the third,
		// the second map's successor is checked. If the first map has no ticket, the result is
		// false.
		foreach(MapData m in MapInfo.ListGeneralMap)
		{
			bCheckHasTicket = HasTicket(m.m_strID);
			if (bCheckHasTicket == false) break;

			//마지막 맵 저장.
			mapData = m;
		}

		// The out value has to be assigned before the false return below.
		strGradeALastMapID = string.Empty;
		//
		if(mapData != null)
			return CheckObtainableTicket(mapData.m_strID, null, out strGradeALastMapID);

		return false;
	}

	/// <summary>
	/// 도감 물고기 중 해당 지역을 오픈하기 위한 특정 기준 등급 이상의 물고기가 있는지 체크. (하나라도 없을경우 false)
	/// </summary>
	/// <param name="strDontCheckFishID">기존 값 체크시 제외할 FishID. (null이면 체크 안함.)</param>
	/// <param name="dicFishRecord">체크 할 Dic</param>
	static bool CheckHigherGradeA(string strDontCheckFishID, Dictionary<string, float> dicFishRecord)
	{
		// A null dictionary gives false, while an empty one gives true because the loop never
		// runs.
		if (dicFishRecord == null) return false;

		bool bHoldHigherGrade = true;
		foreach (string s in dicFishRecord.Keys)
		{
			if (strDontCheckFishID != null && strDontCheckFishID.CompareTo(s) == 0) continue;

			// Any non-excluded fish whose grade from its record value is below
			// Condition_MapOpenByFishBook fails the whole check.
			int nGrade = GameData.GetFishGrade(s, dicFishRecord[s]);

			if (nGrade < MapInfo.Condition_MapOpenByFishBook)
			{
				bHoldHigherGrade = false;
				break;
			}
		}

		return bHoldHigherGrade;

	}

	public static bool IsExistNextMap(string strMapID)
	{
		string nextMapID = GetNextMapID(strMapID);
		if (nextMapID == string.Empty) return false;

		return true;
	}

	public static string GetNextMapID(string strMapID)
	{
		string nextMapID = string.Empty;
		// The search starts at index 1, so the first map in ListMap is never returned as a
		// successor; the first map whose pre-open ID matches wins.
		for (int i = 1; i < GameData.ListMap.Count; ++i)
		{
			if (GameData.ListMap[i].m_strPreOpenMapID.CompareTo(strMapID) == 0)
			{
				nextMapID = GameData.ListMap[i].m_strID;
				break;
			}
		}

		// A locked successor is reported as having none.
		if (LiveServiceInfo.ListMapLock.Contains(nextMapID)) return string.Empty;

		return nextMapID;
	}
	/// <summary>
	/// // strMapID의 다음 맵을 열 수 있는지 체크.
	/// </summary>
	/// <param name="strDontCheckFishID">제외할 FishID. null입력 혹은 공백 입력시 전체를 검색함.</param>
	/// <param name="strGradeALastMapID">모든 맵이 A등급(조건조정은 상수로.)일 경우 마지막 맵 strMapID가 들어감.</param>
	public static bool CheckObtainableTicket(string strMapID, string strDontCheckFishID, out string strGradeALastMapID)
	{
		strGradeALastMapID = string.Empty;

		//마지막 정식 오픈 맵에서 에러 발생 방지.

		string nextMapID = GetNextMapID(strMapID);
		// There is nothing to unlock when the successor is locked or its ticket is already held.
		if (LiveServiceInfo.ListMapLock.Contains(nextMapID) || HasTicket(nextMapID)) return false;

		Dictionary<string, float> dicCheckedFishRecord = FishBookInfo.Instance.GetMapFishRecordForNextMap(strMapID);

		bool bHasHigherGrade = CheckHigherGradeA(strDontCheckFishID, dicCheckedFishRecord);
		// The out value names strMapID only when the check passes; otherwise it stays empty.
		if (bHasHigherGrade) strGradeALastMapID = strMapID;
		
		return bHasHigherGrade;
	}

	public static bool HasTicket(string strMapId)
	{
		bool bHasTicket = false;
		
		string strNotUsedTikcet = strMapId + NOT_USED_TIKCET_WORD;

		// 이벤트를 통한 획득 체크.
		if (UserInfo.GetFirstEnter(strMapId) != null || UserInfo.GetFirstEnter(strNotUsedTikcet) != null) bHasTicket = true;
		else
		{
			// 유저레벨을 통한 획득 체크.
			if (GameData.IsMap(strMapId))
			{
				MapData data = GameData.GetMap(strMapId);
				// Otherwise level decides: for example, level 12 against a required 12 passes, and
				// 11 does not.
				if (data != null && UserInfo.Data.m_iLevel >= data.m_iRequiresLevel) bHasTicket = true;
			}
		}

		return bHasTicket;
	}

	#endregion

	/// <summary>
	/// These read m_eWorldIdx, which Init sets only when m_strMapID is assigned; before that they
	/// are false even though currentMap returns the default map.
	/// </summary>
	public static bool IsMap1 { get { return m_eWorldIdx == WorldMapIdxType.Idx1; } }
	public static bool IsMap2 { get { return m_eWorldIdx == WorldMapIdxType.Idx2; } }
	public static bool IsMap3 { get { return m_eWorldIdx == WorldMapIdxType.Idx3; } }
	public static bool IsMap4 { get { return m_eWorldIdx == WorldMapIdxType.Idx4; } }
	public static bool IsMap5 { get { return m_eWorldIdx == WorldMapIdxType.Idx5; } }
	public static bool IsMap6 { get { return m_eWorldIdx == WorldMapIdxType.Idx6; } }
	public static bool IsMap7 { get { return m_eWorldIdx == WorldMapIdxType.Idx7; } }
	public static bool IsMap8 { get { return m_eWorldIdx == WorldMapIdxType.Idx8; } }
	public static bool IsMap9 { get { return m_eWorldIdx == WorldMapIdxType.Idx9; } }
	public static bool IsMap10 { get { return m_eWorldIdx == WorldMapIdxType.Idx10; } }

	/// <summary>
	/// Reads currentMap, so it can load the default map.
	/// </summary>
	public static bool IsGuildArea { get { return IsGuildArea1 | IsGuildArea2; } }
	public static bool IsGuildArea1 { get { return currentMap.m_strID.CompareTo("M_0000_01") == 0; } }
	public static bool IsGuildArea2 { get { return currentMap.m_strID.CompareTo("M_0000_02") == 0; } }


	//현재 붕어대회 맵은 Loc_04로 진행하기 때문에 IsContest 멤버처럼 처리.
	public static bool IsContest { get { return m_eLocIdx == MapLocIdxType.Idx4; } }

	//추가적인 게임 로직(수질정화제 등)이 들어가면서 처리가 바뀜.
	public static bool IsSeaWater { get { return IsMap1 || IsMap3 || IsMap5 || (IsMap7 && !IsContest); } }
	/// <summary>
	/// Map 7 is fresh water only at contest location 4, the reverse of IsSeaWater; maps 8–10 and
	/// the guild areas fall in neither group.
	/// </summary>
	public static bool IsFreshWater { get { return IsMap2 || IsMap4 || IsMap6 || (IsMap7 && IsContest); } }

	public static bool CheckGuildMap1(string strMapID) { return strMapID.CompareTo("M_0000_01") == 0; }
	public static bool CheckGuildMap2(string strMapID) { return strMapID.CompareTo("M_0000_02") == 0; }
	public static bool CheckMap1(string strMapID) { return strMapID.Contains("M_0001"); }
	public static bool CheckMap2(string strMapID) { return strMapID.Contains("M_0002"); }
	public static bool CheckMap3(string strMapID) { return strMapID.Contains("M_0003"); }
	public static bool CheckMap4(string strMapID) { return strMapID.Contains("M_0004"); }
	public static bool CheckMap5(string strMapID) { return strMapID.Contains("M_0005"); }
	public static bool CheckMap6(string strMapID) { return strMapID.Contains("M_0006"); }
	public static bool CheckMap7(string strMapID) { return strMapID.Contains("M_0007"); }
	public static bool CheckMap8(string strMapID) { return strMapID.Contains("M_0008"); }
	public static bool CheckMap9(string strMapID) { return strMapID.Contains("M_0009"); }
	public static bool CheckMap10(string strMapID) { return strMapID.Contains("M_0010"); }
	/// <summary>
	/// Unlike IsSeaWater, this counts every map 7 ID as sea water regardless of location, and guild
	/// map 2 as sea while guild map 1 is fresh.
	/// </summary>
	public static bool CheckSeaWater(string strMapID) { return CheckMap1(strMapID) || CheckMap3(strMapID) || CheckMap5(strMapID) || CheckMap7(strMapID) || CheckGuildMap2(strMapID); }
	public static bool CheckFreshWater(string strMapID) { return CheckMap2(strMapID) || CheckMap4(strMapID) || CheckMap6(strMapID) || CheckGuildMap1(strMapID); }

	#endregion
}
#endregion

#region Mission Info
/// <summary>
/// Static state of the current mission: three target fish, their caught flags, and the slot last
/// matched by CheckMissionFish.
/// </summary>
public class MissionInfo
{
	public const int GOLD_EVENT_ID = 1000;                                 //황금물고기 미션 event_id
	public const int SPECIAL_MISSION_ID = 1001;				//특정맵 미션 event_id
	private static MissionInfo sInstance;
	//
	private static FishingResMissionFish m_resData;

	/// <summary>
	/// First-enter key that marks the mission intro as done.
	/// </summary>
	private static string TutKeyword = "EV_TIMELIMIT";

	public static MissionInfo Instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = new MissionInfo();
			}
			return sInstance;
		}
	}

	/// <summary>
	/// 해당 미션가드로 인한 맵 이동제한.
	/// </summary>
	public static bool m_bLockMissionMap
	{
		get
		{
			// True in locations 4 and 5 on any map, and in locations 1 and 2 on world map 1.
			int nLocIdx = MapInfo.GetCurrentLocIdx();
			//대회맵.
			if (nLocIdx == (int)MapLocIdxType.Idx4) return true;
			//야생식물원.
			if (nLocIdx == (int)MapLocIdxType.Idx5) return true;
			//빔 사운드월드 넓은 범위.
			if (MapInfo.IsMap1)
			{
				if (nLocIdx == (int)MapLocIdxType.Idx1 || nLocIdx == (int)MapLocIdxType.Idx2) return true;
			}

			return false;
		}
	}

	public static FishingResMissionFish Data
	{
		set
		{
			m_resData = value;
			// A null value only logs and leaves the arrays as they were.
			if (m_resData != null)
			{
				m_arrMissionFish[0] = m_resData.m_strFishID_1;
				m_arrMissionFish[1] = m_resData.m_strFishID_2;
				m_arrMissionFish[2] = m_resData.m_strFishID_3;
				m_arrGotFish[0] = m_resData.m_bCatch_1;
				m_arrGotFish[1] = m_resData.m_bCatch_2;
				m_arrGotFish[2] = m_resData.m_bCatch_3;
				for (int i = 0; i < 3; ++i)
				{
					if (D.L) Debug.Log("MissionFishID[" + i + "] : " + m_arrMissionFish[i] + ", state : " + m_arrGotFish[i]);
				}
			}
			else
			{
				if (D.L) Debug.LogWarning("m_resData null");
			}
		}
		get
		{
			return m_resData;
		}
	}

	public static string[] m_arrMissionFish = new string[3];
	public static bool[] m_arrGotFish = new bool[3];
	private static int m_iUpdateIdx = -1;
	public static bool m_bLoadSkip = false;
	public static bool m_bLoadComplete = false;
	public static bool m_bUpdateUI = false;
	public static bool m_bNewMission = false;
	public static bool m_bExistEvent = false;

	public static int m_iTestIdx = 0;

	public static bool IsGoldEvent()
	{
		// Reads m_resData directly, so Data must be set before this is called.
		if (m_resData.m_iEventID == GOLD_EVENT_ID)
			return true;

		return false;
	}

	public static bool IsSpecialMission()
	{
		if (m_resData.m_iEventID == SPECIAL_MISSION_ID && m_resData.m_iEventOption > 0)
			return true;

		return false;
	}

	public static bool IsGoldEvent(FishingResMissionFish res)
	{
		if (res.m_iEventID == GOLD_EVENT_ID)
			return true;

		return false;
	}

	public static bool IsSpecialMission(FishingResMissionFish res)
	{
		if (res.m_iEventID == SPECIAL_MISSION_ID && res.m_iEventOption > 0)
			return true;

		return false;
	}

	public static string GetFishID(int idx)
	{
		try
		{
			// An out-of-range index is caught and logged, and gives null.
			return m_arrMissionFish[idx];
		}
		catch (Exception e)
		{
			if (D.L) Debug.LogError("e:" + e.Message);
			return null;
		}
	}

	public static bool CheckMissionFish()
	{
		// Only default mode counts. The current target fish is compared case-insensitively with
		// each slot not yet caught, and the first match's index is saved for UpdateGotFish; for
		// example, with slot 0 caught and slot 1 matching, the index becomes 1.
		if (InGameInfo.IsDefaultMode == false) return false;

		string fishID = TargetFishInfo.currentFish.m_strID;

		bool result = false;

		for (int i = 0; i < m_arrMissionFish.Length; ++i)
		{
			if (string.Compare(fishID, m_arrMissionFish[i], true) == 0 && !GetGotFishState(i))
			{
				result = true;
				m_iUpdateIdx = i;
				break;
			}
		}

		if (D.L) Debug.Log("CheckMissionFish res : " + result);
		return result;
	}

	public static int GetLastGotFishIdx()
	{
		// Stays -1 until CheckMissionFish finds a match.
		return m_iUpdateIdx;
	}

	public static bool GetGotFishState(int idx)
	{
		try
		{
			return m_arrGotFish[idx];
		}
		catch (Exception e)
		{
			if (D.L) Debug.LogError("e:" + e.Message);
			return false;
		}
	}

	public static bool IsShowIntroduce()
	{
		if (Data == null) return false;

		// Once any fish is caught, the intro keyword is sent, stored and saved once, and the intro
		// is not shown.
		if (CheckMissionComplete() || Data.m_bCatch_1 || Data.m_bCatch_2 || Data.m_bCatch_3)
		{
			if (UserInfo.GetFirstEnter(TutKeyword) == null)
			{
				EventInfo.SendEvent(TutKeyword);
				UserInfo.Instance.AppendFirstEnter(TutKeyword);
				UserInfo.SaveNow();
			}
			return false;
		}

		// Otherwise the intro shows only if neither the intro key nor the earlier description key
		// is recorded.
		if (UserInfo.GetFirstEnter("FirstMissionDesc") != null || UserInfo.GetFirstEnter(TutKeyword ) != null)
			return false;

		return true;
	}

	public static bool CheckMissionComplete()
	{
		try
		{
			// A null Data is caught here and gives false.
			return Data.m_bCatch_1 && Data.m_bCatch_2 && Data.m_bCatch_3;
		}
		catch (Exception e)
		{
			if (D.L) Debug.LogError("CheckMissionCompleteError e=" + e.Message);
			return false;
		}
	}

	public static void UpdateGotFish()
	{
		if (D.L) Debug.Log("m_arrGotFish length : " + m_arrGotFish.Length + ", m_iUpdateIdx : " + m_iUpdateIdx);
		// Needs a prior true CheckMissionFish; with the index still -1 this line throws. Data must
		// also be set for the matching catch flag below.
		m_arrGotFish[m_iUpdateIdx] = true;
		switch (m_iUpdateIdx)
		{
			case 0:
				Data.m_bCatch_1 = true;
				break;
			case 1:
				Data.m_bCatch_2 = true;
				break;
			case 2:
				Data.m_bCatch_3 = true;
				break;
		}
	}

	public static void ResetMissionInfo()
	{
		// Clears the caught flags and Data, but the fish IDs and the last matched index are left
		// as they were.
		for (int i = 0; i < m_arrGotFish.Length; ++i)
		{
			m_arrGotFish[i] = false;
		}
		Data = null;
	}

	public static bool CheckTimeOver()
	{
		// True once the finish time is earlier than the local DateTime.Now.
		System.DateTime finishDate = Convert.ToDateTime(Data.m_dateFinish);
		if (finishDate < System.DateTime.Now) return true;
		return false;
	}
}
#endregion
#endregion
