/// <summary>
/// Skill practice types, the numbers SkillInfo.GetCurrSkillType returns: 0 none, 1 yanking
/// (training the jerk), 4 free style (the fish jumps and shakes at will).
/// </summary>
public static class SKILL_TYPE
{
	public const int SKILL_INVALID = 0;
	// The first practice, which an unset type falls back to.
	public const int SKILL_CASTING = 1;
	public const int Training = 1;
	public const int Shaking = 4;
}
