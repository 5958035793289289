/// <summary>
/// Bit flags of GameData's big/rare fish bonus of the equipment.
/// </summary>
[System.Flags]
public enum BIG_RARE_ITEM
{
	BIG		= 1,
	RARE	= 2,
}

/// <summary>
/// Daily mission event types (DailyMissionEventInfoData.m_iType, "#DailyMissionType_{type:00}")
/// that have a "go" button.
/// </summary>
public enum EVENT_MISSION_TYPE
{
	BATTLE_WIN				= 1,
	BATTLE_WIN_WITH_LEVEL	= 2,
	SKILL_PRACTICE			= 3,
	SKILL_PRACTICE_WITH_LV	= 4,
}

/// <summary>
/// Mail creators beside FishingMail.CreateType_Normal (0) and CreateType_FriendEnergy (1): mail
/// from the operator and reward mail.
/// </summary>
public enum MAIL_CREATE
{
	GALRAREX	= 2,
	REWARD		= 3,
}

/// <summary>
/// 1-based NPC picture index of a mail sender: 7 to 11 are downloaded pictures.
/// </summary>
public enum NPC_USER_TYPE
{
	FISH_USER07 = 7,
	FISH_USER08 = 8,
	FISH_USER09 = 9,
	FISH_USER10 = 10,
	FISH_USER11 = 11,
}

public static class FishingDefine
{
	/// <summary>
	/// Guild buff kinds (GuildBuffData.m_iType): 1 owned for a time, shown as "+%"; 2 used up by
	/// count, shown as "x count".
	/// </summary>
	public enum FishingGuildBuffType
	{
		BuyPossession	= 1,
		BuyConsume		= 2,
	}
}
