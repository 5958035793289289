/*
 * Pairs a friend with a battle record; the constructor fills both, so neither starts null.
 */
using UnityEngine;

public class FriendBattleData
{
    public FriendV4Info m_friendData;
    public FishingBattleInfo m_battleInfo;

    public FriendBattleData()
    {
        m_friendData = new FriendV4Info();
        m_battleInfo = new FishingBattleInfo();
    }
}
