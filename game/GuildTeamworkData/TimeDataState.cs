/*
 * Names three time phases: NotStart 0, Normal 1 and End 2.
 */
namespace GuildTeamworkData
{
	public enum TimeDataState
	{
		NotStart = 0,
		Normal = 1,
		End = 2
	}
}
