/* List Data Class */
public class ItemList {
	/// <summary>
	/// Public string fields stay null until set; this class never fills or checks them.
	/// </summary>
	public string  productID;
	public string  formattedString;
	public string  localizedTitle;
	public string  localizedDescription;
	public string  itemDiv;
	public string  currencyCode;
	/// <summary>
	/// Zero by default; a long holds values too large for an int.
	/// </summary>
	public long amountMicros;
}
