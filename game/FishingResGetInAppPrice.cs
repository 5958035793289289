/// <summary>
/// Packet 209 is a response that carries a return code and a list of FishingKeyValue entries, each
/// held in a BCrypt container. Set copies both from another response and re-applies SetCrypt when
/// IsCrypt is true. Binary Write and Read use tag 1 for the code and tag 2 for the list as an
/// array. JSON uses "m1" for the code and an array under "m2" in which each entry serializes
/// itself.
/// </summary>
public class FishingResGetInAppPrice : BProtocolBase {

  public static ushort PACKET_ID
  {
    get { return 209; }
  }

  public FishingResGetInAppPrice()
  {
    __iReturnCode = new BCryptInt();
    __listPrice = new BCryptList<FishingKeyValue>();
  }

  BCryptInt __iReturnCode;

  public int m_iReturnCode
  {
    get { return __iReturnCode.val; }
    set { __iReturnCode.val = value; }
  }
  BCryptList<FishingKeyValue> __listPrice;

  /// <summary>
  /// Only a getter exists, so callers change the list's contents rather than replacing the list.
  /// </summary>
  public BCryptList<FishingKeyValue> m_listPrice { get { return __listPrice; } }
  public override ushort PacketID()
  {
    return PACKET_ID;
  }

  public override int ReturnCode()
  {
    return m_iReturnCode;
  }

  public void Set( FishingResGetInAppPrice v )
  {
    __iReturnCode.val = v.m_iReturnCode;
    // The list is copied through its own Set instead of by sharing the source's list object.
    __listPrice.Set( v.m_listPrice );

    if ( IsCrypt )
      SetCrypt();
  }

  public override void SetCrypt()
  {
    base.SetCrypt();
    __iReturnCode.SetCrypt();
    __listPrice.SetCrypt();
  }

  public override bool Write( BProtocolStreamWrite s )
  {
    if ( !s.Write( __iReturnCode, 1 ) )
      return false;

    if ( !s.WriteArray<FishingKeyValue>( m_listPrice, 2 ) )
      return false;

    return true;

  }

  public override bool Read( BProtocolStreamRead s )
  {
    if ( !s.Read( __iReturnCode, 1 ) )
      return false;

    if ( !s.ReadArray<FishingKeyValue>( m_listPrice, 2 ) )
      return false;

    return true;

  }
  public override void Write( JSONObject json )
  {
    json.SetField( "m1", m_iReturnCode );
    // Each entry writes into its own new JSON object, which is appended to the one array stored
    // under "m2".
    JSONObject js1 = JSONObject.arr;

    foreach ( FishingKeyValue i in m_listPrice )
    {
      JSONObject js2 = JSONObject.obj;

      i.Write( js2 );
      js1.Add( js2 );
    }
    json.SetField( "m2", js1 );
  }

  public override void Read( JSONObject json )
  {
    m_iReturnCode = (int) json["m1"].i;
    // When "m2" is not an array, the list is left as it was. Elements that are not objects are
    // skipped and logged only when D.L is true. Entries are appended, so any items already in the
    // list stay.
    if ( json["m2"].type == JSONObject.Type.ARRAY)
    {
      JSONObject js2 = json["m2"];
      foreach ( JSONObject arrayElement2 in js2.list )
      {
        if ( arrayElement2.type != JSONObject.Type.OBJECT )
        {
          if ( D.L )
            UnityEngine.Debug.LogError( "json is not object," + arrayElement2.type );
          continue;
        }

        FishingKeyValue arg2 = new FishingKeyValue();
        arg2.Read( arrayElement2 );
        m_listPrice.Add(arg2);
      }
    }
  }
}
