/// <summary>
/// One static flag that records whether the friend list should open; it starts false.
/// </summary>
public class MainTitleInfo
{
    public static bool m_bOpenFriendList = false;
}
