/// <summary>
/// Strike animation kinds BossHit to GuildBattleHit at 0-4, with Unknown at 5.
/// </summary>
public enum StrikeAniType
{
	BossHit = 0,
	QuestHit = 1,
	NamedHit = 2,
	HiddenHit = 3,
	GuildBattleHit = 4,
	Unknown = 5
}
