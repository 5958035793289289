/*
 * Static fields hold the aquarium screen's state: the list flag, the social and friend-visit mode,
 * the visited friend's hub UID, the last visit response and the top bar category.
 */
using System;
using UnityEngine;

public class AquaInfo
{
    public static bool m_bOpenAquaList = false;
    public static bool m_bSocialMode = false;
    public static bool m_bNonFriend = false;
    public static Int64 m_nFriendHubUID = 0;
    public static FishingResVisitFriendAqua m_resFriendAqua = new FishingResVisitFriendAqua();
    public static TopbarUICategory m_eCategory = TopbarUICategory.Normal;
}
