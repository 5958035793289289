/*
 * Holds one guild title row: an id string, a condition id string, two int condition values, an
 * icon id string and an int priority, each kept in a wrapper behind a property. The values come
 * from keys m1 to m6 of a Json.Value or a JSONReadOnly, in the same order in both constructors.
 * The copy constructor instead builds new wrappers, copies the values from another instance and
 * then calls LoadSecond.
 */
using Json;
using System;
using UnityEngine;

/// <summary>
/// 길드 칭호 설정
/// </summary>
[Serializable]
public class GuildTitleData
{
	private BCryptString __strID;
	
	public string m_strID
	{
		get { return __strID.val; }
		set { __strID.val = value; }
	}
	
	private BCryptString __strConditionID;
	
	public string m_strConditionID
	{
		get { return __strConditionID.val; }
		set { __strConditionID.val = value; }
	}
	
	/// <summary>
	/// Holds an int in a BCryptInt, read from m3 with asInt or safeInt; the next field does the
	/// same with key m4.
	/// </summary>
	private BCryptInt __strConditionVal1;
	
	public int m_strConditionVal1
	{
		get { return __strConditionVal1.val; }
		set { __strConditionVal1.val = value; }
	}
	
	private BCryptInt __strConditionVal2;
	
	public int m_strConditionVal2
	{
		get { return __strConditionVal2.val; }
		set { __strConditionVal2.val = value; }
	}
	
	private BCryptString __strIconID;
	
	public string m_strIconID
	{
		get { return __strIconID.val; }
		set { __strIconID.val = value; }
	}
	
	/// <summary>
	/// m_iPriority is read from m6, the last key this class uses.
	/// </summary>
	private BCryptInt __iPriority;
	
	public int m_iPriority
	{
		get { return __iPriority.val; }
		set { __iPriority.val = value; }
	}
	
	public GuildTitleData(Json.Value value)
	{
		__strID = new BCryptString(true);
		__strConditionID = new BCryptString(true);
		__strConditionVal1 = new BCryptInt(true);
		__strConditionVal2 = new BCryptInt(true);
		__strIconID = new BCryptString(true);
		__iPriority = new BCryptInt(true);
		
		m_strID = value["m1"].asString();
		m_strConditionID = value["m2"].asString();
		m_strConditionVal1 = value["m3"].asInt();
		m_strConditionVal2 = value["m4"].asInt();
		m_strIconID = value["m5"].asString();
		m_iPriority = value["m6"].asInt();
	}

	public GuildTitleData(JSONReadOnly value)
	{
		__strID = new BCryptString(true);
		__strConditionID = new BCryptString(true);
		__strConditionVal1 = new BCryptInt(true);
		__strConditionVal2 = new BCryptInt(true);
		__strIconID = new BCryptString(true);
		__iPriority = new BCryptInt(true);
		
		m_strID = value["m1"].safeStr;
		m_strConditionID = value["m2"].safeStr;
		m_strConditionVal1 = value["m3"].safeInt;
		m_strConditionVal2 = value["m4"].safeInt;
		m_strIconID = value["m5"].safeStr;
		m_iPriority = value["m6"].safeInt;
	}

	/// <summary>
	/// Rebuilds all six wrappers, copies each value through the source's getters and then calls
	/// LoadSecond, which the JSON constructors never call.
	/// </summary>
	public GuildTitleData(GuildTitleData data)
	{
		__strID = new BCryptString(true);
		__strConditionID = new BCryptString(true);
		__strConditionVal1 = new BCryptInt(true);
		__strConditionVal2 = new BCryptInt(true);
		__strIconID = new BCryptString(true);
		__iPriority = new BCryptInt(true);
		
		m_strID = data.m_strID;
		m_strConditionID = data.m_strConditionID;
		m_strConditionVal1 = data.m_strConditionVal1;
		m_strConditionVal2 = data.m_strConditionVal2;
		m_strIconID = data.m_strIconID;
		m_iPriority = data.m_iPriority;
		LoadSecond();
	}
	
	public void LoadSecond()
	{
	}
}
