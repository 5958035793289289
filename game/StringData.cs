/*
 * Holds one localized text row: a lookup key and fourteen per-language text columns. Each is
 * stored in a BCryptString and exposed through a property over its val. Unlike the other table
 * rows in these files, every wrapper here is constructed with false; what that flag changes is
 * decided inside BCryptString. A row can be built from a Json Value, from a JSONReadOnly, or
 * copied from another row.
 */
using Json;
using UnityEngine;

public class StringData
{
	/// <summary>
	/// The row's lookup key, read from column m1.
	/// </summary>
	public string m_strKey
	{
		get { return __strKey.val; }
		set { __strKey.val = value; }
	}
	/// <summary>
	/// Column m2, the first of fourteen language columns that run in order through m15.
	/// </summary>
	public string m_strKO
	{
		get { return __strKO.val; }
		set { __strKO.val = value; }
	}
	
	public string m_strEN
	{
		get { return __strEN.val; }
		set { __strEN.val = value; }
	}
	
	/// <summary>
	/// ZhHant and ZhHans are separate columns, m4 and m5.
	/// </summary>
	public string m_strZhHant
	{
		get { return __strZhHant.val; }
		set { __strZhHant.val = value; }
	}
	
	public string m_strZhHans
	{
		get { return __strZhHans.val; }
		set { __strZhHans.val = value; }
	}
	
	public string m_strJP
	{
		get { return __strJP.val; }
		set { __strJP.val = value; }
	}
	
	public string m_strRU
	{
		get { return __strRU.val; }
		set { __strRU.val = value; }
	}
	
	public string m_strFR
	{
		get { return __strFR.val; }
		set { __strFR.val = value; }
	}
	
	public string m_strDE
	{
		get { return __strDE.val; }
		set { __strDE.val = value; }
	}
	
	public string m_strES
	{
		get { return __strES.val; }
		set { __strES.val = value; }
	}
	
	public string m_strPT
	{
		get { return __strPT.val; }
		set { __strPT.val = value; }
	}
	
	/// <summary>
	/// Column m12 is one of the language columns; the row key is m_strKey, not this property.
	/// </summary>
	public string m_strID
	{
		get { return __strID.val; }
		set { __strID.val = value; }
	}
	
	public string m_strMY
	{
		get { return __strMY.val; }
		set { __strMY.val = value; }
	}
	
	public string m_strVN
	{
		get { return __strVN.val; }
		set { __strVN.val = value; }
	}
	
	/// <summary>
	/// Column m15, the last column read.
	/// </summary>
	public string m_strTH
	{
		get { return __strTH.val; }
		set { __strTH.val = value; }
	}
	
	/// <summary>
	/// Fifteen wrappers, one per property, must all be created before any property is used.
	/// </summary>
	BCryptString __strKey;
	BCryptString __strKO;
	BCryptString __strEN;
	BCryptString __strZhHant;
	BCryptString __strZhHans;
	BCryptString __strJP;
	BCryptString __strRU;
	BCryptString __strFR;
	BCryptString __strDE;
	BCryptString __strES;
	BCryptString __strPT;
	BCryptString __strID;
	BCryptString __strMY;
	BCryptString __strVN;
	BCryptString __strTH;
	
    public StringData(Value value)
    {
        // Each wrapper is created before the setters below write into it, and all of them pass
        // false.
        __strKey = new BCryptString(false);
        __strKO = new BCryptString(false);
        __strEN = new BCryptString(false);
        __strZhHant = new BCryptString(false);
        __strZhHans = new BCryptString(false);
        __strJP = new BCryptString(false);
        __strRU = new BCryptString(false);
        __strFR = new BCryptString(false);
        __strDE = new BCryptString(false);
        __strES = new BCryptString(false);
        __strPT = new BCryptString(false);
        __strID = new BCryptString(false);
        __strMY = new BCryptString(false);
        __strVN = new BCryptString(false);
        __strTH = new BCryptString(false);
    
    	// Mapping: m1 key, then m2 to m15 in the order KO, EN, ZhHant, ZhHans, JP, RU, FR, DE, ES,
    	// PT, ID, MY, VN, TH.
    	m_strKey = value["m1"].asString();
		m_strKO = value["m2"].asString();
		m_strEN = value["m3"].asString();
		m_strZhHant = value["m4"].asString();
		m_strZhHans = value["m5"].asString();
		m_strJP = value["m6"].asString();
		m_strRU = value["m7"].asString();
		m_strFR = value["m8"].asString();
		m_strDE = value["m9"].asString();
		m_strES = value["m10"].asString();
		m_strPT = value["m11"].asString();
		m_strID = value["m12"].asString();
		m_strMY = value["m13"].asString();
		m_strVN = value["m14"].asString();
		m_strTH = value["m15"].asString();
	
    }


    /// <summary>
    /// Same fifteen wrappers and the same false flag as the Value constructor.
    /// </summary>
    public StringData(JSONReadOnly value)
    {
        __strKey = new BCryptString(false);
        __strKO = new BCryptString(false);
        __strEN = new BCryptString(false);
        __strZhHant = new BCryptString(false);
        __strZhHans = new BCryptString(false);
        __strJP = new BCryptString(false);
        __strRU = new BCryptString(false);
        __strFR = new BCryptString(false);
        __strDE = new BCryptString(false);
        __strES = new BCryptString(false);
        __strPT = new BCryptString(false);
        __strID = new BCryptString(false);
        __strMY = new BCryptString(false);
        __strVN = new BCryptString(false);
        __strTH = new BCryptString(false);
    
		// Same m1 to m15 mapping, read through the JSONReadOnly safe accessors. A new language
		// needs a column added to both parsers and to the copy constructor.
		m_strKey = value["m1"].safeStr;
		m_strKO = value["m2"].safeStr;
		m_strEN = value["m3"].safeStr;
		m_strZhHant = value["m4"].safeStr;
		m_strZhHans = value["m5"].safeStr;
		m_strJP = value["m6"].safeStr;
		m_strRU = value["m7"].safeStr;
		m_strFR = value["m8"].safeStr;
		m_strDE = value["m9"].safeStr;
		m_strES = value["m10"].safeStr;
		m_strPT = value["m11"].safeStr;
		m_strID = value["m12"].safeStr;
		m_strMY = value["m13"].safeStr;
		m_strVN = value["m14"].safeStr;
		m_strTH = value["m15"].safeStr;
	
    }

    /// <summary>
    /// The copy also passes false, so it matches rows loaded from data.
    /// </summary>
    public StringData(StringData data)
    {
		__strKey = new BCryptString(false);
        __strKO = new BCryptString(false);
        __strEN = new BCryptString(false);
        __strZhHant = new BCryptString(false);
        __strZhHans = new BCryptString(false);
        __strJP = new BCryptString(false);
        __strRU = new BCryptString(false);
        __strFR = new BCryptString(false);
        __strDE = new BCryptString(false);
        __strES = new BCryptString(false);
        __strPT = new BCryptString(false);
        __strID = new BCryptString(false);
        __strMY = new BCryptString(false);
        __strVN = new BCryptString(false);
        __strTH = new BCryptString(false);
    
        // Copies each value through the source's getters into this row's own wrappers.
        m_strKey = data.m_strKey;
		m_strKO = data.m_strKO;
		m_strEN = data.m_strEN;
		m_strZhHant = data.m_strZhHant;
		m_strZhHans = data.m_strZhHans;
		m_strJP = data.m_strJP;
		m_strRU = data.m_strRU;
		m_strFR = data.m_strFR;
		m_strDE = data.m_strDE;
		m_strES = data.m_strES;
		m_strPT = data.m_strPT;
		m_strID = data.m_strID;
		m_strMY = data.m_strMY;
		m_strVN = data.m_strVN;
		m_strTH = data.m_strTH;

        LoadSecond();
    }



    public void LoadSecond()
    {}
}
