/// <summary>
/// Signatures match the DRATADEXPushPlugin members of the same names.
/// </summary>
public class IOS_Push
{
	/// <summary>
	/// The body is empty, so registering through either overload does nothing.
	/// </summary>
	public void registerLocalpush(int pushID, string title, string msg, string ticker, string type, string icon, string sound, string active, long after, string broadcastAction)
	{

	}

	public void unRegisterLocalpush(int pushID)
	{

	}

	/// <summary>
	/// Forwards to the ten-argument overload with an empty broadcastAction.
	/// </summary>
	public void registerLocalpush(int pushID, string title, string msg, string ticker, string type, string icon, string sound, string active, long after)
	{
		registerLocalpush(pushID, title, msg, ticker, type, icon, sound, active, after, string.Empty);
	}

	public void setPush(int push)
	{

	}

	public void setAgree(int notice, int night)
	{

	}

	/// <summary>
	/// Returns 0 whatever setAgree was given, since nothing is stored.
	/// </summary>
	public int getAgreeNotice()
	{
		return 0;
	}

	public int getAgreeNight()
	{
		return 0;
	}
}
