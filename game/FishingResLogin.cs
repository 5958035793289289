/*
 * Holds the server's login reply: a return code, cash, gold, experience, user UID, three gacha
 * ticket counts, two sync flags, a main aquarium ID, and lists of aquariums, items and random
 * users. Scalars sit in BCrypt wrappers behind get/set properties, and the three lists are fixed
 * instances exposed read-only. Stream and JSON serialization share one numbering: tags 1, 2, 15 to
 * 19, 25, 26, 31, 32 and 37 to 39, with each JSON key being "m" plus the tag. Set copies another
 * reply field by field, then calls SetCrypt again when IsCrypt holds.
 */
using UnityEngine;
/// <summary>
/// 게임 로그인시에 데이터를 요청한다 
/// </summary>
public class FishingResLogin : BProtocolBase
{
    /// <summary>
    /// The only failure value defined here; m_iReturnCode carries it and ReturnCode() exposes it.
    /// </summary>
    public const int ReturnCode_Fail_DB = -1;

    /// <summary>
    /// One higher than FishingReqLogin's 45, the request whose NewRes creates this type.
    /// </summary>
    public static ushort PACKET_ID { get { return 46; } }

    // Return Code
    BCryptInt __iReturnCode;
    BCryptInt __iCash;
    /// <summary>
    /// Lists are created once in the constructor and filled in place by ReadArray or the JSON Read;
    /// nothing here reassigns them.
    /// </summary>
    BCryptList<FishingAquarium> __listAquarium;
    BCryptString __strMainAquaID;
    BCryptInt __iGold;
    BCryptInt __iExp;
    BCryptInt64 __nUserUID;
    BCryptList<FishingItem> __listItem;
    BCryptInt __iGachaTicket;
    BCryptInt __iGachaGoldTicket;
    BCryptInt __iGachaCashTicket;
    BCryptBool __bNeedSyncDevice;
    BCryptList<FishingFriend> __listRandomUser;
    BCryptBool __bNeedSyncFriend;

    public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
    public int m_iCash { get { return __iCash.val; } set { __iCash.val = value; } }
    /// <summary>
    /// Getter only, so the three lists are changed through their contents and never reassigned.
    /// </summary>
    public BCryptList<FishingAquarium> m_listAquarium { get { return __listAquarium; } }
    public string m_strMainAquaID { get { return __strMainAquaID.val; } set { __strMainAquaID.val = value; } }
    public int m_iGold { get { return __iGold.val; } set { __iGold.val = value; } }
    public int m_iExp { get { return __iExp.val; } set { __iExp.val = value; } }
    public long m_nUserUID { get { return __nUserUID.val; } set { __nUserUID.val = value; } }
    public BCryptList<FishingItem> m_listItem { get { return __listItem; } }
    public int m_iGachaTicket { get { return __iGachaTicket.val; } set { __iGachaTicket.val = value; } }
    public int m_iGachaGoldTicket { get { return __iGachaGoldTicket.val; } set { __iGachaGoldTicket.val = value; } }
    public int m_iGachaCashTicket { get { return __iGachaCashTicket.val; } set { __iGachaCashTicket.val = value; } }
    public bool m_bNeedSyncDevice { get { return __bNeedSyncDevice.val; } set { __bNeedSyncDevice.val = value; } }
    public BCryptList<FishingFriend> m_listRandomUser { get { return __listRandomUser; } }
    public bool m_bNeedSyncFriend { get { return __bNeedSyncFriend.val; } set { __bNeedSyncFriend.val = value; } }

    /// <summary>
    /// Creating every wrapper here keeps the properties from hitting null; each new field needs a
    /// line here and in every copy and serializer method.
    /// </summary>
    public FishingResLogin()
    {
        __iReturnCode = new BCryptInt();
        __iCash = new BCryptInt();
        __listAquarium = new BCryptList<FishingAquarium>();
        __strMainAquaID = new BCryptString();
        __iGold = new BCryptInt();
        __iExp = new BCryptInt();
        __nUserUID = new BCryptInt64();
        __listItem = new BCryptList<FishingItem>();
        __iGachaTicket = new BCryptInt();
        __iGachaGoldTicket = new BCryptInt();
        __iGachaCashTicket = new BCryptInt();
        __bNeedSyncDevice = new BCryptBool();
        __listRandomUser = new BCryptList<FishingFriend>();
        __bNeedSyncFriend = new BCryptBool();
    }
    public override ushort PacketID()
    {
        return PACKET_ID;
    }
    /// <summary>
    /// Lets code holding a BProtocolBase read the login result code.
    /// </summary>
    public override int ReturnCode()
    {
        return m_iReturnCode;
    }

    /// <summary>
    /// Scalars are copied through .val into this object's own wrappers, and the three lists go
    /// through BCryptList.Set.
    /// </summary>
    public void Set(FishingResLogin v) {
        /// Return Code
        __iReturnCode.val = v.m_iReturnCode;
        __iCash.val = v.m_iCash;
        __listAquarium.Set(v.m_listAquarium);
        __strMainAquaID.val = v.m_strMainAquaID;
        __iGold.val = v.m_iGold;
        __iExp.val = v.m_iExp;
        __nUserUID.val = v.m_nUserUID;
        __listItem.Set(v.m_listItem);
        __iGachaTicket.val = v.m_iGachaTicket;
        __iGachaGoldTicket.val = v.m_iGachaGoldTicket;
        __iGachaCashTicket.val = v.m_iGachaCashTicket;
        __bNeedSyncDevice.val = v.m_bNeedSyncDevice;
        __listRandomUser.Set(v.m_listRandomUser);
        __bNeedSyncFriend.val = v.m_bNeedSyncFriend;

        // SetCrypt runs again after copying only when IsCrypt holds.
        if(IsCrypt)
        {
            SetCrypt();
        }

    }

    /// <summary>
    /// Calls the base first, then each wrapper and list in declaration order.
    /// </summary>
    public override void SetCrypt()
    {
        base.SetCrypt();
        /// Return Code
        __iReturnCode.SetCrypt();
        __iCash.SetCrypt();
        __listAquarium.SetCrypt();
        __strMainAquaID.SetCrypt();
        __iGold.SetCrypt();
        __iExp.SetCrypt();
        __nUserUID.SetCrypt();
        __listItem.SetCrypt();
        __iGachaTicket.SetCrypt();
        __iGachaGoldTicket.SetCrypt();
        __iGachaCashTicket.SetCrypt();
        __bNeedSyncDevice.SetCrypt();
        __listRandomUser.SetCrypt();
        __bNeedSyncFriend.SetCrypt();
    }

    /// <summary>
    /// Tags rise but skip numbers (3 to 14, 20 to 24, 27 to 30, 33 to 36), and Read uses the same
    /// tags in the same order. The first failing write returns false and leaves later fields
    /// unwritten.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        /// Return Code
        if(!s.Write(__iReturnCode, 1)) { return false; }
        if(!s.Write(__iCash, 2)) { return false; }
        // Arrays are interleaved with scalars, so the aquarium list is written third and the
        // stream order is not grouped by type.
        if(!s.WriteArray<FishingAquarium>(m_listAquarium, 15)) { return false; }
        if(!s.Write(__strMainAquaID, 16)) { return false; }
        if(!s.Write(__iGold, 17)) { return false; }
        if(!s.Write(__iExp, 18)) { return false; }
        if(!s.Write(__nUserUID, 19)) { return false; }
        if(!s.WriteArray<FishingItem>(m_listItem, 25)) { return false; }
        if(!s.Write(__iGachaTicket, 26)) { return false; }
        if(!s.Write(__iGachaGoldTicket, 31)) { return false; }
        if(!s.Write(__iGachaCashTicket, 32)) { return false; }
        if(!s.Write(__bNeedSyncDevice, 37)) { return false; }
        if(!s.WriteArray<FishingFriend>(m_listRandomUser, 38)) { return false; }
        if(!s.Write(__bNeedSyncFriend, 39)) { return false; }

        return true;
    }

    /// <summary>
    /// On failure, fields read before the bad tag keep their new values, and the rest keep whatever
    /// they held.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {
        /// Return Code
        if(!s.Read(__iReturnCode, 1)) { return false; }
        if(!s.Read(__iCash, 2)) { return false; }
        if(!s.ReadArray<FishingAquarium>(m_listAquarium, 15)) { return false; }
        if(!s.Read(__strMainAquaID, 16)) { return false; }
        if(!s.Read(__iGold, 17)) { return false; }
        if(!s.Read(__iExp, 18)) { return false; }
        if(!s.Read(__nUserUID, 19)) { return false; }
        if(!s.ReadArray<FishingItem>(m_listItem, 25)) { return false; }
        if(!s.Read(__iGachaTicket, 26)) { return false; }
        if(!s.Read(__iGachaGoldTicket, 31)) { return false; }
        if(!s.Read(__iGachaCashTicket, 32)) { return false; }
        if(!s.Read(__bNeedSyncDevice, 37)) { return false; }
        if(!s.ReadArray<FishingFriend>(m_listRandomUser, 38)) { return false; }
        if(!s.Read(__bNeedSyncFriend, 39)) { return false; }

        // True only once all 14 tagged values have been read.
        return true;
    }

    /// <summary>
    /// Each list becomes a JSON array with one object per entry, built by the entry's own Write; an
    /// empty list produces an empty array.
    /// </summary>
    public override void Write(JSONObject json)
    {
        /// Return Code
        json.SetField("m1", m_iReturnCode);
        json.SetField("m2", m_iCash);
        {
            var jsonArr = new JSONObject(JSONObject.Type.ARRAY);
            foreach(var v in m_listAquarium)
            {
                var jsonObj = new JSONObject(JSONObject.Type.OBJECT);
                v.Write(jsonObj);
                jsonArr.Add(jsonObj);
            }
            // Key "m15" matches the aquarium list's stream tag.
            json.SetField("m15", jsonArr);
        }
        json.SetField("m16", m_strMainAquaID);
        json.SetField("m17", m_iGold);
        json.SetField("m18", m_iExp);
        json.SetField("m19", m_nUserUID);
        {
            var jsonArr = new JSONObject(JSONObject.Type.ARRAY);
            foreach(var v in m_listItem)
            {
                var jsonObj = new JSONObject(JSONObject.Type.OBJECT);
                v.Write(jsonObj);
                jsonArr.Add(jsonObj);
            }
            json.SetField("m25", jsonArr);
        }
        json.SetField("m26", m_iGachaTicket);
        json.SetField("m31", m_iGachaGoldTicket);
        json.SetField("m32", m_iGachaCashTicket);
        json.SetField("m37", m_bNeedSyncDevice);
        {
            var jsonArr = new JSONObject(JSONObject.Type.ARRAY);
            foreach(var v in m_listRandomUser)
            {
                var jsonObj = new JSONObject(JSONObject.Type.OBJECT);
                v.Write(jsonObj);
                jsonArr.Add(jsonObj);
            }
            json.SetField("m38", jsonArr);
        }
        json.SetField("m39", m_bNeedSyncFriend);
    }

    /// <summary>
    /// Each list is filled only when its key holds an array. Entries are appended to what the list
    /// already holds, so reading into a used object grows the lists.
    /// </summary>
    public override void Read(JSONObject json)
    {
        /// Return Code
        m_iReturnCode = json["m1"].i;
        m_iCash = json["m2"].i;
        if(json["m15"].type == JSONObject.Type.ARRAY)
        {
            JSONObject jarrayitem = json["m15"];
            foreach(var j in jarrayitem.list)
            {
                // Non-object entries are skipped, with an error logged only when D.L is true, and
                // reading continues with the next entry.
                if(j.type != JSONObject.Type.OBJECT)
                {
                    if(D.L) Debug.LogError("json is not object," + j.type);
                    continue;
                }
                var t = new FishingAquarium();
                t.Read(j);
                m_listAquarium.Add(t);
            }
        }
        m_strMainAquaID = json["m16"].str;
        m_iGold = json["m17"].i;
        m_iExp = json["m18"].i;
        // The UID is read through .l so the full 64-bit value reaches the BCryptInt64 wrapper.
        m_nUserUID = json["m19"].l;
        if(json["m25"].type == JSONObject.Type.ARRAY)
        {
            JSONObject jarrayitem = json["m25"];
            foreach(var j in jarrayitem.list)
            {
                if(j.type != JSONObject.Type.OBJECT)
                {
                    if(D.L) Debug.LogError("json is not object," + j.type);
                    continue;
                }
                var t = new FishingItem();
                t.Read(j);
                m_listItem.Add(t);
            }
        }
        m_iGachaTicket = json["m26"].i;
        m_iGachaGoldTicket = json["m31"].i;
        m_iGachaCashTicket = json["m32"].i;
        m_bNeedSyncDevice = json["m37"].b;
        // Random users use the same skip-and-append loop as aquariums and items, under "m38".
        if(json["m38"].type == JSONObject.Type.ARRAY)
        {
            JSONObject jarrayitem = json["m38"];
            foreach(var j in jarrayitem.list)
            {
                if(j.type != JSONObject.Type.OBJECT)
                {
                    if(D.L) Debug.LogError("json is not object," + j.type);
                    continue;
                }
                var t = new FishingFriend();
                t.Read(j);
                m_listRandomUser.Add(t);
            }
        }
        // The friend sync flag is read last, after the lists, matching its highest tag, 39.
        m_bNeedSyncFriend = json["m39"].b;
    }

}
