/*
 * Defines an empty request with id 98 and its response with id 99, which carries a return code and
 * four lists: three of FishingKeyValue and one of FishingRecord. Because the request has no
 * fields, its stream and JSON methods move nothing and the packet id alone forms the request. The
 * response moves its lists with WriteArray and ReadArray under tags 2, 3, 4 and 7, and as JSON
 * arrays under the matching m keys. Reading JSON appends the parsed entries to the existing lists.
 * UnityEngine supplies Debug.LogError, which reports a JSON array entry that is not an object.
 */
using UnityEngine;

/// <summary>
/// Set and SetCrypt reduce to the base call, the Write and Read overrides that return bool only
/// return true, and the JSON overrides do nothing.
/// </summary>
public class FishingReqSyncDevice : BProtocolBase
{
    public static ushort PACKET_ID
    {
        get { return 98; }
    }
    public override ushort PacketID()
    {
        return PACKET_ID;
    }
    public FishingResSyncDevice NewRes
    {
        get { return new FishingResSyncDevice(); }
    }
    public FishingReqSyncDevice()
    {
    }
    private void __CopyCryptValue(FishingReqSyncDevice v)
    {
    }
    public void Set(FishingReqSyncDevice v)
    {
        __CopyCryptValue(v);
        if (IsCrypt == true)
            SetCrypt();
    }
    public override void SetCrypt()
    {
        base.SetCrypt();
    }
    /// <summary>
    /// Returns true without touching the stream, so this method never reports a failure.
    /// </summary>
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
    public delegate void ResFunc(FishingResSyncDevice res);
}
public class FishingResSyncDevice : BProtocolBase
{
    private BCryptInt __iReturnCode;
    public int m_iReturnCode
    {
        get { return __iReturnCode.val; }
        set { __iReturnCode.val = value; }
    }

    /// <summary>
    /// The lists have getters only; the instances made in the constructor are kept and filled
    /// through Set, ReadArray or Add, and are never replaced.
    /// </summary>
    private BCryptList<FishingKeyValue> __listFishbook;
    public BCryptList<FishingKeyValue> m_listFishbook
    {
        get { return __listFishbook; }
    }

    private BCryptList<FishingKeyValue> __listQuest;
    public BCryptList<FishingKeyValue> m_listQuest
    {
        get { return __listQuest; }
    }

    private BCryptList<FishingKeyValue> __listAchievement;
    public BCryptList<FishingKeyValue> m_listAchievement
    {
        get { return __listAchievement; }
    }

    private BCryptList<FishingRecord> __listRecord;
    public BCryptList<FishingRecord> m_listRecord
    {
        get { return __listRecord; }
    }
    public static ushort PACKET_ID
    {
        get { return 99; }
    }
    public override ushort PacketID()
    {
        return PACKET_ID;
    }
    public override int ReturnCode()
    {
        return m_iReturnCode;
    }
    public FishingResSyncDevice()
    {
        __iReturnCode = new BCryptInt();
        __listFishbook = new BCryptList<FishingKeyValue>();
        __listQuest = new BCryptList<FishingKeyValue>();
        __listAchievement = new BCryptList<FishingKeyValue>();
        __listRecord = new BCryptList<FishingRecord>();
    }
    /// <summary>
    /// The list fields are not reassigned here; BCryptList.Set is called on this packet's own list
    /// with v's list as the argument.
    /// </summary>
    private void __CopyCryptValue(FishingResSyncDevice v)
    {
        __iReturnCode.val = v.m_iReturnCode;
        __listFishbook.Set(v.m_listFishbook);
        __listQuest.Set(v.m_listQuest);
        __listAchievement.Set(v.m_listAchievement);
        __listRecord.Set(v.m_listRecord);
    }
    public void Set(FishingResSyncDevice v)
    {
        __CopyCryptValue(v);
        if (IsCrypt == true)
            SetCrypt();
    }
    /// <summary>
    /// Covers the return code and every list after the base call; a new list field needs a line
    /// here too.
    /// </summary>
    public override void SetCrypt()
    {
        base.SetCrypt();
        __iReturnCode.SetCrypt();
        __listFishbook.SetCrypt();
        __listQuest.SetCrypt();
        __listAchievement.SetCrypt();
        __listRecord.SetCrypt();
    }
    /// <summary>
    /// Tags run 1, 2, 3, 4 and 7, leaving 5 and 6 unused, and the method returns false at the first
    /// failure. These numbers must match whatever reads the stream, so a new list should take a
    /// fresh tag.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__iReturnCode, 1) == false)
            return false;
        if (s.WriteArray(m_listFishbook, 2) == false)
            return false;
        if (s.WriteArray(m_listQuest, 3) == false)
            return false;
        if (s.WriteArray(m_listAchievement, 4) == false)
            return false;
        if (s.WriteArray(m_listRecord, 7) == false)
            return false;
        return true;
    }
    /// <summary>
    /// Reads the same tags in the same order as Write and stops at the first false; for example, a
    /// failure on tag 3 leaves m_listAchievement and m_listRecord unread.
    /// </summary>
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__iReturnCode, 1) == false)
            return false;
        if (s.ReadArray(m_listFishbook, 2) == false)
            return false;
        if (s.ReadArray(m_listQuest, 3) == false)
            return false;
        if (s.ReadArray(m_listAchievement, 4) == false)
            return false;
        if (s.ReadArray(m_listRecord, 7) == false)
            return false;
        return true;
    }
    /// <summary>
    /// Each list becomes a JSON array with one object per element, written by the element's own
    /// Write; an empty list still yields an empty array under its key.
    /// </summary>
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
        {
            JSONObject jsonArray = JSONObject.arr;
            {
                foreach (FishingKeyValue v in m_listFishbook)
                {
                    JSONObject jsonObject = JSONObject.obj;
                    v.Write(jsonObject);
                    jsonArray.Add(jsonObject);
                }
            }
            json.SetField("m2", jsonArray);
        }
        {
            JSONObject jsonArray = JSONObject.arr;
            {
                foreach (FishingKeyValue v in m_listQuest)
                {
                    JSONObject jsonObject = JSONObject.obj;
                    v.Write(jsonObject);
                    jsonArray.Add(jsonObject);
                }
            }
            json.SetField("m3", jsonArray);
        }
        {
            JSONObject jsonArray = JSONObject.arr;
            {
                foreach (FishingKeyValue v in m_listAchievement)
                {
                    JSONObject jsonObject = JSONObject.obj;
                    v.Write(jsonObject);
                    jsonArray.Add(jsonObject);
                }
            }
            json.SetField("m4", jsonArray);
        }
        {
            JSONObject jsonArray = JSONObject.arr;
            {
                foreach (FishingRecord v in m_listRecord)
                {
                    JSONObject jsonObject = JSONObject.obj;
                    v.Write(jsonObject);
                    jsonArray.Add(jsonObject);
                }
            }
            json.SetField("m7", jsonArray);
        }
    }
    /// <summary>
    /// Fills the lists with Add and never clears them first, so reading into an instance that
    /// already holds entries appends to them; use a new instance to get only the parsed entries.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_iReturnCode = json["m1"].i;
        {
            // A key whose value is not an array leaves its list unchanged, and the rest of the
            // read carries on.
            if (json["m2"].type == JSONObject.Type.ARRAY)
            {
                JSONObject jr = json["m2"];
                foreach (JSONObject j in jr.list)
                {
                    // An entry that is not an object is skipped, with an error logged when D.L is
                    // true, and the remaining entries are still read. For example, an array of two
                    // objects and one number yields two list items.
                    if (j.type != JSONObject.Type.OBJECT)
                    {
                        if (D.L) Debug.LogError("json is not object," + j.type);
                        continue;
                    }
                    FishingKeyValue v = new FishingKeyValue();
                    v.Read(j);
                    m_listFishbook.Add(v);
                }
            }
        }
        {
            if (json["m3"].type == JSONObject.Type.ARRAY)
            {
                JSONObject jr = json["m3"];
                foreach (JSONObject j in jr.list)
                {
                    if (j.type != JSONObject.Type.OBJECT)
                    {
                        if (D.L) Debug.LogError("json is not object," + j.type);
                        continue;
                    }
                    FishingKeyValue v = new FishingKeyValue();
                    v.Read(j);
                    m_listQuest.Add(v);
                }
            }
        }
        {
            if (json["m4"].type == JSONObject.Type.ARRAY)
            {
                JSONObject jr = json["m4"];
                foreach (JSONObject j in jr.list)
                {
                    if (j.type != JSONObject.Type.OBJECT)
                    {
                        if (D.L) Debug.LogError("json is not object," + j.type);
                        continue;
                    }
                    FishingKeyValue v = new FishingKeyValue();
                    v.Read(j);
                    m_listAchievement.Add(v);
                }
            }
        }
        {
            // Uses key m7 to match binary tag 7, and builds FishingRecord objects instead of
            // FishingKeyValue.
            if (json["m7"].type == JSONObject.Type.ARRAY)
            {
                JSONObject jr = json["m7"];
                foreach (JSONObject j in jr.list)
                {
                    if (j.type != JSONObject.Type.OBJECT)
                    {
                        if (D.L) Debug.LogError("json is not object," + j.type);
                        continue;
                    }
                    FishingRecord v = new FishingRecord();
                    v.Read(j);
                    m_listRecord.Add(v);
                }
            }
        }
    }
}
