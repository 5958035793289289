/*
 * Defines the request and answer for looking up another player's equipment profile: packet 212
 * carries one 64-bit hub id, and packet 213 carries 31 tagged fields. Each value sits in a wrapper
 * created in the constructor and is reached through a property that reads or writes the wrapper's
 * val. A message is filled through those properties, by Set from another instance, or by one of
 * the two Read methods, and goes out through the matching Write. The binary stream pairs each
 * wrapper with a numeric tag, and the JSON form uses the key "m" followed by that same tag, so
 * both encodings share one numbering. Set ends by calling SetCrypt when the base flag IsCrypt is
 * set.
 */
using System;

/// <summary>
/// Asks for another player's equipment profile, identified by a 64-bit hub id; the answer is packet
/// 213.
/// </summary>
public class FishingReqUserEquipExtend : BProtocolBase {

  /// <summary>
  /// The request's id; PacketID returns this same value, so a caller holding only a BProtocolBase
  /// still gets 212.
  /// </summary>
  public static ushort PACKET_ID
  {
    get { return 212; }
  }

  /// <summary>
  /// Each read of this property builds another empty response, so keep the returned instance if it
  /// is to be filled.
  /// </summary>
  public FishingResUserEquipExtend NewRes {
    get {
      return new FishingResUserEquipExtend();
    }
  }

  /// <summary>
  /// Signature for a callback that receives the answer, typed to the 213 response rather than to
  /// the base class.
  /// </summary>
  public delegate void ResFunc(FishingResUserEquipExtend res);

  /// <summary>
  /// The wrapper is created here so the property, Set, SetCrypt and both stream methods can use it
  /// without a null check.
  /// </summary>
  public FishingReqUserEquipExtend()
  {
    __nTargetHubUID = new BCryptInt64();
  }

  /// <summary>
  /// Code inside the class hands this wrapper itself to the stream, while outside code reaches the
  /// value through m_nTargetHubUID.
  /// </summary>
  BCryptInt64 __nTargetHubUID;

  /// <summary>
  /// Reads and writes pass through the wrapper's val, so this class keeps no plain long field for
  /// the id.
  /// </summary>
  public long m_nTargetHubUID
  {
    get { return __nTargetHubUID.val; }
    set { __nTargetHubUID.val = value; }
  }
  public override ushort PacketID()
  {
    return PACKET_ID;
  }

  /// <summary>
  /// Copies v's id by value into this instance's own wrapper, so the two messages do not share it;
  /// a null v throws NullReferenceException when its property is read.
  /// </summary>
  public void Set( FishingReqUserEquipExtend v )
  {
    __nTargetHubUID.val = v.m_nTargetHubUID;

    if ( IsCrypt )
      SetCrypt();
  }

  /// <summary>
  /// Runs the base step first, then the single field wrapper.
  /// </summary>
  public override void SetCrypt()
  {
    base.SetCrypt();
    __nTargetHubUID.SetCrypt();
  }

  /// <summary>
  /// Returns the stream's result, which is true only when the single field was written.
  /// </summary>
  public override bool Write( BProtocolStreamWrite s )
  {
    // Tag 1 is the only tag; Read expects the id under that same tag, and a false from the stream
    // is passed straight back to the caller.
    if ( !s.Write( __nTargetHubUID, 1 ) )
      return false;

    return true;

  }

  public override bool Read( BProtocolStreamRead s )
  {
    // Reads straight into the wrapper rather than through the property, the same way Write hands
    // the wrapper to the stream.
    if ( !s.Read( __nTargetHubUID, 1 ) )
      return false;

    return true;

  }
  public override void Write( JSONObject json )
  {
    // The JSON key "m1" mirrors stream tag 1, so both encodings number the field alike.
    json.SetField( "m1", m_nTargetHubUID );
  }

  public override void Read( JSONObject json )
  {
    // Read through the long accessor so 64-bit ids keep all their bits rather than passing through
    // the int path.
    m_nTargetHubUID = json["m1"].l;
  }
}

/// <summary>
/// Another player's profile: rod, reel and line with ids and attributes, socket lists for rod and
/// reel, country, points and rank, main pearl, guest flag, guild data and tier.
/// </summary>
public class FishingResUserEquipExtend : BProtocolBase {

  /// <summary>
  /// One above the request's 212, the request this response answers.
  /// </summary>
  public static ushort PACKET_ID
  {
    get { return 213; }
  }

  /// <summary>
  /// Every wrapper is created here so Set, SetCrypt, Read and Write can assume none is null.
  /// </summary>
  public FishingResUserEquipExtend()
  {
    __iReturnCode = new BCryptInt();
    __nRodUID = new BCryptInt64();
    __strRodID = new BCryptString();
    __strRodAttr = new BCryptString();
    __iRodUpgrade = new BCryptInt();
    __iRodEvoGrade = new BCryptInt();
    __nReelUID = new BCryptInt64();
    __strReelID = new BCryptString();
    __strReelAttr = new BCryptString();
    __iReelUpgrade = new BCryptInt();
    __iReelEvoGrade = new BCryptInt();
    __nLineUID = new BCryptInt64();
    __strLineID = new BCryptString();
    __strLineAttr = new BCryptString();
    __listRodSocketInfo = new BCryptList<EquipSocketItemInfo>();
    __listReelSocketInfo = new BCryptList<EquipSocketItemInfo>();
    __strCountry = new BCryptString();
    __iPoint = new BCryptInt();
    __iPointRank = new BCryptInt();
    __nMainPearlUID = new BCryptInt64();
    __strMainPearlID = new BCryptString();
    __strMainPearlAttr = new BCryptString();
    __iMainPearlGrade = new BCryptInt();
    __iMainPearlExp = new BCryptInt();
    __bGuest = new BCryptBool();
    __strGuildName = new BCryptString();
    __nGuildUID = new BCryptInt64();
    __bCanNotGuildInvite = new BCryptBool();
    __strGuildTitleList = new BCryptString();
    __iTier = new BCryptInt();
    __iTierPoint = new BCryptInt();
  }

  /// <summary>
  /// Sent first, under tag 1 and JSON key "m1"; ReturnCode exposes it through the base-class
  /// override.
  /// </summary>
  BCryptInt __iReturnCode;

  public int m_iReturnCode
  {
    get { return __iReturnCode.val; }
    set { __iReturnCode.val = value; }
  }
  BCryptInt64 __nRodUID;

  public long m_nRodUID
  {
    get { return __nRodUID.val; }
    set { __nRodUID.val = value; }
  }
  BCryptString __strRodID;

  public string m_strRodID
  {
    get { return __strRodID.val; }
    set { __strRodID.val = value; }
  }
  BCryptString __strRodAttr;

  public string m_strRodAttr
  {
    get { return __strRodAttr.val; }
    set { __strRodAttr.val = value; }
  }
  BCryptInt __iRodUpgrade;

  public int m_iRodUpgrade
  {
    get { return __iRodUpgrade.val; }
    set { __iRodUpgrade.val = value; }
  }
  BCryptInt __iRodEvoGrade;

  public int m_iRodEvoGrade
  {
    get { return __iRodEvoGrade.val; }
    set { __iRodEvoGrade.val = value; }
  }
  BCryptInt64 __nReelUID;

  public long m_nReelUID
  {
    get { return __nReelUID.val; }
    set { __nReelUID.val = value; }
  }
  BCryptString __strReelID;

  public string m_strReelID
  {
    get { return __strReelID.val; }
    set { __strReelID.val = value; }
  }
  BCryptString __strReelAttr;

  public string m_strReelAttr
  {
    get { return __strReelAttr.val; }
    set { __strReelAttr.val = value; }
  }
  BCryptInt __iReelUpgrade;

  public int m_iReelUpgrade
  {
    get { return __iReelUpgrade.val; }
    set { __iReelUpgrade.val = value; }
  }
  BCryptInt __iReelEvoGrade;

  public int m_iReelEvoGrade
  {
    get { return __iReelEvoGrade.val; }
    set { __iReelEvoGrade.val = value; }
  }
  BCryptInt64 __nLineUID;

  public long m_nLineUID
  {
    get { return __nLineUID.val; }
    set { __nLineUID.val = value; }
  }
  BCryptString __strLineID;

  public string m_strLineID
  {
    get { return __strLineID.val; }
    set { __strLineID.val = value; }
  }
  BCryptString __strLineAttr;

  public string m_strLineAttr
  {
    get { return __strLineAttr.val; }
    set { __strLineAttr.val = value; }
  }
  /// <summary>
  /// Rod sockets, sent under tag 15 and key "m15"; unlike the scalar fields, it is exposed as the
  /// wrapper list itself.
  /// </summary>
  BCryptList<EquipSocketItemInfo> __listRodSocketInfo;

  /// <summary>
  /// Getter only, and the field is assigned just in the constructor, so callers can change the
  /// list's contents but cannot replace the object that Set, SetCrypt, Read and Write work on.
  /// </summary>
  public BCryptList<EquipSocketItemInfo> m_listRodSocketInfo { get { return __listRodSocketInfo; } }
  BCryptList<EquipSocketItemInfo> __listReelSocketInfo;

  public BCryptList<EquipSocketItemInfo> m_listReelSocketInfo { get { return __listReelSocketInfo; } }
  BCryptString __strCountry;

  public string m_strCountry
  {
    get { return __strCountry.val; }
    set { __strCountry.val = value; }
  }
  BCryptInt __iPoint;

  public int m_iPoint
  {
    get { return __iPoint.val; }
    set { __iPoint.val = value; }
  }
  BCryptInt __iPointRank;

  public int m_iPointRank
  {
    get { return __iPointRank.val; }
    set { __iPointRank.val = value; }
  }
  BCryptInt64 __nMainPearlUID;

  public long m_nMainPearlUID
  {
    get { return __nMainPearlUID.val; }
    set { __nMainPearlUID.val = value; }
  }
  BCryptString __strMainPearlID;

  public string m_strMainPearlID
  {
    get { return __strMainPearlID.val; }
    set { __strMainPearlID.val = value; }
  }
  BCryptString __strMainPearlAttr;

  public string m_strMainPearlAttr
  {
    get { return __strMainPearlAttr.val; }
    set { __strMainPearlAttr.val = value; }
  }
  BCryptInt __iMainPearlGrade;

  public int m_iMainPearlGrade
  {
    get { return __iMainPearlGrade.val; }
    set { __iMainPearlGrade.val = value; }
  }
  BCryptInt __iMainPearlExp;

  public int m_iMainPearlExp
  {
    get { return __iMainPearlExp.val; }
    set { __iMainPearlExp.val = value; }
  }
  /// <summary>
  /// One of the two bool wrappers, the other being __bCanNotGuildInvite; the JSON side reads both
  /// with the .b accessor.
  /// </summary>
  BCryptBool __bGuest;

  public bool m_bGuest
  {
    get { return __bGuest.val; }
    set { __bGuest.val = value; }
  }
  BCryptString __strGuildName;

  public string m_strGuildName
  {
    get { return __strGuildName.val; }
    set { __strGuildName.val = value; }
  }
  BCryptInt64 __nGuildUID;

  public long m_nGuildUID
  {
    get { return __nGuildUID.val; }
    set { __nGuildUID.val = value; }
  }
  BCryptBool __bCanNotGuildInvite;

  public bool m_bCanNotGuildInvite
  {
    get { return __bCanNotGuildInvite.val; }
    set { __bCanNotGuildInvite.val = value; }
  }
  BCryptString __strGuildTitleList;

  public string m_strGuildTitleList
  {
    get { return __strGuildTitleList.val; }
    set { __strGuildTitleList.val = value; }
  }
  BCryptInt __iTier;

  public int m_iTier
  {
    get { return __iTier.val; }
    set { __iTier.val = value; }
  }
  BCryptInt __iTierPoint;

  public int m_iTierPoint
  {
    get { return __iTierPoint.val; }
    set { __iTierPoint.val = value; }
  }
  public override ushort PacketID()
  {
    return PACKET_ID;
  }

  /// <summary>
  /// Lets code that sees only the base class read m_iReturnCode, the field sent first under tag 1.
  /// </summary>
  public override int ReturnCode()
  {
    return m_iReturnCode;
  }

  /// <summary>
  /// Copies all 31 fields from v; the two socket lists are copied with their own Set rather than by
  /// reference swap, and everything is re-protected afterwards when IsCrypt is set.
  /// </summary>
  public void Set( FishingResUserEquipExtend v )
  {
    __iReturnCode.val = v.m_iReturnCode;
    __nRodUID.val = v.m_nRodUID;
    __strRodID.val = v.m_strRodID;
    __strRodAttr.val = v.m_strRodAttr;
    __iRodUpgrade.val = v.m_iRodUpgrade;
    __iRodEvoGrade.val = v.m_iRodEvoGrade;
    __nReelUID.val = v.m_nReelUID;
    __strReelID.val = v.m_strReelID;
    __strReelAttr.val = v.m_strReelAttr;
    __iReelUpgrade.val = v.m_iReelUpgrade;
    __iReelEvoGrade.val = v.m_iReelEvoGrade;
    __nLineUID.val = v.m_nLineUID;
    __strLineID.val = v.m_strLineID;
    __strLineAttr.val = v.m_strLineAttr;
    __listRodSocketInfo.Set( v.m_listRodSocketInfo );
    __listReelSocketInfo.Set( v.m_listReelSocketInfo );
    __strCountry.val = v.m_strCountry;
    __iPoint.val = v.m_iPoint;
    __iPointRank.val = v.m_iPointRank;
    __nMainPearlUID.val = v.m_nMainPearlUID;
    __strMainPearlID.val = v.m_strMainPearlID;
    __strMainPearlAttr.val = v.m_strMainPearlAttr;
    __iMainPearlGrade.val = v.m_iMainPearlGrade;
    __iMainPearlExp.val = v.m_iMainPearlExp;
    __bGuest.val = v.m_bGuest;
    __strGuildName.val = v.m_strGuildName;
    __nGuildUID.val = v.m_nGuildUID;
    __bCanNotGuildInvite.val = v.m_bCanNotGuildInvite;
    __strGuildTitleList.val = v.m_strGuildTitleList;
    __iTier.val = v.m_iTier;
    __iTierPoint.val = v.m_iTierPoint;

    // The flag is checked after every field has been copied, so one SetCrypt call re-protects the
    // lists and the scalars together.
    if ( IsCrypt )
      SetCrypt();
  }

  /// <summary>
  /// Each new field needs a line here too, or it stays unprotected after SetCrypt.
  /// </summary>
  public override void SetCrypt()
  {
    // Calls follow declaration order, the same order as the tags, so comparing this method with
    // Write shows at a glance whether a field is missing.
    base.SetCrypt();
    __iReturnCode.SetCrypt();
    __nRodUID.SetCrypt();
    __strRodID.SetCrypt();
    __strRodAttr.SetCrypt();
    __iRodUpgrade.SetCrypt();
    __iRodEvoGrade.SetCrypt();
    __nReelUID.SetCrypt();
    __strReelID.SetCrypt();
    __strReelAttr.SetCrypt();
    __iReelUpgrade.SetCrypt();
    __iReelEvoGrade.SetCrypt();
    __nLineUID.SetCrypt();
    __strLineID.SetCrypt();
    __strLineAttr.SetCrypt();
    __listRodSocketInfo.SetCrypt();
    __listReelSocketInfo.SetCrypt();
    __strCountry.SetCrypt();
    __iPoint.SetCrypt();
    __iPointRank.SetCrypt();
    __nMainPearlUID.SetCrypt();
    __strMainPearlID.SetCrypt();
    __strMainPearlAttr.SetCrypt();
    __iMainPearlGrade.SetCrypt();
    __iMainPearlExp.SetCrypt();
    __bGuest.SetCrypt();
    __strGuildName.SetCrypt();
    __nGuildUID.SetCrypt();
    __bCanNotGuildInvite.SetCrypt();
    __strGuildTitleList.SetCrypt();
    __iTier.SetCrypt();
    __iTierPoint.SetCrypt();
  }

  /// <summary>
  /// Tags run 1 to 31 in declaration order; adding a field means a new tag at the end in Write,
  /// Read and both JSON methods, since peers match by tag.
  /// </summary>
  public override bool Write( BProtocolStreamWrite s )
  {
    // Any false from the stream ends the method at once with false, and the fields after the
    // failing one are not written.
    if ( !s.Write( __iReturnCode, 1 ) )
      return false;
    if ( !s.Write( __nRodUID, 2 ) )
      return false;
    if ( !s.Write( __strRodID, 3 ) )
      return false;
    if ( !s.Write( __strRodAttr, 4 ) )
      return false;
    if ( !s.Write( __iRodUpgrade, 5 ) )
      return false;
    if ( !s.Write( __iRodEvoGrade, 6 ) )
      return false;
    if ( !s.Write( __nReelUID, 7 ) )
      return false;
    if ( !s.Write( __strReelID, 8 ) )
      return false;
    if ( !s.Write( __strReelAttr, 9 ) )
      return false;
    if ( !s.Write( __iReelUpgrade, 10 ) )
      return false;
    if ( !s.Write( __iReelEvoGrade, 11 ) )
      return false;
    if ( !s.Write( __nLineUID, 12 ) )
      return false;
    if ( !s.Write( __strLineID, 13 ) )
      return false;
    if ( !s.Write( __strLineAttr, 14 ) )
      return false;
    // The socket lists take tags 15 and 16 between the line fields and the country, so their
    // position in the sequence matters as much as scalar fields.
    if ( !s.WriteArray<EquipSocketItemInfo>( m_listRodSocketInfo, 15 ) )
      return false;

    // Tag 16 carries the reel sockets just as tag 15 carries the rod sockets; both go through
    // WriteArray with the element type named explicitly.
    if ( !s.WriteArray<EquipSocketItemInfo>( m_listReelSocketInfo, 16 ) )
      return false;
    // Scalar fields resume at tag 17 after the two lists, so the country keeps tag 17 whether
    // either list is empty or not.
    if ( !s.Write( __strCountry, 17 ) )
      return false;
    if ( !s.Write( __iPoint, 18 ) )
      return false;
    if ( !s.Write( __iPointRank, 19 ) )
      return false;
    if ( !s.Write( __nMainPearlUID, 20 ) )
      return false;
    if ( !s.Write( __strMainPearlID, 21 ) )
      return false;
    if ( !s.Write( __strMainPearlAttr, 22 ) )
      return false;
    if ( !s.Write( __iMainPearlGrade, 23 ) )
      return false;
    if ( !s.Write( __iMainPearlExp, 24 ) )
      return false;
    if ( !s.Write( __bGuest, 25 ) )
      return false;
    if ( !s.Write( __strGuildName, 26 ) )
      return false;
    if ( !s.Write( __nGuildUID, 27 ) )
      return false;
    if ( !s.Write( __bCanNotGuildInvite, 28 ) )
      return false;
    if ( !s.Write( __strGuildTitleList, 29 ) )
      return false;
    if ( !s.Write( __iTier, 30 ) )
      return false;
    if ( !s.Write( __iTierPoint, 31 ) )
      return false;

    // Reached only when all 31 writes have succeeded.
    return true;

  }

  /// <summary>
  /// Returns false at the first field that fails, leaving later fields with their previous values.
  /// </summary>
  public override bool Read( BProtocolStreamRead s )
  {
    // Each call uses the same tag as the matching Write call, from 1 to 31 in the same order.
    if ( !s.Read( __iReturnCode, 1 ) )
      return false;
    if ( !s.Read( __nRodUID, 2 ) )
      return false;
    if ( !s.Read( __strRodID, 3 ) )
      return false;
    if ( !s.Read( __strRodAttr, 4 ) )
      return false;
    if ( !s.Read( __iRodUpgrade, 5 ) )
      return false;
    if ( !s.Read( __iRodEvoGrade, 6 ) )
      return false;
    if ( !s.Read( __nReelUID, 7 ) )
      return false;
    if ( !s.Read( __strReelID, 8 ) )
      return false;
    if ( !s.Read( __strReelAttr, 9 ) )
      return false;
    if ( !s.Read( __iReelUpgrade, 10 ) )
      return false;
    if ( !s.Read( __iReelEvoGrade, 11 ) )
      return false;
    if ( !s.Read( __nLineUID, 12 ) )
      return false;
    if ( !s.Read( __strLineID, 13 ) )
      return false;
    if ( !s.Read( __strLineAttr, 14 ) )
      return false;
    // Both lists are filled through ReadArray into the existing list objects returned by the
    // getters; the list objects themselves are not replaced.
    if ( !s.ReadArray<EquipSocketItemInfo>( m_listRodSocketInfo, 15 ) )
      return false;

    if ( !s.ReadArray<EquipSocketItemInfo>( m_listReelSocketInfo, 16 ) )
      return false;
    if ( !s.Read( __strCountry, 17 ) )
      return false;
    if ( !s.Read( __iPoint, 18 ) )
      return false;
    if ( !s.Read( __iPointRank, 19 ) )
      return false;
    if ( !s.Read( __nMainPearlUID, 20 ) )
      return false;
    if ( !s.Read( __strMainPearlID, 21 ) )
      return false;
    if ( !s.Read( __strMainPearlAttr, 22 ) )
      return false;
    if ( !s.Read( __iMainPearlGrade, 23 ) )
      return false;
    if ( !s.Read( __iMainPearlExp, 24 ) )
      return false;
    if ( !s.Read( __bGuest, 25 ) )
      return false;
    if ( !s.Read( __strGuildName, 26 ) )
      return false;
    if ( !s.Read( __nGuildUID, 27 ) )
      return false;
    if ( !s.Read( __bCanNotGuildInvite, 28 ) )
      return false;
    if ( !s.Read( __strGuildTitleList, 29 ) )
      return false;
    if ( !s.Read( __iTier, 30 ) )
      return false;
    if ( !s.Read( __iTierPoint, 31 ) )
      return false;

    return true;

  }
  /// <summary>
  /// Writes every field under "m" plus its tag; the long values go to m2, m7, m12, m20 and m27,
  /// which Read takes back through .l.
  /// </summary>
  public override void Write( JSONObject json )
  {
    json.SetField( "m1", m_iReturnCode );
    json.SetField( "m2", m_nRodUID );
    json.SetField( "m3", m_strRodID );
    json.SetField( "m4", m_strRodAttr );
    json.SetField( "m5", m_iRodUpgrade );
    json.SetField( "m6", m_iRodEvoGrade );
    json.SetField( "m7", m_nReelUID );
    json.SetField( "m8", m_strReelID );
    json.SetField( "m9", m_strReelAttr );
    json.SetField( "m10", m_iReelUpgrade );
    json.SetField( "m11", m_iReelEvoGrade );
    json.SetField( "m12", m_nLineUID );
    json.SetField( "m13", m_strLineID );
    json.SetField( "m14", m_strLineAttr );
    // Each socket entry becomes its own JSON object inside an array, matching what Read expects
    // under "m15" and "m16".
    JSONObject jsRodSockets = JSONObject.arr;

    // Each socket writes itself into a fresh JSON object, so this method does not need to know the
    // fields of EquipSocketItemInfo.
    foreach ( EquipSocketItemInfo rodSocket in m_listRodSocketInfo )
    {
      JSONObject jsRodSocket = JSONObject.obj;

      rodSocket.Write( jsRodSocket );
      jsRodSockets.Add( jsRodSocket );
    }
    // Set even when the list is empty: with two rod sockets and no reel sockets, "m15" holds an
    // array of two objects and "m16" an empty array, which Read's type check still accepts and
    // from which it adds nothing.
    json.SetField( "m15", jsRodSockets );
    JSONObject jsReelSockets = JSONObject.arr;

    foreach ( EquipSocketItemInfo reelSocket in m_listReelSocketInfo )
    {
      JSONObject jsReelSocket = JSONObject.obj;

      reelSocket.Write( jsReelSocket );
      jsReelSockets.Add( jsReelSocket );
    }
    json.SetField( "m16", jsReelSockets );
    json.SetField( "m17", m_strCountry );
    json.SetField( "m18", m_iPoint );
    json.SetField( "m19", m_iPointRank );
    json.SetField( "m20", m_nMainPearlUID );
    json.SetField( "m21", m_strMainPearlID );
    json.SetField( "m22", m_strMainPearlAttr );
    json.SetField( "m23", m_iMainPearlGrade );
    json.SetField( "m24", m_iMainPearlExp );
    json.SetField( "m25", m_bGuest );
    json.SetField( "m26", m_strGuildName );
    json.SetField( "m27", m_nGuildUID );
    json.SetField( "m28", m_bCanNotGuildInvite );
    json.SetField( "m29", m_strGuildTitleList );
    json.SetField( "m30", m_iTier );
    json.SetField( "m31", m_iTierPoint );
  }

  /// <summary>
  /// Scalar fields are assigned unconditionally; only the two list fields are guarded by a type
  /// check.
  /// </summary>
  public override void Read( JSONObject json )
  {
    // Ints use .i, longs .l, strings .str and bools .b; 11 ints, 5 longs, 11 strings, 2 bools and
    // 2 lists add up to the 31 keys.
    m_iReturnCode = json["m1"].i;
    m_nRodUID = json["m2"].l;
    m_strRodID = json["m3"].str;
    m_strRodAttr = json["m4"].str;
    m_iRodUpgrade = json["m5"].i;
    m_iRodEvoGrade = json["m6"].i;
    m_nReelUID = json["m7"].l;
    m_strReelID = json["m8"].str;
    m_strReelAttr = json["m9"].str;
    m_iReelUpgrade = json["m10"].i;
    m_iReelEvoGrade = json["m11"].i;
    m_nLineUID = json["m12"].l;
    m_strLineID = json["m13"].str;
    m_strLineAttr = json["m14"].str;
    // As in the price response, lists are appended to and never cleared, so a reused instance
    // accumulates sockets across reads.
    if ( json["m15"].type == JSONObject.Type.ARRAY)
    {
      // Looked up again by key once the type check has passed; its list member is then walked
      // entry by entry.
      JSONObject jsRodSockets = json["m15"];
      foreach ( JSONObject jsRodSocket in jsRodSockets.list )
      {
        // A non-object entry is skipped and logged only when D.L is set; remaining entries are
        // still read.
        if ( jsRodSocket.type != JSONObject.Type.OBJECT )
        {
          if ( D.L )
            UnityEngine.Debug.LogError( "json is not object," + jsRodSocket.type );
          continue;
        }

        // Each entry gets a new socket object, so no two list elements share state, and each one
        // reads its own fields from its JSON object.
        EquipSocketItemInfo rodSocket = new EquipSocketItemInfo();
        rodSocket.Read( jsRodSocket );
        m_listRodSocketInfo.Add(rodSocket);
      }
    }
    // The reel sockets under "m16" are handled the same way; a value whose type is not ARRAY
    // leaves the list as it was.
    if ( json["m16"].type == JSONObject.Type.ARRAY)
    {
      JSONObject jsReelSockets = json["m16"];
      foreach ( JSONObject jsReelSocket in jsReelSockets.list )
      {
        if ( jsReelSocket.type != JSONObject.Type.OBJECT )
        {
          if ( D.L )
            UnityEngine.Debug.LogError( "json is not object," + jsReelSocket.type );
          continue;
        }

        EquipSocketItemInfo reelSocket = new EquipSocketItemInfo();
        reelSocket.Read( jsReelSocket );
        m_listReelSocketInfo.Add(reelSocket);
      }
    }
    // Scalar reading resumes after the lists; in JSON the order of these lines does not matter,
    // since each field is looked up by key.
    m_strCountry = json["m17"].str;
    m_iPoint = json["m18"].i;
    m_iPointRank = json["m19"].i;
    m_nMainPearlUID = json["m20"].l;
    m_strMainPearlID = json["m21"].str;
    m_strMainPearlAttr = json["m22"].str;
    m_iMainPearlGrade = json["m23"].i;
    m_iMainPearlExp = json["m24"].i;
    // Guest flag under key "m25", read with the bool accessor like "m28" below.
    m_bGuest = json["m25"].b;
    m_strGuildName = json["m26"].str;
    m_nGuildUID = json["m27"].l;
    m_bCanNotGuildInvite = json["m28"].b;
    m_strGuildTitleList = json["m29"].str;
    m_iTier = json["m30"].i;
    // Last of the 31 keys, matching stream tag 31 and the final line of the JSON Write.
    m_iTierPoint = json["m31"].i;
  }
}
