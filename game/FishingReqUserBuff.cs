/*
 * Request with no payload. Binary and JSON Write and Read finish at once without touching the
 * stream or object, and NewRes supplies an empty FishingResUserBuff to receive the reply.
 */
using UnityEngine;

public class FishingReqUserBuff : BProtocolBase
{
  public FishingReqUserBuff()
  {
  }

  public FishingResUserBuff NewRes { get{ return new FishingResUserBuff(); } }
  public delegate void ResFunc(FishingResUserBuff res);

  public override ushort PacketID()
  {
    return 0;
  }

  public void Set(FishingReqUserBuff v)
  {

    if (IsCrypt) {
      SetCrypt();
    }
  }

  public override void SetCrypt()
  {
    base.SetCrypt();
  }

  public override bool Write(BProtocolStreamWrite s)
  {
    return true;
  }

  public override bool Read(BProtocolStreamRead s)
  {
    return true;
  }

  public override void Write(JSONObject json)
  {
  }

  public override void Read(JSONObject json)
  {
    
  }
}
