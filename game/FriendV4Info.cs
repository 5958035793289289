using System;

public class FriendV4Info
{
	public Int64 hub_uid;
	public Int64 user_uid;
	public string hub_id = string.Empty;
	public string picture = string.Empty;
	public string country = string.Empty;
	/// <summary>
	/// Shown name is always the hub id.
	/// </summary>
	public string display_name { get { return hub_id; } }
	public DateTime date_login = UnityUtil.DefaultDate;
	public DateTime date_send = UnityUtil.DefaultDate;
	public int level = 0;

	public string guild_name = string.Empty; // PHP에서 가져온 값은 마지막 가입자 이름으로 덮어씀
	public DateTime date_rent = UnityUtil.DefaultDate; // 대여 마지막 날짜로 덮어씀
	public EquipSocketItemInfo main_pearl = new EquipSocketItemInfo(); // 대표 펄 장착값으로 덮어씀
	public int point = 0; // PHP에서 props에 들어있는 값을 꺼내서 덮어씀
	public int tier = 0; // PHP에서 props에 들어있는 값을 꺼내서 덮어씀

	/// <summary>
	/// Comparison for List.Sort that puts higher levels first, e.g. levels 5, 12, 3 sort as 12, 5,
	/// 3; equal levels keep no set order.
	/// </summary>
	public static int HighLevelOrder(FriendV4Info a, FriendV4Info b)
	{
		if (a.level == b.level) return 0;
		if (a.level > b.level) return -1;
		return 1;
	}
}
