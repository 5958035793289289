/// <summary>
/// Clip names of the fish models' Animation component, indexed by FISH_ANI_TYPE.
/// </summary>
public static class FishAni
{
	public static readonly string[] strAni = new string[]
	{
		"swim",
		"jump",
		"splash",
		"struggling",
		"jump_high",
	};
}
