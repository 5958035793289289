/*
 * Holds one jewellery experience record: a grade, an experience amount, three ID strings and a
 * socket item integer. Each value lives in a wrapper object and is exposed through an int or
 * string property that reads and writes the wrapper's val. One constructor fills the record from a
 * Json.Value using asInt and asString. Another fills it from a JSONReadOnly using safeInt and
 * safeStr, reading the same keys m1 to m6 in the same order. A third copies an existing instance.
 */
using UnityEngine;

public class JewelleryExpData
{
#region SPECIAL_VARIABLE
	/// <summary>
	/// Each private wrapper pairs with the public property after it. That property's getter and
	/// setter only forward to the wrapper's val.
	/// </summary>
	private BCryptInt __iGrade;
	public int m_iGrade{ get{return __iGrade.val;} set{__iGrade.val = value;} }
	private BCryptInt __iJewellery_Exp;
	public int m_iJewellery_Exp{ get{return __iJewellery_Exp.val;} set{__iJewellery_Exp.val = value;} }
	private BCryptString __strEmera_ID;
	public string m_strEmera_ID{ get{return __strEmera_ID.val;} set{__strEmera_ID.val = value;} }
	private BCryptString __strAqua_ID;
	public string m_strAqua_ID{ get{return __strAqua_ID.val;} set{__strAqua_ID.val = value;} }
	private BCryptString __strDiam_ID;
	public string m_strDiam_ID{ get{return __strDiam_ID.val;} set{__strDiam_ID.val = value;} }
	private BCryptInt __iUse_Socketitem;
	public int m_iUse_Socketitem{ get{return __iUse_Socketitem.val;} set{__iUse_Socketitem.val = value;} }
#endregion
	public JewelleryExpData(Json.Value value)
	{
		// Every wrapper is created before any property is assigned, because the assignments below
		// go through the properties and so through these wrappers.
		__iGrade = new BCryptInt(true);
		__iJewellery_Exp = new BCryptInt(true);
		__strEmera_ID = new BCryptString(true);
		__strAqua_ID = new BCryptString(true);
		__strDiam_ID = new BCryptString(true);
		__iUse_Socketitem = new BCryptInt(true);

		// Keys map to fields in declaration order. A record {"m1":3,"m2":120} gives m_iGrade 3 and
		// m_iJewellery_Exp 120. Keys m3 to m5 fill the three ID strings and m6 fills
		// m_iUse_Socketitem.
		m_iGrade = value["m1"].asInt();
		m_iJewellery_Exp = value["m2"].asInt();
		m_strEmera_ID = value["m3"].asString();
		m_strAqua_ID = value["m4"].asString();
		m_strDiam_ID = value["m5"].asString();
		m_iUse_Socketitem = value["m6"].asInt();
	}

	public JewelleryExpData(JSONReadOnly value)
	{
		__iGrade = new BCryptInt(true);
		__iJewellery_Exp = new BCryptInt(true);
		__strEmera_ID = new BCryptString(true);
		__strAqua_ID = new BCryptString(true);
		__strDiam_ID = new BCryptString(true);
		__iUse_Socketitem = new BCryptInt(true);

		m_iGrade = value["m1"].safeInt;
		m_iJewellery_Exp = value["m2"].safeInt;
		m_strEmera_ID = value["m3"].safeStr;
		m_strAqua_ID = value["m4"].safeStr;
		m_strDiam_ID = value["m5"].safeStr;
		m_iUse_Socketitem = value["m6"].safeInt;
	}

	/// <summary>
	/// Copy Constructor
	/// </summary>
	public JewelleryExpData(JewelleryExpData data)
	{
		__iGrade = new BCryptInt(true);
		__iJewellery_Exp = new BCryptInt(true);
		__strEmera_ID = new BCryptString(true);
		__strAqua_ID = new BCryptString(true);
		__strDiam_ID = new BCryptString(true);
		__iUse_Socketitem = new BCryptInt(true);

		// Values are read through the source's getters and written into this object's new
		// wrappers, so the copy shares no wrapper with data. A null data throws
		// NullReferenceException on this first read.
		this.m_iGrade = data.m_iGrade;
		this.m_iJewellery_Exp = data.m_iJewellery_Exp;
		this.m_strEmera_ID = data.m_strEmera_ID;
		this.m_strAqua_ID = data.m_strAqua_ID;
		this.m_strDiam_ID = data.m_strDiam_ID;
		this.m_iUse_Socketitem = data.m_iUse_Socketitem;
		LoadSecond();
	}

	/// <summary>
	/// Has no statements. The copy constructor calls it last, but neither JSON constructor does.
	/// </summary>
	public void LoadSecond()
	{

	}
}
