/// <summary>
/// Finishes loaded records: ItemBoxData needs nothing, while QuestData gets its perform condition
/// lowercased and its raw reward fields turned into string and int arrays.
/// </summary>
public class GameDataLoadSecond
{

	public static void Proc (ItemBoxData d)
	{
	}

	public static void Proc(QuestData d)
	{
		// Runs before SettingQuestData, so that call sees the lowercased condition.
		d.m_strPerformCondition= d.m_strPerformCondition.ToLower();
		GameData.SettingQuestData (d);
		
		d.m_arrRewardItem = GameData.MakeArrayString( d.m__RewardItem );
		d.m_arrRewardItemParam = GameData.MakeArrayInt( d.m__RewardItemParam );

		d.m_arrRewardSelectItem = GameData.MakeArrayString( d.m__RewardSelectItem );
		d.m_arrRewardSelectItemParam = GameData.MakeArrayInt( d.m__RewardSelectItemParam );
		d.m_arrRewardSelectItemNumber = GameData.MakeArrayInt( d.m__RewardselectItemNumber );

	}
}
