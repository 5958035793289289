using System.Collections.Generic;

/// <summary>
/// The pages of the game's social networks, by network type ("facebook", "naver", ...), as the
/// server sends them in "social_network_shoutcut_list" (entries { "type", "url" }).
/// </summary>
public class SocialNetworkShortcutData
{
	Dictionary<string, string> m_mapURL = new Dictionary<string, string>();

	public void Parse(JSONObject jres)
	{
		m_mapURL.Clear();
		foreach (JSONObject item in PhpManager.safeList(jres["social_network_shoutcut_list"]))
		{
			string strType = item["type"].safeStr;
			if (string.IsNullOrEmpty(strType))
				continue;
			m_mapURL[strType] = item["url"].safeStr;
		}
	}

	public void Clear()
	{
		m_mapURL.Clear();
	}

	/// <summary>
	/// Empty when the server gave no page for the network.
	/// </summary>
	public string GetURL(string strType)
	{
		string strURL;
		if (strType != null && m_mapURL.TryGetValue(strType, out strURL))
			return strURL;
		return string.Empty;
	}
}
