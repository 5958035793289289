/// <summary>
/// Carries the result of an event reward claim: a return code, the amounts added to experience,
/// cash, gold, three kinds of gacha ticket and pearl flour, a new and an updated FishingItem, and
/// two flags. Each scalar sits inside a BCryptInt or BCryptBool wrapper and is reached through a
/// plain property. The two items are fixed instances that are filled in place. The same twelve
/// fields move through a tagged binary stream and through a JSON object keyed m1 to m12, in the
/// same order both ways. Set copies another instance field by field and then calls SetCrypt when
/// IsCrypt is true.
/// </summary>
public class FishingResEventReward : BProtocolBase
{
    /// <summary>
    /// These are the named failure values for m_iReturnCode, and all of them are negative; a code
    /// outside -1 to -4 has no named meaning in this class.
    /// </summary>
    public const int ReturnCode_Fail_DB = -1;
    public const int ReturnCode_Fail_NotEnoughCash = -2;
    public const int ReturnCode_Fail_NotExists = -3;
    public const int ReturnCode_Fail_AlreadyExists = -4;

    /// <summary>
    /// The property reads and writes the wrapper's val, so callers never handle the wrapper, while
    /// the stream Write and Read calls pass the wrapper object itself.
    /// </summary>
    private BCryptInt __iReturnCode;
    public int m_iReturnCode
    {
        get { return __iReturnCode.val; }
        set { __iReturnCode.val = value; }
    }

    private BCryptInt __iAddExp;
    public int m_iAddExp
    {
        get { return __iAddExp.val; }
        set { __iAddExp.val = value; }
    }

    private BCryptInt __iAddCash;
    public int m_iAddCash
    {
        get { return __iAddCash.val; }
        set { __iAddCash.val = value; }
    }

    private BCryptInt __iAddGold;
    public int m_iAddGold
    {
        get { return __iAddGold.val; }
        set { __iAddGold.val = value; }
    }

    private BCryptInt __iAddGachaTicket;
    public int m_iAddGachaTicket
    {
        get { return __iAddGachaTicket.val; }
        set { __iAddGachaTicket.val = value; }
    }

    private BCryptInt __iAddGachaGoldTicket;
    public int m_iAddGachaGoldTicket
    {
        get { return __iAddGachaGoldTicket.val; }
        set { __iAddGachaGoldTicket.val = value; }
    }

    private BCryptInt __iAddGachaCashTicket;
    public int m_iAddGachaCashTicket
    {
        get { return __iAddGachaCashTicket.val; }
        set { __iAddGachaCashTicket.val = value; }
    }

    /// <summary>
    /// The item is created once in the constructor and never replaced: m_NewItem_Set and the binary
    /// ReadClass both work on this same instance, so a reference taken from m_NewItem stays
    /// current.
    /// </summary>
    private FishingItem __NewItem;
    public FishingItem m_NewItem
    {
        get { return __NewItem; }
    }
    /// <summary>
    /// No property setter exists for the item; this calls FishingItem.Set on the held instance
    /// instead of swapping the reference, so the object that m_NewItem returns stays the same one.
    /// </summary>
    public void m_NewItem_Set(FishingItem v)
    {
        __NewItem.Set(v);
    }

    private FishingItem __UpdateItem;
    public FishingItem m_UpdateItem
    {
        get { return __UpdateItem; }
    }
    public void m_UpdateItem_Set(FishingItem v)
    {
        __UpdateItem.Set(v);
    }

    private BCryptBool __bNewMail;
    public bool m_bNewMail
    {
        get { return __bNewMail.val; }
        set { __bNewMail.val = value; }
    }

    private BCryptBool __bChangeUser;
    public bool m_bChangeUser
    {
        get { return __bChangeUser.val; }
        set { __bChangeUser.val = value; }
    }

    private BCryptInt __iAddPearlFlour;
    public int m_iAddPearlFlour
    {
        get { return __iAddPearlFlour.val; }
        set { __iAddPearlFlour.val = value; }
    }

    /// <summary>
    /// Packet id 84 marks this message type, and PacketID returns the same value so code holding
    /// only a BProtocolBase can tell the type.
    /// </summary>
    public static ushort PACKET_ID
    {
        get { return 84; }
    }
    public override ushort PacketID()
    {
        return PACKET_ID;
    }
    /// <summary>
    /// Exposes the return code through the base class so generic response handling can check it
    /// without casting to this type.
    /// </summary>
    public override int ReturnCode()
    {
        return m_iReturnCode;
    }
    public FishingResEventReward()
    {
        __iReturnCode = new BCryptInt();
        __iAddExp = new BCryptInt();
        __iAddCash = new BCryptInt();
        __iAddGold = new BCryptInt();
        __iAddGachaTicket = new BCryptInt();
        __iAddGachaGoldTicket = new BCryptInt();
        __iAddGachaCashTicket = new BCryptInt();
        __NewItem = new FishingItem();
        __UpdateItem = new FishingItem();
        __bNewMail = new BCryptBool();
        __bChangeUser = new BCryptBool();
        __iAddPearlFlour = new BCryptInt();
    }
    /// <summary>
    /// Each value is read out of v through its public property and assigned into this instance's
    /// own wrapper, so the wrapper objects are never shared between the two packets.
    /// </summary>
    private void __CopyCryptValue(FishingResEventReward v)
    {
        __iReturnCode.val = v.m_iReturnCode;
        __iAddExp.val = v.m_iAddExp;
        __iAddCash.val = v.m_iAddCash;
        __iAddGold.val = v.m_iAddGold;
        __iAddGachaTicket.val = v.m_iAddGachaTicket;
        __iAddGachaGoldTicket.val = v.m_iAddGachaGoldTicket;
        __iAddGachaCashTicket.val = v.m_iAddGachaCashTicket;
        __NewItem.Set(v.m_NewItem);
        __UpdateItem.Set(v.m_UpdateItem);
        __bNewMail.val = v.m_bNewMail;
        __bChangeUser.val = v.m_bChangeUser;
        __iAddPearlFlour.val = v.m_iAddPearlFlour;
    }
    /// <summary>
    /// SetCrypt runs only when IsCrypt is true, and only after every field is copied, so the call
    /// sees the copied values.
    /// </summary>
    public void Set(FishingResEventReward v)
    {
        __CopyCryptValue(v);
        if (IsCrypt == true)
            SetCrypt();
    }
    /// <summary>
    /// The base call runs first, followed by SetCrypt on every wrapper and on both items; any new
    /// field must also be added here or it is skipped.
    /// </summary>
    public override void SetCrypt()
    {
        base.SetCrypt();
        __iReturnCode.SetCrypt();
        __iAddExp.SetCrypt();
        __iAddCash.SetCrypt();
        __iAddGold.SetCrypt();
        __iAddGachaTicket.SetCrypt();
        __iAddGachaGoldTicket.SetCrypt();
        __iAddGachaCashTicket.SetCrypt();
        __NewItem.SetCrypt();
        __UpdateItem.SetCrypt();
        __bNewMail.SetCrypt();
        __bChangeUser.SetCrypt();
        __iAddPearlFlour.SetCrypt();
    }
    /// <summary>
    /// Writes tags 1 to 12 in order and returns false at the first failure, leaving later fields
    /// unwritten. Read and the other side must use the same tags and order, so a new field needs a
    /// new tag rather than a renumbering.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__iReturnCode, 1) == false)
            return false;
        if (s.Write(__iAddExp, 2) == false)
            return false;
        if (s.Write(__iAddCash, 3) == false)
            return false;
        if (s.Write(__iAddGold, 4) == false)
            return false;
        if (s.Write(__iAddGachaTicket, 5) == false)
            return false;
        if (s.Write(__iAddGachaGoldTicket, 6) == false)
            return false;
        if (s.Write(__iAddGachaCashTicket, 7) == false)
            return false;
        if (s.WriteClass(m_NewItem, 8) == false)
            return false;
        if (s.WriteClass(m_UpdateItem, 9) == false)
            return false;
        if (s.Write(__bNewMail, 10) == false)
            return false;
        if (s.Write(__bChangeUser, 11) == false)
            return false;
        if (s.Write(__iAddPearlFlour, 12) == false)
            return false;
        return true;
    }
    /// <summary>
    /// Mirrors Write tag for tag and stops at the first false, so the fields after the failing tag
    /// are not read at all.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__iReturnCode, 1) == false)
            return false;
        if (s.Read(__iAddExp, 2) == false)
            return false;
        if (s.Read(__iAddCash, 3) == false)
            return false;
        if (s.Read(__iAddGold, 4) == false)
            return false;
        if (s.Read(__iAddGachaTicket, 5) == false)
            return false;
        if (s.Read(__iAddGachaGoldTicket, 6) == false)
            return false;
        if (s.Read(__iAddGachaCashTicket, 7) == false)
            return false;
        if (s.ReadClass(m_NewItem, 8) == false)
            return false;
        if (s.ReadClass(m_UpdateItem, 9) == false)
            return false;
        if (s.Read(__bNewMail, 10) == false)
            return false;
        if (s.Read(__bChangeUser, 11) == false)
            return false;
        if (s.Read(__iAddPearlFlour, 12) == false)
            return false;
        return true;
    }
    /// <summary>
    /// Each JSON key is m plus the binary tag number; m8 and m9 hold nested objects built by each
    /// item's own Write.
    /// </summary>
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
        json.SetField("m2", m_iAddExp);
        json.SetField("m3", m_iAddCash);
        json.SetField("m4", m_iAddGold);
        json.SetField("m5", m_iAddGachaTicket);
        json.SetField("m6", m_iAddGachaGoldTicket);
        json.SetField("m7", m_iAddGachaCashTicket);
        JSONObject obj8 = JSONObject.obj;
        m_NewItem.Write(obj8);
        json.SetField("m8", obj8);
        JSONObject obj9 = JSONObject.obj;
        m_UpdateItem.Write(obj9);
        json.SetField("m9", obj9);
        json.SetField("m10", m_bNewMail);
        json.SetField("m11", m_bChangeUser);
        json.SetField("m12", m_iAddPearlFlour);
    }
    /// <summary>
    /// Reads each key with .i or .b to match the type that was written, and fills the two items in
    /// place from their nested objects.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_iReturnCode = json["m1"].i;
        m_iAddExp = json["m2"].i;
        m_iAddCash = json["m3"].i;
        m_iAddGold = json["m4"].i;
        m_iAddGachaTicket = json["m5"].i;
        m_iAddGachaGoldTicket = json["m6"].i;
        m_iAddGachaCashTicket = json["m7"].i;
        m_NewItem.Read(json["m8"]);
        m_UpdateItem.Read(json["m9"]);
        m_bNewMail = json["m10"].b;
        m_bChangeUser = json["m11"].b;
        m_iAddPearlFlour = json["m12"].i;
    }
}
