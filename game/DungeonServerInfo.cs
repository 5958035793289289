/*
 * Static holders for dungeon data received from the server: time windows, per-map state and
 * per-map reward JSON, shared with DungeonInfo through inheritance.
 */
using UnityEngine;
using System.Collections.Generic;

// 서버에서 받은 정보 보류
public class DungeonServerInfo
{
	public static string m_strNewMapId;
	public static int m_iMaxLevel;

	public static List<FishingDungeonTimeInfo> ListTimeInfo = new List<FishingDungeonTimeInfo>();
	public static Dictionary<string, FishingDungeonState> DicState = new Dictionary<string, FishingDungeonState>();
	public static Dictionary<string, JSONObject> DicJsonReward = new Dictionary<string, JSONObject>();

    #region Public Function
	public static void UpdateRewardState(JSONObject jres)
	{
		string key;
		// Each element is inserted or replaced by its map_id, so when a map ID appears again the
		// later element wins.
		foreach (JSONObject elem in jres["dungeon_level_reward"].list) {
			key = elem["map_id"].safeStr;
			
			if (DicJsonReward.ContainsKey(key) == true)
			{
				DicJsonReward[key] = elem;
			}
			else
			{
				DicJsonReward.Add(key, elem);
			}
		}
	}
	#endregion // Public Function
}
