/*
 * Request with no fields: Write and Read return true without touching the stream, the JSON methods
 * are empty, and Set only calls SetCrypt when IsCrypt is on. Its reply is
 * FishingResDivisionUpdate.
 */
using UnityEngine;

//피싱 협약 리그 중간 업데이트 한번씩
public class FishingReqDivisionUpdate : BProtocolBase
{
	public FishingReqDivisionUpdate() : base()
	{
	}

	public delegate void ResFunc(FishingResDivisionUpdate res);

	public FishingResDivisionUpdate NewRes
	{
		get
		{
			return new FishingResDivisionUpdate();
		}
	}

	public override ushort PacketID()
	{
		return 0;
	}
	public void Set(FishingReqDivisionUpdate v)
	{
		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
	}
	public override bool Write(BProtocolStreamWrite s)
	{
		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		return true;
	}
	public override void Write(JSONObject json)
	{
	}
	public override void Read(JSONObject json)
	{
	}
}
