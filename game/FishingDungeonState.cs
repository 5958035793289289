/*
 * Holds one dungeon's state in seven values: a map ID string, three fish flags, a level, a max
 * level and an open flag. Each value lives in a wrapper object, and the public m_ properties read
 * and write it through .val. The values travel in one fixed order through binary Write/Read with
 * tags 1–7 and through JSON Write/Read with keys m1–m7, so tag n and key "mn" name the same field.
 * Set copies another instance field by field, then runs SetCrypt only if this instance has IsCrypt
 * true.
 */
using UnityEngine;

public class FishingDungeonState : BProtocolBase
{
	BCryptString __strMapID;
	public string m_strMapID { get { return __strMapID.val; } set { __strMapID.val = value; } }
	BCryptBool __bGotFish1;
	public bool m_bGotFish1 { get { return __bGotFish1.val; } set { __bGotFish1.val = value; } }
	BCryptBool __bGotFish2;
	public bool m_bGotFish2 { get { return __bGotFish2.val; } set { __bGotFish2.val = value; } }
	BCryptBool __bGotFish3;
	public bool m_bGotFish3 { get { return __bGotFish3.val; } set { __bGotFish3.val = value; } }
	BCryptInt __iLevel;
	public int m_iLevel { get { return __iLevel.val; } set { __iLevel.val = value; } }
	BCryptInt __iMaxLevel;
	public int m_iMaxLevel { get { return __iMaxLevel.val; } set { __iMaxLevel.val = value; } }
	BCryptBool __bOpen;
	public bool m_bOpen { get { return __bOpen.val; } set { __bOpen.val = value; } }
	/// <summary>
	/// Every wrapper is created here, so the properties can be used straight after construction
	/// without a null wrapper behind them.
	/// </summary>
	public FishingDungeonState()
	{
		__strMapID = new BCryptString();
		__bGotFish1 = new BCryptBool();
		__bGotFish2 = new BCryptBool();
		__bGotFish3 = new BCryptBool();
		__iLevel = new BCryptInt();
		__iMaxLevel = new BCryptInt();
		__bOpen = new BCryptBool();
	}
	/// <summary>
	/// Returns 0 instead of a PACKET_ID of its own, just as FishingDungeonTimeInfo does.
	/// </summary>
	public override ushort PacketID() { return 0; }
	public void Set(FishingDungeonState v)
	{
		__strMapID.val = v.m_strMapID;
		__bGotFish1.val = v.m_bGotFish1;
		__bGotFish2.val = v.m_bGotFish2;
		__bGotFish3.val = v.m_bGotFish3;
		__iLevel.val = v.m_iLevel;
		__iMaxLevel.val = v.m_iMaxLevel;
		__bOpen.val = v.m_bOpen;
		if (IsCrypt)
			SetCrypt();
	}
	/// <summary>
	/// Calls the base SetCrypt first, then SetCrypt on each of the seven wrappers. A new field must
	/// be added here as well as in the constructor, Set, both Write methods and both Read methods.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		__strMapID.SetCrypt();
		__bGotFish1.SetCrypt();
		__bGotFish2.SetCrypt();
		__bGotFish3.SetCrypt();
		__iLevel.SetCrypt();
		__iMaxLevel.SetCrypt();
		__bOpen.SetCrypt();
	}
	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__strMapID, 1)) return false;
		if (!s.Write(__bGotFish1, 2)) return false;
		if (!s.Write(__bGotFish2, 3)) return false;
		if (!s.Write(__bGotFish3, 4)) return false;
		if (!s.Write(__iLevel, 5)) return false;
		if (!s.Write(__iMaxLevel, 6)) return false;
		if (!s.Write(__bOpen, 7)) return false;
		return true;
	}
	/// <summary>
	/// Stops at the first field that fails to read and returns false. Fields read before it keep
	/// their new values, so a failed read can leave the object partly updated.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__strMapID, 1)) return false;
		if (!s.Read(__bGotFish1, 2)) return false;
		if (!s.Read(__bGotFish2, 3)) return false;
		if (!s.Read(__bGotFish3, 4)) return false;
		if (!s.Read(__iLevel, 5)) return false;
		if (!s.Read(__iMaxLevel, 6)) return false;
		if (!s.Read(__bOpen, 7)) return false;
		return true;
	}
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_strMapID);
		json.SetField("m2", m_bGotFish1);
		json.SetField("m3", m_bGotFish2);
		json.SetField("m4", m_bGotFish3);
		json.SetField("m5", m_iLevel);
		json.SetField("m6", m_iMaxLevel);
		json.SetField("m7", m_bOpen);
	}
	public override void Read(JSONObject json)
	{
		m_strMapID = json["m1"].str;
		m_bGotFish1 = json["m2"].b;
		m_bGotFish2 = json["m3"].b;
		m_bGotFish3 = json["m4"].b;
		m_iLevel = json["m5"].i;
		m_iMaxLevel = json["m6"].i;
		m_bOpen = json["m7"].b;
	}
}
