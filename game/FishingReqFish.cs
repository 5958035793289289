/*
 * Builds a request message with packet ID 5. NewRes makes a fresh FishingResFish for its response.
 * Scalar values sit in wrapper objects behind properties. The nested FishingEquipment and the rod
 * and reel lists of EquipSocketItemInfo belong to this object, have no setters, and are changed in
 * place. Write and Read move the fields through the binary stream with tags 1, 2, 6, 7, 10 and 12
 * to 21. The JSON methods use keys with those numbers, nesting the equipment as an object and each
 * list as an array of objects. Set copies another request, nested parts included, and reruns
 * SetCrypt when IsCrypt is set. UnityEngine is imported for Debug.LogError during JSON reading.
 */
using UnityEngine;

public class FishingReqFish : BProtocolBase {
	/// <summary>
	/// Callback type taking a FishingResFish, the same type NewRes creates.
	/// </summary>
	public delegate void ResFunc ( FishingResFish res );

	BCryptString	__strMapID;
	/// <summary>
	/// Created once in the constructor and never reassigned; Set and m_equipment_Set copy into it.
	/// </summary>
	FishingEquipment	__equipment;
	BCryptInt	__iLevel;
	BCryptBool	__bCastingMission;
	BCryptBool	__bNight;
	BCryptString	__strContestID;
	BCryptString	__strContestRuleID;
	BCryptString	__strContestFishID;
	BCryptBool	__bCastingMissionPerfect;
	BCryptInt	__iSocketExp;
	BCryptInt	__iSocketGold;
	BCryptInt	__iSocketBig;
	BCryptInt	__iSocketRare;
	/// <summary>
	/// Both lists are created once and are only filled or copied into, never reassigned.
	/// </summary>
	BCryptList<EquipSocketItemInfo>	__listRodSocketItemInfo;
	BCryptList<EquipSocketItemInfo>	__listReelSocketItemInfo;

	public FishingReqFish() {
		__strMapID = new BCryptString();
		__equipment = new FishingEquipment();
		__iLevel = new BCryptInt();
		__bCastingMission = new BCryptBool();
		__bNight = new BCryptBool();
		__strContestID = new BCryptString();
		__strContestRuleID = new BCryptString();
		__strContestFishID = new BCryptString();
		__bCastingMissionPerfect = new BCryptBool();
		__iSocketExp = new BCryptInt();
		__iSocketGold = new BCryptInt();
		__iSocketBig = new BCryptInt();
		__iSocketRare = new BCryptInt();
		__listRodSocketItemInfo = new BCryptList<EquipSocketItemInfo>();
		__listReelSocketItemInfo = new BCryptList<EquipSocketItemInfo>();
	}

	/// <summary>
	/// Static, so the ID can be read without an instance; PacketID returns this same value.
	/// </summary>
	public static ushort	PACKET_ID {
		get { return 5; }
	} // PACKET_ID

	/// <summary>
	/// Each access builds a new FishingResFish; nothing is cached.
	/// </summary>
	public FishingResFish	NewRes { get { return new FishingResFish();	} }

	public string m_strMapID {
		get { return __strMapID.val; }
		set { __strMapID.val = value; }
	} // m_strMapID

	/// <summary>
	/// Getter only, so callers change the equipment through the returned object or through
	/// m_equipment_Set.
	/// </summary>
	public FishingEquipment m_equipment {
		get { return __equipment; }
	} // m_equipment

	public int m_iLevel {
		get { return __iLevel.val; }
		set { __iLevel.val = value; }
	} // m_iLevel

	public bool m_bCastingMission {
		get { return __bCastingMission.val; }
		set { __bCastingMission.val = value; }
	} // m_bCastingMission

	public bool m_bNight {
		get { return __bNight.val; }
		set { __bNight.val = value; }
	} // m_bNight

	public string m_strContestID {
		get { return __strContestID.val; }
		set { __strContestID.val = value; }
	} // m_strContestID

	public string m_strContestRuleID {
		get { return __strContestRuleID.val; }
		set { __strContestRuleID.val = value; }
	} // m_strContestRuleID

	public string m_strContestFishID {
		get { return __strContestFishID.val; }
		set { __strContestFishID.val = value; }
	} // m_strContestFishID

	public bool m_bCastingMissionPerfect {
		get { return __bCastingMissionPerfect.val; }
		set { __bCastingMissionPerfect.val = value; }
	} // m_bCastingMissionPerfect

	public int m_iSocketExp {
		get { return __iSocketExp.val; }
		set { __iSocketExp.val = value; }
	} // m_iSocketExp

	public int m_iSocketGold {
		get { return __iSocketGold.val; }
		set { __iSocketGold.val = value; }
	} // m_iSocketGold

	public int m_iSocketBig {
		get { return __iSocketBig.val; }
		set { __iSocketBig.val = value; }
	} // m_iSocketBig

	public int m_iSocketRare {
		get { return __iSocketRare.val; }
		set { __iSocketRare.val = value; }
	} // m_iSocketRare

	/// <summary>
	/// Getter only. Callers add to or copy into the returned list, and the field keeps the same
	/// list instance.
	/// </summary>
	public BCryptList<EquipSocketItemInfo> m_listRodSocketItemInfo {
		get { return __listRodSocketItemInfo; }
	} // m_listRodSocketItemInfo

	public BCryptList<EquipSocketItemInfo> m_listReelSocketItemInfo {
		get { return __listReelSocketItemInfo; }
	} // m_listReelSocketItemInfo

	public override ushort PacketID ( ) {
		return PACKET_ID;
	} // PacketID

	public void Set ( FishingReqFish v ) {
		__strMapID.val = v.m_strMapID;
		// The equipment and both lists are copied with their own Set, so this object keeps its own
		// instances instead of sharing v's.
		__equipment.Set( v.m_equipment );
		__iLevel.val = v.m_iLevel;
		__bCastingMission.val = v.m_bCastingMission;
		__bNight.val = v.m_bNight;
		__strContestID.val = v.m_strContestID;
		__strContestRuleID.val = v.m_strContestRuleID;
		__strContestFishID.val = v.m_strContestFishID;
		__bCastingMissionPerfect.val = v.m_bCastingMissionPerfect;
		__iSocketExp.val = v.m_iSocketExp;
		__iSocketGold.val = v.m_iSocketGold;
		__iSocketBig.val = v.m_iSocketBig;
		__iSocketRare.val = v.m_iSocketRare;
		__listRodSocketItemInfo.Set( v.m_listRodSocketItemInfo );
		__listReelSocketItemInfo.Set( v.m_listReelSocketItemInfo );
		// Runs after every copy, so SetCrypt also reaches the freshly copied equipment and lists.
		if ( IsCrypt )
			SetCrypt();
	} // Set

	/// <summary>
	/// Copies v into the existing equipment instead of storing v itself.
	/// </summary>
	public void m_equipment_Set ( FishingEquipment v ) {
		__equipment.Set( v );
	} // m_equipment_Set

	/// <summary>
	/// Reaches the nested equipment and both lists as well as the scalar wrappers. Any new member
	/// needs a call here too.
	/// </summary>
	public override void SetCrypt() {
		base.SetCrypt();
		__strMapID.SetCrypt();
		__equipment.SetCrypt();
		__iLevel.SetCrypt();
		__bCastingMission.SetCrypt();
		__bNight.SetCrypt();
		__strContestID.SetCrypt();
		__strContestRuleID.SetCrypt();
		__strContestFishID.SetCrypt();
		__bCastingMissionPerfect.SetCrypt();
		__iSocketExp.SetCrypt();
		__iSocketGold.SetCrypt();
		__iSocketBig.SetCrypt();
		__iSocketRare.SetCrypt();
		__listRodSocketItemInfo.SetCrypt();
		__listReelSocketItemInfo.SetCrypt();
	} // SetCrypt

	public override bool Write ( BProtocolStreamWrite s ) {
		if ( false == s.Write( __strMapID, 1 ) )
			return false;
		// The equipment is written as one nested class under tag 2. The next tag is 6, and this
		// message uses no field with tag 3, 4, 5, 8, 9 or 11.
		if ( false == s.WriteClass<FishingEquipment>( m_equipment, 2 ) )
			return false;
		if ( false == s.Write( __iLevel, 6 ) )
			return false;
		if ( false == s.Write( __bCastingMission, 7 ) )
			return false;
		if ( false == s.Write( __bNight, 10 ) )
			return false;
		if ( false == s.Write( __strContestID, 12 ) )
			return false;
		if ( false == s.Write( __strContestRuleID, 13 ) )
			return false;
		if ( false == s.Write( __strContestFishID, 14 ) )
			return false;
		if ( false == s.Write( __bCastingMissionPerfect, 15 ) )
			return false;
		if ( false == s.Write( __iSocketExp, 16 ) )
			return false;
		if ( false == s.Write( __iSocketGold, 17 ) )
			return false;
		if ( false == s.Write( __iSocketBig, 18 ) )
			return false;
		if ( false == s.Write( __iSocketRare, 19 ) )
			return false;
		// The lists go out with WriteArray, rod under tag 20 before reel under tag 21.
		if ( false == s.WriteArray<EquipSocketItemInfo>( m_listRodSocketItemInfo, 20 ) )
			return false;
		if ( false == s.WriteArray<EquipSocketItemInfo>( m_listReelSocketItemInfo, 21 ) )
			return false;
		return true;
	} // Write

	public override bool Read ( BProtocolStreamRead s ) {
		if ( false == s.Read( __strMapID, 1 ) )
			return false;
		// ReadClass is handed the existing equipment object. Since the field is passed by value,
		// the call cannot replace it and can only fill it.
		if ( false == s.ReadClass<FishingEquipment>( m_equipment, 2 ) )
			return false;
		if ( false == s.Read( __iLevel, 6 ) )
			return false;
		if ( false == s.Read( __bCastingMission, 7 ) )
			return false;
		if ( false == s.Read( __bNight, 10 ) )
			return false;
		if ( false == s.Read( __strContestID, 12 ) )
			return false;
		if ( false == s.Read( __strContestRuleID, 13 ) )
			return false;
		if ( false == s.Read( __strContestFishID, 14 ) )
			return false;
		if ( false == s.Read( __bCastingMissionPerfect, 15 ) )
			return false;
		if ( false == s.Read( __iSocketExp, 16 ) )
			return false;
		if ( false == s.Read( __iSocketGold, 17 ) )
			return false;
		if ( false == s.Read( __iSocketBig, 18 ) )
			return false;
		if ( false == s.Read( __iSocketRare, 19 ) )
			return false;
		// Reads the rod list then the reel list, matching the order and tags used by Write.
		if ( false == s.ReadArray<EquipSocketItemInfo>( m_listRodSocketItemInfo, 20 ) )
			return false;
		if ( false == s.ReadArray<EquipSocketItemInfo>( m_listReelSocketItemInfo, 21 ) )
			return false;
		return true;
	} // Read

	public override void Write ( JSONObject json ) {
		json.SetField( "m1", m_strMapID );
		{
			// The equipment writes its fields into a fresh object that is then stored under m2, so
			// its keys cannot collide with this message's keys.
			JSONObject j = JSONObject.obj;
			m_equipment.Write( j );
			json.SetField( "m2", j );
		}
		json.SetField( "m6", m_iLevel );
		json.SetField( "m7", m_bCastingMission );
		json.SetField( "m10", m_bNight );
		json.SetField( "m12", m_strContestID );
		json.SetField( "m13", m_strContestRuleID );
		json.SetField( "m14", m_strContestFishID );
		json.SetField( "m15", m_bCastingMissionPerfect );
		json.SetField( "m16", m_iSocketExp );
		json.SetField( "m17", m_iSocketGold );
		json.SetField( "m18", m_iSocketBig );
		json.SetField( "m19", m_iSocketRare );
		{
			// Each rod entry becomes its own JSON object in an array. Two entries give m20 an
			// array of two objects, and an empty list still stores an empty array under m20.
			JSONObject j = JSONObject.arr;
			foreach ( EquipSocketItemInfo i in m_listRodSocketItemInfo ) {
				JSONObject j_ = JSONObject.obj;
				i.Write( j_ );
				j.Add( j_ );
			}
			json.SetField( "m20", j );
		}
		{
			// Same layout as m20, built from the reel list.
			JSONObject j = JSONObject.arr;
			foreach ( EquipSocketItemInfo i in m_listReelSocketItemInfo ) {
				JSONObject j_ = JSONObject.obj;
				i.Write( j_ );
				j.Add( j_ );
			}
			json.SetField( "m21", j );
		}
	} // Write

	public override void Read ( JSONObject json ) {
		m_strMapID = json[ "m1" ].str;
		// Hands the whole m2 value to the equipment, which reads its own keys from it.
		m_equipment.Read( json[ "m2" ] );
		m_iLevel = json[ "m6" ].i;
		m_bCastingMission = json[ "m7" ].b;
		m_bNight = json[ "m10" ].b;
		m_strContestID = json[ "m12" ].str;
		m_strContestRuleID = json[ "m13" ].str;
		m_strContestFishID = json[ "m14" ].str;
		m_bCastingMissionPerfect = json[ "m15" ].b;
		m_iSocketExp = json[ "m16" ].i;
		m_iSocketGold = json[ "m17" ].i;
		m_iSocketBig = json[ "m18" ].i;
		m_iSocketRare = json[ "m19" ].i;
		// Reads only an array value; any other type under m20 leaves the rod list untouched.
		// Entries are appended to whatever the list already holds, and nothing clears it first.
		if ( json[ "m20" ].type == JSONObject.Type.ARRAY ) {
			JSONObject j = json[ "m20" ];
			foreach ( JSONObject j_ in j.list ) {
				// A non-object element is skipped and logged only when D.L is true, so one bad
				// entry does not stop the rest from loading.
				if ( j_.type != JSONObject.Type.OBJECT ) {
					if ( D.L ) Debug.LogError( "json is not object," + j_.type );
					continue;
				}
				EquipSocketItemInfo i_ = new EquipSocketItemInfo();
				i_.Read( j_ );
				m_listRodSocketItemInfo.Add( i_ );
			}
		}
		// Applies the same rules as m20, array check, skipping and appending, to the reel list.
		if ( json[ "m21" ].type == JSONObject.Type.ARRAY ) {
			JSONObject j = json[ "m21" ];
			foreach ( JSONObject j_ in j.list ) {
				if ( j_.type != JSONObject.Type.OBJECT ) {
					if ( D.L ) Debug.LogError( "json is not object," + j_.type );
					continue;
				}
				EquipSocketItemInfo i_ = new EquipSocketItemInfo();
				i_.Read( j_ );
				m_listReelSocketItemInfo.Add( i_ );
			}
		}
	} // Read
} // FishingReqFish
