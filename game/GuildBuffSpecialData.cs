/*
 * Holds a buff id string and a count, each kept in a wrapper and exposed through a property. The
 * values are read from keys m1 and m2 of a Json.Value or JSONReadOnly, or copied from another
 * instance into new wrappers.
 */
using Json;
using System;
using UnityEngine;

/// <summary>
/// 길드 버프 설정(특별)
/// </summary>
[Serializable]
public class GuildBuffSpecialData
{
	private BCryptString __strBuffId;
	
	public string m_strBuffId
	{
		get { return __strBuffId.val; }
		set { __strBuffId.val = value; }
	}
	
	private BCryptInt __iCount;
	
	public int m_iCount
	{
		get { return __iCount.val; }
		set { __iCount.val = value; }
	}
	
	public GuildBuffSpecialData(Json.Value value)
	{
		__strBuffId = new BCryptString(true);
		__iCount = new BCryptInt(true);
		
		m_strBuffId = value["m1"].asString();
		m_iCount = value["m2"].asInt();
	}

	public GuildBuffSpecialData(JSONReadOnly value)
	{
		__strBuffId = new BCryptString(true);
		__iCount = new BCryptInt(true);
		
		m_strBuffId = value["m1"].safeStr;
		m_iCount = value["m2"].safeInt;
	}

	public GuildBuffSpecialData(GuildBuffSpecialData data)
	{
		__strBuffId = new BCryptString(true);
		__iCount = new BCryptInt(true);
		
		m_strBuffId = data.m_strBuffId;
		m_iCount = data.m_iCount;
		// Runs after both fields are copied; only this constructor calls it.
		LoadSecond();
	}
	
	public void LoadSecond()
	{
	}
}
