/*
 * Request carrying a battle UID, a result ID and a member-reward flag. Each value is held in a
 * BCrypt wrapper that the public properties read and write through .val. Set copies another
 * instance and then calls SetCrypt. Binary tags 1 to 3 match JSON keys m1 to m3, so both encodings
 * carry the same fields in the same order. NewRes builds the matching
 * FishingResGuildBattleRewardTake.
 */
using UnityEngine;

public class FishingReqGuildBattleRewardTake : BProtocolBase
{
  public FishingReqGuildBattleRewardTake()
  {
    __nBattleUID = new BCryptInt64();
    __nResultID = new BCryptInt64();
    __bMemberReward = new BCryptBool();
  }

  public FishingResGuildBattleRewardTake NewRes { get{ return new FishingResGuildBattleRewardTake(); } }
  public delegate void ResFunc(FishingResGuildBattleRewardTake res);
  public long m_nBattleUID { get { return __nBattleUID.val; } set { __nBattleUID.val = value; } }
  public long m_nResultID { get { return __nResultID.val; } set { __nResultID.val = value; } }
  public bool m_bMemberReward { get { return __bMemberReward.val; } set { __bMemberReward.val = value; } }

  public override ushort PacketID()
  {
    return 0;
  }

  /// <summary>
  /// All three values are copied first, so the SetCrypt call below, taken only when IsCrypt is set,
  /// covers the new values rather than the old ones.
  /// </summary>
  public void Set(FishingReqGuildBattleRewardTake v)
  {
    __nBattleUID.val = v.m_nBattleUID;
    __nResultID.val = v.m_nResultID;
    __bMemberReward.val = v.m_bMemberReward;

    if (IsCrypt) {
      SetCrypt();
    }
  }

  public override void SetCrypt()
  {
    base.SetCrypt();
    __nBattleUID.SetCrypt();
    __nResultID.SetCrypt();
    __bMemberReward.SetCrypt();
  }

  /// <summary>
  /// Stops at the first failed field and returns false, so a failure at tag 2 leaves tag 3
  /// unwritten.
  /// </summary>
  public override bool Write(BProtocolStreamWrite s)
  {
    // m1
    if (!s.Write(__nBattleUID, 1)) { return false; }
    // m2
    if (!s.Write(__nResultID, 2)) { return false; }
    // m3
    if (!s.Write(__bMemberReward, 3)) { return false; }

    return true;
  }

  public override bool Read(BProtocolStreamRead s)
  {
    // m1
    if (!s.Read(__nBattleUID, 1)) { return false; }
    // m2
    if (!s.Read(__nResultID, 2)) { return false; }
    // m3
    if (!s.Read(__bMemberReward, 3)) { return false; }

    return true;
  }

  public override void Write(JSONObject json)
  {
    json.SetField("m1", m_nBattleUID);
    json.SetField("m2", m_nResultID);
    json.SetField("m3", m_bMemberReward);
  }

  public override void Read(JSONObject json)
  {
    
    m_nBattleUID = json["m1"].l;
    m_nResultID = json["m2"].l;
    m_bMemberReward = json["m3"].b;
  }
  BCryptInt64 __nBattleUID;
  BCryptInt64 __nResultID;
  BCryptBool __bMemberReward;
}
