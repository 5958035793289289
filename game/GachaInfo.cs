/*
 * Static gacha settings plus GetCashGachaList, which sorts the cash gacha list by m_iMinLevel,
 * highest first; List.Sort is unstable, so equal levels may reorder.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaInfo
{
	public static string m_strProbabilityURL;
	public static bool m_bAssuerOfGrade;
	
	/// <summary>
	/// Gets the cash gacha list.
	/// </summary>
	/// <returns>The cash gacha list.</returns>
	public static List<GachaData> GetCashGachaList()
	{
		List<GachaData> gachaDataList = GameData.GetCashGachaList();

		gachaDataList.Sort((data1, data2) =>
		{
			if (data1.m_iMinLevel > data2.m_iMinLevel)
				return -1;
			else if (data1.m_iMinLevel < data2.m_iMinLevel)
				return 1;
			else
				return 0;
		});

		return gachaDataList;
	}
}
