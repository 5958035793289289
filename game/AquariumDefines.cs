/// <summary>
/// Enums for aquarium sound effects, option types, list tabs, booster slots and tag styles;
/// BoosterSlotTag.Max equals 6, the slot count.
/// </summary>
public enum AQUA_EFFECT_SOUND
{
	Invalid = -1,
	TouchFish,
	MoveFish,
	ResultMark,
	FishStruggling,
	EFFECT_SOUND_MAX,
}

public enum AquaOptionType
{
	Normal = 0,
	GoldBoost,
	GrowthBoost,
}

public enum AquaV2ListItemType
{
	MyList = 0,
	Shop,
}

public enum BoosterSlotTag
{
	Slot1 = 0,
	Slot2,
	Slot3,
	Slot4,
	Slot5,
	Slot6,
	
	Max
}

public enum CommonTagStyle
{
	Default,
	Equipped,
	EventRed,
	BonusRed,
}
