/*
 * Holds one player's fishing-game state: level, currencies, items, equipment, quests, aquariums,
 * tickets, combo counters, gacha tickets, pearls, guild data and buffs. It copies that state to
 * and from a tagged binary stream and a JSON object. Every field is a BCrypt wrapper or a nested
 * protocol class, and the constructor creates all of them. Scalar properties pass through each
 * wrapper's val, while list and class properties hand out the live instance. Both Write/Read pairs
 * must visit the same fields under the same numbers, and each JSON key is "m" followed by the
 * stream tag. Set copies another instance field by field and then calls SetCrypt when IsCrypt is
 * true.
 */
using System;



/// <summary>
/// Overrides PacketID, SetCrypt and both Write/Read pairs of BProtocolBase. Adding a field means
/// touching the constructor, a property, Set, SetCrypt and all four serializers, all with one tag
/// number.
/// </summary>
public class FishingUserInfo : BProtocolBase
{
	/// <summary>
	/// The data patches this client holds, by key (FirstScene's data patch), and the version of the
	/// font patch it holds. They are kept on the client and are not part of the packet.
	/// </summary>
	public System.Collections.Generic.Dictionary<string, NuPatchInfo> m_mapNuPatch = new System.Collections.Generic.Dictionary<string, NuPatchInfo>();
	public string m_strClientFontVersion = string.Empty;

	/// <summary>
	/// Backing wrappers, assigned only in the constructor and never reassigned in this class. A
	/// property can therefore always dereference its wrapper without a null check.
	/// </summary>
	private BCryptInt __iLevel;
	private BCryptInt __iExp;
	private BCryptInt __iCash;
	private BCryptInt __iGold;
	private BCryptList<FishingItem> __listItem;
	/// <summary>
	/// Equipment, quest list and quest-complete data are held as protocol classes rather than
	/// BCrypt wrappers. Each has its own Set, SetCrypt, Write and Read, which this class calls in
	/// turn.
	/// </summary>
	private FishingEquipment __equipment;
	private BCryptList<FishingRecord> __listRecord;
	private BCryptList<FishingAchievement> __listAchievement;
	private BCryptInt __iEnergy;
	/// <summary>
	/// Despite the date name, the last-time value is held as a string wrapper. This class never
	/// parses it: it passes the text through Set, the stream and JSON's str unchanged.
	/// </summary>
	private BCryptString __dateLastTime;
	private FishingQuestList __quests;
	private BCryptList<FishingKeyValue> __listTicket;
	/// <summary>
	/// Held as a plain string like the last-time value; JSON Read takes it from the str of key
	/// "m17".
	/// </summary>
	private BCryptString __strDailyQuestDate;
	private BCryptList<FishingQuestParam> __listQuestParam;
	private BCryptList<FishingQuestParam> __listQuestDailyParam;
	private BCryptList<FishingAquarium> __listAquarium;
	private BCryptString __strMainAquaID;
	private BCryptList<FishingKeyValue> __listFirstEnter;
	private BCryptInt __iSlotRod;
	private BCryptInt __iSlotSocket;
	/// <summary>
	/// The socket slot maximum sits next to the current socket slot value. This class does not
	/// compare or clamp the two.
	/// </summary>
	private BCryptInt __iSlotSocketMax;
	private BCryptInt __iGachaTicket;
	private BCryptList<FishingKeyValue> __listFishbook;
	private BCryptInt __iCommonFishCombo;
	private BCryptInt __iOverTensionCombo;
	private BCryptInt __iOverLineCombo;
	private BCryptInt __iAskBuyLureCnt;
	private BCryptInt __iAskBuyRodCnt;
	private BCryptInt __iAskBuyLineCnt;
	private BCryptInt __iGachaGoldTicket;
	private BCryptInt __iGachaCashTicket;
	private BCryptBool __bSocialPopup;
	private FishingQuestCompleteV2 __QuestComplete;
	private BCryptList<FishingKeyValue> __listAchievementComplete;
	private BCryptList<FishingKeyValue> __listEventComplete;
	private BCryptInt __iGachaGoldPearlTicket;
	private BCryptInt __iGachaCashPearlTicket;
	private BCryptInt __iPearlPoint;
	private BCryptInt __iPearlFlour;
	private BCryptList<FishingItem> __listMaterialItem;
	private BCryptInt __iSlotMaterialMax;
	private BCryptInt __iGuildPoint;
	private BCryptList<FishingAquarium> __listAquariumGuild;
	private BCryptInt __iEvoDrugPremium;
	private BCryptInt __iEvoDrugNormal;
	private BCryptList<FishingUserBuff> __listBuff;

	/// <summary>
	/// Gives every field a fresh, empty wrapper or class instance so that properties, Set, SetCrypt
	/// and the serializers can use each field at once. A scalar's starting value is whatever a new
	/// wrapper's val holds.
	/// </summary>
	public FishingUserInfo()
	{
	    __iLevel = new BCryptInt();
	    __iExp = new BCryptInt();
	    __iCash = new BCryptInt();
	    __iGold = new BCryptInt();
	    __listItem = new BCryptList<FishingItem>();
	    __equipment = new FishingEquipment();
	    __listRecord = new BCryptList<FishingRecord>();
	    __listAchievement = new BCryptList<FishingAchievement>();
	    __iEnergy = new BCryptInt();
	    __dateLastTime = new BCryptString();
	    __quests = new FishingQuestList();
	    __listTicket = new BCryptList<FishingKeyValue>();
	    __strDailyQuestDate = new BCryptString();
	    __listQuestParam = new BCryptList<FishingQuestParam>();
	    __listQuestDailyParam = new BCryptList<FishingQuestParam>();
	    __listAquarium = new BCryptList<FishingAquarium>();
	    __strMainAquaID = new BCryptString();
	    __listFirstEnter = new BCryptList<FishingKeyValue>();
	    __iSlotRod = new BCryptInt();
	    __iSlotSocket = new BCryptInt();
	    __iSlotSocketMax = new BCryptInt();
	    __iGachaTicket = new BCryptInt();
	    __listFishbook = new BCryptList<FishingKeyValue>();
	    __iCommonFishCombo = new BCryptInt();
	    __iOverTensionCombo = new BCryptInt();
	    __iOverLineCombo = new BCryptInt();
	    __iAskBuyLureCnt = new BCryptInt();
	    __iAskBuyRodCnt = new BCryptInt();
	    __iAskBuyLineCnt = new BCryptInt();
	    __iGachaGoldTicket = new BCryptInt();
	    __iGachaCashTicket = new BCryptInt();
	    __bSocialPopup = new BCryptBool();
	    __QuestComplete = new FishingQuestCompleteV2();
	    __listAchievementComplete = new BCryptList<FishingKeyValue>();
	    __listEventComplete = new BCryptList<FishingKeyValue>();
	    __iGachaGoldPearlTicket = new BCryptInt();
	    __iGachaCashPearlTicket = new BCryptInt();
	    __iPearlPoint = new BCryptInt();
	    __iPearlFlour = new BCryptInt();
	    __listMaterialItem = new BCryptList<FishingItem>();
	    __iSlotMaterialMax = new BCryptInt();
	    __iGuildPoint = new BCryptInt();
	    __listAquariumGuild = new BCryptList<FishingAquarium>();
	    __iEvoDrugPremium = new BCryptInt();
	    __iEvoDrugNormal = new BCryptInt();
	    __listBuff = new BCryptList<FishingUserBuff>();
	}
	
	/// <summary>
	/// Each scalar property reads and writes the wrapper's val, so every assignment goes through
	/// the wrapper rather than a plain backing int. The JSON Read below assigns through these
	/// setters too.
	/// </summary>
	public int m_iLevel
	{
		get { return __iLevel.val; }
		set { __iLevel.val = value; }
	}
	public int m_iExp
	{
		get { return __iExp.val; }
		set { __iExp.val = value; }
	}
	public int m_iCash
	{
		get { return __iCash.val; }
		set { __iCash.val = value; }
	}
	public int m_iGold
	{
		get { return __iGold.val; }
		set { __iGold.val = value; }
	}
	/// <summary>
	/// List properties have no setter and return the same BCryptList instance each time. Callers
	/// add or remove entries in place, and JSON Read appends to these instances directly.
	/// </summary>
	public BCryptList<FishingItem> m_listItem
	{
		get { return __listItem; }
	}
	/// <summary>
	/// Read-only like the lists. To replace the equipment's contents from another object, call
	/// m_equipment_Set, which copies into the existing instance.
	/// </summary>
	public FishingEquipment m_equipment
	{
		get { return __equipment; }
	}
	public BCryptList<FishingRecord> m_listRecord
	{
		get { return __listRecord; }
	}
	public BCryptList<FishingAchievement> m_listAchievement
	{
		get { return __listAchievement; }
	}
	public int m_iEnergy
	{
		get { return __iEnergy.val; }
		set { __iEnergy.val = value; }
	}
	/// <summary>
	/// String properties forward to the BCryptString's val in the same way the int properties do.
	/// </summary>
	public string m_dateLastTime
	{
		get { return __dateLastTime.val; }
		set { __dateLastTime.val = value; }
	}
	/// <summary>
	/// Returns the live quest list; m_quests_Set copies another list into it.
	/// </summary>
	public FishingQuestList m_quests
	{
		get { return __quests; }
	}
	public BCryptList<FishingKeyValue> m_listTicket
	{
		get { return __listTicket; }
	}
	public string m_strDailyQuestDate
	{
		get { return __strDailyQuestDate.val; }
		set { __strDailyQuestDate.val = value; }
	}
	public BCryptList<FishingQuestParam> m_listQuestParam
	{
		get { return __listQuestParam; }
	}
	public BCryptList<FishingQuestParam> m_listQuestDailyParam
	{
		get { return __listQuestDailyParam; }
	}
	public BCryptList<FishingAquarium> m_listAquarium
	{
		get { return __listAquarium; }
	}
	public string m_strMainAquaID
	{
		get { return __strMainAquaID.val; }
		set { __strMainAquaID.val = value; }
	}
	public BCryptList<FishingKeyValue> m_listFirstEnter
	{
		get { return __listFirstEnter; }
	}
	public int m_iSlotRod
	{
		get { return __iSlotRod.val; }
		set { __iSlotRod.val = value; }
	}
	public int m_iSlotSocket
	{
		get { return __iSlotSocket.val; }
		set { __iSlotSocket.val = value; }
	}
	public int m_iSlotSocketMax
	{
		get { return __iSlotSocketMax.val; }
		set { __iSlotSocketMax.val = value; }
	}
	public int m_iGachaTicket
	{
		get { return __iGachaTicket.val; }
		set { __iGachaTicket.val = value; }
	}
	/// <summary>
	/// The fishbook is stored as generic key/value pairs, like tickets and first-enter flags. This
	/// class does not interpret their keys.
	/// </summary>
	public BCryptList<FishingKeyValue> m_listFishbook
	{
		get { return __listFishbook; }
	}
	public int m_iCommonFishCombo
	{
		get { return __iCommonFishCombo.val; }
		set { __iCommonFishCombo.val = value; }
	}
	public int m_iOverTensionCombo
	{
		get { return __iOverTensionCombo.val; }
		set { __iOverTensionCombo.val = value; }
	}
	public int m_iOverLineCombo
	{
		get { return __iOverLineCombo.val; }
		set { __iOverLineCombo.val = value; }
	}
	public int m_iAskBuyLureCnt
	{
		get { return __iAskBuyLureCnt.val; }
		set { __iAskBuyLureCnt.val = value; }
	}
	public int m_iAskBuyRodCnt
	{
		get { return __iAskBuyRodCnt.val; }
		set { __iAskBuyRodCnt.val = value; }
	}
	public int m_iAskBuyLineCnt
	{
		get { return __iAskBuyLineCnt.val; }
		set { __iAskBuyLineCnt.val = value; }
	}
	public int m_iGachaGoldTicket
	{
		get { return __iGachaGoldTicket.val; }
		set { __iGachaGoldTicket.val = value; }
	}
	public int m_iGachaCashTicket
	{
		get { return __iGachaCashTicket.val; }
		set { __iGachaCashTicket.val = value; }
	}
	/// <summary>
	/// The only bool field. It is written to JSON as a bool and read back with the b accessor
	/// rather than i.
	/// </summary>
	public bool m_bSocialPopup
	{
		get { return __bSocialPopup.val; }
		set { __bSocialPopup.val = value; }
	}
	/// <summary>
	/// Returns the live quest-complete object; m_QuestComplete_Set copies into it.
	/// </summary>
	public FishingQuestCompleteV2 m_QuestComplete
	{
		get { return __QuestComplete; }
	}
	public BCryptList<FishingKeyValue> m_listAchievementComplete
	{
		get { return __listAchievementComplete; }
	}
	public BCryptList<FishingKeyValue> m_listEventComplete
	{
		get { return __listEventComplete; }
	}
	public int m_iGachaGoldPearlTicket
	{
		get { return __iGachaGoldPearlTicket.val; }
		set { __iGachaGoldPearlTicket.val = value; }
	}
	public int m_iGachaCashPearlTicket
	{
		get { return __iGachaCashPearlTicket.val; }
		set { __iGachaCashPearlTicket.val = value; }
	}
	public int m_iPearlPoint
	{
		get { return __iPearlPoint.val; }
		set { __iPearlPoint.val = value; }
	}
	public int m_iPearlFlour
	{
		get { return __iPearlFlour.val; }
		set { __iPearlFlour.val = value; }
	}
	public BCryptList<FishingItem> m_listMaterialItem
	{
		get { return __listMaterialItem; }
	}
	public int m_iSlotMaterialMax
	{
		get { return __iSlotMaterialMax.val; }
		set { __iSlotMaterialMax.val = value; }
	}
	public int m_iGuildPoint
	{
		get { return __iGuildPoint.val; }
		set { __iGuildPoint.val = value; }
	}
	public BCryptList<FishingAquarium> m_listAquariumGuild
	{
		get { return __listAquariumGuild; }
	}
	public int m_iEvoDrugPremium
	{
		get { return __iEvoDrugPremium.val; }
		set { __iEvoDrugPremium.val = value; }
	}
	public int m_iEvoDrugNormal
	{
		get { return __iEvoDrugNormal.val; }
		set { __iEvoDrugNormal.val = value; }
	}
	/// <summary>
	/// The last field in every list here. The buff list carries the highest tag, 53, in both
	/// serializers.
	/// </summary>
	public BCryptList<FishingUserBuff> m_listBuff
	{
		get { return __listBuff; }
	}
	
	
    /// <summary>
    /// Always returns 0 for this type.
    /// </summary>
    public override ushort PacketID()
    {
        return 0;
    }
    
    /// <summary>
    /// Copies v into this instance without replacing any wrapper. Scalars go through v's property
    /// getters into this object's val. Lists and nested classes call their own Set, so this object
    /// keeps its existing instances. v must not be null, because its members are read at once.
    /// </summary>
    public void Set(FishingUserInfo v)
    {
	    __iLevel.val = v.m_iLevel;
	    __iExp.val = v.m_iExp;
	    __iCash.val = v.m_iCash;
	    __iGold.val = v.m_iGold;
	    // How deep this list copy goes depends on BCryptList.Set. This method only hands it v's
	    // live list.
	    __listItem.Set(v.m_listItem);
	    __equipment.Set(v.m_equipment);
	    __listRecord.Set(v.m_listRecord);
	    __listAchievement.Set(v.m_listAchievement);
	    __iEnergy.val = v.m_iEnergy;
	    __dateLastTime.val = v.m_dateLastTime;
	    __quests.Set(v.m_quests);
	    __listTicket.Set(v.m_listTicket);
	    __strDailyQuestDate.val = v.m_strDailyQuestDate;
	    __listQuestParam.Set(v.m_listQuestParam);
	    __listQuestDailyParam.Set(v.m_listQuestDailyParam);
	    __listAquarium.Set(v.m_listAquarium);
	    __strMainAquaID.val = v.m_strMainAquaID;
	    __listFirstEnter.Set(v.m_listFirstEnter);
	    __iSlotRod.val = v.m_iSlotRod;
	    __iSlotSocket.val = v.m_iSlotSocket;
	    __iSlotSocketMax.val = v.m_iSlotSocketMax;
	    __iGachaTicket.val = v.m_iGachaTicket;
	    __listFishbook.Set(v.m_listFishbook);
	    __iCommonFishCombo.val = v.m_iCommonFishCombo;
	    __iOverTensionCombo.val = v.m_iOverTensionCombo;
	    __iOverLineCombo.val = v.m_iOverLineCombo;
	    __iAskBuyLureCnt.val = v.m_iAskBuyLureCnt;
	    __iAskBuyRodCnt.val = v.m_iAskBuyRodCnt;
	    __iAskBuyLineCnt.val = v.m_iAskBuyLineCnt;
	    __iGachaGoldTicket.val = v.m_iGachaGoldTicket;
	    __iGachaCashTicket.val = v.m_iGachaCashTicket;
	    __bSocialPopup.val = v.m_bSocialPopup;
	    __QuestComplete.Set(v.m_QuestComplete);
	    __listAchievementComplete.Set(v.m_listAchievementComplete);
	    __listEventComplete.Set(v.m_listEventComplete);
	    __iGachaGoldPearlTicket.val = v.m_iGachaGoldPearlTicket;
	    __iGachaCashPearlTicket.val = v.m_iGachaCashPearlTicket;
	    __iPearlPoint.val = v.m_iPearlPoint;
	    __iPearlFlour.val = v.m_iPearlFlour;
	    __listMaterialItem.Set(v.m_listMaterialItem);
	    __iSlotMaterialMax.val = v.m_iSlotMaterialMax;
	    __iGuildPoint.val = v.m_iGuildPoint;
	    __listAquariumGuild.Set(v.m_listAquariumGuild);
	    __iEvoDrugPremium.val = v.m_iEvoDrugPremium;
	    __iEvoDrugNormal.val = v.m_iEvoDrugNormal;
	    __listBuff.Set(v.m_listBuff);
		// Runs after every field has been copied, so SetCrypt acts on the new values. When IsCrypt
		// is false, the copied values are left as Set wrote them.
		if( IsCrypt ) SetCrypt();
    }
	/// <summary>
	/// These helpers exist because m_equipment, m_quests and m_QuestComplete have getters only.
	/// Each copies v into the held instance instead of swapping the reference.
	/// </summary>
	public void m_equipment_Set(FishingEquipment v) { __equipment.Set(v); }
	public void m_quests_Set(FishingQuestList v) { __quests.Set(v); }
	public void m_QuestComplete_Set(FishingQuestCompleteV2 v) { __QuestComplete.Set(v); }
	
	/// <summary>
	/// Calls the base first, then each field's own SetCrypt in declaration order. A new field that
	/// is left out here is skipped by SetCrypt, both when called directly and at the end of Set.
	/// </summary>
	public override void SetCrypt()
	{
	    base.SetCrypt();
	    __iLevel.SetCrypt();
	    __iExp.SetCrypt();
	    __iCash.SetCrypt();
	    __iGold.SetCrypt();
	    __listItem.SetCrypt();
	    __equipment.SetCrypt();
	    __listRecord.SetCrypt();
	    __listAchievement.SetCrypt();
	    __iEnergy.SetCrypt();
	    __dateLastTime.SetCrypt();
	    __quests.SetCrypt();
	    __listTicket.SetCrypt();
	    __strDailyQuestDate.SetCrypt();
	    __listQuestParam.SetCrypt();
	    __listQuestDailyParam.SetCrypt();
	    __listAquarium.SetCrypt();
	    __strMainAquaID.SetCrypt();
	    __listFirstEnter.SetCrypt();
	    __iSlotRod.SetCrypt();
	    __iSlotSocket.SetCrypt();
	    __iSlotSocketMax.SetCrypt();
	    __iGachaTicket.SetCrypt();
	    __listFishbook.SetCrypt();
	    __iCommonFishCombo.SetCrypt();
	    __iOverTensionCombo.SetCrypt();
	    __iOverLineCombo.SetCrypt();
	    __iAskBuyLureCnt.SetCrypt();
	    __iAskBuyRodCnt.SetCrypt();
	    __iAskBuyLineCnt.SetCrypt();
	    __iGachaGoldTicket.SetCrypt();
	    __iGachaCashTicket.SetCrypt();
	    __bSocialPopup.SetCrypt();
	    __QuestComplete.SetCrypt();
	    __listAchievementComplete.SetCrypt();
	    __listEventComplete.SetCrypt();
	    __iGachaGoldPearlTicket.SetCrypt();
	    __iGachaCashPearlTicket.SetCrypt();
	    __iPearlPoint.SetCrypt();
	    __iPearlFlour.SetCrypt();
	    __listMaterialItem.SetCrypt();
	    __iSlotMaterialMax.SetCrypt();
	    __iGuildPoint.SetCrypt();
	    __listAquariumGuild.SetCrypt();
	    __iEvoDrugPremium.SetCrypt();
	    __iEvoDrugNormal.SetCrypt();
	    __listBuff.SetCrypt();
	}

    /// <summary>
    /// Writes every field to the stream, each with a fixed numeric tag, in the same order that Read
    /// uses. It returns false at the first write that fails and makes no further writes. It returns
    /// true only when all 49 writes succeed.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
	    // Scalar wrappers are passed as the wrapper object itself, not their val. Lists go through
	    // WriteArray and nested classes through WriteClass, both with the element type spelled
	    // out.
	    if( !s.Write(__iLevel, 1) ) return false;
	    if( !s.Write(__iExp, 2) ) return false;
	    if( !s.Write(__iCash, 3) ) return false;
	    if( !s.Write(__iGold, 4) ) return false;
	    if( !s.WriteArray<FishingItem>(m_listItem, 5) ) return false;
	    if( !s.WriteClass<FishingEquipment>(m_equipment, 6) ) return false;
	    if( !s.WriteArray<FishingRecord>(m_listRecord, 7) ) return false;
	    // The tags are not contiguous: 7 is followed by 9, then 11, 12, 13, 14 and 17. The same
	    // numbers reappear in Read and as JSON keys ("m9", "m11"). A new field needs a number
	    // unused in all of these places.
	    if( !s.WriteArray<FishingAchievement>(m_listAchievement, 9) ) return false;
	    if( !s.Write(__iEnergy, 11) ) return false;
	    if( !s.Write(__dateLastTime, 12) ) return false;
	    if( !s.WriteClass<FishingQuestList>(m_quests, 13) ) return false;
	    if( !s.WriteArray<FishingKeyValue>(m_listTicket, 14) ) return false;
	    if( !s.Write(__strDailyQuestDate, 17) ) return false;
	    if( !s.WriteArray<FishingQuestParam>(m_listQuestParam, 20) ) return false;
	    if( !s.WriteArray<FishingQuestParam>(m_listQuestDailyParam, 21) ) return false;
	    if( !s.WriteArray<FishingAquarium>(m_listAquarium, 22) ) return false;
	    if( !s.Write(__strMainAquaID, 23) ) return false;
	    if( !s.WriteArray<FishingKeyValue>(m_listFirstEnter, 24) ) return false;
	    if( !s.Write(__iSlotRod, 25) ) return false;
	    if( !s.Write(__iSlotSocket, 26) ) return false;
	    if( !s.Write(__iSlotSocketMax, 27) ) return false;
	    // Another gap: 27 is followed by 29. From 29 up to 53 the tags run without a break.
	    if( !s.Write(__iGachaTicket, 29) ) return false;
	    if( !s.WriteArray<FishingKeyValue>(m_listFishbook, 30) ) return false;
	    if( !s.Write(__iCommonFishCombo, 31) ) return false;
	    if( !s.Write(__iOverTensionCombo, 32) ) return false;
	    if( !s.Write(__iOverLineCombo, 33) ) return false;
	    if( !s.Write(__iAskBuyLureCnt, 34) ) return false;
	    if( !s.Write(__iAskBuyRodCnt, 35) ) return false;
	    if( !s.Write(__iAskBuyLineCnt, 36) ) return false;
	    if( !s.Write(__iGachaGoldTicket, 37) ) return false;
	    if( !s.Write(__iGachaCashTicket, 38) ) return false;
	    if( !s.Write(__bSocialPopup, 39) ) return false;
	    if( !s.WriteClass<FishingQuestCompleteV2>(m_QuestComplete, 40) ) return false;
	    if( !s.WriteArray<FishingKeyValue>(m_listAchievementComplete, 41) ) return false;
	    if( !s.WriteArray<FishingKeyValue>(m_listEventComplete, 42) ) return false;
	    if( !s.Write(__iGachaGoldPearlTicket, 43) ) return false;
	    if( !s.Write(__iGachaCashPearlTicket, 44) ) return false;
	    if( !s.Write(__iPearlPoint, 45) ) return false;
	    if( !s.Write(__iPearlFlour, 46) ) return false;
	    if( !s.WriteArray<FishingItem>(m_listMaterialItem, 47) ) return false;
	    if( !s.Write(__iSlotMaterialMax, 48) ) return false;
	    if( !s.Write(__iGuildPoint, 49) ) return false;
	    if( !s.WriteArray<FishingAquarium>(m_listAquariumGuild, 50) ) return false;
	    if( !s.Write(__iEvoDrugPremium, 51) ) return false;
	    if( !s.Write(__iEvoDrugNormal, 52) ) return false;
	    if( !s.WriteArray<FishingUserBuff>(m_listBuff, 53) ) return false;
        return true;
    }

    /// <summary>
    /// Mirrors the stream Write field for field, tag for tag and in the same order. Lists and
    /// classes are read into the existing instances via the properties, and scalars into the
    /// wrappers. It stops at the first failing read and returns false. Fields read before the
    /// failure keep what their read put in them, and later fields keep their prior values.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {
	    if( !s.Read(__iLevel, 1) ) return false;
	    if( !s.Read(__iExp, 2) ) return false;
	    if( !s.Read(__iCash, 3) ) return false;
	    if( !s.Read(__iGold, 4) ) return false;
	    // ReadArray fills the live list that m_listItem returns. Whether existing entries are
	    // cleared first is up to ReadArray.
	    if( !s.ReadArray<FishingItem>(m_listItem, 5) ) return false;
	    if( !s.ReadClass<FishingEquipment>(m_equipment, 6) ) return false;
	    if( !s.ReadArray<FishingRecord>(m_listRecord, 7) ) return false;
	    if( !s.ReadArray<FishingAchievement>(m_listAchievement, 9) ) return false;
	    if( !s.Read(__iEnergy, 11) ) return false;
	    if( !s.Read(__dateLastTime, 12) ) return false;
	    if( !s.ReadClass<FishingQuestList>(m_quests, 13) ) return false;
	    if( !s.ReadArray<FishingKeyValue>(m_listTicket, 14) ) return false;
	    if( !s.Read(__strDailyQuestDate, 17) ) return false;
	    if( !s.ReadArray<FishingQuestParam>(m_listQuestParam, 20) ) return false;
	    if( !s.ReadArray<FishingQuestParam>(m_listQuestDailyParam, 21) ) return false;
	    if( !s.ReadArray<FishingAquarium>(m_listAquarium, 22) ) return false;
	    if( !s.Read(__strMainAquaID, 23) ) return false;
	    if( !s.ReadArray<FishingKeyValue>(m_listFirstEnter, 24) ) return false;
	    if( !s.Read(__iSlotRod, 25) ) return false;
	    if( !s.Read(__iSlotSocket, 26) ) return false;
	    if( !s.Read(__iSlotSocketMax, 27) ) return false;
	    if( !s.Read(__iGachaTicket, 29) ) return false;
	    if( !s.ReadArray<FishingKeyValue>(m_listFishbook, 30) ) return false;
	    if( !s.Read(__iCommonFishCombo, 31) ) return false;
	    if( !s.Read(__iOverTensionCombo, 32) ) return false;
	    if( !s.Read(__iOverLineCombo, 33) ) return false;
	    if( !s.Read(__iAskBuyLureCnt, 34) ) return false;
	    if( !s.Read(__iAskBuyRodCnt, 35) ) return false;
	    if( !s.Read(__iAskBuyLineCnt, 36) ) return false;
	    if( !s.Read(__iGachaGoldTicket, 37) ) return false;
	    if( !s.Read(__iGachaCashTicket, 38) ) return false;
	    if( !s.Read(__bSocialPopup, 39) ) return false;
	    if( !s.ReadClass<FishingQuestCompleteV2>(m_QuestComplete, 40) ) return false;
	    if( !s.ReadArray<FishingKeyValue>(m_listAchievementComplete, 41) ) return false;
	    if( !s.ReadArray<FishingKeyValue>(m_listEventComplete, 42) ) return false;
	    if( !s.Read(__iGachaGoldPearlTicket, 43) ) return false;
	    if( !s.Read(__iGachaCashPearlTicket, 44) ) return false;
	    if( !s.Read(__iPearlPoint, 45) ) return false;
	    if( !s.Read(__iPearlFlour, 46) ) return false;
	    if( !s.ReadArray<FishingItem>(m_listMaterialItem, 47) ) return false;
	    if( !s.Read(__iSlotMaterialMax, 48) ) return false;
	    if( !s.Read(__iGuildPoint, 49) ) return false;
	    if( !s.ReadArray<FishingAquarium>(m_listAquariumGuild, 50) ) return false;
	    if( !s.Read(__iEvoDrugPremium, 51) ) return false;
	    if( !s.Read(__iEvoDrugNormal, 52) ) return false;
	    if( !s.ReadArray<FishingUserBuff>(m_listBuff, 53) ) return false;
        return true;
    }

    /// <summary>
    /// Builds the JSON form. Each scalar becomes a field "m"+tag with its property value, for
    /// example m_iLevel under "m1" and m_iEnergy under "m11". Lists become arrays, and nested
    /// classes become child objects. Every key here matches a key that JSON Read looks up.
    /// </summary>
    public override void Write(JSONObject json)
    {
		json.SetField("m1", m_iLevel);
		json.SetField("m2", m_iExp);
		json.SetField("m3", m_iCash);
		json.SetField("m4", m_iGold);
		{
			// The list pattern repeated below: a fresh JSON array gets one new object per element,
			// and each element writes itself into that object. An empty list still produces an
			// empty array under its key.
			JSONObject array = JSONObject.arr;
			foreach( FishingItem obj in m_listItem )
			{
				JSONObject j = JSONObject.obj;
				obj.Write(j);
				array.Add(j);
			}
			json.SetField("m5", array);
		}
		{
			// Nested classes write into their own new JSON object, which is then stored under the
			// tag's key; here equipment goes under "m6".
			JSONObject j = JSONObject.obj;
			m_equipment.Write(j);
			json.SetField("m6", j);
		}
		{
			JSONObject array = JSONObject.arr;
			foreach( FishingRecord obj in m_listRecord )
			{
				JSONObject j = JSONObject.obj;
				obj.Write(j);
				array.Add(j);
			}
			json.SetField("m7", array);
		}
		{
			JSONObject array = JSONObject.arr;
			foreach( FishingAchievement obj in m_listAchievement )
			{
				JSONObject j = JSONObject.obj;
				obj.Write(j);
				array.Add(j);
			}
			json.SetField("m9", array);
		}
		json.SetField("m11", m_iEnergy);
		// The last-time string is written as text, matching the str read in JSON Read.
		json.SetField("m12", m_dateLastTime);
		{
			JSONObject j = JSONObject.obj;
			m_quests.Write(j);
			json.SetField("m13", j);
		}
		{
			JSONObject array = JSONObject.arr;
			foreach( FishingKeyValue obj in m_listTicket )
			{
				JSONObject j = JSONObject.obj;
				obj.Write(j);
				array.Add(j);
			}
			json.SetField("m14", array);
		}
		json.SetField("m17", m_strDailyQuestDate);
		{
			JSONObject array = JSONObject.arr;
			foreach( FishingQuestParam obj in m_listQuestParam )
			{
				JSONObject j = JSONObject.obj;
				obj.Write(j);
				array.Add(j);
			}
			json.SetField("m20", array);
		}
		{
			JSONObject array = JSONObject.arr;
			foreach( FishingQuestParam obj in m_listQuestDailyParam )
			{
				JSONObject j = JSONObject.obj;
				obj.Write(j);
				array.Add(j);
			}
			json.SetField("m21", array);
		}
		{
			JSONObject array = JSONObject.arr;
			foreach( FishingAquarium obj in m_listAquarium )
			{
				JSONObject j = JSONObject.obj;
				obj.Write(j);
				array.Add(j);
			}
			json.SetField("m22", array);
		}
		json.SetField("m23", m_strMainAquaID);
		{
			JSONObject array = JSONObject.arr;
			foreach( FishingKeyValue obj in m_listFirstEnter )
			{
				JSONObject j = JSONObject.obj;
				obj.Write(j);
				array.Add(j);
			}
			json.SetField("m24", array);
		}
		json.SetField("m25", m_iSlotRod);
		json.SetField("m26", m_iSlotSocket);
		json.SetField("m27", m_iSlotSocketMax);
		json.SetField("m29", m_iGachaTicket);
		{
			JSONObject array = JSONObject.arr;
			foreach( FishingKeyValue obj in m_listFishbook )
			{
				JSONObject j = JSONObject.obj;
				obj.Write(j);
				array.Add(j);
			}
			json.SetField("m30", array);
		}
		json.SetField("m31", m_iCommonFishCombo);
		json.SetField("m32", m_iOverTensionCombo);
		json.SetField("m33", m_iOverLineCombo);
		json.SetField("m34", m_iAskBuyLureCnt);
		json.SetField("m35", m_iAskBuyRodCnt);
		json.SetField("m36", m_iAskBuyLineCnt);
		json.SetField("m37", m_iGachaGoldTicket);
		json.SetField("m38", m_iGachaCashTicket);
		// Stored as a JSON bool.
		json.SetField("m39", m_bSocialPopup);
		{
			JSONObject j = JSONObject.obj;
			m_QuestComplete.Write(j);
			json.SetField("m40", j);
		}
		{
			JSONObject array = JSONObject.arr;
			foreach( FishingKeyValue obj in m_listAchievementComplete )
			{
				JSONObject j = JSONObject.obj;
				obj.Write(j);
				array.Add(j);
			}
			json.SetField("m41", array);
		}
		{
			JSONObject array = JSONObject.arr;
			foreach( FishingKeyValue obj in m_listEventComplete )
			{
				JSONObject j = JSONObject.obj;
				obj.Write(j);
				array.Add(j);
			}
			json.SetField("m42", array);
		}
		json.SetField("m43", m_iGachaGoldPearlTicket);
		json.SetField("m44", m_iGachaCashPearlTicket);
		json.SetField("m45", m_iPearlPoint);
		json.SetField("m46", m_iPearlFlour);
		{
			JSONObject array = JSONObject.arr;
			foreach( FishingItem obj in m_listMaterialItem )
			{
				JSONObject j = JSONObject.obj;
				obj.Write(j);
				array.Add(j);
			}
			json.SetField("m47", array);
		}
		json.SetField("m48", m_iSlotMaterialMax);
		json.SetField("m49", m_iGuildPoint);
		{
			JSONObject array = JSONObject.arr;
			foreach( FishingAquarium obj in m_listAquariumGuild )
			{
				JSONObject j = JSONObject.obj;
				obj.Write(j);
				array.Add(j);
			}
			json.SetField("m50", array);
		}
		json.SetField("m51", m_iEvoDrugPremium);
		json.SetField("m52", m_iEvoDrugNormal);
		{
			JSONObject array = JSONObject.arr;
			foreach( FishingUserBuff obj in m_listBuff )
			{
				JSONObject j = JSONObject.obj;
				obj.Write(j);
				array.Add(j);
			}
			json.SetField("m53", array);
		}
    }

    /// <summary>
    /// Loads fields from JSON keys "m"+tag. Scalars are taken straight from i, str or b and
    /// assigned through the properties. Nested classes read their own child object. List entries
    /// are appended to the existing lists, which are not cleared first. Reading into an object that
    /// already holds items therefore keeps the old entries ahead of the new ones.
    /// </summary>
    public override void Read(JSONObject json)
    {
		m_iLevel = json["m1"].i;
		m_iExp = json["m2"].i;
		m_iCash = json["m3"].i;
		m_iGold = json["m4"].i;
		// A list is filled only when its key holds a JSON array. If the value has any other type,
		// the list is left exactly as it was.
		if( json["m5"].type == JSONObject.Type.ARRAY )
		{
			JSONObject array = json["m5"];
			foreach( JSONObject j in array.list )
			{
				// Array entries that are not JSON objects are skipped, and they are logged only
				// when D.L is set. For example, [obj, 5, obj] under "m5" adds two items and skips
				// the number.
				if( j.type != JSONObject.Type.OBJECT )
				{
					if(D.L) UnityEngine.Debug.LogError("json is not object," + j.type);
					continue;
				}
				// Each object entry gets a new element that reads itself from that entry and is
				// then added. Elements come from here, not from reused instances.
				FishingItem obj = new FishingItem();
				obj.Read(j);
				m_listItem.Add(obj);
			}
		}
		// Unlike the lists, nested classes get no type check here. Whatever sits under "m6" is
		// passed to FishingEquipment.Read as is.
		m_equipment.Read(json["m6"]);
		if( json["m7"].type == JSONObject.Type.ARRAY )
		{
			JSONObject array = json["m7"];
			foreach( JSONObject j in array.list )
			{
				if( j.type != JSONObject.Type.OBJECT )
				{
					if(D.L) UnityEngine.Debug.LogError("json is not object," + j.type);
					continue;
				}
				FishingRecord obj = new FishingRecord();
				obj.Read(j);
				m_listRecord.Add(obj);
			}
		}
		if( json["m9"].type == JSONObject.Type.ARRAY )
		{
			JSONObject array = json["m9"];
			foreach( JSONObject j in array.list )
			{
				if( j.type != JSONObject.Type.OBJECT )
				{
					if(D.L) UnityEngine.Debug.LogError("json is not object," + j.type);
					continue;
				}
				FishingAchievement obj = new FishingAchievement();
				obj.Read(j);
				m_listAchievement.Add(obj);
			}
		}
		m_iEnergy = json["m11"].i;
		// The last-time string comes from str, without any date parsing or validation.
		m_dateLastTime = json["m12"].str;
		// Quest list data is read from the object under "m13" into the live instance.
		m_quests.Read(json["m13"]);
		if( json["m14"].type == JSONObject.Type.ARRAY )
		{
			JSONObject array = json["m14"];
			foreach( JSONObject j in array.list )
			{
				if( j.type != JSONObject.Type.OBJECT )
				{
					if(D.L) UnityEngine.Debug.LogError("json is not object," + j.type);
					continue;
				}
				FishingKeyValue obj = new FishingKeyValue();
				obj.Read(j);
				m_listTicket.Add(obj);
			}
		}
		// The daily quest date is also kept as plain text from str.
		m_strDailyQuestDate = json["m17"].str;
		if( json["m20"].type == JSONObject.Type.ARRAY )
		{
			JSONObject array = json["m20"];
			foreach( JSONObject j in array.list )
			{
				if( j.type != JSONObject.Type.OBJECT )
				{
					if(D.L) UnityEngine.Debug.LogError("json is not object," + j.type);
					continue;
				}
				FishingQuestParam obj = new FishingQuestParam();
				obj.Read(j);
				m_listQuestParam.Add(obj);
			}
		}
		if( json["m21"].type == JSONObject.Type.ARRAY )
		{
			JSONObject array = json["m21"];
			foreach( JSONObject j in array.list )
			{
				if( j.type != JSONObject.Type.OBJECT )
				{
					if(D.L) UnityEngine.Debug.LogError("json is not object," + j.type);
					continue;
				}
				FishingQuestParam obj = new FishingQuestParam();
				obj.Read(j);
				m_listQuestDailyParam.Add(obj);
			}
		}
		if( json["m22"].type == JSONObject.Type.ARRAY )
		{
			JSONObject array = json["m22"];
			foreach( JSONObject j in array.list )
			{
				if( j.type != JSONObject.Type.OBJECT )
				{
					if(D.L) UnityEngine.Debug.LogError("json is not object," + j.type);
					continue;
				}
				FishingAquarium obj = new FishingAquarium();
				obj.Read(j);
				m_listAquarium.Add(obj);
			}
		}
		// The main aquarium ID is read as a string.
		m_strMainAquaID = json["m23"].str;
		if( json["m24"].type == JSONObject.Type.ARRAY )
		{
			JSONObject array = json["m24"];
			foreach( JSONObject j in array.list )
			{
				if( j.type != JSONObject.Type.OBJECT )
				{
					if(D.L) UnityEngine.Debug.LogError("json is not object," + j.type);
					continue;
				}
				FishingKeyValue obj = new FishingKeyValue();
				obj.Read(j);
				m_listFirstEnter.Add(obj);
			}
		}
		m_iSlotRod = json["m25"].i;
		m_iSlotSocket = json["m26"].i;
		m_iSlotSocketMax = json["m27"].i;
		// Key "m29" follows "m27", matching the stream tag gap.
		m_iGachaTicket = json["m29"].i;
		if( json["m30"].type == JSONObject.Type.ARRAY )
		{
			JSONObject array = json["m30"];
			foreach( JSONObject j in array.list )
			{
				if( j.type != JSONObject.Type.OBJECT )
				{
					if(D.L) UnityEngine.Debug.LogError("json is not object," + j.type);
					continue;
				}
				FishingKeyValue obj = new FishingKeyValue();
				obj.Read(j);
				m_listFishbook.Add(obj);
			}
		}
		m_iCommonFishCombo = json["m31"].i;
		m_iOverTensionCombo = json["m32"].i;
		m_iOverLineCombo = json["m33"].i;
		m_iAskBuyLureCnt = json["m34"].i;
		m_iAskBuyRodCnt = json["m35"].i;
		m_iAskBuyLineCnt = json["m36"].i;
		m_iGachaGoldTicket = json["m37"].i;
		m_iGachaCashTicket = json["m38"].i;
		// Read with b, the one boolean key; every other scalar here uses i or str.
		m_bSocialPopup = json["m39"].b;
		// Quest-complete data is read from "m40" into the live instance, again without a type
		// check.
		m_QuestComplete.Read(json["m40"]);
		if( json["m41"].type == JSONObject.Type.ARRAY )
		{
			JSONObject array = json["m41"];
			foreach( JSONObject j in array.list )
			{
				if( j.type != JSONObject.Type.OBJECT )
				{
					if(D.L) UnityEngine.Debug.LogError("json is not object," + j.type);
					continue;
				}
				FishingKeyValue obj = new FishingKeyValue();
				obj.Read(j);
				m_listAchievementComplete.Add(obj);
			}
		}
		if( json["m42"].type == JSONObject.Type.ARRAY )
		{
			JSONObject array = json["m42"];
			foreach( JSONObject j in array.list )
			{
				if( j.type != JSONObject.Type.OBJECT )
				{
					if(D.L) UnityEngine.Debug.LogError("json is not object," + j.type);
					continue;
				}
				FishingKeyValue obj = new FishingKeyValue();
				obj.Read(j);
				m_listEventComplete.Add(obj);
			}
		}
		m_iGachaGoldPearlTicket = json["m43"].i;
		m_iGachaCashPearlTicket = json["m44"].i;
		m_iPearlPoint = json["m45"].i;
		m_iPearlFlour = json["m46"].i;
		// Material items use the same FishingItem type as the main item list but go into a
		// separate list under "m47".
		if( json["m47"].type == JSONObject.Type.ARRAY )
		{
			JSONObject array = json["m47"];
			foreach( JSONObject j in array.list )
			{
				if( j.type != JSONObject.Type.OBJECT )
				{
					if(D.L) UnityEngine.Debug.LogError("json is not object," + j.type);
					continue;
				}
				FishingItem obj = new FishingItem();
				obj.Read(j);
				m_listMaterialItem.Add(obj);
			}
		}
		m_iSlotMaterialMax = json["m48"].i;
		m_iGuildPoint = json["m49"].i;
		if( json["m50"].type == JSONObject.Type.ARRAY )
		{
			JSONObject array = json["m50"];
			foreach( JSONObject j in array.list )
			{
				if( j.type != JSONObject.Type.OBJECT )
				{
					if(D.L) UnityEngine.Debug.LogError("json is not object," + j.type);
					continue;
				}
				FishingAquarium obj = new FishingAquarium();
				obj.Read(j);
				m_listAquariumGuild.Add(obj);
			}
		}
		m_iEvoDrugPremium = json["m51"].i;
		m_iEvoDrugNormal = json["m52"].i;
		// The buff list under "m53" is the final key and follows the same array rules as every
		// other list.
		if( json["m53"].type == JSONObject.Type.ARRAY )
		{
			JSONObject array = json["m53"];
			foreach( JSONObject j in array.list )
			{
				if( j.type != JSONObject.Type.OBJECT )
				{
					if(D.L) UnityEngine.Debug.LogError("json is not object," + j.type);
					continue;
				}
				FishingUserBuff obj = new FishingUserBuff();
				obj.Read(j);
				m_listBuff.Add(obj);
			}
		}
   }
}
