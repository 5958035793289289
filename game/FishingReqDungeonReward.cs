/// <summary>
/// Request message with no payload fields of its own: its binary and JSON Write and Read methods do
/// nothing, and both binary methods report success. NewRes hands back a fresh
/// FishingResDungeonReward for the reply.
/// </summary>
public class FishingReqDungeonReward : BProtocolBase {
	public delegate void ResFunc(FishingResDungeonReward res);
	public static ushort PACKET_ID { get { return 202; } }
	public FishingReqDungeonReward() {
	}
	public FishingResDungeonReward NewRes { get { return new FishingResDungeonReward(); } }
	public override ushort PacketID() { return PACKET_ID; }
	public void Set(FishingReqDungeonReward v) {
		if (IsCrypt) { SetCrypt(); }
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
