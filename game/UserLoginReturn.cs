/// <summary>
/// Login outcomes, from Success at 0 to UnknownError at 4.
/// </summary>
public enum UserLoginReturn
{
	Success,
	Cancel,
	LoginBlock,
	ApiDenied,
	UnknownError
}
