/*
 * Declares request and response message classes built on BProtocolBase, each keeping its fields in
 * BCryptInt, BCryptInt64, BCryptString or BCryptList wrapper objects behind plain int, long,
 * string or list properties. Every class follows the same cycle: the constructor creates the
 * wrappers, Set copies another instance through its public getters, SetCrypt is applied to each
 * wrapper, and matching Write and Read pairs handle both a binary stream and a JSONObject. Stream
 * field number k always pairs with JSON key "mk". Each request offers NewRes and a ResFunc
 * delegate typed to its response, and responses expose their return code through ReturnCode.
 */
using UnityEngine;

/// <summary>
/// Carries no fields, so its whole content is the message type itself.
/// </summary>
public class FishingReqGuildBattleHistory : BProtocolBase
{

	/// <summary>
	/// Callback signature that ties this request to FishingResGuildBattleHistory, so handlers
	/// receive the typed response rather than the base class.
	/// </summary>
	public delegate void ResFunc(FishingResGuildBattleHistory res);

	public FishingReqGuildBattleHistory()
	{
	}

	/// <summary>
	/// Builds a new, empty response on every access, so two reads of NewRes never share one
	/// instance.
	/// </summary>
	public FishingResGuildBattleHistory NewRes { get { return new FishingResGuildBattleHistory(); } }

	public override ushort PacketID()
	{
		return 0;
	}

	/// <summary>
	/// There are no fields to copy here; the only effect is applying SetCrypt when IsCrypt is set,
	/// the same as in the classes that do copy values.
	/// </summary>
	public void Set(FishingReqGuildBattleHistory v)
	{
		// set encrypt
		if( IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
	}

	/// <summary>
	/// With no fields nothing is written; returning true lets a caller that checks the result treat
	/// the empty body as written.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		return true;
	}

	/// <summary>
	/// Reading consumes nothing and always reports success, mirroring the empty Write above.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		return true;
	}

	public override void Write(JSONObject json)
	{

	}

	public override void Read(JSONObject json)
	{
		
	}
}

public class FishingResGuildBattleHistory : BProtocolBase
{
	/// <summary>
	/// The return code lives in a wrapper created in the constructor; m_iReturnCode reads and
	/// writes only through its val, so the wrapper must exist before any property use.
	/// </summary>
	private BCryptInt		__iReturnCode;
	public int	m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }

	public FishingResGuildBattleHistory()
	{
		__iReturnCode				= new BCryptInt();
	}

	public override ushort PacketID()
	{
		return 0;
	}

	public override int ReturnCode()
	{
		// Exposes the decoded return code through the base-class override, so code holding only a
		// BProtocolBase can still inspect the result.
		return m_iReturnCode;
	}

	public void Set(FishingResGuildBattleHistory v)
	{
		// The value is copied first and SetCrypt runs afterwards, so SetCrypt is applied to the
		// wrapper once it already holds the copied value.
		__iReturnCode.val	= v.m_iReturnCode;

		// set encrypt
		if( IsCrypt)
		{
			SetCrypt();
		}
	}
	
	public override void SetCrypt()
	{
		base.SetCrypt();

		__iReturnCode.SetCrypt();
	}
	
	public override bool Write(BProtocolStreamWrite s)
	{
		// Field number 1 must match the number Read uses; a failed write returns false at once.
		if( !s.Write( __iReturnCode ,1 ) ) return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		// A failed read returns false and leaves the return code at its earlier value.
		if( !s.Read( __iReturnCode ,1 ) ) return false;
		return true;
	}

	public override void Write(JSONObject json)
	{
		// JSON key "m1" mirrors stream field 1, so both encodings name the field the same way.
		json.SetField("m1",m_iReturnCode);
	}

	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
	}
}

public class FishingReqGuildBattleMapRecord : BProtocolBase
{

	public delegate void ResFunc(FishingResGuildBattleMapRecord res);

	/// <summary>
	/// The battle UID is held as a 64-bit value, while the map IDs are a single string rather than
	/// a list.
	/// </summary>
	private BCryptInt64		__nBattleUID;
	public long	m_nBattleUID { get { return __nBattleUID.val; } set { __nBattleUID.val = value; } }
	private BCryptString		__strMapIDS;
	public string	m_strMapIDS { get { return __strMapIDS.val; } set { __strMapIDS.val = value; } }

	public FishingReqGuildBattleMapRecord()
	{
		__nBattleUID				= new BCryptInt64();
		__strMapIDS				= new BCryptString();
	}

	public FishingResGuildBattleMapRecord NewRes { get { return new FishingResGuildBattleMapRecord(); } }

	public override ushort PacketID()
	{
		return 0;
	}

	public void Set(FishingReqGuildBattleMapRecord v)
	{
		// Both fields are copied through v's getters before SetCrypt runs, so the wrappers hold
		// the new values when it is applied.
		__nBattleUID.val	= v.m_nBattleUID;
		__strMapIDS.val	= v.m_strMapIDS;

		// set encrypt
		if( IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__nBattleUID.SetCrypt();
		__strMapIDS.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		// The UID goes first as field 1 and the map IDs second as field 2; Read must keep this
		// order and numbering, and a failure on the UID stops before the string is written.
		if( !s.Write( __nBattleUID ,1 ) ) return false;
		if( !s.Write( __strMapIDS ,2 ) ) return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read( __nBattleUID ,1 ) ) return false;
		if( !s.Read( __strMapIDS ,2 ) ) return false;
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1",m_nBattleUID);
		json.SetField("m2",m_strMapIDS);
	}

	public override void Read(JSONObject json)
	{
		// The UID is taken from the long member .l so it keeps its full 64-bit range; the map IDs
		// come from .str.
		m_nBattleUID = json["m1"].l;
		m_strMapIDS = json["m2"].str;
	}
}

public class FishingResGuildBattleMapRecord : BProtocolBase
{
	/// <summary>
	/// Carries only the server's return code for the map-record request.
	/// </summary>
	private BCryptInt		__iReturnCode;
	public int	m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }

	public FishingResGuildBattleMapRecord()
	{
		__iReturnCode				= new BCryptInt();
	}

	public override ushort PacketID()
	{
		return 0;
	}

	public override int ReturnCode()
	{
		return m_iReturnCode;
	}

	public void Set(FishingResGuildBattleMapRecord v)
	{
		__iReturnCode.val	= v.m_iReturnCode;

		// set encrypt
		if( IsCrypt)
		{
			SetCrypt();
		}
	}
	
	public override void SetCrypt()
	{
		base.SetCrypt();

		__iReturnCode.SetCrypt();
	}
	
	public override bool Write(BProtocolStreamWrite s)
	{
		// Single field 1; the result of the stream write is passed straight back to the caller.
		if( !s.Write( __iReturnCode ,1 ) ) return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read( __iReturnCode ,1 ) ) return false;
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1",m_iReturnCode);
	}

	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
	}
}

public class FishingReqGuildBattleRewardList2 : BProtocolBase
{

	public delegate void ResFunc(FishingResGuildBattleRewardList2 res);

	/// <summary>
	/// Same two-field layout as the rank-list request further down: a 64-bit battle UID and an int
	/// league.
	/// </summary>
	private BCryptInt64		__nBattleUID;
	public long	m_nBattleUID { get { return __nBattleUID.val; } set { __nBattleUID.val = value; } }
	private BCryptInt		__iLeague;
	public int	m_iLeague { get { return __iLeague.val; } set { __iLeague.val = value; } }

	public FishingReqGuildBattleRewardList2()
	{
		__nBattleUID				= new BCryptInt64();
		__iLeague				= new BCryptInt();
	}

	public FishingResGuildBattleRewardList2 NewRes { get { return new FishingResGuildBattleRewardList2(); } }

	public override ushort PacketID()
	{
		return 0;
	}

	public void Set(FishingReqGuildBattleRewardList2 v)
	{
		// Copies the UID and then the league; SetCrypt runs only after both are in place.
		__nBattleUID.val	= v.m_nBattleUID;
		__iLeague.val	= v.m_iLeague;

		// set encrypt
		if( IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__nBattleUID.SetCrypt();
		__iLeague.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		// Writes UID as field 1 and league as field 2; if the UID write fails, the league is never
		// written.
		if( !s.Write( __nBattleUID ,1 ) ) return false;
		if( !s.Write( __iLeague ,2 ) ) return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		// Mirrors Write: a failed UID read returns false before the league is touched, leaving it
		// at its previous value.
		if( !s.Read( __nBattleUID ,1 ) ) return false;
		if( !s.Read( __iLeague ,2 ) ) return false;
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1",m_nBattleUID);
		json.SetField("m2",m_iLeague);
	}

	public override void Read(JSONObject json)
	{
		// UID comes from .l and league from .i, matching the 64-bit and 32-bit wrappers.
		m_nBattleUID = json["m1"].l;
		m_iLeague = json["m2"].i;
	}
}

public class FishingResGuildBattleRewardList2 : BProtocolBase
{
	/// <summary>
	/// Holds only the return code; no reward entries are decoded by this class.
	/// </summary>
	private BCryptInt		__iReturnCode;
	public int	m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }

	public FishingResGuildBattleRewardList2()
	{
		__iReturnCode				= new BCryptInt();
	}

	public override ushort PacketID()
	{
		return 0;
	}

	public override int ReturnCode()
	{
		return m_iReturnCode;
	}

	public void Set(FishingResGuildBattleRewardList2 v)
	{
		__iReturnCode.val	= v.m_iReturnCode;

		// set encrypt
		if( IsCrypt)
		{
			SetCrypt();
		}
	}
	
	public override void SetCrypt()
	{
		base.SetCrypt();

		__iReturnCode.SetCrypt();
	}
	
	public override bool Write(BProtocolStreamWrite s)
	{
		if( !s.Write( __iReturnCode ,1 ) ) return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read( __iReturnCode ,1 ) ) return false;
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1",m_iReturnCode);
	}

	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
	}
}
/// <summary>
/// One board entry with eight fields, used as the element type of the board response lists, whose
/// JSON handling calls this class's own Write and Read for each element.
/// </summary>
public class FishingGuildBoardData : BProtocolBase
{
	private BCryptInt64		__nHubUID;
	public long	m_nHubUID { get { return __nHubUID.val; } set { __nHubUID.val = value; } }
	private BCryptString		__strHubID;
	public string	m_strHubID { get { return __strHubID.val; } set { __strHubID.val = value; } }
	private BCryptString		__strContents;
	public string	m_strContents { get { return __strContents.val; } set { __strContents.val = value; } }
	private BCryptInt		__iGrade;
	public int	m_iGrade { get { return __iGrade.val; } set { __iGrade.val = value; } }
	private BCryptInt		__iLevel;
	public int	m_iLevel { get { return __iLevel.val; } set { __iLevel.val = value; } }
	private BCryptInt		__iIndex;
	public int	m_iIndex { get { return __iIndex.val; } set { __iIndex.val = value; } }
	/// <summary>
	/// The date is kept twice, as an int and as a string, and the two are copied and serialized as
	/// separate fields 7 and 8.
	/// </summary>
	private BCryptInt		__iDate;
	public int	m_iDate { get { return __iDate.val; } set { __iDate.val = value; } }
	private BCryptString		__strDate;
	public string	m_strDate { get { return __strDate.val; } set { __strDate.val = value; } }

	public FishingGuildBoardData()
	{
		__nHubUID				= new BCryptInt64();
		__strHubID				= new BCryptString();
		__strContents				= new BCryptString();
		__iGrade				= new BCryptInt();
		__iLevel				= new BCryptInt();
		__iIndex				= new BCryptInt();
		__iDate				= new BCryptInt();
		__strDate				= new BCryptString();
	}

	public override ushort PacketID()
	{
		return 0;
	}

	/// <summary>
	/// Copies all eight fields in declaration order through v's getters, then applies SetCrypt once
	/// at the end when IsCrypt is set.
	/// </summary>
	public void Set(FishingGuildBoardData v)
	{
		__nHubUID.val	= v.m_nHubUID;
		__strHubID.val	= v.m_strHubID;
		__strContents.val	= v.m_strContents;
		__iGrade.val	= v.m_iGrade;
		__iLevel.val	= v.m_iLevel;
		__iIndex.val	= v.m_iIndex;
		__iDate.val	= v.m_iDate;
		__strDate.val	= v.m_strDate;

		// set encrypt
		if( IsCrypt)
		{
			SetCrypt();
		}
	}

	/// <summary>
	/// Each of the eight wrappers gets SetCrypt; a new field must also be added here, as well as to
	/// the constructor, Set and both Write and Read pairs.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		__nHubUID.SetCrypt();
		__strHubID.SetCrypt();
		__strContents.SetCrypt();
		__iGrade.SetCrypt();
		__iLevel.SetCrypt();
		__iIndex.SetCrypt();
		__iDate.SetCrypt();
		__strDate.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		// Fields are written as numbers 1 through 8 in a fixed order; the first failure returns
		// false and leaves the rest unwritten.
		if( !s.Write( __nHubUID ,1 ) ) return false;
		if( !s.Write( __strHubID ,2 ) ) return false;
		if( !s.Write( __strContents ,3 ) ) return false;
		if( !s.Write( __iGrade ,4 ) ) return false;
		if( !s.Write( __iLevel ,5 ) ) return false;
		if( !s.Write( __iIndex ,6 ) ) return false;
		if( !s.Write( __iDate ,7 ) ) return false;
		if( !s.Write( __strDate ,8 ) ) return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		// Reads stop at the first failure: if field 4 fails, hub UID, hub ID and contents are
		// already filled while grade, level, index and both dates keep their previous values.
		if( !s.Read( __nHubUID ,1 ) ) return false;
		if( !s.Read( __strHubID ,2 ) ) return false;
		if( !s.Read( __strContents ,3 ) ) return false;
		if( !s.Read( __iGrade ,4 ) ) return false;
		if( !s.Read( __iLevel ,5 ) ) return false;
		if( !s.Read( __iIndex ,6 ) ) return false;
		if( !s.Read( __iDate ,7 ) ) return false;
		if( !s.Read( __strDate ,8 ) ) return false;
		return true;
	}

	public override void Write(JSONObject json)
	{
		// Keys "m1" to "m8" follow the same numbering as the stream fields, so one index
		// identifies a field in both formats.
		json.SetField("m1",m_nHubUID);
		json.SetField("m2",m_strHubID);
		json.SetField("m3",m_strContents);
		json.SetField("m4",m_iGrade);
		json.SetField("m5",m_iLevel);
		json.SetField("m6",m_iIndex);
		json.SetField("m7",m_iDate);
		json.SetField("m8",m_strDate);
	}

	public override void Read(JSONObject json)
	{
		// Ints come from .i, the UID from .l and text from .str; no presence or type check is made
		// on any key here.
		m_nHubUID = json["m1"].l;
		m_strHubID = json["m2"].str;
		m_strContents = json["m3"].str;
		m_iGrade = json["m4"].i;
		m_iLevel = json["m5"].i;
		m_iIndex = json["m6"].i;
		m_iDate = json["m7"].i;
		m_strDate = json["m8"].str;
	}
}

public class FishingReqGuildBoardRegist : BProtocolBase
{

	public delegate void ResFunc(FishingResGuildBoardRegist res);

	/// <summary>
	/// The only field is the text to register.
	/// </summary>
	private BCryptString		__strContents;
	public string	m_strContents { get { return __strContents.val; } set { __strContents.val = value; } }

	public FishingReqGuildBoardRegist()
	{
		__strContents				= new BCryptString();
	}

	public FishingResGuildBoardRegist NewRes { get { return new FishingResGuildBoardRegist(); } }

	public override ushort PacketID()
	{
		return 0;
	}

	public void Set(FishingReqGuildBoardRegist v)
	{
		// Copies the text through v's getter before SetCrypt is applied.
		__strContents.val	= v.m_strContents;

		// set encrypt
		if( IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__strContents.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		// The text is field 1; its write result is returned as is.
		if( !s.Write( __strContents ,1 ) ) return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read( __strContents ,1 ) ) return false;
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1",m_strContents);
	}

	public override void Read(JSONObject json)
	{
		m_strContents = json["m1"].str;
	}
}

public class FishingResGuildBoardRegist : BProtocolBase
{
	private BCryptInt		__iReturnCode;
	public int	m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	/// <summary>
	/// The list is exposed read-only, so callers change its contents rather than replace it, and it
	/// is created once in the constructor.
	/// </summary>
	private BCryptList<FishingGuildBoardData>	__listGuildBoard;
	public BCryptList<FishingGuildBoardData>	m_listGuildBoard { get { return __listGuildBoard; } }

	public FishingResGuildBoardRegist()
	{
		__iReturnCode				= new BCryptInt();
		__listGuildBoard				= new BCryptList<FishingGuildBoardData>();
	}

	public override ushort PacketID()
	{
		return 0;
	}

	public override int ReturnCode()
	{
		return m_iReturnCode;
	}

	public void Set(FishingResGuildBoardRegist v)
	{
		__iReturnCode.val	= v.m_iReturnCode;
		// The other instance's list is handed to the list's own Set instead of a direct reference
		// assignment.
		__listGuildBoard.Set(v.m_listGuildBoard);

		// set encrypt
		if( IsCrypt)
		{
			SetCrypt();
		}
	}
	
	public override void SetCrypt()
	{
		base.SetCrypt();

		__iReturnCode.SetCrypt();
		// SetCrypt is applied to the list wrapper as well as to the return code.
		__listGuildBoard.SetCrypt();
	}
	
	public override bool Write(BProtocolStreamWrite s)
	{
		if( !s.Write( __iReturnCode ,1 ) ) return false;
		// The list goes as field 2 after the return code, through WriteArray rather than the
		// single-value Write.
		if( !s.WriteArray( m_listGuildBoard ,2 ) ) return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read( __iReturnCode ,1 ) ) return false;
		// The return code must be read successfully before the list is attempted; a failure there
		// skips the list entirely.
		if( !s.ReadArray( m_listGuildBoard ,2 ) ) return false;
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1",m_iReturnCode);
		{
			// Each entry becomes its own JSON object, built by the entry's Write, and all of them
			// go into one array under "m2".
			JSONObject arr = JSONObject.arr;
			foreach( FishingGuildBoardData d in m_listGuildBoard)
			{
				JSONObject cj = JSONObject.obj;
				d.Write(cj);
				arr.Add(cj);
			}
			json.SetField("m2", arr);
			arr = null;
		}
	}

	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		// The list is filled only when "m2" is an array; any other type leaves it exactly as it
		// was.
		if( json["m2"].type == JSONObject.Type.ARRAY)
		{
			JSONObject arr = json["m2"];
			foreach( JSONObject cj in arr.list)
			{
				// Array items that are not objects are skipped, with an error logged when D.L is
				// true, so one bad item does not stop the rest.
				if( cj.type != JSONObject.Type.OBJECT)
				{
					if( D.L) Debug.LogError( "json is not object,"+cj.type);
					continue;
				}
				FishingGuildBoardData d = new FishingGuildBoardData();
				d.Read(cj);
				// Entries are appended to whatever the list already holds: a list with 2 entries
				// read from an array of 3 objects and 1 number ends with 5 entries.
				m_listGuildBoard.Add(d);
			}
		}
	}
}

public class FishingReqGuildBoardModify : BProtocolBase
{

	public delegate void ResFunc(FishingResGuildBoardModify res);

	/// <summary>
	/// Besides the text, the modify request names an entry by index and carries a type value.
	/// </summary>
	private BCryptInt		__iIndex;
	public int	m_iIndex { get { return __iIndex.val; } set { __iIndex.val = value; } }
	private BCryptInt		__iType;
	public int	m_iType { get { return __iType.val; } set { __iType.val = value; } }
	private BCryptString		__strContents;
	public string	m_strContents { get { return __strContents.val; } set { __strContents.val = value; } }

	public FishingReqGuildBoardModify()
	{
		__iIndex				= new BCryptInt();
		__iType				= new BCryptInt();
		__strContents				= new BCryptString();
	}

	public FishingResGuildBoardModify NewRes { get { return new FishingResGuildBoardModify(); } }

	public override ushort PacketID()
	{
		return 0;
	}

	public void Set(FishingReqGuildBoardModify v)
	{
		// Index, type and text are copied in that order before SetCrypt.
		__iIndex.val	= v.m_iIndex;
		__iType.val	= v.m_iType;
		__strContents.val	= v.m_strContents;

		// set encrypt
		if( IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__iIndex.SetCrypt();
		__iType.SetCrypt();
		__strContents.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		// Index is field 1, type 2 and text 3; Read uses the same numbers and order.
		if( !s.Write( __iIndex ,1 ) ) return false;
		if( !s.Write( __iType ,2 ) ) return false;
		if( !s.Write( __strContents ,3 ) ) return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read( __iIndex ,1 ) ) return false;
		if( !s.Read( __iType ,2 ) ) return false;
		if( !s.Read( __strContents ,3 ) ) return false;
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1",m_iIndex);
		json.SetField("m2",m_iType);
		json.SetField("m3",m_strContents);
	}

	public override void Read(JSONObject json)
	{
		// The two ints come from .i and the text from .str, with keys matching the stream numbers.
		m_iIndex = json["m1"].i;
		m_iType = json["m2"].i;
		m_strContents = json["m3"].str;
	}
}

public class FishingResGuildBoardModify : BProtocolBase
{
	private BCryptInt		__iReturnCode;
	public int	m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	/// <summary>
	/// Read-only list of board entries, filled the same way as in the register response.
	/// </summary>
	private BCryptList<FishingGuildBoardData>	__listGuildBoard;
	public BCryptList<FishingGuildBoardData>	m_listGuildBoard { get { return __listGuildBoard; } }

	public FishingResGuildBoardModify()
	{
		__iReturnCode				= new BCryptInt();
		__listGuildBoard				= new BCryptList<FishingGuildBoardData>();
	}

	public override ushort PacketID()
	{
		return 0;
	}

	public override int ReturnCode()
	{
		return m_iReturnCode;
	}

	public void Set(FishingResGuildBoardModify v)
	{
		__iReturnCode.val	= v.m_iReturnCode;
		__listGuildBoard.Set(v.m_listGuildBoard);

		// set encrypt
		if( IsCrypt)
		{
			SetCrypt();
		}
	}
	
	public override void SetCrypt()
	{
		base.SetCrypt();

		__iReturnCode.SetCrypt();
		__listGuildBoard.SetCrypt();
	}
	
	public override bool Write(BProtocolStreamWrite s)
	{
		if( !s.Write( __iReturnCode ,1 ) ) return false;
		// The entries follow the return code as field 2 and are written only if the return code
		// write succeeded.
		if( !s.WriteArray( m_listGuildBoard ,2 ) ) return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read( __iReturnCode ,1 ) ) return false;
		if( !s.ReadArray( m_listGuildBoard ,2 ) ) return false;
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1",m_iReturnCode);
		{
			JSONObject arr = JSONObject.arr;
			foreach( FishingGuildBoardData d in m_listGuildBoard)
			{
				JSONObject cj = JSONObject.obj;
				d.Write(cj);
				arr.Add(cj);
			}
			json.SetField("m2", arr);
			arr = null;
		}
	}

	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		// A missing or non-array "m2" leaves the list untouched, while the return code is still
		// set from "m1".
		if( json["m2"].type == JSONObject.Type.ARRAY)
		{
			JSONObject arr = json["m2"];
			foreach( JSONObject cj in arr.list)
			{
				if( cj.type != JSONObject.Type.OBJECT)
				{
					// Non-object items are reported, when D.L is true, and skipped; the loop moves
					// on to the next item.
					if( D.L) Debug.LogError( "json is not object,"+cj.type);
					continue;
				}
				FishingGuildBoardData d = new FishingGuildBoardData();
				d.Read(cj);
				// Each parsed entry is added to the end of the existing list.
				m_listGuildBoard.Add(d);
			}
		}
	}
}

public class FishingReqGuildBattleRankList : BProtocolBase
{

	public delegate void ResFunc(FishingResGuildBattleRankList res);

	/// <summary>
	/// The 64-bit UID and int league match the reward-list request's layout and field numbers.
	/// </summary>
	private BCryptInt64		__nBattleUID;
	public long	m_nBattleUID { get { return __nBattleUID.val; } set { __nBattleUID.val = value; } }
	private BCryptInt		__iLeague;
	public int	m_iLeague { get { return __iLeague.val; } set { __iLeague.val = value; } }

	public FishingReqGuildBattleRankList()
	{
		__nBattleUID				= new BCryptInt64();
		__iLeague				= new BCryptInt();
	}

	public FishingResGuildBattleRankList NewRes { get { return new FishingResGuildBattleRankList(); } }

	public override ushort PacketID()
	{
		return 0;
	}

	public void Set(FishingReqGuildBattleRankList v)
	{
		// Copies the UID and then the league; SetCrypt runs afterwards when IsCrypt is set.
		__nBattleUID.val	= v.m_nBattleUID;
		__iLeague.val	= v.m_iLeague;

		// set encrypt
		if( IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__nBattleUID.SetCrypt();
		__iLeague.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		// The UID is written first; if that fails the method returns before the league.
		if( !s.Write( __nBattleUID ,1 ) ) return false;
		if( !s.Write( __iLeague ,2 ) ) return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read( __nBattleUID ,1 ) ) return false;
		if( !s.Read( __iLeague ,2 ) ) return false;
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1",m_nBattleUID);
		json.SetField("m2",m_iLeague);
	}

	public override void Read(JSONObject json)
	{
		// The UID is read from .l, keeping its full 64-bit value, and the league from .i.
		m_nBattleUID = json["m1"].l;
		m_iLeague = json["m2"].i;
	}
}

public class FishingResGuildBattleRankList : BProtocolBase
{
	/// <summary>
	/// Only the return code is decoded; there are no rank entries in this class.
	/// </summary>
	private BCryptInt		__iReturnCode;
	public int	m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }

	public FishingResGuildBattleRankList()
	{
		__iReturnCode				= new BCryptInt();
	}

	public override ushort PacketID()
	{
		return 0;
	}

	public override int ReturnCode()
	{
		return m_iReturnCode;
	}

	public void Set(FishingResGuildBattleRankList v)
	{
		__iReturnCode.val	= v.m_iReturnCode;

		// set encrypt
		if( IsCrypt)
		{
			SetCrypt();
		}
	}
	
	public override void SetCrypt()
	{
		base.SetCrypt();

		__iReturnCode.SetCrypt();
	}
	
	public override bool Write(BProtocolStreamWrite s)
	{
		if( !s.Write( __iReturnCode ,1 ) ) return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if( !s.Read( __iReturnCode ,1 ) ) return false;
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1",m_iReturnCode);
	}

	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
	}
}

/// <summary>
/// Has no fields, like the battle-history request, so its stream and JSON forms carry no body.
/// </summary>
public class FishingReqFishLandingSuccess : BProtocolBase
{

	public delegate void ResFunc(FishingResFishLandingSuccess res);

	public FishingReqFishLandingSuccess()
	{
	}

	/// <summary>
	/// Each access yields a fresh FishingResFishLandingSuccess.
	/// </summary>
	public FishingResFishLandingSuccess NewRes { get { return new FishingResFishLandingSuccess(); } }

	public override ushort PacketID()
	{
		return 0;
	}

	/// <summary>
	/// There is nothing to copy; only the SetCrypt step runs when IsCrypt is set.
	/// </summary>
	public void Set(FishingReqFishLandingSuccess v)
	{
		// set encrypt
		if( IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
	}

	/// <summary>
	/// Nothing is written and the write always succeeds.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		return true;
	}

	public override void Write(JSONObject json)
	{

	}

	/// <summary>
	/// No keys are read, so any JSON object is accepted and nothing changes.
	/// </summary>
	public override void Read(JSONObject json)
	{
		
	}
}
