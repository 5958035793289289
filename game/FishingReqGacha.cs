/*
 * Describes a gacha draw request. It holds a gacha ID, prices in cash, gold and four kinds of
 * ticket, and an item ID with upgrade, count and attribute fields. Each value lives in a BCrypt
 * wrapper behind an m_ property, and the twelve wrappers are serialized either to a tagged binary
 * stream or to JSON keys m1 to m12, in the same order both ways. A caller fills the properties, or
 * copies another request with Set, before sending it. NewRes creates the FishingResGacha that a
 * ResFunc callback is handed.
 */
using UnityEngine;

public class FishingReqGacha : BProtocolBase
{
	/// <summary>
	/// Callback shape for the reply; its parameter type matches the object that NewRes builds.
	/// </summary>
	public delegate void ResFunc(FishingResGacha res);
	
	private BCryptString __strGachaID;
	private BCryptInt __iCashPrice;
	private BCryptInt __iGoldPrice;
	private BCryptInt __iGachaTicketPrice;
	private BCryptString __strItemID;
	private BCryptInt __iItemUpgrade;
	private BCryptInt __iItemCount;
	private BCryptString __strItemAttr;
	private BCryptInt __iGachaGoldTicketPrice;
	private BCryptInt __iGachaCashTicketPrice;
	private BCryptInt __iGachaPearlGoldTicketPrice;
	private BCryptInt __iGachaPearlCashTicketPrice;

	public FishingReqGacha ()
    {
		__strGachaID = new BCryptString();
		__iCashPrice = new BCryptInt();
		__iGoldPrice = new BCryptInt();
		__iGachaTicketPrice = new BCryptInt();
		__strItemID = new BCryptString();
		__iItemUpgrade = new BCryptInt();
		__iItemCount = new BCryptInt();
		__strItemAttr = new BCryptString();
		__iGachaGoldTicketPrice = new BCryptInt();
		__iGachaCashTicketPrice = new BCryptInt();
		__iGachaPearlGoldTicketPrice = new BCryptInt();
		__iGachaPearlCashTicketPrice = new BCryptInt();
    }
	
	/// <summary>
	/// Request ID 69; the matching response class FishingResGacha reports 70.
	/// </summary>
	static public ushort PACKET_ID { get { return 69; } }

	/// <summary>
	/// Each access builds a new, empty response, so keep the returned object rather than reading
	/// this property twice.
	/// </summary>
	public FishingResGacha NewRes { get { return new FishingResGacha(); } }

	public string m_strGachaID { get { return __strGachaID.val; } set { __strGachaID.val = value; } }
	public int m_iCashPrice { get { return __iCashPrice.val; } set { __iCashPrice.val = value; } }
	public int m_iGoldPrice { get { return __iGoldPrice.val; } set { __iGoldPrice.val = value; } }
	public int m_iGachaTicketPrice { get { return __iGachaTicketPrice.val; } set { __iGachaTicketPrice.val = value; } }
	public string m_strItemID { get { return __strItemID.val; } set { __strItemID.val = value; } }
	public int m_iItemUpgrade { get { return __iItemUpgrade.val; } set { __iItemUpgrade.val = value; } }
	public int m_iItemCount { get { return __iItemCount.val; } set { __iItemCount.val = value; } }
	public string m_strItemAttr { get { return __strItemAttr.val; } set { __strItemAttr.val = value; } }
	public int m_iGachaGoldTicketPrice { get { return __iGachaGoldTicketPrice.val; } set { __iGachaGoldTicketPrice.val = value; } }
	public int m_iGachaCashTicketPrice { get { return __iGachaCashTicketPrice.val; } set { __iGachaCashTicketPrice.val = value; } }
	public int m_iGachaPearlGoldTicketPrice { get { return __iGachaPearlGoldTicketPrice.val; } set { __iGachaPearlGoldTicketPrice.val = value; } }
	public int m_iGachaPearlCashTicketPrice { get { return __iGachaPearlCashTicketPrice.val; } set { __iGachaPearlCashTicketPrice.val = value; } }

	public override ushort PacketID ()
	{
		return PACKET_ID;
	}

	/// <summary>
	/// Copies each field from v through its public property. When IsCrypt is set, SetCrypt runs
	/// only after all twelve assignments, so every wrapper is handled once with its final value.
	/// </summary>
	public void Set (FishingReqGacha v)
	{
		__strGachaID.val = v.m_strGachaID;
		__iCashPrice.val = v.m_iCashPrice;
		__iGoldPrice.val = v.m_iGoldPrice;
		__iGachaTicketPrice.val = v.m_iGachaTicketPrice;
		__strItemID.val = v.m_strItemID;
		__iItemUpgrade.val = v.m_iItemUpgrade;
		__iItemCount.val = v.m_iItemCount;
		__strItemAttr.val = v.m_strItemAttr;
		__iGachaGoldTicketPrice.val = v.m_iGachaGoldTicketPrice;
		__iGachaCashTicketPrice.val = v.m_iGachaCashTicketPrice;
		__iGachaPearlGoldTicketPrice.val = v.m_iGachaPearlGoldTicketPrice;
		__iGachaPearlCashTicketPrice.val = v.m_iGachaPearlCashTicketPrice;

		if (IsCrypt) {
			SetCrypt ();
		}
	}

	/// <summary>
	/// Calls the base first, then every wrapper. A field added to this class needs a line here too,
	/// or its wrapper is skipped when IsCrypt is set.
	/// </summary>
	public override void SetCrypt ()
	{
		base.SetCrypt ();
		__strGachaID.SetCrypt();
		__iCashPrice.SetCrypt();
		__iGoldPrice.SetCrypt();
		__iGachaTicketPrice.SetCrypt();
		__strItemID.SetCrypt();
		__iItemUpgrade.SetCrypt();
		__iItemCount.SetCrypt();
		__strItemAttr.SetCrypt();
		__iGachaGoldTicketPrice.SetCrypt();
		__iGachaCashTicketPrice.SetCrypt();
		__iGachaPearlGoldTicketPrice.SetCrypt();
		__iGachaPearlCashTicketPrice.SetCrypt();
	}

	/// <summary>
	/// Writes the fields with tags 1 to 12 in declaration order and stops at the first write that
	/// returns false, so later fields stay unwritten. Each field's tag must match the one Read
	/// uses.
	/// </summary>
	public override bool Write (BProtocolStreamWrite s)
	{
		if (false == s.Write(__strGachaID, 1)) return false;
		if (false == s.Write(__iCashPrice, 2)) return false;
		if (false == s.Write(__iGoldPrice, 3)) return false;
		if (false == s.Write(__iGachaTicketPrice, 4)) return false;
		if (false == s.Write(__strItemID, 5)) return false;
		if (false == s.Write(__iItemUpgrade, 6)) return false;
		if (false == s.Write(__iItemCount, 7)) return false;
		if (false == s.Write(__strItemAttr, 8)) return false;
		if (false == s.Write(__iGachaGoldTicketPrice, 9)) return false;
		if (false == s.Write(__iGachaCashTicketPrice, 10)) return false;
		if (false == s.Write(__iGachaPearlGoldTicketPrice, 11)) return false;
		if (false == s.Write(__iGachaPearlCashTicketPrice, 12)) return false;
		return true;
	}

	/// <summary>
	/// Reads in the same tag order as Write. If a read fails, the fields before it keep their new
	/// values and the later ones keep whatever they held.
	/// </summary>
	public override bool Read (BProtocolStreamRead s)
	{
		if (false == s.Read(__strGachaID, 1)) return false;
		if (false == s.Read(__iCashPrice, 2)) return false;
		if (false == s.Read(__iGoldPrice, 3)) return false;
		if (false == s.Read(__iGachaTicketPrice, 4)) return false;
		if (false == s.Read(__strItemID, 5)) return false;
		if (false == s.Read(__iItemUpgrade, 6)) return false;
		if (false == s.Read(__iItemCount, 7)) return false;
		if (false == s.Read(__strItemAttr, 8)) return false;
		if (false == s.Read(__iGachaGoldTicketPrice, 9)) return false;
		if (false == s.Read(__iGachaCashTicketPrice, 10)) return false;
		if (false == s.Read(__iGachaPearlGoldTicketPrice, 11)) return false;
		if (false == s.Read(__iGachaPearlCashTicketPrice, 12)) return false;
		return true;
	}

	/// <summary>
	/// JSON keys reuse the stream tag numbers, so m5 here is the same field the stream writes with
	/// tag 5.
	/// </summary>
	public override void Write (JSONObject json)
	{
		json.SetField("m1", m_strGachaID);
		json.SetField("m2", m_iCashPrice);
		json.SetField("m3", m_iGoldPrice);
		json.SetField("m4", m_iGachaTicketPrice);
		json.SetField("m5", m_strItemID);
		json.SetField("m6", m_iItemUpgrade);
		json.SetField("m7", m_iItemCount);
		json.SetField("m8", m_strItemAttr);
		json.SetField("m9", m_iGachaGoldTicketPrice);
		json.SetField("m10", m_iGachaCashTicketPrice);
		json.SetField("m11", m_iGachaPearlGoldTicketPrice);
		json.SetField("m12", m_iGachaPearlCashTicketPrice);
	}

	/// <summary>
	/// Assigns through the public properties, so each value goes into its wrapper's val. Numeric
	/// keys are read with .i and the three strings with .str.
	/// </summary>
	public override void Read (JSONObject json)
	{
		m_strGachaID = json["m1"].str;
		m_iCashPrice = json["m2"].i;
		m_iGoldPrice = json["m3"].i;
		m_iGachaTicketPrice = json["m4"].i;
		m_strItemID = json["m5"].str;
		m_iItemUpgrade = json["m6"].i;
		m_iItemCount = json["m7"].i;
		m_strItemAttr = json["m8"].str;
		m_iGachaGoldTicketPrice = json["m9"].i;
		m_iGachaCashTicketPrice = json["m10"].i;
		m_iGachaPearlGoldTicketPrice = json["m11"].i;
		m_iGachaPearlCashTicketPrice = json["m12"].i;
	}
}
