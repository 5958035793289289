/*
 * Holds one upgrade step row: an integer step with bonus damage and bonus price floats. Each value
 * sits in a BCrypt wrapper behind a property, and the row is loaded from a Json Value or a
 * JSONReadOnly, or copied from another row.
 */
using Json;
using UnityEngine;

public class UpgradeData
{
	public int m_iStep
	{
		get { return __iStep.val; }
		set { __iStep.val = value; }
	}
	public float m_fBonusDamage
	{
		get { return __fBonusDamage.val; }
		set { __fBonusDamage.val = value; }
	}
	
	public float m_fBonusPrice
	{
		get { return __fBonusPrice.val; }
		set { __fBonusPrice.val = value; }
	}
	
	BCryptInt __iStep;
	BCryptFloat __fBonusDamage;
	BCryptFloat __fBonusPrice;
	
    public UpgradeData(Value value)
    {
        // The wrappers must exist before the setters below write into them.
        __iStep = new BCryptInt(true);
        __fBonusDamage = new BCryptFloat(true);
        __fBonusPrice = new BCryptFloat(true);
    
    	// Columns m1, m2 and m3 map to step, bonus damage and bonus price.
    	m_iStep = value["m1"].asInt();
		m_fBonusDamage = value["m2"].asFloat();
		m_fBonusPrice = value["m3"].asFloat();
	
    }


    public UpgradeData(JSONReadOnly value)
    {
        __iStep = new BCryptInt(true);
        __fBonusDamage = new BCryptFloat(true);
        __fBonusPrice = new BCryptFloat(true);
    
		// Same mapping, read through the JSONReadOnly safe accessors.
		m_iStep = value["m1"].safeInt;
		m_fBonusDamage = value["m2"].safeFloat;
		m_fBonusPrice = value["m3"].safeFloat;
	
    }

    public UpgradeData(UpgradeData data)
    {
		__iStep = new BCryptInt(true);
        __fBonusDamage = new BCryptFloat(true);
        __fBonusPrice = new BCryptFloat(true);
    
        // The copy fills its own new wrappers from the source's getters.
        m_iStep = data.m_iStep;
		m_fBonusDamage = data.m_fBonusDamage;
		m_fBonusPrice = data.m_fBonusPrice;

        LoadSecond();
    }



    public void LoadSecond()
	{}
}
