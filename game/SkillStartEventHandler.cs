/// <summary>
/// Delegate that takes one int id and returns nothing.
/// </summary>
public delegate void SkillStartEventHandler(int getId);
