using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Pearl attribute table (TableCSVManager, Table/TDPearlAttributeValue): per pearl grade, the
/// columns GRADE, STATUS_HP_RATE, STATUS_AP_RATE and STATUS_DP_RATE.
/// </summary>
public class TDPearlAttributeValue : TableCSVData
{
	Dictionary<int, TDPearlEnhanceRate> m_dicEnhanceRate = new Dictionary<int, TDPearlEnhanceRate>();

	public override void Load(List<string[]> rows)
	{
		string[] header = rows[0];
		int iGrade = Array.IndexOf(header, "GRADE");
		int iHP = Array.IndexOf(header, "STATUS_HP_RATE");
		int iAP = Array.IndexOf(header, "STATUS_AP_RATE");
		int iDP = Array.IndexOf(header, "STATUS_DP_RATE");
		for (int i = 1; i < rows.Count; i++)
		{
			string[] row = rows[i];
			TDPearlEnhanceRate rate = new TDPearlEnhanceRate();
			rate.STATUS_HP_RATE = float.Parse(row[iHP], CultureInfo.InvariantCulture);
			rate.STATUS_AP_RATE = float.Parse(row[iAP], CultureInfo.InvariantCulture);
			rate.STATUS_DP_RATE = float.Parse(row[iDP], CultureInfo.InvariantCulture);
			m_dicEnhanceRate[int.Parse(row[iGrade], CultureInfo.InvariantCulture)] = rate;
		}
	}

	/// <summary>
	/// Null for a grade the table does not list.
	/// </summary>
	public TDPearlEnhanceRate GetPearlEnhanceRate(int iGrade)
	{
		TDPearlEnhanceRate rate;
		m_dicEnhanceRate.TryGetValue(iGrade, out rate);
		return rate;
	}
}
