/// <summary>
/// Two shared float constants, 22 and 219, named for gold and cash upgrades.
/// </summary>
public class ServerConstData{
	
	public const float constUpgradeGold = 22;
	
	public const float constUpgradeCash = 219;

}
