using System.Collections.Generic;

/// <summary>
/// 일반 뽑기 가격 정보
/// </summary>
public class GachaPriceInfo
{
    static public Dictionary<string, GachaPriceInfo> InstanceMap = new Dictionary<string, GachaPriceInfo>();
    static public List<GachaPriceInfo> LastList = null;
    
	public string gacha_id = string.Empty;
	public string text  = string.Empty;

	public int gold_price  = 0;
	public int cash_price  = 0;
	
	/// <summary>
	/// Separate price for a ten-pull draw, not derived from cash_price.
	/// </summary>
	public int cash10_price  = 0;		// 열번 뽑기 특수성
}
