/*
 * Builds request packet 166, which carries a single 64-bit socket item UID; NewRes creates its
 * FishingResSetMainPearl reply (packet 167). The value is kept in a BCryptInt64 and reached
 * through m_nMainSocketItemUID. The binary stream uses tag 1 for it and JSON uses key "m1", and
 * each Read expects the same tag or key that its Write uses.
 */
using UnityEngine;

public class FishingReqSetMainPearl : BProtocolBase {
	BCryptInt64 __nMainSocketItemUID;

	public FishingReqSetMainPearl() : base () {
		__nMainSocketItemUID = new BCryptInt64();
	}

	public static ushort PACKET_ID
	{
		get
		{
			return 166;
		}
	}

	public FishingResSetMainPearl NewRes
	{
		get
		{
			return new FishingResSetMainPearl();
		}
	}

	public delegate void ResFunc(FishingResSetMainPearl res);

	public long m_nMainSocketItemUID
	{
		get { return __nMainSocketItemUID.val; }
		set { __nMainSocketItemUID.val = value; }
	}

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public void Set(FishingReqSetMainPearl v) {
		__nMainSocketItemUID.val = v.m_nMainSocketItemUID;
		// After the copy through .val, SetCrypt runs again when IsCrypt is set, so the new value
		// goes through the same step as the packet's own fields.
		if(IsCrypt) {
			SetCrypt();
		}
	}

	public override void SetCrypt() {
		base.SetCrypt();
		__nMainSocketItemUID.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s) {
		if(!s.Write(__nMainSocketItemUID, 1)) return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s) {
		if(!s.Read(__nMainSocketItemUID, 1)) return false;
		return true;
	}

	public override void Write(JSONObject json) {
		json.SetField("m1", m_nMainSocketItemUID);
	}

	public override void Read(JSONObject json) {
		m_nMainSocketItemUID = json["m1"].l;
	}
}
