/*
 * Holds a record made of an ID and ten fish ID slots, each string kept in its own BCryptString
 * wrapper and exposed through a property that reads or writes the wrapper's val. Each of the three
 * constructors creates all eleven wrappers first and then fills them through the properties, from
 * a Json.Value, from a JSONReadOnly or from another MissionData. Only the copy constructor ends by
 * calling LoadSecond, which is empty here. The slots are independent fields, not a collection, so
 * code that loops over them has to name each one.
 */
using UnityEngine;

public class MissionData
{
	#region Key
	/// <summary>
	/// Each wrapper is null until a constructor creates it, and the matching property dereferences
	/// it, so the property cannot be used before that.
	/// </summary>
	private BCryptString __strID;
	private BCryptString __strRandomFishID1;
	private BCryptString __strRandomFishID2;
	private BCryptString __strRandomFishID3;
	private BCryptString __strRandomFishID4;
	private BCryptString __strRandomFishID5;
	private BCryptString __strRandomFishID6;
	private BCryptString __strRandomFishID7;
	private BCryptString __strRandomFishID8;
	private BCryptString __strRandomFishID9;
	private BCryptString __strRandomFishID10;

	#endregion

	#region Construtor
	/// <summary>
	/// Reads m1 for the ID and the consecutive keys m10 to m19 for slots 1 to 10, so slot n comes
	/// from key m(n+9), e.g. slot 4 from m13; keys m2 to m9 are not read.
	/// </summary>
	public MissionData(Json.Value value)
	{
        // Creation has to come before the property assignments below, since each setter writes
        // into the wrapper's val and would throw a NullReferenceException on a null field.
        __strID = new BCryptString(true);
        __strRandomFishID1 = new BCryptString(true);
        __strRandomFishID2 = new BCryptString(true);
        __strRandomFishID3 = new BCryptString(true);
        __strRandomFishID4 = new BCryptString(true);
        __strRandomFishID5 = new BCryptString(true);
        __strRandomFishID6 = new BCryptString(true);
        __strRandomFishID7 = new BCryptString(true);
        __strRandomFishID8 = new BCryptString(true);
        __strRandomFishID9 = new BCryptString(true);
        __strRandomFishID10 = new BCryptString(true);

		m_strID = value["m1"].asString();
		m_strRandomFishID1 = value["m10"].asString();
		m_strRandomFishID2 = value["m11"].asString();
		m_strRandomFishID3 = value["m12"].asString();
		m_strRandomFishID4 = value["m13"].asString();
		m_strRandomFishID5 = value["m14"].asString();
		m_strRandomFishID6 = value["m15"].asString();
		m_strRandomFishID7 = value["m16"].asString();
		m_strRandomFishID8 = value["m17"].asString();
		m_strRandomFishID9 = value["m18"].asString();
		m_strRandomFishID10 = value["m19"].asString();
	}

	/// <summary>
	/// Same key mapping as the Json.Value constructor, but values come from the safeStr accessor of
	/// JSONReadOnly; no LoadSecond call follows.
	/// </summary>
	public MissionData(JSONReadOnly value)
	{
        __strID = new BCryptString(true);
        __strRandomFishID1 = new BCryptString(true);
        __strRandomFishID2 = new BCryptString(true);
        __strRandomFishID3 = new BCryptString(true);
        __strRandomFishID4 = new BCryptString(true);
        __strRandomFishID5 = new BCryptString(true);
        __strRandomFishID6 = new BCryptString(true);
        __strRandomFishID7 = new BCryptString(true);
        __strRandomFishID8 = new BCryptString(true);
        __strRandomFishID9 = new BCryptString(true);
        __strRandomFishID10 = new BCryptString(true);

        m_strID = value["m1"].safeStr;
        m_strRandomFishID1 = value["m10"].safeStr;
        m_strRandomFishID2 = value["m11"].safeStr;
        m_strRandomFishID3 = value["m12"].safeStr;
        m_strRandomFishID4 = value["m13"].safeStr;
        m_strRandomFishID5 = value["m14"].safeStr;
        m_strRandomFishID6 = value["m15"].safeStr;
        m_strRandomFishID7 = value["m16"].safeStr;
        m_strRandomFishID8 = value["m17"].safeStr;
        m_strRandomFishID9 = value["m18"].safeStr;
        m_strRandomFishID10 = value["m19"].safeStr;
	}

	/// <summary>
	/// Copies each string through the properties into this instance's own new wrappers, so later
	/// changes to one object's slots do not show in the other.
	/// </summary>
	public MissionData(MissionData data)
	{
        __strID = new BCryptString(true);
        __strRandomFishID1 = new BCryptString(true);
        __strRandomFishID2 = new BCryptString(true);
        __strRandomFishID3 = new BCryptString(true);
        __strRandomFishID4 = new BCryptString(true);
        __strRandomFishID5 = new BCryptString(true);
        __strRandomFishID6 = new BCryptString(true);
        __strRandomFishID7 = new BCryptString(true);
        __strRandomFishID8 = new BCryptString(true);
        __strRandomFishID9 = new BCryptString(true);
        __strRandomFishID10 = new BCryptString(true);

        m_strID = data.m_strID;
        m_strRandomFishID1 = data.m_strRandomFishID1;
        m_strRandomFishID2 = data.m_strRandomFishID2;
        m_strRandomFishID3 = data.m_strRandomFishID3;
        m_strRandomFishID4 = data.m_strRandomFishID4;
        m_strRandomFishID5 = data.m_strRandomFishID5;
        m_strRandomFishID6 = data.m_strRandomFishID6;
        m_strRandomFishID7 = data.m_strRandomFishID7;
        m_strRandomFishID8 = data.m_strRandomFishID8;
        m_strRandomFishID9 = data.m_strRandomFishID9;
        m_strRandomFishID10 = data.m_strRandomFishID10;

        // With the empty LoadSecond below, this call changes nothing after the copy.
        LoadSecond();
	}

	#endregion

	#region Property
	public string m_strID
	{
		get { return __strID.val; }
		set { __strID.val = value; }
	}

	/// <summary>
	/// The ten slot properties are identical in form: the getter returns the wrapper's val and the
	/// setter replaces it, with no check on the string.
	/// </summary>
	public string m_strRandomFishID1
	{
		get { return __strRandomFishID1.val; }
		set { __strRandomFishID1.val = value; }
	}

	public string m_strRandomFishID2
	{
		get { return __strRandomFishID2.val; }
		set { __strRandomFishID2.val = value; }
	}

	public string m_strRandomFishID3
	{
		get { return __strRandomFishID3.val; }
		set { __strRandomFishID3.val = value; }
	}

	public string m_strRandomFishID4
	{
		get { return __strRandomFishID4.val; }
		set { __strRandomFishID4.val = value; }
	}

	public string m_strRandomFishID5
	{
		get { return __strRandomFishID5.val; }
		set { __strRandomFishID5.val = value; }
	}

	public string m_strRandomFishID6
	{
		get { return __strRandomFishID6.val; }
		set { __strRandomFishID6.val = value; }
	}

	public string m_strRandomFishID7
	{
		get { return __strRandomFishID7.val; }
		set { __strRandomFishID7.val = value; }
	}

	public string m_strRandomFishID8
	{
		get { return __strRandomFishID8.val; }
		set { __strRandomFishID8.val = value; }
	}

	public string m_strRandomFishID9
	{
		get { return __strRandomFishID9.val; }
		set { __strRandomFishID9.val = value; }
	}

	public string m_strRandomFishID10
	{
		get { return __strRandomFishID10.val; }
		set { __strRandomFishID10.val = value; }
	}

	#endregion

	#region Method
	/// <summary>
	/// Empty body; only the copy constructor calls it.
	/// </summary>
	public void LoadSecond()
	{

	}
	#endregion
}
