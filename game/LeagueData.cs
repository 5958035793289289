/*
 * Holds one league entry: numeric ID and type, a name, large and small icon strings, a grade
 * number and a grade name. Every value sits in a wrapper that the matching property reads and
 * writes through val. It can be filled from a Json.Value with asInt and asString, or from a
 * JSONReadOnly with safeInt and safeStr. Both read keys m1 to m7 in field order, and a third
 * constructor copies another instance.
 */
using UnityEngine;

public class LeagueData
{
#region SPECIAL_VARIABLE
	private BCryptInt __iID;
	public int m_iID{ get{return __iID.val;} set{__iID.val = value;} }
	private BCryptInt __iType;
	public int m_iType{ get{return __iType.val;} set{__iType.val = value;} }
	private BCryptString __strName;
	public string m_strName{ get{return __strName.val;} set{__strName.val = value;} }
	private BCryptString __strIconLarge;
	public string m_strIconLarge{ get{return __strIconLarge.val;} set{__strIconLarge.val = value;} }
	private BCryptString __strIconSmall;
	public string m_strIconSmall{ get{return __strIconSmall.val;} set{__strIconSmall.val = value;} }
	private BCryptInt __iGrade;
	public int m_iGrade{ get{return __iGrade.val;} set{__iGrade.val = value;} }
	private BCryptString __strGradeName;
	public string m_strGradeName{ get{return __strGradeName.val;} set{__strGradeName.val = value;} }
#endregion
	public LeagueData(Json.Value value)
	{
		// All seven wrappers are built before the first property assignment, because every setter
		// forwards to its wrapper.
		__iID = new BCryptInt(true);
		__iType = new BCryptInt(true);
		__strName = new BCryptString(true);
		__strIconLarge = new BCryptString(true);
		__strIconSmall = new BCryptString(true);
		__iGrade = new BCryptInt(true);
		__strGradeName = new BCryptString(true);

		// Mapping follows declaration order. {"m1":10,"m2":1,"m6":3} yields m_iID 10, m_iType 1
		// and m_iGrade 3, with m3, m4, m5 and m7 giving the name, the two icon strings and the
		// grade name.
		m_iID = value["m1"].asInt();
		m_iType = value["m2"].asInt();
		m_strName = value["m3"].asString();
		m_strIconLarge = value["m4"].asString();
		m_strIconSmall = value["m5"].asString();
		m_iGrade = value["m6"].asInt();
		m_strGradeName = value["m7"].asString();
	}

	public LeagueData(JSONReadOnly value)
	{
		__iID = new BCryptInt(true);
		__iType = new BCryptInt(true);
		__strName = new BCryptString(true);
		__strIconLarge = new BCryptString(true);
		__strIconSmall = new BCryptString(true);
		__iGrade = new BCryptInt(true);
		__strGradeName = new BCryptString(true);

		// Must stay in step with the Json.Value constructor: the same keys feed the same fields
		// here.
		m_iID = value["m1"].safeInt;
		m_iType = value["m2"].safeInt;
		m_strName = value["m3"].safeStr;
		m_strIconLarge = value["m4"].safeStr;
		m_strIconSmall = value["m5"].safeStr;
		m_iGrade = value["m6"].safeInt;
		m_strGradeName = value["m7"].safeStr;
	}

	/// <summary>
	/// Copy Constructor
	/// </summary>
	public LeagueData(LeagueData data)
	{
		__iID = new BCryptInt(true);
		__iType = new BCryptInt(true);
		__strName = new BCryptString(true);
		__strIconLarge = new BCryptString(true);
		__strIconSmall = new BCryptString(true);
		__iGrade = new BCryptInt(true);
		__strGradeName = new BCryptString(true);

		// Reads each value from data through its getter and stores it in this object's own new
		// wrapper, so later changes to either instance stay separate.
		this.m_iID = data.m_iID;
		this.m_iType = data.m_iType;
		this.m_strName = data.m_strName;
		this.m_strIconLarge = data.m_strIconLarge;
		this.m_strIconSmall = data.m_strIconSmall;
		this.m_iGrade = data.m_iGrade;
		this.m_strGradeName = data.m_strGradeName;
		LoadSecond();
	}

	/// <summary>
	/// No statements; reached only from the copy constructor.
	/// </summary>
	public void LoadSecond()
	{

	}
}
