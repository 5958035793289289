/*
 * Wraps either regular or jewellery gacha data with a count range; GetItemID prefers the regular
 * data and returns an empty string when neither is set.
 */
using UnityEngine;

public class GachaItemInfo
{
	public GachaItemData				m_data;
	public GachaJewelleryItemData		m_dataJewellery;

	public int							m_iMinCount;
	public int							m_iMaxCount;

	public void SetGachaItemData(GachaItemData data)
	{
		m_data = data;
	}

	public void SetGachaJewelleryItemData(GachaJewelleryItemData data)
	{
		m_dataJewellery = data;
	}

	public string GetItemID()
	{
		if (m_data != null)
			return m_data.m_strItemID;
		else if (m_dataJewellery != null)
			return m_dataJewellery.m_strItemID;

		return string.Empty;
	}
}
