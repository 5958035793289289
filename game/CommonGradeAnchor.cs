/// <summary>
/// Horizontal anchor choices for a grade display: left, center or right.
/// </summary>
public enum CommonGradeAnchor
{
	Left,
	Center,
	Right,
}
