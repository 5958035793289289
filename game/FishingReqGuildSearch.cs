/*
 * A guild search request and its response packet. The request holds a name plus language, rule,
 * zone, page and recommend integers, each in a BCrypt wrapper behind a plain property. The
 * response holds a return code, an end page and a list of FishingGuild entries. In both classes
 * Set copies another instance and reapplies SetCrypt when IsCrypt is on, and SetCrypt calls the
 * base and then every wrapper. The binary Write and Read use the same tags in the same order, and
 * the JSON keys are built from those tags.
 */
using System;

// 길드 검색.
public class FishingReqGuildSearch : BProtocolBase
{
    public delegate void ResFunc(FishingResGuildSearch res);

    BCryptString	__strName;
    BCryptInt		__iLanguageCode;
    BCryptInt		__iRule;
    BCryptInt		__iZone;
    BCryptInt		__iPage;
    BCryptInt		__iRecommend;

    public FishingReqGuildSearch()
    {
        __strName		= new BCryptString();
        __iLanguageCode	= new BCryptInt();
        __iRule			= new BCryptInt();
        __iZone			= new BCryptInt();
        __iPage			= new BCryptInt();
        __iRecommend	= new BCryptInt();
    }

    /// <summary>
    /// The request uses id 216 and the matching response uses 217, and NewRes hands back a new,
    /// empty response of that type.
    /// </summary>
    public static ushort PACKET_ID { get { return 216; } }
    public FishingResGuildSearch NewRes { get { return new FishingResGuildSearch(); } }

    public string			m_strName			{ get { return __strName.val; } set { __strName.val = value; } }
    public int				m_iLanguageCode		{ get { return __iLanguageCode.val; } set { __iLanguageCode.val = value; } }
    public int				m_iRule				{ get { return __iRule.val; } set { __iRule.val = value; } }
    public int				m_iZone				{ get { return __iZone.val; } set { __iZone.val = value; } }
    public int				m_iPage				{ get { return __iPage.val; } set { __iPage.val = value; } }
    public int				m_iRecommend		{ get { return __iRecommend.val; } set { __iRecommend.val = value; } }

    public override UInt16 PacketID() { return PACKET_ID; }

    public void Set(FishingReqGuildSearch v)
    {
        __strName.val		= v.m_strName;
        __iLanguageCode.val	= v.m_iLanguageCode;
        __iRule.val			= v.m_iRule;
        __iZone.val			= v.m_iZone;
        __iPage.val			= v.m_iPage;
        __iRecommend.val	= v.m_iRecommend;

        if (IsCrypt) SetCrypt();
    }

    public override void SetCrypt()
    {
        base.SetCrypt();

        __strName.SetCrypt();
        __iLanguageCode.SetCrypt();
        __iRule.SetCrypt();
        __iZone.SetCrypt();
        __iPage.SetCrypt();
        __iRecommend.SetCrypt();
    }

    public override bool Write(BProtocolStreamWrite s)
    {
        // Tags here are 1 and then 5 to 9. Read must use the same tags in the same order, and the
        // first failed write returns false without writing the rest.
        if (!s.Write(__strName,			1)) return false;
        if (!s.Write(__iLanguageCode,	5)) return false;
        if (!s.Write(__iRule,			6)) return false;
        if (!s.Write(__iZone,			7)) return false;
        if (!s.Write(__iPage,			8)) return false;
        if (!s.Write(__iRecommend,		9)) return false;

        return true;
    }

    public override bool Read(BProtocolStreamRead s)
    {
        if (!s.Read(__strName,		1)) return false;
        if (!s.Read(__iLanguageCode,5)) return false;
        if (!s.Read(__iRule,		6)) return false;
        if (!s.Read(__iZone,		7)) return false;
        if (!s.Read(__iPage,		8)) return false;
        if (!s.Read(__iRecommend,	9)) return false;

        return true;
    }

    public override void Write(JSONObject json)
    {
        json.SetField("m1",		m_strName);
        // JSON keys follow the stream tags, so the name goes under m1 and the integers under m5 to
        // m9.
        json.SetField("m5",		m_iLanguageCode);
        json.SetField("m6",		m_iRule);
        json.SetField("m7",		m_iZone);
        json.SetField("m8",		m_iPage);
        json.SetField("m9",		m_iRecommend);
    }

    public override void Read(JSONObject json)
    {
        // The name is read through .str and the integers through .i, under the same keys that
        // Write uses.
        m_strName       = json["m1"].str;
        m_iLanguageCode = json["m5"].i;
        m_iRule         = json["m6"].i;
        m_iZone         = json["m7"].i;
        m_iPage         = json["m8"].i;
        m_iRecommend    = json["m9"].i;
    }
}

public class FishingResGuildSearch : BProtocolBase
{
	BCryptInt					__iReturnCode;
    BCryptInt                   __iEndPage;
    /// <summary>
    /// Created once in the constructor and exposed only through a getter, so callers change the
    /// list's contents, never the list reference itself.
    /// </summary>
    BCryptList<FishingGuild>    __listGuild;

	public FishingResGuildSearch()
	{
		__iReturnCode = new BCryptInt();
        __iEndPage = new BCryptInt();
        __listGuild = new BCryptList<FishingGuild>();
	}

	public static ushort PACKET_ID { get { return 217; } }

	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	public int m_iEndPage { get { return __iEndPage.val; } set { __iEndPage.val = value; } }
	public BCryptList<FishingGuild> m_listGuild { get { return __listGuild; } }

	public override UInt16 PacketID() { return PACKET_ID; }

	public override int ReturnCode() { return m_iReturnCode; }

	public void Set(FishingResGuildSearch v)
	{
		__iReturnCode.val = v.m_iReturnCode;
        __iEndPage.val = v.m_iEndPage;
        // The list field is never reassigned, and its contents are updated through the list's own
        // Set method.
        __listGuild.Set(v.m_listGuild);
		if (IsCrypt) SetCrypt();
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
        __iEndPage.SetCrypt();
        __listGuild.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__iReturnCode, 1)) return false;
        // Tags are 1, 3 and 4, with the guild list sent as an array through WriteArray under tag
        // 4.
        if (!s.Write(__iEndPage, 3)) return false;
        if (!s.WriteArray<FishingGuild>(m_listGuild, 4)) return false;

		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iReturnCode, 1)) return false;
        if (!s.Read(__iEndPage, 3)) return false;
        if (!s.ReadArray<FishingGuild>(m_listGuild, 4)) return false;

		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
        json.SetField("m3", m_iEndPage);
        // Each guild writes itself into its own JSON object, which is appended to an array stored
        // under m4.
        JSONObject arrayJSON = JSONObject.arr;
        foreach (FishingGuild val in m_listGuild)
        {
            JSONObject tmpJSON = JSONObject.obj;
            val.Write(tmpJSON);
            arrayJSON.Add(tmpJSON);
        }
        json.SetField("m4", arrayJSON);
	}

    public override void Read(JSONObject json)
    {
        m_iReturnCode = json["m1"].i;
        m_iEndPage = json["m3"].i;
        // If m4 is not an array, the list is left as it is. Read never clears m_listGuild, so
        // parsed guilds are appended to any already present, and elements that are not objects are
        // skipped.
        if (json["m4"].type == JSONObject.Type.ARRAY)
        {
            JSONObject val = json["m4"];
            foreach (JSONObject json1 in val.list)
            {
                if (json1.type != JSONObject.Type.OBJECT)
                {
                    if (D.L)
                    {
                        UnityEngine.Debug.LogError("json is not object,"+ json1.type);
                    }
                }
                else
                {
                    FishingGuild item = new FishingGuild();
                    item.Read(json1);
                    m_listGuild.Add(item);
                }
            }
        }
    }
}
