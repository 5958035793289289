/// <summary>
/// One row of the pearl attribute table (TDPearlAttributeValue): the rates by which a pearl of a
/// grade raises HP, attack and defence.
/// </summary>
public class TDPearlEnhanceRate
{
	public float STATUS_HP_RATE;
	public float STATUS_AP_RATE;
	public float STATUS_DP_RATE;
}
