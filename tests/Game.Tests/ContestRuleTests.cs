using System.Collections.Generic;
using Xunit;

// The contests' results tab (PopupContestCamera.SetContestResultData): it lists a map's contests that have
// ended, latest first; the running contest and the coming ones are on the schedule tab only.
[Collection("engine")]
public class ContestRuleTests
{
	static FishingContest Contest(string id, string map, int begin, int end)
	{
		FishingContest c = new FishingContest();
		c.m_strID = id;
		c.m_strMapID = map;
		c.m_iTimeBegin = begin;
		c.m_iTimeEnd = end;
		c.m_strDateBegin = UnityUtil.GetLeftTimeDateStr(-begin);
		c.m_strDateEnd = UnityUtil.GetLeftTimeDateStr(-end);
		return c;
	}

	[Fact]
	public void TheResultsListTheMapsEndedContestsLatestFirst()
	{
		UserInfo.LastLoginDate = System.DateTime.Now;
		UserInfo.ListContest.Clear();
		UserInfo.ListContest.AddRange(new List<FishingContest> {
			Contest("old", "M_0001_04", -4 * 86400, -3 * 86400),
			Contest("last", "M_0001_04", -2 * 86400, -86400),
			Contest("running", "M_0001_04", -60, 86400),
			Contest("next", "M_0001_04", 2 * 86400, 3 * 86400),
			Contest("elsewhere", "M_0002_04", -2 * 86400, -86400) });
		ContestInfo.Init();
		ContestInfo.SortingContestData();

		List<string> ids = ContestInfo.GetResultContestList("M_0001_04").ConvertAll(c => c.m_strID);

		Assert.Equal(new[] { "last", "old" }, ids);
	}

	// A contest's begin and end are shown rounded to ten minutes: 14:37 shows 14:40 in its own hour,
	// and only a minute past 50 carries into the next hour (14:57 shows 15:00, 23:56 shows 0:00).
	[Fact]
	public void TheShownTimeRoundsToTenMinutesAndCarriesOnlyPast50()
	{
		Assert.Equal(new[] { 14, 40 }, ContestInfo.GetUITime(new System.DateTime(2026, 12, 14, 14, 37, 0)));
		Assert.Equal(new[] { 15, 0 }, ContestInfo.GetUITime(new System.DateTime(2026, 12, 14, 14, 57, 0)));
		Assert.Equal(new[] { 0, 0 }, ContestInfo.GetUITime(new System.DateTime(2026, 12, 14, 23, 56, 0)));
	}
}
