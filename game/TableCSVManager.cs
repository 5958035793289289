using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data tables kept as CSV text resources under "Table/", named after their class; each table is
/// read on first use and kept.
/// </summary>
public static class TableCSVManager
{
	static Dictionary<Type, TableCSVData> m_dicTable = new Dictionary<Type, TableCSVData>();

	/// <summary>
	/// A missing resource leaves the table empty.
	/// </summary>
	public static T GetTableData<T>() where T : TableCSVData, new()
	{
		TableCSVData table;
		if (m_dicTable.TryGetValue(typeof(T), out table))
		{
			return (T)table;
		}

		table = new T();
		TextAsset ta = Resources.Load("Table/" + typeof(T).Name) as TextAsset;
		if (ta == null)
		{
			if (D.L) Debug.LogError("TableCSVManager: Resources.Load(Table/" + typeof(T).Name + ") fail");
		}
		else
		{
			List<string[]> rows = new List<string[]>();
			foreach (string line in ta.text.Split('\n'))
			{
				string row = line.Trim();
				if (row.Length > 0)
				{
					rows.Add(row.Split(','));
				}
			}
			if (rows.Count > 0)
			{
				table.Load(rows);
			}
		}
		m_dicTable[typeof(T)] = table;
		return (T)table;
	}
}
