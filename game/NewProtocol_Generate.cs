/*
 * Holds paired request and response messages for guild actions (invites, invite removal, a guild
 * shop purchase, level unlocking and log retrieval), plus a log-entry record used inside the log
 * response. Scalar fields are kept in BCrypt wrapper objects and exposed through properties that
 * get and set the wrapper's val. Each class serializes the same fields two ways: to a binary
 * stream, where every field carries an ordinal tag counting from 1, and to JSON, where the key
 * "mN" carries that same ordinal N. For every request here, the response it names has a PACKET_ID
 * one higher than its own, and Set copies another instance field by field before reapplying
 * SetCrypt when IsCrypt is on.
 */
using UnityEngine;

/// <summary>
/// Response 234 carrying only a return code; the ReturnCode() override lets code that holds a plain
/// BProtocolBase read that code without knowing the concrete type.
/// </summary>
public class FishingResGuildChangeInfo : BProtocolBase
{
	/// <summary>
	/// Created once in the constructor and never replaced, so the m_iReturnCode property always has
	/// a wrapper to read and write through.
	/// </summary>
	private BCryptInt	__iReturnCode;

	public FishingResGuildChangeInfo()
	{
		__iReturnCode 				= new BCryptInt();
	}

	public static ushort PACKET_ID
	{
		// Fixed identifier for this message type; PacketID() returns this same value, so the
		// instance method and the static property cannot disagree.
		get { return 234; }
	}
	

	public int				m_iReturnCode				{ get{return __iReturnCode.val;} set{ __iReturnCode.val = value; } }

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public override int ReturnCode()
	{
		return m_iReturnCode;
	}

	/// <summary>
	/// Copies the return code from v through its public property, then calls SetCrypt again only
	/// when this instance has IsCrypt set, so the newly copied value is covered by the same pass as
	/// a direct SetCrypt call.
	/// </summary>
	public void Set(FishingResGuildChangeInfo v)
	{

		__iReturnCode.val = v.m_iReturnCode;

		if( IsCrypt )
			SetCrypt();
	}

	/// <summary>
	/// Runs base.SetCrypt first and then each wrapper field; every class in this code follows that
	/// order and names all of its own wrapper fields here.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();

		__iReturnCode.SetCrypt();
	}

	/// <summary>
	/// Writes the return code under tag 1 and returns false at once if the stream rejects it; Read
	/// must use the same tag number for the two sides to match.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if( s.Write(__iReturnCode, 1) == false )
			return false;

		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if( s.Read(__iReturnCode, 1) == false )
			return false;

		return true;
	}

	/// <summary>
	/// The JSON key "m1" mirrors binary tag 1; Read(JSONObject) takes it back with .i as an int.
	/// </summary>
	override public void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
	}

	override public void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
	}

}

/// <summary>
/// Request 235 naming a target by its 64-bit hub UID; its reply type is FishingResGuildInvite
/// (236), which ResFunc names for callbacks and NewRes creates.
/// </summary>
public class FishingReqGuildInvite : BProtocolBase
{
	public delegate void ResFunc(FishingResGuildInvite res);
	private BCryptInt64	__nTargetHubUID;

	public FishingReqGuildInvite()
	{
		__nTargetHubUID 			= new BCryptInt64();
	}

	public static ushort PACKET_ID
	{
		get { return 235; }
	}
	

	/// <summary>
	/// Builds a new, empty response object on every access rather than returning a shared one, so
	/// each read of a reply starts from default field values.
	/// </summary>
	public FishingResGuildInvite NewRes{ get { return new FishingResGuildInvite();} }
	public long				m_nTargetHubUID				{ get{return __nTargetHubUID.val;} set{ __nTargetHubUID.val = value; } }

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public void Set(FishingReqGuildInvite v)
	{

		__nTargetHubUID.val = v.m_nTargetHubUID;

		if( IsCrypt )
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();

		__nTargetHubUID.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if( s.Write(__nTargetHubUID, 1) == false )
			return false;

		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if( s.Read(__nTargetHubUID, 1) == false )
			return false;

		return true;
	}

	override public void Write(JSONObject json)
	{
		json.SetField("m1", m_nTargetHubUID);
	}

	override public void Read(JSONObject json)
	{
		// The UID is read with .l so the full 64-bit value goes into the long field.
		m_nTargetHubUID = json["m1"].l;
	}

}

/// <summary>
/// Response 236 to the invite request, holding only the return code under tag 1 and key "m1".
/// </summary>
public class FishingResGuildInvite : BProtocolBase
{
	private BCryptInt	__iReturnCode;

	public FishingResGuildInvite()
	{
		__iReturnCode 				= new BCryptInt();
	}

	public static ushort PACKET_ID
	{
		get { return 236; }
	}
	

	public int				m_iReturnCode				{ get{return __iReturnCode.val;} set{ __iReturnCode.val = value; } }

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public override int ReturnCode()
	{
		return m_iReturnCode;
	}

	public void Set(FishingResGuildInvite v)
	{

		__iReturnCode.val = v.m_iReturnCode;

		if( IsCrypt )
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();

		__iReturnCode.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if( s.Write(__iReturnCode, 1) == false )
			return false;

		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if( s.Read(__iReturnCode, 1) == false )
			return false;

		return true;
	}

	override public void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
	}

	override public void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
	}

}

/// <summary>
/// Request 237 that names the invite to remove by its 64-bit UID; answered by
/// FishingResGuildInviteDelete (238).
/// </summary>
public class FishingReqGuildInviteDelete : BProtocolBase
{
	public delegate void ResFunc(FishingResGuildInviteDelete res);
	private BCryptInt64	__nGuildInviteUID;

	public FishingReqGuildInviteDelete()
	{
		__nGuildInviteUID 			= new BCryptInt64();
	}

	public static ushort PACKET_ID
	{
		get { return 237; }
	}
	

	public FishingResGuildInviteDelete NewRes{ get { return new FishingResGuildInviteDelete();} }
	public long				m_nGuildInviteUID				{ get{return __nGuildInviteUID.val;} set{ __nGuildInviteUID.val = value; } }

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public void Set(FishingReqGuildInviteDelete v)
	{

		__nGuildInviteUID.val = v.m_nGuildInviteUID;

		if( IsCrypt )
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();

		__nGuildInviteUID.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if( s.Write(__nGuildInviteUID, 1) == false )
			return false;

		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if( s.Read(__nGuildInviteUID, 1) == false )
			return false;

		return true;
	}

	override public void Write(JSONObject json)
	{
		json.SetField("m1", m_nGuildInviteUID);
	}

	override public void Read(JSONObject json)
	{
		m_nGuildInviteUID = json["m1"].l;
	}

}

/// <summary>
/// Response 238 to the invite removal, carrying only a return code that ReturnCode() exposes.
/// </summary>
public class FishingResGuildInviteDelete : BProtocolBase
{
	private BCryptInt	__iReturnCode;

	public FishingResGuildInviteDelete()
	{
		__iReturnCode 				= new BCryptInt();
	}

	public static ushort PACKET_ID
	{
		get { return 238; }
	}
	

	public int				m_iReturnCode				{ get{return __iReturnCode.val;} set{ __iReturnCode.val = value; } }

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public override int ReturnCode()
	{
		return m_iReturnCode;
	}

	public void Set(FishingResGuildInviteDelete v)
	{

		__iReturnCode.val = v.m_iReturnCode;

		if( IsCrypt )
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();

		__iReturnCode.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if( s.Write(__iReturnCode, 1) == false )
			return false;

		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if( s.Read(__iReturnCode, 1) == false )
			return false;

		return true;
	}

	override public void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
	}

	override public void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
	}

}

/// <summary>
/// Request 239 for a guild shop purchase, carrying the item ID, the point price, m_iItemLeftSlot
/// and a list of EquipSocketItemInfo materials; answered by FishingResGuildShopBuy (240).
/// </summary>
public class FishingReqGuildShopBuy : BProtocolBase
{
	public delegate void ResFunc(FishingResGuildShopBuy res);
	private BCryptString	__strItemID;
	private BCryptInt	__iPointPrice;
	private BCryptInt	__iItemLeftSlot;
	/// <summary>
	/// Exposed through a get-only property, so callers add to this one list in place; Set fills it
	/// from another list with BCryptList.Set instead of swapping the reference.
	/// </summary>
	private BCryptList<EquipSocketItemInfo>	__listMaterialSocketItemInfo;

	public FishingReqGuildShopBuy()
	{
		__strItemID 				= new BCryptString();
		__iPointPrice 				= new BCryptInt();
		__iItemLeftSlot 				= new BCryptInt();
		__listMaterialSocketItemInfo 				= new BCryptList<EquipSocketItemInfo>();
	}

	public static ushort PACKET_ID
	{
		get { return 239; }
	}
	

	public FishingResGuildShopBuy NewRes{ get { return new FishingResGuildShopBuy();} }
	public string			m_strItemID				{ get{return __strItemID.val;} set{ __strItemID.val = value; } }
	public int				m_iPointPrice				{ get{return __iPointPrice.val;} set{ __iPointPrice.val = value; } }
	public int				m_iItemLeftSlot				{ get{return __iItemLeftSlot.val;} set{ __iItemLeftSlot.val = value; } }
	public BCryptList<EquipSocketItemInfo>		m_listMaterialSocketItemInfo				{ get{return __listMaterialSocketItemInfo;} }

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	/// <summary>
	/// Scalars are copied through their wrappers, the material list through BCryptList.Set, and
	/// SetCrypt is reapplied last, only when IsCrypt is on, so it also covers the copied list.
	/// </summary>
	public void Set(FishingReqGuildShopBuy v)
	{

		__strItemID.val = v.m_strItemID;
		__iPointPrice.val = v.m_iPointPrice;
		__iItemLeftSlot.val = v.m_iItemLeftSlot;

		__listMaterialSocketItemInfo.Set(v.m_listMaterialSocketItemInfo);

		if( IsCrypt )
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();

		__strItemID.SetCrypt();
		__iPointPrice.SetCrypt();
		__iItemLeftSlot.SetCrypt();

		__listMaterialSocketItemInfo.SetCrypt();

	}

	/// <summary>
	/// Fields go out in tag order 1 to 4, and the first failing write stops the rest and returns
	/// false; anything written before that point has already been handed to the stream.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if( s.Write(__strItemID, 1) == false )
			return false;

		if( s.Write(__iPointPrice, 2) == false )
			return false;

		if( s.Write(__iItemLeftSlot, 3) == false )
			return false;


		// The whole material list is written as a single array field under tag 4, with WriteArray
		// handling each EquipSocketItemInfo element.
		if( s.WriteArray<EquipSocketItemInfo>(m_listMaterialSocketItemInfo, 4) == false )
			return false;

		return true;
	}

	/// <summary>
	/// Mirrors Write tag for tag; ReadArray fills the existing m_listMaterialSocketItemInfo object
	/// under tag 4, so the tag numbers here and in Write must always change together.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if( s.Read(__strItemID, 1) == false )
			return false;

		if( s.Read(__iPointPrice, 2) == false )
			return false;

		if( s.Read(__iItemLeftSlot, 3) == false )
			return false;


		if( s.ReadArray<EquipSocketItemInfo>(m_listMaterialSocketItemInfo, 4) == false )
			return false;

		return true;
	}

	/// <summary>
	/// "m4" is built as a JSON array holding one object per material, each filled by that item's
	/// own Write; an empty list still yields an empty array under "m4".
	/// </summary>
	override public void Write(JSONObject json)
	{
		json.SetField("m1", m_strItemID);
		json.SetField("m2", m_iPointPrice);
		json.SetField("m3", m_iItemLeftSlot);

		JSONObject _m4 = JSONObject.arr;
		foreach(EquipSocketItemInfo d in m_listMaterialSocketItemInfo)
		{
			JSONObject _m4_ = JSONObject.obj;
			d.Write(_m4_);
			_m4.Add(_m4_);
		}

		json.SetField("m4", _m4);
	}

	/// <summary>
	/// Example: "m4": [{...}, 5, {...}] adds two materials and skips the 5, logging its type when
	/// D.L is on. If "m4" is not an array at all, the list is left untouched.
	/// </summary>
	override public void Read(JSONObject json)
	{
		m_strItemID = json["m1"].str;
		m_iPointPrice = json["m2"].i;
		m_iItemLeftSlot = json["m3"].i;

		if(json["m4"].type == JSONObject.Type.ARRAY)
		{
			JSONObject arr = json["m4"];
			// Every accepted entry is appended to whatever the list already holds; the list is not
			// emptied before reading.
			foreach(JSONObject _m4_ in arr.list)
			{
				if( _m4_.type != JSONObject.Type.OBJECT )
				{
					if(D.L) Debug.LogError("json is not object,"+_m4_.type);
					continue;
				}

				EquipSocketItemInfo _m4 = new EquipSocketItemInfo();
				_m4.Read(_m4_);
				m_listMaterialSocketItemInfo.Add(_m4);
			}
		}
	}

}

/// <summary>
/// Response 240 to the shop purchase: a return code, the item ID and count, m_iGuildPoint and
/// m_iBeforeGuildPoint, the list of picked items and an update flag.
/// </summary>
public class FishingResGuildShopBuy : BProtocolBase
{
	/// <summary>
	/// A named value that m_iReturnCode can hold; nothing in this class compares against it.
	/// </summary>
	public const int ReturnCode_Fail_NotExistsGuild = -4 ;
	
	private BCryptInt	__iReturnCode;
	private BCryptString	__strItemID;
	private BCryptInt	__iItemCount;
	private BCryptInt	__iGuildPoint;
	private BCryptInt	__iBeforeGuildPoint;
	private BCryptList<FishingItem>	__listPickedItem;
	private BCryptBool	__bUpdateAction;

	public FishingResGuildShopBuy()
	{
		__iReturnCode 				= new BCryptInt();
		__strItemID 				= new BCryptString();
		__iItemCount 				= new BCryptInt();
		__iGuildPoint 				= new BCryptInt();
		__iBeforeGuildPoint 				= new BCryptInt();
		__listPickedItem 				= new BCryptList<FishingItem>();
		__bUpdateAction 				= new BCryptBool();
	}

	public static ushort PACKET_ID
	{
		get { return 240; }
	}
	

	public int				m_iReturnCode				{ get{return __iReturnCode.val;} set{ __iReturnCode.val = value; } }
	public string			m_strItemID				{ get{return __strItemID.val;} set{ __strItemID.val = value; } }
	public int				m_iItemCount				{ get{return __iItemCount.val;} set{ __iItemCount.val = value; } }
	public int				m_iGuildPoint				{ get{return __iGuildPoint.val;} set{ __iGuildPoint.val = value; } }
	public int				m_iBeforeGuildPoint				{ get{return __iBeforeGuildPoint.val;} set{ __iBeforeGuildPoint.val = value; } }
	public BCryptList<FishingItem>		m_listPickedItem				{ get{return __listPickedItem;} }
	public bool				m_bUpdateAction				{ get{return __bUpdateAction.val;} set{ __bUpdateAction.val = value; } }

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public override int ReturnCode()
	{
		return m_iReturnCode;
	}

	/// <summary>
	/// Copies every field in declaration order, the picked-item list through BCryptList.Set, and
	/// reapplies SetCrypt only if IsCrypt is set.
	/// </summary>
	public void Set(FishingResGuildShopBuy v)
	{

		__iReturnCode.val = v.m_iReturnCode;
		__strItemID.val = v.m_strItemID;
		__iItemCount.val = v.m_iItemCount;
		__iGuildPoint.val = v.m_iGuildPoint;
		__iBeforeGuildPoint.val = v.m_iBeforeGuildPoint;

		__listPickedItem.Set(v.m_listPickedItem);

		__bUpdateAction.val = v.m_bUpdateAction;

		if( IsCrypt )
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();

		__iReturnCode.SetCrypt();
		__strItemID.SetCrypt();
		__iItemCount.SetCrypt();
		__iGuildPoint.SetCrypt();
		__iBeforeGuildPoint.SetCrypt();

		__listPickedItem.SetCrypt();

		__bUpdateAction.SetCrypt();
	}

	/// <summary>
	/// Seven fields in tag order 1 to 7, with the picked-item array at tag 6 sitting between
	/// scalars; any failed write ends the method with false and skips the remaining tags.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if( s.Write(__iReturnCode, 1) == false )
			return false;

		if( s.Write(__strItemID, 2) == false )
			return false;

		if( s.Write(__iItemCount, 3) == false )
			return false;

		if( s.Write(__iGuildPoint, 4) == false )
			return false;

		if( s.Write(__iBeforeGuildPoint, 5) == false )
			return false;


		// WriteArray puts the entire FishingItem list under the single tag 6.
		if( s.WriteArray<FishingItem>(m_listPickedItem, 6) == false )
			return false;

		if( s.Write(__bUpdateAction, 7) == false )
			return false;

		return true;
	}

	/// <summary>
	/// Reads tags 1 to 7 in the order Write emits them; a failure on any tag returns false and
	/// leaves the later fields at whatever values they held before.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if( s.Read(__iReturnCode, 1) == false )
			return false;

		if( s.Read(__strItemID, 2) == false )
			return false;

		if( s.Read(__iItemCount, 3) == false )
			return false;

		if( s.Read(__iGuildPoint, 4) == false )
			return false;

		if( s.Read(__iBeforeGuildPoint, 5) == false )
			return false;


		if( s.ReadArray<FishingItem>(m_listPickedItem, 6) == false )
			return false;

		if( s.Read(__bUpdateAction, 7) == false )
			return false;

		return true;
	}

	override public void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_strItemID);
		json.SetField("m3", m_iItemCount);
		json.SetField("m4", m_iGuildPoint);
		json.SetField("m5", m_iBeforeGuildPoint);

		JSONObject _m6 = JSONObject.arr;
		foreach(FishingItem d in m_listPickedItem)
		{
			JSONObject _m6_ = JSONObject.obj;
			d.Write(_m6_);
			_m6.Add(_m6_);
		}

		json.SetField("m6", _m6);
		json.SetField("m7", m_bUpdateAction);
	}

	/// <summary>
	/// Scalars come back through .i, .str and .b according to their type; "m6" is rebuilt one
	/// object at a time, skipping entries that are not JSON objects.
	/// </summary>
	override public void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		m_strItemID = json["m2"].str;
		m_iItemCount = json["m3"].i;
		m_iGuildPoint = json["m4"].i;
		m_iBeforeGuildPoint = json["m5"].i;

		if(json["m6"].type == JSONObject.Type.ARRAY)
		{
			JSONObject arr = json["m6"];
			foreach(JSONObject _m6_ in arr.list)
			{
				if( _m6_.type != JSONObject.Type.OBJECT )
				{
					if(D.L) Debug.LogError("json is not object,"+_m6_.type);
					continue;
				}

				FishingItem _m6 = new FishingItem();
				_m6.Read(_m6_);
				m_listPickedItem.Add(_m6);
			}
		}
		// The flag is read with .b after the list has been filled, using key "m7" to match binary
		// tag 7.
		m_bUpdateAction = json["m7"].b;
	}

}

/// <summary>
/// Request 241 carrying the level to unlock and its price as two ints under tags 1 and 2; answered
/// by FishingResGuildUnlockLevel (242).
/// </summary>
public class FishingReqGuildUnlockLevel : BProtocolBase
{
	public delegate void ResFunc(FishingResGuildUnlockLevel res);
	private BCryptInt	__iUnlockLevel;
	private BCryptInt	__iUnlockPrice;

	public FishingReqGuildUnlockLevel()
	{
		__iUnlockLevel 				= new BCryptInt();
		__iUnlockPrice 				= new BCryptInt();
	}

	public static ushort PACKET_ID
	{
		get { return 241; }
	}
	

	public FishingResGuildUnlockLevel NewRes{ get { return new FishingResGuildUnlockLevel();} }
	public int				m_iUnlockLevel				{ get{return __iUnlockLevel.val;} set{ __iUnlockLevel.val = value; } }
	public int				m_iUnlockPrice				{ get{return __iUnlockPrice.val;} set{ __iUnlockPrice.val = value; } }

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public void Set(FishingReqGuildUnlockLevel v)
	{

		__iUnlockLevel.val = v.m_iUnlockLevel;
		__iUnlockPrice.val = v.m_iUnlockPrice;

		if( IsCrypt )
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();

		__iUnlockLevel.SetCrypt();
		__iUnlockPrice.SetCrypt();

	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if( s.Write(__iUnlockLevel, 1) == false )
			return false;

		if( s.Write(__iUnlockPrice, 2) == false )
			return false;

		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if( s.Read(__iUnlockLevel, 1) == false )
			return false;

		if( s.Read(__iUnlockPrice, 2) == false )
			return false;

		return true;
	}

	override public void Write(JSONObject json)
	{
		json.SetField("m1", m_iUnlockLevel);
		json.SetField("m2", m_iUnlockPrice);
	}

	override public void Read(JSONObject json)
	{
		m_iUnlockLevel = json["m1"].i;
		m_iUnlockPrice = json["m2"].i;
	}

}

/// <summary>
/// Response 242 holding a return code, m_iBeforeGuildPoint and a nested FishingGuild object instead
/// of a BCrypt wrapper.
/// </summary>
public class FishingResGuildUnlockLevel : BProtocolBase
{
	private BCryptInt	__iReturnCode;
	private BCryptInt	__iBeforeGuildPoint;
	/// <summary>
	/// A plain FishingGuild created once in the constructor; m_guild has no setter, so new data
	/// reaches it only by copying in through Set or m_guild_Set.
	/// </summary>
	private FishingGuild	__guild;

	public FishingResGuildUnlockLevel()
	{
		__iReturnCode 				= new BCryptInt();
		__iBeforeGuildPoint 				= new BCryptInt();
		__guild 				= new FishingGuild();
	}

	public static ushort PACKET_ID
	{
		get { return 242; }
	}
	

	public int				m_iReturnCode				{ get{return __iReturnCode.val;} set{ __iReturnCode.val = value; } }
	public int				m_iBeforeGuildPoint				{ get{return __iBeforeGuildPoint.val;} set{ __iBeforeGuildPoint.val = value; } }
	public FishingGuild		m_guild				{ get{return __guild;} }

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public override int ReturnCode()
	{
		return m_iReturnCode;
	}

	public void Set(FishingResGuildUnlockLevel v)
	{

		__iReturnCode.val = v.m_iReturnCode;
		__iBeforeGuildPoint.val = v.m_iBeforeGuildPoint;

		__guild.Set(v.m_guild);

		if( IsCrypt )
			SetCrypt();
	}

	/// <summary>
	/// Copies v into the existing guild object rather than replacing the reference, so anyone
	/// already holding m_guild sees the new values; unlike Set, it does not reapply SetCrypt.
	/// </summary>
	public void m_guild_Set(FishingGuild v)
	{
		__guild.Set(v);
	}

	public override void SetCrypt()
	{
		base.SetCrypt();

		__iReturnCode.SetCrypt();
		__iBeforeGuildPoint.SetCrypt();

		// The nested guild goes through its own SetCrypt after this class's two wrappers.
		__guild.SetCrypt();

	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if( s.Write(__iReturnCode, 1) == false )
			return false;

		if( s.Write(__iBeforeGuildPoint, 2) == false )
			return false;

		// WriteClass serializes the whole FishingGuild under the single tag 3; on the read side
		// ReadClass fills the existing m_guild object in place.
		if( s.WriteClass<FishingGuild>(m_guild, 3) == false )
			return false;

		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if( s.Read(__iReturnCode, 1) == false )
			return false;

		if( s.Read(__iBeforeGuildPoint, 2) == false )
			return false;

		if( s.ReadClass<FishingGuild>(m_guild, 3) == false )
			return false;

		return true;
	}

	override public void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_iBeforeGuildPoint);

		// The guild is nested as its own JSON object under "m3", filled by FishingGuild.Write.
		JSONObject _m3 = JSONObject.obj;
		m_guild.Write(_m3);
		json.SetField("m3", _m3);
	}

	override public void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		m_iBeforeGuildPoint = json["m2"].i;
		// json["m3"] is passed straight to m_guild.Read, with no type check like the one used for
		// arrays elsewhere in this code.
		m_guild.Read(json["m3"]);
	}

}

/// <summary>
/// Request 243 giving a user UID and a guild UID, both 64-bit; answered by FishingResGuildLog
/// (244).
/// </summary>
public class FishingReqGuildLog : BProtocolBase
{
	public delegate void ResFunc(FishingResGuildLog res);
	private BCryptInt64	__nUserUID;
	private BCryptInt64	__nGuildUID;

	public FishingReqGuildLog()
	{
		__nUserUID 				= new BCryptInt64();
		__nGuildUID 				= new BCryptInt64();
	}

	public static ushort PACKET_ID
	{
		get { return 243; }
	}
	

	public FishingResGuildLog NewRes{ get { return new FishingResGuildLog();} }
	public long				m_nUserUID				{ get{return __nUserUID.val;} set{ __nUserUID.val = value; } }
	public long				m_nGuildUID				{ get{return __nGuildUID.val;} set{ __nGuildUID.val = value; } }

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public void Set(FishingReqGuildLog v)
	{

		__nUserUID.val = v.m_nUserUID;
		__nGuildUID.val = v.m_nGuildUID;

		if( IsCrypt )
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();

		__nUserUID.SetCrypt();
		__nGuildUID.SetCrypt();

	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if( s.Write(__nUserUID, 1) == false )
			return false;

		if( s.Write(__nGuildUID, 2) == false )
			return false;

		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if( s.Read(__nUserUID, 1) == false )
			return false;

		if( s.Read(__nGuildUID, 2) == false )
			return false;

		return true;
	}

	override public void Write(JSONObject json)
	{
		json.SetField("m1", m_nUserUID);
		json.SetField("m2", m_nGuildUID);
	}

	override public void Read(JSONObject json)
	{
		m_nUserUID = json["m1"].l;
		m_nGuildUID = json["m2"].l;
	}

}

/// <summary>
/// Response 244: a return code followed by a list of FishingGuildLogInfo records.
/// </summary>
public class FishingResGuildLog : BProtocolBase
{
	private BCryptInt	__iReturnCode;
	private BCryptList<FishingGuildLogInfo>	__listGuildLogInfo;

	public FishingResGuildLog()
	{
		__iReturnCode 				= new BCryptInt();
		__listGuildLogInfo 				= new BCryptList<FishingGuildLogInfo>();
	}

	public static ushort PACKET_ID
	{
		get { return 244; }
	}
	

	public int				m_iReturnCode				{ get{return __iReturnCode.val;} set{ __iReturnCode.val = value; } }
	public BCryptList<FishingGuildLogInfo>		m_listGuildLogInfo				{ get{return __listGuildLogInfo;} }

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public override int ReturnCode()
	{
		return m_iReturnCode;
	}

	public void Set(FishingResGuildLog v)
	{

		__iReturnCode.val = v.m_iReturnCode;

		// The log list is copied element by element through BCryptList.Set into this instance's
		// own list object.
		__listGuildLogInfo.Set(v.m_listGuildLogInfo);

		if( IsCrypt )
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();

		__iReturnCode.SetCrypt();

		__listGuildLogInfo.SetCrypt();

	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if( s.Write(__iReturnCode, 1) == false )
			return false;


		// Log records travel as one array under tag 2, and each FishingGuildLogInfo element writes
		// its own nine tagged fields.
		if( s.WriteArray<FishingGuildLogInfo>(m_listGuildLogInfo, 2) == false )
			return false;

		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if( s.Read(__iReturnCode, 1) == false )
			return false;


		if( s.ReadArray<FishingGuildLogInfo>(m_listGuildLogInfo, 2) == false )
			return false;

		return true;
	}

	override public void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);

		JSONObject _m2 = JSONObject.arr;
		foreach(FishingGuildLogInfo d in m_listGuildLogInfo)
		{
			JSONObject _m2_ = JSONObject.obj;
			d.Write(_m2_);
			_m2.Add(_m2_);
		}

		json.SetField("m2", _m2);
	}

	/// <summary>
	/// Entries in "m2" that are not JSON objects are logged when D.L is on and skipped; the rest
	/// are read into new FishingGuildLogInfo objects and appended to the list.
	/// </summary>
	override public void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;

		if(json["m2"].type == JSONObject.Type.ARRAY)
		{
			JSONObject arr = json["m2"];
			foreach(JSONObject _m2_ in arr.list)
			{
				if( _m2_.type != JSONObject.Type.OBJECT )
				{
					if(D.L) Debug.LogError("json is not object,"+_m2_.type);
					continue;
				}

				FishingGuildLogInfo _m2 = new FishingGuildLogInfo();
				_m2.Read(_m2_);
				m_listGuildLogInfo.Add(_m2);
			}
		}
	}

}

/// <summary>
/// One guild log record with nine fields. It derives from BProtocolBase and has its own PACKET_ID
/// 245, but in this code it appears only as an element of FishingResGuildLog's list, and it has no
/// ReturnCode override.
/// </summary>
public class FishingGuildLogInfo : BProtocolBase
{
	private BCryptInt64	__nUserUID;
	private BCryptInt64	__nGuildUID;
	private BCryptInt64	__nHubUID;
	private BCryptInt	__iActionID;
	/// <summary>
	/// Nothing in this class interprets m_iOption1, m_iOption2 or m_strOption3; they are carried
	/// through Set, the stream and JSON exactly as given.
	/// </summary>
	private BCryptInt	__iOption1;
	private BCryptInt	__iOption2;
	private BCryptString	__strOption3;
	private BCryptString	__strHubID;
	private BCryptInt	__iLeftTime;

	public FishingGuildLogInfo()
	{
		__nUserUID 				= new BCryptInt64();
		__nGuildUID 				= new BCryptInt64();
		__nHubUID 				= new BCryptInt64();
		__iActionID 				= new BCryptInt();
		__iOption1 				= new BCryptInt();
		__iOption2 				= new BCryptInt();
		__strOption3 				= new BCryptString();
		__strHubID 				= new BCryptString();
		__iLeftTime 				= new BCryptInt();
	}

	public static ushort PACKET_ID
	{
		get { return 245; }
	}
	

	public long				m_nUserUID				{ get{return __nUserUID.val;} set{ __nUserUID.val = value; } }
	public long				m_nGuildUID				{ get{return __nGuildUID.val;} set{ __nGuildUID.val = value; } }
	public long				m_nHubUID				{ get{return __nHubUID.val;} set{ __nHubUID.val = value; } }
	public int				m_iActionID				{ get{return __iActionID.val;} set{ __iActionID.val = value; } }
	public int				m_iOption1				{ get{return __iOption1.val;} set{ __iOption1.val = value; } }
	public int				m_iOption2				{ get{return __iOption2.val;} set{ __iOption2.val = value; } }
	public string			m_strOption3				{ get{return __strOption3.val;} set{ __strOption3.val = value; } }
	public string			m_strHubID				{ get{return __strHubID.val;} set{ __strHubID.val = value; } }
	public int				m_iLeftTime				{ get{return __iLeftTime.val;} set{ __iLeftTime.val = value; } }

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	/// <summary>
	/// Copies all nine fields from v and reapplies SetCrypt only when IsCrypt is set; there are no
	/// lists or nested objects here to copy.
	/// </summary>
	public void Set(FishingGuildLogInfo v)
	{

		__nUserUID.val = v.m_nUserUID;
		__nGuildUID.val = v.m_nGuildUID;
		__nHubUID.val = v.m_nHubUID;
		__iActionID.val = v.m_iActionID;
		__iOption1.val = v.m_iOption1;
		__iOption2.val = v.m_iOption2;
		__strOption3.val = v.m_strOption3;
		__strHubID.val = v.m_strHubID;
		__iLeftTime.val = v.m_iLeftTime;

		if( IsCrypt )
			SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();

		__nUserUID.SetCrypt();
		__nGuildUID.SetCrypt();
		__nHubUID.SetCrypt();
		__iActionID.SetCrypt();
		__iOption1.SetCrypt();
		__iOption2.SetCrypt();
		__strOption3.SetCrypt();
		__strHubID.SetCrypt();
		__iLeftTime.SetCrypt();
	}

	/// <summary>
	/// Nine fields in tag order 1 to 9: three longs, then three ints, two strings and m_iLeftTime
	/// as an int; the JSON keys m1 to m9 follow the same numbering.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if( s.Write(__nUserUID, 1) == false )
			return false;

		if( s.Write(__nGuildUID, 2) == false )
			return false;

		if( s.Write(__nHubUID, 3) == false )
			return false;

		if( s.Write(__iActionID, 4) == false )
			return false;

		if( s.Write(__iOption1, 5) == false )
			return false;

		if( s.Write(__iOption2, 6) == false )
			return false;

		if( s.Write(__strOption3, 7) == false )
			return false;

		if( s.Write(__strHubID, 8) == false )
			return false;

		if( s.Write(__iLeftTime, 9) == false )
			return false;

		return true;
	}

	/// <summary>
	/// Reads tags 1 to 9 in the same order as Write, stopping with false at the first field the
	/// stream cannot supply.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if( s.Read(__nUserUID, 1) == false )
			return false;

		if( s.Read(__nGuildUID, 2) == false )
			return false;

		if( s.Read(__nHubUID, 3) == false )
			return false;

		if( s.Read(__iActionID, 4) == false )
			return false;

		if( s.Read(__iOption1, 5) == false )
			return false;

		if( s.Read(__iOption2, 6) == false )
			return false;

		if( s.Read(__strOption3, 7) == false )
			return false;

		if( s.Read(__strHubID, 8) == false )
			return false;

		if( s.Read(__iLeftTime, 9) == false )
			return false;

		return true;
	}

	override public void Write(JSONObject json)
	{
		json.SetField("m1", m_nUserUID);
		json.SetField("m2", m_nGuildUID);
		json.SetField("m3", m_nHubUID);
		json.SetField("m4", m_iActionID);
		json.SetField("m5", m_iOption1);
		json.SetField("m6", m_iOption2);
		json.SetField("m7", m_strOption3);
		json.SetField("m8", m_strHubID);
		json.SetField("m9", m_iLeftTime);
	}

	/// <summary>
	/// Each value is taken with the accessor that matches its field type: .l for the three UIDs, .i
	/// for the four ints and .str for the two strings.
	/// </summary>
	override public void Read(JSONObject json)
	{
		m_nUserUID = json["m1"].l;
		m_nGuildUID = json["m2"].l;
		m_nHubUID = json["m3"].l;
		m_iActionID = json["m4"].i;
		m_iOption1 = json["m5"].i;
		m_iOption2 = json["m6"].i;
		m_strOption3 = json["m7"].str;
		m_strHubID = json["m8"].str;
		m_iLeftTime = json["m9"].i;
	}

}
