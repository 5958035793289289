/// <summary>
/// Holds one user buff record: an integer ID, an integer kept as m_iLeftEndDate, and start,
/// next-buy and stop date strings, each in a wrapper exposed through a property. Binary Write and
/// Read use tags 1 to 5 in field order. The JSON methods use keys m1 to m5 with the same numbering.
/// Set copies another record and reruns SetCrypt when IsCrypt is set.
/// </summary>
public class FishingUserBuff : BProtocolBase {
	BCryptInt	__iBuffID;
	BCryptString	__strStartDate;
	/// <summary>
	/// Unlike the string end date in FishingGuildBuff, this value is an int, sent under tag 3 and
	/// read from m3 with .i.
	/// </summary>
	BCryptInt	__iLeftEndDate;
	BCryptString	__strNextBuyDate;
	BCryptString	__strStopDate;

	public FishingUserBuff() {
		__iBuffID = new BCryptInt();
		__strStartDate = new BCryptString();
		__iLeftEndDate = new BCryptInt();
		__strNextBuyDate = new BCryptString();
		__strStopDate = new BCryptString();
	}

	public int m_iBuffID {
		get { return __iBuffID.val; }
		set { __iBuffID.val = value; }
	} // m_iBuffID

	public string m_strStartDate {
		get { return __strStartDate.val; }
		set { __strStartDate.val = value; }
	} // m_strStartDate

	public int m_iLeftEndDate {
		get { return __iLeftEndDate.val; }
		set { __iLeftEndDate.val = value; }
	} // m_iLeftEndDate

	public string m_strNextBuyDate {
		get { return __strNextBuyDate.val; }
		set { __strNextBuyDate.val = value; }
	} // m_strNextBuyDate

	public string m_strStopDate {
		get { return __strStopDate.val; }
		set { __strStopDate.val = value; }
	} // m_strStopDate

	/// <summary>
	/// Returns 0, unlike FishingReqFish, which returns 5.
	/// </summary>
	public override ushort PacketID ( ) {
		return 0;
	} // PacketID

	/// <summary>
	/// Copies all five values before the IsCrypt check, so SetCrypt runs on the new contents.
	/// </summary>
	public void Set ( FishingUserBuff v ) {
		__iBuffID.val = v.m_iBuffID;
		__strStartDate.val = v.m_strStartDate;
		__iLeftEndDate.val = v.m_iLeftEndDate;
		__strNextBuyDate.val = v.m_strNextBuyDate;
		__strStopDate.val = v.m_strStopDate;
		if ( IsCrypt )
			SetCrypt();
	} // Set

	public override void SetCrypt() {
		base.SetCrypt();
		__iBuffID.SetCrypt();
		__strStartDate.SetCrypt();
		__iLeftEndDate.SetCrypt();
		__strNextBuyDate.SetCrypt();
		__strStopDate.SetCrypt();
	} // SetCrypt

	/// <summary>
	/// Returns false at the first failed write, so a failure on tag 3 leaves tags 4 and 5
	/// unwritten.
	/// </summary>
	public override bool Write ( BProtocolStreamWrite s ) {
		if ( false == s.Write( __iBuffID, 1 ) )
			return false;
		if ( false == s.Write( __strStartDate, 2 ) )
			return false;
		if ( false == s.Write( __iLeftEndDate, 3 ) )
			return false;
		if ( false == s.Write( __strNextBuyDate, 4 ) )
			return false;
		if ( false == s.Write( __strStopDate, 5 ) )
			return false;
		return true;
	} // Write

	/// <summary>
	/// Reads in the same tag order as Write; after a failure, fields already read keep their new
	/// values.
	/// </summary>
	public override bool Read ( BProtocolStreamRead s ) {
		if ( false == s.Read( __iBuffID, 1 ) )
			return false;
		if ( false == s.Read( __strStartDate, 2 ) )
			return false;
		if ( false == s.Read( __iLeftEndDate, 3 ) )
			return false;
		if ( false == s.Read( __strNextBuyDate, 4 ) )
			return false;
		if ( false == s.Read( __strStopDate, 5 ) )
			return false;
		return true;
	} // Read

	public override void Write ( JSONObject json ) {
		json.SetField( "m1", m_iBuffID );
		json.SetField( "m2", m_strStartDate );
		json.SetField( "m3", m_iLeftEndDate );
		json.SetField( "m4", m_strNextBuyDate );
		json.SetField( "m5", m_strStopDate );
	} // Write

	public override void Read ( JSONObject json ) {
		// These scalar reads do no type check, unlike the array checks in FishingReqFish.
		m_iBuffID = json[ "m1" ].i;
		m_strStartDate = json[ "m2" ].str;
		m_iLeftEndDate = json[ "m3" ].i;
		m_strNextBuyDate = json[ "m4" ].str;
		m_strStopDate = json[ "m5" ].str;
	} // Read
} // FishingUserBuff
