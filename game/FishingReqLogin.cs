/*
 * Builds the login request, which carries no fields, so it is only packet ID 45 plus a factory for
 * the FishingResLogin reply.
 */
using UnityEngine;
/// <summary>
/// 게임 로그인시에 데이터를 요청한다
/// </summary>
public class FishingReqLogin : BProtocolBase
{
public delegate void ResFunc(FishingResLogin res);

    public static ushort PACKET_ID { get { return 45; } }

    public FishingReqLogin()
    {
    }
    public override ushort PacketID()
    {
        return PACKET_ID;
    }

    public FishingResLogin NewRes
    {
        get
        {
            return new FishingResLogin();
        }
    }
    public void Set(FishingReqLogin v) {

        if(IsCrypt)
        {
            SetCrypt();
        }

    }

    public override void SetCrypt()
    {
        base.SetCrypt();
    }

    /// <summary>
    /// With no fields, both stream methods report success without touching the stream, and the JSON
    /// methods leave the object unchanged.
    /// </summary>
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
