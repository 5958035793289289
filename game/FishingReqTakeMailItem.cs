/*
 * Request packet, ID 73, that asks to take items from mail; its answer is FishingResTakeMailItem,
 * ID 74, and ResPacket returns a new instance of it on every read. Each field is held in a BCrypt
 * wrapper and exposed through a property that reads or writes its val. The packet travels either
 * as a binary stream, where each field carries a numeric tag, or as JSON, where the key is "m"
 * plus that same tag. For each format, Write and Read must list the same fields with the same tags
 * in the same order.
 */
using System;
using Json;
using UnityEngine;

/*
 * @brief 메일 아이템을 받습니다.
 * 요청
 */
public class FishingReqTakeMailItem : BProtocolBase
{
	public delegate void ResFunc(FishingResTakeMailItem res);
	
	BCryptString _uid;
	BCryptString _atype;
	BCryptInt _token;
	BCryptList<ConsumableInfo> _takeInfo;
	BCryptInt _takeCount;
	public FishingReqTakeMailItem()
	{
		_uid = new BCryptString();
		_atype = new BCryptString();
		_token = new BCryptInt();
		_takeInfo = new BCryptList<ConsumableInfo>();
		_takeCount = new BCryptInt();
	}
	public static ushort PacketIDConstant
	{
		get{ return 73; }
	}
	public FishingResTakeMailItem ResPacket
	{
		get { return new FishingResTakeMailItem(); }
	}
	
	public string uid
	{
		get { return _uid.val; }
		set { _uid.val = value; }
	}
	public string atype
	{
		get { return _atype.val; }
		set { _atype.val = value; }
	}
	public int token
	{
		get { return _token.val; }
		set { _token.val = value; }
	}
	/// <summary>
	/// Has no setter; callers change the list itself, and Set copies into it through the list's own
	/// Set.
	/// </summary>
	public BCryptList<ConsumableInfo> takeInfo
	{
		get { return _takeInfo; }
	}
	public int takeCount
	{
		get { return _takeCount.val; }
		set { _takeCount.val = value; }
	}
	public override ushort PacketID()
	{
		return PacketIDConstant;
	}
	/// <summary>
	/// Copies every field from another packet, then calls SetCrypt again on this packet and each
	/// wrapper if IsCrypt is set.
	/// </summary>
	public void Set(FishingReqTakeMailItem packet)
	{
		_uid.val = packet.uid;
		_atype.val = packet.atype;
		_token.val = packet.token;
		_takeInfo.Set(packet.takeInfo);
		_takeCount.val = packet.takeCount;
		
		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	public override void SetCrypt()
	{
		// The base part runs first, then each wrapper in field order.
		base.SetCrypt();
		_uid.SetCrypt();
		_atype.SetCrypt();
		_token.SetCrypt();
		_takeInfo.SetCrypt();
		_takeCount.SetCrypt();
	}
	
	public override bool Write(BProtocolStreamWrite outstream)
	{
		// Stops at the first field the stream refuses and returns false, so the later fields are
		// not written.
		if(!outstream.Write(_uid,4)) return false;
		if(!outstream.Write(_atype,5)) return false;
		if(!outstream.Write(_token,7)) return false;
		if(!outstream.WriteArray<ConsumableInfo>(takeInfo,8)) return false;
		if(!outstream.Write(_takeCount,9)) return false;
		return true;
	}
	public override bool Read(BProtocolStreamRead instream)
	{
		// Stops at the first field that fails to read, leaving the later fields as they were.
		if(!instream.Read(_uid,4)) return false;
		if(!instream.Read(_atype,5)) return false;
		if(!instream.Read(_token,7)) return false;
		if(!instream.ReadArray<ConsumableInfo>(takeInfo,8)) return false;
		if(!instream.Read(_takeCount,9)) return false;
		return true;
	}

	public override void Write(JSONObject jsonObject)
	{
		jsonObject.SetField("m4",this.uid);
		jsonObject.SetField("m5",this.atype);
		jsonObject.SetField("m7",this.token);
		JSONObject jlist_takeInfo = JSONObject.arr;
		// Inside this loop _takeInfo names each list element, not the field of the same name.
		foreach(var _takeInfo in this.takeInfo) {
			JSONObject jo = JSONObject.obj;
			_takeInfo.Write(jo);
			jlist_takeInfo.Add(jo);
		}
		jsonObject.SetField("m8", jlist_takeInfo);
		jsonObject.SetField("m9",this.takeCount);
	}
	public override void Read(JSONObject jsonObject)
	{
		this.uid = jsonObject["m4"].safeStr;
		this.atype = jsonObject["m5"].safeStr;
		this.token = jsonObject["m7"].safeInt;
		// When m8 is missing or not an array, takeInfo is left as it was.
		if(jsonObject["m8"].type == JSONObject.Type.ARRAY) {
			JSONObject jlist_takeInfo = jsonObject["m8"];
			foreach(JSONObject jitem_takeInfo in jlist_takeInfo.list) {
				// Non-object entries are skipped, and logged only when D.L is set.
				if(jitem_takeInfo.type != JSONObject.Type.OBJECT) {
					if(D.L) {
						Debug.LogError("json is not object,"+jitem_takeInfo.type);
					}
					continue;
				}
				ConsumableInfo new_takeInfo = new ConsumableInfo();
				new_takeInfo.Read(jitem_takeInfo);
				// Entries are appended without clearing the list, so reading into a packet that
				// already holds items keeps them.
				this.takeInfo.Add(new_takeInfo);
			}
		}
		this.takeCount = jsonObject["m9"].safeInt;

	}
}
