/// <summary>
/// Holds an item UID and item ID, each stored in a BCrypt wrapper that is read and written through
/// its property.
/// </summary>
public class PopupMakeRureInfo
{
	public long ItemUID
	{
		get { return __ItemUID.val; }
		set { __ItemUID.val = value; }
	}

	public string ItemID
	{
		get { return __ItemID.val; }
		set { __ItemID.val = value; }
	}

	private BCryptInt64			__ItemUID		= new BCryptInt64( true );
	private BCryptString		__ItemID		= new BCryptString( true );
}
