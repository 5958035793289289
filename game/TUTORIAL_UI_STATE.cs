/// <summary>
/// Tutorial UI steps numbered 0 to 29, several paired as a prompt with an OK step or as show and
/// hide; Max is 30, which equals the number of steps before it.
/// </summary>
public enum TUTORIAL_UI_STATE
{
	Idle = 0,
	Reset = 1,
	Start = 2,
	Complete = 3,
	HitGage = 4,
	Casting = 5,
	Reeling = 6,
	ReelingOK = 7,
	EnterShop = 8,
	ShopArrow = 9,
	SelectItem = 10,
	ItemDetail = 11,
	ItemPopup = 12,
	CloseShop = 13,
	PauseFighting = 14,
	Fighting = 15,
	GoalGagePoint = 16,
	TensionWarning = 17,
	DirJump = 18,
	DirJumpOK = 19,
	StunGage = 20,
	InputStun = 21,
	StunOK = 22,
	Boost = 23,
	BoostOK = 24,
	ShowReelButton = 25,
	HideReelButton = 26,
	SafeTension = 27,
	ShowBlackScreen = 28,
	HideBlackScreen = 29,
	Max = 30,
}
