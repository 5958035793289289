/*
 * Holds one row of the first jewellery probability table: an integer index and three floats, each
 * in a wrapper behind a property. It is built from a Json.Value or a JSONReadOnly (keys m1 to m4),
 * or copied from another instance. It has the same layout as JewelleryProbability02Data.
 */
using UnityEngine;

public class JewelleryProbability01Data
{
#region SPECIAL_VARIABLE
	private BCryptInt __iIndex;
	public int m_iIndex{ get{return __iIndex.val;} set{__iIndex.val = value;} }
	private BCryptFloat __fDamagePercent;
	public float m_fDamagePercent{ get{return __fDamagePercent.val;} set{__fDamagePercent.val = value;} }
	private BCryptFloat __fPercent;
	public float m_fPercent{ get{return __fPercent.val;} set{__fPercent.val = value;} }
	private BCryptFloat __fDamage;
	public float m_fDamage{ get{return __fDamage.val;} set{__fDamage.val = value;} }
#endregion
	public JewelleryProbability01Data(Json.Value value)
	{
		__iIndex = new BCryptInt(true);
		__fDamagePercent = new BCryptFloat(true);
		__fPercent = new BCryptFloat(true);
		__fDamage = new BCryptFloat(true);

		// m1 is read as an int. m2, m3 and m4 are read as floats into m_fDamagePercent, m_fPercent
		// and m_fDamage, so {"m1":2,"m3":0.5} gives index 2 and m_fPercent 0.5.
		m_iIndex = value["m1"].asInt();
		m_fDamagePercent = value["m2"].asFloat();
		m_fPercent = value["m3"].asFloat();
		m_fDamage = value["m4"].asFloat();
	}

	public JewelleryProbability01Data(JSONReadOnly value)
	{
		__iIndex = new BCryptInt(true);
		__fDamagePercent = new BCryptFloat(true);
		__fPercent = new BCryptFloat(true);
		__fDamage = new BCryptFloat(true);

		// Reads the same keys as the Json.Value constructor, but through safeInt and safeFloat.
		m_iIndex = value["m1"].safeInt;
		m_fDamagePercent = value["m2"].safeFloat;
		m_fPercent = value["m3"].safeFloat;
		m_fDamage = value["m4"].safeFloat;
	}

	/// <summary>
	/// Copy Constructor
	/// </summary>
	public JewelleryProbability01Data(JewelleryProbability01Data data)
	{
		__iIndex = new BCryptInt(true);
		__fDamagePercent = new BCryptFloat(true);
		__fPercent = new BCryptFloat(true);
		__fDamage = new BCryptFloat(true);

		// Copies values, not wrappers: each value leaves the source through its getter and lands
		// in a wrapper made just above.
		this.m_iIndex = data.m_iIndex;
		this.m_fDamagePercent = data.m_fDamagePercent;
		this.m_fPercent = data.m_fPercent;
		this.m_fDamage = data.m_fDamage;
		LoadSecond();
	}

	/// <summary>
	/// Has no statements; called only from the copy constructor.
	/// </summary>
	public void LoadSecond()
	{

	}
}
