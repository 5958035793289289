////////////////////////////////////////////////////////////////
// 요청.
////////////////////////////////////////////////////////////////
// 패킷 ID
// Client → Server
public class FishingReqPearlDisassemble : BProtocolBase
{
    /// <summary>
    /// The constructor creates every wrapper before any access, because the properties, Set,
    /// SetCrypt and both serializers all go through these fields. Without it, the first use of
    /// m_nPearlUID or m_strItemID would dereference null.
    /// </summary>
    public FishingReqPearlDisassemble()
    {
        __nPearlUID = new BCryptInt64();
        __strItemID = new BCryptString();
    }
    /// <summary>
    /// This is the request ID. The matching response class below returns 181, so the pair is 180 →
    /// 181. PacketID() hands this value to the base class.
    /// </summary>
    public static ushort PACKET_ID { get { return 180; } }
    /// <summary>
    /// Each access builds a fresh, empty response of the paired type, so two reads of NewRes never
    /// share one object. Read or the JSON Read is what fills it in.
    /// </summary>
    public FishingResPearlDisassemble NewRes { get { return new FishingResPearlDisassemble(); } }
    /// <summary>
    /// This is the callback signature for handling the paired response. It takes the response
    /// object, not this request.
    /// </summary>
    public delegate void ResFunc(FishingResPearlDisassemble res);
    
    BCryptInt64 __nPearlUID;
    BCryptString __strItemID;

    /// <summary>
    /// The public properties pass straight through to the wrapper's val. Callers work with a plain
    /// long and string while the stored field stays wrapped.
    /// </summary>
    public long m_nPearlUID { get { return __nPearlUID.val; } set { __nPearlUID.val = value; } }
    public string m_strItemID { get { return __strItemID.val; } set { __strItemID.val = value; } }

    public override ushort PacketID() { return PACKET_ID; }

    /// <summary>
    /// Values are copied one by one through val, so this instance keeps its own wrapper objects.
    /// When IsCrypt is set, SetCrypt runs afterwards so the copied values get the same per-field
    /// SetCrypt step that the rest of the object already had.
    /// </summary>
    public void Set(FishingReqPearlDisassemble v)
    {
        __nPearlUID.val = v.m_nPearlUID;
        __strItemID.val = v.m_strItemID;

        if (IsCrypt) SetCrypt();
    }

    public override void SetCrypt()
    {
        // The base class step runs first, then each wrapper field in turn. A field added to this
        // class must also be added here, or it alone would miss the SetCrypt step.
        base.SetCrypt();

        __nPearlUID.SetCrypt();
        __strItemID.SetCrypt();
    }
    /// <summary>
    /// Fields are written in order under the numeric tags 1 and 2. The first failed write returns
    /// false at once, leaving later fields unwritten. The binary Read below must use the same tags
    /// in the same order.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__nPearlUID, 1) == false) return false;
        if (s.Write(__strItemID, 2) == false) return false;

        return true;
    }
    /// <summary>
    /// This mirrors Write tag for tag. If a read fails partway, fields read earlier already hold
    /// their new values while later fields keep whatever they held before, and the method returns
    /// false.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {        
        if (s.Read(__nPearlUID, 1) == false) return false;
        if (s.Read(__strItemID, 2) == false) return false;

        return true;
    }

    /// <summary>
    /// The JSON keys reuse the binary tag numbers with an "m" prefix: tag 1 is "m1" and tag 2 is
    /// "m2". The two forms stay aligned by number, not by field name.
    /// </summary>
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_nPearlUID);
        json.SetField("m2", m_strItemID);
    }
    public override void Read(JSONObject json)
    {
        // .l takes the JSON value as a long and .str as a string. Assigning through the properties
        // stores the values into the existing wrappers.
        m_nPearlUID = json["m1"].l; 
        m_strItemID = json["m2"].str;
    }
}

////////////////////////////////////////////////////////////////
// 응답.
////////////////////////////////////////////////////////////////
// 패킷 ID
// Client ← Server
public class FishingResPearlDisassemble : BProtocolBase
{
    /// <summary>
    /// This is the response ID that pairs with the request ID 180 above.
    /// </summary>
    public static ushort PACKET_ID { get { return 181; } }

    // 리턴값이 0이 정상. 나머지는 20000번이하는 공통, 나머지는 패킷마다 결과별 따로 정의
    //클라이언트에서는 에러 ID에 따른 예외처리 필요.
    public const int ReturnCode_Fail_DB = -1;


    /// <summary>
    /// The return code is serialized first, under tag 1. Per the header comment, 0 means success
    /// and ReturnCode_Fail_DB is -1.
    /// </summary>
    BCryptInt __iReturnCode;
    BCryptInt __iAddPearlFlour;
    BCryptInt __iPearlFlour;
    /// <summary>
    /// This list of reward items is exposed only through a getter, so callers read or add entries
    /// in place rather than replacing the list.
    /// </summary>
    BCryptList<FishingItem> __listRewardItem;
    BCryptInt64 __nDeletedPearlUID;

    public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
    public int m_iAddPearlFlour { get { return __iAddPearlFlour.val; } set { __iAddPearlFlour.val = value; } }
    public int m_iPearlFlour { get { return __iPearlFlour.val; } set { __iPearlFlour.val = value; } }
    public BCryptList<FishingItem> m_listRewardItem { get { return __listRewardItem; } }
    public long m_nDeletedPearlUID { get { return __nDeletedPearlUID.val; } set { __nDeletedPearlUID.val = value; } }

    /// <summary>
    /// All five wrappers are allocated here, because every member of this class reaches them
    /// through .val or list methods.
    /// </summary>
    public FishingResPearlDisassemble()
    {
        __iReturnCode = new BCryptInt();
        __iAddPearlFlour = new BCryptInt();
        __iPearlFlour = new BCryptInt();
        __listRewardItem = new BCryptList<FishingItem>();
        __nDeletedPearlUID = new BCryptInt64();
    }

    public override ushort PacketID() { return PACKET_ID; }
    /// <summary>
    /// This exposes the decoded return code to base class code through the override. For example, a
    /// value of -1 equals ReturnCode_Fail_DB, and 0 means the disassemble succeeded.
    /// </summary>
    public override int ReturnCode() { return m_iReturnCode; }
    /// <summary>
    /// The four scalars are copied through val. The reward list is copied with the list's own Set,
    /// since the property has no setter. SetCrypt then runs only when IsCrypt is set.
    /// </summary>
    public void Set(FishingResPearlDisassemble v)
    {
        __iReturnCode.val = v.m_iReturnCode;
        __iAddPearlFlour.val = v.m_iAddPearlFlour;
        __iPearlFlour.val = v.m_iPearlFlour;
        __listRewardItem.Set(v.m_listRewardItem);
        __nDeletedPearlUID.val = v.m_nDeletedPearlUID;

        if (IsCrypt) SetCrypt();
    }
    
    /// <summary>
    /// Every field, the list included, gets its SetCrypt step after the base class step.
    /// </summary>
    public override void SetCrypt()
    {
        base.SetCrypt();

        __iReturnCode.SetCrypt();
        __iAddPearlFlour.SetCrypt();
        __iPearlFlour.SetCrypt();
        __listRewardItem.SetCrypt();
        __nDeletedPearlUID.SetCrypt();
    }

    /// <summary>
    /// Tags 1 through 5 are written in field order. The reward list goes through WriteArray under
    /// tag 4, between the two flour counts and the deleted UID. Any failure stops the write and
    /// returns false.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {        
        if (s.Write(__iReturnCode, 1) == false) return false;
        if (s.Write(__iAddPearlFlour, 2) == false) return false;
        if (s.Write(__iPearlFlour, 3) == false) return false;
        if (s.WriteArray<FishingItem>(__listRewardItem, 4) == false) return false;
        if (s.Write(__nDeletedPearlUID, 5) == false) return false;

        return true;
    }
    /// <summary>
    /// ReadArray fills the existing list instance under tag 4. The tag order must match Write
    /// exactly, or later fields would be read from the wrong slots.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__iReturnCode, 1) == false) return false;
        if (s.Read(__iAddPearlFlour, 2) == false) return false;
        if (s.Read(__iPearlFlour, 3) == false) return false;
        if (s.ReadArray<FishingItem>(__listRewardItem, 4) == false) return false;
        if (s.Read(__nDeletedPearlUID, 5) == false) return false;

        return true;
    }

    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
        json.SetField("m2", m_iAddPearlFlour);
        json.SetField("m3", m_iPearlFlour);
        // The JSON array is built by letting each FishingItem write itself into a new JSON object,
        // and each object is then appended. An empty list still produces an empty array under
        // "m4".
        JSONObject __jsonm4 = JSONObject.arr;
        foreach (FishingItem v in m_listRewardItem)
        {
            JSONObject json_ = JSONObject.obj; v.Write(json_); __jsonm4.Add(json_);
        }
        json.SetField("m4", __jsonm4);
        json.SetField("m5", m_nDeletedPearlUID);
    }
    /// <summary>
    /// Scalars are read first, with .i for the ints and .l for the long. Then the reward array is
    /// rebuilt only when "m4" really is a JSON array; otherwise the list is left as it was.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_iReturnCode = json["m1"].i;
        m_iAddPearlFlour = json["m2"].i;
        m_iPearlFlour = json["m3"].i;
        if (json["m4"].type == JSONObject.Type.ARRAY)
        {
            JSONObject jsonData = json["m4"];
            foreach (JSONObject json_ in jsonData.list)
            {
                // An entry that is not a JSON object is skipped instead of being parsed. The error
                // is logged only when D.L is true, so with logging off the item simply disappears.
                if (json_.type != JSONObject.Type.OBJECT)
                {
                    if (D.L) UnityEngine.Debug.LogError("json is not object," + json_.type);
                    continue;
                }
                // Each parsed item is appended with Add, and nothing clears the list first.
                // Reading into an instance that already holds items keeps the old items ahead of
                // the new ones.
                FishingItem pData = new FishingItem(); pData.Read(json_); m_listRewardItem.Add(pData);
            }
        }
        // The deleted pearl UID is read as a long from "m5", after the list. This matches its last
        // position in Write.
        m_nDeletedPearlUID = json["m5"].l;
    }
}


////////////////////////////////////////////////////////////////
// 요청.
////////////////////////////////////////////////////////////////
// 패킷 ID
// Client → Server
public class FishingReqUpgradeUserStatus : BProtocolBase
{
    /// <summary>
    /// The constructor allocates the four int wrappers that the properties and serializers
    /// dereference.
    /// </summary>
    public FishingReqUpgradeUserStatus()
    {
        __iStatType = new BCryptInt();
        __iNextGrade = new BCryptInt();
        __iPearlFlourPrice = new BCryptInt();
        __iGoldPrice = new BCryptInt();
    }
    /// <summary>
    /// This is the request ID for the status upgrade, and it pairs with response ID 183.
    /// </summary>
    public static ushort PACKET_ID { get { return 182; } }
    public FishingResUpgradeUserStatus NewRes { get { return new FishingResUpgradeUserStatus(); } }
    public delegate void ResFunc(FishingResUpgradeUserStatus res);
    
    BCryptInt __iStatType;
    BCryptInt __iNextGrade;
    BCryptInt __iPearlFlourPrice;
    BCryptInt __iGoldPrice;

    public int m_iStatType { get { return __iStatType.val; } set { __iStatType.val = value; } }
    public int m_iNextGrade { get { return __iNextGrade.val; } set { __iNextGrade.val = value; } }
    public int m_iPearlFlourPrice { get { return __iPearlFlourPrice.val; } set { __iPearlFlourPrice.val = value; } }
    public int m_iGoldPrice { get { return __iGoldPrice.val; } set { __iGoldPrice.val = value; } }

    public override ushort PacketID() { return PACKET_ID; }

    /// <summary>
    /// All four ints are copied through val, followed by the conditional SetCrypt step when IsCrypt
    /// is set.
    /// </summary>
    public void Set(FishingReqUpgradeUserStatus v)
    {
        __iStatType.val = v.m_iStatType;
        __iNextGrade.val = v.m_iNextGrade;
        __iPearlFlourPrice.val = v.m_iPearlFlourPrice;
        __iGoldPrice.val = v.m_iGoldPrice;

        if (IsCrypt) SetCrypt();
    }

    public override void SetCrypt()
    {
        base.SetCrypt();

        __iStatType.SetCrypt();
        __iNextGrade.SetCrypt();
        __iPearlFlourPrice.SetCrypt();
        __iGoldPrice.SetCrypt();
    }
    /// <summary>
    /// The four ints go out under tags 1 to 4 in declaration order, and each write can abort the
    /// rest by returning false.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {        
        if (s.Write(__iStatType, 1) == false) return false;
        if (s.Write(__iNextGrade, 2) == false) return false;
        if (s.Write(__iPearlFlourPrice, 3) == false) return false;
        if (s.Write(__iGoldPrice, 4) == false) return false;

        return true;
    }
    public override bool Read(BProtocolStreamRead s)
    {        
        if (s.Read(__iStatType, 1) == false) return false;
        if (s.Read(__iNextGrade, 2) == false) return false;
        if (s.Read(__iPearlFlourPrice, 3) == false) return false;
        if (s.Read(__iGoldPrice, 4) == false) return false;

        return true;
    }

    /// <summary>
    /// The JSON keys m1 to m4 follow the binary tags one for one. For example, m_iGoldPrice is tag
    /// 4 and "m4".
    /// </summary>
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_iStatType);
        json.SetField("m2", m_iNextGrade);
        json.SetField("m3", m_iPearlFlourPrice);
        json.SetField("m4", m_iGoldPrice);
    }
    public override void Read(JSONObject json)
    {
        m_iStatType = json["m1"].i; 
        m_iNextGrade = json["m2"].i; 
        m_iPearlFlourPrice = json["m3"].i; 
        m_iGoldPrice = json["m4"].i;
    }
}

////////////////////////////////////////////////////////////////
// 응답.
////////////////////////////////////////////////////////////////
// 패킷 ID
// Client ← Server
public class FishingResUpgradeUserStatus : BProtocolBase
{
    /// <summary>
    /// This is the response ID 183, paired with request ID 182.
    /// </summary>
    public static ushort PACKET_ID { get { return 183; } }

    // 리턴값이 0이 정상. 나머지는 20000번이하는 공통, 나머지는 패킷마다 결과별 따로 정의
    //클라이언트에서는 에러 ID에 따른 예외처리 필요.
    public const int ReturnCode_Fail_DB = -1;

    /// <summary>
    /// This response carries only a return code. Per the header comment, 0 means success and -1
    /// means ReturnCode_Fail_DB.
    /// </summary>
    BCryptInt __iReturnCode;

    public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }

    public FishingResUpgradeUserStatus()
    {
        __iReturnCode = new BCryptInt();
    }

    public override ushort PacketID() { return PACKET_ID; }
    /// <summary>
    /// The stored return code is handed to base class code through the override.
    /// </summary>
    public override int ReturnCode() { return m_iReturnCode; }
    public void Set(FishingResUpgradeUserStatus v)
    {
        __iReturnCode.val = v.m_iReturnCode;

        if (IsCrypt) SetCrypt();
    }
    
    public override void SetCrypt()
    {
        base.SetCrypt();

        __iReturnCode.SetCrypt();
    }

    /// <summary>
    /// A single field is written under tag 1, so a failed write returns false with nothing else
    /// pending.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {        
        if (s.Write(__iReturnCode, 1) == false) return false;

        return true;
    }
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__iReturnCode, 1) == false) return false;

        return true;
    }

    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
    }
    /// <summary>
    /// .i reads "m1" as an int into the wrapped return code.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_iReturnCode = json["m1"].i;
    }
}

////////////////////////////////////////////////////////////////
// 요청.
////////////////////////////////////////////////////////////////
// 패킷 ID
// Client → Server
public class FishingReqGetMail2 : BProtocolBase
{
    /// <summary>
    /// This request has no fields. The base class object and PACKET_ID are all it carries.
    /// </summary>
    public FishingReqGetMail2() { }
    /// <summary>
    /// This request ID pairs with response ID 185.
    /// </summary>
    public static ushort PACKET_ID { get { return 184; } }
    public FishingResGetMail2 NewRes { get { return new FishingResGetMail2(); } }
    public delegate void ResFunc(FishingResGetMail2 res);

    public override ushort PacketID() { return PACKET_ID; }

    /// <summary>
    /// Nothing is copied because there are no fields. Only the IsCrypt-controlled SetCrypt call has
    /// any effect.
    /// </summary>
    public void Set(FishingReqGetMail2 v)
    {

        if (IsCrypt) SetCrypt();
    }

    public override void SetCrypt()
    {
        base.SetCrypt();

    }
    /// <summary>
    /// Write succeeds without adding any payload bytes, and Read below likewise consumes nothing
    /// and reports success.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        return true; 
    }
    public override bool Read(BProtocolStreamRead s)
    {
        return true; 
    }

    /// <summary>
    /// The JSON forms leave the object untouched, matching the empty binary payload.
    /// </summary>
    public override void Write(JSONObject json)
    {
    }
    public override void Read(JSONObject json)
    {
    }
}

////////////////////////////////////////////////////////////////
// 응답.
////////////////////////////////////////////////////////////////
// 패킷 ID
// Client ← Server
public class FishingResGetMail2 : BProtocolBase
{
    /// <summary>
    /// This is the response ID 185, paired with request ID 184.
    /// </summary>
    public static ushort PACKET_ID { get { return 185; } }

    // 리턴값이 0이 정상. 나머지는 20000번이하는 공통, 나머지는 패킷마다 결과별 따로 정의
    //클라이언트에서는 에러 ID에 따른 예외처리 필요.
    public const int ReturnCode_Fail_DB = -1;


    BCryptInt __iReturnCode;
    /// <summary>
    /// There are two separate mail lists. Each has its own binary tag (2 and 3) and its own JSON
    /// key ("m2" and "m3"), so a reader must not merge them or swap their order.
    /// </summary>
    BCryptList<FishingMail> __listMailItem;
    BCryptList<FishingMail> __listMailEnergy;

    public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
    public BCryptList<FishingMail> m_listMailItem { get { return __listMailItem; } }
    public BCryptList<FishingMail> m_listMailEnergy { get { return __listMailEnergy; } }

    /// <summary>
    /// All three wrappers are created up front. The two lists exist even when a response carries no
    /// mail, so iteration over them is always possible.
    /// </summary>
    public FishingResGetMail2()
    {
        __iReturnCode = new BCryptInt();
        __listMailItem = new BCryptList<FishingMail>();
        __listMailEnergy = new BCryptList<FishingMail>();
    }

    public override ushort PacketID() { return PACKET_ID; }
    public override int ReturnCode() { return m_iReturnCode; }
    /// <summary>
    /// The return code is copied through val and both lists through their own Set, before the
    /// conditional SetCrypt step.
    /// </summary>
    public void Set(FishingResGetMail2 v)
    {
        __iReturnCode.val = v.m_iReturnCode;
        __listMailItem.Set(v.m_listMailItem);
        __listMailEnergy.Set(v.m_listMailEnergy);

        if (IsCrypt) SetCrypt();
    }
    
    public override void SetCrypt()
    {
        base.SetCrypt();

        __iReturnCode.SetCrypt();
        __listMailItem.SetCrypt();
        __listMailEnergy.SetCrypt();
    }

    /// <summary>
    /// The return code goes out first, then the two lists via WriteArray under tags 2 and 3. A
    /// failure in the first list keeps the second from being written.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {        
        if (s.Write(__iReturnCode, 1) == false) return false;
        if (s.WriteArray<FishingMail>(__listMailItem, 2) == false) return false;
        if (s.WriteArray<FishingMail>(__listMailEnergy, 3) == false) return false;

        return true;
    }
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__iReturnCode, 1) == false) return false;
        if (s.ReadArray<FishingMail>(__listMailItem, 2) == false) return false;
        if (s.ReadArray<FishingMail>(__listMailEnergy, 3) == false) return false;

        return true;
    }

    /// <summary>
    /// Each list becomes its own JSON array of per-mail objects built by FishingMail.Write. Empty
    /// lists yield empty arrays under "m2" and "m3".
    /// </summary>
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
        JSONObject __jsonm2 = JSONObject.arr;
        foreach (FishingMail v in m_listMailItem)
        {
            JSONObject json_ = JSONObject.obj; v.Write(json_); __jsonm2.Add(json_);
        }
        json.SetField("m2", __jsonm2);
        JSONObject __jsonm3 = JSONObject.arr;
        foreach (FishingMail v in m_listMailEnergy)
        {
            JSONObject json_ = JSONObject.obj; v.Write(json_); __jsonm3.Add(json_);
        }
        json.SetField("m3", __jsonm3);
    }
    /// <summary>
    /// The two arrays are handled independently. If "m2" is not an array, its list is left alone
    /// and "m3" is still processed.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_iReturnCode = json["m1"].i;
        if (json["m2"].type == JSONObject.Type.ARRAY)
        {
            JSONObject jsonData = json["m2"];
            foreach (JSONObject json_ in jsonData.list)
            {
                // A non-object entry is skipped and only logged when D.L is true. The remaining
                // entries of the same array are still read.
                if (json_.type != JSONObject.Type.OBJECT)
                {
                    if (D.L) UnityEngine.Debug.LogError("json is not object," + json_.type);
                    continue;
                }
                // Parsed mails are appended without clearing, so earlier contents of
                // m_listMailItem stay in front.
                FishingMail pData = new FishingMail(); pData.Read(json_); m_listMailItem.Add(pData);
            }
        }
        if (json["m3"].type == JSONObject.Type.ARRAY)
        {
            JSONObject jsonData = json["m3"];
            foreach (JSONObject json_ in jsonData.list)
            {
                if (json_.type != JSONObject.Type.OBJECT)
                {
                    if (D.L) UnityEngine.Debug.LogError("json is not object," + json_.type);
                    continue;
                }
                // The energy list follows the same append-only rule as the item list above.
                FishingMail pData = new FishingMail(); pData.Read(json_); m_listMailEnergy.Add(pData);
            }
        }
    }
}


////////////////////////////////////////////////////////////////
// 요청.
////////////////////////////////////////////////////////////////
// 패킷 ID
// Client → Server
public class FishingReqSyncInventory : BProtocolBase
{
    /// <summary>
    /// This is another request with no fields. Its Set, Write and Read do nothing beyond the
    /// optional SetCrypt call.
    /// </summary>
    public FishingReqSyncInventory() { }
    /// <summary>
    /// This request ID pairs with response ID 187.
    /// </summary>
    public static ushort PACKET_ID { get { return 186; } }
    public FishingResSyncInventory NewRes { get { return new FishingResSyncInventory(); } }
    public delegate void ResFunc(FishingResSyncInventory res);

    public override ushort PacketID() { return PACKET_ID; }

    public void Set(FishingReqSyncInventory v)
    {

        if (IsCrypt) SetCrypt();
    }

    public override void SetCrypt()
    {
        base.SetCrypt();

    }
    public override bool Write(BProtocolStreamWrite s)
    {
        return true; 
    }
    public override bool Read(BProtocolStreamRead s)
    {
        return true; 
    }

    public override void Write(JSONObject json)
    {
    }
    public override void Read(JSONObject json)
    {
    }
}

////////////////////////////////////////////////////////////////
// 응답.
////////////////////////////////////////////////////////////////
// 패킷 ID
// Client ← Server
public class FishingResSyncInventory : BProtocolBase
{
    /// <summary>
    /// This is the response ID 187, paired with request ID 186.
    /// </summary>
    public static ushort PACKET_ID { get { return 187; } }

    // 리턴값이 0이 정상. 나머지는 20000번이하는 공통, 나머지는 패킷마다 결과별 따로 정의
    //클라이언트에서는 에러 ID에 따른 예외처리 필요.
    public const int ReturnCode_Fail_DB = -1;


    BCryptInt __iReturnCode;

    public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }

    public FishingResSyncInventory()
    {
        __iReturnCode = new BCryptInt();
    }

    public override ushort PacketID() { return PACKET_ID; }
    public override int ReturnCode() { return m_iReturnCode; }
    /// <summary>
    /// Only the return code is copied, then SetCrypt runs if IsCrypt is set.
    /// </summary>
    public void Set(FishingResSyncInventory v)
    {
        __iReturnCode.val = v.m_iReturnCode;

        if (IsCrypt) SetCrypt();
    }
    
    public override void SetCrypt()
    {
        base.SetCrypt();

        __iReturnCode.SetCrypt();
    }

    /// <summary>
    /// The single return code is written under tag 1, and Read below expects it under the same tag.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {        
        if (s.Write(__iReturnCode, 1) == false) return false;

        return true;
    }
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__iReturnCode, 1) == false) return false;

        return true;
    }

    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
    }
    public override void Read(JSONObject json)
    {
        m_iReturnCode = json["m1"].i;
    }
}


////////////////////////////////////////////////////////////////
// 요청.
////////////////////////////////////////////////////////////////
// 패킷 ID
// Client → Server
public class FishingReqTakeMailItem2 : BProtocolBase
{
    /// <summary>
    /// The constructor creates two string wrappers, an int wrapper and a bool wrapper, in the same
    /// order the fields are declared.
    /// </summary>
    public FishingReqTakeMailItem2()
    {
        __strTakeMailUIDS = new BCryptString();
        __strReplyEnergyMailUIDS = new BCryptString();
        __iSocketItemLeftSlot = new BCryptInt();
        __bEnergyAll = new BCryptBool();
    }
    /// <summary>
    /// This request ID pairs with response ID 189.
    /// </summary>
    public static ushort PACKET_ID { get { return 188; } }
    public FishingResTakeMailItem2 NewRes { get { return new FishingResTakeMailItem2(); } }
    public delegate void ResFunc(FishingResTakeMailItem2 res);
    
    BCryptString __strTakeMailUIDS;
    BCryptString __strReplyEnergyMailUIDS;
    BCryptInt __iSocketItemLeftSlot;
    BCryptBool __bEnergyAll;

    public string m_strTakeMailUIDS { get { return __strTakeMailUIDS.val; } set { __strTakeMailUIDS.val = value; } }
    public string m_strReplyEnergyMailUIDS { get { return __strReplyEnergyMailUIDS.val; } set { __strReplyEnergyMailUIDS.val = value; } }
    public int m_iSocketItemLeftSlot { get { return __iSocketItemLeftSlot.val; } set { __iSocketItemLeftSlot.val = value; } }
    public bool m_bEnergyAll { get { return __bEnergyAll.val; } set { __bEnergyAll.val = value; } }

    public override ushort PacketID() { return PACKET_ID; }

    /// <summary>
    /// All four values are copied through val, including both UID strings as whole strings, before
    /// the conditional SetCrypt step.
    /// </summary>
    public void Set(FishingReqTakeMailItem2 v)
    {
        __strTakeMailUIDS.val = v.m_strTakeMailUIDS;
        __strReplyEnergyMailUIDS.val = v.m_strReplyEnergyMailUIDS;
        __iSocketItemLeftSlot.val = v.m_iSocketItemLeftSlot;
        __bEnergyAll.val = v.m_bEnergyAll;

        if (IsCrypt) SetCrypt();
    }

    public override void SetCrypt()
    {
        base.SetCrypt();

        __strTakeMailUIDS.SetCrypt();
        __strReplyEnergyMailUIDS.SetCrypt();
        __iSocketItemLeftSlot.SetCrypt();
        __bEnergyAll.SetCrypt();
    }
    /// <summary>
    /// The tags run 1, 2, 3 and then 6, since tags 4 and 5 are not used by this class. The bool
    /// travels under tag 6, and Read must ask for 6 to find it.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {        
        if (s.Write(__strTakeMailUIDS, 1) == false) return false;
        if (s.Write(__strReplyEnergyMailUIDS, 2) == false) return false;
        if (s.Write(__iSocketItemLeftSlot, 3) == false) return false;
        if (s.Write(__bEnergyAll, 6) == false) return false;

        return true;
    }
    /// <summary>
    /// The reads use the same 1, 2, 3, 6 sequence as Write. Reading the bool under tag 4 would fail
    /// to line up with what Write produced.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {        
        if (s.Read(__strTakeMailUIDS, 1) == false) return false;
        if (s.Read(__strReplyEnergyMailUIDS, 2) == false) return false;
        if (s.Read(__iSocketItemLeftSlot, 3) == false) return false;
        if (s.Read(__bEnergyAll, 6) == false) return false;

        return true;
    }

    /// <summary>
    /// The JSON keys follow the binary tags, so the bool is stored under "m6" and the object has no
    /// "m4" or "m5".
    /// </summary>
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_strTakeMailUIDS);
        json.SetField("m2", m_strReplyEnergyMailUIDS);
        json.SetField("m3", m_iSocketItemLeftSlot);
        json.SetField("m6", m_bEnergyAll);
    }
    /// <summary>
    /// .str reads the two strings, .i the int and .b the bool, from keys m1, m2, m3 and m6.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_strTakeMailUIDS = json["m1"].str; 
        m_strReplyEnergyMailUIDS = json["m2"].str; 
        m_iSocketItemLeftSlot = json["m3"].i; 
        m_bEnergyAll = json["m6"].b;
    }
}

////////////////////////////////////////////////////////////////
// 응답.
////////////////////////////////////////////////////////////////
// 패킷 ID
// Client ← Server
public class FishingResTakeMailItem2 : BProtocolBase
{
    /// <summary>
    /// This is the response ID 189, paired with request ID 188.
    /// </summary>
    public static ushort PACKET_ID { get { return 189; } }

    // 리턴값이 0이 정상. 나머지는 20000번이하는 공통, 나머지는 패킷마다 결과별 따로 정의
    //클라이언트에서는 에러 ID에 따른 예외처리 필요.
    public const int ReturnCode_Fail_DB = -1;

    
    BCryptInt __iReturnCode;
    /// <summary>
    /// The bool and the UID are serialized after the return code, under tags 2 and 3, and as "m2"
    /// and "m3" in JSON.
    /// </summary>
    BCryptBool __bFullSlotMailReceived;
    BCryptInt64 __nFullSlotMailUID;

    public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
    public bool m_bFullSlotMailReceived { get { return __bFullSlotMailReceived.val; } set { __bFullSlotMailReceived.val = value; } }
    public long m_nFullSlotMailUID { get { return __nFullSlotMailUID.val; } set { __nFullSlotMailUID.val = value; } }

    public FishingResTakeMailItem2()
    {
        __iReturnCode = new BCryptInt();
        __bFullSlotMailReceived = new BCryptBool();
        __nFullSlotMailUID = new BCryptInt64();
    }

    public override ushort PacketID() { return PACKET_ID; }
    public override int ReturnCode() { return m_iReturnCode; }
    /// <summary>
    /// All three values are copied through val, with SetCrypt applied afterwards only when IsCrypt
    /// is set.
    /// </summary>
    public void Set(FishingResTakeMailItem2 v)
    {
        __iReturnCode.val = v.m_iReturnCode;
        __bFullSlotMailReceived.val = v.m_bFullSlotMailReceived;
        __nFullSlotMailUID.val = v.m_nFullSlotMailUID;

        if (IsCrypt) SetCrypt();
    }
    
    public override void SetCrypt()
    {
        base.SetCrypt();

        __iReturnCode.SetCrypt();
        __bFullSlotMailReceived.SetCrypt();
        __nFullSlotMailUID.SetCrypt();
    }

    /// <summary>
    /// The write order is return code, bool, then long. Any failed write stops the method and
    /// returns false.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {        
        if (s.Write(__iReturnCode, 1) == false) return false;
        if (s.Write(__bFullSlotMailReceived, 2) == false) return false;
        if (s.Write(__nFullSlotMailUID, 3) == false) return false;

        return true;
    }
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__iReturnCode, 1) == false) return false;
        if (s.Read(__bFullSlotMailReceived, 2) == false) return false;
        if (s.Read(__nFullSlotMailUID, 3) == false) return false;

        return true;
    }

    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
        json.SetField("m2", m_bFullSlotMailReceived);
        json.SetField("m3", m_nFullSlotMailUID);
    }
    /// <summary>
    /// .i, .b and .l match the int, bool and long wrappers respectively.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_iReturnCode = json["m1"].i;
        m_bFullSlotMailReceived = json["m2"].b;
        m_nFullSlotMailUID = json["m3"].l;
    }
}


////////////////////////////////////////////////////////////////
// 요청.
////////////////////////////////////////////////////////////////
// 패킷 ID
// Client → Server
public class FishingReqUpgradeAccLevel : BProtocolBase
{
    /// <summary>
    /// Nine wrappers are created: one level, four ID strings and four counts. All are needed before
    /// Set, SetCrypt or either serializer touches them.
    /// </summary>
    public FishingReqUpgradeAccLevel()
    {
        __iNextLevel = new BCryptInt();
        __strItemID1 = new BCryptString();
        __strItemID2 = new BCryptString();
        __strItemID3 = new BCryptString();
        __strItemID4 = new BCryptString();
        __iItemCount1 = new BCryptInt();
        __iItemCount2 = new BCryptInt();
        __iItemCount3 = new BCryptInt();
        __iItemCount4 = new BCryptInt();
    }
    /// <summary>
    /// This request ID pairs with response ID 191.
    /// </summary>
    public static ushort PACKET_ID { get { return 190; } }
    public FishingResUpgradeAccLevel NewRes { get { return new FishingResUpgradeAccLevel(); } }
    public delegate void ResFunc(FishingResUpgradeAccLevel res);
    
    /// <summary>
    /// The four item IDs and four counts share numeric suffixes 1 to 4. Each ID field and count
    /// field with the same suffix are set, copied and serialized as separate fields.
    /// </summary>
    BCryptInt __iNextLevel;
    BCryptString __strItemID1;
    BCryptString __strItemID2;
    BCryptString __strItemID3;
    BCryptString __strItemID4;
    BCryptInt __iItemCount1;
    BCryptInt __iItemCount2;
    BCryptInt __iItemCount3;
    BCryptInt __iItemCount4;

    public int m_iNextLevel { get { return __iNextLevel.val; } set { __iNextLevel.val = value; } }
    public string m_strItemID1 { get { return __strItemID1.val; } set { __strItemID1.val = value; } }
    public string m_strItemID2 { get { return __strItemID2.val; } set { __strItemID2.val = value; } }
    public string m_strItemID3 { get { return __strItemID3.val; } set { __strItemID3.val = value; } }
    public string m_strItemID4 { get { return __strItemID4.val; } set { __strItemID4.val = value; } }
    public int m_iItemCount1 { get { return __iItemCount1.val; } set { __iItemCount1.val = value; } }
    public int m_iItemCount2 { get { return __iItemCount2.val; } set { __iItemCount2.val = value; } }
    public int m_iItemCount3 { get { return __iItemCount3.val; } set { __iItemCount3.val = value; } }
    public int m_iItemCount4 { get { return __iItemCount4.val; } set { __iItemCount4.val = value; } }

    public override ushort PacketID() { return PACKET_ID; }

    /// <summary>
    /// All nine values are copied individually through val, then SetCrypt runs if IsCrypt is set.
    /// </summary>
    public void Set(FishingReqUpgradeAccLevel v)
    {
        __iNextLevel.val = v.m_iNextLevel;
        __strItemID1.val = v.m_strItemID1;
        __strItemID2.val = v.m_strItemID2;
        __strItemID3.val = v.m_strItemID3;
        __strItemID4.val = v.m_strItemID4;
        __iItemCount1.val = v.m_iItemCount1;
        __iItemCount2.val = v.m_iItemCount2;
        __iItemCount3.val = v.m_iItemCount3;
        __iItemCount4.val = v.m_iItemCount4;

        if (IsCrypt) SetCrypt();
    }

    public override void SetCrypt()
    {
        base.SetCrypt();

        __iNextLevel.SetCrypt();
        __strItemID1.SetCrypt();
        __strItemID2.SetCrypt();
        __strItemID3.SetCrypt();
        __strItemID4.SetCrypt();
        __iItemCount1.SetCrypt();
        __iItemCount2.SetCrypt();
        __iItemCount3.SetCrypt();
        __iItemCount4.SetCrypt();
    }
    /// <summary>
    /// The level uses tag 1, the IDs tags 2 to 5 and the counts tags 6 to 9. For suffix n, the ID
    /// goes under tag n+1 and the count under tag n+5, so suffix 3 uses tags 4 and 8.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {        
        if (s.Write(__iNextLevel, 1) == false) return false;
        if (s.Write(__strItemID1, 2) == false) return false;
        if (s.Write(__strItemID2, 3) == false) return false;
        if (s.Write(__strItemID3, 4) == false) return false;
        if (s.Write(__strItemID4, 5) == false) return false;
        if (s.Write(__iItemCount1, 6) == false) return false;
        if (s.Write(__iItemCount2, 7) == false) return false;
        if (s.Write(__iItemCount3, 8) == false) return false;
        if (s.Write(__iItemCount4, 9) == false) return false;

        return true;
    }
    /// <summary>
    /// The reads follow the same nine tags in the same order as Write. A failure at any tag leaves
    /// the later fields with their prior values.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {        
        if (s.Read(__iNextLevel, 1) == false) return false;
        if (s.Read(__strItemID1, 2) == false) return false;
        if (s.Read(__strItemID2, 3) == false) return false;
        if (s.Read(__strItemID3, 4) == false) return false;
        if (s.Read(__strItemID4, 5) == false) return false;
        if (s.Read(__iItemCount1, 6) == false) return false;
        if (s.Read(__iItemCount2, 7) == false) return false;
        if (s.Read(__iItemCount3, 8) == false) return false;
        if (s.Read(__iItemCount4, 9) == false) return false;

        return true;
    }

    /// <summary>
    /// The JSON keys mirror the tags. For example, suffix 3 lands in "m4" for its ID and "m8" for
    /// its count.
    /// </summary>
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_iNextLevel);
        json.SetField("m2", m_strItemID1);
        json.SetField("m3", m_strItemID2);
        json.SetField("m4", m_strItemID3);
        json.SetField("m5", m_strItemID4);
        json.SetField("m6", m_iItemCount1);
        json.SetField("m7", m_iItemCount2);
        json.SetField("m8", m_iItemCount3);
        json.SetField("m9", m_iItemCount4);
    }
    public override void Read(JSONObject json)
    {
        m_iNextLevel = json["m1"].i; 
        m_strItemID1 = json["m2"].str; 
        m_strItemID2 = json["m3"].str; 
        m_strItemID3 = json["m4"].str; 
        m_strItemID4 = json["m5"].str; 
        m_iItemCount1 = json["m6"].i; 
        m_iItemCount2 = json["m7"].i; 
        m_iItemCount3 = json["m8"].i; 
        m_iItemCount4 = json["m9"].i;
    }
}

////////////////////////////////////////////////////////////////
// 응답.
////////////////////////////////////////////////////////////////
// 패킷 ID
// Client ← Server
public class FishingResUpgradeAccLevel : BProtocolBase
{
    /// <summary>
    /// This is the response ID 191, paired with request ID 190.
    /// </summary>
    public static ushort PACKET_ID { get { return 191; } }

    // 리턴값이 0이 정상. 나머지는 20000번이하는 공통, 나머지는 패킷마다 결과별 따로 정의
    //클라이언트에서는 에러 ID에 따른 예외처리 필요.
    public const int ReturnCode_Fail_DB = -1;
    /// <summary>
    /// This code, -7, is defined only for this response, alongside the shared ReturnCode_Fail_DB
    /// value of -1.
    /// </summary>
    public const int ReturnCode_Fail_NotEnoughMaterial = -7;


    BCryptInt __iReturnCode;

    public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }

    public FishingResUpgradeAccLevel()
    {
        __iReturnCode = new BCryptInt();
    }

    public override ushort PacketID() { return PACKET_ID; }
    /// <summary>
    /// The override returns the stored code, so a value of -7 here can be compared against
    /// ReturnCode_Fail_NotEnoughMaterial.
    /// </summary>
    public override int ReturnCode() { return m_iReturnCode; }
    public void Set(FishingResUpgradeAccLevel v)
    {
        __iReturnCode.val = v.m_iReturnCode;

        if (IsCrypt) SetCrypt();
    }
    
    public override void SetCrypt()
    {
        base.SetCrypt();

        __iReturnCode.SetCrypt();
    }

    /// <summary>
    /// Only the return code is serialized, under tag 1, in both the binary and JSON forms.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {        
        if (s.Write(__iReturnCode, 1) == false) return false;

        return true;
    }
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__iReturnCode, 1) == false) return false;

        return true;
    }

    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
    }
    public override void Read(JSONObject json)
    {
        // .i reads "m1" as an int into the return code wrapper.
        m_iReturnCode = json["m1"].i;
    }
}
