/// <summary>
/// Holds one buff record with an integer ID and three date strings. Each value lives in a wrapper
/// object, and a property reads or writes that wrapper's val. The record is carried either as
/// tagged binary fields through BProtocolStreamWrite and BProtocolStreamRead, or as a JSON object
/// whose keys m1 to m4 reuse those tag numbers. Set copies another record field by field and then
/// reruns SetCrypt when IsCrypt is set.
/// </summary>
public class FishingGuildBuff : BProtocolBase {
	BCryptInt	__iBuffID;
	BCryptString	__strStartDate;
	BCryptString	__strEndDate;
	BCryptString	__strNextBuyDate;

	public FishingGuildBuff() {
		__iBuffID = new BCryptInt();
		__strStartDate = new BCryptString();
		__strEndDate = new BCryptString();
		__strNextBuyDate = new BCryptString();
	}

	public int m_iBuffID {
		get { return __iBuffID.val; }
		set { __iBuffID.val = value; }
	} // m_iBuffID

	public string m_strStartDate {
		get { return __strStartDate.val; }
		set { __strStartDate.val = value; }
	} // m_strStartDate

	public string m_strEndDate {
		get { return __strEndDate.val; }
		set { __strEndDate.val = value; }
	} // m_strEndDate

	public string m_strNextBuyDate {
		get { return __strNextBuyDate.val; }
		set { __strNextBuyDate.val = value; }
	} // m_strNextBuyDate

	/// <summary>
	/// Returns 0, unlike FishingReqFish, which returns 5.
	/// </summary>
	public override ushort PacketID ( ) {
		return 0;
	} // PacketID

	/// <summary>
	/// Copies values into this object's existing wrappers, so the wrapper objects themselves are
	/// never replaced.
	/// </summary>
	public void Set ( FishingGuildBuff v ) {
		__iBuffID.val = v.m_iBuffID;
		__strStartDate.val = v.m_strStartDate;
		__strEndDate.val = v.m_strEndDate;
		__strNextBuyDate.val = v.m_strNextBuyDate;
		if ( IsCrypt )
			SetCrypt();
	} // Set

	public override void SetCrypt() {
		base.SetCrypt();
		__iBuffID.SetCrypt();
		__strStartDate.SetCrypt();
		__strEndDate.SetCrypt();
		__strNextBuyDate.SetCrypt();
	} // SetCrypt

	public override bool Write ( BProtocolStreamWrite s ) {
		// Each field goes out under a fixed tag. The first failed write returns false, and the
		// fields after it are not written.
		if ( false == s.Write( __iBuffID, 1 ) )
			return false;
		if ( false == s.Write( __strStartDate, 2 ) )
			return false;
		if ( false == s.Write( __strEndDate, 3 ) )
			return false;
		if ( false == s.Write( __strNextBuyDate, 4 ) )
			return false;
		return true;
	} // Write

	public override bool Read ( BProtocolStreamRead s ) {
		// Must use the same tags and order as Write. After a failure, fields read so far keep
		// their new values and the rest keep their old ones.
		if ( false == s.Read( __iBuffID, 1 ) )
			return false;
		if ( false == s.Read( __strStartDate, 2 ) )
			return false;
		if ( false == s.Read( __strEndDate, 3 ) )
			return false;
		if ( false == s.Read( __strNextBuyDate, 4 ) )
			return false;
		return true;
	} // Read

	public override void Write ( JSONObject json ) {
		json.SetField( "m1", m_iBuffID );
		json.SetField( "m2", m_strStartDate );
		json.SetField( "m3", m_strEndDate );
		json.SetField( "m4", m_strNextBuyDate );
	} // Write

	public override void Read ( JSONObject json ) {
		m_iBuffID = json[ "m1" ].i;
		m_strStartDate = json[ "m2" ].str;
		m_strEndDate = json[ "m3" ].str;
		m_strNextBuyDate = json[ "m4" ].str;
	} // Read
} // FishingGuildBuff
