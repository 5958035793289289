/*
 * Groups JewelleryData entries by integer key under one string ID.
 */
using System.Collections.Generic;

public class JewelleryDataEx
{
	public string m_strID = null;
	public Dictionary<int, JewelleryData> dicJewelleryData = new Dictionary<int, JewelleryData>();
}
