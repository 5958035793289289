/// <summary>
/// Daily mission event types (DailyMissionEventInfoData.m_iType, "#DailyMissionType_{type:00}")
/// that have a "go" button; the two battle ones are BattleInfo's battle missions.
/// </summary>
public enum EVENT_MISSION_TYPE
{
	BATTLE_WIN				= 1,
	BATTLE_WIN_WITH_LEVEL	= 2,
	SKILL_PRACTICE			= 3,
	SKILL_PRACTICE_WITH_LV	= 4,
}
