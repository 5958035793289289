/*
 * Holds one rod option table row: a string key, base, add and ratio floats, and an order integer.
 * Each value sits in a BCrypt wrapper, and each property reads or writes that wrapper's val. A row
 * can be built from a Json Value, from a JSONReadOnly, or copied from another row.
 */
using Json;
using UnityEngine;

public class RodOptionData
{
    public string m_strKey
    {
        get { return __strKey.val; }
        set { __strKey.val = value; }
    }

    public float m_fBase
    {
        get { return __fBase.val; }
        set { __fBase.val = value; }
    }

    public float m_fAdd
    {
        get { return __fAdd.val; }
        set { __fAdd.val = value; }
    }

    public float m_fRatio
    {
        get { return __fRatio.val; }
        set { __fRatio.val = value; }
    }

    public int m_iOrder
    {
        get { return __iOrder.val; }
        set { __iOrder.val = value; }
    }

    BCryptString __strKey;
    BCryptFloat __fBase;
    BCryptFloat __fAdd;
    BCryptFloat __fRatio;
    BCryptInt __iOrder;

    public RodOptionData(Value value)
    {
        // The wrappers must exist before the property setters run, because each setter writes into
        // its wrapper. Reversing the order would dereference null.
        __strKey = new BCryptString(true);
        __fBase = new BCryptFloat(true);
        __fAdd = new BCryptFloat(true);
        __fRatio = new BCryptFloat(true);
        __iOrder = new BCryptInt(true);

        // Columns m1 to m5 map in order to key, base, add, ratio and order.
        m_strKey = value["m1"].asString();
        m_fBase = value["m2"].asFloat();
        m_fAdd = value["m3"].asFloat();
        m_fRatio = value["m4"].asFloat();
        m_iOrder = value["m5"].asInt();
    }

    public RodOptionData(JSONReadOnly value)
    {
        __strKey = new BCryptString(true);
        __fBase = new BCryptFloat(true);
        __fAdd = new BCryptFloat(true);
        __fRatio = new BCryptFloat(true);
        __iOrder = new BCryptInt(true);

        // Reads the same m1 to m5 mapping through the safe accessors of JSONReadOnly.
        m_strKey = value["m1"].safeStr;
        m_fBase = value["m2"].safeFloat;
        m_fAdd = value["m3"].safeFloat;
        m_fRatio = value["m4"].safeFloat;
        m_iOrder = value["m5"].safeInt;
    }

    public RodOptionData(RodOptionData data)
    {
        __strKey = new BCryptString(true);
        __fBase = new BCryptFloat(true);
        __fAdd = new BCryptFloat(true);
        __fRatio = new BCryptFloat(true);
        __iOrder = new BCryptInt(true);

        // The copy reads through the source's getters into freshly created wrappers, so the two
        // rows do not share wrapper objects.
        m_strKey = data.m_strKey;
        m_fBase = data.m_fBase;
        m_fAdd = data.m_fAdd;
        m_fRatio = data.m_fRatio;
        m_iOrder = data.m_iOrder;

        LoadSecond();
    }



    public void LoadSecond()
    {}
}
