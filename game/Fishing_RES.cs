/// <summary>
/// Defines record types for a fishing game that keep each value inside a BCrypt wrapper object and
/// expose it through a plain property. All eleven classes derive from BProtocolBase and override
/// the same members. Set copies another instance's values, and SetCrypt calls the base and then
/// each wrapper's SetCrypt. A stream Write/Read pair moves the fields in a fixed order under
/// numeric tags, and a JSON Write/Read pair uses keys made of "m" plus those same tags. The stream
/// methods stop and return false at the first field the stream rejects, and PacketID returns 0 in
/// every class here.
/// </summary>
public class FishingContestRankData : BProtocolBase
{
    /// <summary>
    /// Each value is held in its own wrapper instead of a plain field, and outside code reaches it
    /// only through the m_ properties, which read and write the wrapper's val.
    /// </summary>
    private BCryptInt		__iRank;
    private BCryptFloat		__fValue;
    private BCryptInt64		__nHubUID;
    private BCryptInt		__iLevel;
    private BCryptString		__strRanking;


    /// <summary>
    /// Creates every wrapper up front, because Set, SetCrypt and both Read methods dereference them
    /// without null checks. A field added later must also be created here.
    /// </summary>
    public FishingContestRankData()
    {
        __iRank = new BCryptInt();
        __fValue = new BCryptFloat();
        __nHubUID = new BCryptInt64();
        __iLevel = new BCryptInt();
        __strRanking = new BCryptString();
    }

    public int m_iRank
    {
        get {
            return __iRank.val;
        }
        set {
            __iRank.val = value;
        }
    }

    public float m_fValue
    {
        get {
            return __fValue.val;
        }
        set {
            __fValue.val = value;
        }
    }

    public long m_nHubUID
    {
        get {
            return __nHubUID.val;
        }
        set {
            __nHubUID.val = value;
        }
    }

    public int m_iLevel
    {
        get {
            return __iLevel.val;
        }
        set {
            __iLevel.val = value;
        }
    }

    public string m_strRanking
    {
        get {
            return __strRanking.val;
        }
        set {
            __strRanking.val = value;
        }
    }

    /// <summary>
    /// Returns 0, as every class in this file does.
    /// </summary>
    public override ushort PacketID()
    {
        return 0;
    }

    /// <summary>
    /// Copies v's values through its properties into this object's own wrappers, so the two objects
    /// end with equal values but share no wrapper. A null v throws on the first access. SetCrypt
    /// runs only after all five assignments, so it is applied to the values just copied.
    /// </summary>
    public void Set(FishingContestRankData v)
    {
        __iRank.val = v.m_iRank;
        __fValue.val = v.m_fValue;
        __nHubUID.val = v.m_nHubUID;
        __iLevel.val = v.m_iLevel;
        __strRanking.val = v.m_strRanking;

        if (IsCrypt == true) {
            SetCrypt();
        }
    }

    /// <summary>
    /// Calls the base version first and then SetCrypt on each of the five wrappers. A field added
    /// to the class needs a matching call here or it is left out.
    /// </summary>
    public override void SetCrypt()
    {
        base.SetCrypt();

        __iRank.SetCrypt();
        __fValue.SetCrypt();
        __nHubUID.SetCrypt();
        __iLevel.SetCrypt();
        __strRanking.SetCrypt();
    }

    /// <summary>
    /// Writes the fields in declaration order under tags 1, 2, 3, 6 and 8, skipping 4, 5 and 7.
    /// Read uses the same numbers, so a change on one side must be made on the other. The first
    /// failed write returns false, and the fields after it are not written.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__iRank, 1) == false)
            return false;
        if (s.Write(__fValue, 2) == false)
            return false;
        if (s.Write(__nHubUID, 3) == false)
            return false;
        if (s.Write(__iLevel, 6) == false)
            return false;
        if (s.Write(__strRanking, 8) == false)
            return false;

        return true;
    }

    /// <summary>
    /// Mirrors the stream Write with the same order and tags. On failure it returns at once with
    /// the earlier fields already overwritten. For example, if tag 6 fails, rank, value and hub UID
    /// hold the new data while level and ranking keep their old values.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__iRank, 1) == false)
            return false;
        if (s.Read(__fValue, 2) == false)
            return false;
        if (s.Read(__nHubUID, 3) == false)
            return false;
        if (s.Read(__iLevel, 6) == false)
            return false;
        if (s.Read(__strRanking, 8) == false)
            return false;

        return true;
    }

    /// <summary>
    /// Each JSON key is "m" plus the field's stream tag (m1, m2, m3, m6, m8), which keeps the two
    /// formats aligned.
    /// </summary>
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_iRank);
        json.SetField("m2", m_fValue);
        json.SetField("m3", m_nHubUID);
        json.SetField("m6", m_iLevel);
        json.SetField("m8", m_strRanking);
    }

    /// <summary>
    /// Reads the same keys back with the accessor that matches each field's type: .i for the ints,
    /// .f for the float, .l for the long and .str for the string. The values go through the
    /// properties into the existing wrappers.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_iRank = json["m1"].i;
        m_fValue = json["m2"].f;
        m_nHubUID = json["m3"].l;
        m_iLevel = json["m6"].i;
        m_strRanking = json["m8"].str;
    }
}

/// <summary>
/// Ranking row that carries a string hub ID instead of a long one and has no rank field. Its four
/// tags run from 1 to 4 with no gaps.
/// </summary>
public class FishingContestV2RankData : BProtocolBase
{
    private BCryptFloat		__fValue;
    private BCryptString		__strHubID;
    private BCryptInt		__iLevel;
    private BCryptString		__strRanking;


    public FishingContestV2RankData()
    {
        __fValue = new BCryptFloat();
        __strHubID = new BCryptString();
        __iLevel = new BCryptInt();
        __strRanking = new BCryptString();
    }

    public float m_fValue
    {
        get {
            return __fValue.val;
        }
        set {
            __fValue.val = value;
        }
    }

    public string m_strHubID
    {
        get {
            return __strHubID.val;
        }
        set {
            __strHubID.val = value;
        }
    }

    public int m_iLevel
    {
        get {
            return __iLevel.val;
        }
        set {
            __iLevel.val = value;
        }
    }

    public string m_strRanking
    {
        get {
            return __strRanking.val;
        }
        set {
            __strRanking.val = value;
        }
    }

    public override ushort PacketID()
    {
        return 0;
    }

    /// <summary>
    /// Follows the same copy-then-SetCrypt order as the other Set methods, assigning all four
    /// values before it checks IsCrypt.
    /// </summary>
    public void Set(FishingContestV2RankData v)
    {
        __fValue.val = v.m_fValue;
        __strHubID.val = v.m_strHubID;
        __iLevel.val = v.m_iLevel;
        __strRanking.val = v.m_strRanking;

        if (IsCrypt == true) {
            SetCrypt();
        }
    }

    public override void SetCrypt()
    {
        base.SetCrypt();

        __fValue.SetCrypt();
        __strHubID.SetCrypt();
        __iLevel.SetCrypt();
        __strRanking.SetCrypt();
    }

    /// <summary>
    /// Writes value, hub ID, level and ranking under tags 1 to 4. A false from any write ends the
    /// method with false and skips the fields after it.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__fValue, 1) == false)
            return false;
        if (s.Write(__strHubID, 2) == false)
            return false;
        if (s.Write(__iLevel, 3) == false)
            return false;
        if (s.Write(__strRanking, 4) == false)
            return false;

        return true;
    }

    /// <summary>
    /// Reads in the same order with the same tags. A failure returns false and leaves the fields
    /// before it already updated.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__fValue, 1) == false)
            return false;
        if (s.Read(__strHubID, 2) == false)
            return false;
        if (s.Read(__iLevel, 3) == false)
            return false;
        if (s.Read(__strRanking, 4) == false)
            return false;

        return true;
    }

    /// <summary>
    /// Keys m1 to m4 match each field's stream tag, so the JSON and stream layouts line up field
    /// for field.
    /// </summary>
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_fValue);
        json.SetField("m2", m_strHubID);
        json.SetField("m3", m_iLevel);
        json.SetField("m4", m_strRanking);
    }

    public override void Read(JSONObject json)
    {
        // Each accessor matches the field type: .f for the float, .str for the two strings and .i
        // for level.
        m_fValue = json["m1"].f;
        m_strHubID = json["m2"].str;
        m_iLevel = json["m3"].i;
        m_strRanking = json["m4"].str;
    }
}

/// <summary>
/// Point-ranking row holding both a string hub ID and a long hub UID, plus level, country, point
/// total and picture, on tags 1 to 6.
/// </summary>
public class FishingPointRankData : BProtocolBase
{
    private BCryptString		__strHubID;
    private BCryptInt64		__nHubUID;
    private BCryptInt		__iLevel;
    private BCryptString		__strCountry;
    /// <summary>
    /// Point total is 64-bit, so JSON Read takes it with .l rather than .i.
    /// </summary>
    private BCryptInt64		__nPoint;
    private BCryptString		__strPicture;


    public FishingPointRankData()
    {
        __strHubID = new BCryptString();
        __nHubUID = new BCryptInt64();
        __iLevel = new BCryptInt();
        __strCountry = new BCryptString();
        __nPoint = new BCryptInt64();
        __strPicture = new BCryptString();
    }

    public string m_strHubID
    {
        get {
            return __strHubID.val;
        }
        set {
            __strHubID.val = value;
        }
    }

    public long m_nHubUID
    {
        get {
            return __nHubUID.val;
        }
        set {
            __nHubUID.val = value;
        }
    }

    public int m_iLevel
    {
        get {
            return __iLevel.val;
        }
        set {
            __iLevel.val = value;
        }
    }

    public string m_strCountry
    {
        get {
            return __strCountry.val;
        }
        set {
            __strCountry.val = value;
        }
    }

    public long m_nPoint
    {
        get {
            return __nPoint.val;
        }
        set {
            __nPoint.val = value;
        }
    }

    public string m_strPicture
    {
        get {
            return __strPicture.val;
        }
        set {
            __strPicture.val = value;
        }
    }

    public override ushort PacketID()
    {
        return 0;
    }

    /// <summary>
    /// Copies all six values from v before the IsCrypt check, so SetCrypt covers the whole new set.
    /// A null v throws at the first property read.
    /// </summary>
    public void Set(FishingPointRankData v)
    {
        __strHubID.val = v.m_strHubID;
        __nHubUID.val = v.m_nHubUID;
        __iLevel.val = v.m_iLevel;
        __strCountry.val = v.m_strCountry;
        __nPoint.val = v.m_nPoint;
        __strPicture.val = v.m_strPicture;

        if (IsCrypt == true) {
            SetCrypt();
        }
    }

    /// <summary>
    /// Covers all six wrappers after the base call. Leaving one out of this list would exclude that
    /// field from SetCrypt.
    /// </summary>
    public override void SetCrypt()
    {
        base.SetCrypt();

        __strHubID.SetCrypt();
        __nHubUID.SetCrypt();
        __iLevel.SetCrypt();
        __strCountry.SetCrypt();
        __nPoint.SetCrypt();
        __strPicture.SetCrypt();
    }

    /// <summary>
    /// Sends the fields in declaration order on tags 1 to 6. Because the method stops at the first
    /// failed write, a false result can leave the stream partly written.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__strHubID, 1) == false)
            return false;
        if (s.Write(__nHubUID, 2) == false)
            return false;
        if (s.Write(__iLevel, 3) == false)
            return false;
        if (s.Write(__strCountry, 4) == false)
            return false;
        if (s.Write(__nPoint, 5) == false)
            return false;
        if (s.Write(__strPicture, 6) == false)
            return false;

        return true;
    }

    /// <summary>
    /// Mirrors Write, tag for tag. A false return can leave some fields new and the rest unchanged,
    /// so callers should not trust the object after a failed read.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__strHubID, 1) == false)
            return false;
        if (s.Read(__nHubUID, 2) == false)
            return false;
        if (s.Read(__iLevel, 3) == false)
            return false;
        if (s.Read(__strCountry, 4) == false)
            return false;
        if (s.Read(__nPoint, 5) == false)
            return false;
        if (s.Read(__strPicture, 6) == false)
            return false;

        return true;
    }

    /// <summary>
    /// Keys m1 to m6 follow the stream tags. The two long fields use the long overload of SetField.
    /// </summary>
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_strHubID);
        json.SetField("m2", m_nHubUID);
        json.SetField("m3", m_iLevel);
        json.SetField("m4", m_strCountry);
        json.SetField("m5", m_nPoint);
        json.SetField("m6", m_strPicture);
    }

    /// <summary>
    /// Uses .l for hub UID and point total, and .i for level. The string fields come back through
    /// .str without any conversion.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_strHubID = json["m1"].str;
        m_nHubUID = json["m2"].l;
        m_iLevel = json["m3"].i;
        m_strCountry = json["m4"].str;
        m_nPoint = json["m5"].l;
        m_strPicture = json["m6"].str;
    }
}

/// <summary>
/// Holds one string in a single wrapper so that it can pass through the same Set, SetCrypt, stream
/// and JSON members as the larger records.
/// </summary>
public class FishingString : BProtocolBase
{
    private BCryptString		__str;


    public FishingString()
    {
        __str = new BCryptString();
    }

    public string m_str
    {
        get {
            return __str.val;
        }
        set {
            __str.val = value;
        }
    }

    public override ushort PacketID()
    {
        return 0;
    }

    /// <summary>
    /// Copies v's string. When IsCrypt is true, SetCrypt follows the copy.
    /// </summary>
    public void Set(FishingString v)
    {
        __str.val = v.m_str;

        if (IsCrypt == true) {
            SetCrypt();
        }
    }

    public override void SetCrypt()
    {
        base.SetCrypt();

        __str.SetCrypt();
    }

    /// <summary>
    /// With only one field, the result is just the stream's result for tag 1.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__str, 1) == false)
            return false;

        return true;
    }

    /// <summary>
    /// Returns false if tag 1 cannot be read, which leaves the previous string in place.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__str, 1) == false)
            return false;

        return true;
    }

    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_str);
    }

    public override void Read(JSONObject json)
    {
        m_str = json["m1"].str;
    }
}

/// <summary>
/// Holds one 64-bit value in a single wrapper behind the same protocol members as the other
/// records.
/// </summary>
public class FishingLong : BProtocolBase
{
    private BCryptInt64		__long;


    public FishingLong()
    {
        __long = new BCryptInt64();
    }

    public long m_long
    {
        get {
            return __long.val;
        }
        set {
            __long.val = value;
        }
    }

    public override ushort PacketID()
    {
        return 0;
    }

    /// <summary>
    /// Copies v's value, then calls SetCrypt if IsCrypt is set, in the same order as the other Set
    /// methods.
    /// </summary>
    public void Set(FishingLong v)
    {
        __long.val = v.m_long;

        if (IsCrypt == true) {
            SetCrypt();
        }
    }

    public override void SetCrypt()
    {
        base.SetCrypt();

        __long.SetCrypt();
    }

    /// <summary>
    /// Writes the value under tag 1 and passes the stream's result straight back.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__long, 1) == false)
            return false;

        return true;
    }

    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__long, 1) == false)
            return false;

        return true;
    }

    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_long);
    }

    /// <summary>
    /// Uses .l so that the full 64-bit range survives the JSON round trip.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_long = json["m1"].l;
    }
}

/// <summary>
/// Friend entry whose tags start at 2 and skip 4, 5 and 7 (2, 3, 6, 8, 9). Hub UID and level use
/// tags 3 and 6, the same numbers FishingContestRankData gives them.
/// </summary>
public class FishingFriend : BProtocolBase
{
    private BCryptString		__strHubID;
    private BCryptInt64		__nHubUID;
    private BCryptInt		__iLevel;
    /// <summary>
    /// The login and energy-send times are kept as strings, not date types, so no parsing happens
    /// in this class and JSON Read takes them with .str.
    /// </summary>
    private BCryptString		__dateLastLogin;
    private BCryptString		__dateEnergySend;


    public FishingFriend()
    {
        __strHubID = new BCryptString();
        __nHubUID = new BCryptInt64();
        __iLevel = new BCryptInt();
        __dateLastLogin = new BCryptString();
        __dateEnergySend = new BCryptString();
    }

    public string m_strHubID
    {
        get {
            return __strHubID.val;
        }
        set {
            __strHubID.val = value;
        }
    }

    public long m_nHubUID
    {
        get {
            return __nHubUID.val;
        }
        set {
            __nHubUID.val = value;
        }
    }

    public int m_iLevel
    {
        get {
            return __iLevel.val;
        }
        set {
            __iLevel.val = value;
        }
    }

    public string m_dateLastLogin
    {
        get {
            return __dateLastLogin.val;
        }
        set {
            __dateLastLogin.val = value;
        }
    }

    public string m_dateEnergySend
    {
        get {
            return __dateEnergySend.val;
        }
        set {
            __dateEnergySend.val = value;
        }
    }

    public override ushort PacketID()
    {
        return 0;
    }

    /// <summary>
    /// Copies all five values before the IsCrypt check, so SetCrypt sees the new set.
    /// </summary>
    public void Set(FishingFriend v)
    {
        __strHubID.val = v.m_strHubID;
        __nHubUID.val = v.m_nHubUID;
        __iLevel.val = v.m_iLevel;
        __dateLastLogin.val = v.m_dateLastLogin;
        __dateEnergySend.val = v.m_dateEnergySend;

        if (IsCrypt == true) {
            SetCrypt();
        }
    }

    /// <summary>
    /// Calls the base first, then each of the five wrappers in declaration order.
    /// </summary>
    public override void SetCrypt()
    {
        base.SetCrypt();

        __strHubID.SetCrypt();
        __nHubUID.SetCrypt();
        __iLevel.SetCrypt();
        __dateLastLogin.SetCrypt();
        __dateEnergySend.SetCrypt();
    }

    /// <summary>
    /// Writes under tags 2, 3, 6, 8 and 9, so a reader must not expect tag 1. It stops with false
    /// at the first rejected field.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__strHubID, 2) == false)
            return false;
        if (s.Write(__nHubUID, 3) == false)
            return false;
        if (s.Write(__iLevel, 6) == false)
            return false;
        if (s.Write(__dateLastLogin, 8) == false)
            return false;
        if (s.Write(__dateEnergySend, 9) == false)
            return false;

        return true;
    }

    /// <summary>
    /// Uses the same tag list as Write. Because of the early return, a failure partway through
    /// leaves the earlier fields overwritten.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__strHubID, 2) == false)
            return false;
        if (s.Read(__nHubUID, 3) == false)
            return false;
        if (s.Read(__iLevel, 6) == false)
            return false;
        if (s.Read(__dateLastLogin, 8) == false)
            return false;
        if (s.Read(__dateEnergySend, 9) == false)
            return false;

        return true;
    }

    /// <summary>
    /// The keys reuse the stream tags, so this JSON has no "m1" key and starts at "m2".
    /// </summary>
    public override void Write(JSONObject json)
    {
        json.SetField("m2", m_strHubID);
        json.SetField("m3", m_nHubUID);
        json.SetField("m6", m_iLevel);
        json.SetField("m8", m_dateLastLogin);
        json.SetField("m9", m_dateEnergySend);
    }

    /// <summary>
    /// Reads m2, m3, m6, m8 and m9 with .str, .l, .i, .str and .str to match each field's type.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_strHubID = json["m2"].str;
        m_nHubUID = json["m3"].l;
        m_iLevel = json["m6"].i;
        m_dateLastLogin = json["m8"].str;
        m_dateEnergySend = json["m9"].str;
    }
}

/// <summary>
/// Friend sync entry with no string hub ID. The long hub UID comes first at tag 1, and the six
/// fields use tags 1 to 6 in declaration order.
/// </summary>
public class FishingSyncFriend : BProtocolBase
{
    private BCryptInt64		__nHubUID;
    private BCryptInt		__iLevel;
    private BCryptString		__dateLogin;
    private BCryptString		__dateEnergySend;
    /// <summary>
    /// State is a plain int, and nothing in this class limits its range.
    /// </summary>
    private BCryptInt		__iState;
    private BCryptString		__date;


    public FishingSyncFriend()
    {
        __nHubUID = new BCryptInt64();
        __iLevel = new BCryptInt();
        __dateLogin = new BCryptString();
        __dateEnergySend = new BCryptString();
        __iState = new BCryptInt();
        __date = new BCryptString();
    }

    public long m_nHubUID
    {
        get {
            return __nHubUID.val;
        }
        set {
            __nHubUID.val = value;
        }
    }

    public int m_iLevel
    {
        get {
            return __iLevel.val;
        }
        set {
            __iLevel.val = value;
        }
    }

    public string m_dateLogin
    {
        get {
            return __dateLogin.val;
        }
        set {
            __dateLogin.val = value;
        }
    }

    public string m_dateEnergySend
    {
        get {
            return __dateEnergySend.val;
        }
        set {
            __dateEnergySend.val = value;
        }
    }

    public int m_iState
    {
        get {
            return __iState.val;
        }
        set {
            __iState.val = value;
        }
    }

    public string m_date
    {
        get {
            return __date.val;
        }
        set {
            __date.val = value;
        }
    }

    public override ushort PacketID()
    {
        return 0;
    }

    /// <summary>
    /// Copies all six values from v, then calls SetCrypt if IsCrypt is set, so the new values are
    /// the ones covered.
    /// </summary>
    public void Set(FishingSyncFriend v)
    {
        __nHubUID.val = v.m_nHubUID;
        __iLevel.val = v.m_iLevel;
        __dateLogin.val = v.m_dateLogin;
        __dateEnergySend.val = v.m_dateEnergySend;
        __iState.val = v.m_iState;
        __date.val = v.m_date;

        if (IsCrypt == true) {
            SetCrypt();
        }
    }

    /// <summary>
    /// Calls the base, then SetCrypt on all six wrappers, including state and the trailing date
    /// string.
    /// </summary>
    public override void SetCrypt()
    {
        base.SetCrypt();

        __nHubUID.SetCrypt();
        __iLevel.SetCrypt();
        __dateLogin.SetCrypt();
        __dateEnergySend.SetCrypt();
        __iState.SetCrypt();
        __date.SetCrypt();
    }

    /// <summary>
    /// Writes the fields in order under tags 1 to 6 and returns false at the first failed field,
    /// leaving the rest unwritten.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__nHubUID, 1) == false)
            return false;
        if (s.Write(__iLevel, 2) == false)
            return false;
        if (s.Write(__dateLogin, 3) == false)
            return false;
        if (s.Write(__dateEnergySend, 4) == false)
            return false;
        if (s.Write(__iState, 5) == false)
            return false;
        if (s.Write(__date, 6) == false)
            return false;

        return true;
    }

    /// <summary>
    /// Reads back under the same tags. A false return means the fields before the failing tag
    /// already hold the new data.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__nHubUID, 1) == false)
            return false;
        if (s.Read(__iLevel, 2) == false)
            return false;
        if (s.Read(__dateLogin, 3) == false)
            return false;
        if (s.Read(__dateEnergySend, 4) == false)
            return false;
        if (s.Read(__iState, 5) == false)
            return false;
        if (s.Read(__date, 6) == false)
            return false;

        return true;
    }

    /// <summary>
    /// Keys m1 to m6 line up with the stream tags. The three date-named fields are written as plain
    /// strings.
    /// </summary>
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_nHubUID);
        json.SetField("m2", m_iLevel);
        json.SetField("m3", m_dateLogin);
        json.SetField("m4", m_dateEnergySend);
        json.SetField("m5", m_iState);
        json.SetField("m6", m_date);
    }

    /// <summary>
    /// .l for hub UID, .i for level and state, and .str for the three date strings.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_nHubUID = json["m1"].l;
        m_iLevel = json["m2"].i;
        m_dateLogin = json["m3"].str;
        m_dateEnergySend = json["m4"].str;
        m_iState = json["m5"].i;
        m_date = json["m6"].str;
    }
}

/// <summary>
/// Pairs a fish ID string with a float length, using tags and JSON keys 1 and 2.
/// </summary>
public class FishingWorldRecord : BProtocolBase
{
    private BCryptString		__strFishID;
    private BCryptFloat		__fFishLen;


    public FishingWorldRecord()
    {
        __strFishID = new BCryptString();
        __fFishLen = new BCryptFloat();
    }

    public string m_strFishID
    {
        get {
            return __strFishID.val;
        }
        set {
            __strFishID.val = value;
        }
    }

    public float m_fFishLen
    {
        get {
            return __fFishLen.val;
        }
        set {
            __fFishLen.val = value;
        }
    }

    public override ushort PacketID()
    {
        return 0;
    }

    /// <summary>
    /// Copies both values before the IsCrypt check, so SetCrypt covers the pair together.
    /// </summary>
    public void Set(FishingWorldRecord v)
    {
        __strFishID.val = v.m_strFishID;
        __fFishLen.val = v.m_fFishLen;

        if (IsCrypt == true) {
            SetCrypt();
        }
    }

    public override void SetCrypt()
    {
        base.SetCrypt();

        __strFishID.SetCrypt();
        __fFishLen.SetCrypt();
    }

    /// <summary>
    /// Writes the ID first, then the length. If the ID fails, the length is not written.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__strFishID, 1) == false)
            return false;
        if (s.Write(__fFishLen, 2) == false)
            return false;

        return true;
    }

    /// <summary>
    /// If the ID read fails, the length keeps its earlier value. If only the length fails, the ID
    /// is already replaced.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__strFishID, 1) == false)
            return false;
        if (s.Read(__fFishLen, 2) == false)
            return false;

        return true;
    }

    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_strFishID);
        json.SetField("m2", m_fFishLen);
    }

    /// <summary>
    /// Uses .f so the length comes back as a float, matching the wrapper type.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_strFishID = json["m1"].str;
        m_fFishLen = json["m2"].f;
    }
}

public class FishingLastLoginInfo : BProtocolBase
{
    private BCryptString		__strHubID;
    /// <summary>
    /// Here the hub UID is a string wrapper, unlike the long hub UID in the rank and friend
    /// classes, so JSON Read takes it with .str.
    /// </summary>
    private BCryptString		__strHubUID;


    public FishingLastLoginInfo()
    {
        __strHubID = new BCryptString();
        __strHubUID = new BCryptString();
    }

    public string m_strHubID
    {
        get {
            return __strHubID.val;
        }
        set {
            __strHubID.val = value;
        }
    }

    public string m_strHubUID
    {
        get {
            return __strHubUID.val;
        }
        set {
            __strHubUID.val = value;
        }
    }

    public override ushort PacketID()
    {
        return 0;
    }

    /// <summary>
    /// Copies both strings from v, then calls SetCrypt if IsCrypt is set.
    /// </summary>
    public void Set(FishingLastLoginInfo v)
    {
        __strHubID.val = v.m_strHubID;
        __strHubUID.val = v.m_strHubUID;

        if (IsCrypt == true) {
            SetCrypt();
        }
    }

    public override void SetCrypt()
    {
        base.SetCrypt();

        __strHubID.SetCrypt();
        __strHubUID.SetCrypt();
    }

    /// <summary>
    /// Writes hub ID under tag 1 and hub UID under tag 2, and returns false at the first failure.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__strHubID, 1) == false)
            return false;
        if (s.Write(__strHubUID, 2) == false)
            return false;

        return true;
    }

    /// <summary>
    /// Reads under tags 1 and 2 in the same order as Write.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__strHubID, 1) == false)
            return false;
        if (s.Read(__strHubUID, 2) == false)
            return false;

        return true;
    }

    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_strHubID);
        json.SetField("m2", m_strHubUID);
    }

    public override void Read(JSONObject json)
    {
        m_strHubID = json["m1"].str;
        m_strHubUID = json["m2"].str;
    }
}

/// <summary>
/// Purchase entry with an item ID, a float price and an int cash amount, on tags and keys 1 to 3.
/// </summary>
public class FishingPurchaseInfo : BProtocolBase
{
    private BCryptString		__strItemID;
    /// <summary>
    /// The price is a float, so JSON Read takes it with .f and the stream carries it through a
    /// BCryptFloat wrapper.
    /// </summary>
    private BCryptFloat		__fPrice;
    private BCryptInt		__iAddCash;


    public FishingPurchaseInfo()
    {
        __strItemID = new BCryptString();
        __fPrice = new BCryptFloat();
        __iAddCash = new BCryptInt();
    }

    public string m_strItemID
    {
        get {
            return __strItemID.val;
        }
        set {
            __strItemID.val = value;
        }
    }

    public float m_fPrice
    {
        get {
            return __fPrice.val;
        }
        set {
            __fPrice.val = value;
        }
    }

    public int m_iAddCash
    {
        get {
            return __iAddCash.val;
        }
        set {
            __iAddCash.val = value;
        }
    }

    public override ushort PacketID()
    {
        return 0;
    }

    /// <summary>
    /// Assigns all three values, then calls SetCrypt if IsCrypt is set, so the copied price and
    /// cash amount are included.
    /// </summary>
    public void Set(FishingPurchaseInfo v)
    {
        __strItemID.val = v.m_strItemID;
        __fPrice.val = v.m_fPrice;
        __iAddCash.val = v.m_iAddCash;

        if (IsCrypt == true) {
            SetCrypt();
        }
    }

    public override void SetCrypt()
    {
        base.SetCrypt();

        __strItemID.SetCrypt();
        __fPrice.SetCrypt();
        __iAddCash.SetCrypt();
    }

    /// <summary>
    /// Writes item ID, price and cash amount in that order under tags 1 to 3, and stops at the
    /// first failed write.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__strItemID, 1) == false)
            return false;
        if (s.Write(__fPrice, 2) == false)
            return false;
        if (s.Write(__iAddCash, 3) == false)
            return false;

        return true;
    }

    /// <summary>
    /// Reads under the same tags. A false result can leave the item ID new while price and cash
    /// amount are old.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__strItemID, 1) == false)
            return false;
        if (s.Read(__fPrice, 2) == false)
            return false;
        if (s.Read(__iAddCash, 3) == false)
            return false;

        return true;
    }

    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_strItemID);
        json.SetField("m2", m_fPrice);
        json.SetField("m3", m_iAddCash);
    }

    /// <summary>
    /// Each accessor matches its field's type: .str for the item ID, .f for the price and .i for
    /// the cash amount.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_strItemID = json["m1"].str;
        m_fPrice = json["m2"].f;
        m_iAddCash = json["m3"].i;
    }
}

/// <summary>
/// Exchange entry with an item ID, a float cash price and two int amounts, on tags and keys 1 to 4.
/// </summary>
public class FishingCash2GoldInfo : BProtocolBase
{
    private BCryptString		__strItemID;
    private BCryptFloat		__fPriceCash;
    private BCryptInt		__iAddGold;
    private BCryptInt		__iAddAquaSize;


    public FishingCash2GoldInfo()
    {
        __strItemID = new BCryptString();
        __fPriceCash = new BCryptFloat();
        __iAddGold = new BCryptInt();
        __iAddAquaSize = new BCryptInt();
    }

    public string m_strItemID
    {
        get {
            return __strItemID.val;
        }
        set {
            __strItemID.val = value;
        }
    }

    public float m_fPriceCash
    {
        get {
            return __fPriceCash.val;
        }
        set {
            __fPriceCash.val = value;
        }
    }

    public int m_iAddGold
    {
        get {
            return __iAddGold.val;
        }
        set {
            __iAddGold.val = value;
        }
    }

    public int m_iAddAquaSize
    {
        get {
            return __iAddAquaSize.val;
        }
        set {
            __iAddAquaSize.val = value;
        }
    }

    public override ushort PacketID()
    {
        return 0;
    }

    /// <summary>
    /// Copies all four values, then calls SetCrypt if IsCrypt is set, in the same order as every
    /// Set in this file.
    /// </summary>
    public void Set(FishingCash2GoldInfo v)
    {
        __strItemID.val = v.m_strItemID;
        __fPriceCash.val = v.m_fPriceCash;
        __iAddGold.val = v.m_iAddGold;
        __iAddAquaSize.val = v.m_iAddAquaSize;

        if (IsCrypt == true) {
            SetCrypt();
        }
    }

    /// <summary>
    /// Calls the base, then SetCrypt on the item ID, price and both int wrappers.
    /// </summary>
    public override void SetCrypt()
    {
        base.SetCrypt();

        __strItemID.SetCrypt();
        __fPriceCash.SetCrypt();
        __iAddGold.SetCrypt();
        __iAddAquaSize.SetCrypt();
    }

    /// <summary>
    /// Writes the four fields in declaration order under tags 1 to 4, returning false at the first
    /// rejected field.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__strItemID, 1) == false)
            return false;
        if (s.Write(__fPriceCash, 2) == false)
            return false;
        if (s.Write(__iAddGold, 3) == false)
            return false;
        if (s.Write(__iAddAquaSize, 4) == false)
            return false;

        return true;
    }

    /// <summary>
    /// Reads under the same tags. An early false leaves the later fields with their earlier values.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__strItemID, 1) == false)
            return false;
        if (s.Read(__fPriceCash, 2) == false)
            return false;
        if (s.Read(__iAddGold, 3) == false)
            return false;
        if (s.Read(__iAddAquaSize, 4) == false)
            return false;

        return true;
    }

    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_strItemID);
        json.SetField("m2", m_fPriceCash);
        json.SetField("m3", m_iAddGold);
        json.SetField("m4", m_iAddAquaSize);
    }

    /// <summary>
    /// .str for the item ID, .f for the cash price, and .i for the gold and aqua-size amounts,
    /// following keys m1 to m4.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_strItemID = json["m1"].str;
        m_fPriceCash = json["m2"].f;
        m_iAddGold = json["m3"].i;
        m_iAddAquaSize = json["m4"].i;
    }
}
