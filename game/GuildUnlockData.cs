/*
 * Holds one unlock row of three ints: m_iShopLevel, m_iGuildLevel and m_iUnlockPrice, each in a
 * BCryptInt wrapper behind its property. The values are read from keys m1, m2 and m3 of a
 * Json.Value or JSONReadOnly, or copied from another instance.
 */
using Json;
using System;
using UnityEngine;

/// <summary>
/// 슈퍼 상점 시설 해금 설정
/// </summary>
[Serializable]
public class GuildUnlockData
{
	private BCryptInt __iShopLevel;
	
	public int m_iShopLevel
	{
		get { return __iShopLevel.val; }
		set { __iShopLevel.val = value; }
	}
	
	private BCryptInt __iGuildLevel;
	
	public int m_iGuildLevel
	{
		get { return __iGuildLevel.val; }
		set { __iGuildLevel.val = value; }
	}
	
	private BCryptInt __iUnlockPrice;
	
	public int m_iUnlockPrice
	{
		get { return __iUnlockPrice.val; }
		set { __iUnlockPrice.val = value; }
	}
	
	/// <summary>
	/// Builds the three wrappers before assigning, since each setter writes into its wrapper's val.
	/// </summary>
	public GuildUnlockData(Json.Value value)
	{
		__iShopLevel = new BCryptInt(true);
		__iGuildLevel = new BCryptInt(true);
		__iUnlockPrice = new BCryptInt(true);
		
		m_iShopLevel = value["m1"].asInt();
		m_iGuildLevel = value["m2"].asInt();
		m_iUnlockPrice = value["m3"].asInt();
	}

	public GuildUnlockData(JSONReadOnly value)
	{
		__iShopLevel = new BCryptInt(true);
		__iGuildLevel = new BCryptInt(true);
		__iUnlockPrice = new BCryptInt(true);
		
		m_iShopLevel = value["m1"].safeInt;
		m_iGuildLevel = value["m2"].safeInt;
		m_iUnlockPrice = value["m3"].safeInt;
	}

	/// <summary>
	/// Creates new wrappers, copies the three ints through the source's getters and then calls
	/// LoadSecond.
	/// </summary>
	public GuildUnlockData(GuildUnlockData data)
	{
		__iShopLevel = new BCryptInt(true);
		__iGuildLevel = new BCryptInt(true);
		__iUnlockPrice = new BCryptInt(true);
		
		m_iShopLevel = data.m_iShopLevel;
		m_iGuildLevel = data.m_iGuildLevel;
		m_iUnlockPrice = data.m_iUnlockPrice;
		LoadSecond();
	}
	
	public void LoadSecond()
	{
	}
}
