/*
 * Defines four BProtocolBase data types whose fields are all held in BCrypt wrappers and exposed
 * through properties that read or write each wrapper's val. Every type can be serialized two ways
 * that share one numbering: a binary stream where each field is written or read with a fixed tag
 * number, and a JSON object whose key for a field is "m" followed by that same number.
 * FishingContest nests a list of FishingContestReward objects and hands each entry to the reward's
 * own Write/Read. Set copies another instance's values and then, if IsCrypt is on, runs SetCrypt
 * again, which visits the base class first and then every wrapper.
 */
using System;

/// <summary>
/// Flat record of eleven scalar fields (two longs, three ints, six strings) with tags 1 to 11 in
/// both the stream and the JSON forms.
/// </summary>
public class FishingMail : BProtocolBase {
	/// <summary>
	/// Named values for the create type; nothing in this class compares m_iCreateType against them,
	/// so any int read from the stream or JSON is kept as is.
	/// </summary>
	public const int CreateType_Normal		= 0;
	public const int CreateType_FriendEnergy= 1;

	/// <summary>
	/// Backing wrappers; the public m_ properties are the only way other code reaches their values,
	/// and the serializers below pass the wrappers themselves to the stream.
	/// </summary>
	private BCryptInt64		__nMailUID;
	private BCryptString	__strName;
	private BCryptString	__strContents;
	private BCryptString	__strItemID;
	private BCryptString	__strItemAttr;
	private BCryptInt		__iItemCount;
	private BCryptString	__strDate;
	private BCryptInt		__iCreateType;
	private BCryptInt64		__nFromHubUID;
	private BCryptString	__strDetail;
	private BCryptInt		__iItemUpgrade;

	/// <summary>
	/// Every wrapper is allocated here, so the properties, Set, SetCrypt and the serializers can
	/// dereference each field without a null check.
	/// </summary>
	public FishingMail() {
		__nMailUID = new BCryptInt64();
		__strName = new BCryptString();
		__strContents = new BCryptString();
		__strItemID = new BCryptString();
		__strItemAttr = new BCryptString();
		__iItemCount = new BCryptInt();
		__strDate = new BCryptString();
		__iCreateType = new BCryptInt();
		__nFromHubUID = new BCryptInt64();
		__strDetail = new BCryptString();
		__iItemUpgrade = new BCryptInt();
	}

	/// <summary>
	/// Each property forwards straight to the wrapper's val with no validation or conversion, so
	/// the stored value is whatever the caller or the deserializer supplied.
	/// </summary>
	public long m_nMailUID {
		get{ return __nMailUID.val; }
		set{ __nMailUID.val = value; }
	}

	public string m_strName {
		get{ return __strName.val; }
		set{ __strName.val = value; }
	}

	public string m_strContents {
		get{ return __strContents.val; }
		set{ __strContents.val = value; }
	}

	public string m_strItemID {
		get{ return __strItemID.val; }
		set{ __strItemID.val = value; }
	}

	public string m_strItemAttr {
		get{ return __strItemAttr.val; }
		set{ __strItemAttr.val = value; }
	}

	public int m_iItemCount {
		get{ return __iItemCount.val; }
		set{ __iItemCount.val = value; }
	}

	public string m_strDate {
		get{ return __strDate.val; }
		set{ __strDate.val = value; }
	}

	public int m_iCreateType {
		get { return __iCreateType.val; }
		set { __iCreateType.val = value; }
	}

	public long m_nFromHubUID {
		get { return __nFromHubUID.val; }
		set { __nFromHubUID.val = value; }
	}

	public string m_strDetail {
		get { return __strDetail.val; }
		set { __strDetail.val = value; }
	}

	public int m_iItemUpgrade {
		get { return __iItemUpgrade.val; }
		set { __iItemUpgrade.val = value; }
	}

	/// <summary>
	/// Returns 0, the same as the other three types here, so PacketID does not tell these types
	/// apart.
	/// </summary>
	public override UInt16 PacketID(){ return 0; }

	/// <summary>
	/// Copies field by field through v's getters, so this object keeps its own wrapper instances
	/// and only their values change; v itself is not modified.
	/// </summary>
	public void Set(FishingMail v){
		__nMailUID.val = v.m_nMailUID;
		__strName.val = v.m_strName;
		__strContents.val = v.m_strContents;
		__strItemID.val = v.m_strItemID;
		__strItemAttr.val = v.m_strItemAttr;
		__iItemCount.val = v.m_iItemCount;
		__strDate.val = v.m_strDate;
		__iCreateType.val = v.m_iCreateType;
		__nFromHubUID.val = v.m_nFromHubUID;
		__strDetail.val = v.m_strDetail;
		__iItemUpgrade.val = v.m_iItemUpgrade;

		// When the object is in crypt mode the freshly written values are run through SetCrypt
		// again, keeping them in the same state as the rest of the object.
		if(IsCrypt)
			SetCrypt();
	}

	/// <summary>
	/// base.SetCrypt runs first, then each wrapper in declaration order; a field added to the class
	/// must also be added here or it is skipped.
	/// </summary>
	public override void SetCrypt(){
		base.SetCrypt();
		__nMailUID.SetCrypt();
		__strName.SetCrypt();
		__strContents.SetCrypt();
		__strItemID.SetCrypt();
		__strItemAttr.SetCrypt();
		__iItemCount.SetCrypt();
		__strDate.SetCrypt();
		__iCreateType.SetCrypt();
		__nFromHubUID.SetCrypt();
		__strDetail.SetCrypt();
		__iItemUpgrade.SetCrypt();
	}

	/// <summary>
	/// Fields are written in tag order and the method returns false at the first failed write,
	/// leaving the later fields unwritten; for example, a failure on __strName (tag 2) stops before
	/// __strContents. The tags must match those in Read.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s){
		if(!s.Write(__nMailUID, 1)) return false;
		if(!s.Write(__strName, 2)) return false;
		if(!s.Write(__strContents, 3)) return false;
		if(!s.Write(__strItemID, 4)) return false;
		if(!s.Write(__strItemAttr, 5)) return false;
		if(!s.Write(__iItemCount, 6)) return false;
		if(!s.Write(__strDate, 7)) return false;
		if(!s.Write(__iCreateType, 8)) return false;
		if(!s.Write(__nFromHubUID, 9)) return false;
		if(!s.Write(__strDetail, 10)) return false;
		if(!s.Write(__iItemUpgrade, 11)) return false;
		return true;
	}

	/// <summary>
	/// Mirrors Write with the same tags, returning false as soon as any field fails to read; fields
	/// before the failure have already been overwritten, those after it keep their old values.
	/// </summary>
	public override bool Read(BProtocolStreamRead s){
		if(!s.Read(__nMailUID, 1)) return false;
		if(!s.Read(__strName, 2)) return false;
		if(!s.Read(__strContents, 3)) return false;
		if(!s.Read(__strItemID, 4)) return false;
		if(!s.Read(__strItemAttr, 5)) return false;
		if(!s.Read(__iItemCount, 6)) return false;
		if(!s.Read(__strDate, 7)) return false;
		if(!s.Read(__iCreateType, 8)) return false;
		if(!s.Read(__nFromHubUID, 9)) return false;
		if(!s.Read(__strDetail, 10)) return false;
		if(!s.Read(__iItemUpgrade, 11)) return false;

		return true;
	}

	/// <summary>
	/// Keys are "m" plus the stream tag, so m1 holds the mail UID and m11 the upgrade value; the
	/// two formats must be kept in step when a field is added.
	/// </summary>
	public override void Write(JSONObject json){
		json.SetField("m1", m_nMailUID);
		json.SetField("m2", m_strName);
		json.SetField("m3", m_strContents);
		json.SetField("m4", m_strItemID);
		json.SetField("m5", m_strItemAttr);
		json.SetField("m6", m_iItemCount);
		json.SetField("m7", m_strDate);
		json.SetField("m8", m_iCreateType);
		json.SetField("m9", m_nFromHubUID);
		json.SetField("m10", m_strDetail);
		json.SetField("m11", m_iItemUpgrade);
	}

	/// <summary>
	/// Assigns through the properties, reading .l for the longs, .i for the ints and .str for the
	/// strings, so each key's JSON type must fit the accessor used.
	/// </summary>
	public override void Read(JSONObject json){
		m_nMailUID		= json["m1"].l;
		m_strName		= json["m2"].str;
		m_strContents	= json["m3"].str;
		m_strItemID		= json["m4"].str;
		m_strItemAttr	= json["m5"].str;
		m_iItemCount	= json["m6"].i;
		m_strDate		= json["m7"].str;
		m_iCreateType	= json["m8"].i;
		m_nFromHubUID	= json["m9"].l;
		m_strDetail		= json["m10"].str;
		m_iItemUpgrade	= json["m11"].i;
	}

}
/// <summary>
/// Six-field record (tags 1 to 6) used only as an element of FishingContest's reward list in this
/// file.
/// </summary>
public class FishingContestReward : BProtocolBase {
	private BCryptString	__strID;
	private BCryptInt		__iGold;
	private BCryptInt		__iCash;
	private BCryptString	__strItemID;
	private BCryptInt		__iItemCount;
	private BCryptString	__strRanking;

	public FishingContestReward() {
		__strID = new BCryptString();
		__iGold = new BCryptInt();
		__iCash = new BCryptInt();
		__strItemID = new BCryptString();
		__iItemCount = new BCryptInt();
		__strRanking = new BCryptString();
	}

	public string m_strID {
		get{ return __strID.val; }
		set{ __strID.val = value; }
	}

	public int m_iGold {
		get{ return __iGold.val; }
		set{ __iGold.val = value; }
	}

	public int m_iCash {
		get{ return __iCash.val; }
		set{ __iCash.val = value; }
	}

	public string m_strItemID {
		get{ return __strItemID.val; }
		set{ __strItemID.val = value; }
	}

	public int m_iItemCount {
		get{ return __iItemCount.val; }
		set{ __iItemCount.val = value; }
	}

	public string m_strRanking {
		get{ return __strRanking.val; }
		set{ __strRanking.val = value; }
	}

	public override UInt16 PacketID(){ return 0; }

	/// <summary>
	/// Same copy-then-recrypt pattern as FishingMail.Set, applied to the six reward fields.
	/// </summary>
	public void Set(FishingContestReward v){
		__strID.val = v.m_strID;
		__iGold.val = v.m_iGold;
		__iCash.val = v.m_iCash;
		__strItemID.val = v.m_strItemID;
		__iItemCount.val = v.m_iItemCount;
		__strRanking.val = v.m_strRanking;

		if(IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt(){
		base.SetCrypt();
		__strID.SetCrypt();
		__iGold.SetCrypt();
		__iCash.SetCrypt();
		__strItemID.SetCrypt();
		__iItemCount.SetCrypt();
		__strRanking.SetCrypt();
	}

	/// <summary>
	/// Returns false at the first field the stream fails to write, so the tag order 1 to 6 is also
	/// the order of the output.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s){
		if(!s.Write(__strID, 1)) return false;
		if(!s.Write(__iGold, 2)) return false;
		if(!s.Write(__iCash, 3)) return false;
		if(!s.Write(__strItemID, 4)) return false;
		if(!s.Write(__iItemCount, 5)) return false;
		if(!s.Write(__strRanking, 6)) return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s){
		if(!s.Read(__strID, 1)) return false;
		if(!s.Read(__iGold, 2)) return false;
		if(!s.Read(__iCash, 3)) return false;
		if(!s.Read(__strItemID, 4)) return false;
		if(!s.Read(__iItemCount, 5)) return false;
		if(!s.Read(__strRanking, 6)) return false;

		return true;
	}

	public override void Write(JSONObject json){
		json.SetField("m1", m_strID);
		json.SetField("m2", m_iGold);
		json.SetField("m3", m_iCash);
		json.SetField("m4", m_strItemID);
		json.SetField("m5", m_iItemCount);
		json.SetField("m6", m_strRanking);
	}

	/// <summary>
	/// JSON keys m1 to m6 line up with the stream tags used in Read(BProtocolStreamRead) above.
	/// </summary>
	public override void Read(JSONObject json){
		m_strID			= json["m1"].str;
		m_iGold			= json["m2"].i;
		m_iCash			= json["m3"].i;
		m_strItemID		= json["m4"].str;
		m_iItemCount	= json["m5"].i;
		m_strRanking	= json["m6"].str;
	}

}
/// <summary>
/// Contest record with sixteen fields whose tags are not contiguous: 1, 3 to 14, then 27 to 29,
/// with tag 12 carrying a nested array of rewards.
/// </summary>
public class FishingContest : BProtocolBase {
	private BCryptString						__strID;
	private BCryptInt							__iTimeBegin;
	private BCryptInt							__iTimeEnd;
	private BCryptString						__strMapID;
	private BCryptString						__strFishID;
	private BCryptString						__strRuleID;
	private BCryptInt							__iCostGold;
	private BCryptInt							__iCostCash;
	private BCryptInt							__iLevelMin;
	private BCryptInt							__iLevelMax;
	/// <summary>
	/// Only non-scalar field in the file; it is created once in the constructor and never replaced,
	/// so all access goes through the same list instance.
	/// </summary>
	private BCryptList<FishingContestReward>	__listReward;
	private BCryptString						__strCash;
	private BCryptString						__strGold;
	private BCryptString						__strDateBegin;
	private BCryptString						__strDateEnd;
	private BCryptString						__strEventName;

	public FishingContest() {
		__strID = new BCryptString();
		__iTimeBegin = new BCryptInt();
		__iTimeEnd = new BCryptInt();
		__strMapID = new BCryptString();
		__strFishID = new BCryptString();
		__strRuleID = new BCryptString();
		__iCostGold = new BCryptInt();
		__iCostCash = new BCryptInt();
		__iLevelMin = new BCryptInt();
		__iLevelMax = new BCryptInt();
		// Starts empty, so a contest that is never read or set has zero rewards rather than a null
		// list.
		__listReward = new BCryptList<FishingContestReward>();
		__strCash = new BCryptString();
		__strGold = new BCryptString();
		__strDateBegin = new BCryptString();
		__strDateEnd = new BCryptString();
		__strEventName = new BCryptString();
	}

	public string m_strID {
		get{ return __strID.val; }
		set{ __strID.val = value; }
	}

	public int m_iTimeBegin {
		get{ return __iTimeBegin.val; }
		set{ __iTimeBegin.val = value; }
	}

	public int m_iTimeEnd {
		get{ return __iTimeEnd.val; }
		set{ __iTimeEnd.val = value; }
	}

	public string m_strMapID {
		get{ return __strMapID.val; }
		set{ __strMapID.val = value; }
	}

	public string m_strFishID {
		get{ return __strFishID.val; }
		set{ __strFishID.val = value; }
	}

	public string m_strRuleID {
		get{ return __strRuleID.val; }
		set{ __strRuleID.val = value; }
	}

	public int m_iCostGold {
		get{ return __iCostGold.val; }
		set{ __iCostGold.val = value; }
	}

	public int m_iCostCash {
		get{ return __iCostCash.val; }
		set{ __iCostCash.val = value; }
	}

	public int m_iLevelMin {
		get{ return __iLevelMin.val; }
		set{ __iLevelMin.val = value; }
	}

	public int m_iLevelMax {
		get{ return __iLevelMax.val; }
		set{ __iLevelMax.val = value; }
	}

	/// <summary>
	/// Getter only; callers change rewards by editing this list in place, and Set, ReadArray and
	/// the JSON reader all fill this same instance.
	/// </summary>
	public BCryptList<FishingContestReward>	m_listReward {
		get { return __listReward; }
	}

	public string m_strCash {
		get{ return __strCash.val; }
		set{ __strCash.val = value; }
	}

	public string m_strGold {
		get{ return __strGold.val; }
		set{ __strGold.val = value; }
	}

	public string m_strDateBegin {
		get{ return __strDateBegin.val; }
		set{ __strDateBegin.val = value; }
	}

	public string m_strDateEnd {
		get{ return __strDateEnd.val; }
		set{ __strDateEnd.val = value; }
	}

	public string m_strEventName {
		get{ return __strEventName.val; }
		set{ __strEventName.val = value; }
	}

	public override UInt16 PacketID(){ return 0; }

	public void Set(FishingContest v){
		__strID.val = v.m_strID;
		__iTimeBegin.val = v.m_iTimeBegin;
		__iTimeEnd.val = v.m_iTimeEnd;
		__strMapID.val = v.m_strMapID;
		__strFishID.val = v.m_strFishID;
		__strRuleID.val = v.m_strRuleID;
		__iCostGold.val = v.m_iCostGold;
		__iCostCash.val = v.m_iCostCash;
		__iLevelMin.val = v.m_iLevelMin;
		__iLevelMax.val = v.m_iLevelMax;
		// The list is filled through its own Set method rather than by assigning v's list, since
		// the field has no setter and must stay the same instance.
		__listReward.Set(v.m_listReward);
		__strCash.val = v.m_strCash;
		__strGold.val = v.m_strGold;
		__strDateBegin.val = v.m_strDateBegin;
		__strDateEnd.val = v.m_strDateEnd;
		__strEventName.val = v.m_strEventName;

		if(IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt(){
		base.SetCrypt();
		__strID.SetCrypt();
		__iTimeBegin.SetCrypt();
		__iTimeEnd.SetCrypt();
		__strMapID.SetCrypt();
		__strFishID.SetCrypt();
		__strRuleID.SetCrypt();
		__iCostGold.SetCrypt();
		__iCostCash.SetCrypt();
		__iLevelMin.SetCrypt();
		__iLevelMax.SetCrypt();
		__listReward.SetCrypt();
		__strCash.SetCrypt();
		__strGold.SetCrypt();
		__strDateBegin.SetCrypt();
		__strDateEnd.SetCrypt();
		__strEventName.SetCrypt();
	}

	/// <summary>
	/// Tag 2 is not used and tags 15 to 26 are skipped; Read must use exactly the same numbers for
	/// each field or values land in the wrong place.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s){
		if(!s.Write(__strID, 1)) return false;
		if(!s.Write(__iTimeBegin, 3)) return false;
		if(!s.Write(__iTimeEnd, 4)) return false;
		if(!s.Write(__strMapID, 5)) return false;
		if(!s.Write(__strFishID, 6)) return false;
		if(!s.Write(__strRuleID, 7)) return false;
		if(!s.Write(__iCostGold, 8)) return false;
		if(!s.Write(__iCostCash, 9)) return false;
		if(!s.Write(__iLevelMin, 10)) return false;
		if(!s.Write(__iLevelMax, 11)) return false;
		// The reward list goes out as one array under tag 12, placed between the level bounds (11)
		// and __strCash (13) in the write order.
		if(!s.WriteArray<FishingContestReward>(m_listReward, 12)) return false;
		if(!s.Write(__strCash, 13)) return false;
		if(!s.Write(__strGold, 14)) return false;
		// Tag jumps from 14 to 27 here, and the JSON form uses the matching keys m27 to m29.
		if(!s.Write(__strDateBegin, 27)) return false;
		if(!s.Write(__strDateEnd, 28)) return false;
		if(!s.Write(__strEventName, 29)) return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s){
		if(!s.Read(__strID, 1)) return false;
		if(!s.Read(__iTimeBegin, 3)) return false;
		if(!s.Read(__iTimeEnd, 4)) return false;
		if(!s.Read(__strMapID, 5)) return false;
		if(!s.Read(__strFishID, 6)) return false;
		if(!s.Read(__strRuleID, 7)) return false;
		if(!s.Read(__iCostGold, 8)) return false;
		if(!s.Read(__iCostCash, 9)) return false;
		if(!s.Read(__iLevelMin, 10)) return false;
		if(!s.Read(__iLevelMax, 11)) return false;
		// Reads tag 12 into the existing m_listReward; a false result from the array read stops
		// the method before the cash, gold, date and event-name fields.
		if(!s.ReadArray<FishingContestReward>(m_listReward, 12)) return false;
		if(!s.Read(__strCash, 13)) return false;
		if(!s.Read(__strGold, 14)) return false;
		if(!s.Read(__strDateBegin, 27)) return false;
		if(!s.Read(__strDateEnd, 28)) return false;
		if(!s.Read(__strEventName, 29)) return false;

		return true;
	}

	/// <summary>
	/// Scalar fields use "m" plus their stream tag, and the reward list becomes a JSON array under
	/// m12 between m11 and m13.
	/// </summary>
	public override void Write(JSONObject json){
		json.SetField("m1", m_strID);
		json.SetField("m3", m_iTimeBegin);
		json.SetField("m4", m_iTimeEnd);
		json.SetField("m5", m_strMapID);
		json.SetField("m6", m_strFishID);
		json.SetField("m7", m_strRuleID);
		json.SetField("m8", m_iCostGold);
		json.SetField("m9", m_iCostCash);
		json.SetField("m10", m_iLevelMin);
		json.SetField("m11", m_iLevelMax);
		// Each reward is serialized into its own fresh JSON object by the reward's Write, then
		// appended, so the array keeps the list's order; an empty list yields an empty array.
		JSONObject obj12 = JSONObject.arr;
		foreach(FishingContestReward obj in m_listReward){
			JSONObject j = JSONObject.obj;
			obj.Write(j);
			obj12.Add(j);
		}
		json.SetField("m12", obj12);
		json.SetField("m13", m_strCash);
		json.SetField("m14", m_strGold);
		json.SetField("m27", m_strDateBegin);
		json.SetField("m28", m_strDateEnd);
		json.SetField("m29", m_strEventName);
	}

	/// <summary>
	/// Scalars are read by key; the rewards under m12 are added to m_listReward without clearing it
	/// first, so reading into a new instance gives exactly the valid entries from the JSON.
	/// </summary>
	public override void Read(JSONObject json){
		m_strID			= json["m1"].str;
		m_iTimeBegin	= json["m3"].i;
		m_iTimeEnd		= json["m4"].i;
		m_strMapID		= json["m5"].str;
		m_strFishID		= json["m6"].str;
		m_strRuleID		= json["m7"].str;
		m_iCostGold		= json["m8"].i;
		m_iCostCash		= json["m9"].i;
		m_iLevelMin		= json["m10"].i;
		m_iLevelMax		= json["m11"].i;
		// If m12 is absent as an array the reward list is left untouched and reading continues
		// with the remaining keys.
		if(json["m12"].type == JSONObject.Type.ARRAY){
			JSONObject obj12 = json["m12"];
			foreach(JSONObject j in obj12.list){
				// A non-object element is skipped, with an error logged only when D.L is true; the
				// other elements are still read.
				if(j.type != JSONObject.Type.OBJECT){
					if(D.L) UnityEngine.Debug.LogError("json is not object," + j.type);
					continue;
				}
				FishingContestReward obj = new FishingContestReward();
				obj.Read(j);
				// Each element becomes a new FishingContestReward filled from its own JSON object,
				// so no reward instance is shared with another list.
				m_listReward.Add(obj);
			}
		}
		// These reads run after the reward loop, so a skipped reward element does not affect the
		// remaining scalar fields.
		m_strCash		= json["m13"].str;
		m_strGold		= json["m14"].str;
		m_strDateBegin	= json["m27"].str;
		m_strDateEnd	= json["m28"].str;
		m_strEventName	= json["m29"].str;
	}

}
/// <summary>
/// Eleven-field record with two longs, two strings, four ints and three bools, tagged 1 to 11 in
/// both the stream and JSON forms.
/// </summary>
public class EquipSocketItemInfo : BProtocolBase {
	private BCryptInt64		__nSocketItemUID;
	private BCryptInt64		__nTargetItemUID;
	private BCryptString	__strItemID;
	private BCryptString	__strAttr;
	private BCryptInt		__iCount;
	private BCryptInt		__iGrade;
	private BCryptInt		__iExp;
	private BCryptInt		__iOrder;
	/// <summary>
	/// Booleans use BCryptBool and are read back from JSON with .b, unlike the int and long fields.
	/// </summary>
	private BCryptBool		__bNew;
	private BCryptBool		__bMain;
	private BCryptBool		__bFavorite;

	public EquipSocketItemInfo() {
		__nSocketItemUID = new BCryptInt64();
		__nTargetItemUID = new BCryptInt64();
		__strItemID = new BCryptString();
		__strAttr = new BCryptString();
		__iCount = new BCryptInt();
		__iGrade = new BCryptInt();
		__iExp = new BCryptInt();
		__iOrder = new BCryptInt();
		__bNew = new BCryptBool();
		__bMain = new BCryptBool();
		__bFavorite = new BCryptBool();
	}

	public long m_nSocketItemUID {
		get{ return __nSocketItemUID.val; }
		set{ __nSocketItemUID.val = value; }
	}

	public long m_nTargetItemUID {
		get{ return __nTargetItemUID.val; }
		set{ __nTargetItemUID.val = value; }
	}

	public string m_strItemID {
		get{ return __strItemID.val; }
		set{ __strItemID.val = value; }
	}

	public string m_strAttr {
		get{ return __strAttr.val; }
		set{ __strAttr.val = value; }
	}

	public int m_iCount {
		get{ return __iCount.val; }
		set{ __iCount.val = value; }
	}

	public int m_iGrade {
		get{ return __iGrade.val; }
		set{ __iGrade.val = value; }
	}

	public int m_iExp {
		get{ return __iExp.val; }
		set{ __iExp.val = value; }
	}

	public int m_iOrder {
		get{ return __iOrder.val; }
		set{ __iOrder.val = value; }
	}

	public bool m_bNew {
		get{ return __bNew.val; }
		set{ __bNew.val = value; }
	}

	public bool m_bMain {
		get{ return __bMain.val; }
		set{ __bMain.val = value; }
	}

	public bool m_bFavorite {
		get{ return __bFavorite.val; }
		set{ __bFavorite.val = value; }
	}

	public override UInt16 PacketID(){ return 0; }

	public void Set(EquipSocketItemInfo v){
		__nSocketItemUID.val = v.m_nSocketItemUID;
		__nTargetItemUID.val = v.m_nTargetItemUID;
		__strItemID.val = v.m_strItemID;
		__strAttr.val = v.m_strAttr;
		__iCount.val = v.m_iCount;
		__iGrade.val = v.m_iGrade;
		__iExp.val = v.m_iExp;
		__iOrder.val = v.m_iOrder;
		__bNew.val = v.m_bNew;
		__bMain.val = v.m_bMain;
		__bFavorite.val = v.m_bFavorite;

		if(IsCrypt)
			SetCrypt();
	}

	public override void SetCrypt(){
		base.SetCrypt();
		__nSocketItemUID.SetCrypt();
		__nTargetItemUID.SetCrypt();
		__strItemID.SetCrypt();
		__strAttr.SetCrypt();
		__iCount.SetCrypt();
		__iGrade.SetCrypt();
		__iExp.SetCrypt();
		__iOrder.SetCrypt();
		__bNew.SetCrypt();
		__bMain.SetCrypt();
		__bFavorite.SetCrypt();
	}

	/// <summary>
	/// Same early-exit pattern as the other types: the first failed write returns false and the
	/// fields after it are not written.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s){
		if(!s.Write(__nSocketItemUID, 1)) return false;
		if(!s.Write(__nTargetItemUID, 2)) return false;
		if(!s.Write(__strItemID, 3)) return false;
		if(!s.Write(__strAttr, 4)) return false;
		if(!s.Write(__iCount, 5)) return false;
		if(!s.Write(__iGrade, 6)) return false;
		if(!s.Write(__iExp, 7)) return false;
		if(!s.Write(__iOrder, 8)) return false;
		if(!s.Write(__bNew, 9)) return false;
		if(!s.Write(__bMain, 10)) return false;
		if(!s.Write(__bFavorite, 11)) return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s){
		if(!s.Read(__nSocketItemUID, 1)) return false;
		if(!s.Read(__nTargetItemUID, 2)) return false;
		if(!s.Read(__strItemID, 3)) return false;
		if(!s.Read(__strAttr, 4)) return false;
		if(!s.Read(__iCount, 5)) return false;
		if(!s.Read(__iGrade, 6)) return false;
		if(!s.Read(__iExp, 7)) return false;
		if(!s.Read(__iOrder, 8)) return false;
		if(!s.Read(__bNew, 9)) return false;
		if(!s.Read(__bMain, 10)) return false;
		if(!s.Read(__bFavorite, 11)) return false;

		return true;
	}

	/// <summary>
	/// Keys m1 to m11 follow the stream tags; the three bool fields go in as m9, m10 and m11.
	/// </summary>
	public override void Write(JSONObject json){
		json.SetField("m1", m_nSocketItemUID);
		json.SetField("m2", m_nTargetItemUID);
		json.SetField("m3", m_strItemID);
		json.SetField("m4", m_strAttr);
		json.SetField("m5", m_iCount);
		json.SetField("m6", m_iGrade);
		json.SetField("m7", m_iExp);
		json.SetField("m8", m_iOrder);
		json.SetField("m9", m_bNew);
		json.SetField("m10", m_bMain);
		json.SetField("m11", m_bFavorite);
	}

	/// <summary>
	/// Reads .l for both UIDs, .str for the item ID and attribute, .i for the four ints and .b for
	/// the three flags, all assigned through the properties.
	/// </summary>
	public override void Read(JSONObject json){
		m_nSocketItemUID		= json["m1"].l;
		m_nTargetItemUID		= json["m2"].l;
		m_strItemID		= json["m3"].str;
		m_strAttr		= json["m4"].str;
		m_iCount		= json["m5"].i;
		m_iGrade		= json["m6"].i;
		m_iExp		= json["m7"].i;
		m_iOrder		= json["m8"].i;
		m_bNew		= json["m9"].b;
		m_bMain		= json["m10"].b;
		m_bFavorite		= json["m11"].b;
	}

}
