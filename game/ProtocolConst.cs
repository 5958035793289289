/// <summary>
/// Packet ids of the friend v4, contest live ranking and user equip messages. They follow the
/// friend v4 ids of the generated packets (148 to 155) in the same even request, odd reply order.
/// </summary>
public enum PROTOCOL_ID : ushort
{
	PROTOCOL_FRIEND_V4_REQ = 156,
	PROTOCOL_FRIEND_V4_RES = 157,
	PROTOCOL_FRIEND_V4_ACCEPT_REQ = 158,
	PROTOCOL_FRIEND_V4_ACCEPT_RES = 159,
	PROTOCOL_GET_FRIEND_MAIN_PEARL_REQ = 160,
	PROTOCOL_GET_FRIEND_MAIN_PEARL_RES = 161,
	PROTOCOL_GET_CONTEST_LIVE_RANKING_REQ = 162,
	PROTOCOL_GET_CONTEST_LIVE_RANKING_RES = 163,
	PROTOCOL_GET_USER_EQUIP_REQ = 164,
	PROTOCOL_GET_USER_EQUIP_RES = 165,
}

/// <summary>
/// Packet ids of the fish book and daily mission messages, between the fish book reward request
/// (128) and the daily mission reward reply (135).
/// </summary>
public enum BPACKET_ID : ushort
{
	FishingResFishBookReward = 129,
	FishingReqFishBookSync = 130,
	FishingResFishBookSync = 131,
	FishingReqDailyMission = 132,
	FishingResDailyMission = 133,
	FishingReqDailyMissionReward = 134,
}

/// <summary>
/// Field numbers of a packet's fields in the stream, in the order they are written.
/// </summary>
public enum FISHING_RECORD_ORDER : byte
{
	ORDER_1 = 1,
	ORDER_2,
	ORDER_3,
	ORDER_4,
	ORDER_5,
	ORDER_6,
	ORDER_7,
	ORDER_8,
	ORDER_9,
	ORDER_10,
	ORDER_11,
	ORDER_12,
	ORDER_13,
	ORDER_14,
}

/// <summary>
/// Return codes shared by the buy and upgrade replies (as their ReturnCode_Fail_NotEnough*).
/// </summary>
public class PacketResult
{
	public const int NOT_ENOUGH_CASH = -2;
	public const int NOT_ENOUGH_GOLD = -3;
}

/// <summary>
/// Return codes of the draw (gacha) reply, the same as FishingResGacha's.
/// </summary>
public enum ServerProtocolError
{
	LackOfGachaCash = FishingResGacha.ReturnCode_Fail_NotEnough_Cash,
	LackOfGachaGold = FishingResGacha.ReturnCode_Fail_NotEnough_Gold,
	InvalidGachaTicket = FishingResGacha.ReturnCode_Fail_NotEnough_GachaTicket,
	InvalidGachaGoldTicket = FishingResGacha.ReturnCode_Fail_NotEnough_GachaGoldTicket,
	InvalidGachaCashTicket = FishingResGacha.ReturnCode_Fail_NotEnough_GachaCashTicket,
}

/// <summary>
/// The client's version as the simple requests report it.
/// </summary>
public class CommonInfo
{
	public const string REQUIRED_APP_VERSION_STR = "2.4.1";
	public const string REQUIRED_DSP_VERSION_STR = "2.4.1";
}

public class QuariTo
{
	/// <summary>
	/// Layer 14 is the one the upper (popup) camera draws, as PhpManager's own objects use.
	/// </summary>
	public enum Layer
	{
		Layer_14_CameraUpper = 14,
	}
}

/// <summary>
/// Return codes of the event reward reply, the same as FishingResEventReward's.
/// </summary>
public enum PacketReturnCode
{
	FISH_REQUEST_ERR = FishingResEventReward.ReturnCode_Fail_DB,
	FISH_ALREADY_EXISTS = FishingResEventReward.ReturnCode_Fail_AlreadyExists,
}
