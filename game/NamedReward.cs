/*
 * Caches named-fish reward lists in memory, keyed by fish ID, filled from server responses and
 * read before asking the server again. IDs that GameData does not flag as named are rejected on
 * both get and set.
 */
using UnityEngine;
using System.Collections.Generic;

public class NamedRewardItem {
	public string m_strID;
	public int m_iCountMin;
	public int m_iCountMax;
}

public class NamedReward {
	private static Dictionary<string, List<NamedRewardItem>> m_dicRewardItem;
	/// <summary>
	/// Created lazily on first access, so this dictionary is never null.
	/// </summary>
	public static Dictionary<string, List<NamedRewardItem>> DicRewardItem {
		get {
			if (m_dicRewardItem == null) {
				m_dicRewardItem = new Dictionary<string, List<NamedRewardItem>>();
			}
			return m_dicRewardItem;
		}
	}
	
	/// <summary>
	/// Returns null both for non-named IDs and for fish whose list has not been stored yet;
	/// ShowRewardPopup treats null as the cue to fetch.
	/// </summary>
	public static List<NamedRewardItem> GetRewardList(string fishID) {
		List<NamedRewardItem> list = null;
		
		if (!GameData.IsNamedFish(fishID)) {
			if (D.L)
				Debug.LogError("NamedReward:GetRewardList - fishID is not Named Fish.");
			return list;
		}
		if (!DicRewardItem.ContainsKey(fishID)) {
			if (D.L)	Debug.LogWarning("NamedReward:GetRewardList - Reward List is not set from server.");			
			return list;
		}
		
		list = DicRewardItem[fishID];
		return list;
	}
	
	public static void SetRewardList(string fishID, List<NamedRewardItem> list) {
		if (!GameData.IsNamedFish(fishID)) {
			if (D.L)
				Debug.LogError("NamedReward:SetRewardList - fishID is not Named Fish.");
			return ;
		}
		
		if (!DicRewardItem.ContainsKey(fishID)) {
			DicRewardItem.Add(fishID, list);
		}
		else {
			DicRewardItem[fishID] = list;
		}
	}
}
