/*
 * A request and response packet pair for a guild battle reward list. The request carries a battle
 * id and a league number, and the response only a return code. Each value sits in a BCrypt wrapper
 * behind a plain property. Set copies another instance and reapplies SetCrypt when IsCrypt is on.
 * Write and Read move the fields through a binary stream by numeric tag, stopping at the first
 * failure, and through JSON under keys m1 and m2.
 */
using System;

public class FishingReqGuildBattleRewardList : BProtocolBase
{
	public delegate void ResFunc(FishingResGuildBattleRewardList res);

	BCryptInt64					__nBattleUID;
	BCryptInt					__iLeague;

	public FishingReqGuildBattleRewardList()
	{
		__nBattleUID = new BCryptInt64();
		__iLeague = new BCryptInt();
	}
	public FishingResGuildBattleRewardList	NewRes		{ get { return new FishingResGuildBattleRewardList(); } }

	public Int64			m_nBattleUID	{ get { return __nBattleUID.val;			} set { __nBattleUID.val	= value; } }
	public int				m_iLeague		{ get { return __iLeague.val;				} set { __iLeague.val		= value; } }

	public override UInt16 PacketID() { return 0; }

	public void Set(FishingReqGuildBattleRewardList v)
	{
		__nBattleUID.val	= v.m_nBattleUID;
		__iLeague.val		= v.m_iLeague;
		if (IsCrypt) SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();

		__nBattleUID.SetCrypt();
		__iLeague.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		// Tags 1 and 2 must match those used in Read, and a failed write returns false at once
		// without writing later fields.
		if (!s.Write(__nBattleUID,1)) return false;
		if (!s.Write(__iLeague,2)) return false;

		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__nBattleUID,1)) return false;
		if (!s.Read(__iLeague,2)) return false;

		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1",		m_nBattleUID);
		json.SetField("m2",		m_iLeague);
	}

	public override void Read(JSONObject json)
	{
		// m1 is read as a 64-bit value through .l and m2 as an int through .i, matching the keys
		// Write sets.
		m_nBattleUID	= json["m1"].l;
		m_iLeague		= json["m2"].i;
	}
}

public class FishingResGuildBattleRewardList : BProtocolBase
{
	BCryptInt					__iReturnCode;

	public FishingResGuildBattleRewardList()
	{
		__iReturnCode = new BCryptInt();
	}

	public int				m_iReturnCode	{ get { return __iReturnCode.val;				} set { __iReturnCode.val	= value; } }

	public override UInt16 PacketID() { return 0; }

	public override int ReturnCode() { return m_iReturnCode; }

	public void Set(FishingResGuildBattleRewardList v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		if (IsCrypt) SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__iReturnCode,1)) return false;

		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iReturnCode,1)) return false;

		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1",		m_iReturnCode);
	}

	public override void Read(JSONObject json)
	{
		m_iReturnCode	= json["m1"].i;
	}
}
