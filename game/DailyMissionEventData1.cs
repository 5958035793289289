/*
 * Holds one daily mission event row: a number and a minimum and maximum level, read from keys m1
 * to m3. Each value is kept in a private BCrypt wrapper behind a forwarding property. The class
 * also exposes a public list of event info entries.
 */
using System.Collections.Generic;
using Json;

public class DailyMissionEventData1 {
    private BCryptInt __iNO;
    private BCryptInt __iLevelMin;
    private BCryptInt __iLevelMax;

    /// <summary>
    /// Starts null, and no constructor here reads or copies it. It must be filled elsewhere, and a
    /// copy made by the copy constructor has no list.
    /// </summary>
    public List<DailyMissionEventInfoData1> m_listEventInfo;

    public DailyMissionEventData1(Json.Value value) {
        __iNO = new BCryptInt(true);
        __iLevelMin = new BCryptInt(true);
        __iLevelMax = new BCryptInt(true);
        this.m_iNO = value["m1"].asInt();
        // The level bounds are read independently. Nothing here checks that the minimum is not
        // above the maximum.
        this.m_iLevelMin = value["m2"].asInt();
        this.m_iLevelMax = value["m3"].asInt();
    }
    public DailyMissionEventData1(JSONReadOnly value) {
        __iNO = new BCryptInt(true);
        __iLevelMin = new BCryptInt(true);
        __iLevelMax = new BCryptInt(true);
        this.m_iNO = value["m1"].safeInt;
        this.m_iLevelMin = value["m2"].safeInt;
        this.m_iLevelMax = value["m3"].safeInt;
    }
    public DailyMissionEventData1(DailyMissionEventData1 data) {
        __iNO = new BCryptInt(true);
        __iLevelMin = new BCryptInt(true);
        __iLevelMax = new BCryptInt(true);
        this.m_iNO = data.m_iNO;
        this.m_iLevelMin = data.m_iLevelMin;
        this.m_iLevelMax = data.m_iLevelMax;
        LoadSecond();
    }

    public int m_iNO { get {return __iNO.val;} set {__iNO.val = value;} }
    public int m_iLevelMin { get {return __iLevelMin.val;} set {__iLevelMin.val = value;} }
    public int m_iLevelMax { get {return __iLevelMax.val;} set {__iLevelMax.val = value;} }
    public void LoadSecond() {}
}
