/*
 * Round-trips a guild-create request and a friend-aquarium answer through the binary writer and
 * BProtocolMaker, keyed by packet ID, and through JSON text, checking that each field comes back.
 * A truncated buffer, or another packet's bytes, must yield null and a non-empty stream error. The
 * static constructor registers the packet list before any test runs.
 */
using Xunit;

// The game's packets written to the binary stream or JSON and read back.
[Collection("engine")]
public class ProtocolTests
{
	// The game's packet list, registered once (a second registration throws).
	static ProtocolTests()
	{
		try { ProtocolList.Init(); } catch (System.ArgumentException) { }
	}

	/// <summary>
	/// The values are chosen to stress both codecs: non-ASCII characters and quotes, a
	/// 300-character string, a negative code and 1 &lt;&lt; 29 (536870912). m_iJoinFree is left
	/// unset, so AssertSame expects 0 back.
	/// </summary>
	static FishingReqGuildCreate Request()
	{
		FishingReqGuildCreate req = new FishingReqGuildCreate();
		req.m_iGoldPrice = 123456;
		req.m_strName = "Guild \u00e9\u4e2d \"1\"";
		req.m_strInfo = new string('x', 300);
		req.m_strIcon = "icon_7";
		req.m_iLanguageCode = -5;
		req.m_iZone = 1 << 29;
		req.m_bPrivate = true;
		return req;
	}

	static void AssertSame(FishingReqGuildCreate req, FishingReqGuildCreate back)
	{
		Assert.NotNull(back);
		Assert.Equal(req.m_iGoldPrice, back.m_iGoldPrice);
		Assert.Equal(req.m_strName, back.m_strName);
		Assert.Equal(req.m_strInfo, back.m_strInfo);
		Assert.Equal(req.m_strIcon, back.m_strIcon);
		Assert.Equal(req.m_iLanguageCode, back.m_iLanguageCode);
		Assert.Equal(req.m_iZone, back.m_iZone);
		Assert.Equal(req.m_bPrivate, back.m_bPrivate);
		Assert.Equal(0, back.m_iJoinFree);
	}

	/// <summary>
	/// Write must report success. ToArray gives the bytes that Make reads back.
	/// </summary>
	static byte[] Bytes(BProtocolBase p)
	{
		BProtocolStreamWrite sw = new BProtocolStreamWrite();
		Assert.True(p.Write(sw));
		return sw.ToArray();
	}

	/// <summary>
	/// Only len bytes are read, so passing a len shorter than the buffer stands for a cut-off
	/// packet. The stream's m_error is passed out for the failure checks.
	/// </summary>
	static BProtocolBase Make(int pkid, byte[] bin, int len, out string error)
	{
		BProtocolStreamRead sr = new BProtocolStreamRead();
		sr.Init(bin, len);
		BProtocolBase p = BProtocolMaker.Make(pkid, sr);
		error = sr.m_error;
		return p;
	}

	[Fact]
	public void Request_ComesBackFromTheStreamAndFromJson()
	{
		FishingReqGuildCreate req = Request();
		byte[] bin = Bytes(req);
		string error;
		AssertSame(req, Make(FishingReqGuildCreate.PACKET_ID, bin, bin.Length, out error) as FishingReqGuildCreate);

		JSONObject json = JSONObject.obj;
		req.Write(json);
		FishingReqGuildCreate back = new FishingReqGuildCreate();
		back.Read(new JSONObject(json.ToString()));
		AssertSame(req, back);
	}

	[Fact]
	public void TruncatedOrWrongPacket_FailsWithAnError()
	{
		byte[] bin = Bytes(Request());
		string error;
		// One byte short: Make returns null and the stream's error is filled in.
		Assert.Null(Make(FishingReqGuildCreate.PACKET_ID, bin, bin.Length - 1, out error));
		Assert.NotEqual(string.Empty, error);

		FishingResVisitFriendAqua res = new FishingResVisitFriendAqua();
		res.m_iReturnCode = 100;
		res.m_strMainAquaID = "aq1";
		bin = Bytes(res);
		// An aquarium answer's bytes read under the guild-create ID must fail too, rather than
		// give a half-filled request.
		Assert.Null(Make(FishingReqGuildCreate.PACKET_ID, bin, bin.Length, out error));
		Assert.NotEqual(string.Empty, error);
	}

	[Fact]
	public void RecordList_ComesBackInOrderFromTheStreamAndFromJson()
	{
		FishingResVisitFriendAqua res = new FishingResVisitFriendAqua();
		res.m_strMainAquaID = "aq1";
		res.m_iItemCount = 3;
		// 5000000000 does not fit in 32 bits, so the UID must travel as a 64-bit value. The second
		// fish has an empty ID.
		foreach (long uid in new long[] { 5000000000L, 7 })
		{
			FishingAquaFish fish = new FishingAquaFish();
			fish.m_nAquaFishUID = uid;
			fish.m_strFishID = uid == 7 ? string.Empty : "F_0001";
			fish.m_fFishLength = 12.5f;
			res.m_listAquaFish.Add(fish);
		}
		byte[] bin = Bytes(res);
		string error;
		FishingResVisitFriendAqua stream = Make(FishingResVisitFriendAqua.PACKET_ID, bin, bin.Length, out error) as FishingResVisitFriendAqua;
		JSONObject json = JSONObject.obj;
		res.Write(json);
		FishingResVisitFriendAqua text = new FishingResVisitFriendAqua();
		text.Read(new JSONObject(json.ToString()));
		// The list's count and order must come back the same from the stream and from the JSON
		// copy.
		foreach (FishingResVisitFriendAqua back in new FishingResVisitFriendAqua[] { stream, text })
		{
			Assert.Equal(3, back.m_iItemCount);
			Assert.Equal(2, back.m_listAquaFish.Count);
			Assert.Equal(5000000000L, back.m_listAquaFish[0].m_nAquaFishUID);
			Assert.Equal("F_0001", back.m_listAquaFish[0].m_strFishID);
			Assert.Equal(12.5f, back.m_listAquaFish[0].m_fFishLength);
			Assert.Equal(7, back.m_listAquaFish[1].m_nAquaFishUID);
			Assert.Equal(string.Empty, back.m_listAquaFish[1].m_strFishID);
		}
	}
}
