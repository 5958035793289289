/*
 * Holds one skill practice table row: an int index and string or float fields for category, NPC,
 * result text and style, fish, flee distance, and the rod, reel, line and lure to use. Every value
 * is kept in a BCrypt wrapper and exposed through a property over that wrapper's val. There are
 * three constructors: one from a Json Value, one from a JSONReadOnly, and a copy constructor. Each
 * constructor creates all thirteen wrappers before assigning any property.
 */
using Json;
using UnityEngine;

public class SkillPracticeData
{
	/// <summary>
	/// Read from column m1 as an integer.
	/// </summary>
	public int m_iIndex
	{
		get { return __iIndex.val; }
		set { __iIndex.val = value; }
	}
	public string m_strCategory
	{
		get { return __strCategory.val; }
		set { __strCategory.val = value; }
	}
	
	public string m_strNPCId
	{
		get { return __strNPCId.val; }
		set { __strNPCId.val = value; }
	}
	
	public string m_strResultTitle
	{
		get { return __strResultTitle.val; }
		set { __strResultTitle.val = value; }
	}
	
	
	
	/// <summary>
	/// Read from column m6; column m5 is read by none of the constructors.
	/// </summary>
	public string m_strFail
	{
		get { return __strFail.val; }
		set { __strFail.val = value; }
	}
	
	public string m_strResultStyle
	{
		get { return __strResultStyle.val; }
		set { __strResultStyle.val = value; }
	}
	
	
	public string m_strFishIndex
	{
		get { return __strFishIndex.val; }
		set { __strFishIndex.val = value; }
	}
	
	/// <summary>
	/// Both float fields come from columns m9 and m10.
	/// </summary>
	public float m_fFishSize
	{
		get { return __fFishSize.val; }
		set { __fFishSize.val = value; }
	}
	
	public float m_fFleeDistConst
	{
		get { return __fFleeDistConst.val; }
		set { __fFleeDistConst.val = value; }
	}
	
	/// <summary>
	/// The four equipment strings come from columns m11 to m14, in the order rod, reel, line, lure.
	/// </summary>
	public string m_strRod
	{
		get { return __strRod.val; }
		set { __strRod.val = value; }
	}
	
	public string m_strReel
	{
		get { return __strReel.val; }
		set { __strReel.val = value; }
	}
	
	public string m_strLine
	{
		get { return __strLine.val; }
		set { __strLine.val = value; }
	}
	
	public string m_strLure
	{
		get { return __strLure.val; }
		set { __strLure.val = value; }
	}
	
	/// <summary>
	/// One wrapper per property. Each must be assigned before its property is used, or the getter
	/// and setter dereference null.
	/// </summary>
	BCryptInt __iIndex;
	BCryptString __strCategory;
	BCryptString __strNPCId;
	BCryptString __strResultTitle;
	BCryptString __strFail;
	BCryptString __strResultStyle;
	BCryptString __strFishIndex;
	BCryptFloat __fFishSize;
	BCryptFloat __fFleeDistConst;
	BCryptString __strRod;
	BCryptString __strReel;
	BCryptString __strLine;
	BCryptString __strLure;
	
    public SkillPracticeData(Value value)
    {
        // Every wrapper is created first because the property setters below write into them.
        __iIndex = new BCryptInt(true);
        __strCategory = new BCryptString(true);
        __strNPCId = new BCryptString(true);
        __strResultTitle = new BCryptString(true);
        __strFail = new BCryptString(true);
        __strResultStyle = new BCryptString(true);
        __strFishIndex = new BCryptString(true);
        __fFishSize = new BCryptFloat(true);
        __fFleeDistConst = new BCryptFloat(true);
        __strRod = new BCryptString(true);
        __strReel = new BCryptString(true);
        __strLine = new BCryptString(true);
        __strLure = new BCryptString(true);
    
    	// Mapping: m1 index, m2 category, m3 NPC, m4 result title, m6 fail, m7 result style, m8
    	// fish index, m9 size, m10 flee constant, m11 to m14 equipment. Key m5 is skipped.
    	m_iIndex = value["m1"].asInt();
		m_strCategory = value["m2"].asString();
		m_strNPCId = value["m3"].asString();
		m_strResultTitle = value["m4"].asString();
		m_strFail = value["m6"].asString();
		m_strResultStyle = value["m7"].asString();
		m_strFishIndex = value["m8"].asString();
		m_fFishSize = value["m9"].asFloat();
		m_fFleeDistConst = value["m10"].asFloat();
		m_strRod = value["m11"].asString();
		m_strReel = value["m12"].asString();
		m_strLine = value["m13"].asString();
		m_strLure = value["m14"].asString();
	
    }


    /// <summary>
    /// Same column mapping as the Value constructor, read through the JSONReadOnly safe accessors.
    /// </summary>
    public SkillPracticeData(JSONReadOnly value)
    {
        __iIndex = new BCryptInt(true);
        __strCategory = new BCryptString(true);
        __strNPCId = new BCryptString(true);
        __strResultTitle = new BCryptString(true);
        __strFail = new BCryptString(true);
        __strResultStyle = new BCryptString(true);
        __strFishIndex = new BCryptString(true);
        __fFishSize = new BCryptFloat(true);
        __fFleeDistConst = new BCryptFloat(true);
        __strRod = new BCryptString(true);
        __strReel = new BCryptString(true);
        __strLine = new BCryptString(true);
        __strLure = new BCryptString(true);
    
		// The key-to-field mapping must stay identical to the Value constructor, or rows loaded by
		// the two paths would differ.
		m_iIndex = value["m1"].safeInt;
		m_strCategory = value["m2"].safeStr;
		m_strNPCId = value["m3"].safeStr;
		m_strResultTitle = value["m4"].safeStr;
		m_strFail = value["m6"].safeStr;
		m_strResultStyle = value["m7"].safeStr;
		m_strFishIndex = value["m8"].safeStr;
		m_fFishSize = value["m9"].safeFloat;
		m_fFleeDistConst = value["m10"].safeFloat;
		m_strRod = value["m11"].safeStr;
		m_strReel = value["m12"].safeStr;
		m_strLine = value["m13"].safeStr;
		m_strLure = value["m14"].safeStr;
	
    }

    /// <summary>
    /// Builds new wrappers and copies each property value, so the copy does not share wrappers with
    /// the source.
    /// </summary>
    public SkillPracticeData(SkillPracticeData data)
    {
		__iIndex = new BCryptInt(true);
        __strCategory = new BCryptString(true);
        __strNPCId = new BCryptString(true);
        __strResultTitle = new BCryptString(true);
        __strFail = new BCryptString(true);
        __strResultStyle = new BCryptString(true);
        __strFishIndex = new BCryptString(true);
        __fFishSize = new BCryptFloat(true);
        __fFleeDistConst = new BCryptFloat(true);
        __strRod = new BCryptString(true);
        __strReel = new BCryptString(true);
        __strLine = new BCryptString(true);
        __strLure = new BCryptString(true);
    
        // Values pass through the source's getters and this row's setters, one field at a time.
        m_iIndex = data.m_iIndex;
		m_strCategory = data.m_strCategory;
		m_strNPCId = data.m_strNPCId;
		m_strResultTitle = data.m_strResultTitle;
		m_strFail = data.m_strFail;
		m_strResultStyle = data.m_strResultStyle;
		m_strFishIndex = data.m_strFishIndex;
		m_fFishSize = data.m_fFishSize;
		m_fFleeDistConst = data.m_fFleeDistConst;
		m_strRod = data.m_strRod;
		m_strReel = data.m_strReel;
		m_strLine = data.m_strLine;
		m_strLure = data.m_strLure;

        LoadSecond();
    }



    public void LoadSecond()
    {}
}
