/*
 * Request with no payload fields. Its binary and JSON Write and Read finish at once without
 * touching the stream or object, so only the message type itself goes out, and NewRes pairs it
 * with FishingResGuildBattleAttendMember for the reply.
 */
using UnityEngine;

public class FishingReqGuildBattleAttendMember : BProtocolBase
{
  public FishingReqGuildBattleAttendMember()
  {
  }

  public FishingResGuildBattleAttendMember NewRes { get{ return new FishingResGuildBattleAttendMember(); } }
  public delegate void ResFunc(FishingResGuildBattleAttendMember res);

  public override ushort PacketID()
  {
    return 0;
  }

  public void Set(FishingReqGuildBattleAttendMember v)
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
