/*
 * Response with a return code and a new-mail flag, each in a BCrypt wrapper behind a property,
 * written under binary tags 1 and 2 and JSON keys m1 and m2. ReturnCode exposes the code to the
 * base class, and Set copies both values before calling SetCrypt when IsCrypt is true.
 */
using UnityEngine;

public class FishingResGuildBattleRewardTake : BProtocolBase
{
  public FishingResGuildBattleRewardTake()
  {
    __iReturnCode = new BCryptInt();
    __bNewMail = new BCryptBool();
  }

  public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
  public bool m_bNewMail { get { return __bNewMail.val; } set { __bNewMail.val = value; } }

  public override ushort PacketID()
  {
    return 0;
  }

  public override int ReturnCode()
  {
    return m_iReturnCode;
  }

  public void Set(FishingResGuildBattleRewardTake v)
  {
    __iReturnCode.val = v.m_iReturnCode;
    __bNewMail.val = v.m_bNewMail;

    if (IsCrypt) {
      SetCrypt();
    }
  }

  public override void SetCrypt()
  {
    base.SetCrypt();
    __iReturnCode.SetCrypt();
    __bNewMail.SetCrypt();
  }

  /// <summary>
  /// If the return code fails to write, the flag at tag 2 is never attempted and false is returned.
  /// </summary>
  public override bool Write(BProtocolStreamWrite s)
  {
    // m1
    if (!s.Write(__iReturnCode, 1)) { return false; }
    // m2
    if (!s.Write(__bNewMail, 2)) { return false; }

    return true;
  }

  public override bool Read(BProtocolStreamRead s)
  {
    // m1
    if (!s.Read(__iReturnCode, 1)) { return false; }
    // m2
    if (!s.Read(__bNewMail, 2)) { return false; }

    return true;
  }

  public override void Write(JSONObject json)
  {
    json.SetField("m1", m_iReturnCode);
    json.SetField("m2", m_bNewMail);
  }

  public override void Read(JSONObject json)
  {
    
    m_iReturnCode = json["m1"].i;
    m_bNewMail = json["m2"].b;
  }
  BCryptInt __iReturnCode;
  BCryptBool __bNewMail;
}
