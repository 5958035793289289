/*
 * Response packet 195 to FishingReqItemDisassemble2. It carries twelve integers named for gold,
 * cash and gacha tickets, a new-mail flag, a list of FishingItem rewards and a return code. All
 * fifteen values keep one order everywhere: the constructor, Set, SetCrypt, binary tags 1–15 and
 * JSON keys m1–m15 list them the same way, with the reward list at 14 and the return code last at
 * 15. Fields in the m_iAdd form sit beside the plain counts, but the code stores each as an
 * independent int and computes none from another.
 */
using UnityEngine;
using System;

public class FishingResItemDisassemble2 : BProtocolBase
{
	public static ushort PACKET_ID { get { return 195; } }
	BCryptInt __iAddGold;
	public int m_iAddGold { get { return __iAddGold.val; } set { __iAddGold.val = value; } }
	BCryptInt __iGold;
	public int m_iGold { get { return __iGold.val; } set { __iGold.val = value; } }
	BCryptInt __iAddCash;
	public int m_iAddCash { get { return __iAddCash.val; } set { __iAddCash.val = value; } }
	BCryptInt __iCash;
	public int m_iCash { get { return __iCash.val; } set { __iCash.val = value; } }
	BCryptInt __iAddGacha;
	public int m_iAddGacha { get { return __iAddGacha.val; } set { __iAddGacha.val = value; } }
	BCryptInt __iGachaTicket;
	public int m_iGachaTicket { get { return __iGachaTicket.val; } set { __iGachaTicket.val = value; } }
	BCryptInt __iAddGachaGold;
	public int m_iAddGachaGold { get { return __iAddGachaGold.val; } set { __iAddGachaGold.val = value; } }
	BCryptInt __iAddGachaGoldTicket;
	public int m_iAddGachaGoldTicket { get { return __iAddGachaGoldTicket.val; } set { __iAddGachaGoldTicket.val = value; } }
	BCryptInt __iGachaGoldTicket;
	public int m_iGachaGoldTicket { get { return __iGachaGoldTicket.val; } set { __iGachaGoldTicket.val = value; } }
	BCryptInt __iAddGachaCash;
	public int m_iAddGachaCash { get { return __iAddGachaCash.val; } set { __iAddGachaCash.val = value; } }
	BCryptInt __iAddGachaCashTicket;
	public int m_iAddGachaCashTicket { get { return __iAddGachaCashTicket.val; } set { __iAddGachaCashTicket.val = value; } }
	BCryptInt __iGachaCashTicket;
	public int m_iGachaCashTicket { get { return __iGachaCashTicket.val; } set { __iGachaCashTicket.val = value; } }
	BCryptBool __bNewMail;
	public bool m_bNewMail { get { return __bNewMail.val; } set { __bNewMail.val = value; } }
	BCryptList<FishingItem> __listRewardItem;
	/// <summary>
	/// The property returns the list wrapper and has no setter, so the list is filled in place by
	/// ReadArray, Set or the JSON reader and never replaced.
	/// </summary>
	public BCryptList<FishingItem> m_listRewardItem { get { return __listRewardItem; } }
	BCryptInt __iReturnCode;
	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	public FishingResItemDisassemble2()
	{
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
		__listRewardItem = new BCryptList<FishingItem>();
		__iReturnCode = new BCryptInt();
	}
	public override ushort PacketID() { return PACKET_ID; }
	/// <summary>
	/// Reports m_iReturnCode to callers that hold the object as a BProtocolBase.
	/// </summary>
	public override int ReturnCode() { return m_iReturnCode; }
	public void Set(FishingResItemDisassemble2 v)
	{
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
		// The reward list is copied through the list's own Set, because the property returns the
		// wrapper itself and not a value to assign.
		__listRewardItem.Set(v.m_listRewardItem);
		__iReturnCode.val = v.m_iReturnCode;
		// SetCrypt runs only when IsCrypt is true, and only after every field, the list included,
		// has been copied.
		if (IsCrypt)
			SetCrypt();
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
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
		__iReturnCode.SetCrypt();
	}
	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__iAddGold, 1)) return false;
		if (!s.Write(__iGold, 2)) return false;
		if (!s.Write(__iAddCash, 3)) return false;
		if (!s.Write(__iCash, 4)) return false;
		if (!s.Write(__iAddGacha, 5)) return false;
		if (!s.Write(__iGachaTicket, 6)) return false;
		if (!s.Write(__iAddGachaGold, 7)) return false;
		if (!s.Write(__iAddGachaGoldTicket, 8)) return false;
		if (!s.Write(__iGachaGoldTicket, 9)) return false;
		if (!s.Write(__iAddGachaCash, 10)) return false;
		if (!s.Write(__iAddGachaCashTicket, 11)) return false;
		if (!s.Write(__iGachaCashTicket, 12)) return false;
		if (!s.Write(__bNewMail, 13)) return false;
		// The reward list goes out as an array at tag 14, and Read takes it back with ReadArray at
		// the same tag and in the same position.
		if (!s.WriteArray<FishingItem>(m_listRewardItem, 14)) return false;
		if (!s.Write(__iReturnCode, 15)) return false;
		return true;
	}
	/// <summary>
	/// The return code is read last, at tag 15. If any earlier field fails, the method returns
	/// false before touching it, so ReturnCode() still reports whatever value it held before the
	/// read.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iAddGold, 1)) return false;
		if (!s.Read(__iGold, 2)) return false;
		if (!s.Read(__iAddCash, 3)) return false;
		if (!s.Read(__iCash, 4)) return false;
		if (!s.Read(__iAddGacha, 5)) return false;
		if (!s.Read(__iGachaTicket, 6)) return false;
		if (!s.Read(__iAddGachaGold, 7)) return false;
		if (!s.Read(__iAddGachaGoldTicket, 8)) return false;
		if (!s.Read(__iGachaGoldTicket, 9)) return false;
		if (!s.Read(__iAddGachaCash, 10)) return false;
		if (!s.Read(__iAddGachaCashTicket, 11)) return false;
		if (!s.Read(__iGachaCashTicket, 12)) return false;
		if (!s.Read(__bNewMail, 13)) return false;
		if (!s.ReadArray<FishingItem>(m_listRewardItem, 14)) return false;
		if (!s.Read(__iReturnCode, 15)) return false;
		return true;
	}
	public delegate void ResFunc(FishingResItemDisassemble2 res);
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iAddGold);
		json.SetField("m2", m_iGold);
		json.SetField("m3", m_iAddCash);
		json.SetField("m4", m_iCash);
		json.SetField("m5", m_iAddGacha);
		json.SetField("m6", m_iGachaTicket);
		json.SetField("m7", m_iAddGachaGold);
		json.SetField("m8", m_iAddGachaGoldTicket);
		json.SetField("m9", m_iGachaGoldTicket);
		json.SetField("m10", m_iAddGachaCash);
		json.SetField("m11", m_iAddGachaCashTicket);
		json.SetField("m12", m_iGachaCashTicket);
		json.SetField("m13", m_bNewMail);
		{
			// Each reward writes itself into a fresh JSON object, so with no rewards m14 is still
			// written as an empty array.
			JSONObject _arr = JSONObject.arr;
			foreach (FishingItem _v in m_listRewardItem)
			{
				JSONObject _json = JSONObject.obj;
				_v.Write(_json);
				_arr.Add(_json);
			}
			json.SetField("m14", _arr);
		}
		json.SetField("m15", m_iReturnCode);
	}
	public override void Read(JSONObject json)
	{
		m_iAddGold = json["m1"].i;
		m_iGold = json["m2"].i;
		m_iAddCash = json["m3"].i;
		m_iCash = json["m4"].i;
		m_iAddGacha = json["m5"].i;
		m_iGachaTicket = json["m6"].i;
		m_iAddGachaGold = json["m7"].i;
		m_iAddGachaGoldTicket = json["m8"].i;
		m_iGachaGoldTicket = json["m9"].i;
		m_iAddGachaCash = json["m10"].i;
		m_iAddGachaCashTicket = json["m11"].i;
		m_iGachaCashTicket = json["m12"].i;
		m_bNewMail = json["m13"].b;
		// If m14 is not an array, the reward list is left as it was. Otherwise entries are
		// appended without clearing, so rewards already in the list stay ahead of the new ones.
		if (json["m14"].type == JSONObject.Type.ARRAY)
		{
			JSONObject _list = json["m14"];
			foreach (JSONObject _json in _list.list)
			{
				// Skips any element that is not an object: for [item, null, item] two FishingItem
				// objects are added, and the middle element is logged only under the D.L check.
				if (_json.type != JSONObject.Type.OBJECT)
				{
					if (D.L) Debug.LogError("json is not object," + _json.type);
					continue;
				}
				FishingItem _v = new FishingItem();
				_v.Read(_json);
				m_listRewardItem.Add(_v);
			}
		}
		// This assigns the return code even after a malformed reward array, because skipped
		// elements do not stop the method, unlike a failed step in the binary Read.
		m_iReturnCode = json["m15"].i;
	}
}
