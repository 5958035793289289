using System;
using System.IO;
using Xunit;

// The quest table's rows as the game reads them: the quest popup shows the first reward item with its
// count, so every reward item has a count beside it, and a quest's goal is a number its progress reaches.
[Collection("engine")]
public class QuestRowTests
{
	[Fact]
	public void EveryRewardItemHasItsCountAndEveryGoalIsANumber()
	{
		string data = Path.Combine(DataFolder(), "nu", "data.json");
		JSONObject root = new JSONObject(File.ReadAllText(data));
		int rows = 0;
		foreach (JSONObject row in root["QuestData"].list)
		{
			QuestData q = new QuestData(new Json.Value(row));
			GameDataLoadSecond.Proc(q);
			Assert.Equal(q.m_arrRewardItem.Count, q.m_arrRewardItemParam.Count);
			Assert.Equal(q.m_arrRewardSelectItem.Count, q.m_arrRewardSelectItemParam.Count);
			int goal;
			Assert.True(int.TryParse(q.m_strPerformParam, out goal) && goal > 0, q.m_strID + " goal: " + q.m_strPerformParam);
			rows++;
		}
		Assert.True(rows > 0);
	}

	private static string DataFolder()
	{
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
		{
			string data = Path.Combine(d.FullName, "game", "data");
			if (Directory.Exists(data)) return data;
		}
		throw new DirectoryNotFoundException("game/data");
	}
}
