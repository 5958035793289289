/// <summary>
/// UI sound ids, numbered from 0 in declaration order, so inserting a value shifts every later
/// number; UI_SOUND_MAX is 37, the count of sounds before it.
/// </summary>
public enum UI_SOUND
{
	ButtonPress,
	ButtonConfirm,
	ButtonNotYet,
	ButtonCancel,
	ButtonGoFishing,
	ButtonPopUp,
	ButtonSlide,
	ButtonSuccess,
	ButtonBuy,
	ButtonSell,
	ButtonReelEquip,
	ButtonSailing,
	ButtonGoAqua,
	ButtonGoShop,
	WorldMapScroll,
	LevelUp,
	GoldFalling,
	EarnGold,
	OpenMenu,
	CloseMenu,
	RecordStamp,
	Firework,
	LandingRewardGood,
	ResultMark,
	RouletteSpin,
	Intro_impact,
	Stop_Roll,
	Finish_Effect,
	UsePearlPointEffect,
	StatUpgrade,
	CountLength,
	ResultExp,
	PlayLose,
	ResultCoin,
	Evolution_Effect1,
	GuildPointUse,
	LeagueDiaShake,
	UI_SOUND_MAX
}
