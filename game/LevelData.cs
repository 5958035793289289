/*
 * Holds one level row: the level number, the experience needed to reach the next level and to
 * reach this one, a discount item ID and rate, and two per-level floats. It mixes int, string and
 * float wrappers, each exposed through a property that forwards to val. The Json.Value and
 * JSONReadOnly constructors both read keys m1 to m7. The copy constructor rebuilds every wrapper
 * from another instance.
 */
using UnityEngine;

public class LevelData
{
#region SPECIAL_VARIABLE
	private BCryptInt __iLevel;
	public int m_iLevel{ get{return __iLevel.val;} set{__iLevel.val = value;} }
	private BCryptInt __iNeedExpToNextLv;
	public int m_iNeedExpToNextLv{ get{return __iNeedExpToNextLv.val;} set{__iNeedExpToNextLv.val = value;} }
	private BCryptString __strDiscountItemID;
	public string m_strDiscountItemID{ get{return __strDiscountItemID.val;} set{__strDiscountItemID.val = value;} }
	private BCryptFloat __fDiscountRate;
	public float m_fDiscountRate{ get{return __fDiscountRate.val;} set{__fDiscountRate.val = value;} }
	private BCryptInt __iNeedExpToThisLv;
	public int m_iNeedExpToThisLv{ get{return __iNeedExpToThisLv.val;} set{__iNeedExpToThisLv.val = value;} }
	private BCryptFloat __fLvDamage;
	public float m_fLvDamage{ get{return __fLvDamage.val;} set{__fLvDamage.val = value;} }
	private BCryptFloat __fLvLineLength;
	public float m_fLvLineLength{ get{return __fLvLineLength.val;} set{__fLvLineLength.val = value;} }
#endregion
	public LevelData(Json.Value value)
	{
		// Wrappers are made first because every property assignment that follows writes through
		// one of them.
		__iLevel = new BCryptInt(true);
		__iNeedExpToNextLv = new BCryptInt(true);
		__strDiscountItemID = new BCryptString(true);
		__fDiscountRate = new BCryptFloat(true);
		__iNeedExpToThisLv = new BCryptInt(true);
		__fLvDamage = new BCryptFloat(true);
		__fLvLineLength = new BCryptFloat(true);

		// Keys follow field order, so {"m1":5,"m2":300,"m5":200} gives m_iLevel 5,
		// m_iNeedExpToNextLv 300 and m_iNeedExpToThisLv 200.
		m_iLevel = value["m1"].asInt();
		m_iNeedExpToNextLv = value["m2"].asInt();
		m_strDiscountItemID = value["m3"].asString();
		// m4 is read as a float. The two experience fields (m2 and m5) are read independently, and
		// nothing here derives one from the other.
		m_fDiscountRate = value["m4"].asFloat();
		m_iNeedExpToThisLv = value["m5"].asInt();
		m_fLvDamage = value["m6"].asFloat();
		m_fLvLineLength = value["m7"].asFloat();
	}

	public LevelData(JSONReadOnly value)
	{
		__iLevel = new BCryptInt(true);
		__iNeedExpToNextLv = new BCryptInt(true);
		__strDiscountItemID = new BCryptString(true);
		__fDiscountRate = new BCryptFloat(true);
		__iNeedExpToThisLv = new BCryptInt(true);
		__fLvDamage = new BCryptFloat(true);
		__fLvLineLength = new BCryptFloat(true);

		// Same seven keys, read through safeInt, safeStr and safeFloat in place of asInt, asString
		// and asFloat.
		m_iLevel = value["m1"].safeInt;
		m_iNeedExpToNextLv = value["m2"].safeInt;
		m_strDiscountItemID = value["m3"].safeStr;
		m_fDiscountRate = value["m4"].safeFloat;
		m_iNeedExpToThisLv = value["m5"].safeInt;
		m_fLvDamage = value["m6"].safeFloat;
		m_fLvLineLength = value["m7"].safeFloat;
	}

	/// <summary>
	/// Copy Constructor
	/// </summary>
	public LevelData(LevelData data)
	{
		__iLevel = new BCryptInt(true);
		__iNeedExpToNextLv = new BCryptInt(true);
		__strDiscountItemID = new BCryptString(true);
		__fDiscountRate = new BCryptFloat(true);
		__iNeedExpToThisLv = new BCryptInt(true);
		__fLvDamage = new BCryptFloat(true);
		__fLvLineLength = new BCryptFloat(true);

		// Copies values through the getters into wrappers created just above, so the new object
		// shares no wrapper with data.
		this.m_iLevel = data.m_iLevel;
		this.m_iNeedExpToNextLv = data.m_iNeedExpToNextLv;
		this.m_strDiscountItemID = data.m_strDiscountItemID;
		this.m_fDiscountRate = data.m_fDiscountRate;
		this.m_iNeedExpToThisLv = data.m_iNeedExpToThisLv;
		this.m_fLvDamage = data.m_fLvDamage;
		this.m_fLvLineLength = data.m_fLvLineLength;
		LoadSecond();
	}

	/// <summary>
	/// Has no statements; the copy constructor calls it last.
	/// </summary>
	public void LoadSecond()
	{

	}
}
