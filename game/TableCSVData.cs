using System.Collections.Generic;

/// <summary>
/// A data table that TableCSVManager fills from a CSV resource.
/// </summary>
public abstract class TableCSVData
{
	/// <summary>
	/// Rows as split by TableCSVManager; the first row names the columns.
	/// </summary>
	public abstract void Load(List<string[]> rows);
}
