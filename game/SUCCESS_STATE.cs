/// <summary>
/// Four success grades: Normal 0, Great 1, Perfect 2 and Retry 3.
/// </summary>
public enum SUCCESS_STATE
{
	Normal,
	Great,
	Perfect,
	Retry
}
