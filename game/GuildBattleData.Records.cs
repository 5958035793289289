/*
 * Holds guild battle state parsed from server JSON: static collections for attendance, the last
 * result, per-map scores, world-map totals and battle history, plus the shared my-guild and
 * rival-guild objects. Each nested record type has a static JsonToData that rebuilds its static
 * collection from one response. Ranker points decide each map's result. Map results are counted
 * per world map, and those counts become each guild's total map points unless the response
 * supplies totals. A battle result also clears and reloads member titles and raises a new-event
 * flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class GuildBattleData : GuildBattleUtil {
	/// <summary>
	/// Single shared instances whose fields are overwritten in place by SetMyGuild, SetRivalGuild
	/// and the map-detail parse, never replaced, so every holder of these references sees the
	/// updates.
	/// </summary>
	static protected Guild m_myGuild = new Guild();
	static protected Guild m_rivalGuild = new Guild();

	/// <summary>
	/// Filled by the nested JsonToData methods. ListHistory, DicWorldMapTotal and
	/// ListAttendanceMember are cleared at the start of each parse. DicWorldMapDetail is only
	/// updated by map ID, so entries from earlier parses remain and take part in each new total.
	/// </summary>
	public static List<BattleHistory> ListHistory = new List<BattleHistory>();
	public static Dictionary<string, WorldMapTotalRecord> DicWorldMapTotal = new Dictionary<string, WorldMapTotalRecord>();
	public static Dictionary<string, MapRecord> DicWorldMapDetail = new Dictionary<string, MapRecord>();
	/// <summary>
	/// Null until the first LastResult.JsonToData call, and each call replaces it with a new
	/// object.
	/// </summary>
	public static LastResult LastResultData = null;
	public static List<AttendanceMember> ListAttendanceMember = new List<AttendanceMember>();

	public class AttendanceMember {
		public string m_strHubId;
		public string m_strMapId;
		public int m_iLevel;

		public static void JsonToData(JSONObject jres) {
			// Cleared first so the list holds only the latest response's members.
			ListAttendanceMember.Clear();

			foreach (var jbattleMemberInfo in PhpManager.safeList(jres["battle_member_list"])) {						
				AttendanceMember record = new AttendanceMember();
				record.m_strHubId = jbattleMemberInfo["hub_id"].safeStr;
				record.m_strMapId = jbattleMemberInfo["map_id"].safeStr;
				record.m_iLevel = jbattleMemberInfo["level"].safeInt;

				ListAttendanceMember.Add(record);
			}
		}
	}
	public class LastResult {
		public class ItemInfo {
			public string m_strItemID;
			public int m_iItemCount;
		}

		public long m_nBattleUID;
		public GBResult m_eResult;
		public Guild m_rivalGuild;

		public int m_iOldLeague;
		public int m_iNowLeague;

        public int m_iBeforeGMP;
        public int m_iAfterGMP;
        public int m_iGroupRank;
        public int m_iOldGroupRank;

        public bool m_bHasReward;

		public List<ItemInfo> m_listRewardItem = new List<ItemInfo>();

        public static void JsonToData(JSONObject jresult)
		{
			// This is a fresh instance on every call, so fields whose keys are absent (GMP, group
			// ranks, has_reward) stay at 0 or false and do not keep the previous battle's values.
			LastResultData = new LastResult();
			JSONObject jresultInfo = jresult["result_info"];
			LastResultData.m_listRewardItem.Clear();

			LastResultData.m_nBattleUID = jresultInfo["guildbattle_uid"].safeLong;
			// Server codes 1, 2 and 3 mean Win, Lose and Draw. These differ from the enum's
			// numeric values, so they are mapped explicitly. Any other code leaves
			// default(GBResult), which is Draw (value 0).
			int iwinState = jresultInfo["win_state"].safeInt;
			if (iwinState == 1)
			{
				LastResultData.m_eResult = GBResult.Win;
			}
			else if (iwinState == 2)
			{
				LastResultData.m_eResult = GBResult.Lose;
			}
			else if (iwinState == 3)
			{
				LastResultData.m_eResult = GBResult.Draw;
			}

			foreach (JSONObject itemObj in PhpManager.safeList(jresultInfo["reward_list"]))
			{
				var item = new ItemInfo();
				item.m_strItemID = itemObj["id"].safeStr;
				item.m_iItemCount = itemObj["count"].safeInt;
				
				LastResultData.m_listRewardItem.Add(item);
			}

			LastResultData.m_iOldLeague = jresultInfo["old_league"].safeInt;
			LastResultData.m_iNowLeague = jresultInfo["now_league"].safeInt;

			// The rival's data is copied into a Guild owned by this result, separate from the
			// shared m_rivalGuild.
			Guild targetGuild = LastResultData.m_rivalGuild;
			if (targetGuild == null)
			{
				targetGuild = new Guild();
				LastResultData.m_rivalGuild = targetGuild;
			}

			JSONObject jtargetGuild = jresultInfo["target_guild_info"];
			targetGuild.m_nUID = jtargetGuild["uid"].safeLong;
			targetGuild.m_strName = jtargetGuild["name"].safeStr;
			targetGuild.m_strIcon = jtargetGuild["icon"].safeStr;
			targetGuild.m_iLevel = jtargetGuild["level"].safeInt;
			targetGuild.m_iLeague = jtargetGuild["league"].safeInt;
			targetGuild.Match.m_iWin = jtargetGuild["win"].safeInt;
			targetGuild.Match.m_iLose = jtargetGuild["lose"].safeInt;
			targetGuild.Match.m_iDraw = jtargetGuild["draw"].safeInt;

			if (jresultInfo.IsExists("before_gmp"))
			{
				LastResultData.m_iBeforeGMP = jresultInfo["before_gmp"].safeInt;
			}
			if (jresultInfo.IsExists("after_gmp"))
			{
				LastResultData.m_iAfterGMP = jresultInfo["after_gmp"].safeInt;
			}
			if (jresultInfo.IsExists("group_rank"))
			{
				LastResultData.m_iGroupRank = jresultInfo["group_rank"].safeInt;
			}
			if (jresultInfo.IsExists("old_group_rank"))
			{
				LastResultData.m_iOldGroupRank = jresultInfo["old_group_rank"].safeInt;
			}
			
			// Titles are cleared before reloading so a previous result's titles do not persist.
			// The reload runs only when our title list is present, and it then also applies the
			// rival list.
			GuildInfo.ClearTitleMemberInfo();

			if (jresultInfo.IsExists("our_title_member_list"))
				SetTitleMemberInfo(jresultInfo);	
			
			if (jresultInfo.IsExists("has_reward"))
				LastResultData.m_bHasReward = jresultInfo["has_reward"].safeBool;

			// Flags the battle result as new through GuildInfo, with no UID or payload.
			AddNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_BATTLE_RESULT);
		}

	}
	public class WorldMapTotalRecord {
		public string m_strWorldMapID;

		public int m_iMyPoint;
		public int m_iRivalPoint;

		/// <summary>
		/// Each map counts once toward the side that won it. Draw and Unknown add nothing.
		/// </summary>
		public void UpdateWorldMapPoint(GBResult eResult)
		{
			if (eResult == GBResult.Win) 
			{
				m_iMyPoint++;
			} 
			else if (eResult == GBResult.Lose)
			{
				m_iRivalPoint++;
			}
		}
	}
	public class MapRecord {
		public class Ranker {
			public bool m_bOurGuild;
			public long m_nHubUID;
			public float m_fGotLength;
			public int m_iPoint;
			public List<string> m_listTitleId;
		}
		public string m_strWorldmapID;
		public string m_strMapID;
		public string m_strFishID;

		public int m_iTotalOurPoint;
		public int m_iTotalRivalPoint;

		public int m_iOurPoint;
		public int m_iRivalPoint;
		public GBResult m_eResult;

		public List<Ranker> m_listRanker = new List<Ranker>();
	}
	public class WorldMapDetailRecord {
		/// <summary>
		/// There is one callback slot, and SetUpdateAfter replaces any earlier callback. JsonToData
		/// invokes it only after the maps and totals are rebuilt.
		/// </summary>
		static private Action m_delUpdateAfter;

		public static void SetUpdateAfter(Action delUpdateAfter)
		{
			m_delUpdateAfter = delUpdateAfter;
		}

		public static void JsonToData(JSONObject jres)
		{
			// Only the totals are cleared here; they are rebuilt in full from DicWorldMapDetail
			// below.
			DicWorldMapTotal.Clear();

			foreach (var jmapRecord in PhpManager.safeList(jres["map_record_list"])) {
				var mapRecord = new MapRecord();
				mapRecord.m_iOurPoint = 0;
				mapRecord.m_iRivalPoint = 0;

				var strMapID = jmapRecord["map_id"].safeStr;
				var strFishId = jmapRecord["fish_id"].safeStr;
				
				// The world-map ID is the map ID's first six characters, so "ABCDEF_02" as built
				// by MakeMapIdByWorldMapId maps back to "ABCDEF". Entries with an empty map_id are
				// skipped.
				if (strMapID.Length > 6) {
					mapRecord.m_strWorldmapID = strMapID.Substring(0, 6);
				}
				if (strMapID.Length == 0)
					continue;
				
				mapRecord.m_strMapID = strMapID;
				mapRecord.m_strFishID = strFishId;
				mapRecord.m_listRanker.Clear();
				
				foreach (var jranker in PhpManager.safeList(jmapRecord["list"])) {
					MapRecord.Ranker ranker = new MapRecord.Ranker();
					ranker.m_bOurGuild  = jranker["our"].safeBool;
					ranker.m_nHubUID = jranker["hub_uid"].safeLong;
					ranker.m_fGotLength = jranker["fish_len"].safeFloat;
					ranker.m_iPoint = jranker["point"].safeInt;

					// The "our" flag decides which side gets each ranker's points. For example,
					// ours with 30 and 20 against a rival with 40 gives 50 to 40.
					if (ranker.m_bOurGuild)
					{
						mapRecord.m_iOurPoint += ranker.m_iPoint;
					}
					else
					{
						mapRecord.m_iRivalPoint += ranker.m_iPoint;
					}

					mapRecord.m_listRanker.Add(ranker);
				}
				
				// Equal sums give Draw only when points were scored. A 0-to-0 map, including one
				// with no rankers, is Unknown. Otherwise the higher sum decides, so 50 to 40 is
				// Win.
				if (mapRecord.m_iOurPoint == mapRecord.m_iRivalPoint)
				{
					if (mapRecord.m_iOurPoint > 0)
					{
						mapRecord.m_eResult = GBResult.Draw;				
					}
					else
					{
						mapRecord.m_eResult = GBResult.Unknown;
					}
				}
				else
				{
					mapRecord.m_eResult = mapRecord.m_iOurPoint > mapRecord.m_iRivalPoint ? GBResult.Win : GBResult.Lose;
				}
	
				// A map ID seen before is replaced by the newest record.
				if (DicWorldMapDetail.ContainsKey(strMapID) == false) 
				{
					DicWorldMapDetail.Add(strMapID, mapRecord);
				}
				else
				{
					DicWorldMapDetail[strMapID] = mapRecord;
				}
			}
			
			// Counts map results per world map. A world map whose maps went Win, Win, Lose gives 2
			// to us and 1 to the rival.
			foreach (var mapRecord in DicWorldMapDetail.Values) {
				WorldMapTotalRecord totalRecord = null;
				if (DicWorldMapTotal.ContainsKey(mapRecord.m_strWorldmapID))
				{
					totalRecord = DicWorldMapTotal[mapRecord.m_strWorldmapID];
				}
				else
				{
					totalRecord = new WorldMapTotalRecord();
					DicWorldMapTotal.Add(mapRecord.m_strWorldmapID, totalRecord);
					totalRecord.m_strWorldMapID = mapRecord.m_strWorldmapID;
				} 
				
				if (totalRecord.m_strWorldMapID.CompareTo(mapRecord.m_strWorldmapID) == 0)
				{
					totalRecord.UpdateWorldMapPoint(mapRecord.m_eResult);
				}
			}

			// Server-supplied totals are used when present. Otherwise each guild's total is reset
			// to zero and re-summed from the world-map counts, so repeated parses do not add onto
			// old values.
			if (jres.IsExists("guildbattle_total_point"))
			{
				GuildInfo.Battle.JsonToTotalPointData(jres["guildbattle_total_point"]);
			}
			else
			{
				m_myGuild.m_iTotalMapPoint = 0;
				m_rivalGuild.m_iTotalMapPoint = 0;

				foreach (var worldmap in DicWorldMapTotal.Values) {
					m_myGuild.m_iTotalMapPoint += worldmap.m_iMyPoint;
					m_rivalGuild.m_iTotalMapPoint += worldmap.m_iRivalPoint;
				}
			}

			if (m_delUpdateAfter != null)
			{
				m_delUpdateAfter();
			}
		}
	}
	public class BattleHistory {
		public class WorldMapResult {
			public string m_strWorldMapID;
			public int m_iTotalWinPoint;
			public int m_iTotalLosePoint;
			public GBResult m_eResult;
			public Dictionary<string, MapResult> m_dicMapResult = new Dictionary<string, MapResult>();

			public void JsonToLastResultData(JSONObject jworldmap)
			{
				// The win and lose counters are not reset here, so they accumulate across calls on
				// one instance. BattleHistory.JsonToData uses a fresh instance per world map.
				foreach (var jmap in PhpManager.safeList(jworldmap["list"])) {
					MapResult mapResult = new MapResult();
					mapResult.m_strMapID = jmap["map_id"].safeStr;

					GBResult eResult = GBResult.Draw;
					// Map codes are 0 Draw, 1 Win and 2 Lose; anything else is Unknown. Only wins
					// and losses are counted, so draws never move the world-map result.
					int iResult = jmap["result"].safeInt;
					if (iResult == 0)
					{
						eResult = GBResult.Draw;
					}
					else if (iResult == 1)
					{
						eResult = GBResult.Win;
						m_iTotalWinPoint++;
					}
					else if (iResult == 2)
					{
						eResult = GBResult.Lose;
						m_iTotalLosePoint++;
					}
					else
					{
						eResult = GBResult.Unknown;
					}

					mapResult.m_eResult = eResult;
					if (m_dicMapResult.ContainsKey(mapResult.m_strMapID))
					{
						m_dicMapResult[mapResult.m_strMapID] = mapResult;
					}
					else
					{
						m_dicMapResult.Add(mapResult.m_strMapID, mapResult);
					}
				}
				// Examples: 2 wins and 1 loss is Win, and 1 to 1 is Draw. With no wins and no
				// losses (all draws or an empty list) the result is Unknown.
				if(m_iTotalWinPoint > m_iTotalLosePoint)
				{
					m_eResult = GBResult.Win;
				}
				else if(m_iTotalWinPoint == m_iTotalLosePoint)
				{
					if(m_iTotalWinPoint > 0 || m_iTotalLosePoint > 0)
					{
						m_eResult = GBResult.Draw;
					}
					else
					{
						m_eResult = GBResult.Unknown;
					}
				}
				else
				{
					m_eResult = GBResult.Lose;
				}
			}

			public void Print(){}
		}
		public class MapResult {
			public string m_strMapID;
			public GBResult m_eResult;

			public void Print(){}
		}

		public DateTime m_dateBattle;
		public Guild m_myGuildInfo;
		public Guild m_rivalGuildInfo;
		public GBResult m_eFinalResult;
		public List<WorldMapResult> m_listResult = new List<WorldMapResult>();

		public static void JsonToData(JSONObject jres)
		{
			ListHistory.Clear();

			foreach (var jBattleHistory in PhpManager.safeList(jres["guildbattle_list"])) {
				BattleHistory history = new BattleHistory();

				history.m_myGuildInfo = new Guild();
				var jmyGuild = jBattleHistory["our_guild_info"];
				// UID and name come from the current GuildBattleInfo.MyGuild, not from the entry.
				// Level, league and icon come from the entry.
				history.m_myGuildInfo.m_nUID = GuildBattleInfo.MyGuild.m_nUID;
				history.m_myGuildInfo.m_strName = GuildBattleInfo.MyGuild.m_strName;
				history.m_myGuildInfo.m_iLevel = jmyGuild["level"].safeInt;
				history.m_myGuildInfo.m_iLeague = jmyGuild["league"].safeInt;
				history.m_myGuildInfo.m_strIcon = jmyGuild["icon"].safeStr;

				history.m_rivalGuildInfo = new Guild();
				var jtargetGuild = jBattleHistory["target_guild_info"];
				history.m_rivalGuildInfo.m_nUID = jtargetGuild["guild_uid"].safeInt;
				history.m_rivalGuildInfo.m_strName = jtargetGuild["name"].safeStr;
				history.m_rivalGuildInfo.m_iLevel = jtargetGuild["level"].safeInt;
				history.m_rivalGuildInfo.m_iLeague = jtargetGuild["league"].safeInt;
				history.m_rivalGuildInfo.m_strIcon = jtargetGuild["icon"].safeStr;

				// The battle date is derived from end_left through UnityUtil.GetLeftTimeDate.
				history.m_dateBattle = UnityUtil.GetLeftTimeDate(jBattleHistory["end_left"].safeInt);

				// World maps with an empty ID are skipped. Each guild's total is the sum of its
				// map wins across all world maps.
				foreach (var jworldMap in PhpManager.safeList(jBattleHistory["map_list"])) {
					string strWorldMapID = jworldMap["world_map_id"].safeStr;
					if (strWorldMapID.Length == 0)
						continue;

					WorldMapResult worldMapResult = new WorldMapResult();
					worldMapResult.m_strWorldMapID = strWorldMapID;
					worldMapResult.JsonToLastResultData(jworldMap);

					history.m_myGuildInfo.m_iTotalMapPoint += worldMapResult.m_iTotalWinPoint;
					history.m_rivalGuildInfo.m_iTotalMapPoint += worldMapResult.m_iTotalLosePoint;

					history.m_listResult.Add(worldMapResult);
				}

				int iMyGuildMapWinPoint = history.m_myGuildInfo.m_iTotalMapPoint;
				int iRivalGuildMapWinPoint = history.m_rivalGuildInfo.m_iTotalMapPoint;
				// Unlike the per-map and per-world-map results, equal totals here give Draw, 0 to
				// 0 included. Example: world maps at 2–1 and 0–3 sum to 2 against 4, which is
				// Lose.
				if (iMyGuildMapWinPoint == iRivalGuildMapWinPoint)
				{
					history.m_eFinalResult = GBResult.Draw;
				}
				else
				{
					if (iMyGuildMapWinPoint > iRivalGuildMapWinPoint)
					{
						history.m_eFinalResult = GBResult.Win;
					}
					else
					{
						history.m_eFinalResult = GBResult.Lose;
					}
				}

				ListHistory.Add(history);
			}
		}
	}
	public class Guild {
		public class MatchInfo {
			public int m_iWin;
			public int m_iDraw;
			public int m_iLose;
			public int m_iRank;

			public int m_iTotalMatch
			{
				get
				{
					// Rank is not part of the total.
					return m_iWin+m_iDraw+m_iLose;
				}
			}
		}

		public long m_nUID;
		public string m_strName;
		public string m_strIcon;
		public int m_iLeague;
		public int m_iLevel;

		MatchInfo matchInfo;
		/// <summary>
		/// Created on first access, so callers can write Match fields without a null check.
		/// </summary>
		public MatchInfo Match {
			get {
				if (matchInfo == null)
				{
					matchInfo = new MatchInfo();
				}
				return matchInfo;
			}
		}

		public int m_iTotalMapPoint;
	}
	/// <summary>
	/// Values are Unknown -1, Draw 0, Win 1, Lose 2 and upward. The parsers translate server result
	/// codes explicitly rather than casting them.
	/// </summary>
	public enum GBResult {
		Unknown = -1,
		Draw,
		Win,
		Lose,
		Promotion,
		Demotion,
		None,	// no result yet (from the other copy of this enum); nothing here sets it
	}

	static protected void SetTitleMemberInfo(JSONObject jinfo)
	{
		// Rival titles are applied before ours, so a hub_uid found in both lists ends with the
		// call from our list.
		if (jinfo.IsExists("target_title_member_list"))
			SetTitleMemberDictionary(PhpManager.safeList(jinfo["target_title_member_list"]));

		if(jinfo.IsExists("our_title_member_list"))
			SetTitleMemberDictionary(PhpManager.safeList(jinfo["our_title_member_list"]));
	}

	static private void SetTitleMemberDictionary(List<JSONObject> jlist)
	{
		foreach (var jmember in jlist) {
			long hubUid = jmember["hub_uid"].safeLong;
			string title = jmember["title"].safeStr;
			GuildInfo.UpdateTitleMember(hubUid, title);
		}
	}

	static protected void SetMyGuild(FishingGuild data)
	{
		// A null source leaves all previous values untouched, including total map points.
		if (data == null)
			return;

		m_myGuild.m_nUID = data.m_nGuildUID;
		m_myGuild.m_iLevel = data.m_iLevel;
		m_myGuild.m_iLeague = data.m_iLeague;
		m_myGuild.m_strIcon = data.m_strIcon;
		m_myGuild.m_strName = data.m_strName;
		m_myGuild.Match.m_iWin = data.m_iWin;
		m_myGuild.Match.m_iDraw = data.m_iDraw;
		m_myGuild.Match.m_iLose = data.m_iLose;
		// Total map points start again at zero. The map-detail parse fills them in when its
		// response carries no totals.
		m_myGuild.m_iTotalMapPoint = 0;
	}

	static protected void SetRivalGuild(JSONObject jtarget)
	{
		// Overwrites every field, including the rank that SetMyGuild does not set, and restarts
		// total map points at zero.
		m_rivalGuild.m_nUID = jtarget["guild_uid"].safeLong;
		m_rivalGuild.m_strName = jtarget["name"].safeStr;
		m_rivalGuild.m_strIcon = jtarget["icon"].safeStr;
		m_rivalGuild.m_iLevel = jtarget["level"].safeInt;
		m_rivalGuild.m_iLeague = jtarget["league"].safeInt;
		m_rivalGuild.Match.m_iWin = jtarget["win"].safeInt;
		m_rivalGuild.Match.m_iDraw = jtarget["draw"].safeInt;
		m_rivalGuild.Match.m_iLose = jtarget["lose"].safeInt;
		m_rivalGuild.Match.m_iRank = jtarget["rank"].safeInt;
		m_rivalGuild.m_iTotalMapPoint = 0;
	}
}
