/**
* Written in the form of the PacketGenerator's packets.
*/


/// <summary>
/// Request for the main aquarium of another player, to visit it.
/// </summary>
public class FishingReqVisitFriendAqua : BProtocolBase
{
	public	static ushort	PACKET_ID { get { return 31; } }
	/// <summary>
	/// Gives a fresh FishingResVisitFriendAqua to fill with the reply.
	/// </summary>
	public FishingResVisitFriendAqua NewRes { get { return new FishingResVisitFriendAqua(); } }

	/// <summary>
	/// The other player is picked by a 64-bit hub UID, sent under tag 1 and JSON key m1.
	/// </summary>
	public	long	m_nFriendHubUID { get { return __nFriendHubUID.val; } set { __nFriendHubUID.val = value; } }
	BCryptInt64	__nFriendHubUID	= new BCryptInt64();

	public delegate void ResFunc(FishingResVisitFriendAqua res);

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	override public void SetCrypt() {
		base.SetCrypt();

		__nFriendHubUID.SetCrypt();
	}

	override public bool Write(BProtocolStreamWrite s) {
		if (false == s.Write( __nFriendHubUID , 1 )) return false;

		return true;
	}

	override public bool Read(BProtocolStreamRead s) {
		if (false == s.Read(__nFriendHubUID, 1 )) return false;

		return true;
	}


	override public void Write(JSONObject json) {
		json.SetField("m1", m_nFriendHubUID);
	}

	override public void Read(JSONObject json) {
		m_nFriendHubUID = json["m1"].l;
	}
}

/// <summary>
/// The visited player's main aquarium, its decoration item and the fish in it.
/// </summary>
public class FishingResVisitFriendAqua : BProtocolBase
{
	public	static ushort	PACKET_ID { get { return 32; } }

	public	int	m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	public	string	m_strMainAquaID { get { return __strMainAquaID.val; } set { __strMainAquaID.val = value; } }
	public	string	m_strItemID { get { return __strItemID.val; } set { __strItemID.val = value; } }
	public	int	m_iItemCount { get { return __iItemCount.val; } set { __iItemCount.val = value; } }
	/// <summary>
	/// Get-only: callers add to and read this one list in place, and the class never replaces it.
	/// </summary>
	public	BCryptList<FishingAquaFish>	m_listAquaFish { get { return __listAquaFish; } }
	BCryptInt	__iReturnCode	= new BCryptInt();
	BCryptString	__strMainAquaID	= new BCryptString();
	BCryptString	__strItemID	= new BCryptString();
	BCryptInt	__iItemCount	= new BCryptInt();
	BCryptList<FishingAquaFish>	__listAquaFish	= new BCryptList<FishingAquaFish>();

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	override public int ReturnCode()
	{
		return m_iReturnCode;
	}

	/// <summary>
	/// Covers all five fields, the list included; a new field needs a line here too.
	/// </summary>
	override public void SetCrypt() {
		base.SetCrypt();

		__iReturnCode.SetCrypt();
		__strMainAquaID.SetCrypt();
		__strItemID.SetCrypt();
		__iItemCount.SetCrypt();
		__listAquaFish.SetCrypt();
	}

	/// <summary>
	/// The order is return code, aquarium ID, item ID, item count, then the fish list through
	/// WriteArray. The first failure returns false, and later fields are not written.
	/// </summary>
	override public bool Write(BProtocolStreamWrite s) {
		if (false == s.Write( __iReturnCode , 1 )) return false;
		if (false == s.Write( __strMainAquaID , 2 )) return false;
		if (false == s.Write( __strItemID , 3 )) return false;
		if (false == s.Write( __iItemCount , 4 )) return false;
		if (false == s.WriteArray( __listAquaFish , 5 )) return false;

		return true;
	}

	/// <summary>
	/// Must mirror Write's tags 1 to 5; the list is read with ReadArray under tag 5.
	/// </summary>
	override public bool Read(BProtocolStreamRead s) {
		if (false == s.Read(__iReturnCode, 1 )) return false;
		if (false == s.Read(__strMainAquaID, 2 )) return false;
		if (false == s.Read(__strItemID, 3 )) return false;
		if (false == s.Read(__iItemCount, 4 )) return false;
		if (false == s.ReadArray(__listAquaFish, 5 )) return false;

		return true;
	}


	/// <summary>
	/// The scalars go under m1 to m4. The fish list becomes a JSON array under m5, and each fish is
	/// written into its own new object by its own Write.
	/// </summary>
	override public void Write(JSONObject json) {
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_strMainAquaID);
		json.SetField("m3", m_strItemID);
		json.SetField("m4", m_iItemCount);
		JSONObject jlistAquaFish = JSONObject.arr;
		// An empty list still gives an m5 key holding an empty array.
		foreach (FishingAquaFish item in m_listAquaFish) {
			JSONObject jitem = JSONObject.obj;
			item.Write(jitem);
			jlistAquaFish.Add(jitem);
		}
		json.SetField("m5", jlistAquaFish);
	}

	/// <summary>
	/// Each entry of m5 becomes a new FishingAquaFish, filled by its Read and added to the existing
	/// list. The list therefore ends with exactly the m5 entries only when it started empty, as in
	/// a new reply.
	/// </summary>
	override public void Read(JSONObject json) {
		m_iReturnCode = json["m1"].i;
		m_strMainAquaID = json["m2"].str;
		m_strItemID = json["m3"].str;
		m_iItemCount = json["m4"].i;
		foreach (JSONObject jitem in json["m5"].list) {
			FishingAquaFish item = new FishingAquaFish();
			item.Read(jitem);
			__listAquaFish.Add(item);
		}
	}
}
