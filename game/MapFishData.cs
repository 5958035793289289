/*
 * Holds one row of per-map fish settings: map and fish identifiers, day and night size and
 * flee-distance values, a retry price, and minimum and maximum guild point, experience and gold
 * values. Every value lives in its own BCryptInt, BCryptString or BCryptFloat wrapper, and each
 * public m_ property reads or writes that wrapper's val. Each of the three constructors first
 * creates all fifteen wrappers, then fills them through the properties from a Json.Value, a
 * JSONReadOnly or another MapFishData. Only the copy constructor then calls LoadSecond, whose body
 * is empty here.
 */
using UnityEngine;

public class MapFishData
{
    #region Key
    /// <summary>
    /// Wrapper fields stay null until a constructor creates them, and the property of the matching
    /// name reaches its value only through .val, so no property can be used before construction
    /// finishes creating them.
    /// </summary>
    private BCryptInt __iNO;
    private BCryptString __strMapID;
    private BCryptString __strFishID;
    private BCryptFloat __fFishMinSize;
    private BCryptFloat __fFishMaxSize;
    private BCryptFloat __fFleeDistConst;
    private BCryptFloat __fFishMaxSizeNight;
    private BCryptFloat __fFleeDistConstNight;
    private BCryptInt __iRetryCashPrice;
    private BCryptFloat __fMinGuildPoint;
    private BCryptFloat __fMaxGuildPoint;
    private BCryptInt __iMinGuildExp;
    private BCryptInt __iMaxGuildExp;
    private BCryptInt __iMinGuildGold;
    private BCryptInt __iMaxGuildGold;

    #endregion

    #region Value
    /// <summary>
    /// None of the constructors assigns this field, and the copy constructor does not carry it
    /// across, so a fresh instance or a copy starts with it null until something outside this class
    /// sets it.
    /// </summary>
    public FishData m_fishData;

    #endregion

    #region Construtor
	/// <summary>
	/// Reads a fixed set of keys (m1 to m3, m5, m6, m11, m16 to m24); other keys in the object,
	/// such as m4 or m7 to m10, are ignored. LoadSecond is not called on this path.
	/// </summary>
	public MapFishData(Json.Value value)
    {
        // The wrappers must exist before the property assignments below, because each setter
        // writes to the wrapper's val; assigning a property first would throw a
        // NullReferenceException on the null field.
        __iNO = new BCryptInt(true);
        __strMapID = new BCryptString(true);
        __strFishID = new BCryptString(true);
        __fFishMinSize = new BCryptFloat(true);
        __fFishMaxSize = new BCryptFloat(true);
        __fFleeDistConst = new BCryptFloat(true);
        __fFishMaxSizeNight = new BCryptFloat(true);
        __fFleeDistConstNight = new BCryptFloat(true);
        __iRetryCashPrice = new BCryptInt(true);
        __fMinGuildPoint = new BCryptFloat(true);
        __fMaxGuildPoint = new BCryptFloat(true);
        __iMinGuildExp = new BCryptInt(true);
        __iMaxGuildExp = new BCryptInt(true);
        __iMinGuildGold = new BCryptInt(true);
        __iMaxGuildGold = new BCryptInt(true);

        m_iNO = value["m1"].asInt();
        m_strMapID = value["m2"].asString();
        m_strFishID = value["m3"].asString();
        m_fFishMinSize = value["m5"].asFloat();
        m_fFishMaxSize = value["m6"].asFloat();
        // Day and night flee values come from separate keys (m11 and m17), so they are configured
        // independently and nothing here derives one from the other.
        m_fFleeDistConst = value["m11"].asFloat();
        m_fFishMaxSizeNight = value["m16"].asFloat();
        m_fFleeDistConstNight = value["m17"].asFloat();
        m_iRetryCashPrice = value["m18"].asInt();
        m_fMinGuildPoint = value["m19"].asFloat();
        m_fMaxGuildPoint = value["m20"].asFloat();
        m_iMinGuildExp = value["m21"].asInt();
        m_iMaxGuildExp = value["m22"].asInt();
        m_iMinGuildGold = value["m23"].asInt();
        m_iMaxGuildGold = value["m24"].asInt();
    }

    /// <summary>
    /// Same wrapper setup and the same key-to-property mapping as the Json.Value constructor, but
    /// values come from the JSONReadOnly accessors safeInt, safeStr and safeFloat; LoadSecond is
    /// not called here either.
    /// </summary>
    public MapFishData(JSONReadOnly value)
    {
        __iNO = new BCryptInt(true);
        __strMapID = new BCryptString(true);
        __strFishID = new BCryptString(true);
        __fFishMinSize = new BCryptFloat(true);
        __fFishMaxSize = new BCryptFloat(true);
        __fFleeDistConst = new BCryptFloat(true);
        __fFishMaxSizeNight = new BCryptFloat(true);
        __fFleeDistConstNight = new BCryptFloat(true);
        __iRetryCashPrice = new BCryptInt(true);
        __fMinGuildPoint = new BCryptFloat(true);
        __fMaxGuildPoint = new BCryptFloat(true);
        __iMinGuildExp = new BCryptInt(true);
        __iMaxGuildExp = new BCryptInt(true);
        __iMinGuildGold = new BCryptInt(true);
        __iMaxGuildGold = new BCryptInt(true);

        m_iNO = value["m1"].safeInt;
        m_strMapID = value["m2"].safeStr;
        m_strFishID = value["m3"].safeStr;
        m_fFishMinSize = value["m5"].safeFloat;
        m_fFishMaxSize = value["m6"].safeFloat;
        m_fFleeDistConst = value["m11"].safeFloat;
        m_fFishMaxSizeNight = value["m16"].safeFloat;
        m_fFleeDistConstNight = value["m17"].safeFloat;
        m_iRetryCashPrice = value["m18"].safeInt;
        m_fMinGuildPoint = value["m19"].safeFloat;
        m_fMaxGuildPoint = value["m20"].safeFloat;
        m_iMinGuildExp = value["m21"].safeInt;
        m_iMaxGuildExp = value["m22"].safeInt;
        m_iMinGuildGold = value["m23"].safeInt;
        m_iMaxGuildGold = value["m24"].safeInt;
    }

    /// <summary>
    /// Copies value by value through the properties into wrappers newly created for this instance,
    /// so the two objects share no wrapper. For example, with source m_iNO 7, the copy reads 7 and
    /// stores it in its own __iNO; setting the copy's m_iNO to 8 afterwards leaves the source at 7.
    /// </summary>
    public MapFishData(MapFishData data)
    {
        __iNO = new BCryptInt(true);
        __strMapID = new BCryptString(true);
        __strFishID = new BCryptString(true);
        __fFishMinSize = new BCryptFloat(true);
        __fFishMaxSize = new BCryptFloat(true);
        __fFleeDistConst = new BCryptFloat(true);
        __fFishMaxSizeNight = new BCryptFloat(true);
        __fFleeDistConstNight = new BCryptFloat(true);
        __iRetryCashPrice = new BCryptInt(true);
        __fMinGuildPoint = new BCryptFloat(true);
        __fMaxGuildPoint = new BCryptFloat(true);
        __iMinGuildExp = new BCryptInt(true);
        __iMaxGuildExp = new BCryptInt(true);
        __iMinGuildGold = new BCryptInt(true);
        __iMaxGuildGold = new BCryptInt(true);

        m_iNO = data.m_iNO;
        m_strMapID = data.m_strMapID;
        m_strFishID = data.m_strFishID;
        m_fFishMinSize = data.m_fFishMinSize;
        m_fFishMaxSize = data.m_fFishMaxSize;
        m_fFleeDistConst = data.m_fFleeDistConst;
        m_fFishMaxSizeNight = data.m_fFishMaxSizeNight;
        m_fFleeDistConstNight = data.m_fFleeDistConstNight;
        m_iRetryCashPrice = data.m_iRetryCashPrice;
        m_fMinGuildPoint = data.m_fMinGuildPoint;
        m_fMaxGuildPoint = data.m_fMaxGuildPoint;
        m_iMinGuildExp = data.m_iMinGuildExp;
        m_iMaxGuildExp = data.m_iMaxGuildExp;
        m_iMinGuildGold = data.m_iMinGuildGold;
        m_iMaxGuildGold = data.m_iMaxGuildGold;

        // LoadSecond has an empty body in this class, so this call leaves every copied value as it
        // is.
        LoadSecond();
    }

	#endregion

	#region Property
    /// <summary>
    /// Every property below follows the same pattern: the getter returns the wrapper's val and the
    /// setter replaces it, with no range or null check in between.
    /// </summary>
    public int m_iNO
    {
        get { return __iNO.val; }
        set { __iNO.val = value; }
    }

	public string m_strMapID
	{
		get { return __strMapID.val; }
		set { __strMapID.val = value; }
	}

	public string m_strFishID
	{
		get { return __strFishID.val; }
		set { __strFishID.val = value; }
	}

	/// <summary>
	/// Minimum and maximum sizes are stored exactly as read; nothing in this class checks that the
	/// minimum does not exceed the maximum.
	/// </summary>
	public float m_fFishMinSize
	{
		get { return __fFishMinSize.val; }
		set { __fFishMinSize.val = value; }
	}

	public float m_fFishMaxSize
	{
		get { return __fFishMaxSize.val; }
		set { __fFishMaxSize.val = value; }
	}

	public float m_fFleeDistConst
	{
		get { return __fFleeDistConst.val; }
		set { __fFleeDistConst.val = value; }
	}

	public float m_fFishMaxSizeNight
	{
		get { return __fFishMaxSizeNight.val; }
		set { __fFishMaxSizeNight.val = value; }
	}

	public float m_fFleeDistConstNight
	{
		get { return __fFleeDistConstNight.val; }
		set { __fFleeDistConstNight.val = value; }
	}

	public int m_iRetryCashPrice
	{
		get { return __iRetryCashPrice.val; }
		set { __iRetryCashPrice.val = value; }
	}

	public float m_fMinGuildPoint
	{
		get { return __fMinGuildPoint.val; }
		set { __fMinGuildPoint.val = value; }
	}

	public float m_fMaxGuildPoint
	{
		get { return __fMaxGuildPoint.val; }
		set { __fMaxGuildPoint.val = value; }
	}

	public int m_iMinGuildExp
	{
		get { return __iMinGuildExp.val; }
		set { __iMinGuildExp.val = value; }
	}

	public int m_iMaxGuildExp
	{
		get { return __iMaxGuildExp.val; }
		set { __iMaxGuildExp.val = value; }
	}

	public int m_iMinGuildGold
	{
		get { return __iMinGuildGold.val; }
		set { __iMinGuildGold.val = value; }
	}

	public int m_iMaxGuildGold
	{
		get { return __iMaxGuildGold.val; }
		set { __iMaxGuildGold.val = value; }
	}

    #endregion

    #region Method
    /// <summary>
    /// Empty body; the copy constructor calls it, while the two JSON constructors do not.
    /// </summary>
    public void LoadSecond()
    {

    }
    #endregion
}
