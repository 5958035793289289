/*
 * Holds one row of the second jewellery probability table: an integer index and three floats, each
 * wrapped behind a property. Its fields, keys and constructors match JewelleryProbability01Data
 * exactly. The two are separate types, so one cannot be passed where the other is expected.
 */
using UnityEngine;

public class JewelleryProbability02Data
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
	public JewelleryProbability02Data(Json.Value value)
	{
		__iIndex = new BCryptInt(true);
		__fDamagePercent = new BCryptFloat(true);
		__fPercent = new BCryptFloat(true);
		__fDamage = new BCryptFloat(true);

		// Key m1 fills the int index. Keys m2 to m4 fill the three floats in declaration order,
		// for example {"m2":1.5} sets m_fDamagePercent to 1.5.
		m_iIndex = value["m1"].asInt();
		m_fDamagePercent = value["m2"].asFloat();
		m_fPercent = value["m3"].asFloat();
		m_fDamage = value["m4"].asFloat();
	}

	public JewelleryProbability02Data(JSONReadOnly value)
	{
		__iIndex = new BCryptInt(true);
		__fDamagePercent = new BCryptFloat(true);
		__fPercent = new BCryptFloat(true);
		__fDamage = new BCryptFloat(true);

		// Same key-to-field mapping, read through safeInt and safeFloat.
		m_iIndex = value["m1"].safeInt;
		m_fDamagePercent = value["m2"].safeFloat;
		m_fPercent = value["m3"].safeFloat;
		m_fDamage = value["m4"].safeFloat;
	}

	/// <summary>
	/// Copy Constructor
	/// </summary>
	public JewelleryProbability02Data(JewelleryProbability02Data data)
	{
		__iIndex = new BCryptInt(true);
		__fDamagePercent = new BCryptFloat(true);
		__fPercent = new BCryptFloat(true);
		__fDamage = new BCryptFloat(true);

		// Each value passes through the getters into this object's own wrappers. A null data fails
		// on this first read.
		this.m_iIndex = data.m_iIndex;
		this.m_fDamagePercent = data.m_fDamagePercent;
		this.m_fPercent = data.m_fPercent;
		this.m_fDamage = data.m_fDamage;
		LoadSecond();
	}

	/// <summary>
	/// Empty; the copy constructor calls it as its last step.
	/// </summary>
	public void LoadSecond()
	{

	}
}
