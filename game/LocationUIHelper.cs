/*
 * Owns a location's guild battle flag. The first Init loads the flag prefab and attaches it under
 * this object, every Init passes on the map id, and UpdateUI forwards refreshes to the flag.
 */
using UnityEngine;

public class LocationUIHelper : MonoBehaviour 
{
	string m_strMapId;

	GuildBattleFlagUI			m_guildFlagUI;

	void Start () 
	{
	}

	void Update () 
	{
	}

	public void Init(string strMapId)
	{
		m_strMapId = strMapId;

		if(m_guildFlagUI == null)
		{
			// 길드 전장 깃발 UI 세팅
			Object obj = Resources.Load("UI/WorldMapPanel/GuildBattleFlagUI");
			GameObject objCreate = Instantiate(obj) as GameObject;

			Transform tf = objCreate.transform;
			
			tf.parent = transform;
			tf.localPosition = new Vector3(19f, 7.1f, 0f);
			tf.localScale = Vector3.one;
			
			m_guildFlagUI = objCreate.GetComponent<GuildBattleFlagUI>();
		}

		// Skipped if the prefab has no GuildBattleFlagUI component.
		if(m_guildFlagUI != null)
		{
			m_guildFlagUI.Init(m_strMapId);
		}
	}

	public void UpdateUI()
	{
		if(m_guildFlagUI != null)
		{
			m_guildFlagUI.UpdateUI();
		}
	}
}
