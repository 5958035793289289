/*
 * Describes one owned item as eight scalar values kept in BCrypt wrappers plus two lists of socket
 * entries. The scalar values are reached through properties' val, while the lists are handed out
 * directly and changed in place. The same ten fields move through Set and SetCrypt, the binary
 * stream pair with tags 1 to 10, and the JSON pair with keys "m1" to "m10". Each Write and its
 * Read must keep the same numbering.
 */
using System;
public class FishingItem : BProtocolBase
{

	private BCryptString		__strItemID;
	private BCryptInt		__iCount;
	private BCryptString		__strAttr;
	private BCryptInt64		__nItemUID;
	private BCryptInt		__iUpgrade;
	private BCryptList<EquipSocketItemInfo>		__listSocketItemInfo;
	private BCryptList<FishingUID>		__listSocketSlotInfo;
	private BCryptBool		__bLock;
	private BCryptInt		__iEvoGrade;
	private BCryptInt		__iFailCount;

	public FishingItem()
	{
		__strItemID = new BCryptString();
		__iCount = new BCryptInt();
		__strAttr = new BCryptString();
		__nItemUID = new BCryptInt64();
		__iUpgrade = new BCryptInt();
		__listSocketItemInfo = new BCryptList<EquipSocketItemInfo>();
		__listSocketSlotInfo = new BCryptList<FishingUID>();
		__bLock = new BCryptBool();
		__iEvoGrade = new BCryptInt();
		__iFailCount = new BCryptInt();
	}
	public string m_strItemID { get { return __strItemID.val; } set { __strItemID.val = value; } }
	public int m_iCount { get { return __iCount.val; } set { __iCount.val = value; } }
	public string m_strAttr { get { return __strAttr.val; } set { __strAttr.val = value; } }
	public long m_nItemUID { get { return __nItemUID.val; } set { __nItemUID.val = value; } }
	public int m_iUpgrade { get { return __iUpgrade.val; } set { __iUpgrade.val = value; } }
	/// <summary>
	/// The list properties return the wrapped list objects themselves and have no setter, so
	/// callers and readers work on the instances made in the constructor.
	/// </summary>
	public BCryptList<EquipSocketItemInfo> m_listSocketItemInfo { get { return __listSocketItemInfo; } }
	public BCryptList<FishingUID> m_listSocketSlotInfo { get { return __listSocketSlotInfo; } }
	public bool m_bLock { get { return __bLock.val; } set { __bLock.val = value; } }
	public int m_iEvoGrade { get { return __iEvoGrade.val; } set { __iEvoGrade.val = value; } }
	public int m_iFailCount { get { return __iFailCount.val; } set { __iFailCount.val = value; } }

	public override ushort PacketID() { return 0; }
	/// <summary>
	/// Key is the 64-bit UID, not the item ID string, so entries sharing an item ID still have
	/// different keys when their UIDs differ.
	/// </summary>
	public long Key { get { return m_nItemUID; } }

	public void Set(FishingItem v)
	{
		__strItemID.val = v.m_strItemID;
		__iCount.val = v.m_iCount;
		__strAttr.val = v.m_strAttr;
		__nItemUID.val = v.m_nItemUID;
		__iUpgrade.val = v.m_iUpgrade;
		// Lists are copied through their own Set rather than by assigning the other item's
		// reference, so the fields keep pointing at this item's lists.
		__listSocketItemInfo.Set(v.m_listSocketItemInfo);
		__listSocketSlotInfo.Set(v.m_listSocketSlotInfo);
		__bLock.val = v.m_bLock;
		__iEvoGrade.val = v.m_iEvoGrade;
		__iFailCount.val = v.m_iFailCount;
		// SetCrypt runs only when IsCrypt is set, and only after every field including both lists
		// has been copied.
		if (IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__strItemID.SetCrypt();
		__iCount.SetCrypt();
		__strAttr.SetCrypt();
		__nItemUID.SetCrypt();
		__iUpgrade.SetCrypt();
		__listSocketItemInfo.SetCrypt();
		__listSocketSlotInfo.SetCrypt();
		__bLock.SetCrypt();
		__iEvoGrade.SetCrypt();
		__iFailCount.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__strItemID, 1)) return false;
		if (!s.Write(__iCount, 2)) return false;
		if (!s.Write(__strAttr, 3)) return false;
		if (!s.Write(__nItemUID, 4)) return false;
		if (!s.Write(__iUpgrade, 5)) return false;
		// Lists go through WriteArray under tags 6 and 7. A false from any step returns at once,
		// leaving later fields unwritten.
		if (!s.WriteArray<EquipSocketItemInfo>(m_listSocketItemInfo, 6)) return false;
		if (!s.WriteArray<FishingUID>(m_listSocketSlotInfo, 7)) return false;
		if (!s.Write(__bLock, 8)) return false;
		if (!s.Write(__iEvoGrade, 9)) return false;
		if (!s.Write(__iFailCount, 10)) return false;

		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__strItemID, 1)) return false;
		if (!s.Read(__iCount, 2)) return false;
		if (!s.Read(__strAttr, 3)) return false;
		if (!s.Read(__nItemUID, 4)) return false;
		if (!s.Read(__iUpgrade, 5)) return false;
		// ReadArray fills the list objects already held, since the properties offer no way to
		// replace them.
		if (!s.ReadArray<EquipSocketItemInfo>(m_listSocketItemInfo, 6)) return false;
		if (!s.ReadArray<FishingUID>(m_listSocketSlotInfo, 7)) return false;
		if (!s.Read(__bLock, 8)) return false;
		if (!s.Read(__iEvoGrade, 9)) return false;
		if (!s.Read(__iFailCount, 10)) return false;

		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_strItemID);
		json.SetField("m2", m_iCount);
		json.SetField("m3", m_strAttr);
		json.SetField("m4", m_nItemUID);
		json.SetField("m5", m_iUpgrade);
		{
			// Each socket entry writes itself into a fresh JSON object, and the objects are
			// collected in the array stored as "m6"; an empty list still yields an empty array.
			JSONObject jarr = JSONObject.arr;

			foreach (EquipSocketItemInfo v in m_listSocketItemInfo)
			{
				JSONObject jin = JSONObject.obj;
				v.Write(jin);
				jarr.Add(jin);
			}

			json.SetField("m6", jarr);
		}
		{
			JSONObject jarr = JSONObject.arr;

			foreach (FishingUID v in m_listSocketSlotInfo)
			{
				JSONObject jin = JSONObject.obj;
				v.Write(jin);
				jarr.Add(jin);
			}

			json.SetField("m7", jarr);
		}
		json.SetField("m8", m_bLock);
		json.SetField("m9", m_iEvoGrade);
		json.SetField("m10", m_iFailCount);
	}

	public override void Read(JSONObject json)
	{
		m_strItemID = json["m1"].str;
		m_iCount = json["m2"].i;
		m_strAttr = json["m3"].str;
		m_nItemUID = json["m4"].l;
		m_iUpgrade = json["m5"].i;
		// A non-array "m6" value leaves the list untouched. Entries are added after any already
		// present, so reading into a fresh item gives exactly the array's objects.
		if (json["m6"].type == JSONObject.Type.ARRAY)
		{
			JSONObject jarr = json["m6"];

			foreach (JSONObject jin in jarr.list)
			{
				// Elements that are not JSON objects are skipped, and are logged only when D.L is
				// true, so one bad element does not drop the rest.
				if (jin.type != JSONObject.Type.OBJECT)
				{
					if (D.L) { UnityEngine.Debug.LogError("json is not object,"	+ jin.type); }
					continue;
				}
				EquipSocketItemInfo v = new EquipSocketItemInfo();
				v.Read(jin);
				m_listSocketItemInfo.Add(v);
			}
		}
		// The slot list under "m7" follows the same rules as "m6".
		if (json["m7"].type == JSONObject.Type.ARRAY)
		{
			JSONObject jarr = json["m7"];

			foreach (JSONObject jin in jarr.list)
			{
				if (jin.type != JSONObject.Type.OBJECT)
				{
					if (D.L) { UnityEngine.Debug.LogError("json is not object,"	+ jin.type); }
					continue;
				}
				FishingUID v = new FishingUID();
				v.Read(jin);
				m_listSocketSlotInfo.Add(v);
			}
		}
		m_bLock = json["m8"].b;
		m_iEvoGrade = json["m9"].i;
		m_iFailCount = json["m10"].i;
	}
}
