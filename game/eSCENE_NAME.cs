/// <summary>
/// Scene ids in declaration order, from First at 0 through Credit at 10.
/// </summary>
public enum eSCENE_NAME
{
	First,
	Main,
	World,
	InGame,
	InGameSkill,
	Option,
	Aquarium,
	Gacha,
	MailBox,
	Achievement,
	Credit
}
