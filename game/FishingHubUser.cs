/// <summary>
/// Carries a hub user record. Its two IDs are 64-bit values, its level, ranking point and tier are
/// integers, and its hub ID, picture, country and last login are strings. Each value sits in a
/// wrapper object exposed through a property on its val. Binary Write and Read move the fields in
/// one fixed order with tags 1 and 4 through 11. The JSON methods use keys with the same numbers,
/// so m_strHubID travels as tag 4 and as key m4. Set copies a whole record and then reruns SetCrypt
/// when IsCrypt is set.
/// </summary>
public class FishingHubUser : BProtocolBase {
	/// <summary>
	/// Numbers 2 and 3 are skipped in both the stream tags and the JSON keys. A new field has to be
	/// added to both Write methods and both Read methods with one shared number.
	/// </summary>
	BCryptInt64	__nHubUID;
	BCryptString	__strHubID;
	BCryptString	__strPicture;
	BCryptString	__strCountry;
	BCryptInt	__iLevel;
	BCryptString	__strLastLogin;
	BCryptInt	__iRankingPoint;
	BCryptInt64	__nUserUID;
	BCryptInt	__iTier;

	public FishingHubUser() {
		__nHubUID = new BCryptInt64();
		__strHubID = new BCryptString();
		__strPicture = new BCryptString();
		__strCountry = new BCryptString();
		__iLevel = new BCryptInt();
		__strLastLogin = new BCryptString();
		__iRankingPoint = new BCryptInt();
		__nUserUID = new BCryptInt64();
		__iTier = new BCryptInt();
	}

	public long m_nHubUID {
		get { return __nHubUID.val; }
		set { __nHubUID.val = value; }
	} // m_nHubUID

	public string m_strHubID {
		get { return __strHubID.val; }
		set { __strHubID.val = value; }
	} // m_strHubID

	public string m_strPicture {
		get { return __strPicture.val; }
		set { __strPicture.val = value; }
	} // m_strPicture

	public string m_strCountry {
		get { return __strCountry.val; }
		set { __strCountry.val = value; }
	} // m_strCountry

	public int m_iLevel {
		get { return __iLevel.val; }
		set { __iLevel.val = value; }
	} // m_iLevel

	public string m_strLastLogin {
		get { return __strLastLogin.val; }
		set { __strLastLogin.val = value; }
	} // m_strLastLogin

	public int m_iRankingPoint {
		get { return __iRankingPoint.val; }
		set { __iRankingPoint.val = value; }
	} // m_iRankingPoint

	public long m_nUserUID {
		get { return __nUserUID.val; }
		set { __nUserUID.val = value; }
	} // m_nUserUID

	public int m_iTier {
		get { return __iTier.val; }
		set { __iTier.val = value; }
	} // m_iTier

	/// <summary>
	/// Returns 0, unlike FishingReqFish, which returns 5.
	/// </summary>
	public override ushort PacketID ( ) {
		return 0;
	} // PacketID

	/// <summary>
	/// Copies every field from v into the existing wrappers. The two IDs pass through long
	/// properties, so they are not narrowed to int.
	/// </summary>
	public void Set ( FishingHubUser v ) {
		__nHubUID.val = v.m_nHubUID;
		__strHubID.val = v.m_strHubID;
		__strPicture.val = v.m_strPicture;
		__strCountry.val = v.m_strCountry;
		__iLevel.val = v.m_iLevel;
		__strLastLogin.val = v.m_strLastLogin;
		__iRankingPoint.val = v.m_iRankingPoint;
		__nUserUID.val = v.m_nUserUID;
		__iTier.val = v.m_iTier;
		// Runs after all nine copies, so SetCrypt covers the new values rather than the old ones.
		if ( IsCrypt )
			SetCrypt();
	} // Set

	/// <summary>
	/// Calls the base SetCrypt first and then each of the nine wrappers. A field added to the class
	/// but left out here would skip this step.
	/// </summary>
	public override void SetCrypt() {
		base.SetCrypt();
		__nHubUID.SetCrypt();
		__strHubID.SetCrypt();
		__strPicture.SetCrypt();
		__strCountry.SetCrypt();
		__iLevel.SetCrypt();
		__strLastLogin.SetCrypt();
		__iRankingPoint.SetCrypt();
		__nUserUID.SetCrypt();
		__iTier.SetCrypt();
	} // SetCrypt

	public override bool Write ( BProtocolStreamWrite s ) {
		// Stops at the first failed write and returns false, leaving the later fields unwritten.
		if ( false == s.Write( __nHubUID, 1 ) )
			return false;
		if ( false == s.Write( __strHubID, 4 ) )
			return false;
		if ( false == s.Write( __strPicture, 5 ) )
			return false;
		if ( false == s.Write( __strCountry, 6 ) )
			return false;
		if ( false == s.Write( __iLevel, 7 ) )
			return false;
		if ( false == s.Write( __strLastLogin, 8 ) )
			return false;
		if ( false == s.Write( __iRankingPoint, 9 ) )
			return false;
		if ( false == s.Write( __nUserUID, 10 ) )
			return false;
		if ( false == s.Write( __iTier, 11 ) )
			return false;
		return true;
	} // Write

	public override bool Read ( BProtocolStreamRead s ) {
		// Mirrors Write tag for tag. A failure partway leaves the earlier fields updated and the
		// later ones as they were.
		if ( false == s.Read( __nHubUID, 1 ) )
			return false;
		if ( false == s.Read( __strHubID, 4 ) )
			return false;
		if ( false == s.Read( __strPicture, 5 ) )
			return false;
		if ( false == s.Read( __strCountry, 6 ) )
			return false;
		if ( false == s.Read( __iLevel, 7 ) )
			return false;
		if ( false == s.Read( __strLastLogin, 8 ) )
			return false;
		if ( false == s.Read( __iRankingPoint, 9 ) )
			return false;
		if ( false == s.Read( __nUserUID, 10 ) )
			return false;
		if ( false == s.Read( __iTier, 11 ) )
			return false;
		return true;
	} // Read

	public override void Write ( JSONObject json ) {
		// Keys match the stream tags, so m2 and m3 never appear in this object's JSON.
		json.SetField( "m1", m_nHubUID );
		json.SetField( "m4", m_strHubID );
		json.SetField( "m5", m_strPicture );
		json.SetField( "m6", m_strCountry );
		json.SetField( "m7", m_iLevel );
		json.SetField( "m8", m_strLastLogin );
		json.SetField( "m9", m_iRankingPoint );
		json.SetField( "m10", m_nUserUID );
		json.SetField( "m11", m_iTier );
	} // Write

	public override void Read ( JSONObject json ) {
		// The two IDs are read with .l and the other numbers with .i, matching the long and int
		// properties they fill.
		m_nHubUID = json[ "m1" ].l;
		m_strHubID = json[ "m4" ].str;
		m_strPicture = json[ "m5" ].str;
		m_strCountry = json[ "m6" ].str;
		m_iLevel = json[ "m7" ].i;
		m_strLastLogin = json[ "m8" ].str;
		m_iRankingPoint = json[ "m9" ].i;
		m_nUserUID = json[ "m10" ].l;
		m_iTier = json[ "m11" ].i;
	} // Read
} // FishingHubUser
