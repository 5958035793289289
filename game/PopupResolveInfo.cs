/// <summary>
/// Holds an item's UID and string ID, stored in wrapper objects and exposed through plain
/// properties.
/// </summary>
public class PopupResolveInfo
{
	private BCryptInt64 __ItemUID = new BCryptInt64(true);
	private BCryptString __ItemID = new BCryptString(true);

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
}
