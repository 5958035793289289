/*
 * Request carrying a single int, sent as stream index 1 or JSON key m1, whose reply
 * FishingResSearchGuildBattleLeague holds only a return code. Set copies the value and then calls
 * SetCrypt when IsCrypt is on.
 */
using UnityEngine;

//길드 대결 리그 대상 검색
public class FishingReqSearchGuildBattleLeague : BProtocolBase
{
	private BCryptInt  	__iLeague;	//길드 등급

	public FishingReqSearchGuildBattleLeague() : base()
	{
		__iLeague = new BCryptInt();	}

	public delegate void ResFunc(FishingResSearchGuildBattleLeague res);

	public FishingResSearchGuildBattleLeague NewRes
	{
		get
		{
			return new FishingResSearchGuildBattleLeague();
		}
	}

	public int m_iLeague
	{
		set {__iLeague.val = value;}
		get {return __iLeague.val;}
	}
	public override ushort PacketID()
	{
		return 0;
	}
	public void Set(FishingReqSearchGuildBattleLeague v)
	{
		__iLeague.val 	=  v.m_iLeague;		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iLeague.SetCrypt();	}
	/// <summary>
	/// Write and Read both use index 1 for this one field; either returns false as soon as its
	/// stream call fails.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__iLeague, 1)) //1'st Param
		{
			return false;
		}
		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		if(!s.Read(__iLeague, 1)) //1'st Param
		{
			return false;
		}
		return true;
	}
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iLeague); //1'st Param
	}
	public override void Read(JSONObject json)
	{
		m_iLeague = json["m1"].i; //1'st Param
	}
}
