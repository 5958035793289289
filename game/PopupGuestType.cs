/// <summary>
/// Why PopupGuestJoinCamera asks a guest to sign up; it picks the popup's text. Other values
/// (such as 3, for the free energy offer) get the general text.
/// </summary>
public static class PopupGuestType
{
	public enum type
	{
		TUTORIAL_FRIEND = 0,
		TUTORIAL_FISH_CHILD = 1,	// shown on reaching level 25
		PEARL_RENTAL = 2,
	}
}
