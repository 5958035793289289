/// <summary>
/// Plain data holder pairing an item ID with a ratio and a count.
/// </summary>
public class InBoxInfo
{
	public InBoxInfo()
	{
	}

	public string m_strItemID;
	public int m_iRatio;
	public int m_iCount;
}
