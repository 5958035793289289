using System.Collections.Generic;

/// <summary>
/// State of the level-up event shown by PopupLevelUpEvent2Camera. The steps are the entries of
/// UserInfo.ListLevelUpEventInfo in order; a step whose m_bState is set has had its reward taken.
/// The current step is found once and kept until Clear (called from UserInfo.Clear).
/// </summary>
public static class PopupLevelUpEventInfo
{
	static LevelUpEventData s_current = null;

	/// <summary>
	/// The first step whose reward is not yet taken, or null when every step is done.
	/// </summary>
	public static LevelUpEventData FindData()
	{
		if (s_current != null && !s_current.m_bState && UserInfo.ListLevelUpEventInfo.Contains(s_current))
			return s_current;

		s_current = null;
		foreach (LevelUpEventData data in UserInfo.ListLevelUpEventInfo)
		{
			if (!data.m_bState)
			{
				s_current = data;
				break;
			}
		}
		return s_current;
	}

	/// <summary>
	/// True when every step's reward has been taken.
	/// </summary>
	public static bool IsAllComplete
	{
		get
		{
			return FindData() == null;
		}
	}

	/// <summary>
	/// A step has a reward to take when it is not taken yet and my level has reached its level.
	/// </summary>
	public static bool IsExistReward(LevelUpEventData data)
	{
		if (data == null || data.m_bState)
			return false;

		return UserInfo.Data.m_iLevel >= data.m_iLevel;
	}

	public static void Clear()
	{
		s_current = null;
	}
}
