using System.Collections.Generic;

/// <summary>
/// 장비 강화 이벤트 정보
/// </summary>
public class EquipUpgradeEventInfo
{
	/// <summary>
	/// Static list shared by all readers; entries map a grade to its discount percentages.
	/// </summary>
	public static List<EquipUpgradeEventInfo> InstanceList = new List<EquipUpgradeEventInfo>();
	public int GradeID = 0;
	public int DiscountPercent = 0;
	public int DiscountTicketPercent = 0;
}
