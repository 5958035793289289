/*
 * Fishing request and response messages, each of which keeps its values in BCrypt holder fields
 * and exposes them through m_ properties. Each message writes and reads those values in two forms:
 * a tagged binary stream through BProtocolStreamWrite and BProtocolStreamRead, and a JSONObject
 * whose keys are m plus the same tag number. A request names its reply type through NewRes and the
 * ResFunc delegate. In the pairs here, the reply id is one above the request id: 120/121, 122/123,
 * 124/125 and 126/127. Set copies values between instances and then repeats SetCrypt when IsCrypt
 * is true. For every class, the stream Write and Read must use the same tags in the same order.
 */
using UnityEngine;

/// <summary>
/// Reward reply carrying a return code, added cash, gold and experience, a new-mail flag and a list
/// of FishingItem entries. Its fields, tags and JSON keys match FishingResFishRewardGod one for
/// one, and only the packet id differs (119 here, 121 there). An edit to one layout is not carried
/// over to the other.
/// </summary>
public class FishingResFishRewardNamed : BProtocolBase 
{
	/// <summary>
	/// Named failure value for the return code. ReturnCode() hands m_iReturnCode to callers, who
	/// can compare it with this constant.
	/// </summary>
	public const int ReturnCode_Fail_DB					= -1;

	/// <summary>
	/// Each value sits in a BCrypt holder. The m_ properties read and write its val, while Set,
	/// SetCrypt and the stream methods work on the holders themselves.
	/// </summary>
	BCryptInt	__iReturnCode;
	BCryptInt	__iAddCash;
	BCryptInt	__iAddGold;
	BCryptInt	__iAddExp;
	BCryptBool	__bNewMail;
	/// <summary>
	/// The list holder is created once in the constructor and never replaced. Set copies into it,
	/// and JSON Read appends to it.
	/// </summary>
	BCryptList<FishingItem>	__listAddItem;


	/// <summary>
	/// Every holder is allocated here, so the properties, Set and the serializers can use them from
	/// the first call.
	/// </summary>
	public FishingResFishRewardNamed()
	{
		__iReturnCode	=  new BCryptInt();
		__iAddCash	=  new BCryptInt();
		__iAddGold	=  new BCryptInt();
		__iAddExp	=  new BCryptInt();
		__bNewMail	=  new BCryptBool();
		__listAddItem = new BCryptList<FishingItem>();
		
	}
  
	//------------------------------------------------------
	// Protocol Infomation
	//------------------------------------------------------
	public static ushort PACKET_ID  { get { return 119; } }
	
	/// <summary>
	/// These properties pass straight through to each holder's val. Reading or writing one does not
	/// call SetCrypt.
	/// </summary>
	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	public int m_iAddCash { get { return __iAddCash.val; } set { __iAddCash.val = value; } }
	public int m_iAddGold { get { return __iAddGold.val; } set { __iAddGold.val = value; } }
	public int m_iAddExp { get { return __iAddExp.val; } set { __iAddExp.val = value; } }
	public bool m_bNewMail { get { return __bNewMail.val; } set { __bNewMail.val = value; } }
	/// <summary>
	/// Getter only, so callers change the item list in place rather than assigning a new one.
	/// </summary>
	public BCryptList<FishingItem> m_listAddItem { get { return __listAddItem; } }

	
	//------------------------------------------------------
	// base override
	//------------------------------------------------------
	public override ushort PacketID() { return PACKET_ID; }
	/// <summary>
	/// Base-class hook for the server result. For example, a reply read with m1 = -1 returns -1,
	/// which equals ReturnCode_Fail_DB.
	/// </summary>
	public override int ReturnCode() { { return m_iReturnCode; } }
	
	/// <summary>
	/// Copies every value from v into this instance's own holders, and the list through its own
	/// Set. It then repeats SetCrypt when IsCrypt is true, so that step runs over the newly copied
	/// values. v must not be null, because its properties are read without a check.
	/// </summary>
	public void Set( FishingResFishRewardNamed v )
	{
		__iReturnCode.val = v.m_iReturnCode;
		__iAddCash.val = v.m_iAddCash;
		__iAddGold.val = v.m_iAddGold;
		__iAddExp.val = v.m_iAddExp;
		__bNewMail.val = v.m_bNewMail;
		__listAddItem.Set(v.m_listAddItem);
	
		
		if( IsCrypt == true ) SetCrypt();
	}
	
	/// <summary>
	/// The base part runs first, then each holder in declaration order. A new field needs a line
	/// here, in Set, and in both stream and both JSON methods; otherwise it is left out of that
	/// step.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__iAddCash.SetCrypt();
		__iAddGold.SetCrypt();
		__iAddExp.SetCrypt();
		__bNewMail.SetCrypt();
		__listAddItem.SetCrypt();
	}
	
	
	//------------------------------------------------------
	// STREAM
	//------------------------------------------------------
	public override bool Write(BProtocolStreamWrite s)
	{
		// Fields go out under tags 1 to 6 in fixed order. The first Write that returns false makes
		// this method return false at once, so the fields after it are not written.
		if( s.Write(__iReturnCode, 1) == false ) return false;
		if( s.Write(__iAddCash, 2) == false ) return false;
		if( s.Write(__iAddGold, 3) == false ) return false;
		if( s.Write(__iAddExp, 4) == false ) return false;
		if( s.Write(__bNewMail, 5) == false ) return false;
		// The whole item list goes out as one array under tag 6, and it is passed to WriteArray
		// even when empty.
		if( s.WriteArray<FishingItem>(m_listAddItem, 6) == false ) return false;
	
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		// Reading uses the same tags and order as Write. If one read fails, the fields before it
		// keep their new values and the fields after it keep their old ones.
		if( s.Read(__iReturnCode, 1) == false ) return false;
		if( s.Read(__iAddCash, 2) == false ) return false;
		if( s.Read(__iAddGold, 3) == false ) return false;
		if( s.Read(__iAddExp, 4) == false ) return false;
		if( s.Read(__bNewMail, 5) == false ) return false;
		// ReadArray gets the existing list object, not a new one, so items land in the same list
		// that m_listAddItem returns.
		if( s.ReadArray<FishingItem>(m_listAddItem, 6) == false ) return false;
	
		return true;
	}

	//------------------------------------------------------
	// JSON
	//------------------------------------------------------
	public override void Write(JSONObject json)
	{
		// Each JSON key is m plus the field's stream tag. For example, m_iAddGold at tag 3 is
		// written as m3.
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_iAddCash);
		json.SetField("m3", m_iAddGold);
		json.SetField("m4", m_iAddExp);
		json.SetField("m5", m_bNewMail);
		{
			// Each FishingItem writes itself into its own fresh object, and the objects are
			// appended in list order. The array is set under m6 even when the list is empty, which
			// gives an empty JSON array.
			JSONObject jsonArray = JSONObject.arr;
			foreach(FishingItem tableData in m_listAddItem) {
				JSONObject j = JSONObject.obj;
				tableData.Write(j);
				jsonArray.Add(j);
			}
			json.SetField("m6", jsonArray);
		}
	}
	
	public override void Read(JSONObject json)
	{
		// Scalars are read back with the accessor for their type: .i for the ints and .b for the
		// flag.
		m_iReturnCode = json["m1"].i;
		m_iAddCash = json["m2"].i;
		m_iAddGold = json["m3"].i;
		m_iAddExp = json["m4"].i;
		m_bNewMail = json["m5"].b;
		// Only an m6 value of ARRAY type is walked; any other type leaves the list as it is.
		// Parsed items are appended to whatever the list already holds, so reading into a reused
		// instance adds to its old items.
		if(json["m6"].type == JSONObject.Type.ARRAY) {
			JSONObject list = json["m6"];
			foreach(JSONObject tableData in list.list) {
				// Entries that are not objects are skipped rather than failing the whole read, and
				// the error is logged only when D.L is true. For example, an array of object,
				// number, object yields two items.
				if(tableData.type != JSONObject.Type.OBJECT) {
					if(D.L) Debug.LogError("json is not object," + tableData.type);
					continue;
				}
				FishingItem parseitem = new FishingItem();
				parseitem.Read(tableData);
				m_listAddItem.Add(parseitem);
			}
		};
	}
}


/// <summary>
/// Request sending three float values and a catch flag, answered by FishingResFishRewardGod.
/// </summary>
public class FishingReqFishRewardGod : BProtocolBase 
{
	BCryptFloat	__fMaxHp;
	BCryptFloat	__fCurHp;
	BCryptFloat	__fDecHp;
	BCryptBool	__bCatch;


	public FishingReqFishRewardGod()
	{
		__fMaxHp	=  new BCryptFloat();
		__fCurHp	=  new BCryptFloat();
		__fDecHp	=  new BCryptFloat();
		__bCatch	=  new BCryptBool();
		
	}
  
	//------------------------------------------------------
	// Protocol Infomation
	//------------------------------------------------------
	public static ushort PACKET_ID  { get { return 120; } }
	/// <summary>
	/// Each access builds a new, empty reply of the paired type, ready for the response to be read
	/// into.
	/// </summary>
	public FishingResFishRewardGod NewRes { get { return new FishingResFishRewardGod(); } }
	
	public float m_fMaxHp { get { return __fMaxHp.val; } set { __fMaxHp.val = value; } }
	public float m_fCurHp { get { return __fCurHp.val; } set { __fCurHp.val = value; } }
	public float m_fDecHp { get { return __fDecHp.val; } set { __fDecHp.val = value; } }
	public bool m_bCatch { get { return __bCatch.val; } set { __bCatch.val = value; } }

	
	// EVENT HANDLER ------------------------------------------------------
	
	public delegate void ResFunc( FishingResFishRewardGod res );
	
	//------------------------------------------------------
	// base override
	//------------------------------------------------------
	public override ushort PacketID() { return PACKET_ID; }
	
	/// <summary>
	/// Copies the three floats and the flag from v, then repeats SetCrypt when IsCrypt is true. v
	/// must not be null.
	/// </summary>
	public void Set( FishingReqFishRewardGod v )
	{
		__fMaxHp.val = v.m_fMaxHp;
		__fCurHp.val = v.m_fCurHp;
		__fDecHp.val = v.m_fDecHp;
		__bCatch.val = v.m_bCatch;
	
		
		if( IsCrypt == true ) SetCrypt();
	}
	
	/// <summary>
	/// Base first, then the four holders. A field added to this class needs a line here too.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		__fMaxHp.SetCrypt();
		__fCurHp.SetCrypt();
		__fDecHp.SetCrypt();
		__bCatch.SetCrypt();
	}
	
	
	//------------------------------------------------------
	// STREAM
	//------------------------------------------------------
	public override bool Write(BProtocolStreamWrite s)
	{
		// Tags here run from 2 to 5, and the JSON keys m2 to m5 use the same numbers. Read must
		// use these tags in this order, and the receiving side must agree on them.
		if( s.Write(__fMaxHp, 2) == false ) return false;
		if( s.Write(__fCurHp, 3) == false ) return false;
		if( s.Write(__fDecHp, 4) == false ) return false;
		if( s.Write(__bCatch, 5) == false ) return false;
	
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		// Mirrors Write's tags and order. A failed read returns false, and fields already read
		// keep their new values.
		if( s.Read(__fMaxHp, 2) == false ) return false;
		if( s.Read(__fCurHp, 3) == false ) return false;
		if( s.Read(__fDecHp, 4) == false ) return false;
		if( s.Read(__bCatch, 5) == false ) return false;
	
		return true;
	}

	//------------------------------------------------------
	// JSON
	//------------------------------------------------------
	public override void Write(JSONObject json)
	{
		// The floats are written as JSON numbers under the same numbering as the stream tags.
		json.SetField("m2", m_fMaxHp);
		json.SetField("m3", m_fCurHp);
		json.SetField("m4", m_fDecHp);
		json.SetField("m5", m_bCatch);
	}
	
	public override void Read(JSONObject json)
	{
		// Reads under the keys Write uses: .f for the three floats and .b for the flag.
		m_fMaxHp = json["m2"].f;
		m_fCurHp = json["m3"].f;
		m_fDecHp = json["m4"].f;
		m_bCatch = json["m5"].b;
	}
}


/// <summary>
/// Reply to FishingReqFishRewardGod, with the same six fields, stream tags and JSON keys as
/// FishingResFishRewardNamed.
/// </summary>
public class FishingResFishRewardGod : BProtocolBase 
{
	public const int ReturnCode_Fail_DB					= -1;

	BCryptInt	__iReturnCode;
	BCryptInt	__iAddCash;
	BCryptInt	__iAddGold;
	BCryptInt	__iAddExp;
	BCryptBool	__bNewMail;
	BCryptList<FishingItem>	__listAddItem;


	public FishingResFishRewardGod()
	{
		__iReturnCode	=  new BCryptInt();
		__iAddCash	=  new BCryptInt();
		__iAddGold	=  new BCryptInt();
		__iAddExp	=  new BCryptInt();
		__bNewMail	=  new BCryptBool();
		__listAddItem = new BCryptList<FishingItem>();
		
	}
  
	//------------------------------------------------------
	// Protocol Infomation
	//------------------------------------------------------
	public static ushort PACKET_ID  { get { return 121; } }
	
	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	public int m_iAddCash { get { return __iAddCash.val; } set { __iAddCash.val = value; } }
	public int m_iAddGold { get { return __iAddGold.val; } set { __iAddGold.val = value; } }
	public int m_iAddExp { get { return __iAddExp.val; } set { __iAddExp.val = value; } }
	public bool m_bNewMail { get { return __bNewMail.val; } set { __bNewMail.val = value; } }
	public BCryptList<FishingItem> m_listAddItem { get { return __listAddItem; } }

	
	//------------------------------------------------------
	// base override
	//------------------------------------------------------
	public override ushort PacketID() { return PACKET_ID; }
	/// <summary>
	/// Returns m_iReturnCode for base-class callers. A value of -1 matches ReturnCode_Fail_DB.
	/// </summary>
	public override int ReturnCode() { { return m_iReturnCode; } }
	
	/// <summary>
	/// Copies the five scalar values and the item list from v, then repeats SetCrypt when IsCrypt
	/// is true so it covers the new values.
	/// </summary>
	public void Set( FishingResFishRewardGod v )
	{
		__iReturnCode.val = v.m_iReturnCode;
		__iAddCash.val = v.m_iAddCash;
		__iAddGold.val = v.m_iAddGold;
		__iAddExp.val = v.m_iAddExp;
		__bNewMail.val = v.m_bNewMail;
		__listAddItem.Set(v.m_listAddItem);
	
		
		if( IsCrypt == true ) SetCrypt();
	}
	
	/// <summary>
	/// Base first, then every holder including the list. The set of holders here must match the set
	/// that Set copies.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__iAddCash.SetCrypt();
		__iAddGold.SetCrypt();
		__iAddExp.SetCrypt();
		__bNewMail.SetCrypt();
		__listAddItem.SetCrypt();
	}
	
	
	//------------------------------------------------------
	// STREAM
	//------------------------------------------------------
	public override bool Write(BProtocolStreamWrite s)
	{
		// Tags 1 to 6 in fixed order. The first failed write returns false and the remaining
		// fields are not written.
		if( s.Write(__iReturnCode, 1) == false ) return false;
		if( s.Write(__iAddCash, 2) == false ) return false;
		if( s.Write(__iAddGold, 3) == false ) return false;
		if( s.Write(__iAddExp, 4) == false ) return false;
		if( s.Write(__bNewMail, 5) == false ) return false;
		if( s.WriteArray<FishingItem>(m_listAddItem, 6) == false ) return false;
	
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		// Same tags and order as Write. A failure returns false, and the fields read before it
		// keep their new values.
		if( s.Read(__iReturnCode, 1) == false ) return false;
		if( s.Read(__iAddCash, 2) == false ) return false;
		if( s.Read(__iAddGold, 3) == false ) return false;
		if( s.Read(__iAddExp, 4) == false ) return false;
		if( s.Read(__bNewMail, 5) == false ) return false;
		if( s.ReadArray<FishingItem>(m_listAddItem, 6) == false ) return false;
	
		return true;
	}

	//------------------------------------------------------
	// JSON
	//------------------------------------------------------
	public override void Write(JSONObject json)
	{
		// Key numbers follow the stream tags, and the item list becomes a JSON array under m6 even
		// when it is empty.
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_iAddCash);
		json.SetField("m3", m_iAddGold);
		json.SetField("m4", m_iAddExp);
		json.SetField("m5", m_bNewMail);
		{
			JSONObject jsonArray = JSONObject.arr;
			foreach(FishingItem tableData in m_listAddItem) {
				JSONObject j = JSONObject.obj;
				tableData.Write(j);
				jsonArray.Add(j);
			}
			json.SetField("m6", jsonArray);
		}
	}
	
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		m_iAddCash = json["m2"].i;
		m_iAddGold = json["m3"].i;
		m_iAddExp = json["m4"].i;
		m_bNewMail = json["m5"].b;
		// A non-array m6 leaves the list unchanged. Parsed items are appended to existing ones,
		// and non-object entries are skipped.
		if(json["m6"].type == JSONObject.Type.ARRAY) {
			JSONObject list = json["m6"];
			foreach(JSONObject tableData in list.list) {
				if(tableData.type != JSONObject.Type.OBJECT) {
					if(D.L) Debug.LogError("json is not object," + tableData.type);
					continue;
				}
				FishingItem parseitem = new FishingItem();
				parseitem.Read(tableData);
				m_listAddItem.Add(parseitem);
			}
		};
	}
}


/// <summary>
/// Request carrying one product identifier string, answered by FishingResDailyPackage.
/// </summary>
public class FishingReqDailyPackage : BProtocolBase 
{
	BCryptString	__strProductID;


	public FishingReqDailyPackage()
	{
		__strProductID	=  new BCryptString();
		
	}
  
	//------------------------------------------------------
	// Protocol Infomation
	//------------------------------------------------------
	public static ushort PACKET_ID  { get { return 122; } }
	/// <summary>
	/// Returns a fresh, empty FishingResDailyPackage on every access.
	/// </summary>
	public FishingResDailyPackage NewRes { get { return new FishingResDailyPackage(); } }
	
	public string m_strProductID { get { return __strProductID.val; } set { __strProductID.val = value; } }

	
	// EVENT HANDLER ------------------------------------------------------
	
	public delegate void ResFunc( FishingResDailyPackage res );
	
	//------------------------------------------------------
	// base override
	//------------------------------------------------------
	public override ushort PacketID() { return PACKET_ID; }
	
	/// <summary>
	/// Copies the product id from v, then repeats SetCrypt when IsCrypt is true.
	/// </summary>
	public void Set( FishingReqDailyPackage v )
	{
		__strProductID.val = v.m_strProductID;
	
		
		if( IsCrypt == true ) SetCrypt();
	}
	
	public override void SetCrypt()
	{
		base.SetCrypt();
		__strProductID.SetCrypt();
	}
	
	
	//------------------------------------------------------
	// STREAM
	//------------------------------------------------------
	public override bool Write(BProtocolStreamWrite s)
	{
		// The product id is the only field, under tag 1, and Read expects it at the same tag.
		if( s.Write(__strProductID, 1) == false ) return false;
	
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if( s.Read(__strProductID, 1) == false ) return false;
	
		return true;
	}

	//------------------------------------------------------
	// JSON
	//------------------------------------------------------
	public override void Write(JSONObject json)
	{
		// The id is stored under key m1 and read back with .str.
		json.SetField("m1", m_strProductID);
	}
	
	public override void Read(JSONObject json)
	{
		m_strProductID = json["m1"].str;
	}
}


/// <summary>
/// Reply with a return code and m_iDailyStoreLeftCount, under tags and JSON keys 1 and 2.
/// </summary>
public class FishingResDailyPackage : BProtocolBase 
{
	public const int ReturnCode_Fail_DB					= -1;

	BCryptInt	__iReturnCode;
	BCryptInt	__iDailyStoreLeftCount;


	public FishingResDailyPackage()
	{
		__iReturnCode	=  new BCryptInt();
		__iDailyStoreLeftCount	=  new BCryptInt();
		
	}
  
	//------------------------------------------------------
	// Protocol Infomation
	//------------------------------------------------------
	public static ushort PACKET_ID  { get { return 123; } }
	
	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	public int m_iDailyStoreLeftCount { get { return __iDailyStoreLeftCount.val; } set { __iDailyStoreLeftCount.val = value; } }

	
	//------------------------------------------------------
	// base override
	//------------------------------------------------------
	public override ushort PacketID() { return PACKET_ID; }
	/// <summary>
	/// Returns m_iReturnCode, so a reply read with -1 reports ReturnCode_Fail_DB.
	/// </summary>
	public override int ReturnCode() { { return m_iReturnCode; } }
	
	/// <summary>
	/// Copies both ints from v, then repeats SetCrypt when IsCrypt is true.
	/// </summary>
	public void Set( FishingResDailyPackage v )
	{
		__iReturnCode.val = v.m_iReturnCode;
		__iDailyStoreLeftCount.val = v.m_iDailyStoreLeftCount;
	
		
		if( IsCrypt == true ) SetCrypt();
	}
	
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__iDailyStoreLeftCount.SetCrypt();
	}
	
	
	//------------------------------------------------------
	// STREAM
	//------------------------------------------------------
	public override bool Write(BProtocolStreamWrite s)
	{
		// Return code first, then the count. Stopping at the first failure leaves the count
		// unwritten if the code fails.
		if( s.Write(__iReturnCode, 1) == false ) return false;
		if( s.Write(__iDailyStoreLeftCount, 2) == false ) return false;
	
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		// Reads in the same order as Write. If the first read fails, the count keeps its previous
		// value.
		if( s.Read(__iReturnCode, 1) == false ) return false;
		if( s.Read(__iDailyStoreLeftCount, 2) == false ) return false;
	
		return true;
	}

	//------------------------------------------------------
	// JSON
	//------------------------------------------------------
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_iDailyStoreLeftCount);
	}
	
	/// <summary>
	/// Both keys are read with .i, in the same numbering as the stream tags.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		m_iDailyStoreLeftCount = json["m2"].i;
	}
}


/// <summary>
/// Request with no payload fields, answered by FishingResFeverStart. Only its packet id, 124, sets
/// it apart from FishingReqFeverSync.
/// </summary>
public class FishingReqFeverStart : BProtocolBase 
{


	public FishingReqFeverStart()
	{
		
	}
  
	//------------------------------------------------------
	// Protocol Infomation
	//------------------------------------------------------
	public static ushort PACKET_ID  { get { return 124; } }
	public FishingResFeverStart NewRes { get { return new FishingResFeverStart(); } }
	

	
	// EVENT HANDLER ------------------------------------------------------
	
	public delegate void ResFunc( FishingResFeverStart res );
	
	//------------------------------------------------------
	// base override
	//------------------------------------------------------
	public override ushort PacketID() { return PACKET_ID; }
	
	/// <summary>
	/// With no fields to copy, Set only repeats SetCrypt when IsCrypt is true.
	/// </summary>
	public void Set( FishingReqFeverStart v )
	{

	
		
		if( IsCrypt == true ) SetCrypt();
	}
	
	public override void SetCrypt()
	{
		base.SetCrypt();
	}
	
	
	//------------------------------------------------------
	// STREAM
	//------------------------------------------------------
	public override bool Write(BProtocolStreamWrite s)
	{
	
		// No fields are written, and the method always reports success.
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
	
		// No fields are read, so this always returns true without touching the stream.
		return true;
	}

	//------------------------------------------------------
	// JSON
	//------------------------------------------------------
	public override void Write(JSONObject json)
	{
	}
	
	/// <summary>
	/// Neither JSON method touches the object, so any keys it holds are ignored.
	/// </summary>
	public override void Read(JSONObject json)
	{
	}
}


/// <summary>
/// Reply carrying six ints, one string and one float under tags and JSON keys 1 to 8. It has no
/// return code field. FishingResFeverSync has the same layout under id 127.
/// </summary>
public class FishingResFeverStart : BProtocolBase 
{
	public const int ReturnCode_Fail_DB					= -1;

	/// <summary>
	/// The holders are declared in the same order as their stream tags 1 to 8.
	/// </summary>
	BCryptInt	__iCount;
	BCryptInt	__iTime;
	BCryptInt	__iStatus;
	BCryptString	__strBaseTime;
	BCryptInt	__iReset_time;
	BCryptInt	__iMax_time;
	BCryptInt	__iMax_Count;
	BCryptFloat	__fBonus_rate;


	public FishingResFeverStart()
	{
		__iCount	=  new BCryptInt();
		__iTime	=  new BCryptInt();
		__iStatus	=  new BCryptInt();
		__strBaseTime	=  new BCryptString();
		__iReset_time	=  new BCryptInt();
		__iMax_time	=  new BCryptInt();
		__iMax_Count	=  new BCryptInt();
		__fBonus_rate	=  new BCryptFloat();
		
	}
  
	//------------------------------------------------------
	// Protocol Infomation
	//------------------------------------------------------
	public static ushort PACKET_ID  { get { return 125; } }
	
	public int m_iCount { get { return __iCount.val; } set { __iCount.val = value; } }
	public int m_iTime { get { return __iTime.val; } set { __iTime.val = value; } }
	public int m_iStatus { get { return __iStatus.val; } set { __iStatus.val = value; } }
	public string m_strBaseTime { get { return __strBaseTime.val; } set { __strBaseTime.val = value; } }
	public int m_iReset_time { get { return __iReset_time.val; } set { __iReset_time.val = value; } }
	public int m_iMax_time { get { return __iMax_time.val; } set { __iMax_time.val = value; } }
	public int m_iMax_Count { get { return __iMax_Count.val; } set { __iMax_Count.val = value; } }
	public float m_fBonus_rate { get { return __fBonus_rate.val; } set { __fBonus_rate.val = value; } }

	
	//------------------------------------------------------
	// base override
	//------------------------------------------------------
	public override ushort PacketID() { return PACKET_ID; }
	
	/// <summary>
	/// Copies all eight values from v, the string included, then repeats SetCrypt when IsCrypt is
	/// true.
	/// </summary>
	public void Set( FishingResFeverStart v )
	{
		__iCount.val = v.m_iCount;
		__iTime.val = v.m_iTime;
		__iStatus.val = v.m_iStatus;
		__strBaseTime.val = v.m_strBaseTime;
		__iReset_time.val = v.m_iReset_time;
		__iMax_time.val = v.m_iMax_time;
		__iMax_Count.val = v.m_iMax_Count;
		__fBonus_rate.val = v.m_fBonus_rate;
	
		
		if( IsCrypt == true ) SetCrypt();
	}
	
	/// <summary>
	/// Base first, then all eight holders. The list must match the fields Set copies.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iCount.SetCrypt();
		__iTime.SetCrypt();
		__iStatus.SetCrypt();
		__strBaseTime.SetCrypt();
		__iReset_time.SetCrypt();
		__iMax_time.SetCrypt();
		__iMax_Count.SetCrypt();
		__fBonus_rate.SetCrypt();
	}
	
	
	//------------------------------------------------------
	// STREAM
	//------------------------------------------------------
	public override bool Write(BProtocolStreamWrite s)
	{
		// The string sits at tag 4, between the ints, and Read must follow the same sequence. The
		// first failed write stops the method with false.
		if( s.Write(__iCount, 1) == false ) return false;
		if( s.Write(__iTime, 2) == false ) return false;
		if( s.Write(__iStatus, 3) == false ) return false;
		if( s.Write(__strBaseTime, 4) == false ) return false;
		if( s.Write(__iReset_time, 5) == false ) return false;
		if( s.Write(__iMax_time, 6) == false ) return false;
		if( s.Write(__iMax_Count, 7) == false ) return false;
		if( s.Write(__fBonus_rate, 8) == false ) return false;
	
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		// Same tags and order as Write. On a failure, the fields before it keep their new values
		// and the rest keep their old ones.
		if( s.Read(__iCount, 1) == false ) return false;
		if( s.Read(__iTime, 2) == false ) return false;
		if( s.Read(__iStatus, 3) == false ) return false;
		if( s.Read(__strBaseTime, 4) == false ) return false;
		if( s.Read(__iReset_time, 5) == false ) return false;
		if( s.Read(__iMax_time, 6) == false ) return false;
		if( s.Read(__iMax_Count, 7) == false ) return false;
		if( s.Read(__fBonus_rate, 8) == false ) return false;
	
		return true;
	}

	//------------------------------------------------------
	// JSON
	//------------------------------------------------------
	public override void Write(JSONObject json)
	{
		// Keys m1 to m8 follow the stream tags, and the string at m4 and the float at m8 keep
		// their JSON types.
		json.SetField("m1", m_iCount);
		json.SetField("m2", m_iTime);
		json.SetField("m3", m_iStatus);
		json.SetField("m4", m_strBaseTime);
		json.SetField("m5", m_iReset_time);
		json.SetField("m6", m_iMax_time);
		json.SetField("m7", m_iMax_Count);
		json.SetField("m8", m_fBonus_rate);
	}
	
	public override void Read(JSONObject json)
	{
		// Each key is read with the accessor for its type: .str for m4, .f for m8 and .i for the
		// rest.
		m_iCount = json["m1"].i;
		m_iTime = json["m2"].i;
		m_iStatus = json["m3"].i;
		m_strBaseTime = json["m4"].str;
		m_iReset_time = json["m5"].i;
		m_iMax_time = json["m6"].i;
		m_iMax_Count = json["m7"].i;
		m_fBonus_rate = json["m8"].f;
	}
}


/// <summary>
/// Request with no payload fields, answered by FishingResFeverSync with packet id 127.
/// </summary>
public class FishingReqFeverSync : BProtocolBase 
{


	public FishingReqFeverSync()
	{
		
	}
  
	//------------------------------------------------------
	// Protocol Infomation
	//------------------------------------------------------
	public static ushort PACKET_ID  { get { return 126; } }
	public FishingResFeverSync NewRes { get { return new FishingResFeverSync(); } }
	

	
	// EVENT HANDLER ------------------------------------------------------
	
	public delegate void ResFunc( FishingResFeverSync res );
	
	//------------------------------------------------------
	// base override
	//------------------------------------------------------
	public override ushort PacketID() { return PACKET_ID; }
	
	/// <summary>
	/// Nothing to copy, so Set only repeats SetCrypt when IsCrypt is true.
	/// </summary>
	public void Set( FishingReqFeverSync v )
	{

	
		
		if( IsCrypt == true ) SetCrypt();
	}
	
	public override void SetCrypt()
	{
		base.SetCrypt();
	}
	
	
	//------------------------------------------------------
	// STREAM
	//------------------------------------------------------
	public override bool Write(BProtocolStreamWrite s)
	{
	
		// Writes nothing and always succeeds.
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
	
		// Reads nothing and always succeeds.
		return true;
	}

	//------------------------------------------------------
	// JSON
	//------------------------------------------------------
	public override void Write(JSONObject json)
	{
	}
	
	/// <summary>
	/// The JSON methods touch no keys.
	/// </summary>
	public override void Read(JSONObject json)
	{
	}
}


/// <summary>
/// Same eight fields, tags and JSON keys as FishingResFeverStart, under packet id 127.
/// </summary>
public class FishingResFeverSync : BProtocolBase 
{
	public const int ReturnCode_Fail_DB					= -1;

	BCryptInt	__iCount;
	BCryptInt	__iTime;
	BCryptInt	__iStatus;
	BCryptString	__strBaseTime;
	BCryptInt	__iReset_time;
	BCryptInt	__iMax_time;
	BCryptInt	__iMax_Count;
	BCryptFloat	__fBonus_rate;


	public FishingResFeverSync()
	{
		__iCount	=  new BCryptInt();
		__iTime	=  new BCryptInt();
		__iStatus	=  new BCryptInt();
		__strBaseTime	=  new BCryptString();
		__iReset_time	=  new BCryptInt();
		__iMax_time	=  new BCryptInt();
		__iMax_Count	=  new BCryptInt();
		__fBonus_rate	=  new BCryptFloat();
		
	}
  
	//------------------------------------------------------
	// Protocol Infomation
	//------------------------------------------------------
	public static ushort PACKET_ID  { get { return 127; } }
	
	public int m_iCount { get { return __iCount.val; } set { __iCount.val = value; } }
	public int m_iTime { get { return __iTime.val; } set { __iTime.val = value; } }
	public int m_iStatus { get { return __iStatus.val; } set { __iStatus.val = value; } }
	public string m_strBaseTime { get { return __strBaseTime.val; } set { __strBaseTime.val = value; } }
	public int m_iReset_time { get { return __iReset_time.val; } set { __iReset_time.val = value; } }
	public int m_iMax_time { get { return __iMax_time.val; } set { __iMax_time.val = value; } }
	public int m_iMax_Count { get { return __iMax_Count.val; } set { __iMax_Count.val = value; } }
	public float m_fBonus_rate { get { return __fBonus_rate.val; } set { __fBonus_rate.val = value; } }

	
	//------------------------------------------------------
	// base override
	//------------------------------------------------------
	public override ushort PacketID() { return PACKET_ID; }
	
	/// <summary>
	/// Copies all eight values from v, then repeats SetCrypt when IsCrypt is true.
	/// </summary>
	public void Set( FishingResFeverSync v )
	{
		__iCount.val = v.m_iCount;
		__iTime.val = v.m_iTime;
		__iStatus.val = v.m_iStatus;
		__strBaseTime.val = v.m_strBaseTime;
		__iReset_time.val = v.m_iReset_time;
		__iMax_time.val = v.m_iMax_time;
		__iMax_Count.val = v.m_iMax_Count;
		__fBonus_rate.val = v.m_fBonus_rate;
	
		
		if( IsCrypt == true ) SetCrypt();
	}
	
	/// <summary>
	/// Base first, then the eight holders in declaration order.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iCount.SetCrypt();
		__iTime.SetCrypt();
		__iStatus.SetCrypt();
		__strBaseTime.SetCrypt();
		__iReset_time.SetCrypt();
		__iMax_time.SetCrypt();
		__iMax_Count.SetCrypt();
		__fBonus_rate.SetCrypt();
	}
	
	
	//------------------------------------------------------
	// STREAM
	//------------------------------------------------------
	public override bool Write(BProtocolStreamWrite s)
	{
		// Tags 1 to 8, with the string at 4, and the first failed write returns false.
		if( s.Write(__iCount, 1) == false ) return false;
		if( s.Write(__iTime, 2) == false ) return false;
		if( s.Write(__iStatus, 3) == false ) return false;
		if( s.Write(__strBaseTime, 4) == false ) return false;
		if( s.Write(__iReset_time, 5) == false ) return false;
		if( s.Write(__iMax_time, 6) == false ) return false;
		if( s.Write(__iMax_Count, 7) == false ) return false;
		if( s.Write(__fBonus_rate, 8) == false ) return false;
	
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		// Mirrors Write. Fields read before a failure keep their new values.
		if( s.Read(__iCount, 1) == false ) return false;
		if( s.Read(__iTime, 2) == false ) return false;
		if( s.Read(__iStatus, 3) == false ) return false;
		if( s.Read(__strBaseTime, 4) == false ) return false;
		if( s.Read(__iReset_time, 5) == false ) return false;
		if( s.Read(__iMax_time, 6) == false ) return false;
		if( s.Read(__iMax_Count, 7) == false ) return false;
		if( s.Read(__fBonus_rate, 8) == false ) return false;
	
		return true;
	}

	//------------------------------------------------------
	// JSON
	//------------------------------------------------------
	public override void Write(JSONObject json)
	{
		// Key numbering follows the stream tags.
		json.SetField("m1", m_iCount);
		json.SetField("m2", m_iTime);
		json.SetField("m3", m_iStatus);
		json.SetField("m4", m_strBaseTime);
		json.SetField("m5", m_iReset_time);
		json.SetField("m6", m_iMax_time);
		json.SetField("m7", m_iMax_Count);
		json.SetField("m8", m_fBonus_rate);
	}
	
	public override void Read(JSONObject json)
	{
		// .str for m4, .f for m8 and .i for the other keys.
		m_iCount = json["m1"].i;
		m_iTime = json["m2"].i;
		m_iStatus = json["m3"].i;
		m_strBaseTime = json["m4"].str;
		m_iReset_time = json["m5"].i;
		m_iMax_time = json["m6"].i;
		m_iMax_Count = json["m7"].i;
		m_fBonus_rate = json["m8"].f;
	}
}

/// <summary>
/// Request naming a fishbook entry by a string id and a reward grade int, under tags and JSON keys
/// 1 and 2. Its reply type is FishingResFishBookReward.
/// </summary>
public class FishingReqFishBookReward : BProtocolBase 
{
	BCryptString	__strFishbookID;
	BCryptInt	__iRewardGrade;


	public FishingReqFishBookReward()
	{
		__strFishbookID	=  new BCryptString();
		__iRewardGrade	=  new BCryptInt();
		
	}
  
	//------------------------------------------------------
	// Protocol Infomation
	//------------------------------------------------------
	public static ushort PACKET_ID  { get { return 128; } }
	/// <summary>
	/// Each access returns a new, empty FishingResFishBookReward.
	/// </summary>
	public FishingResFishBookReward NewRes { get { return new FishingResFishBookReward(); } }
	
	public string m_strFishbookID { get { return __strFishbookID.val; } set { __strFishbookID.val = value; } }
	public int m_iRewardGrade { get { return __iRewardGrade.val; } set { __iRewardGrade.val = value; } }

	
	// EVENT HANDLER ------------------------------------------------------
	
	public delegate void ResFunc( FishingResFishBookReward res );
	
	//------------------------------------------------------
	// base override
	//------------------------------------------------------
	public override ushort PacketID() { return PACKET_ID; }
	
	/// <summary>
	/// Copies the id and grade from v, then repeats SetCrypt when IsCrypt is true.
	/// </summary>
	public void Set( FishingReqFishBookReward v )
	{
		__strFishbookID.val = v.m_strFishbookID;
		__iRewardGrade.val = v.m_iRewardGrade;
	
		
		if( IsCrypt == true ) SetCrypt();
	}
	
	/// <summary>
	/// Base first, then both holders.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		__strFishbookID.SetCrypt();
		__iRewardGrade.SetCrypt();
	}
	
	
	//------------------------------------------------------
	// STREAM
	//------------------------------------------------------
	public override bool Write(BProtocolStreamWrite s)
	{
		// The string id comes first, then the grade. A failed write stops the method before the
		// grade is written.
		if( s.Write(__strFishbookID, 1) == false ) return false;
		if( s.Write(__iRewardGrade, 2) == false ) return false;
	
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		// Same tags and order as Write. If the id read fails, the grade keeps its old value.
		if( s.Read(__strFishbookID, 1) == false ) return false;
		if( s.Read(__iRewardGrade, 2) == false ) return false;
	
		return true;
	}

	//------------------------------------------------------
	// JSON
	//------------------------------------------------------
	public override void Write(JSONObject json)
	{
		// Keys m1 and m2 match the stream tags.
		json.SetField("m1", m_strFishbookID);
		json.SetField("m2", m_iRewardGrade);
	}
	
	public override void Read(JSONObject json)
	{
		// Mirrors Write: m1 is read as a string and m2 as an int.
		m_strFishbookID = json["m1"].str;
		m_iRewardGrade = json["m2"].i;
	}
}
