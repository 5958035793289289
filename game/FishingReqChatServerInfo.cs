/// <summary>
/// Packet 210 is a request with no fields, and packet 211 is its response, which carries a return
/// code, a server IP string, a port, a game server id and a login key, each held in a BCrypt
/// wrapper. Because the request has no fields, its binary and JSON reads and writes do nothing and
/// report success. The response's properties read and write through its wrappers. Its Set copies
/// another response's values and then re-applies SetCrypt when IsCrypt is true. Its Write and Read
/// carry the five fields through the binary stream with tags 1 to 5, or through JSON keys "m1" to
/// "m5".
/// </summary>
public class FishingReqChatServerInfo : BProtocolBase {

  public static ushort PACKET_ID
  {
    get { return 210; }
  }

  /// <summary>
  /// A new empty response is built on every read of this property, so two reads never return the
  /// same instance.
  /// </summary>
  public FishingResChatServerInfo NewRes {
    get {
      return new FishingResChatServerInfo();
    }
  }

  public delegate void ResFunc(FishingResChatServerInfo res);

  public FishingReqChatServerInfo()
  {
  }

  public override ushort PacketID()
  {
    return PACKET_ID;
  }

  /// <summary>
  /// The request has no fields to copy, so Set only re-applies encryption when IsCrypt is set.
  /// </summary>
  public void Set( FishingReqChatServerInfo v )
  {

    if ( IsCrypt )
      SetCrypt();
  }

  public override void SetCrypt()
  {
    base.SetCrypt();
  }

  /// <summary>
  /// Nothing is written for a field-less packet, and the write still reports success so sending can
  /// go ahead.
  /// </summary>
  public override bool Write( BProtocolStreamWrite s )
  {
    return true;

  }

  public override bool Read( BProtocolStreamRead s )
  {
    return true;

  }
  public override void Write( JSONObject json )
  {
  }

  public override void Read( JSONObject json )
  {
  }
}

public class FishingResChatServerInfo : BProtocolBase {

  public static ushort PACKET_ID
  {
    get { return 211; }
  }

  public FishingResChatServerInfo()
  {
    // All five wrappers are created here, so the accessors, Set, SetCrypt, Write and Read can use
    // them without null checks.
    __iReturnCode = new BCryptInt();
    __strSeverIP = new BCryptString();
    __iSeverPort = new BCryptInt();
    __iGameSeverId = new BCryptInt();
    __iLoginKey = new BCryptInt();
  }

  BCryptInt __iReturnCode;

  public int m_iReturnCode
  {
    get { return __iReturnCode.val; }
    set { __iReturnCode.val = value; }
  }
  BCryptString __strSeverIP;

  public string m_strSeverIP
  {
    get { return __strSeverIP.val; }
    set { __strSeverIP.val = value; }
  }
  BCryptInt __iSeverPort;

  public int m_iSeverPort
  {
    get { return __iSeverPort.val; }
    set { __iSeverPort.val = value; }
  }
  BCryptInt __iGameSeverId;

  public int m_iGameSeverId
  {
    get { return __iGameSeverId.val; }
    set { __iGameSeverId.val = value; }
  }
  BCryptInt __iLoginKey;

  public int m_iLoginKey
  {
    get { return __iLoginKey.val; }
    set { __iLoginKey.val = value; }
  }
  public override ushort PacketID()
  {
    return PACKET_ID;
  }

  public override int ReturnCode()
  {
    return m_iReturnCode;
  }

  /// <summary>
  /// Values pass through the source's getters into this instance's own wrappers, so the two
  /// responses share no wrapper objects.
  /// </summary>
  public void Set( FishingResChatServerInfo v )
  {
    __iReturnCode.val = v.m_iReturnCode;
    __strSeverIP.val = v.m_strSeverIP;
    __iSeverPort.val = v.m_iSeverPort;
    __iGameSeverId.val = v.m_iGameSeverId;
    __iLoginKey.val = v.m_iLoginKey;

    if ( IsCrypt )
      SetCrypt();
  }

  /// <summary>
  /// The base state is set first, then each of the five wrappers.
  /// </summary>
  public override void SetCrypt()
  {
    base.SetCrypt();
    __iReturnCode.SetCrypt();
    __strSeverIP.SetCrypt();
    __iSeverPort.SetCrypt();
    __iGameSeverId.SetCrypt();
    __iLoginKey.SetCrypt();
  }

  /// <summary>
  /// Tags 1 to 5 must match Read's tags and order. The first failed write returns false and leaves
  /// the later fields unwritten.
  /// </summary>
  public override bool Write( BProtocolStreamWrite s )
  {
    if ( !s.Write( __iReturnCode, 1 ) )
      return false;
    if ( !s.Write( __strSeverIP, 2 ) )
      return false;
    if ( !s.Write( __iSeverPort, 3 ) )
      return false;
    if ( !s.Write( __iGameSeverId, 4 ) )
      return false;
    if ( !s.Write( __iLoginKey, 5 ) )
      return false;

    return true;

  }

  /// <summary>
  /// Reading stops at the first failure, so fields read before it keep their new values while the
  /// later ones keep their old ones.
  /// </summary>
  public override bool Read( BProtocolStreamRead s )
  {
    if ( !s.Read( __iReturnCode, 1 ) )
      return false;
    if ( !s.Read( __strSeverIP, 2 ) )
      return false;
    if ( !s.Read( __iSeverPort, 3 ) )
      return false;
    if ( !s.Read( __iGameSeverId, 4 ) )
      return false;
    if ( !s.Read( __iLoginKey, 5 ) )
      return false;

    return true;

  }
  public override void Write( JSONObject json )
  {
    json.SetField( "m1", m_iReturnCode );
    json.SetField( "m2", m_strSeverIP );
    json.SetField( "m3", m_iSeverPort );
    json.SetField( "m4", m_iGameSeverId );
    json.SetField( "m5", m_iLoginKey );
  }

  public override void Read( JSONObject json )
  {
    // Assigning through the properties stores each JSON value inside its wrapper rather than
    // replacing the wrapper.
    m_iReturnCode = json["m1"].i;
    m_strSeverIP = json["m2"].str;
    m_iSeverPort = json["m3"].i;
    m_iGameSeverId = json["m4"].i;
    m_iLoginKey = json["m5"].i;

  }
}
