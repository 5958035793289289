/*
 * Parses a table text into rows through JSONObject and Json.Value, writes it back with ToString
 * and parses it again to check that the values survive. A second case feeds broken text and
 * numbers given as strings. Being in the "engine" collection, it runs one at a time with that
 * collection's other tests.
 */
using System.Collections.Generic;
using Xunit;

// Game data read from JSON text the way the game reads its tables.
[Collection("engine")]
public class JsonTests
{
	const string Table = "{\"AquaData\":[{\"m2\":\"aq\\\"01\\\\\\u00e9\\n\",\"m3\":12,\"m4\":-3000,\"m5\":2147483647,"
		+ "\"m6\":\"bg\",\"m7\":\"base\",\"m8\":true,\"m9\":1.5,\"m10\":-0.25,\"m11\":\"th\"},{\"m2\":\"aq02\",\"m3\":0}],"
		+ "\"ver\":{\"n\":3}}";

	[Fact]
	public void Table_ReadsAndWritesBackTheSameValues()
	{
		JSONObject json = new JSONObject(Table);
		List<AquariumData> rows = Rows(json);
		Assert.Equal(2, rows.Count);
		Assert.Equal("aq\"01\\\u00e9\n", rows[0].m_strID);
		Assert.Equal(12, rows[0].m_iMaxSize);
		Assert.Equal(-3000, rows[0].m_iGoldPrice);
		Assert.Equal(int.MaxValue, rows[0].m_iCashPrice);
		Assert.True(rows[0].m_bConsumable);
		Assert.Equal(1.5f, rows[0].m_fGrowthOption);
		Assert.Equal(-0.25f, rows[0].m_fGoldOption);
		Assert.Equal(3, json["ver"]["n"].i);

		// For the ID to match after the round trip, ToString's output must escape the quote,
		// backslash and newline again.
		List<AquariumData> again = Rows(new JSONObject(json.ToString()));
		Assert.Equal(rows[0].m_strID, again[0].m_strID);
		Assert.Equal(rows[0].m_iCashPrice, again[0].m_iCashPrice);
		Assert.Equal(rows[0].m_fGoldOption, again[0].m_fGoldOption);
		Assert.Equal("aq02", again[1].m_strID);
		Assert.False(again[1].m_bConsumable);
	}

	[Fact]
	public void BadTextAndMissingKeys_ReadAsEmptyValues()
	{
		// A trailing comma and no closing brackets: the list reads empty and a missing key's
		// safeStr is empty, with no exception thrown.
		JSONObject bad = new JSONObject("{\"AquaData\":[{\"m2\":\"x\",}");
		Assert.Empty(bad.GetList("AquaData"));
		Assert.Equal(string.Empty, bad["m2"].safeStr);

		// The quoted "7" and "1" still read as 7 and true, while the absent keys give an empty ID
		// and zeros.
		AquariumData row = new AquariumData(new Json.Value("{\"m3\":\"7\",\"m8\":\"1\"}"));
		Assert.Equal(string.Empty, row.m_strID);
		Assert.Equal(7, row.m_iMaxSize);
		Assert.Equal(0, row.m_iGoldPrice);
		Assert.True(row.m_bConsumable);
		Assert.Equal(0f, row.m_fGrowthOption);
	}

	static List<AquariumData> Rows(JSONObject json)
	{
		List<AquariumData> rows = new List<AquariumData>();
		foreach (Json.Value v in json.GetList("AquaData")) rows.Add(new AquariumData(v));
		return rows;
	}
}
