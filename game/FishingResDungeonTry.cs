/// <summary>
/// Reply message with 27 fields, each held in a BCrypt wrapper. They carry a return code, fish
/// values, reward amounts with their before values, two FishingLandingRankData lists, two
/// FishingItem lists, several flags and a division state. Data enters through Set from another
/// instance, the binary Read or the JSON Read, and leaves through the matching Write methods. Every
/// path visits the fields in declaration order, and the stream tags and JSON keys share the numbers
/// 1 to 27. FishingReqDungeonTry.NewRes creates this type as its reply.
/// </summary>
public class FishingResDungeonTry : BProtocolBase {
	public delegate void ResFunc(FishingResDungeonTry res);
	public static ushort PACKET_ID { get { return 201; } }
	/// <summary>
	/// Named return codes that callers can compare with ReturnCode(), which reports m_iReturnCode.
	/// </summary>
	public const int ReturnCode_Fail_NotLogin = -1;
	public const int ReturnCode_Fail_NoData = -2;
	public const int ReturnCode_Fail_DB = -3;
	public const int ReturnCode_Time_Over = 603;
	/// <summary>
	/// Each field is a BCrypt wrapper allocated once in the constructor. The scalar properties read
	/// and write its val, while the list fields are exposed directly so callers fill them in place.
	/// </summary>
	private BCryptInt __iReturnCode;
	private BCryptString __strFishID;
	private BCryptFloat __fHP;
	private BCryptFloat __fFishLength;
	private BCryptInt __iRewardGold;
	private BCryptInt __iRewardCash;
	private BCryptString __strRewardItemID;
	private BCryptInt __iRewardExp;
	private BCryptList<FishingLandingRankData> __listWorldBest;
	private BCryptList<FishingLandingRankData> __listFriendBest;
	private BCryptInt __iRewardPoint;
	private BCryptBool __bNight;
	private BCryptList<FishingItem> __listEquipItem;
	private BCryptInt __iFishGrade;
	private BCryptFloat __fFishLengthForHP;
	private BCryptInt __iRewardExpBefore;
	private BCryptInt __iRewardGoldBefore;
	private BCryptInt __iRewardItemCount;
	private BCryptInt __iRewardItemUpgrade;
	/// <summary>
	/// Holds a string value, so it uses the string wrapper and is read from JSON with .str.
	/// </summary>
	private BCryptString __iRewardItemAttr;
	private BCryptInt __iRewardPxp;
	private BCryptInt __iRewardPxpBefore;
	private BCryptList<FishingItem> __listDropItems;
	private BCryptBool __bIsLiveBait;
	private BCryptBool __bDungeonTimeover;
	private BCryptBool __bDungeonLevelUp;
	private BCryptInt __iDivisionState;
	/// <summary>
	/// Allocates every wrapper and list up front, so the properties, Set, SetCrypt and the
	/// serializers can use them without null checks. A new field needs an allocation here, plus
	/// entries in Set, SetCrypt, both stream methods and both JSON methods.
	/// </summary>
	public FishingResDungeonTry() {
		__iReturnCode = new BCryptInt();
		__strFishID = new BCryptString();
		__fHP = new BCryptFloat();
		__fFishLength = new BCryptFloat();
		__iRewardGold = new BCryptInt();
		__iRewardCash = new BCryptInt();
		__strRewardItemID = new BCryptString();
		__iRewardExp = new BCryptInt();
		__listWorldBest = new BCryptList<FishingLandingRankData>();
		__listFriendBest = new BCryptList<FishingLandingRankData>();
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
		__bIsLiveBait = new BCryptBool();
		__bDungeonTimeover = new BCryptBool();
		__bDungeonLevelUp = new BCryptBool();
		__iDivisionState = new BCryptInt();
	}
	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	public string m_strFishID { get { return __strFishID.val; } set { __strFishID.val = value; } }
	public float m_fHP { get { return __fHP.val; } set { __fHP.val = value; } }
	public float m_fFishLength { get { return __fFishLength.val; } set { __fFishLength.val = value; } }
	public int m_iRewardGold { get { return __iRewardGold.val; } set { __iRewardGold.val = value; } }
	public int m_iRewardCash { get { return __iRewardCash.val; } set { __iRewardCash.val = value; } }
	public string m_strRewardItemID { get { return __strRewardItemID.val; } set { __strRewardItemID.val = value; } }
	public int m_iRewardExp { get { return __iRewardExp.val; } set { __iRewardExp.val = value; } }
	/// <summary>
	/// The list properties have no setter, so content is replaced through the list's own Set or
	/// changed with its other methods, and the list object stays the same.
	/// </summary>
	public BCryptList<FishingLandingRankData> m_listWorldBest { get { return __listWorldBest; } }
	public BCryptList<FishingLandingRankData> m_listFriendBest { get { return __listFriendBest; } }
	public int m_iRewardPoint { get { return __iRewardPoint.val; } set { __iRewardPoint.val = value; } }
	public bool m_bNight { get { return __bNight.val; } set { __bNight.val = value; } }
	public BCryptList<FishingItem> m_listEquipItem { get { return __listEquipItem; } }
	public int m_iFishGrade { get { return __iFishGrade.val; } set { __iFishGrade.val = value; } }
	public float m_fFishLengthForHP { get { return __fFishLengthForHP.val; } set { __fFishLengthForHP.val = value; } }
	public int m_iRewardExpBefore { get { return __iRewardExpBefore.val; } set { __iRewardExpBefore.val = value; } }
	public int m_iRewardGoldBefore { get { return __iRewardGoldBefore.val; } set { __iRewardGoldBefore.val = value; } }
	public int m_iRewardItemCount { get { return __iRewardItemCount.val; } set { __iRewardItemCount.val = value; } }
	public int m_iRewardItemUpgrade { get { return __iRewardItemUpgrade.val; } set { __iRewardItemUpgrade.val = value; } }
	public string m_iRewardItemAttr { get { return __iRewardItemAttr.val; } set { __iRewardItemAttr.val = value; } }
	public int m_iRewardPxp { get { return __iRewardPxp.val; } set { __iRewardPxp.val = value; } }
	public int m_iRewardPxpBefore { get { return __iRewardPxpBefore.val; } set { __iRewardPxpBefore.val = value; } }
	public BCryptList<FishingItem> m_listDropItems { get { return __listDropItems; } }
	public bool m_bIsLiveBait { get { return __bIsLiveBait.val; } set { __bIsLiveBait.val = value; } }
	public bool m_bDungeonTimeover { get { return __bDungeonTimeover.val; } set { __bDungeonTimeover.val = value; } }
	public bool m_bDungeonLevelUp { get { return __bDungeonLevelUp.val; } set { __bDungeonLevelUp.val = value; } }
	public int m_iDivisionState { get { return __iDivisionState.val; } set { __iDivisionState.val = value; } }
	public override ushort PacketID() { return PACKET_ID; }
	/// <summary>
	/// As an override, this lets code holding a BProtocolBase reference read the result code of
	/// this reply without knowing the concrete type.
	/// </summary>
	public override int ReturnCode() { return m_iReturnCode; }
	/// <summary>
	/// Copies every field from v into this instance's existing wrappers, with lists going through
	/// their own Set. It then re-runs SetCrypt when IsCrypt is true, so the copied values pass
	/// through the same per-field crypt calls as the rest of the object.
	/// </summary>
	public void Set(FishingResDungeonTry v) {
		__iReturnCode.val = v.m_iReturnCode;
		__strFishID.val = v.m_strFishID;
		__fHP.val = v.m_fHP;
		__fFishLength.val = v.m_fFishLength;
		__iRewardGold.val = v.m_iRewardGold;
		__iRewardCash.val = v.m_iRewardCash;
		__strRewardItemID.val = v.m_strRewardItemID;
		__iRewardExp.val = v.m_iRewardExp;
		__listWorldBest.Set(v.m_listWorldBest);
		__listFriendBest.Set(v.m_listFriendBest);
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
		__bIsLiveBait.val = v.m_bIsLiveBait;
		__bDungeonTimeover.val = v.m_bDungeonTimeover;
		__bDungeonLevelUp.val = v.m_bDungeonLevelUp;
		__iDivisionState.val = v.m_iDivisionState;
		if (IsCrypt) { SetCrypt(); }
	}
	/// <summary>
	/// Calls the base first and then each of the 27 wrappers in declaration order. A field left out
	/// here would skip the crypt step that all the others take.
	/// </summary>
	public override void SetCrypt() {
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__strFishID.SetCrypt();
		__fHP.SetCrypt();
		__fFishLength.SetCrypt();
		__iRewardGold.SetCrypt();
		__iRewardCash.SetCrypt();
		__strRewardItemID.SetCrypt();
		__iRewardExp.SetCrypt();
		__listWorldBest.SetCrypt();
		__listFriendBest.SetCrypt();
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
		__bIsLiveBait.SetCrypt();
		__bDungeonTimeover.SetCrypt();
		__bDungeonLevelUp.SetCrypt();
		__iDivisionState.SetCrypt();
	}
	/// <summary>
	/// Writes the 27 fields with tags 1 to 27 in declaration order, scalars through Write and lists
	/// through WriteArray. The first rejected field ends the method with false, so the fields after
	/// it are not written. Read below uses the same tags and order, so the two methods must change
	/// together.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s) {
		if (!s.Write(__iReturnCode, 1)) return false;
		if (!s.Write(__strFishID, 2)) return false;
		if (!s.Write(__fHP, 3)) return false;
		if (!s.Write(__fFishLength, 4)) return false;
		if (!s.Write(__iRewardGold, 5)) return false;
		if (!s.Write(__iRewardCash, 6)) return false;
		if (!s.Write(__strRewardItemID, 7)) return false;
		if (!s.Write(__iRewardExp, 8)) return false;
		// WriteArray is given the list property rather than the private field, and both refer to
		// the same list object.
		if (!s.WriteArray<FishingLandingRankData>(m_listWorldBest, 9)) return false;
		if (!s.WriteArray<FishingLandingRankData>(m_listFriendBest, 10)) return false;
		if (!s.Write(__iRewardPoint, 11)) return false;
		if (!s.Write(__bNight, 12)) return false;
		if (!s.WriteArray<FishingItem>(m_listEquipItem, 13)) return false;
		if (!s.Write(__iFishGrade, 14)) return false;
		if (!s.Write(__fFishLengthForHP, 15)) return false;
		if (!s.Write(__iRewardExpBefore, 16)) return false;
		if (!s.Write(__iRewardGoldBefore, 17)) return false;
		if (!s.Write(__iRewardItemCount, 18)) return false;
		if (!s.Write(__iRewardItemUpgrade, 19)) return false;
		if (!s.Write(__iRewardItemAttr, 20)) return false;
		if (!s.Write(__iRewardPxp, 21)) return false;
		if (!s.Write(__iRewardPxpBefore, 22)) return false;
		if (!s.WriteArray<FishingItem>(m_listDropItems, 23)) return false;
		if (!s.Write(__bIsLiveBait, 24)) return false;
		if (!s.Write(__bDungeonTimeover, 25)) return false;
		if (!s.Write(__bDungeonLevelUp, 26)) return false;
		if (!s.Write(__iDivisionState, 27)) return false;
		return true;
	}
	/// <summary>
	/// Mirrors Write tag for tag and fills the existing wrappers and lists. It returns false at the
	/// first field the stream cannot read and skips the later ones, which keep their earlier
	/// values.
	/// </summary>
	public override bool Read(BProtocolStreamRead s) {
		if (!s.Read(__iReturnCode, 1)) return false;
		if (!s.Read(__strFishID, 2)) return false;
		if (!s.Read(__fHP, 3)) return false;
		if (!s.Read(__fFishLength, 4)) return false;
		if (!s.Read(__iRewardGold, 5)) return false;
		if (!s.Read(__iRewardCash, 6)) return false;
		if (!s.Read(__strRewardItemID, 7)) return false;
		if (!s.Read(__iRewardExp, 8)) return false;
		if (!s.ReadArray<FishingLandingRankData>(m_listWorldBest, 9)) return false;
		if (!s.ReadArray<FishingLandingRankData>(m_listFriendBest, 10)) return false;
		if (!s.Read(__iRewardPoint, 11)) return false;
		if (!s.Read(__bNight, 12)) return false;
		if (!s.ReadArray<FishingItem>(m_listEquipItem, 13)) return false;
		if (!s.Read(__iFishGrade, 14)) return false;
		if (!s.Read(__fFishLengthForHP, 15)) return false;
		if (!s.Read(__iRewardExpBefore, 16)) return false;
		if (!s.Read(__iRewardGoldBefore, 17)) return false;
		if (!s.Read(__iRewardItemCount, 18)) return false;
		if (!s.Read(__iRewardItemUpgrade, 19)) return false;
		if (!s.Read(__iRewardItemAttr, 20)) return false;
		if (!s.Read(__iRewardPxp, 21)) return false;
		if (!s.Read(__iRewardPxpBefore, 22)) return false;
		if (!s.ReadArray<FishingItem>(m_listDropItems, 23)) return false;
		if (!s.Read(__bIsLiveBait, 24)) return false;
		if (!s.Read(__bDungeonTimeover, 25)) return false;
		if (!s.Read(__bDungeonLevelUp, 26)) return false;
		if (!s.Read(__iDivisionState, 27)) return false;
		return true;
	}
	/// <summary>
	/// Uses keys m1 to m27, numbered to match the stream tags. Each list becomes a JSON array with
	/// one object per element, written by that element's own Write. An empty list still produces an
	/// empty array under its key rather than leaving the key out.
	/// </summary>
	public override void Write(JSONObject json) {
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_strFishID);
		json.SetField("m3", m_fHP);
		json.SetField("m4", m_fFishLength);
		json.SetField("m5", m_iRewardGold);
		json.SetField("m6", m_iRewardCash);
		json.SetField("m7", m_strRewardItemID);
		json.SetField("m8", m_iRewardExp);
		JSONObject jsonm_listWorldBest = new JSONObject(JSONObject.Type.ARRAY);
		foreach (FishingLandingRankData cm_listWorldBest in m_listWorldBest) {
			JSONObject jo0 = JSONObject.obj; cm_listWorldBest.Write(jo0);  jsonm_listWorldBest.Add(jo0);
		}
		json.SetField("m9", jsonm_listWorldBest);
		JSONObject jsonm_listFriendBest = new JSONObject(JSONObject.Type.ARRAY);
		foreach (FishingLandingRankData cm_listFriendBest in m_listFriendBest) {
			JSONObject jo0 = JSONObject.obj; cm_listFriendBest.Write(jo0);  jsonm_listFriendBest.Add(jo0);
		}
		json.SetField("m10", jsonm_listFriendBest);
		json.SetField("m11", m_iRewardPoint);
		json.SetField("m12", m_bNight);
		JSONObject jsonm_listEquipItem = new JSONObject(JSONObject.Type.ARRAY);
		foreach (FishingItem cm_listEquipItem in m_listEquipItem) {
			JSONObject jo0 = JSONObject.obj; cm_listEquipItem.Write(jo0);  jsonm_listEquipItem.Add(jo0);
		}
		json.SetField("m13", jsonm_listEquipItem);
		json.SetField("m14", m_iFishGrade);
		json.SetField("m15", m_fFishLengthForHP);
		json.SetField("m16", m_iRewardExpBefore);
		json.SetField("m17", m_iRewardGoldBefore);
		json.SetField("m18", m_iRewardItemCount);
		json.SetField("m19", m_iRewardItemUpgrade);
		json.SetField("m20", m_iRewardItemAttr);
		json.SetField("m21", m_iRewardPxp);
		json.SetField("m22", m_iRewardPxpBefore);
		JSONObject jsonm_listDropItems = new JSONObject(JSONObject.Type.ARRAY);
		foreach (FishingItem cm_listDropItems in m_listDropItems) {
			JSONObject jo0 = JSONObject.obj; cm_listDropItems.Write(jo0);  jsonm_listDropItems.Add(jo0);
		}
		json.SetField("m23", jsonm_listDropItems);
		json.SetField("m24", m_bIsLiveBait);
		json.SetField("m25", m_bDungeonTimeover);
		json.SetField("m26", m_bDungeonLevelUp);
		json.SetField("m27", m_iDivisionState);
	}
	/// <summary>
	/// Reads the same m1 to m27 keys. Scalars are taken straight from the .i, .f, .str and .b
	/// accessors. Each list is filled only when its key holds an array, so a value of any other
	/// type leaves that list as it was.
	/// </summary>
	public override void Read(JSONObject json) {
		m_iReturnCode = json["m1"].i;
		m_strFishID = json["m2"].str;
		m_fHP = json["m3"].f;
		m_fFishLength = json["m4"].f;
		m_iRewardGold = json["m5"].i;
		m_iRewardCash = json["m6"].i;
		m_strRewardItemID = json["m7"].str;
		m_iRewardExp = json["m8"].i;
		// Elements are appended with Add to whatever the list already holds, so reading into an
		// instance whose lists are not empty keeps the old entries ahead of the new ones.
		if (json["m9"].type == JSONObject.Type.ARRAY) {
			JSONObject jsonm_listWorldBest = json["m9"];
			foreach (JSONObject jo in jsonm_listWorldBest.list) {
				// Entries that are not JSON objects are skipped, and the rest of the array is
				// still read; they are logged as errors only when D.L is true. For example, an
				// array holding an object, a number and an object yields two elements.
				if (jo.type != JSONObject.Type.OBJECT) {
					if (D.L) { UnityEngine.Debug.LogError("json is not object," + jo.type); }
					continue;
				}
				// A new element is created for each accepted entry and filled by its own Read
				// before being added.
				FishingLandingRankData v = new FishingLandingRankData();
				v.Read(jo);
				m_listWorldBest.Add(v);
			}
		}
		// The friend rank list under m10 follows the same array check, skip and append rules as
		// m9.
		if (json["m10"].type == JSONObject.Type.ARRAY) {
			JSONObject jsonm_listFriendBest = json["m10"];
			foreach (JSONObject jo in jsonm_listFriendBest.list) {
				if (jo.type != JSONObject.Type.OBJECT) {
					if (D.L) { UnityEngine.Debug.LogError("json is not object," + jo.type); }
					continue;
				}
				FishingLandingRankData v = new FishingLandingRankData();
				v.Read(jo);
				m_listFriendBest.Add(v);
			}
		}
		m_iRewardPoint = json["m11"].i;
		m_bNight = json["m12"].b;
		// The equip item list under m13 follows the same pattern, building FishingItem elements
		// instead of rank entries.
		if (json["m13"].type == JSONObject.Type.ARRAY) {
			JSONObject jsonm_listEquipItem = json["m13"];
			foreach (JSONObject jo in jsonm_listEquipItem.list) {
				if (jo.type != JSONObject.Type.OBJECT) {
					if (D.L) { UnityEngine.Debug.LogError("json is not object," + jo.type); }
					continue;
				}
				FishingItem v = new FishingItem();
				v.Read(jo);
				m_listEquipItem.Add(v);
			}
		}
		m_iFishGrade = json["m14"].i;
		m_fFishLengthForHP = json["m15"].f;
		m_iRewardExpBefore = json["m16"].i;
		m_iRewardGoldBefore = json["m17"].i;
		m_iRewardItemCount = json["m18"].i;
		m_iRewardItemUpgrade = json["m19"].i;
		// m20 is read with .str because this field holds a string.
		m_iRewardItemAttr = json["m20"].str;
		m_iRewardPxp = json["m21"].i;
		m_iRewardPxpBefore = json["m22"].i;
		// The drop item list under m23 repeats the m13 pattern with FishingItem elements.
		if (json["m23"].type == JSONObject.Type.ARRAY) {
			JSONObject jsonm_listDropItems = json["m23"];
			foreach (JSONObject jo in jsonm_listDropItems.list) {
				if (jo.type != JSONObject.Type.OBJECT) {
					if (D.L) { UnityEngine.Debug.LogError("json is not object," + jo.type); }
					continue;
				}
				FishingItem v = new FishingItem();
				v.Read(jo);
				m_listDropItems.Add(v);
			}
		}
		// The last four fields mirror tags 24 to 27 of the stream layout.
		m_bIsLiveBait = json["m24"].b;
		m_bDungeonTimeover = json["m25"].b;
		m_bDungeonLevelUp = json["m26"].b;
		m_iDivisionState = json["m27"].i;
	}
}
