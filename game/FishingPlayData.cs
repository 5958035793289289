/// <summary>
/// Carries one player's fishing statistics: play time, casting and catch counts, a list of
/// FishingKeyValue entries, integer and boolean achievement fields, and one boolean per named boss.
/// Every scalar lives in a BCrypt wrapper behind a property, while the list is exposed as its
/// BCryptList itself. The constructor creates every wrapper, Set copies from another instance, and
/// SetCrypt forwards to each wrapper after the base class. The binary and JSON pairs carry the
/// fields under shared numbers, so field 22 travels as stream tag 22 and as JSON key "m22". A new
/// field needs a matching entry in the constructor, Set, SetCrypt and all four serializers.
/// </summary>
public class FishingPlayData : BProtocolBase {
	private BCryptFloat __fTotalPlayTime;
	private BCryptInt __iCastingCount;
	private BCryptInt __iCatchCount;
	/// <summary>
	/// This is the only collection field. Unlike the others, it is copied with Set, sent with
	/// WriteArray/ReadArray, and stored in JSON as an array of objects.
	/// </summary>
	private BCryptList<FishingKeyValue> __listNewItem;
	/// <summary>
	/// No arithmetic is applied to the achievement counters and flags below. This class only
	/// copies, encrypts and serializes them as given.
	/// </summary>
	private BCryptInt __iAchieve9CycleX100;
	private BCryptInt __iAchieve15CycleX1000;
	private BCryptInt __iAchieve10ThousandG;
	private BCryptInt __iAchieve100ThousandG;
	private BCryptInt __iAchieve500ThousandG;
	private BCryptInt __iAchieveMillionG;
	private BCryptBool __bAchieveSetNamedItem;
	private BCryptBool __bAchieveSetSpecialItem;
	private BCryptBool __bAchieveSetLegendItem;
	private BCryptInt __iAchieveActivePowerSkillX1000;
	private BCryptInt __iAchieveActiveJerkX1000;
	private BCryptInt __iAchievePutFishAquariumX1000;
	private BCryptInt __iAchieveLandingFishX10000;
	private BCryptInt __iAchieveLandingLv4FishX5000;
	/// <summary>
	/// Boss flags, one per area. Each uses its own stream tag and JSON key, numbered consecutively
	/// from 45 to 56 for these twelve flags.
	/// </summary>
	private BCryptBool __bPutWaikikiBoss;
	private BCryptBool __bPutHanaumaBoss;
	private BCryptBool __bPutLahainaBoss;
	private BCryptBool __bPutLowerLakeBoss;
	private BCryptBool __bPutBigIslandBoss;
	private BCryptBool __bPutCristalBayBoss;
	private BCryptBool __bPutChallengerDeepBoss;
	private BCryptBool __bPutPhillippineSeaBoss;
	private BCryptBool __bPutPacificOceanBoss;
	private BCryptBool __bPutAmazonDeltaBoss;
	private BCryptBool __bPutAmazonRiverBoss;
	private BCryptBool __bPutNegroBoss;

	/// <summary>
	/// Creates every wrapper up front so the properties, Set, SetCrypt and the serializers can use
	/// them directly. A field left out here would throw NullReferenceException on first access.
	/// </summary>
	public FishingPlayData() {
		__fTotalPlayTime = new BCryptFloat();
		__iCastingCount = new BCryptInt();
		__iCatchCount = new BCryptInt();
		__listNewItem = new BCryptList<FishingKeyValue>();
		__iAchieve9CycleX100 = new BCryptInt();
		__iAchieve15CycleX1000 = new BCryptInt();
		__iAchieve10ThousandG = new BCryptInt();
		__iAchieve100ThousandG = new BCryptInt();
		__iAchieve500ThousandG = new BCryptInt();
		__iAchieveMillionG = new BCryptInt();
		__bAchieveSetNamedItem = new BCryptBool();
		__bAchieveSetSpecialItem = new BCryptBool();
		__bAchieveSetLegendItem = new BCryptBool();
		__iAchieveActivePowerSkillX1000 = new BCryptInt();
		__iAchieveActiveJerkX1000 = new BCryptInt();
		__iAchievePutFishAquariumX1000 = new BCryptInt();
		__iAchieveLandingFishX10000 = new BCryptInt();
		__iAchieveLandingLv4FishX5000 = new BCryptInt();
		__bPutWaikikiBoss = new BCryptBool();
		__bPutHanaumaBoss = new BCryptBool();
		__bPutLahainaBoss = new BCryptBool();
		__bPutLowerLakeBoss = new BCryptBool();
		__bPutBigIslandBoss = new BCryptBool();
		__bPutCristalBayBoss = new BCryptBool();
		__bPutChallengerDeepBoss = new BCryptBool();
		__bPutPhillippineSeaBoss = new BCryptBool();
		__bPutPacificOceanBoss = new BCryptBool();
		__bPutAmazonDeltaBoss = new BCryptBool();
		__bPutAmazonRiverBoss = new BCryptBool();
		__bPutNegroBoss = new BCryptBool();
	}

	public float m_fTotalPlayTime { get { return __fTotalPlayTime.val; } set { __fTotalPlayTime.val = value; } }
	public int m_iCastingCount { get { return __iCastingCount.val; } set { __iCastingCount.val = value; } }
	public int m_iCatchCount { get { return __iCatchCount.val; } set { __iCatchCount.val = value; } }
	/// <summary>
	/// Has no setter: callers work on the wrapper returned here, and both Read methods fill this
	/// same object rather than replacing it.
	/// </summary>
	public BCryptList<FishingKeyValue> m_listNewItem { get { return __listNewItem; } }
	public int m_iAchieve9CycleX100 { get { return __iAchieve9CycleX100.val; } set { __iAchieve9CycleX100.val = value; } }
	public int m_iAchieve15CycleX1000 { get { return __iAchieve15CycleX1000.val; } set { __iAchieve15CycleX1000.val = value; } }
	public int m_iAchieve10ThousandG { get { return __iAchieve10ThousandG.val; } set { __iAchieve10ThousandG.val = value; } }
	public int m_iAchieve100ThousandG { get { return __iAchieve100ThousandG.val; } set { __iAchieve100ThousandG.val = value; } }
	public int m_iAchieve500ThousandG { get { return __iAchieve500ThousandG.val; } set { __iAchieve500ThousandG.val = value; } }
	public int m_iAchieveMillionG { get { return __iAchieveMillionG.val; } set { __iAchieveMillionG.val = value; } }
	public bool m_bAchieveSetNamedItem { get { return __bAchieveSetNamedItem.val; } set { __bAchieveSetNamedItem.val = value; } }
	public bool m_bAchieveSetSpecialItem { get { return __bAchieveSetSpecialItem.val; } set { __bAchieveSetSpecialItem.val = value; } }
	public bool m_bAchieveSetLegendItem { get { return __bAchieveSetLegendItem.val; } set { __bAchieveSetLegendItem.val = value; } }
	public int m_iAchieveActivePowerSkillX1000 { get { return __iAchieveActivePowerSkillX1000.val; } set { __iAchieveActivePowerSkillX1000.val = value; } }
	public int m_iAchieveActiveJerkX1000 { get { return __iAchieveActiveJerkX1000.val; } set { __iAchieveActiveJerkX1000.val = value; } }
	public int m_iAchievePutFishAquariumX1000 { get { return __iAchievePutFishAquariumX1000.val; } set { __iAchievePutFishAquariumX1000.val = value; } }
	public int m_iAchieveLandingFishX10000 { get { return __iAchieveLandingFishX10000.val; } set { __iAchieveLandingFishX10000.val = value; } }
	public int m_iAchieveLandingLv4FishX5000 { get { return __iAchieveLandingLv4FishX5000.val; } set { __iAchieveLandingLv4FishX5000.val = value; } }
	public bool m_bPutWaikikiBoss { get { return __bPutWaikikiBoss.val; } set { __bPutWaikikiBoss.val = value; } }
	public bool m_bPutHanaumaBoss { get { return __bPutHanaumaBoss.val; } set { __bPutHanaumaBoss.val = value; } }
	public bool m_bPutLahainaBoss { get { return __bPutLahainaBoss.val; } set { __bPutLahainaBoss.val = value; } }
	public bool m_bPutLowerLakeBoss { get { return __bPutLowerLakeBoss.val; } set { __bPutLowerLakeBoss.val = value; } }
	public bool m_bPutBigIslandBoss { get { return __bPutBigIslandBoss.val; } set { __bPutBigIslandBoss.val = value; } }
	public bool m_bPutCristalBayBoss { get { return __bPutCristalBayBoss.val; } set { __bPutCristalBayBoss.val = value; } }
	public bool m_bPutChallengerDeepBoss { get { return __bPutChallengerDeepBoss.val; } set { __bPutChallengerDeepBoss.val = value; } }
	public bool m_bPutPhillippineSeaBoss { get { return __bPutPhillippineSeaBoss.val; } set { __bPutPhillippineSeaBoss.val = value; } }
	public bool m_bPutPacificOceanBoss { get { return __bPutPacificOceanBoss.val; } set { __bPutPacificOceanBoss.val = value; } }
	public bool m_bPutAmazonDeltaBoss { get { return __bPutAmazonDeltaBoss.val; } set { __bPutAmazonDeltaBoss.val = value; } }
	public bool m_bPutAmazonRiverBoss { get { return __bPutAmazonRiverBoss.val; } set { __bPutAmazonRiverBoss.val = value; } }
	public bool m_bPutNegroBoss { get { return __bPutNegroBoss.val; } set { __bPutNegroBoss.val = value; } }
	/// <summary>
	/// Returns 0, as the other record classes in this document do.
	/// </summary>
	public override ushort PacketID() {
		return 0;
	}
	/// <summary>
	/// Copies every field from v into this instance's existing wrappers. The wrappers themselves
	/// stay in place, so references to m_listNewItem held elsewhere still point at this object's
	/// list.
	/// </summary>
	public void Set(FishingPlayData v) {
		__fTotalPlayTime.val = v.m_fTotalPlayTime;
		__iCastingCount.val = v.m_iCastingCount;
		__iCatchCount.val = v.m_iCatchCount;
		// The list is copied through BCryptList.Set rather than by assigning a reference, because
		// m_listNewItem has no setter and the field keeps its own wrapper.
		__listNewItem.Set(v.m_listNewItem);
		__iAchieve9CycleX100.val = v.m_iAchieve9CycleX100;
		__iAchieve15CycleX1000.val = v.m_iAchieve15CycleX1000;
		__iAchieve10ThousandG.val = v.m_iAchieve10ThousandG;
		__iAchieve100ThousandG.val = v.m_iAchieve100ThousandG;
		__iAchieve500ThousandG.val = v.m_iAchieve500ThousandG;
		__iAchieveMillionG.val = v.m_iAchieveMillionG;
		__bAchieveSetNamedItem.val = v.m_bAchieveSetNamedItem;
		__bAchieveSetSpecialItem.val = v.m_bAchieveSetSpecialItem;
		__bAchieveSetLegendItem.val = v.m_bAchieveSetLegendItem;
		__iAchieveActivePowerSkillX1000.val = v.m_iAchieveActivePowerSkillX1000;
		__iAchieveActiveJerkX1000.val = v.m_iAchieveActiveJerkX1000;
		__iAchievePutFishAquariumX1000.val = v.m_iAchievePutFishAquariumX1000;
		__iAchieveLandingFishX10000.val = v.m_iAchieveLandingFishX10000;
		__iAchieveLandingLv4FishX5000.val = v.m_iAchieveLandingLv4FishX5000;
		__bPutWaikikiBoss.val = v.m_bPutWaikikiBoss;
		__bPutHanaumaBoss.val = v.m_bPutHanaumaBoss;
		__bPutLahainaBoss.val = v.m_bPutLahainaBoss;
		__bPutLowerLakeBoss.val = v.m_bPutLowerLakeBoss;
		__bPutBigIslandBoss.val = v.m_bPutBigIslandBoss;
		__bPutCristalBayBoss.val = v.m_bPutCristalBayBoss;
		__bPutChallengerDeepBoss.val = v.m_bPutChallengerDeepBoss;
		__bPutPhillippineSeaBoss.val = v.m_bPutPhillippineSeaBoss;
		__bPutPacificOceanBoss.val = v.m_bPutPacificOceanBoss;
		__bPutAmazonDeltaBoss.val = v.m_bPutAmazonDeltaBoss;
		__bPutAmazonRiverBoss.val = v.m_bPutAmazonRiverBoss;
		__bPutNegroBoss.val = v.m_bPutNegroBoss;
		// SetCrypt runs only when IsCrypt is true, and only after every field, the list included,
		// holds its copied value.
		if (IsCrypt) {
			SetCrypt();
		}
	}
	/// <summary>
	/// Calls the base first and then each wrapper, the list among them, in declaration order. A
	/// wrapper missing from this list would skip its SetCrypt while the rest still run.
	/// </summary>
	public override void SetCrypt() {
		base.SetCrypt();
		__fTotalPlayTime.SetCrypt();
		__iCastingCount.SetCrypt();
		__iCatchCount.SetCrypt();
		__listNewItem.SetCrypt();
		__iAchieve9CycleX100.SetCrypt();
		__iAchieve15CycleX1000.SetCrypt();
		__iAchieve10ThousandG.SetCrypt();
		__iAchieve100ThousandG.SetCrypt();
		__iAchieve500ThousandG.SetCrypt();
		__iAchieveMillionG.SetCrypt();
		__bAchieveSetNamedItem.SetCrypt();
		__bAchieveSetSpecialItem.SetCrypt();
		__bAchieveSetLegendItem.SetCrypt();
		__iAchieveActivePowerSkillX1000.SetCrypt();
		__iAchieveActiveJerkX1000.SetCrypt();
		__iAchievePutFishAquariumX1000.SetCrypt();
		__iAchieveLandingFishX10000.SetCrypt();
		__iAchieveLandingLv4FishX5000.SetCrypt();
		__bPutWaikikiBoss.SetCrypt();
		__bPutHanaumaBoss.SetCrypt();
		__bPutLahainaBoss.SetCrypt();
		__bPutLowerLakeBoss.SetCrypt();
		__bPutBigIslandBoss.SetCrypt();
		__bPutCristalBayBoss.SetCrypt();
		__bPutChallengerDeepBoss.SetCrypt();
		__bPutPhillippineSeaBoss.SetCrypt();
		__bPutPacificOceanBoss.SetCrypt();
		__bPutAmazonDeltaBoss.SetCrypt();
		__bPutAmazonRiverBoss.SetCrypt();
		__bPutNegroBoss.SetCrypt();
	}
	/// <summary>
	/// Writes each field under its tag in ascending but non-contiguous order (1, 2, 4, 5, 7, 10 and
	/// so on). The first failure returns false, and no later field is written.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s) {
		if (!s.Write(__fTotalPlayTime, 1)) { return false; }
		if (!s.Write(__iCastingCount, 2)) { return false; }
		if (!s.Write(__iCatchCount, 4)) { return false; }
		// The list goes out as an array under tag 5 through the generic WriteArray, with
		// FishingKeyValue as the element type.
		if (!s.WriteArray<FishingKeyValue>(m_listNewItem, 5)) { return false; }
		if (!s.Write(__iAchieve9CycleX100, 7)) { return false; }
		if (!s.Write(__iAchieve15CycleX1000, 10)) { return false; }
		if (!s.Write(__iAchieve10ThousandG, 11)) { return false; }
		if (!s.Write(__iAchieve100ThousandG, 12)) { return false; }
		if (!s.Write(__iAchieve500ThousandG, 13)) { return false; }
		if (!s.Write(__iAchieveMillionG, 14)) { return false; }
		if (!s.Write(__bAchieveSetNamedItem, 15)) { return false; }
		if (!s.Write(__bAchieveSetSpecialItem, 16)) { return false; }
		if (!s.Write(__bAchieveSetLegendItem, 17)) { return false; }
		// Tags jump here from 17 to 22, 27, 32, 38 and 44. These numbers must stay exactly as
		// written because Read and both JSON methods reuse them.
		if (!s.Write(__iAchieveActivePowerSkillX1000, 22)) { return false; }
		if (!s.Write(__iAchieveActiveJerkX1000, 27)) { return false; }
		if (!s.Write(__iAchievePutFishAquariumX1000, 32)) { return false; }
		if (!s.Write(__iAchieveLandingFishX10000, 38)) { return false; }
		if (!s.Write(__iAchieveLandingLv4FishX5000, 44)) { return false; }
		if (!s.Write(__bPutWaikikiBoss, 45)) { return false; }
		if (!s.Write(__bPutHanaumaBoss, 46)) { return false; }
		if (!s.Write(__bPutLahainaBoss, 47)) { return false; }
		if (!s.Write(__bPutLowerLakeBoss, 48)) { return false; }
		if (!s.Write(__bPutBigIslandBoss, 49)) { return false; }
		if (!s.Write(__bPutCristalBayBoss, 50)) { return false; }
		if (!s.Write(__bPutChallengerDeepBoss, 51)) { return false; }
		if (!s.Write(__bPutPhillippineSeaBoss, 52)) { return false; }
		if (!s.Write(__bPutPacificOceanBoss, 53)) { return false; }
		if (!s.Write(__bPutAmazonDeltaBoss, 54)) { return false; }
		if (!s.Write(__bPutAmazonRiverBoss, 55)) { return false; }
		if (!s.Write(__bPutNegroBoss, 56)) { return false; }
		return true;
	}
	/// <summary>
	/// Mirrors Write with identical tags and order. On a false return, fields read before the
	/// failure hold their new values, and this call does not touch the rest.
	/// </summary>
	public override bool Read(BProtocolStreamRead s) {
		if (!s.Read(__fTotalPlayTime, 1)) { return false; }
		if (!s.Read(__iCastingCount, 2)) { return false; }
		if (!s.Read(__iCatchCount, 4)) { return false; }
		// ReadArray fills the existing list object in place, which is the same instance
		// m_listNewItem returns.
		if (!s.ReadArray<FishingKeyValue>(m_listNewItem, 5)) { return false; }
		if (!s.Read(__iAchieve9CycleX100, 7)) { return false; }
		if (!s.Read(__iAchieve15CycleX1000, 10)) { return false; }
		if (!s.Read(__iAchieve10ThousandG, 11)) { return false; }
		if (!s.Read(__iAchieve100ThousandG, 12)) { return false; }
		if (!s.Read(__iAchieve500ThousandG, 13)) { return false; }
		if (!s.Read(__iAchieveMillionG, 14)) { return false; }
		if (!s.Read(__bAchieveSetNamedItem, 15)) { return false; }
		if (!s.Read(__bAchieveSetSpecialItem, 16)) { return false; }
		if (!s.Read(__bAchieveSetLegendItem, 17)) { return false; }
		if (!s.Read(__iAchieveActivePowerSkillX1000, 22)) { return false; }
		if (!s.Read(__iAchieveActiveJerkX1000, 27)) { return false; }
		if (!s.Read(__iAchievePutFishAquariumX1000, 32)) { return false; }
		if (!s.Read(__iAchieveLandingFishX10000, 38)) { return false; }
		if (!s.Read(__iAchieveLandingLv4FishX5000, 44)) { return false; }
		if (!s.Read(__bPutWaikikiBoss, 45)) { return false; }
		if (!s.Read(__bPutHanaumaBoss, 46)) { return false; }
		if (!s.Read(__bPutLahainaBoss, 47)) { return false; }
		if (!s.Read(__bPutLowerLakeBoss, 48)) { return false; }
		if (!s.Read(__bPutBigIslandBoss, 49)) { return false; }
		if (!s.Read(__bPutCristalBayBoss, 50)) { return false; }
		if (!s.Read(__bPutChallengerDeepBoss, 51)) { return false; }
		if (!s.Read(__bPutPhillippineSeaBoss, 52)) { return false; }
		if (!s.Read(__bPutPacificOceanBoss, 53)) { return false; }
		if (!s.Read(__bPutAmazonDeltaBoss, 54)) { return false; }
		if (!s.Read(__bPutAmazonRiverBoss, 55)) { return false; }
		if (!s.Read(__bPutNegroBoss, 56)) { return false; }
		return true;
	}

	/// <summary>
	/// Writes each scalar under a key formed from "m" plus its stream tag, so the JSON keys skip
	/// the same numbers the binary format does.
	/// </summary>
	public override void Write(JSONObject json) {
		json.SetField("m1", m_fTotalPlayTime);
		json.SetField("m2", m_iCastingCount);
		json.SetField("m4", m_iCatchCount);

		// Builds the list as a JSON array with one object per entry, each written by that entry's
		// own Write. An empty list still produces key "m5" holding an empty array.
		JSONObject jsonm5 = JSONObject.arr;
		foreach(FishingKeyValue v1 in m_listNewItem) {
			JSONObject jsonm5_sub = JSONObject.obj;
			v1.Write(jsonm5_sub);
			jsonm5.Add(jsonm5_sub);
		}
		json.SetField("m5", jsonm5);

		json.SetField("m7", m_iAchieve9CycleX100);
		json.SetField("m10", m_iAchieve15CycleX1000);
		json.SetField("m11", m_iAchieve10ThousandG);
		json.SetField("m12", m_iAchieve100ThousandG);
		json.SetField("m13", m_iAchieve500ThousandG);
		json.SetField("m14", m_iAchieveMillionG);
		json.SetField("m15", m_bAchieveSetNamedItem);
		json.SetField("m16", m_bAchieveSetSpecialItem);
		json.SetField("m17", m_bAchieveSetLegendItem);
		json.SetField("m22", m_iAchieveActivePowerSkillX1000);
		json.SetField("m27", m_iAchieveActiveJerkX1000);
		json.SetField("m32", m_iAchievePutFishAquariumX1000);
		json.SetField("m38", m_iAchieveLandingFishX10000);
		json.SetField("m44", m_iAchieveLandingLv4FishX5000);
		json.SetField("m45", m_bPutWaikikiBoss);
		json.SetField("m46", m_bPutHanaumaBoss);
		json.SetField("m47", m_bPutLahainaBoss);
		json.SetField("m48", m_bPutLowerLakeBoss);
		json.SetField("m49", m_bPutBigIslandBoss);
		json.SetField("m50", m_bPutCristalBayBoss);
		json.SetField("m51", m_bPutChallengerDeepBoss);
		json.SetField("m52", m_bPutPhillippineSeaBoss);
		json.SetField("m53", m_bPutPacificOceanBoss);
		json.SetField("m54", m_bPutAmazonDeltaBoss);
		json.SetField("m55", m_bPutAmazonRiverBoss);
		json.SetField("m56", m_bPutNegroBoss);
	}

	/// <summary>
	/// Reads the keys written by Write(JSONObject), using the accessors f, i and b to match the
	/// float, int and bool property types.
	/// </summary>
	public override void Read(JSONObject json) {
		m_fTotalPlayTime = json["m1"].f;
		m_iCastingCount = json["m2"].i;
		m_iCatchCount = json["m4"].i;

		// The list is read only when "m5" holds an array; otherwise it is left as it was.
		if (json["m5"].type == JSONObject.Type.ARRAY) {
			JSONObject jsonm5 = json["m5"];
			// Entries are appended to m_listNewItem without clearing it first. Reading into an
			// instance that already has entries keeps them and adds the new ones after.
			foreach(JSONObject v1 in jsonm5.list) {
				// A non-object element is skipped, and is logged as an error only when D.L is
				// true. One bad element therefore does not stop the remaining entries from
				// loading.
				if (v1.type != JSONObject.Type.OBJECT) {
					if (D.L) { UnityEngine.Debug.LogError("json is not object," + v1.type); }
					continue;
				}
				// Each entry gets a fresh FishingKeyValue, filled by its own Read before it is
				// added.
				FishingKeyValue r1 = new FishingKeyValue();
				r1.Read(v1);
				m_listNewItem.Add(r1);
			}
		}
		// The remaining fields are looked up by key, so their order here does not affect the
		// result; only each key must match the one Write used.
		m_iAchieve9CycleX100 = json["m7"].i;
		m_iAchieve15CycleX1000 = json["m10"].i;
		m_iAchieve10ThousandG = json["m11"].i;
		m_iAchieve100ThousandG = json["m12"].i;
		m_iAchieve500ThousandG = json["m13"].i;
		m_iAchieveMillionG = json["m14"].i;
		m_bAchieveSetNamedItem = json["m15"].b;
		m_bAchieveSetSpecialItem = json["m16"].b;
		m_bAchieveSetLegendItem = json["m17"].b;
		m_iAchieveActivePowerSkillX1000 = json["m22"].i;
		m_iAchieveActiveJerkX1000 = json["m27"].i;
		m_iAchievePutFishAquariumX1000 = json["m32"].i;
		m_iAchieveLandingFishX10000 = json["m38"].i;
		m_iAchieveLandingLv4FishX5000 = json["m44"].i;
		// Boss flags are read from keys m45 through m56, one key per flag, matching stream tags 45
		// to 56.
		m_bPutWaikikiBoss = json["m45"].b;
		m_bPutHanaumaBoss = json["m46"].b;
		m_bPutLahainaBoss = json["m47"].b;
		m_bPutLowerLakeBoss = json["m48"].b;
		m_bPutBigIslandBoss = json["m49"].b;
		m_bPutCristalBayBoss = json["m50"].b;
		m_bPutChallengerDeepBoss = json["m51"].b;
		m_bPutPhillippineSeaBoss = json["m52"].b;
		m_bPutPacificOceanBoss = json["m53"].b;
		m_bPutAmazonDeltaBoss = json["m54"].b;
		m_bPutAmazonRiverBoss = json["m55"].b;
		m_bPutNegroBoss = json["m56"].b;
	}


}
