/*
 * Request packet 170 has no payload. Both binary and JSON Write/Read do nothing, and the stream
 * versions return true, so the packet ID alone identifies the message. NewRes pairs it with
 * FishingResSkillPractice (packet 171), and Set only reruns SetCrypt when IsCrypt is set because
 * there is nothing to copy.
 */
using UnityEngine;

public class FishingReqSkillPractice : BProtocolBase {
	public FishingReqSkillPractice() : base () {
	}

	public static ushort PACKET_ID
	{
		get
		{
			return 170;
		}
	}

	public FishingResSkillPractice NewRes
	{
		get
		{
			return new FishingResSkillPractice();
		}
	}

	public delegate void ResFunc(FishingResSkillPractice res);

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public void Set(FishingReqSkillPractice v) {
		if(IsCrypt) {
			SetCrypt();
		}
	}

	public override void SetCrypt() {
		base.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s) {
		return true;
	}

	public override bool Read(BProtocolStreamRead s) {
		return true;
	}

	public override void Write(JSONObject json) {
	}

	public override void Read(JSONObject json) {
	}
}
