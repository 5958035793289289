/*
 * Holds the server's reply to a cash-item purchase: a return code, currency, item, aquarium,
 * socket item and target item values, and a list of SocketEquipInfo entries. Every scalar sits in
 * a BCrypt wrapper exposed through a get/set property, while the list is exposed read-only, so
 * callers fill the one instance made in the constructor. Write and Read walk the fields in one
 * fixed order with numeric tags, and the JSON methods use keys made of "m" plus the same number,
 * so tag 12 is "m12". Set copies every field from another reply and calls SetCrypt again when
 * IsCrypt holds.
 */
using UnityEngine;

/// <summary>
/// 상점에서 캐시 아이템을 구매한다
/// </summary>
public class FishingResBuyCashItem : BProtocolBase
{
    /// <summary>
    /// Failure values from -1 to -7 that m_iReturnCode can carry; ReturnCode() exposes that field.
    /// </summary>
    public const int ReturnCode_Fail_DB = -1;
    public const int ReturnCode_Fail_NotEnoughCash = -2;
    public const int ReturnCode_Fail_NotEnoughGold = -3;
    public const int ReturnCode_Fail_NotEnoughTicket = -4;
    public const int ReturnCode_Fail_ContestAlreadyFinished = -5;
    public const int ReturnCode_Fail_NotEnoughPearlFlour = -6;
    public const int ReturnCode_Fail_GuildBattleFinish = -7;

    /// <summary>
    /// Static so the ID can be read without an instance; PacketID() returns the same value.
    /// </summary>
    public static ushort PACKET_ID { get { return 38; } }

    // Return Code
    BCryptInt __iReturnCode;
    // 캐쉬
    BCryptInt __iCash;
    // 아이템ID
    BCryptString __strItemID;
    // 집사이즈
    BCryptInt __iAquaSize;
    // 아이템UID
    BCryptInt64 __nItemUID;
    // 골드
    BCryptInt __iGold;
    // 아이템 속성
    BCryptString __strItemAttr;
    // 아이템 개수
    BCryptInt __iItemCount;
    // 아이템 업그레이드
    BCryptInt __iItemUpgrade;
    BCryptString __strAction;
    // 물고기 ID
    BCryptString __strAquaID;
    // 물고기 업그레이드
    BCryptInt __iAquaUpgrade;
    /// <summary>
    /// Booster, use count, upgrade-fail, mail and slot values follow the same pattern: wrapped,
    /// given a property, copied in Set and sent under tags 15 to 19.
    /// </summary>
    BCryptInt __iBoosterLeft;
    BCryptInt __iUseItemCount;
    BCryptBool __bItemUpgradeFail;
    BCryptBool __bNewMail;
    BCryptInt __iSlotSize;
    /// <summary>
    /// The socket item carries two separate attribute strings, current and old, under tags 24 and
    /// 25.
    /// </summary>
    BCryptInt64 __nSocketItemUID;
    BCryptString __strSocketItemID;
    BCryptInt __iSocketItemGrade;
    BCryptInt __iSocketItemExp;
    BCryptString __strSocketItemAttr;
    BCryptString __strOldSocketItemAttr;
    BCryptInt64 __nTargetItemUID;
    BCryptString __strTargetItemID;
    /// <summary>
    /// The list is created once and never reassigned; ReadArray and the JSON Read both add into
    /// this same instance.
    /// </summary>
    BCryptList<SocketEquipInfo> __listEquipItemInfo;

    /// <summary>
    /// Each property passes straight through to its own wrapper's val, so reading or writing one
    /// never touches the others.
    /// </summary>
    public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
    public int m_iCash { get { return __iCash.val; } set { __iCash.val = value; } }
    public string m_strItemID { get { return __strItemID.val; } set { __strItemID.val = value; } }
    public int m_iAquaSize { get { return __iAquaSize.val; } set { __iAquaSize.val = value; } }
    public long m_nItemUID { get { return __nItemUID.val; } set { __nItemUID.val = value; } }
    public int m_iGold { get { return __iGold.val; } set { __iGold.val = value; } }
    public string m_strItemAttr { get { return __strItemAttr.val; } set { __strItemAttr.val = value; } }
    public int m_iItemCount { get { return __iItemCount.val; } set { __iItemCount.val = value; } }
    public int m_iItemUpgrade { get { return __iItemUpgrade.val; } set { __iItemUpgrade.val = value; } }
    public string m_strAction { get { return __strAction.val; } set { __strAction.val = value; } }
    public string m_strAquaID { get { return __strAquaID.val; } set { __strAquaID.val = value; } }
    public int m_iAquaUpgrade { get { return __iAquaUpgrade.val; } set { __iAquaUpgrade.val = value; } }
    public int m_iBoosterLeft { get { return __iBoosterLeft.val; } set { __iBoosterLeft.val = value; } }
    public int m_iUseItemCount { get { return __iUseItemCount.val; } set { __iUseItemCount.val = value; } }
    public bool m_bItemUpgradeFail { get { return __bItemUpgradeFail.val; } set { __bItemUpgradeFail.val = value; } }
    public bool m_bNewMail { get { return __bNewMail.val; } set { __bNewMail.val = value; } }
    public int m_iSlotSize { get { return __iSlotSize.val; } set { __iSlotSize.val = value; } }
    public long m_nSocketItemUID { get { return __nSocketItemUID.val; } set { __nSocketItemUID.val = value; } }
    public string m_strSocketItemID { get { return __strSocketItemID.val; } set { __strSocketItemID.val = value; } }
    public int m_iSocketItemGrade { get { return __iSocketItemGrade.val; } set { __iSocketItemGrade.val = value; } }
    public int m_iSocketItemExp { get { return __iSocketItemExp.val; } set { __iSocketItemExp.val = value; } }
    public string m_strSocketItemAttr { get { return __strSocketItemAttr.val; } set { __strSocketItemAttr.val = value; } }
    public string m_strOldSocketItemAttr { get { return __strOldSocketItemAttr.val; } set { __strOldSocketItemAttr.val = value; } }
    public long m_nTargetItemUID { get { return __nTargetItemUID.val; } set { __nTargetItemUID.val = value; } }
    public string m_strTargetItemID { get { return __strTargetItemID.val; } set { __strTargetItemID.val = value; } }
    /// <summary>
    /// Getter only: callers can change the list's contents but cannot swap the list, so the object
    /// made in the constructor is the one that gets serialized.
    /// </summary>
    public BCryptList<SocketEquipInfo> m_listEquipItemInfo { get { return __listEquipItemInfo; } }

    /// <summary>
    /// Every wrapper is created here so that no property dereferences null; a new field needs its
    /// own line here, in Set, in SetCrypt and in all four serializers.
    /// </summary>
    public FishingResBuyCashItem()
    {
        __iReturnCode = new BCryptInt();
        __iCash = new BCryptInt();
        __strItemID = new BCryptString();
        __iAquaSize = new BCryptInt();
        __nItemUID = new BCryptInt64();
        __iGold = new BCryptInt();
        __strItemAttr = new BCryptString();
        __iItemCount = new BCryptInt();
        __iItemUpgrade = new BCryptInt();
        __strAction = new BCryptString();
        __strAquaID = new BCryptString();
        __iAquaUpgrade = new BCryptInt();
        __iBoosterLeft = new BCryptInt();
        __iUseItemCount = new BCryptInt();
        __bItemUpgradeFail = new BCryptBool();
        __bNewMail = new BCryptBool();
        __iSlotSize = new BCryptInt();
        __nSocketItemUID = new BCryptInt64();
        __strSocketItemID = new BCryptString();
        __iSocketItemGrade = new BCryptInt();
        __iSocketItemExp = new BCryptInt();
        __strSocketItemAttr = new BCryptString();
        __strOldSocketItemAttr = new BCryptString();
        __nTargetItemUID = new BCryptInt64();
        __strTargetItemID = new BCryptString();
        __listEquipItemInfo = new BCryptList<SocketEquipInfo>();
    }
    /// <summary>
    /// Returns the static ID, so an instance answers the same as the class-level property.
    /// </summary>
    public override ushort PacketID()
    {
        return PACKET_ID;
    }
    /// <summary>
    /// Overrides the base hook so code holding a BProtocolBase can read this reply's return code.
    /// </summary>
    public override int ReturnCode()
    {
        return m_iReturnCode;
    }

    /// <summary>
    /// Copies each scalar through .val into this object's own wrappers instead of taking the other
    /// object's wrappers, and hands the list to BCryptList.Set.
    /// </summary>
    public void Set(FishingResBuyCashItem v) {
        /// Return Code
        __iReturnCode.val = v.m_iReturnCode;
        /// 캐쉬
        __iCash.val = v.m_iCash;
        /// 아이템ID
        __strItemID.val = v.m_strItemID;
        /// 집사이즈
        __iAquaSize.val = v.m_iAquaSize;
        /// 아이템UID
        __nItemUID.val = v.m_nItemUID;
        /// 골드
        __iGold.val = v.m_iGold;
        /// 아이템 속성
        __strItemAttr.val = v.m_strItemAttr;
        /// 아이템 개수
        __iItemCount.val = v.m_iItemCount;
        /// 아이템 업그레이드
        __iItemUpgrade.val = v.m_iItemUpgrade;
        __strAction.val = v.m_strAction;
        /// 물고기 ID
        __strAquaID.val = v.m_strAquaID;
        /// 물고기 업그레이드
        __iAquaUpgrade.val = v.m_iAquaUpgrade;
        __iBoosterLeft.val = v.m_iBoosterLeft;
        __iUseItemCount.val = v.m_iUseItemCount;
        __bItemUpgradeFail.val = v.m_bItemUpgradeFail;
        __bNewMail.val = v.m_bNewMail;
        __iSlotSize.val = v.m_iSlotSize;
        __nSocketItemUID.val = v.m_nSocketItemUID;
        __strSocketItemID.val = v.m_strSocketItemID;
        __iSocketItemGrade.val = v.m_iSocketItemGrade;
        __iSocketItemExp.val = v.m_iSocketItemExp;
        __strSocketItemAttr.val = v.m_strSocketItemAttr;
        __strOldSocketItemAttr.val = v.m_strOldSocketItemAttr;
        __nTargetItemUID.val = v.m_nTargetItemUID;
        __strTargetItemID.val = v.m_strTargetItemID;
        // The list is the only field not copied through a .val assignment; it goes through the
        // list's own Set.
        __listEquipItemInfo.Set(v.m_listEquipItemInfo);

        // SetCrypt runs again here only when IsCrypt holds; otherwise the copied values stay as
        // assigned.
        if(IsCrypt)
        {
            SetCrypt();
        }

    }

    /// <summary>
    /// Calls the base first, then every wrapper and the list in the order the fields are declared.
    /// </summary>
    public override void SetCrypt()
    {
        base.SetCrypt();
        /// Return Code
        __iReturnCode.SetCrypt();
        /// 캐쉬
        __iCash.SetCrypt();
        /// 아이템ID
        __strItemID.SetCrypt();
        /// 집사이즈
        __iAquaSize.SetCrypt();
        /// 아이템UID
        __nItemUID.SetCrypt();
        /// 골드
        __iGold.SetCrypt();
        /// 아이템 속성
        __strItemAttr.SetCrypt();
        /// 아이템 개수
        __iItemCount.SetCrypt();
        /// 아이템 업그레이드
        __iItemUpgrade.SetCrypt();
        __strAction.SetCrypt();
        /// 물고기 ID
        __strAquaID.SetCrypt();
        /// 물고기 업그레이드
        __iAquaUpgrade.SetCrypt();
        __iBoosterLeft.SetCrypt();
        __iUseItemCount.SetCrypt();
        __bItemUpgradeFail.SetCrypt();
        __bNewMail.SetCrypt();
        __iSlotSize.SetCrypt();
        __nSocketItemUID.SetCrypt();
        __strSocketItemID.SetCrypt();
        __iSocketItemGrade.SetCrypt();
        __iSocketItemExp.SetCrypt();
        __strSocketItemAttr.SetCrypt();
        __strOldSocketItemAttr.SetCrypt();
        __nTargetItemUID.SetCrypt();
        __strTargetItemID.SetCrypt();
        __listEquipItemInfo.SetCrypt();
    }

    /// <summary>
    /// Writes all 26 values in tag order 1, 2, then 5 through 28, with tags 3 and 4 unused. The
    /// first failing write returns false and leaves the remaining fields unwritten.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        /// Return Code
        if(!s.Write(__iReturnCode, 1)) { return false; }
        /// 캐쉬
        if(!s.Write(__iCash, 2)) { return false; }
        /// 아이템ID
        if(!s.Write(__strItemID, 5)) { return false; }
        /// 집사이즈
        if(!s.Write(__iAquaSize, 6)) { return false; }
        /// 아이템UID
        if(!s.Write(__nItemUID, 7)) { return false; }
        /// 골드
        if(!s.Write(__iGold, 8)) { return false; }
        /// 아이템 속성
        if(!s.Write(__strItemAttr, 9)) { return false; }
        /// 아이템 개수
        if(!s.Write(__iItemCount, 10)) { return false; }
        /// 아이템 업그레이드
        if(!s.Write(__iItemUpgrade, 11)) { return false; }
        if(!s.Write(__strAction, 12)) { return false; }
        /// 물고기 ID
        if(!s.Write(__strAquaID, 13)) { return false; }
        /// 물고기 업그레이드
        if(!s.Write(__iAquaUpgrade, 14)) { return false; }
        if(!s.Write(__iBoosterLeft, 15)) { return false; }
        if(!s.Write(__iUseItemCount, 16)) { return false; }
        if(!s.Write(__bItemUpgradeFail, 17)) { return false; }
        if(!s.Write(__bNewMail, 18)) { return false; }
        if(!s.Write(__iSlotSize, 19)) { return false; }
        if(!s.Write(__nSocketItemUID, 20)) { return false; }
        if(!s.Write(__strSocketItemID, 21)) { return false; }
        if(!s.Write(__iSocketItemGrade, 22)) { return false; }
        if(!s.Write(__iSocketItemExp, 23)) { return false; }
        if(!s.Write(__strSocketItemAttr, 24)) { return false; }
        if(!s.Write(__strOldSocketItemAttr, 25)) { return false; }
        if(!s.Write(__nTargetItemUID, 26)) { return false; }
        if(!s.Write(__strTargetItemID, 27)) { return false; }
        // The list goes last under tag 28 through WriteArray, so a failure in any scalar means the
        // list is never written.
        if(!s.WriteArray<SocketEquipInfo>(m_listEquipItemInfo, 28)) { return false; }

        // Reaching here means the stream accepted every field and the list.
        return true;
    }

    /// <summary>
    /// Must mirror Write tag for tag. A failed read returns false; fields read before it are
    /// already overwritten, and later ones keep their previous values.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {
        /// Return Code
        if(!s.Read(__iReturnCode, 1)) { return false; }
        /// 캐쉬
        if(!s.Read(__iCash, 2)) { return false; }
        /// 아이템ID
        if(!s.Read(__strItemID, 5)) { return false; }
        /// 집사이즈
        if(!s.Read(__iAquaSize, 6)) { return false; }
        /// 아이템UID
        if(!s.Read(__nItemUID, 7)) { return false; }
        /// 골드
        if(!s.Read(__iGold, 8)) { return false; }
        /// 아이템 속성
        if(!s.Read(__strItemAttr, 9)) { return false; }
        /// 아이템 개수
        if(!s.Read(__iItemCount, 10)) { return false; }
        /// 아이템 업그레이드
        if(!s.Read(__iItemUpgrade, 11)) { return false; }
        if(!s.Read(__strAction, 12)) { return false; }
        /// 물고기 ID
        if(!s.Read(__strAquaID, 13)) { return false; }
        /// 물고기 업그레이드
        if(!s.Read(__iAquaUpgrade, 14)) { return false; }
        if(!s.Read(__iBoosterLeft, 15)) { return false; }
        if(!s.Read(__iUseItemCount, 16)) { return false; }
        if(!s.Read(__bItemUpgradeFail, 17)) { return false; }
        if(!s.Read(__bNewMail, 18)) { return false; }
        if(!s.Read(__iSlotSize, 19)) { return false; }
        if(!s.Read(__nSocketItemUID, 20)) { return false; }
        if(!s.Read(__strSocketItemID, 21)) { return false; }
        if(!s.Read(__iSocketItemGrade, 22)) { return false; }
        if(!s.Read(__iSocketItemExp, 23)) { return false; }
        if(!s.Read(__strSocketItemAttr, 24)) { return false; }
        if(!s.Read(__strOldSocketItemAttr, 25)) { return false; }
        if(!s.Read(__nTargetItemUID, 26)) { return false; }
        if(!s.Read(__strTargetItemID, 27)) { return false; }
        // ReadArray fills the existing list instance, so the exposed property sees the entries
        // that were read.
        if(!s.ReadArray<SocketEquipInfo>(m_listEquipItemInfo, 28)) { return false; }

        // True only once all 26 tagged values, the list included, have been read.
        return true;
    }

    /// <summary>
    /// Keys are "m" plus the stream tag, so "m1" holds the return code and "m28" the list; 64-bit
    /// UIDs are passed as long values.
    /// </summary>
    public override void Write(JSONObject json)
    {
        /// Return Code
        json.SetField("m1", m_iReturnCode);
        /// 캐쉬
        json.SetField("m2", m_iCash);
        /// 아이템ID
        json.SetField("m5", m_strItemID);
        /// 집사이즈
        json.SetField("m6", m_iAquaSize);
        /// 아이템UID
        json.SetField("m7", m_nItemUID);
        /// 골드
        json.SetField("m8", m_iGold);
        /// 아이템 속성
        json.SetField("m9", m_strItemAttr);
        /// 아이템 개수
        json.SetField("m10", m_iItemCount);
        /// 아이템 업그레이드
        json.SetField("m11", m_iItemUpgrade);
        json.SetField("m12", m_strAction);
        /// 물고기 ID
        json.SetField("m13", m_strAquaID);
        /// 물고기 업그레이드
        json.SetField("m14", m_iAquaUpgrade);
        json.SetField("m15", m_iBoosterLeft);
        json.SetField("m16", m_iUseItemCount);
        json.SetField("m17", m_bItemUpgradeFail);
        json.SetField("m18", m_bNewMail);
        json.SetField("m19", m_iSlotSize);
        json.SetField("m20", m_nSocketItemUID);
        json.SetField("m21", m_strSocketItemID);
        json.SetField("m22", m_iSocketItemGrade);
        json.SetField("m23", m_iSocketItemExp);
        json.SetField("m24", m_strSocketItemAttr);
        json.SetField("m25", m_strOldSocketItemAttr);
        json.SetField("m26", m_nTargetItemUID);
        json.SetField("m27", m_strTargetItemID);
        {
            var jsonArr = new JSONObject(JSONObject.Type.ARRAY);
            foreach(var v in m_listEquipItemInfo)
            {
                var jsonObj = new JSONObject(JSONObject.Type.OBJECT);
                v.Write(jsonObj);
                jsonArr.Add(jsonObj);
            }
            // Set after the loop, so the array is attached only once it is fully built.
            json.SetField("m28", jsonArr);
        }
    }

    /// <summary>
    /// Reads through the property setters, so values land in the same wrappers the stream path
    /// fills; ints use .i, longs .l, strings .str and bools .b.
    /// </summary>
    public override void Read(JSONObject json)
    {
        /// Return Code
        m_iReturnCode = json["m1"].i;
        /// 캐쉬
        m_iCash = json["m2"].i;
        /// 아이템ID
        m_strItemID = json["m5"].str;
        /// 집사이즈
        m_iAquaSize = json["m6"].i;
        /// 아이템UID
        m_nItemUID = json["m7"].l;
        /// 골드
        m_iGold = json["m8"].i;
        /// 아이템 속성
        m_strItemAttr = json["m9"].str;
        /// 아이템 개수
        m_iItemCount = json["m10"].i;
        /// 아이템 업그레이드
        m_iItemUpgrade = json["m11"].i;
        m_strAction = json["m12"].str;
        /// 물고기 ID
        m_strAquaID = json["m13"].str;
        /// 물고기 업그레이드
        m_iAquaUpgrade = json["m14"].i;
        m_iBoosterLeft = json["m15"].i;
        m_iUseItemCount = json["m16"].i;
        m_bItemUpgradeFail = json["m17"].b;
        m_bNewMail = json["m18"].b;
        m_iSlotSize = json["m19"].i;
        m_nSocketItemUID = json["m20"].l;
        m_strSocketItemID = json["m21"].str;
        m_iSocketItemGrade = json["m22"].i;
        m_iSocketItemExp = json["m23"].i;
        m_strSocketItemAttr = json["m24"].str;
        m_strOldSocketItemAttr = json["m25"].str;
        m_nTargetItemUID = json["m26"].l;
        m_strTargetItemID = json["m27"].str;
        // The list is filled only when "m28" is an array. Entries are added to whatever the list
        // already holds, since nothing clears it first.
        if(json["m28"].type == JSONObject.Type.ARRAY)
        {
            JSONObject jarrayitem = json["m28"];
            // Iterates the array's child list directly; the type check above keeps this loop from
            // running on a non-array value.
            foreach(var j in jarrayitem.list)
            {
                // Entries that are not JSON objects are skipped, with an error logged only when
                // D.L is true, so one bad entry does not stop the rest.
                if(j.type != JSONObject.Type.OBJECT)
                {
                    if(D.L) Debug.LogError("json is not object," + j.type);
                    continue;
                }
                // Each entry gets a new SocketEquipInfo that parses itself before it is appended,
                // which keeps the array order.
                var t = new SocketEquipInfo();
                t.Read(j);
                m_listEquipItemInfo.Add(t);
            }
        }
    }

}
