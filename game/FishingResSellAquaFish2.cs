/*
 * Response packet 26 answers the sell request, packet 25. It holds a return code, the list of sold
 * aqua fish, cash and gold totals, and the amounts added, carried under tags 1, 3 and 7 to 10. The
 * JSON keys are "m" plus the tag, in the same order. ReturnCode() reports the code, and -1 and -2
 * are the named failures. UnityEngine supplies the error log used while reading JSON.
 */
using UnityEngine;

public class FishingResSellAquaFish2 : BProtocolBase
{
	public const int ReturnCode_Fail_DB = -1;

	public const int ReturnCode_Fail_NotExists = -2;

	BCryptInt __iReturnCode;
	BCryptList<FishingAquaFish> __listSellAquaFish;
	BCryptInt __iCash;
	BCryptInt __iGold;
	BCryptInt __iAddGold;
	BCryptInt __iAddCash;
	
	public FishingResSellAquaFish2()
	{
		__iReturnCode = new BCryptInt();
		__listSellAquaFish = new BCryptList<FishingAquaFish>();
		__iCash = new BCryptInt();
		__iGold = new BCryptInt();
		__iAddGold = new BCryptInt();
		__iAddCash = new BCryptInt();
	}

	public static ushort PACKET_ID { get { return 26; } }

	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	/// <summary>
	/// This property has only a getter. Callers fill and read the list in place, and Set, the
	/// stream methods and the JSON methods all use this one instance.
	/// </summary>
	public BCryptList<FishingAquaFish> m_listSellAquaFish { get { return __listSellAquaFish; } }
	public int m_iCash { get { return __iCash.val; } set { __iCash.val = value; } }
	public int m_iGold { get { return __iGold.val; } set { __iGold.val = value; } }
	public int m_iAddGold { get { return __iAddGold.val; } set { __iAddGold.val = value; } }
	public int m_iAddCash { get { return __iAddCash.val; } set { __iAddCash.val = value; } }
	
	
	public override ushort PacketID() { return PACKET_ID; }

	public override int ReturnCode() { return m_iReturnCode; }
	
	public void Set(FishingResSellAquaFish2 v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		// The list contents go through the list's own Set, while the scalars are raw assignments.
		// Crypt mode is then reapplied if IsCrypt is set.
		__listSellAquaFish.Set(v.m_listSellAquaFish);
		__iCash.val = v.m_iCash;
		__iGold.val = v.m_iGold;
		__iAddGold.val = v.m_iAddGold;
		__iAddCash.val = v.m_iAddCash;
		
		if (IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__listSellAquaFish.SetCrypt();
		__iCash.SetCrypt();
		__iGold.SetCrypt();
		__iAddGold.SetCrypt();
		__iAddCash.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__iReturnCode, 1)) { return false; }
		// The sold-fish list is written under tag 3 before the four ints, and Read must read it at
		// the same point.
		if (!s.WriteArray(m_listSellAquaFish, 3)) { return false; }
		if (!s.Write(__iCash, 7)) { return false; }
		if (!s.Write(__iGold, 8)) { return false; }
		if (!s.Write(__iAddGold, 9)) { return false; }
		if (!s.Write(__iAddCash, 10)) { return false; }
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		// The first failing read returns false at once, leaving later fields, such as the gold
		// values, as they were.
		if (!s.Read(__iReturnCode, 1)) { return false; }
		if (!s.ReadArray(m_listSellAquaFish, 3)) { return false; }
		if (!s.Read(__iCash, 7)) { return false; }
		if (!s.Read(__iGold, 8)) { return false; }
		if (!s.Read(__iAddGold, 9)) { return false; }
		if (!s.Read(__iAddCash, 10)) { return false; }
		return true;
	}

	public override void Write(JSONObject json) {
		json.SetField("m1", m_iReturnCode);
		JSONObject arrm3 = JSONObject.arr;
		foreach(FishingAquaFish val in m_listSellAquaFish)
		{
			JSONObject jsonf = JSONObject.obj;
			val.Write(jsonf);
			arrm3.Add(jsonf);
		}	
		json.SetField("m3", arrm3);
		json.SetField("m7", m_iCash);
		json.SetField("m8", m_iGold);
		json.SetField("m9", m_iAddGold);
		json.SetField("m10", m_iAddCash);
	}
	
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		// A "m3" that is not an array leaves the list unchanged. Entries that are not objects are
		// skipped, with an error log when D.L is true.
		if(json["m3"].type == JSONObject.Type.ARRAY)
		{
			JSONObject arrm3 = json["m3"];
			foreach(JSONObject jsonf in arrm3.list)
			{
				if(jsonf.type != JSONObject.Type.OBJECT)
				{
					if(D.L) { Debug.LogError("json is not object," + jsonf.type); }
					continue;
				}
				
				FishingAquaFish val = new FishingAquaFish();
				val.Read(jsonf);
				// Parsed entries are appended to the existing list without clearing it first.
				m_listSellAquaFish.Add(val);
			}
		}
		m_iCash = json["m7"].i;
		m_iGold = json["m8"].i;
		m_iAddGold = json["m9"].i;
		m_iAddCash = json["m10"].i;
	}
}
