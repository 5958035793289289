/*
 * Request with no fields: both stream methods return true without touching the stream, the JSON
 * methods do nothing, and Set only calls SetCrypt when IsCrypt is on. Its reply type is
 * FishingResDivisionRewardList.
 */
using UnityEngine;

//피싱 협약 - 리그 보상 받기
public class FishingReqDivisionRewardList : BProtocolBase
{
	public FishingReqDivisionRewardList() : base()
	{
	}

	public delegate void ResFunc(FishingResDivisionRewardList res);

	public FishingResDivisionRewardList NewRes
	{
		get
		{
			return new FishingResDivisionRewardList();
		}
	}

	public override ushort PacketID()
	{
		return 0;
	}
	public void Set(FishingReqDivisionRewardList v)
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
