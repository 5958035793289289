/*
 * Defines the request and response for one guild golden fishing attempt. The request sends a map
 * ID, the equipment in use, the energy to consume, a night flag and a difficulty. The response
 * returns a return code and the fish with its HP, length, grade and flee distance. It also returns
 * reward values alongside matching "Before" values, an equipment item list and a dropped item
 * list. Every scalar sits in a BCrypt wrapper and the equipment in a FishingEquipment object, each
 * exposed through a property. Binary Write/Read and JSON Write/Read visit the fields in one fixed
 * order, with tag n paired with key "mn", so all four methods must be changed together.
 */
using UnityEngine;

public class FishingReqGuildGoldenTry : BProtocolBase
{
	BCryptString __strMapID;
	FishingEquipment __equipment;
	BCryptInt __iConsumeEnergy;
	BCryptBool __bNight;
	BCryptInt __iDifficulty;

	public FishingReqGuildGoldenTry()
	{
		__strMapID = new BCryptString();
		__equipment = new FishingEquipment();
		__iConsumeEnergy = new BCryptInt();
		__bNight = new BCryptBool();
		__iDifficulty = new BCryptInt();
	}

	/// <summary>
	/// Builds a new, empty response on every access.
	/// </summary>
	public FishingResGuildGoldenTry NewRes{ get{ return new FishingResGuildGoldenTry(); }}

	public string m_strMapID{ get { return __strMapID.val; } set { __strMapID.val = value; }}
	/// <summary>
	/// Read-only reference; replace its contents through m_equipment_Set.
	/// </summary>
	public FishingEquipment m_equipment{ get { return __equipment; }}
	public int m_iConsumeEnergy{ get { return __iConsumeEnergy.val; } set { __iConsumeEnergy.val = value; }}
	public bool m_bNight{ get { return __bNight.val; } set { __bNight.val = value; }}
	public int m_iDifficulty{ get { return __iDifficulty.val; } set { __iDifficulty.val = value; }}

	/// <summary>
	/// Callback type for handlers that receive the parsed FishingResGuildGoldenTry.
	/// </summary>
	public delegate void ResFunc( FishingResGuildGoldenTry res );
	public override ushort PacketID(){
		return 0;
	}
	/// <summary>
	/// Copies the scalar fields, and copies v's equipment into the held FishingEquipment through
	/// its Set. It then reapplies SetCrypt when IsCrypt is set.
	/// </summary>
	public void Set(FishingReqGuildGoldenTry v){ 
		__strMapID.val = v.m_strMapID; 
		__equipment.Set(v.m_equipment); 
		__iConsumeEnergy.val = v.m_iConsumeEnergy; 
		__bNight.val = v.m_bNight; 
		__iDifficulty.val = v.m_iDifficulty; 
		if( IsCrypt ){ SetCrypt(); }
	}
	/// <summary>
	/// Copies v into the existing equipment object instead of swapping the reference, so
	/// m_equipment still returns the same instance afterwards.
	/// </summary>
	public void m_equipment_Set(FishingEquipment v){ __equipment.Set(v); }
	/// <summary>
	/// Calls the base first, then each wrapper, including the nested equipment, which has its own
	/// SetCrypt.
	/// </summary>
	public override void SetCrypt(){
		base.SetCrypt();
		__strMapID.SetCrypt(); 
		__equipment.SetCrypt(); 
		__iConsumeEnergy.SetCrypt(); 
		__bNight.SetCrypt(); 
		__iDifficulty.SetCrypt(); 
	}
	public override bool Write( BProtocolStreamWrite s ){
		if( false == s.Write(__strMapID, 1) ){ return false; }
		// The equipment goes out as a nested class under tag 2 through WriteClass rather than as a
		// scalar; Read must use ReadClass with the same tag.
		if( false == s.WriteClass<FishingEquipment>( m_equipment, 2 ) ){ return false; }
		if( false == s.Write(__iConsumeEnergy, 3) ){ return false; }
		if( false == s.Write(__bNight, 4) ){ return false; }
		if( false == s.Write(__iDifficulty, 5) ){ return false; }
		return true;
	}
	/// <summary>
	/// Stops at the first field the stream cannot supply and returns false. Fields read before that
	/// point are already overwritten.
	/// </summary>
	public override bool Read( BProtocolStreamRead s ){
		if( false == s.Read(__strMapID, 1) ){ return false; }
		if( false == s.ReadClass<FishingEquipment>( m_equipment, 2 ) ){ return false; }
		if( false == s.Read(__iConsumeEnergy, 3) ){ return false; }
		if( false == s.Read(__bNight, 4) ){ return false; }
		if( false == s.Read(__iDifficulty, 5) ){ return false; }
		return true;
	}
	public override void Write(JSONObject json){ 
		json.SetField("m1", m_strMapID );
		// The equipment serializes itself into its own JSON object, which is nested under "m2".
		JSONObject json_equipment = JSONObject.obj; 
		m_equipment.Write(json_equipment); 
		json.SetField("m2", json_equipment );
		json.SetField("m3", m_iConsumeEnergy );
		json.SetField("m4", m_bNight );
		json.SetField("m5", m_iDifficulty );
	}
	public override void Read(JSONObject json){ 
		m_strMapID = json["m1"].str; 
		// Unlike the response's list fields, "m2" is passed to the equipment's Read without a type
		// check, so that Read alone handles a missing or malformed entry.
		m_equipment.Read(json["m2"]); 
		m_iConsumeEnergy = json["m3"].i; 
		m_bNight = json["m4"].b; 
		m_iDifficulty = json["m5"].i; 
	}

}

public class FishingResGuildGoldenTry : BProtocolBase
{
	/// <summary>
	/// The failure codes -1, -2 and -3 are negative, but ReturnCode_Time_Over is the positive 603.
	/// A check such as m_iReturnCode &lt; 0 therefore does not catch it.
	/// </summary>
	public const int ReturnCode_Fail_NotLogin = -1;
	public const int ReturnCode_Fail_NoData = -2;
	public const int ReturnCode_Fail_DB = -3;
	public const int ReturnCode_Time_Over = 603;

	BCryptInt __iReturnCode;
	BCryptString __strFishID;
	BCryptFloat __fHP;
	BCryptFloat __fFishLength;
	BCryptInt __iRewardGold;
	BCryptInt __iRewardCash;
	BCryptString __strRewardItemID;
	BCryptInt __iRewardExp;
	BCryptInt __iRewardPoint;
	BCryptBool __bNight;
	/// <summary>
	/// Serialized under tag 11 and key "m11". Its items travel as nested FishingItem objects, not
	/// as scalars.
	/// </summary>
	BCryptList<FishingItem> __listEquipItem;
	BCryptInt __iFishGrade;
	BCryptFloat __fFishLengthForHP;
	BCryptInt __iRewardExpBefore;
	BCryptInt __iRewardGoldBefore;
	BCryptInt __iRewardItemCount;
	BCryptInt __iRewardItemUpgrade;
	/// <summary>
	/// Despite its i prefix, this field is a BCryptString: its property returns a string, and it
	/// travels as a string under tag 18 and key "m18".
	/// </summary>
	BCryptString __iRewardItemAttr;
	BCryptInt __iRewardPxp;
	BCryptInt __iRewardPxpBefore;
	BCryptList<FishingItem> __listDropItems;
	BCryptFloat __fFishFleeDist;

	public FishingResGuildGoldenTry()
	{
		__iReturnCode = new BCryptInt();
		__strFishID = new BCryptString();
		__fHP = new BCryptFloat();
		__fFishLength = new BCryptFloat();
		__iRewardGold = new BCryptInt();
		__iRewardCash = new BCryptInt();
		__strRewardItemID = new BCryptString();
		__iRewardExp = new BCryptInt();
		__iRewardPoint = new BCryptInt();
		__bNight = new BCryptBool();
		__listEquipItem = new BCryptList<FishingItem>();
		__iFishGrade = new BCryptInt();
		__fFishLengthForHP = new BCryptFloat();
		__iRewardExpBefore = new BCryptInt();
		__iRewardGoldBefore = new BCryptInt();
		__iRewardItemCount = new BCryptInt();
		__iRewardItemUpgrade = new BCryptInt();
		__iRewardItemAttr = new BCryptString();
		__iRewardPxp = new BCryptInt();
		__iRewardPxpBefore = new BCryptInt();
		__listDropItems = new BCryptList<FishingItem>();
		__fFishFleeDist = new BCryptFloat();
	}

	public int m_iReturnCode{ get { return __iReturnCode.val; } set { __iReturnCode.val = value; }}
	public string m_strFishID{ get { return __strFishID.val; } set { __strFishID.val = value; }}
	public float m_fHP{ get { return __fHP.val; } set { __fHP.val = value; }}
	public float m_fFishLength{ get { return __fFishLength.val; } set { __fFishLength.val = value; }}
	public int m_iRewardGold{ get { return __iRewardGold.val; } set { __iRewardGold.val = value; }}
	public int m_iRewardCash{ get { return __iRewardCash.val; } set { __iRewardCash.val = value; }}
	public string m_strRewardItemID{ get { return __strRewardItemID.val; } set { __strRewardItemID.val = value; }}
	public int m_iRewardExp{ get { return __iRewardExp.val; } set { __iRewardExp.val = value; }}
	public int m_iRewardPoint{ get { return __iRewardPoint.val; } set { __iRewardPoint.val = value; }}
	public bool m_bNight{ get { return __bNight.val; } set { __bNight.val = value; }}
	/// <summary>
	/// Read-only list reference; Set, ReadArray and JSON Read fill its contents in place.
	/// </summary>
	public BCryptList<FishingItem> m_listEquipItem{ get { return __listEquipItem; }}
	public int m_iFishGrade{ get { return __iFishGrade.val; } set { __iFishGrade.val = value; }}
	public float m_fFishLengthForHP{ get { return __fFishLengthForHP.val; } set { __fFishLengthForHP.val = value; }}
	public int m_iRewardExpBefore{ get { return __iRewardExpBefore.val; } set { __iRewardExpBefore.val = value; }}
	public int m_iRewardGoldBefore{ get { return __iRewardGoldBefore.val; } set { __iRewardGoldBefore.val = value; }}
	public int m_iRewardItemCount{ get { return __iRewardItemCount.val; } set { __iRewardItemCount.val = value; }}
	public int m_iRewardItemUpgrade{ get { return __iRewardItemUpgrade.val; } set { __iRewardItemUpgrade.val = value; }}
	public string m_iRewardItemAttr{ get { return __iRewardItemAttr.val; } set { __iRewardItemAttr.val = value; }}
	public int m_iRewardPxp{ get { return __iRewardPxp.val; } set { __iRewardPxp.val = value; }}
	public int m_iRewardPxpBefore{ get { return __iRewardPxpBefore.val; } set { __iRewardPxpBefore.val = value; }}
	public BCryptList<FishingItem> m_listDropItems{ get { return __listDropItems; }}
	public float m_fFishFleeDist{ get { return __fFishFleeDist.val; } set { __fFishFleeDist.val = value; }}
	public override ushort PacketID(){
		return 0;
	}
	/// <summary>
	/// Overrides the base hook by returning m_iReturnCode, the value the constants above are
	/// compared to.
	/// </summary>
	public override int ReturnCode(){ return m_iReturnCode; }
	/// <summary>
	/// Copies all 22 fields from v, with both lists copied through their own Set. It then reapplies
	/// SetCrypt when IsCrypt is set so the new values receive it too.
	/// </summary>
	public void Set(FishingResGuildGoldenTry v){ 
		__iReturnCode.val = v.m_iReturnCode; 
		__strFishID.val = v.m_strFishID; 
		__fHP.val = v.m_fHP; 
		__fFishLength.val = v.m_fFishLength; 
		__iRewardGold.val = v.m_iRewardGold; 
		__iRewardCash.val = v.m_iRewardCash; 
		__strRewardItemID.val = v.m_strRewardItemID; 
		__iRewardExp.val = v.m_iRewardExp; 
		__iRewardPoint.val = v.m_iRewardPoint; 
		__bNight.val = v.m_bNight; 
		__listEquipItem.Set(v.m_listEquipItem); 
		__iFishGrade.val = v.m_iFishGrade; 
		__fFishLengthForHP.val = v.m_fFishLengthForHP; 
		__iRewardExpBefore.val = v.m_iRewardExpBefore; 
		__iRewardGoldBefore.val = v.m_iRewardGoldBefore; 
		__iRewardItemCount.val = v.m_iRewardItemCount; 
		__iRewardItemUpgrade.val = v.m_iRewardItemUpgrade; 
		__iRewardItemAttr.val = v.m_iRewardItemAttr; 
		__iRewardPxp.val = v.m_iRewardPxp; 
		__iRewardPxpBefore.val = v.m_iRewardPxpBefore; 
		__listDropItems.Set(v.m_listDropItems); 
		__fFishFleeDist.val = v.m_fFishFleeDist; 
		if( IsCrypt ){ SetCrypt(); }
	}
	/// <summary>
	/// Calls the base first, then each of the 22 wrappers, both lists included.
	/// </summary>
	public override void SetCrypt(){
		base.SetCrypt();
		__iReturnCode.SetCrypt(); 
		__strFishID.SetCrypt(); 
		__fHP.SetCrypt(); 
		__fFishLength.SetCrypt(); 
		__iRewardGold.SetCrypt(); 
		__iRewardCash.SetCrypt(); 
		__strRewardItemID.SetCrypt(); 
		__iRewardExp.SetCrypt(); 
		__iRewardPoint.SetCrypt(); 
		__bNight.SetCrypt(); 
		__listEquipItem.SetCrypt(); 
		__iFishGrade.SetCrypt(); 
		__fFishLengthForHP.SetCrypt(); 
		__iRewardExpBefore.SetCrypt(); 
		__iRewardGoldBefore.SetCrypt(); 
		__iRewardItemCount.SetCrypt(); 
		__iRewardItemUpgrade.SetCrypt(); 
		__iRewardItemAttr.SetCrypt(); 
		__iRewardPxp.SetCrypt(); 
		__iRewardPxpBefore.SetCrypt(); 
		__listDropItems.SetCrypt(); 
		__fFishFleeDist.SetCrypt(); 
	}
	/// <summary>
	/// Tags run 1 to 22 in declaration order, with the two item lists at 11 and 21 written through
	/// WriteArray. Tags must stay identical in Read, so a new field fits most easily as tag 23 with
	/// JSON key "m23". The first failed write returns false and skips the rest.
	/// </summary>
	public override bool Write( BProtocolStreamWrite s ){
		if( false == s.Write(__iReturnCode, 1) ){ return false; }
		if( false == s.Write(__strFishID, 2) ){ return false; }
		if( false == s.Write(__fHP, 3) ){ return false; }
		if( false == s.Write(__fFishLength, 4) ){ return false; }
		if( false == s.Write(__iRewardGold, 5) ){ return false; }
		if( false == s.Write(__iRewardCash, 6) ){ return false; }
		if( false == s.Write(__strRewardItemID, 7) ){ return false; }
		if( false == s.Write(__iRewardExp, 8) ){ return false; }
		if( false == s.Write(__iRewardPoint, 9) ){ return false; }
		if( false == s.Write(__bNight, 10) ){ return false; }
		if( false == s.WriteArray<FishingItem>( m_listEquipItem, 11 ) ){ return false; }
		if( false == s.Write(__iFishGrade, 12) ){ return false; }
		if( false == s.Write(__fFishLengthForHP, 13) ){ return false; }
		if( false == s.Write(__iRewardExpBefore, 14) ){ return false; }
		if( false == s.Write(__iRewardGoldBefore, 15) ){ return false; }
		if( false == s.Write(__iRewardItemCount, 16) ){ return false; }
		if( false == s.Write(__iRewardItemUpgrade, 17) ){ return false; }
		if( false == s.Write(__iRewardItemAttr, 18) ){ return false; }
		if( false == s.Write(__iRewardPxp, 19) ){ return false; }
		if( false == s.Write(__iRewardPxpBefore, 20) ){ return false; }
		if( false == s.WriteArray<FishingItem>( m_listDropItems, 21 ) ){ return false; }
		if( false == s.Write(__fFishFleeDist, 22) ){ return false; }
		return true;
	}
	/// <summary>
	/// Returns false at the first field the stream cannot supply. Fields before it already hold new
	/// values, and those after it keep their old ones.
	/// </summary>
	public override bool Read( BProtocolStreamRead s ){
		if( false == s.Read(__iReturnCode, 1) ){ return false; }
		if( false == s.Read(__strFishID, 2) ){ return false; }
		if( false == s.Read(__fHP, 3) ){ return false; }
		if( false == s.Read(__fFishLength, 4) ){ return false; }
		if( false == s.Read(__iRewardGold, 5) ){ return false; }
		if( false == s.Read(__iRewardCash, 6) ){ return false; }
		if( false == s.Read(__strRewardItemID, 7) ){ return false; }
		if( false == s.Read(__iRewardExp, 8) ){ return false; }
		if( false == s.Read(__iRewardPoint, 9) ){ return false; }
		if( false == s.Read(__bNight, 10) ){ return false; }
		if( false == s.ReadArray<FishingItem>( m_listEquipItem, 11 ) ){ return false; }
		if( false == s.Read(__iFishGrade, 12) ){ return false; }
		if( false == s.Read(__fFishLengthForHP, 13) ){ return false; }
		if( false == s.Read(__iRewardExpBefore, 14) ){ return false; }
		if( false == s.Read(__iRewardGoldBefore, 15) ){ return false; }
		if( false == s.Read(__iRewardItemCount, 16) ){ return false; }
		if( false == s.Read(__iRewardItemUpgrade, 17) ){ return false; }
		if( false == s.Read(__iRewardItemAttr, 18) ){ return false; }
		if( false == s.Read(__iRewardPxp, 19) ){ return false; }
		if( false == s.Read(__iRewardPxpBefore, 20) ){ return false; }
		if( false == s.ReadArray<FishingItem>( m_listDropItems, 21 ) ){ return false; }
		if( false == s.Read(__fFishFleeDist, 22) ){ return false; }
		return true;
	}
	/// <summary>
	/// Keys "m1" to "m22" equal the binary tags, so key "mn" and tag n name the same field.
	/// </summary>
	public override void Write(JSONObject json){ 
		json.SetField("m1", m_iReturnCode );
		json.SetField("m2", m_strFishID );
		json.SetField("m3", m_fHP );
		json.SetField("m4", m_fFishLength );
		json.SetField("m5", m_iRewardGold );
		json.SetField("m6", m_iRewardCash );
		json.SetField("m7", m_strRewardItemID );
		json.SetField("m8", m_iRewardExp );
		json.SetField("m9", m_iRewardPoint );
		json.SetField("m10", m_bNight );
		// Each equipment item writes itself into a new JSON object, and these objects form the
		// array under "m11". "m21" is built the same way for the dropped items.
		JSONObject json_m_listEquipItem = JSONObject.arr; 
		foreach( var cs in m_listEquipItem ){ 
			JSONObject cs_json = JSONObject.obj; cs.Write(cs_json); 
			json_m_listEquipItem.Add(cs_json); 
		} 
		json.SetField("m11", json_m_listEquipItem );
		json.SetField("m12", m_iFishGrade );
		json.SetField("m13", m_fFishLengthForHP );
		json.SetField("m14", m_iRewardExpBefore );
		json.SetField("m15", m_iRewardGoldBefore );
		json.SetField("m16", m_iRewardItemCount );
		json.SetField("m17", m_iRewardItemUpgrade );
		json.SetField("m18", m_iRewardItemAttr );
		json.SetField("m19", m_iRewardPxp );
		json.SetField("m20", m_iRewardPxpBefore );
		JSONObject json_m_listDropItems = JSONObject.arr; 
		foreach( var cs in m_listDropItems ){ 
			JSONObject cs_json = JSONObject.obj; cs.Write(cs_json); 
			json_m_listDropItems.Add(cs_json); 
		} 
		json.SetField("m21", json_m_listDropItems );
		json.SetField("m22", m_fFishFleeDist );
	}
	public override void Read(JSONObject json){ 
		// Each scalar is read with the accessor matching its type: .i for ints, .f for floats,
		// .str for strings and .b for bools.
		m_iReturnCode = json["m1"].i; 
		m_strFishID = json["m2"].str; 
		m_fHP = json["m3"].f; 
		m_fFishLength = json["m4"].f; 
		m_iRewardGold = json["m5"].i; 
		m_iRewardCash = json["m6"].i; 
		m_strRewardItemID = json["m7"].str; 
		m_iRewardExp = json["m8"].i; 
		m_iRewardPoint = json["m9"].i; 
		m_bNight = json["m10"].b; 
		// A non-array "m11" leaves the equipment list untouched. Array elements that are not
		// objects are skipped, with a log only when D.L is true. Valid items are appended to any
		// existing entries rather than replacing them.
		if( json["m11"].type == JSONObject.Type.ARRAY ){
			for(int ii_11 =0; ii_11 < json["m11"].Count ; ++ii_11){
				if( json["m11"][ii_11].type != JSONObject.Type.OBJECT ) { if( D.L ) Debug.LogError("json is not object,"   + json["m11"][ii_11].type) ; continue; }
				FishingItem tempvalue = new FishingItem();
				tempvalue.Read( json["m11"][ii_11] );
				m_listEquipItem.Add( tempvalue );
			}
		}
		m_iFishGrade = json["m12"].i; 
		m_fFishLengthForHP = json["m13"].f; 
		m_iRewardExpBefore = json["m14"].i; 
		m_iRewardGoldBefore = json["m15"].i; 
		m_iRewardItemCount = json["m16"].i; 
		m_iRewardItemUpgrade = json["m17"].i; 
		m_iRewardItemAttr = json["m18"].str; 
		m_iRewardPxp = json["m19"].i; 
		m_iRewardPxpBefore = json["m20"].i; 
		// Handles the dropped items the same way as "m11". For an array such as [object, 5,
		// object], two items are appended and the 5 is skipped.
		if( json["m21"].type == JSONObject.Type.ARRAY ){
			for(int ii_21 =0; ii_21 < json["m21"].Count ; ++ii_21){
				if( json["m21"][ii_21].type != JSONObject.Type.OBJECT ) { if( D.L ) Debug.LogError("json is not object,"   + json["m21"][ii_21].type) ; continue; }
				FishingItem tempvalue = new FishingItem();
				tempvalue.Read( json["m21"][ii_21] );
				m_listDropItems.Add( tempvalue );
			}
		}
		// Read last, matching its position as tag 22 and key "m22".
		m_fFishFleeDist = json["m22"].f; 
	}

}
