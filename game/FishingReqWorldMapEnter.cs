/*
 * Request holding one map ID string and four boolean flags, each in a BCrypt wrapper reached
 * through a property's .val. Set copies all five values and then calls SetCrypt when IsCrypt is
 * set. Binary fields use tags 1 to 5 in declaration order, and the JSON form uses keys m1 to m5
 * for the same fields, so the two encodings line up one to one. NewRes gives the
 * FishingResWorldMapEnter that carries the reply.
 */
using UnityEngine;

public class FishingReqWorldMapEnter : BProtocolBase
{
  public FishingReqWorldMapEnter()
  {
    __strGradeALastMapId = new BCryptString();
    __bReqNewMapByFishBook = new BCryptBool();
    __bReqLevelUpReward = new BCryptBool();
    __bReqGuildBattleUpdate = new BCryptBool();
    __bReqGuildBattleResult = new BCryptBool();
  }

  public FishingResWorldMapEnter NewRes { get{ return new FishingResWorldMapEnter(); } }
  public delegate void ResFunc(FishingResWorldMapEnter res);
  public string m_strGradeALastMapId { get { return __strGradeALastMapId.val; } set { __strGradeALastMapId.val = value; } }
  public bool m_bReqNewMapByFishBook { get { return __bReqNewMapByFishBook.val; } set { __bReqNewMapByFishBook.val = value; } }
  public bool m_bReqLevelUpReward { get { return __bReqLevelUpReward.val; } set { __bReqLevelUpReward.val = value; } }
  public bool m_bReqGuildBattleUpdate { get { return __bReqGuildBattleUpdate.val; } set { __bReqGuildBattleUpdate.val = value; } }
  public bool m_bReqGuildBattleResult { get { return __bReqGuildBattleResult.val; } set { __bReqGuildBattleResult.val = value; } }

  public override ushort PacketID()
  {
    return 0;
  }

  /// <summary>
  /// All five values are copied before SetCrypt, so SetCrypt, run only when IsCrypt is true, is
  /// applied to the copied state rather than the old one.
  /// </summary>
  public void Set(FishingReqWorldMapEnter v)
  {
    __strGradeALastMapId.val = v.m_strGradeALastMapId;
    __bReqNewMapByFishBook.val = v.m_bReqNewMapByFishBook;
    __bReqLevelUpReward.val = v.m_bReqLevelUpReward;
    __bReqGuildBattleUpdate.val = v.m_bReqGuildBattleUpdate;
    __bReqGuildBattleResult.val = v.m_bReqGuildBattleResult;

    if (IsCrypt) {
      SetCrypt();
    }
  }

  public override void SetCrypt()
  {
    base.SetCrypt();
    __strGradeALastMapId.SetCrypt();
    __bReqNewMapByFishBook.SetCrypt();
    __bReqLevelUpReward.SetCrypt();
    __bReqGuildBattleUpdate.SetCrypt();
    __bReqGuildBattleResult.SetCrypt();
  }

  /// <summary>
  /// Returns false at the first field the stream refuses. Fields after it are not written; for
  /// example, when tag 3 fails, the flags at tags 4 and 5 are left out.
  /// </summary>
  public override bool Write(BProtocolStreamWrite s)
  {
    // m1
    if (!s.Write(__strGradeALastMapId, 1)) { return false; }
    // m2
    if (!s.Write(__bReqNewMapByFishBook, 2)) { return false; }
    // m3
    if (!s.Write(__bReqLevelUpReward, 3)) { return false; }
    // m4
    if (!s.Write(__bReqGuildBattleUpdate, 4)) { return false; }
    // m5
    if (!s.Write(__bReqGuildBattleResult, 5)) { return false; }

    return true;
  }

  public override bool Read(BProtocolStreamRead s)
  {
    // m1
    if (!s.Read(__strGradeALastMapId, 1)) { return false; }
    // m2
    if (!s.Read(__bReqNewMapByFishBook, 2)) { return false; }
    // m3
    if (!s.Read(__bReqLevelUpReward, 3)) { return false; }
    // m4
    if (!s.Read(__bReqGuildBattleUpdate, 4)) { return false; }
    // m5
    if (!s.Read(__bReqGuildBattleResult, 5)) { return false; }

    return true;
  }

  public override void Write(JSONObject json)
  {
    json.SetField("m1", m_strGradeALastMapId);
    json.SetField("m2", m_bReqNewMapByFishBook);
    json.SetField("m3", m_bReqLevelUpReward);
    json.SetField("m4", m_bReqGuildBattleUpdate);
    json.SetField("m5", m_bReqGuildBattleResult);
  }

  /// <summary>
  /// Overwrites each field from m1 to m5, and nothing here checks the JSON value types before
  /// reading them.
  /// </summary>
  public override void Read(JSONObject json)
  {
    
    m_strGradeALastMapId = json["m1"].str;
    m_bReqNewMapByFishBook = json["m2"].b;
    m_bReqLevelUpReward = json["m3"].b;
    m_bReqGuildBattleUpdate = json["m4"].b;
    m_bReqGuildBattleResult = json["m5"].b;
  }
  BCryptString __strGradeALastMapId;
  BCryptBool __bReqNewMapByFishBook;
  BCryptBool __bReqLevelUpReward;
  BCryptBool __bReqGuildBattleUpdate;
  BCryptBool __bReqGuildBattleResult;
}
