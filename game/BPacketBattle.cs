/*
 * Defines request and response packet types for a fishing battle and mission exchange, each
 * keeping its fields in BCrypt holder objects that are reached through typed m_ properties. A
 * request names its response type through NewRes and ResFunc, and in each shown pair the response
 * ID is the request ID plus one (102→103, 104→105, 106→107). Each type can serialize itself two
 * ways: to a binary stream, where every holder is written under a numeric tag, and to a
 * JSONObject, where the key is "m" followed by that same tag. Set copies another instance's values
 * in, then calls SetCrypt again when IsCrypt is set on the base.
 */
using UnityEngine;

/// <summary>
/// Request with no payload: its binary Read and Write only return true, and its JSON Read and Write
/// leave the object untouched, so only the packet ID (102) goes out.
/// </summary>
public class FishingReqBattleGet : BProtocolBase
{
   public FishingReqBattleGet()
   {
   }
   /// <summary>
   /// A static ID that PacketID() returns, so code can read the ID from the type without creating
   /// an instance.
   /// </summary>
   public static ushort PACKET_ID { get { return 102; } }
   /// <summary>
   /// Builds a new response object on every access, so two reads give two separate instances; the
   /// caller fills one from the reply.
   /// </summary>
   public FishingResBattleGet NewRes { get { return new FishingResBattleGet(); } }
   public override ushort PacketID()
   {
      return PACKET_ID;
   }
   /// <summary>
   /// Has no fields to copy; it only runs SetCrypt when the base reports IsCrypt, which keeps the
   /// same call order as the other Set methods.
   /// </summary>
   public void Set(FishingReqBattleGet v)
   {
      if (IsCrypt)
      {
         SetCrypt();
      }

   }
   public override void SetCrypt()
   {
      base.SetCrypt();
   }
   /// <summary>
   /// Returns true with nothing written, so a caller that checks the result sees a successful empty
   /// body.
   /// </summary>
   public override bool Write(BProtocolStreamWrite s)
   {
      return true;
   }
   public override bool Read(BProtocolStreamRead s)
   {
      return true;
   }
   /// <summary>
   /// Adds no keys, so the JSON object passed in comes back unchanged.
   /// </summary>
   public override void Write(JSONObject json)
   {
   }
   public override void Read(JSONObject json) 
   {
   }
   /// <summary>
   /// Callback type for code that waits on this request; it receives the typed reply object.
   /// </summary>
   public delegate void ResFunc(FishingResBattleGet res);
}


/// <summary>
/// Reply to ID 102 that carries only a return code, under tag 1 in binary form and key "m1" in
/// JSON.
/// </summary>
public class FishingResBattleGet : BProtocolBase
{
   /// <summary>
   /// The field has no initializer and starts null, so this check always creates the holder;
   /// m_iReturnCode dereferences it and would throw if the holder were missing.
   /// </summary>
   public FishingResBattleGet()
   {
      if (__iReturnCode == null) __iReturnCode = new BCryptInt();
   }
   public static ushort PACKET_ID { get { return 103; } }
   /// <summary>
   /// Reads and writes go through the holder's val, so code outside the class never touches the raw
   /// holder.
   /// </summary>
   public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
   BCryptInt __iReturnCode;
   public override ushort PacketID()
   {
      return PACKET_ID;
   }
   public override int ReturnCode()
   {
      return m_iReturnCode;
   }
   /// <summary>
   /// Copies the value, not the holder reference, so this object keeps its own BCryptInt; SetCrypt
   /// runs after the copy so the new value is covered.
   /// </summary>
   public void Set(FishingResBattleGet v)
   {
      __iReturnCode.val = v.m_iReturnCode;
      if (IsCrypt)
      {
         SetCrypt();
      }

   }
   /// <summary>
   /// Base first, then the field holder; every class here uses this order, and a new field needs
   /// its own SetCrypt call here or it is left out.
   /// </summary>
   public override void SetCrypt()
   {
      base.SetCrypt();
      __iReturnCode.SetCrypt();
   }
   public override bool Write(BProtocolStreamWrite s)
   {
      // A false result from the stream stops the method at once, and false is passed back to the
      // caller.
      if (!s.Write(__iReturnCode, 1)) { return false; }
      return true;
   }
   public override bool Read(BProtocolStreamRead s)
   {
      if (!s.Read(__iReturnCode, 1)) { return false; }
      return true;
   }
   public override void Write(JSONObject json)
   {
      // The key matches binary tag 1; Read(JSONObject) must use the same "m1" key to read the
      // value back.
      json.SetField("m1", m_iReturnCode);
   }
   public override void Read(JSONObject json) 
   {
      m_iReturnCode =  json["m1"].i;
   }
}

/// <summary>
/// Request 104 that sends a friend hub UID, fish ID, count and action string under tags 1 to 4.
/// </summary>
public class FishingReqBattleTry : BProtocolBase
{
   public FishingReqBattleTry()
   {
      // Creates one holder per field; each m_ property dereferences its holder, so any field added
      // later needs a line here.
      if (__nFriendHubUID == null) __nFriendHubUID = new BCryptInt64();
      if (__strFishID == null) __strFishID = new BCryptString();
      if (__iCount == null) __iCount = new BCryptInt();
      if (__strAction == null) __strAction = new BCryptString();
   }
   public static ushort PACKET_ID { get { return 104; } }
   public FishingResBattleTry NewRes { get { return new FishingResBattleTry(); } }
   /// <summary>
   /// 64-bit value: it is stored in a BCryptInt64, written to JSON as a long and read back through
   /// .l.
   /// </summary>
   public long m_nFriendHubUID { get { return __nFriendHubUID.val; } set { __nFriendHubUID.val = value; } }
   BCryptInt64 __nFriendHubUID;
   public string m_strFishID { get { return __strFishID.val; } set { __strFishID.val = value; } }
   BCryptString __strFishID;
   public int m_iCount { get { return __iCount.val; } set { __iCount.val = value; } }
   BCryptInt __iCount;
   public string m_strAction { get { return __strAction.val; } set { __strAction.val = value; } }
   BCryptString __strAction;
   public override ushort PacketID()
   {
      return PACKET_ID;
   }
   /// <summary>
   /// Copies field by field through val in tag order; the source's holders are read through its
   /// properties and are not shared.
   /// </summary>
   public void Set(FishingReqBattleTry v)
   {
      __nFriendHubUID.val = v.m_nFriendHubUID;
      __strFishID.val = v.m_strFishID;
      __iCount.val = v.m_iCount;
      __strAction.val = v.m_strAction;
      // SetCrypt is only reapplied when the base flag IsCrypt is on; with the flag off the copied
      // values stay as plain assignments.
      if (IsCrypt)
      {
         SetCrypt();
      }

   }
   public override void SetCrypt()
   {
      base.SetCrypt();
      __nFriendHubUID.SetCrypt();
      __strFishID.SetCrypt();
      __iCount.SetCrypt();
      __strAction.SetCrypt();
   }
   /// <summary>
   /// Tags 1–4 follow declaration order; the peer's reader needs the same number for each field.
   /// </summary>
   public override bool Write(BProtocolStreamWrite s)
   {
      if (!s.Write(__nFriendHubUID, 1)) { return false; }
      if (!s.Write(__strFishID, 2)) { return false; }
      if (!s.Write(__iCount, 3)) { return false; }
      if (!s.Write(__strAction, 4)) { return false; }
      return true;
   }
   /// <summary>
   /// Reads in the same tag order as Write. On failure, fields read earlier keep their new values
   /// and later fields keep their old ones.
   /// </summary>
   public override bool Read(BProtocolStreamRead s)
   {
      if (!s.Read(__nFriendHubUID, 1)) { return false; }
      if (!s.Read(__strFishID, 2)) { return false; }
      if (!s.Read(__iCount, 3)) { return false; }
      if (!s.Read(__strAction, 4)) { return false; }
      return true;
   }
   /// <summary>
   /// Keys are "m" plus the binary tag, so __iCount at tag 3 is stored as "m3".
   /// </summary>
   public override void Write(JSONObject json)
   {
      json.SetField("m1", m_nFriendHubUID);
      json.SetField("m2", m_strFishID);
      json.SetField("m3", m_iCount);
      json.SetField("m4", m_strAction);
   }
   public override void Read(JSONObject json) 
   {
      // Each key is read with the accessor that fits its type: .l for the long, .str for strings,
      // .i for the int.
      m_nFriendHubUID =  json["m1"].l;
      m_strFishID =  json["m2"].str;
      m_iCount =  json["m3"].i;
      m_strAction =  json["m4"].str;
   }
   public delegate void ResFunc(FishingResBattleTry res);
}

/// <summary>
/// Reply 105 with seven fields: return code, fish ID, a float length, count, state, retry cash and
/// a date string, tagged 1–7.
/// </summary>
public class FishingResBattleTry : BProtocolBase
{
   public FishingResBattleTry()
   {
      if (__iReturnCode == null) __iReturnCode = new BCryptInt();
      if (__strFishID == null) __strFishID = new BCryptString();
      if (__fFishLen == null) __fFishLen = new BCryptFloat();
      if (__iCount == null) __iCount = new BCryptInt();
      if (__iState == null) __iState = new BCryptInt();
      if (__iRetryCash == null) __iRetryCash = new BCryptInt();
      if (__strLastDate == null) __strLastDate = new BCryptString();
   }
   /// <summary>
   /// In this pair the response ID is the request ID plus one: 104 goes to 105.
   /// </summary>
   public static ushort PACKET_ID { get { return 105; } }
   public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
   BCryptInt __iReturnCode;
   public string m_strFishID { get { return __strFishID.val; } set { __strFishID.val = value; } }
   BCryptString __strFishID;
   public float m_fFishLen { get { return __fFishLen.val; } set { __fFishLen.val = value; } }
   BCryptFloat __fFishLen;
   public int m_iCount { get { return __iCount.val; } set { __iCount.val = value; } }
   BCryptInt __iCount;
   public int m_iState { get { return __iState.val; } set { __iState.val = value; } }
   BCryptInt __iState;
   public int m_iRetryCash { get { return __iRetryCash.val; } set { __iRetryCash.val = value; } }
   BCryptInt __iRetryCash;
   public string m_strLastDate { get { return __strLastDate.val; } set { __strLastDate.val = value; } }
   BCryptString __strLastDate;
   /// <summary>
   /// Failure codes that ReturnCode() can be compared against. The shown code defines no success
   /// value, only these negatives.
   /// </summary>
   public const int ReturnCode_Fail_DB = -1;
   public const int ReturnCode_Fail_FriendAlreadyStarted = -2;
   public const int ReturnCode_Fail_FriendAlreadyGiveUp = -3;
   public override ushort PacketID()
   {
      return PACKET_ID;
   }
   public override int ReturnCode()
   {
      return m_iReturnCode;
   }
   /// <summary>
   /// All seven holders take the source's values before SetCrypt runs, so none of the copied fields
   /// is skipped.
   /// </summary>
   public void Set(FishingResBattleTry v)
   {
      __iReturnCode.val = v.m_iReturnCode;
      __strFishID.val = v.m_strFishID;
      __fFishLen.val = v.m_fFishLen;
      __iCount.val = v.m_iCount;
      __iState.val = v.m_iState;
      __iRetryCash.val = v.m_iRetryCash;
      __strLastDate.val = v.m_strLastDate;
      if (IsCrypt)
      {
         SetCrypt();
      }

   }
   /// <summary>
   /// Every holder in this class is listed here, one call each, in declaration order after the base
   /// call.
   /// </summary>
   public override void SetCrypt()
   {
      base.SetCrypt();
      __iReturnCode.SetCrypt();
      __strFishID.SetCrypt();
      __fFishLen.SetCrypt();
      __iCount.SetCrypt();
      __iState.SetCrypt();
      __iRetryCash.SetCrypt();
      __strLastDate.SetCrypt();
   }
   /// <summary>
   /// The float length goes out under tag 3; the order here must stay identical to
   /// Read(BProtocolStreamRead) below.
   /// </summary>
   public override bool Write(BProtocolStreamWrite s)
   {
      if (!s.Write(__iReturnCode, 1)) { return false; }
      if (!s.Write(__strFishID, 2)) { return false; }
      if (!s.Write(__fFishLen, 3)) { return false; }
      if (!s.Write(__iCount, 4)) { return false; }
      if (!s.Write(__iState, 5)) { return false; }
      if (!s.Write(__iRetryCash, 6)) { return false; }
      if (!s.Write(__strLastDate, 7)) { return false; }
      return true;
   }
   /// <summary>
   /// A false from any field ends the read; the caller should treat a false result as a partly
   /// filled object.
   /// </summary>
   public override bool Read(BProtocolStreamRead s)
   {
      if (!s.Read(__iReturnCode, 1)) { return false; }
      if (!s.Read(__strFishID, 2)) { return false; }
      if (!s.Read(__fFishLen, 3)) { return false; }
      if (!s.Read(__iCount, 4)) { return false; }
      if (!s.Read(__iState, 5)) { return false; }
      if (!s.Read(__iRetryCash, 6)) { return false; }
      if (!s.Read(__strLastDate, 7)) { return false; }
      return true;
   }
   /// <summary>
   /// The float is written as a JSON number; Read below takes it back through .f.
   /// </summary>
   public override void Write(JSONObject json)
   {
      json.SetField("m1", m_iReturnCode);
      json.SetField("m2", m_strFishID);
      json.SetField("m3", m_fFishLen);
      json.SetField("m4", m_iCount);
      json.SetField("m5", m_iState);
      json.SetField("m6", m_iRetryCash);
      json.SetField("m7", m_strLastDate);
   }
   /// <summary>
   /// Mirrors Write(JSONObject) key by key; keys m1 to m7 each map to the field with the same
   /// binary tag.
   /// </summary>
   public override void Read(JSONObject json) 
   {
      m_iReturnCode =  json["m1"].i;
      m_strFishID =  json["m2"].str;
      m_fFishLen =  json["m3"].f;
      m_iCount =  json["m4"].i;
      m_iState =  json["m5"].i;
      m_iRetryCash =  json["m6"].i;
      m_strLastDate =  json["m7"].str;
   }
}

/// <summary>
/// Request 106 with a friend hub UID, count and action. Its tags are 1, 2 and 4, with no field
/// under tag 3.
/// </summary>
public class FishingReqBattleReward : BProtocolBase
{
   public FishingReqBattleReward()
   {
      if (__nFriendHubUID == null) __nFriendHubUID = new BCryptInt64();
      if (__iCount == null) __iCount = new BCryptInt();
      if (__strAction == null) __strAction = new BCryptString();
   }
   public static ushort PACKET_ID { get { return 106; } }
   public FishingResBattleReward NewRes { get { return new FishingResBattleReward(); } }
   public long m_nFriendHubUID { get { return __nFriendHubUID.val; } set { __nFriendHubUID.val = value; } }
   BCryptInt64 __nFriendHubUID;
   public int m_iCount { get { return __iCount.val; } set { __iCount.val = value; } }
   BCryptInt __iCount;
   public string m_strAction { get { return __strAction.val; } set { __strAction.val = value; } }
   BCryptString __strAction;
   public override ushort PacketID()
   {
      return PACKET_ID;
   }
   /// <summary>
   /// Copies the three values and reapplies SetCrypt when IsCrypt is on, the same way as the other
   /// request classes.
   /// </summary>
   public void Set(FishingReqBattleReward v)
   {
      __nFriendHubUID.val = v.m_nFriendHubUID;
      __iCount.val = v.m_iCount;
      __strAction.val = v.m_strAction;
      if (IsCrypt)
      {
         SetCrypt();
      }

   }
   public override void SetCrypt()
   {
      base.SetCrypt();
      __nFriendHubUID.SetCrypt();
      __iCount.SetCrypt();
      __strAction.SetCrypt();
   }
   /// <summary>
   /// Writes tags 1, 2, 4 in that order.
   /// </summary>
   public override bool Write(BProtocolStreamWrite s)
   {
      if (!s.Write(__nFriendHubUID, 1)) { return false; }
      if (!s.Write(__iCount, 2)) { return false; }
      // Tag 4 here matches the "m4" JSON key, so both forms use the same number for the action
      // string.
      if (!s.Write(__strAction, 4)) { return false; }
      return true;
   }
   public override bool Read(BProtocolStreamRead s)
   {
      if (!s.Read(__nFriendHubUID, 1)) { return false; }
      if (!s.Read(__iCount, 2)) { return false; }
      if (!s.Read(__strAction, 4)) { return false; }
      return true;
   }
   /// <summary>
   /// Keys follow the tags, so the set is m1, m2, m4 with no m3.
   /// </summary>
   public override void Write(JSONObject json)
   {
      json.SetField("m1", m_nFriendHubUID);
      json.SetField("m2", m_iCount);
      json.SetField("m4", m_strAction);
   }
   public override void Read(JSONObject json) 
   {
      m_nFriendHubUID =  json["m1"].l;
      m_iCount =  json["m2"].i;
      m_strAction =  json["m4"].str;
   }
   public delegate void ResFunc(FishingResBattleReward res);
}

/// <summary>
/// Reply 107 for the battle reward. Sixteen fields, from the return code through item data to gold,
/// cash and energy deltas plus a reward item, sit under tags 1–4 and 6–17.
/// </summary>
public class FishingResBattleReward : BProtocolBase
{
   public FishingResBattleReward()
   {
      if (__iReturnCode == null) __iReturnCode = new BCryptInt();
      if (__strFishID == null) __strFishID = new BCryptString();
      if (__iState == null) __iState = new BCryptInt();
      if (__iCount == null) __iCount = new BCryptInt();
      // Bool holder; it goes to JSON as a bool and is read back through .b.
      if (__bNewMail == null) __bNewMail = new BCryptBool();
      if (__nTargetHubUID == null) __nTargetHubUID = new BCryptInt64();
      if (__nItemUID == null) __nItemUID = new BCryptInt64();
      if (__strItemID == null) __strItemID = new BCryptString();
      if (__iItemCount == null) __iItemCount = new BCryptInt();
      if (__strItemAttr == null) __strItemAttr = new BCryptString();
      if (__iItemUpgrade == null) __iItemUpgrade = new BCryptInt();
      if (__iAddGold == null) __iAddGold = new BCryptInt();
      if (__iAddCash == null) __iAddCash = new BCryptInt();
      if (__iAddEnergy == null) __iAddEnergy = new BCryptInt();
      if (__strRewardItemID == null) __strRewardItemID = new BCryptString();
      if (__iRewardItemCount == null) __iRewardItemCount = new BCryptInt();
   }
   /// <summary>
   /// The reply to request 106: 106 + 1 = 107.
   /// </summary>
   public static ushort PACKET_ID { get { return 107; } }
   public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
   BCryptInt __iReturnCode;
   public string m_strFishID { get { return __strFishID.val; } set { __strFishID.val = value; } }
   BCryptString __strFishID;
   public int m_iState { get { return __iState.val; } set { __iState.val = value; } }
   BCryptInt __iState;
   public int m_iCount { get { return __iCount.val; } set { __iCount.val = value; } }
   BCryptInt __iCount;
   public bool m_bNewMail { get { return __bNewMail.val; } set { __bNewMail.val = value; } }
   BCryptBool __bNewMail;
   public long m_nTargetHubUID { get { return __nTargetHubUID.val; } set { __nTargetHubUID.val = value; } }
   BCryptInt64 __nTargetHubUID;
   public long m_nItemUID { get { return __nItemUID.val; } set { __nItemUID.val = value; } }
   BCryptInt64 __nItemUID;
   public string m_strItemID { get { return __strItemID.val; } set { __strItemID.val = value; } }
   BCryptString __strItemID;
   public int m_iItemCount { get { return __iItemCount.val; } set { __iItemCount.val = value; } }
   BCryptInt __iItemCount;
   public string m_strItemAttr { get { return __strItemAttr.val; } set { __strItemAttr.val = value; } }
   BCryptString __strItemAttr;
   public int m_iItemUpgrade { get { return __iItemUpgrade.val; } set { __iItemUpgrade.val = value; } }
   BCryptInt __iItemUpgrade;
   public int m_iAddGold { get { return __iAddGold.val; } set { __iAddGold.val = value; } }
   BCryptInt __iAddGold;
   public int m_iAddCash { get { return __iAddCash.val; } set { __iAddCash.val = value; } }
   BCryptInt __iAddCash;
   public int m_iAddEnergy { get { return __iAddEnergy.val; } set { __iAddEnergy.val = value; } }
   BCryptInt __iAddEnergy;
   public string m_strRewardItemID { get { return __strRewardItemID.val; } set { __strRewardItemID.val = value; } }
   BCryptString __strRewardItemID;
   public int m_iRewardItemCount { get { return __iRewardItemCount.val; } set { __iRewardItemCount.val = value; } }
   BCryptInt __iRewardItemCount;
   /// <summary>
   /// The value -2 also appears in FishingResBattleTry under a different name, so a code has to be
   /// read in light of the packet it came in.
   /// </summary>
   public const int ReturnCode_Fail_DB = -1;
   public const int ReturnCode_Fail_FriendFightingNow = -2;
   public override ushort PacketID()
   {
      return PACKET_ID;
   }
   public override int ReturnCode()
   {
      return m_iReturnCode;
   }
   /// <summary>
   /// Sixteen assignments, one per holder, then one conditional SetCrypt; any field added to the
   /// class needs a line here.
   /// </summary>
   public void Set(FishingResBattleReward v)
   {
      __iReturnCode.val = v.m_iReturnCode;
      __strFishID.val = v.m_strFishID;
      __iState.val = v.m_iState;
      __iCount.val = v.m_iCount;
      __bNewMail.val = v.m_bNewMail;
      __nTargetHubUID.val = v.m_nTargetHubUID;
      __nItemUID.val = v.m_nItemUID;
      __strItemID.val = v.m_strItemID;
      __iItemCount.val = v.m_iItemCount;
      __strItemAttr.val = v.m_strItemAttr;
      __iItemUpgrade.val = v.m_iItemUpgrade;
      __iAddGold.val = v.m_iAddGold;
      __iAddCash.val = v.m_iAddCash;
      __iAddEnergy.val = v.m_iAddEnergy;
      __strRewardItemID.val = v.m_strRewardItemID;
      __iRewardItemCount.val = v.m_iRewardItemCount;
      if (IsCrypt)
      {
         SetCrypt();
      }

   }
   public override void SetCrypt()
   {
      base.SetCrypt();
      __iReturnCode.SetCrypt();
      __strFishID.SetCrypt();
      __iState.SetCrypt();
      __iCount.SetCrypt();
      __bNewMail.SetCrypt();
      __nTargetHubUID.SetCrypt();
      __nItemUID.SetCrypt();
      __strItemID.SetCrypt();
      __iItemCount.SetCrypt();
      __strItemAttr.SetCrypt();
      __iItemUpgrade.SetCrypt();
      __iAddGold.SetCrypt();
      __iAddCash.SetCrypt();
      __iAddEnergy.SetCrypt();
      __strRewardItemID.SetCrypt();
      __iRewardItemCount.SetCrypt();
   }
   /// <summary>
   /// Sixteen writes; tag 5 is not used, so after tag 4 (count) comes tag 6 (new-mail flag).
   /// </summary>
   public override bool Write(BProtocolStreamWrite s)
   {
      if (!s.Write(__iReturnCode, 1)) { return false; }
      if (!s.Write(__strFishID, 2)) { return false; }
      if (!s.Write(__iState, 3)) { return false; }
      if (!s.Write(__iCount, 4)) { return false; }
      // The bool holder takes tag 6, and its JSON key is "m6", so the two forms stay aligned.
      if (!s.Write(__bNewMail, 6)) { return false; }
      if (!s.Write(__nTargetHubUID, 7)) { return false; }
      if (!s.Write(__nItemUID, 8)) { return false; }
      if (!s.Write(__strItemID, 9)) { return false; }
      if (!s.Write(__iItemCount, 10)) { return false; }
      if (!s.Write(__strItemAttr, 11)) { return false; }
      if (!s.Write(__iItemUpgrade, 12)) { return false; }
      if (!s.Write(__iAddGold, 13)) { return false; }
      if (!s.Write(__iAddCash, 14)) { return false; }
      if (!s.Write(__iAddEnergy, 15)) { return false; }
      if (!s.Write(__strRewardItemID, 16)) { return false; }
      if (!s.Write(__iRewardItemCount, 17)) { return false; }
      return true;
   }
   /// <summary>
   /// Must list the same tags in the same order as Write above; a mismatch would put values in the
   /// wrong holders.
   /// </summary>
   public override bool Read(BProtocolStreamRead s)
   {
      if (!s.Read(__iReturnCode, 1)) { return false; }
      if (!s.Read(__strFishID, 2)) { return false; }
      if (!s.Read(__iState, 3)) { return false; }
      if (!s.Read(__iCount, 4)) { return false; }
      if (!s.Read(__bNewMail, 6)) { return false; }
      if (!s.Read(__nTargetHubUID, 7)) { return false; }
      if (!s.Read(__nItemUID, 8)) { return false; }
      if (!s.Read(__strItemID, 9)) { return false; }
      if (!s.Read(__iItemCount, 10)) { return false; }
      if (!s.Read(__strItemAttr, 11)) { return false; }
      if (!s.Read(__iItemUpgrade, 12)) { return false; }
      if (!s.Read(__iAddGold, 13)) { return false; }
      if (!s.Read(__iAddCash, 14)) { return false; }
      if (!s.Read(__iAddEnergy, 15)) { return false; }
      if (!s.Read(__strRewardItemID, 16)) { return false; }
      if (!s.Read(__iRewardItemCount, 17)) { return false; }
      return true;
   }
   /// <summary>
   /// Keys m1–m4 and m6–m17, each matching its binary tag.
   /// </summary>
   public override void Write(JSONObject json)
   {
      json.SetField("m1", m_iReturnCode);
      json.SetField("m2", m_strFishID);
      json.SetField("m3", m_iState);
      json.SetField("m4", m_iCount);
      // The bool is stored as a JSON boolean, which Read takes back through .b.
      json.SetField("m6", m_bNewMail);
      json.SetField("m7", m_nTargetHubUID);
      json.SetField("m8", m_nItemUID);
      json.SetField("m9", m_strItemID);
      json.SetField("m10", m_iItemCount);
      json.SetField("m11", m_strItemAttr);
      json.SetField("m12", m_iItemUpgrade);
      json.SetField("m13", m_iAddGold);
      json.SetField("m14", m_iAddCash);
      json.SetField("m15", m_iAddEnergy);
      json.SetField("m16", m_strRewardItemID);
      json.SetField("m17", m_iRewardItemCount);
   }
   /// <summary>
   /// Every field gets a value from its key; the int, long, string and bool accessors are picked to
   /// match each holder's type.
   /// </summary>
   public override void Read(JSONObject json) 
   {
      m_iReturnCode =  json["m1"].i;
      m_strFishID =  json["m2"].str;
      m_iState =  json["m3"].i;
      m_iCount =  json["m4"].i;
      m_bNewMail =  json["m6"].b;
      m_nTargetHubUID =  json["m7"].l;
      m_nItemUID =  json["m8"].l;
      m_strItemID =  json["m9"].str;
      m_iItemCount =  json["m10"].i;
      m_strItemAttr =  json["m11"].str;
      m_iItemUpgrade =  json["m12"].i;
      m_iAddGold =  json["m13"].i;
      m_iAddCash =  json["m14"].i;
      m_iAddEnergy =  json["m15"].i;
      m_strRewardItemID =  json["m16"].str;
      m_iRewardItemCount =  json["m17"].i;
   }
}

/// <summary>
/// Request 108 that sends a map ID, an action string and an integer cash price under tags 1–3.
/// </summary>
public class FishingReqMissionFish : BProtocolBase
{
   public FishingReqMissionFish()
   {
      if (__strMapID == null) __strMapID = new BCryptString();
      if (__strAction == null) __strAction = new BCryptString();
      if (__iCashPrice == null) __iCashPrice = new BCryptInt();
   }
   /// <summary>
   /// The response type comes from NewRes; its ID is not defined in this class.
   /// </summary>
   public static ushort PACKET_ID { get { return 108; } }
   public FishingResMissionFish NewRes { get { return new FishingResMissionFish(); } }
   public string m_strMapID { get { return __strMapID.val; } set { __strMapID.val = value; } }
   BCryptString __strMapID;
   public string m_strAction { get { return __strAction.val; } set { __strAction.val = value; } }
   BCryptString __strAction;
   public int m_iCashPrice { get { return __iCashPrice.val; } set { __iCashPrice.val = value; } }
   BCryptInt __iCashPrice;
   public override ushort PacketID()
   {
      return PACKET_ID;
   }
   /// <summary>
   /// Copies the map ID, action and price by value, then reapplies SetCrypt when IsCrypt is set.
   /// </summary>
   public void Set(FishingReqMissionFish v)
   {
      __strMapID.val = v.m_strMapID;
      __strAction.val = v.m_strAction;
      __iCashPrice.val = v.m_iCashPrice;
      if (IsCrypt)
      {
         SetCrypt();
      }

   }
   public override void SetCrypt()
   {
      base.SetCrypt();
      __strMapID.SetCrypt();
      __strAction.SetCrypt();
      __iCashPrice.SetCrypt();
   }
   /// <summary>
   /// Two strings, then the int, under tags 1, 2 and 3.
   /// </summary>
   public override bool Write(BProtocolStreamWrite s)
   {
      if (!s.Write(__strMapID, 1)) { return false; }
      if (!s.Write(__strAction, 2)) { return false; }
      if (!s.Write(__iCashPrice, 3)) { return false; }
      return true;
   }
   /// <summary>
   /// Same tag order as Write; the first false result stops the read and is passed back.
   /// </summary>
   public override bool Read(BProtocolStreamRead s)
   {
      if (!s.Read(__strMapID, 1)) { return false; }
      if (!s.Read(__strAction, 2)) { return false; }
      if (!s.Read(__iCashPrice, 3)) { return false; }
      return true;
   }
   /// <summary>
   /// Uses keys m1–m3, the same numbers as the binary tags.
   /// </summary>
   public override void Write(JSONObject json)
   {
      json.SetField("m1", m_strMapID);
      json.SetField("m2", m_strAction);
      json.SetField("m3", m_iCashPrice);
   }
   public override void Read(JSONObject json) 
   {
      m_strMapID =  json["m1"].str;
      m_strAction =  json["m2"].str;
      m_iCashPrice =  json["m3"].i;
   }
   /// <summary>
   /// Callback type that receives the FishingResMissionFish reply built for this request.
   /// </summary>
   public delegate void ResFunc(FishingResMissionFish res);
}
