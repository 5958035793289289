/*
 * Rod option values come from the rod option table in GameData, and pearl values come from the
 * jewellery option lookups, each matched by key and upgrade level. JewelleryOptionValue holds a
 * value that has already been resolved, together with its unit type. Compare sorts rod options by
 * ascending order.
 */
using System.Collections.Generic;
using UnityEngine;

public class RodOptionValue
{
    public string key;
    public int order;
    public int upgrade;
    
    /// <summary>
    /// This walks GameData.GetRodOption and uses the first row whose m_strKey matches the key,
    /// returning m_fBase plus m_fAdd for each upgrade level. For example, base 5, add 2 and upgrade
    /// 3 give 11. A key that matches no row gives 0.
    /// </summary>
    public float val
	{
		get
		{
			List<RodOptionData> data = GameData.GetRodOption();
			foreach( RodOptionData opData in data )
			{
				if ( this.key != opData.m_strKey ) continue;

				return opData.m_fBase + (opData.m_fAdd * this.upgrade);
			}
			return 0f;
		}
	}

    public float Pearl_val
    {
        get
        {
            return GameData.GetJewelleryOptionValue(this.key, this.upgrade);
        }
    }

    public JewelleryOptionValue.TYPE_VALUE Pearl_val_Type
    {
        get
        {
            return GameData.GetJewelleryOptionValueType(this.key, this.upgrade);
        }
    }


	public static int Compare(RodOptionValue a, RodOptionValue b)
	{
		if(a.order == b.order)
		{
			return 0;
		}
		if(a.order > b.order)
		{
			return 1;
		}
		return -1;
	}
}

public class JewelleryOptionValue
{
    public string key;
    public int order;
    public float val;
    public TYPE_VALUE eType;

    public enum TYPE_VALUE
    {
        NONE = 0,
        PERCENT,
        VALUE
    }

}
