/*
 * Holds one fish-book configuration record made of 24 values: a book id, an index, an icon id, a
 * fish count, three fish ids, a reward id with its count and open level, and seven numbered
 * reward-id and count pairs. Each value lives in a private BCryptString or BCryptInt wrapper and
 * is reached only through a public property that reads or writes the wrapper's val. A record can
 * be built in three ways: from a Json.Value, from a JSONReadOnly, or by copying another
 * FishBookData. Every constructor first creates all the wrappers and only then assigns through the
 * properties.
 */
using UnityEngine;

/// <summary>
/// After construction no field refers back to the JSON object or the source record; every value is
/// held only in this instance's own wrappers.
/// </summary>
public class FishBookData
{
    //图鉴id
    private BCryptString __strFishBookID;

    //出现下标
    private BCryptInt __iIdx;

    //显示图标
    private BCryptString __strIconID;

    //图鉴中显示的鱼的个数
    private BCryptInt __iFishCount;

    //鱼id1
    private BCryptString __strFishID1;

    //鱼id2
    private BCryptString __strFishID2;

    //鱼id3
    private BCryptString __strFishID3;

    //奖杯id
    private BCryptString __strRewardID;

    //奖杯数量使用倍率
    private BCryptInt __iRewardCount;

    //奖杯开启等级
    private BCryptInt __iOpenLevel;

    //锁定宝箱1
    private BCryptString __strRewardID_1;

    //锁定宝箱1奖杯数量倍率
    private BCryptInt __iRewardCount_1;

    //锁定宝箱2
    private BCryptString __strRewardID_2;

    //锁定宝箱2奖杯数量倍率
    private BCryptInt __iRewardCount_2;

    //锁定宝箱3
    private BCryptString __strRewardID_3;

    //锁定宝箱3奖杯数量倍率
    private BCryptInt __iRewardCount_3;

    //锁定宝箱4
    private BCryptString __strRewardID_4;

    //锁定宝箱4奖杯数量倍率
    private BCryptInt __iRewardCount_4;

    //锁定宝箱5
    private BCryptString __strRewardID_5;

    //锁定宝箱5奖杯数量倍率
    private BCryptInt __iRewardCount_5;

    //锁定宝箱6
    private BCryptString __strRewardID_6;

    //锁定宝箱6奖杯数量倍率
    private BCryptInt __iRewardCount_6;

    //锁定宝箱7
    private BCryptString __strRewardID_7;

    //锁定宝箱7奖杯数量倍率
    private BCryptInt __iRewardCount_7;


    /// <summary>
    /// Builds the record from a Json.Value, reading each entry with asString or asInt. Each
    /// property takes the entry whose key matches its place in the declaration order.
    /// </summary>
    public FishBookData( Json.Value value )
    {
        // All 24 wrappers are created here, each with the argument true, before any property is
        // assigned. Each setter writes to its wrapper's val, so an assignment to a wrapper field
        // that is still null would throw a NullReferenceException.
        __strFishBookID = new BCryptString(true);
        __iIdx = new BCryptInt(true);
        __strIconID = new BCryptString(true);
        __iFishCount = new BCryptInt(true);
        __strFishID1 = new BCryptString(true);
        __strFishID2 = new BCryptString(true);
        __strFishID3 = new BCryptString(true);
        __strRewardID = new BCryptString(true);
        __iRewardCount = new BCryptInt(true);
        __iOpenLevel = new BCryptInt(true);
        __strRewardID_1 = new BCryptString(true);
        __iRewardCount_1 = new BCryptInt(true);
        __strRewardID_2 = new BCryptString(true);
        __iRewardCount_2 = new BCryptInt(true);
        __strRewardID_3 = new BCryptString(true);
        __iRewardCount_3 = new BCryptInt(true);
        __strRewardID_4 = new BCryptString(true);
        __iRewardCount_4 = new BCryptInt(true);
        __strRewardID_5 = new BCryptString(true);
        __iRewardCount_5 = new BCryptInt(true);
        __strRewardID_6 = new BCryptString(true);
        __iRewardCount_6 = new BCryptInt(true);
        __strRewardID_7 = new BCryptString(true);
        __iRewardCount_7 = new BCryptInt(true);

        // Keys run from m1 to m24 in the same order as the fields. The four single values use m1
        // to m4, the three fish ids use m5 to m7, and the reward id, count and open level use m8
        // to m10. Numbered slot n takes its id from key m(9+2n) and its count from m(10+2n). For
        // example, slot 3 reads m15 and m16, and slot 7 reads m23 and m24.
        m_strFishBookID = value["m1"].asString();
        m_iIdx = value["m2"].asInt();
        m_strIconID = value["m3"].asString();
        m_iFishCount = value["m4"].asInt();
        m_strFishID1 = value["m5"].asString();
        m_strFishID2 = value["m6"].asString();
        m_strFishID3 = value["m7"].asString();
        m_strRewardID = value["m8"].asString();
        m_iRewardCount = value["m9"].asInt();
        m_iOpenLevel = value["m10"].asInt();
        m_strRewardID_1 = value["m11"].asString();
        m_iRewardCount_1 = value["m12"].asInt();
        m_strRewardID_2 = value["m13"].asString();
        m_iRewardCount_2 = value["m14"].asInt();
        m_strRewardID_3 = value["m15"].asString();
        m_iRewardCount_3 = value["m16"].asInt();
        m_strRewardID_4 = value["m17"].asString();
        m_iRewardCount_4 = value["m18"].asInt();
        m_strRewardID_5 = value["m19"].asString();
        m_iRewardCount_5 = value["m20"].asInt();
        m_strRewardID_6 = value["m21"].asString();
        m_iRewardCount_6 = value["m22"].asInt();
        m_strRewardID_7 = value["m23"].asString();
        m_iRewardCount_7 = value["m24"].asInt();
    }

    /// <summary>
    /// Same key layout and the same wrapper-first order as the Json.Value constructor. The
    /// difference is that each entry is read through safeStr or safeInt instead of asString or
    /// asInt.
    /// </summary>
    public FishBookData( JSONReadOnly value )
    {
        __strFishBookID = new BCryptString(true);
        __iIdx = new BCryptInt(true);
        __strIconID = new BCryptString(true);
        __iFishCount = new BCryptInt(true);
        __strFishID1 = new BCryptString(true);
        __strFishID2 = new BCryptString(true);
        __strFishID3 = new BCryptString(true);
        __strRewardID = new BCryptString(true);
        __iRewardCount = new BCryptInt(true);
        __iOpenLevel = new BCryptInt(true);
        __strRewardID_1 = new BCryptString(true);
        __iRewardCount_1 = new BCryptInt(true);
        __strRewardID_2 = new BCryptString(true);
        __iRewardCount_2 = new BCryptInt(true);
        __strRewardID_3 = new BCryptString(true);
        __iRewardCount_3 = new BCryptInt(true);
        __strRewardID_4 = new BCryptString(true);
        __iRewardCount_4 = new BCryptInt(true);
        __strRewardID_5 = new BCryptString(true);
        __iRewardCount_5 = new BCryptInt(true);
        __strRewardID_6 = new BCryptString(true);
        __iRewardCount_6 = new BCryptInt(true);
        __strRewardID_7 = new BCryptString(true);
        __iRewardCount_7 = new BCryptInt(true);

        // A record read from JSONReadOnly therefore ends up with exactly the same property-to-key
        // mapping as one read from Json.Value. Only the accessor used for each entry differs.
        m_strFishBookID = value["m1"].safeStr;
        m_iIdx = value["m2"].safeInt;
        m_strIconID = value["m3"].safeStr;
        m_iFishCount = value["m4"].safeInt;
        m_strFishID1 = value["m5"].safeStr;
        m_strFishID2 = value["m6"].safeStr;
        m_strFishID3 = value["m7"].safeStr;
        m_strRewardID = value["m8"].safeStr;
        m_iRewardCount = value["m9"].safeInt;
        m_iOpenLevel = value["m10"].safeInt;
        m_strRewardID_1 = value["m11"].safeStr;
        m_iRewardCount_1 = value["m12"].safeInt;
        m_strRewardID_2 = value["m13"].safeStr;
        m_iRewardCount_2 = value["m14"].safeInt;
        m_strRewardID_3 = value["m15"].safeStr;
        m_iRewardCount_3 = value["m16"].safeInt;
        m_strRewardID_4 = value["m17"].safeStr;
        m_iRewardCount_4 = value["m18"].safeInt;
        m_strRewardID_5 = value["m19"].safeStr;
        m_iRewardCount_5 = value["m20"].safeInt;
        m_strRewardID_6 = value["m21"].safeStr;
        m_iRewardCount_6 = value["m22"].safeInt;
        m_strRewardID_7 = value["m23"].safeStr;
        m_iRewardCount_7 = value["m24"].safeInt;
    }

    /// <summary>
    /// Copies another record into fresh wrappers of its own, so the copy and its source never share
    /// a wrapper object. Setting a property on the copy later leaves the source's values unchanged.
    /// A null data argument throws on the first property read.
    /// </summary>
    public FishBookData( FishBookData data )
    {
        // These wrappers must exist before the copies below run, for the same reason as in the
        // JSON constructors: every setter writes into its wrapper's val.
        __strFishBookID = new BCryptString(true);
        __iIdx = new BCryptInt(true);
        __strIconID = new BCryptString(true);
        __iFishCount = new BCryptInt(true);
        __strFishID1 = new BCryptString(true);
        __strFishID2 = new BCryptString(true);
        __strFishID3 = new BCryptString(true);
        __strRewardID = new BCryptString(true);
        __iRewardCount = new BCryptInt(true);
        __iOpenLevel = new BCryptInt(true);
        __strRewardID_1 = new BCryptString(true);
        __iRewardCount_1 = new BCryptInt(true);
        __strRewardID_2 = new BCryptString(true);
        __iRewardCount_2 = new BCryptInt(true);
        __strRewardID_3 = new BCryptString(true);
        __iRewardCount_3 = new BCryptInt(true);
        __strRewardID_4 = new BCryptString(true);
        __iRewardCount_4 = new BCryptInt(true);
        __strRewardID_5 = new BCryptString(true);
        __iRewardCount_5 = new BCryptInt(true);
        __strRewardID_6 = new BCryptString(true);
        __iRewardCount_6 = new BCryptInt(true);
        __strRewardID_7 = new BCryptString(true);
        __iRewardCount_7 = new BCryptInt(true);

        // Each value is read through the source's getter and written through this instance's
        // setter. The plain value passes from one wrapper's val to the other, and no wrapper
        // object is handed across.
        m_strFishBookID = data.m_strFishBookID;
        m_iIdx = data.m_iIdx;
        m_strIconID = data.m_strIconID;
        m_iFishCount = data.m_iFishCount;
        m_strFishID1 = data.m_strFishID1;
        m_strFishID2 = data.m_strFishID2;
        m_strFishID3 = data.m_strFishID3;
        m_strRewardID = data.m_strRewardID;
        m_iRewardCount = data.m_iRewardCount;
        m_iOpenLevel = data.m_iOpenLevel;
        m_strRewardID_1 = data.m_strRewardID_1;
        m_iRewardCount_1 = data.m_iRewardCount_1;
        m_strRewardID_2 = data.m_strRewardID_2;
        m_iRewardCount_2 = data.m_iRewardCount_2;
        m_strRewardID_3 = data.m_strRewardID_3;
        m_iRewardCount_3 = data.m_iRewardCount_3;
        m_strRewardID_4 = data.m_strRewardID_4;
        m_iRewardCount_4 = data.m_iRewardCount_4;
        m_strRewardID_5 = data.m_strRewardID_5;
        m_iRewardCount_5 = data.m_iRewardCount_5;
        m_strRewardID_6 = data.m_strRewardID_6;
        m_iRewardCount_6 = data.m_iRewardCount_6;
        m_strRewardID_7 = data.m_strRewardID_7;
        m_iRewardCount_7 = data.m_iRewardCount_7;

        // Runs only after all 24 values have been copied. Of the three constructors, this is the
        // only one that calls LoadSecond.
        LoadSecond();
    }

    /// <summary>
    /// Every property from here down has this same form. The getter returns the wrapper's val, and
    /// the setter stores into it with no check, default or conversion. A value therefore comes back
    /// exactly as the wrapper returns it.
    /// </summary>
    public string m_strFishBookID
    {
        get
        {
            return __strFishBookID.val;
        }

        set
        {
            __strFishBookID.val = value;
        }
    }
    public int m_iIdx
    {
        get
        {
            return __iIdx.val;
        }

        set
        {
            __iIdx.val = value;
        }
    }
    public string m_strIconID
    {
        get
        {
            return __strIconID.val;
        }

        set
        {
            __strIconID.val = value;
        }
    }
    /// <summary>
    /// Nothing in this class ties this count to the three fish id slots or limits it to any range.
    /// It holds whatever integer was read or set.
    /// </summary>
    public int m_iFishCount
    {
        get
        {
            return __iFishCount.val;
        }

        set
        {
            __iFishCount.val = value;
        }
    }
    public string m_strFishID1
    {
        get
        {
            return __strFishID1.val;
        }

        set
        {
            __strFishID1.val = value;
        }
    }
    public string m_strFishID2
    {
        get
        {
            return __strFishID2.val;
        }

        set
        {
            __strFishID2.val = value;
        }
    }
    public string m_strFishID3
    {
        get
        {
            return __strFishID3.val;
        }

        set
        {
            __strFishID3.val = value;
        }
    }
    /// <summary>
    /// This reward id, the count below it and the open level after that form one group, filled from
    /// keys m8, m9 and m10.
    /// </summary>
    public string m_strRewardID
    {
        get
        {
            return __strRewardID.val;
        }

        set
        {
            __strRewardID.val = value;
        }
    }
    public int m_iRewardCount
    {
        get
        {
            return __iRewardCount.val;
        }

        set
        {
            __iRewardCount.val = value;
        }
    }
    public int m_iOpenLevel
    {
        get
        {
            return __iOpenLevel.val;
        }

        set
        {
            __iOpenLevel.val = value;
        }
    }
    /// <summary>
    /// The seven numbered slots start here. Each string id is followed by its integer count, and
    /// slot n's two properties sit next to each other in the same order as their keys.
    /// </summary>
    public string m_strRewardID_1
    {
        get
        {
            return __strRewardID_1.val;
        }

        set
        {
            __strRewardID_1.val = value;
        }
    }
    public int m_iRewardCount_1
    {
        get
        {
            return __iRewardCount_1.val;
        }

        set
        {
            __iRewardCount_1.val = value;
        }
    }
    public string m_strRewardID_2
    {
        get
        {
            return __strRewardID_2.val;
        }

        set
        {
            __strRewardID_2.val = value;
        }
    }
    public int m_iRewardCount_2
    {
        get
        {
            return __iRewardCount_2.val;
        }

        set
        {
            __iRewardCount_2.val = value;
        }
    }
    public string m_strRewardID_3
    {
        get
        {
            return __strRewardID_3.val;
        }

        set
        {
            __strRewardID_3.val = value;
        }
    }
    public int m_iRewardCount_3
    {
        get
        {
            return __iRewardCount_3.val;
        }

        set
        {
            __iRewardCount_3.val = value;
        }
    }
    public string m_strRewardID_4
    {
        get
        {
            return __strRewardID_4.val;
        }

        set
        {
            __strRewardID_4.val = value;
        }
    }
    public int m_iRewardCount_4
    {
        get
        {
            return __iRewardCount_4.val;
        }

        set
        {
            __iRewardCount_4.val = value;
        }
    }
    public string m_strRewardID_5
    {
        get
        {
            return __strRewardID_5.val;
        }

        set
        {
            __strRewardID_5.val = value;
        }
    }
    public int m_iRewardCount_5
    {
        get
        {
            return __iRewardCount_5.val;
        }

        set
        {
            __iRewardCount_5.val = value;
        }
    }
    public string m_strRewardID_6
    {
        get
        {
            return __strRewardID_6.val;
        }

        set
        {
            __strRewardID_6.val = value;
        }
    }
    public int m_iRewardCount_6
    {
        get
        {
            return __iRewardCount_6.val;
        }

        set
        {
            __iRewardCount_6.val = value;
        }
    }
    public string m_strRewardID_7
    {
        get
        {
            return __strRewardID_7.val;
        }

        set
        {
            __strRewardID_7.val = value;
        }
    }
    public int m_iRewardCount_7
    {
        get
        {
            return __iRewardCount_7.val;
        }

        set
        {
            __iRewardCount_7.val = value;
        }
    }

    /// <summary>
    /// Called at the end of the copy constructor, after every property has been assigned. The two
    /// JSON constructors do not call it.
    /// </summary>
    public void LoadSecond ( )
    {

    }
}
