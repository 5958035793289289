/// <summary>
/// Stamina levels Normal, Warning and Danger at 0-2, Invalid at -1 and End at 3.
/// </summary>
public enum UI_STAMINA_STATE
{
	Invalid = -1,
	STAMINA_NORMAL = 0,
	STAMINA_WARNING = 1,
	STAMINA_DANGER = 2,
	End
}
