/*
 * Response holding a return code, a map ID string and two boolean flags, each in a BCrypt wrapper
 * reached through a property's .val. Set copies all four and then calls SetCrypt when IsCrypt is
 * true, and ReturnCode hands the code to the base class. Binary tags 1 to 4 and JSON keys m1 to m4
 * carry the same fields in the same order.
 */
using UnityEngine;

public class FishingResWorldMapEnter : BProtocolBase
{
  public FishingResWorldMapEnter()
  {
    __iReturnCode = new BCryptInt();
    __strRewardMapId = new BCryptString();
    __bExistLevelUpData = new BCryptBool();
    __bExistGuildBattleData = new BCryptBool();
  }

  public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
  public string m_strRewardMapId { get { return __strRewardMapId.val; } set { __strRewardMapId.val = value; } }
  public bool m_bExistLevelUpData { get { return __bExistLevelUpData.val; } set { __bExistLevelUpData.val = value; } }
  public bool m_bExistGuildBattleData { get { return __bExistGuildBattleData.val; } set { __bExistGuildBattleData.val = value; } }

  public override ushort PacketID()
  {
    return 0;
  }

  public override int ReturnCode()
  {
    return m_iReturnCode;
  }

  /// <summary>
  /// Values are copied before SetCrypt, so the wrappers are processed with their new contents.
  /// Without IsCrypt, the values are copied and nothing else happens.
  /// </summary>
  public void Set(FishingResWorldMapEnter v)
  {
    __iReturnCode.val = v.m_iReturnCode;
    __strRewardMapId.val = v.m_strRewardMapId;
    __bExistLevelUpData.val = v.m_bExistLevelUpData;
    __bExistGuildBattleData.val = v.m_bExistGuildBattleData;

    if (IsCrypt) {
      SetCrypt();
    }
  }

  public override void SetCrypt()
  {
    base.SetCrypt();
    __iReturnCode.SetCrypt();
    __strRewardMapId.SetCrypt();
    __bExistLevelUpData.SetCrypt();
    __bExistGuildBattleData.SetCrypt();
  }

  public override bool Write(BProtocolStreamWrite s)
  {
    // m1
    if (!s.Write(__iReturnCode, 1)) { return false; }
    // m2
    if (!s.Write(__strRewardMapId, 2)) { return false; }
    // m3
    if (!s.Write(__bExistLevelUpData, 3)) { return false; }
    // m4
    if (!s.Write(__bExistGuildBattleData, 4)) { return false; }

    return true;
  }

  /// <summary>
  /// Reads tags 1 to 4 in order. A failure returns false and leaves the remaining fields as they
  /// were.
  /// </summary>
  public override bool Read(BProtocolStreamRead s)
  {
    // m1
    if (!s.Read(__iReturnCode, 1)) { return false; }
    // m2
    if (!s.Read(__strRewardMapId, 2)) { return false; }
    // m3
    if (!s.Read(__bExistLevelUpData, 3)) { return false; }
    // m4
    if (!s.Read(__bExistGuildBattleData, 4)) { return false; }

    return true;
  }

  public override void Write(JSONObject json)
  {
    json.SetField("m1", m_iReturnCode);
    json.SetField("m2", m_strRewardMapId);
    json.SetField("m3", m_bExistLevelUpData);
    json.SetField("m4", m_bExistGuildBattleData);
  }

  /// <summary>
  /// Each key overwrites its field, and m2 is read through .str into the string wrapper.
  /// </summary>
  public override void Read(JSONObject json)
  {
    
    m_iReturnCode = json["m1"].i;
    m_strRewardMapId = json["m2"].str;
    m_bExistLevelUpData = json["m3"].b;
    m_bExistGuildBattleData = json["m4"].b;
  }
  BCryptInt __iReturnCode;
  BCryptString __strRewardMapId;
  BCryptBool __bExistLevelUpData;
  BCryptBool __bExistGuildBattleData;
}
