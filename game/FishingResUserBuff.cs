/*
 * Response whose only field is a return code wrapped in a BCryptInt. The property reads and writes
 * it through .val, it is encoded as binary tag 1 or JSON key m1, and Set copies it before SetCrypt
 * when IsCrypt is set.
 */
using UnityEngine;

public class FishingResUserBuff : BProtocolBase
{
  public FishingResUserBuff()
  {
    __iReturnCode = new BCryptInt();
  }

  public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }

  public override ushort PacketID()
  {
    return 0;
  }

  /// <summary>
  /// Exposes the tag-1 code through the base-class ReturnCode contract.
  /// </summary>
  public override int ReturnCode()
  {
    return m_iReturnCode;
  }

  public void Set(FishingResUserBuff v)
  {
    __iReturnCode.val = v.m_iReturnCode;

    if (IsCrypt) {
      SetCrypt();
    }
  }

  public override void SetCrypt()
  {
    base.SetCrypt();
    __iReturnCode.SetCrypt();
  }

  public override bool Write(BProtocolStreamWrite s)
  {
    // m1
    if (!s.Write(__iReturnCode, 1)) { return false; }

    return true;
  }

  public override bool Read(BProtocolStreamRead s)
  {
    // m1
    if (!s.Read(__iReturnCode, 1)) { return false; }

    return true;
  }

  public override void Write(JSONObject json)
  {
    json.SetField("m1", m_iReturnCode);
  }

  public override void Read(JSONObject json)
  {
    
    m_iReturnCode = json["m1"].i;
  }
  BCryptInt __iReturnCode;
}
