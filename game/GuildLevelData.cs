/*
 * Holds one guild level row of four ints: m_iLevel, m_iNeedLevelUpExp, m_iMaxMember and
 * m_iUnlockBuffLevel, each in a BCryptInt wrapper behind its property. The two JSON constructors
 * read keys m1, m2, m3 and m5, and neither reads key m4. The copy constructor rebuilds the four
 * wrappers, copies the values through the source's getters and then calls LoadSecond.
 */
using Json;
using System;
using UnityEngine;

/// <summary>
/// 길드 레벨 설정
/// </summary>
[Serializable]
public class GuildLevelData
{
	private BCryptInt __iLevel;
	
	public int m_iLevel
	{
		get { return __iLevel.val; }
		set { __iLevel.val = value; }
	}
	
	private BCryptInt __iNeedLevelUpExp;
	
	public int m_iNeedLevelUpExp
	{
		get { return __iNeedLevelUpExp.val; }
		set { __iNeedLevelUpExp.val = value; }
	}
	
	private BCryptInt __iMaxMember;
	
	public int m_iMaxMember
	{
		get { return __iMaxMember.val; }
		set { __iMaxMember.val = value; }
	}
	
	private BCryptInt __iUnlockBuffLevel;
	
	public int m_iUnlockBuffLevel
	{
		get { return __iUnlockBuffLevel.val; }
		set { __iUnlockBuffLevel.val = value; }
	}
	
	public GuildLevelData(Json.Value value)
	{
		// Wrappers are created first because each property setter writes straight into its
		// wrapper's val.
		__iLevel = new BCryptInt(true);
		__iNeedLevelUpExp = new BCryptInt(true);
		__iMaxMember = new BCryptInt(true);
		__iUnlockBuffLevel = new BCryptInt(true);
		
		m_iLevel = value["m1"].asInt();
		m_iNeedLevelUpExp = value["m2"].asInt();
		m_iMaxMember = value["m3"].asInt();
		// m_iUnlockBuffLevel comes from m5, not m4, here and in the JSONReadOnly constructor; keep
		// both aligned if the key changes.
		m_iUnlockBuffLevel = value["m5"].asInt();
	}

	public GuildLevelData(JSONReadOnly value)
	{
		__iLevel = new BCryptInt(true);
		__iNeedLevelUpExp = new BCryptInt(true);
		__iMaxMember = new BCryptInt(true);
		__iUnlockBuffLevel = new BCryptInt(true);
		
		m_iLevel = value["m1"].safeInt;
		m_iNeedLevelUpExp = value["m2"].safeInt;
		m_iMaxMember = value["m3"].safeInt;
		m_iUnlockBuffLevel = value["m5"].safeInt;
	}

	public GuildLevelData(GuildLevelData data)
	{
		__iLevel = new BCryptInt(true);
		__iNeedLevelUpExp = new BCryptInt(true);
		__iMaxMember = new BCryptInt(true);
		__iUnlockBuffLevel = new BCryptInt(true);
		
		m_iLevel = data.m_iLevel;
		m_iNeedLevelUpExp = data.m_iNeedLevelUpExp;
		m_iMaxMember = data.m_iMaxMember;
		m_iUnlockBuffLevel = data.m_iUnlockBuffLevel;
		LoadSecond();
	}
	
	public void LoadSecond()
	{
	}
}
