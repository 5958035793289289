/*
 * Defines four message classes for two request/response exchanges, item disassembly (IDs 140 and
 * 141) and socket item selling (IDs 142 and 143), all built on BProtocolBase. Each message keeps
 * its fields in BCrypt wrapper objects behind plain typed properties. Each message can be copied
 * from another instance (Set), re-protected (SetCrypt), and converted to and from both a tagged
 * binary stream and a JSON object. Every field uses the same tag number in both the stream and
 * JSON forms, so stream tag 3 corresponds to JSON key "m3". Each request exposes a NewRes factory
 * and a ResFunc delegate type tied to its response class.
 */
using UnityEngine;
using System;

/// <summary>
/// Request message for disassembling one item. It carries the consumables to spend, the item's UID
/// and ID, and two left-slot values.
/// </summary>
public class FishingReqItemDisassemble : BProtocolBase
{
	/// <summary>
	/// Every wrapper is created here, before any property is used. The property accessors
	/// dereference these fields without null checks, so a field left out of the constructor would
	/// throw on first access.
	/// </summary>
	public FishingReqItemDisassemble()
	{
		__ListConsumableInfo = new BCryptList<	ConsumableInfo>();
		__nItemUID = new BCryptInt64();
		__strItemID = new BCryptString();
		__iItemLeftSlot = new BCryptInt();
		__iSocketItemLeftSlot = new BCryptInt();
	}

	/// <summary>
	/// Static so the ID can be read without an instance; PacketID() returns this same value.
	/// </summary>
	public static ushort PACKET_ID { get { return 140; } }
	/// <summary>
	/// Creates a fresh, empty response object of the type paired with this request; each access
	/// allocates a new instance.
	/// </summary>
	public FishingResItemDisassemble NewRes { get { return new FishingResItemDisassemble(); } }

	/// <summary>
	/// Exposed only through a getter, so callers fill the list in place rather than replacing it.
	/// </summary>
	BCryptList<	ConsumableInfo> __ListConsumableInfo;
	public BCryptList<	ConsumableInfo> m_ListConsumableInfo { get {	return __ListConsumableInfo; } }
	BCryptInt64 __nItemUID;
	public long m_nItemUID {	set{ __nItemUID.val = value; } get{ return 	__nItemUID.val; } }
	BCryptString __strItemID;
	public string m_strItemID {	set{ __strItemID.val = value; } get{ return 	__strItemID.val; } }
	BCryptInt __iItemLeftSlot;
	public int m_iItemLeftSlot {	set{ __iItemLeftSlot.val = value; } get{ return 	__iItemLeftSlot.val; } }
	BCryptInt __iSocketItemLeftSlot;
	public int m_iSocketItemLeftSlot {	set{ __iSocketItemLeftSlot.val = value; } get{ return 	__iSocketItemLeftSlot.val; } }





	public override ushort PacketID() { return PACKET_ID; }

	/// <summary>
	/// Copies every field from v into this instance's existing wrappers. The list is copied through
	/// its own Set call rather than by sharing v's reference.
	/// </summary>
	public void Set(FishingReqItemDisassemble v)
	{
		__ListConsumableInfo.Set(v.m_ListConsumableInfo);
		__nItemUID.val = v.m_nItemUID;
		__strItemID.val = v.m_strItemID;
		__iItemLeftSlot.val = v.m_iItemLeftSlot;
		__iSocketItemLeftSlot.val = v.m_iSocketItemLeftSlot;

		// The values assigned through .val above have not been through SetCrypt, so it runs again
		// here whenever the base class reports IsCrypt.
		if(IsCrypt)
			SetCrypt();
	}

	/// <summary>
	/// Calls the base class first, then each wrapper in turn. A field added to the class must also
	/// be added here, as well as to the constructor, Set, and both Write/Read pairs.
	/// </summary>
	public override void SetCrypt() 
	{
		base.SetCrypt();
		__ListConsumableInfo.SetCrypt();
		__nItemUID.SetCrypt();
		__strItemID.SetCrypt();
		__iItemLeftSlot.SetCrypt();
		__iSocketItemLeftSlot.SetCrypt();
	}

	/// <summary>
	/// Writes the fields in tag order 1 to 5 and stops at the first failed write, returning false.
	/// The stream may then hold only part of the message.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		// The consumable list is sent as an array under tag 1. The matching Read uses ReadArray
		// with the same tag.
		if(s.WriteArray(m_ListConsumableInfo, 1) == false)
			return false;
		if(s.Write(__nItemUID, 2) == false)
			return false;
		if(s.Write(__strItemID, 3) == false)
			return false;
		if(s.Write(__iItemLeftSlot, 4) == false)
			return false;
		if(s.Write(__iSocketItemLeftSlot, 5) == false)
			return false;

		return true;
	}

	/// <summary>
	/// Must mirror Write exactly: same tags and same array/scalar choice per field. A failure
	/// leaves the fields read so far already overwritten.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if(s.ReadArray(m_ListConsumableInfo, 1) == false)
			return false;
		if(s.Read(__nItemUID, 2) == false)
			return false;
		if(s.Read(__strItemID, 3) == false)
			return false;
		if(s.Read(__iItemLeftSlot, 4) == false)
			return false;
		if(s.Read(__iSocketItemLeftSlot, 5) == false)
			return false;

		return true;
	}

	/// <summary>
	/// Produces keys "m1" to "m5", matching the stream tag numbers. For example, three consumables
	/// give "m1" as an array of three objects, each filled by ConsumableInfo.Write.
	/// </summary>
	public override void Write(JSONObject json)
	{
		// A new JSON array is built from each element's own Write output, then attached as a
		// single field.
		JSONObject ArrList = JSONObject.arr;
		foreach(var o in m_ListConsumableInfo)
		{
			JSONObject iJ = JSONObject.obj;
			o.Write(iJ);
			ArrList.Add(iJ);
		}
		json.SetField("m1", ArrList);
		json.SetField("m2", m_nItemUID);
		json.SetField("m3", m_strItemID);
		json.SetField("m4", m_iItemLeftSlot);
		json.SetField("m5", m_iSocketItemLeftSlot);
	}

	/// <summary>
	/// Reads keys "m1" to "m5" back into the properties. Scalars are taken through the JSON
	/// accessor matching each type: l for the long UID, str for the string, and i for the ints.
	/// </summary>
	public override void Read(JSONObject json)
	{
		// If "m1" is absent or not an array, the consumable list is left as it was.
		if(json["m1"].type == JSONObject.Type.ARRAY)
		{
			JSONObject jarray = json["m1"];
			foreach(JSONObject jdata in jarray.list)
			{
				// Array elements that are not JSON objects are skipped, with an error logged under
				// the D.L check, so the resulting list can be shorter than the JSON array.
				if(jdata.type != JSONObject.Type.OBJECT)
				{
					if(D.L) Debug.LogError("json is not object,"+jdata.type);				
				}
				else
				{
					ConsumableInfo iWrData = new ConsumableInfo();
					iWrData.Read(jdata);
					// Entries are appended to whatever the list already holds. Reading into a
					// reused instance therefore adds to earlier contents.
					m_ListConsumableInfo.Add(iWrData);
				}
			}
		}
		m_nItemUID = json["m2"].l;
		m_strItemID = json["m3"].str;
		m_iItemLeftSlot = json["m4"].i;
		m_iSocketItemLeftSlot = json["m5"].i;
	}

	/// <summary>
	/// Callback signature for handling the paired FishingResItemDisassemble.
	/// </summary>
	public delegate void ResFunc(FishingResItemDisassemble res);

}


/// <summary>
/// Response to the disassemble request. It reports the item's resulting UID, ID, count, upgrade and
/// attribute string, gold, cash and gacha ticket amounts with their added deltas, a new-mail flag,
/// reward items, changed socket items, and a return code.
/// </summary>
public class FishingResItemDisassemble : BProtocolBase
{
	public FishingResItemDisassemble()
	{
		__nItemUID = new BCryptInt64();
		__strItemID = new BCryptString();
		__iItemCount = new BCryptInt();
		__iItemUpgrade = new BCryptInt();
		__strItemAttr = new BCryptString();
		__iAddGold = new BCryptInt();
		__iGold = new BCryptInt();
		__iAddCash = new BCryptInt();
		__iCash = new BCryptInt();
		__iAddGacha = new BCryptInt();
		__iGachaTicket = new BCryptInt();
		__iAddGachaGold = new BCryptInt();
		__iAddGachaGoldTicket = new BCryptInt();
		__iGachaGoldTicket = new BCryptInt();
		__iAddGachaCash = new BCryptInt();
		__iAddGachaCashTicket = new BCryptInt();
		__iGachaCashTicket = new BCryptInt();
		__bNewMail = new BCryptBool();
		__listRewardItem = new BCryptList<	FishingItem>();
		__listChangeSocketItemInfo = new BCryptList<	EquipSocketItemInfo>();
		__iReturnCode = new BCryptInt();
	}

	/// <summary>
	/// Pairs with FishingReqItemDisassemble's ID 140.
	/// </summary>
	public static ushort PACKET_ID { get { return 141; } }

	BCryptInt64 __nItemUID;
	public long m_nItemUID {	set{ __nItemUID.val = value; } get{ return 	__nItemUID.val; } }
	BCryptString __strItemID;
	public string m_strItemID {	set{ __strItemID.val = value; } get{ return 	__strItemID.val; } }
	BCryptInt __iItemCount;
	public int m_iItemCount {	set{ __iItemCount.val = value; } get{ return 	__iItemCount.val; } }
	BCryptInt __iItemUpgrade;
	public int m_iItemUpgrade {	set{ __iItemUpgrade.val = value; } get{ return 	__iItemUpgrade.val; } }
	BCryptString __strItemAttr;
	public string m_strItemAttr {	set{ __strItemAttr.val = value; } get{ return 	__strItemAttr.val; } }
	BCryptInt __iAddGold;
	public int m_iAddGold {	set{ __iAddGold.val = value; } get{ return 	__iAddGold.val; } }
	BCryptInt __iGold;
	public int m_iGold {	set{ __iGold.val = value; } get{ return 	__iGold.val; } }
	BCryptInt __iAddCash;
	public int m_iAddCash {	set{ __iAddCash.val = value; } get{ return 	__iAddCash.val; } }
	BCryptInt __iCash;
	public int m_iCash {	set{ __iCash.val = value; } get{ return 	__iCash.val; } }
	BCryptInt __iAddGacha;
	public int m_iAddGacha {	set{ __iAddGacha.val = value; } get{ return 	__iAddGacha.val; } }
	BCryptInt __iGachaTicket;
	public int m_iGachaTicket {	set{ __iGachaTicket.val = value; } get{ return 	__iGachaTicket.val; } }
	BCryptInt __iAddGachaGold;
	public int m_iAddGachaGold {	set{ __iAddGachaGold.val = value; } get{ return 	__iAddGachaGold.val; } }
	BCryptInt __iAddGachaGoldTicket;
	public int m_iAddGachaGoldTicket {	set{ __iAddGachaGoldTicket.val = value; } get{ return 	__iAddGachaGoldTicket.val; } }
	BCryptInt __iGachaGoldTicket;
	public int m_iGachaGoldTicket {	set{ __iGachaGoldTicket.val = value; } get{ return 	__iGachaGoldTicket.val; } }
	BCryptInt __iAddGachaCash;
	public int m_iAddGachaCash {	set{ __iAddGachaCash.val = value; } get{ return 	__iAddGachaCash.val; } }
	BCryptInt __iAddGachaCashTicket;
	public int m_iAddGachaCashTicket {	set{ __iAddGachaCashTicket.val = value; } get{ return 	__iAddGachaCashTicket.val; } }
	BCryptInt __iGachaCashTicket;
	public int m_iGachaCashTicket {	set{ __iGachaCashTicket.val = value; } get{ return 	__iGachaCashTicket.val; } }
	BCryptBool __bNewMail;
	public bool m_bNewMail {	set{ __bNewMail.val = value; } get{ return 	__bNewMail.val; } }
	/// <summary>
	/// Reward items are exposed by getter only and filled in place by ReadArray or the JSON reader.
	/// </summary>
	BCryptList<	FishingItem> __listRewardItem;
	public BCryptList<	FishingItem> m_listRewardItem { get {	return __listRewardItem; } }
	BCryptList<	EquipSocketItemInfo> __listChangeSocketItemInfo;
	public BCryptList<	EquipSocketItemInfo> m_listChangeSocketItemInfo { get {	return __listChangeSocketItemInfo; } }
	/// <summary>
	/// The return code is the last field here (tag 21 and key "m21"), unlike the sell response,
	/// where it comes first.
	/// </summary>
	BCryptInt __iReturnCode;
	public int m_iReturnCode {	set{ __iReturnCode.val = value; } get{ return 	__iReturnCode.val; } }




	public override ushort PacketID() { return PACKET_ID; }

	/// <summary>
	/// Exposes m_iReturnCode through the base-class override. The values it may take are not
	/// defined in this class.
	/// </summary>
	public override int ReturnCode() { return m_iReturnCode; }

	/// <summary>
	/// Copies all 21 fields from v. The two lists go through their own Set calls, and SetCrypt is
	/// reapplied afterward when IsCrypt is true.
	/// </summary>
	public void Set(FishingResItemDisassemble v)
	{
		__nItemUID.val = v.m_nItemUID;
		__strItemID.val = v.m_strItemID;
		__iItemCount.val = v.m_iItemCount;
		__iItemUpgrade.val = v.m_iItemUpgrade;
		__strItemAttr.val = v.m_strItemAttr;
		__iAddGold.val = v.m_iAddGold;
		__iGold.val = v.m_iGold;
		__iAddCash.val = v.m_iAddCash;
		__iCash.val = v.m_iCash;
		__iAddGacha.val = v.m_iAddGacha;
		__iGachaTicket.val = v.m_iGachaTicket;
		__iAddGachaGold.val = v.m_iAddGachaGold;
		__iAddGachaGoldTicket.val = v.m_iAddGachaGoldTicket;
		__iGachaGoldTicket.val = v.m_iGachaGoldTicket;
		__iAddGachaCash.val = v.m_iAddGachaCash;
		__iAddGachaCashTicket.val = v.m_iAddGachaCashTicket;
		__iGachaCashTicket.val = v.m_iGachaCashTicket;
		__bNewMail.val = v.m_bNewMail;
		__listRewardItem.Set(v.m_listRewardItem);
		__listChangeSocketItemInfo.Set(v.m_listChangeSocketItemInfo);
		__iReturnCode.val = v.m_iReturnCode;

		if(IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt() 
	{
		base.SetCrypt();
		__nItemUID.SetCrypt();
		__strItemID.SetCrypt();
		__iItemCount.SetCrypt();
		__iItemUpgrade.SetCrypt();
		__strItemAttr.SetCrypt();
		__iAddGold.SetCrypt();
		__iGold.SetCrypt();
		__iAddCash.SetCrypt();
		__iCash.SetCrypt();
		__iAddGacha.SetCrypt();
		__iGachaTicket.SetCrypt();
		__iAddGachaGold.SetCrypt();
		__iAddGachaGoldTicket.SetCrypt();
		__iGachaGoldTicket.SetCrypt();
		__iAddGachaCash.SetCrypt();
		__iAddGachaCashTicket.SetCrypt();
		__iGachaCashTicket.SetCrypt();
		__bNewMail.SetCrypt();
		__listRewardItem.SetCrypt();
		__listChangeSocketItemInfo.SetCrypt();
		__iReturnCode.SetCrypt();
	}

	/// <summary>
	/// Writes tags 1 to 21 in declaration order and returns false at the first failure. Tags 19 and
	/// 20 are arrays; all others are single wrapped values.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if(s.Write(__nItemUID, 1) == false)
			return false;
		if(s.Write(__strItemID, 2) == false)
			return false;
		if(s.Write(__iItemCount, 3) == false)
			return false;
		if(s.Write(__iItemUpgrade, 4) == false)
			return false;
		if(s.Write(__strItemAttr, 5) == false)
			return false;
		if(s.Write(__iAddGold, 6) == false)
			return false;
		if(s.Write(__iGold, 7) == false)
			return false;
		if(s.Write(__iAddCash, 8) == false)
			return false;
		if(s.Write(__iCash, 9) == false)
			return false;
		if(s.Write(__iAddGacha, 10) == false)
			return false;
		if(s.Write(__iGachaTicket, 11) == false)
			return false;
		if(s.Write(__iAddGachaGold, 12) == false)
			return false;
		if(s.Write(__iAddGachaGoldTicket, 13) == false)
			return false;
		if(s.Write(__iGachaGoldTicket, 14) == false)
			return false;
		if(s.Write(__iAddGachaCash, 15) == false)
			return false;
		if(s.Write(__iAddGachaCashTicket, 16) == false)
			return false;
		if(s.Write(__iGachaCashTicket, 17) == false)
			return false;
		if(s.Write(__bNewMail, 18) == false)
			return false;
		if(s.WriteArray(m_listRewardItem, 19) == false)
			return false;
		if(s.WriteArray(m_listChangeSocketItemInfo, 20) == false)
			return false;
		// The return code is written after both lists, so a failure on either array means it is
		// never written.
		if(s.Write(__iReturnCode, 21) == false)
			return false;

		return true;
	}

	/// <summary>
	/// Mirror of Write with identical tags. Read order and tag numbers must stay in step with Write
	/// for a message to round-trip.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if(s.Read(__nItemUID, 1) == false)
			return false;
		if(s.Read(__strItemID, 2) == false)
			return false;
		if(s.Read(__iItemCount, 3) == false)
			return false;
		if(s.Read(__iItemUpgrade, 4) == false)
			return false;
		if(s.Read(__strItemAttr, 5) == false)
			return false;
		if(s.Read(__iAddGold, 6) == false)
			return false;
		if(s.Read(__iGold, 7) == false)
			return false;
		if(s.Read(__iAddCash, 8) == false)
			return false;
		if(s.Read(__iCash, 9) == false)
			return false;
		if(s.Read(__iAddGacha, 10) == false)
			return false;
		if(s.Read(__iGachaTicket, 11) == false)
			return false;
		if(s.Read(__iAddGachaGold, 12) == false)
			return false;
		if(s.Read(__iAddGachaGoldTicket, 13) == false)
			return false;
		if(s.Read(__iGachaGoldTicket, 14) == false)
			return false;
		if(s.Read(__iAddGachaCash, 15) == false)
			return false;
		if(s.Read(__iAddGachaCashTicket, 16) == false)
			return false;
		if(s.Read(__iGachaCashTicket, 17) == false)
			return false;
		if(s.Read(__bNewMail, 18) == false)
			return false;
		if(s.ReadArray(m_listRewardItem, 19) == false)
			return false;
		if(s.ReadArray(m_listChangeSocketItemInfo, 20) == false)
			return false;
		if(s.Read(__iReturnCode, 21) == false)
			return false;

		return true;
	}

	/// <summary>
	/// Emits "m1" to "m21" in tag order. The two lists become arrays of per-element objects under
	/// "m19" and "m20".
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nItemUID);
		json.SetField("m2", m_strItemID);
		json.SetField("m3", m_iItemCount);
		json.SetField("m4", m_iItemUpgrade);
		json.SetField("m5", m_strItemAttr);
		json.SetField("m6", m_iAddGold);
		json.SetField("m7", m_iGold);
		json.SetField("m8", m_iAddCash);
		json.SetField("m9", m_iCash);
		json.SetField("m10", m_iAddGacha);
		json.SetField("m11", m_iGachaTicket);
		json.SetField("m12", m_iAddGachaGold);
		json.SetField("m13", m_iAddGachaGoldTicket);
		json.SetField("m14", m_iGachaGoldTicket);
		json.SetField("m15", m_iAddGachaCash);
		json.SetField("m16", m_iAddGachaCashTicket);
		json.SetField("m17", m_iGachaCashTicket);
		json.SetField("m18", m_bNewMail);
		// For example, two reward items produce "m19" as an array of two objects, each filled by
		// FishingItem.Write.
		JSONObject m19Arr = JSONObject.arr;
		foreach(var o in m_listRewardItem)
		{
			JSONObject iJ = JSONObject.obj;
			o.Write(iJ);
			m19Arr.Add(iJ);
		}
		json.SetField("m19", m19Arr);
		JSONObject m20Arr = JSONObject.arr;
		foreach(var o in m_listChangeSocketItemInfo)
		{
			JSONObject iJ = JSONObject.obj;
			o.Write(iJ);
			m20Arr.Add(iJ);
		}
		json.SetField("m20", m20Arr);
		json.SetField("m21", m_iReturnCode);
	}

	/// <summary>
	/// Scalars are assigned first, then the two lists, then the return code last. A missing or
	/// non-array "m19" or "m20" leaves that list unchanged.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_nItemUID = json["m1"].l;
		m_strItemID = json["m2"].str;
		m_iItemCount = json["m3"].i;
		m_iItemUpgrade = json["m4"].i;
		m_strItemAttr = json["m5"].str;
		m_iAddGold = json["m6"].i;
		m_iGold = json["m7"].i;
		m_iAddCash = json["m8"].i;
		m_iCash = json["m9"].i;
		m_iAddGacha = json["m10"].i;
		m_iGachaTicket = json["m11"].i;
		m_iAddGachaGold = json["m12"].i;
		m_iAddGachaGoldTicket = json["m13"].i;
		m_iGachaGoldTicket = json["m14"].i;
		m_iAddGachaCash = json["m15"].i;
		m_iAddGachaCashTicket = json["m16"].i;
		m_iGachaCashTicket = json["m17"].i;
		m_bNewMail = json["m18"].b;
		// Non-object elements are skipped with a logged error; object elements are appended to the
		// existing reward list without clearing it first.
		if(json["m19"].type == JSONObject.Type.ARRAY)
		{
			JSONObject jarray = json["m19"];
			foreach(JSONObject jdata in jarray.list)
			{
				if(jdata.type != JSONObject.Type.OBJECT)
				{
					if(D.L) Debug.LogError("json is not object,"+jdata.type);				
				}
				else
				{
					FishingItem iWrData = new FishingItem();
					iWrData.Read(jdata);
					m_listRewardItem.Add(iWrData);
				}
			}
		}
		// Same handling as "m19", applied to EquipSocketItemInfo entries.
		if(json["m20"].type == JSONObject.Type.ARRAY)
		{
			JSONObject jarray = json["m20"];
			foreach(JSONObject jdata in jarray.list)
			{
				if(jdata.type != JSONObject.Type.OBJECT)
				{
					if(D.L) Debug.LogError("json is not object,"+jdata.type);				
				}
				else
				{
					EquipSocketItemInfo iWrData = new EquipSocketItemInfo();
					iWrData.Read(jdata);
					m_listChangeSocketItemInfo.Add(iWrData);
				}
			}
		}
		m_iReturnCode = json["m21"].i;
	}
}

/// <summary>
/// Request to sell one socket item. It carries only the item's UID, under tag 1 and JSON key "m1".
/// </summary>
public class FishingReqSellSocketItem : BProtocolBase
{
	public FishingReqSellSocketItem()
	{
		__nSocketItemUID = new BCryptInt64();
	}

	public static ushort PACKET_ID { get { return 142; } }
	/// <summary>
	/// Allocates a new, empty FishingResSellSocketItem on each access.
	/// </summary>
	public FishingResSellSocketItem NewRes { get { return new FishingResSellSocketItem(); } }

	BCryptInt64 __nSocketItemUID;
	public long m_nSocketItemUID {	set{ __nSocketItemUID.val = value; } get{ return 	__nSocketItemUID.val; } }





	public override ushort PacketID() { return PACKET_ID; }

	/// <summary>
	/// A single-field copy, followed by SetCrypt when IsCrypt is true, using the same pattern as
	/// the other messages.
	/// </summary>
	public void Set(FishingReqSellSocketItem v)
	{
		__nSocketItemUID.val = v.m_nSocketItemUID;

		if(IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt() 
	{
		base.SetCrypt();
		__nSocketItemUID.SetCrypt();
	}

	/// <summary>
	/// Only one field, so the result is simply whether writing tag 1 succeeded.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if(s.Write(__nSocketItemUID, 1) == false)
			return false;

		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if(s.Read(__nSocketItemUID, 1) == false)
			return false;

		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nSocketItemUID);
	}

	/// <summary>
	/// The UID is read through the JSON l accessor because it is a 64-bit value.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_nSocketItemUID = json["m1"].l;
	}

	public delegate void ResFunc(FishingResSellSocketItem res);

}


/// <summary>
/// Response to the sell request: a return code, the gold added, and the resulting gold total.
/// </summary>
public class FishingResSellSocketItem : BProtocolBase
{
	/// <summary>
	/// The only named return code in this class, with the value -1. Other values are not listed
	/// here.
	/// </summary>
	public const int ReturnCode_Fail_DB = -1;

	public FishingResSellSocketItem()
	{
		__iReturnCode = new BCryptInt();
		__iAddGold = new BCryptInt();
		__iGold = new BCryptInt();
	}

	public static ushort PACKET_ID { get { return 143; } }

	/// <summary>
	/// The return code is tag 1 and key "m1" in this response, so it is read before the gold
	/// values.
	/// </summary>
	BCryptInt __iReturnCode;
	public int m_iReturnCode {	set{ __iReturnCode.val = value; } get{ return 	__iReturnCode.val; } }
	BCryptInt __iAddGold;
	public int m_iAddGold {	set{ __iAddGold.val = value; } get{ return 	__iAddGold.val; } }
	BCryptInt __iGold;
	public int m_iGold {	set{ __iGold.val = value; } get{ return 	__iGold.val; } }




	public override ushort PacketID() { return PACKET_ID; }

	/// <summary>
	/// Feeds m_iReturnCode to the base-class override, which is compared against ReturnCode_Fail_DB
	/// by callers as needed.
	/// </summary>
	public override int ReturnCode() { return m_iReturnCode; }

	public void Set(FishingResSellSocketItem v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		__iAddGold.val = v.m_iAddGold;
		__iGold.val = v.m_iGold;

		if(IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt() 
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__iAddGold.SetCrypt();
		__iGold.SetCrypt();
	}

	/// <summary>
	/// Writes tags 1 to 3 in order and returns false on the first failure.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if(s.Write(__iReturnCode, 1) == false)
			return false;
		if(s.Write(__iAddGold, 2) == false)
			return false;
		if(s.Write(__iGold, 3) == false)
			return false;

		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if(s.Read(__iReturnCode, 1) == false)
			return false;
		if(s.Read(__iAddGold, 2) == false)
			return false;
		if(s.Read(__iGold, 3) == false)
			return false;

		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_iAddGold);
		json.SetField("m3", m_iGold);
	}

	/// <summary>
	/// Reads keys "m1" to "m3" as ints, in the same order as the stream tags.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		m_iAddGold = json["m2"].i;
		m_iGold = json["m3"].i;
	}
}
