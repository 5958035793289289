/*
 * Holds a small record of an index string, a percent and a value, each kept in its own
 * BCryptString or BCryptInt wrapper and exposed through a property that reads or writes the
 * wrapper's val. Each constructor creates the three wrappers, then fills them from m1 to m3 of a
 * Json.Value or JSONReadOnly, or from another instance.
 */
using UnityEngine;

public class RandomJewelleryData
{
    #region Key
    private BCryptString __strIndex;
    private BCryptInt __iPercent;
    private BCryptInt __iValue;

    #endregion

    #region Construtor
	public RandomJewelleryData(Json.Value value)
    {
        __strIndex = new BCryptString(true);
        __iPercent = new BCryptInt(true);
        __iValue = new BCryptInt(true);
        m_strIndex = value["m1"].asString();
        m_iPercent = value["m2"].asInt();
        m_iValue = value["m3"].asInt();
    }

    public RandomJewelleryData(JSONReadOnly value)
    {
        __strIndex = new BCryptString(true);
        __iPercent = new BCryptInt(true);
        __iValue = new BCryptInt(true);
        m_strIndex = value["m1"].safeStr;
        m_iPercent = value["m2"].safeInt;
        m_iValue = value["m3"].safeInt;
    }

	public RandomJewelleryData(RandomJewelleryData data)
	{
        __strIndex = new BCryptString(true);
        __iPercent = new BCryptInt(true);
        __iValue = new BCryptInt(true);
        m_strIndex = data.m_strIndex;
        m_iPercent = data.m_iPercent;
        m_iValue = data.m_iValue;
        
        // LoadSecond is empty in this class, so this call leaves the copied values unchanged.
        LoadSecond();
	}

    #endregion

    #region Property
    public string m_strIndex
    {
        get { return __strIndex.val; }
        set { __strIndex.val = value; }
    }

    public int m_iPercent
    {
        get { return __iPercent.val; }
        set { __iPercent.val = value; }
    }

    public int m_iValue
    {
        get { return __iValue.val; }
        set { __iValue.val = value; }
    }
    #endregion

    #region Method
    public void LoadSecond()
    {
    }
    #endregion
}
