/*
 * Holds the reply to a gacha draw. It carries a return code; updated cash, gold and ticket
 * balances; the drawn item's UID, ID, upgrade, count and attribute; added gold and cash; an action
 * string; an added item count; and a list of FishingItem entries. Scalars sit in BCrypt wrappers
 * behind m_ properties, and the list sits in a BCryptList exposed read-only. Write and Read move
 * the eighteen fields over a tagged stream (tags 1 to 18) or JSON keys m1 to m18, with the item
 * list nested as an array of objects at tag and key 16. ReturnCode passes the code to the base
 * class.
 */
using UnityEngine;

public class FishingResGacha : BProtocolBase
{
	/// <summary>
	/// Negative failure codes: -1 for the database, and -2 to -8 for each currency or ticket that
	/// was not enough, one for each price field in FishingReqGacha.
	/// </summary>
	public const int ReturnCode_Fail_DB									= -1;
	public const int ReturnCode_Fail_NotEnough_Cash						= -2;
	public const int ReturnCode_Fail_NotEnough_Gold						= -3;
	public const int ReturnCode_Fail_NotEnough_GachaTicket				= -4;
	public const int ReturnCode_Fail_NotEnough_GachaGoldTicket			= -5;
	public const int ReturnCode_Fail_NotEnough_GachaCashTicket			= -6;
	public const int ReturnCode_Fail_NotEnough_GachaGoldPearlTicket		= -7;
	public const int ReturnCode_Fail_NotEnough_GachaCashPearlTicket		= -8;

	private BCryptInt __iReturnCode;
	private BCryptInt __iCash;
	private BCryptInt __iGold;
	private BCryptInt __iGachaTicket;
	/// <summary>
	/// The only 64-bit field; Read takes it from JSON with .l rather than .i.
	/// </summary>
	private BCryptInt64 __nItemUID;
	private BCryptString __strItemID;
	private BCryptInt __iItemUpgrade;
	private BCryptInt __iItemCount;
	private BCryptString __strItemAttr;
	private BCryptInt __iGachaGoldTicket;
	private BCryptInt __iGachaCashTicket;
	private BCryptInt __iAddGold;
	private BCryptInt __iAddCash;
	private BCryptString __strAction;
	private BCryptInt __iAddItemCount;
	/// <summary>
	/// Created once in the constructor and never replaced. Set, SetCrypt, the stream methods and
	/// JSON Read all act on this same list.
	/// </summary>
	private BCryptList<FishingItem> __listItem;
	private BCryptInt __iGachaPearlGoldTicket;
	private BCryptInt __iGachaPearlCashTicket;

	public FishingResGacha ()
    {
		__iReturnCode = new BCryptInt();
		__iCash = new BCryptInt();
		__iGold = new BCryptInt();
		__iGachaTicket = new BCryptInt();
		__nItemUID = new BCryptInt64();
		__strItemID = new BCryptString();
		__iItemUpgrade = new BCryptInt();
		__iItemCount = new BCryptInt();
		__strItemAttr = new BCryptString();
		__iGachaGoldTicket = new BCryptInt();
		__iGachaCashTicket = new BCryptInt();
		__iAddGold = new BCryptInt();
		__iAddCash = new BCryptInt();
		__strAction = new BCryptString();
		__iAddItemCount = new BCryptInt();
		__listItem = new BCryptList<FishingItem>();
		__iGachaPearlGoldTicket = new BCryptInt();
		__iGachaPearlCashTicket = new BCryptInt();
    }
	
	static public ushort PACKET_ID { get { return 70; } }

	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	public int m_iCash { get { return __iCash.val; } set { __iCash.val = value; } }
	public int m_iGold { get { return __iGold.val; } set { __iGold.val = value; } }
	public int m_iGachaTicket { get { return __iGachaTicket.val; } set { __iGachaTicket.val = value; } }
	public long m_nItemUID { get { return __nItemUID.val; } set { __nItemUID.val = value; } }
	public string m_strItemID { get { return __strItemID.val; } set { __strItemID.val = value; } }
	public int m_iItemUpgrade { get { return __iItemUpgrade.val; } set { __iItemUpgrade.val = value; } }
	public int m_iItemCount { get { return __iItemCount.val; } set { __iItemCount.val = value; } }
	public string m_strItemAttr { get { return __strItemAttr.val; } set { __strItemAttr.val = value; } }
	public int m_iGachaGoldTicket { get { return __iGachaGoldTicket.val; } set { __iGachaGoldTicket.val = value; } }
	public int m_iGachaCashTicket { get { return __iGachaCashTicket.val; } set { __iGachaCashTicket.val = value; } }
	public int m_iAddGold { get { return __iAddGold.val; } set { __iAddGold.val = value; } }
	public int m_iAddCash { get { return __iAddCash.val; } set { __iAddCash.val = value; } }
	public string m_strAction { get { return __strAction.val; } set { __strAction.val = value; } }
	public int m_iAddItemCount { get { return __iAddItemCount.val; } set { __iAddItemCount.val = value; } }
	/// <summary>
	/// Getter only, so callers change the list's contents, not the list reference.
	/// </summary>
	public BCryptList<FishingItem> m_listItem { get { return __listItem; } }
	public int m_iGachaPearlGoldTicket { get { return __iGachaPearlGoldTicket.val; } set { __iGachaPearlGoldTicket.val = value; } }
	public int m_iGachaPearlCashTicket { get { return __iGachaPearlCashTicket.val; } set { __iGachaPearlCashTicket.val = value; } }

	public override ushort PacketID ()
	{
		return PACKET_ID;
	}

	/// <summary>
	/// Hands the base class the value held in the return-code wrapper, which callers compare with
	/// the ReturnCode_Fail constants.
	/// </summary>
	public override int ReturnCode()
	{
		return m_iReturnCode;
	}

	/// <summary>
	/// Copies the scalars through v's properties and hands the list to BCryptList.Set. SetCrypt
	/// runs once, after every field, including the list, has been copied.
	/// </summary>
	public void Set (FishingResGacha v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		__iCash.val = v.m_iCash;
		__iGold.val = v.m_iGold;
		__iGachaTicket.val = v.m_iGachaTicket;
		__nItemUID.val = v.m_nItemUID;
		__strItemID.val = v.m_strItemID;
		__iItemUpgrade.val = v.m_iItemUpgrade;
		__iItemCount.val = v.m_iItemCount;
		__strItemAttr.val = v.m_strItemAttr;
		__iGachaGoldTicket.val = v.m_iGachaGoldTicket;
		__iGachaCashTicket.val = v.m_iGachaCashTicket;
		__iAddGold.val = v.m_iAddGold;
		__iAddCash.val = v.m_iAddCash;
		__strAction.val = v.m_strAction;
		__iAddItemCount.val = v.m_iAddItemCount;
		__listItem.Set(v.m_listItem);
		__iGachaPearlGoldTicket.val = v.m_iGachaPearlGoldTicket;
		__iGachaPearlCashTicket.val = v.m_iGachaPearlCashTicket;
		if (IsCrypt) {
			SetCrypt ();
		}
	}

	/// <summary>
	/// The list gets a single SetCrypt call like the scalar wrappers. Keep these calls in step with
	/// the fields declared above.
	/// </summary>
	public override void SetCrypt ()
	{
		base.SetCrypt ();
		__iReturnCode.SetCrypt();
		__iCash.SetCrypt();
		__iGold.SetCrypt();
		__iGachaTicket.SetCrypt();
		__nItemUID.SetCrypt();
		__strItemID.SetCrypt();
		__iItemUpgrade.SetCrypt();
		__iItemCount.SetCrypt();
		__strItemAttr.SetCrypt();
		__iGachaGoldTicket.SetCrypt();
		__iGachaCashTicket.SetCrypt();
		__iAddGold.SetCrypt();
		__iAddCash.SetCrypt();
		__strAction.SetCrypt();
		__iAddItemCount.SetCrypt();
		__listItem.SetCrypt();
		__iGachaPearlGoldTicket.SetCrypt();
		__iGachaPearlCashTicket.SetCrypt();
	}

	/// <summary>
	/// Tag 16 goes through WriteArray with the list; every other tag goes through Write. Order
	/// matters, because a false from any call returns at once and the rest are not written.
	/// </summary>
	public override bool Write (BProtocolStreamWrite s)
	{
		if (false == s.Write(__iReturnCode, 1)) return false;
		if (false == s.Write(__iCash, 2)) return false;
		if (false == s.Write(__iGold, 3)) return false;
		if (false == s.Write(__iGachaTicket, 4)) return false;
		if (false == s.Write(__nItemUID, 5)) return false;
		if (false == s.Write(__strItemID, 6)) return false;
		if (false == s.Write(__iItemUpgrade, 7)) return false;
		if (false == s.Write(__iItemCount, 8)) return false;
		if (false == s.Write(__strItemAttr, 9)) return false;
		if (false == s.Write(__iGachaGoldTicket, 10)) return false;
		if (false == s.Write(__iGachaCashTicket, 11)) return false;
		if (false == s.Write(__iAddGold, 12)) return false;
		if (false == s.Write(__iAddCash, 13)) return false;
		if (false == s.Write(__strAction, 14)) return false;
		if (false == s.Write(__iAddItemCount, 15)) return false;
		if (false == s.WriteArray(m_listItem, 16)) return false;
		if (false == s.Write(__iGachaPearlGoldTicket, 17)) return false;
		if (false == s.Write(__iGachaPearlCashTicket, 18)) return false;
		return true;
	}

	/// <summary>
	/// Mirrors Write tag for tag, and ReadArray is given the existing list object. A failure at any
	/// tag leaves the later fields unread.
	/// </summary>
	public override bool Read (BProtocolStreamRead s)
	{
		if (false == s.Read(__iReturnCode, 1)) return false;
		if (false == s.Read(__iCash, 2)) return false;
		if (false == s.Read(__iGold, 3)) return false;
		if (false == s.Read(__iGachaTicket, 4)) return false;
		if (false == s.Read(__nItemUID, 5)) return false;
		if (false == s.Read(__strItemID, 6)) return false;
		if (false == s.Read(__iItemUpgrade, 7)) return false;
		if (false == s.Read(__iItemCount, 8)) return false;
		if (false == s.Read(__strItemAttr, 9)) return false;
		if (false == s.Read(__iGachaGoldTicket, 10)) return false;
		if (false == s.Read(__iGachaCashTicket, 11)) return false;
		if (false == s.Read(__iAddGold, 12)) return false;
		if (false == s.Read(__iAddCash, 13)) return false;
		if (false == s.Read(__strAction, 14)) return false;
		if (false == s.Read(__iAddItemCount, 15)) return false;
		if (false == s.ReadArray(m_listItem, 16)) return false;
		if (false == s.Read(__iGachaPearlGoldTicket, 17)) return false;
		if (false == s.Read(__iGachaPearlCashTicket, 18)) return false;
		return true;
	}

	public override void Write (JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_iCash);
		json.SetField("m3", m_iGold);
		json.SetField("m4", m_iGachaTicket);
		json.SetField("m5", m_nItemUID);
		json.SetField("m6", m_strItemID);
		json.SetField("m7", m_iItemUpgrade);
		json.SetField("m8", m_iItemCount);
		json.SetField("m9", m_strItemAttr);
		json.SetField("m10", m_iGachaGoldTicket);
		json.SetField("m11", m_iGachaCashTicket);
		json.SetField("m12", m_iAddGold);
		json.SetField("m13", m_iAddCash);
		json.SetField("m14", m_strAction);
		json.SetField("m15", m_iAddItemCount);
		// Each FishingItem writes itself into a fresh JSON object, which is added to an array. An
		// empty list still produces an empty array under m16.
		JSONObject listItem = JSONObject.arr;
		foreach (FishingItem v in m_listItem) {
			JSONObject tmp = JSONObject.obj;
			v.Write (tmp);
			listItem.Add (tmp);
		}
		json.SetField("m16", listItem);
		json.SetField("m17", m_iGachaPearlGoldTicket);
		json.SetField("m18", m_iGachaPearlCashTicket);
	}

	/// <summary>
	/// Scalar keys go straight into the properties; m16 is handled only when it is an array.
	/// </summary>
	public override void Read (JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		m_iCash = json["m2"].i;
		m_iGold = json["m3"].i;
		m_iGachaTicket = json["m4"].i;
		m_nItemUID = json["m5"].l;
		m_strItemID = json["m6"].str;
		m_iItemUpgrade = json["m7"].i;
		m_iItemCount = json["m8"].i;
		m_strItemAttr = json["m9"].str;
		m_iGachaGoldTicket = json["m10"].i;
		m_iGachaCashTicket = json["m11"].i;
		m_iAddGold = json["m12"].i;
		m_iAddCash = json["m13"].i;
		m_strAction = json["m14"].str;
		m_iAddItemCount = json["m15"].i;
		// When m16 is not an array, the list is left as it is. Otherwise entries are appended
		// after whatever the list already holds, so a reused response keeps its earlier items.
		if( json["m16"].type == JSONObject.Type.ARRAY ) {
			JSONObject arr = json["m16"];
			foreach( JSONObject js in arr.list ) {
				// Entries that are not JSON objects are skipped, with an error logged only when
				// D.L is true. Each valid entry is read into a new FishingItem.
				if( js.type != JSONObject.Type.OBJECT) {
					if(D.L) Debug.LogError("json is not object,"+js.type);
					continue;
				}
				FishingItem val = new FishingItem();
				val.Read(js);
				m_listItem.Add(val);
			}
		}
		// Keys m17 and m18 come after the list, in the same order as the stream tags.
		m_iGachaPearlGoldTicket = json["m17"].i;
		m_iGachaPearlCashTicket = json["m18"].i;
	}
}
