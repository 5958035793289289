/*
 * One attendance row: UpdateUI keeps the given member, writes its hub id and level, colors the map
 * name by map id and localizes it from the key mapId + "_Name".
 */
using UnityEngine;

public class PopupAttendanceItem : MonoBehaviour
{
	public SpriteText m_textHubId;
	public SpriteText m_textMapName;
	public SpriteText m_textLevel;	
	
	private GuildBattleData.AttendanceMember m_data;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void UpdateUI(GuildBattleData.AttendanceMember data)
	{
		m_data = data;

		m_textHubId.TextSP = m_data.m_strHubId;
		m_textLevel.TextSP = m_data.m_iLevel.ToString();

		m_textMapName.SetColor(MapInfo.GetMapTextColor(m_data.m_strMapId));
		m_textMapName.LocalizedText = Localization.Get(m_data.m_strMapId + "_Name");
	}
}
