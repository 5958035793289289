/*
 * Response message holding a return code, four boolean flags and three lists of
 * FishingLandingRankData. The scalars sit in BCrypt wrappers behind properties, while the lists
 * are reached through getter-only properties and filled in place. Set copies everything, the lists
 * through BCryptList.Set, and then calls SetCrypt when IsCrypt is true. ReturnCode exposes
 * m_iReturnCode to the base class. Binary tags 1 to 8 and JSON keys m1 to m8 follow the same field
 * order.
 */
using System;
using UnityEngine;

public class FishingResFishLandingSuccess : BProtocolBase
{
  public FishingResFishLandingSuccess()
  {
    __iReturnCode = new BCryptInt();
    __bRankChange = new BCryptBool();
    __bRankChangeFriend = new BCryptBool();
    __bRankChangeWorld = new BCryptBool();
    __bRankChangeGuildBattle = new BCryptBool();
    __listWorldBest = new BCryptList<FishingLandingRankData>();
    __listFriendBest = new BCryptList<FishingLandingRankData>();
    __listGuildBattleBest = new BCryptList<FishingLandingRankData>();
  }

  public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
  public bool m_bRankChange { get { return __bRankChange.val; } set { __bRankChange.val = value; } }
  public bool m_bRankChangeFriend { get { return __bRankChangeFriend.val; } set { __bRankChangeFriend.val = value; } }
  public bool m_bRankChangeWorld { get { return __bRankChangeWorld.val; } set { __bRankChangeWorld.val = value; } }
  public bool m_bRankChangeGuildBattle { get { return __bRankChangeGuildBattle.val; } set { __bRankChangeGuildBattle.val = value; } }
  public BCryptList<FishingLandingRankData> m_listWorldBest { get { return __listWorldBest;} }
  public BCryptList<FishingLandingRankData> m_listFriendBest { get { return __listFriendBest;} }
  public BCryptList<FishingLandingRankData> m_listGuildBattleBest { get { return __listGuildBattleBest;} }

  public override ushort PacketID()
  {
    return 0;
  }

  /// <summary>
  /// Lets code that sees only BProtocolBase read the result code stored at field tag 1.
  /// </summary>
  public override int ReturnCode()
  {
    return m_iReturnCode;
  }

  /// <summary>
  /// Lists are copied into the existing BCryptList instances rather than reassigned, so references
  /// already handed out by the m_list properties keep pointing at the live lists.
  /// </summary>
  public void Set(FishingResFishLandingSuccess v)
  {
    __iReturnCode.val = v.m_iReturnCode;
    __bRankChange.val = v.m_bRankChange;
    __bRankChangeFriend.val = v.m_bRankChangeFriend;
    __bRankChangeWorld.val = v.m_bRankChangeWorld;
    __bRankChangeGuildBattle.val = v.m_bRankChangeGuildBattle;
    __listWorldBest.Set(v.m_listWorldBest);
    __listFriendBest.Set(v.m_listFriendBest);
    __listGuildBattleBest.Set(v.m_listGuildBattleBest);

    if (IsCrypt) {
      SetCrypt();
    }
  }

  public override void SetCrypt()
  {
    base.SetCrypt();
    __iReturnCode.SetCrypt();
    __bRankChange.SetCrypt();
    __bRankChangeFriend.SetCrypt();
    __bRankChangeWorld.SetCrypt();
    __bRankChangeGuildBattle.SetCrypt();
    __listWorldBest.SetCrypt();
    __listFriendBest.SetCrypt();
    __listGuildBattleBest.SetCrypt();
  }

  /// <summary>
  /// Writes the scalars at tags 1 to 5 and then the three arrays at tags 6 to 8. The first failing
  /// write returns false and leaves the remaining fields out, so a failure on the world list also
  /// drops the friend and guild battle lists.
  /// </summary>
  public override bool Write(BProtocolStreamWrite s)
  {
    if (!s.Write(__iReturnCode, 1)) { return false; }
    if (!s.Write(__bRankChange, 2)) { return false; }
    if (!s.Write(__bRankChangeFriend, 3)) { return false; }
    if (!s.Write(__bRankChangeWorld, 4)) { return false; }
    if (!s.Write(__bRankChangeGuildBattle, 5)) { return false; }
    if (!s.WriteArray<FishingLandingRankData>(m_listWorldBest, 6)) { return false; }
    if (!s.WriteArray<FishingLandingRankData>(m_listFriendBest, 7)) { return false; }
    if (!s.WriteArray<FishingLandingRankData>(m_listGuildBattleBest, 8)) { return false; }

    return true;
  }

  /// <summary>
  /// Reads in the same tag order as Write and stops at the first failure, leaving later fields at
  /// their previous values.
  /// </summary>
  public override bool Read(BProtocolStreamRead s)
  {
    if (!s.Read(__iReturnCode, 1)) { return false; }
    if (!s.Read(__bRankChange, 2)) { return false; }
    if (!s.Read(__bRankChangeFriend, 3)) { return false; }
    if (!s.Read(__bRankChangeWorld, 4)) { return false; }
    if (!s.Read(__bRankChangeGuildBattle, 5)) { return false; }
    if (!s.ReadArray<FishingLandingRankData>(m_listWorldBest, 6)) { return false; }
    if (!s.ReadArray<FishingLandingRankData>(m_listFriendBest, 7)) { return false; }
    if (!s.ReadArray<FishingLandingRankData>(m_listGuildBattleBest, 8)) { return false; }

    return true;
  }

  /// <summary>
  /// Each list becomes a JSON array of objects, one per FishingLandingRankData written through its
  /// own Write. An empty list gives an empty array, so keys m6 to m8 are always set.
  /// </summary>
  public override void Write(JSONObject json)
  {
    json.SetField("m1", m_iReturnCode);
    json.SetField("m2", m_bRankChange);
    json.SetField("m3", m_bRankChangeFriend);
    json.SetField("m4", m_bRankChangeWorld);
    json.SetField("m5", m_bRankChangeGuildBattle);
    JSONObject m6_json = JSONObject.arr;
    
    foreach (FishingLandingRankData i in m_listWorldBest)
    {
      JSONObject item = JSONObject.obj;
      i.Write(item);
      m6_json.Add(item);
    }
    json.SetField("m6", m6_json);
    JSONObject m7_json = JSONObject.arr;
    
    foreach (FishingLandingRankData i in m_listFriendBest)
    {
      JSONObject item = JSONObject.obj;
      i.Write(item);
      m7_json.Add(item);
    }
    json.SetField("m7", m7_json);
    JSONObject m8_json = JSONObject.arr;
    
    foreach (FishingLandingRankData i in m_listGuildBattleBest)
    {
      JSONObject item = JSONObject.obj;
      i.Write(item);
      m8_json.Add(item);
    }
    json.SetField("m8", m8_json);
  }

  /// <summary>
  /// Scalars are overwritten, but list entries are appended to the existing lists without clearing
  /// them first. For example, if the m6 array holds three objects and the instance already holds
  /// two world entries, the world list ends with five.
  /// </summary>
  public override void Read(JSONObject json)
  {
    
    m_iReturnCode = json["m1"].i;
    m_bRankChange = json["m2"].b;
    m_bRankChangeFriend = json["m3"].b;
    m_bRankChangeWorld = json["m4"].b;
    m_bRankChangeGuildBattle = json["m5"].b;
    if (json["m6"].type == JSONObject.Type.ARRAY)
    {
      JSONObject json_list = json["m6"];
      foreach (JSONObject json_item in json_list.list)
      {
	// Non-object entries are skipped, and the error log is written only when D.L is true.
	if (json_item.type != JSONObject.Type.OBJECT)
	{
	  if (D.L) Debug.LogError("json is not object," + json_item.type);
	  continue;
	}
	FishingLandingRankData item = new FishingLandingRankData();
	item.Read(json_item);
	m_listWorldBest.Add(item);
      }
    }
    if (json["m7"].type == JSONObject.Type.ARRAY)
    {
      JSONObject json_list = json["m7"];
      foreach (JSONObject json_item in json_list.list)
      {
	if (json_item.type != JSONObject.Type.OBJECT)
	{
	  if (D.L) Debug.LogError("json is not object," + json_item.type);
	  continue;
	}
	FishingLandingRankData item = new FishingLandingRankData();
	item.Read(json_item);
	m_listFriendBest.Add(item);
      }
    }
    if (json["m8"].type == JSONObject.Type.ARRAY)
    {
      JSONObject json_list = json["m8"];
      foreach (JSONObject json_item in json_list.list)
      {
	if (json_item.type != JSONObject.Type.OBJECT)
	{
	  if (D.L) Debug.LogError("json is not object," + json_item.type);
	  continue;
	}
	FishingLandingRankData item = new FishingLandingRankData();
	item.Read(json_item);
	m_listGuildBattleBest.Add(item);
      }
    }
  }
  BCryptInt __iReturnCode;
  BCryptBool __bRankChange;
  BCryptBool __bRankChangeFriend;
  BCryptBool __bRankChangeWorld;
  BCryptBool __bRankChangeGuildBattle;
  BCryptList<FishingLandingRankData> __listWorldBest;
  BCryptList<FishingLandingRankData> __listFriendBest;
  BCryptList<FishingLandingRankData> __listGuildBattleBest;
}
