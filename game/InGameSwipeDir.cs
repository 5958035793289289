/// <summary>
/// The swipe arrow of the jerking direction hint: a packed sprite whose animation 0 points left
/// and 1 points right.
/// </summary>
public class InGameSwipeDir : PackedSprite
{
}
