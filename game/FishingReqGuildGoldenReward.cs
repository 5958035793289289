/*
 * Defines the request and response pair for a guild golden reward exchange. The request carries no
 * data: its binary and JSON serializers write and read nothing, and NewRes hands out a new
 * response object to fill. The response holds a return code, added cash, gold and experience, two
 * mail flags, a list of dropped items and a finish flag. Each of these is kept inside a BCrypt
 * wrapper and exposed through a plain-typed property. Binary and JSON serialization walk the same
 * eight fields in the same order, numbered 1 to 8 as stream tags and "m1" to "m8" as JSON keys.
 */
using UnityEngine;

public class FishingReqGuildGoldenReward : BProtocolBase
{

	public FishingReqGuildGoldenReward()
	{
	}

	/// <summary>
	/// Each access builds a new, empty response, so callers should keep the returned instance
	/// rather than read the property again.
	/// </summary>
	public FishingResGuildGoldenReward NewRes{ get{ return new FishingResGuildGoldenReward(); }}


	/// <summary>
	/// Callback shape for handlers that receive the parsed FishingResGuildGoldenReward.
	/// </summary>
	public delegate void ResFunc( FishingResGuildGoldenReward res );
	public override ushort PacketID(){
		return 0;
	}
	public void Set(FishingReqGuildGoldenReward v){ 
		if( IsCrypt ){ SetCrypt(); }
	}
	public override void SetCrypt(){
		base.SetCrypt();
	}
	/// <summary>
	/// With no fields to send, both binary directions report success without touching the stream.
	/// </summary>
	public override bool Write( BProtocolStreamWrite s ){
		return true;
	}
	public override bool Read( BProtocolStreamRead s ){
		return true;
	}
	public override void Write(JSONObject json){ 
	}
	public override void Read(JSONObject json){ 
	}

}

public class FishingResGuildGoldenReward : BProtocolBase
{
	/// <summary>
	/// Compared against m_iReturnCode through ReturnCode(). In FishingResGuildGoldenTry the same -1
	/// is ReturnCode_Fail_NotLogin, so a code only has meaning for its own response type.
	/// </summary>
	public const int ReturnCode_Fail_DB = -1;

	BCryptInt __iReturnCode;
	BCryptInt __iAddCash;
	BCryptInt __iAddGold;
	BCryptInt __iAddExp;
	BCryptBool __bNewMail;
	BCryptBool __bNewMailPearl;
	BCryptList<FishingItem> __listDropItems;
	BCryptBool __isFinish;

	public FishingResGuildGoldenReward()
	{
		__iReturnCode = new BCryptInt();
		__iAddCash = new BCryptInt();
		__iAddGold = new BCryptInt();
		__iAddExp = new BCryptInt();
		__bNewMail = new BCryptBool();
		__bNewMailPearl = new BCryptBool();
		__listDropItems = new BCryptList<FishingItem>();
		__isFinish = new BCryptBool();
	}

	public int m_iReturnCode{ get { return __iReturnCode.val; } set { __iReturnCode.val = value; }}
	public int m_iAddCash{ get { return __iAddCash.val; } set { __iAddCash.val = value; }}
	public int m_iAddGold{ get { return __iAddGold.val; } set { __iAddGold.val = value; }}
	public int m_iAddExp{ get { return __iAddExp.val; } set { __iAddExp.val = value; }}
	public bool m_bNewMail{ get { return __bNewMail.val; } set { __bNewMail.val = value; }}
	public bool m_bNewMailPearl{ get { return __bNewMailPearl.val; } set { __bNewMailPearl.val = value; }}
	/// <summary>
	/// The list has no setter, so its contents are changed in place. Set, ReadArray and JSON Read
	/// all fill this same instance.
	/// </summary>
	public BCryptList<FishingItem> m_listDropItems{ get { return __listDropItems; }}
	public bool m_isFinish{ get { return __isFinish.val; } set { __isFinish.val = value; }}
	public override ushort PacketID(){
		return 0;
	}
	public override int ReturnCode(){ return m_iReturnCode; }
	/// <summary>
	/// Copies every field from v, including the drop list through the wrapper's own Set. When
	/// IsCrypt is set, it then reapplies SetCrypt so the newly assigned values pass through it as
	/// well.
	/// </summary>
	public void Set(FishingResGuildGoldenReward v){ 
		__iReturnCode.val = v.m_iReturnCode; 
		__iAddCash.val = v.m_iAddCash; 
		__iAddGold.val = v.m_iAddGold; 
		__iAddExp.val = v.m_iAddExp; 
		__bNewMail.val = v.m_bNewMail; 
		__bNewMailPearl.val = v.m_bNewMailPearl; 
		__listDropItems.Set(v.m_listDropItems); 
		__isFinish.val = v.m_isFinish; 
		if( IsCrypt ){ SetCrypt(); }
	}
	public override void SetCrypt(){
		base.SetCrypt();
		__iReturnCode.SetCrypt(); 
		__iAddCash.SetCrypt(); 
		__iAddGold.SetCrypt(); 
		__iAddExp.SetCrypt(); 
		__bNewMail.SetCrypt(); 
		__bNewMailPearl.SetCrypt(); 
		__listDropItems.SetCrypt(); 
		__isFinish.SetCrypt(); 
	}
	/// <summary>
	/// Tags 1 to 8 must match those in Read one for one. A new field needs the next free tag in
	/// both methods plus a matching JSON key. The first write that fails stops the method with
	/// false, and the remaining fields are not written.
	/// </summary>
	public override bool Write( BProtocolStreamWrite s ){
		if( false == s.Write(__iReturnCode, 1) ){ return false; }
		if( false == s.Write(__iAddCash, 2) ){ return false; }
		if( false == s.Write(__iAddGold, 3) ){ return false; }
		if( false == s.Write(__iAddExp, 4) ){ return false; }
		if( false == s.Write(__bNewMail, 5) ){ return false; }
		if( false == s.Write(__bNewMailPearl, 6) ){ return false; }
		if( false == s.WriteArray<FishingItem>( m_listDropItems, 7 ) ){ return false; }
		if( false == s.Write(__isFinish, 8) ){ return false; }
		return true;
	}
	/// <summary>
	/// If a read fails, fields before the failing tag already hold their new values and fields
	/// after it keep their old ones.
	/// </summary>
	public override bool Read( BProtocolStreamRead s ){
		if( false == s.Read(__iReturnCode, 1) ){ return false; }
		if( false == s.Read(__iAddCash, 2) ){ return false; }
		if( false == s.Read(__iAddGold, 3) ){ return false; }
		if( false == s.Read(__iAddExp, 4) ){ return false; }
		if( false == s.Read(__bNewMail, 5) ){ return false; }
		if( false == s.Read(__bNewMailPearl, 6) ){ return false; }
		if( false == s.ReadArray<FishingItem>( m_listDropItems, 7 ) ){ return false; }
		if( false == s.Read(__isFinish, 8) ){ return false; }
		return true;
	}
	public override void Write(JSONObject json){ 
		json.SetField("m1", m_iReturnCode );
		json.SetField("m2", m_iAddCash );
		json.SetField("m3", m_iAddGold );
		json.SetField("m4", m_iAddExp );
		json.SetField("m5", m_bNewMail );
		json.SetField("m6", m_bNewMailPearl );
		// Each item writes itself into its own JSON object, and those objects are collected into
		// one array under "m7".
		JSONObject json_m_listDropItems = JSONObject.arr; 
		foreach( var cs in m_listDropItems ){ 
			JSONObject cs_json = JSONObject.obj; cs.Write(cs_json); 
			json_m_listDropItems.Add(cs_json); 
		} 
		json.SetField("m7", json_m_listDropItems );
		json.SetField("m8", m_isFinish );
	}
	public override void Read(JSONObject json){ 
		m_iReturnCode = json["m1"].i; 
		m_iAddCash = json["m2"].i; 
		m_iAddGold = json["m3"].i; 
		m_iAddExp = json["m4"].i; 
		m_bNewMail = json["m5"].b; 
		m_bNewMailPearl = json["m6"].b; 
		// A missing or non-array "m7" leaves the list as it was. Otherwise items are appended to
		// whatever the list already holds, so reading into a reused object accumulates entries.
		// Elements that are not objects are skipped, and an error is logged only when D.L is true.
		if( json["m7"].type == JSONObject.Type.ARRAY ){
			for(int ii_7 =0; ii_7 < json["m7"].Count ; ++ii_7){
				if( json["m7"][ii_7].type != JSONObject.Type.OBJECT ) { if( D.L ) Debug.LogError("json is not object,"   + json["m7"][ii_7].type) ; continue; }
				FishingItem tempvalue = new FishingItem();
				tempvalue.Read( json["m7"][ii_7] );
				m_listDropItems.Add( tempvalue );
			}
		}
		m_isFinish = json["m8"].b; 
	}

}
