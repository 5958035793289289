/// <summary>
/// Shared text pieces of the UI.
/// </summary>
public static class Constants
{
	/// <summary>
	/// Appended to a sale percent ("30" + _Percent = "30%").
	/// </summary>
	public const string _Percent = "%";
}
