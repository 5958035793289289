/*
 * Holds one social feed table row: an ID, a category, a condition, a perform target and an integer
 * parameter for that target. Each value lives in a BCrypt wrapper behind a property over its val.
 * The row is built from a Json Value or a JSONReadOnly, or copied from another row.
 */
using Json;
using UnityEngine;

public class SocialFeed
{
	public string m_strID
	{
		get { return __strID.val; }
		set { __strID.val = value; }
	}
	public string m_strCategory
	{
		get { return __strCategory.val; }
		set { __strCategory.val = value; }
	}
	
	public string m_strCondition
	{
		get { return __strCondition.val; }
		set { __strCondition.val = value; }
	}
	
	public string m_strPerformTarget
	{
		get { return __strPerformTarget.val; }
		set { __strPerformTarget.val = value; }
	}
	
	/// <summary>
	/// The only integer field, read from column m7.
	/// </summary>
	public int m_iPerformTargetParam
	{
		get { return __iPerformTargetParam.val; }
		set { __iPerformTargetParam.val = value; }
	}
	
	BCryptString __strID;
	BCryptString __strCategory;
	BCryptString __strCondition;
	BCryptString __strPerformTarget;
	BCryptInt __iPerformTargetParam;
	
    public SocialFeed(Value value)
    {
        // The wrappers are created before any property is set, because each setter writes into its
        // wrapper.
        __strID = new BCryptString(true);
        __strCategory = new BCryptString(true);
        __strCondition = new BCryptString(true);
        __strPerformTarget = new BCryptString(true);
        __iPerformTargetParam = new BCryptInt(true);
    
    	// Column mapping: m1 ID, m4 category, m5 condition, m6 perform target, m7 parameter. Keys
    	// m2 and m3 are not read.
    	m_strID = value["m1"].asString();
		m_strCategory = value["m4"].asString();
		m_strCondition = value["m5"].asString();
		m_strPerformTarget = value["m6"].asString();
		m_iPerformTargetParam = value["m7"].asInt();
	
    }


    public SocialFeed(JSONReadOnly value)
    {
        __strID = new BCryptString(true);
        __strCategory = new BCryptString(true);
        __strCondition = new BCryptString(true);
        __strPerformTarget = new BCryptString(true);
        __iPerformTargetParam = new BCryptInt(true);
    
		// Uses the same mapping as the Value constructor through the JSONReadOnly safe accessors.
		// Keep the two in step.
		m_strID = value["m1"].safeStr;
		m_strCategory = value["m4"].safeStr;
		m_strCondition = value["m5"].safeStr;
		m_strPerformTarget = value["m6"].safeStr;
		m_iPerformTargetParam = value["m7"].safeInt;
	
    }

    /// <summary>
    /// The copy gets its own wrappers, filled from the source's getters.
    /// </summary>
    public SocialFeed(SocialFeed data)
    {
		__strID = new BCryptString(true);
        __strCategory = new BCryptString(true);
        __strCondition = new BCryptString(true);
        __strPerformTarget = new BCryptString(true);
        __iPerformTargetParam = new BCryptInt(true);
    
        m_strID = data.m_strID;
		m_strCategory = data.m_strCategory;
		m_strCondition = data.m_strCondition;
		m_strPerformTarget = data.m_strPerformTarget;
		m_iPerformTargetParam = data.m_iPerformTargetParam;

        LoadSecond();
    }



    public void LoadSecond()
    {}
}
