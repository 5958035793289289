/*
 * Builds request packet 168, which carries a 64-bit socket item UID and an int experience amount;
 * NewRes creates its FishingResUsePearlPoint reply (packet 169). Both values sit in BCrypt
 * wrappers behind plain properties.
 */
using UnityEngine;

public class FishingReqUsePearlPoint : BProtocolBase {
	BCryptInt64		__nSocketItemUID;
	BCryptInt		__iAddExp;

	public FishingReqUsePearlPoint() : base () {
		__nSocketItemUID = new BCryptInt64();
		__iAddExp = new BCryptInt();
	}

	public static ushort PACKET_ID
	{
		get
		{
			return 168;
		}
	}

	public FishingResUsePearlPoint NewRes
	{
		get
		{
			return new FishingResUsePearlPoint();
		}
	}

	public delegate void ResFunc(FishingResUsePearlPoint res);

	public long m_nSocketItemUID
	{
		get { return __nSocketItemUID.val; }
		set { __nSocketItemUID.val = value; }
	}

	public int m_iAddExp
	{
		get { return __iAddExp.val; }
		set { __iAddExp.val = value; }
	}

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public void Set(FishingReqUsePearlPoint v) {
		__nSocketItemUID.val = v.m_nSocketItemUID;
		__iAddExp.val = v.m_iAddExp;
		if(IsCrypt) {
			SetCrypt();
		}
	}

	public override void SetCrypt() {
		base.SetCrypt();
		__nSocketItemUID.SetCrypt();
		__iAddExp.SetCrypt();
	}

	/// <summary>
	/// The UID goes under tag 1 and the experience amount under tag 2. Read consumes them in the
	/// same order and stops with false at the first failure.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s) {
		if(!s.Write(__nSocketItemUID, 1)) return false;
		if(!s.Write(__iAddExp, 2)) return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s) {
		if(!s.Read(__nSocketItemUID, 1)) return false;
		if(!s.Read(__iAddExp, 2)) return false;
		return true;
	}

	public override void Write(JSONObject json) {
		json.SetField("m1", m_nSocketItemUID);
		json.SetField("m2", m_iAddExp);
	}

	public override void Read(JSONObject json) {
		// The UID is read with .l and the experience amount with .i, matching the 64-bit and
		// 32-bit types their properties hold.
		m_nSocketItemUID = json["m1"].l;
		m_iAddExp = json["m2"].i;
	}
}
