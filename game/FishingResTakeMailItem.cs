/*
 * Response packet, ID 74, to the take-mail-item request. It carries one status value under binary
 * tag 1 and JSON key "m1". ReturnCode passes that status on through the base class. The header
 * names -1, held in THIS_ERROR_CODE, as the error value.
 */
using Json;
using UnityEngine;

/*
 * @brief 메일 아이템을 받습니다.
 * 응답
 * 에러: -1	오류가 발생했습니다.
 */
public class FishingResTakeMailItem : BProtocolBase
{
	public const int THIS_ERROR_CODE = -1;
	
	BCryptInt _stat;
	public FishingResTakeMailItem()
	{
		_stat = new BCryptInt();
	}
	public static ushort PacketIDConstant
	{
		get{ return 74; }
	}
	
	public int stat
	{
		get { return _stat.val; }
		set { _stat.val = value; }
	}
	public override ushort PacketID()
	{
		return PacketIDConstant;
	}
	public override int ReturnCode()
	{
		return stat;
	}
	/// <summary>
	/// Copies stat, then calls SetCrypt again when IsCrypt is set.
	/// </summary>
	public void Set(FishingResTakeMailItem packet)
	{
		_stat.val = packet.stat;
		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		_stat.SetCrypt();
	}
	
	public override bool Write(BProtocolStreamWrite outstream)
	{
		if(!outstream.Write(_stat,1)) return false;
		return true;
	}
	public override bool Read(BProtocolStreamRead instream)
	{
		if(!instream.Read(_stat,1)) return false;
		return true;
	}

	public override void Write(JSONObject jsonObject)
	{
		jsonObject.SetField("m1",this.stat);
	}
	public override void Read(JSONObject jsonObject)
	{
		this.stat = jsonObject["m1"].safeInt;

	}
}
