/// <summary>
/// Eleven topbar screen types numbered 0 to 10, with None placed last at 11.
/// </summary>
public enum TopbarUIType
{
	Gacha,
	Aqua,
	FishBook,
	MailBox,
	Shop,
	Bag,
	GuildAqua,
	GuildShop,
	UserAchieve,
	GuildAchieve,
	PackageStore,
	None
}
