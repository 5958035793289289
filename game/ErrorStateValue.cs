/// <summary>
/// Holds an error code, value and message, each defaulting to empty.
/// </summary>
public class ErrorStateValue
{
	public string errorCode = string.Empty;
	public string errorValue = string.Empty;
	public string errorMsg = string.Empty;
}
