/*
 * Plain record of one fishing battle log entry, with no behaviour.
 */
using System;

public class FishingBattleLog
{
	public Int64 hub_uid = 0;
	public int type = 0;
	public int count = 0;
	public DateTime date = UnityUtil.DefaultDate;
	public string fish_id = string.Empty;
}
